/// <summary>
/// Challenge clear reply with a result code, clear time and next floor.
/// </summary>
public class S2C_ChallengeClear
{
    public int Result;
    public int clear_time;
    public int next_floor;
}
