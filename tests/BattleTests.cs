using System.Linq;
using UnityEngine;
using Xunit;

// The adventure, the fight, the tower, the world boss and the PvP modes, through the program.
public class BattleTests
{
	static void ToReadyScreen(Player player)
	{
		player.Call("MainLobbyUI", "OnAdventureLobbyClick");
		Assert.True(Game.WaitFor(player, () => QuestLobbyUI.Instance.AdvInfoData != null, 10));
		player.Call("QuestLobbyUI", "OnClickArea0");
		player.Call("AdvStageSllot", "OnCliCkQuestButton");
		Assert.True(Game.WaitFor(player, () => AdvReadyUI.Instance.gameObject.activeSelf, 10));
	}

	[Fact]
	public void AnAdventureStageIsStartedFoughtGivenUpAndItsResultShown()
	{
		using (Player player = Game.StartInLobby())
		{
			ToReadyScreen(player);
			Assert.Equal("3/6", QuestLobbyUI.Instance._area_info[0].label_star_count.text);
			// the stage's rewards: its hero, its equipment and its item, each in a slot of its own
			player.Wait(0.5f);
			Assert.Equal(new[] { "hero_icon_1001", "equip_iron_sword", "item_iron_ore" }, AdvReadyUI.Instance.obj_reward_item_list_root.GetComponentsInChildren<AdvReadyRewardItemSlot>().Select(r => r.sprite_reward_item_icon.spriteName));
			player.Call("AdvReadyUI", "OnClickStartAdv");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "adv_01_01" && QuestManager.Instance.GetQuestState() == QuestState.kPlaying, 20));
			Assert.Equal(BattleTypeEnum.kAdvQuest, BattleManager.Instance.GetCurrentBattleType());
			Assert.Equal(101001, QuestManager.Instance._currentQuestIdx);
			Assert.Equal(3, PlayerManager.Instance.Heros.Count);
			// the play clock runs once the start banner hands the fight to the player
			Assert.True(Game.WaitFor(player, () => AdvQuestUI.Instance._label_Clear_Time.text == "00:03", 15));

			// no hit lands on the stand-in (clips carry no events): the player gives the stage up
			player.Wait(3.5f);
			player.Call("AdvQuestUI", "OnBackButtonClick");
			player.Call("AdvQuestUI", "StopAdvQuest");
			Assert.True(Game.WaitFor(player, () => AdvQuestResultUI.Instance != null && AdvQuestResultUI.Instance.gameObject.activeSelf, 15));
			Assert.True(AdvQuestResultUI.Instance._failPanel.activeSelf);
			Assert.Equal(150, AdvQuestUI.Instance._advClear.getGold);
			Assert.Contains("Adv_Clear", player.Server.Received);

