/*
 * Fills the rank panel of the collect event from data that EventCollectUI already holds: the
 * received rank list, the current event info and the gather item's icon. The first tab toggle
 * chooses between a leaderboard view and a reward view. OnToggleTab and UpdateUI both route to
 * ShowRank or ShowRankReward, which switch the two panels and refill their slots. Every refresh
 * reads EventCollectUI.Instance, so that instance must exist and hold a rank list and event info
 * before either view is shown.
 */
using UnityEngine;

public class EventCollectRankUI : MonoBehaviour
{
	public enum ShowType
	{
		kRank,
		kRankReward,
	}
	
	/// <summary>
	/// Set in Awake. EventCollectUI.ShowRank reaches this panel through it to call UpdateUI.
	/// </summary>
	public static EventCollectRankUI	Instance;
	public GameObject	_obj_Rank;
	public GameObject	_obj_RankReward;
	public UILabel		_staticLabel_TotalCollectCount;
	public UILabel		_label_TotalCollectCount;
	public UISprite		_sprite_CollectItemIcon;
	public UILabel		_staticLabel_ShowShop;
	public UILabel		_label_Rank;
	public UILabel		_staticLabel_BestRank;
	public UILabel		_staticLabel_MyRank;
	public UILabel		_staticLabel_RankInfo;
	public UILabel		_staticLabel_RankReward;
	
	/// <summary>
	/// Only element 0 is read. When it is on, the rank view is shown; otherwise the reward view is
	/// shown.
	/// </summary>
	public UIToggle[]	_toggle_Tab;
	
	public EventCollectRankSlotUI[]				_rankBestSlots;
	public EventCollectRankSlotUI[]				_rankMySlots;
	public EventCollectRankRewardSlotUI[]		_rewardSlots;
	public UILabel		_staticLabel_EventCollectUIRewardTip_1;
	public UILabel		_staticLabel_EventCollectUIRewardTip_2;
	
	
	public ShowType	_showType = ShowType.kRank;
	
	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// The labels are localized once, in Start. The two reward tips use their own field names
		// as message keys.
		_staticLabel_TotalCollectCount.text = InGameMessageTable.GetPropertyFromLanguage("CollectUI_TotalCollectCount");
		_staticLabel_ShowShop.text = InGameMessageTable.GetPropertyFromLanguage("CollectUI_ShowShop");
		_staticLabel_BestRank.text = InGameMessageTable.GetPropertyFromLanguage("CollectUI_BestRank");
		_staticLabel_MyRank.text = InGameMessageTable.GetPropertyFromLanguage("CollectUI_MyRank");
		_staticLabel_RankInfo.text = InGameMessageTable.GetPropertyFromLanguage("CollectUI_RankInfo");
		_staticLabel_RankReward.text = InGameMessageTable.GetPropertyFromLanguage("CollectUI_RankReward");
		_staticLabel_EventCollectUIRewardTip_1.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_EventCollectUIRewardTip_1");
		_staticLabel_EventCollectUIRewardTip_2.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_EventCollectUIRewardTip_2");
	}
	
	public void	OnToggleTab()
	{
		if (_toggle_Tab[0].value == true)
			ShowRank();
		else
			ShowRankReward();
	}
	
	public	void	UpdateUI()
	{
		OnToggleTab();
	}
	
	public	void	ShowRank()
	{
		_obj_Rank.SetActive(true);
		_obj_RankReward.SetActive(false);
		
		ItemTableData gatherItemData = EventCollectUI.Instance.GetEventGatherItemData();
		
		// A top slot is shown only when the received top list has a non-null entry at the same
		// index, and the remaining slots are hidden. For example, a list of 3 entries with 5 slots
		// shows slots 0 to 2 and hides slots 3 and 4.
		for (int i = 0; i < _rankBestSlots.Length; i++)
		{
			if (EventCollectUI.Instance._event_Gather_Rank_List.top_list != null &&
				i < EventCollectUI.Instance._event_Gather_Rank_List.top_list.Length &&
				EventCollectUI.Instance._event_Gather_Rank_List.top_list[i] != null)
			{
				_rankBestSlots[i].SetInfo(EventCollectUI.Instance._event_Gather_Rank_List.top_list[i], gatherItemData.IconID);
				_rankBestSlots[i].gameObject.SetActive(true);
			}
			else
				_rankBestSlots[i].gameObject.SetActive(false);
		}
		
		// The player's own rank list follows the same index rule as the top list.
		for (int i = 0; i < _rankMySlots.Length; i++)
		{
			if (EventCollectUI.Instance._event_Gather_Rank_List.my_rank_list != null &&
				i < EventCollectUI.Instance._event_Gather_Rank_List.my_rank_list.Length &&
				EventCollectUI.Instance._event_Gather_Rank_List.my_rank_list[i] != null)
			{
				_rankMySlots[i].SetInfo(EventCollectUI.Instance._event_Gather_Rank_List.my_rank_list[i], gatherItemData.IconID);
				_rankMySlots[i].gameObject.SetActive(true);
			}
			else
				_rankMySlots[i].gameObject.SetActive(false);
		}
		
		// Rank gets thousands separators, so 12345 becomes "12,345". Rank_rate uses "#.#0", which
		// gives two decimals and no leading zero: 3.456 becomes "3.46" and 0.5 becomes ".50".
		_label_Rank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("EventCollect_CurrentRank"), 
										EventCollectUI.Instance._event_Gather_Rank_List.rank.ToString("#,##0"),
										EventCollectUI.Instance._event_Gather_Rank_List.rank_rate.ToString("#.#0"));
		
		_label_TotalCollectCount.text = EventCollectUI.Instance._info.total_gather_item_count.ToString("#,##0");
	}
	
	public	void	ShowRankReward()
	{
		_obj_Rank.SetActive(false);
		_obj_RankReward.SetActive(true);
		
		// Reward slots are filled by index from the reward info for the current event id, so slot
		// i takes element i.
		EventGatherRankRewardInfo[] info = UserInfo.Instance.GetGatherRankRewardInfoes(EventCollectUI.Instance._info.event_id);
		
		for (int i = 0; i < _rewardSlots.Length; i++)
			_rewardSlots[i].SetInfo(info[i]);
	}
}
