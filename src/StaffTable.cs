/*
 * Reads staff rows from XML, each pairing a StaffList string with an integer ShowPosition that is
 * 0 when absent.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[XmlRoot("StaffTable")]
public class StaffTable : Table<StaffTableData>
{
	[XmlArray("StaffTableDatas"), XmlArrayItem("StaffTableData")]
	public StaffTableData[] StaffTableDataList { get { return DataList; } set { DataList = value; } }
}

public class StaffTableData : BaseProperty
{
	[XmlAttribute("StaffList")]
	public string StaffList; 
    
    [XmlAttribute("ShowPosition")]
	public int ShowPosition = System.Int32.Parse("0");
}
