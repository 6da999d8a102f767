using UnityEngine;

// Moves the played character with the stick and makes it evade on the evasion button.
public class JoyStickManager : MonoBehaviour
{
	public static JoyStickManager Instance;

	public JoyStick _joyStick;
	public Character _character;
	// Set while the played character picks its own target after an attack or skill.
	public bool isTargetSearching = false;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	void Update()
	{
		if (_joyStick.onDrag && _character != null && !_character.IsDead && !_character.isEvastion)
		{
			Vector3 dir = new Vector3(_joyStick.direction.x, 0f, _joyStick.direction.y).normalized;
			_character.MoveToPoint(_character.transform.position + dir);
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void UseEvastion()
	{
		if (_character == null || _character.IsDead || _character.isEvastion)
			return;

		CharacterStateType stateType = _character.GetStateType();
		if (stateType != CharacterStateType.eStun && stateType != CharacterStateType.eKnockBack)
		{
			_character.ChangeState(CharacterStateType.eEvastion);
		}
	}
}
