/*
 * Shows one guild member's hero, level, computed attack and defence, and the management buttons
 * the viewing player's guild grade allows. Show stores the member in Data, rebuilds the
 * constellation totals and the equipment list, then AttackResult and DefenceResult read that
 * shared state, so that order has to hold. The appoint and kick handlers open a confirmation box
 * naming one of the Send_ methods, which sends the request through GuildMainUI and hides the
 * popup. Grade values follow one scheme throughout: 2 is master, 1 is sub master and 0 is an
 * ordinary member.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildManagePopup : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; GuildMemberSlot.OnClickManage reaches the popup only through this field,
    /// so the last popup to wake is the one that opens.
    /// </summary>
    public static GuildManagePopup Instance;
    public GameObject _uiObj;

    public UILabel Txt_Title;
    
    public UISprite _icon;
    public UILabel _label_Level;
    public UILabel _label_Name;
    public UILabel _label_Class;

    public UILabel Txt_Atk;
    public UILabel Txt_Def;

    public UILabel _label_Atk;
    public UILabel _label_Def;
    public UILabel _label_LastConnect;

    public GameObject _MasterObj;
    public GameObject _subMasterObj;

    public UILabel _label_master_AppointButton;
    public UILabel _label_master_MemberKickButton;
    public UILabel _label_subMaster_MemberKickButton;
    
    private GuildMemberInfo Data;
    List<EquipInfo> _equipList;
    private Dictionary<OptionTypeEnum, int> _constellationBuff;

    private bool _isFirstShow = true;

    void Awake()
    {
        // Instance is set before the object deactivates itself, so other scripts can call Show
        // while the popup is still hidden.
        Instance = this;
        // The inner UI object is switched on here and stays on; afterwards visibility is
        // controlled only by activating or deactivating this GameObject in Show and Hide.
        _uiObj.SetActive(true);
        this.gameObject.SetActive(false);
    }

	void Start () {
	
	}

    /// <summary>
    /// Fills the fixed captions once; Show guards it with _isFirstShow, so later Shows reuse the
    /// text already in the labels.
    /// </summary>
    void Localization()
    {
        //스테이터스
        Txt_Atk.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemAttack");
        Txt_Def.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemDefense");
        _label_subMaster_MemberKickButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Member_Deportationp");
    }

    public void Show(GuildMemberInfo _data)
    {
        if (_isFirstShow == true)
        {
            Localization();
            _isFirstShow = false;
        }

        this.gameObject.SetActive(true);
       
        Data = _data;
        // Must come after Data is assigned, because it reads Data.constellation_id, and before the
        // stat calls so they see this member's constellation totals and not the previous member's.
        SetConstellationBuff();

        // Rebuilt on every Show in a fixed slot order of weapon, armor, helmet, shoes, necklace
        // and ring; empty slots can be null, and both stat loops skip them.
        _equipList = new List<EquipInfo>();
        _equipList.Add(Data.weaponData);
        _equipList.Add(Data.armorData);
        _equipList.Add(Data.helmatData);
        _equipList.Add(Data.shoseData);
        _equipList.Add(Data.necklaceData);
        _equipList.Add(Data.ringData);


        // When the hero id has no table row, icon, name, class and the two stat labels are left
        // untouched and keep whatever the previous member set.
        HeroTableData _hero = Table<HeroTableData>.GetProperty(_data.hero_table_id);
        if (_hero != null)
        {
            _icon.spriteName = _hero.IconID;
            _label_Name.text = _hero.Name;
            _label_Class.text = _hero.HeroTypeToString;

            _label_Atk.text = AttackResult(_hero).ToString();
            _label_Def.text = DefenceResult(_hero).ToString();
        }
        _label_LastConnect.text = string.Format("{0}     {1}"
            , InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Tab_LastConnect"), GameUtil.GetTimeString(_data.last_connect_time));
        
        _label_Level.text = string.Format("LV.{0}", _data.hero_lv);


        // The branch depends on the viewer's own grade from GuildMainUI, not on the member being
        // shown; the member's position_grade then chooses which buttons appear.
        if (GuildMainUI.Instance.Guild_Info.my_grade == 2)
        {
            //길드 매니지 타이틀
            Txt_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_ManagePopup");

            // 마스터라면
            if (_data.position_grade == 2)
            {
                // A master looking at the master, in practice their own entry, gets no action
                // buttons.
                _MasterObj.SetActive(false);
                _subMasterObj.SetActive(false);
            }
            else
            {
                _MasterObj.SetActive(true);
                _subMasterObj.SetActive(false);

                // For a sub master the two master buttons become promote to master and demote to
                // member; for an ordinary member they become appoint sub master and kick.
                // OnClickAppointButton and OnClickMemberKickButton branch on the same grade
                // values.
                if (_data.position_grade == 1)
                {
                    _label_master_AppointButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Master_Appoint_Button");

                    _label_master_MemberKickButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_NormalMember_Appoint_Button");
                }
                else
                {
                    _label_master_AppointButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_SubMaster_Appoint_Button");

                    _label_master_MemberKickButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Member_Deportationp");
                }
            }
        }
        else if (GuildMainUI.Instance.Guild_Info.my_grade == 1)
        {
            //길드 매니지 타이틀
            Txt_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_ManagePopup");

            //부마스터라면
            _MasterObj.SetActive(false);

            // A sub master gets the kick panel only for ordinary members, never for another sub
            // master or the master.
            if ( _data.position_grade == 0 )    _subMasterObj.SetActive(true);
            else    _subMasterObj.SetActive(false);
        }
        else //나머지
        {

            //정보보기
            Txt_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_ManagePopup_Member_Info");

            // Any other grade sees a read-only info popup with no action buttons.
            _MasterObj.SetActive(false);
            _subMasterObj.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the hero's displayed attack. It needs Data and _equipList from Show and returns 0
    /// for a null table row. Flat bonuses go into addition and rate bonuses into additionR, taken
    /// from equipment main and sub options, constellation totals, the leader skill and guild buffs.
    /// </summary>
    public int AttackResult(HeroTableData tableData)
    {
        int retValue = 0;

        if (tableData != null)
        {
            // 공격력 증가 옵션
            int addition = 0;
            int additionR = 0;

            LevelTableData levelData = LevelTable.GetPropertyFromLevel(Data.hero_lv);
            // Grade is treated as one-based, so Grade 1 reads index 0 of the level's attack list.
            int parameter = levelData.HeroAttackList[tableData.Grade - 1];

            // Main option and sub option are checked independently, so a single item can add to
            // the same bonus twice.
            for (int i = 0; i < _equipList.Count; ++i)
            {
                if (_equipList[i] != null)
                {
                    if (_equipList[i].main_option == OptionTypeEnum.kATTACK_PLUS) // 공격력 증가
                    {
                        addition += _equipList[i].main_option_value;
                    }
                    if (_equipList[i].GetSubOptionMap().ContainsKey(OptionTypeEnum.kATTACK_PLUS)) // 공격력 증가
                    {
                        addition += _equipList[i].GetSubOptionMap()[OptionTypeEnum.kATTACK_PLUS];
                    }

                    if (_equipList[i].main_option == OptionTypeEnum.kATTACK_RATE) // 공격력 증가(퍼센트)
                    {
                        additionR += _equipList[i].main_option_value;
                    }
                    if (_equipList[i].GetSubOptionMap().ContainsKey(OptionTypeEnum.kATTACK_RATE)) // 공격력 증가(퍼센트)
                    {
                        additionR += _equipList[i].GetSubOptionMap()[OptionTypeEnum.kATTACK_RATE];
                    }
                }
            }

            // At this point _constellationBuff is only non-null after an earlier
            // SetConstellationBuff call, which Show makes for each member before computing stats.
            if (_constellationBuff != null)
            {
                // Constellation totals come back as floats and are rounded before being added to
                // the integer sums.
                addition += (int)Mathf.Round(GetConstellationBuff(OptionTypeEnum.kATTACK_PLUS));
                additionR += (int)Mathf.Round(GetConstellationBuff(OptionTypeEnum.kATTACK_RATE));
            }

            // Only the level 0 entry of the hero's leader skill is read, whatever the skill's real
            // level.
            PassiveSkillLevelData passiveSkillData = PassiveSkillLevelTable.GetPropertySkillData(tableData.LeaderSkillID, 0);
            if (passiveSkillData != null && passiveSkillData.OptionCodeData != null )
            {
                for (int i = 0; i < passiveSkillData.OptionCodeData.Length; ++i)
                {
                    if (passiveSkillData.OptionCodeData[i].OptionType == OptionTypeEnum.kATTACK_PLUS)
                    {
                        // Option_Factor1_List is read by the same index as OptionCodeData, so the
                        // two arrays are expected to line up entry for entry.
                        addition += passiveSkillData.Option_Factor1_List[i];
                    }

                    if (passiveSkillData.OptionCodeData[i].OptionType == OptionTypeEnum.kATTACK_RATE)
                    {
                        additionR += passiveSkillData.Option_Factor1_List[i];
                    }
                }
            }

            //길드 버프 적용
            if (UserInfo.Instance.Guild_Skill != null && UserInfo.Instance.Guild_Skill.guildBuff != null)
            {
                // Guild buffs come from the local player's UserInfo and not from the member's
                // data, so every member shown gets the viewer's guild buffs.
                for (int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; i++)
                {
                    if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kATTACK_PLUS)
                    {
                        addition += UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionPoint;
                    }

                    if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kATTACK_RATE)
                    {
                        additionR += UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionPoint;
                    }
                }
            }

            // Base attack is parameter scaled by the two factors in ten-thousandths and rounded,
            // then multiplied by the enchant and rate multipliers, and flat additions go on last.
            // For example, parameter 1000 with factors 12000 and 10000 gives 1200; enchant 5 at
            // EnchantRate 200 gives ×1.1 and 1320; additionR 1500 gives ×1.15 and 1518; addition
            // 50 gives 1568.
            retValue = (int)System.Math.Round(System.Math.Round(parameter * (tableData.AttackFactor_1 / 10000f) * (tableData.AttackFactor_2 / 10000f)) 
                * (1 + Data.enchant * tableData.EnchantRate / 10000f) * (1 + (float)additionR / 10000f) + addition);
        }

        return retValue;
    }

    /// <summary>
    /// The same pipeline as AttackResult, built from the defence level list, the defence option
    /// types and the defence factors.
    /// </summary>
    public int DefenceResult(HeroTableData tableData)
    {
        int retValue = 0;

        if (tableData != null)
        {
            // 체력 증가 옵션
            int addition = 0;
            int additionR = 0; 
            
                 
            LevelTableData levelData = LevelTable.GetPropertyFromLevel(Data.hero_lv);
            // The grade is again one-based, with Grade 1 reading index 0.
            int param = levelData.HeroDefenceList[tableData.Grade - 1];

            for (int i = 0; i < _equipList.Count; ++i)
            {
                if (_equipList[i] != null)
                {
                    if (_equipList[i].main_option == OptionTypeEnum.kDEFENCE_PLUS) // 체력 증가
                    {
                        addition += _equipList[i].main_option_value;
                    }
                    if (_equipList[i].GetSubOptionMap().ContainsKey(OptionTypeEnum.kDEFENCE_PLUS)) // 체력 증가
                    {
                        addition += _equipList[i].GetSubOptionMap()[OptionTypeEnum.kDEFENCE_PLUS];
                    }

                    if (_equipList[i].main_option == OptionTypeEnum.kDEFENCE_RATE) // 체력 증가(퍼센트)
                    {
                        additionR += _equipList[i].main_option_value;
                    }
                    if (_equipList[i].GetSubOptionMap().ContainsKey(OptionTypeEnum.kDEFENCE_RATE)) // 체력 증가(퍼센트)
                    {
                        additionR += _equipList[i].GetSubOptionMap()[OptionTypeEnum.kDEFENCE_RATE];
                    }
                }
            }

            // Rounded constellation defence totals are added after the equipment sums, in the same
            // way as in AttackResult.
            if (_constellationBuff != null)
            {
                addition += (int)Mathf.Round(GetConstellationBuff(OptionTypeEnum.kDEFENCE_PLUS));
                additionR += (int)Mathf.Round(GetConstellationBuff(OptionTypeEnum.kDEFENCE_RATE));
            }

            PassiveSkillLevelData passiveSkillData = PassiveSkillLevelTable.GetPropertySkillData(tableData.LeaderSkillID, 0);
            if (passiveSkillData != null && passiveSkillData.OptionCodeData != null)
            {
                for (int i = 0; i < passiveSkillData.OptionCodeData.Length; ++i)
                {
                    if (passiveSkillData.OptionCodeData[i].OptionType == OptionTypeEnum.kDEFENCE_PLUS)
                    {
                        addition += passiveSkillData.Option_Factor1_List[i];
                    }

                    if (passiveSkillData.OptionCodeData[i].OptionType == OptionTypeEnum.kDEFENCE_RATE)
                    {
                        additionR += passiveSkillData.Option_Factor1_List[i];
                    }
                }
            }

            //길드 버프 적용
            if (UserInfo.Instance.Guild_Skill != null && UserInfo.Instance.Guild_Skill.guildBuff != null)
            {
                for (int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; i++)
                {
                    if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kDEFENCE_PLUS)
                    {
                        addition += UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionPoint;
                    }

                    if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kDEFENCE_RATE)
                    {
                        additionR += UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionPoint;
                    }
                }
            }


            // The same formula as attack: the rounded base, then the enchant and rate multipliers,
            // then the flat additions, rounded to an int.
            retValue = (int)System.Math.Round(System.Math.Round(param * (tableData.DefenceFactor_1 / 10000f) * (tableData.DefenceFactor_2 / 10000f))
                * (1 + Data.enchant * tableData.EnchantRate / 10000f) * (1 + (float)additionR / 10000f) + addition); 
        }

        return retValue;
    }

    /// <summary>
    /// Returns the summed constellation value for one option type, or 0 when no opened row grants
    /// it. The totals are built on first use when Show has not built them yet.
    /// </summary>
    public float GetConstellationBuff(OptionTypeEnum _type)
    {
        if (_constellationBuff == null)     SetConstellationBuff();

        if (_constellationBuff.ContainsKey(_type))
        {
            return _constellationBuff[_type];
        }

        return 0;
    }

    //영웅 성좌 효과 셋팅
    public void SetConstellationBuff()
    {
        // Replaced with a new dictionary on every call, so totals from a previously shown member
        // never carry over.
        _constellationBuff = new Dictionary<OptionTypeEnum, int>();

        // Every table row whose ID is at or below the member's constellation_id counts as opened,
        // which makes the totals cumulative across all rows up to that point.
        List<ConstellationTableData> open_list = Table<ConstellationTableData>.TableList.FindAll(val => val.ID <= Data.constellation_id);

        for (int i = 0; i < open_list.Count; ++i)
        {
            if (_constellationBuff.ContainsKey(open_list[i].OptionType) == true)
            {
                // Several rows can share an option type, so their counts are added together
                // instead of overwriting each other.
                _constellationBuff[open_list[i].OptionType] += open_list[i].Option_Count;
            }
            else
            {
                _constellationBuff.Add(open_list[i].OptionType, open_list[i].Option_Count);
            }

            // Rows whose ID leaves remainder 10 when divided by 100, such as 110 or 210, also
            // grant their additional option, summed in the same way.
            if ((open_list[i].ID % 100) == 10)
            {
                if (_constellationBuff.ContainsKey(open_list[i].Add_Option_Type) == true)
                {
                    _constellationBuff[open_list[i].Add_Option_Type] += open_list[i].Add_Option_Count;
                }
                else
                {
                    _constellationBuff.Add(open_list[i].Add_Option_Type, open_list[i].Add_Option_Count);
                }
            }
        }
    }
        
    public void Hide()
    {
        // Deactivating the GameObject is the whole hide; Data and the computed totals stay in
        // place until the next Show.
        this.gameObject.SetActive(false);
    }

    public void OnClickClose()
    {
        Hide();
    }

    /// <summary>
    /// Only a master (my_grade 2) can appoint. An ordinary member target gets the sub master
    /// confirmation and a sub master target gets the master handover confirmation; the string
    /// passed is the name of the matching Send_ method below.
    /// </summary>
    public void OnClickAppointButton()
    {
        if (GuildMainUI.Instance.Guild_Info.my_grade == 2)
        {
            if (Data.position_grade == 0)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_SubMaster_Appoint"), gameObject, "Send_SubMaster_Appoint", null);
            }
            else if (Data.position_grade == 1)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Master_Appoint"), gameObject, "Send_Master_Appoint", null);
            }
        }
    }

    public void Send_SubMaster_Appoint()
    {
        // Grade 1 sets the member to sub master; the popup closes right after sending and does not
        // wait for a reply.
        GuildMainUI.Instance.Send_C2S_Guild_Member_Appoint(Data.user_uid, 1, Data.nickname);
        Hide();
    }

    public void Send_Master_Appoint()
    {
        // Grade 2 hands the master position to this member.
        GuildMainUI.Instance.Send_C2S_Guild_Member_Appoint(Data.user_uid, 2, Data.nickname);
        Hide();
    }

    /// <summary>
    /// The same button kicks an ordinary member or demotes a sub master, following the labels Show
    /// set for the master panel.
    /// </summary>
    public void OnClickMemberKickButton()
    {
        if (GuildMainUI.Instance.Guild_Info.my_grade == 2)
        {
            //길드원 탈퇴시키기
            if (Data.position_grade == 0)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Member_Deportation"), gameObject, "Send_Guild_Member_Deporation", null);
            }
            //부길마 길드원으로 강등시키기
            else if (Data.position_grade == 1)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_NormalMember_Appoint"), gameObject, "Send_NormalMember_Appoint", null);
            }
           
        }
    }

    public void Send_Guild_Member_Deporation()
    {
        // Shared by the master and sub master kick paths; both confirmations name this method.
        GuildMainUI.Instance.Send_C2S_Guild_Member_Deportation(Data.user_uid, Data.nickname);
        Hide();
    }

    public void Send_NormalMember_Appoint()
    {
        // Grade 0 demotes a sub master back to ordinary member.
        GuildMainUI.Instance.Send_C2S_Guild_Member_Appoint(Data.user_uid, 0, Data.nickname);
        Hide();
    }

    public void OnClickSubMemberKickButton()
    {
        // The sub master panel's kick button, allowed only from a sub master toward an ordinary
        // member, matching when Show turns that panel on.
        if (GuildMainUI.Instance.Guild_Info.my_grade == 1 && Data.position_grade == 0)
        {
            //길드원 탈퇴시키기
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Member_Deportation"), gameObject, "Send_Guild_Member_Deporation", null);
        }
    }
}
