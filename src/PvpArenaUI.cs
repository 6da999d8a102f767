/*
 * Controls the arena screen, a MonoBehaviour singleton that hides itself on first Awake and waits
 * for callers to drive it through ChangeState. Each state shows this object, and the lobby and
 * play states also choose which of the info, rank and battle panels are visible. Starting a battle
 * is gated first by a team-member check and then by the play-point count. When a check fails, a
 * message box is given this gameObject and the name of a public method here (GoTeamSet or BuyKey)
 * as its button action. Opening team management first refreshes the hero, equipment and item
 * inventories one after another, then opens TeamManageUI and hides this screen.
 */
using UnityEngine;
using System.Collections;

public class PvpArenaUI : MonoBehaviour
{
    public enum PvpArenaUIState {
        kPvpArenaLobby,
        kPvpArenaPlay,
        kPvpArenaEnd,
        kPvpArenaResult
    };
    
    /// <summary>
    /// Set only by the first instance to run Awake. Any later copy neither replaces it nor hides
    /// itself.
    /// </summary>
    public static PvpArenaUI Instance;

    /// <summary>
    /// Read back through GetArenaState. It is only written in ChangeState.
    /// </summary>
    private PvpArenaUIState _state;
    public bool _isUpdate = false;
    public S2C_PvpArenaRewardList _rewardList;

    public bool _returnFromTeamManage = false;
    
    void Awake()
    {
        if( Instance == null )
        {
            Instance = this;
            Hide();
        }
    }
    
    public void Show()
    {
        gameObject.SetActive(true);

        if(BigSizeEventPopupUI.Instance != null)
        {
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kArena);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The state is stored before the switch, so GetArenaState reports the new state even while the
    /// panels are being toggled. kPvpArenaEnd and kPvpArenaResult only show this object and leave
    /// the child panels as they were.
    /// </summary>
    public void ChangeState(PvpArenaUIState state) 
    {
        _state = state;
    
        switch(_state)
        {
            case PvpArenaUIState.kPvpArenaLobby:
                Show();
                PvpModeUI.Instance.Hide();
                
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpArena);
                
                PvpArenaInfoUI.Instance.Show();
                // The view type is assigned before Show, so the rank panel opens in rank view.
                PvpArenaRankUI.Instance._viewType = PvpArenaRankUI.ViewType.RANK;
                PvpArenaRankUI.Instance.Show();

                PvpArenaBattleUI.Instance.Hide();
                break;
            case PvpArenaUIState.kPvpArenaPlay:
                Show();
                
                PvpArenaInfoUI.Instance.Hide();
                PvpArenaRankUI.Instance.Hide();

                PvpArenaBattleUI.Instance.Show();
                break;
            case PvpArenaUIState.kPvpArenaEnd:
                Show();
                break;
            case PvpArenaUIState.kPvpArenaResult:
                Show();
                break;
        }
    }
    
