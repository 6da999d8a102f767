/// <summary>
/// Indexes of HeroUIInfo's team buttons.
/// </summary>
public enum TEAMBUTTON
{
	ADD = 0,
	REMOVE,
	CHANGELEADER,
}
