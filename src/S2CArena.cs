using UnityEngine;

//Arena 참가 가능 여부
public class C2S_CheckArenaJoin
{

}
/// <summary>
/// limitLevel is the level needed to join the arena.
/// </summary>
public class S2C_CheckArenaJoin
{
    public int result;
    public int limitLevel;
}
