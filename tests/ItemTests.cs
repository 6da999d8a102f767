/*
 * Drives the running game through its UI singletons to check equipment, items, crafting and
 * costumes. Each test starts a Player in the lobby with Game.StartInLobby, and some pass it a
 * server built by Game.ServerWith from a fragment of reply data and the text that takes its place.
 * Both are disposed by their using blocks. Actions are handler calls made in the order a user's
 * taps would come. The results are checked three ways: on-screen labels, account data held in
 * singletons such as UserInfo and EquipInven, and the request types recorded in Server.Received.
 * The helpers open a screen and assert it appeared, or press the message box's OK, so each test
 * starts from a known screen.
 */
using System.Linq;
using CustomExtensions;
using UnityEngine;
using Xunit;

// Equipment, items and crafting, costumes, through the program as it joins itself.
public class ItemTests
{
	/// <summary>A click on the message box's OK button: the box closes and its handler runs.</summary>
	static void ClickOk()
	{
		// NGUI delivers a tap as an OnClick message to the button's GameObject, so this reaches
		// the same handlers a real press would.
		MessageBoxUI.Instance._okButton.SendMessage("OnClick");
	}

	/// <summary>The hero screen on its inventory tab, from the lobby's hero button.</summary>
	static void OpenEquipInventory(Player player)
	{
		// Setting the tab before the hero button is pressed makes the screen open on the inventory
		// tab. The test at 109 skips this and waits for the screen itself instead of the equipment
		// list.
		player.Call("MainLobbyUI", "set_ManageTgl", "1");
		player.Call("MainLobbyUI", "OnClickHeroManagement");
		// WaitFor returns false if the condition is still unmet at the limit given, so a screen
		// that never opens fails here rather than throwing a null reference later.
		Assert.True(Game.WaitFor(player, () => HeroManageUI.Instance != null && HeroManageUI.Instance._equipListUI.gameObject.activeInHierarchy, 10));
	}

