/*
 * Applies incoming skill hits and their side effects to a character, removes buffs, and sums the
 * stat values used in combat. Damage drops hits on portals and friend heroes, and on bosses whose
 * entrance has not finished. It then sends each hit either to SetShapeRangeType, which gathers
 * characters on the chosen side inside the skill's radius or cone up to ApplyTargetCount, or
 * straight to SetSkillDamage on this character. SetAlwaysOptionEvent rolls the skill's option rate
 * and applies each option entry as damage, a buff or debuff, crowd control, a heal or a cooldown
 * change. RemoveBuff undoes the side effects of a speed or shield buff and then recomputes attack
 * animation speed through SetAttackSpeed. The accuracy, evasion, critical and damage-reduction
 * getters add up buff, item, costume, constellation, leader skill and passive values.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Character : MonoBehaviour {

    /// <summary>
    /// The Contains check makes a null buff, a missing list or a buff that was already removed a
    /// no-op, so repeat calls are harmless. A run-speed buff resets movement to _runSpeed, and a
    /// shield buff zeroes both the current and the maximum shield. Every other buff is only removed
    /// and destroyed. Attack speed is recomputed after every removal, whatever kind of buff was
    /// removed.
    /// </summary>
    public void RemoveBuff(Buff buff) {
        if (buff != null && this._buffList != null && this._buffList.Contains(buff)) {
            this._buffList.Remove(buff);
            if (buff._optionType_1 == OptionTypeEnum.kRUN_SPEED_RATE) {
                this.SetMoveSpeed(this._runSpeed);
            }
            else if (buff._optionType_1 == OptionTypeEnum.kDEFENSE_SHIELD) {
                this._shield = 0;
                this._maxShield = 0;
            }

            GameObject.Destroy(buff);
            SetAttackSpeed();
        }
    }

    /// <summary>
    /// Sets the playback speed of the attack1 and attack2 clips to 1 plus the summed attack-speed
    /// rate. It returns at once when there is no animation component. Each source value is divided
    /// by kMaxAngularSpeed before the values are added. A leader skill value is added only when
    /// leaderSkill is set.
    /// </summary>
    void SetAttackSpeed() {
        if (_animation == null) {
            return;
        }

        float tAttackSpeedPoint = GetBuffOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed;
        tAttackSpeedPoint += GetItemOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed;
        tAttackSpeedPoint += GetCostumeOption(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed;
        if (leaderSkill != null) {
            tAttackSpeedPoint += GetLeaderSkillOptionPoint(OptionTypeEnum.kATTACK_SPEED_RATE) / kMaxAngularSpeed;
        }

        // The lower clamp keeps the clip speed at 0.5 or above. For example, summed values of 0.2
        // and -0.9 give -0.7, which is raised to -0.5, so the speed becomes 0.5. There is no upper
        // clamp.
        if (tAttackSpeedPoint < -0.5f) {
            tAttackSpeedPoint = -0.5f;
        }

        {
            // The clip is named "<DataCode>_attack1". If the animation component does not hold it
            // yet, the clip is loaded from the character's animation resource folder and added
            // under that name, and only then is its speed set. If loading fails, the speed is left
            // unset.
            string tAnimationName = string.Format("{0}_{1}", DataCode, "attack1");
            if (animation[tAnimationName] != null) {
                animation[tAnimationName].speed = 1 + tAttackSpeedPoint;
            }
            else {
                string tAnimationPath = string.Format("Resources/Arts/Character/Animation/{0}/{1}"
                                        , DataCode
                                        , tAnimationName);
                AnimationClip tAnimationClip
                            = ResourceManager.Instance.RetrieveObject<AnimationClip>(tAnimationPath);
                if (tAnimationClip != null) {
                    // Each clip loaded here is recorded in _anmationResList as well as added to
                    // the animation component.
                    _anmationResList.Add(tAnimationClip);
                    _animation.AddClip(tAnimationClip, tAnimationName);
                }
                if (animation[tAnimationName] != null) {
                    animation[tAnimationName].speed = 1 + tAttackSpeedPoint;
                }
            }
        }
        {
            // Does the same as the attack1 block for the "<DataCode>_attack2" clip, using the same
            // clamped speed.
            string tAnimationName2 = string.Format("{0}_{1}", DataCode, "attack2");
            if (animation[tAnimationName2] != null) {
                animation[tAnimationName2].speed = 1 + tAttackSpeedPoint;
            }
            else {
                string tAnimationPath = string.Format("Resources/Arts/Character/Animation/{0}/{1}"
                                        , DataCode
                                        , tAnimationName2);
                AnimationClip tAnimationClip
                            = ResourceManager.Instance.RetrieveObject<AnimationClip>(tAnimationPath);
                if (tAnimationClip != null) {
                    _anmationResList.Add(tAnimationClip);
                    _animation.AddClip(tAnimationClip, tAnimationName2);
                }
                if (animation[tAnimationName2] != null) {
                    animation[tAnimationName2].speed = 1 + tAttackSpeedPoint;
                }
            }
        }
    }

    /// <summary>
    /// Takes the first entry each pass instead of enumerating the list, because RemoveBuff shrinks
    /// the list. This also runs each buff's restore step and the attack-speed recompute.
    /// </summary>
    public void RemoveAllBuff() {
        while (this._buffList.Count > 0) {
            this.RemoveBuff(this._buffList[0]);
        }
    }

    /// <summary>
    /// Entry point for a skill hit on this character. The character it is called on is the hit
    /// target, and attacker is the caster. waitTime and _HitCount are passed unchanged to whichever
    /// character ends up taking the damage.
    /// </summary>
    public void Damage(Character attacker, int damage, ActiveSkillLevelData skill, int _HitCount, float waitTime = 0) {
        // Portals and friend heroes never take skill hits.
        if (_isPortal || _isFriendHero) {
            return;
        }

        // Outside a scenario tutorial, in adventure quest or challenge tower battles, a boss
        // ignores hits when QuestManager reports that its entrance has not played yet or is still
        // playing. The check reduces to "not played, or playing". If
        // ScenarioTutorialManager.Instance is missing, the whole check is skipped.
        if (ScenarioTutorialManager.Instance && !ScenarioTutorialManager.Instance._isScenarioTutorialPlay && BattleManager.Instance != null) {
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower) {
                if (_isBoss) {
                    if (QuestManager.Instance != null && (!QuestManager.Instance._isBossAppearPlay ||
                            (QuestManager.Instance._isBossAppearPlay && QuestManager.Instance._isBossAppearPlaing))) {
                        return;
                    }
                }
            }
        }

        // Range and cone shapes are centred on the attacker (false). Target-range and guidance
        // shapes are centred on this character (true). Direction, chain and line shapes reach only
        // this character. Any other shape type does nothing.
        if (skill.skillInfoData.ShapeType == SkillShapeType.kRange) {
            this.SetShapeRangeType(attacker, damage, skill, false, _HitCount, waitTime);
        }
        else if (skill.skillInfoData.ShapeType == SkillShapeType.kTargetRange) {
            this.SetShapeRangeType(attacker, damage, skill, true, _HitCount, waitTime);
        }
        else if (skill.skillInfoData.ShapeType == SkillShapeType.kCorn) {
            this.SetShapeRangeType(attacker, damage, skill, false, _HitCount, waitTime);
        }
        else if (skill.skillInfoData.ShapeType == SkillShapeType.kGuidance) {
            this.SetShapeRangeType(attacker, damage, skill, true, _HitCount, waitTime);
        }
        else if (skill.skillInfoData.ShapeType == SkillShapeType.kDirection) {
            this.SetTargetType(attacker, damage, skill, _HitCount, waitTime);
        }
        else if (skill.skillInfoData.ShapeType == SkillShapeType.kChain) {
            this.SetTargetType(attacker, damage, skill, _HitCount, waitTime);
        }
        else if (skill.skillInfoData.ShapeType == SkillShapeType.kLine) {
            this.SetTargetType(attacker, damage, skill, _HitCount, waitTime);
        }
    }

    // 대상 중심 원, 가이드 원, 범위
    public void SetShapeRangeType(Character attacker, int damage, ActiveSkillLevelData skill, bool _isTarget, int _HitCount, float waitTime = 0) {
        // A self skill affects only this character. For ally and enemy skills, the set of
        // characters hit depends on the attacker's side, this character's side and PvP arena mode.
        // ApplyTarget values other than self, ally and enemy do nothing.
        if (skill.skillInfoData.ApplyTarget == SkillApplyTarget.kSelf) {
            SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
        }
        else if (skill.skillInfoData.ApplyTarget == SkillApplyTarget.kAlly) {
            List<Character> characters = CharacterManager.Instance.GetCharacters();
            int checkCount = 0;

            Vector3 checkPosition = new Vector3(0.0f, 0.0f, 0.0f);
            // checkCharacter supplies both the centre of the area and, for cones, the facing
            // direction the angle is measured from.
            Character checkCharacter = _isTarget ? this : attacker;
            checkPosition = checkCharacter.transform.position;

            // In a PvP arena an ally skill hits this character only when it is the caster. If the
            // caster is the current player character, the skill also reaches every other player
            // hero, with no radius or count limit. The method then returns without scanning the
            // character list.
            if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._isPvpArenaStart) {
                if (attacker == this) {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                }
                if (attacker._isCurPlayerCharacter) {
                    for (int i = 0; i < PlayerManager.Instance.Heros.Count; ++i) {
                        if (PlayerManager.Instance.Heros[i] == attacker) {
                            continue;
                        }

                        PlayerManager.Instance.Heros[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                        checkCount++;
                    }
                }

                return;
            }

            // A skill cast by the current player character reaches every other player hero
            // regardless of distance. Each of these hits counts toward ApplyTargetCount. For
            // example, with a count of 3 and three other heroes, the radius scan below stops
            // before checking anyone.
            if (attacker._isCurPlayerCharacter) {
                for (int i = 0; i < PlayerManager.Instance.Heros.Count; ++i) {
                    if (PlayerManager.Instance.Heros[i] == attacker) {
                        continue;
                    }

                    PlayerManager.Instance.Heros[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    checkCount++;
                }
            }

            // An enemy caster's ally skill hits this character first if it is also an enemy, and
            // that hit uses one of the ApplyTargetCount slots.
            if (attacker._isEnemy) {
                if (_isEnemy) {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    checkCount++;
                }
                // Scans the characters from CharacterManager in list order and stops once
                // ApplyTargetCount hits have been counted. It skips null entries, portals, dead
                // characters, this character (already handled above) and anything that is not an
                // enemy.
                for (int i = 0; i < characters.Count; ++i) {
                    if (checkCount >= skill.skillInfoData.ApplyTargetCount) {
                        break;
                    }

                    if (characters[i] == null) {
                        continue;
                    }

                    if (characters[i]._isPortal) {
                        continue; // 얘 포탈
                    }
                    if (characters[i].IsDead) {
                        continue;
                    }
                    if (characters[i] == this) {
                        continue;
                    }
                    if (!characters[i]._isEnemy) {
                        continue;
                    }

                    // A character is in range only when its distance from the centre is strictly
                    // less than Radius, so one exactly on the edge is missed.
                    if ((characters[i].transform.position - checkPosition).magnitude <
                     skill.skillInfoData.Radius) {
                        // Vector3.Angle returns 0 to 180 degrees, so comparing it with half of
                        // Degree accepts targets on either side of the facing direction. For
                        // example, a Degree of 90 accepts characters within 45 degrees of forward.
                        if (skill.skillInfoData.ShapeType == SkillShapeType.kCorn) {
                            Vector3 VecPos = characters[i].transform.position - checkPosition;
                            float fDot = Vector3.Angle(checkCharacter.transform.forward, VecPos);
                            if (fDot < (skill.skillInfoData.Degree * 0.5f)) {
                                characters[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                                checkCount++;
                            }
                        }
                        else {
                            characters[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                            checkCount++;
                        }
                    }
                }
            }
            else {
                // In a PvP arena an ally skill from a non-enemy caster hits only the caster
                // itself, and only when this character is the caster.
                if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._isPvpArenaStart) {
                    if (attacker == this) {
                        SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    }

                    return;
                }
                // A non-enemy caster's ally skill hits this character first if it is not an enemy,
                // and that hit counts toward ApplyTargetCount.
                if (!_isEnemy) {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    checkCount++;
                }
                // Does the same as the enemy-caster scan, but keeps only non-enemy characters.
                for (int i = 0; i < characters.Count; ++i) {
                    if (checkCount >= skill.skillInfoData.ApplyTargetCount) {
                        break;
                    }

                    if (characters[i] == null) {
                        continue;
                    }

                    if (characters[i]._isPortal) {
                        continue; // 얘 포탈
                    }
                    if (characters[i].IsDead) {
                        continue;
                    }
                    if (characters[i] == this) {
                        continue;
                    }
                    if (characters[i]._isEnemy) {
                        continue;
                    }

                    if ((characters[i].transform.position - checkPosition).magnitude <
                     skill.skillInfoData.Radius) {
                        if (skill.skillInfoData.ShapeType == SkillShapeType.kCorn) {
                            Vector3 VecPos = characters[i].transform.position - checkPosition;
                            float fDot = Vector3.Angle(checkCharacter.transform.forward, VecPos);
                            if (fDot < (skill.skillInfoData.Degree * 0.5f)) {
                                characters[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                                checkCount++;
                            }
                        }
                        else {
                            characters[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                            checkCount++;
                        }
                    }
                }
            }
        }
        else if (skill.skillInfoData.ApplyTarget == SkillApplyTarget.kEnemy) {
            List<Character> characters = CharacterManager.Instance.GetCharacters();
            int checkCount = 0;

            Vector3 checkPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Character checkCharacter = _isTarget ? this : attacker;
            checkPosition = checkCharacter.transform.position;

            // In PvP arena mode the side flags are ignored. The hit target is hit unless it is the
            // caster itself. Then every other living character in range except the caster is hit,
            // until ApplyTargetCount is reached.
            if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._isPvpArenaStart) {
                if (attacker != this) {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    checkCount++;
                }

                for (int i = 0; i < characters.Count; ++i) {
                    if (checkCount >= skill.skillInfoData.ApplyTargetCount) {
                        break;
                    }

                    if (characters[i] == null) {
                        continue;
                    }

                    if (characters[i]._isPortal) {
                        continue; // 얘 포탈
                    }
                    if (characters[i].IsDead) {
                        continue;
                    }
                    if (characters[i] == this) {
                        continue;
                    }
                    // Without this check the caster could be caught in its own enemy-targeted
                    // area.
                    if (characters[i] == attacker) {
                        continue;
                    }

                    if ((characters[i].transform.position - checkPosition).magnitude <
                    skill.skillInfoData.Radius) {
                        if (skill.skillInfoData.ShapeType == SkillShapeType.kCorn) {
                            Vector3 VecPos = characters[i].transform.position - checkPosition;
                            float fDot = Vector3.Angle(checkCharacter.transform.forward, VecPos);
                            if (fDot < (skill.skillInfoData.Degree * 0.5f)) {
                                characters[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                                checkCount++;
                            }
                        }
                        else {
                            characters[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                            checkCount++;
                        }
                    }
                }

                return;
            }
            // An enemy caster's skill hits this character first only if it is not an enemy. The
            // scan then keeps only non-enemy characters in range.
            if (attacker._isEnemy) {
                if (!_isEnemy) {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    checkCount++;
                }
                for (int i = 0; i < characters.Count; ++i) {
                    if (checkCount >= skill.skillInfoData.ApplyTargetCount) {
                        break;
                    }

                    if (characters[i] == null) {
                        continue;
                    }

                    if (characters[i]._isPortal) {
                        continue; // 얘 포탈
                    }
                    if (characters[i].IsDead) {
                        continue;
                    }
                    if (characters[i] == this) {
                        continue;
                    }
                    if (characters[i]._isEnemy) {
                        continue;
                    }

                    if ((characters[i].transform.position - checkPosition).magnitude <
                     skill.skillInfoData.Radius) {
                        if (skill.skillInfoData.ShapeType == SkillShapeType.kCorn) {
                            Vector3 VecPos = characters[i].transform.position - checkPosition;
                            float fDot = Vector3.Angle(checkCharacter.transform.forward, VecPos);
                            if (fDot < (skill.skillInfoData.Degree * 0.5f)) {
                                characters[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                                checkCount++;
                            }
                        }
                        else {
                            characters[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                            checkCount++;
                        }
                    }
                }
            }
            else {
                // A player-side caster's skill hits this character first only if it is an enemy.
                // The scan then keeps only enemies in range. If this character is on the caster's
                // side, it takes no damage and does not use a count slot.
                if (_isEnemy) {
                    SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                    checkCount++;
                }
                for (int i = 0; i < characters.Count; ++i) {
                    if (checkCount >= skill.skillInfoData.ApplyTargetCount) {
                        break;
                    }

                    if (characters[i] == null) {
                        continue;
                    }

                    if (characters[i]._isPortal) {
                        continue; // 얘 포탈
                    }
                    if (characters[i].IsDead) {
                        continue;
                    }
                    if (characters[i] == this) {
                        continue;
                    }
                    if (!characters[i]._isEnemy) {
                        continue;
                    }

                    if ((characters[i].transform.position - checkPosition).magnitude <
                     skill.skillInfoData.Radius) {
                        if (skill.skillInfoData.ShapeType == SkillShapeType.kCorn) {
                            Vector3 VecPos = characters[i].transform.position - checkPosition;
                            float fDot = Vector3.Angle(checkCharacter.transform.forward, VecPos);
                            if (fDot < (skill.skillInfoData.Degree * 0.5f)) {
                                characters[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                                checkCount++;
                            }
                        }
                        else {
                            characters[i].SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
                            checkCount++;
                        }
                    }
                }
            }
        }
    }

    // 단일대상
    // 다중 대상
    // 직선 관통
    public void SetTargetType(Character attacker, int damage, ActiveSkillLevelData skill, int _HitCount, float waitTime = 0) {
        // Does no area search, so only the character Damage was called on receives the hit.
        SetSkillDamage(attacker, damage, skill, _HitCount, waitTime);
    }


    /// <summary>
    /// Applies the side options of a skill to this character once per hit. OptionCodeData,
    /// Option_Factor1_List and Option_Factor2_List are read in parallel by index i.
    /// </summary>
    public void SetAlwaysOptionEvent(Character attacker, ActiveSkillLevelData skill, int HitCount) {
        // A draw is taken from 0 to 10000, and all options are skipped when it exceeds
        // Option_Rate. For example, an Option_Rate of 3000 lets the options run only on draws of
        // 3000 or less.
        float rate = NGUITools.RandomRange(0, 10000);
        if (rate > skill.Option_Rate) {
            return;
        }

        if (skill.OptionCodeData != null) {
            for (int i = 0; i < skill.OptionCodeData.Length; ++i) {
                // Null entries, and entries whose OptionHappenCheck fails for this hit count, are
                // skipped one by one without ending the loop.
                if (skill.OptionCodeData[i] == null || skill.OptionHappenCheck(i, HitCount) == false) {
                    continue;
                }

                switch (skill.OptionCodeData[i].OptionKind) {
                case SkillOptionKind.kDamaged:
                    if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kDOT_DAMAGE) {
                        if (!IsUnbeatable()) {
                            // Each trigger adds a new DotDamage component, so repeated hits stack
                            // separate damage-over-time instances on the GameObject.
                            DotDamage dotDamage = this.gameObject.AddComponent<DotDamage>();
                            if (dotDamage) {
                                dotDamage.Setup(attacker, this, skill, i);
                            }
                        }
                    }
                    else if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kDAMAGE_FIX) {
                        if (!IsUnbeatable()) {
                            // Fixed damage uses Factor1 directly as the amount, and it is skipped
                            // while this character is unbeatable.
                            SetDamageHP(attacker,
                                        skill,
                                        skill.Option_Factor1_List[i],
                                        skill.skillInfoData.UseHitAniCheck,
                                        false,
                                        true);
                        }
                    }
                    break;
                case SkillOptionKind.kBuff:
                    // A buff clear on a buff-kind option is blocked while this character is
                    // unbeatable or immune to mez.
                    if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kBUFF_CLEAR) {
                        if (!IsUnbeatable() && !IsMezImmune()) {
                            BuffClearSkill(SkillOptionKind.kBuff);
                        }
                    }
                    else if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.KBUFFTIME_UP) {
                        // Factor1 is divided by 100 and truncated toward zero, so 250 extends buff
                        // time by 2 and 99 adds nothing.
                        BuffTimeIncreaseOrDecreaseSkill(SkillOptionKind.kBuff, (int)(skill.Option_Factor1_List[i] / 100f));
                    }
                    else {
                        // A damage-over-time heal records the attacker as the buff's source. Every
                        // other buff in this case, including blood sucking and reflect with a
                        // positive Factor2, is added with a null source.
                        if (((skill.OptionCodeData[i].OptionType == OptionTypeEnum.kBLOOD_SUCKING) ||
                           (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kDAMAGE_REFLECT)) &&
                           (skill.Option_Factor2_List[i] > 0)) {
                            AddBuff(skill, i, null, false);
                        }
                        else if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kDOT_HEAL) {
                            AddBuff(skill, i, attacker, false);
                        }
                        else {
                            AddBuff(skill, i, null, false);
                        }
                    }
                    break;
                case SkillOptionKind.kDeBuff:
                    // Unlike the other debuffs below, a debuff clear is not blocked by unbeatable
                    // or mez immunity.
                    if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kBUFF_CLEAR) {
                        BuffClearSkill(SkillOptionKind.kDeBuff);
                    }
                    else if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kHEAL_IMPOSSIBLE) {
                        // Heal-impossible first clears heal-kind effects, then adds its own buff.
                        BuffClearSkill(SkillOptionKind.kHeal);
                        AddBuff(skill, i, null, false);
                    }
                    else if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.KBUFFTIME_DOWN) {
                        // Shortens buff-kind durations. Factor1 times 0.01 is truncated and then
                        // negated, so 250 becomes -2.
                        BuffTimeIncreaseOrDecreaseSkill(SkillOptionKind.kBuff, -(int)(skill.Option_Factor1_List[i] * 0.01f));
                    }
                    else {
                        // Any other debuff is blocked while this character is unbeatable or immune
                        // to mez.
                        if (!IsUnbeatable() && !IsMezImmune()) {
                            AddBuff(skill, i, null, false);
                        }
                    }
                    break;
                case SkillOptionKind.kCrowdControl:
                    // Mez immunity blocks every crowd-control option, including knockback and
                    // pull.
                    if (!IsMezImmune()) {
                        if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kKNOCKBACK) {
                            this.SkillKnockBack(skill, attacker);
                        }
                        else if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kPULL) {
                            this.SkillPull(skill, attacker);
                        }
                        else if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kSTUN) {
                            if (!IsDead && !IsUnbeatable() && !IsMezImmune()) {
                                // The cast below expects ChangeState to have made _currentState a
                                // CharacterStunState. Factor1 is used as the stun duration,
                                // together with the option's state effect ID.
                                ChangeState(CharacterStateType.eStun);
                                CharacterStunState tCharacter = (CharacterStunState)_currentState;
                                tCharacter.SetStunDurationTime(skill.Option_Factor1_List[i], skill.OptionCodeData[i].StateEffectID);
                                // In PvP mode the stun is reported to the arena with this
                                // character's PvP UID and the skill ID.
                                if (this._pvpMode && PvpArenaManager.Instance != null) {
                                    PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Stun_Notice(
                                        this._pvpUID
                                        , skill.ID);
                                }
                            }
                        }
                        else if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kNOTMOVE) {
                            AddBuff(skill, i, null, false);
                        }
                    }
                    break;
                case SkillOptionKind.kHeal:
                    // A heal option is applied without any unbeatable or mez check.
                    Heal(skill, i, attacker, false);
                    break;
                case SkillOptionKind.kNone:
                    if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kCOOLTIME_DECREASE) {
                        // Factor1 is scaled by 0.01 before it is passed on, so 500 becomes 5.
                        SkillCoolTimeDecrease(skill.ID, skill.Option_Factor1_List[i] * 0.01f);
                    }
                    else if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kCOOLTIME_RESET) {
                        SkillCoolTimeResetSkill(skill.ID);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The base version returns 0, and the character types that override it supply the real value.
    /// </summary>
    public virtual float GetAttackPoint(ActiveSkillLevelData skill, int HitCount) {

        return 0.0f;
    }

    /// <summary>
    /// The base version returns 0, which makes GetDamageReduce return 0 for a character that does
    /// not override it.
    /// </summary>
    public virtual float GetDefencePoint() {
        return 0.0f;
    }

    public virtual void UpdateMaxHp() {
    }

    /// <summary>
    /// Accuracy has no base value and is the plain sum of the option sources. Constellation, leader
    /// skill and passive values are added only when those objects exist.
    /// </summary>
    public float GetAccuracyRate() {
        float accuracyRate = 0.0f;

        accuracyRate += GetBuffOptionPoint(OptionTypeEnum.kACCURACY_PLUS);
        accuracyRate += GetItemOptionPoint(OptionTypeEnum.kACCURACY_PLUS);
        accuracyRate += GetCostumeOption(OptionTypeEnum.kACCURACY_PLUS);

        if (_constellationBuff != null) {
            accuracyRate += GetConstellationBuff(OptionTypeEnum.kACCURACY_PLUS);
        }

        if (leaderSkill != null) {
            accuracyRate += GetLeaderSkillOptionPoint(OptionTypeEnum.kACCURACY_PLUS);
        }

        if (_passiveSkill != null) {
            accuracyRate += getPassiveOptionPoint(OptionTypeEnum.kACCURACY_PLUS);
        }


        return accuracyRate;
    }

    /// <summary>
    /// Evasion is built the same way as accuracy, from the evasion option of each source.
    /// </summary>
    public float GetEvasionRate() {
        float evasionRate = 0.0f;

        evasionRate += GetBuffOptionPoint(OptionTypeEnum.kEVASION_PLUS);
        evasionRate += GetItemOptionPoint(OptionTypeEnum.kEVASION_PLUS);
        evasionRate += GetCostumeOption(OptionTypeEnum.kEVASION_PLUS);

        if (_constellationBuff != null) {
            evasionRate += GetConstellationBuff(OptionTypeEnum.kEVASION_PLUS);
        }

        if (leaderSkill != null) {
            evasionRate += GetLeaderSkillOptionPoint(OptionTypeEnum.kEVASION_PLUS);
        }

        if (_passiveSkill != null) {
            evasionRate += getPassiveOptionPoint(OptionTypeEnum.kEVASION_PLUS);
        }

        return evasionRate;
    }

    /// <summary>
    /// Reduction is defence / (defence + option_1 Note times level + option_2 Note). For example,
    /// defence 300, option_1 10, level 5 and option_2 100 give 300 / 450, about 0.67. The result is
    /// 0 at zero defence and gets closer to 1 as defence grows.
    /// </summary>
    public float GetDamageReduce() {
        float damageReduce = 0.0f;

        // A level of 0 is written back to _level as 1 before the formula uses it, so this getter
        // can change the character's level field.
        if ((int)_level == 0) {
            _level = 1;
        }

        damageReduce = (GetDefencePoint() / ((GetDefencePoint()) + (Table<GlobalTableData>.GetProperty("ReduceDamageOption_1").Note * (int)_level) + Table<GlobalTableData>.GetProperty("ReduceDamageOption_2").Note));


        return damageReduce;
    }

    public float GetAttackGrade() {
        return _attackGrade;
    }

    /// <summary>
    /// Unlike accuracy and evasion, critical rate starts from _baseCriticalRate. None of its terms
    /// are divided by kMaxAngularSpeed.
    /// </summary>
    public float GetCriticalRate() {
        float criticalRate = _baseCriticalRate + GetBuffOptionPoint(OptionTypeEnum.kCRITICAL_PLUS) +
                            GetItemOptionPoint(OptionTypeEnum.kCRITICAL_PLUS) +
                            GetCostumeOption(OptionTypeEnum.kCRITICAL_PLUS);

        if (_constellationBuff != null) {
            criticalRate += GetConstellationBuff(OptionTypeEnum.kCRITICAL_PLUS);
        }

        if (leaderSkill != null) {
            criticalRate += GetLeaderSkillOptionPoint(OptionTypeEnum.kCRITICAL_PLUS);
        }

        if (_passiveSkill != null) {
            criticalRate += getPassiveOptionPoint(OptionTypeEnum.kCRITICAL_PLUS);
        }
        return criticalRate;
    }

    /// <summary>
    /// The base value and the buff, item and costume values are added together and then divided by
    /// kMaxAngularSpeed. The constellation, leader skill and passive values are each divided by it
    /// separately and then added.
    /// </summary>
    public float GetCriticalDamage() {
        float criticalDamage = (float)(_baseCriticalDamage + GetBuffOptionPoint(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS) +
                                          GetItemOptionPoint(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS) +
                                          GetCostumeOption(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS))
                               / kMaxAngularSpeed;

        if (_constellationBuff != null) {
            criticalDamage += GetConstellationBuff(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS) / kMaxAngularSpeed;
        }

        if (leaderSkill != null) {
            criticalDamage += GetLeaderSkillOptionPoint(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS) / kMaxAngularSpeed;
        }

        if (_passiveSkill != null) {
            criticalDamage += getPassiveOptionPoint(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS) / kMaxAngularSpeed;
        }
        return criticalDamage;
    }


}
