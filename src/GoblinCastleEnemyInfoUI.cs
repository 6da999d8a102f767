/*
 * Shows the details of one goblin castle target and starts a battle against it. The details are
 * its grade, six guardians, three gate levels, the defending hero cards on six objects, the key
 * cost and a live countdown. Show(packetIdx) reads that entry of CastleLobbyUI's goblin_info,
 * finds its EventPlunderTargetInfoTableData by table_id, fills the panel through SetEneymyData and
 * restarts the once-a-second OpenTimeCheck loop. OnClickBattleStart checks that the first plunder
 * party holds a hero and then sends C2S_Goblin_BattleStart. The reply reaches
 * Recv_S2C_Goblin_BattleStart, which Awake registers; it loads the battle scene on success and
 * shows a message box otherwise. The auto-skill choice lives on CastleLobbyUI, so this panel only
 * mirrors it and sends it with the request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoblinCastleEnemyInfoUI : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so any later Awake of another copy replaces it.
	/// </summary>
	public static GoblinCastleEnemyInfoUI Instance = null;
	public GameObject _uiObj;

	public UILabel txt_guardian;
	public UILabel txt_auto_skill_check;
	public UILabel txt_start;
	public UILabel txt_teamFormation;

	public UILabel label_needKey;

	public UILabel label_name;

	public UILabel label_grade;
	public UISprite sprite_grade_icon;
	public UISprite sprite_needKey;

	public UILabel[] label_gate_lavel;
	public UISprite[] sprite_gate_icon;
	public GuardianGradeSlot[] guardian_list;

	public GameObject _heroCardPrefabs;

	public UILabel label_remainTime;
	public UISlider slider_remainTime;

	public GoblinCastleObjectData[] goblinCastleObjectData;
	/// <summary>
	/// One entry per castle object: SetEneymyData indexes entries 0 to 5, and uses each
	/// heros_position array with the same index as the matching hero ID array.
	/// </summary>
	[System.Serializable]
	public class GoblinCastleObjectData{
		public UISprite sprite_obj_icon;
		public GameObject[] heros_position;
	}

	public UIToggle _checkAutoSkill;
	/// <summary>
	/// Set by SetEneymyData; OpenTimeCheck reads DurationTime from it, and the SUCCESS reply reads
	/// SceneName from it.
	/// </summary>
	private EventPlunderTargetInfoTableData _data;

	private GoblinInfo _goblinInfo;

	/// <summary>
	/// Index into goblin_info, read again on every countdown tick so the display follows whatever
	/// packet data CastleLobbyUI holds at that moment.
	/// </summary>
	private int _packetDataIdx;
	private S2C_Goblin_BattleStart _goblinBattleStart_packetData;

	private System.Text.StringBuilder challengeSB;
	private bool _isFirstShow = true;
	/// <summary>
	/// Hero cards made by SetEneymyData, kept so the next fill can destroy them.
	/// </summary>
	private List<Transform> listDelete = new List<Transform>();

	public EventPlunderTargetInfoTableData GoblinTargetInfoData		{get{ return _data;}}
	public GoblinInfo GoblinInfoData		{get{ return _goblinInfo;}}
	public S2C_Goblin_BattleStart GoblinBattleStartPacketData		{get{ return _goblinBattleStart_packetData;}}

	/// <summary>
	/// Awake hides the panel at once, so Start only runs when Show first activates it. The packet
	/// handler is registered here, before any request can be sent.
	/// </summary>
	void Awake() 
	{
		Instance = this;
		gameObject.SetActive (false);
		PacketManager.Instance.AddPacket(PacketType.Goblin_BattleStart, Recv_S2C_Goblin_BattleStart);
	}
	
	void Start() 
	{
		_uiObj.SetActive(true);
	}

	/// <summary>
	/// Only the first two labels are null-checked; txt_start and txt_teamFormation must be
	/// assigned.
	/// </summary>
	public void Localization()
	{
		if(txt_guardian != null)
			txt_guardian.text = InGameMessageTable.GetPropertyFromLanguage("CastleBattleEnemyInfoUI_Guardian");
		if(txt_auto_skill_check != null)
			txt_auto_skill_check.text =  InGameMessageTable.GetPropertyFromLanguage("CastleMissionEnemyInfoUI_autoSkillUse");
		txt_start.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleEnemyUI_battle_start");
		txt_teamFormation.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TeamInfo");
	}

	/// <summary>
	/// Localizes on the first call only. A missing table row sends the player back through
	/// TopInfoUI instead of showing the panel.
	/// </summary>
	public void Show(int packetIdx) 
	{
		if(_isFirstShow) {
			Localization();
			_isFirstShow=false;
		}

		gameObject.SetActive(true);
		// Copies the shared auto-skill flag into the toggle so it matches the choice made
		// elsewhere.
		_checkAutoSkill.value = CastleLobbyUI.Instance.IsAutoSkill;

		_packetDataIdx = packetIdx;
		_goblinInfo = CastleLobbyUI.Instance.GoblinInfoPacketData.goblin_info[packetIdx];

		EventPlunderTargetInfoTableData _Table = Table<EventPlunderTargetInfoTableData>.GetProperty(_goblinInfo.table_id);
		if (_Table != null) {
			// The cost is shown as a negative count, e.g. ActivityItemCount 3 shows "-3".
			label_needKey.text = string.Format("-{0}", _Table.ActivityItemCount);
			ItemTableData _itemData = Table<ItemTableData>.GetProperty(_Table.ActivityItem);
			if ( _itemData != null ) {
				sprite_needKey.spriteName = _itemData.IconID;
			}
			SetEneymyData(_Table);

			// Stopping by name first keeps a single countdown loop alive when Show is called
			// again.
			StopCoroutine("OpenTimeCheck");
			StartCoroutine("OpenTimeCheck"); 
		}
		else 
			TopInfoUI.Instance.OnBackButtonClick();
	}

	public void Hide() 
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Fills every part of the panel from one table row and stores it as _data. The hero card areas
	/// are rebuilt on each call.
	/// </summary>
	public void SetEneymyData(EventPlunderTargetInfoTableData data) 
	{
		_data = data;
		label_name.text	= data.name;

		PvPGradeTableData _gradeTable = Table<PvPGradeTableData>.GetProperty(data.Grade);
		if (_gradeTable != null) {
			sprite_grade_icon.spriteName = _gradeTable.PlunderIcon;
			label_grade.text = _gradeTable.Name;
		}
		else {
			// Without a grade row, a fixed trophy sprite and an empty grade name are shown.
			sprite_grade_icon.spriteName	= "trophy_01";
			label_grade.text = string.Empty;
		}

		guardian_list[0].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_1), true, data.GuardianLevel_1);
		guardian_list[1].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_2), true, data.GuardianLevel_2);
		guardian_list[2].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_3), true, data.GuardianLevel_3);
		guardian_list[3].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_4), true, data.GuardianLevel_4);
		guardian_list[4].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_5), true, data.GuardianLevel_5);
		guardian_list[5].Set(Table<GuardianTableData>.GetProperty(data.GuardianID_6), true, data.GuardianLevel_6);

		// The gate and object rows are used without a null check, so every gate ID and object ID
		// must exist in the TownObject table.
		sprite_gate_icon[0].spriteName	= Table<TownObjectTableData>.GetProperty(data.GateID_1).IconID;
		sprite_gate_icon[1].spriteName	= Table<TownObjectTableData>.GetProperty(data.GateID_2).IconID;
		sprite_gate_icon[2].spriteName	= Table<TownObjectTableData>.GetProperty(data.GateID_3).IconID;
		label_gate_lavel[0].text = string.Format("Lv.{0}", Table<TownObjectTableData>.GetProperty(data.GateID_1).Grade);
		label_gate_lavel[1].text = string.Format("Lv.{0}", Table<TownObjectTableData>.GetProperty(data.GateID_2).Grade);
		label_gate_lavel[2].text = string.Format("Lv.{0}", Table<TownObjectTableData>.GetProperty(data.GateID_3).Grade);

		TownObjectTableData _ObjData;

		for (int i = 0; i < 6; i++) {
			_ObjData = Table<TownObjectTableData>.GetProperty(data.ObjIDs[i]);
			goblinCastleObjectData[i].sprite_obj_icon.spriteName = _ObjData.IconID;
		}

		// Destroys the cards from the previous fill before new ones are added under the same
		// positions.
		for (int k = 0; k < listDelete.Count; k++) {
			if (listDelete[k] != null)
				Destroy(listDelete[k].gameObject);
		}

		// IDs of zero or below leave their position empty. Position i matches ID index i, e.g.
		// Obj1HeroIDs {0, 12, 0} puts a single card at heros_position[1].
		for (int i = 0; i < data.Obj1HeroIDs.Length; i++) {
			if (data.Obj1HeroIDs[i] > 0) {
				GameObject _go = NGUITools.AddChild(goblinCastleObjectData[0].heros_position[i], _heroCardPrefabs);
				ManageHeroCard _card = _go.GetComponent<ManageHeroCard>();
				_card.UpdateCardMonsterFromTid(data.Obj1HeroIDs[i]);
				// Cards here are display-only and do not react to clicks.
				_card._heroCardType = ManageHeroCard.HeroCardType.kNoneClick;
				listDelete.Add(_card.transform);
			}
		}

		for (int i = 0; i < data.Obj2HeroIDs.Length; i++) {
			if (data.Obj2HeroIDs[i] > 0) {
				GameObject _go = NGUITools.AddChild(goblinCastleObjectData[1].heros_position[i], _heroCardPrefabs);
				ManageHeroCard _card = _go.GetComponent<ManageHeroCard>();
				_card.UpdateCardMonsterFromTid(data.Obj2HeroIDs[i]);
				_card._heroCardType = ManageHeroCard.HeroCardType.kNoneClick;
				listDelete.Add(_card.transform);
			}
		}

		for (int i = 0; i < data.Obj3HeroIDs.Length; i++) {
			if (data.Obj3HeroIDs[i] > 0) {
				GameObject _go = NGUITools.AddChild(goblinCastleObjectData[2].heros_position[i], _heroCardPrefabs);
				ManageHeroCard _card = _go.GetComponent<ManageHeroCard>();
				_card.UpdateCardMonsterFromTid(data.Obj3HeroIDs[i]);
				_card._heroCardType = ManageHeroCard.HeroCardType.kNoneClick;
				listDelete.Add(_card.transform);
			}
		}

		for (int i = 0; i < data.Obj4HeroIDs.Length; i++) {
			if (data.Obj4HeroIDs[i] > 0) {
				GameObject _go = NGUITools.AddChild(goblinCastleObjectData[3].heros_position[i], _heroCardPrefabs);
				ManageHeroCard _card = _go.GetComponent<ManageHeroCard>();
				_card.UpdateCardMonsterFromTid(data.Obj4HeroIDs[i]);
				_card._heroCardType = ManageHeroCard.HeroCardType.kNoneClick;
				listDelete.Add(_card.transform);
			}
		}

		for (int i = 0; i < data.Obj5HeroIDs.Length; i++) {
			if (data.Obj5HeroIDs[i] > 0) {
				GameObject _go = NGUITools.AddChild(goblinCastleObjectData[4].heros_position[i], _heroCardPrefabs);
				ManageHeroCard _card = _go.GetComponent<ManageHeroCard>();
				_card.UpdateCardMonsterFromTid(data.Obj5HeroIDs[i]);
				_card._heroCardType = ManageHeroCard.HeroCardType.kNoneClick;
				listDelete.Add(_card.transform);
			}
		}

		for (int i = 0; i < data.Obj6HeroIDs.Length; i++) {
			if (data.Obj6HeroIDs[i] > 0) {
				GameObject _go = NGUITools.AddChild(goblinCastleObjectData[5].heros_position[i], _heroCardPrefabs);
				ManageHeroCard _card = _go.GetComponent<ManageHeroCard>();
				_card.UpdateCardMonsterFromTid(data.Obj6HeroIDs[i]);
				_card._heroCardType = ManageHeroCard.HeroCardType.kNoneClick;
				listDelete.Add(_card.transform);
			}
		}
	}

	/// <summary>
	/// Turning the toggle on is refused when gold is below the global UseSkillAutoCostGold value
	/// and auto skill is not free. In that case the toggle is reset and a message box offers
	/// BuyGold, which it calls by name on this object.
	/// </summary>
	public void OnClickAutoSkill() {
		if (_checkAutoSkill != null) {
			if (_checkAutoSkill.value == true) {
				if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold < Table<GlobalTableData>.GetProperty("UseSkillAutoCostGold").Note && !UserInfo.Instance.IsAutoSkillFree())
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvPriceAutoSkill"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
					_checkAutoSkill.value = false;
					return;
				}
				CastleLobbyUI.Instance.IsAutoSkill = true;
			}
			else {
				CastleLobbyUI.Instance.IsAutoSkill = false;
			}
		}
	}

	/// <summary>
	/// Called by name from the message box raised in OnClickAutoSkill.
	/// </summary>
	public void BuyGold() {
		if (ShopUI.Instance != null)
			ShopUI.Instance.OnClickTopGoldButton();
	}

	/// <summary>
	/// One positive hero ID anywhere in plunder_party[0] is enough. isGoblinCastle is set before
	/// sending so the battle manager knows the mode. An empty party instead offers the team screen
	/// through a message box.
	/// </summary>
	public void OnClickBattleStart() 
	{
		for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; i++) {
			if (HeroInven.Instance.HeroInvenData.plunder_party[0][i] > 0) {
				TownBattleManager.Instance.isGoblinCastle = true;
				Send_C2S_Goblin_BattleStart();
				return;
			}
		}
		MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Mag_CastleBattleReady_Team_Err"), gameObject, "OnClickTeamMangeBtn", InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
	}

	/// <summary>
	/// end_time is read as the seconds that remain, e.g. 3725 gives 1 hour, 2 minutes and 5
	/// seconds. Hours and minutes are written as two digits with their labels, and seconds appear
	/// only once days, hours and minutes are all zero, so the 5 seconds are not shown here.
	/// </summary>
	IEnumerator OpenTimeCheck() {
		while (true) {
			System.TimeSpan ts = System.TimeSpan.FromSeconds(CastleLobbyUI.Instance.GoblinInfoPacketData.goblin_info[_packetDataIdx].end_time);
			
			// At or past zero the loop stops and the player is sent back through TopInfoUI.
			if (ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds <= 0) {
				TopInfoUI.Instance.OnBackButtonClick();
				yield break;
			}
			else {
				challengeSB = new System.Text.StringBuilder();
				if (ts.Days > 0) {
					challengeSB.AppendFormat("{0}{1}", ts.Days.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Day"));
				}
				if (ts.Hours > 0) {
					if (ts.Hours > 0)
						challengeSB.Append(" ");
					challengeSB.AppendFormat("{0}{1}", ts.Hours.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Hour"));
				}
				if(ts.Minutes > 0) {
					if (ts.Minutes > 0)
						challengeSB.Append(" ");
					challengeSB.AppendFormat("{0}{1}", ts.Minutes.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Minute"));
				}
				if(ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds > 0) {
					challengeSB.AppendFormat("{0}{1}", ts.Seconds.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
				}

				label_remainTime.text = challengeSB.ToString();
				// The slider shows the remaining time divided by the table's DurationTime.
				slider_remainTime.value = CastleLobbyUI.Instance.GoblinInfoPacketData.goblin_info[_packetDataIdx].end_time / _data.DurationTime;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Called by name from the empty-party message box in OnClickBattleStart.
	/// </summary>
	public void OnClickTeamMangeBtn()
	{
		CastleBattleTeamUI.Instance.Show();
	}

	/// <summary>
	/// seq and plunder_schedule_id come from _goblinInfo, so Show must run before this.
	/// SendPacketWaitRequest sends the request, and the reply comes back through the handler
	/// registered in Awake.
	/// </summary>
	public void Send_C2S_Goblin_BattleStart() 
	{
		CPacket _sendPacket = new CPacket();
		C2S_Goblin_BattleStart _sendData = new C2S_Goblin_BattleStart();
		_sendData.seq	= _goblinInfo.seq;
		_sendData.plunder_schedule_id	= _goblinInfo.plunder_schedule_id;
		_sendData.is_auto_skill	= CastleLobbyUI.Instance.IsAutoSkill;
		_sendPacket.AddBsonPacket(_sendData, PacketType.Goblin_BattleStart);
		ClientSocket.Instance.SendPacketWaitRequest(_sendPacket);
	}

	public void Recv_S2C_Goblin_BattleStart(CPacket packet) {
		if ( null != packet ) {
			_goblinBattleStart_packetData = packet.GetBsonPacket<S2C_Goblin_BattleStart>();
			if (null != _goblinBattleStart_packetData)
			{
				// The numeric result is cast to GoblinBattleStartResult, and each known value gets
				// its own message.
				switch ((GoblinBattleStartResult)_goblinBattleStart_packetData.result) {
				case GoblinBattleStartResult.SUCCESS:
					// Loads the scene named by the stored table row, so SetEneymyData must have
					// run for this target.
					LoadingUI.Instance.LoadSecene(GoblinTargetInfoData.SceneName, LoadingUI.LoadingUIState.kTownBattle);
					Hide();
					break;
				case GoblinBattleStartResult.NOT_ENOUGH_TICKET:
					// The box's button calls OnKeyButtonClick on TopInfoUI rather than on this
					// panel.
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_TownBattle_NotEnoughPP"), TopInfoUI.Instance.gameObject, "OnKeyButtonClick", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
					break;
				case GoblinBattleStartResult.NOT_ENOUTH_GOLD:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GoblinBattleStartResult_NOT_ENOUTH_GOLD"));
					break;
				case GoblinBattleStartResult.TIME_OUT:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GoblinBattleStartResult_TIME_OUT"));
					break;
				case GoblinBattleStartResult.ALREADY_CLEAR:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GoblinBattleStartResult_ALREADY_CLEAR"));
					break;
				case GoblinBattleStartResult.NON_EXIST:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GoblinBattleStartResult_NON_EXIST"));
					break;
				case GoblinBattleStartResult.DB_ERROR:
					MessageBoxUI.Instance.PushMessageBox("DB_ERROR");
					break;
				default:
					// Unknown results show their raw number.
					MessageBoxUI.Instance.PushMessageBox(string.Format("ERROR {0}", _goblinBattleStart_packetData.result));
					break;
				}
			}
		}
	}
}
