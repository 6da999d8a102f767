/*
 * Shows a full-screen loading panel while a Unity scene loads asynchronously, then runs the
 * follow-up action tied to the requested state. LoadSecene is the entry point: it fills either the
 * hero card panel or the plunder team panel, records the target scene and state, and starts a
 * coroutine. LoadStart clears resources, collects garbage and begins Application.LoadLevelAsync.
 * Update polls that operation and, once it is done, starts WaitStart. WaitStart pushes queued
 * loading packets, switches on _state to call the screen or manager that must run next, often
 * rewriting _state to a lobby state, and finally hides the panel and clears IsLoading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//로딩 화면 (로드 중인 화면)을 나타낸다.
public class LoadingUI : MonoBehaviour 
{
	/// <summary>
	/// Scene names callers pass to LoadSecene; of these, only kMAIN_LOBBY is compared here, to flag
	/// the lobby open animation.
	/// </summary>
	public const string kLOBBY_BRIDGE_SCENE = "LobbyBridge";
	public const string UI_SCENE = "UIScene";
	public const string PVP_TEAM_SCENE = "PVP_3";
	public const string kPVP_ARENA_SCENE = "PVP_8";
	public const string kTOWN_MAIN = "castle_lobby";
	public const string kCASTLE_BATTLE_SCENE = "castle_scene01";
	public const string kMAIN_LOBBY = "main_lobby_01";

	//Enum Definitions
	//------------------------------------------------------------------------------------	
	public enum LoadingUIState
	{
		/// <summary>
		/// Each value picks both the panel LoadSecene shows (plunder for kTownBattle, hero card
		/// otherwise) and the branch WaitStart runs after loading; kNone has no branch, so a load
		/// with it only hides the panel when done.
		/// </summary>
		kNone,						//아무 초기화도 되지 않은 상태
		kLobbyBridge,				//로딩씬전환, 리스폰기다림
		kLobby,						//로비로 로딩
		kAdvLobby,
		kAdvQuest,
		kPvpTeam,
		kTestAdvQuest,
		kTownBattle,				//시나리오 마을배틀 로딩
		kPvpArena,
		kAdvReplay,					// 다시시작
		kAdvNextPlay,				// 다음
		kHeroBG,					// 영웅BG 씬 전환
		kAdvReady,					// 모험준비 씬 전환
		kPvpTeamReady,				// 리더 전투팀 준비
		kPvpTeamLobby,				// 리더 전투팀로비
		kPvpArenaLobby,				//투기장 로비
		kPvpArenaReady,				// 전투준비
		kTownBattleReady,			// 마을 배틀 준비
		kSomeoneHeroBG,				// 남의 정보보기 영웅창으로
		kSomeoneTownBG,				// 남의 정보로 마을창으로	
		kPlaceHeroTownObject,		// 영웅배치
		kPlaceHeroTownCastle,		// 영웅배치
		kTownLobbyToHero,			// 마을로비에서 영웅창으로
		kMainLobby,					// 로컬->서버->키킹(->로컬)->로비
		kTutorialTownBattle,		// 튜토리얼 마을배틀 배치화면
		kTutorialQuestBattle,		// 튜토리얼 전투 배치화면
		kHeroMixSelect,				// 영웅 조합창으로 바로 들어왔을떄
		kSelectStage,				// 스테이지 선택 화면으로 이동
		kAdvPrevPlay,				// 이전
		kSomeoneToLobby,			// 남의 정보보고 로비로
		kSomeoneToCastle,			// 남의 정보보고 마을로
		kCastleLobby,				// 마을에서 로비로

		kCastleBattleReady,
		kGoblinCastleList,
		kCastleMission,
		kSkillTest,					// 스킬 테스트

		kLobbyToPictureUI,			//로비에선 로딩을 보면안되여
		kPvpFriendLobby,			// 친구로비

		kChallengeTowerUI,			//레이드
		kChallengeTowerReadyUI,

		kBossRaid,	// 레이드배틀
		kBossRaidToReadyUI,
	};

	//------------------------------------------------------------------------------------
	//UIPanel
	public GameObject _uiObj;
	
	//Sprites
	public UISprite _BG;

	//LoadingUIState
	//------------------------------------------------------------------------------------
	private LoadingUIState _state = LoadingUIState.kNone;
	/// <summary>
	/// Set in LoadSecene, but many WaitStart branches then overwrite it, for example kAdvReplay
	/// becomes kMainLobby and kTownBattleReady becomes kCastleLobby, so after those loads State
	/// reports the lobby rather than the requested transition.
	/// </summary>
	public LoadingUIState State {
		get {return _state;}
	}

	//Instance
	//------------------------------------------------------------------------------------
	private static LoadingUI _instance = null;
	/// <summary>
	/// Assigned by the first LoadingUI to run Awake; any later copy destroys itself, so this keeps
	/// pointing at the first one. It stays null until that Awake runs.
	/// </summary>
	public static LoadingUI Instance {
		get {return _instance;}
	}

	//Loading
	//------------------------------------------------------------------------------------
	private bool _isLoading = false;
	/// <summary>
	/// True from LoadSecene until the last line of WaitStart, which covers the async load, the
	/// post-load branch and any waits inside that branch.
	/// </summary>
	public bool IsLoading {
		get {return _isLoading;}
	}

	private bool _isLoadedLobby;

	//LoadingTable
	//------------------------------------------------------------------------------------
	private List<LoadingTableData> _loadingTableDataList = new List<LoadingTableData>();

	//TipStringTable
	//------------------------------------------------------------------------------------
	private List<TipStringTableData> _tipStringDataList = new List<TipStringTableData>();
	//--------
	
	
	
	private AsyncOperation _asyncOperation = null;
	
	/// <summary>
	/// Stored by LoadSecene before any coroutine starts and read by LoadStart as the argument to
	/// Application.LoadLevelAsync.
	/// </summary>
	public string _loadSceneName = "";
	/// <summary>
	/// Raised by LoadStart once the async load has begun; Update polls only while it is true and
	/// lowers it when it starts WaitStart, so WaitStart runs once per load. LoadSecene lowers it on
	/// the path that starts WaitStart directly.
	/// </summary>
	private bool _bLoading = false;

	//퀘스트 또는 PvP에 대한 로딩인지?
	public bool _bQuestScene = false;		// 퀘스트
	public bool _bPvpScene = false;		// PVP
	public bool _bPvpTeamScene = false;	// 1:1 PVP

	//Hero Info
	public UILabel	_heroName;
	/// <summary>
	/// The static caption labels are localized once in Awake; the other hero labels are refilled on
	/// every load by SetLoadingHeroUI from a random table row.
	/// </summary>
	public UILabel	_staticLabel_LoadingHeroGrade;
	public UILabel	_staticLabel_LoadingHeroType;
	public UILabel	_label_LoadingHeroType;
	public UILabel	_staticLabel_LoadingHeroGetInfo;
	public UILabel	_label_LoadingHeroGetInfo;

	//
	public UILabel	_label_LoadingTip;
	/// <summary>
	/// _stars holds one sprite per grade step; SetLoadingHeroUI turns on the first Grade entries
	/// and then asks _starTable to lay them out again.
	/// </summary>
	public UISprite	_sprite_HeroSprite;
	public UISprite[]	_stars;
	public UITable	_starTable;

	/// <summary>
	/// Shown for every state except kTownBattle, where LoadSecene hides it together with _BG.
	/// </summary>
	public GameObject _heroUI;

	/// <summary>
	/// Row count of TipStringTableData, cached in Awake and used as the exclusive upper bound when
	/// a tip id is rolled.
	/// </summary>
	private int _tipStringLength = 0;


	//plunder
	public UISprite sp_plunder_Bg;		// 로딩방어시 보여지는 배경
	/// <summary>
	/// The plunder captions are localized once in Awake; label_plunder_tip changes per load in
	/// SetPlunderLoadingUI.
	/// </summary>
	public UILabel static_label_title;
	public UILabel static_label_win;
	public UILabel static_label_loading_explain;
	public UILabel	label_plunder_tip;

	/// <summary>
	/// Card slots matched by position to plunder_party[0] and plunder_party[1] in HeroInven;
	/// SetPlunderLoadingUI indexes these arrays by party position, so each needs at least as many
	/// entries as its party.
	/// </summary>
	public ManageHeroCard[] plunder_main_team;
	public ManageHeroCard[] plunder_support_team;


	/// <summary>
	/// The two alternative panels: SetLoadingHeroUI and SetPlunderLoadingUI each turn one on and
	/// the other off, and either reference may be null.
	/// </summary>
	public GameObject obj_main_loading;
	public GameObject obj_plunder_loading;



	/// <summary>
	/// Keeps a single instance, starts hidden until LoadSecene, builds the pool of loading rows and
	/// fills fixed captions in the current language.
	/// </summary>
	private void Awake()
	{
		// A second LoadingUI removes its own GameObject and returns before touching _instance or
		// any table.
		if (_instance != null)
		{
			Destroy(gameObject);
			return;
		}

		_instance = this;
		// Deactivating the root hides the panel until LoadSecene; the rest of Awake still runs in
		// this call.
		gameObject.SetActive(false);

		
		// Only rows with ViewCheck set become candidates for SetLoadingHeroUI; that method needs
		// at least one such row.
		for(int d = 0 ; d < Table<LoadingTableData>.Count;++d) {
			if(Table<LoadingTableData>.DataList[d].ViewCheck == true) {
				_loadingTableDataList.Add(Table<LoadingTableData>.DataList[d]);
			}
		}

		//Hero Info
		_staticLabel_LoadingHeroGrade.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_LoadingHeroGrade");
		_staticLabel_LoadingHeroType.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_LoadingHeroType");
		_staticLabel_LoadingHeroGetInfo.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_LoadingHeroGetInfo");


		//Plunder
		static_label_title.text				= InGameMessageTable.GetPropertyFromLanguage("static_label_LoadingUI_title");
		static_label_loading_explain.text	= InGameMessageTable.GetPropertyFromLanguage("static_label_LoadingUI_explain");
		static_label_win.text				= InGameMessageTable.GetPropertyFromLanguage("static_label_LoadingUI_win");
		_tipStringLength = Table<TipStringTableData>.DataList.Length;
		// The child panel is switched on while the root is still inactive, so it appears as soon
		// as LoadSecene activates the root.
		_uiObj.SetActive(true);

	}
	
	/// <summary>
	/// Begins a transition to sceneName. The panel is filled from the state argument before _state
	/// changes, and prevState keeps the last state for the someone-view shortcut below.
	/// </summary>
	public void LoadSecene(string sceneName, LoadingUIState state)
	{	
		// Cancels any LoadStart or WaitStart still pending from an earlier call, so the newest
		// request decides which branch runs.
		StopAllCoroutines();
		
		// The object must be active before the StartCoroutine calls below, because Unity does not
		// start coroutines on an inactive GameObject.
		gameObject.SetActive(true);

		// The connection indicator stays up for the whole load; WaitStart hides it.
		ConnectUI.Instance.Show();

		JoyStickManager.Instance.Hide();

		//UI에 따라 set up
		if(state == LoadingUIState.kTownBattle) {
			// kTownBattle shows the saved plunder parties; every other state shows a random hero
			// card and tip.
			SetPlunderLoadingUI();
		}else {
			SetLoadingHeroUI();
		}
		

		// Flags the lobby open animation only when the target is the main lobby scene and a lobby
		// UI is present.
		if(sceneName == kMAIN_LOBBY && MainLobbyUI.Instance != null) {
			MainLobbyUI.Instance.isOpenAnimationSet = true;
		}

		//변수 세팅
		_loadSceneName = sceneName;

		if(MainLobbyUI.Instance != null) {
			// Any existing lobby UI is told a scene change is starting, whatever the target scene
			// is.
			MainLobbyUI.Instance.SceneChangeFromLobby();
		}

		//영웅 평가창이 떠있다면 내린다.
		if(AdvQuestFail.Instance != null && AdvQuestUI.Instance.IsShowUI) {
			AdvQuestFail.Instance.Hide();
		}

		// The previous state is kept only to tell whether a someone-view request comes from
		// kMainLobby.
		LoadingUIState prevState = _state;
		_state = state;
		
		_isLoading = true;
		
		

		//LoadingUIState.kTownBattle 면 그냥 UI창을 끄도록 한다.
		if(_state == LoadingUIState.kTownBattle && state == LoadingUIState.kTownBattle) {

			// With kTownBattle the hero block and background are hidden, leaving only the plunder
			// panel set up above.
			_heroUI.SetActive(false);
			_BG.gameObject.SetActive(false);
		}else {

			_heroUI.SetActive(true);
			_BG.gameObject.SetActive(true);
		}

		// State already equals state here. Example: kSomeoneToLobby with prevState kMainLobby
		// loads no scene and runs WaitStart at once after a garbage collection; the same state
		// with prevState kCastleLobby goes through LoadStart and loads _loadSceneName.
		if(state == LoadingUIState.kSomeoneHeroBG || State == LoadingUIState.kSomeoneToLobby) {
			if(prevState == LoadingUIState.kMainLobby) {
				// Lowering the flag keeps Update from starting another WaitStart for an earlier
				// operation.
				_bLoading = false;
				System.GC.Collect ();
				StartCoroutine("WaitStart");
			}else {
				StartCoroutine("LoadStart");
			}
		}else {
			StartCoroutine("LoadStart");
		}
	}
	
	/// <summary>
	/// Checks the async load each frame once LoadStart has armed it; on isDone it starts WaitStart
	/// and lowers the flag so this fires only once.
	/// </summary>
	private void Update()
	{
		if (_bLoading && _asyncOperation != null)
		{
			if (_asyncOperation.isDone)
			{
				StartCoroutine("WaitStart");
				_bLoading = false;
			}
		}
	}
	
	/// <summary>
	/// Fills the hero panel from one random ViewCheck row: name, type, how-to-get text, image and
	/// grade stars, plus a random tip.
	/// </summary>
	private void SetLoadingHeroUI()
	{
		// 로비 화면 보여주기 
		if(obj_main_loading != null) {
			obj_main_loading.gameObject.SetActive(true);
		}
		// Plunder 삭제
		if(obj_plunder_loading != null) {
			obj_plunder_loading.gameObject.SetActive(false);
		}
		// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
		// Count minus 1.
		int		loadingTableDataIndex = Random.Range(0, _loadingTableDataList.Count);
		LoadingTableData	loadingTableData = _loadingTableDataList[loadingTableDataIndex];
			
		
		//라벨설정
		_heroName.text 				= loadingTableData.Name;
		_label_LoadingHeroType.text = loadingTableData.HeroType;
		_label_LoadingHeroGetInfo.text= loadingTableData.GetHero;

		//영웅 사진설정
		_sprite_HeroSprite.spriteName 	= loadingTableData.ImageCode;
		

		//팁
		int tipNum = Random.Range (1, _tipStringLength);
		// tipNum came from Random.Range(1, _tipStringLength), so with 10 tip rows it is 1 to 9; it
		// is used as a key through GetProperty.
		_label_LoadingTip.text = Table<TipStringTableData>.GetProperty(tipNum).Text;

		//별을 설정
		for(int b = 0 ; b < _stars.Length ; ++b) {
			// Star b is shown when b is less than Grade: Grade 3 shows stars 0, 1 and 2 and hides
			// the rest, and a Grade above _stars.Length shows all of them.
			_stars[b].gameObject.SetActive(b < loadingTableData.Grade);
		}
		// Re-laying out the table closes the gaps left by the stars hidden above.
		_starTable.Reposition();
	}

	/// <summary>
	/// Switches to the plunder panel and shows the parties stored in
	/// HeroInven.HeroInvenData.plunder_party, with index 0 as the main team and index 1 as support,
	/// plus a random plunder tip.
	/// </summary>
	public void SetPlunderLoadingUI()
	{

		if(obj_main_loading != null) {
			obj_main_loading.gameObject.SetActive(false);
		}

		if(obj_plunder_loading != null) {
			obj_plunder_loading.gameObject.SetActive(true);
		}

		if(label_plunder_tip != null) {
			// Same bound rule as the hero tip: with 5 rows the id is 1 to 4.
			int tipNum = Random.Range (1, Table<PlunderTipStringTableData>.Count);
			label_plunder_tip.text = Table<PlunderTipStringTableData>.GetProperty(tipNum).text;
		}

		// 주력 영웅 
		// 일단 다 지워줌
		for(int d = 0; d < plunder_main_team.Length; ++d) {
			// Every slot is hidden first, so slots beyond the stored party length stay empty.
			plunder_main_team[d].Hide();
		}
		
		// 디바이스에 저장된 데이터를 읽어서 보여줌
		for(int e = 0; e < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; ++e) {
			// The loop runs over the stored party, not the slot array, and a null slot is skipped
			// while its hero is left unshown.
			if(plunder_main_team[e] != null) {
				plunder_main_team[e].Show();
				plunder_main_team[e].UpdateCard(HeroInven.Instance.HeroInvenData.plunder_party[0][e]);
			}
		}

		for(int f = 0; f < plunder_support_team.Length; ++f) {
			plunder_support_team[f].Hide();
		}
			
		
		// 디바이스에 저장된 데이터를 읽어서 보여줌
		for(int g = 0; g < HeroInven.Instance.HeroInvenData.plunder_party[1].Length; ++g) {
			
			if(plunder_support_team[g] != null) {
				plunder_support_team[g].Show();
				plunder_support_team[g].UpdateCard(HeroInven.Instance.HeroInvenData.plunder_party[1][g]);
				// Support cards are drawn at 60% scale; this method never sets them back to full
				// size.
				plunder_support_team[g].transform.localScale = new Vector3(0.6f,0.6f,0.6f);
			}
		}

	}
		
	//로딩을 진행
	private IEnumerator LoadStart()
	{
		//LoadingUI가 살아있는 시간을 체감할 수 있도록 프레임을 지연시킨다.
		yield return new WaitForEndOfFrame();
		
		//리소스를 지운다.
		ResourceManager.Instance.ClearRes();
		
		//가비지를 정리한다.
		System.GC.Collect ();

		
		//다른 프레임에서 로딩을 시작한다.
		yield return new WaitForEndOfFrame();
		
		//비동기 로딩
		_asyncOperation = Application.LoadLevelAsync(_loadSceneName);
		// LoadStart yields to the end of the frame twice, so the panel renders before ClearRes and
		// the garbage collection and the load begins on a later frame. This flag is raised after
		// _asyncOperation is assigned, so Update finds the new operation when it next checks.
		_bLoading = true;

	}
	//WaitStart
	//------------------------------------------------------------------------------------	
	private IEnumerator WaitStart()
	{
		// Runs after the scene finishes loading, or straight from LoadSecene on the someone-view
		// shortcut; the indicator is hidden and queued loading packets are pushed before the
		// state-specific step.
		ConnectUI.Instance.Hide();
		// Dropping the reference stops Update from polling the finished operation.
		_asyncOperation = null;
		PacketManager.Instance.PushLoadingPacket();
		
		
		//상태에 따른 로딩 이후 이벤트
		switch (_state)
		{
		// Both lobby states request the town info from the server after the load.
		case LoadingUIState.kLobbyBridge:
			TownInfo.Instance.Send_C2S_TownInfo();
			break;
		case LoadingUIState.kLobby:
			TownInfo.Instance.Send_C2S_TownInfo();
			break;
		case LoadingUIState.kAdvQuest:
			QuestManager.Instance.QuestSceneLoadComplete();
			break;
		case LoadingUIState.kPvpTeam:
			// Team battle: the start banner, team BGM, the battle start and the battle panel run
			// in this order.
			BattleStartUI.Instance.Show();
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "PvpTeamBGM" ).StringNote );
			PvpTeamManager.Instance.PvpTeamStart();
			
			//리더전 전투창
			PvpTeamBattleUI.Instance.Show();
			break;
		case LoadingUIState.kTestAdvQuest:
			TestMain.Instance.LoadedBackGround();
			break;

		case LoadingUIState.kMainLobby:
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
			break;

		// Town battle hides the top bar and shows the battle panel before telling the manager the
		// scene has loaded.
		case LoadingUIState.kTownBattle :
			ConnectUI.Instance.Hide();
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "TownBattleBGM" ).StringNote );
			//상단UI
			TopInfoUI.Instance.Hide();
			//마을배틀시작
			TownBattleUI.Instance.Show();
			TownBattleManager.Instance.TownBattleSceneLoadComplete();
			break;
			
		case LoadingUIState.kPvpArena :
			// The start banner appears only when the stored arena ready data says the match has
			// begun.
			if(PvpArenaManager.Instance._pvpArenaReady.is_start == true) {
				BattleStartUI.Instance.Show();
			}
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "PvpArenaBGM" ).StringNote );
			
			//상단UI
			TopInfoUI.Instance.Hide();
			PvpArenaUI.Instance.ChangeState(PvpArenaUI.PvpArenaUIState.kPvpArenaPlay);
			
			PvpArenaManager.Instance.PvpArenaSceneLoadComplete ();
			break;
		case LoadingUIState.kAdvReplay :
			// Replay, next and previous all return to the main lobby: _state becomes kMainLobby,
			// lobby music starts, the adventure lobby opens and only the final quest lobby call
			// differs.
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			
			MainLobbyUI.Instance.OnAdventureLobbyClick();
			QuestLobbyUI.Instance.AdvReplay ();
			break;
		case LoadingUIState.kAdvNextPlay :
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );

			MainLobbyUI.Instance.OnAdventureLobbyClick();
			QuestLobbyUI.Instance.NextAdvPlay ();
			break;
		case LoadingUIState.kAdvPrevPlay :
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );

			MainLobbyUI.Instance.OnAdventureLobbyClick();
			QuestLobbyUI.Instance.PrevAdvPlay ();
			break;
		case LoadingUIState.kAdvLobby :
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			break;

		case LoadingUIState.kHeroBG:
			if(HeroUIManager.Instance != null) {
				HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kTeam);
			}
			break;
		// Adventure ready keeps its own state and opens the hero UI in adventure mode with the
		// matching top bar.
		case LoadingUIState.kAdvReady :
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateAdv);
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdv);
			break;
		
		// Lobby-bound PvP states rewrite _state to kMainLobby before restoring their panel and top
		// bar.
		case LoadingUIState.kPvpTeamLobby :
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			
			PvpTeamUI.Instance.ChangeState(PvpTeamUI.PvpTeamUIState.kPvpTeamLobby, TeamFormationShowType.Normal);
			
			
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpTeam);
			
			break;
		case LoadingUIState.kPvpFriendLobby:
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			
			FriendUI.Instance.Show();
			TopInfoUI.Instance.Show();
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kFriendUI);
			
			break;

		case LoadingUIState.kPvpTeamReady :
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStatePvpTeam);
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpTeam);
			break;

		case LoadingUIState.kPvpArenaLobby:
			
			_state = LoadingUIState.kMainLobby;
			
			// Arena lobby refreshes user info and arena info from the server before updating the
			// top bar and PP display.
			UserInfo.Instance.SendUserInfo();
			
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			
			PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Info();
			
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpArena);
			TopInfoUI.Instance.UpdatePP();
			
			break;
		case LoadingUIState.kPvpArenaReady :

			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStatePvpArena);
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIPvpArena);
			break;
		// Uses the stored town battle type when that state object exists, and otherwise falls back
		// to the generic town battle state.
		case LoadingUIState.kTownBattleReady:
			_state = LoadingUIState.kCastleLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "TownLobbyBGM" ).StringNote );
			if(HeroUIStateTownBattle.Instance != null) {
				HeroUIManager.Instance.Show(HeroUIStateTownBattle.Instance.TownBattleType);
			}else {
				HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateTownBattle);
			}
			break;
		case LoadingUIState.kSomeoneHeroBG:
			if(SomeoneUI.Instance != null) {
				SomeoneUI.Instance.StatusShowHeros ();
				// Waits in 0.1 second steps until the camera animation stops, keeping the panel up
				// and IsLoading true meanwhile.
				if(SomeoneUI.Instance.Main_Cam != null && SomeoneUI.Instance.Main_Cam.animation != null) {
					while(SomeoneUI.Instance.Main_Cam.animation.isPlaying) {
						yield return new WaitForSeconds (0.1f);
					}
				}
			}
			break;
			
		case LoadingUIState.kSomeoneTownBG:
			if(SomeoneUI.Instance != null) {
				SomeoneUI.Instance.StatusRecoveryMemorise();
			}
			break;
		// Both placement states reopen the info panel of the building recorded in
		// TownObjectInfoUI._info, with town lobby music.
		case LoadingUIState.kPlaceHeroTownObject:
		case LoadingUIState.kPlaceHeroTownCastle:
			_state = LoadingUIState.kCastleLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "TownLobbyBGM" ).StringNote );
			int buildingUid = TownObjectInfoUI.Instance._info.uid;
			TownObjectInfo info = TownInfo.Instance.GetTownObjectInfo(TownObjectInfoUI.Instance._info.uid);
			HeroInven.PlacementEnum placeType = HeroInven.Instance.GetTypeFromBuildingUid(buildingUid);
			TownObjectInfoUI.Instance.Show(info);
			break;
		case LoadingUIState.kTownLobbyToHero:
			_state = LoadingUIState.kCastleLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "TownLobbyBGM" ).StringNote );
			// Returning from the town lobby to heroes opens hero management through the lobby UI.
			MainLobbyUI.Instance.OnClickHeroManagement ();
			break;
		case LoadingUIState.kTutorialTownBattle:
			// Tutorial loads hand control to the tutorial manager for the matching battle setup.
			ScenarioTutorialManager.Instance.OnLoadSceneTownBattle ();
			break;
		case LoadingUIState.kTutorialQuestBattle:
			ScenarioTutorialManager.Instance.OnLoadSceneQuestBattle ();
			break;
		case LoadingUIState.kHeroMixSelect :
			HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateMix);
			//조합창 로딩 현재 하급영웅선택을 바로 오픈하기 위해 HeroUIStateMix MainSet 에서 이미셋팅돼있고 로딩이 시작된다.
			HeroUIStateMix.Instance.ShowHeroMixSelect();
			break;
		// Stage selection returns to the main lobby and opens the adventure lobby with area
		// selection.
		case LoadingUIState.kSelectStage:
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			MainLobbyUI.Instance.OnGotoAdventureLobbyWithSelectArea();
			break;
		case LoadingUIState.kSomeoneToLobby:
			_state = LoadingUIState.kMainLobby;
			if(SomeoneUI.Instance != null) {
				SomeoneUI.Instance.StatusRecoveryMemorise();
				// Gives StatusRecoveryMemorise half a second before the top bar and lobby are
				// rebuilt. The top bar is restored from SomeoneUI.Instance only when it exists.
				yield return new WaitForSeconds(0.5f);					
			}
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			if(SomeoneUI.Instance != null) {
				TopInfoUI.Instance.ChangeState(SomeoneUI.Instance._beforeTopStat);
			}
			MainLobbyUI.Instance.SetLobbyHeroObj ();
			break;
		// The top bar is set to kCastleLobby first and, when SomeoneUI exists, is then replaced by
		// the state saved before viewing someone else.
		case LoadingUIState.kSomeoneToCastle:
			_state = LoadingUIState.kCastleLobby;
			if(SomeoneUI.Instance != null) {
				SomeoneUI.Instance.StatusRecoveryMemorise();
				yield return new WaitForSeconds(0.5f);					
			}
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "TownLobbyBGM" ).StringNote );
			CastleLobbyUI.Instance.TownSceneLoadComplete();
			
			if(SomeoneUI.Instance != null) {
				TopInfoUI.Instance.ChangeState(SomeoneUI.Instance._beforeTopStat);
			}
			break;
		// Plain return to the town: top bar, music and the town scene completion call.
		case LoadingUIState.kCastleLobby:
			//로비로 돌아갔을 때
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "TownLobbyBGM" ).StringNote );
			CastleLobbyUI.Instance.TownSceneLoadComplete();
			break;
		case LoadingUIState.kCastleBattleReady:
			_state = LoadingUIState.kCastleLobby;
			// The castle lobby is shown only when inactive, so an open lobby is not shown again.
			if(!CastleLobbyUI.Instance.gameObject.activeSelf) {
				CastleLobbyUI.Instance.Show();
			}
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "TownLobbyBGM" ).StringNote );
			CastleLobbyUI.Instance.TownSceneLoadComplete();
			CastleLobbyUI.Instance.OnClickCastleBattle();
			break;
		case LoadingUIState.kGoblinCastleList:
			_state = LoadingUIState.kCastleLobby;
			if(!CastleLobbyUI.Instance.gameObject.activeSelf) {
				CastleLobbyUI.Instance.Show();
			}
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "TownLobbyBGM" ).StringNote );
			CastleLobbyUI.Instance.TownSceneLoadComplete();
			CastleLobbyUI.Instance.OnClickGoblinCastle();
			break;
		// Mission screen opens the mission UI over the castle lobby and hides the enemy info
		// panel.
		case LoadingUIState.kCastleMission:
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionUI);
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "TownLobbyBGM" ).StringNote );
			CastleLobbyUI.Instance.TownSceneLoadComplete();
			if(!CastleLobbyUI.Instance.gameObject.activeSelf) {
				CastleLobbyUI.Instance.Show();
			}
			CastleMissionUI.Instance.Show();
			CastleMissionEnemyInfoUI.Instance.Hide();
			break;

		case LoadingUIState.kSkillTest :
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "PvpTeamBGM" ).StringNote );
			// Half a second passes after the music starts before the quest manager is told the
			// skill test loaded.
			yield return new WaitForSeconds(0.5f);
			QuestManager.Instance.SkillTestLoadComplete();
			break;
		case LoadingUIState.kLobbyToPictureUI :
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			// Returning to the picture book goes back to the main lobby state and reopens the
			// book.
			PictureBookUI.Instance.ReturnShow();
			break;
			
		case LoadingUIState.kChallengeTowerUI :
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			if(ChallengeTowerUI.Instance != null) {
				// Reopens the tower at the mode stored in c_info._modeNum, used as an index into
				// mode_info_list.
				ChallengeTowerUI.Instance.Show(ChallengeTowerSelectUI.Instance.ModeInfoData.mode_info_list[ (int)ChallengeTowerUI.Instance.c_info._modeNum ]);
			}
			break;
		case LoadingUIState.kChallengeTowerReadyUI :
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			if(ChallengeTowerUI.Instance != null) {
				ChallengeTowerUI.Instance.Show(ChallengeTowerSelectUI.Instance.ModeInfoData.mode_info_list[ (int)ChallengeTowerUI.Instance.c_info._modeNum ]);
			}
			break;
		case LoadingUIState.kBossRaid :
			// Boss raid keeps its own state, plays the current dungeon's BGM from its table data
			// and starts the raid.
			_state = LoadingUIState.kBossRaid;
			SoundManager.Instance.PlayMusic( BossRaidManager.Instance._nowDungeonTableData.BGM );
			BossRaidManager.Instance.BossRaidStart();
			break;
		case LoadingUIState.kBossRaidToReadyUI :
			_state = LoadingUIState.kMainLobby;
			SoundManager.Instance.PlayMusic( Table<GlobalTableData>.GetProperty( "LobbyBGM" ).StringNote );
			// Going back to raid ready asks the raid info UI to send its info request with its
			// stored init type.
			BossRaidInfoUI.Instance.Send_WoardBossRaidInfo( BossRaidInfoUI.Instance._initType );
			break;
		}
		
		
		// One end-of-frame wait lets the next UI draw before the panel is hidden and IsLoading
		// cleared.
		yield return new WaitForEndOfFrame();
		Hide ();
		_isLoading = false;
	}
	
	/// <summary>
	/// Deactivates the root through NGUITools; the next LoadSecene activates it again.
	/// </summary>
	private void Hide()
	{		
		NGUITools.SetActive (gameObject, false);
	}
}
