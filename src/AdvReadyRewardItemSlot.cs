/*
 * Shows a reward icon for a table id. tableType picks the table and atlas: hero rows use
 * hero_atlas, while equipment and item rows use item_atlas.
 */
using UnityEngine;

public class AdvReadyRewardItemSlot : MonoBehaviour {

    public UISprite sprite_reward_item_icon;

    public UIAtlas item_atlas;

    public UIAtlas hero_atlas;

    /// <summary>
    /// Holds the last row looked up for each kind; SetData overwrites only the field for the
    /// current type.
    /// </summary>
    ItemTableData item_table_data;
    HeroTableData hero_table_data;
    EquipItemTableData equip_item_table_data;
    void Awake()
    {
    }

    public void SetDraggableCamera(UIDraggableCamera camera)
    {
    }

    public void SetData(int tableId, int tableType)
    {
        // tableType is cast to rewardTableType, and any value outside the three handled cases
        // leaves the icon unchanged.
        switch ((rewardTableType)tableType)
        {
            case rewardTableType.kHero:
                hero_table_data = Table<HeroTableData>.GetProperty(tableId);
                sprite_reward_item_icon.atlas = hero_atlas;
                sprite_reward_item_icon.spriteName = hero_table_data.IconID;
                break;
            case rewardTableType.kEquipItem:
                equip_item_table_data = Table<EquipItemTableData>.GetProperty(tableId);
                sprite_reward_item_icon.atlas = item_atlas;
                sprite_reward_item_icon.spriteName = equip_item_table_data.Icon_Name;
                break;
            case rewardTableType.kItem:
                item_table_data = Table<ItemTableData>.GetProperty(tableId);
                sprite_reward_item_icon.atlas = item_atlas;
                sprite_reward_item_icon.spriteName = item_table_data.IconID;
                break;
            default:
                break;
        }
    }
}
