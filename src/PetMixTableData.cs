/*
 * Binds a PetMixTable XML document to the shared Table base, one PetMixTableData row per PetMix
 * element, read from attributes.
 */
using System.Xml.Serialization;

//펫 조합 정보 데이타 클래스
[XmlRoot("PetMixTable")]
public class PetMixTable : Table<PetMixTableData>
{
    [XmlArray("PetMixs")]
    [XmlArrayItem("PetMix")]
    public PetMixTableData[] PetMixList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class PetMixTableData : BaseProperty
{
    [XmlAttribute("PetStep")]
    public int PetStep;
    [XmlAttribute("PetLevel")]
    public int PetLevel;
    /// <summary>
    /// The field is named PetEnchant, but it reads the PetUpgrade attribute, so the XML must use
    /// PetUpgrade.
    /// </summary>
    [XmlAttribute("PetUpgrade")]
    public int PetEnchant;
    [XmlAttribute("MixMoneyID")]
    public int MixMoneyID;
    [XmlAttribute("MixMoneyCount")]
    public int MixMoneyCount;
}
