/*
 * Shows the player's equipment as a scrolling 5-by-5 grid of reusable item cards, filled from an
 * EquipListCriteria filter. Show, ShowEnchant or ShowOption builds the 25 cards once and sets the
 * card type and filter flags. UpdateItemList then fetches the item UIDs, removes excluded ones and
 * binds a window of them to the cards. While the list is live, Update watches the scroll camera:
 * each time it passes a row, the camera moves back one row gap and a row of cards is recycled from
 * one end of the grid to the other, shifting the window by five items. Toggles and order buttons
 * change the criteria and rebuild the list; selection is held as UIDs so recycled cards can
 * re-mark themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EquipListUI : MonoBehaviour
{
    /// <summary>
    /// Columns per row; also the number of cards recycled per scroll step.
    /// </summary>
    private const int MAX_ITEM_SLOT_X = 5;
    /// <summary>
    /// Rows of cards; MAX_ITEM_SLOT_X * MAX_ITEM_SLOT_Y gives the 25 pooled cards. UpdateItemList
    /// also uses it as the five-item step when pulling the window back.
    /// </summary>
    private const int MAX_ITEM_SLOT_Y = 5;
    /// <summary>
    /// Item count above which vertical dragging is enabled; 15 items fill three full rows.
    /// </summary>
    private const int ITEM_SLOT_FIX_SIZE = 15;

    /// <summary>
    /// Filter and sort settings; created by the constructor through SetCreteria and changed by the
    /// toggles, order buttons and SetupHeroCardType.
    /// </summary>
    private EquipListCriteria _criteria;

    //장비 List
    public GameObject _slotItemRoot;
    /// <summary>
    /// Prefab instantiated 25 times under _slotItemRoot by CreateBasicItemCard.
    /// </summary>
    public GameObject _prefabItemCard;
    /// <summary>
    /// Position of the top-left card; every card position is computed from it.
    /// </summary>
    public GameObject _objItemSlotFirstPos;
    /// <summary>
    /// Only its x distance from the first slot is used, as the column gap.
    /// </summary>
    public GameObject _objItemSlotSecondPos;
    /// <summary>
    /// Only its y distance from the first slot is used, as the row gap.
    /// </summary>
    public GameObject _objItemSlotThirdPos;
    /// <summary>
    /// Pooled cards in display order: card i sits in column i % 5 and row i / 5. Update rotates
    /// this list instead of creating cards.
    /// </summary>
    private List<ManageItemCard> _slotItemList = new List<ManageItemCard>();
    /// <summary>
    /// Horizontal card spacing in local units, truncated to int; stays 0 if any anchor or the
    /// camera is missing.
    /// </summary>
    private int _itemCardGapX;
    /// <summary>
    /// Row spacing; also the distance the camera is shifted back each time a row is recycled.
    /// </summary>
    private int _itemCardGapY;
    /// <summary>
    /// Its y offset drives recycling in Update; its drag scale y is set to 1 or 0 to allow or block
    /// vertical dragging.
    /// </summary>
    public UIDraggableCamera _scrollItemCamera;
    /// <summary>
    /// Item UIDs after filtering, in the order the criteria returns them; the card window indexes
    /// into it.
    /// </summary>
    private List<int> _equipItemList;
    /// <summary>
    /// Cleared at the start of UpdateItemList and set only at its end, so Update never recycles
    /// against a half-built list.
    /// </summary>
    private bool _isUpdateItemList;
    /// <summary>
    /// Index in _equipItemList of the item on the first card. It moves in steps of five, even past
    /// the list end, so it stays on a row boundary.
    /// </summary>
    private int _curStartItemSlot;
    /// <summary>
    /// Index of the last item bound to a card, or _curStartItemSlot - 1 when none is; hidden cards
    /// at the end don't advance it.
    /// </summary>
    private int _curLastItemSlot;
    /// <summary>
    /// Five sort-category toggles; index k is matched in OnClickItemToggle and used as sort type
    /// value minus one in ToggleItemInven.
    /// </summary>
    public UIToggle[] _tglSortBtns;
    [SerializeField]
    public UILabel _lblItemCount;

    /// <summary>
    /// Shows the current order type, set from the message table.
    /// </summary>
    public UILabel _lblItemOrderGroup;
    /// <summary>
    /// Shows ▲ for descending and ▼ for ascending order.
    /// </summary>
    public UILabel _lblItemOrderDescend;

    /// <summary>
    /// UIDs to mark as selected whenever a card is bound; cleared by Hide.
    /// </summary>
    private List<int> _selectCardUIDs = new List<int>();
    /// <summary>
    /// Single selected UID used in enchant mode; 0 means none and is restored by Hide.
    /// </summary>
    private int _selectCardUID;

    public int SelectCardUID 
    { 
        get { return _selectCardUID; }
        set { _selectCardUID = value; }
    }

    /// <summary>
    /// Returns the list itself, so callers that add to it change what rebinding marks as selected.
    /// </summary>
    public List<int> SelectCardUIDs
    {
        get { return _selectCardUIDs; }
        set { _selectCardUIDs = value; }
    }

    /// <summary>
    /// Builds the criteria with its defaults when the component is constructed, so _criteria exists
    /// before any Show call.
    /// </summary>
    private EquipListUI()
    {
        SetCreteria();
    }

    /// <summary>
    /// Makes Show localize labels only on its first call.
    /// </summary>
    private bool _isFirstShow = true;

    // Use this for initialization
    void Start()
    {
        // Points the scroll camera's UIViewport at the camera named "UI Camera1"; the loop does
        // not stop at the first match, so the last camera with that name wins.
        if (_scrollItemCamera != null)
        {
            UIViewport uiView = _scrollItemCamera.GetComponent<UIViewport>();
            if (uiView != null)
            {
                for (int i = 0; i < Camera.allCamerasCount; i++)
                {
                    if (Camera.allCameras[i].name == "UI Camera1")
                    {
                        uiView.sourceCamera = Camera.allCameras[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the title and toggle labels from InGameMessageTable, skipping unassigned ones, and
    /// sets the order label to the grade text to match the kGrade default.
    /// </summary>
    private void Localization()
    {
        if (_txtTitle != null)
        {
            _txtTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipListUI_txtTitle");
        }

        if (_txtTglAll != null)
        {
            _txtTglAll.text = InGameMessageTable.GetPropertyFromLanguage("EquipListUI_txtTglAll");
        }

        if (_txtTglWeapon != null)
        {
            _txtTglWeapon.text = InGameMessageTable.GetPropertyFromLanguage("EquipListUI_txtTglWeapon");
        }

        if (_txtTglArmor != null)
        {
            _txtTglArmor.text = InGameMessageTable.GetPropertyFromLanguage("EquipListUI_txtTglArmor");
        }

        if (_txtTglAccessory != null)
        {
            _txtTglAccessory.text = InGameMessageTable.GetPropertyFromLanguage("EquipListUI_txtTglAccessory");
        }

        if (_txtTglEtc != null)
        {
            _txtTglEtc.text = InGameMessageTable.GetPropertyFromLanguage("EquipListUI_txtTglEtc");
        }
        _lblItemOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderGrade");
    }

    /// <summary>
    /// Recycles card rows while the list is live. Scrolling down past two row gaps moves the top
    /// row to the bottom; scrolling up to within one row gap moves the bottom row to the top.
    /// Either way the camera is shifted back one gap, so the 25 cards keep covering the visible
    /// area.
    /// </summary>
    void Update()
    {
        //아이템 스크롤 처리
        if (_isUpdateItemList == true)
        {
            // Rows reached by the bound window versus rows the whole list needs. Example: 30
            // items, start 0, last 24 gives 5 and 6, so one more row can be pulled in.
            int totalLine = (int)Math.Ceiling((double)(_curLastItemSlot + 1) / 5);
            int virtualLine = (int)Math.Ceiling((double)_equipItemList.Count / EquipListUI.MAX_ITEM_SLOT_X);
            if (totalLine < virtualLine)
            {
                // Recycle downward only once the camera has moved two row gaps below its origin.
                if (_scrollItemCamera.transform.localPosition.y <= -this._itemCardGapY * 2)
                {
                    _scrollItemCamera.transform.localPosition = new Vector3(0, _scrollItemCamera.transform.localPosition.y + _itemCardGapY, 0);

                    // Each of the five top cards goes to the end. It gets the next item if one
                    // remains; otherwise it is hidden, but the start index still advances.
                    for (int i = 0; i < MAX_ITEM_SLOT_X; i++)
                    {
                        ManageItemCard cardAtFirst = _slotItemList[0];
                        _slotItemList.RemoveAt(0);

                        //index를 넘김
                        _curStartItemSlot++;
                        if (_curLastItemSlot + 1 < _equipItemList.Count)
                        {
                            _curLastItemSlot++;
                            cardAtFirst.UpdateCard(_equipItemList[_curLastItemSlot]);
                            // A recycled card is re-marked if its new UID is the single selection
                            // or one of the multiple selections.
                            if (cardAtFirst.Uid == SelectCardUID)
                            {
                                cardAtFirst.SelectCard(true);
                            }

                            for (int j = 0; j < _selectCardUIDs.Count; j++)
                            {
                                if (cardAtFirst.Uid == _selectCardUIDs[j])
                                {
                                    cardAtFirst.SelectCard(true);
                                }
                            }
                            _slotItemList.Add(cardAtFirst);
                            cardAtFirst.Show();
                        }
                        else
                        {
                            _slotItemList.Add(cardAtFirst);
                            cardAtFirst.Hide();
                        }
                    }

                    // Rotation changed the list order, so every card is placed again from its
                    // index.
                    for (int i = 0; i < _slotItemList.Count; i++)
                    {
                        if (_slotItemList[i] != null)
                        {
                            _slotItemList[i].transform.localPosition = new Vector3(_objItemSlotFirstPos.transform.localPosition.x + (i % 5) * _itemCardGapX,
                                                                                                        _objItemSlotFirstPos.transform.localPosition.y - (i / 5) * _itemCardGapY,
                                                                                                        _objItemSlotFirstPos.transform.localPosition.z);
                        }
                    }

                    // Re-applied after each step: more than 15 items allows vertical drag,
                    // otherwise it is blocked.
                    if (_equipItemList.Count > EquipListUI.ITEM_SLOT_FIX_SIZE)
                    {
                        _scrollItemCamera.scale.y = 1;
                    }
                    else
                    {
                        _scrollItemCamera.scale.y = 0;
                    }
                }
            }

            // Rows of items above the first card; recycling upward happens only when at least one
            // exists.
            int hiddenLine = (int)Math.Ceiling((double)_curStartItemSlot / 5);

            if (hiddenLine > 0)
            {
                // Recycle upward once the camera is back within one row gap of its origin.
                if (_scrollItemCamera.transform.localPosition.y >= -this._itemCardGapY)
                {
                    _scrollItemCamera.transform.localPosition = new Vector3(0, _scrollItemCamera.transform.localPosition.y - _itemCardGapY, 0);

                    // Items in the partial last row, 0 when the last row is full.
                    int residue = _equipItemList.Count % 5;

                    for (int i = 0; i < MAX_ITEM_SLOT_X; i++)
                    {
                        // When the window already reaches the list's last row and that row is
                        // partial, only residue of the five moved cards held items, so the last
                        // index is decremented only residue times. Example: 27 items, start 5,
                        // last 26, residue 2: after the step start is 0 and last is 24.
                        if (totalLine == virtualLine && residue > 0)
                        {
                            if (i < residue)
                            {
                                ManageItemCard cardAtLast = _slotItemList[_slotItemList.Count - 1];
                                _slotItemList.RemoveAt(_slotItemList.Count - 1);

                                //index를 넘김
                                _curStartItemSlot--;
                                _curLastItemSlot--;
                                cardAtLast.UpdateCard(_equipItemList[_curStartItemSlot]);
                                if (cardAtLast.Uid == SelectCardUID)
                                {
                                    cardAtLast.SelectCard(true);
                                }

                                for (int j = 0; j < _selectCardUIDs.Count; j++)
                                {
                                    if (cardAtLast.Uid == _selectCardUIDs[j])
                                    {
                                        cardAtLast.SelectCard(true);
                                    }
                                }
                                _slotItemList.Insert(0, cardAtLast);
                                cardAtLast.Show();
                            }
                            else
                            {
                                // Counted as one of the end row's hidden cards, so only the start
                                // index moves back.
                                ManageItemCard cardAtLast = _slotItemList[_slotItemList.Count - 1];
                                _slotItemList.RemoveAt(_slotItemList.Count - 1);

                                //index를 넘김
                                _curStartItemSlot--;
                                cardAtLast.UpdateCard(_equipItemList[_curStartItemSlot]);
                                if (cardAtLast.Uid == SelectCardUID)
                                {
                                    cardAtLast.SelectCard(true);
                                }

                                for (int j = 0; j < _selectCardUIDs.Count; j++)
                                {
                                    if (cardAtLast.Uid == _selectCardUIDs[j])
                                    {
                                        cardAtLast.SelectCard(true);
                                    }
                                }
                                _slotItemList.Insert(0, cardAtLast);
                                cardAtLast.Show();
                            }
                        }
                        else
                        {
                            // Full row at the end: both indices move back one per card, and the
                            // card is bound to the item before the current start.
                            ManageItemCard cardAtLast = _slotItemList[_slotItemList.Count - 1];
                            _slotItemList.RemoveAt(_slotItemList.Count - 1);

                            //index를 넘김
                            _curStartItemSlot--;
                            _curLastItemSlot--;
                            cardAtLast.UpdateCard(_equipItemList[_curStartItemSlot]);
                            if (cardAtLast.Uid == SelectCardUID)
                            {
                                cardAtLast.SelectCard(true);
                            }

                            for (int j = 0; j < _selectCardUIDs.Count; j++)
                            {
                                if (cardAtLast.Uid == _selectCardUIDs[j])
                                {
                                    cardAtLast.SelectCard(true);
                                }
                            }
                            _slotItemList.Insert(0, cardAtLast);
                            cardAtLast.Show();
                        }
                    }

                    // Same re-layout from index as after a downward step.
                    for (int i = 0; i < _slotItemList.Count; i++)
                    {
                        if (_slotItemList[i] != null)
                        {
                            _slotItemList[i].transform.localPosition = new Vector3(_objItemSlotFirstPos.transform.localPosition.x + (i % 5) * _itemCardGapX,
                                                                                                        _objItemSlotFirstPos.transform.localPosition.y - (i / 5) * _itemCardGapY,
                                                                                                        _objItemSlotFirstPos.transform.localPosition.z);
                        }
                    }

                    if (_equipItemList.Count > EquipListUI.ITEM_SLOT_FIX_SIZE)
                    {
                        _scrollItemCamera.scale.y = 1;
                    }
                    else
                    {
                        _scrollItemCamera.scale.y = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Localizes on the first call and builds the card pool once. It clears the static click
    /// callback, so ShowEnchant and ShowOption must set theirs after calling it.
    /// </summary>
    public void Show()
    {
        if (_isFirstShow == true)
        {
            Localization();
            _isFirstShow = false;
        }

        if (_slotItemList.Count == 0)
        {
            CreateBasicItemCard();
        }

        ManageItemCard.AfterClickCardDel = null;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens the list in enchant mode; a null callback leaves the list untouched. Show runs first
    /// so the cards exist before SetupHeroCardType, which skips an empty pool. The coroutine then
    /// switches on the current sort toggle or rebuilds the list.
    /// </summary>
    public void ShowEnchant(ManageItemCard.AfterClickCard clickCardDel)
    {
        if (clickCardDel != null)
        {
            Show();
            ManageItemCard.AfterClickCardDel = clickCardDel;
            SetupHeroCardType(ManageItemCard.ItemCardType.kEnchantList);
            StopCoroutine(ToggleItemInven());
            StartCoroutine(ToggleItemInven());
        }
    }

    /// <summary>
    /// Same sequence as ShowEnchant, but for option mode, which applies the option filter flags.
    /// </summary>
    public void ShowOption(ManageItemCard.AfterClickCard clickCardDel)
    {
        if (clickCardDel != null)
        {
            Show();
            ManageItemCard.AfterClickCardDel = clickCardDel;
            SetupHeroCardType(ManageItemCard.ItemCardType.kOptionList);
            StopCoroutine(ToggleItemInven());
            StartCoroutine(ToggleItemInven());
        }
    }

    /// <summary>
    /// Deactivates the panel and drops both selection records, so the next open starts with nothing
    /// selected.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        _selectCardUID = 0;
        _selectCardUIDs.Clear();
       
    }

    /// <summary>
    /// Runs only when no criteria exists yet: all categories, grade order, descending, IsRemoveLock
    /// on.
    /// </summary>
    private void SetCreteria()
    {
        if (_criteria == null)
        {
            _criteria = new EquipListCriteria();
            _criteria.EquipListCardType = ManageItemCard.ItemCardType.kUnknown;
            _criteria.ItemSortType = ItemSortTypeEnum.kAll;
            _criteria.ItemOrderType = ItemOrderTypeEnum.kGrade;
            _criteria.IsItemDescend = true;
            _criteria.IsRemoveLock = true;
        }
    }

    /// <summary>
    /// Stores UIDs for UpdateItemList to drop from the fetched list; a null array is ignored and
    /// leaves any earlier array in place.
    /// </summary>
    public void SetRemoveUID(int[] removes)
    {
        if (removes != null && _criteria != null)
        {
            _criteria.RemoveUID = removes;
        }
    }

    /// <summary>
    /// Derives the card gaps from the anchor objects and instantiates 25 hidden cards row by row,
    /// named by their index and laid out from the first anchor.
    /// </summary>
    private void CreateBasicItemCard()
    {
        if (_objItemSlotFirstPos != null && _objItemSlotSecondPos != null && _objItemSlotThirdPos != null && _scrollItemCamera != null)
        {
            // Column gap from the first and second anchors, row gap from the first and third;
            // Math.Abs keeps both positive whatever order the anchors are placed in.
            _itemCardGapX = (int)Math.Abs(_objItemSlotFirstPos.transform.localPosition.x - _objItemSlotSecondPos.transform.localPosition.x);
            _itemCardGapY = (int)Math.Abs(_objItemSlotFirstPos.transform.localPosition.y - _objItemSlotThirdPos.transform.localPosition.y);
        }

        int slotIndex = 0;
        for (int i = 0; i < MAX_ITEM_SLOT_Y; i++)
        {
            for (int j = 0; j < MAX_ITEM_SLOT_X; j++)
            {
                GameObject goHero = NGUITools.AddChild(_slotItemRoot, _prefabItemCard);
                goHero.name = string.Format("{0}ManageItemCard", slotIndex++);
                ManageItemCard controlHero = goHero.GetComponent<ManageItemCard>();
                controlHero.SetScrollCamera(_scrollItemCamera);
                controlHero.transform.localPosition = new Vector3(_objItemSlotFirstPos.transform.localPosition.x + (_itemCardGapX * j),
                                                                                                _objItemSlotFirstPos.transform.localPosition.y - (_itemCardGapY * i),
                                                                                                _objItemSlotFirstPos.transform.localPosition.z);
                _slotItemList.Add(controlHero);
                controlHero.Hide();
            }
        }
    }

    /// <summary>
    /// Rebuilds the list. It fetches UIDs, removes excluded ones, pulls the window back if it would
    /// run past the end, binds items to cards, then sets the scroll limits and count label.
    /// </summary>
    private void UpdateItemList()
    {
        _isUpdateItemList = false;

        _equipItemList = _criteria.GetEquipItemList();

        //리턴에서 제외 시킴
        if (_criteria.RemoveUID != null && _criteria.RemoveUID.Length > 0)
        {
            for (int i = 0; i < _criteria.RemoveUID.Length; i++)
            {
                if (_criteria.RemoveUID[i] > 0)
                {
                    // List.Remove drops only the first match; zero or negative UIDs are skipped.
                    _equipItemList.Remove(_criteria.RemoveUID[i]);
                }
            }
        }

        // Window of 25 items starting at the current start index.
        int remainSlot = _curStartItemSlot;
        int remainLastSlot = remainSlot + EquipListUI.MAX_ITEM_SLOT_X * EquipListUI.MAX_ITEM_SLOT_Y;

        // If the window overruns the list, step back five items at a time until it fits or goes
        // below 0. Example: start 10 with 28 items gives 35 > 28; stepping to 5 gives 30 > 28, so
        // start becomes 5; stepping to 0 gives 25, which fits, so start stays 5. With 12 items the
        // steps reach -5 and start is clamped to 0.
        if (remainSlot >= EquipListUI.MAX_ITEM_SLOT_Y)
        {
            if (remainLastSlot > _equipItemList.Count)
            {
                do
                {
                    remainSlot -= EquipListUI.MAX_ITEM_SLOT_Y;
                    remainLastSlot = remainSlot + EquipListUI.MAX_ITEM_SLOT_X * EquipListUI.MAX_ITEM_SLOT_Y;
                    if (remainLastSlot == _equipItemList.Count)
                    {
                        if (remainSlot < 0)
                        {
                            remainSlot = 0;
                        }

                        _curStartItemSlot = remainSlot;
                    }
                    else if (remainLastSlot > _equipItemList.Count)
                    {
                        _curStartItemSlot = Math.Max(remainSlot, 0);
                    }
                }
                while (remainSlot >= 0 && remainLastSlot > _equipItemList.Count);
            }
        }

        // No item bound yet; each bound card advances this by one.
        _curLastItemSlot = _curStartItemSlot - 1;

        if (_equipItemList != null)
        {
            int slotCount = _slotItemList.Count;
            for (int i = 0; i < slotCount; i++)
            {
                // Cards past the list end are hidden; bound cards get their selection marks back
                // from the UID records.
                if (i < _equipItemList.Count && _curLastItemSlot + 1 < _equipItemList.Count)
                {
                    _curLastItemSlot++;
                    _slotItemList[i].UpdateCard(_equipItemList[_curLastItemSlot]);
                    _slotItemList[i].Show();
                    if (_slotItemList[i].Uid == SelectCardUID)
                    {
                        _slotItemList[i].SelectCard(true);
                    }

                    for (int j = 0; j < _selectCardUIDs.Count; j++)
                    {
                        if (_slotItemList[i].Uid == _selectCardUIDs[j])
                        {
                            _slotItemList[i].SelectCard(true);
                        }
                    }
                }
                else
                {
                    _slotItemList[i].Hide();
                }
            }
        }

        if (_equipItemList.Count > EquipListUI.ITEM_SLOT_FIX_SIZE)
        {
            _scrollItemCamera.scale.y = 1;

            // 16 to 20 items fill at most four rows, so a camera offset beyond one row gap is
            // snapped back to -_itemCardGapY. The SpringPosition is disabled first so it stops
            // animating the camera.
            if (Mathf.Abs(_equipItemList.Count) <= 20)
            {
                if (Mathf.Abs(_scrollItemCamera.transform.localPosition.y) > _itemCardGapY && _scrollItemCamera != null)
                {
                    SpringPosition spring = _scrollItemCamera.GetComponent<SpringPosition>();
                    if (spring != null)
                    {
                        spring.enabled = false;
                    }

                    _scrollItemCamera.transform.localPosition = new Vector3(0, -_itemCardGapY, 0);
                }
            }
        }
        else
        {
            // Lists that fit without scrolling block vertical drag and put the camera back at its
            // origin.
            _scrollItemCamera.scale.y = 0;

            if (Mathf.Abs(_scrollItemCamera.transform.localPosition.y) != 0 && _scrollItemCamera != null)
            {
                SpringPosition spring = _scrollItemCamera.GetComponent<SpringPosition>();
                if (spring != null)
                {
                    spring.enabled = false;
                }

                _scrollItemCamera.transform.localPosition = Vector3.zero;
            }
        }

        if (_lblItemCount != null)
        {
            // Shows the current and maximum equipment inventory counts from the account data as
            // "now/max".
            string countFormat = string.Format("{0}/{1}", UserInfo.Instance.UserInfoData.accountInfo.nowEquipInvenCount, UserInfo.Instance.UserInfoData.accountInfo.EquipInvenCount);
            _lblItemCount.text = countFormat;
        }

        // Only now may Update recycle rows against the new list.
        _isUpdateItemList = true;
    }

    /// <summary>
    /// Public entry point that rebuilds the list with the current criteria and window.
    /// </summary>
    public void RefreshItemList()
    {
        UpdateItemList();
    }

    /// <summary>
    /// Brings the toggles in line with the criteria's sort type, using the sort type value minus
    /// one as toggle index. It needs exactly five toggles and skips a value of 0. If that toggle is
    /// already on, the list is rebuilt here; otherwise it waits one fixed update and switches the
    /// toggle on, leaving the rebuild to the toggle's change handling.
    /// </summary>
    private IEnumerator ToggleItemInven()
    {
        if (_tglSortBtns != null)
        {
            if (_tglSortBtns != null && _tglSortBtns.Length == 5
                && _tglSortBtns.Length >= (int)_criteria.ItemSortType - 1 && (int)_criteria.ItemSortType != 0)
            {
                if (_tglSortBtns[(int)(_criteria.ItemSortType - 1)].value == false)
                {
                    yield return new WaitForFixedUpdate();
                    _tglSortBtns[(int)(_criteria.ItemSortType - 1)].value = true;
                }
                else
                {
                    UpdateItemList();
                }
            }
        }
    }

    /// <summary>
    /// Sort-category handler for the five toggles. It acts only for the toggle being switched on:
    /// it sets that sort type, resets the scroll so the window starts at the first item, then
    /// rebuilds.
    /// </summary>
    public void OnClickItemToggle(UIToggle toggle)
    {
        if (_tglSortBtns[0] == toggle)
        {
            if (toggle.value == true)
            {
                _criteria.ItemSortType = ItemSortTypeEnum.kAll;
                ResetScroll();
                UpdateItemList();
            }
        }
        else if (_tglSortBtns[1] == toggle)
        {
            if (toggle.value == true)
            {
                _criteria.ItemSortType = ItemSortTypeEnum.kWeapon;
                ResetScroll();
                UpdateItemList();
            }
        }
        else if (_tglSortBtns[2] == toggle)
        {
            if (toggle.value == true)
            {
                _criteria.ItemSortType = ItemSortTypeEnum.kArmor;
                ResetScroll();
                UpdateItemList();
            }
        }
        else if (_tglSortBtns[3] == toggle)
        {
            if (toggle.value == true)
            {
                _criteria.ItemSortType = ItemSortTypeEnum.kAccessory;
                ResetScroll();
                UpdateItemList();
            }
        }
        else if (_tglSortBtns[4] == toggle)
        {
            if (toggle.value == true)
            {
                _criteria.ItemSortType = ItemSortTypeEnum.kETC;
                ResetScroll();
                UpdateItemList();
            }
        }
    }

    /// <summary>
    /// Stops any SpringPosition motion and returns the camera to its origin and the window to the
    /// first item; nothing changes when no camera is assigned.
    /// </summary>
    private void ResetScroll()
    {
        if (this._scrollItemCamera != null)
        {
            SpringPosition spring = _scrollItemCamera.GetComponent<SpringPosition>();
            if (spring != null)
            {
                spring.enabled = false;
            }

            _curStartItemSlot = 0;
            _scrollItemCamera.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// In enchant mode only one card stays selected: the previously selected card, if shown, is
    /// unmarked and the new UID recorded. In other modes nothing changes.
    /// </summary>
    public void OnSelectCard(int uid)
    {
        if (_criteria.EquipListCardType == ManageItemCard.ItemCardType.kEnchantList)
        {
            if (SelectCardUID > 0)
            {
                int cardCount = _slotItemList.Count;
                for (int i = 0; i < cardCount; i++)
                {
                    if (_slotItemList[i].Uid == SelectCardUID)
                    {
                        _slotItemList[i].SelectCard(false);
                    }
                }
            }
            SelectCardUID = uid;
        }
    }

    /// <summary>
    /// Sets the mark on the shown card with this UID. UIDs of 0 or less are ignored, and the UID
    /// records are not changed.
    /// </summary>
    public void OnSelectCard(int uid, bool isSelect)
    {
        if (uid > 0)
        {
            int cardCount = _slotItemList.Count;
            for (int i = 0; i < cardCount; i++)
            {
                if (_slotItemList[i].Uid == uid)
                {
                    _slotItemList[i].SelectCard(isSelect);
                }
            }
        }
    }

    /// <summary>
    /// Applies a card type to the criteria and to every pooled card, and sets the matching filter
    /// flags. kUnknown or an empty pool leaves everything unchanged.
    /// </summary>
    private void SetupHeroCardType(ManageItemCard.ItemCardType cardType)
    {
        if (cardType != ManageItemCard.ItemCardType.kUnknown && _slotItemList.Count > 0)
        {
            _criteria.EquipListCardType = cardType;
            int size = _slotItemList.Count;
            for (int i = 0; i < size; i++)
            {
                if (_slotItemList[i] != null)
                {
                    _slotItemList[i]._itemCardType = cardType;
                }
            }

            if (cardType == ManageItemCard.ItemCardType.kEnchantList)
            {
                // Enchant mode: IsRemoveLock and IsRemoveHeroEquip on, IsRemoveNoneOption off, no
                // grade or enchant restriction.
                _criteria.IsRemoveLock = true;
                _criteria.IsRemoveHeroEquip = true;
                _criteria.IsRemoveNoneOption = false;
                _criteria.RestrictGrade = 0;
                _criteria.RestrictEnchant = 0;
            }
            else if (cardType == ManageItemCard.ItemCardType.kOptionList)
            {
                // Option mode reverses those three flags: IsRemoveLock and IsRemoveHeroEquip off,
                // IsRemoveNoneOption on.
                _criteria.IsRemoveLock = false;
                _criteria.IsRemoveHeroEquip = false;
                _criteria.IsRemoveNoneOption = true;
                _criteria.RestrictGrade = 0;
                _criteria.RestrictEnchant = 0;
            }
        }
    }

    /// <summary>
    /// Moves the order type to the next enum value, wrapping kTid back to kGrade. Only kGrade and
    /// kEnchant are stored, each with its label; any other next value leaves the order unchanged,
    /// but the list is rebuilt either way. With kUnknown the button does nothing.
    /// </summary>
    public void OnClickItemOrderGroup()
    {
        if (_criteria.ItemOrderType != ItemOrderTypeEnum.kUnknown)
        {
            ItemOrderTypeEnum type = _criteria.ItemOrderType + 1;
            if (type == ItemOrderTypeEnum.kTid)
            {
                type = ItemOrderTypeEnum.kGrade;
            }

            if (type == ItemOrderTypeEnum.kGrade)
            {
                _criteria.ItemOrderType = type;
                if (_lblItemOrderGroup != null)
                {
                    _lblItemOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderGrade");
                }
            }
            else if (type == ItemOrderTypeEnum.kEnchant)
            {
                _criteria.ItemOrderType = type;
                if (_lblItemOrderGroup != null)
                {
                    _lblItemOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderEnchant");
                }
            }
            UpdateItemList();
        }
    }

    /// <summary>
    /// Flips between ascending and descending order, updates the arrow label and rebuilds the list.
    /// </summary>
    public void OnClickItemOrderDescend()
    {
        if (_criteria.IsItemDescend == true)
        {
            _criteria.IsItemDescend = false;
            if (_lblItemOrderDescend != null)
            {
                _lblItemOrderDescend.text = "▼";
            }
        }
        else
        {
            _criteria.IsItemDescend = true;
            if (_lblItemOrderDescend != null)
            {
                _lblItemOrderDescend.text = "▲";
            }
        }
        UpdateItemList();
    }

    /// <summary>
    /// Labels filled once by Localization on the first Show; unassigned ones are skipped.
    /// </summary>
    public UILabel _txtTitle;
    public UILabel _txtTglAll;
    public UILabel _txtTglWeapon;
    public UILabel _txtTglArmor;
    public UILabel _txtTglAccessory;
    public UILabel _txtTglEtc;
}
