/*
 * Shows the guild info panel with its skill lists and sends skill level-up requests. Show fills
 * labels from an S2C_Guild_Info, clears both scroll lists, then skillSet rebuilds them. Each
 * default skill row gets a GuildSkillSlot, replaced by the user's current buff when the OptionType
 * matches, and each owned buff with data gets a GuildSkillIcon. Send_C2S_Guild_Skill_Up sets
 * isWaitPacket so only one request is pending. The handler registered in Start clears that flag on
 * error, or on success once the skillupEffect coroutine has played the popup animation and
 * re-requested guild info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildSkill : MonoBehaviour 
{
	public UISprite _img_GuildMark = null;
	public UILabel _label_GuildLevel = null;
	public UILabel _label_GuildName = null;
	public UIProgressBar _expProgress = null;
	public UILabel _label_Exp_Per = null;
	public UILabel _txt_GuildRank = null;
	public UILabel _txt_GuildPoint = null;
	public UILabel _label_GuildRank = null;
	public UILabel _label_GuildPoint = null;
	public UILabel _label_GuildNotice = null;
	public UIDraggableCamera _draggableCamera;
	public GameObject _listView = null;
	public GameObject _skillSlotObj = null;
	/// <summary>
	/// Loaded from GuildSkillTable.GetDefaultData on the first Show only. skillSet overwrites its
	/// entries in place with the user's current levels, so later Shows start from the updated list.
	/// </summary>
	private List<GuildSkillData> _skillData = null;

	public UILabel txt_GuildSkill_Title;

	public UIDraggableCamera _skillDraggableCamera;
	public GameObject _skillListView = null;
	public GameObject _skillIconObj = null;

	public GameObject _skillTooltipObj = null;
	public UILabel _label_skillTooltip = null;

	/// <summary>
	/// Makes Localization run only on the first Show.
	/// </summary>
	private bool _isFirstShow = true;

	public void Start()
	{
		_isFirstShow = true;
		
		// Both draggable areas render through the guild main UI camera, so GuildMainUI.Instance
		// must exist when Start runs.
		_draggableCamera.GetComponent<UIViewport>().sourceCamera = GuildMainUI.Instance.UI_Camera;
		_skillDraggableCamera.GetComponent<UIViewport>().sourceCamera = GuildMainUI.Instance.UI_Camera;
		
		PacketManager.Instance.AddPacket(PacketType.Guild_Skill_Up, new EventHandler(Recv_S2C_Guild_Skill_Up));
	}

	/// <summary>
	/// Set when a skill-up request is sent and cleared on every result path, so taps made while
	/// waiting are ignored.
	/// </summary>
	private bool isWaitPacket = false;

	void Localization()
	{
		_txt_GuildRank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildRank");
		_txt_GuildPoint.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildPoint");

		txt_GuildSkill_Title.text = InGameMessageTable.GetPropertyFromLanguage("Guild_Skill_View_Title");
	}

	public void Show(S2C_Guild_Info data)
	{
		if(_isFirstShow)
			Localization();
		_isFirstShow = false;
		
		_skillTooltipObj.SetActive(false);

		gameObject.SetActive(true);

		_label_GuildLevel.text = string.Format("LV.{0}",data.guildLevel);
		_label_GuildName.text = data.guild_name;

		GuildMarkTableData _data = Table<GuildMarkTableData>.GetProperty(data.guildMark);
		_img_GuildMark.spriteName = _data.Mark_Icon;

		GuildLevelTableData _levelData = GuildLevelTable.GetLevelProperty(data.guildLevel);
		if(_levelData != null)
		{
			// The fill is current exp over the level's exp requirement: 300 of 1200 gives 0.25 and
			// the label "300 / 1200". With no table row for the level, the bar and label keep
			// their earlier values.
			float _exp = (float)data.guildExp / (float)_levelData.Exp;
			_expProgress.value = _exp;
			_label_Exp_Per.text = string.Format("{0} / {1}",data.guildExp, _levelData.Exp);
		}

		// The localized rank text is used as a format string, with the rank placed in {0}.
		_label_GuildRank.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"),data.guild_rank.ToString());
		_label_GuildPoint.text = data.guildPoint.ToString();
		_label_GuildNotice.text = data.notice;

		if(_skillData == null)
		{
			_skillData = GuildSkillTable.GetDefaultData();
		}
       
		destroyList();
		skillSet();
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the children stay in place and the count
	/// taken first stays valid while GetChild walks them.
	/// </summary>
	void destroyList()
	{
		int childrenCnt = _listView.transform.childCount;
		for (int i = 0; i < childrenCnt; i++)
		{
			Destroy(_listView.transform.GetChild(i).gameObject);
		}

		childrenCnt = _skillListView.transform.childCount;
		for (int j = 0; j < childrenCnt; j++)
		{
			Destroy(_skillListView.transform.GetChild(j).gameObject);
		}
	}

	void skillSet()
	{
		for(int i=0 ; i < _skillData.Count ; i++ )
		{
			if(UserInfo.Instance.Guild_Skill != null)
			{
				if(UserInfo.Instance.Guild_Skill.guildBuff != null)
				{
					// Finds the first buff with data whose OptionType equals the default row's. On
					// null, the default row is kept.
					GuildBuff tempData = System.Array.Find(UserInfo.Instance.Guild_Skill.guildBuff, delegate(GuildBuff val) {
						return (val.Data != null && val.Data.OptionType.Equals(_skillData[i].OptionType));
					});

					if(tempData != null)
						_skillData[i] = tempData.Data;
				}
			}

			GameObject temp = NGUITools.AddChild(_listView, _skillSlotObj);
			temp.GetComponent<GuildSkillSlot>().Init(_skillData[i]);
		}
		// repositionNow makes the UITable lay out the new children on its next update.
		_listView.GetComponent<UITable>().repositionNow= true;

		if(UserInfo.Instance.Guild_Skill != null)
		{
			if(UserInfo.Instance.Guild_Skill.guildBuff != null)
			{
				int length = UserInfo.Instance.Guild_Skill.guildBuff.Length;
				for (int i = 0; i < length; i++)
				{
					if(UserInfo.Instance.Guild_Skill.guildBuff[i].Data != null)
					{
						GameObject temp = NGUITools.AddChild(_skillListView, _skillIconObj);
						temp.GetComponent<GuildSkillIcon>().Show(UserInfo.Instance.Guild_Skill.guildBuff[i].Data, this.gameObject);

						// Icons are tied to the drag camera only when there are more than five
						// buffs. The count includes buffs without data, which get no icon.
						if(length > 5)
						{
							temp.GetComponent<UIDragCamera>().draggableCamera = _skillDraggableCamera;
						}
					}
				}
			}
		}
		_skillListView.GetComponent<UITable>().repositionNow= true;
	}

	/// <summary>
	/// Ignored while an earlier request is pending. The guild_id comes from GuildMainUI's current
	/// Guild_Info.
	/// </summary>
	public void Send_C2S_Guild_Skill_Up(int skill_id)
	{
		if(isWaitPacket)
			return;
		
		isWaitPacket = true;

		CPacket packet = new CPacket();

		C2S_Guild_Skill_Up send = new C2S_Guild_Skill_Up();

		send.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
		send.skill_id = skill_id;

		packet.AddBsonPacket(send, PacketType.Guild_Skill_Up);

		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}
	
	void Recv_S2C_Guild_Skill_Up(CPacket packet)
	{
		if(packet != null)
		{
			S2C_Guild_Skill_Up recv = packet.GetBsonPacket<S2C_Guild_Skill_Up>();

			// 0 is success, and 1 to 3 mean not enough points, max level and grade not met; any
			// other code is shown raw. Only the error paths clear isWaitPacket here. On success
			// the flag stays set until skillupEffect ends.
			switch(recv.result)
			{
			case 0:
				// Stopping, then starting by name restarts the effect if it is already running.
				// StopCoroutine(string) only finds coroutines started by name.
				StopCoroutine("skillupEffect");
				StartCoroutine("skillupEffect");
				break;
			case 1:
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Point_NotEnough"));
				isWaitPacket = false;
				break;
			case 2:
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Skill_Max"));
				isWaitPacket = false;
				break;
			case 3:
				MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Skill_Up_NotGrade"));
				isWaitPacket = false;
				break;
			default:
				MessageBoxUI.Instance.PushMessageBox( "Server Error!!\nCode : "+ recv.result);
				isWaitPacket = false;
				break;
			}
		}
	}

	/// <summary>
	/// For about 2.5 s the level-up animation plays with the list, top bar and tabs hidden, then
	/// the result panel shows for 2 s. Everything is then restored, guild info is re-requested and
	/// the wait flag is cleared. The popup's _uiObj is hidden during the result panel and shown
	/// again before the popup closes, so it is ready for the next Show.
	/// </summary>
	IEnumerator skillupEffect()
	{
		GuildSkillUpPopup.Instance._aniGuildSkillUp.Play();
		GuildSkillUpPopup.Instance._effectGuildSkillUp.SetActive(true);
		_draggableCamera.gameObject.SetActive(false);
		TopInfoUI.Instance.Hide();

		for (int i = 0; i < GuildMainUI.Instance._tab.Length; i++)
		{
			GuildMainUI.Instance._tab[i].SetActive(false);
		}

		yield return new WaitForSeconds(2.5f);

		GuildSkillUpPopup.Instance._effectGuildSkillUp.SetActive(false);
		GuildSkillUpPopup.Instance._uiObj.SetActive(false);
		GuildSkillUpPopup.Instance._skillUpObj.SetActive(true);

		yield return new WaitForSeconds(2.0f);

		GuildSkillUpPopup.Instance._skillUpObj.SetActive(false);
		GuildSkillUpPopup.Instance._uiObj.SetActive(true);

		GuildSkillUpPopup.Instance.gameObject.SetActive(false);
		_draggableCamera.gameObject.SetActive(true);
		TopInfoUI.Instance.Show();

		for (int i = 0; i < GuildMainUI.Instance._tab.Length; i++)
		{
			GuildMainUI.Instance._tab[i].SetActive(true);
		}
	
		GuildMainUI.Instance.Send_C2S_Guild_Info();
		isWaitPacket = false;
	}
		
	
	/// <summary>
	/// Called by GuildSkillIcon through SendMessage with the tooltip text.
	/// </summary>
	public void OnPressSkillIcon(string _txt)
	{
		_label_skillTooltip.text = _txt;
		_skillTooltipObj.SetActive(true);
	}

	public void OnReleaseSkillIcon()
	{
		_skillTooltipObj.SetActive(false);
	}
}
