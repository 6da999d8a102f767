/*
 * Runs the login scene. A per-frame state machine in Update moves through CDN connection, bundle
 * download, table loading and game-server connection, while outside callbacks (CdnDownStart,
 * SetCdnDownloadCheck, OnCDNInfo, OnBundleTableDownload) change the shared _state. After login,
 * OnRecvLoginInfo counts the four info replies, sending follow-up requests for each, and sends a
 * single login-notice request once all four have arrived. Recv_LoginNotice either loads the UI
 * scene at once or walks the notices through PrcNoticeNumber and HideNotice. A notice can be
 * hidden for the rest of the day through a PlayerPrefs key per notice index. Start must register
 * the LoginNotice handler before that request is answered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginMain: MonoBehaviour
{
    /// <summary>
    /// Kinds of login reply passed to OnRecvLoginInfo; each one sets exactly one of the four _recv
    /// flags below.
    /// </summary>
    public enum LoginRecvInfoType
    {
        kUserInfo,
        kHeroInven,
        kGuardianInfo,
        kAchieve,
    }
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the kWaitLoadingTable branch of Update checks it
    /// before calling ConnectGameServer.
    /// </summary>
    public static LoginMain Instance;

    /// <summary>
    /// Latest notice reply; PrcNoticeNumber reads its img_url and link_url arrays by
    /// loginNoticeCount, then each entry by the country number.
    /// </summary>
    private S2C_LoginNotice loginNotice;

    #region UI
    public UIRoot _loginUIRoot;
    public GameObject _loadPanelObj;
    public UILabel  _label_TotalProgress;
    public UILabel _label_CurFileProgress;
    public UISprite _sprite_CurProgress;
    public UILabel _staticLabel_DownloadTip;

    /// <summary>
    /// One flag per LoginRecvInfoType; only when all four are true does OnRecvLoginInfo send the
    /// login-notice request.
    /// </summary>
    bool _recvUserInfo = false;
    bool _recvHeroInven = false;
    bool _recvGuardian = false;
    bool _recvAchieveInfo = false;

    /// <summary>
    /// Stays false until Start has applied sound, screen-sleep and panel settings, and becomes true
    /// before Start begins waiting for PacketManager.
    /// </summary>
    public bool _bStarted = false;
    #endregion

    public UILabel _versionLabel;
    #region STATE......
    private LoginState State = LoginState.kStateNone;

    /// <summary>
    /// Update acts only on kCDNInfoServerConnect, kBundleDownload and kWaitLoadingTable; every
    /// other state is a wait that some callback or coroutine ends.
    /// </summary>
    public enum LoginState
    {
        kStateNone,
        kPlayPrologue,
        kVersionCheck,
        kCDNInfoServerConnect,		//CDN 서버에 커넥션 수행
        kCDNInfoWait,				//서버 커넥션 응답 대기
        kHSPLoginWait,				//HSP 로그인 응답 대기
        kBundleTableDownload,
        kBundleDownload,
        kWaitLoadingTable,
        kWaitLoginServerConnect,	//대망의 로그인 서버 접속
        kLogin,
        kLoginWait,
    }
    
    public LoginState _state
    {
        get { return State; }
        set { State = value; }
    }
    #endregion

    public DownloadSprite _loginNoticeSprite;
    public GameObject _loginNoticeObj;
    public UIToggle _noticeTodayViewCheck;
    public UISprite _noticeCheck;
    public UILabel _txt_noticeTodayView;
    /// <summary>
    /// Link for the notice on screen; null or empty makes OnLoginNoticeClick do nothing.
    /// </summary>
    string loginNoticeLinkUrl = string.Empty;

    bool _isSetDeviceToken =  false;
    public string _deviceToken = null;
    public string _pushKey = null;

    /// <summary>
    /// Keeps the notice request to one send even if more info replies arrive after all four flags
    /// are set.
    /// </summary>
    bool _isSendLoginNotice = false;
    /// <summary>
    /// Index of the current notice in both URL arrays; reset to 0 when the request is sent and
    /// moved forward past skipped or dismissed notices.
    /// </summary>
    int loginNoticeCount = 0;
    /// <summary>
    /// Set by LoadUIScene; once true, PrcNoticeNumber stops showing notices and goes straight back
    /// to LoadUIScene.
    /// </summary>
    private bool isLoading = false;

    void Awake()
    {
        Instance = this;
        _state = LoginState.kStateNone;

        {
            // Both text tables are loaded from the package in Awake, so they are ready before
            // Start and the first Update.
            TextAsset tabletext = ResourceManager.Instance.RetrieveObject<TextAsset>(LanguageManager.GetXmlInPackagePath() + "PrologueTable");
            DataTable.InitializeTable(tabletext.ToString(), "PrologueTable");

            tabletext = ResourceManager.Instance.RetrieveObject<TextAsset>(LanguageManager.GetXmlInPackagePath() + "InGameSystemMessageTable");
            DataTable.InitializeTable(tabletext.ToString(), "InGameSystemMessage");
        }

        loginNoticeCount = 0;
		PlatformHelper.Instance.RegistPush();
    }

    #region Login Logic
    public void ChangeState(LoginState state)
    {
        _state = state;
    }

	/// <summary>
	/// Runs as a coroutine: setup happens at once, then PacketManager is polled every 0.1 s until
	/// it exists, and only then is the notice handler registered.
	/// </summary>
	IEnumerator Start()
	{
		_bStarted = false;

        SoundManager.Instance.m_musicOnOff = PlayerPrefs.GetInt("BGM", 1);
        SoundManager.Instance.m_soundOnOff = PlayerPrefs.GetInt("SoundOnOff", 1);

        // With both music and effects switched off, the whole listener is muted rather than each
        // source.
        if (SoundManager.Instance.m_musicOnOff == 0 && SoundManager.Instance.m_soundOnOff == 0)
        {
            AudioListener.volume = 0;
        }

        SoundManager.Instance.PlayMusic("GOD_Title_BGM_MASTER");
        
        // -2 is Unity's SleepTimeout.SystemSetting; any other saved value, including the default
        // 0, gives -1, NeverSleep.
        int _playerScreenSleep = PlayerPrefs.GetInt("ScreenSleep", 0);

        if (_playerScreenSleep == -2)
        {
            Screen.sleepTimeout = -2;
        }
        else
        {
            Screen.sleepTimeout = -1;
        }

		_loadPanelObj.SetActive(false);
		_bStarted = true;

        while (PacketManager.Instance == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // An existing entry is overwritten rather than added again, so the LoginNotice handler
        // always points at this instance.
        if (!PacketManager.Instance._packetEvent.ContainsKey(PacketType.LoginNotice))
        {
            PacketManager.Instance._packetEvent.Add(PacketType.LoginNotice, new EventHandler(Recv_LoginNotice));
        }
        else
        {
            PacketManager.Instance._packetEvent[PacketType.LoginNotice] = new EventHandler(Recv_LoginNotice);
        }
	}

    /// <summary>
    /// Update handles the new state on its next frame: it moves to kCDNInfoWait and connects.
    /// </summary>
    public void CdnDownStart()
    {
        _state = LoginState.kCDNInfoServerConnect;
    }

    void OnDestroy()
    {
        Instance = null;
    }
   
    /// <summary>
    /// Replies may come in any order: each case sets its flag and sends its follow-up requests, and
    /// the check at the end fires once every flag is true.
    /// </summary>
    public void OnRecvLoginInfo(LoginRecvInfoType infoType)
    {
        switch (infoType)
        {
            case LoginRecvInfoType.kUserInfo :
                PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Info();
                PvpTeamManager.Instance.Send_C2S_PvpInfo();
                if (HeroInven.Instance != null)
                {
                    HeroInven.Instance.Send_C2S_Hero_Skill_Order_List();
                    HeroInven.Instance.Send_C2S_Hero_Inven();
                }
                _recvUserInfo = true;
                if (PlatformHelper.Instance != null)
                  PlatformHelper.Instance.SendHSPUserLevel("login"); // 로그인시점에 계정레벨은 유지 상태이므로.
                break;
            case LoginRecvInfoType.kHeroInven :
                if (TownInfo.Instance != null)
                {
                    TownInfo.Instance.Send_C2S_Guardian_List(ClientSocket.Instance._loginResult.userID);
                }
                if (ItemInven.Instance != null)
                {
                    ItemInven.Instance.Send_C2S_Item_Inven();
                    // The hero-inventory flag is set only inside this check, so with no ItemInven
                    // instance the all-four condition below stays false.
                    _recvHeroInven = true;
                }
                UserInfo.Instance.Send_C2S_Costume_Inven();
                if (EquipInven.Instance != null)
                {
                    EquipInven.Instance.Send_C2S_Equip_Inven();
                }
                break;
            case LoginRecvInfoType.kGuardianInfo :
                if(AchieveStorage.Instance != null)
                {
                    AchieveStorage.Instance.Send_C2S_Achieve_List(AchieveStorage.UpdateType.kBegin);
                }
                _recvGuardian = true;
                break;
            case LoginRecvInfoType.kAchieve :
                _recvAchieveInfo = true;
                break;
        }

        if(!_isSendLoginNotice && _recvUserInfo && _recvHeroInven && _recvGuardian && _recvAchieveInfo)
        {
            _isSendLoginNotice = true;
            UserInfo.Instance.Send_C2S_Event_List();
            UserInfo.Instance.Send_Event_Gather_List();
            UserInfo.Instance.Send_C2S_Event_Gather_RankRewardList();
            TownInfo.Instance.Send_C2S_Town_Battle_History(false);
            CPacket packet = new CPacket();
            C2S_LoginNotice loginNotice = new C2S_LoginNotice();
            packet.AddBsonPacket(loginNotice, PacketType.LoginNotice);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
            // Starts the notice walk from the first entry for the reply this request brings.
            loginNoticeCount = 0;
        }
    }

    /// <summary>
    /// An inactive notice goes straight to the UI scene; an active one starts the walk at
    /// loginNoticeCount.
    /// </summary>
    private void Recv_LoginNotice(CPacket packet)
    {
        loginNotice = packet.GetBsonPacket<S2C_LoginNotice>();

        if (!loginNotice.isActive)
        {
            LoadUIScene();
            return;
        }
        else
        {
            ShowNotice();
        }
    }

    /// <summary>
    /// Walks the notices by recursion, one call per skipped index. Example: with three images,
    /// notice 0 has no image for this country so the count becomes 1, notice 1 was hidden today so
    /// it becomes 2, and notice 2 is shown. When the count reaches img_url.Length, the UI scene
    /// loads. The depth is bounded by the array length.
    /// </summary>
    public void PrcNoticeNumber()
    {
        if(isLoading)
        {
            LoadUIScene();
            return;
        }

        if (loginNotice != null && loginNotice.img_url.Length > 0 && loginNoticeCount < loginNotice.img_url.Length)
        {
            // A notice with no image for the current country is skipped.
            if (!loginNotice.img_url[loginNoticeCount].ContainsKey((int)CountryManager.GetCountry()))
            {
                loginNoticeCount++;
                PrcNoticeNumber();
                return;
            }
            // The key exists only after HideNotice saved a date for this index; CheckDateTimePopup
            // then shows the notice again only on a later day.
            if (PlayerPrefs.HasKey(string.Format("loginnotice{0}",loginNoticeCount)))
            {
                if(CheckDateTimePopup())
                {
                    // link_url may be shorter than img_url, so its length is checked before it is
                    // indexed.
                    if (loginNotice.link_url.Length > loginNoticeCount && loginNotice.link_url[loginNoticeCount].ContainsKey((int)CountryManager.GetCountry()))
                    {
                        loginNoticeLinkUrl = loginNotice.link_url[loginNoticeCount][(int)CountryManager.GetCountry()];
                    }
                    else
                    {
                        loginNoticeLinkUrl = null; // 링크 없으면 안날라와요
                    }
                    _loginNoticeObj.SetActive(true);
                    _txt_noticeTodayView.text = InGameMessageTable.GetPropertyFromLanguage("EventPopup_Txt_Compulsion");
                    // The image and the link are looked up by the country number. A notice with no
                    // image for the current country was skipped above.
                    _loginNoticeSprite.SetTexture(loginNotice.img_url[loginNoticeCount][(int)CountryManager.GetCountry()], new UnityEngine.Vector2(1280, 720));
                }
                else
                {
                    loginNoticeCount++;
                    PrcNoticeNumber();
                }
            }
            else
            {
                if (loginNotice.link_url.Length > loginNoticeCount && loginNotice.link_url[loginNoticeCount].ContainsKey((int)CountryManager.GetCountry()))
                {
                    loginNoticeLinkUrl = loginNotice.link_url[loginNoticeCount][(int)CountryManager.GetCountry()];
                }
                else
                {
                    loginNoticeLinkUrl = null; // 링크 없으면 안날라와요
                }
                _loginNoticeObj.SetActive(true);
                _txt_noticeTodayView.text = InGameMessageTable.GetPropertyFromLanguage("EventPopup_Txt_Compulsion");
                _loginNoticeSprite.SetTexture(loginNotice.img_url[loginNoticeCount][(int)CountryManager.GetCountry()], new UnityEngine.Vector2(1280, 720));
            }
        }
        else
        {
            LoadUIScene();
            return;
        }
    }

    public void ShowNotice()
    {
        PrcNoticeNumber();
    }

    /// <summary>
    /// Does nothing unless the checkbox is ticked. When ticked, it saves the current time under
    /// this index's key, clears the box and moves on to the next notice.
    /// </summary>
    public void HideNotice()
    {
        if(_noticeTodayViewCheck.value)
        {
            PlayerPrefs.SetString(string.Format("loginnotice{0}",loginNoticeCount), System.DateTime.Now.ToString());
            PlayerPrefs.Save();
            _noticeTodayViewCheck.value = false;

            loginNoticeCount++;
            ShowNotice();
        }
    }

    /// <summary>
    /// isLoading is set first, so any later PrcNoticeNumber call, such as one from HideNotice, goes
    /// straight here instead of showing another notice.
    /// </summary>
    public void LoadUIScene()
    {
        isLoading = true;

        if (_loginNoticeObj != null)
            _loginNoticeObj.SetActive(false);

        if (_loadPanelObj != null)
            _loadPanelObj.SetActive(false);

        LoginLoadingUI.Instance.LoadSecene("UIScene");
    }

    public void SetCdnDownloadCheck()
    {
        StartCoroutine("CdnDownloadCheck");
    }
    #endregion
    #region UI 처리

    /// <summary>
    /// Shows the connecting UI and polls every 0.1 s until the ACCEPT_TERMS key exists, then hands
    /// control to BundleDownload through Update.
    /// </summary>
    IEnumerator CdnDownloadCheck()
    {
		ConnectUI.Instance.Show();
        _cdnWaitTimer = Time.realtimeSinceStartup;
        // 수락 회면에서 버튼을 눌렀을때 
        // 시간 체크를 하지 않는 경우가 많아 
        // 시간 체크는 하지 않게 한다.
        while (!PlayerPrefs.HasKey("ACCEPT_TERMS"))
        {
            yield return new WaitForSeconds(0.1f);
        }
        _state = LoginState.kBundleDownload;
    }

	/// <summary>
	/// BundleDownload runs every frame, so this flag makes the table load start only once.
	/// </summary>
	private bool _bDownloadOK = false;
    private float _cdnWaitTimer = 0.0f;
    /// <summary>
    /// Called every frame while in kBundleDownload. Without bundles, tables load at once. With a
    /// patch, it waits for the bundles and then for the prologue to loop before loading. Without a
    /// patch, it shows progress until the bundles are loaded. If _bAgree is false, nothing happens
    /// and the state stays the same.
    /// </summary>
    void BundleDownload()
    {
        if (ResourceManager.Instance._bUseBundle)
        {
            
            if (ResourceManager.Instance._bAgree )
            {
                if (ResourceManager.Instance._bNeedPatch)
                {
                    if (ResourceManager.Instance._bBundleLoaded)
                    {
                        if (!_bDownloadOK)
                        {
                            if( PrologueUI.Instance.LoopPlay == true )
                            {
                                _bDownloadOK = true;
                                PrologueUI.Instance.Hide();
                                DataTable.Instance.CorLoadTableFromPC();
                                _state = LoginState.kWaitLoadingTable;
                            }
                            else
                            {
                                PrologueUI.Instance.ShowStartPanel();
                            }
                        }
                    }
                    else
                    {
                        if (!PrologueUI.Instance.gameObject.activeInHierarchy)
                        {
                            ConnectUI.Instance.Hide();
                            PrologueUI.Instance.Show();

                            PrologueUI.Instance.ShowDownloadUI();
                        }
                    }
                }
                else
                {
                    if (ResourceManager.Instance._bBundleLoaded)
                    {
                        if (!_bDownloadOK)
                        {
                            _bDownloadOK = true;
                            _loadPanelObj.SetActive(false);
                            DataTable.Instance.CorLoadTableFromPC();
                            _state = LoginState.kWaitLoadingTable;
                        }
                    }
                    else
                    {
                        if (!_loadPanelObj.activeInHierarchy)
                        {
                            _loadPanelObj.SetActive(true);
                        }

                        _label_TotalProgress.text = string.Empty;
                        // Example: _downloadCount 4 and _downloadEndCount 10 give (4+1)/10 = 0.5,
                        // and the label shows 50.
                        _sprite_CurProgress.fillAmount =
                            ((float)ResourceManager.Instance._downloadCount+1) /
                            ((float)ResourceManager.Instance._downloadEndCount);
                        _label_CurFileProgress.text =
                            string.Format(InGameSystemMessage.GetPropertyFromLanguage("Label_DownloadCurrentFileProgress"), 
                                                                                      (int)(_sprite_CurProgress.fillAmount*100.0f));
                    }
                }
            }
        }
        else
        {
            _loadPanelObj.SetActive(false);
            DataTable.Instance.CorLoadTableFromPC();
            _state = LoginState.kWaitLoadingTable;
        }
    }

	/// <summary>
	/// Update ignores kLoginWait, so the social login panel shown here drives the next step.
	/// </summary>
	public void Login()
	{
        SoundManager.Instance.PlayMusic("GOD_Title_BGM_MASTER");
        _loadPanelObj.SetActive(false);
		_state = LoginState.kLoginWait;
        SocialLoginPanel.Instance.Show();
	}
    #endregion
  
	void Update()
    {
        // Escape closes the topmost layer: an open notice skips to the UI scene, an open exit box
        // closes, and otherwise an exit box is shown that calls Main.OnExitGame.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if(_loginNoticeObj.activeInHierarchy)
            {
                LoadUIScene();
            }
            else if(ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
            {
                ExitMessageBoxUI.Instance.Hide();
            }
            else
            {
                ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("ExitGame"), Main.Instance.gameObject, "OnExitGame", InGameSystemMessage.GetPropertyFromLanguage("Ok"));
            }
        }
        
        switch (_state)
        {
            case LoginState.kCDNInfoServerConnect:
                // The state changes before the connect call, so the next frame does not connect
                // again.
                _state = LoginState.kCDNInfoWait;
                ClientSocket.Instance.ConnectLoginServer();
                break;

            case LoginState.kBundleTableDownload:
                break;

            case LoginState.kBundleDownload:
                BundleDownload();
                break;
            case LoginState.kWaitLoadingTable:
                if (DataTable.Instance.IsLoadingCompleate())
                {
                    if(ConnectUI.Instance != null)
                        ConnectUI.Instance.Hide();

                    if (Instance != null)
                    {
                        Instance.ConnectGameServer();
                    }
                    else
					{
						ClientSocket.Instance.ConnectLoginServer();
					}
                }
                break;
        }
    }

    /// <summary>
    /// Leaving kWaitLoadingTable stops Update from calling this again on later frames.
    /// </summary>
    public void ConnectGameServer()
    {
        ClientSocket.Instance.ConnectLoginServer();
        _state = LoginState.kWaitLoginServerConnect;
    }

    /// <summary>
    /// Update idles in kBundleTableDownload while ResourceManager loads; OnBundleTableDownload then
    /// moves on to kBundleDownload.
    /// </summary>
    public void OnCDNInfo()
    {
        ChangeState(LoginState.kBundleTableDownload);
        ResourceManager.Instance.StartBunddleLoad();
    }

    public void OnBundleTableDownload()
    {
        ChangeState(LoginState.kBundleDownload);        
    }

    public void OnLoginNoticeClick()
    {
        if(!string.IsNullOrEmpty(loginNoticeLinkUrl))
            Application.OpenURL(loginNoticeLinkUrl);
    }

    /// <summary>
    /// Returns false only when the saved date falls on today's calendar day. A missing key uses the
    /// default date in 2000, and an unparsable string also gives true. Example: saved yesterday at
    /// 23:59 and checked today at 00:01, the Day differs, so the result is true. The string is
    /// written and read with the current culture's format.
    /// </summary>
    public bool CheckDateTimePopup()
    {
        DateTime date;
        //GetString의 기본값,, PlayerPrefs is Overwrite Common
        string getDate = PlayerPrefs.GetString(string.Format("loginnotice{0}", loginNoticeCount),new DateTime(2000,1,1).ToString());
        if (DateTime.TryParse(getDate, out date))
        {
            //년            
            if (System.DateTime.Now.Year == date.Year)
            {
                //월
                if (System.DateTime.Now.Month == date.Month)
                {
                    //일
                    if (System.DateTime.Now.Day == date.Day)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        else
        {
            return true;
        }
    }
}
