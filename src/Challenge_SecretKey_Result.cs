/// <summary>
/// Secret floor key results run from 0 to 4, with DB_ERROR fixed at 99.
/// </summary>
public enum Challenge_SecretKey_Result
{
    SUCCESS,
    NOT_ENOUGH_KEY,
    NOT_SECRET_FLOOR,
    CANNOT_OPEN_SECRET_FLOOR,
    CANNOT_SELECT_DIFFICULTY,

    DB_ERROR = 99,
}
