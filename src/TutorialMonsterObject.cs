/*
 * Ties a single tutorial monster to the tutorial. Destroying it re-enables monster clicking and
 * advances the tutorial, and clicking it hides the tutorial's monster root.
 */
using UnityEngine;

public class TutorialMonsterObject : MonoBehaviour
{
	void OnDestroy()
	{
		if(TutorialUI.Instance != null && CharacterManager.Instance != null)
		{
			CharacterManager.Instance.PreventClickMonster(false);
			TutorialUI.Instance.NextTutorial();
		}
	}
	
	void OnMouseDown()
	{
		if(TutorialUI.Instance != null && TutorialUI.Instance._MonsterRoot != null)
			TutorialUI.Instance._MonsterRoot.SetActive(false);
	}
}
