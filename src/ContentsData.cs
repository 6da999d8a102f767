/*
 * XML mapping for a contents table whose Content elements carry no fields beyond BaseProperty's.
 */
using System.Xml.Serialization;

[XmlRoot("ContentsTable")]
public class ContentsTable : Table<ContentsTableData>
{
	[XmlArray("Contents")]
	[XmlArrayItem("Content")]
	public ContentsTableData[] ContentsData
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class ContentsTableData : BaseProperty
{
}
