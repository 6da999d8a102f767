using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// J1: the program as it starts (the Login scene) against the server stand-in in this process.
public class LoginTests
{
	// frames until the condition holds, for at most the given seconds
	static bool WaitFor(Player player, Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f) player.Wait(0.5f);
		return done();
	}

	[Fact]
	public void AGuestLogsInReachesTheLobbyAndIsLoggedInAgainOnTheNextStart()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "login-" + Guid.NewGuid()));
		using (var player = new Player { Out = TextWriter.Null })
		{
			player.Start();
			Assert.True(WaitFor(player, () => SocialLoginPanel.Instance != null && SocialLoginPanel.Instance.gameObject.activeSelf, 20));
			player.Call("SocialLoginPanel", "GuestLogin");
			Assert.True(WaitFor(player, () => Application.loadedLevelName == "main_lobby_01", 20));

			Assert.Equal("Tester", UserInfo.Instance.UserInfoData.nickname);
			Assert.Equal(3, HeroInven.Instance.HeroInvenData.hero.Length);
			Assert.Equal(2, ItemInven.Instance.ItemInvenData.item.Length);
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetString("KakaoKey"));
		}
		using (var player = new Player { Out = TextWriter.Null })
		{
			player.Start();
			Assert.True(WaitFor(player, () => Application.loadedLevelName == "main_lobby_01", 30));
			Assert.Contains("Login", player.Server.Received);
		}
	}
}
