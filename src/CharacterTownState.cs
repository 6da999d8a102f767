/*
 * Keeps a town character wandering near its assigned spot. Execute turns off obstacle avoidance
 * and clears the target. Each LateUpdate stops the character and plays idle when it has no path,
 * then ChangeMoveTarget may send it to a random point near its slot in TownPositionInfo.
 */
using System;

using UnityEngine;


public class CharacterTownState : CharacterState
{
	private float _duration;

	private float moveTime;

	private float moveChangeInterval;

	public CharacterTownState()
	{
	}

	public virtual void Awake()
	{
		base.Awake();
		base.StateType = CharacterStateType.eTown;
	}

	private void Update()
	{
	}

	public override void Execute()
	{
		base.Execute();
		if (base.CharacterObj != null)
		{
			base.CharacterObj.SetAvoidance(ObstacleAvoidanceType.NoObstacleAvoidance);
			base.CharacterObj.PlayAnimation("idle");
			base.CharacterObj.MoveStop();
			base.CharacterObj._target = null;
		}
	}

	private void ChangeMoveTarget()
	{
		// Both fields start at zero, so the first call with no path picks a destination at once.
		if (Time.realtimeSinceStartup - this.moveTime > this.moveChangeInterval && base.CharacterObj != null && !base.CharacterObj.HasPath())
		{
			// Random.Range with ints excludes the maximum, so the next wait is 3.00 to 7.99
			// seconds, and the offsets are -10.00 to 9.99 on x and z.
			this.moveChangeInterval = (float)UnityEngine.Random.Range(300, 800) / 100f;
			this.moveTime = Time.realtimeSinceStartup;
			TownCharacter townCharacter = (TownCharacter)base.CharacterObj;
			if (townCharacter != null)
			{
				// _townPlaceIndex must be a valid index into PetPositionObj.
				GameObject gameObject = TownPositionInfo.Instance.PetPositionObj[townCharacter._townPlaceIndex];
				if (gameObject != null)
				{
					townCharacter.MoveToPoint(gameObject.transform.localPosition + new Vector3((float)UnityEngine.Random.Range(-1000, 1000) / 100f, 0f, (float)UnityEngine.Random.Range(-1000, 1000) / 100f));
				}
			}
		}
	}

	private void LateUpdate()
	{
		if (base.CharacterObj != null && !base.CharacterObj.HasPath())
		{
			base.CharacterObj.MoveStop();
			base.CharacterObj.PlayAnimation("idle");
		}
		this.ChangeMoveTarget();
	}
}
