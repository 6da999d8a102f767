/// <summary>
/// State of one action mark of HeroUIInfo.CheckMarkPossible.
/// </summary>
public enum MARK_POSSIBLE
{
	IMPOSSIBLE = 0,
	POSSIBLE,
	FROM_PLACE,
	NONE,
}
