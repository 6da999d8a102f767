/// <summary>
/// Reply with daily entries (uid, nickname, isWin as int, castle table id), two reward flags and a
/// vip_free_ticket count.
/// </summary>
public class S2C_Town_Daily_Battle_List {
    public Town_Daily_Battle_List_Info[] daily_list;
    public bool is_get_harf_reward;
    public bool is_get_all_clear_reward;
    public int vip_free_ticket;
}

public class Town_Daily_Battle_List_Info {
    public string uid;
    public string nickname;
    public int isWin;
    public int castle_table_id;
}
