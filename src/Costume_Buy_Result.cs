/// <summary>
/// Costume purchase results: success, not enough gem or gold, or already bought.
/// </summary>
public enum Costume_Buy_Result
{
    kSuccess = 0,
    kNotEnoughGem = 1,
    kAlreadyBuy = 2,
    kNotEnoughGold = 3,
}
