/// <summary>
/// The three evolution conditions, indexes of the condition arrays.
/// </summary>
public enum EVOLUTIONCONDITION
{
	kSame = 0,
	kEvolution,
	kMeterial,
}
