/// <summary>
/// Reply with an int result: 0 for success, 1 for fail, 2 for enough.
/// </summary>
public class S2C_ShopUI_Present {
    public enum S2C_SHOPUI_PRESENT_RESULT {
        S2C_SHOPUI_PRESENT_RESULT_SUCCESS = 0, S2C_SHOPUI_PRESENT_RESULT_FAIL = 1, S2C_SHOPUI_PRESENT_RESULT_ENOUGH = 2
    };
    public int result;
}
