// The town's screens (castle lobby, buildings, guardians, constellation, town battle, missions) and
// the guild's, and the town scenes (castle_lobby), as the code finds them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static partial void TownScreens()
	{
		// the town building icons are prefabs of LinkObjects, each carrying its TownObjectIcon
		Add<LinkObjects>("NGUILayer/LinkObjects", l =>
		{
			l.TownObjectIcon_Wood = TownIcon(l, "TownObjectIcon_Wood");
			l.TownObjectIcon_Leather = TownIcon(l, "TownObjectIcon_Leather");
			l.TownObjectIcon_Mineral = TownIcon(l, "TownObjectIcon_Mineral");
			l.TownObjectIcon_Mana = TownIcon(l, "TownObjectIcon_Mana");
			l.TownObjectIcon_Iron = TownIcon(l, "TownObjectIcon_Iron");
			l.TownObjectIcon_Coin = TownIcon(l, "TownObjectIcon_Coin");
			l.TownObjectIcon_Gate_0 = TownIcon(l, "TownObjectIcon_Gate_0");
			l.TownObjectIcon_Gate_1 = TownIcon(l, "TownObjectIcon_Gate_1");
			l.TownObjectIcon_Gate_2 = TownIcon(l, "TownObjectIcon_Gate_2");
			l.TownObjectIcon_Gate_3 = TownIcon(l, "TownObjectIcon_Gate_3");
		});
		Add<CastleLobbyUI>("NGUILayer/CastleLobbyUI", c =>
		{
			Slots(c, "_costInfoIcon", 5);
			Slots(c, "_label_CostInfo", 5);
		});
		Add<TownInfoUI>("NGUILayer/TownInfoUI", t =>
		{
			Slots(t, "_materielsCount", 5);
			Slots(t, "_slots", 9);
			foreach (TownInfoObjectSlotUI slot in t._slots)
			{
				slot._label_Can_Upgrade.AddComponent<UILabel>();
				slot._label_CanNot_Upgrade.AddComponent<UILabel>();
			}
		});
		Add<TownObjectInfoUI>("NGUILayer/TownObjectInfoUI", t =>
		{
			Slots(t, "_costInfoIcon", 5);
			Slots(t, "_label_CostInfo", 5);
			Slots(t, "_label_CostMaxInfo", 5);
			Holders(t, "_resourceTownHeroSlot", 3, 5);
			Holders(t, "_castleTownHeroSlot", 3, 5);
			t._upgradeButton.gameObject.AddComponent<UISprite>();
			t._upgradeButton.gameObject.AddComponent<BoxCollider>();
		});
		Add<TownGateInfoUI>("NGUILayer/TownGateInfoUI");
		Add<TownCastleInfoUI>("NGUILayer/TownCastleInfoUI");
		Add<TownObjectUpgradeUI>("PopupLayer/TownObjectUpgradeUI", t => Holders(t, "_townUpgradeMaterial", 3, 0));
		Add<TownObjectPlacementUI>("NGUILayer/TownObjectPlacementUI", t =>
		{
			// one toggle, name and stock per material building, one arrow per place; the first toggle starts on
			foreach (string material in new[] { "_toggle", "_txtMaterials", "_txtMaterialsOn", "_materiels", "_arrows" })
				Slots(t, material, 5);
			t._toggle[0].value = true;
			foreach (UIToggle toggle in t._toggle)
			{
				toggle.group = 45;
				toggle.onChange.Add(new EventDelegate(t, "OnToggleClick"));
			}
		});
		Add<ItemCreateUI>("NGUILayer/ItemCreateUI");
		Add<CastleDefenceTeamManageUI>("NGUILayer/CastleDefenceTeamManageUI", c =>
		{
			Slots(c, "txt_townName", 5);
			Slots(c, "event_slot_castleTeam", 3);
			Holders(c, "event_slot_materialTeam", 5, 2);
			foreach (FormationManageEvent e in c.event_slot_castleTeam.Concat(c.event_slot_materialTeam.SelectMany(m => m.event_slot))) Card(e._heroCardPrefab);
			c._prefabHeroCard.AddComponent<ManageHeroCard>();
		});
		Add<GuardianUI>("NGUILayer/GuardianUI", g =>
		{
			Slots(g, "_guardianTab", 5);
			Slots(g, "_guardianSlotObj", 3);
			Slots(g, "_skillInfo", 2);
		});
		Add<GuardianUpgradePopup>("PopupLayer/GuardianUpgradePopup");
		Add<GuardianUpgradeUI>("PopupLayer/GuardianUpgradeUI");
		Add<GuardianInfoUI>("NGUILayer/GuardianInfoUI");
		Add<ConstellationUI>("NGUILayer/ConstellationUI", c =>
		{
			foreach (string stars in new[] { "_starTrans", "_starIcon", "_selectIcon", "_successEffect", "_failEffect" })
				Slots(c, stars, 10);
		});
		Add<ConstellationPopup>("PopupLayer/ConstellationPopup", c =>
		{
			// a title and a value per stat of the popup's list
			Slots(c, "Txt_StatTitle", 12);
			Slots(c, "_label_Stat", 12);
		});
		// the loading screen shows the plunder team while a raid scene loads
		LoadingUI loading = Make("PopupLayer/LoadingUI").GetComponent<LoadingUI>();
		Slots(loading, "plunder_main_team", 3);
		Slots(loading, "plunder_support_team", 3);
		Add<CastleMissionUI>("NGUILayer/CastleMissionUI", c =>
		{
			Slots(c, "sp_destroy_stars", 3);
			Slots(c, "target_heros", 3);
			foreach (string reward in new[] { "label_gage_point", "label_takeItem", "sprite_clear", "sprite_next_reward_item" })
				Slots(c, reward, 3);
			Holders(c, "reward_items", 3, 0);
		});
		Add<CastleMissionEnemyInfoUI>("NGUILayer/CastleMissionEnemyInfoUI", c =>
		{
			Slots(c, "label_gate_lavel", 3);
			Slots(c, "sprite_gate_icon", 3);
			Slots(c, "guardian_list", 6);
			Holders(c, "townObjectData", 6, 3);
		});
		Add<MissionGradeSelectUI>("PopupLayer/MissionGradeSelectUI", g => Holders(g, "missionGrades", 10, 0));
		Add<CastleBattleTeamUI>("NGUILayer/CastleBattleTeamUI", c =>
		{
			Slots(c, "_mainTeamHeros", 3);
			Slots(c, "_supportTeamHeros", 3);
		});
		Add<CastleTeamManageUI>("NGUILayer/CastleTeamManageUI", c =>
		{
			Slots(c, "event_slot_mainTeam", 3);
			Slots(c, "event_slot_subTeam", 3);
			foreach (FormationManageEvent e in c.event_slot_mainTeam.Concat(c.event_slot_subTeam)) Card(e._heroCardPrefab);
			c._prefabHeroCard.AddComponent<ManageHeroCard>();
		});
		Add<CastleMissionRewardUI>("PopupLayer/CastleMissionRewardUI");
		Add<CastleOpenPupupUI>("PopupLayer/CastleOpenPupupUI");
		Add<GoblinCastleListUI>("NGUILayer/GoblinCastleListUI", g => g.slot_prefab.AddComponent<GoblinCastleListSlot>());
		Add<GoblinCastleEnemyInfoUI>("NGUILayer/GoblinCastleEnemyInfoUI", c =>
		{
			Slots(c, "label_gate_lavel", 3);
			Slots(c, "sprite_gate_icon", 3);
			Slots(c, "guardian_list", 6);
			Holders(c, "goblinCastleObjectData", 6, 3);
			c._heroCardPrefabs.AddComponent<ManageHeroCard>();
		});
		Add<GoblinCastleOccurrence>("PopupLayer/GoblinCastleOccurrence");
		Add<GoblinCastleResultUI>("PopupLayer/GoblinCastleResultUI", g =>
		{
			Holders(g, "normalReward", 5, 0);
			g.specialReward = new GoblinCastleResultUI.GoblinCastleRewardItem
			{
				obj_reward = Make("PopupLayer/GoblinCastleResultUI/specialReward"),
				sprite_rewardIcon = Add<UISprite>("PopupLayer/GoblinCastleResultUI/specialReward/icon"),
				label_rewardCount = Add<UILabel>("PopupLayer/GoblinCastleResultUI/specialReward/count"),
			};
		});
		Add<TownBattleManager>("NGUILayer/TownBattleManager");
		// the battle holder's panels wake before it hides itself: the town battle lobby shows them too
		Add<CastleBattleInfoUI>("NGUILayer/CastleBattleUI/CastleBattleInfoUI");
		Add<CastleBattleEnemyInfoUI>("NGUILayer/CastleBattleEnemyInfoUI", c =>
		{
			Slots(c, "label_gate_lavel", 3);
			Slots(c, "sprite_gate_icon", 3);
			Slots(c, "guardian_list", 6);
			Slots(c, "labels_event_per", 6);
			Slots(c, "sprites_event_icon", 6);
			Holders(c, "townObjectData", 6, 3);
		});
		Add<TownBattleDefenceListUI>("NGUILayer/CastleBattleUI/TownBattleDefenceListUI", t =>
		{
			Slots(t, "_historyTab", 3);
			Viewports(t, "_draggableCamera");
			TownBattleDefenceSlotUI slot = t._slotRes.AddComponent<TownBattleDefenceSlotUI>();
			Slots(slot, "_stars", 5);
			Slots(slot, "_materielCount", 6);
		});
		Add<CastleBattleUI>("NGUILayer/CastleBattleUI");
		// the town battle lobby holds its info panel and the rank list that replaces it
		Add<TownBattleLobbyUI>("NGUILayer/TownBattleLobbyUI", t => Slots(t, "_label_Save_Materiel", 6));
		Add<TownBattleInfoUI>("NGUILayer/TownBattleLobbyUI/TownBattleInfoUI");
		Add<TownBattleDailyListUI>("NGUILayer/TownBattleDailyListUI", t =>
		{
			Slots(t, "_enemmySlot", 5);
			Slots(t, "_staticLabel_toolTip", 3);
		});
		Add<TownBattleRankUI>("NGUILayer/TownBattleLobbyUI/TownBattleRankUI");
		Add<TownBattleEnemmyInfoUI>("NGUILayer/TownBattleEnemmyInfoUI");
		Add<TownBattleResultUI>("PopupLayer/TownBattleResultUI", t =>
		{
			foreach (string material in new[] { "_label_TownBattle_Success_GetMaterial", "labels_player_material_info", "sprites_material_icon", "labels_event_reward",
				"_label_TownBattle_Fail_GetMaterial", "_fail_AddMateriels", "_fail_AddMaterielsCount", "_stars", "sp_mission_stars" })
				Slots(t, material, 6);
		});
		Add<TownBattleUI>("NGUILayer/TownBattleUI", t =>
		{
			foreach (string material in new[] { "_label_Material", "_materialGetEffect" })
				Slots(t, material, 6);
			foreach (string stars in new[] { "_stars", "_finishStars" })
				Slots(t, stars, 5);
			foreach (string skills in new[] { "_skillButton", "_skillJoyButton" })
				Slots(t, skills, 4);
			Slots(t, "_townBattleHeroSlotUI", 3);
			Slots(t, "_partyHeroSlot", 3);
		});
	}

	static partial void GuildScreens()
	{
		// the guild screen's parts stand under it and wake when it is first shown
		Add<GuildMainUI>("NGUILayer/GuildMainUI", m =>
		{
			m.gameObject.AddComponent<UIStretch>();
			Slots(m, "_tab", 7);
			Slots(m, "_tabOn", 7);
			Slots(m, "_tab_Text", 7);
			m._guildList = Add<GuildList>("NGUILayer/GuildMainUI/_guildList", g =>
			{
				Viewports(g, "_dragCamera");
				TownTabs(g, "Txt_TabTitle", "_tabOn", "_tabArrow");
				g._guildListSlot.AddComponent<GuildListSlot>();
				g._guildListSlot.AddComponent<UIDragCamera>();
			});
			m._guildLobby = Add<GuildLobby>("NGUILayer/GuildMainUI/_guildLobby", g =>
			{
				Viewports(g, "_draggableCamera", "_skillDraggableCamera");
				TownTabs(g, "_tabOn", "_Txt_Tabs", "_tabs_Arrow");
				g._skillListView.AddComponent<UITable>();
				g._slotObj.AddComponent<GuildMemberSlot>();
				g._skillIconObj.AddComponent<GuildSkillIcon>();
			});
			m._guildInviteList = Add<GuildInviteList>("NGUILayer/GuildMainUI/_guildInviteList", g => { Viewports(g, "_dragCamera"); TownTabs(g, "Txt_TabTitle", "_tabOn", "_tabArrow"); });
			m._guildRankList = Add<GuildRankList>("NGUILayer/GuildMainUI/_guildRankList", g => Viewports(g, "_draggableCamera"));
			m._guildManage = Add<GuildManage>("NGUILayer/GuildMainUI/_guildManage", g => { Viewports(g, "_draggableCamera"); TownTabs(g, "_tabOn", "_Txt_Tabs", "_tabs_Arrow"); });
			m._guildShop = Add<GuildShop>("NGUILayer/GuildMainUI/_guildShop", g => g._listSlotObj.AddComponent<GuildShopSlot>());
			m._guildSkill = Add<GuildSkill>("NGUILayer/GuildMainUI/_guildSkill", g =>
			{
				Viewports(g, "_draggableCamera", "_skillDraggableCamera");
				g._listView.AddComponent<UITable>();
				g._skillListView.AddComponent<UITable>();
				g._skillSlotObj.AddComponent<GuildSkillSlot>();
				g._skillIconObj.AddComponent<GuildSkillIcon>();
			});
		});
		Add<Guild_MakeUI>("PopupLayer/Guild_MakeUI", g =>
		{
			g.gameObject.AddComponent<UIStretch>();
			Viewports(g, "_draggableCamera");
			g.guildMarkSlot.AddComponent<GuildMarkSlot>();
		});
		Add<GuildManagePopup>("PopupLayer/GuildManagePopup");
		Add<GuildAttendPopup>("PopupLayer/GuildAttendPopup", g => Viewports(g, "_draggableCamera"));
		Add<GuildRankPopup>("PopupLayer/GuildRankPopup", g => TownTabs(g, "toggle_tapRank"));
		Add<GuildShopPopup>("PopupLayer/GuildShopPopup", g => Slots(g, "skillInfoSlot", 2));
		Add<GuildSkillUpPopup>("PopupLayer/GuildSkillUpPopup");
		Add<GuildNoticePopup>("PopupLayer/GuildNoticePopup");
		// the guild's support and making screens, opened through GuildUI: the guild lobby's two buttons call its entries
		GuildUI guildUI = Add<GuildUI>("NGUILayer/GuildUI");
		Add<UIButton>("NGUILayer/GuildMainUI/_guildLobby/GuildSupportButton").onClick.Add(new EventDelegate(guildUI, "OnClickHeroHelp"));
		Add<UIButton>("NGUILayer/GuildMainUI/_guildLobby/GuildMakeButton").onClick.Add(new EventDelegate(guildUI, "OnClickGuildMake"));
		Add<GuildSupportUI>("NGUILayer/GuildSupportUI", g =>
		{
			g._slotPrefab.AddComponent<GuildSupportSlotUI>();
			g._slotPrefab2.AddComponent<HeroUISlotHero>();
			TownTabs(g, "_tglSorts", "_sprSortDirections");
		});
		Add<GuildSupportBuildingUI>("PopupLayer/GuildSupportBuildingUI");
		Add<GuildSupportHeroInfoUI>("PopupLayer/GuildSupportHeroInfoUI");
		Add<GuildSupportHeroConfirmUI>("PopupLayer/GuildSupportHeroConfirmUI");
		Add<GuildMakeUI>("NGUILayer/GuildMakeUI", g => g._guildMakeTypes = new GuildMakeBase[]
		{
			Add<GuildMakeStateUI>("NGUILayer/GuildMakeUI/GuildMakeStateUI"),
			Add<GuildMakeDispatchUI>("NGUILayer/GuildMakeUI/GuildMakeDispatchUI"),
			Add<GuildMakeDispatchListUI>("NGUILayer/GuildMakeUI/GuildMakeDispatchListUI"),
			Add<GuildMakeTransferListUI>("NGUILayer/GuildMakeUI/GuildMakeTransferListUI"),
		});
		Add<GuildMakeRewardUI>("PopupLayer/GuildMakeRewardUI");
	}

	/// <summary>The two sort tabs of a guild list.</summary>
	static void TownTabs(Component c, params string[] fields)
	{
		foreach (string field in fields)
			Slots(c, field, 2);
	}

	/// <summary>The scroll views' cameras carry the viewport that the code points at the UI camera.</summary>
	static void Viewports(Component c, params string[] fields)
	{
		foreach (string field in fields)
			((Component)c.GetType().GetField(field).GetValue(c)).gameObject.AddComponent<UIViewport>();
	}

	/// <summary>Slots of an array of plain holder classes that the scene filled: each gets blank
	/// placeholders for its widgets, and stars slots for its object arrays.</summary>
	static void Holders(Component c, string field, int count, int stars)
	{
		FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		Type e = f.FieldType.GetElementType();
		Array slots = Array.CreateInstance(e, count);
		for (int i = 0; i < count; i++)
		{
			object slot = Activator.CreateInstance(e);
			// Type.GetFields with no flags returns only the public instance fields. A holder
			// class's non-public fields therefore stay at their defaults, which is null for
			// references.
			foreach (FieldInfo w in e.GetFields())
			{
				// Each widget is a bare GameObject named from the field, the slot index and the
				// widget's name. For example, slot 0 of _resourceTownHeroSlot with a widget named
				// W becomes _resourceTownHeroSlot0W. A Component widget gets a freshly added
				// component with no sprite, text or other content set.
				var g = new GameObject(field + i + w.Name);
				g.transform.SetParent(c.transform, false);
				// Only GameObject, Component and array fields are filled. A field of any other
				// type, such as an int or a string, keeps its default value even though a
				// GameObject was still made for it.
				if (w.FieldType == typeof(GameObject)) w.SetValue(slot, g);
				else if (typeof(Component).IsAssignableFrom(w.FieldType)) w.SetValue(slot, g.AddComponent(w.FieldType));
				else if (w.FieldType.IsArray)
				{
					Type we = w.FieldType.GetElementType();
					// With stars 0, as for _townUpgradeMaterial, reward_items, missionGrades and
					// normalReward, each array field gets an empty array. With stars 5, each of
					// the three _resourceTownHeroSlot holders gets five child objects per array
					// field.
					Array objs = Array.CreateInstance(we, stars);
					for (int j = 0; j < stars; j++)
					{
						var o = new GameObject(w.Name + j);
						o.transform.SetParent(g.transform, false);
						// For a GameObject element type the bare child is stored itself. For any
						// other element type, the component added to it is stored.
						objs.SetValue(we == typeof(GameObject) ? (object)o : o.AddComponent(we), j);
					}
					w.SetValue(slot, objs);
				}
			}
			slots.SetValue(slot, i);
		}
		f.SetValue(c, slots);
	}

	static GameObject TownIcon(LinkObjects l, string name)
	{
		GameObject g = Make("NGUILayer/LinkObjects/" + name);
		TownObjectIcon icon = g.AddComponent<TownObjectIcon>();
		// the gauge stands on its background, which the icon hides and shows with it
		icon._filledSprite_Guage.transform.SetParent(icon._filledSprite_GuageBG.transform, false);
		return g;
	}

	static partial void TownScene(string name, ref bool built)
	{
		if (name == "castle_scene01")
		{
			// the raided town: its camera (replaced by the battle camera), the places of its
			// buildings and the battle's managers
			Camera camera = MainCamera("Main Camera");
			// the battle camera's start shake, which plays before the raid hands the fight to the party
			var shake = new AnimationClip { name = "Shake_TownBattle_Start", length = 1 };
			// The shake clip is empty: it has no curves, so playing it for its one-second length
			// moves nothing. Its only use is that a lookup by the name Shake_TownBattle_Start
			// finds a clip.
			CameraPrefab("resources/camera/BattleMainCamera").GetComponent<Animation>().AddClip(shake, shake.name);
			Add<TownPositionInfo>("TownPositionInfo", t =>
			{
				t._mainCamera = camera;
				Slots(t, "TownObjectPositionObj", 11);
				Slots(t, "PetPositionObj", 11);
				Slots(t, "ResponsePositionObj", 4);
			});
			built = true;
			return;
		}
		if (name != "castle_lobby") return;
		Make("01_town");
		// the town's camera plays its fly-in (blank here) before the town asks for its info
		Camera main = Add<Camera>("01_town/Main Camera");
		main.tag = "MainCamera";
		// The Animation gets no clip, so a Play on it without a clip name finds no default clip
		// and plays nothing.
		main.gameObject.AddComponent<Animation>();
		Add<Camera>("UI Camera1");
		Add<TownPositionInfo>("TownPositionInfo", t =>
		{
			t._mainCamera = main;
			Slots(t, "TownObjectPositionObj", 11);
			Slots(t, "PetPositionObj", 11);
		});
		built = true;
	}
}
