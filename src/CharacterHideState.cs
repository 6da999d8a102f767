/*
 * Takes a character out of play. Execute stops its coroutines, drops its target, hides its HP bar,
 * and removes damage-over-time components. A non-hero is deactivated on the next Update. A hero
 * other than the current player is kept active but moved far off at x = -20000, and is deactivated
 * only once _bDead is set.
 */
using UnityEngine;

public class CharacterHideState : CharacterState
{
	public CharacterHideState()
	{
		
	}
	
	public override void Awake()
	{
		base.Awake();
		StateType = CharacterStateType.eHide;
	}

	void OnEnable()
	{
		if (CharacterObj._isHero && !CharacterObj._isCurPlayerCharacter)
		{
			CharacterObj.gameObject.SetActive(true);
			// The agent is switched off while the transform is moved and back on afterwards, so
			// the agent does not hold the character at its old spot.
			GetComponent<NavMeshAgent>().enabled = false;
			CharacterObj.transform.localPosition = new Vector3(-20000f, 0, 0);
			GetComponent<NavMeshAgent>().enabled = true;
		}
	}

	void Update()
	{
		if (CharacterObj._isHero)
		{
			if (CharacterObj._bDead == true)
			{
				CharacterObj.gameObject.SetActive(false);
			}
		}
		else
		{
			CharacterObj.gameObject.SetActive(false);
		}
	}
	
	public override void Execute()
	{
		base.Execute();

		if (CharacterObj != null)
		{
			CharacterObj.StopAllCoroutines();
			CharacterObj._target = null;
		
			if (CharacterObj._barUI != null)
			{
				CharacterObj._barUI.gameObject.SetActive(false);
			}
			
			DotDamage[] dotDs = CharacterObj.GetComponents<DotDamage>();
			for (int i=0; i<dotDs.Length; ++i)
			{
				Destroy(dotDs[i]);
			}
		}
	}

}
