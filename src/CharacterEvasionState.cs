/*
 * Performs a short dodge. Execute drops obstacle avoidance, sets avoidance priority 100, and plays
 * "evasion". It then sets agent speed and a destination ahead of the character from
 * GlobalTableData. FixedUpdate keeps pushing the destination ahead, so the dash follows the
 * current facing. After 0.3 s SetEvastion stops the character, restores run speed, and goes idle.
 * OnDisable restores high-quality avoidance and priority 50.
 */
using UnityEngine;
using System.Collections;

public class CharacterEvasionState : CharacterState
{
	public CharacterEvasionState()
	{
		
	}

	public override void Awake() 
	{
		base.Awake();
		
		StateType = CharacterStateType.eEvastion;
	}

	public override void Execute()
	{
		base.Execute();

		CharacterObj.NavAgent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
		CharacterObj.NavAgent.avoidancePriority = 100;
		CharacterObj.isEvastion = true;
		
		CharacterObj.animation.Stop();
		CharacterObj.PlayAnimation("evasion");
		
		CharacterObj.NavAgent.speed = Table<GlobalTableData>.GetProperty("Evasion_Speed").Note;
		// The Evasion_Distance table value is divided by 100 before use, so a value of 300 places
		// the destination 3 units ahead.
		CharacterObj.NavAgent.destination = CharacterObj.transform.position + CharacterObj.transform.forward * ((float)(Table<GlobalTableData>.GetProperty("Evasion_Distance").Note/100));

		// Stopping first restarts the 0.3 s timer if a dodge is triggered again mid-dodge.
		StopCoroutine("SetEvastion");
		StartCoroutine("SetEvastion");
	}

	void FixedUpdate()
	{
		if (CharacterObj.isEvastion)
			CharacterObj.NavAgent.destination = CharacterObj.transform.position + CharacterObj.transform.forward *((float)(Table<GlobalTableData>.GetProperty("Evasion_Distance").Note/100));
	}

	IEnumerator SetEvastion()
	{
		yield return new WaitForSeconds(0.3f);
		
		CharacterObj.isEvastion = false;
		CharacterObj.MoveStop();
		
		CharacterObj.SetMoveSpeed(CharacterObj._runSpeed);
		CharacterObj.ChangeState(CharacterStateType.eIdle);
	}
	
	void OnDisable()
	{
		if (CharacterObj != null)
		{
			CharacterObj.NavAgent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.HighQualityObstacleAvoidance;
			CharacterObj.NavAgent.avoidancePriority = 50;
			CharacterObj.isEvastion = false;
		}
	}
}
