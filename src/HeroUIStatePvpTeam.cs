/*
 * Runs the singleton setup state for a PvP team match and its four buff items. Show asks the
 * server for the inventory, and a coroutine polls until the inventory reports an update. The
 * coroutine then reveals the panel and the team state and calls Setup. Setup builds the item cards
 * once and then refreshes their counts from the inventory on every call. Clicks on the cards
 * toggle the selection and update the explanation text. The getters turn the selection into item
 * uids, icons and tooltips for the match start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HeroPvpTeam.
/// </summary>
public class HeroUIStatePvpTeam : HeroUIStateBase
{
    /// <summary>
    /// Slot indices into _portions, _selectArrows and the position arrays; PORTION_MAX is the slot
    /// count.
    /// </summary>
    private const int PORTION_ATTACK = 0;
    private const int PORTION_DEFENSE = 1;
    private const int PORTION_MOVE_SPEED = 2;
    private const int PORTION_ATTACK_SPEED = 3;
    private const int PORTION_MAX = 4;
    /// <summary>
    /// Table id of slot 0; slot i uses PORTION_TABLE_ID + i * 10, so slots 0 to 3 map to 8011,
    /// 8021, 8031 and 8041.
    /// </summary>
    private const int PORTION_TABLE_ID = 8011;
    //--------------------------------------
    // instance
    //--------------------------------------
    public static HeroUIStatePvpTeam Instance;

    // static label
    public UILabel[] _staticLabels;

    public HeroUIStateTeam _uiStateTeam;
    public GameObject _uiPvpTeam;
    public UISprite[] _selectArrows;
    public UILabel _selectExplain;

    public bool[] _selectPortions = new bool[PORTION_MAX];

    // Portion data
    HeroUIStateAdv.Portion[] _portions;

    // Portion Prefab
    public GameObject _portionPrefab;

    // portion positions
    public GameObject[] _portionPositions;
    /// <summary>
    /// Anchors indexed by slot, whose world positions place the item tooltip in ClickCardToolTip.
    /// </summary>
    public GameObject[] _potionToolTipPositions;

    /// <summary>
    /// Found by name on the first tooltip click and cached after that.
    /// </summary>
    Camera _mainCamera;

    public UILabel _label_pvpTeam_explan;
    public UILabel _label_pvpTeam_manager;
    //--------------------------------------
    // override
    //--------------------------------------
    void Awake()
    {
        // A second copy destroys itself and leaves the first as Instance.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    protected override void Start()
    {
        this.Localization();
    }

    public void Localization()
    {
        // Key i fills label i, so the order of these keys must match the order of _staticLabels.
        string[] tableKeys = { "Text_HeroUI_PvpTeam_Title", "Text_HeroPvpTeam_BuffPortion", "Text_Button_HeroUI_PvpTeam_Shop",
            "Text_Button_HeroUI_PvpTeam_Start", "Text_HeroUI_PvpTeam_BackSub", "_txt_HeroPvp_ManageTeam" };

        for (int i = 0; i < _staticLabels.Length; i++)
        {
            if (_staticLabels[i] != null && tableKeys[i] != null)
                _staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage(tableKeys[i]);
            else
                Logs.Log("null!!!");
        }

        if (_label_pvpTeam_explan != null)
            _label_pvpTeam_explan.text = InGameMessageTable.GetPropertyFromLanguage("TextPvpTeamExplan");
        
        if (_label_pvpTeam_manager != null)
            _label_pvpTeam_manager.text = InGameMessageTable.GetPropertyFromLanguage("TextPvpTeamManager");
    }

    public override void Show()
    {
        base.Show();

        // Show only starts the inventory refresh; the panel itself appears later, when
        // WaitUntilRecvData finishes.
        OnPvpTeamStartClick();
    }

    public override void Hide()
    {
        base.Hide();
        _uiPvpTeam.SetActive(false);
    }

	public void HideAfterPacket()
	{
		Hide ();
		HeroUIStateTeam.Instance.Hide ();
		HeroUIManager.Instance.Hide ();
	}

    public void OnPvpTeamStartClick()
    {
        // update inven
        if (ItemInven.Instance != null)
        {
            ItemInven.Instance.Send_C2S_Item_Inven();
            // Stops any earlier wait before starting a new one, so repeated clicks leave only one
            // poller running.
            StopCoroutine("WaitUntilRecvData");
            StartCoroutine("WaitUntilRecvData");
        }
    }

    /// <summary>
    /// Checks the inventory flag every 0.1 seconds and never times out; the rest of the body runs
    /// only after the flag is true.
    /// </summary>
    IEnumerator WaitUntilRecvData()
    {
        while (!ItemInven.Instance.IsUpdate)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Hides the PvP lobby panel, points the top bar at this state and only then builds the
        // cards, so they read fresh inventory data.
        PvpTeamUI.Instance.Hide();

        if (TopInfoUI.Instance != null)
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPvpTeam);

        _uiPvpTeam.SetActive(true);
        _uiStateTeam.Show();

        Setup();
    }

    /// <summary>
    /// Can run many times: the first call creates the cards, and every call resyncs the item info
    /// and counts with the current inventory.
    /// </summary>
    public void Setup()
    {
        int tableId = 0;

        ItemInfo findPortion = null;

        // A card is created only while _portions is still null. If AddChild fails for a slot, that
        // slot is left without a card and the error is logged.
        if (_portions == null)
        {
            GameObject portionObject = null;
            _portions = new HeroUIStateAdv.Portion[PORTION_MAX];

            for (int i = 0; i < PORTION_MAX; i++)
            {
                portionObject = NGUITools.AddChild(_portionPositions[i], _portionPrefab);
                if (portionObject != null)
                {
                    // Example: i = 2 gives 8011 + 20 = 8031, and the card is told both that table
                    // id and its slot index.
                    tableId = PORTION_TABLE_ID + i * 10;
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

        for (int i = 0; i < PORTION_MAX; i++)
        {
            tableId = PORTION_TABLE_ID + i * 10;
            // tableId is read inside the lambda, so each search matches the id set for this
            // iteration.
            findPortion = Array.Find<ItemInfo>(ItemInven.Instance.ItemInvenData.item, (ItemInfo aInfo) => { return aInfo.item_table_id == tableId; });
            if (findPortion != null)
            {
                _portions[i].Info = findPortion;
                _portions[i].Card.SetCount(findPortion.stack_count);
                // A selection survives a refresh while the stack count is positive; an empty stack
                // drops it.
                if (0 >= findPortion.stack_count)
                {
                    _portions[i].IsSelect = false;
                }
            }
            else
            {
                // An item the player does not own gets a placeholder ItemInfo with only the table
                // id set. The card then shows 0 and cannot stay selected.
                ItemInfo tempItemInfo = new ItemInfo();
                tempItemInfo.item_table_id = tableId;
                _portions[i].Info = tempItemInfo;
                _portions[i].Card.SetCount(0);
                _portions[i].IsSelect = false;
            }
        }

        // Resets the explanation to the empty text even when a selection survived the refresh.
        _selectExplain.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIPvpTeamItemEmpty");
    }

    public void OnClickStart()
    {
        // check need key
        if (PvpTeamManager.Instance != null && HeroUIValidation.Instance != null)
        {
            // The match needs one payment; if the check fails, a box offering to buy is shown and
            // nothing else is checked.
            if (!HeroUIValidation.Instance.CheckPayment(HeroUIValidation.Type.kStartPvpTeam, 1))
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valuePvpTeamNeedKey"), gameObject, "BuyKey", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
                return;
            }

            // The team-member check runs only after the payment check has passed, so at most one
            // message box appears per click.
            if (!HeroUIValidation.Instance.CheckTeamMemeberPvp(HeroUIValidation.Type.kStartPvpTeam))
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroPvpTeam_CheckMember"));
                return;
            }
        }
    }

    /// <summary>
    /// 팀 관리 버튼 EVENT
    /// </summary>
    public void OnClickTeamManage()
    {
        // Opens the hero UI for team management and hides the main lobby.
        HeroUIManager.Instance.Show(HeroUIConst.ContentType.kPvpTeamTeam);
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
            // Opens the shop, marks the top bar so it can return to this state, and turns off the
            // whole hero UI object.
            ShopUI.Instance.Show(false);
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPvpTeamToShop);
            HeroUIManager.Instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Expects Setup to have built _portions. Several slots can be selected at once, but only one
    /// arrow and one explanation are shown.
    /// </summary>
    public void SelectPortionText(int tableId, int position)
    {
        if (0 < tableId && position < _portions.Length)
        {
            string title = string.Empty;
            string toolTip = string.Empty;

            // A click toggles the slot, so a second click on the same card unselects it.
            _portions[position].IsSelect = !_portions[position].IsSelect;

            // All arrows are cleared first, so at most one stays visible after this call.
            for (int i = 0; i < PORTION_MAX; i++)
            {
                _selectArrows[i].gameObject.SetActive(false);
            }

            if (_portions[position].IsSelect)
            {
                _selectArrows[position].gameObject.SetActive(true);
            }
            else  // unselect
            {
                // On unselect, the arrow and text move to the lowest selected slot left, or to
                // none. Example: slots 0 and 2 are selected; unselecting 2 moves the arrow to 0.
                position = -1;

                for (int i = 0; i < PORTION_MAX; i++)
                {
                    if (_portions[i].IsSelect)
                    {
                        position = i;
                        _selectArrows[i].gameObject.SetActive(true);
                        break;
                    }
                }
            }

            // Any slot index gets that item's name and tooltip; -1, meaning nothing is selected,
            // falls back to the empty text.
            switch (position)
            {
                case PORTION_ATTACK:
                case PORTION_DEFENSE:
                case PORTION_MOVE_SPEED:
                case PORTION_ATTACK_SPEED:
                    title = _portions[position].Info.tableData.Name;
                    toolTip = _portions[position].Info.tableData.ToolTip;
                    break;

                default:
                    title = InGameMessageTable.GetPropertyFromLanguage("HeroUIPvpTeamItemEmpty");
                    toolTip = string.Empty;
                    break;
            }
            
            _selectExplain.text = string.Format("{0}            {1}", title, toolTip);
        }
    }

    /// <summary>
    /// Portion info returns
    /// </summary>
    public int[] GetSelectPortion()
    {
        // Returns one entry per slot: the item uid if the slot is selected, otherwise 0. The
        // result is all zeros if Setup has not run.
        int[] items = new int[PORTION_MAX];

        if (_portions != null && _portions.Length == PORTION_MAX)
        {
            for (int i = 0; i < PORTION_MAX; i++)
            {
                if (_portions[i].Info != null)
                {
                    items[i] = _portions[i].IsSelect ? _portions[i].Info.uid : 0;
                }
                else
                {
                    items[i] = 0;
                    Logs.LogError("Null Reference Error!!!: portions " + i);
                }
            }
        }

        return items;
    }
    public string[] GetPortionIcons()
    {
        // A slot without item info, or an unbuilt _portions, leaves a null icon in that slot.
        string[] icons = new string[PORTION_MAX];

        if (_portions != null && _portions.Length == PORTION_MAX)
        {
            for (int i = 0; i < PORTION_MAX; i++)
            {
                if (_portions[i].Info != null)
                {
                    icons[i] = _portions[i].Info.tableData.IconID;
                }
                else
                {
                    Logs.LogError("Null Reference Error!!!: portions " + i);
                }
            }
        }

        return icons;
    }

    public string[] GetPotionToolTip()
    {
        // Same slot order as the icons; slots with no data stay null.
        string[] toolTips = new string[PORTION_MAX];

        if (_portions != null && _portions.Length == PORTION_MAX)
        {
            int toolTipCnt = toolTips.Length;
            for (int i = 0; i < toolTipCnt; i++)
            {
                if (_portions[i].Info != null)
                {
                    toolTips[i] = _portions[i].Info.tableData.ToolTip;
                }
                else
                {
                    Logs.LogError("Null Reference Error!!!: portions " + i);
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
        // Needs item data and a slot in 0 to PORTION_MAX - 1; anything else only logs.
        if (itemData != null && 0 <= position && position < PORTION_MAX)
        {
            // find camera
            if (_mainCamera == null)
                _mainCamera = Array.Find<Camera>(Camera.allCameras, (Camera cam) => { return cam.name == "UI Camera1"; });

            // The anchor's world position is turned into a screen point with the cached camera,
            // and the tooltip is drawn there.
            if (_mainCamera != null  && CommonUI.Instance != null &&
                position < _potionToolTipPositions.Length && _potionToolTipPositions[position] != null)
                CommonUI.Instance.ToolTip(itemData.Name, itemData.ToolTip, _mainCamera.name, _mainCamera.WorldToScreenPoint(_potionToolTipPositions[position].transform.position));
            else
                Logs.LogError("could not found main camera");
        }
        else
        {
            Logs.LogError("Error! table id = " + itemData.Name + " , position = " + position);
        }
    }
}
