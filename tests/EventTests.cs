using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Achievements, daily reward and attendance, events, the picture book, from the lobby.
public class EventTests
{
	/// <summary>
	/// Counts the requests with this name that the player's server has received so far; comparing a
	/// count taken before an action with one taken after tells new requests apart from earlier
	/// ones.
	/// </summary>
	static int Count(Player player, string type) { return player.Server.Received.Count(r => r == type); }

	[Fact]
	public void AchievementsListClaimAndNotice()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnAchievementButtonClick");
			// The screen opens only after the server's reply, so the test waits up to ten seconds
			// instead of checking at once.
			Assert.True(Game.WaitFor(player, () => AchievementUI.Instance.gameObject.activeSelf, 10));
			// The storage holds three achievements even though only two slots are listed below.
			Assert.Equal(3, AchieveStorage.Instance.InfoList.Count);
			// Receiving the list also saves its update time in PlayerPrefs.
			Assert.True(PlayerPrefs.HasKey("Achieve_List_UpdateTime"));
			AchievementUISlot[] slots = AchievementUI.Instance._slotRoot.GetComponentsInChildren<AchievementUISlot>();
			Assert.Equal(new[] { "Daily Adventurer", "Daily Enchanter" }, slots.Select(s => s._lblTitle.text));
			// The second slot's bar reads as progress over goal, here 5 of 10, which is why its
			// reward button stays hidden.
			Assert.Equal("5 / 10", slots[1]._lblBarCount.text);
			// the unfinished one's reward button is not reachable; the finished one's is
			Assert.False(slots[1]._btnReward.gameObject.activeInHierarchy);
			Assert.True(slots[0]._btnReward.gameObject.activeInHierarchy && slots[0]._btnReward.isEnabled);

			// The claim is confirmed by a fresh Achieve_List request after it, so the count is
			// taken before the click.
			int lists = Count(player, "Achieve_List");
			slots[0].OnClickGetReward();
			Assert.True(Game.WaitFor(player, () => Count(player, "Achieve_List") > lists, 10));
			// The box shows both reward texts joined with no space between them.
			Assert.Equal("Gained 50 EXP.Received Iron Ore x5.", MessageBoxUI.Instance._lblGameOptionExplain.text);

			// the progress button sends the progress achievement's id
			AchievementUI.Instance._btnNewSign.OnClick();
			// The claim above sent one Achieve_Reward, so this button's request makes the count
			// two.
			Assert.True(Game.WaitFor(player, () => Count(player, "Achieve_Reward") == 2, 10));

