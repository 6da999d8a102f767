/*
 * Fills a set-item popup from the equipment set table. Setup looks up one set by id, then, for
 * each of six fixed member slots, shows or hides an icon, a name and a row of grade sprites. It
 * then lists up to four set bonuses in consecutive label rows. Setup calls Show itself, so callers
 * need no separate step before it, while Start fills the option title once from the language
 * table. A close click is passed on to the owning EquipInfoPopupUI, and CreateBasicCard builds
 * item-card instances under the root objects the first time it runs.
 */
using UnityEngine;
using System;

public class EquipInfoPopupSet : MonoBehaviour {
    private const int SET_CARD_1 = 0;
    private const int SET_CARD_2 = 1;
    private const int SET_CARD_3 = 2;
    private const int SET_CARD_4 = 3;

    /// <summary>
    /// Number of cards CreateBasicCard builds, one per entry of _objItemCardRoots, so that array
    /// needs at least this many entries or the loop indexes past its end.
    /// </summary>
    private const int SET_CARD_MAX = 6;

    public GameObject[] _objItemCardRoots;
    public GameObject _objItemCardPrefab;
    
    /// <summary>
    /// Stays null until CreateBasicCard runs, and its non-null state is what makes a second call
    /// return without adding more children.
    /// </summary>
    private ManageItemCard[] _itemCards;
    
    public UILabel[] _lblCardNames;
    public UILabel _txtSetOptionTitle;
    /// <summary>
    /// _lblSetOptions, _lblSetOptionValues and _lblStaticSet are written by the same row index in
    /// Setup, so row i of each belongs to the same bonus and the three arrays must line up row for
    /// row.
    /// </summary>
    public UILabel[] _lblSetOptions;
    public UILabel[] _lblSetOptionValues;
    public UILabel[] _lblStaticSet;
    public UILabel _label_set_name;

    public EquipInfoPopupUI _equipInfoPopupUI;

    public UISprite[] _sp_set_icon;     //세트 아이템별 아이콘
    public UILabel[]  _lbl_set_name;    //세트 아이템별 이름
    public UISprite[] _sp_set_grade_1;  //세트 아이템 1의 장비 등급
    public UISprite[] _sp_set_grade_2;  //세트 아이템 2의 장비 등급
    public UISprite[] _sp_set_grade_3;  //세트 아이템 3의 장비 등급
    public UISprite[] _sp_set_grade_4;  //세트 아이템 4의 장비 등급
    public UISprite[] _sp_set_grade_5;  //세트 아이템 5의 장비 등급
    public UISprite[] _sp_set_grade_6;  //세트 아이템 6의 장비 등급


    /// <summary>
    /// Fills the option title once when the component starts, and is skipped when no title label is
    /// assigned; Setup never rewrites this text.
    /// </summary>
    void Start () {

        if (_txtSetOptionTitle != null) {
            _txtSetOptionTitle.text = InGameMessageTable.GetPropertyFromLanguage("CommonInfo_TxtSetItem");
        }
    }

