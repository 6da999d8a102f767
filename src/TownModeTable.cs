using System.Xml;
using System.Xml.Serialization;

[XmlRoot("TownModeTable")]
public class TownModeTable : Table<TownModeTableData>
{
	[XmlArray("TownModes"), XmlArrayItem("TownMode")]
	public TownModeTableData[] TownModeList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

/// <summary>
/// One town mode row: its building and required level, time and success rate, rewards, required
/// pets and up to twenty placed buildings.
/// </summary>
public class TownModeTableData : BaseProperty
{
	[XmlAttribute("Tooltip")]
	public string Tooltip = string.Empty;

	// 건물 인덱스
	[XmlAttribute("TownPlaceID")]
	public int TownPlaceID;
	// 건물 영지 레벨
	[XmlAttribute("ModeLev")]
	public int ModeLev;

	// 작성 시간
	[XmlAttribute("ModeTime")]
	public int ModeTime;

	// 성공 확률
	[XmlAttribute("SuccessRate")]
	public int SuccessRate;

	// 펫 경험치
	[XmlAttribute("PetExp")]
	public int PetExp;

	// 마음
	[XmlAttribute("Heart")]
	public int Heart;

	// 획득 아이템 1 ID
	[XmlAttribute("GetItemID_1")]
	public int GetItemID_1;
	
	// 획득 아이템 1 수량
	[XmlAttribute("GetItemCount_1")]
	public int GetItemCount_1;
	
	// 획득 아이템 2 ID
	[XmlAttribute("GetItemID_2")]
	public int GetItemID_2;
	
	// 획득 아이템 2 수량
	[XmlAttribute("GetItemCount_2")]
	public int GetItemCount_2;
	
	// 펫 1 레벨
	[XmlAttribute("PeteLev_1")]
	public int PeteLev_1;
	
	// 펫 1 인덱스
	[XmlAttribute("PeteID_1")]
	public int PeteID_1;
	
	// 펫 2 레벨
	[XmlAttribute("PeteLev_2")]
	public int PeteLev_2;
	
	// 펫 2 인덱스
	[XmlAttribute("PeteID_2")]
	public int PeteID_2;
	
	// 드롭 펫
	[XmlAttribute("DropPet")]
	public int DropPet;
	
	// 드롭 시설물 인덱스 [최대 10개]
	[XmlAttribute("DropObj")]
	public int[] DropObj;
	
	// 건물 1 ID	
	[XmlAttribute("PlaceObjID_1")]
	public int PlaceObjID_1;
	
	// 건물 2 ID	
	[XmlAttribute("PlaceObjID_2")]
	public int PlaceObjID_2;
	
	// 건물 3 ID
	[XmlAttribute("PlaceObjID_3")]
	public int PlaceObjID_3;
	
	// 건물 4 ID
	[XmlAttribute("PlaceObjID_4")]
	public int PlaceObjID_4;
	
	// 건물 5 ID
	[XmlAttribute("PlaceObjID_5")]
	public int PlaceObjID_5;
	
	// 건물 6 ID
	[XmlAttribute("PlaceObjID_6")]
	public int PlaceObjID_6;
	
	// 건물 7 ID
	[XmlAttribute("PlaceObjID_7")]
	public int PlaceObjID_7;
	
	// 건물 8 ID
	[XmlAttribute("PlaceObjID_8")]
	public int PlaceObjID_8;
	
	// 건물 9 ID
	[XmlAttribute("PlaceObjID_9")]
	public int PlaceObjID_9;
	
	// 건물 10 ID
	[XmlAttribute("PlaceObjID_10")]
	public int PlaceObjID_10;
	
	// 건물 11 ID
	[XmlAttribute("PlaceObjID_11")]
	public int PlaceObjID_11;
	
	// 건물 12 ID
	[XmlAttribute("PlaceObjID_12")]
	public int PlaceObjID_12;
	
	// 건물 13 ID
	[XmlAttribute("PlaceObjID_13")]
	public int PlaceObjID_13;
	
	// 건물 14 ID
	[XmlAttribute("PlaceObjID_14")]
	public int PlaceObjID_14;
	
	// 건물 15 ID
	[XmlAttribute("PlaceObjID_15")]
	public int PlaceObjID_15;
	
	// 건물 16 ID
	[XmlAttribute("PlaceObjID_16")]
	public int PlaceObjID_16;
	
	// 건물 17 ID
	[XmlAttribute("PlaceObjID_17")]
	public int PlaceObjID_17;
	
	// 건물 18 ID
	[XmlAttribute("PlaceObjID_18")]
	public int PlaceObjID_18;
	
	// 건물 19 ID
	[XmlAttribute("PlaceObjID_19")]
	public int PlaceObjID_19;
	
	// 건물 20 ID
	[XmlAttribute("PlaceObjID_20")]
	public int PlaceObjID_20;
}