			// a finished adventure stage makes the server push Achieve_Notice
			CPacket clear = new CPacket();
			// The stage clear is built and sent directly on the socket rather than through a
			// screen, and the server answers it by pushing the notice.
			clear.AddBsonPacket(new C2S_AdvClear(), PacketType.Adv_Clear);
			ClientSocket.Instance.SendPacketWaitRequest(clear);
			Assert.True(Game.WaitFor(player, () => AchieveNoticeUI.Instance._achieveNoticeSlots[0].gameObject.activeSelf, 10));
			// The label markup tags stay in the text exactly as written.
			Assert.Equal("Daily Adventurer[c] achieved![-]", AchieveNoticeUI.Instance._achieveNoticeSlots[0]._lblAchieveDetail.text);
		}
	}

	[Fact]
	public void AnEventPopupShowsOnTheWayIntoTheLobbyItsLinkOpensItAndItsBuyStaysUnpaid()
	{
		using (Player player = Game.StartInLobby())
		{
			BigSizeEventPopupUI popup = BigSizeEventPopupUI.Instance;
			// The popup opens on the way into the lobby, and it has sent exactly one Event_Confirm
			// by then.
			Assert.True(Game.WaitFor(player, () => popup._uiObj.activeSelf && Count(player, "Event_Confirm") == 1, 10));
			Assert.Equal("1,200 won", popup._label_Type_0_btn.text);
			Assert.True(popup._PopupType[0].activeSelf);

			// the buy asks the shop to verify, then billing, which never answers: nothing is given
			int gems = UserInfo.Instance.UserInfoData.gem;
			popup.OnClickProduct(popup._btn_Event[0]);
			// Waiting until the client's queue of awaited replies is empty makes sure the shop's
			// verify reply has been handled.
			Assert.True(Game.WaitFor(player, () => Count(player, "Shop_Purchase") == 1 && PacketManager.Instance._recvWaitPacket.Count == 0, 10));
			// The extra second gives any billing request time to arrive; none does.
			player.Wait(1);
			Assert.Equal(0, Count(player, "Inapp_Purchase"));
			Assert.Equal(gems, UserInfo.Instance.UserInfoData.gem);
			popup.OnClickExit();
			Assert.False(popup._uiObj.activeSelf);

			// the lobby's event links list the table's link, which opens its popup again
			player.Call("MainLobbyUI", "OnClickEventPackage");
			EventLinkItem link = EventLinkUI.Instance._TableObj.GetComponentsInChildren<EventLinkItem>().Single();
			Assert.Equal("Starter Pack", link._label_Name.text);
			link.OnClick();
			// The link sends its own Event_Confirm, raising the count to two.
			Assert.True(Game.WaitFor(player, () => popup._uiObj.activeSelf && Count(player, "Event_Confirm") == 2, 10));
		}
	}

	[Fact]
	public void DailyRewardShowsAndAttendanceIsClaimed()
	{
		// a login that carries the day's reward: the test account's data with the Login reply's reward set
		using (GameServer server = Game.ServerWith("\"reward\": false", "\"reward\": true"))
		using (Player player = Game.StartInLobby(server))
		{
			DailyRewardUI daily = DailyRewardUI.Instance;
			// All seven day slots must exist before the stamps and today's image can be checked.
			Assert.True(Game.WaitFor(player, () => daily.gameObject.activeSelf && daily._dailyPosition.transform.childCount == 7, 10));
			Assert.Equal("Login rewards", daily._titleLabel.text);
			DailyRewardUISlot[] days = daily._dailyPosition.GetComponentsInChildren<DailyRewardUISlot>();
			Assert.True(days[1]._rewardDoneSprite.activeSelf);	// day 2 stamped
			Assert.True(days[2]._dayImgaes[2].gameObject.activeSelf);	// day 3 is today (login_count 3)
			// The first touch does not close the screen: the reward name is still checked after
			// it, and only the second touch closes the screen.
			daily.TouchClose();
			Assert.Equal("Iron Ore", daily._rewardObjs2[0]._rewardNameLabel.text);
			daily.TouchClose();
			Assert.False(daily.gameObject.activeSelf);

			player.Call("MainLobbyUI", "OnClickAttendEvent");
			AttendEventPopupUI popup = AttendEventPopupUI.Instance;
			Assert.True(Game.WaitFor(player, () => popup.gameObject.activeSelf, 10));
			Assert.Equal("Attendance", popup.label_Title.text);
			// The attendance popup lists six slots.
			Assert.Equal(6, popup.viewObj.GetComponentsInChildren<AttendEventSlot>().Length);
			// the final day is not reached: its button is disabled and a click sends nothing
			Assert.False(popup.attend_button.isEnabled);
			// Taken before the clicks so that the later Attend_Event request can be told apart
			// from the one that opened the popup.
			int asked = server.Received.Count(r => r == "Attend_Event");
			// Because the final-day button is disabled, this click sends nothing, and the
			// assertion on attend_reward below shows it.
			popup.OnClickLastDayAttend();
			popup.viewObj.GetComponentsInChildren<AttendEventSlot>()[0].OnClickAttend();
			Assert.True(Game.WaitFor(player, () => MessageBoxUI.Instance._message.text == "The attendance reward was claimed.", 10));
			// Mapping each attend_reward to 1 checks that there is exactly one such request, from
			// the first slot's claim.
			Assert.Equal(new[] { 1 }, server.Received.Where(r => r == "attend_reward").Select(r => 1));
			// After the claim the client asks for the attendance data again.
			Assert.True(Game.WaitFor(player, () => server.Received.Count(r => r == "Attend_Event") > asked, 10));
		}
	}

	/// <summary>
	/// ServerWith takes its strings in pairs, each one followed by its replacement, so here reward
	/// turns true and login_count goes from 3 to 9.
	/// </summary>
	[Fact]
	public void DailyRewardWithTodayPastTheCreatedDaysClosesOnTouch()
	{
		// login_count 9 matches none of the 7 days: the screen goes straight to its complete state
		using (GameServer server = Game.ServerWith("\"reward\": false", "\"reward\": true", "\"login_count\": 3", "\"login_count\": 9"))
		using (Player player = Game.StartInLobby(server))
		{
			DailyRewardUI daily = DailyRewardUI.Instance;
			// No day slot is checked: with today outside the seven days, the close touch area is
			// already active.
			Assert.True(Game.WaitFor(player, () => daily.gameObject.activeSelf && daily._touchClose.activeSelf, 10));
			daily.TouchClose();
			Assert.False(daily.gameObject.activeSelf);
		}
	}

	/// <summary>A click on the box's OK: the box closes and its message goes to the target.</summary>
	static void Ok() { MessageBoxUI.Instance._okButton.SendMessage("OnClick"); }

	/// <summary>
	/// True only while the box is open and shows exactly this text, so the tests close each box
	/// before looking for the next message.
	/// </summary>
	static bool Says(string text) { return MessageBoxUI.Instance.gameObject.activeSelf && MessageBoxUI.Instance._message.text == text; }

	[Fact]
	public void EventsListCollectMissionAndBingo()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnEventButtonClick");
			// The list fills only after the reply, so the test waits for both slots before reading
			// them.
			Assert.True(Game.WaitFor(player, () => EventUI.Instance._listTable.GetComponentsInChildren<EventSlotUI>().Length == 2, 10));
			EventSlotUI[] events = EventUI.Instance._listTable.GetComponentsInChildren<EventSlotUI>();
			Assert.Equal(new[] { "Crafting bonus", "Ticket time" }, events.Select(e => e._label_Title.text));
			// The table places the second slot 91 units below the first.
			Assert.Equal(-91f, events[1].transform.localPosition.y);
			EventUI.Instance.Hide();

			// collect event: progress, no resets left (nothing sent), a reward, the ranking
			player.Call("MainLobbyUI", "OnEventCollectButtonClick");
			EventCollectUI collect = EventCollectUI.Instance;
			// The item count of 350 marks that the collect data has arrived.
			Assert.True(Game.WaitFor(player, () => collect.gameObject.activeSelf && collect._label_ItemCount.text == "350", 10));
			// "0/3" means no resets are left, so the reset click below only shows a message, with
			// no wait needed.
			Assert.Equal("0/3", collect._label_RefleshCount.text);
			collect.OnRefleshButtonClick();
			Assert.True(Says("No resets left."));
			MessageBoxUI.Instance.OnCloseButtonClick();
			// The reward click opens a confirmation box, and Ok sends the request.
			collect._rewardSlot[1].OnGetRewardClick();
			Ok();
			Assert.True(Game.WaitFor(player, () => Says("You received the reward."), 10));
			MessageBoxUI.Instance.OnCloseButtonClick();
			collect.OnRankButtonClick();
			// The rank screen's instance can still be null until it opens, so the check guards
			// against it first.
			Assert.True(Game.WaitFor(player, () => EventCollectRankUI.Instance != null && EventCollectRankUI.Instance._rankBestSlots[0]._label_NickName.text == "Collector", 10));
			Assert.Equal("Tester", EventCollectRankUI.Instance._rankMySlots[0]._label_NickName.text);
			// Confirms that the reset click earlier never reached the server.
			Assert.DoesNotContain("Event_Gather_Reflesh", player.Server.Received);
			collect.Hide();

			// event missions: the finished main mission is rewarded
			player.Call("MainLobbyUI", "OnClickEventMission");
			Assert.True(Game.WaitFor(player, () => EventMissionUI.Instance.gameObject.activeSelf, 10));
			Assert.Equal("Winter Week Finale", EventMissionUI.Instance._Txt_MissionComplete.text);
			Assert.Equal("item_hero_select_box", EventMissionUI.Instance._spr_MainReward.spriteName);
			// its updates are seen: the button's new-sign goes, the button stays
			Assert.True(MainLobbyUI.Instance.obj_Event_Mission.activeSelf);
			Assert.False(MainLobbyUI.Instance.event_Mission_NewSign.activeSelf);
			EventMissionUI.Instance.OnClickMainReward();
			Assert.True(Game.WaitFor(player, () => Says("You received the mission reward."), 10));
			MessageBoxUI.Instance.OnCloseButtonClick();
			EventMissionUI.Instance.Hide();

			// bingo: number 7 is drawn for gems, the first line is rewarded
			player.Call("MainLobbyUI", "OnClickBingoEvent");
			// The number grid is null until the board has been built from the reply.
			Assert.True(Game.WaitFor(player, () => BingoEventUI.Instance.gameObject.activeSelf && BingoEventUI.Instance._bingoNumber != null, 10));
			// Grid position [0, 1] holds number 7 in this account's board.
			BingoNumber seven = BingoEventUI.Instance._bingoNumber[0, 1];
			Assert.Equal("7", seven._label_Number.text);
			Assert.False(seven.isGet);
			seven.OnClickGetNumber();
			// Spending gems on a number needs the box's confirmation.
			Ok();
			Assert.True(Game.WaitFor(player, () => Says("You got number 7."), 10));
			MessageBoxUI.Instance.OnCloseButtonClick();
			BingoEventUI.Instance._bingoLineReward[0].OnClickGetReward();
			Assert.True(Game.WaitFor(player, () => Says("You received the bingo reward."), 10));
			// The gem-paid draw is sent as BingoGetCash.
			Assert.Contains("BingoGetCash", player.Server.Received);
		}
	}

	[Fact]
	public void PictureBookShowsOwnedHeroesAndTakesAReview()
	{
		using (Player player = Game.StartInLobby())
		{
			// This lobby button opens the picture book.
			player.Call("MainLobbyUI", "OnClickItemManagement");
			PictureBookUI book = PictureBookUI.Instance;
			// Waits for the first tab and its three hero slots, which are built after the reply.
			Assert.True(Game.WaitFor(player, () => book._stages[0].activeSelf && book._slotTable[0].GetComponentsInChildren<PictureBookUISlotCharacter>().Length == 3, 10));
			PictureBookUISlotCharacter[] heroes = book._slotTable[0].GetComponentsInChildren<PictureBookUISlotCharacter>();
			Assert.Equal(new[] { 1001, 1002, 1003 }, heroes.Select(h => h._heroData.ID));
			Assert.All(heroes, h => Assert.False(h._veil.enabled));	// owned: no veil
			Assert.Equal("Knights", book._staticTabLabels[0].text);

			heroes[0].OnClickInfo();
			book.OnClickAssessmentButton();
			AssessmentUI review = AssessmentUI.Instance;
			// The review list is filled from the server and holds one review.
			Assert.True(Game.WaitFor(player, () => review._itemList.Count == 1, 10));
			Assert.Equal("A solid front line.", review._itemList[0]._textLabel.text);

			// an empty review is refused and nothing is sent
			review.OnClickSendAssessmentText();
			Assert.True(Says("Write something first."));
			MessageBoxUI.Instance.OnCloseButtonClick();
			Assert.DoesNotContain("Book_Hero_Assess_Text", player.Server.Received);

			review._uiInput.value = "Strong and steady.";
			review.OnClickSendAssessmentText();
			// A sent review clears the input and makes the client request the reviews again, which
			// is the second Book_Hero_Assess_Data.
			Assert.True(Game.WaitFor(player, () => review._uiInput.value == "" && player.Server.Received.Count(r => r == "Book_Hero_Assess_Data") == 2, 10));

			review.OnClickPointStar4();
			review.OnClickSendAssessmentScore();
			// A score of 4 appears in the total and switches the fourth star image, at index 3, to
			// the filled sprite.
			Assert.True(Game.WaitFor(player, () => player.Server.Received.Contains("Book_Hero_Assess_Score") && review._assessmentTotalScore.text == "4" && review._gradePointStarImages[3].spriteName == "window_icon_star01", 10));
		}
	}
}
