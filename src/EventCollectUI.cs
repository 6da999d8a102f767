/*
 * Drives the collect event window. It picks one event type from the gather event list held by
 * UserInfo, fills the reward shop from that event's info, and sends refresh, reward purchase and
 * rank list requests to the server. Show hides the top info bar and remembers whether it was
 * visible, so Hide restores it only in that case. UpdateUI is the central refresh: it hides the
 * window when no event is active; otherwise it updates the type toggles and either renders the
 * current type or switches _curType to an active one. Packet handlers registered in Start update
 * _info and re-render, and the rank reply hands off to EventCollectRankUI.
 */
using UnityEngine;

public class EventCollectUI : MonoBehaviour
{
	public enum ShowType
	{
		kShop,
		kRank,
	}
	
	/// <summary>
	/// The rank and reward slot classes read Instance, _info and _event_Gather_Rank_List directly.
	/// </summary>
	public static EventCollectUI Instance;
	public GameObject			_uiObj;
	public UISprite[]			_sprite_Lock;
	
	public UIToggle[]		_toggle_EventType;
	
	public GameObject		_obj_Shop;
	public GameObject		_obj_Rank;
	
	public UILabel			_staticLabel_Title;
	public UILabel			_staticLabel_EventEndTime;
	public UILabel			_label_EventEndTime;
	public UISprite			_sprite_ItemIcon;
	public UILabel			_label_ItemCount;
	public UILabel			_label_TypeTip;
	
	public UILabel			_staticLabel_ShowRank;
	public UILabel			_staticLabel_ShopList;
	
	public UILabel[]		_label_EventName;
	
	public UILabel			_staticLabel_EventCollectReflesh;
	public UILabel			_label_RefleshCount;
	
	public UILabel			_staticLabel_EventCollectTip_1;
	public UILabel			_staticLabel_EventCollectTip_2;
	public UILabel			_staticLabel_EventCollectTip_3;
	
	public EventCollectRewardSlotUI[]	_rewardSlot;
	
	/// <summary>
	/// Toggle index i maps to EventGatherType i. NONE is not active, so the first UpdateUI takes
	/// the branch that picks an active event.
	/// </summary>
	public EventGatherType			_curType = EventGatherType.NONE;
	
	/// <summary>
	/// Records whether the top info bar was visible when Show ran, so Hide brings it back only if
	/// it was.
	/// </summary>
	private bool		_saveTopInfoActive = false;
	
	public ShowType	_showType = ShowType.kShop;
	public S2C_Event_Gather_RankList	_event_Gather_Rank_List;
	
	/// <summary>
	/// Event info for the selected type, assigned in UpdateUI. The send methods take their event_id
	/// from it.
	/// </summary>
	public GatherEventInfo				_info;
	
