/*
 * Shows the opposing player's town before a town battle, with their nickname, level, defence
 * record, rank, grade, guardians, resource buildings, gate levels and any active resource-bonus
 * events. Show localizes the static labels once, makes the panel visible and restarts a countdown
 * that starts the battle by itself when it reaches zero. SetEnemyData reads everything from
 * TownBattleManager.Instance._townBattleStart, so it must be called after that data is filled in.
 * The buttons send either a play-start packet or a change-target packet to the server, and
 * changing the target stops the running countdown.
 */
using UnityEngine;
using System.Collections;


public class CastleBattleEnemyInfoUI : MonoBehaviour {
	#region Variable
	
	/// <summary>
	/// Singleton reference, set in Awake by whichever instance wakes last.
	/// </summary>
	public static		CastleBattleEnemyInfoUI			Instance;

	public UILabel										static_label_title;				// 타이틀(상대방 정보)
	public UILabel										static_label_gateInfo;			// 성문정보
	public UILabel										static_label_guardainInfo;			// 수호자
	public UILabel										static_label_target_change;		// 대상 교체
	public UILabel										static_label_battle_start;		// 공격하기

	public UILabel										static_label_change_cost;		// 타겟 교체 비용
	public UILabel										static_Label_AutoSkillCheck;	// 자동스킬

	public UILabel										label_start_time;
	public UILabel										label_user_nick;
	public UILabel										label_defence_record;
	public UILabel										label_defence_percent;
	public UILabel										label_castlebattle_rank;
	public UILabel										label_castlebattle_grade;
	public UILabel										label_TownBattle_Auto_Cost;

	public GameObject									target_change_btn;

	/// <summary>
	/// Indexed by gate type: kGate1 fills entry 0, kGate2 entry 1 and kGate3 entry 2, so these
	/// arrays need at least three entries.
	/// </summary>
	public UILabel[]									label_gate_lavel;				// 성문 레벨
	public UISprite[]									sprite_gate_icon;				// 성문 아이콘

	public UILabel										label_user_level;
	public UISprite										sp_user_hero_icon;
	public UIToggle										_checkAutoSkill;				// 자동 사용

	/// <summary>
	/// Slots are matched to the server's guardian array by index, so slot i shows server guardian
	/// i.
	/// </summary>
	public GuardianGradeSlot[]							guardian_list;					// 수호자 슬롯

	public GameObject									obj_event;						// 시민 이벤트 확률 증가 오브젝트
	/// <summary>
	/// Indexed by town object type minus one (type 1 uses entry 0), so EventPercentSet expects at
	/// least six entries here and in sprites_event_icon.
	/// </summary>
	public UILabel[]									labels_event_per;				// 시민 이벤트 확률 UI
	public UISprite[]									sprites_event_icon;				// 시민 이벤트 확률 아이콘
	public UITable										table_event;					// 시민 이벤트 확률 테이블

	/// <summary>
	/// The player's exp and level captured just before the play-start packet is sent, exposed
	/// through BeforePlayerExp and BeforePlayerLevel.
	/// </summary>
	private int											_playerExp;						// Before Value
	private int											_playerLevel;                   // Before Value
	public  int											BeforePlayerExp { get { return _playerExp; } }
	public  int											BeforePlayerLevel { get { return _playerLevel; } }
	
	[System.Serializable]
	public class TownObjectData
	{
		public UISprite sp_obj_icon;
		public UISprite sp_resource_icon;
		public UILabel label_obj_level;
		public UILabel label_resource_count;

		public ManageHeroCard[] heros;
	}

	// 타운 오브젝트 허리
	public TownObjectData[]								townObjectData;

	/// <summary>
	/// Holds the table row of the enemy's main hero from the latest SetEnemyData call.
	/// </summary>
	HeroTableData										tempHeroTableData;

	/// <summary>
	/// Cleared on the first Show, so Localization runs only once per instance.
	/// </summary>
	bool												_isFirstShow = true;
	#endregion

	#region Function

	// Use this for initialization

	void Awake() {
		// Instance is assigned before the object is deactivated, so other code can reach the panel
		// while it is still hidden.
		Instance = this;

        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
	}

	void Start () {

	}

	public void Show() {
		if (_isFirstShow) {
			Localization ();
			_isFirstShow = false;
		}

		gameObject.SetActive (true);

		// Stopping by name before starting keeps a second Show from running two countdowns at
		// once; the string overload is needed because the coroutine was started by name.
		this.StopCoroutine("StartCountDown");
		this.StartCoroutine("StartCountDown");

		// The event panel appears only while at least one of the two town battle bonus events is
		// active; Reposition runs after EventPercentSet so the table lays out only the entries it
		// left active.
		if (UserInfo.Instance.IsActiveEvent (EventID.kTownBattleBonusMeteriel) ||
		    UserInfo.Instance.IsActiveEvent(EventID.kTownBattleBonusGold)) {
			obj_event.SetActive (true);
			EventPercentSet ();
			table_event.Reposition();
		}
		else
			obj_event.SetActive (false);
	}

