/*
 * Renders one row of the guild screen in one of two modes. Set shows a current member with a
 * manage button, while SetManage shows a join applicant with accept and refuse buttons. Each mode
 * fills its own info field, and the click handlers read that field: OnClickManage uses Info and
 * the accept and refuse handlers use Info_mSlot.
 */
using UnityEngine;

public class GuildMemberSlot : MonoBehaviour {

    public UISprite iconSprite;

    public UILabel _label_Name;
    public UILabel _label_lastConnect;
    public UILabel _label_heroLevel;
    public UILabel _label_heroEnchant;

    public UISprite[] _sprite_grade;
    public UISprite _sprite_attributeGrade;
    public UISprite _sprite_attribute;

    public GameObject _manageButton;
    public GameObject _signButton;
    public GameObject _refusalButton;

    public UIDragCamera _dragCamera;

    /// <summary>
    /// Filled only by Set and read by OnClickManage.
    /// </summary>
    public GuildMemberInfo Info;
    /// <summary>
    /// Filled only by SetManage; the accept and refuse handlers return early while it is null.
    /// </summary>
    public GuildManageSlotData Info_mSlot;

    public GameObject _attendObj;
    public UILabel txt_attend;

    public UISprite masterIcon;
    public UISprite subMasterIcon;

    public void Set(GuildMemberInfo _info, bool isInvite = false)
    {
        Info = _info;

        // 영웅 테이블 정보
        HeroTableData _hero = Table<HeroTableData>.GetProperty(_info.hero_table_id);
        if (_hero != null)
        {
            iconSprite.spriteName = _hero.IconID;

            if (_sprite_grade != null && _sprite_grade.Length > 0)
            {
                for (int i = 0; i < _sprite_grade.Length; ++i)
                {
                    // Turns on as many grade stars as the hero's Grade: Grade 3 with five sprites
                    // shows the first three.
                    _sprite_grade[i].gameObject.SetActive((_hero.Grade > i));
                }
            }
        }

        // A level of 0 or less leaves the level label with its previous text instead of clearing
        // it; an attribute id of 0 likewise leaves both attribute sprites unchanged.
        if (_info.hero_lv > 0)
        {
            _label_heroLevel.text = string.Format("Lv.{0}", _info.hero_lv);
        }

        if (_info.enchant > 0)
        {
            _label_heroEnchant.text = string.Format("+{0}", _info.enchant);
        }else
        {
            _label_heroEnchant.text = string.Empty;
        }

        if (_info.hero_attribute_id > 0)
        {
            EquipItemTableData _table_data = Table<EquipItemTableData>.GetProperty(_info.hero_attribute_id);
            if (_table_data != null)
            {
                _sprite_attribute.spriteName = _table_data.Icon_Name;
                _sprite_attributeGrade.spriteName = EquipItemTableData.AttrIconBackName(_table_data.Star);
            }
        }

        _label_Name.text = string.Format("LV.{0} {1}", _info.account_level, _info.nickname);
        _label_lastConnect.text = GameUtil.GetTimeString(_info.last_connect_time);

        _signButton.SetActive(false);
        _refusalButton.SetActive(false);

        // Guest mode hides the manage button and the attendance mark.
        if (GuildMainUI.Instance._guildLobby.guestMode == true)
        {
            _manageButton.SetActive(false);
        }
        else
        {
            _manageButton.SetActive(true);
        }

        if (GuildMainUI.Instance._guildLobby.guestMode == false && _info.isAttend == true)
        {
            txt_attend.text = InGameMessageTable.GetPropertyFromLanguage("Guild_Attend_OK");
            _attendObj.SetActive(true);
        }
        else
        {
            _attendObj.SetActive(false);
        }


        // Position grade 2 shows the master icon and 1 shows the sub master icon; 0 shows neither.
        masterIcon.gameObject.SetActive(_info.position_grade == 2);
        subMasterIcon.gameObject.SetActive(_info.position_grade == 1);
    }

    public void SetManage(GuildManageSlotData _info)
    {
        Info_mSlot = _info;

        // 영웅 테이블 정보
        HeroTableData _hero = Table<HeroTableData>.GetProperty(_info.hero_table_id);
        if (_hero != null)
        {
            iconSprite.spriteName = _hero.IconID;

            if (_sprite_grade != null && _sprite_grade.Length > 0)
            {
                for (int i = 0; i < _sprite_grade.Length; ++i)
                {
                    _sprite_grade[i].gameObject.SetActive((_hero.Grade > i));
                }
            }
        }

        if (_info.hero_level > 0)
        {
            _label_heroLevel.text = string.Format("Lv.{0}", _info.hero_level);
        }

        if (_info.hero_enchant > 0)
        {
            _label_heroEnchant.text = string.Format("+{0}", _info.hero_enchant);
        }
        else
        {
            _label_heroEnchant.text = string.Empty;
        }

        if (_info.hero_attribute_id > 0)
        {
            EquipItemTableData _table_data = Table<EquipItemTableData>.GetProperty(_info.hero_attribute_id);
            if (_table_data != null)
            {
                _sprite_attribute.spriteName = _table_data.Icon_Name;
                _sprite_attributeGrade.spriteName = EquipItemTableData.AttrIconBackName(_table_data.Star);
            }
        }

        if (_hero != null)
        {
            iconSprite.spriteName = _hero.IconID;
        }

        _label_Name.text = string.Format("LV.{0} {1}", _info.account_lv, _info.nickname);
        _label_lastConnect.text = GameUtil.GetTimeString(_info.last_connect_time);

        // Applicants never get the manage button, attendance mark or rank icons; only accept and
        // refuse are shown.
        _manageButton.SetActive(false);

        _signButton.SetActive(true);
        _refusalButton.SetActive(true);

        _attendObj.SetActive(false);

        masterIcon.gameObject.SetActive(false);
        subMasterIcon.gameObject.SetActive(false);
    }

    public void OnClickManage()
    {
        GuildManagePopup.Instance.Show(Info);
    }

    public void OnClickSign()
    {
        if (Info_mSlot == null) return;

        // Sends the applicant's uid with true to accept, and OnClickRefusal sends the same request
        // with false to refuse.
        GuildMainUI.Instance._guildManage.Send_C2S_Guild_Manage_Confirm_User(Info_mSlot.user_uid, true);
    }

    public void OnClickRefusal()
    {
        if (Info_mSlot == null) return;

        GuildMainUI.Instance._guildManage.Send_C2S_Guild_Manage_Confirm_User(Info_mSlot.user_uid, false);
    }
}
