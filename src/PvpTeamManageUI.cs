/*
 * Runs the PvP team formation screen: a scrollable, filtered and sorted hero list, team slots that
 * mirror HeroInven's teamBattle_party, drag-and-drop of hero cards, and a leader selection mode.
 * The hero list keeps a fixed pool of 20 card objects (5 rows of 4). ScrollHeroList, called from
 * Update, recycles whole rows of that pool as the scroll camera passes one row gap, so only the
 * heroes inside the window are bound to cards. Show must run before the list methods, because it
 * creates _heroCriteria, which RefreshHeroList reads. Leader choices are held in tempLeaderHero
 * until OnClickLeaderDecision sends them or CloseLeaderSetMode drops them, and the screen cannot
 * be left by HideCheck while the team has no leader.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvpTeamManageUI : MonoBehaviour
{
	/// <summary>
	/// The values follow the same order as the tab indices 0 to 5 that OnClickHeroToggle maps to
	/// hero sort types.
	/// </summary>
	public enum HeroTypeToggle
	{
		All = 0,
		Attack = 1,
		Defence = 2,
		Support = 3,
		Allround = 4,
		Material = 5
	}

	/// <summary>
	/// Set in Awake only when still null, so the first instance to wake keeps the slot.
	/// </summary>
	public static PvpTeamManageUI Instance;

	public GameObject _uiObj;

	private TeamFormationShowType _showType;

	private HeroManageCriteria _heroCriteria;

	public UIDraggableCamera _scrollHeroCamera;

	public GameObject _slotHeroRoot;

	public GameObject _prefabHeroCard;

	public GameObject _objHeroSlotFirstPos;

	public GameObject _objHeroSlotSecondPos;

	public GameObject _objHeroSlotThirdPos;

	public UIToggle[] _tglHeroTypeTabs;

	public GameObject _objDragnDrop;

	public GameObject _objDragWiget;

	public FormationManageEvent event_dragnDrop;

	public FormationManageEvent[] event_slot;

	/// <summary>
	/// The scroll and card-creation code use the literals 4, 5 and 8 directly, so changing these
	/// constants alone does not change the layout.
	/// </summary>
	private const int MAX_HERO_SLOT_X = 4;

	private const int MAX_HERO_SLOT_Y = 5;

	private const int HERO_SLOT_FIX_SIZE = 8;

	/// <summary>
	/// Index into _heroList of the hero on the first pooled card; it moves by 4 for each row
	/// scrolled.
	/// </summary>
	private int _curStartHeroSlot;

	/// <summary>
	/// Index into _heroList of the last hero bound to a visible card; RefreshHeroList starts it at
	/// _curStartHeroSlot - 1, meaning nothing is bound yet.
	/// </summary>
	private int _curLastHeroSlot;

	/// <summary>
	/// Pixel distances between card columns and rows, measured from the anchor objects when the
	/// pool is created.
	/// </summary>
	private int _heroCardGapX;

	private int _heroCardGapY;

	/// <summary>
	/// Card pool in display order: entry j sits at column j % 4 and row j / 4.
	/// </summary>
	private List<ManageHeroCard> _slotHeroList = new List<ManageHeroCard>();

	public UILabel[] txt_heroTypeTabs;

	public UILabel txt_title;

	public UILabel txt_hero_list;

	public UILabel txt_front;

	public UILabel txt_back;

	public UILabel label_sort_btn;

	public UILabel label_ascend_btn;

	private bool _isFirstShow = true;

	/// <summary>
	/// Lets Update drive ScrollHeroList. Show clears it and the following RefreshHeroList sets it
	/// again, so scrolling only runs once the list has been filled.
	/// </summary>
	private bool _isRefreshHeroList;

	/// <summary>
	/// Remembers that a drag was seen, so the first frame without a drag clone can hide the drop
	/// area and clear TempSelectUID.
	/// </summary>
	private bool _isDragCard;

	private List<int> _heroList = new List<int>();

	[Header("Leader")]
	private bool isLeaderSetMode;

	public UILabel txt_leader_selectInfo;

	public UILabel txt_leader_title;

	public UILabel label_leader_info;

	public GameObject obj_btns;

	public UILabel txt_heroManage_btn;

	public UILabel txt_autoTeamSet_btn;

	public UILabel txt_leader_btn;

	public GameObject obj_leader;

	public UILabel txt_decision_btn;

	public UILabel txt_decision_info;

	/// <summary>
	/// Leader uid being previewed, with 0 meaning none. CloseLeaderSetMode reads it to mark the
	/// slot cards and then resets it to 0.
	/// </summary>
	private int tempLeaderHero;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private void Start()
	{
		_uiObj.SetActive(true);
	}

	private void Localization()
	{
		txt_title.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kFormationManageUI");
		txt_hero_list.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListTitle");
		txt_heroManage_btn.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtAdvBtnManageTeam");
		txt_autoTeamSet_btn.text = InGameMessageTable.GetPropertyFromLanguage("FormationRecommendTeam");
		txt_leader_btn.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderSet");
		txt_leader_title.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderBuff");
		txt_leader_selectInfo.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_LeaderSelect");
		txt_decision_btn.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Decision");
		txt_front.text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamUI_Front");
		txt_back.text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamUI_Back");
	}

	/// <summary>
	/// The order of steps matters: criteria must exist before RefreshHeroList, and ResetHeroScroll
	/// puts the start slot at 0 so the list fills from the top. tempLeaderHero is loaded with the
	/// current leader so that CloseLeaderSetMode marks the right slot.
	/// </summary>
	public void Show(TeamFormationShowType showType)
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		TopInfoUI.Instance.Hide();
		base.gameObject.SetActive(true);
		_showType = showType;
		_isRefreshHeroList = false;
		SetDefaltCriteria();
		ResetHeroScroll();
		RefreshHeroList();
		RefreshTeamSlot();
		_objDragnDrop.SetActive(false);
		if (HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kPvpTeam) != null)
		{
			tempLeaderHero = HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kPvpTeam).uid;
		}
		CloseLeaderSetMode();
	}

	/// <summary>
	/// Runs only on the first Show, so later Shows keep the user's filter and order. The
	/// OnClickOrderGroup call steps the order type once and refreshes the list; Show then repeats
	/// the refresh after resetting the scroll.
	/// </summary>
	private void SetDefaltCriteria()
	{
		if (_heroCriteria == null)
		{
			_heroCriteria = new HeroManageCriteria();
			_heroCriteria.SortType = HeroSortTypeEnum.kAll;
			_heroCriteria.OrderType = HeroOrderTypeEnum.kGrade;
			_heroCriteria.IsDescend = true;
			OnClickOrderGroup();
		}
	}

	private void Update()
	{
		if (_isRefreshHeroList)
		{
			ScrollHeroList();
		}
		// A drag clone whose card name contains '@' carries the hero uid after the '@'. For
		// example, "Card@345 (Clone)" becomes "Card@345" once spaces and "(Clone)" are removed,
		// and the split yields 345.
		if (UIDragDropItem.CloneObject != null)
		{
			ManageHeroCard component = UIDragDropItem.CloneObject.GetComponent<ManageHeroCard>();
			if ((bool)component && !string.IsNullOrEmpty(component.name) && component.name.Contains("@"))
			{
				_isDragCard = true;
				string text = UIDragDropItem.CloneObject.gameObject.name;
				text = text.Replace(" ", string.Empty);
				text = text.Replace("(Clone)", string.Empty);
				string[] array = text.Split('@');
				ManageHeroCard.TempSelectUID = int.Parse(array[1]);
				component.SelectCardTemp(false);
				ManageHeroCard listHeroCard = GetListHeroCard(ManageHeroCard.TempSelectUID);
				if ((bool)listHeroCard && (bool)listHeroCard._sprSelect)
				{
					listHeroCard._sprSelect.gameObject.SetActive(true);
				}
				_objDragnDrop.SetActive(true);
				// Cards from the scrolling list are placed relative to the moving scroll camera,
				// so the clone's y is shifted by the camera's y.
				if (component._heroCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					UIDragDropItem.CloneObject.transform.localPosition = new Vector3(UIDragDropItem.CloneObject.transform.localPosition.x, UIDragDropItem.CloneObject.transform.localPosition.y - _scrollHeroCamera.transform.localPosition.y, UIDragDropItem.CloneObject.transform.localPosition.z);
				}
				// Removing the card component makes GetComponent fail on later frames, so this
				// block runs once per drag while _isDragCard stays true until the clone is gone.
				UnityEngine.Object.Destroy(component);
			}
		}
		else if (_isDragCard)
		{
			_isDragCard = false;
			_objDragnDrop.SetActive(false);
			ManageHeroCard.TempSelectUID = 0;
		}
		// Escape is ignored while the level-up or connection UI is showing; otherwise it goes
		// through the leader check in HideCheck.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if ((bool)AccountLevelUpUI.Instance && AccountLevelUpUI.Instance.gameObject.activeInHierarchy)
			{
				return;
			}
			if ((bool)ConnectUI.Instance && ConnectUI.Instance.gameObject.activeSelf)
			{
				return;
			}
			HideCheck();
		}
	}

	/// <summary>
	/// Scrolling down is allowed when rows remain below the window and the camera has dropped a
	/// full row gap. The camera then jumps back up one gap, and the top row's four cards move to
	/// the end bound to the next heroes. Example with 30 heroes, start 0 and last 19: lastRow is 5
	/// and totalRows is 8, so the list shifts to start 4 and last 23. Near the end, with last 27,
	/// only two heroes remain, so two recycled cards show 28 and 29 and two are hidden.
	/// </summary>
	private void ScrollHeroList()
	{
		int lastRow = (int)Math.Ceiling((double)(_curLastHeroSlot + 1) / 4.0);
		int totalRows = (int)Math.Ceiling((double)_heroList.Count / 4.0);
		if (lastRow < totalRows && _scrollHeroCamera.transform.localPosition.y <= (float)(-_heroCardGapY))
		{
			_scrollHeroCamera.transform.localPosition = new Vector3(0f, _scrollHeroCamera.transform.localPosition.y + (float)_heroCardGapY, 0f);
			for (int i = 0; i < 4; i++)
			{
				ManageHeroCard item = _slotHeroList[0];
				_slotHeroList.RemoveAt(0);
				_curStartHeroSlot++;
				if (_curLastHeroSlot + 1 < _heroList.Count)
				{
					_curLastHeroSlot++;
					item.UpdateCard(_heroList[_curLastHeroSlot]);
					item.SelectCardTeam(IsSelectedCard(item.Uid));
					_slotHeroList.Add(item);
					item.Show();
				}
				else
				{
					_slotHeroList.Add(item);
					item.Hide();
				}
			}
			// Repositions every pooled card from its new index. For example, j = 6 goes to column
			// 2, one row gap below the first anchor.
			for (int j = 0; j < _slotHeroList.Count; j++)
			{
				if (_slotHeroList[j] != null)
				{
					_slotHeroList[j].transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (float)(j % 4 * _heroCardGapX), _objHeroSlotFirstPos.transform.localPosition.y - (float)(j / 4 * _heroCardGapY), _objHeroSlotFirstPos.transform.localPosition.z);
				}
			}
			// The camera's vertical drag scale is 1 only when there are more heroes than two full
			// rows (8), and 0 otherwise.
			if (_heroList.Count > 8)
			{
				_scrollHeroCamera.scale.y = 1f;
			}
			else
			{
				_scrollHeroCamera.scale.y = 0f;
			}
		}
		// Scrolling back up is allowed only when rows above the window exist (start slot > 0) and
		// the camera has risen above its top position.
		int startRow = (int)Math.Ceiling((double)_curStartHeroSlot / 4.0);
		if (startRow <= 0 || !(_scrollHeroCamera.transform.localPosition.y > 0f))
		{
			return;
		}
		_scrollHeroCamera.transform.localPosition = new Vector3(0f, _scrollHeroCamera.transform.localPosition.y - (float)_heroCardGapY, 0f);
		// When the window ends on a partial last row, only remainder of the four recycled bottom
		// cards held real heroes, so _curLastHeroSlot drops by remainder instead of 4. For
		// example, 30 heroes with start 12 and last 29 give start 8 and last 27.
		int remainder = _heroList.Count % 4;
		for (int k = 0; k < 4; k++)
		{
			if (lastRow == totalRows && remainder > 0)
			{
				if (k < remainder)
				{
					ManageHeroCard item2 = _slotHeroList[_slotHeroList.Count - 1];
					_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
					_curStartHeroSlot--;
					_curLastHeroSlot--;
					item2.UpdateCard(_heroList[_curStartHeroSlot]);
					item2.SelectCardTeam(IsSelectedCard(item2.Uid));
					_slotHeroList.Insert(0, item2);
					item2.Show();
					continue;
				}
				ManageHeroCard item3 = _slotHeroList[_slotHeroList.Count - 1];
				_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
				_curStartHeroSlot--;
				item3.UpdateCard(_heroList[_curStartHeroSlot]);
				item3.SelectCardTeam(IsSelectedCard(item3.Uid));
				_slotHeroList.Insert(0, item3);
				item3.Show();
			}
			else
			{
				ManageHeroCard item4 = _slotHeroList[_slotHeroList.Count - 1];
				_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
				_curStartHeroSlot--;
				_curLastHeroSlot--;
				item4.UpdateCard(_heroList[_curStartHeroSlot]);
				item4.SelectCardTeam(IsSelectedCard(item4.Uid));
				_slotHeroList.Insert(0, item4);
				item4.Show();
			}
		}
		for (int l = 0; l < _slotHeroList.Count; l++)
		{
			if (_slotHeroList[l] != null)
			{
				_slotHeroList[l].transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (float)(l % 4 * _heroCardGapX), _objHeroSlotFirstPos.transform.localPosition.y - (float)(l / 4 * _heroCardGapY), _objHeroSlotFirstPos.transform.localPosition.z);
			}
		}
		if (_heroList.Count > 8)
		{
			_scrollHeroCamera.scale.y = 1f;
		}
		else
		{
			_scrollHeroCamera.scale.y = 0f;
		}
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// With no PvP leader set, leaving is replaced by a message box that calls OnClickLeaderSetting
	/// or ReturnBeforeState on this object by name, so renaming those methods breaks the box. The
	/// hero scroll is hidden while the box is up, and ReturnBeforeState turns it back on.
	/// </summary>
	public void HideCheck()
	{
		int leaderUid = 0;
		if (HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kPvpTeam) != null)
		{
			leaderUid = HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kPvpTeam).uid;
		}
		if (leaderUid <= 0)
		{
			_objDragnDrop.SetActive(false);
			ManageHeroCard.TempSelectUID = 0;
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_LeaderSelect_Message"), base.gameObject, "OnClickLeaderSetting", InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderSet"), base.gameObject, "ReturnBeforeState", null);
			_scrollHeroCamera.gameObject.SetActive(false);
		}
		else
		{
			ReturnBeforeState();
		}
	}

	/// <summary>
	/// Where control returns depends on the show type. HeroManage puts PvpTeamUI back in its lobby
	/// state, hides it and reactivates HeroManageUI; every other type hands back to
	/// PvpTeamUI.ReturnFromTeamManage.
	/// </summary>
	private void ReturnBeforeState()
	{
		TopInfoUI.Instance.Show();
		_scrollHeroCamera.gameObject.SetActive(true);
		if (_showType != TeamFormationShowType.HeroManage)
		{
			PvpTeamUI.Instance.ReturnFromTeamManage();
			return;
		}
		PvpTeamUI.Instance._state = PvpTeamUI.PvpTeamUIState.kPvpTeamLobby;
		PvpTeamUI.Instance.Hide();
		HeroManageUI.Instance.gameObject.SetActive(true);
	}

	/// <summary>
	/// Indexes event_slot by party position, so event_slot must be at least as long as
	/// teamBattle_party.
	/// </summary>
	public void RefreshTeamSlot()
	{
		if (HeroInven.Instance.HeroInvenData.teamBattle_party != null)
		{
			for (int i = 0; i < HeroInven.Instance.HeroInvenData.teamBattle_party.Length; i++)
			{
				if (event_slot[i] != null)
				{
					event_slot[i].UpdateCard(HeroInven.Instance.HeroInvenData.teamBattle_party[i]);
				}
			}
		}
	}

	/// <summary>
	/// Refills the pool from _curStartHeroSlot in the current criteria order, creating the pool on
	/// first use. Example: start 4 with 10 heroes binds heroes 4 to 9 to cards 0 to 5, hides cards
	/// 6 to 19, and leaves last at 9. If GetList returns null, the cards keep their old contents.
	/// </summary>
	public void RefreshHeroList()
	{
		ManageHeroCard.TempSelectUID = 0;
		if (_slotHeroList.Count == 0)
		{
			CreateBasicHeroCard();
		}
		_heroList = _heroCriteria.GetList();
		_curLastHeroSlot = _curStartHeroSlot - 1;
		if (_heroList != null)
		{
			for (int i = 0; i < _slotHeroList.Count; i++)
			{
				if (i < _heroList.Count && _curLastHeroSlot + 1 < _heroList.Count)
				{
					_curLastHeroSlot++;
					_slotHeroList[i].UpdateCard(_heroList[_curLastHeroSlot]);
					_slotHeroList[i].SelectCardTeam(IsSelectedCard(_slotHeroList[i].Uid));
					_slotHeroList[i].Show();
				}
				else
				{
					_slotHeroList[i].Hide();
				}
			}
		}
		_isRefreshHeroList = true;
	}

	/// <summary>
	/// The column gap comes from the distance between the first and second anchors, and the row gap
	/// from the first and third. Card names get a running index prefix.
	/// </summary>
	private void CreateBasicHeroCard()
	{
		_heroCardGapX = (int)Math.Abs(_objHeroSlotFirstPos.transform.localPosition.x - _objHeroSlotSecondPos.transform.localPosition.x);
		_heroCardGapY = (int)Math.Abs(_objHeroSlotFirstPos.transform.localPosition.y - _objHeroSlotThirdPos.transform.localPosition.y);
		int cardIndex = 0;
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				GameObject gameObject = NGUITools.AddChild(_slotHeroRoot, _prefabHeroCard);
				gameObject.name = $"{cardIndex++}ManageHeroCard";
				ManageHeroCard component = gameObject.GetComponent<ManageHeroCard>();
				component.SetScrollCamera(_scrollHeroCamera);
				component._heroCardType = ManageHeroCard.HeroCardType.kFormationList;
				component.transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (float)_heroCardGapX * (float)j, _objHeroSlotFirstPos.transform.localPosition.y - (float)_heroCardGapY * (float)i, _objHeroSlotFirstPos.transform.localPosition.z);
				_slotHeroList.Add(component);
				component.Hide();
			}
		}
		UIViewport viewport = _scrollHeroCamera.GetComponent<UIViewport>();
		if (!(viewport != null))
		{
			return;
		}
		// Links the viewport to the camera named "UI Camera1"; if no camera has that name,
		// sourceCamera is left as it was.
		for (int k = 0; k < Camera.allCamerasCount; k++)
		{
			if (Camera.allCameras[k].name == "UI Camera1")
			{
				viewport.sourceCamera = Camera.allCameras[k];
				break;
			}
		}
	}

	/// <summary>
	/// Returns 1 when the uid is in the PvP party and -1 otherwise, including for uids of 0 or
	/// less; this int goes straight into SelectCardTeam.
	/// </summary>
	private int IsSelectedCard(int uid)
	{
		int result = -1;
		if (uid > 0 && HeroInven.Instance.HeroInvenData.teamBattle_party != null && HeroInven.Instance.HeroInvenData.teamBattle_party.Length > 0)
		{
			for (int i = 0; i < HeroInven.Instance.HeroInvenData.teamBattle_party.Length; i++)
			{
				if (HeroInven.Instance.HeroInvenData.teamBattle_party[i] == uid)
				{
					result = 1;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Only searches the pooled cards, so a hero scrolled out of the window returns null.
	/// </summary>
	public ManageHeroCard GetListHeroCard(int uid)
	{
		ManageHeroCard result = null;
		if (uid > 0 && _slotHeroList.Count > 0)
		{
			result = _slotHeroList.Find((ManageHeroCard data) => data.Uid == uid);
		}
		return result;
	}

	/// <summary>
	/// Does nothing while OrderType is 0. Otherwise it steps to the next order value, wrapping to
	/// kGrade when the step reaches kTid. Only kGrade and kLevel are stored and relabelled; any
	/// other next value leaves OrderType unchanged, but the list is still refreshed.
	/// </summary>
	public void OnClickOrderGroup()
	{
		if (_heroCriteria.OrderType != 0)
		{
			HeroOrderTypeEnum heroOrderTypeEnum = _heroCriteria.OrderType + 1;
			if (heroOrderTypeEnum == HeroOrderTypeEnum.kTid)
			{
				heroOrderTypeEnum = HeroOrderTypeEnum.kGrade;
			}
			switch (heroOrderTypeEnum)
			{
			case HeroOrderTypeEnum.kGrade:
				_heroCriteria.OrderType = heroOrderTypeEnum;
				if (label_sort_btn != null)
				{
					label_sort_btn.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderGrade");
				}
				break;
			case HeroOrderTypeEnum.kLevel:
				_heroCriteria.OrderType = heroOrderTypeEnum;
				if (label_sort_btn != null)
				{
					label_sort_btn.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderLevel");
				}
				break;
			}
			RefreshHeroList();
		}
	}

	/// <summary>
	/// Called for tabs being turned both on and off. Only a tab turning on changes SortType, yet
	/// the scroll reset and refresh run either way.
	/// </summary>
	public void OnClickHeroToggle(UIToggle toggle)
	{
		if (_tglHeroTypeTabs[0] == toggle)
		{
			if (toggle.value)
			{
				_heroCriteria.SortType = HeroSortTypeEnum.kAll;
			}
		}
		else if (_tglHeroTypeTabs[1] == toggle)
		{
			if (toggle.value)
			{
				_heroCriteria.SortType = HeroSortTypeEnum.kAttack;
			}
		}
		else if (_tglHeroTypeTabs[2] == toggle)
		{
			if (toggle.value)
			{
				_heroCriteria.SortType = HeroSortTypeEnum.kDefense;
			}
		}
		else if (_tglHeroTypeTabs[3] == toggle)
		{
			if (toggle.value)
			{
				_heroCriteria.SortType = HeroSortTypeEnum.kSupport;
			}
		}
		else if (_tglHeroTypeTabs[4] == toggle)
		{
			if (toggle.value)
			{
				_heroCriteria.SortType = HeroSortTypeEnum.kAllround;
			}
		}
		else if (_tglHeroTypeTabs[5] == toggle && toggle.value)
		{
			_heroCriteria.SortType = HeroSortTypeEnum.kMaterial;
		}
		ResetHeroScroll();
		RefreshHeroList();
	}

	/// <summary>
	/// The arrow shows ▼ for ascending and ▲ for descending. The scroll is not reset, so the list
	/// refills from the current start slot.
	/// </summary>
	public void OnClickOrderDescend()
	{
		if (_heroCriteria.IsDescend)
		{
			_heroCriteria.IsDescend = false;
			if (label_ascend_btn != null)
			{
				label_ascend_btn.text = "▼";
			}
		}
		else
		{
			_heroCriteria.IsDescend = true;
			if (label_ascend_btn != null)
			{
				label_ascend_btn.text = "▲";
			}
		}
		RefreshHeroList();
	}

	/// <summary>
	/// Shows only the slots whose party entry holds a uid above 0, matching slot index to party
	/// index, and swaps the drag widget for the drop area. ResetEventSlot undoes this.
	/// </summary>
	public void ShowFormationTeamBattleMembers()
	{
		for (int i = 0; i < event_slot.Length; i++)
		{
			if (event_slot[i] != null && event_slot[i].gameObject.activeSelf)
			{
				event_slot[i].gameObject.SetActive(value: false);
			}
		}
		for (int j = 0; j < HeroInven.Instance.HeroInvenData.teamBattle_party.Length; j++)
		{
			if (HeroInven.Instance.HeroInvenData.teamBattle_party[j] > 0)
			{
				event_slot[j].gameObject.SetActive(value: true);
			}
		}
		_objDragnDrop.SetActive(true);
		_objDragWiget.SetActive(false);
	}

	public void ResetEventSlot()
	{
		for (int i = 0; i < event_slot.Length; i++)
		{
			event_slot[i].gameObject.SetActive(value: true);
		}
		_objDragnDrop.SetActive(false);
		_objDragWiget.SetActive(true);
	}

	/// <summary>
	/// The spring component is disabled so that a running spring motion does not carry the camera
	/// away from zero after the reset.
	/// </summary>
	private void ResetHeroScroll()
	{
		if (_scrollHeroCamera != null)
		{
			SpringPosition component = _scrollHeroCamera.GetComponent<SpringPosition>();
			if (component != null)
			{
				component.enabled = false;
			}
			_curStartHeroSlot = 0;
			_scrollHeroCamera.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Skipped while the screen is inactive. The leader is reloaded before CloseLeaderSetMode so
	/// the leader marks follow the new team.
	/// </summary>
	public void OnAfterChangePvpTeamBattleMember()
	{
		if (base.gameObject.activeSelf)
		{
			RefreshHeroList();
			RefreshTeamSlot();
			if (HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kPvpTeam) != null)
			{
				tempLeaderHero = HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kPvpTeam).uid;
			}
			CloseLeaderSetMode();
		}
	}

	public void OnClickAutoTeamSet()
	{
		HeroInven.Instance.SetAutoTeam3Member(1);
	}

	/// <summary>
	/// In HeroManage mode, this button leaves through the leader check. Otherwise it registers
	/// OnAfterHeroManagement as the exit callback, opens hero management on its info tab, and hides
	/// this screen.
	/// </summary>
	public void OnClickHeroManagement()
	{
		if (_showType != TeamFormationShowType.HeroManage)
		{
			ManagementUI.AfterExitManagementDel = OnAfterHeroManagement;
		}
		else
		{
			HideCheck();
			return;
		}
		ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroManageUI);
		HeroManageUI.Instance._tglHeroInfo.value = true;
		HeroManageUI.Instance.OnClickToggle(HeroManageUI.Instance._tglHeroInfo);
		base.gameObject.SetActive(value: false);
	}

	public void OnAfterHeroManagement()
	{
		TopInfoUI.Instance.Hide();
		Show(TeamFormationShowType.Normal);
	}

	public bool IsLeaderSetMode => isLeaderSetMode;

	/// <summary>
	/// Hides the hero scroll, shows the leader panel, and previews the current leader, or 0 if
	/// there is none.
	/// </summary>
	public void OnClickLeaderSetting()
	{
		_scrollHeroCamera.gameObject.SetActive(false);
		isLeaderSetMode = true;
		obj_btns.SetActive(false);
		obj_leader.SetActive(true);
		int heroUid = 0;
		if (HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kPvpTeam) != null)
		{
			heroUid = HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kPvpTeam).uid;
		}
		HeroCardLeaderClick(heroUid);
	}

	/// <summary>
	/// Only a preview: it sets tempLeaderHero, shows the leader skill text or the no-leader text,
	/// and toggles the leader mark on team slot cards. Nothing is sent until OnClickLeaderDecision.
	/// </summary>
	public void HeroCardLeaderClick(int heroUid)
	{
		tempLeaderHero = heroUid;
		PassiveSkillLevelData heroLeaderSkill = HeroInven.Instance.GetHeroLeaderSkill(heroUid);
		if (heroLeaderSkill != null)
		{
			label_leader_info.text = heroLeaderSkill.optionDesc;
		}
		else
		{
			label_leader_info.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_NonLeaderSet");
		}
		for (int i = 0; i < event_slot.Length; i++)
		{
			if (!(event_slot[i].HeroCard == null))
			{
				if (event_slot[i].HeroCard.Uid == heroUid)
				{
					event_slot[i].HeroCard.LeaderSpriteActive(is_active: true);
				}
				else
				{
					event_slot[i].HeroCard.LeaderSpriteActive(is_active: false);
				}
			}
		}
	}

	/// <summary>
	/// Sends a leader change only when a non-zero choice differs from the current leader, and
	/// leader mode stays open after sending. Otherwise tempLeaderHero is put back to the current
	/// leader and the mode closes.
	/// </summary>
	public void OnClickLeaderDecision()
	{
		int leaderUid = 0;
		if (HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kPvpTeam) != null)
		{
			leaderUid = HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kPvpTeam).uid;
		}
		if (tempLeaderHero != leaderUid && tempLeaderHero != 0)
		{
			HeroInven.Instance.Send_C2S_Hero_Leader(tempLeaderHero, BattleTypeEnum.kPvpTeam);
		}
		else
		{
			tempLeaderHero = leaderUid;
			CloseLeaderSetMode();
		}
	}

	/// <summary>
	/// Marks slot cards and the skill label from tempLeaderHero before clearing it, so callers must
	/// load the real leader into tempLeaderHero first.
	/// </summary>
	public void CloseLeaderSetMode()
	{
		_scrollHeroCamera.gameObject.SetActive(true);
		for (int i = 0; i < event_slot.Length; i++)
		{
			if (!(event_slot[i].HeroCard == null))
			{
				if (event_slot[i].HeroCard.Uid == tempLeaderHero)
				{
					event_slot[i].HeroCard.OnlyLeaderSpriteActive(is_active: true);
				}
				else
				{
					event_slot[i].HeroCard.OnlyLeaderSpriteActive(is_active: false);
				}
			}
		}
		PassiveSkillLevelData heroLeaderSkill = HeroInven.Instance.GetHeroLeaderSkill(tempLeaderHero);
		if (heroLeaderSkill != null)
		{
			label_leader_info.text = heroLeaderSkill.optionDesc;
		}
		else
		{
			label_leader_info.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_NonLeaderSet");
		}
		isLeaderSetMode = false;
		tempLeaderHero = 0;
		obj_btns.SetActive(true);
		obj_leader.SetActive(false);
	}
}
