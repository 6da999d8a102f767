/// <summary>
/// Carries one string uid.
/// </summary>
public class C2S_Town_Daily_Battle_Start {
    public string uid;
}
