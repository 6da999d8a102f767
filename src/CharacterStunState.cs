/*
 * Holds a character stunned for a set time. SetStunDurationTime stores the duration and attaches a
 * stun effect, and Execute stops movement. Each frame Update counts down, loops the stun
 * animation, and leaves for dead, wait or attack. The effect object is destroyed on every exit and
 * whenever the component is disabled.
 */
using System;
using UnityEngine;

public class CharacterStunState : CharacterState
{
	private float _duration;
	private GameObject effectObj;

	public CharacterStunState()
	{
	}

	public virtual void Awake()
	{
		base.Awake();
		base.StateType = CharacterStateType.eStun;
	}

	private void Update()
	{
		// Death is checked before the timer, so a character whose HP reaches zero while stunned
		// goes to the dead state rather than attack.
		this._duration -= Time.deltaTime;
		if (base.CharacterObj != null && base.CharacterObj._hp <= 0)
		{
			base.CharacterObj.ChangeState(CharacterStateType.eDead);
			if (effectObj != null)
			{
				UnityEngine.Object.Destroy(effectObj);
			}
			return;
		}
		if (this._duration <= 0f)
		{
			// In the skill-test battle type the character returns to wait instead of attack, and
			// its move speed stays at zero.
			if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
			{
				base.CharacterObj.ChangeState(CharacterStateType.eWait);
				if (effectObj != null)
				{
					UnityEngine.Object.Destroy(effectObj);
				}
				return;
			}
			base.CharacterObj.ChangeState(CharacterStateType.eAttack);
			base.CharacterObj.SetMoveSpeed((float)base.CharacterObj._runSpeed);
			if (effectObj != null)
			{
				UnityEngine.Object.Destroy(effectObj);
			}
			return;
		}
		else if (!base.CharacterObj.IsPlayAnimation("stun"))
		{
			base.CharacterObj.PlayAnimation("stun");
		}
	}

	public override void Execute()
	{
		base.Execute();
		if (base.CharacterObj != null)
		{
			base.CharacterObj.MoveStop();
			base.CharacterObj.SetMoveSpeed(0f);
		}
	}

	public void SetStunDurationTime(float time, EffectID effectID)
	{
		// The incoming time is in hundredths of a second. For example, 250 becomes 2.5 seconds,
		// and 75 (2.5 × 30) is passed to the effect.
		time /= 100f;
		this._duration = time;
		if (effectObj != null)
		{
			UnityEngine.Object.Destroy(effectObj);
		}
		effectObj = base.CharacterObj.CharacterAddEffectOnTime(effectID, true, (int)(time * 30f));
	}

	private void OnDisable()
	{
        if (effectObj != null)
        {
            UnityEngine.Object.Destroy(effectObj);
        }
	}
}
