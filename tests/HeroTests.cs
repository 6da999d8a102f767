using System.Linq;
using UnityEngine;
using Xunit;

// The hero screens, opened from the lobby as a player does, against the server stand-in.
public class HeroTests
{
	// a click on the OK button of a box: the box closes, then its message
	static void Confirm() { MessageBoxUI.Instance._okButton.SendMessage("OnClick"); }

	/// <summary>
	/// Returns a player in the lobby with hero management open; the caller owns the player and
	/// disposes it.
	/// </summary>
	static Player InHeroManagement()
	{
		Player player = Game.StartInLobby();
		player.Call("MainLobbyUI", "OnClickHeroManagement");
		// The screen's instance may still be null before it opens, so null is checked before
		// activeInHierarchy.
		Assert.True(Game.WaitFor(player, () => HeroManageUI.Instance != null && HeroManageUI.Instance.gameObject.activeInHierarchy, 10));
		return player;
	}

	[Fact]
	public void TheRosterListsSellsAndExtendsHeroesAndATeamTabSendsHeroTeam()
	{
		using (Player player = InHeroManagement())
		{
			// the list shows the account's heroes
			Assert.Equal("6/30", HeroManageUI.Instance._lblHeroCount.text);
			// The label reads as owned over capacity: six cards against 30 places.
			Assert.Equal(6, HeroManageUI.Instance._slotHeroRoot.GetComponentsInChildren<ManageHeroCard>().Length);

			// selling an enchanted hero first asks, then sells on the confirmation
			player.Call("HeroManageUI", "SelectHero", "11");
			player.Call("HeroManageUI", "OnClickHeroSell");
			// The half second lets the sell popup open before its button is called.
			player.Wait(0.5f);
			player.Call("HeroSellPopupUI", "OnClickHeroSellSeries");
			Assert.Equal("An enchanted hero is selected. Sell anyway?", MessageBoxUI.Instance._message.text);
			Assert.DoesNotContain("Hero_Sell_Series", player.Server.Received);
			Confirm();
			// The sale is done once uid 11 leaves the inventory's cache.
			Assert.True(Game.WaitFor(player, () => !HeroInven.Instance.InfoLists.ContainsKey(11), 10));
			Assert.Equal("1 heroes sold for 100 gold.", MessageBoxUI.Instance._message.text);
			// The gold changes after the sale message, so it gets its own wait until it reaches
			// 125100.
			Assert.True(Game.WaitFor(player, () => UserInfo.Instance.UserInfoData.gold == 125100, 10));
			player.Call("MessageBoxUI", "OnCloseButtonClick");

			// an extension that costs more gems than the account has shows its message and sends nothing
			player.Call("HeroManageUI", "OnClickHeroBuyInven");
			player.Call("HeroBuyInvenPopupUI", "OnClickExtend");
			// The gem check runs on the client and shows the box at once; the second that follows
			// would let any request arrive.
			Assert.Equal("Not enough gems. Go to the shop?", MessageBoxUI.Instance._message.text);
			player.Wait(1);
			Assert.DoesNotContain("Hero_Inven_Extend", player.Server.Received);
			player.Call("MessageBoxUI", "OnCloseButtonClick");
			player.Call("HeroBuyInvenPopupUI", "OnClickCancel");
		}
	}

