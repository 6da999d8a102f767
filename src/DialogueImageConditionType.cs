/// <summary>
/// Dialogue image display states: hidden is 0, active is 1 and deactivated is 2.
/// </summary>
public enum DialogueImageConditionType
{
    kHide = 0,
    kActive = 1,
    kDeActive = 2,
}
