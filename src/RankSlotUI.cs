/*
 * Renders one ranking row and lets the player visit the listed user. SetPvpTeamRankSlot keeps the
 * Rank_Info and writes rank, nickname and score, adding localized suffixes to rank and score. It
 * then picks the badge image from TopInfoUI's current state: the grade's plunder icon, a trophy
 * for the top three, or the account level icon. OnVisitClick later uses the kept Rank_Info to ask
 * SomeoneUI for that user's heroes.
 */
using UnityEngine;



public class RankSlotUI : MonoBehaviour
{
    private UIDragCamera        _dragCamera = null;
    public  UILabel             _label_Rank = null;
    public  UILabel             _label_NickName = null;
    public  UILabel             _label_Score = null;
    public  UILabel             _label_Visit = null;
    public  UISprite            _image_accountLevel = null;
    public  UISprite            _sprite_Rank1 = null;
    public  UISprite            _sprite_Rank2 = null;
    public  UISprite            _sprite_Rank3 = null;
    public  UnityEngine.GameObject     _button_Visit = null;
    /// <summary>
    /// Assigned only when SetPvpTeamRankSlot gets non-null data; until then OnVisitClick does
    /// nothing.
    /// </summary>
    private Rank_Info           _rankInfo = null;

    // Use this for initialization
    void Awake()
    {
        _dragCamera = this.gameObject.GetComponent<UIDragCamera>();
    }


    // Use this for initialization
    void Start()
    {
        if( _label_Visit != null )
        {
            _label_Visit.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendVisit");
        }
    }

    /// <summary>
    /// Relies on Awake having cached a UIDragCamera from this object.
    /// </summary>
    public void SetDraggableCamera( UIDraggableCamera draggableCamera )
    {
        _dragCamera.draggableCamera = draggableCamera;
    }

    public void SetPvpTeamRankSlot( Rank_Info rankInfo )
    {
        if( rankInfo != null )
        {
            _rankInfo = rankInfo;
            // The rank number is followed by a localized suffix, e.g. rank 7 becomes "7" plus the
            // text of StaticLabel_RankAt.
            _label_Rank.text        = string.Format("{0}{1}", rankInfo.rank, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"));
            _label_NickName.text    = string.Format("{0}", rankInfo.nickname);
            _label_Score.text       = string.Format("{0}{1}", rankInfo.point, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Score"));
            // The grade row is fetched in every state, but only the town battle and castle ready
            // branches read it.
            PvPGradeTableData Pvp_Grade_Data = Table<PvPGradeTableData>.GetProperty(rankInfo.grade);
            if ( TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kTownBattleLobby )
            {
                _image_accountLevel.spriteName = Pvp_Grade_Data.PlunderIcon;
            }
            else if( TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kPvpTeam 
                || TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kPvpArena
                || TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kBossRaidInfoUI )
            {
                // In the team, arena and boss raid states, ranks 1 to 3 show a trophy sprite and
                // ranks from 4 up hide the image. Only this branch changes the image's active
                // state; the others leave it as it was.
                if (rankInfo.rank < 4)
                {
                    _image_accountLevel.gameObject.SetActive(true);
                    switch (rankInfo.rank)
                    {
                        case 1:
                            _image_accountLevel.spriteName = "trophy_1st";
                            break;
                        case 2:
                            _image_accountLevel.spriteName = "trophy_2st";
                            break;
                        case 3:
                            _image_accountLevel.spriteName = "trophy_3st";
                            break;
                    }
                }
                else
                {
                    _image_accountLevel.gameObject.SetActive(false);
                }
            }
            else if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleBattleReadyUI)
            {
                _image_accountLevel.spriteName = Pvp_Grade_Data.PlunderIcon;
            }
            else
            {
                if (rankInfo.level > 0)
                {
                    // Account level is 1-based, so level 3 reads DataList[2]. A level of 0 or less
                    // leaves the previous icon in place.
                    AccountLevelTableData acct_data = Table<AccountLevelTableData>.DataList[rankInfo.level - 1];
                    _image_accountLevel.spriteName = acct_data.LevelIcon;
                }
            }
        }
    }

    public void OnVisitClick()
    {
        // 유저 방문하기 메시지
        if (SomeoneUI.Instance != null)
        {
            // The visit request is sent only when a row is stored and both its user ID and
            // nickname are non-empty.
            if(_rankInfo != null && string.IsNullOrEmpty(_rankInfo.user_id) == false && string.IsNullOrEmpty(_rankInfo.nickname) == false) 
                SomeoneUI.Instance.Send_C2S_Someone_Hero(_rankInfo.user_id, _rankInfo.nickname);
        }
    }
}
