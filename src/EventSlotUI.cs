/*
 * One row in the event list. SetInfo shows an active event's title and remaining time. A click
 * casts the event id to EventID; for the listed ids it opens the matching lobby screen and hides
 * the event window, and any other id does nothing.
 */
using UnityEngine;

public class EventSlotUI : MonoBehaviour
{
	public UILabel		_label_Title;
	public UILabel		_label_DetailText;
	public UILabel		_label_EndTime;
	public UIDragCamera	drag_camera;
	
	private ActiveEventInfo		_info;
	
	public void	SetInfo(ActiveEventInfo info)
	{
		_info = info;
		
		_label_Title.text = info.title;
		_label_EndTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Event_EndTime"), GameUtil.GetTimeString(info.end_time_seconds));
	}
	
	public void	OnClickEventSlot()
	{
		// _info stays null until SetInfo runs, so clicks before that are ignored.
		if (_info != null)
		{
			EventID	eventID = (EventID)_info.id;
			switch(eventID)
			{
			case EventID.kTownBattleBonusGold:
			case EventID.kTownBattleBonusMeteriel:
				MainLobbyUI.Instance.OnClickCastleButton();
				EventUI.Instance.Hide();
				break;
			case EventID.kHeroEnchantUp:
				MainLobbyUI.Instance.OnClickHeroManagement();
				EventUI.Instance.Hide();
				break;
			case EventID.kItemEnchantUp:
				MainLobbyUI.Instance.OnClickHeroManagement();
				EventUI.Instance.Hide();
				break;
			case EventID.kShopSale:
				MainLobbyUI.Instance.OnClickShopButton();
				EventUI.Instance.Hide();
				break;
			case EventID.kAdventureGold:
				MainLobbyUI.Instance.OnAdventureLobbyClick();
				EventUI.Instance.Hide();
				break;
			}
		}
	}
}
