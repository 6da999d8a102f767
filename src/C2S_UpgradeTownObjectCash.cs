/// <summary>
/// Carries an object uid and a gem count.
/// </summary>
public class C2S_UpgradeTownObjectCash {
    public int uid;
    public int gemCount;
}
