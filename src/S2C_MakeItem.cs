/// <summary>
/// Reply with a result, table type, table id and prefix id, plus a MakeItemInfo array whose entries
/// repeat those four fields.
/// </summary>
public class S2C_MakeItem {
    public int result;
    public int table_type;
    public int make_item_table_id;
    public int prefix_id;
    public MakeItemInfo[] make_item_list;
}

public class MakeItemInfo {
    public int result;
    public int table_type;
    public int make_item_table_id;
    public int prefix_id;
}
