/*
 * Drives the hero team screen, where the player fills three party slots for each team and two hero
 * slots for each production building, and sells groups of spare heroes. A pick from the hero list
 * (MemberAdd, MemberChange, MemberRemove, OnPlaceHero) does three things: it copies the current
 * row into a working array, lights the slot arrows and records the pending action in _arrowState.
 * An arrow click then edits that copy and sends it to the server. Replies (Recv_S2C_Hero_Team,
 * Recv_S2C_Hero_Place) store the new data, compare the old row with the copy to update each hero's
 * party or building fields, and redraw the characters in HeroBG and the list. Tab selection is
 * often deferred to the end of a frame by coroutines that check a UIToggle. Bulk selling computes
 * an eligible set and price first, confirms through a message box, sends, and reloads the
 * inventories on success.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class HeroTeamUI : HeroUIStateBase
{
	/// <summary>
	/// Single live instance; Awake destroys the GameObject of any later copy of this component.
	/// </summary>
	public static HeroTeamUI Instance;

	// 부대편성 공용 프리팹
	public GameObject _heroSlotTitlePrefab;
	public GameObject[] _heroSlotTitlePositions;
	/// <summary>
	/// Built on first use from _heroSlotTitlePrefab under each team position by
	/// UpdateHeroSlotTitle; stays null until a redraw finds both the prefab and the positions
	/// assigned.
	/// </summary>
	HeroBG_Slot[] _heroSlotTitles;

	// 건물 배치 캐릭터가 들어갈 Position
	public GameObject[] _placeHeroSlotTitlePositions;
	/// <summary>
	/// Placement titles, built on first use by UpdatePlaceHeroSlotTitle with the same prefab as the
	/// team titles.
	/// </summary>
	HeroBG_Slot[] _placeHeroSlotTitles;

	private const int MAX_HERO_TEAM	= 3;
	private const int MAX_HERO_PLACE = 2;

	public UIToggle[] _tabTeams;
	const int Team1 = 0;
	const int Team2 = 1;
	const int Team3 = 2;
	/// <summary>
	/// Zero-based index into HeroInvenData.party; GetSelectTeam and SetSelectTeam convert it to and
	/// from the one-based team number.
	/// </summary>
	int _tabTeamStatus;	// 현재 선택된 파티 상태

	public UIToggle[] _tabSorts;
	const int SortRank = 0;
	const int SortLevel = 1;
	/// <summary>
	/// Shared by both sort tabs: the first checked event from either one only clears this flag and
	/// does not re-sort the list.
	/// </summary>
	bool _tabSortFirst = true;
	int _tabStateSort;	// 현재 선택된 정렬 상태

	/// <summary>
	/// Cleared when a team or placement request is sent, and set again when its reply has been
	/// handled.
	/// </summary>
	public bool _isUpdate = false;

	private int _curStartSlot;
	private int _curLastSlot;

	const int MaxSlot = 11;

	public enum ClientErrorEnum
	{
		kUnknown,
		kHeroSellSeries,
		kheroSellSeriesPopup,
	}

	// 멤버들을 선택하는 arrow sprite
	public UISprite[] _arrowSprites;

	/// <summary>
	/// Uid of the hero picked from the list, kept until an arrow click or a removal writes it into
	/// the copy.
	/// </summary>
	private int _requestMemberUid;
	/// <summary>
	/// _currentMember is the party row as it was at request time, and _currentMemberCopy is the
	/// editable copy sent to the server; UpdateHeroParty compares the two after the reply and then
	/// nulls both.
	/// </summary>
	private int[] _currentMember;
	private int[] _currentMemberCopy;

	/// <summary>
	/// Pending action set by the last list pick. Arrow clicks act only while it is not None, and
	/// MemberClear resets it.
	/// </summary>
	public int _arrowState;
	const int None				= 0;
	const int TeamMemberAdd		= 1;
	const int TeamMemberChange	= 2;
	const int TeamMemberRemove	= 3;
	const int PlaceHeroAdd		= 4;
	const int PlaceHeroRemove	= 5;

	const int TeamMember1		= 0;
	const int TeamMember2		= 1;
	const int TeamMember3		= 2;

	const int ArrowCenter		= 0;
	const int ArrowLeft			= 1;
	const int ArrowRight		= 2;

	public UITable[] _teamAndPlaceObjs;
	/// <summary>
	/// One-shot flag: the next Show redraws the current view without reselecting tabs, then clears
	/// it.
	/// </summary>
	bool _isRecoveryShow = false;
	public bool IsRecoveryShow
	{
		set { _isRecoveryShow = value; }
	}

	int _requestPlaceHeroUid;
	HeroInven.PlacementEnum _requestPlaceType;
	/// <summary>
	/// Placement counterpart of the party arrays: one building's row of hero uids plus a copy that
	/// is edited before sending; Recv_S2C_Hero_Place compares them.
	/// </summary>
	int[] _currentPlaceHeros;
	int[] _currentPlaceHerosCopy;
	public UISprite[] _arrowPlaceSprites;

	public UILabel _txtCastle;
	public UILabel _txtAttribute;
	public UILabel _txtLeather;
	public UILabel _txtElixir;
	public UILabel _txtMine;
	public UILabel _txtSmith;
	public UILabel _txtShop;
	public UILabel _txtPictureBook;
	public UILabel _txtSellSeries;
	public UISprite _spriteEventShop;

	public TopInfoUI.TopInfoUIState _topInfoStateForPictureBook;

	public UIToggle[] _tabPlacements;
	HeroInven.PlacementEnum _placementStatus;
	public HeroInven.PlacementEnum PlacementStatus { get { return _placementStatus; } }

	/// <summary>
	/// Total from the last GetPriceSellHeroes call; it is sent as sell_price and shown in the
	/// confirmation.
	/// </summary>
	int _sellHeroesPirce;

	/// <summary>
	/// Keyed by hero uid; holds the heroes chosen by the last GetPriceSellHeroes call, and its keys
	/// become the sell request's uid list.
	/// </summary>
	Dictionary<int, HeroInfo> _sellHeroesDic = new Dictionary<int, HeroInfo>();

	/// <summary>
	/// Enforces the single instance, starts on the first team and the rank sort, and hides itself
	/// so the panel only appears through Show.
	/// </summary>
	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;	
		}
		Instance = this;

		_tabTeamStatus		= Team1;
		_tabStateSort		= SortRank;

		if (gameObject.activeSelf)
		{
			Hide();
		}

		Localization();
	}

	public void Start()
	{
		// Registers the sell reply handler once; the ContainsKey check keeps a repeated Start from
		// adding a second handler for the same packet type.
		if (PacketManager.Instance != null && PacketManager.Instance._packetEvent != null &&
			PacketManager.Instance._packetEvent.ContainsKey(PacketType.Hero_Sell_Series) == false)
		{
			PacketManager.Instance.AddPacket(PacketType.Hero_Sell_Series, new EventHandler(Recv_S2C_Hero_Sell_Series));
		}
	}

	/// <summary>
	/// Each label keeps its prefab text when the label is unassigned or the message table returns
	/// null or empty for its key.
	/// </summary>
	private void Localization()
	{
		string _localization;

		_localization = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamCastle");
		if (_txtCastle != null && !string.IsNullOrEmpty(_localization))
		{
			_txtCastle.text = _localization;
		}

		_localization = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamAttribute");
		if (_txtAttribute != null && !string.IsNullOrEmpty(_localization))
		{
			_txtAttribute.text = _localization;
		}

		_localization = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamLeather");
		if (_txtLeather != null && !string.IsNullOrEmpty(_localization))
		{
			_txtLeather.text = _localization;
		}

		_localization = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamElixir");
		if (_txtElixir != null && !string.IsNullOrEmpty(_localization))
		{
			_txtElixir.text = _localization;
		}

		_localization = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamMine");
		if (_txtMine != null && !string.IsNullOrEmpty(_localization))
		{
			_txtMine.text = _localization;
		}

		_localization = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamSmith");
		if (_txtSmith != null && !string.IsNullOrEmpty(_localization))
		{
			_txtSmith.text = _localization;
		}

		_localization = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamShop");
		if (_txtShop != null && !string.IsNullOrEmpty(_localization))
		{
			_txtShop.text = _localization;
		}

		_localization = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamPictureBook");
		if (_txtPictureBook != null && !string.IsNullOrEmpty(_localization))
		{
			_txtPictureBook.text = _localization;
		}

		_localization = InGameMessageTable.GetPropertyFromLanguage("Txt_HeroTeam_SellHeroes_Btn");
		if (_txtSellSeries != null && !string.IsNullOrEmpty(_localization))
		{
			_txtSellSeries.text = _localization;
		}
	}

	/// <summary>
	/// Defaults to the castle, which leads to team selection rather than a building.
	/// </summary>
	public override void Show()
	{
		Show(HeroInven.PlacementEnum.kCastle);
	}

	public void Show(HeroInven.PlacementEnum placeType)
	{
		gameObject.SetActive(true);
		StopCoroutine(WaitForUpdateInven());
		
		// Each content type has its own TopInfoUI state. If the bar is already in that state it is
		// only shown again; otherwise ChangeState switches it. For the two placement content
		// types, the placeType argument is replaced only when that switch happens.
		if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kHero)
		{
			if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUITeam)
			{
				TopInfoUI.Instance.Show();
			}
			else
			{
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUITeam);
			}
		}
		else if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kAdvTeam)
		{
			if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUIAdvTeam)
			{
				TopInfoUI.Instance.Show();
			}
			else
			{
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdvTeam);
			}
		}
		else if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kPvpTeamTeam)
		{
			if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUIPvpTeamTeam)
			{
				TopInfoUI.Instance.Show();
			}
			else
			{
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPvpTeamTeam);
			}
		}
		else if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kPvpArenaTeam)
		{
			if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUIPvpArenaTeam)
			{
				TopInfoUI.Instance.Show();
			}
			else
			{
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPvpArenaTeam);
			}
		}
		else if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kTownBattleTeam)
		{
			if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUITownBattleTeam)
			{
				TopInfoUI.Instance.Show();
			}
			else
			{
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUITownBattleTeam);
			}
		}
		else if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kPlaceHeroObject)
		{
			if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUIPlaceHeroObject)
			{
				TopInfoUI.Instance.Show();
			}
			else
			{
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPlaceHeroObject);
				// The building open in TownObjectInfoUI decides which placement tab starts
				// selected.
				placeType			= HeroInven.Instance.GetTypeFromBuildingUid(TownObjectInfoUI.Instance._info.uid);
			}
		}
		else if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kPlaceHeroCastle)
		{
			if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUIPlaceHeroCastle)
			{
				TopInfoUI.Instance.Show();
			}
			else
			{
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPlaceHeroCastle);
				placeType			= HeroInven.PlacementEnum.kCastle;
			}
		}

		// The screen draws characters through HeroBG and lists heroes through HeroListUI_OLD, so
		// both are activated here.
		if (HeroBG.Instance.gameObject.activeSelf == false)
		{
			HeroBG.Instance.gameObject.SetActive(true);
		}

		if (gameObject.activeSelf)
		{
			// When the static list instance is not set yet, the list state is fetched from the
			// manager and activated.
			if (HeroListUI_OLD.Instance == null)
			{
				HeroListUI_OLD _heroList	= (HeroListUI_OLD)(HeroUIManager.Instance.GetState(HeroUIConst.StateType.kList));
				_heroList.gameObject.SetActive(true);
			}
			else
			{
				HeroListUI_OLD.Instance.gameObject.SetActive(true);
			}
		}

		// A normal show selects the placement tab, which leads to a team or building redraw. A
		// recovery show redraws the remembered placement directly and reopens the list.
		if (_isRecoveryShow == false)
		{
			StartSelectBuilding(placeType);
		}
		else
		{
			if (_placementStatus == HeroInven.PlacementEnum.kCastle)
			{
				UpdateHeroSlot();
			}
			else
			{
				UpdateHeroSlot(_placementStatus);
			}
			HeroListUI_OLD.Instance.Show();
			_isRecoveryShow = false;
		}

		// Marks the team state as already shown, so later shows are not treated as the first.
		if (HeroUIStateTeam.Instance != null	&&
			HeroUIStateTeam.Instance._ui != null	&&
			HeroUIStateTeam.Instance._ui._isFirstShow == true)
		{
			HeroUIStateTeam.Instance._ui._isFirstShow = false;
		}

		if (_spriteEventShop != null)
		{
			// The event shop marker follows whether the event is active for the user, and is
			// hidden when UserInfo is missing.
			if (UserInfo.Instance != null && UserInfo.Instance.IsActiveEvent(EventID.kEventShop) )
			{
				_spriteEventShop.gameObject.SetActive(true);
			}
			else
			{
				_spriteEventShop.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Also hides both the team and the building characters, so they do not stay in HeroBG after
	/// the panel closes.
	/// </summary>
	public override void Hide()
	{
		gameObject.SetActive(false);

		if (HeroBG.Instance != null)
		{
			HeroBG.Instance.HideTeamCharacter();
			HeroBG.Instance.HidePlaceCharacter();
		}
	}

	/// <summary>
	/// Redraws the three party slots of the selected tab from HeroInven. A filled slot loads a
	/// character and a level title; an empty slot removes both. Nothing happens unless HeroBG, the
	/// inventory and the list all exist.
	/// </summary>
	public void UpdateHeroSlot()
	{
		if (HeroBG.Instance != null &&
			HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null &&
			HeroListUI_OLD.Instance != null)
		{
			int party				= _tabTeamStatus;
			int[] members			= HeroInven.Instance.HeroInvenData.party[party];

			HeroInfo _heroInfo;
			int heroUid				= 0;
			
			// Clears any pending arrows, so a redraw also cancels an unfinished pick.
			MemberClear();

			// While the list shows all heroes, the team view is not forced on.
			if (HeroListUI_OLD.Instance.IsViewListAll == false)
			{
				ShowTeamHero();
			}

			for	(int i = 0; i < members.Length; i++)
			{
				heroUid	= members[i];

				// A uid that is not found in the inventory leaves that slot's character and title
				// as they were.
				if (0 < heroUid)
				{
					if (HeroInven.Instance.GetHeroInfo(heroUid, out _heroInfo))
					{
						// The character prefab is the hero's DataCode, unless a costume is
						// equipped, in which case the costume prefab is used.
						string n = _heroInfo.tableData.DataCode;
						CostumeTableData _ctd = UserInfo.Instance.GetEquipCostume(_heroInfo.tableData.ID);
						if (_ctd != null)
						{
							n = _ctd.CostumePrefab;
						}
						
						HeroBG.Instance.LoadTeamHeroCharacter(n, i);
						UpdateHeroSlotTitle(_heroInfo.hero_table_id, _heroInfo.level, i);
					}
				}
				else
				{
					HeroBG.Instance.DeleteTeamCharacter(i);
					UpdateHeroSlotTitle(0, 0, i);
				}
			}
		}
	}

	private void UpdateHeroSlotTitle(int id, int level, int member)
	{
		// Creates MAX_HERO_TEAM titles on first use. If the prefab or the positions are missing it
		// returns, and tries again on the next call.
		if (_heroSlotTitles == null)
		{
			if (_heroSlotTitlePrefab != null && _heroSlotTitlePositions != null)
			{
				GameObject _heroTitle	= null;
				_heroSlotTitles			= new HeroBG_Slot[MAX_HERO_TEAM];

				for (int i = 0; i < MAX_HERO_TEAM; i++)
				{
					if (_heroSlotTitlePositions[i] != null)
					{
						_heroTitle		= (GameObject)NGUITools.AddChild(_heroSlotTitlePositions[i], _heroSlotTitlePrefab);
						if (_heroTitle != null)
						{
							_heroSlotTitles[i]	= _heroTitle.GetComponent<HeroBG_Slot>();
						}
					}
				}
			}
			else
			{
				return;
			}
		}

		// A title is shown only when both id and level are positive; anything else hides it and
		// empties it.
		if (0 < id && 0 < level)
		{
			if (_heroSlotTitles[member] != null && 0 <= member && member < MAX_HERO_TEAM)
			{
				_heroSlotTitles[member].gameObject.SetActive(true);
				_heroSlotTitles[member].SetHeroSlot(id, level);
			}
		}
		else
		{
			if (_heroSlotTitles[member] != null && 0 <= member && member < MAX_HERO_TEAM)
			{
				_heroSlotTitles[member].gameObject.SetActive(false);
				_heroSlotTitles[member].EmptyHeroSlot();
			}
		}
	}

	/// <summary>
	/// Runs after a team reply. The request only edits the copy, so _currentMember still holds the
	/// lineup from before it, and comparing the two gives each slot's change. PartySet receives the
	/// one-based team and the one-based slot, or 0 to take the hero out of that team.
	/// </summary>
	private void UpdateHeroParty()
	{
		if (_currentMember != null && _currentMemberCopy != null)
		{
			for (int i = 0; i < _currentMember.Length; i++)
			{
				if (_currentMember[i] != _currentMemberCopy[i])
				{
					HeroInfo _newInfo, _remainInfo, _prevInfo;
					// A hero moved into an empty slot gets this team and slot.
					if (_currentMember[i] == 0 && 0 < _currentMemberCopy[i])
					{
						_newInfo	= HeroInven.Instance.InfoLists[_currentMemberCopy[i]];
						if (_newInfo != null)
						{
							_newInfo.PartySet(_tabTeamStatus + 1, i + 1);
						}
					}
					// The slot changed hands. The previous hero leaves the team only if it appears
					// nowhere else in the new row, so a swap keeps both heroes. Example: going
					// from [5,7,0] to [7,5,0] keeps both heroes in the team, puts 7 in slot 1 and
					// 5 in slot 2.
					if (0 < _currentMember[i] && 0 < _currentMemberCopy[i])
					{
						_prevInfo	= HeroInven.Instance.InfoLists[_currentMember[i]];
						_newInfo	= HeroInven.Instance.InfoLists[_currentMemberCopy[i]];
						if (_prevInfo != null)
						{
							bool deleteExist		= false;
							for (int j = 0; j < _currentMemberCopy.Length; j++)
							{
								if (0 < _currentMemberCopy[j] &&
									_currentMemberCopy[j] == _prevInfo.uid)
								{
									deleteExist		= true;
									break;
								}
							}

							if (deleteExist == false)
							{
								_prevInfo.PartySet(_tabTeamStatus + 1, 0);
							}
						}
						if (_newInfo != null)
						{
							_newInfo.PartySet(_tabTeamStatus + 1, i + 1);
						}
					}
					// The slot was emptied: the hero leaves the team unless it moved to another
					// slot.
					if (0 < _currentMember[i] && _currentMemberCopy[i] == 0)
					{
						bool _invenExist		= Array.Exists(_currentMemberCopy,
														member => member == _currentMember[i]);
						if (_invenExist == false)
						{
							_prevInfo			= HeroInven.Instance.InfoLists[_currentMember[i]];
							if (_prevInfo != null)
							{
								_prevInfo.PartySet(_tabTeamStatus + 1, 0);
							}
						}
					}
				}
			}

			// Clearing both arrays makes a second call do nothing until the next request.
			_currentMember				= null;
			_currentMemberCopy			= null;
		}
	}

	/// <summary>
	/// Starts an add: copies the party row and lights the arrows for the slots the hero may take.
	/// With [0,0,0], only the center arrow shows, so a team is filled from the leader slot. If a
	/// current member has the same table id as the new hero, only that member's slot shows, so the
	/// new hero can only replace it. Otherwise all three arrows show.
	/// </summary>
	public void MemberAdd(HeroInfo member)
	{
		if (_arrowSprites != null	&&	member != null	&&
			HeroInven.Instance != null)
		{
			_requestMemberUid			= member.uid;

			_currentMember				= HeroInven.Instance.HeroInvenData.party[_tabTeamStatus];
			_currentMemberCopy			= new int[_currentMember.Length];
			Array.Copy(_currentMember, 0, _currentMemberCopy, 0, _currentMember.Length);

			if (_currentMember[0] <= 0)
			{
				_arrowSprites[0].gameObject.SetActive(true);
			}
			else
			{
				bool arrow_on			= false;
				for (int i = 0; i < _currentMember.Length; i++)
				{
					if (0 < _currentMember[i])
					{
						HeroInfo _hi	= HeroInven.Instance.InfoLists[_currentMember[i]];
						if (_hi != null && member.hero_table_id == _hi.hero_table_id)
						{
							_arrowSprites[i].gameObject.SetActive(true);
							arrow_on	= true;
							break;
						}
					}
				}

				if (arrow_on == false)
				{
					for (int i = 0; i < _arrowSprites.Length; i++)
					{
						if (_arrowSprites[i] != null)
						{
							_arrowSprites[i].gameObject.SetActive(true);
						} 
					}
				}
			}

			_arrowState					= TeamMemberAdd;
		}
	}

	/// <summary>
	/// Starts a move of a hero already in the party. From the leader slot, arrows show only on the
	/// other slots that are occupied, so the leader can swap but never leave an empty leader slot.
	/// From any other slot, every other slot is offered. A hero not found in the row lights no
	/// arrow but still sets the change state.
	/// </summary>
	public void MemberChange(HeroInfo member)
	{
		_requestMemberUid				= member.uid;
		
		_currentMember					= HeroInven.Instance.HeroInvenData.party[_tabTeamStatus];
		_currentMemberCopy				= new int[_currentMember.Length];
		Array.Copy(_currentMember, 0, _currentMemberCopy, 0, _currentMember.Length);

		int arrow						= -1;
		for (int i = 0; i < _currentMemberCopy.Length; i++)
		{
			if (_currentMemberCopy[i] == member.uid)
			{
				arrow					= i;
				break;
			}
		}

		if (arrow == TeamMember1)
		{
			for (int i = TeamMember2; i < _currentMemberCopy.Length; i++)
			{
				if (0 < _currentMemberCopy[i])
				{
					_arrowSprites[i].gameObject.SetActive(true);
				}
			}
		}
		else if (0 < arrow && arrow < _currentMemberCopy.Length)
		{
			for (int i = 0; i < _currentMemberCopy.Length; i++)
			{
				if (i != arrow)
				{
					_arrowSprites[i].gameObject.SetActive(true);
				}
			}
		}

		_arrowState						= TeamMemberChange;
	}

	/// <summary>
	/// Removes a party member at once, without arrows. The leader of the first team cannot be
	/// removed; the leader of another team can be removed only when it is the last member. Example:
	/// team 2 at [5,0,0], removing 5, sends [0,0,0]; at [5,7,0], removing 5 returns without
	/// sending.
	/// </summary>
	public void MemberRemove(HeroInfo member)
	{
		_requestMemberUid				= member.uid;
		
		_currentMember					= HeroInven.Instance.HeroInvenData.party[_tabTeamStatus];
		_currentMemberCopy				= new int[_currentMember.Length];
		Array.Copy(_currentMember, 0, _currentMemberCopy, 0, _currentMember.Length);

		int arrow						= -1;
		int member_cnt					= 0;
		for (int i = 0; i < _currentMemberCopy.Length; i++)
		{
			if (0 < _currentMemberCopy[i])
			{
				member_cnt++;

				if (_currentMemberCopy[i] == member.uid)
				{
					arrow					= i;
				}
			}
		}

		if (arrow == TeamMember1)
		{
			if (_tabTeamStatus == Team1)
			{
				return;
			}
			else if (1 < member_cnt)
			{
				return;
			}
		}

		_currentMemberCopy[arrow]		= 0;
		_arrowState						= TeamMemberRemove;

		Send_C2S_Hero_Team_MemberChange();
	}

	/// <summary>
	/// Hides every team and placement arrow and returns to the idle state, so the arrow buttons
	/// stop acting on clicks.
	/// </summary>
	public void MemberClear()
	{
		if (_arrowSprites != null)
		{
			for (int i = 0; i < _arrowSprites.Length; i++)
			{
				if (_arrowSprites[i] != null)
				{
					_arrowSprites[i].gameObject.SetActive(false);
				}
			}
		}

		if (_arrowPlaceSprites != null)
		{
			for (int i = 0; i < _arrowPlaceSprites.Length; i++)
			{
				if (_arrowPlaceSprites[i] != null)
				{
					_arrowPlaceSprites[i].gameObject.SetActive(false);
				}
			}
		}

		_arrowState	= None;
	}

	/// <summary>
	/// Applies the pending action to the copy at the clicked slot, then sends it. For an add, the
	/// hero simply takes the slot. For a change, the hero's old slot gets whatever was in the
	/// clicked slot (0 if it was empty), and the clicked slot gets the hero. Example: from [5,7,0],
	/// moving 7 to the right slot gives [5,0,7]; moving it to the center gives [7,5,0].
	/// </summary>
	private void OnClickMember(int arrow)
	{
		if (_arrowState == TeamMemberAdd)
		{
			_currentMemberCopy[arrow]	= _requestMemberUid;
		}
		else if (_arrowState == TeamMemberChange)
		{
			int targetUid				= _requestMemberUid;
			int targetArrow				= 0;
			int deleteUid				= 0;
			int deleteArrow				= arrow;

			for (int i = 0; i < _currentMemberCopy.Length; i++)
			{
				if (0 < _currentMemberCopy[i])
				{
					if (i == deleteArrow)
					{
						HeroInfo hi				= HeroInven.Instance.InfoLists[_currentMemberCopy[i]];
						if (hi != null)
						{
							deleteUid			= hi.uid;
						}
						else
						{
							// If the clicked slot's occupant is not in the inventory, the change
							// is dropped without sending.
							return;
						}
					}
					else if (targetUid == _currentMemberCopy[i])
					{
						targetArrow				= i;
					}
				}
			}

			_currentMemberCopy[targetArrow]		= deleteUid;
			_currentMemberCopy[deleteArrow]		= targetUid;
		}

		Send_C2S_Hero_Team_MemberChange();
	}

	/// <summary>
	/// Center, left and right map to slots 0, 1 and 2. Any state other than None lets the click
	/// through.
	/// </summary>
	public void OnClickMemberCenter()
	{
		if (TeamMemberAdd <= _arrowState)
		{
			OnClickMember(TeamMember1);
		}
	}

	public void OnClickMemberLeft()
	{
		if (TeamMemberAdd <= _arrowState)
		{
			OnClickMember(TeamMember2);
		}
	}

	public void OnClickMemberRight()
	{
		if (TeamMemberAdd <= _arrowState)
		{
			OnClickMember(TeamMember3);
		}
	}

	/// <summary>
	/// The placement arrows map to building slots 0 and 1; OnClickPlaceHero itself acts only in the
	/// placement add state.
	/// </summary>
	public void OnClickPlaceHeroLeft()
	{
		if (TeamMemberAdd <= _arrowState)
		{
			OnClickPlaceHero(0);
		}
	}

	public void OnClickPlaceHeroRight()
	{
		if (TeamMemberAdd <= _arrowState)
		{
			OnClickPlaceHero(1);
		}
	}

	/// <summary>
	/// Switches the tab to a team. A team with a leader is sent to the server as the selected team,
	/// with the party unchanged. For a team whose leader slot is empty, no request is sent,
	/// selectPartyNumber is left as it was, and the view is only redrawn.
	/// </summary>
	public void Send_C2S_Hero_Team_Select(int selectTeam)
	{
		if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null &&
			HeroInven.Instance.HeroInvenData.party != null)
		{
			CHeroInvenData HeroInvenData	= HeroInven.Instance.HeroInvenData;
			_tabTeamStatus					= selectTeam;

			if (0 < HeroInvenData.party[selectTeam][0])
			{
				_isUpdate					= false;

				CPacket packet				= new CPacket();

				C2S_Hero_Team hero_team		= new C2S_Hero_Team();
				hero_team.team				= selectTeam;
				hero_team.party				= HeroInvenData.party;

				packet.AddBsonPacket(hero_team, PacketType.Hero_Team);
				ClientSocket.Instance.SendPacketWaitRequest(packet);
			}
			else
			{
				UpdateHeroSlot();
				HeroListUI_OLD.Instance.UpdateSlotList();
			}
		}
	}

	/// <summary>
	/// Sends every party with the selected tab's row replaced by the edited copy. The request goes
	/// out when the copy has a leader or the action is a removal; otherwise the view is just
	/// redrawn. When the leader slot ends up empty, the request names team 0, the first team.
	/// </summary>
	public void Send_C2S_Hero_Team_MemberChange()
	{
		if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null &&
			HeroInven.Instance.HeroInvenData.party != null)
		{
			CHeroInvenData HeroInvenData	= HeroInven.Instance.HeroInvenData;

			if (0 < _currentMemberCopy[TeamMember1] || (_arrowState == TeamMemberRemove))
			{
				_isUpdate					= false;

				// Each row is copied into a new array, so the inventory data stays as it is until
				// the reply arrives.
				int[][] partyArr			= HeroInven.Instance.HeroInvenData.party;
				int[][] tempArr				= new int[partyArr.Length][];

				for (int r = 0; r < partyArr.Length; r++)
				{
					tempArr[r]				= new int[partyArr[r].Length];

					if (r == _tabTeamStatus)
					{
						Array.Copy(_currentMemberCopy, 0, tempArr[r], 0, _currentMemberCopy.Length);
					}
					else
					{
						Array.Copy(partyArr[r], 0, tempArr[r], 0, partyArr[r].Length);
					}
				}

				CPacket packet				= new CPacket();

				C2S_Hero_Team hero_team		= new C2S_Hero_Team();

				if (_currentMemberCopy[TeamMember1] != 0)
				{
					hero_team.team			= _tabTeamStatus;
				}
				else
				{
					hero_team.team			= 0;
				}
				hero_team.party				= tempArr;

				packet.AddBsonPacket(hero_team, PacketType.Hero_Team);
				ClientSocket.Instance.SendPacketWaitRequest(packet);
			}
			else
			{
				UpdateHeroSlot();
				HeroListUI_OLD.Instance.UpdateSlotList();
			}
		}
	}

	/// <summary>
	/// While the screen is open, the reply's party is stored only if it is for the tab now shown;
	/// otherwise the shown tab becomes the selected party and the reply's rows are not stored.
	/// While the screen is closed, the reply is stored as is. AfterRecvData then applies the
	/// changes and redraws.
	/// </summary>
	public void Recv_S2C_Hero_Team(CPacket packet)
	{
		S2C_Hero_Team hero_team		= packet.GetBsonPacket<S2C_Hero_Team>();
		if (Instance != null && Instance.gameObject.activeSelf)
		{
			if (hero_team != null && _tabTeamStatus == hero_team.team)
			{
				HeroInven.Instance.HeroInvenData.selectPartyNumber		= hero_team.team;
				HeroInven.Instance.HeroInvenData.party					= hero_team.party;
			}
			else
			{
				HeroInven.Instance.HeroInvenData.selectPartyNumber		= _tabTeamStatus;
			}
		}
		else
		{
			HeroInven.Instance.HeroInvenData.selectPartyNumber		= hero_team.team;
			HeroInven.Instance.HeroInvenData.party					= hero_team.party;
		}

		_isUpdate							= true;

		AfterRecvData();
	}

	/// <summary>
	/// Puts the error code into the localized sell error text and shows it.
	/// </summary>
	public void ClientErrorHeroSell(int errorCode)
	{
		string msg = InGameMessageTable.GetPropertyFromLanguage("HeroInfo_ClientError_HeroSell");
		msg = string.Format(msg, errorCode);
		MessageBoxUI.Instance.PushMessageBox(msg);
	}

	/// <summary>
	/// Order matters: UpdateHeroParty needs the old row and the copy before they are cleared, and
	/// the list is refreshed through the manager's list state when no static instance exists.
	/// </summary>
	private void AfterRecvData()
	{
		UpdateHeroParty();
		
		if (HeroListUI_OLD.Instance != null)
		{
			HeroListUI_OLD.Instance.UpdateSlotList();
		}
		else if (HeroUIManager.Instance != null)
		{
			HeroUIStateBase	_heroUI
				= HeroUIManager.Instance.GetState(HeroUIConst.StateType.kList);

			if (_heroUI != null)
			{
				((HeroListUI_OLD)_heroUI).UpdateSlotList();
			}
		}

		UpdateHeroSlot();
	}

	/// <summary>
	/// Toggle handlers run both when a tab is checked and when it is unchecked; the value test lets
	/// only the newly checked team send a selection.
	/// </summary>
	public void OnClickTeam1()
	{
		if (_tabTeams[Team1].value)
		{
			Send_C2S_Hero_Team_Select(Team1);
		}
	}

	public void OnClickTeam2()
	{
		if (_tabTeams[Team2].value)
		{
			Send_C2S_Hero_Team_Select(Team2);
		}
	}

	public void OnClickTeam3()
	{
		if (_tabTeams[Team3].value)
		{
			Send_C2S_Hero_Team_Select(Team3);
		}
	}

	public void OnClickSortRank()
	{
		// Only a checked tab acts; after the first event, it stores the sort and refreshes the
		// list.
		if (_tabSorts[SortRank].value)
		{
			if (_tabSortFirst == false)
			{
				_tabStateSort	= SortRank;
				HeroListUI_OLD.Instance.UpdateSlotList();
			}
			else
			{
				_tabSortFirst	= false;
			}
		}
	}

	public void OnClickSortLevel()
	{
		if (_tabSorts[SortLevel].value)
		{
			if (_tabSortFirst == false)
			{
				_tabStateSort	= SortLevel;
				HeroListUI_OLD.Instance.UpdateSlotList();
			}
			else
			{
				_tabSortFirst	= false;
			}
		}
	}

	/// <summary>
	/// Returns the one-based team number; SetSelectTeam accepts 1 to MAX_HERO_TEAM and ignores any
	/// other value.
	/// </summary>
	public int GetSelectTeam()
	{
		return (_tabTeamStatus + 1);
	}

	public void SetSelectTeam(int team)
	{
		if (0 < team && team <= MAX_HERO_TEAM)
		{
			_tabTeamStatus	= team - 1;
		}
	}

	public void OnClickPictureBook()
	{
		if (PictureBookUI.Instance != null)
		{
			if (TopInfoUI.Instance != null)
			{
				// Stores the top bar state before the picture book opens, so it can be read back
				// later from _topInfoStateForPictureBook.
				_topInfoStateForPictureBook = TopInfoUI.Instance._state;
			}

			PictureBookUI.Instance.Show();
		}
	}

	/// <summary>
	/// Opens the shop and closes the hero screens; the manager object is deactivated only if it is
	/// active.
	/// </summary>
	public void OnClickShopButton()
	{
		if (ShopUI.Instance != null)
		{
			ShopUI.Instance.Show(false);
			Hide();

			if (HeroUIManager.Instance.gameObject.activeSelf)
			{
				HeroUIManager.Instance.gameObject.SetActive(false);
			}
		}
	}

	#region hero placement
	/// <summary>
	/// Placement tab handlers: the tab index is the enum value minus one. Each handler leaves the
	/// all-heroes list view and redraws that building's two slots; the castle tab switches to team
	/// selection instead.
	/// </summary>
	public void OnClickSmith()
	{
		if (_tabPlacements[(int)HeroInven.PlacementEnum.kSmith - 1].value)
		{
			if (HeroListUI_OLD.Instance != null)
				HeroListUI_OLD.Instance.IsViewListAll = false;

			_placementStatus	= HeroInven.PlacementEnum.kSmith;
			UpdateHeroSlot(_placementStatus);
		}
	}

	public void OnClickLeather()
	{
		if (_tabPlacements[(int)HeroInven.PlacementEnum.kLeather - 1].value)
		{
			if (HeroListUI_OLD.Instance != null)
				HeroListUI_OLD.Instance.IsViewListAll = false;

			_placementStatus	= HeroInven.PlacementEnum.kLeather;
			UpdateHeroSlot(_placementStatus);
		}
	}

	public void OnClickMine()
	{
		if (_tabPlacements[(int)HeroInven.PlacementEnum.kMine - 1].value)
		{
			if (HeroListUI_OLD.Instance != null)
				HeroListUI_OLD.Instance.IsViewListAll = false;

			_placementStatus	= HeroInven.PlacementEnum.kMine;
			UpdateHeroSlot(_placementStatus);
		}
	}

	public void OnClickAttribute()
	{
		if (_tabPlacements[(int)HeroInven.PlacementEnum.kAttribute - 1].value)
		{
			if (HeroListUI_OLD.Instance != null)
				HeroListUI_OLD.Instance.IsViewListAll = false;

			_placementStatus	= HeroInven.PlacementEnum.kAttribute;
			UpdateHeroSlot(_placementStatus);
		}
	}

	public void OnClickElixir()
	{
		if (_tabPlacements[(int)HeroInven.PlacementEnum.kElixir - 1].value)
		{
			if (HeroListUI_OLD.Instance != null)
				HeroListUI_OLD.Instance.IsViewListAll = false;

			_placementStatus	= HeroInven.PlacementEnum.kElixir;
			UpdateHeroSlot(_placementStatus);
		}
	}

	public void OnClickCastle()
	{
		if (_tabPlacements[(int)HeroInven.PlacementEnum.kCastle - 1].value)
		{
			if (HeroListUI_OLD.Instance != null)
				HeroListUI_OLD.Instance.IsViewListAll = false;

			_placementStatus	= HeroInven.PlacementEnum.kCastle;
			StartSelectTeam();
		}
	}

	public void OnClickPlaceMessage(HeroInven.PlacementEnum place)
	{
		// Checks a building tab from outside this class; kNone and kMax have no tab and are
		// ignored.
		if (place != HeroInven.PlacementEnum.kNone && place != HeroInven.PlacementEnum.kMax)
		{
			_tabPlacements[(int)place - 1].value = true;
		}
	}

	/// <summary>
	/// Starts placing a hero in the shown building. If both slots are filled, the two arrows wait
	/// for a click that decides which hero is replaced. If a slot is free, the hero fills the first
	/// free one and is sent at once. Example: [12,0] placing 30 sends [12,30]; [12,30] placing 41
	/// waits for an arrow.
	/// </summary>
	public void OnPlaceHero(HeroInfo aHero)
	{
		if (aHero != null && HeroInven.Instance != null)
		{
			_requestPlaceHeroUid			= aHero.uid;

			_currentPlaceHeros				= HeroInven.Instance.GetPlaceHerosFromType(_placementStatus);
			_currentPlaceHerosCopy			= new int[_currentPlaceHeros.Length];
			Array.Copy(_currentPlaceHeros, 0, _currentPlaceHerosCopy, 0, _currentPlaceHeros.Length);

			_arrowState						= PlaceHeroAdd;

			if (0 < _currentPlaceHerosCopy[0] && 0 < _currentPlaceHerosCopy[1])
			{
				_arrowPlaceSprites[0].gameObject.SetActive(true);
				_arrowPlaceSprites[1].gameObject.SetActive(true);
			}
			else
			{
				if (_currentPlaceHerosCopy[0] == 0)
				{
					_currentPlaceHerosCopy[0]	= _requestPlaceHeroUid;
				}
				else if (_currentPlaceHerosCopy[1] == 0)
				{
					_currentPlaceHerosCopy[1]	= _requestPlaceHeroUid;
				}

				Send_Hero_Place(_placementStatus, _currentPlaceHerosCopy);
			}

		}
	}

	/// <summary>
	/// Removes a hero from the building named by its town_object_seq, which need not be the
	/// building shown. The castle is excluded, and if the hero's uid is not in that building's row,
	/// nothing is sent.
	/// </summary>
	public void OnPlaceLeaveHero(HeroInfo aHero)
	{
		if (aHero != null && 0 < aHero.uid && 0 < aHero.town_object_seq && HeroInven.Instance != null)
		{
			_requestPlaceHeroUid			= aHero.uid;

			HeroInven.PlacementEnum	_type	= HeroInven.Instance.GetTypeFromBuildingUid(aHero.town_object_seq);
			if (_type != HeroInven.PlacementEnum.kNone	&&
				_type != HeroInven.PlacementEnum.kMax && 
				_type != HeroInven.PlacementEnum.kCastle)
			{
				_currentPlaceHeros				= HeroInven.Instance.GetPlaceHerosFromType(_type);
				_currentPlaceHerosCopy			= new int[_currentPlaceHeros.Length];
				Array.Copy(_currentPlaceHeros, 0, _currentPlaceHerosCopy, 0, _currentPlaceHeros.Length);

				for (int i = 0; i < _currentPlaceHerosCopy.Length; i++)
				{
					if (_currentPlaceHerosCopy[i] == _requestPlaceHeroUid)
					{
						_currentPlaceHerosCopy[i]	= 0;

						_arrowState						= PlaceHeroRemove;

						Send_Hero_Place(_type, _currentPlaceHerosCopy);

						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Overwrites the chosen slot with the requested hero and sends; ignored unless a placement add
	/// is pending.
	/// </summary>
	private void OnClickPlaceHero(int arrow)
	{
		if (_arrowState == PlaceHeroAdd)
		{
			_currentPlaceHerosCopy[arrow]	= _requestPlaceHeroUid;
			Send_Hero_Place(_placementStatus, _currentPlaceHerosCopy);
		}
	}

	public void Send_Hero_Place(HeroInven.PlacementEnum placeType, int[] heroUids)
	{
		// Marks a request as pending and remembers its building type.
		_isUpdate			= false;
		_requestPlaceType	= placeType;

		// Hero_Place carries every building's row; HeroInven sends them with this building's row
		// replaced and applies them on the reply.
		HeroInven.Instance.ChangeDefenceTeamMember(placeType, heroUids);
	}

	/// <summary>
	/// On success, each changed slot updates the heroes involved: the hero leaving gets
	/// town_object_seq 0, and the hero arriving gets the uid of the building for _placementStatus.
	/// On failure no hero changes, but the pending flag is still cleared and the view is redrawn.
	/// </summary>
	public void Recv_S2C_Hero_Place(CPacket packet)
	{
		S2C_Hero_Place hero_place		= packet.GetBsonPacket<S2C_Hero_Place>();
		
		if (hero_place != null &&
			hero_place.result == (int)MsgResultCodes.kCOk)
		{
			for (int i = 0; i < _currentPlaceHeros.Length; i++)
			{
				if (_currentPlaceHeros[i] != _currentPlaceHerosCopy[i])
				{
					if (0 < _currentPlaceHeros[i])
					{
						HeroInfo _hi	= HeroInven.Instance.GetHeroInfo(_currentPlaceHeros[i]);
						if (_hi != null)
						{
							_hi.town_object_seq	= 0;
						}
					}
					if (0 < _currentPlaceHerosCopy[i])
					{
						HeroInfo _hi	= HeroInven.Instance.GetHeroInfo(_currentPlaceHerosCopy[i]);
						if (_hi != null)
						{
							_hi.town_object_seq	= HeroInven.Instance.GetBuildingUidFromType(_placementStatus);
						}
					}
				}
			}
		}

		_isUpdate							= true;

		AfterRecvDataForPlace();
	}

	private void AfterRecvDataForPlace()
	{
		// Refreshes the list first, then the building slots of the current tab.
		HeroListUI_OLD.Instance.UpdateSlotList();

		UpdateHeroSlot(_placementStatus);
	}
	#endregion

	/// <summary>
	/// A different building tab is checked at the end of the frame. Using the coroutine by name
	/// lets a newer call cancel one still waiting. When the tab already matches _placementStatus,
	/// the view is redrawn directly instead: team selection for the castle, the building slots for
	/// any other building.
	/// </summary>
	public void StartSelectBuilding(HeroInven.PlacementEnum placeType)
	{
		if (placeType != HeroInven.PlacementEnum.kNone	&& 
			placeType != HeroInven.PlacementEnum.kMax && 
			_tabPlacements[(int)placeType - 1] != null)
		{
			if (_placementStatus != placeType)
			{
				StopCoroutine("WaitSelectBuilding");
				StartCoroutine("WaitSelectBuilding", placeType);
			}
			else
			{
				if (placeType == HeroInven.PlacementEnum.kCastle)
				{
					StartSelectTeam();
				}
				else
				{
					UpdateHeroSlot(_placementStatus);
				}
			}
		}
	}

	IEnumerator WaitSelectBuilding(HeroInven.PlacementEnum placeType)
	{
		yield return new WaitForEndOfFrame();

		_tabPlacements[(int)placeType - 1].value = true;
	}

	/// <summary>
	/// Redraws a production building's two slots in the same way as the team redraw, but through
	/// the placement characters and titles. The castle is left to the team redraw. The list refresh
	/// is skipped during a recovery show, because Show reopens the list itself.
	/// </summary>
	public void UpdateHeroSlot(HeroInven.PlacementEnum placeType)
	{
		if (placeType != HeroInven.PlacementEnum.kNone &&
			placeType != HeroInven.PlacementEnum.kMax && 
			placeType != HeroInven.PlacementEnum.kCastle && 
			HeroInven.Instance != null)
		{
			MemberClear();

			ShowPlaceHero();

			HeroInfo _heroInfo;
			int[] members			= HeroInven.Instance.GetPlaceHerosFromType(placeType);
			
			for	(int i = 0; i < members.Length; i++)
			{
				_heroInfo = null;

				if (0 < members[i] && HeroInven.Instance.GetHeroInfo(members[i], out _heroInfo))
				{
					string n = _heroInfo.tableData.DataCode;
					CostumeTableData _ctd = UserInfo.Instance.GetEquipCostume(_heroInfo.tableData.ID);
					if (_ctd != null)
					{
						n = _ctd.CostumePrefab;
					}

					HeroBG.Instance.LoadPlaceHeroCharacter(n, i);
					UpdatePlaceHeroSlotTitle(_heroInfo.hero_table_id, _heroInfo.level, i);
				}
				else
				{
					HeroBG.Instance.DeletePlaceCharacter(i);
					UpdatePlaceHeroSlotTitle(0, 0, i);
				}
			}

			if (_isRecoveryShow == false)
			{
				HeroListUI_OLD.Instance.UpdateSlotList();
			}
		}
	}

	/// <summary>
	/// Same first-use creation and show/hide rules as UpdateHeroSlotTitle, for MAX_HERO_PLACE
	/// titles under the placement positions.
	/// </summary>
	private void UpdatePlaceHeroSlotTitle(int id, int level, int member)
	{
		if (_placeHeroSlotTitles == null)
		{
			if (_heroSlotTitlePrefab != null && _placeHeroSlotTitlePositions != null)
			{
				GameObject _heroTitle	= null;
				_placeHeroSlotTitles	= new HeroBG_Slot[MAX_HERO_PLACE];

				for (int i = 0; i < MAX_HERO_PLACE; i++)
				{
					if (_placeHeroSlotTitlePositions[i] != null)
					{
						_heroTitle		= (GameObject)NGUITools.AddChild(_placeHeroSlotTitlePositions[i], _heroSlotTitlePrefab);
						if (_heroTitle != null)
						{
							_placeHeroSlotTitles[i]	= _heroTitle.GetComponent<HeroBG_Slot>();
						}
					}
				}
			}
			else
			{
				return;
			}
		}

		if (0 < id && 0 < level)
		{
			if (_placeHeroSlotTitles[member] != null && 0 <= member && member < MAX_HERO_PLACE)
			{
				_placeHeroSlotTitles[member].gameObject.SetActive(true);
				_placeHeroSlotTitles[member].SetHeroSlot(id, level);
			}
		}
		else
		{
			if (_placeHeroSlotTitles[member] != null && 0 <= member && member < MAX_HERO_PLACE)
			{
				_placeHeroSlotTitles[member].gameObject.SetActive(false);
				_placeHeroSlotTitles[member].EmptyHeroSlot();
			}
		}
	}

	/// <summary>
	/// Chooses which team tab to check. With no tab checked, the server's selected party is used
	/// when it equals the local tab, or when the screen was opened for castle placement, object
	/// placement or plain heroes; otherwise the local tab wins. With a tab checked, castle
	/// placement content forces the server party's tab. Otherwise the local tab is checked if it is
	/// not already; if it already is, the selection is sent directly instead.
	/// </summary>
	public void StartSelectTeam()
	{
		if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null)
		{
			int teamStatus	= HeroInven.Instance.HeroInvenData.selectPartyNumber;

			if (_tabTeams[Team1].value == false &&
				_tabTeams[Team2].value == false &&
				_tabTeams[Team3].value == false)
			{
				if (teamStatus == _tabTeamStatus ||
					HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kPlaceHeroCastle ||
					HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kPlaceHeroObject ||
					HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kHero)
				{
					StopCoroutine("WaitSelectTeam");
					StartCoroutine("WaitSelectTeam", teamStatus);
				}
				else
				{
					StopCoroutine("WaitSelectTeam");
					StartCoroutine("WaitSelectTeam", _tabTeamStatus);
				}
			}
			else
			{
				if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kPlaceHeroCastle
					&& _tabTeams[teamStatus].value == false)
				{
					StopCoroutine("WaitSelectTeam");
					StartCoroutine("WaitSelectTeam", teamStatus);
				}
				else if (_tabTeams[_tabTeamStatus].value == false)
				{
					StopCoroutine("WaitSelectTeam");
					StartCoroutine("WaitSelectTeam", _tabTeamStatus);
				}
				else
				{
					Send_C2S_Hero_Team_Select(_tabTeamStatus);
				}
			}
		}
	}

	/// <summary>
	/// Reactivates the team panel first, because ShowPlaceHero deactivates it, and checks the tab
	/// after the frame ends.
	/// </summary>
	IEnumerator WaitSelectTeam(int teamNum)
	{
		if (_teamAndPlaceObjs != null &&
			0 < _teamAndPlaceObjs.Length &&
			_teamAndPlaceObjs[0] != null &&
			_teamAndPlaceObjs[0].gameObject.activeSelf == false)
		{
			_teamAndPlaceObjs[0].gameObject.SetActive(true);
		}

		yield return new WaitForEndOfFrame();

		_tabTeams[teamNum].value = true;
	}

	/// <summary>
	/// Switches to the building view: hides the team panel and the team title positions, and shows
	/// the placement title positions and the placement characters.
	/// </summary>
	public void ShowPlaceHero()
	{
		_teamAndPlaceObjs[0].gameObject.SetActive(false);

		int i = 0; // hero level
		for (i = 0; i < _heroSlotTitlePositions.Length; i++)
		{
			_heroSlotTitlePositions[i].gameObject.SetActive(false);
		}
		// hero
		for (i = 0; i < _placeHeroSlotTitlePositions.Length; i++)
		{
			_placeHeroSlotTitlePositions[i].gameObject.SetActive(true);
		}

		HeroBG.Instance.ShowPlaceCharacter();
		HeroBG.Instance.HideTeamCharacter();
	}

	/// <summary>
	/// Reverse of ShowPlaceHero: shows the team panel, team titles and team characters, and hides
	/// the placement ones.
	/// </summary>
	public void ShowTeamHero()
	{
		_teamAndPlaceObjs[0].gameObject.SetActive(true);

		int i = 0;
		for (i = 0; i < _heroSlotTitlePositions.Length; i++)
		{
			_heroSlotTitlePositions[i].gameObject.SetActive(true);
		}
		for (i = 0; i < _placeHeroSlotTitlePositions.Length; i++)
		{
			_placeHeroSlotTitlePositions[i].gameObject.SetActive(false);
		}

		HeroBG.Instance.ShowTeamCharacter();
		HeroBG.Instance.HidePlaceCharacter();
	}

	/// <summary>
	/// Returns the sprite name of the building's tab. It returns an empty string when the tab array
	/// does not have exactly six entries, when the type has no tab, or when the tab has no
	/// UISprite.
	/// </summary>
	public string GetBuidlingImgStrFromType(HeroInven.PlacementEnum buildingType)
	{
		string retStr = string.Empty;
		
		if (_tabPlacements != null && _tabPlacements.Length == 6 &&
			buildingType != HeroInven.PlacementEnum.kNone && buildingType != HeroInven.PlacementEnum.kMax &&
			_tabPlacements[(int)buildingType - 1] != null)
		{
			UISprite _buildingSprite	= _tabPlacements[(int)buildingType - 1].GetComponent<UISprite>();
			if (_buildingSprite != null)
			{
				retStr		= _buildingSprite.spriteName;
			}
		}

		return retStr;
	}

	/// <summary>
	/// Collects the heroes a bulk sale would take and returns their total sell value, storing both
	/// for the confirmation and the request. sellType n covers grades up to n + 1. Heroes that are
	/// in a party, locked, placed in a building or dispatched are skipped. Example: sellType 1 with
	/// two free heroes of grade 2 or lower, worth 100 and 250, returns 350. kGradeEach collects
	/// nothing here and returns 0; a missing inventory or kMax returns -1.
	/// </summary>
	public int GetPriceSellHeroes(CommonInfoUI.SellHeroesEnum sellType)
	{
		_sellHeroesPirce		= 0;
		_sellHeroesDic.Clear();

		int retPrice			= 0;
		int _gradeTemp			= (int)sellType + 1;

		if (HeroInven.Instance != null &&
			HeroInven.Instance.InfoLists != null &&
			sellType != CommonInfoUI.SellHeroesEnum.kMax)
		{
			if (sellType != CommonInfoUI.SellHeroesEnum.kGradeEach)
			{
				foreach (KeyValuePair<int, HeroInfo> value in HeroInven.Instance.InfoLists)
				{
					if (0 < value.Key && value.Value != null && value.Value.tableData != null &&
						(value.Value.IsPartyMember() == false)			&&
						(value.Value.isLock == false)					&&
						(value.Value.town_object_seq <= 0)			&&
						(value.Value.guild_dispatch_seq <= 0)		&&
						(value.Value.tableData.Grade <= _gradeTemp))
					{
						_sellHeroesDic.Add(value.Key, value.Value);
					}
				}
			}
		}
		else
		{
			return -1;
		}

		if (0 < _sellHeroesDic.Count)
		{
			foreach (KeyValuePair<int, HeroInfo> value in _sellHeroesDic)
			{
				retPrice	+= value.Value.tableData.SellItemCount;
			}
		}

		return _sellHeroesPirce = retPrice;
	}

	public void OnClickSellHeroesButton()
	{
		if (CommonInfoUI.Instance != null)
		{
			CommonInfoUI.Instance.ShowSellHeroes();
		}
	}

	/// <summary>
	/// Fills the ask template with a grade phrase, the hero count and the price with group
	/// separators, then shows it with Send_C2S_Hero_Sell_Series as the confirm callback. The grade
	/// phrase shows sellHeroesType + 1, so type 2 reads as grade 3. It reads the set stored by
	/// GetPriceSellHeroes, so that must run first. Nothing is shown when a text is missing.
	/// </summary>
	public void OnClickSellHeroesConfirm(int sellHeroesType)
	{
		string msg		= string.Empty;
		string txtMsg	= InGameMessageTable.GetPropertyFromLanguage("Msg_HeroTeamUI_SellHeroesAsk");
		string txtBtn	= InGameMessageTable.GetPropertyFromLanguage("Txt_HeroTeam_SellHeroes_BtnOK");

		if (string.IsNullOrEmpty(txtMsg) == false && MessageBoxUI.Instance != null)
		{
			if (sellHeroesType == (int)CommonInfoUI.SellHeroesEnum.kGradeEach)
			{
				msg		= InGameMessageTable.GetPropertyFromLanguage("Msg_HeroTeamUI_SellHeroesAskEach");
			}
			else
			{
				msg	= InGameMessageTable.GetPropertyFromLanguage("Msg_HeroTeamUI_SellHeroesAskGrade");
				if (string.IsNullOrEmpty(msg) == false)
				{
					msg		= string.Format(msg, (sellHeroesType + 1));
				}
			}

			if (string.IsNullOrEmpty(msg) == false)
			{
				txtMsg			= string.Format(txtMsg, msg, _sellHeroesDic.Count, _sellHeroesPirce.ToString("N0"));
				MessageBoxUI.Instance.PushMessageBox(txtMsg, gameObject, "Send_C2S_Hero_Sell_Series", txtBtn);
			}
		}
	}

	/// <summary>
	/// Sends the stored uids and price; an empty set reports client error 1 instead.
	/// </summary>
	public void Send_C2S_Hero_Sell_Series()
	{
		if (0 < _sellHeroesDic.Count && ClientSocket.Instance != null)
		{
			CPacket pkt							= new CPacket();

			C2S_Hero_Sell_Series herosellseries	= new C2S_Hero_Sell_Series();
			herosellseries.hero_uids			= _sellHeroesDic.Keys.ToArray<int>();
			herosellseries.sell_price			= _sellHeroesPirce;

			pkt.AddBsonPacket(herosellseries, PacketType.Hero_Sell_Series);
			ClientSocket.Instance.SendPacketWaitRequest(pkt);
		}
		else
		{
			ClientError(ClientErrorEnum.kHeroSellSeries, 1);
		}
	}

	/// <summary>
	/// Handles a sell reply after the frame ends instead of at once.
	/// </summary>
	IEnumerator DelayTemp(CPacket packet)
	{
		yield return new WaitForEndOfFrame();

		Recv_S2C_Hero_Sell_Series(packet);
	}

	/// <summary>
	/// Result 0 confirms the sale and reloads the inventories. Results 1 to 6 each show their own
	/// localized error and close the screen, and the cooldown code is ignored. Any other code shows
	/// the server error with that code. A null packet reports client error 2, and an unreadable
	/// body client error 3.
	/// </summary>
	public void Recv_S2C_Hero_Sell_Series(CPacket packet)
	{
		if (packet != null)
		{
			S2C_Hero_Sell_Series herosellseries	= packet.GetBsonPacket<S2C_Hero_Sell_Series>();
			if (herosellseries != null)
			{
				switch (herosellseries.result)
				{
				case 0:
					string msgOk		= InGameMessageTable.GetPropertyFromLanguage("Msg_HeroTeamUI_SellHeroesOK");
					if (string.IsNullOrEmpty(msgOk) == false && MessageBoxUI.Instance != null)
					{
						MessageBoxUI.Instance.PushMessageBox(msgOk);
					}
					StopCoroutine(WaitForUpdateInven());
					StartCoroutine(WaitForUpdateInven());
					break;

				case 1:
					string msgError1		= InGameMessageTable.GetPropertyFromLanguage("HeroTeam_SellHeroes_ClientError_NoUID");
					if (MessageBoxUI.Instance != null && string.IsNullOrEmpty(msgError1) == false)
					{
						MessageBoxUI.Instance.PushMessageBox(msgError1);
					}
					ErrorToClose();
					break;

				case 2:
					string msgError2		= InGameMessageTable.GetPropertyFromLanguage("HeroTeam_SellHeroes_ClientError_TeamMember");
					if (MessageBoxUI.Instance != null && string.IsNullOrEmpty(msgError2) == false)
					{
						MessageBoxUI.Instance.PushMessageBox(msgError2);
					}
					ErrorToClose();
					break;

				case 3:
					string msgError3		= InGameMessageTable.GetPropertyFromLanguage("HeroTeam_SellHeroes_ClientError_Lock");
					if (MessageBoxUI.Instance != null && string.IsNullOrEmpty(msgError3) == false)
					{
						MessageBoxUI.Instance.PushMessageBox(msgError3);
					}
					ErrorToClose();
					break;

				case 4:
					string msgError4		= InGameMessageTable.GetPropertyFromLanguage("HeroTeam_SellHeroes_ClientError_Dispatch");
					if (MessageBoxUI.Instance != null && string.IsNullOrEmpty(msgError4) == false)
					{
						MessageBoxUI.Instance.PushMessageBox(msgError4);
					}
					ErrorToClose();
					break;

				case 5:
					string msgError5		= InGameMessageTable.GetPropertyFromLanguage("HeroTeam_SellHeroes_ClientError_NotForSale");
					if (MessageBoxUI.Instance != null && string.IsNullOrEmpty(msgError5) == false)
					{
						MessageBoxUI.Instance.PushMessageBox(msgError5);
					}
					ErrorToClose();
					break;

				case 6:
					string msgError6		= InGameMessageTable.GetPropertyFromLanguage("HeroTeam_SellHeroes_ClientError_PriceMismatch");
					if (MessageBoxUI.Instance != null && string.IsNullOrEmpty(msgError6) == false)
					{
						MessageBoxUI.Instance.PushMessageBox(msgError6);
					}
					ErrorToClose();
					break;

				case (int)MsgResultCodes.kCCooltime:
					break;

				default:
					string msgErrorDefault		= InGameMessageTable.GetPropertyFromLanguage("HeroTeam_SellHeroes_ServerError");
					if (MessageBoxUI.Instance != null && string.IsNullOrEmpty(msgErrorDefault) == false)
					{
						MessageBoxUI.Instance.PushMessageBox(string.Format(msgErrorDefault, herosellseries.result));
					}
					ErrorToClose();
					break;
				}
			}
			else
			{
				ClientError(ClientErrorEnum.kHeroSellSeries, 3);
			}
		}
		else
		{
			ClientError(ClientErrorEnum.kHeroSellSeries, 2);
		}
	}

	/// <summary>
	/// Requests the hero inventory and polls every 0.1 seconds until it reports an update, then
	/// does the same for items. After that it requests user info and refreshes the list. Each loop
	/// keeps waiting for as long as its flag stays false.
	/// </summary>
	IEnumerator WaitForUpdateInven()
	{
		if (HeroInven.Instance != null)
		{
			HeroInven.Instance.Send_C2S_Hero_Inven();
			while (false == HeroInven.Instance.IsUpdate)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}

		if (ItemInven.Instance != null)
		{
			ItemInven.Instance.Send_C2S_Item_Inven();
			while (false == ItemInven.Instance.IsUpdate)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}

		UserInfo.Instance.SendUserInfo();

		if (HeroListUI_OLD.Instance != null)
		{
			HeroListUI_OLD.Instance.UpdateSlotList();
		}
		else if (HeroUIManager.Instance != null)
		{
			HeroUIStateBase heroUI = HeroUIManager.Instance.GetState(HeroUIConst.StateType.kList);

			if (heroUI != null)
			{
				((HeroListUI_OLD)heroUI).UpdateSlotList();
			}
		}
	}

	/// <summary>
	/// Both sell error kinds show the same text with the code. Only kHeroSellSeries passes
	/// ErrorToClose as the box callback, and kUnknown shows nothing.
	/// </summary>
	public void ClientError(ClientErrorEnum errorType, int errorCode)
	{
		if (errorType == ClientErrorEnum.kHeroSellSeries)
		{
			string msg			= InGameMessageTable.GetPropertyFromLanguage("HeroTeam_SellHeroes_ClientError");
			msg					= string.Format(msg, errorCode);
			MessageBoxUI.Instance.PushMessageBox(msg, gameObject, "ErrorToClose");
		}
		else if (errorType == ClientErrorEnum.kheroSellSeriesPopup)
		{
			string msg			= InGameMessageTable.GetPropertyFromLanguage("HeroTeam_SellHeroes_ClientError");
			msg					= string.Format(msg, errorCode);
			MessageBoxUI.Instance.PushMessageBox(msg);
		}
	}

	/// <summary>
	/// Leaves the screen through the top bar's back button when the bar exists. Otherwise it tears
	/// the screen down itself: clears pending arrows, resets the selected party to the first one
	/// when its leader slot is empty, hides the hero UIs and loads the town lobby.
	/// </summary>
	public void ErrorToClose()
	{
		if (TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.OnBackButtonClick();
		}
		else if (HeroTeamUI.Instance != null)
		{
			if (HeroTeamUI.Instance._arrowState != None)
			{
				HeroTeamUI.Instance.MemberClear();
			}

			if (HeroInven.Instance != null)
			{
				int tempParty				= HeroInven.Instance.HeroInvenData.selectPartyNumber;
				tempParty					= HeroInven.Instance.HeroInvenData.party[tempParty][0];
				if (tempParty <= 0)
				{
					HeroInven.Instance.HeroInvenData.selectPartyNumber			= 0;
				}
			}

			HeroUIStateTeam.Instance.Hide();
			HeroTeamUI.Instance.Hide();
			HeroListUI_OLD.Instance.Hide();
			HeroUIManager.Instance.Hide();
			TownInfo.Instance.LoadTownLobby();
		}
	}
}
