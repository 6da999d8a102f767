/*
 * Singleton popup that compares a guild skill's current level with the row named by Next_ID and
 * shows the guild points held against the cost. Confirming sends the request through GuildMainUI's
 * GuildSkill and fills the result panel (_skillUpObj) at once. GuildSkill's skillupEffect
 * coroutine later reveals and hides that panel.
 */
using UnityEngine;

public class GuildSkillUpPopup : MonoBehaviour 
{
	public static GuildSkillUpPopup Instance;

	public GameObject _uiObj;
	public UILabel txt_SkillUpTitle;
	public UILabel txt_nowSkillTitle;
	public UILabel label_nowSkillName;
	public UILabel label_nowSkillInfo;
	public UILabel label_nowGrade;
	public UISprite nowSkill_icon;
	public UILabel txt_nextSkillTitle;
	public UILabel label_nextSkillName;
	public UILabel label_nextSkillInfo;
	public UILabel label_nextGrade;
	public UISprite nextSkill_icon;
	public UILabel txt_guildPoint;
	public UILabel label_guildPoint;
	public UILabel label_skillUpBtn;

	public GuildSkillData data;

	public Animation _aniGuildSkillUp;
	public GameObject _effectGuildSkillUp;
	public GameObject _skillUpObj;
	public UISprite _sprite_skillUp_icon;
	public UILabel _label_skillUp_level;
	public UILabel _txt_skillUp_message;

	private bool _isFirstShow = true;

	/// <summary>
	/// Registers the singleton and leaves _uiObj shown, _skillUpObj hidden and the popup inactive
	/// until Show.
	/// </summary>
	void Awake()
	{
		Instance = this;

		_uiObj.SetActive(true);
		_skillUpObj.SetActive(false);

		gameObject.SetActive(false);
	}

	void Start()
	{

	}


	void Localization()
	{
		txt_SkillUpTitle.text = InGameMessageTable.GetPropertyFromLanguage("GuildSkillUpPopup_SkillUp_Title");
		txt_guildPoint.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildPoint");
		txt_nowSkillTitle.text = InGameMessageTable.GetPropertyFromLanguage("GuildSkillUpPopup_NowSkill_Title");
		txt_nextSkillTitle.text = InGameMessageTable.GetPropertyFromLanguage("GuildSkillUpPopup_NextSkill_Title");

	}

	public void Show(GuildSkillData data)
    {
		if(_isFirstShow)
			Localization();
		_isFirstShow = false;

        // A null skill returns after localization without opening the popup.
        if (data == null)
            return;

		gameObject.SetActive(true);
        this.data = data;

        OptionTableData _optionTable = data.OptionData;
		if(_optionTable != null)
		{
			nowSkill_icon.spriteName = data.Icon;
	        label_nowSkillName.text = data.Name;
	        label_nowGrade.text = string.Format("Lv.{0}", data.Grade);

	        float tempPoint = (float)data.OptionPoint / (float) _optionTable.Divide_1;
	        label_nowSkillInfo.text = string.Format(data.ToolTip, tempPoint);
		}

        // When no next row is found, the next-level fields keep what they showed before.
        GuildSkillData nextData = Table<GuildSkillData>.GetProperty(data.Next_ID);
		if(nextData != null)
		{
            // The divisor comes from the current skill's OptionData, so both levels are scaled by
            // the same Divide_1.
            _optionTable = data.OptionData;
            if (_optionTable != null)
            {
				nextSkill_icon.spriteName = nextData.Icon;
	            label_nextSkillName.text = nextData.Name;
	            label_nextGrade.text = string.Format("Lv.{0}", nextData.Grade);

	            float tempPoint = (float)nextData.OptionPoint / (float) _optionTable.Divide_1;
	            label_nextSkillInfo.text = string.Format(nextData.ToolTip, tempPoint);
            }
		}

		// The cost is red when the guild holds fewer points and green otherwise: 80 held against
		// 100 shows "80/[ff0000]100[-]".
		string guildPointStr = (GuildMainUI.Instance.Guild_Info.guildPoint < data.Guild_Point) ? string.Format("[ff0000]{0}[-]", data.Guild_Point) : string.Format("[00ff00]{0}[-]", data.Guild_Point);
		label_guildPoint.text = string.Format("{0}/{1}", GuildMainUI.Instance.Guild_Info.guildPoint, guildPointStr);
	}

	public void OnClickSkillUp()
	{
		// Checked on the client before sending. The server can still refuse with the result codes
		// GuildSkill handles.
		if(GuildMainUI.Instance.Guild_Info.guildPoint < data.Guild_Point) {
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Point_NotEnough"));
			return;
		}

		GuildMainUI.Instance._guildSkill.Send_C2S_Guild_Skill_Up(data.ID);
		// The result panel is filled before the server replies, with the next level's grade and
		// icon. It only becomes visible if skillupEffect runs on success.
		SetResultPopUp(data.Next_ID);
	}

	void SetResultPopUp(int _nextID)
	{
		GuildSkillData _nextData = Table<GuildSkillData>.GetProperty(_nextID);

		if(_nextData != null)
		{
			_label_skillUp_level.text = string.Format("Lv.{0}", _nextData.Grade);
			_sprite_skillUp_icon.spriteName = _nextData.Icon;
		}
		else
		{
			_label_skillUp_level.text = "_nextData == null";
			_sprite_skillUp_icon.spriteName = "skill_normal";
		}

		_txt_skillUp_message.text = InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_SkillUp_Result");
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClickClose()
	{
		Hide();
	}
}
