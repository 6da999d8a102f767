/// <summary>
/// Carries an id and two flags, buy_again and isVerify.
/// </summary>
public class C2S_Shop_Test_Purchase {
    public bool buy_again;
    public int id;
    public bool isVerify;
}
