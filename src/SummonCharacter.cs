/*
 * A summoned character tied to an owner. LoadSummon copies the owner's stats and loads up to two
 * skills with use counts from the summon table. Each frame Update removes the summon when the
 * owner is gone, dead, hidden or out of HP, when the lifetime runs out, or when all uses are
 * spent. Otherwise it follows the owner's bone or owner and casts through CharacterSkillState
 * using the owner's target. LateUpdate starts the boss appearance when an allied summon gets near
 * the boss.
 */
using System;

using UnityEngine;


public class SummonCharacter : Character
{
	public int _summonID;

	public Character _owner;

	private float _lifeTime;

	private bool _ownerFollow;

	private int[] _useSkillCount = new int[2];

	private int[] _skillSlot = new int[2];

	private SummonTableData _data;

	private Vector3 _lastPos;

	private GameObject CloneBone;


	public override void Awake()
	{
		// Set before base.Awake so the id reads -1 until LoadSummon assigns one.
		this._summonID = -1;
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
		base.ChangeState(this._defaultStateType);
	}

	public override float GetAttackPoint(ActiveSkillLevelData skill, int HitCount)
	{
		// Damage is the owner's attack value for the same skill and hit count, not the summon's
		// own.
		float num = this._owner.GetAttackPoint(skill, HitCount);
		return num;
	}

