using System.Linq;
using UnityEngine;
using Xunit;

// The PvP team and the PvP arena, through the program.
public class PvpTests
{
	[Fact]
	public void APvpTeamMatchIsStartedFoughtToTheClockAndItsPointsShown()
	{
		using (GameServer server = Game.ServerWith("\"Pvp_Team_Battle_Cash\": { \"match_user_nickname\": \"Rival\", \"match_user_hero\": [],", "\"Pvp_Team_Battle_Cash\": { \"result\": 7,"))
		using (Player player = Game.StartInLobby(server))
		{
			// the lobby's PvP button asks for the team battle check, whose reply opens the PvP screen
			player.Call("AccountUI", "SendCheckTeamBattleJoin");
			Assert.True(Game.WaitFor(player, () => PvpModeUI.Instance.gameObject.activeSelf, 10));
			// the team battle's button: its season info and the ranks
			player.Call("PvpModeUI", "OnPvpTeamClick");
			Assert.True(Game.WaitFor(player, () => PvpTeamInfoUI.Instance._label_PvpTeamPlayPoint.text == "Tickets 5/5", 10));
			Assert.True(Game.WaitFor(player, () => PvpTeamRankUI.Instance.GetComponentsInChildren<RankSlotUI>().Any(r => r._label_NickName.text == "Rival"), 5));
			// the reward list: the rank rewards of the season's group
			player.Call("PvpTeamUI", "OnPvpTeamRewardClick");
			Assert.True(Game.WaitFor(player, () => PvpTeamRewardList.Instance._listRankTable.GetComponentsInChildren<PvpTeamRewardListItem>().Length == 4, 5));
			Assert.Equal("[ffffff]Gem[-] x500", PvpTeamRewardList.Instance._listRankTable.GetComponentsInChildren<PvpTeamRewardListItem>()[0]._label_Reward.text);
			// readied against the matched team, then started
			player.Call("PvpTeamUI", "OnClickPvpTeamReady");
			Assert.True(Game.WaitFor(player, () => PvpTeamReadyUI.Instance.label_enemyNick.text == "Rival", 10));
			Assert.Equal("Lv.8(+0)", PvpTeamReadyUI.Instance.enemyHero_slot[0].label_hero_level.text);
			// a paid re-search short of gold stays on the screen, with the matched team kept
			player.Call("PvpTeamReadyUI", "EnemySearchAgain");
			Assert.True(Game.WaitFor(player, () => server.Received.Contains("Pvp_Team_Battle_Cash"), 10));
			player.Wait(1);
			Assert.Equal(2, PvpTeamReadyUI.Instance.ReadyPacket.match_user_hero.Length);
			MessageBoxUI.Instance.OnCloseButtonClick();
			player.Call("PvpTeamUI", "OnPvpTeamStartClick");
			Assert.True(Game.WaitFor(player, () => PvpTeamManager.Instance._enemmyParty.Count > 0, 25));
			Assert.Equal(BattleTypeEnum.kPvpTeam, BattleManager.Instance.GetCurrentBattleType());
			Assert.Equal(2, PvpTeamManager.Instance._enemmyParty.Count);
			// both sides are freed once the start banner closes: the heroes find a foe, walk up and swing
			HeroCharacter hero = PvpTeamManager.Instance._playerParty[0];
			Assert.True(Game.WaitFor(player, () => hero._target != null && hero._target._isEnemy && hero._currentState.StateType == CharacterStateType.eAttack, 5));
			// no hit lands on the stand-in: the match runs to its clock and ends in a draw
			Assert.True(Game.WaitFor(player, () => PvpTeamResultUI.Instance.gameObject.activeSelf, 40));
			Assert.Equal(PvpTeamIsWin.kDraw, PvpTeamManager.Instance._isWin);
			Assert.Equal(1010, PvpTeamManager.Instance._pvpTeamEnd.current_point);
			Assert.StartsWith("1,010", PvpTeamResultUI.Instance._label_PvpTeamResulCurScore_Win.text);
		}
	}

