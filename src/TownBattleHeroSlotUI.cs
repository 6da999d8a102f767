/*
 * Shows one summonable hero in a town battle and, when tapped during play, spawns that hero beside
 * the player for a limited time. SetHeroInfo fills the slot from either an owned hero or an ally
 * record and clears the other, so at most one source is set at a time. A tap goes OnHeroSlotClick,
 * UseHero, then PlaySlot, which creates the character and starts the timer. LateUpdate counts the
 * timer down and kills the hero when it runs out, and the CloseSlot coroutine waits for that
 * before darkening the slot. All slots share a use counter on TownBattleUI, and PlaySlot calls
 * HeroSlotUIAllClose when that counter reaches the limit.
 */
using System.Collections;
using UnityEngine;


public class TownBattleHeroSlotUI : MonoBehaviour
{
	public UISprite _sprite_HeroIcon;
	public UISprite _sprite_BlackPanel;
	public UILabel _label_PlayTimeCount;
	public UISprite _sprite_Gem;
	public UILabel _label_GemCount;
	public UILabel label_level;
	public UILabel lable_enchant;
	public UISprite[] sprite_grade;
	public UISprite sprite_attribute_grade;
	public UISprite sprite_attribute;
	public UISprite _spriteTransLevelGuard;

	public HeroInfo _info;
	public Town_Battle_HeroInfo _allyInfo;

	public BoxCollider _colider;

	/// <summary>
	/// 0 means the slot can still be used. PlaySlot raises it, and empty or closed slots hold
	/// kMaxUseCount, so during live play any positive value blocks a tap.
	/// </summary>
	private int _useCount;
	/// <summary>
	/// Seconds of summon time left. Only LateUpdate lowers it, and only while a spawned hero exists
	/// and the battle is playing; CloseSlot polls it.
	/// </summary>
	private float _playTime;

	/// <summary>
	/// The live summoned hero, or null when none is out. OnHeroSlotClick ignores taps while it is
	/// set.
	/// </summary>
	private HeroCharacter _heroCharacter;

	public GameObject ClickEffect;

	/// <summary>
	/// Summon limit, recomputed on each SetHeroInfo call. It is the base table value, plus the VIP
	/// bonus outside the scenario tutorial: 3 + 2 gives 5.
	/// </summary>
	private int kMaxUseCount;

	void Start()
	{
		// Shows the gem cost as x plus the table value, so a Note of 50 shows x50.
		_label_GemCount.text = string.Format("x{0}", Table<GlobalTableData>.GetProperty("PlunderHeroJewel").Note.ToString());
	}

