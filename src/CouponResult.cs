/// <summary>
/// Coupon redeem results, codes 0 to 6, with kSuccess as 0.
/// </summary>
public enum CouponResult
{
    kSuccess = 0,
    kAlreadyUseCoupon = 1,
    kInvalidCoupon = 2,
    kOverDue = 3,
    kAlreadyUseAccount = 4,
    kLimitAccountLevel = 5,
    kLimitMaxUseCount = 6,

}
