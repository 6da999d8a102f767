// The lobby's part of the player's scenes (Scenes.cs): the screens of the lobby, the account, the
// options and the tutorials, as their code finds them.
using UnityEngine;

public static partial class Scenes
{
	static partial void LobbyScreens()
	{
		// the lobby's badges: two achievement sprites (the code updates them only when there are two)
		// and the friend sprites it indexes
		MainLobbyUI lobby = Make("NGUILayer/MainLobbyUI").GetComponent<MainLobbyUI>();
		Slots(lobby, "_spriteNewAchievements", 2);
		Slots(lobby, "_spriteNewFriends", 2);

		// persistent (DontDestroyOnLoad in Awake), there when LobbyBridge asks whether to play it
		Add<ScenarioTutorialManager>("ScenarioTutorialManager");

		// the options window hides itself in Awake; the country and language lists copy a slot template
		Add<GameOptionsUI>("NGUILayer/GameOptionsUI", o =>
		{
			Toggles(o, "_toggleMainOptions", 901, "OnClickGameOption", "OnClickInfoOption");
			Toggles(o, "_toggleOptionGraphic", 902, "OnClickedQualityLow", "OnClickedQualityMedium", "OnClickedQualityHigh");
			Toggles(o, "_toggleOptionFrame", 903, "OnClickedTargetFpsLow", "OnClickedTargetFpsMedium", "OnClickedTargetFpsHigh");
			Toggles(o, "_toggleOptionType", 0, "OnClickedBGMTurnOnOff", "OnClickedSoundTurnOnOff", "OnClickedScreenTurnOnOff",
				"OnClickedAlertEndBattleOnOff", "OnClickedPushAllamOnOff");
			Slots(o, "_windowMainOptions", 2);
			Slots(o, "_msgBoxObjType", 4);
			Slots(o, "labels_Graphic_Option", 3);
			Slots(o, "labels_Frame_Option", 3);
			Slots(o, "staticLabels_couponInput", 3);
			o.draggableCam_Country.gameObject.AddComponent<UIViewport>();
			o.pref_CountryObj = Make("NGUILayer/GameOptionsUI/pref_CountryObj");
			o.pref_CountryObj.AddComponent<UIDragCamera>();
			o.pref_CountryObj.AddComponent<GameOptionSlotRegion>();
		});
	}

	/// <summary>Toggle slots (of one group, unless 0), each calling its handler on a change, as the prefab set them.</summary>
	static void Toggles(MonoBehaviour c, string field, int group, params string[] handlers)
	{
		Slots(c, field, handlers.Length);
		UIToggle[] toggles = (UIToggle[])c.GetType().GetField(field).GetValue(c);
		for (int i = 0; i < handlers.Length; i++)
		{
			toggles[i].group = group;
			toggles[i].onChange.Add(new EventDelegate(c, handlers[i]));
		}
	}
}
