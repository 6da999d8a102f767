/*
 * Loads skill level-up cost rows from XML and finds the row for a given constellation, skill type,
 * tier and level. Each row lists an unnumbered cost item with its count plus three numbered
 * item/count pairs.
 */
using System.Xml.Serialization;
using System.Xml;
using UnityEngine;

//------------------------------------
// SkillLevelUpCost(표 -> 클래스)
//------------------------------------
[XmlRoot("SkillLevelUpCostTable")]
public class SkillLevelUpCostTable : Table<SkillLevelUpCostData>
{
    [XmlArray("SkillLevelUpCostTables"), XmlArrayItem("SkillLevelUpCost")]
    public SkillLevelUpCostData[] SkillLevelUpCostDataList
    {
        get
        {
            return DataList;
        }
        set
        {
            DataList = value;
        }
    }

    /// <summary>
    /// Matches all four keys exactly and returns the first matching row in table order, so with
    /// duplicate key sets later rows are never returned; callers must handle no row being found.
    /// </summary>
    public static SkillLevelUpCostData GetProertyItem(int Constell, int type, int tier, int level)
    {
        SkillLevelUpCostData prop = m_table.Find(delegate (SkillLevelUpCostData val)
        {
            return val.Skill_Constellation == Constell &&
            val.SkillType == type && val.Skill_Tier == tier &&
            val.SkillLevel == level;
        });

        return prop;
    }
}


//------------------------------------
// SkillLevelUpCost(표 -> 클래스)
//------------------------------------
public class SkillLevelUpCostData : BaseProperty
{
    [XmlAttribute("Skill_Constellation")]
    public int Skill_Constellation = 0;
    [XmlAttribute("SkillType")]
    public int SkillType = 0;
    [XmlAttribute("Skill_Tier")]
    public int Skill_Tier = 0;
    [XmlAttribute("SkillLevel")]
    public int SkillLevel = 0;
    /// <summary>
    /// This unnumbered pair comes before the _1 to _3 pairs, and any pair the XML omits keeps 0 for
    /// both ID and count.
    /// </summary>
    [XmlAttribute("CostItemID")]
    public int CostItemID = 0;
    [XmlAttribute("ItemCount")]
    public int ItemCount = 0;

    [XmlAttribute("CostItemID_1")]
    public int CostItemID_1 = 0;
    [XmlAttribute("ItemCount_1")]
    public int ItemCount_1 = 0;
    [XmlAttribute("CostItemID_2")]
    public int CostItemID_2 = 0;
    [XmlAttribute("ItemCount_2")]
    public int ItemCount_2 = 0;
    [XmlAttribute("CostItemID_3")]
    public int CostItemID_3 = 0;
    [XmlAttribute("ItemCount_3")]
    public int ItemCount_3 = 0;
}
