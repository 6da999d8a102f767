/*
 * Loads rank reward rows from XML and resolves a reward row for one Reward_Type. It tries an
 * inclusive rank band first and falls back to a percent threshold. Each row carries two item/count
 * reward pairs.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using UnityEngine;

//는 랭크당이고 DungeonDamageScoreRewardTable 랭크 범위이다.
//------------------------------------
// DungeonRankReward(표 -> 클래스)
//------------------------------------
[XmlRoot("DungeonRankRewardTable")]
public class DungeonRankRewardTable : Table<DungeonRankRewardTableData>
{
    [XmlArray("DungeonRankRewards"), XmlArrayItem("DungeonRankReward")]
    public DungeonRankRewardTableData[] DungeonRankRewardTableDataList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// Returns every row with the given Reward_Type as a new list, in table order.
    /// </summary>
    public static List<DungeonRankRewardTableData> GetPvPRankGroupList(int type)
    {
        return m_table.FindAll(delegate (DungeonRankRewardTableData val) { return val.Reward_Type==type; });
    }

    /// <summary>
    /// Resolves one row: rank bands are tried first, and only when none matches is the percent test
    /// used; if both searches fail the result is null.
    /// </summary>
    public static DungeonRankRewardTableData GetRewardData(int rank,float rank_per,int reward_type)
    {
        //등수로검색
        DungeonRankRewardTableData data = null;

        data = m_table.Find(delegate (DungeonRankRewardTableData val) { 
        // !(Rank_Max < rank) is rank <= Rank_Max, so both bounds are inclusive: Rank_Min 4,
        // Rank_Max 10 matches ranks 4 through 10, and the first such row in table order wins.
        return val.Reward_Type == reward_type && val.Rank_Min <= rank && !(val.Rank_Max < rank) ; });

        if (data != null)
        {
            return data;
        }
        //퍼센트로검색
        data = m_table.Find(delegate (DungeonRankRewardTableData val) {
            // rank_per is rounded up to a whole number before multiplying by 100, e.g. 0.3 gives 1
            // * 100 = 100, matching the first row whose Rank_Percent is at least 100.
            return val.Reward_Type == reward_type && val.Rank_Percent >= Mathf.CeilToInt(rank_per) * 100f; });
        return data;
    }
}

//------------------------------------
// DungeonRankReward(표 -> 클래스)
//------------------------------------
public class DungeonRankRewardTableData : BaseProperty
{
    [XmlAttribute("Reward_Type")]
    public int Reward_Type = 0;

    [XmlAttribute("RankCheckType")]
    public int RankCheckType = 0;

    [XmlAttribute("Rank_Min")]
    public int Rank_Min = 0;

    [XmlAttribute("Rank_Max")]
    public int Rank_Max = 0;

    [XmlAttribute("Rank_Percent")]
    public int Rank_Percent = 0;
    [XmlAttribute("RewardItemID_1")]
    public int RewardItemID_1 = 0;
    [XmlAttribute("RewardItemCount_1")]
    public int RewardItemCount_1 = 0;
    [XmlAttribute("RewardItemID_2")]
    public int RewardItemID_2 = 0;
    [XmlAttribute("RewardItemCount_2")]
    public int RewardItemCount_2 = 0;

}
