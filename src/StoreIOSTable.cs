/*
 * Loads StoreIOSTableData rows into the static storage of Table<StoreIOSTableData>, using the same
 * Stores and Store element names as StoreAOSTable.
 */
using System.Xml.Serialization;

[XmlRoot("StoreIOSTable")]
public class StoreIOSTable : Table<StoreIOSTableData>
{
    [XmlArray("Stores")]
	[XmlArrayItem("Store")]
	public StoreIOSTableData[] StoreIOSTableList
	{
		get
		{
			return Table<StoreIOSTableData>.DataList;
		}
		set
		{
			Table<StoreIOSTableData>.DataList = value;
		}
	}
}
