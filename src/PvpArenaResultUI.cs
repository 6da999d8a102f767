/*
 * Drives the PvP arena end-of-match screen. Show stores the server's S2C_PAEnd, closes other arena
 * UI and starts a coroutine that fades a time-over label in and out. The coroutine then reveals
 * the result panel, fills the local player's summary, spawns a model of the first hero in the
 * arena party, and fills up to kRankMax ranking slots. The buttons either close the screen and
 * return through PvpArenaBattleUI, or check team, play points and jewels before sending a new
 * battle-join request. The first instance to wake becomes the static Instance.
 */
using UnityEngine;
using System.Collections;

public class PvpArenaResultUI : MonoBehaviour
{
    /// <summary>
    /// Number of ranking slots walked; _resultRankSlots needs at least this many entries, since
    /// every index below it gets Show or Hide.
    /// </summary>
    public const int kRankMax = 8;

    public static PvpArenaResultUI Instance;

    public GameObject _uiObj;
    public UILabel _staticLabel_PvpArenaResultTitle;
    public UILabel _staticLabel_PvpArenaRankResult;
    public UILabel _staticLabel_PvpArenaMyResult;
    public UILabel _staticLabel_PvpArenaResultOK;
    public UILabel _staticLabel_PvpArenaResultRetry;

    public PvpArenaResultRankSlot[] _resultRankSlots;

    public UILabel _label_static_myRank;
    public UILabel _label_static_killCount;
    public UILabel _label_static_deathCount;
    public UILabel _label_static_pointBefore;
    public UILabel _label_static_pointPlus;
    public UILabel _label_static_pointTotal;
    public UILabel _label_static_myRank02;
    public UILabel _label_static_totalRank;

    public UILabel _label_variable_myRank;
    public UILabel _label_variable_killCount;
    public UILabel _label_variable_deathCount;
    public UILabel _label_variable_pointBefore;
    public UILabel _label_variable_pointPlus;
    public UILabel _label_variable_pointTotal;
    public UILabel _label_variable_assistCount;
    public UILabel _label_variable_totalRank;

    public UISprite _sprite_rankGrade;
    public UISprite _sprite_rankUp;

    public UILabel _label_myGrade;

    public GameObject _heroDummy;
    public GameObject _heroObj;

    public GameObject timeOverObj;
    public UILabel _label_Time_Over;

    /// <summary>
    /// Guards Localization so the static labels are written once, on the first Show.
    /// </summary>
    bool _isFirstShow = true;
    S2C_PAEnd _paEnd;

    /// <summary>
    /// Season group recorded when a join request is sent, exposed through PreSeasonGroup.
    /// </summary>
    private int _preSeasonGroup;

