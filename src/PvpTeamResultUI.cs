/*
 * Displays the team PvP result using state held by PvpTeamManager: the outcome, the end packet's
 * current points and the season rank. Callers set PreScore and PreRank before Show so it can
 * derive the points gained and the rank movement. Show sets the labels and toggles the win or lose
 * panels, then starts ShowAni. ShowAni plays a sound, waits for the appear animation and only then
 * reveals the result panel. OnOkButton refreshes user info and returns to town.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvpTeamResultUI : MonoBehaviour 
{
	public static PvpTeamResultUI Instance = null;

	public GameObject _uiObj;

	public GameObject _pvpTeamResultAniPanel_Win;
	public GameObject _pvpTeamResultAniPanel_Defeat;

	public UISprite _pvpTeamResultAniSprite;


	public GameObject _pvpTeamResultPanelWin;

	public GameObject _pvpTeamResultWinTitle;
	public GameObject _pvpTeamResultLoseTitle;

	public GameObject _pvpTeamResultWinTextObj;
	public GameObject _pvpTeamResultLoseTextObj;

	public Animation _pvpTeamResultAni_Win;
	public Animation _pvpTeamResultAni_Defeat;
	public Animation _pvpTeamResultAni_Draw;

	public UILabel _staticLabel_PvpTeamResulCurScore;
	public UILabel _staticLabel_PvpTeamResulGetScore;
	public UILabel _staticLabel_PvpTeamResulScore;
	public UILabel _staticLabel_PvpTeamResultTitle;
	public UILabel _staticLabel_PvpTeamResultTitle_Lose;
	public UILabel _staticLabel_PvpTeamUI_Ok;

	public UISprite _resultSprite;
	public UILabel _label_PvpTeamResulCurScore_Win;
	public UILabel _label_PvpTeamResulGetScore_Win;

	public UILabel _staticLabel_PvpTeamResultHonor;
	public UILabel _label_PvpTeamResultGetHonor;

	/// <summary>
	/// This is the rank before the battle, compared in Show with cur_season_rank to build the
	/// movement text.
	/// </summary>
	public int PreRank
	{
		get { return _preRank; }
		set { _preRank = value; }
	}
	private int _preRank;

	/// <summary>
	/// Write-only. It holds the points before the battle, from which a win's gain is derived.
	/// </summary>
	public int PreScore
	{
		set { _iPreScore = value; }
	}
	private int _iPreScore;

	private bool _isFirstShow = true;

	/// <summary>
	/// The object starts inactive, so the screen stays hidden until Show activates it.
	/// </summary>
	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Because Awake deactivates the object, this first runs when Show activates it.
	/// </summary>
	void Start()
	{
		_uiObj.SetActive(true);
	}

	void Localization()
	{
		_staticLabel_PvpTeamResulCurScore.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamResulCurScore");
		_staticLabel_PvpTeamResulGetScore.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamResulGetScore");
		_staticLabel_PvpTeamResulScore.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamResulScore");
		_staticLabel_PvpTeamResultTitle.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamResultTitle");
		_staticLabel_PvpTeamUI_Ok.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamUI_Ok");
		
		
		_staticLabel_PvpTeamResultHonor.text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamResult_Rank");
		_staticLabel_PvpTeamResultTitle_Lose.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamResultTitle");
	}

	public void Show()
	{
		if(_isFirstShow == true)
		{
			Localization();

			_isFirstShow = false;
		}
		
		int curScore = !PvpTeamManager.Instance.isFriendPvp ? PvpTeamManager.Instance._pvpTeamEnd.current_point : 0;
		// In a friend match both numbers are 0. On a win, pre 1200 and current 1230 gives a gain
		// of 30. The lose, draw and give-up branches overwrite this with fixed values.
		int getScore = !PvpTeamManager.Instance.isFriendPvp ? curScore - _iPreScore : 0;

		//랭킹 text 연출 수행
		string plusMinusRankingText = string.Empty;
		
		// A lower rank number is better. Pre 15 and now 12 gives a green "(↑3)", pre 12 and now 15
		// gives a red "(↓3)", and equal ranks give a yellow "( = )". The [RRGGBB]...[-] tags are
		// NGUI color markup.
		if( _preRank > PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank)
		{
			plusMinusRankingText = string.Format("[00FF2B]({0}{1})[-]","↑" ,PreRank - PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank);
		}
		else if ( _preRank < PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank)
		{
			plusMinusRankingText = string.Format("[FF0000]({0}{1})[-]","↓",PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank - PreRank);
		}
		else
		{
			plusMinusRankingText = "[FFF400]( = )[-]";
		}
		_label_PvpTeamResultGetHonor.text = string.Format("{0}{1}{2}", PvpTeamManager.Instance._pvpTeamInfo.cur_season_rank, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"), plusMinusRankingText);
		
		//팀배틀은 승/패에 상관없이 이벤트 수량이 적용된다.
		if(PvpTeamManager.Instance._pvpTeamEnd.eventGartherItemCount > 0)
		{
			GetCollectItemUI.Instance.Show(EventGatherType.kPvpTeam, PvpTeamManager.Instance._pvpTeamEnd.eventGartherItemCount);
		}

		// Draw and give-up reuse the win panel and title. Only a loss shows the defeat panel and
		// lose texts.
		if(PvpTeamManager.Instance._isWin == PvpTeamIsWin.kWin)
		{
			_pvpTeamResultAniPanel_Win.SetActive(true);

			_pvpTeamResultWinTitle.SetActive(true);
			_pvpTeamResultWinTextObj.SetActive(true);

			_pvpTeamResultLoseTitle.SetActive(false);
			_pvpTeamResultLoseTextObj.SetActive(false);


			// ShowAni plays this clip again after its one-second wait.
			_pvpTeamResultAni_Win.Play("appear");

			_pvpTeamResultAniPanel_Defeat.SetActive(false);


			_label_PvpTeamResulGetScore_Win.text = string.Format("{0} {1}", getScore.ToString("#,##0"), InGameMessageTable.GetPropertyFromLanguage("_label_PvpTeamResulGetScore"));

			_label_PvpTeamResulCurScore_Win.text = string.Format("{0} {1}", curScore.ToString("#,##0"), InGameMessageTable.GetPropertyFromLanguage("_label_PvpTeamResulCurScore"));


			// Analytics events are reported only for wins and losses; draws and give-ups report
			// none.
			AsatPlugin.Event("teambattlewin", 1);	

			com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("ADJUST_TEAM_WIN_EVENT_TOKEN");
			com.adjust.sdk.Adjust.trackEvent(adjustEvent);
		}
		else if(PvpTeamManager.Instance._isWin == PvpTeamIsWin.kLose)
		{
			_pvpTeamResultAniPanel_Win.SetActive(false);
			
			_pvpTeamResultWinTitle.SetActive(false);
			_pvpTeamResultWinTextObj.SetActive(false);
			
			_pvpTeamResultLoseTitle.SetActive(true);
			_pvpTeamResultLoseTextObj.SetActive(true);
			
			_pvpTeamResultAniPanel_Defeat.SetActive(true);
			_pvpTeamResultAni_Defeat.Play("appear");

			// A loss always shows -10, and a draw or give-up shows +10, rather than a value
			// derived from PreScore.
			getScore = !PvpTeamManager.Instance.isFriendPvp ? -10 : 0;

			
			_label_PvpTeamResulGetScore_Win.text = string.Format("{0} {1}", getScore.ToString("#,##0"), InGameMessageTable.GetPropertyFromLanguage("_label_PvpTeamResulGetScore"));
			
			_label_PvpTeamResulCurScore_Win.text = string.Format("{0} {1}", curScore.ToString("#,##0"), InGameMessageTable.GetPropertyFromLanguage("_label_PvpTeamResulCurScore"));

			
			AsatPlugin.Event("teambattlelose", 1);	

			com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("ADJUST_TEAM_LOSE_EVENT_TOKEN");
			com.adjust.sdk.Adjust.trackEvent(adjustEvent);

		}
		else if(PvpTeamManager.Instance._isWin == PvpTeamIsWin.kDraw)
		{
			_pvpTeamResultAniPanel_Win.SetActive(true);
			
			_pvpTeamResultWinTitle.SetActive(true);
			_pvpTeamResultWinTextObj.SetActive(true);
			
			_pvpTeamResultLoseTitle.SetActive(false);
			_pvpTeamResultLoseTextObj.SetActive(false);
			
			
			_pvpTeamResultAni_Win.Play("appear");
			
			_pvpTeamResultAniPanel_Defeat.SetActive(false);

			getScore = !PvpTeamManager.Instance.isFriendPvp ? 10 : 0;
			
			
			_label_PvpTeamResulGetScore_Win.text = string.Format("{0} {1}", getScore.ToString("#,##0"), InGameMessageTable.GetPropertyFromLanguage("_label_PvpTeamResulGetScore"));
			
			_label_PvpTeamResulCurScore_Win.text = string.Format("{0} {1}", curScore.ToString("#,##0"), InGameMessageTable.GetPropertyFromLanguage("_label_PvpTeamResulCurScore"));

		}
		else if(PvpTeamManager.Instance._isWin == PvpTeamIsWin.kGiveUp)
		{
			_pvpTeamResultAniPanel_Win.SetActive(true);
			
			_pvpTeamResultWinTitle.SetActive(true);
			_pvpTeamResultWinTextObj.SetActive(true);
			
			_pvpTeamResultLoseTitle.SetActive(false);
			_pvpTeamResultLoseTextObj.SetActive(false);
			
			
			_pvpTeamResultAni_Win.Play("appear");
			
			_pvpTeamResultAniPanel_Defeat.SetActive(false);

			getScore = !PvpTeamManager.Instance.isFriendPvp ? 10 : 0;
			
			// Give-up formats with "D2", so 10 shows as "10", and 0 in a friend match shows as
			// "00". The other branches use "#,##0".
			_label_PvpTeamResulGetScore_Win.text = string.Format("{0} {1}", getScore.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("_label_PvpTeamResulGetScore"));
			
			_label_PvpTeamResulCurScore_Win.text = string.Format("{0} {1}", curScore.ToString("#,##0"), InGameMessageTable.GetPropertyFromLanguage("_label_PvpTeamResulCurScore"));

		}



		// The object must be active before StartCoroutine, since Unity refuses to start coroutines
		// on an inactive object. The result panel stays hidden until ShowAni reveals it.
		gameObject.SetActive(true);
		_pvpTeamResultPanelWin.SetActive(false);
		
		StartCoroutine("ShowAni", PvpTeamManager.Instance._isWin);
	}

	/// <summary>
	/// Each branch plays the UIPlaySound on the animation object, waits one second, then polls
	/// every 0.1 seconds until "appear" stops playing before showing the result panel.
	/// </summary>
	IEnumerator ShowAni(PvpTeamIsWin isWin)
	{
		if(isWin == PvpTeamIsWin.kWin)
		{
			_pvpTeamResultAni_Win.GetComponent<UIPlaySound>().Play();
			
			yield return new WaitForSeconds(1f);

			_pvpTeamResultAni_Win.Play("appear");
			
			while(_pvpTeamResultAni_Win.IsPlaying("appear"))
			{
				yield return new WaitForSeconds(0.1f);
			}
			
			_pvpTeamResultPanelWin.SetActive(true);
		}
		else if(isWin == PvpTeamIsWin.kLose)
		{
			_pvpTeamResultAni_Defeat.GetComponent<UIPlaySound>().Play();
			
			yield return new WaitForSeconds(1f);
			
			// The defeat clip is not restarted here; the loop only waits for the one Show started.
			while(_pvpTeamResultAni_Defeat.IsPlaying("appear"))
			{
				yield return new WaitForSeconds(0.1f);
			}
			
			_pvpTeamResultPanelWin.SetActive(true);
			
		}
		else if(isWin == PvpTeamIsWin.kDraw)
		{
			_pvpTeamResultAni_Win.GetComponent<UIPlaySound>().Play();
			
			yield return new WaitForSeconds(1f);
			
			_pvpTeamResultAni_Win.Play("appear");
			
			while(_pvpTeamResultAni_Win.IsPlaying("appear"))
			{
				yield return new WaitForSeconds(0.1f);
			}
			
			_pvpTeamResultPanelWin.SetActive(true);
			
		}
		else 
		{
			_pvpTeamResultAni_Win.GetComponent<UIPlaySound>().Play();
			
			yield return new WaitForSeconds(1f);
			
			_pvpTeamResultAni_Win.Play("appear");
			
			while(_pvpTeamResultAni_Win.IsPlaying("appear"))
			{
				yield return new WaitForSeconds(0.1f);
			}
			
			_pvpTeamResultPanelWin.SetActive(true);
		}


	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// This hides PvpTeamUI and loads the town, but this result object itself is not hidden here.
	/// </summary>
	public void OnOkButton()
	{
		UserInfo.Instance.SendUserInfo();

		TownInfo.Instance.LoadTownWithPvpTeamPlay();
		
		PvpTeamUI.Instance.Hide();
	}
}
