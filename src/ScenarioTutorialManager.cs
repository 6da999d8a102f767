/*
 * Runs scripted tutorial scenarios as a chain of table rows: PlayStart picks a scenario group from
 * the server's tutorial-step flags, and Play runs one row by its ShapeType, then follows
 * NextTutorialID through NextPlay. Rows that finish at once call NextPlay themselves; dialogue,
 * cutscene, camera, button, touch and scene-load rows wait for a click handler, a coroutine or a
 * load callback to continue. Shared state (_curData, _scenarioIdx, _hideObjList, chrDummy and the
 * battle-active flags) carries across rows, and _scenarioIdx picks town-battle (0) or quest-battle
 * (1) handling throughout. ScenarioTutorialEnd, reached on a -1 link or the skip button, restores
 * hidden UI and resets the battle managers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScenarioTutorialManager : MonoBehaviour 
{
	/// <summary>
	/// First row played for scenario group 0; group 1 starts at kGroup1_StartID.
	/// </summary>
	private const int kGroup0_StartID = 100001;
	private const int kGroup1_StartID = 200001;

	/// <summary>
	/// Set in Awake; every other script reaches this object only through it, so one instance is
	/// assumed.
	/// </summary>
	public static ScenarioTutorialManager Instance;
	public GameObject _uiObj;
	public UILabel _label_Title;
	public UILabel _label_SubTitle;
	public UISprite _sprite_BlindPanel;
	public GameObject _dialogObj;
	public UILabel _label_Dialog_Text_Left;
	public UILabel _label_Dialog_Text_Right;
	public GameObject _leftNameObj;
	public UILabel _label_LeftName;
	public UISprite _sprite_LeftImg;
	public GameObject _rightNameObj;
	public UILabel _label_RightName;
	public UISprite _sprite_RightImg;
	public UISprite _sprite_grade;

	/// <summary>
	/// Empty parent created on each scene load; spawned monsters, walls, tutorial objects and
	/// scripted heroes are put under it, and the quest load destroys the previous one together with
	/// all its children.
	/// </summary>
	private GameObject chrDummy;
	/// <summary>
	/// UI objects that HideUI switched off. ShowUI turns them back on once a row no longer lists
	/// them, and ScenarioTutorialEnd turns them all on and clears the list.
	/// </summary>
	private List<GameObject> _hideObjList = new List<GameObject>();

	private int _scenarioIdx;
	public  int ScenarioIdx { 
		get {return _scenarioIdx;}
		set {_scenarioIdx = value;}
	}
	/// <summary>
	/// Starting row id for the current run; it keeps its old value if PlayStart finds neither group
	/// 0 nor group 1 to play.
	/// </summary>
	private int _curPlayID;

	/// <summary>
	/// Row being run; null once a chain stops on NextTutorialID 0, which OnDialogClick and the UI
	/// helpers use as the "no active row" case.
	/// </summary>
	private TutorialScenarioTableData _curData;
	private DialogueTableData _curDialogData;

	public bool _isScenarioTutorialPlay;
	/// <summary>
	/// Last value passed to BattleActive; ButtonClick copies it into _saveBattleActive so the state
	/// can be put back after the click.
	/// </summary>
	public bool _currentBattleActive;
	private bool _saveBattleActive;

	public GameObject Fx_Tutorial_PointerRes;
	public GameObject _timescaleLabelPanel;
	public UILabel _staticLabel_TimeScale;
	public UILabel _staticLabel_TimeScale2;
	public UIToggle _toggle_TimeScale;
	public UIButton _button_Skip;
	public UIPanel _buttonPanel;

	/// <summary>
	/// Activating the object later (PlayStart) is what lets Start run for the first time. The
	/// object persists across scene loads so the chain survives LoadScene. ShowSkipButton here only
	/// shows the button, because ShowUI does nothing while _curData is null.
	/// </summary>
	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(this.gameObject);
		gameObject.SetActive(false);
		_timescaleLabelPanel.SetActive(false);
		_staticLabel_TimeScale.text = InGameSystemMessage.GetPropertyFromLanguage("_staticLabel_TimeScale1");
		_staticLabel_TimeScale2.text = InGameSystemMessage.GetPropertyFromLanguage("_staticLabel_TimeScale1");

		_button_Skip.gameObject.SetActive(false);
		_label_Title.gameObject.SetActive(false);
		_label_SubTitle.gameObject.SetActive(false);

		ShowSkipButton();
	}
	
	void Start () 
	{
		_uiObj.SetActive(true);
	}

	/// <summary>
	/// The first uncleared step decides the group; if both are cleared, _scenarioIdx keeps its
	/// previous value, e.g. 0 after Replay, which gives start row 100001.
	/// </summary>
	public void PlayStart()
	{
		gameObject.SetActive(true);

		if (!ClientSocket.Instance.IsClearTutorialStep(0)) _scenarioIdx = 0;
		else if (!ClientSocket.Instance.IsClearTutorialStep(1)) _scenarioIdx = 1;

		switch (_scenarioIdx) {
		case 0:
			_curPlayID = kGroup0_StartID;
			break;
		case 1:
			_curPlayID = kGroup1_StartID;
			break;
		}

		_isScenarioTutorialPlay = true;

		Play(_curPlayID);
	}

	/// <summary>
	/// An unknown table_id does nothing, which also halts the chain at that point. Recursion: rows
	/// that complete at once call NextPlay, which calls Play for the next row, so a run of such
	/// rows nests on the stack until a waiting row is reached.
	/// </summary>
	public void Play(int table_id)
	{
		TutorialScenarioTableData data = Table<TutorialScenarioTableData>.GetProperty(table_id);
		if (data != null) {
			_curData = data;

			// ShowUI runs before the action so that objects hidden by the previous row, but not
			// listed in this row's DisableUI, come back first. HideUI then hides this row's list,
			// after the switch for kLoadScene rows.
			_sprite_BlindPanel.gameObject.SetActive(_curData.BlindPanel);
			// The dialogue box is closed for every row; only a kDialogue row opens it again in
			// PushDialog.
			_dialogObj.SetActive(false);
			ShowUI();
			if (data.ShapeType != ScenarioShapeType.kLoadScene) HideUI ();

			if (_curData.RequestMessageID != 0) {
				RequestMessageTableData textData = Table<RequestMessageTableData>.GetProperty (_curData.RequestMessageID);
				if (textData != null) {
					RequestMessageUI.Instance.Show (textData);
				}
			}

			// Rows that do not call NextPlay here (load scene, dialogue, scene play, camera,
			// button, touch) continue later from their own handler or coroutine.
			switch (data.ShapeType) {
			case ScenarioShapeType.kLoadScene:
				LoadScene ();
				break;
			case ScenarioShapeType.kTitleTextPlay:
				TitleTextPlay ();
				NextPlay ();
				break;
			case ScenarioShapeType.kSubTitleTextPlay:
				SubTitleTextPlay ();
				NextPlay ();
				break;
			case ScenarioShapeType.kMonsterEvent:
				CharacterManager.Instance.AddScenarioTutorialMonsterEvent (_curData.CreateHeroID, _curData.RegisterEventID, _curData.HP);
				NextPlay ();
				break;
			case ScenarioShapeType.kDialogue:
				PushDialog ();
				break;
			case ScenarioShapeType.kScenePlay:
				StartCoroutine (PlayScene (_curData.ScenePlayName));
				break;
			case ScenarioShapeType.kCharacterCreate:
				CreateCharacter ();
				NextPlay ();
				break;
			case ScenarioShapeType.kCameraAnimation:
				StartCoroutine ("PlayBattleCamera");
				break;
			case ScenarioShapeType.kButton:
				ButtonClick ();
				break;
			case ScenarioShapeType.kAutoPlay:
				AutoPlay ();
				NextPlay ();
				break;
			case ScenarioShapeType.kSceneOff:
				SceneOff ();
				NextPlay ();
				break;
			case ScenarioShapeType.kPlayBGM:
				SoundManager.Instance.PlayMusic (_curData.ScenePlayName);
				NextPlay ();
				break;
			case ScenarioShapeType.kShowPlayCharacter:
				if(chrDummy != null) chrDummy.SetActive(true);
				NextPlay ();
				break;
			case ScenarioShapeType.kHidePlayCharacter:
				if(chrDummy != null) chrDummy.SetActive(false);
				NextPlay ();
				break;
			case ScenarioShapeType.kTouchObject:
				TouchObject ();
				break;
			}
			
			// A kLoadScene row hides its list only after LoadScene has set the scenario group.
			if (data.ShapeType == ScenarioShapeType.kLoadScene) HideUI ();
		}
	}

	/// <summary>
	/// True during a replay started from Replay; it stops the server tutorial messages and makes
	/// ScenarioTutorialEnd reopen the options UI.
	/// </summary>
	bool _isReplay = false;

	/// <summary>
	/// Setting the far clip plane to 0 keeps the main camera from drawing the world while the
	/// cutscene plays; it goes back to 50 afterwards. A missing scene or missing "Root" child skips
	/// straight to the restore and NextPlay.
	/// </summary>
	IEnumerator PlayScene(string playSceneName)
	{
		Camera mainCam = Camera.main;
		mainCam.farClipPlane = 0;
		_timescaleLabelPanel.SetActive (true);
		if(_toggle_TimeScale.value)
		{
			Time.timeScale = 2f;
		}
		else
		{
			Time.timeScale = 1f;
		}

		Animation ani = null;
		GameObject obj = TutorialSceneManager.Instance.GetSceneFromName (playSceneName);
		if (obj != null) {
			obj.SetActive (true);

			GameObject aniRoot = SystemUtil.FindChild(obj.transform, "Root");
			if( aniRoot != null )
			{
				ani = aniRoot.GetComponent<Animation>();
				ani.Play ();
				// Polls every 0.01 s (scaled by Time.timeScale, so twice as often in real time at
				// 2x) and keeps the quest UI switched off for as long as the animation runs.
				while (ani.isPlaying) {
					if (AdvQuestUI.Instance != null && AdvQuestUI.Instance.gameObject != null && AdvQuestUI.Instance.gameObject.activeInHierarchy)
					{
						AdvQuestUI.Instance.gameObject.SetActive(false);
					}
					yield return new WaitForSeconds (0.01f);
				}
			}
		}
		mainCam.farClipPlane = 50;
		_timescaleLabelPanel.SetActive (false);
		Time.timeScale = 1f;
		NextPlay ();
	}

	void SceneOff ()
	{
		if (_curData != null) {
			GameObject obj = TutorialSceneManager.Instance.GetSceneFromName(_curData.ScenePlayName);
			if (obj != null) {
				obj.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Deactivating the object first also stops any coroutine this component still has running. A
	/// normal run reports tutorial step 1 to the server and turns quest auto off; a replay instead
	/// reopens the top info bar and its options.
	/// </summary>
	void ScenarioTutorialEnd()
	{
		gameObject.SetActive (false);
		Time.timeScale = 1f;
		_toggle_TimeScale.value = false;
		for (int i=0; i<_hideObjList.Count; ++i)
		{
			if(_hideObjList[i] != null) _hideObjList[i].SetActive(true);
		}
		_hideObjList.Clear();

		_isScenarioTutorialPlay = false;

		TownBattleManager.Instance.State = TownBattleState.kIdle;
		QuestManager.Instance.SetQuestState (QuestState.kIdle);

		PlayerManager.Instance.ClearHero ();
		CharacterManager.Instance.ClearCharacter ();
		BattleManager.Instance.EndBattle ();

		if (!_isReplay) {
			ClientSocket.Instance.Send_TutorialUI (1);
			if(QuestManager.Instance != null) QuestManager.Instance.IsAuto = false;
		} else {
			TopInfoUI.Instance.Show();
			TopInfoUI.Instance.OnOptionButtonClick();
		}

		if (AdvQuestUI.Instance != null) AdvQuestUI.Instance.Hide();
		if (TownInfo.Instance != null) TownInfo.Instance.Send_C2S_TownInfoRecvCheck();

		AsatPlugin.Event("tutorialcomplete", 1);
		com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN");
		com.adjust.sdk.Adjust.trackEvent (adjustEvent);
	}

	/// <summary>
	/// NextTutorialID rules: -1 ends the tutorial, 0 stops the chain, clears _curData and hands
	/// control back to the running battle, and any other value plays that row.
	/// </summary>
	public void NextPlay()
	{
		RequestMessageUI.Instance.Hide ();
		if (_curData != null) {
			if(_curData.NextTutorialID == -1)
			{
				ScenarioTutorialEnd();
			}
			else if(_curData.NextTutorialID != 0)
			{
				Play (_curData.NextTutorialID);
			}
			else
			{
				_sprite_BlindPanel.gameObject.SetActive(false);
				_curData = null;
				BattleActive(true);
			}
		}
	}

	/// <summary>
	/// The group is taken from the row before anything else, and Play calls HideUI only after this
	/// method returns, so the new group's UI is searched. Groups other than 0 and 1 reset the
	/// managers but load no scene, and the chain then waits.
	/// </summary>
	private void LoadScene()
	{
		if (_curData != null) {
			_scenarioIdx = _curData.ScenarioGroup;
			if (TownBattleUI.Instance) TownBattleUI.Instance.Hide ();
			if (AdvQuestUI.Instance) AdvQuestUI.Instance.Hide ();

			TownBattleManager.Instance.State = TownBattleState.kIdle;
			QuestManager.Instance.SetQuestState (QuestState.kIdle);
			QuestManager.Instance.ClearAppearMonsterList ();
			PlayerManager.Instance.ClearHero ();
			CharacterManager.Instance.ClearCharacter ();
			BattleManager.Instance.EndBattle ();
			if(_scenarioIdx == 0)
			{
				LoadingUI.Instance.LoadSecene (_curData.LoadSceneID, LoadingUI.LoadingUIState.kTutorialTownBattle);
			}
			else if(_scenarioIdx == 1)
			{
				GameOptionsUI.Instance.joystickOption = true; 
				if (!_isReplay) {
					ClientSocket.Instance.Send_TutorialUI (0);
				}
				LoadingUI.Instance.LoadSecene (_curData.LoadSceneID, LoadingUI.LoadingUIState.kTutorialQuestBattle);
			}
		}
	}

	/// <summary>
	/// Load callback for group 0: sets up the town battle, fills the hero slots from the group's
	/// settings and spawns the scene's monsters from ConditionScene before advancing to the next
	/// row.
	/// </summary>
	public void OnLoadSceneTownBattle()
	{
		chrDummy = new GameObject ();
		TownBattleManager.Instance.ScenarioTutorialLoadComplete ();
		TownBattleUI.Instance.HideTownBattleUI ();
		BattleManager.Instance.StartBattle (BattleTypeEnum.kTownBattle);

		TutorialSettingTableData settingData = Table<TutorialSettingTableData>.GetProperty(_curData.ScenarioGroup);
		if (settingData != null) {
			PlayerManager.Instance.CreateTutorialTownBattlePlayerParty(chrDummy, settingData.MainTeamHero);
		}

		// Each slot gets a fixed level 30, enchant 5 hero with every nonzero skill at enchant 0;
		// ids with no hero table data leave their slot untouched. Dictionary.Add throws if a hero
		// lists the same skill id twice.
		for (int i=0; i<settingData.TBHeroSlot.Length; ++i) {
			HeroInfo info = new HeroInfo();
			info.hero_table_id = settingData.TBHeroSlot[i];
			info.level = 30;
			info.enchant = 5;
			Dictionary<int, int> skillDic = new Dictionary<int, int>();
			if(info.tableData == null) continue;
			for(int skill_index=0; skill_index<info.tableData.SkillID.Length; ++skill_index) {
				if(info.tableData.SkillID[skill_index] != 0) skillDic.Add(info.tableData.SkillID[skill_index], 0);
			}
			info.skill_enchant_list = skillDic;
			info.attribute_id = info.tableData.AttributeID;
			TownBattleUI.Instance.SetTownBattleHeroSlot(i, info);
		}
		// Slots 4 to 9 are emptied, so this tutorial uses at most four filled slots.
		for (int i=4; i<10; ++i) {
			TownBattleUI.Instance.SetTownBattleHeroSlot(i, null);
		}

		BattleManager.Instance.StartBattle (BattleTypeEnum.kTownBattle);
		LoadMonsterTable (_curData.ConditionScene);

		// Everything starts in eWait so nothing moves until an AutoPlay or BattleActive(true) row
		// releases the battle.
		CharacterManager.Instance.SetAllCharacterState (CharacterStateType.eWait);

		NextPlay ();
	}

	/// <summary>
	/// Load callback for group 1: replaces the spawn parent, builds the player party, spawns the
	/// scene's monsters and holds every character in eWait before advancing.
	/// </summary>
	public void OnLoadSceneQuestBattle()
	{
		if(chrDummy != null) Destroy(chrDummy);

		chrDummy = new GameObject ();
		BattleManager.Instance.StartBattle (BattleTypeEnum.kAdvQuest);
				
		TutorialSettingTableData settingData = Table<TutorialSettingTableData>.GetProperty(_curData.ScenarioGroup);
		if (settingData != null) {
			PlayerManager.Instance.CreateTutorialPlayerParty(chrDummy, settingData.MainTeamHero);
		}

		BattleManager.Instance.StartBattle (BattleTypeEnum.kAdvQuest);
		LoadMonsterTable (_curData.ConditionScene);

		CharacterManager.Instance.SetAllCharacterState (CharacterStateType.eWait);
		if (PlayerManager.Instance.GetPlayCharacter () != null) {
			PlayerManager.Instance.GetPlayCharacter ().SetDefaultState (CharacterStateType.eWait);
		}
		QuestManager.Instance.TutorialQuestSceneLoadComplete ();
		NextPlay ();
	}

	/// <summary>
	/// AutoPlayType true releases the battle and shows that group's battle UI; false pauses it, and
	/// for group 0 also hides the town battle UI.
	/// </summary>
	void AutoPlay()
	{
		if (_curData != null) {
			if (_curData.AutoPlayType) {
				BattleActive (true);
			} else {
				BattleActive (false);
			}
			if (_scenarioIdx == 0) {
				if (_curData.AutoPlayType) {
					if (!TownBattleUI.Instance.gameObject.activeSelf)
					{
						TownBattleUI.Instance.Show ();
						// The cloud animation plays only when the UI was inactive and has just
						// been shown.
						TownBattleUI.Instance.PlayCloudAni("disappear");
					}
					TownBattleUI.Instance.ShowTownBattleUI ();
				} else {
					TownBattleUI.Instance.HideTownBattleUI ();
				}
			} else if (_scenarioIdx == 1) {
				if (_curData.AutoPlayType) {
					if (AdvQuestUI.Instance) AdvQuestUI.Instance.ShowQuestUIPanel ();
					if (QuestManager.Instance) QuestManager.Instance.IsAuto = true;
					// Runs HideUI again after the quest panel is shown, so the current row's
					// DisableUI list is applied once more.
					HideUI ();
					if (PlayerManager.Instance.GetPlayCharacter () != null) {
						// A player already using a skill is left alone; otherwise its default and
						// current state become eIdle so it can act under auto play.
						if (PlayerManager.Instance.GetPlayCharacter ()._currentState != null) {
							if (PlayerManager.Instance.GetPlayCharacter ()._currentState.StateType != CharacterStateType.eSkill) {
								PlayerManager.Instance.GetPlayCharacter ().SetDefaultState (CharacterStateType.eIdle);
								PlayerManager.Instance.GetPlayCharacter ().ChangeState (CharacterStateType.eIdle);
							}
						} else {
							PlayerManager.Instance.GetPlayCharacter ().SetDefaultState (CharacterStateType.eIdle);
							PlayerManager.Instance.GetPlayCharacter ().ChangeState (CharacterStateType.eIdle);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Pauses or resumes the scripted battle for the active group. While the town battle is still
	/// in kWaitStart, or the quest is in kWaitLoading, a pause does nothing and a resume starts the
	/// battle instead of unpausing it.
	/// </summary>
	void BattleActive(bool flag)
	{
		_currentBattleActive = flag;
		if (_scenarioIdx == 0) {
			if (flag) {
				if (TownBattleManager.Instance.State == TownBattleState.kWaitStart) {
					TownBattleManager.Instance.ScenarioTutorialPlayStart ();
				} else {
					TownBattleManager.Instance.State = TownBattleState.kPlaying;
					CharacterManager.Instance.SetAllCharacterState (CharacterStateType.eIdle);
					// The player is sent back into eSkill after everyone else is set to idle.
					PlayerManager.Instance.GetPlayCharacter ().ChangeState (CharacterStateType.eSkill);
				}
			} else {
				if (TownBattleManager.Instance.State != TownBattleState.kWaitStart) {
					TownBattleManager.Instance.State = TownBattleState.kPause;
					CharacterManager.Instance.SetAllMoveStop ();
					CharacterManager.Instance.SetAllCharacterState (CharacterStateType.eWait);
				}
			}
		} else if (_scenarioIdx == 1) {
			if (flag) {
				GameObject rootObj =   GameObject.Find("FX_Group_Root");
				if (rootObj != null) {
					Destroy(rootObj);
				}

				if (QuestManager.Instance.GetQuestState () == QuestState.kWaitLoading) {
					QuestManager.Instance.StartTutorialAdventure (_curData.ConditionScene);
				} else if (PlayerManager.Instance.GetPlayCharacter () != null
				           && PlayerManager.Instance.GetPlayCharacter ()._currentState != null
				           && PlayerManager.Instance.GetPlayCharacter ()._currentState.StateType == CharacterStateType.eSkill) {
					CharacterManager.Instance.SetAllCharacterState (CharacterStateType.eIdle);
					PlayerManager.Instance.GetPlayCharacter ().ChangeState (CharacterStateType.eSkill);
				} else {
					CharacterManager.Instance.SetAllCharacterState (CharacterStateType.eIdle);
				}
			} else {
				if (QuestManager.Instance.GetQuestState () != QuestState.kWaitLoading) {
					CharacterManager.Instance.SetAllMoveStop ();
					CharacterManager.Instance.SetAllCharacterState (CharacterStateType.eWait);
					PlayerManager.Instance.GetPlayCharacter ().SetDefaultState (CharacterStateType.eWait);
				}
			}
		}
	}

	/// <summary>
	/// Fades the title in over 1 s from near-zero alpha; HideTitleText then holds it and fades it
	/// out.
	/// </summary>
	void TitleTextPlay()
	{
		_label_Title.text = _curData.TitleMessage;
		_label_Title.gameObject.SetActive(true);
		_label_Title.alpha = 0.01f;
		TweenAlpha ta = TweenAlpha.Begin(_label_Title.gameObject, 1f, 1f);
		ta.from = 0.01f;
		ta.to = 1f;
		
		StartCoroutine ("HideTitleText");
	}

	IEnumerator HideTitleText()
	{
		// After the end of the frame, the title holds for 3 s, then fades to 0.01 over 0.5 s and
		// is switched off.
		yield return new WaitForEndOfFrame ();
		yield return new WaitForSeconds (3f);
		TweenAlpha ta = TweenAlpha.Begin(_label_Title.gameObject, 0.5f, 0.01f);
		ta.from = 1f;
		ta.to = 0.01f;
		yield return new WaitForSeconds (0.5f);
		_label_Title.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The subtitle stays hidden here; the coroutine shows it after a 3 s delay.
	/// </summary>
	void SubTitleTextPlay()
	{
		_label_SubTitle.text = _curData.TitleMessage;
		_label_SubTitle.gameObject.SetActive(false);

		StartCoroutine ("HideSubTitleText");
	}
	
	IEnumerator HideSubTitleText()
	{
		// Timeline: 3 s hidden, 1 s fade in, about 2 s at full alpha, 0.5 s fade to 0.1, then
		// switched off.
		yield return new WaitForSeconds (3f);
		_label_SubTitle.gameObject.SetActive(true);
		_label_SubTitle.alpha = 0.01f;
		TweenAlpha ta = TweenAlpha.Begin(_label_SubTitle.gameObject, 1f, 1f);
		ta.from = 0.01f;
		ta.to = 1f;
		
		yield return new WaitForSeconds (3f);
		ta = TweenAlpha.Begin(_label_SubTitle.gameObject, 0.5f, 0.1f);
		ta.from = 1f;
		ta.to = 0.1f;
		yield return new WaitForSeconds (0.5f);
		_label_SubTitle.gameObject.SetActive(false);
	}

	/// <summary>
	/// Index of the dialogue line on screen; PushDialog resets it to 0 and OnDialogClick moves it
	/// forward.
	/// </summary>
	private int dialogTextCount;
	/// <summary>
	/// Opens the dialogue box for the row's DialogueID and pauses the battle. Each side is hidden,
	/// shown as the speaker with name, or shown dimmed to 70% grey without name; only an active
	/// side turns its text label on.
	/// </summary>
	void PushDialog()
	{		
		if (_curData != null) {
			DialogueTableData data = Table<DialogueTableData>.GetProperty (_curData.DialogueID);
			_curDialogData = data;
			if (data != null) {
				_dialogObj.gameObject.SetActive (true);
				dialogTextCount = 0;
				BattleActive (false);
				_label_Dialog_Text_Left.gameObject.SetActive (false);
				_label_Dialog_Text_Right.gameObject.SetActive (false);
				switch (data.LeftCondition) {
				case DialogueImageConditionType.kHide:
					_sprite_LeftImg.gameObject.SetActive (false);
					_leftNameObj.SetActive (false);
					break;
				case DialogueImageConditionType.kActive:
					_sprite_LeftImg.gameObject.SetActive (true);
					_sprite_LeftImg.width		= data.LeftWidth;
					_sprite_LeftImg.height		= data.LeftHeight;
					_leftNameObj.SetActive (true);
					_label_LeftName.text = data.Name;
					_sprite_LeftImg.spriteName = data.LeftImage;
					_sprite_LeftImg.color = new Color (1f, 1f, 1f, 1f);
					_label_Dialog_Text_Left.gameObject.SetActive (true);
					break;
				case DialogueImageConditionType.kDeActive:
					_sprite_LeftImg.gameObject.SetActive (true);
					_sprite_LeftImg.width		= data.LeftWidth;
					_sprite_LeftImg.height		= data.LeftHeight;
					_sprite_LeftImg.color = new Color (.7f, .7f, .7f, 1f);
					_leftNameObj.SetActive (false);
					break;
				}

				switch (data.RightCondition) {
				case DialogueImageConditionType.kHide:
					_sprite_RightImg.gameObject.SetActive (false);
					_rightNameObj.SetActive (false);
					break;
				case DialogueImageConditionType.kActive:
					_sprite_RightImg.gameObject.SetActive (true);
					_sprite_RightImg.width		= data.RightWidth;
					_sprite_RightImg.height		= data.RightHeight;
					_rightNameObj.SetActive (true);
					_label_RightName.text = data.Name;
					_sprite_RightImg.spriteName = data.RightImage;
					_sprite_RightImg.color = new Color (1f, 1f, 1f, 1f);
					_label_Dialog_Text_Right.gameObject.SetActive (true);
					break;
				case DialogueImageConditionType.kDeActive:
					_sprite_RightImg.gameObject.SetActive (true);
					_sprite_RightImg.width		= data.RightWidth;
					_sprite_RightImg.height		= data.RightHeight;
					_sprite_RightImg.spriteName = data.RightImage;
					_sprite_RightImg.color = new Color (.7f, .7f, .7f, 1f);
					_rightNameObj.SetActive (false);
					break;
				}

				// Both labels get the same line; which one is visible depends on the side
				// conditions above.
				_label_Dialog_Text_Left.text = data.Text [dialogTextCount];
				_label_Dialog_Text_Right.text = data.Text [dialogTextCount];
			}
		}
	}

	/// <summary>
	/// Advances one line per click and finishes after Step lines; with Step 3, the first two clicks
	/// show Text[1] and Text[2] and the third closes the box and calls NextPlay. With no active row
	/// the box just closes and the battle resumes.
	/// </summary>
	void OnDialogClick()
	{
		if (_curData != null) {
			dialogTextCount ++;
			if (dialogTextCount >= _curDialogData.Step) {
				_dialogObj.gameObject.SetActive (false);
				NextPlay ();
			} else {
				_label_Dialog_Text_Left.text = _curDialogData.Text [dialogTextCount];
				_label_Dialog_Text_Right.text = _curDialogData.Text [dialogTextCount];
			}
		} else {
			_dialogObj.gameObject.SetActive (false);
			BattleActive (true);
		}
	}

	/// <summary>
	/// Spawns every entry of the quest monster table for tableID under chrDummy. Portal start and
	/// end entries are skipped; walls and tutorial objects get only their marker component, and
	/// every other type becomes a MonsterCharacter that is registered with CharacterManager.
	/// </summary>
	void LoadMonsterTable(int tableID)
	{
		if (DataTable.LoadQuestMonsterTable (tableID)) {
			for (int i=0; i<Table<QuestMonsterTableData>.Count; ++i) {
				QuestMonsterTableData data = Table<QuestMonsterTableData>.DataList [i];
				
				MonsterTableData monsterData = Table<MonsterTableData>.GetProperty (data.MonsterTableDataCode);
				if (monsterData != null) {
					MONSTER_TYPE monsterType = (MONSTER_TYPE)monsterData.MonsterType;
					
					// Portal entries create no object.
					if (monsterType == MONSTER_TYPE.kPortalStart || monsterType == MONSTER_TYPE.kPortalEnd) {
						continue;
					}

					if (monsterType == MONSTER_TYPE.kWallObject) {
						string objecPath = ResourceManager.CharacterPath () + monsterData.DataCode;
						GameObject objTemplate = ResourceManager.Instance.RetrieveObject<GameObject> (objecPath);
						
						if (objTemplate != null) {
							GameObject obj = (GameObject)MonoBehaviour.Instantiate (objTemplate, data.creationPos, data.creationRotate);  
							obj.transform.parent = chrDummy.transform;
							WallObject _wall = obj.AddComponent<WallObject> ();
							_wall.SetMonsterTableID (data.MonsterTableDataCode);
						}
					} else if (monsterType == MONSTER_TYPE.kTutorialObject) {
						string objecPath = ResourceManager.CharacterPath () + monsterData.DataCode;
						GameObject objTemplate = ResourceManager.Instance.RetrieveObject<GameObject> (objecPath);
						
						if (objTemplate != null) {
							GameObject obj = (GameObject)MonoBehaviour.Instantiate (objTemplate, data.creationPos, data.creationRotate);  
							obj.transform.parent = chrDummy.transform;
							// Removes Unity's "(Clone)" suffix, so the instance keeps the prefab's
							// own name for GameObject.Find lookups.
							obj.name = obj.name.Replace("(Clone)", string.Empty);
							TutorialObject _tut = obj.AddComponent<TutorialObject> ();
							_tut.SetMonsterTableID (data.MonsterTableDataCode);
						}
					} else {
						string objecPath = ResourceManager.CharacterPath () + monsterData.DataCode;
						GameObject objTemplate = ResourceManager.Instance.RetrieveObject<GameObject> (objecPath);
						
						if (objTemplate != null) {
							GameObject obj = (GameObject)MonoBehaviour.Instantiate (objTemplate, data.creationPos, data.creationRotate);  
							obj.transform.parent = chrDummy.transform;
							MonsterCharacter monster = obj.AddComponent<MonsterCharacter> ();
							
							monster._groupID = data.GroupID;
							monster._step = data.Step;
							monster.LoadMonster (data.MonsterTableDataCode);
							
							if(monsterType == MONSTER_TYPE.kTownObject) monster._isTownObject = true;
							if (monsterType != MONSTER_TYPE.kWallObject && monsterType != MONSTER_TYPE.kTutorialObject) {
								CharacterManager.Instance.AddCharacter (monster);
							}
						}
					}	
				}
			}
		}
		// Runs even when the table fails to load.
		CharacterManager.Instance.EnableStepMonster (1, true); //몬스터 로딩해서 트리거처리
	}


	/// <summary>
	/// Spawns the row's hero at the scene object named SpawnPositionID, with a fixed level 30,
	/// enchant 5 setup, auto-skill on and eWait as its default state. Nothing happens if the hero
	/// data or the player character is missing.
	/// </summary>
	void CreateCharacter()
	{
		if (_curData != null) {
			HeroTableData data = Table<HeroTableData>.GetProperty (_curData.CreateHeroID);
			if (data != null && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter () != null) {
				string path = ResourceManager.CharacterPath () + data.DataCode;
				GameObject resource = ResourceManager.Instance.RetrieveObject<GameObject> (path);
				if (resource != null) {
					GameObject objTemplate = GameObject.Find(_curData.SpawnPositionID);
					GameObject obj = (GameObject)MonoBehaviour.Instantiate (resource, objTemplate.transform.localPosition, objTemplate.transform.localRotation);  
					obj.transform.parent = chrDummy.transform;
					HeroCharacter hero = obj.AddComponent<HeroCharacter> ();
					HeroInfo heroInfo = new HeroInfo ();
					heroInfo.hero_table_id = _curData.CreateHeroID;
					heroInfo.level = 30;
					heroInfo.enchant = 5;
					Dictionary<int, int> skillDic = new Dictionary<int, int> ();
					for (int i=0; i<data.SkillID.Length; ++i) {
						if (data.SkillID [i] != 0)
							skillDic.Add (data.SkillID [i], 0);
					}
					heroInfo.attribute_id = data.AttributeID;
					heroInfo.skill_enchant_list = skillDic;
					hero.SetHeroData (data, heroInfo, null);
					hero.SetDefaultState(CharacterStateType.eWait);
					hero._isAutoSkill =  true;
					CharacterManager.Instance.AddCharacter (hero);
				}
			}
		}
	}


	/// <summary>
	/// Pauses the battle, blocks the screen with the blind panel, and places a copy of the target
	/// UI element on _buttonPanel at the original's position. Only the copy's OnClick reaches
	/// OnClickButtonEvent, which continues the chain.
	/// </summary>
	void ButtonClick()
	{
		_saveBattleActive = _currentBattleActive;
		BattleActive (false);
		_sprite_BlindPanel.gameObject.SetActive (true);
		GameObject obj = GameObject.Find(_curData.TargetUIName);
		if(_curData.TargetUIName == "Button_Skill_2") 
			obj = GameObject.Find("JoyStickSkill").transform.FindChild(_curData.TargetUIName).gameObject;
		if(obj) {
			
			waitClickButton = NGUITools.AddChild(_buttonPanel.gameObject, obj);
			SystemUtil.GameObjectDeepCopyExclusionUISprite(obj, waitClickButton);
			_buttonPanel.gameObject.transform.position = obj.transform.parent.position;
			waitClickButton.gameObject.transform.position = obj.transform.position;
			if(waitClickButton.name == "Button_Skill_2(Clone)"){ 
				// The copied skill button's sliced sprite gets depth 15.
				waitClickButton.GetComponent<UISlicedSprite>().depth = 15;
			}
			UIButtonMessage message3 = waitClickButton.AddComponent<UIButtonMessage> ();
			message3.target = this.gameObject;
			message3.functionName = "OnClickButtonEvent";
			message3.trigger = UIButtonMessage.Trigger.OnClick;
			CreateButtonArrow ();
		}
	}

	/// <summary>
	/// Copy made by ButtonClick; it is destroyed by OnClickButtonEvent or by the skip button.
	/// </summary>
	private GameObject waitClickButton;
	/// <summary>
	/// Adds the pointer effect to the copied button. For a top-left pivot, (0, 1), the pointer
	/// moves to the centre: a 100 x 60 sprite shifts it by (+50, -30). The halves use integer
	/// division, so a width of 101 still gives 50.
	/// </summary>
	void CreateButtonArrow()
	{
		GameObject go = NGUITools.AddChild(waitClickButton, Fx_Tutorial_PointerRes);
		UISprite sprite = waitClickButton.GetComponent<UISprite> ();
		if (sprite != null) {
			if(sprite.pivotOffset ==  new Vector2(0.0f, 1.0f)){ 
				go.transform.localPosition = go.transform.localPosition + new Vector3((float)(sprite.width/2), (float)(-sprite.height/2), 0);
			}
		} else {
			UISlicedSprite slicedSprite = waitClickButton.GetComponent<UISlicedSprite> ();
			if(slicedSprite != null && slicedSprite.pivotOffset == new Vector2(0.0f, 1.0f)){ 
				go.transform.localPosition = go.transform.localPosition + new Vector3((float)(slicedSprite.width/2), (float)(-slicedSprite.height/2), 0);
			}
		}
	}

	/// <summary>
	/// Resumes first, then goes back to the state saved in ButtonClick if it differs: a saved false
	/// gives BattleActive(true) and then BattleActive(false).
	/// </summary>
	void OnClickButtonEvent()
	{
		Destroy(waitClickButton.gameObject);
		_sprite_BlindPanel.gameObject.SetActive (false);
		BattleActive (true);
		if (_saveBattleActive != _currentBattleActive) {
			BattleActive (_saveBattleActive);
		}
		NextPlay ();
	}

	private GameObject _touchObjEffect;
	/// <summary>
	/// Turns auto play off in both managers, pauses the battle, and puts a nearly transparent blind
	/// panel over the screen. A pointer effect sits over the world object named TargetUIName, and
	/// that object gets a TutorialTouchObject component.
	/// </summary>
	void TouchObject()
	{
		QuestManager.Instance.IsAuto = false;
		TownBattleManager.Instance.IsAuto = false;

		BattleActive(false);
		_sprite_BlindPanel.gameObject.SetActive(true);
		_sprite_BlindPanel.alpha = 0.01f;
		
		GameObject targetObj = GameObject.Find(_curData.TargetUIName);
		if(targetObj)
		{
			_touchObjEffect = NGUITools.AddChild(_buttonPanel.gameObject, Fx_Tutorial_PointerRes);
			
			Camera targetCamera = Camera.main;
			Camera uiCamera = NGUITools.FindCameraForLayer(_touchObjEffect.layer);
			// Maps the target's world position through the main camera's viewport into the UI
			// camera's world space; z is zeroed so the pointer lies on the UI plane.
			Vector3 pos = uiCamera.ViewportToWorldPoint(targetCamera.WorldToViewportPoint(targetObj.transform.position));
			pos.z = 0;
			_touchObjEffect.transform.position = pos;
			targetObj.AddComponent<TutorialTouchObject>();
		}
	}

	/// <summary>
	/// Undoes TouchObject: auto play is turned back on, the battle resumes and the blind panel gets
	/// its full alpha back for later rows, then the chain moves on.
	/// </summary>
	public void OnClickTouchObject()
	{
		if (_touchObjEffect != null) {
			Destroy(_touchObjEffect);
		}
		QuestManager.Instance.IsAuto = true;
		TownBattleManager.Instance.IsAuto = true;
		BattleActive (true);
		_sprite_BlindPanel.gameObject.SetActive (false);
		_sprite_BlindPanel.alpha = 1f;
		NextPlay ();
	}

	/// <summary>
	/// Walks _hideObjList and re-enables and removes each object whose name is not in the current
	/// row's DisableUI. The index stays put after a removal because the list shifts down. Example:
	/// list [A, B] with DisableUI ["B"] shows and drops A and keeps B hidden. Null entries, or a
	/// null DisableUI, are stepped over and restore nothing.
	/// </summary>
	void ShowUI()
	{
		if (_curData != null) {
			int i = 0;
			while (i < _hideObjList.Count)
			{
				if(_hideObjList[i] != null && _curData.DisableUI != null) 
				{
					string resultSwap = System.Array.Find(_curData.DisableUI, rsh => rsh.Equals(_hideObjList[i].name));
					if( resultSwap == null )
					{
						_hideObjList[i].SetActive(true);
						_hideObjList.Remove(_hideObjList[i]);
					}
					else
					{
						++i;
					}
				}
				else
				{
					++i;
				}
			}
		}
	}

	/// <summary>
	/// Looks up each DisableUI name and switches the object off. "JoyStickUI" is found globally;
	/// other names are searched under the town battle UI for group 0 and under the quest UI for any
	/// other group. Each object found is appended to _hideObjList.
	/// </summary>
	void HideUI()
	{
		if( _curData != null )
		{
			for(int i=0; i<_curData.DisableUI.Length; ++i)
			{
				GameObject obj = null;
				if(ScenarioIdx == 0) {
					if(_curData.DisableUI[i].Equals("JoyStickUI")) {
						obj = GameObject.Find("JoyStickUI");
					} else if(TownBattleUI.Instance) obj = SystemUtil.FindChild(TownBattleUI.Instance.gameObject.transform, _curData.DisableUI[i]);
				} else {
					if(_curData.DisableUI[i].Equals("JoyStickUI")) {
						obj = GameObject.Find("JoyStickUI");
					} else if(AdvQuestUI.Instance) {
						// This button is looked up under the quest UI's joystick skill object
						// instead of its root.
						if(_curData.DisableUI[i].Equals("AutoMemberChanege_btn")) {
							obj = SystemUtil.FindChild(AdvQuestUI.Instance._joystickSkillObj.transform, _curData.DisableUI[i]);
						} else {
							obj = SystemUtil.FindChild(AdvQuestUI.Instance.gameObject.transform, _curData.DisableUI[i]);	
						}
					}
				}
				if(obj) {
					obj.SetActive(false);
					_hideObjList.Add(obj);
				}
			}
		}
	}

	/// <summary>
	/// Plays the row's camera clip on the current group's manager and polls every 0.1 s until it
	/// ends. The chain advances only if neither the button panel nor the blind panel is active in
	/// the hierarchy.
	/// </summary>
	IEnumerator PlayBattleCamera()
	{
		if (_curData != null) {
			if(_scenarioIdx == 0)
			{
				TownBattleManager.Instance.PlayCameraAni(_curData.ClipName);
				while (TownBattleManager.Instance.IsPlayCameraAni()) {
					yield return new WaitForSeconds(0.1f);
				}
			}
			else
			{
				QuestManager.Instance.PlayCameraAni(_curData.ClipName);
				while (QuestManager.Instance.IsPlayCameraAni()) {
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		if (!_buttonPanel.gameObject.activeInHierarchy && !_sprite_BlindPanel.gameObject.activeInHierarchy) {
			NextPlay();
		}
	}

	/// <summary>
	/// Called by the 2x toggle; PlayScene reads the same toggle when a cutscene starts, and
	/// ScenarioTutorialEnd sets it back to false.
	/// </summary>
	public void OnChangeTimeScale()
	{
		if(_toggle_TimeScale.value)
		{
			Time.timeScale = 2f;
		}
		else
		{
			Time.timeScale = 1f;
		}
	}

	public void ShowSkipButton()
	{
		ShowUI ();
		_button_Skip.gameObject.SetActive (true);
	}

	/// <summary>
	/// Ends the tutorial at once from any row. A cutscene row's camera clip plane and label panel
	/// are restored and its scene object switched off before the normal end runs.
	/// </summary>
	public void OnSkilButtonClick()
	{
		if (waitClickButton != null) {
			Destroy(waitClickButton);
		}
		// A running cutscene stops when the object is deactivated, so its view state is restored here.
		if (_curData != null && _curData.ShapeType == ScenarioShapeType.kScenePlay) {
			if (Camera.main != null) Camera.main.farClipPlane = 50;
			_timescaleLabelPanel.SetActive (false);
			SceneOff ();
		}
		ScenarioTutorialEnd ();
		_sprite_BlindPanel.gameObject.SetActive (false);
		RequestMessageUI.Instance.Hide ();
		if (TownBattleUI.Instance != null) TownBattleUI.Instance.Hide();
		if (AdvQuestUI.Instance != null) AdvQuestUI.Instance.Hide();
	}

	public bool IsReplay{ get{ return _isReplay; } }
	/// <summary>
	/// Replays from group selection with _isReplay set, so LoadScene sends no step 0 message and
	/// the end reopens the options UI instead of reporting completion. The flag stays set until
	/// EndReplay is called.
	/// </summary>
	public void Replay()
	{
		_isReplay = true;

		_scenarioIdx = 0;
		_curPlayID = 0;
		ShowSkipButton ();
		PlayStart ();
	}
	public void EndReplay()
	{
		_isReplay = false;
	}
}
