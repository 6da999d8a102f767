/// <summary>
/// 길드 -> 지원
/// </summary>
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A singleton support screen with two scrolling lists. The first lists the other guild members,
/// each with a support slot that can take heroes. The second is a grid of the local user's heroes
/// that can be sent. Server replies to the info, dispatch and request packets rebuild both lists
/// through Setup. Update then recycles a small pool of slot objects as the lists scroll.
/// </summary>
public class GuildSupportUI : MonoBehaviour {
	/// <summary>
	/// Size of the pool of member slot objects made by CreateBasicSlot. Setup binds at most this
	/// many members at once, and Update keeps the pool at this size while scrolling.
	/// </summary>
	private const int MAX_SLOT = 5;
	/// <summary>
	/// With more members than this, Setup allows vertical dragging of the member list; with this
	/// many or fewer, the list cannot be dragged.
	/// </summary>
	private const int MAX_VIEW_SLOT = 3;

	/// <summary>
	/// Set by the first instance in Awake; any later instance destroys its own GameObject, so other
	/// screens reach this one through this field.
	/// </summary>
	public static GuildSupportUI Instance;

	public GameObject _slotRoot;
	public GameObject _slotPrefab;
	public UIDraggableCamera _scrollCam;
	public UIViewport _viewport;
	/// <summary>
	/// Vertical step between member slots: the first slot's background height plus 2, or 122 when
	/// there is no background. Setup and the scroll limits in Update use it.
	/// </summary>
	private float _prefabHeight;

	/// <summary>
	/// Index in _slotDataList of the member bound to the first pooled slot.
	/// </summary>
	private int _curStartSlot;
	/// <summary>
	/// One past the index of the last member bound. For example, with 8 members and 5 slots
	/// starting at 0, binding leaves this at 5.
	/// </summary>
	private int _curLastSlot;
	
	/// <summary>
	/// Shows the local user's own entry. That entry is taken out of _slotDataList, so it never
	/// appears in the scrolling list.
	/// </summary>
	public GuildSupportSlotUI _slotMyself;

	private List<GuildSupportSlotUI> _slotList = new List<GuildSupportSlotUI>();
	/// <summary>
	/// Other members from the latest info reply, in dictionary order. _selectSlot.slot_idx and both
	/// member window indices point into this list.
	/// </summary>
	private List<S2C_Guild_Support_Info.Support_Member> _slotDataList = new List<S2C_Guild_Support_Info.Support_Member>();
	/// <summary>
	/// Hero uids that the local user has placed in other members' slots. Cards whose uid is in this
	/// list are drawn in the dispatch state.
	/// </summary>
	private List<int> _dispatchHeroUIDs = new List<int>();

	/// <summary>
	/// Latest info reply. The remove overload of Send_C2S_Guild_Support_Dispatch sends nothing
	/// until this has been set.
	/// </summary>
	private S2C_Guild_Support_Info _prGuildSupportInfo;
	private S2C_Guild_Support_Dispatch _prGuildSupportDispatch;
	private S2C_Guild_Support_Request _prGuildSupportRequest;

	/// <summary>
	/// The member chosen as the target for a hero. The uid picks the highlighted slot; the index
	/// into _slotDataList is used by the hero card handlers.
	/// </summary>
	private SelectSlotData _selectSlot = new SelectSlotData();
	/// <summary>
	/// Records where the screen was opened from. When opened from kGuildUI, Setup hides GuildUI's
	/// info, list and rank panels.
	/// </summary>
	private ShowFromEnum _showTypeState = ShowFromEnum.kUnknown;
	public enum ShowFromEnum : int
	{
		kUnknown = 0
		, kGuildUI
		, kGuildSupportUI
	}

	/// <summary>
	/// Client error codes of the support sub-screens, passed to ClientError. The building request
	/// counts on from the info, dispatch and request codes (1 to 9).
	/// </summary>
	public class ClientModuleErrorCode
	{
		public const int _BuildingConfirm = 10;					// 건물 요청: 길드 정보 없음
		public const int _BuildingConfirm_CPacketErr = 11;		// 건물 응답: 패킷 없음
		public const int _BuildingConfirm_NullBsonPacket = 12;	// 건물 응답: 패킷 해석 실패
		public const int _GuildSupportBuilding = 21;			// 건물 목록: 유효한 건물 없음
		public const int _HeroConfirm_UidErr = 22;				// 영웅 확인: 영웅 정보 없음
	}

	/// <summary>
	/// Server results of the support building request.
	/// </summary>
	public enum ReceiveModuleErrorCode
	{
		_None = 0
		, _Having_Not_Guild
		, _Not_Guild_Member
		, _No_Auth
	}

	/// <summary>
	/// Set true only by a successful dispatch reply, just before the info is asked for again. Setup
	/// then keeps the selection and both scroll positions, and clears the flag when done.
	/// </summary>
	private bool _isReload = false;

	#region Guild_Support_Hero
	/// <summary>
	/// Size of the hero card pool: four rows of SLOT_VIEW_WIDTH (3) cards.
	/// </summary>
	private const int SLOT_MAX = 12;
	/// <summary>
	/// Number of rows that sets the scroll limits in Update for both lists. Times SLOT_VIEW_WIDTH,
	/// it also gives the count of 6 heroes below which the hero grid cannot be dragged.
	/// </summary>
	private const int SLOT_VIEW_HEIGHT = 2;	// 화면에 겹쳐지는게 싫다면 +1
	private const int SLOT_VIEW_WIDTH = 3;
	/// <summary>
	/// Row and column steps of the hero grid: the card background size plus 5, or 185 by 250
	/// without a sprite.
	/// </summary>
	private float _prefabHeight2;
	private float _prefabWidth2;

	/// <summary>
	/// Which key sorts the hero list first. It is never set before a sort toggle is clicked, so its
	/// int default of 0 picks SORT_GRADE.
	/// </summary>
	private int _sortState;
	private const int SORT_GRADE = 0;
	private const int SORT_GRADE_REVERT = 1;
	private const int SORT_LEVEL = 2;
	private const int SORT_LEVEL_REVERT = 3;

	/// <summary>
	/// Hero grid window: index into _slotDataList2 of the first bound card, and one past the last
	/// bound card.
	/// </summary>
	private int _curStartSlot2;
	private int _curLastSlot2;

	public GameObject _slotRoot2;
	public GameObject _slotPrefab2;
	public UIDraggableCamera _scrollCam2;
	public UIViewport _viewport2;

	public UILabel _txtSupportHero;
	public UILabel _txtRequestSupport;
	public UILabel _txtMyHeroList;

	private List<HeroUISlotHero> _slotList2 = new List<HeroUISlotHero>();
	/// <summary>
	/// The local user's heroes that pass the filter in UpdateSlotDataList, sorted by
	/// SortSlotDataList.
	/// </summary>
	private List<HeroInfo> _slotDataList2 = new List<HeroInfo>();

	/// <summary>
	/// Index 0 is the grade sort and index 1 the level sort, both for the toggles and for the arrow
	/// sprites. An arrow turned 180 degrees about Y shows a reversed order.
	/// </summary>
	public UIToggle[] _tglSorts;
	public UISprite[] _sprSortDirections;
	public UILabel _txtSortGrade;
	public UILabel _txtSortLevel;

	/// <summary>
	/// Direction of each sort key. Start sets both to the non-reversed value, and the Re click
	/// handlers flip them.
	/// </summary>
	private int _sortGradeState;
	private int _sortLevelState;
	#endregion

	/// <summary>
	/// The screen starts hidden. It becomes visible when Setup runs after an info reply, or when
	/// Show() is called.
	/// </summary>
	void Awake() {
		if (Instance) {
			Destroy(gameObject);
			return;
		}

		Instance = this;

		Hide();
	}

	/// <summary>
	/// Unity calls Start on the first frame the object is active. Because Awake hides it, this
	/// waits until the screen is first shown.
	/// </summary>
	void Start() {
		SetupCamera();
		Localization();

		_sortGradeState = SORT_GRADE;
		_sortLevelState = SORT_LEVEL;
	}

