/// <summary>
/// Reply with an object uid, a build end time in seconds and a table id.
/// </summary>
public class S2C_Town_Object_Update_BuildEndTime
{
    public int uid;
    public int build_end_time_seconds;
    public int town_object_table_id;
}
