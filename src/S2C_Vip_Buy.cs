/// <summary>
/// Reply with an int result: 0 for success, 1 when the purchase cannot be made.
/// </summary>
public class S2C_Vip_Buy {
    public enum S2C_VIP_BUY_RESULT {
        S2C_VIP_BUY_RESULT_SUCCESS = 0, S2C_VIP_BUY_RESULT_FAIL_CANNOT_BUY = 1
    };
    public int result; // S2C_VIP_BUY_RESULT
}
