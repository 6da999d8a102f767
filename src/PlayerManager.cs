/*
 * Builds and runs the player's party of HeroCharacter objects for adventure quests, the challenge
 * tower, town battles, the PvP arena, tutorials and tests, keeping them in one list plus an index
 * that names the hero currently under control. Each Create method resets that index to 0 and
 * instantiates one prefab per nonzero party entry, appending to the list. Most of them register
 * one hero with CharacterManager and hide the rest, fill the matching battle UI's hero slots and
 * skill buttons, and then set _bBattleStart. Afterwards, ChangeCharacter, AutoChangeHero,
 * AllJoinBattle and CallFriendHero move control between heroes or bring hidden heroes into play,
 * and SetSkillButton redraws the four skill buttons from the current hero. Auto-play flags,
 * experience gain and PvP arena respawn are applied across the whole list, and a static Instance
 * set in Awake gives other components access.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// A scene singleton: other components reach the party through Instance rather than holding their
/// own reference.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// A fraction of max HP used by AutoChangeCheck, which truncates the product to int; with
    /// _maxHp 1000 the threshold is (int)(1000 * 0.05) = 50, so HP must be below 50 for an
    /// automatic change.
    /// </summary>
    public const float AutoChangeHPRate = 0.05f;

    /// <summary>
    /// Set by the first PlayerManager to run Awake; any later one destroys its own GameObject, and
    /// OnDestroy clears this only when the destroyed component is the one stored here.
    /// </summary>
    public static PlayerManager Instance;

    /// <summary>
    /// Party heroes in creation order. Their list positions are the hero indices used by
    /// _curPlayCharacterIdx, by the UI slots' HeroIdx and by ChangeCharacter. The Create methods
    /// only append, and ClearHero is the only member here that empties the list.
    /// </summary>
    private List<HeroCharacter> _heroes = new List<HeroCharacter>();
    /// <summary>
    /// Returns the same list object held in _heroes, so any change a caller makes to it changes
    /// this manager's party.
    /// </summary>
    public List<HeroCharacter> Heros
    {
        get
        {
            return _heroes;
        }
    }

	/// <summary>
	/// Index into _heroes of the hero under player control; GetPlayCharacter returns null whenever
	/// it is not below the list count, for example on an empty list.
	/// </summary>
	private int _curPlayCharacterIdx;
    public int CurPlayCharacterIdx
    {
        get
        {
            return _curPlayCharacterIdx;
        }
    }

    /// <summary>
    /// Set to true at the end of every Create method; nothing in this class sets it back to false.
    /// </summary>
    public bool _bBattleStart;

    /// <summary>
    /// Hero table id read by CreateTestPlayerParty; when it is 0 that method builds no hero.
    /// </summary>
    public int _testCharacterID;

    /// <summary>
    /// The borrowed friend hero for adventure quests. It is kept outside _heroes, so the
    /// index-based switching, auto and experience code never touches it.
    /// </summary>
    private HeroCharacter _advFriendHero;
    public HeroCharacter FriendHero
    {
        get { return _advFriendHero; }
    }

    /// <summary>
    /// Lets CallFriendHero succeed only once per party build; CreatePlayerParty and
    /// CreateTutorialPlayerParty reset it to false.
    /// </summary>
    private bool _isFriendUse;

    void Awake()
	{
        // Keeps a single instance: a second manager destroys its own GameObject, but it still runs
        // the remaining lines of this Awake.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        _curPlayCharacterIdx = 0;
        
	}

    /// <summary>
    /// Empties the list only; the hero GameObjects are not destroyed and are not removed from
    /// CharacterManager here.
    /// </summary>
    public void ClearHero()
    {
        _heroes.Clear();
    }

    /// <summary>
    /// Empty GameObjects created by CreateCleanUpHeroCharacter, so that DestroyCleanUpObj can
    /// destroy them before the next build.
    /// </summary>
    List<GameObject> cleanUpObj = new List<GameObject>();

	// Use this for initialization
	void Start ()
    {
        _curPlayCharacterIdx = 0;
    }

    /// <summary>
    /// Destroys every child of the buff container on party slot 0 of AdvQuestUI. ChangeCharacter
    /// calls this before it creates icons for the incoming hero. Unity's Destroy takes effect at
    /// the end of the frame, so childCount and GetChild(i) stay valid for the whole loop.
    /// </summary>
    public void advHeroBuffSlotClear()
    {
        if (AdvQuestUI.Instance._partyHeroSlot[0] != null && AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot != null)
        {
            int childCount = AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                if (AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.transform.GetChild(i) != null)
                    Destroy(AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.transform.GetChild(i).gameObject);
            }
        }
    }

    // Update is called once per frame  
    void Update()
    {
        // When the controlled hero enters eNextPosition, every other hero is forced to eHide and
        // the controlled one is shown with its nav agent on. This repeats every frame for as long
        // as that state lasts.
        if (GetPlayCharacter() != null && GetPlayCharacter()._currentState != null && GetPlayCharacter()._currentState.StateType == CharacterStateType.eNextPosition)
        {
            for (int i = 0; i < _heroes.Count; i++)
            {
                if (i != _curPlayCharacterIdx)
                {
                    _heroes[i].ChangeState(CharacterStateType.eHide);
                }
            }
            GetPlayCharacter().ChangeState(CharacterStateType.eShow);
            GetPlayCharacter().NavAgentEnable(true);

        }
    }

    // 자동전환
    public void AutoChangeCheck()
    {
        // Automatic hero changes apply only to these three battle types; for any other type this
        // method does nothing.
        switch (BattleManager.Instance.GetCurrentBattleType())
        {
            case BattleTypeEnum.kAdvQuest:
            case BattleTypeEnum.kTownBattle:
            case BattleTypeEnum.kChallengeTower:
                // All five tests must pass. HP cast to int must be 0 or less, the state must be
                // eDead, HP must be below the AutoChangeHPRate share of max HP, and CanChangeHero
                // must find a spare hero. With _maxHp 1000 and _hp 0, both HP tests pass. The bare
                // GetPlayCharacter() test uses Unity's object-to-bool conversion, which is false
                // for null or destroyed objects.
                if (GetPlayCharacter() && (int)GetPlayCharacter()._hp <= 0 && GetPlayCharacter()._currentState.StateType == CharacterStateType.eDead &&
                    (int)GetPlayCharacter()._hp < (int)((float)GetPlayCharacter()._maxHp * AutoChangeHPRate) && CanChangeHero())
                {
                    AutoChangeHero();
                }
                break;
        }
    }

    /// <summary>
    /// Sets the flag on every hero in _heroes; the friend hero is not in that list and keeps its
    /// own value.
    /// </summary>
    public void SetAdvAutoSkill(bool flag)
    {
        for (int i = 0; i < _heroes.Count; i++)
        {
            _heroes[i]._isAutoSkill = flag;
        }
    }

    /// <summary>
    /// Builds the party for adventure quests and the challenge tower from the saved hero inventory,
    /// with an optional friend hero in adventure quests, then sets up the AdvQuestUI slots and
    /// skill buttons.
    /// </summary>
    public void CreatePlayerParty()
    {
        _curPlayCharacterIdx = 0;
        _isFriendUse = false;
        string characterPath = ResourceManager.CharacterPath();
        string dataCode = string.Empty;
        GameObject prefab, character;

        // 저장된 덱 번호로 파티 생성.
        int selectPartyNumber = HeroInven.Instance.HeroInvenData.selectPartyNumber;
        // The new array is replaced on the next lines, so heroInvenIdx ends up referring to an
        // array stored in the inventory data.
        int[] heroInvenIdx = new int[3];

        // The challenge tower has its own saved party; every other battle type uses the deck
        // chosen by selectPartyNumber.
        if (BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            heroInvenIdx = HeroInven.Instance.HeroInvenData.challenge_party;
        }
        else
        {
            heroInvenIdx = HeroInven.Instance.HeroInvenData.party[selectPartyNumber];
        }
        // Looks up the spawn point by the object name held in Main.Instance.responePosition.
        GameObject startPositionObj = GameObject.Find(Main.Instance.responePosition);
        int index = 0;
        bool start = false;

        // Entries are inventory ids, and 0 marks an empty slot. index counts only heroes actually
        // built, so UI slots stay contiguous: a party {12, 0, 40} gives list positions 0 and 1 and
        // UI slots 0 and 1.
        for (int i = 0; i < heroInvenIdx.Length; ++i)
        {
            if (heroInvenIdx[i] == 0)
                continue;

            HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(heroInvenIdx[i]);
            HeroTableData heroTableData = heroInfo.tableData;
            if (heroTableData != null)
            {
                // The prefab path is the character folder plus the hero's DataCode; an equipped
                // costume replaces it with the costume's prefab name under the same folder.
                dataCode = characterPath + heroTableData.DataCode;
                // 코스튬 아이템의 경우 추후 모델 생성해서 바꿔줌
                CostumeTableData ct = UserInfo.Instance.GetEquipCostume(heroInfo.hero_table_id);
                if (ct != null)
                {
                    dataCode = characterPath + ct.CostumePrefab;
                }
                // If no prefab is found, the hero is skipped entirely: it gets no list entry, no
                // slot, and index does not advance.
                prefab = ResourceManager.Instance.RetrieveObject<GameObject>(dataCode);

                if (prefab != null)
                {
                    // The first hero built is placed at the spawn object's localPosition, and
                    // every later one at (-10000, -10000, -10000); all of them take the spawn
                    // object's rotation.
                    if (!start)
                    {
                        character = (GameObject)Instantiate(prefab, startPositionObj.gameObject.transform.localPosition, startPositionObj.transform.rotation);
                    }
                    else
                    {
                        character = (GameObject)Instantiate(prefab, new Vector3(-10000f, -10000f, -10000f), startPositionObj.transform.rotation);
                    }
                    // The HeroCharacter component is added at runtime and filled from the
                    // inventory HeroInfo and the user's guild buff, then marked with the player
                    // effect and costume.
                    HeroCharacter chracter = character.AddComponent<HeroCharacter>();
                    chracter.SetHeroData(heroTableData, heroInfo, UserInfo.Instance.Guild_Skill.guildBuff);
                    chracter.CharacterAddEffect(EffectID.kPlayer_mark, true);
                    chracter.SetCostumeData(ct);
                    _heroes.Add(chracter);
                    // Only the first hero built is registered with CharacterManager and starts in
                    // eWait; the others start hidden and unregistered until ChangeCharacter
                    // registers them.
                    if (!start)
                    {
                        CharacterManager.Instance.AddCharacter(chracter); // 자기꺼 등록
                        chracter.SetDefaultState(CharacterStateType.eWait);
                        start = true;
                    }
                    else
                    {
                        chracter.SetDefaultState(CharacterStateType.eHide);
                    }
                    // Links the hero to UI slot index, which counts built heroes rather than party
                    // positions.
                    AdvQuestUI.Instance.SetPartyHeroSlot(chracter, index);

                    ++index;
                }
            }
        }

        // The friend is rebuilt only in adventure quests; it is cleared first so that a friend
        // from an earlier build is not kept when none is chosen now.
        if (BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
        {
            _advFriendHero = null;
            AdvFriendInfo friendInfo = AdvReadyUI.Instance._friendHeroInfo;
            if (friendInfo != null)
            {
                // Here the hero and costume data come from tables by the ids in the friend info
                // that AdvReadyUI holds, not from the player's inventory.
                HeroTableData heroTableData = Table<HeroTableData>.GetProperty(friendInfo.hero_table_id);
                if (heroTableData != null)
                {
                    string _dataCode = heroTableData.DataCode;

                    CostumeTableData ct = Table<CostumeTableData>.GetProperty(friendInfo.costume_table_id);
                    if (ct != null)
                    {
                        _dataCode = ct.CostumePrefab;
                    }

                    // The prefab name, either the hero's or the costume's, gets the character
                    // folder prefix only at this point.
                    dataCode = characterPath + _dataCode;

                    prefab = ResourceManager.Instance.RetrieveObject<GameObject>(dataCode);

                    if (prefab != null)
                    {
                        // The friend spawns at the same far point as hidden party members, with
                        // this manager's own rotation. It plays automatically, starts hidden with
                        // the friend mark, and is not added to _heroes or CharacterManager;
                        // CallFriendHero brings it out.
                        character = (GameObject)Instantiate(prefab, new Vector3(-10000f, -10000f, -10000f), transform.rotation);
                        HeroCharacter chracter = character.AddComponent<HeroCharacter>();
                        chracter.SetHeroData(heroTableData,
                            friendInfo.hero_level, friendInfo.hero_trans_level, friendInfo.hero_enchant, friendInfo.weaponData, friendInfo.armorData, friendInfo.helmatData,
                            friendInfo.shoseData, friendInfo.necklaceData, friendInfo.ringData, friendInfo.hero_attribute_id, friendInfo.skill_list, friendInfo.guildBuff,
                            friendInfo.constellation_id, friendInfo.hero_table_id);
                        chracter._bAuto = true;
                        chracter._isFriendHero = true;
                        chracter._isAutoSkill = true;
                        chracter._isFriendHero = true;
                        chracter.SetDefaultState(CharacterStateType.eHide);
                        chracter.CharacterAddEffect(EffectID.kFriend_mark, true);
                        _advFriendHero = chracter;
                    }
                }
            }
        }

        // SetAdventureSkillButton indexes _heroes[_curPlayCharacterIdx], so at least one hero must
        // have been built by this point.
        SetAdventureSkillButton();

        // Applies the current auto-battle and auto-skill options to every hero in _heroes.
        ResetPlayAuto();

        // Activates one quest slot per built hero, then selects hero 0 in slot 0.
        AdvQuestUI.Instance.SetQuestHeroSlotActive(_heroes.Count);
        AdvQuestUI.Instance.ChangeHeroSlot(_curPlayCharacterIdx, 0); // 파티 슬롯
        _bBattleStart = true;
    }

    /// <summary>
    /// Tutorial version of CreatePlayerParty. heroID holds hero table ids rather than inventory
    /// ids, and each hero gets a HeroInfo built here. Every instance is parented to dummy.
    /// </summary>
    public void CreateTutorialPlayerParty(GameObject dummy, int[] heroID)
    {
        _curPlayCharacterIdx = 0;
        _isFriendUse = false;
        string characterPath = ResourceManager.CharacterPath();
        string dataCode = string.Empty;
        GameObject prefab, character;

        int[] heroInvenIdx = heroID;
        
        // Tutorials spawn at the object named Summon_Position_0; skill-test battles use
        // PvpTeamStartPos_2 instead.
        GameObject startPositionObj = GameObject.Find("Summon_Position_0");

        if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
        {
            startPositionObj = GameObject.Find("PvpTeamStartPos_2");
        }

        int index = 0;
        // The first-hero check below uses i == 0, not the first hero built. If heroID[0] is 0 or
        // its hero fails to load, no hero is registered with CharacterManager or started in eWait.
        for (int i = 0; i < heroInvenIdx.Length; ++i)
        {
            if (heroInvenIdx[i] == 0)
                continue;

            HeroInfo heroInfo = new HeroInfo();
            HeroTableData heroTableData = Table<HeroTableData>.GetProperty(heroInvenIdx[i]);
            if (heroTableData != null)
            {
                dataCode = characterPath + heroTableData.DataCode;
                prefab = ResourceManager.Instance.RetrieveObject<GameObject>(dataCode);

                if (prefab != null)
                {
                    // Every tutorial hero is placed at the spawn point itself, hidden ones
                    // included, and parented to dummy.
                    character = (GameObject)Instantiate(prefab, startPositionObj.gameObject.transform.localPosition, startPositionObj.transform.rotation);
                    character.transform.parent = dummy.transform;
                    HeroCharacter chracter = character.AddComponent<HeroCharacter>();


                    // Maps skill id to skill level: both base attacks and the passive start at 1,
                    // and each nonzero active skill starts at 0. Dictionary.Add throws on a
                    // repeated key, so these table ids must all differ.
                    Dictionary<int, int> levelData = new Dictionary<int, int>();
                    levelData.Add(heroTableData.BaseAttackID_1, 1);
                    levelData.Add(heroTableData.BaseAttackID_2, 1);

                    for (int num = 0; num < heroTableData.SkillID.Length; num++)
                    {
                        if (heroTableData.SkillID[num] != 0)
                        {
                            levelData.Add(heroTableData.SkillID[num], 0);
                        }
                    }

                    levelData.Add(heroTableData.PassiveSkillID, 1);

                    // Fixed tutorial stats are level 30 and enchant 5. The attribute is read from
                    // heroInfo.tableData only after hero_table_id has been assigned.
                    heroInfo.hero_table_id = heroTableData.ID;
                    heroInfo.level = 30;
                    heroInfo.enchant = 5;
                    heroInfo.skill_enchant_list = levelData;
                    heroInfo.attribute_id = heroInfo.tableData.AttributeID;

                    // No guild buff is applied to tutorial heroes.
                    chracter.SetHeroData(heroInfo.tableData, heroInfo, null);

                    chracter.CharacterAddEffect(EffectID.kPlayer_mark, true);
                    _heroes.Add(chracter);
                    // Registered as the controlled hero only when built from the first array
                    // entry; the others start hidden.
                    if (i == 0)
                    {
                        CharacterManager.Instance.AddCharacter(chracter); // 자기꺼 등록
                        chracter.SetDefaultState(CharacterStateType.eWait);
                    }
                    else
                    {
                        chracter.SetDefaultState(CharacterStateType.eHide);
                    }
                    AdvQuestUI.Instance.SetPartyHeroSlot(chracter, index);

                    ++index;
                }
            }
        }

        // Same friend-hero branch as CreatePlayerParty, but without the costume lookup or the
        // friend mark, and spawned at the tutorial start point.
        if (BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
        {
            _advFriendHero = null;
            AdvFriendInfo friendInfo = AdvReadyUI.Instance._friendHeroInfo;
            if (friendInfo != null)
            {
                HeroTableData heroTableData = Table<HeroTableData>.GetProperty(friendInfo.hero_table_id);
                if (heroTableData != null)
                {
                    dataCode = characterPath + heroTableData.DataCode;
                    prefab = ResourceManager.Instance.RetrieveObject<GameObject>(dataCode);

                    if (prefab != null)
                    {
                        character = (GameObject)Instantiate(prefab, startPositionObj.gameObject.transform.localPosition, transform.rotation);
                        HeroCharacter chracter = character.AddComponent<HeroCharacter>();
                        chracter.SetHeroData(heroTableData,
                        friendInfo.hero_level, friendInfo.hero_trans_level, friendInfo.hero_enchant, friendInfo.weaponData, friendInfo.armorData, friendInfo.helmatData,
                        friendInfo.shoseData, friendInfo.necklaceData, friendInfo.ringData, friendInfo.hero_attribute_id, friendInfo.skill_list, friendInfo.guildBuff,
                        friendInfo.constellation_id, friendInfo.hero_table_id);
                        chracter._bAuto = true;
                        chracter._isFriendHero = true;
                        chracter._isAutoSkill = true;
                        chracter.SetDefaultState(CharacterStateType.eHide);
                        _advFriendHero = chracter;
                    }
                }
            }
        }

        SetAdventureSkillButton();

        AdvQuestUI.Instance.SetQuestHeroSlotActive(_heroes.Count);
        AdvQuestUI.Instance.ChangeHeroSlot(_curPlayCharacterIdx, 0); // 파티 슬롯

        _bBattleStart = true;
    }

    /// <summary>
    /// Builds the town battle party from plunder_party[0] at the TownPositionInfo start point. The
    /// first hero starts in eIdle rather than eWait, and there is no friend hero.
    /// </summary>
    public void CreateTownBattlePlayerParty()
    {
        _curPlayCharacterIdx = 0;
        string characterPath = ResourceManager.CharacterPath();
        string dataCode = string.Empty;
		GameObject prefab, character;

        int[] heroInvenIdx = HeroInven.Instance.HeroInvenData.plunder_party[0];
        GameObject startPositionObj = TownPositionInfo.Instance.StartPositionObj;
        int index = 0;

        bool start = false;
        for (int i = 0; i < heroInvenIdx.Length; ++i)
        {
            if (heroInvenIdx[i] == 0)
                continue;

            HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(heroInvenIdx[i]);
            // Hero data is looked up by the inventory hero's table id.
            HeroTableData heroTableData = Table<HeroTableData>.GetProperty(heroInfo.hero_table_id);
            if (heroTableData != null)
            {
                dataCode = characterPath + heroTableData.DataCode;
                // 코스튬 아이템의 경우 추후 모델 생성해서 바꿔줌
                CostumeTableData ct = UserInfo.Instance.GetEquipCostume(heroInfo.hero_table_id);
                if (ct != null)
                {
                    dataCode = characterPath + ct.CostumePrefab;
                }
                prefab = ResourceManager.Instance.RetrieveObject<GameObject>(dataCode);

                if (prefab != null)
                {
                    // Unlike CreatePlayerParty, every town hero is placed at the start position,
                    // and all of them take this manager's rotation.
                    character = (GameObject)Instantiate(prefab, startPositionObj.gameObject.transform.localPosition, transform.rotation);
                    HeroCharacter chracter = character.AddComponent<HeroCharacter>();
                    chracter.SetHeroData(heroTableData, heroInfo, UserInfo.Instance.Guild_Skill.guildBuff);

                    chracter.CharacterAddEffect(EffectID.kPlayer_mark, true);

                    chracter.SetCostumeData(ct);
                    _heroes.Add(chracter);
                    if (!start)
                    {
                        CharacterManager.Instance.AddCharacter(chracter); // 자기꺼 등록
                        chracter.SetDefaultState(CharacterStateType.eIdle);
                        start = true;
                    }
                    else
                    {
                        chracter.SetDefaultState(CharacterStateType.eHide);
                    }
                    TownBattleUI.Instance.SetPartyHeroSlot(chracter, index);
                    ++index;
                }
            }
        }

        // Order here: skill buttons first, then InitTownBattleHeroSlot, slot activation and
        // selection of hero 0, with the auto flags applied last.
        SetTownBattleSkillButton();

        TownBattleUI.Instance.InitTownBattleHeroSlot();
        TownBattleUI.Instance.SetHeroSlotActive(_heroes.Count);
        TownBattleUI.Instance.ChangeHeroSlot(_curPlayCharacterIdx, 0); // 파티 슬롯

        ResetPlayAuto();
        _bBattleStart = true;
    }

    /// <summary>
    /// Tutorial version of the town battle party. heroID holds table ids, and the built HeroInfo
    /// lists only the nonzero active skills, each at level 0, without base attack or passive
    /// entries.
    /// </summary>
    public void CreateTutorialTownBattlePlayerParty(GameObject dummy, int[] heroID)
    {
        _curPlayCharacterIdx = 0;
        string characterPath = ResourceManager.CharacterPath();
        string dataCode = string.Empty;
        GameObject prefab, character;

        int[] heroInvenIdx = heroID;
        // Like the adventure tutorial, heroes spawn at Summon_Position_0, here with this manager's
        // rotation.
        GameObject startPositionObj = GameObject.Find("Summon_Position_0");
        int index = 0;

        bool start = false;
        for (int i = 0; i < heroInvenIdx.Length; ++i)
        {
            if (heroInvenIdx[i] == 0)
                continue;

            HeroTableData heroTableData = Table<HeroTableData>.GetProperty(heroInvenIdx[i]);
            if (heroTableData != null)
            {
                dataCode = characterPath + heroTableData.DataCode;
                prefab = ResourceManager.Instance.RetrieveObject<GameObject>(dataCode);

                if (prefab != null)
                {
                    character = (GameObject)Instantiate(prefab, startPositionObj.gameObject.transform.localPosition, transform.rotation);
                    character.transform.parent = dummy.transform;
                    HeroCharacter chracter = character.AddComponent<HeroCharacter>();

                    Dictionary<int, int> levelData = new Dictionary<int, int>();

                    for (int num = 0; num < heroTableData.SkillID.Length; num++)
                    {
                        if (heroTableData.SkillID[num] != 0)
                        {
                            levelData.Add(heroTableData.SkillID[num], 0);
                        }
                    }

                    HeroInfo heroInfo = new HeroInfo();
                    heroInfo.hero_table_id = heroTableData.ID;
                    heroInfo.level = 30;
                    heroInfo.enchant = 5;
                    heroInfo.skill_enchant_list = levelData;
                    heroInfo.attribute_id = heroInfo.tableData.AttributeID;

                    chracter.SetHeroData(heroInfo.tableData, heroInfo, null);

                    chracter.CharacterAddEffect(EffectID.kPlayer_mark, true);

                    _heroes.Add(chracter);
                    if (!start)
                    {
                        CharacterManager.Instance.AddCharacter(chracter); // 자기꺼 등록
                        chracter.SetDefaultState(CharacterStateType.eWait);
                        start = true;
                    }
                    else
                    {
                        chracter.SetDefaultState(CharacterStateType.eHide);
                    }
                    TownBattleUI.Instance.SetPartyHeroSlot(chracter, index);
                    ++index;
                }
            }
        }

        // In this method InitTownBattleHeroSlot runs after the slot activation and slot change,
        // the reverse of the order in CreateTownBattlePlayerParty.
        SetTownBattleSkillButton();

        TownBattleUI.Instance.SetHeroSlotActive(_heroes.Count);
        TownBattleUI.Instance.ChangeHeroSlot(_curPlayCharacterIdx, 0); // 파티 슬롯


        TownBattleUI.Instance.InitTownBattleHeroSlot();

        _bBattleStart = true;
    }

    /// <summary>
    /// Builds the local player's arena party at StartPosition[startPosIndex] and records a
    /// PAUserHeroInfo for this user in PvpArenaManager, alongside the per-user data held there.
    /// </summary>
    public void CreatePvpArenaPlayerParty(int startPosIndex)
    {
        _curPlayCharacterIdx = 0;

        string characterPath = ResourceManager.CharacterPath();
        string dataCode = string.Empty;
        GameObject prefab, character;

        int[] heroInvenIdx = HeroInven.Instance.HeroInvenData.pvparena_party;        
        GameObject startPositionObj = PvpArenaPositionInfo.Instance.StartPosition[startPosIndex];
        int index = 0;

        // The record holds the whole hero inventory, a zero kill count, the arena uid and
        // nickname, the start zone and a character array that the loop below fills.
        PAUserHeroInfo UserHeroInfo = new PAUserHeroInfo();
        UserHeroInfo.hero = HeroInven.Instance.HeroInvenData.hero;
        UserHeroInfo.killCount = 0;
        UserHeroInfo.user_uid = PvpArenaManager.Instance._pvpArenaReady.user_uid;
        UserHeroInfo.nick_name = UserInfo.Instance.UserInfoData.nickname;
        // Takes the first pvparena_party entry as the playing hero's inventory id, whatever its
        // value.
        UserHeroInfo.play_hero_index = heroInvenIdx[0];
        UserHeroInfo.start_zone_index = PvpArenaManager.Instance._pvpArenaReady.start_zone_index;
        // Sized to the party length and filled by party position i, not by the contiguous index: a
        // party {5, 0, 9} yields [hero, null, hero].
        UserHeroInfo.heroCharacter = new HeroCharacter[heroInvenIdx.Length];
        PvpArenaManager.Instance._pvpArenaUserInfo.Add(UserHeroInfo.user_uid, UserHeroInfo);

        bool start = false;
        for (int i = 0; i < heroInvenIdx.Length; ++i)
        {
            if (heroInvenIdx[i] == 0)
                continue;

            HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(heroInvenIdx[i]);
            HeroTableData heroTableData = Table<HeroTableData>.GetProperty(heroInfo.hero_table_id);
            if (heroTableData != null)
            {
                dataCode = characterPath + heroTableData.DataCode;
                // 코스튬 아이템의 경우 추후 모델 생성해서 바꿔줌
                CostumeTableData ct = UserInfo.Instance.GetEquipCostume(heroInfo.hero_table_id);
                if (ct != null)
                {
                    dataCode = ResourceManager.CharacterPath() + ct.CostumePrefab;
                }
                prefab = ResourceManager.Instance.RetrieveObject<GameObject>(dataCode);
                if (prefab != null)
                {
                    character = (GameObject)Instantiate(prefab, startPositionObj.gameObject.transform.localPosition, transform.rotation);
                    HeroCharacter chracter = character.AddComponent<HeroCharacter>();
                    chracter.SetHeroData(heroTableData, heroInfo, UserInfo.Instance.Guild_Skill.guildBuff);
                    // Marks the hero for PvP and tags it with this user's arena uid, which
                    // UsePvpBaseAttack and other characters' targeting compare against.
                    chracter._pvpMode = true;
                    chracter._pvpUID = PvpArenaManager.Instance._pvpArenaReady.user_uid;

                    chracter.CharacterAddEffect(EffectID.kPlayer_mark, true);
                    chracter.CharacterNickname(UserInfo.Instance.UserInfoData.nickname);
                    chracter.SetCostumeData(ct);

                    UserHeroInfo.heroCharacter[i] = chracter;

                    _heroes.Add(chracter);

                    // The first hero built is registered and starts in eIdle; the rest start
                    // hidden.
                    if (!start)
                    {
                        CharacterManager.Instance.AddCharacter(chracter); // 자기꺼 등록
                        chracter.SetDefaultState(CharacterStateType.eIdle);
                        start = true;
                    }
                    else
                    {
                        chracter.SetDefaultState(CharacterStateType.eHide);
                    }
                    PvpArenaBattleUI.Instance.SetPartyHeroSlot(chracter, index);

                    ++index;
                }
            }
        }
        SetArenaSkillButton();

        PvpArenaBattleUI.Instance.SetHeroSlotActive(_heroes.Count);
        PvpArenaBattleUI.Instance.ChangeHeroSlot(_curPlayCharacterIdx, 0); // 파티 슬롯
        _bBattleStart = true;
    }

    /// <summary>
    /// Spawns one hero by table id at pos for PvP, with default stats and no UI slot setup, then
    /// refreshes the adventure skill buttons.
    /// </summary>
    public void CreatePvpPlayer(Vector3 pos, int heroID)
    {
        _curPlayCharacterIdx = 0;

        string characterPath = ResourceManager.CharacterPath();
        string dataCode = string.Empty;
        GameObject prefab, character;

        // Wraps the single id in an array so the loop below follows the same shape as the party
        // builders; it runs once.
        int[] heroInvenIdx = { heroID };

        GameObject startPositionObj = GameObject.Find(Main.Instance.responePosition);
        bool start = false;
        for (int i = 0; i < heroInvenIdx.Length; ++i)
        {
            HeroTableData heroTableData = Table<HeroTableData>.GetProperty(heroInvenIdx[i]);
            if (heroTableData != null)
            {
                dataCode = characterPath + heroTableData.DataCode;
                prefab = ResourceManager.Instance.RetrieveObject<GameObject>(dataCode);
                if (prefab != null)
                {
                    // The rotation passed is a Quaternion with all four components 0, not
                    // Quaternion.identity.
                    character = (GameObject)Instantiate(prefab, pos, new Quaternion(0f, 0f, 0f, 0f));
                    HeroCharacter chracter = character.AddComponent<HeroCharacter>();
                    // In argument order: level 1, trans level 0, enchant 1, no equipment in any of
                    // the six slots, attribute 0, no skill list or guild buff, constellation 0,
                    // and the table id.
                    chracter.SetHeroData(heroTableData, 1, 0, 1, null, null, null, null, null, null, 0, null, null, 0, heroTableData.ID);
                    chracter.CharacterAddEffect(EffectID.kPlayer_mark, true);
                    chracter._pvpMode = true;

                    _heroes.Add(chracter);
                    // In this method the hero is registered with CharacterManager before the state
                    // choice, not only in the first-hero branch.
                    CharacterManager.Instance.AddCharacter(chracter); // 자기꺼 등록
                    if (!start)
                    {
                        chracter.SetDefaultState(CharacterStateType.eIdle);
                        start = true;
                    }
                    else
                    {
                        chracter.SetDefaultState(CharacterStateType.eHide);
                    }
                }
            }
        }
        SetAdventureSkillButton();
        _bBattleStart = true;
    }

	/// <summary>
	/// Builds one hero from _testCharacterID at the TestMain object's world position, with default
	/// stats, no effects and no UI or skill buttons.
	/// </summary>
	public void CreateTestPlayerParty()
	{
		// 로비에서 애니메이션 확인시 텍스트창 입력값을 받아서 해당 인덱스 캐릭터 생성
        // 테스트이므로 메인역할을 할수있는 우리 캐릭터하나만 생성
        _curPlayCharacterIdx = 0;
        string characterPath = ResourceManager.CharacterPath();
        string dataCode = string.Empty;
        GameObject prefab, character;

        int[] heroInvenIdx = new int[1];
        heroInvenIdx[0] = _testCharacterID;

		GameObject startPositionObj = TestMain.Instance.gameObject;
        bool start = false;
        for (int i = 0; i < heroInvenIdx.Length; ++i)
        {
            if (heroInvenIdx[i] == 0)
                continue;

            HeroTableData heroTableData = Table<HeroTableData>.GetProperty(heroInvenIdx[i]);
            if (heroTableData != null)
            {
                dataCode = characterPath + heroTableData.DataCode;
                prefab = ResourceManager.Instance.RetrieveObject<GameObject>(dataCode);

                if (prefab != null)
                {
                    character = (GameObject)Instantiate(prefab, startPositionObj.gameObject.transform.position, transform.rotation);
                    HeroCharacter chracter = character.AddComponent<HeroCharacter>();
                    chracter.SetHeroData(heroTableData, 1, 0, 1, null, null, null, null, null, null, 0, null, null, 0, heroTableData.ID);
                    _heroes.Add(chracter);
                    CharacterManager.Instance.AddCharacter(chracter); // 자기꺼 등록
                    if (!start)
                    {
                        chracter.SetDefaultState(CharacterStateType.eIdle);
                        start = true;
                    }
                    else
                    {
                        chracter.SetDefaultState(CharacterStateType.eHide);
                    }
                }
            }
        }

        _bBattleStart = true;
	}

    /// <summary>
    /// Returns the controlled hero as its Character base type, or null when the index is not below
    /// the hero count.
    /// </summary>
    public Character GetPlayCharacter()
    {
        if (_curPlayCharacterIdx < _heroes.Count)
            return _heroes[_curPlayCharacterIdx];
        else
            return null;
    }

    // 자동전환을 위한 여분의 hero가 있는지 판정
    public bool CanChangeHero()
    {
        for (int i = 0; i < _heroes.Count; ++i)
        {
            if (i == _curPlayCharacterIdx)
                continue;

            if (!_heroes[i].IsDead)
            {
                if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
                {
                    if (AdvQuestUI.Instance && !AdvQuestUI.Instance.IsPartyHeroWaitCoolTime(i) && i != _curPlayCharacterIdx)
                        return true;
                }
                
                if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
                {
                    if (TownBattleUI.Instance && !TownBattleUI.Instance.IsPartyHeroWaitCoolTime(i) && i != _curPlayCharacterIdx)
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 자동전환 실시
    /// </summary>
    public void AutoChangeHero()
    {
        // index is incremented before use, so the search starts at slot 1.
        int index = 0;
        int resultCount = 0;
        // resultCount grows only on passes that neither continue nor break. The loop returns
        // without changing heroes once it reaches the hero count, for example when the controlled
        // hero is alive, since the break test then always fails.
        while (true)
        {
            ++index;

            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                // In quest and tower battles, wrapping goes back to slot 1, so slot 0 is never
                // picked there. With 3 heroes the slots checked run 1, 2, 1, 2 and so on.
                if (index >= _heroes.Count)
                    index = 1;

                // Skips slots whose hero, found through the slot's HeroIdx, is dead.
                if (_heroes[AdvQuestUI.Instance._partyHeroSlot[index].HeroIdx].IsDead)
                    continue;

                if (_heroes[_curPlayCharacterIdx].IsDead && !AdvQuestUI.Instance.IsPartySlotWaitCoolTime(index))
                    break;
            }
            
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
            {
                // Town battles wrap to slot 0 and instead skip the slot holding the controlled
                // hero, so with 3 heroes the slots checked run 1, 2, 0, 1 and so on.
                if (index >= _heroes.Count)
                    index = 0;

                if (TownBattleUI.Instance._partyHeroSlot[index].HeroIdx == _curPlayCharacterIdx)
                    continue;

                if (_heroes[TownBattleUI.Instance._partyHeroSlot[index].HeroIdx].IsDead)
                    continue;

                if (_heroes[_curPlayCharacterIdx].IsDead && !TownBattleUI.Instance.IsPartySlotWaitCoolTime(index))
                    break;
            }

            ++resultCount;
            if (resultCount == _heroes.Count) return;
        }
        
        // After a break, the chosen slot's hero index and the slot number are passed to the UI's
        // ChangeHeroSlot.
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            int heroIdx = AdvQuestUI.Instance._partyHeroSlot[index].HeroIdx;

            AdvQuestUI.Instance.ChangeHeroSlot(heroIdx, index);
        }
        
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
        {
            int heroIdx = TownBattleUI.Instance._partyHeroSlot[index].HeroIdx;

            TownBattleUI.Instance.ChangeHeroSlot(heroIdx, index);
        }
    }

    /// <summary>
    /// 캐릭터 교체.
    /// </summary>
    /// <param name="heroIdx">슬롯 번호 아님. 캐릭터 번호임</param>
    public bool ChangeCharacter(int heroIdx)
    {
        if (heroIdx >= 0 && heroIdx < _heroes.Count)
        {
            if (_heroes[_curPlayCharacterIdx] != null && _heroes[_curPlayCharacterIdx].gameObject != null
                && _heroes[_curPlayCharacterIdx].gameObject.transform != null)
            {
                // Rebuilds the buff icons on party slot 0 for the incoming hero: the old icons are
                // destroyed, then one icon is created per buff and linked back to that buff
                // through advHeroSlotBuff.
                Instance.advHeroBuffSlotClear();
                if( _heroes[heroIdx]._buffList != null )
                {
                    for (int i = 0; i < _heroes[heroIdx]._buffList.Count; i++)
                    {
                        AdvHeroSlotBuffIcon advHeroSlotBuff = NGUITools.AddChild(AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot, LinkObjects.Instance.AdvHeroSlotBuff).GetComponent<AdvHeroSlotBuffIcon>();
                        // Setting repositionNow on the NGUI UITable makes it lay out the added
                        // icons again.
                        AdvQuestUI.Instance._partyHeroSlot[0]._buff_Slot.GetComponent<UITable>().repositionNow = true;

                        // A buff carries either skill or pSkill; the icon is set from skill when
                        // present and from pSkill otherwise.
                        if (_heroes[heroIdx]._buffList[i].skill != null)
                        {
                            advHeroSlotBuff.SetBuff(_heroes[heroIdx]._buffList[i].skill, _heroes[heroIdx]._buffList[i].OptionNum, _heroes[heroIdx]._buffList[i]._lifeTime);
                            _heroes[heroIdx]._buffList[i].advHeroSlotBuff = advHeroSlotBuff;
                        }
                        else
                        {
                            advHeroSlotBuff.SetBuff(_heroes[heroIdx]._buffList[i].pSkill, _heroes[heroIdx]._buffList[i].OptionNum, _heroes[heroIdx]._buffList[i]._lifeTime);
                            _heroes[heroIdx]._buffList[i].advHeroSlotBuff = advHeroSlotBuff;
                        }
                    }
                }
                // The old hero's position is captured before anything changes, so that the
                // incoming hero appears where the old one stood.
                Vector3 oldHeroPos = _heroes[_curPlayCharacterIdx].gameObject.transform.localPosition;
                
                // The outgoing hero is unregistered before the index moves and the incoming one is
                // registered after, so CharacterManager holds only the controlled hero among party
                // members.
                CharacterManager.Instance.RemoveCharacter(_heroes[_curPlayCharacterIdx]);
                _curPlayCharacterIdx = heroIdx;
                _heroes[_curPlayCharacterIdx].ChangeState(CharacterStateType.eShow);
                _heroes[_curPlayCharacterIdx].MoveSet(oldHeroPos);
                CharacterManager.Instance.AddCharacter(_heroes[_curPlayCharacterIdx]);

                // 체인지 정보를 보낸 다음 여기서 체인지 명령을 내려줌.
                if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena && PvpArenaManager.Instance._isPvpArenaStart)
                {
                    int[] heroInvenIdx = HeroInven.Instance.HeroInvenData.pvparena_party;
                    int index = 0;
                    // The party position is the pvparena_party entry whose id equals the hero's
                    // inventory uid; if none matches, position 0 is sent.
                    for (int i = 0; i < heroInvenIdx.Length; ++i)
                    {
                        if (_heroes[_curPlayCharacterIdx]._heroInfo.uid == heroInvenIdx[i])
                        {
                            index = i;
                            break;
                        }
                    }
                    PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_ChangeHero(index, (int)_heroes[_curPlayCharacterIdx]._hp, _heroes[_curPlayCharacterIdx].transform.localPosition, false);
                }

                // The joystick control target and each hero's _isCurPlayerCharacter flag are
                // updated only when a JoyStickManager exists.
                if (JoyStickManager.Instance != null)
                {
                    JoyStickManager.Instance._character = _heroes[_curPlayCharacterIdx];
                    for (int i = 0; i < _heroes.Count; i++)
                    {
                        _heroes[i]._isCurPlayerCharacter = (_curPlayCharacterIdx == i) ? true : false;
                    }
                }

                // Skill buttons are redrawn for the new hero, and then every other hero is hidden.
                SetSkillButton();
                for (int i = 0; i < _heroes.Count; i++)
                {
                    if (i != _curPlayCharacterIdx)
                    {
                        _heroes[i].ChangeState(CharacterStateType.eHide);
                    }
                }
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// 스킬버튼 ui 갱신
    /// </summary>
    public void SetSkillButton()
    {
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
        {
            SetAdventureSkillButton();
        }

        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
        {
            SetTownBattleSkillButton();
        }

        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
        {
            SetArenaSkillButton();
        }
    }

    // UI 컨트롤러나 BattleManager에서 PlayerManager.instance를 참조하는 부분이 있어 해제해줌.
    void OnDestroy()
    {
        // The guard stops a duplicate, destroyed by Awake, from clearing the Instance of the
        // manager that is still alive.
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// 스킬버튼 ui 갱신
    /// </summary>
    void SetAdventureSkillButton()
    {
        if (GameOptionsUI.Instance.joystickOption)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i >= _heroes[_curPlayCharacterIdx]._skillCoolTime.Count)
                {
                    AdvQuestUI.Instance._joySkillButton[i].gameObject.SetActive(true);
                    AdvQuestUI.Instance._joySkillButton[i].SetSkillButtonDisable();
                }
                else
                {
                    AdvQuestUI.Instance._joySkillButton[i].gameObject.SetActive(true);
                    AdvQuestUI.Instance._joySkillButton[i].SetSkillButton(_heroes[_curPlayCharacterIdx]._skillProperty[i],
                        _heroes[_curPlayCharacterIdx]._skillCoolTime[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                if (i >= _heroes[_curPlayCharacterIdx]._skillCoolTime.Count)
                {
                    AdvQuestUI.Instance._skillButton[i].gameObject.SetActive(true);
                    AdvQuestUI.Instance._skillButton[i].SetSkillButtonDisable();
                }
                else
                {
                    AdvQuestUI.Instance._skillButton[i].gameObject.SetActive(true);
                    AdvQuestUI.Instance._skillButton[i].SetSkillButton(_heroes[_curPlayCharacterIdx]._skillProperty[i],
                        _heroes[_curPlayCharacterIdx]._skillCoolTime[i]);
                }
            }
        }
        // Re-layout of the adventure buttons runs whichever set was filled.
        AdvQuestUI.Instance.RepositionSkillButton();
    }

    /// <summary>
    /// Besides filling the four town skill buttons, this shows or hides the joystick, sets the
    /// toggle sprite and its ON or OFF label, and swaps the joypad and touch controller objects to
    /// match the option.
    /// </summary>
    void SetTownBattleSkillButton()
    {
        if (GameOptionsUI.Instance.joystickOption)
        {
            JoyStickManager.Instance.Show();
            TownBattleUI.Instance._spr_joyChange.spriteName = "mark_grade01";
            TownBattleUI.Instance._label_joyChange.text = "ON";

            TownBattleUI.Instance._touch_controller_obj.SetActive(false);
            TownBattleUI.Instance._joypad_condroller_obj.SetActive(true);
            for (int i = 0; i < 4; i++)
            {
                if (i >= _heroes[_curPlayCharacterIdx]._skillCoolTime.Count)
                {
                    TownBattleUI.Instance._skillJoyButton[i].gameObject.SetActive(true);
                    TownBattleUI.Instance._skillJoyButton[i].SetSkillButtonDisable();
                }
                else
                {
                    TownBattleUI.Instance._skillJoyButton[i].gameObject.SetActive(true);
                    TownBattleUI.Instance._skillJoyButton[i].SetSkillButton(_heroes[_curPlayCharacterIdx]._skillProperty[i],
                        _heroes[_curPlayCharacterIdx]._skillCoolTime[i]);
                }
            }
        }
        else
        {
            JoyStickManager.Instance.Hide();
            TownBattleUI.Instance._spr_joyChange.spriteName = "mark_grade02";
            TownBattleUI.Instance._label_joyChange.text = "OFF";

            TownBattleUI.Instance._touch_controller_obj.SetActive(true);
            TownBattleUI.Instance._joypad_condroller_obj.SetActive(false);
            for (int i = 0; i < 4; i++)
            {
                if (i >= _heroes[_curPlayCharacterIdx]._skillCoolTime.Count)
                {
                    TownBattleUI.Instance._skillButton[i].gameObject.SetActive(true);
                    TownBattleUI.Instance._skillButton[i].SetSkillButtonDisable();
                }
                else
                {
                    TownBattleUI.Instance._skillButton[i].gameObject.SetActive(true);
                    TownBattleUI.Instance._skillButton[i].SetSkillButton(_heroes[_curPlayCharacterIdx]._skillProperty[i],
                        _heroes[_curPlayCharacterIdx]._skillCoolTime[i]);
                }
            }
        }
    }

    /// <summary>
    /// Switches the arena between the joystick skill group and the touch skill group, then fills
    /// the active set by the same rule as the adventure buttons.
    /// </summary>
    void SetArenaSkillButton()
    {
        if (GameOptionsUI.Instance.joystickOption)
        {
            PvpArenaBattleUI.Instance._joystickSkillObj.SetActive(true);
            PvpArenaBattleUI.Instance._skillButtonObj.SetActive(false);
            for (int i = 0; i < 4; i++)
            {
                if (i >= _heroes[_curPlayCharacterIdx]._skillCoolTime.Count)
                {
                    PvpArenaBattleUI.Instance._joystickSkillButton[i].gameObject.SetActive(true);
                    PvpArenaBattleUI.Instance._joystickSkillButton[i].SetSkillButtonDisable();
                }
                else
                {
                    PvpArenaBattleUI.Instance._joystickSkillButton[i].gameObject.SetActive(true);
                    PvpArenaBattleUI.Instance._joystickSkillButton[i].SetSkillButton(_heroes[_curPlayCharacterIdx]._skillProperty[i],
                        _heroes[_curPlayCharacterIdx]._skillCoolTime[i]);
                }
            }
        }
        else
        {
            PvpArenaBattleUI.Instance._joystickSkillObj.SetActive(false);
            PvpArenaBattleUI.Instance._skillButtonObj.SetActive(true);
            for (int i = 0; i < 4; i++)
            {
                if (i >= _heroes[_curPlayCharacterIdx]._skillCoolTime.Count)
                {
                    PvpArenaBattleUI.Instance._skillButton[i].gameObject.SetActive(true);
                    PvpArenaBattleUI.Instance._skillButton[i].SetSkillButtonDisable();
                }
                else
                {
                    PvpArenaBattleUI.Instance._skillButton[i].gameObject.SetActive(true);
                    PvpArenaBattleUI.Instance._skillButton[i].SetSkillButton(_heroes[_curPlayCharacterIdx]._skillProperty[i],
                        _heroes[_curPlayCharacterIdx]._skillCoolTime[i]);
                }
            }
            // Re-layout happens only for the touch set; the joystick set is filled without it.
            PvpArenaBattleUI.Instance.RepositionSkillButton();
        }
    }

    /// <summary>
    /// 숨어있던 모든 캐릭터들 좌표 맞추고 전투 참가
    /// </summary>
    public void AllJoinBattle()
    {
        for (int i = 0; i < _heroes.Count; i++)
        {
            if ( i != _curPlayCharacterIdx)
            {
                if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest )
                {
                    _heroes[i]._bAuto = QuestManager.Instance.IsAuto;
                }
                else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
                {
                    _heroes[i]._bAuto = QuestManager.Instance.IsChallengeAuto;
                }
                else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
                {
                    _heroes[i]._bAuto = TownBattleManager.Instance.IsAuto;
                }
                else
                {
                    _heroes[i]._bAuto = false;
                }             

                _heroes[i].MoveSet(_heroes[_curPlayCharacterIdx].gameObject.transform.localPosition);
                _heroes[i].ChangeState(CharacterStateType.eShow);
            }
        }
    }

    /// <summary>
    /// Turns off auto play and auto skills for every party hero; the friend hero is not included.
    /// </summary>
    public void SkillTestSetting()
    {
        for (int i = 0; i < _heroes.Count; i++)
        {
            _heroes[i]._bAuto = false;
            _heroes[i]._isAutoSkill = false;
        }
    }

    // 게임 중간에 전투 옵션을 바꿀 수도 있어서 _bAuto 다시 세팅
    public void ResetPlayAuto()
    {
        for (int i = 0; i < _heroes.Count; i++)
        {
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
            {
                _heroes[i]._bAuto = QuestManager.Instance.IsAuto;
            }
            else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
            {
                _heroes[i]._bAuto = TownBattleManager.Instance.IsAuto;
            }
            else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                _heroes[i]._bAuto = QuestManager.Instance.IsChallengeAuto;
            }
        }

        ResetAutoSkill();
    }

    /// <summary>
    /// Auto skills follow the battle's auto mode only when that screen's auto-skill option is on;
    /// when the option is off, each hero's _isAutoSkill keeps its current value.
    /// </summary>
    public void ResetAutoSkill()
    {
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
        {
            if (AdvReadyUI.Instance != null && AdvReadyUI.Instance.IsAutoSkill)
            {
                SetAdvAutoSkill(QuestManager.Instance.IsAuto);
            }
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
        {
            if (CastleLobbyUI.Instance && CastleLobbyUI.Instance.IsAutoSkill)
            {
                SetAdvAutoSkill(TownBattleManager.Instance.IsAuto);
            }
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            if (ChallengeTowerUI.Instance != null && ChallengeTowerUI.Instance.IsAutoSkill)
            {
                SetAdvAutoSkill(QuestManager.Instance.IsChallengeAuto);
            }
        }
    }

    /// <summary>
    /// 기본공격 사용
    /// </summary>
    public void UseAttack()
    {
        // Only waiting, moving or running heroes can start a basic attack. The target, the nearest
        // found by CharacterManager within 100 units, is set after the state change.
        if (_heroes[_curPlayCharacterIdx].GetStateType() == CharacterStateType.eWait ||
            _heroes[_curPlayCharacterIdx].GetStateType() == CharacterStateType.eMove ||
            _heroes[_curPlayCharacterIdx].GetStateType() == CharacterStateType.eRun)
        {
            _heroes[_curPlayCharacterIdx].ChangeState(CharacterStateType.eAttack);

            _heroes[_curPlayCharacterIdx]._target =
                CharacterManager.Instance.GetFindAttackTargetDistance(_heroes[_curPlayCharacterIdx], 100.0f);
        }

    }

    /// <summary>
    /// 스킬 사용
    /// </summary>
    public void UseSkill(int i)
    {
        // Nothing happens while the hero is evading, or when it is stunned, dead or knocked back,
        // even if the skill itself is ready.
        if (_heroes[_curPlayCharacterIdx].IsEnabledUseSkill(i - 1))
        {
            if (_heroes[_curPlayCharacterIdx].isEvastion)
                return;

            var currentStateType = _heroes[_curPlayCharacterIdx]._currentState.StateType;
            if (currentStateType != CharacterStateType.eStun && currentStateType != CharacterStateType.eDead && currentStateType != CharacterStateType.eKnockBack)
            {
                ActiveSkillLevelData skillProperty = _heroes[_curPlayCharacterIdx]._skillProperty[i - 1];
				string skillAnimation = string.Format("skill{0}", skillProperty.skillInfoData.AnimationNumber);

                _heroes[_curPlayCharacterIdx].ChangeState(CharacterStateType.eSkill);

                // The cast requires that ChangeState(eSkill) has made _currentState a
                // CharacterSkillState; any other type throws InvalidCastException.
                CharacterSkillState skillState = (CharacterSkillState)_heroes[_curPlayCharacterIdx]._currentState;
                skillState._skill = skillProperty;

                skillState.SetSkillAni(skillAnimation, i - 1);

                // For the controlled hero, the joystick is set to search for a target.
                if (_heroes[_curPlayCharacterIdx]._isCurPlayerCharacter)
                {
                    JoyStickManager.Instance.isTargetSearching = true;
                }

                // In a running arena, the 0-based skill index is sent to the server as a short.
                if (PvpArenaManager.Instance._isPvpArenaStart)
                {
                    PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UseSkill((short)(i - 1));
                }
            }
        }
    }

    /// <summary>
    /// 우리 파티 수
    /// </summary>
    /// <returns></returns>
    public int GetHeroCount()
    {
        return _heroes.Count;
    }

    /// <summary>
    /// Returns null for an index at or beyond the hero count.
    /// </summary>
    public HeroCharacter GetHeorWithIdx(int idx)
    {
        if (idx < _heroes.Count)
            return _heroes[idx];
        else
            return null;
    }

/// <summary>
/// 파티 전부 죽었는지 여부
/// </summary>
/// <returns></returns>
    public bool PlayerHeroAllDead()
    {
        for (int i = 0; i < _heroes.Count; i++)
        {
            if (!_heroes[i].IsDead)
                return false;
        }
        return true;
    }

    /// <summary>
    /// 직업별 Exp 적용
    /// </summary>
    /// <param name="exp"></param>
    public void AddExp(int exp)
    {
        for (int i = 0; i < _heroes.Count; i++)
        {
            // The MaxHeroLevel value is the Note field of that GlobalTableData row.
            int MaxHeroLevel = Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note;
            int grade = _heroes[i].Data.Grade;

            if (_heroes[i]._heroInfo.level < MaxHeroLevel + _heroes[i]._heroInfo.trans_level)
            {
                LevelTableData lvInfo = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level);
                var nextLvInfo = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level + 1);
                if (lvInfo.IsLevelUp > 0)
                {
                    _heroes[i]._heroInfo.exp += exp;

                    while (_heroes[i]._heroInfo.exp >= nextLvInfo.LevelUpExp[grade - 1])
                    {
                        // 현재 레벨 증가
                        _heroes[i]._heroInfo.level++;

                        // 상한선 계산후 변경
                        _heroes[i]._heroInfo.exp -= nextLvInfo.LevelUpExp[grade - 1];

                        // Max HP is recalculated after each level gained.
                        _heroes[i].UpdateMaxHp();

                        // 다음 레벨 정보 얻기
                        nextLvInfo = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level + 1);

                        // 만렙이면 while문 종료
                        if (_heroes[i]._heroInfo.level >= MaxHeroLevel + _heroes[i]._heroInfo.trans_level)
                        {
                            // Reaching the cap discards any leftover exp and ends the loop; the
                            // level-up effect is still shown on the controlled hero.
                            _heroes[i]._heroInfo.exp = 0;
                            if (_heroes[i] == GetPlayCharacter())
                            {
                                _heroes[i].CharacterAddEffectOnTop(EffectID.kLevelUp, true);
                            }
                            break;
                        }

                        // Level-up effects appear only on the controlled hero; hidden heroes level
                        // silently.
                        if (_heroes[i] == GetPlayCharacter())
                        {
                            _heroes[i].CharacterAddEffectOnTop(EffectID.kLevelUp, true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// PvP Arena Player Set
    /// Zone Rande 변경 시 재설정 필요.
    /// </summary>
    public void PvpArenaPlayerReset(int startZoneIndex)
    {
        GameObject startPositionObj = PvpArenaPositionInfo.Instance.StartPosition[startZoneIndex];
        // Unregisters the previously controlled hero before the index is reset to 0 and hero 0 is
        // registered below.
        if (_curPlayCharacterIdx >= 0 && _curPlayCharacterIdx < _heroes.Count && _heroes[_curPlayCharacterIdx] != null)
        {
            CharacterManager.Instance.RemoveCharacter(_heroes[_curPlayCharacterIdx]);
        }
        _curPlayCharacterIdx = 0;
        
        for (int i = 0; i < _heroes.Count; ++i)
        {
            _heroes[i].NavAgentEnable(true);
            // Dead heroes get their HP bar created again before IsDead is cleared further down.
            if (_heroes[i].IsDead)
            {
                _heroes[i].CreateHpBar();
            }

            if (i == 0)
            {
                _heroes[i].RemoveAllBuff();
                _heroes[i].ChangeState(CharacterStateType.eShow);
                _heroes[i].MoveSet(startPositionObj.transform.localPosition);
                CharacterManager.Instance.AddCharacter(_heroes[i]); // 자기꺼 등록
            }
            else
            {
                _heroes[i].RemoveAllBuff();
                _heroes[i].ChangeState(CharacterStateType.eHide);
                // The nav agent is turned off while the transform is moved and then turned back
                // on, because an active NavMeshAgent drives the object's position itself.
                _heroes[i].NavAgent.enabled = false;
                _heroes[i].transform.localPosition = new Vector3(-20000, 0, 0);
                _heroes[i].NavAgent.enabled = true;
            }
            // 플레이어의 상태를 리셋.
            _heroes[i].IsDead = false;
            _heroes[i]._hp = _heroes[i]._maxHp;
            _heroes[i]._target = null;
            _heroes[i].ClearSkillCoolTime();
            // Uses list position i as the slot number, unlike the builders, which count only
            // heroes that were built.
            PvpArenaBattleUI.Instance.SetPartyHeroSlot(_heroes[i], i);
        }

        SetArenaSkillButton();

        PvpArenaBattleUI.Instance.SetHeroSlotActive(_heroes.Count);
        PvpArenaBattleUI.Instance.ResponUpdateHeroSlot();
    }

    /// <summary>
    /// Shows the friend hero at the controlled hero's position and returns true only on the first
    /// call after a party build that has a friend hero. It does not register the friend with
    /// CharacterManager.
    /// </summary>
    public bool CallFriendHero()
    {
        if (_advFriendHero != null && !_isFriendUse)
        {
            _isFriendUse = true;
            _advFriendHero.ChangeState(CharacterStateType.eShow);
            _advFriendHero.MoveSet(Instance.GetPlayCharacter().gameObject.transform.localPosition);
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Unregisters the friend from CharacterManager and destroys its GameObject; _isFriendUse is
    /// left as it was.
    /// </summary>
    public void RemoveFriendHero()
    {
        if (_advFriendHero != null)
        {
            CharacterManager.Instance.RemoveCharacter(_advFriendHero);
            Destroy(_advFriendHero.gameObject);
        }
    }

    /// <summary>
    /// Picks the arena base-attack target. With no target, a rank-list row whose selection
    /// background is active wins at once. Otherwise the nearest enemy within 100 units is taken,
    /// and the list is re-marked so that only that user's row is selected.
    /// </summary>
    public void UsePvpBaseAttack()
    {

        if (PlayerManager.Instance.GetPlayCharacter()._target == null)
        {
            for (int i = 0; i < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; i++)
            {
                if (PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.gameObject.activeInHierarchy)
                {
                    PlayerManager.Instance.GetPlayCharacter()._target = CharacterManager.Instance.GetPvpCharacter(PvpArenaBattleUI.Instance._arenaBattleRankList[i]._userUID);
                    return;
                }
            }

            Character nearCharacter = null;
            if (GetPlayCharacter() && !GetPlayCharacter().IsDead)
            {
                nearCharacter = CharacterManager.Instance.GetFindAttackTargetDistance(GetPlayCharacter(), 100.0f);
                GetPlayCharacter()._target = nearCharacter;
            }

            // pvpUID stays -1 when nothing is found nearby, so every row compares unequal and all
            // selections are cleared.
            int pvpUID = -1;
            if (nearCharacter != null)
            {
                pvpUID = nearCharacter._pvpUID;
            }

            for (int i = 0; i < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; i++)
            {
                if (pvpUID == PvpArenaBattleUI.Instance._arenaBattleRankList[i]._userUID)
                {
                    PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget = true;
                    PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.SetActive(true);
                }
                else
                {
                    PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget = false;
                    PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.SetActive(false);
                }
            }

        }
        else
        {
            // With a target already set, it is looked up again from the row flagged IsTarget; if
            // several rows are flagged, the last one wins.
            for (int i = 0; i < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; i++)
            {
                if (PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget)
                {
                    PlayerManager.Instance.GetPlayCharacter()._target = CharacterManager.Instance.GetPvpCharacter(PvpArenaBattleUI.Instance._arenaBattleRankList[i]._userUID);
                }
            }
        }
    }
    /// <summary>
    /// Builds stat-only heroes for the saved deck to receive experience results. Each is a disabled
    /// HeroCharacter on an empty GameObject, appended to _heroes and tracked in cleanUpObj. Objects
    /// from an earlier call are destroyed first.
    /// </summary>
    public void CreateCleanUpHeroCharacter()
    {
        DestroyCleanUpObj();

        int selectPartyNumber = HeroInven.Instance.HeroInvenData.selectPartyNumber;
        int[] heroInvenIdx = HeroInven.Instance.HeroInvenData.party[selectPartyNumber];
        for (int i = 0; i < heroInvenIdx.Length; ++i)
        {
            if (heroInvenIdx[i] == 0)
                continue;

            HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(heroInvenIdx[i]);
            HeroTableData heroTableData = Table<HeroTableData>.GetProperty(heroInfo.hero_table_id);
            if (heroTableData != null)
            {
                // No prefab or model is loaded; the GameObject only carries the HeroCharacter
                // data.
                GameObject obj = new GameObject();

                HeroCharacter chracter = obj.AddComponent<HeroCharacter>();
                chracter.enabled = false;                
                chracter.SetCleanUpHeroData(heroTableData, heroInfo, UserInfo.Instance.Guild_Skill.guildBuff);

                _heroes.Add(chracter);
                cleanUpObj.Add(obj);
            }
        }       
    }

    /// <summary>
    /// Exp 적용은 CleanUpSomeThingCheckResult에서 한다.
    /// </summary>
    /// <param name="exp"></param>
    public void AddExpCleanUpResult(int exp)
    {
        for (int i = 0; i < _heroes.Count; i++)
        {
            int MaxHeroLevel = Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note;
            int grade = _heroes[i].Data.Grade;

            if (_heroes[i]._heroInfo.level < MaxHeroLevel + _heroes[i]._heroInfo.trans_level)
            {
                LevelTableData lvInfo = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level);
                var nextLvInfo = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level + 1);
                if (lvInfo.IsLevelUp > 0)
                {
                    _heroes[i]._heroInfo.exp += exp;

                    while (_heroes[i]._heroInfo.exp >= nextLvInfo.LevelUpExp[grade - 1])
                    {
                        // 현재 레벨 증가
                        _heroes[i]._heroInfo.level++;

                        // 상한선 계산후 변경
                        _heroes[i]._heroInfo.exp -= nextLvInfo.LevelUpExp[grade - 1];

                        // 만렙이면 while문 종료
                        if (_heroes[i]._heroInfo.level >= MaxHeroLevel + _heroes[i]._heroInfo.trans_level)
                        {
                            _heroes[i]._heroInfo.exp = 0;
                            break;
                        }

                        // 다음 레벨 정보 얻기
                        nextLvInfo = LevelTable.GetPropertyFromLevel(_heroes[i]._heroInfo.level + 1);
                    }
                }

                for (int j = 0; j < HeroInven.Instance.HeroInvenData.hero.Length; j++)
                {
                    if (HeroInven.Instance.HeroInvenData.hero[j].uid == _heroes[i]._heroInfo.uid)
                    {
                        HeroInven.Instance.HeroInvenData.hero[j].level = _heroes[i]._heroInfo.level;
                        HeroInven.Instance.HeroInvenData.hero[j].exp = _heroes[i]._heroInfo.exp;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys every GameObject recorded by CreateCleanUpHeroCharacter.
    /// </summary>
    public void DestroyCleanUpObj()
    {        
        if (cleanUpObj != null)
        {
            for (int i = 0; i < cleanUpObj.Count; i++)
            {
                if (cleanUpObj != null)
                {
                    Destroy(cleanUpObj[i]);
                }
            }
        }
    }
}
