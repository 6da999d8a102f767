/*
 * Runs the mode-select hub that lists team PvP, arena, castle battle, castle mission, challenge
 * tower and world raid as cards on a horizontally dragged camera. Show localizes the labels on its
 * first call, switches the top bar to kPvpMode and toggles each card's lock sprite by comparing
 * the account level with a table threshold. Team and arena cards first send a join check to the
 * server. The handlers registered in Start either enter the mode or show the required level.
 * Castle cards switch to CastleLobbyUI and hide this hub. Update and the Next/Prev buttons keep
 * the camera, its edge arrows and its page position in step.
 */
using UnityEngine;
using System.Collections;

public class PvpModeUI : MonoBehaviour
{
    /// <summary>
    /// Values recorded in _curUIType to tell which mode was entered from this hub.
    /// </summary>
    public enum PVPMODE_UITYPE
    {
        None            = 0,
        PvpTeam         = 1,
        PvpArena        = 2,
        CastleBattle    = 3,
        CastleMission   = 4,
        ChallengeTower  = 5,
        WorldRaid       = 6,
    }

    public static PvpModeUI Instance;
    
    public GameObject _uiObj;

    public UILabel _staticLabel_PvpMode_PvpTeam;
    public UILabel _staticLabel_PvpMode_PvpArena;
    
    public UILabel _staticLabel_PvpMode_CaslteBattle;
    public UILabel _staticLabel_PvpMode_CastleMission;
    
    public UILabel _staticLabel_PvpMode_PvpTeamInfo;
    public UILabel _staticLabel_PvpMode_PvpArenaInfo;

    public UILabel _staticLabel_PvpMode_CaslteBattleInfo;
    public UILabel _staticLabel_PvpMode_CastleMissionInfo;
    
    public UILabel _staticLabel_PvpMode_PvpTeamJoin;
    public UILabel _staticLabel_PvpMode_PvpArenaJoin;

    public UILabel _staticLabel_Plunder_Explain;
    public UILabel _staticLabel_Pludner_Mission_Explain;
    
    /// <summary>
    /// Shared by all three join checks: each Send clears it and each Recv sets it when a packet
    /// arrives. It therefore tells only that the latest answer of any kind has come back.
    /// </summary>
    bool _isUpdate = false;
    public S2C_CheckTeamBattleJoin _teamBattleJoin;
    public S2C_CheckArenaJoin _arenaJoin;
    public S2C_CheckTownBattleJoin _townBattleJoin;
    public GameObject _sprite_PvpTeam_Lock;
    public GameObject _sprite_PvpArena_Lock;
    public GameObject _sprite_PvpCastle_Lock;
    public GameObject _sprite_CastleMission_Lock;

    public UILabel _staticLabel_PvpMode_Ctop;
    public UILabel _staticLabel_PvpMode_WorldRaid;
    public UILabel _staticLabel_PvpMode_CtopInfo;
    public UILabel _staticLabel_PvpMode_WorldRaidInfo;
    public UILabel _label_PvpTeam_OpenLevel;
    public UILabel _label_PvpArena_OpenLevel;
    public UILabel _label_Castle_OpenLevel;
    public UILabel _label_CastleMission_OpenLevel;
    public UILabel _label_ChallengeTower_OpenLevel;
    public UILabel _label_WorldBoss_OptionLevel;

    public GameObject _leftArrowObj;
    public GameObject _rightArrowObj;
    public GameObject _sprite_Ctop_Lock;
    public GameObject _sprite_WorldRaid_Lock;

    public GameObject _effLockOpen;
    public UIDraggableCamera _draggableCamera;
    /// <summary>
    /// Makes Localization run once, on the first Show.
    /// </summary>
    bool _isFirstShow = true;

    /// <summary>
    /// Width of one card page in camera local x, so the camera travels from 0 to 634. _camMoveZ is
    /// the z value used for every spring target.
    /// </summary>
    float _camMoveWidth = 634.0f;
    float _camMoveZ = -2000.0f;

    /// <summary>
    /// Raised when leaving for a castle screen and cleared again each time this object is enabled.
    /// </summary>
    private bool _isPvpModeUI = false;
    public bool IsPvpModeUI
    {
        get{ return _isPvpModeUI; }
        set{ _isPvpModeUI = value; }
    }

    private PVPMODE_UITYPE _curUIType = PVPMODE_UITYPE.None;
    public PVPMODE_UITYPE CurUIType
    {
        get { return _curUIType; }
    }
    
    void Awake()
    {
        if( Instance == null )
        {
            Instance = this;
            Hide();
        }
    }

