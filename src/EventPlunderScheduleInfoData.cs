/*
 * Declares one row of plunder event schedule attributes read by XmlSerializer. It holds a schedule
 * type, start and end dates and times, daily and total limits, an outbreak rate, a selection
 * target group and an image name. WeeklyType stays an unparsed string.
 */
using System.Xml.Serialization;

public class EventPlunderScheduleInfoData : BaseProperty
{
	[XmlAttribute("ScheduleType")]
	public int ScheduleType;
	
	[XmlAttribute("StartDate")]
	public int StartDate;
	
	[XmlAttribute("EndDate")]
	public int EndDate;
	
	[XmlAttribute("WeeklyType")]
	public string WeeklyType;
	
	[XmlAttribute("StartTime")]
	public int StartTime;
	
	[XmlAttribute("EndTime")]
	public int EndTime;
	
	[XmlAttribute("DailyLimitCount")]
	public int DailyLimitCount;
	
	[XmlAttribute("AllLimitCount")]
	public int AllLimitCount;
	
	[XmlAttribute("OutbreakRate")]
	public int OutbreakRate;
	
	[XmlAttribute("SelectionTargetGroup")]
	public int SelectionTargetGroup;
	
	[XmlAttribute("EventImage")]
	public string EventImage;
}
