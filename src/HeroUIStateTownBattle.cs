/*
 * Runs the singleton setup state for a town battle, with five item slots and a paid auto-skill
 * option. Show reads the content type from the hero UI manager and sets the start label's text,
 * position and key label for that type. It then asks for the inventory, and a coroutine polls
 * until the inventory reports an update. The coroutine hides the lobbies, shows the panel and team
 * state, and calls Setup. Setup syncs the item cards with the inventory and refreshes the
 * auto-skill price and VIP labels. Item selection and the getters work slot by slot, as in the PvP
 * team state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HeroTownBattle.
/// </summary>
public class HeroUIStateTownBattle : HeroUIStateBase
{
    /// <summary>
    /// Item table ids for the five slots, in the order SetupPotions copies into _aviablePotions;
    /// POTION_MAX is the slot count.
    /// </summary>
    private const int POTION_ATTACK = 8011;
    private const int POTION_DEFENSE = 8021;
    private const int POTION_MOVE_SPEED = 8031;
    private const int POTION_ATTACK_SPEED = 8041;
    private const int POTION_PLAY_SPEED = 8501;
    private const int POTION_MAX = 5;
    /// <summary>
    /// Indices into _lblVipAutoSkills: VIP_NONE is the label for players who pay, VIP_AUTOSKILL the
    /// label for free VIP use, and VIP_MAX the expected length.
    /// </summary>
    private const int VIP_NONE = 0;
    private const int VIP_AUTOSKILL = 1;
    private const int VIP_MAX = 2;
    //--------------------------------------
    // instance
    //--------------------------------------
    public static HeroUIStateTownBattle Instance;

    // static label
    public UILabel[] _staticLabels;

    // 마을침공 시작 레이블
    public UILabel _txtTownBattleStart;
    public UILabel _txtTownBattleStartKey;

    public HeroUIStateTeam _uiStateTeam;
    public GameObject _uiTownBattle;
    public UISprite[] _selectArrows;
    public UILabel _selectExplain;

    public UIToggle _checkAutoSkill;

    // VIP 오토 스킬 비용
    private int _priceAutoSkill;

    // VIP 오토 스킬 사용
    private bool _isAutoSkill;

    /// <summary>
    /// True only after OnClickAutoSkill accepted the checked toggle.
    /// </summary>
    public bool IsAutoSkill { get { return _isAutoSkill; } }

    public bool[] _selectPortions = new bool[POTION_MAX];

    // Portion data
    HeroUIStateAdv.Portion[] _portions;

    // Portion Prefab
    public GameObject _portionPrefab;

    // portion positions
    public GameObject[] _portionPositions;
    public GameObject[] _potionToolTipPositions;

    Camera _mainCamera;

    /// <summary>
    ///  AUTO SKILL
    /// </summary>
    public UILabel[] _lblVipAutoSkills;
    /// <summary>
    /// Copied from the manager on every Show; it decides the start label and whether the payment
    /// check counts.
    /// </summary>
    private HeroUIConst.ContentType _townBattleType;

    public HeroUIConst.ContentType TownBattleType { get { return _townBattleType; } }

    /// <summary>
    /// Holds the start label's authored local position. It is captured the first time it is still
    /// zero, so that it can be restored after daily or revenge mode moves the label to the origin.
    /// </summary>
    private Vector3 _posTownBattleStart = Vector3.zero;
    //--------------------------------------
    // override
    //--------------------------------------

    int[] _aviablePotions = new int[POTION_MAX];

    void Awake()
    {
        // A second copy destroys itself and leaves the first as Instance.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        // Auto-skill always starts unchecked.
        _checkAutoSkill.value = false;
    }

    protected override void Start()
    {
        this.Localization();

        // Must run before any Setup call, or every slot would search for table id 0.
        SetupPotions();
    }

    public void Localization()
    {
        string[] tableKeys = { "Text_HeroUI_TownBattle_Title", "Text_HeroUI_TownBattle_BuyItem", 
            "Text_HeroTownBattle_BackSub", "_txt_HeroPvp_ManageTeam", "HeroUIAdvItemAutoSkill" };

        // Key i fills label i, so the key order must follow the order of _staticLabels.
        for (int i = 0; i < _staticLabels.Length; i++)
        {
            if (_staticLabels[i] != null && tableKeys[i] != null)
                _staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage(tableKeys[i]);
            else
                Logs.Log("null!!!");
        }

    }

    public void SetupPotions()
    {
        // Slot 4 holds the play-speed item, and IsActivePlaySpeed reads that slot.
        _aviablePotions[0] = POTION_ATTACK;
        _aviablePotions[1] = POTION_DEFENSE;
        _aviablePotions[2] = POTION_MOVE_SPEED;
        _aviablePotions[3] = POTION_ATTACK_SPEED;
        _aviablePotions[4] = POTION_PLAY_SPEED;
    }

    public override void Show()
    {
        base.Show();

        string titleMsg = string.Empty;
        _townBattleType = HeroUIManager.Instance._contentType;

        // Daily and revenge battles share one layout: a mode-specific title centred at the origin
        // and the key label hidden.
        if (_townBattleType == HeroUIConst.ContentType.kTownBattleDaily
            || _townBattleType == HeroUIConst.ContentType.kTownBattleRevenge)
        {
            // 도전/복수 시작 문구
            if (_txtTownBattleStart != null)
            {
                // Captured here, before the label is moved, so the later branch has an authored
                // position to restore.
                if (_posTownBattleStart == Vector3.zero)
                {
                    _posTownBattleStart = _txtTownBattleStart.transform.localPosition;
                }

                if (_townBattleType == HeroUIConst.ContentType.kTownBattleDaily)
                {
                    titleMsg = InGameMessageTable.GetPropertyFromLanguage("HeroUITownBattle_Start");
                }
                else    // kTownBattleRevenge
                {
                    titleMsg = InGameMessageTable.GetPropertyFromLanguage("HeroUITownBattle_Start.Revenge");
                }
                
                if (!string.IsNullOrEmpty(titleMsg))
                {
                    _txtTownBattleStart.text = titleMsg;
                }
                else
                {
                    _txtTownBattleStart.text = string.Empty;
                }

                // Moves the label only if it is not already at x = 0, so repeated Shows leave it
                // in place.
                if (_txtTownBattleStart.transform.localPosition.x != 0)
                    _txtTownBattleStart.transform.localPosition = Vector3.zero;
            }

            if (_txtTownBattleStartKey != null && _txtTownBattleStartKey.gameObject.activeSelf)
            {
                _txtTownBattleStartKey.gameObject.SetActive(false);
            }
        }
        else    // 도전,복수를 제외한 모든 컨텐츠
        {
            // 마을 침공 시작
            if (_txtTownBattleStart != null)
            {
                if (_posTownBattleStart == Vector3.zero)
                {
                    _posTownBattleStart = _txtTownBattleStart.transform.localPosition;
                }

                titleMsg = InGameMessageTable.GetPropertyFromLanguage("Text_Button_HeroUI_TownBattle_Start");
                if (!string.IsNullOrEmpty(titleMsg))
                {
                    _txtTownBattleStart.text = titleMsg;
                }
                else
                {
                    _txtTownBattleStart.text = string.Empty;
                }

                // x == 0 means an earlier daily or revenge Show moved the label. Example: authored
                // at (120, 0, 0), moved to zero by a daily Show, and put back at (120, 0, 0) here.
                if (_txtTownBattleStart.transform.localPosition.x == 0)
                    _txtTownBattleStart.transform.localPosition = _posTownBattleStart;
            }

            // Every other content type shows the key label.
            if (_txtTownBattleStartKey != null && !_txtTownBattleStartKey.gameObject.activeSelf)
            {
                _txtTownBattleStartKey.gameObject.SetActive(true);
            }
        }

        // As in the PvP state, the panel appears only after the inventory reply arrives.
        OnTownBattleReadyClick();
    }

	/// <summary>
	/// Closes this state, then the team state, then the whole hero UI manager, in that order.
	/// </summary>
	public void HideAfterPacket()
    {
		Hide ();
		HeroUIStateTeam.Instance.Hide ();
		HeroUIManager.Instance.Hide ();
    }

    public override void Hide()
    {
        base.Hide();
        _uiTownBattle.SetActive(false);
    }

    public void OnTownBattleReadyClick()
    {
        // update inven
        if (ItemInven.Instance != null)
        {
            ItemInven.Instance.Send_C2S_Item_Inven();
            // Restarting by name keeps a single poller alive when Show runs again before the
            // reply.
            StopCoroutine("WaitUntilRecvData");
            StartCoroutine("WaitUntilRecvData");
        }
    }
    
    /// <summary>
    /// Checks every 0.1 seconds with no timeout; everything after the loop runs once the inventory
    /// flag is set.
    /// </summary>
    IEnumerator WaitUntilRecvData()
    {
        while (!ItemInven.Instance.IsUpdate)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // TownBattleLobby hide
        if (TownBattleLobbyUI.Instance != null)
        {
            // The town battle lobby and the main lobby are both turned off, so this panel is the
            // only screen on show.
            TownBattleLobbyUI.Instance.gameObject.SetActive(false);
        }

        _uiTownBattle.SetActive(true);

        if (TopInfoUI.Instance != null)
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUITownBattle);

        MainLobbyUI.Instance.gameObject.SetActive(false);   // MainLobbyUI hide
        _uiStateTeam.Show();

        // Setup runs last so the cards read the inventory that has just been received.
        Setup();
    }

    /// <summary>
    /// The cards are built once; every call then resyncs item info, counts or expiry times, and the
    /// auto-skill labels.
    /// </summary>
    public void Setup()
    {
        int tableId = 0;

        ItemInfo findPortion = null;

        // If AddChild returns null for a slot, that slot is left without a card and the error is
        // logged.
        if (_portions == null)
        {
            GameObject portionObject = null;
            _portions = new HeroUIStateAdv.Portion[POTION_MAX];
            for (int i = 0; i < POTION_MAX; i++)
            {
                portionObject = NGUITools.AddChild(_portionPositions[i], _portionPrefab);
                if (portionObject != null)
                {
                    // The slot's table id comes from _aviablePotions rather than being computed,
                    // because slot 4 is not on the step of 10.
                    tableId = _aviablePotions[i];
                    _portions[i].Card = portionObject.GetComponentInChildren<HeroPortionCard>();
                    _portions[i].Card.UpdateCard(tableId, i);
                    _portions[i].SelectImg = _selectArrows[i];
                    _portions[i].IsSelect = false;
                }
                else
                {
                    Logs.LogError("is null or Empty");
                }
            }
        }

        for (int i = 0; i < POTION_MAX; i++)
        {
            tableId = _aviablePotions[i];
            findPortion = Array.Find<ItemInfo>(ItemInven.Instance.ItemInvenData.item, (ItemInfo aInfo) => { return aInfo.item_table_id == tableId; });
            if (findPortion != null)
            {
                // A card hidden earlier, for an unowned play-speed item, is shown again once the
                // player owns the item.
                if (!_portions[i].Card.gameObject.activeSelf)
                {
                    _portions[i].Card.gameObject.SetActive(true);
                }
                _portions[i].Info = findPortion;

                // Stacked items show their count and lose selection when the count is zero or
                // less. Play-speed items show an expiry time instead and are never kept selected
                // by Setup.
                if (findPortion.tableData.ItemType != ItemTypeEnum.kPlunderSpeed)
                {
                    _portions[i].Card.SetCount(findPortion.stack_count);

                    if (0 >= findPortion.stack_count)
                    {
                        _portions[i].IsSelect = false;
                    }
                }
                else
                {
                    _portions[i].Card.SetTime(findPortion.expire_time);
                    _portions[i].IsSelect = false;
                }
            }
            else
            {
                // For an unowned item a placeholder with only the table id is stored, shown with
                // count 0 and unselected.
                ItemInfo tempItemInfo = new ItemInfo();
                tempItemInfo.item_table_id = tableId;
                _portions[i].Info = tempItemInfo;
                _portions[i].Card.SetCount(0);
                _portions[i].IsSelect = false;

                // An unowned play-speed item hides its card; tableData is checked for null first,
                // since the placeholder may have none.
                if (tempItemInfo.tableData != null && tempItemInfo.tableData.ItemType == ItemTypeEnum.kPlunderSpeed)
                {
                    _portions[i].Card.gameObject.SetActive(false);
                }
            }
        }

        // Resets the explanation to its default text on each refresh.
        _selectExplain.text = InGameMessageTable.GetPropertyFromLanguage("Label_HeroPvpTeam_ItemExplain");

        // Refreshes the auto-skill price and the VIP label switch each time the cards are synced.
        CheckVipAutoSkill();
    }

    /// <summary>
    /// 시작 버튼 EVENT
    /// </summary>
    public void OnClickStart()
    {
        // check need key
        if (TownBattleManager.Instance != null && HeroUIValidation.Instance != null)
        {
            // While the daily list's _isStartHide is true, the payment check is skipped and only
            // team members are checked.
            if (!TownBattleDailyListUI.Instance._isStartHide)
            {
                if (!HeroUIValidation.Instance.CheckPayment(HeroUIValidation.Type.kStartTownBattle, 1))
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_TownBattle_NotEnoughPP"), gameObject, "BuyKey", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
                    return;
                }
            }

            // Runs only if the payment check passed or was skipped; the first failure returns, so
            // only one box is shown.
            if (!HeroUIValidation.Instance.CheckTeamMemeber())
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroTownBattle_CheckMember"));
                return;
            }
        }
    }

    /// <summary>
    /// 팀 관리 버튼 EVENT
    /// </summary>
    public void OnClickTeamManage()
    {
        // Opens the hero UI for town battle team management and hides the main lobby.
        HeroUIManager.Instance.Show(HeroUIConst.ContentType.kTownBattleTeam);
        MainLobbyUI.Instance.Hide();
    }

    /// <summary>
    /// 상점 버튼 EVENT
    /// </summary>
    public void OnClickShop()
    {
        // History State
        if (ShopUI.Instance != null)
        {
            // Opens the shop, sets the top bar state used to come back here, and turns off the
            // whole hero UI object.
            ShopUI.Instance.Show(false);
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUITownBattleToShop);
            HeroUIManager.Instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Expects Setup to have built _portions. It toggles one slot, keeps at most one arrow visible,
    /// and writes that slot's name and tooltip.
    /// </summary>
    public void SelectPortionText(int tableId, int position)
    {
        if (0 < tableId && position < _portions.Length)
        {
            string title = string.Empty;
            string toolTip = string.Empty;

            // A second click on the same card unselects it.
            _portions[position].IsSelect = !_portions[position].IsSelect;

            for (int i = 0; i < POTION_MAX; i++)
            {
                _selectArrows[i].gameObject.SetActive(false);
            }

            if (_portions[position].IsSelect)
            {
                _selectArrows[position].gameObject.SetActive(true);
            }
            else  // unselect
            {
                // After an unselect, the lowest selected slot left takes the arrow and the text;
                // -1 means none is left.
                position = -1;

                for (int i = 0; i < POTION_MAX; i++)
                {
                    if (_portions[i].IsSelect)
                    {
                        position = i;
                        _selectArrows[i].gameObject.SetActive(true);
                        break;
                    }
                }
            }

            // A range check stands in for a per-slot switch here, so any of the five slots gives
            // name and tooltip, and -1 gives the default text.
            if (0 <= position && position < _portions.Length)
            {
                title = _portions[position].Info.tableData.Name;
                toolTip = _portions[position].Info.tableData.ToolTip;
            }
            else
            {
                title = InGameMessageTable.GetPropertyFromLanguage("Label_HeroPvpTeam_ItemExplain");
                toolTip = string.Empty;
            }
            _selectExplain.text = string.Format("{0}            {1}", title, toolTip);
        }
    }

    /// <summary>
    /// Portion info returns
    /// </summary>
    public int[] GetSelectPortion()
    {
        // Per slot: the uid if the slot is selected, otherwise 0; the result is all zeros before
        // Setup.
        int[] items = new int[POTION_MAX];

        if (_portions != null && _portions.Length == POTION_MAX)
        {
            for (int i = 0; i < POTION_MAX; i++)
            {
                if (_portions[i].Info != null)
                {
                    items[i] = _portions[i].IsSelect ? _portions[i].Info.uid : 0;
                }
                else
                {
                    items[i] = 0;
                }
            }
        }

        return items;
    }
    public string[] GetPortionIcons()
    {
        // A slot with no item info, or an unbuilt _portions, leaves a null icon.
        string[] icons = new string[POTION_MAX];

        if (_portions != null && _portions.Length == POTION_MAX)
        {
            for (int i = 0; i < POTION_MAX; i++)
            {
                if (_portions[i].Info != null)
                {
                    icons[i] = _portions[i].Info.tableData.IconID;
                }
            }
        }

        return icons;
    }
    
    public string[] GetPotionToolTip()
    {
        // Tooltips in slot order; missing slots stay null.
        string[] toolTips = new string[POTION_MAX];

        if (_portions != null && _portions.Length == POTION_MAX)
        {
            int toolTipCnt = toolTips.Length;
            for (int i = 0; i < toolTipCnt; i++)
            {
                if (_portions[i].Info != null)
                {
                    toolTips[i] = _portions[i].Info.tableData.ToolTip;
                }
            }
        }

        return toolTips;
    }

    /// <summary>
    /// click card tool tip callback
    /// </summary>
    /// <param name="itemData">Item table data.</param>
    /// <param name="position">Position.</param>
    public void ClickCardToolTip(ItemTableData itemData, int position)
    {
        // Shows a tooltip only for item data and a slot in range; other input is ignored without
        // logging.
        if (itemData != null && 0 <= position && position < POTION_MAX)
        {
            // find camera
            if (_mainCamera == null)
                _mainCamera = Array.Find<Camera>(Camera.allCameras, (Camera cam) => { return cam.name == "UI Camera1"; });

            // The anchor's world position is converted with the cached camera, found by name on
            // the first call.
            if (_mainCamera != null && CommonUI.Instance != null &&
                position < _potionToolTipPositions.Length && _potionToolTipPositions[position] != null)
                CommonUI.Instance.ToolTip(itemData.Name, itemData.ToolTip, _mainCamera.name, _mainCamera.WorldToScreenPoint(_potionToolTipPositions[position].transform.position));
            else
                Logs.LogError("could not found main camera");
        }
    }

    public void OnClickAutoSkill()
    {
        // The toggle has already changed by the time this runs, so its value is the state the
        // player asked for.
        if (_checkAutoSkill.value)
        {
            // Loads the price here if Setup has not loaded it yet.
            if (_priceAutoSkill <= 0)
            {
                CheckVipAutoSkill();
            }

            // A player short of gold is refused unless the player gets auto-skill free. Example:
            // price 500, gold 300, not free, so a buy-gold box appears and the toggle is reset.
            if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold < _priceAutoSkill)
            {
                if (!UserInfo.Instance.IsAutoSkillFree())
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroTownBattlePriceAutoSkill"), gameObject,
                                                                                                                                "BuyGold",
                                                                                                                                InGameMessageTable.GetPropertyFromLanguage("_valueHeroTownBattleBuyGold"));
                    // Unchecks the toggle and returns before _isAutoSkill is set to true.
                    _checkAutoSkill.value = false;
                    return;
                }
            }
            _isAutoSkill = true;
        }
        else
        {
            _isAutoSkill = false;
        }
    }

    /// <summary>
    /// Slot 4 is the play-speed slot; the result is true only if that card exists and reports
    /// itself active.
    /// </summary>
    public bool IsActivePlaySpeed()
    {
        if (_portions[4].Card != null &&
            _portions[4].Card.IsActivePlaySpeed == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The price and the VIP text are loaded only while the price is not yet positive. The choice
    /// between the two labels is redone on every call.
    /// </summary>
    public void CheckVipAutoSkill()
    {
        if (_priceAutoSkill <= 0)
        {
            // A positive Note value in the global table becomes the price; a missing row or a
            // value of zero or less falls back to 500.
            GlobalTableData priceAutoSkill_gbt = Table<GlobalTableData>.GetProperty("QuestAutoSkillGoldCount");
            if (priceAutoSkill_gbt != null && 0 < priceAutoSkill_gbt.Note)
            {
                _priceAutoSkill = priceAutoSkill_gbt.Note;
            }
            else
            {
                _priceAutoSkill = 500;
            }

            string vipTip = string.Empty;
            vipTip = InGameMessageTable.GetPropertyFromLanguage("HeroAdv_VIP_AutoSkill");

            // Uses the localized VIP text, or the literal fallback if the lookup returns nothing.
            if (!string.IsNullOrEmpty(vipTip))
            {
                _lblVipAutoSkills[VIP_AUTOSKILL].text = vipTip;
            }
            else
            {
                _lblVipAutoSkills[VIP_AUTOSKILL].text = "VIP Free";
            }
        }

        // Switches labels only when there are exactly VIP_MAX labels, both are set and user info
        // exists.
        if (_lblVipAutoSkills.Length == VIP_MAX && _lblVipAutoSkills[VIP_NONE] != null && _lblVipAutoSkills[VIP_AUTOSKILL] != null &&
            UserInfo.Instance != null)
        {
            // Free VIP users see the VIP label; everyone else sees the other label.
            if (UserInfo.Instance.IsAutoSkillFree())
            {
                _lblVipAutoSkills[VIP_NONE].gameObject.SetActive(false);
                _lblVipAutoSkills[VIP_AUTOSKILL].gameObject.SetActive(true);
            }
            else
            {
                _lblVipAutoSkills[VIP_NONE].gameObject.SetActive(true);
                _lblVipAutoSkills[VIP_AUTOSKILL].gameObject.SetActive(false);
            }
        }
    }
}
