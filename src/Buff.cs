/*
 * Tracks one timed buff or debuff on a character. Each unpaused frame it subtracts the real
 * elapsed time, scaled by Time.timeScale, from its lifetime. It can also heal the owner on a fixed
 * period, and it asks the owner to remove it once the lifetime reaches zero. OnDestroy then cleans
 * up the effect object and the hero-slot icon.
 */
using UnityEngine;

public class Buff : MonoBehaviour {

	public Character _owner;
	public Character _attacker;
	public bool isActiveSkill;
	public ActiveSkillLevelData skill;
	public PassiveSkillLevelData pSkill;
	public int skillID;
	public int OptionNum;

	public OptionTypeEnum _optionType_1;
	public int _optionPoint_1;

	public SkillOptionKind _optionKind;		// 버프 종류	0: 버프,  1: 디버프

	public float _lifeTime;
	float _lastUpdateTime;

	public float _dotHealTime;		// 도트(힐) 데미지 에 시간
	float _lastDotUpateTime;

	public int _shieldGage;			// 남은 보호막 게이지
	public int _maxShieldGage;		// 처음 보혹막 총 게이지
	public GameObject effectObj;
	
	public AdvHeroSlotBuffIcon advHeroSlotBuff;

	public bool isBossApSkill;
	
	#region Functions
	void Awake()
	{
		_lastUpdateTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Only the single option slot is checked, so the result is _optionPoint_1 on a type match and
	/// 0 otherwise.
	/// </summary>
	public int GetOptionPointWithType(OptionTypeEnum optionType)
	{
		int value = 0;
		if(_optionType_1 == optionType)
		{
			value += _optionPoint_1;
		}
		return value;
	}	
	
	void Update()
	{
		if(BattleManager.Instance.IsPause())
		{
			// Resetting the baseline while paused keeps paused time from being subtracted when
			// play resumes.
			_lastUpdateTime = Time.realtimeSinceStartup;
			return;
		}
		
		_lifeTime -= ((Time.realtimeSinceStartup - _lastUpdateTime)*Time.timeScale);
		
		// DOT 힐에 대한 처리
		if(_dotHealTime > 0)
		{
			if(skill != null || pSkill != null)
			{
				// The tick timer starts at 0, so the first heal lands on the first unpaused frame;
				// afterwards it repeats every _dotHealTime scaled seconds.
				_lastDotUpateTime -= ((Time.realtimeSinceStartup - _lastUpdateTime)*Time.timeScale);
				if(_lastDotUpateTime <= 0)
				{
					_lastDotUpateTime = _dotHealTime;
					if(skill != null)
					{
						// 힐 처리
						_owner.Heal(skill, OptionNum, _attacker, false);
					}
					else
					{
						// 힐 처리
						_owner.Heal(pSkill, OptionNum, _attacker, false);
					}
				}
			}
		}
		
		if(_lifeTime <= 0)
		{
			DestroyBuff();
		}
		_lastUpdateTime = Time.realtimeSinceStartup;
	}

	void DestroyBuff()
	{
		_owner.RemoveBuff(this);
	}

	void OnDestroy()
	{
		if(effectObj != null)	Destroy(effectObj);
		
		// 버프에 대한  UI 도 삭제
		if(advHeroSlotBuff != null)		Destroy(advHeroSlotBuff.gameObject);
		// Once the icon is gone, the buff table is asked to relayout, but only for a living,
		// visible hero in the adventure, skill-test or challenge-tower battles.
		if(BattleManager.Instance != null)
		{
			if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || 
			   BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
			   BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
			{
				if(_owner._isEnemy == false && _owner._isHero == true)
				{
					if(AdvQuestUI.Instance._partyHeroSlot[0] != null)
					{
						if(_owner.GetStateType() != CharacterStateType.eHide && _owner.GetStateType() != CharacterStateType.eDead)
							AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.GetComponent<UITable>().repositionNow = true;
					}
				}
			}
		}
	}
	#endregion
}
