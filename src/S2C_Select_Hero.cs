/// <summary>
/// Reply with an int result (0 for success, 1 to 3 for failures) and an attribute value.
/// </summary>
public class S2C_Select_Hero {
    public enum S2C_SELECT_HERO_RESULT {
        S2C_SELECT_HERO_RESULT_SUCCESS = 0, S2C_SELECT_HERO_RESULT_FAIL_EQUIP, S2C_SELECT_HERO_RESULT_FAIL_VALIDATE, S2C_SELECT_HERO_RESULT_FAIL_SOULSTONE
    };
    public int result; // S2C_SELECT_HERO_RESULT
    public int attribute;
}
