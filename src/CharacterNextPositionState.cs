/*
 * Passes straight through: on the first Update after entering, it switches the character to the
 * show state.
 */
using UnityEngine;

public class CharacterNextPositionState : CharacterState
{
	public CharacterNextPositionState()
	{
		
	}
	
	public override void Awake() 
	{
		base.Awake();
		
		StateType = CharacterStateType.eNextPosition;
	}

	void Update()
	{
		CharacterObj.ChangeState(CharacterStateType.eShow);
	}
	
	public override void Execute()
	{
		base.Execute();
	}
}
