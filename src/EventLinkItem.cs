/*
 * One entry in the event link list: Set shows the table row's icon and name, and a click asks the
 * big event popup, when it exists, to request that event's popup by Event_ID.
 */
using UnityEngine;

public class EventLinkItem : MonoBehaviour {
	public UISprite _iconSprite;
	public UILabel _label_Name;
	private EventLinkTableData _data;
	public void Set(EventLinkTableData data){
		_data = data;
		_iconSprite.spriteName = data.Event_Icon;
		_label_Name.text = data.Name;
	}
	public void OnClick(){
		if(BigSizeEventPopupUI.Instance != null){
			BigSizeEventPopupUI.Instance.Send_C2S_EventListPopup(_data.Event_ID);
		}
	}
}
