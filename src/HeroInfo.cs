/*
 * Holds one owned hero's state and derives its stats and team membership from it. Setting
 * hero_table_id resolves the hero and evolution table rows, and most other members read that row.
 * The Attack, Defense and HP formulas start from a level-table base value, scale it by the hero's
 * factors, enchant and summed rate bonuses, then add flat bonuses. Those bonuses come from the
 * equipment option map (filled by UpdateEquipItemInfos), constellation buffs, the equipped
 * costume, guild buffs and the current team leader skill. Membership checks compare uid against
 * party arrays held by the HeroInven singleton. skill_enchant_list rebuilds the cached skill data
 * whenever it is assigned or first read while empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Shared hero enums and upper bounds; MAX_ADV_TEAM also sets the length of every HeroInfo party
/// array.
/// </summary>
public class HeroEnum
{
	public enum Position
	{
		kUnknown = 0, //0

		kTeam1, //1
		kTeam2, //2
		kTeam3, //3
		kPvpTeam, //4
		kRush, //5
		kCastle, //6

		/// <summary>
		/// kMax sits after the last position, so its value 7 counts every entry before it, kUnknown
		/// included.
		/// </summary>
		kMax, //7
	}

	/// <summary>
	/// Result of HeroInven.CheckDisplaceTeamMember.
	/// </summary>
	public enum ChangeTeam
	{
		kNoErr = 0,
		kMsgStage,
		kMsgArena,
	}

	/// <summary>
	/// kKnone is -1, outside the 0 and 1 taken by the other two members.
	/// </summary>
	public enum PlunderAttackTeam
	{
		kKnone = -1,
		kMain = 0, 
		kSupport = 1,
	}

	public const int MAX_ADV_TEAM = 3;
    public const string TempNotSupport = "준비중";
	public const int MAX_ADV_TEAM_MEMBER = 3;

	/// <summary>
	/// Base level cap; MaxLevel adds trans_level on top of it.
	/// </summary>
	public const int MAX_HERO_LEVEL = 30;
	public const int MAX_HERO_GRADE = 6;
	public const int MAX_HERO_EVOLUTION_MATERIAL = 5;
	public const int MAX_HERO_TRANSCENDENCE_LEVEL = 40;
	public const int MAX_HERO_ENCHANT_STEP = 5;
	public const int MAX_HERO_ENCHANT_MATERIAL = 5;

	public const int MAX_HERO_SKILL_SLOT = 4;
	public const int MAX_HERO_SKILL_LEVEL = 2;
}

public class HeroInfo
{
	/// <summary>
	/// Hero table id; hero_table_id sets it to 0 when the lookup fails.
	/// </summary>
	private int _id;
	/// <summary>
	/// Instance id that every party and membership check compares against.
	/// </summary>
	private int _uid;
	
	// 아군 파티 번호. 존재하지 않을 경우 0
	private int[] _partyData = new int[HeroEnum.MAX_ADV_TEAM];

	/// <summary>
	/// Returns the array itself, so callers can write into it directly; the setter replaces the
	/// reference that PartyClear and PartySet then write into.
	/// </summary>
	public int[] partyData
	{
		get { return _partyData; }
		set { _partyData = value; }
	}
	
	private int _town_object_seq = 0;
	/// <summary>
	/// Any value above 0 makes IsTeamFormation report the hero as in use.
	/// </summary>
	public int town_object_seq
	{ get { return _town_object_seq; } set { _town_object_seq = value; } }
	
	private int _guild_dispatch_seq = 0;
	public int guild_dispatch_seq
	{ get { return _guild_dispatch_seq; } set { _guild_dispatch_seq = value; } }
	
	private HeroTableData _heroTableData;
	public HeroTableData tableData { get { return _heroTableData; } }

	/// <summary>
	/// Replaced only when the new id has an evolution row; otherwise the earlier row stays.
	/// </summary>
	private HeroEvolutionTableData _evolutionTableData = null;
	public HeroEvolutionTableData EvolutionData { get { return _evolutionTableData; } }

	/// <summary>
	/// Stored as an int; isLock reads any nonzero value as true and writes back 1 or 0.
	/// </summary>
	public int is_lock;
	public bool isLock { get { return Convert.ToBoolean(is_lock); } set { is_lock = value ? 1 : 0; } }

	/// <summary>
	/// Resets every slot to 0, which marks the hero as absent from that party.
	/// </summary>
	public void PartyClear()
	{
		for (int i = 0; i < _partyData.Length; i++)
			_partyData[i] = 0;
	}
	
	/// <summary>
	/// party is 1-based: PartySet(2, 5) writes 5 into slot 1. Calls with party 0 or less, or a
	/// negative member, are ignored, and member 0 clears the slot.
	/// </summary>
	public void PartySet(int party, int member)
	{
		if (party > 0 && member >= 0)
		{
			_partyData[party - 1] = member;
		}
	}

	/// <summary>
	/// Checks each kind of assignment in turn and returns on the first hit: adventure teams, PvP
	/// team, town object, plunder party, arena, challenge and raid.
	/// </summary>
	public bool IsTeamFormation()
	{
		if (IsTeamMember) return true;
		if (IsPvpTeamMember) return true;
		if (town_object_seq > 0) return true;
		if (HeroInven.Instance.IsPlunderPartyMember(uid)) return true;
		if (IsPvpArenaMember) return true;
		if (IsChallengeMember) return true;
		if (IsRaidPartyMember()) return true;

		return false;
	}

	/// <summary>
	/// The data &gt; 0 filter keeps a uid of 0 from matching empty slots. HeroInven.Instance is
	/// tested through its Unity object truth check.
	/// </summary>
	public bool IsPartyMember()
	{
		if (HeroInven.Instance && HeroInven.Instance.HeroInvenData != null)
			return Array.Exists<int>(HeroInven.Instance.HeroInvenData.SelectPartyMembers, data => data > 0 && data == _uid);

		return false;
	}

	/// <summary>
	/// Takes a zero-based index, so the slot written by PartySet(n, …) is read here with n - 1.
	/// </summary>
	public bool IsPartyMember(int party)
	{
		if (party >= 0 && _partyData[party] > 0)
			return true;

		return false;
	}

	/// <summary>
	/// Requires both a slot in this party and this uid at position 0 of the inventory's party row.
	/// The index must fall in 0 to 2.
	/// </summary>
	public bool IsPartyLeader(int party)
	{
		bool isIt = false;
		if (HeroInven.Instance != null && party >= 0 && party < 3 && _partyData[party] > 0)
		{
			int leader = HeroInven.Instance.HeroInvenData.party[party][0];
			if (leader > 0 && leader == _uid)
				isIt = true;
		}

		return isIt;
	}

	/// <summary>
	/// True when any SelectPartyMembers entry equals uid; unlike IsPartyMember, this check has no
	/// &gt; 0 filter.
	/// </summary>
	public bool IsTeamMember
	{
		get
		{
			bool isTeamMember = false;

			if (HeroInven.Instance && HeroInven.Instance.HeroInvenData != null)
			{
				for (int i = 0; i < HeroInven.Instance.HeroInvenData.SelectPartyMembers.Length; i++)
				{
					if (Array.Exists<int>(HeroInven.Instance.HeroInvenData.SelectPartyMembers, data => data == _uid))
					{
						isTeamMember = true;
						break;
					}
				}
			}

			return isTeamMember;
		}
	}
	
	/// <summary>
	/// Same scan as IsTeamMember, against challenge_party.
	/// </summary>
	public bool IsChallengeMember
	{
		get
		{
			bool isChallengeMember = false;
			
			if (HeroInven.Instance && HeroInven.Instance.HeroInvenData != null)
			{
				for (int i = 0; i < HeroInven.Instance.HeroInvenData.challenge_party.Length; i++)
				{
					if (Array.Exists<int>(HeroInven.Instance.HeroInvenData.challenge_party, data => data == _uid))
					{
						isChallengeMember = true;
						break;
					}
				}
			}
			
			return isChallengeMember;
		}
	}

	/// <summary>
	/// Returns false when the inventory has no PvP team array.
	/// </summary>
	public bool IsPvpTeamMember
	{
		get
		{
			bool isPvpTeamMember = false;
			if (HeroInven.Instance && HeroInven.Instance.HeroInvenData != null && HeroInven.Instance.HeroInvenData.teamBattle_party != null)
				isPvpTeamMember = Array.Exists<int>(HeroInven.Instance.HeroInvenData.teamBattle_party, data => data == _uid);

			return isPvpTeamMember;
		}
	}

	/// <summary>
	/// Returns false when the inventory has no arena array.
	/// </summary>
	public bool IsPvpArenaMember
	{
		get
		{
			bool isArenaMember = false;
			if (HeroInven.Instance && HeroInven.Instance.HeroInvenData != null && HeroInven.Instance.HeroInvenData.pvparena_party != null)
				isArenaMember = Array.Exists<int>(HeroInven.Instance.HeroInvenData.pvparena_party, data => data == _uid);

			return isArenaMember;
		}
	}
	
	/// <summary>
	/// Scans rows 0 and 1 of worldboss_party and skips entries of 0 or less.
	/// </summary>
	public bool IsRaidPartyMember()
	{
		if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null && HeroInven.Instance.HeroInvenData.worldboss_party != null)
		{
			for (int i = 0; i < HeroInven.Instance.HeroInvenData.worldboss_party[0].Length; ++i)
			{
				if (HeroInven.Instance.HeroInvenData.worldboss_party[0][i] > 0 && HeroInven.Instance.HeroInvenData.worldboss_party[0][i] == uid)
					return true;
			}

			for (int i = 0; i < HeroInven.Instance.HeroInvenData.worldboss_party[1].Length; ++i)
			{
				if (HeroInven.Instance.HeroInvenData.worldboss_party[1][i] > 0 && HeroInven.Instance.HeroInvenData.worldboss_party[1][i] == uid)
					return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Kept as SecureInt and converted implicitly to and from int by the property.
	/// </summary>
	private SecureInt _enchant_exp = new SecureInt();
	public int enchant_exp
	{
		get { return _enchant_exp; }
		set { _enchant_exp = value; }
	}

	private int _setItemID = 0;
	/// <summary>
	/// Zero and negative values are both stored as 0.
	/// </summary>
	public int SetItemID
	{
		set
		{
			if (value > 0)
				_setItemID = value;
			else
				_setItemID = 0;
		}

		get
		{
			return _setItemID;
		}
	}

	/// <summary>
	/// For example, trans_level 5 gives a cap of 35.
	/// </summary>
	public int MaxLevel
	{ get { return HeroEnum.MAX_HERO_LEVEL + trans_level; } }

	/// <summary>
	/// The level setter refreshes this with the row for level + 1.
	/// </summary>
	public LevelTableData _nextLevelData;
	
	// 강화 재료가 변결될때마다 값이 달라집니당
	public int EnchantNeedExp
	{
		get
		{
			int exp = 0;
			if (Table<HeroEnchantEXPInfoTableData>.DataList != null && _heroTableData != null)
			{
				HeroEnchantEXPInfoTableData data = Table<HeroEnchantEXPInfoTableData>.TableList.Find(data2 => data2.HeroGrade == _heroTableData.Grade && data2.MaterialType == _heroTableData.MaterialType);
				if (data != null && enchant < data.EnchantSetps_EXP.Length)
					exp = data.EnchantSetps_EXP[enchant];
			}

			return exp;
		}
	}
	
	// 강화 게이지 퍼센트
	public float EnchantPercnet
	{
		get
		{
			float percent = 0.0f;
			if (enchant_exp > 0 && tableData.Grade < 5)
			{
				HeroEnchantLevelInfoTableData data = Table<HeroEnchantLevelInfoTableData>.TableList.Find(data2 => data2.HeroGrade == (tableData.Grade) && data2.EnchantStep == (enchant));
				if (data != null)
					percent = (float)enchant_exp / (float)data.EnchantNeedEXP;
			}

			return percent;
		}
	}
	
	// 경험치 게이지 퍼센트
	public float ExpPercent
	{
		get
		{
			float percent = 0.0f;
			if (exp > 0 && level < MaxLevel)
			{
				LevelTableData data = Table<LevelTableData>.TableList.Find(data2 => data2.Level == (level + 1));
				if (data != null)
					percent = (float)exp / data.LevelUpExp[tableData.Grade - 1];
			}

			return percent;
		}
	}

	/// <summary>
	/// Replaces the option map with a fresh one for this uid; the stat formulas only include
	/// equipment after this call.
	/// </summary>
	public void UpdateEquipItemInfos()
	{
		if (_heroEquipOptionMap != null)
		{
			_heroEquipOptionMap.Clear();
			_heroEquipOptionMap = null;
		}
		_heroEquipOptionMap = EquipInven.Instance.GetHeroEquipOptionMap(_uid);
	}

	/// <summary>
	/// Empties the map but keeps the object, so the formulas see Count 0 and add no equipment
	/// bonus.
	/// </summary>
	public void ClearEquipItemInfos()
	{
		if (_heroEquipOptionMap != null)
		{
			_heroEquipOptionMap.Clear();
		}
	}

	/// <summary>
	/// Returns null when nothing contributes; otherwise returns [divide flag, summed value] from
	/// equipment, costume, constellation and leader skill. For example, equipment 500 plus
	/// constellation 200 gives [Divide_1, 700].
	/// </summary>
	public int[] GetEquipOptionValue(OptionTypeEnum optionType)
	{
		int[] iEquipValueForOption = null;
		if (optionType != OptionTypeEnum.kNONE_OPTION && _heroEquipOptionMap != null && _heroEquipOptionMap.Count > 0 && _heroEquipOptionMap.ContainsKey(optionType))
		{
			// 장비 아이템
			OptionTableData table = OptionTable.GetPropertyFromOptionType(optionType);
			// If the option has no table row, equipment contributes nothing, even when the map
			// holds a value.
			if (table != null)
			{
				iEquipValueForOption = new int[2];
				iEquipValueForOption[0] = table.Divide_1; // 만으로 연산할경우 1. 1만으로 연산할 경우 0
				iEquipValueForOption[1] = _heroEquipOptionMap[optionType];
			}
		}

		// 코스츔 아이템
		CostumeTableData costumeTableData = UserInfo.Instance.GetEquipCostume(hero_table_id);
		if (costumeTableData != null)
		{
			// 해당하는 optiontype이 있는지 확인
			for (int i = 0; i < costumeTableData.AttributeData.Length; ++i)
			{
				// Each matching costume attribute overwrites slot 0 with its own flag and adds its
				// stat.
				if (costumeTableData.AttributeData[i].OptionType.Equals(optionType))
				{
					// 있으면 합쳐주기
					if (iEquipValueForOption == null)
						iEquipValueForOption = new int[2];

					iEquipValueForOption[0] = costumeTableData.AttributeData[i].Divide_1;
					iEquipValueForOption[1] += costumeTableData.AtrributeStat[i];
				}
			}
		}

		// 별 자리 
		if (ConstellationUI.Instance != null)
		{
			// Unlike the stat formulas, the buff is cast without Math.Round.
			int enchantValue = (int)ConstellationUI.Instance.GetConstellationBuff(optionType);
			if (enchantValue > 0)
			{
				if (iEquipValueForOption == null)
				{
					iEquipValueForOption = new int[2];
					OptionTableData table = OptionTable.GetPropertyFromOptionType(optionType);
					// The flag is set only when this source creates the array; otherwise the
					// earlier one stays.
					iEquipValueForOption[0] = table.Divide_1;
				}

				iEquipValueForOption[1] += enchantValue;
			}
		}

		// 리더 스킬
		PassiveSkillLevelData skillData = HeroInven.Instance.GetTeamLeaderSkill(BattleManager.Instance.GetCurrentBattleType());
		if (skillData != null && skillData.OptionCodeData != null)
		{
			for (int i = 0; i < skillData.OptionCodeData.Length; i++)
			{
				if (skillData.OptionCodeData[i].OptionType == optionType)
				{
					// Only values above 0 are added.
					int findValue = skillData.Option_Factor1_List[i];
					if (findValue > 0)
					{
						if (iEquipValueForOption == null)
						{
							iEquipValueForOption = new int[2];
							OptionTableData table = OptionTable.GetPropertyFromOptionType(optionType);
							iEquipValueForOption[0] = table.Divide_1;
						}

						iEquipValueForOption[1] += findValue;
					}
					// Stops at the first skill option of this type, even when its value was 0.
					break;
				}
			}
		}

		return iEquipValueForOption;
	}
	
	/// <summary>
	/// Current level and enchant, with all bonuses applied.
	/// </summary>
	public int Attack
	{ get { return AttackFormula(level, enchant, false); } }
	
	/// <summary>
	/// Passing true for isTableDataOnly skips every bonus source, leaving rate and flat bonus at 0.
	/// Factors and rates are in units of 1/10000.
	/// </summary>
	public int AttackFormula(int level, int enchant, bool isTableDataOnly)
	{
		SecureInt atk = 0;

		if (tableData != null)
        {
            int fixValue = 0;	// 장비로 인한 값
            int rateValue = 0;	// 장비로 인한 값
			
			// 레벨 기본 전투력
			LevelTableData table = LevelTable.GetPropertyFromLevel(level);
			// Grade is 1-based, so grade 3 reads column 2. The level row is used without a null
			// check.
			int baseATK = table.HeroAttackList[tableData.Grade - 1];

			if (!isTableDataOnly)
			{
				// 장비 보너스
				if (_heroEquipOptionMap != null && _heroEquipOptionMap.Count > 0)
				{
					// Equipment is the first source, so it assigns the value; every later source
					// adds to it.
					if (_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kATTACK_PLUS))
						fixValue = _heroEquipOptionMap[OptionTypeEnum.kATTACK_PLUS];
					
					if (_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kATTACK_RATE))
						rateValue = _heroEquipOptionMap[OptionTypeEnum.kATTACK_RATE];
				}
				
				// 성좌 보너스
				if (ConstellationUI.Instance != null)
					fixValue += (int)Math.Round((double)ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kATTACK_PLUS));
				
				if (ConstellationUI.Instance != null)
					rateValue += (int)Math.Round((double)ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kATTACK_RATE));
				
				// 하급 코스튬 보너스
				CostumeTableData costumeTableData = UserInfo.Instance.GetEquipCostume(hero_table_id);
				if (costumeTableData != null)
				{
					fixValue += costumeTableData.GetOptionPointWithType(OptionTypeEnum.kATTACK_PLUS);
					rateValue += costumeTableData.GetOptionPointWithType(OptionTypeEnum.kATTACK_RATE);
				}

				// 길드 멀티 요청 추가
				if (!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) && UserInfo.Instance.Guild_Skill != null && UserInfo.Instance.Guild_Skill.guildBuff != null)
				{
					for (int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; ++i)
					{
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_ATTACK_PLUS)
						{
							fixValue += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
						}
						
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_ATTACK_RATE)
						{
							rateValue += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
						}
					}
				}

				// 리더 스킬
				PassiveSkillLevelData skillData = HeroInven.Instance.GetTeamLeaderSkill(BattleManager.Instance.GetCurrentBattleType());
				// Unlike GetEquipOptionValue, this sums every matching entry, with no > 0 filter.
				if (skillData != null && skillData.OptionCodeData != null)
				{
					for (int i = 0; i < skillData.OptionCodeData.Length; i++)
					{
						if (skillData.OptionCodeData[i].OptionType == OptionTypeEnum.kATTACK_PLUS)
							fixValue += skillData.Option_Factor1_List[i];

						if (skillData.OptionCodeData[i].OptionType == OptionTypeEnum.kATTACK_RATE)
							rateValue += skillData.Option_Factor1_List[i];
					}
				}
			}
			
			// The base times both factors is rounded first, then scaled by enchant and rate, and
			// the flat bonus is added last. Example: base 1000, factors 12000 and 10000 give 1200;
			// enchant 3 at EnchantRate 500 gives 1380; rate 1000 gives 1518; flat 50 gives 1568.
			int calATK = (int)Math.Round(Math.Round(baseATK * (tableData.AttackFactor_1 / 10000.0f) * (tableData.AttackFactor_2 / 10000.0f)) * (1.0f + (enchant * tableData.EnchantRate / 10000.0f)) * (1.0f + (rateValue / 10000.0f)) + fixValue);
			atk = (SecureInt)calATK;
		}

		return atk;
	}
	
	/// <summary>
	/// Current level and enchant, with all bonuses applied.
	/// </summary>
	public int Defense
	{ get { return DefenseFormula(level, enchant, false); } }
	
	/// <summary>
	/// Same steps as AttackFormula, using the defence options, defence factors and the defence
	/// level column.
	/// </summary>
	public int DefenseFormula(int level, int enchant, bool isTableDataOnly)
	{
		SecureInt def = 0;

		if (tableData != null) 
        {
            int fixValue = 0;	// 장비로 인한 값
            int rateValue = 0;	// 장비로 인한 값

			// 레벨 기본 전투력
			LevelTableData table = LevelTable.GetPropertyFromLevel(level);
			int baseDEF = table.HeroDefenceList[tableData.Grade - 1];
			
			if (!isTableDataOnly)
			{
				// 장비 보너스
				if (_heroEquipOptionMap != null && _heroEquipOptionMap.Count > 0)
				{
					if (_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kDEFENCE_PLUS))
						fixValue = _heroEquipOptionMap[OptionTypeEnum.kDEFENCE_PLUS];
					
					if (_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kDEFENCE_RATE))
						rateValue = _heroEquipOptionMap[OptionTypeEnum.kDEFENCE_RATE];
				}
				
				// 성좌 보너스
				if (ConstellationUI.Instance != null)
					fixValue += (int)Math.Round((double)ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kDEFENCE_PLUS));
				
				if (ConstellationUI.Instance != null)
					rateValue += (int)Math.Round((double)ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kDEFENCE_RATE));
				
				// 하급 코스튬 보너스
				CostumeTableData costumeTableData = UserInfo.Instance.GetEquipCostume(hero_table_id);
				if (costumeTableData != null)
				{
					fixValue += costumeTableData.GetOptionPointWithType(OptionTypeEnum.kDEFENCE_PLUS);
					rateValue += costumeTableData.GetOptionPointWithType(OptionTypeEnum.kDEFENCE_RATE);
				}

				// 길드 멀티 요청 추가
				if (!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) && UserInfo.Instance.Guild_Skill != null && UserInfo.Instance.Guild_Skill.guildBuff != null)
				{
					for (int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; ++i)
					{
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_DEFENCE_PLUS)
						{
							fixValue += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
						}
						
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_DEFENCE_RATE)
						{
							rateValue += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
						}
					}
				}

				// 리더 스킬
				PassiveSkillLevelData skillData = HeroInven.Instance.GetTeamLeaderSkill(BattleManager.Instance.GetCurrentBattleType());
				if (skillData != null && skillData.OptionCodeData != null)
				{
					for (int i = 0; i < skillData.OptionCodeData.Length; i++)
					{
						if (skillData.OptionCodeData[i].OptionType == OptionTypeEnum.kDEFENCE_PLUS)
							fixValue += skillData.Option_Factor1_List[i];

						if (skillData.OptionCodeData[i].OptionType == OptionTypeEnum.kDEFENCE_RATE)
							rateValue += skillData.Option_Factor1_List[i];
					}
				}
			}
			
			int calDEF = (int)Math.Round(Math.Round(baseDEF * (tableData.DefenceFactor_1 / 10000.0f) * (tableData.DefenceFactor_2 / 10000.0f)) * (1.0f + (enchant * tableData.EnchantRate / 10000.0f)) * (1.0f + (rateValue / 10000.0f)) + fixValue);
			def = (SecureInt)calDEF;
		}

		return def;
	}
	
	/// <summary>
	/// Current level and enchant, with all bonuses applied.
	/// </summary>
	public int HP
	{ get { return HPFormula(level, enchant, false); } }
	
	/// <summary>
	/// Same steps as AttackFormula, using the max HP options, HP factors and the HP level column.
	/// </summary>
	public int HPFormula(int level, int enchant, bool isTableDataOnly)
	{
		SecureInt hp = 0;
		
		if (tableData != null)
		{
			int fixValue = 0;	// 장비로 인한 값
			int rateValue = 0;	// 장비로 인한 값

			// 레벨 기본 전투력
			LevelTableData table = LevelTable.GetPropertyFromLevel(level);
			int baseHP = table.HeroHPList[tableData.Grade - 1];
			
			if (!isTableDataOnly)
			{
				// 장비 보너스
				if (_heroEquipOptionMap != null && _heroEquipOptionMap.Count > 0)
				{
					if (_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kMAX_HP_PLUS))
						fixValue = _heroEquipOptionMap[OptionTypeEnum.kMAX_HP_PLUS];
					
					if (_heroEquipOptionMap.ContainsKey(OptionTypeEnum.kMAX_HP_RATE))
						rateValue = _heroEquipOptionMap[OptionTypeEnum.kMAX_HP_RATE];
				}
				
				// 성좌 보너스
				if (ConstellationUI.Instance != null)
					fixValue += (int)Math.Round((double)ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kMAX_HP_PLUS));
				
				if (ConstellationUI.Instance != null)
					rateValue += (int)Math.Round((double)ConstellationUI.Instance.GetConstellationBuff(OptionTypeEnum.kMAX_HP_RATE));
				
				// 하급 코스튬 보너스
				CostumeTableData costumeTableData = UserInfo.Instance.GetEquipCostume(hero_table_id);
				if (costumeTableData != null)
				{
					fixValue += costumeTableData.GetOptionPointWithType(OptionTypeEnum.kMAX_HP_PLUS);
					rateValue += costumeTableData.GetOptionPointWithType(OptionTypeEnum.kMAX_HP_RATE);
				}

				// 길드 멀티 요청 추가
				if (!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) && UserInfo.Instance.Guild_Skill != null && UserInfo.Instance.Guild_Skill.guildBuff != null)
				{
					for (int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; ++i)
					{
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_MAX_HP_PLUS)
						{
							fixValue += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
						}
						
						if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_MAX_HP_RATE)
						{
							rateValue += UserInfo.Instance.Guild_Skill.guildBuff[i].persent;
						}
					}
				}

				// 리더 스킬
				PassiveSkillLevelData skillData = HeroInven.Instance.GetTeamLeaderSkill(BattleManager.Instance.GetCurrentBattleType());
				if (skillData != null && skillData.OptionCodeData != null)
				{
					for (int i = 0; i < skillData.OptionCodeData.Length; i++)
					{
						if (skillData.OptionCodeData[i].OptionType == OptionTypeEnum.kMAX_HP_PLUS)
							fixValue += skillData.Option_Factor1_List[i];
						
						if (skillData.OptionCodeData[i].OptionType == OptionTypeEnum.kMAX_HP_RATE)
							rateValue += skillData.Option_Factor1_List[i];
					}
				}
			}
			
			int calHP = (int)Math.Round(Math.Round(baseHP * (tableData.HPFactor_1 / 10000.0f) * (tableData.HPFactor_2 / 10000.0f)) * (1.0f + (enchant * tableData.EnchantRate / 10000.0f)) * (1.0f + (rateValue / 10000.0f)) + fixValue);
			hp = (SecureInt)calHP;
		}

		return hp;
	}
	
	public int uid
	{
		get { return _uid; }
		set { _uid = value; }
	}
	
	/// <summary>
	/// Acts only when the id changes. An unknown id sets _id to 0 but keeps the previous hero row,
	/// and the evolution lookup then uses that 0.
	/// </summary>
	public int hero_table_id
	{
		get { return _id; }
		set
		{
			if (_id != value)
			{
				HeroTableData table = Table<HeroTableData>.GetProperty(value);
				if (table != null)
				{
					_heroTableData = table;
					_id = value;
				}
				else
					_id = 0;
				
				HeroEvolutionTableData eTable = Table<HeroEvolutionTableData>.GetProperty(_id);
				if (eTable != null)
				{
					_evolutionTableData = eTable;
				}
			}
		}
	}

	private SecureInt _level = new SecureInt();
	/// <summary>
	/// Values of 0 or less become 1, so assigning 0 stores 1 and loads the row for level 2.
	/// </summary>
	public int level
	{
		get { return _level; }
		set
		{
			if (value <= 0)
				_level = 1;
			else
				_level = value;
			
			_nextLevelData = LevelTable.GetPropertyFromLevel(_level + 1);
		}
	}
	
	private SecureInt _trans_level = new SecureInt();
	/// <summary>
	/// Raises MaxLevel one for one.
	/// </summary>
	public int trans_level
	{
		get { return _trans_level; }
		set { _trans_level = value; }
	}
	
	private SecureInt _exp = new SecureInt();
	public int exp
	{
		get { return _exp; }
		set { _exp = value; }
	}
	
	public long create_time;
	public DateTime delete_time;
	
	private SecureInt _weapon_id = new SecureInt();
	public int weapon_id
	{
		get { return _weapon_id; }
		set { _weapon_id = value; }
	}
	
	private SecureInt _armor_id = new SecureInt();
	public int armor_id
	{
		get { return _armor_id; }
		set { _armor_id = value; }
	}

	private SecureInt _accessory_id = new SecureInt();
	public int accessory_id
	{
		get { return _accessory_id; }
		set { _accessory_id = value; }
	}

	private SecureInt _attribute_id = new SecureInt();
	public int attribute_id
	{
		get { return _attribute_id; }
		set { _attribute_id = value; }
	}
	
	private SecureInt _enchant = new SecureInt();
	/// <summary>
	/// Multiplied by EnchantRate in all three stat formulas and used as the step index in the
	/// enchant properties.
	/// </summary>
	public int enchant
	{
		get { return _enchant; }
		set { _enchant = value; }
	}
	
	// activeIndex, passiveIndex
	public ActiveSkillLevelData baseAttack_1;
	public ActiveSkillLevelData baseAttack_2;
	/// <summary>
	/// Rebuilt by both the getter and the setter of skill_enchant_list.
	/// </summary>
	public List<ActiveSkillLevelData> activeSkillList;
	public PassiveSkillLevelData passiveSkillData;

	/// <summary>
	/// Maps skill id to the value passed as the level argument of the skill lookups; new entries
	/// use 0.
	/// </summary>
	private Dictionary<int, int> _skill_list;
	public int costume_id = 0;

	/// <summary>
	/// Write-only; forwards to the skill_enchant_list setter, which does the normalising.
	/// </summary>
	public Dictionary<int, int> skill_list
	{
		set
		{
			skill_enchant_list = value;
		}
	}
	
	/// <summary>
	/// When the list is null or empty and the hero row is set, builds a level-0 list from the two
	/// base attacks and each distinct positive skill id, and loads level-0 skill data for each. The
	/// passive id loads passive data here but is not added as a key.
	/// </summary>
	public Dictionary<int, int> skill_enchant_list
	{
		get
		{
			if (_skill_list == null || _skill_list.Count == 0)
			{
				if (tableData != null)
				{
					_skill_list = new Dictionary<int, int>();
					activeSkillList = new List<ActiveSkillLevelData>();
					
					for (int i = 0; i < 2; ++i)
					{
						if (i == 0)
						{
							_skill_list.Add(tableData.BaseAttackID_1, 0);
							baseAttack_1 = ActiveSkillLevelTable.GetPropertySkillData(tableData.BaseAttackID_1, 0);
						}
						else if (i == 1)
						{
							_skill_list.Add(tableData.BaseAttackID_2, 0);
							baseAttack_2 = ActiveSkillLevelTable.GetPropertySkillData(tableData.BaseAttackID_2, 0);
						}
					}
					
					for (int i = 0; i < tableData.SkillCount; ++i)
					{
						if (tableData.SkillID[i] > 0 && !_skill_list.ContainsKey(tableData.SkillID[i]))
						{
							_skill_list.Add(tableData.SkillID[i], 0);
							activeSkillList.Add(ActiveSkillLevelTable.GetPropertySkillData(tableData.SkillID[i], 0));
						}
					}
					
					if (tableData.PassiveSkillID > 0)
					{
						passiveSkillData = PassiveSkillLevelTable.GetPropertySkillData(tableData.PassiveSkillID, 0);
					}
				}
			}
			
			return _skill_list;
		}
		
		// Sorts each incoming key into a slot by its active skill group, or into the passive slot
		// if it is a passive id. Empty slots are filled with the table defaults, and a new
		// dictionary is built in slot order that carries the incoming values over.
		set
		{
			_skill_list = value;
			if (_skill_list != null)
			{
				// Key 0 is dropped because 0 marks an empty slot in searchKey.
				if (_skill_list.ContainsKey(0))
				{
					_skill_list.Remove(0);
				}
				
				Dictionary<int, int> moveEnchantList = new Dictionary<int, int>();
				// Layout is base 1, base 2, one slot per table skill, then the passive. SkillCount
				// 3 gives 6 slots: 0-1 base, 2-4 skills, 5 passive.
				int[] searchKey = new int[2 + tableData.SkillCount + 1];
				
				foreach (KeyValuePair<int, int> eachData in _skill_list)
				{
					ActiveSkillLevelData activeData = ActiveSkillLevelTable.GetPropertySkillData(eachData.Key, eachData.Value);
					if (activeData != null)
					{
						if (tableData.BaseAttackID_1 == activeData.SkillGroup)
							searchKey[0] = eachData.Key;
						else if (tableData.BaseAttackID_2 == activeData.SkillGroup)
							searchKey[1] = eachData.Key;
						else
						{
							for (int j = 0; j < tableData.SkillCount; ++j)
							{
								// A key fills the slot of the first table skill whose id equals
								// its group.
								if (activeData.SkillGroup == tableData.SkillID[j] && (j + 2) < searchKey.Length)
								{
									searchKey[j + 2] = eachData.Key;
									break;
								}
							}
						}
					}
					else
					{
						if (Array.Exists(Table<PassiveSkillLevelData>.DataList, val=> val.ID.Equals(eachData.Key)))
						{
							searchKey[searchKey.Length - 1] = eachData.Key;
						}
					}
				}
				
				// Default ids enter with value 0 unless the incoming list already held them.
				if(searchKey[0] == 0)
				{
					searchKey[0] = tableData.BaseAttackID_1;
				}

				if(searchKey[1] == 0)
				{
					searchKey[1] = tableData.BaseAttackID_2;
				}
				
				for(int i = 0; i < tableData.SkillCount; ++i)
				{
					if(searchKey[2+i] == 0)
					{
						searchKey[2+i] = tableData.SkillID[i];
					}
				}
					
				if(searchKey[searchKey.Length-1] == 0)
				{
					searchKey[searchKey.Length-1] = tableData.PassiveSkillID;
				}

				// Slots holding the same key collapse into one entry with the incoming value.
				for (int i = 0; i < searchKey.Length; ++i)
				{
					if (_skill_list.ContainsKey(searchKey[i]))
					{
						if (!moveEnchantList.ContainsKey(searchKey[i]))
							moveEnchantList.Add(searchKey[i], _skill_list[searchKey[i]]);
						else
							moveEnchantList[searchKey[i]] = _skill_list[searchKey[i]];
					}
					else
					{
						if (!moveEnchantList.ContainsKey(searchKey[i]))
							moveEnchantList.Add(searchKey[i], 0);
					}
				}

				// The rebuilt list replaces the caller's dictionary, so later changes to that
				// dictionary are not seen here.
				_skill_list = moveEnchantList;
				activeSkillList = new List<ActiveSkillLevelData>();
				passiveSkillData = null;

				foreach (KeyValuePair<int, int> eachData in _skill_list)
				{
					// Entries that resolve to no active data are looked up as passives, and this
					// also overwrites passiveSkillData with the result of that lookup.
					ActiveSkillLevelData activeData = ActiveSkillLevelTable.GetPropertySkillData(eachData.Key, eachData.Value);
					if (activeData != null)
					{
						if (tableData.BaseAttackID_1 == activeData.SkillGroup)
							baseAttack_1 = activeData;
						else if (tableData.BaseAttackID_2 == activeData.SkillGroup)
							baseAttack_2 = activeData;
						else
							activeSkillList.Add(activeData);
					}
					else
					{
						passiveSkillData = PassiveSkillLevelTable.GetPropertySkillData(eachData.Key, eachData.Value);
					}
					
					// The loop stops at the first entry that resolves to passive data.
					if (passiveSkillData != null)
						break;
				}
			}
			else
			{
				// With null input, builds a level-0 list from the table, including the passive id.
				// This path walks SkillID.Length rather than SkillCount.
				_skill_list = new Dictionary<int, int>();
				_skill_list.Add(tableData.BaseAttackID_1, 0);
				_skill_list.Add(tableData.BaseAttackID_2, 0);
				
				for(int i = 0; i < tableData.SkillID.Length; ++i)
				{
					if(tableData.SkillID[i] > 0)
					{
						_skill_list.Add(tableData.SkillID[i], 0);
					}
				}

				if (tableData.PassiveSkillID > 0)
				{
					_skill_list.Add(tableData.PassiveSkillID, 0);
				}

				activeSkillList = new List<ActiveSkillLevelData>();
				foreach (KeyValuePair<int, int> eachData in _skill_list)
				{
					ActiveSkillLevelData activeData = ActiveSkillLevelTable.GetPropertySkillData(eachData.Key, eachData.Value);
					if (activeData != null)
					{
						if (tableData.BaseAttackID_1 == activeData.SkillGroup)
							baseAttack_1 = activeData;
						else if (tableData.BaseAttackID_2 == activeData.SkillGroup)
							baseAttack_2 = activeData;
						else
							activeSkillList.Add(activeData);
					}
					else
					{
						passiveSkillData = PassiveSkillLevelTable.GetPropertySkillData(eachData.Key, eachData.Value);
					}
				}
			}
		}
	}
	
	// 장착중인 장비 성질 (key는 OptionTypeEnum)
	private Dictionary<OptionTypeEnum, int> _heroEquipOptionMap;
}