	[Fact]
	public void EquipmentIsListedEquippedEnchantedRerolledAndSold()
	{
		using (Player player = Game.StartInLobby())
		{
			OpenEquipInventory(player);
			// Uid > 0 drops the empty cards, and kAttribute drops attribute items such as the fire
			// shards, which leaves only real pieces of equipment.
			var cards = HeroManageUI.Instance._equipListUI.GetComponentsInChildren<ManageItemCard>().Where(c => c.Uid > 0 && c.EquipPlace != EquipEnum.Place.kAttribute).ToList();
			// The names are sorted because the order of the cards in the list is not part of what
			// is checked.
			Assert.Equal(new[] { "equip_iron_sword", "equip_leather_armor" }, cards.Select(c => c._imgIcon.spriteName).OrderBy(n => n));
			Assert.All(cards, c => Assert.Equal("C", c._lblEnchantQuality.text));

			// an inventory card opens its info with the options, and the piece goes on the selected hero
			ManagementPopupUI.Instance.ShowItemInfo(1);
			// The popup is read once and used again at 74, so the sell step relies on ShowItemInfo
			// filling this same popup object again.
			EquipInfoPopupUI info = ManagementPopupUI.Instance._itemPopupUI;
			Assert.Equal("Iron Sword", info._lblItemName.text);
			Assert.Equal("Attack", info._lblMainOption.text);
			Assert.Equal("10", info._lblMainOptionValue.text);
			info.OnClickEquip();
			// Item 1 is the Iron Sword. The wait needs both its uid on the hero's first equipment
			// card and that card being visible.
			Assert.True(Game.WaitFor(player, () => HeroManageUI.Instance._equipCards[0].Uid == 1 && HeroManageUI.Instance._equipCards[0].gameObject.activeSelf, 10));
			// Equipping is recorded on the item itself: its equip_hero_uid must match the hero
			// selected on the screen.
			Assert.Equal(HeroManageUI.Instance.GetSelectHeroUID(), EquipInven.Instance.InfoLists[1].equip_hero_uid);

			// enchanted from the hero's card with the other piece as material: the price goes with the request
			HeroManageUI.Instance._equipCards[0].OnClickCard();
			ManagementPopupUI.Instance._equipPopupUI.onClickEnchant();
			// Uid 2 is the other piece, the leather armor, picked from the enchant list as
			// material.
			EquipEnchantUI.Instance.OnClickCard(2, ManageItemCard.ItemCardType.kEnchantList);
			EquipEnchantUI.Instance.OnClickEnchant();
			Assert.True(Game.WaitFor(player, () => ManagementPopupUI.Instance._equipEnchantPopupUI.gameObject.activeInHierarchy, 15));
			Assert.Equal("0 → 1", ManagementPopupUI.Instance._equipEnchantPopupUI._label_enchant_step.text);
			Assert.Equal(1, EquipInven.Instance.InfoLists[1].enchant);
			// The enchant price is taken from the gold: 125000 − 100 = 124900.
			Assert.Equal(124900, UserInfo.Instance.UserInfoData.gold);
			// Both the manage screen and its popups are closed so that ShowEquipInfo opens from a
			// clean state.
			ManagementUI.Instance.CloseManageUI();
			ManagementPopupUI.Instance.HideAll();

			// its extra options drawn again, confirmed in the message box
			ManagementPopupUI.Instance.ShowEquipInfo(1);
			ManagementPopupUI.Instance._equipPopupUI.OnClickChangeOption();
			EquipOptionUI.Instance.OnClickOptionChange();
			// The reroll is only sent after the message box is confirmed, so the waits below
			// depend on this press.
			ClickOk();
			Assert.True(Game.WaitFor(player, () => EquipInven.Instance.InfoLists[1].sub_option_1 == OptionTypeEnum.kDEFENCE_PLUS, 10));
			Assert.True(Game.WaitFor(player, () => UserInfo.Instance.UserInfoData.gem == 3470, 10));
			// the result popup shows the options before and after, the new one marked
			EquipOptionPopupUI result = ManagementPopupUI.Instance._equipOptionPopupUI;
			Assert.True(result.gameObject.activeInHierarchy);
			Assert.Equal(new[] { "Attack", "15" }, result._lblOptions1A.Select(l => l.text));
			// The new option is wrapped in an NGUI colour tag ([rrggbb]…[-]), which is what marks
			// it in the after column.
			Assert.Equal("[ffd700]Defense[-]", result._lblOptions2B[0].text);
			Assert.Equal("[ffd700]5[-]", result._lblOptions2B[1].text);
			ManagementUI.Instance.CloseManageUI();
			ManagementPopupUI.Instance.HideAll();

			// then sold
			ManagementPopupUI.Instance.ShowItemInfo(1);
			info.OnClickSell();
			ClickOk();
			// The equipment list must end up empty. This means the sword is sold and the armor
			// used as enchant material is gone too.
			Assert.True(Game.WaitFor(player, () => EquipInven.Instance.InfoLists.Count == 0 && MessageBoxUI.Instance.gameObject.activeSelf, 10));
			Assert.Equal("The item was sold.", MessageBoxUI.Instance._message.text);
			// The sale returns 100 gold, bringing 124900 back to 125000. This matches the sale
			// price shown at 138.
			Assert.Equal(125000, UserInfo.Instance.UserInfoData.gold);
			Assert.Contains("Equip_Sell_One", player.Server.Received);
		}
	}

