/*
 * Maps guild levels to the Exp and Guild_Point read from XML, and GetLevelProperty finds a row by
 * level.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[XmlRoot("GuildLevelTable")]
public class GuildLevelTable : Table<GuildLevelTableData>
{
	[XmlArray("GuildLevels"), XmlArrayItem("GuildLevel")]
	public GuildLevelTableData[] GuildLevelTableData { get { return DataList; } set { DataList = value; } }


	/// <summary>
	/// Searches m_table, not DataList, for its first row whose Level equals level.
	/// </summary>
	public static GuildLevelTableData GetLevelProperty(int level)
	{
		return m_table.Find ( val => val.Level == level );
	}
}

public class GuildLevelTableData : BaseProperty
{
	[XmlAttribute("Level")]
	public int Level = System.Int32.Parse("0");

	[XmlAttribute("Exp")]
	public int Exp = System.Int32.Parse("0");

	[XmlAttribute("Guild_Point")]
	public int Guild_Point = System.Int32.Parse("0");
}
