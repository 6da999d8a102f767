/*
 * Runs a two-tab PvP team reward screen that shows either rank rewards for the player's current
 * season group or rewards by join count. Show localizes the tab labels on first use, hides the
 * team info, rank and top info panels, resets the state to GROUP and sets the title. A tab click
 * goes through OnClickMenu to SwitchState, which turns on one list container and rebuilds its rows
 * in SettingList from the reward tables. SwitchState then puts the viewport back to its start
 * position and asks the table to reposition. The first component to wake becomes the static
 * Instance, and later copies destroy themselves.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvpTeamRewardList : MonoBehaviour
{
	public static PvpTeamRewardList Instance;

	public GameObject _uiObj;		//청구 리스트 UI

	public UILabel _label_Title;	//타이틀

	public GameObject _groupRankList;	//조별 리스트
	public GameObject _allRankList;		//전체 리스트
	public GameObject _itemPrefab;

	public GameObject _tab_GroupRank;	//조 탭 버튼
	public GameObject _tab_AllRank;		//전체 탭 버튼

	public int _rewardListCount;		//보상 리스트 카운트

	public UILabel _label_tab_rank_group;
	public UILabel _label_tab_rank_all;

	public UITable _listRankTable;
	public UITable _listJoinTable;

	/// <summary>
	/// Makes sure Localization runs only on the first Show, because the tab label text does not
	/// change after that.
	/// </summary>
	bool _isFirstShow = true;

	/// <summary>
	/// GROUP matches the group rank tab and JOIN_COUNT matches the join count tab. UNKNOWN holds
	/// until Show sets GROUP. SwitchState and SettingList take no action for any other value.
	/// </summary>
	public enum RewardState
	{
		UNKNOWN = -1,
		GROUP = 0,
		JOIN_COUNT = 1,
		MAX = 3
	}

	public RewardState _state = RewardState.UNKNOWN;

	void Awake()
	{
		if( Instance )
		{
			// The whole GameObject is destroyed, not only this component, so a duplicate panel
			// leaves the scene along with it.
			Destroy(this.gameObject);
			return;
		}

		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		_uiObj.SetActive(true);

		// Both tabs share one handler. OnClickMenu tells them apart by GameObject name, so
		// renaming "Tab_GroupRank" or "Tab_AllRank" in the scene stops that tab from switching.
		UIEventListener.Get(_tab_GroupRank).onClick = OnClickMenu;
		UIEventListener.Get(_tab_AllRank).onClick		= OnClickMenu;
	}

	void Localization()
	{
		if(_label_tab_rank_group != null)
		{
			_label_tab_rank_group.text = InGameMessageTable.GetPropertyFromLanguage("PvpRewardListUI_RankReward");
		}

		if(_label_tab_rank_all != null)
		{
			_label_tab_rank_all.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_JoinTitle");
		}
	}

	//보상 리스트 UI 오픈
	public void Show()
	{

		if(_isFirstShow == true)
		{
			Localization();

			_isFirstShow = false;
		}

		gameObject.SetActive(true);

		// While the panel is open these three panels stay hidden. OnClickBack returns to the team
		// screen through PvpTeamManager.
		PvpTeamInfoUI.Instance.Hide();
		PvpTeamRankUI.Instance.Hide();
		TopInfoUI.Instance.Hide();



		// Each open starts on the group tab. Setting the toggle selects the tab visually, but this
		// method builds no list itself.
		_state = RewardState.GROUP;
		_tab_GroupRank.GetComponent<UIToggle>().value = true;

		_label_Title.text	= string.Format(InGameMessageTable.GetPropertyFromLanguage("label_PvpArena_RewardTitle"),
				InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TopInfo_PvpTeam"));
	}

	//보상 리스트 UI 숨기기
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	//보상 리스트 UI 닫기.
	public void OnClickBack()
	{
		gameObject.SetActive(false);

		PvpTeamManager.Instance.ShowPvpTeamUI();
	}

	//메뉴 클릭
	public void OnClickMenu(GameObject obj)
	{
		// A name matching neither tab leaves _state and the lists unchanged.
		switch( obj.name )
		{
		case "Tab_GroupRank":
			_state = RewardState.GROUP;
			SwitchState(_state);
			break;

		case "Tab_AllRank":
			_state = RewardState.JOIN_COUNT;
			SwitchState(_state);
			break;

		default:
			break;
		}
	}

	public void SwitchState(RewardState state)
	{
		switch( state )
		{
		case RewardState.GROUP:	
		{
			_allRankList.gameObject.SetActive(false);
			_groupRankList.gameObject.SetActive(true);

			SettingList(_groupRankList);
			break;
		}

		case RewardState.JOIN_COUNT:
		{
			_groupRankList.gameObject.SetActive(false);
			_allRankList.gameObject.SetActive(true);

			SettingList(_allRankList);
			break;
		}

		default:
			break;
		}


		// The table and viewport come from whichever container is active after the switch. If both
		// were active, the all-rank list would win because it is checked second.
		Transform viewPort = null;
		UITable table = null;
		if(_groupRankList.gameObject.activeSelf == true)
		{
			table = _groupRankList.GetComponentInChildren<UITable>();
			viewPort = _groupRankList.transform.FindChild("Viewport");
		}

		if(_allRankList.gameObject.activeSelf == true)
		{
			table = _allRankList.GetComponentInChildren<UITable>();
			viewPort = _allRankList.transform.FindChild("Viewport");
		}

		if(viewPort != null)
		{
			SpringPosition spring = viewPort.GetComponent<SpringPosition>();
			if(spring != null)
			{
				spring.enabled = false;	
			}
			// The SpringPosition is turned off first so it cannot move the viewport away again.
			// The viewport keeps its x and is set back to y -267.
			viewPort.localPosition = new Vector3(viewPort.localPosition.x, -267, 0);
		}

		if(table != null)
		{
			table.repositionNow = true;
		}
	}

	//리스트 세팅
	void SettingList(GameObject rewardList)
	{
		//보상 리스트
		if(_state == RewardState.GROUP)
		{
			if(_listRankTable != null)
			{
				// Old rows are removed before new ones are added, so clicking the tab again does
				// not stack duplicate rows.
				DestroyListItem(_listRankTable.transform);				

				// The group comes from PvpTeamManager's current team info, so _pvpTeamInfo must be
				// loaded before this tab is shown.
				List<PvPRankRewardtableData> rankList = PvPRankRewardtable.GetPvPRankGroupList(
					0,
					PvpTeamManager.Instance._pvpTeamInfo.cur_season_group
					);
				// Rows are shown in ascending ID order, so table IDs 5, 2, 9 become rows 2, 5, 9.
				rankList.Sort(pvpRankGroupSort);

				if(_listRankTable != null &&
					rankList != null)
				{
					for(int i = 0; i < rankList.Count; ++i)
					{
						PvpTeamRewardListItem newItem = NGUITools.AddChild(_listRankTable.gameObject, _itemPrefab).GetComponent<PvpTeamRewardListItem>();	

						newItem.Set(rankList[i]);
					}
				}

				// With eight or fewer rows the ViewportDummy box collider is turned off, and with
				// nine or more it is turned on. A 10-entry list enables it.
				if(rankList.Count <= 8)
				{
					rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = false;
				}
				else
				{
					rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = true;	
				}
				
				_listRankTable.repositionNow = true;
			}
		}
		//참여 횟수 보상 리스트
		else if(_state == RewardState.JOIN_COUNT)
		{
			if(_listJoinTable != null)
			{
				DestroyListItem(_listJoinTable.transform);
			}

			// The join list is loaded and sorted even when _listJoinTable is null. Only the row
			// creation checks the table.
			List<PvPJoinRewardTableData> joinCountList = PvPJoinRewardTable.GetPvPJoinCountList(0);
			joinCountList.Sort(pvpJoinCountSort);

			if(_listJoinTable != null &&
				joinCountList != null)
			{
				for(int i = 0; i < joinCountList.Count; ++i)
				{
					PvpTeamRewardListItem newItem = NGUITools.AddChild(_listJoinTable.gameObject, _itemPrefab).GetComponent<PvpTeamRewardListItem>();	

					newItem.Set(joinCountList[i]);
				}
			}

			if(joinCountList.Count <= 8)
			{
				rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				rewardList.transform.FindChild("ViewportDummy").GetComponent<BoxCollider>().enabled = true;	
			}

			_listJoinTable.repositionNow = true;
		}
	}

	/// <summary>
	/// Compares by ID only. Entries with equal IDs return 0, and List.Sort does not keep their
	/// original order.
	/// </summary>
	int pvpRankGroupSort(PvPRankRewardtableData a, PvPRankRewardtableData b)
	{
		if(a.ID < b.ID)
		{
			return -1;
		}
		else if(a.ID > b.ID)
		{
			return 1;
		}

		return 0;
	}

	int pvpJoinCountSort(PvPJoinRewardTableData a, PvPJoinRewardTableData b)
	{
		if(a.ID < b.ID)
		{
			return -1;
		}
		else if(a.ID > b.ID)
		{
			return 1;
		}

		return 0;
	}

	void DestroyListItem(Transform listTrans)
	{
		if(listTrans != null)
		{
			// Indexing by childCount works here because Unity's Destroy is deferred to the end of
			// the frame, so the children stay in place during the loop.
			for(int i = 0; i < listTrans.childCount; ++i)
			{
				GameObject obj = listTrans.GetChild(i).gameObject;

				if(obj != null)
				{
					GameObject.Destroy(obj);
				}
			}
		}
	}

	//현재 나의 등급 이름 (등급 이미지)
	public string PrcMyGradeIconName(int myGrade)
	{
		// Grade codes start at 1000: 1003 becomes "trophy_03". A code of 1012 would give
		// "trophy_012".
		return "trophy_0" + (myGrade - 1000);
	}

	//현재 나의 등급 이름 (등급 텍스트)
	public string PrcMyGradeText(int myGrade)
	{
		// Uses the same offset as the icon name: grade 1002 looks up the text key
		// "PvpTeamRankGrade02".
		return InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade0" + (myGrade - 1000));
	}

	//획득 카드 등급코드 한자리수
	public int PrcCardItemGrade10(int gradeNum)
	{
		// Returns the last digit of the code: 25 gives 5.
		int returnNum = gradeNum % 10;

		return returnNum;
	}

	//획득 카드 등급코드 두자리수
	public int PrcCardItemGrade1(int gradeNum)
	{
		// Integer division drops the last digit: 25 gives 2.
		int returnNum = gradeNum / 10;

		return returnNum;
	}
}
