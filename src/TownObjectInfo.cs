/// <summary>
/// Town object record. Setting town_object_table_id also loads TownObjectTableData into tableData,
/// which IsSubGate reads to check for the kGate2, kGate3 or kGate4 types.
/// </summary>
public class TownObjectInfo {
    public int uid;
    public int town_place_index;
    public int town_object_table_id {
        get { return tableID; }
        set{ tableID = value; tableData = Table<TownObjectTableData>.GetProperty( tableID ); }
    }
    /// <summary>
    /// Backing id. Write it through town_object_table_id so that tableData stays in step.
    /// </summary>
    private int tableID;
    public TownObjectTableData tableData;
    public bool is_building;
    public int build_end_time_seconds;
    public int current_make_point;
    public int next_charge_time_seconds;
    public int save_point;
    public HeroInfo[] heros;

    /// <summary>
    /// Returns false when tableData is null, such as when the id was never set or its lookup found
    /// nothing. Any type other than the three gates also gives false.
    /// </summary>
    public bool IsSubGate() {
        if( tableData != null) {
            if( tableData.TownObjectType == TownObjectTypeEnum.kGate2 ||
               tableData.TownObjectType == TownObjectTypeEnum.kGate3 ||
               tableData.TownObjectType == TownObjectTypeEnum.kGate4) {
                return true;
            }
        }
        return false;
    }
}
