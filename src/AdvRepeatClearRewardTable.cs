/*
 * Loads repeat-clear reward rows from the AdvRepeatClearRewards element into the static storage of
 * Table<AdvRepeatClearRewardTableData>. It defines no queries of its own.
 */
using System.Xml.Serialization;

[XmlRoot("AdvRepeatClearRewardTable")]
public class AdvRepeatClearRewardTable : Table<AdvRepeatClearRewardTableData>
{
    [XmlArray("AdvRepeatClearRewards")]
	[XmlArrayItem("AdvRepeatClearReward")]
	public AdvRepeatClearRewardTableData[] AdvRepeatClearRewardList
	{
		get
		{
			return Table<AdvRepeatClearRewardTableData>.DataList;
		}
		set
		{
			Table<AdvRepeatClearRewardTableData>.DataList = value;
		}
	}
}
