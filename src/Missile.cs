/*
 * Moves a skill projectile and applies its damage. Fire must set it up first, and FixedUpdate then
 * runs it in one of two modes. Guidance, arrow and chain missiles home in on the target's "Hit"
 * bone and damage it on arrival. Direction and multishot missiles fly straight and damage every
 * matching character in range until they have used up their travel distance. Chain missiles hand
 * the shared damaged-character list to a freshly spawned missile, which carries on to the next
 * character.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スキルのミサイルを制御するコンポーネント
/// </summary>
public class Missile : MonoBehaviour
{
    /// <summary>
    /// An arrow only sticks in a target that has fewer than this many damage missiles; otherwise it
    /// vanishes on hit.
    /// </summary>
    private const int kMaxDamageMissile = 3;
    private MissileTypeEnum _missileType;
    /// <summary>
    /// This is the travel distance left to a straight-flying missile, reduced by each step's
    /// movement.
    /// </summary>
    private float _destroyDistance;
    private Vector3 _fireDir;
    /// <summary>
    /// This is the point a homing missile steers toward: the target's "Hit" child, or the target's
    /// own object when there is none.
    /// </summary>
    private GameObject _targetHitBone;
    private UnityEngine.NavMeshAgent _navMeshAgent;
    private Character _target;
    public float _speedPerSecond = 6f;
    public float _radius;
    private int _damage;
    private int _targetCount;
    private Character _attacker;
    private ActiveSkillLevelData _skillInfo;
    public EffectID _damagedEffect = EffectID.kNone;
    public bool _damageEffectAttach;
    /// <summary>
    /// For straight missiles this list stops a character being damaged twice. For chain missiles it
    /// holds the characters still to be hit, and it is shared by every hop.
    /// </summary>
    public List<Character> _damagedCharacterList;
    /// <summary>
    /// Set once an arrow has stuck or a chain hop is done, so the homing branch stops running while
    /// a delayed Destroy is pending.
    /// </summary>
    private bool _isDestroyWait = false;
    private int _HitCount;
    public float waitDamageTime = 0f;

    private void Start()
    {
    }

    /// <summary>
    /// Call this right after the missile is spawned: while _target is unset, the first FixedUpdate
    /// destroys the object.
    /// </summary>
    public void Fire(Character attacker, Character target, ActiveSkillLevelData skillInfo, int HitCount, List<Character> damageList = null)
    {
        if (attacker == null || target == null)
        {
            Destroy(gameObject);
            return;
        }
        _skillInfo = skillInfo;
        // The skill radius is padded by 0.2, so a Radius of 1.5 gives 1.7 for the straight-flight
        // hit test.
        _radius = skillInfo.skillInfoData.Radius + 0.2f;
        _HitCount = HitCount;
        // A chain hop passes in its remaining list. Any other missile starts with an empty one.
        _damagedCharacterList = (damageList == null) ? new List<Character>() : damageList;

        // Unity's bool conversion also treats a destroyed attacker as absent.
        if (attacker)
        {
            _attacker = attacker;
        }
        else
        {
            _attacker = null;
        }
        _targetCount = 0;
        switch (_skillInfo.skillInfoData.ShapeType)
        {
            case SkillShapeType.kGuidance:
                // Guidance missiles whose object name contains "arrow" in any case become arrows,
                // which can stick in the target.
                if (gameObject.name.ToLower().Contains("arrow"))
                {
                    _missileType = MissileTypeEnum.kArrow;
                }
                else
                {
                    _missileType = MissileTypeEnum.kGuidance;
                }
                break;
            case SkillShapeType.kDirection:
                _missileType = MissileTypeEnum.kDirection;
                break;
            case SkillShapeType.kMultiShot:
                _missileType = MissileTypeEnum.kMultiShot;
                break;
            case SkillShapeType.kChain:
                _missileType = MissileTypeEnum.kChain;
                break;
            default:
                _missileType = MissileTypeEnum.kNone;
                break;
        }

        _destroyDistance = _skillInfo.skillInfoData.ProjectileDistance;
        _target = target;
        _targetHitBone = SystemUtil.FindChild(_target.transform, "Hit");
        if (_targetHitBone == null)
        {
            _targetHitBone = _target.gameObject;
        }

        if (_missileType == MissileTypeEnum.kMultiShot)
        {
            // Multishot looks at the attacker at the missile's own height, so it does not pitch,
            // and then turns 180 degrees so it flies outward from the caster.
            Vector3 targetPos = new Vector3(_attacker.transform.position.x, gameObject.transform.position.y, _attacker.transform.position.z);
            transform.LookAt(targetPos);
            transform.Rotate(new Vector3(0f, 180f, 0f));
        }
        else
        {
            transform.forward = attacker.transform.forward;
        }
        // The skill's projectile speed replaces the inspector default of 6.
        _speedPerSecond = skillInfo.skillInfoData.ProjectileSpeed;
    }

    private void FixedUpdate()
    {
        // ターゲットがいない場合は終了
        if (_target == null || (_target != null && (_target.IsDead || _target.IsHide()) && (_missileType != MissileTypeEnum.kDirection && _missileType != MissileTypeEnum.kMultiShot)))
        {
            // Homing missiles end when their target dies or hides. Straight missiles keep flying
            // past such a target and end here only if the target reference is gone.
            Destroy(gameObject);
            return;
        }

        if (_skillInfo != null)
        {
            if ((_missileType == MissileTypeEnum.kGuidance || _missileType == MissileTypeEnum.kArrow || _missileType == MissileTypeEnum.kChain) && _target && !_isDestroyWait)
            {
                // 直進ミサイル（カーブあり）
                // ターゲットに到着したら与ダメージを処理
                if (Vector3.Distance(gameObject.transform.position, _targetHitBone.transform.position) <= _target._radius + 0.1f)
                {
                    // A hit counts once the missile is within the target's radius plus 0.1 of the
                    // hit bone, for example within 0.6 for a radius of 0.5.
                    if (_damagedEffect != EffectID.kNone)
                    {
                        _target.CharacterAddEffect(_damagedEffect, _damageEffectAttach);
                    }
                    _target.Damage(_attacker, _damage, _skillInfo, _HitCount, waitDamageTime);
                    if (_missileType == MissileTypeEnum.kArrow)
                    {
                        // 矢と当たった数、最大に達したら敵から離す
                        if (_target.GetDamageMissileCount() < kMaxDamageMissile)
                        {
                            // Below the cap, the arrow hides its "fx" child and is parented to the
                            // hit bone at zero offset so it sticks. It is removed after 2 seconds
                            // if still shown, or at once if the target died.
                            GameObject fxObj = SystemUtil.FindChild(gameObject.transform, "fx");
                            if (fxObj != null)
                            {
                                fxObj.SetActive(false);
                            }
                            _isDestroyWait = true;
                            transform.parent = _targetHitBone.transform;
                            transform.localPosition = new Vector3(0f, 0f, 0f);

                            if (_target.IsDead)
                            {
                                Destroy(gameObject);
                            }
                            else if (gameObject.activeInHierarchy && gameObject.name.ToLower().Contains("arrow"))
                            {
                                Destroy(gameObject, 2f);
                            }
                            else
                            {
                                Destroy(gameObject);
                            }
                        }
                        else
                        {
                            Destroy(gameObject);
                        }
                    }
                    else if (_missileType == MissileTypeEnum.kChain)
                    {
                        // The current target is taken off the shared list, so its first remaining
                        // entry becomes the next hop.
                        _damagedCharacterList.Remove(_target);
                        _isDestroyWait = true;
                        if (_damagedCharacterList != null && _damagedCharacterList.Count > 0)
                        {
                            // The next hop is spawned from the skill's effect prefab at the
                            // current target's "Hit" point, or at this missile, and faces the way
                            // the target's NavAgent faces. It is fired with the same list, which
                            // shrinks by one character per hop until it is empty.
                            string path = "Resources/Arts/Effect/fx_Projectile/" + _skillInfo.skillInfoData.MissileEffectCode;
                            GameObject effectProjectileOrg = ResourceManager.Instance.RetrieveObject<GameObject>(path);
                            if (effectProjectileOrg != null)
                            {
                                GameObject effectObj = Instantiate(effectProjectileOrg) as GameObject;
                                GameObject hitObj = SystemUtil.FindChild(_target.transform, "Hit");
                                Vector3 pos = new Vector3(0f, 0f, 0f);
                                if (hitObj != null)
                                {
                                    pos = hitObj.transform.position;
                                }
                                else
                                {
                                    pos = gameObject.transform.position;
                                }

                                Vector3 hitRot = _target.NavAgent.transform.eulerAngles;
                                effectObj.transform.position = pos;
                                effectObj.transform.eulerAngles = hitRot;

                                Missile effectMissile = effectObj.GetComponent<Missile>();
                                // The effect prefab must carry a Missile component for the chain
                                // to go on.
                                effectMissile.Fire(_attacker, _damagedCharacterList[0], _skillInfo, _HitCount, _damagedCharacterList);
                            }
                        }

                        // This missile ends after its hop whether or not a next one was spawned.
                        Destroy(gameObject);
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }
                else
                {
                    // Each step re-aims at the bone's current position, so the missile follows a
                    // moving target. A speed of 10 with a 0.02 s step moves it 0.2 units.
                    Vector3 fireDir = _targetHitBone.transform.position - transform.position;
                    transform.LookAt(_targetHitBone.transform.position);
                    transform.position += Vector3.Normalize(fireDir) * (Time.deltaTime * _speedPerSecond);
                }
            }
            else if (_missileType == MissileTypeEnum.kDirection || _missileType == MissileTypeEnum.kMultiShot)
            {
                float moveVelocity = Time.deltaTime * _speedPerSecond;
                transform.position += transform.forward * moveVelocity;
                // The remaining distance shrinks by exactly what was moved this step.
                _destroyDistance -= moveVelocity;
                List<Character> characterList = CharacterManager.Instance.GetCharacters();
                // The scan stops as soon as ApplyTargetCount characters have been damaged.
                for (int i = 0; i < characterList.Count && _targetCount < _skillInfo.skillInfoData.ApplyTargetCount; i++)
                {
                    if (characterList[i] == null)
                    {
                        continue;
                    }
                    if (characterList[i]._isPortal || characterList[i].IsDead)
                    {
                        continue;
                    }
                    // In a running PVP arena, ally skills affect only the attacker, and enemy
                    // skills affect active characters other than the attacker. Elsewhere the
                    // _isEnemy flag decides: ally skills affect the attacker's side, and enemy
                    // skills affect active characters on the other side. Any other target setting
                    // affects every active character.
                    if (PvpArenaManager.Instance != null && PvpArenaManager.Instance._isPvpArenaStart)
                    {
                        if (_skillInfo.skillInfoData.ApplyTarget == SkillApplyTarget.kAlly)
                        {
                            if (_attacker != characterList[i])
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (!characterList[i].IsActive() || (_skillInfo.skillInfoData.ApplyTarget == SkillApplyTarget.kEnemy && _attacker == characterList[i]))
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (_skillInfo.skillInfoData.ApplyTarget == SkillApplyTarget.kAlly)
                        {
                            if (characterList[i]._isEnemy != _attacker._isEnemy)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (!characterList[i].IsActive() || (_skillInfo.skillInfoData.ApplyTarget == SkillApplyTarget.kEnemy && characterList[i]._isEnemy == _attacker._isEnemy))
                            {
                                continue;
                            }
                        }
                    }
                    // The hit range adds the padded skill radius to the original target's radius
                    // plus 0.1, for example 1.7 + 0.5 + 0.1 = 2.3 from the character's position.
                    if (!_damagedCharacterList.Exists(rhs => rhs == characterList[i]) && Vector3.Distance(gameObject.transform.position, characterList[i].transform.position) <= _radius + _target._radius + 0.1f)
                    {
                        _damagedCharacterList.Add(characterList[i]);
                        if (_damagedEffect != EffectID.kNone)
                        {
                            characterList[i].CharacterAddEffect(_damagedEffect, _damageEffectAttach);
                        }
                        characterList[i].Damage(_attacker, _damage, _skillInfo, _HitCount, waitDamageTime);
                        _targetCount++;
                    }
                }
                // A ProjectileDistance of 8 moved in 0.2-unit steps ends the missile after 40
                // steps.
                if (_targetCount > _skillInfo.skillInfoData.ApplyTargetCount || _destroyDistance <= 0)
                {
                    Destroy(gameObject);
                    return;
                }
            }
        }
    }
}
