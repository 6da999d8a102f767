/*
 * Carries account stats, a hero list, a party array, leader and constellation ids and guild buffs,
 * and SomeoneInfo derives hero data from game tables. SomeoneInfo loads HeroTableData on demand
 * and sums option stats from its six EquipInfo objects into a cache. UpdateEquipItemInfos fills
 * that cache and GetEquipOptionValue reads it, so the update must run first. The
 * skill_enchant_list property, also reached through skill_list, puts a skill-id map into slot
 * order. It then derives baseAttack_1, baseAttack_2, activeSkillList and passiveSkillData from the
 * skill tables.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The result codes are 0 for SUCCESS and 1 for FAIL_USER_NOT_FOUND, and heros holds a SomeoneInfo
/// for each hero.
/// </summary>
public class S2C_Someone_Hero {
    public enum S2C_SOMEONE_HERO_RESULT {
        SUCCESS = 0, FAIL_USER_NOT_FOUND
    };
    public int result; // S2C_SOMEONE_HERO_RESULT
    public int friend_request_possible;
    public int account_level;
    public int exp;
    public int max_exp;
    public SomeoneInfo[] heros;
    public int[][] party;
    public int leader_table_id;
    public int constellation_id;
    public GuildBuff[] guildBuff;
}

/// <summary>
/// The *_table_id equipment fields and the EquipInfo fields are kept apart, and only the EquipInfo
/// objects feed the option totals.
/// </summary>
public class SomeoneInfo {
    public int hero_table_id;
    public int costume_table_id;
    public int level;
    public int trans_level;
    public int exp;
    public int enchant;
    public int helm_table_id;
    public int armor_table_id;
    public int shos_table_id;
    public int weapon_table_id;
    public int necklace_table_id;
    public int ring_table_id;
    public EquipInfo weaponData;
    public EquipInfo helmatData;
    public EquipInfo armorData;
    public EquipInfo shoseData;
    public EquipInfo necklaceData;
    public EquipInfo ringData;
	public int attribute_id;

	/// <summary>
	/// The uid property converts to and from SecureInt through explicit casts on every get and set.
	/// </summary>
	SecureInt _uid = new SecureInt();
	public int uid { 
		get { return (int)_uid;} 
		set { _uid = (SecureInt)value;}
	}

	/// <summary>
	/// Filled on the first read of tableData and cached after that. A null lookup is retried on the
	/// next read, but changing hero_table_id later does not refresh a cached value.
	/// </summary>
	HeroTableData _hero_data = null;
	public HeroTableData tableData {
		get {
			if( null == _hero_data ) {
				_hero_data = Table<HeroTableData>.GetProperty(hero_table_id);
			}
			return _hero_data;
		}
	}

	/// <summary>
	/// The cap rises one per trans level, so trans_level 2 gives a MaxLevel of 32.
	/// </summary>
	public int MaxLevel { get { return 30+trans_level; } }

	/// <summary>
	/// Summed option totals that UpdateEquipItemInfos writes and GetEquipOptionValue reads, and
	/// null until the first update.
	/// </summary>
	Dictionary<OptionTypeEnum, int> _heroEquipOptionMap = null;
	/// <summary>
	/// Builds a new map on each call, summing prefix, main and four sub option values per option
	/// type across the six EquipInfo slots. Every slot object is dereferenced, so none may be null.
	/// For example, a weapon main option of 10 and a ring first sub option of 5 of the same type
	/// add up to 15.
	/// </summary>
	public Dictionary<OptionTypeEnum, int> GetHeroEquipOptionMap() {
		// The keys 0 to 5 only label the six slots, and their values are never read.
		Dictionary<int, EquipInfo> eqInfoList = new Dictionary<int, EquipInfo> ();
		eqInfoList.Add (0, weaponData);
		eqInfoList.Add (1, helmatData);
		eqInfoList.Add (2, armorData);
		eqInfoList.Add (3, shoseData);
		eqInfoList.Add (4, necklaceData);
		eqInfoList.Add (5, ringData);

		Dictionary<OptionTypeEnum, int> returnMap = new Dictionary<OptionTypeEnum, int>();

		foreach (KeyValuePair<int, EquipInfo> pair in eqInfoList) {
			// A prefix stat counts only when prefix_table_id is positive and its table data
			// resolved.
			if( pair.Value.prefix_table_id > 0 && pair.Value.prefixTableData != null ) {
				if( returnMap.ContainsKey(pair.Value.prefixTableData.Attribute_Type)) {
					returnMap[ pair.Value.prefixTableData.Attribute_Type] += pair.Value.prefixTableData.Attribute_Stat;
				}else{
					returnMap.Add( pair.Value.prefixTableData.Attribute_Type, pair.Value.prefixTableData.Attribute_Stat);
				}
			}

			// kNONE_OPTION marks an empty option slot, which is skipped here and for each sub
			// option below.
			if( pair.Value.main_option != OptionTypeEnum.kNONE_OPTION) {
			    if( returnMap.ContainsKey( pair.Value.main_option)) {
					returnMap[ pair.Value.main_option] += pair.Value.main_option_value;
			    } else {
					returnMap.Add( pair.Value.main_option, pair.Value.main_option_value);
			    }
			}
			if( pair.Value.sub_option_1 != OptionTypeEnum.kNONE_OPTION) {
			    if( returnMap.ContainsKey( pair.Value.sub_option_1)) {
					returnMap[ pair.Value.sub_option_1] += pair.Value.sub_option_1_value;
			    } else {
					returnMap.Add( pair.Value.sub_option_1, pair.Value.sub_option_1_value);
			    }
			}
			if( pair.Value.sub_option_2 != OptionTypeEnum.kNONE_OPTION) {
			    if( returnMap.ContainsKey( pair.Value.sub_option_2)) {
					returnMap[ pair.Value.sub_option_2] += pair.Value.sub_option_2_value;
			    } else {
					returnMap.Add( pair.Value.sub_option_2, pair.Value.sub_option_2_value);
			    }
			}

			if( pair.Value.sub_option_3 != OptionTypeEnum.kNONE_OPTION ) {
			    if( returnMap.ContainsKey( pair.Value.sub_option_3)) {
					returnMap[ pair.Value.sub_option_3] += pair.Value.sub_option_3_value;
			    } else {
					returnMap.Add( pair.Value.sub_option_3, pair.Value.sub_option_3_value);
			    }
			}

			if( pair.Value.sub_option_4 != OptionTypeEnum.kNONE_OPTION ) {
			    if( returnMap.ContainsKey( pair.Value.sub_option_4)) {
					returnMap[ pair.Value.sub_option_4] += pair.Value.sub_option_4_value;
			    } else {
					returnMap.Add( pair.Value.sub_option_4, pair.Value.sub_option_4_value);
				}
			}
		}

		// Callers get null rather than an empty map when no slot contributed any option.
		if (returnMap.Count > 0)
			return returnMap;

		return null;
	}

	/// <summary>
	/// Recomputes the cached totals. Call it after equipment changes, because GetEquipOptionValue
	/// reads only the cache.
	/// </summary>
	public void UpdateEquipItemInfos() {
		if (_heroEquipOptionMap != null) {
			_heroEquipOptionMap.Clear();
			_heroEquipOptionMap = null;
		}

		_heroEquipOptionMap = GetHeroEquipOptionMap ();
	}

	// div, value
	public int[] GetEquipOptionValue( OptionTypeEnum optionType )
	{
		// Stays null when the type is kNONE_OPTION, the cache is missing or lacks the type, or no
		// OptionTableData exists. For example, a cached total of 150 with Divide_1 of 100 returns
		// {100, 150}.
		int[] retValue = null;
		if (optionType != OptionTypeEnum.kNONE_OPTION && _heroEquipOptionMap != null && _heroEquipOptionMap.Count > 0 && _heroEquipOptionMap.ContainsKey (optionType)) {
			OptionTableData optData = OptionTable.GetPropertyFromOptionType ((OptionTypeEnum)optionType);
			if( optData != null) {
				retValue = new int[2];
				retValue[0] = optData.Divide_1;
				retValue[1] = _heroEquipOptionMap[ optionType];
			}
		}

		return retValue;
	}

	/// <summary>
	/// A write-only alias: assigning here runs the skill_enchant_list setter, so incoming maps get
	/// the same slot handling.
	/// </summary>
	public Dictionary< int,int > skill_list {
		set {
			this.skill_enchant_list = value;
		}
	}

	/// <summary>
	/// Maps a skill id to the level value passed as the second argument of the skill-level table
	/// lookups.
	/// </summary>
	private Dictionary<int,int> _skill_list = null;
	public Dictionary< int,int > skill_enchant_list
	{
		// Rebuilds only when the map is null or empty and tableData exists. It then adds both base
		// attacks and each new positive SkillID at 1, and loads their level-0 data. The passive
		// skill is loaded into passiveSkillData but not added to the map. A non-empty map returns
		// without touching the derived fields.
		get {
			if( _skill_list == null || _skill_list.Count == 0) {
				if( this.tableData != null) {
					_skill_list = new Dictionary<int, int>();
					activeSkillList = new List<ActiveSkillLevelData>();
					for( int i=0; i<2; ++i) {
						if( i == 0) {
							_skill_list.Add(this.tableData.BaseAttackID_1, 1);
							baseAttack_1 = ActiveSkillLevelTable.GetPropertySkillData(this.tableData.BaseAttackID_1, 0);
						}else if( i == 1 ) {
							_skill_list.Add(this.tableData.BaseAttackID_2, 1);
							baseAttack_2 = ActiveSkillLevelTable.GetPropertySkillData(this.tableData.BaseAttackID_2, 0);
						}
					}
					for( int i=0; i<this.tableData.SkillCount; ++i) {
						// Skips zero ids and ids already present, such as a skill id equal to a
						// base attack id.
						if( this.tableData.SkillID[i] > 0 && !_skill_list.ContainsKey(this.tableData.SkillID[i])) {
							_skill_list.Add(this.tableData.SkillID[i], 1);
							activeSkillList.Add(ActiveSkillLevelTable.GetPropertySkillData(this.tableData.SkillID[i], 0));
						}
					}
					if( this.tableData.PassiveSkillID > 0) {
						passiveSkillData = PassiveSkillLevelTable.GetPropertySkillData(this.tableData.PassiveSkillID, 0);
					}
				}
			}
			return _skill_list;
		}
		// Both branches dereference tableData, so hero_table_id must be set before this is
		// assigned. Non-null input is re-laid into slots, and ids fitting no slot are dropped from
		// the result.
		set {
			_skill_list = value;
			if( _skill_list != null) {
				// The key 0 is removed from the caller's own dictionary, because _skill_list
				// references the assigned object.
				if(	_skill_list.ContainsKey(0))
					_skill_list.Remove (0);

				Dictionary<int,int> tempSkillList = new Dictionary<int, int>();
				// The slots are two base attacks, one per table skill, then the passive last. With
				// SkillCount 3 the length is 6: indices 0 and 1 are bases, 2 to 4 are skills, and
				// 5 is the passive.
				int[] skill_slot_index = new int[2+this.tableData.SkillCount+1];
				{
					foreach( var pair in _skill_list) {
						// 액티브
						ActiveSkillLevelData skillLevelData = ActiveSkillLevelTable.GetPropertySkillData(pair.Key, pair.Value);
						// An id with active data at its level is matched by SkillGroup against
						// base attack 1, then base attack 2, then each SkillID, with the first
						// skill match taking the slot.
						if( skillLevelData != null) {
							if( this.tableData.BaseAttackID_1 == skillLevelData.SkillGroup) {
								skill_slot_index[0] = pair.Key;
							}else if( this.tableData.BaseAttackID_2 == skillLevelData.SkillGroup) {
								skill_slot_index[1] = pair.Key;
							}else{
								// 스킬
								for( int i=0; i<this.tableData.SkillCount; ++i) {
									if( skillLevelData.SkillGroup == this.tableData.SkillID[i] && i+2 < skill_slot_index.Length) {
										skill_slot_index[i+2] = pair.Key;
										break;
									}
								}
							}
						// 패시브
						}else if( Array.Exists<PassiveSkillLevelData>(Table<PassiveSkillLevelData>.DataList, delegate(PassiveSkillLevelData val) {
							// Ids without active data count only if some PassiveSkillLevelData row
							// has that ID. A later such id overwrites an earlier one in the
							// passive slot.
							return val.ID.Equals( pair.Key);
						})) {
							skill_slot_index[skill_slot_index.Length-1] = pair.Key;
						}
					}
				}

				// 기본
				if( 0 == skill_slot_index[0]) {
					// Slots that no incoming id filled fall back to the table's own ids, here and
					// for the skill and passive slots below.
					skill_slot_index[0] = this.tableData.BaseAttackID_1;
				}
				if( 0 == skill_slot_index[1]) {
					skill_slot_index[1] = this.tableData.BaseAttackID_2;
				}

				//	스킬
				for( int i=0; i<this.tableData.SkillCount; ++i) {
					if( skill_slot_index[i+2] == 0) {
						skill_slot_index[i+2] = this.tableData.SkillID[i];
					}
				}

				// 패시브
				if( skill_slot_index[skill_slot_index.Length-1] == 0) {
					skill_slot_index[skill_slot_index.Length-1] = this.tableData.PassiveSkillID;
				}

				// Rebuilds in slot order. An id from the input keeps its value, a fallback id gets
				// 1, and an id repeated across slots is stored once.
				for( int i=0; i<skill_slot_index.Length; ++i) {
					if( _skill_list.ContainsKey(skill_slot_index[i])) {
						if(!tempSkillList.ContainsKey(skill_slot_index[i])) {
							tempSkillList.Add(skill_slot_index[i], _skill_list[skill_slot_index[i]]);
						}else {
							tempSkillList[skill_slot_index[i]] = _skill_list[skill_slot_index[i]];
						}
					}else if(!tempSkillList.ContainsKey(skill_slot_index[i])) {
						tempSkillList.Add(skill_slot_index[i], 1);
					}
				}

				_skill_list = tempSkillList;

				// Derived fields are recomputed from the rebuilt map. Base-attack groups go to
				// baseAttack_1 or baseAttack_2, other active data to activeSkillList, and ids with
				// no active data are looked up as passive.
				activeSkillList = new List<ActiveSkillLevelData>();
				passiveSkillData = null;
				foreach( var pair in _skill_list) {
					ActiveSkillLevelData skillLevelData = ActiveSkillLevelTable.GetPropertySkillData(pair.Key, pair.Value);
					if( skillLevelData != null) {
						if( this.tableData.BaseAttackID_1 == skillLevelData.SkillGroup) {
							baseAttack_1 = skillLevelData;
						}else if( this.tableData.BaseAttackID_2 == skillLevelData.SkillGroup) {
							baseAttack_2 = skillLevelData;
						}else{
							activeSkillList.Add(skillLevelData);
						}
					}else{
						passiveSkillData = PassiveSkillLevelTable.GetPropertySkillData(pair.Key, pair.Value);
					}

					// Stops at the first successful passive lookup. A null passive result does not
					// end the loop.
					if( passiveSkillData != null)
						break;
				}					

			}else {
				// A null assignment builds defaults from the table: both base attacks, every
				// positive SkillID and a positive passive id, all at level 1.
				_skill_list = new Dictionary<int, int>();
				_skill_list.Add(this.tableData.BaseAttackID_1, 1);
				_skill_list.Add(this.tableData.BaseAttackID_2, 1);
				for( int i=0; i<this.tableData.SkillID.Length; ++i) {
					if( this.tableData.SkillID[i] > 0) {
						_skill_list.Add(this.tableData.SkillID[i], 1);
					}
				}

				if( this.tableData.PassiveSkillID > 0) {
					_skill_list.Add(this.tableData.PassiveSkillID, 1);
				}

				activeSkillList = new List<ActiveSkillLevelData>();
				foreach( var pair in _skill_list) {
					ActiveSkillLevelData skillLevelData = ActiveSkillLevelTable.GetPropertySkillData(pair.Key, pair.Value);
					if( skillLevelData != null) {
						if( this.tableData.BaseAttackID_1 == skillLevelData.SkillGroup) {
							baseAttack_1 = skillLevelData;
						}else if( this.tableData.BaseAttackID_2 == skillLevelData.SkillGroup) {
							baseAttack_2 = skillLevelData;
						}else{
							activeSkillList.Add(skillLevelData);
						}
					}else{
						passiveSkillData = PassiveSkillLevelTable.GetPropertySkillData(pair.Key, pair.Value);
					}
				}
			}

		}
	}

	// 액티브
	public ActiveSkillLevelData baseAttack_1;
	public ActiveSkillLevelData baseAttack_2;
	/// <summary>
	/// Active skills outside the two base-attack groups, replaced with a new list on each skill map
	/// rebuild.
	/// </summary>
	public List<ActiveSkillLevelData> activeSkillList;

	/// <summary>
	/// Set by the skill map rebuilds, and null until a passive lookup succeeds.
	/// </summary>
	public PassiveSkillLevelData passiveSkillData = null;
}
