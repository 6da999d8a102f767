/*
 * Runs the heads-up display of a town battle: the material counters or castle-mission points, the
 * party hero slots, the auto and speed toggles, the back-button pause dialog, and the finish
 * sequence that leads to the result screens. The first instance created registers itself as the
 * static Instance in Awake, and Start registers the handler for the placement-hero reply. Show
 * resets the per-battle counters and chooses either the material panel, fed by a 0.1-second
 * counting coroutine, or the mission panel. Game managers push values in through the Update… and
 * Set… methods, while buttons call the On… handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TownBattleUI : MonoBehaviour {
	private const int kMaxTownObjectHero = 2;

	/// <summary>
	/// Set in Awake by the first instance only; other code reaches the HUD through this field.
	/// </summary>
	public static TownBattleUI Instance;
	public GameObject _uiObj;
	public UILabel[] _label_Material;
	public GameObject[] _materialGetEffect;
	public UILabel _label_CountDownTime;
	/// <summary>
	/// Slot index skipped by SetPartyHeroSlotPosition; nothing in this class assigns it, so it
	/// stays 0.
	/// </summary>
	private int _selectHeroIdx;
	/// <summary>
	/// Cleared by Show and set back to true on the first Update after it.
	/// </summary>
	private bool _isHeroPartySlotPositionUpdate;

	public GameObject _positionBuffToolTip; 
	public GameObject _prefabBuffToolTip;
	public BattleBuffToolTip _battleBuffToolTipUI;
	
	public GameObject _guildBuffToolTip; 
	public GameObject _prefabGuildBuffUI;
	public GuildBuffToolTip _guildBuffToolTipUI;

	//Finish Info
	public UISprite[] _stars;
	public TownObjectHpBar _townObjectHpBar;
	public Animation _cloudAnimation;
	public GameObject _townBattleUIObj;

	public TownBattleHeroSlotUI[] _townBattleHeroSlotUI;
	/// <summary>
	/// Reset to 0 by Show; nothing in this class counts it up.
	/// </summary>
	public int					_heroSlotUseCount;
	/// <summary>
	/// True while a placement-hero request is waiting for its reply, so a second tap cannot send a
	/// duplicate request.
	/// </summary>
	public bool					_waitUseHeroSlot;

	public bool _isSpeedUP;
	public GameObject _speedUpButton;
	public GameObject _speedUpButtonEffect;
	public Animation _speedUpButtonAnimation;
	private bool _isShowUI;

	public GameObject _targetEnableMessageObj;
	public UILabel _label_targetEnableMessage;

	public GameObject _touch_controller_obj;
	public GameObject _joypad_condroller_obj;
	public UISprite _spr_joyChange;

	public UILabel _label_joyChange;

	public UILabel _Txt_SubHerosSummon;
	public GameObject _subHeroSummonObj;
	public bool _isSummonOn;

	[Header("CastleMission")]
	public GameObject _obj_Material;
	public GameObject _obj_Castle_Mission;
	public UISprite _sp_mission_place_point_icon;
	public UISprite _sp_mission_total_point_icon;
	public UILabel _label_mission_place_point;
	public UILabel _label_mission_total_point;
	/// <summary>
	/// Reset to 0 by InitMissionPoint.
	/// </summary>
	private int _totalMissionPoint;
	
	//if _isAuto == true, PlayerCharacter Auto.
	public UIPanel _autoEffect;
	public Animation _autoButtonAni;
	//save Auto State
	private bool _tempAuto;

	//SkillButton
	[Header("SkillButton")]
	public SkillButton[] _skillButton;
	public SkillButton[] _skillJoyButton;
	
	public PartyHeroSlot[] _partyHeroSlot;
	/// <summary>
	/// Count currently shown on each material label, stepped toward the matching entry of
	/// _totalGetMaterialCount by the coroutine; one entry per town object type from 1 to 6.
	/// </summary>
	private int[] _curShowMaterialCount = new int[6];
	/// <summary>
	/// Denominator shown on each material label, as last reported by UpdateMaterialLabel.
	/// </summary>
	private int[] _totalMaterialCount = new int[6];
	/// <summary>
	/// Target count the animated display climbs toward.
	/// </summary>
	private int[] _totalGetMaterialCount = new int[6];

	private bool _isOneMore;
	/// <summary>
	/// Real time of the last StopCancel; OnBackButtonClick ignores a new stop request for 3 seconds
	/// after it.
	/// </summary>
	private float _stopCancelTime;
	/// <summary>
	/// Time scale saved before a pause dialog, put back by StopCancel.
	/// </summary>
	private float _saveTimeScale = 1;

	public Animation _townBattleFinishAni;
	public GameObject _finishObj;
	public GameObject[] _finishStars;
	public GameObject _successImgObj;
	public GameObject _failImgObj;
	public GameObject _revengeSuccessImgObj;

	//Auto and SpeedUp Button Table
	public UISprite _tableSprite;

	/// <summary>
	/// Party slot used by the quick-change button.
	/// </summary>
	private int quickChangeSlotNum=1;

	public bool IsShowUI {
		get {
			return _isShowUI;
		}
	}

	/// <summary>
	/// Only the first instance claims Instance and hides itself. Every instance resets the speed
	/// button animation and hides the finish overlay.
	/// </summary>
	void Awake() {

		if (Instance == null)
		{
			Instance = this;

			Hide();
		}

		_speedUpButtonAnimation.Play("off");
		_finishObj.SetActive(false);
	}

	void Start() {
		
		_uiObj.SetActive(true);
		
		// Registered here, so replies to SendTownBattleUsePlacementHero reach
		// Recv_S2C_Town_Battle_UsePlacementHero.
		PacketManager.Instance.AddPacket(PacketType.Town_Battle_UsePlacementHero, Recv_S2C_Town_Battle_UsePlacementHero);

		_Txt_SubHerosSummon.text = InGameMessageTable.GetPropertyFromLanguage("Txt_TownBattle_SubHeroSummon");
	}
	/// <summary>
	/// Flags a left-button press on Main, but only while a play character exists; Show clears the
	/// flag again.
	/// </summary>
	void OnTownBattleMouseDown()
	{
		if (Main.Instance != null && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
		{
			Main.Instance.onLeftButtonDown = true;
		}

	}
	// Update is called once per frame
	void Update () {
		if (!_isHeroPartySlotPositionUpdate) {
			_isHeroPartySlotPositionUpdate = true;
		}
	}

	/// <summary>
	/// Prepares the HUD for a new battle: clears the slot-use state, stars, mission labels and
	/// counters, rebuilds the tooltips, and picks the material or mission panel for the mode.
	/// </summary>
	public void Show() {
		Main.Instance.onLeftButtonDown = false;
		gameObject.SetActive(true);

		_townObjectHpBar.Hide();

		_isHeroPartySlotPositionUpdate = false;

		_heroSlotUseCount = 0;
		_waitUseHeroSlot = false;

		if (_finishObj.activeSelf) {
			_finishObj.SetActive(false);
		}

		for(int i = 0; i <_stars.Length; i++)	{
			_stars[i].gameObject.SetActive(false);
		}

		if (_label_mission_place_point != null) {
			_label_mission_place_point.gameObject.SetActive(false);
		}
		if(_sp_mission_place_point_icon != null)	{
			_sp_mission_place_point_icon.gameObject.SetActive(false);
		}

		// The battle buff tooltip is created once and reused on later calls to Show; only its
		// potion buffs are refreshed.
		if(_battleBuffToolTipUI == null && _positionBuffToolTip != null && _prefabBuffToolTip != null)
		{
			GameObject obj = NGUITools.AddChild(_positionBuffToolTip, _prefabBuffToolTip);
			if(obj != null)
			{
				_battleBuffToolTipUI = obj.GetComponent<BattleBuffToolTip>();
			}
		}

		if(_battleBuffToolTipUI != null)
		{
			_battleBuffToolTipUI.SetPotionBuff(BattleBuffToolTip.BattleType.kTown);
		}
		//======================================================================================GUILD
		if(_guildBuffToolTip != null && _prefabGuildBuffUI != null)
		{
			// Old guild tooltips are removed before a fresh one is added. Unity's Destroy only
			// takes effect after the current frame, so the child count and GetChild indices stay
			// valid while the loop runs.
			if (_guildBuffToolTip.transform.childCount > 0) {
				
				for(int i=_guildBuffToolTip.transform.childCount,j=0; j<i; j++){
					Destroy( _guildBuffToolTip.transform.GetChild(j).gameObject);
				}
			}
			
			GameObject obj = NGUITools.AddChild(_guildBuffToolTip, _prefabGuildBuffUI);
			if(obj != null)
			{
				_guildBuffToolTipUI = obj.GetComponent<GuildBuffToolTip>();
			}
			
			if(_guildBuffToolTipUI != null)
			{
				_guildBuffToolTipUI.SetPotionBuff(GuildBuffToolTip.BattleType.kTown);
			}
		}
		// Counters are cleared before the coroutine starts, so the previous battle's numbers never
		// show up.
		for(int i = 0; i < _curShowMaterialCount.Length; i++) {
			_curShowMaterialCount[i] = 0;
			_totalMaterialCount[i] = 0;
			_totalGetMaterialCount[i] = 0;
		}

		_targetEnableMessageObj.SetActive(false);
		if(TownBattleManager.Instance.isPlunderMissionMode)
		{
			if(_obj_Material != null)
			{
				_obj_Material.gameObject.SetActive(false);
			}
			if(_obj_Castle_Mission != null)
			{
				_obj_Castle_Mission.gameObject.SetActive(true);
			}
			
			InitMissionPoint();
		}
		else
		{
			if(_obj_Material != null)
			{	
				_obj_Material.gameObject.SetActive(true);
			}
			if(_obj_Castle_Mission != null)
			{
				_obj_Castle_Mission.gameObject.SetActive(false);
			}
			// The counting coroutine runs only for the material panel; mission mode shows points
			// without animation.
			StopCoroutine(UpdateMaterialLabel());
			StartCoroutine(UpdateMaterialLabel());	
		}

		// Setting this true and then toggling it means every Show ends with summoning off: the
		// table sprite is nearly transparent and the hero slot colliders are disabled.
		_isSummonOn = true;
		OnClickSubHerosSummon();
	}


	public void SetShowSpeedUpButton() {
		SetSpeedUpTimeScale();
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Flips auto play on the manager, shows the auto effect to match, resets the player's auto
	/// state and plays the matching button animation.
	/// </summary>
	public void OnToggleAuto() {
		TownBattleManager.Instance._isAuto = !TownBattleManager.Instance._isAuto;
		_autoEffect.gameObject.SetActive(TownBattleManager.Instance._isAuto);
		PlayerManager.Instance.ResetPlayAuto();

		if (TownBattleManager.Instance._isAuto)
		{
			_autoButtonAni.Play("on");
		}
		else
		{
			_autoButtonAni.Play("off");
		}

	}
	public void OnToggleSpeedUp() {
		_isSpeedUP = !_isSpeedUP;
		
		SetSpeedUpTimeScale();
	}
	
	/// <summary>
	/// Speed-up doubles the global Time.timeScale to 2; turning it off sets exactly 1. This also
	/// affects every WaitForSeconds in the coroutines here.
	/// </summary>
	private void SetSpeedUpTimeScale() {

		_speedUpButtonEffect.SetActive(_isSpeedUP);
		Time.timeScale = _isSpeedUP ? 2.0f : 1.0f;
		if (_isSpeedUP) {
			_speedUpButtonAnimation.Play("on");
		}
		else
		{
			_speedUpButtonAnimation.Play("off");
		}
	}

	/// <summary>
	/// Each skill button forwards a fixed skill number from 1 to 4 to the player manager.
	/// </summary>
	public void OnSkill1() {
		PlayerManager.Instance.UseSkill(1);
	}
	public void OnSkill2() {
		PlayerManager.Instance.UseSkill(2);
	}
	public void OnSkill3() {
		PlayerManager.Instance.UseSkill(3);
	}
	public void OnSkill4() {
		PlayerManager.Instance.UseSkill(4);
	}

	public bool IsOneMore {
		get {
			return _isOneMore;
		}
	}
	
	/// <summary>
	/// Leaves the battle for good and clears _isOneMore. The destination depends on the mode: the
	/// guild lobby for guild battles, the castle mission or main lobby for plunder missions, and
	/// otherwise the castle lobby or main lobby. Each path clears the heroes and hides the result
	/// UI.
	/// </summary>
	public void GoBack() {
		_isOneMore = false;
		Hide();

		if (_tempAuto) {
			TownBattleManager.Instance._isAuto = _tempAuto;
		}

		if(TownBattleManager.Instance.isGuildBattle)
		{
			gameObject.SetActive(false);

			PlayerManager.Instance.ClearHero();
			TownBattleResultUI.Instance.Hide();
			
			TownInfo.Instance.LoadTownLobby();
			TopInfoUI.Instance.Show();
			
			GuildUI.Instance.Show();
			GuildUI.Instance.obj_guild_infoUI.SetActive(false);
			
		}
		else if(TownBattleManager.Instance.isPlunderMissionMode)
		{
			if(PvpModeUI.Instance.IsPvpModeUI)
			{
				LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
				CastleMissionEnemyInfoUI.Instance.Hide();
			}
			else
			{
				TownInfo.Instance.LoadCastleMission();
			}
			PlayerManager.Instance.ClearHero();
			TownBattleResultUI.Instance.Hide();
			gameObject.SetActive(false);
			
			CastleLobbyUI.Instance.Send_C2S_Castle_Mission_Info();
			// The plunder mode flag is cleared only after the mission info request has been sent.
			TownBattleManager.Instance.isPlunderMissionMode = false;
			UserInfo.Instance.SendUserInfo();
		}
		else
		{		
			TownBattleResultUI.Instance.Hide();
			
			TownInfo.Instance.Send_C2S_Town_Battle_Info();
			TownInfo.Instance.Send_C2S_TownInfo();
			PlayerManager.Instance.ClearHero();
			CastleBattleUI.Instance.Hide();
			gameObject.SetActive(false);
			
			UserInfo.Instance.SendUserInfo();
			
			// When a goblin castle has appeared, the castle lobby is loaded instead of honoring
			// the PvP mode flag.
			if (CastleLobbyUI.Instance.OccurrenceGoblinCastle()) {
				CastleBattleEnemyInfoUI.Instance.Hide();
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
				TownInfo.Instance.LoadCastleLobby();
			}
			else {
				if(PvpModeUI.Instance.IsPvpModeUI)
				{
					PvpModeUI.Instance.IsPvpModeUI = false;
					CastleBattleEnemyInfoUI.Instance.Hide();
					LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
				}
				else
				{
					TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
					TownInfo.Instance.LoadCastleLobby();
				}
			}
		}
	}
	
	/// <summary>
	/// Same clean-up as GoBack, but it sets _isOneMore and has no guild battle branch. Outside
	/// mission mode it loads the castle_lobby scene in the battle-ready state, and it leaves the
	/// PvP flag set.
	/// </summary>
	public void OneMoreButtonClick() {
		_isOneMore = true;
		Hide();

		if (_tempAuto) {
			TownBattleManager.Instance._isAuto = _tempAuto;
		}

		if(TownBattleManager.Instance.isPlunderMissionMode)
		{
			if(PvpModeUI.Instance.IsPvpModeUI)
			{
				LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
				CastleMissionEnemyInfoUI.Instance.Hide();
			}
			else
			{
				TownInfo.Instance.LoadCastleMission();
			}
			PlayerManager.Instance.ClearHero();
			TownBattleResultUI.Instance.Hide();
			gameObject.SetActive(false);
			
			CastleLobbyUI.Instance.Send_C2S_Castle_Mission_Info();
			TownBattleManager.Instance.isPlunderMissionMode = false;
			UserInfo.Instance.SendUserInfo();
		}
		else
		{
			TownBattleResultUI.Instance.Hide();
			TownInfo.Instance.Send_C2S_Town_Battle_Info();
			TownInfo.Instance.Send_C2S_TownInfo();
			PlayerManager.Instance.ClearHero();
			CastleBattleUI.Instance.Hide();
			gameObject.SetActive(false);
			UserInfo.Instance.SendUserInfo();
			
			if (CastleLobbyUI.Instance.OccurrenceGoblinCastle()) {
				CastleBattleEnemyInfoUI.Instance.Hide();
				TownInfo.Instance.LoadCastleLobby();
			}
			else {
				if(PvpModeUI.Instance.IsPvpModeUI)
				{
					CastleBattleEnemyInfoUI.Instance.Hide();
					LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
				}
				else
				{
					LoadingUI.Instance.LoadSecene("castle_lobby", LoadingUI.LoadingUIState.kCastleBattleReady);
				}
			}
		}
	}

	/// <summary>
	/// The back button is handled as a priority chain. An open chat is closed first. A paused exit
	/// box is dismissed. During either tutorial the game pauses (time scale 0) behind an exit-game
	/// prompt. Otherwise, more than 3 real seconds after the last cancel, a stop-battle question is
	/// offered while playing.
	/// </summary>
	public void OnBackButtonClick() {
		if(ChattingUI.Instance != null && ChattingUI.Instance.IsShow)
		{
			ChattingUI.Instance.Hide();
		}
		else if(ExitMessageBoxUI.Instance.gameObject.activeInHierarchy && Time.timeScale == 0)
		{
			StopCancel();
		}
		else if(ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
		{
			_saveTimeScale = Time.timeScale;
			Time.timeScale = 0;

			// The OK and cancel targets are given as a GameObject plus a method name: OK calls
			// OnExitGame on Main, and cancel calls StopCancel on the manager's object.
			ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("ExitGame"), Main.Instance.gameObject, 
			                                         "OnExitGame", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"), 
				                                       TownBattleManager.Instance.gameObject, "StopCancel", InGameMessageTable.GetPropertyFromLanguage("TownBattleStopCancel"));
		}	
		else if(TutorialUI.Instance != null && TutorialUI.Instance.IsPlaying)
		{
			_saveTimeScale = Time.timeScale;
			Time.timeScale = 0;
			
			ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("ExitGame"), Main.Instance.gameObject, 
			                                         "OnExitGame", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"), 
			                                         TownBattleManager.Instance.gameObject, "StopCancel", InGameMessageTable.GetPropertyFromLanguage("TownBattleStopCancel"));
		}		
		else if(Time.realtimeSinceStartup - _stopCancelTime > 3.0f)
		{			
			_saveTimeScale = Time.timeScale;

			// Guild battles only change the question text; both confirm with StopTownBattle on the
			// manager and cancel through this class's StopCancel.
			if(TownBattleManager.Instance.State == TownBattleState.kPlaying) {
				if(TownBattleManager.Instance.isGuildBattle){
					ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildBattleStopQuestion"), TownBattleManager.Instance.gameObject, "StopTownBattle", 
					                                         	InGameMessageTable.GetPropertyFromLanguage("TownBattleStopOK"), gameObject, 
					                                         	"StopCancel", InGameMessageTable.GetPropertyFromLanguage("TownBattleStopCancel"));
				}
				else{
					ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleStopQuestion"), TownBattleManager.Instance.gameObject, "StopTownBattle", 
					                                         InGameMessageTable.GetPropertyFromLanguage("TownBattleStopOK"), gameObject, 
					                                         "StopCancel", InGameMessageTable.GetPropertyFromLanguage("TownBattleStopCancel"));
				}
			}
			else if(ExitMessageBoxUI.Instance.gameObject.activeInHierarchy){
				StopCancel();
			}
		}
		else if(ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
		{
			StopCancel();
		}	
	}

	/// <summary>
	/// Restores the time scale saved when the dialog opened, stamps the 3-second cooldown and hides
	/// the exit box.
	/// </summary>
	public void StopCancel() {
		Time.timeScale = _saveTimeScale;
		_stopCancelTime = Time.realtimeSinceStartup;

		ExitMessageBoxUI.Instance.Hide();
	}
	
	//view and update hero slot topLayer
	public void SetTownBattleHeroSlot(int index, HeroInfo heroInfo) {
		// The index is not range-checked, so it must be inside _townBattleHeroSlotUI.
		_townBattleHeroSlotUI[index].SetHeroInfo(heroInfo);
	}

	/// <summary>
	/// Fills the top hero slots from the second plunder party list, one slot per entry in order; an
	/// unknown hero id gives an empty slot. This is skipped during the scenario tutorial.
	/// </summary>
	public void InitTownBattleHeroSlot() {
		if (!ScenarioTutorialManager.Instance._isScenarioTutorialPlay) {
			if (HeroInven.Instance != null) {
				if (HeroInven.Instance.HeroInvenData.plunder_party[1].Length > 0) {
					for(int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[1].Length; i++) {
						HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(HeroInven.Instance.HeroInvenData.plunder_party[1][i]);
						
						if (heroInfo != null) {
							SetTownBattleHeroSlot(i, heroInfo);
						}
						else {
							SetTownBattleHeroSlot(i, null);
						}
					}
				}
			}
		}
	}
	//bottomLayer
	public void SetHeroSlotActive(int heroCount) {
		// Shows the first heroCount bottom slots and hides the rest; a count of 0 hides them all.
		for (int i = 0; i < _partyHeroSlot.Length; i++) {
			if (i < heroCount) {
				_partyHeroSlot[i].gameObject.SetActive(true);
			}
			else {
				_partyHeroSlot[i].gameObject.SetActive(false);
			}
		}
	}

	public void SetPartyHeroSlotPosition() {
		// Puts the y position of every slot except _selectHeroIdx back to 0 and keeps x and z.
		for (int i = 0; i < _partyHeroSlot.Length; i++) {
			//select object can't update slot position
			if (_selectHeroIdx != i) {
				_partyHeroSlot[i].gameObject.transform.localPosition = new Vector3(_partyHeroSlot[i].gameObject.transform.localPosition.x, 0, _partyHeroSlot[i].gameObject.transform.localPosition.z);
			}
		}
	}
	//======================================COOMON FUNTION
	public void OnClickAutoChange(){
		// The quick-change button swaps in the hero of slot 1, but only when that slot is off
		// cooldown and its hero is alive.
		if(!_partyHeroSlot[quickChangeSlotNum].IsWaitCoolTime() && !_partyHeroSlot[quickChangeSlotNum].IsDead){
			ChangeHeroSlot(_partyHeroSlot[quickChangeSlotNum].HeroIdx, quickChangeSlotNum);
		}
	}

	/// <summary>
	/// Slot 0 always holds the controlled hero. For slots A,B,C with A controlled, picking B from
	/// slot 1 gives B,C,A: the last slot's hero moves into the picked slot and the outgoing hero
	/// goes to the last slot. If the last slot is dead or hidden, the outgoing hero goes straight
	/// into the picked slot.
	/// </summary>
	public void ChangeHeroSlot(int selectIdx, int slotIdx) {
		if (_partyHeroSlot[slotIdx].IsDead || !_partyHeroSlot[slotIdx].gameObject.activeSelf) {
			return;
		}

		_partyHeroSlot[0].SetHero(PlayerManager.Instance.Heros[selectIdx], selectIdx);

		if (slotIdx != 0) {
			if (!_partyHeroSlot[_partyHeroSlot.Length - 1].IsDead && _partyHeroSlot[_partyHeroSlot.Length - 1].gameObject.activeSelf) {
				if (slotIdx != _partyHeroSlot.Length - 1) {
					_partyHeroSlot[slotIdx].SetHero(_partyHeroSlot[_partyHeroSlot.Length - 1].Hero, _partyHeroSlot[_partyHeroSlot.Length - 1].HeroIdx);
				}

				// CurPlayCharacterIdx is read before ChangeCharacter runs, so here it still names
				// the outgoing hero.
				_partyHeroSlot[_partyHeroSlot.Length - 1].SetHero(PlayerManager.Instance.Heros[PlayerManager.Instance.CurPlayCharacterIdx], PlayerManager.Instance.CurPlayCharacterIdx);
			}
			else {
				_partyHeroSlot[slotIdx].SetHero(PlayerManager.Instance.Heros[PlayerManager.Instance.CurPlayCharacterIdx], PlayerManager.Instance.CurPlayCharacterIdx);
			}
		}

		// Hidden slots are skipped. The new leader in slot 0 is scaled up, and each other slot
		// gets its cooldown based on the outgoing hero's index.
		for (int i = 0; i < _partyHeroSlot.Length; i++) {
			if (!_partyHeroSlot[i].gameObject.activeSelf) {
				continue;
			}

			if (i == 0) {
				_partyHeroSlot[i].ScaleUp();
			}
			else {
				_partyHeroSlot[i].SetCoolTime(PlayerManager.Instance.CurPlayCharacterIdx);
			}
		}
		
		PlayerManager.Instance.ChangeCharacter(selectIdx);
	}

	public void HeroSlotEffectHide(){
		for (int i = 0; i < _partyHeroSlot.Length; i++) {
			_partyHeroSlot[i].HideEffect();
		}
	}

	public void SetPartyHeroSlot(HeroCharacter hero, int heroIdx) {
		_partyHeroSlot[heroIdx].SetHero(hero, heroIdx);
	}

	/// <summary>
	/// Finds the slot holding the given hero index rather than using it as a slot index. The range
	/// check compares the index against the slot count, and a missing hero gives false.
	/// </summary>
	public bool IsPartyHeroWaitCoolTime(int heroIdx) {
		if (heroIdx >= 0 && heroIdx < _partyHeroSlot.Length) {
			for (int i = 0; i < _partyHeroSlot.Length; i++) {
				if (_partyHeroSlot[i].HeroIdx == heroIdx) {
					return _partyHeroSlot[i].IsWaitCoolTime();
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Out-of-range or null slots count as not waiting.
	/// </summary>
	public bool IsPartySlotWaitCoolTime(int slotIdx) {
		if (slotIdx >= 0 && slotIdx < _partyHeroSlot.Length && _partyHeroSlot[slotIdx] != null) {
			return _partyHeroSlot[slotIdx].IsWaitCoolTime();
		}

		return false;
	}

	/// <summary>
	/// Mission points per town object type, for types 1 to 7. It is not reset by InitMissionPoint.
	/// </summary>
	private int[] arrGetPoint = new int[7];
	//using update object point, set material string ui
	public void UpdateMaterialLabel(TownObjectTypeEnum objType, int getPoint, int totalPoint) {
		//subtract 1 because, TownObjectTypeEnum.kNone = 0.
		int index = (int)objType - 1;
		// Only the target is stored here; the coroutine raises the shown number toward it over
		// later frames.
		_totalGetMaterialCount[index] = getPoint;
		_totalMaterialCount[index] = totalPoint;

		_label_Material[index].text = string.Format("{0}/{1}", _curShowMaterialCount[index].ToString("#,##0"), 
		                                             _totalMaterialCount[index].ToString("#,##0"));
		// Turning the effect off and back on restarts it for each gain.
		if(getPoint > 0){
			_materialGetEffect[index].gameObject.SetActive(false);
			_materialGetEffect[index].gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// Sets the place label to 0/0 and the total label to 0 out of the mission's maximum.
	/// </summary>
	public void InitMissionPoint()	{
		_totalMissionPoint = 0;

		if(_label_mission_place_point != null){
			_label_mission_place_point.text = string.Format("{0}/{1}", 0, 0);
		}
		
		if(_label_mission_total_point != null)	{
			_label_mission_total_point.text = string.Format("{0}/{1}", 0, TownBattleManager.Instance.MissionPointData.MaxMissionPoint);
		}
	}


	/// <summary>
	/// Stores this type's points and sums all seven types for the total label. For example, stored
	/// points 30 and 50 with getPoint 50 show "50/&lt;totalPoint[index]&gt;" and "80/&lt;max&gt;".
	/// </summary>
	public void UpdateMissionPointLabel(TownObjectTypeEnum objType, int getPoint, int[] totalPoint) {
		// all total point 
		int allTotalPoint = 0;
		//subtract 1 because, TownObjectTypeEnum.kNone = 0.
		int index = (int)objType - 1;

		arrGetPoint[index] = getPoint;

		for(int i = 0; i < arrGetPoint.Length; ++i)
		{
			allTotalPoint += arrGetPoint[i];
		}
		
		_label_mission_place_point.text = string.Format("{0}/{1}", getPoint, totalPoint[index]);
		_label_mission_total_point.text = string.Format("{0}/{1}", allTotalPoint, TownBattleManager.Instance.MissionPointData.MaxMissionPoint);
	}
	
	// update material label ui
	private IEnumerator UpdateMaterialLabel() {
		while(true) {
			for(int i = 0; i < _curShowMaterialCount.Length; i++) {

				if(_totalGetMaterialCount[i] > _curShowMaterialCount[i])
				{

					 if(_totalGetMaterialCount[i] - _curShowMaterialCount[i] > 11111)
					{
						_curShowMaterialCount[i] += 11111;
					}
					else if(_totalGetMaterialCount[i] - _curShowMaterialCount[i] > 1111)
					{
						_curShowMaterialCount[i] += 1111;
					}
					else if(_totalGetMaterialCount[i] - _curShowMaterialCount[i] > 111)
					{
						_curShowMaterialCount[i] += 111;
					}
					else if(_totalGetMaterialCount[i] - _curShowMaterialCount[i] > 11)
					{
						_curShowMaterialCount[i] += 11;
					}
					else if(_totalGetMaterialCount[i] - _curShowMaterialCount[i] > 0)
					{
						_curShowMaterialCount[i]++;
					}

					// Guard that stops the shown value from going past the target.
					if(_curShowMaterialCount[i] > _totalGetMaterialCount[i])
					{
						_curShowMaterialCount[i] = _totalGetMaterialCount[i];
					}

					// A label is rewritten only for types that are still counting; "#,##0" prints
					// 25000 as 25,000.
					_label_Material[i].text = string.Format("{0}/{1}", _curShowMaterialCount[i].ToString("#,##0"), 
					                                        _totalMaterialCount[i].ToString("#,##0"));
				}
				
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// count is in seconds. For example, 125 formats as minutes 2 and seconds "05". Each call pops
	/// the label from 1.5x scale back to 1x over 0.3 seconds.
	/// </summary>
	public void UpdatePlayTime(int count) {
		_label_CountDownTime.gameObject.SetActive(true);
		_label_CountDownTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_TownBattleUI_CountDownTime"), count / 60, (count % 60).ToString("D2"));
		TweenScale tween = UITweener.Begin<TweenScale>(_label_CountDownTime.gameObject, 0.3f);
		tween.from = new Vector3(1.5f, 1.5f, 1.0f);
		tween.to = new Vector3(1.0f, 1.0f, 1.0f);
	}

	public void UpdateDestroyCountLabel() {
		int destroyCount = TownBattleManager.Instance.DestroyObjectCount();

		// Star i lights up once the destroyed-object count reaches the table value
		// PlunderGet{i+1}StarDestoryObjectCount, so thresholds one to N map to stars one to N.
		for (int i = 0; i < _stars.Length; i++) {
			_stars[i].gameObject.SetActive(destroyCount >= Table<GlobalTableData>.GetProperty(string.Format("PlunderGet{0}StarDestoryObjectCount", i + 1)).Note);
		}
	}
	
	public void UpdateTownObjectHpBar(Character chr) {
		_townObjectHpBar.SetCharacter(chr);
		_townObjectHpBar.Show();
	}
	
	public void PlayCloudAni(string aniName) {
		_cloudAnimation.Play(aniName);
	}
	
	public bool IsPlayCloudAni(string aniName) {
		return _cloudAnimation.IsPlaying(aniName);
	}

	/// <summary>
	/// Besides showing the panel, it brings the auto button animation back in line with the
	/// manager's auto flag.
	/// </summary>
	public void ShowTownBattleUI() {
		_townBattleUIObj.SetActive(true);
		_isShowUI = true;

		if (TownBattleManager.Instance._isAuto)
		{
			_autoButtonAni.Play("on");
		}
		else
		{
			_autoButtonAni.Play("off");
		}

	}

	public void HideTownBattleUI() {
		_townBattleUIObj.SetActive(false);
		_isShowUI = false;

		if(ChattingUI.Instance != null)
		{
			ChattingUI.Instance.HideSimpleChat();
		}

	}

	
	public void HeroSlotUIAllClose() {
		for(int i = 0; i < _townBattleHeroSlotUI.Length; i++)
		{
			_townBattleHeroSlotUI[i].SetClose();
		}
	} 
	
	
	/// <summary>
	/// Sends a request to use a placement hero. Any tap made before the reply arrives is dropped.
	/// </summary>
	public void SendTownBattleUsePlacementHero(int hero_uid) {
		if (!_waitUseHeroSlot) {
			_waitUseHeroSlot = true;
			
			CPacket send = new CPacket();
			C2S_Town_Battle_UsePlacementHero cs = new C2S_Town_Battle_UsePlacementHero();
			cs.hero_uid = hero_uid;
			send.AddBsonPacket(cs, PacketType.Town_Battle_UsePlacementHero);
			ClientSocket.Instance.SendPacketWaitRequest(send);
		}

	}
	
	/// <summary>
	/// The pending flag is cleared before the result is examined, so failed requests can be
	/// retried. On success, the first top slot holding the hero uid is marked used.
	/// </summary>
	private void Recv_S2C_Town_Battle_UsePlacementHero(CPacket packet) {
		_waitUseHeroSlot = false;
		
		S2C_Town_Battle_UsePlacementHero response = packet.GetBsonPacket<S2C_Town_Battle_UsePlacementHero>();
		
		switch((TownBattleUsePlacementHero)response.result)
		{
		case TownBattleUsePlacementHero.kSuccess :
			for(int i = 0; i < _townBattleHeroSlotUI.Length; i++)
			{
				if(_townBattleHeroSlotUI[i]._info != null && _townBattleHeroSlotUI[i]._info.uid == response.hero_uid)
				{
					_townBattleHeroSlotUI[i].UseHero();
					break;
				}
			}
			break;
		case TownBattleUsePlacementHero.kNotEnoughGem :
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleUsePlacementHero.kNotEnoughGem"));
			break;
		case TownBattleUsePlacementHero.kMaxUse :
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleUsePlacementHero.kMaxUse"));
			break;
		default:
			// Unlisted codes of 999 or more show a general error with the code number; lower
			// unlisted codes are ignored without a message.
			if (response.result >= 999)
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), response.result)); 
			break;
		}
	}
	
	
	// lobby - town battle

	public void ShowTownBattleFinish() {
		StartCoroutine("PlayTownBattleFinish");
	}
	
	/// <summary>
	/// Works out the star count from the highest threshold met, from five down to one, and shows
	/// the win or lose images. It plays "Result_appaerStar&lt;n&gt;" (for example
	/// "Result_appaerStar3") and waits for it to finish. Then it waits for refreshed user info
	/// before opening the fitting result screen.
	/// </summary>
	private IEnumerator PlayTownBattleFinish() {
		_finishObj.SetActive(true);

		int starCount = 0;
		if (TownBattleManager.Instance.DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet5StarDestoryObjectCount").Note) {
			starCount = 5;
		}
		else if (TownBattleManager.Instance.DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet4StarDestoryObjectCount").Note){
			starCount = 4;
		}
		else if (TownBattleManager.Instance.DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet3StarDestoryObjectCount").Note) {
			starCount = 3;
		}
		else if (TownBattleManager.Instance.DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet2StarDestoryObjectCount").Note) {
			starCount = 2;
		}
		else if (TownBattleManager.Instance.DestroyObjectCount() >= Table<GlobalTableData>.GetProperty("PlunderGet1StarDestoryObjectCount").Note) {
			starCount = 1;
		}

		for (int i = 0; i < _finishStars.Length; i++) {
			if (i < starCount) {
				_finishStars[i].SetActive(true);
			}
			else {
				_finishStars[i].SetActive(false);
			}
		}

		if (TownBattleManager.Instance.IsWin())
		{
			// A revenge win shows the revenge image in place of the normal success image.
			if (TownBattleManager.Instance._isRevenge)
			{
				_successImgObj.SetActive(false);
				_revengeSuccessImgObj.SetActive(true);
			}
			else
			{
				_revengeSuccessImgObj.SetActive(false);
				_successImgObj.SetActive(TownBattleManager.Instance.IsWin());
			}

			// One win event is reported to each of the two tracking calls; the lose branch reports
			// matching lose events.
			AsatPlugin.Event("caslteattackwin", 1);
			com.adjust.sdk.AdjustEvent adEvent = new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN_WIN");
			com.adjust.sdk.Adjust.trackEvent(adEvent);
		}
		else
		{
			_successImgObj.SetActive(TownBattleManager.Instance.IsWin());

			AsatPlugin.Event("castleattacklose", 1);
			com.adjust.sdk.AdjustEvent adEvent = new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN_LOSE");
			com.adjust.sdk.Adjust.trackEvent(adEvent);
		}

		_failImgObj.SetActive(!TownBattleManager.Instance.IsWin());

		string aniName = string.Format("Result_appaerStar{0}", starCount);
		_townBattleFinishAni.Play(aniName);
		while (_townBattleFinishAni.IsPlaying(aniName)) {
			yield return new WaitForSeconds(0.1f);
		}
		_finishObj.SetActive(false);

		// Result screens open only after the user info refresh has finished, polled every 0.1
		// seconds.
		UserInfo.Instance.SendUserInfo();
		while (!UserInfo.Instance.IsUpdate) {
			yield return new WaitForSeconds(0.1f);
		}
		if (TownBattleManager.Instance.isPlunderMissionMode) {

			TownBattleResultUI.Instance.ShowMissionModeResult();
		}
		else
		{
			// Outside mission mode, a nonzero bonus item id opens the bonus item screen instead of
			// the normal result.
			if(TownBattleManager.Instance._townBattleEnd.bonus_item_id != 0)
			{
				TownBattleBonusItemUI.Instance.Show();
			}
			else 
			{
				TownBattleResultUI.Instance.ShowTownBattleResult();
			}
		}
	}
	
	public void OnClickChatting() {
		if(ChattingUI.Instance != null)
		{
			ChattingUI.Instance.Show();
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("StaticLabel_InPreparation"));
		}
	}
	
	/// <summary>
	/// Ratio of the player's distance from town object position 5 to the start point's distance
	/// from it. Above 0.5 it is scaled by 1.2 and capped at 1. For example, with a start distance
	/// of 100: 30 gives 0.3, 60 gives 0.72, and 90 gives 1.
	/// </summary>
	public float NextStepDistanceRatio() {
		var dist = Vector3.Distance(TownPositionInfo.Instance.StartPositionObj.gameObject.transform.position, TownPositionInfo.Instance.TownObjectPositionObj[5].gameObject.transform.position);
		
		var playPos = PlayerManager.Instance.GetPlayCharacter().gameObject.transform.position;
		
		var result = Vector3.Distance(playPos, TownPositionInfo.Instance.TownObjectPositionObj[5].gameObject.transform.position);
		
		float ratio = result / dist;
		
		if (ratio > 0.5) {
			ratio *= 1.2f;
		}
		
		if (ratio > 1f) {
			return 1;
		}
		
		return ratio;
	}

	/// <summary>
	/// The coroutine is started by name so StopCoroutine can stop a running one; repeated messages
	/// restart the full 2-second display.
	/// </summary>
	public void ShowTargetEnableMessage(string message) {
		_label_targetEnableMessage.text = message;
		StopCoroutine("ShowTargetEnableMsg");
		StartCoroutine("ShowTargetEnableMsg");
	}

	private IEnumerator ShowTargetEnableMsg() {
		_targetEnableMessageObj.SetActive(true);

		yield return new WaitForSeconds(2.0f);

		_targetEnableMessageObj.SetActive(false);
	}

	/// <summary>
	/// Renames the buttons SkillButton1 to N in array order. Then, when the joystick option is off,
	/// each button with skill data is renamed to its skill_idx in the current hero's skill order
	/// list.
	/// </summary>
	public void RepositionSkillButton() {
		for (int i = 0; i < _skillButton.Length; i++) {
			_skillButton[i].gameObject.name = string.Format("SkillButton{0}", i + 1);
		}

		if (HeroInven.Instance != null && HeroInven.Instance.HeroSkillList != null) {
			HeroCharacter heroCharacter = PlayerManager.Instance.GetPlayCharacter() as HeroCharacter;
			if (heroCharacter != null) {
				SkillOrderList skillOrderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(heroCharacter.Data.ID);
				if (skillOrderList != null) {
					for (int i = 0; i < _skillButton.Length; i++) {
						if (_skillButton[i]._skillData != null) {
							SkillOrderInfo skillOrderInfo = skillOrderList.GetSkillInfo(_skillButton[i]._skillData.ID);
							if (skillOrderInfo != null) {
								//Joystick Hero
								if (GameOptionsUI.Instance.joystickOption) {
									continue;
								}
								else {
									_skillButton[i].gameObject.name = string.Format("SkillButton{0}", skillOrderInfo.skill_idx);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Flips the joystick option and has the player manager rebuild the skill buttons for the new
	/// layout.
	/// </summary>
	public void OnChangeJoystick() {
		GameOptionsUI.Instance.joystickOption = !GameOptionsUI.Instance.joystickOption;
		PlayerManager.Instance.SetSkillButton();
	}

	public void OnClickAttckButton() {
		PlayerManager.Instance.UseAttack();
	}

	public void OnClickEvastionButton() {
		JoyStickManager.Instance.UseEvastion();
	}

	/// <summary>
	/// Toggles summoning of sub heroes. On, the table sprite is fully opaque and every top hero
	/// slot accepts taps. Off, the alpha drops to 1/255 and the slot colliders are disabled.
	/// </summary>
	public void OnClickSubHerosSummon()
	{
		_isSummonOn = !_isSummonOn;
		
		if(_isSummonOn)
		{
			Color color = _tableSprite.color;
			color.a = 1f;
			_tableSprite.color = color;
			
			for(int i = 0; i < _townBattleHeroSlotUI.Length; i++)
			{
				_townBattleHeroSlotUI[i]._colider.enabled = true;
			}
		}
		else
		{
			Color color = _tableSprite.color;
			color.a = 1f / 255f;
			_tableSprite.color = color;

			for(int i = 0; i < _townBattleHeroSlotUI.Length; i++)
			{
				_townBattleHeroSlotUI[i]._colider.enabled = false;
			}
		}
	}
}