	void Awake()
	{
		Instance = this;
		// The object starts inactive, so Start, and with it the packet handler registration, runs
		// when Show first activates it.
		gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start ()
	{
		_uiObj.SetActive(true);
		
		PacketManager.Instance.AddPacket(PacketType.Event_Gather_GetReward, Recv_S2C_Event_Gather_GetReward);
		PacketManager.Instance.AddPacket(PacketType.Event_Gather_Reflesh, Recv_S2C_Event_Gather_Reflesh);
		PacketManager.Instance.AddPacket(PacketType.Event_Gather_RankList, Recv_S2C_Event_Gather_RankList);
		
		_staticLabel_Title.text = InGameMessageTable.GetPropertyFromLanguage("EventCollect_Title");
		_staticLabel_ShowRank.text = InGameMessageTable.GetPropertyFromLanguage("EventCollect_ShowRank");
		_staticLabel_ShopList.text = InGameMessageTable.GetPropertyFromLanguage("EventCollect_ShopList");
		_staticLabel_EventEndTime.text = InGameMessageTable.GetPropertyFromLanguage("EventCollect_EndTime");
		_staticLabel_EventCollectTip_1.text = InGameMessageTable.GetPropertyFromLanguage("EventCollect_Tip1");
		_staticLabel_EventCollectTip_2.text = InGameMessageTable.GetPropertyFromLanguage("EventCollect_Tip2");
		_staticLabel_EventCollectTip_3.text = InGameMessageTable.GetPropertyFromLanguage("EventCollect_Tip3");
	}
	
	public void			Show()
	{
		_saveTopInfoActive = TopInfoUI.Instance.gameObject.activeSelf;
		TopInfoUI.Instance.Hide();
		gameObject.SetActive(true);
		
		UserInfo.Instance.Send_Event_Gather_List();
		
		// UpdateUI can call Hide when no event is active; ShowShop then still switches the panels.
		UpdateUI();
		
		ShowShop();
	}
	
	public void			Hide()
	{
		if (_saveTopInfoActive)
			TopInfoUI.Instance.Show();
		gameObject.SetActive(false);
	}
	
	void	SetEventTypeToggleUI()
	{
		// A toggle is enabled only for a type whose event is active. An inactive event keeps its
		// name but shows the lock. A type with no event gets an empty name and the lock.
		for (int i = 0; i < _toggle_EventType.Length; i++)
		{
			GatherEventInfo	info = GetGatherEventInfo((EventGatherType)i);
			if (info != null)
			{
				if (IsEventActiveWithType ((EventGatherType)i) == true)
				{
					_label_EventName[i].text = info.event_name;
					_toggle_EventType[i].enabled = true;
					_sprite_Lock[i].gameObject.SetActive(false);
				}
				else
				{
					_toggle_EventType[i].enabled = false;
					_label_EventName[i].text = info.event_name;
					_sprite_Lock[i].gameObject.SetActive(true);
				}
			}
			else
			{
				_toggle_EventType[i].enabled = false;
				_label_EventName[i].text = string.Empty;
				_sprite_Lock[i].gameObject.SetActive(true);
			}
		}
	}
	
	public	void	UpdateUI()
	{
		if (IsEventActive() == false)
		{
			Hide();
			return;
		}
		
		SetEventTypeToggleUI();
		
		S2C_Event_Gather_List	list = UserInfo.Instance._event_Gather_List;
		// If the selected type is active, it is rendered here. Otherwise, for example on the first
		// open with NONE, an active event is chosen and its toggle is switched on, and no slots
		// are filled in this call.
		if (IsEventActiveWithType(_curType) == true)
		{
			_info = GetGatherEventInfo(_curType);
			if (_info != null)
			{
				ItemTableData gatherItemData = Table<ItemTableData>.GetProperty(_info.gather_item_table_id);
				
				_label_ItemCount.text = _info.current_gather_item_count.ToString("#,##0");
				_label_EventEndTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("EventCollect_EndTimeSconds"), GameUtil.GetTimeString(_info.end_time_seconds));
				_label_RefleshCount.text = string.Format ("{0}/{1}", _info.reflesh_count, _info.max_reflesh_count);

				// get_reward_idx is the index of the last received reward, or -1 when none has
				// been received. With get_reward_idx 2, slots 0 to 2 are marked received and only
				// slot 3 is enabled as the current reward. Keys missing from reward_list are
				// skipped.
				for (int i = 0; i < _info.reward_list.Count; ++i)
				{
					if (_info.reward_list.ContainsKey(i) == true)
					{
						_rewardSlot[i].SetInfo(_info.reward_list[i], _info.get_reward_idx >= i, gatherItemData.IconID, _info.get_reward_idx + 1 == i);
					}
				}
				
				_sprite_ItemIcon.spriteName = gatherItemData.IconID;
				// Event types not listed here leave the previous tip text unchanged.
				switch (_info.event_type)
				{
				case (int)EventGatherType.kAdventure:	_label_TypeTip.text = InGameMessageTable.GetPropertyFromLanguage("EventGatherType.kAdventure_Tip");	break;
				case (int)EventGatherType.kTownBattle:	_label_TypeTip.text = InGameMessageTable.GetPropertyFromLanguage("EventGatherType.kTownBattle_Tip");	break;
				case (int)EventGatherType.kPvpTeam:	_label_TypeTip.text = InGameMessageTable.GetPropertyFromLanguage("EventGatherType.kPvpTeam_Tip");	break;
				case (int)EventGatherType.kPvpArena:	_label_TypeTip.text = InGameMessageTable.GetPropertyFromLanguage("EventGatherType.kPvpArena_Tip");	break;
				}
			}
		}
		else
		{
			// The index in event_list is cast to the type. Each active entry overwrites _curType,
			// so the last active one wins.
			for (int i = 0; i < list.event_list.Length; ++i)
			{
				if (list.event_list[i].is_active == true)
				{
					_curType = (EventGatherType)i;
					_toggle_EventType[i].value = true;
				}
			}
		}
	}
	
