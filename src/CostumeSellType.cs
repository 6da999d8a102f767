/// <summary>
/// How a costume is sold, from kNoSell at 0 to kLimitGuild at 4.
/// </summary>
public enum CostumeSellType
{
    kNoSell = 0,
    kAlways = 1,
    kLimitTime = 2,
    kLimitQuest = 3,
    kLimitGuild = 4,
}