	public void Hide() {
		gameObject.SetActive (false);
	}

	public void Localization() {
		if (static_label_title != null) {
			static_label_title.text				= InGameMessageTable.GetPropertyFromLanguage	("Static_label_CastleEnemyUI_title");
		}

		if (static_label_target_change != null) {
			static_label_target_change.text		= InGameMessageTable.GetPropertyFromLanguage	("Static_label_CastleEnemyUI_target_change");
		}

		if (static_label_guardainInfo != null)
			static_label_guardainInfo.text		= InGameMessageTable.GetPropertyFromLanguage	("CastleBattleEnemyInfoUI_Guardian");

		if (static_label_gateInfo != null) {
			static_label_gateInfo.text			= InGameMessageTable.GetPropertyFromLanguage	("Static_label_CastleEnemyUI_gateInfo");
		}

		if (static_label_battle_start != null) {
			static_label_battle_start.text		= InGameMessageTable.GetPropertyFromLanguage	("Static_label_CastleEnemyUI_battle_start");
		}

		if (static_label_change_cost != null) {
			// The change cost and auto-skill cost labels show the raw Note value of their global
			// table rows.
			static_label_change_cost.text		= Table<GlobalTableData>.GetProperty("PlunderTargetChange").Note.ToString();
		}

		if (label_TownBattle_Auto_Cost != null) {
			label_TownBattle_Auto_Cost.text		= Table<GlobalTableData>.GetProperty("UseSkillAutoCostGold").Note.ToString();
		}

		if (static_Label_AutoSkillCheck != null) {
			static_Label_AutoSkillCheck.text	= InGameMessageTable.GetPropertyFromLanguage("CastleMissionEnemyInfoUI_autoSkillUse");
		}
	}

