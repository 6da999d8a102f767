/// <summary>
/// Outcome of a bingo request: success is 0 and notEnvent is 1.
/// </summary>
public enum BingoResult
{
    success = 0,
    notEnvent = 1,
}
