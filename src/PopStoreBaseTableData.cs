/*
 * Defines the row layout for shop pop entries, plus two XML tables built on it that differ by one
 * store ID string. The base row keeps its item, cost, display, grouping, purchase-limit and reward
 * fields as flat attributes. Ten numbered level triples (LevelN, LevelN_RewardItem_ID,
 * LevelN_RewardItem_Count) are routed by property accessors into a ten-slot array of
 * EventPopupLevelOption objects. That array is created and filled with instances when a row is
 * constructed, so the XML reader can set the level properties in any order.
 */
using System.Xml.Serialization;
/// <summary>
/// PopStoreAOSTableData and PopStoreIOSTableData both inherit these attributes, so an attribute
/// added or renamed here changes what both tables read.
/// </summary>
public class PopStoreBaseTableData : BaseProperty
{
	/// <summary> アイテムID </summary>
	[XmlAttribute("Item_ID")]
	public int Item_ID;

	/// <summary> アイテムの個数 </summary>
	[XmlAttribute("Item_Count")]
	public int Item_Count;

	/// <summary>  選択品目1　ID </summary>
	[XmlAttribute("Set1_ID")]
	public int Set1_ID;

	/// <summary>  選択品目1　アイテムの個数 </summary>
	[XmlAttribute("Set1_Count")]
	public int Set1_Count;

	/// <summary> 選択品目2　ID </summary>
	[XmlAttribute("Set2_ID")]
	public int Set2_ID;

	/// <summary> 選択品目２　アイテムの個数  </summary>
	[XmlAttribute("Set2_Count")]
	public int Set2_Count;

	/// <summary>  選択品目3　ID</summary>
	[XmlAttribute("Set3_ID")]
	public int Set3_ID;

	/// <summary>  選択品目3　アイテムの個数</summary>
	[XmlAttribute("Set3_Count")]
	public int Set3_Count;

	/// <summary> 選択品目４　ID </summary>
	[XmlAttribute("Set4_ID")]
	public int Set4_ID;

	/// <summary> 選択品目４　アイテムの個数  </summary>
	[XmlAttribute("Set4_Count")]
	public int Set4_Count;

	/// <summary>  選択品目５　ID</summary>
	[XmlAttribute("Set5_ID")]
	public int Set5_ID;

	/// <summary>  選択品目５　アイテムの個数</summary>
	[XmlAttribute("Set5_Count")]
	public int Set5_Count;

	/// <summary>  売却アイテム　ID</summary>
	[XmlAttribute("Sell_Item_ID")]
	public int Sell_Item_ID;

	/// <summary>  売却アイテム　アイテムの個数</summary>
	[XmlAttribute("Sell_Item_Count")]
	public int Sell_Item_Count;

	/// <summary> 料金</summary>
	[XmlAttribute("Cost")]
	public float Cost;


	/// <summary> ユーザータイプ</summary>
	[XmlAttribute("User_Type")]
	public int User_Type;

	/// <summary> 開示タイプ</summary>
	[XmlAttribute("Open_Type")]
	public int Open_Type;

	/// <summary> 開示値</summary>
	[XmlAttribute("Open_Value")]
	public int Open_Value;

	/// <summary> 表示位置</summary>
	[XmlAttribute("Pop_Position")]
	public int Pop_Position;

	/// <summary> 表示位置順</summary>
	[XmlAttribute("Pop_Position_No")]
	public int Pop_Position_No;

	/// <summary>開放ポップのリセット時間（分)</summary>
	[XmlAttribute("Open_PopReset_Time")]
	public long Open_PopReset_Time;


	/// <summary>グループID</summary>
	[XmlAttribute("Group_ID")]
	public int Group_ID;

	/// <summary>グループ順</summary>
	[XmlAttribute("Group_NextId")]
	public int Group_NextId;

	/// <summary>グループ反対表示</summary>
	[XmlAttribute("Group_DownID")]
	public int Group_DownID;

	/// <summary>グループ反対表示のリセット時間（分）</summary>
	[XmlAttribute("Group_Down_ResetTime")]
	public long Group_Down_ResetTime;

	/// <summary>グループ反対表示でリセットの対象</summary>
	[XmlAttribute("Group_ResetID")]
	public int Group_ResetID;

	/// <summary>購入制限</summary>
	[XmlAttribute("Buy_Type")]
	public int Buy_Type;

	/// <summary> 　購入制限数</summary>
	[XmlAttribute("Buy_Count")]
	public int Buy_Count;

	/// <summary> 　購入制限のリセット時間</summary>
	[XmlAttribute("Buy_ResetTime")]
	public long Buy_ResetTime;

	/// <summary> リセットタイプ</summary>
	[XmlAttribute("Reset_Type")]
	public int Reset_Type;


