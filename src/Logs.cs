using UnityEngine;

/// <summary>
/// Log lines of the hero screens, passed to the Unity console.
/// </summary>
public class Logs
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
}
