/*
 * Fills a singleton popup describing an event package from a StoreTableData row, including its
 * title, price, icons and contained items. SetData builds two parallel lists of item IDs and
 * counts. It then walks them by index into the _obj_Product, _label_Product_Name and
 * _label_Product_Count arrays, so each array must be at least as long as the list. GetItemCount
 * turns each count into display text according to the item's type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopUIMonthEventPopup : MonoBehaviour {

    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its own GameObject in Awake.
    /// </summary>
    public static ShopUIMonthEventPopup Instance;

    public UILabel _static_Label_ShopUI_Event_Explain;
    public UILabel _static_Label_ShopUI_Event_Buy;

    public UILabel _label_Title;
    public UILabel _label_Price;
    public UILabel[] _label_Product_Name;
    public UILabel[] _label_Product_Count;


    public UISprite _image_Product_Icon;
    public UISprite _image_Product_Price_Icon;
    public GameObject _obj_ios_test_product_images;
    public GameObject[] _obj_Product;

    private StoreTableData _data;
    /// <summary>
    /// Parallel lists in which index i of the counts belongs to index i of the IDs; SetData clears
    /// and rebuilds both on every call.
    /// </summary>
    private List<int> _list_SellItem_Id = new List<int>();
    private List<int> _list_SellItem_Count = new List<int>();

    void Awake()
    {
        if (Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
    }

    public void SetData(StoreTableData data)
    {
        _data = data;

        _list_SellItem_Id.Clear();
        _list_SellItem_Count.Clear();


        // Hides all product rows first, so rows past the new list's length do not keep an earlier
        // call's content.
        for(int i = 0; i < _obj_Product.Length; i++)
        {
            _obj_Product[i].gameObject.SetActive(false);
        }

        // EventType 1 lists the first sell item plus seven first-time items, 8 entries in all; any
        // other type lists six sell items, so the product arrays need 8 or 6 entries respectively.
        if(data.EventType == 1)
        {
            _list_SellItem_Id.Add(data.SellItemID_1);
            _list_SellItem_Id.Add(data.FirstTimeItemID_1);
            _list_SellItem_Id.Add(data.FirstTimeItemID_2);
            _list_SellItem_Id.Add(data.FirstTimeItemID_3);
            _list_SellItem_Id.Add(data.FirstTimeItemID_4);
            _list_SellItem_Id.Add(data.FirstTimeItemID_5);
            _list_SellItem_Id.Add(data.FirstTimeItemID_6);
            _list_SellItem_Id.Add(data.FirstTimeItemID_7);

            _list_SellItem_Count.Add(data.SellItemCount_1);
            _list_SellItem_Count.Add(data.FirstTimeItemIDCount_1);
            _list_SellItem_Count.Add(data.FirstTimeItemIDCount_2);
            _list_SellItem_Count.Add(data.FirstTimeItemIDCount_3);
            _list_SellItem_Count.Add(data.FirstTimeItemIDCount_4);
            _list_SellItem_Count.Add(data.FirstTimeItemIDCount_5);
            _list_SellItem_Count.Add(data.FirstTimeItemIDCount_6);
            _list_SellItem_Count.Add(data.FirstTimeItemIDCount_7);
        }
        else
        {
            _list_SellItem_Id.Add(data.SellItemID_1);
            _list_SellItem_Id.Add(data.SellItemID_2);
            _list_SellItem_Id.Add(data.SellItemID_3);
            _list_SellItem_Id.Add(data.SellItemID_4);
            _list_SellItem_Id.Add(data.SellItemID_5);
            _list_SellItem_Id.Add(data.SellItemID_6);

            _list_SellItem_Count.Add(data.SellItemCount_1);
            _list_SellItem_Count.Add(data.SellItemCount_2);
            _list_SellItem_Count.Add(data.SellItemCount_3);
            _list_SellItem_Count.Add(data.SellItemCount_4);
            _list_SellItem_Count.Add(data.SellItemCount_5);
            _list_SellItem_Count.Add(data.SellItemCount_6);
        }

        if(_static_Label_ShopUI_Event_Buy != null)
        {
            _static_Label_ShopUI_Event_Buy.text = InGameMessageTable.GetPropertyFromLanguage("_static_Label_ShopUI_Event_Buy");
        }
        if(_static_Label_ShopUI_Event_Explain != null)
        {
            _static_Label_ShopUI_Event_Explain.text = InGameMessageTable.GetPropertyFromLanguage("_static_Label_ShopUI_Month_Explain");
        }
        if(_label_Title != null)
        {
            _label_Title.text = data.Name;
        }
        if(_image_Product_Price_Icon != null)
        {
            _image_Product_Price_Icon.spriteName = data.PriceItemIcon;
        }
        if(_image_Product_Icon != null)
        {
            _obj_ios_test_product_images.gameObject.SetActive(false);
            _image_Product_Icon.gameObject.SetActive(true);

            _image_Product_Icon.spriteName = data.SellItemIcon;
        }
        if(_label_Price != null)
        {
            // CashWon uses "N0", so 9900 shows as "9,900" under a comma-grouping culture.
            _label_Price.text = data.CashWon.ToString("N0");
        }

        for (int i = 0; i < _list_SellItem_Id.Count; i++)
        {
            // An ID of 0 marks an empty entry and hides its row. A non-zero ID must exist in the
            // item table, since its Name and ItemType are read without a null check.
            if(_list_SellItem_Id[i].Equals(0) == false)
            {
                _obj_Product[i].gameObject.SetActive(true);

                if (_label_Product_Name[i] != null)
                {
                    _label_Product_Name[i].text = Table<ItemTableData>.GetProperty(_list_SellItem_Id[i]).Name;
                }
                if (_label_Product_Count[i] != null)
                {
                    _label_Product_Count[i].text = GetItemCount(_list_SellItem_Id[i], _list_SellItem_Count[i]);
                }
            }
            else
            {
                _obj_Product[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Draw-type items (material, equipment, hero) place the count inside a localized message.
    /// Plunder speed items show no count, and any other type shows the bare number, so 5 becomes
    /// "5".
    /// </summary>
    public string GetItemCount(int itemID, int count)
    {
        ItemTypeEnum item_type = Table<ItemTableData>.GetProperty(itemID).ItemType;
        switch (item_type)
        {
            case ItemTypeEnum.kDrawMaterial:
            case ItemTypeEnum.kDrawEquip:
            case ItemTypeEnum.kDrawHero:
                return string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueHeroRandomeLvCount"), count);
            case ItemTypeEnum.kPlunderSpeed:
                return string.Empty;
            default:
                return count.ToString();
        }
    }
}
