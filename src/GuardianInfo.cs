/// <summary>
/// Guardian record whose table_id setter also looks up GuardianTableData, so _tableData follows
/// each new id. Writing _tableId directly skips that lookup.
/// </summary>
public class GuardianInfo {
    public GuardianTableData _tableData;
    public int _tableId;
    public int table_id{get{return _tableId;} set {_tableId = value; _tableData = Table<GuardianTableData>.GetProperty(_tableId); }}

    public int level = 1;
    public float lastSummonTime;
}
