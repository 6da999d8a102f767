/*
 * Loads transcendence price rows keyed by hero grade and level. GetProperty finds the row that
 * gives the price item and count for one grade and level pair.
 */
using System.Xml.Serialization;
using System;

[XmlRoot("HeroTranscendencePriceTable")]
public class HeroTranscendencePriceTable : Table<HeroTranscendencePriceTableData>
{
	[XmlArray("HeroTranscendencePrices"), XmlArrayItem("HeroTranscendencePrice")]
	public HeroTranscendencePriceTableData[] HeroTranscendencePriceList
	{
		get { return DataList; }
		set { DataList = value; }
	}

    public static HeroTranscendencePriceTableData GetProperty(int grade, int level)
    {
        // Array.Find returns the first matching row in array order, or null if none matches. The
        // predicate skips null entries.
        HeroTranscendencePriceTableData result = Array.Find(HeroTranscendencePriceTable.DataList, rsh => rsh != null && rsh.Grade == grade && rsh.Level == level);
        return result;
    }
}

public class HeroTranscendencePriceTableData : BaseProperty
{
    [XmlAttribute("Grade")]
    public int Grade;

    [XmlAttribute("Level")]
    public int Level;

    [XmlAttribute("PriceItem_ID")]
    public int PriceItem_ID;

    [XmlAttribute("PriceItem_Count")]
    public int PriceItem_Count;
}
