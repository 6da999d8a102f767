/*
 * Shows the attendance-event popup: a horizontal scroll of reward slots for every day but the
 * last, plus a separate panel for the final day's reward. Awake makes it a singleton and registers
 * S2C_Recv_Attend_Event_Item_Get for the attend_reward packet. Show rebuilds the view from server
 * data. The last-day button here and each AttendEventSlot button both claim through
 * C2S_Send_Attend_Event_Item_Get, whose isWaiting flag blocks a second request until a reply
 * arrives.
 */
using UnityEngine;

using System;

public class AttendEventPopupUI : MonoBehaviour
{
	public static	AttendEventPopupUI	Instance;

	public	GameObject	_uiObj;

	public	UILabel	label_Title;
	public	UILabel	label_lastDay;

	public	UISprite 	spr_last_item_icon;
	public	UILabel 	label_last_item_day;
	public	UILabel 	label_last_item;
	public	UIButton	attend_button;
	public	UILabel		label_last_attend_btn;

	private Attend_Event_Slot 	lastDaySlot;

	private	bool	isWaiting;

	public	UIDraggableCamera				_draggableCamera;
	public	GameObject						viewObj;
	public	GameObject						slotObj;

	void Awake()
	{
		// A second copy destroys itself, so Instance and the packet handler stay bound to the
		// first copy.
		if(Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;

		// Starts hidden with its content child active, so Show only has to activate the root.
		gameObject.SetActive(false);
		_uiObj.gameObject.SetActive(true);

		PacketManager.Instance.AddPacket(PacketType.attend_reward, S2C_Recv_Attend_Event_Item_Get);
	}

	void Start()
	{
		foreach(Camera cam in Camera.allCameras)
		{
			// Binds the stretch and the scroll viewport to the camera named UI Camera2. If no such
			// camera exists, both keep their prefab settings.
			if(cam.name.Equals("UI Camera2"))
			{
				UIStretch stretch = GetComponent<UIStretch>();
				stretch.uiCamera = cam;
				stretch.enabled = true;

				_draggableCamera.GetComponent<UIViewport>().sourceCamera = cam;
				break;
			}
		}
	}

	public void Show(S2C_Attend_Event_Popup _EventData)
	{
		if(_EventData == null)
			return;

		MainLobbyUI.Instance.attend_new_sign.SetActive(false);

		// A freshly shown popup accepts a claim request again.
		isWaiting = false;

		gameObject.SetActive(true);
		label_Title.text = _EventData.title;

		// lastDay is read as seconds since the Unix epoch: times 1000 gives milliseconds and times
		// 10000 gives 100-ns ticks, so 86400 becomes 2 January 1970 00:00. The DateTime has no
		// time-zone kind, so the month, day and hour shown are UTC values.
		var startDateTime 	= new	DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;
		var lastEndTime  	= new DateTime( startDateTime+(_EventData.lastDay*1000L*10000L));
		label_lastDay.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_lastday"), string.Format(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_LastDay"), lastEndTime.Month, lastEndTime.Day, lastEndTime.Hour));

		// scroll view
		if(viewObj.transform.childCount > 0)
		{
			int child = viewObj.transform.childCount;
			for(int i = 0; i < child; ++i)
			{
				Transform ch = viewObj.transform.GetChild(i);

				if(ch != null)
					Destroy(ch.gameObject);
			}
		}

		// Sorting by day puts the final reward last and lets the other days run left to right.
		System.Array.Sort(_EventData.attend_item,
		                (Attend_Event_Slot x, Attend_Event_Slot y) =>
        {
			return x.day.CompareTo(y.day);
		});

		// step 1. 드레그 가능한 유효한 이동범위.
		float totalWidth = 0f;
		float width = 195f;
		float dragWidth = 0f;
		bool isCurrent = false;
		
		// Every item except the last becomes a slot placed 195 units to the right of the previous
		// one. dragWidth adds one width for each leading GetAttend day, stopping at the first day
		// in any other state, so the scroll opens near the first unclaimed day.
		for(int i=0; i < _EventData.attend_item.Length - 1; ++i)
		{
			GameObject go = NGUITools.AddChild(viewObj, slotObj);

			go.transform.localPosition = Vector3.right * (i * width);
			
			var slot = go.GetComponent<AttendEventSlot>();
			slot.Set(_EventData.attend_item[i]);
			
			go.GetComponent<UIDragCamera>().draggableCamera = _draggableCamera;

			if (isCurrent == false && _EventData.attend_item[i].attendType == Attend_State_Type.GetAttend)
			{
				dragWidth += width;
			}
			else
			{
				isCurrent = true;
			}
			
		}
		
		// With more than five days, dragging is on and the start offset is capped at (Length - 5)
		// * 195. For example, with 8 days and 4 claimed, 780 is capped to 585. With five or fewer
		// days, horizontal drag is off and the view starts at 0.
		if(_EventData.attend_item.Length > 5)
		{
			if(dragWidth > (_EventData.attend_item.Length - 5) * width)
				dragWidth = (_EventData.attend_item.Length - 5) * width;
			
			_draggableCamera.scale.x = 1f;
			_draggableCamera.transform.localPosition = new Vector3(dragWidth, 2000f, 0f);
		}
		else
		{
			_draggableCamera.scale.x = 0f;
			_draggableCamera.transform.localPosition = new Vector3(0f, 2000f, 0f);
		}

		//	마지막 정보
		lastDaySlot = _EventData.attend_item[_EventData.attend_item.Length - 1];

		string labelName = string.Empty;
		switch(lastDaySlot.itemTypeEnum)
		{
		case MailUI.TableType.kMoney:
			{
				spr_last_item_icon.atlas = LinkObjects.Instance.ItemAtlas;
				ItemTableData itemData   = Table<ItemTableData>.GetProperty(lastDaySlot.itemID);
				if (itemData != null)
				{
					spr_last_item_icon.spriteName = itemData.IconID;
					labelName = itemData.Name;
				}
				else
				{
					// An ID missing from the table hides the icon and leaves the name empty.
					spr_last_item_icon.enabled = false;
				}
			}
			break;
			
		case MailUI.TableType.kHero:
			{
				spr_last_item_icon.atlas = LinkObjects.Instance.HeroAtlas;
				HeroTableData itemData   = Table<HeroTableData>.GetProperty(lastDaySlot.itemID);

				if(itemData != null)
				{
					spr_last_item_icon.spriteName = itemData.IconID;
					labelName = itemData.Name;
				}
				else
				{
					spr_last_item_icon.enabled = false;
				}
			}
			break;
			
		case MailUI.TableType.kItem:
			{
				spr_last_item_icon.atlas = LinkObjects.Instance.ItemAtlas;
				ItemTableData itemData = Table<ItemTableData>.GetProperty(lastDaySlot.itemID);

				if(itemData != null)
				{
					spr_last_item_icon.spriteName = itemData.IconID;
					labelName = itemData.Name;
				}
				else
				{
					spr_last_item_icon.enabled = false;
				}
			}
			break;
			
		case MailUI.TableType.kEquip:
			{
				spr_last_item_icon.atlas = LinkObjects.Instance.ItemAtlas;
				EquipItemTableData itemData = Table<EquipItemTableData>.GetProperty(lastDaySlot.itemID);

				if(itemData != null)
				{
					spr_last_item_icon.spriteName = itemData.Icon_Name; 
					labelName = itemData.Name;
				}
				else
				{
					spr_last_item_icon.enabled = false;
				}
			}
			break;
			
		default:
			{
				spr_last_item_icon.enabled = false;
			}
			break;
		}

		// A count above one formats the name and count together; a count of one or less shows the
		// plain name.
		if(lastDaySlot.itemCount > 1)
			labelName = string.Format(InGameMessageTable.GetPropertyFromLanguage("DailyReward_Reward_Label"), labelName, lastDaySlot.itemCount);

		label_last_item.text = labelName;
		label_last_item_day.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_Day"), lastDaySlot.day);

		switch(lastDaySlot.attendType)
		{
		case Attend_State_Type.AttendOK:
			{
				label_last_attend_btn.text = InGameMessageTable.GetPropertyFromLanguage("Attend_Event_Attend");
				attend_button.isEnabled = true;
			}
			break;
			
		case Attend_State_Type.GetAttend:
			{
				label_last_attend_btn.text = InGameMessageTable.GetPropertyFromLanguage("Attend_Event_GetAttend");
				attend_button.isEnabled = false;
			}
			break;
			
		// NotAttend keeps the attend text but disables the button.
		case Attend_State_Type.NotAttend:
			{
				label_last_attend_btn.text = InGameMessageTable.GetPropertyFromLanguage("Attend_Event_Attend");
				attend_button.isEnabled = false;
			}
			break;
		}
	}

	public void	Hide()
	{
		// Resets the call type kept in UserInfo to 0 on close.
		UserInfo.Instance.AttendEventCallType = 0;
		gameObject.SetActive(false);
	}

	public	void	OnClickClose()
	{
		Hide();
	}



	public	void	OnClickLastDayAttend()
	{
		// Only an AttendOK day can be claimed.
		if(lastDaySlot.attendType == Attend_State_Type.AttendOK)
			C2S_Send_Attend_Event_Item_Get(lastDaySlot.day);
	}
	
	public	void	C2S_Send_Attend_Event_Item_Get(int day)
	{
		// While a request is in flight, further clicks do nothing until a reply clears isWaiting.
		if(isWaiting)
			return;
		
		isWaiting = true;
		
		CPacket packet = new CPacket();
		C2S_Attend_Event_Item_Get send = new C2S_Attend_Event_Item_Get();
		send.day = day;
		packet.AddBsonPacket<C2S_Attend_Event_Item_Get>(send, PacketType.attend_reward);
		
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}
	
	public	void	S2C_Recv_Attend_Event_Item_Get(CPacket packet)
	{	
		// Only a non-null packet clears isWaiting and shows a result.
		if(packet != null)
		{
			isWaiting = false;
			
			S2C_Attend_Event_Item_Get result = packet.GetBsonPacket<S2C_Attend_Event_Item_Get>();
			
			Attend_Item_Get_Type result_Enum = (Attend_Item_Get_Type)result.result;
			
			switch(result_Enum)
			{
			case Attend_Item_Get_Type.Success:
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_ItemGet_Result.success"));
					// A successful claim re-requests the event data instead of editing the shown
					// slots.
					MainLobbyUI.Instance.OnClickAttendEvent();	// 현재 출석보상 정보 재요청
				}
				break;
				
			case Attend_Item_Get_Type.kAlreadyGet:
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_ItemGet_Result.kAlreadyGet"));
				}
				break;
				
			case Attend_Item_Get_Type.kNotEnoughDay:
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_ItemGet_Result.kNotEnoughDay"));
				}
				break;
				
			case Attend_Item_Get_Type.kNotEvent:
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_ItemGet_Result.kNotEvent"));
				}
				break;
				
			default:
				{
					// Codes with no matching case show the raw number.
					MessageBoxUI.Instance.PushMessageBox("Server Error!!\nCode : "+result.result);
				}
				break;
			}
		}
	}
}
