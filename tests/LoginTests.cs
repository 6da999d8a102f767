using System.IO;
using UnityEngine;
using Xunit;

// J1: the program as it starts (the Login scene) against the server stand-in in this process.
public class LoginTests
{
	[Fact]
	public void AGuestLogsInReachesTheLobbyAndIsLoggedInAgainOnTheNextStart()
	{
		using (Player player = Game.StartInLobby())
		{
			Assert.Equal("Tester", UserInfo.Instance.UserInfoData.nickname);
			Assert.Equal(6, HeroInven.Instance.HeroInvenData.hero.Length);
			Assert.Equal(2, ItemInven.Instance.ItemInvenData.item.Length);
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetString("KakaoKey"));
		}
		using (var player = new Player { Out = TextWriter.Null })
		{
			player.Start();
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "main_lobby_01", 30));
			Assert.Contains("Login", player.Server.Received);
		}
	}
}
