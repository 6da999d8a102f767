/*
 * Shows the world boss raid info screen and keeps it in step with the server. Show needs
 * _worldBossInfo: without it, Show sends a request and returns, and Recv_WoardBossRaidInfo stores
 * the reply, looks up the current boss through BossRaidManager, hides the screen named by
 * _initType and calls Show again. Show fills the boss, rank, damage and join-reward widgets and
 * starts two once-a-second countdown coroutines, for the season and for the reward. Each countdown
 * requests the info again when it reaches zero, which repeats the cycle. Buttons hand off to the
 * ready, rank, reward list and store screens.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;

public class BossRaidInfoUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the single kept instance; the send method writes _initType through it.
    /// </summary>
    public static BossRaidInfoUI Instance;

    [Serializable]
    public class JoinRewardCard
    {
        public UILabel _label_name;
        public UILabel _label_join_count;
        public UISprite _sprite_icon;
        public GameObject _obj_clear;
    }

    /// <summary>
    /// Names the screen that asked for the info, so the receive handler can hide it; kNone hides
    /// none.
    /// </summary>
    public enum BossInitType
    {
        kNone = -1,
        QuestLobby = 1,
        PvpMode = 2,
        MainLobby = 3,
    }

    public enum BossType
    {
        WoardBoss,
        NormalBoss
    }

    public GameObject _uiObj;
    /// <summary>
    /// Last server reply; while null, Show requests it instead of drawing.
    /// </summary>
    public S2C_WorldBossRaid_Info _worldBossInfo;
    public BossInitType _initType;
    public BossType _bossType;

    [Header("Left")]
    public UILabel[] _txt_TypeButton;

    [Header("Center")]
    public UILabel[] _static_Labels;

    public JoinRewardCard[] _join_reward_cards;

    [Header("Right")]
    public UISprite _spr_BossAttribute;
    public UISprite _spr_BossImg;
    public UILabel _label_BossName;
    public UILabel _label_BossEndTime;
    public UILabel _label_MyRank;
    public UILabel _label_MyRank_Per;
    public UILabel _label_Best_Damage;
    public UILabel _label_BossInfo;
    public UILabel _label_boss_appear;

    public UILabel _label_RewardGetTime;
    public UIProgressBar _bar_RewardGetTime;
    public UILabel _label_joinRewardCount;
    public UIProgressBar _bar_joinRewardCount;

    public GameObject _worldBoss_block;
    public GameObject _readyButton_block;
    
    /// <summary>
    /// Lets Show run Localization only on its first drawing pass.
    /// </summary>
    private Boolean isFirst = true;

    /// <summary>
    /// True from sending the info request until the receive handler runs, whatever the reply.
    /// </summary>
    public bool isBossRaidInfo = false;
    /// <summary>
    /// When set, a successful reply pushes a refresh notice after the screen is redrawn.
    /// </summary>
    public bool isRefresh = false;

    /// <summary>
    /// Rebuilt on every tick of the countdown coroutines.
    /// </summary>
    private StringBuilder bossSB;
    private StringBuilder rewardSB;

    void Awake()
    {
        // The first instance keeps itself and starts hidden; any later copy destroys its own
        // object.
        if (Instance == null)
        {
            Instance = this;
            this.gameObject.SetActive(false);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        // Because Awake hides the object, this runs on its first activation and makes the content
        // root visible.
        _uiObj.SetActive(true);
    }

    void Localization()
    {
        // Labels are filled by fixed index, so _txt_TypeButton needs at least one entry and
        // _static_Labels at least fourteen.
        _txt_TypeButton[0].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_WorldBoss" );

        _static_Labels[0].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_RaidList" );
        _static_Labels[1].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_RaidInfo" );
        _static_Labels[2].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_RaidStore" );
        _static_Labels[3].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_JoinReward" );
        _static_Labels[4].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_CurrentRank" );
        _static_Labels[5].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_BestDamage" );
        _static_Labels[6].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_SeasonOff" );
        _static_Labels[7].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_SeasonRewardInfo" );
        _static_Labels[8].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_RankButton" );
        _static_Labels[9].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_SeasonRewardButton" );
        _static_Labels[10].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaid_BattleStart" );
        _static_Labels[11].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaidInfoUI_WorldBoss" );
        _static_Labels[12].text = InGameMessageTable.GetPropertyFromLanguage( "BossRaid_BattleStart" );
        _static_Labels[13].text = InGameMessageTable.GetPropertyFromLanguage( "GuildBattleState.kBattle" );

        // Needs MainLobbyUI.Instance to exist on the first Show, since its camera is handed to the
        // stretch component.
        GetComponent<UIStretch>().uiCamera = MainLobbyUI.Instance._uiCameara1;
    }

    public void Show()
    {
        // No data yet: request it and stop; the reply handler calls Show again.
        if( _worldBossInfo == null )
        {
            Send_WoardBossRaidInfo(_initType);
            return;
        }

        // Shop info is requested on every Show that has data.
        BossRaidStore.Instance.Send_Raid_Shop_Info();

        // Without a current boss row nothing can be drawn, so the screen closes instead.
        if( BossRaidManager.Instance._nowDungeonTableData == null )
        {
            Hide();
            return;
        }

        if( isFirst )
        {
            isFirst = false;
            Localization();
        }

        this.gameObject.SetActive(true);
        
        // The attribute icon changes only for a positive ID with a table row; otherwise the
        // previous sprite stays.
        if(BossRaidManager.Instance._nowDungeonTableData.Enemy_AttributeID > 0)
        {
            AttributeTableData attData = Table<AttributeTableData>.GetProperty(BossRaidManager.Instance._nowDungeonTableData.Enemy_AttributeID);
            if(attData != null)
            {
                _spr_BossAttribute.spriteName = attData.IconID;
            }
        }
            
        _label_BossName.text       = BossRaidManager.Instance._nowDungeonTableData.Name;

        // Coroutines are started by name so that StopCoroutine with the same name ends the
        // previous countdown before a new one starts.
        StopCoroutine("bossTimeCheck");
        _label_BossEndTime.text = string.Empty;
        
        // Either season time above zero starts the countdown; both at zero shows the ready state
        // with both blocking objects on.
        if(_worldBossInfo.season_startTime > 0 || _worldBossInfo.season_endTime > 0)
        {
            StartCoroutine("bossTimeCheck");
        }
        else
        {
            _worldBoss_block.SetActive(true);
            _readyButton_block.SetActive(true);
            _label_BossEndTime.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_IsReady");
            _label_boss_appear.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_Ready");
            _label_boss_appear.gradientBottom = new Color(0.4862745f, 0.46666667f, 0.20784314f);
            _label_BossEndTime.gradientBottom = new Color(0.39215687f, 0.62352943f, 0.7372549f);
        }

        _label_BossInfo.text = BossRaidManager.Instance._nowDungeonTableData.BossScript;
        _label_MyRank.text = string.Format("{0}{1}", _worldBossInfo.rank, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"));
        
        // rank_per is divided by 100 and capped, e.g. 1234 shows as (12.34%) and 12000 as
        // (100.00%).
        float _rankPer = _worldBossInfo.rank_per / 100f ;
        if( _rankPer > 100f )
        {
            _rankPer = 100f;
        }

        _label_MyRank_Per.text = string.Format( "({0}%)", _rankPer.ToString("N2") );
        // The #,### format adds group separators, e.g. 1234567 becomes 1,234,567, and prints
        // nothing for zero.
        _label_Best_Damage.text = _worldBossInfo.my_bestDamage.ToString("#,###");

        // A positive reward time restarts the reward countdown; otherwise the bar shows full with
        // the waiting text.
        if( _worldBossInfo.reward_time > 0 )
        {
            StopCoroutine("rewardTimeCheck");
            StartCoroutine("rewardTimeCheck");
        }
        else
        {
            StopCoroutine("rewardTimeCheck");
            _bar_RewardGetTime.value = 1;
            _label_RewardGetTime.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_Wait");
        }

        // Each card is filled only when its item row exists, so a missing item leaves that card as
        // it was.
        DungeonBossJoinRewardTableData jRewardData = Table<DungeonBossJoinRewardTableData>.GetProperty(_worldBossInfo.join_reward_id);
        if( jRewardData != null )
        {
            ItemTableData itemData = Table<ItemTableData>.GetProperty( jRewardData.RewardItemID_1 );
            if( itemData != null )
            {
                _join_reward_cards[0]._label_name.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("DailyReward_Reward_Label"), itemData.name, jRewardData.RewardItemCount_1 );
                _join_reward_cards[0]._sprite_icon.spriteName = itemData.IconID;
                _join_reward_cards[0]._label_join_count.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_JoinCount"), jRewardData.RewardJoinCount_1 );
                _join_reward_cards[0]._obj_clear.SetActive( (_worldBossInfo.joinCnt >= jRewardData.RewardJoinCount_1) );
            }

            itemData = Table<ItemTableData>.GetProperty( jRewardData.RewardItemID_2 );
            if( itemData != null )
            {
                _join_reward_cards[1]._label_name.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("DailyReward_Reward_Label"), itemData.name, jRewardData.RewardItemCount_2 );
                _join_reward_cards[1]._sprite_icon.spriteName = itemData.IconID;
                _join_reward_cards[1]._label_join_count.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_JoinCount"), jRewardData.RewardJoinCount_2 );
                _join_reward_cards[1]._obj_clear.SetActive( (_worldBossInfo.joinCnt >= jRewardData.RewardJoinCount_2) );
            }

            itemData = Table<ItemTableData>.GetProperty( jRewardData.RewardItemID_3 );
            if( itemData != null )
            {
                _join_reward_cards[2]._label_name.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("DailyReward_Reward_Label"), itemData.name, jRewardData.RewardItemCount_3 );
                _join_reward_cards[2]._sprite_icon.spriteName = itemData.IconID;
                _join_reward_cards[2]._label_join_count.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_JoinCount"), jRewardData.RewardJoinCount_3 );
                _join_reward_cards[2]._obj_clear.SetActive( (_worldBossInfo.joinCnt >= jRewardData.RewardJoinCount_3) );
            }

            // Progress is capped at MaxJoinCount, e.g. 3 of 5 shows 3/5 with a 0.6 bar, while 7 of
            // 5 shows 5/5 with a full bar.
            if( _worldBossInfo.joinCnt < jRewardData.MaxJoinCount )
            {
                _label_joinRewardCount.text = string.Format( "{0}/{1}", _worldBossInfo.joinCnt, jRewardData.MaxJoinCount );
                _bar_joinRewardCount.value = (float)_worldBossInfo.joinCnt / (float)jRewardData.MaxJoinCount;
            }
            else
            {
                _label_joinRewardCount.text = string.Format( "{0}/{1}", jRewardData.MaxJoinCount, jRewardData.MaxJoinCount );
                _bar_joinRewardCount.value = (float)jRewardData.MaxJoinCount / (float)jRewardData.MaxJoinCount;
            }
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        // Closing also closes the rank list that OnClickRankList may have opened.
        BossRaidRankUI.Instance.Hide();
    }

    public void OnClickReady()
    {
        // Entry opens only while the season runs; before that a message box shows the
        // not-yet-appeared text.
        if( _worldBossInfo.isSeasonStart )
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kBossRaidReadyUI);
			Hide();
            BossRaidReadyUI.Instance.Show();
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_NotYetAppear") );
        }
    }

    public void OnClickRankList()
    {
        if (BossRaidRankUI.Instance != null)
            BossRaidRankUI.Instance.Show();
    }

    /// <summary>
    /// The reward list and the store each open only if their instance exists, and this screen hides
    /// after handing off.
    /// </summary>
    public void OnClickRewardList()
    {
        if( BossRaidRewardListUI.Instance != null )
        {
            BossRaidRewardListUI.Instance.Show();
            Hide();
        }
    }

    public void OnClickRaidStore()
    {
        if( BossRaidStore.Instance != null )
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kBossRaidStoreUI);
            BossRaidStore.Instance.Show();
            Hide();
        }
    }

    /// <summary>
    /// Callers pass the screen they come from; Show and the countdowns pass the stored _initType
    /// again, and the default kNone hides no screen on reply.
    /// </summary>
    public void Send_WoardBossRaidInfo( BossInitType _initType = BossInitType.kNone )
    {
        isBossRaidInfo = true;

        // The handler is registered once per packet type, so repeated requests do not add it
        // twice.
        if( PacketManager.Instance._packetEvent.ContainsKey( PacketType.WorldBossRaid_Info ) == false )
        {
            PacketManager.Instance.AddPacket( PacketType.WorldBossRaid_Info, new EventHandler(Recv_WoardBossRaidInfo) );
        }

        // Any open message box is closed before sending.
        if (MessageBoxUI.Instance.gameObject.activeSelf)
        {
            MessageBoxUI.Instance.OnCloseButtonClick();
        }

        CPacket _sendPacket = new CPacket();

        C2S_WorldBossRaid_Info _bossInfo = new C2S_WorldBossRaid_Info();        
        Instance._initType = _initType;        // 보스레이드 정보 받아온 대상을 구분해줘야 한다.
        _sendPacket.AddBsonPacket( _bossInfo, PacketType.WorldBossRaid_Info );
        
        // The reply arrives at Recv_WoardBossRaidInfo through the handler registered above.
        ClientSocket.Instance.SendPacketWaitRequest( _sendPacket );
    }

    public void Recv_WoardBossRaidInfo( CPacket packet )
    {
        // Cleared first, so it resets even when the packet is null or reports failure.
        isBossRaidInfo = false;

        if( packet != null )
        {
            _worldBossInfo = packet.GetBsonPacket<S2C_WorldBossRaid_Info>();
            if( _worldBossInfo.result == 0 )
            {
                // While the boss raid loading screen is up, only the data is stored and the
                // manager's isPacketRecv is cleared; no screen changes.
                if ( LoadingUI.Instance.State == LoadingUI.LoadingUIState.kBossRaid )
                {
                    BossRaidManager.Instance.isPacketRecv = false;
                    return;
                }
                else
                {
                    // Each successful reply restarts the manager's time check.
                    BossRaidManager.Instance.StopTimeCheck();
                    BossRaidManager.Instance.StartTimeCheck();
                    BossRaidManager.Instance._nowDungeonTableData = Table<DungeonModeTableData>.GetProperty(_worldBossInfo.bossID);
                    // A boss ID without a dungeon row leaves the screens as they are.
                    if( BossRaidManager.Instance._nowDungeonTableData == null )
                    {
                        return;
                    }

                    if( !TopInfoUI.Instance.gameObject.activeSelf )
                    {
                        TopInfoUI.Instance.Show();
                    }

                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kBossRaidInfoUI);

                    // Only the screen named by _initType is hidden, and only if it is showing;
                    // kNone hides nothing.
                    if (Instance._initType == BossInitType.PvpMode )
                    {
                        if( PvpModeUI.Instance.gameObject.activeSelf )
                        {
                            PvpModeUI.Instance.Hide();
                        }
                    }
                    else if (Instance._initType == BossInitType.QuestLobby )
                    {
                        if( QuestLobbyUI.Instance.gameObject.activeSelf )
                        {
                            QuestLobbyUI.Instance.Hide();
                        }
                    }
                    else if (Instance._initType == BossInitType.MainLobby)
                    {
                        if( MainLobbyUI.Instance.gameObject.activeSelf)
                        {
                            MainLobbyUI.Instance.Hide();
                        }
                    }

					Show();
					// The notice is pushed after Show has redrawn the screen.
					if (isRefresh)
					{
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_RefreshBossInfo"));
					}
                }
            }
            else if (_worldBossInfo.result == 1)
            {
                // Any nonzero result only stops the manager's time check and leaves the screen
                // unchanged.
                BossRaidManager.Instance.StopTimeCheck();
            }
            else
            {
                BossRaidManager.Instance.StopTimeCheck();
            }
        }
    }

    /// <summary>
    /// Counts to the season end while the season runs, otherwise to its start, and redraws every
    /// second.
    /// </summary>
    IEnumerator bossTimeCheck()
    {
        while(true)
        {
            // The span is rebuilt from _worldBossInfo on each pass, not counted down locally.
            TimeSpan ts = _worldBossInfo.isSeasonStart == true ? TimeSpan.FromSeconds( _worldBossInfo.season_endTime ) : TimeSpan.FromSeconds( _worldBossInfo.season_startTime );
            // All parts below one means under a second is left, or the time is negative; a fresh
            // request is sent and this loop ends.
            if( ts.Days < 1 && ts.Hours < 1 && ts.Minutes < 1 && ts.Seconds < 1 )
            {
                Send_WoardBossRaidInfo( _initType );
                yield break;
            }

            bossSB = new StringBuilder();
            bossSB.AppendFormat( InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_AfterDisAppear") );

            // Days, hours and minutes show when nonzero and seconds only in the last minute, e.g.
            // 90061 gives 01, 01 and 01 with the day, hour and minute words, and 45 gives 45 with
            // the second word.
            if( ts.Days > 0 )
            {
                bossSB.AppendFormat( "{0}{1}", ts.Days.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Day" ) );
            }

            if( ts.Hours > 0 )
            {
                if( ts.Hours > 0 )
                    bossSB.Append(" ");
                bossSB.AppendFormat( "{0}{1}", ts.Hours.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Hour" ) );
            }

            if( ts.Minutes > 0 )
            {
                if( ts.Minutes > 0 )
                    bossSB.Append(" ");
                bossSB.AppendFormat( "{0}{1}", ts.Minutes.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Minute" ) );
            }

            if( ts.Days < 1 && ts.Hours < 1 && ts.Minutes < 1 && ts.Seconds > 0 )
            {
                bossSB.AppendFormat( "{0}{1}", ts.Seconds.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Second" ) );
            }

			// Before the season both blocking objects are on and the after-appear text follows the
			// time; during the season they are off.
			if( _worldBossInfo.isSeasonStart == false )
			{
				_worldBoss_block.SetActive(true);
				_readyButton_block.SetActive(true);
				_label_boss_appear.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_Ready");
				bossSB.AppendFormat( InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_AfterAppear") );
				_label_boss_appear.gradientBottom = new Color(0.4862745f, 0.46666667f, 0.20784314f);
				_label_BossEndTime.gradientBottom = new Color(0.39215687f, 0.62352943f, 0.7372549f);
			}
			else
			{
				_worldBoss_block.SetActive(false);
				_readyButton_block.SetActive(false);
				_label_boss_appear.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_Progress");
				_label_boss_appear.gradientBottom = new Color(0.75686276f, 0.19607843f, 0.20784314f);
				_label_BossEndTime.gradientBottom = new Color(0.39215687f, 0.36862746f, 0.49019608f);
			}

            _label_BossEndTime.text = bossSB.ToString();
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Uses the same countdown text as bossTimeCheck for reward_time, and the bar shows reward_time
    /// over reward_maxTime, e.g. 300 of 1200 gives 0.25.
    /// </summary>
    IEnumerator rewardTimeCheck()
    {
        while(true)
        {
            TimeSpan ts = TimeSpan.FromSeconds( _worldBossInfo.reward_time );
			// At zero or below, the info is requested again and the loop ends.
			if( ts.Days < 1 && ts.Hours < 1 && ts.Minutes < 1 && ts.Seconds < 1 )
			{
				Send_WoardBossRaidInfo(_initType);
				yield break;
			}

            rewardSB = new StringBuilder();
            rewardSB.AppendFormat( InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_AfterDisAppear") );

            if( ts.Days > 0 )
            {
                rewardSB.AppendFormat( "{0}{1}", ts.Days.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Day" ) );
            }

            if( ts.Hours > 0 )
            {
                if( ts.Hours > 0 )
                    rewardSB.Append(" ");
                rewardSB.AppendFormat( "{0}{1}", ts.Hours.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Hour" ) );
            }

            if( ts.Minutes > 0 )
            {
                if( ts.Minutes > 0 )
                    rewardSB.Append(" ");
                rewardSB.AppendFormat( "{0}{1}", ts.Minutes.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Minute" ) );
            }

            if( ts.Days < 1 && ts.Hours < 1 && ts.Minutes < 1 && ts.Seconds > 0 )
            {
                rewardSB.AppendFormat( "{0}{1}", ts.Seconds.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Second" ) );
            }

            _bar_RewardGetTime.value = ((float)_worldBossInfo.reward_time / (float)_worldBossInfo.reward_maxTime);
            _label_RewardGetTime.text = rewardSB.ToString();
            yield return new WaitForSeconds(1);
        }
    }
}
