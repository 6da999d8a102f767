/*
 * Maps an achievement XML document onto typed rows. XmlSerializer fills AchievementList, whose
 * accessors read and write the DataList inherited from Table. Each Achievement element becomes one
 * AchievementTableData, with fields taken from the attributes of the same name. The only logic is
 * IsVisible, which turns the integer Visible flag into a bool.
 */
using System.Xml.Serialization;

[XmlRoot("AchievementTable")]
public class AchievementTable : Table<AchievementTableData>
{
    /// <summary>
    /// XmlSerializer calls this setter when reading, so the deserialized array lands directly in
    /// the inherited DataList.
    /// </summary>
    [XmlArray("Achievements"), XmlArrayItem("Achievement")]
	public AchievementTableData[] AchievementList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class AchievementTableData : BaseProperty
{
    [XmlAttribute("MissionType")]
    public int MissionType;

    [XmlAttribute("AccountLevel")]
    public int AccountLevel;

    [XmlAttribute("KindType")]
    public int KindType;

    /// <summary>
    /// Start and end dates stay as the raw attribute text, and nothing here parses them.
    /// </summary>
    [XmlAttribute("Sdate")]
    public string Sdate;

    [XmlAttribute("Edate")]
    public string Edate;

    [XmlAttribute("Step")]
    public int Step;

    [XmlAttribute("NextMission")]
    public int NextMission;

    [XmlAttribute("ConditionType")]
    public int ConditionType;

    [XmlAttribute("ConditionDetail")]
    public int ConditionDetail;

    [XmlAttribute("ConditionCount")]
    public int ConditionCount;

    [XmlAttribute("ConditionComplete")]
    public int ConditionComplete;

    [XmlAttribute("Title")]
    public string Title;

    [XmlAttribute("Text")]
    public string Text;

    [XmlAttribute("AccountEXP")]
    public int AccountEXP;

    [XmlAttribute("ItemID")]
    public int ItemID;

    [XmlAttribute("ItemCount")]
    public int ItemCount;

    [XmlAttribute("HeroID")]
    public int HeroID;

    [XmlAttribute("PetID")]
    public int PetID;

    [XmlAttribute("RewardIcon_1")]
    public string RewardIcon_1;

    [XmlAttribute("RewardText_1")]
    public string RewardText_1;

    [XmlAttribute("RewardIcon_2")]
    public string RewardIcon_2;

    [XmlAttribute("RewardText_2")]
    public string RewardText_2;

    [XmlAttribute("StoreAchievementID")]
    public string StoreAchievementID;

    [XmlAttribute("Visible")]
    public int Visible;

    /// <summary>
    /// XmlIgnore keeps this out of the XML. Any nonzero Visible counts as visible, so 0 gives false
    /// and 1 or 2 give true.
    /// </summary>
    [XmlIgnore]
    public bool IsVisible
    {
        get { return (Visible.Equals(0) == true) ? false : true; }
    }
}
