/*
 * Shows one reward as an icon plus either a row of grade stars or a count label. Set picks the
 * table and atlas from the reward's type string. The grade read from that table then decides
 * between stars and a count. Empty hides the icon, label and stars, and the next Set enables the
 * icon and label again.
 */
using UnityEngine;

public class AdvCleanUpResultItemSlot : MonoBehaviour {

    public UISprite _iconSprite;
    public UIAtlas _petAtlas;
    public UILabel _label_Count;
    public UISprite[] _starSprite;

    public void Set(RewardItem _rewardItem)
    {
        int itemId = _rewardItem.getItemId;
        int itemCount = _rewardItem.getItemCount;

        _iconSprite.enabled = true;
        _label_Count.enabled = true;

        int star = 0;

        // Each reward kind switches the icon to its own atlas: hero, pet, or item.
        if (_rewardItem.getItemType.Equals("hero"))
        {
            HeroTableData _heroData = Table<HeroTableData>.GetProperty(itemId);

            // If no table row is found, the previous atlas and sprite stay in place and star stays
            // at 0.
            if (_heroData != null)
            {
                _iconSprite.atlas = LinkObjects.Instance.HeroAtlas;
                _iconSprite.spriteName = _heroData.IconID;
                star = _heroData.Grade;
            }
        }
        else if(_rewardItem.getItemType.Equals("pet"))
        {
            PetTableData _petData = Table<PetTableData>.GetProperty(itemId);
            if (_petData != null)
            {
                _iconSprite.atlas = _petAtlas;
                _iconSprite.spriteName = _petData.IconID;
                star = _petData.Grade;
            }
        }
        else if(_rewardItem.getItemType.Equals("equip"))
        {
            EquipItemTableData _itemData = Table<EquipItemTableData>.GetProperty(itemId);
            if (_itemData != null)
            {
                _iconSprite.atlas = LinkObjects.Instance.ItemAtlas;
                _iconSprite.spriteName = _itemData.Icon_Name;
                star = _itemData.Star;
            }
        }
        else
        {
            ItemTableData _itemData = Table<ItemTableData>.GetProperty(itemId);
            if(_itemData != null)
            {
                _iconSprite.atlas = LinkObjects.Instance.ItemAtlas;
                _iconSprite.spriteName = _itemData.IconID;
                star = _itemData.Grade;
            }
        }

        // A grade of 0 switches to the count display. The count text comes from the ItemTableData
        // row for the same id, whatever the reward type was, and if no such row exists the label
        // keeps its previous text.
        if(star == 0)
        {
            for (int i = 0;i < _starSprite.Length;++i)
            {
                _starSprite[i].gameObject.SetActive(false);
            }

            ItemTableData _itemData = Table<ItemTableData>.GetProperty(itemId);
            if(_itemData != null)
            {
                // Gold shows a bare number with grouping, so 12345 appears as "12,345"; other
                // items get an "x" prefix, as in "x12,345".
                if(_itemData.ItemType == ItemTypeEnum.kGold)
                {
                    _label_Count.text = string.Format("{0}",itemCount.ToString("#,##0"));
                    _label_Count.gameObject.SetActive(true);
                }
                else
                {
                    _label_Count.text = string.Format("x{0}",itemCount.ToString("#,##0"));
                }
            }
        }
        else
        {
            for (int i = 0; i < _starSprite.Length; ++i)
            {
                // Lights stars up to the grade; for example, grade 3 with five sprites shows the
                // first three and hides the last two.
                _starSprite[i].gameObject.SetActive((star > i) ? true : false);
            }

            _label_Count.text = string.Empty;
        }
    }

    public void Empty()
    {
        // Disables the components rather than deactivating the objects; Set re-enables both.
        _iconSprite.enabled = false;
        _label_Count.enabled = false;

        for (int i = 0; i < _starSprite.Length; ++i)
        {
            _starSprite[i].gameObject.SetActive(false);
        }
    }
}
