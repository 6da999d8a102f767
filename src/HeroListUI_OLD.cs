/*
 * Shows the player's heroes as a horizontally scrolling strip of pooled card slots. UpdateSlotList
 * copies the heroes from HeroInven, sorts them and filters them for whichever parent screen is
 * active (team, equip or evolution), then binds the pooled HeroCard objects to the front of that
 * list. Update then slides the window one card at a time as the draggable camera crosses width
 * thresholds; _curStartSlot and _curLastSlot record which _heroList indices are bound. Sort
 * toggles, the jump-to-start and jump-to-end coroutines, and the extend-inventory purchase flow
 * all lead back to UpdateSlotList or OnEnable, and other panels reach this one through the static
 * Instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class HeroListUI_OLD : HeroUIStateBase
{
	/// <summary>
	/// Set in Awake by the first instance; any later instance destroys its own GameObject, so this
	/// field keeps pointing at the first one.
	/// </summary>
	public static HeroListUI_OLD Instance;
	
	/// <summary>
	/// Update reads index 0 and index 1. Index 0 shows once the camera has moved past the first
	/// card, and index 1 shows while more cards lie toward the end, so the array needs at least two
	/// entries.
	/// </summary>
	public UISprite[] _teamArrows = null;
	private bool _tabTeamFirst = true;
	/// <summary>
	/// Set from HeroTeamUI's 1-based team number minus one. When it is negative, the party lookups
	/// in UpdateSlotList fall back to party[0].
	/// </summary>
	private int _tabStateTeam = -1;	// 현재 선택된 팀 Index 	0, 1, 2
	private const int Team1 = 0;
	private const int Team2 = 1;
	private const int Team3 = 2;
	private const int TeamMember1 = 0;
	private const int TeamMember2 = 1;
	private const int TeamMember3 = 2;
	
	public const int SEARCH_TABLE_ID = 1;
	public const int SEARCH_GRADE = 2;
	
	/// <summary>
	/// Indexed by SORT_GRADE, SORT_LEVEL and SORT_ALL, so three toggles are expected.
	/// </summary>
	public UIToggle[] _tabSorts = null;	
	public const int SORT_GRADE = 0;
	public const int SORT_LEVEL = 1;
	public const int SORT_ALL = 2;
	/// <summary>
	/// While true, the first sort-toggle callback only clears this flag and does not rebuild, and
	/// UpdateTeamState keeps forcing grade sort with its toggle on.
	/// </summary>
	private bool _tabSortFirst = true;
	/// <summary>
	/// Set by OnClickSortAll. When true, the team-screen branch of UpdateSlotList keeps every hero
	/// instead of filtering by party or placement.
	/// </summary>
	private bool _isViewListAll = false;
	public bool IsViewListAll
	{
		get { return _isViewListAll; }
		set { _isViewListAll = value; }
	}
	private int _tabStateSort = 0;					// 현재 선택된 Tab 정렬 Index	0, 1
	public int TabStateSort
	{
		get { return _tabStateSort; }
	}
	
	/// <summary>
	/// UpdateSlotList replaces this list on each rebuild. HeroList hands out an array copy, while
	/// GetHeroList returns this live list.
	/// </summary>
	private List<HeroInfo> _heroList = new List<HeroInfo>();	// 현재 표시 List
	private bool _isUpdate = false;
	public HeroInfo[] HeroList
	{
		get { return _heroList.ToArray(); }
	}	
    public int HeroCount
    {
        get { return _heroList.Count; }
    }

	/// <summary>
	/// 0 means idle, 1 means ListStart is running and 2 means ListEnd is running. Pressing the same
	/// button again while its coroutine runs cancels it.
	/// </summary>
	private int _statePlayStarEndList = 0;	
	public UIDraggableCamera _heroCardCamera = null;	// 이동 처리 GameObject	
	/// <summary>
	/// Slot k in _slotList always shows _heroList[_curStartSlot + k], and Update keeps this true as
	/// it shifts cards.
	/// </summary>
	private int _curStartSlot;				// 현재 슬롯 상의 시작 Hero Index
	private int _curLastSlot;				// 현재 슬롯 상의 끝 Hero Index
	private List<HeroCard> _slotList = new List<HeroCard>();
	public List<HeroCard> SlotList
	{
		get { return _slotList; }
	}
	/// <summary>
	/// Pool size built by CreateBasicSlot. Update keeps the count constant by destroying one card
	/// for every card it adds.
	/// </summary>
	private const int MaxSlot = 11;
	public GameObject _slotRoot = null;				// 슬롯이 생성될 부모
	public GameObject _slotPrefab = null;			// 슬롯에 사용될 Prefab	
	/// <summary>
	/// Zero means not measured yet. OnEnable sets it once to the card background width plus 5 of
	/// spacing; a 140-wide background gives 145.
	/// </summary>
	private float _prefabWidth;						// 슬롯 한장의 크기
	
	// 보유/총 영웅 수 UI
	public UILabel _textMyHeroCount = null;
	public UILabel _textMyHeroCount2 = null;
	public UILabel _textTotalHeroCount = null;
	public UILabel _textTotalHeroCount2 = null;
	
	/// <summary>
	/// When this is set and the hero count still equals _recoveryHeroCount, Show only refreshes the
	/// bound cards and then clears the flag.
	/// </summary>
	public bool _isRecovery = false; // 특정 상황 판단하여 리스트 갱신 할지말지
	public int _recoveryHeroCount = 0; // 다른 윈도 갔다오기전에 카운트
	/// <summary>
	/// Number of cards in the window, recomputed every frame in Update to decide which scroll
	/// arrows to show.
	/// </summary>
	private int _displayCardNum = 0;
	
	/// <summary>
	/// Gates the scrolling logic in Update. UpdateSlotList (on an active panel) and RefreshSlotList
	/// set it, and Hide clears it.
	/// </summary>
	private bool _isUpdateScroll = false;
    public UISprite _spriteSortGrade = null;
    public UISprite _spriteSortLevel = null;
    public UISprite _spriteSortAll = null;
    
	/// <summary>
	/// Set by the two direction properties and consumed by the next UpdateSlotList, which then
	/// keeps the current scroll window instead of resetting to the first hero.
	/// </summary>
	private bool _isForwardSortChanged = false;
    private bool _isForwardSortGrade = false;
    private bool _isForwardSortLevel = false;
    /// <summary>
    /// Writing through this property rather than the field marks the direction change, so
    /// OnClickSortRankRe re-sorts without jumping back to the start.
    /// </summary>
    private bool IsForwardSortGrade
    {
    	get { return _isForwardSortGrade; }
    	set 
    	{ 
    		_isForwardSortGrade = value; 
    		_isForwardSortChanged = true;
    	}
    }
    private bool IsForwardSortLevel
    {
		get { return _isForwardSortLevel; }
    	set 
    	{ 
    		_isForwardSortLevel = value; 
    		_isForwardSortChanged = true;
    	}    	
    }
	public UILabel _txtHeroInven = null;
	public UILabel _txtHeroInven2 = null;
    public UILabel _txtSortGrade = null;
	public UILabel _txtSortLevel = null;
	public UILabel _txtSortAll = null;
	
	//new 뱃지때문에.	
	long _updateTimeNewSign = 0;
	/// <summary>
	/// CheckNewSign sets this when any hero's create_time is later than _updateTimeNewSign, the
	/// timestamp cached from HeroInven.
	/// </summary>
	private bool _isNewSign = false;	
    public bool IsNewSign
    {
    	get { return _isNewSign; }
    }
    
	//슬롯 추가 구매
	public GameObject _viewPortBottomRight = null;
	/// <summary>
	/// Shown only while the extension has not been bought. OnEnable toggles it and shifts the
	/// viewport to make room for it.
	/// </summary>
	public GameObject _objExtendInven = null;
	/// <summary>
	/// This value is also added to 7 in the drag threshold in UpdateSlotList and RemoveHeroCard.
	/// </summary>
	int _checkExtendInven = -1;	// -1 : 한번도 체크 안함, 0 : 체크 한번함 1 슬룻 가방
	/// <summary>
	/// ListStart and the normal rebuild move the camera to this x; ListEnd uses _lastPosition.
	/// </summary>
	float _zeroPosition = 0.0f;	// 처음 위치. 슬롯 가방 여부따라 다름
	float _lastPosition = 0.0f;	// 마지막 위치. 슬롯 가방 여부따라 다름
	StoreBaseTableData _extendInvenStoreData = null;
	public UILabel _lblExtendInvenPrice = null;
	
	/// <summary>
	/// On a duplicate it returns before touching any field, so only the registered instance is
	/// initialised.
	/// </summary>
	void Awake()
	{
		if (null != Instance)
		{
			UnityEngine.Object.Destroy(this.gameObject);
			return;
		}
		Instance = this;	
		
		_tabStateTeam = -1;
		_tabStateSort = HeroListUI_OLD.SORT_GRADE; 		
		
		_isForwardSortChanged = false;
		_isViewListAll = false;
	}
	
	/// <summary>
	/// Runs on every activation, and WaitPurchaseExtendInventory also calls it directly. It
	/// measures the card width once, then lays out the extend button according to whether ItemInven
	/// reports the extension as owned. _checkExtendInven makes sure the viewport is shifted only
	/// when that state changes.
	/// </summary>
	void OnEnable()
	{
		if( 0.0f == _prefabWidth )
		{
			// A temporary card is spawned only to read its background size and is destroyed at the
			// end of this block.
			GameObject slot = NGUITools.AddChild( _slotRoot, _slotPrefab );
			if( null != slot )
			{
				HeroCard heroCard = slot.GetComponent<HeroCard>();
				if( null != heroCard )
				{
			        _prefabWidth = heroCard._backgroundImg.localSize.x + 5f;	
			        heroCard = null;
				}
            }
			if( 0.0f == _prefabWidth )
			{
				// Fallback width used when the prefab has no HeroCard or reports a zero size.
				_prefabWidth = 145f;
			}
			UnityEngine.Object.Destroy( slot );
		}
		
		//슬롯 가방점유 체크		
		if( _checkExtendInven < 1 && null != ItemInven.Instance )
		{
			if( ItemInven.Instance.IsExtendInventory == true )
			{
				if( null != _objExtendInven )
				{
					_objExtendInven.SetActive( false );
				}
				
				// With the extension owned there is no button, so the strip starts at x 0 and
				// ListEnd aims at 2.7 card widths. With a width of 145 that is 391.5.
				_zeroPosition = 0.0f;
				_lastPosition = _prefabWidth * 2.7f;
				// State 0 means the button had been laid out, so the viewport corner moves back
				// right by one card width to reclaim its space, and the slots are rebuilt.
				if( 0 == _checkExtendInven )
				{
					Vector3 localPos = _viewPortBottomRight.transform.localPosition;					
					
					_viewPortBottomRight.transform.localPosition = new Vector3( localPos.x + _prefabWidth, localPos.y, localPos.z );			
					
					UpdateSlotList();
				}
				if( null != _txtHeroInven && false == _txtHeroInven.gameObject.activeSelf )
				{
					_txtHeroInven.gameObject.SetActive( true );
				}
				if( null != _txtHeroInven2 && true == _txtHeroInven2.gameObject.activeSelf )
				{
					_txtHeroInven2.gameObject.SetActive( false );
				}
				
				// Returns before the price lookup because no button is shown to carry a price.
				_checkExtendInven = 1;
				return;
			}
			else if( _checkExtendInven < 0 )
			{
				// First check without the extension: the viewport shrinks by one card width for
				// the button, and both scroll ends shift by half a card. With a width of 145, zero
				// becomes -72.5 and last becomes 464.
				Vector3 localPos = _viewPortBottomRight.transform.localPosition;					
				
				_viewPortBottomRight.transform.localPosition = new Vector3( localPos.x - _prefabWidth, localPos.y, localPos.z );	
				
				if( null != _objExtendInven )
				{
					_objExtendInven.SetActive( true );
				}
				
				_zeroPosition = -( _prefabWidth / 2.0f );
				_lastPosition = ( _prefabWidth * 2.7f ) + ( _prefabWidth / 2.0f );;
				_checkExtendInven = 0;
			}
			
			//가격 테이블의 가격 대입		
			if( null != HeroUIManager.Instance )
			{
				// The price is fetched again on every enable while the button may be visible.
				_extendInvenStoreData = HeroUIManager.Instance.GetExtendInvenData();
			}
			
			if( null != _extendInvenStoreData && null != _lblExtendInvenPrice )
			{
				_lblExtendInvenPrice.text = _extendInvenStoreData.Sell_Item_Count.ToString();		
			}			
			
			// Of the two inventory labels, _txtHeroInven2 is shown while the button is visible and
			// _txtHeroInven once the extension is owned.
			if( null != _txtHeroInven && true == _txtHeroInven.gameObject.activeSelf )
			{
				_txtHeroInven.gameObject.SetActive( false );
			}
			if( null != _txtHeroInven2 && false == _txtHeroInven2.gameObject.activeSelf )
			{
				_txtHeroInven2.gameObject.SetActive( true );
			}
			
		}
	}

	void Start()
	{
		Localization();
		LoadPlaceImageString();		
		
		// The fields are set directly rather than through the properties, so _isForwardSortChanged
		// stays false and the first rebuild still resets the scroll.
		_isForwardSortGrade = true;
		_isForwardSortLevel = true;
	}
	
	private void Localization()
	{
		// A label is overwritten only when its message is non-empty, so a missing key keeps the
		// prefab's text. The inventory text needs both labels present.
		string strTemp = string.Empty;
		strTemp = InGameMessageTable.GetPropertyFromLanguage("HeroInven");
		if( null != _txtHeroInven && null != _txtHeroInven2 && false == string.IsNullOrEmpty( strTemp ) )
		{
			_txtHeroInven.text = _txtHeroInven2.text = strTemp;
		}
		
		strTemp = InGameMessageTable.GetPropertyFromLanguage("OrderByGrade");
		if( null != _txtSortGrade && false == string.IsNullOrEmpty( strTemp ))
		{
			_txtSortGrade.text = strTemp;
		}
        strTemp = InGameMessageTable.GetPropertyFromLanguage("OrderByLevel");
        if ( null != _txtSortLevel && false == string.IsNullOrEmpty( strTemp ))
        {
            _txtSortLevel.text = strTemp;
        }
        strTemp = InGameMessageTable.GetPropertyFromLanguage("HeroListUI_txtSortAll");
        if ( null != _txtSortAll && false == string.IsNullOrEmpty( strTemp ))
        {
            _txtSortAll.text = strTemp;
        }		
	}
	
	//> 미리 설치된 건물 이미지 정보
	private	Dictionary<HeroInven.PlacementEnum,string> _placeImagedic = new Dictionary<HeroInven.PlacementEnum,string>();
	/// <summary>
	/// Order in which the building images are cached into _placeImagedic.
	/// </summary>
	private HeroInven.PlacementEnum[] _placeOrder = new HeroInven.PlacementEnum[]{HeroInven.PlacementEnum.kCastle,HeroInven.PlacementEnum.kAttribute,HeroInven.PlacementEnum.kLeather,HeroInven.PlacementEnum.kElixir,HeroInven.PlacementEnum.kMine,HeroInven.PlacementEnum.kSmith};
	void LoadPlaceImageString()
	{
		// Filled only while the dictionary is empty and HeroTeamUI exists. That guard keeps
		// Dictionary.Add from meeting a duplicate key and lets a later call from UpdateSlotList
		// retry.
		if( null != HeroTeamUI.Instance && 0 == _placeImagedic.Count )
		{
			string imgName = string.Empty;
			for( int i=0;i < _placeOrder.Length;++i)
			{
				imgName =  HeroTeamUI.Instance.GetBuidlingImgStrFromType( _placeOrder[i]);				
				_placeImagedic.Add( _placeOrder[i], imgName );
			}
		}
	}
	
	public override void Show ()
	{
		this.gameObject.SetActive(true);
		// Cancels any jump animation before rebinding, so a coroutine cannot keep moving the
		// camera over the new list.
		StopCoroutine( "ListStart" );
		StopCoroutine( "ListEnd" );		
		_statePlayStarEndList = 0;

		// The slot pool is created on the first show only.
		if( 0 == _slotList.Count )
		{
			CreateBasicSlot();
		}

		
		// Does a full rebuild unless recovery was requested and the hero count is unchanged since
		// HideBefore.
		if( _isRecovery == false || _recoveryHeroCount != HeroInven.Instance.InfoLists.Count )
		{		
			UpdateTeamState();
			UpdateSlotList( );	
		}
		else
		{
			RefreshSlotList();
			_isRecovery = false;
		}
	}
	
	public override void Hide ()
	{
		this.gameObject.SetActive(false);
		
		// Stops Update from recycling cards while the panel is hidden.
		_isUpdateScroll = false;
	}
	
	public void HideBefore()
	{
		// Records the count that Show compares against on return, so this should be called before
		// leaving for another window.
		_recoveryHeroCount = HeroInven.Instance.InfoLists.Count;
	}
	
	private void CreateBasicSlot()
	{
		// Creates MaxSlot inactive cards named by their index; UpdateSlotList later activates and
		// positions them.
		for( int i = 0; i < MaxSlot; ++i )
		{
			GameObject slot = NGUITools.AddChild( _slotRoot, _slotPrefab );
			slot.name = string.Format("{0}HeroCard", i);
			HeroCard heroCard = slot.GetComponent<HeroCard>();
			_slotList.Add( heroCard );					
			heroCard.gameObject.SetActive( false );
		}
	}
	
	private void UpdateTeamState()
	{
        if (null != HeroInven.Instance && null != HeroInven.Instance.HeroInvenData )
		{
			// GetSelectTeam is 1-based, so subtracting one gives the party index used by
			// UpdateSlotList.
			_tabStateTeam = HeroTeamUI.Instance.GetSelectTeam()-1;
			
			if( true == _tabSortFirst )
			{
				_tabStateSort = SORT_GRADE;
				_tabSorts[_tabStateSort].value = true;
			}
		}
	}
	

	// 등급 우선 정렬 
	private int HeroSortGrade( HeroInfo src, HeroInfo dest )
	{
		// Comparer for descending order by grade, then enchant, then level, then hero_table_id; a
		// negative result puts src first. Example: grade 5 against grade 4 gives -1, and equal
		// grade with enchant 2 against 3 gives 1. Only all four keys equal gives 0, and a missing
		// tableData on either side gives 1. Swapping the arguments gives ascending order.
		HeroInfo hiSrc = src;
		HeroInfo hiDest = dest;
		if( null != hiSrc && null != hiSrc.tableData && null != hiDest && null != hiDest.tableData )
		{
			if( hiSrc.tableData.Grade > hiDest.tableData.Grade )
			{
				return -1;
			}
			else if( hiSrc.tableData.Grade == hiDest.tableData.Grade )
			{
				if( hiSrc.enchant > hiDest.enchant )
				{
					return -1;
				}
				else if( hiSrc.enchant == hiDest.enchant )
				{
					if( hiSrc.level > hiDest.level )
					{
						return -1;
					}
					else if( hiSrc.level == hiDest.level )
					{
						if( hiSrc.hero_table_id > hiDest.hero_table_id )
						{
							return -1;
						}
						else if( hiSrc.hero_table_id == hiDest.hero_table_id )
						{
							return 0;	
						}					
					}
				}
			}				
		}
		else
		{
			return 1;
		}
		
		return 1;
	}
	
	// 레벨 우선 정렬
	private int HeroSortLevel( HeroInfo src, HeroInfo dest )
	{
		// Same scheme as HeroSortGrade but with key order level, enchant, grade, hero_table_id.
		HeroInfo hiSrc = src;
		HeroInfo hiDest = dest;
		if( null != hiSrc && null != hiSrc.tableData && null != hiDest && null != hiDest.tableData )
		{
			if( hiSrc.level > hiDest.level )
			{
				return -1;
			}
			else if( hiSrc.level == hiDest.level )
			{
				if( hiSrc.enchant > hiDest.enchant )
				{
					return -1;
				}
				else if( hiSrc.enchant == hiDest.enchant )
				{
					if( hiSrc.tableData.Grade > hiDest.tableData.Grade )
					{
						return -1;
					}
					else if( hiSrc.tableData.Grade == hiDest.tableData.Grade )
					{
						if( hiSrc.hero_table_id > hiDest.hero_table_id )
						{
							return -1;
						}
						else if( hiSrc.hero_table_id == hiDest.hero_table_id )
						{
							return 0;	
						}					
					}
				}
			}				
		}
		else
		{
			return 1;
		}
		
		return 1;		
	}

	public void UpdateSlotList()
	{
		// Rebuilds the display list and rebinds the pool. If none of the team, equip or evolution
		// screens is active, it returns after sorting, leaving slots untouched and not calling
		// SetUpdateTimeNewSign.
		StopCoroutine( "ListStart" );
		StopCoroutine( "ListEnd" );
		_statePlayStarEndList = 0;
		
		if( null != this.gameObject && true == this.gameObject.activeSelf )
		{
			// With no pool yet, Show creates it and rebuilds, so this pass returns to avoid doing
			// the work twice.
			if( 0 == _slotList.Count )
			{				
				Show ();
				return;
			}
			_isUpdateScroll = true;
			UpdateHeroCount();
		}
		
		Dictionary<int, HeroInfo>.ValueCollection valueCol = HeroInven.Instance.InfoLists.Values;		
		_tabStateTeam = HeroTeamUI.Instance.GetSelectTeam()-1; // 팀탭을 거치지 않고 바로 오면 값이 바뀌지 않으므로 여기서 갱신
		if( null != valueCol )
		{
			_heroList.Clear( );
			// Copies the dictionary values into a new list; the HeroInfo objects themselves are
			// still shared with HeroInven.
			_heroList = valueCol.ToList();
			_heroList.RemoveAll( (hero) =>
			{
				// Entries without a positive uid, a positive table id, or table data are dropped,
				// so the comparers and card binding always have tableData.
				return null == hero || 0 >= hero.uid || 0 >= hero.hero_table_id || null == hero.tableData;
			} );
			
			// The equip screen always uses forward grade order, ignoring the selected tab and
			// direction.
			if( null != HeroUIEquip.Instance && true == HeroUIEquip.Instance.gameObject.activeSelf )
			{
				if( 1 < _heroList.Count )
				{
					_heroList.Sort( (x, y) =>
					{
						return HeroSortGrade(x, y);		
					} );					
				}
			}
			else
			{
				if( 1 < _heroList.Count )
				{
					// Reverse order swaps the comparer arguments, and the sort icon is turned 180
					// degrees about y to show it. Example: grades 3, 5, 4 give 5, 4, 3 forward and
					// 3, 4, 5 reversed.
					if( _tabStateSort == HeroListUI_OLD.SORT_GRADE )
					{
						if( true == _isForwardSortGrade )
						{
							_heroList.Sort( (x, y) =>
							{
								return HeroSortGrade(x, y);		
							} );
							if( null != _spriteSortGrade )
							{
								_spriteSortGrade.transform.rotation = Quaternion.Euler(Vector3.zero);
							}
						}
						else
						{
							_heroList.Sort( (x, y) =>
							{
								return HeroSortGrade(y, x);		
							} );
							if( null != _spriteSortGrade )
							{
								Vector3 rot = new Vector3( 0.0f, 180.0f, 0.0f );
								_spriteSortGrade.transform.rotation = Quaternion.Euler(rot);
							}
						}
					}
					else if( _tabStateSort == HeroListUI_OLD.SORT_LEVEL )
					{
						if( true == _isForwardSortLevel )
						{
							_heroList.Sort( (x, y) =>
							{
								return HeroSortLevel(x, y);		
							} );
							if( null != _spriteSortLevel )
							{
								_spriteSortLevel.transform.rotation = Quaternion.Euler(Vector3.zero);
							}
						}
						else
						{
							_heroList.Sort( (x, y) =>
							{
								return HeroSortLevel(y, x);		
							} );
							if( null != _spriteSortLevel )
							{
								Vector3 rot = new Vector3( 0.0f, 180.0f, 0.0f );
								_spriteSortLevel.transform.rotation = Quaternion.Euler(rot);
							}
						}
					}
				}
			}
		}
	
		// 상단에 배치되어야할 List의 Index중에 0이 아닌 수의 갯수
		int member = 0;
		int findIndex = 0;
		HeroInfo findHero = null; // 이 곳엔 절대 HeroInfo Null은 오지 않는다.
		// Holds heroes pulled out of the list, by position, so they can be reinserted at the front
		// in party or placement order.
		HeroInfo[] sortList = new HeroInfo[3];
		int tickt = 0;
		
        // Filtering here needs at least two heroes, so a single hero is always shown. With no
        // placement or with the castle, the current party is pinned to the front and
        // building-placed heroes are hidden. For other buildings, that building's heroes are
        // pinned and party members and heroes placed elsewhere are hidden.
        if ( null != HeroTeamUI.Instance && true == HeroTeamUI.Instance.gameObject.activeSelf ) //팀
        {
//			(_tabSortFirst==true && IsViewListAll==false) 는 조달화면에서 진입했을경우로 모든 케릭터가 나와야한다.
			if( 1 < _heroList.Count )
			{
				if( false == _isViewListAll )
				{
					if( HeroTeamUI.Instance.PlacementStatus == HeroInven.PlacementEnum.kNone ||
						HeroTeamUI.Instance.PlacementStatus == HeroInven.PlacementEnum.kCastle )// 팀정보 할당해줘야하는 케릭만 보여준다
					{
						// 1순위 팀에 배치된 User의 수만큼 순회
						for( int i = 0; i < 3; ++i )
						{
							// User의 ID 검색
							if( _tabStateTeam < 0 )
							{
								// 팀설정이 가능한 케릭는 1번팀 위치에 1번째 팀 정보를 표기한다
								member = HeroInven.Instance.HeroInvenData.party[0][i];
							}
							else
							{
								member = HeroInven.Instance.HeroInvenData.party[_tabStateTeam][i];
							}
							
							// Party entries are uids, and zero or a negative value marks an empty
							// position.
							if( 0 < member )
							{
								// List 순회, User.ID 와 일치하는 것 찾음
								findIndex = _heroList.FindIndex( (aUser) =>
								{
									return aUser.uid == member;
								} );
								// List에서 해당 User 분리.
								if( 0 <= findIndex )
								{
									findHero = _heroList[findIndex];
									if( null != findHero )
									{									
										_heroList.RemoveAt( findIndex );
										
										// List에 넣음 (팀에 배치된 순서대로 1,2,3 위치에 배치해둠)
										sortList[i] = findHero;
										findHero = null;
									}
								}
							}
						}
						
						// 팀에 배치된 순서대로 최상단에 넣어줌
						for( int i = 2; 0 <= i; --i )
						{
							if( null != sortList[i] )
							{
								_heroList.Insert( 0, sortList[i] );
							}
						}	
						
						
						// 건물에 배치된 영웅 제거
						_heroList.RemoveAll( (hero) =>
						{
							return 0 < hero.town_object_seq;
						} );
					}
					else
					{
						// Uids of the heroes already placed in the selected building, in placement
						// order.
						int[] placeHeros = HeroInven.Instance.GetPlaceHerosFromType( HeroTeamUI.Instance.PlacementStatus  );
						
						for( int i = 0; i < placeHeros.Length; ++i )
						{
							// User의 ID 검색
							member = placeHeros[i];
							
							if( 0 < member )
							{
								// List 순회, User.ID 와 일치하는 것 찾음
								
								findIndex = _heroList.FindIndex( (aUser) =>
								{
									return aUser.uid == member;
								} );
								// List에서 해당 User 분리.
								if( 0 <= findIndex )
								{
									findHero = _heroList[findIndex];
									if( null != findHero )
									{									
										_heroList.RemoveAt( findIndex );
										// List에 넣음 (팀에 배치된 순서대로 1,2,3 위치에 배치해둠)
										sortList[i] = findHero;
										findHero = null;
									}
								}
							}
						}
						
						// 팀에 배치된 순서대로 최상단에 넣어줌
						for( int i = placeHeros.Length-1; 0 <= i; --i )
						{
							if( null != sortList[i] )
							{
								_heroList.Insert( 0, sortList[i] );
							}
						}
						
						// Heroes placed in this building stay. Any party member is removed,
						// including one just pinned, and so is a hero placed in a different
						// building.
						int placeId = HeroInven.Instance.GetBuildingUidFromType( HeroTeamUI.Instance.PlacementStatus );
						//파티멤버 숨기기
						_heroList.RemoveAll( (hero) =>
						{
							return ( 0 != hero.partyData[0] || 0 != hero.partyData[1] || 0 != hero.partyData[2] ) || (0 < hero.town_object_seq && hero.town_object_seq != placeId);
						} );
					}

					
				}
				else
				{
					// View-all keeps every hero and only makes sure the building images are
					// loaded.
					if( 0 == _placeImagedic.Count )
					{
						//전체 보기시 리스트 로드.
						LoadPlaceImageString();
					}
				}
				
			}
		}
		else if( null != HeroUIEquip.Instance && true == HeroUIEquip.Instance.gameObject.activeSelf )
		{
			if( 1 < _heroList.Count )
			{
				// 1순위 팀에 배치된 User의 수만큼 순회
				for( int i = 0; i < 3; ++i )
				{
					// User의 ID 검색
					
					if( _tabStateTeam < 0 )
					{
						// 팀설정이 가능한 케릭는 1번팀 위치에 1번째 팀 정보를 표기한다
						member = HeroInven.Instance.HeroInvenData.party[0][i];
					}
					else
					{
						member = HeroInven.Instance.HeroInvenData.party[_tabStateTeam][i];
					}
					
					if( 0 < member )
					{
						// List 순회, User.ID 와 일치하는 것 찾음
						findIndex = _heroList.FindIndex( (aUser) =>
						{
							return aUser.uid == member;
						} );
						// List에서 해당 User 분리.
						if( 0 <= findIndex )
						{
							findHero = _heroList[findIndex];
							if( null != findHero )
							{									
								_heroList.RemoveAt( findIndex );
								
								// List에 넣음 (팀에 배치된 순서대로 1,2,3 위치에 배치해둠)
								sortList[i] = findHero;
								findHero = null;
							}
						}
					}
				}
				
				// 팀에 배치된 순서대로 최상단에 넣어줌
				for( int i = 2; 0 <= i; --i )
				{
					if( null != sortList[i] )
					{
						_heroList.Insert( 0, sortList[i] );
					}
				}
			}
		}
		else if( null != HeroUIStateEvolution.Instance && true == HeroUIStateEvolution.Instance._ui.activeSelf )
		{
			// Keeps only heroes that can serve as material: not in a party, not the active hero,
			// not placed, not dispatched and not locked. Of those, it keeps heroes with the active
			// hero's table id, its evolution target id, or the same grade. The walk follows list
			// order, so the earlier sort is kept.
			List<HeroInfo> tempList = new List<HeroInfo>();
			HeroInfo selectHero = HeroInven.Instance.ActiveHero;						
			for( int i=0;i < _heroList.Count;++i)
			{
				if( false == _heroList[i].IsPartyMember() && _heroList[i].uid != HeroInven.Instance.ActiveHero.uid && 0 == _heroList[i].town_object_seq && 0 == _heroList[i].guild_dispatch_seq && false == _heroList[i].isLock )
				{
					if( selectHero.hero_table_id == _heroList[i].hero_table_id )
					{
						tempList.Add( _heroList[i] );
						continue;
					}
					else if( null != selectHero.EvolutionData && selectHero.EvolutionData.EvolutionHeroID == _heroList[i].hero_table_id )
					{
						tempList.Add( _heroList[i] );
						continue;	
					}
					else if( _heroList[i].tableData.Grade == selectHero.tableData.Grade )
					{
						tempList.Add( _heroList[i] );						
						continue;
					}
				}
			}
			
			_heroList.Clear();
			_heroList = tempList;
		}
		else
		{
			return;
		}

		if( true == this.gameObject.activeSelf )
		{
			// A normal rebuild scrolls back to the start and removes any running SpringPosition so
			// it cannot pull the camera away. After a direction change only, the window stays
			// where it was.
			if( false == _isForwardSortChanged )
			{
				_curStartSlot = 0;
				_curLastSlot = 0;
				
				if( null != _heroCardCamera )
				{
					SpringPosition spring = _heroCardCamera.GetComponent<SpringPosition>();
					if( null != spring )
					{
						GameObject.DestroyImmediate( spring );
					}
					_heroCardCamera.transform.localPosition = new Vector3( _zeroPosition, 0.0f, 0.0f );
				}
				
			}
			
			int tempFindIndex = 0;
			if( true == _isForwardSortChanged )	// 정렬되어 리스트 처음인 경우
			{
				// Rebinding starts at the current window start, so slot i shows
				// _heroList[_curStartSlot + i].
				tempFindIndex = _curStartSlot;
				_isForwardSortChanged = false;
			}
		
			// 슬롯 한 화면에 들어오는 갯수만큼 갯수 Update
			UpdateTimeNewSign();
			CheckNewSign();
			// Binds at most the pool size and hides slots past the end of the list. Example: with
			// 4 heroes, slots 0 to 3 show at x 0, 145, 290 and 435, and _curLastSlot ends at 3.
			for( int i = 0; i < _slotList.Count; ++i )
			{
				if( i < _heroList.Count )			
				{
					if( 0 < i ) //처음이 아니라면 1증가. 소내가격 증대를 위해 코드 정렬
						tempFindIndex += 1;
					
					if( tempFindIndex < _heroList.Count	&& null != _heroList[tempFindIndex] )
					{
						_slotList[i].gameObject.SetActive( true );
						_slotList[i].transform.localPosition = new Vector3( i * _prefabWidth, 0.0f, 0.0f );					
						_slotList[i].UpdateCard( _heroList[tempFindIndex] );				
						_slotList[i].SetTeamMember();
						//재료몹이면 선택한다
						if( true == HeroUIStateEvolution.Instance._ui.gameObject.activeSelf && true == HeroUIStateEvolution.Instance.IsSelectCard( _heroList[tempFindIndex].uid ) )
						{
							_slotList[i].SelectedCard();
						}
						else
						{
							_slotList[i].UnSelectedCard();
						}
					}
					else
					{
						_slotList[i].gameObject.SetActive( false );
					}
				}
				else
				{
					_slotList[i].gameObject.SetActive( false );
				}
				
			}
			_curLastSlot = tempFindIndex; // 마지막 Slot Hero Index
	
			int calcScale = _curLastSlot - _curStartSlot + 1;
			// Dragging is enabled (scale.x 1) only when the bound cards exceed 7 plus
			// _checkExtendInven. Example: with the extension owned, 9 cards enable dragging and 8
			// do not.
			if( ( 7 + _checkExtendInven ) < calcScale ) // 최초 한화면에 들어오는 갯수
			{
				if( _heroCardCamera.scale.x == 0 )
				{
					_heroCardCamera.scale.x = 1;
				}
			}
			else
			{
				if( _heroCardCamera.scale.x == 1 )
				{
					_heroCardCamera.scale.x = 0;
				}
			}			
		}
		
		// Called after CheckNewSign has already compared against the previously cached time.
		HeroInven.Instance.SetUpdateTimeNewSign();				
	}
	
	public void RefreshSlotList()
	{
		// Refreshes the data on visible cards without rebuilding or reordering the list; Show uses
		// it on its recovery path.
		StopCoroutine( "ListStart" );
		StopCoroutine( "ListEnd" );
		_statePlayStarEndList = 0;
		
		UpdateTimeNewSign();		
		CheckNewSign();
		// 슬롯 한 화면에 들어오는 갯수만큼 갯수 Update
		for( int i = 0; i < _slotList.Count; ++i )
		{
			if( true == _slotList[i].gameObject.activeSelf )
			{
				_slotList[i].RefreshCard();
				_slotList[i].SetTeamMember();
			}
		}
		_isUpdateScroll = true;
		HeroInven.Instance.SetUpdateTimeNewSign();		
	}
	
	// Card Camera 이동정보에 따른 Card 갱신 처리
	public void Update()
	{
		// When the camera passes two card widths and heroes remain beyond the window, the camera
		// moves back one width, the leftmost card is destroyed and a card for the next hero is
		// appended. The left edge mirrors this at one width. The strip therefore looks continuous
		// while only MaxSlot cards exist.
		if( true == _isUpdateScroll	)
		{
			if( _curLastSlot < _heroList.Count - 1 )
			{
				// Example with a width of 145: at x 290 the camera jumps to 145 and the window
				// moves from 0–10 to 1–11.
				if( _heroCardCamera.transform.localPosition.x >= ( _prefabWidth * 2 ) )
				{
					Vector3 worldPos = _heroCardCamera.transform.localPosition;
					// Camera 위치 초기화
					_heroCardCamera.transform.localPosition = new Vector3( worldPos.x - _prefabWidth, 0.0f, 0.0f );
				
					//기존 것 날리고
					//왼쪽 처리
					GameObject.Destroy( _slotList[0].gameObject );
					_slotList.RemoveAt( 0 );
					_curStartSlot++;
					_curLastSlot++;
					// 새로운 Card 추가
					GameObject slot = NGUITools.AddChild( _slotRoot, _slotPrefab );
					HeroCard heroCard = slot.GetComponent<HeroCard>();
					heroCard.UpdateCard( _heroList[_curLastSlot] );
					heroCard.SetTeamMember();
					_slotList.Add( heroCard );					
					// 배치 위치 갱신
					for( int i = 0; i < _slotList.Count; ++i )
					{
						_slotList[i].transform.localPosition = new Vector3( i * _prefabWidth, 0.0f, 0.0f );
					}

					//젼투 진화의 경우 해당카드의 UI처리가 남아있기에 이에대한 조치
					//재료몹이면 선택한다
					if( true == HeroUIStateEvolution.Instance._ui.gameObject.activeSelf && true == HeroUIStateEvolution.Instance.IsSelectCard( _heroList[_curLastSlot].uid ) )
					{
						heroCard.SelectedCard();
					}
					else
					{
						heroCard.UnSelectedCard();
					}
				}
			}
			
			if( _curStartSlot > 0 )
			{
				// Threshold for shifting left, checked only while the window is not at the head of
				// the list.
				if( _heroCardCamera.transform.localPosition.x <= (_prefabWidth) )
				{
					Vector3 worldPos = _heroCardCamera.transform.localPosition;
					
					// Camera 위치 초기화
					_heroCardCamera.transform.localPosition = new Vector3( worldPos.x + _prefabWidth, 0.0f, 0.0f );
				
			
					//기존 것 날리고					
					GameObject.Destroy( _slotList[_slotList.Count-1].gameObject );
					_slotList.RemoveAt( _slotList.Count-1 );
					_curStartSlot--;
					_curLastSlot--;
					// 새로운 Card 추가
					GameObject slot = NGUITools.AddChild( _slotRoot, _slotPrefab );
					HeroCard heroCard = slot.GetComponent<HeroCard>();
					heroCard.UpdateCard( _heroList[_curStartSlot] );				
					heroCard.SetTeamMember();
					_slotList.Insert( 0, heroCard );					
					for( int i = 0; i < _slotList.Count; ++i )
					{
						// 배치 위치 갱신
						_slotList[i].transform.localPosition = new Vector3( i * _prefabWidth, 0.0f, 0.0f );
					}
					
					//젼투 진화의 경우 해당카드의 UI처리가 남아있기에 이에대한 조치
					//재료몹이면 선택한다
					if( true == HeroUIStateEvolution.Instance._ui.gameObject.activeSelf && true == HeroUIStateEvolution.Instance.IsSelectCard( _heroList[_curStartSlot].uid ) )
					{
						heroCard.SelectedCard();
					}
					else
					{
						heroCard.UnSelectedCard();
					}
				}
			}
			
			_displayCardNum = _curLastSlot - _curStartSlot + 1;
			// Arrows appear only when more than 8 cards are bound. The left arrow shows once the
			// camera reaches one card width minus the 5 of spacing. The right arrow stays while
			// the window has not reached the list end, or while 8 plus the camera offset in cards
			// is still short of the last bound card.
			if( _displayCardNum > 8 ) // 최초 한화면에 들어오는 갯수
			{
				if( _heroCardCamera.transform.localPosition.x < _prefabWidth-5f )
				{
					if( true == _teamArrows[0].gameObject.activeSelf )
					{
						_teamArrows[0].gameObject.SetActive(false);
					}
				
				}
				else
				{
					if( false == _teamArrows[0].gameObject.activeSelf )
						_teamArrows[0].gameObject.SetActive(true);
				}
				
				if( ( _curLastSlot != _heroList.Count-1 ) || ( 8+(_heroCardCamera.transform.localPosition.x / (_prefabWidth-5f))) < (_displayCardNum-1) )
				{
					if( false == _teamArrows[1].gameObject.activeSelf )
					{
						_teamArrows[1].gameObject.SetActive(true);
					}
				}
				else
				{
					if( true == _teamArrows[1].gameObject.activeSelf )
					{
						_teamArrows[1].gameObject.SetActive(false);
					}
				}
			}
			else
			{
				if( true == _teamArrows[0].gameObject.activeSelf )
				{
					_teamArrows[0].gameObject.SetActive(false);
				}
				if( true == _teamArrows[1].gameObject.activeSelf )
				{
					_teamArrows[1].gameObject.SetActive(false);
				}
			}
		}
	}

	// 화면에 표시도어야하는 영웅 리스트 갱신.
	// 등급순으로
	public void OnClickSortRank()
	{
		// Toggle callback that acts only when the grade toggle turns on. The first callback after
		// creation only clears _tabSortFirst.
		if( true == _tabSorts[SORT_GRADE].value )
		{
			if( false == _tabSortFirst )
			{
				_tabStateSort = SORT_GRADE;
				UpdateSlotList();
			}
			else
			{
				_tabSortFirst = false;
			}
		}
	}	
	public void OnClickSortRankRe()
	{
		// Flips the grade direction through the property so the rebuild keeps the scroll window.
		// The flag changes whichever tab is active, but it only matters under grade sort.
		IsForwardSortGrade = !_isForwardSortGrade;
		UpdateSlotList();
	}
	// 레벨순으로
	public void OnClickSortLevel()
	{
		if( true == _tabSorts[SORT_LEVEL].value )
		{
			if( false == _tabSortFirst )
			{
				_tabStateSort = SORT_LEVEL;
				UpdateSlotList();
			}
			else
			{
				_tabSortFirst = false;
			}
		}
	}	
	public void OnClickSortLevelRe()
	{
		IsForwardSortLevel = !_isForwardSortLevel;
		UpdateSlotList();
	}	
	//All
	public void OnClickSortAll()
	{
		// _isViewListAll is set before the first-callback check, so it stays set even when that
		// call does not rebuild. After rebuilding, it hides the first team/placement object on
		// HeroTeamUI.
		if( true == _tabSorts[SORT_ALL].value )
		{
			_isViewListAll = true;
			
			if( false == _tabSortFirst )
			{
				UpdateSlotList();
				if( null != HeroTeamUI.Instance
					&& null != HeroTeamUI.Instance._teamAndPlaceObjs
					&& 0 < HeroTeamUI.Instance._teamAndPlaceObjs.Length
					&& null != HeroTeamUI.Instance._teamAndPlaceObjs[0]
					&& null != HeroTeamUI.Instance._teamAndPlaceObjs[0].gameObject
					&& true == HeroTeamUI.Instance._teamAndPlaceObjs[0].gameObject.activeSelf )
				{
					HeroTeamUI.Instance._teamAndPlaceObjs[0].gameObject.SetActive(false);
				}
			}
			else
			{
				_tabSortFirst = false;
			}			
		}
	}
	public void OnClickSortALLRe()
	{
		if( null != HeroTeamUI.Instance )
		{
			// Hands the current placement back to HeroTeamUI; the list itself is not changed here.
			HeroTeamUI.Instance.OnClickPlaceMessage( HeroTeamUI.Instance.PlacementStatus );
		}	
	}

	// List 끝
	public void OnClickListEnd()
	{
		// A second press while ListEnd runs cancels it. Otherwise the camera gets a fresh disabled
		// spring, is parked at 1.7 widths, and ListEnd starts.
		if( 2 == _statePlayStarEndList )
		{
			StopCoroutine( "ListStart" );
			StopCoroutine( "ListEnd" );
			_statePlayStarEndList = 0;
			return;
		}
		
		if( null != _heroCardCamera )
		{
			SpringPosition spring = _heroCardCamera.GetComponent<SpringPosition>();
			
			GameObject.DestroyImmediate( spring );
			
			// After DestroyImmediate, Unity's overloaded null comparison reports the component as
			// null, so a new SpringPosition is added whether or not one existed.
			if( null == spring )
			{
				spring = _heroCardCamera.gameObject.AddComponent<SpringPosition>();
			}
			spring.enabled = false;
			_heroCardCamera.transform.localPosition = new Vector3( _prefabWidth * 1.7f, 0.0f, 0.0f );
			
			StopCoroutine( "ListStart" );
			StopCoroutine( "ListEnd" );
			
			StartCoroutine( "ListEnd", spring );
		}	
	}
	
	private IEnumerator ListEnd( SpringPosition spring )
	{
		_statePlayStarEndList = 2;
		
		// Every 0.1 s the camera snaps to _lastPosition, which is at least two widths, so Update
		// shifts the window one card forward. This repeats until the window ends on the final
		// hero.
		while( _curLastSlot != _heroList.Count - 1 )
		{
			yield return new WaitForSeconds( 0.1f );
	        spring.worldSpace = true;
	        spring.ignoreTimeScale = true;
	        spring.strength = 30.0f;
			_heroCardCamera.transform.localPosition = new Vector3( _lastPosition, 0.0f, 0.0f );
	        spring.target = _heroCardCamera.transform.position;
			spring.enabled = true;
		}
		
		_statePlayStarEndList = 0;
		yield break;
	}
	
	// List 처음
	public void OnClickListStart()
	{
		// Mirrors OnClickListEnd for the head of the list, using state 1.
		if( 1 == _statePlayStarEndList )
		{
			StopCoroutine( "ListStart" );
			StopCoroutine( "ListEnd" );
			_statePlayStarEndList = 0;
			return;
		}
		
		if( null != _heroCardCamera )
		{
			SpringPosition spring = _heroCardCamera.GetComponent<SpringPosition>();
			
			GameObject.DestroyImmediate( spring );
			
			if( null == spring )
			{
				spring = _heroCardCamera.gameObject.AddComponent<SpringPosition>();
			}
			spring.enabled = false;
			_heroCardCamera.transform.localPosition = new Vector3( _prefabWidth * 1.7f, 0.0f, 0.0f );
			
			StopCoroutine( "ListStart" );
			StopCoroutine( "ListEnd" );
			
			StartCoroutine( "ListStart", spring );
		}
	}
	
	private IEnumerator ListStart( SpringPosition spring )
	{
		_statePlayStarEndList = 1;
		
		// _zeroPosition is at most zero, below the one-width left threshold, so each step makes
		// Update shift back one card until the window starts at 0. The spring then aims once more
		// at the final position.
		while( _curStartSlot != 0 )
		{
			yield return new WaitForSeconds( 0.1f );
			spring.worldSpace = true;
	        spring.ignoreTimeScale = true;
	        spring.strength = 30.0f;
			_heroCardCamera.transform.localPosition = new Vector3( _zeroPosition, 0.0f, 0.0f );
	        spring.target = _heroCardCamera.transform.position;
			spring.enabled = true;
		}
		
		spring.target = _heroCardCamera.transform.position;
		spring.enabled = true;
		_statePlayStarEndList = 0;
		yield break;
	}
	
	//> Search 리스트에서 객체 찾기
	public HeroInfo GetInfoFromUid ( int uid )
	{
		// Searches only the displayed, filtered list, so a hero filtered out of it returns null.
		return _heroList.Find( (info) => 
		{
			return info.uid == uid;
		});
	}
	
	//> 진화 재료 선택
	public void RefreshSelectCard()
	{
		// Re-applies the evolution selection marks on visible cards; it does nothing when the
		// evolution screen or the pool is missing.
		if( null != HeroUIStateEvolution.Instance && null != _slotList && 0 < _slotList.Count )
		{
			// 슬롯 한 화면에 들어오는 갯수만큼 갯수 Update
			for( int i = 0; i < _slotList.Count; ++i )
			{
				if( true == _slotList[i].gameObject.activeSelf )
				{
					//재료몹이면 선택한다
					if( true == HeroUIStateEvolution.Instance.IsSelectCard( _slotList[i].Info.uid ) )
					{
						_slotList[i].SelectedCard();
					}
					else
					{
						_slotList[i].UnSelectedCard();
					}
				}
			}
		}
	}

    public List<HeroInfo> GetHeroList()
    {
        if (null == _heroList)
        {
            _heroList = new List<HeroInfo>();
        }
        return _heroList;
    }
    public bool ExistHeroList(int table_id)
    {
        // Checks the displayed list only, not the full inventory.
        return _heroList.Exists((hero) => { return hero.hero_table_id == table_id; });
    }
    public int GetSlotHeroIdx(int table_id)
    {
        // The index is into the slot pool, not the hero list, and is -1 when no bound card has
        // that table id.
        return _slotList.FindIndex((slot) => { return slot.Info.hero_table_id == table_id; });
    }
    public void RemoveHeroCard(int uid)
    {
        // Acts only when the uid is both bound to a card and present in the displayed list. It
        // removes the hero, rebinds the affected cards, and updates the counts and drag state.
        if (0 < uid && _slotList != null && _slotList.Exists((slot) => { return slot.Info.uid == uid; }) && _heroList.Exists((hero) => { return hero.uid == uid; }))
        {
            int slotIndex = _slotList.FindIndex((slot) =>
            {
                return slot.Info.uid == uid;
            });
            //적은 수량이라면 슬롯을 다시 처리한다.  Refresh 이므로 Update를 강제 한다.
            if (_heroList.Count <= MaxSlot)
            {
                if (_heroList[slotIndex].uid == _slotList[slotIndex].Info.uid)
                {
                    _curLastSlot--;
                    _heroList.RemoveAt(slotIndex);
                    
                    for (int i = slotIndex; i < MaxSlot; i++)
                    {
                        if (i <= _curLastSlot)
                            _slotList[i].UpdateCard(_heroList[i]);
                        else if (i < _slotList.Count && _slotList[i].gameObject != null && _slotList[i].gameObject.activeSelf)
                            _slotList[i].gameObject.SetActive(false);
                    }                    
                }
            }
            //여기서 나왔다면 많은 수가 있는 리스트다 .
            else
            {
                int heroIndex = _heroList.FindIndex((hero) => { return hero.uid == uid; });
                _heroList.RemoveAt(heroIndex);

                // When the window was at the end, it moves back one and cards from the removed
                // slot leftward rebind to earlier heroes. Example: 20 heroes, window 9–19, remove
                // slot 4 (index 13): slots 4 to 0 get indices 12 to 8, and the window becomes
                // 8–18.
                if (_heroList.Count == _curLastSlot)
                {
                    for (int i = slotIndex; i >= 0; i--)
                    {
                        _slotList[i].UpdateCard(_heroList[--heroIndex]);
                    }
                    _curStartSlot--;
                    _curLastSlot--;
                }
                else
                {
                    // Otherwise cards from the removed slot rightward rebind to the following
                    // heroes, and the window indices stay the same.
                    for (int i = slotIndex; i < MaxSlot; i++)
                    {
                        _slotList[i].UpdateCard(_heroList[heroIndex++]);
                    } 
                }
            }

            UpdateHeroCount();
            
            int calcScale = _curLastSlot - _curStartSlot + 1;
            // Same threshold as UpdateSlotList; when dragging is switched off here, the camera is
            // also reset to the start.
            if ((7 + _checkExtendInven) < calcScale) // 최초 한화면에 들어오는 갯수
            {
                if (_heroCardCamera.scale.x == 0)
                {
                    _heroCardCamera.scale.x = 1;
                }
            }
            else if (_heroCardCamera.scale.x == 1)
            {
                _heroCardCamera.scale.x = 0;
                _heroCardCamera.transform.localPosition = new Vector3(_zeroPosition, 0.0f, 0.0f);
            }
        }
    }
    public void UpdateHeroCount()
    {
        if(_textMyHeroCount != null && _textTotalHeroCount != null && _textMyHeroCount2 != null && _textTotalHeroCount2 != null)
        {
            // Shows the owned count from HeroInven and the capacity from account info, both
            // formatted with "N0" (for example 1,200). All four labels must be present.
            string temp = HeroInven.Instance.InfoLists.Count.ToString("N0");
            _textMyHeroCount2.text = _textMyHeroCount.text = temp;
            temp = UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount.ToString("N0");
            _textTotalHeroCount2.text = _textTotalHeroCount.text = temp;
        }
    }

    //-s-145 new UI
    private void UpdateTimeNewSign() 
    {
        // Only caches the timestamp; CheckNewSign fetches it when the cache is still 0.
        _updateTimeNewSign = HeroInven.Instance.GetUpdateTimeNewSign();
    }
    private void CheckNewSign()
    {
        long createTime = 0;
        _isNewSign = false;       

        // Uses the display list, or the whole inventory when that list is empty, and stops at the
        // first hero newer than the cached time. A hero skips the check only when it is both
        // placed in a building and a party member.
        if (_updateTimeNewSign == 0 )
            UpdateTimeNewSign();
        
        HeroInfo hero = null;

        List<HeroInfo> listHero;
        if (0 < _heroList.Count)
            listHero = _heroList;
        else
            listHero = HeroInven.Instance.HeroInvenData.hero.ToList();
        for( int i=0;i < listHero.Count;++i )
        {
            //동료는 new뱃지 표시 않함.
            hero = listHero[i];
            if (0 < hero.town_object_seq && hero.IsPartyMember() )
                continue;
            
            createTime = hero.create_time;

            if (_updateTimeNewSign < createTime)
            {
                _isNewSign = true;
                return;
            }
        }
    }
    //영웅 인벤토리에 있는 영웅이 신규인지 체크
    public bool CheckNewSign(HeroInfo aHero)
    {
        // True only while some hero is new, the manager is in the team state, and this hero's
        // create_time is positive and later than the cached time.
        bool ret = false;
        if (_isNewSign && null != aHero && HeroUIConst.StateType.kTeam == HeroUIManager.Instance.GetState())
        {
            long createTime = aHero.create_time;
            if (0 < createTime && _updateTimeNewSign < createTime)
            {
                ret = true;
            }
        }
        return ret;
    }
    //-e-145 new UI
    
    
    //> 인벤토리 슬롯 확장
    public void OnClickExtendInven()
    {
        //아이템 인벤테이블을 넘기자.
        if( null != MessageBoxUI.Instance && null != ItemInven.Instance )
        {
            // The purchase box opens only when store data and its item table entry both exist, and
            // it shows the store's item count as the price.
            if( null != HeroUIManager.Instance )
            {
                _extendInvenStoreData = HeroUIManager.Instance.GetExtendInvenData();
            }
            
            if( null != _extendInvenStoreData )
            {
                ItemTableData itemData = Table<ItemTableData>.GetProperty(_extendInvenStoreData.Item_ID);
                if( null != itemData )
                {
                    MessageBoxUI.Instance.PushMessageBoxForExtendInven(_extendInvenStoreData.Sell_Item_Count);   
                }
            }
        }
    }
    
    public void OnExtendInventory()
    {
        //젤레 체크.
        if( null != UserInfo.Instance && null != UserInfo.Instance.UserInfoData && null != ShopUI.Instance && null != _extendInvenStoreData )
        {
            // Acts only when the store entry's Item_ID is 3002. If gems fall short, a buy-gem
            // prompt appears, delayed while another box is open. Otherwise the purchase is sent
            // and the cached store data is cleared here and in HeroUIManager, so another purchase
            // needs OnClickExtendInven to fetch it again.
            if( 3002 ==  _extendInvenStoreData.Item_ID ) // 추가슬롯 유효인지
            {
                if( UserInfo.Instance.UserInfoData.gem < _extendInvenStoreData.Sell_Item_Count ) ///젤레 충분한가
                {
                    if( null != MessageBoxUI.Instance )
                    {
                        if( true == MessageBoxUI.Instance.gameObject.activeSelf)
                        {
                            StopCoroutine("WaitOnExtendInventory");
                            StartCoroutine("WaitOnExtendInventory");
                        }
                        else
                        {
                            // The message box is given this GameObject and the string "BuyGem",
                            // which matches the BuyGem method below.
                            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_RandomLv_NeedGem")
                                                             , this.gameObject, "BuyGem",InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_RandomLv_Buy"));
                        }
                    }
                }
                else // 충분함. 구매 조치
                {
                    ShopUI.Instance.Send_ShopUI_Purchase( _extendInvenStoreData );
                    
                    _extendInvenStoreData = null;
                    if( null != HeroUIManager.Instance )
                    {
                        HeroUIManager.Instance.ClearExtendInvenData();
                    }                    
                }
            }
            
        }
    }
    
    private IEnumerator WaitOnExtendInventory()
    {
        // Waits one frame, then polls every 0.5 s for up to four waits, about 2 s. If the other
        // box is still open after that, it gives up without showing the prompt.
        yield return new WaitForEndOfFrame();
        int count = 0;
        while (true == MessageBoxUI.Instance.gameObject.activeSelf)
        {
            if (count++ < 4)
            {
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                yield break;
            }
        }
        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_RandomLv_NeedGem"), this.gameObject, "BuyGem", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_RandomLv_Buy"));
    }
    
    //ShopUI 에서 구매 호밍..
    public void OnPurchaseExtendInventory()
    {        
        //유저인포 갱신
        UserInfo.Instance.SendUserInfo();
        
        //아아템 해줘.        
        ItemInven.Instance.Send_C2S_Item_Inven();                
        
        // Both refresh requests go out first, and the coroutine waits for the item inventory to
        // report its update.
        StopCoroutine( "WaitPurchaseExtendInventory" );
        StartCoroutine( "WaitPurchaseExtendInventory" );
    }
    
    private IEnumerator WaitPurchaseExtendInventory()
    {
        // Once ItemInven reports the update, OnEnable runs again so the layout takes the
        // owned-extension branch, a confirmation is shown, and the counts are refreshed.
        while( false == ItemInven.Instance.IsUpdate )
        {
            yield return new WaitForSeconds( 0.1f );
        }
        
        OnEnable();
        
        //화면 표시.
        if( null != MessageBoxUI.Instance )
        {
            String getStr = InGameMessageTable.GetPropertyFromLanguage("HeroListUI_PurchaseExtendInven");
            if( false == String.IsNullOrEmpty( getStr ) )
            {
                MessageBoxUI.Instance.PushMessageBox( getStr );
            }
        }
        
        //추가슬롯을 살수 있는 지 체크
        if( null != UserInfo.Instance && null != UserInfo.Instance.UserInfoData && null != UserInfo.Instance.UserInfoData.accountInfo )
        {
            // Called before UpdateHeroCount so the capacity label reads the account info after
            // this call.
            UserInfo.Instance.UserInfoData.accountInfo.UpdateInvenCountBefore();
            UpdateHeroCount();
        }
    }
    
    public void BuyGem()
    {
        // Opens the shop's gem purchase through ShopUI's top jewel button.
        if( null != ShopUI.Instance )
        {
            ShopUI.Instance.OnClickTopJewelButton();
        }
    }
}
