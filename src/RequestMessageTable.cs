/*
 * Loads request message rows from XML into the DataList inherited from Table, each a Position
 * number and a Text string.
 */
using System.Xml.Serialization;

[XmlRoot("RequestMessageTable")]
public class RequestMessageTable : Table<RequestMessageTableData>
{
    [XmlArray("RequestMessages"), XmlArrayItem("RequestMessage")]
	public RequestMessageTableData[] RequestMessageList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class RequestMessageTableData : BaseProperty
{
    [XmlAttribute("Position")]
    public int Position;

    [XmlAttribute("Text")]
    public string Text;
}
