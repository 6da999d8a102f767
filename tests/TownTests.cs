/*
 * Drives the castle lobby's buildings, guardians, constellation, guilds, missions, goblin castles
 * and town raids through the same UI handlers a player's taps reach. Each test checks both the
 * screens and the request names in the server's Received list. Most tests start a Player through
 * StartInCastle or StartInGuild, then call handlers by class and method name with player.Call.
 * They wait on replies with Game.WaitFor and assert on labels and game data. Tests that need
 * different replies build a GameServer with Game.ServerWith and pass it to the start helper. Raid
 * and PartyFights chain into a fight that later tests reuse.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The town (castle lobby), guardians and constellation, through the program against the server stand-in.
public class TownTests
{
	/// <summary>
	/// Leaves the player in the castle lobby once its data has settled, so later asserts do not
	/// race late replies. With no server given, the checks read the player's own Server.
	/// </summary>
	static Player StartInCastle(GameServer server = null)
	{
		Player player = Game.StartInLobby(server);
		player.Call("MainLobbyUI", "OnClickCastleButton");
		// The lobby must hold all 10 town objects and at least three Town_Info requests must have
		// gone out. The packet manager's wait list must also be empty, so no reply is still
		// pending when the test begins.
		Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "castle_lobby" && CastleLobbyUI.Instance.TownObjectList.Count == 10
			&& (server ?? player.Server).Received.Count(r => r == "Town_Info") >= 3 && PacketManager.Instance._recvWaitPacket.Count == 0, 20));
		return player;
	}

	[Fact]
	public void TheCastleLobbyShowsTheBuildingsWhichAreUpgradedNormallyThenWithGems()
	{
		using (Player player = StartInCastle())
		{
			// Castle grade 2 is what the mine test below depends on.
			Assert.Contains(CastleLobbyUI.Instance.TownObjectList, o => o._info.tableData.Name == "Castle" && o._info.tableData.Grade == 2);
			Assert.Equal("120/1,000", CastleLobbyUI.Instance._label_CostInfo[0].text);

			player.Call("CastleLobbyUI", "OnClickCastleButton");
			player.Call("TownInfoObjectSlotUI", "OnClickButton");
			TownObjectInfoUI info = TownObjectInfoUI.Instance;
			Assert.Equal("LV.1 Lumber Mill", info._label_TownObjectName.text);

			// The normal upgrade runs first. While it runs, the info screen swaps the upgrade
			// button for the immediate button and shows the remaining time.
			player.Call("TownObjectInfoUI", "Upgrade");
			player.Call("TownObjectUpgradeUI", "OnUpgradeClick");
			Assert.True(Game.WaitFor(player, () => info._immediateButton.gameObject.activeSelf, 10));
			Assert.False(info._upgradeButton.gameObject.activeSelf);
			Assert.Equal("50m 0s", info._label_UpgradingTime.text);

			// The immediate upgrade needs its click and then its send. It finishes the running
			// upgrade, so the name moves from LV.1 to LV.2, and both upgrade requests are
			// recorded.
			player.Call("TownObjectInfoUI", "UpgradeImmediateClick");
			player.Call("TownObjectInfoUI", "SendUpgradeImmediate");
			Assert.True(Game.WaitFor(player, () => info._label_TownObjectName.text == "LV.2 Lumber Mill", 10));
			Assert.Contains("Town_Object_Upgrade_Normal", player.Server.Received);
			Assert.Contains("Town_Object_Upgrade_Cash", player.Server.Received);
		}
	}

	[Fact]
	public void ABuildingAtTheCastlesLevelCannotBeUpgraded()
	{
		using (Player player = StartInCastle())
		{
			// Opens the mine's info directly rather than through taps. With the castle at grade 2,
			// the mine's need for level 3 blocks it.
			TownObjectInfoUI.Instance.Show(TownInfo.Instance.GetTownObjectFromType(TownObjectTypeEnum.kMine));
			Assert.Equal("Needs castle level 3.", TownObjectInfoUI.Instance._label_upgrade_conition.text);
			player.Call("TownObjectInfoUI", "Upgrade");
			// The blocked building leaves the upgrade screen hidden rather than opening it.
			Assert.False(TownObjectUpgradeUI.Instance.gameObject.activeSelf);
		}
	}

	[Fact]
	public void AHeroIsPlacedInABuilding()
	{
		using (Player player = StartInCastle())
		{
			player.Call("CastleLobbyUI", "OnClickCastleButton");
			player.Call("TownInfoObjectSlotUI", "OnClickButton");
			player.Call("TownObjectInfoUI", "OnClickPetPlace");
			Assert.True(Game.WaitFor(player, () => CastleDefenceTeamManageUI.Instance.gameObject.activeSelf, 10));
			// a tap on the hero's card in the list
			ManageHeroCard card = CastleDefenceTeamManageUI.Instance.GetListHeroCard(2);
			// The static selected UID has to be set before CheckTeamValue, which runs as the tap
			// on the card.
			ManageHeroCard.TempSelectUID = 2;
			card.CheckTeamValue();
			// Index 0 of the kAttribute placement list holds hero 2 once the Hero_Place reply has
			// come back.
			Assert.True(Game.WaitFor(player, () => HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kAttribute)[0] == 2, 10));
			Assert.Contains("Hero_Place", player.Server.Received);
			// The first slot of the first material team now shows hero 2 and its card.
			FormationManageEvent slot = CastleDefenceTeamManageUI.Instance.event_slot_materialTeam[0].event_slot[0];
			Assert.Equal(2, slot.GetUID);
			Assert.True(slot.HeroCard.gameObject.activeSelf);

			// Closing and reopening the building's info shows the placed hero's icon, taken from
			// its table row, in the first hero slot.
			player.Call("CastleDefenceTeamManageUI", "HideCheck");
			player.Call("CastleLobbyUI", "OnClickCastleButton");
			player.Call("TownInfoObjectSlotUI", "OnClickButton");
			Assert.Equal(HeroInven.Instance.GetHeroInfo(2).tableData.IconID, TownObjectInfoUI.Instance._resourceTownHeroSlot[0].sprite_heroIcon.spriteName);
		}
		// on the hero screen's mine tab, a hero of no team is placed from its info
		using (GameServer server = Game.ServerWith("\"party\": [[1, 2, 3], [1, 2, 3]", "\"party\": [[1, 2, 0], [1, 2, 0]"))
		using (Player player = Game.StartInLobby(server))
		{
			// Waits for the list to fill with at least one shown card that has hero info before a
			// card is picked.
			player.Call("HeroUIManager", "Show");
			Assert.True(Game.WaitFor(player, () => HeroListUI_OLD.Instance != null && HeroListUI_OLD.Instance.SlotList.Any(c => c.gameObject.activeSelf && c.Info != null), 10));
			// The tab array is indexed by the placement value minus one. Switching the toggle on
			// selects the mine tab.
			HeroTeamUI.Instance._tabPlacements[(int)HeroInven.PlacementEnum.kMine - 1].value = true;
			HeroListUI_OLD.Instance.SlotList.First(c => c.gameObject.activeSelf && c.Info != null && c.Info.uid == 11).OnClickCard();
			// A new GameObject with the place button's name is passed as the clicked object. Hero
			// 11 then lands first in the mine placement list.
			HeroUIStateInfo.Instance._ui.OnClickInfo(new GameObject("Button_HeroUI_Info_Place"));
			Assert.True(Game.WaitFor(player, () => HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kMine)[0] == 11, 10));
		}
	}

	[Fact]
	public void ABuildingIsMovedOnThePlacementScreen()
	{
		using (Player player = StartInCastle())
		{
			// On opening, the first material row reads the Lumber Mill with 120. The first arrow
			// is disabled.
			player.Call("CastleLobbyUI", "OnPlacementButtonClick");
			TownObjectPlacementUI placement = TownObjectPlacementUI.Instance;
			Assert.Equal("Lumber Mill", placement._txtMaterials[0].text);
			Assert.Equal("120", placement._materiels[0].text);
			// The tests below read a disabled arrow as the marker of the selected spot.
			Assert.False(placement._arrows[0].enabled);

			// the castle cannot move and says so; a tap while its box is up is ignored, and the next tap moves the mill
			TownObject castle = CastleLobbyUI.Instance.TownObjectList.First(o => o._info.tableData.TownObjectType == TownObjectTypeEnum.kCastle);
			castle.ClickTownObject();
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance.gameObject.activeSelf, 5));
			castle.ClickTownObject();
			player.Call("MessageBoxUI", "OnCloseButtonClick");
			// The object at place index 1 is tapped. Its arrow, index 1, turns off to show the
			// selection.
			CastleLobbyUI.Instance.TownObjectList.First(o => o._info.town_place_index == 1).ClickTownObject();
			Assert.True(Game.WaitFor(player, () => !placement._arrows[1].enabled, 5));

			// Choosing position 2 moves the marker to arrow index 2 before the save.
			player.Call("TownObjectPlacementUI", "OnClickPosition2");
			Assert.False(placement._arrows[2].enabled);
			// The moved object is checked by its type, kTree, and its new place index.
			player.Call("TownObjectPlacementUI", "OnSaveButtonClick");
			// the move changed the place in the client's data; the save sends it and the reply changes nothing back
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Contains("Town_Object_Place")
				&& TownInfo.Instance.GetTownObjectFromType(TownObjectTypeEnum.kTree).town_place_index == 2, 10));
		}
	}

	[Fact]
	public void AGuardianIsLevelledUpAndUpgradedAndAStarOfTheConstellationOpens()
	{
		using (Player player = StartInCastle())
		{
			player.Call("CastleLobbyUI", "OnClickGuardianButton");
			// The first guardian starts at level 29, so one level-up gives 30.
			Assert.Equal("29", GuardianUI.Instance._label_level.text);
			player.Call("GuardianUI", "OnClickLevelUp");
			player.Call("GuardianUpgradePopup", "OkButtonClick");
			// The guardian entry is read once. The asserts below check that the level-up and
			// upgrade replies change this same object.
			GuardianInfo spear = TownInfo.Instance.GuardianList.guardian_list[0];
			Assert.True(Game.WaitFor(player, () => GuardianUI.Instance._label_level.text == "30", 10));
			Assert.Equal(30, spear.level);

			// the open screen follows the reply and offers the upgrade
			player.Call("GuardianUpgradePopup", "OnCloseClick");
			// The upgrade swaps the guardian to table row 11002 and resets its level to 1.
			player.Call("GuardianUI", "OnClickUpgrade");
			player.Call("GuardianUpgradePopup", "OkButtonClick");
			Assert.True(Game.WaitFor(player, () => GuardianUpgradeUI.Instance.gameObject.activeSelf, 10));
			Assert.Equal(11002, spear.table_id);
			Assert.Equal(1, spear.level);

			player.Call("CastleLobbyUI", "OnClickConstellation");
			// Opening the constellation steps the current ID from 1001 to 1002.
			Assert.Equal(1001, ConstellationUI.Instance.nowConstell_ID);
			player.Call("ConstellationUI", "OnClickConstellationOpen");
			Assert.True(Game.WaitFor(player, () => ConstellationUI.Instance.nowConstell_ID == 1002, 10));

			// a guardian whose skill (ID 0) has no row still loads, and the raid's hero fights it
			Table<GuardianTableData>.GetProperty(12001).SkillCount = 1;
			Raid(player);
		}
	}

	[Fact]
	public void AnUpgradeWithTooLittleGoldShowsItsMessageAndSendsNothing()
	{
		using (Player player = StartInCastle())
		{
			player.Call("CastleLobbyUI", "OnClickGuardianButton");
			// Zero gold with a cost given to the popup makes the OK click stop at the gold check.
			UserInfo.Instance.UserInfoData.gold = 0;
			GuardianUpgradePopup.Instance.ShowUpgrade(1, 5000);
			player.Call("GuardianUpgradePopup", "OkButtonClick");
			Assert.Equal("Not enough gold.", MessageBoxUI.Instance._message.text);
			// The one-unit wait gives any request time to reach the server, so the DoesNotContain
			// check is meaningful.
			player.Wait(1);
			Assert.DoesNotContain("Guardian_Upgrade", player.Server.Received);
		}
	}

	/// <summary>
	/// Opens the guild screen and waits until the Guild_List request has been sent.
	/// </summary>
	static Player StartInGuild(GameServer server = null)
	{
		Player player = Game.StartInLobby(server);
		player.Call("MainLobbyUI", "OnGuildButtonClick");
		Assert.True(Game.WaitFor(player, () => GuildMainUI.Instance.gameObject.activeSelf && (server ?? player.Server).Received.Contains("Guild_List"), 10));
		return player;
	}

	[Fact]
	public void AGuildIsCreatedAndUsed()
	{
		using (Player player = StartInGuild())
		{
			player.Call("GuildMainUI", "OnClickGuildMake");
			// An empty name stops at the client check, so Guild_Create is never sent.
			player.Call("Guild_MakeUI", "OnClickMakeGuild");
			Assert.Equal("Enter a guild name.", MessageBoxUI.Instance._message.text);
			Assert.DoesNotContain("Guild_Create", player.Server.Received);

			player.Call("MessageBoxUI", "OnCloseButtonClick");
			// With a name set, the create reply opens the guild lobby and fills in the guild name
			// and the user's guild ID.
			Guild_MakeUI.Instance._input_GuildName.value = "Testers";
			player.Call("Guild_MakeUI", "OnClickMakeGuild");
			Assert.True(Game.WaitFor(player, () => GuildMainUI.Instance._guildLobby.gameObject.activeSelf, 10));
			Assert.Equal("Testers", GuildMainUI.Instance.Guild_Info.guild_name);
			Assert.Equal("g1001", UserInfo.Instance.UserInfoData.guild_id);
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Contains("Guild_Member_List"), 10));

			player.Call("MessageBoxUI", "OnCloseButtonClick");
			// a member's hero (level 1, grade 3) shows the level table's defence, not its attack
			Assert.True(Game.WaitFor(player, () => GuildMainUI.Instance._guildLobby._memberObj.Count == 1, 10));
			GuildMainUI.Instance._guildLobby._memberObj[0].GetComponent<GuildMemberSlot>().OnClickManage();
			Assert.Equal("20", GuildManagePopup.Instance._label_Atk.text);
			Assert.Equal("11", GuildManagePopup.Instance._label_Def.text);
			player.Call("GuildManagePopup", "OnClickClose");
			// The first attendance shows a message starting "Attendance checked:". After the
			// isAttend flag is set, a second tap is refused with the already-checked message.
			player.Call("GuildLobby", "OnClickAttend");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text.StartsWith("Attendance checked:"), 10));
			player.Call("MessageBoxUI", "OnCloseButtonClick");
			Assert.True(Game.WaitFor(player, () => GuildMainUI.Instance.Guild_Info.isAttend, 10));
			player.Call("GuildLobby", "OnClickAttend");
			Assert.Equal("You have already checked in today.", MessageBoxUI.Instance._message.text);
			player.Call("MessageBoxUI", "OnCloseButtonClick");

			// the master saves only a new introduction: the notice it did not touch still reads the same
			player.Call("GuildLobby", "OnClickJoinButton");
			GuildNoticePopup.Instance._input_Introduce.value = "We raid daily.";
			player.Call("GuildNoticePopup", "OnClickSave");
			Assert.True(Game.WaitFor(player, () => GuildMainUI.Instance.Guild_Info.introduce_msg == "We raid daily.", 10));
			Assert.Equal("Welcome to the Testers.", GuildMainUI.Instance._guildLobby._label_GuildNotice.text);

			player.Call("GuildMainUI", "OnTabSkill");
			GuildMainUI.Instance._guildSkill._listView.GetComponentInChildren<GuildSkillSlot>().OnClickSkillUp();
			player.Call("GuildSkillUpPopup", "OnClickSkillUp");
			// The skill-up spends the guild's points, so guildPoint drops to 0 once the reply
			// arrives.
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Contains("Guild_Skill_Up") && GuildMainUI.Instance.Guild_Info.guildPoint == 0, 10));

			player.Call("GuildMainUI", "OnTabManage");
			// The manage tab counts join requests against a limit of 10.
			Assert.True(Game.WaitFor(player, () => GuildMainUI.Instance._guildManage._label_InviteCount.text == "Join requests 0/10", 10));

			player.Call("GuildMainUI", "OnTabRank");
			player.Call("GuildRankList", "OnClickContributeReward");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "The contribution reward is received.", 10));
		}
	}

	[Fact]
	public void AGuildShopItemIsBoughtThroughItsPopup()
	{
		// the shop's second slot holds an item that has no row in the item table; the list refreshes in 2 h 1 min 40 s
		using (GameServer server = Game.ServerWith("{ \"seq\": 2, \"table_id\": 2,", "{ \"seq\": 3, \"table_id\": 99, \"type\": 3, \"coin\": 5, \"count\": 1, \"isPurchase\": 0 }, { \"seq\": 2, \"table_id\": 2,",
			"\"refresh_time\": 3600", "\"refresh_time\": 7300"))
		using (Player player = StartInGuild(server))
		{
			// The shop is a guild tab, so a guild has to exist first.
			CreateGuild(player);
			player.Call("GuildMainUI", "OnTabShop");
			Assert.True(Game.WaitFor(player, () => GuildMainUI.Instance._guildShop.gameObject.activeSelf, 10));
			// 7300 seconds is 7200 + 100, so 2 h 1 min 40 s, shown with the "02:01:" prefix.
			Assert.StartsWith("02:01:", GuildMainUI.Instance._guildShop._label_RefreshTime.text);
			GuildShopSlot[] slots = GuildMainUI.Instance._guildShop._viewList.GetComponentsInChildren<GuildShopSlot>();
			// The inserted item pushes the table's second entry to index 2, whose coloured name
			// still shows.
			Assert.Equal("[7cfc00]Magic Crystal[-]", slots[2]._label_name.text);
			// The row-less item at index 1 still opens the buy popup, which is then cancelled.
			slots[1].OnClickBuy();
			Assert.True(GuildShopPopup.Instance.gameObject.activeSelf);
			player.Call("GuildShopPopup", "OnClickCancel");
			// The first slot is then bought through the popup. The confirmation's OK button and
			// close are clicked in order, and the popup is hidden afterwards.
			GuildMainUI.Instance._guildShop._viewList.GetComponentInChildren<GuildShopSlot>().OnClickBuy();
			Assert.Equal("Buy this item?", GuildShopPopup.Instance.Txt_Buy.text);
			player.Call("GuildShopPopup", "OnClickBuy");
			MessageBoxUI.Instance._okButtonMessage.OnClick();
			MessageBoxUI.Instance.OnCloseButtonClick();
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "The item is bought." && UserInfo.Instance.UserInfoData.guild_coin == 90, 10));
			Assert.Contains("Guild_Shop_Purchase", server.Received);
			Assert.False(GuildShopPopup.Instance.gameObject.activeSelf);
		}
	}

	[Fact]
	public void AnotherGuildIsSearchedAndJoined()
	{
		using (Player player = StartInGuild())
		{
			// The search text goes in before the search click, which sends Guild_Search.
			GuildMainUI.Instance._guildList._input_Search.value = "Rivals";
			player.Call("GuildList", "OnClickSearch");
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Contains("Guild_Search"), 10));
			// Joining the first found guild loads it as the current guild and sets the user's
			// guild ID to g2002.
			GuildMainUI.Instance._guildList._listObj.GetComponentInChildren<GuildListSlot>().OnClickJoin();
			Assert.True(Game.WaitFor(player, () => GuildMainUI.Instance.Guild_Info != null && GuildMainUI.Instance.Guild_Info.guild_name == "Rivals", 10));
			Assert.Equal("g2002", UserInfo.Instance.UserInfoData.guild_id);
		}
	}

	/// <summary>
	/// Creates the "Testers" guild and closes the message box its reply shows.
	/// </summary>
	static void CreateGuild(Player player)
	{
		player.Call("GuildMainUI", "OnClickGuildMake");
		Guild_MakeUI.Instance._input_GuildName.value = "Testers";
		player.Call("Guild_MakeUI", "OnClickMakeGuild");
		Assert.True(Game.WaitFor(player, () => GuildMainUI.Instance._guildLobby.gameObject.activeSelf, 10));
		player.Call("MessageBoxUI", "OnCloseButtonClick");
	}

	[Fact]
	public void WithoutAGuildSupportShowsItsMessageAndSendsNothing()
	{
		using (Player player = StartInGuild())
		{
			// Without a guild, the support tap stops at a message. The wait then shows that no
			// Guild_Support_Info request went out.
			player.Call("GuildUI", "OnClickHeroHelp");
			Assert.Equal("Join a guild first.", MessageBoxUI.Instance._message.text);
			player.Wait(1);
			Assert.DoesNotContain("Guild_Support_Info", player.Server.Received);
		}
	}

	[Fact]
	public void AHeroSupportsAMemberAndAMakingIsStartedAndRewarded()
	{
		using (Player player = StartInGuild())
		{
			CreateGuild(player);
			// The button is found by its child name. It is checked as shown before OnClick is
			// invoked directly.
			UIButton support = GuildMainUI.Instance._guildLobby.transform.Find("GuildSupportButton").GetComponent<UIButton>();
			Assert.True(support.gameObject.activeInHierarchy);
			support.OnClick();
			Assert.True(Game.WaitFor(player, () => GuildSupportUI.Instance.gameObject.activeSelf, 10));
			Assert.Equal(TopInfoUI.TopInfoUIState.kGuildSupportUI, TopInfoUI.Instance._state);
			player.Call("GuildSupportUI", "OnClickRequestSupport");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "Your request for support is sent to the guild.", 10));
			player.Call("MessageBoxUI", "OnCloseButtonClick");
			// The confirm is called with "2" as its argument. It leads to a dispatch and a second
			// Guild_Support_Info request.
			player.Call("GuildSupportUI", "OnClickSupportConfirm", "2");
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Count(r => r == "Guild_Support_Info") == 2, 10));
			Assert.Contains("Guild_Support_Dispatch", player.Server.Received);

			GuildMainUI.Instance._guildLobby.transform.Find("GuildMakeButton").GetComponent<UIButton>().OnClick();
			// The first making type is cast to the state screen. Starting a making with guild coin
			// fills its required-time label.
			GuildMakeStateUI state = (GuildMakeStateUI)GuildMakeUI.Instance._guildMakeTypes[0];
			Assert.True(Game.WaitFor(player, () => state.gameObject.activeInHierarchy && TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kGuildMakeStateUI, 10));
			player.Call("GuildMakeStateUI", "OnStartNormalWithGuildCoin");
			Assert.True(Game.WaitFor(player, () => state._lblGuildMakeRequireTime.text != "", 10));
			// The reward request is sent directly with "10001" rather than through a tap.
			GuildMakeUI.Instance.Send_C2S_Guild_Make_Reward("10001");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "You received the making reward.", 10));
		}
	}

	[Fact]
	public void AMissionIsChosenGradedStartedFoughtAndRewarded()
	{
		using (Player player = StartInCastle())
		{
			player.Call("CastleLobbyUI", "OnClickMissionButton");
			Assert.True(Game.WaitFor(player, () => CastleMissionUI.Instance.gameObject.activeSelf, 10));
			Assert.Equal(TopInfoUI.TopInfoUIState.kCastleMissionUI, TopInfoUI.Instance._state);
			// The mission screen starts at 150 points.
			Assert.Equal("150", CastleMissionUI.Instance.label_get_total_point.text);

			// The grade is picked and confirmed before the mission is joined.
			player.Call("CastleMissionUI", "OnClickSelectMissionGrade");
			player.Call("MissionGradeSelectUI", "OnClickGrade1");
			player.Call("MissionGradeSelectUI", "OnClickOk");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "The mission grade is selected.", 10));
			player.Call("MessageBoxUI", "OnCloseButtonClick");

			// Joining opens the enemy info, and starting loads castle_scene01 in the playing
			// state.
			player.Call("CastleMissionUI", "OnClickMissionJoin");
			player.Call("CastleMissionEnemyInfoUI", "OnClickMissionStart");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "castle_scene01" && TownBattleManager.Instance.State == TownBattleState.kPlaying, 10));
			Assert.Contains("Castle_Mission_Start", player.Server.Received);
			PartyFights(player);

			// the fight runs to its clock, then the mission's end reply gives its points and reward
			Assert.True(Game.WaitFor(player, () => CastleMissionRewardUI.Instance.gameObject.activeSelf, 20));
			Assert.Contains("Castle_Mission_End", player.Server.Received);
			// The result adds to the starting 150 to give 190. The reward is 50 Wood with its item
			// sprite.
			Assert.Equal("190 Point", TownBattleResultUI.Instance.label_mission_get_total_point.text);
			Assert.Equal("[ffffff]Wood[-] x50", CastleMissionRewardUI.Instance.lable_item_count.text);
			Assert.Equal("item_wood", CastleMissionRewardUI.Instance.sprite_item.spriteName);
		}
	}

	[Fact]
	public void AGoblinCastleIsListedAndItsRaidStarts()
	{
		using (Player player = StartInCastle())
		{
			// The count label has to show one goblin castle before the list is opened.
			Assert.True(Game.WaitFor(player, () => CastleLobbyUI.Instance._label_goblinCastle_count.text == "1", 10));
			player.Call("CastleLobbyUI", "OnClickGoblinCastle");
			Assert.True(Game.WaitFor(player, () => GoblinCastleListUI.Instance.gameObject.activeSelf, 10));
			player.Call("GoblinCastleListSlot", "OnClickBattleStart");
			Assert.True(GoblinCastleEnemyInfoUI.Instance.gameObject.activeSelf);
			player.Call("GoblinCastleEnemyInfoUI", "OnClickBattleStart");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "castle_scene01", 10));
			Assert.Contains("Goblin_BattleStart", player.Server.Received);
			PartyFights(player);
		}
	}

	[Fact]
	public void AGoblinCastleOccursAfterARaidIsFoughtAndItsResultShows()
	{
		using (Player player = StartInCastle())
		{
			Raid(player);
			// Leaving the raid's result returns to castle_lobby, where the goblin castle
			// occurrence pops up.
			player.Call("TownBattleUI", "GoBack");
			Assert.True(Game.WaitFor(player, () => GoblinCastleOccurrence.Instance.gameObject.activeSelf, 15));
			Assert.Equal("castle_lobby", Application.loadedLevelName);
			Assert.Contains("Goblin_Occurrence", player.Server.Received);

			player.Call("GoblinCastleOccurrence", "OnClickBattleStart");
			player.Call("GoblinCastleEnemyInfoUI", "OnClickBattleStart");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "castle_scene01" && TownBattleManager.Instance.State == TownBattleState.kPlaying, 10));
			Assert.True(Game.WaitFor(player, () => GoblinCastleResultUI.Instance.gameObject.activeSelf, 20));
			Assert.Contains("Goblin_BattleEnd", player.Server.Received);
			// The result shows 2 of 5 normal boxes, 30 for the first normal reward, and 1 of 1
			// special box.
			Assert.Equal("2/5", GoblinCastleResultUI.Instance.label_normalBox_count.text);
			Assert.Equal("30", GoblinCastleResultUI.Instance.normalReward[0].label_rewardCount.text);
			Assert.Equal("1/1", GoblinCastleResultUI.Instance.label_specialBox_count.text);
		}
	}

	[Fact]
	public void AMissionStartWithAnEmptyTeamShowsItsMessage()
	{
		using (Player player = StartInCastle())
		{
			player.Call("CastleLobbyUI", "OnClickMissionButton");
			Assert.True(Game.WaitFor(player, () => CastleMissionUI.Instance.gameObject.activeSelf, 10));
			player.Call("CastleMissionUI", "OnClickMissionJoin");
			// An all-zero party is an empty plunder team. It is set after joining and before the
			// start click, so only the start's check sees it.
			HeroInven.Instance.HeroInvenData.plunder_party[0] = new int[3];
			player.Call("CastleMissionEnemyInfoUI", "OnClickMissionStart");
			Assert.Equal("Put a hero in the plunder team first.", MessageBoxUI.Instance._message.text);
			player.Wait(1);
			Assert.DoesNotContain("Castle_Mission_Start", player.Server.Received);
		}
	}

	[Fact]
	public void TheDefenceHistoryDailyListAndRanksShowAndARevengeStarts()
	{
		// six revenged entries ahead of the one revenge target in the history
		string revenged = string.Concat(Enumerable.Repeat("{ \"nickname\": \"Old\", \"isRevenged\": 1, \"materiels\": [{}, {}, {}, {}, {}, {}] }, ", 6));
		// The revenged entries are inserted ahead of the first history entry, so the target comes
		// last.
		using (GameServer server = Game.ServerWith("\"history_list\": [{", "\"history_list\": [" + revenged + "{"))
		using (Player player = StartInCastle(server))
		{
			player.Call("CastleLobbyUI", "OnClickCastleBattle");
			Assert.True(CastleBattleInfoUI.Instance.gameObject.activeInHierarchy);
			Assert.Equal("Bronze", CastleBattleInfoUI.Instance._label_TownBattleGradeName.text);
			Assert.True(Game.WaitFor(player, () => TownInfo.Instance.RankListData != null, 10));

			// Both toggles are set first, then OnTabChanged is called so it reads the new
			// selection.
			TownBattleDefenceListUI.Instance._historyTab[2].value = false;
			TownBattleDefenceListUI.Instance._historyTab[0].value = true;
			player.Call("TownBattleDefenceListUI", "OnTabChanged");
			Assert.True(Game.WaitFor(player, () => TownBattleDefenceListUI.Instance.List.Count == 6, 10));
			// With the revenge check on, the list narrows to exactly one entry, Raider.
			TownBattleDefenceListUI.Instance._tgl_Revenge_Check.value = true;
			player.Call("TownBattleDefenceListUI", "OnClickViewRevengeTarget");
			Assert.Equal("Raider", TownBattleDefenceListUI.Instance.List.Single()._label_Nickname.text);
			player.Call("TownBattleLobbyUI", "TownDailyBattleClick");
			Assert.True(Game.WaitFor(player, () => TownBattleDailyListUI.Instance.gameObject.activeSelf, 10));
			// The revenge tap on the first entry opens the enemy info with UID 10003, and starting
			// it sends Town_Battle_PlayStart.
			TownBattleDefenceListUI.Instance.List[0].OnRevengeClick();
			Assert.True(Game.WaitFor(player, () => TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleEnemyInfoUI, 10));
			Assert.Equal("10003", TownBattleManager.Instance._townBattleStart.uid);
			player.Call("CastleBattleEnemyInfoUI", "OnClickBattlePlayStart");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "castle_scene01", 10));
			Assert.Contains("Town_Battle_PlayStart", server.Received);
		}
	}

	[Fact]
	public void TheLobbysTownBattleButtonOpensItsInfoDailyListAndRanks()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnTownBattleLobbyClick");
			// The info screen only exists after the lobby click, so the wait checks for null
			// before reading it.
			Assert.True(Game.WaitFor(player, () => TownBattleInfoUI.Instance != null && TownBattleInfoUI.Instance.gameObject.activeInHierarchy
				&& TownBattleInfoUI.Instance._label_TownBattleGradeName.text == "Bronze", 10));
			// The play points start full at 5 of 5.
			Assert.Equal("5/5", TownBattleInfoUI.Instance._label_TownBattlePlayPoint.text);

			player.Call("TownBattleLobbyUI", "TownDailyBattleClick");
			Assert.True(Game.WaitFor(player, () => TownBattleDailyListUI.Instance.gameObject.activeSelf, 10));
			Assert.Equal("Alder", TownBattleDailyListUI.Instance._enemmySlot[0]._label_Nickname.text);

			player.Call("TownBattleInfoUI", "RankShow");
			// The rank list shows two slots, with Rowan in the second.
			Assert.True(Game.WaitFor(player, () => TownBattleRankUI.Instance._rankListObj.GetComponentsInChildren<RankSlotUI>().Length == 2, 10));
			Assert.Equal("Rowan", TownBattleRankUI.Instance._rankListObj.GetComponentsInChildren<RankSlotUI>()[1]._label_NickName.text);
		}
	}

	/// <summary>A raid on the town offered after one change, fought to its clock, up to its result.</summary>
	static void Raid(Player player)
	{
		// The first enemy offered is Rival. One enemy change swaps it for Rowan before the fight
		// starts.
		player.Call("CastleLobbyUI", "OnClickCastleBattle");
		player.Call("CastleBattleInfoUI", "OnClickBattleReady");
		Assert.True(Game.WaitFor(player, () => CastleBattleEnemyInfoUI.Instance.gameObject.activeSelf, 10));
		Assert.Equal("Rival", CastleBattleEnemyInfoUI.Instance.label_user_nick.text);
		player.Call("CastleBattleEnemyInfoUI", "OnClickEnemyChange");
		Assert.True(Game.WaitFor(player, () => CastleBattleEnemyInfoUI.Instance.label_user_nick.text == "Rowan", 10));
		player.Call("CastleBattleEnemyInfoUI", "OnClickBattlePlayStart");
		Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "castle_scene01" && TownBattleManager.Instance.State == TownBattleState.kPlaying, 10));
		PartyFights(player);
		// The fight runs until the result panel shows. This is why the wait is longer than the
		// others.
		Assert.True(Game.WaitFor(player, () => TownBattleResultUI.Instance._townBattleResultPanel.activeInHierarchy, 20));
	}

	/// <summary>The lead hero, freed after the camera's start shake, finds a guardian, walks up and swings.</summary>
	static void PartyFights(Player player)
	{
		// The hero is taken once. The wait then polls its target and state until it attacks an
		// enemy.
		Character hero = PlayerManager.Instance.GetPlayCharacter();
		Assert.True(Game.WaitFor(player, () => hero._target != null && hero._target._isEnemy && hero._currentState.StateType == CharacterStateType.eAttack, 5));
	}

	[Fact]
	public void ATownIsRaidedToItsClockAndTheResultShowsTheLoot()
	{
		using (Player player = StartInCastle())
		{
			Raid(player);
			// Only Town_Battle_ requests and Guardian_List are kept. SkipWhile drops those sent
			// before Town_Battle_Start, so the earlier ones cannot break the expected order.
			Assert.Equal(new[] { "Town_Battle_Start", "Town_Battle_EnemmyChange", "Town_Battle_PlayStart", "Guardian_List", "Town_Battle_SomeoneHero", "Town_Battle_End" },
				player.Server.Received.Where(r => r.StartsWith("Town_Battle_") || r == "Guardian_List").SkipWhile(r => r != "Town_Battle_Start"));
			// The loot labels show 60 and 90 of the first two materials, and the score shows 25
			// points.
			Assert.Equal("60 taken", TownBattleResultUI.Instance._label_TownBattle_Success_GetMaterial[0].text);
			Assert.Equal("90 taken", TownBattleResultUI.Instance._label_TownBattle_Success_GetMaterial[1].text);
			Assert.Equal("25points", TownBattleResultUI.Instance.label_get_score.text);
		}
	}

	[Fact]
	public void AStartWithNoHeroInThePlunderTeamShowsItsMessage()
	{
		using (Player player = StartInCastle())
		{
			player.Call("CastleLobbyUI", "OnClickCastleBattle");
			// The empty plunder team is set after the battle screen opens and before Ready, which
			// stops at the message without sending Town_Battle_Start.
			HeroInven.Instance.HeroInvenData.plunder_party[0] = new int[3];
			player.Call("CastleBattleInfoUI", "OnClickBattleReady");
			Assert.Equal("Put a hero in the plunder team first.", MessageBoxUI.Instance._message.text);
			player.Wait(1);
			Assert.DoesNotContain("Town_Battle_Start", player.Server.Received);
		}
	}
}
