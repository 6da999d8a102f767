/*
 * Fills one attendance reward row with the icon sprite, the localized condition text formatted
 * with Attend_Min, and the tooltip.
 */
using UnityEngine;

public class GuildAttendRewardSlot : MonoBehaviour
{
	public UISprite _icon;
	public UILabel _label_condition;
	public UILabel _label_reward;
	
	public void init(GuildAttendRewardData _data)
	{
		_icon.spriteName = _data.Reward_Icon;
		_label_condition.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Guild_Attend_SlotText"), _data.Attend_Min);
		_label_reward.text = _data.ToolTip;
	}
}
