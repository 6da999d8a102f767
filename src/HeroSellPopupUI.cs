/*
 * Runs a hero-selling popup with two modes: a one-hero confirmation panel and a bulk panel. In the
 * bulk panel the player moves heroes from a horizontally scrolling inventory strip (bottom) into a
 * grid of chosen cards (center). Setup picks the mode; in bulk mode it registers OnClickCard as
 * the card click callback and starts DisplayUI, which fills both lists. The chosen hero UIDs live
 * in _heroSellList: the strip marks cards found in it, the grid displays it, and
 * UpdateHeroCountPrice totals its price against _sellLimit. Both lists reuse fixed pools of card
 * objects, which Update recycles as the scroll cameras move, but only after UpdateHeroList and
 * UpdateHeroSellList have both finished. A sale sends the UID array and the computed price, and
 * OnAfterHeroSellSeries turns the reply code into a report or an error message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroSellPopupUI : MonoBehaviour
{
    /// <summary>
    /// Root objects of the two panels; Setup turns on exactly one of them to match the requested
    /// mode.
    /// </summary>
    public GameObject oneSellObj;
    public GameObject allSellObj;

    public enum SellMode
    {
        OneSell = 0,
        AllSell,
    }
    /// <summary>
    /// Mode from the last Setup call; Setup's parameter has the same name, which is why it assigns
    /// through this.
    /// </summary>
    public SellMode _sellMode = SellMode.AllSell;

    /// <summary>
    /// False while UpdateHeroList rebuilds the bottom strip and true once it finishes; Update
    /// recycles cards only when this and _isUpdateHeroList are both true.
    /// </summary>
    private bool _isUpdateUI = false;
    #region HeroSellInfo
    [Header("OneSellInfo")]
    public UILabel _Txt_sellQuestion;
    public UISprite _spr_sellIcon;
    public UILabel _lbl_sellCount;
    public UILabel _Txt_oneSellOkBtn;
    public UILabel _Txt_oneSellCancelBtn;

    [Header("HeroSellInfo")]
    public UILabel _txtSellTitle;
    public UILabel _txtSellSetting;
    public UILabel _txtSellCount;
    public UILabel _txtBtnSell;
    public UILabel _txtSellExplain;
    public UILabel _lblSellCount;
    public UILabel _lblSellPrice;
    public UIButton _btnTeamMenu;
    /// <summary>
    /// Every method that uses these toggles first checks that there are exactly SELL_GRADE_MAX of
    /// them; toggle index i stands for hero grade i + 1.
    /// </summary>
    public UIToggle[] _tglSellGrades;

    //판매 제한 수량
    private const int SELL_GRADE_1 = 0;
    /// <summary>
    /// SELL_GRADE_1 to SELL_GRADE_3 are toggle indexes 0 to 2, which SellGradeFromList turns into
    /// table grades 1 to 3 by adding one. SELL_GRADE_MAX is both the exclusive upper bound and the
    /// expected toggle count.
    /// </summary>
    private const int SELL_GRADE_2 = 1;
    private const int SELL_GRADE_3 = 2;
    private const int SELL_GRADE_MAX = 3;
    /// <summary>
    /// Most heroes one sale may hold. Start reads it from the global table row
    /// "HeroSellcountLimit", or uses 30 when that row is missing; OnClickCard and SellGradeFromList
    /// stop adding at this count.
    /// </summary>
    private int _sellLimit = 0;
    /// <summary>
    /// Total sell-item count of the current selection. Setup takes it from the single hero's table
    /// in one-sell mode, and UpdateHeroCountPrice sums it in bulk mode. It is sent with the sell
    /// request and printed in the success report.
    /// </summary>
    private int _sellPrice = 0;
    /// <summary>
    /// Lets Show run Localization only on its first call for this component.
    /// </summary>
    private bool _isFirstShow = true;
    #endregion

    #region HeroList_Center
    /// <summary>
    /// The center grid is 7 columns by 5 rows of pooled cards, 35 in total, created once by
    /// CreateBasicHeroSellCard.
    /// </summary>
    private const int MAX_HERO_SLOT_X = 7;
    private const int MAX_HERO_SLOT_Y = 5;
    [Header("HeroList_Center")]
    public GameObject _slotHeroRoot;
    public GameObject _prefabHeroCard;
    public GameObject _objHeroSlotFirstPos;
    public GameObject _objHeroSlotSecondPos;
    public GameObject _objHeroSlotThirdPos;
    /// <summary>
    /// Spacing between center cards, measured from the first/second and first/third anchor objects.
    /// It places the cards and also serves as the scroll distance at which a row is recycled.
    /// </summary>
    private int _heroCardGapX = 0;
    private int _heroCardGapY = 0;
    public UIDraggableCamera _scrollHeroCamera;
    public UIViewport _scrollHeroViewport;
    private bool _isUpdateHeroList = false;
    /// <summary>
    /// Indexes into _heroSellList of the first and last entries shown by the pooled center cards.
    /// The start index moves a whole row (7) at a time, and last is start - 1 when nothing is
    /// shown.
    /// </summary>
    private int _curStartHeroSlot = 0;
    private int _curLastHeroSlot = 0;
    /// <summary>
    /// Scratch list for SellGradeFromList. It gathers UIDs first and changes _heroSellList
    /// afterwards, so the list being scanned is never edited mid-loop.
    /// </summary>
    private List<int> _heroSellListTemp = new List<int>();
    /// <summary>
    /// Center card pool in display order. Scrolling moves cards between the front and back of this
    /// list instead of creating new ones.
    /// </summary>
    private List<ManageHeroCard> _slotHeroSellList = new List<ManageHeroCard>();
    /// <summary>
    /// UIDs chosen for sale, in the order they were picked. Bulk-mode adds check Contains first, so
    /// no UID appears twice.
    /// </summary>
    private List<int> _heroSellList = new List<int>();
    /// <summary>
    /// Hero count above which the bottom scroll camera may drag horizontally (scale.x 1); at or
    /// below it, dragging is switched off with scale 0.
    /// </summary>
    private int _heroScrollFixSize = HERO_SELL_SLOT_FIX_SIZE;

    #endregion

    #region HeroList_Bottm
    /// <summary>
    /// The value 8 seeds _heroScrollFixSize and is also the selection size above which the center
    /// grid may drag vertically.
    /// </summary>
    private const int HERO_SELL_SLOT_FIX_SIZE = 8;
    /// <summary>
    /// Number of pooled cards in the bottom strip.
    /// </summary>
    private const int MAX_SLOT = 12;
    [Header("HeroList_Bottm")]
    public UIDraggableCamera _scrollCamera;
    public UIViewport _scrollViewport;
    /// <summary>
    /// Indexes into _heroList of the first and last heroes shown by the bottom cards.
    /// </summary>
    private int _curStartSlot = 0;
    private int _curLastSlot = 0;
    /// <summary>
    /// Filtered and ordered hero UIDs from _heroCriteria.GetList, with the player's leader removed;
    /// null until the first UpdateHeroList.
    /// </summary>
    private List<int> _heroList;

    /// <summary>
    /// Filter toggles: toggle i sets SortType i + 1, and DisplayUI switches on the last one when
    /// SortType is kUnknown.
    /// </summary>
    public UIToggle[] _tglHeroLists;
    /// <summary>
    /// Holds the filter and order settings and the per-type counts shown on the labels; built once
    /// by SetHeroCreteria.
    /// </summary>
    private HeroManageCriteria _heroCriteria;

    public UILabel _lblFormation;
    public UILabel _lblTypeAttack;
    public UILabel _lblTypeDefense;
    public UILabel _lblTypeSupport;
    public UILabel _lblTypeAllAround;
    public UILabel _lblTypeAll;
    public UILabel _lblHeroCount;

    public GameObject _slotRoot;
    public GameObject _slotPrefab;
    public GameObject _objSlotFirstPos;
    public GameObject _objSlotSecondPos;
    /// <summary>
    /// Horizontal distance between bottom cards, taken from the two slot anchors; it is also the
    /// scroll step that triggers recycling.
    /// </summary>
    private int _cardGap = 0;
    private List<ManageHeroCard> _slotList = new List<ManageHeroCard>();

    public UILabel _lblOrderGroup;
    public UILabel _lblOrderDescend;
    #endregion

    /// <summary>
    /// Builds _heroCriteria at construction, so it exists before Start, Show or any toggle handler
    /// runs.
    /// </summary>
    private HeroSellPopupUI()
    {
        SetHeroCreteria();
    }

    /// <summary>
    /// Only fills in defaults when no criteria object exists yet: grade order, descending, no type
    /// filter, with IsRemoveTeam and IsRemoveLock on. SortType kUnknown makes DisplayUI switch on
    /// the last filter toggle.
    /// </summary>
    private void SetHeroCreteria()
    {
        if (_heroCriteria == null)
        {
            _heroCriteria = new HeroManageCriteria();
            _heroCriteria.SortType = HeroSortTypeEnum.kUnknown;
            _heroCriteria.OrderType = HeroOrderTypeEnum.kGrade;
            _heroCriteria.IsDescend = true;
            _heroCriteria.DisplayType = HeroDisplayTypeEnum.kUnknown;
            _heroCriteria.IsRemoveTeam = true;
            _heroCriteria.IsRemoveLock = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Scans the enabled cameras for the one named "UI Camera2" and gives it to both viewports
        // as their source camera; if none matches, both get null.
        Camera sc = null;
        for (int i = 0; i < Camera.allCamerasCount; i++)
        {
            if (Camera.allCameras[i].name == "UI Camera2")
            {
                sc = Camera.allCameras[i];
                break;
            }
        }

        if (_scrollViewport != null)
        {
            _scrollViewport.sourceCamera = sc;
        }

        if (_scrollHeroViewport != null)
        {
            _scrollHeroViewport.sourceCamera = sc;
        }

        // The row's Note value becomes the limit. The fallback of 30 matches the "1/30" text the
        // label starts with.
        GlobalTableData sellLimitData = Table<GlobalTableData>.GetProperty("HeroSellcountLimit");
        if (sellLimitData != null)
        {
            _sellLimit = sellLimitData.Note;
        }
        else
        {
            _sellLimit = 30;
        }
    }

    public void Localization()
    {
        // Fills only the bulk-sell texts and the one-sell button texts, then sets the order label.
        Localization_HeroSellInfo();
    }

    // Update is called once per frame
    void Update()
    {
        // Card recycling stays idle until both lists have been built once, which happens only in
        // bulk mode.
        if (_isUpdateUI && _isUpdateHeroList)
        {
            Update_HeroListCenter();
            Update_HeroListBottom();
        }
    }

    // 출력
    public void Show()
    {
        // Localizes once, makes the popup visible, and clears the card click callback so cards do
        // nothing until bulk-mode Setup sets it again. It also disables HeroManageUI's inventory
        // list camera while the popup is open.
        if (_isFirstShow == true)
        {
            this.Localization();
            _isFirstShow = false;
        }

        if (gameObject.activeSelf == false)
            gameObject.SetActive(true);

        ManageHeroCard.AfterClickCardDel = null;

        if (HeroManageUI.Instance != null && HeroManageUI.Instance._camHeroInvenList != null)
        {
            HeroManageUI.Instance._camHeroInvenList.enabled = false;
        }
    }

    // 숨김
    public void Hide()
    {
        // Only deactivates the object; it neither clears the click callback nor re-enables the
        // camera that Show disabled.
        if (gameObject.activeSelf == true)
            gameObject.SetActive(false);
    }
    /// <summary>
    /// Result codes carried in the sell reply. OnAfterHeroSellSeries treats 0 (kUnknown) as
    /// success, shows nothing for 98, and reports any code not listed as a server error.
    /// </summary>
    public enum ClientErrorEnum
    {
        kUnknown = 0,
        kHeroNoUID = 1,
        kExistTeamMember = 2,
        kExistHeroLock = 3,
        kExistDispatchHero = 4,
        kExistImmuneHero = 5,
        kMismatchSellPrice = 6,

        kServerPass = 98,
        kServerError = 99,
    }
    /// <summary>
    /// Calls Show, then prepares the requested mode. One-sell mode puts selectHeroUID alone in
    /// _heroSellList and reads its icon and price directly. Bulk mode sets both list starts to 0,
    /// clears the selection, and restarts DisplayUI, which preselects selectHeroUID when it is
    /// positive.
    /// </summary>
    public void Setup(int selectHeroUID, SellMode _sellMode)
    {
        this._sellMode = _sellMode;

        Show();

        //원버튼 판매
        if (_sellMode == SellMode.OneSell)
        {
            oneSellObj.SetActive(true);
            allSellObj.SetActive(false);

            _heroSellList.Clear();
            _heroSellList.Add(selectHeroUID);

            HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(selectHeroUID);
            // tableData is read only when heroInfo exists; if the hero or its item row is missing,
            // the icon, price and label keep their previous values.
            ItemTableData itemTable = heroInfo != null ? Table<ItemTableData>.GetProperty(heroInfo.tableData.SellItem) : null;
            if (heroInfo != null && itemTable != null)
            {
                _spr_sellIcon.spriteName = itemTable.IconID;
                _sellPrice = heroInfo.tableData.SellItemCount;
                // "#,###" shows 12500 as "12,500" with the current culture's grouping, and shows a
                // price of 0 as empty text.
                _lbl_sellCount.text = _sellPrice.ToString("#,###");
            }
        }
        else
        {
            oneSellObj.SetActive(false);
            allSellObj.SetActive(true);

            ManageHeroCard.AfterClickCardDel = new ManageHeroCard.AfterClickCard(OnClickCard);
            _curStartSlot = 0;
            _curStartHeroSlot = 0;
            _heroSellList.Clear();
            StopCoroutine("DisplayUI");
            StartCoroutine(DisplayUI(selectHeroUID));
        }
    }


    //원버튼 판매
    public void OnClickHeroOneSellSeries()
    {
        // Sends the sale at once with the price set in Setup, without the enchant warning of the
        // bulk path; nothing is sent when the selection is empty or the inventory instance is
        // missing.
        if (HeroInven.Instance)
        {
            if (_heroSellList.Count > 0)
            {
                HeroInven.Instance.HeroSellSeries(new HeroInven.AfterRecvPacket(OnAfterHeroSellSeries),
                                               _heroSellList.ToArray(),
                                               _sellPrice);
            }
        }
    }

    /// <summary>
    /// Clears the grade toggles while the selection is still empty, waits a fixed-update step, adds
    /// the preselected hero, and has the bottom list built. It then builds the center grid and
    /// totals.
    /// </summary>
    IEnumerator DisplayUI(int selectHeroUID)
    {
        UpdateDescription();

        yield return new WaitForFixedUpdate();

        if (selectHeroUID > 0)
        {
            _heroSellList.Add(selectHeroUID);
        }

        // Switching a toggle on leaves the rebuild to that toggle's change handler. When the
        // wanted toggle is already on, no change would fire, so the else branch resets and
        // rebuilds the list directly.
        if (_heroCriteria.SortType == HeroSortTypeEnum.kUnknown)
        {
            _tglHeroLists[_tglHeroLists.Length - 1].value = true;
        }
        else
        {
            // SortType - 1 turns the sort type back into a toggle index, undoing the i + 1 in
            // OnClickToggleHeroList.
            if (!_tglHeroLists[(int)_heroCriteria.SortType - 1].value)
            {
                yield return new WaitForFixedUpdate();

                _tglHeroLists[(int)_heroCriteria.SortType - 1].value = true;
            }
            else
            {
                ResetHeroScroll();
                UpdateHeroList();
            }
        }

        UpdateHeroSellList();
        UpdateHeroCountPrice();
        yield break;
    }

    /// <summary>
    /// Rebuilds both lists from their first entries and recomputes the totals; SellGradeFromList
    /// calls it after adding or removing heroes in bulk.
    /// </summary>
    private void RefreshUI()
    {
        _curStartSlot = 0;
        ResetHeroScroll();
        UpdateHeroList();

        _curStartHeroSlot = 0;
        ResetHeroSellScroll();
        UpdateHeroSellList();
        UpdateHeroCountPrice();
    }

    #region Localization(txt) 

    // 타이틀 부분 Localization
    void Localization_HeroSellInfo()
    {
        if (_txtSellTitle != null)
        {
            _txtSellTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_txtSellTitle");
        }

        if (_txtSellSetting != null)
        {
            _txtSellSetting.text = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_txtSellSetting");
        }

        if (_txtSellCount != null)
        {
            _txtSellCount.text = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_txtSellCount");
        }

        if (_txtBtnSell != null)
        {
            _txtBtnSell.text = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_txtBtnSell");
        }

        if (_txtSellExplain != null)
        {
            _txtSellExplain.text = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_txtSellExplain");
        }

        if (_lblSellCount != null)
        {
            // Starting text only; UpdateHeroCountPrice replaces it with the real count and limit.
            _lblSellCount.text = "1/30";
        }

        if (_lblSellPrice != null)
        {
            _lblSellPrice.text = "0";
        }

        if (_btnTeamMenu != null)
        {
            // The team menu button is disabled whenever this popup is localized.
            _btnTeamMenu.isEnabled = false;
        }


        //원버튼.

        //판매 합니까?
        if (_Txt_sellQuestion != null)
            _Txt_sellQuestion.text = InGameMessageTable.GetPropertyFromLanguage("Txt_HeroOneSellQuestion");

        //판매
        if (_Txt_oneSellOkBtn != null)
            _Txt_oneSellOkBtn.text = InGameMessageTable.GetPropertyFromLanguage("Sell");

        //취소
        if (_Txt_oneSellCancelBtn != null)
            _Txt_oneSellCancelBtn.text = InGameMessageTable.GetPropertyFromLanguage("Cancel");


        // Called once here so the order label gets text. It also moves the order type one step and
        // rebuilds the bottom list, which creates the strip's card pool on the first Show.
        OnClickOrderGroup();
    }
    #endregion

    #region PopupEvent

    // 체크 선택으로 인한 subGroup 제 취소
    private void UpdateDescription()
    {
        // Turns every grade toggle off. DisplayUI calls it while _heroSellList is empty, so
        // OnClickToggleSellGrade, if it fires, has nothing to remove.
        if (_tglSellGrades != null && _tglSellGrades.Length == SELL_GRADE_MAX)
        {
            for (int i = 0; i < _tglSellGrades.Length; i++)
            {
                if (_tglSellGrades[i].value == true)
                {
                    _tglSellGrades[i].value = false;
                }
            }
        }
    }

    /// <summary>
    /// Writes "count/limit", for example "3/30", then sums SellItemCount over the chosen UIDs,
    /// skipping non-positive ones. Heroes worth 100, 250 and 250 give 600. When the inventory or
    /// its list is missing, _sellPrice keeps its previous value.
    /// </summary>
    private void UpdateHeroCountPrice()
    {
        if (_lblSellCount != null)
        {
            _lblSellCount.text = string.Format("{0}/{1}", _heroSellList.Count, _sellLimit);
        }

        if (HeroInven.Instance != null)
        {
            if (HeroInven.Instance.InfoLists != null)
            {
                _sellPrice = 0;
                for (int i = 0; i < _heroSellList.Count; i++)
                {
                    if (_heroSellList[i] > 0)
                        _sellPrice = _sellPrice + HeroInven.Instance.InfoLists[_heroSellList[i]].tableData.SellItemCount;
                }

                if (_lblSellPrice != null)
                {
                    // "N0" groups thousands and prints 0 as "0".
                    _lblSellPrice.text = _sellPrice.ToString("N0");
                }
            }
        }
    }

    /// <summary>
    /// Finds which grade toggle changed. Switching one on adds heroes of that grade; switching it
    /// off removes them, but only if something is selected.
    /// </summary>
    public void OnClickToggleSellGrade(UIToggle tgl)
    {
        if (tgl != null && _tglSellGrades != null && _tglSellGrades.Length == SELL_GRADE_MAX)
        {
            if (_tglSellGrades[SELL_GRADE_1] != null && _tglSellGrades[SELL_GRADE_1] == tgl)
            {
                if (tgl.value) SellGradeFromList(SELL_GRADE_1, true);
                else if (_heroSellList.Count > 0) SellGradeFromList(SELL_GRADE_1, false);
            }
            else if (_tglSellGrades[SELL_GRADE_2] != null && _tglSellGrades[SELL_GRADE_2] == tgl)
            {
                if (tgl.value) SellGradeFromList(SELL_GRADE_2, true);
                else if (_heroSellList.Count > 0) SellGradeFromList(SELL_GRADE_2, false);
            }
            else if (_tglSellGrades[SELL_GRADE_3] != null && _tglSellGrades[SELL_GRADE_3] == tgl)
            {
                if (tgl.value) SellGradeFromList(SELL_GRADE_3, true);
                else if (_heroSellList.Count > 0) SellGradeFromList(SELL_GRADE_3, false);
            }
        }
    }

    /// <summary>
    /// Changes the selection only when the inventory has heroes, the grade index is 0 to 2 and the
    /// bottom list is non-empty; grade++ then turns the index into a table grade. Adding walks
    /// _heroList, which is the current filtered and ordered strip, so heroes hidden by the filter
    /// are not picked. Removing drops every selected hero of that grade. Either path ends with
    /// RefreshUI.
    /// </summary>
    private void SellGradeFromList(int grade, bool isSell)
    {
        if (HeroInven.Instance != null
            && HeroInven.Instance.InfoLists != null
            && HeroInven.Instance.InfoLists.Count > 0
            && grade >= SELL_GRADE_1
            && grade < SELL_GRADE_MAX
            && _heroList.Count > 0)
        {
            grade++;
            _heroSellListTemp.Clear();

            if (isSell)
            {
                // A full selection returns at once, with no refresh.
                if (_heroSellList.Count >= _sellLimit)
                    return;

                // With a limit of 30 and 25 already chosen, at most the first 5 matching heroes in
                // strip order are gathered.
                int remainValue = _sellLimit - _heroSellList.Count;

                for (int i = 0; i < _heroList.Count; i++)
                {
                    if (remainValue > 0)
                    {
                        if (_heroList[i] > 0 && HeroInven.Instance.InfoLists[_heroList[i]].tableData.Grade == grade)
                        {
                            _heroSellListTemp.Add(_heroList[i]);
                            remainValue--;
                        }
                    }
                    else break;
                }

                // Gathered heroes that are already selected are skipped, which keeps _heroSellList
                // free of duplicates.
                if (_heroSellListTemp.Count > 0)
                {
                    for (int i = 0; i < _heroSellListTemp.Count; i++)
                    {
                        if (!_heroSellList.Contains(_heroSellListTemp[i]))
                            _heroSellList.Add(_heroSellListTemp[i]);
                    }
                }
            }
            else
            {
                // Removal first gathers the matches, then removes them in a second loop, so the
                // list is not edited while it is indexed.
                if (_heroSellList.Count > 0)
                {
                    for (int i = 0; i < _heroSellList.Count; i++)
                    {
                        if (_heroSellList[i] > 0 && HeroInven.Instance.InfoLists[_heroSellList[i]].tableData.Grade == grade)
                        {
                            _heroSellListTemp.Add(_heroSellList[i]);
                        }
                    }

                    if (_heroSellListTemp.Count > 0)
                    {
                        for (int i = 0; i < _heroSellListTemp.Count; i++)
                        {
                            _heroSellList.Remove(_heroSellListTemp[i]);
                        }
                    }
                }
                else return;
            }
            // RefreshUI resets both scroll windows to the top, because the selection may have
            // grown or shrunk by many entries.
            RefreshUI();
            _heroSellListTemp.Clear();
        }
    }

    /// <summary>
    /// Checks the selected heroes in order and stops at the first one with enchant above 0. In that
    /// case it shows a warning and hands the message box this object and the method name
    /// HeroSellSeries; no request is sent from here. If none is enchanted, it sells directly.
    /// </summary>
    public void OnClickHeroSellSeries()
    {
        if (HeroInven.Instance != null)
        {
            if (_heroSellList.Count > 0)
            {
                for (int i = 0; i < _heroSellList.Count; i++)
                {
                    HeroInfo tmpInfo = HeroInven.Instance.GetHeroInfo(_heroSellList[i]);
                    if (tmpInfo.enchant > 0)
                    {
                        MessageBoxUI.Instance.PushMessageBox(
                            InGameMessageTable.GetPropertyFromLanguage("HeroSell_WarningMessage"),
                            gameObject,
                            "HeroSellSeries",
                            null);
                        return;
                    }
                }

                HeroSellSeries();
            }
        }
    }

    /// <summary>
    /// Sends the current UIDs and _sellPrice. Both the bulk button and the message box reach it,
    /// and the reply comes back to OnAfterHeroSellSeries.
    /// </summary>
    private void HeroSellSeries()
    {
        HeroInven.Instance.HeroSellSeries(new HeroInven.AfterRecvPacket(OnAfterHeroSellSeries),
                                       _heroSellList.ToArray(),
                                       _sellPrice);
    }

    /// <summary>
    /// Result 0 reports the sold count and price through the localized format string, then closes
    /// the popup. Every other code goes to ClientError.
    /// </summary>
    private void OnAfterHeroSellSeries(object recvPacket)
    {
        if (recvPacket != null)
        {
            S2C_Hero_Sell_Series ret = (S2C_Hero_Sell_Series)recvPacket;

            if (ret != null)
            {
                switch (ret.result)
                {
                    case (int)ClientErrorEnum.kUnknown:
                        if (MessageBoxUI.Instance != null)
                        {
                            string msg = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_msgSellReport");
                            MessageBoxUI.Instance.PushMessageBox(string.Format(msg, _heroSellList.Count, _sellPrice));
                        }
                        OnClickClose();
                        break;
                    case (int)ClientErrorEnum.kHeroNoUID:
                        ClientError(ClientErrorEnum.kHeroNoUID);
                        break;
                    case (int)ClientErrorEnum.kExistTeamMember:
                        ClientError(ClientErrorEnum.kExistTeamMember);
                        break;
                    case (int)ClientErrorEnum.kExistHeroLock:
                        ClientError(ClientErrorEnum.kExistHeroLock);
                        break;
                    case (int)ClientErrorEnum.kExistDispatchHero:
                        ClientError(ClientErrorEnum.kExistDispatchHero);
                        break;
                    case (int)ClientErrorEnum.kExistImmuneHero:
                        ClientError(ClientErrorEnum.kExistImmuneHero);
                        break;
                    case (int)ClientErrorEnum.kMismatchSellPrice:
                        ClientError(ClientErrorEnum.kMismatchSellPrice);
                        break;
                    case (int)ClientErrorEnum.kServerPass:
                        ClientError(ClientErrorEnum.kServerPass);
                        break;

                    default:
                        ClientError(ClientErrorEnum.kServerError);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Maps a result code to a localized message key. kServerPass returns without showing anything.
    /// Codes not listed, such as kUnknown if passed here, format their number into the generic
    /// "ClientError" text.
    /// </summary>
    public void ClientError(ClientErrorEnum errorType)
    {
        string outStr = string.Empty;

        switch (errorType)
        {
            case ClientErrorEnum.kHeroNoUID:
                outStr = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_kHeroNoUID");
                break;
            case ClientErrorEnum.kExistTeamMember:
                outStr = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_kExistTeamMember");
                break;
            case ClientErrorEnum.kExistHeroLock:
                outStr = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_kExistHeroLock");
                break;
            case ClientErrorEnum.kExistDispatchHero:
                outStr = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_kExistDispatchHero");
                break;
            case ClientErrorEnum.kExistImmuneHero:
                outStr = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_kExistImmuneHero");
                break;
            case ClientErrorEnum.kMismatchSellPrice:
                outStr = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_kMismatchSellPrice");
                break;
            case ClientErrorEnum.kServerPass:
                return;
            case ClientErrorEnum.kServerError:
                outStr = InGameMessageTable.GetPropertyFromLanguage("ServerError");
                break;
            default:
                outStr = InGameMessageTable.GetPropertyFromLanguage("ClientError");
                outStr = string.Format(outStr, (int)errorType);
                break;

        }

        // The box gets this object and "OnClickClose", so closing the popup is tied to dismissing
        // the error.
        MessageBoxUI.Instance.PushMessageBox(outStr, gameObject, "OnClickClose");
    }
    #endregion

    #region UpdateCenterList
    /// <summary>
    /// Recycles one row of the center grid per call, in either direction. A row goes from top to
    /// bottom when the camera has dragged two row heights down, and back when it is within one row
    /// of the top. With 40 chosen, start 0 and last 34, curLastLine = ceil(35/7) = 5 is below
    /// heroListLine = ceil(40/7) = 6, so the grid may shift down.
    /// </summary>
    private void Update_HeroListCenter()
    {
        int curLastLine = (int)System.Math.Ceiling((double)(_curLastHeroSlot + 1f) / MAX_HERO_SLOT_X);
        int heroListLine = (int)System.Math.Ceiling((double)(_heroSellList.Count) / MAX_HERO_SLOT_X);

        if (curLastLine < heroListLine)
        {
            if (_scrollHeroCamera.transform.localPosition.y <= -_heroCardGapY * 2)
            {
                // Moving the camera back up one row balances moving the cards down one row, so the
                // view keeps its place on screen.
                _scrollHeroCamera.transform.localPosition = new Vector3(0, _scrollHeroCamera.transform.localPosition.y + _heroCardGapY, 0);

                // Each of the seven front cards moves to the back and start rises by one. A card
                // shows the next hero while entries remain, and hides otherwise. In the 40 example
                // start goes 0→7, last goes 34→39, and the final two cards are hidden.
                for (int i = 0; i < MAX_HERO_SLOT_X; i++)
                {
                    ManageHeroCard card = _slotHeroSellList[0];
                    _slotHeroSellList.RemoveAt(0);

                    _curStartHeroSlot++;

                    if ((_curLastHeroSlot + 1) < _heroSellList.Count)
                    {
                        _curLastHeroSlot ++;
                        card.UpdateCard(_heroSellList[_curLastHeroSlot]);
                        _slotHeroSellList.Add(card);
                        card.Show();
                    }
                    else
                    {
                        _slotHeroSellList.Add(card);
                        card.Hide();
                    }
                }

                // Re-lays the pool in grid order: pool index i goes to column i % 7 and row i / 7,
                // so i = 9 sits in column 2, row 1.
                for (int i = 0; i < _slotHeroSellList.Count; i++)
                {
                    if (_slotHeroSellList[i] != null)
                    {
                        _slotHeroSellList[i].transform.localPosition =
                            new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (i % MAX_HERO_SLOT_X) * _heroCardGapX,
                                        _objHeroSlotFirstPos.transform.localPosition.y - (i / MAX_HERO_SLOT_X) * _heroCardGapY,
                                        _objHeroSlotFirstPos.transform.localPosition.z);
                    }
                }

                if (_heroSellList.Count > HERO_SELL_SLOT_FIX_SIZE)
                {
                    _scrollHeroCamera.scale.y = 1;
                }
                else
                {
                    _scrollHeroCamera.scale.y = 0;
                    ResetHeroSellScroll();
                }
            }
        }

        // Scrolling back is possible once start has passed row 0, for example start 7 gives
        // curStarLine 1.
        int curStarLine = (int)System.Math.Ceiling((double)_curStartHeroSlot / MAX_HERO_SLOT_X);
        if (curStarLine > 0)
        {
            if (_scrollHeroCamera.transform.localPosition.y >= -_heroCardGapY)
            {
                _scrollHeroCamera.transform.localPosition = new Vector3(0, _scrollHeroCamera.transform.localPosition.y - _heroCardGapY, 0);

                // When the window ends on a partial last row, last drops only by the number of
                // real heroes in that row. In the 40 example remainLine = 5, so start goes 7→0 and
                // last 39→34.
                int remainLine = _heroSellList.Count % MAX_HERO_SLOT_X;

                for (int i = 0; i < MAX_HERO_SLOT_X; i++)
                {
                    if (curLastLine == heroListLine && remainLine > 0)
                    {
                        if (i < remainLine)
                        {
                            ManageHeroCard card = _slotHeroSellList[_slotHeroSellList.Count - 1];
                            _slotHeroSellList.RemoveAt(_slotHeroSellList.Count - 1);

                            _curStartHeroSlot--;
                            _curLastHeroSlot--;

                            card.UpdateCard(_heroSellList[_curStartHeroSlot]);
                            _slotHeroSellList.Insert(0, card);
                            card.Show();
                        }
                        else
                        {
                            ManageHeroCard card = _slotHeroSellList[_slotHeroSellList.Count - 1];
                            _slotHeroSellList.RemoveAt(_slotHeroSellList.Count - 1);

                            _curStartHeroSlot--;

                            card.UpdateCard(_heroSellList[_curStartHeroSlot]);
                            _slotHeroSellList.Insert(0, card);
                            card.Show();
                        }
                    }
                    else
                    {
                        ManageHeroCard card = _slotHeroSellList[_slotHeroSellList.Count - 1];
                        _slotHeroSellList.RemoveAt(_slotHeroSellList.Count - 1);

                        _curStartHeroSlot--;
                        _curLastHeroSlot--;

                        card.UpdateCard(_heroSellList[_curStartHeroSlot]);
                        _slotHeroSellList.Insert(0, card);
                        card.Show();
                    }
                }

                for (int i = 0; i < _slotHeroSellList.Count; i++)
                {
                    if (_slotHeroSellList[i] != null)
                    {
                        _slotHeroSellList[i].transform.localPosition =
                            new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (i % MAX_HERO_SLOT_X) * _heroCardGapX,
                                        _objHeroSlotFirstPos.transform.localPosition.y - (i / MAX_HERO_SLOT_X) * _heroCardGapY,
                                        _objHeroSlotFirstPos.transform.localPosition.z);
                    }
                }

                if (_heroSellList.Count > HERO_SELL_SLOT_FIX_SIZE)
                {
                    _scrollHeroCamera.scale.y = 1;
                }
                else
                {
                    _scrollHeroCamera.scale.y = 0;
                    ResetHeroSellScroll();
                }
            }
        }
    }
    #endregion

    #region ConstructCenterList
    /// <summary>
    /// Measures the card spacing only when all anchors and the camera exist. It then creates 35
    /// cards row by row, named "0ManageItemCard" onward, typed as sell material, tied to the center
    /// scroll camera and hidden. A spawned object without ManageHeroCard is left out of the pool.
    /// </summary>
    private void CreateBasicHeroSellCard()
    {
        if (_objHeroSlotFirstPos != null
            && _objHeroSlotSecondPos != null
            && _objHeroSlotThirdPos != null
            && _scrollHeroCamera != null)
        {
            _heroCardGapX = (int)System.Math.Abs(_objHeroSlotFirstPos.transform.localPosition.x - _objHeroSlotSecondPos.transform.localPosition.x);
            _heroCardGapY = (int)System.Math.Abs(_objHeroSlotFirstPos.transform.localPosition.y - _objHeroSlotThirdPos.transform.localPosition.y);
        }

        int i = 0;

        for (int y = 0; y < MAX_HERO_SLOT_Y; y++)
        {
            for (int x = 0; x < MAX_HERO_SLOT_X; x++)
            {
                GameObject slot = NGUITools.AddChild(_slotHeroRoot, _prefabHeroCard);
                slot.name = string.Format("{0}ManageItemCard", i++);

                ManageHeroCard card = slot.GetComponent<ManageHeroCard>();

                if (card != null)
                {
                    card._heroCardType = ManageHeroCard.HeroCardType.kHeroSellMaterial;
                    card.SetScrollCamera(_scrollHeroCamera);
                    card.transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + _heroCardGapX*x,
                                                                _objHeroSlotFirstPos.transform.localPosition.y - _heroCardGapY*y,
                                                                _objHeroSlotFirstPos.transform.localPosition.z);
                    _slotHeroSellList.Add(card);
                    card.Hide();
                }
            }
        }
    }
    #endregion

    #region UpdateHeroSellCard
    /// <summary>
    /// Pauses recycling, creates the pool on first use, and fills it from _curStartHeroSlot onward.
    /// With start 7 and 20 chosen, cards 0–12 show entries 7–19, last ends at 19, and the other 22
    /// cards are hidden. With 8 or fewer chosen, vertical drag is turned off and the camera goes
    /// back to the top.
    /// </summary>
    private void UpdateHeroSellList()
    {
        _isUpdateHeroList = false;

        if (_slotHeroSellList.Count == 0)
        {
            CreateBasicHeroSellCard();
        }

        _curLastHeroSlot = _curStartHeroSlot - 1;

        for (int i = 0; i < _slotHeroSellList.Count; i++)
        {
            if (i < _heroSellList.Count && (_curLastHeroSlot + 1) < _heroSellList.Count)
            {
                _curLastHeroSlot++;
                _slotHeroSellList[i].UpdateCard(_heroSellList[_curLastHeroSlot]);
                _slotHeroSellList[i].Show();
            }
            else
            {
                _slotHeroSellList[i].Hide();
            }
        }

        if (_heroSellList.Count > HERO_SELL_SLOT_FIX_SIZE)
        {
            _scrollHeroCamera.scale.y = 1;
        }
        else
        {
            _scrollHeroCamera.scale.y = 0;
            ResetHeroSellScroll();
        }

        _isUpdateHeroList = true;
    }
    #endregion

    #region EventHeroSellCenterList

    // 선택 팝업 창 닫음
    public void OnClickClose()
    {
        ManageHeroCard.AfterClickCardDel = null;

        for (int i = 0; i < _slotHeroSellList.Count; i++)
        {
            _slotHeroSellList[i].Hide();
        }

        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.HideAll();
        }

        if (ManagementUI.Instance && ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroManageUI)
        {
            if (HeroManageUI.Instance)
            {
                HeroManageUI.Instance.ResetHeroScroll();
                HeroManageUI.Instance.UpdateHeroList();
                HeroManageUI.Instance.UpdateHeroEquip();
                HeroManageUI.Instance.RefreshHeroDisplay();
            }
        }
    }

    // 스크롤 리셋
    private void ResetHeroSellScroll()
    {
        if (_scrollHeroCamera != null)
        {
            SpringPosition sp = _scrollHeroCamera.GetComponent<SpringPosition>();

            if (sp != null)
            {
                sp.enabled = false;
            }

            _scrollHeroCamera.transform.localPosition = Vector3.zero;
        }
    }
    #endregion

    #region UpdateBottomList

    // 정보 업데이트
    private void Update_HeroListBottom()
    {
        if (_curLastSlot < _heroList.Count - 1)
        {
            if (_scrollCamera.transform.localPosition.x >= _cardGap * 2)
            {
                _scrollCamera.transform.localPosition = new Vector3(_scrollCamera.transform.localPosition.x - _cardGap, 0, 0);

                ManageHeroCard card = _slotList[0];
                _slotList.RemoveAt(0);

                _curStartSlot++;
                _curLastSlot++;

                card.UpdateCard(_heroList[_curLastSlot]);
                // Recycled cards take their selection mark from _heroSellList, so chosen heroes
                // stay marked while scrolling.
                card.SelectCard(IsSelectCard(_heroList[_curLastSlot]));
                _slotList.Add(card);

                for (int i = 0; i < _slotList.Count; i++)
                {
                    _slotList[i].transform.localPosition = new Vector3(_objSlotFirstPos.transform.localPosition.x + _cardGap * i,
                                                                   _objSlotFirstPos.transform.localPosition.y,
                                                                   _objSlotFirstPos.transform.localPosition.z);
                }

                if (_heroList.Count > _heroScrollFixSize)
                {
                    _scrollCamera.scale.x = 1;
                }
                else
                {
                    _scrollCamera.scale.x = 0;
                }
            }
        }

        if (_curStartSlot > 0)
        {
            if (_scrollCamera.transform.localPosition.x <= _cardGap)
            {
                _scrollCamera.transform.localPosition = new Vector3(_scrollCamera.transform.localPosition.x + _cardGap, 0, 0);

                ManageHeroCard card = _slotList[_slotList.Count - 1];
                _slotList.RemoveAt(_slotList.Count - 1);

                _curStartSlot--;
                _curLastSlot--;

                card.UpdateCard(_heroList[_curStartSlot]);
                card.SelectCard(IsSelectCard(_heroList[_curStartSlot]));
                _slotList.Insert(0, card);

                for (int i = 0; i < _slotList.Count; i++)
                {
                    _slotList[i].transform.localPosition = new Vector3(_objSlotFirstPos.transform.localPosition.x + _cardGap * i,
                                                                   _objSlotFirstPos.transform.localPosition.y,
                                                                   _objSlotFirstPos.transform.localPosition.z);
                }

                if (_heroList.Count > _heroScrollFixSize)
                {
                    _scrollCamera.scale.x = 1;
                }
                else
                {
                    _scrollCamera.scale.x = 0;
                }
            }
        }
    }
    #endregion

    #region ConstructBottomList

    // 초기 카드 생성
    private void CreateBasicHeroCard()
    {
        if (_objSlotFirstPos != null && _objSlotSecondPos != null)
        {
            _cardGap = (int)System.Math.Abs(_objSlotFirstPos.transform.localPosition.x - _objSlotSecondPos.transform.localPosition.x);
        }

        for (int i = 0; i < MAX_SLOT; i++)
        {
            GameObject slot = NGUITools.AddChild(_slotRoot, _slotPrefab);
            slot.name = string.Format("{0}ManageHeroCard", i);

            ManageHeroCard card = slot.GetComponent<ManageHeroCard>();

            card.SetScrollCamera(_scrollCamera);
            card.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            card.transform.localPosition = new Vector3(
                _objSlotFirstPos.transform.localPosition.x + _cardGap * i,
                _objSlotFirstPos.transform.localPosition.y,
                _objSlotFirstPos.transform.localPosition.z);

            card._heroCardType = ManageHeroCard.HeroCardType.kHeroSellList;
            _slotList.Add(card);
            card.Hide();
        }
    }

    // 리스트 갱신
    public void UpdateHeroList()
    {
        _isUpdateUI = false;

        if (_slotList.Count == 0)
        {
            CreateBasicHeroCard();
        }

        _heroList = _heroCriteria.GetList();
        _curLastSlot = _curStartSlot - 1;

        if (_heroList != null)
        {
            // The player's leader is never offered for sale; Remove drops its first occurrence.
            if (_heroList.Exists(val => val.Equals(UserInfo.Instance.UserInfoData.leader_uid)))
            {
                _heroList.Remove(UserInfo.Instance.UserInfoData.leader_uid);
            }

            for (int i = 0; i < _slotList.Count; i++)
            {
                if (i < _heroList.Count && (_curLastSlot + 1) < _heroList.Count)
                {
                    _curLastSlot++;
                    _slotList[i].UpdateCard(_heroList[_curLastSlot]);
                    _slotList[i].SelectCard(IsSelectCard(_heroList[_curLastSlot]));
                    _slotList[i].Show();
                }
                else
                {
                    _slotList[i].Hide();
                }
            }
        }

        if (_lblFormation != null)
        {
            string Formation = HeroManageUI.Instance._lblFormation.text;
        }

        string tempText = string.Empty;
        if (_lblTypeAttack != null)
        {
            tempText = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_lblTypeAttack");
            _lblTypeAttack.text = string.Format("{0}[{1}]", tempText, _heroCriteria.GetHeroTypeCounts[0]);
        }

        if (_lblTypeDefense != null)
        {
            tempText = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_lblTypeDefense");
            _lblTypeDefense.text = string.Format("{0}[{1}]", tempText, _heroCriteria.GetHeroTypeCounts[1]);
        }

        if (_lblTypeSupport != null)
        {
            tempText = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_lblTypeSupport");
            _lblTypeSupport.text = string.Format("{0}[{1}]", tempText, _heroCriteria.GetHeroTypeCounts[2]);
        }

        if (_lblTypeAllAround != null)
        {
            tempText = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_lblTypeAllAround");
            _lblTypeAllAround.text = string.Format("{0}[{1}]", tempText, _heroCriteria.GetHeroTypeCounts[3]);
        }

        if (_lblTypeAll != null)
        {
            tempText = InGameMessageTable.GetPropertyFromLanguage("HeroSellPopupUI_lblTypeAll");
            _lblTypeAll.text = string.Format("{0}[{1}]", tempText, _heroCriteria.GetHeroTypeCounts[4]);
        }

        if (_lblHeroCount != null)
        {
            _lblHeroCount.text = string.Format("{0}/{1}", _heroCriteria.GetHeroTypeCounts[4], UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount);
        }

        // Horizontal drag is allowed only when more than _heroScrollFixSize heroes are listed.
        if (_heroList.Count > _heroScrollFixSize)
        {
            _scrollCamera.scale.x = 1;
        }
        else
        {
            _scrollCamera.scale.x = 0;
        }

        _isUpdateUI = true;
    }

    // 스크롤 리셋
    private void ResetHeroScroll()
    {
        if (_scrollCamera != null)
        {
            SpringPosition sp = _scrollCamera.GetComponent<SpringPosition>();

            if (sp != null)
            {
                sp.enabled = false;
            }

            _curStartSlot = 0;
            _scrollCamera.transform.localPosition = Vector3.zero;
        }
    }
    #endregion

    #region EventBottomList

    // 필터 변경
    public void OnClickToggleHeroList(UIToggle toggle)
    {
        for (int i = 0; i < _tglHeroLists.Length; i++)
        {
            if (_tglHeroLists[i] == toggle && toggle.value)
            {
                _heroCriteria.SortType = (HeroSortTypeEnum)(i + 1);

                ResetHeroScroll();
                UpdateHeroList();
            }
        }
    }
    #endregion

    /// <summary>
    /// The cards' click callback. A strip card toggles its hero in or out of the selection, and
    /// adding is ignored once the limit is reached. A center card can only remove. Any change
    /// rebuilds the strip marks, the grid and the totals.
    /// </summary>
    public void OnClickCard(int uid, ManageHeroCard.HeroCardType cardType)
    {
        if (uid > 0)
        {
            if (cardType == ManageHeroCard.HeroCardType.kHeroSellList)
            {
                if (!_heroSellList.Contains(uid))
                {
                    if (_heroSellList.Count < _sellLimit)
                        _heroSellList.Add(uid);
                    else return;
                }
                else
                {
                    // When the last shown entry opens a new row (last % 7 == 0), removing one hero
                    // empties that row, so the window steps back a row. With 36 chosen, start 7
                    // and last 35, start returns to 0.
                    if (_curStartHeroSlot > 0
                        && ((_curLastHeroSlot % MAX_HERO_SLOT_X) == 0))
                    {
                        _curStartHeroSlot -= MAX_HERO_SLOT_X;
                    }

                    _heroSellList.Remove(uid);
                }

                UpdateHeroList();
                UpdateHeroSellList();
                UpdateHeroCountPrice();

            }
            else if (cardType == ManageHeroCard.HeroCardType.kHeroSellMaterial)
            {
                if (_heroSellList.Contains(uid))
                {
                    if (_curStartHeroSlot > 0
                        && ((_curLastHeroSlot % MAX_HERO_SLOT_X) == 0))
                    {
                        _curStartHeroSlot -= MAX_HERO_SLOT_X;
                    }

                    _heroSellList.Remove(uid);
                }

                UpdateHeroList();
                UpdateHeroSellList();
                UpdateHeroCountPrice();
            }
        }
    }


    #region FilterSort
    /// <summary>
    /// Moves the order type one step, with kTid wrapping to kGrade. It updates the type and label
    /// only when the next value is kGrade or kLevel, then rebuilds the strip. Nothing happens while
    /// the order type is kUnknown.
    /// </summary>
    public void OnClickOrderGroup()
    {
        if (_heroCriteria.OrderType != HeroOrderTypeEnum.kUnknown)
        {
            HeroOrderTypeEnum nextOrder = _heroCriteria.OrderType + 1;
            if (nextOrder == HeroOrderTypeEnum.kTid)
            {
                nextOrder = HeroOrderTypeEnum.kGrade;
            }

            if (nextOrder == HeroOrderTypeEnum.kGrade)
            {
                _heroCriteria.OrderType = nextOrder;

                if (_lblOrderGroup != null)
                {
                    _lblOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderGrade");
                }
            }
            else if (nextOrder == HeroOrderTypeEnum.kLevel)
            {
                _heroCriteria.OrderType = nextOrder;

                if (_lblOrderGroup != null)
                {
                    _lblOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderLevel");
                }
            }

            UpdateHeroList();
        }
    }

    /// <summary>
    /// Flips the order direction: "▼" is shown after switching to ascending and "▲" after switching
    /// to descending, then the strip is rebuilt.
    /// </summary>
    public void OnClickOrderDescend()
    {
        if (_heroCriteria.IsDescend)
        {
            _heroCriteria.IsDescend = false;

            if (_lblOrderDescend != null)
            {
                _lblOrderDescend.text = "▼";
            }
        }
        else
        {
            _heroCriteria.IsDescend = true;

            if (_lblOrderDescend != null)
            {
                _lblOrderDescend.text = "▲";
            }
        }

        UpdateHeroList();
    }
    #endregion

    /// <summary>
    /// A card counts as selected when its UID is in _heroSellList; this is a linear search of at
    /// most _sellLimit entries.
    /// </summary>
    private bool IsSelectCard(int uid)
    {
        return _heroSellList.Contains(uid);
    }

}
