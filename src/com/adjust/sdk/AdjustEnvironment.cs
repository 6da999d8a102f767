/*
 * Selects the Adjust SDK's sandbox (0) or production (1) environment.
 */
namespace com.adjust.sdk
{
	public enum AdjustEnvironment
	{
		Sandbox = 0,
		Production = 1,
	}
}
