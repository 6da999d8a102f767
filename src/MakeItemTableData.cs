/*
 * Loads crafting rows from XML and lets callers pick the rows for one UI tab. Each row keeps its
 * tab as a raw int, and the tab search compares it through the read-only _tab_Type cast to
 * ItemCreateUI.TabType. Material requirements use numbered attributes mapped into arrays:
 * Material_IDN and Material_CountN land at index N-1 of _Material_IDs and _Material_Counts.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("MakeItemTable")]
public class MakeItemTable : Table<MakeItemTableData>
{

	/// <summary>
	/// The XML wraps the rows in a MakeItemDatas list, and each MakeItemData element becomes one
	/// row assigned through DataList.
	/// </summary>
	[XmlArray("MakeItemDatas")]
	[XmlArrayItem("MakeItemData")]
	public MakeItemTableData[] MakeItam_TableData
	{
		get{ return DataList; }
		set{ DataList = value; }
	}

	/// <summary>制作可能な合成アイテムの検索</summary>
	public static List<MakeItemTableData> MakeItemTableDataTabType( ItemCreateUI.TabType tab_type )
	{
		// The comparison goes through _tab_Type, so a row with Tab_Type 2 matches the tab whose
		// enum value is 2. Casting an int to an enum never fails, so an unlisted number simply
		// matches no named tab. FindAll returns a new list, which is empty rather than null when
		// nothing matches.
		List<MakeItemTableData> makeItemTableList = m_table.FindAll( val => val._tab_Type == tab_type );
		return makeItemTableList;
	}
}


public class MakeItemTableData : BaseProperty
{
	//セット組したアイテムの名前
	[XmlAttribute("SetName")]
	public string SetName;

	/// <summary>同じタブに表示されるアイテムのグループ番号</summary>
	[XmlAttribute("SetGroupID")]
	public int SetGroupID;

	///<summary>単独で表示する品の画像ファイル名をタブ表示のアイテムに差し替える</summary>
	[XmlAttribute("Icon")]
	public string Icon;

	/// <summary> 表示されるタブの種類 </summary>
	[XmlAttribute("Tab_Type")]
	public int Tab_Type;

	/// <summary>　　　　表示されるタブ内に表示するX座標（下が０）</summary>
	[XmlAttribute("Tab_PosX")]
	public int Tab_PosX;

	/// <summary>　　　　表示されるタブ内に表示するY座標（左が０）</summary>
	[XmlAttribute("Tab_PosY")]
	public int Tab_PosY;

	/// <summary>作ることができる合成アイテムのID</summary>
	[XmlAttribute("MakeItem_ID")]
	public int MakeItem_ID;

	/// <summary>作ることができる合成アイテムのID</summary>
	[XmlAttribute("Result_PluckID")]
	public int Result_PluckID;

	/// <summary>作ることができる合成アイテムの個数</summary>
	[XmlAttribute("Result_PluckCount")]
	public int Result_PluckCount;



	/// <summary> 調合成功レート (1)横に回転</summary>
	[XmlAttribute("MakeRate_1")]
	public int MakeRate_1;

	/// <summary> 調合成功レート (3)二つ</summary>
	[XmlAttribute("MakeRate_3")]
	public int MakeRate_3;

	/// <summary> 調合成功レート (5)赤せん</summary>
	[XmlAttribute("MakeRate_5")]
	public int MakeRate_5;

	/// <summary> 調合成功レート (7)丸がくっつく</summary>
	[XmlAttribute("MakeRate_7")]
	public int MakeRate_7;

	/// <summary> 調合成功レート (9)真ん中に丸</summary>
	[XmlAttribute("MakeRate_9")]
	public int MakeRate_9;

	/// <summary> 調合成功レート (11)縦に回転</summary>
	[XmlAttribute("MakeRate_11")]
	public int MakeRate_11;



	//////////////素材
	[XmlIgnore]
	public int[] _Material_IDs = new int[ 4 ];
	
	/// <summary>
	/// Both arrays exist before deserialization, so the material setters can write straight into
	/// them. A missing attribute leaves 0 in its slot.
	/// </summary>
	[XmlIgnore]
	public int[] _Material_Counts = new int[ 4 ];
	/// <summary>
	/// Material_ID1 and Material_Count1 share index 0, and each later pair N uses index N-1.
	/// </summary>
	[XmlAttribute("Material_ID1")]
	public int Material_ID1
	{ 
		get{ return _Material_IDs[ 0 ]; } 
		set{ _Material_IDs[ 0 ] = value;}
	}
	
	[XmlAttribute("Material_Count1")]
	public int Material_Count1
	{ 
		get{ return _Material_Counts[ 0 ]; } 
		set{ _Material_Counts[ 0 ] = value;}
	}
	
	[XmlAttribute("Material_ID2")]
	public int Material_ID2
	{ 
		get{ return _Material_IDs[ 1 ]; } 
		set{ _Material_IDs[ 1 ] = value;}
	}
	
	[XmlAttribute("Material_Count2")]
	public int Material_Count2
	{ 
		get{ return _Material_Counts[ 1 ]; } 
		set{ _Material_Counts[ 1 ] = value;}
	}
	
	[XmlAttribute("Material_ID3")]
	public int Material_ID3
	{ 
		get{ return _Material_IDs[ 2 ]; } 
		set{ _Material_IDs[ 2 ] = value;}
	}

	[XmlAttribute("Material_Count3")]
	public int Material_Count3
	{ 
		get{ return _Material_Counts[ 2 ]; } 
		set{ _Material_Counts[ 2 ] = value;}
	}
	
	[XmlAttribute("Material_ID4")]
	public int Material_ID4
	{ 
		get{ return _Material_IDs[ 3 ]; } 
		set{ _Material_IDs[ 3 ] = value;}
	}
	
	/// <summary>
	/// Material_Count4 writes index 3, the final slot of the four-element array.
	/// </summary>
	[XmlAttribute("Material_Count4")]
	public int Material_Count4
	{ 
		get{ return _Material_Counts[ 3 ]; } 
		set{ _Material_Counts[ 3 ] = value;}
	}


	[XmlAttribute("SetInfoToolTip2Set")]
	public string SetInfoToolTip2Set;
	
	[XmlAttribute("SetInfoToolTip4Set")]
	public string SetInfoToolTip4Set;
	
	[XmlAttribute("SetInfoToolTip6Set")]
	public string SetInfoToolTip6Set;

	/// <summary>調合機械クラフト研究条件</summary>
	[XmlAttribute("ResearchConditionID")]
	public int ResearchConditionID;

	/// <summary> 表示されるタブの種類 </summary>
	[XmlIgnore]
	public ItemCreateUI.TabType _tab_Type { get{ return ( ItemCreateUI.TabType )Tab_Type ; } }
}
