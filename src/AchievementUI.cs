/*
 * Runs the achievement screen as a singleton Unity component in one of two stages: a main list or
 * a small notify popup. On the main stage it disables other active cameras until Hide, and builds
 * a filtered, sorted list of entries for the selected tab from AchieveStorage's list. It shows
 * that list through six slot objects moved under a draggable scroll camera. UpdateItemList fills
 * the entry and progress lists, UpdateProgress then reads the progress list, and Update swaps
 * slots at the list edges while scrolling. Per-tab NEW markers compare each entry's update time
 * with the tab's last click time saved in PlayerPrefs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class AchievementUI : MonoBehaviour
{
	/// <summary>
	/// Compared against each entry's KindType: kNormal entries become list slots and
	/// kAchiveProgress entries feed the progress bar instead.
	/// </summary>
	public enum KindTypeEnum
	{
		kUnknown = -1,
		kNormal = 0,
		kAchiveProgress = 1,
	}

	/// <summary>
	/// A kMain entry starts a chain and is always listed. A kSub entry is only listed when the
	/// chain walk in UpdateItemList reaches it from its main step.
	/// </summary>
	public enum MissionStep
	{
		kUnknown = -1,
		kMain = 0,
		kSub = 1,
	}

	/// <summary>
	/// Values 0 to 2 double as tab indexes and as indexes into the sign sprite arrays. All three
	/// event types share tab index 3, the value of kDailyEvent.
	/// </summary>
	public enum MissionTypeEnum
	{
		kUnknown = -1,
		kDaily = 0,
		kWeekly = 1,
		kContinue = 2,
		kDailyEvent = 3,
		kWeeklyEvent = 4,
		kContinueEvent = 5,
	}

	public enum SlotTypeEnum
	{
		kUnknown = -1,
		kProcess = 0,
		kReward = 1,
		kComplete = 2,
	}

	public enum StageTypeEnum
	{
		kUnknown = -1,
		kMain = 0,
		kNotify = 1,
	}

	/// <summary>
	/// Number of slot objects created once; the scrolling in Update removes one and adds one, so
	/// the count stays at six.
	/// </summary>
	private const int SLOT_MAX = 6;
	private const int SLOT_ONEPAGE = 3;
	private const int TAB_DAILY = 0;
	private const int TAB_WEEKLY = 1;
	private const int TAB_CONTINUE = 2;
	private const int TAB_EVENT = 3;

	/// <summary>
	/// Set by the first Awake; any later instance destroys its own game object.
	/// </summary>
	public static AchievementUI Instance;

	public GameObject[] _stages;
	public UIToggle[] _tabs;

	/// <summary>
	/// Labels are filled from the message table only on the first Show, not on each one.
	/// </summary>
	private bool _isFirstShow = true;
	private bool _isUpdate = false;
	public UIDraggableCamera _scrollCamera;
	public SpringPosition _springPosition;
	public bool _isNotify = false;

	// Localization
	public UILabel _txtMainTabDaily;			// 일일 업적
	public UILabel _txtMainTabDaily2;
	public UILabel _txtMainTabWeekly;			// 주간 업적
	public UILabel _txtMainTabWeekly2;
	public UILabel _txtMainTabContinue;			// 연속 업적
	public UILabel _txtMainTabContinue2;
	public UILabel _txtMainTabEvent;			// 이벤트 업적
	public UILabel _txtMainTabEvent2;
	public UILabel _txtMainBtnGetReward;		// 받기
	public UILabel _txt_RewardDone;				// 완료
	public UILabel[] _txt_noEvents;				// 진행중인 이벤트가 없습니다.

	public UISprite _spriteDaily;
	public UISprite _spriteWeekly;
	public UISprite _spriteContinue;
	public UISprite _spriteEvent;

	//메인
	public AchievementUI.StageTypeEnum _stageState= AchievementUI.StageTypeEnum.kUnknown;
	/// <summary>
	/// Holds a MissionTypeEnum value as an int. The event tab stores 3 (kDailyEvent), which the ==
	/// 3 branch of UpdateItemList relies on.
	/// </summary>
	private int _tabStatus = (int)AchievementUI.MissionTypeEnum.kDaily;
	public GameObject _slotRoot;
	public GameObject _slotPrefab;
	/// <summary>
	/// Entries for the current tab after filtering and sorting; indexes _curStartSlot up to
	/// _curLastSlot are the ones bound to slots.
	/// </summary>
	private List<AchieveInfo> _slotDataList = new List<AchieveInfo>();
	/// <summary>
	/// Shares AchieveStorage's list by reference; it is reassigned on each main-stage Show.
	/// </summary>
	private List<AchieveInfo> _slotDataOriginal;
	private List<AchievementUISlot> _slotList = new List<AchievementUISlot>();
	/// <summary>
	/// Vertical pitch between slots, the slot background height plus 4; computed once, so a
	/// background of 100 gives 104.
	/// </summary>
	private float _prefabHeight;
	/// <summary>
	/// Update skips its slot swapping while this is true.
	/// </summary>
	private bool _isUpdateScroll = true;
	/// <summary>
	/// Index in _slotDataList of the top slot.
	/// </summary>
	private int _curStartSlot;
	/// <summary>
	/// One past the index of the last bound entry, so the next entry to append on scroll down.
	/// </summary>
	private int _curLastSlot;

	public GameObject _progressRoot;
	public UILabel _lblProgress;
	public UILabel _lblProgressCount;			// x / x
	public UISprite _spriteProgressBar;
	public UISprite _spriteProgressBarClear;
	public UISprite _imgProgressRewardExp;
	public UILabel _lblProgressRewardExp;
	public UISprite _imgProgressRewardItem;
	public UILabel _lblProgressRewardItem;
	/// <summary>
	/// Progress-kind entries of the current tab, read by UpdateProgress.
	/// </summary>
	private List<AchieveInfo> _slotDataProgressList = new List<AchieveInfo>();

	//새로운 항목 표기
	public UISprite[]  _spriteNewSigns;			// 일일 1, 주간 2, 계속 3, 이벤트 4  (새로운 항목이 있음을 알림)
	public UISprite[]  _spriteHaveSigns;		// 진행된 인덱스의 창을 열어주면 위에 가리기용(최신 상태로 변경)
	private int[] _newSignStatus;				// 현재 미션 상태(달성, 만료)
	public UIButton _btnNewSign;				// 달성일때 버튼 활성화

	private long[] _updateTimeNewSigns;			// 서버 기준 시간

	//알림
	public UILabel _lblNotifyActorName;
	public UILabel _lblNotifyText;
	public UILabel _txtNotifyBtnOK;
	public UILabel _txtNotifyBtnMoveAchieve;
	public UILabel _txtNotifyNewAchieve;

	/// <summary>
	/// Cameras the main stage disabled; Hide re-enables them and clears the field.
	/// </summary>
	public List<Camera> _memoCamera;

	/// <summary>
	/// Unity's bool test on Instance treats a destroyed instance as absent, so a replacement can
	/// take over after the first is destroyed.
	/// </summary>
	private void Awake()
	{
		if(Instance)
		{
			Destroy(this.gameObject);
		}
		else
		{
			Instance = this;

			this.gameObject.SetActive(false);
			_stageState= AchievementUI.StageTypeEnum.kUnknown;
		}
	}

	/// <summary>
	/// Both no-event labels are indexed directly, so _txt_noEvents must hold at least two entries.
	/// </summary>
	private void Localization()
	{
		_txtMainTabDaily.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotDaily");
		_txtMainTabDaily2.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotDaily");
		_txtMainTabWeekly.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotWeekly");
		_txtMainTabWeekly2.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotWeekly");
		_txtMainTabContinue.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotContinue");
		_txtMainTabContinue2.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotContinue");
		_txtMainTabEvent.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotEvent");
		_txtMainTabEvent2.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveSlotEvent");

		_lblNotifyActorName.text = InGameMessageTable.GetPropertyFromLanguage("_txtAchieveNotifyActorName");
		_lblNotifyText.text = InGameMessageTable.GetPropertyFromLanguage("_txtAchieveNotifyText");
		_txtNotifyBtnOK.text = InGameMessageTable.GetPropertyFromLanguage("_txtAchieveNotifyBtnOK");
		_txtNotifyBtnMoveAchieve.text = InGameMessageTable.GetPropertyFromLanguage("_txtAchieveNotifyBtnMove");
		_txtNotifyNewAchieve.text = InGameMessageTable.GetPropertyFromLanguage("_txtAchieveNotifyNewAchieve");

		_txtMainBtnGetReward.text = InGameMessageTable.GetPropertyFromLanguage("_lblAchieveSlotReward");
		_txt_RewardDone.text = InGameMessageTable.GetPropertyFromLanguage("_lblAchieveSlotRewardDone");

		_txt_noEvents[0].text = InGameMessageTable.GetPropertyFromLanguage("AchievementUI_NoEvent");
		_txt_noEvents[1].text = InGameMessageTable.GetPropertyFromLanguage("AchievementUI_NoEvent");
	}

	public void Show()
	{
		Show(AchievementUI.StageTypeEnum.kMain);
	}

	public void ShowNotify()
	{
		Show(AchievementUI.StageTypeEnum.kNotify);
	}

	/// <summary>
	/// Notify popups skip the camera, lobby and data work and only swap the stage objects and hide
	/// the top info bar.
	/// </summary>
	public void Show(AchievementUI.StageTypeEnum stage)
	{
		if ( _isFirstShow == true )
		{
			Localization();
			_isFirstShow = false;
		}

		this.gameObject.SetActive(true);

		// A fresh list on every Show means only cameras disabled by this call are restored by
		// Hide.
		_memoCamera = new List<Camera>();

		if (stage == AchievementUI.StageTypeEnum.kMain)
		{

			//모든 카메라 비활성화
			Camera[] givenCamera = Camera.allCameras;

			for(int i=0;i<givenCamera.Length;i++)
			{
				// The three UI cameras and the main camera stay on; every other camera is a
				// candidate to disable.
				if((givenCamera[i].name).Equals("UI Camera1") || (givenCamera[i].name).Equals("UI Camera2") || (givenCamera[i].name).Equals("UI Camera3") || givenCamera[i].tag.Equals("MainCamera"))
				{
					continue;
				}

				// Only cameras on active objects are recorded and disabled, so Hide re-enables
				// exactly those.
				if(givenCamera[i].gameObject.activeInHierarchy)
				{
					_memoCamera.Add(givenCamera[i]);
					givenCamera[i].enabled = false;
				}
			}

			_stages[0].gameObject.SetActive(true);
			_stages[1].gameObject.SetActive(false);

			_stageState= AchievementUI.StageTypeEnum.kMain;

			if ( MainLobbyUI.Instance != null )
			{
				MainLobbyUI.Instance.Hide();
			}

			if ( TopInfoUI.Instance != null )
			{
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kAchievementUI);
			}

			// Refreshes the data source so a list rebuilt after this Show reflects the storage's
			// current list.
			if(AchieveStorage.Instance != null && AchieveStorage.Instance.InfoList != null)
			{
				_slotDataOriginal = null;
				_slotDataOriginal = AchieveStorage.Instance.InfoList;
			}

			// On the first main show the list is not rebuilt here. Six slots are created and the
			// first tab's toggle is switched on. Later shows rebuild the list and progress for the
			// tab already selected.
			if ( _slotList.Count == 0 )
			{
				CreateBasicSlot();

				_tabs[0].value = true;
			}
			else
			{
				UpdateItemList();
				UpdateProgress();
			}
		}
		else if ( stage == AchievementUI.StageTypeEnum.kNotify)
		{
			// The top info bar is hidden only if it was active, and Hide turns it back on for this
			// stage.
			_stages[0].gameObject.SetActive(false);
			_stages[1].gameObject.SetActive(true);

			_stageState= AchievementUI.StageTypeEnum.kNotify;

			if (TopInfoUI.Instance != null && TopInfoUI.Instance.gameObject.activeSelf)
			{
				TopInfoUI.Instance.Hide();
			}
		}
	}

	public void Hide()
	{
		_stages[0].gameObject.SetActive(false);
		_stages[1].gameObject.SetActive(false);

		// Reactivates the top info bar only after a notify popup, matching the hide done in Show.
		if(_stageState == AchievementUI.StageTypeEnum.kNotify && TopInfoUI.Instance != null && TopInfoUI.Instance.gameObject.activeSelf == false)
		{
			TopInfoUI.Instance.gameObject.SetActive(true);
		}

		if(_memoCamera != null && _memoCamera.Count > 0)
		{
			for(int i=0; i<_memoCamera.Count; i++)
			{
				if(_memoCamera[i] != null)
				{
					_memoCamera[i].enabled = true;
				}
			}
		}
		_memoCamera = null;

		//로비 새렛 표기
		if(_stageState != AchievementUI.StageTypeEnum.kNotify)
		{
			AchieveStorage.Instance.CheckLobbyNewSign();
		}

		_stageState= AchievementUI.StageTypeEnum.kUnknown;

		this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Slots are created inactive; UpdateItemList activates and positions the ones with data.
    /// </summary>
    private void CreateBasicSlot()
	{
		for ( int i = 0 ; i < SLOT_MAX ; i++ )
		{
			GameObject obj = NGUITools.AddChild(this._slotRoot, _slotPrefab);
			AchievementUISlot slotUI = obj.GetComponent<AchievementUISlot>();

			_slotList.Add(slotUI);

			slotUI.gameObject.SetActive(false);
		}

		if ( _slotPrefab != null && _prefabHeight <= 0)
		{
			_prefabHeight = _slotList[0]._imgBG.localSize.y + 4;
		}
	}

	/// <summary>
	/// Rebuilds the current tab's list from scratch and binds its first entries to slots starting
	/// at scroll position zero.
	/// </summary>
	public void UpdateItemList()
	{
		_isUpdateScroll = true;

		//업적 슬롯 현재 정보 초기화
		_curStartSlot = 0;
		_curLastSlot = 0;

		// The spring is stopped and the camera returned to the top, so the slot window starting at
		// entry 0 is the one in view.
		_springPosition.enabled = false;
		_scrollCamera.transform.localPosition = Vector3.zero;

		_slotDataList.Clear();

		_slotDataProgressList.Clear();

		// The event tab shows the no-event labels by default; they are hidden again once an event
		// main-step entry qualifies.
		if (_tabStatus == (int)AchievementUI.MissionTypeEnum.kDailyEvent || _tabStatus == (int)AchievementUI.MissionTypeEnum.kWeeklyEvent || _tabStatus == (int)AchievementUI.MissionTypeEnum.kContinueEvent)
		{
			_txt_noEvents[0].gameObject.SetActive(true);
			_txt_noEvents[1].gameObject.SetActive(true); 
		}
		else
		{
			_txt_noEvents[0].gameObject.SetActive(false);
			_txt_noEvents[1].gameObject.SetActive(false);
		}

		// Defaults to level 1 when account info is missing, so only level-1 achievements pass the
		// level filter.
		int accountLv = 1;

		if(UserInfo.Instance != null)
		{
			if(UserInfo.Instance.UserInfoData != null && UserInfo.Instance.UserInfoData.accountInfo != null)
			{
				accountLv = UserInfo.Instance.UserInfoData.accountInfo.level;
			}
		}

		if (_slotDataOriginal != null)
		{
			AchieveInfo temp = null;

			// All markers are cleared first, then turned back on only for tabs that have a
			// claimable entry.
			ClearNewSign();

			for ( int i = 0 ; i < _slotDataOriginal.Count ; i++ )
			{
				if( _slotDataOriginal[i] == null || _slotDataOriginal[i]._data == null || _slotDataOriginal[i]._data.IsVisible == false)
				{
					continue;
				}

				temp = _slotDataOriginal[i];
				int j,k;
				j = k = 0;

				//새로운 항목 표기
				if(temp.reward == true)
				{
					// Runs before the tab and level filters, so a claimable entry marks its own
					// tab even while another tab is shown.
					SetNewSign(temp._data.MissionType, temp.update_time);
				}

				// Entries above the account level are dropped from both lists.
				if(temp != null && temp._data != null && temp._data.AccountLevel <= accountLv )
				{
					//일일
					if( _tabStatus == 0 )
					{
						//일일
						if(temp._data.MissionType == 0)
						{
							//일반
							if ( temp._data.KindType == (int)AchievementUI.KindTypeEnum.kNormal)
							{
								 //1단계인지 확인(연계 상황에 2탄 없이 1탄만 있는 미션이던게 2탄이 추가되는 상황을 방지하기 위해 1단계 2단계 여부 따로 관리)
								 if(temp._data.Step == (int)AchievementUI.MissionStep.kMain)//1단계
								 {
									 _slotDataList.Add(temp);

									 //다음 연계 임무가 있고, 현재 달성했으면
									 if(0 < temp._data.NextMission && temp.count == temp._data.ConditionCount)
									 {
										do
										{
											// Walks forward from the main step through consecutive
											// sub steps while each one is complete and names a
											// next mission. Sub steps are looked up by position,
											// so the table must list a chain's sub steps right
											// after its main step; a chain whose last listed entry
											// is complete with a next mission stops at the end of
											// the list.
											j++;
											if(_slotDataOriginal.Count <= i+j)
											{
												break;
											}

											// k keeps the previous entry's NextMission before temp
											// moves on, so a sub step is added only when its id
											// matches its predecessor's link.
											k = temp._data.NextMission;
											temp =  _slotDataOriginal[i+j];
											if(temp != null && temp._data.Step == (int)AchievementUI.MissionStep.kSub)
											{
												if(k == temp.id)
												{
													_slotDataList.Add(temp);
												}
											}
										}while(temp != null && temp._data.Step == (int)AchievementUI.MissionStep.kSub && 0 < temp._data.NextMission && temp.count == temp._data.ConditionCount);
									 }
								 }
							}
							//진행도
							else if(temp._data.KindType == (int)AchievementUI.KindTypeEnum.kAchiveProgress)
							{
								 _slotDataProgressList.Add(temp);
							}
						}
					}
					//주간
					else if( _tabStatus == 1 )
					{
						//주간
						if(temp._data.MissionType == 1)
						{
							//일반
							if ( temp._data.KindType == (int)AchievementUI.KindTypeEnum.kNormal)
							{
								 //1단계인지 확인(연계 상황에 2탄 없이 1탄만 있는 미션이던게 2탄이 추가되는 상황을 방지하기 위해 1단계 2단계 여부 따로 관리)
								 if(temp._data.Step == (int)AchievementUI.MissionStep.kMain)//1단계
								 {
									 _slotDataList.Add(temp);

									 //다음 연계 임무가 있고, 현재 달성했으면
									 if(0 < temp._data.NextMission && temp.count == temp._data.ConditionCount)
									 {
										 do
										 {
											j++;
											if(_slotDataOriginal.Count <= i+j)
											{
												break;
											}

											k = temp._data.NextMission;
											temp =  _slotDataOriginal[i+j];
											if(temp != null && temp._data.Step == (int)AchievementUI.MissionStep.kSub)
											{
												if(k == temp.id)
												{
													_slotDataList.Add(temp);
												}
											}
										 }while(temp != null && temp._data.Step == (int)AchievementUI.MissionStep.kSub && 0 < temp._data.NextMission && temp.count == temp._data.ConditionCount);
									 }
								 }
							}
							//진행도
							else if(temp._data.KindType == (int)AchievementUI.KindTypeEnum.kAchiveProgress)
							{
								 _slotDataProgressList.Add(temp);
							}
						}
					}
					//연속
					else if( _tabStatus == 2 )
					{
						//연속
						if(temp._data.MissionType == 2)
						{
							//일반
							if ( temp._data.KindType == (int)AchievementUI.KindTypeEnum.kNormal)
							{
								 //1단계인지 확인(연계 상황에 2탄 없이 1탄만 있는 미션이던게 2탄이 추가되는 상황을 방지하기 위해 1단계 2단계 여부 따로 관리)
								 if(temp._data.Step == (int)AchievementUI.MissionStep.kMain)//1단계
								 {
									 _slotDataList.Add(temp);

									 //다음 연계 임무가 있고, 현재 달성했으면
									 if(0 < temp._data.NextMission && temp.count == temp._data.ConditionCount)
									 {
										 do
										 {
											j++;
											if(_slotDataOriginal.Count <= i+j)
											{
												break;
											}

											k = temp._data.NextMission;
											temp =  _slotDataOriginal[i+j];
											if(temp != null && temp._data.Step == (int)AchievementUI.MissionStep.kSub)
											{
												if(k == temp.id)
												{
													_slotDataList.Add(temp);
												}
											}
										 }while(temp != null && temp._data.Step == (int)AchievementUI.MissionStep.kSub && 0 < temp._data.NextMission && temp.count == temp._data.ConditionCount);
									 }
								 }
							}
							//진행도
							else if(temp._data.KindType == (int)AchievementUI.KindTypeEnum.kAchiveProgress)
							{
								 _slotDataProgressList.Add(temp);
							}
						}
					}
					//일일이벤트, 주간이벤트, 연속이벤트 미션
					else if( _tabStatus == 3 )
					{
						// Accepts MissionType 3 and above, so daily, weekly and continuing event
						// missions all land in this tab.
						if((int)AchievementUI.MissionTypeEnum.kDailyEvent <= temp._data.MissionType)
						{
							//일반
							if ( temp._data.KindType == (int)AchievementUI.KindTypeEnum.kNormal)
							{
								 //1단계인지 확인(연계 상황에 2탄 없이 1탄만 있는 미션이던게 2탄이 추가되는 상황을 방지하기 위해 1단계 2단계 여부 따로 관리)
								 if(temp._data.Step == (int)AchievementUI.MissionStep.kMain)//1단계
								 {
									 _txt_noEvents[0].gameObject.SetActive(false);
									 _txt_noEvents[1].gameObject.SetActive(false);

									 _slotDataList.Add(temp);

									 //다음 연계 임무가 있고, 현재 달성했으면
									 if(0 < temp._data.NextMission && temp.count == temp._data.ConditionCount)
									 {
										 do
										 {
											j++;
											if(_slotDataOriginal.Count <= i+j)
											{
												break;
											}

											k = temp._data.NextMission;
											temp =  _slotDataOriginal[i+j];
											if(temp != null && temp._data.Step == (int)AchievementUI.MissionStep.kSub)
											{
												if(k == temp.id)
												{
													_slotDataList.Add(temp);
												}
											}
										 }while(temp != null && temp._data.Step == (int)AchievementUI.MissionStep.kSub && 0 < temp._data.NextMission && temp.count == temp._data.ConditionCount);
									 }
								 }
							}
							//진행도
							else if(temp._data.KindType == (int)AchievementUI.KindTypeEnum.kAchiveProgress)
							{
								 _slotDataProgressList.Add(temp);
							}
						}

					}
				}
			}
		}

		// The sort also raises NEW markers as a side effect, through AchieveSort.
		_slotDataList.Sort(delegate(AchieveInfo x, AchieveInfo y)
		{
			return AchieveSort(x, y);
		});

		// Binds the first min(6, count) entries in order. With 4 entries and a pitch of 104, slots
		// sit at y 0, -104, -208 and -312, and slots 4 and 5 are hidden. _curLastSlot ends at 4.
		for ( int i = 0 ; i < _slotList.Count ; i++ )
		{
			if ( i < _slotDataList.Count && _curLastSlot < _slotDataList.Count)
			{
				_slotList[i].gameObject.SetActive(true);

				_slotList[i].transform.localPosition	= new Vector3(0 , i * -_prefabHeight ,0);
				_slotList[i].Setup(_slotDataList[_curLastSlot]);

				if ( _slotList[i].gameObject.activeSelf == false )
				{
					_slotList[i].gameObject.SetActive(true);
				}

				_curLastSlot++;
			}
			else
			{
				_slotList[i].gameObject.SetActive(false);
			}
		}

		// Three or fewer entries fit on one page. A y scale of zero keeps drags from moving the
		// camera vertically.
		if(_slotDataList.Count <= 3)
		{
			_scrollCamera.scale.y = 0.0f;
		}
		else
		{
			_scrollCamera.scale.y = 1.0f;
		}

		_isUpdateScroll = false;
	}

	/// <summary>
	/// Keeps six live slots while scrolling by removing one slot at one end and creating one at the
	/// other. It also moves the camera one pitch, so the visible content does not jump.
	/// </summary>
	public void Update()
	{
	   if(_isUpdateScroll == false && _stageState == AchievementUI.StageTypeEnum.kMain)
		{ 
			// Only scrolls down when entries remain beyond the last bound slot.
			if(_curLastSlot <  _slotDataList.Count)//LastSlot++
			{
				// With a pitch of 104, this triggers at y -208. The camera moves to -104,
				// _curStartSlot goes from 0 to 1 and _curLastSlot from 6 to 7.
				if(_scrollCamera.transform.localPosition.y <= -_prefabHeight * 2)
				{
					_springPosition.enabled = false;

					_scrollCamera.transform.localPosition	= new Vector3(0 , _scrollCamera.transform.localPosition.y + (_prefabHeight) , 0);

					// Destroy takes effect at the end of the frame, but the slot leaves the list
					// at once, so the relayout below uses the new order.
					Destroy(_slotList[0].gameObject);
					_slotList.RemoveAt(0);

					_curStartSlot++;

					GameObject newSlot = NGUITools.AddChild(this._slotRoot, _slotPrefab);
					AchievementUISlot compSlot = newSlot.GetComponent<AchievementUISlot>();

					compSlot.Setup(_slotDataList[_curLastSlot]);
					_slotList.Add(compSlot);

					_curLastSlot++;

					for ( int i = 0 ; i < _slotList.Count ; i++ )
					{
						_slotList[i].transform.localPosition	= new Vector3(0 , i * -_prefabHeight ,0);
					}
				}
			}

			// Scrolling back up rebinds the entry just above the window once the camera rises to
			// within one pitch of the top.
			if(0 < _curStartSlot)//StartSlot--
			{
				if(_scrollCamera.transform.localPosition.y >= -_prefabHeight)
				{
					_springPosition.enabled = false;
					_scrollCamera.transform.localPosition	= new Vector3(0 , _scrollCamera.transform.localPosition.y - (_prefabHeight) , 0);

					Destroy(_slotList[_slotList.Count - 1].gameObject);
					_slotList.RemoveAt(_slotList.Count - 1);

					_curLastSlot--;
					_curStartSlot--;

					GameObject newSlot = NGUITools.AddChild(this._slotRoot, _slotPrefab);
					AchievementUISlot compSlot = newSlot.GetComponent<AchievementUISlot>();

					compSlot.Setup(_slotDataList[_curStartSlot]);
					_slotList.Insert(0, compSlot);

					for ( int i = 0 ; i < _slotList.Count ; i++ )
					{
						_slotList[i].transform.localPosition	= new Vector3(0 , i * -_prefabHeight ,0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Chooses the entry shown in the progress bar. A single entry is used as is. With several, the
	/// walk starts at the main step and follows NextMission past steps that are complete and
	/// already claimed, stopping at the first step still in progress or claimable.
	/// </summary>
	public void UpdateProgress()
	{
		if(0 < _slotDataProgressList.Count)
		{
			AchieveInfo progressInfo = null;

			if(_slotDataProgressList.Count == 1)
			{
				progressInfo = _slotDataProgressList[0];
			}
			else
			{
				//일단 시작점을 찾고
				progressInfo = _slotDataProgressList.Find( infoData => infoData._data.Step == (int)AchievementUI.MissionStep.kMain);

				//서브 미션순환해주고 있나 찾아줌..
				while(progressInfo._data.ConditionCount <= progressInfo.count && progressInfo.reward == false)
				{
					if(0 < progressInfo._data.NextMission)
					{
						progressInfo = _slotDataProgressList.Find( infoData => infoData.id == progressInfo._data.NextMission);

						// A next mission id missing from the progress list hides the progress panel and
						// stops without updating the progress bar.
						if(progressInfo == null)
						{
							this._progressRoot.gameObject.SetActive(false);
							return;
						}
					}
					else
					{
						break;
					}
				}
			}

			if(progressInfo != null)
			{
				if(this._progressRoot.gameObject.activeSelf == false)
				{
					this._progressRoot.gameObject.SetActive(true);
				}

				// Undoes the cleared look left over from a previous tab before the bar is filled
				// again.
				if(this._spriteProgressBarClear.gameObject.activeSelf == true)
				{
					this._spriteProgressBarClear.gameObject.SetActive(false);
					this._lblProgressCount.gameObject.SetActive(true);
				}

				// For example, count 3 of 10 gives a fill of 0.3.
				float progressPercent = (float)progressInfo.count / (float)progressInfo._data.ConditionCount;

				this._spriteProgressBar.fillAmount = progressPercent;

                // N0 adds group separators, so 1500 of 2000 reads "1,500 / 2,000" in an en-US
                // culture.
                this._lblProgressCount.text = string.Format("{0} / {1}",progressInfo.count.ToString("N0"), progressInfo._data.ConditionCount.ToString("N0"));

                this._imgProgressRewardExp.spriteName = progressInfo._data.RewardIcon_1;
				if(this._lblProgressRewardExp != null)
				{
					if(0 < progressInfo._data.AccountEXP)
					{
						this._lblProgressRewardExp.gameObject.SetActive(true);
						this._lblProgressRewardExp.text = progressInfo._data.AccountEXP.ToString("N0");
					}
					else
					{
						this._lblProgressRewardExp.gameObject.SetActive(false);
					}
				}

				this._imgProgressRewardItem.spriteName = progressInfo._data.RewardIcon_2;
				this._lblProgressRewardItem.text = progressInfo._data.ItemCount.ToString("N0");
				this._lblProgress.text = progressInfo._data.Title;

				//진행도가 달성되었으면 활성화
				if(progressInfo.count == progressInfo._data.ConditionCount)
				{
					//받지 않았을떄
					if(progressInfo.reward == true)
					{
						this._btnNewSign.isEnabled = true;

						// Clearing first keeps a delegate from an earlier tab or entry from firing
						// with its old id.
						this._btnNewSign.onClick.Clear();

						EventDelegate del = new EventDelegate();
						// NGUI drops a one-shot delegate after its first run, so a click sends the
						// request once.
						del.oneShot = true;
						del.target = AchieveStorage.Instance;
						del.methodName = "Send_C2S_Achieve_Reward";
						del.parameters[0].value = progressInfo.id;

						this._btnNewSign.onClick.Add(del);
					}
					//받았을때
					else
					{
						// Already claimed: the cleared sprite replaces the count label and the
						// button stays off.
						this._spriteProgressBarClear.gameObject.SetActive(true);
						this._lblProgressCount.gameObject.SetActive(false);

						this._btnNewSign.isEnabled = false;
					}
				}
				else
				{
					this._btnNewSign.isEnabled = false;
				}
			}
			else
			{
				this._progressRoot.gameObject.SetActive(false);
			}
		}
		else
		{
			this._progressRoot.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Acts only when this tab's toggle is on. The list and markers are rebuilt first, then the
	/// click time is saved, which turns this tab's NEW marker into the plain one.
	/// </summary>
	public void OnClickTab1()
	{
		if (_tabs[(int)AchievementUI.MissionTypeEnum.kDaily].value == true)
		{
			_tabStatus = (int)AchievementUI.MissionTypeEnum.kDaily;

			UpdateItemList();

			UpdateProgress();

			SaveTabClickTime((int)AchievementUI.MissionTypeEnum.kDaily);
		}
	}

	public void OnClickTab2()
	{
		if (_tabs[(int)AchievementUI.MissionTypeEnum.kWeekly].value == true)
		{
			_tabStatus = (int)AchievementUI.MissionTypeEnum.kWeekly;

			UpdateItemList();

			UpdateProgress();

			SaveTabClickTime((int)AchievementUI.MissionTypeEnum.kWeekly);
		}
	}

	public void OnClickTab3()
	{
		if (_tabs[(int)AchievementUI.MissionTypeEnum.kContinue].value == true)
		{
			_tabStatus = (int)AchievementUI.MissionTypeEnum.kContinue;

			UpdateItemList();

			UpdateProgress();

			SaveTabClickTime((int)AchievementUI.MissionTypeEnum.kContinue);
		}
	}

	public void OnClickTab4()
	{
		// Toggle index 3 is stored as kDailyEvent, whose value is also 3, so the sign arrays and
		// the saved key use index 3.
		if (_tabs[3].value == true)
		{
			_tabStatus = (int)AchievementUI.MissionTypeEnum.kDailyEvent;

			UpdateItemList();

			UpdateProgress();

			SaveTabClickTime((int)AchievementUI.MissionTypeEnum.kDailyEvent);
		}
	}

	/// <summary>
	/// Closes this screen, then opens the achievement screen through the lobby's own button
	/// handler.
	/// </summary>
	public void OnClickNotifyMove()
	{
		Hide();

		if ( MainLobbyUI.Instance != null )
		{
			MainLobbyUI.Instance.OnAchievementButtonClick();
		}
	}

	public void OnClickUnLockOk()
	{
		Hide();
	}

	/// <summary>
	/// Orders entries in three groups: complete and claimable first, then incomplete, then complete
	/// and already claimed, each by ascending id. A claimable src also raises its tab's NEW marker.
	/// </summary>
	private int AchieveSort(AchieveInfo src, AchieveInfo dest)
	{
		if(src != null && src._data != null && dest != null && dest._data != null)
		{
			bool isSrcComplete = (src.count >= src._data.ConditionCount);
			bool isDstComplete = (dest.count >= dest._data.ConditionCount);

			//한쪽만 달성인 경우
			if(isSrcComplete == true && isDstComplete == false)
			{
				//새로운 항목 표기
				if(src.reward == true)
				{
					SetNewSign(src._data.MissionType, src.update_time);

					return -1;
				}

				// A complete src whose reward was received goes after an incomplete dest.
				return 1;
			}
			//둘다 달성인 경우
			else if(isSrcComplete == true && isDstComplete == true)
			{
				//서버 reward가 false(달성 보상 받음)인 경우는 무조건 달성판의 밑으로
				if(src.reward == true && dest.reward == false)
				{
					return -1;
				}
				else if(src.reward == false && dest.reward == true)
				{
					return 1;
				}
				//둘다 받음(보상을 둘다 받음, 달성판에 둘다 위치함, 달성판 안에서 정렬만 실시)
				else
				{
					//ID가 작은 순으로 리스팅
					if(src.id < dest.id)
					{
						return -1;
					}
					else if(src.id == dest.id)
					{
						return 0;
					}
				}
			}
			//둘다 달성을 못한 경우
			else if(isSrcComplete == false && isDstComplete == false)
			{
				//ID가 작은 순으로 리스팅
				if(src.id < dest.id)
				{
					return -1;
				}
				else if(src.id == dest.id)
				{
					return 0;
				}
			}
			//한쪽만 달성 못한 경우(두번째 체크에서 걸렸어야함)
			else if(isSrcComplete == false && isDstComplete == true)
			{
				// Mirror of the case above: a claimable dest goes first, and a claimed dest goes
				// after the incomplete src.
				if(dest.reward == true)
				{
					return 1;
				}

				return -1;
			}
		}

		// Reached when src has the larger id within a group, or when either side or its data is
		// null; src then sorts after dest.
		return 1;
	}

	//NEW 표시
	private void SetNewSign(int tabNum, long finish_time)
	{
		long clickTime;

		if(tabNum > 3)																// 일반과 이벤트의 탭이 5개  기획상 이벤트는 하나로 표기
		{																
			tabNum = (int)MissionTypeEnum.kDailyEvent;
		}

		// The key is the tab number followed by the suffix, matching what SaveTabClickTime writes;
		// with no saved time, any positive finish_time shows NEW.
		if(PlayerPrefs.HasKey(tabNum + "_AchievementUI_ClickTime"))
		{
			clickTime = long.Parse(PlayerPrefs.GetString(tabNum + "_AchievementUI_ClickTime"));
		}
		else
		{
			clickTime = 0;
		}

		if(_spriteNewSigns[tabNum] != null && _spriteHaveSigns[tabNum] != null)
		{
			// 둘다 꺼준다.
			_spriteNewSigns[tabNum].gameObject.SetActive(false);
			_spriteHaveSigns[tabNum].gameObject.SetActive(false);

			// 저장시간 보다 달성시간이 크면 NEW 판 발동  =  마지막으로 본 시간보다 최근에 달성한 것이면 SHOW
			if(0 < finish_time && clickTime < finish_time)
			{
				_spriteNewSigns[tabNum].gameObject.SetActive(true);
			}
			else //그외에는 가짜(속임)판 발동
			{
				_spriteHaveSigns[tabNum].gameObject.SetActive(true);
			}
		}
	}

	//탭을 누를떄마다 서버시간 저장
	private void SaveTabClickTime(int tabNum)
	{
		long clickTime = GameUtil.GetServerTimeToSeconds();

		//클릭할 시 최초 저장
		PlayerPrefs.SetString(tabNum + "_AchievementUI_ClickTime", clickTime.ToString());
		PlayerPrefs.Save();

		if(_spriteNewSigns[tabNum].gameObject.activeSelf)
		{
			//판 바꾸기
			_spriteNewSigns[tabNum].gameObject.SetActive(false);
			_spriteHaveSigns[tabNum].gameObject.SetActive(true);
		}
	}
	
	//초기화
	private void ClearNewSign()
	{
		// Loops over the have-sign array's length and indexes the new-sign array with it, so the
		// new-sign array must be at least as long.
		for(int i=0;i<_spriteHaveSigns.Length;i++)
		{
			this._spriteHaveSigns[i].gameObject.SetActive(false);
			this._spriteNewSigns[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// True only when some table row has a positive AccountLevel equal to the current account
	/// level, so it answers whether an achievement unlocks at exactly this level.
	/// </summary>
	public bool IsUnLockAchieve()
	{
		bool achieveUnlock = false;

		if(UserInfo.Instance != null && Table<AchievementTableData>.DataList != null)
		{
			int accountLv = UserInfo.Instance.UserInfoData.accountInfo.level;

			if(0 < accountLv)
			{
				achieveUnlock = Array.Exists<AchievementTableData>(Table<AchievementTableData>.DataList, ( data => 0 < data.AccountLevel && data.AccountLevel == accountLv));
			}
		}

		return achieveUnlock;
	}
}
