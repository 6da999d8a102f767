/// <summary>
/// Carries one int, reward_type.
/// </summary>
public class C2S_Town_Daily_Battle_Get_Reward {
    public int reward_type;
}
