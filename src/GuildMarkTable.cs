/*
 * Lists guild mark IDs with their icon names. XmlSerializer writes them into the static DataList
 * through the GuildMarkTableData property.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[XmlRoot("GuildMarkTable")]
public class GuildMarkTable : Table<GuildMarkTableData>
{
	[XmlArray("GuildMarks"), XmlArrayItem("GuildMark")]
	public GuildMarkTableData[] GuildMarkTableData { get { return DataList; } set { DataList = value; } }
}

public class GuildMarkTableData : BaseProperty
{
	[XmlAttribute("Mark_ID")]
	public int Mark_ID = System.Int32.Parse("0");

	[XmlAttribute("Mark_Icon")]
	public string Mark_Icon;
}
