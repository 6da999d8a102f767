/// <summary>
/// Reply with an object uid and its current make point.
/// </summary>
public class S2C_Town_Object_Update_MakePoint
{
    public int uid;
    public int current_make_point;
}
