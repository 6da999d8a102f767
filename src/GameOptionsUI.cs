/*
 * Runs the in-game options window, which has two tabs. The Game Info tab covers the account,
 * social linking, coupons, credits and terms. The Game Option tab covers graphics, frame rate,
 * sound, screen sleep, battle alerts, push and joystick, and it mirrors values saved in
 * PlayerPrefs or held on the server. Most settings follow one pattern: an On… loader reads a
 * PlayerPrefs key into a cache field that starts at -1 and ticks the matching toggle, or with no
 * key it calls the click handler to write a default, while the click handler applies and saves
 * only when the toggle differs from the cache. Start registers handlers for server replies (push,
 * coupon, unregister, social connect), and these update the same labels and the cached login
 * result that the loaders read. Show localizes once, fills account labels and picks a tab, and the
 * country and language popups share one toggle grid that CountryGrid rebuilds and
 * OnClickedCountryChange applies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Singleton window derived from UIWindow; many of the serialized arrays and labels below are
/// dereferenced without null checks, so they must be assigned before Show or a tab handler runs.
/// </summary>
public class GameOptionsUI : UIWindow
{
    #region Fields  타겟 옵션 변경에 따른 수정사항 
    /// <summary>
    /// Set by the first Awake; later copies destroy their GameObject. CheckingPush, the push reply
    /// and the joystick handlers reach members through this field rather than through this.
    /// </summary>
    public static GameOptionsUI Instance;                               //게임 옵션 전체 UI 인스턴스

    public GameObject _uiObj;

    /// <summary>
    /// Tab toggles indexed by TAB_GAME_OPTION and TAB_GAME_INFO; the tab handlers loop over this
    /// array's length while indexing _windowMainOptions, so that array needs at least as many
    /// entries.
    /// </summary>
    public UIToggle[] _toggleMainOptions;

    #region MainOptions
    private const int TAB_GAME_OPTION = 0;
    private const int TAB_GAME_INFO = 1;
    #endregion

    #region Toggle References

    #region Graphic
    /// <summary>
    /// Indexed by SET_LOW, SET_MEDIUM and SET_HIGH; the index doubles as the level passed to
    /// QualitySettings.SetQualityLevel and saved under the Quality key.
    /// </summary>
    public UIToggle[] _toggleOptionGraphic;
    private const int SET_LOW = 0;
    private const int SET_MEDIUM = 1;
    private const int SET_HIGH = 2;
    #endregion

    #region FrameRate
    /// <summary>
    /// Uses the same three indices as the graphics toggles; FpsSetting pairs Low, Medium and High
    /// with 25, 35 and 60 frames per second.
    /// </summary>
    public UIToggle[] _toggleOptionFrame;
    #endregion

    #region OnOff
    /// <summary>
    /// Indexed by TOGGLE_BGM, TOGGLE_SOUND, TOGGLE_SCREEN and TOGGLE_ENDBATTLE; push state is read
    /// from the login result instead of from a toggle here.
    /// </summary>
    public UIToggle[] _toggleOptionType;
    /// <summary>
    /// SET_OFF and SET_ON are the integers written to the BGM, SoundOnOff and AlertEndBattle prefs
    /// and passed to SoundManager.
    /// </summary>
    private const int SET_OFF = 0;
    private const int SET_ON = 1;
    private const int TOGGLE_BGM = 0;
    private const int TOGGLE_SOUND = 1;
    private const int TOGGLE_SCREEN = 2;
    private const int TOGGLE_ENDBATTLE = 3;
    private const int TOGGLE_PUSHALLAM = 4;

    #endregion

    #endregion

    /// <summary>
    /// -1 until a tab handler runs; Show uses -1 to pick the info tab, and each tab handler
    /// overwrites it with its own tab index.
    /// </summary>
    public int _mainOptionState;                    //탭 변경 상태체크

    /// <summary>
    /// Filled from the login result in Show or GetLanguage and used as the prefix of the per-user
    /// country and language keys; while it is empty OnRegion does nothing.
    /// </summary>
    private string _userID = null;                  //PlayerPrefs 내 저장 조건문에 사용 경우 플레이어 ID 일치여부 검사

    /// <summary>
    /// Holds a Unity SleepTimeout value (NeverSleep or SystemSetting); it starts at 0, which
    /// matches neither, so the first screen toggle always writes the pref.
    /// </summary>
    private int _playerScreenSleep;                 //화면 꺼짐 설정

    public UISprite _countryIcon;                   //국가 아이콘
    public UIButton _btnCountrySet;                 //국가선택버튼
    public UIButton _btnCoupon;                     //쿠폰사용버튼

    #region MainWindow
    public GameObject[] _windowMainOptions;             //메인 창
    #endregion

    #region MsgBox Prefab
    /// <summary>
    /// Indexed by the MSGBOX_ constants; MSGBOX_MAIN is the shared frame that MessageBoxOpen shows
    /// together with whichever body it opens.
    /// </summary>
    public GameObject[] _msgBoxObjType;                 //메세지 박스 창
    private const int MSGBOX_MAIN = 0;
    private const int MSGBOX_COMMON = 1;
    private const int MSGBOX_COUNTRY = 2;
    private const int MSGBOX_ONEBTN = 3;
    #endregion

    #region Staff
    public GameObject table_Staff;                  //스태프 스트링값을 넣어 줄 테이블
    public UITable table_Country;                   //리스트 그리드 테이블
    public GameObject pref_StaffObj;                //스태프 슬롯 프리팹
    public GameObject pref_CountryObj;              //지역 슬롯 프리팹
    public GameObject obj_credit;                   //크레딧 패널
    public TweenPosition tweenPos_Staff;            //스태프 텍스트 오브젝트 스크롤
    #endregion

    public UIDraggableCamera draggableCam_Country;  //리스트 스크롤뷰                  

    public string _urlGoogleLicense;                //이용약관 url
    public string _urlOfficialCafe;                 //공식 카페 url
    public string _urlOfficialGuide;                //도움말 url

    #region Localization Text

    #region Main Title && Bar
    [Header("Localization")]
    [Header("Main")]
    public UILabel label_mainTitle;
    public UILabel label_tapOption;
    public UILabel label_tabInfo;
    public UILabel label_Qna;
    public UILabel lable_Stove;
    public UILabel label_Version;
    #endregion

    #region Info Tab Left
    [Header("Info")]
    public UILabel label_Google;
    public UILabel label_Guide;
    public UILabel label_Cafe;
    public UILabel label_Staff;
    public UILabel label_ScenarioTutorial;
    public UILabel label_Coupon;
    public UILabel label_Unsubscribe;
    public UILabel label_Logout;
    public UILabel label_PlayerID;
    public UILabel label_login_info;
    public UILabel label_GameNews;
    public UILabel label_GoogleButton;
    public UILabel label_FacebookButton;
    public UILabel label_GameCenterButton;
    public UISprite spr_GoogleButton;
    public UISprite spr_FacebookButton;
    public UISprite spr_GameCenterButton;
    public UILabel label_ClauseButton;
    public GameObject ClausePanelObj;
    public UILabel label_UseClauseButton;
    public UILabel label_PrivateButton;
    public UILabel label_TradeButton;
    public UILabel label_CloseClauseButton;
    #endregion

    #region Option Tab Left
    [Header("Option")]
    public UILabel label_Graphic;
    public UILabel label_Frame;
    public UILabel[] labels_Graphic_Option;
    public UILabel[] labels_Frame_Option;
    public UILabel label_Bgm;
    public UILabel label_EffectSound;
    public UILabel label_ScreenOff;
    public UILabel label_EndBattle;
    public UILabel label_PushAllam;

    public UILabel label_Bgm_OnOff;
    public UILabel label_SoundEffecf_OnOff;
    public UILabel label_Screen_OnOff;
    public UILabel label_Vibrate_OnOff;
    public UILabel label_PushAllam_OnOff;
    public UILabel label_Country;
    public UILabel label_CountryChage;
    public UILabel label_Language;
    public UILabel label_LanguageChange;
    public UILabel label_playerLanguage;

    public UISprite sprite_push_on;
    public UISprite sprite_push_off;

    public UILabel txt_Joystick_OnOff;
    public UILabel label_Joystick_OnOff;
    public UISprite sprite_Joystick_On;
    public UISprite sprite_Joystick_Off;
    #endregion

    #region MsgBox Prefab
    [Header("MessageBox")]

    public UILabel lable_MsgBoxOnebtn_Message;
    public UILabel label_MsgBoxOnebtn_Btn;

    public UILabel lable_MsgBoxCommon_Message;
    public UILabel lable_MsgBoxCommon_Leftbtn;
    public UILabel label_MsgBoxCommon_Rightbtn;

    public UILabel lable_MsgBoxCountry_Title;
    public UILabel lable_MsgBoxCountry_Btn;
    #endregion

    #region Country
    /// <summary>
    /// Pending country or language id for the popup's confirm button, read by
    /// OnClickedCountryChange; inside this class it is written only through the COUNTRY_ID setter
    /// and by CountrySettingExit.
    /// </summary>
    private int _myCountryID;
    public int COUNTRY_ID
    {
        get { return _myCountryID; }
        set { _myCountryID = value; }
    }

    // CountrySelect 선택된 토글 리스트
    private List<UIToggle> _listCountrySelectToggle = new List<UIToggle>();
    /// <summary>
    /// Toggles of the slots built by the latest CountryGrid run; the list is cleared and refilled
    /// on every rebuild.
    /// </summary>
    public List<UIToggle> SELECT_TOGGLE
    {
        get { return _listCountrySelectToggle; }
        set { _listCountrySelectToggle = value; }
    }
    #endregion

    /// <summary>
    /// Suffixes appended to _userID to build per-user keys, e.g. user abc gives abc_CountryType;
    /// with a null _userID the concatenation yields the bare suffix.
    /// </summary>
    private const string PP_ACCOUNT_TYPE = "_AccountType";
    private const string PP_COUNTRY_TYPE = "_CountryType";
    private const string PP_LANGUAGE_TYPE = "_LanguageType";

    #endregion
    #region Player_Prefe
    /// <summary>
    /// -1 means not yet read from prefs; because the click handlers compare against these caches, a
    /// -1 lets the first click that turns a setting on, or picks a level or rate, always apply and
    /// save.
    /// </summary>
    private int _playerTargetFps = -1;
    private int _playerQuality = -1;
    private int _playerBGM = -1;
    private int _playerSound = -1;
    /// <summary>
    /// Holds country or language as recorded by CountryGrid, telling OnClickedCountryChange which
    /// change to apply.
    /// </summary>
    private string _curCountryPopup;                    //설정된 국가를 저장하여 변경시에 메세지창에서 판단 
    private int _playerAlertPush = -1;                  //push 알람
    private int _playerAlertEndBattle = -1;             //AlertEndBattle
    private int _playerCountry = -1;                    //선택된 국가 저장
    private int _playerLanguage = -1;                    //선택된 언어 저장

    /// <summary>
    /// Only ever cleared in this class, by MsgBoxClose and OnClickedCommonMessageBoxOK.
    /// </summary>
    private string _curCommonPopup;
    #endregion

    #region CouponInputBox
    public GameObject obj_couponInput;
    public UILabel[] staticLabels_couponInput;
    public UIInput input_couponCode;
    #endregion

    /// <summary>
    /// Gates Localization so it runs on the first Show only; VersionView inside it formats
    /// label_Version once.
    /// </summary>
    private bool _isFirstShow = true;                   //한 번만 현지화 시키는 체크조건

    // 조이스틱 사용 여부
    public bool joystickOption
    {
        // A missing joystickOnOff pref reads as 1, so the joystick counts as enabled until it is
        // switched off; the setter writes 1 or 0 without calling PlayerPrefs.Save.
        get { return PlayerPrefs.GetInt("joystickOnOff", 1) == 1; }
        set { PlayerPrefs.SetInt("joystickOnOff", value ? 1 : 0); }
    }
    #endregion

    #region Unity MonoBehaviour function
    /// <summary>
    /// Keeps the first instance as Instance and destroys later copies; Unity destroys objects at
    /// the end of the frame, so the rest of Awake still runs on a copy.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }

        // Starting the tab state at -1 lets the first Show choose the info tab, and Hide leaves
        // the window closed until Show is called.
        _mainOptionState = -1;
        Hide();
    }

    private void Start()
    {
        // _uiObj is switched off only while a tutorial replay waits for the lobby; Start makes
        // sure it begins active.
        _uiObj.SetActive(true);

        // Closing all four message-box panels also clears _curCommonPopup.
        MsgBoxClose();                      //메세지 박스 닫고 시작
        CheckShowCoupon();

        // Server replies of these packet types are routed to the Recv_ methods below; registration
        // happens once per instance, here in Start.
        PacketManager.Instance.AddPacket(PacketType.Change_Push, new EventHandler(Recv_S2C_Change_Push));
        PacketManager.Instance.AddPacket(PacketType.Coupon, new EventHandler(Recv_S2C_Coupon));
        PacketManager.Instance.AddPacket(PacketType.GameUnRegister, new EventHandler(Recv_S2C_GameUnRegister));
        PacketManager.Instance.AddPacket(PacketType.SocialConnect, new EventHandler(Recv_SocialConnect));
    }
    #endregion

    #region System text localization
    /// <summary>
    /// Fills every static label from InGameMessageTable, except the clause close label, which comes
    /// from InGameSystemMessage.
    /// </summary>
    private void Localization()
    {
        #region Main Option

        label_mainTitle.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionTitle");
        label_tapOption.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionTabOption");
        label_tabInfo.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionTabInfo");
        label_Graphic.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionGraphic");
        label_Frame.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionFrame");
        label_Bgm.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionBgm");
        label_EffectSound.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionEffectSound");
        label_ScreenOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionScreenOff");
        label_PushAllam.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionAlertPush");
        label_EndBattle.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionAlertEndBattle");
        label_Guide.text = InGameMessageTable.GetPropertyFromLanguage("_txt_Help_GameOption");
        label_Cafe.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionCafe");
        label_Coupon.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionCoupon");
        label_Qna.text = InGameMessageTable.GetPropertyFromLanguage("_txt_QnA_GameOption");
        label_Staff.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionStaff");
        label_Country.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionCountrySetting");
        label_CountryChage.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionRegionChange");
        label_Language.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionLanguageSetting");
        label_LanguageChange.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionRegionChange");
        label_ScenarioTutorial.text = InGameMessageTable.GetPropertyFromLanguage("_txt_Tutorial_GameOption");
        label_Unsubscribe.text = InGameMessageTable.GetPropertyFromLanguage("_txt_DeleteAccount_GameOption");
        label_Logout.text = InGameMessageTable.GetPropertyFromLanguage("_lblGameOptionMsgTitleLogout");
        lable_Stove.text = InGameMessageTable.GetPropertyFromLanguage("_txt_STOVE_GameOption");
        label_Version.text = InGameMessageTable.GetPropertyFromLanguage("_lblGameOptionVersion");
        label_login_info.text = InGameMessageTable.GetPropertyFromLanguage("GameOptionUI_LoginIfo");

        #region labels set
        labels_Graphic_Option[0].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionHigh");
        labels_Graphic_Option[1].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionMedium");
        labels_Graphic_Option[2].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionLow");

        labels_Frame_Option[0].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionHigh");
        labels_Frame_Option[1].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionMedium");
        labels_Frame_Option[2].text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionLow");
        #endregion

        #endregion

        #region GameInfo
        label_GameNews.text = InGameMessageTable.GetPropertyFromLanguage("label_GameNews");

        txt_Joystick_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("txt_joystick");
        #endregion

        // 쿠폰 텍스트
        staticLabels_couponInput[0].text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgCouponCodeExplain");
        // staticLabels_couponInput needs at least three entries: the explanation, the confirm
        // button and the cancel button.
        staticLabels_couponInput[1].text = InGameMessageTable.GetPropertyFromLanguage("AdvQuestFail_Static_Ok_Button_Label");
        staticLabels_couponInput[2].text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_PetUI_Mix2_Cancle");

        //조항
        label_ClauseButton.text = InGameMessageTable.GetPropertyFromLanguage("GameoptionUI_txtClauseButton");
        label_UseClauseButton.text = InGameMessageTable.GetPropertyFromLanguage("GameoptionUI_txtUseClauseButton");
        label_PrivateButton.text = InGameMessageTable.GetPropertyFromLanguage("GameoptionUI_txtPrivateClauseButton");
        label_TradeButton.text = InGameMessageTable.GetPropertyFromLanguage("GameoptionUI_txtTradeClauseButton");
        label_CloseClauseButton.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");

        // Must come after label_Version is set above, because VersionView substitutes the client
        // version into that localized text's {0} placeholder.
        VersionView();
    }

    // 창을 띄워주는 경우 = 외부에서 직접적인 불러주는 이벤트 경우를 넣어줌
    public override void Show()
    {
        // Localization is done only on the first Show; later Shows keep the label text already
        // set.
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        // Without a login result the player ID and account-type labels keep their earlier text and
        // _userID stays as it was.
        if (ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
        {
            _userID = ClientSocket.Instance._loginResult.userID;
            label_PlayerID.text = _userID;
            label_Google.text = getPlayerLoginType();
        }

        this.gameObject.SetActive(true);

        // A clause panel left open from an earlier visit is closed on every Show.
        if (ClausePanelObj.activeSelf)
        {
            OnClickHideClause();
        }

        // Only a window with no tab chosen yet gets the info tab here; OnEnable also forces the
        // info tab whenever the object is enabled.
        if (_mainOptionState == -1)
        {
            _toggleMainOptions[TAB_GAME_INFO].value = true;
        }

        // During a tutorial replay the window's contents stay hidden while WaitLoading polls for
        // the lobby; stopping the coroutine by name first keeps a single poller, and EndReplay
        // runs right away rather than after the wait.
        if (ScenarioTutorialManager.Instance.IsReplay)
        {
            _uiObj.SetActive(false);
            StopCoroutine("WaitLoading");
            StartCoroutine("WaitLoading");

            ScenarioTutorialManager.Instance.EndReplay();
        }

        // Guest and unlinked accounts see the Google link button with link prompts; this branch
        // leaves the Facebook button's visibility as it was.
        if (SocialManager.Instance._loginSocialType == LoginSocialType.Guest ||
            SocialManager.Instance._loginSocialType == LoginSocialType.None)
        {
            spr_GoogleButton.gameObject.SetActive(true);
            spr_GameCenterButton.gameObject.SetActive(false);

            label_GoogleButton.text = InGameMessageTable.GetPropertyFromLanguage("txt_LoginWithGooglePlay");
            label_FacebookButton.text = InGameMessageTable.GetPropertyFromLanguage("txt_LoginWithFaceBook");
        }
        else
        {
            // A linked account shows only its own provider's button, labelled with the shared
            // connect-state text; any other login type changes nothing here.
            switch (SocialManager.Instance._loginSocialType)
            {
                case LoginSocialType.Google:
                    {
                        spr_GoogleButton.gameObject.SetActive(true);
                        spr_GameCenterButton.gameObject.SetActive(false);
                        spr_FacebookButton.gameObject.SetActive(false);
                        label_GoogleButton.text = InGameMessageTable.GetPropertyFromLanguage("Lbl_TownBattleDefenceSlot_BtnRevenge_Connect");
                    }
                    break;
                case LoginSocialType.GameCenter:
                    {
                        spr_GoogleButton.gameObject.SetActive(false);
                        spr_GameCenterButton.gameObject.SetActive(true);
                        spr_FacebookButton.gameObject.SetActive(false);
                        label_GameCenterButton.text = InGameMessageTable.GetPropertyFromLanguage("Lbl_TownBattleDefenceSlot_BtnRevenge_Connect");
                    }
                    break;
                case LoginSocialType.FaceBook:
                    {
                        spr_GoogleButton.gameObject.SetActive(false);
                        spr_GameCenterButton.gameObject.SetActive(false);
                        spr_FacebookButton.gameObject.SetActive(true);
                        label_FacebookButton.text = InGameMessageTable.GetPropertyFromLanguage("Lbl_TownBattleDefenceSlot_BtnRevenge_Connect");
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Maps the current login type to localized account-type text for label_Google; None and any
    /// unlisted type give an empty string.
    /// </summary>
    private string getPlayerLoginType()
    {
        switch (SocialManager.Instance._loginSocialType)
        {
            case LoginSocialType.Google:
                return InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgAccountGoogle");
            case LoginSocialType.GameCenter:
                return InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgAccountGamecenter");
            case LoginSocialType.FaceBook:
                return InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgAccountFacebook");
            case LoginSocialType.Guest:
                return InGameMessageTable.GetPropertyFromLanguage("_txt_Guest_GameOption");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Checks every half second until LoadingUI reports the main lobby with no load in progress,
    /// then shows the lobby and re-enables the contents Show turned off.
    /// </summary>
    private IEnumerator WaitLoading()
    {
        while (LoadingUI.Instance.State != LoadingUI.LoadingUIState.kMainLobby || LoadingUI.Instance.IsLoading)
        {
            yield return new WaitForSeconds(0.5f);
        }

        MainLobbyUI.Instance.Show();
        _uiObj.SetActive(true);
    }

    // 창을 숨겨주는 경우 = 외부에서 직접적인 불러주는 이벤트 경우를 넣어줌
    public override void Hide()
    {
        // Adds nothing to UIWindow's Hide; Awake and ScenarioTutorialReplay call it.
        base.Hide();
    }
    #endregion

    /// <summary>
    /// Each enable resets to the info tab; setting the toggle value is followed by a direct
    /// OnClickInfoOption call so the matching window is shown.
    /// </summary>
    void OnEnable()
    {
        _toggleMainOptions[TAB_GAME_INFO].value = true;
        OnClickInfoOption();
    }

    #region Game Mein Option
    // 게임 옵션을 눌러 줄 경우
    public void OnClickGameOption()
    {

        // 토글이 체크 되어 있을 경우
        if (_toggleMainOptions[0].value)
        {
            // Activates only the option tab's window and deactivates the rest; this runs only
            // while the option toggle is checked.
            for (int checkWindow = 0; checkWindow < _toggleMainOptions.Length; checkWindow++)
            {
                if (checkWindow == TAB_GAME_OPTION)
                {
                    _windowMainOptions[checkWindow].gameObject.SetActive(true);
                }
                else
                {
                    _windowMainOptions[checkWindow].gameObject.SetActive(false);
                }
            }

            // After the tab is recorded, SetupOption runs every loader in turn (quality, frame
            // rate, BGM, sound, screen sleep, push, battle alert, region, joystick), so the
            // toggles and labels reflect saved values each time this tab opens.
            _mainOptionState = TAB_GAME_OPTION;
            //저장되있는 값으로 셋팅
            SetupOption();


        }
    }
    // 게임 정보를 눌러 줄 경우
    public void OnClickInfoOption()
    {
        // Same switching as the option tab, but nothing is reloaded; the info labels are filled by
        // Show.
        if (_toggleMainOptions[1].value)
        {
            for (int checkWindow = 0; checkWindow < _toggleMainOptions.Length; checkWindow++)
            {
                if (checkWindow == TAB_GAME_INFO)
                {
                    _windowMainOptions[checkWindow].gameObject.SetActive(true);
                }
                else
                {
                    _windowMainOptions[checkWindow].gameObject.SetActive(false);

                }
            }

            _mainOptionState = TAB_GAME_INFO;


        }
    }
    #endregion

    #region Common Function

    // MsgBox 닫는 함수
    public void MsgBoxClose()
    {
        _msgBoxObjType[MSGBOX_COUNTRY].SetActive(false);
        _msgBoxObjType[MSGBOX_COMMON].SetActive(false);
        _msgBoxObjType[MSGBOX_MAIN].SetActive(false);
        _msgBoxObjType[MSGBOX_ONEBTN].SetActive(false);
        _curCommonPopup = string.Empty;
    }

    // 옵션 셋팅값을 돌려준다
    void SetupOption()
    {
        // 그래픽 셋팅
        OnQuality();
        // 프레임 셋팅
        OnTargetFps();
        // BGM셋팅
        OnBGM();
        // 효과음 셋팅
        OnSound();
        // 화면 끄기 설정
        OnScreenSleep();
        // Push 알림 설정
        CheckingPush();
        // 전투 종류 시 알림 설정
        OnAlertEndBattle();
        // 지역 설정 셋팅
        OnRegion();
        // 조이스틱
        SetJoyStickOption();
    }

    // CountrySetting popup
    void MessageBoxOpen(int msgBoxtype, string mainMsg, string btnLeft, string btnRight = "")
    {
        // Closes every panel first so only the shared frame and one body are open; msgBoxtype is a
        // MSGBOX_ index and each text argument is a localization key, not display text.
        MsgBoxClose();


        _msgBoxObjType[MSGBOX_MAIN].SetActive(true);
        _msgBoxObjType[msgBoxtype].SetActive(true);

        // Only the common box uses the right-button key; the country and one-button boxes ignore
        // btnRight.
        if (msgBoxtype == MSGBOX_COMMON)
        {
            lable_MsgBoxCommon_Message.text = InGameMessageTable.GetPropertyFromLanguage(mainMsg);
            lable_MsgBoxCommon_Leftbtn.text = InGameMessageTable.GetPropertyFromLanguage(btnLeft);
            label_MsgBoxCommon_Rightbtn.text = InGameMessageTable.GetPropertyFromLanguage(btnRight);
        }
        else if (msgBoxtype == MSGBOX_COUNTRY)
        {
            lable_MsgBoxCountry_Title.text = InGameMessageTable.GetPropertyFromLanguage(mainMsg);
            lable_MsgBoxCountry_Btn.text = InGameMessageTable.GetPropertyFromLanguage(btnLeft);
        }
        else if (msgBoxtype == MSGBOX_ONEBTN)
        {
            lable_MsgBoxOnebtn_Message.text = InGameMessageTable.GetPropertyFromLanguage(mainMsg);
            label_MsgBoxOnebtn_Btn.text = InGameMessageTable.GetPropertyFromLanguage(btnLeft);
        }
    }

    #endregion

    #region Button Part

    #region Option

    #region 계정 탈퇴
    // 계정 탈퇴 버튼 클릭시 발생되는 이벤트 
    public void OnClickedAccountwithdrawal()
    {

        // The confirm button targets Send_C2S_GameUnRegister on this GameObject by name, and that
        // private method has no other caller here, so renaming it breaks the confirm; cancel goes
        // to the message box's own close handler.
        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_lblGameOptionMsgMainUnSubscribe"), gameObject, "Send_C2S_GameUnRegister", InGameMessageTable.GetPropertyFromLanguage("GameOptionUI_withdrawal_yes"), MessageBoxUI.Instance.gameObject, "OnCloseButtonClick", InGameMessageTable.GetPropertyFromLanguage("GameOptionUI_withdrawal_no"));
    }
    #endregion

    #region 로그아웃 팝업
    // 로그아웃버튼을 누른 경우
    public void OnClickedLogOut()
    {
        // 정말 로그아웃 하시겠습니까?
        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_lblGameOptionMsgMainLogout"), gameObject, "OnClickLogout", InGameMessageTable.GetPropertyFromLanguage("_lblGameOptionMsgBtnLogout"));
    }
    #endregion

    #region 국가 설정 20150323_0
    // 국가설정 버튼을 클릭한 경우 Message Box Open
    public void OnClickedCountrySetting()
    {
        // Opens the country-style box and fills its grid in country mode; the language setting
        // reuses the same box.
        MessageBoxOpen(MSGBOX_COUNTRY, "_txt_Country_GameOption", "_txtGameOptionRegionChangeComplete");

        CountryGrid("country");
    }

    // 언어 설정 버튼을 클릭한 경우 Message Box Open
    public void OnClickedLanguageSetting()
    {
        // Same box as the country setting, with the grid built in language mode.
        MessageBoxOpen(MSGBOX_COUNTRY, "_txtGameOptionLanguageSetting", "_txtGameOptionRegionChangeComplete");

        CountryGrid("language");
    }
    #endregion

    // 공통 MessageBox 사용 
    public void OnClickedCommonMessageBoxOK()
    {
        _curCommonPopup = string.Empty;
    }

    // 계정 탈퇴 확인시 발생되는 이벤트
    private void Send_C2S_GameUnRegister()
    {
        // 패킷 생성
        CPacket packet = new CPacket();
        // 데이터 생성
        C2S_GameUnRegister data = new C2S_GameUnRegister();

        // Bson화 시킨 정보 패킷에 추가
        packet.AddBsonPacket(data, PacketType.GameUnRegister);

        // Waits for a reply through SendPacketWaitRequest, as the push, coupon and social requests
        // do; the answer arrives in Recv_S2C_GameUnRegister.
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }
    /// <summary>
    /// Registered in Start for GameUnRegister replies; only result 0 is handled, and any other
    /// result leaves the account and prefs untouched.
    /// </summary>
    private void Recv_S2C_GameUnRegister(CPacket packet)
    {
        if (packet != null)
        {
            S2C_GameUnRegister revData = packet.GetBsonPacket<S2C_GameUnRegister>();
            if (revData != null)
            {
                switch(revData.result)
                {
                    case 0 : //Success

                        //해당 계정의 ad_id key 값 삭제
                        PopStoreAOSTableData[] popDatas = Table<PopStoreAOSTableData>.DataList;
                        // For each PopStoreAOS row, removes two per-row keys, e.g. row ID 7 gives
                        // Event_Package_7 and Event_Package_Time_7.
                        if (popDatas != null)
                        {
                            for (int i = 0; i < popDatas.Length; i++)
                            {
                                string popEnd1 = string.Format("{0}{1}", "Event_Package_", popDatas[i].ID);
                                if (PlayerPrefs.HasKey(popEnd1))
                                {
                                    PlayerPrefs.DeleteKey(popEnd1);
                                }

                                popEnd1 = string.Format("{0}{1}", "Event_Package_Time_", popDatas[i].ID);
                                if (PlayerPrefs.HasKey(popEnd1))
                                {
                                    PlayerPrefs.DeleteKey(popEnd1);
                                }
                            }
                        }

                        //SaveNameData back
                        string strLevel1_1State = string.Format("{0}{1}", ClientSocket.Instance._loginResult.userID, "CurLevelState");
                        // This key is the user id followed by CurLevelState, e.g. user abc gives
                        // abcCurLevelState.
                        if (PlayerPrefs.HasKey(strLevel1_1State))
                        {
                            PlayerPrefs.DeleteKey(strLevel1_1State);
                        }

                        //로그아웃 처리
                        SocialManager.Instance._loginSocialType = LoginSocialType.None;
                        // Login type is set to None before the box appears; its button calls
                        // OnClickLogout, which then takes the SocialLogout path because the type
                        // is no longer FaceBook.
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_GameUnRegister"), gameObject, "OnClickLogout");
                        break;
                }
            }
        }
    }

    // 게임 종료
    public void OnGameQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Target of the logout and unregister boxes by name; Facebook sessions use FBLogout, every
    /// other type uses SocialLogout, and the login type is cleared before PlatformHelper.Logout.
    /// </summary>
    void OnClickLogout()
    {

        if (SocialManager.Instance._loginSocialType == LoginSocialType.FaceBook)
        {
            SocialManager.Instance.FBLogout();
        }
        else
        {
            SocialManager.Instance.SocialLogout();
        }
        SocialManager.Instance._loginSocialType = LoginSocialType.None;

        PlatformHelper.Logout();
    }
    #endregion

    #region Graphic
    /// <summary>
    /// Reads the Quality pref into _playerQuality and ticks the matching toggle; it calls
    /// QualitySettings only when the key is missing, through QualitySetting with Medium.
    /// </summary>
    void OnQuality()
    {
        // int 값으로 저장하여 꺼냄
        if (PlayerPrefs.HasKey("Quality"))
        {
            _playerQuality = PlayerPrefs.GetInt("Quality", -1);
        }
        else
        {
            _toggleOptionGraphic[SET_MEDIUM].value = true;
            OnClickedQualityMedium();
            return;
        }

        //값 비교후 체크
        if (_playerQuality == 0)
        {
            _toggleOptionGraphic[SET_LOW].value = true;
        }
        else if (_playerQuality == 2)
        {
            _toggleOptionGraphic[SET_HIGH].value = true;
        }
        else
        {
            _toggleOptionGraphic[SET_MEDIUM].value = true;
            // Any saved value other than 0 or 2 is shown and cached as Medium, e.g. a stored 5
            // becomes 1.
            _playerQuality = SET_MEDIUM;
        }

    }
    /// <summary>
    /// Applies and saves only when the level's toggle is checked and the level differs from the
    /// cache, so clicking the level already chosen does nothing. First run: cache -1, Medium
    /// ticked, level 1 differs, so level 1 is applied and saved.
    /// </summary>
    void QualitySetting(int quality)
    {
        // 토글이 체크되어있는경우
        if (_toggleOptionGraphic[quality].value && _playerQuality != quality)
        {
            // 값의 범위는 0~2
            QualitySettings.SetQualityLevel(quality, true);

            // Save writes the pref to disk at once instead of waiting for the application to quit.
            PlayerPrefs.SetInt("Quality", quality);
            PlayerPrefs.Save();

            _playerQuality = quality;
        }
    }

    public void OnClickedQualityHigh()
    {
        QualitySetting(SET_HIGH);
    }
    public void OnClickedQualityMedium()
    {
        QualitySetting(SET_MEDIUM);
    }
    public void OnClickedQualityLow()
    {
        QualitySetting(SET_LOW);
    }
    #endregion

    #region TargetFps
    /// <summary>
    /// Reads TargetFPS into the cache and ticks High for 60, Low for 25 and Medium otherwise; like
    /// OnQuality, it applies a rate only when the key is missing.
    /// </summary>
    void OnTargetFps()
    {
        //값 저장
        if (PlayerPrefs.HasKey("TargetFPS"))
        {
            _playerTargetFps = PlayerPrefs.GetInt("TargetFPS", -1);
        }
        else
        {
            _toggleOptionFrame[SET_MEDIUM].value = true;
            OnClickedTargetFpsMedium();
            return;
        }

        //값 비교후 체크
        if (_playerTargetFps == 25)
        {
            _toggleOptionFrame[SET_LOW].value = true;
        }
        else if (_playerTargetFps == 60)
        {
            _toggleOptionFrame[SET_HIGH].value = true;
        }
        else
        {
            // A stored 35, or any other value, ticks Medium while _playerTargetFps keeps the
            // stored number.
            _toggleOptionFrame[SET_MEDIUM].value = true;
        }
    }

    /// <summary>
    /// quality is the toggle index and fps the rate tied to it; nothing happens unless that toggle
    /// is checked and the rate differs from the cache.
    /// </summary>
    void FpsSetting(int quality, int fps)
    {
        if (_toggleOptionFrame[quality].value && _playerTargetFps != fps)
        {
            // Unity ignores targetFrameRate while vSyncCount is above zero, so vsync is turned off
            // before the rate is set.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = _playerTargetFps = fps;

            PlayerPrefs.SetInt("TargetFPS", fps);
            PlayerPrefs.Save();
        }
    }

    public void OnClickedTargetFpsHigh()
    {
        FpsSetting(SET_HIGH, 60);
    }
    public void OnClickedTargetFpsMedium()
    {
        FpsSetting(SET_MEDIUM, 35);
    }
    public void OnClickedTargetFpsLow()
    {
        FpsSetting(SET_LOW, 25);
    }
    #endregion

    #region Screen Turn 
    /// <summary>
    /// Reads ScreenSleep and sets the screen toggle and label only; Screen.sleepTimeout changes in
    /// OnClickedScreenTurnOnOff, which also runs with the toggle on when the key is missing.
    /// </summary>
    void OnScreenSleep()
    {
        //값 저장
        if (PlayerPrefs.HasKey("ScreenSleep"))
        {
            _playerScreenSleep = PlayerPrefs.GetInt("ScreenSleep");
        }
        else
        {
            _toggleOptionType[TOGGLE_SCREEN].value = true;
            OnClickedScreenTurnOnOff();
            return;
        }

        //값 비교후 체크
        if (_playerScreenSleep == SleepTimeout.NeverSleep)
        {
            label_Screen_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
            _toggleOptionType[2].value = true;
        }
        else
        {
            label_Screen_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            _toggleOptionType[2].value = false;
        }


    }
    /// <summary>
    /// Applies Screen.sleepTimeout on every call but writes the pref only when the new SleepTimeout
    /// value differs from _playerScreenSleep; the label is refreshed either way.
    /// </summary>
    public void OnClickedScreenTurnOnOff()
    {
        if (_toggleOptionType[TOGGLE_SCREEN].value)//켜기
        {
            //화면 항상 켜지게 셋팅
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            if (_playerScreenSleep != SleepTimeout.NeverSleep)
            {
                _playerScreenSleep = SleepTimeout.NeverSleep;

                PlayerPrefs.SetInt("ScreenSleep", SleepTimeout.NeverSleep);
                PlayerPrefs.Save();
            }

            label_Screen_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
        }
        else//끄기
        {
            //화면 항상 켜져있으면 꺼지게 셋팅
            Screen.sleepTimeout = SleepTimeout.SystemSetting;

            if (_playerScreenSleep != SleepTimeout.SystemSetting)
            {
                _playerScreenSleep = SleepTimeout.SystemSetting;

                PlayerPrefs.SetInt("ScreenSleep", SleepTimeout.SystemSetting);
                PlayerPrefs.Save();
            }

            label_Screen_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
        }
    }
    #endregion

    // 전투 종료 시 알림 (누가 나를 치고 전투와서 끝난경우 Toast 뿌려줌..)
    void OnAlertEndBattle()
    {
        // Any stored value above 0 counts as on, so the handler's 1 reads back as on and its 0 as
        // off.
        if (PlayerPrefs.HasKey("AlertEndBattle"))
        {
            _playerAlertEndBattle = PlayerPrefs.GetInt("AlertEndBattle", -1);
        }
        else
        {
            // With no saved key the alert defaults to on and the handler writes 1.
            _toggleOptionType[TOGGLE_ENDBATTLE].value = true;
            OnClickedAlertEndBattleOnOff();
            return;
        }

        //값 비교후 체크
        if (_playerAlertEndBattle > 0)
        {
            label_Vibrate_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
            _toggleOptionType[TOGGLE_ENDBATTLE].value = true;
        }
        else
        {
            label_Vibrate_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            _toggleOptionType[TOGGLE_ENDBATTLE].value = false;
        }
    }
    /// <summary>
    /// Turning on saves only when the cache is not already 1; turning off always writes 0 and
    /// saves.
    /// </summary>
    public void OnClickedAlertEndBattleOnOff()
    {
        if (_toggleOptionType[TOGGLE_ENDBATTLE].value)//켜기
        {
            if (_playerAlertEndBattle != SET_ON)//OFF일때만 값 설정
            {
                _playerAlertEndBattle = SET_ON;

                PlayerPrefs.SetInt("AlertEndBattle", _playerAlertEndBattle);
                PlayerPrefs.Save();
            }

            label_Vibrate_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
        }
        else//끄기
        {
            _playerAlertEndBattle = SET_OFF;

            PlayerPrefs.SetInt("AlertEndBattle", _playerAlertEndBattle);
            PlayerPrefs.Save();

            label_Vibrate_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
        }
    }

    #region BGM Setting
    // BGM Setting
    void OnBGM()
    {
        //값 저장
        if (PlayerPrefs.HasKey("BGM"))
        {
            // A missing key defaults the BGM toggle to on and lets the click handler write it;
            // only a stored 1 counts as on.
            _playerBGM = PlayerPrefs.GetInt("BGM", -1);
        }
        else
        {
            _toggleOptionType[TOGGLE_BGM].value = true;
            OnClickedBGMTurnOnOff();
            return;
        }

        //값 비교후 체크
        if (_playerBGM == SET_ON)
        {
            label_Bgm_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
            _toggleOptionType[0].value = true;
        }
        else
        {
            label_Bgm_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            _toggleOptionType[0].value = false;
        }
    }
    /// <summary>
    /// All BGM work, including saving and the label, is skipped while SoundManager.Instance is
    /// null.
    /// </summary>
    public void OnClickedBGMTurnOnOff()
    {
        // 게임 BGM 켜져 있을 경우
        if (SoundManager.Instance != null)
        {
            // Turning on acts whenever the cache is not 1, so -1 counts; turning off acts only
            // when the cache is exactly 1, and the label changes only together with a saved
            // change.
            if (_toggleOptionType[TOGGLE_BGM].value)//켜기
            {
                if (_playerBGM != SET_ON)//OFF일때만 값 설정
                {
                    SoundManager.Instance.SetMusicOnOff(SET_ON);
                    _playerBGM = SET_ON;
                    PlayerPrefs.SetInt("BGM", _playerBGM);
                    PlayerPrefs.Save();

                    label_Bgm_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
                }
            }
            else//끄기
            {
                if (_playerBGM == SET_ON)//ON일때만 값 설정
                {
                    SoundManager.Instance.SetMusicOnOff(SET_OFF);
                    _playerBGM = SET_OFF;
                    PlayerPrefs.SetInt("BGM", _playerBGM);
                    PlayerPrefs.Save();

                    label_Bgm_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
                }
            }
        }

    }
    #endregion

    #region Sound Effecf Setting
    // Sound Setting

    //변경시에 해줘야할 변경점들이 나열되어 있으므로 유의해서 수정해주도록 하자
    void OnSound()
    {
        //값 저장
        if (PlayerPrefs.HasKey("SoundOnOff"))
        {
            // Same shape as the BGM loader with the SoundOnOff key; only a stored 1 counts as on.
            _playerSound = PlayerPrefs.GetInt("SoundOnOff", -1);
        }
        else
        {     //최초 접속시 기본으로 ON 이미지 배경 처리
            _toggleOptionType[TOGGLE_SOUND].value = true;
            OnClickedSoundTurnOnOff();

            return;
        }

        //값 비교후 체크
        if (_playerSound == 1)
        {
            label_SoundEffecf_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
            _toggleOptionType[1].value = true;
        }
        else
        {
            label_SoundEffecf_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            _toggleOptionType[1].value = false;
        }
    }
    /// <summary>
    /// Same rules as the BGM handler, applied to effects through SetSoundOnOff and the SoundOnOff
    /// key.
    /// </summary>
    public void OnClickedSoundTurnOnOff()
    {
        // 토글이 체크 되어 있을 경우
        if (SoundManager.Instance != null)
        {
            //켜기
            if (_toggleOptionType[TOGGLE_SOUND].value)
            {
                //OFF일때만 셋팅된 값 변경
                if (_playerSound != SET_ON)
                {
                    SoundManager.Instance.SetSoundOnOff(SET_ON);
                    _playerSound = SET_ON;
                    PlayerPrefs.SetInt("SoundOnOff", _playerSound);
                    PlayerPrefs.Save();

                    label_SoundEffecf_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
                }
            }
            //끄기
            else
            {
                //ON일때만 셋팅된 값 변경
                if (_playerSound == SET_ON)
                {
                    SoundManager.Instance.SetSoundOnOff(SET_OFF);
                    _playerSound = SET_OFF;
                    PlayerPrefs.SetInt("SoundOnOff", _playerSound);
                    PlayerPrefs.Save();
                    label_SoundEffecf_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
                }
            }
        }
    }
    #endregion

    #region Push Alram
    // Push Alram
    public void CheckingPush()
    {
        // Push state is not kept in prefs; it is the ui_push flag on the cached login result, and
        // without a login result the display is forced to off.
        if (ClientSocket.Instance._loginResult != null)
        {
            if (ClientSocket.Instance._loginResult.ui_push)
            {
                if (Instance.sprite_push_on != null)
                {
                    Instance.sprite_push_on.gameObject.SetActive(true);
                }
                if (Instance.label_PushAllam_OnOff != null)
                {
                    Instance.label_PushAllam_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
                }
            }
            else
            {
                if (Instance.sprite_push_on != null)
                {
                    Instance.sprite_push_on.gameObject.SetActive(false);
                }
                if (Instance.label_PushAllam_OnOff != null)
                {
                    Instance.label_PushAllam_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
                } 
            }
        }
        else
        {
            label_PushAllam_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            if (Instance.sprite_push_on != null)
            {
                Instance.sprite_push_on.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Asks the server for the opposite of the current ui_push flag; the flag and display change
    /// only when Recv_S2C_Change_Push handles the reply.
    /// </summary>
    public void OnClickedPushAllamOnOff()
    {
        if (ClientSocket.Instance._loginResult != null)
        {
            if (ClientSocket.Instance._loginResult.ui_push)
            {
                Send_C2S_Change_Push(false);
            }
            else
            {
                Send_C2S_Change_Push(true);
            }
        }
        else
        {
            label_PushAllam_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
            if (Instance.sprite_push_on != null)
            {
                Instance.sprite_push_on.gameObject.SetActive(false);
            }
        }
    }

    private void Send_C2S_Change_Push(bool isPush)
    {
        // Packet 생성
        CPacket packet = new CPacket();

        C2S_Change_Push data = new C2S_Change_Push();
        // on_off carries the requested new state, not the current one.
        data.on_off = isPush;

        // Bson화 시킨 정보 패킷에 추가
        packet.AddBsonPacket(data, PacketType.Change_Push);

        // Packet 보냄
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// Result 1 records push as on and 0 as off, updating both the label and the login result that
    /// CheckingPush and the next click read; any other result shows an error box with the code.
    /// </summary>
    private void Recv_S2C_Change_Push(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Change_Push revData = packet.GetBsonPacket<S2C_Change_Push>();

            switch (revData.result)
            {
                // 푸시알람 변경 실패
                case 0:
                    {
                        label_PushAllam_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
                        ClientSocket.Instance._loginResult.ui_push = false;
                        if (Instance.sprite_push_on != null)
                        {
                            Instance.sprite_push_on.gameObject.SetActive(false);
                        }
                    }
                    break;
                // 푸시알람 변경 성공
                case 1:
                    {
                        label_PushAllam_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
                        ClientSocket.Instance._loginResult.ui_push = true;
                        if (Instance.sprite_push_on != null)
                        {
                            Instance.sprite_push_on.gameObject.SetActive(true);
                        }
                    }
                    break;
                default:
                    {
                        MessageBoxUI.Instance.PushMessageBox(string.Format("ERROR : {0}", revData.result));
                    }
                    break;
            }
        }
    }
    #endregion

    #region Country Setting
    // Country grid 
    void CountryGrid(string countryOrlanguage)
    {
        // The list viewport renders with the Camera found on this object or a parent, assigned
        // again on each rebuild.
        UIViewport baseLayout = draggableCam_Country.GetComponent<UIViewport>();
        baseLayout.sourceCamera = this.GetComponentInParent<Camera>();

        // Children are collected before any is changed, since detaching inside the first loop
        // would shift the child indices.
        List<Transform> destroyObj = new List<Transform>();

        for (int i = 0; i < table_Country.transform.childCount; i++)
        {
            Transform selectObj = table_Country.transform.GetChild(i);
            destroyObj.Add(selectObj);
        }

        for (int i = 0; i < destroyObj.Count; i++)
        {
            // Destroy takes effect at the end of the frame, so each old slot is detached first to
            // keep it out of the Reposition below.
            destroyObj[i].parent = null;
            Destroy(destroyObj[i].gameObject);
        }

        // UIToggle 리스트 
        _listCountrySelectToggle.Clear();

        // 뿌려주는 곳
        GameObject parentObj = table_Country.gameObject;
        // 데이터
        List<CountryTableData> listCountryTable = Table<CountryTableData>.TableList;

        //국가 선택 정의
        if (countryOrlanguage.Equals("country"))
        {
            // Country mode makes one slot per CountryTableData row and pre-ticks the slot whose ID
            // equals CountryManager's current country.
            for (int i = 0; i < listCountryTable.Count; i++)
            {
                //생성
                GameObject objAddr = NGUITools.AddChild(parentObj, pref_CountryObj);
                UIDragCamera dragCam = objAddr.GetComponent<UIDragCamera>();
                dragCam.draggableCamera = draggableCam_Country;

                //초기화
                GameOptionSlotRegion gridTab = objAddr.GetComponent<GameOptionSlotRegion>();
                gridTab.COUNTRY_ID = listCountryTable[i].ID;
                gridTab.CountrySetting();

                //초기 설정
                if (gridTab.COUNTRY_ID.Equals((int)CountryManager.GetCountry()))
                {
                    gridTab._toggleSlot.value = true;
                }
                //초기 설정 체크 값
                _listCountrySelectToggle.Add(gridTab._toggleSlot);
            }
        }
        //언어 선택 정의
        if (countryOrlanguage.Equals("language"))
        {
            // Language mode lists only rows whose SupportLanguage is 1, so this grid can be
            // shorter than the country grid; a row is pre-ticked when its ID equals
            // LanguageManager's current language.
            for (int i = 0; i < listCountryTable.Count; i++)
            {
                if (listCountryTable[i].SupportLanguage == 1)
                {
                    //생성
                    GameObject objAddr = NGUITools.AddChild(parentObj, pref_CountryObj);
                    UIDragCamera dragCam = objAddr.GetComponent<UIDragCamera>();
                    dragCam.draggableCamera = draggableCam_Country;

                    //초기화
                    GameOptionSlotRegion gridTab = objAddr.GetComponent<GameOptionSlotRegion>();
                    gridTab.COUNTRY_ID = listCountryTable[i].ID;
                    gridTab.LanguageSetting();

                    //초기 설정
                    if (gridTab.COUNTRY_ID.Equals((int)LanguageManager.GetLanguage()))
                    {
                        gridTab._toggleSlot.value = true;
                    }
                    //초기 설정 체크 값
                    _listCountrySelectToggle.Add(gridTab._toggleSlot);
                }
            }
        }

        // Lays out only the new slots, since the old ones were detached above.
        table_Country.Reposition();

        // Resets the list camera's local position on every rebuild so each new list starts from
        // the same scroll position.
        draggableCam_Country.transform.localPosition = new Vector3(100012f, 0, 0);

        // Recorded last so OnClickedCountryChange knows which mode the popup is in; the value
        // stays after the popup closes.
        _curCountryPopup = countryOrlanguage;
    }

    //선택된 국가로 변경시키고 저장하고 꺼준다
    public void OnClickedCountryChange()
    {
        // The popup closes first, whether or not a change is applied below.
        MsgBoxClose();

        // Null only before the first grid has been built.
        if (_curCountryPopup != null)
        {

            #region Country change
            if (_curCountryPopup.Equals("country"))
            {
                //  에러 방지 체크
                CountryTableData data = Table<CountryTableData>.GetProperty(_myCountryID);
                // A pending id whose table lookup returns null skips the country change; otherwise
                // the pref, icon, cache and CountryManager are updated only when the id differs
                // from _playerCountry.
                if (data != null)
                {
                    // 게임 센터 이동시 필요 정보
                    if (_myCountryID != _playerCountry)
                    {
                        //저장
                        PlayerPrefs.SetInt(_userID + PP_COUNTRY_TYPE, _myCountryID);
                        _countryIcon.spriteName = data.CountryIcon;
                        _playerCountry = _myCountryID;
                        CountryManager.ChangeCountry(_playerCountry);


                        // The server is notified with SendPacket rather than the waiting variant,
                        // and no ChangeCountry reply handler is registered in this class.
                        C2S_ChangeCountry country = new C2S_ChangeCountry();
                        country.country = _playerCountry;
                        CPacket packet = new CPacket();
                        packet.AddBsonPacket(country, PacketType.ChangeCountry);
                        ClientSocket.Instance.SendPacket(packet);
                    }
                }
            }
            #endregion

            #region Language change
            else if (_curCountryPopup.Equals("language"))
            {
                // 에러 방지 체크
                CountryTableData data = Table<CountryTableData>.GetProperty(_myCountryID);
                if (data != null)
                {
                    // The pref and label follow the cache _playerLanguage, while the live switch
                    // below compares against LanguageManager. The two checks are independent: with
                    // cache 3, manager 3 and 5 chosen, both run.
                    if (_myCountryID != _playerLanguage)
                    {
                        PlayerPrefs.SetInt(_userID + PP_LANGUAGE_TYPE, _myCountryID);
                        label_playerLanguage.text = data.Language;
                        _playerLanguage = _myCountryID;
                    }
                }

                // This check sits outside the table lookup above, so the live language switch does
                // not depend on that lookup.
                if (_myCountryID != (int)LanguageManager.GetLanguage())
                {
                    LanguageManager.ChangeLanguage(_myCountryID);
                }
            }
            #endregion
        }
    }

    // 국가 설정 X버튼 
    public void CountrySettingExit()
    {
        MsgBoxClose();

        // -1 marks no pending choice for the next confirm.
        _myCountryID = -1;
    }
    #endregion

    #region Credit
    public void OnClickedStaff()
    {
        TableStaff();
    }
    /// <summary>
    /// Rebuilds the credit list from StaffTableData on every open, clearing old slots with the same
    /// detach-then-Destroy steps as CountryGrid, then sets the scroll tween and shows the credit
    /// panel.
    /// </summary>
    private void TableStaff()
    {
        List<Transform> destroyObj = new List<Transform>();

        for (int i = 0; i < table_Staff.transform.childCount; i++)
        {
            Transform selectObj = table_Staff.transform.GetChild(i);
            destroyObj.Add(selectObj);
        }

        for (int i = 0; i < destroyObj.Count; i++)
        {
            destroyObj[i].parent = null;
            Destroy(destroyObj[i].gameObject);
        }

        List<StaffTableData> listStaffTable = Table<StaffTableData>.TableList;

        if (listStaffTable != null)
        {
            for (int i = 0; i < listStaffTable.Count; i++)
            {
                GameObject objAddr = NGUITools.AddChild(this.table_Staff, pref_StaffObj);
                GameOptionSlotStaff gridSlot = objAddr.GetComponent<GameOptionSlotStaff>();

                gridSlot.STAFF_ID = listStaffTable[i].ID;
                gridSlot.StaffSetting();
            }
        }

        int lastIndex = listStaffTable.Count - 1;
        // The scroll distance is the last row's ShowPosition minus 800; e.g. ShowPosition 2000
        // gives a tween target of (0, -1200, 0), and ResetToBeginning rewinds the tween to its
        // start.
        float staffPosY = listStaffTable[lastIndex].ShowPosition - 800;

        tweenPos_Staff.to = new Vector3(0, -staffPosY, 0);
        tweenPos_Staff.ResetToBeginning();

        if (obj_credit != null)
        {
            if (!obj_credit.activeSelf)
            {
                obj_credit.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Hides the credit panel only when it exists and is active.
    /// </summary>
    public void CreditHide()
    {
        if (obj_credit != null)
        {
            if (obj_credit.activeSelf)
            {
                obj_credit.SetActive(false);
            }
        }
    }
    #endregion

    // 고객센터 URL
    public void OnHelpClick()
    {
        #region cdn web table
        // The QnA_Url global entry's StringNote is a format template whose {0} receives the user
        // id, so this requires a login result.
        string OkName = Table<GlobalTableData>.GetProperty("GameOpeionUI_QnA_Url").StringNote;
        string linkURL = String.Format(OkName, ClientSocket.Instance._loginResult.userID);
        Application.OpenURL(linkURL);       // openning url
        
        #endregion
    }
    // 가이드라인
    public void OnGuideClick()
    {
    }
    // 공식 카페
    public void OnCafeClick()
    {
    }
    // 쿠폰 사용
    public void OnCouponClick()
    {
        obj_couponInput.SetActive(true);
    }
    public void CouponInputHide()
    {
        obj_couponInput.SetActive(false);
    }
    /// <summary>
    /// Leading and trailing spaces are trimmed, and an empty or blank code returns with the input
    /// box still open; otherwise the box closes before the request is sent.
    /// </summary>
    public void CouponInputClick()
    {
        string couponCode = input_couponCode.value;
        couponCode = couponCode.Trim();
        if (string.IsNullOrEmpty(couponCode))
            return;

        CouponInputHide();
        Send_C2S_Coupon(couponCode);
    }
    private void Send_C2S_Coupon(string couponCode)
    {
        // Packet 생성
        CPacket packet = new CPacket();

        C2S_Coupon data = new C2S_Coupon();
        data.coupon = couponCode;

        // Bson화 시킨 정보 패킷에 추가
        packet.AddBsonPacket(data, PacketType.Coupon);

        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }
    /// <summary>
    /// Each listed CouponResult is shown as a localized message, with kInvalidCoupon using the
    /// send-fail key; a result outside these cases shows nothing.
    /// </summary>
    private void Recv_S2C_Coupon(CPacket packet)
    {
        S2C_Coupon revData = packet.GetBsonPacket<S2C_Coupon>();

        if (revData != null)
        {
            switch ((CouponResult)revData.result)
            {
                case CouponResult.kSuccess:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CouponResult.kSuccess"));
                    break;

                case CouponResult.kAlreadyUseCoupon:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CouponResult.kAlreadyUseCoupon"));
                    break;

                case CouponResult.kInvalidCoupon:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgCouponMainSendFail"));
                    break;

                case CouponResult.kOverDue:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CouponResult.kOverDue"));
                    break;

                case CouponResult.kAlreadyUseAccount:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CouponResult.kAlreadyUseAccount"));
                    break;

                case CouponResult.kLimitAccountLevel:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CouponResult.kLimitAccountLevel"));
                    break;

                case CouponResult.kLimitMaxUseCount:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CouponResult.kLimitMaxUseCount"));
                    break;
            }
        }
    }

    // 게임소식(홈페이지 이동) 
    public void OnGameNewsClick()
    {
    }

    // 이용약관
    public void OnLicenseSite()
    {
        if (!string.IsNullOrEmpty(_urlGoogleLicense))
        {
        }
    }

    // 버전 셋팅
    public void VersionView()
    {
        // Substitutes ClientVersion into the {0} of the localized version text; the text is
        // replaced, so a second call would find no placeholder, and Localization runs only once.
        if (label_Version != null && ClientSocket.Instance)
        {
            label_Version.text = string.Format(label_Version.text, PlatformHelper.Instance.ClientVersion);
        }
    }

    //인게임 현지화
    void OnRegion()
    {   //아이디가 제대로 넘어오면 밑에 패킷 체크 실행

        // Does nothing until _userID is known; then takes the country and language caches from
        // CountryManager and LanguageManager and updates the icon and label for ids above 0 that
        // have a table row.
        if (!string.IsNullOrEmpty(_userID))
        {
            string keyString = string.Empty;

            keyString = _userID + PP_COUNTRY_TYPE;
            _playerCountry = (int)CountryManager.GetCountry();

            if (_playerCountry > 0)
            {
                CountryTableData countryData = Table<CountryTableData>.GetProperty(_playerCountry);
                if (countryData != null)
                {
                    _countryIcon.spriteName = countryData.CountryIcon;
                }
            }

            keyString = _userID + PP_LANGUAGE_TYPE;
            //언어 체크
            _playerLanguage = (int)LanguageManager.GetLanguage();

            // The language label is updated only while this window is active; with the window
            // hidden, as through GetLanguage, only the cache changes.
            if (gameObject.activeSelf)
            {
                if (_playerLanguage > 0)
                {
                    CountryTableData languageData = Table<CountryTableData>.GetProperty(_playerLanguage);
                    if (languageData != null)
                    {
                        label_playerLanguage.text = languageData.Language;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lazily fills the language cache: with no value above 0 it tries to take the user id from the
    /// login result and runs OnRegion, and if the id is still missing the cast of -1 is returned.
    /// </summary>
    public CountryTypeEnum GetLanguage()
    {
        if (_playerLanguage <= 0)
        {
            if (string.IsNullOrEmpty(_userID))
            {
                if (ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
                {
                    _userID = ClientSocket.Instance._loginResult.userID;
                }
            }

            OnRegion();
        }

        return (CountryTypeEnum)_playerLanguage;
    }

    void CheckShowCoupon()
    {        
        if (ClientSocket.Instance != null && ClientSocket.Instance._cdnInfo != null)
        {
            if(ClientSocket.Instance._loginResult.ui_coupon)
            {
                if (_btnCoupon != null && !_btnCoupon.gameObject.activeSelf)
                {
                    _btnCoupon.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_btnCoupon != null && _btnCoupon.gameObject.activeSelf)
                {
                    _btnCoupon.gameObject.SetActive(false);
                }
            }
        }

        if (_btnCoupon != null)
        {
            if (_btnCoupon.gameObject.activeSelf)
            {
                _btnCoupon.gameObject.SetActive(false);
            }
        }
    }
    public void ScenarioTutorialReplay()
    {
        //튜토리얼을 다시 볼 수 있도록 만듦.
        {
            // Shifting right and then left by 2 clears the two lowest tutorial bits and keeps the
            // rest, e.g. 13 (1101) becomes 3 and then 12 (1100).
            long status = ClientSocket.Instance._loginResult.tutorial;
            ClientSocket.Instance._loginResult.tutorial = (status >> 2);
            ClientSocket.Instance._loginResult.tutorial = (ClientSocket.Instance._loginResult.tutorial << 2);
        }

        // The replay starts and this window, the lobby, the castle lobby and the top bar are
        // hidden; a later Show sees IsReplay, ends it, and uses WaitLoading to bring the lobby
        // back.
        ScenarioTutorialManager.Instance.Replay();
        Hide();
        if (MainLobbyUI.Instance.gameObject.activeSelf)
        {
            MainLobbyUI.Instance.Hide();
        }
        if (CastleLobbyUI.Instance.gameObject.activeSelf)
        {
            CastleLobbyUI.Instance.Hide();
        }
        TopInfoUI.Instance.Hide();
    }

    /// <summary>
    /// Reflects the joystick pref: the on and off sprites are mutually exclusive and the label
    /// matches them.
    /// </summary>
    public void SetJoyStickOption()
    {
        if(joystickOption == true)
        {
            sprite_Joystick_On.gameObject.SetActive(true);
            sprite_Joystick_Off.gameObject.SetActive(false);
            label_Joystick_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOn");
        }
        else
        {
            sprite_Joystick_On.gameObject.SetActive(false);
            sprite_Joystick_Off.gameObject.SetActive(true);
            label_Joystick_OnOff.text = InGameMessageTable.GetPropertyFromLanguage("_txtOptionOff");
        }
    }

    /// <summary>
    /// Writes the pref through joystickOption and refreshes the sprites only while the window is
    /// active; otherwise SetupOption shows the new value the next time the option tab opens.
    /// </summary>
    public void OnJoyStick()
    {
        joystickOption = true;
        if (Instance.gameObject.activeSelf)
        {
            SetJoyStickOption();//현재창이 옵션이면 on/off 변경
        }
    }
    public void OffJoystick()
    {
        joystickOption = false;
        if (Instance.gameObject.activeSelf)
        {
            SetJoyStickOption();//현재창이 옵션이면 on/off 변경
        }
    }

    public void OnClickGooglePlay()
    {
        // Only guest or unlinked accounts are offered linking; the confirm box calls
        // ConnectGooglePlay by name.
        if (SocialManager.Instance._loginSocialType == LoginSocialType.Guest || SocialManager.Instance._loginSocialType == LoginSocialType.None)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_lblGameOptionMsgAccountMainGoogle"), gameObject, "ConnectGooglePlay", null);
        }
    }

    public void OnClickFacebook()
    {
        if (SocialManager.Instance._loginSocialType == LoginSocialType.Guest || SocialManager.Instance._loginSocialType == LoginSocialType.None)
        {
            // The confirm calls ConnenctFacebook by name, spelled as the method below, so both
            // must change together.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_lblGameOptionMsgAccountMainFacebook"), gameObject, "ConnenctFacebook", null);
        }
    }

    public void OnClickGameCenter()
    {
    }

    public void ConnectGooglePlay()
    {
        SocialManager.Instance.StartGoogleLogin();
    }

    public void ConnenctFacebook()
    {
        SocialManager.Instance.StartFBLogin();
    }

    public void ConnectGameCenter()
    {
        SocialManager.Instance.StartGoogleLogin();
    }

    /// <summary>
    /// Remembers the uid sent by Send_SocialConnect so the success reply can save it.
    /// </summary>
    private string _saveUid { get; set; }
    public void Send_SocialConnect(string uid)
    {
        CPacket packet = new CPacket();

        C2S_SocialConnet data = new C2S_SocialConnet();
        _saveUid = uid;
        data.uid = uid;
        // The type is the current login type cast to int, so the login type must already name the
        // provider being linked.
        data.type = (int)SocialManager.Instance._loginSocialType;

        packet.AddBsonPacket(data, PacketType.SocialConnect);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// Hides ConnectUI first in every case. Result 0 saves the remembered uid and, if the window is
    /// open, calls Show again to refresh the account buttons and labels.
    /// </summary>
    public void Recv_SocialConnect(CPacket packet)
    {
        if(ConnectUI.Instance != null)
        {
            ConnectUI.Instance.Hide();
        }

        S2C_SocialConnet revData = packet.GetBsonPacket<S2C_SocialConnet>();

        if (revData.result == 0)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AccountMappingSuccess"));
            SaveLoginID(_saveUid);
            if (Instance.gameObject.activeSelf)
            {
                Instance.Show();
            }
        }
        else if (revData.result == 1)
        {
            // Result 1 asks a per-provider question whose buttons go to SocialConnectRestart or
            // ConnectCancel.
            if (SocialManager.Instance._loginSocialType == LoginSocialType.Google)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AccountRemappingQuestion_google"), gameObject, "SocialConnectRestart", null, gameObject, "ConnectCancel", null);
            }
            else if (SocialManager.Instance._loginSocialType == LoginSocialType.GameCenter)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AccountRemappingQuestion_gamecenter"), gameObject, "SocialConnectRestart", null, gameObject, "ConnectCancel", null);
            }
            else if (SocialManager.Instance._loginSocialType == LoginSocialType.FaceBook)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AccountRemappingQuestion_facebook"), gameObject, "SocialConnectRestart", null, gameObject, "ConnectCancel", null);
            }
            else
            {
                // Login types other than the three providers get an unlocalized message whose
                // button still restarts.
                MessageBoxUI.Instance.PushMessageBox("Login Type Error.", gameObject, "SocialConnectRestart");
            }
        }
        else
        {
            // Any other result reports failure, signs out of the provider and drops the login type
            // back to Guest.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AccountMappingFail"));
            if (SocialManager.Instance._loginSocialType == LoginSocialType.FaceBook)
            {
                SocialManager.Instance.FBLogout();
            }
            else
            {
                SocialManager.Instance.SocialLogout();
            }
            SocialManager.Instance._loginSocialType = LoginSocialType.Guest;
        }
    }

    //현재 guest계정의 ID 저장방식은 로그인 결과 이후로 처리되어있으므로 임시처리
    public void SaveLoginID(string loginKakaoKey)
    {
        // Stores the linked uid under a fixed pref key and saves at once.
        PlayerPrefs.SetString("KakaoKey", loginKakaoKey);
        PlayerPrefs.Save();
    }

    public void RestartGame()
    {
        // Restarting goes through the logout question, so the player confirms before OnClickLogout
        // runs.
        OnClickedLogOut();
    }

    public void ConnectCancel()
    {
        // Declining keeps the account as a guest.
        SocialManager.Instance._loginSocialType = LoginSocialType.Guest;
    }
    
    //조항
    public void OnClickClauseButton()
    {
        // Closed again by OnClickHideClause or by the next Show.
        ClausePanelObj.SetActive(true);
    }
    public void OnClickUseClauseButton()
    {        
        // Each terms button opens the URL stored in a GlobalTableData entry's StringNote in the
        // in-game web view; the three handlers differ only in the entry key.
        ClientSocket.Instance.OpenIngameWebView(Table<GlobalTableData>.GetProperty("HopeOnlineUseTerms").StringNote);
    }
    public void OnClickPrivateButton()
    {        
        ClientSocket.Instance.OpenIngameWebView(Table<GlobalTableData>.GetProperty("PrivacyPolicy").StringNote);
    }
    public void OnClickTradeButton()
    {        
        ClientSocket.Instance.OpenIngameWebView(Table<GlobalTableData>.GetProperty("TradingTerms").StringNote);
    }
    public void OnClickHideClause()
    {
        ClausePanelObj.SetActive(false);
    }
    #endregion
    
    /// <summary>
    /// Clears the same Event_Package_ and Event_Package_Time_ keys per PopStoreAOS row as a
    /// successful unregister, then restarts the game through PlatformHelper.
    /// </summary>
    public void SocialConnectRestart()
    {

        //해당 계정의 ad_id key 값 삭제
        PopStoreAOSTableData[] popDatas = Table<PopStoreAOSTableData>.DataList;
        if (popDatas != null)
        {
            for (int i = 0; i < popDatas.Length; i++)
            {
                string popEnd1 = string.Format("{0}{1}", "Event_Package_", popDatas[i].ID);
                if (PlayerPrefs.HasKey(popEnd1))
                {
                    PlayerPrefs.DeleteKey(popEnd1);
                }

                popEnd1 = string.Format("{0}{1}", "Event_Package_Time_", popDatas[i].ID);
                if (PlayerPrefs.HasKey(popEnd1))
                {
                    PlayerPrefs.DeleteKey(popEnd1);
                }
            }
        }
        
        // Save runs after the deletions so they are written before the restart.
        PlayerPrefs.Save();
        PlatformHelper.Instance.ReStartGame();
    }
}