    /// <summary>
    /// The team-member check comes first, so a player with an invalid team is sent to team setup
    /// even when out of play points. A point count of zero or below offers the key purchase instead
    /// of starting.
    /// </summary>
    public void OnPvpArenaStartClick()
    {        
        if( !HeroUIValidation.Instance.CheckTeamMemeberPvp(HeroUIValidation.Type.kStartPvpArena) )
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroPvpArena_CheckMember"),
                gameObject, "GoTeamSet",
                InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
        }
        else
        {
            if(PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point <= 0)
            {
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("Msg_ArenaBattle_NotEnoughPP"), gameObject, "BuyKey" );
            }
            else
            {
                OnPvpArenaStart(false);
            }
        }
    }

    public void BuyKey()
    {
        if(TopInfoUI.Instance != null)
        {
            TopInfoUI.Instance.OnKeyButtonClick();
        }
    }

    public void GoTeamSet()
    {
        OnClickTeamManage();
    }

    /// <summary>
    /// Starts a jewel-paid battle only if tickets remain and the gem balance covers the table cost.
    /// For example, with 50 gems and a cost of 100, the not-enough-jewel message is queued and no
    /// join is sent.
    /// </summary>
    public void CheckCashPoint()
    {
        if( PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_Jewel_Count <= 0 )
        {
            StartCoroutine( waitMessageBoxFrame() );
        }
        else
        {
            if( UserInfo.Instance.UserInfoData.gem < Table<GlobalTableData>.GetProperty("PvpArenaBuyTicketCost").Note)
            {
                StartCoroutine( waitForMessageBoxBuyGem() );
            }
            else
            {
                OnPvpArenaStart(true);
            }
        }
    }

    /// <summary>
    /// Pushes the message two end-of-frame waits after the call instead of immediately.
    /// </summary>
    IEnumerator waitMessageBoxFrame()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("PvpArenaMaxTicketUse") );
    }

    IEnumerator waitForMessageBoxBuyGem()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("Msg_PvpArena_NotEnough_Jewel"));
    }

    public void BuyGem()
    {
        if(ShopUI.Instance != null)
        {
            // This object is saved on the shop before it opens, so the shop holds a reference to
            // the screen that opened it.
            ShopUI.Instance._saveActiveObject = this.gameObject;
            ShopUI.Instance.OnClickTopJewelButton();
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kShopUI);
        }
    }
    
    /// <summary>
    /// The season group is copied into the result UI when the join is sent, not when the server
    /// answers.
    /// </summary>
    public void OnPvpArenaStart(bool _isJewel)
    {
		PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Join(_isJewel);
        PvpArenaResultUI.Instance.PreSeasonGroup = PvpArenaManager.Instance._pvpArenaInfo.cur_season_group;
    }
       
    /// <summary>
    /// Does nothing when no arena info has arrived. pre_season_reward 0 requests the
    /// previous-season info, 1 and 2 show fixed messages, and any other value is shown raw as an
    /// error code.
    /// </summary>
    public void OnPvpArenaGetRewardClick()
    {
        if(PvpArenaManager.Instance._pvpArenaInfo != null)
        {
            switch(PvpArenaManager.Instance._pvpArenaInfo.pre_season_reward)
            {
            case 0:
                PvpArenaManager.Instance.Send_C2S_Pvp_Arena_PreInfo();
                break;
            case 1:
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("GetPvpTeamAlreadGetRewrad") );
                break;
            case 2:
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("PvpTeamPreSeasonNoData") );
                break;
            default:
                MessageBoxUI.Instance.PushMessageBox("ErrCode : " + PvpArenaManager.Instance._pvpArenaInfo.pre_season_reward);
                break;
            }
        }
    }
    
    public void OnPvpArenaRewardClick()
    {
        if( PvpArenaRewardList.Instance!=null )
        {
            PvpArenaRewardList.Instance.Show();
        }
    }

    /// <summary>
    /// Asks for a rank page that starts two places above the player's own position. With rank 10
    /// the request starts at 8. With rank 1 or 2 it starts at the rank itself, so the start never
    /// drops below 1 from a positive rank. Any rank-panel state other than ALL or GROUP falls back
    /// to rank 1.
    /// </summary>
    public void OnPvpArenaShowMyRankClick()
    {
        int rank = 1;

        if(PvpArenaRankUI.Instance._state == PvpArenaRankUI.RANKSTATE.ALL)
        {
            rank = PvpArenaManager.Instance._pvpArenaInfo.cur_season_rank;
        }
        else if(PvpArenaRankUI.Instance._state == PvpArenaRankUI.RANKSTATE.GROUP)
        {
            rank = PvpArenaManager.Instance._pvpArenaInfo.cur_season_group;
        }

        if(rank < 3)
        {
            PvpArenaRankUI.Instance.PvpArenaRankList_Send(rank, PvpArenaRankUI.Instance.kMaxRankSlot);
        }
        else
        {
            PvpArenaRankUI.Instance.PvpArenaRankList_Send(rank-2, PvpArenaRankUI.Instance.kMaxRankSlot);
        }
    }

    public PvpArenaUIState GetArenaState()
    {
        return _state;
    }
    #region ClickTeamManage

    /// <summary>
    /// The flag is raised before leaving. Stopping the coroutine by name before starting it keeps
    /// repeated clicks to a single running waiter.
    /// </summary>
    public void OnClickTeamManage()
    {
        _returnFromTeamManage = true;
        StopCoroutine("CoWaitClickFormationTab");
        StartCoroutine("CoWaitClickFormationTab", TGLFORMATIONENUM.kAdv );
    }

    public void ReturnFromTeamManage()
    {
        ChangeState(PvpArenaUIState.kPvpArenaLobby);
    }
    /// <summary>
    /// If any of the three inventories is missing, nothing is requested and this screen stays
    /// visible. Each request is sent only after the previous inventory reports IsUpdate, polled
    /// every 0.1 seconds.
    /// </summary>
    IEnumerator CoWaitClickFormationTab(TGLFORMATIONENUM state)
    {
        if (HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
        {

            HeroInven.Instance.Send_C2S_Hero_Inven();
            while (!HeroInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            EquipInven.Instance.Send_C2S_Equip_Inven();
            while (!EquipInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            ItemInven.Instance.Send_C2S_Item_Inven();
            while (!ItemInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            TeamManageUI.Instance.Show(BattleTypeEnum.kPvpArena, TeamFormationShowType.Normal);
            // Hide comes after TeamManageUI.Show, at the very end of the coroutine.
            Hide();
        }
    }
    #endregion

    private void AfterDel(object obj)
    {
    }
    
}
