/*
 * Fills one row of the accumulated-star reward list. SetRewarItem reads the reward type and picks
 * the hero or item atlas, then looks up the icon and name in the hero, equipment or item table. It
 * then shows the star threshold and toggles the received marker. Start sets the static receive
 * label's localized text once, and SetRewarItem may run before or after it.
 */
using UnityEngine;

public class AccumulateRewarItem : MonoBehaviour {

    public UISprite _itemIcon;
    public UILabel  _itemName;
    public UILabel  _starCount;

    public GameObject _staticReceiveObj;
    public UILabel  _staticlabel_Receive;

    public void Start()
    {
        _staticlabel_Receive.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxTitle");
    }

    public void SetRewarItem(AdvClearPointRewardTableData data, bool isReceive)
    {
        // With null data nothing is touched, so the row keeps whatever it showed before, including
        // the received marker.
        if (data != null)
        {
            string icon = string.Empty;
            string name = string.Empty;
            // RewardType is cast to the lobby's enum. An unmatched type takes the default branch,
            // which uses the item atlas and leaves icon and name empty.
            switch ((QuestLobbyUI.StarRewardType)data.RewardType)
            {
                case QuestLobbyUI.StarRewardType.HERO:
                    _itemIcon.atlas = LinkObjects.Instance.HeroAtlas;
                    HeroTableData hero = Table<HeroTableData>.GetProperty(data.RewardID);
                    // If the table has no row for RewardID, icon and name stay empty strings,
                    // which clears the sprite and name label below.
                    if (hero != null)
                    {
                        icon = hero.IconID;
                        name = hero.Name;
                    }
                    hero = null;
                    break;


                case QuestLobbyUI.StarRewardType.EQUIP_ITEM:
                    _itemIcon.atlas = LinkObjects.Instance.ItemAtlas;
                    EquipItemTableData item = Table<EquipItemTableData>.GetProperty(data.RewardID);
                    if (item != null)
                    {
                        icon = item.Icon_Name;
                        name = item.Name;
                    }
                    item = null;
                    break;


                case QuestLobbyUI.StarRewardType.ITEM:
                    _itemIcon.atlas = LinkObjects.Instance.ItemAtlas;
                    ItemTableData item_data = Table<ItemTableData>.GetProperty(data.RewardID);
                    if (item_data != null)
                    {
                        icon = item_data.IconID;
                        name = item_data.Name;
                    }
                    item_data = null;
                    break;


                default:
                    _itemIcon.atlas = LinkObjects.Instance.ItemAtlas;
                    break;
            }

            _itemIcon.spriteName = icon;
            _itemName.text       = name;
            _starCount.text      = data.ConditionAccrueClearPoint.ToString();

            icon = null;
            name = null;

            // Passing true shows the received overlay, and false hides it.
            _staticReceiveObj.SetActive(isReceive);
        }
    }
}
