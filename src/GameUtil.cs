using System;
using UnityEngine;

/// <summary>
/// Time texts for the seconds the server sends, and the particle scale of UI character models.
/// </summary>
public class GameUtil
{
	static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// The current time as the server counts it: whole seconds since 1970-01-01 UTC.
	/// </summary>
	public static long GetServerTimeToSeconds()
	{
		return (long)(DateTime.UtcNow - _epoch).TotalSeconds;
	}

	/// <summary>
	/// The two largest units of a span of seconds with their localized unit names, e.g. 3725 gives
	/// "1(Hour) 2(Minute)" and 45 gives "45(Second)". Negative spans show as 0 seconds.
	/// </summary>
	public static string GetTimeString(long seconds)
	{
		TimeSpan span = TimeSpan.FromSeconds(Math.Max(0L, seconds));

		if (span.Days > 0)
			return string.Format("{0}{1} {2}{3}", span.Days, Unit("StaticLabel_Day"), span.Hours, Unit("StaticLabel_Hour"));
		if (span.Hours > 0)
			return string.Format("{0}{1} {2}{3}", span.Hours, Unit("StaticLabel_Hour"), span.Minutes, Unit("StaticLabel_Minute"));
		if (span.Minutes > 0)
			return string.Format("{0}{1} {2}{3}", span.Minutes, Unit("StaticLabel_Minute"), span.Seconds, Unit("StaticLabel_Second"));
		return string.Format("{0}{1}", span.Seconds, Unit("StaticLabel_Second"));
	}

	/// <summary>
	/// Only the largest unit, e.g. 3725 gives "1(Hour)".
	/// </summary>
	public static string GetTimeStringShort(long seconds)
	{
		TimeSpan span = TimeSpan.FromSeconds(Math.Max(0L, seconds));

		if (span.Days > 0)
			return string.Format("{0}{1}", span.Days, Unit("StaticLabel_Day"));
		if (span.Hours > 0)
			return string.Format("{0}{1}", span.Hours, Unit("StaticLabel_Hour"));
		if (span.Minutes > 0)
			return string.Format("{0}{1}", span.Minutes, Unit("StaticLabel_Minute"));
		return string.Format("{0}{1}", span.Seconds, Unit("StaticLabel_Second"));
	}

	/// <summary>
	/// Whole days left, e.g. 200000 gives "2(Day)"; under a day it falls back to GetTimeString.
	/// </summary>
	public static string GetTimeStringByDay(long seconds)
	{
		long days = seconds / 86400;
		if (days < 1)
			return GetTimeString(seconds);
		return string.Format("{0}{1}", days, Unit("StaticLabel_Day"));
	}

	static string Unit(string key)
	{
		return InGameMessageTable.GetPropertyFromLanguage(key);
	}

	/// <summary>
	/// Gives a UI model the particle scale that matches the scale it is shown at, so its effects
	/// keep in proportion; a model without a UICharacter gets one.
	/// </summary>
	public static void SetUICharacterParticleScale(GameObject characterObj, float scale)
	{
		UICharacter uiCharacter = characterObj.GetComponent<UICharacter>();
		if (uiCharacter == null)
		{
			uiCharacter = characterObj.AddComponent<UICharacter>();
		}
		uiCharacter.SetParticleScale(scale);
	}
}
