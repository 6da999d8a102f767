/// <summary>
/// Carries one string, last_uid.
/// </summary>
public class C2S_Town_Battle_EnemmyChange {
    public string last_uid;
}
