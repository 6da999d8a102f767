/// <summary>
/// The result codes match S2C_UpgradeTownObject's enum, 0 through 5, but this reply carries only a
/// result and a uid with no material count.
/// </summary>
public class S2C_UpgradeTownObjectCash {
    public enum S2C_UPGRADE_TOWN_OBJECT_RESULT {
        S2C_UPGRADE_TOWN_OBJECT_RESULT_SUCCESS = 0,
        S2C_UPGRADE_TOWN_OBJECT_RESULT_FAIL_DB_ERROR,
        S2C_UPGRADE_TOWN_OBJECT_RESULT_FAIL_UID_NOT_EXIST,
        S2C_UPGRADE_TOWN_OBJECT_RESULT_FAIL_UPGRADE_PRECONDITION_NOT_SATISFIED,
        S2C_UPGRADE_TOWN_OBJECT_RESULT_FAIL_MATERIAL_NOT_ENOUGH,
        S2C_UPGRADE_TOWN_OBJECT_RESULT_FAIL_LACK_OF_CASH, //Immediate success by cash event
    };

    public int result; // S2C_UPGRADE_TOWN_OBJECT_RESULT
    public int uid;
}
