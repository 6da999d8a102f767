/*
 * One reward row of a level-based package in the big event popup. SetSlot sets the icon, count,
 * title and claim button from the popup's package data and the player's account level. A click on
 * a claimable button stores this slot on the popup and sends a reward request for its slot number.
 * GetItmeResult switches the row to the claimed look.
 */
using UnityEngine;

public class EventPopupItemSlot : MonoBehaviour {
	public int slotLevel;
	public UISprite	_iconSprite;
	public UILabel	_label_Title;
	public UILabel	_label_getcount;
	public UISprite	_getButton;
	public UILabel	_label_getButton;
	public int _slotNumber;
	private bool isGet;
	public void SetSlot(int level, int itemId, int itemcount, int slotNumber) {
		
		slotLevel = level;
		_slotNumber = slotNumber;
		
		ItemTableData data = Table<ItemTableData>.GetProperty(itemId);
		if(data != null){
			_iconSprite.spriteName = data.IconID;
		}
		// "N0" adds group separators and no decimals, so 1500 becomes "1,500".
		_label_getcount.text = itemcount.ToString("N0");
		
		// The button state is set only for bought packages (isBuy 1). A level above the account
		// level gives a gray button that cannot be claimed yet. An isGrowthGet entry of 0 for this
		// slot gives a gray "complete" button. Anything else gives a white, claimable button.
		if(BigSizeEventPopupUI.Instance._prEventPopup.isBuy == 1){
			_getButton.gameObject.SetActive(true);
			if(level > UserInfo.Instance.UserInfoData.accountInfo.level){
				isGet = false;
				_getButton.color = Color.gray;
				_label_getButton.color = Color.gray;
				
				_label_getButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Envent_Package_Slot_No_Get");
			}else{
				if(BigSizeEventPopupUI.Instance._prEventPopup != null && BigSizeEventPopupUI.Instance._prEventPopup.isGrowthGet != null && BigSizeEventPopupUI.Instance._prEventPopup.isGrowthGet.ContainsKey(_slotNumber) && BigSizeEventPopupUI.Instance._prEventPopup.isGrowthGet[_slotNumber] == 0)
				{
					isGet = false;
					_getButton.color = Color.gray;
					_label_getButton.color = Color.gray;
					
					_label_getButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Envent_Package_Slot_Get_Complete");
					
				}else{
					isGet = true;
					_getButton.color = Color.white;
					_label_getButton.color = Color.white;
					
					_label_getButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Envent_Package_Slot_Get");
				}
			}
		}else{
			isGet = false;
			_getButton.gameObject.SetActive(false);
		}
		
		// Level 0 is the immediate-reward row, and its button is always hidden. Other rows show
		// the button only when the package is bought, which overrides the visibility set above.
		if(level == 0){
			_label_Title.text = InGameMessageTable.GetPropertyFromLanguage("label_Envent_Package_Slot_NowGet");
			_getButton.gameObject.SetActive(false);
		}else{
			_label_Title.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_Envent_Package_Slot_Level_Complete"), level);
			_getButton.gameObject.SetActive(BigSizeEventPopupUI.Instance._prEventPopup.isBuy == 1);
		}
		
	}
	
	public void GetItmeResult(){
		// Clearing isGet makes later clicks on this slot do nothing.
		isGet = false;
		_getButton.color = Color.gray;
		_label_getButton.color = Color.gray;
		
		_label_getButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Envent_Package_Slot_Get_Complete");
	}
	
	public void OnClickGetButton(){
		if(BigSizeEventPopupUI.Instance != null && isGet){
			BigSizeEventPopupUI.Instance.sendItemSlot = this;
			BigSizeEventPopupUI.Instance.Send_C2S_Event_Reward_Aaccountt(_slotNumber);
		}
	}
}
