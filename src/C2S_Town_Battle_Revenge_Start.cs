/// <summary>
/// Carries one history uid.
/// </summary>
public class C2S_Town_Battle_Revenge_Start {
    public int history_uid;
}
