/// <summary>
/// Results for starting a boss raid, codes 0 to 4, with success as 0.
/// </summary>
public enum BossRaidStartResult
{
    success = 0,
    kNotEnoughKey = 1,
    kTimeOut = 2,
    kNotEnoughCash = 3,
    kAccountLevel = 4,
}
