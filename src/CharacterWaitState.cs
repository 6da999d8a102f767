/*
 * Parks a character: Execute stops it, saves and clears its target and real target, and plays
 * stand. StateStop puts the saved target back. If the character has no current state yet, Execute
 * only makes wait its default state.
 */
using UnityEngine;

public class CharacterWaitState : CharacterState
{
	private float _duration;

	private Character _saveTarget;

	public CharacterWaitState()
	{
	}

	public virtual void Awake()
	{
		base.Awake();
		base.StateType = CharacterStateType.eWait;
	}

	private void Update()
	{
	}

	public override void StateStop()
	{
		base.CharacterObj._target = this._saveTarget;
	}

	public override void Execute()
	{
		base.Execute();
		if (base.CharacterObj != null)
		{
			if (base.CharacterObj._currentState == null)
			{
				base.CharacterObj.SetDefaultState(CharacterStateType.eWait);
				return;
			}
			base.CharacterObj.MoveStop();
			this._saveTarget = base.CharacterObj._target;
			base.CharacterObj._target = null;
			base.CharacterObj._realTarget = null;
			base.CharacterObj.PlayAnimation("stand");
		}
	}
}
