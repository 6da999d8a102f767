using System.Linq;
using UnityEngine;
using Xunit;

// J20-J21: the challenge tower and the world boss raid, through the program.
public class TowerTests
{
	static void ToTower(Player player, int difficulty)
	{
		player.Call("MainLobbyUI", "OnAdventureLobbyClick");
		player.Call("QuestLobbyUI", "OnClickedChallenge");
		Assert.True(Game.WaitFor(player, () => ChallengeTowerSelectUI.Instance.gameObject.activeSelf, 10));
		ChallengeTowerSelectUI.Instance.mode_slot[0].toggle_diffculty[difficulty].value = true;
		player.Call("ChallengeTowerSelectUI", "OnClickReadyButton", "Gold");
		// the view scrolls up to the current floor's slot
		Assert.True(Game.WaitFor(player, () => CurrentFloor() != null, 10));
	}

	static ChallengeSlot CurrentFloor()
	{
		var slots = ChallengeTowerUI.Instance.ViewSlotList;
		return slots == null ? null : slots.FirstOrDefault(s => s._slot_floor == ChallengeTowerUI.Instance._challengeFloor);
	}

	[Fact]
	public void ATowerFloorIsChosenStartedAndFoughtToItsEnd()
	{
		using (Player player = Game.StartInLobby())
		{
			ToTower(player, 0);
			Assert.Equal("Trial Tower", ChallengeTowerSelectUI.Instance.mode_slot[0].label_title.text);
			Assert.False(ChallengeTowerSelectUI.Instance.mode_slot[0].obj_lock.activeSelf);
			Assert.Equal(1, ChallengeTowerUI.Instance._challengeFloor);
			CurrentFloor().OnClickedStart();
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "ct_01" && QuestManager.Instance.GetQuestState() == QuestState.kPlaying, 25));
			Assert.Equal(BattleTypeEnum.kChallengeTower, BattleManager.Instance.GetCurrentBattleType());
			// the floor's clock (ClearLimitTime 10) counts down to its end
			Assert.True(Game.WaitFor(player, () => AdvQuestUI.Instance._label_ChallengeTime.text == "00:05", 15));
			Assert.True(Game.WaitFor(player, () => ChallengeResult.Instance.gameObject.activeSelf || AdvQuestResultUI.Instance.gameObject.activeSelf, 25));
			Assert.Contains("Challenge_Clear", player.Server.Received);
			// the reply decides the screen: a clear shows the result with the next floor, a time-out the fail panel
			if (QuestManager.Instance._bQuestClear)
				Assert.Equal(2, ChallengeTowerUI.Instance.returnFloor);
			else
				Assert.True(AdvQuestResultUI.Instance._challengeFailButtonObj.activeSelf);
		}
	}

	[Fact]
	public void ASecretFloorOpensWithAKey()
	{
		using (Player player = Game.StartInLobby())
		{
			ToTower(player, 1);
			Assert.Equal(7, ChallengeTowerUI.Instance._challengeFloor);
			Assert.False(ChallengeTowerUI.Instance._secretOpen);
			CurrentFloor().OnClickedStart();
			player.Wait(0.5f);
			Assert.Equal("Open the secret floor with 3 secret keys?", MessageBoxUI.Instance._message.text);
			MessageBoxUI.Instance._okButtonMessage.OnClick();
			Assert.True(Game.WaitFor(player, () => ChallengeTowerUI.Instance._secretOpen, 10));
			Assert.Equal(2, ChallengeTowerSelectUI.Instance.ModeInfoData.secretkey_count);
			Assert.Equal("2", TopInfoUI.Instance.label_secretKey_count.text);
			Assert.DoesNotContain("Challenge_Start", player.Server.Received);
		}
	}

	[Fact]
	public void AnAccountBelowTheTowersLevelGetsItsMessage()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnAdventureLobbyClick");
			UserInfo.Instance.UserInfoData.accountInfo.level = 1;
			player.Call("QuestLobbyUI", "OnClickedChallenge");
			player.Wait(1);
			Assert.Equal(string.Format("The challenge tower opens at account level {0}.", Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note), MessageBoxUI.Instance._message.text);
			Assert.DoesNotContain("Challenge_ModeInfo", player.Server.Received);
		}
	}
}
