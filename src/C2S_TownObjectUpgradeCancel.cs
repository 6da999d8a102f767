/// <summary>
/// Holds one int uid.
/// </summary>
public class C2S_TownObjectUpgradeCancel {
    public int uid;
}
