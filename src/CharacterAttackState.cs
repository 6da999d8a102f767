/*
 * Runs a character's attack loop each frame. It returns to idle when the target is missing, is
 * itself, is hidden, is dead, is a portal, or is on the same side outside the PvP arena. When the
 * target is out of reach it walks toward it, and when the target is in reach with no attack
 * animation playing it starts ResetAttack. ResetAttack may wait the attack delay, then rolls one
 * of two attack animations and plays it. While _attackDelayCoroutine is non-null, Update does
 * nothing; StateStop and Awake clear it.
 */
using UnityEngine;
using System.Collections;

public class CharacterAttackState : CharacterState
{
	/// <summary>
	/// Index of the chosen base attack: 0 goes with "attack1" and 1 with "attack2".
	/// ResetAttackAnimation keeps it in step with _curAanimationStr.
	/// </summary>
	int _curAttackIdx = 0;
	Coroutine _attackDelayCoroutine = null;
	string _curAanimationStr = "attack1";
	/// <summary>
	/// When true, the next ResetAttack plays the swing at once, without the idle pause and attack
	/// delay. It is set in Awake and each time the character starts walking toward its target, so
	/// the first hit after arriving is immediate.
	/// </summary>
	bool _isFirstAttack = false;

	public bool IsFirstAttack { get { return _isFirstAttack; } }
	public string CurAnimationStr { get { return _curAanimationStr; } }
	/// <summary>
	/// Set by Execute, and cleared when the character walks toward its target or ResetAttack fires.
	/// For the player's character, a true value keeps a joystick drag from cancelling the attack.
	/// </summary>
	public bool UseAttack { get; set; }

	public int GetCurrectBaseAttackIdx()
	{
		return _curAttackIdx;
	}

	/// <summary>
	/// Also zeroes HitCount, so each new swing starts its hit count from nothing.
	/// </summary>
	void ResetAttackAnimation()
	{
		if (CharacterObj != null)
		{
			CharacterObj.HitCount = 0;

			_curAttackIdx = 0;

			// Random.Range with ints excludes the upper bound, so the roll is 0..9999 and
			// _baseAttackRate reads as a rate out of 10000. For example, 7000 gives "attack1"
			// about 70% of the time and "attack2" the rest.
			if (Random.Range(0, 10000) < CharacterObj._baseAttackRate)
			{
				_curAanimationStr = "attack1";
				_curAttackIdx = 0;
			}
			else
			{
				_curAanimationStr = "attack2";
				_curAttackIdx = 1;
			}
		}
	}

	public virtual void Awake()
	{
		base.Awake();

		StateType = CharacterStateType.eAttack;
		if (_attackDelayCoroutine != null)
			StopCoroutine(_attackDelayCoroutine);

		_attackDelayCoroutine = null;
		_isFirstAttack = true;
	}

	public override void Execute()
	{
		base.Execute();		

		UseAttack = true;
	}

	public override void StateStop()
	{
		if (_attackDelayCoroutine != null)
			StopCoroutine(_attackDelayCoroutine);

		_attackDelayCoroutine = null;

		base.StateStop ();
	}

	float updateTime = 0f;