    /// <summary>
    /// Both mode markers are reset on every enable, so they only describe the visit that has just
    /// left the hub.
    /// </summary>
    void OnEnable()
    {
        _isPvpModeUI = false;
        _curUIType = PVPMODE_UITYPE.None;
             
        if ( TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial() && !MessageBoxUI.Instance._isLockAniPlayPvp)
        {
            // 튜토리얼 중일때는 튜토리얼을 먼저 실행
            TutorialUI.Instance.Play( TutorialUI.StartUIEnum.kPvpModeUI,  gameObject );
            return;
        }
    }

    void Start()
    {
        _uiObj.SetActive(true);
        // Handlers for the team and arena join answers are registered here, once, when the
        // component starts.
        PacketManager.Instance.AddPacket(PacketType.Account_Check_TeamBattle, RecvCheckTeamBattleJoin);
        PacketManager.Instance.AddPacket(PacketType.Account_Check_Arena, RecvCheckArenaJoin);

        if ((_effLockOpen != null) && (_effLockOpen.gameObject.activeSelf == true))
        {
            _effLockOpen.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The camera is active only while the top bar is in kPvpMode. Each arrow is hidden within 10
    /// units of its edge. At x = 0 the left arrow hides and the right shows, and at x = 634 the
    /// reverse. SetActive is called only when the state actually changes.
    /// </summary>
    void Update()
    {
        if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kPvpMode)
        {
            if(_draggableCamera != null)
            {
                _draggableCamera.gameObject.SetActive(true);
            }
        }
        else
        {
            if(_draggableCamera != null)
            {
                _draggableCamera.gameObject.SetActive(false);
            }
        }

        if(_draggableCamera.transform.localPosition.x < 10.0f)
        {
            if(_leftArrowObj.activeSelf == true)
            {
               _leftArrowObj.SetActive(false); 
            }
        }
        else
        {
            if(_leftArrowObj.activeSelf == false)
            {
               _leftArrowObj.SetActive(true); 
            }
        }
        
        if(_draggableCamera.transform.localPosition.x > _camMoveWidth - 10.0f)
        {
            if(_rightArrowObj.activeSelf == true)
            {
               _rightArrowObj.SetActive(false); 
            }
        }
        else
        {
            if(_rightArrowObj.activeSelf == false)
            {
               _rightArrowObj.SetActive(true); 
            }
        }
    }

    /// <summary>
    /// Castle battle and castle mission share the same title key and the same info key. Each
    /// open-level label reads as "&lt;AccountLevel&gt; &lt;level&gt; &lt;Release&gt;", and both
    /// castle cards use the plunder open level.
    /// </summary>
    private void Localization()
    {
        _staticLabel_PvpMode_PvpTeam.text = InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_PvpMode_PvpTeam" );
        _staticLabel_PvpMode_PvpArena.text = InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_PvpMode_PvpArena" );
        _staticLabel_PvpMode_CaslteBattle.text = InGameMessageTable.GetPropertyFromLanguage( "PvpModeUI_CastleBattle" );
        _staticLabel_PvpMode_CastleMission.text = InGameMessageTable.GetPropertyFromLanguage( "PvpModeUI_CastleBattle" );
        _staticLabel_PvpMode_PvpTeamInfo.text = InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_PvpMode_PvpTeamInfo" );
        _staticLabel_PvpMode_PvpArenaInfo.text = InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_PvpMode_PvpArenaInfo" );
        _staticLabel_PvpMode_CaslteBattleInfo.text = InGameMessageTable.GetPropertyFromLanguage( "TopInfo_CastleMission" );
        _staticLabel_PvpMode_CastleMissionInfo.text = InGameMessageTable.GetPropertyFromLanguage( "TopInfo_CastleMission" );
        _staticLabel_PvpMode_PvpTeamJoin.text = InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_PvpMode_PvpTeamJoin" );
        _staticLabel_PvpMode_PvpArenaJoin.text = InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_PvpMode_PvpArenaJoin" );
        _staticLabel_Plunder_Explain.text = InGameMessageTable.GetPropertyFromLanguage( "PvpModeUI_Plunder_Explain" );
        _staticLabel_Pludner_Mission_Explain.text = InGameMessageTable.GetPropertyFromLanguage( "PvpModeUI_Plunder_Mission_Explain" );
        _staticLabel_PvpMode_Ctop.text = InGameMessageTable.GetPropertyFromLanguage( "ChallengeTowerTitle" );
        _staticLabel_PvpMode_WorldRaid.text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidTitle" );
        _staticLabel_PvpMode_CtopInfo.text = string.Format(InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_PvpMode_CtopInfo"), Table<GlobalTableData>.GetProperty("ChallengeMaxFloor").Note);
        _staticLabel_PvpMode_WorldRaidInfo.text = InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_PvpMode_RaidInfo" );

        _label_PvpTeam_OpenLevel.text = string.Format("{0} {1} {2}", InGameMessageTable.GetPropertyFromLanguage("AccountLevel"), Table<GlobalTableData>.GetProperty("TeamMatchAccountLevel").Note, InGameMessageTable.GetPropertyFromLanguage("Release"));
        _label_PvpArena_OpenLevel.text = string.Format("{0} {1} {2}", InGameMessageTable.GetPropertyFromLanguage("AccountLevel"), Table<GlobalTableData>.GetProperty("PvpArenaAccountLevel").Note, InGameMessageTable.GetPropertyFromLanguage("Release"));
        _label_Castle_OpenLevel.text = string.Format("{0} {1} {2}", InGameMessageTable.GetPropertyFromLanguage("AccountLevel"), AccountLevelTable.GetPlunderOpenNeedLevel(), InGameMessageTable.GetPropertyFromLanguage("Release"));
        _label_CastleMission_OpenLevel.text = string.Format("{0} {1} {2}", InGameMessageTable.GetPropertyFromLanguage("AccountLevel"), AccountLevelTable.GetPlunderOpenNeedLevel(), InGameMessageTable.GetPropertyFromLanguage("Release"));
        _label_ChallengeTower_OpenLevel.text = string.Format("{0} {1} {2}", InGameMessageTable.GetPropertyFromLanguage("AccountLevel"), Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note, InGameMessageTable.GetPropertyFromLanguage("Release"));
        _label_WorldBoss_OptionLevel.text = string.Format("{0} {1} {2}", InGameMessageTable.GetPropertyFromLanguage("AccountLevel"), Table<GlobalTableData>.GetProperty("BossDungenOpenLevel").Note, InGameMessageTable.GetPropertyFromLanguage("Release"));
    }
    
    /// <summary>
    /// The lock checks run on every Show, so a level gained since the last visit is picked up here.
    /// </summary>
    public void Show()
    {
        if(_isFirstShow == true)
        {
            // 최초 1회에 한해서
            Localization();
            _isFirstShow = false;
        }
        
        gameObject.SetActive(true);
        
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpMode);

        if(BigSizeEventPopupUI.Instance != null)
        {
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kPvpMode);
        }
        
        // The card unlocks at exactly the threshold. Level 20 against a threshold of 20 hides the
        // lock.
        if(UserInfo.Instance.UserInfoData.accountInfo.level >= Table<GlobalTableData>.GetProperty("TeamMatchAccountLevel").Note)
        {
           _sprite_PvpTeam_Lock.SetActive(false); 
        }
        else
        {
           _sprite_PvpTeam_Lock.SetActive(true); 
        }
        
        if(UserInfo.Instance.UserInfoData.accountInfo.level >= Table<GlobalTableData>.GetProperty("PvpArenaAccountLevel").Note)
        {
           _sprite_PvpArena_Lock.SetActive(false); 
        }
        else
        {
           _sprite_PvpArena_Lock.SetActive(true); 
        }
        
        // Castle battle and castle mission lock and unlock together, using one threshold.
        if(UserInfo.Instance.UserInfoData.accountInfo.level >= AccountLevelTable.GetPlunderOpenNeedLevel())
        {
           _sprite_PvpCastle_Lock.SetActive(false); 
           _sprite_CastleMission_Lock.SetActive(false); 
        }
        else
        {
           _sprite_PvpCastle_Lock.SetActive(true); 
           _sprite_CastleMission_Lock.SetActive(true); 
        }

        if(UserInfo.Instance.UserInfoData.accountInfo.level >=  Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note)
        {
            _sprite_Ctop_Lock.SetActive(false); 
        }
        else
        {
            _sprite_Ctop_Lock.SetActive(true); 
        }

        if(UserInfo.Instance.UserInfoData.accountInfo.level >=  Table<GlobalTableData>.GetProperty("BossDungenOpenLevel").Note)
        {
            _sprite_WorldRaid_Lock.SetActive(false); 
        }
        else
        {
            _sprite_WorldRaid_Lock.SetActive(true); 
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns on the lock sprites of the team, arena, castle and mission cards only. The tower and
    /// raid locks are left as they are.
    /// </summary>
    void ClickPrevent()
    {
        _sprite_PvpTeam_Lock.SetActive(true);
        _sprite_PvpArena_Lock.SetActive(true);
        _sprite_PvpCastle_Lock.SetActive(true);
        _sprite_CastleMission_Lock.SetActive(true);
    }

    /// <summary>
    /// Entering the mode happens later, in RecvCheckTeamBattleJoin, once the server answers.
    /// </summary>
    public void OnPvpTeamClick()
    {
        SendCheckTeamBattleJoin();
    }
    
    public void OnPvpArenaClick()
    {
        SendCheckArenaJoin();
    }
    
    /// <summary>
    /// Counts the click event, shows the team PvP UI and records the mode. This hub is not hidden
    /// here.
    /// </summary>
    public void InPvpTeamMode()
    {
        if(BigSizeEventPopupUI.Instance != null)
        {
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kTeamBattleClick);
        }

        PvpTeamManager.Instance.ShowPvpTeamUI();

        _curUIType = PVPMODE_UITYPE.PvpTeam;
    }

    public void InPvpArenaClick()
    {        
        if(BigSizeEventPopupUI.Instance != null)
        {
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kArenaClick);
        }

        PvpArenaManager.Instance.ShowPvpArenaUI();
        _curUIType = PVPMODE_UITYPE.PvpArena;
    }
    
