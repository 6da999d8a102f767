/*
 * Runs passive skills for a Character. PassiveSkillTargetCheck picks who receives a triggered
 * passive from the skill's ApplyTarget and the current battle type, then calls PassiveSkillPlay on
 * each receiver. PassiveSkillPlay walks the skill's sub-options and, for each one whose happen
 * check passes, applies damage, buffs, debuffs, crowd control, heals or cooldown changes to the
 * receiving character. The cooldown options call back into SkillCoolTimeDecrease and
 * SkillCoolTimeResetSkill. DamageReflect deals reflected damage, either locally or, in PvP mode,
 * by sending it to PvpArenaManager. Receiver lists come from the shared PlayerManager,
 * PvpArenaManager, PvpTeamManager and CharacterManager singletons.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Character : MonoBehaviour
    {
        /// <summary>
        /// Reflects reflectPoint damage back onto attacker. Outside PvP mode the HP change is made
        /// here; in PvP mode no HP is changed and only a damage message is sent.
        /// </summary>
        public void DamageReflect(Character attacker, int reflectPoint)
        {
            if (!_pvpMode)
            {
                // The bar is given the full reflectPoint, even when it exceeds the attacker's
                // remaining HP.
                if (attacker._barUI != null)
                {
                    attacker._barUI.AddDamageEffect(reflectPoint);
                }

                attacker._hp -= reflectPoint;
                // Clamps at zero: with 30 HP and 50 reflected, HP becomes -20 and is then set to
                // 0.
                if (attacker._hp < 0) attacker._hp = 0;

            }
            else
            {
                // The message goes out only when arena readiness data exists, the match has
                // started and the ready data's user_uid equals this character's pvp UID; in every
                // other case the reflect has no effect.
                if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._pvpArenaReady != null)
                {
                    if (PvpArenaManager.Instance._pvpArenaReady.is_start)
                    {
                        if (PvpArenaManager.Instance._pvpArenaReady.user_uid == _pvpUID)
                        {
                            PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_SetDamage(_pvpUID, attacker._pvpUID, reflectPoint, false, _isSummon);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies value to every cooldown entry except the one whose skill button holds skillID,
        /// so that skill is left out. Entries with no SkillButton are never skipped and always
        /// receive the decrease. Nothing happens when _skillCoolTime is null.
        /// </summary>
        public void SkillCoolTimeDecrease(int skillID, float value)
        {
            if (_skillCoolTime != null)
            {
                for (int i = 0; i < _skillCoolTime.Count; ++i)
                {
                    if (_skillCoolTime[i].SkillButton != null && _skillCoolTime[i].SkillButton._skillData.id == skillID)
                        continue;
                   
                    _skillCoolTime[i].SetDecCoolTime(value);
                }
            }
        }

        /// <summary>
        /// Resets every cooldown entry except the one whose skill button holds skillID; entries
        /// with no SkillButton are reset too. Nothing happens when _skillCoolTime is null.
        /// </summary>
        public void SkillCoolTimeResetSkill(int skillID)
        {
            if (_skillCoolTime != null)
            {
                for (int i = 0; i < _skillCoolTime.Count; ++i)
                {
                    if (_skillCoolTime[i].SkillButton != null && _skillCoolTime[i].SkillButton._skillData.id == skillID)
                        continue;

                    _skillCoolTime[i].SetCoolTimeReset();
                }
            }
        }
        /// <summary>
        /// Entry point when a passive triggers: restarts its cooldown, then chooses receivers from
        /// skilldata.ApplyTarget. The Self, SelfTeam, SelfAlly and DamagedSelfArea branches pass
        /// this character as the source to PassiveSkillPlay, while Target, TargetArea and
        /// DamagedTarget pass attacker.
        /// </summary>
        public void PassiveSkillTargetCheck(Character attacker, PassiveSkillLevelData skilldata)
        {
            // A null attacker stops everything, including the cooldown restart below.
            if (attacker == null)
                return;

            // The cooldown is restarted before any receiver checks, so a Target or TargetArea
            // branch that returns early has still started it. The SkillCoolTime component is added
            // once, lazily, and reused on later triggers.
            if (skilldata.CoolTime_Calcul > 0)
            {
                if (passiveCoolTime == null)
                     passiveCoolTime = gameObject.AddComponent<SkillCoolTime>();

                passiveCoolTime.ResetCoolTime();
            }

            switch (skilldata.ApplyTarget)
            {
                case PassiveApplyTarget.Self:
                    PassiveSkillPlay(this, skilldata);
                    break;
                // SelfTeam: this character always receives the passive first, and count starts at
                // 1 to include it, so ApplyTargetCount is the total number of receivers. With
                // ApplyTargetCount 3, this character plus at most two living teammates receive it;
                // with 1 or less, only this character does.
                case PassiveApplyTarget.SelfTeam:
                    if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
                    {
                        int count = 1;
                        PassiveSkillPlay(this, skilldata);
                        // When this character's UID is the player's target UID, teammates come
                        // from PlayerManager.Heros; otherwise the hero list comes from the
                        // all-user info entry whose user_uid matches this character's pvp UID.
                        if (_pvpUID == PvpArenaManager.Instance.GetPlayerTargetUID())
                        {
                            for (int i = 0; i < PlayerManager.Instance.Heros.Count; i++)
                            {
                                if (count >= skilldata.ApplyTargetCount)
                                    break;
                                if (PlayerManager.Instance.Heros[i] == null) continue;
                                if (PlayerManager.Instance.Heros[i] == this)
                                    continue;

                                if (PlayerManager.Instance.Heros[i].IsDead) continue;


                                // Heroes on the other side are passed over and do not count toward
                                // ApplyTargetCount.
                                if (PlayerManager.Instance.Heros[i]._isEnemy == _isEnemy)
                                {
                                    PlayerManager.Instance.Heros[i].PassiveSkillPlay(this, skilldata);
                                    count++;
                                }
                            }
                        }
                        else
                        {
                            HeroCharacter[] pvpMyHeroList = null;

                            // The loop does not stop at a match, so if several entries share the
                            // UID the last one wins; with no match the list stays null and only
                            // this character receives the passive.
                            for (int i = 0; i < PvpArenaManager.Instance._pvpArenaAllUserHeroInfo.user_info_list.Length; i++)
                            {
                                if (_pvpUID == PvpArenaManager.Instance._pvpArenaAllUserHeroInfo.user_info_list[i].user_uid)
                                {
                                    pvpMyHeroList = PvpArenaManager.Instance._pvpArenaAllUserHeroInfo.user_info_list[i].heroCharacter;
                                }
                            }

                            if (pvpMyHeroList != null)
                            {
                                for (int i = 0; i < pvpMyHeroList.Length; i++)
                                {
                                    if (count >= skilldata.ApplyTargetCount)
                                        break;
                                    if (pvpMyHeroList[i] == null) continue;
                                    if (pvpMyHeroList[i] == this)
                                        continue;

                                    if (pvpMyHeroList[i].IsDead) continue;

                                    if (pvpMyHeroList[i]._isEnemy == _isEnemy)
                                    {
                                        pvpMyHeroList[i].PassiveSkillPlay(this, skilldata);
                                        count++;
                                    }
                                }
                            }
                        }
                    }
                    else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam)
                    {
                        int count = 1;
                        PassiveSkillPlay(this, skilldata);
                        // The party list is chosen by _isEnemy, and members are not compared by
                        // side inside the loop.
                        if (_isEnemy)
                        {
                            for (int i = 0; i < PvpTeamManager.Instance._enemmyParty.Count; i++)
                            {
                                if (count >= skilldata.ApplyTargetCount)
                                    break;
                                if (PvpTeamManager.Instance._enemmyParty[i] == null) continue;
                                if (PvpTeamManager.Instance._enemmyParty[i] == this)
                                    continue;

                                if (PvpTeamManager.Instance._enemmyParty[i].IsDead) continue;
                                PvpTeamManager.Instance._enemmyParty[i].PassiveSkillPlay(this, skilldata);
                                count++;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < PvpTeamManager.Instance._playerParty.Count; i++)
                            {
                                if (count >= skilldata.ApplyTargetCount)
                                    break;
                                if (PvpTeamManager.Instance._playerParty[i] == null) continue;
                                if (PvpTeamManager.Instance._playerParty[i] == this)
                                    continue;

                                if (PvpTeamManager.Instance._playerParty[i].IsDead) continue;
                                PvpTeamManager.Instance._playerParty[i].PassiveSkillPlay(this, skilldata);
                                count++;
                            }
                        }
                    }
                    else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid
                        || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
                    {
                        int count = 1;
                        PassiveSkillPlay(this, skilldata);
                        List<Character> chrList = CharacterManager.Instance.GetCharacters();
                        for (int i = 0; i < chrList.Count; ++i)
                        {
                            if (count >= skilldata.ApplyTargetCount)
                                break;
                            if (chrList[i] == null)
                                continue;
                            if (chrList[i] == this)
                                continue;
                            if (chrList[i]._isPortal)
                                continue;

                            if (chrList[i].IsDead)
                                continue;

                            if (chrList[i]._isEnemy == _isEnemy)
                            {
                                chrList[i].PassiveSkillPlay(this, skilldata);
                                count++;
                            }
                        }
                    }
                    else
                    {
                        // Other battle types spread the passive only for the player's own heroes;
                        // for an enemy or a friend hero only this character receives it.
                        int count = 1;
                        PassiveSkillPlay(this, skilldata);
                        if (!_isEnemy && !_isFriendHero)
                        {
                            for (int i = 0; i < PlayerManager.Instance.Heros.Count; i++)
                            {
                                if (count >= skilldata.ApplyTargetCount)
                                    break;
                                if (PlayerManager.Instance.Heros[i] == null) continue;
                                if (PlayerManager.Instance.Heros[i] == this)
                                    continue;

                                if (PlayerManager.Instance.Heros[i].IsDead) continue;

                                if (PlayerManager.Instance.Heros[i]._isEnemy == _isEnemy)
                                {
                                    PlayerManager.Instance.Heros[i].PassiveSkillPlay(this, skilldata);
                                    count++;
                                }
                            }
                        }
                        
                    }
                    break;
                // SelfAlly works like SelfTeam but also skips hidden characters, and in PvP arena
                // only this character receives the passive.
                case PassiveApplyTarget.SelfAlly:
                    if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam)
                    {
                        int count = 1;
                        PassiveSkillPlay(this, skilldata);
                        if (_isEnemy)
                        {
                            for (int i = 0; i < PvpTeamManager.Instance._enemmyParty.Count; i++)
                            {
                                if (count >= skilldata.ApplyTargetCount)
                                    break;
                                if (PvpTeamManager.Instance._enemmyParty[i] == null) continue;
                                if (PvpTeamManager.Instance._enemmyParty[i] == this)
                                    continue;

                                if (PvpTeamManager.Instance._enemmyParty[i].IsDead || PvpTeamManager.Instance._enemmyParty[i].IsHide()) continue;
                                PvpTeamManager.Instance._enemmyParty[i].PassiveSkillPlay(this, skilldata);
                                count++;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < PvpTeamManager.Instance._playerParty.Count; i++)
                            {
                                if (count >= skilldata.ApplyTargetCount)
                                    break;
                                if (PvpTeamManager.Instance._playerParty[i] == null) continue;
                                if (PvpTeamManager.Instance._playerParty[i] == this)
                                    continue;

                                if (PvpTeamManager.Instance._playerParty[i].IsDead || PvpTeamManager.Instance._playerParty[i].IsHide()) continue;
                                PvpTeamManager.Instance._playerParty[i].PassiveSkillPlay(this, skilldata);
                                count++;
                            }
                        }



                    }
                    else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
                    {
                        PassiveSkillPlay(this, skilldata);
                    }
                    else
                    {
                        // Candidates are taken in CharacterManager's list order, so when
                        // ApplyTargetCount is smaller than the number of allies, that order
                        // decides which allies are reached.
                        int count = 1;
                        PassiveSkillPlay(this, skilldata);
                        List<Character> chrList = CharacterManager.Instance.GetCharacters();
                        
                        for (int i = 0; i < chrList.Count; ++i)
                        {
                            if (count >= skilldata.ApplyTargetCount)
                                break;
                            if (chrList[i] == null)
                                continue;
                            if (chrList[i] == this)
                                continue;
                            if (chrList[i].IsDead || chrList[i].IsHide()) continue;

                            if (chrList[i]._isEnemy == _isEnemy)
                            {
                                chrList[i].PassiveSkillPlay(this, skilldata);
                                count++;
                            }
                        }
                    }
                    break;
                case PassiveApplyTarget.Target:
                    // Target and TargetArea run only when this character's current target is
                    // another character, and only against an opposing side.
                    if (_target != this)
                    {
                        // These returns leave the whole method, not just the switch; the cooldown
                        // restarted above stays running.
                        if (_target == null)
                            return;
                        if (_target.IsDead || _target.IsHide())
                            return;
                        if (_target._isEnemy == _isEnemy)
                            return;

                        // The receiver is this character's current target, but the source passed
                        // on is attacker, not this character.
                        _target.PassiveSkillPlay(attacker, skilldata);
                    }
                    break;
                case PassiveApplyTarget.TargetArea:
                    if (_target != this)
                    {
                        if (_target == null)
                            return;
                        if (_target._currentState.StateType == CharacterStateType.eHide|| _target._currentState.StateType == CharacterStateType.eDead)
                            return;
                        if (_target._isEnemy == _isEnemy)
                            return;

                        _target.PassiveSkillPlay(attacker, skilldata);
                        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
                        {
                            if (_target._isEnemy != _isEnemy)
                            {
                                // The main target has already received the passive, so
                                // ApplyTargetCount - 1 is passed as the count for the area search
                                // around the target: ApplyTargetCount 4 passes 3. Each found
                                // character gets attacker as its source.
                                List<Character> chrList = CharacterManager.Instance.GetFindTargetDistance(_target, skilldata.ApplyTargetArea, skilldata.ApplyTargetCount - 1, true);
                                for (int i = 0; i < chrList.Count; ++i)
                                {
                                    chrList[i].PassiveSkillPlay(attacker, skilldata);
                                }

                            }
                        }
                        else
                        {
                            if (_target._isEnemy != _isEnemy)
                            {
                                List<Character> chrList = CharacterManager.Instance.GetFindTargetDistance(_target, skilldata.ApplyTargetArea, skilldata.ApplyTargetCount - 1, true);
                                for (int i = 0; i < chrList.Count; ++i)
                                {
                                    chrList[i].PassiveSkillPlay(attacker, skilldata);
                                }
                            }
	                    }
                    }
                    break;
                // DamagedTarget applies the passive to the attacker, with the attacker also as its
                // source.
                case PassiveApplyTarget.DamagedTarget:
                    attacker.PassiveSkillPlay(attacker, skilldata);
                    break;
                case PassiveApplyTarget.DamagedSelfArea:
                    // Searches around this character rather than a target, with false as the last
                    // argument and ApplyTargetCount - 1 as the count; this character is the source
                    // for each receiver.
                    List<Character> chrAreaList = CharacterManager.Instance.GetFindTargetDistance(this, skilldata.ApplyTargetArea, skilldata.ApplyTargetCount - 1, false);
                    for (int i = 0; i < chrAreaList.Count; ++i)
                    {
                        chrAreaList[i].PassiveSkillPlay(this, skilldata);
                    }
                    break;
                // SelfAllyArea and any other value do nothing beyond the cooldown restart above.
                case PassiveApplyTarget.SelfAllyArea:
                    break;
		    default:
                    break;
            }
        }
        /// <summary>
        /// Applies a passive's sub-options to this character, the receiver, with attacker as the
        /// source. Index i also indexes SubOption_Factor1_List, SubOption_Factor2_List and
        /// OptionCodeData, so those arrays must line up with SubOptionCodeData. A null
        /// SubOptionCodeData makes the call do nothing.
        /// </summary>
        public void PassiveSkillPlay(Character attacker, PassiveSkillLevelData skill)
        {
            if (skill.SubOptionCodeData != null)
            {
                for (int i = 0; i < skill.SubOptionCodeData.Length; ++i)
                {
                    // Each option fires only if OptionHappenCheck passes for index i and the
                    // attacker's HitCount, which CharacterAnimationEvent raises on every attack
                    // and skill-hit event.
                    if (skill.OptionHappenCheck(i, attacker.HitCount))
                    {
                        switch (skill.SubOptionCodeData[i].OptionKind)
                        {
                            case SkillOptionKind.kDamaged:
                                // Damage options are blocked by IsUnbeatable. Each DOT application
                                // adds a new DotDamage component, so repeated triggers add
                                // separate components; fixed damage passes Factor1 straight to
                                // SetDamageHP.
                                if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kDOT_DAMAGE)
                                {
                                    if (!IsUnbeatable())
                                    {
                                        DotDamage dotProcess = (gameObject.AddComponent<DotDamage>());
                                        if (dotProcess)
                                        {
                                            dotProcess.Setup(attacker, this, skill, i);
                                        }
                                    }
                                }
                                else if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kDAMAGE_FIX)
                                {
                                    if (!IsUnbeatable())
                                    {
                                        SetDamageHP(attacker, null, skill.SubOption_Factor1_List[i], false, false, true);
                                    }
                                }
                                break;

                            case SkillOptionKind.kBuff:
                                if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kBUFF_CLEAR)		// 모든 버프 삭제
                                {
                                // The buff clear is blocked by either IsUnbeatable or IsMezImmune.
                                if (!IsUnbeatable() && !IsMezImmune())
                                    BuffClearSkill(SkillOptionKind.kBuff);
                                }
                                else if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.KBUFFTIME_UP)		// 버프 유지시간 증가
                                {
                                    // Factor1 is divided by 100 and truncated, so 250 gives 2 and
                                    // any value under 100 gives 0.
                                    BuffTimeIncreaseOrDecreaseSkill(SkillOptionKind.kBuff, (int)(skill.SubOption_Factor1_List[i] / 100.0f));
                                }                                
                                else
                                {
                                    // This test reads OptionCodeData at index i, not
                                    // SubOptionCodeData. When it matches blood sucking or damage
                                    // reflect and Factor2 is positive, the buff is added with no
                                    // source, and break leaves the switch, skipping the DOT heal
                                    // test below.
                                    if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kBLOOD_SUCKING
                                    || skill.OptionCodeData[i].OptionType == OptionTypeEnum.kDAMAGE_REFLECT)
                                    {
                                        if (skill.SubOption_Factor2_List[i] > 0)
                                        {
                                            AddBuff(skill, i, null);
                                            break;
                                        }
                                    }

                                    if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kDOT_HEAL )
                                    {
                                        // A DOT heal keeps attacker as its source; every other
                                        // buff is added with null.
                                        AddBuff(skill, i, attacker);
                                    }
                                    else
                                    {
                                        AddBuff(skill, i, null);
                                    }
                                }
                                break;

                            case SkillOptionKind.kDeBuff:
                                if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kBUFF_CLEAR)		// 모든 버프 삭제
                                {
                                    // Under kDeBuff, BUFF_CLEAR removes debuff-kind entries and,
                                    // unlike the buff case, checks no immunity.
                                    BuffClearSkill(SkillOptionKind.kDeBuff);
                                }
                                else if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kHEAL_IMPOSSIBLE)		// 힐 불가
                                {
                                    // Existing heal-kind entries are cleared before the heal block
                                    // itself is added.
                                    BuffClearSkill(SkillOptionKind.kHeal);
                                    AddBuff(skill, i, null);
                                }
                                else if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.KBUFFTIME_DOWN)		// 버프 유지시간 감소
                                {
                                    // Truncates Factor1 / 100 and negates it, so 250 gives -2; it
                                    // changes buff-kind durations, not debuff durations.
                                    BuffTimeIncreaseOrDecreaseSkill(SkillOptionKind.kBuff, -(int)(skill.SubOption_Factor1_List[i] * 0.01f));
                                }
                                else
                                {
                                    // Any other debuff is blocked by IsUnbeatable or IsMezImmune.
                                    if(!IsUnbeatable() && !IsMezImmune())
                                        AddBuff(skill, i, null);
                                }
                                break;

                            case SkillOptionKind.kCrowdControl:
                            // All crowd control is skipped under IsMezImmune; knockback and pull
                            // pass null as the first argument and are not blocked by IsUnbeatable.
                            if (!IsMezImmune())
                            {
                                if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kKNOCKBACK)		// 넉백
                                {
                                    SkillKnockBack(null, attacker, skill);
                                }
                                else if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kPULL)		// 당겨오기
                                {
                                    SkillPull(null, attacker, skill);
                                }
                                else if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kSTUN)		// 기절
                                {
                                    if (IsDead == false && !IsUnbeatable() && !IsMezImmune())
                                    {
                                        ChangeState(CharacterStateType.eStun);
                                        // The cast assumes ChangeState has put a
                                        // CharacterStunState into _currentState; if not, it throws
                                        // InvalidCastException. Factor1 and the option's
                                        // StateEffectID go to SetStunDurationTime.
                                        CharacterStunState stun = (CharacterStunState)_currentState;
                                        stun.SetStunDurationTime(skill.SubOption_Factor1_List[i], skill.SubOptionCodeData[i].StateEffectID);
                                        // In PvP mode the stun is also reported to PvpArenaManager
                                        // with this character's UID and the skill ID.
                                        if (_pvpMode)
                                        {
                                            if (PvpArenaManager.Instance != null)
                                            {
                                                PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Stun_Notice(_pvpUID, skill.ID);
                                            }
                                        }
                                    }
                                }
                                else if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kNOTMOVE)		// 이동불가
                                {
                                    AddBuff(skill, i, null);
                                }
                            }
                                break;
                            case SkillOptionKind.kHeal:
                                {
                                    // Heal options do nothing while a HEAL_IMPOSSIBLE buff option
                                    // is on this character.
                                    if (IsBuffOption(OptionTypeEnum.kHEAL_IMPOSSIBLE))
                                        break;

                                    Heal(skill, i, attacker);
                                }
                                break;

                            case SkillOptionKind.kNone:
                                if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kCOOLTIME_DECREASE)		// 쿨타임 감소
                                {
                                    // Factor1 is read as a percentage: 30 becomes 0.3f for
                                    // SetDecCoolTime. skill.ID is passed as the skill to leave
                                    // out.
                                    SkillCoolTimeDecrease(skill.ID, skill.SubOption_Factor1_List[i] * 0.01f);
                                }
                                else if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kCOOLTIME_RESET)		// 쿨타입 초기화
                                {
                                    // Resets all other skill cooldowns, leaving out the one that
                                    // matches skill.ID.
                                    SkillCoolTimeResetSkill(skill.ID);
                                }
                                break;
                        }
                    }
                }
            }

        }
    }