	/// <summary>　　　　　　達成報酬タイプ</summary>
	[XmlAttribute("Reward_Type")]
	public int Reward_Type;

	/// <summary>　　　　　　達成報酬受取回数</summary>
	[XmlAttribute("Reward_LimitCount")]
	public int Reward_LimitCount;

	/// <summary>　　　　　　達成報酬回数リセット時間</summary>
	[XmlAttribute("Reward_ResetTime")]
	public long Reward_ResetTime;
	/// <summary>　　　　　　パック画像URL</summary>
	[XmlAttribute("ImageUrl")]
	public string ImageUrl;

	//レベル１
	[XmlIgnore]
	public EventPopupLevelOption[] _EventPopupLevelOption = new EventPopupLevelOption[10]{ new EventPopupLevelOption(), new EventPopupLevelOption(), new EventPopupLevelOption(),new EventPopupLevelOption(), new EventPopupLevelOption(),new EventPopupLevelOption(), new EventPopupLevelOption(),new EventPopupLevelOption(), new EventPopupLevelOption()
	,new EventPopupLevelOption()};

	/// <summary>
	/// LevelN reads and writes _EventPopupLevelOption[N-1]; for example, Level4 goes to index 3.
	/// The array starts with ten preallocated entries, so indices 0 to 9 hold objects from
	/// construction on, and a level attribute missing from a row leaves that slot's field at 0.
	/// </summary>
	[XmlAttribute("Level1")]
	public int Level1
	{ 
		// Getters read straight from the slot object, so a change made through
		// _EventPopupLevelOption[0] is what Level1 returns and what serialization writes back.
		get{ return _EventPopupLevelOption[ 0 ].level; } 
		set{ _EventPopupLevelOption[ 0 ].level = value;}
	}

	[XmlAttribute("Level1_RewardItem_ID")]
	public int Level1_RewardItem_ID
	{ 
		// The reward ID and count for level 1 share slot 0 with the level value, which keeps the
		// three together in one EventPopupLevelOption.
		get{ return _EventPopupLevelOption[ 0 ].level_rewardItem_ID; } 
		set{ _EventPopupLevelOption[ 0 ].level_rewardItem_ID = value;}
	}

	[XmlAttribute("Level1_RewardItem_Count")]
	public int Level1_RewardItem_Count
	{ 
		get{ return _EventPopupLevelOption[ 0 ].level_rewardItem_Count; } 
		set{ _EventPopupLevelOption[ 0 ].level_rewardItem_Count = value;}
	}

	///////////レベル２
	[XmlAttribute("Level2")]
	public int Level2
	{ 
		// The second triple: all three Level2 properties use index 1.
		get{ return _EventPopupLevelOption[ 1 ].level; } 
		set{ _EventPopupLevelOption[ 1 ].level = value;}
	}

	[XmlAttribute("Level2_RewardItem_ID")]
	public int Level2_RewardItem_ID
	{ 
		get{ return _EventPopupLevelOption[ 1 ].level_rewardItem_ID; } 
		set{ _EventPopupLevelOption[ 1 ].level_rewardItem_ID = value;}
	}

	[XmlAttribute("Level2_RewardItem_Count")]
	public int Level2_RewardItem_Count
	{ 
		get{ return _EventPopupLevelOption[ 1 ].level_rewardItem_Count; } 
		set{ _EventPopupLevelOption[ 1 ].level_rewardItem_Count = value;}
	}
	///////////以下３〜１０も同様


	//レベル３

	[XmlAttribute("Level3")]
	public int Level3
	{ 
		// The Level3 triple uses index 2.
		get{ return _EventPopupLevelOption[ 2 ].level; } 
		set{ _EventPopupLevelOption[ 2 ].level = value;}
	}

	[XmlAttribute("Level3_RewardItem_ID")]
	public int Level3_RewardItem_ID
	{ 
		get{ return _EventPopupLevelOption[ 2 ].level_rewardItem_ID; } 
		set{ _EventPopupLevelOption[ 2 ].level_rewardItem_ID = value;}
	}

	[XmlAttribute("Level3_RewardItem_Count")]
	public int Level3_RewardItem_Count
	{ 
		get{ return _EventPopupLevelOption[ 2 ].level_rewardItem_Count; } 
		set{ _EventPopupLevelOption[ 2 ].level_rewardItem_Count = value;}
	}
	//レベル４

	[XmlAttribute("Level4")]
	public int Level4
	{ 
		// The Level4 triple uses index 3.
		get{ return _EventPopupLevelOption[ 3 ].level; } 
		set{ _EventPopupLevelOption[ 3 ].level = value;}
	}