	public void SetHeroInfo(HeroInfo info)
	{
		if (ScenarioTutorialManager.Instance._isScenarioTutorialPlay == true)
			kMaxUseCount = Table<GlobalTableData>.GetProperty("PlunderSummonCount").Note;
		else
			kMaxUseCount = Table<GlobalTableData>.GetProperty("PlunderSummonCount").Note + UserInfo.Instance.GetVipTableData().AddPlunderSummonCount;

		_info = info;
		// 데이터 복사 해 둔 정보 일 경우, 문제 생기는 경우가 있어 null로
		_heroCharacter = null;
		_allyInfo = null;

		if (null != _info)
		{
			_sprite_HeroIcon.spriteName = _info.tableData.IconID;
			_sprite_HeroIcon.gameObject.SetActive(true);
			_sprite_BlackPanel.gameObject.SetActive(false);
			_sprite_Gem.gameObject.SetActive(false);
			// A filled slot starts unused.
			_useCount = 0;

			if (sprite_grade != null)
			{
				for (int i = 0; i < sprite_grade.Length; ++i)
				{

					// Lights one sprite per grade, so Grade 3 with five sprites shows indices 0 to
					// 2.
					sprite_grade[i].gameObject.SetActive(info.tableData.Grade > i);
				}
			}

			EquipItemTableData attr_data = Table<EquipItemTableData>.GetProperty(_info.attribute_id);
			// With no attribute row, the default icon and the zero-star back are used.
			if (attr_data != null)
			{
				sprite_attribute.spriteName = attr_data.Icon_Name;
				sprite_attribute_grade.spriteName = EquipItemTableData.AttrIconBackName(attr_data.Star);
			}
			else
			{
				sprite_attribute.spriteName = EquipItemTableData.AttrIconDefault;
				sprite_attribute_grade.spriteName = EquipItemTableData.AttrIconBackName(0);
			}

			label_level.text = string.Format("Lv.{0}", _info.level);
			// An enchant of 0 or below shows nothing; an enchant of 2 shows +2.
			lable_enchant.text = _info.enchant <= 0 ? string.Empty : string.Format("+{0}", _info.enchant);
		}
		else
		{
			_sprite_HeroIcon.spriteName = string.Empty;
			_sprite_HeroIcon.gameObject.SetActive(false);
			_sprite_BlackPanel.gameObject.SetActive(true);
			_sprite_Gem.gameObject.SetActive(false);
			// An empty slot counts as fully used, so taps and CloseSlot treat it as closed.
			_useCount = kMaxUseCount;

			if (sprite_grade != null)
			{
				for (int i = 0; i < sprite_grade.Length; ++i)
					sprite_grade[i].gameObject.SetActive(false);
			}
			sprite_attribute.spriteName = EquipItemTableData.AttrIconDefault;
			sprite_attribute_grade.spriteName = EquipItemTableData.AttrIconBackName(0);
			label_level.text = string.Empty;
			lable_enchant.text = string.Empty;
		}

		_label_PlayTimeCount.gameObject.SetActive(false);

		// The transcend marker is only updated for a filled slot; an empty slot leaves it as it
		// was.
		if (_info != null && _spriteTransLevelGuard != null)
		{
			if (0 < info.trans_level)
				_spriteTransLevelGuard.gameObject.SetActive(true);
			else
				_spriteTransLevelGuard.gameObject.SetActive(false);
		}
	}

	public void SetHeroInfo(Town_Battle_HeroInfo info)
	{
		if (ScenarioTutorialManager.Instance._isScenarioTutorialPlay == true)
			kMaxUseCount = Table<GlobalTableData>.GetProperty("PlunderSummonCount").Note;
		else
			kMaxUseCount = Table<GlobalTableData>.GetProperty("PlunderSummonCount").Note + UserInfo.Instance.GetVipTableData().AddPlunderSummonCount;

		_allyInfo = info;
		// 데이터 복사 해 둔 정보 일 경우, 문제 생기는 경우가 있어 null로
		_heroCharacter = null;
		_info = null;

		if (null != info)
		{
			HeroTableData hero_data = Table<HeroTableData>.GetProperty(info.hero_table_id);

			// An ally whose hero row is missing is shown as an empty, closed slot, even though
			// _allyInfo stays set.
			if (hero_data != null)
			{
				_sprite_HeroIcon.spriteName = hero_data.IconID;
				_sprite_HeroIcon.gameObject.SetActive(true);
				_sprite_BlackPanel.gameObject.SetActive(false);
				_sprite_Gem.gameObject.SetActive(false);
				_useCount = 0;
			}
			else
			{
				_sprite_HeroIcon.spriteName = string.Empty;
				_sprite_HeroIcon.gameObject.SetActive(false);
				_sprite_BlackPanel.gameObject.SetActive(true);
				_sprite_Gem.gameObject.SetActive(false);
				_useCount = kMaxUseCount;
			}
		}
		else
		{
			_sprite_HeroIcon.spriteName = string.Empty;
			_sprite_HeroIcon.gameObject.SetActive(false);
			_sprite_BlackPanel.gameObject.SetActive(true);
			_sprite_Gem.gameObject.SetActive(false);
			_useCount = kMaxUseCount;
		}

		_label_PlayTimeCount.gameObject.SetActive(false);

		if (info != null && _spriteTransLevelGuard != null)
		{
			if (0 < info.hero_trans_level)
				_spriteTransLevelGuard.gameObject.SetActive(true);
			else
				_spriteTransLevelGuard.gameObject.SetActive(false);
		}
	}

	public void SetClose()
	{
		// Stopping by name first keeps a single CloseSlot running when SetClose is called more
		// than once.
		StopCoroutine("CloseSlot");
		StartCoroutine("CloseSlot");
	}

