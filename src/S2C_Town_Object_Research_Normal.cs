/// <summary>
/// Reply with an int result, a research id and the remaining time.
/// </summary>
public class S2C_Town_Object_Research_Normal {
    public int result;
    public int research_id;
    public int research_rest_time;
}
