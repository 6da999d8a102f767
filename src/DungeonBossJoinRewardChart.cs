/*
 * Binds the DungeonBossJoinRewardTable XML to rows kept in the base table's DataList. Each row
 * holds a WeeklyType, a MaxJoinCount and three reward tiers. Each tier is a join count with an
 * item ID and an item count. The code here does no matching of tiers to join counts.
 */
using System.Xml.Serialization;
using System.Xml;
using UnityEngine;

//------------------------------------
// DungeonBossJoinReward(표 -> 클래스)
//------------------------------------
[XmlRoot("DungeonBossJoinRewardTable")]
public class DungeonBossJoinRewardTable : Table<DungeonBossJoinRewardTableData>
{
    [XmlArray("DungeonBossJoinRewards"), XmlArrayItem("DungeonBossJoinReward")]
    public DungeonBossJoinRewardTableData[] DungeonBossJoinRewardTableDataList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}
/// <summary>
/// 월드 보스 하나의 항목
/// </summary>
//------------------------------------
// DungeonBossJoinReward(표 -> 클래스)
//------------------------------------
public class DungeonBossJoinRewardTableData : BaseProperty
{
    [XmlAttribute("WeeklyType")]
    public int WeeklyType = 0;

    [XmlAttribute("MaxJoinCount")]
    public int MaxJoinCount = 0;

    /// <summary>
    /// Tier fields share their numeric suffix, 1 to 3, and any attribute missing from the XML keeps
    /// its 0 default.
    /// </summary>
    [XmlAttribute("RewardJoinCount_1")]
    public int RewardJoinCount_1 = 0;
    [XmlAttribute("RewardItemID_1")]
    public int RewardItemID_1 = 0;
    [XmlAttribute("RewardItemCount_1")]
    public int RewardItemCount_1 = 0;
    
    [XmlAttribute("RewardJoinCount_2")]
    public int RewardJoinCount_2 = 0;
    [XmlAttribute("RewardItemID_2")]
    public int RewardItemID_2 = 0;
    [XmlAttribute("RewardItemCount_2")]
    public int RewardItemCount_2 = 0;

    [XmlAttribute("RewardJoinCount_3")]
    public int RewardJoinCount_3 = 0;
    [XmlAttribute("RewardItemID_3")]
    public int RewardItemID_3 = 0;
    [XmlAttribute("RewardItemCount_3")]
    public int RewardItemCount_3 = 0;

}
