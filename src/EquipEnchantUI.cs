/*
 * Runs the equipment enchant screen. Setup picks a base item, clears any earlier selection and
 * opens the equipment list in enchant mode with OnClickCard as its click callback.
 * list_material_uids holds the chosen materials, up to five, in the order they were picked. After
 * each change SetUpMaterialCards redraws the material slots from that list, rebuilds the list
 * view's selection, shows a per-slot success rate and stores the total gold in _enchantPrice.
 * OnClickEnchant checks that price against the player's gold and sends the request, and
 * EnchantResultAni later plays the animation and opens the success popup. Setup must run first
 * because it creates _baseItemCard, which SetUpMaterialCards reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipEnchantUI : ManagementBase
{
    private const int LABEL_OPTION_NAME = 0;
    private const int LABEL_OPTION_VALUE = 1;
    private const int LABEL_OPTION_INCREASE = 2;
    private const int LABEL_OPTION_MAX = 3;
    private const int MAX_OPTION = 6;

    /// <summary>
    /// Selected material UIDs in pick order. Entry i is drawn in material slot i, and OnClickCard
    /// caps the count at five.
    /// </summary>
    private List<int> list_material_uids = new List<int>();
    /// <summary>
    /// Returns the field itself rather than a copy, so callers see and can change the live
    /// selection.
    /// </summary>
    public List<int> ListMaterialUids { get { return list_material_uids; } }

	/// <summary>
	/// Set by the first AwakeUI call; any later instance destroys its own GameObject.
	/// </summary>
	public static EquipEnchantUI Instance;

    public EquipListUI _equipListUI;
    public GameObject _equipItemPrefab;
    public GameObject _basePosition;
    public GameObject _materialPosition;

    private ManageItemCard _baseItemCard;
    /// <summary>
    /// Material slots, paired by index with _label_enchant_rate. That label array must be at least
    /// as long as this one, because both are indexed with the same i.
    /// </summary>
    public ManageItemCard[] _materialItemCards;

    //장비 옵션창 라벨..
    public UILabel[] _lblMainOptions;
    public UILabel[] _lblSubOption1s;
    public UILabel[] _lblSubOption2s;
    public UILabel[] _lblSubOption3s;
    public UILabel[] _lblSubOption4s;
    public UILabel[] _lblPrefixOptions;

    private UILabel[][] _lblAllOptions;

    public UILabel _lblDescription;

    public UILabel _txtEnchantRate;
    public UILabel _lblEnchantRate;
    public UILabel _txtMaterialRate;
    public UILabel _lblMaterialRate;
    public UILabel _txtEnchantPoint;
    public UILabel _lblEnchantPoint;
    public UILabel _lblNewOptionAlram;
    public UILabel _lblEnchantBtnSelect;
    public UILabel _txtEnchantBtnDeSelect;
    public UILabel _txtEnchantTitle;
    public UILabel _txtSubMenuTitle;

    public GameObject _obj_event;
    
    /// <summary>
    /// Total gold of the current selection. It is written only by SetEnchantPrice, and only when
    /// both button labels are assigned.
    /// </summary>
    private int _enchantPrice;

    public Animation _aniEnchant;

    public UILabel[] _label_enchant_rate;

    public UILabel _lblEnchantInfo_1;
    public UILabel _lblEnchantInfo_2;
    public UILabel _txt_EnchantGold;

    /// <summary>
    /// Makes Localization run only on the first Show.
    /// </summary>
    bool _isFirstShow = true;

	private EquipEnchantUI()
	{
		// Sets the inherited identity fields: manage type, layer and top-info state.
		_manageType = ManagementUI.ManageType.kEquipEnchantUI;
		_layerType = ManagementUI.LayerType.kNGUI;
		_topInfoData = TopInfoUI.TopInfoUIState.kEquipEnchantUI;
	}

    //--------------------------------------------------

	public override void AwakeUI()
	{
        // Unity's bool conversion is true when Instance is assigned and not destroyed.
        if (Instance)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }
	}

    void Localization()
    {
        //MessageText 대체
        //장비 강화
        if (_txtEnchantTitle != null)
        {
            // The optional labels are null-checked, but _lblEnchantInfo_1, _lblEnchantInfo_2 and
            // _txt_EnchantGold below are written unconditionally, so all three must be assigned.
            _txtEnchantTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtEnchantTitle");
        }
        //서브메뉴 강화
        if (_txtSubMenuTitle != null)
        {
            _txtSubMenuTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtSubMenuTitle");
        }
        //강화 확률
        if (_txtEnchantRate != null)
        {
            _txtEnchantRate.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtEnchantRate");
        }
        //재료 획득 확률
        if (_txtMaterialRate != null)
        {
            _txtMaterialRate.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtMaterialRate");
        }
        //강화 포인트
        if (_txtEnchantPoint != null)
        {
            _txtEnchantPoint.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtEnchantPoint");
        }
        //강화
        if (_txtEnchantBtnDeSelect != null)
        {
            _txtEnchantBtnDeSelect.text = InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_txtEnchantBtnDeSelect");
        }

        _lblEnchantInfo_1.text = InGameMessageTable.GetPropertyFromLanguage("Txt_EnchantInfo_1");
        _lblEnchantInfo_2.text = InGameMessageTable.GetPropertyFromLanguage("Txt_EnchantInfo_2");
        _txt_EnchantGold.text = InGameMessageTable.GetPropertyFromLanguage("Txt_EnchantGold");
    }

    public override void Show()
	{
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        // The event marker starts hidden on every Show. SetUpMaterialCards turns it back on when
        // an enchant event applies.
        gameObject.SetActive(true);

        _obj_event.SetActive(false);
    }

	public override void Hide()
	{
        // Also hides the equipment list shown alongside this screen.
        gameObject.SetActive(false);
        if (_equipListUI != null) {
            _equipListUI.Hide();
        }
    }

    public override void BeforeShop()
    {
        // Lets the popup hub record that it was visible, so AfterShop can bring it back.
        if (ManagementPopupUI.Instance && ManagementPopupUI.Instance.gameObject.activeSelf)
        {
            ManagementPopupUI.Instance.ShopToHide();
        }
    }

    public override void AfterShop()
    {
        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.ShopToShow();
        }

        if (_equipListUI != null)
        {
            // Reloads the equipment list on return from the shop.
            _equipListUI.RefreshItemList();
        }
    }

    public void Setup(int uid)
    {
        // Does nothing when uid is not positive or the inventory has no item with that UID.
        if(uid > 0)
        {
            EquipInfo info = EquipInven.Instance.GetEquipInfo(uid);
            if(info != null)
            {
                // The first call instantiates the base card from the prefab under _basePosition
                // and disables its collider so the base card cannot be clicked. Later calls reuse
                // the card and reset _basePosition to a fixed local position.
                if (_baseItemCard == null)
                {
                    if (_equipItemPrefab != null && _basePosition != null) {
                        GameObject itemObject = NGUITools.AddChild(_basePosition, _equipItemPrefab);
                        if (itemObject != null)
                        {
                            _baseItemCard = itemObject.GetComponent<ManageItemCard>();
                            if (_baseItemCard != null) {
                                _baseItemCard.UpdateCard(uid);
                                _baseItemCard.GetCollider.enabled = false;
                            }
                        }
                    }
                }
                else {
                    _baseItemCard.UpdateCard(uid);
                    _basePosition.transform.localPosition = new Vector3(-535, 100, 0);
                }

                if (_materialItemCards != null) {
                    for (int i = 0; i < _materialItemCards.Length; i++)
                    {
                        // Every slot is switched to material type, so a click on it reaches
                        // OnClickCard as kEnchantMaterial, which removes it.
                        _materialItemCards[i]._itemCardType = ManageItemCard.ItemCardType.kEnchantMaterial;
                        _materialItemCards[i].Hide();
                        _label_enchant_rate[i].gameObject.SetActive(false);
                    }
                }

                // Passes the base UID to the list as a one-element removal array.
                _equipListUI.SetRemoveUID(new int[]{uid});

                // The selection is cleared before the list opens, so a new base item never
                // inherits materials from the previous one.
                list_material_uids.Clear();

                if (_equipListUI != null){
                    _equipListUI.ShowEnchant(new ManageItemCard.AfterClickCard(OnClickCard));
                }

                int point = EquipItemEnchantPointTable.GetPointRate(info.enchant_point);
                //강화 포인트 & 확률
                if (info.enchant_point > 0)
                {
                    // For example, enchant_point 30 is shown as "30%", and zero or less is shown
                    // as "0".
                    _lblEnchantPoint.text = string.Format("{0}%", info.enchant_point);
                }
                else //강화부스트 재료 없을 시
                {
                    _lblEnchantPoint.text = "0";
                }

                // With the list just cleared, this hides every slot and sets the price to 0.
                SetUpMaterialCards();
            }
        }
    }

    private void UpdateDescription()
    {
    }

    private void SetEnchantPrice(int price)
    {
        // If either label is missing, neither the labels nor _enchantPrice are updated.
        if (_lblEnchantBtnSelect != null && _txtEnchantBtnDeSelect != null)
        {
            _enchantPrice = price;
            // Zero hides the price label. A positive price is shown with group separators, for
            // example 12500 as "12,500" under an en-US culture.
            if (price > 0)
            {
                _lblEnchantBtnSelect.gameObject.SetActive(true);
                _lblEnchantBtnSelect.text = price.ToString("N0");
            }
            else
            {
                _lblEnchantBtnSelect.gameObject.SetActive(false);
            }
        }
    }

    public void EnchantResultAni(S2C_Equip_Enchant packetData)
    {
        // The coroutine is started by name so that StopCoroutine with the same name can cancel a
        // run still in progress before a new one starts.
        StopCoroutine("PlayEnchantAni");
        StartCoroutine("PlayEnchantAni", packetData);
    }

    IEnumerator PlayEnchantAni(S2C_Equip_Enchant packetData)
    {
        // The list's scroll camera and the top info bar stay hidden until the result has been
        // handled.
        _equipListUI._scrollItemCamera.gameObject.SetActive(false);

        _aniEnchant.Play();
        TopInfoUI.Instance.Hide();
        // Polls every 0.1 s, first until the animation ends and then until EquipInven reports
        // IsUpdate.
        while(_aniEnchant.isPlaying)
			yield return new WaitForSeconds(0.1f);

        while(!EquipInven.Instance.IsUpdate)
            yield return new WaitForSeconds(0.1f);

        //결과창을 보여줌...
        if (packetData.result == 0)
        {
            // The success popup opens only when result is 0. The top bar and camera are restored
            // whatever the result.
            ManagementPopupUI.Instance.ShowEquipEnchantSuccess(packetData.equip.uid);
        }

        TopInfoUI.Instance.Show();
        _equipListUI._scrollItemCamera.gameObject.SetActive(true);
    }

    public override void TopInfoBack()
    {
        // While the enchant popup is open, Back closes that popup instead of leaving the screen.
        if (ManagementPopupUI.Instance && ManagementPopupUI.Instance._equipEnchantPopupUI != null 
			&& ManagementPopupUI.Instance._equipEnchantPopupUI.gameObject.activeSelf)
        {
            ManagementPopupUI.Instance._equipEnchantPopupUI.OnClickClose();
        }
        else
        {
            base.TopInfoBack();
        }
    }

    //--------------------------------------------------

    public void OnClickCard(int cardUid, ManageItemCard.ItemCardType cardType)
    {
        // Ignores non-positive UIDs and does nothing when there are no material slots. A list card
        // toggles its UID in the selection, adding it only while fewer than five are chosen. A
        // material slot card always removes its UID. For example, with [11, 12] selected, clicking
        // list card 12 leaves [11] and the second slot is hidden on redraw.
        if (cardUid > 0)
        {
            if (_materialItemCards != null)
            {
                if (cardType == ManageItemCard.ItemCardType.kEnchantList)
                {
                    if (list_material_uids.Contains(cardUid))
                    {
                        list_material_uids.Remove(cardUid);
                        _equipListUI.OnSelectCard(cardUid, false);
                    }
                    else
                    {
                        if (list_material_uids.Count < 5)
                        {
                            list_material_uids.Add(cardUid);
                            _equipListUI.OnSelectCard(cardUid, true);
                        }
                    }
                }

                if (cardType == ManageItemCard.ItemCardType.kEnchantMaterial)
                {
                    list_material_uids.Remove(cardUid);
                    _equipListUI.OnSelectCard(cardUid, false);
                }

                SetUpMaterialCards();
            }
        }
    }

    private void SetUpMaterialCards()
    {
        if (_materialItemCards != null)
        {
            int totalPrice = 0;
            int addedEnchant = 0;
            // SelectCardUIDs is rebuilt from list_material_uids below, so the list's highlights
            // follow the selection.
            _equipListUI.SelectCardUIDs.Clear();

            for (int i = 0; i < _materialItemCards.Length; i++)
            {
                if (list_material_uids.Count > i)
                {
                    _materialItemCards[i].Show();
                    _label_enchant_rate[i].gameObject.SetActive(true);
                    _materialItemCards[i].UpdateCard(list_material_uids[i]);
                    _equipListUI.SelectCardUIDs.Add(list_material_uids[i]);

                    // Relies on _baseItemCard having been created by Setup.
                    EquipInfo EnchantingItemT = EquipInven.Instance.GetEquipInfo(_baseItemCard.Uid);
                    EquipInfo MaterialItemT = EquipInven.Instance.GetEquipInfo(_materialItemCards[i].Uid);

                    // Each slot previews the enchant at the base level plus one for every earlier
                    // material, stopping one below the global max. With enchant 3 the slots use
                    // levels 3, 4 and 5. With enchant 8 and a max of 10, slot 0 uses 8, and slots
                    // 1 and 2 both use 9, because 9 < 9 fails.
                    EquipItemEnchantTableData EnchantItemTD = EquipItemEnchantTable.GetAfterEnchantValue(EnchantingItemT.tableData.Star,
                                                                                                        (EnchantingItemT.enchant + addedEnchant),
                                                                                                        MaterialItemT.tableData.Star);
                    if ((EnchantingItemT.enchant + addedEnchant) < Table<GlobalTableData>.GetProperty("ItemEnchantMaxLevel").Note - 1)
                    {
                        addedEnchant += 1;
                    }

                    if (EnchantItemTD != null)
                    {
                        int point = EquipItemEnchantPointTable.GetPointRate(EnchantingItemT.enchant_point);
                        //강화 확률
                        int rate = EnchantItemTD.Enchant_Rate / 100;
                        // The table rate is divided by 100 with integer division and capped at
                        // 100. For example, 4550 gives 45.
                        if (rate > 100)
                        {
                            rate = 100;
                        }

                        //[장비 강화 포인트(강화성공)] 강화
                        if (UserInfo.Instance.IsActiveEvent(EventID.kItemEnchantUp) && rate < 100)
                        {
                            // When the enchant event is active and the rate is below 100, the
                            // label adds the bonus for the base item's star grade and the event
                            // marker is shown. The marker ends in the state set by the last filled
                            // slot.
                            if (UserInfo.Instance._eventList.item_enchant_up_rate != null)
                            {
                                if (UserInfo.Instance._eventList.item_enchant_up_rate.ContainsKey(EnchantingItemT.tableData.Star))
                                {
                                    _label_enchant_rate[i].text = string.Format("{0}%\n(+{1}%)", rate, UserInfo.Instance._eventList.item_enchant_up_rate[EnchantingItemT.tableData.Star]);
                                }
                                else
                                {
                                    _label_enchant_rate[i].text = string.Format("{0}%\n(+{1}%)", rate, "not key");
                                }

                                _obj_event.SetActive(true);
                            }
                        }
                        else
                        {
                            _label_enchant_rate[i].text = string.Format("{0}%", rate);
                            _obj_event.SetActive(false);
                        }

                        //강화 가격
                        totalPrice += EnchantItemTD.Gold;
                    }
                }
                else
                {
                    // Unused slots lose their UID and are hidden together with their rate label.
                    _materialItemCards[i].ClearUID();
                    _materialItemCards[i].Hide();
                    _label_enchant_rate[i].gameObject.SetActive(false);
                }
            }

            // The total counts only slots whose table row was found.
            SetEnchantPrice(totalPrice);
        }
    }

    public void OnClickEnchant()
    {
        // When gold is short, the message box receives this GameObject and the method name
        // "BuyGold" instead of sending the request.
        if (_enchantPrice > UserInfo.Instance.UserInfoData.gold)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_kNoMonneyForEnchant"), gameObject, "BuyGold", null);
            return;
        }

        // Materials are sent in pick order, with the base UID and the previewed price.
        int[] matarials = new int[list_material_uids.Count];

        for (int i = 0; i < list_material_uids.Count; i++)
        {
            int uid = list_material_uids[i];
            matarials[i] = uid;
        }

        if (EquipInven.Instance)
			EquipInven.Instance.EnchantItem(null, _baseItemCard.Uid, matarials, _enchantPrice);
    }

    public void BuyGold()
    {
        // Sends the player to the gold purchase by way of the top bar's gold button handler.
        TopInfoUI.Instance.OnGoldButtonClick();
    }
}
