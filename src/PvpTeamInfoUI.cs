/*
 * Shows the team PvP lobby panel: season score, rank, win rate, reward and play tickets, all read
 * from PvpTeamManager.Instance._pvpTeamInfo. UpdateInfo fills the labels and restarts two
 * one-second coroutines. These count the season timer and the ticket recharge timer down directly
 * in that shared info object, and call Send_C2S_PvpInfo when either reaches zero. Show localizes
 * the static labels on first use, enables the object and refreshes; enabling the object and
 * resuming the app also send that request. The ticket tooltip opens on press and closes on release
 * through CommonUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvpTeamInfoUI : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to Awake; later instances do not replace it.
	/// </summary>
	public static PvpTeamInfoUI Instance;
	public GameObject _uiObj;

	//static label
	public UILabel _staticLabel_PvpTeamEnd;
	public UILabel _staticLabel_PvpTeamMyRank;
	public UILabel _staticLabel_PvpTeamPlayPoint;
	public UILabel _staticLabel_PvpTeamRank;
	public UILabel _staticLabel_PvpTeamScore;
	public UILabel _staticLabel_PvpTeamWinRate;
	public UILabel _staticLabel_PvpArenaGrade;
	public UILabel _staticLabel_PvpteamGetReward;
	public UILabel _staticLabel_PvpteamReady;
	public UILabel _staticLabel_PvpteamReward;
	public UILabel _staticLabel_PvpteamShowMyRank;
	public UILabel _staticLabel_RankReward;
	public UILabel _staticLabel_rewardText; 
	public UILabel _staticLabel_TeamSettingButton;

	//dynamic label
	public UILabel _label_PvpTeamEnd;
	public UILabel _label_PvpTeamMyRank;
	public UILabel _label_PvpTeamPlayPoint;
	public UILabel _label_PvpTeamScore;
	public UILabel _label_PvpTeamWinRate;
	public UILabel _label_PvpTeamPlayPointChargeTime;
	public UILabel _label_RankReward;
	
	public UISlider _timeSlider;
	public UISlider _ticketSlider;

	public UIButton _btnExplainTicket;

	public GameObject _objToolTipPosition;

	private Camera _mainCamera;
	
	/// <summary>
	/// Makes Localization run only on the first Show.
	/// </summary>
	private bool _isFirstShow = true;

	private float playPointSeconds;
	private float pvpTeamTicketChargeTime;
	private float pointSecondsGage;

	private void Awake()
	{
		if (Instance == null){ Instance = this;}
	}
	
	// Use this for initialization
	private void Start()
	{
		_uiObj.SetActive(true);
		
		if (_mainCamera == null) 
		{
			// Looked up by name among the cameras at Start; if none matches, it stays null and
			// OnPressTicket does nothing.
			_mainCamera = System.Array.Find(Camera.allCameras, (Camera cam) => { return cam.name == "UI Camera1"; });
		}
	}

	void Localization( )
	{
		_staticLabel_PvpTeamEnd.text = InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpTeamEnd" );
		_staticLabel_PvpTeamMyRank.text = InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpTeamMyRank" );
		_staticLabel_PvpTeamPlayPoint.text = InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpTeamPlayPoint" );
		_staticLabel_PvpTeamRank.text = InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpTeamRank" );
		_staticLabel_PvpTeamScore.text = InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpTeamScore" );
		_staticLabel_PvpTeamWinRate.text = InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpTeamWinRate" );
		_staticLabel_PvpteamGetReward.text = InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpteamGetReward" );
		_staticLabel_PvpteamReady.text = InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpteamReady" );
		_staticLabel_PvpteamReward.text = InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpteamReward" );
		_staticLabel_PvpteamShowMyRank.text = InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpteamShowMyRank" );
		_staticLabel_PvpArenaGrade.text = InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_PvpArenaGrade" );
		_staticLabel_rewardText.text = InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_PvPTeamRewardText" );
		_staticLabel_TeamSettingButton.text = InGameMessageTable.GetPropertyFromLanguage( "_txtTownObjInfoHeroManage" );
		_staticLabel_RankReward.text = InGameMessageTable.GetPropertyFromLanguage( "Label_PvpTeamReward" );
	}
	/// <summary>
	/// False means resuming; the local countdowns only advance while coroutines run, so info is
	/// requested again.
	/// </summary>
	void OnApplicationPause( bool pauseStatus)
	{
		if( pauseStatus == false )
		{
			PvpTeamManager.Instance.Send_C2S_PvpInfo();
		}
	}

	/// <summary>
	/// Each activation, including the one made in Show, sends an info request.
	/// </summary>
	void OnEnable()
	{
		PvpTeamManager.Instance.Send_C2S_PvpInfo();
	}

	/// <summary>
	/// Play points are shown beside the free ticket count taken from the global table note.
	/// </summary>
	public void UpdateInfo()
	{	
		//참여권
		_label_PvpTeamPlayPoint.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamPlayPoint"), 
		                                             PvpTeamManager.Instance._pvpTeamInfo.pvp_play_point,
		                                             Table<GlobalTableData>.GetProperty("TeamMatchFreeTicketCount").Note);

		//포인트
		_label_PvpTeamScore.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamScore"), 
		                                         PvpTeamManager.Instance._pvpTeamInfo.cur_season_point.ToString("#,##0"));
		
		//보상에 필요한 변수
		float _my_best_win_rate = 0;					// 보상 승률
		if(PvpTeamManager.Instance._pvpTeamInfo.cur_season_play_count > 0)
		{
			// Rank as a top percentage: rank 25 of 1000 users gives 2.5, shown as 2.50.
			float _my_best_rank_percent = 0;				// 보상 랭킹(상위 n 퍼센트)
		
			//등수 계산
			_my_best_rank_percent = (float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank / (float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_total_user_count * 100;

			_label_PvpTeamMyRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeam_Rank"), 
			                                          PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank, 
			                                          _my_best_rank_percent.ToString("F2"));
			// 보상
			PvPRankRewardtableData rewardData = PvPRankRewardtable.GetRewardData(PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank, _my_best_rank_percent, 0);
			// Only the first reward item of the row picked by rank and percent is listed.
			_label_RankReward.text = string.Format("{0} {1}", Table<ItemTableData>.GetProperty(rewardData.RewardItemID_1).Name , rewardData.RewardItemCount_1);

			// Win rate is wins over plays times 100, and losses are plays minus wins: 7 wins in 20
			// plays gives 35 and 13. If the play count is positive but both the win and lose
			// counts are zero, the win-rate label keeps its old text.
			if(PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count >0)
			{	
			
				//winner 일경우,
				_my_best_win_rate = ((float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count/(float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_play_count*100);
				int loseCount = PvpTeamManager.Instance._pvpTeamInfo.cur_season_play_count - PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count;
				//최고 승률
				_label_PvpTeamWinRate.text =string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamWinRate"), 
					_my_best_win_rate.ToString("#.##"), PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count.ToString("#,##0"),loseCount.ToString("#,##0"));
			
			}
			//win카운트 없긴 lose 카운트 잇음
			else if(PvpTeamManager.Instance._pvpTeamInfo.cur_season_lose_count >0)
			{
				// Here the rate is 0, and the plain ToString gives "0" where the "#.##" format
				// above would give an empty string.
				_my_best_win_rate = ((float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count/(float)PvpTeamManager.Instance._pvpTeamInfo.cur_season_play_count*100);
				int loseCount = PvpTeamManager.Instance._pvpTeamInfo.cur_season_play_count - PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count;
				//최고 승률
				_label_PvpTeamWinRate.text =string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamWinRate"), 
					_my_best_win_rate.ToString(), PvpTeamManager.Instance._pvpTeamInfo.cur_season_win_count.ToString("#,##0"),loseCount.ToString("#,##0"));
			}
		}
		//승패가 없는경우 미정보로 처리
		else
		{
			_label_PvpTeamMyRank.text = InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamUnRanked");
			_label_PvpTeamWinRate.text = InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamNotStats");
			_label_RankReward.text = InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamUnRanked");
		}
		
		
		// Stopped by name before starting so repeated UpdateInfo calls do not stack countdowns
		// that would each decrement the shared counters. Each coroutine runs its first step
		// immediately.
		StopCoroutine("UpdateSeasonEndTime");
		StartCoroutine("UpdateSeasonEndTime");
		
		StopCoroutine("UpdatePlayPointChargeTime");
		StartCoroutine("UpdatePlayPointChargeTime");

		//충전
		if( PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds > 0 )
		{
			// This runs after the charge coroutine's first step has already decremented the
			// counter, so a received 125 shows as 2 minutes 4 seconds until the next tick rewrites
			// the label.
			int minutes = PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds / 60;
			int seconds = PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds - minutes*60;
			_label_PvpTeamPlayPointChargeTime.text = string.Format("{0}{1} {2}{3}", minutes ,InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Minute" ), seconds , InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Second" ));
		}
		else
		{
			_label_PvpTeamPlayPointChargeTime.text = InGameMessageTable.GetPropertyFromLanguage( "Label_PvpTeamPlayPointMax" );
		}
	}
	
	/// <summary>
	/// Each second, the slider shows the elapsed share of the recharge period and the label shows
	/// the remaining time. The shared counter then drops by one, and reaching exactly zero requests
	/// fresh info. The body runs once even when the counter starts at zero, which leaves it at -1.
	/// </summary>
	private IEnumerator UpdatePlayPointChargeTime()
	{				
		do
		{	
			// The period is the table note divided by 100: a note of 180000 gives 1800, and 450
			// seconds left gives (1800 - 450) / 1800 = 0.75.
			playPointSeconds = ( Table<GlobalTableData>.GetProperty("TeamMatchTicketGiveTime").Note / 100f ) - PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds;
			pvpTeamTicketChargeTime = Table<GlobalTableData>.GetProperty("TeamMatchTicketGiveTime").Note / 100f;
			pointSecondsGage = ( playPointSeconds / pvpTeamTicketChargeTime );
			_ticketSlider.value = pointSecondsGage;

			if( PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds > 0 )
			{
				_label_PvpTeamPlayPointChargeTime.text = GameUtil.GetTimeString( PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds );
			}
			else
			{
				_label_PvpTeamPlayPointChargeTime.text = InGameMessageTable.GetPropertyFromLanguage( "Label_PvpTeamPlayPointMax" );
			}

			PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds--;
			
			if(PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds == 0)
			{
				PvpTeamManager.Instance.Send_C2S_PvpInfo();
			}
			
			yield return new WaitForSeconds(1.0f);
		}
		while (PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds > 0);
	}
	
	/// <summary>
	/// Counts down the season end while it is positive, otherwise the next season start, one step
	/// per second on the shared info. Reaching zero in either requests fresh info and stops the
	/// loop.
	/// </summary>
	private IEnumerator UpdateSeasonEndTime()
	{
		
		do
		{
			if(PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds > 0)
			{
				// Remaining seconds over a fixed divisor: 302400 left gives 0.5.
				_timeSlider.value =  PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds/604800f;
				_label_PvpTeamEnd.text = string.Format("{0} {1}", GameUtil.GetTimeString(PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpEndMsg" ));
				PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds--;
				
				if(PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds  == 0)
				{
					PvpTeamManager.Instance.Send_C2S_PvpInfo();
					break;
				}
			}
			else if(PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds > 0)
			{
				// Same ratio with a smaller divisor: 3600 left gives 0.5.
				_timeSlider.value =  PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds/7200f;
				_label_PvpTeamEnd.text = string.Format("{0} {1}", GameUtil.GetTimeString(PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_PvpStartMsg" ));
				PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds--;
				
				if(PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds  == 0)
				{
					PvpTeamManager.Instance.Send_C2S_PvpInfo();
					break;
				}
			}
			
			yield return new WaitForSeconds(1.0f);
		}
		while(PvpTeamManager.Instance._pvpTeamInfo.cur_season_end_seconds > 0 || PvpTeamManager.Instance._pvpTeamInfo.next_season_start_seconds > 0);
	}

	//티켓은 툴팁 UI가 다르기 때문에 ltooltip클릭 한뒤nearclickcancle 호출되서 ltooltip ui 를 닫아주어야함
	public void OnPressTicket()
	{
		// The tooltip is placed at the screen point of _objToolTipPosition projected through the
		// found camera, and only when both texts exist.
		if ((_mainCamera != null)&&(CommonUI.Instance != null))
		{
			string message = InGameMessageTable.GetPropertyFromLanguage("PvpTeam_TicketName");
			string realtooltipexplainmessage = InGameMessageTable.GetPropertyFromLanguage("PvpTeam_TicketExplain");
			
			if(!string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(realtooltipexplainmessage))
			{
				CommonUI.Instance.ToolTip(message, realtooltipexplainmessage, _mainCamera.name, 
				                          _mainCamera.WorldToScreenPoint(_objToolTipPosition.transform.position));
			}
		}
	}
	public void OnReleaseTicket()
	{
		if (CommonUI.Instance != null)
		{
			CommonUI.Instance.OnClickCloseButton( );
		}
	}
	public void OnClickRankInfo()
	{
		PvpTeamRankUI.Instance.Show();
	}
	
	public void OnclickTicketInfo()
	{
		// Fills the message with the ticket cost note from the global table.
		MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("PvpArenaJoinCountInfo"),
		                                                   Table<GlobalTableData>.GetProperty("TeamMatchBuyTicketCost").Note));
	}
	
	public void Show()
	{
		if (_isFirstShow)
		{
			this.Localization();
			_isFirstShow = false;
		}
		this.gameObject.SetActive(true);
		// Labels are filled from the info already cached before the new request below is sent.
		UpdateInfo();
		
		PvpTeamManager.Instance.Send_C2S_PvpInfo();
	}
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
