/*
 * Drives one skill cast for a character. A caller sets _skill and calls SetSkillAni, and
 * ChangeState runs Execute, which resets the cast flags. Each frame Update then checks the target,
 * walks into range, and plays the skill animation once. When that animation ends it restores
 * movement settings and returns to idle. In the PvP arena, when the caster is the local player,
 * the cast is also reported to the server, with the chain target list for chain skills.
 * GetChainTarget builds that list, and SetAnimationSpeed scales the clip by the attack-speed
 * options.
 */
using UnityEngine;

using System.Collections.Generic;


public class CharacterSkillState : CharacterState
{
	/// <summary>
	/// Becomes true when the animation starts; it separates the walk-in phase from the
	/// wait-for-animation phase in Update.
	/// </summary>
	private bool _useSkill;

	private int _skillIdx;


	private string _skillAniName = string.Empty;

	public ActiveSkillLevelData _skill;

	/// <summary>
	/// Counts plays since the last Execute, so the cooldown reset and the skill text happen only on
	/// the first play.
	/// </summary>
	private int _playCount;


	private bool _isPvpArena;

	public CharacterSkillState()
	{
	}

	public bool UseSkill
	{
		get
		{
			return this._useSkill;
		}
	}

	public override void Awake()
	{
		base.Awake();
		base.StateType = CharacterStateType.eSkill;
	}