	/// <summary>
	/// Both viewports must render through the camera named "UI Camera1". If the first viewport has
	/// no camera or a camera with another name, every enabled camera is searched, and the first
	/// match is given to both viewports. Nothing changes if either viewport is unassigned or no
	/// camera matches.
	/// </summary>
	private void SetupCamera() {
		if (null != _viewport && null != _viewport2) {
			string sourceCameraName = "UI Camera1";
			if (null == _viewport.sourceCamera || false == _viewport.sourceCamera.name.Equals(sourceCameraName)) {
				Camera[] cameras = Camera.allCameras;
				if (null != cameras && 0 < cameras.Length) {
					for (int i = 0; i < cameras.Length; ++i) {
						if (null != cameras[i] && cameras[i].name.Equals(sourceCameraName)) {
							_viewport.sourceCamera = cameras[i];
							_viewport2.sourceCamera = cameras[i];
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A missing or empty table entry leaves the label with the text it already has.
	/// </summary>
	void Localization() {
		string str = string.Empty;
		
		str = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupport_Hero");
		if (null != _txtSupportHero && false == string.IsNullOrEmpty(str)) {
			_txtSupportHero.text = str;
		}

		str = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupport_Request");
		if (null != _txtRequestSupport && false == string.IsNullOrEmpty(str)) {
			_txtRequestSupport.text = str;
		}

		str = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupport_MyHeroList");
		if (null != _txtMyHeroList && false == string.IsNullOrEmpty(str)) {
			_txtMyHeroList.text = str;
		}
	}

	/// <summary>
	/// Makes the screen visible without asking the server for anything.
	/// </summary>
	public void Show() {
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Records where the screen was opened from and asks for the support info. The screen appears
	/// once the reply reaches Setup. kUnknown sends nothing and reports client error 20.
	/// </summary>
	public void Show(ShowFromEnum showType) {
		if (ShowFromEnum.kUnknown != showType) {
			_showTypeState = showType;

			Send_C2S_Guild_Support_Info();
		} else {
			ClientError(20);
		}
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	#region Guild_Support_Info
	/// <summary>
	/// Handlers are registered only while no Info handler exists. Sync is added in the same step if
	/// it is missing, so each is registered once. The request needs a guild id from GuildMainUI;
	/// without one, client error 1 is shown.
	/// </summary>
	public void Send_C2S_Guild_Support_Info() {
		if (null != PacketManager.Instance && null != PacketManager.Instance._packetEvent &&
			false == PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Support_Info)) {
			PacketManager.Instance.AddPacket(PacketType.Guild_Support_Info, Recv_S2C_Guild_Support_Info);

			if (false == PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Support_Sync)) {
				PacketManager.Instance.AddPacket(PacketType.Guild_Support_Sync, Recv_S2C_Guild_Support_Sync);
			}
		}

		if (null != GuildMainUI.Instance && null != GuildMainUI.Instance.Guild_Info && false == string.IsNullOrEmpty(GuildMainUI.Instance.Guild_Info.guild_id) && null != ClientSocket.Instance) {
			CPacket packet = new CPacket();
			C2S_Guild_Support_Info rec = new C2S_Guild_Support_Info();
			rec.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
			packet.AddBsonPacket(rec, PacketType.Guild_Support_Info);
			ClientSocket.Instance.SendPacketWaitRequest(packet);
		} else {
			ClientError(1);
		}
	}

	/// <summary>
	/// When the server reports a change, the info is asked for again. This only happens while this
	/// screen is active and a ShopUI exists but is hidden. With no ShopUI instance, the change is
	/// ignored.
	/// </summary>
	public void Recv_S2C_Guild_Support_Sync(CPacket packet) {
		if (null != packet && gameObject.activeSelf) {
			if (null != ShopUI.Instance && false == ShopUI.Instance.gameObject.activeSelf) {
				Send_C2S_Guild_Support_Info();
			}
		}
	}

	/// <summary>
	/// Parses the info reply. On success it fills _slotDataList, takes out and shows the local
	/// user's own entry, and marks which heroes the local user dispatched. It then calls Setup.
	/// Failure results show a message and close the screen through ErrorToClose.
	/// </summary>
	public void Recv_S2C_Guild_Support_Info(CPacket packet) {
		if (null != packet) {
			_prGuildSupportInfo = packet.GetBsonPacket<S2C_Guild_Support_Info>();
			if (null != _prGuildSupportInfo) {
				switch (_prGuildSupportInfo.result) {
					case (int)ServerReceivedResultEnum.Success:
						// An empty member list reports client error 27 and leaves the previous
						// lists as they were.
						if (_prGuildSupportInfo.member_list.Count > 0) {
							// Both lists are rebuilt from scratch on each reply, so dispatch marks
							// from an earlier reply do not carry over.
							_slotDataList.Clear();
							_dispatchHeroUIDs.Clear();

							if (null != _prGuildSupportInfo.member_list) {
								if (0 < _prGuildSupportInfo.member_list.Count) {
									foreach (KeyValuePair<string, S2C_Guild_Support_Info.Support_Member> item in _prGuildSupportInfo.member_list) {
										if (null != item.Value) {
											_slotDataList.Add(item.Value);
										}
									}

									if (null != ClientSocket.Instance && null != ClientSocket.Instance._loginResult) {
										string myUID = ClientSocket.Instance._loginResult.userID;
										if (false == string.IsNullOrEmpty(myUID)) {
											// The local user's entry is found by comparing
											// member_uid with the login userID. If it is missing,
											// client error 28 is raised below, and Setup is
											// skipped.
											int myGuildSupportIdx = _slotDataList.FindIndex(user => user.member_uid.Equals(myUID));
											if (0 <= myGuildSupportIdx) {
												if (false == gameObject.activeSelf) {
													gameObject.SetActive(true);
												}

												if (null != _slotMyself) {
													// Only the first two hero places of the user's own
													// slot get the isSupportMine flag, before the own
													// slot is bound.
													if (null != _slotDataList[myGuildSupportIdx].heroes) {
														if (_slotDataList[myGuildSupportIdx].heroes.Length > 0 && null != _slotDataList[myGuildSupportIdx].heroes[0]) {
															_slotDataList[myGuildSupportIdx].heroes[0].isSupportMine = true;
														}
														if (_slotDataList[myGuildSupportIdx].heroes.Length > 1 && null != _slotDataList[myGuildSupportIdx].heroes[1]) {
															_slotDataList[myGuildSupportIdx].heroes[1].isSupportMine = true;
														}
													}

													_slotMyself.Setup(_slotDataList[myGuildSupportIdx], _scrollCam);
												}

												// Remove myself
												_slotDataList.RemoveAt(myGuildSupportIdx);
											} else {
												ClientError(28);
												return;
											}
										}
									}

									// Default selected slot
									if (0 < _slotDataList.Count) {
										// A fresh open selects the first remaining member. A
										// reload keeps the earlier uid and index, even if the new
										// list holds a different member at that index.
										if (false == _isReload) {
											_selectSlot.slot_uid = _slotDataList[0].member_uid;
											_selectSlot.slot_idx = 0;
										}

										if (false == _isReload) {
											// A fresh open starts the window at the top. A reload
											// restarts binding at the current top member, so
											// Setup's rebuild shows the same part of the list.
											_curStartSlot = 0;
											_curLastSlot = 0;
										} else {
											_curLastSlot = _curStartSlot;
										}

										// My hero
										if (null != ClientSocket.Instance && null != ClientSocket.Instance._loginResult) {
											string myUID = ClientSocket.Instance._loginResult.userID;
											bool isMyHero = false;

											// Each hero in another member's slot gets isMyHero set
											// from whether the local user dispatched it. The uids
											// of the user's own heroes are collected for the hero
											// grid.
											for (int i = 0; i < _slotDataList.Count; ++i) {
												if (null != _slotDataList[i].heroes && 0 < _slotDataList[i].heroes.Length) {
													for (int j = 0; j < _slotDataList[i].heroes.Length; ++j) {
														if (null == _slotDataList[i].heroes[j]) {
															continue;
														}

														if (myUID.Equals(_slotDataList[i].heroes[j].dispatch_member_uid)) {
															// My hero
															_dispatchHeroUIDs.Add(_slotDataList[i].heroes[j].hero_uid);
															_slotDataList[i].heroes[j].isMyHero = true;
														} else {
															// Not my hero
															_slotDataList[i].heroes[j].isMyHero = false;
														}
													}
												}
											}
										}
									}
								}

								// Setup still runs when the local user is the only member. The
								// member list is then empty and only the own slot and the hero
								// grid show content.
								Setup();
							}
						} else {
							ClientError(27);
						}
						break;

					// The guild is missing: a localized notice is shown, when it exists, and the
					// screen closes.
					case (int)ServerReceivedResultEnum.NotExistGuild:
						string notExistGuidMsg0 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(notExistGuidMsg0)) {
							MessageBoxUI.Instance.PushMessageBox(notExistGuidMsg0);
						}

						ErrorToClose();

						break;

					case (int)ServerReceivedResultEnum.NotExistGuildMember:
						string notExistGuildMsg1 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(notExistGuildMsg1)) {
							MessageBoxUI.Instance.PushMessageBox(notExistGuildMsg1);
						}

						ErrorToClose();

						break;

					case (int)ServerReceivedResultEnum.NotHavePermission:
						string notPermissionGuildMsg2 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(notPermissionGuildMsg2)) {
							MessageBoxUI.Instance.PushMessageBox(notPermissionGuildMsg2);
						}

						ErrorToClose();

						break;

					// Any other result code is put into the server error message before closing.
					default: // Error
						string str = InGameMessageTable.GetPropertyFromLanguage("GuildSupport_ServerError");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(str)) {
							MessageBoxUI.Instance.PushMessageBox(string.Format(str, _prGuildSupportInfo.result));
						}
						
						ErrorToClose();

						break;
				}
			} else {
				ClientError(3);
			}
		} else {
			ClientError(2);
		}
	}
	#endregion

	#region Guild_Support_Dispatch
	/// <summary>
	/// Sends a full set of slot contents built by OnClickSupportConfirm; is_remove is false. The
	/// reply handler is registered only once. Without a guild id, client error 4 is shown.
	/// </summary>
	public void Send_C2S_Guild_Support_Dispatch(C2S_Guild_Support_Dispatch.DispatchData[] dispatchDatas) {
		if (null != PacketManager.Instance && null != PacketManager.Instance._packetEvent &&
			false == PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Support_Dispatch)) {
			PacketManager.Instance.AddPacket(PacketType.Guild_Support_Dispatch, Recv_S2C_Guild_Support_Dispatch);
		}

		if (null != GuildMainUI.Instance && null != GuildMainUI.Instance.Guild_Info && false == string.IsNullOrEmpty(GuildMainUI.Instance.Guild_Info.guild_id) && null != ClientSocket.Instance) {
			CPacket packet = new CPacket();
			C2S_Guild_Support_Dispatch rec = new C2S_Guild_Support_Dispatch();
			rec.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
			rec.dispatch_building = dispatchDatas;
			rec.is_remove = false;	// 영웅서클 삭제가 아니다
			packet.AddBsonPacket(rec, PacketType.Guild_Support_Dispatch);
			ClientSocket.Instance.SendPacketWaitRequest(packet);
		} else {
			ClientError(4);
		}
	}

	/// <summary>
	/// Removes one of the local user's heroes from the own slot. It resends both entries of the own
	/// slot with is_remove true, and gives the entry that Equals displaceData a hero uid of 0. For
	/// example, own heroes [A, B] with B displaced are sent as [A.hero_uid, 0].
	/// </summary>
	public void Send_C2S_Guild_Support_Dispatch(S2C_Guild_Support_Info.Dispatch_Hero displaceData) {
		if (null != PacketManager.Instance && null != PacketManager.Instance._packetEvent &&
			false == PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Support_Dispatch)) {
			PacketManager.Instance.AddPacket(PacketType.Guild_Support_Dispatch, Recv_S2C_Guild_Support_Dispatch);
		}

		if (null != GuildMainUI.Instance && null != GuildMainUI.Instance.Guild_Info && false == string.IsNullOrEmpty(GuildMainUI.Instance.Guild_Info.guild_id) && null != ClientSocket.Instance && null != _prGuildSupportInfo) {
			CPacket packet = new CPacket();
			C2S_Guild_Support_Dispatch rec = new C2S_Guild_Support_Dispatch();
			rec.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;

			// Exactly two entries are sent. A position with no source hero is left null.
			rec.dispatch_building = new C2S_Guild_Support_Dispatch.DispatchData[2]; // Max 2
			rec.is_remove = true;

			S2C_Guild_Support_Info.Dispatch_Hero[] dispatchHeros = _slotMyself.GetDispatchHeros;
			if (null != dispatchHeros) {
				int idx = 0;
				if (dispatchHeros.Length > idx && null != dispatchHeros[idx]) {
					rec.dispatch_building[idx] = new C2S_Guild_Support_Dispatch.DispatchData();
					// The target stays the member recorded on the dispatched hero; only the hero
					// uid changes for the removed entry.
					rec.dispatch_building[idx].target_userid = dispatchHeros[idx].dispatch_member_uid;
					if (dispatchHeros[idx].Equals(displaceData)) {
						rec.dispatch_building[idx].dispatch_hero_uid = 0;
					} else {
						rec.dispatch_building[idx].dispatch_hero_uid = dispatchHeros[idx].hero_uid;
					}
				}

				idx = 1;
				if (dispatchHeros.Length > idx && null != dispatchHeros[idx]) {
					rec.dispatch_building[idx] = new C2S_Guild_Support_Dispatch.DispatchData();
					rec.dispatch_building[idx].target_userid = dispatchHeros[idx].dispatch_member_uid;
					if (dispatchHeros[idx].Equals(displaceData)) {
						rec.dispatch_building[idx].dispatch_hero_uid = 0;
					} else {
						rec.dispatch_building[idx].dispatch_hero_uid = dispatchHeros[idx].hero_uid;
					}
				}
			}

			packet.AddBsonPacket(rec, PacketType.Guild_Support_Dispatch);
			ClientSocket.Instance.SendPacketWaitRequest(packet);
		} else {
			ClientError(29);
		}
	}

