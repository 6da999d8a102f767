using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop and VIP, mail, chat and friends, from the lobby against the server stand-in.
public class ShopTests
{
	/// <summary>The request types that the server got after the first count of them.</summary>
	static List<string> SentSince(Player player, int count)
	{
		return player.Server.Received.Skip(count).ToList();
	}

	/// <summary>A click on the box's OK button: it closes the box and calls what the box was opened for.</summary>
	static void ConfirmBox()
	{
		MessageBoxUI.Instance._okButton.SendMessage("OnClick");
	}

	static void CloseBox()
	{
		MessageBoxUI.Instance.OnCloseButtonClick();
	}

	[Fact]
	public void TheShopListsItsGoodsSellsForGemsSummonsAndLeavesARealMoneyPurchaseUnpaid()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("ShopUI", "OnClickTopGoldButton");
			Assert.True(Game.WaitFor(player, () => ShopUI.Instance.gameObject.activeSelf && ShopUI.Instance._Txt_ShopTitle.text == "Gold", 10));
			Assert.Equal(new[] { "10,000 Gold", "1,000,000 Gold" },
				ShopUI.Instance._slotRoot.GetComponentsInChildren<ShopUIAosSlot>().Select(s => s._labelName.text));

			// gold for gems: confirmed, bought, then the balance as the User_Info reply says
			int count = player.Server.Received.Count;
			player.Call("ShopUIAosSlot", "OnClickProduct");
			ConfirmBox();
			Assert.True(Game.WaitFor(player, () => CommonUI.Instance._goldItemName.text == "10,000 Gold" && SentSince(player, count).Contains("User_Info"), 10));
			Assert.Contains("Shop_Purchase", SentSince(player, count));
			Assert.Equal(3500, UserInfo.Instance.UserInfoData.gem);
			CloseBox();

			// the checked mistake: more gems than the account holds asks to buy gems and sends nothing
			count = player.Server.Received.Count;
			player.Call("ShopUI", "OnClickProduct", "2002");
			Assert.Equal("Not enough Gems. Buy more?", MessageBoxUI.Instance._message.text);
			player.Wait(1);
			Assert.DoesNotContain("Shop_Purchase", SentSince(player, count));
			CloseBox();

			// a summon: the hero of the reply is shown and the hero inventory asked again
			count = player.Server.Received.Count;
			player.Call("MainLobbyUI", "OnClickGachaButton");
			Assert.True(Game.WaitFor(player, () => ShopGachaPanelUI.Instance._listShopNoramlGachaSlot.Count == 1, 10));
			player.Call("ShopGachaSlot", "OnClickButton10");
			ConfirmBox();
			Assert.True(Game.WaitFor(player, () => CommonUI.Instance._modelName.text.Contains("Borin") && SentSince(player, count).Contains("Hero_Inven"), 10));
			CloseBox();

