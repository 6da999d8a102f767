/// <summary>
/// Carries one string user_id.
/// </summary>
public class C2S_Someone_Hero {
    public string user_id;
}
