/*
 * Shows the heroes of the equipment screen in a window of recycled cards over a dragged camera,
 * and sends equip, unequip and sell requests for the selected hero. Each action stores the
 * selected hero and item uids and arms the shared one-shot EventDelegate with an Execute_ method.
 * It then sends the request at once or through a message-box confirmation. The Recv_ handler
 * registered in Start stores the reply, calls OnUpdateFinish and fires the delegate, which updates
 * ItemInven and refreshes cards. UpdateItemList picks the first hero shown and the camera offset.
 * Update then shifts the card window one hero at a time as the camera crosses fixed thresholds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroUIEquipInfo : HeroUIEquipBase
{
    /// <summary>
    /// Number of card objects kept alive. CreateBasicSlot fills up to it, and Update swaps cards
    /// one for one, so the count stays the same while scrolling.
    /// </summary>
    private const int MaxSlot = 6;

    /// <summary>
    /// Set by the first Awake; any later instance destroys its own GameObject.
    /// </summary>
    public static HeroUIEquipInfo		Instance;

    /// <summary>
    /// Localization fills these by index, pairing each label with a message key at the same index.
    /// </summary>
    public UILabel[]                    _staticLabels;
    public GameObject					_slotRoot;
	public GameObject					_slotPrefab;

    /// <summary>
    /// Heroes taken from HeroListUI_OLD, with null entries and non-positive uids removed.
    /// _curStartSlot and _curLastSlot are indexes into this list.
    /// </summary>
    private List<HeroInfo>              _heroList = new List<HeroInfo>();
	/// <summary>
	/// Cards in top-to-bottom order. The card at index i is placed at y = -i * _prefabHeight, so
	/// the list order is the screen order.
	/// </summary>
	private List<HeroEquipCard>			_slotList = new List<HeroEquipCard>();

	/// <summary>
	/// Vertical step between cards: the card background height plus a 4-unit gap. It is also the
	/// camera distance Update uses to decide when to shift the window.
	/// </summary>
	private float						_prefabHeight;
	/// <summary>
	/// Index in _heroList of the hero on the first card.
	/// </summary>
	private int							_curStartSlot;
	/// <summary>
	/// One past the index of the hero on the last card. For example, start 4 with six cards filled
	/// gives 10.
	/// </summary>
	private int						_curLastSlot;
	public UIDraggableCamera			_scrollCamera;

    /// <summary>
    /// Selected hero uid. Every request carries it, and replies are checked against it.
    /// </summary>
    private int                         _selectHeroUid;
	private int							_selectItemUid;

    /// <summary>
    /// One delegate reused by every action. Each action clears it, marks it oneShot and names an
    /// Execute_ method, so a reply runs only the method armed by the latest action.
    /// </summary>
    private EventDelegate               _delegate = new EventDelegate();
    
	/// <summary>
	/// Last reply of each request type. The Execute_ methods fired by the delegate read these.
	/// </summary>
	private S2C_Item_Equip_Hero			_prEquip;
    private S2C_Item_UnEquip_Hero		_prUnEquip;
    private S2C_Item_Sell               _prEquipSell;

    /// <summary>
    /// Set while UpdateItemList rebuilds the window. Update checks it and shifts no cards while it
    /// is set.
    /// </summary>
    private bool                        _isUpdateScroll;
    /// <summary>
    /// Count sent with a sell request. It is 1 only when the stack count given was exactly 1,
    /// otherwise 0. Execute_HeroEquipSell then either trims the card's stack or removes the item.
    /// </summary>
    private int                         _sellItemCount;
    
    ////////////////////////////////////////////////////////
    
    public int SelectHeroCard
    {
        get { return _selectHeroUid; }
        set
        {
            // A new value is stored only when a hero is already selected, the value differs and
            // cards exist. Starting from uid 0, the setter changes nothing.
            if (0 < _selectHeroUid)
            {
                if (_selectHeroUid != value)
                {
                    if (0 < _slotList.Count)
                    {
                        // The old uid is kept so its card can still be found and unselected after
                        // the field is overwritten.
                        int prevHeroUID = _selectHeroUid;
                        _selectHeroUid = value;

                        // Defaults to -1 when the item list panel is missing, and is passed to the
                        // newly selected card.
                        int listState = -1;

                        if (HeroUIEquipList.Instance != null)
                        {
                            listState = HeroUIEquipList.Instance.GetEquipListState;
                        }

                        for (int idx = 0; idx < _slotList.Count; ++idx)
                        {
                            // The old and new uids differ, so a card matches at most one branch.
                            // Cards for heroes scrolled out of the window are skipped.
                            if (_slotList[idx].GetHeroUID() == prevHeroUID)
                            {
                                _slotList[idx].OnUnSelectCard();
                            }
                            else if (_slotList[idx].GetHeroUID() == _selectHeroUid)
                            {
                                _slotList[idx].OnSelectCard(listState);

                                if(HeroUIEquipList.Instance != null)
                                {
                                    HeroUIEquipList.Instance.RefreshCard();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    ////////////////////////////////////////////////////////

    void Awake()
    {
        // Unity's object truth test is false for a destroyed instance, so a replacement can take
        // over after the old one is gone.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    void Start()
    {
        // Replies are routed by packet type to these handlers. Each handler ends by firing
        // whatever _delegate is armed at that moment.
        PacketManager.Instance.AddPacket(PacketType.Item_Equip_Hero, new EventHandler(Recv_S2C_Item_Equip_Hero));
        PacketManager.Instance.AddPacket(PacketType.Item_UnEquip_Hero, new EventHandler(Recv_S2C_Item_UnEquip_Hero));
        PacketManager.Instance.AddPacket(PacketType.Item_Sell, new EventHandler(Recv_S2C_Item_Sell));
    }
    
    /// <summary>
    /// Walks only as far as the shorter of the two arrays and skips null labels or keys. Any label
    /// beyond the key list keeps its text.
    /// </summary>
    public void Localization()
    {
        string[] staticPropNames = new string[0];
        
        for (int idx = 0; idx < _staticLabels.Length && idx < staticPropNames.Length; idx++)
        {
            if (_staticLabels[idx] != null && staticPropNames[idx] != null)
            {
                _staticLabels[idx].text = InGameMessageTable.GetPropertyFromLanguage(staticPropNames[idx]);
            }
        }
    }
    
    public override void Show()
    {
        // Does nothing unless both the hero UI manager and the equip screen exist.
        if (HeroUIManager.Instance != null && HeroUIEquip.Instance != null)
        {
            base.Show();

            SwitchStage(1);
            HeroUIEquip.Instance.ClearSubStates();
            HeroUIEquip.Instance.TurnOnSubState(HeroUIConst.EquipStateSubType.kSubList);

            TopInfoUI.Instance.Show();
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIEquip);

            if(HeroInven.Instance != null)
            {
                // Sets the field directly, bypassing SelectHeroCard, so no card select or unselect
                // runs here. UpdateItemList then centres the window on this hero.
                _selectHeroUid = HeroInven.Instance.ActiveHero.uid;
            }

            // Cards are built only on the first show and reused afterwards. CreateBasicSlot must
            // run before UpdateItemList, because it sets _prefabHeight.
            if(_slotList.Count == 0)
            {
                CreateBasicSlot();
            }

            if (MainLobbyUI.Instance != null && MainLobbyUI.Instance.gameObject.activeSelf)
            {
                MainLobbyUI.Instance.Hide();
            }

            UpdateItemList();

            if(HeroUIEquipList.Instance != null)
            {
                HeroUIEquipList.Instance._itemMixButton.gameObject.SetActive(true);
            }
        }
    }

    public override void Hide()
    {
        if (IsActive == true)
        {
            // In the mix or upgrade state, the sub-list and top bar stay shown. Any other state
            // turns both off.
            if (HeroUIEquip.Instance.ActiveStateType != HeroUIConst.EquipStateType.kStateMix
                && HeroUIEquip.Instance.ActiveStateType != HeroUIConst.EquipStateType.kStateUp)
            {
                HeroUIEquip.Instance.TurnOffSubState(HeroUIConst.EquipStateSubType.kSubList);
                TopInfoUI.Instance.Hide();
            }

            base.Hide();

            if (MainLobbyUI.Instance != null && MainLobbyUI.Instance.gameObject.activeSelf)
            {
                MainLobbyUI.Instance.Show();
            }
        }
    }
    
    private void CreateBasicSlot()
    {
        // Starts from the current count, so it only tops the list up to MaxSlot. New cards stay
        // inactive until UpdateItemList assigns heroes.
        for (int idx = _slotList.Count; idx < MaxSlot; ++idx)
        {
			GameObject obj = NGUITools.AddChild(_slotRoot, _slotPrefab);
            obj.name = string.Format("{0}HeroEquipCard", idx);
            
			HeroEquipCard heroEquipCard = obj.GetComponent<HeroEquipCard>();
			_slotList.Add(heroEquipCard);

			heroEquipCard.gameObject.SetActive(false);
        }

        // Needs at least one card in the list. For example, a background 100 units tall gives a
        // step of 104.
        _prefabHeight = _slotList[0]._backgroundImg.localSize.y + 4f;
    }
    
    public void UpdateItemList()
    {
        _isUpdateScroll = true;

        // Uses the live list panel if there is one. Otherwise it fetches the list state from the
        // manager.
        if (HeroListUI_OLD.Instance != null)
        {
            HeroListUI_OLD.Instance.UpdateSlotList();
            _heroList = HeroListUI_OLD.Instance.GetHeroList();
        }
        else
        {
            HeroListUI_OLD heroListUI = HeroUIManager.Instance.GetState(HeroUIConst.StateType.kList) as HeroListUI_OLD;
            if (heroListUI != null)
            {
                // Switching the object on and off lets Unity run its activation callbacks, such as
                // Awake on first activation, without leaving it visible.
                heroListUI.gameObject.SetActive(true);
                heroListUI.gameObject.SetActive(false);

                heroListUI.UpdateSlotList();
                _heroList = heroListUI.GetHeroList();
            }
        }

        if (_heroList != null && 0 < _heroList.Count)
        {
            // Empty entries are dropped so every index maps to a real hero. An unknown selection
            // falls back to the first hero.
            _heroList.RemoveAll(aHero => (aHero == null || aHero.uid <= 0));
            int idx = _heroList.FindIndex(hero => hero != null && hero.uid == _selectHeroUid);

            if (idx < 0)
            {
                idx = 0;
            }

            int halfPoint = 4;

            if (_scrollCamera != null)
            {
                // Removing a running SpringPosition stops it from moving the camera away from the
                // positions set below.
                SpringPosition sp = _scrollCamera.GetComponent<SpringPosition>();
                if (sp != null)
                {
                    DestroyImmediate(sp);
                }
            }

            // Lists of six or fewer heroes, or a selection among the first four, start the window
            // at hero 0. Heroes 0 to 2 keep the camera at 0 and hero 3 moves it to -52. Heroes 4
            // and 5 move it to -(h*(idx-3)+52); with h = 104 and idx 5, that is -260.
            if (_heroList.Count <= MaxSlot || idx < halfPoint)
            {
                if (idx >= 0 && idx < halfPoint)
                {
                    if (idx == halfPoint - 1)
                    {
                        _scrollCamera.transform.localPosition = new Vector3(0, -52, 0);
                    }
                    else
                    {
                        _scrollCamera.transform.localPosition = Vector3.zero;
                    }

                    idx = 0;
                }
                else if (halfPoint <= idx && idx < MaxSlot)
                {
                    _scrollCamera.transform.localPosition = new Vector3(0, -((_prefabHeight * (idx - (halfPoint - 1))) + 52), 0);
                    idx = 0;
                }
            }
            else if (idx <= _heroList.Count - halfPoint)
            {
                _scrollCamera.transform.localPosition = new Vector3(0, -((_prefabHeight * 2) + 5), 0);
                idx -= 2;
            }
            else
            {
                _scrollCamera.transform.localPosition = new Vector3(0, -((_prefabHeight * (6 - halfPoint)) + 52), 0);
                idx = _heroList.Count - halfPoint - 2;
            }

			// Both indexes begin at the first hero shown. The loop below advances _curLastSlot
			// once per card it fills.
			_curStartSlot = idx;
			_curLastSlot = idx;
			
		    for(int i = 0; i < _slotList.Count; i++)
		    {
				// A card is filled only while the hero index is still inside the list. Cards left
				// over on a short list are hidden.
				if(_slotList[i] != null && i < _heroList.Count && 0 <= _curLastSlot && _curLastSlot < _heroList.Count && _heroList[_curLastSlot] != null)
		        {
					_slotList[i].gameObject.SetActive(true);
					_slotList[i].transform.localPosition = new Vector3(0f, i * -_prefabHeight, 0f);
					
					_slotList[i].UpdateCard(_heroList[_curLastSlot], false);

					if(_slotList[i].gameObject.activeSelf == false)
					{
						_slotList[i].gameObject.SetActive(true);
					}

					_curLastSlot++;
		        }
				else
				{
					_slotList[i].gameObject.SetActive(false);
				}
		    }

            // With fewer than four heroes, a zero vertical scale keeps drags from moving the
            // camera vertically.
            if (_heroList.Count < halfPoint)
            {
                _scrollCamera.scale.y = 0;
            }
            else
            {
                _scrollCamera.scale.y = 1;
            }
        }

        _isUpdateScroll = false;
    }

    /// <summary>
    /// Rebuilds the window from scratch, refilling cards first if any were lost.
    /// </summary>
    private void RecoverySlotList()
    {
		if(_slotList.Count < MaxSlot)
		{
			CreateBasicSlot();
		}
		
		UpdateItemList();
    }

	public void Update()
	{
        // Scrolling down: once the camera passes two card heights and heroes remain below the
        // window, the window moves one hero down.
        if(!_isUpdateScroll && _curLastSlot < _heroList.Count)
		{
            if (_scrollCamera.transform.localPosition.y <= -_prefabHeight * 2)
			{
                // An empty card list or a null hero cannot be shifted, so the window is rebuilt
                // instead.
                if (0 >= _slotList.Count || _heroList[_curLastSlot] == null)
				{
					RecoverySlotList();
					return;
				}
				
				// The camera moves up one step while every card moves up one place below. Together
				// they keep the visible content in the same spot. For example, with h 104 the
				// camera goes from -210 to -106.
				_scrollCamera.transform.localPosition = new Vector3(0f, _scrollCamera.transform.localPosition.y + _prefabHeight, 0f);

				// The top card is destroyed and a new card for hero _curLastSlot is appended, so
				// the card count stays at MaxSlot.
				Destroy(_slotList[0].gameObject);
				_slotList.RemoveAt(0);

				_curStartSlot++;

                GameObject obj = NGUITools.AddChild(_slotRoot, _slotPrefab);
				HeroEquipCard sampleItemCard = obj.GetComponent<HeroEquipCard>();

				sampleItemCard.UpdateCard(_heroList[_curLastSlot], false);
				_slotList.Add(sampleItemCard);
				
				_curLastSlot++;
				
				for(int i = 0; i < _slotList.Count; i++)
				{
					_slotList[i].transform.localPosition = new Vector3(0f, i * -_prefabHeight, 0f);
				}
			}
		}

		// Scrolling up: once the camera rises within one card height of the top and heroes exist
		// above the window, the window moves one hero up. This can run in the same frame as the
		// downward shift.
		if(!_isUpdateScroll && 0 < _curStartSlot)
		{
            if (_scrollCamera.transform.localPosition.y >= -_prefabHeight)
            {
                if (0 >= _slotList.Count || 0 >= _heroList.Count || _curStartSlot - 1 >= _heroList.Count || _heroList[_curStartSlot - 1] == null)
                {
					RecoverySlotList();
					return;
				}

                // The mirror of the downward shift: the camera drops one step, the bottom card is
                // destroyed and a card for the hero above is inserted first.
                _scrollCamera.transform.localPosition = new Vector3(0f, _scrollCamera.transform.localPosition.y - _prefabHeight, 0f);

				Destroy(_slotList[_slotList.Count - 1].gameObject);
				_slotList.RemoveAt(_slotList.Count - 1);
				_curLastSlot--;
				
				_curStartSlot--;

                GameObject obj = NGUITools.AddChild(_slotRoot, _slotPrefab);
				HeroEquipCard heroEquipCard = obj.GetComponent<HeroEquipCard>();

				heroEquipCard.UpdateCard(_heroList[_curStartSlot], false);
				_slotList.Insert(0, heroEquipCard);
				
				for (int i = 0; i < _slotList.Count; i++)
				{
                    if (_slotList[i] != null)
                    {
					    _slotList[i].transform.localPosition = new Vector3(0f, i * -_prefabHeight, 0f);
				    }
                }
			}
		}
	}

    public void OnEquip(int itemUid)
    {
        // Needs a selected hero and known records for both the hero and the item. Otherwise the
        // delegate is left as it was.
        if (0 < _selectHeroUid)
        {
            HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(_selectHeroUid);
            ItemInfo itemInfo = ItemInven.Instance.GetItemInfo(itemUid);

            if (heroInfo != null && itemInfo != null)
            {
                _selectItemUid = itemUid;
                // Parameter slots are filled after methodName is assigned, because the parameter
                // list belongs to the named method.
                _delegate.Clear();
                _delegate.oneShot = true;
                _delegate.target = this;

                if (itemInfo.tableData.ItemType == ItemTypeEnum.kWeapon)
                {
                    // If the slot is already filled, the delegate is armed to replace the old item
                    // and only a message is shown. OnEquipReplace sends the request and fills the
                    // sell flag.
                    if (0 < heroInfo.weapon_id)
                    {
                        _delegate.methodName = "Execute_HeroEquipReplace";
                        _delegate.parameters[0].value = heroInfo.weapon_id;

                        ItemInfo weaponInfo = ItemInven.Instance.GetItemInfo(heroInfo.weapon_id);
                        if (weaponInfo != null)
                        {
                            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueHeroEquipInfoExchangeItem"),
                                                                 InGameMessageTable.GetPropertyFromLanguage("Weapon")));
                        }
                    }
                    else
                    {
                        // An empty slot sends the equip request at once, without selling anything.
                        _delegate.methodName = "Execute_HeroEquip";
                        Send_C2S_Item_Equip_Hero(false);
                    }
                }
                else if(itemInfo.tableData.ItemType == ItemTypeEnum.kArmor)
                {
                    if (0 < heroInfo.armor_id)
                    {
                        _delegate.methodName = "Execute_HeroEquipReplace";
                        _delegate.parameters[0].value = heroInfo.armor_id;

                        ItemInfo armorInfo = ItemInven.Instance.GetItemInfo(heroInfo.armor_id);
                        if (armorInfo != null)
                        {
                            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueHeroEquipInfoExchangeItem"),
                                                                 InGameMessageTable.GetPropertyFromLanguage("Armor")));
                        }
                    }
                    else
                    {
                        _delegate.methodName = "Execute_HeroEquip";
                        Send_C2S_Item_Equip_Hero(false);
                    }
                }
                else if (itemInfo.tableData.ItemType == ItemTypeEnum.kAccessory)
                {
                    if (0 < heroInfo.accessory_id)
                    {
                        _delegate.methodName = "Execute_HeroEquipReplace";
                        _delegate.parameters[0].value = heroInfo.accessory_id;

                        ItemInfo accessoryInfo = ItemInven.Instance.GetItemInfo(heroInfo.accessory_id);
                        if (accessoryInfo != null)
                        {
                            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueHeroEquipInfoExchangeItem"),
                                                                 InGameMessageTable.GetPropertyFromLanguage("Accessory")));
                        }
                    }
                    else
                    {
                        _delegate.methodName = "Execute_HeroEquip";
                        Send_C2S_Item_Equip_Hero(false);
                    }
                }
                else if (itemInfo.tableData.ItemType == ItemTypeEnum.kAttribute)
                {
                    // Attribute items always ask for confirmation. The message box calls the
                    // parameterless Send_C2S_Item_Equip_Hero by name, and an existing attribute is
                    // destroyed rather than unequipped.
                    if (0 < heroInfo.attribute_id)
                    {
                        _delegate.methodName = "Execute_HeroEquipDestroy";
                        _delegate.parameters[0].value = heroInfo.attribute_id;
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroEquipPopup_ReplaceAttribute"), gameObject,
                                                             "Send_C2S_Item_Equip_Hero", InGameMessageTable.GetPropertyFromLanguage("_valueItemReplaceConfirms"));
                    }
                    else
                    {
                        _delegate.methodName = "Execute_HeroEquip";
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroEquipPopup_EquipAttribute"), gameObject,
                                                             "Send_C2S_Item_Equip_Hero", InGameMessageTable.GetPropertyFromLanguage("_valueItemReplaceConfirms"));
                    }
                }
            }
        }
    }

    public void OnEquipReplace(bool sell)
    {
        // Fills the second parameter of Execute_HeroEquipReplace. It only fits after OnEquip has
        // armed that two-parameter method.
        _delegate.parameters[1].value = sell;
        Send_C2S_Item_Equip_Hero(sell);
    }

    /// <summary>
    /// Parameterless overload, so a message box can call it by name. It sends without selling.
    /// </summary>
    private void Send_C2S_Item_Equip_Hero()
    {
        Send_C2S_Item_Equip_Hero(false);
    }

    private void Send_C2S_Item_Equip_Hero(bool sell)
    {
        // Update mode starts before the socket checks. The matching OnUpdateFinish runs in the
        // reply handler.
        OnUpdateStart();

        if (PacketManager.Instance != null && ClientSocket.Instance != null)
        {
            CPacket packet = new CPacket();
            C2S_Item_Equip_Hero cHeroEquip = new C2S_Item_Equip_Hero();
            cHeroEquip.uid = _selectHeroUid;
            cHeroEquip.item_uid = _selectItemUid;
            cHeroEquip.sell = sell;

            packet.AddBsonPacket(cHeroEquip, PacketType.Item_Equip_Hero);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }

    /// <summary>
    /// Stores the reply, ends update mode, then runs the armed Execute_ method. Because the
    /// delegate is oneShot, a second reply finds nothing armed.
    /// </summary>
    private void Recv_S2C_Item_Equip_Hero(CPacket packet)
    {
        if (packet != null)
        {
            _prEquip = null;
			_prEquip = packet.GetBsonPacket<S2C_Item_Equip_Hero>();
            
            OnUpdateFinish();

            if (_delegate != null)
            {
                _delegate.Execute();
            }
        }
    }

    private void Execute_HeroEquip()
    {
        if (_prEquip != null && ItemInven.Instance != null && HeroUIEquipList.Instance != null)
        {
            // Applies the equip only if the reply names both the selected hero and the selected
            // item.
            if (_prEquip.uid == _selectHeroUid && _prEquip.item_uid == _selectItemUid)
            {
                ItemInven.Instance.EquipItem(_selectHeroUid, _selectItemUid);

                HeroEquipCard equipCard = GetHeroEquipSlot(_selectHeroUid);
                if(equipCard != null)
                {
                    equipCard.RefreshCard();
                    HeroUIEquipList.Instance.RefreshCard();
                }

                // Runs whether or not the hero's card is in the visible window.
                UserInfo.Instance.SendUserInfo();
            }
            else
            {
                // On a mismatched reply, backs out through the top bar. The localized value is
                // then used as a method name for Unity's SendMessage on the message box.
                if (TopInfoUI.Instance != null && TopInfoUI.Instance.gameObject.activeSelf)
                {
                    TopInfoUI.Instance.OnBackButtonClick();

                    string messageMethodName = InGameMessageTable.GetPropertyFromLanguage("HeroEquip_SyncData");
                    if (string.IsNullOrEmpty(messageMethodName) == false)
                    {
                        MessageBoxUI.Instance.SendMessage(messageMethodName);
                    }
                }
            }
        }
    }

    private void Execute_HeroEquipReplace(int equipItemUid, bool sell)
    {
        if (_prEquip != null && ItemInven.Instance != null && HeroUIEquipList.Instance != null)
        {
            // Only the hero uid is compared here. The new item uid is taken from the selection,
            // not from the reply.
            if (_prEquip.uid == _selectHeroUid)
            {
                // The old item is unequipped before the new one is equipped, so the slot is free.
                // The old item is removed from the inventory only when it was sold.
                ItemInven.Instance.UnEquipItem(_selectHeroUid, equipItemUid);
                ItemInven.Instance.EquipItem(_selectHeroUid, _selectItemUid);

                if (sell)
                {
                    ItemInven.Instance.RemoveItem(equipItemUid);
                }

                HeroEquipCard equipCard = GetHeroEquipSlot(_selectHeroUid);
                if (equipCard != null)
                {
                    equipCard.RefreshCard();
                    HeroUIEquipList.Instance.RefreshCard();
                }

                UserInfo.Instance.SendUserInfo();
            }
        }
    }

    private void Execute_HeroEquipDestroy(int equipItemUid)
    {
        if (_prEquip != null && ItemInven.Instance != null && HeroUIEquipList.Instance != null)
        {
            if (_prEquip.uid == _selectHeroUid)
            {
                // The old attribute item is removed outright instead of being unequipped, then the
                // new one is equipped.
                ItemInven.Instance.RemoveItem(equipItemUid);
                ItemInven.Instance.EquipItem(_selectHeroUid, _selectItemUid);

                HeroEquipCard equipCard = GetHeroEquipSlot(_selectHeroUid);
                if (equipCard != null)
                {
                    equipCard.RefreshCard();
                    HeroUIEquipList.Instance.RefreshCard();
                }

                UserInfo.Instance.SendUserInfo();
            }
        }
    }

    public void OnUnEquip(int itemUid)
    {
        // Arms Execute_HeroUnEquip and asks for confirmation with the gold cost. For example, a
        // DivestCount of 12000 is shown as 12,000, with culture-dependent separators. Confirming
        // calls OnClickConfirmUnEquip by name.
        if (0 < itemUid)
        {
            ItemInfo itemInfo = ItemInven.Instance.GetItemInfo(itemUid);

            if (itemInfo != null)
            {
                _delegate.Clear();
                _delegate.oneShot = true;
                _delegate.target = this;

                _delegate.methodName = "Execute_HeroUnEquip";
                _selectItemUid = itemUid;

                MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroUIEquipAskUnEquip"),
                                                     InGameMessageTable.GetPropertyFromLanguage("ItemType_Gold"), itemInfo.tableData.DivestCount.ToString("N0")),
                                                     gameObject, "OnClickConfirmUnEquip", 
                                                     InGameMessageTable.GetPropertyFromLanguage("AdvQuestFail_Static_Ok_Button_Label"));
            }
        }
    }

    public void OnClickConfirmUnEquip()
    {
        Send_C2S_Item_UnEquip_Hero();
    }

    /// <summary>
    /// Uses the hero selected at the time of sending, paired with the item chosen in OnUnEquip.
    /// </summary>
    private void Send_C2S_Item_UnEquip_Hero()
    {
        OnUpdateStart();

        if (ClientSocket.Instance != null && PacketManager.Instance != null)
        {
            CPacket packet = new CPacket();
            C2S_Item_UnEquip_Hero cHeroUnEquip = new C2S_Item_UnEquip_Hero();
            cHeroUnEquip.uid = _selectHeroUid;
            cHeroUnEquip.item_uid = _selectItemUid;

            packet.AddBsonPacket(cHeroUnEquip, PacketType.Item_UnEquip_Hero);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }

    private void Recv_S2C_Item_UnEquip_Hero(CPacket packet)
    {
        if (packet != null)
        {
            _prUnEquip = packet.GetBsonPacket<S2C_Item_UnEquip_Hero>();
            SoundManager.Instance.PlaySound("UIFX_UnEquip_Item");

            OnUpdateFinish();

            if (_delegate != null)
            {
                _delegate.Execute();
            }
        }
	}

    private void Execute_HeroUnEquip()
    {
        if (_prUnEquip != null && ItemInven.Instance != null && HeroUIEquipList.Instance != null)
        {
            string message = string.Empty;

            // Result 0 applies the unequip, but only if the reply names the selected hero and a
            // positive item uid. Results 1 and 2 each show their own message, and any other result
            // shows the generic error. A message that resolves to empty is not shown.
            if (_prUnEquip.result == 0)
            {
                if (_prUnEquip.uid == _selectHeroUid && 0 < _prUnEquip.item_uid)
                {
                    ItemInven.Instance.UnEquipItem(_selectHeroUid, _selectItemUid);

                    HeroEquipCard equipCard = GetHeroEquipSlot(_selectHeroUid);
                    if(equipCard != null)
                    {
                        equipCard.RefreshCard();
                        HeroUIEquipList.Instance.RefreshCard();
                    }

                    UserInfo.Instance.SendUserInfo();
                }
                else
                {
                    message = InGameMessageTable.GetPropertyFromLanguage("HeroUIEquipInfo_UnEquip_Error");
                    if (string.IsNullOrEmpty(message) == false)
                    {
                        MessageBoxUI.Instance.PushMessageBox(message);
                    }
                }
            }
            else if (_prUnEquip.result == 1)
            {
                message = InGameMessageTable.GetPropertyFromLanguage("HeroUIEquipInfo_UnEquip_NotEnoughGold");
                if (string.IsNullOrEmpty(message) == false)
                {
                    MessageBoxUI.Instance.PushMessageBox(message);
                }
			}
			else if (_prUnEquip.result == 2)
			{
                message = InGameMessageTable.GetPropertyFromLanguage("HeroUIEquipInfo_UnEquip_NotEnoughInven");
                if (string.IsNullOrEmpty(message) == false)
				{
					MessageBoxUI.Instance.PushMessageBox(message);
				}
			}
			else
            {
                message = InGameMessageTable.GetPropertyFromLanguage("HeroUIEquipInfo_UnEquip_Error");
                if (string.IsNullOrEmpty(message) == false)
                {
                    MessageBoxUI.Instance.PushMessageBox(message);
                }
            }
        }
    }

    public void OnEquipSell(int itemUid, int stack_count)
    {
        if (0 < itemUid)
        {
            ItemInfo itemInfo = ItemInven.Instance.GetItemInfo(itemUid);

            if (itemInfo != null)
            {
                // The price shown is the table sell value times the stack count, or times 1 when
                // the count is not positive. For example, a value of 50 with 3 stacked gives 150,
                // with _sellItemCount 0.
                int sellGolds = 0;

                if (0 < stack_count)
                {
                    sellGolds = (itemInfo.tableData.SellItemNO * stack_count);

                    if (stack_count == 1)
                    {
                        _sellItemCount = 1;
                    }
                    else
                    {
                        _sellItemCount = 0;
                    }
                }
                else
                {
                    sellGolds = (itemInfo.tableData.SellItemNO * 1);
                    _sellItemCount = 0;
                }

                _delegate.Clear();
                _delegate.oneShot = true;
                _delegate.target = this;

                _delegate.methodName = "Execute_HeroEquipSell";
                // Fills the two int parameters of Execute_HeroEquipSell. Confirming calls
                // OnClickConfirmEquipSell by name.
                _delegate.parameters[0].value = itemInfo.tableData.DivestID;
                _delegate.parameters[1].value = itemInfo.tableData.DivestCount;
                _selectItemUid = itemUid;

                MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroUIEquipAskSell"), sellGolds.ToString("N0")), 
                                                     gameObject, "OnClickConfirmEquipSell", InGameMessageTable.GetPropertyFromLanguage("AdvQuestFail_Static_Ok_Button_Label"));
            }
        }
    }

    public void OnClickConfirmEquipSell()
    {
        Send_C2S_Item_Sell();
    }
    
    private void Send_C2S_Item_Sell()
    {
        OnUpdateStart();

        if (ClientSocket.Instance != null && PacketManager.Instance != null)
        {
            CPacket packet = new CPacket();
            C2S_Item_Sell cItemSell = new C2S_Item_Sell();
            cItemSell.sell_uid = _selectItemUid;
            // Sends 1 for a one-item stack and 0 for anything else.
            cItemSell.count = _sellItemCount;

            packet.AddBsonPacket(cItemSell, PacketType.Item_Sell);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }
    
    private void Recv_S2C_Item_Sell(CPacket packet)
    {
        if (packet != null)
        {
            _prEquipSell = packet.GetBsonPacket<S2C_Item_Sell>();

            OnUpdateFinish();

            if (_delegate != null)
            {
                _delegate.Execute();
            }
        }
    }

    private void Execute_HeroEquipSell(int divestId, int amount)
    {
        if (_prEquipSell != null && UserInfo.Instance != null && ItemInven.Instance != null)
        {
            // A count of 1 trims the stack on the item list card. The list refreshes only when
            // SubtractStack returns true. A missing card leaves the user info unsent.
            if (0 < _sellItemCount)
            {
                HeroItemCard itemCard = HeroUIEquipList.Instance.GetSlotCard(_selectItemUid);

                if (itemCard != null)
                {
                    if (itemCard.SubtractStack(_sellItemCount))
                    {
                        HeroUIEquipList.Instance.RefreshCard();
                    }

                    UserInfo.Instance.SendUserInfo();
                }
            }
            else
            {
                // Otherwise the item leaves the inventory. The hero card refreshes only if that
                // hero had it equipped, while the item list always refreshes.
                ItemInven.Instance.RemoveItem(_selectItemUid);

                UserInfo.Instance.SendUserInfo();

                HeroEquipCard equipCard = GetHeroEquipSlot(_selectHeroUid);
                if(equipCard != null && equipCard.IsEquipItem(_selectItemUid))
                {
                    equipCard.RefreshCard();
                }

                HeroUIEquipList.Instance.RefreshCard();
            }
        }
    }

    public void OnClickEnchant(int itemUid)
    {
        if (0 < itemUid && HeroUIEquip.Instance != null && TopInfoUI.Instance != null && HeroUIEquipList.Instance != null)
        {
            ItemInfo itemInfo = ItemInven.Instance.GetItemInfo(itemUid);

            if (itemInfo != null)
            {
                // The item is assigned before the state switch, so it is already in place when the
                // switch runs.
                HeroUIEquip.Instance.ActiveItem = itemInfo;
                HeroUIEquip.Instance.SwitchState(HeroUIConst.EquipStateType.kStateUp);
            }
        }
    }

    public void OnClickClose()
    {
        if (HeroUIManager.Instance != null && HeroUIStateInfo.Instance != null)
        {
            HeroUIEquip.Instance.TurnOffSubState(HeroUIConst.EquipStateSubType.kSubInfoHero);

            // Outside town-equip content, goes back to the hero info state. In town equip, it
            // closes the list, hides this panel through the base Hide, deactivates the manager and
            // returns the top bar to the lobby state.
            if (HeroUIManager.Instance._contentType != HeroUIConst.ContentType.kTownEquip)
            {
                HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateInfo);
            }
            else
            {
                HeroUIEquip.Instance.TurnOffSubState(HeroUIConst.EquipStateSubType.kSubList);
                // Calls the base Hide rather than this class's Hide, so none of the Hide logic
                // here runs on this path.
                base.Hide();
                HeroUIManager.Instance.gameObject.SetActive(false);

                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
            }
        }
    }

    private HeroEquipCard GetHeroEquipSlot(int heroUid)
    {
        // Searches only the cards in the current window. It returns null for uid 0 or less, or for
        // a hero scrolled out of view, and callers then skip the card refresh.
        if (0 < heroUid)
        {
		    int existHeroUID = 0;
			for (int idx = 0; idx < _slotList.Count; idx++)
            {
                existHeroUID = _slotList[idx].GetHeroUID();
                if (heroUid == existHeroUID)
                {
                    return _slotList[idx];
                }
			}
        }

        return null;
    }

    public void HeroEquipCardCheckMark(int tabNum)
    {
        // Passes the tab number to the card of the selected hero. If that hero is scrolled out of
        // the window, no card is marked.
        if (_slotList != null && 0 < _slotList.Count && 0 < _selectHeroUid)
        {
            for (int idx = 0; idx < _slotList.Count; ++idx)
            {
                if (_slotList[idx] != null && _selectHeroUid == _slotList[idx].GetHeroUID())
                {
                    _slotList[idx].EquipCheckMarkShow(tabNum);
                }
            }
        }
    }
}
