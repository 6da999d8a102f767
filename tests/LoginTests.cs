using System.IO;
using UnityEngine;
using Xunit;

// The program as it starts (the Login scene) against the server stand-in in this process.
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

	[Fact]
	public void ALoginNoticeWithOnlyAnotherCountrysImageStillLetsAGuestReachTheLobby()
	{
		// the notice's one image is for the USA (4) only; the player's country is Korea
		using (GameServer server = Game.ServerWith("\"isActive\": false, \"img_url\": []", "\"isActive\": true, \"img_url\": [{ \"4\": \"notice_usa.png\" }]"))
		using (Player player = Game.StartInLobby(server))
			Assert.Contains("LoginNotice", server.Received);
	}
}