	/// <summary>
	/// Success sets _isReload and asks for the info again, so the rebuilt screen keeps its
	/// selection and scroll positions.
	/// </summary>
	public void Recv_S2C_Guild_Support_Dispatch(CPacket packet) {
		if (null != packet) {
			_prGuildSupportDispatch = packet.GetBsonPacket<S2C_Guild_Support_Dispatch>();
			if (null != _prGuildSupportDispatch) {
				switch (_prGuildSupportDispatch.result) {
					case (int)ServerReceivedResultEnum.Success:
						_isReload = true;

						Send_C2S_Guild_Support_Info();

						break;
					#region Fail
					case (int)ServerReceivedResultEnum.NotExistGuild:
						string notExistGuidMsg0 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(notExistGuidMsg0)) {
							MessageBoxUI.Instance.PushMessageBox(notExistGuidMsg0);
						}

						ErrorToClose();

						break;

					case (int)ServerReceivedResultEnum.NotExistGuildMember:
						string notExistGuildMsg1 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(notExistGuildMsg1)) {
							MessageBoxUI.Instance.PushMessageBox(notExistGuildMsg1);
						}

						ErrorToClose();

						break;

					case (int)ServerReceivedResultEnum.NotHavePermission:
						string notPermissionGuildMsg2 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(notPermissionGuildMsg2)) {
							MessageBoxUI.Instance.PushMessageBox(notPermissionGuildMsg2);
						}

						ErrorToClose();

						break;

					// Result 4 is ignored: no message, no refresh, and the screen stays open.
					case 4:
						break;

					default: // Error
						string str = InGameMessageTable.GetPropertyFromLanguage("GuildSupport_ServerError");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(str)) {
							MessageBoxUI.Instance.PushMessageBox(string.Format(str, _prGuildSupportDispatch.result));
						}

						ErrorToClose();

