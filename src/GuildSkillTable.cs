/*
 * Describes guild skills read from XML: grade, point cost, skill and option types, option amount,
 * Next_ID and display strings. GetDefaultData picks the grade-0 rows from m_table. OptionData
 * resolves each row's OptionType through OptionTable every time it is read.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("GuildSkillTable")]
public class GuildSkillTable : Table<GuildSkillData>
{
	[XmlArray("GuildSkills"), XmlArrayItem("GuildSkill")]
	public GuildSkillData[] GuildSkillList { get { return DataList; } set { DataList = value; } }
	
	/// <summary>
	/// Grade defaults to 0, so rows whose XML has no Grade attribute are returned here too. FindAll
	/// builds a new list on each call.
	/// </summary>
	public static List<GuildSkillData> GetDefaultData()
	{		
		return m_table.FindAll( val => val.Grade.Equals(0) );
	}
}

public class GuildSkillData : BaseProperty
{
	[XmlAttribute("Grade")]
	public int Grade = System.Int32.Parse("0");

	[XmlAttribute("Guild_Point")]
	public int Guild_Point = System.Int32.Parse("0");

	/// <summary>
	/// XmlSerializer reads enum attributes by member name, so the text must name a GuildSkillType
	/// member or loading fails.
	/// </summary>
	[XmlAttribute("SkillType")]
	public GuildSkillType SkillType;

	[XmlAttribute("OptionType")]
	public OptionTypeEnum OptionType;

	[XmlAttribute("OptionPoint")]
	public int OptionPoint = System.Int32.Parse("0");

	[XmlAttribute("Next_ID")]
	public int Next_ID = System.Int32.Parse("0");

	[XmlAttribute("Icon")]
	public string Icon;

	[XmlAttribute("Buff_Icon")]
	public string Buff_Icon;

	[XmlAttribute("ToolTip")]
	public string ToolTip;

	[XmlAttribute("UpText_1")]
	public string UpText_1;

	[XmlAttribute("UpText_2")]
	public string UpText_2;
	
	[XmlIgnore]
	public OptionTableData OptionData { get { return OptionTable.GetPropertyFromOptionType(OptionType); } }
}