	public override float GetDefencePoint()
	{
		float num = (float)this._defence;
		float num2 = (float)this._enchantRate;
		float buffOptionPoint = this.GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
		float buffOptionPoint2 = this.GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_RATE);
		// The base defence is reduced by 4/180 of itself for each level below 30. For example, 180
		// at level 20 gives 180 − 40 = 140. It is then scaled by enchant and buff rate, and the
		// flat buff is added.
		float num3 = (num - num * 4f / 180f * (float)(30 - (int)this._level)) * (1f + (float)this._enchant * num2 / kMaxAngularSpeed) * (1f + buffOptionPoint2 / kMaxAngularSpeed) + buffOptionPoint;
		return num3;
	}

	public override void UpdateMaxHp()
	{
	}

	public void LoadSummon(Character owner, int summonID, GameObject cloneBone, int skillLevel)
	{
		this._owner = owner;
		this._isSummon = true;
		this.CloneBone = cloneBone;
		this._summonID = summonID;
		this._data = Table<SummonTableData>.GetProperty(this._summonID);
		// Without a table row only the owner, id and bone are set, and no skills are loaded.
		if (this._data == null)
		{
			return;
		}
		this._attack = this._owner._attack;
		this._defence = this._owner._defence;
		this._hp = this._owner._hp;
		this._maxHp = this._owner._maxHp;
		this._enchant = this._owner._enchant;
		this._enchantRate = this._owner._enchantRate;
		this._runSpeed = this._data.MoveSpeed;
		this._dashSpeed = this._runSpeed;
		this._isEnemy = owner._isEnemy;
		this._dashDistance = 0f;
		this._sightDistance = this._data.SightDistance;
		this._lifeTime = this._data.LifeTime;
		this._level = this._owner._level;
		LevelTableData propertyFromLevel = LevelTable.GetPropertyFromLevel((int)this._level);
		this._attackGrade = propertyFromLevel.AttackGrade;
		this._moveActive = this._data.MoveActive;
		this._ownerFollow = this._data.OwnerFollow;
		this._radius = 0.1f;
		this._attributeID = 0;
		this._attributeTableData = Table<AttributeTableData>.GetProperty(this._attributeID);
		this._fxScale = 1f;
		// Each skill with a use count above zero adds one skill entry and one cool time; _skillSlot
		// keeps the skill's slot (use count and skill1/skill2 animation) for each entry.
		this._useSkillCount[(int)ESummonSkill.kESummonSkill1] = this._data.UseSkill1_Count;
		if (this._useSkillCount[(int)ESummonSkill.kESummonSkill1] > 0)
		{
			ActiveSkillLevelData propertySkillData = ActiveSkillLevelTable.GetPropertySkillData(this._data.Skill_1, skillLevel);
			if (propertySkillData != null)
			{
				this._skillProperty.Add(propertySkillData);
				SkillCoolTime skillCoolTime = base.gameObject.AddComponent<SkillCoolTime>();
				// CoolTime_Calcul is in hundredths of a second, so 1500 becomes 15 seconds.
				skillCoolTime.SetCoolTime(propertySkillData.CoolTime_Calcul / 100f);
				this._skillCoolTime.Add(skillCoolTime);
			}
		}
		this._useSkillCount[(int)ESummonSkill.kESummonSkill2] = this._data.UseSkill2_Count;
		if (this._useSkillCount[(int)ESummonSkill.kESummonSkill2] > 0)
		{
			ActiveSkillLevelData propertySkillData2 = ActiveSkillLevelTable.GetPropertySkillData(this._data.Skill_2, skillLevel);
			if (propertySkillData2 != null)
			{
				this._skillProperty.Add(propertySkillData2);
				// Entries and slots can differ. If skill 1 has no uses, skill 2 becomes entry 0
				// and its slot is recorded here, while the slot of entry 0 otherwise stays at its
				// default of 0.
				this._skillSlot[this._skillProperty.Count - 1] = (int)ESummonSkill.kESummonSkill2;
				SkillCoolTime skillCoolTime2 = base.gameObject.AddComponent<SkillCoolTime>();
				skillCoolTime2.SetCoolTime(propertySkillData2.CoolTime_Calcul / 100f);
				this._skillCoolTime.Add(skillCoolTime2);
			}
		}
	}

	private void SummonDestroy()
	{
		if (this.CloneBone != null)
		{
			UnityEngine.Object.Destroy(this.CloneBone);
		}
		CharacterManager.Instance.RemoveCharacter(this);
		base.ChangeState(CharacterStateType.eDead);
	}

	private void Update()
	{
		if (this.IsDead)
		{
			return;
		}
		base.Update();
		if (this._currentState == null)
		{
			return;
		}
		if (this._owner == null)
		{
			this.SummonDestroy();
			return;
		}
		if (this._owner != null)
		{
			// While the boss appearance is playing, a dead or hidden owner does not remove the
			// summon.
			if (this._owner.IsDead || (this._owner._currentState != null && this._owner._currentState.StateType == CharacterStateType.eHide))
			{
				if (QuestManager.Instance != null && (QuestManager.Instance._isBossAppearPlay || (QuestManager.Instance._isBossAppearPlay && QuestManager.Instance._isBossAppearPlaing)))
				{
					return;
				}
				this.SummonDestroy();
				return;
			}
			else if (this._owner._hp.Get() <= 0)
			{
				this.SummonDestroy();
				return;
			}
		}
		// The summon is removed only outside the skill state, so the last cast finishes before it
		// goes.
		if (this._currentState.StateType != CharacterStateType.eSkill)
		{
			if (this._useSkillCount[(int)ESummonSkill.kESummonSkill1] == 0)
			{
				if (this._useSkillCount[(int)ESummonSkill.kESummonSkill2] == 0)
				{
					this.SummonDestroy();
					return;
				}
			}
		}
		// A summon that can move and is over 30 units from its owner is sent back toward it.
		if (this._moveActive && Vector3.Distance(this._owner.transform.localPosition, base.gameObject.transform.localPosition) > 30f)
		{
			base.MoveSet(this._owner.transform.localPosition);
		}
		this._lifeTime -= Time.deltaTime;
		if (this._lifeTime <= 0f || this._owner.IsDead)
		{
			this.SummonDestroy();
			return;
		}
		if (this._ownerFollow)
		{
			if (this._currentState.StateType != CharacterStateType.eSkill)
			{
				if (this._target == null && this._moveActive)
				{
					// The bone to follow is the clone bone if one was given; otherwise it is
					// looked up by the table's bone name under the owner.
					GameObject cloneBone = this.CloneBone;
					if (cloneBone == null)
					{
						cloneBone = SystemUtil.FindChild(this._owner.gameObject.transform, this._data.SummonBoneName);
					}
					if (cloneBone != null)
					{
						// _lastPos holds the summon's own position from the last frame. Within 0.3
						// of the bone while the owner is not moving, it stops; otherwise it walks
						// to the bone.
						float num = Vector3.Distance(this._lastPos, cloneBone.transform.position);
						if (num <= 0.3f && this._owner._currentState.StateType != CharacterStateType.eMove)
						{
							base.MoveStop();
							base.ChangeState(CharacterStateType.eIdle);
						}
						else
						{
							base.MoveToPoint(cloneBone.transform.position);
							base.ChangeState(CharacterStateType.eMove);
						}
						// Near the bone the summon matches the owner's speed; farther away it uses
						// the table speed to catch up.
						if (num <= 1f)
						{
							this.NavAgent.speed = this._owner.NavAgent.speed;
						}
						else
						{
							this.NavAgent.speed = this._data.MoveSpeed;
						}
					}
					this._lastPos = base.transform.position;
				}
				if (this.IsBuffOption(OptionTypeEnum.kSILENCE))
				{
					return;
				}
				for (int i = 0; i < this._skillProperty.Count; i++)
				{
					if (this._currentState.StateType != CharacterStateType.eSkill)
					{
						if (this._useSkillCount[this._skillSlot[i]] > 0)
						{
							// While following, the summon takes the owner's target only if it is
							// alive, is not the owner, and is on the other side.
							if (this._owner._target != null && this._owner._target != this._owner && !this._owner._target.IsDead)
							{
								if (!this._owner._isEnemy && this._owner._target._isEnemy)
								{
									this._target = this._owner._target;
								}
								if (this._owner._isEnemy && !this._owner._target._isEnemy)
								{
									this._target = this._owner._target;
								}
							}
							// Each cast spends one use; the skill animations are named skill1 and
							// skill2 by slot.
							if (this.IsEnabledUseSkill(i) && this._target)
							{
								string skillAniName = string.Format("skill{0}", this._skillSlot[i] + 1);
								base.ChangeState(CharacterStateType.eSkill);
								CharacterSkillState characterSkillState = (CharacterSkillState)this._currentState;
								characterSkillState._skill = this._skillProperty[i];
								characterSkillState.SetSkillAni(skillAniName, i);
								this._useSkillCount[this._skillSlot[i]]--;
							}
						}
					}
				}
			}
		}
		else
		{
			if (this.IsBuffOption(OptionTypeEnum.kSILENCE))
			{
				return;
			}
			for (int j = 0; j < this._skillProperty.Count; j++)
			{
				// Without following, the owner's target is taken whenever its own _isEnemy flag is
				// set.
				if (this._owner._target != null && this._owner._target != this._owner && this._owner._target._isEnemy)
				{
					this._target = this._owner._target;
				}
				if (this._currentState.StateType != CharacterStateType.eSkill)
				{
					if (this._useSkillCount[this._skillSlot[j]] > 0)
					{
						if (this.IsEnabledUseSkill(j) && this._target)
						{
							string skillAniName2 = string.Format("skill{0}", this._skillSlot[j] + 1);
							base.ChangeState(CharacterStateType.eSkill);
							CharacterSkillState characterSkillState2 = (CharacterSkillState)this._currentState;
							characterSkillState2._skill = this._skillProperty[j];
							characterSkillState2.SetSkillAni(skillAniName2, j);
							this._useSkillCount[this._skillSlot[j]]--;
						}
					}
				}
			}
		}
	}

	private void LateUpdate()
	{
		// This applies only in adventure quest and challenge tower. A live non-enemy summon within
		// 15 units of an active boss sets _isBossAppearPlay, which keeps this from firing again.
		if (BattleManager.Instance != null && (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower) && QuestManager.Instance != null && !QuestManager.Instance._isBossAppearPlay && QuestManager.Instance.GetBoss() != null && QuestManager.Instance.GetBoss().gameObject.activeInHierarchy && !this.IsDead && !this._isEnemy && QuestManager.Instance.GetBoss() != null && Vector3.Distance(base.gameObject.transform.localPosition, QuestManager.Instance.GetBoss().gameObject.transform.localPosition) < 15f)
		{
			QuestManager.Instance._isBossAppearPlay = true;
			QuestManager.Instance.SetQuestState(QuestState.kBossAppear);
		}
	}
}