	[Fact]
	public void APvpTeamStartWithTooFewHeroesShowsItsMessage()
	{
		using (Player player = Game.StartInLobby())
		{
			// the lobby's PvP button asks for the team battle check, whose reply opens the PvP screen
			player.Call("AccountUI", "SendCheckTeamBattleJoin");
			Assert.True(Game.WaitFor(player, () => PvpModeUI.Instance.gameObject.activeSelf, 10));
			HeroInven.Instance.HeroInvenData.teamBattle_party = new int[6];
			player.Call("PvpTeamUI", "OnPvpTeamStartClick");
			player.Wait(1);
			Assert.Equal("Set up your team first.", MessageBoxUI.Instance._message.text);
			Assert.DoesNotContain("Pvp_Team_Battle_Start", player.Server.Received);
		}
	}

	[Fact]
	public void ThePvpTeamSetupListsTheHeroesAndATappedTeamCardLeavesTheTeam()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("AccountUI", "SendCheckTeamBattleJoin");
			Assert.True(Game.WaitFor(player, () => PvpModeUI.Instance.gameObject.activeSelf, 10));
			player.Call("PvpModeUI", "OnPvpTeamClick");
			player.Call("PvpTeamUI", "OnClickTeamManage");
			// the inventories are asked for first, then the list shows each of the six heroes
			Assert.True(Game.WaitFor(player, () => PvpTeamManageUI.Instance._slotHeroRoot.GetComponentsInChildren<ManageHeroCard>().Length == 6, 10));
			Assert.Equal("Lv.5", PvpTeamManageUI.Instance.event_slot[2].HeroCard._lblLevel.text);
			// a tap on the third member's card takes the hero out of the team
			PvpTeamManageUI.Instance.event_slot[2].HeroCard.OnClickCard();
			Assert.True(Game.WaitFor(player, () => HeroInven.Instance.HeroInvenData.teamBattle_party[2] == 0, 10));
			Assert.Contains("Pvp_Team_team", player.Server.Received);
			Assert.Equal(new[] { 1, 2, 0, 0, 0, 0 }, HeroInven.Instance.HeroInvenData.teamBattle_party);
			Assert.False(PvpTeamManageUI.Instance.event_slot[2].HeroCard.gameObject.activeSelf);
		}
	}

	[Fact]
	public void LastSeasonsTeamRewardShowsOnTheWayIntoTheLobby()
	{
		// an account with last season's team reward to collect (the data file's has none: the popup holds up the lobby's tutorial)
		using (GameServer server = Game.ServerWith("\"PvP_Reward\": { \"result\": 1 }", "\"PvP_Reward\": { \"pvpReward\": { \"rank\": 5, \"rank_per\": 20, \"joinCount\": 12, \"guildContribute\": 1010 } }"))
		using (Player player = Game.StartInLobby(server))
		{
			Assert.True(Game.WaitFor(player, () => PvpTeamRewardPopup.Instance.gameObject.activeSelf, 15));
			PvpTeamRewardPopup popup = PvpTeamRewardPopup.Instance;
			Assert.Equal("Rank 5", popup._label_PvpRanking.text);
			Assert.Equal("1010 points", popup._label_PvpTeam_Score.text);
			Assert.Equal("[ffffff]Gold[-] 10000", popup._label_PvpTeam_RankReward.text);
			Assert.Equal("You did not take part last season.", popup._txt_pvpArena_noJoinHistory.text);
			player.Call("PvpTeamRewardPopup", "OnClickBack");
			Assert.False(popup.gameObject.activeSelf);
		}
	}

	[Fact]
	public void TheArenaListsItsRanksItsRewardsWithTheirGradesAndLastSeasonsReward()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("AccountUI", "SendCheckTeamBattleJoin");
			Assert.True(Game.WaitFor(player, () => PvpModeUI.Instance.gameObject.activeSelf, 10));
			player.Call("PvpModeUI", "OnPvpArenaClick");
			Assert.True(Game.WaitFor(player, () => PvpArenaRankUI.Instance.GetComponentsInChildren<RankSlotUI>().Any(r => r._label_NickName.text == "Rival"), 10));
			player.Call("PvpArenaUI", "OnPvpArenaRewardClick");
			Assert.Equal("Bronze", PvpArenaRewardList.Instance._label_grade_name[0].text);
			Assert.Equal("[ffffff]Gem[-] x300", PvpArenaRewardList.Instance._groupListTable.GetComponentsInChildren<PvpTeamRewardListItem>()[0]._label_Reward.text);
			player.Call("PvpArenaRewardList", "OnClickBack");
			player.Call("PvpArenaUI", "OnPvpArenaGetRewardClick");
			Assert.True(Game.WaitFor(player, () => PvpArenaMyReward.Instance.gameObject.activeSelf, 10));
			Assert.Equal("1250", PvpArenaMyReward.Instance._myRankScore.text);
			Assert.Equal("300", PvpArenaMyReward.Instance._preSeasonAllRewardText[0].text);
			Assert.Equal("Gold", PvpArenaMyReward.Instance._preSeasonAllRewardText[1].text);
		}
	}

	[Fact]
	public void AnArenaBattleIsJoinedOverItsSecondConnectionAndItsPushedEndShown()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("AccountUI", "SendCheckTeamBattleJoin");
			Assert.True(Game.WaitFor(player, () => PvpModeUI.Instance.gameObject.activeSelf, 10));
			player.Call("PvpModeUI", "OnPvpArenaClick");
			Assert.True(Game.WaitFor(player, () => PvpArenaUI.Instance.gameObject.activeSelf && PvpArenaManager.Instance._pvpArenaInfo != null, 10));
			player.Call("PvpArenaUI", "OnPvpArenaStartClick");
			// the battle runs in PVP_8 over a second connection, the server's other player placed in its start zone
			Assert.True(Game.WaitFor(player, () => CharacterManager.Instance.GetPvpCharacter(20002) is Character r && r._currentState != null, 30));
			Character rival = CharacterManager.Instance.GetPvpCharacter(20002), hero = PlayerManager.Instance.GetPlayCharacter();
			// the attack button: the hero takes the rival, walks up and swings; the rival walks as the server's moves say
			player.Call("PvpArenaBattleUI", "OnBaseAttackClick");
			Assert.True(Game.WaitFor(player, () => hero._target == rival && hero._currentState.StateType == CharacterStateType.eAttack, 3));
			Assert.True(Game.WaitFor(player, () => Vector3.Distance(rival.transform.position, new Vector3(7, 0, 3)) < 0.1f, 3));
			// its clock counts down from the start's 24 s
			Assert.True(Game.WaitFor(player, () => PvpArenaBattleUI.Instance._label_CountDownTime.text == "0:21", 3));
			Assert.Equal("PVP_8", Application.loadedLevelName);
			Assert.Equal(BattleTypeEnum.kPvpArena, BattleManager.Instance.GetCurrentBattleType());
			Assert.Equal(2, player.Server.Connections);
			// at 20 s left the clock asks for the end time, and the server pushes the end
			Assert.True(Game.WaitFor(player, () => PvpArenaResultUI.Instance.gameObject.activeSelf, 15));
			// the result shows after its time-over banner
			Assert.True(Game.WaitFor(player, () => PvpArenaResultUI.Instance._label_variable_pointPlus.text == "10p", 5));
			Assert.Equal(BattleTypeEnum.kBattleTypeNone, BattleManager.Instance.GetCurrentBattleType());
			Assert.True(Game.WaitFor(player, () => player.Server.Connections == 1, 5));
			var sent = player.Server.Received;
			foreach (string type in new[] { "Pvp_Arena_Battle_Join", "Pvp_Arena_Battle_Ready", "Pvp_Arena_Battle_Start", "Pvp_Arena_Battle_EndTime" })
				Assert.Contains(type, sent);
		}
	}

	[Fact]
	public void AnArenaStartWithoutTicketsShowsItsMessage()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("AccountUI", "SendCheckTeamBattleJoin");
			Assert.True(Game.WaitFor(player, () => PvpModeUI.Instance.gameObject.activeSelf, 10));
			player.Call("PvpModeUI", "OnPvpArenaClick");
			Assert.True(Game.WaitFor(player, () => PvpArenaUI.Instance.gameObject.activeSelf && PvpArenaManager.Instance._pvpArenaInfo != null, 10));
			PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point = 0;
			player.Call("PvpArenaUI", "OnPvpArenaStartClick");
			player.Wait(1);
			Assert.StartsWith("No arena tickets left.", MessageBoxUI.Instance._message.text);
			Assert.DoesNotContain("Pvp_Arena_Battle_Join", player.Server.Received);
		}
	}
}
