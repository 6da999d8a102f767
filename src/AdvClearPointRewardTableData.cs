/*
 * One reward row: the accrued clear points it needs, which AdvClearPointRewardTable filters and
 * sums, plus a reward type, ID and count.
 */
using System.Xml.Serialization;

public class AdvClearPointRewardTableData : BaseProperty
{
	[XmlAttribute("ConditionAccrueClearPoint")]
	public int ConditionAccrueClearPoint;

	[XmlAttribute("RewardType")]
	public int RewardType;

	[XmlAttribute("RewardID")]
	public int RewardID;

	[XmlAttribute("RewardCount")]
	public int RewardCount;
}
