/*
 * Runs one battle session at a time (adventure stage, tutorial adventure, challenge tower or skill
 * test) as a single persistent object that other scripts reach through Instance. A Start method
 * resets counters and flags, picks the stage data and asks LoadingUI for the scene. The matching
 * load-complete method then swaps in the battle camera, spawns portals, walls and monsters from
 * the monster table, builds the party and sets _state to kPlaying. While playing, Update,
 * FixedUpdate and LateUpdate check for defeat, reveal hidden monsters, trigger the boss intro,
 * handle click-to-move and make the camera follow the player. CheckClear or the fail methods then
 * set kEnd and send the result packet.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class QuestManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only when it still points at this object.
	/// </summary>
	public static QuestManager Instance;
    /// <summary>
    /// Run totals. Each Start method resets them to 0 by assigning plain ints, and every clear and
    /// fail packet sends them.
    /// </summary>
    public SecureInt _getGold = new SecureInt();
	public SecureInt _getExp = new SecureInt();
	public SecureInt _killMonster = new SecureInt();
	public SecureInt _killBoss = new SecureInt();

	/// <summary>
	/// Session phase: kIdle after Awake, kWaitLoading while a scene loads, kPlaying once spawned,
	/// kBossAppear during the boss intro and kEnd after a clear or a fail. Update, CheckClear,
	/// NextPosition and LateUpdate all branch on it.
	/// </summary>
	private QuestState			_state;
	/// <summary>
	/// One-based stage step. NextPosition increments it, and NextStepDistanceRatio reads the two
	/// arrays below at index _currentStep - 1.
	/// </summary>
	public int _currentStep;
	public int _currentQuestIdx;
	/// <summary>
	/// These totals grow by one for each spawned monster of the kind. QuestSceneLoadComplete zeroes
	/// them before spawning, and they cap the KillMonster and KillBoss counters and divide the
	/// reward in CalcMonsterGold.
	/// </summary>
	private int					_totalMonsterCount = 0;					/// 각 스테이지의 몬스터 뎃수
	private int 				_totalNamedMonsterCount = 0;			/// 각 스테이지의 네임드 몬스터 뎃수
	private int					_totalBossCount = 0;					/// 각 스테이지의 보스 몬스터 뎃수
	/// <summary>
	/// Per-kill gold values, written by CalcMonsterGold and read through GetMonsterGold,
	/// GetBossGold and GetBossGoldCount.
	/// </summary>
	private SecureInt			_monsterGold = new SecureInt();			/// 각 스테이지의 몬스터당 얻는 골드
	private SecureInt			_bossGold = new SecureInt();			/// 각 스테이지의 보스 몬스터 처치시 얻는 골드
	private SecureInt			_namedMonsterGold = new SecureInt();	/// 각 스테이지의 네임드 몬스터 처치시 얻는 골드
	public int _playTime;
	private float				_startTime = 0;							/// 각 스테이지의 시간계산하기 위한 변수
    /// <summary>
    /// Both rates are set back to 1.0 by every Start method through SetExpRate and SetGoldRate.
    /// </summary>
    private SecureFloat _expRate = new SecureFloat();/// Exp획득 계수
    private SecureFloat _goldRate = new SecureFloat();/// Gold획득 계수

	/// <summary>
	/// Stage row for the run. Adventures look it up by index, while the challenge tower builds it
	/// by hand. Scene name, BGMs, StartCam, boss dialogue, StageStep, reward id and time limit all
	/// come from it.
	/// </summary>
	private AdvStageTableData	_curQuestTableData;
    public AdvStageTableData AdvStageData { get { return _curQuestTableData; } }

	public bool _bQuestClear = false;
	/// <summary>
	/// Stored in PlayerPrefs, so the choice lasts across sessions. The getter treats only a stored
	/// 1 as true, and the setter saves at once and then refreshes the auto-play effect if the quest
	/// UI exists.
	/// </summary>
	public bool IsAuto
	{
		get{return PlayerPrefs.GetInt("AdvtureAutoPlay", 0) == 1 ? true : false;}
		set
		{
			PlayerPrefs.SetInt("AdvtureAutoPlay", value ? 1 : 0);
            PlayerPrefs.Save();
 			if (AdvQuestUI.Instance != null)
            {
				AdvQuestUI.Instance.UpdateAutoPlayEffect();
            }
		}
	}
	/// <summary>
	/// Same pattern as IsAuto, but under its own PlayerPrefs key, so challenge auto-play is kept
	/// apart from adventure auto-play.
	/// </summary>
	public bool IsChallengeAuto
	{
		get{return PlayerPrefs.GetInt("ChallengeAutoPlay", 0) == 1 ? true : false;}
		set
		{
			PlayerPrefs.SetInt("ChallengeAutoPlay", value ? 1 : 0);
			PlayerPrefs.Save();
			if (AdvQuestUI.Instance != null)
			{
				AdvQuestUI.Instance.UpdateAutoPlayEffect();
			}
		}
	}
	public bool IsPause{get{return _isPause;}}
	private bool _isPause = false;
	/// <summary>
	/// Coins registered through AddCoin. NextPosition collects every non-null one when the party
	/// moves to the next step, and each Start method empties the list.
	/// </summary>
	private List<InstantCoin>	_coinList = new List<InstantCoin>();
	public Vector3				_nextMovePos;								/// 이동할 포지션
	/// <summary>
	/// Monsters still waiting to appear. FixedUpdate and the group-call methods reveal them through
	/// ShowHideAppearTypeMonster and remove them from this list.
	/// </summary>
	private List<MonsterCharacter> _appearMonsterList = new List<MonsterCharacter>();
    /// <summary>
    /// Kill count per monster table id, filled by KillBoss and KillMonster and sent whole in the
    /// adventure result packet.
    /// </summary>
    private Dictionary<int, int> _killMonsterDic = new Dictionary<int, int>();
	/// <summary>
	/// Once set, FixedUpdate stops checking distance to the boss, so the intro fires at most once
	/// per run. _isBossAppearPlaing stays true while BossAppear runs, and revealing monsters wait
	/// on it.
	/// </summary>
	public bool _isBossAppearPlay = false;
	public bool _isBossAppearPlaing = false;
	private Character			_boss;
    public GameObject _mainCameraObj;								/// 카메라 오브젝스터
	private GameObject			_bossCam;								/// 보스등장시 카메라 오브젝스터
    private Animation _mainCameraAni;
	/// <summary>
	/// Follow-camera settings used by LateUpdate: X is yaw, Y is pitch and Zoom is the offset along
	/// the camera's local z. Awake copies them into the temp fields so the fail and clear
	/// slow-motion zoom can be undone.
	/// </summary>
	public float _cameraX;
    private float _tempCameraX;
	public float _cameraY = 20f;
    private float _tempCameraY;
	public float _cameraZoom = -15f;
    private float _tempCameraZoom;

    /// <summary>
    /// Top-down camera settings used only for the challenge tower in LateUpdate.
    /// </summary>
    public float _cTopCameraX = 0f;
    public float _cTopCameraY = 45f;
    public float _cTopCameraZoom = -8.5f;
    private float _cTopTempCameraZoom;

    /// <summary>
    /// Indexed by _currentStep - 1 in NextStepDistanceRatio, so reads are valid for steps 1 to 3.
    /// </summary>
    private float[] _stepDistance = new float[3];					/// 포탈과 포탈간의 pos 거리 저장하는 배열
	private Vector3[] _endPortalPos = new Vector3[3];				/// 다음 스이지로 갈수있는 포탈의 pos 저장하는 배열

    private GameObject                  _moveTargetEffect;
    /// <summary>
    /// Holds "Battle_start_{StartCam}" once a scene loads. PlayCameraAni always lets this clip play
    /// and keeps other clips from interrupting it.
    /// </summary>
    public string _playStartCameraAniName = string.Empty;
    /// <summary>
    /// Sent as clear_star in the successful adventure packet. The failure packet sends 0 instead.
    /// </summary>
    public int _clear_Star;
    public bool isChallengeClear;
	
    /// <summary>
    /// Setting false hides the connection indicator (after clearing its stay-visible flag) and
    /// resets _adv_auto_count. Setting true only stores the flag, and StartAdventure counts runs
    /// while it is on.
    /// </summary>
    public bool IsAutoRepeat
    {
        set
        {
            if (ConnectUI.Instance != null)                     /// 인디케이터가 살아있으면 제거
            {
                if (!value)
                {
                    if (ConnectUI.Instance._donHideUI == true)
                    {
                        ConnectUI.Instance._donHideUI = false;
                    }
                    if (ConnectUI.Instance.gameObject.activeSelf == true)
                    {
                        ConnectUI.Instance.Hide();
                    }
                }
            }
            if (!value)
            {
                _adv_auto_count = 0;
            }
            _isAutoStage = value;
        }
        get { return _isAutoStage; }
    }
    public int _adv_auto_count = 0;
    private bool _isAutoStage;
	
	/// <summary>
	/// A second copy destroys its own GameObject, so one manager survives scene loads. The camera
	/// defaults are copied into the temp fields before anything changes the live values.
	/// </summary>
	void Awake()
	{
		if (Instance)
		{
			DestroyObject(gameObject);
		}
		else
		{
			Instance = this;
			_state = QuestState.kIdle;
            DontDestroyOnLoad(gameObject);
		}
		
        _tempCameraX = _cameraX;
        _tempCameraY = _cameraY;
        _tempCameraZoom = _cameraZoom;
        _cTopTempCameraZoom = _cTopCameraZoom;
	}
	
	// Use this for initialization
	void Start () 
	{
   
	}
	
	public void ClearAppearMonsterList()
	{
		_appearMonsterList.Clear();
	}
	
	/// <summary>
	/// Registered monsters stay hidden until one of the appearance rules in FixedUpdate or the call
	/// methods reveals them.
	/// </summary>
	public void AddAppearMonsterList(MonsterCharacter mon)
	{
		_appearMonsterList.Add(mon);
	}

	#region //Adventure Start & Camera Setting
	/// <summary>
	/// Starts the battle as an adventure, clears every per-run counter and flag, and loads the
	/// stage row. When the row exists it asks LoadingUI for the scene. _state stays kWaitLoading
	/// until QuestSceneLoadComplete sets kPlaying, and a missing row leaves it there.
	/// </summary>
	public void StartAdventure(int advIdx)
	{
		/// BattleManager 실행
        BattleManager.Instance.StartBattle(BattleTypeEnum.kAdvQuest);
		
        _killMonsterDic.Clear();
		_currentQuestIdx = advIdx;

		// The values are reset through assignment from int literals, so they start from zero for
		// the run.
		_getGold = 0;
		_getExp = 0;
		_killMonster = 0;
		_killBoss = 0;
		_bQuestClear = false;

		_isBossAppearPlay = false;
		_isBossAppearPlaing = false;
        
        _boss = null;
		_state = QuestState.kWaitLoading;

		LoadingUI.Instance._bQuestScene = true;
		_curQuestTableData = Table<AdvStageTableData>.GetProperty(advIdx);
		
		_coinList.Clear();
		ClearAppearMonsterList();

        SetExpRate(1.0f);
		SetGoldRate(1.0f);

		if (_curQuestTableData != null)
		{
            // QuestScene 로딩
			LoadingUI.Instance.LoadSecene(_curQuestTableData.SceneName, LoadingUI.LoadingUIState.kAdvQuest);    /// 스테이지테이블에서 어드벤처 번호와 맞는 씬이름을 가져옴
		}
		
        // Counts consecutive auto-repeat runs. Turning IsAutoRepeat off sets the count back to 0.
        if (Instance.IsAutoRepeat == true)//Auto 반복배틀시
        {
            Instance._adv_auto_count++;
        }

        SetPause(false);        
	}

    /// <summary>
    ///  튜토리얼을 위한 가상의 어드벤처 시작 함수
    /// </summary>
    /// <param name="advIdx"></param>
    public void StartTutorialAdventure(int advIdx)
    {
        /// BattleManager 실행
        BattleManager.Instance.StartBattle(BattleTypeEnum.kAdvQuest);

        _killMonsterDic.Clear();
		_currentQuestIdx = 0;
        
        _getGold = 0;
		_getExp = 0;
		_killMonster = 0;
		_killBoss = 0;
		_bQuestClear = false;

		_isBossAppearPlay = false;
		_isBossAppearPlaing = false;
        
        _boss = null;
        LoadingUI.Instance._bQuestScene = true;
		_curQuestTableData = Table<AdvStageTableData>.GetProperty(advIdx);
		
		_coinList.Clear();

        _state = QuestState.kPlaying;

        SetExpRate(1.0f);
		SetGoldRate(1.0f);

        SetPause(false);

        // This goes through the IsAuto setter, so it also writes 0 to PlayerPrefs and the saved
        // auto-play setting ends up off.
        IsAuto = false;

        CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eIdle);
        BattleStartUI.Instance.Show();
    }

	/// <summary>
	/// Challenge tower start. It builds an AdvStageTableData from the ChallengeLevelData row so the
	/// shared load path can use it: one BGM for every step and the boss, camera 2, the boss
	/// dialogue, and the time limit stored in ClearTime_GetPoint1.
	/// </summary>
	public void StartChallengeTower(int advIdx)
	{
		/// BattleManager 실행
		BattleManager.Instance.StartBattle(BattleTypeEnum.kChallengeTower);
		
		_killMonsterDic.Clear();
		_currentQuestIdx = advIdx;
		
		_getGold = 0;
		_getExp = 0;
		_killMonster = 0;
		_killBoss = 0;
		_bQuestClear = false;
		
		_isBossAppearPlay = false;
		_isBossAppearPlaing = false;
		
		_boss = null;
		_state = QuestState.kWaitLoading;	
		
		LoadingUI.Instance._bQuestScene = true;
		/// 씬 이름만 지정하고 나머지는 일괄적으로 데이터 입력
		_curQuestTableData = new AdvStageTableData();
		// The returned row is used directly, so advIdx must name an existing challenge level.
		var tableData = Table<ChallengeLevelData>.GetProperty(advIdx);
		_curQuestTableData.ID = tableData.ID;
        _curQuestTableData.SceneName = tableData.SceneName;
		_curQuestTableData.Step1BGM = _curQuestTableData.Step2BGM = 
													_curQuestTableData.Step3BGM = 
													_curQuestTableData.BossBGM = tableData.BGM;
		_curQuestTableData.StartCam = 2;
		_curQuestTableData.BossAppearDialogue = tableData.BossAppearDialogue;
        // SendChallengeClear later subtracts the elapsed play time from this value to get
        // clear_time.
        _curQuestTableData.ClearTime_GetPoint1 = tableData.ClearLimitTime;
		_coinList.Clear();
		ClearAppearMonsterList();
		SetExpRate(1.0f);
		SetGoldRate(1.0f);

        if(AdvReadyUI.Instance != null)
        {
            // Clears any friend hero picked in the adventure ready screen.
            AdvReadyUI.Instance._friendHeroInfo = null;
        }

		if (_curQuestTableData != null)
		{
			LoadingUI.Instance.LoadSecene(_curQuestTableData.SceneName, LoadingUI.LoadingUIState.kAdvQuest);    /// 스테이지테이블에서 어드벤처 번호와 맞는 씬이름을 가져옴
		}

		SetPause(false);    
	}
	
	/// <summary>
	/// The stored start clip always plays. Any other clip plays only when the start clip is not
	/// running, and the main camera is re-enabled first. For example, calling this with
	/// "Cam_AdvResult" during "Battle_start_2" does nothing.
	/// </summary>
	public void PlayCameraAni(string aniName)
	{
		if (_playStartCameraAniName.Equals(aniName))
		{
			_mainCameraAni.Play(aniName);
		}
		else
		{
			if (!_mainCameraAni.IsPlaying(_playStartCameraAniName))
			{
				_mainCameraObj.SetActive(true);
				_mainCameraAni.Play(aniName);
			}
		}
		
	}
	
	public void StopCameraAni()
	{
		_mainCameraAni.Stop();
	}
	
	/// <summary>
	/// Returns false before any battle camera exists. ShowAdvQuestUIWaitCamera polls this to know
	/// when the intro clip has finished.
	/// </summary>
	public bool IsPlayCameraAni()
	{
		if (_mainCameraAni != null)
		{
			return _mainCameraAni.isPlaying;
		}
		
		return false;
	}
	#endregion
	
	/// <summary>
	/// Only the live singleton clears Instance, so a duplicate destroyed in Awake leaves the real
	/// one reachable.
	/// </summary>
	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

    //Chracter 생성 후 CameraSet
    public void SkillTestLoadComplete()
	{
        SetPause(false);
        _bQuestClear = false;

        // The old camera's pose and background are read before it is destroyed so the new camera
        // can take them over.
        _mainCameraObj = Camera.mainCamera.gameObject;
        Vector3 oldPosition = Camera.mainCamera.transform.position;
        Quaternion oldRotation = Camera.mainCamera.transform.localRotation;
        Color bgColor = Camera.mainCamera.backgroundColor;

        DestroyObject(_mainCameraObj);

        if (CharacterManager.Instance && AdvQuestUI.Instance && PlayerManager.Instance)
        {
            /////Auto 초기화/////
            _tmpIsAuto = IsAuto;
            // The skill test starts with its own speed toggle off, and the current IsAuto value is
            // saved in _tmpIsAuto.
            _isSkillTestTimeUp = false;
            /////////////////

            /// BattleManager 실행
            BattleManager.Instance.StartBattle(BattleTypeEnum.kSkillTest);

            GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Arts/Effect/UI_Targeting/fx_move_point");
            _moveTargetEffect = (GameObject)Instantiate(obj);
            _moveTargetEffect.SetActive(false);

            _currentStep = 1;

            CharacterManager.Instance.StartQuest();

            string searchPortalName = "PvpTeamZoneCenter";
            GameObject go = GameObject.Find(searchPortalName);
            _skillTestEnemmyPos = new GameObject[6];
            for (int i = 0; i < 6; ++i)
            {
                _skillTestEnemmyPos[i] = GameObject.Find(string.Format("PvpTeamStartPosEnemmy_" + i));
            }

            string monsterPath = ResourceManager.CharacterPath() + "M01_01";
            GameObject go_monster = ResourceManager.Instance.RetrieveObject<GameObject>(monsterPath);

            for (int i = 0; i < 6; ++i)
            {
                if (go_monster != null)
                {
                    // Each dummy is placed at its marker's localPosition and turned to -90 degrees
                    // yaw.
                    GameObject clone = (GameObject)Instantiate(go_monster, _skillTestEnemmyPos[i].transform.localPosition, Quaternion.Euler(new Vector3(0, -90, 0)));

                    MonsterCharacter mon = clone.AddComponent<MonsterCharacter>();
                    mon._groupID = 1;
                    mon._step = 1;
                    mon.LoadMonster(1310602);
                    mon.AppearType = AppearTypeEnum.kNormal;
                    mon.AppearNote = new int[0];
                    mon.AppearDelay = 0;

                    // The dummies wait with navigation off, so they stay on their markers as
                    // targets.
                    mon.SetDefaultState(CharacterStateType.eWait);
                    mon.NavAgentEnable(false);
                    CharacterManager.Instance.AddCharacter(mon);
                    clone.name = "testMon" + i;

                    ///< 각 스테이지의 전체 몬스터 개체수 저장 >
                    if (mon._monsterType == MONSTER_TYPE.kBoss)
                    {
                        _totalBossCount++;
                        _boss = mon;
                        _boss.CharacterAddEffect(EffectID.kBoss_mark, true);
                    }
                    else if (mon._monsterType == MONSTER_TYPE.kNamed)
                    {
                        _totalNamedMonsterCount++;
                    }
                    else
                    {
                        _totalMonsterCount++;
                    }
                }
            }

            // With no picture-book hero the single entry stays 0.
            int[] heroIds = new int[1];
            if (PictureBookUI.Instance != null && PictureBookUI.Instance._heroData != null)
                heroIds[0] = PictureBookUI.Instance._heroData.ID;
            
            PlayerManager.Instance.CreateTutorialPlayerParty(new GameObject(), heroIds);
            PlayerManager.Instance.SkillTestSetting();
            _state = QuestState.kPlaying;

            GameObject camObj = ResourceManager.Instance.RetrieveObject<GameObject>("resources/camera/BattleMainCamera");
            // The prefab is created at the origin and then moved to the saved pose.
            _mainCameraObj = (GameObject)Instantiate(camObj, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            Camera.mainCamera.backgroundColor = bgColor;

            _mainCameraAni = Camera.mainCamera.GetComponent<Animation>();
            _mainCameraObj.transform.position = oldPosition;
            _mainCameraObj.transform.localRotation = oldRotation;

            if (JoyStickManager.Instance != null)
            {
                JoyStickManager.Instance._character = PlayerManager.Instance.GetPlayCharacter();
            }
            
            PlayerManager.Instance.GetPlayCharacter().SetDefaultState(CharacterStateType.eIdle);                        

            // Stops any clip on the new camera so the restored pose is not overwritten.
            StopCameraAni();
            BattleStartUI.Instance.Show();
        }
    }

    public bool _isSkillTestTimeUp = false;
    bool _isTimeScaleUp = false;
    public GameObject[] _skillTestEnemmyPos;

    public bool _tmpIsAuto;

    /// <summary>
    /// Builds a level-1 HeroInfo for the given hero table id.
    /// </summary>
    private HeroInfo skillTestCharacter(int tableID)
    {
        HeroInfo heroinfo = new HeroInfo();
        heroinfo.hero_table_id = tableID;
        heroinfo.level = 1;
        return heroinfo;
    }

	#region //Adventure Quest case
	/// <summary>
	/// Main load path for adventures and the challenge tower. It sets the time scale, preloads
	/// effects, replaces the scene camera, spawns everything in the monster table, and works out
	/// gold. It then builds the party, shows only step 1, sets kPlaying, starts the intro camera
	/// and picks the start UI. Monsters spawn and kPlaying is set only when the managers exist and
	/// the table loads.
	/// </summary>
	public void QuestSceneLoadComplete()
	{
        SetAdvTimeScale();
       
        GlobalTable.PreloadEffect();                            /// 각 스테이지별 필요한 이펙트를 Preload

		//=======LoadingComplete Start 초기화
        _mainCameraObj = Camera.mainCamera.gameObject;
        Color bgColor = Camera.mainCamera.backgroundColor;
		
        DestroyObject(_mainCameraObj);
		//=======LoadingComplete End 초기화
		
		if (CharacterManager.Instance && AdvQuestUI.Instance && PlayerManager.Instance)
        {
            GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Arts/Effect/UI_Targeting/fx_move_point");
            _moveTargetEffect = (GameObject)Instantiate(obj);
            _moveTargetEffect.SetActive(false);
			
            SoundManager.Instance.PlayMusic(_curQuestTableData.Step1BGM);     /// 스테이지테이블에서 배경을 가져옴 

			_currentStep = 1;
	
			CharacterManager.Instance.StartQuest();
			
            if (TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial())
            {
                TutorialUI.Instance.ClearTutorialObject();
            }

            // In the adventure-fail tutorial, monsters come from the stage named by the global
            // "TutorialFirstAdvID" entry instead of the chosen stage.
            int loadIndex = _currentQuestIdx;
            if (TutorialUI.Instance && TutorialUI.Instance.IsAdvFailTutorial())
            {
                GlobalTableData _resist_gData = Table<GlobalTableData>.GetProperty("TutorialFirstAdvID");
                loadIndex = _resist_gData.Note;
            }

			// The loader is chosen by battle type. The loop below reads
			// Table<QuestMonsterTableData> after either one succeeds.
			bool loadTableComplete = false;
			
			if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
			{
				loadTableComplete = DataTable.LoadChallengeMonsterTable(Table<ChallengeLevelData>.GetProperty(loadIndex).QuestMonsterTableCode);
			}
			else
			{
				loadTableComplete = DataTable.LoadQuestMonsterTable(Table<AdvStageTableData>.GetProperty(loadIndex).QuestMonsterTableCode);
			}
			
            if (loadTableComplete)
            {
                // Zeroed here because the loop adds one per spawned monster, and later gold and
                // kill caps depend on fresh totals.
                _totalMonsterCount = 0;
                _totalNamedMonsterCount = 0;
                _totalBossCount = 0;
                
                // For each row, portals become WarpZone objects, walls and tutorial props get
                // their own components, and everything else becomes a MonsterCharacter. Rows whose
                // monster code has no MonsterTableData are skipped.
                for (int i = 0; i < Table<QuestMonsterTableData>.Count; ++i)
                {
                    QuestMonsterTableData advMonTable = Table<QuestMonsterTableData>.DataList[i];
                    GameObject go;
					GameObject clone;
                    MonsterCharacter mon;
                    MonsterTableData table = Table<MonsterTableData>.GetProperty(advMonTable.MonsterTableDataCode);
                    if (table != null)
                    {
                        MONSTER_TYPE type = (MONSTER_TYPE)(table.MonsterType);

                        // Portal step comes from the first of the digits 1 to 4 found in the table
                        // name, tested in that order. So a name holding "12" gets step 1, and a
                        // name with none of them keeps the WarpZone default.
                        if (type == MONSTER_TYPE.kPortalStart || type == MONSTER_TYPE.kPortalEnd)
                        {
                            string portalStartPath = ResourceManager.CharacterPath() + table.DataCode;
                            go = ResourceManager.Instance.RetrieveObject<GameObject>(portalStartPath);
                            clone = (GameObject)Instantiate(go, advMonTable.creationPos, advMonTable.creationRotate);
                            
                            clone.name = table.name;
                            WarpZone warp = clone.AddComponent<WarpZone>();
                            warp._warpRange = table.SightDistance;

                            // End portals are marked as not start warps, start portals as start
                            // warps.
                            if (type == MONSTER_TYPE.kPortalEnd)
                            {
                                warp._startWarp = false;
							}
                            else
                            {
                                warp._startWarp = true;
                            }

                            if (warp.name.Contains("1"))
                            {
                                warp._step = 1;
                            }
                            else if (warp.name.Contains("2"))
                            {
                                warp._step = 2;
                            }
                            else if (warp.name.Contains("3"))
                            {
                                warp._step = 3;
                            }
                            else if (warp.name.Contains("4"))
                            {
                                warp._step = 4;
                            }

                            warp._monsterTableID = advMonTable.MonsterTableDataCode;
                            warp._isPortal = true;
                            warp.SetDefaultState(CharacterStateType.eWait);
						}
						else if (type == MONSTER_TYPE.kWallObject)
						{
							string wallMonsterPath = ResourceManager.CharacterPath() + table.DataCode;
                            go = ResourceManager.Instance.RetrieveObject<GameObject>(wallMonsterPath);

							if (go != null)
							{
	                            clone = (GameObject)Instantiate(go, advMonTable.creationPos, advMonTable.creationRotate);
	                            WallObject wall = clone.AddComponent<WallObject>();
								wall.SetMonsterTableID(advMonTable.MonsterTableDataCode);
							}
						}
						else if (type == MONSTER_TYPE.kTutorialObject)
						{
							string tutorialObjPath = ResourceManager.CharacterPath() + table.DataCode;
                            go = ResourceManager.Instance.RetrieveObject<GameObject>(tutorialObjPath);

							if (go != null)
							{
	                            clone = (GameObject)Instantiate(go, advMonTable.creationPos, advMonTable.creationRotate);
	                            TutorialObject tobj = clone.AddComponent<TutorialObject>();

								tobj.SetMonsterTableID(advMonTable.MonsterTableDataCode);

                                // Tutorial props are handed to the tutorial UI when it is present.
                                if (TutorialUI.Instance != null)
                                {
                                    TutorialUI.Instance.AddTutorialObject(tobj);
                                }
							}
						}
						else
						{
                            string monsterPath = ResourceManager.CharacterPath() + table.DataCode;                        
                            go = ResourceManager.Instance.RetrieveObject<GameObject>(monsterPath);


                            if (go != null)
                            {
                                clone = (GameObject)Instantiate(go, advMonTable.creationPos, advMonTable.creationRotate);
								
                                mon = clone.AddComponent<MonsterCharacter>();
                                mon._groupID = advMonTable.GroupID;
                                mon._step = advMonTable.Step;
                                // LoadMonster runs before the appearance fields are set, and the
                                // type checks below read _monsterType as set by it.
                                mon.LoadMonster(advMonTable.MonsterTableDataCode);
                                mon.AppearType = advMonTable.AppearType;
                                mon.AppearNote = advMonTable.AppearNote;
                                mon.AppearDelay = advMonTable.AppearDelay;

								if (type != MONSTER_TYPE.kWallObject && type != MONSTER_TYPE.kTutorialObject)
								{
                                	CharacterManager.Instance.AddCharacter(mon);
								}

                                ///< 각 스테이지의 전체 몬스터 개체수 저장 >
                                if (mon._monsterType == MONSTER_TYPE.kBoss)
                                {
                                    _totalBossCount++;
                                    _boss = mon;
                                    _boss.CharacterAddEffect(EffectID.kBoss_mark, true);
                                }
                                else if (mon._monsterType == MONSTER_TYPE.kNamed)
                                {
                                    _totalNamedMonsterCount++;
                                }
                                else
                                {
                                    _totalMonsterCount++;
                                }                               
                            }
                        }
                    }
                }

                ///< 각 스테이지의 몬스터당 획득 골드 계산 >
                CalcMonsterGold();

                PlayerManager.Instance.CreatePlayerParty();     //플레이어 생성, 버프,이펙트 추가 등등
                
                // Steps 2 to StageStep are hidden first and step 1 is shown afterwards, so the
                // first step is visible whatever StageStep holds.
                for (int step = 2; step <= _curQuestTableData.StageStep; ++step)
                {
                    CharacterManager.Instance.EnableStepMonster(step, false);
                }

                /// 항상 1스텝은 보여줘야 된다.
                CharacterManager.Instance.EnableStepMonster(1, true);

				_state = QuestState.kPlaying;
				
				// The auto effect follows the saved IsAuto flag, and the party's auto play and
				// auto skill are reset for the new run.
				AdvQuestUI.Instance._autoEffect.gameObject.SetActiveRecursively(IsAuto);
                PlayerManager.Instance.ResetPlayAuto();
                PlayerManager.Instance.ResetAutoSkill();
            }
        }

        // The battle camera is created even if spawning was skipped, so _mainCameraObj and
        // _mainCameraAni always refer to the new camera.
        GameObject camObj = ResourceManager.Instance.RetrieveObject<GameObject>("resources/camera/BattleMainCamera");
        _mainCameraObj = (GameObject)Instantiate(camObj, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));

        Camera.mainCamera.backgroundColor = bgColor;
		
        _mainCameraAni = Camera.mainCamera.GetComponent<Animation>();
		// For example, StartCam 2 gives "Battle_start_2". The name is stored so PlayCameraAni
		// keeps other clips from interrupting it.
		_playStartCameraAniName = string.Format("Battle_start_{0}", _curQuestTableData.StartCam);
		
        PlayCameraAni(_playStartCameraAniName);
      
        // The boss camera starts hidden. BossAppear and BossDeadCamPlay turn it on and swap it
        // with the main camera.
        GameObject bosscamObj = ResourceManager.Instance.RetrieveObject<GameObject>("resources/camera/bosscam");
        _bossCam = (GameObject)Instantiate(bosscamObj, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
       
        _bossCam.SetActive(false);

        // The challenge shows its own start UI and hides step 1 again. Adventure stages whose
        // index ends in 1 (1, 11, 21) play the opening scenario unless auto-repeat is on, and
        // every other stage shows the normal start UI.
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            BattleStartUI.Instance.ChallengeShow();
			CharacterManager.Instance.EnableStepMonster(1, false);
        }
        /// 1스테이지마다 보여지는 시나리오를 막기 위해서(스테이지의 자동반복시를 대비)
        else if (_currentQuestIdx % 10 == 1 && _isAutoStage == false)
        {
            AdvScenarioUI.Instance.PlayStart(AdvScenarioConditionType.kAdventureStart);
        }
        else
        {
            BattleStartUI.Instance.Show();
        }
    }

    //플레이가 시작되면 호출됨
    public void QuestStateChange(QuestState curState)
    {
        _state = curState;
    }

    /// <summary>
    /// Replays the start camera clip, shows the start UI and reapplies the time scale.
    /// </summary>
    public void StartBattleFromScenario()
    {
        PlayCameraAni(_playStartCameraAniName);
        BattleStartUI.Instance.Show();
        SetAdvTimeScale();
    }

    public bool IsTimeScaleUp
    {
        get
        {
            return _isTimeScaleUp;
        }
    }
    /// <summary>
    /// Double speed applies only when the battle is neither a skill test nor the challenge tower
    /// and the speed toggle is on. The skill test's own toggle is not read here, so its time scale
    /// stays 1.0.
    /// </summary>
    public void SetAdvTimeScale()
    {
        if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
        {
            Time.timeScale = 1.0f;
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            Time.timeScale = 1.0f;
        }
        else if (_isTimeScaleUp)
        {
            Time.timeScale = 2.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    /// <summary>
    /// Flips the skill-test flag during skill tests and the normal speed flag otherwise, then
    /// reapplies the time scale.
    /// </summary>
    public void OnToggleTimeScaleUp()
    {
        if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
        {
            _isSkillTestTimeUp = !_isSkillTestTimeUp;
        }
        else
        {
            _isTimeScaleUp = !_isTimeScaleUp;
        }

        SetAdvTimeScale();
    }

    /// <summary>
    /// Speed-up is offered everywhere except the challenge tower.
    /// </summary>
    public bool IsCanUseSpeedUp()
    {
        //하이퍼타임 사용안함.
        if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// Tutorial load. It does the same camera swap without spawning anything or changing music,
	/// turns auto skill off and leaves the state at kWaitLoading. The animation is taken from the
	/// camera's children here.
	/// </summary>
	public void TutorialQuestSceneLoadComplete()
	{
        GlobalTable.PreloadEffect();                            /// 각 스테이지별 필요한 이펙트를 Preload
		
        _state = QuestState.kWaitLoading;
        _mainCameraObj = Camera.mainCamera.gameObject;
        Color bgColor = Camera.mainCamera.backgroundColor;

        DestroyObject(_mainCameraObj);
        
		if (CharacterManager.Instance && AdvQuestUI.Instance && PlayerManager.Instance)
        {
            GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Arts/Effect/UI_Targeting/fx_move_point");
            _moveTargetEffect = (GameObject)Instantiate(obj);
            _moveTargetEffect.SetActive(false);
			
			_currentStep = 1;
			
            PlayerManager.Instance.SetAdvAutoSkill(false);
		}

        GameObject camObj = ResourceManager.Instance.RetrieveObject<GameObject>("resources/camera/BattleMainCamera");
        _mainCameraObj = (GameObject)Instantiate(camObj, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
        Camera.mainCamera.backgroundColor = bgColor;

        _mainCameraAni = _mainCameraObj.GetComponentInChildren<Animation>();        
	}
	
	/// <summary>
	/// The challenge tower gives no kill gold. Otherwise 70% of the reward's MaxGold is split
	/// across normal monsters and 30% across bosses. For example, MaxGold 1000 with 20 normal
	/// monsters and 1 boss gives 700 / 20 = 35 per monster and 300 per boss. With no normal
	/// monsters the boss gets the full MaxGold and _monsterGold keeps its previous value.
	/// </summary>
	private void CalcMonsterGold()
	{
        if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            _bossGold = 0;
            _monsterGold = 0;

            return;
        }
        int maxGold = Table<AdvRewardTableData>.GetProperty(_curQuestTableData.AdventureReward).MaxGold;
        int monsterReward = (int)(maxGold * 0.70f);
        int bossReward = (int)(maxGold * 0.30f);

        // Named monsters are in neither pool, so this formula gives them no share.
        _bossGold = (int)(bossReward / _totalBossCount);

		if (_totalMonsterCount == 0)
		{
            _bossGold = Table<AdvRewardTableData>.GetProperty(_curQuestTableData.AdventureReward).MaxGold;
		}
        else
        {
			_monsterGold = (SecureInt)(monsterReward / _totalMonsterCount);
		}
	}

    /// <summary>
    /// Checks for a wipe while playing. Setting kEnd before starting the fail coroutine means it
    /// fires once. The challenge also hides the quest UI, and adventures also kill a living friend
    /// hero.
    /// </summary>
    private void Update()
    {
        if (_state == QuestState.kPlaying)
        {
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                if (PlayerManager.Instance.PlayerHeroAllDead())
                {
                    _state = QuestState.kEnd;
                    AdvQuestUI.Instance.HideQuestUI();
					
                    StartCoroutine("ShowAdvQuestFail");
                }
            }
            else
            {
				if (PlayerManager.Instance.PlayerHeroAllDead())
				{
					_state = QuestState.kEnd;
	
                    StartCoroutine("ShowAdvQuestFail");
	
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest
						&& PlayerManager.Instance.FriendHero != null
						&& (PlayerManager.Instance.FriendHero.IsDead == false))
					{
						PlayerManager.Instance.FriendHero.ChangeState(CharacterStateType.eDead);
					}
				}
			}
        }

        // Hides the move marker 0.5 s of real time after the button goes up, counted with
        // realtimeSinceStartup so slow motion does not stretch it.
        if (Main.Instance && !Main.Instance.onLeftButtonDown)
        {
            // 갑자기 업데이트가 누락 될 수 있으니 시간을 체크해서 0.5 초이상 지나가면 숨긴다.
            if (Time.realtimeSinceStartup - Main.Instance._mouseUpStartTime > 0.5f)
            {
                if (_moveTargetEffect)
                {
                    _moveTargetEffect.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Ends a challenge on timeout the same way as a wipe.
    /// </summary>
    public void ChallengeTimeOutFail()
    {
        _state = QuestState.kEnd;
        AdvQuestUI.Instance.HideQuestUI();
        StartCoroutine("ShowAdvQuestFail");
    }

    /// <summary>
    /// Plays 0.3x slow motion with a -5 zoom for one scaled second (about 3.3 real seconds), then
    /// restores speed and the saved zoom. It stops the music and shows the fail panel if it is not
    /// already open.
    /// </summary>
    private IEnumerator ShowAdvQuestFail()
    {
        Time.timeScale = 0.3f;
        _cameraZoom = -5.0f;
        AdvQuestUI.Instance.StopPlayTimeCheck();
        yield return new WaitForSeconds(1.0f);
        _cameraZoom = _tempCameraZoom;
        Time.timeScale = 1.0f;
        SoundManager.Instance.MusicStop();

        if (AdvQuestFail.Instance != null && AdvQuestFail.Instance.gameObject != null && !AdvQuestFail.Instance.gameObject.activeSelf)
        {
            AdvQuestFail.Instance.Show();
        }
    }
    
    /// <summary>
    /// Ratio of the player's distance to the current step's end portal over the stored step length,
    /// capped at 1. For example, 5 units left of a 20-unit step gives 0.25.
    /// </summary>
    public float NextStepDistanceRatio()
    {
        float distance = (Vector3.Distance(PlayerManager.Instance.GetPlayCharacter().gameObject.transform.localPosition, _endPortalPos[_currentStep - 1]) / _stepDistance[_currentStep - 1]);
        if (distance > 1.0f)
        {
            return 1.0f;
        }
        return distance;
    }

    /// <대상의 목표방향에 의해 다음위치가 정해짐>
	public void NextPosition()
	{
        if (_state == QuestState.kPlaying)
        {
            CharacterManager.Instance.RemoveStepMonster(_currentStep);
            _currentStep++;

            if (_currentStep == 2)
            {
                SoundManager.Instance.PlayMusic(_curQuestTableData.Step2BGM);
            }

            if (_currentStep == 3)
            {
                SoundManager.Instance.PlayMusic(_curQuestTableData.Step3BGM);
            }
            
			CharacterManager.Instance.EnableStepMonster(_currentStep, true);  
			   
            GameObject next = GameObject.Find("Portal_S_" + _currentStep);
            if (next != null)
            {
                // The player is stopped, untargeted and set to wait before the move, so the walk
                // is not interrupted by combat.
                PlayerManager.Instance.GetPlayCharacter().MoveStop();
                PlayerManager.Instance.GetPlayCharacter()._target = null;
                PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eWait);
                _nextMovePos = next.transform.localPosition;
                PlayerManager.Instance.GetPlayCharacter().MoveSet(_nextMovePos);
                StartCoroutine("WaitNextPosition");
                foreach (InstantCoin ic in _coinList)
                {
                    if (ic != null)
                    {
                        ic.GetGoldImmediate();
                    }
                }
            }
        }
	}

    /// <summary>
    /// Re-issues the move every 0.01 s until the player is within 1 unit of the target, then
    /// switches to idle.
    /// </summary>
    private IEnumerator WaitNextPosition()
    {
        while (Vector3.Distance(_nextMovePos, PlayerManager.Instance.GetPlayCharacter().transform.localPosition) > 1f)
        {
            PlayerManager.Instance.GetPlayCharacter().MoveSet(_nextMovePos);
            yield return new WaitForSeconds(0.01f);
        }
        PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eIdle);
    }

    /// <summary>
    /// Stores the state. Only kBossAppear has a side effect, which is starting the intro coroutine.
    /// </summary>
    public void SetQuestState(QuestState state)
    {
        _state = state;
        switch (_state)
        {
            case QuestState.kBossAppear:
                StartCoroutine("BossAppear");
                break;
        }
    }

    /// <summary>
    /// Boss intro. It hides the quest UI, shows the boss banner, freezes and hides every character
    /// and the friend hero, and plays boss music. The boss camera, parented to the boss, runs
    /// "MiddleBoss_A" while the main camera is off. Afterwards it restores character states, shows
    /// the boss HP bar, swaps cameras back, returns to kPlaying and restores the UI and joystick.
    /// </summary>
    private IEnumerator BossAppear()
    {
        _isBossAppearPlaing = true;
		
        AdvQuestUI.Instance.HideQuestUI();
        BossAppearUI.Instance.Show();
        BossAppearUI.Instance.SetBossString(_curQuestTableData.BossAppearDialogue);

        // Every assignment to _boss in this class stores a MonsterCharacter, so the cast holds for
        // bosses set here.
        MonsterCharacter bossCharacter = (MonsterCharacter)_boss;
        if (bossCharacter != null)
        {
            BossAppearUI.Instance.SetBossName(bossCharacter.Data.Name);
            BossAppearUI.Instance.SetBossIcon(bossCharacter.Data.IconID);
        }

        // Characters are set to wait before being hidden. SetAllCharacterPrevState below brings
        // back what they were doing.
        CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);
        CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eHide);

        if (PlayerManager.Instance.FriendHero != null && PlayerManager.Instance.FriendHero.gameObject.activeSelf == true)
        {
            PlayerManager.Instance.FriendHero.gameObject.SetActive(false);
        }

        SoundManager.Instance.PlayMusic(_curQuestTableData.BossBGM);
		
        if (_boss != null)
        {
            _boss.ChangeState(CharacterStateType.eShow);
            _boss.ChangeState(CharacterStateType.eWait);
            _mainCameraObj.SetActive(false);
            _bossCam.SetActive(true);
            // The camera sits at the boss's origin, so the clip animates it relative to the boss.
            _bossCam.transform.parent = _boss.gameObject.transform;
            _bossCam.transform.localPosition = new Vector3(0, 0, 0);
            _bossCam.transform.rotation = new Quaternion(0, 0, 0, 0);
            Animation camAni = _bossCam.GetComponent<Animation>();
            string aniName = "MiddleBoss_A";
            camAni.Play(aniName);
            _boss.PlayAnimation("appear");
            while (camAni.IsPlaying(aniName))
            {
                yield return new WaitForSeconds(0.01f);
            }
        }
        CharacterManager.Instance.SetAllCharacterPrevState();

        if (PlayerManager.Instance.FriendHero != null)
        {
            PlayerManager.Instance.FriendHero.gameObject.SetActive(true);
        }
		
		_boss._bossHpBar.Show();
		
        _bossCam.SetActive(false);
        _mainCameraObj.SetActive(true);

        CharacterManager.Instance.SetAllCharacterPrevState();
        // Going through SetQuestState with kPlaying only stores the state.
        SetQuestState(QuestState.kPlaying);
        AdvQuestUI.Instance._questUIPanel.gameObject.SetActive(true);
        AdvQuestUI.Instance.UpdateAutoPlayEffect();
		AdvQuestUI.Instance.UpdateSpeedUpEffect();
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || 
			BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
		{
			// The joystick returns only for adventures and challenges when the joystick option is
			// on.
			if(GameOptionsUI.Instance.joystickOption)
			{
				JoyStickManager.Instance.Show();
			}
		}
		
        BossAppearUI.Instance.Hide();
        _isBossAppearPlaing = false;
    }



    /// <summary>
    /// Starts the death camera by coroutine name, so StopCoroutine by name could end it.
    /// </summary>
    public void ChangeBossDeadCam()
    {
        StartCoroutine("BossDeadCamPlay");
    }

    /// <summary>
    /// Plays "MiddleBoss_Die01" on the boss camera, which is still attached to the boss from the
    /// intro. Then it returns to the main camera, hides the boss HP bar, turns the player to 65
    /// degrees yaw in idle, removes the step's monsters and starts the result camera clip.
    /// </summary>
    private IEnumerator BossDeadCamPlay()
    {
        _bossCam.SetActive(true);
        _mainCameraObj.SetActive(false);
        // 보스등장 캠
        Animation camAni = _bossCam.GetComponent<Animation>();
        camAni.Play("MiddleBoss_Die01");

        while (camAni.IsPlaying("MiddleBoss_Die01"))
        {
            yield return new WaitForSeconds(0.01f);
        }

        // 보스UI,캐릭터 보이게 함
        if (_mainCameraObj != null)
        {
            _bossCam.SetActive(false);
            _boss._bossHpBar.Hide();
            _mainCameraObj.SetActive(true);

            Character playerChr = PlayerManager.Instance.GetPlayCharacter();
            if (playerChr != null)
            {
                // Sets a fixed facing so the result camera clip frames the player the same way
                // each time.
                playerChr.transform.rotation = Quaternion.Euler(Vector3.up * 65.0f);
                playerChr.PlayAnimation("idle");
            }
            
            CharacterManager.Instance.RemoveStepMonster(_currentStep);
            PlayCameraAni("Cam_AdvResult");
        }
    }



    public QuestState GetQuestState()
    {
        return _state;
    }

    public int GetCurrentStep()
    {
        return _currentStep;
    }

    /// <summary>
    /// Acts only while playing. When every monster in the current step is dead it marks the clear,
    /// moves to kEnd and starts the result coroutine for the battle type. Stopping by name first
    /// keeps a second copy from running.
    /// </summary>
    public void CheckClear()
    {
        // 다른 State일 경우 return;
        if (_state != QuestState.kPlaying) return;

        if (!_bQuestClear && CharacterManager.Instance.AllDeadCurrentStepMonster() && _state != QuestState.kEnd)
        {
            _bQuestClear = true;
            _state = QuestState.kEnd;		   /// 스테이지 클리어(스테이지 클리어 계산 UI 필요), 퀘스트 상태 끝으로 변경
			/// 여기에서  AdvClear 또는 ChallengeClear를 보내도록 분기
           
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower) {
                StopCoroutine("SendChallengeClear");
                StartCoroutine("SendChallengeClear");
            }
            else {
				StopCoroutine("SendClear");
                StartCoroutine("SendClear");
			}
        }
    }

    /// <summary>
    /// Forces a clear without checking monsters or the current state, then sends results the same
    /// way as CheckClear.
    /// </summary>
    public void ClearEditor()
    {
        _bQuestClear = true;
        _state = QuestState.kEnd;		   /// 스테이지 클리어(스테이지 클리어 계산 UI 필요), 퀘스트 상태 끝으로 변경
        /// 여기에서  AdvClear 또는 ChallengeClear를 보내도록 분기
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower) {
            StopCoroutine("SendChallengeClear");
            StartCoroutine("SendChallengeClear");
        }
        else {
            StopCoroutine("SendClear");
            StartCoroutine("SendClear");
        }
    }
    /// <summary>
    /// The challenge result is sent right away, before the effects. clear_time is the limit minus
    /// elapsed time, truncated: a 180 limit with 42.7 s elapsed gives 138. Then it plays the death
    /// camera and 0.25x slow motion for 1.3 scaled seconds, shows the clear panel, waits for it to
    /// close and stops the music.
    /// </summary>
    private IEnumerator SendChallengeClear() {
        if (MessageBoxUI.Instance.gameObject.activeSelf)
        {
            MessageBoxUI.Instance.OnCloseButtonClick();
        }
        if (ExitMessageBoxUI.Instance.gameObject.activeSelf)
        {
            ExitMessageBoxUI.Instance.OnCloseButtonClick();
        }
        // Stays true from the start of the clear sequence until the panel closes.
        isChallengeClear = true;
		AdvQuestUI.Instance.StopPlayTimeCheck();
        CPacket packet = new CPacket();

        _state = QuestState.kEnd;
		
        C2S_ChallengeClear c_clear = new C2S_ChallengeClear();
        c_clear.is_clear = true;
        c_clear.challengeIdx = ChallengeTowerUI.Instance.c_start.challengeIdx;
        c_clear.auth_key = ChallengeTowerUI.Instance.c_start.auth_key;
        
		/// 클리어 시간 추가
		c_clear.clear_time = AdvStageData.ClearTime_GetPoint1 - (int)AdvQuestUI.Instance._inGamePlayTime;
        packet.AddBsonPacket(c_clear, PacketType.Challenge_Clear);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
        
		AdvQuestUI.Instance.HideQuestUI();
	
		ChangeBossDeadCam();
			
        Time.timeScale = 0.25f;
        _cameraZoom = -5.0f;
        
        yield return new WaitForSeconds(1.3f);
        
        _cameraZoom = _tempCameraZoom;
        Time.timeScale = 1.0f;
        
		PlayerManager.Instance.GetPlayCharacter()._target = null;
		AdvQuestClearPanel.Instance.Show();
        
		while (true)
		{
			if (AdvQuestClearPanel.Instance.gameObject.activeSelf == false)
			    break;
			
			yield return new WaitForSeconds(0.01f);
		}
		
		SoundManager.Instance.MusicStop();
		
        isChallengeClear = false;
        
    }
    /// <summary>
    /// Adventure clear. The death camera, slow motion and clear panel come first, and the packet is
    /// built only after the panel is closed. So the kill totals sent are the ones held at that
    /// moment.
    /// </summary>
    private IEnumerator SendClear()
    {
        if (MessageBoxUI.Instance.gameObject.activeSelf)
        {
            MessageBoxUI.Instance.OnCloseButtonClick();
        }
        if (ExitMessageBoxUI.Instance.gameObject.activeSelf)
        {
            ExitMessageBoxUI.Instance.OnCloseButtonClick();
        }
		AdvQuestUI.Instance.HideQuestUI();
		AdvQuestUI.Instance.StopPlayTimeCheck();
		
		ChangeBossDeadCam();
			
        Time.timeScale = 0.25f;
        _cameraZoom = -5.0f;
        
        yield return new WaitForSeconds(1.3f);
        
        _cameraZoom = _tempCameraZoom;
        Time.timeScale = 1.0f;
        
		PlayerManager.Instance.GetPlayCharacter()._target = null;
		AdvQuestClearPanel.Instance.Show();
        
		while (true)
		{
			if (AdvQuestClearPanel.Instance.gameObject.activeSelf == false)
			    break;
			
			yield return new WaitForSeconds(0.01f);
		}
		
		SoundManager.Instance.MusicStop();
		
        CPacket packet = new CPacket();

        _state = QuestState.kEnd;
		
		C2S_AdvClear advClear = new C2S_AdvClear();
		advClear.is_clear = true;
		advClear.getExp = _getExp;
		advClear.getGold = _getGold;
		advClear.killBoss = _killBoss;
		advClear.killMonster = _killMonster;
        // The dictionary itself is assigned, not a copy of its entries.
        advClear.killMonsterDic = _killMonsterDic;
        advClear.clear_star = _clear_Star;
        
		advClear.auth_key = QuestStagePanel.Instance.advStart.auth_key;

        if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && !string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
        {
            advClear.guild_id = UserInfo.Instance.UserInfoData.guild_id;
        }
		
		///< 사용한 포션을 알기위해 사용한 포션들의 guid를 모아~ >
    	int[] portions = null;
        int[] portion_eg = new int[2];
        if (AdvReadyUI.Instance != null)
        {
            portions = System.Array.FindAll(AdvReadyUI.Instance.GetSelectPortion(), (int portion) => { return portion != 0; });
            if (portions != null)
            {
                AdvCleanUpResultPopup.Instance.usePortion = new Dictionary<int, int>();
                int idx = 0;

                for (int i = 0; i < portions.Length; ++i)
                {
                    ItemInfo portionInfo = ItemInven.Instance.GetItemInfo(portions[i]);
                    if (portionInfo.tableData.OptionType_1 == OptionTypeEnum.kEXP_RATE ||
                        portionInfo.tableData.OptionType_1 == OptionTypeEnum.kMONEY_RATE)
                    {
                        AdvCleanUpResultPopup.Instance.usePortion.Add(portionInfo.item_table_id, portionInfo.stack_count);
                        portion_eg[idx] = (int)portions[i];
                        idx++;
                    }
                }
            }
        }
        advClear.portion_uids = portion_eg;
		
		// Raises the local clear index by one only, whatever the gap. For example, index 5 with
		// stage 6 or stage 9 both give 6.
		if (Instance._currentQuestIdx > UserInfo.Instance.UserInfoData.adv_clear_index)
			UserInfo.Instance.UserInfoData.adv_clear_index++;

        // Sends 0 unless the adventure tutorial is running, in which case its saved step is sent.
        advClear.tutorial_step = 0;

        if (TutorialUI.Instance != null && TutorialUI.Instance.IsAdvQuestTutorial())
        {
            advClear.tutorial_step = TutorialUI.Instance.GetSaveAdvStep();
        }

        packet.AddBsonPacket(advClear, PacketType.Adv_Clear);
        
        ClientSocket.Instance.SendPacketWaitRequest(packet);
        yield break;
    }

    /// <summary>
    /// Adventure failure. It sends the same packet shape immediately with is_clear false,
    /// clear_star 0 and no potion data, then hides the quest UI.
    /// </summary>
    public void SendAdvQuestFail()
    {
        if (MessageBoxUI.Instance.gameObject.activeSelf)
        {
            MessageBoxUI.Instance.OnCloseButtonClick();
        }
        if (ExitMessageBoxUI.Instance.gameObject.activeSelf)
        {
            ExitMessageBoxUI.Instance.OnCloseButtonClick();
        }

        if (AdvQuestUI.Instance != null)
        {
            AdvQuestUI.Instance.StopPlayTimeCheck();
        }
        CPacket packet = new CPacket();

        _state = QuestState.kEnd;

        C2S_AdvClear advClear = new C2S_AdvClear();
        advClear.is_clear = false;
        advClear.getExp = _getExp;
        advClear.getGold = _getGold;
        advClear.killBoss = _killBoss;
        advClear.killMonster = _killMonster;
        advClear.killMonsterDic = _killMonsterDic;
        advClear.clear_star = 0;
        advClear.auth_key = QuestStagePanel.Instance.advStart.auth_key;
        if(UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) == false)
        {
            advClear.guild_id = UserInfo.Instance.UserInfoData.guild_id;
        }

        packet.AddBsonPacket(advClear, PacketType.Adv_Clear);

        ClientSocket.Instance.SendPacketWaitRequest(packet);

        AdvQuestUI.Instance.HideQuestUI();
    }

    /// <summary>
    /// Challenge failure. It sends only the challenge index and auth key with is_clear false, then
    /// hides the quest UI.
    /// </summary>
    public void SendChallengeFail()
    {
        if (MessageBoxUI.Instance.gameObject.activeSelf)
        {
            MessageBoxUI.Instance.OnCloseButtonClick();
        }

        if (AdvQuestUI.Instance != null)
        {
            AdvQuestUI.Instance.StopPlayTimeCheck();
        }

        if (ExitMessageBoxUI.Instance.gameObject.activeSelf)
        {
            ExitMessageBoxUI.Instance.OnCloseButtonClick();
        }

        CPacket packet = new CPacket();

        _state = QuestState.kEnd;

        C2S_ChallengeClear c_clear = new C2S_ChallengeClear();
        c_clear.is_clear = false;
        c_clear.challengeIdx = ChallengeTowerUI.Instance.c_start.challengeIdx;
        c_clear.auth_key = ChallengeTowerUI.Instance.c_start.auth_key;

        packet.AddBsonPacket(c_clear, PacketType.Challenge_Clear);

        ClientSocket.Instance.SendPacketWaitRequest(packet);

        AdvQuestUI.Instance.HideQuestUI();
    }

    /// <summary>
    /// Adds to the run total and pushes the new total to the quest UI when it exists.
    /// </summary>
    public void GetGold(int gold)
    {    	
    	_getGold += gold;
    	if(AdvQuestUI.Instance)
    	{
			AdvQuestUI.Instance.SetGetGold(_getGold);
    	}
    }
	
	public void SetExpRate(float rate)
	{
		_expRate = rate;
	}
	
	public void SetGoldRate(float rate)
	{
		_goldRate = rate;
	}

    /// <summary>
    /// Adds to the run total and passes the same amount to the party.
    /// </summary>
    public void GetExp(int exp)
    {
    	_getExp += exp;
        PlayerManager.Instance.AddExp(exp);
    }
    
    public int GetMonsterGold()
    {
    	return _monsterGold;
    }
    
    public int GetBossGold()
    {
    	return _bossGold;
    }
	
	/// <summary>
	/// Integer ratio of boss gold to monster gold. For example, 300 / 35 gives 8.
	/// </summary>
	public int GetBossGoldCount()
	{
		return _bossGold / _monsterGold;
	}

    public void AddCoin(InstantCoin coin)
    {
        _coinList.Add(coin);
    }

    /// <summary>
    /// Raycasts from the mouse and moves the player to the hit point unless the hit object is a
    /// Character. The zero-point test comes first, so a miss never reaches the collider lookup, and
    /// a hit exactly at the world origin is ignored.
    /// </summary>
    public void MovePlayerCharacter()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit_info;
        Physics.Raycast(ray, out hit_info);

        if (hit_info.point != Vector3.zero && hit_info.collider.GetComponent<Character>() == null)
        {
            PlayerManager.Instance.GetPlayCharacter().MoveToPoint(hit_info.point);
            PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eMove);
            PlayerManager.Instance.GetPlayCharacter()._target = null;
            if (_moveTargetEffect) // 대상의 목표방향에 의해 이동 변경(move target effect)
            {
                _moveTargetEffect.SetActive(true);
                _moveTargetEffect.transform.position = hit_info.point;
            }
        }
    }

    private void StopAdvCancelTutorial()
    {
        AdvQuestUI.Instance.StopAdvCancelTutorial();
    }

	/// <summary>
	/// Runs only in adventure, skill test or challenge battles, or when no BattleManager exists. It
	/// handles Escape, click-to-move when the joystick is off, and then the follow camera, so the
	/// camera uses this frame's player position.
	/// </summary>
	private void LateUpdate()
	{
        if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kAdvQuest && 
			BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kSkillTest && 
			BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kChallengeTower)
		{
		    return; 
		}

        //아래는 PC키보드 인풋 처리 코드
        if (Input.GetKeyUp(KeyCode.Escape) && _state == QuestState.kPlaying)
        {
            AdvQuestUI.Instance.OnBackButtonClick();
        }

        if (Main.Instance.onLeftButtonDown && _state != QuestState.kBossAppear && GameOptionsUI.Instance.joystickOption == false)
        {
            Character playerChr = PlayerManager.Instance.GetPlayCharacter();
            if (playerChr == null)
            {
                return;
            }

            // Waiting, casting, dead, stunned, knocked-back or moving-back players ignore clicks.
            if ((playerChr._currentState.StateType != CharacterStateType.eWait) &&
                (playerChr._currentState.StateType != CharacterStateType.eSkill) &&
                (playerChr._currentState.StateType != CharacterStateType.eDead) &&
                (playerChr._currentState.StateType != CharacterStateType.eStun) && 
                (playerChr._currentState.StateType != CharacterStateType.eKnockBack) &&
                (playerChr._currentState.StateType != CharacterStateType.eMoveBack) && GameOptionsUI.Instance.joystickOption == false)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit_info;
                Physics.Raycast(ray, out hit_info);

                // Same hit test as MovePlayerCharacter: nothing is done for a miss or a click on a
                // character.
                if (hit_info.point != Vector3.zero && hit_info.collider.GetComponent<Character>() == null)
                {
                    PlayerManager.Instance.GetPlayCharacter().MoveToPoint(hit_info.point);
                    PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eMove);
                    PlayerManager.Instance.GetPlayCharacter()._target = null;
					if (_moveTargetEffect) // 대상의 목표방향에 의해 이동 변경(move target effect)
					{
                        _moveTargetEffect.SetActive(true);
                        _moveTargetEffect.transform.position = hit_info.point;
                    }
                }
            }
        }

        if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
        {
            // Nothing follows until a battle camera exists.
            if (_mainCameraObj == null)
            {
                return;
            }

            if (_state != QuestState.kBossAppear)
            {
				if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
				{
	                // Position is rotation times (0, -0.5, zoom) plus the player position, then
	                // one unit up. After the end, the normal zoom is used, so the slow-motion -5
	                // zoom also applies here.
	                Quaternion lookDirection = Quaternion.Euler(_cTopCameraY, _cTopCameraX, 0);
	                Vector3 destination = lookDirection * new Vector3(0, -0.5f, _cTopCameraZoom) + PlayerManager.Instance.GetPlayCharacter().transform.localPosition;

                    if (_state == QuestState.kEnd)
                    {
                        destination = lookDirection * new Vector3(0, -0.5f, _cameraZoom) + PlayerManager.Instance.GetPlayCharacter().transform.localPosition;
                    }

	                destination.y++;
	                _mainCameraObj.transform.rotation = lookDirection;
	                _mainCameraObj.transform.position = destination;
				}
				else
				{
	                // With the defaults (pitch 20, yaw 0, zoom -15) the offset works out to about
	                // 4.7 up and 14.3 behind, and the y++ lifts the camera to roughly 5.7 above
	                // the player.
	                Quaternion lookDirection = Quaternion.Euler(_cameraY, _cameraX, 0);
	                Vector3 destination = lookDirection * new Vector3(0, -0.5f, _cameraZoom) + PlayerManager.Instance.GetPlayCharacter().transform.localPosition;
	                destination.y++;
	                _mainCameraObj.transform.rotation = lookDirection;
	                _mainCameraObj.transform.position = destination;
				}
            }
        }
            
    }

    /// <summary>
    /// Reveals every waiting kHide monster in the caller's group. The index advances only when
    /// nothing is removed, so no entry is skipped when the list shrinks.
    /// </summary>
    private void HideMonsterAppear(MonsterCharacter callMonster)
    {
        int i = 0;
        while (i < _appearMonsterList.Count)
        {
            if (_appearMonsterList[i].AppearType == AppearTypeEnum.kHide && _appearMonsterList[i]._groupID == callMonster._groupID)
            {
                StartCoroutine(ShowHideAppearTypeMonster(_appearMonsterList[i]));

                if (_appearMonsterList.Contains(_appearMonsterList[i]))
                {
                    _appearMonsterList.Remove(_appearMonsterList[i]);
                }
            }
            else
            {
                ++i;
            }
        }
    }


    /// <summary>
    /// Reveals one monster and drops it from the waiting list.
    /// </summary>
    private void HideMonsterGroupAppear(MonsterCharacter callMonster)
    {
        StartCoroutine(ShowHideAppearTypeMonster(callMonster));

        if (_appearMonsterList.Contains(callMonster))
        {
            _appearMonsterList.Remove(callMonster);
        }
    }

    /// <summary>
    /// Reveals every waiting monster whose group id appears in the caller's AppearNote. For
    /// example, a note of {3, 5} releases groups 3 and 5. The inner break and index handling make
    /// sure each entry is checked once after removals.
    /// </summary>
    public void OtherMonsterGroupCall(MonsterCharacter callMonster)
    {
        int j = 0;
        while (j < _appearMonsterList.Count)
        {
            bool called = false;
            for (int i = 0; i < callMonster.AppearNote.Length; ++i)
            {
                if (_appearMonsterList[j]._groupID == callMonster.AppearNote[i])
                {
                    StartCoroutine(ShowHideAppearTypeMonster(_appearMonsterList[j]));

                    if (_appearMonsterList.Contains(_appearMonsterList[j]))
                    {
                        _appearMonsterList.Remove(_appearMonsterList[j]);
                    }
                    called = true;
                    break;
                }
            }
            if (!called)
            {
                ++j;
            }
        }
    }

    /// <summary>
    /// AppearDelay is in hundredths of a second (150 gives 1.5 scaled seconds). The reveal then
    /// waits for any boss intro to finish and gives up if the boss is already dead or the monster
    /// was destroyed. Otherwise it registers the monster and makes it visible.
    /// </summary>
    private IEnumerator ShowHideAppearTypeMonster(MonsterCharacter mon)
    {
        if (mon != null && mon.gameObject != null && mon.Data != null && CharacterManager.Instance != null)
        {
            yield return new WaitForSeconds(mon.AppearDelay / 100.0f);

            while (_isBossAppearPlaing)
            {
                yield return new WaitForSeconds(0.01f);
            }

            if (_boss != null && _boss.IsDead)
            {
                yield break;
            }

            // Unity's overloaded equality treats a destroyed object as null, so a monster removed
            // during the wait is skipped.
            if (mon == null || mon.gameObject == null)
            {
                yield break;
            }

            // Hidden monsters join CharacterManager only now, so step-clear checks cannot count
            // them earlier.
            CharacterManager.Instance.AddCharacter(mon);
            mon.SetDefaultState(CharacterStateType.eShow);
            mon.ChangeState(CharacterStateType.eShow);
            mon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Outside adventure and challenge battles it returns early unless a scenario tutorial is
    /// playing. Then it runs the appearance rules for waiting monsters and checks whether the party
    /// has come within 15 units of the boss.
    /// </summary>
    private void FixedUpdate()
    {
        //챌린지 어드벤처 시작시 튜토리얼 진행중이 있을시 챌린지 어드벤처 등장 몬스터 숨김예외
        if (!BattleManager.Instance || (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kAdvQuest && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kChallengeTower))
        {
            if (ScenarioTutorialManager.Instance && !ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
            {
                return;
            }
        }

        if(PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() && _appearMonsterList.Count > 0)
        {
            int i = 0;
            while (i < _appearMonsterList.Count)
            {
                // Released when the player or the friend hero is within the monster's
                // SightDistance.
                if (_appearMonsterList[i].AppearType == AppearTypeEnum.kSightDistance)
                {
                    if ((_appearMonsterList[i].Data.SightDistance >= Vector3.Distance(PlayerManager.Instance.GetPlayCharacter().gameObject.transform.position, _appearMonsterList[i].transform.position)) ||
                        (PlayerManager.Instance.FriendHero && _appearMonsterList[i].Data.SightDistance >= Vector3.Distance(PlayerManager.Instance.FriendHero.gameObject.transform.position, _appearMonsterList[i].transform.position)))
                    {
                        StartCoroutine(ShowHideAppearTypeMonster(_appearMonsterList[i]));

                        if (_appearMonsterList.Contains(_appearMonsterList[i]))
                        {
                            _appearMonsterList.Remove(_appearMonsterList[i]);
                        }
                    }
                    else
                    {
                        ++i;
                    }
                }
                else if (_appearMonsterList[i].AppearType == AppearTypeEnum.kHideMonsterCall)
                {
                    if ((_appearMonsterList[i].Data.SightDistance >= Vector3.Distance(PlayerManager.Instance.GetPlayCharacter().gameObject.transform.position, _appearMonsterList[i].transform.position)) || 
                        (PlayerManager.Instance.FriendHero && _appearMonsterList[i].Data.SightDistance >= Vector3.Distance(PlayerManager.Instance.FriendHero.gameObject.transform.position, _appearMonsterList[i].transform.position)) ||
						_appearMonsterList[i].IsDead)
                    {
                        MonsterCharacter mon = _appearMonsterList[i];
                        HideMonsterAppear(_appearMonsterList[i]);
                        _appearMonsterList.Remove(mon);
                   }
                    else
                    {
                        ++i;
                    }
                }
				else if (_appearMonsterList[i].AppearType == AppearTypeEnum.kOtherGroupStepAllDead)
				{
					if (_appearMonsterList[i].AppearNote.Length > 0)
					{
	                    if (CharacterManager.Instance && CharacterManager.Instance.CheckLiveMonsterGroup(_appearMonsterList[i].AppearNote[0]))
	                    {
	                        HideMonsterGroupAppear(_appearMonsterList[i]);
	                    }
	                    else
	                    {
	                        ++i;
	                    }
					}
					else
					{
						++i;
					}
				}
                else
                {
                    ++i;
                }
            }
        }

        // The intro fires once, while playing, with no scenario tutorial running and the boss
        // active, when the player or an active friend hero comes within 15 units of the boss.
        if(!_isBossAppearPlay && _boss != null && _state == QuestState.kPlaying && PlayerManager.Instance.GetPlayCharacter() != null 
			&& ScenarioTutorialManager.Instance && !ScenarioTutorialManager.Instance._isScenarioTutorialPlay && _boss.gameObject.activeInHierarchy)
		{
            if(_boss.gameObject.activeSelf && (Vector3.Distance(PlayerManager.Instance.GetPlayCharacter().transform.localPosition, _boss.gameObject.transform.localPosition) < 15.0f))
			{
                _isBossAppearPlay = true;
                SetQuestState(QuestState.kBossAppear);
            }
            else if (PlayerManager.Instance.FriendHero && PlayerManager.Instance.FriendHero.gameObject.activeSelf && (Vector3.Distance(PlayerManager.Instance.FriendHero.gameObject.transform.localPosition, _boss.gameObject.transform.localPosition) < 15.0f))

			{
				_isBossAppearPlay = true;
                SetQuestState(QuestState.kBossAppear);
            }
        }
    }

    /// <summary>
    /// When no monster with this table id and group is left alive, it reveals waiting
    /// kOtherMonsterStepAllDead monsters whose AppearNote[0] names that table id and which share
    /// the group.
    /// </summary>
    public void CheckAppearMonsterWithOtherMonsterStepAllDead(MonsterCharacter otherMonster) 
    {
		if (_appearMonsterList.Count == 0)
		{
			return;
		}

        if (CharacterManager.Instance.CheckLiveMonster(otherMonster._monsterTableID, otherMonster._groupID) == false)
        {
            int i = 0;
            while (i < _appearMonsterList.Count)
            {
                if (_appearMonsterList[i].AppearType == AppearTypeEnum.kOtherMonsterStepAllDead && _appearMonsterList[i].AppearNote[0] == otherMonster._monsterTableID && _appearMonsterList[i]._groupID == otherMonster._groupID)
                {
                    StartCoroutine(ShowHideAppearTypeMonster(_appearMonsterList[i]));

                    if (_appearMonsterList.Contains(_appearMonsterList[i]))
                    {
                        _appearMonsterList.Remove(_appearMonsterList[i]);
                    }
                }
                else
                {
                    ++i;
                }
            }
        }
    }

    #region 킬몹 갯수 계산
    /// <summary>
    /// The boss counter stops at the boss total. The per-id count always grows: the first kill of
    /// an id stores 1 and the second stores 2.
    /// </summary>
    public void KillBoss(int monsterTableID)
    {
        if (_killBoss < _totalBossCount)
        {
            _killBoss += 1;
        }

        int n = 0;
        if (_killMonsterDic.TryGetValue(monsterTableID, out n) == true)
        {
            n += 1;
            _killMonsterDic[monsterTableID] = n;
        }
        else
        {
            _killMonsterDic.Add(monsterTableID, 1);
        }
    }

    /// <summary>
    /// Same as KillBoss, but capped at the normal-monster total.
    /// </summary>
    public void KillMonster(int monsterTableID)
	{
		if (_killMonster < _totalMonsterCount)
		{
            _killMonster += 1;
        }

        int n = 0;
        if (_killMonsterDic.TryGetValue(monsterTableID, out n) == true)
        {
            n += 1;
            _killMonsterDic[monsterTableID] = n;
        }
        else
        {
            _killMonsterDic.Add(monsterTableID, 1);
        }
    }
    #endregion
    #endregion


	/// <summary>
	/// 현재 스테이지의 이름을 알려줌.
	/// </summary>
    public string GetQuestName()
	{
		// Returns an empty string when no stage is loaded.
		if (_curQuestTableData == null) return string.Empty;
		return _curQuestTableData.StageName;
	}

    public void SetPause(bool pause)
    {
        _isPause = pause;
    }

    /// <summary>
    /// Restarts the wait by name so only one copy runs.
    /// </summary>
    public void StartAdvQuestUI()
    {
        StopCoroutine("ShowAdvQuestUIWaitCamera");
        StartCoroutine("ShowAdvQuestUIWaitCamera");
    }

    /// <summary>
    /// Polls every 0.1 s until the camera clip ends. It then shows the quest panel with its start
    /// animation and starts the tutorial if one is pending and not yet playing.
    /// </summary>
    private IEnumerator ShowAdvQuestUIWaitCamera()
    {
        while (Instance.IsPlayCameraAni())
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (AdvQuestUI.Instance)
        {
            AdvQuestUI.Instance.ShowQuestUIPanel();
			AdvQuestUI.Instance.PlayStartAni();
        }

        if (TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial() && TutorialUI.Instance.IsPlaying == false)
        {
            TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kAdvQuest, gameObject);
        }
    }

	public Character GetBoss()
	{
		return _boss;
	}

    /// <summary>
    /// Clean-up result. It shows the connect indicator, waits one second and sends a success packet
    /// with the start type as clean_up, without kill totals.
    /// </summary>
    private IEnumerator SendCleanUpClear()
    {
        ConnectUI.Instance.Show();
        yield return new WaitForSeconds(1.0f);

        CPacket packet = new CPacket();

        _state = QuestState.kEnd;

        C2S_AdvClear advClear = new C2S_AdvClear();
        advClear.is_clear = true;
        advClear.clean_up = (int)QuestStagePanel.Instance._startType;

        advClear.auth_key = QuestStagePanel.Instance.advStart.auth_key;
        if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) == false)
        {
            advClear.guild_id = UserInfo.Instance.UserInfoData.guild_id;
        }
        packet.AddBsonPacket(advClear, PacketType.Adv_Clear);

        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }
}
