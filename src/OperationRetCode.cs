/// <summary>
/// Results from STOVE_ERROR_FIRST up are platform errors, shown with the StoveError message.
/// </summary>
public enum OperationRetCode
{
    STOVE_ERROR_FIRST = 999,
}
