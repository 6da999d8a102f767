/*
 * Resolves an incoming hit on a character and applies its result. SetSkillDamage rolls evasion and
 * critical, checks passives on both sides, and builds the final damage. That damage comes from
 * attack, reduction, skill rate, boss/skill/damage-down options, a random spread and the critical
 * multiplier. The hit then lands at once through SetDamageHP, or later through the
 * waitForSetDamage coroutine when a delay is given. SetDamageHP applies attribute scaling, life
 * steal and reflect, and drains shield buffs via SetShieldDamage. It updates hp per battle type or
 * forwards arena damage to the server, then handles death. Values multiplied by 0.0001f are in
 * ten-thousandths; for example, 1500 means 15%.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class Character : MonoBehaviour
{
	#region SET_DATA
	/// <summary>
	/// Entry point for a skill hit on this character. The incoming damage argument is overwritten
	/// at the damage step, so only the locally computed value reaches SetDamageHP. waitTime of 0
	/// means the hit is applied and reacted to now; any other value defers damage, hit effects and
	/// reactions to waitForSetDamage.
	/// </summary>
	public void SetSkillDamage(Character attacker, int damage, ActiveSkillLevelData skill, int _HitCount, float waitTime = 0f)
	{
		// Portals, summons and friend heroes are never damaged through this path.
		if (_isPortal || _isSummon || _isFriendHero)
			return;

		// Hidden or inactive characters are skipped only for skills not aimed at allies, so
		// ally-targeted skills still reach them.
		if (skill.skillInfoData.ApplyTarget != SkillApplyTarget.kAlly)
		{
			if (_currentState.StateType == CharacterStateType.eHide || !this.gameObject.activeSelf)
				return;
		}


		//회피 명중 계산
		if (skill.skillInfoData.ApplyTarget == SkillApplyTarget.kEnemy)
		{
			//보스레이드 일때 무조건 피하게 되는 버관
			if (IsUnbeatable())
				return;

			// Hit chance on the same 1–9999 roll scale used below; it rises with the attacker's
			// accuracy and falls with this character's evasion.
			int accTotal = (int)Math.Round(
				kMaxAngularSpeed + attacker.GetAccuracyRate() - this.GetEvasionRate());


			// A non-positive accTotal always misses. Otherwise an integer Random.Range(1, 10000)
			// yields 1..9999, and a roll above accTotal is a miss. For example, accTotal 9500
			// misses on rolls 9501..9999, about 5% of hits.
			if (0 < accTotal ? UnityEngine.Random.Range(1, 10000) > accTotal : true)
			{
				AddEvasionText();
				return;
			}
		}


		//크리티컬 계산
		float criRate = attacker.GetCriticalRate();
		float criPoint = 1f;
		bool isCriticalPass = false;

		// The critical roll uses the same scale: criRate 2500 crits on rolls 1..2500, about 25%. A
		// non-positive rate never crits. The roll happens before the passive checks because the
		// *_Cri conditions read isCriticalPass.
		if (0f < criRate ? UnityEngine.Random.Range(1, 10000) <= criRate : false)
		{
			isCriticalPass = true;
		}

		var isAttackerPassive = false;
		var isMinePassive = false;

		//자신이 공격시 발동하는 패시브
		if (skill.UseDamageCheck)
		{
			// The attacker's passive is considered only when its cooldown has elapsed and its
			// current target is this character. Hits on characters other than its target never
			// trigger it.
			if (attacker._passiveSkill != null &&
				attacker._target == this &&
				attacker.passiveCoolTime != null && attacker.passiveCoolTime._waitCoolTime <= 0f)
			{
				if (attacker._passiveSkill.ConditionOptionCheck == true)
				{
					// kAttack variants match normal attacks and kSkill variants match active
					// skills. The _Cri forms also need this hit to be critical. Condition types
					// not listed leave the flag false.
					switch (attacker._passiveSkill.ActionConditionType)
					{
						case ActionConditionType.kNone:
						{
							isAttackerPassive = true;
							break;
						}
						case ActionConditionType.kAttack:
						{
							if (skill.SkillType == (int)SkillInfoType.kNormalAttack)
							{
								isAttackerPassive = true;
							}

							break;
						}
						case ActionConditionType.kAttack_Cri:
						{
							if (skill.SkillType == (int)SkillInfoType.kNormalAttack &&
								isCriticalPass == true)
							{
								isAttackerPassive = true;
							}

							break;
						}
						case ActionConditionType.kSkillAttack:
						{
							if (skill.SkillType == (int)SkillInfoType.kActiveSkill)
							{
								isAttackerPassive = true;
							}

							break;
						}
						case ActionConditionType.kSkill_Cri:
						{
							if (skill.SkillType == (int)SkillInfoType.kActiveSkill &&
								isCriticalPass == true)
							{
								isAttackerPassive = true;
							}

							break;
						}
						default:
						{
							isAttackerPassive = false;
							break;
						}
					}//switch
				}

				// HP gate: the attacker's hp ratio, scaled by kMaxAngularSpeed, must lie inside
				// [ConditionHP_Min, ConditionHP_Max], both ends inclusive.
				if (isAttackerPassive == true && attacker._passiveSkill.HpCondition == true)
				{
					var hpPercent = (float)attacker._hp / (float)attacker._maxHp * kMaxAngularSpeed;

					if (hpPercent <= attacker._passiveSkill.ConditionHP_Max &&
						hpPercent >= attacker._passiveSkill.ConditionHP_Min)
					{
						isAttackerPassive = true;
					}
					else
					{
						isAttackerPassive = false;
					}
				}

				// The rate gate runs only after the earlier gates passed; a roll at or below
				// UseConditionRate keeps the passive.
				if (isAttackerPassive == true && attacker._passiveSkill.RateCondition == true)
				{
					var randomRate = NGUITools.RandomRange(1, 10000);

					if (randomRate <= attacker._passiveSkill.UseConditionRate)
					{
						isAttackerPassive = true;
					}
					else
					{
						isAttackerPassive = false;
					}
				}

				//패시브 발동
				if (isAttackerPassive == true)
				{
					// In the arena the passive is not played locally. Only the client whose
					// user_uid matches this character's _pvpUID reports it to the server, sending
					// the attacker's uid.
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
					{
						if (_pvpUID == PvpArenaManager.Instance._pvpArenaReady.user_uid)
						{
							PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Passive(attacker._pvpUID);
						}
					}
					else
					{
						attacker.PassiveSkillTargetCheck(attacker, attacker._passiveSkill);
					}
				}
			}//if (passiveSkill)
		}//if (skill.UseDamageCheck)

		//상대방이 공격할 때 발동하는 패시브
		if (skill.UseDamageCheck)
		{
			// The defender's own passive needs no target match; only its cooldown and the
			// damage-taken conditions below.
			if (this._passiveSkill != null &&
				passiveCoolTime != null && passiveCoolTime._waitCoolTime <= 0f)
			{
				if (this._passiveSkill.ConditionOptionCheck == true)
				{
					switch (this._passiveSkill.ActionConditionType)
					{
						case ActionConditionType.kDamage:
						{
							isMinePassive = true;
							break;
						}
						case ActionConditionType.kDamage_Cri:
						{
							if (isCriticalPass == true)
							{
								isMinePassive = true;
							}

							break;
						}
						default:
						{
							isMinePassive = false;
							break;
						}
					}
				}//if (this._passiveSkill.ConditionOptionCheck == true)

				if (isMinePassive == true && _passiveSkill.HpCondition == true)
				{
					var hpPercent = (float)_hp / (float)_maxHp * kMaxAngularSpeed;

					if (hpPercent <= _passiveSkill.ConditionHP_Max && hpPercent >= _passiveSkill.ConditionHP_Min)
					{
						isMinePassive = true;
					}
					else
					{
						isMinePassive = false;
					}
				}

				if (isMinePassive == true && _passiveSkill.RateCondition == true)
				{
					var randomRate = NGUITools.RandomRange(1, 10000);

					if (randomRate <= _passiveSkill.UseConditionRate)
					{
						isMinePassive = true;
					}
					else
					{
						isMinePassive = false;
					}
				}

				if (isMinePassive == true)
				{
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
					{
						if (_pvpUID == PvpArenaManager.Instance._pvpArenaReady.user_uid)
						{
							PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Passive(_pvpUID);
						}
					}
					else
					{
						// For DamagedTarget passives, the cooldown is restarted here only when
						// CoolTime_Calcul is positive. The skill is then played through the
						// attacker's PassiveSkillPlay, with this character passed as the first
						// argument.
						if (_passiveSkill.ApplyTarget == PassiveApplyTarget.DamagedTarget)
						{
							if (_passiveSkill.CoolTime_Calcul > 0)
							{
								passiveCoolTime.ResetCoolTime();
							}

							attacker.PassiveSkillPlay(this, _passiveSkill);
						}
						else
						{
							PassiveSkillTargetCheck(this, _passiveSkill);
						}
					}
				}
			}//if (passiveSkill)
		}//if (skill.UseDamageCheck)
		
		{
			// Base damage is attack point × (1 − reduction) × (DamageRate_Calcul /
			// kMaxAngularSpeed), rounded. For example, attack 2000, reduction 0.2 and a rate equal
			// to kMaxAngularSpeed give 1600.
			damage = (int)Math.Round(attacker.GetAttackPoint(skill, _HitCount) *
					(1f - GetDamageReduce()) *
					(skill.DamageRate_Calcul / kMaxAngularSpeed));


			//보스 상대 대미지 증가
			float boss_up_damage = 0;

			//보스 상대 대미지 감소
			float boss_down_damage = 0;

			// Boss damage bonuses and boss damage resistance are read only when this character is
			// a boss.
			if (_isBoss == true && attacker != null)
			{
				boss_up_damage = skill.CheckActiveOptionValue(OptionTypeEnum.kBOSSDAMAGE_UP);
				boss_up_damage += attacker.GetBuffOptionPoint(OptionTypeEnum.kBOSSDAMAGE_UP);
				boss_down_damage = GetBuffOptionPoint(OptionTypeEnum.kBOSSDAMAGE_DOWN);
			}

			//스킬 대미지 증가
			if (attacker != null && skill.SkillType == (int)SkillInfoType.kActiveSkill)
			{
				// The skill-damage-up option is read from this character's buffs, the one being
				// hit, and is added into the same increase pool as the boss bonus.
				boss_up_damage += GetBuffOptionPoint(OptionTypeEnum.kSKILLDAMAGE_UP);
			}

			//대미지 감소
			boss_down_damage += GetBuffOptionPoint(OptionTypeEnum.kDAMAGE_DOWN);

			if (boss_up_damage > 0)
			{
				boss_up_damage = damage * (boss_up_damage * 0.0001f);
			}

			if (boss_down_damage > 0)
			{
				boss_down_damage = damage * (boss_down_damage * 0.0001f);
			}

			// The sum is truncated toward zero and may go below 1 here; the floor is applied after
			// the critical step.
			damage = (int)(damage + (boss_up_damage - boss_down_damage));


			// The spread factor is 1 ± _randomDamageRate ten-thousandths. With rate 500 the
			// integer range is −500..499, so the factor runs from 0.95 to 0.9499.
			float randomDamage = 1f + (float)UnityEngine.Random.Range(-(int)attacker._randomDamageRate,
									(int)attacker._randomDamageRate) * 0.0001f;

			if (isCriticalPass == true)
			{
				criPoint = attacker.GetCriticalDamage();

				//only boss raid is ignored
				if (waitTime == 0f)
				{
					// In these battle types, critical text and camera shake appear only when the
					// local player's character is the attacker. Boss raid shows the text on the
					// attacker, and every other type shows it on this character.
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
						BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena ||
						BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle ||
						BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
						BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
					{
						if (attacker == PlayerManager.Instance.GetPlayCharacter())
						{
							AddCriticalText();
							Animation mainCameraAni = Camera.main.gameObject.GetComponent<Animation>();
							if (mainCameraAni)
								mainCameraAni.Play("Shake_Shaking_20f");
						}
					}
					else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
					{
						attacker.AddCriticalText();
					}
					else
					{
						AddCriticalText();
					}

					if (PlayerManager.Instance &&
						PlayerManager.Instance.GetPlayCharacter() &&
						PlayerManager.Instance.GetPlayCharacter() == this)
					{
						// The screen effect is shown only when the character taking the critical
						// hit is the local player's character.
						ShowCriticalScreenEffect();
					}
				}
			}

			// Spread and critical multiply the damage, then the result is truncated; anything
			// under 1 is raised to 1.
			damage = (int)(damage * randomDamage * criPoint);

			if (damage < 1)
			{
				damage = 1;
			}

			if (waitTime == 0f)
			{
				// Option events fire now for immediate hits; for delayed hits, waitForSetDamage
				// fires them after the wait.
				SetAlwaysOptionEvent(attacker, skill, _HitCount);
			}

			// DamageHappenCheck gates damage per hit index, so a multi-hit skill can skip damage
			// on some hits while still running the reactions below.
			if (skill.UseDamageCheck && skill.DamageHappenCheck(_HitCount))
			{
				if (waitTime == 0f)
				{
					//set hit effect
					if (skill.skillInfoData.HitEffectID == EffectID.kNone)
					{
						// A missing hit effect is defaulted on the shared skillInfoData itself, so
						// later hits of the same skill data already see kHit.
						skill.skillInfoData.HitEffectID = EffectID.kHit;
					}

					EffectInfo effectData = EffectInfoTable.GetPropertyFromEffectID(skill.skillInfoData.HitEffectID);
					if (effectData != null)
					{
						CharacterAddEffect(skill.skillInfoData.HitEffectID, effectData.attach);
					}

					StartHitShader();
					SetDamageHP(attacker, skill, damage, skill.skillInfoData.UseHitAniCheck, isCriticalPass, false,
					isMinePassive, isAttackerPassive);
				}
				else
				{
					// Damage, critical result and passive flags are fixed now and applied after
					// waitTime seconds, unless this character has died by then.
					StartCoroutine(waitForSetDamage(attacker, skill, damage, skill.skillInfoData.UseHitAniCheck, isCriticalPass, _HitCount, waitTime, isMinePassive, isAttackerPassive));
				}
			}

			// Reactions below apply only to immediate hits on a character still alive after
			// SetDamageHP.
			if (waitTime == 0f && IsDead == false)
			{
				// An untargeted character reacts to the hit. A critical knocks it back unless it
				// is mid-skill. Otherwise it may be forced to attack under the conditions below.
				if (_target == null)
				{
					if (isCriticalPass == true)
					{
						if (_currentState && _currentState.StateType != CharacterStateType.eSkill)
						{
							CriticalKnockBack(attacker);
						}
					}
					else
					{
						//자동사냥의 특수상황 : 도발 스킬에 걸렸을 시 도발 당한 적에게 강제로 달려감
						if (skill.CheckOptionType(OptionTypeEnum.kSTUN) == false &&
							skill.CheckOptionType(OptionTypeEnum.kNOTMOVE) == false &&
							_isEnemy != attacker._isEnemy &&
							_isTownObject == false && _pvpMode == false &&
							_currentState && _currentState.StateType != CharacterStateType.eHide &&
							_currentState.StateType != CharacterStateType.eWait &&
							_currentState.StateType != CharacterStateType.eStun &&
							_currentState != null)
						{
							if (_currentState.StateType != CharacterStateType.eWait || _currentState.StateType != CharacterStateType.eDead)
							{
								//----------------------------
								//                            
								//조이스틱 움직임 상황예외처리
								//                            
								//----------------------------

								if (_pvpMode == false)
								{
									// A player character being dragged by the joystick is not
									// forced into the attack state; the same rule applies in both
									// branches.
									if (_isCurPlayerCharacter == false ||
										JoyStickManager.Instance._joyStick.onDrag == false)
									{
										ChangeState(CharacterStateType.eAttack);
									}
								}
								else//이건 피버튼이나 도발중일때의 조건이기때문에 조이스틱 관련 예외처리는 뺀다.
								{
									if (_isCurPlayerCharacter == false ||
										JoyStickManager.Instance._joyStick.onDrag == false)
									{
										ChangeState(CharacterStateType.eAttack);
									}
								}
							}
						}
					}

					if (_isTownObject == false && attacker != null)
					{
						if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kBossRaid ||
							_isBoss == false)
						{
							// The character turns toward the attacker, except a boss during a boss
							// raid.
							transform.LookAt(attacker.transform.localPosition);
						}
					}
				}
				else
				{
					// A heal on a character that targets itself clears that target.
					if (skill.CheckOptionKind(SkillOptionKind.kHeal) && _target == this)
					{
						_target = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs after waitTime seconds of scaled time and repeats the immediate-hit sequence with the
	/// precomputed values: hit effect, shader flash, option events, then SetDamageHP. Critical
	/// feedback and reactions follow. Boss raid has no branch of its own here, so its critical text
	/// lands on this character.
	/// </summary>
	IEnumerator waitForSetDamage(Character attacker, ActiveSkillLevelData skill,
								int damage, bool playHitAnimation, bool isCritical, int _HitCount, float waitTime,
								bool isMinePassive = false, bool isAttackerPassive = false)
	{
		yield return new WaitForSeconds(waitTime);

		// If the character died during the wait, nothing is applied.
		if (IsDead == false)
		{
			//set hit effect
			if (skill.skillInfoData.HitEffectID == EffectID.kNone)
			{
				skill.skillInfoData.HitEffectID = EffectID.kHit;
			}

			EffectInfo effectData = EffectInfoTable.GetPropertyFromEffectID(skill.skillInfoData.HitEffectID);

			if (effectData != null)
			{
				CharacterAddEffect(skill.skillInfoData.HitEffectID, effectData.attach);
			}

			StartHitShader();
			SetAlwaysOptionEvent(attacker, skill, _HitCount);
			SetDamageHP(attacker, skill, damage, skill.skillInfoData.UseHitAniCheck, isCritical,
			false, isMinePassive, isAttackerPassive);


			if (_target == null)
			{
				if (isCritical)
				{
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
						BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena ||
						BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle ||
						BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
						BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
					{
						if (attacker == PlayerManager.Instance.GetPlayCharacter())
						{
							AddCriticalText();
							Animation mainCameraAni = Camera.main.gameObject.GetComponent<Animation>();
							if (mainCameraAni)
								mainCameraAni.Play("Shake_Shaking_20f");
						}
					}
					else
					{
						AddCriticalText();
					}

					if (PlayerManager.Instance &&
						PlayerManager.Instance.GetPlayCharacter() &&
						PlayerManager.Instance.GetPlayCharacter() == this)
					{
						ShowCriticalScreenEffect();
					}

					// On delayed criticals, knockback is applied under the same mid-skill rule as
					// for immediate hits.
					if (_currentState && _currentState.StateType != CharacterStateType.eSkill)
					{
						CriticalKnockBack(attacker);
					}
				}
				else
				{
					//자동사냥의 특수상황 : 도발 스킬에 걸렸을 시 도발 당한 적에게 강제로 달려감
					if (skill.CheckOptionType(OptionTypeEnum.kSTUN) == true &&
						skill.CheckOptionType(OptionTypeEnum.kNOTMOVE) == true &&
						_isEnemy != attacker._isEnemy &&
						_isTownObject == false && _pvpMode == false &&
						_currentState && _currentState.StateType != CharacterStateType.eHide &&
						_currentState.StateType != CharacterStateType.eWait &&
						_currentState.StateType != CharacterStateType.eStun &&
						_currentState != null)
					{
						if (_currentState.StateType != CharacterStateType.eWait || _currentState.StateType != CharacterStateType.eDead)
						{
							ChangeState(CharacterStateType.eAttack);
						}
					}
				}

				if (_isTownObject == false && attacker != null)
				{
					if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kBossRaid ||
						_isBoss == false)
					{
						transform.LookAt(attacker.gameObject.transform.localPosition);
					}
				}
			}
			else
			{
				if (skill.CheckOptionKind(SkillOptionKind.kHeal) && _target == this)
				{
					_target = null;
				}
			}
		}
	}

	/// <summary>
	/// Reports whether the passive's hp and rate gates pass. It returns false with no passive and
	/// does not look at cooldown or action condition. The hp bounds are inclusive; the roll passes
	/// when it is at or below UseConditionRate.
	/// </summary>
	public bool PassiveConditionCheck()
	{
		if (_passiveSkill == null)
			return false;

		if (_passiveSkill.HpCondition == true)
		{
			float hpPercent = (float)_hp / (float)_maxHp * kMaxAngularSpeed;

			if (hpPercent < _passiveSkill.ConditionHP_Min ||
				hpPercent > _passiveSkill.ConditionHP_Max)
				return false;
		}

		if (_passiveSkill.RateCondition == true)
		{
			int rate = NGUITools.RandomRange(0, 10000);
			if (rate > _passiveSkill.UseConditionRate)
				return false;
		}

		return true;
	}


	/// <summary>
	/// Hides the visuals by deactivating every child while leaving this object active, so its own
	/// components keep running. isHideObj records the hide for ShowObj.
	/// </summary>
	public void HideObj()
	{
		isHideObj = true;

		for (int i = 0; i < transform.childCount; ++i)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	public void ShowObj()
	{
		// Only undoes HideObj. It reactivates every child, including any that were inactive before
		// the hide.
		if (isHideObj == true)
		{
			for (int i = 0; i < transform.childCount; ++i)
			{
				transform.GetChild(i).gameObject.SetActive(true);
			}

			isHideObj = false;
		}
	}
	#endregion

	#region SET_HIT_SHADER
	/// <summary>
	/// Ends the hit flash 0.05 seconds of scaled time after it starts, clearing the flag so the
	/// next hit can flash again.
	/// </summary>
	IEnumerator UpdateHitShader()
	{
		yield return new WaitForSeconds(0.05f);
		isHitShader = false;

		ResetHitShader();

		yield break;
	}

	/// <summary>
	/// While a flash is active, further hits do not restart it. Only skins currently using
	/// Custom/Diffuse Wrapped get a copy of their material switched to Custom/HitShader.
	/// ResetHitShader later switches back only those on Custom/HitShader.
	/// </summary>
	void StartHitShader()
	{
		if (isHitShader == true)
			return;

		hitStartTime = Time.realtimeSinceStartup;
		isHitShader = true;
		if (_skins != null)
		{
			Shader hitShader = Shader.Find("Custom/HitShader");
			foreach (var skin in _skins)
			{
				var material = new Material(hitShader);
				if (skin != null && skin.sharedMaterial != null && skin.sharedMaterial.shader.name.Equals("Custom/Diffuse Wrapped"))
				{
					material.CopyPropertiesFromMaterial(skin.sharedMaterial);
					material.shader = hitShader;
					skin.sharedMaterial = material;
				}
			}

			// Coroutines started by name are stopped by the same name. A new one is started only
			// on an active object, since inactive objects cannot run coroutines.
			StopCoroutine("UpdateHitShader");

			if (gameObject.activeSelf == true)
			{
				StartCoroutine("UpdateHitShader");
			}
		}
	}

	/// <summary>
	/// Reverses StartHitShader: skins on Custom/HitShader receive a fresh material copied from the
	/// current one, switched back to Custom/Diffuse Wrapped.
	/// </summary>
	public void ResetHitShader()
	{
		Shader originShader = Shader.Find("Custom/Diffuse Wrapped");
		if (_skins != null)
		{
			foreach (var skin in _skins)
			{
				var material = new Material(originShader);
				if (skin != null && skin.sharedMaterial != null && skin.sharedMaterial.shader.name.Equals("Custom/HitShader"))
				{
					material.CopyPropertiesFromMaterial(skin.sharedMaterial);
					material.shader = originShader;
					skin.sharedMaterial = material;
				}
			}
		}
	}
	#endregion

	#region SET_HP_MP_ETC

	/// <summary>
	/// Applies already-computed damage to this character. Order: attribute scaling, minimum-1 rule,
	/// life steal and reflect, shield and hp per battle type or arena forwarding, town points, then
	/// death handling or hit reactions. isFixDamage skips attribute scaling and is passed on to the
	/// hp-bar effect.
	/// </summary>
	public void SetDamageHP(Character attacker, ActiveSkillLevelData skill, int damage, bool playHitAnimation, bool isCritical, bool isFixDamage = false,
		bool isMinePassive = false, bool isPassive = false)
	{
		if (_isPortal || _isSummon || _isFriendHero)
			return;

		// Inactive, unbeatable, stateless or hidden characters take no damage.
		if (!this.gameObject.activeSelf || IsUnbeatable() || _currentState == null ||
			(_currentState != null && _currentState.StateType == CharacterStateType.eHide))
		{
			return;
		}

		//special attribute power plus

		if (isFixDamage == false && _attributeTableData != null && attacker != null && attacker._attributeTableData != null)
		{
			// The scale is chosen by this character's attack attribute and read from the
			// attacker's defense table at this character's attribute grade, divided by
			// kMaxAngularSpeed. Attribute types not listed leave the damage unchanged.
			switch (_attributeTableData.AttackAttributeType)
			{
				case OptionTypeEnum.kNONE_OPTION://무속성
					{
						damage = (int)(damage * (attacker._attributeTableData.DefenseNothing / kMaxAngularSpeed));
						break;
					}
				case OptionTypeEnum.kTREE:
					{
						damage = (int)(damage * (attacker._attributeTableData.DefenseTree[_attributeTableData.AttackAttributeGrade] / kMaxAngularSpeed));
						break;
					}
				case OptionTypeEnum.kFIRE:
					{
						damage = (int)(damage * (attacker._attributeTableData.DefenseFire[_attributeTableData.AttackAttributeGrade] / kMaxAngularSpeed));
						break;
					}
				case OptionTypeEnum.kLIGHT:
					{
						damage = (int)(damage * (attacker._attributeTableData.DefenseLight[_attributeTableData.AttackAttributeGrade] / kMaxAngularSpeed));
						break;
					}
				case OptionTypeEnum.kDARK:
					{
						damage = (int)(damage * (attacker._attributeTableData.DefenseDark[_attributeTableData.AttackAttributeGrade] / kMaxAngularSpeed));
						break;
					}
				case OptionTypeEnum.kWATER:
					{
						damage = (int)(damage * (attacker._attributeTableData.DefenseWater[_attributeTableData.AttackAttributeGrade] / kMaxAngularSpeed));
						break;
					}
			}
		}

		//데미지가 0으로 나가는 버그 확인
		if (damage == 0)
		{
			// Zero damage becomes 1; negative values are left as they are.
			damage = 1;
		}

		if (attacker != null && skill != null)
		{
			// Life steal adds three ten-thousandths sources: the skill option, the attacker's
			// buff, and, for passive hits, the attacker's passive option. For example, damage 1000
			// with a total of 2000 heals 200.
			int bloodSuckDamage = (int)(damage * (skill.CheckActiveOptionValue(OptionTypeEnum.kBLOOD_SUCKING) * 0.0001f));

			if (attacker.IsBuffOption(OptionTypeEnum.kBLOOD_SUCKING))
			{
				bloodSuckDamage += (int)(damage * (attacker.GetBuffOptionPoint(OptionTypeEnum.kBLOOD_SUCKING) * 0.0001f));
			}

			//현재 패시브 스킬 기능
			if (isPassive && attacker._passiveSkill != null && attacker._passiveSkill.SubOptionCodeData != null)
			{
				bloodSuckDamage += (int)(damage * (attacker._passiveSkill.CheckActiveOptionValue(OptionTypeEnum.kBLOOD_SUCKING) * 0.0001f));
			}

			if (bloodSuckDamage > 0)
			{
				BloodSucking(attacker, bloodSuckDamage);
			}

			int reflectDamage = 0;

			// A reflect buff reflects 1 plus its percentage. A triggered own passive also keeps
			// the reflect at least 1 before adding its option. The amount is passed negated.
			if (IsBuffOption(OptionTypeEnum.kDAMAGE_REFLECT))
			{
				reflectDamage = 1;
				reflectDamage += (int)(damage * (GetBuffOptionPoint(OptionTypeEnum.kDAMAGE_REFLECT) * 0.0001f));
			}

			//현재 패시브 스킬 기능
			if (isMinePassive && _passiveSkill != null && _passiveSkill.SubOptionCodeData != null)
			{
				if (reflectDamage < 1)
				{
					reflectDamage = 1;
				}

				reflectDamage += (int)(damage * (_passiveSkill.CheckActiveOptionValue(OptionTypeEnum.kDAMAGE_REFLECT) * 0.0001f));
			}

			if (reflectDamage > 0)
			{
				DamageReflect(attacker, -reflectDamage);
			}
		}

		// Outside PvP every character processes its damage; in PvP only the local player's own
		// character does.
		if (_pvpMode == false ||
			(_pvpMode == true && this == PlayerManager.Instance.GetPlayCharacter()))
		{
			if (_pvpMode == false)
			{
				if (BattleManager.Instance != null &&
					BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
				{
					if (attacker != null && attacker._isHero == true)
					{
						if (_isBoss == true)
						{
							// A boss in boss raid, outside crazy mode, records raid score, hero
							// total damage and the bar effect in this branch. _hp is not
							// subtracted here. In crazy mode nothing in this branch runs.
							if (BossRaidManager.Instance._isCrazyMode == false)
							{
								int shieldDamage = damage;
								if (_shield > 0)
									shieldDamage = SetShieldDamage(damage);

								if (_hp < shieldDamage)
								{
									shieldDamage = _hp;
								}

								BossRaidbattleUI.Instance.setScore(damage);

								attacker._totalDamage += damage;
								BossRaidbattleUI.Instance.setAddPoint(isCritical);

								if (_barUI != null)
								{
									_barUI.AddDamageEffect(-damage, isFixDamage);
								}

								if (_hp < 0)
								{
									_hp = 0;
								}
							}
						}
						else
						{
							int shieldDamage = damage;
							if (_shield > 0)
								shieldDamage = SetShieldDamage(damage);

							if (_barUI != null)
							{
								_barUI.AddDamageEffect(-damage, isFixDamage);
							}

							_hp = _hp - shieldDamage;

							if (_hp < 0)
							{
								_hp = 0;
							}

							BossRaidbattleUI.Instance.setAddPoint(isCritical);
						}
					}
					else if (attacker != null && attacker._isEnemy == false && attacker._isSummon == true)
					{
						if (_isBoss == true)
						{
							if (BossRaidManager.Instance._isCrazyMode == false)
							{
								int shieldDamage = damage;
								if (_shield > 0)
									shieldDamage = SetShieldDamage(damage);

								if (_hp < shieldDamage)
								{
									shieldDamage = _hp;
								}

								BossRaidbattleUI.Instance.setScore(damage);
								// Damage from a summon on the player side is credited to the
								// summon's owner, when it has one.
								if (((SummonCharacter)attacker)._owner != null)
								{
									((SummonCharacter)attacker)._owner._totalDamage += damage;
								}

								if (_barUI != null)
								{
									_barUI.AddDamageEffect(-damage, isFixDamage);
								}

								if (_hp < 0)
								{
									_hp = 0;
								}
							}
						}
						else
						{
							int shieldDamage = damage;
							if (_shield > 0)
								shieldDamage = SetShieldDamage(damage);

							if (_barUI != null)
							{
								_barUI.AddDamageEffect(-damage, isFixDamage);
							}

							_hp = _hp - shieldDamage;

							if (_hp < 0)
							{
								_hp = 0;
							}
						}
					}
					else
					{
						int shieldDamage = damage;
						if (_shield > 0)
							shieldDamage = SetShieldDamage(damage);

						if (_barUI != null)
						{
							_barUI.AddDamageEffect(-damage, isFixDamage);
						}

						_hp = _hp - shieldDamage;

						if (_hp < 0)
						{
							_hp = 0;
						}
					}
				}
				else
				{
					//NOT BOSS RAID
					int shieldDamage = damage;
					if (_shield > 0)
						shieldDamage = SetShieldDamage(damage);

					if (_barUI != null)
					{
						_barUI.AddDamageEffect(-damage, isFixDamage);
					}

					// The bar shows the full damage, while hp loses only what the shield did not
					// absorb. hp is clamped at 0.
					_hp = _hp - shieldDamage;

					if (_hp < 0)
					{
						_hp = 0;
					}
				}
			}
			else
			{
				//PVP
				if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._pvpArenaReady != null &&
					PvpArenaManager.Instance._pvpArenaReady.is_start == true &&
					_pvpUID == PvpArenaManager.Instance._pvpArenaReady.user_uid &&
					PlayerManager.Instance.GetPlayCharacter() == this)
				{
					// Arena damage is not applied locally. It is sent to the server only once the
					// match has started, and SetPvpDamage later applies the server's hp and
					// shield.
					PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_SetDamage(attacker._pvpUID,
																				_pvpUID, damage, playHitAnimation, attacker._isSummon);
				}
			}

			//town battle damage

			if (_isTownObject == true)
			{
				// Hits on town objects earn town-battle points and refresh their hp bar, except
				// during the scenario tutorial.
				if (ScenarioTutorialManager.Instance &&
					ScenarioTutorialManager.Instance._isScenarioTutorialPlay == true)
				{
					//do nothing
				}
				else
				{
					TownBattleManager.Instance.GetPoint(((TownObjectCharacter)this).Info.uid);
					TownBattleUI.Instance.UpdateTownObjectHpBar(this);
				}
			}


			//----------
			//          
			//사망 체크 
			//          
			//----------
			if (_hp <= 0)
			{
				//if target is character of dead, just remove target -> 공격자가 공격대상을 삭제 할 수 있는지 여부를 확인한다
				if (attacker._target == this && attacker._currentState.StateType != CharacterStateType.eSkill)
				{
					// A dying target is cleared from the attacker unless the attacker is
					// mid-skill, so a running skill keeps its target.
					attacker._target = null;
				}

				ChangeState(CharacterStateType.eDead);

				if (string.IsNullOrEmpty(_damageSound) == false)
				{
					// The damage sound always plays in team PvP; otherwise it plays only for
					// enemies.
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam)
					{
						SoundManager.Instance.PlaySound(_damageSound);
					}
					else
					{
						if (_isEnemy == true)
						{
							SoundManager.Instance.PlaySound(_damageSound);
						}
						//do nothing -> our side
						else
						{
							//do nothing
						}
					}
				}

				//Check Passive Skill of Attacker when attacked enemy is dead
				if (attacker._passiveSkill != null && attacker._passiveSkill.ConditionOptionCheck == true &&
					attacker._passiveSkill.ActionConditionType == ActionConditionType.kEnemy_Die &&
					attacker.passiveCoolTime != null && attacker.passiveCoolTime._waitCoolTime <= 0f)
				{
					// kEnemy_Die passives use the same cooldown, hp and rate gates as in
					// SetSkillDamage. This reuses the isPassive parameter, which life steal has
					// already consumed above.
					isPassive = true;

					if (isPassive == true && attacker._passiveSkill.HpCondition == true)
					{
						float hpPercent = (float)attacker._hp / (float)attacker._maxHp * kMaxAngularSpeed;

						if (hpPercent <= attacker._passiveSkill.ConditionHP_Max &&
							hpPercent >= attacker._passiveSkill.ConditionHP_Min)
						{
							isPassive = true;
						}
						else
						{
							isPassive = false;
						}
					}

					if (isPassive == true && attacker._passiveSkill.RateCondition == true)
					{
						int randomRate = NGUITools.RandomRange(1, 10000);

						if (randomRate <= attacker._passiveSkill.UseConditionRate)
						{
							isPassive = true;
						}
						else
						{
							isPassive = false;
						}
					}

					//Attacker Passive Skill Play
					if (isPassive == true)
					{
						if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
						{
							if (_pvpUID == PvpArenaManager.Instance._pvpArenaReady.user_uid)
							{
								PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Passive(attacker._pvpUID);
							}
						}
						else
						{
							attacker.PassiveSkillTargetCheck(attacker, attacker._passiveSkill);
						}
					}
				}

				// In these battle types, the death of the local player's character switches to
				// another hero when one is available.
				switch (BattleManager.Instance.GetCurrentBattleType())
				{
					case BattleTypeEnum.kAdvQuest:
					case BattleTypeEnum.kTownBattle:
					case BattleTypeEnum.kChallengeTower:
						{
							//게임패배 체크
							if (PlayerManager.Instance &&
								PlayerManager.Instance.GetPlayCharacter() == this &&
								PlayerManager.Instance.GetPlayCharacter()._currentState.StateType == CharacterStateType.eDead &&
								PlayerManager.Instance.CanChangeHero() == true)
							{
								PlayerManager.Instance.AutoChangeHero();
							}

							break;
						}
				}
			}
			else
			{
				//------------
				//            
				//자동타겟 확인
				//            
				//------------
				if (_target == null && _pvpMode == false && _isEnemy == true)
				{
					// An untargeted enemy outside PvP turns on whoever hit it.
					_target = attacker;
				}

				//------------
				//            
				//공격사운드 확인
				//            
				//------------
				if (string.IsNullOrEmpty(_damageSound) == false)
				{
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam)
					{
						SoundManager.Instance.PlaySound(_damageSound);
					}
					else
					{
						if (_isEnemy == true)
						{
							SoundManager.Instance.PlaySound(_damageSound);
						}
						//do nothing -> our side
						else
						{
							//do nothing
						}
					}
				}

				//------------
				//            
				//특수한 히트 에니메이션의 무력화 및 조건부 히터 차단 아마도 구버전의 산물
				//            
				//------------
				if (_isTownObject == true)
				{
					//--------------------------
					//                          
					//town object is special one
					//                          
					//--------------------------
					PlayAnimation("damage");
				}
				else if (playHitAnimation == true && _currentState.StateType != CharacterStateType.eDead &&
					_currentState.StateType == CharacterStateType.eStop)
				{
					// Town objects always play the damage animation; other characters play it only
					// when asked and currently in the stop state.
					PlayAnimation("damage");
				}
			}
		}
	}

	/// <summary>
	/// Returns the damage left after draining DEFENSE_SHIELD buffs in list order. Each gauge is
	/// deducted from both the buff and _shield, and emptied buffs are removed. For example, gauges
	/// 30 then 50 against 60: the first is consumed and removed, leaving 30, then the second drops
	/// to 20 and 0 is returned.
	/// </summary>
	public int SetShieldDamage(int val)
	{
		if (IsBuffOption(OptionTypeEnum.kDEFENSE_SHIELD))
		{
			for (int i = 0; i < _buffList.Count; ++i)
			{
				if (_buffList[i]._optionType_1 == OptionTypeEnum.kDEFENSE_SHIELD)
				{
					//--------------------------
					//                          
					//보호막이 대미지보다 크다면
					//                          
					//--------------------------
					if (_buffList[i]._shieldGage > val)
					{
						_shield -= val;
						_buffList[i]._shieldGage -= val;
						val = 0;
						break;
					}

					_shield -= _buffList[i]._shieldGage;
					val -= _buffList[i]._shieldGage;

					// RemoveBuff shifts later items down, so i is stepped back to check the next
					// buff in the list on this pass.
					RemoveBuff(_buffList[i]);
					--i;
				}//if (_buffList[i]._optionType_1 == OptionTypeEnum.kDEFENSE_SHIELD)
			}//for (int i = 0; i < _buffList.Count; ++i)
		}//if (IsBuffOption(OptionTypeEnum.kDEFENSE_SHIELD))

		return val;
	}

	/// <summary>
	/// Applies server-decided arena results: hp is set directly and the shield is synced to the
	/// server value. A positive shield updates the existing shield buff or clears a stale local
	/// shield. A zero shield removes the buff. The hit effect always plays, and hp at or below 0
	/// clears the target and enters the dead state.
	/// </summary>
	public void SetPvpDamage(Character attacker, int damage, int hp, int shield, bool playHitAnimation)
	{
		_hp = hp;

		if (shield > 0)
		{
			Buff foundBuff = _buffList.Find(val => val._optionType_1 == OptionTypeEnum.kDEFENSE_SHIELD);

			if (foundBuff != null)
			{
				_shield = foundBuff._shieldGage = shield;
			}
			else
			{
				if (_shield > 0)
				{
					_shield = 0;
					_maxShield = 0;
				}
			}
		}
		else
		{
			Buff foundBuff = _buffList.Find(val => val._optionType_1 == OptionTypeEnum.kDEFENSE_SHIELD);

			if (foundBuff != null)
			{
				RemoveBuff(foundBuff);
				_shield = 0;
				_maxShield = 0;
			}
			else
			{
				if (_shield > 0)
				{
					_shield = 0;
					_maxShield = 0;
				}
			}
		}

		CharacterAddEffect(EffectID.kHit, false);

		if (_hp <= 0)
		{
			_target = null;
			ChangeState(CharacterStateType.eDead);
		}
	}
	#endregion
}
