/// <summary>
/// Table use flags: 0 means use (사용), 1 means not used.
/// </summary>
public enum CommonCheck
{
    USE = 0,
}
