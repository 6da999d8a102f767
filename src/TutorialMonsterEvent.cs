using UnityEngine;

// Put on a monster by the scenario tutorial: once the monster's HP falls to _hpRate percent, the
// tutorial row _scenarioTutorialID is played, once.
public class TutorialMonsterEvent : MonoBehaviour
{
	public int _hpRate;
	public int _scenarioTutorialID;

	Character _character;

	void Start()
	{
		_character = GetComponent<Character>();
	}

	void Update()
	{
		if (_character == null)
			return;

		if ((int)_character._hp * 100 <= (int)_character._maxHp * _hpRate)
		{
			ScenarioTutorialManager.Instance.Play(_scenarioTutorialID);
			Destroy(this);
		}
	}
}
