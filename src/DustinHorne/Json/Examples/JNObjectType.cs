/*
 * Tags an object as base class (0) or subclass (1).
 */
namespace DustinHorne.Json.Examples
{
	public enum JNObjectType
	{
		BaseClass = 0,
		SubClass = 1,
	}
}
