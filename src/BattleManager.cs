/*
 * Tracks which kind of battle is running and answers mode-specific questions about it through a
 * single scene-wide instance. StartBattle records the battle type, resets a shared counter on
 * MonsterDirectionEffect and applies the team leader's leader skill. IsPause routes to the pause
 * state of whichever manager owns the current mode. EndBattle clears the type and may vibrate the
 * device.
 */
using UnityEngine;

public class BattleManager : MonoBehaviour
{
	
	public static BattleManager Instance = null;
	
	BattleTypeEnum _battleType = BattleTypeEnum.kBattleTypeNone; 
	
	void Awake()
	{
		// The first instance wins, and any later copy destroys its whole GameObject.
		if(Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	void OnDestroy()
	{
		// Only the registered instance clears the field, so destroying a duplicate leaves the live
		// one in place.
		if(Instance == this)
			Instance = null;
	}
	
	
	public void StartBattle(BattleTypeEnum battleType)
	{
		_battleType = battleType;
		
		MonsterDirectionEffect.ShowCount = 0;
		
		if( HeroInven.Instance != null && CharacterManager.Instance != null )
		{
			HeroInfo leaderHero = HeroInven.Instance.GetTeamLeaderHero(battleType);
			if( leaderHero != null )
			{
				// The leader skill is looked up at level 0. It stays unchanged if either manager
				// or the leader is missing.
				CharacterManager.Instance.leaderSkill = PassiveSkillLevelTable.GetPropertySkillData(leaderHero.tableData.LeaderSkillID, 0);
			}
		}
	}
	
	public bool IsPause()
	{
		// Reads through Instance rather than this. Any type not listed, including kBattleTypeNone
		// after EndBattle, yields false.
		if( Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest 
		 || Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest
		 || Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
		{
			if( QuestManager.Instance.IsPause )
				return true;

		}
        else if (Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
        {
            if(TownBattleManager.Instance.State == TownBattleState.kPause)
                return true;
        }
        else if (Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
        {
            if (BossRaidManager.Instance.IsPause)
                return true;
        }
		
		return false;
	}
	
	public void EndBattle()
	{
		_battleType = BattleTypeEnum.kBattleTypeNone;
		
		// An unset key reads as 0, and only the value 1 triggers vibration.
		int aAlertEndBattle = PlayerPrefs.GetInt("AlertEndBattle", (int)0);
		if( 1 == aAlertEndBattle )
		{
			Handheld.Vibrate();
		}
	}
	
	public BattleTypeEnum GetCurrentBattleType()
	{
		return _battleType;
	}
}
