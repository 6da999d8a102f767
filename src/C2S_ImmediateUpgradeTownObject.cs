/// <summary>
/// Single-field message holding one int uid.
/// </summary>
public class C2S_ImmediateUpgradeTownObject {
    public int uid;
}
