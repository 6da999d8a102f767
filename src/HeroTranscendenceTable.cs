/*
 * Deserializes hero transcendence rows into the DataList inherited from Table, each naming a
 * material hero ID and a MaxLevelUp value.
 */
using System.Xml.Serialization;

[XmlRoot("HeroTranscendenceTable")]
public class HeroTranscendenceTable : Table<HeroTranscendenceTableData>
{
	[XmlArray("HeroTranscendences"), XmlArrayItem("HeroTranscendence")]
	public HeroTranscendenceTableData[] HeroTranscendenceList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class HeroTranscendenceTableData : BaseProperty
{
    [XmlAttribute("MaterialHeroID")]
    public int MaterialHeroID;

    [XmlAttribute("MaxLevelUp")]
    public int MaxLevelUp;
}
