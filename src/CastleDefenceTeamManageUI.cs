/*
 * Runs a screen for arranging heroes into one castle defence team and five two-hero material teams
 * by drag and drop, and for picking a castle member as leader. Show resets the filter, rebuilds a
 * pooled card grid from the filtered and sorted hero list, loads each team's slots from HeroInven
 * and then closes leader mode. Update scrolls the pooled grid every frame once RefreshHeroList has
 * filled it, and watches the drag clone to mark the dragged card. Leader choice is held in
 * tempLeaderHero until OnClickLeaderDecision sends it or CloseLeaderSetMode clears it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Awake keeps the first instance in the static Instance and hides the object until Show activates
/// it.
/// </summary>
public class CastleDefenceTeamManageUI : MonoBehaviour {

	/// <summary>
	/// Selects which of the two team panels and slot sets SwitchDefenceTeamState makes visible.
	/// </summary>
	public enum DefenceTeamState {
		CastleTeam = 0,
		MaterialTeam = 1,
	}
	
	/// <summary>
	/// Listed in the same order as the _tglHeroTypeTabs indices that OnClickHeroToggle maps to sort
	/// types.
	/// </summary>
	public enum HeroTypeToggle {
		All = 0,
		Attack = 1,
		Defence = 2,
		Support = 3,
		Allround = 4,
		Material = 5,
	}

    #region Variables
    
    /// <summary>
    /// Set only by the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static CastleDefenceTeamManageUI Instance;
    // current ui state
    public DefenceTeamState CurDefenceTeamState { get { return _cur_defenceTeam_state; } }
    public GameObject _uiObj;
    
    /// <summary>
    /// Stored by Show so Hide knows whether to reopen the hero management screen or return to the
    /// castle lobby.
    /// </summary>
    private TeamFormationShowType _showType;

    private DefenceTeamState _cur_defenceTeam_state = DefenceTeamState.CastleTeam;

	// scrollView - 4:8 / 4:5 (visible 4:4 / overlap 4:4)
	#region Hero Scroll
	private const int MAX_HERO_SLOT_X = 4;
	/// <summary>
	/// The grid holds MAX_HERO_SLOT_X * MAX_HERO_SLOT_Y = 20 pooled cards, which are reused as the
	/// list scrolls instead of one card per hero.
	/// </summary>
	private const int MAX_HERO_SLOT_Y = 5;
	/// <summary>
	/// With more heroes than this (8, two rows), the scroll camera's vertical drag scale is set to
	/// 1; otherwise it is set to 0.
	/// </summary>
	private const int HERO_SLOT_FIX_SIZE = 8;
	
	public UIDraggableCamera _scrollHeroCamera;
	public GameObject _slotHeroRoot;
	public GameObject _prefabHeroCard;
	
	/// <summary>
	/// Reference positions: first to second gives the column gap and first to third gives the row
	/// gap, both measured in CreateBasicHeroCard.
	/// </summary>
	public GameObject _objHeroSlotFirstPos;
	public GameObject _objHeroSlotSecondPos;
	public GameObject _objHeroSlotThirdPos;
	
	private HeroManageCriteria _heroCriteria;	
	/// <summary>
	/// Index into _heroList of the hero on the first pooled card; _curLastHeroSlot is the index on
	/// the last filled card, so the visible window runs from one to the other.
	/// </summary>
	private int _curStartHeroSlot;
	private int _curLastHeroSlot;
	private int _heroCardGapX;
	private int _heroCardGapY;
	/// <summary>
	/// False until RefreshHeroList has filled the cards, so Update does not scroll an unfilled
	/// grid.
	/// </summary>
	private bool _isRefreshHeroList = false;
	/// <summary>
	/// True while a hero card drag clone exists, so Update can clean up in the frame after the
	/// clone disappears.
	/// </summary>
	private bool _isDragCard = false;
	public UIToggle[] _tglHeroTypeTabs;

    //DragandDropEvent and DragWiget (Dragging HeroCard)
    public GameObject _objDragnDrop;
    public GameObject _objDragWiget;
    public FormationManageEvent event_dragnDrop;
    public FormationManageEvent[] event_slot_castleTeam;
    public MaterialTeamEventSlot[] event_slot_materialTeam;

	/// <summary>
	/// Pooled cards in display order; the card at position i sits at column i % 4, row i / 4 from
	/// _objHeroSlotFirstPos.
	/// </summary>
	private List<ManageHeroCard> _slotHeroList = new List<ManageHeroCard>();

	/// <summary>
	/// Values from _heroCriteria.GetList() in the order the criteria sort them; each pooled card is
	/// updated with one of them.
	/// </summary>
	private List<int> _heroList = new List<int>();
	#endregion

	// Text
	public UILabel[] txt_heroTypeTabs;
	public UILabel txt_title;
	public UILabel txt_hero_list;
	public UILabel label_sort_btn;
	public UILabel label_ascend_btn;
	public UILabel[] txt_townName;
	public UILabel txt_castleTitle;
	// Object
	public GameObject _obj_castleTeam;
	public GameObject _obj_materialTeam;
	public GameObject _obj_castleTeam_eventSlot;
	public GameObject _obj_materialTeam_eventSlot;
	public GameObject _obj_leaderSetBtn_block;
	public GameObject _obj_arrowBtns;

	#region Leader setting variables

	[Header("Leader")]

	// leader setting mode
	private bool isLeaderSetMode = false;

	// Leader Facing
	public UILabel txt_leader_title;
	public UILabel label_leader_info;
	public GameObject obj_btns;
	public UILabel txt_heroManage_btn;
	public UILabel txt_autoTeamSet_btn;
	public UILabel txt_leader_btn;
	public GameObject obj_leader;
	public UILabel txt_decision_btn;
	public UILabel txt_decision_info;
	#endregion

	#endregion
	
	#region MonoBehaviour
	/// <summary>
	/// Deactivating here keeps the screen hidden until Show turns it on.
	/// </summary>
	void Awake() {
        if (Instance == null) {
            Instance = this;
        }
        
		gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Because Awake deactivates the object, Start first runs when Show activates it, and _uiObj is
	/// switched on then.
	/// </summary>
	void Start() {
		_uiObj.SetActive( true );
	}
	
	/// <summary>
	/// Lets Show fill the localized labels only once.
	/// </summary>
	private bool _isFirstShow = true;

    /// <summary>
    /// Pending leader uid during leader selection; CloseLeaderSetMode marks that hero and then
    /// resets it to 0.
    /// </summary>
    private int tempLeaderHero =0;

	#endregion

	/// <summary>
	/// txt_townName must hold at least five labels, indexed 0 to 4.
	/// </summary>
	void Localization() {

		txt_hero_list.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListTitle");
		txt_heroManage_btn.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtAdvBtnManageTeam");
		txt_autoTeamSet_btn.text = InGameMessageTable.GetPropertyFromLanguage("FormationRecommendTeam");
		txt_leader_btn.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderSet");
		txt_leader_title.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderBuff");
		txt_decision_info.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_LeaderSelect");
		txt_decision_btn.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Decision");

		txt_title.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kFormationManageUI");
		
		txt_townName[0].text = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamAttribute");
		txt_townName[1].text = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamMine");
		txt_townName[2].text = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamLeather");
		txt_townName[3].text = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamMagic");
		txt_townName[4].text = InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamIron");
		txt_castleTitle.text = InGameMessageTable.GetPropertyFromLanguage("Text_CastleTitle");
		
	}

	/// <summary>
	/// The order of steps matters: the criteria must exist before RefreshHeroList and
	/// OnClickOrderGroup read them, and the scroll must be back at start index 0 before the refresh
	/// fills the cards from it.
	/// </summary>
	public void Show(
		DefenceTeamState state,
        TeamFormationShowType showType)
	{
        TopInfoUI.Instance.Hide();

		if( _isFirstShow == true ) {
			Localization();
			_isFirstShow = false;
		}

		_cur_defenceTeam_state = state;
		_showType = showType;
		
		this.gameObject.SetActive( true );
		
		// Cleared so Update does not scroll the old grid until RefreshHeroList has refilled it and
		// set the flag again.
		_isRefreshHeroList = false;
		
		// default Criteria
		SetDefaltCriteria();
		
		// Reset Card
		ResetHeroScroll();
		
		// Refresh Card
		RefreshHeroList();
		
		// Load Team
		LoadTeamSlot( _cur_defenceTeam_state );
		
		// Idx Order
		OnClickOrderGroup();

		// Applies panel visibility for the requested state; the assignment above stores the state
		// but does not toggle any panel.
		SwitchDefenceTeamState(state);

		_objDragnDrop.SetActive(false);

		// Seeds the pending leader with the stored defence leader so CloseLeaderSetMode marks that
		// hero's slot; with no leader, tempLeaderHero keeps the 0 left by the last close.
		if(HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kTownBattleDeffense)!=null){
			tempLeaderHero = HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kTownBattleDeffense).uid;
		} 
		CloseLeaderSetMode();
	}
	
	/// <summary>
	/// Re-enables the scroll camera that HideCheck turns off before showing its prompt.
	/// </summary>
	public void Hide() {
		_scrollHeroCamera.gameObject.SetActive(true);
		this.gameObject.SetActive( false );
        TopInfoUI.Instance.Show();

		// Any show type other than HeroManage returns to the castle lobby; HeroManage reactivates
		// the hero management screen instead.
		if( _showType != TeamFormationShowType.HeroManage ) {
			TopInfoUI.Instance.ChangeState( TopInfoUI.TopInfoUIState.kCastleLobby );
			CastleLobbyUI.Instance.TownSceneLoadComplete();
		} else {
			HeroManageUI.Instance.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Closing needs a defence leader. When there is no leader hero, or its uid is 0 or below, a
	/// message box is pushed with this object and the method names OnClickLeaderSetting and Hide,
	/// so the user either sets a leader or closes anyway.
	/// </summary>
	public void HideCheck(){
		int leaderHero = 0;
		if(HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kTownBattleDeffense) != null){
			leaderHero = HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kTownBattleDeffense).uid;
		}
		if(leaderHero <= 0){
			_objDragnDrop.SetActive(false);
			ManageHeroCard.TempSelectUID = 0;
			MessageBoxUI.Instance.PushMessageBox(
				InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_LeaderSelect_Message"),
				gameObject, 
				"OnClickLeaderSetting",
				InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderSet"),
				gameObject,
				"Hide",
				null
				);
			// Hides the hero list behind the prompt; Hide and CloseLeaderSetMode turn it back on.
			_scrollHeroCamera.gameObject.SetActive(false);
		}else{
			Hide();
		}
	}

	/// <summary>
	/// The two states are exclusive: either the castle panel and castle slots show with the
	/// leader-button block hidden, or the material panel, its slots and the block show.
	/// </summary>
	public void SwitchDefenceTeamState(DefenceTeamState state){
		_cur_defenceTeam_state = state;
		if(_cur_defenceTeam_state== DefenceTeamState.CastleTeam){
			_obj_materialTeam.SetActive(false);
			_obj_leaderSetBtn_block.SetActive(false);
			_obj_materialTeam_eventSlot.SetActive(false);
			_obj_castleTeam.SetActive(true);
			_obj_castleTeam_eventSlot.SetActive(true);
		}else{
			_obj_materialTeam.SetActive(true);
			_obj_leaderSetBtn_block.SetActive(true);
			_obj_materialTeam_eventSlot.SetActive(true);
			_obj_castleTeam.SetActive(false);
			_obj_castleTeam_eventSlot.SetActive(false);
		}
	}

	public void OnClickArrowBtn(){
		if(_cur_defenceTeam_state == DefenceTeamState.CastleTeam){
			SwitchDefenceTeamState(DefenceTeamState.MaterialTeam);
		}else{
			SwitchDefenceTeamState(DefenceTeamState.CastleTeam);
		}
	}
	
	/// <summary>
	/// Creates the criteria only on first use, so a filter and order chosen earlier carry over to
	/// later Show calls.
	/// </summary>
	private void SetDefaltCriteria() {
		if( _heroCriteria == null ) {
			_heroCriteria = new HeroManageCriteria();
            _heroCriteria.SortType = HeroSortTypeEnum.kAll;
			_heroCriteria.OrderType 	= HeroOrderTypeEnum.kGrade;
			_heroCriteria.IsDescend		= true;
			
			// 정렬 버튼 텍스트 설정
			OnClickOrderGroup();
		}
	}
	
	#region Hero Scroll

	void Update() {
		// Checked every frame; ScrollHeroList does nothing until the camera has moved a full row
		// gap.
		if( _isRefreshHeroList == true ) {
			ScrollHeroList();
		}

		// CloneObject is non-null while a card is being dragged. Only a clone whose name contains
		// '@' is handled. After spaces and "(Clone)" are removed, the text after the '@' is parsed
		// as the dragged hero's uid, so "Card@123(Clone)" gives 123. int.Parse throws if that text
		// is not a number.
		if (UIDragDropItem.CloneObject != null) {
			ManageHeroCard fSlot = UIDragDropItem.CloneObject.GetComponent<ManageHeroCard>();
			if(fSlot != null && !string.IsNullOrEmpty(fSlot.name)  && fSlot.name.Contains("@")){
				_isDragCard = true;

				string name = UIDragDropItem.CloneObject.gameObject.name;
				name = name.Replace(" ",string.Empty);
				name = name.Replace("(Clone)",string.Empty);
				string[] n = name.Split('@');
				ManageHeroCard.TempSelectUID = int.Parse(n[1]);
				fSlot.SelectCardTemp(false);
				// Highlights the matching pooled card, which is found only if it is in the current
				// window.
				ManageHeroCard mhCard = GetListHeroCard (ManageHeroCard.TempSelectUID);
				if(mhCard != null && mhCard._sprSelect!=null)
				{
					mhCard._sprSelect.gameObject.SetActive (true);
				}
				_objDragnDrop.SetActive(true);
				// A clone of a list card has the scroll camera's y offset subtracted from its
				// local y position.
				if (fSlot._heroCardType == ManageHeroCard.HeroCardType.kFormationList)
				{
					UIDragDropItem.CloneObject.transform.localPosition = new Vector3(UIDragDropItem.CloneObject.transform.localPosition.x,UIDragDropItem.CloneObject.transform.localPosition.y - _scrollHeroCamera.transform.localPosition.y,UIDragDropItem.CloneObject.transform.localPosition.z);
				}
				// Removes only the ManageHeroCard component from the clone, so this block runs
				// once per drag: in later frames GetComponent returns null and the block is
				// skipped.
				Destroy(fSlot);
			}
		}
		else if(_isDragCard){
			_isDragCard = false;
			_objDragnDrop.SetActive(false);
			ManageHeroCard.TempSelectUID = 0;
		}

		// Escape closes the screen through HideCheck unless an account level-up or connect screen
		// is open.
		if( Input.GetKeyUp( KeyCode.Escape ) ){
			if( AccountLevelUpUI.Instance != null && AccountLevelUpUI.Instance.gameObject.activeInHierarchy ) {
				return;
			}
			//연결 케이블 화면 일 때 예외처리
			if( ConnectUI.Instance && ConnectUI.Instance.gameObject.activeSelf ) {
				return;
				
			}
			HideCheck();
		}
	}
	
	/// <summary>
	/// Keeps the camera within one row gap of its origin. When it has moved a full row down and
	/// later rows exist, it jumps back one row, and the first four cards move to the end with the
	/// next four heroes. The upward case mirrors this. Because the cards shift one row as the
	/// camera shifts back, the view stays still.
	/// </summary>
	private void ScrollHeroList() {
		// Example: with 30 heroes and cards 0 to 19 filled, lastLine = ceil(20/4) = 5 and
		// maxHeroLine = ceil(30/4) = 8, so scrolling down recycles a row and the window becomes 4
		// to 23.
		int lastLine 			= (int)System.Math.Ceiling( (_curLastHeroSlot+1) / (double)MAX_HERO_SLOT_X );
		int maxHeroLine 		= (int)System.Math.Ceiling( _heroList.Count / (double)MAX_HERO_SLOT_X );
		
		// scroll list down
		if( lastLine < maxHeroLine ) {
			if( _scrollHeroCamera.transform.localPosition.y <= -_heroCardGapY ) {
				_scrollHeroCamera.transform.localPosition = new Vector3(0, _scrollHeroCamera.transform.localPosition.y+_heroCardGapY, 0);
				
				// list Card change
				for(int move = 0; move < MAX_HERO_SLOT_X; ++move) {
					ManageHeroCard slot = _slotHeroList[0];
					_slotHeroList.RemoveAt( 0 );
					_curStartHeroSlot++;
					
					// last files
					if( _curLastHeroSlot+1 < _heroList.Count ) {
						_curLastHeroSlot++;
						slot.UpdateCard( _heroList[_curLastHeroSlot] );
						slot.SelectCardTeam( IsSelectedCard( slot.Uid ) );
						_slotHeroList.Add( slot );
						slot.Show();
					} else {
						_slotHeroList.Add( slot );
						slot.Hide();
					}
				}
				
				// Update Slot Pos
				for(int i = 0; i < _slotHeroList.Count; ++i) {
					if( _slotHeroList[i] != null ) {
						_slotHeroList[i].transform.localPosition =  new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + ((i % MAX_HERO_SLOT_X)*_heroCardGapX),
                                                                                _objHeroSlotFirstPos.transform.localPosition.y - ((i / MAX_HERO_SLOT_X)*_heroCardGapY),
						                                                        _objHeroSlotFirstPos.transform.localPosition.z);
					}
				}
				
				if( _heroList.Count > HERO_SLOT_FIX_SIZE ) {
					_scrollHeroCamera.scale.y = 1.0f;
				} else {
					_scrollHeroCamera.scale.y = 0.0f;
				}
			}
		}
		
		// topLine is above 0 whenever _curStartHeroSlot is above 0, meaning earlier heroes lie
		// above the window.
		int topLine = (int)System.Math.Ceiling( (double)_curStartHeroSlot / MAX_HERO_SLOT_X );
		
		// scroll list up
		if( topLine > 0 ) {
			if( _scrollHeroCamera.transform.localPosition.y >= _heroCardGapY ) {
				_scrollHeroCamera.transform.localPosition = new Vector3(0, _scrollHeroCamera.transform.localPosition.y-_heroCardGapY, 0);
				
				// list Card change
				int etcHero = (_heroList.Count % MAX_HERO_SLOT_X);
				for(int move = 0; move < MAX_HERO_SLOT_X; ++move) {
					// When the window ends on a partial last row, its trailing cards are hidden,
					// so only etcHero of the four moves lower _curLastHeroSlot. Example: 30 heroes
					// with window 12 to 29 moving up gives start 12 to 8 and last 29 to 27.
					if( lastLine == maxHeroLine && etcHero > 0 ) {
						if( move < etcHero ) {
							ManageHeroCard slot = _slotHeroList[_slotHeroList.Count-1];
							_slotHeroList.RemoveAt( _slotHeroList.Count-1 );
							_curStartHeroSlot--;
							_curLastHeroSlot--;
							slot.UpdateCard( _heroList[_curStartHeroSlot] );
							slot.SelectCardTeam( IsSelectedCard( slot.Uid ) );
							_slotHeroList.Insert( 0, slot );
							slot.Show();
						} else {
							ManageHeroCard slot = _slotHeroList[_slotHeroList.Count-1];
							_slotHeroList.RemoveAt( _slotHeroList.Count-1 );
							_curStartHeroSlot--;
							slot.UpdateCard( _heroList[_curStartHeroSlot] );
							slot.SelectCardTeam( IsSelectedCard( slot.Uid ) );
							_slotHeroList.Insert( 0, slot );
							slot.Show();
						}
					} else {
						ManageHeroCard slot = _slotHeroList[_slotHeroList.Count-1];
						_slotHeroList.RemoveAt( _slotHeroList.Count-1 );
						_curStartHeroSlot--;
						_curLastHeroSlot--;
						slot.UpdateCard( _heroList[_curStartHeroSlot] );
						slot.SelectCardTeam( IsSelectedCard( slot.Uid ) );
						_slotHeroList.Insert( 0, slot );
						slot.Show();
					}
				}
				
				// Update Slot Pos
				for(int i = 0; i < _slotHeroList.Count; ++i) {
					if( _slotHeroList[i] != null ) {
						_slotHeroList[i].transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + ((i % MAX_HERO_SLOT_X)*_heroCardGapX),
                                                                               _objHeroSlotFirstPos.transform.localPosition.y - ((i / MAX_HERO_SLOT_X)*_heroCardGapY),
						                                                       _objHeroSlotFirstPos.transform.localPosition.z);
					}
				}
				
				if( _heroList.Count > HERO_SLOT_FIX_SIZE ) {
					_scrollHeroCamera.scale.y = 1.0f;
				} else {
					_scrollHeroCamera.scale.y = 0.0f;
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the pooled cards in order from _curStartHeroSlot and hides cards past the end of the
	/// list; _curLastHeroSlot ends at the last filled index, or at start - 1 if none is filled.
	/// When GetList returns null, the cards keep their contents.
	/// </summary>
	public void RefreshHeroList() {
		// Clears any selected uid before the cards are refilled.
		ManageHeroCard.TempSelectUID = 0;
		
		// Creates the 20-card pool only on the first refresh.
		if( _slotHeroList.Count == 0 ) {
			CreateBasicHeroCard();
		}
		
		_heroList = _heroCriteria.GetList();
		
		_curLastHeroSlot = _curStartHeroSlot - 1;
		if( _heroList != null ){
			for(int i = 0; i < _slotHeroList.Count; ++i) {
				if( i < _heroList.Count ) {
					if( _curLastHeroSlot+1 < _heroList.Count ) {
						_curLastHeroSlot++;
						_slotHeroList[i].UpdateCard( _heroList[_curLastHeroSlot] );
						_slotHeroList[i].SelectCardTeam( IsSelectedCard( _slotHeroList[i].Uid ) );
						_slotHeroList[i].Show();
					} else {
						_slotHeroList[i].Hide();
					}
				} 
				else {
					_slotHeroList[i].Hide();
				}
			}
		}
		_isRefreshHeroList = true;
	}
	#endregion

	#region Create Card Slot
	/// <summary>
	/// Gaps are absolute distances truncated to int, so reference x values -150 and -30 give
	/// _heroCardGapX = 120. The cards are created hidden, named by pool index and placed row by
	/// row.
	/// </summary>
	private void CreateBasicHeroCard() {
		_heroCardGapX = (int)System.Math.Abs( _objHeroSlotFirstPos.transform.localPosition.x - _objHeroSlotSecondPos.transform.localPosition.x );
		_heroCardGapY = (int)System.Math.Abs( _objHeroSlotFirstPos.transform.localPosition.y - _objHeroSlotThirdPos.transform.localPosition.y );
		
		int idx = 0;
		for( int y=0; y < MAX_HERO_SLOT_Y; ++y ) {
			for( int x=0; x < MAX_HERO_SLOT_X; ++x ) {
				GameObject obj = NGUITools.AddChild( _slotHeroRoot, _prefabHeroCard );
				obj.name = string.Format( "{0}ManageHeroCard", idx );
				++idx;
				
				ManageHeroCard cs = obj.GetComponent<ManageHeroCard>();
				cs.SetScrollCamera( _scrollHeroCamera );
				cs._heroCardType = ManageHeroCard.HeroCardType.kFormationList;
				cs.transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (_heroCardGapX*x),
                                                         _objHeroSlotFirstPos.transform.localPosition.y - (_heroCardGapY*y),
				                                         _objHeroSlotFirstPos.transform.localPosition.z);
				
				_slotHeroList.Add( cs );
				cs.Hide();
			}
		}
		
		// If the scroll camera has a UIViewport, its source camera is set to the first camera
		// named "UI Camera1"; with no such camera it is left unchanged.
		UIViewport viewport = _scrollHeroCamera.GetComponent<UIViewport>();
		if( viewport != null ) {
			for( int i=0; i<Camera.allCamerasCount; ++i ) {
				if( Camera.allCameras[i].name == "UI Camera1" ) {
					viewport.sourceCamera = Camera.allCameras[i];
					break;
				}
			}
		}
	}
	#endregion


	// Castle & Material Team Load
	public void LoadTeamSlot(DefenceTeamState state){

		// Castle slots are filled from index 0 for each entry of the castle placement, so
		// event_slot_castleTeam must be at least as long as that array.
		if( HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null ) {

			int[] castleTeam = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kCastle );
			if(castleTeam != null && castleTeam.Length > 0) {
				for(int i = 0; i < castleTeam.Length; ++i){
					event_slot_castleTeam[i].UpdateCard(castleTeam[i]);
				}
			}

			// (PlacementEnum)(i + 1) maps material team i (0 to 4) to placement values 1 to 5; a
			// non-empty result must have at least two entries for slots 0 and 1.
			for(int i = 0; i < 5; ++i){
				int[] materialTeam = HeroInven.Instance.GetPlaceHerosFromType( (HeroInven.PlacementEnum)(i+1));
				if(materialTeam != null && materialTeam.Length > 0) {
					event_slot_materialTeam[i].event_slot[0].UpdateCard(materialTeam[0]);
					event_slot_materialTeam[i].event_slot[1].UpdateCard(materialTeam[1]);
				}
			}
		
		}

	}

	/// <summary>
	/// Returns 1 when uid is in the castle placement or in entry 0 or 1 of any of the five material
	/// placements, and -1 otherwise; a uid of 0 or below is never matched. SelectCardTeam receives
	/// this int.
	/// </summary>
	private int IsSelectedCard(int uid)
	{
		int value = -1;
		if(uid > 0){
			int[] _castleHeroArray = HeroInven.Instance.GetPlaceHerosFromType (HeroInven.PlacementEnum.kCastle );
			
			for(int i = 0; i<_castleHeroArray.Length; ++i){
				if(_castleHeroArray[i] == uid){
					value = 1;
					break;
				}
			}
			
			if(value == 1){
				return value;
			}
			
			for(int i = 0; i<5; ++i){
				_castleHeroArray = HeroInven.Instance.GetPlaceHerosFromType(
					(HeroInven.PlacementEnum)(i+1)
				);

				if(_castleHeroArray[0] == uid || _castleHeroArray[1] == uid){
					value = 1;
					break;
				}
			}
		}
		return value;
	}

	/// <summary>
	/// Searches only the pooled cards, so it finds a hero only while its card is in the current
	/// window; otherwise, or for uid 0 or below, it returns null.
	/// </summary>
	public ManageHeroCard GetListHeroCard(int uid){
		ManageHeroCard mhCard = null;
		if (uid > 0 && _slotHeroList.Count > 0) {
			mhCard = _slotHeroList.Find (delegate (ManageHeroCard data) {return data.Uid == uid;});
		}
		return mhCard;
	}

	/// <summary>
	/// Hides every slot of the current team and reactivates those whose placement holds a uid above
	/// 0, then shows the drop area and hides the drag widget. ResetEventSlot reverses this by
	/// reactivating all slots.
	/// </summary>
	public void ShowFormationCastleDefenseMembers(){
		switch(_cur_defenceTeam_state){
			case DefenceTeamState.CastleTeam :
				for(int i = 0; i < event_slot_castleTeam.Length; ++i){
					event_slot_castleTeam[i].gameObject.SetActive(false);
				}

				int[] castleTeam = HeroInven.Instance.GetPlaceHerosFromType( HeroInven.PlacementEnum.kCastle);
				for(int i = 0; i < castleTeam.Length; ++i){
					if(castleTeam[i] > 0){
						event_slot_castleTeam[i].gameObject.SetActive(true);
					}
				}
			break;
			case DefenceTeamState.MaterialTeam :
				for(int i = 0; i < event_slot_materialTeam.Length; ++i){
					event_slot_materialTeam[i].event_slot[0].gameObject.SetActive(false);
					event_slot_materialTeam[i].event_slot[1].gameObject.SetActive(false);
				}

				for(int i = 0; i < 5; ++i){
					int[] materialTeam = HeroInven.Instance.GetPlaceHerosFromType((HeroInven.PlacementEnum)(i+1));
					if(materialTeam != null && materialTeam.Length > 0) {
						if(materialTeam[0] > 0){
							event_slot_materialTeam[i].event_slot[0].gameObject.SetActive(true);
						}
						if(materialTeam[1] > 0){
							event_slot_materialTeam[i].event_slot[1].gameObject.SetActive(true);
						}
					}
				}
			break;
		}

		// #1623, 캐슬 공격팀 엉킴현상
		_objDragnDrop.SetActive(true);
		_objDragWiget.SetActive(false);
	}

    public void ResetEventSlot()
    {
        for (int i = 0; i < event_slot_castleTeam.Length; ++i)
        {
            event_slot_castleTeam[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < event_slot_materialTeam.Length; ++i)
        {
            event_slot_materialTeam[i].event_slot[0].gameObject.SetActive(true);
            event_slot_materialTeam[i].event_slot[1].gameObject.SetActive(true);
        }

        _objDragnDrop.SetActive(false);
        _objDragWiget.SetActive(true);
    }

	/// <summary>
	/// Disabling SpringPosition stops a running spring from moving the camera after it is put back
	/// at the origin. The window then starts again at the top.
	/// </summary>
	private void ResetHeroScroll() {
		if( _scrollHeroCamera != null ) {
			SpringPosition spring = _scrollHeroCamera.GetComponent<SpringPosition>();
			
			if( spring != null ) {
				spring.enabled = false;
			}
			
			_curStartHeroSlot = 0;
			_scrollHeroCamera.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Acts only while the screen is active. It refreshes list highlights and team slots, then
	/// marks the stored leader through CloseLeaderSetMode, which also leaves leader mode.
	/// </summary>
	public void OnAfterChangeCastleMember(){
		
		if( this.gameObject.activeSelf ) {

            RefreshHeroList();
            LoadTeamSlot(_cur_defenceTeam_state);

			if(HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kTownBattleDeffense) != null){
				tempLeaderHero = HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kTownBattleDeffense).uid;
			}
			CloseLeaderSetMode();
		}

	}
	
	#region Sort

	/// <summary>
	/// Steps OrderType to the next enum value, wrapping kTid back to kGrade. Only kGrade and kLevel
	/// are stored and labelled, so any other next value leaves OrderType unchanged but still
	/// refreshes. kUnknown does nothing at all.
	/// </summary>
	public void OnClickOrderGroup() {
		if( _heroCriteria.OrderType != HeroOrderTypeEnum.kUnknown ) {
			HeroOrderTypeEnum order = _heroCriteria.OrderType+1;
			
			if( order == HeroOrderTypeEnum.kTid ) {
				order = HeroOrderTypeEnum.kGrade;
			}
			
			if( order == HeroOrderTypeEnum.kGrade ) {
				_heroCriteria.OrderType = order;
				if( label_sort_btn != null ) {
					label_sort_btn.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_msgOrderGrade" );
				}
			} else if( order == HeroOrderTypeEnum.kLevel ) {
				_heroCriteria.OrderType = order;
				if( label_sort_btn != null ) {
					label_sort_btn.text = InGameMessageTable.GetPropertyFromLanguage( "EquipSellAllPopupUI_msgOrderLevel" );
				}
			}
			
			RefreshHeroList();
		}
	}
	
	/// <summary>
	/// Tabs 0 to 5 map to All, Attack, Defense, Support, Allround and Material. A toggle switching
	/// off leaves the sort type as it was, but the list is still reset to the top and refilled.
	/// </summary>
	public void OnClickHeroToggle(UIToggle toggle) {
		if( _tglHeroTypeTabs[0] == toggle ) {
			if( toggle.value == true ) {
				_heroCriteria.SortType = HeroSortTypeEnum.kAll;
			}
		} else if( _tglHeroTypeTabs[1] == toggle ) {
			if( toggle.value == true ) {
				_heroCriteria.SortType = HeroSortTypeEnum.kAttack;
			}
		} else if( _tglHeroTypeTabs[2] == toggle ) {
			if( toggle.value == true ) {
				_heroCriteria.SortType = HeroSortTypeEnum.kDefense;
			}
		} else if( _tglHeroTypeTabs[3] == toggle ) {
			if( toggle.value == true ) {
				_heroCriteria.SortType = HeroSortTypeEnum.kSupport;
			}
		} else if( _tglHeroTypeTabs[4] == toggle ) {
			if( toggle.value == true ) {
				_heroCriteria.SortType = HeroSortTypeEnum.kAllround;
			}
		} else if( _tglHeroTypeTabs[5] == toggle) {
			if(toggle.value == true){
				_heroCriteria.SortType = HeroSortTypeEnum.kMaterial;
			}
		}

		ResetHeroScroll();
		RefreshHeroList();
	}
	
	/// <summary>
	/// Flips IsDescend and sets the arrow label, then refills without resetting the scroll
	/// position.
	/// </summary>
	public void OnClickOrderDescend() {
		if( _heroCriteria.IsDescend == true ) {
			_heroCriteria.IsDescend = false;
			if( label_ascend_btn != null ) {
				label_ascend_btn.text = "▼";
			}
		} else {
			_heroCriteria.IsDescend = true;
			if( label_ascend_btn != null ) {
				label_ascend_btn.text = "▲";
			}
		}

		RefreshHeroList();
	}
	#endregion


	public void OnClickAutoTeamSet()
	{
		HeroInven.Instance.SetAutoTeamMember(3);
	}

	// Hero Manage Button
	public void OnClickHeroManagement() {

		// Registers OnAfterHeroManagement as the exit callback before opening hero management, so
		// on return Show runs again with the Normal show type and the current team state.
		ManagementUI.AfterExitManagementDel = new ManagementUI.AfterExitManagementDelegate( OnAfterHeroManagement );
		ManagementUI.Instance.AddManageUI( ManagementUI.ManageType.kHeroManageUI );

		// Selects the hero info tab in hero management.
		HeroManageUI.Instance._tglHeroInfo.value = true;
		HeroManageUI.Instance.OnClickToggle( HeroManageUI.Instance._tglHeroInfo );

		this.gameObject.SetActive( false );
		CastleLobbyUI.Instance.gameObject.SetActive( false );
	}
	
	public void OnAfterHeroManagement() {
		Show( CurDefenceTeamState, TeamFormationShowType.Normal );
		CastleLobbyUI.Instance.gameObject.SetActive( true );
	}

	#region Leader Setting

	public bool IsLeaderSetMode {
		get {
			return isLeaderSetMode;
		}
	}

	/// <summary>
	/// Enters leader mode. It hides the hero list, team buttons and arrows, and forces the castle
	/// panel, since only castle slots show leader marks. It then previews the stored leader, or uid
	/// 0 when there is none.
	/// </summary>
	public void OnClickLeaderSetting(){
		_scrollHeroCamera.gameObject.SetActive(false);
		isLeaderSetMode = true;
		obj_btns.SetActive(false);
		_obj_arrowBtns.SetActive(false);
		obj_leader.SetActive(true);
		if(_cur_defenceTeam_state != DefenceTeamState.CastleTeam){
			SwitchDefenceTeamState(DefenceTeamState.CastleTeam);
		}
		int currentLeaderUid = 0;
		if(HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kTownBattleDeffense) != null){
			currentLeaderUid = HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kTownBattleDeffense).uid;
		}
		HeroCardLeaderClick(currentLeaderUid);
	}

	/// <summary>
	/// Stores the pick as pending and shows its leader skill text, or a fallback message if it has
	/// none. Only the castle slot holding that uid gets the leader sprite; slots without a HeroCard
	/// are skipped.
	/// </summary>
	public void HeroCardLeaderClick(int heroUid){
		tempLeaderHero = heroUid;
		PassiveSkillLevelData leaderSkill = HeroInven.Instance.GetHeroLeaderSkill(heroUid);
		if(leaderSkill != null){
			label_leader_info.text = leaderSkill.optionDesc;
		}else{
			label_leader_info.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_NonLeaderSet");
		}
		for(int i = 0; i < event_slot_castleTeam.Length; i++){
			if(event_slot_castleTeam[i].HeroCard == null){
				continue;
			}
			if(event_slot_castleTeam[i].HeroCard.Uid == heroUid){
				event_slot_castleTeam[i].HeroCard.LeaderSpriteActive(true);
			}else{
				event_slot_castleTeam[i].HeroCard.LeaderSpriteActive(false);
			}
		}
	}

	/// <summary>
	/// A change is sent only when the pending uid is nonzero and differs from the stored leader,
	/// and this branch does not close leader mode. Otherwise the stored leader is restored and
	/// leader mode closes.
	/// </summary>
	public void OnClickLeaderDecision(){
		int currentLeaderUid = 0;
		if(HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kTownBattleDeffense) != null){
			currentLeaderUid = HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kTownBattleDeffense).uid;
		}
		if(tempLeaderHero != currentLeaderUid && tempLeaderHero != 0){
			HeroInven.Instance.Send_C2S_Hero_Leader(tempLeaderHero, BattleTypeEnum.kTownBattleDeffense);
		}else{
			tempLeaderHero = currentLeaderUid;
			CloseLeaderSetMode();
		}
	}
	
	/// <summary>
	/// Callers set tempLeaderHero to the hero to mark before calling. This method marks that hero's
	/// castle slot, shows its skill text, and then restores the list, buttons and arrows.
	/// </summary>
	public void CloseLeaderSetMode()
	{
		_scrollHeroCamera.gameObject.SetActive(true);
		for(int i = 0; i < event_slot_castleTeam.Length; i++){
			if(event_slot_castleTeam[i].HeroCard == null){
				continue;
			}
			if(event_slot_castleTeam[i].HeroCard.Uid == tempLeaderHero){
				event_slot_castleTeam[i].HeroCard.OnlyLeaderSpriteActive(true);
			}else{
				event_slot_castleTeam[i].HeroCard.OnlyLeaderSpriteActive(false);
			}
		}
		
		PassiveSkillLevelData leaderSkill = HeroInven.Instance.GetHeroLeaderSkill(tempLeaderHero);
		if(leaderSkill != null){
			label_leader_info.text = leaderSkill.optionDesc;
		}else{
			label_leader_info.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_NonLeaderSet");
		}
		isLeaderSetMode = false;
		// Reset after use, so a later Show with no stored leader marks no slot.
		tempLeaderHero = 0;
		obj_btns.SetActive(true);
		_obj_arrowBtns.SetActive(true);
		obj_leader.SetActive(false);
		
	}

	#endregion

	/// <summary>
	/// Serializable so that each material team's pair of slots can be assigned in the inspector;
	/// LoadTeamSlot and ShowFormationCastleDefenseMembers use indices 0 and 1.
	/// </summary>
	[System.Serializable]
	public class MaterialTeamEventSlot{
		public FormationManageEvent[] event_slot;
	}

}
