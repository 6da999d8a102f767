/// <summary>
/// VIP purchase result codes, which VipUI casts the buy reply's result to.
/// </summary>
public enum BuyVipResult
{
    kSuccess = 0,
    kNotEnoughVipPoing = 1,
}
