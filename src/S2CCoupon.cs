using UnityEngine;

/// <summary>
/// Coupon redemption request carrying the user ids.
/// </summary>
public class C2S_Coupon
{
    //쿠폰 코드
    public string coupon;
    public string hsp_member_number;
    public string server_member_id;
}


public class S2C_Coupon
{
    //쿠폰 결과 코드
    public int result;
}
