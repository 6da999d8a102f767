/*
 * Maps an XML table of loading screens onto rows that give visibility, grade, hero info and image
 * size.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;


[XmlRootAttribute("LoadingTable")]
public class LoadingTable : Table<LoadingTableData> 
{
    [XmlArrayAttribute("Loadings")]
    [XmlArrayItemAttribute("Loading")]
    public LoadingTableData[] LoadingList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class LoadingTableData : BaseProperty
{
	/// <summary>
	/// XmlSerializer reads this as an xs:boolean: "true", "false", "1" or "0".
	/// </summary>
	[XmlAttribute("ViewCheck")]	 public bool ViewCheck;
    [XmlAttribute("Grade")]	     public int Grade;
	[XmlAttribute("HeroType")]   public string HeroType;	
	[XmlAttribute("GetHero")]	 public string GetHero;
	[XmlAttribute("ImageCode")]  public string ImageCode;
	[XmlAttribute("ImageWidth")] public int ImageWidth;
	[XmlAttribute("ImageHeight")]public int ImageHeight;
}
