/*
 * Maps an EventMissionListTable XML document onto an array of mission rows. The
 * EventMissionTableList property reads and writes the inherited DataList, so the serializer fills
 * DataList with one EventMissionListTableData per EventMissionList element. Each row's fields come
 * from same-named attributes. That includes the spelling ConditonType, which must match the XML
 * attribute exactly for the value to load.
 */
using System.Xml.Serialization;
using System.Xml;

[XmlRoot("EventMissionListTable")]
public class EventMissionListTable : Table<EventMissionListTableData>
{
	[XmlArray("EventMissionLists")]
	[XmlArrayItem("EventMissionList")]
	public EventMissionListTableData[] EventMissionTableList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class EventMissionListTableData : BaseProperty
{
	[XmlAttribute("MissionGroup")]
	public int MissionGroup;
	
	[XmlAttribute("OrderDay")]
	public int OrderDay;
	
	[XmlAttribute("ConditonType")]
	public int ConditonType;
	
	[XmlAttribute("ConditionDetail")]
	public int ConditionDetail;
	
	[XmlAttribute("ConditionCount")]
	public int ConditionCount;
	
	[XmlAttribute("KindType")]
	public int KindType;
	
	[XmlAttribute("ConditionComplete")]
	public int ConditionComplete;
	
	[XmlAttribute("Title")]
	public string Title;
	
	[XmlAttribute("Text")]
	public string Text;
	
	[XmlAttribute("Reward_Type")]
	public int Reward_Type;
	
	[XmlAttribute("RewardItemID")]
	public int RewardItemID;
	
	[XmlAttribute("RewardItemCount")]
	public int RewardItemCount;
	
	[XmlAttribute("QuickMove")]
	public string QuickMove;
}
