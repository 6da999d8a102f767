/*
 * Loads damage-score reward rows from XML, each tying a DungeonID to a
 * DamageScoreMin..DamageScoreMax band and one reward item with its count, and lists every row of
 * one dungeon.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using UnityEngine;

//itemcount = DamageScore/Divine
//------------------------------------
// DungeonDamageScoreReward(표 -> 클래스)
//------------------------------------
[XmlRoot("DungeonDamageScoreRewardTable")]
public class DungeonDamageScoreRewardTable : Table<DungeonDamageScoreRewardTableData>
{
    /// <summary>
    /// The array element is named DungeonDamageScoreReward and each item DamageScore, so the XML
    /// must use these names rather than the root's.
    /// </summary>
    [XmlArray("DungeonDamageScoreReward"), XmlArrayItem("DamageScore")]
    public DungeonDamageScoreRewardTableData[] DungeonDamageScoreRewardTableDataList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// Filters the shared table by DungeonID alone and returns the matches in table order as a new
    /// list, empty when none match.
    /// </summary>
    public static List<DungeonDamageScoreRewardTableData> GetPvPRankGroupList(int dungeonID)
    {
        return m_table.FindAll(delegate (DungeonDamageScoreRewardTableData val) { return val.DungeonID == dungeonID; });
    }


}

//------------------------------------
// DungeonDamageScoreReward(표 -> 클래스)
//------------------------------------
public class DungeonDamageScoreRewardTableData : BaseProperty
{


    [XmlAttribute("DungeonID")]
    public int DungeonID = 0;

    /// <summary>
    /// Min and max are stored as given; nothing here checks that min is not above max.
    /// </summary>
    [XmlAttribute("DamageScoreMin")]
    public int DamageScoreMin = 0;

    [XmlAttribute("DamageScoreMax")]
    public int DamageScoreMax = 0;

    [XmlAttribute("RewardItemID")]
    public int RewardItemID = 0;

    [XmlAttribute("RewardItemCount")]
    public int RewardItemCount = 0;
}
