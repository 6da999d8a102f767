/*
 * Maps SlangFilter1 XML elements onto the inherited DataList through SlangFilter1List.
 */
using System.Xml.Serialization;

[XmlRoot("SlangFilter1Table")]
public class SlangFilter1Table : Table<SlangFilter1TableData>
{
	[XmlArray("SlangFilter1s"), XmlArrayItem("SlangFilter1")]
	public SlangFilter1TableData[] SlangFilter1List
	{
		get { return DataList; }
		set { DataList = value; }
	}
}
