/// <summary>
/// Result codes of S2C_Costume_Limit.
/// </summary>
public enum CostumeLimitResult
{
	kSuccess = 0,
	kBaseHeroError,
	kConfigError,
	kLimitError,
}
