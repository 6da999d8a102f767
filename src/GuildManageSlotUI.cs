/*
 * Fills one row of the guild management lists with a user's hero icon and grade, nickname, last
 * connection time and account level, and forwards the row's buttons to the management pages. Setup
 * must run before any click, since it stores the owning page and the row data that every click
 * handler reads. Confirm and reject go to the confirm page and cancel goes to the invite page,
 * each only while GuildManageUI.Instance reports the matching tab; visit hands the user's uid and
 * nickname to SomeoneUI.
 */
using UnityEngine;

public class GuildManageSlotUI : MonoBehaviour
{
    /// <summary>
    /// The value doubles as an index into _slotTypeObjs, so kConfirm selects element 0 and kInvite
    /// element 1; Setup ignores kUnknown and kMax.
    /// </summary>
    public enum SlotType : int
    {
        kUnknown = -1,

        kConfirm = 0,
        kInvite,

        kMax,
    }

    public UISprite _imgHeroIcon;
    public UISprite _sprHeroTransGuard;

    public UISprite _backgroundImg;
    public UISprite[] _sprHeroGrades;
    public UITable _tblHeroGrade;

    public UILabel _lblNick;
    public UILabel _lblLastConTime;

    public UISprite _plunderGrade;
    public UILabel _lblAccountLevel;

    public UIDragCamera _dragCamera;

    /// <summary>
    /// Button groups per slot type, indexed by SlotType; Setup activates the matching one and
    /// deactivates the rest.
    /// </summary>
    public GameObject[] _slotTypeObjs;

    GuildManageBase _guildManage;
    /// <summary>
    /// Stays null unless Setup received data with a positive hero_table_id, and while it is null
    /// every click handler does nothing.
    /// </summary>
    GuildManageSlotData _info;
    
    public UILabel _txtBtnConfirm;
    public UILabel _txtBtnReject;
    public UILabel _txtBtnCancel;

    void Start()
    {
        Localization();
    }
    
    /// <summary>
    /// Runs once from Start; each label keeps its prefab text when its key yields a null or empty
    /// string.
    /// </summary>
    void Localization()
    {
        string txt = string.Empty;
        txt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageSlot_Confirm");
        if(_txtBtnConfirm != null && !string.IsNullOrEmpty(txt))
        {
            _txtBtnConfirm.text = txt;            
        }

        txt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageSlot_Reject");
        if(_txtBtnReject != null && !string.IsNullOrEmpty(txt))
        {
            _txtBtnReject.text = txt;
        }

        txt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageSlot_Cancel");
        if(_txtBtnCancel != null && !string.IsNullOrEmpty(txt))
        {
            _txtBtnCancel.text = txt;
        }        
    }

