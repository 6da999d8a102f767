/// <summary>
/// Outcome of drawing a bingo number: Success is 0 and NotEvent is 1.
/// </summary>
public enum BingoGetNumberResult
{
    Success = 0,
    NotEvent,
}
