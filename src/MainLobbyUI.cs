/*
 * Drives the main lobby screen. It works as a singleton MonoBehaviour that registers its packet
 * handlers in Awake, and on each Show it refreshes lock icons, camera, light and the party hero
 * models, then sends requests for new-sign bits, bingo state and content switches. Replies come
 * back through the registered handlers and toggle badges, buttons and timers. When
 * isOpenAnimationSet is true, Show starts PlayOpenAnimation, which runs the entry popups in a
 * fixed order: event popups and daily reward, looted history, the world boss reward then PvP
 * reward chain, the bingo effect, then the hero mix prompt or tutorial, and finally the review
 * request. Coroutines and packet handlers coordinate through shared flags such as isFirstShow,
 * isPlayingOpenAnim, isPvpReward and isWaitBingoEventPacket. Hide and the navigation handlers tear
 * down the hero models and stop every coroutine on this component.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

public class MainLobbyUI : MonoBehaviour
{
    /// <summary>
    /// Length of _newSigns and so the number of bits of S2C_Lobby_NewSign.newSign that the handler
    /// reads; the SIGN_ constants below are the bit positions 0 to 6.
    /// </summary>
    const int SIGN_ALL_TYPE = 7;

    //new Sign Mail
    const int SIGN_MAIL = 0;
    //new Sign Achieve
    const int SIGN_ACHIEVEMENT = 1;
    //new Sign Mail Exist
    const int SIGN_MAIL_EXIST = 2;
    // new Sign Friend Request
    const int SIGN_FRIEND_REQUEST = 3;
    // new Sign Friend Request Exist
    const int SIGN_FRIEND_REQUEST_EXIST = 4;
    //new Sign Friend
    const int SIGN_FRIEND = 5;
    //New Sign Guild Support
    const int SIGN_GUILD_SUPPORT = 6;


    /// <summary>
    /// Values passed as pkType to WaitUntilRecvData; that coroutine tests UPDATE_INVEN in both its
    /// wait condition and its switch.
    /// </summary>
    const int UPDATE_SIGN = 100;
    const int UPDATE_INVEN = 200;    
	
	/// <summary>
	/// Number of hero stage slots; it sizes _ch_Position and _mainLobby_Obj, and the slot children
	/// are looked up as CH01, CH02 and CH03.
	/// </summary>
	const int _ch_Position_Max = 3;
    /// <summary>
    /// Tag searched with FindGameObjectWithTag on the first Show; the light found is switched on in
    /// Show and off in Hide.
    /// </summary>
    const string LOBBY_LIGHT = "Lobby_Light";
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one other classes reach.
    /// </summary>
    public static MainLobbyUI Instance;
    public GameObject _uiObj;
    public ParticleSystem particle_gachButton;

    /// <summary>
    /// Only its Length is read: Recv_S2C_Lobby_NewSign uses it as the bit loop bound.
    /// </summary>
    private bool[] _newSigns = new bool[SIGN_ALL_TYPE];
    /// <summary>
    /// Cleared by Send_C2S_Lobby_NewSign and set by WaitUntilRecvData once both inventories report
    /// updated; a new-sign send during that wait just makes the wait poll again.
    /// </summary>
    private bool _isUpdate = false;

    /// <summary>
    /// Set by Recv_S2C_Review on any reply, so PlayOpenAnimation asks for the review state at most
    /// once per instance after a reply has arrived.
    /// </summary>
    private bool isReviewPopup = false;

    //Main Hero Icon.
    public UISprite sprite_hero_icon;
    public UISprite _sprite_get_month_item;

    public GameObject _townLobbyUI;
    public GameObject _effAccountLevelup;
    public UISprite[] _spriteNewFriends;
    public UISprite[] _spriteNewAchievements;
    public UISprite _spriteNewPictureBook;
    public UISprite _spriteNewHero;
    public UISprite _spriteNewGuildSupport;

    /// <summary>
    /// Replaced by an empty object when a request is sent and by the decoded reply when it arrives;
    /// GetNewSign returns whichever is current.
    /// </summary>
    private S2C_Lobby_NewSign _prLobbyNewSign;
    /// <summary>
    /// update_time from the last reply, sent back with the next request; while it is 0 the value
    /// stored in PlayerPrefs is sent instead.
    /// </summary>
    private long _signUpdateTime = 0L;
    /// <summary>
    /// Holds the achievement bit of the last reply, but only when both achievement badge sprites
    /// are present.
    /// </summary>
    private bool _isAchieveReward = false;
    public bool _isStartTutorial = false;

    private GameObject _protectiveShildEffectObj;

    //Christmas Event
    public GameObject _heroEventObj;

    /// <summary>
    /// Ensures the looted history coroutine is started only once per instance.
    /// </summary>
    private bool _isShowRecentLogoutLootedHistory = false;

    public UIToggle _buttonGoogle_Play;

    public Animation OpenAnimation;

    // 이벤트 표시
    public GameObject EventNewImageObj;
    public GameObject EventListButtonObj;
    public GameObject AdvQuestEventObj;

    public int invenCountBefore = 0;
    /// <summary>
    /// When true, HeroMixSelect never pushes its prompt and PlayTutorial no longer skips because of
    /// the mix state.
    /// </summary>
    private bool _preventHeroMixSelect = false;

   public GameObject _ch_Position_Group;
   /// <summary>
   /// Cache of instantiated hero models keyed by costume prefab name or hero DataCode, so a hero
   /// shown before is moved to its slot instead of instantiated again; SceneChangeFromLobby
   /// replaces it.
   /// </summary>
   public Dictionary<string, GameObject> _mainLobby_Obj_Dic;
   /// <summary>
   /// Model currently placed in each slot index; SetLobbyHeroObj hides all of them before placing
   /// the party again.
   /// </summary>
   public GameObject[] _mainLobby_Obj = new GameObject[_ch_Position_Max];
   
   /// <summary>
   /// Read by Show: when true, Show starts PlayOpenAnimation, which clears it again.
   /// </summary>
   public bool isOpenAnimationSet = false;
   private UnityEngine.GameObject _lobbyLight = null;

   /// <summary>
   /// Slot transforms under CH_Position_Group; SceneChangeFromLobby sets this to null so the next
   /// SetLobbyHeroObj searches for them again.
   /// </summary>
   private Transform[] _ch_Position = new Transform[_ch_Position_Max];

   /// <summary>
   /// Camera.main captured on the first Show; Show enables it and Hide disables it.
   /// </summary>
   private Camera _lobbyMainCamera = null;

   /// <summary>
   /// First camera whose name contains "UI Camera1", found in Awake; it stays null if no camera
   /// matches.
   /// </summary>
   public Camera _uiCameara1
   {
	   get; set;
   }
   
    /// <summary>
    /// 컨텐츠 오픈 레벨.
    /// </summary>
    public GameObject _castleButton_Lock;
    public GameObject _pvpButton_Lock;
    public GameObject _raidButton_Lock;
    public GameObject _obj_castle_lock_notice = null;
    public GameObject _obj_pvp_lock_notice = null;
    public GameObject _obj_raid_lock_notice = null;
    public UILabel _label_castle_lock_notice = null;
    public UILabel _label_pvp_lock_notice = null;
    public UILabel _label_raid_lock_notice = null;
	
	public GameObject _obj_my_castle_attack;
	
	public bool _saveFromAdvReady = false;
	
	public bool IsAchieveReward { get { return _isAchieveReward; } }

    public bool PreventHeroMixSelect { set { _preventHeroMixSelect = value; } }
	
	public UnityEngine.Camera LobbyMainCamera { get{ return _lobbyMainCamera;}  }

    /// <summary>
    /// True from Send_WolrdBossRaid_Reward until Recv_Reward; PlayOpenAnimation waits on it so the
    /// reward popups come after the daily reward and before the bingo effect.
    /// </summary>
    public bool isPvpReward = false;

    /// <summary>
    /// True while PlayOpenAnimation runs; the management coroutines wait until it clears before
    /// opening their screens.
    /// </summary>
    public bool isPlayingOpenAnim = false;

    [Header("EventPackage")]
    public GameObject obj_event_package = null;
    public UILabel static_label_btn_go= null;

    [Header("WorldBoss")]
    public GameObject obj_world_boss;
    public UILabel static_label_world_boss = null;
    public UILabel static_label_limit_time = null;

    [Header("SubMenu")]
    public GameObject obj_shop_sub_menu = null;
    public GameObject obj_castle_sub_menu = null;
    public UIToggle tgl_shop = null;
    public UIToggle tgl_castle = null;

    /// <summary>
    /// UI for one lobby hero slot; heroUiDatas is indexed by the same party member index as the
    /// slot transforms.
    /// </summary>
    [Serializable]
    public class HeroUiData
    {
        public UILabel name;
        public UISprite[] stars;
        public UITable table_stars;
    }
    public HeroUiData[] heroUiDatas;

    public UILabel Txt_btn_Adventure;
    public UILabel Txt_btn_Battle;
    public UILabel Txt_btn_Castle;
    public UILabel Txt_btn_Shop;
    public UILabel Txt_btn_Guild;
    public UILabel Txt_btn_PictureBook;
    public UILabel Txt_btn_Hero;
    public UILabel Txt_btn_Notice;
    public UILabel Txt_btn_Attend;
    public UILabel Txt_btn_Event;
    public UILabel Txt_btn_Friend;
    public UILabel Txt_btn_Achievement;
    public UILabel Txt_btn_Gacha;
    public UILabel Txt_btn_Castle_Join;
    public UILabel Txt_btn_ItemCreate;
    public UILabel Txt_btn_Costellation;
    public UILabel Txt_castle_defence;
    public GameObject obj_attend_event_Obj;
    public UILabel Txt_btn_Attend_Event;
    public GameObject attend_new_sign;

    public GameObject obj_Event_Mission;
    public UILabel Txt_btn_Event_Mission;
    public GameObject event_Mission_NewSign;

    // event bingo
    public GameObject obj_Bingo_Button;
    public UILabel Txt_btn_Bingo;
    public GameObject Obj_Bongo_NewSign;

    public GameObject _obj_protective_castle = null;	//보호막 오브젝트
    public GameObject worldBossTimeObj;
    public UILabel _label_worldBossTime;


    //Bingo Packet Up.
    public bool isWaitBingoEventPacket = false;
    /// <summary>
    /// True between Send_C2S_Lobby_NewSign and the end of its reply handler.
    /// </summary>
    private bool _isWaitNewSign = false;
    public UIToggle _subMenuToggle;
    public GameObject _subMenuObj;

    /// <summary>
    /// Blocks a second guild click until waitingUserinfoToGuildMain has received the user info.
    /// </summary>
    private bool isGuildMenuClick = false;

    /// <summary>
    /// Deactivating this GameObject at the end of setup delays OnEnable and Start until Show
    /// activates it. The packet handlers are registered here once for the component's lifetime, so
    /// they are not added again on every Show.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        _uiObj.SetActive(true);
        this.gameObject.SetActive(false);

        if(_obj_pvp_lock_notice != null)
            _obj_pvp_lock_notice.gameObject.SetActive(false);
        if(_obj_castle_lock_notice != null)
            _obj_castle_lock_notice.gameObject.SetActive(false);
        if (_obj_raid_lock_notice != null)
            _obj_raid_lock_notice.gameObject.SetActive(false);

        #region UI Camera1
		// Takes the first camera whose name contains "UI Camera1"; the break stops later matches
		// from replacing it.
		Camera[] cameraArray = Camera.allCameras;
		if(cameraArray != null)
		{
			for(int i = 0; i < cameraArray.Length; i++)
			{
				if(cameraArray[i].name.Contains("UI Camera1"))
				{
					_uiCameara1 = cameraArray[i];
					break;
				}
			}
		}
		#endregion
		
        PacketManager.Instance.AddPacket(PacketType.Lobby_NewSign, Recv_S2C_Lobby_NewSign);
        PacketManager.Instance.AddPacket(PacketType.PvP_Reward, Recv_Reward);
        PacketManager.Instance.AddPacket(PacketType.WorldBossRaid_Reward, Recv_WolrdBossRaid_Reward);
        PacketManager.Instance.AddPacket(PacketType.WorldBossRaid_TimeCheck, Recv_WorldBossTimeCheck);
        PacketManager.Instance.AddPacket(PacketType.Event_Mission_List, Recv_EventMission);
        PacketManager.Instance.AddPacket(PacketType.BingoLobbyEvent, Recv_BingoLobbyEvent);
        PacketManager.Instance.AddPacket(PacketType.Review, Recv_S2C_Review);
        PacketManager.Instance.AddPacket(PacketType.Review_Reward, Recv_S2C_Review_Reward);
    }

    /// <summary>
    /// Runs on the first activation through Show. The gacha particle is moved to render queue 3000,
    /// Unity's Transparent queue, so it draws in that queue regardless of its material's default.
    /// </summary>
    void Start()
    {
        if (TopInfoUI.Instance)
            TopInfoUI.Instance.Show();

        if (TutorialUI.Instance)
            TutorialUI.Instance.SetTutorialTable();

        _saveFromAdvReady = false;
        isOpenAnimationSet = false;

        this.particle_gachButton.renderer.material.renderQueue = 3000;
        obj_Event_Mission.SetActive(false);
    }
    #region Font Setting
    /// <summary>
    /// Called from Show only while isFirstShow is true. The three lock notices fill the level from
    /// the Note field of the matching GlobalTableData row into the shared "MainLobbyUI_Lock_Notice"
    /// format.
    /// </summary>
    void Localization()//In_Game_Language UPDATE
    {
        if (static_label_btn_go != null)
            static_label_btn_go.text = InGameMessageTable.GetPropertyFromLanguage("static_label_btn_go");

        if (_label_castle_lock_notice != null)
            _label_castle_lock_notice.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("MainLobbyUI_Lock_Notice"), Table<GlobalTableData>.GetProperty("CastleLimitLevel").Note);

        if (_label_pvp_lock_notice != null)
            _label_pvp_lock_notice.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("MainLobbyUI_Lock_Notice"), Table<GlobalTableData>.GetProperty("PvpModeLimitLevel").Note);
        if (_label_raid_lock_notice != null)
            _label_raid_lock_notice.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("MainLobbyUI_Lock_Notice"), Table<GlobalTableData>.GetProperty("BossDungenOpenLevel").Note);

        this.Txt_btn_Adventure.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_AdvStart");
        this.Txt_btn_Battle.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_TeamBattle");
        this.Txt_btn_Castle.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Town");
        this.Txt_btn_Shop.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Shop");
        this.Txt_btn_Guild.text = InGameMessageTable.GetPropertyFromLanguage("Guild");
        this.Txt_btn_PictureBook.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_PictureBook");
        this.Txt_btn_Hero.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Hero");
        this.Txt_btn_Notice.text = InGameMessageTable.GetPropertyFromLanguage("Txt_MainLobby_Notice_Btn");
        this.Txt_btn_Attend.text = InGameMessageTable.GetPropertyFromLanguage("Txt_MainLobby_Attend_Btn");
        this.Txt_btn_Event.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Event_Menu");
        this.Txt_btn_Friend.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Friend");
        this.Txt_btn_Achievement.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Achievement");
        this.Txt_btn_Gacha.text = InGameMessageTable.GetPropertyFromLanguage("MainLobbyUI_ShopGacha_Button");
        this.Txt_btn_Castle_Join.text = InGameMessageTable.GetPropertyFromLanguage("Txt_MainLobby_CastleJoin");
        this.Txt_btn_ItemCreate.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Make");
        this.Txt_btn_Costellation.text = InGameMessageTable.GetPropertyFromLanguage("Constell_TopInfo_Title");
        this.Txt_btn_Attend_Event.text = InGameMessageTable.GetPropertyFromLanguage("Attend_Event");
        this.Txt_castle_defence.text = InGameMessageTable.GetPropertyFromLanguage("PlunderShildOn");
    }
    #endregion
	
    public void SetVisibleEventListButton()
    {
        EventListButtonObj.SetActive(UserInfo.Instance.IsActiveEventCount() > 0);
    }

    /// <summary>
    /// Runs the entry sequence after Show when isOpenAnimationSet is true. Each step polls until
    /// the previous popup or request is done, so the popups appear one after another rather than
    /// stacked. Steps: attend check, event popups and daily reward, looted history, open animation,
    /// daily reward show, world boss then PvP reward, bingo effect, hero mix prompt or tutorial,
    /// event popup request, review request.
    /// </summary>
    IEnumerator PlayOpenAnimation()
    {
        isPlayingOpenAnim = true;
        // Waits one frame so the rest of Show finishes before the sequence starts.
        yield return new WaitForEndOfFrame();
        UserInfo.Instance.Attend_Event_Check();
        if (isOpenAnimationSet)
        {
            ConnectUI.Instance._isOpenAnimDonHide = false;
            while (BigSizeEventPopupUI.Instance._uiObj.activeInHierarchy ||
                BigSizeEventPopupUI.Instance._isWaitPacket == true)
                yield return new WaitForSeconds(0.01f);

            while (DailyRewardUI.Instance._isPlay)
                yield return new WaitForSeconds(0.01f);
            // ConnectUI._isOpenAnimDonHide is released while the popups above run, held true again
            // until the open animation ends and released before the lobby's own popups.
            // ConnectUI reads this flag.
            ConnectUI.Instance._isOpenAnimDonHide = true;
        }
        isOpenAnimationSet = false;

        // The looted history coroutine is started only on the first pass, guarded by
        // _isShowRecentLogoutLootedHistory.
        if (!_isShowRecentLogoutLootedHistory)
        {
            StopCoroutine(ShowRecentLogoutLootedHistory());
            StartCoroutine(ShowRecentLogoutLootedHistory());
            _isShowRecentLogoutLootedHistory = true;
        }

        // Hides a shop left open from earlier so it does not cover the entry popups.
        if (ShopUI.Instance != null && ShopUI.Instance.gameObject.activeSelf)
        {
            ShopUI.Instance.gameObject.SetActive(false);
        }

        // Blocks until the lobby open animation ends, or passes at once if there is no Animation.
        while (this.OpenAnimation != null && this.OpenAnimation.isPlaying)
            yield return new WaitForSeconds(0.01f);

        ConnectUI.Instance._isOpenAnimDonHide = false;
        // Lets the looted history popup, if shown, close before the daily reward appears.
        while (LootedHistoryUI.Instance != null && LootedHistoryUI.Instance.gameObject.activeInHierarchy == true)
            yield return new WaitForSeconds(0.1f);

        if (DailyRewardUI.Instance != null)
            DailyRewardUI.Instance.Show();

        while (DailyRewardUI.Instance != null && DailyRewardUI.Instance.gameObject.activeInHierarchy == true)
            yield return new WaitForSeconds(0.1f);

        // Starts the reward chain: Send_WolrdBossRaid_Reward sets isPvpReward, its reply triggers
        // the PvP reward request, and Recv_Reward clears the flag. The loop below waits for all of
        // that.
        isPvpReward = false;
        Send_WolrdBossRaid_Reward();

        while (isPvpReward == true)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Waits for the PvP reward popup that Recv_Reward may have opened.
        while (PvpTeamRewardPopup.Instance != null && PvpTeamRewardPopup.Instance.gameObject.activeSelf == true)
            yield return new WaitForSeconds(0.1f);

        if(isWaitBingoEventPacket)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // The bingo effect plays only when the last bingo reply succeeded and at least one number
        // was drawn; the coroutine then waits until the effect hides itself.
        if (BingoEventUI.Instance._s2c_BingoEvent != null && BingoEventUI.Instance._s2c_BingoEvent.result == 0
            && BingoGetPopupUI.Instance.getNumber != null && BingoGetPopupUI.Instance.getNumber.Count > 0)
        {
            BingoLobbyEffect.Instance.Show();
            yield return new WaitForSeconds(0.1f);
            while (BingoLobbyEffect.Instance.gameObject.activeSelf == true)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        // Clears the drawn numbers after a successful bingo reply so the next pass of this
        // sequence does not replay the effect for them.
        if (BingoEventUI.Instance._s2c_BingoEvent != null && BingoEventUI.Instance._s2c_BingoEvent.result == 0)
        {
            BingoGetPopupUI.Instance.getNumber = new List<int>();
        }

        // HeroMixSelect pushes the mix prompt when a mix is pending; only when it returns false
        // does the tutorial start, so the two never appear together.
        if (!HeroMixSelect())
        {
            StopCoroutine("PlayTutorial");
            StartCoroutine("PlayTutorial");
        }

        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kMainLobby);

        // The review request goes out only once per instance and only at account level 5 or above,
        // with no tutorial playing.
        if (!isReviewPopup && TutorialUI.Instance && !TutorialUI.Instance.IsPlaying &&
            UserInfo.Instance.UserInfoData.accountInfo.level >= 5)
        {
            Send_C2S_Review();
        }

        // From here on, OnEnable, Show and TownLobbyUIObjectShow restart the tutorial coroutine
        // themselves.
        isFirstShow = false;
        isPlayingOpenAnim = false;
    }

    //보상 요청
    void Send_WolrdBossRaid_Reward()
    {

        // Set before sending so PlayOpenAnimation already waits when this returns.
        isPvpReward = true;
        CPacket msg = new CPacket();
        C2S_WolrdBossRaid_Reward bosslist = new C2S_WolrdBossRaid_Reward();
        msg.AddBsonPacket(bosslist, PacketType.WorldBossRaid_Reward);

        ClientSocket.Instance.SendPacketWaitRequest(msg);

    }

    /// <summary>
    /// Ignores the reply's content and goes on to the PvP reward request, so that request is sent
    /// only after the world boss reward reply.
    /// </summary>
    void Recv_WolrdBossRaid_Reward(CPacket packet)
    {
        Send_PvpArena_Reward();
    }

    

    void Send_PvpArena_Reward()
    {
        CPacket msg = new CPacket();
        C2S_Pvp_Reward roomlist = new C2S_Pvp_Reward();
        msg.AddBsonPacket(roomlist, PacketType.PvP_Reward);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }

    /// <summary>
    /// Clears isPvpReward before anything else, so PlayOpenAnimation continues even when the packet
    /// is null or the result is non-zero; the popup is shown only on result 0.
    /// </summary>
    void Recv_Reward(CPacket packet)
    {
        isPvpReward = false;
        if (packet != null)
        {
            S2C_Pvp_Reward resultSlot = packet.GetBsonPacket<S2C_Pvp_Reward>();

            if (resultSlot.result == 0)
            {
                PvpTeamRewardPopup.Instance.Show(resultSlot);
            }
        }
    }
    /// <summary>
    /// Cleared only at the end of PlayOpenAnimation. Until then Show calls Localization on every
    /// call, and OnEnable, TownLobbyUIObjectShow and the new-sign handler skip the tutorial and
    /// achievement notify.
    /// </summary>
    bool isFirstShow = true;
    /// <summary>
    /// Runs when Show activates the object, before the rest of Show. The world boss time request
    /// sent here starts the countdown in its reply handler.
    /// </summary>
    void OnEnable()
    {
        if (AccountUI.Instance != null)
            AccountUI.Instance.SetAcountData();

        OnReleaseProtectedShield();

        if (isFirstShow == false)
        {
            StopCoroutine("PlayTutorial");
            StartCoroutine("PlayTutorial");
        }

        if (AdvQuestUI.Instance != null)
            AdvQuestUI.Instance.Hide();

        Send_WorldBossTimeCheck();

    }

    /// <summary>
    /// Hides the PvP and castle lock notices, because deactivation stops CoWaitSetRemoveLockIcon
    /// before it can hide them after its 2 seconds.
    /// </summary>
    void OnDisable()
    {
        if(_obj_pvp_lock_notice != null)
            _obj_pvp_lock_notice.gameObject.SetActive(false);
        if (_obj_castle_lock_notice != null)
            _obj_castle_lock_notice.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Polls every 0.01 s until no requests are pending and no message box, event popup or daily
    /// reward is visible; then shows the looted history, but only at account level 3 or above.
    /// </summary>
    IEnumerator ShowRecentLogoutLootedHistory()
    {
        while (PacketManager.Instance._recvWaitPacketSeq.Count > 0
            || MessageBoxUI.Instance.gameObject.activeInHierarchy
            || BigSizeEventPopupUI.Instance._uiObj.activeInHierarchy
            || DailyRewardUI.Instance.gameObject.activeInHierarchy)
            yield return new WaitForSeconds(0.01f);

        if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null
                && UserInfo.Instance.UserInfoData.accountInfo != null && UserInfo.Instance.UserInfoData.accountInfo.level >= 3)
        {
            LootedHistoryUI.Instance.Show();
        }
    }
	
    /// <summary>
    /// Order matters here: activation runs OnEnable first, StopAllCoroutines then clears anything
    /// started so far, and coroutines this lobby needs are started after it. The castle mission and
    /// castle battle branches return early, so no hero models, camera, locks or requests are
    /// handled on that path.
    /// </summary>
    public void Show()
    {
        if (isFirstShow)
            Localization();

        Obj_Bongo_NewSign.SetActive(false);
        // WaitForSeconds uses scaled time, so the waits in this class would stall if timeScale
        // were left at 0.
        Time.timeScale = 1f;
        this.gameObject.SetActive(true);

        // Returning from a castle mission or battle goes straight back to the PvP mode screen once
        // loading ends, through WaitLoading.
        if (PvpModeUI.Instance.IsPvpModeUI)
        {
            if (PvpModeUI.Instance.CurUIType == PvpModeUI.PVPMODE_UITYPE.CastleMission)
            {
                StopCoroutine("WaitLoading");
                StartCoroutine("WaitLoading");
                return;
            }
            if (PvpModeUI.Instance.CurUIType == PvpModeUI.PVPMODE_UITYPE.CastleBattle)
            {
                StopCoroutine("WaitLoading");
                StartCoroutine("WaitLoading");
                return;
            }
        }

        SetLobbyHeroObj();
		
		if(_lobbyMainCamera == null)
		{
			if(Camera.main != null)
			{
				_lobbyMainCamera = Camera.main;
				if(_lobbyMainCamera.enabled == false)
				{
					_lobbyMainCamera.enabled = true;
				}
			}
		}
		else
		{
			if(_lobbyMainCamera.enabled == false)
			{
				_lobbyMainCamera.enabled = true;
			}
		}

        if (UserInfo.Instance != null)
            UserInfo.Instance.Send_C2S_Contents_Switch();

        // Stops every coroutine on this component, including the world boss timer started in
        // OnEnable and an earlier castle attack countdown. Anything that must survive has to be
        // started after this line.
        StopAllCoroutines();

        // Called after StopAllCoroutines so its ExpireTime countdown survives.
        CheckMyCastleAttack();

        // A tutorial that OnEnable started and that still waits for the town lock animation was
        // stopped above, so it starts again here.
        if (isFirstShow == false && MessageBoxUI.Instance._isLockAniPlayTown)
        {
            StopCoroutine("PlayTutorial");
            StartCoroutine("PlayTutorial");
        }

        UserInfo.Instance.Send_C2S_Event_List();

        // A lock icon shows while the level is below its threshold. Example: with a
        // PvpModeLimitLevel Note of 10, level 9 shows the PvP lock and level 10 hides it.
        if (UserInfo.Instance.UserInfoData.accountInfo.level >= AccountLevelTable.GetCatleOpenNeedLevel())
        {
            _castleButton_Lock.SetActive(false);
        }
        else
        {
            _castleButton_Lock.SetActive(true);
        }

        if (UserInfo.Instance.UserInfoData.accountInfo.level >= Table<GlobalTableData>.GetProperty("PvpModeLimitLevel").Note)
        {
            _pvpButton_Lock.SetActive(false);
        }
        else
        {
            _pvpButton_Lock.SetActive(true);
        }

        if (UserInfo.Instance.UserInfoData.accountInfo.level >= Table<GlobalTableData>.GetProperty("BossDungenOpenLevel").Note)
        {
            _raidButton_Lock.SetActive(false);
        }
        else
        {
            _raidButton_Lock.SetActive(true);
        }

        EventNewImageObj.SetActive(UserInfo.Instance.IsActiveEventCount() > 0);

        // The ConnectUI flag is set before the coroutine starts and stays set until
        // PlayOpenAnimation releases it.
        if (isOpenAnimationSet)
        {
            ConnectUI.Instance._isOpenAnimDonHide = true;
            StartCoroutine(PlayOpenAnimation());
        }
        else
        {
            isPlayingOpenAnim = false;
        }

        if(_lobbyLight == null)
        {
            _lobbyLight = GameObject.FindGameObjectWithTag(LOBBY_LIGHT);
            if(_lobbyLight != null)
            {
                _lobbyLight.SetActive(true);
            }
        }
        else
        {
            if(_lobbyLight != null)
            {
                _lobbyLight.SetActive(true);
            }
        }

        if(_sprite_get_month_item != null)
        {
            if (UserInfo.Instance.UserInfoData.isBuyMonthPackage)
            {
                _sprite_get_month_item.gameObject.SetActive(true);
            }
            else
            {
                _sprite_get_month_item.gameObject.SetActive(false);
            }
        }
        SetMainHeroIcon();

        // Redirects to the adventure lobby. The flag is cleared first so the Show path does not
        // repeat it. The requests below are still sent after OnAdventureLobbyClick has hidden this
        // object.
        if(_saveFromAdvReady == true)
        {
            _saveFromAdvReady = false;
            OnAdventureLobbyClick();
        }

        // The new-sign request is skipped while SomeoneUI is enabled.
        if (SomeoneUI.Instance == null || SomeoneUI.Instance.IsEnable == false)
            Send_C2S_Lobby_NewSign();

        Send_BingoLobbyEvent();
    }

    /// <summary>
    /// Shows the achievement notify when a reward is pending and the tutorial is absent or cleared;
    /// it ends without yielding.
    /// </summary>
    IEnumerator CheckAccountLevelup()
    {
        {
            if (_isAchieveReward && AchievementUI.Instance != null)
            {
                if (TutorialUI.Instance == null || TutorialUI.Instance.IsClearTutorial() == true)
                    AchievementUI.Instance.ShowNotify();
            }
        }
        yield break;
    }

    /// <summary>
    /// Waits frame by frame for loading to finish, then opens the PvP mode screen on the castle
    /// mission or castle battle tab it was on.
    /// </summary>
    IEnumerator WaitLoading()
    {
        while(LoadingUI.Instance.IsLoading)
        {
            yield return new WaitForEndOfFrame();
        }

        if (PvpModeUI.Instance.CurUIType == PvpModeUI.PVPMODE_UITYPE.CastleMission)
        {
            OnBattleButtonClick();
            PvpModeUI.Instance.OnClickMissionButton();
        }
        else if (PvpModeUI.Instance.CurUIType == PvpModeUI.PVPMODE_UITYPE.CastleBattle)
        {
            OnBattleButtonClick();
            PvpModeUI.Instance.OnClickCastleBattle();
        }
    }

    /// <summary>
    /// Disables the lobby camera and destroys the hero models before stopping coroutines and
    /// deactivating, so the next Show rebuilds the models from the party.
    /// </summary>
    public void Hide()
    {
		if(_lobbyMainCamera != null)
		{
			if(_lobbyMainCamera.enabled == true)
			{
				_lobbyMainCamera.enabled = false;
			}
		}

        SceneChangeFromLobby();

        StopAllCoroutines();
        this.gameObject.SetActive(false);

        if(_lobbyLight != null)
        {
            _lobbyLight.SetActive(false);
        }
    }

    /// <summary>
    /// While the castle is blocked (blockTime &gt; 0), shows the under-attack banner and restarts
    /// the countdown from blockTime seconds; otherwise hides the banner.
    /// </summary>
    public void CheckMyCastleAttack()
    {
        if(TownInfo.Instance != null && TownInfo.Instance.TownInfoData != null)
        {
            if (TownInfo.Instance.TownCheckUnderAttack.blockTime > 0)
            {
                if (_obj_my_castle_attack != null)
                {
                    _obj_my_castle_attack.gameObject.SetActive(true);
					StopCoroutine( ExpireTime(TownInfo.Instance.TownCheckUnderAttack.blockTime));
					StartCoroutine( ExpireTime(TownInfo.Instance.TownCheckUnderAttack.blockTime));
                }
            }
            else
            {
                if (_obj_my_castle_attack != null)
                {
                    _obj_my_castle_attack.gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnTownBattleLobbyClick()
    {
        AccountUI.Instance.SendCheckTownBattleJoin();
    }

    /// <summary>
    /// The tutorial is restarted here only after the first show has finished.
    /// </summary>
    public void TownLobbyUIObjectShow()
    {
        _townLobbyUI.SetActive(true);

        if(isFirstShow == false)
        {
            StopCoroutine("PlayTutorial");
            StartCoroutine("PlayTutorial");
        }
    }

    /// <summary>
    /// Mirrors HeroMixSelect: the tutorial path runs only when no mix is pending (mix_status_cnt
    /// not 2) or the prompt is suppressed. Either branch waits for the town lock animation; only
    /// the first then plays the tutorial, and only if one is due and none is playing.
    /// </summary>
    IEnumerator PlayTutorial()
    {
        if (HeroInven.Instance == null || HeroInven.Instance.HeroInvenData == null ||
            (2 != HeroInven.Instance.HeroInvenData.mix_status_cnt) ||
            _preventHeroMixSelect)
        {
            if (TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial() && TutorialUI.Instance.IsPlaying == false)
            {
                while (MessageBoxUI.Instance._isLockAniPlayTown)
                {
                    yield return new WaitForSeconds(0.1f);
                }

                TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kMainLobbyUI, this.gameObject);
            }
            else
            {
                while (MessageBoxUI.Instance._isLockAniPlayTown)
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
    }

	/// <summary>
	/// Only the hero inventory is requested; WaitUntilRecvData also needs ItemInven.IsUpdate, so it
	/// continues once both flags read true.
	/// </summary>
	public void OnItemInvenButtonClick()
	{
		if(HeroInven.Instance != null && ItemInven.Instance != null)
		{
			HeroInven.Instance.Send_C2S_Hero_Inven();
			
			StopCoroutine("WaitUntilRecvData");
			StartCoroutine("WaitUntilRecvData", UPDATE_INVEN);
		}
	}

    /// <summary>
    /// The event-count request is skipped while a quest repeats automatically.
    /// </summary>
    public void OnAdventureLobbyClick()
    {
        if (BigSizeEventPopupUI.Instance != null && QuestManager.Instance.IsAutoRepeat == false)
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kAdvClick);

        QuestLobbyUI.Instance.Show();
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kQuestLobby);
        Hide();
    }

    public void OnGotoAdventureLobbyWithNextAreaPlay()
    {
        QuestLobbyUI.Instance.NextAdvPlayShow();
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kQuestLobby);
        Hide();
    }

    public void OnBattleButtonClick()
    {
        PvpModeUI.Instance.Show();
        this.Hide();
    }

    public void OnStartGameOption()
    {
        /* 게임옵션 분리. */
        GameOptionsUI.Instance.gameObject.SetActive(true);
    }


    public void OnFriendButtonClick()
    {
        this.Hide();
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kFriendUI);
		FriendUI.Instance.Show();
    }

    /// <summary>
    /// Opens nothing directly; it requests the achievement list with UpdateType.kShow and calls
    /// AccountUI.SetAdvBeforeLevel.
    /// </summary>
    public void OnAchievementButtonClick()
    {
        if (AchieveStorage.Instance != null)
        {
            AchieveStorage.Instance.Send_C2S_Achieve_List(AchieveStorage.UpdateType.kShow);
        }

        if (AccountUI.Instance != null)
            AccountUI.Instance.SetAdvBeforeLevel();
    }

    public void OnClickItemManagement()
    {
        PictureBookUI.Instance.Show();
        this.Hide();
    }

    /// <summary>
    /// Tab for the next hero management open: 0 opens hero info, 1 opens inventory, anything else
    /// opens the default. It is reset to -1 after use.
    /// </summary>
    int _managementTgl = -1;
    public int ManageTgl { set { _managementTgl = value; } }

    public void OnClickHeroManagement()
    {
        StopCoroutine("WaitHeroManagementData");
        StartCoroutine("WaitHeroManagementData", _managementTgl);
    }

    /// <summary>
    /// Requests hero, equipment and item inventories one after another, each waiting on its
    /// IsUpdate flag; the loops have no timeout. It then waits for the open animation, releases
    /// ConnectUI's flag and opens the hero management screen. Nothing happens if any of the three
    /// inventory singletons is missing.
    /// </summary>
    IEnumerator WaitHeroManagementData(int tgl)
    {
        if (HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
        {
            HeroInven.Instance.Send_C2S_Hero_Inven();
            while (!HeroInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            EquipInven.Instance.Send_C2S_Equip_Inven();
            while (!EquipInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            ItemInven.Instance.Send_C2S_Item_Inven();
            while (!ItemInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            while (isPlayingOpenAnim)
                yield return new WaitForSeconds(0.1f);

            if (ConnectUI.Instance._isOpenAnimDonHide)
            {
                ConnectUI.Instance._isOpenAnimDonHide = false;
            }

            if (ManagementUI.Instance)
            {
                // Registers the return callback before the screen opens, so leaving management
                // calls OnAfterHeroManagement.
                ManagementUI.AfterExitManagementDel = OnAfterHeroManagement;

                // Example: ManageTgl = 1 turns on the inventory toggle and passes it to
                // OnClickToggle, so the screen opens on that tab.
                if (tgl == 0)
                {
                    ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroManageUI);
                    HeroManageUI.Instance._tglHeroInfo.value = true;
                    HeroManageUI.Instance.OnClickToggle(HeroManageUI.Instance._tglHeroInfo);
                }
                else if (tgl == 1)
                {
                    ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroManageUI);
                    HeroManageUI.Instance._tglInventory.value = true;
                    HeroManageUI.Instance.OnClickToggle(HeroManageUI.Instance._tglInventory);
                }
                else
                {
                    ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroManageUI);
                }

                _managementTgl = -1;
                this.Hide();
            }
        }
    }

    /// <summary>
    /// Stops when ContentsCheckMessage reports the hero content as unavailable.
    /// </summary>
    public void OnClickTeamManagement()
    {
		if (!UserInfo.Instance.ContentsCheckMessage(ContentsType.kHero))
		{
			return;
		}

        StopCoroutine("WaitTeamManagementData");
        StartCoroutine("WaitTeamManagementData");
    }

    /// <summary>
    /// Same inventory sequence as WaitHeroManagementData, but it opens the formation screen with
    /// its first formation button on.
    /// </summary>
    IEnumerator WaitTeamManagementData()
    {
        if (HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
        {
            HeroInven.Instance.Send_C2S_Hero_Inven();
            while (!HeroInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            EquipInven.Instance.Send_C2S_Equip_Inven();
            while (!EquipInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            ItemInven.Instance.Send_C2S_Item_Inven();
            while (!ItemInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            while (isPlayingOpenAnim)
                yield return new WaitForSeconds(0.1f);

            if (ConnectUI.Instance._isOpenAnimDonHide)
            {
                ConnectUI.Instance._isOpenAnimDonHide = false;
            }

            if (ManagementUI.Instance)
            {
                ManagementUI.AfterExitManagementDel = OnAfterHeroManagement;

                ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kFormationManageUI);
                FormationManageUI.Instance._tglFormationBtns[0].value = true;
                this.Hide();
            }
        }
    }

    /// <summary>
    /// Returns to the PvP arena or team screen if it asked to come back, checked in that order and
    /// clearing its flag; otherwise restores the main lobby top bar.
    /// </summary>
    public void OnAfterHeroManagement()
    {
        if (PvpArenaUI.Instance != null && PvpArenaUI.Instance._returnFromTeamManage == true)
        {
            PvpArenaUI.Instance._returnFromTeamManage = false;
            PvpArenaUI.Instance.ReturnFromTeamManage();
            return;
        }

        if (PvpTeamUI.Instance != null && PvpTeamUI.Instance._returnFromTeamManage == true)
        {
            PvpTeamUI.Instance._returnFromTeamManage = false;
            PvpTeamUI.Instance.ReturnFromTeamManage();
            return;
        }

        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
    }

    public void OnClickShopButton()
    {
        ShopUI.Instance.OnClickTopJewelButton();
    }

    /// <summary>
    /// Requests shop info and then hides the lobby.
    /// </summary>
    public void OnClickGachaButton()
    {
        ShopUI.Instance.Send_Shop_Info(true, ShopUI.LocalState.kUnknown);
        Hide();
    }

    /// <summary>
    /// CastleOpen above 0 for the current level means the castle is still closed, and a message
    /// with the required level is shown. Otherwise it sends three town requests and loads the
    /// castle_lobby scene.
    /// </summary>
    public void OnClickCastleButton()
    {
		AccountLevelTableData accountLevelData = AccountLevelTable.GetAccountLevelData(UserInfo.Instance.UserInfoData.accountInfo.level);
		if(accountLevelData == null)
			return;
		
		if( accountLevelData.CastleOpen > 0 ) 
		{
			MessageBoxUI.Instance.PushMessageBox( string.Format(InGameMessageTable.GetPropertyFromLanguage("txt_castle_open_condition"), AccountLevelTable.GetCatleOpenNeedLevel() ) );
			return;
		}

        TownInfo.Instance.Send_C2S_TownInfo();
        TownInfo.Instance.Send_C2S_Town_Battle_Info();
        TownInfo.Instance.Send_C2S_Guardian_List(ClientSocket.Instance._loginResult.userID);
        LoadingUI.Instance.LoadSecene("castle_lobby", LoadingUI.LoadingUIState.kCastleLobby);
    }

    public void OnPlacementButtonClick()
    {
        TopInfoUI.Instance.Hide();
        TownObjectPlacementUI.Instance.Show();
    }

    public bool IsLobbyUIShow()
    {
        return _townLobbyUI.activeSelf;
    }

    /// <summary>
    /// Chooses update_time: the last reply's value if above 0, else the PlayerPrefs string, else 0.
    /// Example: no stored key gives 0; a stored "12345" gives 12345; after a reply with 67890,
    /// 67890 is sent. long.Parse throws if the stored string is not a number. A mail new request
    /// goes out with it.
    /// </summary>
    public void Send_C2S_Lobby_NewSign()
    {
        _isUpdate = false;
        _isWaitNewSign = true;

        CPacket msg = new CPacket();
        C2S_Lobby_NewSign recvData = new C2S_Lobby_NewSign();
		
        if (0 < _signUpdateTime)
        {
            recvData.update_time = _signUpdateTime;
        }
        else
        {
            long updateTime = 0;
            if (PlayerPrefs.HasKey("Achieve_List_UpdateTime"))
            {
                updateTime = long.Parse(PlayerPrefs.GetString("Achieve_List_UpdateTime"));
            }
            recvData.update_time = updateTime;
        }

        msg.AddBsonPacket(recvData, PacketType.Lobby_NewSign);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
        // Placeholder until the reply arrives, so GetNewSign returns an empty object meanwhile.
        this._prLobbyNewSign = new S2C_Lobby_NewSign();

        MailUI.Instance.Send_C2S_Mail_New(true);
    }

    /// <summary>
    /// Decodes newSign bit by bit with (newSign &gt;&gt; i) &amp; 1. Example: 42 (binary 101010)
    /// sets bits 1, 3 and 5, so the achievement, friend-request and friend signs are on and every
    /// other bit is off. SIGN_MAIL and SIGN_MAIL_EXIST change nothing in this handler.
    /// </summary>
    void Recv_S2C_Lobby_NewSign(CPacket packet)
    {
        if (packet != null)
        {
            this._prLobbyNewSign = packet.GetBsonPacket<S2C_Lobby_NewSign>();
            _signUpdateTime = this._prLobbyNewSign.update_time;

            int newSign = this._prLobbyNewSign.newSign;
            bool isExist = false;
            for (int i = 0; i < _newSigns.Length; ++i)
            {
                isExist = (((newSign >> i) & 1) == 1);

                if (i == SIGN_MAIL)
                {
                }
				else if (i == SIGN_ACHIEVEMENT)
				{
					// Needs exactly two achievement sprites; on a set bit the first shows and the
					// second hides.
					if(AchieveStorage.Instance != null 
						&& _spriteNewAchievements.Length == 2
						&& _spriteNewAchievements[0] != null && _spriteNewAchievements[1] != null)
					{
                        _isAchieveReward = isExist;
                        if (isExist == true)
                        {
                            _spriteNewAchievements[0].gameObject.SetActive(true);
                            _spriteNewAchievements[1].gameObject.SetActive(false);
                        }
                        else
                        {
                            _spriteNewAchievements[0].gameObject.SetActive(false);
                        }
                    }
                }
                else if (i == SIGN_FRIEND)
                {
                    // _spriteNewFriends[0] is shared by friend-new and friend-request and is
                    // hidden only when the other flag is also false. Example: previous friend-new
                    // true, now both bits 0: at bit 3 it stays on because friend-new is not yet
                    // updated; at bit 5 both are false and it hides.
                    if(FriendUI.Instance != null && _spriteNewFriends[0] != null)
                    {
                        FriendUI.Instance.SetNewSign(FriendUI.NewSignType.kFriendNew , isExist, _signUpdateTime);
                        if (isExist == true)
                        {
                            _spriteNewFriends[0].gameObject.SetActive(true);
                        }
                        else
                        {
                            if(FriendUI.Instance.GetNewSign(FriendUI.NewSignType.kFriendRequestNew) == false)
                                _spriteNewFriends[0].gameObject.SetActive(false);
                        }
                    }
                }
                else if (i == SIGN_FRIEND_REQUEST)
                {
                    if(FriendUI.Instance != null)
                    {
                        FriendUI.Instance.SetNewSign(FriendUI.NewSignType.kFriendRequestNew , isExist, _signUpdateTime);
                        if (isExist == true)
                        {
                            _spriteNewFriends[0].gameObject.SetActive(true);
                        }
                        else
                        {
                            if(FriendUI.Instance.GetNewSign(FriendUI.NewSignType.kFriendNew) == false)
                                _spriteNewFriends[0].gameObject.SetActive(false);
                        }
                    }
                }
                else if (i == SIGN_FRIEND_REQUEST_EXIST)
                {
                    // _spriteNewFriends[1] follows bit 4 directly, and FriendUI gets the same
                    // value.
                    if(FriendUI.Instance != null && _spriteNewFriends[1] != null)
                    {
                        if (isExist == true)
                        {
                            _spriteNewFriends[1].gameObject.SetActive(true);

                        }
                        else
                        {
                            _spriteNewFriends[1].gameObject.SetActive(false);
                        }
                        FriendUI.Instance.SetNewSign(FriendUI.NewSignType.kFriendRequestExist , isExist, _signUpdateTime);

                    }
                }
                else if (i == SIGN_GUILD_SUPPORT)
                {
                    if (_spriteNewGuildSupport != null)
                    {
                        if (isExist)
                        {
                            _spriteNewGuildSupport.gameObject.SetActive(true);
                        }
                        else
                        {
                            _spriteNewGuildSupport.gameObject.SetActive(false);
                        }
                    }
                }
                
                // Evaluated on every pass of the bit loop; the outcome does not depend on i.
                if (PictureBookUI.Instance != null && PictureBookUI.Instance.CheckNewSignPictureBook() == true)
                {
                    if (_spriteNewPictureBook.gameObject.activeSelf == false)
                    {
                        _spriteNewPictureBook.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (_spriteNewPictureBook.gameObject.activeSelf == true)
                    {
                        _spriteNewPictureBook.gameObject.SetActive(false);
                    }
                }
            }

            AccountUI.Instance.SetAcountData();

            if (HeroInven.Instance != null && HeroInven.Instance.CheckNewSign() == true)
            {
                if (_spriteNewHero.gameObject.activeSelf == false)
                {
                    _spriteNewHero.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_spriteNewHero.gameObject.activeSelf == true)
                {
                    _spriteNewHero.gameObject.SetActive(false);
                }
            }

            // Calling HeroMixSelect here can push the mix prompt as a side effect, and the
            // achievement notify is shown only when no prompt was pushed and after the first show.
            if (isFirstShow == false && !HeroMixSelect() && _isAchieveReward && AchievementUI.Instance != null)
            {
                if (TutorialUI.Instance == null || TutorialUI.Instance.IsClearTutorial() == true)
                    AchievementUI.Instance.ShowNotify();
            }
        }
        else
        {
        }
        _isWaitNewSign = false;
    }

	/// <summary>
	/// Polls every 0.1 s until _isUpdate is set; for UPDATE_INVEN it sets that once both hero and
	/// item inventories are updated, then hides an open achievement screen and shows the equip hero
	/// UI.
	/// </summary>
	IEnumerator WaitUntilRecvData(int pkType)
	{	
		while (!_isUpdate)
		{
			 if (pkType == UPDATE_INVEN && HeroInven.Instance.IsUpdate && ItemInven.Instance.IsUpdate)
			{
				_isUpdate = true;
			}


			yield return new WaitForSeconds(0.1f);
		}

		switch (pkType)
		{

		case UPDATE_INVEN:
			if (AchievementUI.Instance != null && AchievementUI.Instance.gameObject.activeSelf == true)
				AchievementUI.Instance.Hide();

			HeroUIManager.Instance.Show(HeroUIConst.ContentType.kTownEquip);
			break;
		}
	}

    /// <summary>
    /// The shield object shows while protective_time_seconds is above 0.
    /// </summary>
    public void OnReleaseProtectedShield()
    {
        if( TownInfo.Instance.TownInfoData.protective_time_seconds > 0 )
        {
            if( _obj_protective_castle != null )
            {
                _obj_protective_castle.SetActive(true);
            }
        }
        else
        {
            if( _obj_protective_castle != null )
            {
                _obj_protective_castle.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the last reply, the empty placeholder while a request is pending, or null before the
    /// first request.
    /// </summary>
    public S2C_Lobby_NewSign GetNewSign()
    {
        if (this._prLobbyNewSign != null)
        {
            return this._prLobbyNewSign;
        }

        return null;
    }

    public void SetEventSprite()
    {
        if (AdvQuestEventObj != null)
            AdvQuestEventObj.SetActive(true);
        if (UserInfo.Instance.IsActiveEvent(EventID.kHeroEnchantUp))
            _heroEventObj.SetActive(true);
        else
            _heroEventObj.SetActive(false);
    }

    public void OnEventButtonClick()
    {
		ConnectUI.Instance.Show();
        EventUI.Instance.Show();
		ConnectUI.Instance.Hide();
    }

    public void OnWebEventButtonClick()
    {
        ImageNoticeUI._instance.Send_ShowNotice();
    }

    public void OnEventShopButtonClick()
    {
        if (ShopUI.Instance != null)
        {
            ShopUI.Instance.BuyEventShop();

        }
    }

    public void OnSubMenuToggle ()
    {
        
        _subMenuObj.SetActive(_subMenuToggle.value);
    }

    public void OnVipButtonClick()
    {
        VipUI.Instance.Show();
    }

    public void OnAttendanceClick()
    {
        if (DailyRewardUI.Instance != null)
            DailyRewardUI.Instance.ShowTodayFirst();
    }

    public void OnEventCollectButtonClick()
    {
        EventCollectUI.Instance.Show();
    }

    public void OnGooglePlayLeaderBoardClick()
    {
        SocialManager.Instance.ShowLearderboard();
    }
    public void OnGoogleAchievementClick()
    {
        SocialManager.Instance.ShowAchievement();
    }

    /// <summary>
    /// Restarts the unlock effect by turning it off and on when the level exactly equals an unlock
    /// level: three levels in the main lobby state, two in PvP mode. In any other case it
    /// deactivates the effect.
    /// </summary>
    public void PlayLockOpenAnimation(bool isLockAniPlay, GameObject _effLockAni)
    {
        if (isLockAniPlay && _effLockAni != null)
        {
            if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kMainLobbyUI)
            {
                if (UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("PlunderAccountLevel").Note
                || UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("TeamMatchAccountLevel").Note
                || UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("PvpArenaAccountLevel").Note)
                {
                    if (_effLockAni.gameObject.activeSelf == true)
                    {
                        _effLockAni.gameObject.SetActive(false);
                        _effLockAni.gameObject.SetActive(true);
                    }
                    else
                        _effLockAni.gameObject.SetActive(true);
                }
            }
            else if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kPvpMode)
            {
                if (UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("TeamMatchAccountLevel").Note
                || UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("PvpArenaAccountLevel").Note)
                {
                    if (_effLockAni.gameObject.activeSelf == true)
                    {
                        _effLockAni.gameObject.SetActive(false);
                        _effLockAni.gameObject.SetActive(true);
                    }
                    else
                        _effLockAni.gameObject.SetActive(true);
                }
            }
        }
        else
            _effLockAni.gameObject.SetActive(false);
    }

    //길드 버튼
    public void OnGuildButtonClick()
    {
        this.OnClickMenuGuild();
        return;
    }

    //길드 버튼 2번 클릭하면 패킷 2번 날아간다.
    public void OnClickMenuGuild()
    {
        // A second click while user info is pending returns here, so only one request goes out.
        if (this.isGuildMenuClick)
            return;

        this.isGuildMenuClick = true;                       //길드 버튼 두번 클릭 방지.

        UserInfo.Instance.SendUserInfo();                   //UI보여줄 때 사용자 정보를 최신으로 한다.
        this.StopCoroutine("waitingUserinfoToGuildMain");
        this.StartCoroutine("waitingUserinfoToGuildMain");	//길드 UI 보여주기.
    }

    /// <summary>
    /// Polls every 0.1 s for the user info, then releases the click guard and opens the guild
    /// screen.
    /// </summary>
    IEnumerator waitingUserinfoToGuildMain()
    {
        while (!UserInfo.Instance.IsUpdate)        // 최신 유저정보, 길드 인포, 길드원 정보가 완료 되면,
            yield return new WaitForSeconds(0.1f);

        this.isGuildMenuClick = false;

        this.ShowGuildMene();
        yield break;
    }

    /// <summary>
    /// Without a guild id the guild main screen opens directly; with one, guild info is requested
    /// instead.
    /// </summary>
    public void ShowGuildMene()
    {
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMainUI);

        if (string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
        {
            GuildMainUI.Instance.Show();
        }
        else
        {
            GuildMainUI.Instance.Send_C2S_Guild_Info();
        }
    }

    public void OnClickHeroMixSelect()
	{
		HeroInven.Instance.HeroMixContinueData(OnAfterHeroMixSelectData);
	}

	/// <summary>
	/// A null packet leaves the lobby as it is; otherwise the mix screen opens with the continue
	/// data and the lobby hides.
	/// </summary>
	void OnAfterHeroMixSelectData(object packetData)
	{
        if (packetData != null && ManagementUI.Instance)
        {
            ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroMixUI);
			HeroMixUI.Instance.OnAfterHeroMixContinueData(packetData);
            this.Hide();
        }
	}

	/// <summary>
	/// Returns true only when it pushed the prompt: a mix is pending (mix_status_cnt == 2), the
	/// prompt is not suppressed, and both localized strings are non-empty. The OK button calls
	/// OnClickHeroMixSelect by name on this GameObject.
	/// </summary>
	private bool HeroMixSelect()
    {
		if (HeroInven.Instance != null && 
			2 == HeroInven.Instance.HeroInvenData.mix_status_cnt &&
            !_preventHeroMixSelect)
		{
			string localMsg = InGameMessageTable.GetPropertyFromLanguage("TownLobby_HeroMix_SelectConfirm");
			string localOkMsg = InGameMessageTable.GetPropertyFromLanguage("TownLobby_HeroMix_SelectBtnOk");

			if (!string.IsNullOrEmpty(localMsg) && !string.IsNullOrEmpty(localOkMsg))
			{
				MessageBoxUI.Instance.PushMessageBoxForHeroMixSelect(localMsg, this.gameObject,
				                                             "OnClickHeroMixSelect", localOkMsg);
				return true;
			}
		}

        return false;
    }

    public void OnCustumeButtonClick()
    {
        CostumeUI.Instance.Show();
        this.Hide();
    }

    public void OnClickGetMonthPackageItem()
    {
    }

    /// <summary>
    /// Replaces the cache and slot array, drops the group reference and destroys every slot child,
    /// including the cached models. childCount is read first; Destroy is deferred to the end of the
    /// frame, so GetChild(j) stays valid inside the loop. Setting _ch_Position to null makes
    /// SetLobbyHeroObj search the slots again.
    /// </summary>
    public void SceneChangeFromLobby()
    {
        _mainLobby_Obj_Dic = new Dictionary<string, GameObject>();
		_mainLobby_Obj = new GameObject[_ch_Position_Max];
		#region Remake Also Objects

        if(_ch_Position_Group != null)
        {
            _ch_Position_Group = null;
        }

	    if (_ch_Position != null)
	    {
	        for (int i = 0; i < _ch_Position.Length; i++)
	        {
	            if (_ch_Position[i] != null)
	            {
	                int childCount = _ch_Position[i].childCount;
	                for (int j = 0; j < childCount; j++)
	                {
	                    Destroy(_ch_Position[i].GetChild(j).gameObject);
	                }
	            }
	        }
	        _ch_Position = null;
	    }
		#endregion
    }

    public void SetLobbyHeroObj()
    {
        #region All Object Set
        // Slots are looked up only when the group reference is null, which is the first call or
        // after SceneChangeFromLobby.
        if(_ch_Position_Group == null)
        {
            _ch_Position_Group = GameObject.Find("CH_Position_Group");
            if (_ch_Position == null)
            {
                _ch_Position = new Transform[_ch_Position_Max];
                for (int i = 0; i < _ch_Position_Max; i++)
			        _ch_Position[i] = _ch_Position_Group.transform.FindChild(string.Format("CH0{0}", i + 1));
		    }
        }
        #endregion
        if(_mainLobby_Obj_Dic == null)
        {
            _mainLobby_Obj_Dic = new Dictionary<string, GameObject>();
        }
        if(_mainLobby_Obj == null)
            _mainLobby_Obj = new GameObject[_ch_Position_Max];
        for (int i = 0; i < _mainLobby_Obj.Length; i++)
        {
            if(_mainLobby_Obj[i] != null)
            {
                _mainLobby_Obj[i].SetActive(false);
            }
        }

        // Party member j goes to slot j, label j and model index j.
        int[] members = HeroInven.Instance.HeroInvenData.SelectPartyMembers;

        for (int i = 0; i < heroUiDatas.Length; i++)
        {
            heroUiDatas[i].name.gameObject.SetActive(false);
            heroUiDatas[i].table_stars.gameObject.SetActive(false);
        }
        for (int i = 0; i < members.Length; i++)
        {
            HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(members[i]);
            if (heroInfo == null)
                continue;

            if (heroUiDatas[i] != null)
            {
                heroUiDatas[i].name.gameObject.SetActive(true);
                heroUiDatas[i].table_stars.gameObject.SetActive(true);
                heroUiDatas[i].name.text = string.Format("LV.{0} {1}", heroInfo.level, heroInfo.tableData.Name);

                // Shows the first Grade stars and hides the rest; example: Grade 3 with five
                // sprites shows stars 0 to 2, then Reposition relays the table.
                for (int a = 0; a < heroUiDatas[i].stars.Length; a++)
                {
                    if (a < heroInfo.tableData.Grade)
                    {
                        heroUiDatas[i].stars[a].gameObject.SetActive(true);
                    }
                    else
                    {
                        heroUiDatas[i].stars[a].gameObject.SetActive(false);
                    }
                }
                heroUiDatas[i].table_stars.Reposition();
            }

            // An equipped costume replaces the DataCode as both the resource path and the cache
            // key.
            string heroDataCode = heroInfo.tableData.DataCode;
            string resourcePath = ResourceManager.CharacterPath() + heroDataCode;
            CostumeTableData equipCostume = UserInfo.Instance.GetEquipCostume(heroInfo.hero_table_id);
            if (equipCostume != null)
            {
                resourcePath = ResourceManager.CharacterPath() + equipCostume.CostumePrefab;
                heroDataCode = equipCostume.CostumePrefab;
            }

            // A missing key, or an entry whose object was destroyed (Unity compares destroyed
            // objects equal to null), leads to a fresh instance.
            if (_mainLobby_Obj_Dic.ContainsKey(heroDataCode) == false || _mainLobby_Obj_Dic[heroDataCode] == null)
            {
                GameObject hero = ResourceManager.Instance.RetrieveObject<GameObject>(resourcePath);
                if (hero != null)
                {
                    GameObject heroClone = (GameObject)Instantiate(hero);

                    // New models are parented to the slot and reset to zero position and rotation
                    // and unit scale; the "(Clone)" suffix is removed from the name.
                    heroClone.transform.parent = _ch_Position[i];
                    heroClone.transform.localPosition = Vector3.zero;
                    heroClone.transform.localScale = Vector3.one;
                    heroClone.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    heroClone.name = heroClone.name.Replace("(Clone)", string.Empty);

                    UICharacter ui = heroClone.AddComponent<UICharacter>();
                    ui._showShadow = false;
                    ui._enableNavmesh = false;

                    heroClone.SetActive(true);

                    // UICharacter gets its shadow and navmesh off before activation; its particle
                    // scale is set to 378 after activation.
                    ui.SetParticleScale(378f);

                    if (_mainLobby_Obj_Dic.ContainsKey(heroDataCode))
                    {
                        _mainLobby_Obj_Dic[heroDataCode] = heroClone;
                    }else
                        _mainLobby_Obj_Dic.Add(heroDataCode, heroClone);
                    _mainLobby_Obj[i] = heroClone;
                }
            }
            else
            {
                // A cached model only changes parent and position; rotation and scale keep their
                // earlier values.
                GameObject heroClone = _mainLobby_Obj_Dic[heroDataCode];
                heroClone.transform.parent = _ch_Position[i];
                heroClone.transform.localPosition = Vector3.zero;

                heroClone.SetActive(true);

                _mainLobby_Obj[i] = heroClone;
            }
        }
    }

    public void OnGotoAdventureLobbyWithSelectArea()
    {
        QuestLobbyUI.Instance.Show();
        if (StageDataPanel.Instance != null)
            StageDataPanel.Instance.Hide();
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kQuestLobby);
        Hide();
    }
    /// <summary>
    /// Kept between calls: if HeroInven or its data is missing, the icon is set from the hero found
    /// last time; if the leader is not found, the icon stays as it is.
    /// </summary>
    HeroInfo tempHero = null;
    public void SetMainHeroIcon()
    {
        if(HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null)
        {
            tempHero = HeroInven.Instance.GetHeroInfo(UserInfo.Instance.UserInfoData.leader_uid);
        }
        if (sprite_hero_icon != null && tempHero != null)
            sprite_hero_icon.spriteName = tempHero.tableData.IconID;
    }
	
    /// <summary>
    /// Counts down once per second, writing the remaining time to the banner label; example: 3
    /// shows 3, 2 and 1 over three seconds. At zero it asks TownInfo to check the attack state
    /// again.
    /// </summary>
    IEnumerator ExpireTime(int time)
    {
        while (time > 0)
        {
            if (_obj_my_castle_attack != null)
            {
                _obj_my_castle_attack.GetComponentInChildren<UILabel>().text = GameUtil.GetTimeString(time);
            }
            yield return new WaitForSeconds(1f);
            --time;
        }

        TownInfo.Instance.Send_C2S_CheckUnderAttack();
    }
    #region EventPackage

    public void OnClickEventPackage()
    {
        if (EventLinkUI.Instance != null)
            EventLinkUI.Instance.Show();
    }

    #endregion

    #region submenu
    /// <summary>
    /// Shop and castle submenus exclude each other: opening one turns the other's toggle off and
    /// hides its menu.
    /// </summary>
    public void OnClickToggleShop()
    {
        if (tgl_shop == null)
        {
            return;
        }
        if (tgl_shop.value)
        {
            obj_shop_sub_menu.gameObject.SetActive(true);
            if (obj_castle_sub_menu.gameObject.activeSelf)
            {
                tgl_castle.value = false;
                obj_castle_sub_menu.gameObject.SetActive(false);
            }
        }
        else
        {
            obj_shop_sub_menu.gameObject.SetActive(false);
        }

    }

    public void OnClickToggleCastle()
    {

        if (tgl_castle == null)
        {
            return;
        }
        if (tgl_castle.value)
        {
            obj_castle_sub_menu.gameObject.SetActive(true);
            if (obj_shop_sub_menu.gameObject.activeSelf)
            {
                tgl_shop.value = false;
                obj_shop_sub_menu.gameObject.SetActive(false);
            }
        }
        else
        {
            obj_castle_sub_menu.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// CastleLobbyUI is activated first if needed, so its handler runs on an active object.
    /// </summary>
    public void OnClickConstellation()
    {
        if (!CastleLobbyUI.Instance.gameObject.activeSelf)
            CastleLobbyUI.Instance.gameObject.SetActive(true);
        CastleLobbyUI.Instance.OnClickConstellation();
    }

    public void OnCreateItemClick()
    {
        if (!CastleLobbyUI.Instance.gameObject.activeSelf)
            CastleLobbyUI.Instance.gameObject.SetActive(true);
        CastleLobbyUI.Instance.OnCreateItemClick();
        TownInfo.Instance.Send_C2S_TownInfo();
    }

    public void OnClickPvpLock()
    {
        if(_obj_pvp_lock_notice != null)
        StartCoroutine(CoWaitSetRemoveLockIcon(_obj_pvp_lock_notice));
    }
    public void OnClickCastleLock()
    {
        if (_obj_castle_lock_notice != null)
            StartCoroutine(CoWaitSetRemoveLockIcon(_obj_castle_lock_notice));
    }
    public void OnClickRaidLock()
    {
        if (_obj_raid_lock_notice != null)
            StartCoroutine(CoWaitSetRemoveLockIcon(_obj_raid_lock_notice));
    }

    /// <summary>
    /// Shows the notice for 2 seconds of scaled time; OnDisable hides it if deactivation stops this
    /// first.
    /// </summary>
    IEnumerator CoWaitSetRemoveLockIcon(GameObject icon)
    {
        icon.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        icon.gameObject.SetActive(false);
    }

    #endregion
	
    public void OnClickAttendEvent()
    {
        UserInfo.Instance.AttendEventCallType = 1;
        UserInfo.Instance.Send_C2S_AttendEvent();
    }

    #region WorldBoss


    public void Send_WorldBossTimeCheck()
    {
        CPacket msg = new CPacket();
        C2S_WorldBossRaid_TimeCheck bosslist = new C2S_WorldBossRaid_TimeCheck();
        msg.AddBsonPacket(bosslist, PacketType.WorldBossRaid_TimeCheck);

        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }

    /// <summary>
    /// Last time-check reply; worldBossTimeChecking decrements its time field directly.
    /// </summary>
    S2C_WorldBossReid_TimeCheck bossTime = null;
    /// <summary>
    /// Result 1 shows the timer and restarts the countdown; 0 and any other value hide it.
    /// </summary>
    public void Recv_WorldBossTimeCheck(CPacket packet)
    {
        if (packet != null)
        {
            bossTime = packet.GetBsonPacket<S2C_WorldBossReid_TimeCheck>();

            if (bossTime.result == 0)
            {
                worldBossTimeObj.SetActive(false);
            }
            else if (bossTime.result == 1)
            {
                worldBossTimeObj.SetActive(true);
                StopCoroutine("worldBossTimeChecking");
                StartCoroutine("worldBossTimeChecking");
            }
            else
            {
                worldBossTimeObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the label and then decrements once per second; at 0 or below it requests a new time
    /// check, whose reply can start the countdown again.
    /// </summary>
    IEnumerator worldBossTimeChecking()
    {
        while (true)
        {
            if (bossTime.time <= 0)
            {
                Send_WorldBossTimeCheck();

                break;
            }

            _label_worldBossTime.text = worldBossTimeStr(bossTime.time);

            bossTime.time--;
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Zero parts are left out. A space goes before minutes only when hours are shown, and before
    /// seconds only when minutes are shown. Example: 3725 s gives "01h 02m 05s" with each unit from
    /// the message table; 3605 s gives "01h05s". TimeSpan.Hours is only the hours part, so whole
    /// days are dropped.
    /// </summary>
    string worldBossTimeStr(int time)
    {
        TimeSpan span = TimeSpan.FromSeconds(time);

        string sResult = string.Empty;


        if (span.Hours > 0)
        {
            sResult = string.Format("{0}{1}", span.Hours.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Hour"));
        }

        if (span.Minutes > 0)
        {
            if (span.Hours > 0)
            {
                sResult = string.Format("{0} ", sResult);
            }
            sResult = string.Format("{0}{1}{2}", sResult, span.Minutes.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Minute"));
        }

        if (span.Seconds > 0)
        {
            if (span.Minutes > 0)
            {
                sResult = string.Format("{0} ", sResult);
            }

            sResult = string.Format("{0}{1}{2}", sResult, span.Seconds.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
        }

        sResult = string.Format("{0} {1}", InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_Remain"), sResult);

        return sResult;
    }

    /// <summary>
    /// Below BossDungenOpenLevel a message with that level is shown and no request is sent.
    /// </summary>
    public void OnClickWorldBoss()
    {
        if (UserInfo.Instance.UserInfoData.accountInfo.level
            < Table<GlobalTableData>.GetProperty("BossDungenOpenLevel").Note)
        {
            MessageBoxUI.Instance.PushMessageBox(
                String.Format(InGameMessageTable.GetPropertyFromLanguage("BossRaidStart_AccountLevel_Check"),
                Table<GlobalTableData>.GetProperty("BossDungenOpenLevel").Note));
            return;
        }

        BossRaidInfoUI.Instance.Send_WoardBossRaidInfo(BossRaidInfoUI.BossInitType.MainLobby);
    }

    #endregion

    #region 이벤트 미션
    /// <summary>
    /// True between Send_EventMission and its reply; WaitEventMissionPacket polls it.
    /// </summary>
    public bool isEventSend = false;
    public void Send_EventMission()
    {
        CPacket msg = new CPacket();
        C2S_Event_Mission bosslist = new C2S_Event_Mission();
        isEventSend = true;
        msg.AddBsonPacket(bosslist, PacketType.Event_Mission_List);

        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }

    /// <summary>
    /// On success, the newest updateTime in the list is compared with the stored one, and the badge
    /// shows if the list is newer. Example: stored 100 and list times 50 and 120 give 120, so the
    /// badge shows.
    /// </summary>
    public void Recv_EventMission(CPacket packet)
    {
        isEventSend = false;

        EventMissionUI.Instance._eventS2C_Data = packet.GetBsonPacket<S2C_Event_Mission>();

        switch((EventMissionResult)EventMissionUI.Instance._eventS2C_Data.result)
        {
            case EventMissionResult.Sucesess:
                obj_Event_Mission.SetActive(true);
                long lastUpdate = 0;
                long.TryParse(PlayerPrefs.GetString("EventMissionLastUpdateTime", "0"), out lastUpdate);
                long updateTime = 0; 
                for (int i = 0; i < EventMissionUI.Instance._eventS2C_Data.List.Count; i++)
                {
                    if (updateTime < EventMissionUI.Instance._eventS2C_Data.List[i].updateTime && updateTime < EventMissionUI.Instance._eventS2C_Data.List[i].updateTime)
                    {
                        updateTime = EventMissionUI.Instance._eventS2C_Data.List[i].updateTime;
                    } 
                }
                if (lastUpdate < updateTime)
                {
                    event_Mission_NewSign.SetActive(true);
                }
                else
                {
                    event_Mission_NewSign.SetActive(false);
                }
                break;
            case EventMissionResult.kNotEvent:
                obj_Event_Mission.SetActive(false);
                break;
            default:
                obj_Event_Mission.SetActive(false);
                break;
        }

    }

    public void OnClickEventMission()
    {
        Send_EventMission();
        StopCoroutine("WaitEventMissionPacket");
        StartCoroutine("WaitEventMissionPacket");
    }

    /// <summary>
    /// After the reply, opens the mission UI and saves the newest update time, which hides the
    /// badge until a newer mission arrives. A null list or null data is reported with code 999.
    /// </summary>
    IEnumerator WaitEventMissionPacket()
    {
        while (isEventSend)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if(EventMissionUI.Instance._eventS2C_Data != null)
        {
            switch ((EventMissionResult)EventMissionUI.Instance._eventS2C_Data.result)
            {
                case EventMissionResult.Sucesess:
                    if(EventMissionUI.Instance._eventS2C_Data.List != null)
                    {
                        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kEventMissionUI);
                        EventMissionUI.Instance.Show();

                        long lastUpdate = 0;
                        long.TryParse(PlayerPrefs.GetString("EventMissionLastUpdateTime", "0"), out lastUpdate);
                        long updateTime = 0;
                        for (int i = 0; i < EventMissionUI.Instance._eventS2C_Data.List.Count;i++ )
                        {
                            if (updateTime < EventMissionUI.Instance._eventS2C_Data.List[i].updateTime && updateTime < EventMissionUI.Instance._eventS2C_Data.List[i].updateTime)
                            {
                                updateTime = EventMissionUI.Instance._eventS2C_Data.List[i].updateTime;
                            } 
                        }

                        if (lastUpdate < updateTime)
                        {
                            PlayerPrefs.SetString("EventMissionLastUpdateTime", updateTime.ToString());
                            event_Mission_NewSign.SetActive(false);
                        }
                    }
                    else
                    {
                        MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("EventMission_ServerError"), 999)); 
                    }
                   
                    break;
                case EventMissionResult.kNotEvent:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventMission_kNotEvent"));
                    break;
                default:
                    MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("EventMission_ServerError"), EventMissionUI.Instance._eventS2C_Data.result));
                    break;
            }
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("EventMission_ServerError"), 999)); 
        }
    }

    #endregion
    #region  설문
    public void SurveyButton()
    {
    }
	#endregion

	#region Event Bingo
	public void OnClickBingoEvent()
	{
        Obj_Bongo_NewSign.SetActive(false);
        BingoEventUI.Instance.Send_BingoEvnet(false);
	}

    /// <summary>
    /// Sets the flag before sending so PlayOpenAnimation sees it.
    /// </summary>
    public void Send_BingoLobbyEvent()
    {
        isWaitBingoEventPacket = true;
        CPacket msg = new CPacket();
        C2S_BingoLobbyEvent roomlist = new C2S_BingoLobbyEvent();
        msg.AddBsonPacket(roomlist, PacketType.BingoLobbyEvent);

        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }

    /// <summary>
    /// On result 0, shows the bingo button and requests the bingo event data; otherwise hides the
    /// button and clears the wait flag.
    /// </summary>
    public void Recv_BingoLobbyEvent(CPacket packet)
    {
        S2C_BingoLobbyEvnet resultSlot = packet.GetBsonPacket<S2C_BingoLobbyEvnet>();

        if (resultSlot.result == 0)
        {
            obj_Bingo_Button.SetActive(true);
            BingoEventUI.Instance.Send_BingoEvnet(true);
        }
        else
        {
            obj_Bingo_Button.SetActive(false);
            isWaitBingoEventPacket = false;
        }

    }
 
	#endregion

    #region Market Review
    void Send_C2S_Review()
    {
        CPacket packet = new CPacket();
        C2S_Review review = new C2S_Review();
        packet.AddBsonPacket(review, PacketType.Review);
        
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// Pushes the review prompt only when the user has not reviewed; its button calls ReviewOK by
    /// name. isReviewPopup is set even when the packet decodes to null.
    /// </summary>
    void Recv_S2C_Review(CPacket packet)
    {
        S2C_Review reviewPacket = packet.GetBsonPacket<S2C_Review>();
        if (reviewPacket != null)
        {
            if (reviewPacket.is_review == false)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_Txt_Review_Message"), this.gameObject, "ReviewOK", null);
            }
        }

        isReviewPopup = true;
    }

    /// <summary>
    /// Requests the reward before opening the market URL.
    /// </summary>
    void ReviewOK()
    {
        Send_C2S_Review_Reward();
        Application.OpenURL(ClientSocket.Instance.Market_URL);
    }

    /// <summary>
    /// Sends a C2S_Coupon body under PacketType.Review_Reward.
    /// </summary>
    void Send_C2S_Review_Reward()
    {
        CPacket packet = new CPacket();
        C2S_Coupon review = new C2S_Coupon();
        packet.AddBsonPacket(review, PacketType.Review_Reward);

        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// On success the user info is refreshed before the message; results other than the two handled
    /// show nothing.
    /// </summary>
    void Recv_S2C_Review_Reward(CPacket packet)
    {
        S2C_Review_Reward rewardPacket = packet.GetBsonPacket<S2C_Review_Reward>();
        if (rewardPacket != null)
        {
            switch ((ReviewRewardResult)rewardPacket.result)
            {
                case ReviewRewardResult.Success:
                    UserInfo.Instance.SendUserInfo();
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_Txt_Review_Result_Success"));
                    break;
                case ReviewRewardResult.AlreadyReceive:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_Txt_Review_Result_AlreadyReceive"));
                    break;
            }
        }
    }

    #endregion
}
