/*
 * Fires a character's skills and keeps track of its buffs. SkillEvent runs once per skill use. It
 * cancels a running rush and spawns any summons. For Self-targeted skills it points the target at
 * the caster. It then acts by skill shape: instant damage, a rush component, projectile Missiles
 * or a line box. At the end it puts back the saved target. The AddBuff and AddPvpDefShieldBuff
 * overloads turn one option slot of an active or passive skill into a Buff component in _buffList,
 * raise shield totals, schedule the apply effect and refresh speed and the hero buff icon. The
 * Get...OptionPoint methods add up option values from buffs, items, equipment, set bonuses and
 * costume.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

//------------------------------------------------------
// 설명 : 캐릭터의 베이스클래스
//------------------------------------------------------
public partial class Character : MonoBehaviour
{
    /// <summary>
    /// 스킬별 이펙트 발동 타임 설정
    /// </summary>
    /// <param name="skill">적용될 스킬</param>
    public void SkillEvent(ActiveSkillLevelData skill)
    {
        //2015-03-19 스킬이 null 일 경우 처리하지 않음
        if(skill == null) return;

        //2015-04-23 기존 돌진 이벤트가 진행중이면 중지후 새로 돌진 시작 - 전이스킬사용 중일 경우 돌진스킬 중지
        CharacterRushEvent prevRush = GetComponent<CharacterRushEvent>();
        // GetComponent returns only the first CharacterRushEvent on this object. It is destroyed
        // before a new rush can be added in the shape switch below, so a rush already running
        // stops even when the new skill is not a rush at all.
        if (prevRush != null)
            Destroy(prevRush);

        //2015-04-22 소환 스킬은 분리
        if (skill.CheckOptionType(OptionTypeEnum.kSUMMON) == true)
        {
            // Summon skills drop the current target first. Unless the skill is also Self-targeted,
            // _target stays null for the shape switch below. A non-rush area shape then returns
            // without damage, and projectiles are fired with a null target.
            _target = null;

            if (skill.OptionCodeData != null && skill.OptionCodeData.Length > 0)
            {
                for (int i = 0; i < skill.OptionCodeData.Length; i++)
                {
                    // Each option slot is tested on its own: it must be non-null, pass
                    // OptionHappenCheck for the current HitCount and be a summon option. One skill
                    // can therefore spawn several summons, or none when every check fails.
                    if (skill.OptionCodeData[i] != null
                        && skill.OptionHappenCheck(i, HitCount) == true
                        && skill.OptionCodeData[i].OptionType == OptionTypeEnum.kSUMMON)
                    {
                        // For summon options Factor1 holds the summon table id. That id is used to
                        // find the prefab code and the attach bone, and is passed again to
                        // LoadSummon.
                        int id = skill.Option_Factor1_List[i];
                        SummonTableData data = Table<SummonTableData>.GetProperty(id);
                        string path = ResourceManager.CharacterPath() + data.DataCode;

                        // A prefab that cannot be retrieved skips only this slot; the other slots
                        // still run.
                        GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>(path);

                        if (obj != null)
                        {
                            GameObject attachBone = SystemUtil.FindChild(this.transform, data.AttachBoneName);
                            GameObject socket = null;
                            Vector3 vec = new Vector3(0f, 0f, 0f);
                            if (attachBone != null)
                            {
                                // When the named bone is found, a copy of it becomes the socket.
                                // The copy is parented to the character with the bone's local
                                // position and rotation, and is later handed to the summon.
                                // Without a bone the socket stays null.
                                socket = (GameObject)Instantiate(attachBone);
                                Transform sTrans = socket.transform;

                                // 2015-4-6 위치 회전값 지정 코드 추가
                                sTrans.parent = this.transform;
                                sTrans.localPosition = attachBone.transform.localPosition;
                                sTrans.localRotation = attachBone.transform.localRotation;

                                // AttachType true makes the summon a child of the bone through
                                // NGUITools.AddChild, so it moves with the bone. False spawns a
                                // free object at the bone's world position and rotation.
                                if (data.AttachType)
                                {
                                    obj = NGUITools.AddChild(attachBone, obj);
                                }
                                else
                                {
                                    obj = (GameObject)Instantiate(obj, attachBone.transform.position,
                                                                 attachBone.transform.rotation);
                                }
                            }
                            else if (data.AttachType)
                            {
                                // Without a bone the same choice is made against the character
                                // itself: a child of this object, or a free copy at the
                                // character's position and rotation.
                                obj = NGUITools.AddChild(this.gameObject, obj);
                            }
                            else
                            {
                                obj = (GameObject)Instantiate(obj, transform.position, transform.rotation);
                            }
                            // obj was replaced by the spawned instance in every branch above, so
                            // the component goes on the instance and not on the prefab. The summon
                            // is registered with CharacterManager only after LoadSummon has its
                            // owner, id, socket and skill level.
                            SummonCharacter summon = obj.AddComponent<SummonCharacter>();
                            summon.LoadSummon(this, id, socket, skill.SkillLevel);
                            CharacterManager.Instance.AddCharacter(summon);
                        }
                    }
                }
            }
        }


        //2015-04-01 스킬 타겟과 공격 모션에 관련된 부분은 기존 로직이 유사해서 통합
        switch (skill.skillInfoData.UseTargetEnum)
        {
            // Self-targeted skills point _target at the caster for the rest of this call. Any real
            // target is kept in _saveTarget and put back at the end of the method.
            case SkillUseTarget.Self:
            {
                if (_target != null)
                {
                    //임시로 타겟 플레이어로 설정
                    _saveTarget = _target;
                }

                // If _target was null before, _saveTarget stays null and the restore block is
                // skipped. _target then remains this after the call returns.
                _target = this;   
            }  break;
            // Enemy skills keep _target as it is. UseTarget values other than these two match
            // neither case and also leave it unchanged.
            case SkillUseTarget.Enemy:
            {
                // 적군 타겟은 명시적 설정이 필요없이, 타겟 셋팅을 유효 상태 그대로 진행하면 됨
            } break;            
        }

        //2015-04-01 공격 그랜드형식의 스킬은 공격 타입별로 통합한다.
        switch (skill.skillInfoData.ShapeType)
        {
            // The three area shapes share one path. Rush-type moving skills hand off to a
            // CharacterRushEvent component. All others deal damage at once, and only to the
            // current _target.
            case SkillShapeType.kRange:
            case SkillShapeType.kTargetRange:
            case SkillShapeType.kCorn:
            {
                // 2017-02-16 돌진형 스킬은 돌진 이벤트로 처리
                if (skill.skillInfoData.MovingStartType == SkillMovingType.kRush || skill.skillInfoData.MovingStartType == SkillMovingType.kRushPeirce)
                {
                    // RushSet gets the current _target and HitCount. This component is the one
                    // that the next SkillEvent call destroys at its start.
                    gameObject.AddComponent<CharacterRushEvent>().RushSet(this, _target, skill, HitCount);
                }
                else
                {
                    //2015-04-03 무빙타입이 일반일 경우 즉시 데미지 처리 - 타겟 있을 경우만
                    if (_target == null) return;
                    // Within this method _saveTarget is set only in the Self branch, and that
                    // branch makes _target non-null. The early return above therefore never skips
                    // a restore owed by this call.
                    _target.Damage(this, 0, skill, HitCount, 0f);
                }
            } break;
            // Projectile shapes load the missile prefab named by MissileEffectCode. If the prefab
            // cannot be retrieved, nothing is fired and this call deals no damage.
            case SkillShapeType.kDirection:
            case SkillShapeType.kGuidance:
            case SkillShapeType.kChain:
            {
                string fileName = "Resources/Arts/Effect/fx_Projectile/" + skill.skillInfoData.MissileEffectCode;
                GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>(fileName);
                if (obj != null)
                {
                    //2015-2-18 공격지점쪽에 소켓 오브젝트가 있을 경우 거기서 뿌려지도록 수정
                    GameObject newobj = (GameObject)Instantiate(obj);
                    // A child named Shot, when present, is the firing point and the missile spawns
                    // at its world position; otherwise it spawns at the character's position. The
                    // rotation always copies the character's euler angles.
                    GameObject Shot = SystemUtil.FindChild(this.transform, "Shot");
                    Vector3 shotPos = new Vector3(0f, 0f, 0f);
                    if (Shot != null)
                    {
                        shotPos = Shot.transform.position;
                    }
                    else
                    {
                        shotPos = this.transform.position;
                    }
                    Vector3 shotRot = this.transform.eulerAngles;
                    newobj.transform.position = shotPos;
                    newobj.transform.eulerAngles = shotRot; //방향 반영

                    // Fire gets the caster, the current target, the skill and HitCount. Only
                    // kChain passes ChainTargetList; the other two shapes pass null.
                    Missile missile = newobj.GetComponent<Missile>();

                    if (skill.skillInfoData.ShapeType == SkillShapeType.kChain)
                    {
                        missile.Fire(this, _target, skill, HitCount, ChainTargetList);
                    }
                    else
                    {
                        missile.Fire(this, _target, skill, HitCount, null);
                    }
                }
            } break;
            // Multi-shot fires one missile from Shot, or from the body as above, and then one more
            // from each direct child of Shot. For example, a Shot with three children gives four
            // missiles, while no Shot gives exactly one.
            case SkillShapeType.kMultiShot:
            {
                string fileName = "Resources/Arts/Effect/fx_Projectile/" + skill.skillInfoData.MissileEffectCode;
                GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>(fileName);
                if (obj != null)
                {
                    GameObject newobj = (GameObject)Instantiate(obj);
                    GameObject Shot = SystemUtil.FindChild(this.transform, "Shot");
                    Vector3 shotPos = new Vector3(0f, 0f, 0f);
                    if (Shot != null)
                    {
                    	shotPos = Shot.transform.position;
                    }
                    else
                    {
                    	shotPos = this.transform.position;
                    }
                    Vector3 shotRot = this.transform.eulerAngles;
                    newobj.transform.position = shotPos;
                    newobj.transform.eulerAngles = shotRot; //방향 반영

                    Missile missile = newobj.GetComponent<Missile>();

                    missile.Fire(this, _target, skill, HitCount, null);
                }

                // 2017-04-13 상위 레벨 멀티샷 처리 (Shot 오브젝트)
                GameObject item = SystemUtil.FindChild(this.transform, "Shot");
                // The bool cast uses UnityEngine.Object's existence check, so a missing Shot skips
                // the extra missiles.
                if ((bool)item)
                {
                    for (int i = 0; i < item.transform.childCount; i++)
                    {
                        // The prefab is looked up again for each child. Each extra missile takes
                        // the child's position but still the character's rotation, so all missiles
                        // fly the same way.
                        fileName = "Resources/Arts/Effect/fx_Projectile/" + skill.skillInfoData.MissileEffectCode;
                        obj = ResourceManager.Instance.RetrieveObject<GameObject>(fileName);
                        if (obj != null)
                        {
                            GameObject newobj = (GameObject)Instantiate(obj);
                            Transform Shot = item.transform.GetChild(i);
                            Vector3 shotPos = new Vector3(0f, 0f, 0f);
                            if (Shot != null)
                            {
                                shotPos = Shot.position;
                            }
                            else
                            {
                                shotPos = this.transform.position;
                            }
                            Vector3 shotRot = this.transform.eulerAngles;
                            newobj.transform.position = shotPos;
                            newobj.transform.eulerAngles = shotRot;

                            Missile missile = newobj.GetComponent<Missile>();
                            missile.Fire(this, _target, skill, HitCount, null);
                        }
                    }
                }
            } break;
            // Line shapes spawn a copy of the shared LineBoxObject and let LineBoxCheck find the
            // hits. _target is not passed to it.
            case SkillShapeType.kLine:
            {
                GameObject obj = LinkObjects.Instance.LineBoxObject;
                GameObject newObj = (GameObject)Instantiate(obj);
                LineBoxCheck box = newObj.GetComponent<LineBoxCheck>();
                box.BoxCheck(this, skill, HitCount);
            } break;
        }

        //2015-04-06 임시 저장타겟 복구
        if (_saveTarget != null)
        {
            // After a Self skill, _target is this. If the kept target is also this, _target is
            // cleared to null; otherwise the kept target comes back. Example: with enemy E
            // targeted, a Self skill sets _saveTarget to E and _target to this, then restores
            // _target to E.
            if (_saveTarget == _target)
            {
                _target = null;
            }
            else
            {
                _target = _saveTarget;
            }
            _saveTarget = null;
        }
    }

    /// <summary>
    /// 특정 옵션의 배수값을 반환하는 함수
    /// </summary>
    public float GetBuffOptionPoint(OptionTypeEnum optionType)
    {
        // Adds what each buff in _buffList reports for optionType. An empty list gives 0, and
        // buffs of the same type add up: two buffs reporting 10 and 15 give 25.
        float value = 0f;

        for (int i = 0; i < _buffList.Count; i++)
        {
            value += _buffList[i].GetOptionPointWithType(optionType);
        }

        return value;
    }

    /// <summary>
    /// 2015-01-11 변경된 장비 장착창을 적용한 장비 옵션 포인트 반환
    /// </summary>
    public float GetItemOptionPoint(OptionTypeEnum optionType)
    {
        // The total comes from the sources in this order: item table options scaled by enchant,
        // then each equipped item's main option, sub-option map and prefix attribute, and finally
        // the equipment set bonus.
        float value = 0f;

        for (int i = 0; i < _itemList.Count; i++)
        {
            value += _itemList[i].tableData.GetOptionPointWithType(optionType, _itemList[i].enchant);
        }
        for (int i = 0; i < _equipItemList.Count; i++)
        {
            // The main, sub and prefix options are checked independently, so one equipped item can
            // add to the same type up to three times.
            if (_equipItemList[i].main_option.Equals(optionType))
            {
                value += _equipItemList[i].main_option_value;
            }
            if (_equipItemList[i].GetSubOptionMap().ContainsKey(optionType))
            {
                value += _equipItemList[i].GetSubOptionMap()[optionType];
            }
            // A prefix counts only when its id is positive, its table row is loaded and its
            // attribute type matches optionType.
            if(_equipItemList[i].prefix_table_id > 0
               && _equipItemList[i].prefixTableData != null
               && _equipItemList[i].prefixTableData.Attribute_Type == optionType)
            {
                value += _equipItemList[i].prefixTableData.Attribute_Stat;         
            }            
        }

        //착용 장비 세트옵션
        if (setOptionDic != null
            && setOptionDic.ContainsKey(optionType) == true)
        {
            // setOptionDic may be null; then no set bonus is added and the sum of the items
            // stands.
            value += setOptionDic[optionType];
        }
        
        return value;
    }

    /// <summary>
    /// 버프 리스트 안에 특정 옵션이 들어 있는지 여부를 반환하는 함수
    /// </summary>
    public bool IsBuffOption(OptionTypeEnum optionType)
    {
        // Only each buff's first option type is compared, and the first match ends the search. A
        // null list reads as no match.
        if (_buffList == null) return false;

        for (int i = 0; i < _buffList.Count; i++)
        {
            if (_buffList[i]._optionType_1 == optionType)
            {
                return true;

            }
        }

        return false;
    }

    /// <summary>
    /// 버프 리스트 안에 특정 버프 종류가 들어 있는지 여부를 반환하는 함수
    /// </summary>
    public bool IsBuffKind(SkillOptionKind optionKind)
    {
        // A null list reads as false.
        if (_buffList == null) return false;

        for (int i = 0; i < _buffList.Count; i++)
        {
            // The kind is read from the buff's _optionKind, which both active and passive buffs
            // set from their source skill's option table.
            if (_buffList[i]._optionKind == optionKind)
            {
                return true;

            }
        }

        return false;
    }

    public float GetCostumeOption(OptionTypeEnum optionType)
    {
        // Costume options come from one costume record. When none is set, the result is 0.
        float value = 0f;

        if (_costumeData != null)
        {
            value += _costumeData.GetOptionPointWithType(optionType);
        }
        return value;
    }

    /// <summary>
    /// Turns option slot OptionNum of an active skill into a Buff on this character. Factor1 is the
    /// strength, Factor2 the duration in hundredths (500 gives a _lifeTime of 5.0), and Factor3 the
    /// dot heal interval in hundredths.
    /// </summary>
    public void AddBuff(ActiveSkillLevelData skill, int OptionNum, Character attacker = null, bool isBossApSkill = false)
    {
        Buff buff = null;

        // A zero or negative duration adds nothing. This is checked before any PvP or silence
        // handling.
        if (skill.Option_Factor2_List[OptionNum] <= 0) return;

        // In the PvP arena, a shield for the character whose _pvpUID matches the arena's ready
        // user is not applied here. The amount is sent to the server and the method returns
        // without creating a buff.
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena
            && _pvpUID == PvpArenaManager.Instance._pvpArenaReady.user_uid
            && skill.OptionCodeData[OptionNum].OptionType == OptionTypeEnum.kDEFENSE_SHIELD)
        {
            // The amount is (int)_maxHp × Factor1 × 0.0001, so Factor1 is in ten-thousandths of
            // max HP. Example: 8000 HP with Factor1 2500 sends 2000.
            PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_DefenceShield(skill, OptionNum, (int)((int)_maxHp * skill.Option_Factor1_List[OptionNum] * 0.0001f));
            return;
        }
        else
        {
            // Silence reuses an existing silence buff if one is listed. A second silence then
            // overwrites that buff's fields instead of adding a second component.
            if (skill.OptionCodeData[OptionNum].OptionType == OptionTypeEnum.kSILENCE)
            {
                if (IsBuffOption(OptionTypeEnum.kSILENCE))
                    buff = _buffList.Find(val => val != null && val._optionType_1 == OptionTypeEnum.kSILENCE);

            }

            if (buff == null)
            {
                // Buffs are MonoBehaviour components on this same GameObject; _buffList holds
                // references to them.
                buff = gameObject.AddComponent<Buff>();
            }
        }

        // Every field is overwritten, including on a reused silence buff. A reapplied silence
        // therefore takes the new skill's duration, not whatever time was left.
        buff._owner = this;
        buff._optionType_1 = skill.OptionCodeData[OptionNum].OptionType;
        buff._optionPoint_1 = skill.Option_Factor1_List[OptionNum];
        buff._optionKind = skill.OptionCodeData[OptionNum].OptionKind;
        buff._lifeTime = skill.Option_Factor2_List[OptionNum] * 0.01f;
        buff.skill = skill;
        buff.skillID = skill.ID;
        buff.isActiveSkill = true;
        buff.isBossApSkill = isBossApSkill;
        buff.OptionNum = OptionNum;
        buff._attacker = attacker;   //공격자 캐릭터

        //2014-1229 임시 버프일 경우 효과 출력함. 단 힐 이펙트는 출력하지 않음.
        //2015-03-30 도트 힐 이펙트는 지속시간 동안에만 출력함
        if (skill.OptionCodeData[OptionNum].BuffeffectCode != EffectID.kNone
            && skill.OptionCodeData[OptionNum].BuffeffectCode != EffectID.kCommon_Heal)
        {
            //이펙트 시간을 조정하는건 미정이라 사용하지 않음.
            buff.effectObj = CharacterAddEffectOnTime(skill.OptionCodeData[OptionNum].BuffeffectCode, true, 0);
        }

        // An earlier active, non-boss buff of the same kind and type is removed before this one is
        // added, so same-type active buffs replace each other. When silence is reused, the reused
        // buff is taken out of the list first so it is not removed here.
        _buffList.Remove(buff);
        SameTypeBuffClear(buff._optionKind, buff._optionType_1);

        //2014-12-26 쉴드형 스킬은 타입 설정시 초기 쉴드량 설정
        if (buff._optionType_1 == OptionTypeEnum.kDEFENSE_SHIELD)
        {
            //2014-1229 연산자 형변환 오류시 데이터타입의 연산자를 이용하여 확실하게 형변환 처리
            buff._maxShieldGage = buff._shieldGage = (int)((int)_maxHp * buff._optionPoint_1 * 0.0001f);
            // The new amount is added on top of the character's running totals _maxShield and
            // _shield rather than replacing them. The buff keeps its own copy in _maxShieldGage
            // and _shieldGage.
            _maxShield += buff._maxShieldGage;
            _shield += buff._shieldGage;
        }

        //2014-12-26 도트 힐일경우 딜레이 설정
        if (buff._optionType_1 == OptionTypeEnum.kDOT_HEAL)
        {
            // For dot heals, Factor3 is the tick interval in hundredths (100 gives 1.0), and no
            // apply effect is scheduled.
            buff._dotHealTime = skill.Option_Factor3_List[OptionNum] * 0.01f;
        }
        else
        {
            //2014-12-26 멀티 이펙트 적용인경우 딜레이 처리
            float delay = 0f;
            // delay grows by 0.5 for every slot passed. The loop stops at OptionNum only if that
            // slot's ApplyEffectCode is longer than one character: OptionNum 2 then gives 1.0.
            // Otherwise the loop runs through every slot, and three slots give 1.5.
            for (int i = 0; i < skill.OptionCodeData.Length; i++)
            {
                if (skill.OptionCodeData[i] != null && skill.OptionCodeData[i].ApplyEffectCode.Length > 1)
                {
                    if (skill.OptionCodeData[i].ApplyEffectCode.Length <= 1)
                        continue;

                    if (i == OptionNum)
                        break;
                }

                delay += 0.5f;
            }

            // The effect appears after the delay through a coroutine on this component. Different
            // option slots of one skill get different delays, so their effects appear one after
            // another.
            StartCoroutine(ApplyEffectDelay(skill.OptionCodeData[OptionNum].ApplyEffectCode, delay));
        }

        // The buff is added only after the clears above, so SameTypeBuffClear never removes the
        // buff being added.
        _buffList.Add(buff);

        // Only these types trigger an immediate speed recalculation here. kNOTMOVE also goes
        // through SetMoveSpeed, using the base _runSpeed.
        if (buff._optionType_1 == OptionTypeEnum.kATTACK_SPEED_RATE)
        {
            SetAttackSpeed();
        }
        if (buff._optionType_1 == OptionTypeEnum.kRUN_SPEED_RATE || buff._optionType_1 == OptionTypeEnum.kNOTMOVE)
        {
            SetMoveSpeed((float)_runSpeed);
        }

        // 스킬 상태창에 Active 스킬 아이콘 갱신
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower) {
            // The icon always goes into party slot 0's buff row, whichever hero got the buff. It
            // is created only for visible, living, non-enemy heroes in the three listed battle
            // types.
            if (_isEnemy == false && 
                _isHero == true &&
                AdvQuestUI.Instance._partyHeroSlot[0] != null &&
                GetStateType() != CharacterStateType.eHide &&
                GetStateType() != CharacterStateType.eDead) {
                // The icon is created under _buff_Slot and the UITable is flagged to reposition.
                // The icon is then linked to the buff, so time changes made in
                // BuffTimeIncreaseOrDecreaseSkill also reach the icon's _lifeTime.
                GameObject item = NGUITools.AddChild(AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot, LinkObjects.Instance.AdvHeroSlotBuff);
                AdvHeroSlotBuffIcon skill_slot = item.GetComponent<AdvHeroSlotBuffIcon>();
                AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.GetComponent<UITable>().repositionNow = true;
                skill_slot.SetBuff(skill, OptionNum);

                buff.advHeroSlotBuff = skill_slot;
            }
        }
    }

    /// <summary>
    /// 2015-03-17 패시브 효과 처리
    /// 기존 패시브는 버프형식으로 돌아가게 된다.
    /// </summary>
    public void AddBuff(PassiveSkillLevelData skill, int OptionNum, Character attacker = null)
    {
        // Passive buffs read the SubOption lists. The PvP shield check below reads SubOptionCodeData
        // with the same index.
        if (skill.SubOption_Factor2_List[OptionNum] <= 0) return;

        // Unlike the active overload, the PvP shield check runs before any Buff is looked up or
        // created.
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena
            && _pvpUID == PvpArenaManager.Instance._pvpArenaReady.user_uid
            && skill.SubOptionCodeData[OptionNum].OptionType == OptionTypeEnum.kDEFENSE_SHIELD)
        {
            //2014-1229 연산자 형변환 오류시 데이터타입의 연산자를 이용하여 확실하게 형변환 처리
            PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_DefenceShield(skill, OptionNum, (int)((int)_maxHp * skill.SubOption_Factor1_List[OptionNum] * 0.0001f));
            return;
        }

        Buff buff = null;

        //2014-1229 침묵 버프의 경우 중첩이면 기존 버프 사용
        if (skill.SubOptionCodeData[OptionNum].OptionType == OptionTypeEnum.kSILENCE )
        {
            // As in the active overload, silence reuses the listed silence buff rather than adding
            // a second one.
            if (IsBuffOption(OptionTypeEnum.kSILENCE))
                buff = _buffList.Find(val => val != null && val._optionType_1 == OptionTypeEnum.kSILENCE);
        }

        if (buff == null)
        {
            buff = gameObject.AddComponent<Buff>();
        }

        // The fields mirror the active overload but come from the SubOption lists. pSkill is set
        // instead of skill, and isActiveSkill is false, so SameTypeBuffClear and
        // BuffTimeIncreaseOrDecreaseSkill never select these buffs.
        buff._owner = this;
        buff._optionType_1 = skill.SubOptionCodeData[OptionNum].OptionType;
        buff._optionPoint_1 = skill.SubOption_Factor1_List[OptionNum];
        buff._optionKind = skill.SubOptionCodeData[OptionNum].OptionKind;
        buff._lifeTime = skill.SubOption_Factor2_List[OptionNum] * 0.01f;
        buff.pSkill = skill;
        buff.skillID = skill.ID;
        buff.isActiveSkill = false;
        buff.OptionNum = OptionNum;
        buff._attacker = attacker;   //공격자 캐릭터

        //2014-1229 임시 버프일 경우 효과 출력함. 단 힐 이펙트는 출력하지 않음.
        //2015-03-30 도트 힐 이펙트는 지속시간 동안에만 출력함
        if (skill.SubOptionCodeData[OptionNum].BuffeffectCode != EffectID.kNone
            && skill.SubOptionCodeData[OptionNum].BuffeffectCode != EffectID.kCommon_Heal)
        {
            //이펙트 시간을 조정하는건 미정이라 사용하지 않음.
            buff.effectObj = CharacterAddEffectOnTime(skill.SubOptionCodeData[OptionNum].BuffeffectCode, true, 0);
        }

        //2015-04-21 패시브도 쉴드 스킬의 경우 중첩이면 기존 버프는 제거
        if (skill.SubOptionCodeData[OptionNum].OptionType == OptionTypeEnum.kDEFENSE_SHIELD)
        {
            // Only shields clear earlier buffs here. SameTypeBuffClear removes active shields of
            // the same kind, and SamePassiveBuffClear removes other passive ones. Other passive
            // types sit next to any earlier buff of the same type, and GetBuffOptionPoint adds
            // them all.
            SameTypeBuffClear(buff._optionKind, buff._optionType_1);
            SamePassiveBuffClear(buff);
        }

        //2014-12-26 쉴드형 스킬은 타입 설정시 초기 쉴드량 설정
        if (buff._optionType_1 == OptionTypeEnum.kDEFENSE_SHIELD)
        {
            //2014-1229 연산자 형변환 오류시 데이터타입의 연산자를 이용하여 확실하게 형변환 처리
            buff._maxShieldGage = buff._shieldGage = (int)((int)_maxHp * buff._optionPoint_1 * 0.0001f);
            _maxShield += buff._maxShieldGage;
            _shield += buff._shieldGage;
        }

        //2014-12-26 도트 힐일경우 딜레이 설정
        if (buff._optionType_1 == OptionTypeEnum.kDOT_HEAL)
        {
            buff._dotHealTime = skill.SubOption_Factor3_List[OptionNum] * 0.01f;
        }
        else
        {
            //2014-12-26 멀티 이펙트 적용인경우 딜레이 처리
            float delay = 0f;
            for (int i = 0; i < skill.SubOptionCodeData.Length; i++)
            {
                if (skill.SubOptionCodeData[i] != null && skill.SubOptionCodeData[i].ApplyEffectCode.Length > 1)
                {
                    if (skill.SubOptionCodeData[i].ApplyEffectCode.Length <= 1)
                        continue;

                    if (i == OptionNum)
                        break;
                }

                delay += 0.5f;
            }

            StartCoroutine(ApplyEffectDelay(skill.SubOptionCodeData[OptionNum].ApplyEffectCode, delay));
        }

        // A reused silence buff is already in the list; the Contains check keeps it from being
        // listed twice.
        if (!_buffList.Contains(buff)) _buffList.Add(buff);

        if (buff._optionType_1 == OptionTypeEnum.kATTACK_SPEED_RATE)
        {
            SetAttackSpeed();
        }
        if (buff._optionType_1 == OptionTypeEnum.kRUN_SPEED_RATE || buff._optionType_1 == OptionTypeEnum.kNOTMOVE)
        {
            SetMoveSpeed((float)_runSpeed);
        }

        // 스킬 상태창에 Passive 스킬 아이콘 갱신
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower) {
            // Same icon rule as the active overload: party slot 0, visible and living non-enemy
            // heroes only.
            if (_isEnemy == false && 
                _isHero == true &&
                AdvQuestUI.Instance._partyHeroSlot[0] != null &&
                GetStateType() != CharacterStateType.eHide &&
                GetStateType() != CharacterStateType.eDead) {
                GameObject item = NGUITools.AddChild(AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot, LinkObjects.Instance.AdvHeroSlotBuff);
                AdvHeroSlotBuffIcon skill_slot = item.GetComponent<AdvHeroSlotBuffIcon>();
                AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.GetComponent<UITable>().repositionNow = true;
                skill_slot.SetBuff(skill, OptionNum);

                buff.advHeroSlotBuff = skill_slot;
            }
        }
    }

    /// <summary>
    /// PVP 방어 쉴드 버프 적용 (액티브 스킬)
    /// </summary>
    public void AddPvpDefShieldBuff(ActiveSkillLevelData skill)
    {
        Buff buff = null;

        int optionCount = 0;

        // The shield slot is the last option whose type is kDEFENSE_SHIELD. If there is none,
        // index 0 is used as it is.
        for (int i = 0; i < skill.OptionCodeData.Length; i++)
        {
            if (skill.OptionCodeData[i].OptionType == OptionTypeEnum.kDEFENSE_SHIELD)
            {
                optionCount = i;
            }
        }

        if (buff == null)
        {
            buff = gameObject.AddComponent<Buff>();
        }

        // No duration check and no PvP routing happen here, so the shield is applied locally even
        // in the arena. _attacker is left null.
        buff._owner = this;
        buff._optionType_1 = skill.OptionCodeData[optionCount].OptionType;
        buff._optionPoint_1 = skill.Option_Factor1_List[optionCount];
        buff._optionKind = skill.OptionCodeData[optionCount].OptionKind;
        buff._lifeTime = skill.Option_Factor2_List[optionCount] * 0.01f;
        buff.skill = skill;
        buff.skillID = skill.ID;
        buff.isActiveSkill = true;
        buff.OptionNum = optionCount;
        buff._attacker = null;   //공격자 캐릭터

        //2014-1229 임시 버프일 경우 효과 출력함.
        if (skill.OptionCodeData[optionCount].BuffeffectCode != EffectID.kNone)
        {
            //이펙트 시간을 조정하는건 미정이라 사용하지 않음.
            buff.effectObj = CharacterAddEffectOnTime(skill.OptionCodeData[optionCount].BuffeffectCode, true, 0);
        }

        // Unlike AddBuff, the heal effect code is not filtered out above. Earlier active shields
        // of the same kind are removed before the new amount is added to the totals.
        SameTypeBuffClear(buff._optionKind, buff._optionType_1);

        //2014-12-26 쉴드형 스킬은 타입 설정시 초기 쉴드량 설정
        if (buff._optionType_1 == OptionTypeEnum.kDEFENSE_SHIELD)
        {
            //2014-1229 연산자 형변환 오류시 데이터타입의 연산자를 이용하여 확실하게 형변환 처리
            buff._maxShieldGage = buff._shieldGage = (int)((int)_maxHp * buff._optionPoint_1 * 0.0001f);
            _maxShield += buff._maxShieldGage;
            _shield += buff._shieldGage;
        }

        //2014-12-26 도트 힐일경우 딜레이 설정
        if (buff._optionType_1 == OptionTypeEnum.kDOT_HEAL)
        {
            buff._dotHealTime = skill.Option_Factor3_List[optionCount] * 0.01f;
        }
        else
        {
            //2014-12-26 멀티 이펙트 적용인경우 딜레이 처리
            float delay = 0f;
            for (int i = 0; i < skill.OptionCodeData.Length; i++)
            {
                if (skill.OptionCodeData[i] != null && skill.OptionCodeData[i].ApplyEffectCode.Length > 1)
                {
                    if (skill.OptionCodeData[i].ApplyEffectCode.Length <= 1)
                        continue;

                    if (i == optionCount)
                        break;
                }

                delay += 0.5f;
            }

            StartCoroutine(ApplyEffectDelay(skill.OptionCodeData[optionCount].ApplyEffectCode, delay));
        }

        // The buff is always a fresh component here, so it is added without a Contains check.
        _buffList.Add(buff);

        if (buff._optionType_1 == OptionTypeEnum.kATTACK_SPEED_RATE)
        {
            SetAttackSpeed();
        }
        if (buff._optionType_1 == OptionTypeEnum.kRUN_SPEED_RATE || buff._optionType_1 == OptionTypeEnum.kNOTMOVE)
        {
            SetMoveSpeed((float)_runSpeed);
        }

        // 스킬 상태창에 Active 스킬 아이콘 갱신
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower) {
            if (_isEnemy == false && 
                _isHero == true &&
                AdvQuestUI.Instance._partyHeroSlot[0] != null &&
                GetStateType() != CharacterStateType.eHide &&
                GetStateType() != CharacterStateType.eDead) {
                GameObject item = NGUITools.AddChild(AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot, LinkObjects.Instance.AdvHeroSlotBuff);
                AdvHeroSlotBuffIcon skill_slot = item.GetComponent<AdvHeroSlotBuffIcon>();
                AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.GetComponent<UITable>().repositionNow = true;

                buff.advHeroSlotBuff = skill_slot;
            }
        }
    }

    /// <summary>
    /// PVP 방어 쉴드 버프 적용 (패시브 스킬)
    /// </summary>
    public void AddPvpDefShieldBuff(PassiveSkillLevelData skill)
    {
        Buff buff = null;

        int optionCount = 0;

        // The shield slot is found by scanning SubOptionCodeData, and the fields below are read
        // from the SubOption lists at that same index.
        for (int i = 0; i < skill.SubOptionCodeData.Length; i++)
        {
            if (skill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kDEFENSE_SHIELD)
            {
                optionCount = i;
            }
        }

        if (buff == null)
        {
            buff = gameObject.AddComponent<Buff>();
        }

        buff._owner = this;
        buff._optionType_1 = skill.SubOptionCodeData[optionCount].OptionType;
        buff._optionPoint_1 = skill.SubOption_Factor1_List[optionCount];
        buff._optionKind = skill.SubOptionCodeData[optionCount].OptionKind;
        buff._lifeTime = skill.SubOption_Factor2_List[optionCount] * 0.01f;
        buff.pSkill = skill;
        buff.skillID = skill.ID;
        buff.isActiveSkill = false;
        buff.OptionNum = optionCount;
        buff._attacker = null;   //공격자 캐릭터

        //2014-1229 임시 버프일 경우 효과 출력함.
        if (skill.SubOptionCodeData[optionCount].BuffeffectCode != EffectID.kNone)
        {
            //이펙트 시간을 조정하는건 미정이라 사용하지 않음.
            buff.effectObj = CharacterAddEffectOnTime(skill.SubOptionCodeData[optionCount].BuffeffectCode, true, 0);
        }

        // Both clears run: active and other passive shields of the same kind and type are removed
        // before this one is added to the totals and the list.
        SameTypeBuffClear(buff._optionKind, buff._optionType_1);
        SamePassiveBuffClear(buff);

        //2014-12-26 쉴드형 스킬은 타입 설정시 초기 쉴드량 설정
        if (buff._optionType_1 == OptionTypeEnum.kDEFENSE_SHIELD)
        {
            //2014-1229 연산자 형변환 오류시 데이터타입의 연산자를 이용하여 확실하게 형변환 처리
            buff._maxShieldGage = buff._shieldGage = (int)((int)_maxHp * buff._optionPoint_1 * 0.0001f);
            _maxShield += buff._maxShieldGage;
            _shield += buff._shieldGage;
        }

        //2014-12-26 도트 힐일경우 딜레이 설정
        if (buff._optionType_1 == OptionTypeEnum.kDOT_HEAL)
        {
            buff._dotHealTime = skill.SubOption_Factor3_List[optionCount] * 0.01f;
        }
        else
        {
            //2014-12-26 멀티 이펙트 적용인경우 딜레이 처리
            float delay = 0f;
            for (int i = 0; i < skill.SubOptionCodeData.Length; i++)
            {
                if (skill.SubOptionCodeData[i] != null && skill.SubOptionCodeData[i].ApplyEffectCode.Length > 1)
                {
                    if (skill.SubOptionCodeData[i].ApplyEffectCode.Length <= 1)
                        continue;

                    if (i == optionCount)
                        break;
                }

                delay += 0.5f;
            }

            StartCoroutine(ApplyEffectDelay(skill.SubOptionCodeData[optionCount].ApplyEffectCode, delay));
        }

        _buffList.Add(buff);

        if (buff._optionType_1 == OptionTypeEnum.kATTACK_SPEED_RATE)
        {
            SetAttackSpeed();
        }
        if (buff._optionType_1 == OptionTypeEnum.kRUN_SPEED_RATE || buff._optionType_1 == OptionTypeEnum.kNOTMOVE)
        {
            SetMoveSpeed((float)_runSpeed);
        }

        // 스킬 상태창에 Passive 스킬 아이콘 갱신
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower) {
            if (_isEnemy == false && 
                _isHero == true &&
                AdvQuestUI.Instance._partyHeroSlot[0] != null &&
                GetStateType() != CharacterStateType.eHide &&
                GetStateType() != CharacterStateType.eDead) {
                GameObject item = NGUITools.AddChild(AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot, LinkObjects.Instance.AdvHeroSlotBuff);
                AdvHeroSlotBuffIcon skill_slot = item.GetComponent<AdvHeroSlotBuffIcon>();
                AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.GetComponent<UITable>().repositionNow = true;

                buff.advHeroSlotBuff = skill_slot;
            }
        }
    }


    /// <summary>
    /// 2014-12-26 자신 버프 제거 기능
    /// </summary>
    private void BuffClearSkill(SkillOptionKind kind)
    {
        // Every non-boss buff of this kind is removed, active or passive, whatever its option
        // type. FindAll builds a new list, so RemoveBuff can change _buffList while this copy is
        // walked.
        List<Buff> buffArray = _buffList.FindAll(val => val != null && val._optionKind.Equals(kind) && !val.isBossApSkill);

        // FindAll never returns null, so this check only exits early when nothing matched.
        if (buffArray == null || buffArray.Count <= 0)
            return;

        for (int i = 0; i < buffArray.Count; i++)
        {
            RemoveBuff(buffArray[i]);
        }
    }


    /// <summary>
    /// 2014-12-26 동일 타입 버프 제거 기능
    /// </summary>
    public void SameTypeBuffClear(SkillOptionKind kind, OptionTypeEnum type)
    {
        // 동일한 액티브 버프가 걸렸따면 이전 버프 제거
        List<Buff> buffArray = _buffList.FindAll(val => val != null && val._optionKind.Equals(kind) && val._optionType_1.Equals(type)
            && val.isActiveSkill && !val.isBossApSkill);

        if (buffArray == null || buffArray.Count <= 0)
            return;

        // A buff matches only with equal kind and type, an active source and no boss flag. The
        // count is read once from the copy, which RemoveBuff does not change.
        for (int i = 0, count = buffArray.Count; i < count; i++)
        {
            RemoveBuff(buffArray[i]);
        }
    }

    /// <summary>The passive twin of SameTypeBuffClear: earlier passive buffs of buff's kind and type are removed.</summary>
    void SamePassiveBuffClear(Buff buff)
    {
        // buff itself is excluded, so calling this while buff is already listed keeps it. Only
        // passive, non-boss buffs with equal kind and type are removed.
        List<Buff> buffArray = _buffList.FindAll(val => val != null && val != buff && val._optionKind.Equals(buff._optionKind)
            && val._optionType_1.Equals(buff._optionType_1) && !val.isActiveSkill && !val.isBossApSkill);
        for (int i = 0; i < buffArray.Count; i++)
        {
            RemoveBuff(buffArray[i]);
        }
    }

    /// <summary>
    /// 2014-12-26 버프 시간 변경 처리 기능
    /// </summary>
    private void BuffTimeIncreaseOrDecreaseSkill(SkillOptionKind kind, int time)
    {
        // Only active, non-boss buffs of the kind have their time changed; passive buffs keep
        // theirs.
        List<Buff> buffArray = _buffList.FindAll(val => val != null && val._optionKind.Equals(kind)
            && val.isActiveSkill && !val.isBossApSkill);

        if (buffArray == null || buffArray.Count <= 0)
            return;

        for (int i = 0; i < buffArray.Count; i++)
        {
            // Buffs of type kUNBEATABLE keep their time.
            if (buffArray[i]._optionType_1 == OptionTypeEnum.kUNBEATABLE)
                continue;

            // The test is lifeTime + time < 0. Example: lifeTime 3 with time -5 removes the buff;
            // time -2 leaves 1; time -3 leaves exactly 0 and keeps the buff. A positive time
            // extends any buff whose lifetime is not negative.
            if ((-1) * buffArray[i]._lifeTime > (time)) //질풍 버프 시간 차감
            {
                RemoveBuff(buffArray[i]);
            }
            else
            {
                buffArray[i]._lifeTime += time; //질풍 버프 시간 차감

                if (buffArray[i].advHeroSlotBuff != null)
                {
                    // The linked icon gets the same change, so its timer stays in step with the
                    // buff.
                    buffArray[i].advHeroSlotBuff._lifeTime += time;
                }
            }
        }
    }

    /// <summary>
    /// 2014-12-26 특정버프의 경우 이팩트 발동시간 지연 처리
    /// </summary>
    private IEnumerator ApplyEffectDelay(string applyEffectCode, float time)
    {
        // WaitForSeconds counts scaled game time. The effect is lost if this component stops its
        // coroutines first, for example when the object is deactivated.
        yield return new WaitForSeconds(time);

        ShowApplyEffect(applyEffectCode);
    }

    /// <summary>
    /// 스킬 이펙트 출력
    /// </summary> 
    private void ShowApplyEffect(string applyEffectCode)
    {
        // Nothing shows without a code or without _barUI, even for heroes whose effect goes onto a
        // party slot rather than the bar.
        if (string.IsNullOrEmpty(applyEffectCode) == false
            && _barUI != null)
        {
            // The literal code "kNone" is also treated as no effect.
            if (applyEffectCode == "kNone")
                return;

            // apVFX starts as the shared prefab and is replaced by a spawned child only when a
            // place is found. The check before Show relies on this.
            GameObject apVFX = LinkObjects.Instance.ApplyEffect;

            // Heroes other than the one being controlled show the effect on their party slot in
            // the battle UI. The controlled character shows it above its own progress bar.
            if (!_isCurPlayerCharacter && this != PlayerManager.Instance.GetPlayCharacter()) {
                // heroIndex is this character's position in PlayerManager.Heros, or -1 if it is
                // not there. The slot whose HeroIdx equals heroIndex is used; if several match,
                // the last one wins.
                int heroIndex = -1;
                for (int j = 0; j < PlayerManager.Instance.Heros.Count; j++)
                {
                    if (PlayerManager.Instance.Heros[j] == this)
                    {
                        heroIndex = j;
                    }
                }

                int displayIndex = -1;
                // Which UI is searched depends on the battle type: the town battle UI, the PvP
                // arena UI, or otherwise the adventure quest UI.
                if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle) {
                    for (int i = 0; i < TownBattleUI.Instance._partyHeroSlot.Length; i++)
                    {
                        if (TownBattleUI.Instance._partyHeroSlot[i].HeroIdx == heroIndex)
                        {
                            displayIndex = i;
                        }
                    }
                    if (displayIndex > -1)
                    {
                        apVFX = NGUITools.AddChild(TownBattleUI.Instance._partyHeroSlot[displayIndex].gameObject, apVFX);
                        // Within the slot, the effect sits at a fixed local offset of 190, -90.
                        apVFX.transform.localPosition = new Vector3(190f, -90f, 0);
                    }
                } else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena) {
                    for (int i = 0; i < PvpArenaBattleUI.Instance._partyHeroSlot.Length; i++)
                    {
                        if (PvpArenaBattleUI.Instance._partyHeroSlot[i].HeroIdx == heroIndex)
                        {
                            displayIndex = i;
                        }
                    }
                    if (displayIndex > -1)
                    {
                        apVFX = NGUITools.AddChild(PvpArenaBattleUI.Instance._partyHeroSlot[displayIndex].gameObject, apVFX);
                        apVFX.transform.localPosition = new Vector3(190f, -90f, 0);
                    }
                } else {
                    for (int i = 0; i < AdvQuestUI.Instance._partyHeroSlot.Length; i++)
                    {
                        if (AdvQuestUI.Instance._partyHeroSlot[i].HeroIdx == heroIndex)
                        {
                            displayIndex = i;
                        }
                    }
                    if (displayIndex > -1)
                    {
                        apVFX = NGUITools.AddChild(AdvQuestUI.Instance._partyHeroSlot[displayIndex].gameObject, apVFX);
                        apVFX.transform.localPosition = new Vector3(190f, -90f, 0);
                    }
                }
            } else {
                apVFX = NGUITools.AddChild(_barUI._progressBar.gameObject, apVFX);
                // On the bar the effect is placed half the background width across and 50 units
                // up.
                apVFX.transform.localPosition = new Vector3(_barUI._bg.width / 2f, 50f, 0f);
            }
            
            // If apVFX is still the prefab, no slot matched; returning here keeps Show from being
            // called on the shared prefab.
            if (apVFX == LinkObjects.Instance.ApplyEffect) return;
            ApplyEffect effect = apVFX.GetComponent<ApplyEffect>();
            effect.Show(applyEffectCode);
        }
    }  
}
