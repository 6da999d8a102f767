/*
 * Deserializes the chat filter XML into rows that each hold one FilterStr, stored in the DataList
 * inherited from Table.
 */
using System.Xml.Serialization;

[XmlRoot("ChatFilterTable")]
public class ChatFilterTable : Table<ChatFilterTableData>
{
	[XmlArray("ChatFilters"), XmlArrayItem("ChatFilter")]
	public ChatFilterTableData[] ChatFilterList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class ChatFilterTableData : BaseProperty
{
    [XmlAttribute("FilterStr")]
    public string FilterStr;
}
