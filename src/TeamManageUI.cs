/*
 * Runs the team formation screen: a scrollable grid of the player's heroes, the team slots in
 * event_slot for the chosen battle type, drag-and-drop from the grid, and a mode for picking the
 * team leader. Show must run first. It builds the sort criteria, resets the scroll, fills the grid
 * and loads the slots, and only then lets Update recycle grid cards. The grid is a fixed pool of
 * 20 cards laid over a longer list of hero uids, and _curStartHeroSlot and _curLastHeroSlot record
 * which part of that list the pool shows. Leaving goes through HideCheck, which holds the screen
 * open until the team has a leader and then hands control back to the screen for the battle type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class TeamManageUI : MonoBehaviour
{
	// Max slot const
	private const int MAX_HERO_SLOT_X = 4; //Max Hero X index
	/// <summary>
	/// With MAX_HERO_SLOT_X (4 columns) this gives 5 rows, a pool of 20 cards built once in
	/// CreateBasicHeroCard.
	/// </summary>
	private const int MAX_HERO_SLOT_Y = 5; //Max Hero Y index
	/// <summary>
	/// Vertical dragging of the scroll camera is enabled only when the hero list holds more than
	/// this many uids.
	/// </summary>
	private const int HERO_SLOT_FIX_SIZE = 8;	// Scroll

	/// <summary>
	/// Values are used as indices into _tglHeroTypeTabs, so the toggle array must follow this
	/// order.
	/// </summary>
	public enum HeroTypeToggle {All, Attack, Defence, Support, Allround, Material} // Tab Menu

	/// <summary>
	/// Set by the first instance to Awake; later instances leave it unchanged.
	/// </summary>
	public static TeamManageUI Instance;
	public GameObject _uiObj;			// TeamManage UI Object

	/// <summary>
	/// Decides in Hide and OnClickHeroManagement whether control returns to the battle type's
	/// screen or to the hero management UI.
	/// </summary>
	TeamFormationShowType _showType;	// Show type refresh

    HeroManageCriteria _heroCriteria;   //HeroList Criteria
	/// <summary>
	/// Index in _heroList shown by the first pooled card; it only moves in whole rows of
	/// MAX_HERO_SLOT_X, so from the reset value 0 it stays a multiple of 4.
	/// </summary>
	int _curStartHeroSlot;				// HeroCard slot index
	/// <summary>
	/// Index in _heroList of the last pooled card that holds a hero, or _curStartHeroSlot - 1 when
	/// none does.
	/// </summary>
	int _curLastHeroSlot;
	/// <summary>
	/// Pooled card objects in display order, row by row; ScrollHeroList moves cards between the two
	/// ends instead of creating new ones.
	/// </summary>
	List<ManageHeroCard> _slotHeroList = new List<ManageHeroCard>();
	/// <summary>
	/// Filtered and sorted hero uids from _heroCriteria.GetList; the pool shows a 20-entry window
	/// of it.
	/// </summary>
	List<int> _heroList = new List<int>(); // HeroUid List

	public UIDraggableCamera _scrollHeroCamera;	// Scroll camera
	public GameObject _slotHeroRoot;			// Parent Hero Card
	public GameObject _prefabHeroCard;			// Hero card prefab
	public GameObject _objHeroSlotFirstPos;		// 1st pos
	public GameObject _objHeroSlotSecondPos;	// 2nd pos // x offset
	public GameObject _objHeroSlotThirdPos;		// 3rd pos // y offset
	/// <summary>
	/// Card spacing measured from the marker objects in CreateBasicHeroCard; the Y gap is also how
	/// far the camera must move before a row is recycled.
	/// </summary>
	int _heroCardGapX;				// offset x
	int _heroCardGapY;				// offset y
	
	public UIToggle[] _tglHeroTypeTabs;	// Tab toggle data
	public GameObject _objDragnDrop;		// ONLY Real Team select slot block - drag
	public GameObject _objDragWiget;		// partner pos
	
	public FormationManageEvent event_dragnDrop;		// Only Team select slot - drag
	public FormationManageEvent[] event_slot;			// 6member list

	public UILabel txt_title;	// TeamFormationUI

	public UILabel[] txt_heroTypeTabs;	// AllHero Tab Txt
	public UILabel txt_hero_list;	// Herolist Txt

	public UILabel label_sort_btn;		//TabBtn
	public UILabel label_ascend_btn;	//TabBtn

	/// <summary>
	/// Battle type kept while the hero management UI is open, so OnAfterHeroManagement can reopen
	/// this screen with it.
	/// </summary>
	BattleTypeEnum tempState;	// HeroManage return temp value

	#region Leader
	[Header("Leader")]
	private bool isLeaderSetMode = false;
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
	/// Leader candidate uid: set before CloseLeaderSetMode so it can mark the current leader,
	/// changed by HeroCardLeaderClick, and cleared to 0 when leader mode closes.
	/// </summary>
	private int tempLeaderHero = 0;
	#endregion

	bool _isFirstShow = true;				// Localize check value
	/// <summary>
	/// Kept false while Show rebuilds the grid so Update does not scroll a half-filled pool;
	/// RefreshHeroList sets it true.
	/// </summary>
	bool _isRefreshHeroList;				// Card refresh check
	BattleTypeEnum _cur_team_state = BattleTypeEnum.kBattleTypeNone;

	public BattleTypeEnum CurTeamState
	{
		get {return _cur_team_state;}
	}
	/// <summary>
	/// True from the frame a list card starts dragging until the drag clone is gone.
	/// </summary>
	bool _isDragCard;						// Card drag value

	void Awake() // object off
	{
		if (Instance == null)
		{
			Instance = this;
		}

		// Deactivated at startup, so the screen stays hidden until Show activates it.
		this.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{
		// Start runs on the first activation, so the UI object is turned on during the first Show.
		_uiObj.SetActive(true); // UI active
	}

	//	Message setting
	void Localization()
	{
		txt_title.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kFormationManageUI");
		txt_heroTypeTabs[0].text= InGameMessageTable.GetPropertyFromLanguage("All");
		txt_heroTypeTabs[1].text= InGameMessageTable.GetPropertyFromLanguage("All");
		txt_hero_list.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListTitle");
		txt_heroManage_btn.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtAdvBtnManageTeam");
		txt_autoTeamSet_btn.text = InGameMessageTable.GetPropertyFromLanguage("FormationRecommendTeam");
		txt_leader_btn.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderSet");
		txt_leader_title.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderBuff");
		txt_leader_selectInfo.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_LeaderSelect");
		txt_decision_btn.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Decision");
		label_leader_info.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_NonLeaderSet");
	}

	#region Refresh
	public void Show(BattleTypeEnum state, TeamFormationShowType showType)
	{
		// The top info bar is hidden while this screen is up; Hide shows it again.
		TopInfoUI.Instance.Hide();
		
		if(_isFirstShow)
		{
			// Labels are filled on the first Show only.
			Localization();
			_isFirstShow = false;
		}
		
		this.gameObject.SetActive(true);		

		_cur_team_state = state;
		_showType = showType;

		// Criteria
		_isRefreshHeroList = false;	
		// Criteria are created once, so filter and order choices persist between Shows; they must
		// exist before RefreshHeroList calls GetList.
		SetDefaltCriteria();
		// Reset before refreshing so the pool is filled from the first hero at scroll position
		// zero.
		ResetHeroScroll();

		RefreshHeroList();		//HeroList

		LoadTeamSlot(state);	// TeamFormationList

		// This also advances the order type by one step and refreshes the list again, so each Show
		// moves the order forward; see OnClickOrderGroup.
		OnClickOrderGroup();	// 1 Order btn

		_objDragnDrop.SetActive(false);

		// Remember the saved leader uid so CloseLeaderSetMode can mark it on the team slots.
		if(HeroInven.Instance.GetTeamLeaderHero(state) != null)
		{
			tempLeaderHero = HeroInven.Instance.GetTeamLeaderHero(state).uid;
		}
		CloseLeaderSetMode();
	}

	// Team formation hide check
	public void HideCheck()
	{
		int curleaderuid = 0;
		if(HeroInven.Instance.GetTeamLeaderHero(_cur_team_state) != null)
		{
			curleaderuid = HeroInven.Instance.GetTeamLeaderHero(_cur_team_state).uid;
		}
		// With no leader, the screen stays open and a message box is pushed with
		// OnClickLeaderSetting and Hide, called by name on this object, as its two callbacks.
		if(curleaderuid <= 0)
		{
			_objDragnDrop.SetActive(false);
			ManageHeroCard.TempSelectUID = 0;
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_LeaderSelect_Message"),
			                                     this.gameObject, "OnClickLeaderSetting", InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderSet"),
			                                     this.gameObject, "Hide", null);
			// The hero grid camera stays off while the box is open; Hide and CloseLeaderSetMode
			// turn it back on.
			_scrollHeroCamera.gameObject.SetActive(false);
		}
		else
		{
			Hide();
		}
	}

	void Hide()
	{
		_scrollHeroCamera.gameObject.SetActive(true);
		this.gameObject.SetActive(false);
		TopInfoUI.Instance.Show();

		// A screen opened from hero management returns there; otherwise the screen for the battle
		// type resumes, and any other battle type just hides this screen.
		if(_showType != TeamFormationShowType.HeroManage)
		{
			switch(_cur_team_state)
			{
			case BattleTypeEnum.kAdvQuest:
				AdvReadyUI.Instance.AfterTeamFormationUI();
				break;
			case BattleTypeEnum.kPvpArena:
				MainLobbyUI.Instance.OnAfterHeroManagement();
				PvpArenaUI.Instance.Show();
				break;
			case BattleTypeEnum.kChallengeTower:
				ChallengeTowerUI.Instance.AfterTeamFormaition();
				break;
			}
		}
		else
		{
			HeroManageUI.Instance.gameObject.SetActive(true);	
		}
	}
	#endregion

	#region Criteria
	void SetDefaltCriteria()
	{
		if(_heroCriteria == null)
		{
			_heroCriteria = new HeroManageCriteria();
			_heroCriteria.SortType = HeroSortTypeEnum.kAll;
			_heroCriteria.OrderType = HeroOrderTypeEnum.kGrade;
			_heroCriteria.IsDescend = true;
		}
	}
	#endregion

	#region ScrollHeroList
	void Update()
	{
		// Scroll View Check
		if(_isRefreshHeroList)
		{
			// Grid recycling starts only after RefreshHeroList has filled the pool.
			ScrollHeroList();
		}

		// Drag & Drop
		if(UIDragDropItem.CloneObject != null)
		{
			// The dragged clone's card is handled once: its ManageHeroCard component is destroyed
			// at the end of this block, so later frames find none until the clone is gone.
			ManageHeroCard heroCard = UIDragDropItem.CloneObject.GetComponent<ManageHeroCard>();
			if(heroCard != null && string.IsNullOrEmpty(heroCard.name) == false && heroCard.name.Contains("@"))
			{				
				_isDragCard = true;
				// The clone's name carries the hero uid after '@'; for example "Card@123(Clone)"
				// loses spaces and "(Clone)" to become "Card@123", and 123 becomes TempSelectUID.
				string heroCardName = UIDragDropItem.CloneObject.gameObject.name;
				heroCardName = heroCardName.Replace(" ", string.Empty);
				heroCardName = heroCardName.Replace("(Clone)", string.Empty);
				
				string[] data = heroCardName.Split('@');
				
				ManageHeroCard.TempSelectUID = int.Parse(data[1]);
				heroCard.SelectCardTemp(false);
				
				// Select Image
				ManageHeroCard card = GetListHeroCard(ManageHeroCard.TempSelectUID);
				if(card != null && card._sprSelect != null)
				{
					card._sprSelect.gameObject.SetActive(true);
				}
				
				_objDragnDrop.SetActive(true);

				// Scroll posiiton
				if(heroCard._heroCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					// Only list cards are adjusted: they sit in the area viewed by the scroll
					// camera, so that camera's Y offset is taken off the clone's local Y.
					UIDragDropItem.CloneObject.transform.localPosition = new Vector3(UIDragDropItem.CloneObject.transform.localPosition.x,
					                                                                 UIDragDropItem.CloneObject.transform.localPosition.y - _scrollHeroCamera.transform.localPosition.y, UIDragDropItem.CloneObject.transform.localPosition.z);
				}
				
				GameObject.Destroy(heroCard);
			}
		}
		else
		{
			//Drag & Drop End
			if(_isDragCard)
			{
				// Once the clone is gone, the drag flag, the drop block and the selected uid are
				// cleared.
				_isDragCard = false;
				_objDragnDrop.SetActive(false);				
				
				ManageHeroCard.TempSelectUID = 0;
			}
		}

		// Toggle hide
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape does nothing while the account level-up or connection UI is showing.
			if((AccountLevelUpUI.Instance != null) && AccountLevelUpUI.Instance.gameObject.activeInHierarchy) 
			{
				return;	
			}
			if(ConnectUI.Instance && ConnectUI.Instance.gameObject.activeSelf)
			{
				return;
			}

			HideCheck();
		}
	}

	// Former fix
	void ScrollHeroList()
	{
		// Rows are counted in steps of MAX_HERO_SLOT_X; with 30 heroes and the pool on indices 0
		// to 19, the pool ends in row 5 of 8, so rows remain below and forward recycling is
		// possible.
		int forwardLastYIndexNum = (int)(Math.Ceiling((_curLastHeroSlot+1)/(double)MAX_HERO_SLOT_X));
		int forwardHeroYMaxIndex = (int)Math.Ceiling((double)_heroList.Count / (double)MAX_HERO_SLOT_X);
		if(forwardLastYIndexNum < forwardHeroYMaxIndex)
		{
			// When the camera's Y reaches minus one row gap, it is moved back by that gap and the
			// top 4 cards go to the end, taking the next heroes or hiding past the list's end; in
			// the example, start goes from 0 to 4 and last from 19 to 23.
			if(_scrollHeroCamera.transform.localPosition.y <= -_heroCardGapY)
			{
				_scrollHeroCamera.transform.localPosition = new Vector3(0f, _scrollHeroCamera.transform.localPosition.y + _heroCardGapY, 0f);
				for(int i=0; i<MAX_HERO_SLOT_X; i++)
				{
					ManageHeroCard heroCard = _slotHeroList[0];
					_slotHeroList.RemoveAt(0);
					++_curStartHeroSlot;
					if(_curLastHeroSlot+1 < _heroList.Count)
					{
						++_curLastHeroSlot;
						heroCard.UpdateCard(_heroList[_curLastHeroSlot]);
	                    heroCard.SelectCardTeam(IsSelectedCard(_cur_team_state, heroCard.Uid));
						_slotHeroList.Add(heroCard);
						heroCard.Show();
					}
					else
					{
						_slotHeroList.Add(heroCard);
						heroCard.Hide();
					}
				}

				// Cards are placed by their new pool index, column i % 4 and row i / 4, so the
				// grid lines up again after the camera jump.
				for(int i=0; i < _slotHeroList.Count; ++i)
				{
					if(_slotHeroList[i] != null)
					{
						_slotHeroList[i].transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (i%MAX_HERO_SLOT_X) * _heroCardGapX, 
	                        													 _objHeroSlotFirstPos.transform.localPosition.y - (i/MAX_HERO_SLOT_X) * _heroCardGapY,
	                        													 _objHeroSlotFirstPos.transform.localPosition.z);
					}
				}
                // Vertical drag scale is 1 only for lists longer than HERO_SLOT_FIX_SIZE, so a
                // short list cannot be dragged.
                if (_heroList.Count > HERO_SLOT_FIX_SIZE)
                {
                    _scrollHeroCamera.scale.y = 1f;
                }
                else
                {
                    _scrollHeroCamera.scale.y = 0f;
                }
			}
		}

		// Backward
		int startHeroYIndex = (int)Math.Ceiling((double)_curStartHeroSlot / (double)MAX_HERO_SLOT_X);
		// Backward recycling needs rows above the pool (a start index above 0) and a camera Y
		// above 0.
		if(startHeroYIndex > 0)
		{
			if(_scrollHeroCamera.transform.localPosition.y > 0f)
			{
				_scrollHeroCamera.transform.localPosition = new Vector3(0f, _scrollHeroCamera.transform.localPosition.y - _heroCardGapY, 0f);
				// Heroes in a partly filled last row, 0 when the count divides by 4; 30 heroes
				// give 2.
				int lastRowMaxCardNum = _heroList.Count % MAX_HERO_SLOT_X; //4 3 2 1
				for(int i=0; i<MAX_HERO_SLOT_X; i++)
				{
					// When the pool ends on a partly filled last row, its hidden cards are moved
					// first and only lastRowMaxCardNum moves lower _curLastHeroSlot; with 30
					// heroes, start 12 and last 29, four moves leave start 8 and last 27.
					if(forwardLastYIndexNum == forwardHeroYMaxIndex && lastRowMaxCardNum > 0) // Last line is not full
					{
						if(i<lastRowMaxCardNum) // under 4 
						{
							ManageHeroCard heroCard = _slotHeroList[_slotHeroList.Count - 1];
							_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
							--_curStartHeroSlot;
							--_curLastHeroSlot;
							heroCard.UpdateCard(_heroList[_curStartHeroSlot]);
	                        heroCard.SelectCardTeam(IsSelectedCard(_cur_team_state, heroCard.Uid));
							_slotHeroList.Insert(0, heroCard);
							heroCard.Show();
						}
						// Line full
						else
						{
							ManageHeroCard heroCard = _slotHeroList[_slotHeroList.Count - 1];
							_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
							--_curStartHeroSlot;
							heroCard.UpdateCard(_heroList[_curStartHeroSlot]);
	                        heroCard.SelectCardTeam(IsSelectedCard(_cur_team_state, heroCard.Uid));
							_slotHeroList.Insert(0, heroCard);
							heroCard.Show();
						}
					}
					// Line delete
					else
					{
						// Otherwise the bottom row is full, so each moved card lowers both indices
						// by one.
						ManageHeroCard heroCard = _slotHeroList[_slotHeroList.Count - 1];
						_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
						--_curStartHeroSlot;
						--_curLastHeroSlot;
						heroCard.UpdateCard(_heroList[_curStartHeroSlot]);
                        heroCard.SelectCardTeam(IsSelectedCard(_cur_team_state, heroCard.Uid));
						_slotHeroList.Insert(0, heroCard);
						heroCard.Show();
					}
				}
				// Same row-major placement as in the forward case.
				for(int i=0; i < _slotHeroList.Count; ++i)
				{
					if(_slotHeroList[i] != null)
					{
						_slotHeroList[i].transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (i%MAX_HERO_SLOT_X) * _heroCardGapX, 
	                        													 _objHeroSlotFirstPos.transform.localPosition.y - (i/MAX_HERO_SLOT_X) * _heroCardGapY,
	                        													 _objHeroSlotFirstPos.transform.localPosition.z);
					}
				}
                if (_heroList.Count > HERO_SLOT_FIX_SIZE)
                {
                    _scrollHeroCamera.scale.y = 1f;
                }
                else
                {
                    _scrollHeroCamera.scale.y = 0f;
                }
			}
		}
	}

	void ResetHeroScroll()
	{
		if(_scrollHeroCamera != null)
		{
            // Turns off any SpringPosition still animating the camera so it cannot move it away
            // from the reset position.
            SpringPosition force_position = _scrollHeroCamera.GetComponent<SpringPosition>();
            if (force_position != null)
            {
                force_position.enabled = false;
            }
            
			// Only the start index is reset; RefreshHeroList derives the last index from it.
			_curStartHeroSlot = 0;										// Start card index
			_scrollHeroCamera.transform.localPosition = Vector3.zero;	// Scroll camera pos 0,0,0
		}
	}
	#endregion

	#region RefreshHeroCard
	// TeamSlot data load
	public void LoadTeamSlot(BattleTypeEnum state)
	{
		// Loads the saved party for the battle type into the slot events, giving each slot a drag
		// type offset by its index from the type's first member value; other battle types leave
		// the slots as they are.
		switch(state)
		{
		case BattleTypeEnum.kAdvQuest:
			if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null) 
			{
				// selectPartyNumber is set to 0 for the quest party and 1 for the arena party; the
				// challenge tower case leaves it unchanged.
				HeroInven.Instance.HeroInvenData.selectPartyNumber = 0;
				for (int i=0; i<HeroInven.Instance.HeroInvenData.SelectPartyMembers.Length; ++i) 
				{
					if(event_slot[i] != null)
					{
						event_slot[i]._dragDropType = ManageHeroCard.HeroCardType.kFormationAdvTeamMember1 + i;
						event_slot[i].UpdateCard(HeroInven.Instance.HeroInvenData.SelectPartyMembers[i]);
					}
				}
			}
			break;
			
		case BattleTypeEnum.kPvpArena:
			if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null) 
			{
				HeroInven.Instance.HeroInvenData.selectPartyNumber = 1;
				for (int i=0; i<HeroInven.Instance.HeroInvenData.pvparena_party.Length; ++i) 
				{
					if(event_slot[i] != null)
					{
						event_slot[i]._dragDropType = ManageHeroCard.HeroCardType.kArenaTeamMember1 + i;
						event_slot[i].UpdateCard(HeroInven.Instance.HeroInvenData.pvparena_party[i]);
					}
				}
			}
			break;
			
		case BattleTypeEnum.kChallengeTower:
			if (HeroInven.Instance.HeroInvenData.challenge_party != null) 
			{
				for (int i=0; i<HeroInven.Instance.HeroInvenData.challenge_party.Length; ++i) 
				{
					if(event_slot[i] != null)
					{
						event_slot[i]._dragDropType = ManageHeroCard.HeroCardType.kChallengeTowerMember1 + i;
						event_slot[i].UpdateCard(HeroInven.Instance.HeroInvenData.challenge_party[i]);
					}
				}
			}
			break;
		}
	}

	// Refresh hero list
	public void RefreshHeroList()
	{
		// Clears the drag selection before the cards are refilled.
		ManageHeroCard.TempSelectUID = 0;

		if(_slotHeroList.Count == 0)
		{
			// The pool is built once, on the first refresh.
			CreateBasicHeroCard();							   // Not Created
		}

        _heroList = _heroCriteria.GetList();		   // Criteria load
        // Filling starts at _curStartHeroSlot and _curLastHeroSlot ends on the last filled index;
        // with start 0 and 6 heroes, cards 0 to 5 show heroes 0 to 5, last is 5, and the other 14
        // cards are hidden.
        _curLastHeroSlot = _curStartHeroSlot - 1;

        // If GetList gives null, the cards keep what they showed before.
        if (_heroList != null)
		{
            for (int i = 0; i < _slotHeroList.Count; ++i)
			{
				if(i < _heroList.Count && _curLastHeroSlot+1 < _heroList.Count)
				{
					_curLastHeroSlot++;
                    _slotHeroList[i].UpdateCard(_heroList[_curLastHeroSlot]);
                    // IsSelectedCard gives 1 for heroes already in this battle type's team and -1
                    // otherwise.
                    _slotHeroList[i].SelectCardTeam(IsSelectedCard(_cur_team_state, _slotHeroList[i].Uid));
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
	
	// First HeroCard
	void CreateBasicHeroCard()
	{
		// Gaps are the distances from the first marker to the second (X) and the third (Y),
		// truncated to whole units; markers at x -300 and -150 give a gap of 150.
		_heroCardGapX = (int)Math.Abs(_objHeroSlotFirstPos.transform.localPosition.x - _objHeroSlotSecondPos.transform.localPosition.x);
		_heroCardGapY = (int)Math.Abs(_objHeroSlotFirstPos.transform.localPosition.y - _objHeroSlotThirdPos.transform.localPosition.y);

		int _cardNum = 0;
		for(int i=0; i<MAX_HERO_SLOT_Y; ++i)
		{
			for(int j=0; j<MAX_HERO_SLOT_X; ++j)
			{
				GameObject heroCard = NGUITools.AddChild(_slotHeroRoot, _prefabHeroCard);
				// Cards are named 0ManageHeroCard to 19ManageHeroCard in row-major order and start
				// hidden until RefreshHeroList fills them.
				heroCard.name = string.Format("{0}ManageHeroCard", _cardNum++);
				ManageHeroCard manageHeroCard = heroCard.GetComponent<ManageHeroCard>();
				manageHeroCard.SetScrollCamera(_scrollHeroCamera);
				manageHeroCard._heroCardType = ManageHeroCard.HeroCardType.kFormationList;
	
				manageHeroCard.transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + _heroCardGapX * j,
				                                                             		 _objHeroSlotFirstPos.transform.localPosition.y - _heroCardGapY * i,
				                                                             		 _objHeroSlotFirstPos.transform.localPosition.z);
				_slotHeroList.Add(manageHeroCard);
				manageHeroCard.Hide();
			}
		}
		
		// Hero Card viewport source camera
        UIViewport scrollViewport = _scrollHeroCamera.GetComponent<UIViewport>();
		if(scrollViewport != null)
		{			
            // The viewport takes the first camera named "UI Camera1" as its source; if there is
            // none, it is left unchanged.
            for (int i = 0; i < Camera.allCamerasCount; ++i)
			{
				if(Camera.allCameras[i].name == "UI Camera1")
				{
                    scrollViewport.sourceCamera = Camera.allCameras[i];
					break;
				}
			}
		}
	}

	//team pos select check
	int IsSelectedCard(BattleTypeEnum state, int uid) 
	{
		// Returns 1 if uid is in the party for state, else -1; a uid of 0 or less, an empty party
		// or any other state gives -1.
		int isSelected = -1;

		switch(state)
		{
		case BattleTypeEnum.kAdvQuest:
			if (uid > 0 && HeroInven.Instance.HeroInvenData.SelectPartyMembers != null &&
			    HeroInven.Instance.HeroInvenData.SelectPartyMembers.Length > 0)
			{
				for (int i=0; i<HeroInven.Instance.HeroInvenData.SelectPartyMembers.Length; ++i)
				{
			        if (HeroInven.Instance.HeroInvenData.SelectPartyMembers[i] == uid) // Team uid==listuid
			        {
						isSelected = 1;
						break;
			        }
				}
			}
			break;
			
		case BattleTypeEnum.kPvpArena:
			if (uid > 0 && HeroInven.Instance.HeroInvenData.pvparena_party != null &&
			    HeroInven.Instance.HeroInvenData.pvparena_party.Length > 0) 
			{
				for (int i=0; i< HeroInven.Instance.HeroInvenData.pvparena_party.Length; ++i) 
				{
					if (HeroInven.Instance.HeroInvenData.pvparena_party[i] == uid) 
					{
						isSelected = 1;
						break;
					}
				}
			}
			break;
			
		case BattleTypeEnum.kChallengeTower:
			if (uid > 0 && HeroInven.Instance.HeroInvenData.challenge_party != null &&
			    HeroInven.Instance.HeroInvenData.challenge_party.Length > 0) 
			{
				for (int i=0; i< HeroInven.Instance.HeroInvenData.challenge_party.Length; ++i) 
				{
					if (HeroInven.Instance.HeroInvenData.challenge_party[i] == uid) 
					{
						isSelected = 1;
						break;
					}
				}
			}
			break;
		}
		return isSelected;
	}
		
	// FormationScene-SelectHeroCardClick
	public ManageHeroCard GetListHeroCard(int uid)
	{
		ManageHeroCard card = null;
		// Only pooled cards are searched, so a hero outside the current window gives null, as does
		// a uid of 0 or less.
		if(uid > 0 && _slotHeroList.Count > 0) 
		{
			card = _slotHeroList.Find(item => item.Uid == uid);
		}

		return card;
	}
	#endregion
	
	#region Click
	/// <summary>
	/// Undoes ShowFormationMembers: every slot visible, drop block off, partner widget on.
	/// </summary>
	public void ResetEventSlot()
	{
		for(int i=0; i<event_slot.Length;++i)
		{
			event_slot[i].gameObject.SetActive(true);
		}
		_objDragnDrop.SetActive(false);
		_objDragWiget.SetActive(true);
	}

	// Team member show - formation select
	public void ShowFormationMembers()	//FormationScene Opendel
	{		
		// All slots are hidden, then only those whose party entry is a uid above 0 are shown
		// again.
		for(int i=0; i<event_slot.Length;++i)
		{
			if(event_slot[i] != null && event_slot[i].gameObject.activeSelf)
			{
				event_slot[i].gameObject.SetActive(false);
			}
		}

		switch(_cur_team_state)
		{
		case BattleTypeEnum.kAdvQuest:
			for (int i=0; i<HeroInven.Instance.HeroInvenData.SelectPartyMembers.Length; ++i) 
			{
				if(HeroInven.Instance.HeroInvenData.SelectPartyMembers[i] > 0)
				{
					event_slot[i].gameObject.SetActive(true);
				}
			}
			break;
		case BattleTypeEnum.kPvpArena:
			for (int i=0; i<HeroInven.Instance.HeroInvenData.SelectPartyMembers.Length; ++i) 
			{
				if(HeroInven.Instance.HeroInvenData.pvparena_party[i] > 0)
				{
					event_slot[i].gameObject.SetActive(true);
				}
			}
			break;
		case BattleTypeEnum.kChallengeTower:
			for (int i=0; i<HeroInven.Instance.HeroInvenData.challenge_party.Length; ++i) 
			{
				if(HeroInven.Instance.HeroInvenData.challenge_party[i] > 0)
				{
					event_slot[i].gameObject.SetActive(true);
				}
			}
			break;

		}

		_objDragnDrop.SetActive(true);
		_objDragWiget.SetActive(false);
	}
	
	// TeamFormationChange before type
	public void AfterChangeRefresh()
	{
		// Does nothing while the screen is hidden; otherwise it reloads the list, slots and leader
		// marker as Show does, without resetting scroll or criteria.
		if(this.gameObject.activeSelf)
		{
			RefreshHeroList();
			LoadTeamSlot(_cur_team_state); 

			if(HeroInven.Instance.GetTeamLeaderHero(_cur_team_state) != null)
			{
				tempLeaderHero = HeroInven.Instance.GetTeamLeaderHero(_cur_team_state).uid;
			}
			CloseLeaderSetMode();
		}
	}
	
	// Hero list later toggle criteria
	public void OnClickHeroToggle(UIToggle toggle)
	{
		// Only a toggle switching on changes SortType; a toggle switching off still resets the
		// scroll and refreshes with unchanged criteria.
		if(_tglHeroTypeTabs[(int)HeroTypeToggle.All] == toggle)
		{
		    if(toggle.value)
		    {
			    _heroCriteria.SortType = HeroSortTypeEnum.kAll;
			}
		}
		else if(_tglHeroTypeTabs[(int)HeroTypeToggle.Attack] == toggle)
		{
		    if(toggle.value)
		    {
			    _heroCriteria.SortType = HeroSortTypeEnum.kAttack;
			}
		}
		else if(_tglHeroTypeTabs[(int)HeroTypeToggle.Defence] == toggle)
		{
		    if(toggle.value)
		    {
			    _heroCriteria.SortType = HeroSortTypeEnum.kDefense;
			}
		}
		else if(_tglHeroTypeTabs[(int)HeroTypeToggle.Support] == toggle)
		{
		    if(toggle.value)
		    {
			    _heroCriteria.SortType = HeroSortTypeEnum.kSupport;
		    }
		}
		else if(_tglHeroTypeTabs[(int)HeroTypeToggle.Allround] == toggle)
		{
		    if(toggle.value)
		    {
			    _heroCriteria.SortType = HeroSortTypeEnum.kAllround;
		    }
		}
		else if(_tglHeroTypeTabs[(int)HeroTypeToggle.Material] == toggle)
		{
			if(toggle.value)
			{
				_heroCriteria.SortType = HeroSortTypeEnum.kMaterial;
			}
		}
		// The scroll returns to the top before refilling, since the old start index may lie past
		// the end of the new list.
		ResetHeroScroll();
		RefreshHeroList();
	}

	// 1. Order Btn
	public void OnClickOrderGroup()
	{
		if(_heroCriteria.OrderType != HeroOrderTypeEnum.kUnknown)
		{
			// Steps OrderType to the next enum value, wrapping kTid back to kGrade; only kGrade or
			// kLevel is stored and labelled, any other next value leaves OrderType as it was, and
			// the list is refreshed either way.
			HeroOrderTypeEnum currnetType = _heroCriteria.OrderType+1;
			if(currnetType == HeroOrderTypeEnum.kTid)
			{
				currnetType = HeroOrderTypeEnum.kGrade;
			}

			if(currnetType == HeroOrderTypeEnum.kGrade)
			{
				_heroCriteria.OrderType = currnetType;			
				if(label_sort_btn != null)
				{
					label_sort_btn.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderGrade");
				}
			}
			else if(currnetType == HeroOrderTypeEnum.kLevel)
			{
				_heroCriteria.OrderType = currnetType;
				if(label_sort_btn != null)
				{
					label_sort_btn.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderLevel");
				}
			}

			RefreshHeroList();
		}
	}

	// 2. Order Btn
	public void OnClickOrderDescend()
	{
		// Flips the direction; the label shows ▼ after switching to ascending and ▲ after
		// switching to descending.
		if(_heroCriteria.IsDescend)
		{
			_heroCriteria.IsDescend = false;
			if(label_ascend_btn != null)
			{
				label_ascend_btn.text = "▼";
			}
		}
		else
		{
			_heroCriteria.IsDescend = true;
			if(label_ascend_btn != null)
			{
				label_ascend_btn.text = "▲";
			}
		}
		
		RefreshHeroList();
	}

	// AutoTeam Click
	public void OnClickAutoTeamSet()
	{
		// The current battle type goes to HeroInven as its int value.
		HeroInven.Instance.SetAutoTeam3Member((int)_cur_team_state);
	}
	
	public void OnClickHeroManagement()
	{
		// Opened from hero management, the button just leaves through HideCheck; otherwise the
		// battle type is saved and OnAfterHeroManagement is set as
		// ManagementUI.AfterExitManagementDel.
		if(_showType != TeamFormationShowType.HeroManage)
		{
			// HeroManage Btn Event
			tempState = _cur_team_state;
			
			// Delegate
            ManagementUI.AfterExitManagementDel = OnAfterHeroManagement;
		}
		else
		{
			HideCheck();
			return;
		}

		// Opens the hero management UI on its hero info tab, then hides this screen.
		ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroManageUI);
		HeroManageUI.Instance._tglHeroInfo.value = true;
		HeroManageUI.Instance.OnClickToggle(HeroManageUI.Instance._tglHeroInfo);
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reopens with the saved battle type as a Normal show, so its Hide returns to that battle
	/// type's screen.
	/// </summary>
	public void OnAfterHeroManagement()
	{
		// HeroManage Btn Exit Event
		Show(tempState, TeamFormationShowType.Normal);
	}
	#endregion

	#region Leader
	public bool IsLeaderSetMode
	{
		get {return isLeaderSetMode;}
	}

	public void OnClickLeaderSetting()
	{
		// Leader mode hides the hero grid and swaps the button row for the leader panel, then
		// preselects the current leader, or 0 with none; with no battle type set, nothing is
		// preselected.
		_scrollHeroCamera.gameObject.SetActive(false);

		isLeaderSetMode = true;
		obj_btns.SetActive(false);
		obj_leader.SetActive(true);

		int curleaderuid = 0;
		if(_cur_team_state != BattleTypeEnum.kBattleTypeNone)
		{
			if(HeroInven.Instance.GetTeamLeaderHero(_cur_team_state) != null)
			{
				curleaderuid = HeroInven.Instance.GetTeamLeaderHero(_cur_team_state).uid;
			}
			HeroCardLeaderClick(curleaderuid);
		}
	}

	public void HeroCardLeaderClick(int heroUid)
	{
		// Stores the candidate without saving it; the info label shows its leader skill, or "-"
		// when it has none, and only the team slot holding this uid gets the leader sprite.
		tempLeaderHero = heroUid;

		PassiveSkillLevelData leaderSkill = HeroInven.Instance.GetHeroLeaderSkill(heroUid);
		if(leaderSkill != null)
		{
			label_leader_info.text = leaderSkill.optionDesc;
		}
		else
		{
			label_leader_info.text = "-";
		}

		for(int i =0; i < event_slot.Length; ++i)
		{
			if(event_slot[i].HeroCard != null)
			{
				if(event_slot[i].HeroCard.Uid == heroUid)
				{
					event_slot[i].HeroCard.LeaderSpriteActive(true);
				}
				else
				{
					event_slot[i].HeroCard.LeaderSpriteActive(false);
				}
			}
		}
	}

	public void OnClickLeaderDecision()
	{
		int curleaderuid = 0;
		if(HeroInven.Instance.GetTeamLeaderHero(_cur_team_state) != null)
		{
			curleaderuid = HeroInven.Instance.GetTeamLeaderHero(_cur_team_state).uid;
		}

		// A request is sent only for a different, non-zero candidate, and leader mode stays open
		// on that path; picking the current leader or none restores the saved leader and closes
		// the mode.
		if(tempLeaderHero != curleaderuid && tempLeaderHero != 0)
		{
			HeroInven.Instance.Send_C2S_Hero_Leader(tempLeaderHero, _cur_team_state);
		}
		else
		{
			tempLeaderHero = curleaderuid;
			CloseLeaderSetMode();
		}
	}

	public void CloseLeaderSetMode()
	{
		// Marks the slot holding tempLeaderHero and shows that hero's leader skill, or the
		// no-leader text, before clearing the candidate to 0.
		_scrollHeroCamera.gameObject.SetActive(true);
		
		for(int i =0; i < event_slot.Length; ++i)
		{
			if(event_slot[i].HeroCard == null)
			{
				continue;
			}

			if(event_slot[i].HeroCard.Uid == tempLeaderHero)
			{
				event_slot[i].HeroCard.OnlyLeaderSpriteActive(true);
			}
			else
			{
				event_slot[i].HeroCard.OnlyLeaderSpriteActive(false);
			}
		}

		PassiveSkillLevelData leaderSkill = HeroInven.Instance.GetHeroLeaderSkill(tempLeaderHero);

		if(leaderSkill != null)
		{
			label_leader_info.text = leaderSkill.optionDesc;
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

	#endregion
}
