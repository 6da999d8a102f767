/*
 * Deserializes failure-tip rows into the inherited DataList, each with a tip number, title, image
 * name, description and position text. PositionInfo stays raw text and is not parsed here.
 */
using System.Xml.Serialization;

[XmlRoot("FailedTipTable")]
public class FailedTipTable : Table<FailedTipTableData>
{
    [XmlArray("FailedTips"), XmlArrayItem("FailedTip")]
	public FailedTipTableData[] FailedTipList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class FailedTipTableData : BaseProperty
{
    [XmlAttribute("TipNumber")]
    public int TipNumber;

    [XmlAttribute("Title")]
    public string Title;

    [XmlAttribute("Image")]
    public string Image;

    [XmlAttribute("Description")]
    public string Description;

    [XmlAttribute("PositionInfo")]
    public string PositionInfo;
}
