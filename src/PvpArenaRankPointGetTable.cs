/*
 * Deserializes arena rank point rows into the inherited DataList, each an icon name plus eight
 * separate point values, GetPoint1 through GetPoint8. Nothing here gathers them into an array, so
 * callers read each field by name.
 */
using System.Xml.Serialization;

[XmlRoot("PvpArenaRankPointGetTable")]
public class PvpArenaRankPointGetTable : Table<PvpArenaRankPointGetTableData>
{
	[XmlArray("PvpArenaRankPointGets"), XmlArrayItem("PvpArenaRankPointGet")]
	public PvpArenaRankPointGetTableData[] PvpArenaRankPointGetList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class PvpArenaRankPointGetTableData : BaseProperty
{
    [XmlAttribute("Icon")]
    public string Icon;

    /// <summary>
    /// An absent point attribute leaves the field at 0.
    /// </summary>
    [XmlAttribute("GetPoint1")]
    public int GetPoint1;

    [XmlAttribute("GetPoint2")]
    public int GetPoint2;

    [XmlAttribute("GetPoint3")]
    public int GetPoint3;

    [XmlAttribute("GetPoint4")]
    public int GetPoint4;

    [XmlAttribute("GetPoint5")]
    public int GetPoint5;

    [XmlAttribute("GetPoint6")]
    public int GetPoint6;

    [XmlAttribute("GetPoint7")]
    public int GetPoint7;

    [XmlAttribute("GetPoint8")]
    public int GetPoint8;
}
