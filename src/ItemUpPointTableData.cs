/*
 * Binds an ItemUpPointTable XML document to the shared Table base, reading each row as a
 * MinPoint–MaxPoint range with an UpgradeRate.
 */
using System.Xml.Serialization;

//아이템 강화 포인트 정보 데이타 클래스
[XmlRoot("ItemUpPointTable")]
public class ItemUpPointTable : Table<ItemUpPointTableData>
{
    /// <summary>
    /// Element names are case-sensitive, and rows must be spelled itemUpPoint in lowercase.
    /// </summary>
    [XmlArray("ItemUpPoints")]
    [XmlArrayItem("itemUpPoint")]
    public ItemUpPointTableData[] ItemUpPointList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class ItemUpPointTableData : BaseProperty
{
    [XmlAttribute("MinPoint")]
    public int MinPoint;
    [XmlAttribute("MaxPoint")]
    public int MaxPoint;
    [XmlAttribute("UpgradeRate")]
    public int UpgradeRate; // 강화 확률
}
