/*
 * Drives a hero skill enchant panel with three tabs: normal attack, active skills and passive
 * skill. Show sets the hero, fills the static labels once and picks a tab. TabModeChange and
 * SelectActiveSkill then choose between a max view and an upgrade view, fill the current and next
 * tier pips and load a cost row, which MateralSet turns into material rows and the isNotEnoughCost
 * flag. OnClickSkillUpgrade checks currency and that flag before sending a request, and
 * isConnected blocks further sends until the reply handler registered in Awake clears it. On
 * success, a coroutine chains the inventory and user refreshes, plays a level effect and shows the
 * success message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroSkillEnchantUI : MonoBehaviour
{
	/// <summary>
	/// The integer value of each member is used as an index into _objType and _label_TabType, so
	/// the member order must match those arrays.
	/// </summary>
	public enum TabType
	{
		NormalSkill,
		ActiveSkill,
		PassiveSkill,
	}

	#region Normal Skill
	/// <summary>
	/// Show with isUpgrade true reuses this value, so the panel reopens on whichever tab was last
	/// shown.
	/// </summary>
	public TabType _tabType;
	/// <summary>
	/// Holds one panel root per TabType, indexed by the enum's integer value, and TabModeChange
	/// activates only the matching one.
	/// </summary>
	public GameObject[] _objType;
	#endregion


	#region Active Skill
	/// <summary>
	/// The active tab always touches four slots in _sprSkillIcon and _sprLockIcon, so each of those
	/// arrays needs at least four elements.
	/// </summary>
	public UISprite[] _sprSkillIcon;
	public UISprite[] _sprLockIcon;
	public UISprite[] _sprSelectIcon;

	/// <summary>
	/// Update makes this visible only while an icon press has been held longer than 0.5 seconds.
	/// </summary>
	public GameObject _toolTip;
	public UILabel _toolTipName;
	public UILabel _toolTipTier;
	public UISprite[] _toolTipLevel;
	public UILabel _toolTipDesc;
	public UILabel _toolTipCoolTime;
	#endregion

	#region Upgrade
	public GameObject upModeObj;
	public GameObject maxModeObj;
	public UILabel _lblNowTier;
	public UISprite[] _spr_SkillLevel;
	public UILabel _lblUpTier;
	public UISprite[] _spr_UpSkillLevel;
	/// <summary>
	/// waitRecvUserInfo picks the element by the upgraded skill's new enchant level, clamped to the
	/// array's range.
	/// </summary>
	public GameObject[] _obj_upSkillEffect;


	public UIGrid _materialGrid;
	/// <summary>
	/// _materialIcon, _lblMyMaterial and _lblNeedMaterial are parallel, with slot i shared, and
	/// MateralSet fills up to three slots from the front.
	/// </summary>
	public UISprite[] _materialIcon;
	public UILabel[] _lblMyMaterial;
	public UILabel[] _lblNeedMaterial;
	#endregion

	public UISprite _sprBtnCost;
	public UILabel _lblBtnCost;

	#region MaxMode
	public UILabel _lblMaxTier;
	public UISprite[] _spr_MaxLevel;
	public UILabel _lblMaxInfoDesc;
	#endregion

	#region String
	public UILabel _Txt_Title;
	public UILabel[] _label_TabType;

	public UILabel _Txt_Normal_1;
	public UILabel _Txt_Normal_2;
	public UILabel _lbl_Normal_1;
	public UILabel _lbl_Normal_2;

	public UILabel _Txt_ActiveInfoUp;

	public UILabel _Txt_Passive_1;
	public UILabel _Txt_Passive_2;
	public UILabel _lbl_Passive_1;
	public UILabel _lbl_Passive_2;
	public UILabel _lbl_PassiveCoolTime;

	public UILabel _lblBtnMaxClose;
	#endregion

	/// <summary>
	/// Lets Localization run only on the first Show.
	/// </summary>
	private bool isFirst = true;

	public HeroInfo _HeroInfo;
	/// <summary>
	/// Also read by OnClickSkillUpgrade to pick the active skill ID to send, and reused as the slot
	/// when Show is called with isUpgrade true.
	/// </summary>
	public int _selectActiveNum = 0;

	/// <summary>
	/// Press timer state: OnPressToolTip sets it, OnReleaseToolTip clears it and Update accumulates
	/// frame time while it is set.
	/// </summary>
	private bool isSkillPress = false;
	private float deltaTime = 0f;
	/// <summary>
	/// Assigned only in the upgrade-view branches, and read by MateralSet and OnClickSkillUpgrade.
	/// </summary>
	private SkillLevelUpCostData skillLevelUpdata = null;

	/// <summary>
	/// Set by MateralSet when any material held is below its required count, and
	/// OnClickSkillUpgrade refuses to send while it is true.
	/// </summary>
	private bool isNotEnoughCost = false;

	private bool _isUpgrade = false;

	/// <summary>
	/// Stays true from a send until the reply handler runs, so only one upgrade request is in
	/// flight at a time.
	/// </summary>
	private bool isConnected;
    /// <summary>
    /// Kept after sending so the reply handler and the coroutine know which skill_table_id was
    /// upgraded.
    /// </summary>
    private C2S_Hero_Skill_Upgrade sendUpgrade;

	void Awake()
	{
		// Routes every Hero_Skill_Upgrade reply to Recv_S2C_Hero_Skill_Upgrade for the life of
		// this component.
		PacketManager.Instance.AddPacket(PacketType.Hero_Skill_Upgrade, new EventHandler(Recv_S2C_Hero_Skill_Upgrade));
	}

	/// <summary>
	/// With isUpgrade false the panel resets to the normal tab, and opening the active tab then
	/// selects slot 0; with true, both the last tab and the last slot are kept.
	/// </summary>
	public void Show(HeroInfo _heroInfo, bool isUpgrade = false)
	{
		if (isFirst)
		{
			isFirst = false;
			Localization();
		}
			
		_HeroInfo = _heroInfo;
		gameObject.SetActive(true);

		_isUpgrade = isUpgrade;
		if (_isUpgrade) {
			TabModeChange(_tabType);
		} else {
			TabModeChange(TabType.NormalSkill);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Delegates to TopInfoUI's back-button handling, while Hide only deactivates this object.
	/// </summary>
	public void Close()
	{
		TopInfoUI.Instance.OnBackButtonClick();
	}

	/// <summary>
	/// Shows the tooltip only once a press has lasted over 0.5 seconds: for example, at 0.3 seconds
	/// held it stays hidden and at 0.6 seconds it appears; once released, it is hidden on the next
	/// frame.
	/// </summary>
	void Update()
	{
		if (isSkillPress)
		{
			deltaTime += Time.deltaTime;
			if (deltaTime > 0.5f)
			{
			
				if(!_toolTip.activeSelf)
				{
					_toolTip.SetActive(true);
				}
			}
			else
			{
				if (_toolTip.activeSelf)
				{
					_toolTip.SetActive(false);
				}
			}
		}
		else
		{
			if (_toolTip.activeSelf)
			{
				_toolTip.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Fills the labels that never change; _label_TabType needs at least three elements.
	/// </summary>
	private void Localization()
	{
		//Title
		_Txt_Title.text = InGameMessageTable.GetPropertyFromLanguage("_txt_HeroInfo_EnchantSkill");
		_label_TabType[0].text = InGameMessageTable.GetPropertyFromLanguage("Txt_NormalAttack");
		_label_TabType[1].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_activeSkill");
		_label_TabType[2].text = InGameMessageTable.GetPropertyFromLanguage("Txt_PassiveSkillTitle");

		//Normal
		_Txt_Normal_1.text = string.Format("{0}1.", InGameMessageTable.GetPropertyFromLanguage("Attack"));
		_Txt_Normal_2.text = string.Format("{0}2.", InGameMessageTable.GetPropertyFromLanguage("Attack"));

		//Active
		_Txt_ActiveInfoUp.text = InGameMessageTable.GetPropertyFromLanguage("Txt_ActiveSkillInfoUp");

		//Passive
		_Txt_Passive_1.text = InGameMessageTable.GetPropertyFromLanguage("Txt_PassiveNormalSkill");
		_Txt_Passive_2.text = InGameMessageTable.GetPropertyFromLanguage("Txt_PassiveSubSkill");
	}

	/// <summary>
	/// 탭 변경
	/// 
	/// 일반스킬
	/// 강화~강화
	/// 강화~MAX
	/// 
	/// 액티브스킬
	/// 강화
	/// MAX
	/// 
	/// 패시브스킬
	/// 강화
	/// MAX
	/// </summary>
	public void OnClickNormal()
	{
		SoundManager.Instance.PlaySound("UIFX_Button_01");

		TabModeChange(TabType.NormalSkill);
	}

	public void OnClickActive()
	{
		SoundManager.Instance.PlaySound("UIFX_Button_01");

		TabModeChange(TabType.ActiveSkill);
	}

	public void OnClickPassive()
	{
		SoundManager.Instance.PlaySound("UIFX_Button_01");

		TabModeChange(TabType.PassiveSkill);
	}

	/// <summary>
	/// 탭 변경
	/// Normal, Active, Passive
	/// </summary>
	private void TabModeChange(TabType _type)
	{
		// Stored first, because OnClickSkillUpgrade uses it to choose the skill ID and the type
		// code to send.
		_tabType = _type;

		// Cancels any pending press so a tooltip never carries over into another tab.
		OnReleaseToolTip();

		//Tab 모드 변경
		for (int n = 0; n < _objType.Length; n++)
		{
			_objType[n].SetActive(n == (int)_type);
			_label_TabType[n].color = (n == (int)_type) ? new Color(1, 0.68235296f, 0) : Color.gray;
		}

		switch (_type)
		{
			case TabType.NormalSkill:
				#region 일반공격 강화
				//일반공격.현재강화단계 != "강화최대값"
				
				_lbl_Normal_1.text = _HeroInfo.baseAttack_1.optionDesc;
				_lbl_Normal_2.text = _HeroInfo.baseAttack_2.optionDesc;


				// The max view needs both the global SkillMaxTier and a full level; for example, a
				// skill at max tier with level 3 of 5 still shows the upgrade view.
				if (_HeroInfo.baseAttack_1.TierGrade >= Table<GlobalTableData>.GetProperty("SkillMaxTier").Note
					&& _HeroInfo.baseAttack_1.SkillLevel >= _HeroInfo.baseAttack_1.MaxLevel)
				{
					maxModeObj.SetActive(true);
					upModeObj.SetActive(false);

					//최대 군단수치
					_lblMaxTier.text = string.Format("Tier.{0}", Table<GlobalTableData>.GetProperty("SkillMaxTier").Note);
					//최대 강화 눈금
					for (int n = 0; n < _spr_MaxLevel.Length; n++)
					{
						_spr_MaxLevel[n].gameObject.SetActive(n < _HeroInfo.baseAttack_1.MaxLevel);
					}
				}
				else
					//일반공격.현재강화단계 < "강화최대값"
				{
					maxModeObj.SetActive(false);
					upModeObj.SetActive(true);

					ActiveSkillLevelData nextLevelData = null;
					int nextLevel = 0;

					// Below MaxLevel, the next row is the same ID at level + 1 (level 2 of 5 looks
					// up ID at level 3); at a full level, the next tier starts from NextSkillID at
					// level 0.
					if (_HeroInfo.baseAttack_1.SkillLevel < _HeroInfo.baseAttack_1.MaxLevel)
					{
						nextLevel = _HeroInfo.baseAttack_1.SkillLevel + 1;
						nextLevelData = ActiveSkillLevelTable.GetPropertySkillData(_HeroInfo.baseAttack_1.ID, nextLevel);
					}
					else
					{
						nextLevel = 0;
						nextLevelData = ActiveSkillLevelTable.GetPropertySkillData(_HeroInfo.baseAttack_1.NextSkillID, 0);
					}

					//현재 군단수치
					_lblNowTier.text = string.Format("Tier.{0}", _HeroInfo.baseAttack_1.TierGrade);
					//현재 강화 눈금
					for (int n = 0; n < _spr_SkillLevel.Length; n++)
					{
						// The number of lit current pips equals the skill's SkillLevel.
						_spr_SkillLevel[n].gameObject.SetActive(n < _HeroInfo.baseAttack_1.SkillLevel);
					}

					//강화할 군단수치
					_lblUpTier.text = string.Format("Tier.{0}", nextLevelData.TierGrade);
					//강화할 강화 눈금
					for (int n = 0; n < _spr_UpSkillLevel.Length; n++)
					{
						// The pip at index nextLevel - 1 is the level being gained and gets the
						// highlight sprite, while the others are shown up to
						// nextLevelData.SkillLevel with the normal sprite; for example, with
						// nextLevel 3, pips 0 and 1 are normal and pip 2 is highlighted, and with
						// nextLevel 0 no index matches, so nothing is highlighted.
						_spr_UpSkillLevel[n].gameObject.SetActive(n < nextLevelData.MaxLevel);
						if (nextLevel - 1 == n)
						{
							_spr_UpSkillLevel[n].gameObject.SetActive(true);
							_spr_UpSkillLevel[n].spriteName = "TranscendenceGradeStep";
						}
						else
						{
							_spr_UpSkillLevel[n].gameObject.SetActive(n < nextLevelData.SkillLevel);
							_spr_UpSkillLevel[n].spriteName = "SkillEnchantGradeStep";
						}
					}

					//스킬 강화 비용
					skillLevelUpdata = SkillLevelUpCostTable.GetProertyItem(_HeroInfo.baseAttack_1.ConstellationType, _HeroInfo.baseAttack_1.SkillType, 
						_HeroInfo.baseAttack_1.TierGrade, _HeroInfo.baseAttack_1.SkillLevel);
			
					// The cost row is keyed by the current tier and level, not the next ones;
					// MateralSet renders it and recomputes isNotEnoughCost.
					MateralSet();
				}

				#endregion
				break;
			case TabType.ActiveSkill:
				#region 액티브 강화
				// The four slots are fixed; a slot beyond the hero's active skill count shows its
				// lock, which also makes OnClickActiveSkill and OnPressToolTip ignore it, and its
				// icon sprite is left unchanged.
				for (int n = 0; n < 4; n++)
				{
					if (n < _HeroInfo.activeSkillList.Count)
					{
						_sprLockIcon[n].gameObject.SetActive(false);
						_sprSkillIcon[n].spriteName = _HeroInfo.activeSkillList[n].skillInfoData.SkillIcon;
					}
					else
					{
						_sprLockIcon[n].gameObject.SetActive(true);
					}
				}

				// Keeps the selected slot after an upgrade and otherwise starts at slot 0, so
				// activeSkillList is expected to hold at least one entry here.
				if (_isUpgrade) {
					SelectActiveSkill(_selectActiveNum);
				} else {
					SelectActiveSkill(0);
				}
				#endregion
				break;
			case TabType.PassiveSkill:
				#region 패시브 강화
				// When the hero has no passive data, nothing below runs and the shared upgrade and
				// max objects keep whatever was last written into them.
				if (_HeroInfo.passiveSkillData != null) {
					//데이터
					PassiveSkillLevelData data = PassiveSkillLevelTable.GetPropertySkillData(_HeroInfo.passiveSkillData.ID, _HeroInfo.passiveSkillData.SkillLevel);
					_lbl_Passive_1.text = data.optionDesc;
					_lbl_Passive_2.text = data.SubOptionDesc;
							// The cooldown string is inserted into a localized format template.
							_lbl_PassiveCoolTime.text = 
								string.Format( InGameMessageTable.GetPropertyFromLanguage( "Txt_PassiveSubSkillCoolTime" ), data.CoolTimeStr );
					
					//패시브.현재강화단계 != "강화최대값"
					if (data.TierGrade >= Table<GlobalTableData>.GetProperty("SkillMaxTier").Note
						&& data.SkillLevel >= data.MaxLevel)
					{
						maxModeObj.SetActive(true);
						upModeObj.SetActive(false);

						//최대 군단수치
						_lblMaxTier.text = string.Format("Tier.{0}", Table<GlobalTableData>.GetProperty("SkillMaxTier").Note);
						//최대 강화 눈금
						for (int n = 0; n < _spr_MaxLevel.Length; n++)
						{
							_spr_MaxLevel[n].gameObject.SetActive(n < data.MaxLevel);
						}
					}
					else
						//패시브.현재강화단계 < "강화최대값"
					{
						maxModeObj.SetActive(false);
						upModeObj.SetActive(true);

						PassiveSkillLevelData nextLevelData = null;
						int nextLevel = 0;

						// Follows the same next-step rule as the normal tab: level + 1 under the
						// same ID, or level 0 of NextSkillID once the level is full.
						if (data.SkillLevel < data.MaxLevel)
						{
							nextLevel = data.SkillLevel + 1;
							nextLevelData = PassiveSkillLevelTable.GetPropertySkillData(data.ID, nextLevel);
						}
						else
						{
							nextLevel = 0;
							nextLevelData = PassiveSkillLevelTable.GetPropertySkillData(data.NextSkillID, 0);
						}

						//현재 군단수치
						_lblNowTier.text = string.Format("Tier.{0}", data.TierGrade);
						//현재 강화 눈금
						for (int n = 0; n < _spr_SkillLevel.Length; n++)
						{
							// The lit pips end up matching the hero's passive SkillLevel.
							_spr_SkillLevel[n].gameObject.SetActive(n < data.MaxLevel);
							_spr_SkillLevel[n].gameObject.SetActive(n < _HeroInfo.passiveSkillData.SkillLevel);
						}

						//강화할 군단수치
						_lblUpTier.text = string.Format("Tier.{0}", nextLevelData.TierGrade);
						//강화할 강화 눈금
						for (int n = 0; n < _spr_UpSkillLevel.Length; n++)
						{
							// Uses the same highlight rule as the normal tab: index nextLevel - 1
							// gets the highlight sprite, and no pip is highlighted when nextLevel
							// is 0.
							_spr_UpSkillLevel[n].gameObject.SetActive(n < nextLevelData.MaxLevel);
							if (nextLevel - 1 == n)
							{
								_spr_UpSkillLevel[n].gameObject.SetActive(true);
								_spr_UpSkillLevel[n].spriteName = "TranscendenceGradeStep";
							}
							else
							{
								_spr_UpSkillLevel[n].gameObject.SetActive(n < nextLevelData.SkillLevel);
								_spr_UpSkillLevel[n].spriteName = "SkillEnchantGradeStep";
							}
						}

						//스킬 강화 비용
						skillLevelUpdata = SkillLevelUpCostTable.GetProertyItem(data.ConstellationType, data.SkillType,
							data.TierGrade, data.SkillLevel);

						// The cost row comes from the current passive tier and level, and
						// MateralSet then refreshes the material slots and the cost flag.
						MateralSet();
					}
				}
				#endregion
				break;
		}

	}

	/// <summary>
	/// 액티브 스킬 아이콘 번호로 선택 변경
	/// </summary>
	/// <param name="_obj">SkillIcon_X</param>
	public void OnClickActiveSkill(GameObject _obj)
	{
		// Icon objects must be named "SkillIcon_" plus a 1-based number, so "SkillIcon_2" gives
		// index 1; any other name makes int.Parse throw.
		int skillLvl = int.Parse(_obj.name.Replace("SkillIcon_", string.Empty)) - 1;

		if (_sprLockIcon[skillLvl].gameObject.activeSelf)
		{
			return;
		}

		// Clicks are also ignored while the tooltip is up, meaning after a press held longer than
		// 0.5 seconds.
		if (_toolTip.activeSelf)
		{
			return;
		}

		SoundManager.Instance.PlaySound("UIFX_Button_01");

		SelectActiveSkill(skillLvl);
	}

	/// <summary>
	/// Fills the tooltip at press time and starts the timer, and Update reveals it once the press
	/// has lasted 0.5 seconds.
	/// </summary>
	public void OnPressToolTip(GameObject _obj)
	{
		int skillLvl = int.Parse(_obj.name.Replace("SkillIcon_", string.Empty)) - 1;

		if (_sprLockIcon[skillLvl].gameObject.activeSelf)
		{
			return;
		}

		deltaTime = 0.0f;
		isSkillPress = true;

		_toolTipName.text = _HeroInfo.activeSkillList[skillLvl].skillInfoData.Name;
		_toolTipTier.text = string.Format("Tier.{0}", _HeroInfo.activeSkillList[skillLvl].TierGrade);

		for (int n = 0; n < _toolTipLevel.Length; n++)
		{
			// The visible level pips end up matching the skill's SkillLevel.
			_toolTipLevel[n].gameObject.SetActive(n < _HeroInfo.activeSkillList[skillLvl].MaxLevel);
			_toolTipLevel[n].gameObject.SetActive(n < _HeroInfo.activeSkillList[skillLvl].SkillLevel);
		}

		_toolTipDesc.text = _HeroInfo.activeSkillList[skillLvl].optionDesc;
		_toolTipCoolTime.text = string.Format( InGameMessageTable.GetPropertyFromLanguage( "Txt_PassiveSubSkillCoolTime" ), _HeroInfo.activeSkillList[skillLvl].CoolTimeStr );
	}

	/// <summary>
	/// Resets the timer, and Update then hides the tooltip on the next frame.
	/// </summary>
	public void OnReleaseToolTip()
	{
		deltaTime = 0.0f;
		isSkillPress = false;
	}


	/// <summary>
	/// Active : 아이콘 핸들링, 강화 아이콘 핸들링, Max 강화 눈금
	/// </summary>
	/// <param name="num">스킬 슬롯 번호</param>
	private void SelectActiveSkill(int num)
	{
		// Stored for OnClickSkillUpgrade and for reopening on the same slot after an upgrade.
		_selectActiveNum = num;

		// Exactly one selection frame is shown, the one whose index equals num.
		for (int n = 0; n < _sprSelectIcon.Length; n++)
		{
			_sprSelectIcon[n].gameObject.SetActive(n == num);
		}

		#region 액티브 강화
		//액티브.현재강화단계 == "강화최대값"
		if (_HeroInfo.activeSkillList[num].TierGrade >= Table<GlobalTableData>.GetProperty("SkillMaxTier").Note
			&& _HeroInfo.activeSkillList[num].SkillLevel >= _HeroInfo.activeSkillList[num].MaxLevel)
		{
			maxModeObj.SetActive(true);
			upModeObj.SetActive(false);

			//최대 군단수치
			_lblMaxTier.text = string.Format("Tier.{0}", Table<GlobalTableData>.GetProperty("SkillMaxTier").Note);
			//최대 강화 눈금
			for (int n = 0; n < _spr_MaxLevel.Length; n++)
			{
				_spr_MaxLevel[n].gameObject.SetActive(n < _HeroInfo.activeSkillList[num].MaxLevel);
			}
		}
		else
			//액티브.현재강화단계 < "강화최대값"
		{
			maxModeObj.SetActive(false);
			upModeObj.SetActive(true);

			ActiveSkillLevelData nextLevelData = null;
			int nextLevel = 0;

			// Below MaxLevel, the next row is the same ID at level + 1; at a full level, it is
			// NextSkillID at level 0, which starts the next tier.
			if (_HeroInfo.activeSkillList[num].SkillLevel < _HeroInfo.activeSkillList[num].MaxLevel)
			{
				nextLevel = _HeroInfo.activeSkillList[num].SkillLevel + 1;
				nextLevelData = ActiveSkillLevelTable.GetPropertySkillData(_HeroInfo.activeSkillList[num].ID, nextLevel);
			}
			else
			{
				nextLevel = 0;
				nextLevelData = ActiveSkillLevelTable.GetPropertySkillData(_HeroInfo.activeSkillList[num].NextSkillID, 0);
			}

			//현재 군단수치
			_lblNowTier.text = string.Format("Tier.{0}", _HeroInfo.activeSkillList[num].TierGrade);
			//현재 강화 눈금
			for (int n = 0; n < _spr_SkillLevel.Length; n++)
			{
				_spr_SkillLevel[n].gameObject.SetActive(n < _HeroInfo.activeSkillList[num].MaxLevel);
				_spr_SkillLevel[n].gameObject.SetActive(n < _HeroInfo.activeSkillList[num].SkillLevel);
			}

			//강화할 군단수치
			_lblUpTier.text = string.Format("Tier.{0}", nextLevelData.TierGrade);
			//강화할 강화 눈금
			for (int n = 0; n < _spr_UpSkillLevel.Length; n++)
			{
				// The pip at index nextLevel - 1 is highlighted as the level being gained, and the
				// other pips show up to nextLevelData.SkillLevel.
				_spr_UpSkillLevel[n].gameObject.SetActive(n < nextLevelData.MaxLevel);
				if (nextLevel - 1 == n)
				{
					_spr_UpSkillLevel[n].gameObject.SetActive(true);
					_spr_UpSkillLevel[n].spriteName = "TranscendenceGradeStep";
				}
				else
				{
					_spr_UpSkillLevel[n].gameObject.SetActive(n < nextLevelData.SkillLevel);
					_spr_UpSkillLevel[n].spriteName = "SkillEnchantGradeStep";
				}
			}

			//스킬 강화 비용
			skillLevelUpdata = SkillLevelUpCostTable.GetProertyItem(_HeroInfo.activeSkillList[num].ConstellationType,
				_HeroInfo.activeSkillList[num].SkillType, _HeroInfo.activeSkillList[num].TierGrade,
				_HeroInfo.activeSkillList[num].SkillLevel);

			// The cost lookup uses the selected skill's current tier and level, then rebuilds the
			// material rows and isNotEnoughCost.
			MateralSet();
		}
		#endregion
	}

	/// <summary>
	/// The CostItemID row sets the button's icon and amount, and materials CostItemID_1 to _3 fill
	/// slots from the front, skipping IDs of zero or below and IDs missing from the item table; for
	/// example, if only _2 is set, it lands in slot 0. When skillLevelUpdata is null, every slot is
	/// hidden and isNotEnoughCost keeps its previous value.
	/// </summary>
	private void MateralSet()
	{
		int i = 0;

		if (skillLevelUpdata != null)
		{
			// Reset before checking, so the flag reflects only this cost row.
			isNotEnoughCost = false;

			if (skillLevelUpdata.CostItemID > 0)
			{
				ItemTableData itemData = Table<ItemTableData>.GetProperty(skillLevelUpdata.CostItemID);
				_sprBtnCost.spriteName = itemData.IconID;
				_lblBtnCost.text = skillLevelUpdata.ItemCount.ToString("N0");
			}

			if (skillLevelUpdata.CostItemID_1 > 0)
			{
				ItemTableData itemData_1 = Table<ItemTableData>.GetProperty(skillLevelUpdata.CostItemID_1);
                if (itemData_1 != null)
				{
                    _materialIcon[i].gameObject.SetActive(true);
					_materialIcon[i].spriteName = itemData_1.IconID;

					ItemInfo costItem = ItemInven.Instance.GetItemInfoTableId(skillLevelUpdata.CostItemID_1);
					// A material with no inventory entry counts as zero held.
					int inven_count = costItem != null ? costItem.stack_count : 0;

					_lblMyMaterial[i].text = inven_count.ToString();
					_lblNeedMaterial[i].text = skillLevelUpdata.ItemCount_1.ToString();

					// A count below the requirement turns red and sets the flag, and an equal or
					// higher count turns green; for example, 4 held against 5 needed is red.
					if (inven_count < skillLevelUpdata.ItemCount_1)
					{
						_lblMyMaterial[i].color = Color.red;
						isNotEnoughCost = true;
					}
					else
					{
						_lblMyMaterial[i].color = Color.green;
					}

					i++;
				}
			}

			if (skillLevelUpdata.CostItemID_2 > 0)
			{
				ItemTableData itemData_2 = Table<ItemTableData>.GetProperty(skillLevelUpdata.CostItemID_2);
                if (itemData_2 != null)
				{
                    _materialIcon[i].gameObject.SetActive(true);
					_materialIcon[i].spriteName = itemData_2.IconID;

					ItemInfo costItem = ItemInven.Instance.GetItemInfoTableId(skillLevelUpdata.CostItemID_2);
					int inven_count = costItem != null ? costItem.stack_count : 0;

					_lblMyMaterial[i].text = inven_count.ToString();
					_lblNeedMaterial[i].text = skillLevelUpdata.ItemCount_2.ToString();

					if (inven_count < skillLevelUpdata.ItemCount_2)
					{
						_lblMyMaterial[i].color = Color.red;
						isNotEnoughCost = true;
					}
					else
					{
						_lblMyMaterial[i].color = Color.green;
					}

					i++;
				}
			}

			if (skillLevelUpdata.CostItemID_3 > 0)
			{
				ItemTableData itemData_3 = Table<ItemTableData>.GetProperty(skillLevelUpdata.CostItemID_3);
                if (itemData_3 != null)
				{
                    _materialIcon[i].gameObject.SetActive(true);
					_materialIcon[i].spriteName = itemData_3.IconID;

					ItemInfo costItem = ItemInven.Instance.GetItemInfoTableId(skillLevelUpdata.CostItemID_3);
					int inven_count = costItem != null ? costItem.stack_count : 0;

					_lblMyMaterial[i].text = inven_count.ToString();
					_lblNeedMaterial[i].text = skillLevelUpdata.ItemCount_3.ToString();

					if (inven_count < skillLevelUpdata.ItemCount_3)
					{
						_lblMyMaterial[i].color = Color.red;
						isNotEnoughCost = true;
					}
					else
					{
						_lblMyMaterial[i].color = Color.green;
					}

					i++;
				}
			}
		}

		// Continues from the first unused slot and hides all remaining slots.
		for (; i < _materialIcon.Length; i++)
		{
			_materialIcon[i].gameObject.SetActive(false);
		}

		// Repacks the grid so the visible material slots sit together without gaps.
		_materialGrid.Reposition();
	}

	/// <summary>
	/// Gold and gem costs are checked against ItemCount on the client, other currency item types
	/// are not checked here, and a material shortage blocks sending. The type code sent is 1 for
	/// active, 2 for passive and 3 for the normal attack.
	/// </summary>
	public void OnClickSkillUpgrade()
	{
		if (skillLevelUpdata.CostItemID > 0)
		{
			ItemTableData itemData = Table<ItemTableData>.GetProperty(skillLevelUpdata.CostItemID);

			if (itemData != null)
			{
				if (itemData.ItemType == ItemTypeEnum.kGold)
				{
					if (UserInfo.Instance.UserInfoData.gold < skillLevelUpdata.ItemCount)
					{
						MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeResult.kNotEnoughGold")); //재화가 부족합니다.
						return;
					}
				}
				else if (itemData.ItemType == ItemTypeEnum.kJewel)
				{
					if (UserInfo.Instance.UserInfoData.gem < skillLevelUpdata.ItemCount)
					{
						MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("kAdvSecondGetItemNotEnoughRuby"));
						return;
					}
				}
			}
		}

		if (isNotEnoughCost)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeResult.kNotEnoughMaterial"));
			return;
		}

		if (_tabType == TabType.ActiveSkill)
		{
			// The skill ID sent is the ID currently shown, which is what the reply handler and the
			// coroutine later look up through sendUpgrade.
			Send_C2S_Hero_Skill_Upgrade(_HeroInfo.activeSkillList[_selectActiveNum].ID, 1);
		}
		else if (_tabType == TabType.PassiveSkill)
		{
			Send_C2S_Hero_Skill_Upgrade(_HeroInfo.passiveSkillData.ID, 2);
		}
		else
		{
			Send_C2S_Hero_Skill_Upgrade(_HeroInfo.baseAttack_1.ID, 3);
		}
	}

	public void Send_C2S_Hero_Skill_Upgrade(int baseSkillID, int type)
	{
		// Drops the call while a previous request has not yet been answered.
		if (isConnected) {
			return;
		}
		isConnected = true;

		CPacket packet = new CPacket();
        sendUpgrade = new C2S_Hero_Skill_Upgrade();
        sendUpgrade.hero_uid = _HeroInfo.uid;
        sendUpgrade.skill_table_id = baseSkillID;
        sendUpgrade.type = type;


        packet.AddBsonPacket(sendUpgrade, PacketType.Hero_Skill_Upgrade);
		// The packet carries the hero uid, the skill table ID and the type code.
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	private void Recv_S2C_Hero_Skill_Upgrade(CPacket packet)
	{
		// Cleared before the result is read, so any reply, success or failure, allows the next
		// send.
		isConnected = false;
		

		S2C_Hero_Skill_Upgrade Recv = packet.GetBsonPacket<S2C_Hero_Skill_Upgrade>();

		HeroSkillUpgradeResult result = (HeroSkillUpgradeResult)Recv.result;
        switch (result)
        {
            case HeroSkillUpgradeResult.kSuccess:
               
                // A passive success needs no extra step before the refresh.
                if (_tabType == TabType.PassiveSkill)
                {
                }
                else
                {
                    // When the upgraded skill has SkillType 1 and the hero's enchant level for
                    // that ID has reached MaxLevel, each skill in the hero's order list is checked
                    // against the returned skill list, and the first missing ID triggers one
                    // order-list request before the loop stops.
                    ActiveSkillLevelData data = Table<ActiveSkillLevelData>.GetProperty(sendUpgrade.skill_table_id);
                    if (data.SkillType == 1 && _HeroInfo.skill_enchant_list[sendUpgrade.skill_table_id] >= data.MaxLevel)
                    {
                        SkillOrderList orderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(Recv.hero_uid);
                        if (orderList != null)
                        {
                            // 스킬 순서 리스트에 있는 스킬 목록을 돌면서 전송받은 데이터에 진화 스킬이 포함되어 있는지 확인후 없으면 HeroInven.Instance.Send_C2S_Hero_Skill_Order_List();
                            for (int i = 0; i < orderList.skill_order_info_list.Length; i++)
                            {
                                bool IsNextSkillSetInSlotResult = false;
                                if (!Recv.hero_skill_list.ContainsKey(orderList.skill_order_info_list[i].skill_id))
                                {
                                    HeroInven.Instance.Send_C2S_Hero_Skill_Order_List();
                                    break;
                                }
                            }
                        }
                    }
                }
                // Stopping by name before starting by name keeps only one refresh sequence
                // running.
                StopCoroutine("waitRecvUserInfo");
			    StartCoroutine("waitRecvUserInfo");
                break;
            case HeroSkillUpgradeResult.kNotEnoughGold:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeResult.kNotEnoughGold"));
                break;
            case HeroSkillUpgradeResult.kNotEnoughMaterial:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeResult.kNotEnoughMaterial"));
                break;
            case HeroSkillUpgradeResult.kNotEnoughTransLevel:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeResult.kNotEnoughTransLevel"));
                break;
            case HeroSkillUpgradeResult.kMaxSkillLevel:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeResult.kMaxGrade"));
                break;
            default:
			    // Result codes not listed above are shown as their raw number.
			    MessageBoxUI.Instance.PushMessageBox(string.Format("Error. Code{0}", Recv.result));
                break;

        }
	}

	/// <summary>
	/// Polls every 0.1 seconds at each wait: first for the item inventory flag, then for the
	/// refreshed user info, then for a new item inventory. It then plays the upgrade effect for 2.5
	/// seconds, reloads the hero inventory and, once that arrives, shows the success message.
	/// </summary>
	private IEnumerator waitRecvUserInfo()
	{
		while (!ItemInven.Instance.IsUpdate)
			yield return new WaitForSeconds(0.1f);

		UserInfo.Instance.SendUserInfo();
		
		while (!UserInfo.Instance.IsUpdate)
			yield return new WaitForSeconds(0.1f);

		ItemInven.Instance.Send_C2S_Item_Inven();

		while (!ItemInven.Instance.IsUpdate)
			yield return new WaitForSeconds(0.1f);

		// The effect index is the new enchant level, clamped to the array: a level at or above
		// Length uses the last effect and a negative level uses the first; for example, with 3
		// effects, level 5 uses index 2.
		if (_obj_upSkillEffect.Length <= _HeroInfo.skill_enchant_list[sendUpgrade.skill_table_id])
		{ 
			_obj_upSkillEffect[_obj_upSkillEffect.Length - 1].SetActive(true);
		}
		else if(_HeroInfo.skill_enchant_list[sendUpgrade.skill_table_id] < 0)
		{
			_obj_upSkillEffect[0].SetActive(true);
		}
		else
		{
			_obj_upSkillEffect[_HeroInfo.skill_enchant_list[sendUpgrade.skill_table_id]].SetActive(true);
		}

		yield return new WaitForSeconds(2.5f);

		// The same clamped index is recomputed here to turn the effect off, so it matches the one
		// turned on above as long as the enchant level has not changed during the wait.
		_obj_upSkillEffect[Mathf.Clamp(_HeroInfo.skill_enchant_list[sendUpgrade.skill_table_id], 0, _obj_upSkillEffect.Length - 1)].SetActive(false);
		
		// The hero inventory is requested only after the effect, and the success message waits
		// until HeroInven reports the update.
		HeroInven.Instance.Send_C2S_Hero_Inven();

		while (!HeroInven.Instance.IsUpdate)
			yield return new WaitForSeconds(0.1f);

		MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroSkillUpgradeResult.kSuccess"));
	}
}
