/// <summary>
/// Carries four strings: an order id, rsJson, rsSignature and os.
/// </summary>
public class C2S_Inapp_Purchase {
    public string order_id;
    public string rsJson;
    public string rsSignature;
    public string os;
}
