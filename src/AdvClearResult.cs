/// <summary>
/// Results for clearing an adventure; auth-key failures use codes 101 and 102.
/// </summary>
public enum AdvClearResult
{
    kAdvClearSuccess = 0,
    kAdvClearFail = 1,
    kAdvClearInvalidSession = 2,
    kAdvClearHack = 3,
    kNotAuthKey = 101,
    kDifferentAuthKey = 102,
}
