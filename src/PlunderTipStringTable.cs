/*
 * Loads plunder tip strings from XML. Each row holds one lowercase text attribute, and the
 * attribute name in the XML must match that case exactly.
 */
using System.Xml.Serialization;

[XmlRoot("PlunderTipStringTable")]
public class PlunderTipStringTable : Table<PlunderTipStringTableData> 
{
	[XmlArray("PlunderTipStrings"), XmlArrayItem("PlunderTipString")]
	public PlunderTipStringTableData[] PlunderTipStringTableData 
	{
		get {return DataList;}
		set {DataList = value;}
	}
}

public class PlunderTipStringTableData : BaseProperty
{
	[XmlAttribute("text")]
	public string text;
	
}
