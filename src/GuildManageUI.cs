/*
 * Runs the guild management window: a row of toggles selects one of several page objects, and this
 * singleton tracks which page is current. OnClickManageButtons reads the toggles and calls
 * SwitchManageUI, which shows the chosen page and hides the others. When the current page reports
 * IsPreventToggle, the switch is held behind a message box: No carries out the stored switch,
 * while Yes re-checks the old toggle after two end-of-frame waits and sets _isPrevent so the next
 * OnClickManageButtons pass is skipped. The window also keeps the member and invite counters, and
 * it reports client errors through a message box that closes the window.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using UnityEngine.Events;

public class GuildManageUI : MonoBehaviour
{
    /// <summary>
    /// Values index both _btnManages and _guildManageInstances. Because kMax is 6, the guards
    /// accept those arrays only when they have fewer than six elements.
    /// </summary>
    public enum ManageButtonType : int
    {
        kUnknown = -1,

        kConfirm = 0,
        kCondition,
        kInvite,
        kNotice,
        kDismiss,

        kMax = 6,
    }

    /// <summary>
    /// Client error codes passed to GuildManageClientError. They share the numbering of the
    /// confirm and dismiss screens, where the same failure point has the same number.
    /// </summary>
    public class eGuildError
    {
        public const int CPACKCT_NOT_EXIST = 2;             // 가입 신청자 리스트 응답: 패킷 없음
        public const int BSON_TRANS_ERROR = 3;              // 가입 신청자 리스트 응답: 패킷 해석 실패
        public const int CLIENT_INSTANCE_NOT_EXIST = 37;    // 길드 해체 요청: 길드 정보 없음
    }

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static GuildManageUI Instance;

    public GameObject _uiObj;

    public UIToggle[] _btnManages;

    public GuildManageBase[] _guildManageInstances;

    public UILabel _lblLocation;
    public UILabel _lblGuildMemberCnt;
    public UILabel _lblInviteUserCnt;

    /// <summary>
    /// Set by PreventButtonYes; the next OnClickManageButtons pass that finds a checked toggle
    /// clears it instead of switching pages.
    /// </summary>
    bool _isPrevent = false;

    /// <summary>
    /// Current page. It stays kUnknown until the first switch, which makes Show fall back to the
    /// first toggle.
    /// </summary>
    ManageButtonType _manageButtonState = ManageButtonType.kUnknown;
    /// <summary>
    /// Page requested while the prompt was open; PreventButtonNo applies it.
    /// </summary>
    ManageButtonType _manageButtonStatePrevent = ManageButtonType.kUnknown;

    public UILabel _txtTitle;
    public UILabel _txtBtnConfirm;
    public UILabel _txtBtnCondition;
    public UILabel _txtBtnInvite;
    public UILabel _txtBtnNotice;
    public UILabel _txtBtnDismiss;

    public ManageButtonType ManageState
    {
        get { return _manageButtonState; }
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Starts hidden; Show activates it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unity calls this once, on the first frame the object is active after Show.
    /// </summary>
    public void Start()
    {   
        _uiObj.SetActive(true);

        Localization();
    }

    void Localization()
    {
        string txt = string.Empty;
        txt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManage_Title");
        if(_txtTitle != null && !string.IsNullOrEmpty(txt))
        {
            _txtTitle.text = txt;
        }

        txt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManage_Confirm");
        if(_txtBtnConfirm != null && !string.IsNullOrEmpty(txt))
        {
            _txtBtnConfirm.text = txt;
        }

        txt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManage_Condition");
        if(_txtBtnCondition != null && !string.IsNullOrEmpty(txt))
        {
            _txtBtnCondition.text = txt;
        }

        txt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManage_Invite");
        if(_txtBtnInvite != null && !string.IsNullOrEmpty(txt))
        {
            _txtBtnInvite.text = txt;
        }

        txt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManage_Notice");
        if(_txtBtnNotice != null && !string.IsNullOrEmpty(txt))
        {
            _txtBtnNotice.text = txt;
        }

        txt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManage_Dismiss");
        if(_txtBtnDismiss != null && !string.IsNullOrEmpty(txt))
        {
            _txtBtnDismiss.text = txt;
        }

        // Placeholders until DisplayMember writes real counts.
        if(_lblGuildMemberCnt != null)
        {
            _lblGuildMemberCnt.text = "0/0";
        }

        if(_lblInviteUserCnt != null)
        {
            _lblInviteUserCnt.text = "0/0";
        }
    }

    public void Show()
    {
        // StopCoroutine with a name only stops coroutines started by name, which is how
        // PreventButtonYes starts RevertButtonState; stopping it here keeps a pending re-check
        // from firing after the window reopens.
        StopCoroutine("RevertButtonState");

        gameObject.SetActive(true);
        
        if (_manageButtonState == ManageButtonType.kUnknown ||
            _manageButtonState == ManageButtonType.kMax)
        {
            // When no page has been chosen yet, the first toggle is checked; if there is no first
            // toggle, the window closes again.
            if (0 < _btnManages.GetLength(0) &&
                _btnManages[0] != null)
            {
                _btnManages[0].value = true;
            }
            else
            {
                Hide();
            }
        }
        else
        {
            // Reapplies the page of whichever toggle is still checked.
            OnClickManageButtons();
        }
    }

    public void Hide()
    {
        // Clears IsPreventToggle on the current page so the first SwitchManageUI after reopening
        // is not held behind a prompt.
        if (_manageButtonState != ManageButtonType.kUnknown &&
            _manageButtonState != ManageButtonType.kMax)
        {
            if (_guildManageInstances[(int) _manageButtonState] != null)
            {
                if (_guildManageInstances[(int) _manageButtonState].IsPreventToggle)
                {                
                    _guildManageInstances[(int) _manageButtonState].IsPreventToggle = false;
                }
            }       
        }

        gameObject.SetActive(false);

        if (GuildUI.Instance != null)
        {
            // Each close, including the error path, asks GuildUI for a fresh member list of the
            // player's guild.
            GuildUI.Instance.Send_C2S_Guild_Member_List(UserInfo.Instance.UserInfoData.guild_id);
        }
    }

    public void OnClickManageButtons()
    {
        // The first checked toggle in index order wins, and each branch maps toggle index i to the
        // page with the same enum value.
        if (_btnManages != null &&
            _btnManages.GetLength(0) < (int)ManageButtonType.kMax)
        {
            if (_btnManages[0] != null &&
                _btnManages[0].value)
            {
                // While _isPrevent is set, this pass only clears it, so the re-check made by
                // RevertButtonState leaves the page and location label unchanged.
                if (_isPrevent == false)
                {
                    SwitchManageUI(ManageButtonType.kConfirm);

                    if (_lblLocation != null &&
                        _txtBtnConfirm != null)
                    {
                        // The location label copies the tab button's localized text.
                        _lblLocation.text = _txtBtnConfirm.text;
                    }
                }
                else
                {
                    _isPrevent = false;
                }
            }
            else if (_btnManages[1] != null &&
                _btnManages[1].value)
            {
                if (_isPrevent == false)
                {
                    SwitchManageUI(ManageButtonType.kCondition);

                    if (_lblLocation != null &&
                        _txtBtnCondition != null)
                    {
                        _lblLocation.text = _txtBtnCondition.text;
                    }
                }
                else
                {
                    _isPrevent = false;
                }
            }
            else if (_btnManages[2] != null &&
                    _btnManages[2].value)
            {
                if (_isPrevent == false)
                {
                    SwitchManageUI(ManageButtonType.kInvite);

                    if (_lblLocation != null &&
                        _txtBtnInvite != null)
                    {
                        _lblLocation.text = _txtBtnInvite.text;
                    }
                }
                else
                {
                    _isPrevent = false;
                }
            }
            else if (_btnManages[3] != null &&
                    _btnManages[3].value)
            {
                if (_isPrevent == false)
                {
                    SwitchManageUI(ManageButtonType.kNotice);

                    if (_lblLocation != null &&
                        _txtBtnNotice != null)
                    {
                        _lblLocation.text = _txtBtnNotice.text;
                    }
                }
                else
                {
                    _isPrevent = false;
                }
            }
            else if (_btnManages[4] != null &&
                _btnManages[4].value)
            {
                if (_isPrevent == false)
                {
                    SwitchManageUI(ManageButtonType.kDismiss);

                    if (_lblLocation != null &&
                        _txtBtnDismiss != null)
                    {
                        _lblLocation.text = _txtBtnDismiss.text;
                    }
                }
                else
                {
                    _isPrevent = false;
                }
            }
        }
    }

    public void SwitchManageUI(ManageButtonType manageType)
    {
        // kUnknown passes this guard. No index equals -1, so every shown page is hidden and the
        // current state is left as it was.
        if (manageType != ManageButtonType.kMax &&
            _guildManageInstances != null &&
            _guildManageInstances.GetLength(0) < (int) ManageButtonType.kMax)
        {                
            //예약된 것 판단
            if (_manageButtonState != ManageButtonType.kUnknown &&
                _manageButtonState != ManageButtonType.kMax &&
                _guildManageInstances[(int)_manageButtonState] != null &&
                _guildManageInstances[(int)_manageButtonState].IsPreventToggle)
            {
                // Remembers the target so that PreventButtonNo can finish the switch later.
                _manageButtonStatePrevent = manageType;

                string txt = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Common_RequestSave");
                string yes = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Common_RequestSave_Yes");
                string no = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Common_RequestSave_No");

                if(string.IsNullOrEmpty(txt) == false &&
                    string.IsNullOrEmpty(yes) == false &&
                    string.IsNullOrEmpty(no) == false)
                {
                    // The callbacks are named methods on this object. Returning here leaves the
                    // current page and state untouched until one of them runs.
                    MessageBoxUI.Instance.PushMessageBox(txt, this.gameObject, "PreventButtonYes", yes, this.gameObject, "PreventButtonNo", no);
                    return;
                }
                else
                {
                    // If any prompt text is missing, the switch goes ahead without asking.
                    _isPrevent = false;
                }
            }
            else
            {
                _isPrevent = false;
            }   

            // Shows the target and hides every other page that is currently shown;
            // _manageButtonState changes only if the target slot holds a page.
            for (int i = 0; i < _guildManageInstances.GetLength(0); i++)
            {
                if (_guildManageInstances[i] != null)
                {
                    if (i == (int)manageType)
                    {
                        _guildManageInstances[i].Show();
                        _manageButtonState = manageType;
                    }
                    else
                    {
                        if (_guildManageInstances[i].IsShow == true)
                        {
                            _guildManageInstances[i].Hide();
                        }
                    }
                }
            }
        }
    }

    public void PreventButtonYes()
    {
        // Only the condition page gets PreventToggle; any other page simply stays current.
        if (_manageButtonState == ManageButtonType.kCondition)
        {
            _guildManageInstances[(int)_manageButtonState].PreventToggle();
        }

        _isPrevent = true;

        StopCoroutine("RevertButtonState");
        // Started by name so that Show and a repeated Yes can stop it. It re-checks the toggle of
        // the page that is still current.
        StartCoroutine("RevertButtonState", (int)_manageButtonState);
    }

    public void PreventButtonNo()
    {   
        if (_manageButtonState == ManageButtonType.kCondition)
        {
            if (_guildManageInstances[(int) _manageButtonState] != null)
            {
                _guildManageInstances[(int) _manageButtonState].PreventToggleNotSave();
            }
            else
            {
                // A missing condition page is reported as client error 27, and the stored switch
                // below still runs.
                GuildManageClientError(27);
            }
        }

        // SwitchManageUI checks IsPreventToggle of the current page again, so the switch completes
        // only if that flag is now false; otherwise the prompt opens again.
        SwitchManageUI(_manageButtonStatePrevent);
    }

    IEnumerator RevertButtonState(int stateNum)
    {
        // Waits for two frame ends before checking the toggle.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        _btnManages[stateNum].value = true;
    }
    
    /// <summary>
    /// Single-count form: it stores the member count on GuildUI's cached info and hides the invite
    /// counter, so 12 members with a maximum of 30 shows 12/30.
    /// </summary>
    public void DisplayMember(int member)
    {
        if (GuildUI.Instance != null)
        {
            if (GuildUI.Instance.GuildInfo != null)
            {
                int max = GuildUI.Instance.GuildInfo.guild_member_max;
                GuildUI.Instance.GuildInfo.guild_member_cnt = member;

                if (_lblGuildMemberCnt != null)
                {
                    _lblGuildMemberCnt.text = string.Format("{0}/{1}", member, max);
                }

                if (_lblInviteUserCnt != null)
                {
                    if (_lblInviteUserCnt.gameObject.activeSelf == true)
                    {
                        _lblInviteUserCnt.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores both counts and shows the invite counter again; for example, 3 invites with a maximum
    /// of 5 reads 3/5.
    /// </summary>
    public void DisplayMember(int member, int invite)
    {
        if (GuildUI.Instance != null)
        {
            if (GuildUI.Instance.GuildInfo != null)
            {
                int max = GuildUI.Instance.GuildInfo.guild_member_max;
                int inviteMax = GuildUI.Instance.GuildInfo.guild_invite_max;
                
                GuildUI.Instance.GuildInfo.guild_member_cnt = member;
                GuildUI.Instance.GuildInfo.guild_invite_cnt = invite;

                if (_lblGuildMemberCnt != null)
                {
                    _lblGuildMemberCnt.text = string.Format("{0}/{1}", member, max);
                }

                if (_lblInviteUserCnt != null)
                {
                    if (_lblInviteUserCnt.gameObject.activeSelf == false)
                    {
                        _lblInviteUserCnt.gameObject.SetActive(true);
                    }

                    _lblInviteUserCnt.text = string.Format("{0}/{1}", invite, inviteMax);
                }
            }
        }        
    }

    /// <summary>
    /// The localized text is used as a format string with the code as its argument. Closing the box
    /// calls ErrorToClosePopup, which hides the window and so also requests the member list.
    /// </summary>
    public void GuildManageClientError(int code)
    {
        string txt = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClientError");
        txt = string.Format(txt, code);
        MessageBoxUI.Instance.PushMessageBox(txt, this.gameObject, "ErrorToClosePopup");

        if (MainLobbyUI.Instance != null)
        {
            // Sets PreventHeroMixSelect on the lobby whenever an error is reported here.
            MainLobbyUI.Instance.PreventHeroMixSelect = true;
        }
    }

    public void ErrorToClosePopup()
    {
        Hide();
    }
}
