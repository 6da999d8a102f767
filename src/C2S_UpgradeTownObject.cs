/// <summary>
/// Holds one int uid.
/// </summary>
public class C2S_UpgradeTownObject {
    public int uid;
}