			// real money: the box's OK goes to billing, which never answers, so nothing is sent
			player.Call("ShopUI", "OnClickTopJewelButton");
			Assert.True(Game.WaitFor(player, () => ShopUI.Instance._Txt_ShopTitle.text == "Gems", 10));
			count = player.Server.Received.Count;
			player.Call("ShopUI", "OnClickProduct", "3007");
			Assert.Equal("30 Gems" + InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_ShopProductName"), MessageBoxUI.Instance._shopCashProductName.text);
			ConfirmBox();
			player.Wait(2);
			Assert.Empty(SentSince(player, count).Where(t => t == "Shop_Purchase" || t == "Inapp_Purchase"));
			Assert.False(InAppManager.Instance.isBuying);
		}
	}

	[Fact]
	public void AGoldProductShowsItsCooldownAlsoAfterTheTabsAreSwitched()
	{
		// 10,000 Gold is cooling down, with no override entries
		using (GameServer server = Game.ServerWith("\"cooltime_datas\": []", "\"cooltime_datas\": [{ \"id\": 2001, \"cool_time\": 600 }]"))
		using (Player player = Game.StartInLobby(server))
		{
			Func<ShopUIAosSlot> gold = () => ShopUI.Instance._slotRoot.GetComponentsInChildren<ShopUIAosSlot>().Single(s => s._slotData.ID == 2001);
			player.Call("ShopUI", "OnClickTopGoldButton");
			Assert.True(Game.WaitFor(player, () => ShopUI.Instance._Txt_ShopTitle.text == "Gold" && gold()._label_ShopUI_Limit_day.gameObject.activeSelf, 10));

			// Gold, Gems, Gold again: the reused slot's countdown runs
			player.Call("ShopUI", "OnClickTopJewelButton");
			Assert.True(Game.WaitFor(player, () => ShopUI.Instance._Txt_ShopTitle.text == "Gems", 10));
			player.Call("ShopUI", "OnClickTopGoldButton");
			Assert.True(Game.WaitFor(player, () => ShopUI.Instance._Txt_ShopTitle.text == "Gold" && gold()._label_ShopUI_Limit_day.gameObject.activeSelf, 10));
			int left = ShopUI.Instance._productRealCoolTime[2001];
			Assert.True(Game.WaitFor(player, () => ShopUI.Instance._productRealCoolTime[2001] < left, 5));
		}
	}

	[Fact]
	public void TheVipScreenShowsTheGradeAndBuysTheNext()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnVipButtonClick");
			Assert.True(VipUI.Instance.gameObject.activeSelf);
			Assert.Equal("VIP 0", VipUI.Instance._label_VipName.text);
			Assert.Equal("VIP 1", VipUI.Instance._label_NextVipName.text);

			int count = player.Server.Received.Count;
			player.Call("VipUI", "OnBuyButtonClick");
			MessageBoxUI.Instance._button_VipUIBuyPopupOK.OnClick();
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "The VIP grade was bought.", 10));
			Assert.True(Game.WaitFor(player, () => SentSince(player, count).Contains("Item_Inven"), 10));
			List<string> sent = SentSince(player, count);
			Assert.True(sent.IndexOf("Vip_Buy") >= 0 && sent.IndexOf("Item_Inven") > sent.IndexOf("Vip_Buy"));
			CloseBox();

			// the VIP screen's shop button opens the gem shop
			player.Call("VipUI", "OnClickVipShop");
			Assert.True(Game.WaitFor(player, () => ShopUI.Instance.gameObject.activeSelf && ShopUI.Instance._Txt_ShopTitle.text == "Gems", 10));
			Assert.False(VipUI.Instance.gameObject.activeSelf);
		}
	}

	[Fact]
	public void TheMailboxListsTheMailTakesOneThenTheRest()
	{
		using (Player player = Game.StartInLobby())
		{
			// the lobby marks that mail is waiting (Mail_New)
			Assert.True(Game.WaitFor(player, () => TopInfoUI.Instance._spriteLobbyNoticeSign.gameObject.activeSelf
				&& !TopInfoUI.Instance._spriteLobbyNewSign.gameObject.activeSelf, 10));

			player.Call("TopInfoUI", "OnMailButtonClick");
			Func<MailUISlot[]> slots = () => MailUI.Instance.obj_ListRoot.GetComponentsInChildren<MailUISlot>();
			Assert.True(Game.WaitFor(player, () => MailUI.Instance.gameObject.activeSelf && slots().Length == 2, 10));
			Assert.Equal(TopInfoUI.TopInfoUIState.kMailUI, TopInfoUI.Instance._state);
			MailUISlot ore = slots().Single(s => s._mailInfo.uid == 1);
			Assert.Contains("Iron Ore", ore._contextLabel.text);

			// one mail: its item is named in the box, the account and the list are asked again
			int count = player.Server.Received.Count;
			ore.OnClickFetchButton();
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "Received [ffffff]Iron Ore[-] x10.", 10));
			Assert.Equal(new[] { "Mail_Fetch", "User_Info", "Mail_List" }, SentSince(player, count).Where(t => t.StartsWith("Mail") || t == "User_Info").Take(3));
			CloseBox();

			// the rest: the box lists what was taken
			count = player.Server.Received.Count;
			player.Call("MailUI", "OnClickedFetchAllItem");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance.table_MailUI_getItemList.GetComponentsInChildren<MessageBoxMailUISlot>().Length == 1, 10));
			Assert.Equal("[ffffff]Iron Ore[-] x10", MessageBoxUI.Instance.table_MailUI_getItemList.GetComponentInChildren<MessageBoxMailUISlot>().label_ItemName.text);
			Assert.Contains("Mail_FetchAll", SentSince(player, count));
			CloseBox();

			// the checked mistake: a fetch click once the mail window is closed is ignored
			player.Call("TopInfoUI", "OnBackButtonClick");
			Assert.False(MailUI.Instance.gameObject.activeSelf);
			count = player.Server.Received.Count;
			ore.OnClickFetchButton();
			player.Wait(1);
			Assert.DoesNotContain("Mail_Fetch", SentSince(player, count));
		}

		// more mails than the 5 slots: a drag of one row down shows the next mail and stays there
		string more = string.Concat(Enumerable.Range(3, 5).Select(uid => ", { \"uid\": " + uid + ", \"sender_name\": \"GM\", \"table_type\": 3, \"table_id\": 1, \"count\": 10, \"msg_type\": 1 }"));
		using (GameServer server = Game.ServerWith("\"recv_time\": 1765670400 } ] },", "\"recv_time\": 1765670400 }" + more + " ] },"))
		using (Player player = Game.StartInLobby(server))
		{
			player.Call("TopInfoUI", "OnMailButtonClick");
			Func<int[]> shown = () => MailUI.Instance.obj_ListRoot.GetComponentsInChildren<MailUISlot>().Select(s => s._mailInfo.uid).OrderBy(u => u).ToArray();
			Assert.True(Game.WaitFor(player, () => shown().Length == 5, 10));
			MailUI.Instance._draggableCamera.Drag(new Vector2(0f, 120f));
			player.Wait(1);
			Assert.Equal(new[] { 2, 3, 4, 5, 6 }, shown());
		}
	}

	static ChattingUISlot Line(int index)
	{
		return ChattingUI.Instance._chatMsgRoot.GetComponentsInChildren<ChattingUISlot>(true).Single(s => s.name == "ChattingUISlot" + index.ToString("00"));
	}

	static void Type(Player player, string text)
	{
		player.Wait(2.2f);	// the chat interval (ChatInterval)
		ChattingUI.Instance._uiInput.value = text;
		ChattingUI.Instance._uiInput.Submit();
	}

	[Fact]
	public void AChatLineComesBackEmptyLinesAreNotSentAndBlockedUsersAreNotShown()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("TopInfoUI", "OnChatButtonClick");
			Assert.True(Game.WaitFor(player, () => ChattingUI.Instance._channelLabel.text == "Channel 1", 10), ChattingUI.Instance._channelLabel.text);
			ChattingUI.Instance._channelChangeInput.value = "7";
			player.Call("ChattingUI", "OnChatChannelChange");
			Assert.True(Game.WaitFor(player, () => ChattingUI.Instance._channelLabel.text == "Channel 7", 10), ChattingUI.Instance._channelLabel.text);

			// a line typed and sent comes back from the server as a received line
			Type(player, "Hello there");
			Assert.True(Game.WaitFor(player, () => Line(0)._msgTypes[(int)ChattingUISlot.MsgType.kChatMsg].text == " : Hello there", 10));
			Assert.Equal("Tester", Line(0)._msgTypes[(int)ChattingUISlot.MsgType.kUserName].text);
			Assert.Equal("", ChattingUI.Instance._uiInput.value);

			// the checked mistake: a line of blanks is cleared and not sent
			int count = player.Server.Received.Count;
			Type(player, "   ");
			player.Wait(1);
			Assert.DoesNotContain("Chat_Send", SentSince(player, count));
			Assert.Equal(" : Hello there", Line(0)._msgTypes[(int)ChattingUISlot.MsgType.kChatMsg].text);

			// another user's line, his card from his name, blocked: his next line is not shown
			Type(player, "Hi from Rival");
			Assert.True(Game.WaitFor(player, () => Line(0)._msgTypes[(int)ChattingUISlot.MsgType.kUserName].text == "[u]Rival[/u]", 10));
			Line(0).OnClickUserName();
			CommonInfoUI.Instance.OnClickBlockChatUser();
			ConfirmBox();
			Assert.Equal("Rival", PlayerPrefs.GetString("10001_ChatBlockList"));
			Assert.Equal("Rival is blocked.", Line(0)._msgTypes[(int)ChattingUISlot.MsgType.kSystemMsg].text);
			CloseBox();
			count = player.Server.Received.Count;
			Type(player, "Hi from Rival");
			Assert.True(Game.WaitFor(player, () => SentSince(player, count).Contains("Chat_Send"), 10));
			player.Wait(1);
			Assert.Equal("Rival is blocked.", Line(0)._msgTypes[(int)ChattingUISlot.MsgType.kSystemMsg].text);
		}
	}

	[Fact]
	public void AGiftProductIsSentToAFriendOnceTheStorePaysForIt()
	{
		// the purchase server accepts the store's receipt
		using (GameServer server = Game.ServerWith("\"Inapp_Purchase\": { \"result\": 1 }", "\"Inapp_Purchase\": { \"result\": 0 }"))
		using (Player player = Game.StartInLobby(server))
		{
			player.Call("ShopUI", "OnClickTopJewelButton");
			Assert.True(Game.WaitFor(player, () => ShopUI.Instance._Txt_ShopTitle.text == "Gems", 10));
			player.Call("ShopUI", "OnClickProduct", "3009");
			ShopUIPresentPanel panel = ShopUIPresentPanel.Instance;
			Assert.True(Game.WaitFor(player, () => panel.gameObject.activeSelf && panel.GetComponentsInChildren<ShopUIPresentSlot>().Length == 1, 10));
			Assert.Equal("Friend", panel.GetComponentsInChildren<ShopUIPresentSlot>()[0]._userData.nickname);

			// a friend found by name is asked about, and the OK goes to billing, which does not pay by itself
			panel._inputField.value = "Friend";
			player.Call("ShopUI", "OnClickSearchFriend");
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "Send 90 Gems Gift to Friend?", 10));
			Assert.False(panel.gameObject.activeSelf);
			ConfirmBox();
			player.Wait(1);
			Assert.True(InAppManager.Instance.isBuying);
			Assert.DoesNotContain("Shop_Present", server.Received);

			// the store's callbacks for a paid order: the receipt goes to the server, then the present
			PlatformHelper.Instance.BuyStart("{\"orderId\": \"GPA.1\"}");
			PlatformHelper.Instance.BuyEnd("signature");
			Assert.True(Game.WaitFor(player, () => server.Received.Contains("Shop_Present") && MessageBoxUI.Instance._message.text == "The purchase is complete.", 10));
			Assert.True(server.Received.IndexOf("Inapp_Purchase") < server.Received.IndexOf("Shop_Present"));
			Assert.Equal("", InAppManager.Instance.toUserId);
		}
	}

	static T[] Rows<T>(UIPanel list) where T : Component
	{
		return list.GetComponentsInChildren<T>();
	}

	[Fact]
	public void OneOkClosesTheDeleteQuestionAndTheReplyIsShown()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnFriendButtonClick");
			FriendUI.Instance._toggle[0].OnClick();
			UIPanel list = FriendUI.Instance._gameFriendUI._friendListPanel;
			Assert.True(Game.WaitFor(player, () => Rows<FriendSlotUI>(list).Length == 1, 10));
			Rows<FriendSlotUI>(list)[0].DeleteButtonClick();
			ConfirmBox();
			Assert.False(MessageBoxUI.Instance.gameObject.activeSelf);
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance.gameObject.activeSelf && MessageBoxUI.Instance._message.text == "The friend was deleted.", 10));
		}
	}

	[Fact]
	public void FriendsAreListedAskedAnsweredSentPointsDeletedAndVisited()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnFriendButtonClick");
			FriendUI.Instance._toggle[0].OnClick();
			GameFriendUI friends = FriendUI.Instance._gameFriendUI;
			Assert.True(Game.WaitFor(player, () => Rows<FriendSlotUI>(friends._friendListPanel).Length == 1, 10));
			FriendSlotUI friend = Rows<FriendSlotUI>(friends._friendListPanel)[0];
			Assert.Equal("Friend", friend._nickName.text);

			// points: the row's button is disabled once the reply says they were sent
			friend.SendFriendshipPointButtonClick();
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "Friendship points were sent.", 10));
			Assert.False(friend._button_SendFriendshipPoint.isEnabled);
			CloseBox();

			// the checked mistake: a friendly battle without a team asks for one and sends nothing
			HeroInven.Instance.HeroInvenData.teamBattle_party = new int[6];
			int count = player.Server.Received.Count;
			friend.OnClickPvpButton();
			Assert.Equal("Set up your team first.", MessageBoxUI.Instance._message.text);
			player.Wait(1);
			Assert.DoesNotContain("Friend_Pvp", SentSince(player, count));
			CloseBox();

			// delete: confirmed, then the list is asked again
			count = player.Server.Received.Count;
			friend.DeleteButtonClick();
			ConfirmBox();
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "The friend was deleted.", 10));
			List<string> sent = SentSince(player, count);
			Assert.True(sent.IndexOf("Friend_Delete") >= 0 && sent.LastIndexOf("Friend_List_Mine") > sent.IndexOf("Friend_Delete"));
			CloseBox();

			// the other tab: a request to a recommended user and the answer to a waiting one leave their lists
			FriendUI.Instance._toggle[1].OnClick();
			FollowFriendUI follow = FriendUI.Instance._followFriendUI;
			Assert.True(Game.WaitFor(player, () => Rows<SearchFriendSlotUI>(follow._searchFriendListPanel).Length == 1
				&& Rows<AnswerWaitFriendSlotUI>(follow._answerWaitFriendListPanel).Length == 1, 10));
			Assert.Equal("Newcomer", Rows<SearchFriendSlotUI>(follow._searchFriendListPanel)[0]._nickName.text);
			count = player.Server.Received.Count;
			Rows<SearchFriendSlotUI>(follow._searchFriendListPanel)[0].SendFriendRequestButtonClick();
			Assert.Empty(Rows<SearchFriendSlotUI>(follow._searchFriendListPanel));
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._lblChatRequestFriendMsg.text == "The friend request was sent.", 10));
			MessageBoxUI.Instance.OnClickSendRequestFriend();
			Rows<AnswerWaitFriendSlotUI>(follow._answerWaitFriendListPanel)[0].SendFriendRequestAcceptButtonClick();
			Assert.Empty(Rows<AnswerWaitFriendSlotUI>(follow._answerWaitFriendListPanel));
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "You are now friends.", 10));
			Assert.Equal(new[] { "Friend_Request_Other", "Friend_Request_Answer" }, SentSince(player, count).Where(t => t.StartsWith("Friend_Request_") && t != "Friend_Request_List"));
			CloseBox();

			// a visit: the friend's team stands in the lobby scene, loaded again for someone's heroes
			FriendUI.Instance._toggle[0].OnClick();
			Assert.True(Game.WaitFor(player, () => Rows<FriendSlotUI>(friends._friendListPanel).Length == 1, 10));
			Rows<FriendSlotUI>(friends._friendListPanel)[0].VisitButtonClick();
			Assert.True(Game.WaitFor(player, () => TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kSomeoneUI, 15));
			Assert.Equal("Friend", SomeoneUI.Instance._label_nickName.text);
			Assert.Equal(new[] { 1, 1, 0 }, new[] { "CH01", "CH02", "CH03" }.Select(p => GameObject.Find("CH_Position_Group").transform.Find(p).GetComponentsInChildren<UICharacter>().Length));
			player.Call("SomeoneUI", "OnClickHeroButton");
			Assert.True(SomeoneHeroInfo.Instance.gameObject.activeSelf);
			Assert.Equal(SomeoneUI.Instance._prSomeoneHero.heros.Length.ToString(), SomeoneHeroInfo.Instance._label_heroCount.text);
			Assert.Equal(SomeoneHeroInfo.Instance.select_Hero_Card._info.tableData.Name, SomeoneHeroInfo.Instance._label_heroName.text);
		}
	}
}
