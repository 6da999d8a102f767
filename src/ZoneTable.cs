/*
 * Zone rows add no fields and load from Zones/Zone elements into DataList.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("ZoneTable")]
public class ZoneTable : Table<ZoneTableData>
{
	[XmlArray("Zones"), XmlArrayItem("Zone")]
	public ZoneTableData[] ZoneList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class ZoneTableData : BaseProperty
{
 	
}
