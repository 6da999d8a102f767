// Stand-in for Unity's Social API (UnityEngine.SocialPlatforms): no platform account is reachable
// here, so sign-in never succeeds by itself; a platform handed in through Social.Active may answer.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}
	public interface IAchievement { string id { get; set; } double percentCompleted { get; set; } bool completed { get; } }
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>The platform with no account behind it: every sign-in and report fails.</summary>
	public class Local : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return false; } }
		public string id { get { return ""; } }
		public string userName { get { return ""; } }
		/// <summary>
		/// Fails at once, calling back false during the call; Unity's own Local platform signs in a
		/// local user and calls back true.
		/// </summary>
		public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
		public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
		public void ReportProgress(string id, double progress, Action<bool> callback) { callback?.Invoke(false); }
		public void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
