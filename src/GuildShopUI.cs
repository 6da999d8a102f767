/*
 * A singleton component that runs the guild shop screen. At Start it builds one slot per guild
 * store table row and registers handlers for the shop info and purchase replies. Tab clicks choose
 * which slots are visible and move the list camera. Info replies refill every slot and reapply the
 * current tab. Purchase replies are turned into messages by result code, and a successful purchase
 * requests fresh shop info so the slots show the new state.
 */
using UnityEngine;
using System.Collections.Generic;


public class GuildShopUI : MonoBehaviour {
	/// <summary>
	/// Set in Awake; slots and their Buy methods reach the shop through this field.
	/// </summary>
	public static GuildShopUI Instance;
	public GameObject _uiObj;
	public UILabel static_label_hero_tap;
	public UILabel static_label_etc_tap;
	public GameObject guild_shop_list_root;
	public GameObject guild_shop_list_slot;
	/// <summary>
	/// Filled by CreateListSlot in table order, so slot i is paired with
	/// Table&lt;GuildStoreTableData&gt;.DataList[i] in SetListSlotData.
	/// </summary>
	public List<GuildShopUISlot> _guild_shop_slot_list = new List<GuildShopUISlot>();
	/// <summary>
	/// The product last clicked in a slot; the purchase reply reads its JewerCount and UpGradeType.
	/// </summary>
	public GuildStoreTableData _activeProductData = new GuildStoreTableData();
	/// <summary>
	/// Current tab; it decides collider state in SetListSlotData and which tab handler is rerun
	/// when shop info arrives.
	/// </summary>
	public GuildShopTabState _state;
	
	private UITable listTable;
	private S2C_Guild_Shop_Info _guild_shop_info;
	/// <summary>
	/// Reused for every purchase, so the reply handler can read the purhcase_state of the request
	/// last sent.
	/// </summary>
	private C2S_Guild_Shop_Purchase _c2s_guild_shop_purchase = new C2S_Guild_Shop_Purchase();
	private S2C_Guild_Shop_Purchase _s2c_guild_shop_purchase;
	public UIDraggableCamera drag_camera;
	public S2C_Guild_Shop_Info Guild_Shop_Info { get { return _guild_shop_info; } }
	public C2S_Guild_Shop_Purchase _C2S_Guild_Shop_Purhcase { get { return _c2s_guild_shop_purchase; } }
	public S2C_Guild_Shop_Purchase _S2C_Guild_Shop_Purchase { get { return _s2c_guild_shop_purchase; } }

	void Awake() {
		Instance = this;
		// Hidden right after registering; Start only runs once Show activates the object.
		gameObject.SetActive(false);
	}

	void Start () {
		_uiObj.SetActive(true);
		listTable = guild_shop_list_root.GetComponent<UITable>();
		SetLabels();
		CreateListSlot();

		// Added after the slots are built, so any reply handled from here on fills a complete
		// list.
		PacketManager.Instance.AddPacket(PacketType.Guild_Shop_Info, new EventHandler(Recv_S2C_Guild_Shop_Info));
		PacketManager.Instance.AddPacket(PacketType.Guild_Shop_Purchase, new EventHandler(Recv_S2C_Guild_Shop_Purchase));
	}

	public void SetLabels() {
		if(static_label_hero_tap != null) {
			static_label_hero_tap.text = InGameMessageTable.GetPropertyFromLanguage("guild_shop_static_label_hero_tap");
		}
		if(static_label_etc_tap != null) {
			static_label_etc_tap.text = InGameMessageTable.GetPropertyFromLanguage("guild_shop_static_label_etc_tap");
		}
	}

