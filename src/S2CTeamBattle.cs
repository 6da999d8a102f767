using UnityEngine;

//팀배틀 참가 가능 여부
public class C2S_CheckTeamBattleJoin
{

}
/// <summary>
/// limitLevel is the level needed to join team battle.
/// </summary>
public class S2C_CheckTeamBattleJoin
{
    public int result;
    public int limitLevel;
}
