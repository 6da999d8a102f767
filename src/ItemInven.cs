/*
 * Keeps the player's item inventory as a singleton component: Send_C2S_Item_Inven requests the
 * list and Recv_S2C_Item_Inven stores the raw array, rebuilds a uid-keyed dictionary in sorted
 * order and links equipped items to heroes. Equip and unequip calls then change hero slots in
 * HeroInven and each item's equipCharacter together, and recompute the hero's completed set.
 * Separately, per-tab "last seen" times are kept in PlayerPrefs under the user id and compared
 * with item create_time to decide whether a new-item sign shows. The raw array and the dictionary
 * are separate stores: the array-scanning lookups never read the dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

public class ItemInven : MonoBehaviour
{
	private const string KEY_ITEM_WEAPON		= "_ItemTabWeaponUpdateTime";
	private const string KEY_ITEM_ARMOR			= "_ItemTabArmorUpdateTime";
	private const string KEY_ITEM_ACCESSORY		= "_ItemTabAccessoryUpdateTime";
	private const string KEY_ITEM_ATTRIBUTE		= "_ItemTabAttributeUpdateTime";
	private const string KEY_ITEM_POTION		= "_ItemTabPotionUpdateTime";
	
	public static ItemInven 	Instance;
	
	private bool _update = false;
	private bool _isUpdateTimeNewSign = false;
	private bool _isExtendInventoryMax = false;
	
	private int _extendInventoryGrade = 0;
	private Dictionary<int, ItemInfo> _infoLists = new Dictionary<int, ItemInfo>();
	private CItemInvenData _itemInven = new CItemInvenData();
	
	/// <summary>
	/// Indexes 0 to 4 are the weapon, armor, accessory, attribute and buff tabs, in that order,
	/// matching the five PlayerPrefs keys above.
	/// </summary>
	private long[] _newSignUpdateTimes = new long[5];
	private string _enchantGradeSpriteStr = null;
	
	public bool IsUpdate {
		get
		{
			return _update;
		}
	}
	public CItemInvenData ItemInvenData {
		get
		{
			return _itemInven;
		}
	}
	public int InvenMaxCount {
		get
		{
			return _itemInven.item_inven_count;
		}
	}
	public int ItemCount
	{
		get{ return _infoLists.Count; }
	}
	public Dictionary<int, ItemInfo> InfoLilsts
	{
		get{ return _infoLists; }
	}
	/// <summary>
	/// Counts dictionary items not equipped to any hero, since equipCharacter 0 means unequipped.
	/// </summary>
	public int ItemBoxCount
	{
		get
		{
			return _infoLists.Values.Count( data => data.equipCharacter == 0 );;
		}
	}
	public int ExtendInventoryGrade
	{
		get { return _extendInventoryGrade; }
	}
	public bool IsExtendInventory
	{
		get
		{
			// Takes the first inventory-extension item in the raw array as the current grade; the
			// grade is refreshed only when its enchant differs from the cached value.
			if( !_isExtendInventoryMax && _itemInven != null && _itemInven.item != null && 0 < _itemInven.item.Length )
			{
				ItemInfo info = Array.Find( _itemInven.item, (item)=>{ return item.tableData.ItemType == ItemTypeEnum.kInventory; });
				if( info != null && _extendInventoryGrade != info.enchant )
				{
					_extendInventoryGrade = info.enchant;
					// If the table has no extension row one grade higher (e.g. grade 3 with no
					// grade 4 row), the inventory is at its maximum and the flag stays set from
					// then on.
					if( Array.Exists( Table<ItemTableData>.DataList, ( item ) =>{ return item.ItemType == ItemTypeEnum.kInventory && item.Grade == (_extendInventoryGrade + 1); }) == false )
					{
						_isExtendInventoryMax = true;
					}
				}
			}
			return _isExtendInventoryMax;
		}
	}

	void Awake()
	{
		// Keeps the first instance and destroys the GameObject of any later one, so Instance
		// always refers to the first.
		if(Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}

	/// <summary>
	/// 서버에 아이템 인벤 정보 요청.
	/// </summary>
	public void Send_C2S_Item_Inven()
	{
		// IsUpdate stays false until the response arrives and sets it again.
		OnUpdate();

		// The response handler is registered only if none exists for this packet type, so repeated
		// requests do not add it twice.
		if( PacketManager.Instance && !PacketManager.Instance._packetEvent.ContainsKey( PacketType.Item_Inven ) )
			PacketManager.Instance.AddPacket( PacketType.Item_Inven, Recv_S2C_Item_Inven );

		CPacket 		packet	= new CPacket();
		C2S_Item_Inven 	packetData	= new C2S_Item_Inven();
		packet.AddBsonPacket( packetData, PacketType.Item_Inven );
		ClientSocket.Instance.SendPacketWaitRequest( packet );
		
		_update = false;
	}
	
	/// <summary>
	/// 서버에서 아이템 인벤 정보 받음
	/// </summary>
	public void Recv_S2C_Item_Inven( CPacket packet )
	{
		S2C_Item_Inven	packetData	= packet.GetBsonPacket<S2C_Item_Inven>();
		// The raw array is replaced wholesale; the dictionary is then rebuilt from it before
		// heroes are linked, because UpdateEquipItems looks items up in the dictionary.
		_itemInven.item = packetData.item;
		_itemInven.item_inven_count = packetData.item_inven_count;
		
		ClearInfoList();
		UpdateInfoLists();
		UpdateEquipItems();
		
		_update = true;
	}
	
	// 쿠폰 점령군 공격 권
	public bool IsHaveTownBattleSpeedUpItem()
	{
		if( _itemInven.item != null )
		{
			// Each Array.Find here reads tableData.ItemType, so every raw item must have a
			// resolved table row.
			ItemInfo findItem = Array.Find( _itemInven.item, ( rsh ) =>  { return rsh.tableData.ItemType == ItemTypeEnum.kPlunderSpeed;  });
			if( findItem != null )
			{
				return true;
			}
		}
		
		return false;
	}
	
	// 쿠폰 모험(어드벤쳐) 완료  
	public bool IsHaveAdvQuestSpeedUpItem()
	{
		if( _itemInven.item != null )
		{
			ItemInfo findItem = Array.Find( _itemInven.item, ( rsh ) =>  { return rsh.tableData.ItemType == ItemTypeEnum.kAdventureSpeed;  });
			if( findItem != null )
			{
				return true;
			}
		}		
		
		return false;
	}
	
	// 쿠폰 비지터 (게스트 떠돌이)
	public ItemInfo GetVipItem()
	{
		
		if( _itemInven.item != null )
		{
			ItemInfo findItem = Array.Find( _itemInven.item, ( rsh ) =>  { return rsh.tableData.ItemType == ItemTypeEnum.kVip;  });
			if( findItem != null )
			{
				return findItem;
			}
		}		
		
		return null;
	}
	
	// 쿠폰 이벤트 재료	
	public ItemInfo GetEventGatherItem(int item_table_id)
	{
		if( _itemInven.item != null )
		{
			ItemInfo findItem = Array.Find( _itemInven.item, ( rsh ) =>  { return rsh.tableData.ItemType == ItemTypeEnum.kGatherCoin && rsh.tableData.ID == item_table_id;  });
			if( findItem != null )
			{
				return findItem;
			}
		}	
		
		return null;
	}
	
	public void OnUpdate()
	{
		_update = false;
	}

	/// <summary>
	/// 업데이트마다 아이템 장비 체크 
	/// </summary>
	private void UpdateEquipItems()
	{
		// For each hero, a slot id that no longer exists in the dictionary is cleared through
		// ResetHeroEquipItem; valid ids are copied into a four-slot array in weapon, armor,
		// accessory, attribute order.
		if(_infoLists != null && HeroInven.Instance != null && HeroInven.Instance.InfoLists != null)
		{
			ItemInfo item;
			int hero_ea = HeroInven.Instance.HeroCount();
			HeroInfo[] hero_Data = HeroInven.Instance.HeroInvenData.hero;
			HeroInfo hero_Info;
			int[] weapon = new int[ 4 ];	
			int itemId = 0;
			
			List<int[]> setItemList = new List<int[]>();
			
			for( int idx = 0; idx < hero_ea; ++idx )
			{
				hero_Info 			= hero_Data[ idx ];
				int itemUID			= 0;
				
				// equipItem 0
				if( hero_Info.weapon_id > 0 )
				{
					if(_infoLists.ContainsKey(hero_Info.weapon_id))
						itemUID = hero_Info.weapon_id;
					else
						HeroInven.Instance.ResetHeroEquipItem( hero_Info.uid, ItemTypeEnum.kWeapon );
				}
				weapon[0]	= itemUID;
				
				itemUID	= 0;
				if( hero_Info.armor_id > 0 ){
					if(_infoLists.ContainsKey(hero_Info.armor_id))
						itemUID = hero_Info.armor_id;
					else
						HeroInven.Instance.ResetHeroEquipItem( hero_Info.uid, ItemTypeEnum.kArmor );
				}
				weapon[1]	= itemUID;
				
				itemUID	= 0;
				if( hero_Info.accessory_id > 0 ) {
					if(_infoLists.ContainsKey(hero_Info.accessory_id))
						itemUID = hero_Info.accessory_id;
					else
						HeroInven.Instance.ResetHeroEquipItem( hero_Info.uid, ItemTypeEnum.kAccessory );
				}
				weapon[2]	= itemUID;
				
				itemUID	= 0;
				if( hero_Info.attribute_id > 0 ) {
					if(_infoLists.ContainsKey(hero_Info.attribute_id))
						itemUID = hero_Info.attribute_id;
					else
						HeroInven.Instance.ResetHeroEquipItem( hero_Info.uid, ItemTypeEnum.kAttribute );
				}
				weapon[3]	= itemUID;
				
				setItemList.Clear();
				
				for( int i = 0; i < weapon.Length; ++i )
				{
					itemId	= weapon[ i ];
					if( itemId > 0 )
					{
						if(_infoLists.ContainsKey(itemId))
						{
							// The hero is written onto the item so the item side and the hero side
							// agree.
							_infoLists[itemId].equipCharacter = hero_Info.uid;
							
							item = _infoLists[itemId];
							if( item != null && item.tableData.SetID > 0)
							{
								int[] redia = {item.tableData.SetID, item.tableData.SetCount};
								setItemList.Add(redia);
							}
						}
					}
				}
				
				if( setItemList.Count > 0 )
				{
					int _setItemId = 0;
					
					for( int i = 0; i < setItemList.Count; i++ )
					{
						// An entry qualifies only if its set needs no more pieces than there are
						// entries from it onward; it then counts matching set ids after it. For
						// example set ids [7, 7, 9] with set 7 needing 2 give a count of 2 at i =
						// 0, so the hero gets SetItemID 7; with no break here, a later qualifying
						// set overwrites an earlier one.
						if( setItemList.ElementAt( i )[0] > 0 && setItemList.ElementAt( i )[1] <= ( setItemList.Count - i ))
						{
							int cnt = 1;
							_setItemId = setItemList.ElementAt( i )[0];
							
							for( int j = i+1; j < setItemList.Count; j++ )
							{
								if( _setItemId == setItemList.ElementAt( j )[0] )
								{
									cnt++;
								}
							}
							
							if( cnt >= setItemList.ElementAt( i )[1] )
							{
								HeroInven.Instance.InfoLists[hero_Info.uid].SetItemID = _setItemId;								
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 아이템 리스트 업데이트 
	/// </summary>
	private void UpdateInfoLists()
	{
		if( _itemInven != null && _itemInven.item != null && 0 < _itemInven.item.Length )
		{
			ItemInfo hero;
			List<ItemInfo> list = new List<ItemInfo>();

			if(_itemInven.item != null && 0 < _itemInven.item.Length)
			{
				list = _itemInven.item.ToList<ItemInfo>();
				
				if( 1 < list.Count )
				{
					// Sorted with ItemSort so higher grades come first; the dictionary is filled
					// in this order below.
					list.Sort( (x, y) => ItemSort( x, y ) );
					
					List<int> plunderSpeedItemIdx = new List<int>();
					
					for(int li = 0; li < list.Count; li++)
					{
						if(list[li] != null)
						{
							if( list[li].tableData.ItemType == ItemTypeEnum.kInventory )
							{
								// Shifts the table id by enchant minus one, e.g. id 100 with
								// enchant 3 becomes 102, which through the setter also reloads the
								// table row for the new id.
								list[li].item_table_id += list[li].enchant - 1;
								
								plunderSpeedItemIdx.Add(li);
							}
							else if( list[li].tableData.ItemType == ItemTypeEnum.kPlunderSpeed )
							{
								plunderSpeedItemIdx.Add(li);
							}
						}
					}
				
					if( 0 < plunderSpeedItemIdx.Count ) {
						
						//역순 정렬
						for( int i = plunderSpeedItemIdx.Count - 1; 0 <= i ; --i )
						{
							ItemInfo swap = null;
							
							swap = list[plunderSpeedItemIdx[i]];
							list.RemoveAt(plunderSpeedItemIdx[i]);
							list.Insert(list.Count,swap);							
						}
						
					}	
				}
				
				for(int li = 0; li < list.Count; li++)
				{
					if(list[li] != null)
					{
						hero = list[li];
						if(hero != null)
							_infoLists.Add(hero.uid, hero);
					}
				}
			}
		}
	}
	
	
	private int ItemSort( ItemInfo src, ItemInfo dest )
	{
		// Orders by table Grade, then ItemGrade, then enchant, each higher first; a null item or
		// missing table row compares as 1.
		if( src != null && src.tableData != null && dest != null && dest.tableData != null )
		{
			if( src.tableData.Grade > dest.tableData.Grade ) {
				return -1;
			}
			else if( src.tableData.Grade == dest.tableData.Grade ){
				if( src.tableData.ItemGrade > dest.tableData.ItemGrade ){
					return -1;
				}
				else if( src.tableData.ItemGrade == dest.tableData.ItemGrade ){
					if( src.enchant > dest.enchant ) {
						return -1;
					}
					else if( src.enchant == dest.enchant ) {
						return 0;
					}
				} else {
					return 1;
				}
			} else {
				return 1;
			}
		}
		
		return 1;
	}
	
	/// <summary>
	/// dic초기화 
	/// </summary>
	private void ClearInfoList()
	{
		if(_infoLists != null)
		{
			if(_infoLists.Count != 0)
			{
				_infoLists.Clear();
			}
		}
	}
	
	/// <summary>
	/// dic에 아이템 출력 
	/// </summary>
	public bool GetItemInfo( int uid, out ItemInfo item)
	{
		// Only positive uids are looked up; on failure item is set to null and false is returned.
		if( uid > 0 && _infoLists.ContainsKey( uid ) )
		{
			item = _infoLists[ uid ];
			
			return true;
		}
		item = null;
		
		return false;
	}
	
	public ItemInfo GetItemInfo(int itemUID)
	{
		ItemInfo info = null;
		
		// Returns null when the uid is not in the dictionary.
		if(InfoLilsts.TryGetValue(itemUID, out info))
		{
			return info;
		}
			
		return info;
	}
	
	public ItemInfo GetItemInfoTableId( int tableID )
	{
		if(_itemInven.item == null)
		{
			return null;
		}
		
		//itemtable id 에 해당하는 아이템
		return Array.Find(_itemInven.item, (val) => { return val.item_table_id == tableID; });
	}
	
	public int GetItemCount( int tableID )
	{
		if(_itemInven.item == null)
		{
			return 0;
		}
		
		//itemtable id 에 해당하는 아이템구하기 기존 코드 개수 count
		ItemInfo findItem = Array.Find(_itemInven.item, (val) => { return val.item_table_id == tableID; });
		
		if( findItem == null )
		{
			return 0;
		}
		
		// This is the stack count of the first matching entry, not a sum over several entries with
		// the same table id.
		return findItem.stack_count;
	}
	
	public bool  RemoveItem( int uid )
	{
		if( uid > 0 && _infoLists.ContainsKey( uid ) )
		{
			{
				//해당 아이템을 장착하고 있는 캐릭터
				
				ItemInfo item = GetItemInfo(uid);
				
				if(item != null)
				{
					// The hero is found from the item's own equipCharacter; only the slot that
					// matches both the item's type and its uid is cleared.
					int heroUID = item.equipCharacter;
					
					HeroInfo heroInfo
						= HeroInven.Instance.GetHeroInfo(heroUID);

					if(heroInfo != null)
					{
						if( item.tableData.ItemType == ItemTypeEnum.kWeapon
							&& heroInfo.weapon_id == item.uid)
						{
							heroInfo.weapon_id = 0;
						}
						else if(item.tableData.ItemType == ItemTypeEnum.kArmor
							&& heroInfo.armor_id == item.uid)
						{
							heroInfo.armor_id = 0;
						}
						else if(item.tableData.ItemType == ItemTypeEnum.kAccessory
							&& heroInfo.accessory_id == item.uid)
						{
							heroInfo.accessory_id = 0;
						}
						else if(item.tableData.ItemType == ItemTypeEnum.kAttribute
							&& heroInfo.attribute_id == item.uid)
						{
							heroInfo.attribute_id = 0;
						}
					}
					item = null;
					heroInfo = null;
				}
			}
			
			// Only the dictionary loses the item; the raw array keeps it, so array-based lookups
			// such as GetItemCount still see it.
			_infoLists.Remove( uid );
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 인벤에 아이템 추가 
	/// </summary>
	public bool  AddItem( int uid, ItemInfo itemData )
	{
		// Rejects uids of 0 or below and uids already present, returning false without changing
		// anything.
		if( uid > 0 && _infoLists.ContainsKey( uid ) == false )
		{
			_infoLists.Add( uid, itemData );
			return true;
		}
		return false;
	}
	
	public bool IsExist(int uid)
	{
		return _infoLists.ContainsKey( uid );
	}
	
	public void EquipItem( int heroUID, int itemUID )
	{
		if( heroUID > 0 && itemUID > 0 && HeroInven.Instance != null )
		{
			if( _infoLists.ContainsKey(itemUID) && HeroInven.Instance.InfoLists.ContainsKey(heroUID) )
			{
				// The item's table type decides the slot; any item already in that slot first has
				// its equipCharacter cleared. Other item types change no slot but still record the
				// hero on the item.
				ItemTypeEnum equipSlot = _infoLists[itemUID].tableData.ItemType;
				
				//장착하던 아이템이 있다면, 그 아이템을 교체해준다
				if( equipSlot == ItemTypeEnum.kWeapon )
				{
					ClearEquipCharacter( HeroInven.Instance.InfoLists[heroUID].weapon_id );
					HeroInven.Instance.InfoLists[heroUID].weapon_id = itemUID;
				}
				else if( equipSlot == ItemTypeEnum.kArmor )
				{
					ClearEquipCharacter( HeroInven.Instance.InfoLists[heroUID].armor_id );
					HeroInven.Instance.InfoLists[heroUID].armor_id = itemUID;
				}
				else if( equipSlot == ItemTypeEnum.kAccessory )
				{
					ClearEquipCharacter( HeroInven.Instance.InfoLists[heroUID].accessory_id );
					HeroInven.Instance.InfoLists[heroUID].accessory_id = itemUID;
				}
				else if( equipSlot == ItemTypeEnum.kAttribute )
				{
					ClearEquipCharacter( HeroInven.Instance.InfoLists[heroUID].attribute_id );
					HeroInven.Instance.InfoLists[heroUID].attribute_id = itemUID;
				}
				
				_infoLists[itemUID].equipCharacter = heroUID;
				
				// Set bonuses depend on all four slots, so they are recomputed after every change.
				VerifySetItem( heroUID );
			}
		}
	}
	
	private void ClearEquipCharacter( int oldUID )
	{
		ItemInfo old;
		// A uid of 0 or one not in the dictionary is ignored, so empty slots need no special
		// check.
		if( oldUID > 0 && _infoLists.TryGetValue( oldUID, out old ) && old != null )
			old.equipCharacter = 0;
	}
	
	public void UnEquipItem( int itemUID )
	{
		if( itemUID > 0 && HeroInven.Instance != null && _infoLists.ContainsKey(itemUID))
		{
			ItemInfo item = _infoLists[itemUID];
			// The hero comes from the item itself; for an unequipped item this is 0, and
			// VerifySetItem then does nothing.
			int heroUID = item.equipCharacter;
			ItemTypeEnum equipSlot = item.tableData.ItemType;
			
			if( equipSlot == ItemTypeEnum.kWeapon ) {
				HeroInven.Instance.ResetHeroEquipItem( heroUID, equipSlot );
			}
			else if( equipSlot == ItemTypeEnum.kArmor ) {
				HeroInven.Instance.ResetHeroEquipItem( heroUID, equipSlot );
			}
			else if( equipSlot == ItemTypeEnum.kAccessory ) {
				HeroInven.Instance.ResetHeroEquipItem( heroUID, equipSlot );
			}
			else if( equipSlot == ItemTypeEnum.kAttribute ) {
				HeroInven.Instance.ResetHeroEquipItem( heroUID, equipSlot );
			}
			
			item.equipCharacter = 0;
			
			VerifySetItem( heroUID );
		}
	}
	
	public void UnEquipItem( int heroUID, int itemUID )
	{
		// Unlike the single-argument overload, this one uses the caller's hero id rather than the
		// item's recorded owner.
		if( heroUID > 0 && itemUID > 0 && HeroInven.Instance != null && _infoLists.ContainsKey(itemUID))
		{
			ItemInfo item = _infoLists[itemUID];
			ItemTypeEnum equipSlot = item.tableData.ItemType;
			
			if( equipSlot == ItemTypeEnum.kWeapon ) {
				HeroInven.Instance.ResetHeroEquipItem( heroUID, equipSlot );
			}
			else if( equipSlot == ItemTypeEnum.kArmor ) {
				HeroInven.Instance.ResetHeroEquipItem( heroUID, equipSlot );
			}
			else if( equipSlot == ItemTypeEnum.kAccessory ) {
				HeroInven.Instance.ResetHeroEquipItem( heroUID, equipSlot );
			}
			else if( equipSlot == ItemTypeEnum.kAttribute ) {
				HeroInven.Instance.ResetHeroEquipItem( heroUID, equipSlot );
			}
			item.equipCharacter = 0;

			VerifySetItem( heroUID );
		}
	}
	
	public bool CheckNewSign()
	{
		// The check runs only once the times are loaded or LoadNewSignUpdateTime returns 2,
		// meaning all five stored times were read; a first run that has to write defaults returns
		// 1 and shows no sign.
		if( _isUpdateTimeNewSign || 1 < LoadNewSignUpdateTime() )
		{
			ItemInfo item = null;
			for( int i = 0; _itemInven.item != null && i < _itemInven.item.Length; ++i )
			{
				item = _itemInven.item[i];
				// An unequipped item of one of the five tab types shows the sign when its
				// create_time is positive and later than that tab's last-seen time.
				if( item != null && item.equipCharacter == 0 )
				{
					switch( item.tableData.ItemType )
					{
						case ItemTypeEnum.kWeapon :
							if( 0 < item.create_time && _newSignUpdateTimes[0] < item.create_time )
							{
								return true;
							}
						break;
						case ItemTypeEnum.kArmor :
							if( 0 < item.create_time && _newSignUpdateTimes[1] < item.create_time )
							{
								return true;
							}
						break;
						case ItemTypeEnum.kAccessory :
							if( 0 < item.create_time && _newSignUpdateTimes[2] < item.create_time )
							{
								return true;
							}
						break;
						case ItemTypeEnum.kAttribute :
							if( 0 < item.create_time && _newSignUpdateTimes[3] < item.create_time )
							{
								return true;
							}
						break;
						case ItemTypeEnum.kBuff :
							if( 0 < item.create_time && _newSignUpdateTimes[4] < item.create_time )
							{
								return true;
							}
						break;
					}
				}
			}
		}
		
		return false;
	}
	
	private int LoadNewSignUpdateTime()
	{
		int isLoad = 0;	// 0 : skip, 1 : default, 2 : 읽음
	
		if( _itemInven != null && _itemInven.item != null && ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null )
		{
			string userKey = ClientSocket.Instance._loginResult.userID;
			long serverTime = GameUtil.GetServerTimeToSeconds();
			
			if( !string.IsNullOrEmpty(userKey) && 0 < serverTime )
			{
				// Each missing key is set to the current server time and saved, so items already
				// owned on a first run do not count as new.
				isLoad = 2;
				
				if( PlayerPrefs.HasKey( userKey + KEY_ITEM_WEAPON ) )
				{
					_newSignUpdateTimes[0] = long.Parse( PlayerPrefs.GetString( userKey + KEY_ITEM_WEAPON ) );
				}
				else
				{
					_newSignUpdateTimes[0] = serverTime;
					PlayerPrefs.SetString( userKey + KEY_ITEM_WEAPON, serverTime.ToString() );
					isLoad = 1;
				}
				
				if( PlayerPrefs.HasKey( userKey + KEY_ITEM_ARMOR ) )
				{
					_newSignUpdateTimes[1] = long.Parse( PlayerPrefs.GetString( userKey + KEY_ITEM_ARMOR ) );
				}
				else
				{
					_newSignUpdateTimes[1] = serverTime;
					PlayerPrefs.SetString( userKey + KEY_ITEM_ARMOR, serverTime.ToString() );
					isLoad = 1;
				}
				
				if( PlayerPrefs.HasKey( userKey + KEY_ITEM_ACCESSORY ) )
				{
					_newSignUpdateTimes[2] = long.Parse( PlayerPrefs.GetString( userKey + KEY_ITEM_ACCESSORY ) );
				}
				else
				{
					_newSignUpdateTimes[2] = serverTime;
					PlayerPrefs.SetString( userKey + KEY_ITEM_ACCESSORY, serverTime.ToString() );
					isLoad = 1;
				}
				
				if( PlayerPrefs.HasKey( userKey + KEY_ITEM_ATTRIBUTE ) )
				{
					_newSignUpdateTimes[3] = long.Parse( PlayerPrefs.GetString( userKey + KEY_ITEM_ATTRIBUTE ) );
				}
				else
				{
					_newSignUpdateTimes[3] = serverTime;
					PlayerPrefs.SetString( userKey + KEY_ITEM_ATTRIBUTE, serverTime.ToString() );
					isLoad = 1;
				}
				
				if( PlayerPrefs.HasKey( userKey + KEY_ITEM_POTION ) )
				{
					_newSignUpdateTimes[4] = long.Parse( PlayerPrefs.GetString( userKey + KEY_ITEM_POTION ) );
				}
				else
				{
					_newSignUpdateTimes[4] = serverTime;
					PlayerPrefs.SetString( userKey + KEY_ITEM_POTION, serverTime.ToString() );
					isLoad = 1;
				}
				
				// Set after all five values are in memory, so later calls use the array without
				// reading PlayerPrefs again.
				_isUpdateTimeNewSign = true;
				
				if( isLoad == 1 )
				{
					PlayerPrefs.Save();
				}
			}
		}
		
		return isLoad;
	}
	
	public long[] GetUpdateTimeNewSign()
	{
		// Returns the shared array itself, so callers see later updates and can change it; null
		// means no user id or server time is available yet.
		if( _isUpdateTimeNewSign )
		{
			return _newSignUpdateTimes;
		}
		else
		{
			if( 0 < LoadNewSignUpdateTime() )
			{
				return _newSignUpdateTimes;
			}
		}
		
		return null;
	}
	
	public void SetUpdateTimeNewSign( ItemTypeEnum itemType )
	{
		if( ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null )
		{
			string userKey = ClientSocket.Instance._loginResult.userID;
			long serverTime = GameUtil.GetServerTimeToSeconds();
			
			// Records the tab as seen now in memory and in PlayerPrefs; types other than the five
			// tab types are ignored.
			switch( itemType )
			{
				case ItemTypeEnum.kWeapon :
					_newSignUpdateTimes[0] = serverTime;
					PlayerPrefs.SetString( userKey + KEY_ITEM_WEAPON, serverTime.ToString() );
					PlayerPrefs.Save();
				break;
				case ItemTypeEnum.kArmor :
					_newSignUpdateTimes[1] = serverTime;
					PlayerPrefs.SetString( userKey + KEY_ITEM_ARMOR, serverTime.ToString() );
					PlayerPrefs.Save();
				break;
				case ItemTypeEnum.kAccessory :
					_newSignUpdateTimes[2] = serverTime;
					PlayerPrefs.SetString( userKey + KEY_ITEM_ACCESSORY, serverTime.ToString() );
					PlayerPrefs.Save();
				break;
				case ItemTypeEnum.kAttribute :
					_newSignUpdateTimes[3] = serverTime;
					PlayerPrefs.SetString( userKey + KEY_ITEM_ATTRIBUTE, serverTime.ToString() );
					PlayerPrefs.Save();
				break;
				case ItemTypeEnum.kBuff :
					_newSignUpdateTimes[4] = serverTime;
					PlayerPrefs.SetString( userKey + KEY_ITEM_POTION, serverTime.ToString() );
					PlayerPrefs.Save();
				break;
			}
		}
	}
	
	private void VerifySetItem( int heroUID )
	{
		if( heroUID > 0 && _infoLists != null && HeroInven.Instance != null && HeroInven.Instance.InfoLists != null )
		{
			HeroInfo hero_Info;
			int[] weapon = new int[ 4 ];
			int itemId = 0;
			List<int[]> setItemList = new List<int[]>();


			// The hero indexer throws if heroUID is not in InfoLists, so the hero must already be
			// loaded.
			hero_Info = HeroInven.Instance.InfoLists[heroUID];
			// Reset first, so a hero whose slots no longer make a set ends with SetItemID 0.
			HeroInven.Instance.InfoLists[heroUID].SetItemID = 0;
			weapon[0] = hero_Info.weapon_id;
			weapon[1] = hero_Info.armor_id;
			weapon[2] = hero_Info.accessory_id;
			weapon[3] = hero_Info.attribute_id;
			
			setItemList.Clear();
			
			for( int i = 0; i < weapon.Length; ++i )
			{
				itemId	= weapon[ i ];
				if( itemId > 0 )
				{
					if(_infoLists.ContainsKey(itemId))
					{
						ItemInfo item = _infoLists[itemId];
						if(item != null && 0 < item.tableData.SetID)
						{
							int[] redia = {item.tableData.SetID, item.tableData.SetCount};
							setItemList.Add(redia);
						}
					}
				}
			}
			
			if( 0 < setItemList.Count )
			{
				int _setItemId = 0;
				
				for( int i = 0; i < setItemList.Count; i++ )
				{
					if( setItemList.ElementAt( i )[0] > 0 && setItemList.ElementAt( i )[1] <= ( setItemList.Count - i ))
					{
						int cnt = 1;
						_setItemId = setItemList.ElementAt( i )[0];
						
						for( int j = i+1; j < setItemList.Count; j++ )
						{
							if( _setItemId == setItemList.ElementAt( j )[0] )
							{
								cnt++;
							}
						}
						
						if( cnt >= setItemList.ElementAt( i )[1] )
						{
							HeroInven.Instance.InfoLists[heroUID].SetItemID = _setItemId;
							// Stops at the first completed set, unlike the full rebuild in
							// UpdateEquipItems, where a later match wins.
							break;
						}
					}
				}
			}
		}
	}
	
	public string DefaultEnchantGradeSpriteName()
	{
		// The default is computed once and cached, falling back to the literal name when the
		// grade-0 row is missing or empty.
		if( string.IsNullOrEmpty( _enchantGradeSpriteStr ) )
		{
			GlobalTableData itemData = Table<GlobalTableData>.GetProperty( "ItemEnchantLine0" );
			if( itemData != null && !string.IsNullOrEmpty( itemData.StringNote ) )
			{
				_enchantGradeSpriteStr = itemData.StringNote;
			}
			else
			{
				_enchantGradeSpriteStr = "Item_card_grade00";
			}
		}
		
		return _enchantGradeSpriteStr;
	}
	public string EnchantGradeSpriteName( int grade )
	{
		// Grades of 0 or below, and grades with no usable table row, use the default; other
		// results are looked up on every call and not cached.
		if( grade > 0 )
		{
			GlobalTableData itemData = Table<GlobalTableData>.GetProperty( string.Format( "ItemEnchantLine{0}", grade ) );
			if( itemData != null && !string.IsNullOrEmpty( itemData.StringNote ) )
			{
				return itemData.StringNote;
			}
		}
		
		return DefaultEnchantGradeSpriteName();
	}
	
	public void UpdateInvenItemCount( int count )
	{
		// Negative counts are ignored and leave the stored maximum unchanged.
		if( 0 <= count )
		{
			_itemInven.item_inven_count = count;
		}
	}
	
}
