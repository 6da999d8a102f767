/*
 * Keeps a client-side cache of the player's equipment, keyed by item uid, and runs every equipment
 * request and reply with the server. Public request methods check their arguments against the
 * cached dictionaries, store the caller's callback in _afterRecvPacket (and sometimes the sent
 * packet in _afterRecvData), then send. The Recv handlers registered in Start decode the reply,
 * show messages and invoke that callback. On success most handlers restart WaitUpdateEquipData,
 * which re-requests the whole inventory and user info before refreshing the hero screens. Only one
 * callback and one sent packet are held at a time, so a second request sent before the first reply
 * replaces them. Read helpers total a hero's option stats and group the set pieces that hero
 * wears.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Single-instance component: Awake keeps the first copy in Instance and destroys any later one.
/// </summary>
public class EquipInven : MonoBehaviour
{
	/// <summary>
	/// The argument is the decoded reply object, or null when decoding gave nothing; callbacks cast
	/// it to the reply type they expect.
	/// </summary>
	public delegate void AfterRecvPacket(object value); //돌아오는 Packet 구조체를 넘겨준다

	public static EquipInven Instance;

	/// <summary>
	/// Goes false when an inventory or equip request is sent and true only after an inventory reply
	/// has rebuilt _infoLists; WaitUpdateEquipData polls it.
	/// </summary>
	bool _isUpdate;

	/// <summary>
	/// Raw copy of the last inventory reply; _infoLists is built from its equip array.
	/// </summary>
	CEquipInvenData _equipInven = new CEquipInvenData();
	/// <summary>
	/// Equipment uid to item info. It is rebuilt on every inventory reply, and the lock and
	/// option-change handlers also patch entries between rebuilds.
	/// </summary>
	Dictionary<int, EquipInfo> _infoLists = new Dictionary<int, EquipInfo>();

	/// <summary>
	/// Single pending callback slot shared by all request types.
	/// </summary>
	AfterRecvPacket _afterRecvPacket;
	/// <summary>
	/// Holds the request packet for replies that do not echo what was asked, such as option change
	/// and attribute mix.
	/// </summary>
	object _afterRecvData;

	public bool IsUpdate { get { return _isUpdate; } }
	/// <summary>
	/// The setter swaps the dictionary object itself; the next inventory reply clears and refills
	/// whatever dictionary is assigned at that time.
	/// </summary>
	public Dictionary<int, EquipInfo> InfoLists { get { return _infoLists; } set { _infoLists = value; } }

	void Awake( )
	{
		// A second copy destroys its own game object and returns early, so Instance keeps pointing
		// at the first one.
		if( Instance != null )
		{
			Destroy( gameObject );
			return;
		}

		Instance = this;
	}

	void Start( )
	{
		// Each packet type is routed to its Recv handler; the handlers are only reached through
		// this registration.
		PacketManager.Instance.AddPacket( PacketType.Equip_Inven, new EventHandler( Recv_S2C_Equip_Inven ) );
		PacketManager.Instance.AddPacket( PacketType.Equip_Hero_Equip, new EventHandler( Recv_S2C_Equip_Hero_Equip ) );
		PacketManager.Instance.AddPacket( PacketType.Equip_Hero_UnEquip, new EventHandler( Recv_S2C_Equip_Hero_UnEquip ) );
		PacketManager.Instance.AddPacket( PacketType.Equip_Lock, new EventHandler( Recv_S2C_Equip_Lock ) );
		PacketManager.Instance.AddPacket( PacketType.Equip_Enchant, new EventHandler( Recv_S2C_Equip_Enchant ) );
		PacketManager.Instance.AddPacket( PacketType.Equip_Option_Change, new EventHandler( Recv_S2C_Equip_Option_Change ) );
		PacketManager.Instance.AddPacket( PacketType.Equip_Sell, new EventHandler( Recv_S2C_Equip_Sell ) );
		PacketManager.Instance.AddPacket( PacketType.Equip_Sell_One, new EventHandler( Recv_S2C_Equip_Sell_One ) );
		PacketManager.Instance.AddPacket( PacketType.Equip_Inven_Extend, new EventHandler( Recv_S2C_Equip_Inven_Extend ) );
		PacketManager.Instance.AddPacket( PacketType.Equip_Hero_AutoEquip, new EventHandler( Recv_S2C_Equip_Hero_AutoEquip ) );
		PacketManager.Instance.AddPacket(PacketType.Equip_Attribute_Mix, new EventHandler( Recv_S2C_Attribute_Mix));
	}

	/// <summary>
	/// Returns null when uid is not positive, the cache is empty, or no option is found; callers
	/// must null-check. Example: two worn items whose main_option and sub_option_1 are both the
	/// same stat, with values 10 and 5, give map[stat] = 15.
	/// </summary>
	public Dictionary<OptionTypeEnum, int> GetHeroEquipOptionMap( int uid )
	{
		if( uid > 0
			&& _infoLists.Count > 0 )
		{
			var map = new Dictionary<OptionTypeEnum, int>();

			foreach( var info in _infoLists )
			{
				// Only items whose equip_hero_uid matches are counted.
				if( info.Value != null
					&& info.Value.equip_hero_uid == uid )
				{
					// A prefix adds its stat only when the item has a prefix id and its table row
					// is loaded.
					if( info.Value.prefix_table_id > 0 
						&& info.Value.prefixTableData != null )
					{
						if( map.ContainsKey( info.Value.prefixTableData.Attribute_Type ) )
						{
							map[info.Value.prefixTableData.Attribute_Type] += info.Value.prefixTableData.Attribute_Stat;
						}
						else
						{
							map.Add( info.Value.prefixTableData.Attribute_Type, info.Value.prefixTableData.Attribute_Stat );
						}
					}
						            
					// kNONE_OPTION marks an empty option slot, which is skipped.
					if( info.Value.main_option != OptionTypeEnum.kNONE_OPTION )
					{
						if( map.ContainsKey( info.Value.main_option ) )
						{
							map[info.Value.main_option] += info.Value.main_option_value;
						}
						else
						{
							map.Add( info.Value.main_option, info.Value.main_option_value );
						}
					}

					if( info.Value.sub_option_1 != OptionTypeEnum.kNONE_OPTION )
					{
						if( map.ContainsKey( info.Value.sub_option_1 ) )
						{
							map[info.Value.sub_option_1] += info.Value.sub_option_1_value;
						}
						else
						{
							map.Add( info.Value.sub_option_1, info.Value.sub_option_1_value );
						}
					}

					if( info.Value.sub_option_2 != OptionTypeEnum.kNONE_OPTION )
					{
						if( map.ContainsKey( info.Value.sub_option_2 ) )
						{
							map[info.Value.sub_option_2] += info.Value.sub_option_2_value;
						}
						else
						{
							map.Add( info.Value.sub_option_2, info.Value.sub_option_2_value );
						}
					}

					if( info.Value.sub_option_3 != OptionTypeEnum.kNONE_OPTION )
					{
						if( map.ContainsKey( info.Value.sub_option_3 ) )
						{
							map[info.Value.sub_option_3] += info.Value.sub_option_3_value;
						}
						else
						{
							map.Add( info.Value.sub_option_3, info.Value.sub_option_3_value );
						}
					}

					if( info.Value.sub_option_4 != OptionTypeEnum.kNONE_OPTION )
					{
						if( map.ContainsKey( info.Value.sub_option_4 ) )
						{
							map[info.Value.sub_option_4] += info.Value.sub_option_4_value;
						}
						else
						{
							map.Add( info.Value.sub_option_4, info.Value.sub_option_4_value );
						}
					}
				}
			}

			// Set bonuses. GetHeroSetItems returns null unless at least one set reached its first
			// wear threshold, and in that case none are added.
			var setDic = GetHeroSetItems( uid );

			if( setDic != null
				&& setDic.Count > 0 )
			{
				foreach( var setInfo in setDic )
				{
					// A set id with no table row is skipped.
					var table = Table<EquipItemSetTableData>.GetProperty(setInfo.Key);

					if( table != null )
					{
						// setInfo.Value.Length is the number of pieces of that set the hero wears.
						// Example: 3 pieces with Opt1 needing 2 and Opt2 needing 4 adds only the
						// Opt1 bonus.
						if( table.Set_Opt1_Type != OptionTypeEnum.kNONE_OPTION && setInfo.Value.Length >= table.Set_Opt1_WearNo )
						{
							if( map.ContainsKey( table.Set_Opt1_Type ) )
							{
								map[table.Set_Opt1_Type] += table.Set_Opt1_State;
							}
							else
							{
								map.Add( table.Set_Opt1_Type, table.Set_Opt1_State );
							}
						}

						if( table.Set_Opt2_Type != OptionTypeEnum.kNONE_OPTION && setInfo.Value.Length >= table.Set_Opt2_WearNo )
						{
							if( map.ContainsKey( table.Set_Opt2_Type ) )
							{
								map[table.Set_Opt2_Type] += table.Set_Opt2_State;
							}
							else
							{
								map.Add( table.Set_Opt2_Type, table.Set_Opt2_State );
							}
						}

						if( table.Set_Opt3_Type != OptionTypeEnum.kNONE_OPTION && setInfo.Value.Length >= table.Set_Opt3_WearNo )
						{
							if( map.ContainsKey( table.Set_Opt3_Type ) )
							{
								map[table.Set_Opt3_Type] += table.Set_Opt3_State;
							}
							else
							{
								map.Add( table.Set_Opt3_Type, table.Set_Opt3_State );
							}
						}
					}
				}
			}

			// An empty result is returned as null, not as an empty dictionary.
			if( map.Count > 0 )
			{
				return map;
			}
			else if(setDic != null)
			{
				setDic.Clear();
				setDic = null;
			}
		}

		return null;
	}


	#region EquipInven
	//장착 장비 아이템 정보 요청
	public void Send_C2S_Equip_Inven( )
	{
		// Cleared before sending so that a waiting WaitUpdateEquipData keeps polling until this
		// reply has been applied.
		_isUpdate = false;

		CPacket msg = new CPacket( );

		var packet = new C2S_Equip_Inven();

		msg.AddBsonPacket( packet, PacketType.Equip_Inven );

		ClientSocket.Instance.SendPacketWaitRequest( msg );
	}

	//장착 장비 아이템 정보 리스트
	public void Recv_S2C_Equip_Inven( CPacket packet )
	{
		// Both the slot count and the item array are copied before the rebuild.
		var data = packet.GetBsonPacket<S2C_Equip_Inven>();

		_equipInven.equip_inven_count = data.equip_inven_count;
		_equipInven.equip = data.equip;

		UpdateEquipInfo();

		// Set last, so pollers see the flag only after _infoLists has been fully rebuilt.
		_isUpdate = true;
	}

	void UpdateEquipInfo( )
	{
		// The cache is cleared first, so a reply with a null or empty equip array leaves it empty.
		_infoLists.Clear();

		if( _equipInven != null
			&& _equipInven.equip != null
			&& _equipInven.equip.Length > 0 )
		{
			for( int i = 0; i < _equipInven.equip.Length; ++i )
			{
				// Null entries and entries with uid 0 or below are skipped. A repeated uid makes
				// Dictionary.Add throw ArgumentException.
				if( _equipInven.equip[i] != null
					&& _equipInven.equip[i].uid > 0 )
				{
					_infoLists.Add( _equipInven.equip[i].uid, _equipInven.equip[i] );
				}
			}
		}
	}	


	#endregion EquipInven

	#region Equip_Hero_Equip
	//장비 장착
	public void EquipItem( AfterRecvPacket afterDel, int hero_uid, int equip_item_uid )// 영웅 인벤토리 UID, 장착할 장비 아이템 UID
	{
		if( hero_uid > 0 
			&& equip_item_uid > 0
			&& HeroInven.Instance.InfoLists.ContainsKey( hero_uid ) 
			&& EquipInven.Instance.InfoLists.ContainsKey( equip_item_uid ) )
		{
			_afterRecvPacket = afterDel;
			Send_C2S_Equip_Hero_Equip( hero_uid, equip_item_uid );
			
		}
		else
		{

		}
	}

	void Send_C2S_Equip_Hero_Equip( int hero_uid, int equip_item_uid )
	{
		// The flag stays false until a later inventory reply, for example one requested by the
		// refresh coroutine after success.
		_isUpdate = false;
		CPacket msg = new CPacket( );

		var packet = new C2S_Equip_Hero_Equip();
		packet.uid = hero_uid;
		packet.item_uid = equip_item_uid;
		// sell is always sent as false.
		packet.sell = false;

		msg.AddBsonPacket( packet, PacketType.Equip_Hero_Equip);
		ClientSocket.Instance.SendPacketWaitRequest(msg );
	}
	
	void Recv_S2C_Equip_Hero_Equip(CPacket packet)
	{
		if(packet!=null) {
            var data = packet.GetBsonPacket<S2C_Equip_Hero_Equip>();

            if(data != null) {
                if(data.result == 0) {//성공
					
					// Result 0 is treated as success. The item and hero must still be in the local
					// caches before the refresh runs.
					var equipInfo = GetEquipInfo( data.item_uid );

					if(equipInfo != null
						&& HeroInven.Instance
						&& HeroInven.Instance.InfoLists != null
						&& HeroInven.Instance.InfoLists.ContainsKey(data.uid) ) {
						// Stopping by name before starting keeps a single refresh chain running.
						// Stopping by string only affects coroutines that were started with the
						// string name.
						StopCoroutine("WaitUpdateEquipData");
						StartCoroutine("WaitUpdateEquipData");
						// The management popup is closed only for items whose table row has
						// AttributeID 0.
						if(equipInfo.tableData.AttributeID == 0){
							ManagementPopupUI.Instance.Close();
						}

						equipInfo = null;
                    }
                }
                else if( data.result == 1 ) {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroEquipResult_HeroGradeLow"));
				}
            }

            // The callback also runs on failure results, and its argument may be null.
            if(_afterRecvPacket != null) {
                _afterRecvPacket.Invoke(data);
            }
        }

        // Cleared even when the packet itself was null, so a late callback cannot fire on the next
        // reply.
        _afterRecvPacket = null;
    }
	#endregion Equip_Hero_Equip

	#region Equip_Hero_UnEquip
	//장비 해제
	public void UnEquipItem( AfterRecvPacket afterDel, int hero_uid, int[] equip_item_uid )// 영웅 인벤토리 UID, 장착한 장비 아이템 UID
	{
		// Requires a callback and a cached hero. The uid array is passed on unchecked, and it may
		// be null or empty.
		if( afterDel != null
			&& hero_uid > 0 
			&& HeroInven.Instance.InfoLists.ContainsKey( hero_uid ) )
		{
			_afterRecvPacket = afterDel;
			Send_C2S_Equip_Hero_UnEquip( hero_uid, equip_item_uid );

		}
		else
		{

		}
	}
	
	void Send_C2S_Equip_Hero_UnEquip( int hero_uid, int[] equip_item_uid )
	{
		CPacket msg = new CPacket( );
		
		var packet = new C2S_Equip_Hero_UnEquip();
		packet.uid = hero_uid;
		packet.item_uid = equip_item_uid;
		
		msg.AddBsonPacket( packet, PacketType.Equip_Hero_UnEquip );
		ClientSocket.Instance.SendPacketWaitRequest(msg );
	}
	
	void Recv_S2C_Equip_Hero_UnEquip(CPacket packet)
	{
		if(packet!=null) {
			var data = packet.GetBsonPacket<S2C_Equip_Hero_UnEquip>();

			if(data != null) {
				// Result 0 refreshes the data, result 1 shows the full-inventory message, and any
				// other code is shown with its number.
				if(data.result == 0) {
					StopCoroutine("WaitUpdateEquipData");
					StartCoroutine("WaitUpdateEquipData");
				}
				else if( data.result == 1 ) {
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("UnEquipFailMessage_InventoryFull"));
				}
				else {
					MessageBoxUI.Instance.PushMessageBox(string.Format("서버에러 {0}", data.result));
				}
			}

			if( _afterRecvPacket != null )
			{
				_afterRecvPacket.Invoke( data );
			}
		}

		_afterRecvPacket = null;
	}
	#endregion Equip_Hero_UnEquip

	#region Equip_Lock
    //장비 아이템 잠금,잠금해제
    public void LockItem(AfterRecvPacket afterDel, int equip_uid, bool isLock)// 인벤토리 UID
    {
        // The callback must be non-null, and the item must be in the cache; otherwise nothing is
        // sent.
        if(afterDel != null && equip_uid > 0 && _infoLists.ContainsKey(equip_uid)) {
            _afterRecvPacket = afterDel;
            Send_C2S_Equip_Lock(equip_uid, isLock);
        }
    }

    void Send_C2S_Equip_Lock(int equip_uid, bool isLock)
    {
        CPacket msg = new CPacket();

        var packet = new C2S_Equip_Lock();
        packet.equip_uid = equip_uid;
        // The bool is sent as 1 for locked and 0 for unlocked.
        packet.is_lock = isLock ? 1 : 0;

        msg.AddBsonPacket(packet, PacketType.Equip_Lock);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }

    void Recv_S2C_Equip_Lock(CPacket packet)
    {
        if(packet != null) {
            var data = packet.GetBsonPacket<S2C_Equip_Lock>();

            if(data != null) {
                if(data.result == 0) {
					// The cache is patched in place without a refetch. The indexer throws
					// KeyNotFoundException if the uid left the cache after the request was sent.
					_infoLists[data.equip_uid].is_lock = data.is_lock==0 ? false : true;
				}
            }

            if(_afterRecvPacket != null) {
                _afterRecvPacket.Invoke(data);
            }
        }

        _afterRecvPacket = null;
    }
	#endregion Equip_Lock	

	#region Equip_Enchant
	//장비 아이템 강화
	public void EnchantItem( AfterRecvPacket afterDel, int base_uid, int[] material_uid, int price )
	{
		// The base item must be cached and the price positive. afterDel and the material array are
		// not checked.
		if( Instance.InfoLists.ContainsKey( base_uid ) 
		   && price > 0 )
		{
			_afterRecvPacket = afterDel;
			Send_C2S_Equip_Enchant(base_uid, material_uid, price);
		}
	}
	
	void Send_C2S_Equip_Enchant( int base_uid, int[] material_uid, int price)
	{
		CPacket msg = new CPacket( );
		
		var packet = new C2S_Equip_Enchant();
		
		packet.base_uid = base_uid;
		packet.material_uid = material_uid;
		packet.price = price;
		
		msg.AddBsonPacket( packet, PacketType.Equip_Enchant);
		ClientSocket.Instance.SendPacketWaitRequest(msg );

		_afterRecvData = packet;
	}

	void Recv_S2C_Equip_Enchant(CPacket packet)
	{
		if(packet!=null) {
			var data = packet.GetBsonPacket<S2C_Equip_Enchant>();

			if(data!=null) {				
				// 0 is success, 1 shows a literal "Fail", 2 to 6 show their keyed messages, 98
				// shows a generic server error, and any other code is appended to that error text.
				switch(data.result) {
				case 0:
					//장착된 장비도 강화될수 있으니
					data.oldEquip = _infoLists[data.equip.uid];
					ManagementPopupUI.Instance.SetUpEquipEnchant(data);
					StopCoroutine("WaitUpdateEquipData");
					StartCoroutine("WaitUpdateEquipData");
					EquipEnchantUI.Instance.EnchantResultAni( data );
					break;
				case 1:
					MessageBoxUI.Instance.PushMessageBox("Fail");
					break;
				case 2:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_kNoBaseItem"));
					break;
				case 3:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_kNoMaterialItem"));
					break;
				case 4:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_kMateriaItemlLock"));
					break;
				case 5:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_kMaterialItemImmune"));
					break;
				case 6:
					// Passes this object and the name of the BuyGold method below as the message
					// box's action.
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_kNoMonneyForEnchant"), gameObject, "BuyGold", null);
					break;
				case 98:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ServerError"));
					break;
				default:
					MessageBoxUI.Instance.PushMessageBox(string.Format("{0}{1}", InGameMessageTable.GetPropertyFromLanguage("ServerError"), data.result));
					break;
				}
			}

			if( _afterRecvPacket != null ) {
				_afterRecvPacket.Invoke( data );
			}
		}

		_afterRecvPacket = null;
	}
	/// <summary>
	/// Public so the message box above can reach it by name; it only forwards to the top bar's gold
	/// button handler.
	/// </summary>
	public void BuyGold()
	{
        TopInfoUI.Instance.OnGoldButtonClick();
	}
	#endregion Equip_Enchant
	#region Equip_Option_Change
	//옵션 교체권 사용
	public void OptionChangeItem( AfterRecvPacket afterDel, int equip_uid )
	{
		// Requires a callback and a cached item.
		if( afterDel != null
			&& Instance.InfoLists.ContainsKey( equip_uid ) )
		{
			_afterRecvPacket = afterDel;
			this.Send_C2S_Equip_Option_Change(equip_uid);
		}
	}
	
	void Send_C2S_Equip_Option_Change(int equip_uid)
	{
		CPacket msg = new CPacket( );
		
		var packet = new C2S_Equip_Option_Change();
		packet.equip_uid = equip_uid;
		
		msg.AddBsonPacket( packet, PacketType.Equip_Option_Change);
		ClientSocket.Instance.SendPacketWaitRequest(msg );
		
		// The reply handler reads this packet back to find which cache entry to replace.
		_afterRecvData = packet;
	}
	
	void Recv_S2C_Equip_Option_Change(CPacket packet)
	{
		if(packet != null) {
			var data = packet.GetBsonPacket<S2C_Equip_Option_Change>();

			if(data != null) {
				if(data.result == 0) {
					// On success the reply must carry a loaded item with a positive uid; otherwise
					// the cache is left untouched.
					if(data.equip != null
						&& data.equip.tableData != null
						&& data.equip.uid > 0) {

						// _afterRecvData must still hold this request's packet, which holds as
						// long as no other request stored its own packet in between.
						var sendData = (C2S_Equip_Option_Change)_afterRecvData;

						if(sendData != null
							&& _infoLists.ContainsKey(sendData.equip_uid) ) {
							
							// The same uid replaces the entry in place. A different uid removes
							// the old key and adds the new one; for example, old 500 and new 812
							// end with key 812 only. In both cases the old lock flag is carried
							// over.
							if(data.equip.uid == sendData.equip_uid) {
								data.oldEquip = _infoLists[sendData.equip_uid];
								_infoLists[sendData.equip_uid] = data.equip;
								data.equip.is_lock = data.oldEquip.is_lock;
							}
							else {
								data.oldEquip = _infoLists[sendData.equip_uid];
								_infoLists.Remove(sendData.equip_uid);
								_infoLists.Add(data.equip.uid, data.equip);
								data.equip.is_lock = data.oldEquip.is_lock;
								
							}
						}
						else {
							
						}
					}
					else {
						
					}
				}
				else if(data.result >= 999) {
					MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
				}
			}
			
			if( _afterRecvPacket != null ) {
				_afterRecvPacket.Invoke( data );
			}
		}
		
		// Both pending slots are cleared after every reply.
		_afterRecvData = null;
		_afterRecvPacket = null;
	}
	
	#endregion Equip_Option_Change

	#region Equip_Sell
	//장비 아이템 판매
	public void SellItem( AfterRecvPacket afterDel, int equip_uid )// 인벤토리 UID
	{	
		if( Instance.InfoLists.ContainsKey( equip_uid ) )
		{
			_afterRecvPacket = afterDel;
			this.Send_C2S_Equip_Sell_One( equip_uid );

		}
	}
	
	void Send_C2S_Equip_Sell_One( int equip_uid )
	{
		CPacket msg = new CPacket( );

		var packet = new C2S_Equip_Sell_One();
		packet.equip_uid = equip_uid;

		msg.AddBsonPacket( packet, PacketType.Equip_Sell_One);
		ClientSocket.Instance.SendPacketWaitRequest(msg );
		
		// Stored, but this reply's handler does not read it.
		_afterRecvData = packet;
	}
	
	void Recv_S2C_Equip_Sell_One(CPacket packet)
	{
		if(packet!=null) {
			var data = packet.GetBsonPacket<S2C_Equip_Sell_One>();

			if(data!=null) {				
				switch((ClientErrorEnum) data.result) {
				// After a sale the data is refreshed only while the hero management screen is the
				// active tab.
				case ClientErrorEnum.kSucess:
					if( ManagementUI.Instance
					   && HeroManageUI.Instance
					   && ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroManageUI ) {
						StopCoroutine("WaitUpdateEquipData");
						StartCoroutine("WaitUpdateEquipData");
					}
					break;
				case ClientErrorEnum.kEquipSellNoUID:
					// Every error box names ErrorToClose below as its action, which hides the
					// management popups.
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "EquipInfoPopupUI_kEquipSellNoUID" ), gameObject, "ErrorToClose" );
					break;
				case ClientErrorEnum.kEquipSellLock:
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "EquipInfoPopupUI_msgSellOneCheckisLock" ), gameObject, "ErrorToClose" );
					break;
				case ClientErrorEnum.kServerPass:
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "ClientError" ), gameObject, "ErrorToClose" );
					// This case returns, which skips the callback entirely; every other case
					// reaches it.
					return;
				case ClientErrorEnum.kServerError:
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "ServerError" ), gameObject, "ErrorToClose" );
					break;
				default:
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "ClientError" ), gameObject, "ErrorToClose" );
					break;
				}
			}

			if( _afterRecvPacket != null ) {
				_afterRecvPacket.Invoke( data );
			}
		}
	}
	/// <summary>
	/// Public so message boxes can call it by name; it does nothing when no management popup
	/// exists.
	/// </summary>
	public void ErrorToClose()
	{
		if (ManagementPopupUI.Instance) {
			ManagementPopupUI.Instance.HideAll();
		}
	}

	/// <summary>
	/// Requests the inventory, polls every 0.1 s until _isUpdate, then requests user info and polls
	/// its IsUpdate, and only then refreshes the gold label and hero views. There is no timeout, so
	/// it keeps polling until a reply arrives or the coroutine is stopped.
	/// </summary>
	IEnumerator WaitUpdateEquipData()
	{
		Send_C2S_Equip_Inven();

		while(!_isUpdate) {
			yield return new WaitForSeconds(0.1f);
		}
		
		UserInfo.Instance.SendUserInfo();
		
		while(!UserInfo.Instance.IsUpdate) {
			yield return new WaitForSeconds(0.1f);
		}

		TopInfoUI.Instance.UpdateGoldLabel();
		HeroManageUI.Instance.UpdateHeroEquip();
		HeroManageUI.Instance.RefreshHeroDisplay();
		HeroManageUI.Instance.RefreshItemList();
    }

	#endregion


		#region Equip_Sell
	//장비 모두 판매
	//SellType, SellRare in Slot number
	public void SellItems(AfterRecvPacket afterDel, ref HashSet<ItemTypeEnum> typeSet, ref HashSet<EquipEnum.Rarity> rareSet, ref List<int> uidList, int price)// 선택 칸 수
	{
		// Any callback left from an earlier request is dropped on entry.
		_afterRecvPacket = null;

		if(price > 0) {
            if(typeSet != null || rareSet != null)
            {
                var newTypeSet = new List<int>();
                var newRareSet = new List<int>();

                // The callback is stored as soon as a filter exists, even if the empty uidList
                // later prevents sending.
                _afterRecvPacket = afterDel;

                if (typeSet != null && typeSet.Count > 0)
                {
                    foreach (var type in typeSet)
                    {
                        if (type != ItemTypeEnum.kNone)
                        {
                            newTypeSet.Add((int)type);
						}
					}
				}

				if (rareSet != null && rareSet.Count > 0)
				{
					foreach (EquipEnum.Rarity rare in rareSet)
					{
						if (rare != EquipEnum.Rarity.kNone)
						{
							newRareSet.Add((int)rare);
						}
					}
				}

				if (uidList.Count > 0)
				{
					// set으로 보낼 값을 넣고
					// 패킷 세팅하고
					this.Send_C2S_Equip_Sell(newTypeSet.Count > 0 ? newTypeSet.ToArray() : null, newRareSet.Count > 0 ? newRareSet.ToArray() : null, uidList.ToArray(), price);

				}

				newTypeSet.Clear();
				newTypeSet = null;
				newRareSet.Clear();
				newRareSet = null;
			}
		}

		// The caller's collections are emptied and their ref variables set to null even when
		// nothing was sent; a filter passed as null is left null.
		if (typeSet != null) typeSet.Clear();
		typeSet = null;
		if (rareSet != null) rareSet.Clear();
		rareSet = null;
		uidList.Clear();
		uidList = null;
	}

	void Send_C2S_Equip_Sell( int[] types, int[] rares, int[] uids, int price )
	{
		CPacket msg = new CPacket( );

		var packet = new C2S_Equip_Sell();

		// A filter sent as null means no filter of that kind.
		packet.sell_type = types;
		packet.sell_rare = rares;

		packet.equip_uid = uids;

		msg.AddBsonPacket( packet, PacketType.Equip_Sell);
		ClientSocket.Instance.SendPacketWaitRequest(msg );

		_afterRecvData = packet;
	}
	
	void Recv_S2C_Equip_Sell(CPacket packet)
	{
		if(packet != null) {
			var data = packet.GetBsonPacket<S2C_Equip_Sell>();
						
			if(data != null) {				
				// Result 0 confirms the sale and hides the popups. Codes 1 to 4 and 98 map to
				// HeroManageUI error codes, and anything else maps to the server error.
				switch(data.result) {
				case 0:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ItemSellAllPopup_SellMessage"));
					if (ManagementPopupUI.Instance) {
						ManagementPopupUI.Instance.HideAll();
					}
                    break;
				case 1:
					HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kEquipSellAllNoUID);
                    break;
				case 2:
					HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kEquipSellAllLock);
					break;
				case 3:
					HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kEquipSellAllNoType);
					break;
				case 4:
					HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kEquipSellAllNoRare);
					break;
				case 98:
					HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kServerPass);
					break;
				default:
					HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kServerError);	
					break;
				}
			}

			// The refresh runs after every decoded reply, whether it succeeded or failed.
			StopCoroutine("WaitUpdateEquipData");
			StartCoroutine("WaitUpdateEquipData");
			
			if( _afterRecvPacket != null ) {
				_afterRecvPacket.Invoke( data );
			}
		}

		_afterRecvData = null;
		_afterRecvPacket = null;
	}
	#endregion

		#region Equip_Inven_Extend
		//장비 인벤토리 그리드 확장 && 보석 구매
	public void EquipInvenExtend( AfterRecvPacket afterDel, int buyInvenId )
	{
		// Requires a callback and a positive inventory id.
		if( afterDel != null
			 && buyInvenId > 0 )
		{
			_afterRecvPacket = afterDel;
			this.Send_C2S_Equip_Inven_Extend(buyInvenId);
		}
	}
	
	void Send_C2S_Equip_Inven_Extend(int buyInvenId)
	{
		CPacket msg = new CPacket( );
		
		var packet = new C2S_Equip_Inven_Extend();		
		packet.inven_id = buyInvenId;
		
		msg.AddBsonPacket( packet, PacketType.Equip_Inven_Extend );

		ClientSocket.Instance.SendPacketWaitRequest(msg );
		
		_afterRecvData = packet;
	}
	
	void Recv_S2C_Equip_Inven_Extend(CPacket packet)
	{
		if(packet != null) {
			var data = packet.GetBsonPacket<S2C_Equip_Inven_Extend>();

			if(data != null) {				
				// Success only requests user info; the equipment cache is not refetched.
				if(data.result == 0) {
					UserInfo.Instance.SendUserInfo();
				}
			}

			if( _afterRecvPacket != null ) {
				_afterRecvPacket.Invoke( data );
			}
		}

		_afterRecvData = null;
		_afterRecvPacket = null;
	}
	#endregion

    #region Equip_Hero_AutoEquip
    //장비 자동 장착
	public void AutoEquip(AfterRecvPacket afterDel, int uid, ref int[] heroEquips)
    {
        // The uid must be positive and the array non-empty. The array is passed by ref but never
        // reassigned, and the caller's array object goes into the packet.
        if(uid > 0 && heroEquips != null && heroEquips.Length > 0) {
            _afterRecvPacket = afterDel;
            Send_C2S_Equip_Hero_AutoEquip(uid, ref heroEquips);
        }
    }

	void Send_C2S_Equip_Hero_AutoEquip(int uid, ref int[] heroEquips)
    {
        CPacket msg = new CPacket();

		var packet = new C2S_Equip_Hero_AutoEquip();
		packet.uid = uid;
		packet.item_uids = heroEquips;

        msg.AddBsonPacket(packet, PacketType.Equip_Hero_AutoEquip);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
		_afterRecvData = packet;
    }

	void Recv_S2C_Equip_Hero_AutoEquip(CPacket packet)
    {
        if(packet != null) {
            var data = packet.GetBsonPacket<S2C_Equip_Hero_AutoEquip>();
			
			if(data != null) {
				// 0 refreshes, 1 to 3 show their keyed messages, and other codes show the server
				// error.
				switch(data.result) {
					case 0:
						StopCoroutine("WaitUpdateEquipData");
						StartCoroutine("WaitUpdateEquipData");
						break;
					case 1:
                    	MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kEquipHeroAutoEquip_NoUID"));
						break;
					case 2:
						MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kEquipHeroAutoEquip_AlreadyEquip"));
						break;
					case 3:
						MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_kEquipHeroAutoEquip_SameType"));
						break;
					default:
                    	MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ServerError"));
						break;
				}
			}

            if(_afterRecvPacket != null) {
                _afterRecvPacket.Invoke(data);
            }
        }

		_afterRecvData = null;
		_afterRecvPacket = null;
    }
    #endregion

	
	#region -- Get Funcs --

	public EquipInfo GetEquipInfo(int uid)
	{
		// Returns null for uid 0 or below, or for an uncached uid.
		if(uid > 0 && _infoLists.ContainsKey(uid) ) {
			return _infoLists[uid];
		}

		return null;
	}

    /// <summary>
    /// Maps each table slot number to the uid of the worn item. Returns null for uid 0 or below and
    /// an empty map when nothing is worn. If two cached items report the same slot, the one
    /// enumerated later wins.
    /// </summary>
    public Dictionary<EquipEnum.Place, int> GetHeroEquips( int uid )
    {
        Dictionary<EquipEnum.Place, int> heroDic = null;

        if(uid > 0) {
            heroDic = new Dictionary<EquipEnum.Place, int>();

            foreach(var equip in _infoLists) {
                if(equip.Value != null
                    && equip.Value.equip_hero_uid == uid
                    && equip.Value.tableData != null) {

                    // Slot numbers come from the item's table row; items without one were excluded
                    // above.
                    if(heroDic.ContainsKey((EquipEnum.Place)equip.Value.tableData.SlotNumber)) {
                        heroDic[(EquipEnum.Place)equip.Value.tableData.SlotNumber] = equip.Key;
                    }
                    else {
                        heroDic.Add((EquipEnum.Place)equip.Value.tableData.SlotNumber, equip.Key);
                    }
                }
            }
        }

        return heroDic;
    }

	/// <summary>
	/// Only changes the local cache and sends nothing. Assigning a field on each value does not
	/// change the dictionary, so enumeration can continue.
	/// </summary>
	public void RemoveAllHeroEquip(int heroUid)
	{
		if( heroUid > 0 && _infoLists.Count > 0 )
		{
			foreach( var equipInfo in _infoLists )
			{
				if( equipInfo.Value.equip_hero_uid == heroUid )
				{	
					equipInfo.Value.equip_hero_uid = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Groups the hero's worn set pieces by Set_ID, as set id to item uids. Returns null unless
	/// some set has at least two pieces and at least its Set_Opt1_WearNo count. If any set
	/// qualifies, every group is returned, including smaller ones.
	/// </summary>
	public Dictionary<int, int[]> GetHeroSetItems( int heroUid )
	{
		if( heroUid > 0
			&& _infoLists.Count > 0 )
		{
			var heroSetHash = new List<int>();

			foreach( var equipInfo in _infoLists )
			{
				// Only worn items with a table row and a positive Set_ID are collected.
				if( equipInfo.Value != null
				   	&& equipInfo.Value.tableData != null
					&& equipInfo.Value.equip_hero_uid == heroUid
					&& equipInfo.Value.tableData.Set_ID > 0 )
				{					
					heroSetHash.Add( equipInfo.Key );
				}
			}

			if( heroSetHash.Count > 0 )
			{
				bool found = false;
				Dictionary<int, List<int>> infoDic = new Dictionary<int, List<int>>();

				int _setId = 0;
				EquipItemSetTableData table = null;

				for( int i = 0; i < heroSetHash.Count; i++ )
				{
					_setId =_infoLists[heroSetHash[i]].tableData.Set_ID;

					if( !infoDic.ContainsKey( _setId ) )
					{
						table= Table<EquipItemSetTableData>.GetProperty(_setId);
						List<int> lists = new List<int>();
						lists.Add( heroSetHash[i] );
						infoDic.Add( _setId, lists );
					}
					else
					{
						infoDic[_setId].Add( heroSetHash[i] );

						// The threshold is checked only when a second or later piece joins a
						// group, so a single-piece set never sets found. Example: set 7 with 3
						// pieces and Opt1 needing 2 sets found; set 9 with 1 piece is still
						// returned.
						table = Table<EquipItemSetTableData>.GetProperty(_setId);

						// A missing table row never sets found for that set.
						if( table != null && infoDic[_setId].Count >= table.Set_Opt1_WearNo )
						{
							found = true;
						}
					}
				}

				if( found )
				{
					var dic = new Dictionary<int, int[]>();

					foreach (var info in infoDic) 
					{
						table = Table<EquipItemSetTableData>.GetProperty(info.Key);

						dic.Add(info.Key, info.Value.ToArray());
					}

					return dic;
				}

				infoDic.Clear();
				infoDic = null;
			}

			heroSetHash.Clear();
			heroSetHash = null;
		}

		return null;
	}

	/// <summary>
	/// Counts worn pieces per Set_ID. Returns null when no worn set pieces exist, and otherwise a
	/// possibly empty dictionary.
	/// </summary>
	public Dictionary<int, int> GetHeroSetItemIds( int heroUid )
	{
		if( heroUid > 0
			&& _infoLists.Count > 0 )
		{
			var heroSetHash = new List<int>();

			foreach( var equipInfo in _infoLists )
			{
				if( equipInfo.Value != null
				   	&& equipInfo.Value.tableData != null
					&& equipInfo.Value.equip_hero_uid == heroUid
					&& equipInfo.Value.tableData.Set_ID > 0 )
				{					
					heroSetHash.Add( equipInfo.Key );
				}
			}

			if( heroSetHash.Count > 0 )
			{
				var dic = new Dictionary<int, int>();

				int setId = 0;
				
				EquipItemSetTableData table = null;
				
				for( int i = 0; i < heroSetHash.Count; i++ )
				{
					setId = _infoLists[heroSetHash[i]].tableData.Set_ID;

					// A set whose table row is missing is never added. Each later piece repeats
					// the lookup and is skipped the same way, so that set gets no count.
					if( !dic.ContainsKey( setId ) )
					{
						table = Table<EquipItemSetTableData>.GetProperty(setId);

						if( table != null )
						{
							dic.Add( setId, 1 );
						}
					}
					else
					{
						dic[setId]++;
					}
				}

				return dic;
			}
		}

		return null;
	}

	#endregion  // --- Get Funcs --

	#region Equip AttributeMix

	/// <summary>
	/// Public and callback-free. The sent packet is kept so the reply handler can recover item_uid.
	/// </summary>
	public void Send_C2S_Attribute_Mix(int item_uid)
	{
		CPacket msg = new CPacket();
		var packet = new C2S_Equip_Attribute_Mix();
		packet.item_uid = item_uid;
		
		msg.AddBsonPacket( packet, PacketType.Equip_Attribute_Mix);
		ClientSocket.Instance.SendPacketWaitRequest(msg );

		_afterRecvData = packet;

	}
	public void Recv_S2C_Attribute_Mix(CPacket packet)
	{
		if(packet != null)
		{
			var data = packet.GetBsonPacket<S2C_Equip_Attribute_Mix>();
			switch(data.result)
			{
				// On success the stored request identifies the item, and its table ID is passed to
				// the item popup's result view.
				case 0:

					if(_afterRecvData != null)
					{
						C2S_Equip_Attribute_Mix sendData = (C2S_Equip_Attribute_Mix)_afterRecvData;
						var equipInfo = Instance.GetEquipInfo(sendData.item_uid);
						ManagementPopupUI.Instance._itemPopupUI.AttributeMixResult(equipInfo.tableData.ID);
					}

					// Success and the chance-based failure in case 1 both request user info; the
					// other error cases do not.
					UserInfo.Instance.SendUserInfo();

					// 팝업 띄우는 곳
					break;

				case 1:
				// 확률 실패
				
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AttributeMix_Result_Fail"));

				UserInfo.Instance.SendUserInfo();

				break;

				case 2:

				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AttributeMix_NotEnough_Amount"));
				break;

				case 3:
				// 정보 corrupt
				
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AttributeMix_Info_Error"));

				break;

				case 4:	
				//아이템 락 걸려있거나 일반 강화에 들어갈 재료
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AttributeMix_LockItem"));
					break;
				case 5:	
				//필요한 골드가 부족하다
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroEnchantUI_msgNeedGold"));
					break;
				default:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AttributeMix_Info_Error"));
				break;
			}

			// Cleared before the refresh, and the refresh runs for every result code.
			_afterRecvData = null;

			StopCoroutine("WaitUpdateEquipData");
			StartCoroutine("WaitUpdateEquipData");
            //돌아온 패킷에는 item_uid가 포함되어 있지 않으므로, 보냈던 패킷을 지역변수에 담고서 사용
		}
	}

	#endregion



}
