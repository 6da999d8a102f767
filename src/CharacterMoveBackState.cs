/*
 * While a path is followed, agent rotation stays off so the character keeps its facing. Once the
 * path ends, FixedUpdate turns rotation back on and switches to idle.
 */
using UnityEngine;

public class CharacterMoveBackState : CharacterState
{
	public CharacterMoveBackState()
	{
		
	}

	public virtual void Awake()
	{
		base.Awake();
		StateType = CharacterStateType.eMoveBack;
	}
	
	void FixedUpdate()
	{
		if (CharacterObj && !CharacterObj.HasPath())
		{
			CharacterObj.NavAgent.updateRotation = true;
			CharacterObj.ChangeState(CharacterStateType.eIdle);
		}
	}

	public override void Execute()
	{
		base.Execute();

		CharacterObj.NavAgent.updateRotation = false;
	}


}
