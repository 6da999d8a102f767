/// <summary>
/// Carries an int array portion_uids and an auto-skill flag.
/// </summary>
public class C2S_Town_Daily_Battle_PlayStart {
    public int[] portion_uids;
    public bool is_auto_skill;
}
