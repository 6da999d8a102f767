using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// 길드관리 초대 목록
/// </summary>
public class GuildManageInviteUI : GuildManageBase {
	//한 슬롯.
	private const int MAX_SLOT = 7;
	//한 화면에 보이는 슬롯
	private const int MAX_VIEW_SLOT = 4;

	//스크롤바 현재 첫 슬롯
	private int _curStartSlot = 0;
	//스크롤바 현재 마지막 슬롯
	private int _curLastSlot = 0;

	//슬롯 UI 프리팹 높이
	private float _prefabHeight = 0;

	//선택한 슬롯 데이터
	private GuildManageSlotData _selectData = null;

	//길드 가입 신청 응답 패킷 답에 필요한 닉네임
	private string _inviteUserNickname;

	//슬롯 상태 (초대 리스트)
	private GuildManageSlotUI.SlotType _slotState = GuildManageSlotUI.SlotType.kInvite;

	//슬롯 윈도우
	public GameObject _slotRoot = null;
	//슬롯 프리팹
	public GameObject _slotPrefab = null;

	//슬롯 스크롤
	public UIDraggableCamera _scrollCam = null;
	public UIViewport _viewport = null;

	//슬롯 리스트.
	private List<GuildManageSlotUI> _slotList = new List<GuildManageSlotUI>();

	//슬롯 데이터 리스트
	private List<GuildManageSlotData> _slotDataList = new List<GuildManageSlotData>();

	//길드 가입 신청 리스트(서버에서 가져온 데이터)
	private S2C_Guild_Manage_Invite_List _prInviteList = null;
	//사용자 초대 응답 받는 패킷
	private S2C_Guild_Manage_Invite_User _prInvite = null;
	//초대 취소 응답 받는 패킷
	private S2C_Guild_Manage_Invite_Cancel _prInviteCancle = null;

	//초대 리스트: 이름 입력 입력창
	public UIInput _inputInviteName = null;

