using System.Linq;
using UnityEngine;
using Xunit;

// J4, J3, J30, J2: the lobby, the account and options, the select-hero mail, the tutorials.
public class LobbyTests
{
	[Fact]
	public void TheLobbyShowsTheAccountAndRoutesItsButtons()
	{
		using (Player player = Game.StartInLobby())
		{
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Contains("Lobby_NewSign") && MainLobbyUI.Instance._spriteNewGuildSupport.gameObject.activeSelf, 10));
			Assert.Equal(TopInfoUI.TopInfoUIState.kMainLobbyUI, TopInfoUI.Instance._state);
			Assert.Equal("125,000", TopInfoUI.Instance._goldLabel.text);
			Assert.Equal("3,500", TopInfoUI.Instance._gemLabel.text);
			Assert.Equal("30/30 Max", TopInfoUI.Instance._ppLabel.text);
			Assert.Equal("Tester", AccountUI.Instance._userNickName.text);
			Assert.Equal("5", AccountUI.Instance._accountLavel.text);
			Assert.Contains("Arthur", MainLobbyUI.Instance.heroUiDatas[0].name.text);
			Assert.True(MainLobbyUI.Instance._spriteNewAchievements[0].gameObject.activeSelf);

			// the town battle button is answered now that its reply has a handler
			player.Call("MainLobbyUI", "OnTownBattleLobbyClick");
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Contains("Town_Battle_Info"), 10));
			player.Call("MainLobbyUI", "OnBattleButtonClick");
			Assert.True(PvpModeUI.Instance.gameObject.activeSelf);
		}
	}

	[Fact]
	public void TheCastleButtonBelowTheCastleLevelShowsItsConditionAndSendsNothing()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Wait(3);
			UserInfo.Instance.UserInfoData.accountInfo.level = 1;
			int sent = player.Server.Received.Count;
			player.Call("MainLobbyUI", "OnClickCastleButton");
			player.Wait(2);
			Assert.Equal("The castle opens at account level 3.", MessageBoxUI.Instance._message.text);
			Assert.Equal(sent, player.Server.Received.Count);
			Assert.Equal("main_lobby_01", Application.loadedLevelName);
		}
	}
}
