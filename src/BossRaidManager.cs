/*
 * Runs one world boss raid battle from setup to result. BossRaidStart finds the scene anchors,
 * spawns the boss before the heroes (the heroes turn to face it), records each hero's uid for
 * damage totals and starts the StartBattle coroutine, which plays the intro and hands every
 * character to auto skills. During the fight, callers can start CrazyBrathWaitng through
 * IsCrazyCastingMode, which counts crazy phases and spawns extra monsters from the dungeon's mob
 * list. EndBattle sends the score to the server while BattleEndAnimation waits for
 * Recv_BossRaidEnd to store the reply. BossRaidToLobby or BossRaidToReady then clears the per-raid
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossRaidManager : MonoBehaviour
{
    /// <summary>
    /// Singleton set by the first instance to wake; Awake destroys any later copy, and OnDestroy
    /// clears the field only if it still points at this instance.
    /// </summary>
    public static BossRaidManager Instance;
    public DungeonModeTableData _nowDungeonTableData;
    /// <summary>
    /// Matches the five AP skill slots filled in BossRaidStart, indices 0 to 4.
    /// </summary>
    public const int AP_SKILL_MAX_COUNT = 5;
    Animation _bossCamAni;
    Transform _bossCamTrans;
    Transform _mainCamTrans;
    Transform _cameraPos;

    /// <summary>
    /// While true, after the raid has started, LateUpdate snaps both cameras back to their rest
    /// poses whenever the camera animation is not playing.
    /// </summary>
    public bool _isRaidCameraMove = false;
    public PvpTeamIsWin _isWin;

    Character _boss;
    public List<HeroCharacter> _playerParty = new List<HeroCharacter>();

    public bool _isBossRaidStart = false;

    bool _isPause = false;
    bool _isTimeScaleUp = false;

    public bool IsPause { get { return _isPause; } set { _isPause = value; } }
    public bool IsTimeScaleUp { get { return _isTimeScaleUp; } }

    /// <summary>
    /// Loaded from the global table entry BossRaidCrazyTime and copied into the battle UI's crazy
    /// timer at raid start.
    /// </summary>
    public int _bossCrazyTime { get; set; }
    /// <summary>
    /// Starts at 0 and rises by one per crazy phase; it picks which mobList entry CreateEnemmyParty
    /// spawns.
    /// </summary>
    public int _bossCrazyCount { get; set; }
    public bool _isCrazyMode = false;

    /// <summary>
    /// Maps hero uid to damage. BossRaidStart fills it with zeros for every spawned hero, and
    /// EndBattle overwrites each entry with that hero's total.
    /// </summary>
    public Dictionary<int, int> partyDamage;

    public S2C_BossRaid_Start _bossStartPacket;
    public S2C_BossRaid_End _bossEndPacket;

    private float _stopCancelTime;

    /// <summary>
    /// EndBattle sets this to true. Recv_BossRaidEnd resets it to false, then sets it to true again
    /// only on success, and BattleEndAnimation reads it once the reply has arrived.
    /// </summary>
    public bool isPacketRecv;

    void Awake()
    {
        if (!Instance)
            Instance = this;
        else
        {
            DestroyObject(gameObject);
        }
    }

    void Start()
    {
        _isBossRaidStart = false;
        // The end-of-raid reply is routed to Recv_BossRaidEnd for as long as this object lives.
        PacketManager.Instance.AddPacket(PacketType.WorldBossraid_End, Recv_BossRaidEnd);
    }

    /// <summary>
    /// Scene object names resolved with GameObject.Find. The party and sub-party names get a
    /// 1-based suffix, such as PartyPos1 to PartyPos3.
    /// </summary>
    private string cameraPos = "MainCamPos";
    private string partyPosStr = "PartyPos";
    private string subpartyPosStr = "SubPartyPos";
    private string bossPosStr = "BossPos";
    private const int MaxPartyPos = 3;
    private const int MaxSubPartyPos = 10;
    private GameObject[] partyPos = new GameObject[MaxPartyPos];
    private GameObject[] subpartyPos = new GameObject[MaxSubPartyPos];

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    void LateUpdate()
    {
        // All per-frame work is skipped unless the current battle is a boss raid.
        if (BattleManager.Instance == null || BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kBossRaid)
            return;

        if(BossRaidbattleUI.Instance.gameObject.activeSelf && Input.GetKeyUp(KeyCode.Escape))
        {
            BossRaidbattleUI.Instance.OnBackButtonClick();
        }

        // After the intro, the animated boss camera is pinned to the boss spawn transform and the
        // main camera to MainCamPos whenever no camera clip is playing.
        if (_isBossRaidStart && _isRaidCameraMove && !_bossCamAni.isPlaying)
        {
            _bossCamTrans.position = _bossOriTrans.position;
            _bossCamTrans.rotation = _bossOriTrans.rotation;

            _mainCamTrans.position = _cameraPos.position;
            _mainCamTrans.rotation = _cameraPos.rotation;
        }
    }

    public void BossRaidStart()
    {
        GlobalTable.PreloadEffect();

        // Resolves the camera, the main camera anchor and the 3 party and 10 sub-party slots by
        // name, so all of them must exist in the loaded scene.
        _bossCrazyTime = Table<GlobalTableData>.GetProperty("BossRaidCrazyTime").Note;

        GameObject obj = GameObject.Find("Main Camera");

        _bossCamAni = obj.GetComponent<Animation>();
        _bossCamTrans = _bossCamAni.transform;
        _mainCamTrans = Camera.main.transform;
        _cameraPos = GameObject.Find(cameraPos).transform;

        for (int i = 0; i < MaxPartyPos; i++)
        {
            partyPos[i] = GameObject.Find(string.Format("{0}{1}", partyPosStr, i + 1));
        }
        for (int i = 0; i < MaxSubPartyPos; i++)
        {
            subpartyPos[i] = GameObject.Find(string.Format("{0}{1}", subpartyPosStr, i + 1));
        }

        // Resets the crazy-phase state and the UI timers, so a repeated raid starts at count 0
        // with a full crazy timer.
        BossRaidbattleUI.Instance._playTime = 0;
        _bossCrazyCount = 0;
        _isCrazyMode = false;
        BossRaidbattleUI.Instance._crazyTimer = Instance._bossCrazyTime;
        BossRaidbattleUI.Instance._isCrazyTime = false;
        BossRaidbattleUI.Instance._isBrathTime = false;
        _isRaidCameraMove = false;

        _playerParty.Clear();
        _boss = null;

        // The battle type is switched and old characters are cleared before anything spawns. The
        // boss must exist before CreatePlayerParty, because each hero turns to look at it.
        BattleManager.Instance.StartBattle(BattleTypeEnum.kBossRaid);
        CharacterManager.Instance.ClearCharacter();

        CreateEnemmyBoss();
        CreatePlayerParty();

        partyDamage = new Dictionary<int, int>();
        for (int i = 0; i < _playerParty.Count; i++)
        {
            // Dictionary.Add throws if two spawned heroes share a uid.
            partyDamage.Add(_playerParty[i]._heroInfo.uid, 0);
        }

        BossRaidbattleUI.Instance._label_CrazyCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("BossRaidBattle_CrazyCount"), 0);

        // Fills the five AP skill slots in order, each with its fixed skill ID at level 0.
        ActiveSkillLevelData skillSlotLevelData = ActiveSkillLevelTable.GetPropertySkillData(910001, 0);
        BossRaidbattleUI.Instance._apSkillSlot[0].Set(skillSlotLevelData, 0);
        skillSlotLevelData = ActiveSkillLevelTable.GetPropertySkillData(910002, 0);
        BossRaidbattleUI.Instance._apSkillSlot[1].Set(skillSlotLevelData, 1);
        skillSlotLevelData = ActiveSkillLevelTable.GetPropertySkillData(910003, 0);
        BossRaidbattleUI.Instance._apSkillSlot[2].Set(skillSlotLevelData, 2);
        skillSlotLevelData = ActiveSkillLevelTable.GetPropertySkillData(910004, 0);
        BossRaidbattleUI.Instance._apSkillSlot[3].Set(skillSlotLevelData, 3);
        skillSlotLevelData = ActiveSkillLevelTable.GetPropertySkillData(910005, 0);
        BossRaidbattleUI.Instance._apSkillSlot[4].Set(skillSlotLevelData, 4);

        // Started by name, as the crazy and timer coroutines in this class also are.
        StartCoroutine("StartBattle");
    }

    IEnumerator StartBattle()
    {
        // Clears the UI's existing AP skill icons and enables the camera pinning in LateUpdate.
        // After a 1 second wait, it polls every 0.1 s until the boss's appear clip ends.
        DestroyApSkillSlot();
        _isRaidCameraMove = true;
        yield return new WaitForSeconds(1f);

        while (_boss.IsPlayAnimation("appear"))
        {
            yield return new WaitForSeconds(.1f);
        }

        _bossCamAni.Stop();
        _boss.ChangeState(CharacterStateType.eWait);
        // From here, LateUpdate keeps both cameras at their rest poses.
        _isBossRaidStart = true;

        BattleStartUI.Instance.Show();

        // Next free sub-party slot. Hidden heroes are packed into consecutive slots in list order,
        // whatever slot they were spawned at. For example, sub heroes from party entries 1 and 3
        // move to slots 0 and 1.
        int subPartyPos = 0;

        for (int i = 0; i < _playerParty.Count; i++)
        {
            if (_playerParty[i] != null)
            {
                // Only sub-party heroes start hidden, so this loop reveals the reserves one every
                // 0.1 s.
                if (_playerParty[i].GetStateType() == CharacterStateType.eHide)
                {
                    _playerParty[i].MoveSet(subpartyPos[subPartyPos++].transform.localPosition);
                    _playerParty[i].ChangeState(CharacterStateType.eShow);
                    _playerParty[i].CharacterAddEffect(EffectID.kSpawn_character, true);
                    _playerParty[i].ChangeState(CharacterStateType.eWait);
                    yield return new WaitForSeconds(.1f);
                }
            }
        }

        yield return new WaitForSeconds(.1f);

        // Waits for the start banner to close before the battle UI appears and any AI is enabled.
        while (BattleStartUI.Instance.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(.1f);
        }

        BossRaidbattleUI.Instance.Show();

        // Null entries are skipped. Every hero and then the boss goes idle with auto skill turned
        // on, which starts the fight.
        for (int i = 0; i < _playerParty.Count; i++)
        {
            if (_playerParty[i] != null)
            {
                _playerParty[i].ChangeState(CharacterStateType.eIdle);
                _playerParty[i].SetAutoSkill(true);
            }
        }
        _boss.ChangeState(CharacterStateType.eIdle);
        _boss.SetAutoSkill(true);
    }

    void DestroyApSkillSlot()
    {
        // Each child is detached before Destroy, because Destroy is deferred and childCount must
        // drop for the loop to end.
        while (BossRaidbattleUI.Instance._apSkillIconSlot.transform.childCount > 0)
        {
            if (BossRaidbattleUI.Instance._apSkillIconSlot.transform.GetChild(0) != null)
            {
                GameObject child = BossRaidbattleUI.Instance._apSkillIconSlot.transform.GetChild(0).gameObject;
                child.transform.parent = null;
                Destroy(child);
            }
        }
    }

    void CreatePlayerParty()
    {
        string path = ResourceManager.CharacterPath();
        string resPath = string.Empty;

        GameObject asset;
        GameObject obj;


        // Entry 0 of worldboss_party is the main party: hero uids by slot, where 0 means an empty
        // slot. Slot i spawns at partyPos[i], so this list must not be longer than 3.
        int[] heroInvenData = HeroInven.Instance.HeroInvenData.worldboss_party[0];
        for (int i = 0; heroInvenData != null && i < heroInvenData.Length; i++)
        {
            if (heroInvenData[i] == 0)
                continue;

            GameObject pos = partyPos[i];

            HeroInfo hero = HeroInven.Instance.GetHeroInfo(heroInvenData[i]);
            if (hero == null)
                continue;

            // Heroes that have no table row or no loadable prefab are skipped without a message.
            HeroTableData heroTable = Table<HeroTableData>.GetProperty(hero.hero_table_id);

            if (null != heroTable)
            {
                resPath = path + heroTable.DataCode;
                // An equipped costume replaces the hero's prefab path with the costume prefab.
                CostumeTableData md = UserInfo.Instance.GetEquipCostume(hero.hero_table_id);
                if (null != md)
                {
                    resPath = ResourceManager.CharacterPath() + md.CostumePrefab;
                }
                asset = ResourceManager.Instance.RetrieveObject<GameObject>(resPath);

                if (null != asset)
                {
                    // The 90 degree spawn rotation is replaced by the LookAt toward the boss a few
                    // lines below.
                    obj = (GameObject)GameObject.Instantiate(asset, pos.gameObject.transform.localPosition, Quaternion.Euler(new Vector3(0f, 90f, 0f)));
                    HeroCharacter heroObj;
                    heroObj = obj.AddComponent<HeroCharacter>();
                    heroObj.SetHeroData(heroTable, hero, UserInfo.Instance.Guild_Skill.guildBuff);

                    heroObj._isEnemy = false;

                    _playerParty.Add(heroObj);
                    CharacterManager.Instance.AddCharacter(heroObj);
                    // Main heroes default to wait, appear now with the spawn effect and stay still
                    // until StartBattle switches them to idle.
                    heroObj.SetDefaultState(CharacterStateType.eWait);
                    heroObj.ChangeState(CharacterStateType.eShow);
                    heroObj.CharacterAddEffect(EffectID.kSpawn_character, true);
                    heroObj.SetCostumeData(md);
                    obj.transform.LookAt(_boss.transform);

                    // The clips are copied out first so that none is removed while the Animation
                    // component is being enumerated. Then every clip is stripped.
                    List<AnimationClip> _aniClips = new List<AnimationClip>();
                    foreach (AnimationState anim in heroObj.animation)
                    {
                        _aniClips.Add(anim.clip);
                    }
                    for (int aniCount = 0; aniCount < _aniClips.Count; aniCount++)
                    {
                        heroObj.animation.RemoveClip(_aniClips[aniCount]);
                    }
                    _aniClips = null;

                    // Main heroes get back only the two basic attack clips.
                    heroObj.AddAniClip("attack1");
                    heroObj.AddAniClip("attack2");

                }
                else
                {

                }
            }
            else
            {

            }
        }

        // Entry 1 holds the sub-party, placed by slot index at subpartyPos, which has 10 entries.
        heroInvenData = HeroInven.Instance.HeroInvenData.worldboss_party[1];
        for (int i = 0; heroInvenData != null && i < heroInvenData.Length; i++)
        {
            if (heroInvenData[i] == 0)
                continue;

            GameObject pos = subpartyPos[i];

            HeroInfo hero = HeroInven.Instance.GetHeroInfo(heroInvenData[i]);
            if (hero == null)
                continue;

            HeroTableData heroTable = Table<HeroTableData>.GetProperty(hero.hero_table_id);

            if (null != heroTable)
            {
                resPath = path + heroTable.DataCode;
                CostumeTableData md = UserInfo.Instance.GetEquipCostume(hero.hero_table_id);
                if (null != md)
                {
                    resPath = ResourceManager.CharacterPath() + md.CostumePrefab;
                }
                asset = ResourceManager.Instance.RetrieveObject<GameObject>(resPath);

                if (null != asset)
                {
                    obj = (GameObject)GameObject.Instantiate(asset, pos.gameObject.transform.localPosition, Quaternion.Euler(new Vector3(0f, 90f, 0f)));
                    HeroCharacter heroObj;
                    heroObj = obj.AddComponent<HeroCharacter>();
                    heroObj.SetHeroData(heroTable, hero, UserInfo.Instance.Guild_Skill.guildBuff);

                    heroObj._isEnemy = false;

                    _playerParty.Add(heroObj);
                    CharacterManager.Instance.AddCharacter(heroObj);
                    // Sub heroes default to hidden and get no spawn effect here. StartBattle
                    // reveals them later.
                    heroObj.SetDefaultState(CharacterStateType.eHide);
                    heroObj.SetCostumeData(md);
                    obj.transform.LookAt(_boss.transform);

                    List<AnimationClip> _aniClips = new List<AnimationClip>();
                    foreach (AnimationState anim in heroObj.animation)
                    {
                        _aniClips.Add(anim.clip);
                    }
                    for (int aniCount = 0; aniCount < _aniClips.Count; aniCount++)
                    {
                        heroObj.animation.RemoveClip(_aniClips[aniCount]);
                    }
                    _aniClips = null;

                    // Sub heroes get only their skill clips, named from each skill's
                    // AnimationNumber; for example, AnimationNumber 2 adds skill2.
                    for (int i2 = 0; i2 < heroObj._skillProperty.Count; i2++)
                    {
                        heroObj.AddAniClip(string.Format("skill{0}", heroObj._skillProperty[i2].skillInfoData.AnimationNumber));
                    }

                }
                else
                {

                }
            }
            else
            {

            }
        }

    }

    public Vector3 _BrathPos;
    /// <summary>
    /// Boss spawn transform, kept so that LateUpdate can return the boss camera to it.
    /// </summary>
    Transform _bossOriTrans;

    void CreateEnemmyBoss()
    {
        GameObject asset;
        GameObject obj;

        // The boss comes from the current dungeon row's BossMob_ID.
        int idx = Instance._nowDungeonTableData.BossMob_ID;

        GameObject posObj = GameObject.Find(bossPosStr);
        _bossOriTrans = posObj.transform;

        MonsterTableData md = Table<MonsterTableData>.GetProperty(idx);
        if (null != md)
        {
            string resPath = ResourceManager.CharacterPath() + md.DataCode;
            asset = ResourceManager.Instance.RetrieveObject<GameObject>(resPath);

            if (null != asset)
            {
                obj = (GameObject)GameObject.Instantiate(asset, posObj.transform.position, posObj.transform.rotation);
                MonsterCharacter monster;
                monster = obj.AddComponent<MonsterCharacter>();
                // Default state show, so the boss plays its appear clip, which StartBattle waits
                // on. The boss mark effect is added once it is registered.
                monster.SetDefaultState(CharacterStateType.eShow);

                monster._groupID = 101;
                monster._step = 1;
                monster.LoadMonster(idx);
                monster.AppearType = AppearTypeEnum.kNormal;
                monster.AppearNote = new int[1] { 0 };
                monster.AppearDelay = 0;
                CharacterManager.Instance.AddCharacter(monster);
                _boss = monster;
                _boss.CharacterAddEffect(EffectID.kBoss_mark, true);
            }
        }
        else
        {

        }
    }

    /// <summary>
    /// Spawns two monsters at EnemyPos1 and EnemyPos2, both of the same type. CrazyBrathWaitng
    /// calls it after incrementing _bossCrazyCount, so count 1 uses mobList[0]. Once the count
    /// reaches the list length, the last entry repeats; for example, with 3 entries, count 5 uses
    /// mobList[2].
    /// </summary>
    public void CreateEnemmyParty()
    {
        GameObject asset;
        GameObject obj;


        for (int i = 0; i < 2; i++)
        {
            int monsterTableID = 0;
            if (_bossCrazyCount >= Instance._nowDungeonTableData.mobList.Length)
            {
                monsterTableID = Instance._nowDungeonTableData.mobList[Instance._nowDungeonTableData.mobList.Length-1];
            }
            else
            {
                monsterTableID = Instance._nowDungeonTableData.mobList[_bossCrazyCount - 1];
            }

            GameObject posObj = GameObject.Find("EnemyPos" + (i + 1));

            MonsterTableData md = Table<MonsterTableData>.GetProperty(monsterTableID);
            if (null != md)
            {
                string resPath = ResourceManager.CharacterPath() + md.DataCode;
                asset = ResourceManager.Instance.RetrieveObject<GameObject>(resPath);

                if (null != asset)
                {
                    obj = (GameObject)GameObject.Instantiate(asset, posObj.transform.position, posObj.transform.rotation);
                    MonsterCharacter monster;
                    monster = obj.AddComponent<MonsterCharacter>();

                    monster._groupID = 101;
                    monster._step = 1;
                    monster.LoadMonster(monsterTableID);
                    monster.AppearType = AppearTypeEnum.kNormal;
                    monster.AppearNote = new int[1] { 0 };
                    monster.AppearDelay = 0;
                    CharacterManager.Instance.AddCharacter(monster);
                }
            }
            else
            {

            }
        }
    }

    /// <summary>
    /// percent is a fraction of max HP. A living hero at 400 of 1000 HP gives 0.4, so this returns
    /// true for 0.5 and false for 0.3. Dead heroes are ignored, and an empty party returns false.
    /// </summary>
    public bool IsPlayerPartyHealNeed(float percent)
    {
        if (_playerParty != null && _playerParty.Count > 0)
        {
            for (int i = 0; i < _playerParty.Count; i++)
            {
                if (_playerParty[i].IsDead)
                    continue;

                if ((float)_playerParty[i]._hp / (float)_playerParty[i]._maxHp < percent)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True if any living hero carries a debuff. Dead heroes are skipped.
    /// </summary>
    public bool IsCheckPartyDebuff()
    {
        for (int i = 0; i < _playerParty.Count; i++)
        {
            if (_playerParty[i].IsDead)
                continue;
            if (_playerParty[i].IsBuffKind(SkillOptionKind.kDeBuff))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Null entries count as dead, so an empty party also returns true.
    /// </summary>
    public bool IsPlayerPartyAllDead()
    {
        for (int i = 0; i < _playerParty.Count; i++)
        {
            if (_playerParty[i] != null && !_playerParty[i].IsDead)
                return false;
        }

        return true;
    }

    public void EndBattle()
    {
        // Stops any running crazy phase and the camera pinning before the result is sent.
        StopCoroutine("CrazyBrathWaitng");

        _boss.ChangeState(CharacterStateType.eWait);

        _isBossRaidStart = false;
        _isRaidCameraMove = false;

        BossRaidbattleUI.Instance.Hide();

        CPacket send = new CPacket();
        C2S_BossRaid_End create = new C2S_BossRaid_End();

        // The report carries the dungeon ID, the auth key from the start packet and the battle UI
        // score as damage.
        create.Idx = _nowDungeonTableData.ID;
        create.auth_key = _bossStartPacket.auth_key;
        create.damage = BossRaidbattleUI.Instance._score.Get();

        send.AddBsonPacket(create, PacketType.WorldBossraid_End);
        ClientSocket.Instance.SendPacketWaitRequest(send);
        // The stored reply is cleared so that BattleEndAnimation waits until Recv_BossRaidEnd
        // stores the new one.
        isPacketRecv = true;
        _bossEndPacket = null;

        if (_playerParty != null)
        {
            for (int i = 0; i < _playerParty.Count; i++)
            {
                // Only uids registered at raid start are updated. Each is replaced with the hero's
                // running total, not added to it.
                if (_playerParty[i] != null && partyDamage.ContainsKey(_playerParty[i]._heroInfo.uid))
                {
                    partyDamage[_playerParty[i]._heroInfo.uid] = _playerParty[i]._totalDamage;
                }
            }
        }

        BossRaidbattleUI.Instance.bossRaidSlotBuffClear();
        StartCoroutine("BattleEndAnimation");
    }

    public void Recv_BossRaidEnd(CPacket packet)
    {
        _boss.ChangeState(CharacterStateType.eWait);

        _bossEndPacket = packet.GetBsonPacket<S2C_BossRaid_End>();

        // Reset first: only success sets it to true again, and a result value with no case leaves
        // it false.
        isPacketRecv = false;
        switch ((BossRaidEndResult)_bossEndPacket.result)
        {
            case BossRaidEndResult.success:
                isPacketRecv = true;
                // On success, the boss raid info is requested again using the info UI's current
                // _initType.
                BossRaidInfoUI.Instance.Send_WoardBossRaidInfo(BossRaidInfoUI.Instance._initType);
                break;
            case BossRaidEndResult.kNotAuthKey:
                // Auth key failures show a message box, passing this object and the name
                // BossRaidToLobby.
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("NotAuthKey"), gameObject, "BossRaidToLobby");
                break;
            case BossRaidEndResult.kDifferentAuthKey:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("DifferentAuthKey"), gameObject, "BossRaidToLobby");
                break;

        }
    }


    /// <summary>
    /// The boss plays win while a finish banner, placed 1300 units left of the lobby UI anchor,
    /// stays for 3 seconds.
    /// </summary>
    IEnumerator BattleEndAnimation()
    {
        _bossCamAni.Stop();
        _boss.PlayAnimation("win");

        GameObject finishObj = NGUITools.AddChild(MainLobbyUI.Instance._uiCameara1.transform.FindChild("Anchor").gameObject, BossRaidbattleUI.Instance._finishBattleObj);
        finishObj.transform.localPosition = Vector3.left * 1300;
        yield return new WaitForSeconds(3f);
        Destroy(finishObj);

        while (_boss.IsPlayAnimation("win"))
        {
            yield return new WaitForSeconds(.1f);
        }
        _boss.StopAnimation();

        // Polls until Recv_BossRaidEnd stores the reply.
        while (_bossEndPacket == null)
        {
            yield return new WaitForSeconds(.1f);
        }

        // The reward screen opens only for a success result while isPacketRecv is false at this
        // moment.
        if (!isPacketRecv && _bossEndPacket.result == (int)BossRaidEndResult.success)
        {
            BossRaidRewardUI.Instance.Show(_bossEndPacket);
        }
    }

    /// <summary>
    /// Switches between 1x and 2x speed. Unity's WaitForSeconds runs on scaled time, so every wait
    /// in the coroutines here is halved at 2x.
    /// </summary>
    public void OnToggleTimeScaleUp()
    {
        _isTimeScaleUp = !_isTimeScaleUp;
        SetBossRaidTimeScale();
    }

    /// <summary>
    /// Public so that callers can reapply the current speed after something else has changed
    /// Time.timeScale.
    /// </summary>
    public void SetBossRaidTimeScale()
    {
        if (_isTimeScaleUp)
        {
            Time.timeScale = 2f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Started and stopped by name, because StopCoroutine with a string only stops a coroutine
    /// started by that name.
    /// </summary>
    public void StartTimeCheck()
    {
        StartCoroutine("TimeCheck");
    }

    public void StopTimeCheck()
    {
        StopCoroutine("TimeCheck");
    }

    /// <summary>
    /// Counts the season start, season end and reward countdowns down by one per scaled second,
    /// stopping each at 0. It runs until StopTimeCheck is called.
    /// </summary>
    IEnumerator TimeCheck()
    {
        while (true)
        {
            if (BossRaidInfoUI.Instance._worldBossInfo != null)
            {
                if (BossRaidInfoUI.Instance._worldBossInfo.season_startTime > 0)
                {
                    BossRaidInfoUI.Instance._worldBossInfo.season_startTime--;
                }
                if (BossRaidInfoUI.Instance._worldBossInfo.season_endTime > 0)
                {
                    BossRaidInfoUI.Instance._worldBossInfo.season_endTime--;
                }
                if (BossRaidInfoUI.Instance._worldBossInfo.reward_time > 0)
                {
                    BossRaidInfoUI.Instance._worldBossInfo.reward_time--;
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Restarts the crazy phase, so at most one copy of the coroutine runs. The new copy increments
    /// the count again.
    /// </summary>
    public void IsCrazyCastingMode()
    {
        StopCoroutine("CrazyBrathWaitng");
        StartCoroutine("CrazyBrathWaitng");
    }

    /// <summary>
    /// Marks crazy mode, raises the count and updates its label. It drops every living hero's
    /// target and sets them to idle.
    /// </summary>
    IEnumerator CrazyBrathWaitng()
    {
        _isCrazyMode = true;
        _bossCrazyCount++;
        BossRaidbattleUI.Instance._label_CrazyCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("BossRaidBattle_CrazyCount"), _bossCrazyCount);

        for (int i = 0; i < _playerParty.Count; i++)
        {
            if (_playerParty[i] != null && !_playerParty[i].IsDead)
            {
                _playerParty[i]._target = null;
                _playerParty[i].ChangeState(CharacterStateType.eIdle);
            }
        }

        // Waits at least 1 second, then until the boss's skill1 clip ends, before the jump.
        yield return new WaitForSeconds(1f);

        while (_boss.IsPlayAnimation("skill1"))
        {
            yield return new WaitForSeconds(.1f);
        }

        // Idle and then wait stops the boss AI before the jump, fly and landing clips play by
        // hand.
        _boss.ChangeState(CharacterStateType.eIdle);
        _boss.ChangeState(CharacterStateType.eWait);
        _boss.PlayAnimation("jump");

        yield return new WaitForSeconds(.1f);

        while (_boss.IsPlayAnimation("jump"))
        {
            yield return new WaitForSeconds(.1f);
        }

        // The extra monsters spawn after the jump ends, while the boss is off screen.
        CreateEnemmyParty();

        _boss.PlayAnimation("fly");

        // The fly wait uses the clip named after the boss DataCode plus _fly, so the model must
        // have that clip.
        yield return new WaitForSeconds(_boss._animation.GetClip(string.Format("{0}_{1}", _boss.DataCode, "fly")).length);

        _boss.PlayAnimation("landing");

        yield return new WaitForSeconds(.1f);

        while (_boss.IsPlayAnimation("landing"))
        {
            yield return new WaitForSeconds(.1f);
        }
        // Crazy mode ends only after landing, and the boss then goes back to idle.
        _isCrazyMode = false;
        _boss.ChangeState(CharacterStateType.eIdle);
    }

    /// <summary>
    /// Hides all three raid UIs and clears both packets, the damage map and the score. It refreshes
    /// user info, then loads the town lobby.
    /// </summary>
    public void BossRaidToLobby()
    {
        BossRaidReadyUI.Instance.Hide();
        BossRaidbattleUI.Instance.Hide();
        BossRaidRewardUI.Instance.Hide();
        _bossEndPacket = null;
        _bossStartPacket = null;
        partyDamage = null;
        BossRaidbattleUI.Instance._score = 0;
        UserInfo.Instance.SendUserInfo();
        TownInfo.Instance.LoadTownWithAdvLobby();
    }

    /// <summary>
    /// Same reset as BossRaidToLobby, but it returns to the raid ready screen.
    /// </summary>
    public void BossRaidToReady()
    {
        BossRaidReadyUI.Instance.Hide();
        BossRaidbattleUI.Instance.Hide();
        BossRaidRewardUI.Instance.Hide();
        _bossEndPacket = null;
        _bossStartPacket = null;
        partyDamage = null;
        BossRaidbattleUI.Instance._score = 0;
        UserInfo.Instance.SendUserInfo();
        TownInfo.Instance.LoadBossRaidReadyUI();
    }

    /// <summary>
    /// Plays the named clip on the camera's Animation component if one is found.
    /// </summary>
    public void CameraEvent(string aniName)
    {
        Animation animation = _bossCamAni.GetComponent<Animation>();
        if (animation)
        {
            animation.Play(aniName);
        }
    }
}
