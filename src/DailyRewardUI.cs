/*
 * Drives the monthly login-reward popup. Show checks the login result for a pending daily reward,
 * activates the object and starts ShowWait, which caches the reward packet and enters kTodayFirst.
 * SwitchState is the hub: it loads this month's table rows (LoadData), rebuilds the grid of day
 * slots (CreatePrefabObjs) and animates today's stamp (PlayStamp). It then waits for TouchClose to
 * move on to the reward showcase (kShowReward) and finally to kDone, which hides the popup.
 * ShowTodayFirst is a second entry that shows the grid with today already stamped and no
 * animation. The cached packet, the loaded rows and today's slot are shared across these steps, so
 * LoadData must run before CreatePrefabObjs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class DailyRewardUI : MonoBehaviour
{
    /// <summary>
    /// Popup phases. Only SwitchState changes _state, and TouchClose reads it to choose the next
    /// phase.
    /// </summary>
    public enum State {
        Unknown = 0,
        kTodayFirst = 1,
        kShowReward = 2,
        kShowTodayFirst = 3,
        kDone = 4,
        kComplete = 5,
    }

    /// <summary>
    /// Set by the first instance in Awake; later instances destroy themselves, so callers reach the
    /// popup through this field.
    /// </summary>
    public static DailyRewardUI Instance;

    /// <summary>
    /// Filled in Localization by index against a three-entry key array, so element i gets the i-th
    /// key.
    /// </summary>
    public UILabel[] _staticLabels;

    /// <summary>
    /// Number of day slots in a month's grid. A login_count above it selects the second explain
    /// text and leaves no slot marked as today.
    /// </summary>
    public const int MaxDailyReward = 28;

    private bool _isLoadData = false;
    /// <summary>
    /// This month's active rows from the reward table, in table order. CreatePrefabObjs assigns day
    /// numbers by position in this array, not by the LoginCount field.
    /// </summary>
    private DailyRewardTableData[] _dailyRewards;

    // 인터페이스 제어 관련
    private DailyRewardUI.State _state;

    private bool _isUpdate;
    /// <summary>
    /// Daily-reward part of the login result, cached by ShowWait or kShowTodayFirst. Its month
    /// picks the table rows and its login_count picks today's slot.
    /// </summary>
    private DailyRewardUIData _packetResult;

    /// <summary>
    /// Element 0 holds the day grid and element 1 the reward showcase. TouchClose treats an active
    /// element 1 as the sign that the showcase has been seen.
    /// </summary>
    public GameObject[] _stages;
    public UILabel _titleLabel;
    public UILabel _explainLabel;

    public GameObject _dailyRewardPrefab;
    public GameObject _dailyPosition;

    /// <summary>
    /// Tap area that advances the popup. It is enabled after the stamp animation, on kComplete or
    /// on the showcase, and TouchClose disables it again.
    /// </summary>
    public GameObject _touchClose;
    public UILabel _touchCloseText;

    public UITable _dailyRewardPrefabTable;

    /// <summary>
    /// True from the moment Show opens the popup until Hide, which keeps a second Show from
    /// restarting the sequence.
    /// </summary>
    public bool _isPlay;
    /// <summary>
    /// While true, kShowTodayFirst must build the grid itself. kTodayFirst or a successful first
    /// build clears it, so later calls only re-show the existing slots.
    /// </summary>
    public bool _isFirstTime;

    public UIButton _btnClose;
    /// <summary>
    /// Disabled by kShowTodayFirst so that taps reach the grid and the close button.
    /// </summary>
    public BoxCollider _colliderPreventClick;

    private bool _isFirstShow = true;

    /// <summary>
    /// Element 0 is the grid slot found for today by CreatePrefabObjs. Both elements are cleared at
    /// the start of kTodayFirst, and kShowReward copies their data into _rewardObjs2.
    /// </summary>
    private DailyRewardUISlot[] _rewardObjs = new DailyRewardUISlot[2];
    /// <summary>
    /// Two showcase slots on stage 1, laid out side by side or centered depending on which
    /// _rewardObjs entries exist.
    /// </summary>
    public DailyRewardUISlot[] _rewardObjs2 = new DailyRewardUISlot[2];

    public UILabel _txt_TodayRewardTitle;
    public GameObject _objTomorrowReward;
    public UILabel _txtTomorrowRewardTitle;
    public UILabel _txtTomorrowRewardExplain;
    public DailyRewardUISlot _tomorrowRewardSlot;

    /// <summary>
    /// Row for the day after today, set by CreatePrefabObjs. It is null when today is the last row
    /// or no today exists, and then the tomorrow panel is hidden.
    /// </summary>
    private DailyRewardTableData _tomorrowRewardData;

    public DailyRewardUI.State CurrentState { get { return _state; } }

    #region Mono
    /// <summary>
    /// Singleton setup. The object starts inactive, so nothing shows until Show or ShowTodayFirst
    /// activates it.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        _isPlay = false;
        _isFirstTime = true;

        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Runs once, from the first Show. Each title is overwritten only when the lookup returns text;
    /// otherwise the prefab text stays.
    /// </summary>
    void Localization()
    {
        string[] langcode = new string[] 
        { 
            "Text_DailyReqardUI2_RewardExplain",
            "Text_DailyRewardUI2_SendMail",
            "Text_DailyRewardUI2_TouchNext",
        };

        for (int i = 0; i < _staticLabels.Length; ++i)
        {
            if (_staticLabels[i] != null && langcode[i] != null)
                _staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage(langcode[i]);
        }

        string title = string.Empty;
        title = InGameMessageTable.GetPropertyFromLanguage("AttendTodayRewardTitle");
        if (_txt_TodayRewardTitle != null && !string.IsNullOrEmpty(title))
        {
            _txt_TodayRewardTitle.text = title;
        }

        title = InGameMessageTable.GetPropertyFromLanguage("AttendTommarowRewardTitle");
        if (_txtTomorrowRewardTitle != null && !string.IsNullOrEmpty(title))
        {
            _txtTomorrowRewardTitle.text = title;
        }
    }
    #endregion

    /// <summary>
    /// Opens the popup at most once per set DailyRewardViewCheck: the flag is cleared before the
    /// coroutine starts, so repeated calls fall through to the else branch. When nothing opens and
    /// the popup is not already playing, it stays hidden. If the lobby then reports an achievement
    /// reward and the tutorial is absent or cleared, the achievement notice is shown instead, the
    /// same hand-off Hide does.
    /// </summary>
    public void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        if (_isPlay == false &&
            null != ClientSocket.Instance &&
            ClientSocket.Instance._loginResult != null &&
            ClientSocket.Instance._loginResult.dailyReward != null &&
            UserInfo.Instance.DailyRewardViewCheck)
        {
            UserInfo.Instance.DailyRewardViewCheck = false;

            _isPlay = true;
            // The object must be active before StartCoroutine, since Unity cannot start coroutines
            // on an inactive GameObject. Stopping the coroutine first keeps only one ShowWait
            // running.
            gameObject.SetActive(true);
            StopCoroutine("ShowWait");
            StartCoroutine("ShowWait");

        }
        else
        {
            if (_isPlay == false)
            {
                gameObject.SetActive(false);

                if (MainLobbyUI.Instance != null && MainLobbyUI.Instance.IsAchieveReward && AchievementUI.Instance != null)
                {
                    if (TutorialUI.Instance == null || TutorialUI.Instance.IsClearTutorial() == true)
                    {
                        AchievementUI.Instance.Show(AchievementUI.StageTypeEnum.kNotify);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Alternate entry that shows the grid with today already stamped. Its kDone path only
    /// deactivates the object, without the TopInfoUI and achievement steps of Hide.
    /// </summary>
    public void ShowTodayFirst()
    {
        gameObject.SetActive(true);
        SwitchState(DailyRewardUI.State.kShowTodayFirst);
    }

    public void HideTodayFirst()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits until the end of the frame after activation before hiding the top info bar and
    /// building the grid.
    /// </summary>
    IEnumerator ShowWait()
    {
        _packetResult = ClientSocket.Instance._loginResult.dailyReward;

        yield return new WaitForEndOfFrame();

        TopInfoUI.Instance.Hide();
        
        SwitchState(DailyRewardUI.State.kTodayFirst);
    }

    /// <summary>
    /// Closing path for the Show sequence. It resets _isPlay so Show can open the popup again,
    /// restores the top info bar, and may chain into the achievement notice.
    /// </summary>
    public void Hide()
    {
        _isPlay = false;

        gameObject.SetActive(false);

        TopInfoUI.Instance.Show();

        if (MainLobbyUI.Instance != null && MainLobbyUI.Instance.IsAchieveReward && AchievementUI.Instance != null)
        {
            if (TutorialUI.Instance == null || TutorialUI.Instance.IsClearTutorial() == true)
            {
                AchievementUI.Instance.Show(AchievementUI.StageTypeEnum.kNotify);
            }
        }
    }

    /// <summary>
    /// Single place where phases change. Branches that redirect to kDone or kComplete call
    /// SwitchState recursively and then break, which skips the trailing _state assignment so the
    /// nested call's state stands.
    /// </summary>
    private void SwitchState(DailyRewardUI.State state)
    {
        if (state == DailyRewardUI.State.Unknown)
        {
            return;
        }

        switch (state)
        {
            case DailyRewardUI.State.kTodayFirst:
                {
                    if (LoadData())
                    {
                        _rewardObjs[0] = null;
                        _rewardObjs[1] = null;

                        _stages[0].SetActive(true);

                        _titleLabel.text = InGameMessageTable.GetPropertyFromLanguage("DailyRewardUI_BackTitle_Label");

                        // Example: a login_count of 29 exceeds 28, so the explanation for a
                        // finished month is shown; 28 or less uses the first text.
                        if (DailyRewardUI.MaxDailyReward < _packetResult.login_count)
                        {
                            _explainLabel.text
                                = InGameMessageTable.GetPropertyFromLanguage("DailyRewardUI_Stage1_StateExplain_Label2");
                        }
                        else
                        {
                            _explainLabel.text
                                = InGameMessageTable.GetPropertyFromLanguage("DailyRewardUI_Stage1_StateExplain_Label1");
                        }

                        // CreatePrefabObjs fails when the prefab, the parent or the loaded rows
                        // are missing, and the popup then ends through kDone.
                        if (CreatePrefabObjs() == false)
                        {
                            SwitchState(DailyRewardUI.State.kDone);
                            break;
                        }

                        // If a today slot exists, the stamp animation plays and PlayStamp enables
                        // the tap area afterwards. With no today slot, for example when
                        // login_count is above the row count, the grid is shown as is and
                        // kComplete offers closing directly.
                        if (_rewardObjs[0] != null || _rewardObjs[1] != null)
                        {
                            StopCoroutine("PlayStamp");
                            StartCoroutine("PlayStamp");
                        }
                        else
                        {
                            SwitchState(DailyRewardUI.State.kComplete);
                            break;
                        }
                    }
                    else
                    {
                        SwitchState(DailyRewardUI.State.kDone);
                        break;
                    }

                    _state = DailyRewardUI.State.kTodayFirst;
                    _isFirstTime = false;
                }
                break;
            // Showcase of today's reward. Two slots sit at x -150 and 150; a single slot is
            // centered at 0 and its partner is hidden.
            case DailyRewardUI.State.kShowReward:
                    _stages[1].SetActive(true);
                    _touchClose.SetActive(true);

                    if (_rewardObjs[0] != null && _rewardObjs[1] != null)
                    {
                        _rewardObjs2[0].gameObject.transform.localPosition = new Vector3(-150f, 0f, 0f);
                        _rewardObjs2[1].gameObject.transform.localPosition = new Vector3(150f, 0f, 0f);

                        _rewardObjs2[0].Setup(_rewardObjs[0].SlotInfo);
                        _rewardObjs2[1].Setup(_rewardObjs[1].SlotInfo);
                    }
                    else if (_rewardObjs[0] != null)
                    {
                        _rewardObjs2[1].gameObject.SetActive(false);
                        _rewardObjs2[0].gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);

                        _rewardObjs2[0].Setup(_rewardObjs[0].SlotInfo);
                    }
                    else
                    {
                        _rewardObjs2[0].gameObject.SetActive(false);
                        _rewardObjs2[1].gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);

                        _rewardObjs2[1].Setup(_rewardObjs[1].SlotInfo);
                    }

                    // The tomorrow panel is shown only when CreatePrefabObjs found a row after
                    // today.
                    if(_objTomorrowReward != null && _tomorrowRewardSlot != null)
                    {
                        if(_tomorrowRewardData != null)
                        {
                            _objTomorrowReward.gameObject.SetActive(true);

                            _tomorrowRewardSlot.Setup(_tomorrowRewardData);
                        }
                        else
                        {
                            _objTomorrowReward.gameObject.SetActive(false);
                        }
                    }

                    _state = State.kShowReward;
                break;
            // Shows the grid without the timed stamp animation. Today's slot is stamped at once,
            // and the close button and unblocked input are enabled immediately.
            case DailyRewardUI.State.kShowTodayFirst:
                {
                    if (_isFirstTime)
                    {
                        if (null != ClientSocket.Instance &&
                            ClientSocket.Instance._loginResult != null &&
                            ClientSocket.Instance._loginResult.dailyReward != null)
                        {
                            _packetResult = ClientSocket.Instance._loginResult.dailyReward;

                                if (LoadData())
                                {
                                    _stages[0].SetActive(true);

                                    // Unlike kTodayFirst, this title is formatted with the
                                    // packet's month as its first argument.
                                    _titleLabel.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("DailyRewardUI_BackTitle_Label"), _packetResult.month);

                                    if (DailyRewardUI.MaxDailyReward < _packetResult.login_count)
                                    {
                                        _explainLabel.text
                                            = InGameMessageTable.GetPropertyFromLanguage("DailyRewardUI_Stage1_StateExplain_Label2");
                                    }
                                    else
                                    {
                                        _explainLabel.text
                                            = InGameMessageTable.GetPropertyFromLanguage("DailyRewardUI_Stage1_StateExplain_Label1");
                                    }

                                    if (CreatePrefabObjs() == false)
                                    {
                                        SwitchState(DailyRewardUI.State.kDone);
                                        break;
                                    }

                                    if (_rewardObjs[0] != null)
                                    {
                                        _rewardObjs[0].SwitchState(DailyRewardUISlot.State.kStamp);
                                    }

                                    if (_btnClose != null)
                                    {
                                        if (_btnClose.gameObject.activeSelf == false)
                                        {
                                            _btnClose.gameObject.SetActive(true);
                                        }
                                    }

                                    if (_colliderPreventClick != null)
                                    {
                                        if (_colliderPreventClick.enabled == true)
                                        {
                                            _colliderPreventClick.enabled = false;
                                        }
                                    }

                                    _isFirstTime = false;
                                }
                                else
                                {
                                    SwitchState(DailyRewardUI.State.kDone);
                                }
                        }
                        else
                        {
                            SwitchState(DailyRewardUI.State.kDone);
                        }
                    }
                    else
                    {
                        // The grid already exists from an earlier build, so only stage visibility,
                        // today's stamp and the controls are restored.
                        _stages[0].SetActive(true);
                        _stages[1].SetActive(false);

                        if (_rewardObjs[0] != null)
                        {
                            _rewardObjs[0].SwitchState(DailyRewardUISlot.State.kStamp);
                        }

                        if (_btnClose != null)
                        {
                            if (_btnClose.gameObject.activeSelf == false)
                            {
                                _btnClose.gameObject.SetActive(true);
                            }
                        }

                        if (_colliderPreventClick != null)
                        {
                            if (_colliderPreventClick.enabled == true)
                            {
                                _colliderPreventClick.enabled = false;
                            }
                        }
                    }

                    _state = state;
                }
                break;
            // Chooses the hide path by the previous phase: a ShowTodayFirst session only
            // deactivates the object, and any other phase goes through Hide.
            case DailyRewardUI.State.kDone:
                {
                    if (_state != State.kShowTodayFirst)
                    {
                        Hide();
                    }
                    else
                    {
                        HideTodayFirst();
                    }

                    _state = State.kDone;
                }
                break;
            // Final grid phase when no stamp animation is pending. The tap area is enabled with a
            // closing text, and the next TouchClose ends the popup.
            case DailyRewardUI.State.kComplete:
                {
                    _touchClose.SetActive(true);
                    _touchCloseText.text = InGameMessageTable.GetPropertyFromLanguage("DailyREwardUI_Stage1_TouchClose_Text");

                    _state = State.kComplete;
                }
                break;

            // Reached only for values outside the declared members, such as a cast integer.
            default:
                _state = State.Unknown;
                break;
        }
    }

    private void OnUpdateStart()
    {
        _isUpdate = false;
    }

    private void OnUpdateFinish()
    {
        _isUpdate = true;
    }

    /// <summary>
    /// Selects rows whose Monthly equals the packet's month, whose UseData is 1 and whose
    /// LoginCount is non-zero; Array.FindAll keeps the table order. The result is also stored in
    /// _isLoadData. It returns false when the table's DataList is null, and an empty selection is
    /// turned away later by CreatePrefabObjs.
    /// </summary>
    private bool LoadData()
    {
        if (Table<DailyRewardTableData>.DataList != null)
        {
            _dailyRewards = Array.FindAll<DailyRewardTableData>(Table<DailyRewardTableData>.DataList, (day) =>
            {
                return day.Monthly == _packetResult.month && day.UseData == 1 && day.LoginCount != 0;
            });

            int count = _dailyRewards.Length;

            if (0 > count &&
                count != DailyRewardUI.MaxDailyReward)
            {
                return _isLoadData = false;
            }

            return _isLoadData = true;
        }
        else
        {
            return _isLoadData = false;
        }
    }

    /// <summary>
    /// Rebuilds the day grid from _dailyRewards and marks each slot against login_count. Days are
    /// numbered by processedCount + 1, counting only non-null rows in order. Example with
    /// login_count 5: days 1 to 4 are stamped, day 5 becomes today and _rewardObjs[0], day 6's row
    /// becomes _tomorrowRewardData, and later days stay normal. With login_count 28 there is no
    /// tomorrow row; above the row count every slot is stamped and no today is set.
    /// </summary>
    private bool CreatePrefabObjs()
    {
        if (_dailyRewardPrefab != null &&
            _dailyPosition != null &&
            0 < _dailyRewards.Length)
        {
            if (_dailyPosition.transform.childCount > 0)
            {
                // Children are gathered into a list first, because detaching them while walking
                // GetChild would shift the indices and shrink childCount.
                List<Transform> childList = new List<Transform>();

                for (int i = 0; i < _dailyPosition.transform.childCount; i++)
                {
                    Transform child = _dailyPosition.transform.GetChild(i);
                    childList.Add(child);
                }

                for (int i = 0; i < childList.Count; i++)
                {
                    // Detaching before Destroy removes the old slot from the hierarchy at once,
                    // since Destroy only takes effect at the end of the frame. The table
                    // reposition below then sees only the new slots.
                    childList[i].parent = null;
                    GameObject.Destroy(childList[i].gameObject);
                }
            }

            GameObject rewardObj;
            DailyRewardUISlot slot;

            int maxRewardCount = DailyRewardUI.MaxDailyReward;
            int processedCount = 0;

            _tomorrowRewardData = null;

            // Caps the grid at 28 slots, or fewer when the month has fewer rows.
            if (_dailyRewards.Length < maxRewardCount)
            {
                maxRewardCount = _dailyRewards.Length;
            }

            for (int i = 0; i < maxRewardCount; i++)
            {
                if (_dailyRewards[i] != null)
                {
                    // NGUITools.AddChild instantiates the prefab under the grid parent. The prefab
                    // must carry a DailyRewardUISlot, since its component is used without a check.
                    rewardObj = NGUITools.AddChild(_dailyPosition, _dailyRewardPrefab);

                    slot = rewardObj.GetComponent<DailyRewardUISlot>();

                    slot.Setup(_dailyRewards[i]);

                    if (processedCount + 1 < _packetResult.login_count)
                    {
                        slot.SwitchState(DailyRewardUISlot.State.kStamp);
                    }
                    else if (processedCount + 1 == _packetResult.login_count)
                    {
                        _rewardObjs[0] = slot;
                        slot.SwitchState(DailyRewardUISlot.State.kToday);
                    }
                    else if (processedCount + 1 == _packetResult.login_count + 1)
                    {
                        _tomorrowRewardData = _dailyRewards[i];
                    }

                    processedCount++;
                }
            }
        }
        else
        {
            return false;
        }

        // Lays out the new children; this runs only on the success path.
        _dailyRewardPrefabTable.Reposition();

        return true;
    }

    private void ClearStage()
    {
        if (_stages != null)
        {
            for (int i = 0; i < _stages.Length; i++)
            {
                _stages[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Timed stamp sequence for kTodayFirst: a one-second delay, then today's stamp motion and two
    /// more seconds, after which the tap area appears so TouchClose can advance. Without a today
    /// slot only the one-second wait happens.
    /// </summary>
    IEnumerator PlayStamp()
    {
        yield return new WaitForSeconds(1f);

        if (_rewardObjs[0] != null)
        {
            _rewardObjs[0].PlayDailyStampMotion();
            yield return new WaitForSeconds(2f);
        }

        _touchClose.SetActive(true);
        yield return true;
    }

    /// <summary>
    /// Handler for the tap area; each tap moves the popup forward one step. From kTodayFirst with
    /// stage 1 still hidden it opens the showcase. From kShowTodayFirst or kComplete, or once the
    /// showcase is active, it ends with kDone. Nothing happens unless at least two stages exist and
    /// stage 1 is set.
    /// </summary>
    public void TouchClose()
    {
        if (_stages != null && 1 < _stages.Length)
        {
            if (_stages[1] != null)
            {
                if (_touchClose != null)
                {
                    _touchClose.SetActive(false);
                }

                // 상태에 따라서 분할한다.
                if (_state == State.kShowTodayFirst || _state == State.kComplete || _stages[1].activeSelf == true)
                {
                    SwitchState(DailyRewardUI.State.kDone);
                }
                else
                {
                    SwitchState(DailyRewardUI.State.kShowReward);
                }
            }
        }
    }
}
