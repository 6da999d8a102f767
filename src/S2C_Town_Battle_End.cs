using System.Collections.Generic;

/// <summary>
/// Reply with battle result, score, destroyed-object entries, a bonus item id and count, an
/// int-to-int event_bonus_materiels map and two counts.
/// </summary>
public class S2C_Town_Battle_End {
    public int battle_result;
    public int get_score;
    public DestroyTownObjectInfo[] destroy_object_info;
    public int bonus_item_id;
    public int bonus_item_count;
    public Dictionary<int, int> event_bonus_materiels;
    public int eventGartherItemCount;
    public int soulstone_count;
}