	[Fact]
	public void ATeamTabOfTheFormationSendsHeroTeamAndShowsThatTeam()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnClickTeamManagement");
			Assert.True(Game.WaitFor(player, () => FormationManageUI.Instance != null && FormationManageUI.Instance.gameObject.activeInHierarchy, 10));
			// Turning on the second team tab selects team 1; selectPartyNumber changes only after
			// the Hero_Team reply.
			FormationManageUI.Instance._tglAdvTeams[1].value = true;
			Assert.True(Game.WaitFor(player, () => HeroInven.Instance.HeroInvenData.selectPartyNumber == 1, 10));
			Assert.Contains("Hero_Team", player.Server.Received);
			int[] team = HeroInven.Instance.HeroInvenData.party[1];
			// The formation slots show the uids of party[1] in order.
			Assert.Equal(team, FormationManageUI.Instance._eveAdvTeams.Select(e => e.GetUID).ToArray());
		}
	}

	[Fact]
	public void TheAdventureTeamScreenSetsALeaderAndTheAutoTeamRefillsATappedOutSlot()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnAdventureLobbyClick");
			// Non-null adventure data marks that the quest lobby has loaded.
			Assert.True(Game.WaitFor(player, () => QuestLobbyUI.Instance.AdvInfoData != null, 10));
			player.Call("QuestLobbyUI", "OnClickArea0");
			player.Call("AdvStageSllot", "OnCliCkQuestButton");
			Assert.True(Game.WaitFor(player, () => AdvReadyUI.Instance.gameObject.activeSelf, 10));
			player.Call("AdvReadyUI", "OnClickTeamManagement");
			Assert.True(Game.WaitFor(player, () => TeamManageUI.Instance.gameObject.activeSelf, 10));
			FormationManageEvent[] slots = TeamManageUI.Instance.event_slot;
			// The team holds uids 1, 2 and 3 in slot order, with the first slot marked as leader.
			Assert.Equal(new[] { 1, 2, 3 }, slots.Select(s => s.GetUID));
			Assert.True(slots[0].HeroCard._obj_leader.activeSelf);

			// the second slot's hero becomes the leader, and stays so after the inventory is read again
			player.Call("TeamManageUI", "OnClickLeaderSetting");
			slots[1].HeroCard.OnClickCard();
			player.Call("TeamManageUI", "OnClickLeaderDecision");
			Assert.True(Game.WaitFor(player, () => HeroInven.Instance.GetTeamLeaderHeroUID(BattleTypeEnum.kAdvQuest) == 2, 10));
			// After Hero_Leader the client reads the user info and then the inventory again, in
			// that order.
			Assert.Equal(new[] { "Hero_Leader", "User_Info", "Hero_Inven" }, player.Server.Received.SkipWhile(r => r != "Hero_Leader").Take(3));
			// The leader mark moves to the second slot only, and stays there after the inventory
			// is read again.
			Assert.Equal(new[] { false, true, false }, slots.Select(s => s.HeroCard._obj_leader.activeSelf));

			// a tap on the third slot's card takes its hero out of the team; the auto team fills the slot again
			slots[2].HeroCard.OnClickCard();
			// An emptied slot has uid 0 and hides its card.
			Assert.True(Game.WaitFor(player, () => slots[2].GetUID == 0 && !slots[2].HeroCard.gameObject.activeSelf, 10));
			player.Call("TeamManageUI", "OnClickAutoTeamSet");
			Assert.True(Game.WaitFor(player, () => slots[2].GetUID != 0, 10));
			// The auto team writes its result into party[0]: the slots match it in order, it has
			// no empty entries, and uid 2 still leads.
			Assert.Equal(HeroInven.Instance.HeroInvenData.party[0], slots.Select(s => s.GetUID));
			Assert.DoesNotContain(0, HeroInven.Instance.HeroInvenData.party[0]);
			Assert.True(slots.First(s => s.GetUID == 2).HeroCard._obj_leader.activeSelf);
		}
	}

	/// <summary>Frame by frame, for replies that a later refresh of the inventory overwrites.</summary>
	static bool Frames(Player player, System.Func<bool> done, int frames)
	{
		// Counts frames rather than seconds, so a state that lasts only a few frames is seen
		// before the inventory refresh replaces it.
		for (int i = 0; i < frames && !done(); i++) player.Frame();
		return done();
	}

	static ManageHeroCard ListCard(HeroListUI list, int uid)
	{
		// First throws when no card has this uid, which fails the test.
		return ListCards(list).First(c => c.Uid == uid);
	}

	static ManageHeroCard[] ListCards(HeroListUI list)
	{
		return list._slotHeroRoot.GetComponentsInChildren<ManageHeroCard>();
	}

	[Fact]
	public void EnchantSendsTheHeroAndItsMaterialAndShowsTheNewStepButNotWithoutGold()
	{
		using (Player player = InHeroManagement())
		{
			player.Call("HeroManageUI", "SelectHero", "1");
			player.Call("HeroManageUI", "OnClickHeroEnchant");
			player.Wait(0.5f);
			ListCard(HeroEnchantUI.Instance._heroListUI, 12).OnClickCard();
			// Choosing material 12 sets the enchant price to 3.
			Assert.Equal("3", HeroEnchantUI.Instance._lblBtnEnchantPrice.text);

			// with too little gold the enchant shows its message and sends nothing
			int gold = UserInfo.Instance.UserInfoData.gold;
			// Gold is set to 1 so the enchant fails on the client; it is put back afterwards so
			// the real enchant below can pass.
			UserInfo.Instance.UserInfoData.gold = 1;
			player.Call("HeroEnchantUI", "OnClickEnchant");
			Assert.Equal("Not enough gold.", MessageBoxUI.Instance._message.text);
			player.Call("MessageBoxUI", "OnCloseButtonClick");
			UserInfo.Instance.UserInfoData.gold = gold;

			player.Call("HeroEnchantUI", "OnClickEnchant");
			// The first click only asks for confirmation; the request goes out on Confirm.
			Assert.DoesNotContain("Hero_Enchant", player.Server.Received);
			Confirm();
			Assert.True(Game.WaitFor(player, () => ManagementPopupUI.Instance._heroEnchantPopupUI._lblEnchantStep.text == "+1", 10));
			// the inventory is read again after the reply, so its new state may come some frames later
			// (the reply itself drops the material from the uid cache only; the hero array keeps it until that read)
			Assert.True(Game.WaitFor(player, () => !HeroInven.Instance.HeroInvenData.hero.Any(h => h.uid == 12), 10));
			Assert.Equal(1, HeroInven.Instance.GetHeroInfo(1).enchant);
			Assert.False(HeroInven.Instance.InfoLists.ContainsKey(12));
		}
	}

	[Fact]
	public void EvolutionSendsTheHeroAndItsMaterialAndShowsTheResult()
	{
		using (Player player = InHeroManagement())
		{
			player.Call("HeroManageUI", "SelectHero", "3");
			player.Call("HeroManageUI", "OnClickHeroEvolution");
			player.Wait(0.5f);
			// Before evolution the hero is level 5, and afterwards it starts again at level 1.
			Assert.Equal("5", HeroEvolutionUI.Instance._lblLevelBefore.text);
			Assert.Equal("1", HeroEvolutionUI.Instance._lblLevelAfter.text);
			ListCard(HeroEvolutionUI.Instance._heroListUI, 11).OnClickCard();
			player.Call("HeroEvolutionUI", "OnClickEvolution");
			Assert.True(Game.WaitFor(player, () => ManagementPopupUI.Instance._heroEvolutionPopupUI.gameObject.activeInHierarchy, 10));
			Assert.Contains("Hero_Evolution", player.Server.Received);
			HeroMixPopupSub result = ManagementPopupUI.Instance._heroEvolutionPopupUI._resultPopupRoot.GetComponentInChildren<HeroMixPopupSub>();
			Assert.Equal("[7cfc00]Elaine the Sage[-]", result._lblName.text);
			Assert.Equal("skill_10031", result._skillInfoSlots[2]._sprite_Icon.spriteName);
			// The material hero 11 leaves the inventory after the evolution.
			Assert.False(HeroInven.Instance.InfoLists.ContainsKey(11));
		}
	}

	[Fact]
	public void MixSendsTheHeroAndItsMaterialShowsTheNewHeroAndKeepsIt()
	{
		using (Player player = InHeroManagement())
		{
			player.Call("HeroManageUI", "SelectHero", "2");
			player.Call("HeroManageUI", "OnClickHeroMix");
			player.Wait(0.5f);
			ListCard(HeroMixUI.Instance._heroListUI, 12).OnClickCard();
			player.Call("HeroMixUI", "OnClickMix");
			Confirm();
			// The new hero 4 shows up for only a few frames, so Frames is used here rather than
			// WaitFor.
			Assert.True(Frames(player, () => HeroInven.Instance.InfoLists.ContainsKey(4), 300));
			Assert.False(HeroInven.Instance.InfoLists.ContainsKey(12));
			Assert.True(Game.WaitFor(player, () => ManagementPopupUI.Instance._heroMixPopupUI.gameObject.activeInHierarchy, 10));
			Assert.Equal("[7cfc00]Borin[-]", ManagementPopupUI.Instance._heroMixPopupUI._firstPopupRoot.GetComponentInChildren<HeroMixPopupSub>()._lblName.text);
			// Confirming the mix result sends Hero_Mix_Ok.
			player.Call("HeroMixPopupUI", "OnClickConfirm");
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Contains("Hero_Mix_Ok"), 10));
		}
	}

	[Fact]
	public void TranscendenceSendsTheHeroAndItsCopyAndShowsTheResult()
	{
		using (Player player = InHeroManagement())
		{
			player.Call("HeroManageUI", "SelectHero", "1");
			player.Call("HeroManageUI", "OnClickHeroTranscendence");
			player.Wait(0.5f);
			Assert.Equal("40", HeroTranscendenceUI.Instance.label_after_level.text);
			ListCard(HeroTranscendenceUI.Instance._heroListUI, 13).OnClickCard();
			// Clicking card 13 makes it the transcendence material.
			Assert.Equal(13, HeroTranscendenceUI.Instance.material_card.Uid);
			player.Call("HeroTranscendenceUI", "OnClickTranscendenceStart");
			Assert.True(Game.WaitFor(player, () => ManagementPopupUI.Instance._heroTranscendenceResultPopupUI.gameObject.activeInHierarchy, 10));
			Assert.Contains("Hero_Trans_Level", player.Server.Received);
			HeroTranscendenceResultPopupUI result = ManagementPopupUI.Instance._heroTranscendenceResultPopupUI;
			// The result shows step 0 to 1 and level 30 to 40, in the order old step, new step,
			// old level, new level.
			Assert.Equal(new[] { "0", "1", "30", "40" }, new[] { result.label_old_step.text, result.label_new_step.text, result.label_old_level.text, result.label_new_level.text });
			// The used copy, uid 13, is gone from the material list.
			Assert.DoesNotContain(ListCards(HeroTranscendenceUI.Instance._heroListUI), c => c.Uid == 13);
		}
	}

	[Fact]
	public void RandomLevelSendsTheHeroAndTakesTheRepliedLevelAndTheGems()
	{
		using (Player player = InHeroManagement())
		{
			player.Call("HeroManageUI", "SelectHero", "1");
			player.Call("HeroManageUI", "OnClickHeroRandomLv");
			player.Call("HeroRandomLvPopupUI", "OnClickRandomLv");
			// Level 13 and 3490 gems are the values the server's reply carries.
			Assert.True(Game.WaitFor(player, () => HeroInven.Instance.GetHeroInfo(1).level == 13, 10));
			Assert.Equal(3490, UserInfo.Instance.UserInfoData.gem);
			Assert.True(ManagementPopupUI.Instance._heroRandomLvPopupUI._objResult.activeSelf);
		}
	}

	[Fact]
	public void SkillUpgradeSendsTheHerosSkill()
	{
		using (Player player = InHeroManagement())
		{
			player.Call("HeroManageUI", "SelectHero", "1");
			player.Call("HeroManageUI", "OnClickHeroSkillEnchant");
			// The upgrade costs 500 before the cost rows are changed.
			Assert.Equal("500", HeroManageUI.Instance._heroSkillEnchantUI._lblBtnCost.text);
			player.Call("HeroSkillEnchantUI", "OnClickSkillUpgrade");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance.gameObject.activeSelf, 10));
			Assert.Contains("Hero_Skill_Upgrade", player.Server.Received);
			Assert.Equal("The skill was upgraded.", MessageBoxUI.Instance._message.text);

			// a cost in gems is held against the gems: with too few, the box shows and nothing is sent
			player.Call("MessageBoxUI", "OnCloseButtonClick");
			// Every cost row is switched to item 11, which the test handles as a cost in gems;
			// with gems at 0 the client refuses the upgrade.
			foreach (SkillLevelUpCostData row in Table<SkillLevelUpCostData>.TableList) row.CostItemID = 11;
			UserInfo.Instance.UserInfoData.gem = 0;
			player.Call("HeroSkillEnchantUI", "OnClickSkillUpgrade");
			Assert.True(MessageBoxUI.Instance.gameObject.activeSelf);
			player.Wait(1);
			// Only the first upgrade's request was sent; the refused one added none.
			Assert.Single(player.Server.Received, r => r == "Hero_Skill_Upgrade");
		}
	}

	[Fact]
	public void TheHeroInfoLocksAndUnlocksAHero()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("HeroUIManager", "Show");
			// Waits for a visible card that carries hero info, since empty slots have none.
			Assert.True(Game.WaitFor(player, () => HeroListUI_OLD.Instance != null && HeroListUI_OLD.Instance.SlotList.Any(c => c.gameObject.activeSelf && c.Info != null), 10));
			HeroCard card = HeroListUI_OLD.Instance.SlotList.First(c => c.gameObject.activeSelf && c.Info != null);
			card.OnClickCard();
			HeroInfo hero = HeroInven.Instance.ActiveHero;
			// Clicking the card makes its hero the active one, as the same object.
			Assert.Same(card.Info, hero);
			HeroUIInfo info = HeroUIStateInfo.Instance._ui;

			player.Call("HeroUIInfo", "OnClickHeroLock");
			// While the hero is locked the lock mark shows and the sell button is disabled; the
			// second lock call reverses both.
			Assert.True(Game.WaitFor(player, () => hero.isLock, 10));
			Assert.True(info._tglHeroLock.gameObject.activeSelf);
			Assert.False(info._btnHeroSell.isEnabled);

			player.Call("HeroUIInfo", "OnClickHeroLock");
			Assert.True(Game.WaitFor(player, () => !hero.isLock, 10));
			Assert.False(info._tglHeroLock.gameObject.activeSelf);
			Assert.True(info._btnHeroSell.isEnabled);
		}
	}
}
