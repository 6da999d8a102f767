/*
 * Drives a direction-sign effect for one monster. The sign sits at the player character and turns
 * toward the monster. ShowCount is a static count of visible signs shared by every instance, and
 * each show or hide path changes it in step with the sign's active state. LateUpdate checks the
 * battle type, player and monster state and distance each frame to show, hide or destroy the sign.
 * SetMonster must supply the owner first.
 */
using UnityEngine;

public class MonsterDirectionEffect : MonoBehaviour
{
	/// <summary>
	/// The main show path in LateUpdate needs fewer than 4 visible signs, so this must drop
	/// whenever a sign is deactivated or destroyed while showing.
	/// </summary>
	public static int ShowCount = 0;
	/// <summary>
	/// Signs appear only for owners farther than this from the player; outside PvP a nearer owner's
	/// sign is hidden.
	/// </summary>
	private const float kShowDistance = 7;
	
	private Character _owner;
	
	private GameObject _effect;
	
	float lastUpdateTime;
	
	public void SetMonster(Character monster)
	{
		_owner = monster;
		lastUpdateTime = 0;
	}
	
	void OnDestroy()
	{
		if (_effect != null && _effect.activeSelf)
		{
			ShowCount--;
		}
	}
	
	private void ShowEffect()
	{
		if (_effect != null && !_effect.activeSelf)
		{
			_effect.SetActive(true);
			ShowCount++;
		}
	}
	
	public void HideEffect()
	{
		if (_effect != null && _effect.activeSelf)
		{
			_effect.SetActive(false);
			ShowCount--;
		}
	}

	void LateUpdate() 
	{
		if (PlayerManager.Instance == null)
		{
			return;
		}
		if (PlayerManager.Instance.GetPlayCharacter() == null)
		{
			return;
		}
		
		if (BattleManager.Instance != null)
		{
			switch(BattleManager.Instance.GetCurrentBattleType())
			{
			case BattleTypeEnum.kAdvQuest:
			{
				if (QuestManager.Instance.GetQuestState() == QuestState.kEnd)
				{
					return;
				}
				if (_effect != null)
				{
					// In adventure quests only monsters belonging to the quest's current step keep
					// a sign.
					if (_owner._step != QuestManager.Instance._currentStep)
					{
						HideEffect();
					}
					else
					{
						ShowEffect();
					}
				}
			}
				break;
			case BattleTypeEnum.kChallengeTower:
			{
				if (QuestManager.Instance.GetQuestState() == QuestState.kEnd)
				{
					return;
				}
			}
				break;
			case BattleTypeEnum.kTownBattle:
			{
				if (TownBattleManager.Instance.State == TownBattleState.kEnd)
				{
					return;
				}
			}
				break;
			case BattleTypeEnum.kPvpArena:
			{
				if (_effect != null)
				{
					// In PvP a hidden opponent's sign is turned off and the frame ends here.
					if (_owner._currentState.StateType == CharacterStateType.eHide)
					{
						HideEffect();
						return;
					}
					else
					{
						ShowEffect();
					}
				}
			}
				break;
			case BattleTypeEnum.kBattleTypeNone:
				return;
				
				
			}
		}
		
		if (PlayerManager.Instance.GetPlayCharacter().IsDead)
		{
			if (_effect != null && _effect.activeSelf)
			{
				_effect.SetActive(false);
				ShowCount--;
				return;
			}
		}
		
		// HideEffect runs before Destroy because this component's OnDestroy never sees the
		// destroyed effect, so the count would stay too high. In PvP the sign is only deactivated.
		if (_owner == null)
		{
			if (_effect != null)
			{
				if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType()!=BattleTypeEnum.kPvpArena)
				{
					HideEffect();
					Destroy(_effect);
				}
				else if (_effect.activeSelf)
				{
					_effect.SetActive(false);
					ShowCount--;
				}
			}
			return;
		}
		else if (!_owner.gameObject.activeSelf)
		{
			if (_effect != null && _effect.activeSelf)
			{
				_effect.SetActive(false);
				ShowCount--;
				return;
			}
		}
		
		if (_effect == null)
		{
			// The sign is created on the owner the first time LateUpdate reaches here with a
			// present owner.
			_effect = _owner.CharacterAddEffect(EffectID.kDirection_Sign, false);
		}
		
		float distance = Vector3.Distance(PlayerManager.Instance.GetPlayCharacter().transform.position, _owner.transform.position);
		
		// For example, an owner 10 units away in a normal state with 3 signs visible gets its sign
		// shown. At 6 units, outside PvP, it is hidden instead.
		if (_owner.gameObject.activeSelf && distance > kShowDistance && ShowCount < 4 && _owner._currentState != null && !(_owner._currentState.StateType == CharacterStateType.eHide) && !(_owner._currentState.StateType == CharacterStateType.eDead))
		{
			if (_effect != null)
			{
				if (_owner._step != QuestManager.Instance._currentStep && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
				{
					HideEffect();
				}
				else
				{
					ShowEffect();
				}
			}
		}
		else if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpArena)
		{
			if (_effect != null)
			{
				if (distance <= kShowDistance || (_owner._currentState != null && _owner._currentState.StateType == CharacterStateType.eDead))
				{
					HideEffect();
					return;
				}
			}
		}
		
		if (_effect != null && _effect.activeSelf)
		{
			// The sign is placed at the player and faced toward the owner, so it points from the
			// player to the monster.
			_effect.transform.position = PlayerManager.Instance.GetPlayCharacter().transform.position;
			_effect.transform.LookAt(_owner.transform.position);
		}
	}
}
