// The town's screens (castle lobby, buildings, guardians, constellation, town battle, missions) and
// the guild's, and the town scenes (castle_lobby), as the code finds them.
using System;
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
		Add<TownObjectPlacementUI>("NGUILayer/TownObjectPlacementUI");
		Add<ItemCreateUI>("NGUILayer/ItemCreateUI");
		Add<CastleDefenceTeamManageUI>("NGUILayer/CastleDefenceTeamManageUI", c =>
		{
			Slots(c, "txt_townName", 5);
			Slots(c, "event_slot_castleTeam", 3);
			Holders(c, "event_slot_materialTeam", 5, 2);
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
		Add<ConstellationPopup>("PopupLayer/ConstellationPopup");
		Add<CastleMissionUI>("NGUILayer/CastleMissionUI");
		Add<CastleMissionEnemyInfoUI>("NGUILayer/CastleMissionEnemyInfoUI");
		Add<MissionGradeSelectUI>("PopupLayer/MissionGradeSelectUI");
		Add<CastleBattleTeamUI>("NGUILayer/CastleBattleTeamUI");
		Add<CastleTeamManageUI>("NGUILayer/CastleTeamManageUI");
		Add<CastleMissionRewardUI>("PopupLayer/CastleMissionRewardUI");
		Add<CastleOpenPupupUI>("PopupLayer/CastleOpenPupupUI");
		Add<GoblinCastleListUI>("NGUILayer/GoblinCastleListUI");
		Add<GoblinCastleEnemyInfoUI>("NGUILayer/GoblinCastleEnemyInfoUI");
		Add<GoblinCastleOccurrence>("PopupLayer/GoblinCastleOccurrence");
		Add<GoblinCastleResultUI>("PopupLayer/GoblinCastleResultUI");
		Add<CastleBattleUI>("NGUILayer/CastleBattleUI");
		Add<CastleBattleInfoUI>("NGUILayer/CastleBattleUI/CastleBattleInfoUI");
		Add<CastleBattleEnemyInfoUI>("NGUILayer/CastleBattleEnemyInfoUI");
		Add<TownBattleDefenceListUI>("NGUILayer/CastleBattleUI/TownBattleDefenceListUI");
		Add<TownBattleLobbyUI>("NGUILayer/TownBattleLobbyUI");
		Add<TownBattleInfoUI>("NGUILayer/TownBattleInfoUI");
		Add<TownBattleDailyListUI>("NGUILayer/TownBattleDailyListUI");
		Add<TownBattleRankUI>("NGUILayer/TownBattleRankUI");
		Add<TownBattleEnemmyInfoUI>("NGUILayer/TownBattleEnemmyInfoUI");
		Add<TownBattleResultUI>("PopupLayer/TownBattleResultUI");
		Add<TownBattleUI>("NGUILayer/TownBattleUI");
		Add<TownBattleManager>("NGUILayer/TownBattleManager");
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
			foreach (FieldInfo w in e.GetFields())
			{
				var g = new GameObject(field + i + w.Name);
				g.transform.SetParent(c.transform, false);
				if (w.FieldType == typeof(GameObject)) w.SetValue(slot, g);
				else if (typeof(Component).IsAssignableFrom(w.FieldType)) w.SetValue(slot, g.AddComponent(w.FieldType));
				else if (w.FieldType.IsArray)
				{
					Type we = w.FieldType.GetElementType();
					Array objs = Array.CreateInstance(we, stars);
					for (int j = 0; j < stars; j++)
					{
						var o = new GameObject(w.Name + j);
						o.transform.SetParent(g.transform, false);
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
		g.AddComponent<TownObjectIcon>();
		return g;
	}

	static partial void TownScene(string name, ref bool built)
	{
		if (name != "castle_lobby") return;
		Make("01_town");
		// the town's camera plays its fly-in (blank here) before the town asks for its info
		Camera main = Add<Camera>("01_town/Main Camera");
		main.tag = "MainCamera";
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
