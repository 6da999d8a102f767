// The lobby's part of the player's scenes (Scenes.cs): the screens of the lobby, the account, the
// options and the tutorials, as their code finds them.
using System.Linq;
using System.Reflection;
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

		// persistent (DontDestroyOnLoad in Awake), there when LobbyBridge asks whether to play it; its rows
		// show request messages, and its end resets the battle managers (one copy each: a second destroys
		// itself and clears Instance)
		Add<ScenarioTutorialManager>("ScenarioTutorialManager");
		Add<RequestMessageUI>("PopupLayer/RequestMessageUI");
		Add<PlayerManager>("NGUILayer/PlayerManager");
		Add<CharacterManager>("NGUILayer/CharacterManager");
		Add<TownBattleManager>("NGUILayer/TownBattleManager");

		SelectHeroScreens();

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

	// the select-hero box of a mail: the mail screen's tab icons and labels (its tabs, stages and
	// slot template are the mail part's, Scenes.Shop.cs), and the card picker with the UIStretch its
	// Awake reads
	static void SelectHeroScreens()
	{
		MailUI mail = Make("NGUILayer/MailUI").GetComponent<MailUI>();
		Slots(mail, "_tabIconSprites", MailUI.MaxMailTabs);
		Slots(mail, "_tabLabels", MailUI.MaxMailTabs);

		// the claimed hero is shown by CommonUI, which points its three close buttons at its close handler
		CommonUI common = Make("NGUILayer/CommonUI").GetComponent<CommonUI>();
		Slots(common, "_closeButtons", 3);
		Slots(common, "_effectPrefabs", 2);
		foreach (UIButton b in common._closeButtons) b.onClick.Add(new EventDelegate(common, "OnClickCloseButton"));
		Add<SelectPluckUI>("PopupLayer/SelectPluckUI", s =>
		{
			s.gameObject.AddComponent<UIStretch>();
			Template<SelectPluckItem>(s.obj_list_slot).AddComponent<UIDragCamera>();
			// the hero's info panel, a plain serialized class: its widgets, and the four skill icons
			s.heroInfoLayout = new SelectPluckUI.HeroInfoLayout();
			foreach (FieldInfo f in typeof(SelectPluckUI.HeroInfoLayout).GetFields())
			{
				string at = "PopupLayer/SelectPluckUI/heroInfoLayout/" + f.Name;
				if (f.FieldType == typeof(GameObject)) f.SetValue(s.heroInfoLayout, Make(at));
				else if (f.FieldType == typeof(Transform)) f.SetValue(s.heroInfoLayout, Make(at).transform);
				else if (f.FieldType == typeof(UILabel)) f.SetValue(s.heroInfoLayout, Add<UILabel>(at));
				else if (f.FieldType == typeof(UISprite[])) f.SetValue(s.heroInfoLayout, Enumerable.Range(0, 4).Select(i => Add<UISprite>(at + i)).ToArray());
			}
		});
	}

	/// <summary>A list slot template carrying its slot component, kept inactive like a prefab; the code shows its copies.</summary>
	static GameObject Template<T>(GameObject slot) where T : Component
	{
		slot.AddComponent<T>();
		slot.SetActive(false);
		return slot;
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
