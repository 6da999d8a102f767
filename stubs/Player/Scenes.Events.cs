// The screens of achievements, daily reward and attendance, events and the picture book, as the code
// finds them (see Scenes.cs).
using UnityEngine;

public static partial class Scenes
{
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
			a._slotPrefab.SetActive(false);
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
	}
}
