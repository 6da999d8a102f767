/// <summary>
/// Result codes 0 to 6 returned when an adventure is started.
/// </summary>
public enum AdvStartResult
{
    kAdvStartSuccess = 0,
    kNotEnoughPP = 1,
    kInvalidAdvIdx = 2,
    kNotEnoughGold = 3,
    kAutoLimit = 4,
    kCleanUpEnoughTicket = 5,
    kNotEnoughStar = 6,
}
