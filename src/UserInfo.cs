/*
 * Keeps the client's copy of the player's account data, friend lists, events, costume inventory,
 * guild skills and content switches, fetched from the server and pushed out to whichever screens
 * are open. Each area follows one pattern: a Send_ method builds a C2S request and sends it
 * through ClientSocket, and the matching Recv_ handler, registered with PacketManager in Start,
 * deserializes the S2C reply into a field and refreshes the active screens. Other code reads the
 * stored data through the static Instance and its getters. A once-per-second coroutine counts down
 * charge timers held in this data and in other managers, and re-requests data when a timer reaches
 * zero.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UserInfo : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; the handlers and other classes reach the stored data
	/// through it.
	/// </summary>
	public static UserInfo Instance;
	//유저 정보 
	private S2C_UserInfo _info = new S2C_UserInfo();

	//내 친구 목록
	private S2C_FriendList _friendList = new S2C_FriendList();

	//추천 친구 목록 
	private S2C_RecommandFriendList _recommandFriendList = new S2C_RecommandFriendList();

	//친구 요청 받은 친구목록
	private S2C_FriendRequestList _friendRequestList = new S2C_FriendRequestList();

	//코스튬 인벤
	private S2C_Costume_Inven _costumeInven;

	//길드스킬 정보
	private S2C_Guild_Skill guild_skill = new S2C_Guild_Skill();

	//컨텐츠 스위치 정보
	private S2C_Contents_Switch _contentsSwitch;

	//수신완료 대기
	private bool _isUpdata;

	//이벤트 목록
	public S2C_Event_List _eventList;

	//친구의 현재 정렬 타입 
	private enum FriendSortType
	{
		kNone, //없음 
		kNameUp,//이름 오름차순
		kNameDown,//이름 내림차순
		kConnectTimeUp,//접속 시간 오름차순
		kConnectTimeDown//접속 시간 내림차순
	}
	/// <summary>
	/// Last order applied to the friend list. The comparers set it while a sort runs, and
	/// Recv_S2C_FriendList reuses it so a refreshed list keeps the order the player chose; kNone
	/// keeps the server order.
	/// </summary>
	private FriendSortType _friendSortType = FriendSortType.kNone;

	/// <summary>
	/// Unix epoch in UTC, the base that GetTime_t measures from.
	/// </summary>
	private readonly DateTime REFERENCE = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Selects how Recv_S2C_AttendEvent reacts: 0, as set by Attend_Event_Check, only toggles lobby
	/// elements, while any other value shows the attendance popup or a message.
	/// </summary>
	public int AttendEventCallType = 0;
	/// <summary>
	/// Blocks repeat attendance requests until a reply arrives; only Recv_S2C_AttendEvent clears
	/// it, and only for a non-null packet.
	/// </summary>
	private bool isWaitAttendEventRecv = false;

	//일일 보상 팝업창이 보이는지 검사
	public bool DailyRewardViewCheck = false;

	public S2C_UserInfo UserInfoData
	{
		get { return _info; }
	}

	public S2C_FriendList FriendList
	{
		get { return _friendList; }
	}

	public S2C_RecommandFriendList RecommandFriendList
	{
		get { return _recommandFriendList; }
	}

	public S2C_FriendRequestList FriendRequestList
	{
		get { return _friendRequestList; }
	}

	public S2C_Costume_Inven CostumeInven
	{
		get { return _costumeInven; }
	}

	public S2C_Guild_Skill Guild_Skill
	{
		set { guild_skill = value; }
		get { return guild_skill; }
	}

	/// <summary>
	/// False from SendUserInfo or Send_C2S_Contents_Switch until a reply is handled. Both requests
	/// share this flag, so either reply sets it true even while the other is still pending, and a
	/// user info reply with result 999 leaves it false.
	/// </summary>
	public bool IsUpdate
	{
		get { return _isUpdata; }
	}

	/// <summary>
	/// Only the first instance is stored and kept across scene loads; a later one leaves Instance
	/// unchanged.
	/// </summary>
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// Handlers must be registered before any reply of these types arrives; each packet type is
	/// routed to the method beside it. The countdown starts by name so that GetUserInfoRecv can
	/// stop and restart it with StopCoroutine(string), which stops only coroutines started by name.
	/// </summary>
	void Start()
	{
		PacketManager.Instance.AddPacket(PacketType.User_Info, GetUserInfoRecv);
		PacketManager.Instance.AddPacket(PacketType.Friend_List_Mine, Recv_S2C_FriendList);
		PacketManager.Instance.AddPacket(PacketType.Friend_List_Recommand, Recv_S2C_RecommandFriendList);
		PacketManager.Instance.AddPacket(PacketType.Friend_Request_List, Recv_S2C_FriendRequestList);
		PacketManager.Instance.AddPacket(PacketType.Friend_Request_Other, Recv_S2C_FriendRequest);
		PacketManager.Instance.AddPacket(PacketType.Friend_Request_Answer, Recv_S2C_FriendRequestAnswer);
		PacketManager.Instance.AddPacket(PacketType.Friend_Find, Recv_S2C_SearchFriend);
		PacketManager.Instance.AddPacket(PacketType.Event_List, Recv_S2C_EventList);
		PacketManager.Instance.AddPacket(PacketType.Event_Gather_List, Recv_S2C_Event_Gather_List);
		PacketManager.Instance.AddPacket(PacketType.Event_Gather_RankRewardList, Recv_S2C_Event_Gather_RankRewardList);
		PacketManager.Instance.AddPacket(PacketType.Costume_Inven, Recv_S2C_Costume_Inven);
		PacketManager.Instance.AddPacket(PacketType.Guild_Manage_Sync, Recv_S2C_Guild_Manage_Sync);
		PacketManager.Instance.AddPacket(PacketType.Guild_Skill, Recv_S2C_Guild_Skill);
		PacketManager.Instance.AddPacket(PacketType.Contents_Switch, Recv_S2C_Contents_Switch);
		PacketManager.Instance.AddPacket(PacketType.Attend_Event, Recv_S2C_AttendEvent);
		StartCoroutine("UpdatePP");
	}

	/// <summary>
	/// Clears the update flag before sending; GetUserInfoRecv sets it again once the reply has been
	/// applied.
	/// </summary>
	public void SendUserInfo()
	{
		_isUpdata = false;
		Debug.LogError("SendUserInfo()");
		CPacket send_packet = new CPacket();
		var packet = new C2S_UserInfo();
		send_packet.AddBsonPacket(packet, PacketType.User_Info);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	/// <summary>
	/// Replaces the stored user info with the reply, then refreshes each open screen that shows
	/// data from it. On result 999 it shows an error and returns early, leaving the new data stored
	/// but IsUpdate false and the countdown not restarted. Otherwise the server's charge time is
	/// copied into the countdown field that UpdatePP decrements.
	/// </summary>
	void GetUserInfoRecv(CPacket packet)
	{
		_info = packet.GetBsonPacket<S2C_UserInfo>();

		if (_info.result == 999)
		{
			MessageBoxUI.Instance.PushMessageBox("STOVE Cash Seaching ERROR :: 999");
			return;
		}

		//예외처리
		_info.adv_play_point_next_charge_seconds = (int)_info.adv_play_point_charge_time;


		if (TopInfoUI.Instance)
		{
			TopInfoUI.Instance.UpdateTopInfo();
		}

		if (ShopUI.Instance != null && ShopUI.Instance.gameObject.activeSelf)
		{
			ShopUI.Instance.UpdateTopInfo();
		}

		if (LoginMain.Instance)
		{
			LoginMain.Instance.OnRecvLoginInfo(LoginMain.LoginRecvInfoType.kUserInfo);
		}

		// Account level-up checks run only when both the lobby and the account screen exist.
		if (MainLobbyUI.Instance && AccountUI.Instance)
		{
			AccountUI.Instance.SetAdvAfterLevel();
			AccountUI.Instance.CheckAccountLevelUp();
		}

		if (HeroUIStateRandomLv.Instance != null && HeroUIStateRandomLv.Instance._ui != null &&
			HeroUIStateRandomLv.Instance._ui.gameObject.activeSelf)
		{
			HeroUIStateRandomLv.Instance._ui.UpdateGemWallet();
		}

		if (HeroSkillUpgradeUI.Instance && HeroSkillUpgradeUI.Instance.gameObject.activeInHierarchy)
		{
			HeroSkillUpgradeUI.Instance.UpdateUI();
		}

		if (GuardianUI.Instance != null && GuardianUI.Instance.gameObject.activeInHierarchy)
		{
			// Uses the first guardian level row's cost item: its icon is shown, and the point
			// label takes the save_point of the first town object whose MakeItem is that item. If
			// no town object matches, the label keeps its old text.
			GuardianLevelTableData gtd = Table<GuardianLevelTableData>.DataList[0];
			if (gtd != null)
			{
				ItemTableData itd = Table<ItemTableData>.GetProperty(gtd.CostItemID);
				GuardianUI.Instance._point_icon.spriteName = itd.IconID;
				for (int i = 0; i < TownInfo.Instance.TownInfoData.town_objects.Length; i++)
				{
					if (TownInfo.Instance.TownInfoData.town_objects[i].tableData.MakeItem == itd.ID)
					{
						GuardianUI.Instance._label_point.text = TownInfo.Instance.TownInfoData.town_objects[i].save_point.ToString();
						break;
					}
				}
			}
		}
		// Closes the guild manage and notice popups; with the guild shop open the guild info is
		// requested again, otherwise the lobby guild menu is shown again.
		// Recv_S2C_Guild_Manage_Sync reaches this path after a kick message.
		if (GuildMainUI.Instance != null && GuildMainUI.Instance.gameObject.activeSelf)
		{
			if (GuildManagePopup.Instance.gameObject.activeSelf)
			{
				GuildManagePopup.Instance.Hide();
			}
			if (GuildNoticePopup.Instance.gameObject.activeSelf)
			{
				GuildNoticePopup.Instance.Hide();
			}
			if (GuildMainUI.Instance._guildShop.gameObject.activeSelf)
			{
				GuildMainUI.Instance.Send_C2S_Guild_Info();
			}
			else
			{
				MainLobbyUI.Instance.ShowGuildMene();
			}
		}
		// Lets the adventure quest screen stop waiting for this reply.
		if (AdvQuestUI.Instance != null)
		{
			AdvQuestUI.Instance.isWait_Recv_UserInfo = false;
		}

		// Hero management refresh runs only when that tab is the current management screen; the
		// inventory caps are checked before the lists are rebuilt.
		if (HeroManageUI.Instance && ManagementUI.Instance && ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroManageUI)
		{
			HeroManageUI.Instance.CheckMaxHeroInven();
			HeroManageUI.Instance.CheckMaxEquipInven();
			HeroManageUI.Instance.UpdateHeroList();
			HeroManageUI.Instance.RefreshItemList();
		}

		// Restarting resets the one-second tick, so the new countdown loses its first second a
		// full second after the reply.
		_isUpdata = true;
		StopCoroutine("UpdatePP");
		StartCoroutine("UpdatePP");
	}

	/// <summary>
	/// Ticks once a second while the object lives. Each tick subtracts one from the adventure
	/// play-point countdown and, on the step that reaches zero, asks for fresh user info, whose
	/// reply restarts this loop with a new countdown; a value of 0 or below stays put, so the
	/// request is not repeated. Town battle and arena countdowns, held by TownInfo and
	/// PvpArenaManager, tick only while their screens show, and the area boss shard timers tick
	/// down to 0.
	/// </summary>
	IEnumerator UpdatePP()
	{
		while (true)
		{
			if (_info.adv_play_point_next_charge_seconds > 0)
			{
				_info.adv_play_point_next_charge_seconds--;
				if (_info.adv_play_point_next_charge_seconds == 0)
				{
					SendUserInfo();
				}
			}
			if (!string.IsNullOrEmpty(Application.loadedLevelName) && LoadingUI.Instance != null)
			{
				// Town battle time counts only in the castle_lobby scene or one of the listed
				// castle states of the top bar; elsewhere it stays frozen until the next battle
				// info reply.
				if (Application.loadedLevelName == "castle_lobby" ||
					(TopInfoUI.Instance != null &&
					(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleBattleReadyUI ||
					TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleMissionUI ||
					TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleEnemyInfoUI ||
					TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleMissionEnemyInfoUI ||
					TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kGoblinCasltleEnemyInfoUI)))
				{
					if (TownInfo.Instance.TownBattleInfoData != null &&
						TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds > 0)
					{
						TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds--;
						if (TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds == 0)
						{
							TownInfo.Instance.Send_C2S_Town_Battle_Info();
						}
					}
				}
			}
			// Arena time counts only while the top bar is in the arena state; at zero the arena
			// info is requested again.
			if (TopInfoUI.Instance != null &&
				TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kPvpArena &&
				PvpArenaManager.Instance._pvpArenaInfo != null &&
				PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point_charge_time_seconds > 0)
			{
				PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point_charge_time_seconds--;
				if (PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point_charge_time_seconds == 0)
				{
					PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Info();
				}
			}

			//지역보스 재화회복
			if (_info.areaBossShard != null)
			{
				// Both shard timers stop at 0 and send no request from here.
				for (int i = 0; i < _info.areaBossShard.Length; i++ )
				{
					if (_info.areaBossShard[i].next_boss_time > 0)
					{
						_info.areaBossShard[i].next_boss_time--;
					}
					if (_info.areaBossShard[i].next_normal_time > 0)
					{
						_info.areaBossShard[i].next_normal_time--;
					}
				}
			}

			yield return new WaitForSeconds(1f);
		}

	}

    //UTC 기반 t 타임 얻기
	public long GetTime_t()
	{
		// Whole seconds since the Unix epoch, truncated toward zero; e.g. 90.7 seconds past it
		// gives 90.
		return (long)(DateTime.Now.ToUniversalTime() - REFERENCE).TotalSeconds;
	}

	public void Send_C2S_FriendList()
	{
		CPacket send_packet = new CPacket();
		var packet = new C2S_FriendList();
		send_packet.AddBsonPacket(packet, PacketType.Friend_List_Mine);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	/// <summary>
	/// Stores the list and, if a sort was chosen earlier and the list is not empty, applies that
	/// same order before refreshing the friend and present screens.
	/// </summary>
	void Recv_S2C_FriendList(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		_friendList = packet.GetBsonPacket<S2C_FriendList>();
		if (_friendSortType != FriendSortType.kNone &&
			_friendList != null && _friendList.friend_list != null && _friendList.friend_list.Length > 0)
		{
			switch (_friendSortType)
			{
			case FriendSortType.kNameUp:
				Array.Sort(_friendList.friend_list, SortNameUp);
				break;
			case FriendSortType.kNameDown:
				Array.Sort(_friendList.friend_list, SortNameDown);
				break;
			case FriendSortType.kConnectTimeUp:
				Array.Sort(_friendList.friend_list, SortConnectTimeUp);
				break;
			case FriendSortType.kConnectTimeDown:
				Array.Sort(_friendList.friend_list, SortConnectTimeDown);
				break;
			}
		}
		if (GameFriendUI.Instance && GameFriendUI.Instance.gameObject.activeSelf)
		{
			GameFriendUI.Instance.UpdateSearchFriendList();
		}
		if (ShopUIPresentPanel.Instance && ShopUIPresentPanel.Instance.gameObject.activeSelf)
		{
			ShopUIPresentPanel.Instance.UpdateFriendList();
		}
	}

	public void Send_C2S_RecommandFriendList()
	{
		CPacket send_packet = new CPacket();
		var packet = new C2S_RecommandFriendList();
		send_packet.AddBsonPacket(packet, PacketType.Friend_List_Recommand);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	/// <summary>
	/// Replaces the whole recommendation object, including any search result that
	/// Recv_S2C_SearchFriend placed in find_friend_list.
	/// </summary>
	void Recv_S2C_RecommandFriendList(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		_recommandFriendList = packet.GetBsonPacket<S2C_RecommandFriendList>();

		if (FollowFriendUI.Instance && FollowFriendUI.Instance.gameObject.activeSelf)
		{
			FollowFriendUI.Instance.UpdateSearchFriendListUI();
		}
	}

	public void Send_C2S_FriendRequestList()
	{
		CPacket send_packet = new CPacket();
		var packet = new C2S_FriendRequestList();
		send_packet.AddBsonPacket(packet, PacketType.Friend_Request_List);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_FriendRequestList(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		_friendRequestList = packet.GetBsonPacket<S2C_FriendRequestList>();

		if (FollowFriendUI.Instance && FollowFriendUI.Instance.gameObject.activeSelf)
		{
			FollowFriendUI.Instance.UpdateWaitAnswerFriendListUI();
		}
	}

	/// <summary>
	/// Maps the request result to a localized message; the first five outcomes use the
	/// request-friend message box with an empty appended string, and the others a plain box. A
	/// result outside the listed cases shows nothing.
	/// </summary>
	void Recv_S2C_FriendRequest(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		S2C_FriendRequest recvMessage = packet.GetBsonPacket<S2C_FriendRequest>();
		bool addMessageMode = false;
		string appendPropertyString = string.Empty;
		switch ((FriendRequestResult)recvMessage.result)
		{
		case FriendRequestResult.kSuccess:
			MessageBoxUI.Instance.PushMessageBoxForRequestFriend(addMessageMode,
				InGameMessageTable.GetPropertyFromLanguage("FriendRequestResult.kSuccess"), appendPropertyString);
			break;
		case FriendRequestResult.kGameFriendFull:
			MessageBoxUI.Instance.PushMessageBoxForRequestFriend(addMessageMode,
				InGameMessageTable.GetPropertyFromLanguage("FriendRequestResult.kGameFriendFull"), appendPropertyString);
			break;
		case FriendRequestResult.kAlreadyRequest:
			MessageBoxUI.Instance.PushMessageBoxForRequestFriend(addMessageMode,
				InGameMessageTable.GetPropertyFromLanguage("FriendRequestResult.kAlreadyRequest"), appendPropertyString);
			break;
		case FriendRequestResult.kWaitRequestLock:
			MessageBoxUI.Instance.PushMessageBoxForRequestFriend(addMessageMode,
				InGameMessageTable.GetPropertyFromLanguage("FriendRequestResult.kWaitRequestLock"), appendPropertyString);
			break;
		case FriendRequestResult.kAlreadyRequestListUser:
			MessageBoxUI.Instance.PushMessageBoxForRequestFriend(addMessageMode,
				InGameMessageTable.GetPropertyFromLanguage("FriendRequestResult.kAlreadyRequestListUser"), appendPropertyString);
			break;
		case FriendRequestResult.kAlreadyFriend:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FriendRequestResult.kAlreadyFriend"));
			break;
		//상대방 친구 요청 대기 리스트 최대
		case FriendRequestResult.kMaxProposeWait:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FriendRequestResult.kMaxProposeWait"));
			break;
		//상대방 리스트가 꽉 차 있는 경우
		case FriendRequestResult.kTargetUserFriendFull:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FriendRequestAnswerResult.kMaxProposeWait"));
			break;
		}
	}

	/// <summary>
	/// Reads the reply as S2C_FriendRequest and reads its result as a FriendRequestAnswerResult. On
	/// success the pending request list is fetched again so the answered request drops out, and the
	/// friend screen's new sign is lit.
	/// </summary>
	public void Recv_S2C_FriendRequestAnswer(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		var recvMessage = packet.GetBsonPacket<S2C_FriendRequest>();
		switch ((FriendRequestAnswerResult)recvMessage.result)
		{
		case FriendRequestAnswerResult.kSuccess:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FriendRequestAnswerResult.kSuccess"));
			Instance.Send_C2S_FriendRequestList();
			if (FriendUI.Instance != null && FriendUI.Instance.gameObject.activeSelf)
			{
				FriendUI.Instance.EnableFriendNewSign();
			}
			break;
		case FriendRequestAnswerResult.kGameFriendFull:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FriendRequestAnswerResult.kGameFriendFull"));
			break;
		case FriendRequestAnswerResult.kAlreadyFriend:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FriendRequestAnswerResult.kAlreadyFriend"));
			break;
		case FriendRequestAnswerResult.kRefusalSuccess:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FriendRequestAnswerResult.kRefusalSuccess"));
			break;
		//친구 요청 대기 리스트 최대
		case FriendRequestAnswerResult.kMaxProposeWait:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("FriendRequestAnswerResult.kMaxProposeWait"));
			break;
		}
	}

	/// <summary>
	/// Handles a user search reply; for a null packet it does nothing beyond hiding the connect
	/// screen.
	/// </summary>
	public void Recv_S2C_SearchFriend(CPacket packet)
	{
		if (ConnectUI.Instance != null)
		{
			ConnectUI.Instance.Hide();
		}

		if (packet != null)
		{
			var recvMessage = packet.GetBsonPacket<S2C_FriendFind>();
			switch ((FriendFindResult)recvMessage.result)
			{
			case FriendFindResult.kSuccess:
				// A found user replaces the recommendation list with a single entry, and only
				// while the follow-friend screen is open; otherwise the result is dropped.
				if (FollowFriendUI.Instance && FollowFriendUI.Instance.gameObject.activeSelf &&
					recvMessage != null && recvMessage.friend_data != null)
				{
					if (_recommandFriendList == null)
					{
						_recommandFriendList = new S2C_RecommandFriendList();
					}

					_recommandFriendList.find_friend_list = null;
					_recommandFriendList.find_friend_list = new FriendInfo[1];
					_recommandFriendList.find_friend_list[0] = recvMessage.friend_data;
					FollowFriendUI.Instance.UpdateSearchFriendListUI();
				}
				break;
			// For an existing friend the reply becomes an action: with the friend screen open, a
			// friend request for that uid is sent, else with the shop open a present goes to that
			// user.
			case FriendFindResult.kAlreadyFriend:
				//이미 친구 이다. 친구 요청을 보내버리자.
				if (FriendUI.Instance.gameObject.activeSelf)
				{
					CPacket send_packet = new CPacket();
					var packet2 = new C2S_FriendRequest();
					packet2.friend_request_user_uid = recvMessage.friend_data.user_uid;
					send_packet.AddBsonPacket(packet2, PacketType.Friend_Request_Other);
					ClientSocket.Instance.SendPacketWaitRequest(send_packet);
				}
				else if (ShopUI.Instance.gameObject.activeSelf)
				{
					ShopUI.Instance.OnClickSendPresent(recvMessage.friend_data);
				}
				break;
			case FriendFindResult.kNotFound:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUISearchFail"));
				break;
			case FriendFindResult.kUnKnownErr:
				MessageBoxUI.Instance.PushMessageBox("UnknownErr : 99");
				break;
			}
			//검색이 완료 되었으니 검색창 바꾸자!
			if (FollowFriendUI.Instance != null && FollowFriendUI.Instance._input_SearchFriend != null)
			{
				// The search box is cleared for every result.
				FollowFriendUI.Instance._input_SearchFriend.value = string.Empty;
			}
		}
	}

	/// <summary>
	/// Removes the first entry whose uid equals uid, then refreshes the recommendation screen. The
	/// remaining entries are copied around the removed index into an array one shorter; e.g.
	/// removing index 1 from [a, b, c] copies a, then c, giving [a, c]. When the last entry goes
	/// the list becomes null, not empty, and an unknown uid leaves the list as it was.
	/// </summary>
	public void RecommandFriendListDeleteUser(string uid)
	{
		if (_recommandFriendList != null && _recommandFriendList.find_friend_list != null)
		{
			bool removeMode = false;
			int removeIndex = -1;
			for (int i = 0; i < _recommandFriendList.find_friend_list.Length; i++)
			{
				if (_recommandFriendList.find_friend_list[i].user_uid != null && _recommandFriendList.find_friend_list[i].user_uid.Equals(uid))
				{
					Array.Clear(_recommandFriendList.find_friend_list, i, 1);
					removeIndex = i;
					removeMode = true;
					break;
				}
			}
			if (removeMode == true && removeIndex > -1)
			{
				FriendInfo[] newList = new FriendInfo[_recommandFriendList.find_friend_list.Length - 1];
				if (_recommandFriendList.find_friend_list.Length > 1)
				{
					Array.Copy(_recommandFriendList.find_friend_list, 0, newList, 0, removeIndex);
					Array.Copy(_recommandFriendList.find_friend_list, removeIndex + 1, newList, removeIndex, _recommandFriendList.find_friend_list.Length - removeIndex - 1);
				}
				else
				{
					_recommandFriendList.find_friend_list = new FriendInfo[0];
				}
				_recommandFriendList.find_friend_list = null;
				if (newList.Length > 0)
				{
					_recommandFriendList.find_friend_list = newList;
				}
			}
			if (FollowFriendUI.Instance && FollowFriendUI.Instance.gameObject.activeSelf)
			{
				FollowFriendUI.Instance.UpdateSearchFriendListUI();
			}
		}
	}

	/// <summary>
	/// Same removal as RecommandFriendListDeleteUser, applied to the pending request list, followed
	/// by a refresh of the waiting-answer screen.
	/// </summary>
	public void RequestFriendListDeleteUser(string uid)
	{
		if (_friendRequestList != null && _friendRequestList.friend_request_list != null)
		{
			bool removeMode = false;
			int removeIndex = -1;
			for (int i = 0; i < _friendRequestList.friend_request_list.Length; i++)
			{
				if (_friendRequestList.friend_request_list[i].user_uid.Equals(uid))
				{
					Array.Clear(_friendRequestList.friend_request_list, i, 1);
					removeIndex = i;
					removeMode = true;
					break;
				}
			}
			if (removeMode == true && removeIndex > -1)
			{
				FriendInfo[] newList = new FriendInfo[_friendRequestList.friend_request_list.Length - 1];
				if (_friendRequestList.friend_request_list.Length > 1)
				{
					Array.Copy(_friendRequestList.friend_request_list, 0, newList, 0, removeIndex);
					Array.Copy(_friendRequestList.friend_request_list, removeIndex + 1, newList, removeIndex, _friendRequestList.friend_request_list.Length - removeIndex - 1);
				}
				else
				{
					_friendRequestList.friend_request_list = new FriendInfo[0];
				}
				_friendRequestList.friend_request_list = null;
				if (newList.Length > 0)
				{
					_friendRequestList.friend_request_list = newList;
				}
			}
			if (FollowFriendUI.Instance && FollowFriendUI.Instance.gameObject.activeSelf)
			{
				FollowFriendUI.Instance.UpdateWaitAnswerFriendListUI();
			}
		}
	}

	public string getAccountLevelIconName()
	{
		// Account levels start at 1, so level n reads table row n - 1; e.g. level 5 uses
		// DataList[4].
		return Table<AccountLevelTableData>.DataList[(int)Instance.UserInfoData.accountInfo.level - 1].LevelIcon;
	}

	/// <summary>
	/// The VIP grade is the enchant value of the VIP item; without one the grade is 0.
	/// </summary>
	public int GetVipGrade()
	{
		ItemInfo vipItem = ItemInven.Instance.GetVipItem();
		if (vipItem != null)
		{
			return vipItem.enchant;
		}
		//vip 없는 경우 
		return 0;
	}

	public string GetVipExpireTime()
	{
		ItemInfo vipItem = ItemInven.Instance.GetVipItem();
		if (vipItem != null)
		{
			// expire_time is passed to GameUtil's formatter as seconds remaining.
			return GameUtil.GetTimeString((int)vipItem.expire_time);
		}
		//vip 없는 경우 
		return string.Empty;
	}
	public int GetVipExpireTimeDay()
	{
		ItemInfo vipItem = ItemInven.Instance.GetVipItem();
		if (vipItem != null)
		{
			// expire_time is read as seconds, floored to whole days and capped at 29; e.g. 200,000
			// seconds gives 2, and 40 days gives 29.
			int day = (int)Mathf.Floor(vipItem.expire_time / (3600f * 24));
			if (day >= 30)
			{
				day = 29;
			}
			return day;
		}
		//vip 없는 경우 
		return 0;
	}

	/// <summary>
	/// Without a VIP item the grade 0 row is used, so callers get the base values instead of a
	/// missing row.
	/// </summary>
	public VipTableData GetVipTableData()
	{
		VipTableData vipHeaderData = null;
		ItemInfo vipItem = ItemInven.Instance.GetVipItem();
		if (vipItem == null)
		{
			vipHeaderData = VipTable.GetPropertyFromGrade(0);
		}
		else
		{
			vipHeaderData = VipTable.GetPropertyFromGrade(vipItem.enchant);
		}
		return vipHeaderData;
	}

	public int GetAutoChargeMaxKey()
	{
		int maxValue = _info.adv_play_point_max;
		return maxValue;
	}
	public int GetAutoChargeMaxTownBattleTicket()
	{
		int maxValue = Table<GlobalTableData>.GetProperty("PlunderTicketGiveMax").Note;
		return maxValue;
	}
	public int GetAutoChargeMaxPvpTeamTicket()
	{
		// Free team-match tickets are the global base plus the VIP row's bonus; e.g. a base of 5
		// and a bonus of 2 gives 7.
		int maxValue = Table<GlobalTableData>.GetProperty("TeamMatchTicketGiveMax").Note + Instance.GetVipTableData().AddTeamMatchTicketCount;
		return maxValue;
	}
	public int GetAutoChargeMaxPvpArenTicket()
	{
		// Same sum for arena tickets: the global free count plus the VIP row's arena bonus.
		int maxValue = Table<GlobalTableData>.GetProperty("PvpArenaFreeTicketCount").Note + Instance.GetVipTableData().AddArenaTicketCount;
		return maxValue;
	}
	public bool IsAutoSkillFree()
	{
		// A negative AutoSkill value in the VIP row marks auto skill as free.
		if (GetVipTableData().AutoSkill < 0)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// 이벤트 리스트 요청함.
	/// 진행중인 이벤트가 있나 확인 할때 사용됨
	/// </summary>
	public void Send_C2S_Event_List()
	{
		CPacket send_packet = new CPacket();
		var packet = new C2S_Event_List();
		send_packet.AddBsonPacket(packet, PacketType.Event_List);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	/// <summary>
	/// Stores the events, updates the lobby's event button and sprite, and refreshes the event
	/// screen if it is open.
	/// </summary>
	void Recv_S2C_EventList(CPacket packet)
	{
		_eventList = packet.GetBsonPacket<S2C_Event_List>();
		if (MainLobbyUI.Instance != null)
		{
			MainLobbyUI.Instance.SetVisibleEventListButton();
			MainLobbyUI.Instance.SetEventSprite();
		}
		if (EventUI.Instance && EventUI.Instance.gameObject.activeInHierarchy)
		{
			EventUI.Instance.UpdateUI();
		}
	}

	/// <summary>
	/// Counts the listed events, 0 when no list has arrived.
	/// </summary>
	public int IsActiveEventCount()
	{
		if (_eventList != null && _eventList.event_list != null)
		{
			return _eventList.event_list.Length;
		}
		return 0;
	}

	/// <summary>
	/// Event shop ids are matched as a range: any listed id at or above kEventShop's value counts,
	/// while other ids need an exact match. Expects the list from Recv_S2C_EventList to be stored
	/// first.
	/// </summary>
	public bool IsActiveEvent(EventID id)
	{
		for (int i = 0; i < _eventList.event_list.Length; i++)
		{
			//이벤트샵의 경우 중복되게 뿌리는경우가 발생가능하기 때문에 범위로써 체크한다. 
			if (id == EventID.kEventShop)
			{
				if (_eventList.event_list[i].id >= (int)id)
				{
					return true;
				}
			}
			else
			{
				if (_eventList.event_list[i].id == (int)id)
				{
					return true;
				}
			}
		}
		return false;
	}


	public S2C_Event_Gather_List _event_Gather_List;
	public void Send_Event_Gather_List()
	{
		CPacket send_packet = new CPacket();
		var packet = new C2S_Event_Gather_List();
		send_packet.AddBsonPacket(packet, PacketType.Event_Gather_List);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_Event_Gather_List(CPacket packet)
	{
		_event_Gather_List = packet.GetBsonPacket<S2C_Event_Gather_List>();
		if (EventCollectUI.Instance && EventCollectUI.Instance.gameObject.activeInHierarchy)
		{
			EventCollectUI.Instance.UpdateUI();
		}
	}

	/// <summary>
	/// Returns the first gather event of the given type, or null; expects the gather list to have
	/// arrived.
	/// </summary>
	public GatherEventInfo GetGatherEventInfo(EventGatherType eventType)
	{
		for (int i = 0; i < _event_Gather_List.event_list.Length; i++)
		{
			if (_event_Gather_List.event_list[i].event_type == (int)eventType)
			{
				return _event_Gather_List.event_list[i];
			}
		}
		return null;
	}

	/// <summary>
	/// True if any gather event is flagged active; false when no list has arrived.
	/// </summary>
	public bool IsActiveGatherEvent()
	{
		if (_event_Gather_List == null || _event_Gather_List.event_list == null)
		{
			return false;
		}

		for (int i = 0; i < _event_Gather_List.event_list.Length; i++)
		{
			if (_event_Gather_List.event_list[i].is_active)
			{
				return true;
			}
		}
		return false;
	}


	public S2C_Event_Gather_RankRewardList _event_Gather_RankRewardList;
	public void Send_C2S_Event_Gather_RankRewardList()
	{
		CPacket send_packet = new CPacket();
		var packet = new C2S_Event_Gather_RankRewardList();
		send_packet.AddBsonPacket(packet, PacketType.Event_Gather_RankRewardList);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	/// <summary>
	/// Stores the reward table only; no screen is refreshed here.
	/// </summary>
	void Recv_S2C_Event_Gather_RankRewardList(CPacket packet)
	{
		_event_Gather_RankRewardList = packet.GetBsonPacket<S2C_Event_Gather_RankRewardList>();
	}

	/// <summary>
	/// Looks up rewards by event id; the bool from TryGetValue is dropped, so a missing id shows
	/// only through the value it outputs.
	/// </summary>
	public EventGatherRankRewardInfo[] GetGatherRankRewardInfoes(int event_id)
	{
		EventGatherRankRewardInfo[] returnValue = null;
		_event_Gather_RankRewardList.reward_list.TryGetValue(event_id, out returnValue);
		return returnValue;
	}

	// 친구 이름 정렬하기.
	public void FriendListSortName()
	{
		// Toggles: if the last sort was kNameUp the list is sorted with SortNameDown, and any
		// other state uses SortNameUp. The comparer records the new sort type as it runs, so when
		// no comparison happens, as with fewer than two friends, the type can stay as it was.
		if (_friendList != null && _friendList.friend_list != null)
		{
			if (_friendSortType == FriendSortType.kNameUp)
			{
				Array.Sort(_friendList.friend_list, SortNameDown);
			}
			else
			{
				Array.Sort(_friendList.friend_list, SortNameUp);
			}
		}
	}

	/// <summary>
	/// Compares only the lowercase first letter, dest against src, so the array ends with later
	/// letters first, e.g. 'zed' before 'amy'. Names sharing a first letter compare equal and get
	/// no fixed order. Each call records kNameUp.
	/// </summary>
	private int SortNameUp(FriendInfo src, FriendInfo dest)
	{
		_friendSortType = FriendSortType.kNameUp;
		return dest.nickname.ToLower()[0].CompareTo(src.nickname.ToLower()[0]);
	}

	/// <summary>
	/// Same first-letter test with src against dest, giving 'amy' before 'zed'; each call records
	/// kNameDown.
	/// </summary>
	private int SortNameDown(FriendInfo src, FriendInfo dest)
	{
		_friendSortType = FriendSortType.kNameDown;
		return src.nickname.ToLower()[0].CompareTo(dest.nickname.ToLower()[0]);
	}

	// 친구 접속 시간 정렬하기.
	public void FriendListSortConnectTime()
	{
		// Toggles between the two time comparers the same way FriendListSortName toggles the name
		// comparers.
		if (_friendList != null && _friendList.friend_list != null)
		{
			if (_friendSortType == FriendSortType.kConnectTimeUp)
			{
				Array.Sort(_friendList.friend_list, SortConnectTimeDown);
			}
			else
			{
				Array.Sort(_friendList.friend_list, SortConnectTimeUp);
			}
		}
	}

	/// <summary>
	/// Orders by last_connect_time from smallest to largest; each call records kConnectTimeUp.
	/// </summary>
	private int SortConnectTimeUp(FriendInfo src, FriendInfo dest)
	{
		_friendSortType = FriendSortType.kConnectTimeUp;
		if (src.last_connect_time > dest.last_connect_time)
		{
			return 1;
		}
		else if (src.last_connect_time.Equals(dest.last_connect_time))
		{
			return 0;
		}
		else
		{
			return -1;
		}
	}

	/// <summary>
	/// Orders by last_connect_time from largest to smallest; each call records kConnectTimeDown.
	/// </summary>
	private int SortConnectTimeDown(FriendInfo src, FriendInfo dest)
	{
		_friendSortType = FriendSortType.kConnectTimeDown;
		if (src.last_connect_time < dest.last_connect_time)
		{
			return 1;
		}
		else if (src.last_connect_time.Equals(dest.last_connect_time))
		{
			return 0;
		}
		else
		{
			return -1;
		}
	}

	public void Send_C2S_Costume_Inven()
	{
		CPacket send_packet = new CPacket();
		var packet = new C2S_Costume_Inven();
		send_packet.AddBsonPacket(packet, PacketType.Costume_Inven);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}
	/// <summary>
	/// Stores the costume inventory and refreshes the costume screen if it is shown.
	/// </summary>
	void Recv_S2C_Costume_Inven(CPacket packet)
	{
		_costumeInven = packet.GetBsonPacket<S2C_Costume_Inven>();
		if (HeroCostumeUI.Instance != null && HeroCostumeUI.Instance.gameObject.activeInHierarchy)
		{
			HeroCostumeUI.Instance.UpdateUI();
		}
	}
	/// <summary>
	/// Finds an owned costume by table id, null when it is not owned; expects the inventory to have
	/// arrived.
	/// </summary>
	public CostumeInfo GetCostumeInfo(int costumeTableID)
	{
		for (int i = 0; i < _costumeInven.costumes.Length; i++)
		{
			if (_costumeInven.costumes[i].table_id == costumeTableID)
			{
				return _costumeInven.costumes[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the table row of the first equipped costume whose base hero matches. A hero id of 0
	/// or less, no inventory, or no matching costume with table data gives null.
	/// </summary>
	public CostumeTableData GetEquipCostume(int heroTableID)
	{
		if (0 < heroTableID && _costumeInven != null && _costumeInven.costumes != null && 0 < _costumeInven.costumes.Length)
		{
			for (int i = 0; i < _costumeInven.costumes.Length; i++)
			{
				if (_costumeInven.costumes[i].tableData != null &&
					_costumeInven.costumes[i].is_equip &&
					_costumeInven.costumes[i].tableData.BaseHeroID == heroTableID)
				{
					return _costumeInven.costumes[i].tableData;
				}
			}
		}
		return null;
	}

	public bool CheckCastleOpen(int beforeLevel)
	{
		// True only on the step that crosses the castle unlock level; e.g. with a requirement of
		// 10, beforeLevel 9 and a current level of 10 gives true, while beforeLevel 10 gives
		// false.
		return beforeLevel < AccountLevelTable.GetCatleOpenNeedLevel() && Instance.UserInfoData.accountInfo.level >= AccountLevelTable.GetCatleOpenNeedLevel();
	}

	/// <summary>
	/// Shows the kick-out message when the guild screen is open, then reloads user info;
	/// GetUserInfoRecv then closes the guild popups and redraws the guild screens from the new
	/// data.
	/// </summary>
	void Recv_S2C_Guild_Manage_Sync(CPacket packet)
	{
		if (packet != null)
		{
			if (GuildMainUI.Instance != null && GuildMainUI.Instance.gameObject.activeSelf)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guild_KickOut_Message"));
			}

			Instance.SendUserInfo();
		}
	}

	public void Send_C2S_Guild_Skill()
	{
		CPacket send_packet = new CPacket();
		var packet = new C2S_Guild_Skill();
		// Sends the guild id from the last stored user info.
		packet.guild_id = Instance.UserInfoData.guild_id;
		send_packet.AddBsonPacket(packet, PacketType.Guild_Skill);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	/// <summary>
	/// Stores the skill data; when the user info shows no guild, an open guild skill panel is shown
	/// again with the guild info GuildMainUI still holds.
	/// </summary>
	void Recv_S2C_Guild_Skill(CPacket packet)
	{
		if (packet != null)
		{
			guild_skill = packet.GetBsonPacket<S2C_Guild_Skill>();

			//길드 탈퇴
			if (string.IsNullOrEmpty(Instance.UserInfoData.guild_id))
			{
				if (GuildMainUI.Instance != null && GuildMainUI.Instance.Guild_Info != null &&
					GuildMainUI.Instance._guildSkill.gameObject.activeSelf)
				{
					GuildMainUI.Instance._guildSkill.Show(GuildMainUI.Instance.Guild_Info);
				}
			}
		}
	}

	/// <summary>
	/// Shares the update flag with SendUserInfo; see IsUpdate.
	/// </summary>
	public void Send_C2S_Contents_Switch()
	{
		_isUpdata = false;
		CPacket send_packet = new CPacket();
		var packet = new C2S_Contents_Switch();
		send_packet.AddBsonPacket(packet, PacketType.Contents_Switch);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	public void Recv_S2C_Contents_Switch(CPacket packet)
	{
		if (packet != null)
		{
			var recvMessage = packet.GetBsonPacket<S2C_Contents_Switch>();
			_contentsSwitch = recvMessage;
		}
		// Set even for a null packet, so waiting code moves on with the switches it already had.
		_isUpdata = true;
	}

	/// <summary>
	/// Reads the switch value at the index given by the content type's enum value: 0 shows the
	/// disabled-content message and returns false, and any other value returns true. With no
	/// switches received, or a type not listed, the content counts as enabled.
	/// </summary>
	public bool ContentsCheckMessage(ContentsType type)
	{
		int result = 1;
		if (_contentsSwitch == null)
		{
			return true;
		}
		switch (type)
		{
		case ContentsType.kHero:
			result = (int)_contentsSwitch.config[(int)ContentsType.kHero];
			break;
		case ContentsType.kPictureBook:
			result = (int)_contentsSwitch.config[(int)ContentsType.kPictureBook];
			break;
		case ContentsType.kGuild:
			result = (int)_contentsSwitch.config[(int)ContentsType.kGuild];
			break;
		case ContentsType.kShop:
			result = (int)_contentsSwitch.config[(int)ContentsType.kShop];
			break;
		case ContentsType.kCastle:
			result = (int)_contentsSwitch.config[(int)ContentsType.kCastle];
			break;
		case ContentsType.kPvp:
			result = (int)_contentsSwitch.config[(int)ContentsType.kPvp];
			break;
		case ContentsType.kAdv:
			result = (int)_contentsSwitch.config[(int)ContentsType.kAdv];
			break;
		case ContentsType.kChat:
			result = (int)_contentsSwitch.config[(int)ContentsType.kChat];
			break;
		case ContentsType.kMail:
			result = (int)_contentsSwitch.config[(int)ContentsType.kMail];
			break;
		case ContentsType.kAchievement:
			result = (int)_contentsSwitch.config[(int)ContentsType.kAchievement];
			break;
		case ContentsType.kEventMission:
			result = (int)_contentsSwitch.config[(int)ContentsType.kEventMission];
			break;
		case ContentsType.kIosCoupon:
			result = (int)_contentsSwitch.config[(int)ContentsType.kIosCoupon];
			break;
		case ContentsType.kAosCoupon:
			result = (int)_contentsSwitch.config[(int)ContentsType.kAosCoupon];
			break;
		default:
			result = (int)1;
			break;
		}

		if (result == 0)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Contents_Check"));
		}

		if (result == 0)
		{
			return false;
		}
		else if (result == 1)
		{
			return true;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Lobby check: sets the call type to 0 before sending, so the reply only toggles lobby
	/// elements.
	/// </summary>
	public void Attend_Event_Check()
	{
		AttendEventCallType = 0;
		Send_C2S_AttendEvent();
	}

	/// <summary>
	/// Does nothing while an earlier request is still unanswered.
	/// </summary>
	public void Send_C2S_AttendEvent()
	{
		if (isWaitAttendEventRecv)
		{
			return;
		}
		isWaitAttendEventRecv = true;
		CPacket send_packet = new CPacket();
		var packet = new C2S_Attend_Event_Popup();
		send_packet.AddBsonPacket(packet, PacketType.Attend_Event);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	/// <summary>
	/// Clears the lobby's new sign on every non-null reply. With call type 0, success shows the
	/// lobby attendance object and kNotEven hides it; with any other call type, success opens the
	/// popup with the reply and kNotEven shows a message. Other results change nothing more.
	/// </summary>
	public void Recv_S2C_AttendEvent(CPacket packet)
	{
		if (packet != null)
		{
			isWaitAttendEventRecv = false;
			S2C_Attend_Event_Popup recvPacket = packet.GetBsonPacket<S2C_Attend_Event_Popup>();
			if (MainLobbyUI.Instance != null)
			{
				MainLobbyUI.Instance.attend_new_sign.SetActive(false);
			}
			if (recvPacket.result == (int)Attend_Event_Result.kSuccess)
			{
				if (AttendEventCallType == 0)
				{
					if (MainLobbyUI.Instance != null)
					{
						MainLobbyUI.Instance.obj_attend_event_Obj.SetActive(true);
					}
				}
				else
				{
					AttendEventPopupUI.Instance.Show(recvPacket);
				}
			}
			else if (recvPacket.result == (int)Attend_Event_Result.kNotEven)
			{
				if (AttendEventCallType == 0)
				{
					if (MainLobbyUI.Instance != null)
					{
						MainLobbyUI.Instance.obj_attend_event_Obj.SetActive(false);
					}
				}
				else
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_ItemGet_Result.kNotEven"));
				}
			}
			else
			{
				//송신 메시지 오류인 경우 무시하자.
			}
		}
	}
}
