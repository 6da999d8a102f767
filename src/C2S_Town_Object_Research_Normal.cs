/// <summary>
/// Carries one int research id.
/// </summary>
public class C2S_Town_Object_Research_Normal {
    public int research_id;
}
