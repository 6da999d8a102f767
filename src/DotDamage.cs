/*
 * Applies damage over time to a target character from an active or a passive skill option. One of
 * the Setup overloads turns the option's table factors into a lifetime, a tick interval and a
 * per-tick damage. It also attaches a status effect and, for a hero in the adventure, skill-test
 * or challenge-tower battles, adds a buff icon to the first party slot. Update counts both timers
 * down with pause-aware, time-scaled real time and hits the target on each tick. The component
 * destroys itself when the target dies or the lifetime runs out, and OnDestroy removes the effect
 * and icon.
 */
using UnityEngine;
using System;

public class DotDamage : MonoBehaviour {

	Character		_target;
	Character		_attacker;
	ActiveSkillLevelData _skillInfo;
	PassiveSkillLevelData _pSkillInfo;
	int		_optionNum;
	int		_damage = 0;
	float		_lifeTime;
	float		_dotTime;
	float		_nowDotTime;
	float		_lastDotUpateTime;
	float		_lastUpdateTime;
	EffectID _hitEffectID = EffectID.kNone;
	GameObject effectObj;
	AdvHeroSlotBuffIcon	advBuffSlot;
	
	public void Setup(Character attacker, Character target, ActiveSkillLevelData skillInfo, int OptionNum)
	{
		_skillInfo = skillInfo;
		_attacker = attacker;
		_target = target;
		// Table factors are hundredths of a second, e.g. a factor of 500 gives a 5 second
		// lifetime.
		_lifeTime = (float)skillInfo.Option_Factor2_List[OptionNum]/100;	// 유지시간
		_dotTime = (float)skillInfo.Option_Factor3_List[OptionNum]/100;		// 도트딜
		_hitEffectID = _skillInfo.skillInfoData.HitEffectID;
		_optionNum = OptionNum;
		
		// Option_Factor1 is in ten-thousandths of attack, e.g. attack 200 with factor 2500 gives
		// 50 per tick; results that round below 1 are raised to 1.
		double damage = attacker.GetAttackPoint(skillInfo, -1) * (skillInfo.Option_Factor1_List[OptionNum]/10000f);
		_damage = (int)Math.Round(damage);
		if(_damage < 1)
		{
			_damage = 1;
		}
		
		// A zero tick timer makes the first hit land on the first unpaused Update.
		_nowDotTime = 0;
		_lastUpdateTime = Time.realtimeSinceStartup;

		effectObj = target.CharacterAddEffectOnTime(skillInfo.OptionCodeData[OptionNum].StateEffectID, true, 0);
		
		// 버프에 UI 등록
		if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || 
		   BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
		   BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
		{
			if(_target._isEnemy == false && _target._isHero == true)
			{
				if(AdvQuestUI.Instance._partyHeroSlot[0] != null)
				{
					if(_target.GetStateType() != CharacterStateType.eHide && _target.GetStateType() != CharacterStateType.eDead)
					{
						AdvHeroSlotBuffIcon slot = NGUITools.AddChild(AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot, 
					                                              LinkObjects.Instance.AdvHeroSlotBuff).GetComponent<AdvHeroSlotBuffIcon>();
						// Flags the buff table to relayout so the new icon gets positioned.
						AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.GetComponent<UITable>().repositionNow = true;
						slot.SetBuff(skillInfo, OptionNum);
						advBuffSlot = slot;
					}
				}
			}
		}
	}

	public void Setup(Character attacker, Character target, PassiveSkillLevelData skillInfo, int OptionNum)
	{
		_pSkillInfo = skillInfo;
		_attacker = attacker;
		_target = target;
		_lifeTime = (float)skillInfo.SubOption_Factor2_List[OptionNum]/100;	// 유지시간
		_dotTime = (float)skillInfo.SubOption_Factor3_List[OptionNum]/100;		// 도트딜
		_hitEffectID = EffectID.kHit;
		_optionNum = OptionNum;
		// Passive options pass null skill data to GetAttackPoint, and their hit effect is fixed to
		// kHit.
		double damage = attacker.GetAttackPoint(null, -1) * (skillInfo.SubOption_Factor1_List[OptionNum]/10000f);
		_damage = (int)Math.Round(damage);
		if(_damage < 1)
		{
			_damage = 1;
		}
		_nowDotTime = 0;
		_lastUpdateTime = Time.realtimeSinceStartup;

		effectObj = target.CharacterAddEffectOnTime(skillInfo.SubOptionCodeData[OptionNum].StateEffectID, true, 0);
		
		// 버프에 UI 등록
		if((BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || 
		    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
		    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower) &&
		   _target._isEnemy == false && _target._isHero == true)
		{
			if(AdvQuestUI.Instance._partyHeroSlot[0] != null)
			{
				if(_target.GetStateType() != CharacterStateType.eHide && _target.GetStateType() != CharacterStateType.eDead)
				{
					AdvHeroSlotBuffIcon slot = NGUITools.AddChild(AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot, 
						                                              LinkObjects.Instance.AdvHeroSlotBuff).GetComponent<AdvHeroSlotBuffIcon>();
					AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.GetComponent<UITable>().repositionNow = true;
					slot.SetBuff(skillInfo, OptionNum);
					advBuffSlot = slot;
				}
			}
		}
	}

	void Update()
	{
		// 타겟 (즉 나 자신)이 죽으면 파괴 시킨다.
		if(_target == null || _target.IsDead == true)
		{
			Destroy(this);
			return;
		}
		
		if(BattleManager.Instance.IsPause())
		{
			_lastUpdateTime = Time.realtimeSinceStartup;
			return;
		}
		
		_lifeTime -= ((Time.realtimeSinceStartup - _lastUpdateTime)*Time.timeScale);
		if(_lifeTime <= 0)
		{
			// Destroy is deferred to the end of the frame, so a tick that is due this frame can
			// still apply below.
			Destroy(this);
		}
		
		// DOT 데미지
		if(_dotTime > 0)
		{
			if(_skillInfo != null || _pSkillInfo != null)
			{
				_nowDotTime -= ((Time.realtimeSinceStartup - _lastUpdateTime)*Time.timeScale);
				if(_nowDotTime <= 0)
				{
					_nowDotTime = _dotTime;
					
					// A kNone hit effect is replaced by kHit, so each tick shows an impact effect
					// whenever the effect table has an entry for it.
					if(_hitEffectID == EffectID.kNone)
						_hitEffectID = EffectID.kHit;
					EffectInfo info = EffectInfoTable.GetPropertyFromEffectID(_hitEffectID);
					if(info != null)
					{
						_target.CharacterAddEffect(_hitEffectID, (bool)info.attach);
					}
					
					// 데미지 처리
					_target.SetDamageHP(_attacker, null, _damage, false, false);
				}
			}
		}
		_lastUpdateTime = Time.realtimeSinceStartup;
	}

	void OnDestroy()
	{
		if(effectObj != null)	Destroy(effectObj);
		
		// 버프에 대한  UI 도 삭제
		if(advBuffSlot != null && advBuffSlot.gameObject != null)
		{
			Destroy(advBuffSlot.gameObject);
			
			// A reposition is requested only after an icon was actually removed.
			if(AdvQuestUI.Instance != null && AdvQuestUI.Instance._partyHeroSlot[0] != null)
			{
				AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.GetComponent<UITable>().repositionNow = true;
			}
		}
	}
}