	//타이틀
	public UILabel _txtInvite = null;
	//이니셜 입력
	public UILabel _txtInviteInput = null;
	//빈 리스트 표시
	public UILabel _txtEmpty = null;
	/// <summary>
	/// 처음 호출.
	/// </summary>
	void Start () {
	}
	/// <summary>
	/// 화면 윈도우가 움직이므로, 안보인다. (ngui, UIviewport FIX)
	/// </summary>
	void SetupCamera() {
		if(_viewport != null) {
			Camera[] cams = Camera.allCameras;
			if(cams != null && 0 < cams.Length) {
				for (int i = 0; i < cams.Length; ++i) {
					// The viewport takes its source camera by exact object name. If no camera has
					// that name, the viewport keeps its current source.
					if(cams[i] != null && cams[i].name.Equals("UI Camera2")) {
						_viewport.sourceCamera = cams[i];
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// 문장 정돈.
	/// </summary>
	void Localization(){
		string propertyString = string.Empty;
		propertyString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageInvite_Invite");
		// Each label keeps its scene text when the lookup returns nothing.
		if(_txtInvite != null && !string.IsNullOrEmpty(propertyString)) {
			_txtInvite.text = propertyString;
		}
		propertyString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageInvite_InviteInput");
		if(_txtInviteInput != null && !string.IsNullOrEmpty(propertyString)) {
			_txtInviteInput.text = propertyString;
		}
		propertyString = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageInvite_Empty");
		if(_txtEmpty != null && !string.IsNullOrEmpty(propertyString)) {
			_txtEmpty.text = propertyString;
		}
	}
	/// <summary>
	/// 활성화 메서드.
	/// </summary>
	public override void Show () {
		base.Show ();
		// The list arrives asynchronously through the receive handler, which runs Setup. Show
		// itself does not build slots.
		Send_C2S_Guild_Manage_Invite_List();
	}
	/// <summary>
	/// 서버 전송: 리스트
	/// </summary>
	public void Send_C2S_Guild_Manage_Invite_List() {
		// Without guild information there is no guild_id to send, so a no-guild client error is
		// reported instead.
		if(GuildUI.Instance != null && GuildUI.Instance.GuildInfo != null && ClientSocket.Instance != null) {
			//길드 신청 리스트 요청.
			CPacket packet = new CPacket();
			C2S_Guild_Manage_Invite_List protocol = new C2S_Guild_Manage_Invite_List();
			protocol.guild_id = GuildUI.Instance.GuildInfo.guild_id;
			packet.AddBsonPacket<C2S_Guild_Manage_Invite_List>( protocol, PacketType.Guild_Manage_Invite_List );
			ClientSocket.Instance.SendPacketWaitRequest(packet);
		}
		else {
			if(GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorType.kNoGuild);
			}
		}
	}

	/// <summary>
	/// 초대 리스트 불러오기 수신 함수.
	/// </summary>
	/// <param name="packet">패킷.</param>
	public void Recv_C2S_Guild_Manage_Invite_List(CPacket packet) {
		//길드 가입 신청 리스트 불러오기.
		if(packet != null) {
			// The parsed reply is kept in a field, and the result and counts are read from it
			// below.
			_prInviteList = packet.GetBsonPacket<S2C_Guild_Manage_Invite_List>();
			if(_prInviteList != null) {
				switch(_prInviteList.result) {
				case (int)S2C_Guild_Manage_Invite_List_Result.kSuccess:
					//슬롯데이터 전처리 및 데이터 수정.
					_slotDataList.Clear();
					//만일 정상적인 데이터가 들어왔다면,
					if(_prInviteList.invite_list != null) {
						// An empty array skips the fill and the scroll reset but still clears the
						// data. The Setup below then shows the empty label.
						if(0 < _prInviteList.invite_list.Length) {
							//데이터를 다시 셋팅한다.
							for(int i = 0; i <  _prInviteList.invite_list.Length; ++i) {
								if(_prInviteList.invite_list[i] != null) {
									_slotDataList.Add(_prInviteList.invite_list[i]);
								}
							}
							//방금 초대한 유저는 초대 리스트에서 가장 상단으로 정렬한다.
							if(false == string.IsNullOrEmpty(_inviteUserNickname)) {
								// FindIndex returns -1 when the nickname is not in the list. Index
								// 0 is already on top. So only an index above 0 moves the entry to
								// the front, while the relative order of the other entries is
								// kept.
								int index = _slotDataList.FindIndex( user => user.nickname.Equals(_inviteUserNickname));
								if(0 < index) {
									GuildManageSlotData tmpData = _slotDataList[index];
									_slotDataList.RemoveAt(index);
									_slotDataList.Insert(0,tmpData);
								}
							}

							if(0 < _slotDataList.Count) {
								// A fresh list always starts from the first entry, because Setup
								// reads data from _curLastSlot onward.
								_curStartSlot = 0;
								_curLastSlot = 0;
								//스크롤바를 최상단으로 가져간다.
								if(_scrollCam != null) {
									var spring = _scrollCam.GetComponent<SpringPosition>();
									if(spring != null) {
										// The spring is removed immediately, so its tween cannot
										// pull the camera away from the zero position set below.
										DestroyImmediate(spring);
									}
								}
								_scrollCam.transform.localPosition = Vector3.zero;
							}
						}
						//길드 멤버와 대기멤버수 갱신
						if(0 <= _prInviteList.guild_member_cnt && 0 <= _prInviteList.guild_invite_cnt) {
							if(GuildManageUI.Instance != null) {
								GuildManageUI.Instance.DisplayMember(_prInviteList.guild_member_cnt,_prInviteList.guild_invite_cnt);
							}
						}
						//리스트 셋업
						Setup();
					}
					break;
				// Guild-level failures show a message and close the whole popup, because the
				// screen cannot work without a guild or permission.
				case (int)S2C_Guild_Manage_Invite_List_Result.kNoGuild:
					//메시지 박스 출력
					string str_NoGuild = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild" );
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_NoGuild)) {
						MessageBoxUI.Instance.PushMessageBox(str_NoGuild);
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				case (int)S2C_Guild_Manage_Invite_List_Result.kNoGuildMember:
					//메시지박스 출력
					string str_NoGuildMember = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember" );
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_NoGuildMember)) {
						MessageBoxUI.Instance.PushMessageBox(str_NoGuildMember);
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();	
					}
					break;
				case (int)S2C_Guild_Manage_Invite_List_Result.kNoGuildPermission:
					//메시지박스 출력
					string str_NoGuildPermit = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit" );
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_NoGuildPermit)) {
						MessageBoxUI.Instance.PushMessageBox(str_NoGuildPermit);
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				default:
					//메시지 박스 출력
					string str_error = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_error)) {
						// The server error text is formatted with the raw result code, so an
						// unknown code stays visible to the user.
						MessageBoxUI.Instance.PushMessageBox(string.Format(str_error,_prInviteList.result) );
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				}
			}
			else {
				if(GuildManageUI.Instance != null) {
					GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorType.kJsonInvalidError);
				}
			}
		}
		else {
			if(GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorType.kRecvPacketError);
			}
		}
	}
	/// <summary>
	/// 초대신청 취소 서버 전송 함수.
	/// </summary>
	/// <param name="user_uid">User_uid.</param>
	public void Send_C2S_Guild_Manage_Invite_Cancel(string user_uid) {
		// An empty uid never reaches the list search. It is reported as a not-exist client error.
		if(false == string.IsNullOrEmpty(user_uid)) {
			//UID를 기반으로 선택한 픽데이터 가져오기
			_selectData = _slotDataList.Find( data => data.user_uid.Equals(user_uid));
			if(_selectData != null) {
				//초대 취소 요청.
				CPacket packet = new CPacket();
				C2S_Guild_Manage_Invite_Cancel protocol = new C2S_Guild_Manage_Invite_Cancel();
				protocol.guild_id = GuildUI.Instance.GuildInfo.guild_id;
				protocol.user_uid = user_uid;
				packet.AddBsonPacket<C2S_Guild_Manage_Invite_Cancel>( protocol, PacketType.Guild_Manage_Invite_Cancel );
				ClientSocket.Instance.SendPacketWaitRequest(packet);
			}
			else {
				if(GuildManageUI.Instance != null) {
					GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorType.kSelectDataNull);
				}
			}
		}
		else {
			if(GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorType.kNotExist);	
			}
		}
	}
	/// <summary>
	/// 초대신청 취소 서버 수신 함수.
	/// </summary>
	/// <param name="packet">패킷.</param>
	public void Recv_S2C_Guild_Manage_Invite_Cancel(CPacket packet) {
		if(packet != null) {
			_prInviteCancle = packet.GetBsonPacket<S2C_Guild_Manage_Invite_Cancel>();
			if(_prInviteCancle != null) {
				switch(_prInviteCancle.result) {
				case (int)S2C_Guild_Manage_Invite_Cancel_Result.kSucess:
					// The message and the refresh only happen when the entry was actually removed
					// from the local list. A failed removal already reports its own client error.
					if(RemoveSelectSlot()) {
						//정상적으로 삭제되었다면, 메시지 띄우기
						string propertyString = string.Empty;
						if(_selectData != null) {
							propertyString = InGameMessageTable.GetPropertyFromLanguage("GuildManage_InviteCancel_Cancle");
							if(MessageBoxUI.Instance != null && false == string.IsNullOrEmpty(propertyString)){
								MessageBoxUI.Instance.PushMessageBox(string.Format(propertyString,_selectData.nickname)); }
						}
						Setup(); //다시 셋업
					}
					break;

				case (int)S2C_Guild_Manage_Invite_Cancel_Result.kNoGuild:
					//메시지박스 출력
					string str_Invite_NoGuild = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_Invite_NoGuild)) {
						MessageBoxUI.Instance.PushMessageBox(str_Invite_NoGuild);
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;

				case (int)S2C_Guild_Manage_Invite_Cancel_Result.kNoGuildMember:
					//메시지박스 출력
					string str_Invite_NoGuildMember = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_Invite_NoGuildMember)) {
						MessageBoxUI.Instance.PushMessageBox(str_Invite_NoGuildMember);
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();	
					}
					break;

				case (int)S2C_Guild_Manage_Invite_Cancel_Result.kNoGuildPermission:
					//메시지박스 출력
					string str_Invite_NoGuildPermit = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_Invite_NoGuildPermit)) {
						MessageBoxUI.Instance.PushMessageBox(str_Invite_NoGuildPermit);
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;

				case (int)S2C_Guild_Manage_Invite_Cancel_Result.kInviteNoUser:
					//유저가 없다면,
					if(RemoveSelectSlot()) {
						if(_selectData != null) {
							string propertyString = string.Empty;
							propertyString = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConfirmUser_NoUser");
							if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(propertyString)) {
								MessageBoxUI.Instance.PushMessageBox(string.Format(propertyString,_selectData.nickname)); }
						}
						Setup();
					}
					break;

				case (int)S2C_Guild_Manage_Invite_Cancel_Result.kInviteMember:
					//이미 가입되어 있다면
					if(RemoveSelectSlot()) {
						if(_selectData != null) {
							string propertyString = string.Empty;
							propertyString = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConfirmUser_AlreadyMember");
							if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(propertyString)) {
								MessageBoxUI.Instance.PushMessageBox(string.Format(propertyString,_selectData.nickname)); }
						}
						Setup();
					}
					break;

				case (int)S2C_Guild_Manage_Invite_Cancel_Result.kInviteReject:
					//가입 요청을 거부한 유저
					if(RemoveSelectSlot()) {
						if(_selectData != null) {
							string propertyString = string.Empty;
							propertyString = InGameMessageTable.GetPropertyFromLanguage("GuildManage_InviteCancel_Reject");
							if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(propertyString)) {
								MessageBoxUI.Instance.PushMessageBox(string.Format(propertyString,_selectData.nickname)); }
						}
						Setup();
					}
					break;
					
				default:
					//메시지 박스 출력
					string str_error = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_error)) {
						MessageBoxUI.Instance.PushMessageBox(string.Format(str_error,_prInviteCancle.result) );
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// 초대신청 요청 서버 전송 함수.
	/// </summary>
	/// <param name="nickname">Nickname.</param>
	public void Send_C2S_Guild_Manage_Invite_User(string nickname) {
		if(false == string.IsNullOrEmpty(nickname)) {
			// The nickname is kept for the reply, which is formatted with it, and for the next
			// list load, which moves this user to the top.
			_inviteUserNickname = nickname;
			//초대 요청.
			CPacket packet = new CPacket();
			C2S_Guild_Manage_Invite_User protocol = new C2S_Guild_Manage_Invite_User();
			protocol.guild_id = GuildUI.Instance.GuildInfo.guild_id;
			protocol.nickname = nickname;
			packet.AddBsonPacket<C2S_Guild_Manage_Invite_User>( protocol, PacketType.Guild_Manage_Invite_User );
			ClientSocket.Instance.SendPacketWaitRequest(packet);
		}
		else {
			if(GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorType.kInviteWrongStr);	
			}
		}
	}
	/// <summary>
	/// 초대신청 요청 서버 수신 함수.
	/// </summary>
	/// <param name="packet">패킷.</param>
	public void Recv_S2C_Guild_Manage_Invite_User(CPacket packet) {
		if(packet != null) {
			_prInviteCancle = packet.GetBsonPacket<S2C_Guild_Manage_Invite_Cancel>();
			if(_prInviteCancle != null) {
				switch(_prInviteCancle.result) {
				case (int)S2C_Guild_Manage_Invite_User_Result.kSucess:
					string inviteStr = string.Empty;
					// The reply text is built from the nickname stored when the request was sent,
					// not from the packet.
					if(false == string.IsNullOrEmpty(_inviteUserNickname)) {
						inviteStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_InviteUser_Invite");
						if(MessageBoxUI.Instance != null && false == string.IsNullOrEmpty(inviteStr)){
							MessageBoxUI.Instance.PushMessageBox(string.Format(inviteStr,_inviteUserNickname)); }
					}
					//새로운 유저에게 초대 신청 리스트가 있을 지 모르니 리스트 업데이트 요청.
					Send_C2S_Guild_Manage_Invite_List();
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kNoGuild:
					//메시지박스 출력
					string str_Invite_User_NoGuild = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_Invite_User_NoGuild)) {
						MessageBoxUI.Instance.PushMessageBox(str_Invite_User_NoGuild);
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kNoGuildMember:
					//메시지박스 출력
					string str_Invite_User_NoGuildMember = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_Invite_User_NoGuildMember)) {
						MessageBoxUI.Instance.PushMessageBox(str_Invite_User_NoGuildMember);
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();	
					}
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kNoGuildPermission:
					//메시지박스 출력
					string str_Invite_User_NoGuildPermit = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_Invite_User_NoGuildPermit)) {
						MessageBoxUI.Instance.PushMessageBox(str_Invite_User_NoGuildPermit);
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;

				// Result codes that report a problem with the invited user only show a message.
				// The popup stays open so another nickname can be tried.
				case (int)S2C_Guild_Manage_Invite_User_Result.kInviteNoUser:
					if(false == string.IsNullOrEmpty(_inviteUserNickname)) {
						string propertyString = string.Empty;
						propertyString = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConfirmUser_NoUser");
						if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(propertyString)) {
							MessageBoxUI.Instance.PushMessageBox(string.Format(propertyString,_inviteUserNickname)); }
					}
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kInviteMember:
					if(false == string.IsNullOrEmpty(_inviteUserNickname)) {
						string propertyString = string.Empty;
						propertyString = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ConfirmUser_AlreadyMember");
						if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(propertyString)) {
							MessageBoxUI.Instance.PushMessageBox(string.Format(propertyString,_inviteUserNickname)); }
					}
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kInviteOtherGuild:
					if(false == string.IsNullOrEmpty(_inviteUserNickname)) {
						string propertyString = string.Empty;
						propertyString = InGameMessageTable.GetPropertyFromLanguage("GuildManage_InviteUser_OtherGuildMember");
						if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(propertyString)) {
							MessageBoxUI.Instance.PushMessageBox(string.Format(propertyString,_inviteUserNickname)); }
					}
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kMaxUser:
					string propertyStringMax = string.Empty;
					propertyStringMax = InGameMessageTable.GetPropertyFromLanguage("GuildManage_InviteUser_MaxUser");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(propertyStringMax)) {
						MessageBoxUI.Instance.PushMessageBox(propertyStringMax);
					}
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kLeaveMember:
					string leaveMemberStr = string.Empty;
					leaveMemberStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_InviteUser_InviteLeaveMember");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(leaveMemberStr)) {
						MessageBoxUI.Instance.PushMessageBox(string.Format(leaveMemberStr,_inviteUserNickname));
					}
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kOverMaxMember:
					string overMaxMemberStr = string.Empty;
					overMaxMemberStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_InviteUser_OverMaxMember");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(overMaxMemberStr)) {
						MessageBoxUI.Instance.PushMessageBox(string.Format(overMaxMemberStr,_inviteUserNickname));
					}
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kRestrictAdvStage:
					//스테이지 진입제한.
					string restrictAreaLvStr = string.Empty;
					restrictAreaLvStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_InviteUser_RestrictAdvStage");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(restrictAreaLvStr)) {
						MessageBoxUI.Instance.PushMessageBox(string.Format(restrictAreaLvStr,_inviteUserNickname));
					}
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kRestrictAccountLv:
					string restrictAccountLvStr = string.Empty;
					restrictAccountLvStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_InviteUser_RestrictAccountLv");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(restrictAccountLvStr)) {
						MessageBoxUI.Instance.PushMessageBox(string.Format(restrictAccountLvStr,_inviteUserNickname));
					}
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kAlreadInvite:
					string alredyInviteStr = string.Empty;
					alredyInviteStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_InviteUser_AlreadyInvite");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(alredyInviteStr)) {
						MessageBoxUI.Instance.PushMessageBox(string.Format(alredyInviteStr,_inviteUserNickname));
					}
					break;

				case (int)S2C_Guild_Manage_Invite_User_Result.kRestrictPlunderGrade:
					string restrictPlunderGradeStr = string.Empty;
					restrictPlunderGradeStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_InviteUser_RestrictPlunderGrade");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(restrictPlunderGradeStr)) {
						MessageBoxUI.Instance.PushMessageBox(string.Format(restrictPlunderGradeStr,_inviteUserNickname));
					}
					break;

				// Unknown result codes close the popup after showing the code.
				default:
					//메시지 박스 출력
					string str_error = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str_error)) {
						MessageBoxUI.Instance.PushMessageBox(string.Format(str_error,_prInviteCancle.result) );
					}
					//팝업창 닫기
					if(GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				}
			}
			else {
				if(GuildManageUI.Instance != null) {
					GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorType.kInviteUserJsonInvalidError);
				}
			}
		}
		else {
			if(GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorType.kInviteUserRecvPacketError);
			}
		}
	}
	/// <summary>
	/// 콘텐츠 셋업.
	/// </summary>
	public void Setup(){
		//캐릭터 슬롯 초기화.
		if(_slotList.Count <= 0) {
			// The seven slots are created once, on the first Setup, and reused on later calls.
			CreateBasicSlot();
		}
		//기본 슬롯 갯수.
		int count = _slotList.Count;
		for(int i = 0; i < count; ++i) {
			// Slot i sits at y = -i * pitch. With a pitch of 102, slot 3 sits at -306. All slots
			// are hidden here, and only the ones that get data are shown again below.
			_slotList[i].transform.localPosition = new Vector3(0,i*(-_prefabHeight),0);
			_slotList[i].gameObject.SetActive(false);
		}
		//데이터 갯수와 슬롯 갯수를 참고해서, 한 번 셋업해야 할 슬롯 갯수를 정한다. 데이터가 슬롯 아래로 차 있다면, 기본 슬롯 갯수부터.
		count = 0;
		// The number of slots to fill is the smaller of the data count and the slot count. For
		// example, 3 invitations fill 3 of the 7 slots, and 20 invitations fill all 7.
		if(_slotDataList.Count < _slotList.Count) {
			count = _slotDataList.Count;
		}
		else {
			count = _slotList.Count;
		}
		//실제 슬롯의 데이터를 더한 만큼 셋팅한다. (버튼리스너 업데이트)
		for(int i = 0; i < count; ++i) {
			if(false == _slotList[i].gameObject.activeSelf) {
				_slotList[i].gameObject.SetActive(true);
			}
			// Data is taken from index _curLastSlot upward, so callers set _curLastSlot to the
			// first entry to show before calling Setup. After the loop it points one past the last
			// entry shown.
			_slotList[i].Setup(this,_slotState,_slotDataList[_curLastSlot],_scrollCam);
			++_curLastSlot;
		}
		//만일 슬롯 갯수를 넘어갔다면,
		if(MAX_VIEW_SLOT < _slotDataList.Count) {
			_scrollCam.scale.y = 1.0f;
		}
		//슬롯을 넘어가지 못했다면,
		else {
			_scrollCam.scale.y = 0.0f;
		}
		//빈 리스트 표시
		if(null != _txtEmpty) {
			// The empty label is toggled only when its state differs, and only when the label is
			// assigned.
			if(_slotDataList.Count == 0) {
				if(false == _txtEmpty.gameObject.activeSelf) {
					_txtEmpty.gameObject.SetActive(true); }
			}else {
				if(true == _txtEmpty.gameObject.activeSelf) {
					_txtEmpty.gameObject.SetActive(false); }
			}
		}
	}
	/// <summary>
	/// 기본 슬롯 생성 함수.
	/// </summary>
	void CreateBasicSlot() {
		//동일한 슬롯을 생성하고, 슬롯 리스트에 넣어준다.
		for(int i = 0; i < MAX_SLOT; ++i) {
			GameObject slotObj = NGUITools.AddChild(_slotRoot,_slotPrefab);
			// The zero-padded index in the name, 00 to 06, keeps slot objects ordered by name in
			// the hierarchy.
			slotObj.name = string.Format("{0}GuildManageSlotUI",i.ToString("00"));
			GuildManageSlotUI slotUI = slotObj.GetComponent<GuildManageSlotUI>();
			_slotList.Add(slotUI);
			slotUI.gameObject.SetActive(false);
		}
		//한 슬롯의 프리팹 길이를 들고 온다.
		if(_slotList[0] != null && _slotList[0]._backgroundImg != null) {
			// The row pitch is the background height plus 2 units of gap, so a 100-unit background
			// gives 102. The same 102 is the fallback when the first slot has no background.
			_prefabHeight = _slotList[0]._backgroundImg.localSize.y + 2;
		}
		else {
			_prefabHeight = 102;
		}
	}
	
	public void Update () {
		//윈도우에 보이는 슬롯 갯수만 본다.
		if(_curLastSlot < _slotDataList.Count) {
			//최하단 슬롯을 넘어갔다면,
			if(_scrollCam.transform.localPosition.y <= -(_prefabHeight * 2)) {
				if(_slotList.Count <= 0) { return;} //슬롯없으면 리턴
				if(_slotDataList[_curLastSlot] == null) { return; } //보여질 슬롯의 데이터 없으면 리턴.
				//위로 슬롯 한 개 (프리팹 길이) 만큼 이동한다.
				_scrollCam.transform.localPosition = new Vector3(0,_scrollCam.transform.localPosition.y+_prefabHeight,0);
				//가장 위로 간 슬롯은 삭제후, 슬롯리스트에서 자신을 삭제시킨다.
				Destroy(_slotList[0].gameObject);
				_slotList.RemoveAt(0);
				//갱신 인덱스 증가
				++_curStartSlot;
				//새로 맨 아래에 들어온 슬롯 정보를 맨 아래에 대입.
				GameObject obj = NGUITools.AddChild(_slotRoot,_slotPrefab);
				GuildManageSlotUI slotUI = obj.GetComponent<GuildManageSlotUI>();
				//슬롯데이터 셋팅
				slotUI.Setup(this,_slotState,_slotDataList[_curLastSlot],_scrollCam);
				//슬롯 리스트에 넣어준다.
				_slotList.Add(slotUI);
				//현재 슬롯 갯수 증가
				++_curLastSlot;
				//슬롯 리스트에 있는 순서 년결.
				for(int i =0 ; i < _slotList.Count; ++i){
					// The slot list is renumbered after every recycle, so that list order and
					// vertical position always match.
					_slotList[i].transform.localPosition = new Vector3(0,i*(-_prefabHeight),0);
				}
			}
		}
		//최상단 슬롯을 넘어갔다면,
		if(0 < _curStartSlot) {
			// When the camera comes back within one row of the top (y >= -102 at a pitch of 102),
			// the bottom slot is recycled to the top and the camera is pushed down one row. The
			// gap between the one-row and two-row thresholds keeps a single frame from recycling
			// in both directions.
			if(_scrollCam.transform.localPosition.y >= -(_prefabHeight * 1)) {
				if(_slotList.Count <= 0) { return;} //슬롯없으면 리턴
				if(_slotDataList.Count <= 0) { return; } //데이터 없으면 리턴.
				// _curStartSlot-1 is the data index that the new top slot will show. These checks
				// stop before any slot is destroyed if that entry cannot be shown.
				if(_curStartSlot-1 >= _slotDataList.Count) { return; } //보여질 슬롯이 초과했다면 리턴.
				if(_slotDataList[_curStartSlot-1] == null) { return; } //보여질 슬롯의 데이터 없으면 리턴.
				//상단으로 슬롯 한 개 (프리팹 길이) 만큼 이동한다.
				_scrollCam.transform.localPosition = new Vector3(0,_scrollCam.transform.localPosition.y-_prefabHeight,0);
				//가장 아래쪽 슬롯은 삭제후, 슬롯리스트에서 자신을 삭제시킨다.
				Destroy(_slotList[_slotList.Count-1].gameObject);
				_slotList.RemoveAt(_slotList.Count-1);
				//갱신 인덱스 감소
				--_curLastSlot;
				//새로 맨 위에 들어온 슬롯 정보를 맨 위에 대입.
				--_curStartSlot;
				GameObject obj = NGUITools.AddChild(_slotRoot,_slotPrefab);
				GuildManageSlotUI slotUI = obj.GetComponent<GuildManageSlotUI>();
				//슬롯데이터 셋팅
				slotUI.Setup(this,_slotState,_slotDataList[_curStartSlot],_scrollCam);
				//슬롯 리스트에 넣어준다.
				_slotList.Insert(0,slotUI);
				//슬롯 리스트에 있는 순서 년결.
				for(int i = 0; i < _slotList.Count; ++i){
					if(_slotList[i] != null) {
						_slotList[i].transform.localPosition = new Vector3(0,i*(-_prefabHeight),0);
					}
				}
			}
		}
	}
	/// <summary>
	/// 초대신청 취소 요청 버튼 이벤트 함수
	/// </summary>
	/// <param name="user_uid">User_uid.</param>
	public void OnCancel(string user_uid) {
		// Row buttons pass the entry's uid, and empty uids are ignored here without an error.
		if(false == string.IsNullOrEmpty(user_uid)) {
			//초대 신청 취소 요청.
			Send_C2S_Guild_Manage_Invite_Cancel(user_uid);	
		}
	}
	/// <summary>
	/// 초대신청 요청 버튼 이벤트 함수
	/// </summary>
	public void OnClickInviteUser() {
		if(_inputInviteName != null) {
			if(false == string.IsNullOrEmpty(_inputInviteName.value)) {
				string nickname = _inputInviteName.value;
				//문자열을 공백 없이.
				nickname = System.Text.RegularExpressions.Regex.Replace(nickname, @"\s+", string.Empty);
				//해당 닉네임을 가지고 초대 요청.
				Send_C2S_Guild_Manage_Invite_User(nickname);
			}
			//입력창 초기화
			_inputInviteName.value = string.Empty;
			// Deselecting removes focus from the input field after each attempt.
			_inputInviteName.isSelected = false;
		}
	}
	/// <summary>
	/// 선택한 슬롯을 리스트에서 제거한다.
	/// </summary>
	bool RemoveSelectSlot() {
		bool result = false;
		if(_selectData != null) {
			// Remove compares by reference, so it only succeeds for the object found when the
			// cancel was sent. If a newer list has replaced the data since then, the not-found
			// error is reported.
			if(_slotDataList.Remove(_selectData)) {
				//제거에 성공했다면, 예전에 보여줬던 데이터가 실제 리스트에 갯수보다 뒤에 있는지, 보여지려는 리스트와 연관된 슬롯이지 체크.
				if(0 < _curStartSlot && MAX_SLOT < _curLastSlot) {
					_curLastSlot = _curStartSlot = _curStartSlot-1;
				} else {
					//맨 위로 이동
					_curStartSlot = _curLastSlot = 0;
					//만일 슬롯의 이동이 아래에 있었다면,
					if(_scrollCam.transform.localPosition.y <= -(_prefabHeight * 1)) {
						if(_scrollCam != null) {
							// A SpringPosition left on the camera would keep animating it and
							// override the position set here. DestroyImmediate removes it before
							// this frame continues.
							var spring = _scrollCam.GetComponent<SpringPosition>();
							if(spring != null) {
								DestroyImmediate(spring);
							}
						}
						// The camera was at least one row down. It moves up by one row, so the
						// shortened list does not leave an empty row at the top.
						_scrollCam.transform.localPosition = new Vector3(0,_scrollCam.transform.localPosition.y+_prefabHeight,0);
					}else if(_scrollCam.transform.localPosition.Equals(Vector3.zero) == false) {
						if(_scrollCam != null) {
							var spring = _scrollCam.GetComponent<SpringPosition>();
							if(spring != null) {
								DestroyImmediate(spring);
							}
						}
						_scrollCam.transform.localPosition = Vector3.zero;
					}
				}
				result = true;
			}
			else {
				if(GuildManageUI.Instance != null) {
					GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorType.kNotFindInData);	
				}
			}
		}
		else {
			if(GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError((int)GuildManageClientErrorType.kRemoveSlotSelectDataNull);
			}
		}
		//제거했다면.
		return result;
	}
}
