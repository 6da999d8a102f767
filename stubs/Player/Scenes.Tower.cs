// The tower and raid part of the player's scenes: what the challenge tower's and the world boss
// raid's screens need of the UI scene (their slots and list templates), and the tower's floor scene.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static partial void TowerScreens()
	{
		// one mode slot with its three difficulty toggles, a group that starts on Normal
		Add<ChallengeTowerSelectUI>("NGUILayer/ChallengeTowerSelectUI", c =>
		{
			Items(c, "mode_slot", 1);
			c.mode_slot[0].toggle_diffculty = Enumerable.Range(1, 3).Select(i => Add<UIToggle>("NGUILayer/ChallengeTowerSelectUI/Difficulty" + i, t => t.group = 20)).ToArray();
			c.mode_slot[0].toggle_diffculty[0].value = true;
		});
		// the floor slot that the tower copies six times
		Add<ChallengeTowerUI>("NGUILayer/ChallengeTowerUI", t =>
		{
			ChallengeSlot s = Prefab(t._slotObj).AddComponent<ChallengeSlot>();
			Items(s, "_rewardItems", 3);
			Slots(s, "_obj_teamSlotPos", 3);
			Slots(s, "_portionPositions", 2);
			Prefab(s._heroCardPrefabs).AddComponent<ManageHeroCard>();
			Prefab(s._portionPrefab).AddComponent<HeroPortionCard>();
		});
		Add<ChallengeResult>("NGUILayer/ChallengeResult", r => Items(r, "_rewardItems", 3));
	}

	static partial void TowerScene(string name, ref bool built)
	{
		// the tower's floors (ChallengeLevelTable SceneName): laid out as the adventure stages
		if (name.StartsWith("ct_"))
		{
			MainCamera("Main Camera");
			Make("StartPosition");
			CameraPrefab("resources/camera/BattleMainCamera");
			CameraPrefab("resources/camera/bosscam");
			built = true;
		}
	}
}
