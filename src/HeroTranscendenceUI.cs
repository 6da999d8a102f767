/*
 * Drives a hero transcendence screen, where one material hero is used up to raise a base hero's
 * step and shown maximum level. Setup fills the base card and the before/after labels and filters
 * the hero list. The list then calls MaterialCardSetUp to toggle a material, which switches the
 * panel between its unselected and selected states. OnClickTranscendenceStart checks the material
 * and gold before sending the request. The reply either shows an error or starts RefreshHeroInfo,
 * which waits for a fresh inventory and opens a result popup. trans_step, set in Setup, keys the
 * price lookups in SelectCard and the click handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroTranscendenceUI : ManagementBase 
{
    /// <summary>
    /// Holds the first instance to run AwakeUI; later instances never replace it.
    /// </summary>
    public static HeroTranscendenceUI Instance;

    public HeroListUI _heroListUI;





    public UILabel[] static_labels;
    public UILabel label_skill_levelup;
    public UILabel label_select_after_button;

    public UILabel label_cur_step;
    public UILabel label_after_step;
    public UILabel label_cur_level;
    public UILabel label_after_level;

    public GameObject obj_unselect_info;
    public GameObject obj_select_info;

    public GameObject obj_unselect_button;
    public GameObject obj_select_button;

    public ManageHeroCard base_card;
    public ManageHeroCard material_card;

    /// <summary>
    /// Count of completed transcendence steps, worked out in Setup by integer division. The price
    /// row for the next attempt is trans_step + 1, so trans_level 20 with MaxLevelUp 10 gives step
    /// 2 and price row 3.
    /// </summary>
    private int trans_step;
    
    /// <summary>
    /// Lets Localization run only on the first Show.
    /// </summary>
    bool _isFirstShow = true;

    /// <summary>
    /// Sets the ManagementBase fields that identify this screen to ManagementUI and TopInfoUI.
    /// </summary>
    HeroTranscendenceUI()
    {
        _manageType = ManagementUI.ManageType.kHeroTranscendenceUI;
        _layerType = ManagementUI.LayerType.kNGUI;

        _topInfoData = TopInfoUI.TopInfoUIState.kHeroTrascendenceUI;
    }

    public override void AwakeUI()
    {
        // A second instance removes only this component and leaves Instance as it is.
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        Instance = this;

        // Routes the server's transcendence reply to Recv_S2C_Hero_TransLevel; this runs once,
        // because a second instance returns earlier.
        PacketManager.Instance.AddPacket(PacketType.Hero_Trans_Level, Recv_S2C_Hero_TransLevel);
    }

    public override void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        gameObject.SetActive(true);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);

        if (_heroListUI != null)
            _heroListUI.Hide();
    }

    public override void AfterShop()
    { 
    }

    public override void TopInfoBack()
    {
        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.HideAll();
        }

        // Closes the managed UI only while this screen is current, so RefreshHeroInfo calling this
        // does not close some other screen.
        if (ManagementUI.Instance && (ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroTranscendenceUI))
        {
            ManagementUI.Instance.CloseManageUI();
        }
    }

    void Localization()
    {
        // static_labels needs at least seven entries in this fixed order; indexes 0 and 3 share
        // the same key.
        static_labels[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroTansUI_Trans");
        static_labels[1].text = InGameMessageTable.GetPropertyFromLanguage("HeroTansUI_MaterialHeroSelect");
        static_labels[2].text = InGameMessageTable.GetPropertyFromLanguage("HeroTansUI_MaxLevelUp");
        
        static_labels[3].text = InGameMessageTable.GetPropertyFromLanguage("HeroTansUI_Trans");
        static_labels[4].text = InGameMessageTable.GetPropertyFromLanguage("HeroTansUI_MaxLevelUp2");

        static_labels[5].text = InGameMessageTable.GetPropertyFromLanguage("HeroTansUI_TransStep");
        static_labels[6].text = InGameMessageTable.GetPropertyFromLanguage("HeroTansUI_MaxLevel");
    }

    public void Setup(int _baseUid)
    {
        // A uid of 0 skips all card and label setup, and only the panel reset below runs.
        if (_baseUid != 0)
        {
            HeroInfo info = HeroInven.Instance.GetHeroInfo(_baseUid);

            base_card.UpdateCard(_baseUid);

            // Clears any material left over from an earlier base hero.
            material_card.ClearUID();
            material_card.Hide();

            if (info != null)
            {
                HeroTranscendenceTableData heroTranscendenceTable = Table<HeroTranscendenceTableData>.GetProperty(info.tableData.ID);
                if (heroTranscendenceTable != null)
                {
                    label_cur_level.text = info.MaxLevel.ToString();
                    // Shows the maximum level before and after one step, for example 60 becoming
                    // 70 when MaxLevelUp is 10.
                    label_after_level.text = (info.MaxLevel + heroTranscendenceTable.MaxLevelUp).ToString();

                    trans_step = info.trans_level / heroTranscendenceTable.MaxLevelUp;

                    label_cur_step.text = trans_step.ToString();
                    label_after_step.text = (trans_step + 1).ToString();
                }

                // Removes the base hero from the list so it cannot be chosen as its own material.
                List<int> removeList = new List<int>();
                removeList.Add(_baseUid);

                _heroListUI.SetRemoveUID(removeList.ToArray());
                _heroListUI.ShowTranscendence(info.hero_table_id);
            }
        }

        // Runs in every case, so the panel always starts unselected and the skill label empty.
        UnSelectCard();
    }

    public void MaterialCardSetUp(ManageHeroCard _listCard)
    {
        if (_listCard != null && _listCard.Uid != 0)
        {
            // Uses the base card's table id; if no row exists, the material id check is skipped
            // and any card is accepted.
            HeroTranscendenceTableData data = Table<HeroTranscendenceTableData>.GetProperty(base_card.Tid);

            if (data != null && data.MaterialHeroID != _listCard.Tid)
                return;

            // Clicking the current material again deselects it and returns the panel to its
            // unselected state.
            if (material_card.Uid == _listCard.Uid)
            {
                material_card.ClearUID();
                material_card.Hide();

                _listCard.SelectCard(false);
                UnSelectCard();
            }
            else
            {
                // Unhighlights the old material in the list before replacing it, so only one card
                // is marked at a time.
                if (material_card.Uid > 0)
                    _heroListUI.SelectHeroCard(material_card.Uid, false);

                material_card.UpdateCard(_listCard.Uid);
                material_card.Show();

                _listCard.SelectCard(true);
                SelectCard();
            }
        }
    }

    void UnSelectCard()
    {
        obj_unselect_info.SetActive(true);
        obj_select_info.SetActive(false);

        obj_unselect_button.SetActive(true);
        obj_select_button.SetActive(false);

        label_skill_levelup.text = string.Empty;
    }

    void SelectCard()
    {
        obj_unselect_info.SetActive(false);
        obj_select_info.SetActive(true);

        obj_unselect_button.SetActive(false);
        obj_select_button.SetActive(true);

        // With no price row for the next step, the price label keeps its previous text.
        if (Table<HeroTranscendencePriceTableData>.GetProperty(trans_step + 1) != null)
        {
            HeroTranscendencePriceTableData tableData = Table<HeroTranscendencePriceTableData>.GetProperty(trans_step + 1);

            // The NGUI markup [FF0000]…[-] turns the price red when gold is short, for example 500
            // gold against a price of 1000.
            if (UserInfo.Instance.UserInfoData.gold < tableData.PriceItem_Count)
                label_select_after_button.text = string.Format("[FF0000]{0}[-]  {1}", tableData.PriceItem_Count, InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kHeroTranscedenceUI"));
            else
                label_select_after_button.text = string.Format("{0}  {1}", tableData.PriceItem_Count, InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kHeroTranscedenceUI"));
        }

        // The skill line reads the base hero's current enchant data; if the hero or its list is
        // missing, the label keeps the empty text set earlier.
        HeroInfo info = HeroInven.Instance.GetHeroInfo(base_card.Uid);
        int maxSkillLevel = 0;
        int currentSkillLevel = 0;

        if (info != null && info.skill_enchant_list != null)
        {
            // Adds up the maximum and current levels of every skill with a positive key that has
            // level data.
            foreach (KeyValuePair<int, int> pair in info.skill_enchant_list)
            {
                if (pair.Key > 0)
                {
                    ActiveSkillLevelData data = ActiveSkillLevelTable.GetPropertySkillData(pair.Key, pair.Value);

                    if (data != null)
                    {
                        maxSkillLevel += data.MaxLevel;
                        currentSkillLevel += data.SkillLevel;
                    }
                }
            }

            // For skills at 5/10 and 10/10 the totals are 20 and 15, so the level-up text is
            // formatted with 1; equal totals show the maximum text.
            if (maxSkillLevel > currentSkillLevel)
                label_skill_levelup.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_lblSkillLevelUp"), 1);
            else
                label_skill_levelup.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroTansUI_SkillLevelUpMax"));
        }
    }

    public void OnClickTranscendenceStart()
    {
        // With no material chosen, a message is shown and nothing is sent.
        if (material_card.Uid <= 0)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroTansUI_NotEnoughMaterial"));
            return;
        }
        else
        {
            HeroTranscendencePriceTableData tableData = Table<HeroTranscendencePriceTableData>.GetProperty(trans_step + 1);

            // When no price row exists, the gold check is skipped and the request is still sent.
            if (tableData != null && UserInfo.Instance.UserInfoData.gold < tableData.PriceItem_Count)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroTansUI_NotEnoughGlod"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
                return;
            }
            else
            {
                Send_C2S_Hero_TransLevel(base_card.Uid, material_card.Uid);
            }
        }
    }
    void Send_C2S_Hero_TransLevel(int base_uid, int material_uid)
    {
        // Does nothing unless both uids are positive and both heroes are in the inventory.
        if (0 < base_uid && 0 < material_uid && HeroInven.Instance != null)
        {
            if (HeroInven.Instance.InfoLists.ContainsKey(base_uid) && HeroInven.Instance.InfoLists.ContainsKey(material_uid))
            {
                CPacket packet = new CPacket();
                C2S_Hero_TransLevel send = new C2S_Hero_TransLevel();
                send.uid_base_hero = base_uid;
                send.uid_material_hero = material_uid;
                packet.AddBsonPacket(send, PacketType.Hero_Trans_Level);
                ClientSocket.Instance.SendPacketWaitRequest(packet);
            }
        }
    }

    void Recv_S2C_Hero_TransLevel(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Hero_TransLevel get = packet.GetBsonPacket<S2C_Hero_TransLevel>();
            // Result 0 is success and 1 to 8 map to fixed messages; any other code is shown as raw
            // text.
            switch (get.result)
            {
                case 0:
                    {
                        // Stops any refresh still running before starting a new one. The string
                        // form is needed because the coroutine is started by name.
                        StopCoroutine("RefreshHeroInfo");
                        StartCoroutine("RefreshHeroInfo", get.uid_base_hero);
                    }
                    break;
                case 1:
                    {
                        // The message box calls BuyGold on this object by name from its button.
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevel_NeedGold"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
                        return;
                    }
                case 2:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorNoBaseHero"));
                    return;
                case 3:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorNoMaterialHero"));
                    return;
                case 4:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorNotSupport"));
                    return;
                case 5:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorRequireLv"));
                    return;
                case 6:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorMaxTransLv"));
                    return;
                case 7:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorReuireGradeMaterial"));
                    return;
                case 8:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroInfo_TransLevelErrorNoTeamNoPlace"));
                    return;
                default:
                    MessageBoxUI.Instance.PushMessageBox(string.Format("ERROR CODE : {0}", get.result));
                    return;
            }
        }
    }

    /// <summary>
    /// Opens the gold purchase flow through the top bar; it is reached only by name from message
    /// boxes.
    /// </summary>
    void BuyGold()
    {
        TopInfoUI.Instance.OnGoldButtonClick();
    }

    IEnumerator RefreshHeroInfo(int _baseHeroUid)
    {
        // Saves the old base hero info before the inventory refresh replaces it, so the popup can
        // compare before and after.
        HeroInfo _oldInfo = HeroInven.Instance.GetHeroInfo(base_card.Uid);

        // Requests the hero inventory and user info again, so the gold and hero data shown
        // afterwards are fresh.
        HeroInven.Instance.Send_C2S_Hero_Inven();
        UserInfo.Instance.SendUserInfo();

        // Polls every 0.1 seconds until HeroInven reports an update, with no time limit.
        while (!HeroInven.Instance.IsUpdate)
            yield return new WaitForSeconds(0.1f);

        // Reads the new info with the uid sent back by the server, not with base_card.
        HeroInfo _newInfo = HeroInven.Instance.GetHeroInfo(_baseHeroUid);
        // Hides all popups and closes this screen before the result popup is set up. The order
        // matters, because HideAll afterwards would also hide the result popup.
        TopInfoBack();
        ManagementPopupUI.Instance._heroTranscendenceResultPopupUI.Setup(_newInfo, _oldInfo);
        ManagementPopupUI.Instance.Show();
    }
}
