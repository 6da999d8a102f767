/// <summary>
/// Stage difficulty levels, numbered 0 to 2 in the order they are declared.
/// </summary>
public enum AdvStageLevel
{
    kNormal,
    kHard,
    kHell,
}
