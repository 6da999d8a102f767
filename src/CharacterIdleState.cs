/*
 * Decides what a character does next. Enemies think every 0.1 s and portals do nothing; a
 * character with no sight range does nothing either. In PvP any target sends the character to
 * attack, with the local player reporting the change; without a target it idles. Elsewhere, a
 * character without a target asks CharacterManager for one and attacks it, or only walks to it
 * when it is a portal. Execute also creates a missing HP bar, and in PvP reports idle for the
 * player and drops a dead target.
 */
using UnityEngine;

public class CharacterIdleState : CharacterState
{
	public CharacterIdleState()
	{
		
	}

	public override void Awake()
	{
		base.Awake();
		StateType = CharacterStateType.eIdle;
	}

	float updateTime = 0f;

	void Update()
	{
		if (CharacterObj && CharacterObj._isEnemy)
		{
			if (CharacterObj._isPortal)
				return;

			updateTime += Time.deltaTime;
			
			if (updateTime > 0.1f)
			{
				updateTime = 0f;
			}
			else
				return;
		}

		// A sight distance of zero or less turns off target search and attacking altogether.
		if (CharacterObj && CharacterObj._sightDistance <= 0)
		{
			return;
		}

		if (CharacterObj._pvpMode)
		{
			if (CharacterObj._target != null)
			{
				CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
				CharacterObj.ChangeState(CharacterStateType.eAttack);


				if (CharacterObj._pvpUID == PvpArenaManager.Instance._pvpArenaReady.user_uid)
					PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_ChangeTarget();
			}
			else if (!CharacterObj.HasPath() && !CharacterObj.IsPlayAnimation("idle"))
				CharacterObj.PlayAnimation("idle");

			return;
		}

		if (CharacterObj._target == null)
		{
			// While the player steers with the joystick, no target is picked automatically.
			if (CharacterObj._isCurPlayerCharacter && JoyStickManager.Instance._joyStick.onDrag)
				return;
			
			Character newtarget = CharacterManager.Instance.GetFindAttackTarget(CharacterObj);

			// In skill tests the search result is discarded, so characters never auto-target.
			if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
			{
				newtarget = null;
			}

			if (newtarget != null)
			{
				CharacterObj._target = newtarget;
				if (newtarget._isPortal == false)
				{
					CharacterObj.ChangeState(CharacterStateType.eAttack);
					if (!CharacterObj._isEnemy)
					{
						if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
						{
							if (PlayerManager.Instance.GetPlayCharacter() == CharacterObj)
							{
								// The targeting marker is only shown on targets picked by the
								// player's own character.
								newtarget.CharacterAddEffectOnTop(EffectID.kTargeting, true);
							}
						}
					}
				}
				else if (CharacterObj != null && CharacterObj._target != null)
				{
					CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
				}
			}
			else if (!CharacterObj.IsPlayAnimation("idle"))
			{
				CharacterObj.PlayAnimation("idle");
			}
		}
		else
		{
			// In skill tests a character keeps its target but stays idle.
			if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
			{
				if (!CharacterObj.IsPlayAnimation("idle"))
				{
					CharacterObj.PlayAnimation("idle");
				}
				return;
			}

			// Movement is started here, and the attack state then decides whether the target is
			// already in reach.
			CharacterObj.MoveToPoint(CharacterObj._target.transform.localPosition);
			CharacterObj.ChangeState(CharacterStateType.eAttack);
		}



	}

	public override void Execute()
	{
		base.Execute();
		
		if (CharacterObj != null && !CharacterObj.IsPlayAnimation("idle") && !CharacterObj.HasPath())
		{
			CharacterObj.PlayAnimation("idle");
		}

		if (CharacterObj._barUI == null)
		{
			CharacterObj.CreateHpBar();
		}

		// PVP 중 죽었거나 챔피언 대상이 죽었을 때 체크
		if (BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
		{
			if (CharacterObj != null && PlayerManager.Instance != null && CharacterObj == PlayerManager.Instance.GetPlayCharacter())
			{
				PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_ChangeIdle();
			}
		
			if (CharacterObj != null && CharacterObj._target != null && CharacterObj._target.IsDead)
			{
				CharacterObj._target = null;
			}
		}
	}
}
