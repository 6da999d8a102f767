/*
 * Builds an enemy from a monster table row and drives its skill use. LoadMonster copies the row's
 * stats, converting values stored in hundredths. It then picks the attribute, sets the boss,
 * town-object or monster flag, and calls SetSkill to fetch the base-attack, active and passive
 * skills and attach a SkillCoolTime to each active skill. Each Update runs BossSkillAI for a boss
 * in a boss raid and SkillAI otherwise; both share one timestamp that limits them to a pass every
 * 0.2 real seconds.
 */
using UnityEngine;

public class MonsterCharacter : Character {
	const float kSkillAIUpdateTime = 0.2f;
	public int _monsterTableID = 0;
	public MONSTER_TYPE _monsterType;
	MonsterTableData _data;	
	public AppearTypeEnum AppearType;			
	public int[]     AppearNote;			
	public int       AppearDelay;		

	float _lastSkillAIUpdateTime;
	/// <summary>
	/// Remaining uses per active skill, seeded from MobBeginSkillNo; -1 means unlimited and 0 means
	/// used up.
	/// </summary>
	int[] _skillUseCount = new int[5];
	
	#region Properties
	public MonsterTableData Data {
		get { return _data; }
	}
	#endregion

	#region Functions
	public override void Awake()
	{
		_monsterTableID = -1;
		_groupID = -1;
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	public override float GetAttackPoint(ActiveSkillLevelData skill, int HitCount)
	{
		float attackPoint = _attack;
		// Flat bonuses come from the skill option for this hit plus GetBuffOptionPoint; rate
		// bonuses are divided by kMaxAngularSpeed in the formula below.
		float skillPlus = skill == null ? 0 : skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_PLUS, HitCount);
		skillPlus += GetBuffOptionPoint(OptionTypeEnum.kATTACK_PLUS);
		
		float skillRate = skill == null ? 0 : skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_RATE, HitCount);

		// 보스레이드 광폭화
		if(_isBoss)
			skillRate += GetBuffOptionPoint(OptionTypeEnum.kATTACK_RATE) * BossRaidManager.Instance._bossCrazyCount;
		else
			skillRate += GetBuffOptionPoint(OptionTypeEnum.kATTACK_RATE);
		
		float finalPoint = attackPoint * (1f + (skillRate / kMaxAngularSpeed)) + skillPlus;

