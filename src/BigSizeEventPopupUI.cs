/*
 * Runs the full-screen event-package popup. It asks the server which popups apply at a given call
 * place, filters the returned IDs through the local table and the per-day "hide" flags in
 * PlayerPrefs, and queues them. It then shows the queued popups one at a time. Send_C2S_EventPopup
 * waits until _isWaitPacket clears, records curCallPlace and sends the request.
 * Recv_S2C_EventPopup stores the reply in _prEventPopup and calls PrcEventPopup, which fills
 * _listEventPopupData; ViewPopup and Show then pass the first entry matching curCallPlace to
 * SetData. Closing a popup removes the active entry and shows the next one, while purchase state
 * always comes from the most recent reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BigSizeEventPopupUI : MonoBehaviour 
{
	/// <summary>
	/// PlayerPrefs key prefixes with the popup ID appended: for ID 42, "Event_Package_42" holds 1
	/// while the popup is hidden for today, and "Event_Package_Time_42" holds the date that flag
	/// was set.
	/// </summary>
	public								const string						EVENT_PACKAGE									= "Event_Package_";
	public								const string						EVENT_PACKAGE_TIME								= "Event_Package_Time_";
	/// <summary>
	/// Set by the first Awake; any later instance destroys its own GameObject.
	/// </summary>
	public static						BigSizeEventPopupUI					Instance;
	
	public								GameObject							_uiObj;
	public								DownloadSprite						_image_Popup_Main;

	/// <summary>
	/// Layout roots indexed by Pop_Type; SetData activates only the entry whose index equals
	/// Pop_Type, and index 2 is the scrolling reward list that Update and the cancellation panel
	/// manage.
	/// </summary>
	public										GameObject[]						_PopupType;

	public								UILabel								_label_Type_0_btn;
	/// <summary>
	/// One label per product of a type-1 group; label i is paired with button _btn_Event[i+1].
	/// </summary>
	public								UILabel[]							_label_Type_1_btn;
	public								UILabel								_label_Type_2_btn;

	/// <summary>
	/// Button sprites: index 0 belongs to layout 0, indexes 1 to 3 to the group products of layout
	/// 1, and index 4 to layout 2.
	/// </summary>
	public								GameObject[]						_btn_Event;

	/// <summary>
	/// Popups waiting to be shown; Show takes the first entry whose Pop_Position equals
	/// curCallPlace, and closing removes the active one.
	/// </summary>
	public								List<PopStoreBaseTableData>			_listEventPopupData								= new List<PopStoreBaseTableData>();
	private								PopStoreBaseTableData				_activeEventPopupData							= null;
	/// <summary>
	/// Last reply from either popup request; isBuy and expireTime are read from here, not from the
	/// table row.
	/// </summary>
	public								S2C_Event_Popup						_prEventPopup									= null;

	private								bool								isShopPopupView										= false;
	private								bool								isTownLobbyPopupView								= false;

	public								UIToggle							_toggle_Pop_Compulsion								= null;
	public								UITable								_listTable											= null;
	public								UIDraggableCamera					_draggcamera										= null;
	public								GameObject							_EventPopupItemSlot									= null;

	public								GameObject							_completeDayObj										= null;
	public								UILabel								_label_CompleteDay									= null;

	public								GameObject							_CancellationObj									= null;
	public								UILabel								_label_CancelTitle									= null;
	public								UILabel								_label_CancelDesc									= null;
	public								UILabel								_label_CancelExitButton								= null;

	/// <summary>
	/// Table rows sharing the active popup's group, in table order; OnClickProduct reads indexes 0
	/// to 2.
	/// </summary>
	private								List<PopStoreBaseTableData>			_EventPopupGroupList								= new List<PopStoreBaseTableData>();	

	public								UILabel								_Txt_Cancellation									= null;
	public								UILabel								_Txt_Compulsion										= null;

	/// <summary>
	/// When true, the next OnToggleChange call only clears this flag.
	/// </summary>
	private								bool								notToggleEvent										= false;
	/// <summary>
	/// Shared busy flag: every send except the confirm sets it, and each matching receive clears
	/// it; Wait_Send_C2S_EventPopup polls it.
	/// </summary>
	public								bool								_isWaitPacket										= false;
	/// <summary>
	/// Place given to the latest Send_C2S_EventPopup; the list request resets it to kUnKnown, and
	/// PrcEventPopup does nothing in that state.
	/// </summary>
	private								EventPopupCallPlace					curCallPlace										= EventPopupCallPlace.kUnKnown;

	private								bool								_isFirstShow										= true;

	public								EventPopupItemSlot					sendItemSlot										= null;
	//====================================================================
	//Enum

	public enum EventPopupType
	{
		kFirstBuy						= 1,
		kMonthPackage					= 2,
		kEventPackage					= 3,
	}

	//서버로 보내지는 팝업을 보여주는 타이밍
	public enum EventPopupCallPlace
	{
		kUnKnown						= 0, 
		kMainLobby						= 1, 
		kShopDraw						= 2, 
		kShopGold						= 3, 
		kAdvMap							= 4, 
		kAdvReady						= 5, 
		kAdvResult						= 6, 
		kPvpMode						= 7, 
		kTeamBattle						= 8, 
		kArena							= 9, 
		kPlunder						= 10, 
		kPlunderMission					= 11,
		kCastleLobby					= 12, 
		kHeroEnchant					= 13,
		kItemCreate						= 14,
	}

	public enum EventOpenType
	{
		kNone							= 0, 
		kGameConnect					= 1, 
		kShopClick						= 2, 
		kShopGoldTabClick				= 3, 
		kAdvClick						= 4, 
		kTeamBattleClick				= 5, 
		kArenaClick						= 6, 
		kPlunderClick					= 7, 
		kPlunderMissionClick			= 8, 
		kItemCreatClick					= 9, 
		kHeroEnchantClick				= 10, 
		kAdvSweepZero					= 11, 
		kPlunderSufferAttacks			= 12,	//약탈 당했을 떄.
		kAccountComplete				= 13,	//계정 조건 달성 시
		kAccountGrowth					= 14,	//계정 육성 시
		kStageClear						= 15,	//스테이지 클리어 시
		kContactPopupBuy				= 16,	// 컨텍터클 iCash 구매 시
	}

	//====================================================================

	void Awake()
	{
		// Keeps a single live instance; a duplicate removes itself before registering any packet
		// handlers.
		if(Instance)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;

		_uiObj.SetActive(false);

		// PacketManager calls these handlers when the matching packet types arrive.
		PacketManager.Instance.AddPacket(PacketType.Event_Popup, new EventHandler(Recv_S2C_EventPopup));
		PacketManager.Instance.AddPacket(PacketType.Event_Popup_List, new EventHandler(Recv_S2C_EventPopupList));
		PacketManager.Instance.AddPacket(PacketType.Event_Count, new EventHandler(Recv_S2C_EventCount));

		PacketManager.Instance.AddPacket(PacketType.Event_Reward_Account, new EventHandler(Recv_S2C_Event_Reward_Aaccount));

		// The first camera named "UI Camera3" becomes the viewport source of the draggable reward
		// list; if none exists, the viewport keeps its current source.
		foreach(Camera shopPopupCam in Camera.allCameras)
		{
			if(shopPopupCam != null)
			{
				if(shopPopupCam.name.Equals("UI Camera3"))
				{
					_draggcamera.GetComponent<UIViewport>().sourceCamera = shopPopupCam;
					break;
				}
			}
		}
	}

	void Start()
	{
		
	}
	private void Localization()
	{
		_Txt_Cancellation.text = InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_ShopCash_ReadMore");
		_Txt_Compulsion.text = InGameMessageTable.GetPropertyFromLanguage("EventPopup_Txt_Compulsion");
	}

	/// <summary>
	/// While layout 2 is shown and the cancellation panel is closed, the list camera is turned off
	/// whenever the message box is open and back on once it closes.
	/// </summary>
	void Update()
	{
		if(_PopupType.Length >= 3)
		{
			if(_PopupType[2].activeSelf && !_CancellationObj.activeSelf)
			{
				if(MessageBoxUI.Instance != null)
				{
					if(MessageBoxUI.Instance.gameObject.activeSelf && _draggcamera.gameObject.activeSelf)
					{
						_draggcamera.gameObject.SetActive(false);
					}
					else if(!MessageBoxUI.Instance.gameObject.activeSelf && !_draggcamera.gameObject.activeSelf)
					{
						_draggcamera.gameObject.SetActive(true);
					}
				}
			}
		}
	}


	/// <summary>
	/// Localizes the static labels once, then shows the first queued popup for curCallPlace, or
	/// hides if none matches; for example, curCallPlace kShopDraw (2) picks the first entry with
	/// Pop_Position 2.
	/// </summary>
	public void Show()
	{

		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		// While the tutorial is not cleared, nothing happens at all: the popup is neither shown
		// nor hidden.
		if(TutorialUI.Instance == null || TutorialUI.Instance.IsClearTutorial())
		{
			{
				if(_listEventPopupData.Exists(val => val.Pop_Position == (int)curCallPlace))
				{
					_uiObj.SetActive(true);	
					_CancellationObj.SetActive(false);
					SetData(_listEventPopupData.Find(val => val.Pop_Position == (int)curCallPlace));
				}
				else
				{
					Hide();
				}

			}
		}
	}


	/// <summary>
	/// Disables the main texture component as well as the root, so the old image is not drawn until
	/// SetTexture is called again.
	/// </summary>
	public void Hide()
	{
		_image_Popup_Main.GetComponent<UITexture>().enabled = false;
		_uiObj.SetActive(false);
	}
	
	/// <summary>
	/// Turns the IDs in the last reply into queue entries in reply order. An ID is skipped if it
	/// has no table row or has Open_Type 12. It is also skipped if it is already queued, if its
	/// non-zero group was already seen, or if it is hidden for today. For example, given IDs [10,
	/// 11] both in group 5, 10 is queued and 11 is skipped.
	/// </summary>
	public void PrcEventPopup()
	{
		List<int> _listpopGroupID = new List<int>();
		// With no call place, neither filtering nor ViewPopup runs.
		if(curCallPlace != EventPopupCallPlace.kUnKnown)
		{
			if(_prEventPopup.popup_ids.Length > 0)
			{
				foreach (int itr in _prEventPopup.popup_ids)
				{
					PopStoreBaseTableData popBase = null;

					popBase = Table<PopStoreAOSTableData>.GetProperty(itr);

					if(popBase != null)
					{
						//Contactable 타입은 보이지 않도록 한다!!
						if(popBase.Open_Type == 12)
						{
							continue;
						}

						// An already-queued popup still records its group, which blocks its
						// siblings later in the same reply.
						if(!_listEventPopupData.Exists(val => val.ID == popBase.ID))
						{

							bool isContinue = false;
							for(int i=0; i<_listpopGroupID.Count; i++)
							{
								// Group 0 means no group and never blocks anything.
								if(popBase.Group_ID != 0 && popBase.Group_ID.Equals(_listpopGroupID[i]))
								{
									isContinue = true;
									break;
								}
							}
							if(isContinue == true)
								continue;	
								
							// The group is recorded before the date check, so a popup hidden for
							// today still blocks its group siblings.
							if(popBase.Group_ID > 0)
								_listpopGroupID.Add(popBase.Group_ID);

							if(!CheckDateTimePopup(popBase))
							{
								_listEventPopupData.Add(popBase);
							}

						}
						else
						{
							_listpopGroupID.Add(popBase.Group_ID);
						}
						
					}
				}
			}

			// Runs even when nothing new was added, so popups already queued are shown again.
			ViewPopup();
		}
	}

	public void ViewPopup()
	{
		if(_listEventPopupData.Count > 0)
		{
			Show();
		}
	}

	/// <summary>
	/// Sends the confirm for the ID before anything else, so it goes out even when the popup then
	/// closes at once. For Pop_Compulsion 1 or 2 with the hide flag set, and unless ignore_pop_com
	/// is true, it compares the stored date with today. The same day calls HideExit and moves to
	/// the next queued popup; another day clears the flag. Then it fills the purchase line, the
	/// toggle, the image and the layout for Pop_Type.
	/// </summary>
	public void SetData(PopStoreBaseTableData data, bool ignore_pop_com = false)
	{
		_activeEventPopupData = data;
		Send_C2S_EventConfirm(data.ID);
		if(data.Pop_Compulsion == 1 || data.Pop_Compulsion == 2)
		{
			//오늘 안보기인지 체크.
			if(!ignore_pop_com && PlayerPrefs.GetInt(string.Format("{0}{1}", EVENT_PACKAGE, data.ID), 0) == 1)
			{
				DateTime nowTime = DateTime.Now;
				DateTime oldTime = new DateTime(2000, 1, 1);
				string oldTime_str = PlayerPrefs.GetString(string.Format("{0}{1}", EVENT_PACKAGE_TIME, data.ID, new DateTime(2000,1,1).ToString()));
				if(DateTime.TryParse(oldTime_str, out oldTime))
				{
					// Compares calendar dates only; if the stored string does not parse, the flag
					// stays set and the popup is shown.
					if(nowTime.Year == oldTime.Year && nowTime.Month == oldTime.Month && nowTime.Day == oldTime.Day)
					{
						HideExit();
						return;
					}
					else
					{
						PlayerPrefs.SetInt(string.Format("{0}{1}", EVENT_PACKAGE, data.ID), 0);
					}
				}
			}
		}

		if(_prEventPopup.isBuy == 1)//구매 유저인 경우
		{
			_completeDayObj.SetActive(true);
			// A positive expireTime is formatted into the message; zero or less shows the bought
			// text instead.
			if(_prEventPopup.expireTime > 0)
			{
				_label_CompleteDay.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Envent_Package_CompleteDay"), _prEventPopup.expireTime.ToString());
			}
			else//무제한
			{
				_label_CompleteDay.text = InGameMessageTable.GetPropertyFromLanguage("Envent_Package_BuyOK");
			}
		}
		else
		{
			_completeDayObj.SetActive(false);
		}

		// Only Pop_Compulsion 1 shows the toggle; Pop_Compulsion 2 asks for confirmation in
		// OnClickExit instead.
		_toggle_Pop_Compulsion.gameObject.SetActive(data.Pop_Compulsion == 1);
		if(data.Pop_Compulsion == 1)
		{
			// Setting the toggle to a different value fires OnToggleChange; this flag makes that first callback
			// do nothing so loading does not rewrite the stored choice.
			notToggleEvent = _toggle_Pop_Compulsion.value != (PlayerPrefs.GetInt(string.Format("{0}{1}", EVENT_PACKAGE, data.ID), 0) != 0);
			_toggle_Pop_Compulsion.value = PlayerPrefs.GetInt(string.Format("{0}{1}", EVENT_PACKAGE, data.ID), 0) == 0 ? false : true;
		}

		SetImage();
		// A Pop_Type outside the array range leaves every layout inactive.
		for(int i=0; i<_PopupType.Length; i++)
		{
			_PopupType[i].SetActive(i == data.Pop_Type);
		}

		switch(data.Pop_Type)
		{
		case 0:
			//Label 이랑 바탕 하나
			if(IsBuyCheck()) //구매 했다.
			{
				_label_Type_0_btn.text = InGameMessageTable.GetPropertyFromLanguage("Envent_Package_BuyOK");
				_btn_Event[0].GetComponent<UISprite>().color = Color.gray;
			}
			else //구매를 하지 않았다.
			{
				_label_Type_0_btn.text = GetCostTypeValue(data.Cost_Type, data.Cost);
				_btn_Event[0].GetComponent<UISprite>().color = Color.white;
			}
			break;
		case 1:
			//각각 할당된 Lable들 가져와서 해준다!
			if(data.Group_ID > 0)
			{
				// The group is rebuilt and labelled only when the table holds at least two rows
				// with this Group_ID; otherwise the labels and _EventPopupGroupList keep their
				// previous contents. The group size must not exceed the label count, because row i
				// writes label i and button i+1.
				PopStoreAOSTableData[] temp = System.Array.FindAll(Table<PopStoreAOSTableData>.DataList, val => val.Group_ID == data.Group_ID);
				if(temp != null)
				{
					if(temp.Length > 1)
					{
						_EventPopupGroupList = new List<PopStoreBaseTableData>();
						for(int i=0; i <temp.Length; i++)
						{
							_EventPopupGroupList.Add(temp[i]);
							if(IsBuyCheck()) //구매 했다.
							{
								_label_Type_1_btn[i].text = InGameMessageTable.GetPropertyFromLanguage("Envent_Package_BuyOK");
								_btn_Event[i+1].GetComponent<UISprite>().color = Color.gray;
							}
							else //구매를 하지 않았다.
							{
								_label_Type_1_btn[i].text = GetCostTypeValue(temp[i].Cost_Type, temp[i].Cost);
								_btn_Event[i+1].GetComponent<UISprite>().color = Color.white;
							}
						}
					}
				}
			}
			break;
		case 2:
			// Clears the slots from the previous popup before adding new ones.
			PopupItemDestroy();
			if(IsBuyCheck()) //구매 했다.
			{
				_label_Type_2_btn.text = InGameMessageTable.GetPropertyFromLanguage("Envent_Package_BuyOK");
				_btn_Event[4].GetComponent<UISprite>().color = Color.gray;
			}
			else //구매를 하지 않았다.
			{
				_label_Type_2_btn.text = GetCostTypeValue(data.Cost_Type, data.Cost);
				_btn_Event[4].GetComponent<UISprite>().color = Color.white;
			}
			//Table에 그림을 넣고 혹은 Lable 을 넣고 해준다!! 
			EventPopupItemSlot temp2 = NGUITools.AddChild(_listTable.gameObject, _EventPopupItemSlot).GetComponent<EventPopupItemSlot>();
			temp2.SetSlot(data.Item_ID, 0, data.Item_Count, 0);
			for(int i=0; i<data._EventPopupLevelOption.Length; i++)
			{
				if(data._EventPopupLevelOption[i].level > 0)
				{
					temp2 = NGUITools.AddChild(_listTable.gameObject, _EventPopupItemSlot).GetComponent<EventPopupItemSlot>();
					temp2.SetSlot(data._EventPopupLevelOption[i].level, 
					              data._EventPopupLevelOption[i].level_rewardItem_ID, 
					              data._EventPopupLevelOption[i].level_rewardItem_Count, 
					              i+1);
				}
			}
			_listTable.repositionNow= true;
			break;
		}
	}
	
	/// <summary>
	/// Counts the children first; Unity destroys objects at the end of the frame, so indexes stay
	/// valid during the loop.
	/// </summary>
	private void PopupItemDestroy()
	{
		int childNum = _listTable.transform.childCount;
		for(int i=0; i<childNum; i++)
		{
			Transform child = _listTable.transform.GetChild(i);
			if(child != null)
				GameObject.Destroy(child.gameObject);
		}
	}



	/// <summary>
	/// Builds the URL from the CDN address, "png/", the language folder and ImageUrl plus ".png".
	/// It reads _activeEventPopupData, so it must run after SetData has stored that value.
	/// </summary>
	public void SetImage()
	{
		if(_image_Popup_Main != null)
		{
			string url = string.Empty;
			url = string.Format("{0}png/{1}/{2}.png", ClientSocket.Instance._cdnInfo.address, LanguageManager.GetCdnFolder(), _activeEventPopupData.ImageUrl);
			StartCoroutine(LoadPopupImage(url, 0));
		}
	}

	/// <summary>
	/// Waits for Caching.ready. A URL resolved earlier is read back from PlayerPrefs without
	/// downloading; otherwise it loads through the cache using the given version and stores
	/// asset.url. On a download error it stops and leaves the image unchanged.
	/// </summary>
	private IEnumerator LoadPopupImage(string path, int version)
	{
		while (!Caching.ready)
		{
			yield return null;
		}

		string imageUrl = string.Empty;

		// The key is "Eventpopup_" followed by the full request URL.
		if(PlayerPrefs.HasKey("Eventpopup_" + path))
		{
			imageUrl = PlayerPrefs.GetString("Eventpopup_" + path);
		}
		else
		{
			using (WWW asset = WWW.LoadFromCacheOrDownload(path, version))
			{
				yield return asset;
				if (asset.error != null)
				{
					yield break;
				}

				imageUrl = asset.url;
				PlayerPrefs.SetString("Eventpopup_" + path, asset.url);
			}
		}
		
		if(_image_Popup_Main != null)
		{
			_image_Popup_Main.SetTexture(imageUrl, new Vector2(1210, 650));
		}
	}

	/// <summary>
	/// For Pop_Compulsion 2 the popup stays open and a message box is pushed with this object and
	/// the name compulsionExit. Otherwise it hides, removes the active entry and shows the next
	/// queued popup.
	/// </summary>
	public void OnClickExit()
	{
		if(_activeEventPopupData.Pop_Compulsion == 2)//강제 종료 팝업인 경우!!
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Event_Packege_Popup_Compulsion"), 
			                                     this.gameObject, 
			                                     "compulsionExit", InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgBtnClose"));
			return;
		}
		Hide();
		if(_listEventPopupData.Count > 0)
			_listEventPopupData.Remove(_activeEventPopupData);

		ViewPopup();
	}

	/// <summary>
	/// Closes the popup without the Pop_Compulsion 2 check; SetData and compulsionExit use it to
	/// move on to the next queued popup.
	/// </summary>
	public void HideExit()
	{
		Hide();
		if(_listEventPopupData.Count > 0)
			_listEventPopupData.Remove(_activeEventPopupData);
		ViewPopup();
	}

	/// <summary>
	/// Stores the flag and today's date at midnight, so SetData skips this popup until the calendar
	/// day changes.
	/// </summary>
	public void compulsionExit()
	{
		DateTime nowTime = DateTime.Now;
		nowTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day);
		PlayerPrefs.SetInt(string.Format("{0}{1}",EVENT_PACKAGE, _activeEventPopupData.ID), 1);
		PlayerPrefs.SetString(string.Format("{0}{1}",EVENT_PACKAGE_TIME, _activeEventPopupData.ID), nowTime.ToString());
		HideExit();
	}

	/// <summary>
	/// Returns true when the popup should be left out of the queue; this applies only to
	/// Pop_Compulsion 1 with the flag set and a stored date that is not earlier than today.
	/// </summary>
	public bool CheckDateTimePopup(PopStoreBaseTableData data)
	{
		//강제적으로 보여지는 팝업인 경우!!
		if(data.Pop_Compulsion == 1)
		{
			int compulsion = 0;
			compulsion = PlayerPrefs.GetInt(string.Format("{0}{1}", EVENT_PACKAGE, data.ID.ToString()), 0);
	
			if(compulsion == 1)
			{
				DateTime nowTime = DateTime.Now;
				DateTime oldTime = new DateTime(2000, 1, 1);
				string oldTime_str = PlayerPrefs.GetString(string.Format("{0}{1}", EVENT_PACKAGE_TIME, data.ID.ToString(), new DateTime(2000, 1, 1).ToString()));
				// A stored date that does not parse keeps compulsion at 1, so the popup stays
				// hidden.
				if(DateTime.TryParse(oldTime_str, out oldTime))
				{
					if(nowTime.Date > oldTime.Date)
					{
						PlayerPrefs.GetInt(string.Format("{0}{1}", EVENT_PACKAGE, data.ID.ToString()), 0);
						compulsion = 0;
					}
				}
			}
			return compulsion == 0 ? false : true;
		}
		else
		{
			return false;
		}


	}

	/// <summary>
	/// Picks the store product by button name: "Btn_First_0" to "Btn_First_2" index
	/// _EventPopupGroupList, and the other two use the active popup's Store_ID. With any other
	/// name, ShopUI's current product is left as it is before the purchase call.
	/// </summary>
	public void OnClickProduct(GameObject obj)
	{
		//이미 구매 한 경우 return
		if(_prEventPopup.isBuy == 1) 
			return;

		switch(obj.name)
		{
		case "Btn_First_0":
            ShopUI.Instance._activeProductData = Table<StoreAOSTableData>.GetProperty(_EventPopupGroupList[0].Store_ID);
			break;
		case "Btn_First_1":
            ShopUI.Instance._activeProductData = Table<StoreAOSTableData>.GetProperty(_EventPopupGroupList[1].Store_ID);
			break;
		case "Btn_First_2":
            ShopUI.Instance._activeProductData = Table<StoreAOSTableData>.GetProperty(_EventPopupGroupList[2].Store_ID);
			break;
		case "Btn_Package":
            ShopUI.Instance._activeProductData = Table<StoreAOSTableData>.GetProperty(_activeEventPopupData.Store_ID);
			break;
		case "Btn_Type2":
            ShopUI.Instance._activeProductData = Table<StoreAOSTableData>.GetProperty(_activeEventPopupData.Store_ID);
			break;
		default:
			break;
		}

		ShopUI.Instance.Send_InApp_Purchase();

	}
	
	//==================================================================

	//이벤트 패키지 체크 패킷을 보낸다!!!
	//popup_type : 호출하는 곳의 이벤트 팝업 타입 enum 값을 넣어준다.
	public void Send_C2S_EventPopup(EventPopupCallPlace popup_type)
	{
		// Starting the coroutine by its string name means StopCoroutine with that same name can
		// cancel it.
		StartCoroutine("Wait_Send_C2S_EventPopup", popup_type);
	}

	/// <summary>
	/// Polls every 0.1 s until no request is pending, waits a further 0.5 s, then marks the socket
	/// busy and records the call place before sending.
	/// </summary>
	private IEnumerator Wait_Send_C2S_EventPopup(EventPopupCallPlace popup_type)
	{
		while(_isWaitPacket == true)
		{	
			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(0.5f);

		_isWaitPacket = true;
		curCallPlace = popup_type;

		CPacket packet = new CPacket();
		C2S_Event_Popup data = new C2S_Event_Popup();
		data.popup_open_type = (int)popup_type;
		// ID 0 asks by placement through popup_open_type rather than by a single popup.
		data.popup_id = 0;
		data.os = "AOS";
		packet.AddBsonPacket(data, PacketType.Event_Popup);
		ClientSocket.Instance.SendPacket(packet);
		
	}

	//이벤트 패키지 체크 패킷을 보낸다 결과!!
	public void Recv_S2C_EventPopup(CPacket packet)
	{
		if(packet != null)
		{
			_prEventPopup = packet.GetBsonPacket<S2C_Event_Popup>();

			if(_prEventPopup.result == 0)
			{
				PrcEventPopup();
			}
			_isWaitPacket = false;
		}
	}


	/// <summary>
	/// Asks for one popup by ID; curCallPlace becomes kUnKnown, so PrcEventPopup does nothing until
	/// the next placement request.
	/// </summary>
	public void Send_C2S_EventListPopup(int popup_ID)
	{
		_isWaitPacket = true;
		curCallPlace = BigSizeEventPopupUI.EventPopupCallPlace.kUnKnown;

		CPacket packet = new CPacket();
		C2S_Event_Popup data = new C2S_Event_Popup();
		data.popup_id = popup_ID;
		data.os = "AOS";
		packet.AddBsonPacket(data, PacketType.Event_Popup_List);
		ClientSocket.Instance.SendPacket(packet);
	}

	/// <summary>
	/// Shows the table row for the returned ID directly, without adding it to the queue and
	/// ignoring the hide-for-today flag. Closing it then calls ViewPopup on whatever remains in the
	/// queue.
	/// </summary>
	public void Recv_S2C_EventPopupList(CPacket packet)
	{
		if(packet != null)
		{
			_prEventPopup = packet.GetBsonPacket<S2C_Event_Popup>();
			
			if(_prEventPopup.result == 0)
			{
				PopStoreBaseTableData popBase = null;
                popBase = Table<PopStoreAOSTableData>.GetProperty(_prEventPopup.popup_id);
				if(popBase != null)
				{
					_uiObj.SetActive(true);	
					SetData(popBase, true);
				}
			}
			_isWaitPacket = false;
		}
	}

	/// <summary>
	/// Reports an open type to the server; Recv_S2C_EventCount does nothing with the result except
	/// clear the busy flag.
	/// </summary>
	public void Send_C2S_EventCount(EventOpenType openType)
	{
		_isWaitPacket = true;

		CPacket packet = new CPacket();
		C2S_Event_Count data = new C2S_Event_Count();
		data.openType = (int)openType;
		packet.AddBsonPacket(data, PacketType.Event_Count);
		ClientSocket.Instance.SendPacket(packet);
	}

	private void Recv_S2C_EventCount(CPacket packet)
	{
		if(packet != null)
		{
			S2C_Event_Count temp = packet.GetBsonPacket<S2C_Event_Count>();

			if(temp.result == 0)
			{

			}
			_isWaitPacket = false;
		}
	}

	//================강제
	public void OnToggleChange()
	{
		if(_activeEventPopupData == null || notToggleEvent)
		{
			notToggleEvent = false;
			return;
		}

		if(_toggle_Pop_Compulsion.value)
		{
			DateTime nowTime = DateTime.Now;
			nowTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day);
			PlayerPrefs.SetInt(string.Format("{0}{1}",EVENT_PACKAGE, _activeEventPopupData.ID), 1);
			PlayerPrefs.SetString(string.Format("{0}{1}",EVENT_PACKAGE_TIME, _activeEventPopupData.ID), nowTime.ToString());
		}
		else
		{
			PlayerPrefs.SetInt(string.Format("{0}{1}",EVENT_PACKAGE, _activeEventPopupData.ID), 0);
		}
	}

	/// <summary>
	/// Types 0 and unknown use the won message with "N0" grouping, so 12000 becomes "12,000" in an
	/// English culture; type 1 uses the dollar message with plain ToString, so 0.99 becomes "0.99".
	/// </summary>
	private string GetCostTypeValue(int costType, float cost)
	{
		switch(costType)
		{
		case 0:
			return string.Format(InGameMessageTable.GetPropertyFromLanguage("Envent_Package_Won"), cost.ToString("N0"));
		case 1:
			return string.Format(InGameMessageTable.GetPropertyFromLanguage("Envent_Package_Dollar"), cost.ToString());
		default:
			return string.Format(InGameMessageTable.GetPropertyFromLanguage("Envent_Package_Won"), cost.ToString("N0"));
		}
	}

	/// <summary>
	/// Reads the last reply; with no reply yet it reports not bought.
	/// </summary>
	private bool IsBuyCheck()
	{
		if(_prEventPopup != null)
		{
			if(_prEventPopup.isBuy == 1)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Opens the cancellation panel and turns off the list camera when layout 2 is showing; Update
	/// does not turn it back on while the panel is open.
	/// </summary>
	public void OnClickCancellation()
	{
		_CancellationObj.SetActive(true);
		if(_PopupType[2].activeSelf && _draggcamera.gameObject.activeSelf)
		{
			_draggcamera.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Turns the camera back on only when layout index 1 is active and the camera is off.
	/// </summary>
	public void OnClickCancellationExit()
	{
		_CancellationObj.SetActive(false);
		if(_PopupType[1].activeSelf && !_draggcamera.gameObject.activeSelf)
		{
			_draggcamera.gameObject.SetActive(true);
		}
	}

	//이벤트 팝업에서 성장 클리어 보상 수령
	public void Send_C2S_Event_Reward_Aaccountt(int level)
	{
		_isWaitPacket = true;
		
		CPacket packet = new CPacket();
		C2S_Event_Reward_Aaccount data = new C2S_Event_Reward_Aaccount();
		data.popup_id = _activeEventPopupData.ID;
		data.level = level;

		packet.AddBsonPacket(data, PacketType.Event_Reward_Account);
		ClientSocket.Instance.SendPacket(packet);
	}

	/// <summary>
	/// Clears the busy flag first. Result 0 shows the success text and lets sendItemSlot update
	/// itself if one was set; results 1 to 3 each show their own text, and any other result shows
	/// the raw code.
	/// </summary>
	public void Recv_S2C_Event_Reward_Aaccount(CPacket packet)
	{
		if(packet != null)
		{
			_isWaitPacket = false;

			S2C_Event_Reward_Aaccount temp = packet.GetBsonPacket<S2C_Event_Reward_Aaccount>();
			
			if(temp.result == 0)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("label_Envent_Package_Account_Reward_Result_0"));

				if(sendItemSlot != null)
				{
					sendItemSlot.GetItmeResult();
				}
			}
			else if(temp.result == 1)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("label_Envent_Package_Account_Reward_Result_1"));
			}
			else if(temp.result == 2)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("label_Envent_Package_Account_Reward_Result_2"));
			}
			else if(temp.result == 3)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("label_Envent_Package_Account_Reward_Result_3"));
			}
			else
			{
				MessageBoxUI.Instance.PushMessageBox("Server Error!!\nCode : " + temp.result);
			}
		}
	}
	
	/// <summary>
	/// Does not touch _isWaitPacket, so it can go out while another request is pending.
	/// </summary>
	public void Send_C2S_EventConfirm(int popup_ID)
	{		
		CPacket packet = new CPacket();
		C2S_Event_Confirm data = new C2S_Event_Confirm();
		data.popup_id = popup_ID;
		packet.AddBsonPacket(data, PacketType.Event_Confirm);
		ClientSocket.Instance.SendPacket(packet);
	}
}
