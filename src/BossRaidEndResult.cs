/// <summary>
/// Results for ending a boss raid; auth-key failures use codes 101 and 102.
/// </summary>
public enum BossRaidEndResult
{
    success = 0,
    kNotAuthKey = 101,
    kDifferentAuthKey = 102,
}
