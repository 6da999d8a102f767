/*
 * Binds a PetUpPointTable XML document to the shared Table base, reading each PetUpPoint row as a
 * point range with an UpgradeRate.
 */
using System.Xml.Serialization;

//펫 강화 포인트 정보 데이타 클래스
[XmlRoot("PetUpPointTable")]
public class PetUpPointTable : Table<PetUpPointTableData>
{
    /// <summary>
    /// XmlArray fixes the element name, so the lowercase property name does not change the XML.
    /// </summary>
    [XmlArray("PetUpPoints")]
    [XmlArrayItem("PetUpPoint")]
    public PetUpPointTableData[] petUpPointList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class PetUpPointTableData : BaseProperty
{
    [XmlAttribute("MinPoint")]
    public int MinPoint;
    [XmlAttribute("MaxPoint")]
    public int MaxPoint;
    [XmlAttribute("UpgradeRate")]
    public int UpgradeRate; // 강화 확률
}
