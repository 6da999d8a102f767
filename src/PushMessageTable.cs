/*
 * Loads push message rows, each a Title and Text pair, from XML into the DataList inherited from
 * Table. This file adds no lookup logic.
 */
using System.Xml.Serialization;

[XmlRoot("PushMessageTable")]
public class PushMessageTable : Table<PushMessageTableData>
{
    [XmlArray("PushMessages"), XmlArrayItem("PushMessage")]
	public PushMessageTableData[] PushMessageList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class PushMessageTableData : BaseProperty
{
    [XmlAttribute("Title")]
    public string Title;

    [XmlAttribute("Text")]
    public string Text;
}