    /// <summary>
    /// Requests the castle battle info and shows the lobby before switching it to the castle battle
    /// tab. This object is hidden last, after both markers are set.
    /// </summary>
    public void OnClickCastleBattle()
    {
        // 성의 기본 정보를 요청하고 CastleLobbyUI를 보여준다.
        TownInfo.Instance.Send_C2S_Town_Battle_Info();
        CastleLobbyUI.Instance.Show();
        
        if(BigSizeEventPopupUI.Instance != null)
        {
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kPlunderClick);
        }
        
        CastleLobbyUI.Instance.OnClickCastleBattle();
        _isPvpModeUI = true;
        _curUIType = PVPMODE_UITYPE.CastleBattle;
        this.Hide();
    }

    /// <summary>
    /// Both requests go out before the waiter starts. Restarting the coroutine by name keeps a
    /// single waiter across repeated clicks.
    /// </summary>
    public void OnClickMissionButton()
    {
        if(BigSizeEventPopupUI.Instance != null)
        {
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kPlunderMissionClick);
        }
        
        // 성의 기본 정보와 미션 정보를 함께 요청한다.
        TownInfo.Instance.Send_C2S_Town_Battle_Info();
        CastleLobbyUI.Instance.Send_C2S_Castle_Mission_Info();
        
        StopCoroutine("WaitMissionInfo");
        StartCoroutine("WaitMissionInfo");
    }

    /// <summary>
    /// Polls at each end of frame until the lobby reports the mission info. It then makes sure the
    /// lobby is active, switches the top bar and shows the mission UI. Hide comes last because
    /// deactivating this object stops the coroutines running on it.
    /// </summary>
    IEnumerator WaitMissionInfo()
    {
        while (!CastleLobbyUI.Instance.IsMissionInfoUpdate)
        {
            yield return new WaitForEndOfFrame();
        }
        
        if(CastleLobbyUI.Instance.gameObject.activeSelf == false)
        {
            CastleLobbyUI.Instance.gameObject.SetActive(true);
        }

        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionUI);
    
        if(CastleMissionUI.Instance != null)
        {
            CastleMissionUI.Instance.Show();
        }
    
        _isPvpModeUI = true;
        _curUIType = PVPMODE_UITYPE.CastleMission;
        Hide();
    }
    
    /// <summary>
    /// The team check shows the connecting overlay, and the receive handler hides it. The arena
    /// check does not show it.
    /// </summary>
    public void SendCheckTeamBattleJoin()
    {
        _isUpdate = false;
        
        CPacket packet = new CPacket();
        C2S_CheckTeamBattleJoin c2s_Data = new C2S_CheckTeamBattleJoin();
        packet.AddBsonPacket(c2s_Data, PacketType.Account_Check_TeamBattle);
        ClientSocket.Instance.SendPacket(packet);
        ConnectUI.Instance.Show();
    }
    /// <summary>
    /// The overlay is hidden even when the packet is null. A result of 1 enters team mode, and any
    /// other result shows the server's limitLevel in the LimitAccountLevel message.
    /// </summary>
    public void RecvCheckTeamBattleJoin(CPacket packet)
    {
        ConnectUI.Instance.Hide();
        
        if (packet != null)
        {           
            _teamBattleJoin = packet.GetBsonPacket<S2C_CheckTeamBattleJoin>();
            _isUpdate = true;

            if(_teamBattleJoin.result == 1)
            {
                InPvpTeamMode();
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox( string.Format(
                        InGameMessageTable.GetPropertyFromLanguage("LimitAccountLevel"), _teamBattleJoin.limitLevel) );

            }
            
        }
    }
    
    public void SendCheckArenaJoin()
    {
        _isUpdate = false;
        
        CPacket packet = new CPacket();
        C2S_CheckArenaJoin c2s_Data = new C2S_CheckArenaJoin();
        packet.AddBsonPacket(c2s_Data, PacketType.Account_Check_Arena);
        ClientSocket.Instance.SendPacket(packet);
    }
    /// <summary>
    /// A result of 1 enters the arena through InPvpArenaClick. Any other result shows the server's
    /// limitLevel.
    /// </summary>
    public void RecvCheckArenaJoin(CPacket packet)
    {
        if (packet != null)
        {           
            _arenaJoin = packet.GetBsonPacket<S2C_CheckArenaJoin>();
            _isUpdate = true;

            if(_arenaJoin.result == 1)
            {
                InPvpArenaClick();
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox( string.Format(
                        InGameMessageTable.GetPropertyFromLanguage("LimitAccountLevel"), _arenaJoin.limitLevel) );
            }
        }
    }

    public void SendCheckTownBattleJoin()
    {
        _isUpdate = false;
        
        CPacket packet = new CPacket();
        C2S_CheckTownBattleJoin c2s_Data = new C2S_CheckTownBattleJoin();
        packet.AddBsonPacket(c2s_Data, PacketType.Account_Check_TownBattle);
        ClientSocket.Instance.SendPacket(packet);
    }
    /// <summary>
    /// Only stores the answer and sets _isUpdate. It does not open any screen.
    /// </summary>
    public void RecvCheckTownBattleJoin(CPacket packet)
    {
        if (packet != null)
        {           
            _townBattleJoin = packet.GetBsonPacket<S2C_CheckTownBattleJoin>();
            _isUpdate = true;
        }
    }

    public void OnClickChallengeTower()
    {
        // Passes PvpMode as the entry type.
        ChallengeTowerSelectUI.Instance.Show(ChallengeTowerSelectUI.ChallengeInItType.PvpMode);
    }

    public void OnClickWorldRaid()
    {
        BossRaidInfoUI.Instance.Send_WoardBossRaidInfo(BossRaidInfoUI.BossInitType.PvpMode);
    }

    /// <summary>
    /// Moves one page right. The float x is cast to int before dividing. At x = 300, 300 / 634 + 1
    /// = 1, so the target is 634. At x = 634 the page becomes 2, which passes the limit, and
    /// nothing moves. This allows two pages: 0 and 634.
    /// </summary>
    public void OnClickNextButton()
    {
        // 컨텐츠 이동
        SpringPosition springPosition = _draggableCamera.GetComponent<SpringPosition>();
        // A SpringPosition is added the first time and reused afterwards.
        if (springPosition == null)
        {
            springPosition = _draggableCamera.gameObject.AddComponent<SpringPosition>();
        }

        int currCamWidth = (int)_draggableCamera.transform.localPosition.x / (int)_camMoveWidth + 1;
        if (currCamWidth > 1)
        {
            return;
        }

        springPosition.target = new Vector3(currCamWidth * _camMoveWidth, 0.0f, _camMoveZ);
        // The target is in local space, matching the localPosition read by Update and the page
        // math.
        springPosition.worldSpace = false;
        springPosition.strength = 13f;
        springPosition.enabled = true;

    }

    /// <summary>
    /// Moves one page left. Subtracting 1 before dividing makes a camera sitting exactly on a page
    /// edge go back a full page. At x = 634, 633 / 634 = 0, so the target is 0. At x = 700, 699 /
    /// 634 = 1, so the target is 634.
    /// </summary>
    public void OnClickPrevButton()
    {
        // 컨텐츠 이동
        SpringPosition springPosition = _draggableCamera.GetComponent<SpringPosition>();
        if (springPosition == null)
        {
            springPosition = _draggableCamera.gameObject.AddComponent<SpringPosition>();
        }

        int currCamWidth = ((int)_draggableCamera.transform.localPosition.x - 1) / (int)_camMoveWidth;
        if (currCamWidth < 0)
        {
            return;
        }

        springPosition.target = new Vector3(currCamWidth * _camMoveWidth, 0.0f, _camMoveZ);
        springPosition.worldSpace = false;
        springPosition.strength = 13f;
        springPosition.enabled = true;

    }

}
