/*
 * Keeps the player's town state from the server along with the requests that refresh it: town
 * objects and their points, guardians, constellation opening, town battle info, history, rankings,
 * attack checks and the daily battle list. Each reply handler stores its packet in a public field,
 * hides the connect screen where that applies and updates the screens that are open. Several
 * actions end by sending Town_Info again, so the town objects are re-read through
 * Recv_S2C_TownInfo, which refreshes open town screens and can open the main lobby. The scene
 * helpers at the end load the main lobby or the town scene with the state the loading screen
 * should open.
 */
using UnityEngine;

// The player's town: the town, guardian and town battle data from the server, the requests for
// them, and the scene changes back to the lobbies.
public class TownInfo : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake, whose object then survives scene loads; later instances
	/// leave it as it is.
	/// </summary>
	public static TownInfo Instance;

	/// <summary>
	/// Null until the first Town_Info reply; before then the town object lookups return null and
	/// the uid lookup returns 0.
	/// </summary>
	public S2C_Town_Info TownInfoData;
	public S2C_Town_Battle_Info TownBattleInfoData = new S2C_Town_Battle_Info();
	public S2C_Guardian_List GuardianList;
	/// <summary>
	/// Guardians of another player, stored when a guardian list arrives for a uid other than the
	/// logged-in user's.
	/// </summary>
	public S2C_Guardian_List EnemmyGuardianList = new S2C_Guardian_List();
	/// <summary>
	/// Set to null while the attacked player's heroes are being requested, then filled by their
	/// reply.
	/// </summary>
	public S2C_Town_Battle_SomeoneHero TownBattleSomeoneHero = new S2C_Town_Battle_SomeoneHero();
	public S2C_Town_Battle_History TownBattleHistory;
	public S2C_Town_Daily_Battle_List TownDailyBattleList;
	public S2C_Town_Battle_RankList RankListData;
	public S2C_Town_Check_Attack TownCheckUnderAttack = new S2C_Town_Check_Attack();
	/// <summary>
	/// Copied from open_guardian_uid on each town info reply.
	/// </summary>
	public int save_open_guardian_uid;
	/// <summary>
	/// Constellation id from the last successful open.
	/// </summary>
	public int ConstellUpdate;

	// Set by Send_C2S_TownInfoRecvCheck: the next Town_Info reply opens the main lobby.
	bool _isRecvCheck = false;

	/// <summary>
	/// Keeps the first instance as the shared one; a later instance's Awake changes nothing.
	/// </summary>
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start()
	{
		PacketManager.Instance.AddPacket(PacketType.Town_Info, Recv_S2C_TownInfo);
		PacketManager.Instance.AddPacket(PacketType.Town_Object_Update_MakePoint, Recv_S2C_Town_Object_Update_MakePoint);
		PacketManager.Instance.AddPacket(PacketType.Town_Object_Update_SavePoint, Recv_S2C_Town_Object_Update_SavePoint);
		PacketManager.Instance.AddPacket(PacketType.Town_Object_Update_BuildEndTime, Recv_S2C_Town_Object_Update_BuildEndTime);
		PacketManager.Instance.AddPacket(PacketType.Town_Object_SavePoint, Recv_S2C_Town_Object_SavePoint);
		PacketManager.Instance.AddPacket(PacketType.Town_Object_Upgrade_Normal, Recv_S2C_UpgradeTownObject);
		PacketManager.Instance.AddPacket(PacketType.Town_Object_Upgrade_Cash, Recv_S2C_ImmediateUpgradeTownObject);
		PacketManager.Instance.AddPacket(PacketType.Town_Object_Upgrade_Cancel, Recv_S2C_TownObjectUpgradeCancel);
		PacketManager.Instance.AddPacket(PacketType.Town_Object_Place, Recv_S2C_TownObjectPlacement);
		PacketManager.Instance.AddPacket(PacketType.Guardian_List, Recv_S2C_Guardian_List);
		PacketManager.Instance.AddPacket(PacketType.Constellation_Open, Recv_S2C_Constellation_Open);
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_Info, Recv_S2C_Town_Battle_Info);
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_History, Recv_S2C_Town_Battle_History);
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_SomeoneHero, Recv_S2C_Town_Battle_SomeoneHero);
		PacketManager.Instance.AddPacket(PacketType.Town_Check_Attck, Recv_S2C_Town_Check_Attack);
		PacketManager.Instance.AddPacket(PacketType.Town_Daily_Battle_List, Recv_S2C_Town_Daily_Battle_List);
		PacketManager.Instance.AddPacket(PacketType.Town_Daily_Battle_List_Reflesh, Recv_S2C_Town_Daily_Battle_List_Reflesh);
	}

	#region Town
	public void Send_C2S_TownInfo()
	{
		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(new C2S_Town_Info(), PacketType.Town_Info);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	public void Send_C2S_TownInfoRecvCheck()
	{
		// The flag is set before sending so that the reply's handler sees it.
		_isRecvCheck = true;
		Send_C2S_TownInfo();
	}

	void Recv_S2C_TownInfo(CPacket packet)
	{
		// The whole town info is replaced on each reply, so TownObjectInfo references taken
		// earlier belong to the old data.
		TownInfoData = packet.GetBsonPacket<S2C_Town_Info>();
		save_open_guardian_uid = TownInfoData.open_guardian_uid;

		ConnectUI.Instance.Hide();
		UpdateTownUI();

		// The first town info after the login bridge, and the one asked for when the scenario
		// tutorial ends, open the main lobby.
		if (_isRecvCheck || Application.loadedLevelName == LoadingUI.kLOBBY_BRIDGE_SCENE)
		{
			// Cleared so that later town info replies only refresh screens.
			_isRecvCheck = false;
			LoadTownLobby();
		}
	}

	// Refreshes the town screens that are open with the current town data.
	void UpdateTownUI()
	{
		// Nothing is refreshed before town objects are known.
		if (TownInfoData == null || TownInfoData.town_objects == null)
			return;

		// The castle lobby is refreshed only while the town main scene is loaded.
		if (CastleLobbyUI.Instance != null && CastleLobbyUI.Instance.gameObject.activeSelf
			&& Application.loadedLevelName == LoadingUI.kTOWN_MAIN)
		{
			CastleLobbyUI.Instance.UpdateTownObjectInfo();
			CastleLobbyUI.Instance.UpdateTownCostInfo();
		}

		if (TownGateInfoUI.Instance != null && TownGateInfoUI.Instance.gameObject.activeSelf && TownGateInfoUI.Instance._info != null)
		{
			// The gate and castle panels are refreshed with the current object that has the uid
			// they show; if no object has that uid, they keep what they show.
			TownObjectInfo info = GetTownObjectInfo(TownGateInfoUI.Instance._info.uid);
			if (info != null)
				TownGateInfoUI.Instance.UpdateInfo(info);
		}

		if (TownCastleInfoUI.Instance != null && TownCastleInfoUI.Instance.gameObject.activeSelf && TownCastleInfoUI.Instance._info != null)
		{
			TownObjectInfo info = GetTownObjectInfo(TownCastleInfoUI.Instance._info.uid);
			if (info != null)
				TownCastleInfoUI.Instance.UpdateInfo(info);
		}

		if (GuardianUI.Instance != null && GuardianUI.Instance.gameObject.activeSelf && GuardianUI.Instance._mainGuardianInfo != null)
		{
			// The guardian screen is rebuilt from the table data of its main guardian.
			GuardianUI.Instance.ResetGuadianInfo(GuardianUI.Instance._mainGuardianInfo._tableData);
		}
	}

	public void Send_C2S_Town_Object_Update()
	{
		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(new C2S_Town_Object_Update(), PacketType.Town_Object_Update);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_Town_Object_Update_MakePoint(CPacket packet)
	{
		S2C_Town_Object_Update_MakePoint recv = packet.GetBsonPacket<S2C_Town_Object_Update_MakePoint>();
		// Updates name an object by uid; unknown uids are ignored, and screens refresh only when
		// an object has changed.
		TownObjectInfo info = GetTownObjectInfo(recv.uid);
		if (info != null)
		{
			info.current_make_point = recv.current_make_point;
			UpdateTownUI();
		}
	}

	void Recv_S2C_Town_Object_Update_SavePoint(CPacket packet)
	{
		S2C_Town_Object_Update_SavePoint recv = packet.GetBsonPacket<S2C_Town_Object_Update_SavePoint>();
		TownObjectInfo info = GetTownObjectInfo(recv.uid);
		if (info != null)
		{
			info.save_point = recv.current_save_point;
			UpdateTownUI();
		}
	}

	void Recv_S2C_Town_Object_Update_BuildEndTime(CPacket packet)
	{
		S2C_Town_Object_Update_BuildEndTime recv = packet.GetBsonPacket<S2C_Town_Object_Update_BuildEndTime>();
		TownObjectInfo info = GetTownObjectInfo(recv.uid);
		if (info != null)
		{
			info.build_end_time_seconds = recv.build_end_time_seconds;
			// A positive end time means building; 0 clears the flag.
			info.is_building = recv.build_end_time_seconds > 0;
			// A finished upgrade comes with the table id of the next level.
			if (recv.town_object_table_id > 0)
				info.town_object_table_id = recv.town_object_table_id;
			UpdateTownUI();
		}
	}

	// Reply to the collect requests of the town screens; the stored amounts are read again.
	void Recv_S2C_Town_Object_SavePoint(CPacket packet)
	{
		// The castle lobby's collect-in-progress flag is cleared as soon as the reply arrives.
		if (CastleLobbyUI.Instance != null)
			CastleLobbyUI.Instance.isSaveAction = false;

		Send_C2S_TownInfo();
	}

	public void Send_C2S_UpgradeTownObject(int uid)
	{
		C2S_UpgradeTownObject data = new C2S_UpgradeTownObject();
		data.uid = uid;

		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(data, PacketType.Town_Object_Upgrade_Normal);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_UpgradeTownObject(CPacket packet)
	{
		S2C_UpgradeTownObject recv = packet.GetBsonPacket<S2C_UpgradeTownObject>();
		ConnectUI.Instance.Hide();

		// For either of these two results, user info and town info are both requested again.
		if (recv.result == (int)S2C_UpgradeTownObject.S2C_UPGRADE_TOWN_OBJECT_RESULT.S2C_UPGRADE_TOWN_OBJECT_RESULT_SUCCESS ||
			recv.result == (int)S2C_UpgradeTownObject.S2C_UPGRADE_TOWN_OBJECT_RESULT.S2C_UPGRADE_TOWN_OBJECT_RESULT_FAIL_LACK_OF_CASH)
		{
			// Gold was spent as well as materials.
			UserInfo.Instance.SendUserInfo();
			Send_C2S_TownInfo();
		}
	}

	void Recv_S2C_ImmediateUpgradeTownObject(CPacket packet)
	{
		S2C_ImmediateUpgradeTownObject recv = packet.GetBsonPacket<S2C_ImmediateUpgradeTownObject>();
		ConnectUI.Instance.Hide();

		if (recv.result == (int)S2C_ImmediateUpgradeTownObject.S2C_IMMEDIATE_UPGRADE_TOWN_OBJECT_RESULT.S2C_IMMEDIATE_UPGRADE_TOWN_OBJECT_RESULT_SUCCESS)
		{
			UserInfo.Instance.SendUserInfo();
			Send_C2S_TownInfo();
		}
	}

	void Recv_S2C_TownObjectUpgradeCancel(CPacket packet)
	{
		S2C_TownObjectUpgradeCancel recv = packet.GetBsonPacket<S2C_TownObjectUpgradeCancel>();
		ConnectUI.Instance.Hide();

		if (recv.result == (int)S2C_TownObjectUpgradeCancel.S2C_TOWN_OBJECT_UPGRADE_CANCEL_RESULT.S2C_TOWN_OBJECT_UPGRADE_CANCEL_RESULT_SUCCESS)
		{
			UserInfo.Instance.SendUserInfo();
			Send_C2S_TownInfo();
		}
	}

	void Recv_S2C_TownObjectPlacement(CPacket packet)
	{
		S2C_TownObjectPlacement recv = packet.GetBsonPacket<S2C_TownObjectPlacement>();
		ConnectUI.Instance.Hide();

		// Only the place indexes of known objects change; no screen refresh follows here.
		if (recv.objects != null)
		{
			for (int i = 0; i < recv.objects.Length; ++i)
			{
				TownObjectInfo info = GetTownObjectInfo(recv.objects[i].uid);
				if (info != null)
					info.town_place_index = recv.objects[i].place_index;
			}
		}
	}

	public TownObjectInfo GetTownObjectInfo(int uid)
	{
		if (TownInfoData == null || TownInfoData.town_objects == null)
			return null;

		// Linear search by uid; the first match is returned.
		for (int i = 0; i < TownInfoData.town_objects.Length; ++i)
		{
			if (TownInfoData.town_objects[i].uid == uid)
				return TownInfoData.town_objects[i];
		}
		return null;
	}

	public TownObjectInfo GetTownObjectFromType(TownObjectTypeEnum type)
	{
		if (TownInfoData == null || TownInfoData.town_objects == null)
			return null;

		for (int i = 0; i < TownInfoData.town_objects.Length; ++i)
		{
			// Objects without table data are skipped, and the first object of the type wins.
			if (TownInfoData.town_objects[i].tableData != null && TownInfoData.town_objects[i].tableData.TownObjectType == type)
				return TownInfoData.town_objects[i];
		}
		return null;
	}

	public int GetTownObjectUidFromType(TownObjectTypeEnum type)
	{
		TownObjectInfo info = GetTownObjectFromType(type);
		if (info != null)
			return info.uid;
		// 0 stands for no object of that type.
		return 0;
	}

	public TownObjectInfo GetCastleTownObjectInfo()
	{
		return GetTownObjectFromType(TownObjectTypeEnum.kCastle);
	}

	// The town object that makes and stores the item with this id.
	public TownObjectInfo GetTownObjectFromMakePoint(int itemID)
	{
		if (TownInfoData == null || TownInfoData.town_objects == null)
			return null;

		for (int i = 0; i < TownInfoData.town_objects.Length; ++i)
		{
			// Objects without table data are skipped; the first whose MakeItem equals itemID is
			// returned.
			if (TownInfoData.town_objects[i].tableData != null && TownInfoData.town_objects[i].tableData.MakeItem == itemID)
				return TownInfoData.town_objects[i];
		}
		return null;
	}
	#endregion

	#region Guardian
	public void Send_C2S_Guardian_List(string uid)
	{
		C2S_Guardian_List data = new C2S_Guardian_List();
		data.uid = uid;

		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(data, PacketType.Guardian_List);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_Guardian_List(CPacket packet)
	{
		S2C_Guardian_List recv = packet.GetBsonPacket<S2C_Guardian_List>();

		// A list for the logged-in user's own id is the player's guardians and also counts as one
		// step of the login info.
		if (recv.uid == ClientSocket.Instance._loginResult.userID)
		{
			GuardianList = recv;

			if (LoginMain.Instance != null)
			{
				LoginMain.Instance.OnRecvLoginInfo(LoginMain.LoginRecvInfoType.kGuardianInfo);
			}
		}
		else
		{
			// Another player's town is being attacked: its heroes are asked for next, and
			// TownBattleSomeoneHero stays null until they come.
			EnemmyGuardianList = recv;
			TownBattleSomeoneHero = null;
			Send_C2S_Town_Battle_SomeoneHero(recv.uid);
		}
	}

	void Send_C2S_Town_Battle_SomeoneHero(string uid)
	{
		C2S_Town_Battle_SomeoneHero data = new C2S_Town_Battle_SomeoneHero();
		data.uid = uid;
		data.my_guild_id = UserInfo.Instance.UserInfoData.guild_id;
		// The target guild is sent only during a guild battle; otherwise it keeps the request's
		// default.
		if (TownBattleManager.Instance != null && TownBattleManager.Instance.isGuildBattle)
			data.target_guild_id = TownBattleManager.Instance.guildBattleEnemyGID;

		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(data, PacketType.Town_Battle_SomeoneHero);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_Town_Battle_SomeoneHero(CPacket packet)
	{
		TownBattleSomeoneHero = packet.GetBsonPacket<S2C_Town_Battle_SomeoneHero>();

		// The raid scene waits for the defenders before the battle starts.
		if (TownBattleManager.Instance != null && TownBattleManager.Instance.State == TownBattleState.kWaitStart)
		{
			// Only a raid waiting to start is started; at other times the reply just replaces the
			// stored heroes.
			TownBattleManager.Instance.PlayStart();
		}
	}

	public void Senc_C2S_ConstellationOpen()
	{
		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(new C2S_Constellation_Open(), PacketType.Constellation_Open);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_Constellation_Open(CPacket packet)
	{
		S2C_Constellation_Open recv = packet.GetBsonPacket<S2C_Constellation_Open>();
		ConnectUI.Instance.Hide();

		// Result 0 is success; the constellation screen is told the outcome either way.
		if (recv.result == 0)
		{
			ConstellUpdate = recv.constellationID;
			// The essences spent are stored in the town objects.
			Send_C2S_TownInfo();
		}

		if (ConstellationUI.Instance != null)
		{
			ConstellationUI.Instance.RefreshData(recv.result == 0);
		}
	}
	#endregion

	#region TownBattle
	public void Send_C2S_Town_Battle_Info()
	{
		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(new C2S_Town_Battle_Info(), PacketType.Town_Battle_Info);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_Town_Battle_Info(CPacket packet)
	{
		TownBattleInfoData = packet.GetBsonPacket<S2C_Town_Battle_Info>();

		// The castle info screen is checked with activeSelf, the town battle info screen with
		// activeInHierarchy.
		if (CastleBattleInfoUI.Instance != null && CastleBattleInfoUI.Instance.gameObject.activeSelf)
		{
			CastleBattleInfoUI.Instance.UpdateInfo();
		}

		if (TownBattleInfoUI.Instance != null && TownBattleInfoUI.Instance.gameObject.activeInHierarchy)
		{
			TownBattleInfoUI.Instance.UpdateInfo();
		}
	}

	public void Send_C2S_Town_Battle_History(bool is_attack)
	{
		C2S_Town_Battle_History data = new C2S_Town_Battle_History();
		// is_attack chooses between the attack history and the defence history.
		data.is_attack = is_attack;

		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(data, PacketType.Town_Battle_History);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_Town_Battle_History(CPacket packet)
	{
		TownBattleHistory = packet.GetBsonPacket<S2C_Town_Battle_History>();

		if (TownBattleDefenceListUI.Instance != null && TownBattleDefenceListUI.Instance.gameObject.activeInHierarchy)
		{
			TownBattleDefenceListUI.Instance.UpdateUI();
		}
	}

	// Ranking of all castles, shown in the rank tab of the defence list. The rank list screen
	// registers Town_Battle_Rank_All for itself, so the handler is taken over for this request
	// and hands the rank list screen its replies.
	public void Send_C2S_Castle_Battle_Rank(int startRank, int rankSize)
	{
		C2S_Town_Battle_RankList data = new C2S_Town_Battle_RankList();
		data.start_rank = startRank;
		// The end rank is inclusive: start 1 with size 20 asks for ranks 1 to 20.
		data.end_rank = startRank + rankSize - 1;

		// Removing the handler before adding it leaves this manager's handler as the one for
		// Town_Battle_Rank_All.
		PacketManager.Instance.RemovePacket(PacketType.Town_Battle_Rank_All);
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_Rank_All, Recv_S2C_Castle_Battle_Rank);

		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(data, PacketType.Town_Battle_Rank_All);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
		ConnectUI.Instance.Show();
	}

	void Recv_S2C_Castle_Battle_Rank(CPacket packet)
	{
		RankListData = packet.GetBsonPacket<S2C_Town_Battle_RankList>();
		ConnectUI.Instance.Hide();

		if (TownBattleDefenceListUI.Instance != null && TownBattleDefenceListUI.Instance.gameObject.activeInHierarchy)
		{
			TownBattleDefenceListUI.Instance.RankingUpdateUI();
		}

		// The rank list screen's own request is answered here too, so the reply is handed on.
		if (TownBattleRankUI.Instance != null && TownBattleRankUI.Instance.gameObject.activeInHierarchy)
		{
			// The rank list screen gets the raw packet and reads it on its own.
			TownBattleRankUI.Instance.TownBattleRankList_Recv(packet);
		}
	}

	public void Send_C2S_CheckUnderAttack()
	{
		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(new C2S_Town_Check_Attack(), PacketType.Town_Check_Attck);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_Town_Check_Attack(CPacket packet)
	{
		// The stored result is read by the main lobby's castle attack check.
		TownCheckUnderAttack = packet.GetBsonPacket<S2C_Town_Check_Attack>();

		if (MainLobbyUI.Instance != null && MainLobbyUI.Instance.gameObject.activeInHierarchy)
		{
			MainLobbyUI.Instance.CheckMyCastleAttack();
		}
	}

	void Recv_S2C_Town_Daily_Battle_List(CPacket packet)
	{
		TownDailyBattleList = packet.GetBsonPacket<S2C_Town_Daily_Battle_List>();
		ConnectUI.Instance.Hide();

		// The daily list screen is shown on each reply, if it exists.
		if (TownBattleDailyListUI.Instance != null)
		{
			TownBattleDailyListUI.Instance.Show();
		}
	}

	void Recv_S2C_Town_Daily_Battle_List_Reflesh(CPacket packet)
	{
		S2C_Town_Daily_Battle_List_Reflesh recv = packet.GetBsonPacket<S2C_Town_Daily_Battle_List_Reflesh>();
		ConnectUI.Instance.Hide();

		// Only a successful refresh with a list already stored replaces daily_list; otherwise only
		// the connect screen is hidden.
		if (recv.result == (int)TownDailyBattleListReflesh.kSuccess && TownDailyBattleList != null)
		{
			TownDailyBattleList.daily_list = recv.daily_list;
			// The refresh is paid for in gems.
			UserInfo.Instance.SendUserInfo();

			if (TownBattleDailyListUI.Instance != null)
			{
				TownBattleDailyListUI.Instance.Show();
			}
		}
	}
	#endregion

	#region Scene
	public void LoadTownLobby()
	{
		// Each helper loads a scene together with the state the loading screen should open once
		// the scene is in.
		LoadingUI.Instance.LoadSecene(LoadingUI.kMAIN_LOBBY, LoadingUI.LoadingUIState.kMainLobby);
	}

	public void LoadTownWithHeroManager()
	{
		LoadingUI.Instance.LoadSecene(LoadingUI.kTOWN_MAIN, LoadingUI.LoadingUIState.kTownLobbyToHero);
	}

	public void LoadTownWithAdvLobby()
	{
		LoadingUI.Instance.LoadSecene(LoadingUI.kMAIN_LOBBY, LoadingUI.LoadingUIState.kSelectStage);
	}

	public void LoadTownWithAdvReplay()
	{
		LoadingUI.Instance.LoadSecene(LoadingUI.kMAIN_LOBBY, LoadingUI.LoadingUIState.kAdvReplay);
	}

	public void LoadTownWithAdvNextPlay()
	{
		LoadingUI.Instance.LoadSecene(LoadingUI.kMAIN_LOBBY, LoadingUI.LoadingUIState.kAdvNextPlay);
	}

	public void LoadTownWithAdvPrevPlay()
	{
		LoadingUI.Instance.LoadSecene(LoadingUI.kMAIN_LOBBY, LoadingUI.LoadingUIState.kAdvPrevPlay);
	}

	public void LoadTownWithPvpArenaPlay()
	{
		LoadingUI.Instance.LoadSecene(LoadingUI.kMAIN_LOBBY, LoadingUI.LoadingUIState.kPvpArenaLobby);
	}

	public void LoadTownWithPvpTeamPlay()
	{
		LoadingUI.Instance.LoadSecene(LoadingUI.kMAIN_LOBBY, LoadingUI.LoadingUIState.kPvpTeamLobby);
	}

	public void LoadTownWithTownCastle()
	{
		// Uses the same scene and state as LoadCastleLobby.
		LoadingUI.Instance.LoadSecene(LoadingUI.kTOWN_MAIN, LoadingUI.LoadingUIState.kCastleLobby);
	}

	public void LoadCastleLobby()
	{
		LoadingUI.Instance.LoadSecene(LoadingUI.kTOWN_MAIN, LoadingUI.LoadingUIState.kCastleLobby);
	}

	public void LoadCastleMission()
	{
		LoadingUI.Instance.LoadSecene(LoadingUI.kTOWN_MAIN, LoadingUI.LoadingUIState.kCastleMission);
	}

	public void LoadTowerWithCTopTowerUI()
	{
		LoadingUI.Instance.LoadSecene(LoadingUI.kMAIN_LOBBY, LoadingUI.LoadingUIState.kChallengeTowerUI);
	}

	public void LoadBossRaidReadyUI()
	{
		LoadingUI.Instance.LoadSecene(LoadingUI.kMAIN_LOBBY, LoadingUI.LoadingUIState.kBossRaidToReadyUI);
	}
	#endregion
}
