/// <summary>
/// Reply with an int result and a uid. The nested enum lists 0 for success, 1 for a database error
/// and 2 for a missing uid.
/// </summary>
public class S2C_TownObjectUpgradeCancel {
    public enum S2C_TOWN_OBJECT_UPGRADE_CANCEL_RESULT {
        S2C_TOWN_OBJECT_UPGRADE_CANCEL_RESULT_SUCCESS = 0,
        S2C_TOWN_OBJECT_UPGRADE_CANCEL_RESULT_FAIL_DB_ERROR,
        S2C_TOWN_OBJECT_UPGRADE_CANCEL_RESULT_FAIL_UID_NOT_EXIST
    };

    public int result; // S2C_TOWN_OBJECT_UPGRADE_CANCEL_RESULT
    public int uid;
}
