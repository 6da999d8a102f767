/*
 * On entry it stops the character and plays "damage", unless a damage or stun animation is already
 * running, so a stun is not cut short.
 */
using UnityEngine;

public class CharacterKnockBackState : CharacterState
{
	public CharacterKnockBackState()
	{
		
	}
	
	public virtual void Awake()
	{
		base.Awake();
		
		StateType = CharacterStateType.eKnockBack;
	}

	void Update()
	{

	}

	public override void Execute()
	{
		base.Execute();

		if (CharacterObj != null)
		{
			CharacterObj.MoveStop();
			
			if (!CharacterObj.IsPlayAnimation("damage") && !CharacterObj.IsPlayAnimation("stun"))
			{
				CharacterObj.PlayAnimation("damage");
			}
		}
	}
}
