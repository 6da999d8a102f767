/*
 * Small skill icon that shows a buff's sprite and level and passes press and release to a receiver
 * object via SendMessage, with a tooltip built from the option table.
 */
using UnityEngine;

public class GuildSkillIcon : MonoBehaviour 
{
	public UISprite _img_skillIcon = null;
	public UILabel _label_skillLevel = null;

	private GameObject recvObj;
	private string tooltip;

	public void Show(GuildSkillData _data, GameObject target = null)
	{
		_img_skillIcon.spriteName = _data.Icon;
		_label_skillLevel.text = string.Format("Lv.{0}",_data.Grade);

		recvObj = target;

		OptionTableData tableData = OptionTable.GetPropertyFromOptionType(_data.OptionType);
		if(tableData != null)
		{
			// OptionPoint is divided by Divide_1 before formatting: 150 with divisor 10 fills {0}
			// in OptionName with 15.
			float tempPoint = (float)_data.OptionPoint / (float) tableData.Divide_1;
			tooltip = string.Format(tableData.OptionName, tempPoint);
		}
	}

	public void OnPressSkillIcon()
	{
		recvObj.SendMessage("OnPressSkillIcon", tooltip);
	}

	public void OnReleaseSkillIcon()
	{
		recvObj.SendMessage("OnReleaseSkillIcon");
	}
}
