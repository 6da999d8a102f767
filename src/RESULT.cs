/// <summary>
/// Result of the castle mission start. The values match the Msg_Mission_Start_Result_N messages.
/// </summary>
public enum RESULT
{
    SUCCESS = 0,
    NOT_FOUND_TABLE = 1,
    ERROR_GEM_COUNT = 2,
}
