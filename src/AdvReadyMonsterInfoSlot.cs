/*
 * Shows a monster's icon and its attribute icon, both taken from table rows for the given monster
 * id.
 */
using UnityEngine;

public class AdvReadyMonsterInfoSlot : MonoBehaviour {

    public UISprite sprite_monster_icon;

    public UISprite sprite_monster_attribute;

    private MonsterTableData _monster_data;

    void Awake()
    {
        // Replaces any icon assigned in the Inspector with the UISprite on this object, which is
        // null if the object has none.
        sprite_monster_icon = this.GetComponent<UISprite>();
    }

    public void SetData(int monsterTableId)
    {
        _monster_data = Table<MonsterTableData>.GetProperty(monsterTableId);

        // An unknown id leaves the previous icons unchanged.
        if (_monster_data == null)
            return;

        if (sprite_monster_icon != null)
        {
            sprite_monster_icon.spriteName = _monster_data.IconID;
        }

        if (sprite_monster_attribute != null)
        {
            // The attribute icon comes from the AttributeTableData row named by the monster row's
            // AttributeID.
            sprite_monster_attribute.spriteName = Table<AttributeTableData>.GetProperty(_monster_data.AttributeID).IconID;
        }

    }

    public void SetDraggableCamera(UIDraggableCamera camera)
    {
    }
}
