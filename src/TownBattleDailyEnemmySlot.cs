/*
 * One opponent row in the daily town battle list. SetInfo stores the entry and shows its nickname,
 * win or lose marker and castle grade. StartBattle uses the stored uid and nickname to start the
 * battle through the lobby, then hides the daily list.
 */
using UnityEngine;

public class TownBattleDailyEnemmySlot : MonoBehaviour {
    public UILabel _label_Nickname;
    public UISprite _sprite_BattleResult_Win;
    public UISprite _sprite_BattleResult_Lose;
    public UIButton _button;
    public UILabel _label_Level;
    public UISprite _sprite_ObjIcon;

    Town_Daily_Battle_List_Info _info;

    public void SetInfo(Town_Daily_Battle_List_Info info)
    {
        _info = info;
        _label_Nickname.text = _info.nickname;
        _sprite_BattleResult_Win.gameObject.SetActive(_info.isWin == 1);    //1이기고
        _sprite_BattleResult_Lose.gameObject.SetActive( _info.isWin == 2);  //2지고
        // Only a beaten opponent has its button disabled, so lost or unplayed entries stay
        // clickable; values other than 1 or 2 show neither marker.
        _button.isEnabled = !( _info.isWin == 1 );

        TownObjectTableData grade_data = Table<TownObjectTableData>.GetProperty(info.castle_table_id);
        // If the castle id has no table row, the level label keeps whatever text it had.
        if (grade_data != null)
        {
            _label_Level.text = string.Format("Lv{0}" , grade_data.Grade);
        }
    }

    public void StartBattle()
    {
        // SetInfo must have run first, because _info is read here.
        TownBattleLobbyUI.Instance.TownDailyBattleStart(_info.uid , _info.nickname);
        TownBattleDailyListUI.Instance.StartHide();
    }
}