	public void Show() {
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Creates one slot per table row, whatever its Tap value; the tab handlers decide visibility
	/// later.
	/// </summary>
	public void CreateListSlot() {
		GameObject ListSlot;
		GuildShopUISlot listSlotScript;

		for(int i=0; i<Table<GuildStoreTableData>.Count; i++) {
			ListSlot = NGUITools.AddChild(guild_shop_list_root, guild_shop_list_slot);
			if(ListSlot) {
				listSlotScript = ListSlot.GetComponent<GuildShopUISlot>();
				_guild_shop_slot_list.Add(listSlotScript);
			}
		}
	}

	/// <summary>
	/// Gives each slot its row, relays it out, then sets colliders: enabled on the hero tab,
	/// disabled on the etc tab, untouched for any other _state value.
	/// </summary>
	public void SetListSlotData() {
		if(_guild_shop_slot_list.Count > 0) {
			for(int i = 0; i < _guild_shop_slot_list.Count; i++) {
				_guild_shop_slot_list[i].SetData(Table<GuildStoreTableData>.DataList[i], drag_camera);
				_guild_shop_slot_list[i].GetComponent<UIDragCamera>().draggableCamera = drag_camera;
			}
		}
		
		// Runs after SetData because SetData can hide slots and so change what the table lays out.
		if(listTable != null) {
			listTable.Reposition();
		}

		for(int i=0; i<_guild_shop_slot_list.Count; i++) {
			if(_state == GuildShopTabState.kHeroAbility) {
				_guild_shop_slot_list[i].GetComponent<BoxCollider>().enabled = true;
			}
			else if(_state == GuildShopTabState.kEtc) {
				_guild_shop_slot_list[i].GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	public GuildStoreTableData GetActiveProduct() {
		return _activeProductData;
	}

	/// <summary>
	/// Shows only slots whose _data.Tap is 1, which relies on SetListSlotData having already set
	/// each slot's _data. SetData may then hide some of them again by appear order.
	/// </summary>
	public void OnClickHeroSkillTab() {
		_state = GuildShopTabState.kHeroAbility;

		for(int i = 0; i < _guild_shop_slot_list.Count; i++) {
			if(_guild_shop_slot_list[i]._data.Tap == 1) {
				_guild_shop_slot_list[i].gameObject.SetActive(true);
			}
			else {
				_guild_shop_slot_list[i].gameObject.SetActive(false);
			}
		}
		SetListSlotData();

		SpringPosition sp = drag_camera.GetComponent<SpringPosition>();
		if(sp != null) {
			// Turned off before the move, so a running spring does not carry the camera away from
			// the new position.
			sp.enabled = false;
		}
		if(drag_camera != null) {
			// Snaps the camera to this tab's fixed x position and keeps its y and z.
			drag_camera.transform.localPosition = new Vector3(10000, drag_camera.transform.localPosition.y, drag_camera.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Same steps as the hero tab, but for Tap 2 slots and with a different fixed camera x.
	/// </summary>
	public void OnClickEtcTab() {
		_state = GuildShopTabState.kEtc;

		for(int i = 0; i < _guild_shop_slot_list.Count; i++) {
			if(_guild_shop_slot_list[i]._data.Tap == 2) {
				_guild_shop_slot_list[i].gameObject.SetActive(true);
			}
			else {
				_guild_shop_slot_list[i].gameObject.SetActive(false);
			}
		}
		SetListSlotData();

		SpringPosition sp = drag_camera.GetComponent<SpringPosition>();
		if(sp != null) {
			sp.enabled = false;
		}
		if(drag_camera != null) {
			drag_camera.transform.localPosition = new Vector3(10185, drag_camera.transform.localPosition.y, drag_camera.transform.localPosition.z);
		}
	}

	/// <summary>
	/// The reply is handled by Recv_S2C_Guild_Shop_Info, which Start registers.
	/// </summary>
	public void Send_C2S_Guild_Shop_Info() {
		//伝票作成
		CPacket send = new CPacket();
		
		C2S_Guild_Shop_Info c2s_guild_shop_info = new C2S_Guild_Shop_Info();
		c2s_guild_shop_info.guild_id = UserInfo.Instance.UserInfoData.guild_id;

		send.AddBsonPacket(c2s_guild_shop_info, PacketType.Guild_Shop_Info);
		
		//発注電送
		ClientSocket.Instance.SendPacketWaitRequest( send );
	}

	/// <summary>
	/// Stores the reply so slots can read it through Guild_Shop_Info, then rerun the current tab
	/// handler to reapply visibility and the camera position. The tab handler calls SetListSlotData
	/// again.
	/// </summary>
	public void Recv_S2C_Guild_Shop_Info(CPacket packet) {
		if(packet != null) {
			_guild_shop_info = packet.GetBsonPacket<S2C_Guild_Shop_Info>();
			if(_guild_shop_info != null) {
				SetListSlotData();
				if(_state == GuildShopTabState.kHeroAbility) {
					OnClickHeroSkillTab();
				}
				else if(_state == GuildShopTabState.kEtc) {
					OnClickEtcTab();
				}
			}
		}
	}

	/// <summary>
	/// The _state parameter hides the tab field of the same name, so the cast below writes the
	/// purchase kind, not the tab.
	/// </summary>
	public void Send_C2S_Guild_Shop_Purchase(GuildShopPurchaseState _state, GuildShopMoneyState _money_state) {
		CPacket send = new CPacket();
		
		_c2s_guild_shop_purchase.purhcase_state = (int)_state;
		_c2s_guild_shop_purchase.guild_id = UserInfo.Instance.UserInfoData.guild_id;
		_c2s_guild_shop_purchase.money_state = (int)_money_state;

		send.AddBsonPacket(_c2s_guild_shop_purchase, PacketType.Guild_Shop_Purchase);
		
		//発注電送
		ClientSocket.Instance.SendPacketWaitRequest( send );
	}

	public void Recv_S2C_Guild_Shop_Purchase(CPacket packet) {
		if(packet != null) {
			_s2c_guild_shop_purchase = packet.GetBsonPacket<S2C_Guild_Shop_Purchase>();

			if(_s2c_guild_shop_purchase != null) {
				// On three of the failure codes, this object and the name of one of its methods
				// (BuyGem, BuyGold, BuyGetExpForJuwel) are passed to the message box.
				switch(_S2C_Guild_Shop_Purchase.result) {
				case (int)GuildShopPurchaseResult.kSuccess :
					// Refreshes user info first; the shop info is requested last, once the message
					// is queued.
					UserInfo.Instance.SendUserInfo();

					switch(_C2S_Guild_Shop_Purhcase.purhcase_state) {
					case (int)GuildShopPurchaseState.kUpgrade :
						MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildUIShopBuyUpgrade"));
						break;
					case (int)GuildShopPurchaseState.kGetExp :
						MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildUIShopGetExp"));
						break;
					case (int)GuildShopPurchaseState.kGacha :
						// A gacha success opens the reward stage instead of showing a message.
						CommonUI.Instance._stages[(int)CommonStage.Reward].gameObject.SetActive(true);

						break;
					}

					Send_C2S_Guild_Shop_Info();
				break;

				case (int)GuildShopPurchaseResult.kNoGuildMember :
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember"));
					break;
				case (int)GuildShopPurchaseResult.kGuildCoinLack :
					// A gacha reports the shortage. Other purchases offer the jewel price from
					// _activeProductData and name BuyGetExpForJuwel, which resends kGetExp paid
					// with kJuwel.
					if(_C2S_Guild_Shop_Purhcase.purhcase_state == (int)GuildShopPurchaseState.kGacha) {
						MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState2_NeedCoin"));
					}
					else {
						MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("AskGuildShopGetExpByJuwel"), _activeProductData.JewerCount), this.gameObject, "BuyGetExpForJuwel", InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxOK"));
					}
					break;
				case (int)GuildShopPurchaseResult.kGuildMemberMax :
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildShopPurchaseResult.kGuildMemberMax"));
					break;
				case (int)GuildShopPurchaseResult.kJuwelLack :
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState_BuyGem"), this.gameObject, "BuyGem", InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxOK"));
					break;
				case (int)GuildShopPurchaseResult.kExpMax :
					// The message depends on the active product: UpGradeType above 0 uses kExpMax,
					// 0 or below uses kExpMax2, and no product falls back to kExpMax.
					if(_activeProductData != null) {
						if(_activeProductData.UpGradeType > 0) {
							MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildShopPurchaseResult.kExpMax"));
						}
						else {
							MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildShopPurchaseResult.kExpMax2"));
						}
					}
					else {
						MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildShopPurchaseResult.kExpMax"));
					}
					break;
				case (int)GuildShopPurchaseResult.kGoldLack :
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_NeedGold"), this.gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxOK"));
					break;

				default:
					// Codes not handled above are shown as their raw number.
					MessageBoxUI.Instance.PushMessageBox(string.Format("Err Code : {0}",_S2C_Guild_Shop_Purchase.result));
				break;
				}
			}
		}
	}

	/// <summary>
	/// Looks up only the first product's item row; an empty array gives null.
	/// </summary>
	public ItemTableData GetItemTableID(ItemProduct[] itemProduct) {
		if(itemProduct.Length > 0) {
			return Table<ItemTableData>.GetProperty(itemProduct[0].table_id);
		}
		else {
			return null;
		}
	}

	public void UnDisplayCommonUI() {
		CommonUI.Instance.Hide();
	}


	/// <summary>
	/// Named in message boxes; does nothing while no ShopUI instance exists.
	/// </summary>
	public void BuyGem() {
		if(ShopUI.Instance != null) {
			ShopUI.Instance.OnClickTopJewelButton();
		}
	}

	public void BuyGold() {
		if(ShopUI.Instance != null) {
			ShopUI.Instance.OnClickTopGoldButton();
		}
	}

	/// <summary>
	/// Kept on this component so a message box that targets this object can reach it by name.
	/// </summary>
	public void BuyGetExpForJuwel() {
		Send_C2S_Guild_Shop_Purchase(GuildShopPurchaseState.kGetExp, GuildShopMoneyState.kJuwel);
	}
}
