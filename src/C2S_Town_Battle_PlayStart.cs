/// <summary>
/// Carries a history uid and an auto-skill flag.
/// </summary>
public class C2S_Town_Battle_PlayStart {
    public int history_uid;
    public bool is_auto_skill;
}
