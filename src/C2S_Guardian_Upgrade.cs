/// <summary>
/// The request holds a table id. The reply returns it with an int result, next to a nested enum
/// whose codes run from 0 (success) to 3.
/// </summary>
public class C2S_Guardian_Upgrade {
    public int table_id;
}

public class S2C_Guardian_Upgrade {
    public enum S2C_GUARDIAN_UPGRADE_RESULT {
        S2C_GUARDIAN_UPGRADE_RESULT_SUCESS = 0,
        S2C_GUARDIAN_UPGRADE_RESULT_FAIL_DB_ERROR,
        S2C_GUARDIAN_UPGRADE_RESULT_FAIL_MATERIAL_NOT_ENOUGH,
        S2C_GUARDIAN_UPGRADE_RESULT_FAIL_INVALID_TABLE_ID,
    }
    public int result;
    public int table_id;
}
