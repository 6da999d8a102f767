/*
 * Loads adventure scenario rows from XML into the inherited DataList. It offers one lookup,
 * GetStartID, which scans those rows for the scenario tied to an adventure and a condition type.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("AdvScenarioTable")]
public class AdvScenarioTable : Table<AdvScenarioTableData>
{
	[XmlArray("AdvScenarios"), XmlArrayItem("AdvScenario")]
	public AdvScenarioTableData[] AdvScenarioList
	{
		get { return DataList; }
		set { DataList = value; }
	}

    /// <summary>
    /// This is a linear scan in DataList order, and the first row whose AdventureID and
    /// ConditionType both match wins, so any later duplicates are never returned. A result of 0
    /// means no row matched.
    /// </summary>
    public static int GetStartID(AdvScenarioConditionType contidionType, int advID)
    {
        for (int i = 0; i < DataList.Length; ++i)
        {
            if (DataList[i].AdventureID == advID && DataList[i].ConditionType == contidionType)
            {
                return DataList[i].ID;
            }
        }

        return 0;
    }

}


public class AdvScenarioTableData : BaseProperty
{
    [XmlAttribute("ScenarioGroup")]
    public int ScenarioGroup;

    [XmlAttribute("ConditionType")]
    public AdvScenarioConditionType ConditionType;

    [XmlAttribute("AdventureID")]
    public int AdventureID;

    [XmlAttribute("ShapeType")]
    public ScenarioShapeType ShapeType;

    [XmlAttribute("ScenePlayName")]
    public string ScenePlayName = string.Empty;

    [XmlAttribute("TitleMessage")]
    public string TitleMessage = string.Empty;

    [XmlAttribute("TitleSubMessage")]
    public string TitleSubMessage = string.Empty;

    [XmlAttribute("DialogueID")]
    public int DialogueID;

    [XmlAttribute("BlindPanel")]
    public bool BlindPanel;

    [XmlAttribute("GamePause")]
    public bool GamePause;

    /// <summary>
    /// XmlSerializer reads an array-typed attribute as a whitespace-separated list, so "A B" yields
    /// two entries.
    /// </summary>
    [XmlAttribute("DisableUI")]
    public string[] DisableUI;

    [XmlAttribute("RequestMessageID")]
    public int RequestMessageID;

    [XmlAttribute("NextScenarioID")]
    public int NextScenarioID;
}