	[XmlAttribute("Level4_RewardItem_ID")]
	public int Level4_RewardItem_ID
	{ 
		get{ return _EventPopupLevelOption[ 3 ].level_rewardItem_ID; } 
		set{ _EventPopupLevelOption[ 3 ].level_rewardItem_ID = value;}
	}

	[XmlAttribute("Level4_RewardItem_Count")]
	public int Level4_RewardItem_Count
	{ 
		get{ return _EventPopupLevelOption[ 3 ].level_rewardItem_Count; } 
		set{ _EventPopupLevelOption[ 3 ].level_rewardItem_Count = value;}
	}
	//レベル５

	[XmlAttribute("Level5")]
	public int Level5
	{ 
		// The Level5 triple uses index 4.
		get{ return _EventPopupLevelOption[ 4 ].level; } 
		set{ _EventPopupLevelOption[ 4 ].level = value;}
	}

	[XmlAttribute("Level5_RewardItem_ID")]
	public int Level5_RewardItem_ID
	{ 
		get{ return _EventPopupLevelOption[ 4 ].level_rewardItem_ID; } 
		set{ _EventPopupLevelOption[ 4 ].level_rewardItem_ID = value;}
	}

	[XmlAttribute("Level5_RewardItem_Count")]
	public int Level5_RewardItem_Count
	{ 
		get{ return _EventPopupLevelOption[ 4 ].level_rewardItem_Count; } 
		set{ _EventPopupLevelOption[ 4 ].level_rewardItem_Count = value;}
	}
	//レベル６

	[XmlAttribute("Level6")]
	public int Level6
	{ 
		// The Level6 triple uses index 5.
		get{ return _EventPopupLevelOption[ 5 ].level; } 
		set{ _EventPopupLevelOption[ 5 ].level = value;}
	}

	[XmlAttribute("Level6_RewardItem_ID")]
	public int Level6_RewardItem_ID
	{ 
		get{ return _EventPopupLevelOption[ 5 ].level_rewardItem_ID; } 
		set{ _EventPopupLevelOption[ 5 ].level_rewardItem_ID = value;}
	}

	[XmlAttribute("Level6_RewardItem_Count")]
	public int Level6_RewardItem_Count
	{ 
		get{ return _EventPopupLevelOption[ 5 ].level_rewardItem_Count; } 
		set{ _EventPopupLevelOption[ 5 ].level_rewardItem_Count = value;}
	}
	//レベル７

	[XmlAttribute("Level7")]
	public int Level7
	{ 
		// The Level7 triple uses index 6.
		get{ return _EventPopupLevelOption[ 6 ].level; } 
		set{ _EventPopupLevelOption[ 6 ].level = value;}
	}

	[XmlAttribute("Level7_RewardItem_ID")]
	public int Level7_RewardItem_ID
	{ 
		get{ return _EventPopupLevelOption[ 6 ].level_rewardItem_ID; } 
		set{ _EventPopupLevelOption[ 6 ].level_rewardItem_ID = value;}
	}

	[XmlAttribute("Level7_RewardItem_Count")]
	public int Level7_RewardItem_Count
	{ 
		get{ return _EventPopupLevelOption[ 6 ].level_rewardItem_Count; } 
		set{ _EventPopupLevelOption[ 6 ].level_rewardItem_Count = value;}
	}
	//レベル８

	[XmlAttribute("Level8")]
	public int Level8
	{ 
		// The Level8 triple uses index 7.
		get{ return _EventPopupLevelOption[ 7 ].level; } 
		set{ _EventPopupLevelOption[ 7 ].level = value;}
	}

	[XmlAttribute("Level8_RewardItem_ID")]
	public int Level8_RewardItem_ID
	{ 
		get{ return _EventPopupLevelOption[ 7 ].level_rewardItem_ID; } 
		set{ _EventPopupLevelOption[ 7 ].level_rewardItem_ID = value;}
	}

	[XmlAttribute("Level8_RewardItem_Count")]
	public int Level8_RewardItem_Count
	{ 
		get{ return _EventPopupLevelOption[ 7 ].level_rewardItem_Count; } 
		set{ _EventPopupLevelOption[ 7 ].level_rewardItem_Count = value;}
	}
	//レベル９

	[XmlAttribute("Level9")]
	public int Level9
	{ 
		// The Level9 triple uses index 8.
		get{ return _EventPopupLevelOption[ 8 ].level; } 
		set{ _EventPopupLevelOption[ 8 ].level = value;}
	}

	[XmlAttribute("Level9_RewardItem_ID")]
	public int Level9_RewardItem_ID
	{ 
		get{ return _EventPopupLevelOption[ 8 ].level_rewardItem_ID; } 
		set{ _EventPopupLevelOption[ 8 ].level_rewardItem_ID = value;}
	}

