/*
 * Runs along the nav path with the "run" animation. It goes idle when the path ends or when the
 * position has not changed for over one second of real time, which ends a stuck move. Execute
 * seeds the timestamp and zeroes _lastPos so the first Update counts as movement.
 */
using UnityEngine;

public class CharacterMoveState : CharacterState
{
	float _lastPosSaveTime = 0f;
	Vector3 _lastPos = Vector3.zero;

	public CharacterMoveState()
	{
	}
	
	public override void Awake() 
	{
		base.Awake();
		
		StateType = CharacterStateType.eMove;
	}

	float updateTime = 0f;

	void Update()
	{
		if (CharacterObj.HasPath() == false || Time.realtimeSinceStartup - _lastPosSaveTime > 1)
		{
			CharacterObj.MoveStop();
			CharacterObj.ChangeState(CharacterStateType.eIdle);
		}
		
		else 
		{
			if (!CharacterObj.IsPlayAnimation("run"))
			{
				CharacterObj.PlayAnimation("run");
			}
			
			if (_lastPos != CharacterObj.transform.localPosition)
			{
				_lastPosSaveTime = Time.realtimeSinceStartup;
				_lastPos = CharacterObj.transform.localPosition;
			}
		}
	}

	public override void Execute()
	{
		_lastPosSaveTime = Time.realtimeSinceStartup;
		_lastPos = Vector3.zero;
		base.Execute();
	}
}
