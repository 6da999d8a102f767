// Stand-in for Google Play Games: the platform activates, but no Google account is reachable here,
// so its sign-in never succeeds by itself.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}
		public void SignOut() { }
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { public string InvitationId { get; private set; } = ""; }
	public class TurnBasedMatch { public string MatchId { get; private set; } = ""; }
}
