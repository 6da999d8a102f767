/*
 * Loads PvP join reward rows and picks a reward by battle type and join count. Each row covers an
 * inclusive range of join counts. Both lookups filter m_table by BattleType.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("PvPJoinRewardTable")]
public class PvPJoinRewardTable : Table<PvPJoinRewardTableData>
{
	[XmlArray("PvPJoinRewards"), XmlArrayItem("PvPJoinReward")]
    public PvPJoinRewardTableData[] PvPJointRewardData
	{
		get { return DataList; }
		set { DataList = value; }
	}

    public static List<PvPJoinRewardTableData> GetPvPJoinCountList(int type)
    {
        return m_table.FindAll(val => val.BattleType == type);
    }

    /// <summary>
    /// Returns the first row of this battle type whose inclusive MinJoinCount to MaxJoinCount range
    /// holds count, or null if none does. A MaxJoinCount of 0 means there is no upper bound. For
    /// example, with rows (1,10) and (11,0), a count of 25 selects the second row because its max
    /// becomes 99999999.
    /// </summary>
    public static PvPJoinRewardTableData GetPvPJoinData(int type, int count)
    {
        List<PvPJoinRewardTableData> info = m_table.FindAll(val => val.BattleType == type);
        if (info != null)
        {
            for (int i = 0; i < info.Count; i++)
            {
                int min = info[i].MinJoinCount;
                int max = info[i].MaxJoinCount;
                if (max == 0)
                {
                    max = 99999999;
                }

                if (min <= count && max >= count)
                {
                    return info[i];
                }
            }
        }
        
        return null;
    }
}

public class PvPJoinRewardTableData : BaseProperty
{
    [XmlAttribute("BattleType")]
    public int BattleType;

    [XmlAttribute("RankGrade")]
    public int RankGrade;

    [XmlAttribute("MinJoinCount")]
    public int MinJoinCount;

    [XmlAttribute("MaxJoinCount")]
    public int MaxJoinCount;

    [XmlAttribute("RewardItemID_1")]
    public int RewardItemID_1;

    [XmlAttribute("RewardItemCount_1")]
    public int RewardItemCount_1;

    [XmlAttribute("RewardItemID_2")]
    public int RewardItemID_2;

    [XmlAttribute("RewardItemCount_2")]
    public int RewardItemCount_2;
}