	void Update()
	{

		// Enemies only think when more than 0.1 s has built up; at 60 fps that is about every
		// seventh frame. Other characters run every frame.
		if (CharacterObj && CharacterObj._isEnemy)
		{
			updateTime += Time.deltaTime;

			if (updateTime > 0.1f)
			{
				updateTime = 0f;
			}
			else
				return;
		}

		if (CharacterObj == null)
			return;

		// A pending delay coroutine owns the next swing, so all checks wait until it clears the
		// handle.
		if (_attackDelayCoroutine != null) return;

		if (CharacterObj._isCurPlayerCharacter)
		{
			JoyStickManager.Instance.isTargetSearching = false;

			// The player can break off by dragging the joystick, but not right after entering the
			// state (UseAttack), and not during the swing or a dash.
			if (!UseAttack && JoyStickManager.Instance._joyStick.onDrag && !CharacterObj.IsPlayAnimation(_curAanimationStr) && !CharacterObj.IsPlayAnimation("dash"))
			{
				CharacterObj._target = null;
				CharacterObj.ChangeState(CharacterStateType.eIdle);

				_attackDelayCoroutine = null;

				return;
			}
		}

		if (CharacterObj._target == null || CharacterObj._target == CharacterObj)
		{
			CharacterObj._target = null;
			// With no valid target, a swing already underway is allowed to finish before the
			// switch to idle.
			if (!CharacterObj.IsPlayAnimation(_curAanimationStr))
			{
				CharacterObj.ChangeState(CharacterStateType.eIdle);
			}

			return;
		}

		if (CharacterObj._target.IsHide())
		{
			CharacterObj._target = null;
			CharacterObj.ChangeState(CharacterStateType.eIdle);
			return;
		}

		// Same-side targets are only allowed in the PvP arena, where both teams can share the
		// _isEnemy value.
		if (CharacterObj._target._isEnemy == CharacterObj._isEnemy && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpArena)
		{
			CharacterObj._target = null;
			CharacterObj.ChangeState(CharacterStateType.eIdle);
			return;
		}

		// An enemy playing its damage reaction does not act until the reaction ends.
		if (CharacterObj._isEnemy && CharacterObj.IsPlayAnimation("damage"))
		{
			return;
		}

		if (CharacterObj.IsPlayAnimation(_curAanimationStr))
		{
			return;
		}
		else if (!CharacterObj.HasPath())
		{
			// Reach is measured surface to surface: center distance minus both radii, compared
			// with NavStopDistance + _attackRange. Example: distance 5 with radii 1 and 1.5 gives
			// a gap of 2.5; a stop distance of 0.5 plus a range of 2 is 2.5, so the target counts
			// as in reach.
			if (CharacterObj._target != null && Vector3.Distance(CharacterObj.transform.position, CharacterObj._target.transform.position) - CharacterObj._radius - CharacterObj._target._radius <= CharacterObj.NavStopDistance + CharacterObj._attackRange)
			{

				if (CharacterObj._target != null)
				{
					CharacterObj.transform.LookAt(CharacterObj._target.transform.localPosition);
				}

				// Portals can be approached but never attacked.
				if (CharacterObj._target._isPortal)
				{
					CharacterObj.ChangeState(CharacterStateType.eIdle);
					return;
				}

				if (!CharacterObj.IsPlayAnimation(_curAanimationStr))
				{
					if (CharacterObj._target.IsDead)
					{
						CharacterObj._target = null;
						CharacterObj.ChangeState(CharacterStateType.eIdle);
						return;
					}


					// add attack delay
					if (_attackDelayCoroutine != null)
						StopCoroutine(_attackDelayCoroutine);

					_attackDelayCoroutine = StartCoroutine("ResetAttack");
				}

				// Reached even while a swing is playing, so the character stays planted while in
				// range.
				CharacterObj.MoveStop();
			}
			else if (CharacterObj._target != null && !CharacterObj.HasPath() && !CharacterObj.IsPlayAnimation(_curAanimationStr))
			{
				// Out of reach with no path: path to the target's position and re-arm the
				// immediate first swing.
				CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
				_isFirstAttack = true;
				UseAttack = false;
			}
		}
		else if (CharacterObj._target != null && !CharacterObj._target._isPortal && (Vector3.Distance(CharacterObj.transform.position, CharacterObj._target.transform.position) - CharacterObj._radius - CharacterObj._target._radius <= CharacterObj.NavStopDistance + CharacterObj._attackRange))
		{
			if (CharacterObj._target._isPortal)
			{
				CharacterObj.ChangeState(CharacterStateType.eIdle);
				return;
			}

			// The character is following a path but the target is already in reach, so it stops
			// short and attacks.
			CharacterObj.MoveStop();
			if (!CharacterObj.IsPlayAnimation(_curAanimationStr))
			{
				if (CharacterObj._target.IsDead)
				{
					CharacterObj._target = null;
					CharacterObj.ChangeState(CharacterStateType.eIdle);
					return;
				}


				// add attack delay
				if (_attackDelayCoroutine != null)
					StopCoroutine(_attackDelayCoroutine);

				_attackDelayCoroutine = StartCoroutine("ResetAttack");
			}
		}
		else if (!CharacterObj.IsPlayAnimation(_curAanimationStr) && CharacterObj._target != null)
		{
			// Out of reach while moving: the destination is re-set on each pass so the character
			// tracks a moving target.
			CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
			_isFirstAttack = true;
			UseAttack = false;
		}
	}

	/// <summary>
	/// The first swing plays at once. Later swings show idle and wait _attackDelay seconds. Reach
	/// is tested again after the wait because the target may have moved or vanished. The handle is
	/// cleared at the end whether or not a swing played.
	/// </summary>
	IEnumerator ResetAttack()
	{
		if (_isFirstAttack)
		{
			_isFirstAttack = false;
		}
		else
		{
			CharacterObj.PlayAnimation("idle");
			yield return new WaitForSeconds(CharacterObj._attackDelay);
		}

		if (CharacterObj._target)
		{
			if (CharacterObj._target != null && !CharacterObj._target._isPortal && (Vector3.Distance(CharacterObj.transform.position, CharacterObj._target.transform.position) - CharacterObj._radius - CharacterObj._target._radius <= CharacterObj.NavStopDistance + CharacterObj._attackRange || CharacterObj._target != null && Vector3.Distance(CharacterObj.transform.position, CharacterObj._target.transform.position) - CharacterObj._radius - CharacterObj._target._radius <= CharacterObj.NavStopDistance + CharacterObj._attackRange))
			{
				if (UseAttack)
				{
					UseAttack = false;
				}

				// A fresh roll each swing means attack1 and attack2 can alternate unpredictably.
				ResetAttackAnimation();

				CharacterObj.gameObject.transform.LookAt(CharacterObj._target.transform.localPosition);
				CharacterObj.PlayAnimation(_curAanimationStr);
				CharacterObj.NavMeshAgentStopMove();
			}
		}

		// Clearing the handle releases Update's lock so the next swing can be scheduled.
		_attackDelayCoroutine = null;
	}

	/// <summary>
	/// In adventure quests and the challenge tower, a quest pause moves the character to the wait
	/// state.
	/// </summary>
	void LateUpdate()
	{
		if (BattleManager.Instance)
		{
			if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest
					|| BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
			{
				if (QuestManager.Instance.IsPause && CharacterObj != null)
				{
					CharacterObj.ChangeState(CharacterStateType.eWait);
				}
			}
		}
	}


}
