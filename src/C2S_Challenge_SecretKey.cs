
/// <summary>
/// Request naming a tower type, group and floor index, paired with a reply carrying a result code
/// and secretkey_count.
/// </summary>
public class C2S_Challenge_SecretKey
{
    public int tower_type;
    public int group_id;
    public int floor_idx;
}

public class S2C_Challenge_SecretKey
{
	public int result;
	public int secretkey_count;
}
