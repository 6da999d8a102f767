using UnityEngine;

/// <summary>
/// Debug helpers for states that should not happen.
/// </summary>
public class Dbg
{
	/// <summary>
	/// Pauses the editor so the unexpected state can be inspected; a player build goes on.
	/// </summary>
	public static void DebugBreak()
	{
		Debug.Break();
	}
}
