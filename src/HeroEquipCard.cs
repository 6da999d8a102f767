/*
 * Shows one hero's equipment card in the NGUI equip screen: portrait, level, grade stars, the
 * weapon, armor and accessory slots with their enchant marks, the elemental slot, and the
 * selection and check-mark highlights. UpdateCard draws everything from a HeroInfo and keeps that
 * info plus the slot ids it drew, so RefreshCard can redraw it and IsEquipItem can answer lookups
 * later. The ids kept from one draw are compared on the next draw to decide which slots get an
 * equip effect. The card and slot click handlers select this hero through the HeroUIEquipInfo
 * singleton and drive the HeroUIEquipList popup and tabs.
 */
using UnityEngine;

public class HeroEquipCard : MonoBehaviour
{
    #region Const
    /// <summary>
    /// Slot indices shared by _buttonEquips, _spriteEnchantGrades and _equipIds. ELEMENTAL is used
    /// only in _equipIds, which is why that array holds four entries.
    /// </summary>
    const int WEAPON = 0;
    const int ARMOR = 1;
    const int ACCESSORY = 2;
    const int ELEMENTAL = 3;

    /// <summary>
    /// Sprite names put on a slot button when its slot cannot show an item.
    /// </summary>
    const string BLANK_WEAPON = "window_slot_weapon";
    const string BLANK_ARMOR = "window_slot_armor";
    const string BLANK_ACCESSORY = "window_slot_acce";
    #endregion

    #region Member Fields

    /// <summary>
    /// The hero last passed to UpdateCard. RefreshCard, the click handlers and GetHeroUID read it,
    /// and it stays null until the first UpdateCard call with a non-null info.
    /// </summary>
    private HeroInfo _heroInfo;

    public UISprite _imagePortrait;
    public UILabel _labelLevel;
    public UITable _gradeTable;
    public UISprite[] _spriteStars;
    
    public UISprite _imageWeapon;
    public UISprite _SpriteWeaponGrade;
    public UILabel _labelWeaponGrade;

    public UISprite _imageArmor;
    public UISprite _SpriteArmorGrade;
    public UILabel _labelArmorGrade;

    public UISprite _imageAccessory;
    public UISprite _SpriteAccessoryGrade;
    public UILabel _labelAccessoryGrade;

    public UISprite _imageElemental;
    public UISprite _imageBackElemental;

    /// <summary>
    /// Each entry with no camera gets the shared scroll camera in UpdateDragCamera, so dragging on
    /// the card also scrolls the list it sits in.
    /// </summary>
    public UIDragCamera[] _dragCameras;

    public UISprite _backgroundImg;
    public UISprite _backSelectImg;

    /// <summary>
    /// Indexed by WEAPON, ARMOR and ACCESSORY. UpdateCard sets each button's normalSprite to the
    /// item icon or to the matching blank sprite.
    /// </summary>
    public UIButton[] _buttonEquips;

    public GameObject _prefabEquipEffect;
    public GameObject _prefabEquipEffectAttribute;
    /// <summary>
    /// Starts empty. The first UpdateCard with both elemental sprites assigned sets it to the fixed
    /// name, and later calls can replace it with the global table's value.
    /// </summary>
    string _strBackElemental = string.Empty;
    /// <summary>
    /// Slot ids as recorded at the end of the previous UpdateCard, indexed by the slot constants.
    /// It stays null until that first call finishes, so the first draw never plays equip effects.
    /// </summary>
    int[] _equipIds;
	
	/// <summary>
	/// Check marks for the three equip slots, turned on by EquipCheckMarkShow and off by
	/// EquipCheckMarkClear.
	/// </summary>
	public UISprite[] _spriteEquipCheckMarks;
	
	public UISprite _spriteSetItem;

    /// <summary>
    /// Enchant grade marks per slot. Each slot is touched only when its index is within the array
    /// and its entry is not null.
    /// </summary>
    public UISprite[] _spriteEnchantGrades;

