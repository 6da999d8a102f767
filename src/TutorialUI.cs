/*
 * Runs a table-driven tutorial as a singleton overlay. SetTutorialTable turns the login bitmask
 * into _scenarioStep, which holds one pending step ID per scenario. When a screen calls Play(ui,
 * obj), CheckTutorial picks a pending step whose start UI matches. Play(bool) then starts the
 * coroutine for that step's ShapeType: dialogue, button pointer, move marker or monster marker.
 * Clicks go through ClickDialogue or ClickButton to NextTutorial, which either moves to
 * NextTutorialID or reports the finished scenario with Send_C2S_TutorialUI. The server reply in
 * Recv_S2C_TutorialUI replays Play for the saved UI. SetTutorialTable must run before Play,
 * because CheckTutorial and NextTutorial index _scenarioStep.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Also keeps a pause flag, a list of hidden UI objects and a cloned copy of the target button, all
/// of which must be undone through BattlePause(false) and RecoveryObject.
/// </summary>
public class TutorialUI : MonoBehaviour
{
    /// <summary>
    /// Sentinel for _state and _saveState meaning no scenario number is pending. CheckTutorial also
    /// treats a slot holding this value as cleared.
    /// </summary>
    private const int kUnknownScenario = -1;
    /// <summary>
    /// Set by the first instance in Awake and cleared by Skip. Other code reaches the tutorial only
    /// through it.
    /// </summary>
    public static TutorialUI Instance;

    //관련 UI
    public GameObject _uiObj;
    /// <summary>
    /// Index is scenario number minus one; each slot holds the next TutorialTableData ID to play
    /// for that scenario, and 0 means nothing is left to play. NextTutorial writes NextTutorialID
    /// or 0 into slot Scenario - 1.
    /// </summary>
    public int[] _scenarioStep;         //300101, 300101, ...
    /// <summary>
    /// Row of the step being played. CheckTutorial replaces it with a newly chosen row, and
    /// NextTutorial replaces it with the row named by NextTutorialID.
    /// </summary>
    public TutorialTableData _activeTutorialData = null;
    /// <summary>
    /// Receives the outgoing row whenever CheckTutorial switches to a different step.
    /// </summary>
    TutorialTableData _beforeTutorialData = null;
    /// <summary>
    /// Set by Play(ui, obj). While it is kUnknown, Play(bool) returns at once.
    /// </summary>
    StartUIEnum _activeUI = StartUIEnum.kUnknown;
    /// <summary>
    /// Root searched first for the target button and for DisableUI children.
    /// </summary>
    GameObject _activeUIObj = null;

    // 시나리오의 마지막 퀘스트 까지 재생한 상태
    public bool _isCheckTutorialPlay;

    //플레이화면 가리는현상
    public UISprite _backSprite;


    /// <summary>
    /// True between BattlePause(true) and the matching BattlePause(false).
    /// </summary>
    public bool IsPause { get { return _pauseState; } }
    /// <summary>
    /// Scenario number sent to the server, or -1.
    /// </summary>
    public int State { get { return _state; } }

    /// <summary>
    /// True when the current step is tied to the adventure quest the QuestManager is on.
    /// </summary>
    public bool IsTutorialAdv { get { return _isTutorialAdv; } }
    /// <summary>
    /// Action event of the button step now pointed at; reset to kNone after ClickButton.
    /// </summary>
    public TutorialActionEventEnum ActionEvent { get { return _curActionEvent; } }
    /// <summary>
    /// True from the start of a step until NextTutorial or NextScenarioGrop.
    /// </summary>
    public bool IsPlaying { get { return _isPlaying; } }

    /// <summary>
    /// Shown and hidden together with _dialogueRoot by DisplayDialogue.
    /// </summary>
    public UISprite _spriteBgDialog;

    /// <summary>
    /// Filled through AddTutorialObject. MovePointer and TouchObject look up an entry whose
    /// _monsterTableID equals the step's TargetID.
    /// </summary>
    private List<TutorialObject> _tutorialObjs = new List<TutorialObject>();    //몬스터, 퀘스트, NPC등의 오브젝트
    private bool _bFirstPlay = true;
    /// <summary>
    /// Lets BattlePause(false) set characters back to idle only when this class paused them.
    /// </summary>
    private bool _pauseState = false;			//시나리오 진행중 UI에 의해서 멈추는 상태

    /// <summary>
    /// Play copies the step's Scenario here when the overlay is first shown for a run. NextTutorial
    /// and Hide reset it to -1, after Send_C2S_TutorialUI has copied it to _saveState.
    /// </summary>
    private int _state = kUnknownScenario;			//서버에 요청보낸 시나리오 상태	// -1 정리요청 , 0이상 정리후 보낸 상태
    /// <summary>
    /// Camera named "UI Camera1", found once in Awake. ButtonPointer uses it to turn screen points
    /// back into positions when a step names a RootCamera.
    /// </summary>
    private Camera _worldCam = null;
    /// <summary>
    /// Camera that renders the current target. It is reassigned by ButtonPointer, MovePointer and
    /// TouchObject before each conversion.
    /// </summary>
    private Camera _guiCam = null;
    /// <summary>
    /// Fallback search root for a button that is not under the active UI; filled from
    /// TopInfoUI.Instance on first need.
    /// </summary>
    public Transform _topInfoUI;
    /// <summary>
    /// Moved to the copied collider centre so the arrow sits on the button's hit area.
    /// </summary>
    public Transform _buttonArrow;
    /// <summary>
    /// Objects hidden by the step's DisableUI list. RecoveryObject reactivates or forgets them
    /// according to HoldDisableUI.
    /// </summary>
    private List<GameObject> _disableObj = new List<GameObject>();  //간섭을 일으키는 UI들
    /// <summary>
    /// Copy of _state taken when the packet is sent. Recv_S2C_TutorialUI rebuilds _state from it
    /// after NextTutorial has reset _state to -1.
    /// </summary>
    private int _saveState = kUnknownScenario;			//정리 요청후 클라이언트가 보낸 시나리오 계속 진행에 대한 상태체크
    /// <summary>
    /// Cleared by Send_C2S_TutorialUI and set by Recv_S2C_TutorialUI; WaitUntilRecvData polls it.
    /// </summary>
    private bool _isUpdate = false;
    /// <summary>
    /// Parent for _layerObject.
    /// </summary>
    public GameObject _layerObjectRoot;
    /// <summary>
    /// Copy of the target button made by ButtonPointer; destroyed by RecoveryObject unless
    /// HoldDisableUI is 1.
    /// </summary>
    private GameObject _layerObject;

    /// <summary>
    /// Last decoded server reply. WaitUntilRecvData checks it before advancing a kNoAction step.
    /// </summary>
    private S2C_Tutorial _prTutorialUI = null;
    /// <summary>
    /// Recomputed at each Play(bool) pass that reaches the adventure check.
    /// </summary>
    private bool _isTutorialAdv = false;

    //시나리오 진행
    //대화창
    public GameObject _dialogueRoot;
    public UISprite _npcImage_Left;
    public UILabel _npcNameLabel_Left;
    public UISprite _npcImage_Right;
    public UILabel _npcNameLabel_Right;
    public UISprite _nextSprite;
    public UILabel _npcTextLabel_Left;
    public UILabel _npcTextLabel_Right;
    /// <summary>
    /// Index of the next dialogue line to show. It is 1 after the opening line has been shown.
    /// </summary>
    private int _dialogueIdx;

    /// <summary>
    /// Row being shown; set to null when the dialogue closes.
    /// </summary>
    private DialogueTableData _dialogueData = null;
    /// <summary>
    /// While true, a dialogue click only finishes the typewriter and does not advance.
    /// </summary>
    private bool _preventDialogueClick = false;
    /// <summary>
    /// DisplayDialogue waits in half-second steps for as long as this is non-null.
    /// </summary>
    private TypewriterEffect _typeWriter;

    //최초진행 ButtonPanel
    public GameObject ButtonPanel;

    //버튼 가리키기

    public GameObject _buttonRoot;
    /// <summary>
    /// Resized to the target's BoxCollider so the overlay's hit area matches the real button.
    /// </summary>
    public BoxCollider _buttonCollider;
    public UIButtonMessage _buttonMsg;
    /// <summary>
    /// Click targets captured by ButtonPointer. ClickButton uses the UIButton first, then the
    /// UIToggle, then the UIButtonMessage array.
    /// </summary>
    UIButton _targetBtn = null;
    UIButtonMessage[] _targetBtnMsg = null;
    UIToggle _targetToggle = null;
    
    //Quest Monster 찍어주기
    public GameObject _moveRoot;
    public GameObject _MonsterRoot;
    bool _isPlaying = false;

    /// <summary>
    /// Copied from the step when the button pointer starts and reset to kNone at the end of
    /// ClickButton.
    /// </summary>
    private TutorialActionEventEnum _curActionEvent = TutorialActionEventEnum.kNone;

    /// <summary>
    /// Scenario number recorded when an adventure-type button is clicked; read through
    /// GetSaveAdvStep.
    /// </summary>
    private int _saveAdvStep = 0;

    /// <summary>
    /// Read from the global table row "TutorialEndScenario". It serves as an index into
    /// _scenarioStep and as the highest bit set by Tutorial_Skip.
    /// </summary>
    public int _lastScenarioStep;
    /// <summary>
    /// Set by ClickButton for kAdvanture steps and cleared when the next button pointer starts.
    /// </summary>
    public bool _isAdvQuestPlay = false;
    /// <summary>
    /// Set by ClickButton for kAdvantureFailSet steps and cleared in the same way.
    /// </summary>
    public bool _isAdvFailPlay = false;

    /// <summary>
    /// Keeps one instance. The statements after the if still run for a duplicate, because Destroy
    /// takes effect later in the frame.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        _isUpdate = false;

        // Takes the first camera with this exact name. If none exists, _worldCam stays null.
        foreach (Camera cameraObj in Camera.allCameras)
        {
            if (cameraObj != null)
            {
                if (cameraObj.name == "UI Camera1")
                {
                    _worldCam = cameraObj;
                    break;
                }
            }
        }
        // The Note column of that global row holds the last scenario index.
        _lastScenarioStep = Table<GlobalTableData>.GetProperty("TutorialEndScenario").Note;

        // Starts hidden. Hide already needs BattleManager.Instance and CharacterManager.Instance
        // to exist at this point.
        Hide();
        // Recv_S2C_TutorialUI becomes the handler for every Tutorial packet.
        PacketManager.Instance.AddPacket(PacketType.Tutorial, Recv_S2C_TutorialUI);
    }

    /// <summary>
    /// Awake leaves the object inactive, so Start runs only when Show activates it for the first
    /// time.
    /// </summary>
    void Start()
    {
        _uiObj.SetActive(true);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets the pending scenario number and releases any pause before deactivating the overlay.
    /// </summary>
    public void Hide()
    {
        _state = kUnknownScenario;

        BattlePause(false);

        gameObject.SetActive(false);

        // In any battle, characters are set back to idle even if this class never paused them. A
        // town battle is also forced back to kPlaying.
        if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kBattleTypeNone)
        {
            CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eIdle);

            // 태극 재생 중이면 Update를 정지하기 위한 상태 셋팅
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
            {
                TownBattleManager.Instance.State = TownBattleState.kPlaying;
            }
        }
    }

    /// <summary>
    /// Builds _scenarioStep with one slot per tutorial table row. Bit idx of the login mask decides
    /// slot idx - 1: a clear bit puts the scenario's first step ID there, and a set bit puts 0
    /// there. For example, with bit 3 clear, slot 2 gets 2 * 100 + 300001 = 300201. The last slot
    /// is never written and keeps the default 0.
    /// </summary>
    public void SetTutorialTable()
    {
        long isCheck = 0;     //0이면 새로 진행
        long tutorial = ClientSocket.Instance._loginResult.tutorial;
        int cnt = 0;

        TutorialTableData tutoData = Table<TutorialTableData>.DataList[Table<TutorialTableData>.DataList.Length - 1];
        cnt = Table<TutorialTableData>.DataList.Length;

        _scenarioStep = new int[cnt];

        // Reset on every rebuild; Play clears it again.
        _bFirstPlay = true;
        for (int idx = 0; idx < cnt; idx++)        // List 갯수만큼 돌린다.
        {
            // Shift binds tighter than &, so this reads bit idx of the mask.
            isCheck = tutorial >> idx & 1;      //비트확인 이미 진행 한 것
            if (isCheck == 0)                   ////진행이 필요한 것
            {
                if (idx > 0)        //첫퀘스트 아닌 것
                {
                    // Slot k gets 300001 + k * 100, the first step ID of scenario k + 1.
                    _scenarioStep[idx - 1] = (idx - 1) * 100 + 300001;

                    TutorialTableData tutorial_data = Table<TutorialTableData>.GetProperty(_scenarioStep[idx - 1]);
                    if (tutorial_data != null)
                    {
                        // A SkipGroup scenario is dropped once the player's level reaches its
                        // start level. From the second slot on, this happens only when the slot
                        // before it is already 0.
                        if (tutorial_data.SkipGroup)
                        {
                            if (UserInfo.Instance.UserInfoData.accountInfo.level >= tutorial_data.StartConditionLevel)
                            {
                                if (idx >= 2)
                                {
                                    if (_scenarioStep[idx - 2] == 0)
                                    {
                                        _scenarioStep[idx - 1] = 0;
                                    }
                                }
                                else
                                {
                                    _scenarioStep[idx - 1] = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A step ID with no table row is treated as done.
                        _scenarioStep[idx - 1] = 0;
                    }
                }
                else
                {
                    // Slot 0 briefly gets 299901 here. The idx = 1 pass always overwrites it.
                    _scenarioStep[idx] = (idx - 1) * 100 + 300001;
                }
            }
            else                //진행이 필요 없는 것
            {
                if (idx > 0)        //튜토리얼 끝
                {
                    _scenarioStep[idx - 1] = 0;
                }
                else
                {
                    _scenarioStep[idx] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Entry point for screens as they open. It is ignored while the scenario tutorial manager is
    /// playing, and it needs both a known UI and an object before it does anything.
    /// </summary>
    public void Play(StartUIEnum ui, GameObject obj)
    {
        // 시나리오 튜토리얼(출석체크, 시나리오 스틸 팝업) 중에는 다른 튜토리얼을 처리하지 않는다.
        if (ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
        {
            return;
        }

        // Saved even when the call is rejected, so a later server reply replays the most recent
        // request.
        _saveUI = ui;
        _saveObj = obj;
        if (ui != StartUIEnum.kUnknown && obj != null)
        {
            // The UI that was active becomes the previous one, for steps flagged BackPrevStep. The
            // previous object is kept when no object was active.
            _prevMsgUI = _activeUI;
            if (_activeUIObj != null)
            {
                _prevMsgObj = _activeUIObj;
            }
            _activeUI = ui;
            _activeUIObj = obj;

            Play(false);
        }
    }
    /// <summary>
    /// UI and object that were active before the current ones. They are restored when a step has
    /// BackPrevStep set.
    /// </summary>
    StartUIEnum _prevMsgUI = StartUIEnum.kUnknown;
    GameObject _prevMsgObj = null;
    /// <summary>
    /// Last UI and object handed to Play, or the ones active when progress was last sent.
    /// Recv_S2C_TutorialUI replays Play with them.
    /// </summary>
    StartUIEnum _saveUI = StartUIEnum.kUnknown;
    GameObject _saveObj = null;

    /// <summary>
    /// Reruns step selection for the current UI without changing that UI.
    /// </summary>
    private void PlayOk()
    {
        Play(false);
    }
    /// <summary>
    /// 스킵
    /// </summary>
    void Skip()
    {
        Instance = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// 처음 시작 하는  것은 false로, 다음을 진행 하는 것은 true로, ui에서 특정 부분 열 때 호출
    /// </summary>
    /// <param name="isNext"></param>
    public void Play(bool isNext)
    {
        // Both a fresh start and a continuation need a known screen to search.
        if (_activeUI == StartUIEnum.kUnknown)
        {
            // 아무 UI도 없는 곳에서 시나리오 튜로리얼 재생!?
            return;
        }

        bool checkFlag = false;

        // A continuation keeps the row NextTutorial already loaded. Only a fresh start searches
        // the slots.
        if (isNext == false)
        {
            checkFlag = CheckTutorial();
        }

        if (isNext == true || checkFlag == true)
        {
            // The first time step 300101 is reached, the player is asked to play the tutorial or to
            // skip it (OnPlayTutorialCheck); its OK plays on through Tutorial_Start.
            if (_activeTutorialData != null && _activeTutorialData.ID == 300101 && _isCheckTutorialPlay == false)
            {
                // Sets this Main flag to false before the question is shown.
                Main.Instance._isTutorialSecondBoxShow = false;

                OnPlayTutorialCheck();
                return;
            }

            if (_bFirstPlay == true)
            {
                _bFirstPlay = false;
            }

            // 새로운 UI를 열었을 때, 해당 UI에 맞는 시나리오가 있는지 확인해서
            // 재생목록에 해당 UI 시작 재생목록을 추가
            // 그리고, 현재 UI와 같은 시작조건 목록을 찾는다.
            if (_activeTutorialData.StartConditionUI == _activeUI)
            {
                //박스가 보여지는 현상 처리
                if (AchievementUI.Instance != null)
                {
                    if ((AchievementUI.Instance.gameObject.activeInHierarchy))
                    {
                        // An open achievement window is closed before the step is shown.
                        AchievementUI.Instance.Hide();
                    }
                }
                // A nonzero RequestMessageID shows its message row, if that row exists.
                // NextTutorial and NextScenarioGrop hide it again.
                if (_activeTutorialData.RequestMessageID != 0)
                {
                    RequestMessageTableData requestMessageData =  Table<RequestMessageTableData>.GetProperty(_activeTutorialData.RequestMessageID);
                    if (requestMessageData != null)
                    {
                        RequestMessageUI.Instance.Show(requestMessageData);
                    }
                }

                // 일단, 튜토리얼을 시작할 수 있는 레벨인지 확인해본다.
                if (_activeTutorialData.StartConditionLevel > 0)
                {
                    // A player below the step's level gets no overlay. Their slot is left as it
                    // was, so the step can come back later.
                    if (UserInfo.Instance.UserInfoData.accountInfo.level < _activeTutorialData.StartConditionLevel)
                    {
                        Hide();
                        return;
                    }
                }

                _isPlaying = true;

                _isTutorialAdv = false;
                // Both adventure fields must be positive for the check to apply. The step then
                // plays only when the QuestManager's current quest and step equal them exactly.
                if (0 < _activeTutorialData.AdventureID && 0 < _activeTutorialData.AdventureStep && QuestManager.Instance != null)
                {
                    if (_activeTutorialData.AdventureID != QuestManager.Instance._currentQuestIdx || _activeTutorialData.AdventureStep != QuestManager.Instance.GetCurrentStep())
                    {
                        // 모험 ID와 모험 스텝이 일치하지 않아서 종료 
                        _isPlaying = false;

                        Hide();
                        return;
                    }
                    _isTutorialAdv = true;
                }

                // On the first step of a run, every sub-panel starts hidden and the scenario
                // number is recorded. Later steps keep _state as it is.
                if (gameObject.activeSelf == false)
                {
                    Show();
                    _dialogueRoot.SetActive(false);
                    ButtonPanel.SetActive(false);
                    _buttonRoot.SetActive(false);
                    _moveRoot.SetActive(false);
                    _MonsterRoot.SetActive(false);
                    _state = _activeTutorialData.Scenario;
                }

                // Uses the new row's HoldDisableUI to decide what becomes of the previous step's
                // hidden objects and button copy.
                RecoveryObject();

                //화면가리는 현상 제거
                if (_backSprite != null)
                {
                    if (_activeTutorialData.BlindPanel)
                    {
                        _backSprite.enabled = true;
                    }
                    else
                    {
                        _backSprite.enabled = false;
                    }
                }

                // Puts all characters into the wait state while a step is shown in battle.
                if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kBattleTypeNone)
                {
                    CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);
                }

                //시나리오가 대화 부분일 경우
                if (_activeTutorialData.ShapeType == ShapeEnum.kDialogue)
                {
                    // 대화를 시작받았을 때는 무조건 0번째부터 플레이
                    // (대화 중간에 특정 스텝부터 시작을 사용하지 않음)
                    StopCoroutine("DisplayDialogue");
                    // Coroutines are started by name so that the matching StopCoroutine(string)
                    // call can cancel a run still in progress.
                    StartCoroutine("DisplayDialogue", _activeTutorialData.DialogueID);
                }
                //시나리오가 버튼 부분일 경우
                else if (_activeTutorialData.ShapeType == ShapeEnum.kButton)
                {
                    StopCoroutine("ButtonPointer");
                    StartCoroutine("ButtonPointer");
                }
                else if (_activeTutorialData.ShapeType == ShapeEnum.kMove)
                {
                    StopCoroutine("MovePointer");
                    StartCoroutine("MovePointer");
                }
                else if (_activeTutorialData.ShapeType == ShapeEnum.kMonster)
                {
                    StopCoroutine("AttackMonster");
                    StartCoroutine("AttackMonster");
                }
                else if (_activeTutorialData.ShapeType == ShapeEnum.kGroupMonster)
                {
                    StopCoroutine("SlayGroupMonster");
                    StartCoroutine("SlayGroupMonster");
                }

                // DisableUI holds names separated by commas, used exactly as written. Each is
                // searched under the active UI first, then in the whole scene; found objects are
                // hidden and remembered.
                if (string.IsNullOrEmpty(_activeTutorialData.DisableUI) == false && _activeUIObj != null)
                {
                    string[] prevDisableUI = _activeTutorialData.DisableUI.Split(',');
                    foreach (string obj in prevDisableUI)
                    {
                        GameObject disableUI = SystemUtil.FindChild(_activeUIObj.transform, obj);
                        if (disableUI == null)
                        {
                            disableUI = GameObject.Find(obj);
                        }

                        if (disableUI != null)
                        {
                            disableUI.SetActive(false);
                            _disableObj.Add(disableUI);
                        }
                    }
                }

                // A kNoAction step shows nothing and goes straight on to its next step.
                if (_activeTutorialData.ShapeType == ShapeEnum.kNoAction)
                {
                    NextTutorial();
                }
            }
            else
            {
                // 아니라면 나중에 다시...
                Hide();
            }
        }
        else
        {
            // 아니라면 나중에 다시...
            Hide();
        }
    }
    /// <summary>
    /// Scans slots in index order and takes the first pending step that starts on the active UI. It
    /// returns true without changing anything when the active row is already that slot's step for
    /// this UI. When a different step is chosen, the outgoing row moves to _beforeTutorialData.
    /// Returns false when the table or the slots are missing, or when nothing matches.
    /// </summary>
    private bool CheckTutorial()
    {
        if (Table<TutorialTableData>.TableList != null && _scenarioStep != null)
        {
            for (int index = 0; index < _scenarioStep.Length; index++)
            {
                if (_scenarioStep[index] != 0)
                {
                    if (_scenarioStep[index] == kUnknownScenario)
                    {
                        // A slot holding -1 is cleared to 0 and goes through the remaining checks
                        // with 0.
                        _scenarioStep[index] = 0;
                    }

                    if (_activeTutorialData != null && _activeTutorialData.ID == _scenarioStep[index] && _activeTutorialData.StartConditionUI == _activeUI)
                    {
                        return true;
                    }


                    TutorialTableData data = Table<TutorialTableData>.GetProperty(_scenarioStep[index]);

                    if (data != null)
                    {
                        //시나리오 처음 시작
                        if (data.StartConditionUI != _activeUI)
                        {
                            continue;
                        }

                        //시나리오 처음 시작
                        if (IsStartScenarioTutorial(_scenarioStep[index]) == true)
                        {
                            //레벨 체크
                            if (data.StartConditionLevel > UserInfo.Instance.UserInfoData.accountInfo.level)
                            {
                                continue;
                            }

                            //다음 시나리오일 경우
                            if (_activeUI != StartUIEnum.kUnknown && index > _lastScenarioStep && data.StartConditionUI != _activeUI)
                            {
                                continue;
                            }
                        }

                        if (_activeTutorialData != null)
                        {
                            // If the outgoing step has BackPrevStep set, the active UI goes back
                            // to the previous one before the new row takes over.
                            if (_activeTutorialData.BackPrevStep == true)
                            {
                                _saveUI = _prevMsgUI;
                                _saveObj = _prevMsgObj;
                                _activeUI = _prevMsgUI;
                                _activeUIObj = _prevMsgObj;
                            }

                            _beforeTutorialData = _activeTutorialData;
                        }

                        _activeTutorialData = data;

                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Strips hundreds until the value is 100 or less, then tests for remainder 1. For example,
    /// 300201 falls to 1 and gives true, 300205 falls to 5 and gives false, and 300200 stops at 100
    /// and gives false.
    /// </summary>
    public bool IsStartScenarioTutorial(int ID)
    {
        int id = ID;
        while (id > 100)
        {
            id -= 100;
        }
        int number = id;
        if (number % 100 == 1)
        {
            return true;
        }

        return false;
    }

    //대사 출력
    public System.Collections.IEnumerator DisplayDialogue(int dialogueID)
    {
        // Waits one physics step before changing any panel.
        yield return new WaitForFixedUpdate();

        ButtonPanel.SetActive(false);
        // Clicks are held back until the line has been shown.
        _preventDialogueClick = true;
        _nextSprite.enabled = true;

        if (0 < dialogueID)			// 처음 예외 처리
        {
            _dialogueIdx = 0;

            if (_activeTutorialData.GamePause == true)
            {
                BattlePause(true);
            }

            _dialogueData = Table<DialogueTableData>.GetProperty(dialogueID);

            //시나리오가 대화 부분일 경우
            if (_dialogueData != null)
            {
                _npcTextLabel_Left.gameObject.SetActive(false);
                _npcTextLabel_Right.gameObject.SetActive(false);
                // Waits for the connecting indicator to close before showing the dialogue.
                while (ConnectUI.Instance.gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                _dialogueRoot.SetActive(true);
                _spriteBgDialog.enabled = true;

                //Left Setting
                switch (_dialogueData.LeftCondition)
                {
                    // kHide removes a side. kActive shows it in full colour with the name and the
                    // text label. kDeActive shows the portrait greyed to 0.7 and hides the name.
                    case DialogueImageConditionType.kHide:
                        _npcImage_Left.gameObject.SetActive(false);
                        _npcNameLabel_Left.gameObject.SetActive(false);
                        break;
                    case DialogueImageConditionType.kActive:
                        _npcImage_Left.gameObject.SetActive(true);
                        _npcImage_Left.width = _dialogueData.LeftWidth;
                        _npcImage_Left.height = _dialogueData.LeftHeight;
                        _npcNameLabel_Left.gameObject.SetActive(true);
                        _npcNameLabel_Left.text = _dialogueData.Name;
                        _npcImage_Left.spriteName = _dialogueData.LeftImage;
                        _npcImage_Left.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                        _npcTextLabel_Left.gameObject.SetActive(true);
                        break;
                    case DialogueImageConditionType.kDeActive:
                        _npcImage_Left.gameObject.SetActive(true);
                        _npcImage_Left.width = _dialogueData.LeftWidth;
                        _npcImage_Left.height = _dialogueData.LeftHeight;
                        _npcImage_Left.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
                        _npcNameLabel_Left.gameObject.SetActive(false);
                        break;
                }

                //Right Setting
                switch (_dialogueData.RightCondition)
                {
                    case DialogueImageConditionType.kHide:
                        _npcImage_Right.gameObject.SetActive(false);
                        _npcNameLabel_Right.gameObject.SetActive(false);
                        break;
                    case DialogueImageConditionType.kActive:
                        _npcImage_Right.gameObject.SetActive(true);
                        _npcImage_Right.width = _dialogueData.RightWidth;
                        _npcImage_Right.height = _dialogueData.RightHeight;
                        _npcNameLabel_Right.gameObject.SetActive(true);
                        _npcNameLabel_Right.text = _dialogueData.Name;
                        _npcImage_Right.spriteName = _dialogueData.RightImage;
                        _npcImage_Right.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                        _npcTextLabel_Right.gameObject.SetActive(true);
                        break;
                    case DialogueImageConditionType.kDeActive:
                        _npcImage_Right.gameObject.SetActive(true);
                        _npcImage_Right.width = _dialogueData.RightWidth;
                        _npcImage_Right.height = _dialogueData.RightHeight;
                        _npcImage_Right.spriteName = _dialogueData.RightImage;
                        _npcImage_Right.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
                        _npcNameLabel_Right.gameObject.SetActive(false);
                        break;
                }

                if (0 < _dialogueData.Step)
                {
                    // Both labels get the same line; which one shows it depends on the text labels
                    // enabled above. The increment comes after the second read, so both read index
                    // 0.
                    _npcTextLabel_Left.text = _dialogueData.Text[_dialogueIdx];
                    _npcTextLabel_Right.text = _dialogueData.Text[_dialogueIdx++];
                    // Every "$nickname" in the line is replaced by the player's nickname.
                    _npcTextLabel_Left.text = _npcTextLabel_Left.text.Replace("$nickname", UserInfo.Instance.UserInfoData.nickname);
                    _npcTextLabel_Right.text = _npcTextLabel_Right.text.Replace("$nickname", UserInfo.Instance.UserInfoData.nickname);
                    while (_typeWriter != null)
                    {
                        yield return new WaitForSeconds(0.5f);
                    }
                    _preventDialogueClick = false;
                    _nextSprite.enabled = true;
                }
            }
        }
        else
        {
            // Lines continue while the index is between 1 and Step - 1.
            if (_dialogueData != null && 0 < _dialogueIdx && _dialogueIdx < _dialogueData.Step)
            {
                _npcTextLabel_Left.text = _dialogueData.Text[_dialogueIdx];
                _npcTextLabel_Left.text = _npcTextLabel_Left.text.Replace("$nickname", UserInfo.Instance.UserInfoData.nickname);
                _npcTextLabel_Right.text = _dialogueData.Text[_dialogueIdx++];
                _npcTextLabel_Right.text = _npcTextLabel_Right.text.Replace("$nickname", UserInfo.Instance.UserInfoData.nickname);
                while (_typeWriter != null)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                _preventDialogueClick = false;
                _nextSprite.enabled = true;
            }
            else
            {
                // Past the last line, or with no dialogue loaded, the dialogue is reset and hidden
                // before the step advances.
                _dialogueIdx = 0;
                _dialogueData = null;

                _dialogueRoot.SetActive(false);
                _spriteBgDialog.enabled = false;

                //게임 pause 임시 해제
                if (_activeTutorialData.GamePause == true)
                {
                    BattlePause(false);
                }

                NextTutorial();
            }
        }

        yield break;
    }

    /// <summary>
    /// Does nothing while the dialogue is hidden. An allowed click restarts DisplayDialogue with 0
    /// to advance; a blocked click finishes the typewriter.
    /// </summary>
    public void ClickDialogue()
    {
        if (_dialogueRoot.activeSelf)
        {
            if (_preventDialogueClick == false)
            {
                StopCoroutine("DisplayDialogue");
                StartCoroutine("DisplayDialogue", 0);
            }
            else
            {
                if (_typeWriter != null)
                {
                    _typeWriter.Finish();
                }
            }
        }
    }
    //버튼 찾기
    private System.Collections.IEnumerator ButtonPointer()
    {
        _isPlaying = true;

        // The search starts three frames late.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        _isAdvQuestPlay = false;
        _isAdvFailPlay = false;

        ButtonPanel.SetActive(true);

        if (_activeUIObj != null && _activeUI != StartUIEnum.kUnknown)
        {
            _curActionEvent = _activeTutorialData.ActionEvent;
            GameObject buttonObj = null;

            while (ConnectUI.Instance.gameObject.activeSelf)
            {
                yield return new WaitForSeconds(0.5f);
            }

            while (buttonObj == null)
            {
                // A "parent/child" target is resolved in two levels, each searching active
                // children first and then the whole scene. Segments after the second are ignored.
                if (_activeTutorialData.TargetUI.Contains("/"))
                {
                    int idx = 0;
                    string[] names = _activeTutorialData.TargetUI.Split('/');
                    foreach (string obj in names)
                    {
                        if (idx == 0)
                        {
                            buttonObj = SystemUtil.FindChildOnActive(_activeUIObj.transform, obj);
                            if (buttonObj == null)
                            {
                                buttonObj = GameObject.Find(obj);
                            }
                        }
                        else if (idx == 1)
                        {
                            if (buttonObj != null)
                            {
                                buttonObj = SystemUtil.FindChildOnActive(buttonObj.transform, obj);
                                if (buttonObj == null)
                                {
                                    buttonObj = GameObject.Find(obj);
                                }
                            }
                        }
                        idx++;
                    }
                }
                else
                {
                    buttonObj = SystemUtil.FindChildOnActive(_activeUIObj.transform, _activeTutorialData.TargetUI);
                    if (buttonObj == null)
                    {
                        buttonObj = GameObject.Find(_activeTutorialData.TargetUI);
                    }
                }
                // Last fallback: active children of the top info bar.
                if (buttonObj == null)
                {
                    if (_topInfoUI == null && TopInfoUI.Instance != null)
                    {
                        _topInfoUI = TopInfoUI.Instance.transform;
                    }

                    buttonObj = SystemUtil.FindChildOnActive(_topInfoUI, _activeTutorialData.TargetUI);
                }
                // For these PvP targets, the PvP mode screen's draggable camera is moved to a
                // fixed x of 0 or 640.
                if (_activeTutorialData.TargetUI.Equals("PvpModeUI_PvpCastle") || _activeTutorialData.TargetUI.Equals("PvpModeUI_CastleMission")
                    || _activeTutorialData.TargetUI.Equals("PvpModeUI_PvpTeamBattle") || _activeTutorialData.TargetUI.Equals("PvpModeUI_PvpArena"))
                {
                    if (PvpModeUI.Instance != null)
                    {
                        PvpModeUI.Instance._draggableCamera.transform.localPosition = new Vector3(0, 0, -2000);
                    }
                }
                else if (_activeTutorialData.TargetUI.Equals("PvpModeUI_ChallengeTower") || _activeTutorialData.TargetUI.Equals("PvpModeUI_ChallengeTower"))
                {
                    if (PvpModeUI.Instance != null)
                    {
                        PvpModeUI.Instance._draggableCamera.transform.localPosition = new Vector3(640, 0, -2000);
                    }
                }

                if (buttonObj == null)
                {
                    yield return new WaitForSeconds(0.5f);
                }
            }

            if (buttonObj != null)
            {
                ButtonPanel.SetActive(true);
                _buttonRoot.SetActive(true);

                //게임 pause
                if (_activeTutorialData.GamePause == true)
                {
                    BattlePause(true);
                }

                Vector3 buttonPosition;
                buttonPosition = new Vector3();
                buttonPosition = buttonObj.transform.position;

                Vector3 screenMaxPosition = new Vector3(Screen.width, Screen.height, 0);
                
                // With a named RootCamera, or the camera for the button's layer if no camera has
                // that name, the button position is mapped to the screen. _worldCam then maps it
                // back, so the pointer lines up across cameras.
                if (string.IsNullOrEmpty(_activeTutorialData.RootCamera) == false)
                {
                    _guiCam = System.Array.Find(Camera.allCameras, data => data.name == _activeTutorialData.RootCamera);
                    if (_guiCam == null)
                    {
                        _guiCam = NGUITools.FindCameraForLayer(buttonObj.layer);
                    }
                    buttonPosition = _worldCam.ScreenToWorldPoint(_guiCam.WorldToScreenPoint(buttonObj.transform.position));
                }

                // The pointer is flattened to z = 0.
                buttonPosition = new Vector3(buttonPosition.x, buttonPosition.y, 0);
                _buttonRoot.transform.position = buttonPosition;

                _buttonRoot.transform.localScale = buttonObj.transform.localScale;

                BoxCollider btnCollider = buttonObj.GetComponentInChildren<BoxCollider>();
                // Waits until the button has a BoxCollider anywhere under it.
                while (btnCollider == null)
                {
                    yield return new WaitForSeconds(0.5f);
                    btnCollider = buttonObj.GetComponentInChildren<BoxCollider>();
                }

                if (btnCollider != null)
                {
                    // Only x and y of the size and centre are copied; z is set to 0.
                    _buttonCollider.size = new Vector3(btnCollider.size.x, btnCollider.size.y, 0f);
                    _buttonCollider.center = new Vector3(btnCollider.center.x, btnCollider.center.y, 0f);
                    _buttonArrow.localPosition = _buttonCollider.center;

                    // A copy of the button is parented under the layer root at the same spot and
                    // scale. The first UIToggle found in the copy is destroyed.
                    _layerObject = NGUITools.AddChild(_layerObjectRoot, buttonObj);
                    if (_layerObject != null)
                    {
                        _layerObject.transform.position = buttonPosition;
                        _layerObject.transform.localScale = buttonObj.transform.localScale;
                        UIToggle removeToggle = _layerObject.GetComponentInChildren<UIToggle>();
                        if (removeToggle != null)
                        {
                            Destroy(removeToggle);
                        }
                    }
                }
                _targetBtn = buttonObj.GetComponentInChildren<UIButton>();
                // A UIButton with no onClick entries counts as none, and the UIButtonMessage
                // components are used instead.
                if (_targetBtn == null || _targetBtn.onClick.Count == 0)
                {
                    _targetBtnMsg = buttonObj.GetComponentsInChildren<UIButtonMessage>();
                    _targetBtn = null;
                }

                // The toggle is looked up only when neither a usable UIButton nor any
                // UIButtonMessage was found.
                if (_targetBtn == null && _targetBtnMsg == null || (_targetBtnMsg != null && _targetBtnMsg.Length == 0))
                {
                    _targetToggle = buttonObj.GetComponentInChildren<UIToggle>();
                }

                UISprite sprite = buttonObj.GetComponent<UISprite>();
                if (sprite != null)
                {
                    // A top-left pivot, offset (0, 1), moves the real button by half its size
                    // right and down. Width and height are ints, so the halves round toward zero,
                    // for example 101 / 2 = 50.
                    if (sprite.pivotOffset == new Vector2(0f, 1f))
                    {
                        buttonObj.transform.localPosition += new Vector3(sprite.width / 2, -sprite.height / 2, 0f);
                    }
                }
                else
                {
                    UISlicedSprite slicedSprite = buttonObj.GetComponent<UISlicedSprite>();
                    if (slicedSprite != null && slicedSprite.pivotOffset == new Vector2(0f, 1f))
                    {
                        buttonObj.transform.localPosition += new Vector3(slicedSprite.width / 2, -slicedSprite.height / 2, 0f);
                    }
                }
                
                //컬라이더 처리
                if (_disableObj != null && 0 < _disableObj.Count)
                {
                    // Objects from DisableUI that became active again in the meantime are hidden
                    // again.
                    for (int idx = 0; idx < _disableObj.Count; idx++)
                    {
                        if (_disableObj[idx] != null && _disableObj[idx].activeSelf == true)
                        {
                            _disableObj[idx].SetActive(false);
                        }
                    }
                }
            }

            // 현재 화면에 해당 UI가 없을 경우 화면을 가리지 않는 처리
            if (_activeTutorialData != null && (_activeTutorialData.TargetUI.Equals("0") == false) && (buttonObj.activeInHierarchy == false))
            {
                _backSprite.enabled = false;
            }
        }
        yield break;
    }

    public int GetSaveAdvStep()
    {
        return _saveAdvStep;
    }

    /// <summary>
    /// The targets are taken and cleared first, so a second click cannot reuse them.
    /// </summary>
    public void ClickButton()
    {
        StopCoroutine("ButtonPointer");

        ButtonPanel.SetActive(false);
        _buttonRoot.SetActive(false);

        UIButton btn = _targetBtn;
        UIButtonMessage[] btns = _targetBtnMsg;
        UIToggle toggle = _targetToggle;
        _targetBtn = null;
        _targetBtnMsg = null;
        _targetToggle = null;

        //특정 시나리오는 주화면을 숨기지 않기 위해서 추가함
        if (_activeTutorialData.ActionEvent == TutorialActionEventEnum.kAdvanture)
        {
            _isAdvQuestPlay = true;
            _saveAdvStep = _activeTutorialData.Scenario;
        }

        if (_activeTutorialData.ActionEvent == TutorialActionEventEnum.kAdvantureFailSet)
        {
            _isAdvFailPlay = true;
        }

        // GamePause is read now, because NextTutorial replaces _activeTutorialData.
        bool isGamePause = _activeTutorialData.GamePause;

        // The step advances before the real handler runs. Any Play call that the handler makes
        // therefore already sees the updated slot.
        NextTutorial();

        // Only the first onClick entry is run, and only if it has a target and a method name.
        if (btn != null && btn.onClick[0].target != null && string.IsNullOrEmpty(btn.onClick[0].methodName) == false)
        {
            btn.onClick[0].Execute();
        }
        else if (toggle != null)
        {
            toggle.value = true;
        }
        else if (btns != null && btns.Length > 0)
        {
            // Sends each UIButtonMessage's function to its target, passing the message component's
            // own object.
            for (int num = 0; num < btns.Length; ++num)
            {
                if (btns[num].target != null && string.IsNullOrEmpty(btns[num].functionName) == false)
                {
                    btns[num].target.SendMessage(btns[num].functionName, btns[num].gameObject);
                }
            }
        }
        else
        {
        }
        //게임 pause 해제
        if (isGamePause == true)
        {
            BattlePause(false);
        }

        _curActionEvent = TutorialActionEventEnum.kNone;
    }

    //이동 표시
    private System.Collections.IEnumerator MovePointer()
    {
        if (QuestManager.Instance != null)
        {
            CharacterManager.Instance.PreventClickMonster(true);
        }
        if (_tutorialObjs != null && 0 < _tutorialObjs.Count)
        {
            TutorialObject currentMoveobj = _tutorialObjs.Find(data => data._monsterTableID == _activeTutorialData.TargetID);
            if (currentMoveobj != null)
            {
                yield return new WaitForEndOfFrame();
                _moveRoot.SetActive(true);
                _guiCam = NGUITools.FindCameraForLayer(_moveRoot.layer);
                Camera worldCam = NGUITools.FindCameraForLayer(currentMoveobj.gameObject.layer);
                Vector3 movePosition = _guiCam.ScreenToWorldPoint(worldCam.WorldToScreenPoint(currentMoveobj._target.transform.position));
                _moveRoot.transform.position = new Vector3(movePosition.x, movePosition.y, 1);
            }
        }
        yield break;
    }

    //터치 표시
    private System.Collections.IEnumerator TouchObject()
    {
        if (QuestManager.Instance != null)
        {
            CharacterManager.Instance.PreventClickMonster(true);
        }
        if (_tutorialObjs != null && 0 < _tutorialObjs.Count)
        {
            TutorialObject currentMoveobj = _tutorialObjs.Find(data => data._monsterTableID == _activeTutorialData.TargetID);
            if (currentMoveobj != null)
            {
                yield return new WaitForEndOfFrame();
                _moveRoot.SetActive(true);
                _guiCam = NGUITools.FindCameraForLayer(_moveRoot.layer);
                Camera worldCam = NGUITools.FindCameraForLayer(currentMoveobj.gameObject.layer);
                Vector3 movePosition = _guiCam.ScreenToWorldPoint(worldCam.WorldToScreenPoint(currentMoveobj._target.transform.position));
                _moveRoot.transform.position = new Vector3(movePosition.x, movePosition.y, 1);
            }
        }
        yield break;
    }

    /// <summary>
    /// Moves the player character through the QuestManager and hides the marker. It does not
    /// advance the step.
    /// </summary>
    public void ClickMove()
    {
        if (QuestManager.Instance != null && CharacterManager.Instance != null)
        {
            QuestManager.Instance.MovePlayerCharacter();
            Instance._moveRoot.SetActive(false);
        }
    }
    //몬스터 표시
    private System.Collections.IEnumerator AttackMonster()
    {
        yield return new WaitForEndOfFrame();

        if (CharacterManager.Instance != null && QuestManager.Instance != null)
        {
            List<Character> attackMonsterObjs = CharacterManager.Instance.GetMonsterGroup(_activeTutorialData.TargetID);
            Character attackMonsterObj;

            if (attackMonsterObjs != null && 0 < attackMonsterObjs.Count)
            {
                attackMonsterObj = attackMonsterObjs[0];
            }
            else
            {
                yield break;
            }
            CharacterManager.Instance.PreventClickMonster(true);
            CapsuleCollider monsterCollider = attackMonsterObj.gameObject.GetComponent<CapsuleCollider>();
            if (monsterCollider != null)
            {
                monsterCollider.enabled = true;
            }
            attackMonsterObj.gameObject.AddComponent<TutorialMonsterObject>();

            if (_MonsterRoot != null)
            {
                _MonsterRoot.SetActive(true);
                _MonsterRoot.transform.position = attackMonsterObj.transform.position;
            }
        }

        yield break;
    }

    //몬스터 그룹 표시
    private System.Collections.IEnumerator SlayGroupMonster()
    {
        yield return new WaitForEndOfFrame();

        if (CharacterManager.Instance != null && QuestManager.Instance != null)
        {
            List<Character> slayMonsterObjs = CharacterManager.Instance.GetMonsterGroup(_activeTutorialData.TargetID);

            if (slayMonsterObjs != null && 0 < slayMonsterObjs.Count)
            {
                for (int idx = 0; idx < slayMonsterObjs.Count; idx++)
                {
                    slayMonsterObjs[idx].gameObject.AddComponent<TutorialGroupMonsterObject>();
                }
            }
        }
    }

    //다음 진행으로 넘긴다. 다음 대사의 TutorialID로 재생 시작
    public void NextTutorial()
    {
        // Runs for every shape type, whether called from a click or directly for kNoAction steps.
        _isPlaying = false;
        RequestMessageUI.Instance.Hide();

        if (_activeTutorialData != null)       // 비어있는 상태에서 백키 누르면 비어있다고 다음 튜토 진행하는 문제 해결용
        {
            // With no next step, the scenario is reported, its slot is cleared and the overlay is
            // undone. For scenario 3, _saveState becomes 3, _state becomes -1 and slot 2 becomes
            // 0; the reply then moves on to scenario 4.
            if (_activeTutorialData.NextTutorialID == 0)                // 다음 시나리오가 없는 시나리오
            {
                Send_C2S_TutorialUI();

                _state = kUnknownScenario;

                // Scenario is taken as 1-based; a Scenario of 0 would index -1.
                _scenarioStep[_activeTutorialData.Scenario - 1] = 0;

                if (_activeTutorialData.GamePause == true)
                {
                    BattlePause(false);
                }

                RecoveryObject();

                Hide();

                TutorialTableData tutorialData = Table<TutorialTableData>.GetProperty(_activeTutorialData.NextTutorialID);
                if (tutorialData != null && _activeTutorialData.StartConditionUI == tutorialData.StartConditionUI)
                {
                    Play(true);
                }
            }
            else
            {
                // The slot is moved to the next step before that row loads, so a later
                // CheckTutorial resumes from there. If no row exists for that ID,
                // _activeTutorialData becomes null and the overlay stays as it is.
                _scenarioStep[_activeTutorialData.Scenario - 1] = _activeTutorialData.NextTutorialID;

                _activeTutorialData = Table<TutorialTableData>.GetProperty(_activeTutorialData.NextTutorialID);
                if (_activeTutorialData != null)
                {
                    if (_activeTutorialData.StartConditionUI == _activeTutorialData.StartConditionUI)
                    {
                        Play(true);
                    }
                    else
                    {
                        Hide();
                    }
                }
            }
        }
    }

    //다음 시나리오 그룹으로 넘긴다.
    public void NextScenarioGrop()
    {
        _isPlaying = false;
        RequestMessageUI.Instance.Hide();

        if (_activeTutorialData != null)
        {
            Send_C2S_TutorialUI();

            _state = kUnknownScenario;

            // Only the slot at index Scenario - 1 is written, whatever idx is. The loop writes that
            // same slot each time.
            for (int idx = 0; idx < _scenarioStep.Length; idx++)
            {
                if (idx <= _activeTutorialData.Scenario)
                    _scenarioStep[_activeTutorialData.Scenario - 1] = 0;
            }

            if (_isTutorialAdv == true && _activeTutorialData.GamePause == true)
            {
                BattlePause(false);
            }

            RecoveryObject();

            Hide();
        }
    }

    /// <summary>
    /// HoldDisableUI 1 keeps everything as it is. 0 reactivates the hidden objects and forgets
    /// them. 2 forgets them while they stay hidden. Both 0 and 2 also destroy the button copy.
    /// </summary>
    private void RecoveryObject()
    {
        if (_activeTutorialData.HoldDisableUI != 1)
        {
            //간섭 컬라이더 처리
            if (_disableObj != null)
            {
                //_holdDisable이 2 이면  막아 놓은 컬라이더는 가만히 둔다.
                if (_activeTutorialData.HoldDisableUI == 0)
                {
                    for (int idx = 0; idx < _disableObj.Count; idx++)
                    {
                        _disableObj[idx].SetActive(true);
                    }
                }

                _disableObj.Clear();
            }

            //대역 UI 삭제
            if (_layerObject != null)
            {
                Destroy(_layerObject);
            }
        }
    }

    //게임 Pause
    private void BattlePause(bool state)
    {
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
        {
            if (state == true)
            {
                TownBattleManager.Instance.State = TownBattleState.kPause;
            }
            else
            {
                TownBattleManager.Instance.State = TownBattleState.kPlaying;
            }
        }

        if (state == true)
        {
            CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);
            _pauseState = true;
        }
        else
        {
            if (_pauseState == true)
            {
                CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eIdle);
                _pauseState = false;
            }
        }
    }

    /// <summary>
    /// True only when logged in and some slot holds a positive step ID. Slots holding 0 or -1 do
    /// not count.
    /// </summary>
    public bool IsTutorial()
    {
        bool isTutorial = false;

        if (ClientSocket.Instance != null && ClientSocket.Instance._IsLogin == true)
        {
            for (int idx = 0; idx < _scenarioStep.Length; idx++)
            {
                if (0 < _scenarioStep[idx])
                {
                    isTutorial = true;
                    break;
                }
            }
        }

        return isTutorial;
    }

    public bool IsAdvQuestTutorial()
    {
        return _isAdvQuestPlay;
    }

    public bool IsAdvFailTutorial()
    {
        return _isAdvFailPlay;
    }

    /// <summary>
    /// A null object is ignored.
    /// </summary>
    public void AddTutorialObject(TutorialObject tutorialObj)
    {
        if (tutorialObj != null)
        {
            _tutorialObjs.Add(tutorialObj);
        }
        else
        {

        }
    }

    public void ClearTutorialObject()
    {
        if (_tutorialObjs != null)
        {
            _tutorialObjs.Clear();
        }
    }

    /// <summary>
    /// 서버에 시나리오 진행 상황을 보낸다.
    /// </summary>
    public void Send_C2S_TutorialUI()
    {
        if (_state == kUnknownScenario && _activeTutorialData != null)
        {
            _state = (int)_activeTutorialData.Scenario;
        }

        _isUpdate = false;
        _saveState = _state;

        _saveUI = _activeUI;
        _saveObj = _activeUIObj;

        CPacket msg = new CPacket();
        C2S_Tutorial data = new C2S_Tutorial();

        data.scenarioStep = _state;

        msg.AddBsonPacket(data, PacketType.Tutorial);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }
    /// <summary>
    /// 튜토리얼 정리 결과 요청을 받았을 때
    /// </summary>
    /// <param name="packet"></param>
    private void Recv_S2C_TutorialUI(CPacket packet)
    {
        ConnectUI.Instance.Hide();
        if (packet != null)
        {
            _prTutorialUI = packet.GetBsonPacket<S2C_Tutorial>();

            _isUpdate = true;

            if (_state == kUnknownScenario)  //stage가 -1 이면 
            {                //복구
                _state = _saveState;
                _state++;
            }

            if (_activeTutorialData != null && _state < _scenarioStep.Length)
            {
                // A BackPrevStep row sends the replay to the previous screen instead.
                if (_activeTutorialData.BackPrevStep == true)
                {
                    _saveUI = _prevMsgUI;
                    _saveObj = _prevMsgObj;
                    _activeUI = _prevMsgUI;
                    _activeUIObj = _prevMsgObj;
                }
                Play(_saveUI, _saveObj);
            }
            else
            {
                _state = kUnknownScenario;
            }
        }
        else
        {
        }
    }

    //튜토리얼 정리 결과 요청을 보냈는 지 체크
    public bool IsClearTutorial()
    {
        if (_scenarioStep.Length > 0 && _lastScenarioStep < _scenarioStep.Length && _scenarioStep[_lastScenarioStep] == 0 && _isPlaying == false)       // 330304 바로끝나는 문제 해결하기
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Shows the connecting indicator and polls _isUpdate every half second. After 14 polls, about
    /// 7 seconds, it returns to the town lobby when the top info bar and town info exist, and hides
    /// the indicator. The count then stays at 14, so this branch repeats every frame until a reply
    /// arrives. A reply to a kNoAction step advances that step.
    /// </summary>
    private System.Collections.IEnumerator WaitUntilRecvData()
    {
        int waitingCnt = 0;
        if (ConnectUI.Instance != null)
        {
            ConnectUI.Instance.Show();
        }
        while (!_isUpdate)
        {
            if (waitingCnt != 14)
            {
                yield return new WaitForSeconds(0.5f);
                waitingCnt++;
            }
            else
            {
                if (TopInfoUI.Instance != null && TownInfo.Instance != null)
                {
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kLobby);
                    TownInfo.Instance.LoadTownLobby();
                    Hide();

                    if (ConnectUI.Instance != null)
                    {
                        ConnectUI.Instance.Hide();
                    }
                }
                if (ConnectUI.Instance != null)
                {
                    ConnectUI.Instance.Hide();
                }
                yield return false;
            }
        }
        if (ConnectUI.Instance != null)
        {
            ConnectUI.Instance.Hide();
        }
        if (_prTutorialUI != null && _activeTutorialData.ShapeType == ShapeEnum.kNoAction)
        {
            NextTutorial();
        }
    }

    /// <summary>
    /// The confirmation box calls ScenarioSkipOk on this object by name when OK is pressed.
    /// </summary>
    public void OnSkipButton()
    {
        TopInfoUI.Instance.Hide();
        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TutorialScenarioSkipQuestion"), gameObject, "ScenarioSkipOk", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
    }
    /// <summary>
    /// Reports the current scenario and hides the overlay. The local slots are left as they are.
    /// </summary>
    private void ScenarioSkipOk()
    {
        _bFirstPlay = true;
        Send_C2S_TutorialUI();
        Hide();
    }

    /// <summary>
    /// OK calls Tutorial_Start and Cancel calls OnTutorialSkipSecondQuestion, both sent by name to
    /// Main.Instance's game object.
    /// </summary>
    public void OnPlayTutorialCheck()
    {
        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CheckTutorialPlay"), Main.Instance.gameObject, "Tutorial_Start", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"), Main.Instance.gameObject, "OnTutorialSkipSecondQuestion", InGameMessageTable.GetPropertyFromLanguage("Cancel"));
    }

    /// <summary>
    /// Deactivating and reactivating the main lobby reruns its disable and enable handlers. The
    /// flag then lets step 300101 play.
    /// </summary>
    public void Tutorial_Start()
    {
        MainLobbyUI.Instance.gameObject.SetActive(false);
        MainLobbyUI.Instance.gameObject.SetActive(true);
        _isCheckTutorialPlay = true;
        Play(false);
    }

    /// <summary>
    /// Second question: OK calls Tutorial_Skip and Cancel goes back to Tutorial_Start.
    /// </summary>
    public void OnTutorialSkipSecondQuestion()
    {
        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CheckTutorialPlay2"), Main.Instance.gameObject, "Tutorial_Skip", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"), Main.Instance.gameObject, "Tutorial_Start", InGameMessageTable.GetPropertyFromLanguage("Cancel"));
    }
    /// <summary>
    /// Marks every scenario up to _lastScenarioStep as done, both locally and on the server, then
    /// rebuilds the slots from the login mask.
    /// </summary>
    public void Tutorial_Skip()
    {
        Hide();

        //전체 스텝 튜토리얼 상태값으로 변경
        for (int idx = 0; idx <= _lastScenarioStep; idx++)
        {
            // 1 << idx is an int shift, so the shift count is taken modulo 32. Each step sets its
            // own bit only while idx is 31 or less.
            ClientSocket.Instance._loginResult._tutorial = ClientSocket.Instance._loginResult._tutorial | (1 << idx);
        }
        //서버에 패킷 보내서 시나리오 종료
        CPacket msg = new CPacket();
        C2S_Tutorial_Skip data = new C2S_Tutorial_Skip();

        data.scenarioStep = _lastScenarioStep;

        msg.AddBsonPacket(data, PacketType.Tutorial_Skip);
        // Sent with SendPacket, without the waiting request used for progress reports.
        ClientSocket.Instance.SendPacket(msg);

        TutorialTableData tutoData = Table<TutorialTableData>.DataList[Table<TutorialTableData>.DataList.Length - 1];
        int cnt = Table<TutorialTableData>.DataList.Length;

        long isCheck = 0;     //0이면 새로 진행
        long tutorial = ClientSocket.Instance._loginResult.tutorial;
        for (int idx = 0; idx < cnt; idx++)        // List 갯수만큼 돌린다.
        {
            isCheck = tutorial >> idx & 1;      //비트확인 이미 진행 한 것
            if (isCheck == 0)                   ////진행이 필요한 것
            {
                // Here slot idx follows bit idx. For example, bit 2 clear gives (2 - 1) * 100 +
                // 300001 = 300101.
                _scenarioStep[idx] = (idx - 1) * 100 + 300001;
            }
            else                //진행이 필요 없는 것
            {
                _scenarioStep[idx] = 0;
            }
        }

        //나중에 바로 소환 처리
        if (MainLobbyUI.Instance != null && TopInfoUI.Instance != null && TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kMainLobbyUI)
        {
            MainLobbyUI.Instance.Send_C2S_Lobby_NewSign();
        }
    }

    /// <summary>
    /// Play(bool) starts a coroutine for kDialogue, kButton, kMove, kMonster and kGroupMonster.
    /// kNoAction advances at once.
    /// </summary>
    public enum ShapeEnum
    {
        kUnknown = 0,
        kDialogue = 1,
        kButton = 2,
        kMove = 3,
        kMonster = 4,
        kGroupMonster = 5,
        kNoAction = 6,
        kTouchObject = 7,
        Circle = 8,
    }

    /// <summary>
    /// Compared with each row's StartConditionUI. kUnknown makes Play(bool) return at once.
    /// </summary>
    public enum StartUIEnum
    {
        kUnknown = 0,
        kMainLobbyUI = 1,
        kManagementUI = 2,
        kQuestLobby = 3,
        kStagePanel = 4,
        kAdvReadyUI = 5,
        kAdvFriendListUI = 6,
        kQuestResultPanel = 7,
        kAccountLevelUpPopup = 8,
        kCastleLobbyUI = 9,
        kMainPopup = 10,
        kTownCastleInfoUI = 11,
        kGuardianUI = 12,
        kItemCreateUI = 13,
        kCastleBattleTeamUI = 14,
        kCastleBattleUI = 15,
        kCastleBattleEnemyInfoUI = 16,
        kPvpModeUI = 17,
        kPvpTeamUI = 18,
        kPvpArenaUI = 19,
        kConstellationUI = 20,
        kGuildMainUI = 21,
        kShardPanel = 22,
        kAccumulateRewardList = 23,
        kCastleMissionUI = 24,
        kStageDataPanel = 25,
        kAdvQuest = 26,
        kHeroManageUI = 27,
        kTownLobbyUI = 28,
        kChallengeTowerUI = 29,
        kChallengeTowerSelectUI = 30,
        kTeamFormationList = 31,
        kTeamManagePopupUI = 32,
        kTownObjectInfoUI = 33,
        kCastleDefenceTeamMangageUI = 34,
        kMessageBoxUI = 35,
        kBossRaidInfoUI = 36,
        kBossRaidReadyUI = 37,
        kGoblinCastleEnemyInfoUI = 38,
    }

    /// <summary>
    /// ClickButton sets _isAdvQuestPlay for kAdvanture and _isAdvFailPlay for kAdvantureFailSet.
    /// </summary>
    public enum TutorialActionEventEnum
    {
        kNone = 0,
        kHeroMix = 1,
        kAdvanture = 2,
        kAdvantureFailSet = 3,
        kMakeItem = 4,
    }
}
