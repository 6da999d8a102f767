// The player's scenes, the shop part (see Scenes.cs): the shop with its product and gacha templates,
// the gift's friend picker, the billing receiver, the VIP screen, the mailbox, the chat, the friends
// and someone's heroes.
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	static partial void ShopScreens()
	{
		// templates that the shop copies: under an inactive holder, as prefabs never run
		Make("NGUILayer/ShopUI/Prefabs").SetActive(false);
		ShopUIAosSlot slot = Add<ShopUIAosSlot>("NGUILayer/ShopUI/Prefabs/ShopSlot");
		ShopNormalGacha gacha = Add<ShopNormalGacha>("NGUILayer/ShopUI/Prefabs/NormalGacha", g => Slots(g, "slotInfo", 2));
		foreach (ShopGachaSlot s in gacha.slotInfo)
			foreach (string array in new[] { "_spr_button", "_lbl_summonBtn", "_spr_cost", "_lbl_cost", "_obj_Event", "_lbl_summonFree" })
				Slots(s, array, 2);
		Add<ShopUI>("NGUILayer/ShopUI", s =>
		{
			Slots(s, "_stages", 2);
			foreach (string array in new[] { "_toggles", "_staticLabels", "_staticTabLabels", "_tab_Event_Sprites" })
				Slots(s, array, 9);
			foreach (UIToggle tab in s._toggles)
				tab.group = 1;
			s._slotPrefab = slot.gameObject;
			s._draggableCamera.gameObject.AddComponent<UIViewport>();
			s._shopGachaPanelUI.normalGachaPanel = gacha.gameObject;
		});
		// TopInfoUI's shop state asks these screens of other parts whether they are open (each hides
		// itself in Awake or Start)
		Add<ChallengeTowerSelectUI>("NGUILayer/ChallengeTowerSelectUI");
		Add<GuardianUI>("NGUILayer/GuardianUI");
		Add<CastleLobbyUI>("NGUILayer/CastleLobbyUI");
		Add<PvpTeamUI>("NGUILayer/PvpTeamUI");
		Add<PvpArenaUI>("NGUILayer/PvpArenaUI");
		// the purchase box asks whether the raid store is open
		Add<BossRaidStore>("NGUILayer/BossRaidStore");
		// a summoned hero is shown by CommonUI, whose three close buttons each carry a click delegate
		Add<CommonUI>("NGUILayer/CommonUI", c =>
		{
			Slots(c, "_closeButtons", 3);
			foreach (UIButton close in c._closeButtons)
				close.onClick.Add(new EventDelegate(c, "OnClickCloseButton"));
		});
		// a gift product's friend picker (hidden until a gift is chosen): the friends' rows are copies of a
		// template, laid out by the table under the list
		ShopUIPresentSlot present = Add<ShopUIPresentSlot>("NGUILayer/ShopUI/Prefabs/PresentSlot", p =>
		{
			p.gameObject.AddComponent<UIDragCamera>();
			Add<UILabel>("NGUILayer/ShopUI/Prefabs/PresentSlot/Label_User_NickName");
		});
		Add<ShopUIPresentPanel>("PopupLayer/ShopUIPresentPanel", p =>
		{
			p._slotUI = present.gameObject;
			p._friendListPanel.AddComponent<UITable>();
		}).gameObject.SetActive(false);
		Add<InAppManager>("InAppManager");
		// hides itself in Awake; reads the colliders of its detail boxes every frame
		Add<VipUI>("PopupLayer/VipUI", v =>
		{
			v._detail_Info.AddComponent<BoxCollider>();
			v._next_Info.AddComponent<BoxCollider>();
		});
		MailScreen();
		ChatScreen();
		FriendScreens();
	}

	static void MailScreen()
	{
		Make("NGUILayer/MailUI/Prefabs").SetActive(false);
		MailUISlot slot = Add<MailUISlot>("NGUILayer/MailUI/Prefabs/MailSlot");
		Add<MailUI>("NGUILayer/MailUI", m =>
		{
			Slots(m, "_stages", 3);
			Slots(m, "_staticLabels", 5);
			foreach (string array in new[] { "_tabs", "_tabNewSprites", "_tabHaveSprites" })
				Slots(m, array, MailUI.MaxMailTabs);
			// each tab's toggle calls its click handler, as a click on it does
			for (int i = 0; i < m._tabs.Length; i++)
			{
				m._tabs[i].group = 2;
				m._tabs[i].onChange.Add(new EventDelegate(m, "OnClickTab" + (i + 1)));
			}
			m._slotPrefab = slot.gameObject;
			m.transform_secondSlotPos.localPosition = new Vector3(0f, -120f, 0f);
		});
		// the box that lists what "receive all" took: one line per item from its template
		Make("MessageBoxLayer/MessageBoxUI/Prefabs").SetActive(false);
		MessageBoxMailUISlot line = Add<MessageBoxMailUISlot>("MessageBoxLayer/MessageBoxUI/Prefabs/MailItemSlot");
		Add<MessageBoxUI>("MessageBoxLayer/MessageBoxUI", b =>
		{
			b.pref_getItemSlot = line.gameObject;
			b.draggblecamera_MailUI.gameObject.AddComponent<UIViewport>();
		});
	}

	static void ChatScreen()
	{
		// joins its channel in Start, so it is active from the start; the message lines are copies
		// of one template
		Make("NGUILayer/ChattingUI/Prefabs").SetActive(false);
		ChattingUISlot line = Add<ChattingUISlot>("NGUILayer/ChattingUI/Prefabs/ChattingUISlot", l => Slots(l, "_msgTypes", (int)ChattingUISlot.MsgType.KMaxItem));
		Add<ChattingUI>("NGUILayer/ChattingUI", c =>
		{
			c._chatMsgPrefab = line.gameObject;
			// Return in the input line submits it
			c._uiInput.onSubmit.Add(new EventDelegate(c, "OnChatInputSubmit"));
			Slots(c, "_simpleWindowLabels", (int)ChattingUISlot.MsgType.KMaxItem);
			foreach (string array in new[] { "_chatWindows", "_tglChatTypes", "_objChatTypes", "_tab_ChatTypes" })
				Slots(c, array, 2);
			// the public and guild tabs: sprites whose toggles call the tab handler
			foreach (UIToggle tab in c._tglChatTypes)
			{
				tab.gameObject.AddComponent<UISprite>();
				tab.group = 3;
				tab.onChange.Add(new EventDelegate(c, "OnClickChatType"));
			}
		});
		// a user's card, from a name in the chat, with one stage per StageTypeEnum value
		Add<CommonInfoUI>("PopupLayer/CommonInfoUI", i => Slots(i, "_stageObjs", 6));
	}

	static void FriendScreens()
	{
		// someone's heroes, visited from a friend or a name in the chat (hides itself in Awake),
		// seen through its own UI camera
		Add<SomeoneUI>("NGUILayer/SomeoneUI", s => s._someoneCamera.gameObject.AddComponent<UICamera>());
		// the visit's heroes (hides itself in Awake): the cards are copies of a template, the stat
		// labels are caption and value pairs, and its list is seen through a camera of its own
		Make("NGUILayer/SomeoneHeroInfo/Prefabs").SetActive(false);
		SomeOneHeroCard card = Add<SomeOneHeroCard>("NGUILayer/SomeoneHeroInfo/Prefabs/HeroCard", c => c.gameObject.AddComponent<UIDragCamera>());
		Add<SomeoneHeroInfo>("NGUILayer/SomeoneHeroInfo", h =>
		{
			Slots(h, "_tglSortType", 7);
			Slots(h, "_label_sortType", 6);
			foreach (string array in new[] { "_lblHeroFullAttack", "_lblHeroFullDefense", "_lblHeroFullHPs", "_lblHeroFullAttackSpeeds", "_lblHeroFullMoveSpeeds",
				"_lblHeroFullCriticalDamages", "_lblHeroFullCriticalRates", "_lblHeroFullAccuracys", "_lblHeroFullEvasions" })
				Slots(h, array, 2);
			h._slotPrefabs = card.gameObject;
			h._draggCamera.gameObject.AddComponent<Camera>();
			h._draggCamera.gameObject.AddComponent<UICamera>();
			h._draggCamera.gameObject.AddComponent<UIViewport>();
		});
		// the friend screen hides itself in Awake, so its tabs awake at its first Show; the rows
		// of its lists are copies of templates
		Make("NGUILayer/FriendUI/Prefabs").SetActive(false);
		FriendSlotUI friend = Add<FriendSlotUI>("NGUILayer/FriendUI/Prefabs/FriendSlot");
		SearchFriendSlotUI found = Add<SearchFriendSlotUI>("NGUILayer/FriendUI/Prefabs/SearchFriendSlot");
		AnswerWaitFriendSlotUI asking = Add<AnswerWaitFriendSlotUI>("NGUILayer/FriendUI/Prefabs/AnswerWaitFriendSlot");
		Add<FriendUI>("NGUILayer/FriendUI", f =>
		{
			Slots(f, "_toggle", 2);
			foreach (UIToggle tab in f._toggle)
			{
				tab.group = 4;
				tab.onChange.Add(new EventDelegate(f, "OnTabChanged"));
			}
			Slots(f, "_spriteNewSigns", (int)FriendUI.NewSignType.kMax);
			f._gameFriendUI._friendSlotUIRes = friend.gameObject;
			// the row that sent points is set by the code, not by the scene
			Object.DestroyImmediate(f._gameFriendUI.send_user_slot.gameObject);
			f._gameFriendUI.send_user_slot = null;
			f._followFriendUI._serchFriendSlotUIRes = found.gameObject;
			f._followFriendUI._answerWaitSlotUIRes = asking.gameObject;
		});
	}
}
