/*
 * Runs the friend window, which switches between a game-friend panel and a follow-friend panel and
 * keeps "new" badge sprites in step with flags pushed in from outside. Show localizes the labels
 * once, activates the window, copies _newSignStatus onto the badge sprites and then re-shows the
 * panel of the last chosen tab. Tab toggles call OnTabChanged, which passes the checked index to
 * OnClickTab. OnClickTab swaps the panels and clears the badge that belongs to the tab just left.
 * SetNewSign groups flags by an update stamp, and a new stamp wipes the earlier group. The
 * team-management button refreshes three inventories in turn before opening the team screen.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class FriendUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static FriendUI Instance;

    public GameObject _uiObj;
    public GameFriendUI _gameFriendUI;
    public FollowFriendUI _followFriendUI;

    /// <summary>
    /// Indexed by FriendTabEnum, and OnTabChanged reads the first kMaxTab entries, so the array
    /// needs at least two.
    /// </summary>
    public UIToggle[] _toggle;

    public UILabel _staticLabel_Tab_GameFriend_InFocus;
    public UILabel _staticLabel_Tab_GameFriend_OutFocus;
    public UILabel _staticLabel_Tab_FollowFriend_InFocus;
    public UILabel _staticLabel_Tab_FollowFriend_OutFocus;

    public GameObject _btn_stoneAllSend;
    public UILabel _Txt_stoneAllSend;

    public UIInput _inPut_SerchFriend;

    /// <summary>
    /// Indexed by NewSignType, which has three entries. CheckNewSign() only syncs them when the
    /// length is exactly kMax.
    /// </summary>
    public UISprite[] _spriteNewSigns;

    enum FriendTabEnum
    {
        kGameFriend = 0,
        kFollowFriend,
        kMaxTab
    }
    public enum NewSignType
    {
        kFriendNew = 0,
        kFriendRequestNew,
        kFriendRequestExist,
        kMax,
    }

    /// <summary>
    /// Stamp of the current batch of flags. SetNewSign clears every flag when a call brings a
    /// different stamp.
    /// </summary>
    private long _updateTime = 0;
    private bool _isFirstShow = true;
    /// <summary>
    /// One flag per NewSignType. These are only copied onto the sprites when CheckNewSign() runs.
    /// </summary>
    private bool[] _newSignStatus = new bool[(int)NewSignType.kMax];
    /// <summary>
    /// -1 means no tab has been picked yet. After each change both fields hold the same index.
    /// </summary>
    int _prevTabIndex = -1;
    int _curTabIndex = -1;

    void Awake()
    {
        Instance = this;
        // The window starts hidden. Awake has already set Instance, so callers can reach it before
        // the first Show.
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        _uiObj.SetActive(true);
    }

    void Localization()
    {
        _staticLabel_Tab_GameFriend_InFocus.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Tab_GameFriend_InFocus");
        _staticLabel_Tab_GameFriend_OutFocus.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Tab_GameFriend_OutFocus");
        _staticLabel_Tab_FollowFriend_InFocus.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Tab_FollowFriend_InFocus");
        _staticLabel_Tab_FollowFriend_OutFocus.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Tab_FollowFriend_OutFocus");

        _Txt_stoneAllSend.text = InGameMessageTable.GetPropertyFromLanguage("Txt_StoneAllSend");

        _inPut_SerchFriend.defaultText = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SearchFriend_1");
    }

    public void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }
        gameObject.SetActive(true);

        // Badges are synced before the tab panel is re-shown, so they reflect the flags as they
        // were when the window opened.
        CheckNewSign();

        // After any tab click _prevTabIndex equals _curTabIndex. Reopening therefore re-shows that
        // panel through UpdateTab, because OnClickTab would ignore the unchanged index.
        if (0 <= _prevTabIndex)
        {
            UpdateTab();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void OnTabChanged()
    {
        // The first checked toggle wins. If no toggle is checked, nothing changes.
        for (int i = 0; i < (int)FriendTabEnum.kMaxTab; ++i)
        {
            if (_toggle[i].value)
            {
                OnClickTab(i);
                break;
            }
        }
    }
    void OnClickTab(int tabIndex)
    {
        // Clicking the tab that is already open does nothing, so its panel is not shown again.
        if (tabIndex != _curTabIndex)
        {
            _curTabIndex = tabIndex;

            switch ((FriendTabEnum)tabIndex)
            {
                case FriendTabEnum.kGameFriend:
                    _gameFriendUI.Show();
                    _followFriendUI.Hide();

                    _btn_stoneAllSend.gameObject.SetActive(true);
                    break;
                case FriendTabEnum.kFollowFriend:
                    _gameFriendUI.Hide();
                    _followFriendUI.Show();

                    _btn_stoneAllSend.gameObject.SetActive(false);
                    break;
            }

            // Runs before _prevTabIndex is updated, so it clears the badge of the tab being left.
            // Going from follow (1) to game (0) passes 1, which hides kFriendRequestNew. On the
            // very first click the value is -1 and nothing is cleared.
            CheckNewSign(_prevTabIndex);

            _prevTabIndex = tabIndex;
        }
    }
    void UpdateTab()
    {
        if (0 <= _curTabIndex)
        {
            switch ((FriendTabEnum)_curTabIndex)
            {
                case FriendTabEnum.kGameFriend:
                    _gameFriendUI.Show();
                    break;
                case FriendTabEnum.kFollowFriend:
                    _followFriendUI.Show();
                    break;
            }
        }
    }

    void CheckNewSign()
    {
        // The whole sync is skipped if the array is null or has the wrong length. Null entries
        // inside it are skipped one by one.
        if (null != _spriteNewSigns && (int)NewSignType.kMax == _spriteNewSigns.Length)
        {
            for (int i = 0; i < _spriteNewSigns.Length; ++i)
            {
                if (null != _spriteNewSigns[i])
                {
                    // SetActive is only called when the sprite's state differs from the flag.
                    if (_newSignStatus[i])
                    {
                        if (false == _spriteNewSigns[i].gameObject.activeSelf)
                        {
                            _spriteNewSigns[i].gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (_spriteNewSigns[i].gameObject.activeSelf)
                        {
                            _spriteNewSigns[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }
    public void CheckNewSign(int prevTabIdx)
    {
        if (0 <= prevTabIdx)
        {
            switch ((FriendTabEnum)prevTabIdx)
            {
                case FriendTabEnum.kFollowFriend:

                    // Leaving the follow tab hides the request-new badge and then re-derives the
                    // request-exist badge from the pending request list.
                    if (_spriteNewSigns[(int)NewSignType.kFriendRequestNew].gameObject.activeSelf)
                    {
                        _spriteNewSigns[(int)NewSignType.kFriendRequestNew].gameObject.SetActive(false);
                    }

                    CheckFriendRequestSign();
                    break;
                case FriendTabEnum.kGameFriend:

                    if (_spriteNewSigns[(int)NewSignType.kFriendNew].gameObject.activeSelf)
                    {
                        _spriteNewSigns[(int)NewSignType.kFriendNew].gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }

    public void SetNewSign(NewSignType signType, bool value, long updateTime)
    {
        // Example: two calls with stamp 100 can both set flags. A later call with stamp 101 resets
        // all three flags and then sets only its own.
        if (updateTime != _updateTime)
        {
            _updateTime = updateTime;

            for (int i = 0; i < _newSignStatus.Length; ++i)
            {
                _newSignStatus[i] = false;
            }
        }

        // kMax and out-of-range values change nothing, though a differing stamp still resets the
        // flags first.
        if (NewSignType.kMax != signType && (int)signType < _newSignStatus.Length)
        {
            _newSignStatus[(int)signType] = value;
        }
    }
    public bool GetNewSign(NewSignType signType)
    {
        // kMax returns false. Every other value indexes the flag array directly.
        if (NewSignType.kMax != signType)
        {
            return _newSignStatus[(int)signType];
        }

        return false;
    }

    public void EnableFriendNewSign()
    {
        // Only turns the sprite on. _newSignStatus is left as it is, so the next CheckNewSign()
        // may hide it again.
        if (null != _spriteNewSigns[(int)NewSignType.kFriendNew] &&
            false == _spriteNewSigns[(int)NewSignType.kFriendNew].gameObject.activeSelf)
        {
            _spriteNewSigns[(int)NewSignType.kFriendNew].gameObject.SetActive(true);
        }
    }
    public void CheckFriendRequestSign()
    {
        if (null != UserInfo.Instance &&
            null != UserInfo.Instance.FriendRequestList.friend_request_list &&
            null != _spriteNewSigns[(int)NewSignType.kFriendRequestExist])
        {
            // The badge is visible exactly when the pending request list is non-empty.
            if (0 < UserInfo.Instance.FriendRequestList.friend_request_list.Length)
            {
                if (false == _spriteNewSigns[(int)NewSignType.kFriendRequestExist].gameObject.activeSelf)
                {
                    _spriteNewSigns[(int)NewSignType.kFriendRequestExist].gameObject.SetActive(true);
                }
            }
            else
            {
                if (_spriteNewSigns[(int)NewSignType.kFriendRequestExist].gameObject.activeSelf)
                {
                    _spriteNewSigns[(int)NewSignType.kFriendRequestExist].gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnClickTeamManage()
    {
        // Both calls use the string name, so a second click restarts the wait instead of running
        // two copies side by side.
        StopCoroutine("CoWaitClickFormationTab");
        StartCoroutine("CoWaitClickFormationTab");
    }
    IEnumerator CoWaitClickFormationTab()
    {
        // Requests the hero, equip and item inventories one after another. Each request is polled
        // every 0.1 s until its IsUpdate is true before the next one is sent. If any of the three
        // instances is missing, no refresh happens and the team screen opens at once.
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
        }
        // Always opens with kAdvQuest and the Normal formation view.
        TeamManageUI.Instance.Show(BattleTypeEnum.kAdvQuest, TeamFormationShowType.Normal);
    }
    void AfterDel(object obj)
    {
    }

    /// <summary>
    /// 영웅 관리 다녀 왔을 때의 처리(개별UI 초기화될 수 있기 때문에 개별 UI 상세 호출 필요)
    /// </summary>
    public void OnAfterHeroManagement()
    {
        // Sets the top bar first; Show then re-syncs the badges and re-shows the remembered tab
        // panel.
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kFriendUI);

        Show();
    }
}
