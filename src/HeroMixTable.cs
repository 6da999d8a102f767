/*
 * Declares the hero mix table, which reads HeroMixs/HeroMix XML elements into the shared DataList
 * as rows of plain integer fields with no conversion.
 */
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("HeroMixTable")]
public class HeroMixTable : Table<HeroMixTableData>
{
	[XmlArray("HeroMixs"), XmlArrayItem("HeroMix")]
	public HeroMixTableData[] HeroMixList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class HeroMixTableData : BaseProperty
{
	[XmlAttribute("HeroStep")]
	public int HeroStep;

	[XmlAttribute("HeroLevel")]
	public int HeroLevel;


	[XmlAttribute("HeroUpgrade")]
	public int HeroUpgrade;	// 일반 재료 2종류 중 1개의 종류.

	[XmlAttribute("MixMoneyID")]
	public int MixMoneyID;

	[XmlAttribute("MixMoneyCount")]
	public int MixMoneyCount;
}
