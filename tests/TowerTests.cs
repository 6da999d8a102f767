/*
 * Drives the challenge tower and the world boss raid from the lobby through the game's own UI
 * handlers, with the test server answering each request. ToTower and ToRaidInfo open each mode's
 * first screen and wait for it to show, and each test then follows one path: a cleared floor, a
 * secret floor opened with keys, the level gate, a closed tower, a full raid run, the raid ranks
 * and store, and an empty raid party. The refused paths check both the message shown and that the
 * request never reached the server.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The challenge tower and the world boss raid, through the program.
public class TowerTests
{
	/// <summary>
	/// The difficulty argument indexes the first mode slot's difficulty toggles. Index 0 lands on
	/// floor 1 and index 1 on floor 7 in the tests below. The helper returns only once the current
	/// floor's slot exists, so callers can click CurrentFloor() straight away.
	/// </summary>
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

	/// <summary>
	/// Returns null while ViewSlotList is still unbuilt, so it can be polled safely. Otherwise it
	/// returns the first slot whose floor equals _challengeFloor, or null if no slot matches.
	/// </summary>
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
			// the auto button lets the party pick its targets; the art's clips carry the hit frames: here the test
			// plays each swing's hit event until the floor is cleared
			player.Call("AdvQuestUI", "OnToggleAuto");
			Character hero = PlayerManager.Instance.GetPlayCharacter();
			CharacterAnimationEvent clip = hero.GetComponent<CharacterAnimationEvent>();
			// The loop allows at most 300 ticks of 0.1 s, about 30 s of game time, and stops early
			// once the result screen shows.
			for (int i = 0; i < 300 && !ChallengeResult.Instance.gameObject.activeSelf; i++)
			{
				player.Wait(0.1f);
				// The Attacked event is fired by hand only while the hero holds a target and its
				// HitCount reads zero.
				if (hero._target != null && hero.HitCount == 0) clip.SetAnimationEvent(AnimationEventType.Attacked);
			}
			// the reply's next floor is the one the floors screen comes back to
			Assert.True(ChallengeResult.Instance.gameObject.activeSelf);
			Assert.Contains("Challenge_Clear", player.Server.Received);
			// Floor 1 was cleared here, so the reply sets floor 2 as the return floor.
			Assert.Equal(2, ChallengeTowerUI.Instance.returnFloor);
			// the floors button leads back to the tower in the lobby
			player.Call("AdvQuestUI", "ChallengeToTowerUI");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "main_lobby_01" && ChallengeTowerUI.Instance.gameObject.activeSelf, 15));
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
			// On the hard difficulty, floor 7 is still locked (_secretOpen is false), so the start
			// click asks for keys instead of starting the floor.
			CurrentFloor().OnClickedStart();
			player.Wait(0.5f);
			Assert.Equal("Open the secret floor with 3 secret keys?", MessageBoxUI.Instance._message.text);
			MessageBoxUI.Instance._okButtonMessage.OnClick();
			// Opening the floor is a separate step from starting it. The OK sets _secretOpen and
			// lowers the key count in both the mode info and the top bar, and no Challenge_Start
			// is sent.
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
			// The level is lowered after the adventure lobby is open but before the tower button
			// is pressed. The tower click is then turned down with the level message before
			// Challenge_ModeInfo is sent, and the expected text takes its level from the global
			// table's ChallengeOpenLevel Note.
			UserInfo.Instance.UserInfoData.accountInfo.level = 1;
			player.Call("QuestLobbyUI", "OnClickedChallenge");
			player.Wait(1);
			Assert.Equal(string.Format("The challenge tower opens at account level {0}.", Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note), MessageBoxUI.Instance._message.text);
			Assert.DoesNotContain("Challenge_ModeInfo", player.Server.Received);
		}
	}

	[Fact]
	public void ATowerThatIsClosedLeavesTheAdventureLobbyShown()
	{
		// Here the Challenge_ModeInfo reply carries a result of 1. The client shows the closed
		// message for it and stays on the adventure lobby.
		using (GameServer server = Game.ServerWith("\"Challenge_ModeInfo\": { ", "\"Challenge_ModeInfo\": { \"result\": 1, "))
		using (Player player = Game.StartInLobby(server))
		{
			player.Call("MainLobbyUI", "OnAdventureLobbyClick");
			player.Call("QuestLobbyUI", "OnClickedChallenge");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "The challenge tower is closed now.", 10));
			Assert.True(QuestLobbyUI.Instance.gameObject.activeSelf);
		}
	}

	static void ToRaidInfo(Player player)
	{
		player.Call("MainLobbyUI", "OnAdventureLobbyClick");
		player.Call("QuestLobbyUI", "OnClickBossRaid");
		Assert.True(Game.WaitFor(player, () => BossRaidInfoUI.Instance.gameObject.activeSelf, 10));
	}

	[Fact]
	public void ARaidStartsWithTheAccountsPartyRunsAndEndsWithItsReward()
	{
		using (Player player = Game.StartInLobby())
		{
			ToRaidInfo(player);
			Assert.Equal("Slime King Raid", BossRaidInfoUI.Instance._label_BossName.text);
			Assert.Equal(TopInfoUI.TopInfoUIState.kBossRaidInfoUI, TopInfoUI.Instance._state);
			player.Call("BossRaidInfoUI", "OnClickReady");
			Assert.True(BossRaidReadyUI.Instance.gameObject.activeSelf);
			player.Call("BossRaidReadyUI", "OnClickRaidStart");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "raid_01" && BossRaidbattleUI.Instance.gameObject.activeSelf, 25));
			Assert.Equal(BattleTypeEnum.kBossRaid, BattleManager.Instance.GetCurrentBattleType());
			// The raid fields three heroes from the account's party, and every one of the battle
			// screen's team slots is shown.
			Assert.Equal(3, BossRaidManager.Instance._playerParty.Count);
			Assert.True(BossRaidbattleUI.Instance.raidTeamSlot.All(t => t.gameObject.activeSelf));
			// the raid's clock counts up until the player stops it
			Assert.True(Game.WaitFor(player, () => BossRaidbattleUI.Instance._label_Time.text.StartsWith("00:03"), 10));
			// The raid is ended by the back button followed by StopBossRaid. The reward screen
			// then shows the run's own score, formatted with thousands separators (N0), beside the
			// best damage of 5,000 taken from the reply.
			player.Call("BossRaidbattleUI", "OnBackButtonClick");
			player.Call("BossRaidbattleUI", "StopBossRaid");
			Assert.True(Game.WaitFor(player, () => BossRaidRewardUI.Instance.gameObject.activeSelf, 15));
			Assert.Contains("WorldBossraid_End", player.Server.Received);
			Assert.Equal(BossRaidbattleUI.Instance._score.Get().ToString("N0"), BossRaidRewardUI.Instance._label_NowDamage.text);
			Assert.Equal("5,000", BossRaidRewardUI.Instance._label_BestDamage.text);
			Assert.Equal("[ffffff]Red Coin[-] x10", BossRaidRewardUI.Instance._label_reward.text);
			player.Call("BossRaidManager", "BossRaidToLobby");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "main_lobby_01" && !BossRaidRewardUI.Instance.gameObject.activeSelf, 15));
		}
	}

	[Fact]
	public void TheRaidRanksAndStoreListTheirRowsAndAPurchaseSpendsRedCoins()
	{
		using (Player player = Game.StartInLobby())
		{
			ToRaidInfo(player);
			player.Call("BossRaidInfoUI", "OnClickRankList");
			Assert.True(Game.WaitFor(player, () => BossRaidRankUI.Instance._rankTable.GetComponentsInChildren<RankSlotUI>().Length == 2, 10));
			// dragged past the page's last row, the list asks for the next page and goes back to its top
			BossRaidRankUI.Instance._draggableCamera.transform.localPosition = new Vector3(0, 5600, 0);
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Count(r => r == "WorldBossRaid_Rank_All") == 2, 5));
			Assert.Equal(0, BossRaidRankUI.Instance._draggableCamera.transform.localPosition.y);
			player.Call("BossRaidInfoUI", "OnClickRaidStore");
			Assert.True(BossRaidStore.Instance.gameObject.activeSelf);
			// While the store is open, the top bar's secretKey label reads 120. After the first
			// good is confirmed, the store's red coin label reads 70 and Raid_Shop_Purchase has
			// been sent.
			Assert.Equal("120", TopInfoUI.Instance.label_secretKey_count.text);
			ShopUIAosSlot[] goods = BossRaidStore.Instance._table.GetComponentsInChildren<ShopUIAosSlot>();
			Assert.Equal(2, goods.Length);
			goods[0].OnClickProduct();
			player.Wait(0.5f);
			MessageBoxUI.Instance._okButtonMessage.OnClick();
			Assert.True(Game.WaitFor(player, () => BossRaidStore.Instance.label_red_coin.text == "70", 10));
			Assert.Contains("Raid_Shop_Purchase", player.Server.Received);
		}
	}

	[Fact]
	public void ARaidStartWithNoHeroInTheRaidPartyShowsItsMessage()
	{
		using (Player player = Game.StartInLobby())
		{
			ToRaidInfo(player);
			player.Call("BossRaidInfoUI", "OnClickReady");
			// Both raid party rows are set to three zeros, so no hero is placed. The start is
			// refused with its message, and WorldBossraid_Start is never sent.
			HeroInven.Instance.HeroInvenData.worldboss_party = new[] { new int[3], new int[3] };
			player.Call("BossRaidReadyUI", "OnClickRaidStart");
			player.Wait(1);
			Assert.Equal("Put at least one hero in the raid party.", MessageBoxUI.Instance._message.text);
			Assert.DoesNotContain("WorldBossraid_Start", player.Server.Received);
		}
	}
}
