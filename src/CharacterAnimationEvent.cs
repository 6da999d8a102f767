/*
 * Receives animation event callbacks on a character's model and forwards them to the Character
 * found on the same object or set through SetCharacter. Attack and skill-hit events raise the
 * character's HitCount before handing over, and the passive happen checks read that count. When no
 * Character is set, AddEffect builds the effect itself from EffectInfoTable data and scales its
 * particles for a UICharacter. Skill movement events come in pairs: MoveStart starts a rush, warp
 * or assure step chosen by the skill's animation number, and MoveEnd ends it. SetWarp stores the
 * position that SetWarpReturn restores, and a marker list keeps distinct MarkerType values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Actor/CharacterAnimationEvent")]
public class CharacterAnimationEvent : MonoBehaviour
    {
        private Character _characterObj;
        /// <summary>
        /// This field hides the inherited Component.transform; Awake fills it, and every use of
        /// transform in this class reads this field.
        /// </summary>
        public Transform transform;
        /// <summary>
        /// Position saved by SetWarp; it stays Vector3.zero until SetWarp has run.
        /// </summary>
        private Vector3 nowPos;

        public float EffectScale = 1.0f;
        /// <summary>
        /// Holds each MarkerType at most once, because AddMarker ignores duplicates.
        /// </summary>
        private List<MarkerType> _markers = new List<MarkerType>();

        /// <summary>
        /// Overrides the Character that Awake found on this object.
        /// </summary>
        public void SetCharacter(Character chr)
        {
            _characterObj = chr;
        }

        void Awake()
        {
            _characterObj = GetComponent<Character>();
            transform = GetComponent<Transform>();
        }

        /// <summary>
        /// Gives the effect a uniform scale equal to the character's _matchScale, but only when the
        /// effect carries an EffectScaleMatching component.
        /// </summary>
        void ScaleMatch(GameObject effectObj)
        {
            EffectScaleMatching effectScaleMatching = effectObj.GetComponent<EffectScaleMatching>();
            if (effectScaleMatching != null)
            {
                float createSclae = _characterObj._matchScale;
                effectObj.transform.localScale = new Vector3(createSclae,createSclae,createSclae);
            }
        }

        public void ResetMarker()
        {
            _markers.Clear();
        }

        public void AddMarker(MarkerType marker)
        {
            if (!_markers.Contains(marker))
            {
                _markers.Add(marker);
            }
        }

        public void RemoveMarker(MarkerType marker)
        {
            _markers.Remove(marker);
        }

        public bool IsExistMarker(MarkerType marker)
        {
            return _markers.Contains(marker);
        }

        /// <summary>
        /// Only the Attacked event is handled; HitCount is raised before Attacked runs, so any code
        /// run by Attacked sees the new count.
        /// </summary>
        public void SetAnimationEvent(AnimationEventType eventType)
        {
            if (_characterObj)
            {
                switch (eventType)
                {
                    case AnimationEventType.Attacked:
                        _characterObj.HitCount++;
                        _characterObj.Attacked();
                        break;
                }
            }
        }
        /// <summary>
        /// Skill hits use the same order: HitCount first, then SkillAttackedEvent with the
        /// animation's skill number.
        /// </summary>
        public void SkillAttacked(int skillNumber)
        {
            if (_characterObj)
            {
                _characterObj.HitCount++;
                _characterObj.SkillAttackedEvent(skillNumber);
            }
        }

        public void AssureEvent(int skillNumber)
        {
            if (_characterObj)
            {
                _characterObj.SkillAssureEvent(skillNumber);
            }
        }

        /// <summary>
        /// With a Character set, the effect is handed to it, and kCutscene_Sky is dropped for any
        /// character that is not a boss. Without one, the effect is built here from its EffectInfo;
        /// an unknown id or a missing prefab spawns nothing.
        /// </summary>
        public void AddEffect(EffectID id)
        {
            if (_characterObj)
            {
                if (!_characterObj._isBoss)
                {
                    if (id == EffectID.kCutscene_Sky)
                        return;
                }

                _characterObj.CharacterAddEffect(id, false);
            }
            else
            {
                bool attach = false;
                EffectInfo info = EffectInfoTable.GetPropertyFromEffectID(id);
                if (info != null)
                {
                    if (!string.IsNullOrEmpty(info.EffectSound))
                    {
                        SoundManager.Instance.PlaySound(info.EffectSound);
                    }

                    GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>(info.PrefabPath);
                    if (prefab != null)
                    {
                        GameObject addObject = null;
                        // Placement depends on the bone lookup and the attach flag. Attached with
                        // a bone, the effect becomes a child of the bone. Unattached with a bone,
                        // it spawns free at the bone's world position. With no bone it spawns
                        // free, and if attached it is parented to this object's parent.
                        GameObject findChild = SystemUtil.FindChild(transform, info.Bone);

                        Vector3 position = new Vector3(0, 0, 0);
                        attach = info.attach;

                        if (findChild != null)
                        {
                            if (attach)
                            {
                                addObject = NGUITools.AddChild(findChild, prefab);
                                NGUITools.SetChildLayer(findChild.transform, findChild.layer);
                            }
                            else
                            {
                                addObject = GameObject.Instantiate(prefab);
                                position = findChild.transform.position;
                            }
                        }
                        else
                        {
                            addObject = GameObject.Instantiate(prefab);

                            if (attach)
                            {
                                addObject.transform.parent = transform.parent;
                                position = transform.localPosition;
                            }
                            else
                            {
                                position = transform.position;
                            }

                        }

                        // Only unattached effects get the position, this object's rotation and
                        // this object's layer applied to them and their children.
                        if (addObject != null && attach == false)
                        {
                            addObject.transform.position = position;
                            addObject.transform.eulerAngles = transform.eulerAngles;

                            var layer = gameObject.layer;
                            addObject.gameObject.layer = layer;
                            NGUITools.SetChildLayer(addObject.transform, layer);
                        }

                        // Inside a UICharacter the particles are scaled by EffectSclae / 252: an
                        // EffectSclae of 126 gives 0.5, which halves sizes, velocities and forces
                        // on legacy particle components and startSize on ParticleSystems.
                        UICharacter uiChr = gameObject.GetComponent<UICharacter>();
                        if(uiChr != null)
                        {
                            float effectSize = uiChr.EffectSclae;
                            float matching = effectSize / (float)252.0f;

                            ParticleEmitter[] particleEmitters = addObject.GetComponentsInChildren<ParticleEmitter>();
                            foreach (ParticleEmitter pe in particleEmitters)
                            {
                                pe.minSize *= matching;
                                pe.maxSize *= matching;
                                pe.worldVelocity *= matching;
                                pe.localVelocity *= matching;
                                pe.rndVelocity *= matching;
                                pe.emitterVelocityScale *= matching;
                            }

                            ParticleAnimator[] particleAnimators = addObject.GetComponentsInChildren<ParticleAnimator>();
                            foreach (ParticleAnimator pa in particleAnimators)
                            {
                                pa.sizeGrow *= matching;
                                pa.force *= matching;
                                pa.rndForce *= matching;
                            }

                            ParticleRenderer[] particleRenderers = addObject.GetComponentsInChildren<ParticleRenderer>();
                            foreach (ParticleRenderer pr in particleRenderers)
                            {
                                pr.lengthScale *= matching;
                                pr.velocityScale *= matching;
                                pr.maxPartileSize *= matching;
                                pr.maxParticleSize *= matching;
                            }

                            ParticleSystem[] particleSystems = addObject.GetComponentsInChildren<ParticleSystem>();
                            foreach (ParticleSystem ps in particleSystems)
                            {
                                ps.startSize *= matching;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Attach and OnTop variants only forward to the Character, with the bool telling it
        /// whether to attach; without a Character they do nothing.
        /// </summary>
        public void AddAttachEffect(EffectID id)
        {
            if (_characterObj)
            {
                _characterObj.CharacterAddEffect(id, true);
            }
        }

        public void AddEffectOnTop(EffectID id)
        {
            if (_characterObj)
            {
                _characterObj.CharacterAddEffectOnTop(id, false);
            }
        }

        public void AddAttachEffectOnTop(EffectID id)
        {
            if (_characterObj)
            {
                _characterObj.CharacterAddEffectOnTop(id, true);
            }
        }

        /// <summary>
        /// Plays whether or not a Character is set.
        /// </summary>
        public void PlaySound(string clipName)
        {
            SoundManager.Instance.PlaySound(clipName);
        }

        /// <summary>
        /// In the listed battle types, only the character the player controls plays the main
        /// camera's animation, and a camera animation already running is never interrupted. In boss
        /// raids only the boss forwards the name to BossRaidManager; other battle types ignore the
        /// event.
        /// </summary>
        public void PlayCameraAni(string aniName)
        {
            if (_characterObj)
            {
                if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest
                    || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena
                     || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle
                    || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest
                    || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
                {
                    if (PlayerManager.Instance)
                    {
                        if (PlayerManager.Instance.GetPlayCharacter() == _characterObj)
                        {
                            Animation animation = Camera.main.gameObject.GetComponent<Animation>();
                            if (animation)
                            {
                                if (animation.isPlaying)
                                {
                                    return;
                                }
                                animation.Play(aniName);
                            }
                        }
                    }
                }
                else if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
                {
                    if (_characterObj._isBoss)
                    {
                        BossRaidManager.Instance.CameraEvent(aniName);
                    }
                }
            }
            
        }

        /// <summary>
        /// Acts only while the character is in its skill state and uses the first skill whose
        /// AnimationNumber equals skillNumber. kRushPeirce differs from kRush only by passing true
        /// as SetRush's last argument.
        /// </summary>
        public void MoveStart(int skillNumber)
        {
            if (_characterObj && (_characterObj._currentState.StateType == CharacterStateType.eSkill))
            {
                ActiveSkillLevelData skillData = _characterObj._skillProperty.Find(val => val.skillInfoData.AnimationNumber.Equals(skillNumber));
                if(skillData != null)
                {
                    if (skillData.skillInfoData.MovingStartType == SkillMovingType.kRush)
                    {
                        _characterObj.SetRush(skillData.skillInfoData.MovingMaxDistance, skillData.skillInfoData.MovingSpeed, false);
                    }
                    else if (skillData.skillInfoData.MovingStartType == SkillMovingType.kRushPeirce)
                    {
                        _characterObj.SetRush(skillData.skillInfoData.MovingMaxDistance, skillData.skillInfoData.MovingSpeed, true);
                    }
                    else if(skillData.skillInfoData.MovingStartType == SkillMovingType.kWarp)
                    {
                        SetWarp();
                    }
                    else if (skillData.skillInfoData.MovingStartType == SkillMovingType.kAssure)
                    {
                        AssureEvent(skillNumber);
                    }
                }
            }
        }

        public void SetWarp()
        {
            if (_characterObj != null && _characterObj._target != null)
            {
                nowPos = transform.position;
                transform.LookAt(_characterObj._target.transform);

                // Moves along the new facing by the center distance minus both radii, so the two
                // end up touching: 10 units apart with radii 1 and 1.5 gives a 7.5 unit move.
                float distance = Vector3.Distance(transform.position, _characterObj._target.transform.position) - (_characterObj._radius.Get() + _characterObj._target._radius.Get());
                transform.position = transform.position + transform.forward * distance;
            }
        }

        /// <summary>
        /// Returns to the position stored by SetWarp, unless the character is hidden.
        /// </summary>
        public void SetWarpReturn()
        {
            if (_characterObj.GetStateType() != CharacterStateType.eHide)
            {
                transform.position = nowPos;
            }
        }

        /// <summary>
        /// A positive skillNumber ends movement by that skill's MovingEndType. A skillNumber of 0
        /// always stops movement, restores high-quality obstacle avoidance and run speed, and ends
        /// the rush. If skillNumber names no skill, none of these run.
        /// </summary>
        public void MoveEnd(int skillNumber = 0)
        {
            if (_characterObj)
            {
                if(skillNumber > 0)
                {
                    ActiveSkillLevelData skillData = _characterObj._skillProperty.Find(val => val.skillInfoData.AnimationNumber.Equals(skillNumber));
                    if(skillData != null)
                    {
                        if (skillData.skillInfoData.MovingEndType == SkillMovingType.kWarpReturn)
                        {
                            SetWarpReturn();
                        }
                        else if (skillData.skillInfoData.MovingEndType == SkillMovingType.kAssure)
                        {
                            AssureEvent(skillData.skillInfoData.AnimationNumber);
                        }
                        else
                        {
                            _characterObj.MoveStop();
                            _characterObj.SetAvoidance(UnityEngine.ObstacleAvoidanceType.HighQualityObstacleAvoidance);
                            _characterObj.SetMoveSpeed(_characterObj._runSpeed);
                            _characterObj.EndRush();
                        }
                    }
                }
                else
                {
                    _characterObj.MoveStop();
                    _characterObj.SetAvoidance(UnityEngine.ObstacleAvoidanceType.HighQualityObstacleAvoidance);
                    _characterObj.SetMoveSpeed(_characterObj._runSpeed);
                    _characterObj.EndRush();
                }
                
                // Whichever branch ran, any CharacterRushEvent component on this object is
                // destroyed, as long as a Character is set.
                CharacterRushEvent _rushEvent = GetComponent<CharacterRushEvent>();
                if (_rushEvent != null)
                {
                    GameObject.Destroy(_rushEvent);
                }
            }
        }
    }