						break;
					#endregion
				}
			} else {
				ClientError(6);
			}
		} else {
			ClientError(5);
		}
	}
	#endregion

	#region Guild_Support_Request
	/// <summary>
	/// Asks guild members for support. The reply handler is registered once. Without a guild id,
	/// client error 7 is shown.
	/// </summary>
	public void Send_C2S_Guild_Support_Request() {
		if (null != PacketManager.Instance && null != PacketManager.Instance._packetEvent &&
			false == PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Support_Request)) {
			PacketManager.Instance.AddPacket(PacketType.Guild_Support_Request, Recv_S2C_Guild_Support_Request);
		}

		if (null != GuildMainUI.Instance && null != GuildMainUI.Instance.Guild_Info && false == string.IsNullOrEmpty(GuildMainUI.Instance.Guild_Info.guild_id) && null != ClientSocket.Instance) {
			CPacket packet = new CPacket();
			C2S_Guild_Support_Request rec = new C2S_Guild_Support_Request();
			rec.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
			packet.AddBsonPacket(rec, PacketType.Guild_Support_Request);
			ClientSocket.Instance.SendPacketWaitRequest(packet);
		} else {
			ClientError(7);
		}
	}

	/// <summary>
	/// Success and result 4 only show a message and leave the screen open. The other failures show
	/// a message and close it.
	/// </summary>
	public void Recv_S2C_Guild_Support_Request(CPacket packet) {
		if (null != packet) {
			_prGuildSupportRequest = packet.GetBsonPacket<S2C_Guild_Support_Request>();
			if (null != _prGuildSupportRequest) {
				switch (_prGuildSupportRequest.result) {
					case (int)ServerReceivedResultEnum.Success:
						string szRequestSupportMsg = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildSupport_RequestSupport");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(szRequestSupportMsg)) {
							MessageBoxUI.Instance.PushMessageBox(szRequestSupportMsg);
						}

						break;

					#region Fail
					case (int)ServerReceivedResultEnum.NotExistGuild:
						string notExistGuidMsg0 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(notExistGuidMsg0)) {
							MessageBoxUI.Instance.PushMessageBox(notExistGuidMsg0);
						}

						ErrorToClose();

						break;

					case (int)ServerReceivedResultEnum.NotExistGuildMember:
						string notExistGuildMsg1 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(notExistGuildMsg1)) {
							MessageBoxUI.Instance.PushMessageBox(notExistGuildMsg1);
						}

						ErrorToClose();

						break;

					case (int)ServerReceivedResultEnum.NotHavePermission:
						string notPermissionGuildMsg2 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(notPermissionGuildMsg2)) {
							MessageBoxUI.Instance.PushMessageBox(notPermissionGuildMsg2);
						}

						ErrorToClose();

						break;

					case 4:
						string szCantRequestSupportMsg = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildSupport_RequestSupportWait");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(szCantRequestSupportMsg)) {
							// Result 4 puts the server's msg_request_time, cast to int and turned
							// into a short time string, into the wait message.
							MessageBoxUI.Instance.PushMessageBox(string.Format(szCantRequestSupportMsg, GameUtil.GetTimeStringShort((int)_prGuildSupportRequest.msg_request_time)));
						}

						break;

					default: // Error
						string str = InGameMessageTable.GetPropertyFromLanguage("GuildSupport_ServerError");
						if (null != MessageBoxUI.Instance && false == string.IsNullOrEmpty(str)) {
							MessageBoxUI.Instance.PushMessageBox(string.Format(str, _prGuildSupportRequest.result));
						}

						ErrorToClose();

						break;
					#endregion
				}
			} else {
				ClientError(9);
			}
		} else {
			ClientError(8);
		}
	}
	#endregion

	#region Guild_Support_Hero
	/// <summary>
	/// Makes MAX_SLOT hidden member slots and measures the row step from the first one. For
	/// example, a background 120 high gives a step of 122.
	/// </summary>
	private void CreateBasicSlot() {
		for (int i = 0; i < MAX_SLOT; ++i) {
			GameObject slot = NGUITools.AddChild(_slotRoot, _slotPrefab);
			GuildSupportSlotUI slotUI = slot.GetComponent<GuildSupportSlotUI>();

			_slotList.Add(slotUI);
			slotUI.gameObject.SetActive(false);
		}

        // Index 0 exists here because the loop above has just added MAX_SLOT entries.
        if (null != _slotList[0] && null != _slotList[0]._backgroundImg) {
            _prefabHeight = _slotList[0]._backgroundImg.localSize.y+ 2f;
        } else {
            _prefabHeight = 122f;
        }
	}

	/// <summary>
	/// Tops the hero card pool up to SLOT_MAX from its current size. Calling it again only replaces
	/// cards that Update removed and did not replace.
	/// </summary>
	private void CreateBasicSlot2() {
		for (int i = _slotList2.Count; i < SLOT_MAX; ++i) {
			GameObject slot = NGUITools.AddChild(_slotRoot2, _slotPrefab2);
			HeroUISlotHero slotUI = slot.GetComponent<HeroUISlotHero>();

			_slotList2.Add(slotUI);
			slot.SetActive(false);
		}

		// The step adds 5 of padding to the card background. For example, a 180 by 245 sprite
		// gives a 185 by 250 step, the same as the fallback.
		if (null != _slotList2[0] && null != _slotList2[0]._background) {
			UISprite bg = _slotList2[0]._background.GetComponent<UISprite>();
			if (null != bg) {
				_prefabHeight2 = bg.localSize.y + 5f;
				_prefabWidth2 = bg.localSize.x + 5f;
			} else {
				_prefabHeight2 = 185;
				_prefabWidth2 = 250;
			}
		} else {
			_prefabHeight2 = 185;
			_prefabWidth2 = 250;
		}
	}

	/// <summary>
	/// Rebuilds the whole screen from _slotDataList and the hero inventory. It hides GuildUI's
	/// panels when opened from there, and switches the top bar to the support state. It lays out
	/// and binds the member slots and rebuilds the hero grid. The scroll cameras are reset only on
	/// a fresh open.
	/// </summary>
	public void Setup() {
		if (_showTypeState == ShowFromEnum.kGuildUI) {
			if (null != GuildUI.Instance && null != GuildUI.Instance.obj_guild_infoUI) {
				GuildUI.Instance.obj_guild_infoUI.gameObject.SetActive(false);
			}

			if (null != GuildUI.Instance && null != GuildUI.Instance.obj_guild_listUI) {
				GuildUI.Instance.obj_guild_listUI.gameObject.SetActive(false);
			}

			if (null != GuildUI.Instance && null != GuildUI.Instance.obj_guild_rankUI) {
				GuildUI.Instance.obj_guild_rankUI.gameObject.SetActive(false);
			}
		}

		if (false == gameObject.activeSelf) {
			gameObject.SetActive(true);
		}

		// ErrorToClose checks for this top bar state to decide whether to close through the back
		// button.
		if (null != TopInfoUI.Instance) {
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildSupportUI);
		}
		
		if (_slotList.Count <= 0) {
			CreateBasicSlot();
		}

		int slotCount = _slotList.Count;
		// Update destroys and recreates pooled slots, so every slot is placed again by index and
		// hidden before binding.
		for (int i = 0; i < slotCount; ++i) {
			_slotList[i].transform.localPosition = new Vector3(0f, i * -_prefabHeight, 0f);
			_slotList[i].gameObject.SetActive(false);
		}

		slotCount = 0;
		// Binds as many slots as min(member count, pool size).
		if (_slotDataList.Count < _slotList.Count) {
			slotCount = _slotDataList.Count;
		} else {
			slotCount = _slotList.Count;
		}

		// If the window would run past the end, it moves back so the last member fills the bottom
		// slot. For example, with 8 members, 5 slots and a reload from start 6: 6+5 > 8, so start
		// becomes 3 and members 3 to 7 are bound.
		if (_curLastSlot + slotCount > _slotDataList.Count) {
			_curStartSlot = _slotDataList.Count - slotCount;
			_curLastSlot = _curStartSlot;
		}

		// Each slot takes the next member, so _curLastSlot ends one past the last member bound.
		for (int i = 0; i < slotCount; ++i) {
			if (false == _slotList[i].gameObject.activeSelf) {
				_slotList[i].gameObject.SetActive(true);
			}

			_slotList[i].Setup(_slotDataList[_curLastSlot], _scrollCam);
			++_curLastSlot;
		}

		// NGUI's drag camera multiplies movement by scale, so a y of 0 stops vertical dragging.
		if (MAX_VIEW_SLOT < _slotDataList.Count) {
			_scrollCam.scale.y = 1f;
		} else {
			_scrollCam.scale.y = 0f;
		}

		if (_slotList.Count <= SLOT_MAX) {
			CreateBasicSlot2();
		}

		// Hero data must be filtered and sorted before the cards are bound.
		UpdateSlotDataList();
		UpdateSlotList();

		if (false == _isReload) {
			// Initialize
			{
				// A leftover SpringPosition would keep moving the camera, so it is removed at once
				// before the camera is put back at the origin.
				if (null != _scrollCam) {
					SpringPosition pos = _scrollCam.GetComponent<SpringPosition>();
					if (null != pos) {
						DestroyImmediate(pos);
					}
				}
				_scrollCam.transform.localPosition = Vector3.zero;

				if (null != _scrollCam2) {
					SpringPosition pos2 = _scrollCam2.GetComponent<SpringPosition>();
					if (null != pos2) {
						DestroyImmediate(pos2);
					}
				}
				_scrollCam2.transform.localPosition = Vector3.zero;
			}
		}
		
		// Cleared here so that the next info reply counts as a fresh open, unless another dispatch
		// succeeds first.
		_isReload = false;
	}
	#endregion

	#region Guild_Support_Hero
	/// <summary>
	/// Builds the list of heroes that can be sent. It skips entries with a non-positive uid or
	/// table id, and entries with no table data. It also skips party members, heroes with a
	/// positive town_object_seq, and heroes with guild_dispatch_seq above 1. A guild_dispatch_seq
	/// of 0 or 1 is kept.
	/// </summary>
	private void UpdateSlotDataList() {
		if (null != HeroInven.Instance && null != HeroInven.Instance.InfoLists) {
			_slotDataList2.Clear();
			
			foreach (KeyValuePair<int, HeroInfo> item in HeroInven.Instance.InfoLists) {
				if (null != item.Value) {
					if (0 >= item.Value.uid || 0 >= item.Value.hero_table_id || null == item.Value.tableData) {
						continue;
					}

					if (true == item.Value.IsPartyMember() || 0 < item.Value.town_object_seq || 1 < item.Value.guild_dispatch_seq) {
						continue;
					}

					_slotDataList2.Add(item.Value);
				}
			}

			SortSlotDataList();
		}
	}

	/// <summary>
	/// Binds the hero cards in grid order from _curStartSlot2. A card is drawn in the dispatch
	/// state when its uid is in _dispatchHeroUIDs, and cards past the end of the data are hidden.
	/// </summary>
	private void UpdateSlotList() {
		// With no heroes the indices keep their old values, and every card is hidden below.
		if (0 < _slotDataList2.Count) {
			if (false == _isReload) {
				_curStartSlot2 = 0;
				_curLastSlot2 = 0;
			} else {
				_curLastSlot2 = _curStartSlot2;
			}
		}

		for (int i = 0; i < _slotList2.Count; ++i) {
			if (null != _slotList2[i]) {
				// Card i goes in column i % 3 and row i / 3. For example, i = 7 is placed at (1 ×
				// width, −2 × height).
				_slotList2[i].transform.localPosition = new Vector3((i % SLOT_VIEW_WIDTH) * _prefabWidth2, -1 * (i / SLOT_VIEW_WIDTH) * _prefabHeight2, 0f);
				if (_curLastSlot2 < _slotDataList2.Count) {
					if (null != _slotDataList2[_curLastSlot2]) {
						if (0 < _dispatchHeroUIDs.Count && _dispatchHeroUIDs.Contains(_slotDataList2[_curLastSlot2].uid)) {
							_slotList2[i].Setup(HeroUIConst.StateTypeCard.kGuildSupportDispatch, _slotDataList2[_curLastSlot2++], _scrollCam2);
						} else {
							_slotList2[i].Setup(HeroUIConst.StateTypeCard.kGuildSupportNormal, _slotDataList2[_curLastSlot2++], _scrollCam2);
						}
						_slotList2[i].gameObject.SetActive(true);
					} else {
						_slotList2[i].gameObject.SetActive(false);
					}
				} else {
					_slotList2[i].gameObject.SetActive(false);
				}
			}
		}

		// Below 6 heroes, two rows of 3, the grid cannot be dragged; at 6 or more it can.
		if (_slotDataList2.Count < SLOT_VIEW_WIDTH * SLOT_VIEW_HEIGHT) {
			_scrollCam2.scale.y = 0f;
		} else {
			_scrollCam2.scale.y = 1f;
		}
	}
	#endregion
	
	/// <summary>
	/// Virtual scrolling for both lists. When a camera passes a limit, it jumps back one row step.
	/// The row that scrolled out of view is destroyed and a new row is bound at the other end, so
	/// the picture stays put while the window moves. Each list moves by at most one row per
	/// direction per frame.
	/// </summary>
	void Update() {
		if (_curLastSlot < _slotDataList.Count) {
			// The limit is two row steps down. For example, with a step of 122 the limit is −244,
			// and a camera at −250 is moved to −128.
			if (-(_prefabHeight * SLOT_VIEW_HEIGHT) >= _scrollCam.transform.localPosition.y) {
				// These checks return from the whole Update, so the hero grid also skips this
				// frame.
				if (0 >= _slotList.Count || null == _slotDataList[_curLastSlot]) {
					return;
				}

				_scrollCam.transform.localPosition = new Vector3(0f, _scrollCam.transform.localPosition.y + _prefabHeight, 0f);

				// The top slot is destroyed and a new bottom slot is bound to the next member,
				// keeping the pool at the same size.
				Destroy(_slotList[0].gameObject);
				_slotList.RemoveAt(0);

				++_curStartSlot;

				GameObject bottomSlot = NGUITools.AddChild(_slotRoot, _slotPrefab);
				GuildSupportSlotUI bottomSlotUI = bottomSlot.GetComponent<GuildSupportSlotUI>();
				bottomSlotUI.Setup(_slotDataList[_curLastSlot], _scrollCam);
				_slotList.Add(bottomSlotUI);

				++_curLastSlot;

				for (int i = 0; i < _slotList.Count; ++i) {
					_slotList[i].transform.localPosition = new Vector3(0f, -1 * i * _prefabHeight, 0f);
				}
			}
		}

		// Scrolling back up: once the camera is at or above −step, it moves one step down. The
		// bottom slot is dropped and the member before _curStartSlot is put at the top. For
		// example, a camera at −100 with a step of 122 moves to −222.
		if (0 < _curStartSlot) {
			if (-_prefabHeight <= _scrollCam.transform.localPosition.y) {
				if (0 >= _slotList.Count || 0 >= _slotDataList.Count ||
					_curStartSlot - 1 >= _slotDataList.Count || null == _slotDataList[_curStartSlot - 1]) {
					return;
				}

				_scrollCam.transform.localPosition = new Vector3(0f, _scrollCam.transform.localPosition.y - _prefabHeight, 0f);

				Destroy(_slotList[_slotList.Count - 1].gameObject);
				_slotList.RemoveAt(_slotList.Count - 1);

				--_curLastSlot;
				--_curStartSlot;

				GameObject topSlot = NGUITools.AddChild(_slotRoot, _slotPrefab);
				GuildSupportSlotUI topSlotUI = topSlot.GetComponent<GuildSupportSlotUI>();
				topSlotUI.Setup(_slotDataList[_curStartSlot], _scrollCam);
				_slotList.Insert(0, topSlotUI);

				for (int i = 0; i < _slotList.Count; ++i) {
					if (null != _slotList[i]) {
						_slotList[i].transform.localPosition = new Vector3(0f, -1 * i * _prefabHeight, 0f);
					}
				}
			}
		}

		// Rows are counted with a ceiling. For example, 12 bound cards make row 4; 14 heroes make
		// 5 rows, so there are more rows to load.
		int curLastLine = (int)(Math.Ceiling(_curLastSlot2 / (double)SLOT_VIEW_WIDTH));
		int totalLine = (int)(Math.Ceiling(_slotDataList2.Count / (double)SLOT_VIEW_WIDTH));
		if (curLastLine < totalLine) {
			if (-(_prefabHeight2 * SLOT_VIEW_HEIGHT) >= _scrollCam2.transform.localPosition.y) {
				_scrollCam2.transform.localPosition = new Vector3(0f, _scrollCam2.transform.localPosition.y + _prefabHeight2, 0f);
				// One row of SLOT_VIEW_WIDTH cards is dropped from the front. A new card is added
				// only while heroes remain, so near the end the pool can shrink below SLOT_MAX.
				for (int i = 0; i < SLOT_VIEW_WIDTH; ++i) {
					Destroy(_slotList2[0].gameObject);
					_slotList2.RemoveAt(0);

					++_curStartSlot2;

					if (_curLastSlot2 < _slotDataList2.Count && null != _slotDataList2[_curLastSlot2]) {
						GameObject newSlot = NGUITools.AddChild(_slotRoot2, _slotPrefab2);
						HeroUISlotHero newSlotUI = newSlot.GetComponent<HeroUISlotHero>();
						newSlotUI.gameObject.SetActive(true);

						if (0 < _dispatchHeroUIDs.Count && _dispatchHeroUIDs.Contains(_slotDataList2[_curLastSlot2].uid)) {
							newSlotUI.Setup(HeroUIConst.StateTypeCard.kGuildSupportDispatch, _slotDataList2[_curLastSlot2], _scrollCam2);
						} else {
							newSlotUI.Setup(HeroUIConst.StateTypeCard.kGuildSupportNormal, _slotDataList2[_curLastSlot2], _scrollCam2);
						}

						_slotList2.Add(newSlotUI);

						++_curLastSlot2;
					}
				}

				for (int i = 0; i < _slotList2.Count; ++i) {
					if (null != _slotList2[i]) {
						_slotList2[i].transform.localPosition = new Vector3((i % SLOT_VIEW_WIDTH) * _prefabWidth2, -1 * (i / SLOT_VIEW_WIDTH) * _prefabHeight2, 0f);
					}
				}
			}
		}

		// A ceiling is used, so a start of 1 to 3 counts as row 1 and allows a step back.
		int curStartLine = (int)(Math.Ceiling(_curStartSlot2 / (double)SLOT_VIEW_WIDTH));
		if (0 < curStartLine) {
			if (-_prefabHeight2 <= _scrollCam2.transform.localPosition.y) {
				_scrollCam2.transform.localPosition = new Vector3(0f, _scrollCam2.transform.localPosition.y - _prefabHeight2, 0f);				
				for (int i = 0; i < SLOT_VIEW_WIDTH; ++i) {
					// Up to three earlier heroes are added to the front, one at a time. Each
					// addition that pushes the pool past SLOT_MAX drops the last card and moves
					// _curLastSlot2 back. For example, start 3 and last 15 with 12 cards become
					// start 0 and last 12.
					if (0 < _curStartSlot2 && _curStartSlot2 < _slotDataList2.Count && null != _slotDataList2[_curStartSlot2 - 1]) {
						--_curStartSlot2;

						GameObject newSlot = NGUITools.AddChild(_slotRoot2, _slotPrefab2);
						HeroUISlotHero newSlotUI = newSlot.GetComponent<HeroUISlotHero>();
						newSlotUI.gameObject.SetActive(true);

						if (0 < _dispatchHeroUIDs.Count && _dispatchHeroUIDs.Contains(_slotDataList2[_curStartSlot2].uid)) {
							newSlotUI.Setup(HeroUIConst.StateTypeCard.kGuildSupportDispatch, _slotDataList2[_curStartSlot2], _scrollCam2);
						} else {
							newSlotUI.Setup(HeroUIConst.StateTypeCard.kGuildSupportNormal, _slotDataList2[_curStartSlot2], _scrollCam2);
						}

						_slotList2.Insert(0, newSlotUI);

						if (_slotList2.Count > SLOT_MAX) {
							Destroy(_slotList2[_slotList2.Count - 1].gameObject);
							_slotList2.RemoveAt(_slotList2.Count - 1);

							--_curLastSlot2;
						}
					}
				}

				for (int i = 0; i < _slotList2.Count; ++i) {
					if (null != _slotList2[i]) {
						_slotList2[i].transform.localPosition = new Vector3((i % SLOT_VIEW_WIDTH) * _prefabWidth2, -1 * (i / SLOT_VIEW_WIDTH) * _prefabHeight2, 0f);
					}
				}
			}
		}
	}

	#region Guild_Support_Hero
	/// <summary>
	/// Sorts the hero list by the key in _sortState and its direction, reversing by swapping the
	/// comparer's arguments. The other key's arrow is only turned to match its state; ties follow
	/// the comparer's fixed chain. Lists with fewer than two heroes, arrows included, are left as
	/// they are.
	/// </summary>
	private void SortSlotDataList() {
		if (null != _slotDataList2 && 1 < _slotDataList2.Count) {
			if (SORT_GRADE == _sortState) {
				if (SORT_GRADE == _sortGradeState) {
					// 등급
					_slotDataList2.Sort((x, y) => HeroSortGrade(x, y));
					if (null != _sprSortDirections && 0 < _sprSortDirections.Length && null != _sprSortDirections[0]) {
						_sprSortDirections[0].transform.rotation = Quaternion.Euler(Vector3.zero);
					}
				} else if (SORT_GRADE_REVERT == _sortGradeState) {
					// 등급 - Revert
					_slotDataList2.Sort((x, y) => HeroSortGrade(y, x));
					if (null != _sprSortDirections && 0 < _sprSortDirections.Length && null != _sprSortDirections[0]) {
						Vector3 rot = new Vector3(0f, 180f, 0f);
						_sprSortDirections[0].transform.rotation = Quaternion.Euler(rot);
					}
				}

				if (SORT_LEVEL == _sortLevelState) {
					// 등급이 동일한 경우 레벨 순
					if (null != _sprSortDirections && 1 < _sprSortDirections.Length && null != _sprSortDirections[1]) {
						_sprSortDirections[1].transform.rotation = Quaternion.Euler(Vector3.zero);
					}
				} else if (SORT_LEVEL_REVERT == _sortLevelState) {
					// 등급이 동일한 경우 레벨 순 - Revert
					if (null != _sprSortDirections && 1 < _sprSortDirections.Length && null != _sprSortDirections[1]) {
						Vector3 rot = new Vector3(0f, 180f, 0f);
						_sprSortDirections[1].transform.rotation = Quaternion.Euler(rot);
					}
				}
			} else if (SORT_LEVEL == _sortState) {
				if (SORT_LEVEL == _sortLevelState) {
					// 레벨
					_slotDataList2.Sort((x, y) => HeroSortLevel(x, y));
					if (null != _sprSortDirections && 1 < _sprSortDirections.Length && null != _sprSortDirections[1]) {
						_sprSortDirections[1].transform.rotation = Quaternion.Euler(Vector3.zero);
					}
				} else if (SORT_LEVEL_REVERT == _sortLevelState) {
					// 레벨 - Revert
					_slotDataList2.Sort((x, y) => HeroSortLevel(y, x));
					if (null != _sprSortDirections && 1 < _sprSortDirections.Length && null != _sprSortDirections[1]) {
						Vector3 rot = new Vector3(0f, 180f, 0f);
						_sprSortDirections[1].transform.rotation = Quaternion.Euler(rot);
					}
				}

				if (SORT_GRADE == _sortGradeState) {
					// 레벨이 동일한 경우 등급 순
					if (null != _sprSortDirections && 0 < _sprSortDirections.Length && null != _sprSortDirections[0]) {
						_sprSortDirections[0].transform.rotation = Quaternion.Euler(Vector3.zero);
					}
				} else if (SORT_GRADE_REVERT == _sortGradeState) {
					// 레벨이 동일한 경우 등급 순 - Revert
					if (null != _sprSortDirections && 0 < _sprSortDirections.Length && null != _sprSortDirections[0]) {
						Vector3 rot = new Vector3(0f, 180f, 0f);
						_sprSortDirections[0].transform.rotation = Quaternion.Euler(rot);
					}
				}
			} else {
				// Default
				_slotDataList2.Sort((x, y) => HeroSortGrade(x, y));
				if (null != _sprSortDirections && 0 < _sprSortDirections.Length && null != _sprSortDirections[0]) {
					_sprSortDirections[0].transform.rotation = Quaternion.Euler(Vector3.zero);
				}

				if (null != _sprSortDirections && 1 < _sprSortDirections.Length && null != _sprSortDirections[1]) {
					_sprSortDirections[1].transform.rotation = Quaternion.Euler(Vector3.zero);
				}
			}
		}
	}

	/// <summary>
	/// Orders heroes by grade, then enchant, then level, then hero_table_id, with higher values
	/// first. It returns 0 only when all four are equal, and 1 if either hero or its table data is
	/// null. For example, equal grade and enchant with levels 40 and 50 return 1, so the level-50
	/// hero comes first.
	/// </summary>
	private int HeroSortGrade(HeroInfo src, HeroInfo dest) {
		if (null != src && null != src.tableData && null != dest && null != dest.tableData) {
			if (src.tableData.Grade > dest.tableData.Grade) {
				return -1;
			} else if (src.tableData.Grade == dest.tableData.Grade) {
				if (src.enchant > dest.enchant) {
					return -1;
				} else if (src.enchant == dest.enchant) {
					// 강화도가 동일한 경우 레벨 순
					if (src.level > dest.level) {
						return -1;
					} else if (src.level == dest.level) {
						// 레벨이 동일한 경우 Table ID 순
						if (src.hero_table_id > dest.hero_table_id) {
							return -1;
						} else if (src.hero_table_id == dest.hero_table_id) {
							// Table ID가 동일한 경우 순으로
							return 0;
						}
					}
				}
			}
		}

		return 1;
	}

	/// <summary>
	/// The same chain as HeroSortGrade, but in the order level, enchant, grade, hero_table_id, with
	/// higher values first and 1 for null input.
	/// </summary>
	private int HeroSortLevel(HeroInfo src, HeroInfo dest) {
		if (null != src && null != src.tableData && null != dest && null != dest.tableData) {
			if (src.level > dest.level) {
				return -1;
			} else if (src.level == dest.level) {
				// 레벨이 동일한 경우 강화 순
				if (src.enchant > dest.enchant) {
					return -1;
				} else if (src.enchant == dest.enchant) {
					if (src.tableData.Grade > dest.tableData.Grade) {
						return -1;
					} else if (src.tableData.Grade == dest.tableData.Grade) {
						// 등급이 동일한 경우 Table ID 순
						if (src.hero_table_id > dest.hero_table_id) {
							return -1;
						} else if (src.hero_table_id == dest.hero_table_id) {
							// Table ID가 동일한 경우 순으로
							return 0;
						}
					}
				}
			}
		}

		return 1;
	}
	#endregion

	/// <summary>
	/// Passes through to the own slot, and returns −1 when there is none; a set with no own slot is
	/// ignored.
	/// </summary>
	public int MyDispatchBuildingUID {
		get {
			if (null != _slotMyself) {
				return _slotMyself.DispatchBuildingUID;
			}

			return -1;
		}
		set {
			if (null != _slotMyself) {
				_slotMyself.DispatchBuildingUID = value;
			}
		}
	}

	/// <summary>
	/// Returns false while nothing is selected, so an empty uid never matches.
	/// </summary>
	public bool IsSelectSlot(string slotUID) {
		if (false == string.IsNullOrEmpty(_selectSlot.slot_uid)) {
			return _selectSlot.slot_uid.Equals(slotUID);
		}
		
		return false;
	}

	/// <summary>
	/// Looks up the member by uid in _slotDataList and highlights only the pooled slot showing that
	/// uid. An unknown uid clears the selected uid and leaves the index at −1, then reports 19. An
	/// empty uid or an empty pool reports 18.
	/// </summary>
	public void SelectSlot(string slotUID) {
		if (false == string.IsNullOrEmpty(slotUID) && null != _slotList && 0 < _slotList.Count) {
			_selectSlot.slot_idx = _slotDataList.FindIndex(data => null != data && data.member_uid.Equals(slotUID));
			if (0 <= _selectSlot.slot_idx) {
				_selectSlot.slot_uid = slotUID;

				for (int i = 0; i < _slotList.Count; ++i) {
					if (null != _slotList[i]) {
						if (slotUID.Equals(_slotList[i].GetSlotUID())) {
							_slotList[i].ShowSelectImg();
						} else {
							_slotList[i].HideSelectImg();
						}
					}
				}
			} else {
				_selectSlot.slot_uid = string.Empty;
				ClientError(19);
			}
		} else {
			ClientError(18);
		}
	}

	#region Guild_Support_Hero
	/// <summary>
	/// Opens the confirm dialog only if the selected member's slot has a free place: heroes null,
	/// fewer than two entries, or either of the first two null. A full slot does nothing. With no
	/// valid selection, error 16 is shown only when there are members to choose from.
	/// </summary>
	public void OnClickHeroCard(int heroUID) {
		if (0 < heroUID) {
			if (0 <= _selectSlot.slot_idx && _slotDataList.Count > _selectSlot.slot_idx && null != _slotDataList[_selectSlot.slot_idx]) {
				if (null == _slotDataList[_selectSlot.slot_idx].heroes || _slotDataList[_selectSlot.slot_idx].heroes.Length < 2 ||
					null == _slotDataList[_selectSlot.slot_idx].heroes[0] || null == _slotDataList[_selectSlot.slot_idx].heroes[1]) {
					if (null != GuildSupportHeroConfirmUI.Instance) {
						GuildSupportHeroConfirmUI.Instance.Setup(heroUID, _slotDataList[_selectSlot.slot_idx].member_name);
					} else {
						ClientError(17);
					}
				}
			} else if (0 < _slotDataList.Count) {
				ClientError(16);
			}
		} else {
			ClientError(15);
		}
	}

	/// <summary>
	/// Builds the full two-entry content of the selected member's slot: the new hero goes into an
	/// empty place, and a hero already there is resent with its own uid. Its target is the member
	/// when the local user dispatched it, and its recorded dispatcher otherwise. A full slot
	/// reports 14 and sends nothing.
	/// </summary>
	public void OnClickSupportConfirm(int heroUID) {
		if (0 < heroUID && 0 <= _selectSlot.slot_idx && _selectSlot.slot_idx < _slotDataList.Count && null != _slotDataList[_selectSlot.slot_idx] &&
			null != ClientSocket.Instance && null != ClientSocket.Instance._loginResult) {
			C2S_Guild_Support_Dispatch.DispatchData[] dispatchDatas = new C2S_Guild_Support_Dispatch.DispatchData[2];

			if (null != _slotDataList[_selectSlot.slot_idx].heroes) {
				if (1 < _slotDataList[_selectSlot.slot_idx].heroes.Length) {
					// Place 0 is empty: the new hero takes entry 0, and a hero in place 1 is kept
					// as entry 1.
					if (null == _slotDataList[_selectSlot.slot_idx].heroes[0]) {
						// 0 Empty
						dispatchDatas[0] = new C2S_Guild_Support_Dispatch.DispatchData();
						dispatchDatas[0].target_userid = _slotDataList[_selectSlot.slot_idx].member_uid;
						dispatchDatas[0].dispatch_hero_uid = heroUID;

						if (null != _slotDataList[_selectSlot.slot_idx].heroes[1]) {
							dispatchDatas[1] = new C2S_Guild_Support_Dispatch.DispatchData();
							// Only in case I dispatch new hero in this slot

							// Whose heroes is located in [1]
							dispatchDatas[1].target_userid = _slotDataList[_selectSlot.slot_idx].heroes[1].dispatch_member_uid;
							if (ClientSocket.Instance._loginResult.userID.Equals(_slotDataList[_selectSlot.slot_idx].heroes[1].dispatch_member_uid)) {
								// Mine
								dispatchDatas[1].target_userid = _slotDataList[_selectSlot.slot_idx].member_uid;
							} else {
								// Not Mine
								dispatchDatas[1].target_userid = _slotDataList[_selectSlot.slot_idx].heroes[1].dispatch_member_uid;
							}
							// hero uid is unchangeable
							dispatchDatas[1].dispatch_hero_uid = _slotDataList[_selectSlot.slot_idx].heroes[1].hero_uid;
						}
					} else if (null == _slotDataList[_selectSlot.slot_idx].heroes[1]) {
						// 1 Empty
						dispatchDatas[0] = new C2S_Guild_Support_Dispatch.DispatchData();
						// Only in case I dispatch new hero in this slot DispatchData[0]

						// Whose heroes is located in [0]
						if (ClientSocket.Instance._loginResult.userID.Equals(_slotDataList[_selectSlot.slot_idx].heroes[0].dispatch_member_uid)) {
							// Mine
							dispatchDatas[0].target_userid = _slotDataList[_selectSlot.slot_idx].member_uid;
						} else {
							// Not Mine
							dispatchDatas[0].target_userid = _slotDataList[_selectSlot.slot_idx].heroes[0].dispatch_member_uid;
						}
						// hero uid is unchangeable
						dispatchDatas[0].dispatch_hero_uid = _slotDataList[_selectSlot.slot_idx].heroes[0].hero_uid;

						// Place 1 is empty: the hero in place 0 is kept, and the new hero takes
						// entry 1.
						dispatchDatas[1] = new C2S_Guild_Support_Dispatch.DispatchData();
						dispatchDatas[1].target_userid = _slotDataList[_selectSlot.slot_idx].member_uid;
						dispatchDatas[1].dispatch_hero_uid = heroUID;
					} else {
						ClientError(14);
						return;
					}
				} else if (0 < _slotDataList[_selectSlot.slot_idx].heroes.Length) {
					// A one-place slot: the new hero takes entry 0 if it is empty, or is added as
					// entry 1 after the kept hero.
					if (null == _slotDataList[_selectSlot.slot_idx].heroes[0]) {
						// 0 Empty
						dispatchDatas[0] = new C2S_Guild_Support_Dispatch.DispatchData();
						dispatchDatas[0].target_userid = _slotDataList[_selectSlot.slot_idx].member_uid;
						dispatchDatas[0].dispatch_hero_uid = heroUID;
					} else {
						// 0 Filled
						dispatchDatas[0] = new C2S_Guild_Support_Dispatch.DispatchData();
						// Whose heroes is located in [0]
						if (ClientSocket.Instance._loginResult.userID.Equals(_slotDataList[_selectSlot.slot_idx].heroes[0].dispatch_member_uid)) {
							// Mine
							dispatchDatas[0].target_userid = _slotDataList[_selectSlot.slot_idx].member_uid;
						} else {
							// Not Mine
							dispatchDatas[0].target_userid = _slotDataList[_selectSlot.slot_idx].heroes[0].dispatch_member_uid;
						}
						// hero uid is unchangeable
						dispatchDatas[0].dispatch_hero_uid = _slotDataList[_selectSlot.slot_idx].heroes[0].hero_uid;

						dispatchDatas[1] = new C2S_Guild_Support_Dispatch.DispatchData();
						dispatchDatas[1].target_userid = _slotDataList[_selectSlot.slot_idx].member_uid;
						dispatchDatas[1].dispatch_hero_uid = heroUID;
					}
				} else {
					// No hero places, or a null heroes array: only entry 0 is sent, holding the
					// new hero.
					dispatchDatas[0] = new C2S_Guild_Support_Dispatch.DispatchData();
					dispatchDatas[0].target_userid = _slotDataList[_selectSlot.slot_idx].member_uid;
					dispatchDatas[0].dispatch_hero_uid = heroUID;
				}
			} else {
				dispatchDatas[0] = new C2S_Guild_Support_Dispatch.DispatchData();
				dispatchDatas[0].target_userid = _slotDataList[_selectSlot.slot_idx].member_uid;
				dispatchDatas[0].dispatch_hero_uid = heroUID;
			}

			// A successful reply sets _isReload and asks for the info again, so the rebuilt screen
			// keeps the selected member.
			Send_C2S_Guild_Support_Dispatch(dispatchDatas);
		} else {
			ClientError(13);
			return;
		}
	}
	#endregion

	#region Guild_Support_Request
	public void OnClickRequestSupport() {
		Send_C2S_Guild_Support_Request();
	}
	#endregion

	/// <summary>
	/// Puts the code into the localized client error text. The message box gets this GameObject and
	/// the method name "ErrorToClose".
	/// </summary>
	public void ClientError(int errorCode) {
		string msg = InGameMessageTable.GetPropertyFromLanguage("GuildSupport_ClientError");
		msg = string.Format(msg, errorCode);
		MessageBoxUI.Instance.PushMessageBox(msg, gameObject, this.GetType().GetMethod("ErrorToClose").Name);
	}

	/// <summary>
	/// Closes the support screen. If the top bar is in the support state, its back button does the
	/// work. Otherwise open support dialogs and this screen are hidden, GuildUI is shown, and the
	/// top bar is set to kGuildUI. With no top bar, the same steps run without it.
	/// </summary>
	public void ErrorToClose() {
		if (null != TopInfoUI.Instance) {
			if (TopInfoUI.TopInfoUIState.kGuildSupportUI == TopInfoUI.Instance._state) {
				TopInfoUI.Instance.OnBackButtonClick();
			} else {
				if (null != GuildSupportBuildingUI.Instance && GuildSupportBuildingUI.Instance.gameObject.activeSelf) {
					GuildSupportBuildingUI.Instance.Hide();
				}
				if (null != GuildSupportHeroInfoUI.Instance && GuildSupportHeroInfoUI.Instance.gameObject.activeSelf) {
					GuildSupportHeroInfoUI.Instance.Hide();
				}
				if (null != GuildSupportHeroConfirmUI.Instance && GuildSupportHeroConfirmUI.Instance.gameObject.activeSelf) {
					GuildSupportHeroConfirmUI.Instance.Hide();
				}

				Hide();

				if (null != GuildUI.Instance) {
					GuildUI.Instance.Show();
				}

				if (TopInfoUI.TopInfoUIState.kGuildUI != TopInfoUI.Instance._state) {
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildUI);
				}
			}
		} else {
			// 기존의 오류 처리대로 (Original Error Process)
			if (null != GuildSupportBuildingUI.Instance && GuildSupportBuildingUI.Instance.gameObject.activeSelf) {
				GuildSupportBuildingUI.Instance.Hide();
			}
			if (null != GuildSupportHeroInfoUI.Instance && GuildSupportHeroInfoUI.Instance.gameObject.activeSelf) {
				GuildSupportHeroInfoUI.Instance.Hide();
			}
			if (null != GuildSupportHeroConfirmUI.Instance && GuildSupportHeroConfirmUI.Instance.gameObject.activeSelf) {
				GuildSupportHeroConfirmUI.Instance.Hide();
			}

			Hide();

			if (null != GuildUI.Instance) {
				GuildUI.Instance.Show();
			}
		}
	}

	#region UIToggle Event
	/// <summary>
	/// Only the toggle being switched on sorts again. The window restarts at the first hero because
	/// _isReload is false here, and the camera is not moved.
	/// </summary>
	public void OnClickSortRank() {
		if (null != _tglSorts && 0 < _tglSorts.Length && null != _tglSorts[0] && _tglSorts[0].value) {
			_sortState = SORT_GRADE;
			SortSlotDataList();
			UpdateSlotList();
		}
	}

	/// <summary>
	/// Flips the grade direction and sorts again, even if level is the first key; then only the
	/// arrow changes and ties keep the comparer's order.
	/// </summary>
	public void OnClickSortRankRe() {
		if (SORT_GRADE == _sortGradeState) {
			_sortGradeState = SORT_GRADE_REVERT;
		} else {
			_sortGradeState = SORT_GRADE;
		}

		SortSlotDataList();
		UpdateSlotList();
	}

	public void OnClickSortlevel() {
		if (null != _tglSorts && 1 < _tglSorts.Length && null != _tglSorts[1] && _tglSorts[1].value) {
			_sortState = SORT_LEVEL;
			SortSlotDataList();
			UpdateSlotList();
		}
	}

	public void OnClickSortLevelRe() {
		if (SORT_LEVEL == _sortLevelState) {
			_sortLevelState = SORT_LEVEL_REVERT;
		} else {
			_sortLevelState = SORT_LEVEL;
		}

		SortSlotDataList();
		UpdateSlotList();
	}
	#endregion

	/// <summary>
	/// Starts with a null uid and index 0. Info replies fill it on a fresh open, and SelectSlot
	/// updates it.
	/// </summary>
	private class SelectSlotData {
		public string slot_uid;
		public int slot_idx;
	}
}
