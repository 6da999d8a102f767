/*
 * Shows the player's current arena season from the shared PvpArenaManager.Instance._pvpArenaInfo.
 * Show localizes the static labels on its first call only, activates the panel, then UpdateInfo
 * fills score, rank, kill/death/assist and reward labels and restarts a countdown coroutine. Once
 * per second the countdown ticks either season-end or next-season-start seconds, decrementing
 * those shared fields in place, and asks the server for fresh info when one reaches zero. Resuming
 * from pause also re-requests the info. Show may switch the hero inventory to team 2, and Hide
 * always switches it back to team 1.
 */
using UnityEngine;
using System.Collections;

public class PvpArenaInfoUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance only; later instances leave it untouched.
    /// </summary>
    public static PvpArenaInfoUI Instance;
    public GameObject _uiObj;

    [SerializeField]
    public UILabel _staticLabel_PvpArenaEnd;
    [SerializeField]
    public UILabel _staticLabel_PvpArenaMyRank;
    [SerializeField]
    public UILabel _staticLabel_PvpArenaRank;
    [SerializeField]
    public UILabel _staticLabel_PvpArenaScore;
    [SerializeField]
    public UILabel _staticLabel_PvpArenaState;
    [SerializeField]
    public UILabel _staticLabel_PvpArenaGrade;
    [SerializeField]
    public UILabel _staticLabel_PvpArenaRankReward;
    [SerializeField]
    public UILabel _staticLabel_PvpArenaTeamManage;
    [SerializeField]
    public UILabel _staticLabel_PvpteamReady;
    [SerializeField]
    public UILabel _staticLabel_PvpteamReward;

    public UILabel _label_PvpArenaEnd;
    public UILabel _label_PvpArenaMyRank;
    public UILabel _label_PvpArenaScore;
    public UILabel _label_PvpArenaState_Kill;
    public UILabel _label_PvpArenaState_Death;
    public UILabel _label_PvpArenaState_Assist;
    public UILabel _label_PvpArenaRankReward;
    public UISprite _image_PvpArenaMyGradeIcon;
    public UILabel _label_PvpArenaMyGradeText;
    public UISlider _timeSlider;

    /// <summary>
    /// Guards Localization so the label texts are looked up on the first Show only.
    /// </summary>
    bool _isFirstShow = true;
    private Camera _mainCamera;
    [SerializeField]
    public UILabel _staticLabel_rewardText;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        _uiObj.SetActive(true);

        if (_mainCamera == null)
        {
            // Array.Find returns null when no active camera has this name.
            _mainCamera = System.Array.Find<Camera>(Camera.allCameras, cam =>
            {
                return cam.name == "UI Camera1";
            });
        }
    }

    void Localization()
    {
        _staticLabel_PvpArenaEnd.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpArenaEnd");
        _staticLabel_PvpArenaMyRank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpArenaMyRank");
        _staticLabel_PvpArenaRank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpArenaRank");
        _staticLabel_PvpArenaScore.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpArenaScore");
        _staticLabel_PvpArenaState.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpArenaWinRate");
        _staticLabel_PvpArenaTeamManage.text = InGameMessageTable.GetPropertyFromLanguage("TextPvpTeamManager");
        _staticLabel_PvpteamReady.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpArenaReady");
        _staticLabel_PvpteamReward.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpArenaReward");
        _staticLabel_PvpArenaGrade.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_PvpArenaGrade");
        _staticLabel_rewardText.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_PvPArenaRewardText");
        _staticLabel_PvpArenaRankReward.text = InGameMessageTable.GetPropertyFromLanguage("PvpArenaInfo_TotalScore");
    }

	void OnApplicationPause (bool pauseStatus) {
		// A false pauseStatus means the app is resuming, so arena info is requested again from the
		// server.
		if (pauseStatus == false)
		{
			PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Info();
		}
	}

    // 매치 메이킹 아이콘 설정
    public void SetMatchingIcon()
    {

    }

    // 아레나 랭킹
    public void UpdateInfo()
    {
        // 랭킹 정보 쳌크
        if (PvpArenaRankUI.Instance != null)
        {
            PvpArenaRankUI.Instance.SetArenaRankListMyRank(PvpArenaManager.Instance._pvpArenaInfo);
        }

        // "#,##0" groups thousands, e.g. 12345 becomes "12,345" with the current culture's
        // separator.
        _label_PvpArenaScore.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaScore"),
        PvpArenaManager.Instance._pvpArenaInfo.cur_season_point.ToString("#,##0")); // 포인트
        // With no matches played this season, the unranked branch below is used instead of the
        // rank math.
        if (PvpArenaManager.Instance._pvpArenaInfo.cur_season_play_count > 0) // 매치 플레이 했을 경우
        {
            // 랭킹 팩터
            float rankFactor = ((float)PvpArenaManager.Instance._pvpArenaInfo.cur_season_rank /
                                PvpArenaManager.Instance._pvpArenaInfo.cur_season_total_user_count) * 100f;

            // 랭킹 페이지
            _label_PvpArenaMyRank.text =
                string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArena_Rank"),
                PvpArenaManager.Instance._pvpArenaInfo.cur_season_rank, rankFactor.ToString("F2"));

            _label_PvpArenaState_Kill.text =
                PvpArenaManager.Instance._pvpArenaInfo.cur_season_kill.ToString();
            _label_PvpArenaState_Death.text =
                PvpArenaManager.Instance._pvpArenaInfo.cur_season_death.ToString();
            _label_PvpArenaState_Assist.text =
                PvpArenaManager.Instance._pvpArenaInfo.cur_season_assist.ToString();
            // The reward row is chosen from the rank and the percentile just computed; only its
            // first reward item's name and count are shown.
            PvPRankRewardtableData data = PvPRankRewardtable.GetRewardData(PvpArenaManager.Instance._pvpArenaInfo.cur_season_rank, rankFactor, 1);
            _label_PvpArenaRankReward.text = string.Format("{0} {1}", Table<ItemTableData>.GetProperty(data.RewardItemID_1).Name, data.RewardItemCount_1);
        }
        else
        {
            // Unranked players see the same unranked message for both rank and reward, and their
            // stats read zero.
            _label_PvpArenaMyRank.text =
                InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaUnRanked");
            _label_PvpArenaRankReward.text =
                InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaUnRanked");
            _label_PvpArenaState_Kill.text = "0";
            _label_PvpArenaState_Death.text = "0";
            _label_PvpArenaState_Assist.text = "0";
        }

        // Any selected party other than 1 makes the arena view switch to team 2; Hide switches
        // back to team 1.
        if (HeroInven.Instance.HeroInvenData.selectPartyNumber != 1)
        {
            HeroInven.Instance.ChangeTeam(OnAfterTeamChange, HeroEnum.Position.kTeam2);
        }

        // Stopping by name first keeps one countdown running when UpdateInfo is called again,
        // since the coroutine is also started by name.
        StopCoroutine("UpdateSeasonEndTime");
        StartCoroutine("UpdateSeasonEndTime");
    }

    // 시간 업데이트
    IEnumerator UpdateSeasonEndTime()
    {
        // do-while runs the body at least once; if both counters are already zero, neither label
        // branch runs and the loop ends after one wait.
        do
        {
            if (PvpArenaManager.Instance._pvpArenaInfo.cur_season_end_seconds > 0)
            {
                // 604800 is the number of seconds in seven days, so 302400 seconds left sets the
                // slider to 0.5.
                _timeSlider.value = PvpArenaManager.Instance._pvpArenaInfo.cur_season_end_seconds / 604800f;
                _label_PvpArenaEnd.text = string.Format("{0} {1}",
                    GameUtil.GetTimeString(PvpArenaManager.Instance._pvpArenaInfo.cur_season_end_seconds),
                    InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpArenaEndMsg"));
                // Decrement happens after display; at zero the server is asked for fresh info and
                // the loop stops, so the reply decides the next state.
                PvpArenaManager.Instance._pvpArenaInfo.cur_season_end_seconds -= 1;
                if (PvpArenaManager.Instance._pvpArenaInfo.cur_season_end_seconds == 0)
                {
                    PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Info();
                    break;
                }
            }
            else if (PvpArenaManager.Instance._pvpArenaInfo.next_season_start_seconds > 0)
            {
                // 7200 is two hours in seconds, so 3600 seconds left sets the slider to 0.5.
                _timeSlider.value = PvpArenaManager.Instance._pvpArenaInfo.next_season_start_seconds / 7200f;
                _label_PvpArenaEnd.text = string.Format("{0} {1}",
                    GameUtil.GetTimeString(PvpArenaManager.Instance._pvpArenaInfo.next_season_start_seconds),
                    InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpArenaStartMsg"));
                PvpArenaManager.Instance._pvpArenaInfo.next_season_start_seconds -= 1;
                if (PvpArenaManager.Instance._pvpArenaInfo.next_season_start_seconds == 0)
                {
                    // 다시 요청
                    PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Info();
                    break;
                }
            }
            // WaitForSeconds uses scaled time, so each tick follows Time.timeScale.
            yield return new WaitForSeconds(1f);
        } while (PvpArenaManager.Instance._pvpArenaInfo.cur_season_end_seconds > 0 ||
                PvpArenaManager.Instance._pvpArenaInfo.next_season_start_seconds > 0);
    }

    // 이용권 초기화 버튼
    public void OnReleaseTicket()
    {
        // Only closes the common UI, and only when CommonUI.Instance exists.
        if (CommonUI.Instance != null)
        {
            CommonUI.Instance.OnClickCloseButton();
        }
    }

    // 랭킹 정보
    public void OnClickRankInfo()
    {
        // Toggles the rank panel between TEAM and RANK views; any view other than TEAM becomes
        // TEAM.
        if (PvpArenaRankUI.Instance._viewType == PvpArenaRankUI.ViewType.TEAM)
        {
            PvpArenaRankUI.Instance._viewType = PvpArenaRankUI.ViewType.RANK;
        }
        else
        {
            PvpArenaRankUI.Instance._viewType = PvpArenaRankUI.ViewType.TEAM;
        }
        PvpArenaRankUI.Instance.Show();
    }

    // 이용권
    public void OnclickTicketInfo()
    {
        // The ticket cost inserted into the message comes from the Note of the global table row
        // "PvpArenaBuyTicketCost".
        MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("PvpArenaJoinCountInfo"), Table<GlobalTableData>.GetProperty("PvpArenaBuyTicketCost").Note));
    }

    public void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }
        // The object must be active before UpdateInfo, because StartCoroutine fails on an inactive
        // GameObject.
        gameObject.SetActive(true);
        UpdateInfo();
    }

    /// <summary>
    /// Empty callback passed to ChangeTeam; nothing happens after a team change.
    /// </summary>
    void OnAfterTeamChange(System.Object value)
    {
    }

    public void Hide()
    {
        // Restores team 1 whether or not Show changed it; deactivating the object also stops the
        // countdown coroutine.
        HeroInven.Instance.ChangeTeam(OnAfterTeamChange, HeroEnum.Position.kTeam1);
        gameObject.SetActive(false);
    }
}
