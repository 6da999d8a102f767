/*
 * Shows the PvP arena reward screen with three tabs: group ranking rewards, join-count rewards and
 * the grade graph. Show hides the arena info, rank and top-info UI, localizes labels once, and
 * opens on the group tab. Tab clicks go through OnClickMenu to SwitchState, which toggles the
 * three panels and has SettingList fill a list. Each list is built from its reward table only
 * once, sorted by ID, and kept. The grade tab instead marks the player's current season group on
 * the graph, and Escape or the back button reopens the main arena UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvpArenaRewardList : MonoBehaviour
{
    /// <summary>
    /// Tabs of the screen; SwitchState acts on GROUP, JOIN_COUNT and GRAPH and does nothing for
    /// UNKNOWN or MAX.
    /// </summary>
    public enum RewardState
    {
        UNKNOWN = -1,

        GROUP = 0,

        JOIN_COUNT = 1,

        GRAPH = 2,

        MAX = 3,
    };

    public static PvpArenaRewardList Instance;

    public GameObject _uiObj;                  //UI의 Root용 오브젝트
    public GameObject _groupRankList;          //그룹별 순위 오브젝트
    public GameObject _allRankList;            //참가횟수 순위 오브젝트
    public GameObject _itemPrefab;             //아이템 Prefab

    public GameObject _tab_GroupRank;          //그룹별순위 탭 버튼
    public GameObject _tab_AllRank;            //참가횟수 탭 버튼
    public GameObject _tab_RankGrade;          //친선전 등급제도 탭 버튼

    public GameObject _viewGradeGraph;         //등급제도 그래프 오브젝트
    public GameObject _myGradePosition;        //내 등급 표시 오브젝트

    public UILabel _label_Title;               //UI Title

    public UISprite _myGradeIcon;
    public UILabel _myGradeText;
    /// <summary>
    /// Icon positions on the grade graph, indexed 0 to 9 by PrcMyGradePosition, so at least ten
    /// entries are needed.
    /// </summary>
    public Transform[] _gradeIconTransforms;

    /// <summary>
    /// Current tab; SettingList reads this, not its argument, to decide which table to fill.
    /// </summary>
    public PvpArenaRewardList.RewardState _state = PvpArenaRewardList.RewardState.UNKNOWN;
    public int _rewardListCount;
    public UILabel _label_tab_rank_group;
    public UILabel _label_tab_rank_all;
    public UILabel _label_tab_grade_graph;
    /// <summary>
    /// Localization writes indices 0 through 9 directly, so this array needs at least ten elements;
    /// only null elements are skipped.
    /// </summary>
    public UILabel[] _label_grade_name;
    public UILabel[] _label_grade_score;
    public UITable _groupListTable;
    public UITable _joinCountListTable;

    bool _isFirstShow = true;

    void Awake()
    {
        // A second instance destroys its own GameObject and leaves the existing Instance in place.
        if (Instance)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    void Start()
    {
        _uiObj.SetActive(true);

        // All three tab buttons share OnClickMenu, which tells them apart by GameObject name.
        UIEventListener.Get(_tab_GroupRank).onClick = OnClickMenu;
        UIEventListener.Get(_tab_AllRank).onClick = OnClickMenu;
        UIEventListener.Get(_tab_RankGrade).onClick = OnClickMenu;
    }
    void Localization()
    {
        if( _label_tab_rank_group != null )
            _label_tab_rank_group.text = InGameMessageTable.GetPropertyFromLanguage("PvpRewardListUI_RankReward");
        if( _label_tab_rank_all != null )
            _label_tab_rank_all.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_JoinTitle");
        if (_label_tab_grade_graph != null)
            _label_tab_grade_graph.text = InGameMessageTable.GetPropertyFromLanguage("TextPvpRankGrade");

        if(_label_grade_name[0] != null)
            _label_grade_name[0].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade01");
        if(_label_grade_name[1] != null)
            _label_grade_name[1].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade02");
        if (_label_grade_name[2] != null)
            _label_grade_name[2].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade03");
        if (_label_grade_name[3] != null)
            _label_grade_name[3].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade04");
        if (_label_grade_name[4] != null)
            _label_grade_name[4].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade05");
        if (_label_grade_name[5] != null)
            _label_grade_name[5].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade06");
        if (_label_grade_name[6] != null)
            _label_grade_name[6].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade07");
        if (_label_grade_name[7] != null)
            _label_grade_name[7].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade08");
        if (_label_grade_name[8] != null)
            _label_grade_name[8].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade09");
        if (_label_grade_name[9] != null)
            _label_grade_name[9].text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade10");
    }
    void Update()
    {
        // Checked every frame while active, so Escape acts like the back button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnClickBack();
        }
    }

    public void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }
        gameObject.SetActive(true);

        PvpArenaInfoUI.Instance.Hide();
        PvpArenaRankUI.Instance.Hide();
        TopInfoUI.Instance.Hide();

        // Every Show resets to the group tab and checks its toggle, whichever tab was open before.
        _state = RewardState.GROUP;

        SwitchState(_state);
        _tab_GroupRank.GetComponent<UIToggle>().value = true;

        _label_Title.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_RewardTitle"), InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TopInfo_PvpArena"));
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickBack()
    {
        gameObject.SetActive(false);
        PvpArenaManager.Instance.ShowPvpArenaUI();
    }

    public void OnClickMenu(GameObject obj)
    {
        // Names must match the tab objects exactly; an unmatched name changes nothing.
        switch (obj.name)
        {
            case "Tab_GroupRank":
                _state = RewardState.GROUP;
                SwitchState(_state);
                break;
            case "Tab_AllRank":
                _state = RewardState.JOIN_COUNT;
                SwitchState(_state);
                break;
            case "Tab_RankGrade":
                _state = RewardState.GRAPH;
                SwitchState(RewardState.GRAPH);
                // The graph tab also marks the player's grade from the current season group.
                PrcMyGradePosition(PvpArenaManager.Instance._pvpArenaInfo.cur_season_group);
                break;
        }
    }

    /// <summary>
    /// 상태에 따라 오브젝트를 보여주는 함수
    /// </summary>
    public void SwitchState(PvpArenaRewardList.RewardState state)
    {
        // Each case turns off the other two panels before enabling its own, so one panel shows at
        // a time; GRAPH builds no list.
        switch (state)
        {
            case PvpArenaRewardList.RewardState.GROUP:
                _viewGradeGraph.gameObject.SetActive(false);   //등급제도 그래프를 Active=False
                _allRankList.gameObject.SetActive(false);      //참가횟수 순위를 Active=False

                _groupRankList.gameObject.SetActive(true);     //그룹별 순위를 Active=True
                SettingList(_groupRankList);

                break;
            case PvpArenaRewardList.RewardState.JOIN_COUNT:
                _viewGradeGraph.gameObject.SetActive(false);   //등급제도 그래프를 Active=False
                _groupRankList.gameObject.SetActive(false);    //그룹별 순위를 Active=False

                _allRankList.gameObject.SetActive(true);       //참가횟수 순위를 Active=True
                SettingList(_allRankList);
                break;
            case PvpArenaRewardList.RewardState.GRAPH:
                _allRankList.gameObject.SetActive(false);      //참가횟수 순위를 Active=False
                _groupRankList.gameObject.SetActive(false);    //그룹별 순위를 Active=False

                _viewGradeGraph.gameObject.SetActive(true);    //등급제도 그래프를 Active=True
                break;
        }
    }

    /// <summary>
    /// 각 리스트를 세팅하는 함수
    /// </summary>
    /// <param name="rewardList">그룹별 순위 또는 참가횟수 순위</param>
    private void SettingList(GameObject rewardList)
    {
        // The branch follows _state, set by the caller before SwitchState; rewardList is used only
        // to find its ViewPort and ViewportDummy children.
        if (_state == RewardState.GROUP)
        {
            if (_groupListTable != null)
            {
                // A table that already has children was built on an earlier visit; returning keeps
                // tab switches from adding duplicate items.
                if (_groupListTable.transform.childCount > 0)
                {
                    return;
                }

                Transform scrollView = rewardList.transform.FindChild("ViewPort");
                if (scrollView != null)
                {
                    // Before the first fill the ViewPort is placed at local y -267, keeping its x.
                    scrollView.localPosition = new Vector3(scrollView.localPosition.x, -267f, 0);
                }

                // Rewards for the player's current season group, with 1 as the first argument; the
                // list is then put in ascending ID order.
                List<PvPRankRewardtableData> status = PvPRankRewardtable.GetPvPRankGroupList(1, PvpArenaManager.Instance._pvpArenaInfo.cur_season_group);
                status.Sort(pvpRankGroupSort);

                if (_groupListTable != null && status != null)
                {
                    for (int i = 0; i < status.Count; i++)
                    {
                        PvpTeamRewardListItem obj = NGUITools.AddChild(_groupListTable.gameObject, this._itemPrefab).GetComponent<PvpTeamRewardListItem>();
                        obj.Set(status[i]);
                    }
                }
                // The ViewportDummy collider is on only with more than eight items: 8 items leave
                // it off, 9 turn it on.
                if (status.Count <= 8)
                    rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = false;
                else
                    rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = true;


                // Reposition lays out the newly added children in the UITable.
                _groupListTable.Reposition();
            }
        }
        else if (_state == RewardState.JOIN_COUNT)
        {

            if (_joinCountListTable.transform.childCount > 0)
            {
                return;
            }
            List<PvPJoinRewardTableData> status = PvPJoinRewardTable.GetPvPJoinCountList(1);
            // Join-count rewards come from PvPJoinRewardTable with argument 1 and get the same
            // ascending ID order.
            status.Sort(pvpJoinCountSort);

            if (_joinCountListTable != null && status != null)
            {
                for (int i = 0; i < status.Count; i++)
                {
                    PvpTeamRewardListItem obj = NGUITools.AddChild(_joinCountListTable.gameObject, _itemPrefab).GetComponent<PvpTeamRewardListItem>();
                    obj.Set(status[i]);
                }
            }
            if (status.Count <= 8)
                rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = false;
            else
                rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = true;



            _joinCountListTable.Reposition();

        }
    }

    /// <summary>
    /// Ascending by ID, with equal IDs comparing as 0; IDs 5, 2, 9 sort to 2, 5, 9. List.Sort is
    /// not stable, so equal IDs may swap places.
    /// </summary>
    int pvpRankGroupSort(PvPRankRewardtableData a, PvPRankRewardtableData b)
    {
        if (a.ID < b.ID)
        {
            return -1;
        }
        else if (a.ID > b.ID)
        {
            return 1;
        }
        return 0;
    }

    int pvpJoinCountSort(PvPJoinRewardTableData a, PvPJoinRewardTableData b)
    {
        if (a.ID < b.ID)
        {
            return -1;
        }
        else if (a.ID > b.ID)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// 등급제도에서 자신의 등급을 해당 등급에 표시시키는 함수
    /// </summary>
    public void PrcMyGradePosition(int myGrade)
    {
        // Season groups are offset by 1001: group 1004 gives index 3, and groups outside 1001 to
        // 1010 leave the marker where it is.
        myGrade = myGrade - 1001;
        if (myGrade >= 0 && myGrade <= 9)
        {
            // The marker is placed 0.3 world units above the grade icon, then tweened for 0.6
            // seconds to 20 local units lower in ping-pong style, so it moves back and forth
            // between the two heights.
            _myGradePosition.transform.position = _gradeIconTransforms[myGrade].position + new Vector3(0f, 0.3f, 0f);
            TweenPosition tween = TweenPosition.Begin(_myGradePosition, 0.6f, new Vector3(_myGradePosition.transform.localPosition.x, _myGradePosition.transform.localPosition.y - 20f, 0));
            tween.style = UITweener.Style.PingPong;
        }
    }
}
