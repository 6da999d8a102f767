/// <summary>
/// Costume equip results: kSuccess is 0, and 1 means the costume was not bought yet.
/// </summary>
public enum Costume_Equip_Result
{
    kSuccess = 0,
    kNotBuy = 1,
}