	private IEnumerator CloseSlot()
	{
		// A slot that was never used keeps its look. A used slot checks twice a second until the
		// summon timer is spent, then darkens and locks at kMaxUseCount.
		if (_useCount > 0)
		{
			while (_playTime > 0)
			{
				yield return new WaitForSeconds(0.5f);
			}

			_sprite_BlackPanel.gameObject.SetActive(true);
			_useCount = kMaxUseCount;
			_sprite_Gem.gameObject.SetActive(false);
		}
	}

	public void UseHero()
	{
		PlaySlot();
	}

	private void PlaySlot()
	{
		// Only the first use of this slot adds to the shared total and records in PlayerPrefs that
		// a hero has been used.
		if (_useCount == 0)
		{
			TownBattleUI.Instance._heroSlotUseCount++;

			PlayerPrefs.SetInt("TownBattleUseHeroQuestion", 1);
			PlayerPrefs.Save();
		}

		// This limit check runs before the hero is spawned, so the slot that reaches the limit
		// still summons its hero.
		if (TownBattleUI.Instance._heroSlotUseCount == kMaxUseCount)
			TownBattleUI.Instance.HeroSlotUIAllClose();

		_useCount++;

		if (_info != null)
		{
			HeroTableData hero_data = Table<HeroTableData>.GetProperty(_info.hero_table_id);

			if (hero_data != null && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
			{
				// The prefab key is the character path plus the hero's data code.
				string key = ResourceManager.CharacterPath() + hero_data.DataCode;
				GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>(key);
				if (prefab != null)
				{
					GameObject hero;
					// Spawns at the player's local position, using the slot's own rotation.
					hero = (GameObject)GameObject.Instantiate(prefab, PlayerManager.Instance.GetPlayCharacter().transform.localPosition, transform.rotation);
					_heroCharacter = hero.AddComponent<HeroCharacter>();
					_heroCharacter.SetHeroData(hero_data, _info, UserInfo.Instance.Guild_Skill.guildBuff);
					_heroCharacter.SetDefaultState(CharacterStateType.eIdle);
					_heroCharacter._isFriendHero = true;

					_heroCharacter._bAuto = true;
					_heroCharacter._isAutoSkill = true;
					_heroCharacter.CharacterAddEffect(EffectID.kSpawn_character, true);
					// Summon time in seconds, with both table values stored as hundredths: a Note
					// of 3000 and a VIP bonus of 500 give 30 + 5 = 35 seconds.
					_playTime = (float)Table<GlobalTableData>.GetProperty("PlunderSummonTime").Note / 100.0f + (UserInfo.Instance.GetVipTableData().AddPlunderCallTime / 100.0f);
					_label_PlayTimeCount.gameObject.SetActive(true);
					_sprite_BlackPanel.gameObject.SetActive(true);

					CharacterManager.Instance.AddCharacter(_heroCharacter);

					// Owned-hero slots start closing only when the shared limit is reached.
					if (TownBattleUI.Instance._heroSlotUseCount == kMaxUseCount)
					{
						SetClose();
					}
				}

				// The click effect plays whenever the hero row and player exist, even if the
				// prefab did not load.
				ShowEffect();
			}
		}
		else if (_allyInfo != null)
		{
			HeroTableData hero_data = Table<HeroTableData>.GetProperty(_allyInfo.hero_table_id);

			if (hero_data != null && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
			{


				string key = ResourceManager.CharacterPath() + hero_data.DataCode;
				CostumeTableData costume_data = Table<CostumeTableData>.GetProperty(_allyInfo.hero_costume_table_id);
				if (costume_data != null)
				{
					// When a costume row exists, the costume prefab is loaded instead of the hero
					// prefab.
					key = ResourceManager.CharacterPath() + costume_data.CostumePrefab;
				}

				GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>(key);
				if (prefab != null)
				{
					GameObject hero;
					hero = (GameObject)GameObject.Instantiate(prefab, PlayerManager.Instance.GetPlayCharacter().transform.localPosition, transform.rotation);
					_heroCharacter = hero.AddComponent<HeroCharacter>();


					// Level, gear, attribute and skills come from the ally record. Guild buff,
					// constellation and leader come from TownInfo's TownBattleSomeoneHero.
					_heroCharacter.SetHeroData(hero_data, _allyInfo.hero_level, _allyInfo.hero_trans_level, _allyInfo.hero_enchant,
						_allyInfo.weaponData, _allyInfo.armorData, _allyInfo.helmatData, _allyInfo.shoseData, _allyInfo.necklaceData, _allyInfo.ringData,
						_allyInfo.hero_attribute_table_id, _allyInfo.skill_list, TownInfo.Instance.TownBattleSomeoneHero.guildBuff,
						TownInfo.Instance.TownBattleSomeoneHero.constellation_id, TownInfo.Instance.TownBattleSomeoneHero.leader_table_id);


					_heroCharacter.SetDefaultState(CharacterStateType.eIdle);
					_heroCharacter._isFriendHero = true;

					_heroCharacter._bAuto = true;
					_heroCharacter._isAutoSkill = true;
					_heroCharacter.CharacterAddEffect(EffectID.kSpawn_character, true);
					// 코스튬 적용 때문에 순서 조정
					_heroCharacter.SetCostumeData(costume_data);
					// Uses the same duration formula as the owned-hero path.
					_playTime = (float)Table<GlobalTableData>.GetProperty("PlunderSummonTime").Note / 100.0f + (UserInfo.Instance.GetVipTableData().AddPlunderCallTime / 100.0f);
					_label_PlayTimeCount.gameObject.SetActive(true);
					_sprite_BlackPanel.gameObject.SetActive(true);

					CharacterManager.Instance.AddCharacter(_heroCharacter);
					// Ally slots always start closing after a single summon.
					SetClose();
				}

				ShowEffect();
			}
		}
	}

	private void SendTownBattleUsePlacementHero()
	{
		// Only owned heroes have a uid to send; ally slots send nothing.
		if (_info != null)
		{
			TownBattleUI.Instance.SendTownBattleUsePlacementHero(_info.uid);
		}
	}

	public void OnHeroSlotClick()
	{
		if (_heroCharacter == null)
		{
			if (_info != null || _allyInfo != null)
			{
				// 튜토리얼 아닐떄 보유 시간 체크 해 줘야 함
				if (TownBattleManager.Instance.State == TownBattleState.kPlaying && ScenarioTutorialManager.Instance._isScenarioTutorialPlay == false)
				{
					// During live play a slot is single-use, so any use count above zero ignores
					// the tap.
					if (_useCount > 0)
					{
						return;
					}
					UseHero();
				}
				else if (ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
				{
					// In the tutorial the slot can be tapped again once its previous hero is gone,
					// whatever the use count.
					UseHero();
				}
				//--	튜토리얼일 때는 보유시간에 대한 체크를 해 주지 않음.
			}
		}
	}

	void ShowEffect()
	{
		// Adds a new ClickEffect child on every call.
		NGUITools.AddChild(gameObject, ClickEffect);
	}

	void LateUpdate()
	{
		if (_info != null || _allyInfo != null)
		{
			if (_heroCharacter != null && TownBattleManager.Instance && TownBattleManager.Instance.State == TownBattleState.kPlaying)
			{
				// The timer only runs while the battle is in kPlaying, so any other state freezes
				// it.
				_playTime -= Time.deltaTime;

				// Shows whole seconds by truncation, so 12.7 shows 12.
				_label_PlayTimeCount.text = ((int)_playTime).ToString();

				if (_playTime <= 0.0f)
				{
					_heroCharacter.ChangeState(CharacterStateType.eDead);
					// Clearing the reference stops the countdown and lets OnHeroSlotClick accept
					// taps again.
					_heroCharacter = null;
					_label_PlayTimeCount.gameObject.SetActive(false);
				}
				else if (_heroCharacter.IsDead == true)
				{
					// Zeroing the timer when the hero dies early lets CloseSlot's wait end.
					_playTime = 0.0f;
					_heroCharacter.ChangeState(CharacterStateType.eDead);
					_heroCharacter = null;
					_label_PlayTimeCount.gameObject.SetActive(false);
				}

			}
		}
	}
}
