/// <summary>
/// Reply with a result and a target's uid, nickname, town table id, objects and defence win and
/// loss counts.
/// </summary>
public class S2C_Town_Daily_Battle_Start {
    public int result;
    public string uid;
    public string nickname;
    public int town_table_id;
    public TownObjectInfo[] town_objects;
    public int defence_win_count;
    public int defence_lose_count;
}
