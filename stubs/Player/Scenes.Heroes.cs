// The hero screens of the UIScene (hero roster, teams and growth): the management screens that
// ManagementUI registers through its _manageUIs array, and the popups of ManagementPopupUI.
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	static partial void HeroScreens()
	{
		HeroManageUI hub = Add<HeroManageUI>("NGUILayer/ManagementUI/HeroManageUI", h => Card(h._prefabHeroCard), false);
		FormationManageUI formation = Add<FormationManageUI>("NGUILayer/ManagementUI/FormationManageUI", f =>
		{
			Card(f._prefabHeroCard);
			HeroToggles(f, "_tglFormationBtns", 4, "OnClickFormationToggle");
			Slots(f, "_objFormations", 4);
			HeroToggles(f, "_tglAdvTeams", 3, "OnClickAdvToggle");
			Slots(f, "_objAdvTeams", 3);
			Slots(f, "_eveAdvTeams", 3);
			foreach (FormationManageEvent e in f._eveAdvTeams) Card(e._heroCardPrefab);
			Card(f._eveAdvFormation._heroCardPrefab);
			Slots(f, "_objPointTypes", 4);
			HeroToggles(f, "_tglSortBtns", 6, "OnClickHeroToggle");
		}, false);
		HeroEnchantUI enchant = Add<HeroEnchantUI>("NGUILayer/ManagementUI/HeroEnchantUI", e =>
		{
			Card(e._heroCardPrefab);
			Slots(e, "_materialPositions", 5);
			Clip(e._aniEnchant);
			HeroList(e._heroListUI);
		}, false);
		HeroEvolutionUI evolution = Add<HeroEvolutionUI>("NGUILayer/ManagementUI/HeroEvolutionUI", e =>
		{
			Card(e._heroCardPrefab);
			Slots(e, "_materialPositions", 5);
			Clip(e._aniEvolution);
			HeroList(e._heroListUI);
		}, false);
		HeroMixUI mix = Add<HeroMixUI>("NGUILayer/ManagementUI/HeroMixUI", m =>
		{
			Card(m._heroCardPrefab);
			Clip(m._aniMix);
			HeroList(m._heroListUI);
		}, false);
		HeroTranscendenceUI trans = Add<HeroTranscendenceUI>("NGUILayer/ManagementUI/HeroTranscendenceUI", t =>
		{
			t.material_card.gameObject.AddComponent<BoxCollider>();
			Slots(t, "static_labels", 7);
			HeroList(t._heroListUI);
		}, false);
		ManageScreens(hub, formation, enchant, evolution, mix, trans);
		HeroSkillEnchantUI skills = hub._heroSkillEnchantUI;
		Slots(skills, "_objType", 3);
		Slots(skills, "_label_TabType", 3);
		Slots(skills, "_sprSkillIcon", 4);
		Slots(skills, "_sprLockIcon", 4);
		Slots(skills, "_sprSelectIcon", 4);
		Slots(skills, "_toolTipLevel", 5);
		Slots(skills, "_spr_SkillLevel", 5);
		Slots(skills, "_spr_UpSkillLevel", 5);
		Slots(skills, "_spr_MaxLevel", 5);
		Slots(skills, "_obj_upSkillEffect", 6);
		Slots(skills, "_materialIcon", 3);
		Slots(skills, "_lblMyMaterial", 3);
		Slots(skills, "_lblNeedMaterial", 3);
		skills.gameObject.SetActive(false);

		// the older hero screen: its states found by type name on the first folder, the hero info with its lock
		Add<HeroUIManager>("NGUILayer/HeroUIManager", m =>
		{
			HeroUIStateInfo info = Add<HeroUIStateInfo>("NGUILayer/HeroUIManager/States", st =>
			{
				Object.DestroyImmediate(st._manager.gameObject);
				Object.DestroyImmediate(st._ui.gameObject);
				st._manager = m;
				st._ui = Add<HeroUIInfo>("NGUILayer/HeroUIManager/Info", i =>
				{
					Object.DestroyImmediate(i._state.gameObject);
					i._state = st;
					Slots(i, "_teamButtons", 3);
					Slots(i, "_teamButtonTexts", 3);
					Slots(i, "_skillSlots", 6);
					Slots(i, "_skillPositions", 6);
					foreach (string equip in new[] { "_equipItems", "_labelEquipStep", "_labelItemGrades", "_tableEquipGrades", "_buttonEquips", "_spriteEnchantGrades" })
						Slots(i, equip, 3);
					Slots(i, "_placeButtons", 2);
					Slots(i, "_markPossibles", 4);
					i._skillDatas = null;	// not a serialized type: Unity leaves it unset
				}, false);
				st.gameObject.AddComponent<HeroUIStateEvolution>()._ui.SetActive(false);
			});
			m._initFolders = new[] { info.gameObject };
			HeroTeamUI team = Add<HeroTeamUI>("NGUILayer/HeroUIManager/Team", t =>
			{
				Tabs(t, "_tabTeams", "OnClickTeam1", "OnClickTeam2", "OnClickTeam3");
				Tabs(t, "_tabSorts", "OnClickSortRank", "OnClickSortLevel");
				Tabs(t, "_tabPlacements", "OnClickAttribute", "OnClickMine", "OnClickLeather", "OnClickElixir", "OnClickSmith", "OnClickCastle");
				Slots(t, "_heroSlotTitlePositions", 3);
				Slots(t, "_placeHeroSlotTitlePositions", 2);
				Slots(t, "_arrowSprites", 3);
				Slots(t, "_arrowPlaceSprites", 2);
				Slots(t, "_teamAndPlaceObjs", 2);
			});
			HeroListUI_OLD list = Add<HeroListUI_OLD>("NGUILayer/HeroUIManager/List(OFF)", l =>
			{
				l._slotPrefab.AddComponent<HeroCard>();
				Slots(l, "_teamArrows", 2);
				Tabs(l, "_tabSorts", "OnClickSortRank", "OnClickSortLevel", "OnClickSortAll");
			});
			m._initStates = new[] { team.gameObject, list.gameObject };
		}, false);
		Add<HeroUIModelManager>("NGUILayer/HeroUIModelManager", h => { Slots(h, "_herosPos", 2); Slots(h, "_circleAreas", 2); });
		Add<HeroBG>("NGUILayer/HeroBG", b => { Slots(b, "_characterSlot", 3); Slots(b, "_PlaceCharacterSlot", 2); }).gameObject.SetActive(false);

		// the team screens that the team replies and the formation cards ask about; each hides itself
		Add<TeamManageUI>("NGUILayer/TeamManageUI", t =>
		{
			Card(t._prefabHeroCard);
			HeroToggles(t, "_tglHeroTypeTabs", 6, "OnClickHeroToggle");
			Slots(t, "txt_heroTypeTabs", 2);
			Slots(t, "event_slot", 3);
			foreach (FormationManageEvent e in t.event_slot) Card(e._heroCardPrefab);
			t.event_dragnDrop._dragDropType = ManageHeroCard.HeroCardType.kFormationList;	// the list's drop area: a team card dropped there leaves the team
		});
		Add<PvpTeamUI>("NGUILayer/PvpTeamUI");
		Add<PvpTeamManageUI>("NGUILayer/PvpTeamUI/PvpTeamManageUI");
		Add<CastleTeamManageUI>("NGUILayer/CastleTeamManageUI");
		Add<CastleDefenceTeamManageUI>("NGUILayer/CastleDefenceTeamManageUI");

		Add<ManagementPopupUI>("PopupLayer/ManagementPopupUI", p =>
		{
			Card(p._heroSellPopupUI._prefabHeroCard);
			Card(p._heroSellPopupUI._slotPrefab);
			HeroToggles(p._heroSellPopupUI, "_tglHeroLists", 6, "OnClickToggleHeroList");
			HeroToggles(p._heroSellPopupUI, "_tglSellGrades", 3, "OnClickToggleSellGrade");
			Card(p._heroEnchantPopupUI._heroCardPrefab);
			Slots(p._heroEvolutionPopupUI._subPopupPrefab.AddComponent<HeroMixPopupSub>(), "_skillInfoSlots", 6);	// a hero's six skills
			p._heroMixPopupUI._subPopupPrefab.AddComponent<HeroMixPopupSub>();
			Slots(p._heroTranscendenceResultPopupUI, "static_labels", 4);
			p._heroTranscendenceResultPopupUI.skill_level_info = Enumerable.Range(0, 6).Select(i => new HeroTranscendenceResultPopupUI.SkillLevelInfo
			{
				sprite_icon = Add<UISprite>("PopupLayer/ManagementPopupUI/_heroTranscendenceResultPopupUI/Skill" + i + "/Icon"),
				label_name = Add<UILabel>("PopupLayer/ManagementPopupUI/_heroTranscendenceResultPopupUI/Skill" + i + "/Name"),
				label_skill_level = Add<UILabel>("PopupLayer/ManagementPopupUI/_heroTranscendenceResultPopupUI/Skill" + i + "/Level"),
			}).ToArray();
		});
	}

	/// <summary>Screens that ManagementUI registers (its Start gives each its AwakeUI), after those already listed.</summary>
	static void ManageScreens(params ManagementBase[] screens)
	{
		ManagementUI m = Make("NGUILayer/ManagementUI").GetComponent<ManagementUI>();
		m._manageUIs = m._manageUIs.Concat(screens).ToArray();
	}

	/// <summary>Toggles of an array that the scene filled, each calling the handler with itself when it changes.</summary>
	static void HeroToggles(MonoBehaviour c, string field, int count, string handler)
	{
		Slots(c, field, count);
		foreach (UIToggle t in (UIToggle[])c.GetType().GetField(field).GetValue(c))
		{
			var call = new EventDelegate(c, handler);
			call.parameters[0].value = t;
			t.onChange.Add(call);
		}
	}

	/// <summary>The material list of a growth screen: its card template and its six sort toggles.</summary>
	static void HeroList(HeroListUI list)
	{
		Card(list._prefabHeroCard);
		HeroToggles(list, "_tglSortBtns", 6, "OnClickHeroToggle");
	}

	/// <summary>A screen's result animation with its clip, which plays for a few seconds.</summary>
	static void Clip(Animation animation)
	{
		var clip = new AnimationClip { name = animation.name, length = 3 };
		animation.clip = clip;
		animation.AddClip(clip, clip.name);
	}

	/// <summary>Tab toggles of an array that the scene filled, each calling its own handler when it changes.</summary>
	static void Tabs(MonoBehaviour c, string field, params string[] handlers)
	{
		Slots(c, field, handlers.Length);
		UIToggle[] tabs = (UIToggle[])c.GetType().GetField(field).GetValue(c);
		for (int i = 0; i < tabs.Length; i++) tabs[i].onChange.Add(new EventDelegate(c, handlers[i]));
	}

	/// <summary>A hero card template: the object that the list clones, carrying its card component.</summary>
	static void Card(GameObject template)
	{
		if (template.GetComponent<ManageHeroCard>() == null) template.AddComponent<ManageHeroCard>();
		if (template.GetComponent<BoxCollider>() == null) template.AddComponent<BoxCollider>();
	}
}
