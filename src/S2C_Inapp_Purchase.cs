/// <summary>
/// Reply whose int result uses 0 for success and 1 for a bad argument, then 2 and 3 for invalid and
/// replayed receipts.
/// </summary>
public class S2C_Inapp_Purchase {
    public enum S2C_INAPP_PURCHASE_RESULT {
        S2C_INAPP_PURCHASE_RESULT_SUCCESS = 0, S2C_INAPP_PURCHASE_RESULT_BAD_ARGUMENT = 1, S2C_INAPP_PURCHASE_RESULT_INVALID_RECEIPT, S2C_INAPP_PURCHASE_RESULT_REPLAY_RECEIPT
    };
    public int result; // S2C_INAPP_PURCHASE_RESULT
}