    public int PreSeasonGroup { get { return _preSeasonGroup; } set { _preSeasonGroup = value; } }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        Hide();
    }
    void Localization()
    {
        _staticLabel_PvpArenaResultTitle.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_PvpArenaResultTitle");
        _staticLabel_PvpArenaRankResult.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_PvpArenaRankResult");
        _staticLabel_PvpArenaMyResult.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_PvpArenaMyResult");
        _staticLabel_PvpArenaResultOK.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_PvpArenaResultOK");
        _staticLabel_PvpArenaResultRetry.text = InGameMessageTable.GetPropertyFromLanguage("TextPvpArenaRetry");
    }
    public void Show(S2C_PAEnd paEnd)
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }
        MessageBoxUI.Instance.Hide();

        PvpArenaManager.Instance.StopPlayerDeadCoroutine();
        PvpArenaResponUI.Instance.Hide();
        // _uiObj stays off until TimeOverEffect finishes both fades and turns it back on.
        _uiObj.SetActive(false);
        gameObject.SetActive(true);

        _paEnd = paEnd;
        // Started by string name, which Unity also accepts in StopCoroutine.
        StartCoroutine("TimeOverEffect");
    }

	IEnumerator TimeOverEffect()
	{
		timeOverObj.SetActive ( true );

		// fade in
		float time = 0f;
		// Each pass sets alpha, adds 0.1 and waits 0.1 seconds, so each fade takes about a second;
		// Mathf.Lerp clamps its t, so alpha stays within 0..1 even when the summed time passes 1.
		while( true )
		{
			_label_Time_Over.alpha = Mathf.Lerp( 0f, 1f, time );
			time += 0.1f;

			yield return new WaitForSeconds(0.1f);
			if( time > 1f )
				break;
		}
		
		// fade out
		time = 0f;
		while( true )
		{
			_label_Time_Over.alpha = Mathf.Lerp( 1f, 0f, time );
			time += 0.1f;
			
			yield return new WaitForSeconds(0.1f);
			if( time >= 1f )
				break;
		}

		timeOverObj.SetActive(false);

		_uiObj.SetActive( true );
		// When the arena info has not been updated yet, this waits once for 0.1 seconds; it does
		// not loop until the flag changes.
		if( PvpArenaManager.Instance.IsArenaInfoUpdate == false )
			yield return new WaitForSeconds(0.1f);


        if (_paEnd != null)
        {
            // The local player's own entry, found by user_uid, feeds the summary panel.
            PAEndUserInfo myResultData = getMyResultData(_paEnd);

            SetResultTextData(myResultData, _paEnd.total_rank_score);

            CreateMainHero();

            // Ties: when a row's get_score equals the row above, it copies that row's rank, and
            // the copy chains down the list. For example scores 30, 20, 20, 20 with ranks 1, 2, 3,
            // 4 become ranks 1, 2, 2, 2. This writes into the PAEndUserInfo objects held by _paEnd
            // itself.
            for (int i = 0; i < kRankMax; ++i)
            {
                if (i < _paEnd.end_userinfo_list.Length)
                {
                    if(i > 0 && _paEnd.end_userinfo_list[i] != null && _paEnd.end_userinfo_list[i-1] != null)
                    {
                        if(_paEnd.end_userinfo_list[i].get_score == _paEnd.end_userinfo_list[i-1].get_score)
                        {
                            _paEnd.end_userinfo_list[i].rank = _paEnd.end_userinfo_list[i - 1].rank;
                        }
                    }
                    _resultRankSlots[i].Show(_paEnd.end_userinfo_list[i]);
                }
                else
                {
                    // Slots past the list's length are hidden, so fewer than eight players leaves
                    // no stale rows.
                    _resultRankSlots[i].Hide();
                }
            }
        }
        PvpArenaBattleUI.Instance.Hide();
    }

    PAEndUserInfo getMyResultData(S2C_PAEnd paEnd)
    {
        PAEndUserInfo ret = null;

        // The whole list is scanned without breaking, so a repeated uid yields the last match; no
        // match yields null.
        for (int i = 0; i < paEnd.end_userinfo_list.Length; ++i)
        {
            if (paEnd.end_userinfo_list[i].user_uid == PvpArenaManager.Instance._pvpArenaReady.user_uid)
            {
                ret = paEnd.end_userinfo_list[i];
            }
        }
        return ret;
    }
    void SetResultTextData(PAEndUserInfo userInfo, int totalRankScore)
    {
        _label_static_myRank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpTeamRank");
        _label_static_killCount.text = InGameMessageTable.GetPropertyFromLanguage("Scuffle_Result_KillCount");
        _label_static_deathCount.text = InGameMessageTable.GetPropertyFromLanguage("Scuffle_Result_DeathCount");
        _label_static_pointBefore.text = InGameMessageTable.GetPropertyFromLanguage("Scuffle_Result_PointBefore");
        _label_static_pointPlus.text = InGameMessageTable.GetPropertyFromLanguage("Scuffle_Result_PointPlus");
        _label_static_pointTotal.text = InGameMessageTable.GetPropertyFromLanguage("PvpArenaResult_TotalScore");
        _label_static_myRank02.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt");
        _label_static_totalRank.text = InGameMessageTable.GetPropertyFromLanguage("PvpArenaResult_TotalRank");

        // Zero points gained shows a bare "-", whereas the ranking slots put "-" through the
        // localized format.
        if (userInfo.get_score != 0)
        {
            _label_variable_myRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), userInfo.rank);
        }
        else
        {
            _label_variable_myRank.text = "-";
        }

        _label_variable_killCount.text = userInfo.kill_count.ToString();
        _label_variable_deathCount.text = userInfo.death_count.ToString();
        _label_variable_pointBefore.text = userInfo.before_score.ToString();
        _label_variable_pointPlus.text = string.Format("{0}p", userInfo.get_score);
        _label_variable_assistCount.text = userInfo.assist_count.ToString();
        _label_variable_pointTotal.text = totalRankScore.ToString();

        // Season rank as a percentage of the season's user count, cast to float so it is not
        // integer division; rank 30 of 1000 gives 3.0, shown as "3" by F0. A zero user count gives
        // infinity or NaN under float division instead of throwing.
        float rankRate = (float)PvpArenaManager.Instance._pvpArenaInfo.cur_season_rank / (float)PvpArenaManager.Instance._pvpArenaInfo.cur_season_total_user_count * 100f;
        _label_variable_totalRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeam_Rank"), PvpArenaManager.Instance._pvpArenaInfo.cur_season_rank, rankRate.ToString("F0"));
    }
    void CreateMainHero()
    {
        // The first non-zero id in the arena party is the hero shown, zero marking an empty slot;
        // party {0, 57, 12} picks 57.
        int[] party = HeroInven.Instance.HeroInvenData.pvparena_party;

        int heroGetID = 0;
        for (int i = 0; i < party.Length; ++i)
        {
            if (party[i] == 0)
            {
                continue;
            }
            else
            {
                heroGetID = party[i];
                break;
            }
        }
        HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(heroGetID);
        HeroTableData heroData = Table<HeroTableData>.GetProperty(heroInfo.hero_table_id);
        if (null != heroData)
        {
            string playerPath = ResourceManager.CharacterPath();
            // The model path defaults to the hero's DataCode under the character folder; an
            // equipped costume replaces it with the costume prefab.
            string objectPath = ResourceManager.CharacterPath() + heroData.DataCode;

            CostumeTableData costumeTable = UserInfo.Instance.GetEquipCostume(heroData.ID);
            if (null != costumeTable)
            {
                objectPath = ResourceManager.CharacterPath() + costumeTable.CostumePrefab;
            }

            // The model from an earlier Show is destroyed so repeated results do not stack models
            // under _heroDummy.
            if (_heroObj != null)
            {
                Destroy(_heroObj);
            }
            _heroObj = ResourceManager.Instance.RetrieveObject<GameObject>(objectPath);
            // RetrieveObject returns the loaded asset; NGUITools.AddChild instantiates it under
            // _heroDummy, and the clone replaces it in _heroObj.
            _heroObj = NGUITools.AddChild(_heroDummy, _heroObj);
            // Scaled by 180 and turned 180 degrees around Y; SetParticleScale gets the same 180 so
            // attached effects match the model's size.
            _heroObj.transform.localScale = new Vector3(180.0f, 180.0f, 180.0f);
            _heroObj.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
            UICharacter uiPlayer = _heroObj.AddComponent<UICharacter>();
            uiPlayer.SetParticleScale(180.0f);

            // The model is only displayed here, so any NavMeshAgent on it is disabled before the
            // idle animation plays.
            NavMeshAgent component = uiPlayer.GetComponent<NavMeshAgent>();
            if (component != null)
            {
                component.enabled = false;
            }
            uiPlayer.PlayAnimation("stand1");
        }
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void OnCloseClick()
    {
        Hide();
        // Also closes the respawn UI if it is still open and clears PlayerManager's battle-start
        // flag before PvpArenaBattleUI.GoBack.
        if (PvpArenaResponUI.Instance.gameObject.activeSelf == true)
        {
            PvpArenaResponUI.Instance.gameObject.SetActive(false);
        }
        if (PlayerManager.Instance != null && PlayerManager.Instance._bBattleStart == true)
        {
            PlayerManager.Instance._bBattleStart = false;
        }
        PvpArenaBattleUI.Instance.GoBack();
    }

    public void OnClickRestart()
    {
        // Does nothing unless both the PvpTeamManager and HeroUIValidation instances exist.
        if (PvpTeamManager.Instance != null && HeroUIValidation.Instance != null)
        {
            if (!HeroUIValidation.Instance.CheckTeamMemeberPvp(HeroUIValidation.Type.kStartPvpArena))
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroPvpArena_CheckMember"));
            }
            else if (PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point <= 0)
            {
                // With no play points left, the message box gets this object and the method name
                // OnCloseClick along with the text.
                MessageBoxUI.Instance.PushMessageBox(
                    InGameMessageTable.GetPropertyFromLanguage("PvpArenaRestartNotEnoughPlayPoint"), gameObject, "OnCloseClick");
            }
            else
            {
                OnPvpArenaStart(false);
            }
        }
    }
    public void CheckCashPoint()
    {
        // Zero or fewer jewels shows a message after two end-of-frame yields; otherwise the join
        // is sent with jewel use.
        if (PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_Jewel_Count <= 0)
        {
            StartCoroutine(waitMessageBoxFrame());
        }
        else
        {
            OnPvpArenaStart(true);
        }
    }
    IEnumerator waitMessageBoxFrame()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PvpArenaMaxTicketUse"));
    }
    public void OnPvpArenaStart(bool _isJewel)
    {
        PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Join(_isJewel);

        // Set right after the join request is issued, so PreSeasonGroup holds the season group as
        // it stood at request time.
        _preSeasonGroup = PvpArenaManager.Instance._pvpArenaInfo.cur_season_group;
    }

}