	[XmlAttribute("Level9_RewardItem_Count")]
	public int Level9_RewardItem_Count
	{ 
		get{ return _EventPopupLevelOption[ 8 ].level_rewardItem_Count; } 
		set{ _EventPopupLevelOption[ 8 ].level_rewardItem_Count = value;}
	}

	//レベル１０

	[XmlAttribute("Level10")]
	public int Level10
	{ 
		// Level10 maps to index 9, the last slot, and the ten-element array has no room for an
		// eleventh level.
		get{ return _EventPopupLevelOption[ 9 ].level; } 
		set{ _EventPopupLevelOption[ 9 ].level = value;}
	}

	/// <summary>
	/// This property reads the XML attribute "Level10_RewardItem_ID" into the tenth slot.
	/// </summary>
	[XmlAttribute("Level10_RewardItem_ID")]
	public int Level10_RewardItem_ID
	{ 
		get{ return _EventPopupLevelOption[ 9 ].level_rewardItem_ID; } 
		set{ _EventPopupLevelOption[ 9 ].level_rewardItem_ID = value;}
	}

	/// <summary>
	/// The count for level 10 also lands in slot 9, which completes the last triple.
	/// </summary>
	[XmlAttribute("Level10_RewardItem_Count")]
	public int Level10_RewardItem_Count
	{ 
		get{ return _EventPopupLevelOption[ 9 ].level_rewardItem_Count; } 
		set{ _EventPopupLevelOption[ 9 ].level_rewardItem_Count = value;}
	}

	/// <summary> ショップID</summary>
	[XmlAttribute("Store_ID")]
	public int Store_ID;

	/// <summary>ポップの種類　</summary>
	[XmlAttribute("Pop_Type")]
	public int Pop_Type;

	/// <summary>支払い方法</summary>
	[XmlAttribute("Cost_Type")]
	public int Cost_Type;

	/// <summary>強制削除　　（０：強制しない。１：他のポップが購入されたら強制的に削除）</summary>
	/// <value>The pop compulsion.</value>
	[XmlAttribute("Pop_Compulsion")]
	public int Pop_Compulsion;
	
}
/// <summary>
/// Plain holder for one level triple. PopStoreBaseTableData creates ten of them, and its LevelN
/// properties read and write these fields, so the fields carry no XML attributes of their own.
/// </summary>
public class EventPopupLevelOption
{
	/// <summary>
	/// Value copied in from the LevelN attribute; it stays 0 when the row has no such attribute.
	/// </summary>
	public int level;
	
	/// <summary>該当レベル報酬</summary>
	public int level_rewardItem_ID;

	/// <summary>該当レベル報酬数</summary>
	public int level_rewardItem_Count;
}
/// <summary>
/// The XML layout is a PopStoreAOSTable root holding a PopStoreAOSs list, and each PopStoreAOS item
/// in it becomes one PopStoreAOSTableData.
/// </summary>
[XmlRoot("PopStoreAOSTable")]
public class PopStoreAOSTable : Table<PopStoreAOSTableData>
{
	[XmlArray("PopStoreAOSs")]
	[XmlArrayItem("PopStoreAOS")]
	public PopStoreAOSTableData[] PopStoreAOSTableList
	{
		// Reading and assigning both go straight to the base DataList, so the deserialized array
		// becomes the table's rows.
		get{ return DataList; }
		set{ DataList = value; }
	}
}
/// <summary>
/// Adds Google_ID to the shared base attributes; every other column comes from
/// PopStoreBaseTableData.
/// </summary>
public class PopStoreAOSTableData : PopStoreBaseTableData
{
	/// <summary>
	/// Kept as the raw attribute string, with no parsing.
	/// </summary>
	[XmlAttribute("Google_ID")]
	public string Google_ID;
}
/// <summary>
/// Has the same structure as PopStoreAOSTable, with PopStoreIOSs and PopStoreIOS as the element
/// names.
/// </summary>
[XmlRoot("PopStoreIOSTable")]
public class PopStoreIOSTable : Table<PopStoreIOSTableData>
{
	[XmlArray("PopStoreIOSs")]
	[XmlArrayItem("PopStoreIOS")]
	public PopStoreIOSTableData[] PopStoreIOSTableList
	{
		get{ return DataList; }
		set{ DataList = value; }
	}
}
/// <summary>
/// Adds IOS_ID where the other subclass has Google_ID; the rest of the row is the shared base.
/// </summary>
public class PopStoreIOSTableData : PopStoreBaseTableData
{
	/// <summary>
	/// Raw string, read unchanged from the attribute.
	/// </summary>
	[XmlAttribute("IOS_ID")]
	public string IOS_ID;
}
