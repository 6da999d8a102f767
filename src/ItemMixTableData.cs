/*
 * Binds an ItemMixTable XML document to the shared Table base: each ItemMix element under ItemMixs
 * becomes one ItemMixTableData row filled from its attributes.
 */
using System.Xml.Serialization;

//아이템 조합 정보 데이타 클래스
[XmlRoot("ItemMixTable")]
public class ItemMixTable : Table<ItemMixTableData>
{
    [XmlArray("ItemMixs")]
    [XmlArrayItem("ItemMix")]
    public ItemMixTableData[] ItemMixList
    {
        // Passes rows straight through to the inherited DataList.
        get { return DataList; }
        set { DataList = value; }
    }
}

public class ItemMixTableData : BaseProperty
{
    [XmlAttribute("MixPoint")]
    public int MixPoint;
    [XmlAttribute("MixMoneyID")]
    public int MixMoneyID;
    [XmlAttribute("MixMoneyCount")]
    public int MixMoneyCount;
}
