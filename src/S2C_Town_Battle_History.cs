/// <summary>
/// Reply echoing is_attack with TownBattleHistoryInfo entries. Each entry holds a uid, nickname,
/// attack time in seconds, revenge and connect ints, a logout flag and LootedMateriel type and
/// count pairs.
/// </summary>
public class S2C_Town_Battle_History {
    public bool is_attack;
    public TownBattleHistoryInfo[] history_list;
}

public class LootedMateriel {
    public int type;
    public int count;
}

public class TownBattleHistoryInfo {
    public int history_uid;
    public string uid;
    public string nickname;
    public int attacked_time_seconds;
    public int isRevenged;
    public int destroy_object_count;
    public LootedMateriel[] materiels;
	public bool recent_logout_history;
	public int is_connect;
}
