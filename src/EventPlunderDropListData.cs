/*
 * Maps an EventPlunderDropListTable XML document onto drop rows, one per EventPlunderDropList
 * element, stored in the inherited DataList. Each row pairs a GroupID with an item ID, count and
 * rate.
 */
using System.Xml.Serialization;
using System.Xml;

[XmlRoot("EventPlunderDropListTable")]
public class EventPlunderDropListTable : Table<EventPlunderDropListTableData>
{
	[XmlArray("EventPlunderDropLists")]
	[XmlArrayItem("EventPlunderDropList")]
	public EventPlunderDropListTableData[] EventPlunderDropListTableDataList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class EventPlunderDropListTableData : BaseProperty
{
	[XmlAttribute("GroupID")]
	public int GroupID;
	
	[XmlAttribute("ItemID")]
	public int ItemID;
	
	[XmlAttribute("ItemCount")]
	public int ItemCount;
	
	[XmlAttribute("ItemRate")]
	public int ItemRate;
}
