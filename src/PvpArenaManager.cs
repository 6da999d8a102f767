/*
 * Runs the client side of a multi-player arena battle: it registers handlers for the arena packet
 * types, sends the local player's join, ready, start, movement, combat and respawn messages, and
 * applies other players' messages to their characters. A match begins with Join on the main
 * socket, which connects a separate arena socket; then come Ready and a user-info request whose
 * first reply loads the arena scene, after which PvpArenaSceneLoadComplete builds the camera and
 * party and sends Start. Once Start is acknowledged, coroutines count down the match time,
 * re-request a missing user list and stream the player's position. Handlers share the singleton
 * Instance, _pvpArenaReady (whose user_uid identifies the local player), _isPvpArenaStart and the
 * per-user _pvpArenaUserInfo map. When a handler meets a character it cannot find, it usually asks
 * for the full user list again to resynchronise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.adjust.sdk;

public class PvpArenaManager : MonoBehaviour
{
	/// <summary>
	/// Set only by the first instance to wake, and cleared unconditionally in OnDestroy, so callers
	/// elsewhere must expect null once this object is gone.
	/// </summary>
	public static PvpArenaManager Instance;
	
	//--- Recv
	public S2C_PAInfo _pvpArenaInfo;
	public S2C_PAAllUserHeroInfo _pvpArenaAllUserHeroInfo;
	public S2C_PAJoin _pvpArenaJoin;
	public S2C_Pvp_Arena_Battle_Ready _pvpArenaReady;
	public S2C_PAStart _pvpArenaStart;
	public S2C_PAOtherUserInfoHeroInfo otherUserHeroInfo;
	public S2C_PvpArenaRewardList _rewardList;
	public S2C_PvpArenaPreSeasonInfo _pvpArenaPreSeasonInfo;
	/// <summary>
	/// Doubles as a phase marker: Join clears it, the first user-info reply while it is false loads
	/// the scene and sets it, and later replies only add missing characters. Start sets it again,
	/// and Out and End clear it.
	/// </summary>
	public bool _isPvpArenaStart = false;
	
	/// <summary>
	/// Kept after the paid respawn request goes out, so PlayerCashRespon can reuse the start zone
	/// that was sent to the server.
	/// </summary>
	public C2S_PAImmedietUserRespone immedietResponse;
	
	public S2C_PAUserDead deadPacket;
	public S2C_PABattleScore scorePacket;
	
	/// <summary>
	/// Camera orbit around the player used in LateUpdate: _cameraY is the pitch in degrees,
	/// _cameraX the yaw, and _cameraZoom the local Z offset, where a negative value places the
	/// camera behind the player.
	/// </summary>
	public float _cameraY = 20;
	public float _cameraZoom = -15;
	public float _cameraX = 0;
	/// <summary>
	/// Cleared when a paid respawn or reward-list request is sent and set when the reply is
	/// handled, so UI code can poll whether the answer has arrived.
	/// </summary>
	public bool _isUpdate = false;
	
	private const float ARENA_ATTACK_DISTANCE = 15.0f;
	
	/// <summary>
	/// Marks "no target" and "nothing sent yet"; GetPlayerTargetUID returns it when the player or
	/// its target is missing.
	/// </summary>
	private const int kBadPlayerUID = -1;
	
	/// <summary>
	/// Keyed by user_uid; each entry holds that user's hero data plus the HeroCharacter objects
	/// created for them, and is updated by hero changes, kills, scores and respawns.
	/// </summary>
	public Dictionary<int, PAUserHeroInfo> _pvpArenaUserInfo = new Dictionary<int, PAUserHeroInfo>();
	public Dictionary<float , int> _pvpArenaDistance = new Dictionary<float, int>();
	
	/// <summary>
	/// Remaining match seconds, counted down by PlayTimeCountDown and overwritten by EndTime
	/// replies.
	/// </summary>
	private SecureFloat _playStartTime = new SecureFloat();
	/// <summary>
	/// Last navigation destination reported by SendPvpCharacterInfo; comparing against it detects
	/// that a move has just finished.
	/// </summary>
	private Vector3 pos = Vector3.zero;
	
	public GameObject _mainCameraObj = null;
	/// <summary>
	/// Zoom captured in Awake, restored each time the arena scene finishes loading.
	/// </summary>
	private float _defaultCamera = 0;
	private GameObject _moveTargetEffect = null;
	/// <summary>
	/// Last target uid sent by Send_C2S_Pvp_Arena_Battle_ChangeTarget; together with
	/// lastSendChangeTarget it suppresses repeated sends.
	/// </summary>
	private int send_target = kBadPlayerUID;
	
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		
		// Binds each arena packet type to its handler; no arena reply is processed until this
		// component has woken.
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Info, Recv_S2C_Pvp_Arena_Info);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_Join, Recv_S2C_Pvp_Arena_Battle_Join);		
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_Ready, Recv_S2C_Pvp_Arena_Battle_Ready);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_User_Info, Recv_S2C_Pvp_Arena_Battle_User_Info);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_Start, Recv_S2C_Pvp_Arena_Battle_Start);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_User_Other, Recv_S2C_Pvp_Arena_Battle_User_Other);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_Move, Recv_S2C_Pvp_Arena_Battle_Move);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_ChangeTarget, Recv_S2C_Pvp_Arena_Battle_ChangeTarget);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_SetDamage, Recv_S2C_Pvp_Arena_Battle_SetDamage);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_UseSkill, Recv_S2C_Pvp_Arena_Battle_UseSkill);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_ChangeHero, Recv_S2C_Pvp_Arena_Battle_ChangeHero);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_Out, Recv_S2C_Pvp_Arena_Battle_Out);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_KillCount, Recv_S2C_Pvp_Arena_Battle_KillCount);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_UserRebirth, Recv_S2C_Pvp_Arena_Battle_UserRebirth);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_End, Recv_S2C_Pvp_Arena_Battle_End);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_UserDead, Recv_S2C_Pvp_Arena_Battle_UserDead);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_ChangeIdle, Recv_S2C_Pvp_Arena_Battle_ChangeIdle);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_CreateBuff, Recv_S2C_Pvp_Arena_Battle_CreateBuff);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_UserCashRebirth, Recv_S2C_Pvp_Arena_Battle_UserCashRebirth);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_reward_List, Recv_S2C_Pvp_Arena_reward_List);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_PreInfo, Recv_S2C_Pvp_Arena_PreInfo);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Reward_Check, Recv_S2C_Pvp_Arena_Reward_Check);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_GetBuff, Recv_S2C_Pvp_Arena_Battle_GetBuff);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_Score, Recv_S2C_Pvp_Arena_Battle_Score);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_EndTime, Recv_S2C_Pvp_Arena_Battle_EndTime);
		
		PacketManager.Instance.AddPacket(PacketType.Pvp_Arena_Battle_Stun_Notice, Recv_S2C_Pvp_Arena_Battle_Stun_Notice);
		PacketManager.Instance.AddPacket(PacketType.PvP_Arena_Battle_Dash_Notice, Recv_S2C_Pvp_Arena_Battle_Dash_Notice);
		PacketManager.Instance.AddPacket(PacketType.PvP_Arena_Battle_Passive, Recv_S2C_Pvp_Arena_Battle_Passive);
		PacketManager.Instance.AddPacket(PacketType.PvP_Arena_Battle_Defence_Shield, Recv_S2C_Pvp_Arena_Battle_DefenceShield);
		PacketManager.Instance.AddPacket(PacketType.PvP_Arena_Battle_Destroy_DefShield, Recv_S2C_Pvp_Arena_Battle_Destroy_DefShield);

		
		// Stores the inspector zoom so later scene loads can reset any change made during a match.
		_defaultCamera = _cameraZoom;
	}
	
	void OnDestroy()
	{
		Instance = null;
	}
	
	/// <summary>
	/// Only sends the request; the lobby UI changes once the reply reaches Recv_S2C_Pvp_Arena_Info.
	/// </summary>
	public void ShowPvpArenaUI()
	{
		Send_C2S_Pvp_Arena_Info();
	}
	
	/// <summary>
	/// False while an info request is outstanding and true once its reply has been handled; exposed
	/// read-only through IsArenaInfoUpdate.
	/// </summary>
	private bool _isArenaInfoUpdate = false;
	
	public bool IsArenaInfoUpdate
	{
		get
		{
			return _isArenaInfoUpdate;
		}
	}
	
	/// <summary>
	/// Goes over the main socket with SendPacketWaitRequest and marks the info as stale until the
	/// reply arrives.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Info()
	{
		C2S_PAInfo packet = new C2S_PAInfo();
		CPacket msg = new CPacket();
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Info);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
		_isArenaInfoUpdate = false;
	}
	
	/// <summary>
	/// Always stores the new info first, so callers reading _pvpArenaInfo see fresh values even
	/// when no UI changes follow.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Info(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		
		_isArenaInfoUpdate = true;
		
		_pvpArenaInfo = packet.GetBsonPacket<S2C_PAInfo>();
		// No UI is touched while the login screen or the result screen is up, or when loading has
		// not reached the main lobby.
		if (LoginMain.Instance && LoginMain.Instance.gameObject.activeInHierarchy == true)
		{
			return;
		}
		if(PvpArenaResultUI.Instance && PvpArenaResultUI.Instance.gameObject.activeSelf == true)
		{
			return;
		}
		if (LoadingUI.Instance.State != LoadingUI.LoadingUIState.kMainLobby)
			return;	
		
		// With the shop open only the info panel is refreshed; otherwise the arena UI is switched
		// to its lobby and the reward panels are hidden.
		if ( ShopUI.Instance != null && ShopUI.Instance.gameObject.activeSelf == true)
		{
			// 상품을 구매하였을 때 Key값이 바꼈다는 Message를 받을 경우 갱신.
			if (PvpArenaInfoUI.Instance != null)
			{
				PvpArenaInfoUI.Instance.UpdateInfo();
			}
		}
		else
		{
			PvpArenaUI.Instance.ChangeState(PvpArenaUI.PvpArenaUIState.kPvpArenaLobby);
			PvpArenaMyReward.Instance.Hide();
			PvpArenaRewardList.Instance.Hide();
			TopInfoUI.Instance.Show();
		}
	}
	
	/// <summary>
	/// Clearing the start flag here is what makes the first user-info reply of the next match load
	/// the scene. isJewel selects jewel payment, which the server may reject with kNotEnoughJewel;
	/// no potion uids are sent.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_Join(bool _isJewel)
	{
		_isPvpArenaStart = false;
		
		int[] test = null;
		
		C2S_PAJoin packet = new C2S_PAJoin();
		packet.portion_uids = test;
		packet.isJewel = _isJewel;
		CPacket msg = new CPacket();
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_Join);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}
	
	/// <summary>
	/// Dispatches on the join result; only kSuccess moves on to the arena server, and every other
	/// case shows a message and stays put.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_Join(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		
		_pvpArenaJoin = packet.GetBsonPacket<S2C_PAJoin>();
		
		switch ((PAJoinResult)_pvpArenaJoin.PAJoinResult)
		{
			case PAJoinResult.kSuccess:
			{
				// Covers a restart from the result screen, which must close before the new match
				// starts.
				if(PvpArenaResultUI.Instance != null && PvpArenaResultUI.Instance.gameObject.activeSelf == true)
				{
					PvpArenaResultUI.Instance.Hide();
				}
				
				// Local heroes and the previous match's users are cleared before connecting, so
				// nothing from the last match is reused.
				PlayerManager.Instance.ClearHero();
				
				_pvpArenaUserInfo.Clear();
				// The arena has its own socket; its server and port come from the join reply.
				ArenaSocket.Instance.ConnectArenaServer(_pvpArenaJoin.pvp_server, _pvpArenaJoin.pvp_port);

				ConnectUI.Instance.Show();					
			}
			break;
			
			case PAJoinResult.kNotEnoughPlayPoint:
			{
				// Closes the result screen first and then checks whether it is still active, which
				// picks between the two messages.
				PvpArenaResultUI.Instance.OnCloseClick();
				
				if(PvpArenaResultUI.Instance.gameObject.activeInHierarchy == true)
				{
					// The last string passed to PushMessageBox matches the name of a method on
					// this component, PlayPointNotEnoughPlayPointGoBack or BuyKey below, which the
					// box targets on this game object.
					MessageBoxUI.Instance.PushMessageBox(
						InGameMessageTable.GetPropertyFromLanguage("PvpArenaRestartNotEnoughPlayPoint"),
						this.gameObject,
						"PlayPointNotEnoughPlayPointGoBack");
				}
				else
				{
					MessageBoxUI.Instance.PushMessageBox(
						InGameMessageTable.GetPropertyFromLanguage("_valuePvpArenaNeedKey"),
						this.gameObject,
						"BuyKey",
						InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
				}
			}
			break;

			case PAJoinResult.kNotEnoughJewel:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_PvpArena_NotEnough_Jewel"));			
			}
			break;

			case PAJoinResult.kDailyAllUse:
			{
				if(PvpArenaResultUI.Instance.gameObject.activeInHierarchy == true)
				{
					MessageBoxUI.Instance.PushMessageBox(
						InGameMessageTable.GetPropertyFromLanguage("PvpArenaMaxTicketUse"),
						this.gameObject,
						"PlayPointNotEnoughPlayPointGoBack");
				}
				else
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PvpArenaMaxTicketUse"));
				}
			}
			break;
			
			default:
			{
				// Unknown result codes are shown as the raw number.
				MessageBoxUI.Instance.PushMessageBox(string.Format("Error. Code : {0}", _pvpArenaJoin.PAJoinResult));
			}
			break;
		}
	}
	
	/// <summary>
	/// Target of the message box raised from the join handler: leaves the arena entirely, stopping
	/// the death coroutine, clearing heroes, loading the town, closing the arena socket and hiding
	/// the battle UI.
	/// </summary>
	private void PlayPointNotEnoughPlayPointGoBack()
	{
		PvpArenaResponUI.Instance.gameObject.SetActive(false);

		Instance.StopPlayerDeadCoroutine();
		Instance.Send_C2S_Pvp_Arena_Info(); // key 수량 업데이트. key가 0일때 PlayPoint를 0으로 만들기 위해서.
		PlayerManager.Instance.ClearHero();
		TownInfo.Instance.LoadTownWithPvpArenaPlay();
		ArenaSocket.Instance.CloseSocket();
		PvpArenaBattleUI.Instance.Hide();
	}
	
	/// <summary>
	/// Goes over the arena socket; the connect indicator stays up until
	/// Recv_S2C_Pvp_Arena_Battle_User_Info hides it.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_User_Info()
	{
		ConnectUI.Instance.Hide();
		
		C2S_PAAllUserHeroInfo packet = new C2S_PAAllUserHeroInfo();
		CPacket msg = new CPacket();
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_User_Info);
		ArenaSocket.Instance.SendPacket(msg);
		
		ConnectUI.Instance.Show();
	}
	
	/// <summary>
	/// The same reply has two roles, selected by _isPvpArenaStart: before the match it loads the
	/// scene, and during the match it fills in characters for users that do not have one yet.
	/// </summary>
	public void Recv_S2C_Pvp_Arena_Battle_User_Info(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		
		_pvpArenaAllUserHeroInfo = packet.GetBsonPacket<S2C_PAAllUserHeroInfo>();
		PvpArenaRankUI.Instance.Hide();
		
		if (_isPvpArenaStart == true)
		{
			// The local user's own entry is skipped, and users whose character already exists are
			// left alone, so repeated replies do not duplicate characters.
			for (int i = 0; i < _pvpArenaAllUserHeroInfo.user_info_list.Length; i++)
			{
				if (_pvpArenaReady.user_uid != _pvpArenaAllUserHeroInfo.user_info_list[i].user_uid)        //게임 시작때 다른 플레이어 캐릭터 생성하기
				{
					Character pvpCharacter = CharacterManager.Instance.GetPvpCharacter(_pvpArenaAllUserHeroInfo.user_info_list[i].user_uid);
					if (pvpCharacter == null)
					{
						CreateOtherUserInfo(_pvpArenaAllUserHeroInfo.user_info_list[i]);
					}
				}
			}
			
			PvpArenaBattleUI.Instance.UpdateBattleRankList();
		}
		else
		{
			// First reply: no characters are built here. They are built after the scene loads,
			// when PvpArenaSceneLoadComplete sends this request again with the flag already true.
			_isPvpArenaStart = true;
			CharacterManager.Instance.ClearCharacter();
			LoadingUI.Instance.LoadSecene("PVP_8", LoadingUI.LoadingUIState.kPvpArena);
		}
		
		// 아레나에 들어가면 영웅선택창을 닫도록 해보자.
		if (HeroUIManager.Instance != null && HeroUIStatePvpArena.Instance != null)
		{
			HeroUIStatePvpArena.Instance.Hide();
			HeroUIManager.Instance.Hide();
		}
	}
	
	/// <summary>
	/// Runs once the arena scene is loaded. The party must exist before
	/// Send_C2S_Pvp_Arena_Battle_Start, because Start reads the play character's hp and position.
	/// </summary>
	public void PvpArenaSceneLoadComplete()
	{
		_cameraZoom = _defaultCamera;
		GlobalTable.PreloadEffect();
		
		// The scene camera's background colour is captured before the camera is destroyed, so the
		// battle camera can take it over.
		_mainCameraObj = Camera.mainCamera.gameObject;
		Color backgroundColor = Camera.mainCamera.backgroundColor;
		
		Destroy(_mainCameraObj);
		
		// The battle camera replaces the scene camera; LateUpdate moves _mainCameraObj each frame
		// to follow the player.
		GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>("resources/camera/BattleMainCamera");
		_mainCameraObj = (GameObject)Instantiate(obj, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
		
		Camera.mainCamera.backgroundColor = backgroundColor;
		
		BattleManager.Instance.StartBattle(BattleTypeEnum.kPvpArena);
		
		// The move marker is created hidden; LateUpdate shows it at a tapped point and hides it
		// after release.
		GameObject moveEffect = ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Arts/Effect/UI_Targeting/fx_move_point");
		_moveTargetEffect = (GameObject)Instantiate(moveEffect);
		_moveTargetEffect.SetActive(false);
		
		// Spawns the local party at the start zone assigned in the Ready reply.
		PlayerManager.Instance.CreatePvpArenaPlayerParty(_pvpArenaReady.start_zone_index);
		
		if (PvpArenaBattleUI.Instance != null)
		{
			PvpArenaBattleUI.Instance.InitScore();
			
			PvpArenaBattleUI.Instance.ResetCountDownPanel();
			PvpArenaBattleUI.Instance._label_Last_Time.gameObject.SetActive(false);
		}

		// With _isPvpArenaStart now true, this user-info reply creates the other players'
		// characters.
		Send_C2S_Pvp_Arena_Battle_User_Info();
		Send_C2S_Pvp_Arena_Battle_Start();
		// Stopping by name before starting keeps a reloaded scene from running two end-time
		// pollers.
		StopCoroutine("RequestBattleEndTime");
		StartCoroutine("RequestBattleEndTime");
	}
	
	/// <summary>
	/// Needs the join reply already stored, because the grade comes from _pvpArenaJoin and the uid
	/// from the login result.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_Ready()
	{
		ConnectUI.Instance.Show();
		
		C2S_Pvp_Arena_Battle_Ready packet = new C2S_Pvp_Arena_Battle_Ready();
		packet.uid = ClientSocket.Instance._loginResult.userID;
		packet.pvp_grade = _pvpArenaJoin.pvp_grade;
		
		CPacket msg = new CPacket();
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_Ready);
		ArenaSocket.Instance.SendPacket(msg);
	}
	
	/// <summary>
	/// A null packet is ignored. Result 0 moves on to the user-info request, which with the flag
	/// still false loads the scene; any other result only shows its code.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_Ready(CPacket packet)
	{
		if ( packet == null)
		{
			return;
		}
		ConnectUI.Instance.Hide();
		
		_pvpArenaReady = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_Ready>();
		
		if (_pvpArenaReady.result == 0)
		{
			ConnectUI.Instance.Show();
			Send_C2S_Pvp_Arena_Battle_User_Info();
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format("Error. Code : {0}", _pvpArenaReady.result));
		}
	}
	
	/// <summary>
	/// play_hero_index is the first non-zero value in the arena party, zero meaning an empty slot.
	/// For a party of {0, 1234, 5678} it sends 1234; if every slot is zero the field keeps its
	/// default.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_Start()
	{
		C2S_PAStart packet = new C2S_PAStart();
		packet.user_uid = _pvpArenaReady.user_uid;
		packet.hp = (int)PlayerManager.Instance.GetPlayCharacter()._hp;
		packet.x = PlayerManager.Instance.GetPlayCharacter().transform.localPosition.x;
		packet.y = PlayerManager.Instance.GetPlayCharacter().transform.localPosition.y;
		packet.z = PlayerManager.Instance.GetPlayCharacter().transform.localPosition.z;
		
		int[] indexArray = HeroInven.Instance.HeroInvenData.pvparena_party;
		
		for (int i = 0; i < indexArray.Length; i++)
		{
			if (indexArray[i] != 0)
			{
				packet.play_hero_index = indexArray[i];
				break;
			}
		}
		
		CPacket msg = new CPacket();
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_Start);
		ArenaSocket.Instance.SendPacket(msg);
		
		ConnectUI.Instance.Show();
		
		// Starting a match always begins alive, which re-enables Send_C2S_Pvp_Arena_Battle_Out.
		_isDead = false;
	}
	/// <summary>
	/// StopAllCoroutines also ends RequestBattleEndTime, ViewPacketIcon and any earlier countdown
	/// or position stream, so only the three coroutines started next keep running.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_Start(CPacket packet)
	{
		if ( packet == null)
		{
			return;
		}
		ConnectUI.Instance.Hide();
		
		_pvpArenaStart = packet.GetBsonPacket<S2C_PAStart>();

		//--- 배틀 초기 셋팅. 시간 코루틴 돌리기 & 상대방 정보 요청.
		_isPvpArenaStart = true;
		
		StopAllCoroutines();
		
		StartCoroutine("CheckUserInfo");
		// The countdown starts from the server's remaining seconds; EndTime replies later restart
		// or correct it.
		StartCoroutine("PlayTimeCountDown", _pvpArenaStart.end_time_seconds);
		StartCoroutine("SendPvpCharacterInfo");
		
		if(PlayerManager.Instance.GetPlayCharacter() != null)
		{
			int[] indexArray = HeroInven.Instance.HeroInvenData.pvparena_party;
			
			// Here the slot index is found, not the hero uid, because
			// Send_C2S_Pvp_Arena_Battle_ChangeHero looks the uid up itself: for {0, 1234}
			// firstHeroIndex is 1 and the packet carries 1234. If every slot is empty it stays 0.
			int firstHeroIndex = 0;
			
			for (int i = 0; i < indexArray.Length; i++)
			{
				if (indexArray[i] != 0)
				{
					firstHeroIndex = i;
					break;
				}
			}
			
			Send_C2S_Pvp_Arena_Battle_ChangeHero(firstHeroIndex, 
			                                     (int)PlayerManager.Instance.GetPlayCharacter()._hp, 
			                                     PlayerManager.Instance.GetPlayCharacter().transform.localPosition,
			                                     true);
		}

		// A buffId of 0 means no buff is on the field at start.
		if (_pvpArenaStart.buffId != 0)
		{
			PvpArenaBattleUI.Instance.SetCreateBuff(_pvpArenaStart.buffId);
		}
		
		// Reports the match start to analytics.
		AsatPlugin.Event("battleroyalstart",1);
		AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN"); // Archery Battlefield Start
		Adjust.trackEvent(adjustEvent);
	}
	
	/// <summary>
	/// Safety net: one second after the start, if the user list came back empty, it is requested
	/// again.
	/// </summary>
	private System.Collections.IEnumerator CheckUserInfo()
	{
		yield return new WaitForSeconds(1.0f);
		
		if (_pvpArenaAllUserHeroInfo.user_info_list.Length == 0)
		{
			Send_C2S_Pvp_Arena_Battle_User_Info();
		}
	}
	
	/// <summary>
	/// Streams the local position every 0.5 s while a player exists and the match runs, and reports
	/// idle state alongside.
	/// </summary>
	private IEnumerator SendPvpCharacterInfo()
	{
		int skipCount = 0;
		
		while (PlayerManager.Instance.GetPlayCharacter() != null && _isPvpArenaStart == true)
		{
			if (PlayerManager.Instance.GetPlayCharacter() != null &&
			    PlayerManager.Instance.GetPlayCharacter().IsDead == false)
			{
				// While a path is active the position is sent on every tick.
				if (PlayerManager.Instance.GetPlayCharacter().NavAgent.hasPath)
				{
					// 현재 이동 중이라면 위치를 보낸다
					pos = PlayerManager.Instance.GetPlayCharacter().NavAgent.destination;
					Send_C2S_Pvp_Arena_Battle_Move();
				}
				else
				{
					// The first tick after the destination changed without a path sends one final
					// position and waits an extra 0.2 s.
					if (pos != PlayerManager.Instance.GetPlayCharacter().NavAgent.destination)
					{
						// 이동을 마쳤다면 위치를 보낸다
						pos = PlayerManager.Instance.GetPlayCharacter().NavAgent.destination;
						Send_C2S_Pvp_Arena_Battle_Move();
						yield return new WaitForSeconds(0.2f);
					}
					else
					{
						// 이동 중이 아니고, 도착지가 같으면 여러 번 건너뛴 뒤 주기적으로 다시 보낸다.
						skipCount++;
						// Otherwise a heartbeat goes out on every seventh quiet tick, about every
						// 3.5 s. skipCount is only reset when the heartbeat fires, so quiet ticks
						// before a move still count toward it.
						if (skipCount > 6)
						{
							pos = PlayerManager.Instance.GetPlayCharacter().NavAgent.destination;
							Send_C2S_Pvp_Arena_Battle_Move();
							skipCount = 0;
						}
					}
				}

				if (PlayerManager.Instance.GetPlayCharacter() != null &&
				    PlayerManager.Instance.GetPlayCharacter()._currentState != null && 
				    PlayerManager.Instance.GetPlayCharacter()._currentState.StateType == CharacterStateType.eIdle)
				{
					// Send_C2S_Pvp_Arena_Battle_ChangeIdle throttles itself to once per 0.5 s.
					Send_C2S_Pvp_Arena_Battle_ChangeIdle();
				}
			}

			yield return new WaitForSeconds(0.5f);
		}
		
		yield break;
	}
	
	/// <summary>
	/// Sends the character's current position rather than its navigation destination; the
	/// destination only drives when sends happen.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_Move()
	{
		CPacket msg = new CPacket();
		C2S_PAMove packet = new C2S_PAMove();
		
		packet.user_uid = _pvpArenaReady.user_uid;
		
		packet.x = PlayerManager.Instance.GetPlayCharacter().transform.localPosition.x;
		packet.y = PlayerManager.Instance.GetPlayCharacter().transform.localPosition.y;
		packet.z = PlayerManager.Instance.GetPlayCharacter().transform.localPosition.z;
		
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_Move);
		ArenaSocket.Instance.SendPacket(msg);
	}
	
	/// <summary>
	/// Reports damage dealt; the server answers with the target's authoritative hp in
	/// Recv_S2C_Pvp_Arena_Battle_SetDamage.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_SetDamage(int attackerUID, int targetUID, int damage, bool playHitAnimation, bool is_summon)
	{
		CPacket msg = new CPacket();
		C2S_PASetDamage packet = new C2S_PASetDamage();
		
		packet.attacker_uid = attackerUID;
		packet.damage = damage;
		packet.target_uid = targetUID;
		packet.is_summon = is_summon;
		
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_SetDamage);
		ArenaSocket.Instance.SendPacket(msg);
	}
	
	/// <summary>
	/// Target uids come from chainList in order when one is given (an empty list sends an empty
	/// array); otherwise the single current target is sent, which is -1 when none is selected.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_UseSkill(int skill, List<Character> chainList = null)
	{
		CPacket msg = new CPacket();
		C2S_PAUseSkill packet = new C2S_PAUseSkill();
		
		packet.attacker_uid = _pvpArenaReady.user_uid;
		packet.skill_number = skill;
		
		List<int> tUIDList = new List<int>();
		
		if (chainList != null)
		{
			for (int i = 0; i < chainList.Count; i++)
			{
				tUIDList.Add(chainList[i]._pvpUID);
			}
		}
		else
		{
			tUIDList.Add(GetPlayerTargetUID());
		}

		packet.target_uid = tUIDList.ToArray();
		
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_UseSkill);
		ArenaSocket.Instance.SendPacket(msg);
	}
	
	/// <summary>
	/// heroIndex is a slot in the arena party, and the packet carries the hero uid stored there, so
	/// an index outside the party array throws before anything is sent. The local entry in
	/// _pvpArenaUserInfo is updated to match, then the rank list is refreshed.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_ChangeHero(int heroIndex, int heroHP, Vector3 pos, bool isRebirth)
	{
		CPacket msg = new CPacket();
		C2S_PAChangeHero packet = new C2S_PAChangeHero();
		
		packet.user_uid = _pvpArenaReady.user_uid;

		int[] indexArray = HeroInven.Instance.HeroInvenData.pvparena_party;

		packet.play_hero_index = indexArray[heroIndex];
		packet.max_hp = heroHP;
		packet.x = pos.x;
		packet.y = pos.y;
		packet.z = pos.z;
		packet.isRebirth = isRebirth;
		
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_ChangeHero);
		ArenaSocket.Instance.SendPacket(msg);
		
		PAUserHeroInfo val = null;
		if (_pvpArenaUserInfo.TryGetValue(_pvpArenaReady.user_uid, out val))
		{
			val.play_hero_index = indexArray[heroIndex];
		}
		
		PvpArenaBattleUI.Instance.UpdateBattleRankList();
	}
	
	/// <summary>
	/// Returns kBadPlayerUID when there is no play character or it has no target.
	/// </summary>
	public int GetPlayerTargetUID()
	{
		int target_uid = kBadPlayerUID;
		
		if (PlayerManager.Instance.GetPlayCharacter() != null)
		{
			Character _target = PlayerManager.Instance.GetPlayCharacter()._target;
			
			if (_target != null)
			{
				target_uid = _target._pvpUID;
			}
		}
		
		return target_uid;
	}
	
	/// <summary>
	/// A repeat of the same target within 0.5 s of the previous send is dropped: with 42 sent at t
	/// = 10.0, another 42 at 10.3 is skipped and one at 10.6 is sent. A different target is always
	/// sent.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_ChangeTarget()
	{
		int target_uid = GetPlayerTargetUID();
		
		if (send_target == target_uid && (Time.realtimeSinceStartup - lastSendChangeTarget) < 0.5f)
		{
			// 전에 보낸 타겟과 같으면 스킵
			return;
		}
		
		// The send time is recorded before the send, so the 0.5 s window counts from the last
		// attempt that passed the check.
		lastSendChangeTarget = Time.realtimeSinceStartup;
		
		// Both paths record the uid in send_target and send it, so clearing the target reaches the
		// server as -1.
		if (PlayerManager.Instance.GetPlayCharacter() != null && 
		    PlayerManager.Instance.GetPlayCharacter().IsDead == false && target_uid == kBadPlayerUID)
		{
			send_target = target_uid;
			CPacket msg = new CPacket();
			C2S_PAChangeTarget packet = new C2S_PAChangeTarget();
			
			packet.user_uid = _pvpArenaReady.user_uid;
			packet.target_user_uid = target_uid;
			
			msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_ChangeTarget);
			ArenaSocket.Instance.SendPacket(msg);
		}
		else
		{
			send_target = target_uid;
			//팝업 크리처 선택 무시에서 일단 target_uid 정보를 보내도록 합니다.
			CPacket msg = new CPacket();
			C2S_PAChangeTarget packet = new C2S_PAChangeTarget();
			
			packet.user_uid = _pvpArenaReady.user_uid;
			packet.target_user_uid = target_uid;
			
			msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_ChangeTarget);
			ArenaSocket.Instance.SendPacket(msg);
		}
	}
	
	/// <summary>
	/// Zoom value restored by StopPlayerDeadCoroutine.
	/// </summary>
	private float saveCameraZoom;
	/// <summary>
	/// Realtime second of the last target change sent, for the 0.5 s suppression window.
	/// </summary>
	private float lastSendChangeTarget = 0.0f;
	/// <summary>
	/// Realtime second of the last idle notice sent, for its 0.5 s throttle.
	/// </summary>
	private float lastIdleSendTime = 0.0f;
	/// <summary>
	/// True from death until a respawn or a new start; while set, Send_C2S_Pvp_Arena_Battle_Out
	/// does nothing.
	/// </summary>
	public bool _isDead = false;
	
	/// <summary>
	/// Each frame in an arena battle: handles tap-to-move, hides the move marker, places the
	/// camera, and forces dead state on characters whose hp has run out. Outside an arena battle it
	/// returns at once.
	/// </summary>
	void LateUpdate()
	{
		if(BattleManager.Instance == null)
		{
			return;
		}

		if (BattleManager.Instance)
		{
			if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpArena)
			{
				return;
			}
		}
		
		// Tap-to-move applies only while the left button is held and the joystick option is off.
		if (BattleManager.Instance && 
		    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena && 
		    Main.Instance.onLeftButtonDown == true &&
		    GameOptionsUI.Instance.joystickOption == false)
		{
			Character playCharacter = PlayerManager.Instance.GetPlayCharacter();
			
			if (playCharacter == null)
			{
				return;
			}
			
			// Input is ignored while the player is casting, dead, stunned, knocked back or moving
			// back, so taps cannot cut those states short.
			if (playCharacter._currentState.StateType != CharacterStateType.eSkill &&
			    playCharacter._currentState.StateType != CharacterStateType.eDead &&
			    playCharacter._currentState.StateType != CharacterStateType.eStun &&
			    playCharacter._currentState.StateType != CharacterStateType.eKnockBack &&
			    playCharacter._currentState.StateType != CharacterStateType.eMoveBack)
			{
				RaycastHit hit;
				// The Raycast result is not checked; when nothing is hit, hit keeps its default
				// point of zero, which the next check treats as a miss, so a genuine hit exactly
				// at the world origin is ignored too.
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				Physics.Raycast(ray, out hit);

				if(hit.point != Vector3.zero)
				{
					// Tapping a character does not move the player; only ground hits do, and they
					// also drop the current target.
					if(hit.collider.GetComponent<Character>() == null)
					{
						PlayerManager.Instance.GetPlayCharacter().MoveToPoint(hit.point);
						PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eMove);
						PlayerManager.Instance.GetPlayCharacter()._target = null;

						if (_moveTargetEffect)
						{
							_moveTargetEffect.SetActive(true);
							_moveTargetEffect.transform.position = hit.point;
						}
					}
				}
			}
		}

		if (Main.Instance.onLeftButtonDown == false)
		{
			// The marker stays visible for 0.5 s after the button is released.
			if (Time.realtimeSinceStartup - Main.Instance._mouseUpStartTime > 0.5f)
			{
				if (_moveTargetEffect)
				{
					_moveTargetEffect.SetActive(false);
				}
			}
		}
		
		if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
		{
			// The offset (0, -0.5, _cameraZoom) is rotated by pitch and yaw, added to the player's
			// position and raised by 1. With the defaults (pitch 20, zoom -15) it becomes about
			// (0, 4.66, -14.27), so the camera sits about 5.66 above and 14.27 behind the player,
			// tilted down 20 degrees.
			Quaternion cameraRot = Quaternion.Euler(_cameraY, _cameraX, 0);
			Vector3 cameraPos = cameraRot * new Vector3(0.0f, -0.5f, _cameraZoom) + PlayerManager.Instance.GetPlayCharacter().transform.localPosition;
			cameraPos.y += 1;
			_mainCameraObj.transform.rotation = cameraRot;
			_mainCameraObj.transform.position = cameraPos;
		}
		
		// Catches characters whose hp reached zero without a dead transition, for example through
		// a server hp value, and clears their target before switching them to dead.
		for (int i = 0; i < CharacterManager.Instance.GetCharacters().Count; i++)
		{
			if (CharacterManager.Instance.GetCharacters()[i]._hp <= 0)
			{
				if (CharacterManager.Instance.GetCharacters()[i]._currentState != null)
				{
					if (CharacterManager.Instance.GetCharacters()[i]._currentState.StateType != CharacterStateType.eDead)
					{
						if (CharacterManager.Instance.GetCharacters()[i] != null)
						{
							CharacterManager.Instance.GetCharacters()[i]._target = null;
							CharacterManager.Instance.GetCharacters()[i].ChangeState(CharacterStateType.eDead);
						}
					}
				}
			}
		}
	}
	

	private void CheckOhterUserDistance(Character otherUserCharacter, int userId)
	{
	}
	
	private void CheckAllUserDistance()
	{
		for (int i = 0; i < PvpArenaBattleUI.Instance.arenaList.Count; i++)
		{
			if (PvpArenaBattleUI.Instance.arenaList[i].user_uid != _pvpArenaReady.user_uid)
			{
				Character pvpCharacter = CharacterManager.Instance.GetPvpCharacter(PvpArenaBattleUI.Instance.arenaList[i].user_uid);
				CheckOhterUserDistance(pvpCharacter, PvpArenaBattleUI.Instance.arenaList[i].user_uid);
			}
		}
	}
	
	// 1. 새로운 유저가 찾아날때.
	// 2. 게임을 시작할 때.

	private void CreateOtherUserInfo(PAUserHeroInfo otherInfo)
	{
		if(_pvpArenaReady == null)
		{
			return;
		}

		{
			PAUserHeroInfo info = otherInfo;
			
			if (_pvpArenaUserInfo.ContainsKey(info.user_uid))
			{
				_pvpArenaUserInfo.Remove(info.user_uid);
			}
			
			// 2. 다른 유저 캐릭터를 생성한다.
			
			// 인원수대로 캐릭터를 생성한다.
			int heroCount = info.hero.Length;
			// One slot per hero; a slot stays null when its table row or model is missing, which
			// is why later loops check each entry for null.
			info.heroCharacter = new HeroCharacter[heroCount];
			
			GameObject startPoint = PvpArenaPositionInfo.Instance.StartPosition[info.start_zone_index];
			
			for (int i = 0; i < heroCount; i++)
			{
				int dataID =  info.hero[i].hero_table_id;
				string basePath = ResourceManager.CharacterPath();

				HeroTableData heroData = Table<HeroTableData>.GetProperty(dataID); 
				if (heroData != null)
				{
					// The model path comes from the hero's DataCode unless a costume row exists,
					// in which case the costume prefab replaces it.
					string charModelPath = basePath + heroData.DataCode;
					CostumeTableData costumeTableData = Table<CostumeTableData>.GetProperty(info.hero[i].costume_id);
					if (costumeTableData != null)
					{
						charModelPath = basePath + costumeTableData.CostumePrefab;
					}
					
					GameObject go = ResourceManager.Instance.RetrieveObject<GameObject>(charModelPath);
					if (go != null)
					{
						go = (GameObject)Instantiate(go, new Vector3(info.x, info.y, info.z), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
						
						info.heroCharacter[i] = go.AddComponent<HeroCharacter>();
						// The local user's hero uses its own data and the local guild buff; other
						// users are rebuilt from the equipment lists in the packet.
						if (info.user_uid == _pvpArenaReady.user_uid)
						{
							info.heroCharacter[i].SetHeroData(heroData, info.hero[i], UserInfo.Instance.Guild_Skill.guildBuff);
						}
						else
						{
							// For each equipment kind, the list is scanned for an item whose
							// equip_hero_uid matches this hero's uid; null lists and entries are
							// skipped, a later match replaces an earlier one, and no match leaves
							// null.
							EquipInfo weaponData = null, armorData = null, helmatData = null;
							EquipInfo shoseData = null, necklaceData = null, ringData = null;
							
							if (info.weaponData != null)
							{
								for (int equipIndex = 0; equipIndex < info.weaponData.Length; equipIndex++)
								{
									if (info.weaponData[equipIndex] != null)
									{
										if (info.weaponData[equipIndex].equip_hero_uid.Equals(info.hero[i].uid))
										{
											weaponData = info.weaponData[equipIndex];
										}
									}
								}
							}

							if (info.armorData != null)
							{
								for (int equipIndex = 0; equipIndex < info.armorData.Length; equipIndex++)
								{
									if (info.armorData[equipIndex] != null)
									{
										if (info.armorData[equipIndex].equip_hero_uid.Equals(info.hero[i].uid))
										{
											armorData = info.armorData[equipIndex];
										}
									}
								}
							}
							
							
							if (info.helmatData != null)
							{
								for (int equipIndex = 0; equipIndex < info.helmatData.Length; equipIndex++)
								{
									if (info.helmatData[equipIndex] != null)
									{
										if (info.helmatData[equipIndex].equip_hero_uid.Equals(info.hero[i].uid))
										{
											helmatData = info.helmatData[equipIndex];
										}
									}
								}
							}
							
							if (info.shoseData != null)
							{
								for (int equipIndex = 0; equipIndex < info.shoseData.Length; equipIndex++)
								{
									if (info.shoseData[equipIndex] != null)
									{
										if (info.shoseData[equipIndex].equip_hero_uid.Equals(info.hero[i].uid))
										{
											shoseData = info.shoseData[equipIndex];
										}
									}
								}
							}
							
							if (info.necklaceData != null)
							{
								for (int equipIndex = 0; equipIndex < info.necklaceData.Length; equipIndex++)
								{
									if (info.necklaceData[equipIndex] != null)
									{
										if (info.necklaceData[equipIndex].equip_hero_uid.Equals(info.hero[i].uid))
										{
											necklaceData = info.necklaceData[equipIndex];
										}
									}
								}
							}

							if (info.ringData != null)
							{
								for (int equipIndex = 0; equipIndex < info.ringData.Length; equipIndex++)
								{
									if (info.ringData[equipIndex] != null)
									{
										if (info.ringData[equipIndex].equip_hero_uid.Equals(info.hero[i].uid))
										{
											ringData = info.ringData[equipIndex];
										}
									}
								}
							}
							
							info.heroCharacter[i].SetHeroData(heroData, 
							                                  info.hero[i].level, info.hero[i].trans_level, info.hero[i].enchant,
							                                  weaponData, armorData, helmatData, shoseData, necklaceData, ringData,
							                                  info.hero[i].attribute_id, info.hero[i].skill_enchant_list, info.guildBuff,
							                                  info.constellation_id, info.leader_table_id);
						}
						
						// Every hero of the user starts with the single hp value in the entry, not
						// a per-hero value.
						info.heroCharacter[i]._hp = info.hp;
						info.heroCharacter[i]._isEnemy = true;
						info.heroCharacter[i]._pvpUID = info.user_uid;
						info.heroCharacter[i]._pvpMode = true;
						info.heroCharacter[i]._heroUID = info.hero[i].uid;
						
						info.heroCharacter[i].CharacterNickname(info.nick_name);

						// play_hero_index is compared to hero uids here. Only the hero in play is
						// registered with CharacterManager, so GetPvpCharacter finds the displayed
						// hero; a hero with zero hp is kept hidden, and the rest wait hidden for a
						// ChangeHero.
						if (info.hero[i].uid == info.play_hero_index)
						{
							CharacterManager.Instance.AddCharacter(info.heroCharacter[i]);
							
							if (info.heroCharacter[i]._hp <= 0)
							{
								info.heroCharacter[i].ChangeState(CharacterStateType.eHide);
								info.heroCharacter[i].SetDefaultState(CharacterStateType.eHide);
							}
							else
							{
								info.heroCharacter[i].SetDefaultState(CharacterStateType.eIdle);
							}
						}
						else
						{
							info.heroCharacter[i].SetDefaultState(CharacterStateType.eHide);
						}
					}
				}
			}
			
			if (!_pvpArenaUserInfo.ContainsKey(info.user_uid))
			{
				_pvpArenaUserInfo.Add(info.user_uid, info);
			}
		}
	}
	
	/// <summary>
	/// A user who joined mid-match: the join notice is shown and their characters are built, unless
	/// the packet describes the local player. The rank list is refreshed in both cases.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_User_Other(CPacket packet)
	{
		otherUserHeroInfo = packet.GetBsonPacket<S2C_PAOtherUserInfoHeroInfo>();
		if (otherUserHeroInfo.user_info.user_uid != _pvpArenaReady.user_uid)
		{
			if (PvpArenaBattleUI.Instance != null)
			{
				PvpArenaBattleUI.Instance.ShowJoinOtherUserId();
			}
			
			CreateOtherUserInfo(otherUserHeroInfo.user_info);
		}
		
		PvpArenaBattleUI.Instance.UpdateBattleRankList();
	}
	
	/// <summary>
	/// Throttled to one send per 0.5 s of real time; does nothing before the Ready reply.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_ChangeIdle()
	{
		if (_pvpArenaReady != null)
		{
			if (Time.realtimeSinceStartup - lastIdleSendTime > 0.5f)
			{
				lastIdleSendTime = Time.realtimeSinceStartup;
				
				CPacket msg = new CPacket();
				C2S_Pvp_Arena_Battle_ChangeIdle packet = new C2S_Pvp_Arena_Battle_ChangeIdle();
				
				packet.user_uid = _pvpArenaReady.user_uid;
				
				msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_ChangeIdle);
				ArenaSocket.Instance.SendPacket(msg);
			}
		}
	}
	
	/// <summary>
	/// Puts another user's character into idle and clears its target, unless it is already idle,
	/// casting, stunned or dead; the local player's own echo is ignored.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_ChangeIdle(CPacket packet)
	{
		S2C_Pvp_Arena_Battle_ChangeIdle tPacket = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_ChangeIdle>();
		
		if (_pvpArenaReady != null)
		{
			if (CharacterManager.Instance != null)
			{
				if (tPacket.user_uid != _pvpArenaReady.user_uid)
				{
					Character pvpCharacter = CharacterManager.Instance.GetPvpCharacter(tPacket.user_uid);
					
					if (pvpCharacter != null)
					{
						if (pvpCharacter._currentState != null)
						{
							if (pvpCharacter._currentState.StateType != CharacterStateType.eIdle)
							{
								if (pvpCharacter._currentState.StateType != CharacterStateType.eSkill)
								{
									if (pvpCharacter._currentState.StateType != CharacterStateType.eStun &&
									    !pvpCharacter.IsDead)
									{
										pvpCharacter._target = null;
										pvpCharacter.ChangeState(CharacterStateType.eIdle);
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Handles only other users' moves during a match. An unknown sender triggers a user-list
	/// request, and the move is still applied if the character turns up later.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_Move(CPacket packet)
	{
		if (_isPvpArenaStart == true)
		{
			S2C_PAMove tPacket = packet.GetBsonPacket<S2C_PAMove>();
			if (tPacket.user_uid != _pvpArenaReady.user_uid)
			{
				Character pvpCharacter = CharacterManager.Instance.GetPvpCharacter(tPacket.user_uid);
				
				// 못찾는 상태이면. 
				if (pvpCharacter == null)
				{
					Send_C2S_Pvp_Arena_Battle_User_Info();
				}
				
				if (pvpCharacter != null && pvpCharacter._currentState)
				{
					// Moves are dropped while the character is dead, showing, hidden, casting,
					// stunned or evading, so those animations are not interrupted.
					if (pvpCharacter._currentState.StateType != CharacterStateType.eDead &&
					    pvpCharacter._currentState.StateType != CharacterStateType.eShow &&
					    pvpCharacter._currentState.StateType != CharacterStateType.eHide &&
					    pvpCharacter._currentState.StateType != CharacterStateType.eSkill &&
					    pvpCharacter._currentState.StateType != CharacterStateType.eStun &&
						pvpCharacter._currentState.StateType != CharacterStateType.eEvastion)
					{
						Vector3 movePos = new Vector3(tPacket.x, tPacket.y, tPacket.z);
						
						// A gap of more than 10 units uses MoveSet instead of pathing: a character
						// at (0,0,0) sent to (12,0,0) takes MoveSet. A nearer point is pathed to
						// only from idle, so a character already moving or attacking keeps its
						// current action.
						if (Vector3.Distance(pvpCharacter.gameObject.transform.localPosition, movePos) > 10.0f)
						{
							pvpCharacter.MoveSet(movePos);
						}
						else if (pvpCharacter._currentState && pvpCharacter._currentState.StateType == CharacterStateType.eIdle)
						{
							pvpCharacter.MoveToPoint(movePos);
						}

						CheckOhterUserDistance(pvpCharacter, tPacket.user_uid);
					}
				}
					
				// Flashes the network icon on the rank row of the user who sent the move.
				for (int i = 0; i < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; i++)
				{
					if (tPacket.user_uid == PvpArenaBattleUI.Instance._arenaBattleRankList[i]._userUID)
					{
						StartCoroutine("ViewPacketIcon", i);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the row's packet icon for 0.5 s; rows without an icon are skipped.
	/// </summary>
	IEnumerator ViewPacketIcon(int i)
	{
		if (PvpArenaBattleUI.Instance._arenaBattleRankList[i]._packetIcon != null)
		{
			PvpArenaBattleUI.Instance._arenaBattleRankList[i]._packetIcon.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			PvpArenaBattleUI.Instance._arenaBattleRankList[i]._packetIcon.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Mirrors another user's target choice. An unknown or -1 target sends the character to idle
	/// unless it is idle, dead, casting or stunned; a known target starts an attack unless it is
	/// dead, casting or stunned.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_ChangeTarget(CPacket packet)
	{
		S2C_PAChangeTarget tPacket = packet.GetBsonPacket<S2C_PAChangeTarget>();
		
		if (_pvpArenaReady != null)
		{
			if (tPacket != null)
			{
				if (tPacket.user_uid != _pvpArenaReady.user_uid)
				{
					if (CharacterManager.Instance != null)
					{
						Character character = CharacterManager.Instance.GetPvpCharacter(tPacket.user_uid);
						Character target = CharacterManager.Instance.GetPvpCharacter(tPacket.target_user_uid);

						if (character)
						{
							if (target == null)
							{
								if (character._currentState && 
								    character._currentState.StateType != CharacterStateType.eIdle && 
								    character._currentState.StateType != CharacterStateType.eDead &&
								    character._currentState.StateType != CharacterStateType.eSkill &&
								    character._currentState.StateType != CharacterStateType.eStun)
								{
									character._target = null;
									character.ChangeState(CharacterStateType.eIdle);
								}
							}
							else
							{
								if (character._currentState != null)
								{
									if (character._currentState.StateType != CharacterStateType.eDead &&
									    character._currentState.StateType != CharacterStateType.eSkill &&
									    character._currentState.StateType != CharacterStateType.eStun)
									{
										character._target = target;
										character.ChangeState(CharacterStateType.eAttack);
									}
								}
							}
						}
						else if (_isPvpArenaStart == true)
						{
							Send_C2S_Pvp_Arena_Battle_User_Info();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Before the fight begins, asks for the end time once per second; the loop ends when an
	/// EndTime reply marks the Ready state as started. StopAllCoroutines in the Start handler also
	/// ends it.
	/// </summary>
	private IEnumerator RequestBattleEndTime()
	{
		while (_pvpArenaReady != null && _pvpArenaReady.is_start == false) 
		{
			Send_C2S_Pvp_Arena_Battle_EndTime();
			yield return new WaitForSeconds(1.0f);
		}		
	}
	
	/// <summary>
	/// Applies server-confirmed damage during a match. For non-summon damage, a missing attacker or
	/// target triggers a user-list request; the damage is still applied if the target exists.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_SetDamage(CPacket packet)
	{
		if (_isPvpArenaStart == true)
		{
			S2C_PASetDamage tPacket = packet.GetBsonPacket<S2C_PASetDamage>();
			
			HeroInfo[] heroInfo = null;
			if (_pvpArenaUserInfo.ContainsKey(tPacket.target_uid))
			{
				heroInfo = _pvpArenaUserInfo[tPacket.target_uid].hero;
			}
			
			Character pvpCharacter = CharacterManager.Instance.GetPvpCharacter(tPacket.target_uid);
			Character attackCharacter = CharacterManager.Instance.GetPvpCharacter(tPacket.attacker_uid);
			
			Debug.LogError("Recv SetDamage : " + tPacket.target_uid + ", " + tPacket.attacker_uid + " , " + tPacket.damage + " , " + tPacket.target_hp);
			
			// 소환 체크. is_summon 데미지를 받는 사람
			if (!tPacket.is_summon)
			{
				if (pvpCharacter == null || attackCharacter == null)
				{
					Send_C2S_Pvp_Arena_Battle_User_Info();
				}
			}

			bool isSummonDamage = false;
			
			if (pvpCharacter)
			{
				if (pvpCharacter._currentState != null)
				{
					// Targets that are dead, showing or hidden take no damage.
					if (pvpCharacter._currentState.StateType != CharacterStateType.eDead &&  pvpCharacter._currentState.StateType != CharacterStateType.eShow && pvpCharacter._currentState.StateType != CharacterStateType.eHide)
					{
						if (tPacket.damage > 0)
						{
							// Positive damage is ignored when the local hp is already below the
							// server's: with local hp 300 and target_hp 450, a hit of 50 is
							// dropped, which is the case the existing comment describes.
							if (pvpCharacter._hp < tPacket.target_hp)
							{
								// missing 된 경우. 보내지 않는다. 너무 하혈이 걸려서.
								return;
							}
						}

						if (pvpCharacter._barUI != null)
						{
						pvpCharacter._barUI.AddDamageEffect(-tPacket.damage, false);
						}

						// The popup shows the damage as a negative number, and SetPvpDamage
						// receives the server's hp and shield so the local values follow the
						// server.
						pvpCharacter.SetPvpDamage(attackCharacter, tPacket.damage, tPacket.target_hp, tPacket.target_shield, isSummonDamage);
					}
				}
			}
		}
	}

	/// <summary>
	/// Replays another user's skill. An empty target list gets a user-list request during a match
	/// and nothing else, and an unknown attacker is handled the same way.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_UseSkill(CPacket packet)
	{
		S2C_PAUseSkill tPacket = packet.GetBsonPacket<S2C_PAUseSkill>();
		
		if (tPacket.attacker_uid != _pvpArenaReady.user_uid)
		{
			if (tPacket.target_uid == null || tPacket.target_uid.Length == 0)
			{
				if (_isPvpArenaStart == true)
				{
					Send_C2S_Pvp_Arena_Battle_User_Info();
				}
				return;
			}
			
			Character attackCharacter = CharacterManager.Instance.GetPvpCharacter(tPacket.attacker_uid);
			
			if (attackCharacter)
			{
				int attack_skill = tPacket.skill_number;
				
				// Skill number 5 is the accessory slot, noted as a potion, and takes no target.
				// Other numbers outside the range of _skillProperty are ignored.
				if (attack_skill == 5) // 포션
				{
					attackCharacter.UseAccessorySkill();
				}
				else if (attack_skill < attackCharacter._skillProperty.Count && attack_skill >= 0)
				{
					Character targetCharacter = CharacterManager.Instance.GetPvpCharacter(tPacket.target_uid[0]);
					
					if (targetCharacter != null)
					{
						attackCharacter._target = targetCharacter;
					}
					// The cast below assumes ChangeState has already made the skill state current,
					// so the switch must happen before _currentState is read.
					attackCharacter.ChangeState(CharacterStateType.eSkill);
					
					CharacterSkillState skillState = (CharacterSkillState)attackCharacter._currentState;
					skillState._skill = attackCharacter._skillProperty[attack_skill];

					// 체인인 경우 대상을 리스트에 넣는다.
					if (skillState._skill.skillInfoData.ShapeType == SkillShapeType.kChain)
					{
						// Chain skills hit every listed target that exists and is alive, in packet
						// order; the single target set above is the first uid.
						List<Character> chainList = new List<Character>();

						for (int i = 0; i < tPacket.target_uid.Length; ++i)
						{
							Character chainTarget = CharacterManager.Instance.GetPvpCharacter(tPacket.target_uid[i]);
							if (chainTarget != null && chainTarget.IsDead == false)
							{
								chainList.Add(chainTarget);
							}
						}

						attackCharacter.ChainTargetList = chainList;
					}
					
					// The animation name is built from the table: AnimationNumber 3 gives
					// "skill3".
					string ani = string.Format("skill{0}", skillState._skill.skillInfoData.AnimationNumber);
					skillState.SetSkillAni(ani, attack_skill);
				}
			}
			else if (_isPvpArenaStart == true)
			{
				Send_C2S_Pvp_Arena_Battle_User_Info();
			}
		}
	}
	
	/// <summary>
	/// heroIdx here is a hero uid, matched against hero[i].uid. The user's current character is
	/// hidden and unregistered, the entry's hero and hp are updated, and the matching character is
	/// shown at pos only if its hp is above zero.
	/// </summary>
	private void ChangeHero(int user_uid, int heroIdx, int heroHp, Vector3 pos)
	{
		Character pvpCharacter = CharacterManager.Instance.GetPvpCharacter(user_uid);
		if (pvpCharacter != null)
		{
			pvpCharacter.ChangeState(CharacterStateType.eHide);
			pvpCharacter = CharacterManager.Instance.GetPvpCharacter(user_uid);
			CharacterManager.Instance.RemoveCharacter(pvpCharacter);
		}
		else if (_isPvpArenaStart == true)
		{
			Send_C2S_Pvp_Arena_Battle_User_Info();
		}
		
		PAUserHeroInfo userInfo = null;
		if (_pvpArenaUserInfo.TryGetValue(user_uid, out userInfo))	
		{
			userInfo.play_hero_index = heroIdx;
			userInfo.hp = heroHp;
			
			if (pvpCharacter != null)
			{
				CharacterManager.Instance.RemoveCharacter(pvpCharacter);
			}
			
			HeroCharacter changedHero = null;
			for (int i = 0; i < userInfo.hero.Length; i++)
			{
				if (userInfo.hero[i].uid == heroIdx)
				{
					changedHero = userInfo.heroCharacter[i];
					changedHero._hp = heroHp;
				}
			}
			
			if (changedHero != null)
			{
				// A hero that died earlier gets a fresh hp bar and has its dead flag cleared
				// before it is shown.
				if (changedHero.IsDead == true)
				{
					changedHero.CreateHpBar();
					changedHero._hp = heroHp;
					changedHero.IsDead = false;
				}
				
				if (changedHero._hp > 0)
				{
					changedHero.ChangeState(CharacterStateType.eShow);
					changedHero.MoveSet(pos);
				    CharacterManager.Instance.AddCharacter(changedHero);
				}
			}
		}
	}
	
	/// <summary>
	/// Other users' changes are applied locally; buff icons are turned off for the sender in every
	/// case, the local player included.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_ChangeHero(CPacket packet)
	{
		S2C_PAChangeHero tPacket = packet.GetBsonPacket<S2C_PAChangeHero>();
		
		if(tPacket.user_uid != _pvpArenaReady.user_uid)
		{
			ChangeHero(tPacket.user_uid, tPacket.play_hero_index, tPacket.max_hp, new Vector3(tPacket.x, tPacket.y, tPacket.z));
		}

		PvpArenaBattleUI.Instance.PrcBuffIconOff(tPacket.user_uid);
	}
	
	/// <summary>
	/// Works only during a live match while alive. The flag is cleared before sending, so a second
	/// call does nothing; the UI then goes back and the battle ends without waiting for a reply.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_Out()
	{
		if (_isPvpArenaStart == true && !_isDead)
		{
			_isPvpArenaStart = false;
			
			CPacket msg = new CPacket();
			C2S_PAOut packet = new C2S_PAOut();
	
			packet.user_uid = _pvpArenaReady.user_uid;
			
			msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_Out);
			ArenaSocket.Instance.SendPacket(msg);
			
			PvpArenaBattleUI.Instance.GoBack();
			BattleManager.Instance.EndBattle();
		}
	}
	
	/// <summary>
	/// Ignored outside an arena battle. For another user leaving, every registered character with
	/// that uid is unregistered, all of that user's hero objects are destroyed, and the entry is
	/// removed.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_Out(CPacket packet)
	{
		if (!BattleManager.Instance || BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpArena)
		{
			return;
		}
		
		S2C_PAOut tPacket = packet.GetBsonPacket<S2C_PAOut>();
		
		if (tPacket.user_uid != _pvpArenaReady.user_uid)
		{
			Character charc = CharacterManager.Instance.GetPvpCharacter(tPacket.user_uid);
			while (charc != null)
			{
				if (charc)
				{
					CharacterManager.Instance.RemoveCharacter(charc);
					charc = CharacterManager.Instance.GetPvpCharacter(tPacket.user_uid);
				}
			}
			
			PAUserHeroInfo userHeroInfo = null;
			_pvpArenaUserInfo.TryGetValue(tPacket.user_uid, out userHeroInfo);
			
			if (userHeroInfo != null)
			{
				for (int i = 0; i < userHeroInfo.heroCharacter.Length; i++)
				{
					if (userHeroInfo.heroCharacter[i] != null)
					{
						Destroy(userHeroInfo.heroCharacter[i].gameObject);
					}
				}
			}
			
			_pvpArenaUserInfo.Remove(tPacket.user_uid);
			PvpArenaBattleUI.Instance.UpdateBattleRankList();
		}
	}
	//arenaTimer
	private IEnumerator PlayTimeCountDown(int endTime)
	{
		_playStartTime = endTime;
		
		PvpArenaBattleUI.Instance.UpdatePlayTime((int)_playStartTime);
		
		float lastUpdateTime = Time.realtimeSinceStartup;

		while ((int)_playStartTime >= 0)
		{
			yield return new WaitForSeconds(0.5f);
			
			_playStartTime -= (Time.realtimeSinceStartup - lastUpdateTime);
			
			// Clamped at zero so the display never shows a negative number.
			if((int)_playStartTime<0){_playStartTime=0;}
			lastUpdateTime = Time.realtimeSinceStartup;
			
			PvpArenaBattleUI.Instance.UpdatePlayTime((int)_playStartTime);
			
			// In the last 20 seconds each tick also asks the server for the end time, about twice
			// a second, and the replies overwrite _playStartTime. In the last 3 seconds the large
			// countdown label appears.
			if ((int)_playStartTime <= 20)
			{
				Send_C2S_Pvp_Arena_Battle_EndTime();
				if((int)_playStartTime <= 3)
				{
					if(PvpArenaBattleUI.Instance._label_Last_Time != null)
					{
						PvpArenaBattleUI.Instance._label_Last_Time.text = ((int)_playStartTime).ToString();
						PvpArenaBattleUI.Instance._label_Last_Time.gameObject.SetActive(true);
					}
				}
			}
			
			if ((int)_playStartTime <= 0)
			{
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Stores the kill count on the user's entry if it is known, then refreshes the UI either way.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_KillCount(CPacket packet)
	{
		S2C_PAKillCountInfo tPacket = packet.GetBsonPacket<S2C_PAKillCountInfo>();
		
		PAUserHeroInfo userHeroInfo = null;
		if (_pvpArenaUserInfo.TryGetValue(tPacket.user_uid, out userHeroInfo))
		{
			userHeroInfo.killCount = tPacket.kill_count;
		}
		
		PvpArenaBattleUI.Instance.UpdateKillCount();
	}
	
	/// <summary>
	/// Marks the player dead first, which blocks leaving the match, then shows the respawn screen
	/// through ShowWaitRespon.
	/// </summary>
	public void PlayerDead()
	{
		_isDead = true;
		
		StartCoroutine("ShowWaitRespon");
	}
	
	/// <summary>
	/// Runs within a single frame: forces the dead state if the player is not already dead, then
	/// shows the respawn UI.
	/// </summary>
	private IEnumerator ShowWaitRespon()
	{
		_isDead = true;
		
		if (PlayerManager.Instance != null && 
		    PlayerManager.Instance.GetPlayCharacter() != null && 
		    PlayerManager.Instance.GetPlayCharacter()._currentState != null)
		{
			if (PlayerManager.Instance.GetPlayCharacter()._currentState.StateType != CharacterStateType.eDead)
			{
				PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eDead);
			}
		}
		
		PvpArenaResponUI.Instance.Show();
		
		yield break;
	}
	
	/// <summary>
	/// Undoes death effects: restores saveCameraZoom, resets timeScale to 1 and stops
	/// ShowWaitRespon if it is still pending.
	/// </summary>
	public void StopPlayerDeadCoroutine()
	{
		_cameraZoom = saveCameraZoom;
		
		Time.timeScale = 1.0f;
		
		StopCoroutine("ShowWaitRespon");
	}
	
	/// <summary>
	/// Applied once the server accepts a paid respawn, using the zone chosen in
	/// Send_C2S_Pvp_Arena_Battle_UserCashRebirth. The local entry must exist, since its start zone
	/// is read after the lookup.
	/// </summary>
	public void PlayerCashRespon()
	{
		_isDead = false;

		PAUserHeroInfo userHeroInfo = null;
		
		int[] indexArray = HeroInven.Instance.HeroInvenData.pvparena_party;
		
		int firstHeroIndex = 0;
		
		for (int i = 0; i < indexArray.Length; i++)
		{
			if (indexArray[i] != 0)
			{
				firstHeroIndex = i;
				break;
			}
		}

		// Puts the first filled party slot back in play and restores every hero to full hp with
		// its buffs removed.
		if (_pvpArenaUserInfo.TryGetValue(_pvpArenaReady.user_uid, out userHeroInfo))
		{
			userHeroInfo.play_hero_index = indexArray[firstHeroIndex];
			userHeroInfo.start_zone_index = immedietResponse.start_zone_index;
		}
		
		if (userHeroInfo != null)
		{
			for (int i = 0; i < userHeroInfo.heroCharacter.Length; i++)
			{
				if (userHeroInfo.heroCharacter[i] != null)
				{
					userHeroInfo.heroCharacter[i].UpdateMaxHp();
					userHeroInfo.heroCharacter[i]._hp = userHeroInfo.heroCharacter[i]._maxHp;
					userHeroInfo.heroCharacter[i].RemoveAllBuff();
				}
			}
		}
		
		PlayerManager.Instance.PvpArenaPlayerReset(userHeroInfo.start_zone_index);
		
		// Tells the server which hero returned, flagged as a rebirth, then hides the respawn UI.
		Send_C2S_Pvp_Arena_Battle_ChangeHero(firstHeroIndex, 
			                                 (int)PlayerManager.Instance.GetPlayCharacter()._hp, 
			                                 PlayerManager.Instance.GetPlayCharacter().transform.localPosition,
			                                 true);
		
		PvpArenaResponUI.Instance.Hide();

		// Restarting by name leaves exactly one position stream running after the respawn.
		StopCoroutine("SendPvpCharacterInfo");
		StartCoroutine("SendPvpCharacterInfo");
	}
	
	/// <summary>
	/// Free respawn: unlike the paid path, the zone is chosen here (Random.Range with ints gives 0
	/// to 6) and is sent separately in a UserRebirth packet after the hero change.
	/// </summary>
	public void PlayerRespon()
	{
		_isDead = false;
		
		PAUserHeroInfo userHeroInfo = null;
		
		int[] indexArray = HeroInven.Instance.HeroInvenData.pvparena_party;
		
		int firstHeroIndex = 0;
		
		for (int i = 0; i < indexArray.Length; i++)
		{
			if (indexArray[i] != 0)
			{
				firstHeroIndex = i;
				break;
			}
		}

		if (_pvpArenaUserInfo.TryGetValue(_pvpArenaReady.user_uid, out userHeroInfo))
		{
			userHeroInfo.play_hero_index = indexArray[firstHeroIndex];
			userHeroInfo.start_zone_index = UnityEngine.Random.Range(0, 7);
		}
		
		if (userHeroInfo != null)
		{
			for (int i = 0; i < userHeroInfo.heroCharacter.Length; i++)
			{
				if (userHeroInfo.heroCharacter[i] != null)
				{
					userHeroInfo.heroCharacter[i].UpdateMaxHp();
					userHeroInfo.heroCharacter[i]._hp = userHeroInfo.heroCharacter[i]._maxHp;
					userHeroInfo.heroCharacter[i].RemoveAllBuff();
				}
			}
		}

		// Input is rebound to the first hero before the party is reset.
		JoyStickManager.Instance._character = PlayerManager.Instance.Heros[0];
		PlayerManager.Instance.PvpArenaPlayerReset(userHeroInfo.start_zone_index);
		
		Send_C2S_Pvp_Arena_Battle_ChangeHero(firstHeroIndex, 
			                                 (int)PlayerManager.Instance.GetPlayCharacter()._hp, 
			                                 PlayerManager.Instance.GetPlayCharacter().transform.localPosition,
			                                 true);
		
		PvpArenaResponUI.Instance.Hide();
						  
		Send_C2S_Pvp_Arena_Battle_UserRebirth(userHeroInfo.start_zone_index);

		StopCoroutine("SendPvpCharacterInfo");
		StartCoroutine("SendPvpCharacterInfo");
	}
	
	public void Send_C2S_Pvp_Arena_Battle_UserRebirth(int respon_index)
	{
		CPacket msg = new CPacket();
		C2S_PAUserResponse packet = new C2S_PAUserResponse();
		
		packet.start_zone_index = respon_index;
		packet.user_uid = _pvpArenaReady.user_uid;
		
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_UserRebirth);
		ArenaSocket.Instance.SendPacket(msg);
	}
	
	private void Recv_S2C_Pvp_Arena_Battle_UserRebirth(CPacket packet)
	{
	}

	/// <summary>
	/// The paid request picks a zone from 0 to 3 and keeps the packet in immedietResponse; the
	/// reply decides whether PlayerCashRespon runs.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_UserCashRebirth()
	{
		_isUpdate = false;
		
		CPacket msg = new CPacket();
		immedietResponse = new C2S_PAImmedietUserRespone();
		
		immedietResponse.start_zone_index = UnityEngine.Random.Range(0, 4);
		immedietResponse.user_uid = _pvpArenaReady.user_uid;
		
		msg.AddBsonPacket(immedietResponse, PacketType.Pvp_Arena_Battle_UserCashRebirth);
		ArenaSocket.Instance.SendPacket(msg);
		
		ConnectUI.Instance.Show();
	}
	
	/// <summary>
	/// Only replies for the local user are acted on. Results below 999 map to the enum; success
	/// refreshes user info, where the gem spend shows, and respawns. Results of 999 or more are
	/// shown with their code.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_UserCashRebirth(CPacket packet)
	{
		if (packet != null)
		{
			
			S2C_PAImmediateUserRespone tPacket = packet.GetBsonPacket<S2C_PAImmediateUserRespone>();
			_isUpdate = true;
			ConnectUI.Instance.Hide();
			
			
			if (tPacket.user_uid == _pvpArenaReady.user_uid)
			{
				if (tPacket.result < 999)
				{
					switch ((PAUserResponeResult)tPacket.result)
					{
						case PAUserResponeResult.kSuccess:
						{
							UserInfo.Instance.SendUserInfo();
							PlayerCashRespon();
						}
						break;
						
						case PAUserResponeResult.kNotEnoughGem:
						{
							MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShardWarring02"));
						}
						break;
						
						default:
						{
							MessageBoxUI.Instance.PushMessageBox("Unkhwon Err");
						}
						break;
					}
				}
				else
				{
					MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), tPacket.result));
				}
			}
		}
	}
	
	/// <summary>
	/// Only acts while the arena UI is in its play state: stops music, freezes every character in
	/// wait, clears the match flag, shows the result and refreshes play points and keys. The arena
	/// socket is closed in every case.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_End(CPacket packet)
	{
		if (PvpArenaUI.Instance != null && PvpArenaUI.Instance.gameObject.activeSelf == true && 
		    PvpArenaUI.Instance.GetArenaState() == PvpArenaUI.PvpArenaUIState.kPvpArenaPlay)
		{
			SoundManager.Instance.MusicStop();
			
			S2C_PAEnd tPacket = packet.GetBsonPacket<S2C_PAEnd>();
			
			CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);
			PvpArenaBattleUI.Instance.HeroSlotEffectHide();
			
			_isPvpArenaStart = false;
	
			//--- 결과 보여주고 보상 물어보고 배틀 종료.
			PvpArenaResultUI.Instance.Show(tPacket);
			
			BattleManager.Instance.EndBattle();
			PvpArenaBattleUI.Instance.RemoveBuffObject();
			
			Instance.Send_C2S_Pvp_Arena_Info(); // PlayPoint, Key 갱신
			UserInfo.Instance.SendUserInfo();
		}
		
		ArenaSocket.Instance.CloseSocket();
	}
	
	/// <summary>
	/// Returns null for a user that is not in the map.
	/// </summary>
	public PAUserHeroInfo GetUserHeroInfo(int userUID)
	{
		PAUserHeroInfo val = null;
		_pvpArenaUserInfo.TryGetValue(userUID, out val);
		return val;
	}
	
	/// <summary>
	/// Shows a newly spawned field buff.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_CreateBuff(CPacket packet)
	{
		if (packet != null)
		{
			S2C_PvpArenaCreateBuff tPacket = packet.GetBsonPacket<S2C_PvpArenaCreateBuff>();
			
			PvpArenaBattleUI.Instance.SetCreateBuff(tPacket.buffId);
		}
	}
	
	/// <summary>
	/// Reports that a user picked up the field buff; the effect is applied when the reply comes
	/// back.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_GetBuff(int user_uid)
	{
		CPacket msg = new CPacket();
		C2S_PvpArenaGetBuff packet = new C2S_PvpArenaGetBuff();

		packet.user_uid = user_uid;

		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_GetBuff);
		ArenaSocket.Instance.SendPacket(msg);
	}
	
	/// <summary>
	/// The buff's level 0 data supplies the effects; each option of kind kBuff is added to the
	/// picking user's character. The UI list and the removal of the field object run even when the
	/// lookup finds nothing.
	/// </summary>
	public void Recv_S2C_Pvp_Arena_Battle_GetBuff(CPacket packet)
	{
		if (packet != null)
		{
			S2C_PvpArenaGetBuff tPacket = packet.GetBsonPacket<S2C_PvpArenaGetBuff>();

			int buffId = tPacket.buffId;
			
			ActiveSkillLevelData skillLevelData = ActiveSkillLevelTable.GetPropertySkillData(buffId, 0);
			if (skillLevelData != null)
			{
				Character target = CharacterManager.Instance.GetPvpCharacter(tPacket.user_uid);

				if (target != null)
				{
					if (skillLevelData.OptionCodeData != null)
					{
						int optionSize = skillLevelData.OptionCodeData.Length;

						for (int i = 0; i < optionSize; i++)
						{
							if (skillLevelData.OptionCodeData[i].OptionKind == SkillOptionKind.kBuff)
							{
								target.AddBuff(skillLevelData, i, null, false);
							}
						}
					}
				}
			}

			PvpArenaBattleUI.Instance.SetListBuffIcon(tPacket);
			PvpArenaBattleUI.Instance.RemoveBuffObject();
		}
	}

	/// <summary>
	/// JOIN_COUNT requests type 0 with grade 0; GROUP requests type 1 with the current season
	/// group, left at the default when no info is loaded yet. Other states send the defaults.
	/// </summary>
	public void Send_C2S_Pvp_Arena_reward_List(PvpArenaRewardList.RewardState _rewardState)
	{
		_isUpdate = false;
		
		CPacket msg = new CPacket();
		C2S_PvpArenaRewardList packet = new C2S_PvpArenaRewardList();
		
		switch(_rewardState)
		{
		case PvpArenaRewardList.RewardState.JOIN_COUNT:
			packet.rank_type = 0;
			packet.rank_grade = 0;
			break;
		case PvpArenaRewardList.RewardState.GROUP:
			packet.rank_type = 1;
			if(Instance._pvpArenaInfo != null)
			{
				packet.rank_grade = Instance._pvpArenaInfo.cur_season_group;
			}
			break;
		default:
			break;
		}
		
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_reward_List);
		ClientSocket.Instance.SendPacket(msg);
		
		ConnectUI.Instance.Show();
	}

	/// <summary>
	/// Records the item count and re-enters the list's current state so it redraws with the new
	/// data.
	/// </summary>
	public void Recv_S2C_Pvp_Arena_reward_List(CPacket packet)
	{
		if (packet != null)
		{
			_rewardList = packet.GetBsonPacket<S2C_PvpArenaRewardList>();
			_isUpdate = true;
			ConnectUI.Instance.Hide();
			PvpArenaRewardList.Instance._rewardListCount = _rewardList.reward_item.Length;
			PvpArenaRewardList.Instance.SwitchState(PvpArenaRewardList.Instance._state);
		}
	}

	public void Send_C2S_Pvp_Arena_PreInfo()
	{
		CPacket msg = new CPacket();
		C2S_PvpArenaPreSeasonInfo packet = new C2S_PvpArenaPreSeasonInfo();
		
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_PreInfo);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// Result 0 shows the player's reward panel, 1 reports it already claimed and 2 reports no
	/// previous-season data; other values show nothing.
	/// </summary>
	public void Recv_S2C_Pvp_Arena_PreInfo(CPacket packet)
	{
		if (packet != null)
		{
			_pvpArenaPreSeasonInfo = packet.GetBsonPacket<S2C_PvpArenaPreSeasonInfo>();
			_isUpdate = true;
			ConnectUI.Instance.Hide();

			switch(_pvpArenaPreSeasonInfo.result)
			{
			case 0:
				if(PvpArenaMyReward.Instance != null)
				{
					PvpArenaMyReward.Instance.Show();
				}
				break;
			case 1:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GetPvpTeamAlreadGetRewrad"));
				break;
			case 2:
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PvpTeamPreSeasonNoData"));
				break;
			}
		}
	}
	
	/// <summary>
	/// Results other than the three listed show no message.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Reward_Check(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		S2C_GetPvpArenaPreSeasonReward tPacket = packet.GetBsonPacket<S2C_GetPvpArenaPreSeasonReward>();
		
		switch ((GetPvpArenaPreSeasonRewardResult)tPacket.result)
		{
			// 완료
			case GetPvpArenaPreSeasonRewardResult.kSuccess:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GetPvpTeamRewardSuccess"));
			}
			break;
			
			// 시즌전 기록이 없음.
			case GetPvpArenaPreSeasonRewardResult.kPreSeasonPlayCountZero:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GetPvpTeamPreSeasonPlayCountZero"));
			}
			break;
			
			// 이미 받았당
			case GetPvpArenaPreSeasonRewardResult.kAlreadGetRewrad:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GetPvpTeamAlreadGetRewrad"));
			}
			break;
		}
	}
	
	/// <summary>
	/// A dead character that cannot be found gets no kill feed and no state change, but its buff
	/// icons are still cleared.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_UserDead(CPacket packet)
	{
		deadPacket = packet.GetBsonPacket<S2C_PAUserDead>();
		
		Character pvpDeadCharacter = CharacterManager.Instance.GetPvpCharacter(deadPacket.user_uid);
		if (pvpDeadCharacter != null)
		{
			// The kill feed shows kills the local player made or suffered, and other kills only
			// when they count as an assist.
			if (deadPacket.attacker_uid == _pvpArenaReady.user_uid || deadPacket.user_uid == _pvpArenaReady.user_uid)
			{
					PvpArenaBattleUI.Instance.ShowKillAssist(deadPacket.attacker_uid, deadPacket.user_uid, deadPacket.is_assist);
				
			}
			else
			{
				// 죽인 사람이 나랑 상관 없지만 누군가를 도와준 것이라면. NGUI에 표현
				if (deadPacket.is_assist)
				{
					PvpArenaBattleUI.Instance.ShowKillAssist(deadPacket.attacker_uid, deadPacket.user_uid, deadPacket.is_assist);
				}
			}
			
			// 이미 죽은 경우는 죽지 않은 상태여야 죽임
			if (pvpDeadCharacter._currentState == null || pvpDeadCharacter._currentState != null && pvpDeadCharacter._currentState.StateType != CharacterStateType.eDead)
			{
				pvpDeadCharacter._hp.Set(0);
				pvpDeadCharacter.ChangeState(CharacterStateType.eDead);
				
				if (deadPacket.user_uid == _pvpArenaReady.user_uid)
				{
					PlayerDead();
				}
			}
		}
			
		PvpArenaBattleUI.Instance.PrcBuffIconOff(deadPacket.user_uid);
	}
	
	/// <summary>
	/// The local row receives the status as a plus-score display, each known user's score is
	/// stored, and the rank list is refreshed.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_Battle_Score(CPacket packet)
	{
		scorePacket = packet.GetBsonPacket<S2C_PABattleScore>();
		
		if (scorePacket != null)
		{
			for (int i = 0; i < scorePacket.user_data.Length; i++)
			{
				if (scorePacket.user_data[i].user_uid == PvpArenaBattleUI.Instance._arenaBattleRankListPlayer._userUID)
				{
					PvpArenaBattleUI.Instance._arenaBattleRankListPlayer.SetPlusScore(scorePacket.user_data[i].status);
				}
				
				if (_pvpArenaUserInfo.ContainsKey(scorePacket.user_data[i].user_uid))
				{
					_pvpArenaUserInfo[scorePacket.user_data[i].user_uid].battleScore = scorePacket.user_data[i].score;
				}
			}
		}
		
		if (PvpArenaBattleUI.Instance != null)
		{
			PvpArenaBattleUI.Instance.UpdateBattleRankList();
		}
	}
	
	/// <summary>
	/// Shows the collected-item popup only for a positive count.
	/// </summary>
	private void Recv_S2C_Pvp_Arena_GetEventGatherItem(CPacket packet)
	{
		S2C_Pvp_Arena_GetEventGatherItem tPacket = packet.GetBsonPacket<S2C_Pvp_Arena_GetEventGatherItem>();
		
		if (tPacket.eventGartherItemCount > 0)
		{
			GetCollectItemUI.Instance.Show(EventGatherType.kPvpArena, tPacket.eventGartherItemCount);
		}
	}
	
	/// <summary>
	/// Target of the key message box in the join handler; opens the key purchase through the top
	/// bar.
	/// </summary>
	public void BuyKey()
	{
		if (TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.OnKeyButtonClick();
		}
	}

	public void Send_C2S_Pvp_Arena_Battle_EndTime()
	{
		CPacket msg = new CPacket();
		C2S_Pvp_Arena_Battle_EndTime packet = new C2S_Pvp_Arena_Battle_EndTime();
		
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_EndTime);
		ArenaSocket.Instance.SendPacket(msg);
	}
	
			
	/// <summary>
	/// Before the fight starts, each reply restarts the countdown from the server's value. The
	/// first reply with is_start true marks the Ready state started, which ends
	/// RequestBattleEndTime, and shows the start banner.
	/// </summary>
	public void Recv_S2C_Pvp_Arena_Battle_EndTime(CPacket packet)
	{
		S2C_Pvp_Arena_Battle_EndTime tPacket = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_EndTime>();
		
		if (tPacket != null)
		{
			if (tPacket.is_start == false)
			{
				StopCoroutine("PlayTimeCountDown");
				StartCoroutine("PlayTimeCountDown", tPacket.end_time_seconds);
			}
			else
			{

				if (_pvpArenaReady != null)
				{
					if (_pvpArenaReady.is_start == false)
					{
						_pvpArenaReady.is_start = true;
						
						BattleStartUI.Instance.Show();
						StopCoroutine("PlayTimeCountDown");
						StartCoroutine("PlayTimeCountDown", tPacket.end_time_seconds);
					}
				}

				// Later replies only overwrite the remaining time; the running countdown reads it
				// on its next tick, so a local 18.7 against a server 17 continues from 17.
				_playStartTime = tPacket.end_time_seconds; // 슬슬 주기적으로 갱신을 해준다.
			}
		}
	}
	
	// 포션세팅 초기화
	public void ResetPotionIdsPvpArena()
	{
		if (HeroUIStatePvpArena.Instance._portions != null)
		{
			for (int i = 0; i < HeroUIStatePvpArena.Instance._portions.Length; i++)
			{
				if (HeroUIStatePvpArena.Instance._portions[i].Info != null)
				{
					HeroUIStatePvpArena.Instance._portions[i].IsSelect = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Reports a stun so other clients can replay it with the skill's duration.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_Stun_Notice(int uid, int skillTableId)
	{
		CPacket msg = new CPacket();
		C2S_Pvp_Arena_Battle_Stun_Notice packet = new C2S_Pvp_Arena_Battle_Stun_Notice();
		packet.user_uid = uid;
		packet.skill_table_id = skillTableId;
		msg.AddBsonPacket(packet, PacketType.Pvp_Arena_Battle_Stun_Notice);
		ArenaSocket.Instance.SendPacket(msg);
	}
	
	/// <summary>
	/// Stuns the named character unless it is already stunned or dead. The duration and effect come
	/// from the first kSTUN option of that skill level; without one, the stun state keeps its own
	/// values.
	/// </summary>
	public void Recv_S2C_Pvp_Arena_Battle_Stun_Notice(CPacket packet)
	{
		S2C_Pvp_Arena_Battle_Stun_Notice tPacket = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_Stun_Notice>();
		
		if (tPacket != null)
		{
			//uid에 해당하는 캐릭터를 찾아 기절상태 시키기
			if (CharacterManager.Instance != null)
			{	
				Character tCharacter = CharacterManager.Instance.GetPvpCharacter(tPacket.user_uid);
				
				if(tCharacter != null && tCharacter._currentState != null)
				{
					if (tCharacter._currentState.StateType != CharacterStateType.eStun && !tCharacter.IsDead) 
					{
						tCharacter.ChangeState(CharacterStateType.eStun);
						
						ActiveSkillLevelData skillLevelData = ActiveSkillLevelTable.GetPropertySkillData(tPacket.skill_table_id, tPacket.skill_level);
						
						if (skillLevelData != null && skillLevelData.OptionCodeData != null)
						{
							for (int i = 0; i < skillLevelData.OptionCodeData.Length; i++)
							{
								if (skillLevelData.OptionCodeData[i].OptionType == OptionTypeEnum.kSTUN)
								{
									tCharacter.GetComponent<CharacterStunState>().SetStunDurationTime(skillLevelData.Option_Factor1_List[i], skillLevelData.OptionCodeData[i].StateEffectID);
									break;
								}
							}
						}
					}	
				}	
			}
		}
	}

	/// <summary>
	/// Sends the character's facing so the dash plays in the same direction elsewhere; the uid must
	/// belong to a registered character.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_Dash_Notice(int uid)
	{
		CPacket msg = new CPacket();
		C2S_Pvp_Arena_Battle_Dash_Notice packet = new C2S_Pvp_Arena_Battle_Dash_Notice();
		Character tCharacter = CharacterManager.Instance.GetPvpCharacter(uid);
		packet.user_uid = uid;
		packet.x = tCharacter.transform.rotation.eulerAngles.x;
		packet.y = tCharacter.transform.rotation.eulerAngles.y;
		packet.z = tCharacter.transform.rotation.eulerAngles.z;
		msg.AddBsonPacket(packet, PacketType.PvP_Arena_Battle_Dash_Notice);
		ArenaSocket.Instance.SendPacket(msg);
	}
	
	/// <summary>
	/// Other users only: the rotation is set before the evasion state starts, so the dash runs in
	/// the sender's direction.
	/// </summary>
	public void Recv_S2C_Pvp_Arena_Battle_Dash_Notice(CPacket packet)
	{
		S2C_Pvp_Arena_Battle_Dash_Notice tPacket = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_Dash_Notice>();
		
		if (tPacket != null)
		{
			//uid에 해당하는 캐릭터를 찾아 회피상태 시키기
			if (CharacterManager.Instance != null)
			{	
				Character tCharacter = CharacterManager.Instance.GetPvpCharacter(tPacket.user_uid);
				
				if(tCharacter != null &&  tCharacter._pvpUID != _pvpArenaReady.user_uid && tCharacter._currentState != null)
				{
					if (tCharacter._currentState.StateType != CharacterStateType.eEvastion && !tCharacter.IsDead) 
					{
						tCharacter.transform.rotation = Quaternion.Euler(new Vector3(tPacket.x, tPacket.y, tPacket.z));
						tCharacter.ChangeState(CharacterStateType.eEvastion);
					}	
				}	
			}
		}
	}

	public void Send_C2S_Pvp_Arena_Battle_Passive(int uid)
	{
		CPacket msg = new CPacket();
		C2S_Pvp_Arena_Battle_Passive packet = new C2S_Pvp_Arena_Battle_Passive();
		packet.user_uid = uid;
		msg.AddBsonPacket(packet, PacketType.PvP_Arena_Battle_Passive);
		ArenaSocket.Instance.SendPacket(msg);
	}
	
	/// <summary>
	/// Runs the passive target check for a living character that has a passive skill.
	/// </summary>
	public void Recv_S2C_Pvp_Arena_Battle_Passive(CPacket packet)
	{
		S2C_Pvp_Arena_Battle_Passive tPacket = packet.GetBsonPacket<S2C_Pvp_Arena_Battle_Passive>();
		
		if (tPacket != null)
		{
			//uid에 해당하는 캐릭터를 찾아 패시브 실행
			if (CharacterManager.Instance != null)
			{	
				Character tCharacter = CharacterManager.Instance.GetPvpCharacter(tPacket.user_uid);
				
				if(tCharacter != null  && tCharacter._currentState != null && !tCharacter.IsDead) 
				{
					if (tCharacter._passiveSkill != null)
						tCharacter.PassiveSkillTargetCheck(tCharacter, tCharacter._passiveSkill);
				}	
			}
		}
	}

	// pvp 배틀의 shield send & Recv 구현
	public void Send_C2S_Pvp_Arena_Battle_DefenceShield(ActiveSkillLevelData skillData, int optionNum, int shieldGage)
	{
		CPacket msg = new CPacket();
		C2S_Pvp_Arena_Battle_DefenceShield packet = new C2S_Pvp_Arena_Battle_DefenceShield();
		
		packet.user_uid = _pvpArenaReady.user_uid;
		packet.skill_table_id = skillData.ID;
		packet.skill_level = skillData.SkillLevel;
		packet.shield_gage = shieldGage;
		//변환 작업
		packet.lifeTime = skillData.Option_Factor2_List[optionNum] * 0.01f;
		
		msg.AddBsonPacket(packet, PacketType.PvP_Arena_Battle_Defence_Shield );
		ArenaSocket.Instance.SendPacket(msg);
	}
	
	/// <summary>
	/// Same packet for passive skills, reading the factor from the sub-option list.
	/// </summary>
	public void Send_C2S_Pvp_Arena_Battle_DefenceShield(PassiveSkillLevelData skillData, int optionNum, int shieldGage)
	{
		CPacket msg = new CPacket();
		C2S_Pvp_Arena_Battle_DefenceShield packet = new C2S_Pvp_Arena_Battle_DefenceShield();
		
		packet.user_uid = _pvpArenaReady.user_uid;
		packet.skill_table_id = skillData.ID;
		packet.skill_level = skillData.SkillLevel;
		packet.shield_gage = shieldGage;
		packet.lifeTime = skillData.SubOption_Factor2_List[optionNum] * 0.01f;
		
		msg.AddBsonPacket(packet, PacketType.PvP_Arena_Battle_Defence_Shield );
		ArenaSocket.Instance.SendPacket(msg);
	}
	
	/// <summary>
	/// isPassive selects the passive or active table for the shield buff; dead characters and
	/// unknown skill levels are skipped.
	/// </summary>
	public void Recv_S2C_Pvp_Arena_Battle_DefenceShield(CPacket packet)
	{
		S2C_PvpArena_Battle_DefenceShield tPacket = packet.GetBsonPacket<S2C_PvpArena_Battle_DefenceShield>();
		
		if (tPacket != null)
		{
			//uid에 해당하는 캐릭터를 찾아 대상의 쉴드 값을 변경.
			if (CharacterManager.Instance != null)
			{	
				Character tCharacter = CharacterManager.Instance.GetPvpCharacter(tPacket.user_uid);
				
				if(tCharacter != null  && tCharacter._currentState != null)
				{
					if (tCharacter.IsDead)
						return;
						
					if (tPacket.isPassive == true)
					{
						PassiveSkillLevelData skillLevelData = PassiveSkillLevelTable.GetPropertySkillData(tPacket.skill_table_id, tPacket.skill_level);
						
						if (skillLevelData != null)
						{
							tCharacter.AddPvpDefShieldBuff(skillLevelData);
						}
					}
					else
					{
						ActiveSkillLevelData skillLevelData = ActiveSkillLevelTable.GetPropertySkillData(tPacket.skill_table_id, tPacket.skill_level);
						if (skillLevelData != null)
						{
							tCharacter.AddPvpDefShieldBuff(skillLevelData);		
						}
					}
					
				}	
			}
		}
	}
	
	/// <summary>
	/// Clears defense-shield buffs from a living character when the server reports the shield
	/// destroyed.
	/// </summary>
	public void Recv_S2C_Pvp_Arena_Battle_Destroy_DefShield(CPacket packet)
	{
		S2C_PvpArena_Battle_Destroy_DefShield tPacket = packet.GetBsonPacket<S2C_PvpArena_Battle_Destroy_DefShield>();
		
		if (tPacket != null)
		{
			//uid에 해당하는 캐릭터를 찾아 대상의 쉴드 파괴
			Character tCharacter = CharacterManager.Instance.GetPvpCharacter(tPacket.user_uid);
			
			if(tCharacter != null  && tCharacter._currentState != null)
			{
				if (!tCharacter.IsDead)
					tCharacter.SameTypeBuffClear(SkillOptionKind.kBuff, OptionTypeEnum.kDEFENSE_SHIELD);
			}	
		}
	}
}
