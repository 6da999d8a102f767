/*
 * Shows a grade picker for one guild member and sends the chosen grade through GuildUI. Show
 * stores the member's id, nickname and current grade, seeds click_grade with that grade and ticks
 * the matching check sprite. The four grade buttons move the tick and update click_grade.
 * OnClickAppoint builds a confirmation message and registers SendMemberAppoint as its OK action,
 * so the request goes out only after the player confirms. Instance holds the first copy that ran
 * Awake.
 */
using UnityEngine;

public class GuildAppointUI : MonoBehaviour
{
    public static GuildAppointUI Instance;

    private string _user_uid;
    private string _nickname;
    private int _grade;

    public GameObject _uiObj;

    /// <summary>
    /// Check sprites indexed by grade button: 0 master, 1 sub-master, 2 ace, 3 normal, the same
    /// indices the OnClickButton handlers and Show use.
    /// </summary>
    public UISprite[] _btn_checks;

    public UILabel static_label_title;

    #region Label - Static Label
    public UILabel static_label_master;
    public UILabel static_label_subMaster;
    public UILabel static_label_ace;
    public UILabel static_label_normal;
    public UILabel static_label_confirm;

    #endregion

    /// <summary>
    /// Grade to send on confirmation; each Show resets it to the member's current grade and the
    /// grade buttons change it.
    /// </summary>
    public int click_grade;
    
    /// <summary>
    /// Localized name of click_grade, filled by OnClickAppoint for the confirmation text.
    /// </summary>
    public string _gradeName;

    private void Awake()
    {
        // Only the first copy registers itself and hides, so it stays invisible until Show
        // activates it; later copies are left as they are.
        if (Instance == null)
        {
            Instance = this;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs the first time the object is active, which after Awake's hiding is the first Show;
    /// labels are localized once here, not on each open.
    /// </summary>
    public void Start()
    {
        _uiObj.SetActive(true);

        if (static_label_title != null)
        {
            static_label_title.text = InGameMessageTable.GetPropertyFromLanguage("guild_appoint_title");
        }

        if (static_label_master != null)
        {
            static_label_master.text = InGameMessageTable.GetPropertyFromLanguage("static_label_master");
        }

        if (static_label_subMaster != null)
        {
            static_label_subMaster.text = InGameMessageTable.GetPropertyFromLanguage("static_label_subMaster");
        }

        if (static_label_ace != null)
        {
            static_label_ace.text = InGameMessageTable.GetPropertyFromLanguage("static_label_ace");
        }

        if (static_label_normal != null)
        {
            static_label_normal.text = InGameMessageTable.GetPropertyFromLanguage("static_label_normal");
        }

        if (static_label_confirm != null)
        {
            static_label_confirm.text = InGameMessageTable.GetPropertyFromLanguage("AdvQuestFail_Static_Ok_Button_Label");
        }
    }

    public void Show(string user_id, string nickname, int grade)
    {
        _user_uid = user_id;
        _nickname = nickname;
        _grade = grade;
        click_grade = grade;

        gameObject.SetActive(true);

        // Clear every tick before marking the current grade so the previous member's selection
        // does not stay visible.
        for (int i = 0; i < _btn_checks.Length; i++)
        {
            _btn_checks[i].gameObject.SetActive(false);
        }

        // A grade not listed here leaves all ticks off, while click_grade still holds that grade.
        switch (_grade)
        {
            case (int)guild_myGrade.kMaster:
                _btn_checks[0].gameObject.SetActive(true);
                break;
            case (int)guild_myGrade.kSubMaster:
                _btn_checks[1].gameObject.SetActive(true);
                break;
            case (int)guild_myGrade.kNormal:
                _btn_checks[3].gameObject.SetActive(true);
                break;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// click_grade starts at the member's current grade on each open, so confirming without a new
    /// choice resends that grade.
    /// </summary>
    public void OnClickAppoint()
    {
        switch (click_grade)
        {
            case (int)guild_myGrade.kMaster:
                _gradeName = InGameMessageTable.GetPropertyFromLanguage("static_label_master");
                break;
            case (int)guild_myGrade.kSubMaster:
                _gradeName = InGameMessageTable.GetPropertyFromLanguage("static_label_subMaster");
                break;
            case (int)guild_myGrade.kNormal:
                _gradeName = InGameMessageTable.GetPropertyFromLanguage("static_label_normal");
                break;
        }

        // A master appointment uses its own fixed confirmation text; every other grade fills the
        // nickname and the localized grade name into a template.
        if (click_grade == (int)guild_myGrade.kMaster)
        {
            // The string names SendMemberAppoint on this object as the OK action, so renaming that
            // method means changing this string and the one below.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AskGuildMasterConfirm"), gameObject, "SendMemberAppoint", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));

        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("Ask_Guild_Member_Appoint"), _nickname, _gradeName), gameObject, "SendMemberAppoint", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
        }
    }

    public void OnClickButtonMaster()
    {
        // Each grade button clears all ticks first and then marks only its own index.
        for (int i = 0; i < _btn_checks.Length; i++)
        {
            _btn_checks[i].gameObject.SetActive(false);
        }

        _btn_checks[0].gameObject.SetActive(true);
        click_grade = (int)guild_myGrade.kMaster;
    }

    public void OnClickButtonSubMaster()
    {
        for (int i = 0; i < _btn_checks.Length; i++)
        {
            _btn_checks[i].gameObject.SetActive(false);
        }

        _btn_checks[1].gameObject.SetActive(true);
        click_grade = (int)guild_myGrade.kSubMaster;
    }

    public void OnClickButtonAce()
    {
        for (int i = 0; i < _btn_checks.Length; i++)
        {
            _btn_checks[i].gameObject.SetActive(false);
        }

        _btn_checks[2].gameObject.SetActive(true);
    }

    public void OnClickButtonNormal()
    {
        for (int i = 0; i < _btn_checks.Length; i++)
        {
            _btn_checks[i].gameObject.SetActive(false);
        }

        _btn_checks[3].gameObject.SetActive(true);
        click_grade = (int)guild_myGrade.kNormal;
    }

    /// <summary>
    /// Sends the id and nickname from the last Show with the current click_grade; does nothing when
    /// GuildUI has no instance.
    /// </summary>
    public void SendMemberAppoint()
    {
        if (GuildUI.Instance != null)
        {
            GuildUI.Instance.Send_C2S_Guild_Member_Appoint(_user_uid, click_grade, _nickname);
        }
    }
}
