/*
 * Shows the player's unequipped items as a two-column grid of cards that scrolls through a fixed
 * pool of card objects, with one tab per item category. Show and the tab handlers reset the scroll
 * window and rebuild _itemList. UpdateItemList does this for the first fill and RefreshCard for
 * later ones; both then write items from _curLastSlot onward into the pooled cards. Each frame,
 * Update recycles rows at the top or bottom as the camera drags, and moves the camera by one row
 * so the content stays in place. The same rebuild also sets the per-tab new badges from
 * creation-time snapshots and reports the inventory count. The remaining methods cover the
 * extend-inventory purchase flow.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class HeroUIEquipList : HeroUIEquipBase
{
	/// <summary>
	/// Single live instance, set in Awake; any later copy destroys its own GameObject.
	/// </summary>
	public static HeroUIEquipList Instance;

	/// <summary>
	/// Pool size is 12 cards, which is six rows of two. MaxViewSlot is the item count above which
	/// dragging is enabled, and MaxSlotLength is the number of columns, so cards are recycled two
	/// at a time.
	/// </summary>
	private const int MaxSlot			= 12;
	private const int MaxViewSlot		= 4;
	private const int MaxSlotLength		= 2;

	/// <summary>
	/// Tab ids double as _equipListState values and as indexes into _toggles and
	/// _spriteTabNewSings, so those arrays must follow this order.
	/// </summary>
	public const int AllList			= 0;
	public const int WeaponList			= 1;
	public const int ArmorList			= 2;
	public const int AccessoryList		= 3;
	public const int ElementalList		= 4;
	public const int PotionList			= 5;

	public UILabel[]			_staticLabels;
	public UILabel				_itemInvenCount;

	private bool				_isFirstShow = false;
	public UILabel[]			_toggleLabels;
    public UIDraggableCamera	_scrollCamera;
    public UIDragCamera			_dragCamera;
	public SpringPosition		_springPosition;

    public UIButton             _itemMixButton;

	/// <summary>
	/// -1 means no tab has been chosen yet, which makes Show and OnClickAllList take the
	/// UpdateItemList path instead of RefreshCard.
	/// </summary>
	public int _equipListState = -1;
	private ItemTypeEnum		_sortType			= ItemTypeEnum.kNone;

	public UILabel				_lblInvenCount;

	public GameObject			_slotRoot;
	public GameObject			_slotPrefab;
	private float				_prefabHeight;
	private float				_prefabWidth;
	/// <summary>
	/// _curStartSlot is the _itemList index shown by the first pooled card and _curLastSlot is one
	/// past the index of the last filled card; RefreshCard refills from _curStartSlot and Update
	/// slides both.
	/// </summary>
	private int					_curStartSlot;
	private int					_curLastSlot;
	/// <summary>
	/// Holds the same dictionary object as ItemInven.Instance.InfoLilsts once Show assigns it, so
	/// changes through either reference affect both.
	/// </summary>
	private Dictionary<int,ItemInfo> _itemInven				= null;

	public HeroUIEquipListPopup _itemPopup					= null;
	private int					_selectItemUid				= 0;

	public UIToggle[]			_toggles;

	private bool _isFirstLocalization						= true;

	private List<GameObject>	_itemSlots					= new List<GameObject>();
	private List<HeroItemCard>	_slotList					= new List<HeroItemCard>();
	private List<ItemInfo>		_itemList					= new List<ItemInfo>();

	/// <summary>
	/// Snapshot of per-category last-seen times, indexed 0 to 4 as weapon, armor, accessory,
	/// attribute and buff; items created later than their entry get a new badge.
	/// </summary>
	private long[]				_updateTimeNewSigns			= null;
	private bool				_isNewSign					= false;
	public UISprite[]			_spriteTabNewSings;
	private bool				_isEnoughSpace				= false;

	public UIButton				_btnSortGrade;
	public UISprite				_spriteSortGradeArrow;
	private bool				_isForwardSortGrade			= true;

	private StoreBaseTableData	_extendInvenStoreData		= null;
	public UISprite				_btnExtendInven;


    public int GetEquipListState { get { return _equipListState; } }
	public bool IsNewSign { get { return _isNewSign; } }
	public bool IsEnoughSpace { get { return _isEnoughSpace; } }

	#region MonoBehaviour Functions
	void Awake()
	{
		// A second copy removes itself so that Instance keeps pointing at the first one.
		if (Instance) 
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}

	void OnEnable()
	{
		// The extend button is offered only while the inventory is not yet extended and the
		// manager supplies a store entry; WaitPurchaseExtendInventory calls this again after a
		// purchase so the button hides.
		if ( HeroUIManager.Instance != null && ItemInven.Instance.IsExtendInventory == false )
		{
			_extendInvenStoreData = HeroUIManager.Instance.GetExtendInvenData();
		}
		else
		{
			_extendInvenStoreData = null;
		}

		if ( _btnExtendInven != null )
		{
			if ( _extendInvenStoreData != null )
			{
				if ( _btnExtendInven.gameObject.activeSelf == false )
				{
					_btnExtendInven.gameObject.SetActive(true);
				}
			}
			else
			{
				if ( _btnExtendInven.gameObject.activeSelf == true )
				{
					_btnExtendInven.gameObject.SetActive(false);
				}
			}
		}
	}

	void Start()
	{
	}
	#endregion

	public void Localization()
	{
		string[] temp = { "Text_HeroUI_EquipList_ItemInven", "Text_Button_HeroUI_EquipList_ItemMix", 
						"All", "Weapon", "Armor", "Accessory", "ItemType_Attribute", "ItemType_Buff", "OrderByGrade"
					};


		// The i-th label receives the text for the i-th key in temp, so the label array order in
		// the scene must match this key order.
		for (int i = 0; i < _staticLabels.Length; i++ )
		{
			if( (_staticLabels[i] != null) && (temp[i] != null) )
			{
				_staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage( temp[i] );
			}
			else
			{
			}
		}		
	}

	public override void Show()
	{
		// Labels are localized once, on the first Show.
		if ( _isFirstLocalization == true )
		{
			Localization();
			_isFirstLocalization = false;
		}

        if (HeroUIManager.Instance != null && HeroUIEquip.Instance != null && ItemInven.Instance != null)
        {
            base.Show();
			SwitchStage(Stage.kList);

			// The card pool is built only once; later shows reuse it.
			if ( _slotList.Count == 0 )
			{
				CreateBasicSlot();
			}

			if ( ItemInven.Instance != null )
			{
				if ( ItemInven.Instance.InfoLilsts != null )
				{
					_itemInven = ItemInven.Instance.InfoLilsts;
				}
			}

			// With no tab chosen yet, the All toggle is switched on if it is off; if it is already
			// on, the scroll is reset to the top and the list is filled directly.
			if (_equipListState < 0) 
			{
				if(_toggles[AllList].value == false)
				{
					_toggles[AllList].value = true;
				}
				else
				{
					_curStartSlot = 0;
					_curLastSlot = 0;

					if (_scrollCamera != null) 
					{
						SpringPosition springPosition = _scrollCamera.GetComponent<SpringPosition>();
						if(springPosition != null)
						{
							// Removing the running SpringPosition stops any scroll animation from
							// moving the camera after it is placed back at the origin.
							DestroyImmediate(springPosition);
						}
						_scrollCamera.transform.localPosition = Vector3.zero;
					}
					UpdateItemList();
				}
			} 
			else 
			{
				// When a tab is already chosen, the list is rebuilt with the current scroll offset
				// kept.
				RefreshCard();
			}
			if(CommonUI.Instance != null)
			{
				CommonUI.Instance.SwitchState(CommonUI.LocalState.kCloseAll);
			}
		}
	}

	public override void Hide()
	{
		if( IsActive )		
		{
			base.Hide();
		}
	}

	private void CreateBasicSlot()
	{
		// 기본 슬롯을 생성한다.
		for(int i = 0; i < MaxSlot; i++)
		{
			// Cards start hidden and are shown only when UpdateItemList or RefreshCard gives them
			// an item.
			GameObject obj						= NGUITools.AddChild(_slotRoot, _slotPrefab);
			obj.name							= string.Format("{0}HeroItemCard", i);
			HeroItemCard card					= obj.GetComponent<HeroItemCard>();
			_slotList.Add(card);
			card.gameObject.SetActive(false);

		}
		// The cell pitch is the first card's background size plus a 4-unit gap, and every later
		// layout uses this pitch.
		_prefabHeight							= _slotList[0]._backgroundImg.localSize.y + 4;
		_prefabWidth							= _slotList[0]._backgroundImg.localSize.x + 4;
	}

	public void UpdateItemList()
	{
		_itemList.Clear();

		ItemInfo item;
		ItemTypeEnum itemEnum;
		// 스크롤 데이터를 갱신한다.

		int iInvenCount = 0;
		// Skips the month jewel, vip, inventory and gather-coin types and any item worn by a
		// character; the rest form the unfiltered list shown on the All tab.
		for (int i = 0; i < _itemInven.Count; i++) 
		{
			item					= _itemInven.ElementAt(i).Value;
			itemEnum				= item.tableData.ItemType;

			if ( item.tableData.ItemType == (ItemTypeEnum)ItemTypeEnum.kMonthJewel )			
				continue;


			if ( item.tableData.ItemType == (ItemTypeEnum)ItemTypeEnum.kVip )			
				continue;	


			if ( item.tableData.ItemType == (ItemTypeEnum)ItemTypeEnum.kInventory )			
				continue;


			// gatherCoin
			if ( item.tableData.ItemType == ItemTypeEnum.kGatherCoin )			
				continue;

			if( 0 < item.equipCharacter )
			{
				continue;
			}

			// Buff and speed items are listed but not counted toward the capacity shown in the
			// label.
			if ( item.tableData.ItemType != (ItemTypeEnum)ItemTypeEnum.kBuff )
			{
				if( 
					item.tableData.ItemType != ItemTypeEnum.kPlunderSpeed 
					&& item.tableData.ItemType != ItemTypeEnum.kAdventureSpeed 
					&& item.tableData.ItemType != ItemTypeEnum.kInventory
					&& item.tableData.ItemType != ItemTypeEnum.kGatherCoin
				  )
				{
					iInvenCount++;
				}
			}

			_itemList.Add( item );
		}

		_itemList.Sort(
			(x, y) => { return HeroSortGrade(x, y); }
		);

		if( _itemList.Exists( 
			                aItem => (ItemTypeEnum)aItem.tableData.ItemType == ItemTypeEnum.kInventory ) == true )
		{
			int itemIndex = _itemList.FindIndex(
			                                    aItem => (ItemTypeEnum)aItem.tableData.ItemType == ItemTypeEnum.kInventory );

			ItemInfo invenItem = _itemList[ itemIndex ];
			_itemList.RemoveAt( itemIndex );
			_itemList.Add( invenItem );
		}	

        
		CheckNewSign();


		int i2					= 0;
		// Places card i at column i % 2 and row i / 2, so card 5 goes to (_prefabWidth, -2 *
		// _prefabHeight).
		for(i2 = 0; i2 < _slotList.Count; i2++)
		{
			if(i2 % 2 == 0)
			{
				_slotList[i2].transform.localPosition	= new Vector3(0, (i2 / 2) * -_prefabHeight, 0);
			}
			else
			{
				_slotList[i2].transform.localPosition	= new Vector3(_prefabWidth, (i2 / 2) * -_prefabHeight, 0);	
			}
			_slotList[i2].gameObject.SetActive(false);
		}

		i2 = 0;
		// Fills min(items, 12) cards starting at _curLastSlot; callers reset _curLastSlot to 0
		// first, so the window starts at the first item.
		if( _itemList.Count < _slotList.Count )
		{
			i2 = _itemList.Count;
		}
		else
		{
			i2 = _slotList.Count;
		}
		
		for(int i = 0; i < i2; i++)
		{
			if( _slotList[i].gameObject.activeSelf == false )
			{
				_slotList[i].gameObject.SetActive(true);
			}

			_slotList[i].UpdateCard(_itemList[_curLastSlot]);
			_curLastSlot++;
		}

		// 몇개 이상이면 드래그가 가능하다.
		if ( MaxViewSlot < _itemList.Count ) 
		{
			// Vertical drag is enabled only when there are more than four items.
			_scrollCamera.scale.y						= 1;
		}
		else
		{
			_scrollCamera.scale.y						= 0;
		}

		UpdateItemInvenCount(iInvenCount);
	}

	public void RefreshCard()
	{
		if ( HeroUIEquip.Instance != null ) 
		{
			// Refilling starts from the current window start, so a rebuild while scrolled keeps
			// the same position.
			_curLastSlot				= _curStartSlot;

			_itemList.Clear();
			ItemInfo item;

			int iInvenCount				= 0;

			// Runs after _itemList is cleared, so CheckNewSign scans the whole inventory and
			// badges cover every tab, not only the current one.
			CheckNewSign();

			for (int i = 0; i < _itemInven.Count; i++)
			{
				item					= _itemInven.ElementAt(i).Value;

				
				if ( (ItemTypeEnum)item.tableData.ItemType == ItemTypeEnum.kMonthJewel )			
					continue;


				if ( (ItemTypeEnum)item.tableData.ItemType == ItemTypeEnum.kVip )			
					continue;

				
				if ( item.tableData.ItemType == (ItemTypeEnum)ItemTypeEnum.kInventory )			
					continue;


				if ( item.tableData.ItemType == ItemTypeEnum.kGatherCoin )	
					continue;
				
				

				// The capacity count uses every unequipped item of a counted type before the tab
				// filter, so the label shows the total inventory on every tab.
				if( item.equipCharacter <= 0 )
				{
					if( 
					   ( item.tableData.ItemType != ItemTypeEnum.kBuff )
					 && ( item.tableData.ItemType != ItemTypeEnum.kPlunderSpeed )
					 && ( item.tableData.ItemType != ItemTypeEnum.kAdventureSpeed )
					 && ( item.tableData.ItemType != ItemTypeEnum.kInventory ) 
					 && ( item.tableData.ItemType != ItemTypeEnum.kGatherCoin ) 
						)
					{
						iInvenCount++;
					}
				}
				
				if( 0 < item.equipCharacter )
				{
					continue;
				}

				if ( _equipListState == WeaponList )
				{
					if ( item.tableData.ItemType != (ItemTypeEnum)ItemTypeEnum.kWeapon )
					{
						continue;
					}
				}
				else if ( _equipListState == ArmorList )
				{
					if ( item.tableData.ItemType != (ItemTypeEnum)ItemTypeEnum.kArmor )
					{
						continue;
					}
				}
				else if ( _equipListState == AccessoryList )
				{
					if ( item.tableData.ItemType != (ItemTypeEnum)ItemTypeEnum.kAccessory )
					{
						continue;
					}
				}
				else if ( _equipListState == ElementalList )
				{
					if ( item.tableData.ItemType != (ItemTypeEnum)ItemTypeEnum.kAttribute )
					{
						continue;
					}
				}
				else if ( _equipListState == PotionList )
				{
					if( 
						( item.tableData.ItemType != (ItemTypeEnum)ItemTypeEnum.kBuff )
					 && ( item.tableData.ItemType != ItemTypeEnum.kPlunderSpeed )
					 && ( item.tableData.ItemType != ItemTypeEnum.kAdventureSpeed )
						)
					{
						continue;
					}
				}

				// In the enhance state, the item being enhanced cannot appear as its own material,
				// and attribute and consumable items are hidden as well.
				if ( HeroUIEquip.Instance.ActiveStateType == HeroUIConst.EquipStateType.kStateUp )
				{
					if(HeroUIEquipUp.Instance != null)
					{
						if(item.uid == HeroUIEquipUp.Instance.GetBaseItemUid())
						{
							continue;
						}
					}

					if ( (ItemTypeEnum)item.tableData.ItemType == (ItemTypeEnum)ItemTypeEnum.kAttribute )
					{
						continue;
					}

					if( 
						(item.tableData.ItemType == ItemTypeEnum.kBuff)
						|| (item.tableData.ItemType == ItemTypeEnum.kPlunderSpeed)
						|| (item.tableData.ItemType == ItemTypeEnum.kAdventureSpeed)
						|| (item.tableData.ItemType == ItemTypeEnum.kInventory)
						|| ( item.tableData.ItemType == ItemTypeEnum.kGatherCoin )
						)
					{
						continue;
					}

				}
				else if( HeroUIEquip.Instance.ActiveStateType == HeroUIConst.EquipStateType.kStateMix )
				{
					if( (ItemTypeEnum)item.tableData.ItemType == ItemTypeEnum.kAttribute )
					{
						continue;
					}

					if( 
						(item.tableData.ItemType == ItemTypeEnum.kBuff)
						|| (item.tableData.ItemType == ItemTypeEnum.kPlunderSpeed)
						|| (item.tableData.ItemType == ItemTypeEnum.kAdventureSpeed) 
						|| (item.tableData.ItemType == ItemTypeEnum.kInventory)
						|| ( item.tableData.ItemType == ItemTypeEnum.kGatherCoin )
						)
					{
						continue;
					}
				}

				_itemList.Add(item);
			}

			UpdateItemInvenCount(iInvenCount);
		}

		// The All tab always sorts forward, whatever the sort direction flag holds.
		if( ( true == _isForwardSortGrade ) || ( _equipListState == AllList ) )
		{
			_itemList.Sort(
				          (x, y) => { return HeroSortGrade(x, y); }
			                );

			if( _spriteSortGradeArrow != null )
			{
				_spriteSortGradeArrow.transform.rotation = Quaternion.Euler( Vector3.zero );
			}
			
		}
		else
		{
			// Reverse order swaps the comparer arguments, and the arrow sprite is turned 180
			// degrees about Y to show the direction.
			_itemList.Sort(
				(x, y) => { return HeroSortGrade(y, x); }
			);

			if( _spriteSortGradeArrow != null )
			{
				Vector3 qForward = new Vector3( 0, 180, 0 );
				_spriteSortGradeArrow.transform.rotation = Quaternion.Euler( qForward );
			}
		}



		if( _itemList.Exists( aItem => (ItemTypeEnum)aItem.tableData.ItemType == ItemTypeEnum.kInventory ) == true )
		{
			int itemIndex = _itemList.FindIndex( aItem => (ItemTypeEnum)aItem.tableData.ItemType == ItemTypeEnum.kInventory );

			ItemInfo invenItem = _itemList[ itemIndex ];
			_itemList.RemoveAt( itemIndex );
			_itemList.Add( invenItem );
		}	

		// Cards past the end of the list are hidden, so a short list leaves blank slots.
		for (int i = 0; i < _slotList.Count; i++) 
		{
			if(_curLastSlot < _itemList.Count)
			{
				if(!_slotList[i].gameObject.activeSelf)
				{
					_slotList[i].gameObject.SetActive(true);
				}

				_slotList[i].UpdateCard(_itemList[_curLastSlot]);
				_curLastSlot++;

			}
			else
			{
				if(_slotList[i].gameObject.activeSelf)
				{
					_slotList[i].gameObject.SetActive(false);
				}

			}
		}

		// 몇개 이상이면 드래그가 가능하다.
		if ( MaxViewSlot < _itemList.Count ) 
		{
			_scrollCamera.scale.y						= 1;
		}
		else
		{
			_scrollCamera.scale.y						= 0;
		}

		
	}
	#region 스크롤 갱신 함수
	/// <summary>
	/// Recycles rows as the camera drags. Positions are compared in row units: with _curLastSlot 12
	/// and 30 items, the last filled row is 6 of 15, so rows can still be appended.
	/// </summary>
	public void Update()
	{
		int curLastSlot							= (int)Math.Ceiling(_curLastSlot/(double)MaxSlotLength);
		int maxCardLength						= (int)Math.Ceiling(_itemList.Count/(double)MaxSlotLength);
		// 새로 갱신문다.
		if(curLastSlot < maxCardLength)
		{		
			// 뒤쪽 데이터 갱신한다.
			if( _scrollCamera.transform.localPosition.y <= -_prefabHeight * 2)
			{
				_scrollCamera.transform.localPosition	= new Vector3(0, _scrollCamera.transform.localPosition.y + _prefabHeight, 0);
				for (int i = 0; i < MaxSlotLength; i++) 
				{
					Destroy(_slotList[0].gameObject);
					_slotList.RemoveAt(0);

					_curStartSlot++;

					if(_curLastSlot < _itemList.Count)
					{
						GameObject obj							= NGUITools.AddChild(_slotRoot, _slotPrefab);
						HeroItemCard card						= obj.GetComponent<HeroItemCard>();
						card.gameObject.SetActive(true);
						card.UpdateCard(_itemList[_curLastSlot]);
						_slotList.Add(card);
						_curLastSlot++;
					}
				}
				
				// Every card is placed again because removing the front entries shifted all pool
				// indexes.
				for (int i = 0; i < _slotList.Count; i++) 
				{
					if(i % 2 == 0)
					{
						_slotList[i].transform.localPosition	= new Vector3(0, (i / 2) * -_prefabHeight, 0);
					}
					else
					{
						_slotList[i].transform.localPosition	= new Vector3(_prefabWidth, (i / 2) * -_prefabHeight, 0);	
					}
				}
			}
		}
		
		
		int curStartSlot						= (int)Math.Ceiling(_curStartSlot/(double)MaxSlotLength);			
		// Scrolling back is possible only while the window does not start at the first item.
		if(curStartSlot > 0)
		{		
			// Once the camera is within one row of the top, it moves down one row and the cards
			// for the two previous items are inserted at the front.
			if( _scrollCamera.transform.localPosition.y >= -_prefabHeight)
			{
				_scrollCamera.transform.localPosition	= new Vector3(0, _scrollCamera.transform.localPosition.y - _prefabHeight, 0);
				for (int i = 0; i < MaxSlotLength; i++) 
				{
					// 앞쪽 데이터를 갱신한다.
					if(0 < _curStartSlot)
					{
						_curStartSlot--;	

						GameObject obj							= NGUITools.AddChild(_slotRoot, _slotPrefab);
						HeroItemCard card						= obj.GetComponent<HeroItemCard>();
						card.gameObject.SetActive(true);
						card.UpdateCard(_itemList[_curStartSlot]);
						_slotList.Insert(0, card);

						// The pool is kept at 12 by dropping the last card, which also moves
						// _curLastSlot back by one.
						if(_slotList.Count > MaxSlot)
						{
							Destroy(_slotList[_slotList.Count-1].gameObject);
							_slotList.RemoveAt(_slotList.Count-1);
							
							_curLastSlot--;
						}
					}
				}
				
				for (int i = 0; i < _slotList.Count; i++) 
				{
					if(i % 2 == 0)
					{
						_slotList[i].transform.localPosition	= new Vector3(0, (i / 2) * -_prefabHeight, 0);
					}
					else
					{
						_slotList[i].transform.localPosition	= new Vector3(_prefabWidth, (i / 2) * -_prefabHeight, 0);	
					}
				}
			}		
		}
	}
	#endregion


	#region HeroUIEquipListPopup
	public void OnPopup(int uid, int buttonType)
	{
		_selectItemUid						= 0;
		// Non-positive uids only clear the selection; the popup opens only when CommonUI exists.
		if(0 < uid)
		{
			_selectItemUid					= uid;
			if(CommonUI.Instance != null)
			{
				_itemPopup.Show(uid, buttonType);
			}
		}
	}
	#endregion

	#region HeroUIEquipList TOGGLE ~ OnClick
	public void OnClickAllList()
	{
		// Acts only for the toggle that is on and only when the tab actually changes, so repeated
		// or deselect events do nothing.
		if( (_toggles[ AllList ] != null) && (_toggles[ AllList ].value == true) )
		{
			// 현재 상태와 다를 경우 갱신한다.
			if ( _equipListState != AllList )
			{
				_curStartSlot								= 0;
				_curLastSlot								= 0;

                // The badge timestamps are snapshotted before the rebuild so CheckNewSign compares
                // against them.
                UpdateTimeNewSign();

				if(_scrollCamera != null) 
				{
					SpringPosition springPosition			= _scrollCamera.GetComponent<SpringPosition>();
					if(springPosition != null)
					{
						DestroyImmediate(springPosition);
					}
					_scrollCamera.transform.localPosition	= Vector3.zero;
				}

				// The first ever selection fills the list with UpdateItemList; later ones use the
				// filtered RefreshCard path.
				if (_equipListState < 0)
				{
					_equipListState							= AllList;
					UpdateItemList();
				} 
				else 
				{
					_equipListState							= AllList;
					RefreshCard();
				}
				
				if(HeroUIEquipInfo.Instance != null)
				{
					HeroUIEquipInfo.Instance.HeroEquipCardCheckMark(AllList);
				}

				// The All tab hides the sort button because its order is fixed; the other tabs
				// show it.
				SortRankTurnOff();
			}
		}
	}
	
	public void OnClickWeaponList() 
	{
		if( (_toggles[ WeaponList ] != null) && (_toggles[ WeaponList ].value == true) )
		{
			if ( _equipListState != WeaponList )
			{
				_equipListState							= WeaponList;
				_curStartSlot							= 0;
				_curLastSlot							= 0;

				if(_scrollCamera != null) 
				{
					SpringPosition springPosition			= _scrollCamera.GetComponent<SpringPosition>();
					if(springPosition != null)
					{
						DestroyImmediate(springPosition);
					}
					_scrollCamera.transform.localPosition	= Vector3.zero;
				}

                UpdateTimeNewSign();

				RefreshCard();

				// After the list is built against the old snapshot, this category is marked as
				// seen in ItemInven; the local snapshot keeps its earlier times until the next
				// UpdateTimeNewSign.
				ItemInven.Instance.SetUpdateTimeNewSign( ItemTypeEnum.kWeapon );

				if(HeroUIEquipInfo.Instance != null)
				{
					HeroUIEquipInfo.Instance.HeroEquipCardCheckMark(WeaponList);
				}

				SortRankTurnOn();
			}
		}
	}
	
	public void OnClickArmorList()
	{
		if( (_toggles[ ArmorList ] != null) && (_toggles[ ArmorList ].value == true) )
		{
			if ( _equipListState != ArmorList )
			{
				_equipListState							= ArmorList;
				_curStartSlot							= 0;
				_curLastSlot							= 0;

				UpdateTimeNewSign();

				if(_scrollCamera != null) 
				{
					SpringPosition springPosition			= _scrollCamera.GetComponent<SpringPosition>();
					if(springPosition != null)
					{
						DestroyImmediate(springPosition);
					}
					_scrollCamera.transform.localPosition	= Vector3.zero;
				}

				RefreshCard();

				ItemInven.Instance.SetUpdateTimeNewSign( ItemTypeEnum.kArmor );
				
				if(HeroUIEquipInfo.Instance != null)
				{
					HeroUIEquipInfo.Instance.HeroEquipCardCheckMark(ArmorList);
				}

				SortRankTurnOn();
			}
		}
	}
	
	public void OnClickAccessoryList()
	{
		if( (_toggles[ AccessoryList ] != null) && (_toggles[ AccessoryList ].value == true) )
		{
			if ( _equipListState != AccessoryList )
			{
				_equipListState							= AccessoryList;
				_curStartSlot							= 0;
				_curLastSlot							= 0;

				UpdateTimeNewSign();

				if(_scrollCamera != null) 
				{
					SpringPosition springPosition			= _scrollCamera.GetComponent<SpringPosition>();
					if(springPosition != null)
					{
						DestroyImmediate(springPosition);
					}
					_scrollCamera.transform.localPosition	= Vector3.zero;
				}

				RefreshCard();

				ItemInven.Instance.SetUpdateTimeNewSign( ItemTypeEnum.kAccessory );
				
				if(HeroUIEquipInfo.Instance != null)
				{
					HeroUIEquipInfo.Instance.HeroEquipCardCheckMark(AccessoryList);
				}

				SortRankTurnOn();
			}
		}
	}
	
	public void OnClickElementalList()
	{
		if( (_toggles[ ElementalList ] != null) && (_toggles[ ElementalList ].value == true) )
		{
			if ( _equipListState != ElementalList )
			{
				_equipListState							= ElementalList;
				_curStartSlot							= 0;
				_curLastSlot							= 0;

                UpdateTimeNewSign();

				if(_scrollCamera != null) 
				{
					SpringPosition springPosition			= _scrollCamera.GetComponent<SpringPosition>();
					if(springPosition != null)
					{
						DestroyImmediate(springPosition);
					}
					_scrollCamera.transform.localPosition	= Vector3.zero;
				}

				RefreshCard();

				ItemInven.Instance.SetUpdateTimeNewSign( ItemTypeEnum.kAttribute );
				
				if(HeroUIEquipInfo.Instance != null)
				{
					HeroUIEquipInfo.Instance.HeroEquipCardCheckMark(ElementalList);
				}

				SortRankTurnOn();
			}
		}
	}
	
	public void OnClickPotionList()
	{
		if( (_toggles[ PotionList ] != null) && (_toggles[ PotionList ].value == true) )
		{
			if ( _equipListState != PotionList )
			{
				_equipListState							= PotionList;
				_curStartSlot							= 0;
				_curLastSlot							= 0;

                UpdateTimeNewSign();

				if(_scrollCamera != null) 
				{
					SpringPosition springPosition			= _scrollCamera.GetComponent<SpringPosition>();
					if(springPosition != null)
					{
						DestroyImmediate(springPosition);
					}
					_scrollCamera.transform.localPosition	= Vector3.zero;
				}

				RefreshCard();

				// Only the buff category time is marked, even though the tab also lists speed
				// items.
				ItemInven.Instance.SetUpdateTimeNewSign( ItemTypeEnum.kBuff );
				
				if(HeroUIEquipInfo.Instance != null)
				{
					HeroUIEquipInfo.Instance.HeroEquipCardCheckMark(PotionList);
				}

				SortRankTurnOn();
			}
		}
	}
	#endregion

	#region HeroUIEquip Image Button ~ OnClick
	/// <summary>
	/// Called after the equip state changes; resets the scroll to the top and rebuilds so the
	/// filters for the new state apply.
	/// </summary>
	public void OnEnchant()
	{
		_curStartSlot							= 0;
		_curLastSlot							= 0;

		if(_scrollCamera != null) 
		{
			SpringPosition springPosition			= _scrollCamera.GetComponent<SpringPosition>();
			if(springPosition != null)
			{
				DestroyImmediate(springPosition);
			}
			_scrollCamera.transform.localPosition	= Vector3.zero;
		}

		RefreshCard();
	}
	
	public void OnMix()
	{
		_curStartSlot							= 0;
		_curLastSlot							= 0;
		
		if(_scrollCamera != null) 
		{
			SpringPosition springPosition			= _scrollCamera.GetComponent<SpringPosition>();
			if(springPosition != null)
			{
				DestroyImmediate(springPosition);
			}
			_scrollCamera.transform.localPosition	= Vector3.zero;
		}
		
		RefreshCard();
	}
	
	public void OnClickItemMix()
	{
		HeroUIEquip.Instance.SwitchState(HeroUIConst.EquipStateType.kStateMix);
	}
	#endregion

	/// <summary>
	/// Searches only the pooled cards, so an item scrolled out of the window gives null.
	/// </summary>
	public HeroItemCard GetSlotCard(int uid)
	{
		return _slotList.Find( card => card.Uid == uid );
	}

    private void UpdateTimeNewSign()
    {
        _updateTimeNewSigns     					= ItemInven.Instance.GetUpdateTimeNewSign();
	}


	/// <summary>
	/// Turns on the badge of each tab with an unequipped item newer than that category's snapshot.
	/// It uses _itemList when it is filled and the whole inventory otherwise.
	/// </summary>
	private void CheckNewSign()
	{
		long icreate_time							= 0;
		ItemTypeEnum itype							= ItemTypeEnum.kNone;
		
		ClearNewSign();

        if( _updateTimeNewSigns == null )
        {
            UpdateTimeNewSign();
        }

        // Tracks which badges are already on so each one is set only once per scan.
        bool[] _isNewSignTypes                      = new bool[_spriteTabNewSings.Length];

        List<ItemInfo> dataList                     = null;

        ItemInfo item                               = null;

		if ( 0 < _itemList.Count )
		{
            dataList = _itemList;
		}
		else
		{
            dataList = _itemInven.Values.ToList();
		}


        for (int i = 0; i < dataList.Count; i++)
        {
            item            = dataList[i];

            if( 0 < item.equipCharacter )
            {
                continue;
            }

            itype           = item.tableData.ItemType;
			icreate_time    = item.create_time; 

            if ( ItemTypeEnum.kWeapon == itype )
            {
                if ( false == _isNewSignTypes[ WeaponList ] && _updateTimeNewSigns[0] < icreate_time )
                {
                    _spriteTabNewSings[ WeaponList ].gameObject.SetActive( true );
                    _isNewSignTypes[ WeaponList ] = true;
					_isNewSign = true;
                }
            }
            else if ( ItemTypeEnum.kArmor == itype )
            {
                if ( false == _isNewSignTypes[ ArmorList ] && _updateTimeNewSigns[1] < icreate_time )
                {
                    _spriteTabNewSings[ ArmorList ].gameObject.SetActive( true );
                    _isNewSignTypes[ ArmorList ] = true;
					_isNewSign = true;
                }
            }
            else if ( ItemTypeEnum.kAccessory == itype )
            {
                if ( false == _isNewSignTypes[ AccessoryList ] && _updateTimeNewSigns[2] < icreate_time )
                {
                    _spriteTabNewSings[ AccessoryList ].gameObject.SetActive( true );
                    _isNewSignTypes[ AccessoryList ] = true;
					_isNewSign = true;
                }
            }
            else if ( ItemTypeEnum.kAttribute == itype )
            {
                if ( false == _isNewSignTypes[ ElementalList ] && _updateTimeNewSigns[3] < icreate_time )
                {
                    _spriteTabNewSings[ ElementalList ].gameObject.SetActive( true );
                    _isNewSignTypes[ ElementalList ] = true;
					_isNewSign = true;
                }
            }
            else if ( ItemTypeEnum.kBuff == itype )
            {
                if ( false == _isNewSignTypes[ PotionList ] && _updateTimeNewSigns[4] < icreate_time )
                {
                    _spriteTabNewSings[ PotionList ].gameObject.SetActive( true );
                    _isNewSignTypes[ PotionList ] = true;
					_isNewSign = true;
                }
            }
        }
	}

	/// <summary>
	/// Tells a card whether its item is new. It returns false unless some tab badge is on and the
	/// item has a positive creation time newer than the snapshot for its category.
	/// </summary>
	public bool CheckNewSign( ItemInfo aItem )
	{
		bool isNew = false;

		if( ( _isNewSign == true ) && ( aItem != null ) )
		{
			if( ( _updateTimeNewSigns == null ) && ( ItemInven.Instance != null ) )
			{
				_updateTimeNewSigns     					= ItemInven.Instance.GetUpdateTimeNewSign();
			}


			long icreate_time							= aItem.create_time;
			ItemTypeEnum itype							= aItem.tableData.ItemType;

			if ( 0 < icreate_time )
			{
				if ( ItemTypeEnum.kWeapon == itype )
				{
					if ( _updateTimeNewSigns[0] < icreate_time )
					{
						isNew = true;
					}
				}
				else if ( ItemTypeEnum.kArmor == itype )
				{
					if ( _updateTimeNewSigns[1] < icreate_time )
					{
						isNew = true;
					}
				}
				else if ( ItemTypeEnum.kAccessory == itype )
				{
					if ( _updateTimeNewSigns[2] < icreate_time )
					{
						isNew = true;
					}
				}
				else if ( ItemTypeEnum.kAttribute == itype )
				{
					if ( _updateTimeNewSigns[3] < icreate_time )
					{
						isNew = true;
					}
				}
				else if ( ItemTypeEnum.kBuff == itype )
				{
					if ( _updateTimeNewSigns[4] < icreate_time )
					{
						isNew = true;
					}
				}
			}
		}

		return isNew;
	}
	
	private void ClearNewSign()
	{
		if( _isNewSign == true )
		{
			// Badges are hidden only when the last scan turned at least one on.
			for (int i = 0; i < _spriteTabNewSings.Length; i++) 
			{
				if ( (_spriteTabNewSings[i] != null) && (_spriteTabNewSings[i].gameObject.activeSelf == true) )
				{
					_spriteTabNewSings[i].gameObject.SetActive(false);
				}
			}
			_isNewSign				= false;
		}
	}

	// uid에 해당하는 리스트의 무기를 지운다.
	// 사용에 대한 처리가 끝난 후 리스트에서 지운다.
	public void RemoveItem(int uid)
	{
		// The item is removed from the shared inventory dictionary; the cards stay as they are
		// until the next rebuild.
		if( ( _itemInven != null ) && ( 0 < _itemInven.Count ) )
		{
			if( _itemInven.ContainsKey( uid ) == true )
			{
				_itemInven.Remove( uid );
			}
		}
	}

	/// <summary>
	/// Writes "count / capacity" with thousands separators. There is room only while count is
	/// strictly below capacity: 49 of 50 has room and 50 of 50 has none.
	/// </summary>
	private void UpdateItemInvenCount( int counts )
	{
		_isEnoughSpace = false;

		if( UserInfo.Instance.UserInfoData != null )
		{
			_lblInvenCount.text = string.Format( InGameMessageTable.GetPropertyFromLanguage( "HeroUIEquip_ItemInvenCnt_Label" ), 
			                                counts.ToString("N0"), 
			                                UserInfo.Instance.UserInfoData.accountInfo.EquipInvenCount.ToString("N0") );

			if( counts < UserInfo.Instance.UserInfoData.accountInfo.EquipInvenCount )
			{
				_isEnoughSpace = true;
			}

			if( ItemInven.Instance != null )
			{
				// The count is also passed to ItemInven so other screens can read it.
				ItemInven.Instance.UpdateInvenItemCount( counts );
			}
		}
	}		

	public void ResetItemList()
	{
		// On the All tab the toggle is already on and its handler would not rebuild, so the list
		// is refreshed directly.
		if( _equipListState == AllList )
		{
			OnEnchant();
		}

        _toggles[0].value = true;
	}

	public void OnClickSortRank()
	{
		// The flip takes effect on the next RefreshCard, and the All tab ignores it.
		_isForwardSortGrade = !_isForwardSortGrade;
		
		RefreshCard();
	}
	
	private void SortRankTurnOn()
	{
		if( ( _btnSortGrade != null ) 
		   && ( _btnSortGrade.gameObject.activeSelf == false ) )
		{
		    _btnSortGrade.gameObject.SetActive( true );
		}
	}

	private void SortRankTurnOff()
	{
		if( ( _btnSortGrade != null ) 
		   && ( _btnSortGrade.gameObject.activeSelf == true ) )
		{
		    _btnSortGrade.gameObject.SetActive( false );
		}
	}




	/// <summary>
	/// Comparer for descending order: higher Grade first, then higher enchant, then lower
	/// ItemGrade, then higher item_table_id. Equal ids return 0, and a null item or table gives 1.
	/// For example, Grade 5 against 4 gives -1; with Grade and enchant tied, ItemGrade 1 against 2
	/// also gives -1.
	/// </summary>
	private int HeroSortGrade( ItemInfo src, ItemInfo dest )
	{
		if( ( src != null ) 
			&& ( src.tableData != null )
			&& ( dest != null )
			&& ( dest.tableData != null ) )
			{
				if( src.tableData.Grade > dest.tableData.Grade )
                {
                    return -1;
                }

				if( src.tableData.Grade == dest.tableData.Grade ) 
                {
                    if( src.enchant > dest.enchant )
                    {
                        return -1;
                    }

                    if( src.enchant == dest.enchant )
                    {

                        if( src.tableData.ItemGrade < dest.tableData.ItemGrade )
                        {
                            return -1;
                        }

                        if( src.tableData.ItemGrade == dest.tableData.ItemGrade )
                        {
                            if( src.item_table_id > dest.item_table_id )
                            {
                                return -1;
                            }
                            
                            if( src.item_table_id ==dest.item_table_id )
                            {
	                            return 0;
                            }
                        }
                    }
				}
			}

		return 1;
	}

	public void OnClickExtendInven()
	{
		if( MessageBoxUI.Instance != null )
		{
			if( ItemInven.Instance != null )
			{
				if( HeroUIManager.Instance != null )
				{
					// The store entry is fetched again on every click so the confirm box shows the
					// current price, Sell_Item_Count.
					_extendInvenStoreData = HeroUIManager.Instance.GetExtendInvenData();
				}

				if( _extendInvenStoreData != null )
				{
					ItemTableData getItem = Table<ItemTableData>.GetProperty( _extendInvenStoreData.Item_ID );
					
					if( getItem != null )
					{
						MessageBoxUI.Instance.PushMessageBoxForExtendInven( _extendInvenStoreData.Sell_Item_Count);
					}
				}
			}
		}
	}
	
	public void OnExtendInventory()
	{
		// Proceeds only when the store entry's Item_ID is 3002 and the user, shop and store data
		// are all present.
		if(    ( UserInfo.Instance != null )                 &&      ( UserInfo.Instance.UserInfoData != null )
		    && ( ShopUI.Instance != null )                   &&      ( _extendInvenStoreData != null )
		    && ( _extendInvenStoreData.Item_ID == 3002 ) )
		{
		    if( UserInfo.Instance.UserInfoData.gem < _extendInvenStoreData.Sell_Item_Count )
		    {
		        if( MessageBoxUI.Instance != null )
		        {
					// When another message box is open, the coroutine waits for it to close before
					// showing the need-gem box.
					if( MessageBoxUI.Instance.gameObject.activeSelf == true )
					{
						StopCoroutine("WaitOnExtendInventory");
						StartCoroutine("WaitOnExtendInventory");
					}
					else
					{
						// "BuyGem" is the method name the box invokes on this GameObject when its
						// button is pressed.
						MessageBoxUI.Instance.PushMessageBox (   InGameMessageTable.GetPropertyFromLanguage( "Label_MsgBox_HeroUI_RandomLv_NeedGem" )
		                                                      , gameObject
		                                                      , "BuyGem"
		                                                      , InGameMessageTable.GetPropertyFromLanguage( "Label_MsgBox_HeroUI_RandomLv_Buy" ) );
					}
		        }
		    }
		    else
		    {
		        ShopUI.Instance.Send_ShopUI_Purchase( _extendInvenStoreData );

				// The cached store entry is cleared here and in the manager so the extension is
				// not offered again before the inventory refresh.
				_extendInvenStoreData = null;

				if( HeroUIManager.Instance != null )
				{
					HeroUIManager.Instance.ClearExtendInvenData();
				}
		    }
		}
	}

	IEnumerator WaitOnExtendInventory() 
	{
		yield return new WaitForEndOfFrame();
		int count = 0;

		// After the end of the frame, it checks every half second; count++ < 4 allows four waits
		// (about two seconds), and if the box is still open after that it exits without showing
		// anything.
		while( MessageBoxUI.Instance.gameObject.activeSelf == true )
		{
			if( count++ < 4 )
			{
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				yield break;
			}
		}
		
		MessageBoxUI.Instance.PushMessageBox (   InGameMessageTable.GetPropertyFromLanguage( "Label_MsgBox_HeroUI_RandomLv_NeedGem" )
		                                      , gameObject
		                                      , "BuyGem"
		                                      , InGameMessageTable.GetPropertyFromLanguage( "Label_MsgBox_HeroUI_RandomLv_Buy" ) );

		yield break;
	}
	
	public void OnPurchaseExtendInventory()
	{
		// update user info 
        UserInfo.Instance.SendUserInfo();

		// User info and the inventory are requested again; the coroutine restarts by name, so only
		// one waiter runs.
		ItemInven.Instance.Send_C2S_Item_Inven();

		StopCoroutine("WaitPurchaseExtendInventory");
		StartCoroutine("WaitPurchaseExtendInventory");
	}
	
	IEnumerator WaitPurchaseExtendInventory() 
	{
		// Polls every half second until ItemInven reports the update, with no timeout.
		while( ItemInven.Instance.IsUpdate == false )
		{
			yield return new WaitForSeconds(0.5f);
		}

		// Runs OnEnable again so the extend button state reflects the now-extended inventory.
		OnEnable();

		if( MessageBoxUI.Instance != null )
		{
			string getStr							= InGameMessageTable.GetPropertyFromLanguage("HeroListUI_PurchaseExtendInven");
			if( !string.IsNullOrEmpty(getStr) )
			{
				MessageBoxUI.Instance.PushMessageBox( getStr );
			}
		}

		if( (UserInfo.Instance != null)    
		   && (UserInfo.Instance.UserInfoData != null)
		   && (UserInfo.Instance.UserInfoData.accountInfo != null) )
		{	
			UserInfo.Instance.UserInfoData.accountInfo.UpdateInvenCountBefore();

			// The label is updated at once from the current list length, and the RefreshCard below
			// recomputes it from the full inventory.
			UpdateItemInvenCount( _itemList.Count );
		}

		RefreshCard();

		yield break;
	}

	public void BuyGem()
	{
		if( ShopUI.Instance != null )
		{
			ShopUI.Instance.OnClickTopJewelButton();
		}
	}

	public void OnAllList()
	{
		// Switches to the All tab only when the toggle array and its first entry exist.
		if( (_toggles != null) 
		    && ( 0 < _toggles.Length ) 
		    && (_toggles[0] != null) )
		{
			_toggles[0].value = true;
		}
	}

}