		return finalPoint;
	}

	public override float GetDefencePoint()
	{
		float defencePoint = _defence;
		float skillPlus = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
		float skillRate = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_RATE);
		
		float finalPoint = _defence * (1f + (skillRate / kMaxAngularSpeed)) + skillPlus;
		
		return finalPoint;
	}

	public override void UpdateMaxHp()
	{
		// Starts from the table HP rather than the current maximum, so repeated calls do not
		// compound buff bonuses.
		float myHP = (float)_data.HP;
		float skillPlus = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_PLUS);
		float skillRate = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_RATE);
		_maxHp = (SecureInt)(myHP * (1f + skillRate / kMaxAngularSpeed) + skillPlus);
	}

	void PreLoadEffectSound()
	{
		if(_data.EffectList != null)
		{		
			for(int i = 0; i < _data.EffectList.Length; i++)
			{
				// Names are parsed case-insensitively into EffectID; Enum.Parse throws on a name
				// with no matching member.
				EffectID id = (EffectID)System.Enum.Parse(typeof(EffectID),_data.EffectList[i], true );
				EffectInfo info = EffectInfoTable.GetPropertyFromEffectID(id);
				if(info != null)
					ResourceManager.Instance.RetrieveObject<GameObject>(info.PrefabPath);
			}
		}
		
		if(_data.SoundList != null)
		{		
			for(int i = 0; i < _data.SoundList.Length; i++)
			{
				// 미리 불러오기
				ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Sounds/"+_data.SoundList[i]);
			}
		}
	}

	public void LoadMonster(int monsterTableID)
	{
		_isEnemy = true;
		_monsterTableID = monsterTableID;
		tableID = _monsterTableID;
		_data = MonsterTable.GetProperty(_monsterTableID);
		if(_data != null)
		{	
			_attack = _data.Attack;
			_defence = _data.Defense;
			_hp = _data.HP;
			_maxHp = _data.HP;
			// Speeds are stored in hundredths, e.g. a RunSpeed of 250 becomes 2.5.
			_runSpeed = (float)_data.RunSpeed / 100f;
			_dashSpeed = (float)_data.DashSpeed / 100f;
			_isEnemy = true;
			_monsterType = (MONSTER_TYPE)_data.MonsterType;
			_baseAttackRate = _data.BaseAttackRate;
			_dashDistance = _data.DashSpace;
			_level = _data.Level;

			// 공격력 그라코 파싱
			LevelTableData levelData = LevelTable.GetPropertyFromLevel(_level);
			_attackGrade = (float)levelData.AttackGrade;

			_sightDistance = _data.SightDistance;
			// The speed is truncated before the check, so a RunSpeed below 100 leaves the monster
			// unable to move.
			_moveActive = (int)_runSpeed > 0 ? true : false;
			_randomDamageRate = _data.RandomDamageRate;
			_baseCriticalDamage = _data.CriticalDamage;
			_baseCriticalRate = _data.CriticalRate;
			_radius = (float)_data.ColliderSize / 100f;
			_damageSound = _data.DamageSound;
			_fxScale = (float)_data.FxScale / kMaxAngularSpeed;

			_attackDelay = (float)_data.AttackDelay / 100f;
			
			// Attribute 99999 in plunder mission mode takes the mission target's attribute; if the
			// mission UI or its data is missing, _attributeID keeps its previous value.
			if(_data.AttributeID == 99999 && TownBattleManager.Instance != null && TownBattleManager.Instance.isPlunderMissionMode)
			{
				if(CastleMissionUI.Instance != null && CastleMissionUI.Instance.MissionTargetData != null)
					_attributeID = CastleMissionUI.Instance.MissionTargetData.AttributeID;
			}
			else
			{
				_attributeID = _data.AttributeID;
			}
			_attributeTableData = AttributeTable.GetProperty(_attributeID);
			
			if(_data.MonsterType == (int)MONSTER_TYPE.kBoss)
			{
				_isBoss = true;
			}
			else if(_data.MonsterType == (int)MONSTER_TYPE.kTownObject)
			{
				_isTownObject = true;
			}
			else
			{
				_isMonster = true;
			}
			
			SetSkill();

			if(BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
			{
				// Skill-test battles give monsters a fixed large HP pool regardless of the table.
				_maxHp = 1000000;
				_hp = 1000000;
			}
		}

		if(_data != null)
			PreLoadEffectSound();
	}

	void SetSkill()
	{
		// Both base attack IDs are looked up at level 0, and the first one, when found, sets the
		// attack range.
		for(int i = 0; i < 2;i++)
		{
			// 기본 공격 스킬 속성 할당
			_baseAttackSkillProproperty[i] = ActiveSkillLevelTable.GetPropertySkillData(_data.BaseAttackID[i],0);
		}
		if(_baseAttackSkillProproperty[0] != null)
			_attackRange = _baseAttackSkillProproperty[0].skillInfoData.UseDistance;
		
		if(_data.SkillCount > 0)
		{
			for(int i = 0; i < _data.SkillCount;i++)
			{
				ActiveSkillLevelData skillProperty = ActiveSkillLevelTable.GetPropertySkillData(_data.SkillID[i],0);
				if(skillProperty != null)
				{
					_skillProperty.Add(skillProperty);
					
					_skillUseCount[i] = skillProperty.skillInfoData.MobBeginSkillNo;
					
					// 쿨타임 컴포넌트 부착
					SkillCoolTime coolTime = gameObject.AddComponent<SkillCoolTime>();
					// Table cooldowns are hundredths of a second, so 500 gives a 5 second
					// cooldown.
					coolTime.SetCoolTime(skillProperty.CoolTime_Calcul / 100f);
					_skillCoolTime.Add(coolTime);
				}
			}
		}
		
		if(_data.PassiveSkillID > 0)
		{
			_passiveSkill = PassiveSkillLevelTable.GetPropertySkillData(_data.PassiveSkillID, 0);
		}
	}

	void MonsterUseSkill(int i)
	{
		// Skill tests and silence both block casting. Otherwise the monster switches to the skill
		// state, which is cast to CharacterSkillState to receive the skill and its animation name.
		if(BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
			return;
		
		if(IsBuffOption(OptionTypeEnum.kSILENCE) == true)
			return;
		
		ActiveSkillLevelData _skill = _skillProperty[i];
		
		string sname = string.Format("skill{0}", _skill.skillInfoData.AnimationNumber);
		
		ChangeState(CharacterStateType.eSkill);
		CharacterSkillState state = (CharacterSkillState)_currentState;
		state._skill = _skillProperty[i];
		state.SetSkillAni(sname, i);
		
		// 스킬 사용 횟수 차감
		if(_skillUseCount[i] > 0)
			_skillUseCount[i]--;
	}

	void SkillAI()
	{
		// Runs at most once per kSkillAIUpdateTime of real time; the timestamp is shared with
		// BossSkillAI.
		if(Time.realtimeSinceStartup - _lastSkillAIUpdateTime > kSkillAIUpdateTime)
		{
			_lastSkillAIUpdateTime = Time.realtimeSinceStartup;
			for(int i = 0; i < _skillProperty.Count; i++)
			{
				if(_skillUseCount[i] > 0 || _skillUseCount[i] == -1)
				{
					if(IsEnabledUseSkill(i) == true)
					{
						ActiveSkillLevelData _skill = _skillProperty[i];
						if(_skill.skillInfoData.MobBeginSkillType == MobBeginSkillTypeEnum.kActiveRate)
						{
							if(_target == null)	continue;
							
							// Random.Range with integers excludes the upper bound, giving 1 to
							// 9999, so a note of 2500 fires on roughly a quarter of passes.
							if(Random.Range(1,10000) <= _skill.skillInfoData.MobBeginSkillNote)
							{
								MonsterUseSkill(i);
							}
						}
						else if(_skill.skillInfoData.MobBeginSkillType == MobBeginSkillTypeEnum.kAttackDistanceOut)
						{
							if(_target == null)	continue;
							
							float distance = Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
							// Distance notes are hundredths of a unit, e.g. 300 triggers at 3.0 or
							// more; the In case below uses the same scale with the opposite test.
							if(distance >= (float)_skill.skillInfoData.MobBeginSkillNote/100f)
							{
								MonsterUseSkill(i);
							}
						}
						else if(_skill.skillInfoData.MobBeginSkillType == MobBeginSkillTypeEnum.kAttackDistanceIn)
						{
							if(_target == null)	continue;
							
							float distance = Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
							if(distance <= (float)_skill.skillInfoData.MobBeginSkillNote/100f)
							{
								MonsterUseSkill(i);
							}
						}
						else if(_skill.skillInfoData.MobBeginSkillType == MobBeginSkillTypeEnum.kAgroTime)
						{
							if(_target == null)	continue;
							
							// The note is hundredths of a second since aggro began.
							if(Time.realtimeSinceStartup - _agroStartTime >= (float)_skill.skillInfoData.MobBeginSkillNote/100f)
							{
								MonsterUseSkill(i);
							}
						}
						else if(_skill.skillInfoData.MobBeginSkillType == MobBeginSkillTypeEnum.kHitPoint)
						{
							// Fires while the HP fraction is below the note divided by
							// kMaxAngularSpeed.
							if((float)_hp/(float)_maxHp < (float)_skill.skillInfoData.MobBeginSkillNote/kMaxAngularSpeed)
							{
								MonsterUseSkill(i);
							}
						}
						else if(_skill.skillInfoData.MobBeginSkillType == MobBeginSkillTypeEnum.kCheckTeamDebuff)
						{
							if(IsBuffKind(SkillOptionKind.kDeBuff) == true)
							{
								MonsterUseSkill(i);
							}
						}
					}
				}
			}
		}
	}

	public void BossSkillAI()
	{
		if(Time.realtimeSinceStartup - _lastSkillAIUpdateTime > kSkillAIUpdateTime)
		{
			_lastSkillAIUpdateTime = Time.realtimeSinceStartup;

			// Outside rage time, skills are held back while the rage timer is at 3 seconds or
			// less.
			if(BossRaidbattleUI.Instance._isCrazyTime == false && BossRaidbattleUI.Instance._crazyTimer <= 3f)
				return;

			if(BossRaidManager.Instance._isBossRaidStart == false)
				return;

			for(int i = 0; i < _skillProperty.Count; i++)
			{				
				if(IsEnabledUseSkill(i) == true)
				{
					// 0번이면 광폭화 주기 타임
					if(i == 0)
					{
						// Skill 0 is cast only when rage time is flagged. Casting clears that
						// flag, restarts the timer from _bossCrazyTime and sets the breath flag
						// that unlocks skill 1.
						if(BossRaidbattleUI.Instance._isCrazyTime == true)
						{
							BossRaidbattleUI.Instance._isCrazyTime = false;
							BossRaidbattleUI.Instance._crazyTimer = BossRaidManager.Instance._bossCrazyTime;
							MonsterUseSkill(i);
							BossRaidbattleUI.Instance._isBrathTime = true;
							BossRaidManager.Instance.IsCrazyCastingMode();
							BossRaidbattleUI.Instance.SetBossSkill(_skillProperty[i].Name);
						}
					}
					// 1번 기 모으기
					else if(i == 1)
					{
						if(BossRaidManager.Instance._isCrazyMode == true)	continue;

						// Skill 1 consumes the breath flag, so it fires once after each skill 0
						// cast unless crazy mode is on.
						if(BossRaidbattleUI.Instance._isBrathTime == true)
						{
							BossRaidbattleUI.Instance._isBrathTime = false;
							MonsterUseSkill(i);
							BossRaidbattleUI.Instance.SetBossSkill(_skillProperty[i].Name);
						}
					}
					// 그 다음턴 확률 스킬 쓰기 시작
					else
					{
						if(BossRaidManager.Instance._isCrazyMode == true)	continue;
						
						// Skill i unlocks after i-1 rage cycles, e.g. skill 2 needs a count of at
						// least 1 and skill 3 at least 2.
						if(BossRaidManager.Instance._bossCrazyCount > (i-2))
						{
							MonsterUseSkill(i);
							BossRaidbattleUI.Instance.SetBossSkill(_skillProperty[i].Name);
						}
					}
				}
			}
		}
	}

	public override void Update()
	{
		base.Update();

		// An unset state evaluates false here, so skill AI is skipped until a state exists.
		if(_currentState == false)	return;		//	초기화가 제대로 안된 경우 문제 발생으로 에러 로그 발생하여 끊어줌		

		if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid && _isBoss == true)
		{
			BossSkillAI();
		}
		else
		{
			SkillAI();
		}
	}
	#endregion
}
