/// <summary>
/// Results of a second item get: success, not enough ruby, or invalid session.
/// </summary>
public enum AdvSecondGetItemResult
{
    kAdvSecondGetItemSuccess = 0,
    kAdvSecondGetItemNotEnoughRuby = 1,
    kAdvSecondGetItemInvalidSesion = 2,
}
