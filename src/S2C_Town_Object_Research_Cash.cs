/// <summary>
/// Reply with an int result and a research id.
/// </summary>
public class S2C_Town_Object_Research_Cash {
    public int result;
    public int research_id;
}
