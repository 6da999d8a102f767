/*
 * Plain data record of a best run: floor, nickname, best time, leader id and team ids.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BestPlayerInfo
{
    public int floor;
    public string nickName;
    public int bestTime;
    public int leaderId;
    public int[] teamId;
}
