/// <summary>
/// Slots of one evolution condition's flags: COUNT is set when the condition is met, marks start
/// at MARK_NUMBER.
/// </summary>
public enum MARK
{
	COUNT = 0,
	MARK_NUMBER,
}
