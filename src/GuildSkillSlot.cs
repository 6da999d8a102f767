/*
 * One row of the guild skill list, showing icon, level, name and effect text. It marks max level
 * when Next_ID is 0 and shows the upgrade button only to guild members whose my_grade is 2 or
 * more; the button opens GuildSkillUpPopup.
 */
using UnityEngine;

public class GuildSkillSlot : MonoBehaviour
{
	public UISprite icon;
	public UILabel _label_grade;
	public UILabel _label_skillName;
	public UILabel _label_skillInfo;
	public GameObject upBtn;
	public GameObject maxObj;

	private GuildSkillData _data;
	public void Init(GuildSkillData data)
	{
		_data = data;
		icon.spriteName = data.Icon;
		_label_grade.text = string.Format("Lv.{0}", data.Grade);
        maxObj.SetActive(data.Next_ID.Equals(0));
        _label_skillName.text = data.Name;
		
		OptionTableData tableData = OptionTable.GetPropertyFromOptionType(data.OptionType);
		if(tableData != null)
		{
			// Same scaling as the icon tooltip: OptionPoint 150 over Divide_1 10 formats as 15.
			float tempPoint = (float)data.OptionPoint / (float) tableData.Divide_1;
            _label_skillInfo.text = string.Format(tableData.OptionName, tempPoint);
		}

		if(!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id)
			&& GuildMainUI.Instance.Guild_Info != null 
			&& GuildMainUI.Instance.Guild_Info.my_grade >= 2)
		{
			upBtn.SetActive(true);
		}
		else
		{
			upBtn.SetActive(false);
		}
	}

	public void OnClickSkillUp()
	{
        // Grades above 5 open no popup.
        if (_data.Grade > 5)
            return;

		GuildSkillUpPopup.Instance.Show(_data);
	}
}