	private void Update()
	{
		if (base.CharacterObj._isCurPlayerCharacter)
		{
			JoyStickManager.Instance.isTargetSearching = false;
		}
		if (this._skill == null)
		{
			return;
		}
		// Target changes are allowed only before the cast starts and while the skill animation is
		// not playing, so a cast in progress keeps its target.
		if (base.CharacterObj._target != null && base.CharacterObj._target.IsDead && !this._useSkill && !base.CharacterObj.IsPlayAnimation(this._skillAniName))
		{
			base.CharacterObj._target = null;
		}
		if (this._skill.skillInfoData.UseTargetEnum == SkillUseTarget.Self && !this._useSkill && base.CharacterObj._target != base.CharacterObj && !base.CharacterObj.IsPlayAnimation(this._skillAniName))
		{
			base.CharacterObj._target = null;
		}
		// With no target, a Self skill casts at once on the caster and returns. Any other skill
		// looks for an attack target within 100 units, and the caster goes idle if none is found.
		if (base.CharacterObj._target == null && !this._useSkill && !base.CharacterObj.IsPlayAnimation(this._skillAniName))
		{
			if (this._skill.skillInfoData.UseTargetEnum == SkillUseTarget.Self)
			{
				base.CharacterObj._target = base.CharacterObj;
				base.CharacterObj.PlayAnimation(this._skillAniName);
				this.SetAnimationSpeed();
				this._useSkill = true;
				if (this._playCount == 0)
				{
					base.CharacterObj._skillCoolTime[this._skillIdx].ResetCoolTime();
					if (base.CharacterObj != null && PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() == base.CharacterObj)
					{
						base.CharacterObj.AddSkillText(this._skill.Name);
					}
				}
				base.CharacterObj.NavMeshAgentStopMove();
				this._playCount++;
				if (PvpArenaManager.Instance._isPvpArenaStart && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null && PlayerManager.Instance.GetPlayCharacter() == base.CharacterObj)
				{
					if (this._skill.skillInfoData.ShapeType != SkillShapeType.kChain)
					{
						PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UseSkill(this._skillIdx, null);
					}
					else
					{
						PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Move();
					}
				}
				return;
			}
			else
			{
				base.CharacterObj._target = CharacterManager.Instance.GetFindAttackTargetDistance(base.CharacterObj, 100f);
				if (!base.CharacterObj._target)
				{
					base.CharacterObj.ChangeState(CharacterStateType.eIdle);
					return;
				}
				if (PvpArenaManager.Instance._isPvpArenaStart && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null && PlayerManager.Instance.GetPlayCharacter() == base.CharacterObj)
				{
					if (this._skill.skillInfoData.ShapeType != SkillShapeType.kChain)
					{
						PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UseSkill(this._skillIdx, null);
					}
					else
					{
						PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Move();
					}
				}
			}
		}
		// An Enemy skill needs a target whose own _isEnemy flag is set and that is not the caster;
		// otherwise a new target is looked up the same way as above.
		if (base.CharacterObj._target != null && this._skill.skillInfoData.UseTargetEnum == SkillUseTarget.Enemy && (base.CharacterObj._target == base.CharacterObj || !base.CharacterObj._target._isEnemy))
		{
			base.CharacterObj._target = CharacterManager.Instance.GetFindAttackTargetDistance(base.CharacterObj, 100f);
			if (!base.CharacterObj._target)
			{
				base.CharacterObj.ChangeState(CharacterStateType.eIdle);
				return;
			}
			if (PvpArenaManager.Instance._isPvpArenaStart && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null && PlayerManager.Instance.GetPlayCharacter() == base.CharacterObj)
			{
				if (this._skill.skillInfoData.ShapeType != SkillShapeType.kChain)
				{
					PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UseSkill(this._skillIdx, null);
				}
				else
				{
					PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Move();
				}
			}
		}
		// After the cast, a lost target only ends the state once the animation has finished.
		// Before the cast, a lost target ends it at once.
		if (this._useSkill)
		{
			if (base.CharacterObj._target == null)
			{
				if (base.CharacterObj.IsPlayAnimation(this._skillAniName))
				{
					return;
				}
				base.CharacterObj.ChangeState(CharacterStateType.eIdle);
				return;
			}
		}
		else if (base.CharacterObj._target == null)
		{
			base.CharacterObj.ChangeState(CharacterStateType.eIdle);
			return;
		}
		// A portal is never cast at. The caster walks to it in the move state instead.
		if (base.CharacterObj._target._isPortal)
		{
			base.CharacterObj.MoveToPoint(base.CharacterObj._target.transform.localPosition);
			base.CharacterObj.ChangeState(CharacterStateType.eMove);
			return;
		}
		if (!this._useSkill)
		{
			// Range is measured edge to edge. For example, a centre distance of 5 with radii 0.5
			// and 1 gives 3.5, so a UseDistance of 4 casts and a UseDistance of 3 keeps walking.
			if (Vector3.Distance(base.CharacterObj.transform.position, base.CharacterObj._target.transform.position) - (float)base.CharacterObj._radius - (float)base.CharacterObj._target._radius <= this._skill.skillInfoData.UseDistance)
			{
				base.CharacterObj.MoveStop();
				if (base.CharacterObj._target)
				{
					base.CharacterObj.transform.LookAt(base.CharacterObj._target.transform.localPosition);
					if (base.CharacterObj._target._isPortal)
					{
						base.CharacterObj.ChangeState(CharacterStateType.eIdle);
						return;
					}
				}
				// Chain targets are fixed at the moment of casting. In the arena only the local
				// player computes them and sends them with the skill message.
				if (this._skill.skillInfoData.ShapeType == SkillShapeType.kChain)
				{
					if (PvpArenaManager.Instance._isPvpArenaStart)
					{
						if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null && PlayerManager.Instance.GetPlayCharacter() == base.CharacterObj)
						{
							base.CharacterObj.ChainTargetList = this.GetChainTarget();
							PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UseSkill(this._skillIdx, base.CharacterObj.ChainTargetList);
						}
					}
					else
					{
						base.CharacterObj.ChainTargetList = this.GetChainTarget();
					}
				}
				base.CharacterObj.PlayAnimation(this._skillAniName);
				this.SetAnimationSpeed();
				this._useSkill = true;
				if (this._playCount == 0)
				{
					base.CharacterObj._skillCoolTime[this._skillIdx].ResetCoolTime();
					if (base.CharacterObj != null && PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() == base.CharacterObj)
					{
						base.CharacterObj.AddSkillText(this._skill.Name);
					}
				}
				base.CharacterObj.NavMeshAgentStopMove();
				this._playCount++;
			}
			else
			{
				base.CharacterObj.MoveToPoint(base.CharacterObj._target.transform.localPosition);
				// For the local, non-enemy player in the listed battle types, pressing the left
				// button while still walking in cancels the skill and returns to idle.
				if (base.CharacterObj == PlayerManager.Instance.GetPlayCharacter() && !this._useSkill && Main.Instance.onLeftButtonDown && !base.CharacterObj._isEnemy && (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid))
				{
					base.CharacterObj.MoveStop();
					base.CharacterObj.SetAvoidance(ObstacleAvoidanceType.HighQualityObstacleAvoidance);
					base.CharacterObj.SetMoveSpeed((float)base.CharacterObj._runSpeed);
					base.CharacterObj.ChangeState(CharacterStateType.eIdle);
					return;
				}
			}
		}
		else if (!base.CharacterObj.IsPlayAnimation(this._skillAniName))
		{
			base.CharacterObj.MoveStop();
			base.CharacterObj.SetAvoidance(ObstacleAvoidanceType.HighQualityObstacleAvoidance);
			base.CharacterObj.SetMoveSpeed((float)base.CharacterObj._runSpeed);
			base.CharacterObj.ChangeState(CharacterStateType.eIdle);
			if (this._skill.skillInfoData.MovingStartType == SkillMovingType.kRush || this._skill.skillInfoData.MovingStartType == SkillMovingType.kRushPeirce)
			{
				base.CharacterObj.EndRush();
			}
			return;
		}
	}

	/// <summary>
	/// Resets HitCount and stores the clip name and the index into the caster's _skillCoolTime
	/// list. Call it together with setting _skill, before Update runs.
	/// </summary>
	public void SetSkillAni(string skillAniName, int skillNumber)
	{
		base.CharacterObj.HitCount = 0;
		this._skillAniName = skillAniName;
		this._skillIdx = skillNumber;
	}

	public void SetSkillAniPvpArena(string skillAniName, int skillNumber)
	{
		this._isPvpArena = true;
		base.CharacterObj.HitCount = 0;
		this._skillAniName = skillAniName;
		this._skillIdx = skillNumber;
	}

	public override void Execute()
	{
		base.Execute();
		if (base.CharacterObj != null)
		{
			this._useSkill = false;
			this._playCount = 0;
		}
	}

	/// <summary>
	/// Returns an empty list unless _skill is a chain skill. Otherwise the current target comes
	/// first, followed by other characters in manager order until the list holds ApplyTargetCount
	/// entries. For example, a count of 3 gives the primary target plus at most two more.
	/// </summary>
	public List<Character> GetChainTarget()
	{
		List<Character> list = new List<Character>();
		if (this._skill != null && this._skill.skillInfoData.ShapeType == SkillShapeType.kChain)
		{
			list.Add(base.CharacterObj._target);
			int i = 1;
			List<Character> characters = CharacterManager.Instance.GetCharacters();
			for (int j = 0; j < characters.Count && this._skill.skillInfoData.ApplyTargetCount > i; j++)
			{
				if (!(characters[j] == null))
				{
					if (!characters[j]._isPortal)
					{
						if (!characters[j].IsDead)
						{
							if (!(characters[j] == base.CharacterObj._target))
							{
								// kAlly keeps characters on the caster's side. Any other
								// ApplyTarget requires an active character, and kEnemy also drops
								// the caster's side.
								if (this._skill.skillInfoData.ApplyTarget == SkillApplyTarget.kAlly)
								{
									if (base.CharacterObj._isEnemy != characters[j]._isEnemy)
									{
										continue;
									}
								}
								else
								{
									if (!characters[j].IsActive())
									{
										continue;
									}
									if (this._skill.skillInfoData.ApplyTarget == SkillApplyTarget.kEnemy && base.CharacterObj._isEnemy == characters[j]._isEnemy)
									{
										continue;
									}
								}
								if (!list.Exists((Character rhs) => rhs == characters[j]))
								{
									// Candidates are measured from the primary target. The reach
									// is the skill Radius plus the caster's radius and the
									// candidate's radius.
									if (Vector3.Distance(base.CharacterObj._target.transform.position, characters[j].transform.position) <= this._skill.skillInfoData.Radius + (float)base.CharacterObj._radius + characters[j]._radius.Get())
									{
										list.Add(characters[j]);
										i++;
									}
								}
							}
						}
					}
				}
			}
		}
		return list;
	}

	private void SetAnimationSpeed()
	{
		// Option points are in units of 1/10000. For example, 1500 from buffs and 1000 from items
		// add 0.25, so the clip plays at 1.25 speed.
		float num = base.CharacterObj.GetBuffOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / 10000f;
		num += base.CharacterObj.GetItemOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / 10000f;
		num += base.CharacterObj.GetCostumeOption(OptionTypeEnum.kATTACK_SPEED_RATE) / 10000f;
		if (base.CharacterObj.leaderSkill != null)
		{
			num += base.CharacterObj.GetLeaderSkillOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / 10000f;
		}
		// The sum is clamped so that the clip speed never drops below 0.5.
		if (num < -0.5f)
		{
			num = -0.5f;
		}
		// The clip is looked up as DataCode, an underscore, and the animation name on the legacy
		// Animation component of this GameObject.
		string text = string.Format("{0}_{1}", base.CharacterObj.DataCode, this._skillAniName);
		base.animation[text].speed = 1f + num;
	}
}
