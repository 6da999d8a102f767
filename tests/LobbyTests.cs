/*
 * Drives the running program through its lobby, options, nickname, select-hero mail and tutorial
 * flows, each test starting a fresh player with Game.Start or Game.StartInLobby and, where the
 * account must differ, a GameServer from Game.ServerWith whose text replacements rewrite the
 * account data before login. Tests press UI handlers by type and method name through player.Call,
 * then poll the UI singletons and the server's Received list of request names with Game.WaitFor,
 * which advances in half-second steps until the condition holds or the time runs out. Server
 * checks compare request names and their order, so a test that expects nothing sent counts entries
 * before and after the action. Tests run one at a time, as Game.cs turns off parallel runs, and
 * each using block disposes the player and server before the next test starts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The lobby, the account and options, the select-hero mail, the tutorials.
public class LobbyTests
{
	[Fact]
	public void TheLobbyShowsTheAccountAndRoutesItsButtons()
	{
		using (Player player = Game.StartInLobby())
		{
			// The lobby's badges fill in only after its login-time requests are answered, so the
			// labels below are read once Lobby_NewSign has been received and the guild support
			// badge is showing.
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Contains("Lobby_NewSign") && MainLobbyUI.Instance._spriteNewGuildSupport.gameObject.activeSelf, 10));
			Assert.Equal(TopInfoUI.TopInfoUIState.kMainLobbyUI, TopInfoUI.Instance._state);
			// The figures carry thousands separators, so a check against the raw number would
			// fail.
			Assert.Equal("125,000", TopInfoUI.Instance._goldLabel.text);
			Assert.Equal("3,500", TopInfoUI.Instance._gemLabel.text);
			Assert.Equal("30/30 Max", TopInfoUI.Instance._ppLabel.text);
			Assert.Equal("Tester", AccountUI.Instance._userNickName.text);
			Assert.Equal("5", AccountUI.Instance._accountLavel.text);
			// Contains, not Equal, so the check holds whatever else the name label shows around
			// the hero's name.
			Assert.Contains("Arthur", MainLobbyUI.Instance.heroUiDatas[0].name.text);
			Assert.True(MainLobbyUI.Instance._spriteNewAchievements[0].gameObject.activeSelf);
			Assert.True(MainLobbyUI.Instance.EventListButtonObj.activeSelf);
			Assert.True(Game.WaitFor(player, () => TopInfoUI.Instance._spriteLobbyNoticeSign.gameObject.activeSelf, 5));	// mail waiting (Mail_New)
			// The notice UI is looked up in the loaded scene, and its text arrives later than the
			// lobby, so it is polled rather than read once.
			InGameNoticeUI notice = UnityEngine.Object.FindObjectOfType<InGameNoticeUI>();
			Assert.True(Game.WaitFor(player, () => notice._noticeLabel.text == "Welcome to the test server.", 5));

			// the town battle button is answered now that its reply has a handler
			player.Call("MainLobbyUI", "OnTownBattleLobbyClick");
			// This button is judged by its request reaching the server, not by a screen opening.
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Contains("Town_Battle_Info"), 10));
			player.Call("MainLobbyUI", "OnBattleButtonClick");
			Assert.True(PvpModeUI.Instance.gameObject.activeSelf);
			player.Call("MainLobbyUI", "OnAdventureLobbyClick");
			Assert.True(QuestLobbyUI.Instance.gameObject.activeSelf);
			Assert.Equal(TopInfoUI.TopInfoUIState.kQuestLobby, TopInfoUI.Instance._state);
		}
	}

	[Fact]
	public void EachLobbyButtonOpensItsScreen()
	{
		// Each entry is the type and handler to press, the type whose close method ends the
		// screen, and a getter for the object that must become active. Several buttons share a
		// screen (ShopUI five times, ManagementUI and GameOptionsUI twice each), so every round
		// closes the screen and returns to the lobby; otherwise the next check could pass on a
		// screen still open from the last one. The chat entry checks its first chat window rather
		// than the UI's own object.
		var buttons = new (string type, string method, string screen, Func<GameObject> open)[]
		{
			("MainLobbyUI", "OnAdventureLobbyClick", "QuestLobbyUI", () => QuestLobbyUI.Instance.gameObject),
			("MainLobbyUI", "OnBattleButtonClick", "PvpModeUI", () => PvpModeUI.Instance.gameObject),
			("MainLobbyUI", "OnClickHeroManagement", "ManagementUI", () => ManagementUI.Instance.gameObject),
			("MainLobbyUI", "OnClickTeamManagement", "ManagementUI", () => ManagementUI.Instance.gameObject),
			("MainLobbyUI", "OnClickItemManagement", "PictureBookUI", () => PictureBookUI.Instance.gameObject),
			("MainLobbyUI", "OnClickShopButton", "ShopUI", () => ShopUI.Instance.gameObject),
			("MainLobbyUI", "OnClickGachaButton", "ShopUI", () => ShopUI.Instance.gameObject),
			("MainLobbyUI", "OnGuildButtonClick", "GuildMainUI", () => GuildMainUI.Instance.gameObject),
			("MainLobbyUI", "OnFriendButtonClick", "FriendUI", () => FriendUI.Instance.gameObject),
			("MainLobbyUI", "OnAchievementButtonClick", "AchievementUI", () => AchievementUI.Instance.gameObject),
			("MainLobbyUI", "OnStartGameOption", "GameOptionsUI", () => GameOptionsUI.Instance.gameObject),
			("MainLobbyUI", "OnEventButtonClick", "EventUI", () => EventUI.Instance.gameObject),
			("MainLobbyUI", "OnAttendanceClick", "DailyRewardUI", () => DailyRewardUI.Instance.gameObject),
			("MainLobbyUI", "OnVipButtonClick", "VipUI", () => VipUI.Instance.gameObject),
			("MainLobbyUI", "OnCustumeButtonClick", "CostumeUI", () => CostumeUI.Instance.gameObject),
			("MainLobbyUI", "OnClickAttendEvent", "AttendEventPopupUI", () => AttendEventPopupUI.Instance.gameObject),
			("MainLobbyUI", "OnClickConstellation", "ConstellationUI", () => ConstellationUI.Instance.gameObject),
			("MainLobbyUI", "OnCreateItemClick", "ItemCreateUI", () => ItemCreateUI.Instance.gameObject),
			("TopInfoUI", "OnMailButtonClick", "MailUI", () => MailUI.Instance.gameObject),
			("TopInfoUI", "OnOptionButtonClick", "GameOptionsUI", () => GameOptionsUI.Instance.gameObject),
			("TopInfoUI", "OnKeyButtonClick", "ShopUI", () => ShopUI.Instance.gameObject),
			("TopInfoUI", "OnGoldButtonClick", "ShopUI", () => ShopUI.Instance.gameObject),
			("TopInfoUI", "OnJewelButtonClick", "ShopUI", () => ShopUI.Instance.gameObject),
			("TopInfoUI", "OnChatButtonClick", "ChattingUI", () => ChattingUI.Instance._chatWindows[0]),
		};
		using (Player player = Game.StartInLobby())
		{
			foreach (var b in buttons)
			{
				// Presses the handler by type and method name, as a button click would.
				player.Call(b.type, b.method);
				// open, with the replies it waits for come (a late one would open it again)
				Assert.True(Game.WaitFor(player, () => b.open().activeInHierarchy && PacketManager.Instance._recvWaitPacket.Count == 0, 5), b.method);
				// closed, back to the lobby for the next button
				player.Wait(1);
				// AttendEventPopupUI closes through OnClickClose; every other screen in the table
				// closes through Hide.
				player.Call(b.screen, b.screen == "AttendEventPopupUI" ? "OnClickClose" : "Hide");
				// The top bar is put back in its lobby state directly, so every round starts from
				// the same top bar whatever the closed screen left.
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
				// The message names the button, so a failure shows which round did not get back to
				// the lobby.
				Assert.True(Game.WaitFor(player, () => MainLobbyUI.Instance.gameObject.activeInHierarchy, 5), "back after " + b.method);
			}

			// the web notice without notices, the lock notices (2 s), the sub menus, the castle
			player.Call("MainLobbyUI", "OnWebEventButtonClick");
			// With no web notices to show, the button falls back to a message box.
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance.gameObject.activeSelf, 5));
			Assert.Equal("There are no notices.", MessageBoxUI.Instance._message.text);
			MessageBoxUI.Instance.Hide();
			MainLobbyUI lobby = MainLobbyUI.Instance;
			player.Call("MainLobbyUI", "OnClickPvpLock");
			player.Call("MainLobbyUI", "OnClickCastleLock");
			player.Call("MainLobbyUI", "OnClickRaidLock");
			player.Wait(0.5f);
			// All three lock notices are pressed together and must be showing at once half a
			// second later.
			Assert.True(lobby._obj_pvp_lock_notice.activeSelf && lobby._obj_castle_lock_notice.activeSelf && lobby._obj_raid_lock_notice.activeSelf);
			// The PvP notice hides itself within three seconds, with no further click.
			Assert.True(Game.WaitFor(player, () => !lobby._obj_pvp_lock_notice.activeSelf, 3));
			// The toggle's value is set before its handler is called, as a click would do, and the
			// result is read from which sub menu is visible.
			lobby.tgl_shop.value = true;
			player.Call("MainLobbyUI", "OnClickToggleShop");
			Assert.True(lobby.obj_shop_sub_menu.activeSelf);
			lobby.tgl_castle.value = true;
			player.Call("MainLobbyUI", "OnClickToggleCastle");
			// Opening the castle sub menu also closes the shop one, so only one sub menu shows at
			// a time.
			Assert.True(lobby.obj_castle_sub_menu.activeSelf && !lobby.obj_shop_sub_menu.activeSelf);
			player.Call("MainLobbyUI", "OnClickCastleButton");
			// The castle button at the served account's level loads the castle scene.
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "castle_lobby", 20));
		}
	}

	[Fact]
	public void TheCastleButtonBelowTheCastleLevelShowsItsConditionAndSendsNothing()
	{
		using (Player player = Game.StartInLobby())
		{
			// The pause lets the lobby's login-time requests finish, so the count taken below is
			// not raised by them.
			player.Wait(3);
			// Only the client's copy of the level is lowered, to 1, below the castle's level 3.
			UserInfo.Instance.UserInfoData.accountInfo.level = 1;
			int sent = player.Server.Received.Count;
			player.Call("MainLobbyUI", "OnClickCastleButton");
			player.Wait(2);
			Assert.Equal("The castle opens at account level 3.", MessageBoxUI.Instance._message.text);
			// An unchanged count means the refused click sent no request.
			Assert.Equal(sent, player.Server.Received.Count);
			Assert.Equal("main_lobby_01", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TheOptionsChangeTheirSettingsAndOfferOnlyTheLanguagesThatShip()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("TopInfoUI", "OnOptionButtonClick");
			GameOptionsUI o = GameOptionsUI.Instance;
			// Opening the settings tab shows the saved defaults: Quality 1 and background music
			// On.
			o._toggleMainOptions[0].OnClick();	// the settings tab: saved defaults
			Assert.Equal(1, PlayerPrefs.GetInt("Quality"));
			Assert.Equal("On", o.label_Bgm_OnOff.text);
			// The graphic, frame and four type toggles set Quality to 0 and TargetFPS to 60, and
			// turn background music, sound, screen sleep and the end-of-battle alert off.
			o._toggleOptionGraphic[0].OnClick();
			o._toggleOptionFrame[2].OnClick();
			o._toggleOptionType[0].OnClick();
			o._toggleOptionType[1].OnClick();
			o._toggleOptionType[2].OnClick();
			o._toggleOptionType[3].OnClick();
			Assert.Equal(0, PlayerPrefs.GetInt("Quality"));
			Assert.Equal(60, PlayerPrefs.GetInt("TargetFPS"));
			Assert.Equal(0, PlayerPrefs.GetInt("BGM"));
			Assert.Equal(0, PlayerPrefs.GetInt("SoundOnOff"));
			// Screen sleep off is stored as the SleepTimeout.SystemSetting value, not as 0.
			Assert.Equal(SleepTimeout.SystemSetting, PlayerPrefs.GetInt("ScreenSleep"));
			Assert.Equal(0, PlayerPrefs.GetInt("AlertEndBattle"));
			Assert.Equal("Off", o.label_Bgm_OnOff.text);
			Assert.Equal("Off", o.label_Screen_OnOff.text);

			// push: the switch asks the server; its answer 0 shows Off
			o._toggleOptionType[4].OnClick();
			// The push switch waits on the server's answer, read from the login result's ui_push
			// flag going false.
			Assert.True(Game.WaitFor(player, () => !ClientSocket.Instance._loginResult.ui_push, 10));
			Assert.Equal("Off", o.label_PushAllam_OnOff.text);

			player.Call("GameOptionsUI", "OnCouponClick");
			// The coupon code is typed into the input's value before the submit handler reads it.
			o.input_couponCode.value = "WELCOME";
			player.Call("GameOptionsUI", "CouponInputClick");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance.gameObject.activeSelf, 10));
			Assert.Equal("The coupon was used. Check your mailbox.", MessageBoxUI.Instance._message.text);
			MessageBoxUI.Instance.Hide();

			// the language list offers the languages whose tables ship: Japanese, the one in use, so
			// choosing it changes nothing
			player.Call("GameOptionsUI", "OnClickedLanguageSetting");
			// Single fails if any other language slot is listed, so it checks that Japanese is the
			// only table offered.
			GameOptionSlotRegion japanese = o.table_Country.GetComponentsInChildren<GameOptionSlotRegion>().Single();
			Assert.Equal((int)LanguageEnum.kJapanese, japanese.COUNTRY_ID);
			japanese.OnClickedSlot();
			player.Call("GameOptionsUI", "OnClickedCountryChange");
			player.Wait(1);
			// Choosing the language already in use leaves the lobby scene loaded.
			Assert.Equal("main_lobby_01", Application.loadedLevelName);
		}
	}

	[Fact]
	public void ANewAccountGetsItsNicknameAfterAnEmptyOneIsRefused()
	{
		// a Login reply for an account without a nickname
		using (GameServer server = Game.ServerWith("\"result\": 0, \"userID\"", "\"result\": 1, \"userID\""))
		using (Player player = Game.Start(server))
		{
			player.Call("SocialLoginPanel", "GuestLogin");
			Assert.True(Game.WaitFor(player, () => MakeNicknameUI.Instance.gameObject.activeSelf, 10));
			// With the input left empty, the login button shows its message at once.
			player.Call("MakeNicknameUI", "OnLoginButtonClick");
			Assert.Equal("Please enter a nickname.", MessageBoxUI.Instance._message.text);
			player.Wait(1);
			// After a second's wait, no nickname request has gone out for the empty name.
			Assert.DoesNotContain("User_Nickname", server.Received);
			MessageBoxUI.Instance.Hide();

			MakeNicknameUI.Instance._nicknameInput.value = "Tester";
			player.Call("MakeNicknameUI", "OnLoginButtonClick");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "main_lobby_01" && MainLobbyUI.Instance != null, 30));
			// SkipWhile and Take(2) check that User_Nickname is followed directly by User_Info.
			Assert.Equal(new[] { "User_Nickname", "User_Info" }, server.Received.SkipWhile(r => r != "User_Nickname").Take(2));
			Assert.Equal("Tester", AccountUI.Instance._userNickName.text);
		}
	}

	/// <summary>Opens the mail and clicks the select-hero box's fetch button: its cards.</summary>
	static SelectPluckItem[] OpenSelectHeroMail(Player player)
	{
		// The mail list fills in after its reply, so the wait checks that slots hold mail data and
		// that the one with uid 2 has arrived.
		player.Call("TopInfoUI", "OnMailButtonClick");
		Assert.True(Game.WaitFor(player, () => MailUI.Instance.GetComponentsInChildren<MailUISlot>().Any(m => m._mailInfo != null && m._mailInfo.uid == 2), 10));
		MailUI.Instance.GetComponentsInChildren<MailUISlot>().First(m => m._mailInfo.uid == 2).OnClickFetchButton();
		Assert.True(SelectPluckUI.Instance.gameObject.activeSelf);
		// Cards are ordered by object name so their indexes stay the same on every run.
		return SelectPluckUI.Instance.GetComponentsInChildren<SelectPluckItem>().OrderBy(c => c.name).ToArray();
	}

	[Fact]
	public void ASelectHeroMailShowsItsHeroesAndTheChosenOneIsClaimed()
	{
		using (Player player = Game.StartInLobby())
		{
			SelectPluckItem[] cards = OpenSelectHeroMail(player);
			Assert.Equal(new[] { "Arthur", "Borin", "Elaine" }, cards.Select(c => NGUIText.StripSymbols(c._label_name.text)));
			// Grades read 3, 2 and 1 in card order, and the first card is chosen before any click.
			Assert.Equal(new[] { "3", "2", "1" }, cards.Select(c => c._label_grade.text));
			Assert.Equal(0, SelectPluckUI.Instance.SelectHeroIdx);

			// Clicking the second card moves the choice to index 1 and shows that hero in the info
			// layout.
			cards[1].OnClickItem();
			Assert.Equal(1, SelectPluckUI.Instance.SelectHeroIdx);
			Assert.Contains("Borin", SelectPluckUI.Instance.heroInfoLayout.label_name.text);
			player.Call("SelectPluckUI", "OnClickSelectHero");
			Assert.True(Game.WaitFor(player, () => !SelectPluckUI.Instance.gameObject.activeSelf, 10));
			// The claim sends Select_Hero and then Mail_Fetch directly after it.
			Assert.Equal(new[] { "Select_Hero", "Mail_Fetch" }, player.Server.Received.SkipWhile(r => r != "Select_Hero").Take(2));
			Assert.Contains("Borin", CommonUI.Instance._modelName.text);

			// the mail is gone from the list read again, and the hero management lists the new hero
			Assert.True(Game.WaitFor(player, () => MailUI.Instance.GetComponentsInChildren<MailUISlot>().All(m => m._mailInfo.uid != 2), 10));
			// Closes the hero model, goes back to the lobby and opens hero management to see the
			// roster.
			player.Call("CommonUI", "OnClickCloseButton");
			player.Call("TopInfoUI", "OnBackButtonClick");
			player.Call("MainLobbyUI", "OnClickHeroManagement");
			Assert.True(Game.WaitFor(player, () => HeroManageUI.Instance != null && HeroManageUI.Instance.gameObject.activeInHierarchy, 10));
			// The served account's six heroes plus the claimed one give 7 of 30 slots.
			Assert.Equal("7/30", HeroManageUI.Instance._lblHeroCount.text);
			// The new card with uid 14 is the chosen hero, tid 1002.
			Assert.Equal(1002, HeroManageUI.Instance._slotHeroRoot.GetComponentsInChildren<ManageHeroCard>().Single(c => c.Uid == 14).Tid);
		}
	}

	[Fact]
	public void AClaimWithAFullHeroInventoryShowsItsMessageAndLeavesTheMail()
	{
		// The server's Select_Hero reply is rewritten to carry result 1, which the client shows as
		// a full hero inventory.
		using (GameServer server = Game.ServerWith("\"Select_Hero\": { \"attribute\": 0 }", "\"Select_Hero\": { \"result\": 1, \"attribute\": 0 }"))
		using (Player player = Game.StartInLobby(server))
		{
			OpenSelectHeroMail(player);
			player.Call("SelectPluckUI", "OnClickSelectHero");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance.gameObject.activeSelf, 10));
			Assert.Equal("Your hero inventory is full.", MessageBoxUI.Instance._message.text);
			player.Wait(1);
			// The refused claim fetches no mail, so the mail stays in the list.
			Assert.DoesNotContain("Mail_Fetch", server.Received);
			// The picker stays open after the message.
			Assert.True(SelectPluckUI.Instance.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ANewAccountPlaysTheScenarioThenTheLobbyTutorial()
	{
		// an account that has cleared no tutorial
		using (GameServer server = Game.ServerWith("\"tutorial\": -1,", "\"tutorial\": 0,"))
		using (Player player = Game.Start(server))
		{
			player.Call("SocialLoginPanel", "GuestLogin");
			// For an account at tutorial 0, login leads to the first scenario's dialog instead of
			// the lobby.
			Assert.True(Game.WaitFor(player, () => ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance.gameObject.activeSelf && ScenarioTutorialManager.Instance._dialogObj.activeSelf, 20));
			ScenarioTutorialManager scenario = ScenarioTutorialManager.Instance;
			Assert.Equal("Chapter 1: The Goblin Raid", scenario._label_Title.text);
			Assert.Equal("Goblins are at the gate!", scenario._label_Dialog_Text_Left.text);
			// Up to three clicks, stopping early once the scenario has closed itself.
			for (int i = 0; i < 3 && scenario.gameObject.activeSelf; i++)
				player.Call("ScenarioTutorialManager", "OnDialogClick");
			Assert.False(scenario.gameObject.activeSelf);
			Assert.False(scenario._isScenarioTutorialPlay);
			// When the scenario ends, the game speed is back at 1.
			Assert.Equal(1f, Time.timeScale);

			// the lobby comes, and its tutorial's first step
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "main_lobby_01" && TutorialUI.Instance._npcTextLabel_Left.text != "", 20));
			Assert.Contains("Tutorial", server.Received);
			Assert.Equal("Welcome to the castle, Tester.", TutorialUI.Instance._npcTextLabel_Left.text);
			// The lobby tutorial's first step, 300001, sits in step slot 0.
			Assert.Equal(300001, TutorialUI.Instance._scenarioStep[0]);
			for (int i = 0; i < 3 && TutorialUI.Instance.gameObject.activeSelf; i++)
			{
				player.Call("TutorialUI", "ClickDialogue");
				player.Wait(1);
			}
			// Finishing the lobby step reports a second Tutorial request, and the slot is cleared
			// to 0.
			Assert.True(Game.WaitFor(player, () => server.Received.Count(r => r == "Tutorial") == 2, 10));
			Assert.Equal(0, TutorialUI.Instance._scenarioStep[0]);
		}
	}

	[Fact]
	public void AnAccountAtTutorialOnePlaysTheSecondScenarioInItsQuestBattle()
	{
		// the first scenario is cleared, the second not
		using (GameServer server = Game.ServerWith("\"tutorial\": -1,", "\"tutorial\": 1,"))
		using (Player player = Game.Start(server))
		{
			player.Call("SocialLoginPanel", "GuestLogin");
			ScenarioTutorialManager scenario = null;
			// The assignment inside the lambda keeps the manager found by the wait for the checks
			// that follow.
			Assert.True(Game.WaitFor(player, () => (scenario = ScenarioTutorialManager.Instance) != null && scenario._dialogObj.activeSelf, 25));
			// The second scenario plays inside the adventure battle scene, not the lobby.
			Assert.Equal("adv_01_01", Application.loadedLevelName);
			Assert.Equal(BattleTypeEnum.kAdvQuest, BattleManager.Instance.GetCurrentBattleType());
			Assert.NotNull(PlayerManager.Instance.GetPlayCharacter());
			Assert.Equal("Now we strike back!", scenario._label_Dialog_Text_Left.text);
			for (int i = 0; i < 3 && scenario.gameObject.activeSelf; i++)
				player.Call("ScenarioTutorialManager", "OnDialogClick");
			Assert.False(scenario._isScenarioTutorialPlay);
			// both steps are reported (0 on the battle's load, 1 at the end) and the lobby comes
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "main_lobby_01", 20));
			// Exactly two Tutorial reports: one when the battle loads, one when the scenario ends.
			Assert.Equal(2, server.Received.Count(r => r == "Tutorial"));
		}
	}

	[Fact]
	public void ALobbyTutorialStepAboveTheAccountLevelIsNotStarted()
	{
		// the scenario and the first lobby step are cleared; the next step needs level 3, the account is 2
		using (GameServer server = Game.ServerWith("\"tutorial\": -1,", "\"tutorial\": 3,", "\"accountInfo\": { \"level\": 5,", "\"accountInfo\": { \"level\": 2,"))
		using (Player player = Game.StartInLobby(server))
		{
			player.Wait(3);
			// Step 300101 is queued in slot 1 but not started, because the account is level 2 and
			// the step needs level 3.
			Assert.Equal(300101, TutorialUI.Instance._scenarioStep[1]);
			Assert.False(TutorialUI.Instance.gameObject.activeSelf);
			Assert.False(TutorialUI.Instance.IsPlaying);
		}
	}

	[Fact]
	public void TheLobbyTutorialsSecondStepAsksAndTwoRefusalsSkipItAll()
	{
		// the scenario and the first lobby step are cleared; the next step asks before it plays
		using (GameServer server = Game.ServerWith("\"tutorial\": -1,", "\"tutorial\": 3,"))
		using (Player player = Game.StartInLobby(server))
		{
			// This step asks before it plays, and it is not playing while the question is shown.
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance.gameObject.activeSelf, 10));
			Assert.Equal("Play the tutorial?", MessageBoxUI.Instance._message.text);
			Assert.False(TutorialUI.Instance.IsPlaying);
			// Cancel asks again; its OK skips every step
			player.Call("Main", "OnTutorialSkipSecondQuestion");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "Replay the tutorial?", 5));
			// OK on the second question sends Tutorial_Skip, and the queued step in slot 1 is
			// cleared to 0.
			player.Call("Main", "Tutorial_Skip");
			Assert.True(Game.WaitFor(player, () => server.Received.Contains("Tutorial_Skip"), 10));
			Assert.Equal(0, TutorialUI.Instance._scenarioStep[1]);
		}
	}
}
