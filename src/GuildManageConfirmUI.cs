/*
 * Shows a guild's pending join requests as a scrolling list and sends accept or reject decisions
 * for them. Show requests the list, and the list response fills _slotDataList. Setup then binds up
 * to MAX_SLOT pooled slot objects to consecutive entries starting at _curLastSlot. Update recycles
 * those slots as the scroll camera moves, with _curStartSlot and _curLastSlot marking the window
 * of data indices currently bound. A decision goes from OnConfirm to a confirm request, and its
 * response uses the remembered _selectData to drop that row through RemoveSelectSlot before
 * rebuilding with Setup.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildManageConfirmUI : GuildManageBase
{
	/// <summary>
	/// Size of the slot pool. RemoveSelectSlot also compares _curLastSlot against it to tell
	/// whether the window has scrolled past the first page.
	/// </summary>
	private const int MAX_SLOT = 8;
	/// <summary>
	/// Rows that fit the view; vertical dragging is enabled only when there are more entries than
	/// this.
	/// </summary>
	private const int MAX_VIEW_SLOT = 5;

	/// <summary>
	/// Passed through unchanged to each slot's Setup.
	/// </summary>
	private GuildManageSlotUI.SlotType _slotState;
	private List<GuildManageSlotUI> _slotList = new List<GuildManageSlotUI> ();

	/// <summary>
	/// _curStartSlot is the data index bound to _slotList[0] and _curLastSlot is one past the last
	/// bound index, so binding 3 entries from 0 leaves it at 3.
	/// </summary>
	private int _curStartSlot = 0;
	private int _curLastSlot = 0;
	/// <summary>
	/// Vertical step between rows, set by CreateBasicSlot; slot i is placed at y = -i *
	/// _prefabHeight.
	/// </summary>
	private float _prefabHeight = 0;

	private List<GuildManageSlotData> _slotDataList = new List<GuildManageSlotData> ();
	/// <summary>
	/// The entry awaiting a confirm response and whether the decision was an accept. The send
	/// method sets both, and the response handler reads them and then clears _selectData; a second
	/// send before the response overwrites both.
	/// </summary>
	private GuildManageSlotData _selectData = null;
	private bool _selectDataConfirm = false;

	// 각종 연출 오브젝트 연결
	public GameObject 	_slotRoot		= null;
	public GameObject 	_slotPrefab 	= null;
	public UIDraggableCamera _scrollCam	= null;
	public UILabel		_lblConfirmEmpty= null;
	public UIViewport _viewport = null;

	// 프로토콜 Class
	S2C_Guild_Manage_Confirm_List _prConfirmList = null;
	S2C_Guild_Manage_Confirm_User _prConfirm = null;

	/// <summary>
	/// Registers the list-response handler so packets of that type reach
	/// Recv_S2C_Guild_Manage_Confirm_List, then binds the viewport camera.
	/// </summary>
	private void Start()
	{
		PacketManager.Instance.AddPacket (PacketType.Guild_Manage_Confirm_List, new EventHandler (Recv_S2C_Guild_Manage_Confirm_List));
		SetupCamera ();
	}

	private void SetupCamera()
	{
		// Takes the first camera named "UI Camera2" from Camera.allCameras; if none matches or
		// _viewport is null, sourceCamera keeps its current value.
		if (_viewport != null) {
			Camera[] cams = Camera.allCameras;
			if (cams != null && 0 < cams.Length) {
				for (int index = 0; index < cams.Length; ++index) {
					if (cams [index] != null && cams [index].name.Equals ("UI Camera2")) {
						_viewport.sourceCamera = cams [index];
						break;
					}
				}
			}  
		}
	}

	public override void Show ()
	{
		base.Show ();
		// The list is fetched again on every open, so the view shows the server's current
		// requests.
		Send_C2S_Guild_Manage_Confirm_List ();
	}

	// 가입 신청자 리스트 요청
	public void Send_C2S_Guild_Manage_Confirm_List()
	{
		// Without guild info or a socket nothing is sent, and client error 1 is reported instead.
		if (GuildUI.Instance != null && GuildUI.Instance.GuildInfo != null && ClientSocket.Instance != null) {
			CPacket msg = new CPacket ();
			C2S_Guild_Manage_Confirm_List data = new C2S_Guild_Manage_Confirm_List ();
			data.guild_id = GuildUI.Instance.GuildInfo.guild_id;
			msg.AddBsonPacket (data, PacketType.Guild_Manage_Confirm_List);
			ClientSocket.Instance.SendPacketWaitRequest (msg);
		} else if (GuildManageUI.Instance != null) {
			GuildManageUI.Instance.GuildManageClientError (1);
		}
	}

	// 가입승인 리스트 응답
	public void Recv_S2C_Guild_Manage_Confirm_List(CPacket packet)
	{
		if (packet != null) {
			_prConfirmList = packet.GetBsonPacket<S2C_Guild_Manage_Confirm_List>();
			if (_prConfirmList != null) {
				switch (_prConfirmList.result) {
				case 0:
					// Old entries are dropped only on success, and null entries from the server
					// are skipped while copying.
					_slotDataList.Clear ();
					if (_prConfirmList.confirm_list != null) {
						if (0 < _prConfirmList.confirm_list.Length) {
							for (int index = 0; index < _prConfirmList.confirm_list.Length; ++index) {
								if (_prConfirmList.confirm_list [index] != null) {
									_slotDataList.Add (_prConfirmList.confirm_list [index]);
								}
							}
							if (0 < _slotDataList.Count) {
								// With at least one entry, the window resets to index 0 and the
								// camera returns to the top. The SpringPosition is destroyed first
								// so it cannot keep animating the camera after the jump.
								_curStartSlot = _curLastSlot = 0;
								if (_scrollCam != null) {
									SpringPosition spring = _scrollCam.GetComponent<SpringPosition>();
									if (spring != null) {
										DestroyImmediate(spring);
									}
								}
								
								_scrollCam.transform.localPosition = Vector3.zero;
							}
						}
						// Setup runs whenever confirm_list is present, even with zero entries, so
						// the empty-list label gets shown.
						Setup ();
					}
					break;
				// Results 1 to 3 show fixed localized messages and close the popup; any other
				// non-zero result shows the generic server error with the code formatted in.
				case 1:
					string getMessageNoGuild = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageNoGuild)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageNoGuild);
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				case 2:
					string getMessageNoGuildMember = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageNoGuildMember)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageNoGuildMember);
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				case 3:
					string getMessageNoGuildPermit = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageNoGuildPermit)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageNoGuildPermit);
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				default:
					string getMessageServerError = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageServerError)) {
						MessageBoxUI.Instance.PushMessageBox(string.Format(getMessageServerError, _prConfirmList.result));
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				}
			} else {
				if (GuildManageUI.Instance != null) {
					GuildManageUI.Instance.GuildManageClientError (3);
				}
			}
		} else {
			if (GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError (2);
			}
		}
	}

	// 가입승인 요청
	public void Send_C2S_Guild_Manage_Confirm_User(string user_uid, bool confirm)
	{
		if (!string.IsNullOrEmpty (user_uid)) {
			// Matches by exact user_uid in the local list; the found entry is kept so the response
			// can remove it and show its nickname.
			_selectData = _slotDataList.Find (delegate(GuildManageSlotData data) {
				return data.user_uid.Equals (user_uid);
			});
			if (_selectData != null) {
				_selectDataConfirm = confirm;

				CPacket msg = new CPacket ();
				C2S_Guild_Manage_Confirm_User data = new C2S_Guild_Manage_Confirm_User ();
				data.guild_id = GuildUI.Instance.GuildInfo.guild_id;
				data.user_uid = user_uid;
				data.confirm = confirm;
				msg.AddBsonPacket (data, PacketType.Guild_Manage_Confirm_User);
				ClientSocket.Instance.SendPacketWaitRequest (msg);
			} else if (GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError (5);
			}
		} else if (GuildManageUI.Instance != null) {
			GuildManageUI.Instance.GuildManageClientError (4);
		}
	}

	// 가입승인 응답
	public void Recv_S2C_Guild_Manage_Confirm_User(CPacket packet)
	{
		if(packet != null)
		{
			_prConfirm = packet.GetBsonPacket<S2C_Guild_Manage_Confirm_User>();
			if(_prConfirm != null)
			{
				// Results 0, 4, 5 and 6 all remove the row and redraw. Result 7 only shows a
				// message and keeps the row, while 1 to 3 and unknown codes close the popup.
				switch (_prConfirm.result) {
				case 0:
					if (RemoveSelectSlot()) {
						string getMessageConfirmUser = string.Empty;
						// The message key depends on whether the sent decision was an accept; both
						// formats take the applicant's nickname.
						if (_selectDataConfirm && _selectData != null) {
							getMessageConfirmUser = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConfirmUser_Confirm");
							if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageConfirmUser)) {
								MessageBoxUI.Instance.PushMessageBox(string.Format(getMessageConfirmUser, _selectData.nickname));
							}
						} else {
							getMessageConfirmUser = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConfirmUser_Reject");
							if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageConfirmUser)) {
								MessageBoxUI.Instance.PushMessageBox(string.Format(getMessageConfirmUser, _selectData.nickname));
							}
						}
						Setup ();
					}
					break;
				case 1:
					string getMessageNoGuild = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageNoGuild)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageNoGuild);
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				case 2:
					string getMessageNoGuildMember = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageNoGuildMember)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageNoGuildMember);
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				case 3:
					string getMessageNoGuildPermit = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageNoGuildPermit)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageNoGuildPermit);
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				case 4:
					if (RemoveSelectSlot()) {
						if (_selectData != null) {
							string getMessageNoUser = string.Empty;
							getMessageNoUser = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConfirmUser_NoUser");
							if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageNoUser)) {
								MessageBoxUI.Instance.PushMessageBox(string.Format(getMessageNoUser, _selectData.nickname));
							}
						}
						Setup ();
					}
					break;
				case 5:
					if (RemoveSelectSlot()) {
						if (_selectData != null) {
							string getMessageAlreadyMember = string.Empty;
							getMessageAlreadyMember = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConfirmUser_AlreadyMember");
							if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageAlreadyMember)) {
								MessageBoxUI.Instance.PushMessageBox(string.Format(getMessageAlreadyMember, _selectData.nickname));
							}
						}
						Setup ();
					}
					break;
				case 6:
					if (RemoveSelectSlot()) {
						if (_selectData != null) {
							string getMessageNoSubscript = string.Empty;
							getMessageNoSubscript = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConfirmUser_CancelSubscript");
							if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageNoSubscript)) {
								MessageBoxUI.Instance.PushMessageBox(string.Format(getMessageNoSubscript, _selectData.nickname));
							}
						}
						Setup ();
					}
					break;
				case 7:
					{
						string MaxMemberATCount = string.Empty;
						MaxMemberATCount = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConfirmUser_MaxMember");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(MaxMemberATCount))
						{
							MessageBoxUI.Instance.PushMessageBox(string.Format(MaxMemberATCount, _selectData.nickname));
						}
					}
					break;
				default:
					string getMessageServerError = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageServerError)) {
						MessageBoxUI.Instance.PushMessageBox(string.Format(getMessageServerError, _prConfirm.result));
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				}
			} else {
				if (GuildManageUI.Instance != null) {
					GuildManageUI.Instance.GuildManageClientError (26);
				}
			}
		} else {
			if (GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError (25);
			}
		}
		// Runs for every outcome, including a null packet or parse failure, so a later response
		// cannot act on an old selection.
		_selectData = null;// 선택된 정보는 클리어 해준다
	}

	// 리스트화면에 출력되는 Slot 처리 함수
	public void Setup()
	{
		// The pool is created on the first call and reused afterwards.
		if (_slotList.Count <= 0) {
			CreateBasicSlot ();
		}
		// Every pooled slot is laid out at its row and hidden first, so slots beyond the data
		// count stay hidden.
		int nTotalCount = _slotList.Count;
		for (int index = 0; index < nTotalCount; ++index) {
			_slotList [index].transform.localPosition = new Vector3 (0, index * -_prefabHeight, 0);
			_slotList[index].gameObject.SetActive(false);
		}

		nTotalCount= 0;
		if (_slotDataList.Count < _slotList.Count){
			nTotalCount = _slotDataList.Count;
		} else {
			nTotalCount = _slotList.Count;
		}

		// Binds consecutive entries starting at _curLastSlot and advances it, so callers must
		// first set _curLastSlot to the first index to show. Example: with 3 entries, 8 slots and
		// _curLastSlot 0, slots 0-2 show entries 0-2 and _curLastSlot ends at 3.
		for (int index = 0; index < nTotalCount; ++index) {
			if (!_slotList [index].gameObject.activeSelf) {
				_slotList [index].gameObject.SetActive(true);
			}
			_slotList[index].Setup(this, _slotState, _slotDataList[_curLastSlot], _scrollCam);
			_curLastSlot++;
		}

		// UIDraggableCamera multiplies drag by scale, so y 0 locks vertical dragging when all
		// entries fit; 6 entries against MAX_VIEW_SLOT 5 give 1.
		if (MAX_VIEW_SLOT < _slotDataList.Count) {
			_scrollCam.scale.y = 1;
		} else {
			_scrollCam.scale.y = 0;
		}

		// The empty label is visible exactly when there are no entries.
		if (_lblConfirmEmpty != null) {
			if (_slotDataList.Count == 0) {
				if (!_lblConfirmEmpty.gameObject.activeSelf) {
					_lblConfirmEmpty.gameObject.SetActive(true);
				}
			} else {
				if (_lblConfirmEmpty.gameObject.activeSelf) {
					_lblConfirmEmpty.gameObject.SetActive(false);
				}
			}
		}
	}


	// Slot 기본 아이템 초기화
	private void CreateBasicSlot()
	{
		// Creates MAX_SLOT hidden children named 00GuildManageSlotUI through 07GuildManageSlotUI;
		// the two-digit index keeps the names in creation order.
		for (int index = 0; index < MAX_SLOT; ++index) {
			GameObject obj = NGUITools.AddChild (_slotRoot, _slotPrefab);
			obj.name = string.Format("{0}GuildManageSlotUI", index.ToString("00"));
			
			GuildManageSlotUI slotUI = obj.GetComponent <GuildManageSlotUI> ();
			_slotList.Add (slotUI);
			slotUI.gameObject.SetActive(false);
		}

		// The row step is the first slot's background height plus 2, so a height of 100 gives 102;
		// without a background it falls back to 102.
		if (_slotList [0] != null && _slotList [0]._backgroundImg != null) {
			_prefabHeight = _slotList [0]._backgroundImg.localSize.y + 2;
		} else {
			_prefabHeight = 102;
		}
	}

	/// <summary>
	/// Recycles slots so the pool stays at MAX_SLOT objects however long the list is. Each shift
	/// moves the camera by one row opposite to the slot shift, so the visible content stays in
	/// place.
	/// </summary>
	public void Update()
	{
		// Scroll 동적 Object 처리
		if (_curLastSlot < _slotDataList.Count) {
			// 상황에 맞는 처리
			if (_scrollCam.transform.localPosition.y <= -(_prefabHeight * 2)) {
				if (0 < _slotList.Count && _slotDataList[_curLastSlot] != null) {
					//이전 단계 처리
					_scrollCam.transform.localPosition = new Vector3 (0, _scrollCam.transform.localPosition.y + _prefabHeight, 0);
					Destroy (_slotList [0].gameObject);
					_slotList.RemoveAt (0);
					_curStartSlot++;

					GameObject obj = NGUITools.AddChild (_slotRoot, _slotPrefab);
					GuildManageSlotUI slotUI = obj.GetComponent <GuildManageSlotUI> ();
					slotUI.Setup(this, _slotState, _slotDataList [_curLastSlot], _scrollCam);
					_slotList.Add (slotUI);
					_curLastSlot++;
					
					// Positions are reassigned from list order after every shift, because indices
					// moved by one.
					for (int index = 0; index < _slotList.Count; ++index) {
						_slotList [index].transform.localPosition = new Vector3 (0, index * -_prefabHeight, 0);
					}
				} else {
					// Returning here also skips the upward check for this frame.
					return;
				}
			}
		}

		if (_curStartSlot > 0) {
			// Scrolled back to within one row of the top while earlier entries exist: the bottom
			// slot is dropped, one is prepended for _curStartSlot - 1, and the camera moves down a
			// row. Example with step 102: the camera at -90 becomes -192 and start 1, last 9
			// become 0, 8.
			if (_scrollCam.transform.localPosition.y >= -(_prefabHeight)) {
				// 스크롤링이 한자리는 미리 처리하도록 한다
				if (0 < _slotList.Count && 0 < _slotDataList.Count && _curStartSlot - 1 < _slotDataList.Count && _slotDataList[_curStartSlot - 1] != null) {
					// 다음 단계 처리
					_scrollCam.transform.localPosition = new Vector3 (0, _scrollCam.transform.localPosition.y - _prefabHeight, 0);
					Destroy (_slotList [_slotList.Count - 1].gameObject);
					_slotList.RemoveAt (_slotList.Count - 1);
					_curLastSlot--;
					_curStartSlot--;

					GameObject obj = NGUITools.AddChild (_slotRoot, _slotPrefab);
					GuildManageSlotUI slotUI = obj.GetComponent <GuildManageSlotUI> ();
					slotUI.Setup(this, _slotState, _slotDataList [_curStartSlot], _scrollCam);
					_slotList.Insert (0, slotUI);
					
					for (int index = 0; index < _slotList.Count; ++index) {
						if (_slotList [index] != null) {
							_slotList [index].transform.localPosition = new Vector3 (0, index * -_prefabHeight, 0);
						}
					}
				}
			}
		}
	}

	// UI에 연결된 함수
	public void OnConfirm(string user_uid, bool confirm)
	{
		// Empty ids are ignored here; the send method checks again and reports error 4 when called
		// directly.
		if (!string.IsNullOrEmpty (user_uid)) {
			Send_C2S_Guild_Manage_Confirm_User (user_uid, confirm);
		}
	}

	// _prConfirm 이 정상 이라고 판단하고 처리한다
	private bool RemoveSelectSlot()
	{
		// Returns true only when _selectData was found and removed from the list. The caller then
		// rebuilds with Setup from the adjusted window.
		bool bResult = false;
		if (_selectData != null) {
			if (_slotDataList.Remove (_selectData)) {
				// Past the first page (start above 0 and last above 8), both indices become start
				// - 1 so Setup refills from one row earlier; start 3, last 11 become 2, 2.
				// Otherwise the window restarts at 0.
				if (0 < _curStartSlot && MAX_SLOT < _curLastSlot) {
					// 리스트 중간 이후에서 삭제가 일어날때
					_curLastSlot = _curStartSlot = --_curStartSlot;
				} else {
					// 리스트 시작 또는 마지막일때
					_curStartSlot = _curLastSlot = 0;
					
					// 컨텐츠가 시작시점으로 되돌린다.
					if (_scrollCam.transform.localPosition.y <= -(_prefabHeight)) {
						if (_scrollCam != null) {
							// 해당 캠 오브젝트에 있는 SpringPosition 컴포넌트는 초기 위치로 변경했을때 튕김현상이 생겨서 강제로 삭제 처리함
							SpringPosition spring = _scrollCam.GetComponent<SpringPosition>();
							if (spring != null) {
								DestroyImmediate(spring);
							}
						}
						// A camera at least one row down is pulled up by exactly one row rather
						// than to the top; with step 102, y -150 becomes -48.
						_scrollCam.transform.localPosition = new Vector3(0, _scrollCam.transform.localPosition.y + _prefabHeight, 0);
					} else {
						// Otherwise a camera that is not already at the origin snaps back to it.
						if (_scrollCam.transform.localPosition.Equals(Vector3.zero) == false) {
							if (_scrollCam != null) {
								SpringPosition spring = _scrollCam.GetComponent<SpringPosition>();
								if (spring != null) {
									DestroyImmediate(spring);
								}
							}
							_scrollCam.transform.localPosition = Vector3.zero;
						}
					}
				}
				bResult = true;
			} else {
				if (GuildManageUI.Instance != null) {
					GuildManageUI.Instance.GuildManageClientError (7);
				}
			}
		} else {
			if (GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError (6);
			}
		}
		return bResult;
	}
}
