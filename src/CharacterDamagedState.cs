/*
 * Keeps the character in the damaged state until the damage animation ends, then sends it to
 * attack. In skill-test battles it switches to wait before doing so.
 */
using UnityEngine;

public class CharacterDamagedState : CharacterState
{
	public CharacterDamagedState()
	{
		
	}

	public virtual void Awake()
	{
		base.Awake();
		StateType = CharacterStateType.eDamaged;
	}

	void Update()
	{
		if (!CharacterObj.IsPlayAnimation("damage"))
		{
			if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
			{
				CharacterObj.ChangeState(CharacterStateType.eWait);
			}

			CharacterObj.ChangeState(CharacterStateType.eAttack);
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
