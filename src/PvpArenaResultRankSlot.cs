/*
 * Fills one row of the arena result ranking from a PAEndUserInfo. It picks a text color by whether
 * the row is the local player (user_uid matched against PvpArenaManager's ready data), first
 * place, or anyone else. It then writes rank, nickname, kill/assist/death counts, points and
 * battle points, and activates the row; Hide only deactivates it.
 */
using UnityEngine;

public class PvpArenaResultRankSlot : MonoBehaviour
{
    public UILabel _label_Rank;
    public UILabel _label_Nickname;
    public UILabel _label_KillCount;
    public UILabel _label_AssistCount;
    public UILabel _label_DeathCount;
    public UILabel _label_GetPoint;
    public UILabel _label_Battle_Point;
    public UISprite _sprite_Crown;

    public UILabel _static_Label_Kill;
    public UILabel _static_Label_Assist;
    public UILabel _static_Label_Death;
    public UILabel _static_Label_Point;
    public UILabel _static_Label_Battle_Point;

    public void Show(PAEndUserInfo endInfo)
    {
        // The local-player check comes first, so a local player who is also rank 1 gets the
        // highlight color rather than the first-place color.
        if (endInfo.user_uid == PvpArenaManager.Instance._pvpArenaReady.user_uid)
        {
            _label_Nickname.color = new Color32(169, 255, 0, 255);
            _label_KillCount.color = new Color32(169, 255, 0, 255);
            _label_GetPoint.color = new Color32(169, 255, 0, 255);
            _label_AssistCount.color = new Color32(169, 255, 0, 255);
            _label_DeathCount.color = new Color32(169, 255, 0, 255);
            _label_Battle_Point.color = new Color32(169, 255, 0, 255);
        }
        else
        {
            if (endInfo.rank == 1)
            {
                _label_Nickname.color = new Color32(255, 255, 255, 255);
                _label_KillCount.color = new Color32(255, 255, 255, 255);
                _label_GetPoint.color = new Color32(255, 255, 255, 255);
                _label_AssistCount.color = new Color32(255, 255, 255, 255);
                _label_DeathCount.color = new Color32(255, 255, 255, 255);
                _label_Battle_Point.color = new Color32(255, 255, 255, 255);
            }
            else
            {
                _label_Nickname.color = new Color32(180, 180, 180, 255);
                _label_KillCount.color = new Color32(180, 180, 180, 255);
                _label_GetPoint.color = new Color32(180, 180, 180, 255);
                _label_AssistCount.color = new Color32(180, 180, 180, 255);
                _label_DeathCount.color = new Color32(180, 180, 180, 255);
                _label_Battle_Point.color = new Color32(180, 180, 180, 255);
            }
        }
        // A score gain of zero puts "-" into the localized rank format in place of the rank
        // number; for example get_score 0 with rank 3 shows the format filled with "-".
        if (endInfo.get_score != 0)
        {
            _label_Rank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), endInfo.rank);
        }
        else
        {
            _label_Rank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), "-");
        }

        _label_Nickname.text = endInfo.nick_name;
        // The kill, assist and death suffixes are fixed literals, not looked up in the message
        // table; points get a "p" suffix, so get_score 15 shows "15p".
        _label_KillCount.text = string.Format("{0} Kill", endInfo.kill_count);
        _label_AssistCount.text = string.Format("{0} Assis", endInfo.assist_count);
        _label_DeathCount.text = string.Format("{0} Death", endInfo.death_count);
        _label_GetPoint.text = string.Format("{0}p", endInfo.get_score);
        _label_Battle_Point.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("PvpArenaResult_label_Battle_Point"), endInfo.get_battle_point);
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
