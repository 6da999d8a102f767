/*
 * One repeat-clear reward row, described by AreaType, DifficultyGrade and ConditionClearCount,
 * with up to three rewards, each an item ID and count pair.
 */
using System.Xml.Serialization;

public class AdvRepeatClearRewardTableData : BaseProperty
{
	[XmlAttribute("AreaType")]
	public int AreaType;

	[XmlAttribute("DifficultyGrade")]
	public int DifficultyGrade;

	[XmlAttribute("ConditionClearCount")]
	public int ConditionClearCount;

	/// <summary>
	/// The three reward pairs are separate fields rather than an array, so each is read by name.
	/// </summary>
	[XmlAttribute("Reward1_ItemID")]
	public int Reward1_ItemID;

	[XmlAttribute("Reward1_Count")]
	public int Reward1_Count;

	[XmlAttribute("Reward2_ItemID")]
	public int Reward2_ItemID;

	[XmlAttribute("Reward2_Count")]
	public int Reward2_Count;

	[XmlAttribute("Reward3_ItemID")]
	public int Reward3_ItemID;

	[XmlAttribute("Reward3_Count")]
	public int Reward3_Count;
}
