/// <summary>
/// Carries a plunder schedule id, a seq, an auth key, and DestroyTownObjectInfo entries for the
/// destroyed objects.
/// </summary>
public class C2S_Goblin_BattleEnd {
    public int plunder_schedule_id;
    public int seq;
    public DestroyTownObjectInfo[] destroy_object_info;
    public string auth_key;
}
