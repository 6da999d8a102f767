// The battle part of the player's scenes: the adventure, tower and raid screens of the UI scene, and
// the battle scenes with the named anchors that only the scene files gave.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static partial void BattleScreens()
	{
		// the lobby screen's areas, their last-played flags and difficulty toggles, as its scene filled them
		QuestLobbyUI lobby = Make("NGUILayer/QuestLobbyUI").GetComponent<QuestLobbyUI>();
		Items(lobby, "_area_info", 6);
		Slots(lobby, "_toggle_difficulty", 3);
		// the flag on the area last played, shown again when the lobby comes back from a stage
		Slots(lobby, "sprite_flag", 6);
		// the scene data of Main: the anchor where a battle scene places the party
		Main.Instance.responePosition = "StartPosition";
		Add<QuestManager>("QuestManager");
		Add<HeroUIValidation>("NGUILayer/HeroUIValidation");
		Add<StageDataPanel>("NGUILayer/QuestLobbyUI/StageDataPanel", s =>
		{
			Prefab(s.obj_stage_list_slot).AddComponent<UIDragCamera>();
			Slots(s.obj_stage_list_slot.AddComponent<AdvStageSllot>(), "sprite_star_icon", 3);
		});
		Add<ShardUI>("NGUILayer/QuestLobbyUI/ShardUI", s =>
		{
			// the six area tabs (named as OnClickTab reads them): a toggle with its name label each
			s._TabArea = Enumerable.Range(0, 6).Select(i => Make("NGUILayer/QuestLobbyUI/ShardUI/Tab_ShardMenu_Group" + i)).ToArray();
			s._tabAreaName = s._TabArea.Select(t =>
			{
				t.AddComponent<UIToggle>();
				return Add<UILabel>("NGUILayer/QuestLobbyUI/ShardUI/" + t.name + "/Name");
			}).ToArray();
			// the claim buttons, told apart by their names
			s._getNormalShardButton_sprite.name = "GetNormalButton";
			s._getBossShardButton_sprite.name = "GetBossButton";
		});
		Add<AdvShardPanelUI>("NGUILayer/AdvShardPanelUI");
		Add<AdvReadyUI>("NGUILayer/AdvReadyUI", a =>
		{
			a._friendDraggableCamera.gameObject.AddComponent<UIViewport>();
			Slots(a, "sprite_stars", 3);
			Slots(a, "TeamSlot", 3);
			Slots(a, "leaderArrow", 3);
			Slots(a, "_portionPositions", 4);
			Slots(a, "_potionToolTipPositions", 4);
			Prefab(a._heroCardPrefabs).AddComponent<ManageHeroCard>();
			Prefab(a._portionPrefab).AddComponent<HeroPortionCard>();
			Prefab(a.obj_reward_item_list_slot).AddComponent<AdvReadyRewardItemSlot>();
			Prefab(a._advFriendSlotUIRes).AddComponent<AdvFriendSlotUI>();
			a.obj_reward_item_list_root.AddComponent<UITable>();
		});
		Add<AdvQuestUI>("NGUILayer/AdvQuestUI", a =>
		{
			a.gameObject.AddComponent<BoxCollider>();
			Slots(a, "_skillButton", 4);
			Slots(a, "_joySkillButton", 4);
			Slots(a, "_partyHeroSlot", 3);
			foreach (PartyHeroSlot p in a._partyHeroSlot) p._buff_Slot.AddComponent<UITable>();
			Slots(a, "_friendHeroStar", 6);
			Slots(a, "_sprite_Clear_Star", 3);
			Slots(a, "_sprite_Clear_StarBG", 3);
			Slots(a, "_buffSlot_Obj", 6);
			Prefab(a._prefabGuildBuffUI).AddComponent<GuildBuffToolTip>();
		});
		Add<BattleStartUI>("NGUILayer/BattleStartUI");
		Add<BossAppearUI>("NGUILayer/BossAppearUI");
		Add<AdvQuestClearPanel>("NGUILayer/AdvQuestClearPanel");
		Add<AdvQuestFail>("NGUILayer/AdvQuestFail");
		Add<AdvQuestResultUI>("NGUILayer/AdvQuestResultUI", r =>
		{
			Slots(r, "_getItem", 3);
			Slots(r, "_successHeroSlot", 3);
			Slots(r, "_getStar", 3);
			Slots(r, "_getStarBG", 3);
		});
		Add<AdvQuestClear>("NGUILayer/AdvQuestClear");
		Add<QuestClearRewardUI>("NGUILayer/QuestClearRewardUI");
		Add<AccountLevelUpPopup>("PopupLayer/AccountLevelUpPopup");
		Add<AdvCleanUpResultPopup>("PopupLayer/AdvCleanUpResultPopup", p =>
		{
			// the party's slots and a reward row per run (up to five), laid out by the table under the rows' holder
			Slots(p, "_advQeust_Hero_Slot", 3);
			foreach (AdvQuestResultHeroSlot h in p._advQeust_Hero_Slot) Prefab(h._cardPrefab).AddComponent<ManageHeroCard>();
			Slots(p, "_result_Five_Item", 5);
			foreach (AdvCleanUpResultItem r in p._result_Five_Item) Slots(r, "advCleanUpItemSlot", 3);
			var table = new GameObject("Table");
			table.transform.SetParent(p._result_Five_Obj.transform, false);
			table.AddComponent<UITable>();
		});
		Add<AdvScenarioUI>("AdvScenarioUI");
		// the challenge tower and the world boss raid
		Add<ChallengeTowerSelectUI>("NGUILayer/ChallengeTowerSelectUI", c => c.gameObject.SetActive(false));
		Add<ChallengeTowerUI>("NGUILayer/ChallengeTowerUI");
		Add<ChallengeResult>("NGUILayer/ChallengeResult");
		Add<BossRaidInfoUI>("NGUILayer/BossRaidInfoUI");
		Add<BossRaidReadyUI>("NGUILayer/BossRaidReadyUI");
		Add<BossRaidRankUI>("NGUILayer/BossRaidRankUI");
		Add<BossRaidRewardUI>("NGUILayer/BossRaidRewardUI");
		Add<BossRaidStore>("NGUILayer/BossRaidStore");
		Add<BossRaidbattleUI>("NGUILayer/BossRaidbattleUI");
		Add<LinkObjects>("NGUILayer/LinkObjects", l =>
		{
			// the star reward row of the adventure lobby
			l.AdvStarReward.AddComponent<AccumulateRewarItem>();
			l.AdvStarReward.AddComponent<UIDragCamera>();
			// the boss's HP bar of the battle screen
			l.BossHpBar.AddComponent<BossHpBar>();
			l.HPBarPanel.AddComponent<HpBarUI>();
			// a buff icon of the party slot
			l.AdvHeroSlotBuff.AddComponent<AdvHeroSlotBuffIcon>();
			// a row of the rank lists (arena, raid)
			l.RankSlotUI.AddComponent<UIDragCamera>();
			l.RankSlotUI.AddComponent<RankSlotUI>();
		});
	}

	static partial void BattleScene(string name, ref bool built)
	{
		// the adventure stages (AdvStageTable SceneName) and the tower's floors (ChallengeLevelTable
		// SceneName): a main camera, the party's start (the tutorial's own anchor too) and the camera
		// prefabs that the quest puts in place of the scene camera
		if (name.StartsWith("adv_") || name.StartsWith("ct_"))
		{
			MainCamera("Main Camera");
			Make("StartPosition");
			Make("Summon_Position_0");
			CameraPrefab("resources/camera/BattleMainCamera");
			CameraPrefab("resources/camera/bosscam");
			built = true;
		}
	}

	static Camera MainCamera(string path)
	{
		GameObject g = Make(path);
		g.tag = "MainCamera";
		g.AddComponent<Animation>();
		return g.AddComponent<Camera>();
	}

	/// <summary>A camera prefab of the battles (an object with a camera and its blank clips), as
	/// ResourceManager hands it out once loaded: made once, handed to it again on each scene load
	/// (a load clears its map).</summary>
	static GameObject CameraPrefab(string key)
	{
		string name = key.Substring(key.LastIndexOf('/') + 1);
		Transform made = Make("NGUILayer/Prefabs").transform.Find(name);
		GameObject g = made != null ? made.gameObject : Prefab(MainCamera("NGUILayer/Prefabs/" + name).gameObject);
		ResourceManager.Instance.m_resourceMap[key.ToLower()] = g;
		return g;
	}

	/// <summary>A list template that the code copies: a prefab outside the screens, so that only its
	/// copies are live (kept under an inactive holder that survives scene loads).</summary>
	static GameObject Prefab(GameObject template)
	{
		GameObject holder = Make("NGUILayer/Prefabs");
		holder.SetActive(false);
		template.transform.SetParent(holder.transform, false);
		return template;
	}

	/// <summary>Entries of an array of plain serialized records that the scene filled: each record's
	/// component and object fields point at blank placeholders under the component.</summary>
	static void Items(Component c, string field, int count)
	{
		FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		Type e = f.FieldType.GetElementType();
		Array items = Array.CreateInstance(e, count);
		for (int i = 0; i < count; i++)
		{
			object item = Activator.CreateInstance(e);
			foreach (FieldInfo m in e.GetFields())
			{
				if (!typeof(Component).IsAssignableFrom(m.FieldType) && m.FieldType != typeof(GameObject)) continue;
				var g = new GameObject(m.Name);
				g.transform.SetParent(c.transform, false);
				m.SetValue(item, m.FieldType == typeof(GameObject) ? (object)g : m.FieldType == typeof(Transform) ? g.transform : g.AddComponent(m.FieldType));
			}
			items.SetValue(item, i);
		}
		f.SetValue(c, items);
	}
}
