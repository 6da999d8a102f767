/*
 * Maps an XML country table onto rows giving each country's supported-language value, language
 * string and icon.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("CountryTable")]
public class CountryTable : Table<CountryTableData> 
{
    [XmlArrayAttribute("Countrys")]
    [XmlArrayItemAttribute("Country")]
    public CountryTableData[] ContryList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class CountryTableData : BaseProperty
{
    [XmlAttribute("SupportLanguage")] public int SupportLanguage;
    /// <summary>
    /// Defaults to empty so a Country element without this attribute still yields a non-null
    /// string, and the same holds for CountryIcon.
    /// </summary>
    [XmlAttribute("Language")]        public string Language = string.Empty;
    [XmlAttribute("CountryIcon")]     public string CountryIcon = string.Empty;
}
