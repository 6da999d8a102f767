// The town's screens (castle lobby, buildings, guardians, constellation, town battle, missions) and
// the guild's, and the town scenes (castle_lobby), as the code finds them.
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
		Add<TownInfoUI>("NGUILayer/TownInfoUI");
		Add<TownObjectInfoUI>("NGUILayer/TownObjectInfoUI");
		Add<TownGateInfoUI>("NGUILayer/TownGateInfoUI");
		Add<TownCastleInfoUI>("NGUILayer/TownCastleInfoUI");
		Add<TownObjectUpgradeUI>("PopupLayer/TownObjectUpgradeUI");
		Add<TownObjectPlacementUI>("NGUILayer/TownObjectPlacementUI");
		Add<ItemCreateUI>("NGUILayer/ItemCreateUI");
		Add<CastleDefenceTeamManageUI>("NGUILayer/CastleDefenceTeamManageUI");
		Add<GuardianUI>("NGUILayer/GuardianUI");
		Add<GuardianUpgradePopup>("PopupLayer/GuardianUpgradePopup");
		Add<GuardianUpgradeUI>("PopupLayer/GuardianUpgradeUI");
		Add<GuardianInfoUI>("NGUILayer/GuardianInfoUI");
		Add<ConstellationUI>("NGUILayer/ConstellationUI");
		Add<ConstellationPopup>("PopupLayer/ConstellationPopup");
		Add<CastleMissionUI>("NGUILayer/CastleMissionUI");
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
