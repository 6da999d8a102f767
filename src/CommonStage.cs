/// <summary>
/// Indices into CommonUI._stages. Reward is stage 0, the result card that a draw or a received
/// hero shows.
/// </summary>
public enum CommonStage
{
    Reward = 0,
}