    /// <summary>
    /// Checks activeSelf first, so calling this on a panel that is already visible does not call
    /// SetActive again; Hide mirrors this for the inactive case.
    /// </summary>
    public void Show() {
        if(!gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    public void Hide() {
        if (gameObject.activeSelf)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Show runs before the table lookup, so an unknown setId returns with the panel active and
    /// still holding whatever the previous Setup wrote.
    /// </summary>
    public void Setup(int setId) {

        Show();


        EquipItemSetTableData setTableData = Table<EquipItemSetTableData>.GetProperty(setId);
        if (setTableData == null)
            return;

        if (_label_set_name != null) {
            _label_set_name.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_Set_Item_Name"), setTableData.Name);
        }


        //장비 세트 1
        if (setTableData.Set_Item1_Icon != null && !setTableData.Set_Item1_Icon.Equals("0")) {
            _sp_set_icon[0].gameObject.SetActive(true);
            _sp_set_icon[0].spriteName = setTableData.Set_Item1_Icon;
        } else {
            _sp_set_icon[0].gameObject.SetActive(false);
        }

        if (setTableData.Set_Item1_Name != null && !setTableData.Set_Item1_Name.Equals("0")) {
            _lbl_set_name[0].gameObject.SetActive(true);
            _lbl_set_name[0].text = setTableData.Set_Item1_Name;
        } else {
            _lbl_set_name[0].gameObject.SetActive(false);
        }

        // Lights the first Star sprites of the slot's grade row: with Set_Item1_Star 3 and five
        // sprites, indices 0 to 2 turn on and 3 and 4 turn off. A star count of zero takes the
        // else branch and hides the whole row, and a count above the row length lights every
        // sprite.
        if (setTableData.Set_Item1_Star != 0 && _sp_set_grade_1 != null) {
            for (int i = 0; i < _sp_set_grade_1.Length; i++) {
                _sp_set_grade_1[i].gameObject.SetActive((setTableData.Set_Item1_Star > i) ? true : false);
            }
        } else {
            for (int i = 0; i < _sp_set_grade_1.Length; i++) {
                _sp_set_grade_1[i].gameObject.SetActive(false);
            }
        }


        //장비 세트 2
        if (setTableData.Set_Item2_Icon != null && !setTableData.Set_Item2_Icon.Equals("0")) {
            _sp_set_icon[1].gameObject.SetActive(true);
            _sp_set_icon[1].spriteName = setTableData.Set_Item2_Icon;
        } else {
            _sp_set_icon[1].gameObject.SetActive(false);
        }

        if (setTableData.Set_Item2_Name != null && !setTableData.Set_Item2_Name.Equals("0")) {
            _lbl_set_name[1].gameObject.SetActive(true);
            _lbl_set_name[1].text = setTableData.Set_Item2_Name;
        } else {
            _lbl_set_name[1].gameObject.SetActive(false);
        }

        if (setTableData.Set_Item2_Star != 0 && _sp_set_grade_2 != null) {
            for (int i = 0; i < _sp_set_grade_2.Length; i++) {
                _sp_set_grade_2[i].gameObject.SetActive((setTableData.Set_Item2_Star > i) ? true : false);
            }
        } else {
            for (int i = 0; i < _sp_set_grade_2.Length; i++) {
                _sp_set_grade_2[i].gameObject.SetActive(false);
            }
        }


        //장비 세트 3
        if (setTableData.Set_Item3_Icon != null && !setTableData.Set_Item3_Icon.Equals("0")) {
            _sp_set_icon[2].gameObject.SetActive(true);
            _sp_set_icon[2].spriteName = setTableData.Set_Item3_Icon;
        } else {
            _sp_set_icon[2].gameObject.SetActive(false);
        }

        if (setTableData.Set_Item3_Name != null && !setTableData.Set_Item3_Name.Equals("0")) {
            _lbl_set_name[2].gameObject.SetActive(true);
            _lbl_set_name[2].text = setTableData.Set_Item3_Name;
        } else {
            _lbl_set_name[2].gameObject.SetActive(false);
        }

        if (setTableData.Set_Item3_Star != 0 && _sp_set_grade_3 != null) {
            for (int i = 0; i < _sp_set_grade_3.Length; i++) {
                _sp_set_grade_3[i].gameObject.SetActive((setTableData.Set_Item3_Star > i) ? true : false);
            }
        } else {
            for (int i = 0; i < _sp_set_grade_3.Length; i++) {
                _sp_set_grade_3[i].gameObject.SetActive(false);
            }
        }


        //장비 세트 4
        if (setTableData.Set_Item4_Icon != null && !setTableData.Set_Item4_Icon.Equals("0")) {
            _sp_set_icon[3].gameObject.SetActive(true);
            _sp_set_icon[3].spriteName = setTableData.Set_Item4_Icon;
        } else {
            _sp_set_icon[3].gameObject.SetActive(false);
        }

        if (setTableData.Set_Item4_Name != null && !setTableData.Set_Item4_Name.Equals("0")) {
            _lbl_set_name[3].gameObject.SetActive(true);
            _lbl_set_name[3].text = setTableData.Set_Item4_Name;
        } else {
            _lbl_set_name[3].gameObject.SetActive(false);
        }

        if (setTableData.Set_Item4_Star != 0 && _sp_set_grade_4 != null) {
            for (int i = 0; i < _sp_set_grade_4.Length; i++) {
                _sp_set_grade_4[i].gameObject.SetActive((setTableData.Set_Item4_Star > i) ? true : false);
            }
        } else {
            for (int i = 0; i < _sp_set_grade_4.Length; i++) {
                _sp_set_grade_4[i].gameObject.SetActive(false);
            }
        }


        //장비 세트 5
        if (setTableData.Set_Item5_Icon != null && !setTableData.Set_Item5_Icon.Equals("0")) {
            _sp_set_icon[4].gameObject.SetActive(true);
            _sp_set_icon[4].spriteName = setTableData.Set_Item5_Icon;
        } else {
            _sp_set_icon[4].gameObject.SetActive(false);
        }

        if (setTableData.Set_Item5_Name != null && !setTableData.Set_Item5_Name.Equals("0")) {
            _lbl_set_name[4].gameObject.SetActive(true);
            _lbl_set_name[4].text = setTableData.Set_Item5_Name;
        } else {
            _lbl_set_name[4].gameObject.SetActive(false);
        }

        if (setTableData.Set_Item5_Star != 0 && _sp_set_grade_5 != null) {
            for (int i = 0; i < _sp_set_grade_5.Length; i++) {
                _sp_set_grade_5[i].gameObject.SetActive((setTableData.Set_Item5_Star > i) ? true : false);
            }
        } else {
            for (int i = 0; i < _sp_set_grade_5.Length; i++) {
                _sp_set_grade_5[i].gameObject.SetActive(false);
            }
        }


        //장비 세트 6
        if (setTableData.Set_Item6_Icon != null && !setTableData.Set_Item6_Icon.Equals("0")) {
            _sp_set_icon[5].gameObject.SetActive(true);
            _sp_set_icon[5].spriteName = setTableData.Set_Item6_Icon;
        } else {
            _sp_set_icon[5].gameObject.SetActive(false);
        }

        if (setTableData.Set_Item6_Name != null && !setTableData.Set_Item6_Name.Equals("0")) {
            _lbl_set_name[5].gameObject.SetActive(true);
            _lbl_set_name[5].text = setTableData.Set_Item6_Name;
        } else {
            _lbl_set_name[5].gameObject.SetActive(false);
        }

        if (setTableData.Set_Item6_Star != 0 && _sp_set_grade_6 != null) {
            for (int i = 0; i < _sp_set_grade_6.Length; i++) {
                _sp_set_grade_6[i].gameObject.SetActive((setTableData.Set_Item6_Star > i) ? true : false);
            }
        } else {
            for (int i = 0; i < _sp_set_grade_6.Length; i++) {
                _sp_set_grade_6[i].gameObject.SetActive(false);
            }
        }


        //세트 버프
        if (setTableData != null) {
            // Every bonus row is hidden first, so rows left over from a set that had more bonuses
            // do not stay visible.
            for (int i = 0; i < _lblSetOptions.Length; i++) {
                _lblSetOptions[i].gameObject.SetActive(false);
            }

            // index counts only bonuses that were actually written, so rows stay packed: if option
            // 1 is kNONE_OPTION or has no OptionTable entry and option 2 resolves, option 2 lands
            // in row 0.
            int index = 0;
            OptionTableData optTableData = null;

            // 옵션1
            if (setTableData.Set_Opt1_Type != OptionTypeEnum.kNONE_OPTION) {
                optTableData = OptionTable.GetPropertyFromOptionType(setTableData.Set_Opt1_Type);
                if (optTableData != null) {
                    _lblSetOptions[index].gameObject.SetActive(true);
                    _lblSetOptions[index].text = optTableData.Name;
                    // The wear count for this bonus is formatted into the label_item_set language
                    // string and shown in the row's static label.
                    _lblStaticSet[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_item_set"), setTableData.Set_Opt1_WearNo);

                    // A Divide_1 of 1 shows the raw state as a whole number with group separators,
                    // so 1500 becomes 1,500 under an English culture. Any other Divide_1 divides
                    // by 100 and appends a percent sign with up to two decimals, so 250 becomes
                    // 2.5% and 1000 becomes 10%.
                    _lblSetOptionValues[index].text = (optTableData.Divide_1 == 1) ? setTableData.Set_Opt1_State.ToString("N0") : (setTableData.Set_Opt1_State / 100f).ToString("0.##") + "%";
                    index++;
                }
                optTableData = null;
            }

            // 옵션2
            if (setTableData.Set_Opt2_Type != OptionTypeEnum.kNONE_OPTION) {
                optTableData = OptionTable.GetPropertyFromOptionType(setTableData.Set_Opt2_Type);
                if (optTableData != null) {
                    _lblSetOptions[index].gameObject.SetActive(true);
                    _lblSetOptions[index].text = optTableData.Name;
                    _lblStaticSet[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_item_set"), setTableData.Set_Opt2_WearNo);

                    _lblSetOptionValues[index].text = (optTableData.Divide_1 == 1) ? setTableData.Set_Opt2_State.ToString("N0") : (setTableData.Set_Opt2_State / 100f).ToString("0.##") + "%";
                    index++;
                }
                optTableData = null;
            }

            // 옵션3
            if (setTableData.Set_Opt3_Type != OptionTypeEnum.kNONE_OPTION) {
                optTableData = OptionTable.GetPropertyFromOptionType(setTableData.Set_Opt3_Type);
                if (optTableData != null) {
                    _lblSetOptions[index].gameObject.SetActive(true);
                    _lblSetOptions[index].text = optTableData.Name;
                    _lblStaticSet[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_item_set"), setTableData.Set_Opt3_WearNo);

                    _lblSetOptionValues[index].text = (optTableData.Divide_1 == 1) ? setTableData.Set_Opt3_State.ToString("N0") : (setTableData.Set_Opt3_State / 100f).ToString("0.##") + "%";
                    index++;
                }
                optTableData = null;
            }

            // 옵션4
            if (setTableData.Set_Opt4_Type != OptionTypeEnum.kNONE_OPTION) {
                optTableData = OptionTable.GetPropertyFromOptionType(setTableData.Set_Opt4_Type);
                if (optTableData != null) {
                    _lblSetOptions[index].gameObject.SetActive(true);
                    _lblSetOptions[index].text = optTableData.Name;
                    _lblStaticSet[index].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_item_set"), setTableData.Set_Opt4_WearNo);

                    _lblSetOptionValues[index].text = (optTableData.Divide_1 == 1) ? setTableData.Set_Opt4_State.ToString("N0") : (setTableData.Set_Opt4_State / 100f).ToString("0.##") + "%";
                    index++;
                }
                optTableData = null;
            }
        }
    }

    //세트 카드 만들기, obj 선을 만들자
    void CreateBasicCard() {
        // The array is allocated only on the first call and a later call returns at once, so cards
        // are never instantiated twice under the same roots.
        if (_itemCards == null) {
            _itemCards = new ManageItemCard[SET_CARD_MAX];
        } else {
            return;
        }

        for (int i = 0; i < SET_CARD_MAX; i++) {
            // NGUITools.AddChild instantiates the prefab as a child of root i, and the
            // ManageItemCard component on the new object is stored for slot i.
            GameObject obj = NGUITools.AddChild(_objItemCardRoots[i], _objItemCardPrefab);
            _itemCards[i] = obj.GetComponent<ManageItemCard>();
        }
    }

    /// <summary>
    /// Closing goes through the owning popup rather than Hide, and with no owner assigned the click
    /// does nothing.
    /// </summary>
    public void OnClickClose() {
        if (_equipInfoPopupUI != null) {
            _equipInfoPopupUI.OnClickClose();
        }
    }
}
