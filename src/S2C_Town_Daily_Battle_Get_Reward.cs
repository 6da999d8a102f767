/// <summary>
/// Reply holding one int result.
/// </summary>
public class S2C_Town_Daily_Battle_Get_Reward {
    public int result;
}
