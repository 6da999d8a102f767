/*
 * Counts the live monsters of a tutorial group in a shared static list. Each one registers itself
 * in Awake and removes itself in OnDestroy. When the last one goes while the tutorial UI exists,
 * the tutorial advances one step.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialGroupMonsterObject : MonoBehaviour
{
	public static List<TutorialGroupMonsterObject> _tutorialGroupMonsters;

	void Awake()
	{
		if(_tutorialGroupMonsters == null)
		{
			_tutorialGroupMonsters = new List<TutorialGroupMonsterObject>();
		}

		_tutorialGroupMonsters.Add(this);
	}

	void OnDestroy()
	{
		if(_tutorialGroupMonsters.Contains(this))
		{
			_tutorialGroupMonsters.Remove(this);
		}

		if(_tutorialGroupMonsters.Count == 0 && TutorialUI.Instance != null)
		{
			// The list is dropped so that the next group's Awake starts a fresh one.
			_tutorialGroupMonsters.Clear();
			_tutorialGroupMonsters = null;
			TutorialUI.Instance.NextTutorial();
		}
	}
}
