/// <summary>
/// Reply with an int result, a uid and a missing material count. The enum runs from 0 for success
/// to 5, with 4 for too few materials and 5 for lack of cash.
/// </summary>
public class S2C_UpgradeTownObject {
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
    public int lack_material_count;
}
