/*
 * Shows the player's heroes as a scrolling grid of cards, reusing a fixed pool of 20 card objects
 * (4 columns by 5 rows) instead of creating one per hero. A nested criteria object holds the card
 * mode, filters and sort settings. UpdateHeroList asks it for the ordered hero uids and fills the
 * pool from _curStartHeroSlot onward, after which Update recycles whole rows as the draggable
 * camera passes a threshold. Each Show variant calls Show, then SetupHeroCardType, which resets
 * every filter before the variant sets its own, then restarts ToggleHeroInven to reload the list
 * or switch on the matching sort toggle. The sort, order and direction buttons edit the same
 * criteria and reload.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



public class HeroListUI : MonoBehaviour {
	
	/// <summary>
	/// Pool width; the pool holds MAX_HERO_SLOT_X * MAX_HERO_SLOT_Y = 20 cards in row-major order.
	/// </summary>
	private const int MAX_HERO_SLOT_X = 4;
	private const int MAX_HERO_SLOT_Y = 5;
	/// <summary>
	/// Three full rows (12 heroes); lists no longer than this get vertical dragging switched off.
	/// </summary>
	private const int HERO_SLOT_FIX_SIZE = MAX_HERO_SLOT_X * 3;
	
	/// <summary>
	/// Created by the constructor through SetCreteria, so every Show variant can write to it
	/// without a null check.
	/// </summary>
	private HeroListUI.HeroListCriteria _criteria = null;
	public GameObject _slotHeroRoot;
	public GameObject _prefabHeroCard;
	public GameObject _objHeroSlotFirstPos;
	public GameObject _objHeroSlotSecondPos;
	public GameObject _objHeroSlotThirdPos;

	/// <summary>
	/// Pixel distances between neighbouring cards, taken from the anchor objects in
	/// CreateBasicHeroCard and truncated to whole numbers; they are 0 until the pool is built.
	/// </summary>
	private int _heroCardGapX;
	private int _heroCardGapY;
	
	public UIDraggableCamera _scrollHeroCamera;
	
	/// <summary>
	/// Hero uids in display order, as returned by the criteria minus any removed uids; null until
	/// the first UpdateHeroList.
	/// </summary>
	private List<int> _heroList = null;
	/// <summary>
	/// Guards Update so rows are not recycled while UpdateHeroList rebuilds the pool.
	/// </summary>
	private bool _isUpdateHeroList = false;
	/// <summary>
	/// Index in _heroList shown by the first pooled card, and index of the last hero actually
	/// shown; pooled cards past the data are hidden.
	/// </summary>
	private int _curStartHeroSlot = 0;
	private int _curLastHeroSlot = 0;
	
	public UIToggle[] _tglSortBtns = null;
	/// <summary>
	/// Pool order is display order: entry i sits at column i % 4 and row i / 4 below the first
	/// anchor.
	/// </summary>
	private List<ManageHeroCard> _slotHeroList = new List<ManageHeroCard>();
	
	/// <summary>
	/// Uids drawn as selected; IsSelectCard checks it each time a card gets new data, so selection
	/// survives recycling.
	/// </summary>
	private int[] _selectCards = null;
	public int[] SelectCards {
		get{ return _selectCards; }
		set{ _selectCards = value; }
	}
	
	public UILabel _lblHeroOrderGroup;
	public UILabel _lblHeroOrderDescend;
	public UILabel _lblHeroCount;
	public UILabel _txtHeroListTitle;
	public GameObject _btnGrade;
	public GameObject _btnGradeSort;

	/// <summary>
	/// Unity runs OnEnable before Start, so on the first activation ShowScrollCamera still sees a
	/// null _camScroll and does nothing.
	/// </summary>
	void Start(){
		if(_camScroll == null && _scrollHeroCamera != null){
			_camScroll = _scrollHeroCamera.GetComponent<Camera>();
		}
	}
	
	/// <summary>
	/// Localization runs only on the first Show.
	/// </summary>
	private bool _isFirstShow = true;
	
	private void Localization()
	{
		_txtHeroListTitle.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListTitle");
	}

	/// <summary>
	/// Builds the default criteria as soon as the component object is created.
	/// </summary>
	private HeroListUI()
	{
		this.SetCreteria();
	}

	/// <summary>
	/// Window recycling: at most one row moves down and one row moves up per frame, each time
	/// shifting the camera by one row in the opposite direction so the visible cards stay where
	/// they are.
	/// </summary>
	void Update(){
		if(_isUpdateHeroList){
			// Rows filled up to the last shown hero versus total rows needed; for 30 heroes with
			// _curLastHeroSlot 19 that is 5 versus 8, so more rows remain below.
			int topSlotCount = (int)System.Math.Ceiling((double)(_curLastHeroSlot + 1) / MAX_HERO_SLOT_X);
			int slotCount = (int)System.Math.Ceiling((double)_heroList.Count / MAX_HERO_SLOT_X);

			if(topSlotCount < slotCount){
				// Fires once the camera has scrolled two rows down; with a gap of 150 that is y <=
				// -300, after which the camera returns to -150.
				if(_scrollHeroCamera.transform.localPosition.y <= (-_heroCardGapY * (MAX_HERO_SLOT_Y - 3))){
					_scrollHeroCamera.transform.localPosition = new Vector3(0.0f , _scrollHeroCamera.transform.localPosition.y + _heroCardGapY , 0.0f);
					
					// Moves the top row's four cards to the tail and feeds them the next heroes;
					// _curStartHeroSlot always advances by a full row.
					for(int i = 0; i < MAX_HERO_SLOT_X; ++i){
						ManageHeroCard topCard = _slotHeroList[0];
						_slotHeroList.RemoveAt(0);
						_curStartHeroSlot++;
						
						if(_curLastHeroSlot + 1 < _heroList.Count){
							_curLastHeroSlot++;
							
							topCard.UpdateCard(_heroList[_curLastHeroSlot]);
							topCard.SelectCard(this.IsSelectCard(topCard.Uid));
							topCard.SkillUp(topCard._heroCardType == ManageHeroCard.HeroCardType.kHeroEnchantList 
							 && _criteria.BaseHeroGroup == topCard.HeroKind);
							_slotHeroList.Add(topCard);
							
							topCard.Show();
						}else{
							_slotHeroList.Add(topCard);
							topCard.Hide();
						}
					}
					
					// Re-lays out every card from its new pool index, since the list order
					// changed.
					for(int i = 0; i < _slotHeroList.Count; ++i){
						if(_slotHeroList[i] != null){
							_slotHeroList[i].transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + ((i % MAX_HERO_SLOT_X) * _heroCardGapX) 
							                                                      , _objHeroSlotFirstPos.transform.localPosition.y - ((i / MAX_HERO_SLOT_X) * _heroCardGapY)
							                                                      , _objHeroSlotFirstPos.transform.localPosition.z);
							
						}
					}
					
					// Scale y of zero blocks vertical dragging on the NGUI draggable camera.
					if(_heroList.Count > HERO_SLOT_FIX_SIZE){
						_scrollHeroCamera.scale.y = 1.0f;
					}else{
						_scrollHeroCamera.scale.y = 0.0f;
					}
				}
			}
			
			// Rows of data above the window; the upward branch needs at least one and fires when
			// the camera is within one row of the top.
			int bottomSlotCount = (int)System.Math.Ceiling((double)(_curStartHeroSlot) / MAX_HERO_SLOT_X);
			
			if(bottomSlotCount > 0){
				if(_scrollHeroCamera.transform.localPosition.y >= -_heroCardGapY){
					_scrollHeroCamera.transform.localPosition = new Vector3(0.0f , _scrollHeroCamera.transform.localPosition.y - _heroCardGapY , 0.0f);
					
					// Heroes in a partly filled final row; 30 heroes give 30 % 4 = 2.
					int lastHeroCount = _heroList.Count % MAX_HERO_SLOT_X;
					for(int i = 0; i < MAX_HERO_SLOT_X; ++i){
						// When the window holds the partial final row, the removed tail row
						// carries only lastHeroCount real heroes, so the last index drops by that
						// many (2 for 30 heroes) while the start drops by a full 4.
						if(topSlotCount == slotCount && lastHeroCount > 0){
							if(i < lastHeroCount){
								ManageHeroCard bottomCard = _slotHeroList[_slotHeroList.Count - 1];
								_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
								_curStartHeroSlot--;
								_curLastHeroSlot--;
								
								bottomCard.UpdateCard(_heroList[_curStartHeroSlot]);
								bottomCard.SelectCard(this.IsSelectCard(bottomCard.Uid));
								bottomCard.SkillUp(bottomCard._heroCardType == ManageHeroCard.HeroCardType.kHeroEnchantList 
							 		&& _criteria.BaseHeroGroup == bottomCard.HeroKind);
								_slotHeroList.Insert(0 ,bottomCard);
								
								bottomCard.Show();
							}else{
								ManageHeroCard bottomCard = _slotHeroList[_slotHeroList.Count - 1];
								_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
								_curStartHeroSlot--;
								
								bottomCard.UpdateCard(_heroList[_curStartHeroSlot]);
								bottomCard.SelectCard(this.IsSelectCard(bottomCard.Uid));
								bottomCard.SkillUp(bottomCard._heroCardType == ManageHeroCard.HeroCardType.kHeroEnchantList 
							 		&& _criteria.BaseHeroGroup == bottomCard.HeroKind);
								_slotHeroList.Insert(0 ,bottomCard);
								
								bottomCard.Show();
							}
						}else{
							// Full final row: start and last both move back by one per card.
							ManageHeroCard bottomCard = _slotHeroList[_slotHeroList.Count - 1];
							_slotHeroList.RemoveAt(_slotHeroList.Count - 1);
							_curStartHeroSlot--;
							_curLastHeroSlot--;
							
							bottomCard.UpdateCard(_heroList[_curStartHeroSlot]);
							bottomCard.SelectCard(this.IsSelectCard(bottomCard.Uid));
							bottomCard.SkillUp(bottomCard._heroCardType == ManageHeroCard.HeroCardType.kHeroEnchantList 
							 && _criteria.BaseHeroGroup == bottomCard.HeroKind);
							_slotHeroList.Insert(0 ,bottomCard);
							
							bottomCard.Show();
						}
					}
					
					for(int i = 0; i < _slotHeroList.Count; ++i){
						if(_slotHeroList[i] != null){
							_slotHeroList[i].transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + ((i % MAX_HERO_SLOT_X) * _heroCardGapX) 
							                                                      , _objHeroSlotFirstPos.transform.localPosition.y - ((i / MAX_HERO_SLOT_X) * _heroCardGapY)
							                                                      , _objHeroSlotFirstPos.transform.localPosition.z);
							
						}
					}
					if(_heroList.Count > HERO_SLOT_FIX_SIZE){
						_scrollHeroCamera.scale.y = 1.0f;
					}else{
						_scrollHeroCamera.scale.y = 0.0f;
					}
				}
			}
		}
	}
	
	private void OnEnable()
	{
		ShowScrollCamera();
	}

	/// <summary>
	/// Builds the card pool on first use, clears selections and matches the order label to the
	/// criteria before activating.
	/// </summary>
	public void Show(){

		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		if(_slotHeroList.Count == 0){
			CreateBasicHeroCard();
		}
		//hero_enchant_ui,hero_mix_ui 전용변수
		SelectCards = null;
		
		// Only grade and level orders have a label text; any other order leaves the label as it
		// was.
		if(_criteria != null){
			if(_criteria.OrderType == HeroOrderTypeEnum.kGrade){
				if(_lblHeroOrderGroup != null){
					_lblHeroOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderGrade");
				}
			}else if(_criteria.OrderType == HeroOrderTypeEnum.kLevel){
				if(_lblHeroOrderGroup != null){
					_lblHeroOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderLevel");
				}
			}
		}
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Enchant mode: SetupHeroCardType resets the filters, then the coroutine loads with the
	/// current sort toggle.
	/// </summary>
	public void ShowEnchant(){
		this.Show();
		this.SetupHeroCardType(ManageHeroCard.HeroCardType.kHeroEnchantList);
		
		StopCoroutine("ToggleHeroInven");
		StartCoroutine("ToggleHeroInven");
	}
	public void ShowSkillEnchant(int heroKind){
		this.Show();
		this.SetupHeroCardType(ManageHeroCard.HeroCardType.kHeroEnchantList);
		// Set after SetupHeroCardType, which would otherwise reset them to false and 0.
		_criteria.IsOnlySkillEnchant = true;
		_criteria.HeroKind = heroKind;
		
		StopCoroutine("ToggleHeroInven");
		StartCoroutine("ToggleHeroInven");
	}
	/// <summary>
	/// Reloads with the current criteria and scroll position.
	/// </summary>
	public void RefreshEnchant(){
		UpdateHeroList();
	}
	
	/// <summary>
	/// Mix restrictions come from the mix table row and are likewise set after the reset.
	/// </summary>
	public void ShowMix(HeroMixTableData mixData){
		this.Show();
		this.SetupHeroCardType(ManageHeroCard.HeroCardType.kHeroMixList);
		_criteria.RestrictGrade = mixData.HeroStep;
		_criteria.RestrictLevel = mixData.HeroLevel;
		_criteria.RestrictEnchant = mixData.HeroUpgrade;
		
		StopCoroutine("ToggleHeroInven");
		StartCoroutine("ToggleHeroInven");
	}
	
	/// <summary>
	/// Ignored entirely unless a callback is given and the grade is positive.
	/// </summary>
	public void ShowEvolution(ManageHeroCard.AfterClickCard clickCardDel , int grade){
		if(clickCardDel != null && grade > 0){
			this.Show();
			// Stored on ManageHeroCard as a static, so it applies to every card, not just this
			// list.
			ManageHeroCard.AfterClickCardDel = clickCardDel;
			this.SetupHeroCardType(ManageHeroCard.HeroCardType.kHeroEvolutionList);
			_criteria.RestrictGrade = grade;
			
			StopCoroutine("ToggleHeroInven");
			StartCoroutine("ToggleHeroInven");
		}
	}
	
	/// <summary>
	/// The target hero id is set after the reset in SetupHeroCardType.
	/// </summary>
	public void ShowTranscendence(int _heroTid)
	{
		this.Show();
		this.SetupHeroCardType(ManageHeroCard.HeroCardType.kHeroTranscendenceList);
		_criteria.HeroID = _heroTid;
		
		StopCoroutine("ToggleHeroInven");
		StartCoroutine("ToggleHeroInven");
	}

	public void Hide(){
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Only fills in defaults when no criteria exist yet: all sort types, grade order, descending.
	/// </summary>
	private void SetCreteria()
	{
		if(_criteria == null){
			_criteria = new HeroListUI.HeroListCriteria();
			_criteria.HeroListCardType = ManageHeroCard.HeroCardType.kUnknown;
			_criteria.SortType = HeroSortTypeEnum.kAll;
			_criteria.OrderType = HeroOrderTypeEnum.kGrade;
			_criteria.IsDescend = true;
		}
	}
	
	/// <summary>
	/// A null array is ignored, so this call cannot clear an earlier removal list.
	/// </summary>
	public void SetRemoveUID(int[] removes)
	{
		if(removes != null && _criteria != null){
			_criteria.RemoveUID = removes;
		}
	}
	
	/// <summary>
	/// Gaps come from the first anchor against the second (x) and third (y); without all anchors
	/// and the camera they stay 0 and the cards stack.
	/// </summary>
	private void CreateBasicHeroCard()
	{
		if(_objHeroSlotFirstPos != null && _objHeroSlotSecondPos != null && _objHeroSlotThirdPos != null && _scrollHeroCamera != null){
			_heroCardGapX = (int)System.Math.Abs(_objHeroSlotFirstPos.transform.localPosition.x - _objHeroSlotSecondPos.transform.localPosition.x);
			_heroCardGapY = (int)System.Math.Abs(_objHeroSlotFirstPos.transform.localPosition.y - _objHeroSlotThirdPos.transform.localPosition.y);
		}
		
		int itemNumberUI = 0;
		for(int j = 0; j < MAX_HERO_SLOT_Y ; ++j){
			for(int i = 0; i < MAX_HERO_SLOT_X; ++i){
				GameObject heroCard = NGUITools.AddChild(_slotHeroRoot , _prefabHeroCard);
				heroCard.name = string.Format("{0}ManageItemCard" , itemNumberUI++);
				ManageHeroCard card = heroCard.GetComponent<ManageHeroCard>();
				if(card != null){
					card._heroCardType = ManageHeroCard.HeroCardType.kHeroInvenList;
					card.SetScrollCamera(_scrollHeroCamera);
					// Cards start in inventory mode and hidden, at column i and row j below the
					// first anchor.
					card.transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (_heroCardGapX * i) , _objHeroSlotFirstPos.transform.localPosition.y - (_heroCardGapY * j) , _objHeroSlotFirstPos.transform.localPosition.z);
					_slotHeroList.Add(card);
					card.Hide();
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the pool contents from the criteria, keeping the current scroll window when
	/// possible.
	/// </summary>
	private void UpdateHeroList()
	{
			_isUpdateHeroList = false;
			_heroList = _criteria.GetList();
			
			// Only positive uids are removed; List.Remove drops the first match.
			if(_criteria.RemoveUID != null && _criteria.RemoveUID.Length > 0){
				for(int i = 0 ; i < _criteria.RemoveUID.Length ; ++i){
					if(_criteria.RemoveUID[i] > 0){
						_heroList.Remove(_criteria.RemoveUID[i]);
					}
				}
			}
				
				
			int startHeroListNumber = _curStartHeroSlot;//refresh 되는 배경번호
			int endHeroListNumber = startHeroListNumber + MAX_HERO_SLOT_X * MAX_HERO_SLOT_Y;//refresh 되는 끝배경번호
			
			// When the window runs past the data, steps back one row at a time; for 24 heroes and
			// start 12 the end goes 32, 28, 24, stopping at start 4 so all 20 cards are filled.
			if(startHeroListNumber >= MAX_HERO_SLOT_X && endHeroListNumber > _heroList.Count){
				//MAX UI 슬롯 이상데이터를 가진경우 + 업데이트 끝 배경번호가 히어로배열보다 클경우 마지막 데이터만 업데이트
				//시작번호가 줄어듬 , 업데이트 끝 배경번호 역시 줄어들지 않으면 처음부터 시작해게됨
				do{
					startHeroListNumber = startHeroListNumber - MAX_HERO_SLOT_X;
					endHeroListNumber = startHeroListNumber + MAX_HERO_SLOT_X * MAX_HERO_SLOT_Y;
					if(endHeroListNumber == _heroList.Count){
						if(startHeroListNumber < 0){
							startHeroListNumber = 0;
						}
						_curStartHeroSlot = startHeroListNumber;
					}else if(endHeroListNumber > _heroList.Count){
						_curStartHeroSlot = startHeroListNumber;
					}
				}while(startHeroListNumber > 0 && endHeroListNumber > _heroList.Count);
			}

			// Cards are filled with consecutive heroes from _curStartHeroSlot; the rest are
			// hidden.
			_curLastHeroSlot = _curStartHeroSlot - 1;
			if(_heroList != null){
				for(int i = 0; i < _slotHeroList.Count; ++i){
					if(i < _heroList.Count && _curLastHeroSlot + 1 < _heroList.Count){
						_curLastHeroSlot++;
						_slotHeroList[i].UpdateCard(_heroList[_curLastHeroSlot]);
						_slotHeroList[i].Show();
						_slotHeroList[i].SelectCard(this.IsSelectCard(_slotHeroList[i].Uid));
		
						_slotHeroList[i].SkillUp(_slotHeroList[i]._heroCardType == ManageHeroCard.HeroCardType.kHeroEnchantList 
							 && _criteria.BaseHeroGroup == _slotHeroList[i].HeroKind);
					} else {
						_slotHeroList[i].Hide();
					}
				}
			}
			
			// Over 12 heroes dragging stays on, but with at most 16 (four rows) the camera is
			// pulled back to one row down if it sits farther; otherwise dragging is off and the
			// camera is returned to the origin.
			if(_heroList.Count > HERO_SLOT_FIX_SIZE){
				_scrollHeroCamera.scale.y = 1.0f;
				// The spring animation is switched off so it cannot move the camera away from the
				// snapped position.
				if(_heroList.Count <= (HERO_SLOT_FIX_SIZE + MAX_HERO_SLOT_X) ){
					if(System.Math.Abs(_scrollHeroCamera.transform.localPosition.y) > _heroCardGapY && _scrollHeroCamera != null){
						SpringPosition scrollPosition = _scrollHeroCamera.GetComponent<SpringPosition>();
						if(scrollPosition != null){
							scrollPosition.enabled = false;
						}
						_scrollHeroCamera.transform.localPosition = new Vector3(0.0f, -_heroCardGapY, 0.0f);
					}	
				}
			}else{
				_scrollHeroCamera.scale.y = 0.0f;
				
				if(System.Math.Abs(_scrollHeroCamera.transform.localPosition.y) != 0f && _scrollHeroCamera != null){
					SpringPosition scrollPosition = _scrollHeroCamera.GetComponent<SpringPosition>();
					if(scrollPosition != null){
						scrollPosition.enabled = false;
					}
					_scrollHeroCamera.transform.localPosition = Vector3.zero;
				}
			}
		
			//히어로 슬롯 카운트업데이트
			if(_lblHeroCount != null){
				// Shows the list size against the account's hero inventory limit.
				_lblHeroCount.text = string.Format("{0}/{1}", _heroList == null ? 0 : _heroList.Count , UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount);
			}
			// Re-enables row recycling in Update now that the indices match the pool.
			_isUpdateHeroList = true;
	}
	
	public void RefreshHeroList()
	{
		this.UpdateHeroList();
	}
	
	/// <summary>
	/// Only redraws a hero whose card is currently in the pool; heroes outside the window get fresh
	/// data when recycled.
	/// </summary>
	public void RefreshHeroCard(int uid)
	{
		if(_heroList.Count > 0 && _heroList.Contains(uid)){
			ManageHeroCard card = _slotHeroList.Find(data => data.Uid == uid);
			if(card != null){
				card.RefreshCard();
				card.SelectCard(this.IsSelectCard(uid));
			}
		}
	}
	
	/// <summary>
	/// Changes only the card's look; a later recycle reapplies IsSelectCard and overrides it unless
	/// _selectCards also has the uid.
	/// </summary>
	public void SelectHeroCard(int _uid, bool _active)
	{
		if(_heroList.Count > 0 && _heroList.Contains(_uid)){
			ManageHeroCard card = _slotHeroList.Find(data => data.Uid == _uid);
			if(card != null){
				card.SelectCard(_active);
			}
		}
	}
	
	/// <summary>
	/// Runs only with exactly six toggles and a non-zero sort type; the toggle index is the sort
	/// type value minus 2.
	/// </summary>
	private IEnumerator ToggleHeroInven()
	{
		if(_tglSortBtns != null && _tglSortBtns.Length == 6 
		   && _tglSortBtns.Length >= ((int)_criteria.SortType - 2) && (int)_criteria.SortType != 0){
			if(!_tglSortBtns[(((int)_criteria.SortType) - 2)].value){
				// Waits one fixed update before switching the toggle on; this branch does not
				// itself reset or reload the list.
				yield return new WaitForFixedUpdate();
				_tglSortBtns[(((int)_criteria.SortType) - 2)].value = true;
			}else{
				// The toggle is already on, so the list is reset to the top and reloaded directly.
				this.ResetScroll();
				this.UpdateHeroList();
			}
		}
	}
	
	/// <summary>
	/// Turning a toggle off does nothing; turning one on sets its sort type, scrolls to the top and
	/// reloads.
	/// </summary>
	public void OnClickHeroToggle(UIToggle toggle)
	{
		if(_tglSortBtns[0] == toggle){
			if(toggle.value){
				_criteria.SortType = HeroSortTypeEnum.kAttack;
				this.ResetScroll();
				this.UpdateHeroList();
			}
		}else if(_tglSortBtns[1] == toggle){
			if(toggle.value){
				_criteria.SortType = HeroSortTypeEnum.kDefense;
				this.ResetScroll();
				this.UpdateHeroList();
			}
		}else if(_tglSortBtns[2] == toggle){
			if(toggle.value){
				_criteria.SortType = HeroSortTypeEnum.kSupport;
				this.ResetScroll();
				this.UpdateHeroList();
			}
		}else if(_tglSortBtns[3] == toggle){
			if(toggle.value){
				_criteria.SortType = HeroSortTypeEnum.kAllround;
				this.ResetScroll();
				this.UpdateHeroList();
			}
		}else if(_tglSortBtns[4] == toggle){
			if(toggle.value){
				_criteria.SortType = HeroSortTypeEnum.kAll;
				this.ResetScroll();
				this.UpdateHeroList();
			}
		}else if(_tglSortBtns[5] == toggle){
			if(toggle.value){
				_criteria.SortType = HeroSortTypeEnum.kMaterial;
				this.ResetScroll();
				this.UpdateHeroList();
			}
		}
	}
	
	/// <summary>
	/// Ignored while the order value is 0; otherwise advances to the next order, wrapping kTid back
	/// to kGrade, and reloads without resetting the scroll.
	/// </summary>
	public void OnClickHeroOrderGroup()
	{
		if((int)_criteria.OrderType != 0){
			// Only kGrade and kLevel are applied; any other next value leaves the order unchanged,
			// though the list still reloads.
			HeroOrderTypeEnum orderType = _criteria.OrderType + 1;
			if(orderType == HeroOrderTypeEnum.kTid){
				orderType = HeroOrderTypeEnum.kGrade;
			}
			
			if(orderType == HeroOrderTypeEnum.kGrade){
				_criteria.OrderType = orderType;
				if(_lblHeroOrderGroup != null){
					_lblHeroOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderGrade");
				}
			}else if(orderType == HeroOrderTypeEnum.kLevel){
				_criteria.OrderType = orderType;
				if(_lblHeroOrderGroup != null){
					_lblHeroOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgOrderLevel");
				}
			}
			
			this.UpdateHeroList();
		}
	}
	
	/// <summary>
	/// Flips the sort direction, shows the matching arrow and reloads in place.
	/// </summary>
	public void OnClickHeroOrderDescend()
	{
		if(_criteria.IsDescend){
			_criteria.IsDescend = false;
			if(_lblHeroOrderDescend != null){
				_lblHeroOrderDescend.text = "▼";
			}
		}else{
			_criteria.IsDescend = true;
			if(_lblHeroOrderDescend != null){
				_lblHeroOrderDescend.text = "▲";
			}
		}
		
		this.UpdateHeroList();
	}
	
	/// <summary>
	/// Stops any spring animation first so it cannot drag the camera off the origin, then rewinds
	/// the window to the first hero.
	/// </summary>
	private void ResetScroll()
	{
		if(_scrollHeroCamera != null){
			SpringPosition scrollPosition = _scrollHeroCamera.GetComponent<SpringPosition>();
			if(scrollPosition != null){
				scrollPosition.enabled = false;
			}
			_curStartHeroSlot = 0;
			_scrollHeroCamera.transform.localPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Mix mode hides the grade buttons; every other mode shows them.
	/// </summary>
	private void SetupHeroCardType(ManageHeroCard.HeroCardType cardType)
	{
		_btnGrade.SetActive(true);
		_btnGradeSort.SetActive(true);
		
		if(cardType == ManageHeroCard.HeroCardType.kHeroMixList){
			_btnGrade.SetActive(false);
			_btnGradeSort.SetActive(false);
		}
		
		
		// Switches every pooled card to the new mode and resets all filters and restrictions to
		// their defaults.
		if((int)cardType != 0 || (cardType != ManageHeroCard.HeroCardType.kHeroInvenList && _slotHeroList.Count > 0)){
			_criteria.HeroListCardType = cardType;
			
			for(int i = 0 ; i < _slotHeroList.Count ; ++i){
				if(_slotHeroList[i] != null){
					_slotHeroList[i]._heroCardType = cardType;
				}
			}
			
			_criteria.IsRemoveLock = false;
			_criteria.IsRemoveTeam = false;
			_criteria.IsOnlySkillEnchant = false;
			_criteria.IsHeroMix = false;
			_criteria.IsHeroEvolution = false;
			_criteria.IsHeroTranscendence = false;
			
			_criteria.HeroID = 0;
			_criteria.HeroKind = 0;
			_criteria.RestrictGrade = 0;
			_criteria.RestrictLevel = 0;
			_criteria.RestrictEnchant = 0;
			
			// Material-choosing modes leave out locked heroes and heroes in a team; mix, evolution
			// and transcendence each add their own flag, enchant adds none.
			if(cardType == ManageHeroCard.HeroCardType.kHeroEnchantList || cardType == ManageHeroCard.HeroCardType.kHeroMixList || cardType == ManageHeroCard.HeroCardType.kHeroEvolutionList || cardType == ManageHeroCard.HeroCardType.kHeroTranscendenceList){
				_criteria.IsRemoveLock = true;
				_criteria.IsRemoveTeam = true;
				
				if(cardType == ManageHeroCard.HeroCardType.kHeroEnchantList){
					
				}else if(cardType == ManageHeroCard.HeroCardType.kHeroMixList){
					_criteria.IsHeroMix = true;
				}else if(cardType == ManageHeroCard.HeroCardType.kHeroEvolutionList){
					_criteria.IsHeroEvolution = true;
				}
				else if(cardType == ManageHeroCard.HeroCardType.kHeroTranscendenceList){
					_criteria.IsHeroTranscendence = true;
				}
			}
		}
	}

	
	/// <summary>
	/// True only for a positive uid found among the positive entries of _selectCards; null or empty
	/// selections give false.
	/// </summary>
	private bool IsSelectCard(int uid)
	{
		bool isSelect = false;
		if(uid > 0 && _selectCards != null && _selectCards.Length > 0){
			for(int i = 0; i < _selectCards.Length; ++i){
				if(_selectCards[i] > 0 && _selectCards[i] == uid){
						isSelect = true;
				}
			}
		}
		return isSelect;
	}
	
	/// <summary>
	/// List-specific criteria on top of HeroManageCriteria: card mode, uids to leave out, and the
	/// hero kind of the first removed uid.
	/// </summary>
	public class HeroListCriteria : HeroManageCriteria 
	{
		private ManageHeroCard.HeroCardType _heroListType;
		private int[] _removeUID; 
		private int _baseHeroGroup;
		
		public HeroListCriteria() 
		{
		}

		public ManageHeroCard.HeroCardType HeroListCardType
		{
			get{return _heroListType;}
			set{_heroListType = value;}
		}
		
		
		/// <summary>
		/// Setting the array also works out BaseHeroGroup from the first uid's table data; a null
		/// or empty array, a non-positive first entry or an unknown hero gives 0.
		/// </summary>
		public int[] RemoveUID
		{
			get{return _removeUID;}
			set{
				_removeUID = value;
				
				if(value != null && value.Length > 0 && value[0] > 0){
					HeroInfo removeHeroInfo = HeroInven.Instance.GetHeroInfo(value[0]);
					if(removeHeroInfo != null && removeHeroInfo.tableData != null){
						_baseHeroGroup = removeHeroInfo.tableData.HeroKind;
					}else{
						_baseHeroGroup = 0;
					}
				}else{
					_baseHeroGroup = 0;
				}
			}
		}
		
		public int BaseHeroGroup
		{
			get{return _baseHeroGroup;}
		}
}
	
	
	/// <summary>
	/// Camera component of _scrollHeroCamera, fetched in Start.
	/// </summary>
	private Camera _camScroll;
	
	/// <summary>
	/// Only changes the enabled flag when it differs, and does nothing before Start has found the
	/// camera.
	/// </summary>
	public void ShowScrollCamera(){
		if(_camScroll != null && _camScroll.enabled == false){
			_camScroll.enabled = true;
		}
	}
	public void HideScrollCamera(){
		if(_camScroll != null && _camScroll.enabled == true){
			_camScroll.enabled = false;
		}
	}
}
