/// <summary>
/// Paired request and reply: the request names a guardian table id, and the reply returns the
/// result, table id, level (default 1) and missing material count.
/// </summary>
public class C2S_Guardian_LevelUp {
    public int table_id;
}

public class S2C_Guardian_LevelUp {
    public enum S2C_GUARDIAN_LEVELUP_RESULT {
        S2C_GUARDIAN_LEVELUP_RESULT_SUCESS = 0,
        S2C_GUARDIAN_LEVELUP_RESULT_FAIL_DB_ERROR,
        S2C_GUARDIAN_LEVELUP_RESULT_FAIL_MATERIAL_NOT_ENOUGH,
        S2C_GUARDIAN_LEVELUP_RESULT_FAIL_INVALID_TABLE_ID
    }
    public int result;
    public int table_id;
    public int lack_material_count;
    public int level = 1;
}
