// The PvP part of the player's scenes: the PvP team and arena screens of the UI scene, the arena's
// second connection, and the arena scene PVP_8 with its positions.
using UnityEngine;

public static partial class Scenes
{
	static partial void PvpScreens()
	{
		// beside the game connection, whose socket is read before the loading screen's frame: a
		// reply to what a scene's start sends arrives after the loading is over
		Add<ArenaSocket>("ClientSocket/ArenaSocket");
		Add<TeamManageUI>("NGUILayer/TeamManageUI");
		Add<PvpTeamUI>("NGUILayer/PvpTeamUI");
		Add<PvpTeamInfoUI>("NGUILayer/PvpTeamUI/PvpTeamInfoUI");
		Add<PvpTeamRankUI>("NGUILayer/PvpTeamRankUI");
		Add<PvpTeamReadyUI>("NGUILayer/PvpTeamReadyUI", r =>
		{
			Items(r, "myHero_slot", 3);
			Items(r, "enemyHero_slot", 3);
			// each slot's grade stars
			for (int i = 0; i < 3; i++)
			{
				r.myHero_slot[i].sprite_grade = Stars("NGUILayer/PvpTeamReadyUI/myHero_star" + i);
				r.enemyHero_slot[i].sprite_grade = Stars("NGUILayer/PvpTeamReadyUI/enemyHero_star" + i);
			}
			// a place per entry of the team's party (six)
			Slots(r, "myHero_position", 6);
			Slots(r, "enemyHero_position", 3);
		});
		// the team setup (under the PvP screen, as the hero screens built it): its hero card template,
		// the list's drop area and the six places of the team, each its own card type
		Add<PvpTeamManageUI>("NGUILayer/PvpTeamUI/PvpTeamManageUI", m =>
		{
			Card(Prefab(m._prefabHeroCard));
			m.event_dragnDrop._dragDropType = ManageHeroCard.HeroCardType.kFormationList;
			Slots(m, "event_slot", 6);
			for (int i = 0; i < 6; i++)
			{
				m.event_slot[i]._dragDropType = ManageHeroCard.HeroCardType.kTeamBattleMember1 + i;
				Card(Prefab(m.event_slot[i]._heroCardPrefab));
			}
		});
		Add<PvpTeamBattleUI>("NGUILayer/PvpTeamBattleUI", b =>
		{
			Slots(b, "_playerTeamSlot", 3);
			Slots(b, "_enemmyTeamSlot", 3);
		});
		Add<PvpTeamResultUI>("NGUILayer/PvpTeamResultUI", r =>
		{
			// each result animation carries its jingle
			r._pvpTeamResultAni_Win.gameObject.AddComponent<UIPlaySound>();
			r._pvpTeamResultAni_Defeat.gameObject.AddComponent<UIPlaySound>();
			r._pvpTeamResultAni_Draw.gameObject.AddComponent<UIPlaySound>();
		});
		Add<PvpTeamRewardList>("NGUILayer/PvpTeamRewardList", r => RewardList("NGUILayer/PvpTeamRewardList", r._itemPrefab,
			(r._tab_GroupRank, "Tab_GroupRank"), (r._tab_AllRank, "Tab_AllRank")));
		Add<PvpTeamRewardPopup>("PopupLayer/PvpTeamRewardPopup");
		Add<PvpArenaUI>("NGUILayer/PvpArenaUI");
		Add<PvpArenaInfoUI>("NGUILayer/PvpArenaUI/PvpArenaInfoUI");
		Add<PvpArenaRankUI>("NGUILayer/PvpArenaRankUI");
		Add<PvpArenaBattleUI>("NGUILayer/PvpArenaBattleUI", b =>
		{
			Slots(b, "_skillButton", 4);
			Slots(b, "_joystickSkillButton", 4);
			Slots(b, "_partyHeroSlot", 3);
			Slots(b, "_arenaBattleRankList", 8);
			// a slot points at a player's buff only while the battle runs
			b._arenaBattleRankListPlayer._buffScript = None(b._arenaBattleRankListPlayer._buffScript);
			foreach (PvpArenaPlayerSlot slot in b._arenaBattleRankList) slot._buffScript = None(slot._buffScript);
		});
		Add<PvpArenaResultUI>("NGUILayer/PvpArenaResultUI", r => Slots(r, "_resultRankSlots", PvpArenaResultUI.kRankMax));
		// last season's two reward slots of each list
		Add<PvpArenaMyReward>("NGUILayer/PvpArenaMyReward", r =>
		{
			foreach (string slots in new[] { "_preSeasonAllRewardText", "_preSeasonGroupRewardText", "_preSeasonAllRewardImage", "_preSeasonGroupRewardImage" })
				Slots(r, slots, 2);
		});
		// as the team reward list, and the ten grades' names and icons
		Add<PvpArenaRewardList>("NGUILayer/PvpArenaRewardList", r =>
		{
			RewardList("NGUILayer/PvpArenaRewardList", r._itemPrefab,
				(r._tab_GroupRank, "Tab_GroupRank"), (r._tab_AllRank, "Tab_AllRank"), (r._tab_RankGrade, "Tab_RankGrade"));
			Slots(r, "_label_grade_name", 10);
			Slots(r, "_gradeIconTransforms", 10);
		});
		Add<PvpArenaResponUI>("NGUILayer/PvpArenaResponUI");
		Add<PvpArenaMatchingInfoUI>("NGUILayer/PvpArenaMatchingInfoUI");
	}

	/// <summary>The five grade stars of a hero slot, under path.</summary>
	static UISprite[] Stars(string path)
	{
		var stars = new UISprite[5];
		for (int i = 0; i < stars.Length; i++) stars[i] = Add<UISprite>(path + "/" + i);
		return stars;
	}

	/// <summary>A reward list: its tabs, told apart by their names, its lists' drag areas and its row template.</summary>
	static void RewardList(string path, GameObject itemPrefab, params (GameObject tab, string name)[] tabs)
	{
		foreach (var t in tabs)
		{
			t.tab.name = t.name;
			t.tab.AddComponent<UIToggle>();
		}
		Add<BoxCollider>(path + "/_groupRankList/ViewportDummy");
		Add<BoxCollider>(path + "/_allRankList/ViewportDummy");
		Prefab(itemPrefab).AddComponent<PvpTeamRewardListItem>();
	}

	static partial void PvpScene(string name, ref bool built)
	{
		// the PvP team's arena (LoadingUI.PVP_TEAM_SCENE): a camera and each side's start
		if (name == LoadingUI.PVP_TEAM_SCENE)
		{
			MainCamera("Main Camera");
			Make("PvpTeamStartPos_1");
			Make("PvpTeamStartPos_2").transform.position = new Vector3(6, 0, 0);
			built = true;
		}
		// the arena of eight (PvpArenaManager): a camera, the battle camera prefab, each player's
		// start zone and the buff spot
		if (name == "PVP_8")
		{
			MainCamera("Main Camera");
			CameraPrefab("resources/camera/BattleMainCamera");
			Add<PvpArenaPositionInfo>("PvpArenaPositionInfo", p =>
			{
				Slots(p, "StartPosition", 8);
				for (int i = 0; i < 8; i++) p.StartPosition[i].transform.position = new Vector3(8 * Mathf.Cos(i * Mathf.PI / 4), 0, 8 * Mathf.Sin(i * Mathf.PI / 4));
			});
			built = true;
		}
	}
}
