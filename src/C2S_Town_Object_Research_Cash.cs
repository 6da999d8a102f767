/// <summary>
/// Carries one int research id.
/// </summary>
public class C2S_Town_Object_Research_Cash {
    public int research_id;
}
