/*
 * Shows one reward in the collect event's shop list, either as an item card or as a hero card.
 * Each card shows its price in gather items, a received mark and a highlight on the next claimable
 * reward. EventCollectUI.UpdateUI calls SetInfo for each slot. A click opens a confirm box, which
 * is given EventCollectUI's object and the name of its reward-sending method.
 */
using UnityEngine;

public class EventCollectRewardSlotUI : MonoBehaviour
{
	public GameObject	_obj_Item;
	public GameObject	_obj_Hero;
	
	public UILabel		_label_ItemName;
	public UISprite		_sprite_ItemIcon;
	
	public UILabel		_label_HeroGrade;
	public UILabel		_label_HeroName;
	public UISprite		_sprite_HeroIcon;
	
	public UISprite		_sprite_GatherItemIcon;
	public UILabel		_label_Price;
	
	public UISprite		_sprite_Complete;
	
	public GameObject	_fx_CurrentReward;
	
	private GatherRewardItemInfo	_info;
	private bool					_isReceipted;
	
	public void SetInfo(GatherRewardItemInfo info, bool isReceipted, string gatherItemSpriteName, bool isEnable)
	{
		_info = info;
		// rewatd_type picks the layout. Any other value leaves both panels as they were.
		switch(_info.rewatd_type)
		{
		case (int)REWARD_TYPE.ITEM:
			SetItem();
			break;
		case (int)REWARD_TYPE.HERO:
			SetHero();
			break;
		}
		
		_isReceipted = isReceipted;
		_sprite_Complete.gameObject.SetActive(isReceipted);
		_sprite_GatherItemIcon.spriteName = gatherItemSpriteName;
		_label_Price.text = info.price.ToString("#,##0");
		
		// The UIButton component is optional. isEnable both enables the button and shows the
		// current-reward effect, so only the next claimable reward is highlighted.
		UIButton	btn = GetComponent<UIButton>();
		if (btn != null)
			btn.isEnabled = isEnable;
		_fx_CurrentReward.SetActive(isEnable);
	}
	
	void	SetItem()
	{
		ItemTableData data = Table<ItemTableData>.GetProperty(_info.table_id);
		
		if (_info.count > 1)
			_label_ItemName.text = string.Format("{0} {1}", data.Name, _info.count);
		else
			_label_ItemName.text = data.Name;
		
		_sprite_ItemIcon.spriteName = data.IconID;
		
		_obj_Item.SetActive(true);
		_obj_Hero.SetActive(false);
	}
	
	void	SetHero()
	{
		HeroTableData	data = Table<HeroTableData>.GetProperty(_info.table_id);
		
		_label_HeroGrade.text = data.Grade.ToString();
		_label_HeroName.text = data.Name;
		
		_sprite_HeroIcon.spriteName = data.IconID;
		
		_obj_Item.SetActive(false);
		_obj_Hero.SetActive(true);
	}
	
	public void	OnGetRewardClick()
	{
		// Clicks on rewards that were already received are ignored. The string passed here must
		// match the name of Send_C2S_Event_Gather_GetReward on EventCollectUI.
		if (_isReceipted == false)
			MessageBoxUI.Instance.PushMessageBox(
				string.Format(InGameMessageTable.GetPropertyFromLanguage("EventGather_GetReward_Question"), _info.price), 
				EventCollectUI.Instance.gameObject, 
				"Send_C2S_Event_Gather_GetReward", 
				InGameMessageTable.GetPropertyFromLanguage("Buy"));
	}
}
