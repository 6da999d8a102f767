/*
 * Reads town object rows from TownObjects/TownObject XML elements. Most attributes map straight to
 * fields. SightDistance and RunSpeed are scaled to one hundredth on load, and three numbered pairs
 * of upgrade cost attributes are gathered into the parallel UpMoneyIDs and UpMoneyCounts arrays.
 */
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("TownObjectTable")]
public class TownObjectTable : Table<TownObjectTableData>
{
	[XmlArray("TownObjects"), XmlArrayItem("TownObject")]
	public TownObjectTableData[] TownObjectList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class TownObjectTableData : BaseProperty
{
	#region

	[XmlAttribute("TownObjectType")]
	public TownObjectTypeEnum TownObjectType;
	/// <summary>
	/// These string codes default to empty text when their attribute is missing, while IconID,
	/// TitleIcon and Tooltip below stay null.
	/// </summary>
	[XmlAttribute("DataCode")]
	public string DataCode = string.Empty;
	[XmlAttribute("BuildingDataCode")]
	public string BuildingDataCode = string.Empty;

	[XmlAttribute("BrokenDataCode")]
	public string BrokenDataCode = string.Empty;

	[XmlAttribute("MoveActive")]
	public bool MoveActive;
	[XmlIgnore]
	public float fSightDistance;
	/// <summary>
	/// The setter divides by 100 and the getter returns the divided value, so an attribute of 250
	/// is read back as 2.5.
	/// </summary>
	[XmlAttribute("SightDistance")]
	public float SightDistance
	{
		get { return fSightDistance; }
		set { fSightDistance = value / 100.0f; }
	}

	[XmlAttribute("Grade")]
	public int Grade;
	[XmlAttribute("RotationActive")]
	public bool RotationActive;
	[XmlIgnore]
	public float fRunSpeef;
	[XmlAttribute("RunSpeed")]
	public float RunSpeed
	{
		get { return fRunSpeef; }
		set { fRunSpeef = value / 100.0f; }
	}

	[XmlAttribute("Attack")]
	public int Attack;
	[XmlAttribute("Defense")]
	public int Defense;
	[XmlAttribute("HP")]
	public int HP;

	[XmlAttribute("MakeItem")]
	public int MakeItem;
	[XmlAttribute("MakeCount")]
	public int MakeCount;
	[XmlAttribute("MakeCycle")]
	public int MakeCycle;	// 생산 주기
	[XmlAttribute("MakeKeep")]
	public int MakeKeep;	// 현재 보관량
	[XmlAttribute("MaxKeep")]
	public int MaxKeep;		// 최대 보관량
	[XmlAttribute("BattleConditionType")]
	public BattleConditionTypeEnum BattleConditionType;
	[XmlAttribute("FxScale")]
	public int FxScale;
	[XmlAttribute("ColliderSize")]
	public int ColliderSize;

	[XmlAttribute("SubDataCode")]
	public string SubDataCode = string.Empty;
	[XmlAttribute("DamageSound")]
	public string DamageSound = string.Empty;

	[XmlAttribute("IconID")]
	public string IconID;

	[XmlAttribute("TitleIcon")]
	public string TitleIcon;

	[XmlAttribute("Tooltip")]
	public string Tooltip;

	[XmlAttribute("HighRankID")]
	public int HighRankID;
	[XmlAttribute("UpTime")]
	public int UpTime;

	[XmlAttribute("UpJewelID")]
	public int UpJewelID;
	[XmlAttribute("UpJewelCount")]
	public int UpJewelCount;

	[XmlAttribute("UIScale")]
	public int UIScale;
	[XmlAttribute("LobbyScale")]
	public int LobbyScale;

	#endregion

	#region

	/// <summary>
	/// Index 0 comes from the unsuffixed UpMoneyID and UpMoneyCount attributes, and indexes 1 and 2
	/// from the _1 and _2 ones. An ID and its count share an index, and missing attributes leave 0.
	/// </summary>
	[XmlIgnore]
	public int[] UpMoneyIDs = new int[3];
	[XmlIgnore]
	public int[] UpMoneyCounts = new int[3];

	/// <summary>
	/// The initializers create both arrays before XmlSerializer runs these setters, so writing a
	/// slot never finds them null.
	/// </summary>
	[XmlAttribute("UpMoneyID")]
	public int UpMoneyID
	{
		get { return UpMoneyIDs[0]; }
		set { UpMoneyIDs[0] = value; }
	}
	[XmlAttribute("UpMoneyCount")]
	public int UpMoneyCount
	{
		get { return UpMoneyCounts[0]; }
		set { UpMoneyCounts[0] = value; }
	}

	[XmlAttribute("UpMoneyID_1")]
	public int UpMoneyID_1
	{
		get { return UpMoneyIDs[1]; }
		set { UpMoneyIDs[1] = value; }
	}
	[XmlAttribute("UpMoneyCount_1")]
	public int UpMoneyCount_1
	{
		get { return UpMoneyCounts[1]; }
		set { UpMoneyCounts[1] = value; }
	}

	[XmlAttribute("UpMoneyID_2")]
	public int UpMoneyID_2
	{
		get { return UpMoneyIDs[2]; }
		set { UpMoneyIDs[2] = value; }
	}
	[XmlAttribute("UpMoneyCount_2")]
	public int UpMoneyCount_2
	{
		get { return UpMoneyCounts[2]; }
		set { UpMoneyCounts[2] = value; }
	}

	#endregion
}
