/// <summary>
/// Carries an is_attack flag and a history uid.
/// </summary>
public class C2S_Town_Battle_History {
    public bool is_attack;
    public int history_uid;
}