	bool	IsEventActive()
	{
		S2C_Event_Gather_List	list = UserInfo.Instance._event_Gather_List;
		// Returns true when the list holds at least one entry with is_active set. The other
		// lookups depend on this check before they touch event_list.
		if (list != null && list.event_list != null && list.event_list.Length > 0)
		{
			for (int i = 0; i < list.event_list.Length; i++)
				if (list.event_list[i].is_active == true)
				{
					return true;
				}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns true only when an entry matches the type and is itself active.
	/// </summary>
	bool	IsEventActiveWithType(EventGatherType eventType)
	{
		if (IsEventActive() == true)
		{
			S2C_Event_Gather_List	list = UserInfo.Instance._event_Gather_List;
			for (int i = 0; i < list.event_list.Length; i++)
				if (list.event_list[i].event_type == (int)eventType && list.event_list[i].is_active == true)
					return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the first entry of that type, whether active or not, but only while some event is
	/// active. Otherwise it returns null.
	/// </summary>
	GatherEventInfo	GetGatherEventInfo(EventGatherType eventType)
	{
		if (IsEventActive() == true)
		{
			S2C_Event_Gather_List	list = UserInfo.Instance._event_Gather_List;
			for (int i = 0; i < list.event_list.Length; i++)
				if (list.event_list[i].event_type == (int)eventType)
					return list.event_list[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// The first toggle that is on becomes the current type, and the window is re-rendered for it.
	/// </summary>
	public void	OnToggleEventType()
	{
		for (int i = 0; i < _toggle_EventType.Length; i++)
		{
			if (_toggle_EventType[i].value == true)
			{
				_curType = (EventGatherType)i;
				UpdateUI();
				break;
			}
		}
	}
	
	public void	OnRankButtonClick()
	{
		// The rank panel opens only when the reply arrives, through
		// Recv_S2C_Event_Gather_RankList.
		Send_C2S_Event_Gather_RankList();
	}
	
	public void	ShowShop()
	{
		_showType = ShowType.kShop;
		_obj_Shop.SetActive(true);
		_obj_Rank.SetActive(false);
	}
	
	public void	ShowRank()
	{
		_showType = ShowType.kRank;
		_obj_Shop.SetActive(false);
		_obj_Rank.SetActive(true);
		// EventCollectRankUI reads _event_Gather_Rank_List, which Recv_S2C_Event_Gather_RankList
		// stores before calling this.
		EventCollectRankUI.Instance.UpdateUI();
	}
	
	public void OnRefleshButtonClick()
	{
		// Two cases stop with a message: no refreshes left, or no reward received yet (-1). A
		// get_reward_idx of 8 selects the second question text. Both question boxes confirm by
		// naming Send_C2S_EventGather_Reflesh.
		if (_info.reflesh_count <= 0)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventCollent_CantRefleshCount_RefleshCountZero"));
			return ;
		}
		
		if (_info.get_reward_idx == -1)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventCollent_CantRefleshCount_GetRewardZero"));
			return ;
		}
		
		if (_info.get_reward_idx == 8)
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("EventCollect_RefleshQuestion2"), _info.reflesh_count), gameObject, "Send_C2S_EventGather_Reflesh", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
		else
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("EventCollect_RefleshQuestion"), _info.reflesh_count), gameObject, "Send_C2S_EventGather_Reflesh", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
		
	}
	
	void	Send_C2S_EventGather_Reflesh()
	{
		CPacket	send = new CPacket();
		
		C2S_Event_Gather_Reflesh	data = new C2S_Event_Gather_Reflesh();
		data.event_id = _info.event_id;
		
		send.AddBsonPacket(data, PacketType.Event_Gather_Reflesh);
		
		ClientSocket.Instance.SendPacketWaitRequest(send);
	}
	
	void	Recv_S2C_Event_Gather_Reflesh(CPacket packet)
	{
		S2C_Event_Gather_Reflesh	recv = packet.GetBsonPacket<S2C_Event_Gather_Reflesh>();
		
		switch((EventGatherRefleshResult)recv.result)
		{
		case EventGatherRefleshResult.kSuccess:
			// Resetting get_reward_idx to -1 marks every slot as not received and makes slot 0 the
			// current reward. The remaining refresh count comes from the server.
			_info.get_reward_idx = -1;
			_info.reflesh_count = recv.reflesh_count;
			UpdateUI();
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventGatherRefleshResult.kSuccess"));
			break;
		case EventGatherRefleshResult.kUseMaxReflesh:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventCollent_CantRefleshCount_RefleshCountZero"));
			break;
		}
	}
	
	void	Send_C2S_Event_Gather_GetReward()
	{
		CPacket	send = new CPacket();
		
		C2S_Event_Gather_GetReward	data = new C2S_Event_Gather_GetReward();
		data.event_id = _info.event_id;
		
		send.AddBsonPacket(data, PacketType.Event_Gather_GetReward);
		
		ClientSocket.Instance.SendPacketWaitRequest(send);
	}
	
	void	Recv_S2C_Event_Gather_GetReward(CPacket packet)
	{
		S2C_Event_Gather_GetReward	recv = packet.GetBsonPacket<S2C_Event_Gather_GetReward>();
		
		switch((EventGatherGetRewardResult)recv.result)
		{
		case EventGatherGetRewardResult.kSuccess:
			// The server's index is stored, and a new event list is requested; this handler does
			// not re-render.
			_info.get_reward_idx = recv.get_reward_idx;
			UserInfo.Instance.Send_Event_Gather_List();
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EventGatherGetRewardResult.kSuccess"));
			break;
		case EventGatherGetRewardResult.kNotEnoughGatherItem:
			// The price shown is that of the next reward: with get_reward_idx 2, it is the price
			// of reward_list key 3.
			MessageBoxUI.Instance.PushMessageBox(
				string.Format(
					InGameMessageTable.GetPropertyFromLanguage("EventGatherGetRewardResult.kNotEnoughGatherItem"),
					_info.reward_list[_info.get_reward_idx + 1].price.ToString("#,##0")));
			break;
		}
	}
	
	public	GatherRewardItemInfo	GetNextRewardItemInfo()
	{
		GatherRewardItemInfo	info = null;
		// TryGetValue leaves info null when no reward follows the last received one, so callers
		// get null in that case.
		_info.reward_list.TryGetValue(_info.get_reward_idx + 1, out info);
		return info;
	}
	
	public	void	Send_C2S_Event_Gather_RankList()
	{
		CPacket	send = new CPacket();
		
		C2S_Event_Gather_RankList	data = new C2S_Event_Gather_RankList();
		data.event_id = _info.event_id;
		
		send.AddBsonPacket(data, PacketType.Event_Gather_RankList);
		
		ClientSocket.Instance.SendPacketWaitRequest(send);
	}
	
	
	public	void	Recv_S2C_Event_Gather_RankList(CPacket packet)
	{
		// The reply is stored first, because ShowRank makes EventCollectRankUI read it.
		_event_Gather_Rank_List = packet.GetBsonPacket<S2C_Event_Gather_RankList>();
		ShowRank();
	}
	
	public	ItemTableData GetEventGatherItemData()
	{
		// Looks up the gather item's row in the item table. The rank panel uses it for the item
		// icon.
		ItemTableData gatherItemData = Table<ItemTableData>.GetProperty(_info.gather_item_table_id);
		return gatherItemData;
	}
}
