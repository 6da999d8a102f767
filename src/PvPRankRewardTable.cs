/*
 * Loads PvP rank reward rows and picks rewards by battle type, either as a whole rank group or for
 * one player's standing.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;

[XmlRoot("PvPRankRewardTable")]
public class PvPRankRewardtable : Table<PvPRankRewardtableData>
{
	[XmlArray("PvPRankRewards")]
	[XmlArrayItem("PvPRankReward")]
	public PvPRankRewardtableData[] PvPRankRewardList
	{
		get { return DataList; }
		set { DataList = value; }
    }

    /// <summary>
    /// Returns every row whose BattleType and RankGrade both match, in table order, or an empty
    /// list when none match.
    /// </summary>
    public static List<PvPRankRewardtableData> GetPvPRankGroupList(int type, int group)
    {
        return m_table.FindAll(val => val.BattleType == type && val.RankGrade == group);
    }

    /// <summary>
    /// An exact rank band, with both ends inclusive, takes priority over the percent rule; for
    /// example, rank 5 matches a row with MinRanking 1 and MaxRanking 10.
    /// </summary>
    public static PvPRankRewardtableData GetRewardData(Int32 rank, float rank_per, Int32 battle_Type)
    {
        PvPRankRewardtableData data = null;

        //기본적으로 rank 우선처리
        data = m_table.Find(val => val.BattleType == battle_Type && val.MinRanking <= rank && val.MaxRanking >= rank);

        if (data != null)
        {
            return data;
        }
        else
        {
            //데이터가 없을시 % 로 검색
            data = m_table.Find(val => val.BattleType == battle_Type &&  val.RankingPercent >= Mathf.CeilToInt(rank_per) * 100f); //해당 순위에 들어갈 대상이 발견이안됌
            return data;
        }
	}
}

public class PvPRankRewardtableData : BaseProperty
{
    [XmlAttribute("BattleType")]
    public int BattleType = 0;

    [XmlAttribute("RankType")]
    public int RankType = 0;

    [XmlAttribute("RankGrade")]
    public int RankGrade = 0;

    [XmlAttribute("RankCheckType")]
    public int RankCheckType = 0;

    [XmlAttribute("MinRanking")]
    public int MinRanking = 0;

    [XmlAttribute("MaxRanking")]
    public int MaxRanking = 0;

    [XmlAttribute("RankingPercent")]
    public int RankingPercent = 0;

    [XmlAttribute("RewardItemID_1")]
    public int RewardItemID_1 = 0;

    [XmlAttribute("RewardItemCount_1")]
    public int RewardItemCount_1 = 0;

    [XmlAttribute("RewardItemID_2")]
    public int RewardItemID_2 = 0;

    [XmlAttribute("RewardItemCount_2")]
    public int RewardItemCount_2 = 0;
}
