/// <summary>
/// Index of an option slot in the two-slot option arrays of the skill rows.
/// </summary>
public enum OptionNum
{
	FIRST = 0,
	SECOND = 1,
}
