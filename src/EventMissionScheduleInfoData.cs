/*
 * Maps an EventMissionScheduleInfoTable XML document onto schedule rows held in the inherited
 * DataList, one row per EventMissionScheduleInfo element. Start and end dates and times arrive as
 * separate int attributes. The MissionGroup attribute gives each schedule a group number, the same
 * attribute name that mission list rows carry.
 */
using System.Xml.Serialization;
using System.Xml;

[XmlRoot("EventMissionScheduleInfoTable")]
public class EventMissionScheduleInfoTable : Table<EventMissionScheduleInfoTableData>
{
	[XmlArray("EventMissionScheduleInfos")]
	[XmlArrayItem("EventMissionScheduleInfo")]
	public EventMissionScheduleInfoTableData[] EventMissionInfoTableList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class EventMissionScheduleInfoTableData : BaseProperty
{
	[XmlAttribute("MissionName")]
	public string MissionName;
	
	[XmlAttribute("MissionImage")]
	public string MissionImage;
	
	[XmlAttribute("StartDate")]
	public int StartDate;
	
	[XmlAttribute("StartTime")]
	public int StartTime;
	

	[XmlAttribute("EndDate")]
	public int EndDate;
	
	[XmlAttribute("EndTime")]
	public int EndTime;
	
	[XmlAttribute("OpenUserType")]
	public int OpenUserType;
	
	[XmlAttribute("OpenUserJoinCondition")]
	public int OpenUserJoinCondition;
	
	[XmlAttribute("MissionGroup")]
	public int MissionGroup;

}
