// The tower and raid part of the player's scenes: what the challenge tower's and the world boss
// raid's screens need of the UI scene (their slots and list templates, the lobby's UI camera, the
// raid manager), the tower's floor scene and the boss's arena with its named anchors.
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

		// the UI camera of the lobby, with the anchor that the raid's finish banner is put under
		// (the lobby screen looks for it by name when it wakes, which was before this was built)
		Camera uiCamera = Add<Camera>("NGUILayer/UI Camera1");
		Make("NGUILayer/UI Camera1/Anchor");
		MainLobbyUI.Instance._uiCameara1 = uiCamera;
		Add<BossRaidManager>("NGUILayer/BossRaidManager");
		Add<BossRaidInfoUI>("NGUILayer/BossRaidInfoUI", b =>
		{
			b.gameObject.AddComponent<UIStretch>();
			Slots(b, "_txt_TypeButton", 1);
			Slots(b, "_static_Labels", 14);
			Items(b, "_join_reward_cards", 3);
		});
		Add<BossRaidReadyUI>("NGUILayer/BossRaidReadyUI", r =>
		{
			r._draggableCamera.gameObject.AddComponent<UIViewport>();
			Slots(r, "TeamSlot", 3);
			Slots(r, "SubTeamSlot", 3);
			Slots(r, "_static_labels", 10);
			Slots(r, "_apSkill_slots", 5);
			Prefab(r._heroCardPrefabs).AddComponent<ManageHeroCard>();
			Prefab(r._score_reward_slot).AddComponent<BossRaidScoreRewardSlot>();
		});
		Add<BossRaidRankUI>("NGUILayer/BossRaidRankUI", r =>
		{
			r._draggableCamera.gameObject.AddComponent<UIViewport>();
			r._rankTable.columns = 1;
			Slots(r, "static_labels", 1);
			Prefab(r._rankSlotUI).AddComponent<RankSlotUI>();
			r._rankSlotUI.AddComponent<BoxCollider>();
		});
		Add<BossRaidStore>("NGUILayer/BossRaidStore", s =>
		{
			s._draggableCamera.gameObject.AddComponent<UIViewport>();
			Slots(s, "static_labels", 2);
			Prefab(s.obj_slot_item).AddComponent<ShopUIAosSlot>();
		});
		Add<BossRaidbattleUI>("NGUILayer/BossRaidbattleUI", b =>
		{
			Slots(b, "raidTeamSlot", 3);
			// each team slot's enchant label sits on its own badge, which the slot hides for +0
			foreach (PvpTeamHeroSlot t in b.raidTeamSlot)
				t._label_Enchant.transform.SetParent(Make("NGUILayer/BossRaidbattleUI/" + t.name + "/Enchant").transform, false);
			Slots(b, "_apSkillSlot", 5);
			b._apSkillIconSlot.AddComponent<UITable>();
			Prefab(b._finishBattleObj);
		});
		Add<BossRaidRewardUI>("NGUILayer/BossRaidRewardUI", r => r._draggableCamera.gameObject.AddComponent<UIViewport>());
	}

	static partial void TowerScene(string name, ref bool built)
	{
		// the world boss's arena (DungeonModeTable SceneName): the main camera with its intro clip,
		// the camera's anchor, the party's and reserve's places, the boss's and the minions'
		if (name.StartsWith("raid_"))
		{
			MainCamera("Main Camera");
			Make("MainCamPos");
			for (int i = 1; i <= 3; i++) Make("PartyPos" + i).transform.position = new Vector3(-3, 0, 2 * i - 4);
			for (int i = 1; i <= 10; i++) Make("SubPartyPos" + i).transform.position = new Vector3(-6, 0, i - 5);
			Make("BossPos").transform.position = new Vector3(4, 0, 0);
			for (int i = 1; i <= 2; i++) Make("EnemyPos" + i).transform.position = new Vector3(2, 0, 4 * i - 6);
			built = true;
		}
	}
}
