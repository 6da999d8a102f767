/*
 * Builds a battle-ready hero from hero table data plus either a stored HeroInfo or explicitly
 * passed level, gear, skill and buff values, computes its attack, defence and max HP, and drives
 * its automatic skill use. Both SetHeroData overloads copy base stats, collect equipment, apply
 * guild, constellation and leader buffs, call UpdateMaxHp, then SetSkill, then register skill
 * animation clips and tally set-item bonuses with SetSetItem. SetSkill fills _skillProperty,
 * _skillCoolTime and _skillUseCount, which SkillAI reads by index from Update when auto skill is
 * on. Each stat is built the same way: a level-table base scaled by two hero factors, enchant and
 * summed rate bonuses, plus summed flat bonuses, with PvP battle types adding their own terms.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Character subclass for player-side heroes; every SetHeroData path sets _isEnemy to false and
/// _isHero to true before filling stats.
/// </summary>
public class HeroCharacter : Character
{
	public const int kHeroMaxLevel = (30);	// 히어로 레벨 max
	#region inspector
	/// <summary>
	/// Set by SetHeroData or SetCleanUpHeroData; the stat methods and SetSkill dereference it
	/// through Data, so they must run after one of those.
	/// </summary>
	private HeroTableData _data;
	/// <summary>
	/// Only the HeroInfo-based setup paths assign this; the explicit-value SetHeroData overload
	/// leaves it as it was.
	/// </summary>
	public HeroInfo _heroInfo;
	
    /// <summary>
    /// Maps skill id to skill level; SetSkill looks up each pair in the active skill table first
    /// and the passive table second, and does nothing when this is null.
    /// </summary>
    public Dictionary<int, int> _skill_list;

	/// <summary>
	/// Reset to zero by the HeroInfo overload of SetHeroData.
	/// </summary>
	public SecureFloat _lastHPRecoverTime;		// 마지막으로 체력을 
	
	#endregion inspector
	
	int kAttackRateLimitMin;
	int kDefenceRateLimitMin; //방어력이 0이 
	
	public HeroCharacter() : base()
	{
	}
	
	public HeroTableData Data { get { return _data; } }
	
	public override void Awake()
	{
		base.Awake();
	}
	public override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// Rate bonuses filled by SetGuildBuff; they stay zero unless a matching guild buff is passed
	/// and are added to the rate sums before division by kMaxAngularSpeed.
	/// </summary>
	private int _guildBuff_AttackRate = 0;
	private int _guildBuff_DefenceRate = 0;
	private int _guildBuff_HPRate = 0;
	
	private CostumeTableData _costumeData;
	
	/// <summary>
	/// Computes attack as round(round(base × Factor1/k × Factor2/k) × enchant multiplier × rate
	/// multiplier + flat bonus), where k is kMaxAngularSpeed and base comes from the level table
	/// row for the hero's grade. HitCount only affects the skill's own option lookup, and a null
	/// skill contributes nothing.
	/// </summary>
	public override float GetAttackPoint(ActiveSkillLevelData skill, int HitCount)
	{
		float charAttack = (float)_attack;
		float enchantRate = (float)_enchantRate;
		// Flat bonuses are summed from skill, buffs, items, costume, constellation, leader skill
		// and passive skill; each optional source is skipped when its field is null.
		float attackPlusPoint = 0;
		
		attackPlusPoint += skill == null? 0 : skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_PLUS, HitCount);
		attackPlusPoint += GetBuffOptionPoint(OptionTypeEnum.kATTACK_PLUS);	// 버프 추가
		attackPlusPoint += GetItemOptionPoint(OptionTypeEnum.kATTACK_PLUS);	// 아이템 옵션 추가 incrase_option_base_atk
		attackPlusPoint += GetCostumeOption(OptionTypeEnum.kATTACK_PLUS); // 의상 string은 가장 첫번째 만 표시.
		
		if (this._constellationBuff != null) attackPlusPoint += GetConstellationBuff(OptionTypeEnum.kATTACK_PLUS);
		if (this.leaderSkill != null) attackPlusPoint += GetLeaderSkillOptionPoint(OptionTypeEnum.kATTACK_PLUS);
		if (this._passiveSkill != null) attackPlusPoint += getPassiveOptionPoint(OptionTypeEnum.kATTACK_PLUS);
		
		// Rate bonuses are summed in the same units and turned into a multiplier below.
		float attackRatePoint = 0;
		attackRatePoint += skill == null? 0 : skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_RATE, HitCount);
		attackRatePoint += GetBuffOptionPoint(OptionTypeEnum.kATTACK_RATE);
		attackRatePoint += GetItemOptionPoint(OptionTypeEnum.kATTACK_RATE);	// 아이템 옵션 추가	incrase_option_atk
		attackRatePoint += GetCostumeOption(OptionTypeEnum.kATTACK_RATE); // 의상 string은 가장 첫번째 만 표시.
		
		// Only the two PvP battle types add the PvP power buff to the rate sum.
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam) {
			attackRatePoint += GetBuffOptionPoint(OptionTypeEnum.kPVPPOWER_UP); //PVP 버프
		}
		
		if (this._constellationBuff != null) attackRatePoint += GetConstellationBuff(OptionTypeEnum.kATTACK_RATE);
		if (this.leaderSkill != null) attackRatePoint += GetLeaderSkillOptionPoint(OptionTypeEnum.kATTACK_RATE);
		if (this._passiveSkill != null) attackRatePoint += getPassiveOptionPoint(OptionTypeEnum.kATTACK_RATE);
		
		attackRatePoint += _guildBuff_AttackRate; // 길드버프
		// A sum equal to half of kMaxAngularSpeed gives a multiplier of 1.5; a sum equal to minus
		// kMaxAngularSpeed gives 0.
		attackRatePoint = 1 + attackRatePoint / kMaxAngularSpeed;
		
		// A zero or negative multiplier is clamped to 0.01, so heavy debuffs shrink the scaled
		// base part to about one percent instead of zeroing it or flipping its sign.
		if (attackRatePoint <= 0) attackRatePoint = 0.01f;
		
		LevelTableData levelTableData = LevelTable.GetPropertyFromLevel((int)_level);
		// Grade is 1-based: grade 1 reads index 0 of the attack list in the level row chosen by
		// the current _level.
		int baseAttack = levelTableData.HeroAttackList[Data.Grade - 1];
		
		// The inner Round makes the factor-scaled base a whole number before enchant and rate
		// scaling; the outer Round rounds the final sum. Example: both factors equal to
		// kMaxAngularSpeed, base 200, no enchant, rate multiplier 1.5 and flat 10 give 200 × 1.5 +
		// 10 = 310.
		float attackPoint = (float)Math.Round(
			Math.Round(
				(double)(baseAttack * (this.Data.AttackFactor_1 / kMaxAngularSpeed) * (this.Data.AttackFactor_2 / kMaxAngularSpeed))) * (1 + _enchant * enchantRate / kMaxAngularSpeed)
			* attackRatePoint + attackPlusPoint);
				
		return attackPoint;
	}
	
	/// <summary>
	/// Follows GetAttackPoint with defence factors and the PvP defence buff, but has no skill term,
	/// so the result does not depend on any skill.
	/// </summary>
	public override float GetDefencePoint()
	{
		float charDefence = (float)_defence;
		float enchantRate = (float)_enchantRate;
		float defencePlusPoint = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_PLUS); // 추가
		float defenceRatePoint = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_RATE);
		defencePlusPoint += GetItemOptionPoint(OptionTypeEnum.kDEFENCE_PLUS); // 아이템 옵션 추가
		defencePlusPoint += GetCostumeOption(OptionTypeEnum.kDEFENCE_PLUS); // 의상 string은 가장 첫번째 만 표시.
		
		if (this._constellationBuff != null) defencePlusPoint += GetConstellationBuff(OptionTypeEnum.kDEFENCE_PLUS);
		if (this.leaderSkill != null) defencePlusPoint += GetLeaderSkillOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
		if (this._passiveSkill != null) defencePlusPoint += getPassiveOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
		
		defenceRatePoint += GetItemOptionPoint(OptionTypeEnum.kDEFENCE_RATE); // 아이템 옵션 추가
		defenceRatePoint += GetCostumeOption(OptionTypeEnum.kDEFENCE_RATE); // 의상 string은 가장 첫번째 만 표시.
		
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam) {
			defenceRatePoint += GetBuffOptionPoint(OptionTypeEnum.kPVPDEFENCE_UP);
		}
		
		if (this._constellationBuff != null) defenceRatePoint += GetConstellationBuff(OptionTypeEnum.kDEFENCE_RATE);
		if (this.leaderSkill != null) defenceRatePoint += GetLeaderSkillOptionPoint(OptionTypeEnum.kDEFENCE_RATE);
		if (this._passiveSkill != null) defenceRatePoint += getPassiveOptionPoint(OptionTypeEnum.kDEFENCE_RATE);
		
		defenceRatePoint += _guildBuff_DefenceRate; // 길드버프
		// A rate sum of zero gives a multiplier of 1 and negative sums shrink it; the next line
		// clamps it to 0.01 at or below zero.
		defenceRatePoint = 1 + defenceRatePoint / kMaxAngularSpeed;

		if (defenceRatePoint <= 0) defenceRatePoint = 0.01f;
		
		// Reads the defence list of the current level row at grade minus one.
		int baseDefence = LevelTable.GetPropertyFromLevel((int)_level).HeroDefenceList[Data.Grade - 1];
		
		float defencePoint = (float)Math.Round(
			Math.Round(
				(double)(baseDefence * (this.Data.DefenceFactor_1 / kMaxAngularSpeed) * (this.Data.DefenceFactor_2 / kMaxAngularSpeed))) * (1 + _enchant * enchantRate / kMaxAngularSpeed) 
			* defenceRatePoint + defencePlusPoint);
		
		return defencePoint;
	}
	
	/// <summary>
	/// Recomputes max HP from the level table and HP factors in the same shape as attack, with the
	/// rate term applied inside the formula as 1 + sum / kMaxAngularSpeed, then sets current HP to
	/// the new maximum, so calling it mid-battle refills the hero.
	/// </summary>
	public override void UpdateMaxHp()
	{
		float charMaxHp = _data.HP;
		float enchantRate = (float)_enchantRate;
		float maxHpPlusPoint = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_PLUS); // 추가
		float maxHpRatePoint = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_RATE);
		maxHpPlusPoint += GetItemOptionPoint(OptionTypeEnum.kMAX_HP_PLUS); // 아이템 옵션 추가
		maxHpPlusPoint += GetCostumeOption(OptionTypeEnum.kMAX_HP_PLUS);
		// The constellation flat HP bonus and the rate bonus below both depend on the buff field,
		// as the other constellation bonuses do.
		if (this._constellationBuff != null)
			maxHpPlusPoint += GetConstellationBuff(OptionTypeEnum.kMAX_HP_PLUS);
		if (this.leaderSkill != null) maxHpPlusPoint += GetLeaderSkillOptionPoint(OptionTypeEnum.kMAX_HP_PLUS);
		if (this._passiveSkill != null) maxHpPlusPoint += getPassiveOptionPoint(OptionTypeEnum.kMAX_HP_PLUS);
		
		maxHpRatePoint += GetItemOptionPoint(OptionTypeEnum.kMAX_HP_RATE);
		maxHpRatePoint += GetCostumeOption(OptionTypeEnum.kMAX_HP_RATE);
		if (this._constellationBuff != null) maxHpRatePoint += GetConstellationBuff(OptionTypeEnum.kMAX_HP_RATE);
		if (this.leaderSkill != null) maxHpRatePoint += GetLeaderSkillOptionPoint(OptionTypeEnum.kMAX_HP_RATE);
		if (this._passiveSkill != null) maxHpRatePoint += getPassiveOptionPoint(OptionTypeEnum.kMAX_HP_RATE);
		
		// The guild HP rate is added last, and the sum is converted to a multiplier inside the
		// formula below.
		maxHpRatePoint += _guildBuff_HPRate; // 길드버프
		
		int baseHP = LevelTable.GetPropertyFromLevel((int)_level).HeroHPList[Data.Grade - 1];
		// Example: a rounded factor-scaled base of 1000, no enchant, a rate sum equal to a fifth
		// of kMaxAngularSpeed and flat 50 give round(1000 × 1.2 + 50) = 1250.
		_maxHp = (SecureInt)(int)Math.Round(
			Math.Round(
				(double)(baseHP * (this.Data.HPFactor_1 / kMaxAngularSpeed) * (this.Data.HPFactor_2 / kMaxAngularSpeed))) * (1 + _enchant * enchantRate / kMaxAngularSpeed) 
			* (1 + maxHpRatePoint / kMaxAngularSpeed) + maxHpPlusPoint);
			
		// PvP team and arena battles then scale max HP by a global table rate read from its Note
		// and divided by kMaxAngularSpeed; the int cast truncates this product rather than
		// rounding it.
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam) {
			_maxHp = (SecureInt) ((float)_maxHp * Table<GlobalTableData>.GetProperty("TeamMatchHPRate").Note / kMaxAngularSpeed);
		} else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena) {
			_maxHp = (SecureInt) ((float)_maxHp * Table<GlobalTableData>.GetProperty("PvpArenaHPRate").Note / kMaxAngularSpeed);
		}
		// Current HP starts at the freshly computed maximum on every call.
		_hp = _maxHp;
	}
	
	/// <summary>
	/// Hero table ID used to look up the saved skill order; it is -1 until SetHeroData or
	/// SetCleanUpHeroData assigns it.
	/// </summary>
	int _heroTableID = -1;
	/// <summary>
	/// Splits _skill_list into base attacks, active skills and a passive skill. An active-table
	/// entry whose group matches BaseAttackID_1 or BaseAttackID_2 fills slot 0 or 1 of the base
	/// attack array. Any other active entry takes the next index. Entries missing from the active
	/// table are looked up as passive, and the last such lookup sets _passiveSkill even when it
	/// returns null. With isOrderSkill, the skill placed at each index comes from the saved order
	/// at position index+1 rather than from dictionary order.
	/// </summary>
	private void SetSkill(bool isOrderSkill = false)
	{
		if (_skill_list == null)
			return;
		
		SkillOrderList skillOrderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(_heroTableID);
		// Without a saved order the method falls back to dictionary enumeration order.
		if (skillOrderList == null) isOrderSkill = false;

		// index advances once per non-base active entry; it is both the saved-order position and
		// the _skillUseCount slot.
		int index = 0;
        foreach (KeyValuePair<int, int> _skill in _skill_list)
        {
			ActiveSkillLevelData skillProperty = ActiveSkillLevelTable.GetPropertySkillData(_skill.Key, _skill.Value);
	
			if (skillProperty != null)
			{				
				if (_data.BaseAttackID_1 == skillProperty.SkillGroup)
				{
					_baseAttackSkillProproperty[0] = skillProperty;
					continue;
				}
				else if (_data.BaseAttackID_2 == skillProperty.SkillGroup)
				{
					_baseAttackSkillProproperty[1] = skillProperty;	
					continue;
				}
				else
				{
					ActiveSkillLevelData activeSkillData = null;
					if (isOrderSkill) {
						SkillOrderInfo soi = skillOrderList.GetSkillInfoFromIdx(index + 1);
						// The order entry names a skill id whose level is read through the
						// _skill_list indexer, so the ordered skill must also be a key in the
						// dictionary.
						activeSkillData = ActiveSkillLevelTable.GetPropertySkillData(soi.skill_id, _skill_list[soi.skill_id]);
					} else {
						activeSkillData = skillProperty;
					}
					
					if (activeSkillData != null)
					{
						_skillProperty.Add(activeSkillData);
						// The starting use count comes from BeginSkillNo; SkillAI treats a
						// positive count or -1 as usable.
						_skillUseCount[index] = activeSkillData.skillInfoData.BeginSkillNo;
						SkillCoolTime coolTime = gameObject.AddComponent<SkillCoolTime>();
						// Cool times are stored in hundredths, so a CoolTime_Calcul of 1500
						// becomes 15.
						coolTime.SetCoolTime(activeSkillData.CoolTime_Calcul / 100f);
						_skillCoolTime.Add(coolTime);
					}
					index++;
				}
			}
			else
			{
				_passiveSkill = PassiveSkillLevelTable.GetPropertySkillData(_skill.Key, _skill.Value);						
				// A passive skill gets its own cool-time component only when its cool time is
				// positive.
				if (_passiveSkill != null && _passiveSkill.CoolTime_Calcul > 0)
				{
					passiveCoolTime = gameObject.AddComponent<SkillCoolTime>();
					passiveCoolTime.SetCoolTime(_passiveSkill.CoolTime_Calcul / 100f);
				}
			}
        }
		
		// Applies the first cool-time-decrease option of the passive skill to every active skill
		// cool time, then stops scanning options.
		if (_passiveSkill != null && _passiveSkill.OptionCodeData != null)
		{
			for (int i = 0; i < _passiveSkill.OptionCodeData.Length; i++)
			{
				if (_passiveSkill.OptionCodeData[i].OptionType == OptionTypeEnum.kCOOLTIME_DECREASE)
				{
					for (int j = 0; j < _skillCoolTime.Count; j++)
					{
						// Each cool time is cut by Option_Factor1_List[i] / kMaxAngularSpeed of
						// itself and floored at 1; e.g. 10 cut by a fifth becomes 8, while 1.2 cut
						// by half gives 0.6 and is raised to 1.
						float coolTime = _skillCoolTime[j].CoolTime - (_skillCoolTime[j].CoolTime * (_passiveSkill.Option_Factor1_List[i] / kMaxAngularSpeed));
						if (coolTime < 1)
							coolTime = 1;
						
						_skillCoolTime[j].SetCoolTime(coolTime);
					}
					break;
				}
			}
		}
		
		// Attack range comes from the first base attack's use distance; with no first base attack
		// it keeps its earlier value.
		if (_baseAttackSkillProproperty[0] != null)
		{
			_attackRange =  _baseAttackSkillProproperty[0].skillInfoData.UseDistance;
		}
	}
	
	/// <summary>
	/// Remaining uses per active skill, indexed by SetSkill's index; SetSkill writes one slot per
	/// non-base active entry, so at most four fit.
	/// </summary>
	int[] _skillUseCount = new int[4];
	
	private void PreLoadEffectSound()
	{
	}
	
	/// <summary>
	/// Level and experience captured from HeroInfo at setup; the explicit-value overload leaves
	/// them untouched.
	/// </summary>
	public SecureInt _saveLevel = new SecureInt();
	public SecureInt _saveExp = new SecureInt();
	
	private List<int> _useActiveSkill = new List<int>();
		
	/// <summary>
	/// Sets up a hero owned by the local user. Gear comes from EquipInven entries whose
	/// equip_hero_uid matches this hero, potions from the quest or tower UI, the constellation from
	/// UserInfo and the leader from the team the battle type selects. Buffs and the leader skill
	/// must be set before UpdateMaxHp reads them, and _skill_list before SetSkill. A null heroData
	/// leaves the object unchanged.
	/// </summary>
	public void SetHeroData(HeroTableData heroData, HeroInfo heroInfo, GuildBuff[] guildBuff)
	{
		if (heroData != null)
		{
			tableID = heroData.ID;
			// DataCode is the part of the GameObject name before the first underscore, e.g.
			// "Hero01_clone" gives "Hero01", or the whole name when it has no underscore.
			string[] splitValue = gameObject.name.Split(new char[] {'_'});
			if (splitValue != null)
			{
				DataCode = splitValue[0];
			}
			else
			{
				DataCode = gameObject.name;
			}
			
			this._isEnemy = false;
			_data = heroData;
			this._heroInfo = heroInfo;
			_heroTableID = _data.ID;
			
			_isHero = true;
			_attack = (SecureInt)heroData.Attack;
			_defence = (SecureInt)heroData.Defence;
			_hp = (SecureInt)heroData.HP;
			_maxHp = (SecureInt)heroData.HP;
			_runSpeed = (SecureFloat)heroData.RunSpeed;
			_dashSpeed = (SecureFloat)heroData.DashSpeed;
			_baseAttackRate = (SecureInt)heroData.BaseAttackRate;
			_dashDistance = heroData.DashDistance;
			_enchantRate = (SecureInt)heroData.EnchantRate;
			// Sight distance is fixed at 5 here, while the explicit-value overload reads it from
			// the table.
			_sightDistance = 5f;
			_moveActive = true;
			_randomDamageRate = (SecureInt)heroData.RandomDamageRate;
			_level = (SecureInt)heroInfo.level;
			_transLevel = (SecureInt)heroInfo.trans_level;
			_enchant = (SecureInt)heroInfo.enchant;
			_baseCriticalDamage = (SecureInt)heroData.CriticalDamage;
			_baseCriticalRate = (SecureInt)heroData.CriticalRate;
			_hPRecover = (SecureInt)heroData.HPRecover;
			// Recover time and collider size are stored in hundredths in the table and divided by
			// 100.
			_recoverTime = (SecureFloat)(heroData.RecoverTime / 100f);
			_radius = (SecureFloat)(heroData.ColliderSize / 100f);
			_damageSound = _data.DamageSound;
			_fxScale = _data.FxScale / kMaxAngularSpeed;
			_totalDamage = 0;
			_heroUID = heroInfo.uid;
			
			// An attribute_id of 0 means no attribute; otherwise it is an equip item ID whose
			// table row supplies the attribute, and _attributeID keeps its previous value if that
			// row is missing.
			if (heroInfo.attribute_id == 0)
				_attributeID = (SecureInt)0;
			else
			{
				EquipItemTableData EquipData = Table<EquipItemTableData>.GetProperty(heroInfo.attribute_id);
				if (EquipData != null)
					_attributeID = (SecureInt)EquipData.AttributeID;
			}
			_attributeTableData = Table<AttributeTableData>.GetProperty((int)_attributeID);
			
			_lastHPRecoverTime = (SecureFloat)0;	
		
			LevelTableData levelData = LevelTable.GetPropertyFromLevel((int)_level);
			// Attack grade is taken from the level table row for this hero's level.
			_attackGrade = (SecureFloat)levelData.AttackGrade;				
			
			_itemEnchantList.Clear();//강화초기화
			//장착 아이템 셋팅
			if (EquipInven.Instance != null 
						&& EquipInven.Instance.InfoLists != null 
						&& heroInfo != null)
			{
				// Every inventory entry whose equip_hero_uid equals this hero's uid is appended to
				// _equipItemList.
				foreach( KeyValuePair<int, EquipInfo> _equipInfo in EquipInven.Instance.InfoLists)
				{
					if( _equipInfo.Value != null )
					{
						if (_equipInfo.Value.equip_hero_uid.Equals(heroInfo.uid))
						{
							_equipItemList.Add(_equipInfo.Value);
						}
					}
				}
			}
			ItemInfo itemInfo = null;
			
			// Potions are skipped during the scenario tutorial and in battle types other than
			// adventure quest and challenge tower.
			if (!ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
			{
				if (BattleManager.Instance != null) {	
					int[] portions = null;
        			switch (BattleManager.Instance.GetCurrentBattleType()) {
					case BattleTypeEnum.kAdvQuest:	// 모험퀘스트에서 포션
						if (AdvReadyUI.Instance != null)
						portions = Array.FindAll(AdvReadyUI.Instance.GetSelectPortion(), (int portion) => portion != 0);
						break;
					case BattleTypeEnum.kChallengeTower:	// 챌린지타워에서 포션
						if (ChallengeTowerUI.Instance != null)
						portions = Array.FindAll(ChallengeTowerUI.Instance.SelectPotions, (int portion) => portion != 0);
						break;					
					}
					if (portions != null) {
						for(int i = 0; i < portions.Length; i++)
						{
							itemInfo = null;
							// Only potions still found in the item inventory are added to
							// _itemList.
							if(ItemInven.Instance.GetItemInfo(portions[i], out itemInfo))
							{
								_itemList.Add(itemInfo);
							}
						}
						
						// 모험 퀘스트에서 포션이 장착되어 있는 경우 골드, 경험치 획득량 증가
						if (BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
						{
							// Adventure quests turn the potions' money and exp rate options into
							// quest multipliers; an option equal to a tenth of kMaxAngularSpeed
							// passes 0.1, and zero or negative rates are not applied.
							float goldRate = this.GetItemOptionPoint(OptionTypeEnum.kMONEY_RATE) / kMaxAngularSpeed;
							float expRate = this.GetItemOptionPoint(OptionTypeEnum.kEXP_RATE) / kMaxAngularSpeed;
							
							if (goldRate > 0) QuestManager.Instance.SetGoldRate(goldRate);
							if (expRate > 0) QuestManager.Instance.SetExpRate(expRate);
						}
					}
				}
			}

			base.AddAniClip("attack1");
			base.AddAniClip("attack2");

			// The item attack speed option speeds up both basic attack clips; an option equal to a
			// quarter of kMaxAngularSpeed plays them at 1.25.
			float attackSpeed = this.GetItemOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed; // 히어로 캐릭터
			if (this.animation["attack1"] != null)
			{
				this.animation["attack1"].speed = 1 + attackSpeed;
			}
			if (this.animation["attack2"] != null)
			{
				this.animation["attack2"].speed = 1 + attackSpeed;
			}
			SetGuildBuff(guildBuff);
			SetConstellationBuff(UserInfo.Instance.UserInfoData.constellationID);
			// The leader skill comes from the leader of the team for the current battle type and
			// is looked up at level 0.
			if (HeroInven.Instance.GetTeamLeaderHero(BattleManager.Instance.GetCurrentBattleType()) != null)
				this.leaderSkill = PassiveSkillLevelTable.GetPropertySkillData(HeroInven.Instance.GetTeamLeaderHero(BattleManager.Instance.GetCurrentBattleType()).tableData.LeaderSkillID, 0);
			// Runs after all bonus sources are set, because it sums them and resets current HP.
			UpdateMaxHp();

			// The field now refers to the HeroInfo's own dictionary; the assignment does not copy
			// it.
			this._skill_list = _heroInfo.skill_enchant_list;
			
			// true requests the saved skill order when one exists.
			SetSkill(true);
			
			_saveLevel = (SecureInt)heroInfo.level;
			_saveExp = (SecureInt)heroInfo.exp;
			
			//skillAni
			for(int i = 0; i < _skillProperty.Count; ++i)
				AddAniClip(string.Format("skill{0}", _skillProperty[i].skillInfoData.AnimationNumber));
			
			PreLoadEffectSound();
			// Set bonuses are tallied after gear is collected.
			SetSetItem();
		}
	}
	
	/// <summary>
	/// Sets up a hero from values passed in: level, gear, skills, guild buffs, constellation and
	/// leader. Unlike the HeroInfo overload it reads sight distance from the table, does not set HP
	/// recovery fields or potions, starts a new equipment list and keeps skills in dictionary
	/// order.
	/// </summary>
	public void SetHeroData(HeroTableData heroData, int level, int transLevel, int enchant, EquipInfo weaponData, EquipInfo armorData, EquipInfo helmatData, EquipInfo shoseData, EquipInfo necklaceData, EquipInfo ringData, 
		int attributeID, Dictionary<int, int> skill_list, GuildBuff[] guildBuff, int constellationID, int leader_id)
	{

		if (heroData != null)
		{
			tableID = heroData.ID;
			string[] splitValue = gameObject.name.Split(new char[] {'_'});
			if (splitValue != null)
			{
				DataCode = splitValue[0];
			}
			else
			{
				DataCode = gameObject.name;
			}
					
			this._isEnemy = false;
			_data = heroData;
			_heroTableID = _data.ID;
			
			_isHero = true;
			_attack = (SecureInt)heroData.Attack;
			_defence = (SecureInt)heroData.Defence;
			_hp = (SecureInt)heroData.HP;
			_maxHp = (SecureInt)heroData.HP;
			_runSpeed = (SecureFloat)heroData.RunSpeed;
			_dashSpeed = (SecureFloat)heroData.DashSpeed;
			_baseAttackRate = (SecureInt)heroData.BaseAttackRate;
			_dashDistance = heroData.DashDistance;
			_enchantRate = (SecureInt)heroData.EnchantRate;
			_sightDistance = heroData.SightDistance;
			_moveActive = true;
			_randomDamageRate = (SecureInt)heroData.RandomDamageRate;
			_level = (SecureInt)level;
			_transLevel = (SecureInt)transLevel;
			_enchant = (SecureInt)enchant;
			_baseCriticalDamage = (SecureInt)heroData.CriticalDamage;
			_baseCriticalRate = (SecureInt)heroData.CriticalRate;
			_radius = (SecureFloat)(heroData.ColliderSize / 100f);	// 100.0f
			_damageSound = _data.DamageSound;
			_fxScale = _data.FxScale / kMaxAngularSpeed;	// 100f;
			
			// attributeID may be an attribute ID or an equip item ID: the attribute table is tried
			// first, then the equip row's AttributeID, and if both miss the attribute falls back
			// to 0.
			_attributeID = (SecureInt)attributeID;
			if (attributeID > 0)
			{
				_attributeTableData = Table<AttributeTableData>.GetProperty(attributeID);
				if (_attributeTableData == null)
				{
					EquipItemTableData equipData = Table<EquipItemTableData>.GetProperty(attributeID);
					if (equipData != null)
					{
						_attributeID = (SecureInt)equipData.AttributeID;
						_attributeTableData = Table<AttributeTableData>.GetProperty(equipData.AttributeID);
					}
					else
					{
						// Zeroes both the parameter and the field, so the lookup on the next line
						// uses attribute 0.
						_attributeID =  (SecureInt)(attributeID = 0);
						_attributeTableData = Table<AttributeTableData>.GetProperty(attributeID);
					}
				}
			}
			else
				_attributeTableData = Table<AttributeTableData>.GetProperty((int)_attributeID);
				
			LevelTableData levelData = LevelTable.GetPropertyFromLevel((int)_level);
			_attackGrade = (SecureFloat)levelData.AttackGrade;

			
			//장착 아이템 셋팅
			this._equipItemList = new List<EquipInfo>();

			// Each slot is kept only when it and its table row are present, so empty slots add
			// nothing to item options or set counts.
			if (weaponData != null && weaponData.tableData != null)
				this._equipItemList.Add(weaponData);
			
			if (armorData != null && armorData.tableData != null)
				this._equipItemList.Add(armorData);

			if (helmatData != null && helmatData.tableData != null)
				this._equipItemList.Add(helmatData);
	
			if (shoseData != null && shoseData.tableData != null)
				this._equipItemList.Add(shoseData);

			if (necklaceData != null && necklaceData.tableData != null)
				this._equipItemList.Add(necklaceData);

			if (ringData != null && ringData.tableData != null)
				this._equipItemList.Add(ringData);			
			
			base.AddAniClip("attack1");
			base.AddAniClip("attack2");
			float attackSpeed = this.GetItemOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed;
			if (this.animation["attack1"] != null)
			{
				this.animation["attack1"].speed = 1 + attackSpeed;
			}
			if (this.animation["attack2"] != null)
			{
				this.animation["attack2"].speed = 1 + attackSpeed;
			}
			SetGuildBuff(guildBuff);
			SetConstellationBuff(constellationID);
			// A leader_id of 0 or less means no leader; otherwise the leader's hero row supplies
			// the leader skill at level 0.
			if (leader_id > 0) {
				HeroTableData heroTableData = Table<HeroTableData>.GetProperty(leader_id);
				if (heroTableData != null)
					this.leaderSkill = PassiveSkillLevelTable.GetPropertySkillData(heroTableData.LeaderSkillID, 0);
			}
			UpdateMaxHp();

			this._skill_list = skill_list;
			
			// Explicitly passed skills keep dictionary order rather than a saved skill order.
			SetSkill(false);

			PreLoadEffectSound();
			SetSetItem();
			
			//스킬 애니메이션 셋팅
			for(int i = 0; i < _skillProperty.Count; ++i)
				AddAniClip(string.Format("skill{0}", _skillProperty[i].skillInfoData.AnimationNumber));
		}
	}
	
	/// <summary>
	/// Copies each guild buff's persent into the matching rate field; entries with null Data or
	/// another option type are ignored, and a later entry of the same type overwrites an earlier
	/// one. The fields are not reset, so values from an earlier call remain when no matching buff
	/// is passed.
	/// </summary>
	private void SetGuildBuff(GuildBuff[] guildBuff) 
	{
		if (guildBuff != null) {
			for(int i = 0; i < guildBuff.Length; i++) 
			{
				if (guildBuff[i].Data != null) 
				{
					switch(guildBuff[i].Data.OptionType) 
					{
					case OptionTypeEnum.kGUILD_ATTACK_RATE:
						_guildBuff_AttackRate = guildBuff[i].persent;
						break;
					case OptionTypeEnum.kGUILD_DEFENCE_RATE:
						_guildBuff_DefenceRate = guildBuff[i].persent;
						break;
					case OptionTypeEnum.kGUILD_MAX_HP_RATE:
						_guildBuff_HPRate = guildBuff[i].persent;
						break;
					}
				}
			}
		}		
	}

	/// <summary>
	/// Counts equipped items per Set_ID, then for each set adds every one of its three option
	/// values whose wear count is met into setOptionDic, summing by option type. Example: three
	/// pieces of a set with thresholds 2, 4 and 6 unlock only option 1. With no equipment the
	/// method returns and leaves setOptionDic as it was.
	/// </summary>
	private void SetSetItem()
	{
		if (this._equipItemList.Count > 0)
		{
			EquipItemSetTableData SetTable = null;
			Dictionary<int, int> setItemDic = new Dictionary<int, int>();
			for (int i = 0; i < _equipItemList.Count; i++)
			{
				if (_equipItemList[i].tableData != null)
				{
					if (!setItemDic.ContainsKey(_equipItemList[i].tableData.Set_ID))
					{
						setItemDic.Add(_equipItemList[i].tableData.Set_ID, 1);
					}
					else
					{
						setItemDic[_equipItemList[i].tableData.Set_ID] = setItemDic[_equipItemList[i].tableData.Set_ID] + 1;
					}
				}
			}
			
			if (setItemDic != null)
			{
				// The dictionary is replaced rather than merged, so options from an earlier call
				// are dropped.
				setOptionDic = new Dictionary<OptionTypeEnum, int>();
				foreach (KeyValuePair<int, int> key in setItemDic)
				{
					SetTable = Table<EquipItemSetTableData>.GetProperty(key.Key);
					
					if (SetTable != null)
					{
						if (key.Value >= SetTable.Set_Opt1_WearNo)
						{
							if (!setOptionDic.ContainsKey(SetTable.Set_Opt1_Type))
							{
								setOptionDic.Add(SetTable.Set_Opt1_Type, SetTable.Set_Opt1_State);	
							}
							else
							{
								setOptionDic[SetTable.Set_Opt1_Type] = setOptionDic[SetTable.Set_Opt1_Type] + SetTable.Set_Opt1_State;
							}
						}
						
						if (key.Value >= SetTable.Set_Opt2_WearNo)
						{
							if (!setOptionDic.ContainsKey(SetTable.Set_Opt2_Type))
							{
								setOptionDic.Add(SetTable.Set_Opt2_Type, SetTable.Set_Opt2_State);	
							}
							else
							{
								setOptionDic[SetTable.Set_Opt2_Type] = setOptionDic[SetTable.Set_Opt2_Type] + SetTable.Set_Opt2_State;
							}
						}
						
						if (key.Value >= SetTable.Set_Opt3_WearNo)
						{
							if (!setOptionDic.ContainsKey(SetTable.Set_Opt3_Type))
							{
								setOptionDic.Add(SetTable.Set_Opt3_Type, SetTable.Set_Opt3_State);	
							}
							else
							{
								setOptionDic[SetTable.Set_Opt3_Type] = setOptionDic[SetTable.Set_Opt3_Type] + SetTable.Set_Opt3_State;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts skill i unless the hero is silenced or evading: it changes to the skill state, which
	/// must then be a CharacterSkillState for the cast, and hands it the skill and the clip name
	/// "skill" plus its AnimationNumber.
	/// </summary>
	private void HeroAutoSkillUse(int i)
	{
		if (IsBuffOption(OptionTypeEnum.kSILENCE))
			return;
		
		if (isEvastion)
			return;

		ChangeState(CharacterStateType.eSkill);
		
		CharacterSkillState skillState = (CharacterSkillState)_currentState;
		skillState._skill = _skillProperty[i];
			
		string skillAni = string.Format("skill{0}", skillState._skill.skillInfoData.AnimationNumber);
		skillState.SetSkillAni(skillAni, i);
	}
	
	/// <summary>
	/// In adventure quests and challenge towers, once the current step's monsters are all dead it
	/// leaves the skill state and uses nothing. Otherwise it tries active skills in index order and
	/// stops at the first one UseAutoSkill fires, so lower indexes take priority.
	/// </summary>
	private void SkillAI()
	{
		if (IsBuffOption(OptionTypeEnum.kSILENCE))
			return;
		
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || 
			BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
		{
			if (CharacterManager.Instance.AllDeadCurrentStepMonster() == true)
			{
				if (_currentState.StateType == CharacterStateType.eSkill)
					ChangeState(CharacterStateType.eIdle);
				
				return;
			}			
		}
		
		for (int i = 0; i < _skillProperty.Count; i++)
		{
			// A skill with zero remaining uses is skipped.
			if (_skillUseCount[i] > 0 || _skillUseCount[i] == -1) // 무한 사용
			{
				if (IsEnabledUseSkill(i))
				{
					ActiveSkillLevelData skillProperty = _skillProperty[i];
					if (UseAutoSkill(skillProperty, i)) 
						break;
				}					
			}
		}
	}
	

	private void UseAccessorySkillAI(ActiveSkillLevelData skill)
	{
	}
	
	/// <summary>
	/// Checks the skill's begin condition and fires it through HeroAutoSkillUse, returning true
	/// only when it fired. Rate, distance and aggro-time conditions need a target; hit-point and
	/// team-debuff conditions are checked with or without one.
	/// </summary>
	private bool UseAutoSkill(ActiveSkillLevelData skill, int skillNo)
	{
		if (_target != null)
		{
			if (skill.skillInfoData.BeginSkillType == HeroBeginSkillTypeEnum.kActiveRate)
			{
				// Unity's integer Range excludes its upper bound and yields 1 to 9999, so a note
				// of 2500 fires on about a quarter of checks.
				if ( UnityEngine.Random.Range(1, 10000) <= skill.skillInfoData.BeginSkillNote)
				{
					HeroAutoSkillUse(skillNo);
					return true;
				}
			}
			else if (skill.skillInfoData.BeginSkillType == HeroBeginSkillTypeEnum.kAttackDistanceOut)
			{
				float dist = Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
				// The note holds distance in hundredths: 350 fires at 3.5 units or more from the
				// target, measured between local positions.
				if (dist >= skill.skillInfoData.BeginSkillNote/100f)
				{
					HeroAutoSkillUse(skillNo);
					return true;
				}
			
			}
			else if (skill.skillInfoData.BeginSkillType == HeroBeginSkillTypeEnum.kAttackDistanceIn)
			{
				float dist = Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
				if (dist <= skill.skillInfoData.BeginSkillNote/100f)
				{
					HeroAutoSkillUse(skillNo);
					return true;
				}
			}
			else if (skill.skillInfoData.BeginSkillType == HeroBeginSkillTypeEnum.kAgroTime)
			{
				// Fires once real time since _agroStartTime reaches the note in hundredths of a
				// second; 200 means two seconds.
				if (Time.realtimeSinceStartup - this._agroStartTime >= skill.skillInfoData.BeginSkillNote/100f)
				{
					HeroAutoSkillUse(skillNo);
					return true;
				}
			}
		}
		
		if (skill.skillInfoData.BeginSkillType == HeroBeginSkillTypeEnum.kHitPoint)
		{
			// Fires when this hero's HP fraction is at or below the note over kMaxAngularSpeed; a
			// note equal to a third of it fires at about 33% HP or lower.
			if ((float)_hp / (float)_maxHp <= skill.skillInfoData.BeginSkillNote/kMaxAngularSpeed)
			{
				HeroAutoSkillUse(skillNo);
				return true;
			}
			
			// If its own HP is above the threshold, a friend hero also checks the player
			// character's HP against the same threshold.
			if (_isFriendHero)
			{
				if (!_isEnemy)
				{
					Character playCharacter = PlayerManager.Instance.GetPlayCharacter();
					
					if (playCharacter != null)
					{
						if ((float)playCharacter._hp / (float)playCharacter._maxHp <= skill.skillInfoData.BeginSkillNote/kMaxAngularSpeed)
						{				
							HeroAutoSkillUse(skillNo);
							
							return true;
						}
					}
				}
			}
			else	// 아군 파티원도 체력이 척도가 되도록 수정
			{
				// Other heroes check their party: in PvP team battles the side given by _isEnemy,
				// and in boss raids only the player party when this hero is not an enemy.
				if (BattleManager.Instance != null)
				{
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam
						&& PvpTeamManager.Instance != null)
					{
						if (_isEnemy)
						{							
							if (PvpTeamManager.Instance.IsEnemmyPartyHealNeed(skill.skillInfoData.BeginSkillNote/kMaxAngularSpeed))
							{
								HeroAutoSkillUse(skillNo);
								return true;
							} 
						}
						else
						{
							if (PvpTeamManager.Instance.IsPlayerPartyHealNeed(skill.skillInfoData.BeginSkillNote/kMaxAngularSpeed))
							{
								HeroAutoSkillUse(skillNo);
								return true;
							}
						}
					}
					else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid &&
							BossRaidManager.Instance != null)
					{
						if (!_isEnemy && BossRaidManager.Instance.IsPlayerPartyHealNeed(skill.skillInfoData.BeginSkillNote/kMaxAngularSpeed))
						{
							HeroAutoSkillUse(skillNo);
							return true;
						}
					}
				}
			}
		}
		else if (skill.skillInfoData.BeginSkillType == HeroBeginSkillTypeEnum.kCheckTeamDebuff)
		{
			// A team-debuff skill fires at once if this hero carries a debuff; otherwise it checks
			// the party in PvP team or boss raid battles.
			if (this.IsBuffKind(SkillOptionKind.kDeBuff))
			{
				HeroAutoSkillUse(skillNo);
				return true;
			}
			else
			{
				if (BattleManager.Instance != null)
				{
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam
						&& PvpTeamManager.Instance != null)
					{
						if (PvpTeamManager.Instance.IsCheckPartyDebuff(_isEnemy))
						{
							HeroAutoSkillUse(skillNo);
							return true;
						}
				
					}
					else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid &&
							BossRaidManager.Instance != null &&	// 보스레이드에서도 사용하도록 수정
							!_isEnemy)
					{
						if(BossRaidManager.Instance.IsCheckPartyDebuff())
						{
							HeroAutoSkillUse(skillNo);
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// After the base update, it runs skill AI when auto skill is on and the hero is not hidden,
	/// and moves a friend hero toward the player character once the two are more than 30 units
	/// apart in local space.
	/// </summary>
	public override void Update()
	{
		base.Update();
		
		if (_currentState == null)
			return;
		
		if (_isAutoSkill && _currentState.StateType != CharacterStateType.eHide)
		{
			SkillAI();
		}
		
			
		if(_isFriendHero && _currentState.StateType != CharacterStateType.eHide && PlayerManager.Instance.GetPlayCharacter()
				&& Vector3.Distance(PlayerManager.Instance.GetPlayCharacter().gameObject.transform.localPosition,
									gameObject.transform.localPosition) > 30) {
			MoveSet(PlayerManager.Instance.GetPlayCharacter().gameObject.transform.localPosition);
		}
	}
	
	/// <summary>
	/// Resets stats, level and saved experience from the table and HeroInfo without touching gear,
	/// buffs, skills or animations, and without calling UpdateMaxHp, so _maxHp ends as the table's
	/// raw HP.
	/// </summary>
	public void SetCleanUpHeroData(HeroTableData heroData, HeroInfo heroInfo, GuildBuff[] guildBuff)
	{
		if (heroData != null)
		{
			this._isEnemy = false;
			_data = heroData;
			this._heroInfo = heroInfo;
			_heroTableID = _data.ID;
			
			_isHero = true;
			_attack = (SecureInt)heroData.Attack;
			_defence = (SecureInt)heroData.Defence;
			_hp = (SecureInt)heroData.HP;
			_maxHp = (SecureInt)heroData.HP;
			_runSpeed = (SecureFloat)heroData.RunSpeed;
			_dashSpeed = (SecureFloat)heroData.DashSpeed;
			_baseAttackRate = (SecureInt)heroData.BaseAttackRate;
			_dashDistance = heroData.DashDistance;
			_enchantRate = (SecureInt)heroData.EnchantRate;
			_sightDistance = 5f;
			_moveActive = true;
			_randomDamageRate = (SecureInt)heroData.RandomDamageRate;
			_level = (SecureInt)heroInfo.level;
			_transLevel = (SecureInt)heroInfo.trans_level;
			_enchant = (SecureInt)heroInfo.enchant;
			_baseCriticalDamage = (SecureInt)heroData.CriticalDamage;
			_baseCriticalRate = (SecureInt)heroData.CriticalRate;
			_hPRecover = (SecureInt)heroData.HPRecover;
			_recoverTime = (SecureFloat)(heroData.RecoverTime / 100f); //100.0f
			_radius = (SecureFloat)(heroData.ColliderSize / 100f); //100.0f
			_damageSound = _data.DamageSound;
			_fxScale = _data.FxScale / kMaxAngularSpeed; //100f;
			
			_saveLevel = (SecureInt)heroInfo.level;
			_saveExp = (SecureInt)heroInfo.exp;
		}
	}
}