	[Fact]
	public void AFailedRerollBringsBackTheTopBarAndLetsTheNextPressSend()
	{
		// the server refuses the reroll: not enough gems
		using (GameServer server = Game.ServerWith("\"Equip_Option_Change\": { \"equip\"", "\"Equip_Option_Change\": { \"result\": 2, \"equip\""))
		using (Player player = Game.StartInLobby(server))
		{
			OpenEquipInventory(player);
			ManagementPopupUI.Instance.ShowEquipInfo(1);
			ManagementPopupUI.Instance._equipPopupUI.OnClickChangeOption();
			EquipOptionUI.Instance.OnClickOptionChange();
			ClickOk();
			// The second argument is printed if the wait fails, which shows the message that
			// actually appeared. The top bar must also be active again after the refusal.
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "Not enough gems. Buy gems?" && TopInfoUI.Instance.gameObject.activeSelf, 10), MessageBoxUI.Instance._message.text);
			MessageBoxUI.Instance.OnCloseButtonClick();
			// The count is taken after the box is closed. Skip(count) at 100 therefore sees only
			// the second press, which proves the refusal left the reroll usable.
			int count = server.Received.Count;
			EquipOptionUI.Instance.OnClickOptionChange();
			ClickOk();
			Assert.True(Game.WaitFor(player, () => server.Received.Skip(count).Contains("Equip_Option_Change"), 10));
		}
	}

	[Fact]
	public void AnEnchantWithTooLittleGoldShowsItsMessageAndSendsNothing()
	{
		using (Player player = Game.StartInLobby())
		{
			// Without set_ManageTgl the screen's own activity is awaited rather than the equipment
			// list.
			player.Call("MainLobbyUI", "OnClickHeroManagement");
			Assert.True(Game.WaitFor(player, () => HeroManageUI.Instance != null && HeroManageUI.Instance.gameObject.activeInHierarchy, 10));
			ManagementPopupUI.Instance.ShowItemInfo(1);
			ManagementPopupUI.Instance._itemPopupUI.onClickEnchant();
			EquipEnchantUI.Instance.OnClickCard(2, ManageItemCard.ItemCardType.kEnchantList);
			// The gold is lowered after the material is picked and before the press, to 50, which
			// is below the 100 the enchant costs at 52.
			UserInfo.Instance.UserInfoData.gold = 50;
			EquipEnchantUI.Instance.OnClickEnchant();
			// Waiting a second gives a request time to go out, so the absence check at 118 cannot
			// pass merely because it ran too early.
			player.Wait(1);
			Assert.Equal("Not enough gold to enchant.", MessageBoxUI.Instance._message.text);
			Assert.DoesNotContain("Equip_Enchant", player.Server.Received);
		}
	}

	[Fact]
	public void TheInventoryTabSellsTheChosenKindsAndGradesAndExtendsTheInventory()
	{
		using (Player player = Game.StartInLobby())
		{
			OpenEquipInventory(player);
			HeroManageUI.Instance.OnClickEquipSellAll();
			EquipSellAllPopupUI sellAll = ManagementPopupUI.Instance._equipSellAllPopupUI;
			player.Wait(0.5f);
			// nothing chosen: the popup asks for a choice and sells nothing
			sellAll.OnClickSellAll();
			Assert.Equal("Choose the kinds and grades to sell.", sellAll._txtExplain.text);
			// With no boxes ticked, the total price stays "0" and the explanation text asks for a
			// choice.
			Assert.Equal("0", sellAll._lblSellAmount.text);
			// weapons of grade C: the iron sword
			sellAll._tglCheckBoxs[EquipSellAllPopupUI.CheckBoxType.kWeapon.ToIndex()].OnClick();
			sellAll._tglCheckBoxs[EquipSellAllPopupUI.CheckBoxType.kNormal.ToIndex()].OnClick();
			Assert.Equal("100", sellAll._lblSellAmount.text);
			Assert.Equal("1 items", sellAll._lblSellCount.text);
			sellAll.OnClickSellAll();
			// InfoLists is looked up by uid, so uid 1 leaving it means the sword was sold.
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance.gameObject.activeSelf && !EquipInven.Instance.InfoLists.ContainsKey(1), 10));
			Assert.Equal("The selected items were sold.", MessageBoxUI.Instance._message.text);
			// Exactly one request starting with Equip_Sell is allowed: one batch sale and no
			// Equip_Sell_One.
			Assert.Equal(new[] { "Equip_Sell" }, player.Server.Received.Where(r => r.StartsWith("Equip_Sell")));
			MessageBoxUI.Instance.OnCloseButtonClick();

			// the equipment inventory extended from 50 to 60
			HeroManageUI.Instance.OnClickEquipBuyInven();
			EquipBuyInvenPopupUI extend = ManagementPopupUI.Instance._equipBuyInvenPopupUI;
			// The popup shows the size after the extension, 50 + 10 = 60, before anything is sent.
			Assert.Equal("60", extend._lblAfter.text);
			extend.OnClickExtend();
			Assert.True(Game.WaitFor(player, () => UserInfo.Instance.UserInfoData.accountInfo.EquipInvenCount == 60, 10));
			Assert.Equal("The inventory was extended.", MessageBoxUI.Instance._message.text);
			Assert.Contains("Equip_Inven_Extend", player.Server.Received);
		}
	}

	[Fact]
	public void TenFireShardsAreMixedIntoAFireStone()
	{
		using (Player player = Game.StartInLobby())
		{
			OpenEquipInventory(player);
			ManagementPopupUI.Instance.ShowItemInfo(3);
			EquipInfoPopupUI info = ManagementPopupUI.Instance._itemPopupUI;
			// The count label reads held/needed for the mix: ten shards against ten.
			Assert.Equal("10/10", info._lblAttributeCount.text);
			info.OnClickAttributeMix();
			Assert.Equal("Fire Stone", info._lblAttributeMixItemNameB.text);
			info.OnClickMixAttribute();
			// The finish label is awaited rather than the request, because it is set only once the
			// reply has been applied.
			Assert.True(Game.WaitFor(player, () => info._lblAttributeReplaceFinish.text == "Fire Stone was made.", 10));
			Assert.Equal("attribute_fire_stone", info.result_item_card._imgIconAttribute.spriteName);
			Assert.Contains("Equip_Attribute_Mix", player.Server.Received);
		}
	}

	[Fact]
	public void AnItemIsEnchantedWithAnotherAsMaterial()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnItemInvenButtonClick");
			Assert.True(Game.WaitFor(player, () => HeroUIEquipList.Instance != null && HeroUIEquipList.Instance._slotRoot.activeInHierarchy, 10));
			// the ore enchanted with the crystal: 70% for 100 gold
			HeroUIEquipList.Instance.GetSlotCard(1).OnClickItem();
			HeroUIEquipList.Instance._itemPopup.OnClickPopupEnchant();
			HeroUIEquipList.Instance.GetSlotCard(2).OnClickItem();
			HeroUIEquipList.Instance._itemPopup.OnClickPopupMaterial();
			Assert.Equal("70%", HeroUIEquipUp.Instance._successRateLabel.text);
			Assert.Equal("100", HeroUIEquipUp.Instance._priceLabel.text);
			// The enchant takes two presses, a begin and then the progress step. The "+1" result
			// is awaited after the second.
			HeroUIEquipUp.Instance.OnClickItemUPBegin();
			HeroUIEquipUp.Instance.OnClickEquipUpProgress();
			Assert.True(Game.WaitFor(player, () => HeroUIEquipUp.Instance._itemAfterValues[0].text == "+1", 10));
			Assert.Equal("[ffffff]Iron Ore[-]", HeroUIEquipUp.Instance._itemName.text);
			Assert.Equal(1, ItemInven.Instance.GetItemInfo(1).enchant);
			Assert.Contains("Item_Enchant", player.Server.Received);
		}
	}

	[Fact]
	public void ItemsAreListedWithTheirCountsAndOneIsSold()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnItemInvenButtonClick");
			// Waiting for two cards covers a list that becomes visible before it is filled.
			Assert.True(Game.WaitFor(player, () => HeroUIEquipList.Instance != null && HeroUIEquipList.Instance._slotRoot.activeInHierarchy
				&& HeroUIEquipList.Instance._slotRoot.GetComponentsInChildren<HeroItemCard>().Length == 2, 10));
			HeroItemCard[] cards = HeroUIEquipList.Instance._slotRoot.GetComponentsInChildren<HeroItemCard>();
			// Label and stack count are joined and sorted so the check does not depend on slot
			// order.
			Assert.Equal(new[] { "[7cfc00]Magic Crystal[-] x5", "[ffffff]Iron Ore[-] x10" }, cards.Select(c => c._labelName.text + " " + c._labelStackCount.text).OrderBy(t => t));

			// one ore sold from its popup, confirmed in the message box
			HeroUIEquipList.Instance.OnPopup(1, 1);
			HeroUIEquipList.Instance._itemPopup.OnClickPopupSellOne();
			Assert.Equal("Sell for 10 gold?", MessageBoxUI.Instance._message.text);
			ClickOk();
			// One ore sells for 10 gold: 125000 + 10 = 125010.
			Assert.True(Game.WaitFor(player, () => UserInfo.Instance.UserInfoData.gold == 125010, 10));
			Assert.Equal("x9", HeroUIEquipList.Instance.GetSlotCard(1)._labelStackCount.text);
			// The top bar formats the same gold with a thousands separator.
			Assert.Equal("125,010", TopInfoUI.Instance._goldLabel.text);
		}
	}

	static void OpenCrafting(Player player)
	{
		player.Call("MainLobbyUI", "OnCreateItemClick");
		// The crafting data is awaited by its town objects, which the material counts at 227
		// depend on.
		Assert.True(Game.WaitFor(player, () => TownInfo.Instance.TownInfoData != null && TownInfo.Instance.TownInfoData.town_objects.Length > 0, 10));
		player.Call("ItemCreateUI", "_tabClickSet", "kTab_1");
		player.Call("CastleMakeItemSetSlot", "OnClickSlot_1");
		Assert.Equal("Iron Sword", ItemCreateUI.Instance._label_MakeItem_Name.text);
		// Stored materials are shown against what one item needs: 80 held and 20 needed, in the
		// white tag.
		Assert.Equal("[ffffff]80[-] / 20", ItemCreateUI.Instance._label_material_count[0].text);
	}

	[Fact]
	public void ACraftWithEnoughStoredMaterialsIsSentAndShowsTheMadeItem()
	{
		using (Player player = Game.StartInLobby())
		{
			OpenCrafting(player);
			player.Call("ItemCreateUI", "OnClickMakeButton");
			Assert.True(Game.WaitFor(player, () => ItemCreateResult.Instance.gameObject.activeSelf, 10));
			Assert.Contains("Town_Object_Make", player.Server.Received);
			Assert.Equal("Iron Sword", ItemCreateResult.Instance._label_itemName[0].text);
			Assert.Equal("Sharp", ItemCreateResult.Instance._label_itemFrontName[0].text);
			// The item count label reads made/limit after one craft.
			Assert.Equal("1/10", ItemCreateUI.Instance._label_item_count.text);
		}
		// the forge is built, but the Steel set's research waits for the Iron set's
		using (GameServer server = Game.ServerWith("\"research_complete_group_id_list\": {\"1\": 1}", "\"research_complete_group_id_list\": {}"))
		using (Player player = Game.StartInLobby(server))
		{
			player.Call("MainLobbyUI", "OnCreateItemClick");
			Assert.True(Game.WaitFor(player, () => TownInfo.Instance.TownInfoData != null && TownInfo.Instance.TownInfoData.town_objects.Length > 0, 10));
			// The research list was emptied, so the second tab's set is shown with its research
			// condition instead.
			player.Call("ItemCreateUI", "_tabClickSet", "kTab_2");
			player.Call("CastleMakeItemSetSlot", "OnClickSlot_1");
			Assert.Equal("Steel Sword", ItemCreateUI.Instance._label_MakeItem_Name.text);
			Assert.Equal("Research the 1-star set before the Steel set.", ItemCreateUI.Instance._label_researchCondition_set.text);
		}
	}

	[Fact]
	public void ACraftWithTooFewStoredMaterialsShowsItsMessageAndSendsNothing()
	{
		using (Player player = Game.StartInLobby())
		{
			OpenCrafting(player);
			// Four presses raise the count from 1 to 5, so 20 × 5 = 100 is needed. That is more
			// than the 80 held, and the label turns to the red tag.
			for (int i = 0; i < 4; i++) player.Call("ItemCreateUI", "IncreaseCount");
			Assert.Equal("[ff0000]80[-] / 100", ItemCreateUI.Instance._label_material_count[0].text);
			player.Call("ItemCreateUI", "OnClickMakeButton");
			Assert.Equal("Not enough stored materials.", MessageBoxUI.Instance._message.text);
			player.Wait(1);
			Assert.DoesNotContain("Town_Object_Make", player.Server.Received);
		}
		// a town without a mage tower holds none of its mana
		using (GameServer server = Game.ServerWith("{\"uid\": 4, \"town_place_index\": 4, \"town_object_table_id\": 4001, \"is_building\": false, \"build_end_time_seconds\": 0, \"current_make_point\": 250, \"next_charge_time_seconds\": 60, \"save_point\": 80, \"heros\": []}, ", ""))
		using (Player player = Game.StartInLobby(server))
		{
			player.Call("MainLobbyUI", "OnCreateItemClick");
			// The server data loses that one town object, leaving nine. The wait checks the town
			// loaded without it.
			Assert.True(Game.WaitFor(player, () => TownInfo.Instance.TownInfoData != null && TownInfo.Instance.TownInfoData.town_objects.Length == 9, 10));
			player.Call("ItemCreateUI", "_tabClickSet", "kTab_1");
			Assert.Equal("Not enough materials", ItemCreateUI.Instance._itemListTable.GetComponentInChildren<CastleMakeItemSetSlot>()._makeItemCard[0].label_state.text);
		}
	}

	/// <summary>The costume screen on a hero's costumes, from the lobby's costume button.</summary>
	static CostumeSlotUI[] OpenCostumes(Player player, int heroId)
	{
		player.Call("MainLobbyUI", "OnCustumeButtonClick");
		// The list is awaited until both of its slots exist before one is chosen.
		Assert.True(Game.WaitFor(player, () => CostumeListUI.Instance.objListRoot.GetComponentsInChildren<CostumeListSlotUI>().Length == 2, 10));
		CostumeListUI.Instance.objListRoot.GetComponentsInChildren<CostumeListSlotUI>()
			.First(s => s._heroIcon.spriteName == "hero_icon_" + heroId).OnClickSlot();
		Assert.True(Game.WaitFor(player, () => HeroCostumeUI.Instance.gameObject.activeInHierarchy, 10));
		return HeroCostumeUI.Instance._costumeListRoot.GetComponentsInChildren<CostumeSlotUI>();
	}

	[Fact]
	public void AHerosCostumesAreListedWithPricesAndOneIsBoughtAndWorn()
	{
		using (Player player = Game.StartInLobby())
		{
			CostumeSlotUI[] slots = OpenCostumes(player, 1001);
			Assert.Equal(new[] { "Royal Armor 300", "Summer Outfit 500" }, slots.Select(s => s._label_CostumeName.text + " " + s._label_Price.text));
			// The count reads owned / listed: one of the two costumes before the purchase.
			Assert.Equal("1 / 2", HeroCostumeUI.Instance._label_costume_count.text);

			// Slot 1 is the Summer Outfit, priced at 500 as checked at 297.
			slots[1].OnBuyButtonClick();
			Assert.Equal("Buy this costume for 500 [ffffff]Gem[-]?", MessageBoxUI.Instance._message.text);
			ClickOk();
			Assert.True(Game.WaitFor(player, () => HeroCostumeUI.Instance._label_costume_count.text == "2 / 2", 10));
			Assert.Equal("The costume was bought.", MessageBoxUI.Instance._message.text);
			MessageBoxUI.Instance.OnCloseButtonClick();

			// A bought costume's button reads "Wear" and turns to "Take off" once worn.
			Assert.Equal("Wear", slots[1]._label_Equip.text);
			slots[1].OnClickCostumeEquip();
			Assert.True(Game.WaitFor(player, () => UserInfo.Instance.GetEquipCostume(1001) != null && slots[1]._label_Equip.text == "Take off", 10));
			Assert.Equal(5002, UserInfo.Instance.GetEquipCostume(1001).ID);
			// Each of the two requests is sent once, and the buy comes before the equip.
			Assert.Equal(new[] { "Costume_Buy", "Costume_Equip" }, player.Server.Received.Where(r => r == "Costume_Buy" || r == "Costume_Equip"));
		}
	}

	[Fact]
	public void BuyingACostumeOfAHeroTheAccountLacksAsksFirst()
	{
		using (Player player = Game.StartInLobby())
		{
			CostumeSlotUI[] slots = OpenCostumes(player, 1005);
			Assert.Equal("Desert Robe", slots[0]._label_CostumeName.text);
			slots[0].OnBuyButtonClick();
			// For a hero the account lacks, the price is still shown, but in an extra question
			// first.
			Assert.Equal("You do not have this costume's hero yet. Buy it for 400 [ffffff]Gem[-] anyway?", MessageBoxUI.Instance._message.text);
			// No OK is pressed, so after the wait no Costume_Buy may have been sent.
			player.Wait(1);
			Assert.DoesNotContain("Costume_Buy", player.Server.Received);
		}
	}
}
