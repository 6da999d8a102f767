/// <summary>
/// Battle kinds; kBattleTypeNone is -1, and values 8 and 9 are skipped before kMainLeader at 10.
/// </summary>
public enum BattleTypeEnum
{
    kBattleTypeNone = -1,
    kAdvQuest = 0,
    kPvpTeam,
    kPvpArena,
    kTownBattle,
    kChallengeTower,
    kTownBattleDeffense,
    kBossRaid,
    kSkillTest = 7,

    kMainLeader = 10,
}
