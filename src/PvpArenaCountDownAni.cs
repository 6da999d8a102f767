/*
 * Reads the battle UI's remaining-time label as an integer, then toggles this GameObject off and
 * on to re-run its enable callbacks.
 */
using UnityEngine;

public class PvpArenaCountDownAni : MonoBehaviour
{
    public UILabel _label_Last_Time;

    private int time;

    private int initTime = 3;

    public void EndEffect()
    {
        time = int.Parse(PvpArenaBattleUI.Instance._label_Last_Time.text);
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