    public UISprite _spriteTransLevelGaurd;
	#endregion

	
	
    // Use this for initialization
    void Start()
    {
        // Wires the drag cameras once the card is live, so the HeroUIEquipInfo singleton is
        // expected to exist by then. If it does not, the cameras stay unset.
        UpdateDragCamera();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
  
    void UpdateDragCamera()
    {
        if (HeroUIEquipInfo.Instance != null &&
            HeroUIEquipInfo.Instance._scrollCamera != null)
        {
            UIDraggableCamera dragCamera = HeroUIEquipInfo.Instance._scrollCamera;
            for (int i = 0; i < _dragCameras.Length; ++i)
            {
                // Only empty entries are filled, so a camera assigned in the inspector is kept.
                if (_dragCameras[i].draggableCamera == null)
                {
                    _dragCameras[i].draggableCamera = dragCamera;
                }
            }
        }
    }

    #region Update Charactor Card UI

    /// <summary>
    /// Redraws every part of the card from info and does nothing when info is null. isEffect allows
    /// the equip effect prefabs to spawn on slots whose id differs from the one recorded last time.
    /// The method also writes 0 back into info's slot ids when a slot can't be shown, so it changes
    /// the caller's HeroInfo as well as the display.
    /// </summary>
    public void UpdateCard(HeroInfo info, bool isEffect)
    {
        if (info != null)
        {
            _heroInfo = info;
            if (_imagePortrait != null)
            {
                _imagePortrait.spriteName = info.tableData.IconID;
            }

            if (_labelLevel != null)
            {
                _labelLevel.text = string.Format("LV.{0}", info.level);
            }

            // Stars are updated only when the grade fits the star array. For example, grade 3 with
            // 5 stars shows stars 0 to 2 and hides 3 and 4, while grade 6 with 5 stars leaves all
            // stars as they were.
            int grade = info.tableData.Grade;
            int gradeUISize = _spriteStars.Length;

            if (_gradeTable != null && grade <= gradeUISize)
            {
                for (int i = 0; i < gradeUISize; ++i)
                {
                    if (i < grade)
                    {
                        _spriteStars[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        _spriteStars[i].gameObject.SetActive(false);
                    }
                }
            }

            ItemInfo itemInfo;

            // WEAPON
            int id = info.weapon_id;
            itemInfo = ItemInven.Instance.GetItemInfo(id);
            // The item is drawn only when the id is positive, the inventory knows it, and all
            // three weapon widgets are assigned. Otherwise the else branch shows the blank slot.
            if (0 < id && itemInfo != null && _imageWeapon != null && _SpriteWeaponGrade != null && _labelWeaponGrade != null)
            {
                _buttonEquips[WEAPON].normalSprite = itemInfo.tableData.IconID;
                _labelWeaponGrade.text = itemInfo.tableData.Grade.ToString();
                // The effect spawns only on a redraw where the weapon id changed since the last
                // call. It is added as a child of the weapon image and is not removed here.
                if (_equipIds != null && isEffect && _equipIds[WEAPON] != info.weapon_id &&
                    _prefabEquipEffect != null)
                {
                    NGUITools.AddChild(_imageWeapon.gameObject, _prefabEquipEffect);
                }
                _SpriteWeaponGrade.gameObject.SetActive(true);

                if (WEAPON < _spriteEnchantGrades.Length &&
                    _spriteEnchantGrades[WEAPON] != null)
                {
                    // A null enchant sprite name hides the mark. Otherwise the mark is shown and
                    // given that name.
                    string name = itemInfo.GetEnchantGradeSpriteName();
                    if (name != null)
                    {
                        if (_spriteEnchantGrades[WEAPON].gameObject.activeSelf == false)
                            _spriteEnchantGrades[WEAPON].gameObject.SetActive(true);

                        _spriteEnchantGrades[WEAPON].spriteName = name;
                    }
                    else
                    {
                        _spriteEnchantGrades[WEAPON].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                _buttonEquips[WEAPON].normalSprite = BLANK_WEAPON;
                if (_SpriteWeaponGrade != null) _SpriteWeaponGrade.gameObject.SetActive(false);
                if (0 < info.weapon_id)
                {
                    // Clearing the id makes _equipIds record 0 for this slot below, so IsEquipItem
                    // won't report the old item, and a later valid id counts as a change that
                    // spawns the effect.
                    info.weapon_id = 0;
                }
                if (WEAPON < _spriteEnchantGrades.Length &&
                    _spriteEnchantGrades[WEAPON] != null)
                {
                    // An empty slot still shows the default enchant mark when ItemInfo supplies
                    // one.
                    string name = ItemInfo.DefaultEnchantGradeSpriteName();
                    if (name != null)
                    {
                        if (_spriteEnchantGrades[WEAPON].gameObject.activeSelf == false)
                            _spriteEnchantGrades[WEAPON].gameObject.SetActive(true);

                        _spriteEnchantGrades[WEAPON].spriteName = name;
                    }
                    else
                    {
                        _spriteEnchantGrades[WEAPON].gameObject.SetActive(false);
                    }
                }
            }

            // ARMOR
            id = info.armor_id;
            itemInfo = ItemInven.Instance.GetItemInfo(id);
            // Same steps as the weapon slot, using the armor widgets and the ARMOR index.
            if (0 < id && itemInfo != null && _imageArmor != null && _SpriteArmorGrade != null && _labelArmorGrade != null)
            {
                _buttonEquips[ARMOR].normalSprite = itemInfo.tableData.IconID;
                _labelArmorGrade.text = itemInfo.tableData.Grade.ToString();

                if (_equipIds != null && isEffect && _equipIds[ARMOR] != info.armor_id &&
                    _prefabEquipEffect != null)
                {
                    NGUITools.AddChild(_imageArmor.gameObject, _prefabEquipEffect);
                }
                _SpriteArmorGrade.gameObject.SetActive(true);

                if (ARMOR < _spriteEnchantGrades.Length &&
                    _spriteEnchantGrades[ARMOR] != null)
                {
                    string name = itemInfo.GetEnchantGradeSpriteName();
                    if (name != null)
                    {
                        if (_spriteEnchantGrades[ARMOR].gameObject.activeSelf == false)
                            _spriteEnchantGrades[ARMOR].gameObject.SetActive(true);

                        _spriteEnchantGrades[ARMOR].spriteName = name;
                    }
                    else
                    {
                        _spriteEnchantGrades[ARMOR].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                _buttonEquips[ARMOR].normalSprite = BLANK_ARMOR;
                if (_SpriteArmorGrade != null) _SpriteArmorGrade.gameObject.SetActive(false);
                if (0 < info.armor_id)
                {
                    info.armor_id = 0;
                }
                if (ARMOR < _spriteEnchantGrades.Length &&
                    _spriteEnchantGrades[ARMOR] != null)
                {
                    string name = ItemInfo.DefaultEnchantGradeSpriteName();
                    if (name != null)
                    {
                        if (_spriteEnchantGrades[ARMOR].gameObject.activeSelf == false)
                            _spriteEnchantGrades[ARMOR].gameObject.SetActive(true);

                        _spriteEnchantGrades[ARMOR].spriteName = name;
                    }
                    else
                    {
                        _spriteEnchantGrades[ARMOR].gameObject.SetActive(false);
                    }
                }
            }

            // ACCESSORY
            id = info.accessory_id;
            itemInfo = ItemInven.Instance.GetItemInfo(id);
            // Same steps as the weapon slot, using the accessory widgets and the ACCESSORY index.
            if (0 < id && itemInfo != null && _imageAccessory != null && _SpriteAccessoryGrade != null && _labelAccessoryGrade != null)
            {
                _buttonEquips[ACCESSORY].normalSprite = itemInfo.tableData.IconID;
                _labelAccessoryGrade.text = itemInfo.tableData.Grade.ToString();

                if (_equipIds != null && isEffect && _equipIds[ACCESSORY] != info.accessory_id &&
                    _prefabEquipEffect != null)
                {
                    NGUITools.AddChild(_imageAccessory.gameObject, _prefabEquipEffect);
                }
                _SpriteAccessoryGrade.gameObject.SetActive(true);

                if (ACCESSORY < _spriteEnchantGrades.Length &&
                    _spriteEnchantGrades[ACCESSORY] != null)
                {
                    string name = itemInfo.GetEnchantGradeSpriteName();
                    if (name != null)
                    {
                        if (_spriteEnchantGrades[ACCESSORY].gameObject.activeSelf == false)
                            _spriteEnchantGrades[ACCESSORY].gameObject.SetActive(true);

                        _spriteEnchantGrades[ACCESSORY].spriteName = name;
                    }
                    else
                    {
                        _spriteEnchantGrades[ACCESSORY].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                _buttonEquips[ACCESSORY].normalSprite = BLANK_ACCESSORY;
                if (_SpriteAccessoryGrade != null) _SpriteAccessoryGrade.gameObject.SetActive(false);
                if (0 < info.accessory_id)
                {
                    info.accessory_id = 0;
                }
                if (ACCESSORY < _spriteEnchantGrades.Length &&
                    _spriteEnchantGrades[ACCESSORY] != null)
                {
                    string name = ItemInfo.DefaultEnchantGradeSpriteName();
                    if (name != null)
                    {
                        if (_spriteEnchantGrades[ACCESSORY].gameObject.activeSelf == false)
                            _spriteEnchantGrades[ACCESSORY].gameObject.SetActive(true);

                        _spriteEnchantGrades[ACCESSORY].spriteName = name;
                    }
                    else
                    {
                        _spriteEnchantGrades[ACCESSORY].gameObject.SetActive(false);
                    }
                }
            }

            //ELEMENTAL
            if (_imageElemental != null && _imageBackElemental != null)
            {

                id = info.attribute_id;
                // On the first pass the field is empty, so the else branch sets the fixed name.
                // Later passes with the global table loaded look up the row named
                // "AttributeDefaultBackImg" and use its StringNote. The attribute effect is
                // checked only on that lookup path, and only when that row exists.
                if (string.IsNullOrEmpty(_strBackElemental) == false &&
                    Table<GlobalTableData>.TableList != null)
                {
                    GlobalTableData defaultbackImg = Table<GlobalTableData>.TableList.Find((GlobalTableData data) => { return data.Name == "AttributeDefaultBackImg"; });
                    if (defaultbackImg != null)
                    {
                        _strBackElemental = defaultbackImg.StringNote;
                        if (_equipIds != null &&
                            isEffect == true &&
                            _equipIds[ELEMENTAL] != info.attribute_id &&
                            _prefabEquipEffectAttribute != null)
                        {
                            NGUITools.AddChild(_imageBackElemental.gameObject, _prefabEquipEffectAttribute);
                        }
                    }
                }
                else
                {
                    _strBackElemental = "attribute_grade01";
                }

                // A positive id that the inventory knows shows the item's own back and icon. An
                // unknown id keeps the elemental image active but gives it the default back and
                // clears the id. An id of 0 or less hides the image.
                if (0 < id)
                {
                    itemInfo = ItemInven.Instance.GetItemInfo(id);
                    if (itemInfo != null)
                    {
                        _imageElemental.gameObject.SetActive(true);
                        _imageBackElemental.spriteName = itemInfo.tableData.IconBackID;
                        _imageElemental.spriteName = itemInfo.tableData.IconID;
                    }
                    else
                    {
                        _imageElemental.gameObject.SetActive(true);
                        _imageBackElemental.spriteName = _strBackElemental;
                        if (0 < info.attribute_id)
                        {
                            info.attribute_id = 0;
                        }
                    }
                }
                else
                {
                    _imageElemental.gameObject.SetActive(false);
                    _imageBackElemental.spriteName = _strBackElemental;
                }
            }

           
            // Selection comes from the HeroUIEquipInfo singleton. A selected card shows the check
            // mark for the equip list's current tab, or no mark when the list is missing and the
            // state stays -1.
            if (HeroUIEquipInfo.Instance != null && HeroUIEquipInfo.Instance.SelectHeroCard == info.uid)
            {
                int showMarkEquipSlot = -1;
                if (HeroUIEquipList.Instance != null)
                {
                    showMarkEquipSlot = HeroUIEquipList.Instance.GetEquipListState;
                }
                OnSelectCard(showMarkEquipSlot);
            }
            else
            {
                OnUnSelectCard();
            }

            // The ids must be recorded after all the effect comparisons above, since those
            // comparisons read the previous draw's values.
            if(_equipIds == null)
            {
                _equipIds = new int[4];
            }

            _equipIds[WEAPON] = info.weapon_id;
            _equipIds[ARMOR] = info.armor_id;
            _equipIds[ACCESSORY] = info.accessory_id;
            _equipIds[ELEMENTAL] = info.attribute_id;

            if (_spriteSetItem != null)
            {
                if (0 < info.SetItemID)
                {
                    _spriteSetItem.gameObject.SetActive(true);
                }
                else
                {
                    _spriteSetItem.gameObject.SetActive(false);
                }
            }

            if( _spriteTransLevelGaurd != null )
            {
                // The guard sprite is shown for any trans_level above 0. SetActive is called only
                // when the state actually changes.
                if( 0 < info.trans_level )
                {
                    if( _spriteTransLevelGaurd.gameObject.activeSelf == false )
                    {
                        _spriteTransLevelGaurd.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if( _spriteTransLevelGaurd.gameObject.activeSelf == true )
                    {
                        _spriteTransLevelGaurd.gameObject.SetActive(false);
                    }
                }
            }

            // Repositioned last, after the stars have been turned on or off.
            if (_gradeTable != null) _gradeTable.Reposition();
        }
    }

    /// <summary>
    /// Redraws with the stored hero and effects on, so slots whose ids changed since the last draw
    /// play the equip effect. Does nothing before the first UpdateCard.
    /// </summary>
    public void RefreshCard()
    {
        if (_heroInfo != null)
        {
            UpdateCard(_heroInfo, true);
        }
    }
    #endregion

    #region Events
    /// <summary>
    /// The first click on an unselected card selects it. A click on the card that is already
    /// selected opens the hero info sub-state instead.
    /// </summary>
    public void OnClickCard()
    {
        if (HeroUIEquipInfo.Instance != null &&
            _heroInfo != null)
        {
            if (HeroUIEquipInfo.Instance.SelectHeroCard == _heroInfo.uid)
            {
                HeroUIEquip.Instance.TurnOnSubState(HeroUIConst.EquipStateSubType.kSubInfoHero);
                return;
            }
            else
            {
                HeroUIEquipInfo.Instance.SelectHeroCard = _heroInfo.uid;
            }
        }
    }

    /// <summary>
    /// Selects this hero first when needed, opens the item popup for an equipped weapon, then
    /// switches the equip list to toggle 1. The toggle index is the slot constant plus one.
    /// </summary>
    public void OnClickWeapon()
    {
        if (HeroUIEquipInfo.Instance.SelectHeroCard != _heroInfo.uid)
        {
            OnClickCard();
        }
        if (HeroUIEquipList.Instance != null)
        {
            if (_heroInfo != null && 0 < _heroInfo.weapon_id)
            {
                HeroUIEquipList.Instance.OnPopup(_heroInfo.weapon_id, 2);
            }
            if (HeroUIEquipList.Instance._toggles[1] != null)
            {
                HeroUIEquipList.Instance._toggles[1].value = true;
            }
        }
    }

    /// <summary>
    /// Same flow as OnClickWeapon for the armor slot, using toggle 2.
    /// </summary>
    public void OnClickArmor()
    {
        if (HeroUIEquipInfo.Instance.SelectHeroCard != _heroInfo.uid)
        {
            OnClickCard();
        }
        if (HeroUIEquipList.Instance != null)
        {
            if (_heroInfo != null && 0 < _heroInfo.armor_id)
            {
                HeroUIEquipList.Instance.OnPopup(_heroInfo.armor_id, 2);
            }
            if (HeroUIEquipList.Instance._toggles[2] != null)
            {
                HeroUIEquipList.Instance._toggles[2].value = true;
            }
        }
    }

    /// <summary>
    /// Same flow as OnClickWeapon for the accessory slot, using toggle 3.
    /// </summary>
    public void OnClickAccessory()
    {
        if (HeroUIEquipInfo.Instance.SelectHeroCard != _heroInfo.uid)
        {
            OnClickCard();
        }
        if (HeroUIEquipList.Instance != null)
        {
            if (_heroInfo != null && 0 < _heroInfo.accessory_id)
            {
                HeroUIEquipList.Instance.OnPopup(_heroInfo.accessory_id, 2);
            }
            if (HeroUIEquipList.Instance._toggles[3] != null)
            {
                HeroUIEquipList.Instance._toggles[3].value = true;
            }
        }
    }

    /// <summary>
    /// tabState is the equip list's tab state, and EquipCheckMarkShow maps it to a slot mark.
    /// </summary>
    public void OnSelectCard(int tabState)
    {
        _backSelectImg.gameObject.SetActive(true);
        EquipCheckMarkShow(tabState);
    }

    public void OnUnSelectCard()
    {
        _backSelectImg.gameObject.SetActive(false);
        EquipCheckMarkClear();
    }
    #endregion

    /// <summary>
    /// Returns 0 when no hero has been drawn yet.
    /// </summary>
    public int GetHeroUID()
    {
        if (_heroInfo != null)
        {
            return _heroInfo.uid;
        }
        return 0;
    }

    /// <summary>
    /// Tab states 1 to 3 map to marks 0 to 2, one lower. For example, state 2 lights mark 1
    /// (armor). Any other state, including -1 from UpdateCard, only clears the marks, and entries
    /// past index 2 are never lit.
    /// </summary>
    public void EquipCheckMarkShow(int slotNum)
    {
        EquipCheckMarkClear();
        slotNum -= 1;
        if ((0 <= slotNum) && (slotNum < _spriteEquipCheckMarks.Length))
        {
            if (slotNum == 0 && _spriteEquipCheckMarks[slotNum] != null)
            {
                _spriteEquipCheckMarks[slotNum].gameObject.SetActive(true);
            }
            else if (slotNum == 1 && _spriteEquipCheckMarks[slotNum] != null)
            {
                _spriteEquipCheckMarks[slotNum].gameObject.SetActive(true);
            }
            else if (slotNum == 2 && _spriteEquipCheckMarks[slotNum] != null)
            {
                _spriteEquipCheckMarks[slotNum].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Turns off every non-null mark that is active, and skips a null array.
    /// </summary>
    public void EquipCheckMarkClear()
    {
        if (_spriteEquipCheckMarks != null)
        {
            for (int i = 0; i < _spriteEquipCheckMarks.Length; ++i)
            {
                if (_spriteEquipCheckMarks[i] != null)
                {
                    if (_spriteEquipCheckMarks[i].gameObject.activeSelf == true)
                        _spriteEquipCheckMarks[i].gameObject.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Checks the ids recorded by the last UpdateCard, including the elemental slot, and skips zero
    /// entries. It returns false for an itemUID of 0 or less, or before the first draw.
    /// </summary>
    public bool IsEquipItem(int itemUID)
    {
        bool ret = false;
        if (0 < itemUID && _equipIds != null && 0 < _equipIds.Length)
        {
            for (int i = 0; i < _equipIds.Length; ++i)
            {
                if (0 < _equipIds[i] && _equipIds[i] == itemUID)
                {
                    ret = true;
                    break;
                }
            }
        }

        return ret;
    }
}
