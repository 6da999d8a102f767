/*
 * Declares the hero up-point table: HeroUpPoints/HeroUpPoint XML elements fill DataList with rows
 * of MinPoint, MaxPoint and UpgradeRate, stored unchanged.
 */
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("HeroUpPointTable")]
public class HeroUpPointTable : Table<HeroUpPointTableData>
{
	[XmlArray("HeroUpPoints"), XmlArrayItem("HeroUpPoint")]
	public HeroUpPointTableData[] HeroUpPointList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class HeroUpPointTableData : BaseProperty
{
	[XmlAttribute("MinPoint")]
	public int MinPoint;
	
	[XmlAttribute("MaxPoint")]
	public int MaxPoint;

	[XmlAttribute("UpgradeRate")]
	public int UpgradeRate;
}
