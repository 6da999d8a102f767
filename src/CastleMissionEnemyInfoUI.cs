/**
 * @file	CastleMissionEnemyInfoUI.cs
 * @brief	보물쟁탈기 적 방어 타운 정보
 */
using UnityEngine;

/// <summary>
/// Unity component for the panel that shows one enemy plunder target and starts the mission against
/// it. Other code reaches it through the static Instance. SetEneymyData and SetMissionGradeLabel
/// fill the panel. OnClickMissionStart sends the start request, and Recv_S2C_Mission_Start reacts
/// to the server's answer.
/// </summary>
public class CastleMissionEnemyInfoUI : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it stays null until this object has awoken, and a later instance's
	/// Awake replaces it.
	/// </summary>
	public static CastleMissionEnemyInfoUI Instance;

	public UILabel static_label_title;		// 보물쟁탈기 Title
	public UILabel static_label_guardian;	// 수호기사 Label
	public UILabel static_label_auto_skill_check;	// 자동스킬사용 Label
	public UILabel static_label_auto_skill_explain; //자동 스킬 사용 설명
	public UILabel static_label_member_change;	// 공격대 구성 수정 Label
	public UILabel label_mission_start;			// 보물쟁탈기 시작 Button Label
	public UILabel label_mission_restart;		// 재도전 Button Label
	public UILabel label_mission_name;			// 적 타운 이름 Label
	public UILabel label_mission_grade;			// 등급 Label
	public UILabel label_mission_point;			// 내가 얻는 포인트 Label
	public UILabel label_restart_need_gem;		// 필요 보석 갯수 Label
	public UISprite sprite_mission_icon;		// 보물쟁탈기 타운 레벨 아이콘
	public UISprite sprite_mission_reward_icon;	// 보물쟁탈기 보상 아이콘

	public UILabel[] label_gate_lavel;					// 별 레벨 Label
	public UISprite[] sprite_gate_icon;					// 별 아이콘
	public GuardianGradeSlot[] guardian_list;			// 수호기사

	public Transform target_building_position;	// Target building의 위치
	public TownObjectData[] townObjectData;		// Mission Target 구성요소들
	/// <summary>
	/// Stays null until Recv_S2C_Mission_Start parses a reply; each later reply replaces it,
	/// including failed ones.
	/// </summary>
	S2C_Castle_Mission_Start _castle_mission_start;
	public S2C_Castle_Mission_Start CastleMissionStart
	{
		get { return _castle_mission_start; }
		set { _castle_mission_start = value; }
	}
	/// <summary>
	/// SetEneymyData indexes townObjectData from 0 to 5, so the inspector array needs at least six
	/// entries. Each entry's heros array must be at least as long as the matching ObjNHeroIDs
	/// array.
	/// </summary>
	[System.Serializable]
	public class TownObjectData
	{
		public UISprite sp_obj_icon;
		public UISprite sp_resource_icon;
		public UILabel label_obj_level;
		public UILabel label_resource_count;

		public ManageHeroCard[] heros;
	}
	/// <summary>
	/// Read by OnClickAutoSkill. It is switched back off there when the player cannot afford auto
	/// skill.
	/// </summary>
	public UIToggle _checkAutoSkill;

	/// <summary>
	/// Set by SetMissionGradeLabel and read by OnClickMissionStart's gem check, so the label setup
	/// has to run before a start click.
	/// </summary>
	int _tryCount = 0;	// 시작한 횟수
	/// <summary>
	/// Makes Localization run only on the first Show; later Shows just reactivate the panel.
	/// </summary>
	bool _isFirstShow = true;

	void Awake()
	{
		Instance = this;
		// The panel starts hidden until Show is called. The packet handler below is registered
		// once here, not on each Show.
		gameObject.SetActive(false);

		// 소켓 이벤트
		PacketManager.Instance.AddPacket(PacketType.Castle_Mission_Start, new EventHandler(Recv_S2C_Mission_Start));
	}

	// Use this for initialization
	void Start()
	{

	}

	public void Localization()
	{
		// Each label is null-checked, so a label left unassigned in the inspector is skipped
		// instead of throwing.
		if (static_label_title != null)
			static_label_title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Mission_Enemy_Title");

		if (static_label_guardian != null)
			static_label_guardian.text = InGameMessageTable.GetPropertyFromLanguage("CastleBattleEnemyInfoUI_Guardian");

		if (static_label_auto_skill_check != null)
			static_label_auto_skill_check.text = InGameMessageTable.GetPropertyFromLanguage("CastleMissionEnemyInfoUI_autoSkillUse");

		if (static_label_auto_skill_explain != null)
			static_label_auto_skill_explain.text = InGameMessageTable.GetPropertyFromLanguage("Static_Label_AutoSkillExplain");

		if (static_label_member_change != null)
			static_label_member_change.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Mission_member_change");
	}

	// 보이기
	public void Show()
	{
		if (_isFirstShow)
		{
			// 다국어 설정
			Localization();
			_isFirstShow = false;
		}
		gameObject.SetActive(true);
	}

	// 숨기기
	public void Hide()
	{
		gameObject.SetActive(false);
		// Makes the building anchor owned by CastleMissionUI visible again whenever this panel
		// closes.
		if (CastleMissionUI.Instance != null && CastleMissionUI.Instance.target_building_position != null)
			CastleMissionUI.Instance.target_building_position.gameObject.SetActive(true);
	}

	// 정보 설정
	public void SetEneymyData(PlunderMissionTargetTableData data)
	{
		// Stored before use because the point lookup further down reads GroupID and
		// DifficultyLevel back from CastleMissionUI rather than from data.
		CastleMissionUI.Instance.MissionTargetData = data;
		LoadTargetObj(data);

		// 수호기사
		guardian_list[0].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_1), true, data.GuardianLevel_1);
		guardian_list[1].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_2), true, data.GuardianLevel_2);
		guardian_list[2].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_3), true, data.GuardianLevel_3);
		guardian_list[3].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_4), true, data.GuardianLevel_4);
		guardian_list[4].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_5), true, data.GuardianLevel_5);
		guardian_list[5].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_6), true, data.GuardianLevel_6);

		//별 이미지와 레벨 표시
		sprite_gate_icon[0].spriteName = Table<TownObjectTableData>.GetProperty(data.GateID_1).IconID;
		sprite_gate_icon[1].spriteName = Table<TownObjectTableData>.GetProperty(data.GateID_2).IconID;
		sprite_gate_icon[2].spriteName = Table<TownObjectTableData>.GetProperty(data.GateID_3).IconID;

		label_gate_lavel[0].text = string.Format("Lv.{0}",Table<TownObjectTableData>.GetProperty(data.GateID_1).Grade);
		label_gate_lavel[1].text = string.Format("Lv.{0}",Table<TownObjectTableData>.GetProperty(data.GateID_2).Grade);
		label_gate_lavel[2].text = string.Format("Lv.{0}",Table<TownObjectTableData>.GetProperty(data.GateID_3).Grade);

		// 건물 자원
		PlunderMissionPointTableData res = PlunderMissionPointTable.getTargetPointTableData(CastleMissionUI.Instance.MissionTargetData.GroupID,CastleMissionUI.Instance.MissionTargetData.DifficultyLevel);
		// Fixed at six, so data.ObjIDs, townObjectData and res.objPoints must each hold at least
		// six items.
		for(int i = 0; i < 6; i++)
		{
			TownObjectTableData tableData = Table<TownObjectTableData>.GetProperty(data.ObjIDs[i]);
			townObjectData[i].label_obj_level.text = string.Format("Lv{0}", tableData.Grade);
			townObjectData[i].sp_obj_icon.spriteName = tableData.IconID;

			// Every object slot shows the same coin sprite; only the count comes from the point
			// table.
			townObjectData[i].sp_resource_icon.spriteName = "icon_mission_coin";
			townObjectData[i].label_resource_count.text = res.objPoints[i].ToString();
		}

		// 히어로 이미지 끄기
		for(int i = 0; i < townObjectData.Length; i++)
		{
			for(int j = 0; j < townObjectData[i].heros.Length; j++)
			{
				townObjectData[i].heros[j].gameObject.SetActive(false);
			}
		}

		// 히어로 이미지 켜기
		if(data.Obj1HeroIDs.Length > 0)
		{
			for(int i = 0; i < data.Obj1HeroIDs.Length ; i++)
			{
				if(data.Obj1HeroIDs[i] > 0)
				{
					townObjectData[0].heros[i].gameObject.SetActive(true);
					townObjectData[0].heros[i].UpdateCardMonsterFromTid(data.Obj1HeroIDs[i],data.AttributeID);
				}
			}
		}
		if(data.Obj2HeroIDs.Length > 0)
		{
			for(int i = 0; i < data.Obj2HeroIDs.Length ; i++)
			{
				if(data.Obj2HeroIDs[i] > 0)
				{
					townObjectData[1].heros[i].gameObject.SetActive(true);
					townObjectData[1].heros[i].UpdateCardMonsterFromTid(data.Obj2HeroIDs[i],data.AttributeID);
				}
			}
		}
		if(data.Obj3HeroIDs.Length > 0)
		{
			for(int i = 0; i < data.Obj3HeroIDs.Length ; i++)
			{
				if(data.Obj3HeroIDs[i] > 0)
				{
					townObjectData[2].heros[i].gameObject.SetActive(true);
					townObjectData[2].heros[i].UpdateCardMonsterFromTid(data.Obj3HeroIDs[i],data.AttributeID);
				}
			}
		}
		if(data.Obj4HeroIDs.Length > 0)
		{
			for(int i = 0; i < data.Obj4HeroIDs.Length ; i++)
			{
				if(data.Obj4HeroIDs[i] > 0)
				{
					townObjectData[3].heros[i].gameObject.SetActive(true);
					townObjectData[3].heros[i].UpdateCardMonsterFromTid(data.Obj4HeroIDs[i],data.AttributeID);
				}
			}
		}
		if(data.Obj5HeroIDs.Length > 0)
		{
			for(int i = 0; i < data.Obj5HeroIDs.Length ; i++)
			{
				if(data.Obj5HeroIDs[i] > 0)
				{
					townObjectData[4].heros[i].gameObject.SetActive(true);
					townObjectData[4].heros[i].UpdateCardMonsterFromTid(data.Obj5HeroIDs[i],data.AttributeID);
				}
			}
		}
		if(data.Obj6HeroIDs.Length > 0)
		{
			for(int i = 0; i < data.Obj6HeroIDs.Length ; i++)
			{
				if(data.Obj6HeroIDs[i] > 0)
				{
					townObjectData[5].heros[i].gameObject.SetActive(true);
					townObjectData[5].heros[i].UpdateCardMonsterFromTid(data.Obj6HeroIDs[i],data.AttributeID);
				}
			}
		}
	}
	// 프리팹 모델 설정
	public void LoadTargetObj(PlunderMissionTargetTableData data )
	{
		// The model path is this prefix plus the DataCode of the table row.
		string path = "Resources/Arts/Town/Objects/";
		string modelFullPath = string.Empty;

		// Only the sixth object, ObjID6, gets a 3D preview. If its row or model is missing, the
		// previous preview is left as it was.
		TownObjectTableData properityData = Table<TownObjectTableData>.GetProperty(data.ObjID6);
		if(properityData != null)
		{
			modelFullPath = path + properityData.DataCode;
			GameObject model = ResourceManager.Instance.RetrieveObject<GameObject>(modelFullPath);
			if(model != null)
			{
				// Any earlier preview model is removed before the model for data.ObjID6 is added.
				for(int c = target_building_position.transform.childCount - 1; c >= 0; c--)
					Destroy(target_building_position.transform.GetChild(c).gameObject);
				GameObject thisModel;

				thisModel = NGUITools.AddChild(target_building_position.gameObject, model);
				// The root and all children go on the NGUI layer, so layer-based camera culling
				// treats the whole model like the UI.
				thisModel.gameObject.layer = LayerMask.NameToLayer("NGUI");
				NGUITools.SetChildLayer(thisModel.gameObject.transform, LayerMask.NameToLayer("NGUI"));
				// x and y follow the anchor while z is forced to -1. Scale 20 and the fixed
				// rotation give every model the same framing.
				thisModel.transform.position = new Vector3(target_building_position.position.x,target_building_position.position.y, -1);
				thisModel.transform.localScale = new Vector3(20,20,20);
				thisModel.transform.Rotate(new Vector3(17.060f, -152.7f, 8.6f));

			}
		}
	}

	// 등급 라벨 설정
	public void SetMissionGradeLabel(string targetName, string targetGrade, string getPoint, int tryCount)
	{
		label_mission_name.text = targetName;
		label_mission_grade.text = targetGrade;
		label_mission_point.text = getPoint;
		_tryCount = tryCount;

		// The icon comes from the player's own grade in TownInfo, not from the target. The
		// fallback sprite is used when that grade row is missing.
		PvPGradeTableData gradeData = Table<PvPGradeTableData>.GetProperty(TownInfo.Instance.TownBattleInfoData.grade_table_id);
		if(gradeData != null)
		{
			sprite_mission_icon.spriteName = gradeData.PlunderIcon;
		}
		else
		{
			sprite_mission_icon.spriteName ="trophy_01";
		}

		if(label_mission_start != null)
		{
			// If the table Note is 3, try counts 0 to 2 show the start label and 3 or more show
			// the retry label with its gem cost. label_mission_restart is used without a null
			// check in both branches.
			if(tryCount < Table<GlobalTableData>.GetProperty("PlunderMissionChallengeCount").Note)
			{
				label_mission_start.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Mission_start");
				label_mission_start.gameObject.SetActive(true);
				label_mission_restart.gameObject.SetActive(false);
			}
			else
			{
				label_mission_restart.text = InGameMessageTable.GetPropertyFromLanguage("CastleMissionEnemyInfoUI_ReChallenge");
				label_restart_need_gem.text = Table<GlobalTableData>.GetProperty("PlunderMissionBuyTicketCost").Note.ToString();
				label_mission_start.gameObject.SetActive(false);
				label_mission_restart.gameObject.SetActive(true);
			}
		}
	}

	// 자동 스킬 사용 체크
	public void OnClickAutoSkill()
	{
		if(_checkAutoSkill != null)
		{
			// Only switching on is checked. When gold is below UseSkillAutoCostGold and auto skill
			// is not free, a buy-gold prompt appears and the toggle is reverted.
			if(_checkAutoSkill.value)
			{
				if(UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold < Table<GlobalTableData>.GetProperty("UseSkillAutoCostGold").Note && !UserInfo.Instance.IsAutoSkillFree())
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvPriceAutoSkill"), this.gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
					_checkAutoSkill.value = false;
					return;
				}

				// This flag in CastleLobbyUI is what Send_C2S_Mission_Start puts into the request.
				CastleLobbyUI.Instance.IsAutoSkill = true;

			}
			else
			{
				CastleLobbyUI.Instance.IsAutoSkill = false;
			}
		}
	}

	/// <summary>
	/// Invoked by the message box through the string "BuyGold" passed in OnClickAutoSkill, so the
	/// method name and that string must match.
	/// </summary>
	public void BuyGold()
	{
		if(ShopUI.Instance != null)
		{
			ShopUI.Instance.OnClickTopGoldButton();
		}
	}

	public void OnClickMemberChange()
	{
		// Hide re-enables the building anchor, and the later step hides it again. This order
		// leaves it hidden while the team screen is up.
		Hide();
		CastleBattleTeamUI.Instance.Show();

		if(CastleMissionUI.Instance != null)
		{
			CastleMissionUI.Instance.target_building_position.gameObject.SetActive(false);
		}
	}

	// 보물쟁탈기 시작(목표 데이터 보내기)
	public void OnClickMissionStart()
	{
		// A client-side gem check: with _tryCount 2 and 9 gems it shows the message and stops,
		// while _tryCount 1 passes with any gem count. The server can still reject with
		// ERROR_GEM_COUNT.
		if(_tryCount > 1 && UserInfo.Instance.UserInfoData.gem < 10)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Mission_Start_Result_2"));
			return;
		}
		
		// Only the first party is checked. The first hero ID above zero is enough to start, so an
		// all-empty party falls through to the team error.
		for(int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; i++)
		{
			if(HeroInven.Instance.HeroInvenData.plunder_party[0][i] > 0)
			{
				TownBattleManager.Instance.isPlunderMissionMode = true;

				// Send_C2S_MISSION_START
				TownBattleResultUI.Instance.BeforePoint = CastleLobbyUI.Instance.MyCastleMissionInfo.myMissionPoint;
				Send_C2S_Mission_Start ();
				return;
			}
		}

		string message;
		message = InGameMessageTable.GetPropertyFromLanguage("Mag_CastleBattleReady_Team_Err");
		// The button calls GoTeamSet by name on this object, so the method name and this string
		// must match.
		MessageBoxUI.Instance.PushMessageBox(message, this.gameObject, "GoTeamSet", InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
	}

	// 팀셋 화면으로 이동
	public void GoTeamSet()
	{
		OnClickMemberChange();
	}

	public void Send_C2S_Mission_Start()
	{
		// Server Data Set
		CPacket packet = new CPacket();
		C2S_Castle_Mission_Start newPacket = new C2S_Castle_Mission_Start();
		
		// The mission id comes from CastleMissionUI's server data rather than from the table data
		// shown on this panel.
		newPacket.missionId = CastleMissionUI.Instance.S2C_MissionData.idx;
		newPacket.is_auto_skill = CastleLobbyUI.Instance.IsAutoSkill;
		packet.AddBsonPacket(newPacket, PacketType.Castle_Mission_Start);
		
		// Sent without waiting here; the answer arrives through the handler registered in Awake.
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	// Mission Start 결과
	public void Recv_S2C_Mission_Start(CPacket packet)
	{
		// A null packet or an unparsable body is ignored without any message.
		if(packet != null)
		{
			_castle_mission_start = packet.GetBsonPacket<S2C_Castle_Mission_Start>();
			
			if(_castle_mission_start != null)
			{
				// Only SUCCESS leaves the screen by loading the battle scene. Every other code
				// shows a message box and keeps the panel open.
				if(_castle_mission_start.result == (int)RESULT.SUCCESS)
				{
					// Mission Start Scene
					LoadingUI.Instance.LoadSecene("castle_scene01",LoadingUI.LoadingUIState.kTownBattle);
				}
				else if(_castle_mission_start.result == (int)RESULT.ERROR_GEM_COUNT)
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Mission_Start_Result_2"));
				}
				else if(_castle_mission_start.result == (int)RESULT.NOT_FOUND_TABLE)
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Mission_Start_Result_1"));
				}
				else if(_castle_mission_start.result >= (int)OperationRetCode.STOVE_ERROR_FIRST)
				{
					MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), _castle_mission_start.result));
				}
				else
				{
					MessageBoxUI.Instance.PushMessageBox(string.Format("ServerError! \n errorCode {0}" , _castle_mission_start.result));
				}
			}
		}
	}
}
