/*
 * Keeps one shared registry of every battle character and answers the questions battle code asks
 * about them: nearest enemy to attack, characters within a radius, which group members are alive,
 * and whether the current quest step has been cleared. Characters enter through AddCharacter and
 * leave through RemoveCharacter or RemoveDeadCharacter; grouped enemies are also indexed by group
 * ID so one attacked monster can alert its group. A counter of living current-step monsters rises
 * as EnableStepMonster shows a step's enemies and falls as they die, and AllDeadCurrentStepMonster
 * reads it to decide when portals become targetable. Target searches read the battle type and
 * auto-play flags from other managers to choose the search radius.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Singleton component reached through Instance; Awake keeps the first one created and destroys the
/// game objects of any later copies.
/// </summary>
public class CharacterManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and cleared only by that same instance's OnDestroy.
    /// </summary>
    public static CharacterManager Instance;

    /// <summary>
    /// Every registered character: allies, enemies, portals, summons and town objects alike. All
    /// searches and bulk state changes walk this list in insertion order, and several loops use the
    /// element without a null check.
    /// </summary>
    private List<Character> _characters = new List<Character>( );
    /// <summary>
    /// Index of enemies with a group ID other than -1, keyed by that ID. A group's list is created
    /// on its first member and emptied as members are removed, but the key stays.
    /// </summary>
    private Dictionary<int, List<Character>> _monsterGroup = new Dictionary<int, List<Character>>();

    /// <summary>
    /// Leader skill whose options are summed by GetLeaderSkillOptionPoint.
    /// </summary>
    public PassiveSkillLevelData leaderSkill;

    /// <summary>
    /// Colliders switched off by PreventClickMonster(true), kept so PreventClickMonster(false) can
    /// switch the same ones back on.
    /// </summary>
    private List<CapsuleCollider> _monsterColliderList;

    /// <summary>
    /// Count of current-step monsters still alive. EnableStepMonster adds to it;
    /// RemoveDeadCharacter, DeadMonster and the mass-kill methods subtract from it. At zero or
    /// below, AllDeadCurrentStepMonster reports the step cleared.
    /// </summary>
    private int _currentStepMonster = 0;

    void Awake( )
    {
        // A second manager, for example one in a scene loaded later, removes its whole game object
        // so only the first Instance stays.
        if ( Instance != null )
        {
            Destroy( this.gameObject );
            return;
        }

        Instance = this;

        // Keeps the manager alive across scene loads, so the registry and counter persist until
        // StartQuest or ClearCharacter resets them.
        DontDestroyOnLoad( this );
    }

    void Start()
    {

    }

    /// <summary>
    /// Resets all quest tracking: the character list, the group index and the step counter. Call it
    /// before characters for a new quest are added.
    /// </summary>
    public void StartQuest()
    {
        _characters.Clear( );
        _monsterGroup.Clear();
        _currentStepMonster = 0;
    }

    /// <summary>
    /// Empties only the character list and stops this component's coroutines. The group index and
    /// step counter are left as they are.
    /// </summary>
    public void ClearCharacter()
    {
        _characters.Clear();
        
        StopAllCoroutines();
    }

    /// <summary>
    /// Null is ignored. The character is appended to _characters without a duplicate check, so
    /// adding it twice lists it twice. For the group index, the Exists check keeps each character
    /// once per group.
    /// </summary>
    public void AddCharacter( Character character )
    {
        if ( character != null )
        {
            _characters.Add( character );
            // 그룹지어진 몬스터라면 그룹소속 몬스터로 추가한다.
            if (character._isEnemy && character._groupID != -1)
            {
                // The group list is created lazily on the first member with that ID.
                if (!_monsterGroup.ContainsKey(character._groupID))
                {
                    _monsterGroup.Add(character._groupID, new List<Character>());
                }

                if (_monsterGroup[character._groupID].Exists(val => val != null && val.Equals(character)) == false)
                {
                    _monsterGroup[character._groupID].Add(character);
                }
            }
        }
    }

    /// <summary>
    /// Returns the live group list, or null when no member with that ID was ever added. A group
    /// whose members have all been removed gives an empty list, not null.
    /// </summary>
    public List<Character> GetMonsterGroup(int groupID)
    {
        List<Character> characterList = null;
        
        _monsterGroup.TryGetValue(groupID, out characterList);

        return characterList;
    }

    /// <summary>
    /// Spreads an attacking monster's target to its idle group mates. Only members that are alive,
    /// active, not town objects, not the attacker and have no _target of their own are changed.
    /// </summary>
    public void TargetBroadcastInGroup(Character attackMonster, Character target)
    {
        // While a boss is appearing in a quest or challenge tower battle, no group alert happens.
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            if (QuestManager.Instance.GetQuestState() == QuestState.kBossAppear)
            {
                return;
            }
        }

        if (attackMonster && attackMonster._groupID != -1)
        {
            List<Character> monsterGroupList = GetMonsterGroup(attackMonster._groupID);
            if (monsterGroupList != null)
            {
                for (int i = 0; i < monsterGroupList.Count; ++i)
                {
                    if (monsterGroupList[i] == null)
                    {
                        continue;
                    }

                    if (monsterGroupList[i].IsDead)
                    {
                        continue;
                    }

                    if (monsterGroupList[i]._isTownObject)
                    {
                        continue;
                    }

                    if (!monsterGroupList[i].IsActive())
                    {
                        continue;
                    }

                    if (monsterGroupList[i] == attackMonster)
                    {
                        continue;
                    }


                    if (monsterGroupList[i]._target == null)
                    {
                        // The exclamation mark shows only on the first alert. A member that
                        // already has a _realTarget gets the new target without a second mark.
                        if (monsterGroupList[i]._realTarget == null)
                        {
                            monsterGroupList[i].AddExclamationMark();
                        }
                        monsterGroupList[i]._realTarget = target;

                        // Members in a moving state are switched straight to attack; others keep
                        // their state and only carry the new _realTarget.
                        if (monsterGroupList[i]._currentState && monsterGroupList[i].IsMove())
                            monsterGroupList[i].ChangeState(CharacterStateType.eAttack);
                    }                    
                }
            }
        }
    }

	// Update is called once per frame
	void Update () 
    {



	}

    void OnDestroy( )
    {
        // The identity check stops a duplicate destroyed in Awake from clearing the surviving
        // manager's Instance.
        if ( Instance == this )
            Instance = null;

        _characters.Clear( );
    }

    /// <summary>
    /// Removes a character without touching _currentStepMonster; RemoveDeadCharacter is the
    /// counting version. A character not in the list is ignored.
    /// </summary>
    public void RemoveCharacter( Character character )
    {
        Character removeData = _characters.Find( rhs =>
        {
            return rhs == character;
        } );
        
        if ( removeData )
        {
            // Clears the removed character's target before it leaves the list.
            removeData._target = null;

            // Ungrouped characters (-1) are skipped here, matching AddCharacter.
            if ( removeData._groupID != -1 )
            {
                List<Character> groupList = GetMonsterGroup(removeData._groupID);
                if (groupList != null)
                {
                    _monsterGroup[removeData._groupID].Remove(removeData);
                }
            }
            
            _characters.Remove( removeData );
        }
    }

    /// <summary>
    /// Same as RemoveCharacter but also lowers the living-monster counter by one. It is meant for a
    /// monster dying, so calling it for an ally would still lower the count.
    /// </summary>
    public void RemoveDeadCharacter(Character character)
    {
        Character removeData = _characters.Find(rhs =>
        {
            return rhs == character;
        });

        if (removeData)
        {
            removeData._target = null;

            _currentStepMonster--;

            // Ungrouped characters (-1) are skipped here, matching AddCharacter.
            if (removeData._groupID != -1 && _monsterGroup.ContainsKey(removeData._groupID) && _monsterGroup[removeData._groupID].Count > 0)
            {
                _monsterGroup[removeData._groupID].Remove(removeData);
            }
            
            _characters.Remove(removeData);
        }
    }

    /// <summary>
    /// Kills every enemy of the given step outright: HP to 0, dead flag set, dead state. Portals
    /// are skipped. The step counter is not changed here.
    /// </summary>
    public void RemoveStepMonster( int step )
    {
        for ( int i = 0; i < _characters.Count; ++i )
        {
            if (_characters[i]._isPortal)
            {
                continue;
            }

            if ( _characters[i] != null && _characters[i]._step == step && _characters[i]._isEnemy )
            {
                _characters[i]._hp = 0;
                _characters[i]._bDead = true;
                _characters[i].ChangeState( CharacterStateType.eDead );
            }
        }
    }
    /// <summary>
    /// True once the counter has dropped to zero or below. For example, three monsters shown gives
    /// 3, and three deaths through RemoveDeadCharacter or DeadMonster bring it to 0 and true.
    /// Portals use this to become targetable by allies.
    /// </summary>
    public bool AllDeadCurrentStepMonster( )
    {
        if ( _currentStepMonster <= 0 )
            return true;
        return false;
    }

    /// <summary>
    /// With flag true, shows the step's enemies according to each one's MonsterCharacter appear
    /// type and counts every one handled, even those kept hidden. With flag false, hides them all
    /// without touching the counter. Characters with no MonsterCharacter component are skipped when
    /// showing.
    /// </summary>
    public void EnableStepMonster( int step, bool flag )
    {
        for ( int i = 0; i < _characters.Count; ++i )
        {
            if ( _characters[i] != null && _characters[i]._step == step && _characters[i]._isEnemy )
            {
                if (_characters[i]._isPortal)
                {
                    continue;
                }

                if ( flag )
                {
                    MonsterCharacter monChar = _characters[i].GetComponent<MonsterCharacter>( );
                    if ( monChar != null )
                    {
                        // Normal and group-call monsters appear at once and are not registered
                        // with QuestManager.
                        if ( monChar.AppearType == AppearTypeEnum.kNormal || monChar.AppearType == AppearTypeEnum.kOtherMonsterGroupCall)
                        {
                            _characters[i].gameObject.SetActive( true );
                            _characters[i].ChangeState( CharacterStateType.eShow );
                        }
                        else if ( monChar.AppearType == AppearTypeEnum.kHideMonsterCall )
                        {
                            _characters[i].gameObject.SetActive( true );
                            _characters[i].ChangeState( CharacterStateType.eShow );
                            QuestManager.Instance.AddAppearMonsterList(monChar);

                        }
                        else
                        {
                            _characters[i].ChangeState( CharacterStateType.eHide );
                            _characters[i].gameObject.SetActive( false );
                            QuestManager.Instance.AddAppearMonsterList(monChar);
                        }

                        // Always true here, because portals and non-enemies were filtered out
                        // above. So each enemy shown, hidden or registered adds one.
                        if (!_characters[i]._isPortal && _characters[i]._isEnemy )
                        {
                            _currentStepMonster++;
                        }
                    }
                }
                else
                {
                    _characters[i].ChangeState( CharacterStateType.eHide );
                    _characters[i].gameObject.SetActive( false );
                }
            }
        }
    }

    /// <summary>
    /// Kills every living current-step enemy and then forces the counter to exactly 0. The step is
    /// cleared even if the counter had drifted from the number actually killed.
    /// </summary>
    public void SetCurrentStepMonsterAllDead()
    {
        int step = QuestManager.Instance.GetCurrentStep();

        // The loop walks a snapshot of _characters, so a change to the list while states change
        // does not shift its indices.
        List<Character> list = new List<Character>();

        for(int i = 0 ; i < _characters.Count; ++i)
        {
            list.Add(_characters[i]);
        }

        for ( int i = 0; i < list.Count; ++i )
        {
            if (list[i] == null)
            {
                continue;
            }

            if (list[i]._isPortal)
            {
                continue;
            }

            if (list[i].IsDead)
            {
                continue;
            }

            if (!list[i]._isEnemy || list[i]._step != step)
            {
                continue;
            }

            if ( list[i] != null )
            {
                list[i]._target = null;
                list[i]._hp = 0;
                list[i].MoveStop( );
                list[i].ChangeState( CharacterStateType.eDead );
                _currentStepMonster--;
            }
        }

        list.Clear();

        // Overrides the per-kill decrements above: after this call AllDeadCurrentStepMonster is
        // true no matter what the count was.
        _currentStepMonster = 0;
    }

    /// <summary>
    /// Kills every living enemy that is not a town object, from any step, and lowers the counter
    /// once per kill. Unlike SetCurrentStepMonsterAllDead, the counter is not reset to 0, so it can
    /// go negative.
    /// </summary>
    public void SetAllDeadTownPet()
    {
        for ( int i = 0; i < _characters.Count; ++i )
        {
            if ( _characters[i] != null && _characters[i]._isEnemy && !_characters[i].IsDead && !_characters[i]._isTownObject)
            {
                _characters[i]._target = null;
                _characters[i]._hp = 0;
                _characters[i].IsDead = true;
                _characters[i].ChangeState( CharacterStateType.eDead );
                _currentStepMonster--;
            }
        }
    }

    /// <summary>
    /// Lowers the living-monster counter for deaths that are not routed through
    /// RemoveDeadCharacter.
    /// </summary>
    public void DeadMonster( )
    {
        _currentStepMonster--;
    }

    /// <summary>
    /// Finds the nearest hostile character within a radius chosen by battle type and auto mode. For
    /// example, with a sight distance of 10 and enemies at 4 and 7, minDist goes 10 then 4 and the
    /// one at 4 wins; the one at 7 loses because 4 &gt; 7 is false. Returns null if nothing beats
    /// the starting radius.
    /// </summary>
    public Character GetFindAttackTarget(Character owner)
    {
        // Default radius is the owner's sight distance. The branches below may widen it to 100 or
        // set it to 0.
        float minDist = owner._sightDistance;
        float distance = 0f;
        int findIndex = -1;

        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            bool isAuto = BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ? QuestManager.Instance.IsAuto : QuestManager.Instance.IsChallengeAuto;

            if (isAuto)
            {
                if (!owner._isEnemy && !owner._isSummon)
                {
                    // In auto play, allied non-summons search a radius of 100.
                    minDist = 100f;
                }
            }
            else
            {
                if (owner._bAuto)
                {
                    if (!owner._isEnemy && !owner._isSummon)
                    {
                        minDist = 100f;
                    }
                }
                else
                {
                    if (owner._isHero)
                    {
                        if (ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
                        {
                            // 영웅의 경우 시나리오 튜토리얼 중이 아니라면 타겟을 잡아주지않는다.
                        }
                        else
                        {
                            // A manually controlled hero gets radius 0. Vector3.Distance is never
                            // negative, so minDist > distance never holds and the method returns
                            // null. During a scenario tutorial, the hero keeps its sight distance
                            // instead.
                            minDist = 0f;
                        }
                    }
                }
            }
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
        {
            bool isAuto = TownBattleManager.Instance.IsAuto;

            if (isAuto)
            {
                if (!owner._isEnemy && !owner._isSummon)
                {
                    minDist = 100f;
                }
            }
            else
            {
                if (owner._bAuto)
                {
                    if (!owner._isEnemy && !owner._isSummon)
                    {
                        minDist = 100f;
                    }
                }
                else
                {
                    // In town battles, radius 0 applies only to allied heroes under manual
                    // control.
                    if (owner._isHero && owner._isEnemy == false)
                    {
                        minDist = 0f;
                    }
                }
            }
        }

        // Team PvP and boss raid always search radius 100, overriding every choice above.
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
        {
            minDist = 100f;
        }

        for (int i = 0; i < _characters.Count; ++i)
        {
            if (_characters[i] == null)
            {
                continue;
            }

            if ( _characters[i]._isSummon || _characters[i]._isFriendHero)
            {
                continue;
            }

            if ( _characters[i].IsDead || _characters[i].IsHide( ) )
            {
                continue;
            }

            if ((owner._isMonster || owner._isBoss) && _characters[i]._isPortal)
            {
                continue;
            }

            // Same-side characters are skipped, so every later check compares only opposing sides.
            if ( owner._isEnemy == _characters[i]._isEnemy )
            {
                continue;
            }

            // Allies may target a portal only once the current step's monsters are all dead.
            if (!owner._isEnemy && _characters[i]._isPortal && !AllDeadCurrentStepMonster())
            {
                continue;
            }

            // In boss raid crazy mode, the boss itself is never chosen.
            if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid && BossRaidManager.Instance._isCrazyMode && _characters[i]._isBoss )
            {
                continue;
            }

            // In quest and tower battles, allied owners only consider enemies of the current step,
            // and they skip the active-object check used below. The continue stops the general
            // check from running for them as well.
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                if (!owner._isEnemy)
                {
                    if (_characters[i]._isEnemy != owner._isEnemy && _characters[i]._step == QuestManager.Instance.GetCurrentStep())
                    {
                        distance = Vector3.Distance(owner.transform.position, _characters[i].transform.position);
                        if (minDist > distance)
                        {
                            minDist = distance;
                            findIndex = i;
                        }
                    }
                    continue;
                }
            }

            // Enemy owners, and every owner in other battle types, only consider opposing
            // characters whose game object is active.
            if (_characters[i]._isEnemy != owner._isEnemy && _characters[i].gameObject.active)
            {
                distance = Vector3.Distance(owner.transform.position, _characters[i].transform.position);
                if (minDist > distance)
                {
                    minDist = distance;
                    findIndex = i;
                }
            }
        }

        if (findIndex != -1)
        {
            return _characters[findIndex];
        }
        return null;
    }

    /// <summary>
    /// Works like GetFindAttackTarget, but the starting radius is the caller's distance. Manual
    /// heroes and PvP arena keep that distance instead of getting 0. This version also skips the
    /// owner itself, and its general branch has no active-object check.
    /// </summary>
    public Character GetFindAttackTargetDistance(Character owner, float dis)
    {
        float minDist = dis;
        float distance = 0f;
        int findIndex = -1;

		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            bool isAuto = BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ? QuestManager.Instance.IsAuto : QuestManager.Instance.IsChallengeAuto;
            
            if (isAuto)
            {
                if (!owner._isEnemy && !owner._isSummon)
                {
                    minDist = 100f;
                }
            }
            else
            {
                if (owner._bAuto)
                {
                    if (!owner._isEnemy && !owner._isSummon)
                    {
                        minDist = 100f;
                    }
                }
                else
                {
                    if (owner._isHero)
                    {
						// Unlike GetFindAttackTarget, a manual hero keeps the given distance, so
						// it can still find a target.
						minDist = dis;
                    }
                }
            }
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
        {


            bool isAuto = TownBattleManager.Instance.IsAuto;

            if (isAuto)
            {
                if (!owner._isEnemy && !owner._isSummon)
                {
                    minDist = 100f;
                }
            }
            else
            {
                if (owner._bAuto)
                {
                    if (!owner._isEnemy && !owner._isSummon)
                    {
                        minDist = 100f;
                    }
                }
                else
                {
                    if (owner._isHero)
                    {
                        minDist = dis;
                    }
                }
            }
        }
        else if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
        {
            // PvP arena uses the given distance whatever the auto settings.
            minDist = dis;
        }

        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
        {
            minDist = 100f;
        }

        for (int i = 0; i < _characters.Count; ++i)
        {
            if (_characters[i] == null)
            {
                continue;
            }

            if (_characters[i]._isSummon || _characters[i]._isFriendHero)
            {
                continue;
            }

            if (_characters[i].IsDead || _characters[i].IsHide())
            {
                continue;
            }

            if ((owner._isMonster || owner._isBoss) && _characters[i]._isPortal)
            {
                continue;
            }

            if (_characters[i] == owner)
            {
                continue;
            }

            if (owner._isEnemy == _characters[i]._isEnemy)
            {
                continue;
            }

            if (!owner._isEnemy && _characters[i]._isPortal && !AllDeadCurrentStepMonster())
            {
                continue;
            }

            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid && BossRaidManager.Instance._isCrazyMode && _characters[i]._isBoss)
            {
                continue;
            }
            
            if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                if (!owner._isEnemy)
                {
                    if (_characters[i]._isEnemy != owner._isEnemy && _characters[i]._step == QuestManager.Instance.GetCurrentStep())
                    {
                        distance = Vector3.Distance(owner.transform.position, _characters[i].transform.position);
                        if (minDist > distance)
                        {
                            minDist = distance;
                            findIndex = i;
                        }                        
                    }
                    continue;
                }
            }

            if (_characters[i]._isEnemy != owner._isEnemy )
            {
                distance = Vector3.Distance(owner.transform.position, _characters[i].transform.position);
                if ( minDist > distance )
                {
                    minDist = distance;
                    findIndex = i;
                }
            }
        }

        if (findIndex != -1)
        {
            return _characters[findIndex];
        }
        return null;
    }

    /// <summary>
    /// Returns up to count living, non-portal characters within dis of target, excluding target
    /// itself, nearest first when trimming is needed. isAlly picks target's side; otherwise the
    /// opposing side. In PvP arena both sides are included.
    /// </summary>
    public List<Character> GetFindTargetDistance(Character target, float dis, int count, bool isAlly)
    {
        List<Character> list = new List<Character>( );
        Dictionary<float, Character> dicDis = new Dictionary<float, Character>( );
        List<float> lstDis = new List<float>( );

        for ( int i = 0; i < _characters.Count; ++i )
        {
            if (_characters[i] == null)
            {
                continue;
            }

            if ( _characters[i].IsDead || _characters[i].IsHide( ) )
            {
                continue;
            }

            if (_characters[i]._isPortal)
            {
                continue;
            }

            if ( _characters[i] == target )
            {
                continue;
            }

            if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpArena)
            {
                if (isAlly && target._isEnemy != _characters[i]._isEnemy)
                    continue;

                if (!isAlly && target._isEnemy == _characters[i]._isEnemy)
                    continue;
            }

            float distance = Vector3.Distance(target.transform.position, _characters[i].transform.position);

            if ( distance <= dis )
            {
                // Distances are dictionary keys, so an exact tie is nudged by 0.00001 to get its
                // own key. For example, two characters both at 2.5 become keys 2.5 and 2.50001.
                if ( dicDis.ContainsKey( distance ) )
                {
                    distance += 0.00001f;
                }
                dicDis.Add( distance, _characters[i] );
                lstDis.Add( distance );
            }
        }

        if ( lstDis.Count == 0 )
            return list;

        // Sorting happens only when trimming is needed. With count 2 and distances 3, 1, 2, the
        // sort gives 1, 2, 3 and the nearest two are returned. With count 3 and the same three,
        // they come back in list order, unsorted.
        if ( lstDis.Count > count )
        {
            // 정렬 
            lstDis.Sort( delegate( float a, float b ) 
            {
                if ( a > b ) return 1;
                else if ( a < b ) return -1;
                return 0;
            } );
        }

        for ( int i = 0; i < lstDis.Count; ++i )
        {
            if ( i >= count )
            {
                break;
            }
            // Each distance maps back to its character through the dictionary built above.
            list.Add( dicDis[lstDis[i]] );
        }


        return list;
    }

	/// <summary>
	/// Returns the manager's own list, not a copy, so changes made by a caller change the registry.
	/// </summary>
	public List<Character> GetCharacters()
	{
		return _characters;
	}

    /// <summary>
    /// Picks the enemy nearest a point, within a fixed radius of 1. Distance is measured to each
    /// character's localPosition, so pos must be in the same space as those local positions.
    /// </summary>
    public Character GetFindAttackTargetInPoint( Vector3 pos )
    {
        float minDist = 1f;
        float distance = 0f;

        int findIndex = -1;
        for ( int i = 0; i < _characters.Count; ++i )
        {
            if (_characters[i] == null)
            {
                continue;
            }

            if ( _characters[i]._isSummon || _characters[i]._isFriendHero)
            {
                continue;
            }

            if ( !_characters[i].gameObject.activeSelf )
            {
                continue;
            }

            if ( _characters[i].IsDead )
            {
                continue;
            }

            // Portals can be picked only after the current step is cleared, as in the
            // attack-target searches.
            if ( _characters[i]._isPortal && !AllDeadCurrentStepMonster( ) )
            {
                continue;
            }

            // Quest and tower battles limit picking to enemies of the current step; other battle
            // types accept any enemy.
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                if ( _characters[i]._isEnemy && _characters[i]._step == QuestManager.Instance.GetCurrentStep( ) )
                {
                    distance = Vector3.Distance( pos, _characters[i].transform.localPosition );
                    if ( minDist > distance )
                    {
                        minDist = distance;
                        findIndex = i;
                    }
                }
            }
            else
            {
                if ( _characters[i]._isEnemy )
                {
                    distance = Vector3.Distance(pos, _characters[i].transform.localPosition);
                    if ( minDist > distance )
                    {
                        minDist = distance;
                        findIndex = i;
                    }
                }
            }
        }

        if ( findIndex != -1 )
        {
            return _characters[findIndex];
        }
        return null;
    }

    /// <summary>
    /// Returns the first character with the given PvP UID, or null if none matches.
    /// </summary>
    public Character GetPvpCharacter( int uid )
    {
        return _characters.Find( rhs =>
        {
            return rhs._pvpUID == uid;
        } );
    }

    /// <summary>
    /// Returns each living character to its previous state, but only when that state exists,
    /// differs from the current one, and the character has a current state.
    /// </summary>
    public void SetAllCharacterPrevState()
    {
        for ( int i = 0; i < _characters.Count; ++i )
        {
            if ( _characters[i].IsDead )
            {
                continue;
            }

            if ( _characters[i]._prevState == null )
            {
                continue;
            }

            if ( _characters[i]._prevState == _characters[i]._currentState )
            {
                continue;
            }

            if ( !_characters[i].IsDead && _characters[i]._currentState)
            {
                _characters[i].ChangePrevState( );                
            }
        }
    }

    /// <summary>
    /// Frees every living character held in the wait state by switching it to idle; characters in
    /// other states are untouched.
    /// </summary>
    public void SetAllCharacterWaitFree()
    {
        for ( int i = 0; i < _characters.Count; ++i )
        {
            if ( !_characters[i].IsDead && _characters[i]._currentState && _characters[i]._currentState.StateType == CharacterStateType.eWait )
            {
                _characters[i].ChangeState( CharacterStateType.eIdle );
            }
        }
    }

    /// <summary>
    /// Applies one state to every living, active character that is not hidden or dead. Characters
    /// with no current state yet get it as their default state.
    /// </summary>
    public void SetAllCharacterState( CharacterStateType state )
    {
        for ( int i = 0; i < _characters.Count; ++i )
        {
            if ( _characters[i]._currentState != null )
            {
                if (_characters[i].IsDead)
                {
                    continue;
                }

                if (!_characters[i].gameObject.activeInHierarchy)
                {
                    continue;
                }

                if (_characters[i]._isMonster)
                {
                    MonsterCharacter monChar = (MonsterCharacter)_characters [i];
                    if (monChar != null)
                    {
                        // A request to show leaves hidden-appearance monsters alone. These are the
                        // appear types that EnableStepMonster keeps hidden.
                        if (monChar.AppearType != AppearTypeEnum.kNormal
                            && monChar.AppearType != AppearTypeEnum.kHideMonsterCall
                            && monChar.AppearType != AppearTypeEnum.kOtherMonsterGroupCall
                            && state == CharacterStateType.eShow)
                        {
                            continue;
                        }
                    }
                }

                if ( _characters[i]._currentState.StateType != CharacterStateType.eHide && _characters[i]._currentState.StateType != CharacterStateType.eDead )
                {

                    // An evading character passes through idle before the requested state.
                    if ( _characters[i]._currentState.StateType == CharacterStateType.eEvastion )
                    {
                        _characters[i].ChangeState( CharacterStateType.eIdle );
                    }

                    _characters[i].ChangeState( state );
                }
            }
            else
            {
                // Characters with no current state are set through SetDefaultState, even when they
                // are dead or inactive, because those checks sit in the other branch.
                _characters[i].SetDefaultState( state );
            }
        }
    }

    /// <summary>
    /// Freezes every living character in the wait state and then marks it dead. Later searches,
    /// which skip IsDead, ignore them, and SetAllMoveStop or SetAllCharacterState will not touch
    /// them again.
    /// </summary>
    public void SetAllStop()
    {
        for ( int i = 0; i < _characters.Count; ++i )
        {
            if ( !_characters[i].IsDead )
            {
                _characters[i].MoveStop( );
                _characters[i].ChangeState( CharacterStateType.eWait );
                _characters[i]._target = null;
                _characters[i].IsDead = true;
            }
        }
    }

    /// <summary>
    /// Stops the movement of every living character and idles it; unlike SetAllStop, they stay
    /// alive.
    /// </summary>
    public void SetAllMoveStop( )
    {
        for ( int i = 0; i < _characters.Count; ++i )
        {
            if ( !_characters[i].IsDead )
            {
                _characters[i].MoveStop( );
                _characters[i].ChangeState( CharacterStateType.eIdle );
            }
        }
    }

	/// <summary>
	/// Returns the first character flagged as a boss in list order, or null if none is registered.
	/// </summary>
	public Character FindAdvQuestBoss()
	{
		Character character = _characters.Find (rsh => 
		                                  {
			bool bossType = true;
			return rsh._isBoss == bossType;
		});
		return character;
	}

    /// <summary>
    /// True if a living monster or boss with the given group ID has the given monster table ID.
    /// </summary>
    public bool CheckLiveMonster( int tableID, int groupID )
    {
        for ( int i = 0; i < _characters.Count; ++i )
        {
            if ( !_characters[i].IsDead && _characters[i]._groupID == groupID )
            {
                if ( _characters[i]._isMonster || _characters[i]._isBoss )
                {
                    MonsterCharacter mob = _characters[i].GetComponent<MonsterCharacter>( );
                    if ( mob != null && mob._monsterTableID == tableID )
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True means the group has no members left, either because none was ever added or because all
    /// were removed. False means at least one member is still listed.
    /// </summary>
    public bool CheckLiveMonsterGroup(int groupID)
    {
        if (_monsterGroup.ContainsKey(groupID) && _monsterGroup[groupID].Count > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// With true, disables the capsule collider of every living current-step enemy and remembers
    /// it. With false, re-enables the remembered colliders and drops the list. A later call
    /// recreates the list.
    /// </summary>
    public void PreventClickMonster( bool state )
    {
        if ( _monsterColliderList == null )
        {
            _monsterColliderList = new List<CapsuleCollider>( );
        }

        if ( Instance != null )
        {

            if ( state )
            {
                int step = QuestManager.Instance.GetCurrentStep();
                for ( int i = 0; i < _characters.Count; ++i )
                {
                    if (_characters[i]._isPortal)
                    {
                        continue;
                    }

                    if ( _characters[i] != null && _characters[i]._step == step && _characters[i]._isEnemy && !_characters[i].IsDead )
                    {
                        CapsuleCollider col = _characters[i].GetComponent<CapsuleCollider>( );
                        if ( col != null )
                        {
                            col.enabled = false;
                            _monsterColliderList.Add( col );
                        }
                    }
                }
                // The early return keeps the disabled colliders in the list so that a later false
                // call can restore them.
                return;
            }
            else
            {
                if ( _monsterColliderList != null )
                {
                    for ( int i = 0; i < _monsterColliderList.Count; ++i )
                    {
                        if ( _monsterColliderList[i] != null )
                        {
                            _monsterColliderList[i].enabled = true;
                        }
                    }
                }
            }
        }
        // Reached only on the false path, after the colliders were re-enabled.
        _monsterColliderList.Clear( );
        _monsterColliderList = null;
    }

    /// <summary>
    /// Attaches a TutorialMonsterEvent, with the given HP rate and tutorial event ID, to every
    /// monster, boss or town object whose data ID matches. Each call adds another component to the
    /// same monster.
    /// </summary>
    public void AddScenarioTutorialMonsterEvent( int monID, int eventTableID, int hpRate )
    {
        for ( int i = 0; i < _characters.Count; ++i )
        {
            if ( _characters[i]._isMonster || _characters[i]._isTownObject || _characters[i]._isBoss )
            {
                MonsterCharacter mon = ( MonsterCharacter )_characters[i];
                if ( mon != null )
                {
                    if ( mon.Data.ID == monID )
                    {
                        TutorialMonsterEvent add =  _characters[i].gameObject.AddComponent<TutorialMonsterEvent>();
                        add._hpRate = hpRate;
                        add._scenarioTutorialID = eventTableID;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sums Option_Factor1_List entries at the indices where the option type matches. For example,
    /// types A, B, A with factors 5, 3, 2 give 7 for A. The result is 0 with no leader skill or no
    /// options.
    /// </summary>
    public float GetLeaderSkillOptionPoint( OptionTypeEnum _Type )
    {
        float ret = 0f;

        if ( leaderSkill != null && leaderSkill.OptionCodeData != null )
        {
            for( int i = 0; i < leaderSkill.OptionCodeData.Length; ++i )
            {
                if ( leaderSkill.OptionCodeData[i].OptionType == _Type )
                {
                    ret += leaderSkill.Option_Factor1_List[i];
                }
            }
        }

        return ret;
    }
}
