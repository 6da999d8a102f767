using System.Linq;
using UnityEngine;
using Xunit;

// J7-J9: equipment, items and crafting, costumes, through the program as it joins itself.
public class ItemTests
{
	/// <summary>The message box's OK button, as a click gives it: its handler, then the box closes.</summary>
	static void ClickOk()
	{
		MessageBoxUI.Instance._okButtonMessage.OnClick();
		MessageBoxUI.Instance.OnCloseButtonClick();
	}

	[Fact]
	public void EquipmentIsListedEquippedEnchantedRerolledAndSold()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "set_ManageTgl", "1");
			player.Call("MainLobbyUI", "OnClickHeroManagement");
			Assert.True(Game.WaitFor(player, () => HeroManageUI.Instance != null && HeroManageUI.Instance._equipListUI.gameObject.activeInHierarchy, 10));
			var cards = HeroManageUI.Instance._equipListUI.GetComponentsInChildren<ManageItemCard>().Where(c => c.Uid > 0).ToList();
			Assert.Equal(new[] { "equip_iron_sword", "equip_leather_armor" }, cards.Select(c => c._imgIcon.spriteName).OrderBy(n => n));
			Assert.All(cards, c => Assert.Equal("C", c._lblEnchantQuality.text));

			// an inventory card opens its info with the options, and the piece goes on the selected hero
			ManagementPopupUI.Instance.ShowItemInfo(1);
			EquipInfoPopupUI info = ManagementPopupUI.Instance._itemPopupUI;
			Assert.Equal("Iron Sword", info._lblItemName.text);
			Assert.Equal("Attack", info._lblMainOption.text);
			Assert.Equal("10", info._lblMainOptionValue.text);
			info.OnClickEquip();
			Assert.True(Game.WaitFor(player, () => HeroManageUI.Instance._equipCards[0].Uid == 1 && HeroManageUI.Instance._equipCards[0].gameObject.activeSelf, 10));
			Assert.Equal(HeroManageUI.Instance.GetSelectHeroUID(), EquipInven.Instance.InfoLists[1].equip_hero_uid);

			// enchanted from the hero's card with the other piece as material: the price goes with the request
			HeroManageUI.Instance._equipCards[0].OnClickCard();
			ManagementPopupUI.Instance._equipPopupUI.onClickEnchant();
			EquipEnchantUI.Instance.OnClickCard(2, ManageItemCard.ItemCardType.kEnchantList);
			EquipEnchantUI.Instance.OnClickEnchant();
			Assert.True(Game.WaitFor(player, () => ManagementPopupUI.Instance._equipEnchantPopupUI.gameObject.activeInHierarchy, 15));
			Assert.Equal("0 → 1", ManagementPopupUI.Instance._equipEnchantPopupUI._label_enchant_step.text);
			Assert.Equal(1, EquipInven.Instance.InfoLists[1].enchant);
			Assert.Equal(124900, UserInfo.Instance.UserInfoData.gold);
			ManagementUI.Instance.CloseManageUI();
			ManagementPopupUI.Instance.HideAll();

			// its extra options drawn again, confirmed in the message box
			ManagementPopupUI.Instance.ShowEquipInfo(1);
			ManagementPopupUI.Instance._equipPopupUI.OnClickChangeOption();
			EquipOptionUI.Instance.OnClickOptionChange();
			ClickOk();
			Assert.True(Game.WaitFor(player, () => EquipInven.Instance.InfoLists[1].sub_option_1 == OptionTypeEnum.kDEFENCE_PLUS, 10));
			Assert.True(Game.WaitFor(player, () => UserInfo.Instance.UserInfoData.gem == 3470, 10));
			ManagementUI.Instance.CloseManageUI();
			ManagementPopupUI.Instance.HideAll();

			// then sold
			ManagementPopupUI.Instance.ShowItemInfo(1);
			info.OnClickSell();
			ClickOk();
			Assert.True(Game.WaitFor(player, () => EquipInven.Instance.InfoLists.Count == 0 && MessageBoxUI.Instance.gameObject.activeSelf, 10));
			Assert.Equal("The item was sold.", MessageBoxUI.Instance._message.text);
			Assert.Equal(125000, UserInfo.Instance.UserInfoData.gold);
			Assert.Contains("Equip_Sell_One", player.Server.Received);
		}
	}

	[Fact]
	public void AnEnchantWithTooLittleGoldShowsItsMessageAndSendsNothing()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnClickHeroManagement");
			Assert.True(Game.WaitFor(player, () => HeroManageUI.Instance != null && HeroManageUI.Instance.gameObject.activeInHierarchy, 10));
			ManagementPopupUI.Instance.ShowItemInfo(1);
			ManagementPopupUI.Instance._itemPopupUI.onClickEnchant();
			EquipEnchantUI.Instance.OnClickCard(2, ManageItemCard.ItemCardType.kEnchantList);
			UserInfo.Instance.UserInfoData.gold = 50;
			EquipEnchantUI.Instance.OnClickEnchant();
			player.Wait(1);
			Assert.Equal("Not enough gold to enchant.", MessageBoxUI.Instance._message.text);
			Assert.DoesNotContain("Equip_Enchant", player.Server.Received);
		}
	}
}
