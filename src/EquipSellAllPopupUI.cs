/*
 * Builds a sell-all selection for equipment. The player ticks type, rarity and star boxes; each
 * toggle click records its state and recounts which unlocked, unequipped inventory items match,
 * and the popup shows their total sell gold and count. Show localizes the labels once, then starts
 * a coroutine that unticks every box while suppressing the recount and blanks the totals. Matched
 * items are held in _criList between the recount and the sell button. OnClickSellAll either sells
 * them at once or, when any has four to six stars, first asks for confirmation through a message
 * box that is given SellAll by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CustomExtensions;

public class EquipSellAllPopupUI : MonoBehaviour
{
    /// <summary>
    /// Toggles indexed by CheckBoxType; OnToggleClick acts only when this array has exactly
    /// kMax.ToIndex() entries. No branch reads or writes the kNone slot.
    /// </summary>
    public UIToggle [] _tglCheckBoxs;

    public UILabel _txtMainTitle;
    public UILabel _txtTitleType;
    public UILabel _txtWeapon;
    public UILabel _txtArmor;
    public UILabel _txtAccessory;
    public UILabel _txtTitleRare;
    public UILabel _txtNormal;
    public UILabel _txtMagic;
    public UILabel _txtRare;
    public UILabel _txtHero;
    public UILabel _txtLegend;
    public UILabel _txtTitleGrade;
    public UILabel _txtOneStar;
    public UILabel _txtTwoStar;
    public UILabel _txtThreeStar;
    public UILabel _txtFourStar;
    public UILabel _txtFiveStar;
    public UILabel _txtSixStar;
    public UILabel _txtExplain;
    public UILabel _txtSellAmount;

    public UILabel _btnClose;
    public UILabel _btnSellAll;

    public UILabel _lblSellAmount;
    public UILabel _lblSellCount;

    /// <summary>
    /// Each value names one check box and its slot in _tglCheckBoxs and _checkBoxValues, while kMax
    /// only sizes the arrays. Weapon to Accessory are the type boxes, Normal to Legend the rarity
    /// boxes, and OneStar to SixStar the star boxes.
    /// </summary>
    public enum CheckBoxType
    {
        kNone           = 0,
        kWeapon         = 1,
        kArmor          = 2,
        kAccessory      = 3,
        kNormal         = 4,
        kMagic          = 5,
        kRare           = 6,
        kHero           = 7,
        kLegend         = 8,
        kOneStar        = 9,
        kTwoStar        = 10,
        kThreeStar      = 11,
        kFourStar       = 12,
        kFiveStar       = 13,
        kSixStar        = 14,
        kMax            = 15,
    }

    /// <summary>
    /// Set by ClearCheckBoxs while it unticks the toggles, so toggle callbacks in that window store
    /// the new state but skip UpdateSellAmount.
    /// </summary>
    private bool IsWaitCalculate = false;

    /// <summary>
    /// Makes Show run Localization only on its first call.
    /// </summary>
    private bool _isFirstShow   = true;

    /// <summary>
    /// Ticked state per box, kept in step with the toggles by OnToggleClick; UpdateSellAmount reads
    /// only this array, never the toggles themselves.
    /// </summary>
    private bool[] _checkBoxValues = new bool[CheckBoxType.kMax.ToIndex()];

    /// <summary>
    /// Items matched by the latest UpdateSellAmount. OnClickSellAll and SellAll act on this list,
    /// so it has to be recounted whenever the boxes change.
    /// </summary>
    private List<SellAllCriteria> _criList = new List<SellAllCriteria>();
    /// <summary>
    /// Snapshot of one matching item: its inventory key, star count (stored as grade), type, rarity
    /// and sell gold.
    /// </summary>
    private class SellAllCriteria
    {
        public int uid;
        public int grade;
        public ItemTypeEnum item_type;
        public EquipEnum.Rarity equip_rare;
        public int price;
        /// <summary>
        /// Static, so one total is shared by every popup instance; UpdateSellAmount resets and
        /// re-sums it, and SellAll passes it to the inventory.
        /// </summary>
        public static int allPrice;
    }

    /// <summary>
    /// Fills each label from the message table and skips any label that is not assigned. The six
    /// star labels share one format string, filled with the numbers 1 to 6.
    /// </summary>
    private void Localization()
    {
        if (_txtMainTitle != null)
        {
            _txtMainTitle.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtTitleType" );
        }
        if (_txtTitleType != null)
        {
            _txtTitleType.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtTitleType" );
        }
        if (_txtWeapon != null)
        {
            _txtWeapon.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtWeapon" );
        }
        if (_txtArmor != null)
        {
            _txtArmor.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtArmor" );
        }
        if (_txtAccessory != null)
        {
            _txtAccessory.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtAccessory" );
        }
        if (_txtTitleRare != null)
        {
            _txtTitleRare.text = InGameMessageTable.GetPropertyFromLanguage( "SellAllPopUp_SubTitleRare" );
        }
        if (_txtNormal != null)
        {
            _txtNormal.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtNormal" );
        }
        if (_txtMagic != null)
        {
            _txtMagic.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtMagic" );
        }
        if (_txtRare != null)
        {
            _txtRare.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtRare" );
        }
        if (_txtHero != null)
        {
            _txtHero.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtHero" );
        }
        if (_txtLegend != null)
        {
            _txtLegend.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtLegend" );
        }
        if (_txtExplain != null)
        {
            _txtExplain.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtExplain" );
        }
        if (_txtSellAmount != null)
        {
            _txtSellAmount.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtSellAmount" );
        }
        if (_btnClose != null)
        {
            _btnClose.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_btnClose" );
        }
        if (_btnSellAll != null)
        {
            _btnSellAll.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_btnSellAll" );
        }

        if (_txtTitleGrade != null)
        {
            _txtTitleGrade.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_txtTitleRare" );
        }
        if (_txtOneStar != null)
        {
            _txtOneStar.text = string.Format( InGameMessageTable.GetPropertyFromLanguage( "SellAllPopUp_Grade" ), 1 );
        }
        if (_txtTwoStar != null)
        {
            _txtTwoStar.text = string.Format( InGameMessageTable.GetPropertyFromLanguage( "SellAllPopUp_Grade" ), 2 );
        }
        if (_txtThreeStar != null)
        {
            _txtThreeStar.text = string.Format( InGameMessageTable.GetPropertyFromLanguage( "SellAllPopUp_Grade" ), 3 );
        }
        if (_txtFourStar != null)
        {
            _txtFourStar.text = string.Format( InGameMessageTable.GetPropertyFromLanguage( "SellAllPopUp_Grade" ), 4 );
        }
        if (_txtFiveStar != null)
        {
            _txtFiveStar.text = string.Format( InGameMessageTable.GetPropertyFromLanguage( "SellAllPopUp_Grade" ), 5 );
        }
        if (_txtSixStar != null)
        {
            _txtSixStar.text = string.Format( InGameMessageTable.GetPropertyFromLanguage( "SellAllPopUp_Grade" ), 6 );
        }
    }

    /// <summary>
    /// Each opening starts from a clean state: the coroutine clears the list and totals and unticks
    /// the boxes, so earlier selections never carry over.
    /// </summary>
    public void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;   
        }

        // The object has to be active before StartCoroutine below, because Unity does not start
        // coroutines on an inactive GameObject.
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive( true );
        }

        this.StopCoroutine( ClearCheckBoxs() );
        this.StartCoroutine( ClearCheckBoxs() );
    }

    public void Hide()
    {
        if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Called by a toggle. It finds which slot the toggle fills by comparing references and copies
    /// its value into _checkBoxValues, then recounts unless ClearCheckBoxs is resetting the boxes.
    /// A toggle that is not in the array changes no value but still triggers the recount.
    /// </summary>
    public void OnToggleClick(UIToggle tgl)
    {
        // Guards the fixed indexing below: both arrays must hold exactly one entry per
        // CheckBoxType slot, otherwise the click is ignored.
        if (_tglCheckBoxs.Length == CheckBoxType.kMax.ToIndex() &&
            _tglCheckBoxs.Length == _checkBoxValues.Length)
        {
            if (_tglCheckBoxs[CheckBoxType.kWeapon.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kWeapon.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kArmor.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kArmor.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kAccessory.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kAccessory.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kNormal.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kNormal.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kMagic.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kMagic.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kRare.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kRare.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kHero.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kHero.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kLegend.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kLegend.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kOneStar.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kOneStar.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kTwoStar.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kTwoStar.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kThreeStar.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kThreeStar.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kFourStar.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kFourStar.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kFiveStar.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kFiveStar.ToIndex()] = tgl.value;
            }
            else if (_tglCheckBoxs[CheckBoxType.kSixStar.ToIndex()] == tgl)
            {
                _checkBoxValues[CheckBoxType.kSixStar.ToIndex()] = tgl.value;
            }

            if (!IsWaitCalculate)
            {
                UpdateSellAmount();
            }
        }
    }

    /// <summary>
    /// Rebuilds _criList from the equipment inventory and writes the total gold and item count to
    /// the labels. On an empty inventory, or when too few box groups are ticked, it blanks the
    /// totals instead.
    /// </summary>
    private void UpdateSellAmount()
    {
        _criList.Clear();

        if (EquipInven.Instance && 
            EquipInven.Instance.InfoLists != null && 
            EquipInven.Instance.InfoLists.Count > 0)
        {
            // Each flag says whether any box in one group is ticked: 0 is type, 1 is rarity and 2
            // is stars.
            bool has0Cri = false;
            bool has1Cri = false;
            bool has2Cri = false;

            if (_checkBoxValues[CheckBoxType.kWeapon.ToIndex()] ||
                _checkBoxValues[CheckBoxType.kArmor.ToIndex()] ||
                _checkBoxValues[CheckBoxType.kAccessory.ToIndex()])
            {
                has0Cri = true;
            }

            if (_checkBoxValues[CheckBoxType.kNormal.ToIndex()] ||
                _checkBoxValues[CheckBoxType.kMagic.ToIndex()] ||
                _checkBoxValues[CheckBoxType.kRare.ToIndex()] ||
                _checkBoxValues[CheckBoxType.kHero.ToIndex()] ||
                _checkBoxValues[CheckBoxType.kLegend.ToIndex()])
            {
                has1Cri = true;
            }

            if (_checkBoxValues[CheckBoxType.kOneStar.ToIndex()] ||
                _checkBoxValues[CheckBoxType.kTwoStar.ToIndex()] ||
                _checkBoxValues[CheckBoxType.kThreeStar.ToIndex()] ||
                _checkBoxValues[CheckBoxType.kFourStar.ToIndex()] ||
                _checkBoxValues[CheckBoxType.kFiveStar.ToIndex()] ||
                _checkBoxValues[CheckBoxType.kSixStar.ToIndex()])
            {
                has2Cri = true;
            }

            // The scan runs when a type box and a rarity box are both ticked, or when any star box
            // is ticked. The type filter below applies in every case, so an item counts only if
            // its type group's box is ticked. With star boxes alone, every item is skipped and the
            // totals show 0.
            if ((has0Cri && has1Cri) || (has2Cri))
            {
                // Per-item values, reset at the start of each pass so that a skipped item leaves
                // nothing behind for the next one.
                ItemTypeEnum cri0 = ItemTypeEnum.kNone;
                EquipEnum.Rarity cri1 = EquipEnum.Rarity.kNone;
                int cri2 = 0;
                foreach (KeyValuePair<int, EquipInfo> kv in EquipInven.Instance.InfoLists)
                {
                    cri0 = ItemTypeEnum.kNone;
                    cri1 = EquipEnum.Rarity.kNone;
                    cri2 = 0;

                    if (kv.Value != null && kv.Value.tableData != null)
                    {
                        // Locked items and items equipped on a hero (equip_hero_uid above 0) are
                        // never offered for sale.
                        if (kv.Value.is_lock ||
                            kv.Value.equip_hero_uid > 0)
                        {
                            continue;
                        }

                        cri0 = kv.Value.tableData.ItemType;
                        if (cri0 == ItemTypeEnum.kNone)
                        {
                            continue;
                        }
                        else
                        {
                            // Helm and shoes count under the armor box, and necklace and ring
                            // under the accessory box; any other type is skipped.
                            if (cri0 == ItemTypeEnum.kWeapon)
                            {
                                if (!_checkBoxValues[CheckBoxType.kWeapon.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else if (cri0 == ItemTypeEnum.kArmor || 
                                     cri0 == ItemTypeEnum.kHelm ||
                                     cri0 == ItemTypeEnum.kShoes)
                            {
                                if (!_checkBoxValues[CheckBoxType.kArmor.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else if (cri0 == ItemTypeEnum.kAccessory ||
                                     cri0 == ItemTypeEnum.kNecklace ||
                                     cri0 == ItemTypeEnum.kRing)
                            {
                                if (!_checkBoxValues[CheckBoxType.kAccessory.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                continue;
                            }
                        }

                        cri1 = kv.Value.equip_rarity;
                        // Rarity is filtered only when some rarity box is ticked. In that case
                        // kNone is skipped, and a rarity outside the five handled values passes.
                        if (has1Cri)
                        {
                            if (cri1 == EquipEnum.Rarity.kNone)
                            {
                                continue;
                            }
                            else if (cri1 == EquipEnum.Rarity.kNormal)
                            {
                                if (!_checkBoxValues[CheckBoxType.kNormal.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else if (cri1 == EquipEnum.Rarity.kMagic)
                            {
                                if (!_checkBoxValues[CheckBoxType.kMagic.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else if (cri1 == EquipEnum.Rarity.kRare)
                            {
                                if (!_checkBoxValues[CheckBoxType.kRare.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else if (cri1 == EquipEnum.Rarity.kHero)
                            {
                                if (!_checkBoxValues[CheckBoxType.kHero.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else if (cri1 == EquipEnum.Rarity.kLegendary)
                            {
                                if (!_checkBoxValues[CheckBoxType.kLegend.ToIndex()])
                                {
                                    continue;
                                }
                            }
                        }
                        
                        cri2 = kv.Value.tableData.Star;
                        // Stars are filtered the same way: only when a star box is ticked, in
                        // which case star 0 is skipped and a value above 6 passes. Example: with 4
                        // and 5 ticked, a 4-star item passes and a 3-star item is skipped.
                        if (has2Cri)
                        {
                            if (cri2 == 0)
                            {
                                continue;
                            }
                            else if (cri2 == 1)
                            {
                                if (!_checkBoxValues[CheckBoxType.kOneStar.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else if (cri2 == 2)
                            {
                                if (!_checkBoxValues[CheckBoxType.kTwoStar.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else if (cri2 == 3)
                            {
                                if (!_checkBoxValues[CheckBoxType.kThreeStar.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else if (cri2 == 4)
                            {
                                if (!_checkBoxValues[CheckBoxType.kFourStar.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else if (cri2 == 5)
                            {
                                if (!_checkBoxValues[CheckBoxType.kFiveStar.ToIndex()])
                                {
                                    continue;
                                }
                            }
                            else if (cri2 == 6)
                            {
                                if (!_checkBoxValues[CheckBoxType.kSixStar.ToIndex()])
                                {
                                    continue;
                                }
                            }
                        }

                        // The inventory key becomes uid, and the table's Sell_Gold is recorded as
                        // the item's price.
                        SellAllCriteria sellItem = new SellAllCriteria();
                        sellItem.uid = kv.Key;
                        sellItem.grade = cri2;
                        sellItem.item_type = cri0;
                        sellItem.equip_rare = cri1;
                        sellItem.price = kv.Value.tableData.Sell_Gold;
                        _criList.Add(sellItem);
                    }
                }

                // Sums the prices of the matched items. For items priced 100, 250 and 1000 the
                // total is 1350, shown with N0 group separators (1,350 in an English culture), and
                // the count label receives 3 through the Text_AllCount format.
                SellAllCriteria.allPrice = 0;
                if (_criList.Count >= 0)
                {
                    for (int i = 0; i < _criList.Count; ++i)
                    {
                        SellAllCriteria.allPrice += _criList[i].price;
                    }

                    if (_lblSellAmount != null && _lblSellCount != null)
                    {
                        _lblSellAmount.text = SellAllCriteria.allPrice.ToString( "N0" );
                        _lblSellCount.text = string.Format( InGameMessageTable.GetPropertyFromLanguage( "Text_AllCount" ), _criList.Count );
                    }
                }

                // Returns here so the totals just written are not blanked by the clear below.
                return;
            }        
        }

        ClearSellAmountText();
    }

    /// <summary>
    /// Resets the amount label to 0 and empties the count label; as in UpdateSellAmount, both
    /// labels must be assigned.
    /// </summary>
    private void ClearSellAmountText()
    {
        if (_lblSellAmount != null && _lblSellCount != null)
        {
            _lblSellAmount.text = "0";
            _lblSellCount.text = string.Empty;
        }
    }

    /// <summary>
    /// Runs over two frames. It clears the list and totals at once, then waits for the end of the
    /// frame. Next it unticks every ticked toggle with IsWaitCalculate set, so their callbacks skip
    /// the recount, and waits one more frame before lowering the flag.
    /// </summary>
    private IEnumerator ClearCheckBoxs()
    {
        _criList.Clear();
        ClearSellAmountText();

        yield return new WaitForEndOfFrame();

        IsWaitCalculate = true;

        int i = 0;
        while (i < _tglCheckBoxs.Length)
        {
            // Only toggles that are ticked are written; unticked ones are left alone.
            if (_tglCheckBoxs[i].value == true)
            {
                _tglCheckBoxs[i].value = false;
            }
            ++i;
        }

        yield return new WaitForEndOfFrame();

        IsWaitCalculate = false;

        yield break;
    }

    /// <summary>
    /// Closes through the popup manager's HideAll rather than Hide; nothing happens if no manager
    /// exists.
    /// </summary>
    public void OnClickClose()
    {
        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.HideAll();
        }
    }

    /// <summary>
    /// Sells every item in _criList. The two sets collect each distinct type and rarity among them,
    /// the uid list holds every item key, and the stored total price goes with them.
    /// </summary>
    private void SellAll()
    {
        if (_criList.Count > 0)
        {
            HashSet<ItemTypeEnum> highTypes = new HashSet<ItemTypeEnum>();
            HashSet<EquipEnum.Rarity> highRares = new HashSet<EquipEnum.Rarity>();
            List<int> highUids = new List<int>();

            for (int i = 0; i < _criList.Count; ++i)
            {
                highTypes.Add( _criList[i].item_type );
                highRares.Add( _criList[i].equip_rare );
                highUids.Add( _criList[i].uid );
            }

            EquipInven.Instance.SellItems( null, ref highTypes, ref highRares, ref highUids, SellAllCriteria.allPrice );
        }
    }

    /// <summary>
    /// Does nothing when no items match. Otherwise it checks whether any matched item has 4, 5 or 6
    /// stars: if so it shows a warning and leaves selling to the confirm button, else it sells at
    /// once.
    /// </summary>
    public void OnClickSellAll()
    {
        if (_criList.Count > 0)
        {
            bool[] highGradeCheckBool = new bool[3] { false, false, false };

            for (int i = 0; i < _criList.Count; ++i)
            {
                if (_criList[i].grade == 4)
                {
                    highGradeCheckBool[0] = true;
                }
                if (_criList[i].grade == 5)
                {
                    highGradeCheckBool[1] = true;
                }
                if (_criList[i].grade == 6)
                {
                    highGradeCheckBool[2] = true;
                }
            }

            // Lists each high star value found, once and in ascending order. For example, items
            // with 4 and 6 stars give ★4 ★6 followed by a trailing space.
            string highGradeText = string.Empty;
            if (highGradeCheckBool[0])
            {
                highGradeText += "★4 ";
            }
            if (highGradeCheckBool[1])
            {
                highGradeText += "★5 ";
            }
            if (highGradeCheckBool[2])
            {
                highGradeText += "★6 ";                
            }

            if (highGradeCheckBool[0] || highGradeCheckBool[1] || highGradeCheckBool[2])
            {
                // The message box receives this gameObject and the method name SellAll along with
                // the Sell button text, so the sale waits for the player to confirm.
                MessageBoxUI.Instance.PushMessageBox( string.Format( InGameMessageTable.GetPropertyFromLanguage( "SellAllPopUp_HighGradeWarningMessage" ), highGradeText ), this.gameObject, "SellAll", InGameMessageTable.GetPropertyFromLanguage( "Sell" ) );
            }
            else
            {
                SellAll();
            }
        }        
    }
}
