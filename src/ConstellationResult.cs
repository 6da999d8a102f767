/// <summary>
/// Results of a constellation request, codes 0 to 6, with kSuccess as 0.
/// </summary>
public enum ConstellationResult
{
    kSuccess = 0,
    kFail = 1,
    kNotEnoughCost = 2,
    kNotEnoughGold = 3,
    kNotEnoughLevel = 4,
    kNotEnoughAccountLevel = 5,
    kAlreadyOpen = 6,
}
