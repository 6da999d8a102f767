using System.Collections.Generic;

/// <summary>
/// Town reply whose town_table_id setter also loads the matching TownTableData into tableData. It
/// also carries objects, protection seconds, a guardian uid and two int-to-int research maps.
/// </summary>
public class S2C_Town_Info {
    private int _town_table_id;
    public int town_table_id {
        get { return _town_table_id; }
        set {
            _town_table_id = value;
            tableData = Table<TownTableData>.GetProperty( _town_table_id);
        }
    }
    public TownTableData tableData;
    public TownObjectInfo[] town_objects;
    public int protective_time_seconds;
    public int open_guardian_uid;
    public Dictionary<int, int> research_complete_group_id_list;
    public Dictionary<int, int> single_research_list;
}
