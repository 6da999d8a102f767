using System.Linq;
using UnityEngine;
using Xunit;

// J14-J17: achievements, daily reward and attendance, events, the picture book, from the lobby.
public class EventTests
{
	static int Count(Player player, string type) { return player.Server.Received.Count(r => r == type); }

	[Fact]
	public void AchievementsListClaimAndNotice()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnAchievementButtonClick");
			Assert.True(Game.WaitFor(player, () => AchievementUI.Instance.gameObject.activeSelf, 10));
			Assert.Equal(3, AchieveStorage.Instance.InfoList.Count);
			Assert.True(PlayerPrefs.HasKey("Achieve_List_UpdateTime"));
			AchievementUISlot[] slots = AchievementUI.Instance._slotRoot.GetComponentsInChildren<AchievementUISlot>();
			Assert.Equal(new[] { "Daily Adventurer", "Daily Enchanter" }, slots.Select(s => s._lblTitle.text));
			Assert.Equal("5 / 10", slots[1]._lblBarCount.text);
			// the unfinished one's reward button is not reachable; the finished one's is
			Assert.False(slots[1]._btnReward.gameObject.activeInHierarchy);
			Assert.True(slots[0]._btnReward.gameObject.activeInHierarchy && slots[0]._btnReward.isEnabled);

			int lists = Count(player, "Achieve_List");
			slots[0].OnClickGetReward();
			Assert.True(Game.WaitFor(player, () => Count(player, "Achieve_List") > lists, 10));
			Assert.Equal("Gained 50 EXP.Received Iron Ore x5.", MessageBoxUI.Instance._lblGameOptionExplain.text);

			// the progress button sends the progress achievement's id
			AchievementUI.Instance._btnNewSign.OnClick();
			Assert.True(Game.WaitFor(player, () => Count(player, "Achieve_Reward") == 2, 10));

			// a finished adventure stage makes the server push Achieve_Notice
			CPacket clear = new CPacket();
			clear.AddBsonPacket(new C2S_AdvClear(), PacketType.Adv_Clear);
			ClientSocket.Instance.SendPacketWaitRequest(clear);
			Assert.True(Game.WaitFor(player, () => AchieveNoticeUI.Instance._achieveNoticeSlots[0].gameObject.activeSelf, 10));
			Assert.Equal("Daily Adventurer[c] achieved![-]", AchieveNoticeUI.Instance._achieveNoticeSlots[0]._lblAchieveDetail.text);
		}
	}
}
