/*
 * Maps an EventPlunderTargetSelectionTable XML document onto selection rows in the inherited
 * DataList, one per EventPlunderTargetSelection element. Each row carries a target group and grade
 * plus ten rate and ten ID attributes for target slots one to ten. These are kept as separate
 * fields rather than arrays, so any code walking the slots has to name each field.
 */
using System.Xml.Serialization;
using System.Xml;

[XmlRoot("EventPlunderTargetSelectionTable")]
public class EventPlunderTargetSelectionTable : Table<EventPlunderTargetSelectionData>
{
	[XmlArray("EventPlunderTargetSelections")]
	[XmlArrayItem("EventPlunderTargetSelection")]
	public EventPlunderTargetSelectionData[] EventPlunderTargetSelectionList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class EventPlunderTargetSelectionData : BaseProperty
{
	[XmlAttribute("TargetGroup")]
	public int TargetGroup;

	[XmlAttribute("TargetGrade")]
	public int TargetGrade;
		
	[XmlAttribute("Target1_Rate")]
	public int Target1_Rate;

	[XmlAttribute("Target2_Rate")]
	public int Target2_Rate;
	
	[XmlAttribute("Target3_Rate")]
	public int Target3_Rate;
	
	[XmlAttribute("Target4_Rate")]
	public int Target4_Rate;
	
	[XmlAttribute("Target5_Rate")]
	public int Target5_Rate;
	
	[XmlAttribute("Target6_Rate")]
	public int Target6_Rate;
	
	[XmlAttribute("Target7_Rate")]
	public int Target7_Rate;
	
	[XmlAttribute("Target8_Rate")]
	public int Target8_Rate;
	
	/// <summary>
	/// Slots 9 and 10 hold their rate and ID as raw strings, unlike the int fields of slots 1 to 8.
	/// Readers must parse them, and a missing attribute leaves the field null.
	/// </summary>
	[XmlAttribute("Target9_Rate")]
	public string Target9_Rate;
	
	[XmlAttribute("Target10_Rate")]
	public string Target10_Rate;
	
	[XmlAttribute("Target1_ID")]
	public int Target1_ID;
	
	[XmlAttribute("Target2_ID")]
	public int Target2_ID;
	
	[XmlAttribute("Target3_ID")]
	public int Target3_ID;
	
	[XmlAttribute("Target4_ID")]
	public int Target4_ID;
	
	[XmlAttribute("Target5_ID")]
	public int Target5_ID;
	
	[XmlAttribute("Target6_ID")]
	public int Target6_ID;
	
	[XmlAttribute("Target7_ID")]
	public int Target7_ID;
	
	[XmlAttribute("Target8_ID")]
	public int Target8_ID;
	
	[XmlAttribute("Target9_ID")]
	public string Target9_ID;
	
	[XmlAttribute("Target10_ID")]
	public string Target10_ID;
}
