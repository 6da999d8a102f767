
/// <summary>
/// Equip request by costume uid; the reply returns a result code and echoes the uid.
/// </summary>
public class C2S_Costume_Equip
{
	public int costume_uid;
}

public class S2C_Costume_Equip
{
	public int result;
    public int costume_uid;
}
