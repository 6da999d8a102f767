/// <summary>
/// The request carries a guardian table id and a gem count. The reply holds an int result alongside
/// a nested enum of codes 0 to 3, the table id, and a level that defaults to 1.
/// </summary>
public class C2S_Guardian_LevelUpCash {
    public int table_id;
    public int gemCount;
}

public class S2C_Guardian_LevelUpCash {
    public enum S2C_GUARDIAN_LEVELUP_RESULT {
        S2C_GUARDIAN_LEVELUP_RESULT_SUCESS = 0,
        S2C_GUARDIAN_LEVELUP_RESULT_FAIL_DB_ERROR,
        S2C_GUARDIAN_LEVELUP_RESULT_FAIL_MATERIAL_NOT_ENOUGH,
        S2C_GUARDIAN_LEVELUP_RESULT_FAIL_INVALID_TABLE_ID
    }
    public int result;
    public int table_id;
    public int level = 1;
}