    public void Setup(GuildManageBase manageUI, SlotType slotType, GuildManageSlotData info, UIDraggableCamera cam)
    {
        // A null page argument keeps whatever page an earlier Setup stored.
        if (manageUI != null)
        {
            _guildManage = manageUI;
        }

        // The array must hold at least two entries; with kInvite and three objects, index 1 is
        // shown and indexes 0 and 2 are hidden.
        if ((slotType != SlotType.kUnknown && 
            slotType != SlotType.kMax) && 
            (_slotTypeObjs != null && 2 <= _slotTypeObjs.Length))
        {
            for (int i = 0; i < _slotTypeObjs.GetLength(0); i++)
            {
                if (_slotTypeObjs[i] != null)
                {
                    if (i == (int)slotType)
                    {
                        _slotTypeObjs[i].SetActive(true);
                    }
                    else
                    {
                        _slotTypeObjs[i].SetActive(false);
                    }
                }
            }
        }

        if (info != null)
        {
            // Cleared first so that reusing the row for data without a hero leaves no earlier user
            // behind for the buttons.
            _info = null;
            if (0 < info.hero_table_id)
            {
                _info = info;

                int heroTableID = info.hero_table_id;
                HeroTableData _data = Table<HeroTableData>.GetProperty(heroTableID);

                if (_data != null)
                {
                    if (_imgHeroIcon != null)
                    {
                        _imgHeroIcon.spriteName = _data.IconID;
                    }

                    // Grade is the count of lit stars: grade 3 with five sprites turns on indexes
                    // 0 to 2 and turns off 3 and 4, while a grade above the sprite count leaves
                    // the stars untouched.
                    if (_sprHeroGrades != null &&
                        _data.Grade - 1 < _sprHeroGrades.GetLength(0))
                    {
                        for (int i = 0; i < _sprHeroGrades.GetLength(0); i++)
                        {
                            if (_sprHeroGrades[i] != null)
                            {
                                if (i < _data.Grade)
                                {
                                    _sprHeroGrades[i].gameObject.SetActive(true);
                                }
                                else
                                {
                                    _sprHeroGrades[i].gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }

            //있으면 true, 없으면 false
            if (_sprHeroTransGuard != null)
            {
                // This check and the rest of the block run even when hero_table_id is not positive
                // and _info stayed null.
                if (0 < info.trans_level)
                {
                    _sprHeroTransGuard.gameObject.SetActive(true);
                }
                else
                {
                    _sprHeroTransGuard.gameObject.SetActive(false);
                }
            }

            if (_lblNick != null)
            {
                _lblNick.text = info.nickname;
            }

            if (_lblLastConTime != null)
            {
                _lblLastConTime.text = string.Format(GameUtil.GetTimeString(info.last_connect_time));
            }

            if (_plunderGrade != null)
            {
                if (0 < info.account_lv)
                {
                    // Looks the row up by position, so it relies on DataList holding one row per
                    // level in ascending order: account_lv 3 reads index 2. A level of zero or
                    // less keeps the previous icon.
                    AccountLevelTableData accountLevelTableData = Table<AccountLevelTableData>.DataList[info.account_lv - 1];
                    if (accountLevelTableData != null &&
                        !string.IsNullOrEmpty(accountLevelTableData.LevelIcon))
                    {
						_plunderGrade.spriteName = accountLevelTableData.LevelIcon;
                    }
                }
            }

            if (_lblAccountLevel != null)
            {
                _lblAccountLevel.text = string.Format("Lv {0}", info.account_lv);
            }

            if (_dragCamera != null &&
                cam != null)
            {
                _dragCamera.draggableCamera = cam;
            }
        }
    }
    
    public void OnClickConfirm()
    {
        if (GuildManageUI.Instance != null && 
            _info != null)
        {
            // Acts only while the confirm tab is current, and the as-cast expects Setup to have
            // been given a GuildManageConfirmUI.
            if (GuildManageUI.Instance.ManageState == GuildManageUI.ManageButtonType.kConfirm)
            {                
                GuildManageConfirmUI manageUI = _guildManage as GuildManageConfirmUI;
                manageUI.OnConfirm(_info.user_uid, true);
            }   
        }
    }

    public void OnClickReject()
    {
        if (GuildManageUI.Instance != null &&
            _info != null)
        {
            if (GuildManageUI.Instance.ManageState == GuildManageUI.ManageButtonType.kConfirm)
            {                
                GuildManageConfirmUI manageUI = _guildManage as GuildManageConfirmUI;
                // Same path as OnClickConfirm, with false as the second argument.
                manageUI.OnConfirm(_info.user_uid, false);
            }   
        }
    }

    public void OnClickCancel()
    {
        if (GuildManageUI.Instance != null &&
            _info != null)
        {
            // Acts only on the invite tab, and expects the page stored by Setup to be a
            // GuildManageInviteUI.
            if (GuildManageUI.Instance.ManageState == GuildManageUI.ManageButtonType.kInvite)
            {                
                GuildManageInviteUI manageUI = _guildManage as GuildManageInviteUI;
                manageUI.OnCancel(_info.user_uid);
            }   

        }
    }

    public void OnClickVisit()
    {
        if (SomeoneUI.Instance != null && _info != null)
        {
            // Both the uid and the nickname must be non-empty before the request is sent.
            if(!string.IsNullOrEmpty(_info.user_uid) && !string.IsNullOrEmpty(_info.nickname))
            {
                SomeoneUI.Instance.Send_C2S_Someone_Hero(_info.user_uid, _info.nickname);
            }
        }
    }
}
