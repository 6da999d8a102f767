using UnityEngine;

/// <summary>
/// Stays put until the "damage" animation ends, then returns to Attack.
/// </summary>
public class CharacterDamagedState : CharacterState
{
	public CharacterDamagedState()
	{
		
	}

	public virtual void Awake()
	{
		base.Awake();
		StateType = Define.CharacterStateType.eDamaged;
	}

	void Update()
	{
		if (!CharacterObj.IsPlayAnimation("damage"))
		{
			// In skill test mode Wait is set first, but the Attack change below it still runs
			// afterward.
			if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == Define.BattleTypeEnum.kSkillTest)
			{
				CharacterObj.ChangeState(Define.CharacterStateType.eWait);
			}

			CharacterObj.ChangeState(Define.CharacterStateType.eAttack);
		}
	}

	public override void Execute()
	{
		base.Execute();

		if (CharacterObj != null)
		{
		}
	}
}
