using UnityEngine;

//타운배틀 참가 가능 여부
public class C2S_CheckTownBattleJoin
{

}
/// <summary>
/// limitLevel is the level needed to join town battle.
/// </summary>
public class S2C_CheckTownBattleJoin
{
    public int result;
    public int limitLevel;
}
