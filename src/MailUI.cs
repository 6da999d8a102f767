/*
 * Runs the mail window. Show localizes once, hides every stage, drops cached responses and
 * requests the mail-new state together with fresh item and hero inventories. A coroutine then
 * waits for all three replies before it opens the main stage, sets the tab badges and selects the
 * first tab, which requests the mail list for that tab's mail type. The list reply fills a small
 * pool of slot objects that are recycled while the list scrolls. Fetching one mail or all mail
 * sends a request, and each reply shows a popup and asks again for user info and the list.
 * _stateSlot picks the mail type sent, _activeSlot is set on a slot click and read when the fetch
 * reply arrives, and a lobby-mode request only updates the lobby mail icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Single-instance component: Awake keeps the first instance in Instance and destroys any later
/// copy.
/// </summary>
public class MailUI : MonoBehaviour
{
	//Enum
	public enum State
	{
		Unknown = 0,
		
		kMain,
		kGetHeroPet,
		kGetItem,
		kCommonHeroPet
	}
	
	/// <summary>
	/// The enum name, such as "kGift", is sent as mail_type in list and fetch-all requests; tabs 1
	/// to 4 select kGift, kHeart, kKey and kDraw in that order.
	/// </summary>
	public enum MailType
	{
		Unknown = 0,
		
		kGift = 1,
		kHeart = 2,
		kKey = 3,
		kDraw = 4
	}
	
	/// <summary>
	/// Compared as int with table_type in mail infos and fetch replies to choose how a received
	/// reward is displayed.
	/// </summary>
	public enum TableType
	{
		Unknown = 0,
		
		kMoney = 1,
		kHero = 2,
		kItem = 3,
		kEquip = 4
	}
	
	public enum ActionType
	{
		Unknown = 0,
		kHero = 2,
		kAchieve = 3,
	}
	
	private enum LocalPacketType
	{
		Unknown = 0,
		
		kMail,
		kGetMail,
		kFetchMail,
		kFetchAllMail
	}
	
	//Const
	public const int MaxMailTabs = 4;
	public const int MaxMailInven = 50;
	public const int MaxExpireTime = 3;
	public const int MinSlotScroll = 3;
	
	//Static
	public static MailUI Instance;
	
	/// <summary>
	/// Set in parallel with the key array in Localization. Entry 4 is recolored in SlotReposition
	/// to show whether fetch-all is available.
	/// </summary>
	public UILabel[] _staticLabels;
	/// <summary>
	/// Number of slot objects created once by CreateItem; scrolling reuses them rather than
	/// creating one per mail.
	/// </summary>
	public int iMaxSlot = 5;
	
	/// <summary>
	/// ChangeStage indexes entries 0 to 2, so at least three stages must be assigned.
	/// </summary>
	public GameObject[] _stages;	
	public State _state;
	public MailType _stateSlot;
	
	/// <summary>
	/// Set only by a non-lobby mail-new reply; WaitUntilRecvData polls it along with the two
	/// inventory flags.
	/// </summary>
	private bool _isUpdate = false;
	
	private Dictionary<ItemTypeEnum,string> _itemNameDic;
	/// <summary>
	/// Localization adds keys to a dictionary, and Dictionary.Add throws on a repeated key, so this
	/// flag keeps it to one run.
	/// </summary>
	private bool _isFirstLocalization = true;
	
	/// <summary>
	/// Last reply of each kind. PrepareVariable clears them on every Show, so stale data from an
	/// earlier opening is not reused.
	/// </summary>
	private S2C_Mail_New _prMail = null;
	private S2C_Mail_List _prGetMail = null;
	private S2C_Mail_Fetch _prFetchMail = null;
	private S2C_Mail_FetchAll _prFetchAllMail = null;
	
	/// <summary>
	/// Set by OnClickSlotFetchButton and read by Recv_S2C_Mail_Fetch, so it must refer to the
	/// clicked slot before the fetch reply arrives.
	/// </summary>
	private MailUISlot _activeSlot = null;
	public MailUISlot ActiveSlot 
	{
		get
		{
			return _activeSlot;
		}
	}
	/// <summary>
	/// Tab whose list arrived last; -1 after Show means none yet. The next list reply hides that
	/// tab's new badge.
	/// </summary>
	private int _prevTabNum;
	
	/// <summary>
	/// These tab arrays are indexed together from 0 to MaxMailTabs-1.
	/// </summary>
	public UIToggle[] _tabs;
	public UISprite[] _tabNewSprites;
	public UISprite[] _tabHaveSprites;
	public UISprite[] _tabIconSprites;
	public UILabel[] _tabLabels;
	
	public UIDraggableCamera _draggableCamera = null;
	public SpringPosition _springPosition = null;
	public GameObject obj_ListRoot = null;
	public GameObject _slotPrefab = null;
	public Transform transform_firstSlotPos = null;
	public Transform transform_secondSlotPos = null;
	/// <summary>
	/// Negative distance between the first two slot anchors. Slot i sits at firstY + gap*i, so the
	/// slots run downward.
	/// </summary>
	private int _iVerticalGap;
	
	/// <summary>
	/// Pooled slots in on-screen order, top first; ScrollingSlot rotates entries between the ends.
	/// </summary>
	private List<MailUISlot> _listSlotItem = new List<MailUISlot>();
	
	
	/// <summary>
	/// Index into mail_infos shown by the top pooled slot.
	/// </summary>
	private int _icurStartSlot;
	
	/// <summary>
	/// Index into mail_infos shown by the lowest filled slot; -1 before any slot is filled.
	/// </summary>
	private int _icurLastSlot;
	
	/// <summary>
	/// While true, Update runs ScrollingSlot every frame.
	/// </summary>
	private bool _isScrollItemUpdate = false;
	
	private bool _slotClearFlag = false;
	
	public UIButton _fetchAllButton;
	
	public UILabel _labelEmptyMail;
	
	/// <summary>
	/// Lets WaitUntilRecvData tell the first arrival after Show apart from later ones.
	/// </summary>
	private bool _isFirstShow = true;
	
	//pet,hero camera
	public GameObject _modelPosition;
	public GameObject _gradePostion;
	public GameObject[] _gradeObjs;
	public UILabel _modelName;
	
	private GameObject _heroModelObject;
	
	/// <summary>
	/// When true, the next mail-new reply only updates lobby icons and does not open this window.
	/// </summary>
	public bool isLobbyFlag = false;
	
	/// <summary>
	/// Scratch item table row, reused while the fetch-all summary is built.
	/// </summary>
	private ItemTableData _itemData;
	
	void Awake()
	{
		// A duplicate destroys itself before registering, so only one Mail_New handler is added.
		if (Instance)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		Instance = this;
		
		PacketManager.Instance.AddPacket (PacketType.Mail_New, Recv_S2C_Mail_New);
		
	}
	
	void Start ()
	{
		// The list and fetch handlers are registered here, while the Mail_New handler is
		// registered in Awake.
		PacketManager.Instance.AddPacket (PacketType.Mail_List, Recv_S2C_Mail_List);
		PacketManager.Instance.AddPacket (PacketType.Mail_Fetch, Recv_S2C_Mail_Fetch);
		PacketManager.Instance.AddPacket (PacketType.Mail_FetchAll, Recv_S2C_Mail_FetchAll);
		
	}
	
	void Localization()
	{
		// Entry i is the text key for _staticLabels[i], so _staticLabels must have no more entries
		// than these 13 keys.
		string[] txts = new string[]
		{
			"Text_Tab_MailUI1_1Gift"
			,"Text_Tab_MailUI1_2Key"
			,"Text_Tab_MailUI1_3Etc"
			,"Text_MailUI1_BackExplain"
			,"Text_Button_MailUI1_FetchAll"
			,"Text_MailUI2_BackTitle"
			,"Text_Button_MailUI2_OK"
			,"Text_Tab_MailUI1_4Draw",
			"Text_Tab_MailUI1_1Gift",
			"Text_Tab_MailUI1_3Etc",
			"Text_Tab_MailUI1_2Key",
			"Text_Tab_MailUI1_4Draw",
			"MailUI_Title"
		};
		
		for (int i = 0; i < _staticLabels.Length; i++)
		{
			if (_staticLabels[i] != null && txts [i] != null) {
				_staticLabels [i].text = InGameMessageTable.GetPropertyFromLanguage (txts [i]);
			}
			else
			{
			}
		}
		
		// Localized display names per item type; filled once because of the _isFirstLocalization
		// guard.
		if (_itemNameDic == null) _itemNameDic = new Dictionary<ItemTypeEnum,string>();
		_itemNameDic.Add(ItemTypeEnum.kGold, InGameMessageTable.GetPropertyFromLanguage("ItemType_Gold"));
		_itemNameDic.Add(ItemTypeEnum.kKey, InGameMessageTable.GetPropertyFromLanguage("ItemType_Key"));
		_itemNameDic.Add(ItemTypeEnum.kHeart, InGameMessageTable.GetPropertyFromLanguage("ItemType_Heart"));
		_itemNameDic.Add(ItemTypeEnum.kJewel, InGameMessageTable.GetPropertyFromLanguage("ItemType_Jewel"));
		_itemNameDic.Add(ItemTypeEnum.kBuff, InGameMessageTable.GetPropertyFromLanguage("ItemType_Buff"));
		_itemNameDic.Add(ItemTypeEnum.kPvP, InGameMessageTable.GetPropertyFromLanguage("ItemType_Pvp"));
		_itemNameDic.Add(ItemTypeEnum.kSiege, InGameMessageTable.GetPropertyFromLanguage("ItemType_Siege"));
		_itemNameDic.Add(ItemTypeEnum.kSiegeMode, InGameMessageTable.GetPropertyFromLanguage("ItemType_SiegeMode"));
		_itemNameDic.Add(ItemTypeEnum.kMateriel, InGameMessageTable.GetPropertyFromLanguage("ItemType_Materiel"));
		_itemNameDic.Add(ItemTypeEnum.kAttribute, InGameMessageTable.GetPropertyFromLanguage("ItemType_Attribute"));
		_itemNameDic.Add(ItemTypeEnum.kGuildCoin,InGameMessageTable.GetPropertyFromLanguage("ItemType_GuildCoin"));
		
		if(_labelEmptyMail != null) _labelEmptyMail.text = InGameMessageTable.GetPropertyFromLanguage("_txtMailEmpty");
		
	}
	
	public void Show()
	{
		if (_isFirstLocalization)
		{
			Localization();
			_isFirstLocalization = false;
		}
		
		gameObject.SetActive(true);
		
		// Every entry of _stages must be assigned, because the loop reads activeSelf on each one.
		TurnOffStage();
		
		PrepareVariable();
		
		// Also starts the coroutine that opens the window once the replies arrive. Because the
		// coroutine yields before its first check, the flags set below are in place before it
		// resumes.
		Send_C2S_Mail_New();
		
		_isFirstShow = true;
		
		_prevTabNum = -1;
	
	}
	
	public void Hide()
	{
		// Closing asks for town info again and stops the per-frame slot scrolling.
		gameObject.SetActive(false);
		TownInfo.Instance.Send_C2S_TownInfo();
		
		_isScrollItemUpdate = false;
	}
	
	private void TurnOffStage()
	{
		if (_stages != null)
		{
			for (int i = 0; i < _stages.Length; i++)
			{
				if (_stages[i].activeSelf) _stages[i].SetActive(false);
			}
		}
	}
	
	private void PrepareVariable()
	{
		if (_prMail != null) _prMail = null;
		if (_prGetMail != null) _prGetMail = null;
		if (_prFetchMail != null) _prFetchMail = null;
		if (_prFetchAllMail != null) _prFetchAllMail = null;
		
	}
	
	/// <summary>
	/// The request is always sent. In lobby mode the method returns before touching window state,
	/// so the reply is routed only to the lobby icons.
	/// </summary>
	public void Send_C2S_Mail_New(bool _isLobbyFlag = false)
	{
		CPacket packet = new CPacket ();
		C2S_Mail_New _packet = new C2S_Mail_New ();
		packet.AddBsonPacket<C2S_Mail_New> (_packet, PacketType.Mail_New);
		ClientSocket.Instance.SendPacketWaitRequest (packet);
		
		isLobbyFlag = _isLobbyFlag;
		if (isLobbyFlag) return;
		
		// Clearing _isUpdate makes the coroutine wait for this request's reply rather than an
		// earlier one.
		_isUpdate = false;
		_slotClearFlag = true;
		
		//재화 갱신
		ItemInven.Instance.Send_C2S_Item_Inven();
		HeroInven.Instance.Send_C2S_Hero_Inven();
		
		// Stopping by name before starting keeps only one waiting loop running when Show is called
		// again.
		StopCoroutine("WaitUntilRecvData");
		StartCoroutine("WaitUntilRecvData");
	}
	
	private void Recv_S2C_Mail_New(CPacket packet)
	{
		if (packet != null) {
			// The flag is cleared first, so later replies take the window path again.
			if( isLobbyFlag ){
				isLobbyFlag = false;
				S2C_Mail_New pr = packet.GetBsonPacket<S2C_Mail_New> ();
				int newIcon = 0;
				if (pr.mail_state != null) {
					// mail_state above 1 wins at once and shows the new icon; a value of 1 only
					// shows the notice. For example, {0,1,0,2} gives the new icon, {1,0,0,0} gives
					// the notice, and all zeros hide both.
					for (int i=0; i < pr.mail_state.Length; i++) {
						if(pr.mail_state[i] > 1 )
						{
							newIcon = 2;
							break;
						}
						else if( pr.mail_state[i] > 0 ){
							newIcon = 1;
						}
					}
				}
				if(newIcon == 2) {
					TopInfoUI.Instance.LobbyMailNew(true);
					TopInfoUI.Instance.LobbyMailNotice(false);
				}
				else if(newIcon == 1)
				{
					TopInfoUI.Instance.LobbyMailNew(false);
					TopInfoUI.Instance.LobbyMailNotice(true);
				}
				else
				{
					TopInfoUI.Instance.LobbyMailNew(false);
					TopInfoUI.Instance.LobbyMailNotice(false);
				}
			}
			else {
				// Window path: the reply is cached for SetupTabState, and the coroutine is
				// released.
				_prMail = packet.GetBsonPacket<S2C_Mail_New> ();
				_isUpdate = true;
			}
		} else {
			
		}
	}
	
	private IEnumerator WaitUntilRecvData()
	{
		// Polls every 0.1 seconds until the mail-new reply and both inventory replies have been
		// flagged as updated.
		while (!_isUpdate || !HeroInven.Instance.IsUpdate || !ItemInven.Instance.IsUpdate)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		// Game 끄기
		if (MainLobbyUI.Instance != null && MainLobbyUI.Instance.gameObject.activeSelf)
			MainLobbyUI.Instance.Hide();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMailUI);
		
		
		ChangeStage(State.kMain);
		
		SetupTabState();
		
		// On the first show with tab 0 already on, OnClickTab1 is called directly to request the
		// gift list; otherwise only the toggle value is set to true.
		if ( _isFirstShow && _tabs[0].value)
		{
			OnClickTab1();
		}
		else
		{
			_tabs[0].value = true;
		}
		
		_isFirstShow = false;
		
	}
	
	//Mail List - 미수령된 우편들 리스트 얻어오기
	public void Send_C2S_Mail_List()
	{
		// Packet Info Set...
		CPacket packet = new CPacket ();
		C2S_Mail_List _packet = new C2S_Mail_List ();
		
		// The current tab's mail type name picks which list the server returns.
		_packet.mail_type = _stateSlot.ToString();
		
		packet.AddBsonPacket<C2S_Mail_List> (_packet, PacketType.Mail_List);
		ClientSocket.Instance.SendPacketWaitRequest (packet);
	}
	
	private void Recv_S2C_Mail_List(CPacket packet)
	{
		
		if (packet != null) 
		{
			_prGetMail = packet.GetBsonPacket<S2C_Mail_List> ();
			
			// The first tab that is on is the one whose list just arrived. The new badge of the
			// tab viewed before it is hidden. For example, after tab 0 then tab 2, tab 0's badge
			// is cleared and _prevTabNum becomes 2.
			for (int i = 0; i < MaxMailTabs; i++)
			{
				if (_tabs[i] != null && _tabs[i].value)
				{
					if (0 <= _prevTabNum)
					{
						if (_tabNewSprites[_prevTabNum] != null && _tabNewSprites[_prevTabNum].enabled)
						{
							_tabNewSprites[_prevTabNum].enabled = false;
						}
					}
					_prevTabNum = i;
					break;
				}
			}
			SlotSetUp();
			
		} else {
			
		}
	}
	
	//Mail Fetch - 선물 하나 가져오기
	public void Send_C2S_Mail_Fetch(int uid)
	{
		// Packet Info Set...
		CPacket packet = new CPacket ();
		C2S_Mail_Fetch _packet = new C2S_Mail_Fetch ();
		
		_packet.uid = uid;
		
		packet.AddBsonPacket<C2S_Mail_Fetch> (_packet, PacketType.Mail_Fetch);
		ClientSocket.Instance.SendPacketWaitRequest (packet);
	}
	
	private void Recv_S2C_Mail_Fetch(CPacket packet)
	{
		if (packet != null)
		{
			_prFetchMail = packet.GetBsonPacket<S2C_Mail_Fetch>();
			// Result 1 (not in a guild) and result 2 (inventory full) each show a message and stop
			// before any reward handling.
			switch (_prFetchMail.result)
			{
				case 1:// 1:길드에 가입 되어있지 않아 길드 코인 아이템을 얻지 못했습니다.
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Mail_Result_NotGuild"));
					return;
				
				case 2:// 2:인벤토리가 가득차서 아이템을 얻지 못했습니다.
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("LabelMailItemInvenOver"));
					return;
			}
				
			if (_prFetchMail != null)
			{
				// Success needs a positive received uid, table id and table type; any other reply
				// goes to the failure messages below.
				if ( 0 <_prFetchMail.recv_uid && 0 <_prFetchMail.table_id && 0 < _prFetchMail.table_type)
				{
					int uid = _prFetchMail.recv_uid;
					MailInfo info = _activeSlot._mailInfo;
					// A reward is displayed only when the reply's mail matches the slot the player
					// clicked.
					if (uid == info.uid)
					{
						if (TopInfoUI.Instance != null)
						{
							if(UserInfo.Instance != null){
								// User info and the current tab's list are requested again, so the
								// fetched mail leaves the list.
								UserInfo.Instance.SendUserInfo();
								Send_C2S_Mail_List();
							}
							if (info.table_type == (int)TableType.kItem)
							{
								// Item mails carry an ItemTableData on the slot, and its item type
								// picks the popup.
								ItemTypeEnum type = ((ItemTableData)_activeSlot._itemData).ItemType;
								switch (type)
								{
									// Currency-like and stackable types only show a message built
									// from the item name and the mail's count.
									case ItemTypeEnum.kBuff:
									case ItemTypeEnum.kGold:
									case ItemTypeEnum.kKey:
									case ItemTypeEnum.kHeart:
									case ItemTypeEnum.kJewel:
									case ItemTypeEnum.kPvP:
									case ItemTypeEnum.kSiege:
									case ItemTypeEnum.kSiegeMode:
									case ItemTypeEnum.kMateriel:
									case ItemTypeEnum.kAttribute:
									case ItemTypeEnum.kGuildCoin:
									case ItemTypeEnum.kSweep:
									case ItemTypeEnum.kShard:
									case ItemTypeEnum.kRedCoin:
									case ItemTypeEnum.kSecret_key:
										if (MessageBoxUI.Instance != null)
										{
											MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueMail_Fetch"),((ItemTableData)_activeSlot._itemData).Name,info.count));
										}
										break;
													
									// Equipment-type items open the item display with their
									// prefix, with OnClickOkBtn as its callback by name, and
									// refresh the equipment inventory.
									case ItemTypeEnum.kWeapon:
									case ItemTypeEnum.kArmor:
									case ItemTypeEnum.kAccessory:
									case ItemTypeEnum.kDrawEquip:
										EquipItemTableData property1 = Table<EquipItemTableData>.GetProperty(_prFetchMail.table_id);
										if (property1 != null)
										{
											//Reset 삼푼더카운트 버그
											if(CommonUI.Instance._materialItemCount != null && CommonUI.Instance._materialItemCount.gameObject.activeSelf)
											{
												CommonUI.Instance._materialItemCount.gameObject.SetActive(false);
											}
											CommonUI.Instance.DisplayItem(_prFetchMail.table_id,_prFetchMail.prefix_id, this, "OnClickOkBtn");
											EquipInven.Instance.Send_C2S_Equip_Inven();
										}
										break;
															
									// Uses the reply's table type and id rather than the slot's
									// item. Only a hero result shows the draw card, after the
									// window stages are hidden.
									case ItemTypeEnum.kDrawHero:
										MailUI.TableType tableType = (MailUI.TableType)_prFetchMail.table_type;
										int tableID = _prFetchMail.table_id;
										if (CommonUI.Instance != null && tableType != MailUI.TableType.Unknown && 0 < tableID)
										{
											switch (tableType)
											{
												case MailUI.TableType.kHero:
													HeroTableData property = Table<HeroTableData>.GetProperty(tableID);
													if (property != null)
													{	
														ChangeStage(State.kCommonHeroPet);
														CommonUI.Instance.TurnOffLight();
														CommonUI.Instance.DisplayDrawCard(property.DataCode, property.Title, property.Name, property.Grade, property.ConstellationImg, this, "OnClickOkBtn", CommonUI.LocalEnum.kResultDrawEffect,_prFetchMail.attribute);
														HeroInven.Instance.Send_C2S_Hero_Inven ();
														
													}
													break;
												}
										}
										else
										{
										}
										break;
										
									// The hero shown is the one chosen in SelectPluckUI, together
									// with the attribute it saved there.
									case ItemTypeEnum.kSelectHero:
										if (SelectPluckUI.Instance != null && SelectPluckUI.Instance.gameObject.activeSelf)
										{
											SelectPluckUI.Instance.Hide();
										}
										
										HeroTableData selectProperty = Table<HeroTableData>.GetProperty(SelectPluckUI.Instance.HeroTableData.ID);
										
										if (selectProperty !=null && UserInfo.Instance != null)
										{
											// Turning an already active stage off and on makes
											// Unity run its disable and enable handling again
											// before the model is shown.
											if (CommonUI.Instance._stages[0].gameObject.activeSelf)
											{
												CommonUI.Instance._stages[0].gameObject.SetActive(false);
												CommonUI.Instance._stages[0].gameObject.SetActive(true);
											}
											else
											{
												CommonUI.Instance._stages[0].gameObject.SetActive( true );
											}
											
											CommonUI.Instance.DisplayCharacterModel(selectProperty.DataCode, selectProperty.Title, selectProperty.Name, selectProperty.Grade,selectProperty.ConstellationImg, SelectPluckUI.Instance._save_attribute, selectProperty.UIScale);
										}
										break;
								}
							}
							else if (info.table_type == (int)TableType.kHero)
							{
								// A direct hero mail shows the draw-card effect for the hero id in
								// the reply and refreshes the hero inventory.
								MailUI.TableType tableType = (MailUI.TableType)_prFetchMail.table_type;
								int tableID = _prFetchMail.table_id;
								if (CommonUI.Instance != null && tableType != MailUI.TableType.Unknown && 0 < tableID)
								{
									switch (tableType)
									{
										case MailUI.TableType.kHero:
											HeroTableData property = Table<HeroTableData>.GetProperty(tableID);
											if (property != null)
											{	
												ChangeStage(State.kCommonHeroPet);
												CommonUI.Instance.DisplayDrawCard(property.DataCode, property.Title, property.Name, property.Grade, property.ConstellationImg, this, "OnClickOkBtn", CommonUI.LocalEnum.kResultDrawEffect, _prFetchMail.attribute);
												HeroInven.Instance.Send_C2S_Hero_Inven ();
												
											}
											break;
										}
								}
								else
								{
								}
							}
							else if (info.table_type == (int)TableType.kEquip)
							{
										
								// A direct equipment mail shows the same item display as
								// equipment-type items.
								EquipItemTableData property1 = Table<EquipItemTableData>.GetProperty(_prFetchMail.table_id);
								if (property1 != null)
								{
									//Reset 삼푼더카운트 버그
									if(CommonUI.Instance._materialItemCount != null && CommonUI.Instance._materialItemCount.gameObject.activeSelf)
									{
										CommonUI.Instance._materialItemCount.gameObject.SetActive(false);
									}
									CommonUI.Instance.DisplayItem(_prFetchMail.table_id, _prFetchMail.prefix_id, this, "OnClickOkBtn");
									EquipInven.Instance.Send_C2S_Equip_Inven();
								}
							}
							else
							{
							}
						}
					}
				}
				else	//가져오기 실패 했을 경우
				{
					// Failure message by mail type: hero mail, or draw-hero and select-hero items,
					// get the hero-inventory-full text; other items and equipment get the
					// item-inventory-full text. Any other type shows nothing.
					MailInfo info = _activeSlot._mailInfo;
					if ( info != null)
					{
						switch ((TableType)info.table_type)
						{
							case TableType.kHero :
								string guideMessage1 = InGameMessageTable.GetPropertyFromLanguage("LabelMailHeroInvenOver");
								if (!string.IsNullOrEmpty(guideMessage1))
								{
									MessageBoxUI.Instance.PushMessageBox(guideMessage1);
								}
								break;
								
							case TableType.kItem :
								string guideMessage2;
								var itemData = Table<ItemTableData>.GetProperty(info.table_id);
								if (itemData != null)
								{
									if (itemData.ItemType == ItemTypeEnum.kDrawHero || itemData.ItemType == ItemTypeEnum.kSelectHero)
									{
										guideMessage2 = InGameMessageTable.GetPropertyFromLanguage("LabelMailHeroInvenOver");
									}
									else
									{
										guideMessage2 = InGameMessageTable.GetPropertyFromLanguage("LabelMailItemInvenOver");
									}
								}
								else
								{
									guideMessage2 = InGameMessageTable.GetPropertyFromLanguage("LabelMailItemInvenOver");
								}
								if (!string.IsNullOrEmpty(guideMessage2))
								{
									MessageBoxUI.Instance.PushMessageBox(guideMessage2);
								}
								break;
								
							case TableType.kEquip :
								string guideMessage3 = InGameMessageTable.GetPropertyFromLanguage("LabelMailItemInvenOver");
								if (!string.IsNullOrEmpty(guideMessage3))
								{
									MessageBoxUI.Instance.PushMessageBox(guideMessage3);
								}
								break;
						}
					}
					else
					{
						// With no mail info on the active slot, the hero-inventory-full text is
						// shown.
						string guideMessage4 = InGameMessageTable.GetPropertyFromLanguage("LabelMailHeroInvenOver");
						if (!string.IsNullOrEmpty(guideMessage4))
						{
							MessageBoxUI.Instance.PushMessageBox(guideMessage4);
						}
					}
				}
			}
			else
			{
			}
		}
		else
		{
		}
	}
	
	//Mail FetchAll - 선물 전부 가져오기
	public void Send_C2S_Mail_FetchAll()
	{
		// Packet Info Set...
		CPacket packet = new CPacket ();
		C2S_Mail_FetchAll _packet = new C2S_Mail_FetchAll ();
		
		// Fetch-all covers only the mail type of the current tab.
		_packet.mail_type = _stateSlot.ToString();
		
		packet.AddBsonPacket<C2S_Mail_FetchAll> (_packet, PacketType.Mail_FetchAll);
		ClientSocket.Instance.SendPacketWaitRequest (packet);
	}
	
	/// <summary>
	/// Item name mapped to the summed count, shown in the fetch-all summary box.
	/// </summary>
	private Dictionary<string,int> dic_getItem = new Dictionary<string,int>();
	
	/// <summary>
	/// Copy of the last received list, refilled by SlotSetUp, used to resolve the uids a fetch-all
	/// reply returns.
	/// </summary>
	private List<MailInfo> _listMailInfo = new List<MailInfo>();
	private void Recv_S2C_Mail_FetchAll(CPacket packet)
	{
		
		if (packet != null) 
		{
			_prFetchAllMail = packet.GetBsonPacket<S2C_Mail_FetchAll> ();
			
			//청구한 우편id가 있을때
			if (null != _listMailInfo && 0 < _listMailInfo.Count)
			{
				//벙포에서 받은 우편ID가 존재하면
				if (_prFetchAllMail != null && _prFetchAllMail.recv_uids != null && 0 < _prFetchAllMail.recv_uids.Length)
				{
					int[] recvs = _prFetchAllMail.recv_uids;
					dic_getItem.Clear();
					for (int i = 0; i < recvs.Length; i++)
					{
						// A uid that is not in the local list is skipped.
						MailInfo info = _listMailInfo.Find(val => val != null && val.uid == recvs[i]);
						if (null != info)
						{
							if (info.table_type == (int)(MailUI.TableType.kItem))
							{
								_itemData = Table<ItemTableData>.GetProperty(info.table_id);
							}
						}
						else
						{
							continue;
						}
						string itemName = string.Empty;
						// The display name comes from the hero or equipment table for those types
						// and from the item row loaded just above otherwise. Mails with the same
						// name add up: counts of 100 and 50 give one entry of 150.
						itemName = info.table_type == (int)MailUI.TableType.kHero ? Table<HeroTableData>.GetProperty(info.table_id).Name
							: info.table_type == (int)MailUI.TableType.kEquip ? Table<EquipItemTableData>.GetProperty(info.table_id).Name : _itemData.Name;
						if (!dic_getItem.ContainsKey(itemName)) dic_getItem.Add(itemName,info.count);
						else dic_getItem[itemName] += info.count;
						
					}
					
					
					if (UserInfo.Instance != null)
					{
						UserInfo.Instance.SendUserInfo();
						Send_C2S_Mail_List();
					}
					if (MessageBoxUI.Instance != null)
					{
						MessageBoxUI.Instance.MessageBoxMailUIAllTake(dic_getItem);
					}
				}
			}
		} else {
			
		}
	}
	
	
	//UI Function
	private void ChangeStage(State state)
	{
		// kMain shows only stage 0. kGetHeroPet and kCommonHeroPet hide all three stages. kGetItem
		// leaves the stages as they are, but is still recorded in _state.
		switch (state)
		{
			case State.kMain :
				_stages[0].SetActive(true);
				_stages[1].SetActive(false);
				_stages[2].SetActive(false);
				break;
				
			case State.kGetHeroPet :
				_stages[0].SetActive(false);
				_stages[1].SetActive(false);
				_stages[2].SetActive(false);
				break;
				
			case State.kGetItem :
				
				
				break;
				
			case State.kCommonHeroPet :
				_stages[0].SetActive(false);
				_stages[1].SetActive(false);
				_stages[2].SetActive(false);
				
				break;
		}
		
		if (state != State.Unknown) _state = state;
	}
	
	
	//new Tag 붙이는 Fuc.
	public void SetupTabState()
	{
		// For each tab, mail_state 0 hides both badges, 1 shows only the have badge, and 2 or more
		// shows both. mail_state needs at least MaxMailTabs entries.
		if (_prMail != null && _tabNewSprites != null && _tabHaveSprites != null)
		{
			for (int i = 0; i < MaxMailTabs; i++)
			{
				if (_tabNewSprites[i] != null && _tabHaveSprites[i] != null)
				{
					if (0 < _prMail.mail_state[i])
					{
						if (1 < _prMail.mail_state[i])
						{
							_tabNewSprites[i].enabled = true;
							_tabHaveSprites[i].enabled = true;
						}
						else
						{
							_tabNewSprites[i].enabled = false;
							_tabHaveSprites[i].enabled = true;	
						}
					}
					else
					{
						_tabNewSprites[i].enabled = false;
						_tabHaveSprites[i].enabled = false;
					}
				}
				else
				{
				}
			}
		}
	}
	
	
	#region Draggable Panel
	//슬롯을 스크롤하는 함수
	
	/// <summary>
	/// Creates the slot items.
	/// </summary>
	private void CreateItem()
	{
		// For example, anchors at y 100 and y -20 give a gap of -120, so slot 2 is placed at y
		// -140.
		_iVerticalGap = -(int) System.Math.Abs(transform_firstSlotPos.localPosition.y - transform_secondSlotPos.localPosition.y);

		for (int i = 0; i < iMaxSlot; i++ )
		{
			GameObject _obj = NGUITools.AddChild(obj_ListRoot, _slotPrefab);
			_obj.name = string.Format("{0}_MailSlot", i);
			
			MailUISlot _mailSlot = _obj.GetComponent<MailUISlot>();
			_mailSlot.transform.localPosition = new Vector3(transform_firstSlotPos.localPosition.x,
			                                                transform_firstSlotPos.localPosition.y + (_iVerticalGap * i),
			                                                transform_firstSlotPos.localPosition.z);
			
			if (_mailSlot != null)
			{
				_mailSlot.SetDraggableCamera(_draggableCamera);
			}
			_listSlotItem.Add(_mailSlot);
		}
	}
	
	/// <summary>
	/// Slots the set up.
	/// </summary>
	private void SlotSetUp()
	{
		if (_prGetMail != null &&  _prGetMail.mail_infos != null &&  _draggableCamera != null)
		{
			// The pool is created on the first list only and reused for every later list.
			if (_listSlotItem.Count == 0)	CreateItem();
			
			
			// The spring is disabled and the camera reset, so a new list starts at its top.
			_springPosition.enabled = false;
			_draggableCamera.transform.localPosition = Vector3.zero;
			
			_icurStartSlot = 0;
			_icurLastSlot = _icurStartSlot - 1;
			
			// The array is reversed in place, so the slots show the received entries in reverse
			// order; _listMailInfo and ScrollingSlot use the same reversed order.
			System.Array.Reverse(_prGetMail.mail_infos);
			for (int i = 0 ; i < _listSlotItem.Count; i++)
			{
				
				// Slot i is filled with entry i while entries remain. For example, 3 mails with 5
				// slots fill slots 0 to 2 and set _icurLastSlot to 2. With fewer mails than slots,
				// the last slot is hidden and the scroll flag ends false, so scrolling stays off.
				if (i < _prGetMail.mail_infos.Length && _icurLastSlot + 1 < _prGetMail.mail_infos.Length)
				{
					_icurLastSlot++;
					_listSlotItem[i].Show();
					
					if (_listSlotItem[i].Setup(_prGetMail.mail_infos[i]))
					{
						_isScrollItemUpdate = true;
						
					}
					else
					{
						_listSlotItem[i].Hide();
					}
					
				}
				else
				{
					_listSlotItem[i].Hide();
					_isScrollItemUpdate = false;
				}
				
				
			}
			// Runs after the slots are shown or hidden, because it counts the active slots.
			SlotReposition();
			
			_listMailInfo.Clear();
			for (int i = 0; i < _prGetMail.mail_infos.Length; i++)
			{
				_listMailInfo.Add(_prGetMail.mail_infos[i]);
			}
			
		}
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Scrolling runs only while SlotSetUp has left the flag on, and it reads _prGetMail, which
		// holds a list at that point.
		if (_isScrollItemUpdate) ScrollingSlot();
	}
	/// <summary>
	/// Scrolling the slot.
	/// </summary>
	private void ScrollingSlot()
	{
		// Scrolling down is possible only while entries remain past the lowest filled slot.
		if (_icurLastSlot < _prGetMail.mail_infos.Length-1)
		{
			// Once the camera passes one gap, for example y -125 with a gap of -120, the top slot
			// moves to the bottom with the next entry. The camera is shifted back by one gap to y
			// -5, so the view does not jump.
			if (_draggableCamera.transform.localPosition.y <= _iVerticalGap)
			{
				if (_springPosition != null) _springPosition.enabled = false;
				_draggableCamera.transform.localPosition = new Vector3(_draggableCamera.transform.localPosition.x
				                                                       ,_draggableCamera.transform.localPosition.y - _iVerticalGap
				                                                       ,0);
				
				MailUISlot item = _listSlotItem[0];
				_listSlotItem.RemoveAt(0);
				
				_icurStartSlot++;
				_icurLastSlot++;
				item.Setup(_prGetMail.mail_infos[_icurLastSlot]);
				_listSlotItem.Add(item);
				
				
				// Every pooled slot is re-placed from the anchor by its new index, so the order of
				// the list always matches the positions.
				for (int i = 0 ; i < _listSlotItem.Count ; i++)
				{
					_listSlotItem[i].transform.localPosition = new Vector3(transform_firstSlotPos.localPosition.x,
					                                                       transform_firstSlotPos.localPosition.y + (_iVerticalGap * i),
					                                                       transform_firstSlotPos.localPosition.z);
				}
			}
		}
		
		// Scrolling up mirrors scrolling down: at camera y of one gap or more, the bottom slot
		// moves to the top with the entry before the current start.
		if (_icurStartSlot > 0 )
		{
			
			if (_draggableCamera.transform.localPosition.y >= -_iVerticalGap)
			{
				if (_springPosition != null) _springPosition.enabled = false;
				_draggableCamera.transform.localPosition = new Vector3(_draggableCamera.transform.localPosition.x
				                                                       ,_draggableCamera.transform.localPosition.y + _iVerticalGap
				                                                       ,0);
				
				MailUISlot item = _listSlotItem[_listSlotItem.Count-1];
				_listSlotItem.RemoveAt(_listSlotItem.Count-1);
				
				_icurStartSlot--;
				_icurLastSlot--;
				item.Setup(_prGetMail.mail_infos[_icurStartSlot]);
				_listSlotItem.Insert(0,item);
				
				
				for (int i = 0 ; i < _listSlotItem.Count ; i++)
				{
					_listSlotItem[i].transform.localPosition = new Vector3(transform_firstSlotPos.localPosition.x,
					                                                       transform_firstSlotPos.localPosition.y + (_iVerticalGap * i),
					                                                       transform_firstSlotPos.localPosition.z);
				}
			}
			
		}
		
	}
	
	private void SlotReposition()
	{
		// Counts the shown slots to decide between the list view and the empty label.
		int mailCount = 0;
		for (int i = 0; i < _listSlotItem.Count; i++)
		{
			if (_listSlotItem[i].gameObject.activeSelf) mailCount++;
		}
		
		if ( 0 < mailCount )
		{
			_labelEmptyMail.gameObject.SetActive(false);
			// Fetch-all is offered on every tab except the draw tab; the bright and dim colors on
			// label 4 match the button's enabled state.
			if (_stateSlot != MailType.kDraw)
			{
				_fetchAllButton.isEnabled = true;
				_staticLabels[4].color = new Color32((byte)254, (byte)213, (byte)49, (byte)255);
			}
			else
			{
				_fetchAllButton.isEnabled = false;
				_staticLabels[4].color = new Color32((byte)92, (byte)73, (byte)18, (byte)255);
			}
		}
		else
		{
			_staticLabels[4].color = new Color32((byte)92, (byte)73, (byte)18, (byte)255);
			_fetchAllButton.isEnabled = false;
			_labelEmptyMail.gameObject.SetActive(true);
			
			// An empty list clears both badges on the tab that is on.
			for (int i = 0; i < MaxMailTabs; i++)
			{
				if (_tabs[i] != null && _tabs[i].value)
				{
					if (_tabHaveSprites[i] != null && _tabHaveSprites[i].enabled)
					{
						_tabHaveSprites[i].enabled = false;
					}
					
					if (_tabNewSprites[i] != null && _tabNewSprites[i].enabled)
					{
						_tabNewSprites[i].enabled = false;
					}
					break;
				}
			}
		}
	}
	#endregion
	
	
	//EventFuc
	
	//_tab1 Clicked EventFunc.
	public void OnClickTab1()
	{
		int tabNum = 0;
		// Only the toggle that is on requests its list, so turning a tab off sends nothing.
		if (_tabs[tabNum] != null && _tabs[tabNum].value)
		{//선물
			_stateSlot = MailType.kGift;
			Send_C2S_Mail_List();
		}
	}
	
	//_tab2 Clicked EventFunc.
	public void OnClickTab2()
	{
		int tabNum = 1;
		if (_tabs[tabNum] != null && _tabs[tabNum].value)
		{//하트
			_stateSlot = MailType.kHeart;
			Send_C2S_Mail_List();
		}
	}
	
	//_tab3 Clicked EventFunc.
	public void OnClickTab3()
	{
		int tabNum = 2;
		if (_tabs[tabNum] != null && _tabs[tabNum].value)
		{//열쇠
			_stateSlot = MailType.kKey;
			Send_C2S_Mail_List();
		}
	}
	
	//_tab4 clicked EventFunc.
	public void OnClickTab4()
	{
		int tabNum = 3;
		if (_tabs[tabNum] != null && _tabs[tabNum].value)
		{
			_stateSlot = MailType.kDraw;
			Send_C2S_Mail_List();
		}
	}
	
	//slotbtnfetch clicked EventFunc.
	public void OnClickSlotFetchButton(MailUISlot slot)
	{
		if (slot != null)
		{
			// Saved before the request, so the fetch reply can check its uid against this slot.
			_activeSlot = slot;
			if (_activeSlot._mailInfo.table_type == (int)TableType.kItem)
			{
				switch (((ItemTableData)_activeSlot._itemData).ItemType)
				{
					case ItemTypeEnum.kDrawHero:
						break;
						
					case ItemTypeEnum.kDrawEquip:
						break;
						
					case ItemTypeEnum.kWeapon:
					case ItemTypeEnum.kArmor:
					case ItemTypeEnum.kAccessory:
						break;
						
					// A select-hero item opens the hero picker and returns without fetching when
					// the picker exists; every other case falls through to the fetch below.
					case ItemTypeEnum.kSelectHero:
						if (SelectPluckUI.Instance != null)
						{
							SelectPluckUI.Instance.Show(_activeSlot._itemData.ID);
							return;
						}
						break;
					
				}
			}
			else if (_activeSlot._mailInfo.table_type == (int)TableType.kEquip)
			{
			}
			else if (_activeSlot._mailInfo.table_type == (int)TableType.kHero)
			{
			}
			
			// Sends the uid of the clicked mail; the reply is handled in Recv_S2C_Mail_Fetch.
			Send_C2S_Mail_Fetch(_activeSlot._mailInfo.uid);
		}
		else
		{
			
		}
	}
	
	//okBtn clicked EventFunc.
	public void OnClickOkBtn()
	{
		// Called by name as the close callback of the reward displays; it hides the common display
		// and shows the main stage again.
		if (CommonUI.Instance.gameObject.activeSelf)	CommonUI.Instance.Hide();
		ChangeStage(State.kMain);
	}
	
	public void OnClickedFetchAllItem()
	{
		Send_C2S_Mail_FetchAll();
	}
	
	public bool CheckHeroInvenOver()
	{
		// The hero inventory counts as full when its capacity is not above the hero count. For
		// example, a capacity of 50 with 50 heroes shows the message and returns true.
		if (UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount <= HeroInven.Instance.HeroCount())
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("LabelMailHeroInvenOver"));
			return true;
		}
		return false;
	}
	
	public bool CheckItemInvenOver()
	{
		// Same check for equipment, comparing capacity with the current equipment count from
		// account info.
		if (UserInfo.Instance.UserInfoData.accountInfo.EquipInvenCount <= UserInfo.Instance.UserInfoData.accountInfo.nowEquipInvenCount)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("LabelMailItemInvenOver"));
			return true;
		}
		return false;
	}
}
