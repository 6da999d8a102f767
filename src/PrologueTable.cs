/*
 * Deserializes prologue steps into the inherited DataList, each with a group, action type,
 * position, text, alignment, output flag and timing values.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// The root element must be spelled exactly as given here, or XmlSerializer rejects the document.
/// </summary>
[XmlRoot("PrologueTabel")]
public class PrologueTable : Table<PrologueTableData>
{
    [XmlArray("Prologues"), XmlArrayItem("Prologue")]
    public PrologueTableData[] PvPJointRewardData
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class PrologueTableData : BaseProperty
{
    [XmlAttribute("Group")]
    public int Group;

    [XmlAttribute("ActionType")]
    public PrologueActionTypeEnum ActionType;

    [XmlAttribute("Position")]
    public int Position;

    [XmlAttribute("Text")]
    public string Text = string.Empty;

    [XmlAttribute("Textalign")]
    public PrologueTextAlignTypeEnum Textalign;

    /// <summary>
    /// This is a bool attribute, so the XML must hold true, false, 1 or 0.
    /// </summary>
    [XmlAttribute("OutPutType")]
    public bool OutPutType;

    [XmlAttribute("DurationTime")]
    public int DurationTime;

    [XmlAttribute("NextPlayTime")]
    public int NextPlayTime;


}