	public void SetEnemyData()
	{
		if (TownBattleManager.Instance._townBattleStart != null) {
			if (label_user_nick != null)
				label_user_nick.text = TownBattleManager.Instance._townBattleStart.nickname;

			if (label_user_level != null) {
				label_user_level.text = string.Format("Lv.{0}", TownBattleManager.Instance._townBattleStart.account_level);
			}

			int total = TownBattleManager.Instance._townBattleStart.defence_win_count + 
				TownBattleManager.Instance._townBattleStart.defence_lose_count;
			// When both counts are zero the float division gives NaN, which the check below
			// replaces with 0. Example: 3 wins and 1 loss give 3 / 4 * 100 = 75, shown as "75.00".
			float percent = ((float)TownBattleManager.Instance._townBattleStart.defence_win_count / (float)total) * 100.0f;

			if (total == 0)
				percent = 0.0f;

			if (label_defence_record != null)
				label_defence_record.text =
					string.Format(InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleEnemyUI_defence_record"),
					              TownBattleManager.Instance._townBattleStart.defence_win_count,
					              TownBattleManager.Instance._townBattleStart.defence_lose_count);
			if (label_defence_percent != null)
				label_defence_percent.text =
					string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleBattleEnemyInfoUI_DefencePercent"), percent.ToString("F2"));
			if (label_castlebattle_rank != null)
				label_castlebattle_rank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleBattleEnemyInfoUI_CaslteBattleRank"),
				                                             TownBattleManager.Instance._townBattleStart.townbattle_rank);

			// A grade of 0 is looked up as row 1001; if no row is found the grade label keeps its
			// previous text.
			PvPGradeTableData gradeData = Table<PvPGradeTableData>.GetProperty(TownBattleManager.Instance._townBattleStart.townbattle_grade == 0 ? 1001 : TownBattleManager.Instance._townBattleStart.townbattle_grade);
			if (label_castlebattle_grade != null && gradeData != null)
				label_castlebattle_grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleBattleEnemyInfoUI_CastleBattleGrade"), gradeData.Name);

            tempHeroTableData = Table<HeroTableData>.GetProperty(TownBattleManager.Instance._townBattleStart.main_hero_tid);
            if (tempHeroTableData != null)
            {
                sp_user_hero_icon.gameObject.SetActive(true);
                if (sp_user_hero_icon != null)
                    sp_user_hero_icon.spriteName = tempHeroTableData.IconID;
            }
            else
                sp_user_hero_icon.gameObject.SetActive(false);

			// 수호자 슬롯
			for (int i = 0; i < guardian_list.Length; i++) {
				// Every slot is hidden first, so slots with no matching guardian from the server
				// stay hidden.
				guardian_list[i].gameObject.SetActive(false);
			}

			for (int i = 0; i < TownBattleManager.Instance._townBattleStart.guardian_list.Length; i++) {
				if (TownBattleManager.Instance._townBattleStart.guardian_list[i] != null && guardian_list[i] != null) {
					guardian_list[i].gameObject.SetActive(true);
					guardian_list[i].Set(TownBattleManager.Instance._townBattleStart.guardian_list[i]._tableData, true, TownBattleManager.Instance._townBattleStart.guardian_list[i].level);
				}
			}

			// Both percentages are table Notes scaled by 1/10000; for example, a Note of 500 gives
			// 0.05.
			float per1_percent = Table<GlobalTableData>.GetProperty("PlunderMakePercent").Note / 10000.0f;
			float per2_percent = Table<GlobalTableData>.GetProperty("PlunderKeepPercent").Note / 10000.0f;

			TownObjectInfo[] town_object = TownBattleManager.Instance._townBattleStart.town_objects;
			// The loop stops at six slots or at the end of the server array, whichever comes
			// first.
			for (int i = 0; i < 6 && i < town_object.Length; i++) {
				if (townObjectData[i] != null && town_object[i] != null) {
					townObjectData[i].label_obj_level.text			= string.Format("Lv{0}", town_object[i].tableData.Grade);
					townObjectData[i].sp_obj_icon.spriteName		= town_object[i].tableData.IconID;
					townObjectData[i].sp_resource_icon.spriteName	= Table<ItemTableData>.GetProperty(town_object[i].tableData.MakeItem).IconID;

					int make_count = 0;
					
					// The sixth slot counts only the current production; the others add the stored
					// amount. Example: with make 0.05 and keep 0.1, a make point of 1000 and a
					// save point of 400 give 50 + 40 = 90, while the sixth slot gives only 50.
					if ((i + 1) == 6) 
						make_count = (int)(town_object[i].current_make_point * per1_percent);
					else
						make_count = (int)(town_object[i].current_make_point * per1_percent + town_object[i].save_point * per2_percent);

					townObjectData[i].label_resource_count.text	= make_count.ToString("#,##0");

					// All hero cards are hidden, then one card is shown per server hero, and
					// heroes beyond the card count are skipped.
					for (int k = 0; k < townObjectData[i].heros.Length; k++) {
						townObjectData[i].heros[k].gameObject.SetActive(false);
					}

					if (town_object[i].heros != null) {
						for (int j = 0; j < town_object[i].heros.Length; j++) {
							if (j < townObjectData[i].heros.Length) {
								townObjectData[i].heros[j].gameObject.SetActive(true);
								townObjectData[i].heros[j].UpdateCardFromHeroInfo(town_object[i].heros[j]);
							}
						}
					}
				}
			}

			// 성문정보 저장
			TownObjectInfo[] floor_object = TownBattleManager.Instance._townBattleStart.town_objects;
			// Gates are found by type anywhere in the array, not by position; a type that never
			// appears leaves its icon and label unchanged.
			for (int i = 0; i < floor_object.Length; i++) {
				if (floor_object[i] != null) {
					if (floor_object[i].tableData.TownObjectType == TownObjectTypeEnum.kGate1) {
						sprite_gate_icon[0].spriteName		= floor_object[i].tableData.IconID;
						label_gate_lavel[0].text			= string.Format("Lv.{0}", floor_object[i].tableData.Grade.ToString());
					} else if (floor_object[i].tableData.TownObjectType == TownObjectTypeEnum.kGate2) {
						sprite_gate_icon[1].spriteName		= floor_object[i].tableData.IconID;
						label_gate_lavel[1].text			= string.Format("Lv.{0}", floor_object[i].tableData.Grade.ToString());	
					} else if (floor_object[i].tableData.TownObjectType == TownObjectTypeEnum.kGate3) {
						sprite_gate_icon[2].spriteName		= floor_object[i].tableData.IconID;
						label_gate_lavel[2].text			= string.Format("Lv.{0}", floor_object[i].tableData.Grade.ToString());
					}
				}
			}
		}
	}

	#region Button

	public void OnClickAutoSkill() {
		if (_checkAutoSkill != null) {
			if (_checkAutoSkill.value) {
				// The toggle is turned back off only when gold is below the auto-skill cost and
				// auto skill is not free. In that case the message box gets this object and the
				// name of BuyGold.
				if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold < Table<GlobalTableData>.GetProperty("UseSkillAutoCostGold").Note &&
				    UserInfo.Instance.IsAutoSkillFree() == false) {
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvPriceAutoSkill"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
					_checkAutoSkill.value = false;
				}
				else
					CastleLobbyUI.Instance.IsAutoSkill = true;
			} else {
				CastleLobbyUI.Instance.IsAutoSkill = false;
			}
		}

	}

	public void BuyGold(){
		if(ShopUI.Instance != null){
			ShopUI.Instance.OnClickTopGoldButton();
		}
	}

	public void OnClickBattlePlayStart() {
		// The values are captured before the packet goes out, so they still hold the pre-battle
		// state.
		_playerExp = UserInfo.Instance.UserInfoData.accountInfo.exp;
		_playerLevel = UserInfo.Instance.UserInfoData.accountInfo.level;
		SendTownBattleStart ();
	}

	private void SendTownBattleStart() {
		CPacket send = new CPacket ();

		C2S_Town_Battle_PlayStart playStart = new C2S_Town_Battle_PlayStart();
		// The auto-skill choice is read from CastleLobbyUI, which OnClickAutoSkill keeps up to
		// date.
		playStart.is_auto_skill = CastleLobbyUI.Instance.IsAutoSkill;

		send.AddBsonPacket (playStart, PacketType.Town_Battle_PlayStart);
		ClientSocket.Instance.SendPacketWaitRequest (send);
	    if (TopInfoUI.Instance != null)
	        TopInfoUI.Instance.Hide();
		ConnectUI.Instance.Show();
	}

	public void OnClickEnemyChange() {
		Send_C2S_EnemyChange ();
	}

	public void Send_C2S_EnemyChange() {
		CPacket send = new CPacket ();

		C2S_Town_Battle_EnemmyChange enemyChange = new C2S_Town_Battle_EnemmyChange ();
		// Sends the uid of the current enemy as last_uid.
		enemyChange.last_uid = TownBattleManager.Instance._townBattleStart.uid;

		send.AddBsonPacket (enemyChange, PacketType.Town_Battle_EnemmyChange);
		ClientSocket.Instance.SendPacketWaitRequest (send);
		// The countdown is stopped so it cannot start a battle against the old target; it runs
		// again only when Show is called.
		this.StopCoroutine ("StartCountDown");
	}

	private IEnumerator StartCountDown() {
		SecureInt startCount = new SecureInt();
		// The starting seconds are the PlunderWaitingTime Note divided by 100; for example, a Note
		// of 3000 gives a 30 second countdown.
		startCount = (SecureInt)(Table<GlobalTableData>.GetProperty("PlunderWaitingTime").Note / 100);

		label_start_time.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_BattleStartCoundDown"), startCount.Get().ToString());

		while((int)startCount > 0) {
			// A second passes without counting down unless the top bar is in the enemy-info state,
			// no tutorial is playing and no message box is open, so the countdown pauses while any
			// of these is the case.
			if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleEnemyInfoUI) {
				if(TutorialUI.Instance == null || (TutorialUI.Instance && TutorialUI.Instance.IsPlaying == false)) {
					if(!MessageBoxUI.Instance.gameObject.activeSelf) {
						startCount = (SecureInt)((int)startCount - 1);
						label_start_time.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_BattleStartCoundDown"), startCount.Get().ToString());
					}
				}
			}
			yield return new WaitForSeconds(1);
		}
		startCount = null;

		// When the countdown reaches zero, the battle starts exactly as if the player had pressed
		// the start button.
		OnClickBattlePlayStart();
	}

	#endregion

	#region CallFunction

	public void EventPercentSet() {
		if (TownInfo.Instance != null) {
			// Walks town object types 1 to 6 and skips types the player's town lacks. Each type's
			// icon and label are hidden first and are shown again only when its resource_up_rate
			// entry is above zero; for example, a rate of 20 shows "20%".
			for(int i = 1; i <= 6; ++i)
			{
				TownObjectInfo townObjectInfo = TownInfo.Instance.GetTownObjectFromType((TownObjectTypeEnum)i);
				if (townObjectInfo == null)
					continue;

				int index = (int)townObjectInfo.tableData.TownObjectType - 1;
				int object_id = (int)townObjectInfo.tableData.TownObjectType;

				// Set Citizen Data
				if (sprites_event_icon != null && labels_event_per != null) {
					sprites_event_icon[index].gameObject.SetActive(false);
					labels_event_per[index].gameObject.SetActive(false);

					if (UserInfo.Instance._eventList.resource_up_rate != null && UserInfo.Instance._eventList.resource_up_rate.ContainsKey(object_id)) {
						if (UserInfo.Instance._eventList.resource_up_rate[object_id] > 0) {
							sprites_event_icon[index].gameObject.SetActive(true);
							labels_event_per[index].gameObject.SetActive(true);

							ItemTableData itemTableData = Table<ItemTableData>.GetProperty(townObjectInfo.tableData.MakeItem);
							sprites_event_icon[index].spriteName 	= itemTableData.IconID;
							labels_event_per[index].text			= string.Format("{0}%", UserInfo.Instance._eventList.resource_up_rate[object_id]);
						}
					}
				}
			}
		}
	}

	#endregion

	#region Packet

	#endregion

	#endregion
}