			// the result's Lobby button: the lobby scene again, with the adventure lobby and its top bar
			player.Call("AdvQuestUI", "GoBack");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "main_lobby_01" && QuestLobbyUI.Instance.gameObject.activeSelf, 20));
			Assert.True(TopInfoUI.Instance.gameObject.activeSelf && TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kQuestLobby);
		}
	}

	[Fact]
	public void ACleanUpOfFiveThenOfOneShowsEachRunsRewards()
	{
		using (Player player = Game.StartInLobby())
		{
			ToReadyScreen(player);
			AdvCleanUpResultPopup popup = AdvCleanUpResultPopup.Instance;
			player.Call("AdvReadyUI", "OnClickCleanUp_5");
			Assert.True(Game.WaitFor(player, () => popup.gameObject.activeSelf, 10));
			Assert.Equal("750", popup._label_Get_Gold.text);
			Assert.Equal("item_magic_crystal", popup._result_Five_Item[3].advCleanUpItemSlot[0]._iconSprite.spriteName);
			Assert.True(popup._result_Five_Item[4].gameObject.activeSelf);
			Assert.Equal(new[] { "Adv_Start", "Adv_Clear" }, player.Server.Received.Where(r => r == "Adv_Start" || r == "Adv_Clear"));

			// closed (after its follow-up wait), the ready screen is back for a single clean-up
			player.Wait(2.5f);
			player.Call("AdvCleanUpResultPopup", "OnCloseButtonClick");
			Assert.True(AdvReadyUI.Instance.gameObject.activeSelf);
			player.Call("AdvReadyUI", "OnClickCleanUp_1");
			Assert.True(Game.WaitFor(player, () => popup.gameObject.activeSelf && popup._label_Get_Gold.text == "150", 10));
			Assert.Equal("item_iron_ore", popup._result_Five_Item[0].advCleanUpItemSlot[0]._iconSprite.spriteName);
			Assert.False(popup._result_Five_Item[1].gameObject.activeSelf);
			Assert.Equal(2, player.Server.Received.Count(r => r == "Adv_Clear"));

			// back from the ready screen, the adventure lobby opens again, flagging the area last played
			player.Wait(2.5f);
			player.Call("AdvCleanUpResultPopup", "OnCloseButtonClick");
			player.Call("TopInfoUI", "OnBackButtonClick");
			Assert.True(QuestLobbyUI.Instance.gameObject.activeSelf);
			Assert.True(QuestLobbyUI.Instance.sprite_flag[0].gameObject.activeSelf);
		}
	}

	[Fact]
	public void AStartWithAnEmptyPartyShowsItsMessageAndSendsNothing()
	{
		using (Player player = Game.StartInLobby())
		{
			ToReadyScreen(player);
			HeroInven.Instance.HeroInvenData.party[0] = new int[3];
			player.Call("AdvReadyUI", "OnClickStartAdv");
			player.Wait(1);
			Assert.Equal(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdv_CheckMember"), MessageBoxUI.Instance._message.text);
			Assert.DoesNotContain("Adv_Start", player.Server.Received);
		}
	}

	[Fact]
	public void AStarRewardReachesTheAccount()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnAdventureLobbyClick");
			Assert.True(Game.WaitFor(player, () => QuestLobbyUI.Instance.AdvInfoData != null, 10));
			player.Call("QuestLobbyUI", "GetStarRewardClick");
			Assert.True(Game.WaitFor(player, () => QuestLobbyUI.Instance._starReward_Popup.activeSelf, 10));
			Assert.Equal(1, UserInfo.Instance.UserInfoData.adv_star_reward);
			Assert.Contains("Adv_Star_Reward", player.Server.Received);
		}
	}

	[Fact]
	public void AShardDrawReachesTheAccount()
	{
		using (Player player = Game.StartInLobby())
		{
			player.Call("MainLobbyUI", "OnAdventureLobbyClick");
			Assert.True(Game.WaitFor(player, () => QuestLobbyUI.Instance.AdvInfoData != null, 10));
			player.Call("ShardUI", "OnClickShardPanel");
			Assert.Equal("25", ShardUI.Instance._TextMyShardCount.text);
			ShardUI.Instance.OnClickGetMonster(ShardUI.Instance._getNormalShardButton_sprite.gameObject);
			MessageBoxUI.Instance._okButtonMessage.OnClick();
			// the drawn hero is shown, and the panel shows the account's shards after the draw
			Assert.True(Game.WaitFor(player, () => ShardUI.Instance._TextMyShardCount.text == "15", 10));
			Assert.Contains("Arthur", CommonUI.Instance._modelName.text);
			Assert.Equal(1, UserInfo.Instance.UserInfoData.areaBossShard[0].getCountNormal);
			Assert.Contains("Shard_Get_Normal", player.Server.Received);
		}
	}

	[Fact]
	public void TheFightSpawnsFindsTargetsWalksUpSwingsAndCastsASkill()
	{
		using (Player player = Game.StartInLobby())
		{
			ToReadyScreen(player);
			player.Call("AdvReadyUI", "OnClickStartAdv");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "adv_01_01" && AdvQuestUI.Instance._label_Clear_Time.text == "00:01", 25));
			Assert.Equal(2, CharacterManager.Instance.GetCharacters().Count(c => c._isEnemy));
			Character hero = PlayerManager.Instance.GetPlayCharacter();
			// auto play finds a monster, walks up to it and swings (the clip is blank: no hit lands)
			Assert.True(Game.WaitFor(player, () => hero._target != null && hero._currentState.StateType == CharacterStateType.eAttack, 20));
			Assert.True(Game.WaitFor(player, () => hero.transform.position != Vector3.zero, 5));
			// a skill from the skill button
			player.Call("AdvQuestUI", "OnSkill1");
			Assert.True(Game.WaitFor(player, () => hero._currentState.StateType == CharacterStateType.eSkill, 5));
		}
	}

	[Fact]
	public void HitsBuffsAndDeathsFollowTheCharactersRulesUntilTheStageIsCleared()
	{
		using (Player player = Game.StartInLobby())
		{
			ToReadyScreen(player);
			player.Call("AdvReadyUI", "OnClickStartAdv");
			Assert.True(Game.WaitFor(player, () => Application.loadedLevelName == "adv_01_01" && AdvQuestUI.Instance._label_Clear_Time.text == "00:01", 25));
			Character hero = PlayerManager.Instance.GetPlayCharacter();

			// a skill's buff option: its damage cut holds for the option's time (2 s), then the buff is gone
			hero.AddBuff(ActiveSkillLevelTable.GetPropertySkillData(10012, 1), 0);
			Assert.Equal(3000, hero.GetBuffOptionPoint(OptionTypeEnum.kDAMAGE_DOWN));
			player.Wait(2.5f);
			Assert.Equal(0, hero.GetBuffOptionPoint(OptionTypeEnum.kDAMAGE_DOWN));
			Assert.Empty(hero.GetComponents<Buff>());

			// the art's clips carry the hit frames: here the test plays each swing's hit event
			CharacterAnimationEvent clip = hero.GetComponent<CharacterAnimationEvent>();
			Assert.True(Game.WaitFor(player, () => hero._target != null && hero._currentState.StateType == CharacterStateType.eAttack, 20));
			Character first = hero._target;
			clip.SetAnimationEvent(AnimationEventType.Attacked);
			Assert.True(first._hp < first._maxHp);
			// a second hit event in the same swing deals nothing (the base attack hits on its first)
			int hp = first._hp;
			clip.SetAnimationEvent(AnimationEventType.Attacked);
			Assert.Equal(hp, (int)first._hp);
			for (int i = 0; i < 200 && !first.IsDead; i++)
			{
				player.Wait(0.1f);
				if (hero._target == first && hero.HitCount == 0) clip.SetAnimationEvent(AnimationEventType.Attacked);
			}
			// the dead monster leaves the roster; the boss is next, and its death clears the stage
			Assert.Equal(CharacterStateType.eDead, first._currentState.StateType);
			Assert.DoesNotContain(first, CharacterManager.Instance.GetCharacters());
			for (int i = 0; i < 400 && !(AdvQuestResultUI.Instance.gameObject.activeSelf); i++)
			{
				player.Wait(0.1f);
				if (hero._target != null && hero.HitCount == 0) clip.SetAnimationEvent(AnimationEventType.Attacked);
			}
			Assert.True(Game.WaitFor(player, () => AdvQuestResultUI.Instance.gameObject.activeSelf, 15));
			Assert.True(AdvQuestResultUI.Instance._successPanel.activeSelf);
			Assert.Equal(AdvQuestUI.Instance._advClear.getGold.ToString("N0"), AdvQuestResultUI.Instance._label_Success_Gold.text);
			Assert.Contains("Adv_Clear", player.Server.Received);
		}
	}
}
