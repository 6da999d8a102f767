// The screens of achievements, daily reward and attendance, events and the picture book, as the code
// finds them (see Scenes.cs).
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>A list template: active itself (its copies are), kept out of sight under an inactive holder.</summary>
	static void EventPrefab(GameObject template)
	{
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		holder.transform.SetParent(template.transform.parent, false);
		template.transform.SetParent(holder.transform, false);
	}

	static partial void EventScreens()
	{
		// hides itself in Awake; the tabs call their click handlers as the scene's toggles did
		Add<AchievementUI>("NGUILayer/AchievementUI", a =>
		{
			Slots(a, "_stages", 2);
			Slots(a, "_tabs", 4);
			for (int i = 0; i < 4; i++)
			{
				a._tabs[i].group = 14;
				a._tabs[i].onChange.Add(new EventDelegate(a, "OnClickTab" + (i + 1)));
			}
			Slots(a, "_txt_noEvents", 2);
			Slots(a, "_spriteNewSigns", 4);
			Slots(a, "_spriteHaveSigns", 4);
			a._slotRoot.transform.SetParent(a._stages[0].transform, false);
			a._progressRoot.transform.SetParent(a._stages[0].transform, false);
			a._btnNewSign.transform.SetParent(a._progressRoot.transform, false);
			EventPrefab(a._slotPrefab);
			AchievementUISlot slot = a._slotPrefab.AddComponent<AchievementUISlot>();
			Slots(slot, "_stages", 3);
			slot._btnReward.transform.SetParent(slot._stages[1].transform, false);
		});
		Add<AchieveNoticeUI>("PopupLayer/AchieveNoticeUI", n =>
		{
			n._defaultDelayTime = 1;
			Slots(n, "_achieveNoticeSlots", 2);
			foreach (AchieveNoticeUISlot s in n._achieveNoticeSlots) s.gameObject.SetActive(false);
		});
		// the event list; hides itself in Awake
		Add<EventUI>("PopupLayer/EventUI", e =>
		{
			e.draggable_camera.gameObject.AddComponent<UIViewport>();
			e.draggable_camera.gameObject.AddComponent<SpringPosition>();
			EventPrefab(e._eventSlotRes);
			e._eventSlotRes.AddComponent<EventSlotUI>();
		});
		// the collect event: one tab per EventGatherType, nine steps of rewards, the ranking in _obj_Rank
		Add<EventCollectUI>("PopupLayer/EventCollectUI", c =>
		{
			Slots(c, "_toggle_EventType", 4);
			foreach (UIToggle t in c._toggle_EventType)
			{
				t.group = 16;
				t.onChange.Add(new EventDelegate(c, "OnToggleEventType"));
			}
			Slots(c, "_label_EventName", 4);
			Slots(c, "_sprite_Lock", 4);
			Slots(c, "_rewardSlot", 9);
			foreach (EventCollectRewardSlotUI r in c._rewardSlot) r.transform.SetParent(c._obj_Shop.transform, false);
			EventCollectRankUI rank = c._obj_Rank.AddComponent<EventCollectRankUI>();
			Slots(rank, "_toggle_Tab", 2);
			rank._toggle_Tab[0].value = true;
			Slots(rank, "_rankBestSlots", 3);
			Slots(rank, "_rankMySlots", 1);
		});
		// the seven days of event missions; hides itself in Awake
		Add<EventMissionUI>("PopupLayer/EventMissionUI", m =>
		{
			m.gameObject.AddComponent<UIStretch>();
			Slots(m, "_spr_tabDay", 7);
			Slots(m, "_lbl_tabDay", 7);
			for (int i = 0; i < 7; i++) m._spr_tabDay[i].name = "Btn_Day" + (i + 1);
			EventPrefab(m._slotObj);
			m._slotObj.AddComponent<EventMissionSlot>();
		});
		// the bingo board, built by Scenes.cs: its number template and line rewards
		Add<BingoEventUI>("PopupLayer/BingoEventUI", b =>
		{
			EventPrefab(b._obj_BingoNumber);
			b._obj_BingoNumber.AddComponent<BingoNumber>();
			Slots(b, "_bingoLineReward", 15);
		});
		// the picture book, built by Scenes.cs: its tabs, grids, templates and the assessment panel
		Add<PictureBookUI>("NGUILayer/PictureBookUI", p =>
		{
			Slots(p, "_stages", 2);
			Slots(p, "_tabs", 7);
			Slots(p, "_slotTable", 7);
			Slots(p, "sprite_tapNew", 7);
			Slots(p, "_staticLabels", 12);
			Slots(p, "_staticTabLabels", 7);
			Slots(p, "_evolutionStep", 4);
			Slots(p, "_skillTabLebel", 3);
			Slots(p, "_SkillTypeObj", 3);
			Slots(p, "_heroInfoObjects", 1);
			Slots(p, "_infoButtons", 4);
			for (int i = 0; i < 7; i++)
			{
				p._tabs[i].group = 17;
				p._tabs[i].onChange.Add(new EventDelegate(p, "OnClickTab" + (i + 1)));
				p._slotTable[i].transform.SetParent(p._stages[0].transform, false);
			}
			EventPrefab(p._slotPrefab);
			p._slotPrefab.AddComponent<BoxCollider>();
			p._slotPrefab.AddComponent<PictureBookUISlotCharacter>();
			EventPrefab(p._subTitleObj);
			foreach (Type t in new[] { typeof(UILabel), typeof(UISprite) })
				new GameObject(t.Name, t).transform.SetParent(p._subTitleObj.transform, false);
			p._assessmentPanel.transform.SetParent(p._stages[1].transform, false);
			p._assessmentPanel.SetActive(false);
			Add<UISprite>("NGUILayer/PictureBookUI/_stages1/_assessmentPanel/HeroUI/HeroImage");
			Add<UILabel>("NGUILayer/PictureBookUI/_stages1/_assessmentPanel/HeroUI/HeroName");
			AssessmentUI a = p._assessmentPanel.AddComponent<AssessmentUI>();
			Slots(a, "_gradePointStarImages", 5);
			Slots(a, "_sortToggle", 2);
			a._sortToggle[0].value = true;
			for (int i = 0; i < 2; i++)
			{
				a._sortToggle[i].group = 171;
				a._sortToggle[i].onChange.Add(new EventDelegate(a, "OnToggleChange" + (i + 1)));
			}
			EventPrefab(a._assessmentItem_Obj);
			a._assessmentItem_Obj.AddComponent<AssessmentItem>()._bgSprite.gameObject.AddComponent<UIDragCamera>();
		});
		// the atlases of reward icons; it hides itself in Awake
		Add<LinkObjects>("NGUILayer/LinkObjects");
		// the calendar of login rewards, built by Scenes.cs; here what its stages index
		Add<DailyRewardUI>("PopupLayer/DailyRewardUI", d =>
		{
			Slots(d, "_stages", 2);
			foreach (GameObject g in d._stages) g.SetActive(false);
			Slots(d, "_staticLabels", 3);
			Slots(d, "_rewardObjs2", 2);
			foreach (DailyRewardUISlot r in d._rewardObjs2) r.transform.SetParent(d._stages[1].transform, false);
			d._dailyPosition.transform.SetParent(d._stages[0].transform, false);
			d._dailyRewardPrefabTable = d._dailyPosition.AddComponent<UITable>();
			EventPrefab(d._dailyRewardPrefab);
			Slots(d._dailyRewardPrefab.AddComponent<DailyRewardUISlot>(), "_dayImgaes", 3);
			d._touchClose.SetActive(false);
		}, false);
		// registers its reply handler in Awake, so it is built active and hides itself
		Add<AttendEventPopupUI>("PopupLayer/AttendEventPopupUI", a =>
		{
			a.gameObject.AddComponent<UIStretch>();
			a._draggableCamera.gameObject.AddComponent<UIViewport>();
			EventPrefab(a.slotObj);
			a.slotObj.AddComponent<AttendEventSlot>().buttonObj.gameObject.AddComponent<UISprite>();
			a.slotObj.AddComponent<UIDragCamera>();
		});
		// the event links, from the lobby's event package button (hides itself in Awake); its items
		// are copies of a template
		Add<EventLinkUI>("PopupLayer/EventLinkUI", l =>
		{
			EventPrefab(l._itemSlotObj);
			l._itemSlotObj.AddComponent<EventLinkItem>();
		});
	}
}
