/*
 * Maps a SkillDescriptionTable XML document onto rows in the inherited DataList, one per
 * SkillDescription element. Each row holds a main and a sub description string read from
 * attributes.
 */
using System.Xml.Serialization;
using System.Xml;

[XmlRoot("SkillDescriptionTable")]
public class SkillDescriptionTable : Table<SkillDescriptionTableData>
{
	[XmlArray("SkillDescriptions")]
	[XmlArrayItem("SkillDescription")]
	public SkillDescriptionTableData[] SkillDescriptionData
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class SkillDescriptionTableData : BaseProperty
{
	[XmlAttribute("SkillDescription")]
	public string SkillDescription;

	[XmlAttribute("SubSkillDescription")]
	public string SubSkillDescription;
}
