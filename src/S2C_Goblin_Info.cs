/// <summary>
/// Reply listing GoblinInfo entries (table id, end time, schedule id, seq) and Event_Info entries
/// (event id, end time).
/// </summary>
public class S2C_Goblin_Info {
    public GoblinInfo[] goblin_info;
    public Event_Info[] event_list;
}

public class GoblinInfo
{
    public int table_id;
    public float end_time;
    public int plunder_schedule_id;
    public int seq;
}

public class Event_Info
{
    public int event_id;
    public float end_time;
}
