/*
 * Holds rows that pair an accrued clear-point threshold with a reward, and answers two queries
 * over them. The rows live in the static storage of Table<AdvClearPointRewardTableData>, so every
 * instance and both static helpers see the same data. The array property is what XmlSerializer
 * uses to read and write that storage.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("AdvClearPointRewardTable")]
public class AdvClearPointRewardTable : Table<AdvClearPointRewardTableData>
{
    [XmlArray("AdvClearPointRewards")]
	[XmlArrayItem("AdvClearPointReward")]
	public AdvClearPointRewardTableData[] AdvClearPointRewardList
	{
		get
		{
			return Table<AdvClearPointRewardTableData>.DataList;
		}
		set
		{
			Table<AdvClearPointRewardTableData>.DataList = value;
		}
	}

	/// <summary>
	/// Collects every row whose threshold has been reached and sorts them by threshold. Example:
	/// thresholds 10, 30 and 20 with _clearStar 25 return the rows for 10 and 20, in that order.
	/// With no match the result is an empty array.
	/// </summary>
	public static AdvClearPointRewardTableData[] GetClearRewardData(int _clearStar)
	{
		List<AdvClearPointRewardTableData> list = new List<AdvClearPointRewardTableData>();
		for (int i = 0; i < Table<AdvClearPointRewardTableData>.m_table.Count; i++)
		{
			if (Table<AdvClearPointRewardTableData>.m_table[i].ConditionAccrueClearPoint <= _clearStar)
			{
				list.Add(Table<AdvClearPointRewardTableData>.m_table[i]);
			}
		}
		if (list != null)
		{
			list.Sort(new Comparison<AdvClearPointRewardTableData>(AdvClearPointRewardTable.ClearPoint_Sort));
			return list.ToArray();
		}
		return null;
	}

	/// <summary>
	/// Orders rows by ascending threshold. Comparing instead of subtracting means extreme values
	/// cannot overflow the result.
	/// </summary>
	public static int ClearPoint_Sort(AdvClearPointRewardTableData a, AdvClearPointRewardTableData b)
	{
		if (a.ConditionAccrueClearPoint > b.ConditionAccrueClearPoint)
		{
			return 1;
		}
		if (a.ConditionAccrueClearPoint < b.ConditionAccrueClearPoint)
		{
			return -1;
		}
		return 0;
	}

	public static int Get_TotalStarReward(int idx)
	{
		int num = 0;
		// Returns 0 unless some row has exactly this ID. Otherwise every row with an ID up to idx
		// adds its threshold: thresholds 5, 10 and 15 on IDs 1 to 3 give 15 for idx 2.
		if (!Table<AdvClearPointRewardTableData>.m_table.Exists((AdvClearPointRewardTableData rhs) => rhs.ID == idx))
		{
			return num;
		}
		for (int i = 0; i < Table<AdvClearPointRewardTableData>.m_table.Count; i++)
		{
			if (Table<AdvClearPointRewardTableData>.m_table[i].ID <= idx)
			{
				num += Table<AdvClearPointRewardTableData>.m_table[i].ConditionAccrueClearPoint;
			}
		}
		return num;
	}
}
