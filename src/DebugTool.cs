using UnityEngine;

/// <summary>
/// Debug output of the hero screens: DebugTool.DebugLog.Log writes to the Unity console.
/// </summary>
public class DebugTool
{
	public class DebugLog
	{
		public static void Log(string message)
		{
			Debug.Log(message);
		}
	}
}
