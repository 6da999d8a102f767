/*
 * Base of the character state components. Awake caches the Character on the same GameObject and
 * disables the component. Execute enables it so its Update runs, and StateStop disables it again.
 */
using UnityEngine;


public class CharacterState : MonoBehaviour
{
	private CharacterStateType _stateType;

	private Character _characterObj;

	public CharacterState()
	{
	}

	public CharacterStateType StateType
	{
		get
		{
			return this._stateType;
		}
		set
		{
			this._stateType = value;
		}
	}

	public Character CharacterObj
	{
		get
		{
			return this._characterObj;
		}
	}

	public virtual void Awake()
	{
		base.enabled = false;
		this._characterObj = base.gameObject.GetComponent<Character>();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public virtual void Execute()
	{
		base.enabled = true;
	}

	public virtual void StateStop()
	{
		base.enabled = false;
	}
}
