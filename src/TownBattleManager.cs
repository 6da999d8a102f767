/*
 * Runs the client side of town battles: a normal raid, a daily raid, a revenge raid, a guild
 * battle, a plunder mission and a goblin castle. Server replies come in through handlers that
 * Start registers with PacketManager. They store the start data and load the battle scene.
 * TownBattleSceneLoadComplete then builds the town objects and the destroy records that pair with
 * them, and PlayStart and WaitStart begin play. From there the State setter drives guardian
 * summoning, GetPoint turns object damage into destroy rates and points, and TownBattleEnd leads
 * into the mode's end packet, whose reply closes the battle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TownBattleManager : MonoBehaviour
{		
	/// <summary>
	/// Upper bound on town objects, kept as a public constant.
	/// </summary>
	public const int kMaxTownObject = 5;

	//! 싱글톤 객체
	public static TownBattleManager Instance;

	//! 마을에 배치되어 있는 시설 리스트
	public S2C_Town_Battle_Start _townBattleStart;

	//! 마을 배틀 결과 정보
	public S2C_Town_Battle_End _townBattleEnd;

	//! 길드 배틀에 배치되어 있는 시설 리스트
	public S2C_Guild_Battle_Town_Start _guildBattleStart;

	//! 길드 배틀 결과 정보
	public S2C_Guild_Battle_Town_End _guildBattleEnd;
	public S2C_Guild_Battle_Town_PlayStart _guildBattlePlayStart;

	//! 약탈 의뢰 배틀에 배치되어 있는 시설 리스트
	public S2C_Castle_Mission_Start _castleMissionStart;

	//! 약탈 의뢰 배틀 결과 정보
	public S2C_Castle_Mission_End _castleMissionEnd;

	//! 카메라
	public GameObject _mainCameraObj;

	//! 좌우 카메라 각도
	public float _cameraX = 0.0f;

	//! 상하 카메라 각도
	public float _cameraY = 20.0f;

	//! 카메라 Zoom
	public float _cameraZoom = -15f;

	//! 카메라 속도
	public float _cameraSpeed = 2f;

	//! 타운 오브젝트 리스트
	List<TownObjectCharacter> _townObjList = new List<TownObjectCharacter>();

	//! 오브젝트 파괴 리스트
	List<DestroyTownObjectInfo> _townObjDestoryInfoList = new List<DestroyTownObjectInfo>();

	Vector3 _lastForward = Vector3.zero;

	Vector3 _lastCameraPos = Vector3.zero;

	Quaternion _lastCameraRotation;

	//! 목표지점 표시 이펙트
	private GameObject _moveTargetEffect;

	/// <summary>
	/// Always set to true by the first Awake, so play runs in auto mode unless something else
	/// changes it.
	/// </summary>
	public bool _isAuto = false; // 자동 설정.
	public bool IsAuto
	{
		get { return _isAuto; }
		set { _isAuto = value; }
	}

	/// <summary>
	/// Number of fully destroyed objects IsWin needs. Start loads it from the table value
	/// "PlunderWin"; until then it is 0, so IsWin reports a win for any result.
	/// </summary>
	int kTownBattleWinDestroyCount = 0;

	//! 상태.
	TownBattleState _state = TownBattleState.kIdle;
	/// <summary>
	/// Setting the state also controls the SummonGuardian coroutine. Pause and End stop it, and
	/// Playing stops it and starts it again. Every assignment of kPlaying therefore restarts the
	/// loop. Idle and WaitStart leave it as it is. The coroutine is started and stopped by name, so
	/// it must always be started with the string form for StopCoroutine to reach it.
	/// </summary>
	public TownBattleState State
	{
		set
		{
			_state = value;
			switch (_state)
			{
				case TownBattleState.kPause:
					StopCoroutine("SummonGuardian");
					break;
				case TownBattleState.kPlaying:
					StopCoroutine("SummonGuardian");
					StartCoroutine("SummonGuardian");
					break;
				case TownBattleState.kEnd:
					StopCoroutine("SummonGuardian");
					break;
			}
		}
		get
		{
			return _state;
		}
	}

	/// <summary>
	/// Remaining play time in seconds, counted down by PlayTimeCountDown and passed to the goblin
	/// result screen.
	/// </summary>
	private int _playStartTime;

	/// <summary>
	/// Mode flags. TownBattleSceneLoadComplete checks them in the order guild, plunder mission,
	/// goblin, then normal, so only the first one that is set decides which objects get built.
	/// </summary>
	public bool isGuildBattle = false;
	public string guildBattleEnemyUID = string.Empty;
	public string guildBattleEnemyGID = string.Empty;
	public bool isPlunderMissionMode;
	private PlunderMissionPointTableData pointData;
	/// <summary>
	/// Per-object point values used for plunder missions. GetPoint indexes objPoints by position in
	/// the destroy list, and the UI receives the whole array.
	/// </summary>
	public PlunderMissionPointTableData MissionPointData
	{
		get
		{
			return pointData;
		}
		set
		{
			pointData = value;
		}
	}

	public bool isGoblinCastle = false;


	/// <summary>
	/// When set, Send_C2S_Town_Battle_Start sends a revenge start for its history_uid. The revenge
	/// reply also copies its uid into _townBattleStart.
	/// </summary>
	public TownBattleHistoryInfo _historyInfo;

	public bool _isRevenge = false;

	/// <summary>
	/// Play-start replies for the normal and daily raids. Both are cleared whenever either reply
	/// arrives, so GetPoint reads event item counts from the latest mode only.
	/// </summary>
	private S2C_Town_Battle_PlayStart _battlePlayStart;

	private S2C_Town_Battle_PlayStart _dailyBattlePlayStart;

	private bool _bFirstUpdate;

	/// <summary>
	/// Recomputes one object's destroy rate and points from its remaining HP, then refreshes the
	/// UI. Example: HP 1000 with _hp 250 gives rat 0.75 and destroy_rate 75, and a _totalPoint of
	/// 400 gives get_point 300. Does nothing when no spawned object has this uid.
	/// </summary>
	public void GetPoint(int townObjectUID)
	{
		TownObjectCharacter rshp = _townObjList.Find(delegate (TownObjectCharacter rsh) { return rsh.Info.uid == townObjectUID; });
		DestroyTownObjectInfo info = GetDestroyObjInfo(townObjectUID);

		if(rshp != null)
		{
			// Fraction of HP lost: 0 when undamaged, 1 when _hp reaches 0.
			float rat = 1.0f - (float)(((float)rshp._hp / (float)rshp.Info.tableData.HP));
			for (int i = 0; i < _townObjDestoryInfoList.Count; i++)
			{
				// Records already at 100 are skipped. A destroyed object's rate and points are
				// frozen, and the gate and event steps below run only once for it.
				if (_townObjDestoryInfoList[i].uid == rshp.Info.uid && _townObjDestoryInfoList[i].destroy_rate < 100)
				{
					// Truncated, so 99.9% lost HP stores 99. Only a rat of 1 or more reaches the
					// 100 that IsWin and DestroyObjectCount count.
					_townObjDestoryInfoList[i].destroy_rate = (int)(rat * 100f);
					if (Instance.isGuildBattle)
					{
						// Guild battle: the table value "GuildWarMaterial" scaled by the damage
						// fraction.
						_townObjDestoryInfoList[i].get_point = ((int)(Table<GlobalTableData>.GetProperty("GuildWarMaterial").Note * rat));
					}
					else if (Instance.isPlunderMissionMode)
					{
						if (rshp.Info.tableData.TownObjectType > TownObjectTypeEnum.kNone && rshp.Info.tableData.TownObjectType < TownObjectTypeEnum.kMax)
						{
							// Uses index i of the destroy list to read objPoints. This relies on
							// the point array following the order in which objects were created.
							_townObjDestoryInfoList[i].get_point = (int)(pointData.objPoints[i] * rat);
						}
					}
					else
					{
						_townObjDestoryInfoList[i].get_point = ((int)(rshp._totalPoint * rat));
					}

					// On full destruction, two more steps run: the next guardian spawn slot
					// advances for gates, and an event item notice may be shown.
					if (rat >= 1)
					{
						if(rshp.Info.tableData.TownObjectType == TownObjectTypeEnum.kGate1 || rshp.Info.tableData.TownObjectType == TownObjectTypeEnum.kGate2 || rshp.Info.tableData.TownObjectType == TownObjectTypeEnum.kGate3 || rshp.Info.tableData.TownObjectType == TownObjectTypeEnum.kGate4)
						{
							// Caps summonPos at 4. Each destroyed gate moves non-rare guardians to
							// the next ResponsePositionObj slot.
							if(summonPos < 4)
							{
								summonPos++;
							}
						}
						if (_battlePlayStart != null)
						{							
							int getItemCount = 0;
							//이벤트 5*PP충전권 노출

							if (_battlePlayStart.eventGartherItemCountList != null)
							{
								// The event item map is keyed by the object type as an int. Only
								// types with an entry show the collect notice.
								if (_battlePlayStart.eventGartherItemCountList.TryGetValue((int)rshp.Info.tableData.TownObjectType, out getItemCount) == true)
								{
									GetCollectItemUI.Instance.Show(EventGatherType.kTownBattle, getItemCount);
								}
							}
						}
						else if (_dailyBattlePlayStart != null)
						{							
							int getItemCount = 0;
							//이벤트 5*PP충전권 노출

							if (_dailyBattlePlayStart.eventGartherItemCountList != null)
							{
								if (_dailyBattlePlayStart.eventGartherItemCountList.TryGetValue((int)rshp.Info.tableData.TownObjectType, out getItemCount) == true)
								{
									GetCollectItemUI.Instance.Show(EventGatherType.kTownBattle, getItemCount);
								}
							}
						}
					}
				}
			}

			// The per-object label is refreshed only for types strictly between kNone and kMax,
			// using the same mode split as the point calculation.
			if (rshp.Info.tableData.TownObjectType > TownObjectTypeEnum.kNone && rshp.Info.tableData.TownObjectType < TownObjectTypeEnum.kMax)
			{
                if (isGuildBattle)
                {
                    TownBattleUI.Instance.UpdateMaterialLabel(rshp.Info.tableData.TownObjectType, info.get_point, Table<GlobalTableData>.GetProperty("GuildWarMaterial").Note);
                }
                else if (isPlunderMissionMode)
                {
                    TownBattleUI.Instance.UpdateMissionPointLabel(rshp.Info.tableData.TownObjectType, info.get_point, pointData.objPoints);
                    // In plunder missions, objects whose type is below kCastle also flash the
                    // mission point label for two seconds.
                    if (rshp.Info.tableData.TownObjectType < TownObjectTypeEnum.kCastle)
                    {
                        StopCoroutine("CoViewGetPoint");
                        StartCoroutine("CoViewGetPoint");
                    }
                }
                else
                {
                    TownBattleUI.Instance.UpdateMaterialLabel(rshp.Info.tableData.TownObjectType, info.get_point, (int)rshp._totalPoint);
                }
			}

			// The destroy counter is refreshed on every hit, whatever the object type.
			TownBattleUI.Instance.UpdateDestroyCountLabel();
		}
	}

	/// <summary>
	/// Shows the mission point label and icon for two seconds. GetPoint stops and restarts it by
	/// name, so repeated hits keep the label up for two seconds after the last one.
	/// </summary>
	IEnumerator CoViewGetPoint()
	{
		TownBattleUI.Instance._label_mission_place_point.gameObject.SetActive(true);
		TownBattleUI.Instance._sp_mission_place_point_icon.gameObject.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		TownBattleUI.Instance._label_mission_place_point.gameObject.SetActive(false);
		TownBattleUI.Instance._sp_mission_place_point_icon.gameObject.SetActive(false);
	}

	/// <summary>
	/// The first instance claims the singleton. Later instances keep running but do not replace it.
	/// </summary>
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;

			//! 조종 구분. 자동만. 
			_isAuto = true;
		}
	}

	/// <summary>
	/// Runs as a coroutine. It registers every server reply handler first, then polls every 0.01 s
	/// until the data tables are loaded before reading the win threshold.
	/// </summary>
	IEnumerator Start()
	{
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_Start, new EventHandler(Recv_S2C_TownBattleStart));
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_PlayStart, new EventHandler(Recv_S2C_Town_Battle_PlayStart));
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_EnemmyChange, new EventHandler(Recv_S2C_Town_Battle_EnemmyChange));
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_End, new EventHandler(Recv_S2C_Town_Battle_End));
		//왕국전 복수전
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_Revenge_Start, new EventHandler(Recv_S2C_Town_Battle_Revenge_Start));
		//휴식 구역
		PacketManager.Instance.AddPacket(PacketType.Town_Daily_Battle_Start, new EventHandler(Recv_S2C_Town_Daily_Battle_Start));
		PacketManager.Instance.AddPacket(PacketType.Town_Daily_Battle_PlayStart, new EventHandler(Recv_Town_Daily_Battle_PlayStart));
		//길드전
		PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_Start, new EventHandler(Recv_S2C_Guild_Battle_Start));
		PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_End, new EventHandler(Recv_S2C_Guild_Battle_End));
		PacketManager.Instance.AddPacket(PacketType.Guild_Battle_Town_PlayStart, new EventHandler(Recv_S2C_Guild_Battle_Town_PlayStart));
		//약탈 의뢰
		PacketManager.Instance.AddPacket(PacketType.Castle_Mission_End, new EventHandler(Recv_S2C_Castle_Mission_End));

		PacketManager.Instance.AddPacket(PacketType.Goblin_BattleEnd, new EventHandler(Recv_S2C_Goblin_BattleEnd));

		while (!DataTable.IsLoaded)
		{
			yield return new WaitForSeconds(0.01f);
		}
		kTownBattleWinDestroyCount = Table<GlobalTableData>.GetProperty("PlunderWin").Note;

	}

	/// <summary>
	/// Clears the singleton unconditionally when this object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// Chooses the start request from existing state. A history entry sends a revenge start.
	/// Otherwise, a non-empty daily target uid in the lobby sends a daily start for that uid, and
	/// an empty one sends a plain town battle start. The revenge and daily branches also show the
	/// connecting overlay, which their reply handlers hide.
	/// </summary>
	public void Send_C2S_Town_Battle_Start()
	{
		// 배치하기 전 Main에 전투 시작합니다.
		// 마을 전투 시작 패킷.

		int[] ints = null;

		if (HeroUIStateTownBattle.Instance != null)
		{
			ints = HeroUIStateTownBattle.Instance.GetSelectPortion();

			 
			if( ints != null && 0 < ints.Length )
			{
				ints = Array.FindAll(ints, (int portion) => portion != 0);
			}
		}

		//패킷 전송
		if (Instance._historyInfo == null)
		{
			if (string.IsNullOrEmpty(TownBattleLobbyUI.Instance._town_battle_daily_target_uid))
			{
				//// 패킷 전송.
				CPacket sendPacket = new CPacket();
				//// 내용 채우기.
				C2S_Town_Battle_Start battle_start = new C2S_Town_Battle_Start();
				sendPacket.AddBsonPacket(battle_start, PacketType.Town_Battle_Start);

				ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
			}
			else
			{
				//// 패킷 전송.
				CPacket sendPacket = new CPacket();
				//// 내용 채우기.
				C2S_Town_Daily_Battle_Start battle_start = new C2S_Town_Daily_Battle_Start();
				battle_start.uid = TownBattleLobbyUI.Instance._town_battle_daily_target_uid;
				sendPacket.AddBsonPacket(battle_start, PacketType.Town_Daily_Battle_Start);

				ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
				ConnectUI.Instance.Show();
			}
		}
		else
		{
			//왕국전 복수전 버전
			//// 패킷 전송.
			CPacket sendPacket = new CPacket();
			//// 내용 채우기.
			C2S_Town_Battle_Revenge_Start battle_start = new C2S_Town_Battle_Revenge_Start();
			battle_start.history_uid = Instance._historyInfo.history_uid;
			sendPacket.AddBsonPacket(battle_start, PacketType.Town_Battle_Revenge_Start);

			ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
			ConnectUI.Instance.Show();
		}
	}


	/// <summary>
	/// Closes a normal raid. It restores time scale 1, shows the connecting overlay until
	/// Recv_S2C_Town_Battle_End hides it, and sends a snapshot of the destroy records with the
	/// stored auth key.
	/// </summary>
	public void Send_C2S_Town_Battle_End()
	{
		//게임 일시정지 처리
		Time.timeScale = 1;

		//비행힐 타는 동안만
		ConnectUI.Instance.Show();

		// 패킷 전송.
		CPacket sendPacket = new CPacket();
		// 타운 전투 종료.
		C2S_Town_Battle_End battle_end = new C2S_Town_Battle_End();
		battle_end.is_daily_list = false;
		battle_end.destroy_object_info = _townObjDestoryInfoList.ToArray();
		// Reads _townBattleStart, so a start reply or a revenge or daily start must have filled it
		// before this is called.
		battle_end.auth_key = _townBattleStart.auth_key; //왕국UI에서 온게 아닌 BGLevel에서의 경우 auth_key가 없음(S2C_Town_Battle_Start값)

		// The guild id is sent only when the user belongs to a guild.
		if(UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && !string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
		{
			battle_end.guild_id = UserInfo.Instance.UserInfoData.guild_id;
		}

		sendPacket.AddBsonPacket(battle_end, PacketType.Town_Battle_End);

		ClientSocket.Instance.SendPacketWaitRequest(sendPacket);

	}


	/// <summary>
	/// Clears only the revenge flag, and is called before each battle scene load. Unity also calls
	/// a method with this name when the component is reset in the editor.
	/// </summary>
	void Reset()
	{
		_isRevenge = false;
	}

	/// <summary>
	/// Handles the normal start reply. On success it shows the enemy info panel with the target
	/// change button enabled, and the scene load happens later on play start. A success with an
	/// empty nickname counts as "no opponent found".
	/// </summary>
	public void Recv_S2C_TownBattleStart(CPacket recvPacket)
	{
		if (recvPacket == null)
			return;

		//// 온 정보 BSON 해석
		_townBattleStart = recvPacket.GetBsonPacket<S2C_Town_Battle_Start>();
		if (_townBattleStart != null)
		{
			switch ((TownBattleStartResult)_townBattleStart.town_battle_start_result)
			{
				case TownBattleStartResult.kSuccess:
					{
						if(string.IsNullOrEmpty(_townBattleStart.nickname))
						{
							// Returns before hiding the battle info panel, so the lobby stays as
							// it was.
							MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleManager_valNotFoundPerson"));
							return;
						}

						CastleBattleInfoUI.Instance.Hide();

						if (CastleBattleEnemyInfoUI.Instance != null)
						{
						    {
						        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleEnemyInfoUI);

								CastleBattleEnemyInfoUI.Instance.SetEnemyData();
								CastleBattleEnemyInfoUI.Instance.Show();

                                if (CastleBattleEnemyInfoUI.Instance.target_change_btn != null)
                                {
                                    CastleBattleEnemyInfoUI.Instance.target_change_btn.SetActive(true);
                                }
						    }
						}
					}
				    break;
				case TownBattleStartResult.kNotEnoughPP:
				    // Not enough PP: the message box gets this object and the name "BuyKey" as its
				    // purchase callback.
				    MessageBoxUI.Instance.PushMessageBox(
						InGameMessageTable.GetPropertyFromLanguage("Msg_TownBattle_NotEnoughPP"), gameObject, "BuyKey", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
				    break;
				case TownBattleStartResult.kNotFoundEnemy:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleManager_valNotFoundPerson"));
					break;
				default:
				    // Unknown result codes are shown as a raw error number.
				    MessageBoxUI.Instance.PushMessageBox(string.Format("Error : [{0}]", _townBattleStart.town_battle_start_result.ToString()));
				    break;
			}
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleManager_valNotFoundPerson"));
		}
	}

	/// <summary>
	/// A new opponent was rolled. On success the new target's fields are copied into the existing
	/// _townBattleStart, so auth_key and any field not listed keep their earlier values. This
	/// handler needs _townBattleStart to be set already.
	/// </summary>
	void Recv_S2C_Town_Battle_EnemmyChange(CPacket recvPacket)
	{
		S2C_Town_Battle_EnemmyChange packet = recvPacket.GetBsonPacket<S2C_Town_Battle_EnemmyChange>();
		switch ((TownBattleEnemmyChangeResult)packet.result)
		{
			case TownBattleEnemmyChangeResult.kSuccess:
				{
					_townBattleStart.nickname = packet.nickname;
					_townBattleStart.uid = packet.uid;
					_townBattleStart.town_objects = packet.town_objects;
					_townBattleStart.town_table_id = packet.town_table_id;
					_townBattleStart.defence_win_count = packet.defence_win_count;
					_townBattleStart.defence_lose_count = packet.defence_lose_count;
					_townBattleStart.account_level = packet.leader_account_level;
					_townBattleStart.main_hero_tid = packet.leader_hero_tid;
					_townBattleStart.townbattle_rank = packet.townbattle_rank;
					_townBattleStart.townbattle_grade = packet.townbattle_grade;
					_townBattleStart.guardian_list = packet.guardian_list;

					CastleBattleEnemyInfoUI.Instance.SetEnemyData();
					CastleBattleEnemyInfoUI.Instance.Show();

                    if (CastleBattleEnemyInfoUI.Instance.target_change_btn != null)
                    {
                        CastleBattleEnemyInfoUI.Instance.target_change_btn.SetActive(true);
                    }
				}
				break;
			case TownBattleEnemmyChangeResult.kNotEnoughGold:
				// Failure paths hide the connecting overlay. The success path leaves it alone.
				ConnectUI.Instance.Hide();
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuardianUpgradeResult.kNotEnoughGold"));
		        break;
			default:
			    ConnectUI.Instance.Hide();
			    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_TownBattleEnemmyChangeNotFound"));
			    break;
		}
	}

	/// <summary>
	/// Handles the revenge start reply. On success it fills _townBattleStart, creating it if
	/// missing, from the reply and the history entry, then opens the castle lobby and the enemy
	/// info panel.
	/// </summary>
	void Recv_S2C_Town_Battle_Revenge_Start(CPacket recvPacket)
	{
		ConnectUI.Instance.Hide();

		//// 온 정보 BSON 해석
		S2C_Town_Battle_Revenge_Start town_battle_start = recvPacket.GetBsonPacket<S2C_Town_Battle_Revenge_Start>();
		switch ((TownBattleRevengeStartResult)town_battle_start.town_battle_revenge_start_result)
		{
			case TownBattleRevengeStartResult.kSuccess:
				{
					if (_townBattleStart == null)
					{
						_townBattleStart = new S2C_Town_Battle_Start();
					}

					_townBattleStart.nickname = town_battle_start.nickname;
					_townBattleStart.town_objects = town_battle_start.town_objects;
					_townBattleStart.town_table_id = town_battle_start.town_table_id;
					_townBattleStart.defence_win_count = town_battle_start.defence_win_count;
					_townBattleStart.defence_lose_count = town_battle_start.defence_lose_count;
					_townBattleStart.guardian_list = town_battle_start.guardian_list;
					// The target uid comes from _historyInfo rather than the reply, so
					// _historyInfo must still be set when this arrives.
					_townBattleStart.uid = Instance._historyInfo.uid;
					_townBattleStart.townbattle_grade = town_battle_start.townbattle_grade;
					_townBattleStart.main_hero_tid = town_battle_start.main_hero_tid;
					_townBattleStart.auth_key = town_battle_start.auth_key;

					MainLobbyUI.Instance.Hide();
					if (CastleLobbyUI.Instance != null)
					{
						// 상단 유저 정보.
						TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleEnemyInfoUI);

						if (CastleLobbyUI.Instance != null && !CastleLobbyUI.Instance.gameObject.activeSelf)
						{
							CastleLobbyUI.Instance.gameObject.SetActive(true);
						}
						if (CastleBattleUI.Instance != null && !CastleBattleUI.Instance.gameObject.activeSelf)
						{
							CastleBattleUI.Instance.Show();
						}
						CastleBattleInfoUI.Instance.Hide();
						CastleBattleEnemyInfoUI.Instance.Show();
						CastleBattleEnemyInfoUI.Instance.SetEnemyData();

						// The revenge target is fixed, so the target change button is hidden.
						if(CastleBattleEnemyInfoUI.Instance.target_change_btn != null)
						{
							CastleBattleEnemyInfoUI.Instance.target_change_btn.SetActive(false);
						}

					}
				}
				break;
			case TownBattleRevengeStartResult.kRevenged:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleRevengeStartResult.kRevenged"));
				break;
			case TownBattleRevengeStartResult.kTargetUserConnecting:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleRevengeStartResult_kTargetUserConnecting"));
				break;
			case TownBattleRevengeStartResult.kActiveProtection:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleRevengeStartResult.kActiveProtection"));
				break;

			default:
				MessageBoxUI.Instance.PushMessageBox(string.Format("Error : {0}", town_battle_start.town_battle_revenge_start_result.ToString()));
				break;
		}
	}

	/// <summary>
	/// Handles the daily raid start reply. On success it fills _townBattleStart and loads the
	/// town's background scene directly.
	/// </summary>
	void Recv_S2C_Town_Daily_Battle_Start(CPacket recvPacket)
	{
		ConnectUI.Instance.Hide();

		//// 온 정보 BSON 해석
		S2C_Town_Daily_Battle_Start town_battle_start = recvPacket.GetBsonPacket<S2C_Town_Daily_Battle_Start>();
		switch ((TownDailyBattleStartResult)town_battle_start.result)
		{
			case TownDailyBattleStartResult.kSuccess:
				{
					if (_townBattleStart == null)
					{
						_townBattleStart = new S2C_Town_Battle_Start();
					}

					_townBattleStart.uid = town_battle_start.uid;
					// The nickname is taken from the lobby's stored daily target, because it is
					// not read from the reply.
					_townBattleStart.nickname = TownBattleLobbyUI.Instance._town_battle_daily_target_nickname;
					_townBattleStart.town_objects = town_battle_start.town_objects;
					_townBattleStart.town_table_id = town_battle_start.town_table_id;
					_townBattleStart.defence_win_count = town_battle_start.defence_win_count;
					_townBattleStart.defence_lose_count = town_battle_start.defence_lose_count;
					TownTableData tableData = Table<TownTableData>.GetProperty(_townBattleStart.town_table_id);
					// If the town table id is unknown, no scene is loaded and the data is only
					// stored.
					if (tableData != null)
					{
						//왕국전 복수전
						Reset();
						LoadingUI.Instance.LoadSecene(tableData.BGSceneName, LoadingUI.LoadingUIState.kTownBattle);
						if (HeroUIManager.Instance != null && HeroUIStateTownBattle.Instance != null)
						{
							HeroUIStateTownBattle.Instance.HideAfterPacket();
						}
					}

				}
				break;
			case TownDailyBattleStartResult.kNotEnoughPP:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_TownBattle_NotEnoughPP"));
				break;
			case TownDailyBattleStartResult.kAreayTownBattlePlaying:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattlePlaying"));
				break;
			default:
				MessageBoxUI.Instance.PushMessageBox(string.Format("Error : [{0}]", town_battle_start.result));
				break;
		}
	}

	//! 길드전 시작 패킷
	public void Send_C2S_Guild_Battle_Start()
	{
		//Main에 전투 시작합니다.
		// 마을 전투 시작 패킷.
		CPacket sendPacket = new CPacket();
		//// 내용 채우기.
		C2S_Guild_Battle_Town_Start battle_start = new C2S_Guild_Battle_Town_Start();
		// The enemy uid and guild id must be set on the singleton before this is called. They are
		// sent as given.
		battle_start.user_id = Instance.guildBattleEnemyUID;
		battle_start.guild_id = Instance.guildBattleEnemyGID;		
		sendPacket.AddBsonPacket(battle_start, PacketType.Guild_Battle_Town_Start);

		ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
	}

	//! 길드전 시작 결과
	public void Recv_S2C_Guild_Battle_Start(CPacket recvPacket)
	{
		if (recvPacket == null)
			return;

		//// 온 정보 BSON 해석
		_guildBattleStart = recvPacket.GetBsonPacket<S2C_Guild_Battle_Town_Start>();
		// The reply is dereferenced without a null check, unlike the normal start handler.
		switch ((GuildBattleStartResult)_guildBattleStart.result)
		{
			case GuildBattleStartResult.kSuccess:
				TownTableData tableData = Table<TownTableData>.GetProperty(_guildBattleStart.town_table_id);
				if (tableData != null)
				{
					//왕국전 복수전
					Reset();
					LoadingUI.Instance.LoadSecene(tableData.BGSceneName, LoadingUI.LoadingUIState.kTownBattle);
					if (HeroUIManager.Instance != null && HeroUIStateTownBattle.Instance != null)
					{
						HeroUIStateTownBattle.Instance.HideAfterPacket();
					}
				}
				break;
			case GuildBattleStartResult.kAttackCountOver:
				MessageBoxUI.Instance.PushMessageBox(
						InGameMessageTable.GetPropertyFromLanguage("Msg_TownBattle_NotEnoughPP"), gameObject, "BuyKey", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
				break;
			case GuildBattleStartResult.kNotFoundEnemy:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleManager_valNotFoundPerson"));
				break;
			default:
				MessageBoxUI.Instance.PushMessageBox(string.Format("Error : [{0}]", _guildBattleStart.result.ToString()));
				break;
		}
	}

	//! 길드전 종료 요청.
	public void Send_C2S_Guild_Battle_End()
	{
		//게임 일시정지 처리
		Time.timeScale = 1;

		//비행힐 타는 동안만
		ConnectUI.Instance.Show();


		// 패킷 전송.
		CPacket sendPacket = new CPacket();
		// 길드 배틀 종료.
		C2S_Guild_Battle_Town_End battle_end = new C2S_Guild_Battle_Town_End();
		battle_end.destroy_object_info = _townObjDestoryInfoList.ToArray();
		if(UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && !string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
		{
			battle_end.guild_id = UserInfo.Instance.UserInfoData.guild_id;
		}		
		battle_end.target_user_id = Instance.guildBattleEnemyUID;
		battle_end.target_guild_id = Instance.guildBattleEnemyGID;

		sendPacket.AddBsonPacket(battle_end, PacketType.Guild_Battle_Town_End);

		ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
	}

	//! 길드전 종료 결과.
	public void Recv_S2C_Guild_Battle_End(CPacket recvPacket)
	{
		ConnectUI.Instance.Hide();

		_guildBattleEnd = recvPacket.GetBsonPacket<S2C_Guild_Battle_Town_End>();

		if (!TownBattleUI.Instance.gameObject.activeSelf)
		{
			TownBattleUI.Instance.gameObject.SetActive(true);
		}
		TownBattleUI.Instance.ShowTownBattleFinish();
		BattleManager.Instance.EndBattle();
	}

	/// <summary>
	/// Closes the guild UI and requests the enemy's guardian list, which SummonGuardian later reads
	/// through TownInfo.
	/// </summary>
	void Recv_S2C_Guild_Battle_Town_PlayStart(CPacket recvPacket)
	{
		ConnectUI.Instance.Hide();

		GuildUI.Instance.gameObject.SetActive(false);
		
		// 마을 정보 가져오기.
		TownInfo.Instance.Send_C2S_Guardian_List(Instance.guildBattleEnemyUID);		
		_guildBattlePlayStart = recvPacket.GetBsonPacket<S2C_Guild_Battle_Town_PlayStart>();
	}

	/// <summary>
	/// Closes a plunder mission with the mission index, the destroy records and the auth key held
	/// by the mission enemy panel.
	/// </summary>
	public void Send_C2S_Castle_Mission_End()
	{
		//게임 일시정지 처리
		Time.timeScale = 1;

		//비행힐 타는 동안만
		ConnectUI.Instance.Show();

		// 패킷 전송.
		CPacket sendPacket = new CPacket();
		// 약탈 의뢰 배틀 종료.
		C2S_Castle_Mission_End castle_mission_end = new C2S_Castle_Mission_End();
		castle_mission_end.missionId = CastleMissionUI.Instance.S2C_MissionData.idx;
		castle_mission_end.destroy_object_info = _townObjDestoryInfoList.ToArray();
		castle_mission_end.auth_key = CastleMissionEnemyInfoUI.Instance.CastleMissionStart.auth_key;
		
		sendPacket.AddBsonPacket(castle_mission_end, PacketType.Castle_Mission_End);

		ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
	}

	/// <summary>
	/// Result codes: 0 shows the finish screen, 101 and 102 report auth key problems, and anything
	/// else is shown as a raw error. Only 101 and 102 return before EndBattle, so the battle stays
	/// open in those cases.
	/// </summary>
	public void Recv_S2C_Castle_Mission_End(CPacket recvPacket)
	{
		if(recvPacket == null)
		{
			return;
		}

		ConnectUI.Instance.Hide();

		_castleMissionEnd = recvPacket.GetBsonPacket<S2C_Castle_Mission_End>();

		switch(_castleMissionEnd.result)
		{
			case 0:
				if (!TownBattleUI.Instance.gameObject.activeSelf)
				{
					TownBattleUI.Instance.gameObject.SetActive(true);
				}
				TownBattleUI.Instance.ShowTownBattleFinish();
				break;


			case 101:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("NotAuthKey"));
				return;
			case 102:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("DifferentAuthKey"));
				return;
			default:
				MessageBoxUI.Instance.PushMessageBox(string.Format("ServerError! \n errorCode {0}", _castleMissionEnd.result));
				break;
		}

		BattleManager.Instance.EndBattle();

	}

	/// <summary>
	/// Closes a goblin castle battle with the destroy records and the schedule id, sequence number
	/// and auth key held by the goblin enemy panel.
	/// </summary>
	public void Send_C2S_Goblin_BattleEnd()
	{
		//게임 일시정지 처리
		Time.timeScale = 1;

		//비행힐 타는 동안만
		ConnectUI.Instance.Show();
		
		// 패킷 전송.
		CPacket sendPacket = new CPacket();
		// 고블린 배틀 종료.
		C2S_Goblin_BattleEnd packet = new C2S_Goblin_BattleEnd();
		packet.destroy_object_info = _townObjDestoryInfoList.ToArray();
		packet.plunder_schedule_id = GoblinCastleEnemyInfoUI.Instance.GoblinInfoData.plunder_schedule_id;
		packet.seq = GoblinCastleEnemyInfoUI.Instance.GoblinInfoData.seq;
		packet.auth_key = GoblinCastleEnemyInfoUI.Instance.GoblinBattleStartPacketData.auth_key;

		sendPacket.AddBsonPacket(packet, PacketType.Goblin_BattleEnd);

		ClientSocket.Instance.SendPacketWaitRequest(sendPacket);

	}


	/// <summary>
	/// On 0 it shows the result with the remaining seconds, clears the goblin flag and removes the
	/// player heroes. 101 and 102 return early. Every other case refreshes town battle info and
	/// ends the battle.
	/// </summary>
	public void Recv_S2C_Goblin_BattleEnd(CPacket recvPacket)
	{
		if (recvPacket == null)
		{
			return;
		}

		ConnectUI.Instance.Hide();

		S2C_Goblin_BattleEnd packet = recvPacket.GetBsonPacket<S2C_Goblin_BattleEnd>();

		switch (packet.result)
		{
			case 0:
				GoblinCastleResultUI.Instance.Show(packet, _playStartTime);
				isGoblinCastle = false;
				PlayerManager.Instance.ClearHero();
				break;


			case 101:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("NotAuthKey"));
				return;
			case 102:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("DifferentAuthKey"));
				return;
			default:
				MessageBoxUI.Instance.PushMessageBox(string.Format("ServerError! \n errorCode {0}", packet.result));
				break;
		}

		TownInfo.Instance.Send_C2S_Town_Battle_Info();
		BattleManager.Instance.EndBattle();

	}

	/// <summary>
	/// Called once the scene and objects are ready. It pauses first, which stops guardian
	/// summoning, then sets up the battle and the player party with everyone waiting. WaitStart
	/// then runs the intro and switches to playing.
	/// </summary>
	public void PlayStart()
	{
		if(ChattingUI.Instance != null )
		{
			ChattingUI.Instance.Hide();
			TopInfoUI.Instance.Hide();
		}

		// New battle: guardians spawn at the first response slot again.
		summonPos = 0;


		TownBattleEnemmyInfoUI.Instance.Hide();
		State = TownBattleState.kPause;

		BattleManager.Instance.StartBattle(BattleTypeEnum.kTownBattle);

		PlayerManager.Instance.CreateTownBattlePlayerParty();

		PlayerManager.Instance.GetPlayCharacter().SetDefaultState(CharacterStateType.eWait);
		CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);

		
		PlayerManager.Instance.ResetAutoSkill();
		TownBattleUI.Instance.PlayCloudAni("disappear");
		
		StopCoroutine("WaitStart");
		StartCoroutine("WaitStart");

		if (!ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
		{
			// Outside the scenario tutorial, the floor shown matches the castle object's grade. No
			// floor is shown if there is no castle.
			TownObjectInfo cObj = GetTownObjectCharacterFromType(TownObjectTypeEnum.kCastle);
			if(cObj != null)
			{
				TownPositionInfo.Instance.ShowFloor(cObj.tableData.Grade);
			}
		}
	}

	/// <summary>
	/// Waits for the start camera shake, polling every 0.1 s. It then shows the UI, sets kPlaying
	/// and starts the countdown. Characters become idle only when no tutorial is running. Setting
	/// kPlaying again in those branches restarts the SummonGuardian coroutine.
	/// </summary>
	IEnumerator WaitStart()
	{
		// 카메라 시작 연출
		PlayCameraAni("Shake_TownBattle_Start");
		while (IsPlayCameraAni("Shake_TownBattle_Start"))
		{
			yield return new WaitForSeconds(0.1f);
		}

		TownBattleUI.Instance.ShowTownBattleUI();
		State = TownBattleState.kPlaying;

		BattleStartUI.Instance.Show();

		StopCoroutine("PlayTimeCountDown");
		StartCoroutine("PlayTimeCountDown");

		if (TutorialUI.Instance == null)
		{
			State = TownBattleState.kPlaying;
			CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eIdle);
		}
		else if (TutorialUI.Instance != null)
		{
			if (TutorialUI.Instance.IsPlaying == false)
			{
				State = TownBattleState.kPlaying;
				CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eIdle);
			}
		}

		// Goblin defenders are built from goblin data before CreateSomeoneHero reads the list.
		if (Instance.isGoblinCastle)
		{
			SetGoblinObjHero();
		}

		CreateSomeoneHero();

		TownBattleUI.Instance.SetShowSpeedUpButton();
	}

	/// <summary>
	/// Builds six defender entries for object types 1 to 6 from the goblin target data. A type with
	/// no ids gets an empty hero array rather than null. The result replaces the shared
	/// someone_hero_list.
	/// </summary>
	void SetGoblinObjHero()
	{
		Town_Battle_SomeoneHero_Info[] someoneHeroInfo = new Town_Battle_SomeoneHero_Info[6];
		for (int i = 1; i < 7; i++)
		{
			int[] result = GoblinCastleEnemyInfoUI.Instance.GoblinTargetInfoData.GetOjbHeroNum(i);

			someoneHeroInfo[i - 1] = new Town_Battle_SomeoneHero_Info();
			someoneHeroInfo[i - 1].town_object_type = i;

			List<Town_Battle_HeroInfo> heroList = new List<Town_Battle_HeroInfo>();

			if (result != null && result.Length > 0)
			{

				for (int j = 0; j < result.Length; j++)
				{
					Town_Battle_HeroInfo heroInfo = new Town_Battle_HeroInfo();
					heroInfo.hero_table_id = result[j];
					heroList.Add(heroInfo);
				}
			}

			someoneHeroInfo[i - 1].heroes = heroList.ToArray();
		}

		TownInfo.Instance.TownBattleSomeoneHero.someone_hero_list = someoneHeroInfo;
	}

	/// <summary>
	/// Tutorial start. It skips the camera intro and the countdown, sets kPlaying right away, and
	/// sets the remaining time to 1.
	/// </summary>
	public void ScenarioTutorialPlayStart()
	{
		summonPos = 0;
		if (TownBattleEnemmyInfoUI.Instance)
		{
			TownBattleEnemmyInfoUI.Instance.Hide();
		}
		TownBattleUI.Instance.ShowTownBattleUI();
		CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eIdle);
		State = TownBattleState.kPlaying;

		BattleStartUI.Instance.Show();

		_playStartTime = 1;

		TownBattleUI.Instance.PlayCloudAni("disappear");
	}

	/// <summary>
	/// Tutorial scene setup. It replaces the scene camera and clears the object and destroy lists,
	/// but unlike TownBattleSceneLoadComplete it neither clears characters nor creates town
	/// objects.
	/// </summary>
	public void ScenarioTutorialLoadComplete()
	{
		GlobalTable.PreloadEffect();


		// 코드로 Camera Attach 하며 생성.
		_mainCameraObj = Camera.mainCamera.gameObject;
		// The scene's own main camera is destroyed and replaced with the battle camera prefab at
		// the origin.
		Destroy(_mainCameraObj);
		GameObject mainCameraObj = ResourceManager.Instance.RetrieveObject<GameObject>("resources/camera/BattleMainCamera");
		_mainCameraObj = (GameObject)Instantiate(mainCameraObj, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));

		// Re-caches the Animation, because the old cached one belonged to the destroyed camera.
		_mainCameraAni = _mainCameraObj.GetComponentInChildren<Animation>();

		Camera.mainCamera.nearClipPlane = 3;

		_townObjList.Clear();
		_townObjDestoryInfoList.Clear();

		/*목표지점 표시 이펙트 로딩*/
		var effectObj = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Arts/Effect/UI_Targeting/fx_move_point");
		_moveTargetEffect = (GameObject)Instantiate(effectObj);
		_moveTargetEffect.SetActive(false);

		State = TownBattleState.kWaitStart;

		TownBattleUI.Instance.UpdateDestroyCountLabel();
		_bFirstUpdate = false;
	}

	/// <summary>
	/// Spawns the defenders listed per object type. Plunder and goblin modes spawn monsters, and
	/// the other modes spawn heroes. Entries whose object type has no spawned object are skipped.
	/// </summary>
	void CreateSomeoneHero()
	{
		if (TownInfo.Instance.TownBattleSomeoneHero != null)
		{
			for (int i = 0; i < TownInfo.Instance.TownBattleSomeoneHero.someone_hero_list.Length; i++)
			{
				for (int j = 0; j < TownInfo.Instance.TownBattleSomeoneHero.someone_hero_list[i].heroes.Length; j++)
				{
					TownObjectInfo info = GetTownObjectCharacterFromType((TownObjectTypeEnum)TownInfo.Instance.TownBattleSomeoneHero.someone_hero_list[i].town_object_type);
					if(info != null )
					{
						if(isPlunderMissionMode || isGoblinCastle)
						{
							CreateTownMonster(info, TownInfo.Instance.TownBattleSomeoneHero.someone_hero_list[i].heroes[j]);
						}
						else 
						{
							CreateTownHero(info, TownInfo.Instance.TownBattleSomeoneHero.someone_hero_list[i].heroes[j]);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Normal raid play start. It requests the target's guardian list, stores the reply and loads
	/// the fixed castle scene. It then reports two analytics events.
	/// </summary>
	void Recv_S2C_Town_Battle_PlayStart(CPacket recvPacket)
	{
		_battlePlayStart = null;
		_dailyBattlePlayStart = null;

		ConnectUI.Instance.Hide();
		// 마을 정보 가져오기.
		TownInfo.Instance.Send_C2S_Guardian_List(_townBattleStart.uid);

		// 결과 정보
		_battlePlayStart = recvPacket.GetBsonPacket<S2C_Town_Battle_PlayStart>();

		//왕국전 복수전
		Reset();

		LoadingUI.Instance.LoadSecene("castle_scene01", LoadingUI.LoadingUIState.kTownBattle);
		if (HeroUIManager.Instance != null && HeroUIStateTownBattle.Instance != null)
		{
			HeroUIStateTownBattle.Instance.HideAfterPacket();
		}

		AsatPlugin.Event("castleattackstart", 1);
		var adjustEvent = new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN");
		com.adjust.sdk.Adjust.trackEvent(adjustEvent);

	}

	/// <summary>
	/// Daily raid play start. It only requests guardians and stores the reply. The scene was
	/// already loaded by the daily start handler.
	/// </summary>
	void Recv_Town_Daily_Battle_PlayStart(CPacket recvPacket)
    {
        _battlePlayStart = null;
        _dailyBattlePlayStart = null;

        ConnectUI.Instance.Hide();
        // 마을 정보 가져오기.
        TownInfo.Instance.Send_C2S_Guardian_List(_townBattleStart.uid);

        // 결과 정보
        _dailyBattlePlayStart = recvPacket.GetBsonPacket<S2C_Town_Battle_PlayStart>();
    }

    /// <summary>
    /// Counts down the table value "PlunderPlayTime" divided by 100; a value of 18000, for example,
    /// gives 180 seconds. The count only drops while playing, and the one-second waits use scaled
    /// time. TownBattleEnd is called when it reaches 0.
    /// </summary>
    IEnumerator PlayTimeCountDown()
	{
		//마을 배틀 시간
		_playStartTime = Table<GlobalTableData>.GetProperty("PlunderPlayTime").Note / 100;

		TownBattleUI.Instance.UpdatePlayTime(_playStartTime);

		while (_playStartTime > 0)
		{
			//게임 일시 정지 일때 예외 처리
			if (State == TownBattleState.kPlaying)
			{
				_playStartTime--;
				TownBattleUI.Instance.UpdatePlayTime(_playStartTime);
			}

			yield return new WaitForSeconds(1);
		}

		TownBattleEnd();
	}

	/// <summary>
	/// Result codes: success requests a goblin occurrence check and shows the finish screen. Auth
	/// key errors return before EndBattle, and other errors are shown and then end the battle.
	/// </summary>
	void Recv_S2C_Town_Battle_End(CPacket recvPacket)
	{
		ConnectUI.Instance.Hide();
		// 결과 정보
		_townBattleEnd = recvPacket.GetBsonPacket<S2C_Town_Battle_End>();
		switch ((TownBattleEndResult)_townBattleEnd.battle_result)
		{
			case TownBattleEndResult.kSuccess:
				CastleLobbyUI.Instance.Send_C2S_Goblin_Occurrence();
				TownBattleUI.Instance.ShowTownBattleFinish();
                break;
			case TownBattleEndResult.kNotAuthKey:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("NotAuthKey"));
				return;
			case TownBattleEndResult.kDifferentAuthKey:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("DifferentAuthKey"));
				return;
			default:
				MessageBoxUI.Instance.PushMessageBox(string.Format("ServerError! \n errorCode {0}", _townBattleEnd.battle_result));
				break;
		}
		
		BattleManager.Instance.EndBattle();
	}

	/// <summary>
	/// Sets up a loaded battle scene. It replaces the camera, clears characters and both object
	/// lists, then creates objects from the data of the active mode and waits in kWaitStart.
	/// Plunder and goblin modes copy their guardian and defender lists into TownInfo and call
	/// PlayStart immediately. Other modes wait for PlayStart to be called later.
	/// </summary>
	public void TownBattleSceneLoadComplete()
	{
		GlobalTable.PreloadEffect();
		// 코드로 Camera Attach 하며 생성.
		_mainCameraObj = Camera.mainCamera.gameObject;
		Destroy(_mainCameraObj);
		GameObject mainCameraObj = ResourceManager.Instance.RetrieveObject<GameObject>("resources/camera/BattleMainCamera");
		_mainCameraObj = (GameObject)Instantiate(mainCameraObj, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));

		Camera.mainCamera.nearClipPlane = 3;

		_mainCameraAni = _mainCameraObj.GetComponentInChildren<Animation>();

		// Clearing both lists together keeps _townObjList and _townObjDestoryInfoList aligned for
		// GetPoint.
		CharacterManager.Instance.ClearCharacter();
		_townObjList.Clear();
		_townObjDestoryInfoList.Clear();

		//목표지점 표시 이펙트 로딩
		var effectObj = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Arts/Effect/UI_Targeting/fx_move_point");
		_moveTargetEffect = (GameObject)Instantiate(effectObj);
		_moveTargetEffect.SetActive(false);

		if (Instance.isGuildBattle)
		{
			for (int i = 0; i < _guildBattleStart.town_objects.Length; i++)
			{
				CreateTownObject(_guildBattleStart.town_objects[i]);
			}
		}
		else if (Instance.isPlunderMissionMode)
		{
			for (int i = 0; i < CastleMissionEnemyInfoUI.Instance.CastleMissionStart.town_object_info.Length; i++)
			{
				CreateTownObject(CastleMissionEnemyInfoUI.Instance.CastleMissionStart.town_object_info[i]);
			}
		}
		else if (Instance.isGoblinCastle)
		{
			for (int i = 0; i < GoblinCastleEnemyInfoUI.Instance.GoblinBattleStartPacketData.object_info.Length; i++)
			{
				// The first six goblin objects take their table ids from the target data before
				// they are created. Later objects keep the ids from the packet.
				if (i >= 0 && i < 6)
				{
					GoblinCastleEnemyInfoUI.Instance.GoblinBattleStartPacketData.object_info[i].town_object_table_id = GoblinCastleEnemyInfoUI.Instance.GoblinTargetInfoData.ObjIDs[i];
				}
				
				CreateTownObject(GoblinCastleEnemyInfoUI.Instance.GoblinBattleStartPacketData.object_info[i]);
			}
		}
		else if (_townBattleStart != null && _townBattleStart.town_objects.Length > 0)
		{
			for (int i = 0; i < _townBattleStart.town_objects.Length; i++)
			{
				CreateTownObject(_townBattleStart.town_objects[i]);
			}
		}

		State = TownBattleState.kWaitStart;

		TownBattleUI.Instance.UpdateDestroyCountLabel();
		// 상대 정보 창 숨기기.
		if (!(CastleBattleEnemyInfoUI.Instance == null))
		{
			if (CastleBattleEnemyInfoUI.Instance.gameObject.activeSelf)
			{
				CastleBattleEnemyInfoUI.Instance.Hide();
			}
		}

		// 마을 UI 숨기기.
		if (!(CastleLobbyUI.Instance == null))
		{
			if (CastleLobbyUI.Instance.gameObject.activeSelf)
			{
				CastleLobbyUI.Instance.Hide();
			}
		}

		if (isPlunderMissionMode)
		{
			TownInfo.Instance.EnemmyGuardianList.guardian_list = CastleMissionEnemyInfoUI.Instance.CastleMissionStart.guardian_list;
			TownInfo.Instance.TownBattleSomeoneHero.someone_hero_list = CastleMissionEnemyInfoUI.Instance.CastleMissionStart.someone_hero_list;
			PlayStart();
		}
		else if (isGoblinCastle)
		{
			TownInfo.Instance.EnemmyGuardianList.guardian_list = GoblinCastleEnemyInfoUI.Instance.GoblinBattleStartPacketData.guardian_list;
			TownInfo.Instance.TownBattleSomeoneHero.someone_hero_list = GoblinCastleEnemyInfoUI.Instance.GoblinBattleStartPacketData.hero_list;
			PlayStart();
		}

        _bFirstUpdate = false;

    }


	/// <summary>
	/// Spawns one town object at its place index and adds its destroy record. The record starts at
	/// rate 0 and holds the same uid. Both lists grow together here, so their indexes match.
	/// </summary>
	void CreateTownObject(TownObjectInfo info)
	{
		GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Arts/Town/Objects/" + info.tableData.DataCode);
		GameObject pos = TownPositionInfo.Instance.TownObjectPositionObj[info.town_place_index];
		GameObject character = (GameObject)Instantiate(obj, pos.transform.position, pos.transform.rotation);

		TownObjectCharacter townCharacter = character.AddComponent<TownObjectCharacter>();
		townCharacter.LoadTownObject(info);

        // Initial label with 0 points. Goblin battles hide the material panel instead.
        if (info.tableData.TownObjectType > TownObjectTypeEnum.kNone && info.tableData.TownObjectType < TownObjectTypeEnum.kMax)
        {
            if (isGuildBattle)
            {
                TownBattleUI.Instance.UpdateMaterialLabel(info.tableData.TownObjectType, 0, Table<GlobalTableData>.GetProperty("GuildWarMaterial").Note);
            }
            else if (isGoblinCastle)
            {
				TownBattleUI.Instance._obj_Material.SetActive(false);
            }
            else
            {
                TownBattleUI.Instance.UpdateMaterialLabel(info.tableData.TownObjectType, 0, (int)townCharacter._totalPoint);
            }
        }

        // Defenders use the same group id (uid + 1), which keeps the object and its defenders
        // together. A uid of 0, for example, gives group 1, while guardians use -1.
        townCharacter._groupID = (info.uid + 1);

		// Only objects whose battle condition is kGate1 are registered with CharacterManager.
		if (info.tableData.BattleConditionType == BattleConditionTypeEnum.kGate1)
		{
			CharacterManager.Instance.AddCharacter(townCharacter);
		}

		_townObjList.Add(townCharacter);

		DestroyTownObjectInfo destroy_info = new DestroyTownObjectInfo();
		destroy_info.uid = info.uid;
		_townObjDestoryInfoList.Add(destroy_info);
	}

	/// <summary>
	/// Runs only during a town battle and only once the battle, player and main managers exist. It
	/// handles the back key, tap-to-move and the follow camera, in that order.
	/// </summary>
	void LateUpdate()
	{
		if (BattleManager.Instance == null || BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kTownBattle || PlayerManager.Instance == null || Main.Instance == null)
		{
			return;
		}

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (TownBattleUI.Instance != null)
			{
				TownBattleUI.Instance.OnBackButtonClick();
			}
		}

		/* 왼쪽 마우스 클릭 시 이동할 좌표 계산*/
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
		{

			// Tap-to-move works only while playing with the joystick option off, and only when the
			// player is not using a skill, dead, stunned, knocked back or moving back.
			if (Main.Instance.onLeftButtonDown == true && State == TownBattleState.kPlaying && GameOptionsUI.Instance.joystickOption == false)
			{
				Character playChar = PlayerManager.Instance.GetPlayCharacter();
				if (playChar == null || playChar._currentState == null)
					return;

				if (playChar._currentState.StateType != CharacterStateType.eSkill &&
					playChar._currentState.StateType != CharacterStateType.eDead &&
					playChar._currentState.StateType != CharacterStateType.eStun &&
					playChar._currentState.StateType != CharacterStateType.eKnockBack &&
					playChar._currentState.StateType != CharacterStateType.eMoveBack)
				{
					RaycastHit targetHit;
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

					// The raycast result is not checked. A zero hit point is treated as "no hit",
					// and taps on characters are ignored.
					Physics.Raycast(ray, out targetHit);

					if (targetHit.point != Vector3.zero && targetHit.collider.GetComponent<Character>() == null)
					{
						if (PlayerManager.Instance.GetPlayCharacter() != null)
						{
							PlayerManager.Instance.GetPlayCharacter().MoveToPoint(targetHit.point);
							PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eMove);
							PlayerManager.Instance.GetPlayCharacter()._target = null;
						}

						if (_moveTargetEffect)
						{
							_moveTargetEffect.SetActive(true);
							_moveTargetEffect.transform.position = targetHit.point;
						}
					}
				}
			}

			// The move marker disappears 0.5 s after the button is released, measured in real
			// time.
			if (Main.Instance.onLeftButtonDown == false &&
			    ((Time.realtimeSinceStartup - Main.Instance._mouseUpStartTime) > 0.5f))
			{
				if (_moveTargetEffect)
					_moveTargetEffect.SetActive(false);
			}
        }


        if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
		{
			if (_mainCameraObj == null)
				return;

			// The camera sits at the offset (0, -0.5, _cameraZoom) rotated by pitch and yaw, plus
			// 1 on Y. With the defaults (20, 0, -15) this is about 5.7 above and 14.3 behind the
			// player, looking 20 degrees down.
			Quaternion nCameraRot = Quaternion.Euler(_cameraY, _cameraX, 0);
			
			Vector3 nCameraPos = nCameraRot * new Vector3(0,-0.5f,_cameraZoom) + PlayerManager.Instance.GetPlayCharacter().transform.localPosition;
			nCameraPos.y += 1;

			_mainCameraObj.transform.rotation = nCameraRot;
			_mainCameraObj.transform.position = nCameraPos;
		}
	}

	/// <summary>
	/// Ends the battle as soon as all player heroes are dead during play. TownBattleEnd ignores
	/// calls after the first, so calling it every frame does no harm.
	/// </summary>
	void Update()
	{
		if (State == TownBattleState.kPlaying)
		{

			if (PlayerManager.Instance.GetPlayCharacter())
			{
				if (PlayerManager.Instance.PlayerHeroAllDead())
					TownBattleEnd();
			}
		}
	}

	/// <summary>
	/// End sequence. It hides the battle UI, stops the music and waits 2 s. Goblin battles then
	/// play the finish shake and clouds and send their end packet. Other modes show the result UI,
	/// which leads to the mode's end request.
	/// </summary>
	IEnumerator ShowTownBattleEnd()
	{
		TownBattleUI.Instance.HideTownBattleUI();
		SoundManager.Instance.MusicStop();

		JoyStickManager.Instance.Hide();
		yield return new WaitForSeconds(2.0f);

		if(isGoblinCastle)
		{
			PlayEndAnimation();
            TownBattleUI.Instance.PlayCloudAni("appear");
			while (TownBattleUI.Instance.IsPlayCloudAni("appear"))
			{
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(1.0f);

			Send_C2S_Goblin_BattleEnd();
		}
		else
		{
			TownBattleResultUI.Instance.Show();
		}
		// State is already kEnd from TownBattleEnd. Setting it again only stops summoning once
		// more.
		State = TownBattleState.kEnd;
	}

	public void PlayEndAnimation()
	{
		PlayCameraAni("Shake_TownBattle_Finish");
	}

	/// <summary>
	/// Only acts from playing or paused, so it runs once per battle. StopAllCoroutines ends the
	/// countdown, summoning, the intro and the point label timer before the end sequence starts.
	/// </summary>
	public void TownBattleEnd()
	{
		if (State == TownBattleState.kPlaying || State == TownBattleState.kPause)
		{
			StopAllCoroutines();
			CharacterManager.Instance.SetAllStop();
			State = TownBattleState.kEnd;
			StartCoroutine("ShowTownBattleEnd");
		}
	}

	/// <summary>
	/// True when every spawned object is dead, which is also the case for an empty list. Always
	/// false during the scenario tutorial.
	/// </summary>
	public bool CheckTownBattleClear()
	{
		if (ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
		{
			return false;
		}

		for (int i = 0; i < _townObjList.Count; i++)
		{
			if (!_townObjList[i].IsDead)
			{
				return false;
			}
		}
		return true;
	}


	/// <summary>
	/// Counts records at exactly 100 and compares the count with the table threshold. Example: with
	/// a threshold of 3 and rates {100, 100, 40, 100, 0}, the count is 3 and the battle is a win.
	/// </summary>
	public bool IsWin()
	{
		int destoryCount = 0;
		for (int i = 0; i < _townObjDestoryInfoList.Count; i++)
		{
			if (_townObjDestoryInfoList[i].destroy_rate == 100)
			{
				destoryCount++;
			}
		}

		if (destoryCount >= kTownBattleWinDestroyCount)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Number of records at exactly 100. SummonGuardian uses it to decide when to call the rare
	/// guardian.
	/// </summary>
	public int DestroyObjectCount()
	{
		int destoryCount = 0;
		for (int i = 0; i < _townObjDestoryInfoList.Count; i++)
		{
			if (_townObjDestoryInfoList[i].destroy_rate == 100)
			{
				destoryCount++;
			}
		}

		return destoryCount;
	}

	public void UpdateTownObjectTargetEnable()
	{
		for (int i = 0; i < _townObjList.Count; i++)
		{
			_townObjList[i].UpdateTargetEnable();
		}
	}

	/// <summary>
	/// Linear search by uid. Returns the first match, or null.
	/// </summary>
	DestroyTownObjectInfo GetDestroyObjInfo(int uid)
	{
		for (int i = 0; i < _townObjDestoryInfoList.Count; i++)
		{
			if (_townObjDestoryInfoList[i].uid == uid)
			{
				return _townObjDestoryInfoList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Spawns one enemy guardian. Rare 1 guardians always use response slot 3. The others use the
	/// slot in summonPos, which advances as gates fall. Nothing spawns if the prefab cannot be
	/// loaded.
	/// </summary>
	void CreateGuardian(GuardianInfo guardianInfo)
	{
		GuardianTableData tableData = guardianInfo._tableData;
		string filename = ResourceManager.CharacterPath() + tableData.DataCode;
		GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>(filename);
		GameObject pos = null;
		if (tableData.Rare == 1)
		{
			pos = TownPositionInfo.Instance.ResponsePositionObj[3];
		}
		else
		{
			pos = TownPositionInfo.Instance.ResponsePositionObj[summonPos];
		}
		
		if (obj != null)
		{
			obj = (GameObject)Instantiate(obj, pos.transform.localPosition, pos.transform.rotation);
			GuardianCharacter guardian = obj.AddComponent<GuardianCharacter>();
			guardian.LoadGuardian(tableData, guardianInfo.level);
			// Group -1 keeps guardians apart from every town object group, which start at 1.
			guardian._groupID = -1;
			guardian._isAutoSkill = true;
			CharacterManager.Instance.AddCharacter(guardian);
		}
	}

	/// <summary>
	/// Spawns an enemy hero defender near its object's pet position. A valid costume overrides the
	/// base prefab. The hero is attached to the first spawned object of the same type.
	/// </summary>
	void CreateTownHero(TownObjectInfo town_object_info, Town_Battle_HeroInfo town_battle_heroinfo)
	{
		HeroTableData heroTableData = Table<HeroTableData>.GetProperty(town_battle_heroinfo.hero_table_id);
		if (heroTableData != null)
		{
			string modelPrefabName = ResourceManager.CharacterPath() + heroTableData.DataCode;

			CostumeTableData costumeData = Table<CostumeTableData>.GetProperty(town_battle_heroinfo.hero_costume_table_id);
			if (costumeData != null)
			{
				modelPrefabName = ResourceManager.CharacterPath() + costumeData.CostumePrefab;
			}

			GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>(modelPrefabName);
			GameObject pos = TownPositionInfo.Instance.PetPositionObj[town_object_info.town_place_index];

			if (obj != null)
			{
				// Scatter of -3.00 to 2.99 units on X and Z, because the integer Random.Range
				// excludes its upper bound.
				obj = (GameObject)Instantiate(obj, pos.transform.localPosition + new Vector3(UnityEngine.Random.Range(-300, 300) / 100.0f, 0, UnityEngine.Random.Range(-300, 300) / 100.0f), pos.transform.rotation);
				HeroCharacter hero = obj.AddComponent<HeroCharacter>();
				hero.SetHeroData(heroTableData, town_battle_heroinfo.hero_level, town_battle_heroinfo.hero_trans_level, town_battle_heroinfo.hero_enchant
								, town_battle_heroinfo.weaponData, town_battle_heroinfo.armorData, town_battle_heroinfo.helmatData, town_battle_heroinfo.shoseData, town_battle_heroinfo.necklaceData, town_battle_heroinfo.ringData
								, town_battle_heroinfo.hero_attribute_table_id, town_battle_heroinfo.skill_list, TownInfo.Instance.TownBattleSomeoneHero.guildBuff, TownInfo.Instance.TownBattleSomeoneHero.constellation_id
								, TownInfo.Instance.TownBattleSomeoneHero.leader_table_id);
				hero.SetDefaultState(CharacterStateType.eWait);
				hero._isEnemy = true;
				hero._groupID = town_object_info.uid + 1;
				hero._isAutoSkill = true;
				hero.SetCostumeData(costumeData);

				TownObjectCharacter destroyTarget = _townObjList.Find(delegate (TownObjectCharacter rsh) { return rsh.Info.tableData.TownObjectType == town_object_info.tableData.TownObjectType; });
				if (destroyTarget != null)
				{
					destroyTarget.AddDefender(hero);
				}
			}
		}
	}


	/// <summary>
	/// The monster version of CreateTownHero for plunder and goblin modes. The hero table id is
	/// read as a monster id, and no costume is applied.
	/// </summary>
	void CreateTownMonster(TownObjectInfo town_object_info, Town_Battle_HeroInfo town_battle_heroinfo)
	{
		MonsterTableData monsterTableData = Table<MonsterTableData>.GetProperty(town_battle_heroinfo.hero_table_id);
		if (monsterTableData != null)
		{
			string modelPrefabName = ResourceManager.CharacterPath() + monsterTableData.DataCode;

			GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>(modelPrefabName);
			GameObject pos = TownPositionInfo.Instance.PetPositionObj[town_object_info.town_place_index];

			if (obj != null)
			{
				obj = (GameObject)Instantiate(obj, pos.transform.localPosition + new Vector3(UnityEngine.Random.Range(-300, 300) / 100.0f, 0, UnityEngine.Random.Range(-300, 300) / 100.0f), pos.transform.rotation);

				MonsterCharacter monster = obj.AddComponent<MonsterCharacter>();

				monster.LoadMonster(town_battle_heroinfo.hero_table_id);

				monster.SetDefaultState(CharacterStateType.eWait);
				monster._isEnemy = true;
				monster._groupID = town_object_info.uid + 1;
				monster._isAutoSkill = true;


				TownObjectCharacter destroyTarget = _townObjList.Find(delegate (TownObjectCharacter rsh) { return rsh.Info.tableData.TownObjectType == town_object_info.tableData.TownObjectType; });
				if (destroyTarget != null)
				{
					destroyTarget.AddDefender(monster);
				}
			}
		}
	}

	/// <summary>
	/// Runs every second while started, and exits at once in the scenario tutorial. Each pass
	/// checks every guardian. A Rare 1 guardian is summoned once, after enough objects are
	/// destroyed, while its lastSummonTime is still 0. The others repeat whenever their summon
	/// interval has passed.
	/// </summary>
	IEnumerator SummonGuardian()
	{
		if (ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
		{
			yield break;
		}

		while (true)
		{
			if (State == TownBattleState.kPlaying && TownInfo.Instance.EnemmyGuardianList != null && TownInfo.Instance.EnemmyGuardianList.guardian_list != null)
			{
				for (int i = 0; i < TownInfo.Instance.EnemmyGuardianList.guardian_list.Length; i++)
				{
					GuardianInfo guardianInfo = TownInfo.Instance.EnemmyGuardianList.guardian_list[i];
					if (guardianInfo != null && guardianInfo._tableData != null)
					{
						if (guardianInfo._tableData.Rare == 1)
						{
							if (DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet4StarDestoryObjectCount").Note && guardianInfo.lastSummonTime == 0)
							{
								guardianInfo.lastSummonTime = Time.realtimeSinceStartup;
								CreateGuardian(guardianInfo);
							}
						}
						else
						{
							// The real time elapsed is multiplied by the current time scale and
							// compared with SummonTime / 100. With SummonTime 1500, for example,
							// the limit is 15 s, so at speed 2 a gap of 8 real seconds counts as
							// 16 and triggers a summon.
							if ((Time.realtimeSinceStartup - guardianInfo.lastSummonTime) * Time.timeScale > guardianInfo._tableData.SummonTime / 100.0f)
							{
								guardianInfo.lastSummonTime = Time.realtimeSinceStartup;
								CreateGuardian(guardianInfo);
							}
						}
					}
				}
			}

			//마을 수비대 소환 시간.
			yield return new WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// Ends the battle, then forces every character into the wait state.
	/// </summary>
	public void StopTownBattle()
	{
		Instance.TownBattleEnd();
		
		CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);
	}

	/// <summary>
	/// Resumes play, which restarts summoning, and restores each character's previous state.
	/// </summary>
	public void StopTownBattleCancel()
	{
		State = TownBattleState.kPlaying;
		CharacterManager.Instance.SetAllCharacterPrevState();
		CharacterManager.Instance.SetAllCharacterWaitFree();
	}

	/// <summary>
	/// Returns the data of the first spawned object of this type, or null.
	/// </summary>
	public TownObjectInfo GetTownObjectCharacterFromType(TownObjectTypeEnum town_object_type)
	{
		for (int i = 0; i < _townObjList.Count; i++)
		{
			if (_townObjList[i].Info.tableData.TownObjectType == town_object_type)
			{
				return _townObjList[i].Info;
			}
		}
		return null;
	}

	public TownObjectCharacter GetTownObjectCharacter(TownObjectTypeEnum town_object_type)
	{
		return _townObjList.Find(delegate (TownObjectCharacter rsh) { return rsh.Info.tableData.TownObjectType == town_object_type; });
	}

	/// <summary>
	/// Cached camera Animation. It is reset whenever the battle camera is replaced, and fetched
	/// again lazily below.
	/// </summary>
	Animation _mainCameraAni = null;

	/// <summary>
	/// Looks up the Animation lazily, because it may not be cached yet when this is first called.
	/// </summary>
	public void PlayCameraAni(String aniName)
	{
		if (_mainCameraAni == null)
		{
			_mainCameraAni = _mainCameraObj.GetComponentInChildren<Animation>();
		}
		_mainCameraAni.Play(aniName);
	}

	public bool IsPlayCameraAni()
	{
		if (_mainCameraAni == null)
		{
			_mainCameraAni = _mainCameraObj.GetComponentInChildren<Animation>();
		}
		if (_mainCameraAni != null)
		{
			return _mainCameraAni.isPlaying;
		}

		return false;
	}

	/// <summary>
	/// Reports whether the named clip is playing, and false when the camera has no Animation.
	/// WaitStart polls this to time the intro.
	/// </summary>
	public bool IsPlayCameraAni(String aniName)
	{
		if (_mainCameraAni == null)
		{
			_mainCameraAni = _mainCameraObj.GetComponentInChildren<Animation>();
		}
		if (_mainCameraAni != null)
		{
			return _mainCameraAni.IsPlaying(aniName);
		}

		return false;
	}


	/// <summary>
	/// Finds an object by uid in the stored normal start data, or returns null when there is no
	/// data or no match.
	/// </summary>
	public TownObjectInfo GetTownObjectInTownBattleStart(int uid)
	{
		if (_townBattleStart == null)
		{
			return null;
		}

		for (int i = 0; i < _townBattleStart._town_objects.Length; i++)
		{
			if (_townBattleStart._town_objects[i].uid == uid)
			{
				return _townBattleStart._town_objects[i];
			}
		}
		return null;
	}

	public TownObjectInfo GetTownObjectInGuildBattleStart(int uid)
	{
		if (_guildBattleStart == null)
		{
			return null;
		}

		for (int i = 0; i < _guildBattleStart._town_objects.Length; i++)
		{
			if (_guildBattleStart._town_objects[i].uid == uid)
			{
				return _guildBattleStart._town_objects[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Passed to the not-enough-PP message boxes by name as the purchase callback. Forwards to the
	/// top bar's key button.
	/// </summary>
	public void BuyKey()
	{
		if (TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.OnKeyButtonClick();
		}
	}

	void StopCancel()
	{
		TownBattleUI.Instance.StopCancel();
	}

	/// <summary>
	/// Response slot index for non-rare guardians. It is reset to 0 at play start and goes up to 4
	/// as gates are destroyed.
	/// </summary>
	private int summonPos = 0;
}
