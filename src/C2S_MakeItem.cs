/// <summary>
/// Carries a make-item table id and a count to make.
/// </summary>
public class C2S_MakeItem {
    public int make_item_table_id;
    public int make_item_count;
}
