/// <summary>
/// Reply with an int result, a uid and a town object table id. The nested enum gives 0 for success,
/// then 1 to 3 for cash, database and condition failures.
/// </summary>
public class S2C_ImmediateUpgradeTownObject {
    public enum S2C_IMMEDIATE_UPGRADE_TOWN_OBJECT_RESULT {
        S2C_IMMEDIATE_UPGRADE_TOWN_OBJECT_RESULT_SUCCESS = 0, 
        S2C_IMMEDIATE_UPGRADE_TOWN_OBJECT_RESULT_LACK_OF_CASH, 
        S2C_IMMEDIATE_UPGRADE_TOWN_OBJECT_RESULT_FAIL_DB_ERROR,
        S2C_IMMEDIATE_UPGRADE_TOWN_OBJECT_RESULT_FAIL_CONDITION_NOT_SATISFIED
    };

    public int result; // S2C_UPGRADE_TOWN_OBJECT_RESULT
    public int uid;
    public int town_object_table_id;
}
