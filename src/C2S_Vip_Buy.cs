/// <summary>
/// Carries one vip_table_id.
/// </summary>
public class C2S_Vip_Buy {
    public int vip_table_id;
}
