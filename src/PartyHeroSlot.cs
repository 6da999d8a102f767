/*
 * Drives one hero's slot in the battle party bar. SetHero binds a HeroCharacter and resets every
 * gauge, badge and flag; after that, Update polls the hero each frame for HP, shield, level,
 * experience, death and skill readiness. Other code calls ScaleUp, ScaleNomal, ScaleDown and
 * SetCoolTime to mark the slot as selected or to start the hero-swap cooldown, and Update counts
 * that cooldown down while the battle is not paused. A click is passed on to the UI of the current
 * battle type, together with a party index read from the GameObject name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PartyHeroSlot : MonoBehaviour
{
	public UISprite			_iconSprite;

	public UISprite			_coolTimeSprite;
	public UILabel			_coolTimeLabel;

	public UISprite			_spriteHp;

	public UILabel			_lblHp;
	public UISprite			_spriteExp;
	public UISprite			_spriteShield;
	
	public UISprite			_spriteDead;

	public UILabel			_label_Level;
	public UILabel			_label_Name;
	public GameObject		_highlightEffect;
	public UILabel 			_lblEnchant;

	public UISprite			_imgAttribute;
	public UISprite			_imgAttributeBack;

	public UITable			_heroGradeTable;
	public UISprite[]		_imgHeroGrade;

	[System.Serializable]
	public class ReadyHeroSkill
	{
		public GameObject _obj_skill;
		public GameObject _obj_skillWait;
		public bool _isReadySkill = true;
	}

	public ReadyHeroSkill[] _ready_heroSkill;
	public GameObject _obj_readySkill;
	public UISprite _sprite_readySkill;

	public GameObject _buff_Slot;

	HeroCharacter _hero = null;
	int _heroIdx = -1;
	bool _isDead = false;
	bool _isSelected = false;
	/// <summary>
	/// Full length of the swap cooldown in seconds; _curCoolTime counts down from it to 0.
	/// </summary>
	float _changeCoolTime = 0f;
	float _curCoolTime = 0f;
	/// <summary>
	/// Last experience and level written to the UI, so Update only redraws when the hero's values
	/// change.
	/// </summary>
	int _showExp = 0;
	int _showLevel = 0;
	float _exp_f = 0.0f;
	bool _ishpColorRed = false;

	public HeroCharacter Hero
	{
		get
		{
			return _hero;
		}
	}
	public int HeroIdx
	{
		get
		{
			return _heroIdx;
		}
	}
	public bool IsDead
	{
		get
		{
			return _isDead;
		}
	}
	public int ShowLevel
	{
		get
		{
			return _showLevel;
		}
	}

	/// <summary>
	/// A null hero is ignored, and the slot keeps whatever it showed before.
	/// </summary>
	public void SetHero(HeroCharacter hero, int idx)
	{
		if (hero == null)
		{
			return;
		}

		_hero = hero;
		_heroIdx = idx;

		// hp 게이지 설정
		_spriteHp.fillAmount = (float)_hero._hp / (float)_hero._maxHp;
		if (_spriteShield != null)
		{
			_spriteShield.fillAmount = (float)_hero._shield / (float)_hero._maxShield;
		}

		// 초기값 넣어주기
		_iconSprite.spriteName = _hero.Data.IconID;

		_isDead = false;
		_isSelected = false;
		SetButtonDisableColor(Color.white);
		SetButtonEnable(true);

		// 전이시간 설정
		_changeCoolTime = Table<GlobalTableData>.GetProperty("HeroChangeCoolTime").Note / 100.0f;
		_curCoolTime = 0f;
		SetCoolTimeEnable(false);

		// Setting this to 0 makes the first Update write the level label, because any real level
		// differs from 0.
		_showLevel = 0;
		_showExp = _hero._heroInfo.exp;

		if (_lblEnchant != null)
		{
			if (hero._enchant > 0)
			{
				_lblEnchant.transform.parent.gameObject.SetActive(true);
				_lblEnchant.text = string.Format("+{0}", (int)hero._enchant);
			}
			else
			{
				_lblEnchant.transform.parent.gameObject.SetActive(false);
			}
		}

		if (_imgAttribute != null && _imgAttributeBack != null)
		{
			if( hero._attributeID > 0 )
			{
				var data = Table<AttributeTableData>.GetProperty((int)hero._attributeID);
				if( data != null )
				{
					_imgAttribute.spriteName = data.IconID;
					_imgAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(data.AttackAttributeGrade);
				}
				else
				{
					_imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
					_imgAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
				}
			}
			else
			{
				_imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
				_imgAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
			}
		}

		// 영웅 등급 설정
		if(_imgHeroGrade != null)
		{
			for (int i = 0; i < _imgHeroGrade.Length; i++)
			{
				// The first Grade sprites are turned on: grade 3 with five sprites shows indexes 0
				// to 2.
				_imgHeroGrade[i].gameObject.SetActive(hero.Data.Grade > i);
			}
		}
		_heroGradeTable.repositionNow = true;

		if (_spriteExp != null)
		{
			if (hero._level < hero.MaxLevel)
			{
				// The amount needed for the next level is chosen by grade (index Grade-1). For
				// example, 300 of 1200 fills a quarter; at max level the bar is full.
				_exp_f = (float)_showExp / (float)_hero._heroInfo._nextLevelData.LevelUpExp[_hero.Data.Grade - 1];
				_spriteExp.fillAmount = _exp_f;
			}
			else
			{
				_spriteExp.fillAmount = 1.0f;
			}
		}


		// 영웅 스킬 등록
		if (_ready_heroSkill != null && _ready_heroSkill.Length > 0)
		{
			for (int i = 0; i < _ready_heroSkill.Length; i++)
			{
				_ready_heroSkill[i]._obj_skill.SetActive(false);
				_ready_heroSkill[i]._obj_skillWait.SetActive(false);
				_ready_heroSkill[i]._isReadySkill = true;
			}

			// Each active skill turns on the slot at the same index, so _ready_heroSkill must be
			// at least as long as activeSkillList.
			for (int i = 0; i < _hero._heroInfo.activeSkillList.Count; i++)
			{
				_ready_heroSkill[i]._obj_skill.SetActive(true);
			}
		}

		if(_obj_readySkill != null)
		{
			_obj_readySkill.SetActive(false);
		}

		_ishpColorRed = false;
		_spriteHp.color = Color.white;
	}

	// Use this for initialization
	void Start()
	{
		Localization();
	}

	void Localization()
	{
		string strData = InGameMessageTable.GetPropertyFromLanguage("txtPvpArenaPartyHealing");

		if (_coolTimeLabel != null && !string.IsNullOrEmpty(strData))
		{
			_coolTimeLabel.text = strData;
		}

		if (_label_Name != null)
		{
			_label_Name.text = UserInfo.Instance.UserInfoData.nickname;
		}
	}

	// Update is called once per frame
	void Update()
	{
		// After death is latched, this block is skipped and the slot stops tracking the hero until
		// SetHero runs again.
		if (_hero && !_isDead)
		{
			if (_spriteDead.gameObject.activeSelf)
			{
				_spriteDead.gameObject.SetActive(false);
			}

			// HP 갱신
			float hpPer = (float)_hero._hp / (float)_hero._maxHp;
			// HP below 0 would give a negative fill, so it is clamped to an empty bar.
			if (hpPer < 0.0f)
			{
				hpPer = 0.0f;
			}
			_spriteHp.fillAmount = hpPer;

			if (_lblHp != null)
			{
				// While the hero has any shield, the label shows shield instead of HP.
				if (_hero._shield > 0)
				{
					_lblHp.text = string.Format("{0}/{1}", _hero._shield.ToString(), _hero._maxShield.ToString());
				}
				else
				{
					_lblHp.text = string.Format("{0}/{1}", _hero._hp.Get().ToString(), _hero._maxHp.Get().ToString());
				}
			}

			// Below 20% the bar turns red, for example 150/1000 = 0.15. The flag means the colour
			// is set only when it crosses the threshold, not every frame.
			if (hpPer < 0.2f)
			{
				if (!_ishpColorRed)
				{
					_ishpColorRed = true;
					_spriteHp.color = Color.red;
				}
			}
			else
			{
				if (_ishpColorRed)
				{
					_ishpColorRed = false;
					_spriteHp.color = Color.white;
				}
			}
			if (_spriteShield != null)
			{
				_spriteShield.fillAmount = (float)_hero._shield / (float)_hero._maxShield;
			}

			// 레벨, 경험치 갱신
			if (_hero._heroInfo.level != _showLevel)
			{
				_showLevel = _hero._heroInfo.level;
				_label_Level.text = string.Format("{0}", _showLevel);
			}

			if (_hero._level < _hero.MaxLevel)
			{
				if (_hero._heroInfo.exp != _showExp)
				{
					_showExp = _hero._heroInfo.exp;
					_exp_f = (float)_showExp / (float)_hero._heroInfo._nextLevelData.LevelUpExp[_hero.Data.Grade - 1];
					_spriteExp.fillAmount = _exp_f;
				}
			}
			else
			{
				if (_hero._heroInfo.exp != _showExp)
				{
					_showExp = _hero._heroInfo.exp;
					_spriteExp.fillAmount = 1.0f;
				}
			}

			// Death is latched only when the hero reports dead and the bar is empty. The button is
			// greyed and disabled, and any swap cooldown is dropped.
			if (_hero.IsDead && hpPer <= 0)
			{
				_isDead = true;
				SetButtonDisableColor(Color.gray);
				SetButtonEnable(false);
				_curCoolTime = 0f;
			}

			// The countdown waits while the slot is selected and while the battle is paused. If
			// BattleManager is missing, the time is not reduced.
			if (!_isSelected && _curCoolTime > 0f)
			{
				if (BattleManager.Instance && !BattleManager.Instance.IsPause())
				{
					_curCoolTime -= Time.deltaTime;
				}

				if (_curCoolTime < 0f)
				{
					_curCoolTime = 0f;
				}
				if (_curCoolTime == 0f)
				{
					SetCoolTimeEnable(false);
					SetButtonEnable(true);
				}
				else
				{
					// The fill is the share of time left: 2.5 s of 5 s gives 0.5.
					_coolTimeSprite.fillAmount = _curCoolTime / _changeCoolTime;
				}
				// Whole seconds are rounded up for display: 2.3 s shows "3".
				_coolTimeLabel.text = ((int)_curCoolTime + 1).ToString();
			}

			if (_ready_heroSkill != null && _ready_heroSkill.Length > 0)
			{
				// Index i links the hero's cooldown list, the skill slots and activeSkillList.
				// Once a skill's wait reaches 0, the ready popup starts once, and the name-based
				// stop cancels a popup still showing for another skill.
				for (int i = 0; i < _hero._skillCoolTime.Count; i++)
				{
					if (_hero._skillCoolTime[i]._waitCoolTime > 0)
					{
						_ready_heroSkill[i]._obj_skillWait.SetActive(true);
						_ready_heroSkill[i]._isReadySkill = false;
					}
					else
					{
						_ready_heroSkill[i]._obj_skillWait.SetActive(false);

						if (_ready_heroSkill[i]._isReadySkill == false)
						{
							_ready_heroSkill[i]._isReadySkill = true;

							StopCoroutine("ReadySkillActive");
							StartCoroutine("ReadySkillActive", _hero._heroInfo.activeSkillList[i].skillInfoData.SkillIcon);
						}
					}
				}
			}
		}

		// Runs every frame after death and keeps the dead mark and label showing.
		if (_isDead)
		{
			_spriteDead.gameObject.SetActive(true);
			_coolTimeLabel.text = "Dead";
		}
	}

	/// <summary>
	/// Shows the ready popup with the skill's icon for one second of scaled time and then hides it.
	/// </summary>
	IEnumerator ReadySkillActive(string spriteName)
	{
		if(_obj_readySkill != null)
		{
			_obj_readySkill.SetActive(true);

			_sprite_readySkill.spriteName = spriteName;

			yield return new WaitForSeconds(1);

			_obj_readySkill.SetActive(false);
		}
	}

	void SetCoolTimeEnable(bool flag)
	{
		_coolTimeSprite.gameObject.SetActive(flag);
		_coolTimeLabel.gameObject.SetActive(flag);
	}

	/// <summary>
	/// Both button helpers do nothing when there is no UIButton on this object.
	/// </summary>
	void SetButtonDisableColor(Color disableColor)
	{
		UIButton btn = gameObject.GetComponent<UIButton>();
		if (btn != null)
		{
			btn.disabledColor = disableColor;
		}
	}

	void SetButtonEnable(bool flag)
	{
		UIButton btn = gameObject.GetComponent<UIButton>();
		if (btn != null)
		{
			btn.isEnabled = flag;
		}
	}

	/// <summary>
	/// 영웅 슬롯 클릭시
	/// </summary>
	public void OnHeroSlotClick()
	{
		int partyIdx = 0;
		// A name like "PartyHeroSlot3" gives 3, then 2 as a zero-based index. If the parse fails,
		// the index ends up as -1.
		int.TryParse(gameObject.name.Replace("PartyHeroSlot", string.Empty), out partyIdx);
        --partyIdx;

		if (_isDead)
		{
			return;
		}
		else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest||
				BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
		{
			AdvQuestUI.Instance.ChangeHeroSlot(_heroIdx, partyIdx);
		}
		else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
		{
			TownBattleUI.Instance.ChangeHeroSlot(_heroIdx, partyIdx);
		}
		else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
		{
			PvpArenaBattleUI.Instance.ChangeHeroSlot(_heroIdx, partyIdx);
		}
	}

	/// <summary>
	/// Marks the slot as selected without touching its scale, which stops the swap countdown in
	/// Update.
	/// </summary>
	public void ScaleUp()
	{
		_highlightEffect.SetActive(true);
		_isSelected = true;
	}

	/// <summary>
	/// Like ScaleUp, but also sets the scale back to full size.
	/// </summary>
	public void ScaleNomal()
	{
		gameObject.transform.localScale = new Vector3(1, 1, 1);
		_highlightEffect.SetActive(true);
		_isSelected = true;
	}
	public void HideEffect()
	{
		_highlightEffect.SetActive(false);
	}
	public void ScaleDown()
	{
		// Only a slot that was selected starts the full swap cooldown when it is shrunk back, with
		// a dark 70% overlay.
		if (_isSelected)
		{
			SetButtonDisableColor(Color.white);
			_curCoolTime = _changeCoolTime;
			SetCoolTimeEnable(true);
			SetButtonEnable(false);
			_coolTimeSprite.color = new Color(0, 0, 0, 0.7f);
			_coolTimeSprite.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
		}

		_highlightEffect.SetActive(false);
		gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
		_isSelected = false;
	}

	/// <summary>
	/// Starts the full swap cooldown and clears the selection without changing the scale.
	/// </summary>
	public void SetCoolTime(int idx)
	{
		SetButtonDisableColor(Color.white);
		_curCoolTime = _changeCoolTime;
		SetCoolTimeEnable(true);
		SetButtonEnable(false);
		_coolTimeSprite.color = new Color(0, 0, 0, 0.7f);
		_highlightEffect.SetActive(false);
		_isSelected = false;
	}

	public bool IsWaitCoolTime()
	{
		if (_curCoolTime > 0)
			return true;

		return false;
	}
}
