/// <summary>
/// Carries a history uid, a daily-list flag, a guild id and an auth key. DestroyTownObjectInfo
/// entries give each object's uid, points and destroy rate.
/// </summary>
public class C2S_Town_Battle_End {
    public int history_uid;
    public bool is_daily_list;
    public DestroyTownObjectInfo[] destroy_object_info;
    public string guild_id;
    public string auth_key;
}

public class DestroyTownObjectInfo {
    public int uid;
    public int get_point;
    public int destroy_rate;
}
