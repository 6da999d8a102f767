/*
 * Runs scripted scenario sequences built from AdvScenarioTableData rows linked by NextScenarioID.
 * PlayStart looks up the starting row for a condition type and the current quest, and uses a
 * PlayerPrefs flag so a row that has been marked is not played from here again. Play shows one row
 * and dispatches on its ShapeType: some rows call NextPlay at once and chain straight into the
 * next row, while others wait for a coroutine or a click handler to call NextPlay. When a row's
 * NextScenarioID is 0, ScenarioTutorialEnd restores hidden widgets and time scale. For
 * kAdventureStart sequences it then starts the battle. _curData, _hideObjList and _scenarioIdx are
 * shared by every step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdvScenarioUI : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it points at whichever instance woke last.
	/// </summary>
	public static AdvScenarioUI Instance;

	public GameObject _uiObj;
	public GameObject _obj_TitleBG;
	public UILabel _label_Title;
	public UILabel _label_TitleSubTitle;
	public UILabel _label_SubTitle;
	public UISprite _sprite_BlindPanel;

	public GameObject _dialogObj;
	public UILabel _label_Dialog_Text_Left;
	public UILabel _label_Dialog_Text_Right;
	public GameObject _leftNameObj;
	public UILabel _label_LeftName;
	public UISprite _sprite_LeftImg;
	public GameObject	_rightNameObj;
	public UILabel _label_RightName;
	public UISprite _sprite_RightImg;
	
	private const int kGroup0_StartID = 100001;
	private const int kGroup1_StartID = 200001;

	/// <summary>
	/// Shown or hidden by kShowPlayCharacter and kHidePlayCharacter rows; those rows do nothing
	/// while it is null.
	/// </summary>
	private GameObject chrDummy;

    /// <summary>
    /// Set from the row's ScenarioGroup in LoadScene. A value of 0 makes BattleActive drive
    /// TownBattleManager and makes HideUI search under TownBattleUI. A value of 1 makes
    /// BattleActive drive QuestManager. Any other value searches AdvQuestUI in HideUI but leaves
    /// BattleActive doing nothing beyond recording the flag.
    /// </summary>
    private int _scenarioIdx;
    public int ScenarioIdx
    {
        get { return _scenarioIdx; }
        set { _scenarioIdx = value; }
    }

	private int _curPlayID;

	/// <summary>
	/// Widgets that HideUI deactivated. ShowUI re-enables entries without removing them, so a
	/// widget hidden by several rows can be listed more than once until ScenarioTutorialEnd
	/// re-enables and clears them all.
	/// </summary>
	private List<GameObject> _hideObjList = new List<GameObject>();
	private AdvScenarioTableData _curData;
	private DialogueTableData _curDialogData;

	/// <summary>
	/// Set true when PlayStart begins a sequence, and false in ScenarioTutorialEnd.
	/// </summary>
	public bool _isScenarioTutorialPlay;
	public bool _currentBattleActive;
	/// <summary>
	/// Compared with _currentBattleActive in OnClickButtonEvent to put the battle back into this
	/// state.
	/// </summary>
	private bool _saveBattleActive;

	public GameObject Fx_Tutorial_PointerRes;
	
	public GameObject	_timescaleLabelPanel;
	public UILabel		_staticLabel_TimeScale;
	public UILabel		_staticLabel_TimeScale2;
	public UIToggle		_toggle_TimeScale;
	public UIButton		_button_Skip;

	private bool isFirst = false;
	
	/// <summary>
	/// The object deactivates itself here, so Start only runs the first time Play or PlayStart
	/// activates it.
	/// </summary>
	void Awake()
	{
		Instance = this;
		
		DontDestroyOnLoad(gameObject);
		gameObject.SetActive(false);

		_timescaleLabelPanel.SetActive(false);
		
		_button_Skip.gameObject.SetActive(false);

		_obj_TitleBG.SetActive(false);
		_label_Title.gameObject.SetActive(false);
		_label_SubTitle.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{
		_uiObj.SetActive(true);
		
		// The camera lookup runs once. If no enabled camera is named "UI Camera2", UIStretch keeps
		// whatever camera it already had.
		if(!isFirst)
		{
			 //카메라가 없다..
			isFirst = true;
			Camera[] cams = Camera.allCameras;
			for(int i=0;i<cams.Length;i++)
			{
				if(cams[i].name.Equals("UI Camera2"))
				{
					GetComponent<UIStretch>().uiCamera = cams[i];
					break;
				}
			}
		}
	}

	/// <summary>
	/// Only kAdventureStart falls back to QuestManager.StartBattleFromScenario when nothing plays;
	/// other condition types just return. A kAdventureClear row plays only when adv_clear_index is
	/// above QuestLobbyUI's SaveClearIndex. Otherwise nothing happens at all, not even the battle
	/// start.
	/// </summary>
	public void PlayStart(AdvScenarioConditionType contidionType)
	{
		_staticLabel_TimeScale.text = InGameSystemMessage.GetPropertyFromLanguage("_staticLabel_TimeScale1");
		_staticLabel_TimeScale2.text = InGameSystemMessage.GetPropertyFromLanguage("_staticLabel_TimeScale1");
		// Cancels title, subtitle or scene coroutines from an earlier run so they cannot call
		// NextPlay into the new sequence.
		StopAllCoroutines();
		if(_obj_TitleBG != null) _obj_TitleBG.SetActive(false);
		if(_label_Title != null) _label_Title.gameObject.SetActive(false);
		if(_label_SubTitle != null) _label_SubTitle.gameObject.SetActive(false);

		_curData = null;
		_curPlayID = AdvScenarioTable.GetStartID(contidionType, QuestManager.Instance._currentQuestIdx);
		if(_curPlayID != 0)
		{
			AdvScenarioTableData data = Table<AdvScenarioTableData>.GetProperty(_curPlayID);
			if(data != null)
			{
				if(data.ConditionType == AdvScenarioConditionType.kAdventureClear)
				{
					if(UserInfo.Instance.UserInfoData.adv_clear_index > QuestLobbyUI.Instance.SaveClearIndex)
					{
						// The key joins the row ID and the enum name of its condition. For
						// example, row 100001 with kAdventureStart reads
						// "ShowAdvScenario_100001_kAdventureStart".
						int viewCheck = PlayerPrefs.GetInt(string.Format("ShowAdvScenario_{0}_{1}",data.ID, data.ConditionType.ToString()), 0);
						if(viewCheck == 0)
						{
							// The flag is written and saved before Play, so skipping or quitting
							// mid-sequence still counts as seen.
							PlayerPrefs.SetInt(string.Format("ShowAdvScenario_{0}_{1}",data.ID, data.ConditionType.ToString()), 1);
							PlayerPrefs.Save();
							Play(_curPlayID);
							ShowSkipButton();
							gameObject.SetActive(true);
							_isScenarioTutorialPlay = true;
						}
						else
						{
							if(contidionType == AdvScenarioConditionType.kAdventureStart)
							{
								QuestManager.Instance.StartBattleFromScenario();
							}
						}
					}
				}
				else
				{
					int viewCheck = PlayerPrefs.GetInt(string.Format("ShowAdvScenario_{0}_{1}",data.ID, data.ConditionType.ToString()), 0);
					if(viewCheck == 0)
					{
						PlayerPrefs.SetInt(string.Format("ShowAdvScenario_{0}_{1}",data.ID, data.ConditionType.ToString()), 1);
						PlayerPrefs.Save();
						Play(_curPlayID);
						ShowSkipButton();
						gameObject.SetActive(true);
						_isScenarioTutorialPlay = true;
					}
					else
					{
						if(contidionType == AdvScenarioConditionType.kAdventureStart)
						{
							QuestManager.Instance.StartBattleFromScenario();
						}
					}
				}
			}
			else
			{
				if(contidionType == AdvScenarioConditionType.kAdventureStart)
				{
					QuestManager.Instance.StartBattleFromScenario();
				}
			}
			
		}
		else
		{
			if(contidionType == AdvScenarioConditionType.kAdventureStart)
			{
				QuestManager.Instance.StartBattleFromScenario();
			}
		}
	}

	/// <summary>
	/// Rows that call NextPlay here recurse into Play for the next row, so a run of instant rows
	/// (subtitle, auto, scene off, BGM, show/hide character) is processed in one call chain. Other
	/// rows wait: title text and scene play continue from coroutines, dialogue from OnDialogClick,
	/// and touch rows from OnClickTouchObject. Unknown IDs (null row) leave _curData and the screen
	/// unchanged.
	/// </summary>
	public void Play(int table_id)
	{
		gameObject.SetActive(true);
		AdvScenarioTableData data = Table<AdvScenarioTableData>.GetProperty(table_id);
		if(data != null)
		{
			_curData = data;
			
			_sprite_BlindPanel.gameObject.SetActive(_curData.BlindPanel);
			_dialogObj.SetActive(false);

			// Shows again any widgets hidden by the previous step that this row does not disable;
			// HideUI then hides this row's list, after the switch for kLoadScene rows.
			ShowUI();
			if(data.ShapeType != ScenarioShapeType.kLoadScene) HideUI();

			AdvQuestUI.Instance.StopPlayTimeCheck();
			
			// 0 means the row has no request message; RequestMessageUI is hidden again by the next
			// NextPlay.
			if(_curData.RequestMessageID != 0)
			{
				RequestMessageTableData messageTable = Table<RequestMessageTableData>.GetProperty(_curData.RequestMessageID);
				if(messageTable != null)
				{
					RequestMessageUI.Instance.Show(messageTable);
				}
			}
			
			switch(data.ShapeType)
			{
			case ScenarioShapeType.kLoadScene :
				LoadScene();
				break;
			case ScenarioShapeType.kTitleTextPlay :
				TitleTextPlay();
				break;
			case ScenarioShapeType.kSubTitleTextPlay :
				// The subtitle coroutine keeps running on its own while the following rows play.
				SubTitleTextPlay();
				NextPlay();
				break;
			case ScenarioShapeType.kDialogue :
				PushDialog();
				break;
			case ScenarioShapeType.kScenePlay :
				StartCoroutine(PlayScene(_curData.ScenePlayName));
				break;
			case ScenarioShapeType.kCameraAnimation :
				StartCoroutine("PlayBattleCamera");
				break;
			case ScenarioShapeType.kButton :
				ButtonClick();
				break;
			case ScenarioShapeType.kAutoPlay :
				AutoPlay();
				NextPlay();
				break;
			case ScenarioShapeType.kSceneOff :
				SceneOff();
				NextPlay();
				break;
			case ScenarioShapeType.kPlayBGM :
				SoundManager.Instance.PlayMusic(_curData.ScenePlayName);
				NextPlay();
				break;
			case ScenarioShapeType.kShowPlayCharacter :
				if(chrDummy != null)
				{
					chrDummy.SetActive(true);
				}
				NextPlay();
				break;
			case ScenarioShapeType.kHidePlayCharacter :
				if(chrDummy != null)
				{
					chrDummy.SetActive(false);
				}
				NextPlay();
				break;
			case ScenarioShapeType.kTouchObject :
				TouchObject();
				break;
			}
			// Runs after LoadScene has updated _scenarioIdx, so the DisableUI names are searched
			// under the UI root of the new group.
			if(data.ShapeType == ScenarioShapeType.kLoadScene) HideUI();
		}
	}

	/// <summary>
	/// Setting the main camera's far clip plane to 0 keeps it from drawing the world while the
	/// tutorial scene's Root animation plays. The plane is restored to 30 afterwards. The wait uses
	/// scaled time, so at 2x it finishes in half the real time. If the scene or its Root child is
	/// missing, it skips straight to the cleanup and NextPlay.
	/// </summary>
	private IEnumerator PlayScene(string playSceneName)
	{
		Camera mainCam = Camera.main;
		mainCam.farClipPlane = 0.0f;
		_timescaleLabelPanel.SetActive(true);
		//배수 처리
		if(_toggle_TimeScale.value)
		{
			Time.timeScale = 2.0f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}

		Animation ani = null;
		GameObject obj = TutorialSceneManager.Instance.GetSceneFromName(playSceneName);
		if(obj != null)
		{
			obj.SetActive(true);
			GameObject aniRoot = SystemUtil.FindChild(obj.transform, "Root");
			if(aniRoot != null)
			{
				ani = aniRoot.GetComponent<Animation>();
				ani.Play();
				//연출 종료체크.
				while(ani.isPlaying)
				{
					yield return new WaitForSeconds(0.01f);
				}
			}
		}
		
		mainCam.farClipPlane = 30.0f;
		
		_timescaleLabelPanel.SetActive(false);
		// Resets the speed-up so later gameplay runs at normal speed even if the toggle is still
		// on.
		Time.timeScale = 1.0f;
		NextPlay();
		
		yield break;
	}

	/// <summary>
	/// Deactivates the tutorial scene named by the current row's ScenePlayName, the same name
	/// PlayScene used to show it.
	/// </summary>
	private void SceneOff()
	{
		if(_curData != null)
		{
			GameObject obj = TutorialSceneManager.Instance.GetSceneFromName(_curData.ScenePlayName);
			if(obj != null)
			{
				obj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Deactivating the object also stops this component's running coroutines. The kAdventureStart
	/// check uses _curData, which is the last row played, so that row's ConditionType decides
	/// whether the battle is started.
	/// </summary>
	private void ScenarioTutorialEnd()
	{
		gameObject.SetActive(false);
		//배수재지정.
		Time.timeScale = 1.0f;
		_toggle_TimeScale.value = false;
		
		for(int i=0;i<_hideObjList.Count;i++)
		{
			_hideObjList[i].SetActive(true);
		}
		_hideObjList.Clear();
		
		_isScenarioTutorialPlay = false;
		
		//종료시점에 보내버린다.
		if(_curData != null &&_curData.ConditionType == AdvScenarioConditionType.kAdventureStart)
		{
			QuestManager.Instance.StartBattleFromScenario();
		}
	}

	/// <summary>
	/// Does nothing while _curData is null. Otherwise, a NextScenarioID of 0 ends the sequence;
	/// e.g. a row whose next ID is 0 goes straight to ScenarioTutorialEnd.
	/// </summary>
	public void NextPlay()
	{
		RequestMessageUI.Instance.Hide();

		if(_curData != null)
		{
			if(_curData.NextScenarioID == 0)
			{
				ScenarioTutorialEnd();
			}
			else
			{
				Play(_curData.NextScenarioID);
			}
		}
	}

	/// <summary>
	/// Hides both battle UIs, puts the town and quest managers into idle, clears monsters, heroes
	/// and characters, and ends the current battle. Play hides this row's widgets only after this
	/// runs.
	/// </summary>
	private void LoadScene()
	{
		if(_curData != null)
		{
            _scenarioIdx = _curData.ScenarioGroup;

			if(TownBattleUI.Instance)
			{
				TownBattleUI.Instance.Hide();
			}
			
			if(AdvQuestUI.Instance)
			{
				AdvQuestUI.Instance.Hide();
			}
			
			TownBattleManager.Instance.State = TownBattleState.kIdle;
			QuestManager.Instance.SetQuestState (QuestState.kIdle);
			QuestManager.Instance.ClearAppearMonsterList();
			PlayerManager.Instance.ClearHero();
			CharacterManager.Instance.ClearCharacter();
			BattleManager.Instance.EndBattle();
		}
	}

	private void AutoPlay()
	{

	}

	/// <summary>
	/// false pauses and true resumes the battle for the group in _scenarioIdx. While the town
	/// battle is in kWaitStart or the quest is in kWaitLoading, pausing is skipped. Resuming in
	/// those states starts the tutorial battle or adventure instead of switching characters to
	/// idle.
	/// </summary>
	private void BattleActive(bool flag)
	{
		_currentBattleActive = flag;

		//마을인지 모험인지 체크해야함.
		if(_scenarioIdx == 0) //마을
		{
			if(flag)
			{
				if(TownBattleManager.Instance.State == TownBattleState.kWaitStart)
				{
					TownBattleManager.Instance.ScenarioTutorialPlayStart();
				}
				else
				{
					TownBattleManager.Instance.State = TownBattleState.kPlaying;
					CharacterManager.Instance.SetAllCharacterState( CharacterStateType.eIdle );
				}
			}
			else
			{
				//wait상태에서는 배틀 중지 안된다.
				if(TownBattleManager.Instance.State != TownBattleState.kWaitStart)
				{
					TownBattleManager.Instance.State = TownBattleState.kPause;
					CharacterManager.Instance.SetAllMoveStop();
					CharacterManager.Instance.SetAllCharacterState ( CharacterStateType.eWait );
				}
			}
		}
		else if(_scenarioIdx == 1) //모험
		{
			if(flag)
			{
				if(QuestManager.Instance.GetQuestState() == QuestState.kWaitLoading)
				{
					QuestManager.Instance.StartTutorialAdventure(0);
				}
				else
				{
					//kSkill 상태에서 튜토리얼 대기되면 스킬 쓰는 상태로 변경해야 정상 적으로 동작한다.
					if(PlayerManager.Instance.GetPlayCharacter () != null &&
					   PlayerManager.Instance.GetPlayCharacter ()._currentState != null &&
					   PlayerManager.Instance.GetPlayCharacter ()._currentState.StateType == CharacterStateType.eSkill)
					{
						// All characters go idle first, then the player is put back into eSkill.
						// Reversing the order would let the bulk reset overwrite the skill state.
						CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eIdle);
						PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eSkill);
					}
					else
					{
						CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eIdle);
					}
				}
			}
			else
			{
				//WaitLoading일때 무빙 스탑 시키면 안된다.
				if( QuestManager.Instance.GetQuestState () != QuestState.kWaitLoading)
				{
					CharacterManager.Instance.SetAllMoveStop();
					CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);
					//기본 상태도 변경.
					PlayerManager.Instance.GetPlayCharacter().SetDefaultState(CharacterStateType.eWait);
				}
			}

		}
	}

	/// <summary>
	/// The title fades in over 1 second, and HideTitleText then holds it for 3 seconds and fades it
	/// out over 0.5 seconds. The sequence advances after about 3.5 seconds of scaled time.
	/// </summary>
	private void TitleTextPlay()
	{
        QuestManager.Instance.StopCameraAni();

		_label_Title.text = _curData.TitleMessage;
		_label_TitleSubTitle.text = _curData.TitleSubMessage;

		_label_Title.gameObject.SetActive (true);
		_label_Title.alpha = 0.01f;
		TweenAlpha ta = UITweener.Begin<TweenAlpha>(_label_Title.gameObject, 1.0f);
		ta.from = 0.01f;
		ta.to = 1.0f;
		
		//타이틀뒤에 배경 처리.
		_obj_TitleBG.SetActive(true);

		StartCoroutine("HideTitleText");
	}

	private IEnumerator HideTitleText()
	{
		yield return new WaitForSeconds(3.0f);

		TweenAlpha ta = UITweener.Begin<TweenAlpha>(_label_Title.gameObject, 0.5f);
		ta.from = 1.0f;
		ta.to = 0.01f;
		
		yield return new WaitForSeconds(0.5f);
		
		_label_Title.gameObject.SetActive(false);
		//타이틀뒤에 배경 처리.
		_obj_TitleBG.SetActive(false);
		NextPlay();
		
		yield break;
	}

	/// <summary>
	/// The label stays hidden for 3 seconds, fades in over 1 second, holds until 6 seconds in, then
	/// fades out over 0.5 seconds and is deactivated. None of this delays the sequence.
	/// </summary>
	private void SubTitleTextPlay()
	{
		_label_SubTitle.text = _curData.TitleMessage;
		_label_SubTitle.gameObject.SetActive (false);
		
		StartCoroutine("HideSubTitleText");
	}
	
	private IEnumerator HideSubTitleText()
	{
		yield return new WaitForSeconds(3.0f);

		_label_SubTitle.gameObject.SetActive (true);
		_label_SubTitle.alpha = 0.01f;
		TweenAlpha ta = UITweener.Begin<TweenAlpha>(_label_SubTitle.gameObject, 1.0f);
		ta.from = 0.01f;
		ta.to = 1.0f;
		
		yield return new WaitForSeconds(3.0f);
		
		ta = UITweener.Begin<TweenAlpha>(_label_SubTitle.gameObject, 0.5f);
		ta.from = 1.0f;
		ta.to = 0.1f;
		
		yield return new WaitForSeconds(0.5f);
		
		_label_SubTitle.gameObject.SetActive(false);
		
		yield break;
	}

	/// <summary>
	/// Pauses the battle and lays out both portraits from the dialogue row. kActive shows the
	/// portrait at full colour with the name and that side's text label. kDeActive shows a portrait
	/// dimmed to 0.7 grey with no name or text, and kHide removes that side. Both labels get the
	/// same line, so it appears only on the active side. Text must hold at least one entry.
	/// </summary>
	private void PushDialog()
	{
		if(_curData != null)
		{
			DialogueTableData dialogData = Table<DialogueTableData>.GetProperty(_curData.DialogueID);
			_curDialogData = dialogData;

			if(dialogData != null)
			{
				_dialogObj.gameObject.SetActive(true);
				
				dialogTextCount = 0;

				BattleActive(false);
				
				_label_Dialog_Text_Left.gameObject.SetActive(false);
				_label_Dialog_Text_Right.gameObject.SetActive(false);

				switch(dialogData.LeftCondition)
				{
				case DialogueImageConditionType.kHide:
					_sprite_LeftImg.gameObject.SetActive(false);
					_leftNameObj.SetActive(false);
					break;
				case DialogueImageConditionType.kActive:
					_sprite_LeftImg.gameObject.SetActive(true);
					_sprite_LeftImg.width	= dialogData.LeftWidth;
					_sprite_LeftImg.height	= dialogData.LeftHeight;
					
					_leftNameObj.SetActive(true);
					_label_LeftName.text = dialogData.Name;
					_sprite_LeftImg.spriteName = dialogData.LeftImage;
					_sprite_LeftImg.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					_label_Dialog_Text_Left.gameObject.SetActive(true);
					break;
				case DialogueImageConditionType.kDeActive:
					_sprite_LeftImg.gameObject.SetActive(true);
					_sprite_LeftImg.width	= dialogData.LeftWidth;
					_sprite_LeftImg.height	= dialogData.LeftHeight;
					_sprite_LeftImg.color	= new Color(0.7f, 0.7f, 0.7f, 1.0f);
					_leftNameObj.SetActive(false);
					break;
				}

				switch(dialogData.RightCondition)
				{
				case DialogueImageConditionType.kHide:
					_sprite_RightImg.gameObject.SetActive(false);
					_rightNameObj.SetActive(false);
					break;
				case DialogueImageConditionType.kActive:
					_sprite_RightImg.gameObject.SetActive(true);
					_sprite_RightImg.width	= dialogData.RightWidth;
					_sprite_RightImg.height	= dialogData.RightHeight;
					_rightNameObj.SetActive(true);
					_label_RightName.text = dialogData.Name;
					_sprite_RightImg.spriteName = dialogData.RightImage;
					_sprite_RightImg.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					_label_Dialog_Text_Right.gameObject.SetActive(true);
					break;
				case DialogueImageConditionType.kDeActive:
					_sprite_RightImg.gameObject.SetActive(true);
					_sprite_RightImg.width	= dialogData.RightWidth;
					_sprite_RightImg.height	= dialogData.RightHeight;
					_sprite_RightImg.spriteName = dialogData.RightImage;
					_sprite_RightImg.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
					_rightNameObj.SetActive(false);
					break;
				}
				
				_label_Dialog_Text_Left.text = dialogData.Text[dialogTextCount];
				_label_Dialog_Text_Right.text = dialogData.Text[dialogTextCount];
			}
		}
	}

	/// <summary>
	/// Each click advances one line until the count reaches Step. For example, with Step 3, clicks
	/// one and two show Text[1] and Text[2], and the third closes the dialogue and moves to the
	/// next row. Text therefore needs at least Step entries. With no current row, the dialogue is
	/// closed and the battle resumed instead.
	/// </summary>
	private void OnDialogClick()
	{
		if(_curData!= null)
		{
			dialogTextCount++;
			if(dialogTextCount >= _curDialogData.Step)
			{
				_dialogObj.gameObject.SetActive(false);
				NextPlay();
			}
			else
			{
				_label_Dialog_Text_Left.text = _curDialogData.Text[dialogTextCount];
				_label_Dialog_Text_Right.text = _curDialogData.Text[dialogTextCount];
			}
		}
		else
		{
			_dialogObj.gameObject.SetActive(false);
			BattleActive(true);

		}
	}

	private void ButtonClick()
	{
	}

	/// <summary>
	/// Parents the pointer effect to waitClickButton. When the button's sprite is pivoted top-left
	/// (pivotOffset (0,1)), the effect is moved by half the width right and half the height down to
	/// centre it. For a 200×80 sprite that is (+100, -40); integer division turns a width of 201
	/// into 100. UISlicedSprite is checked only when there is no UISprite.
	/// </summary>
	private void CreateButtonArrow()
	{
		GameObject obj = NGUITools.AddChild(waitClickButton, Fx_Tutorial_PointerRes);
		UISprite sprite = waitClickButton.GetComponent<UISprite>();
		if(sprite != null)
		{
			if(sprite.pivotOffset == new Vector2(0.0f, 1.0f))
			{
				obj.transform.localPosition += new Vector3((float)(sprite.width/2), (float)(-sprite.height/2), 0.0f);
			}
		}
		else
		{
			UISlicedSprite sprite2 = waitClickButton.GetComponent<UISlicedSprite>();
			if(sprite2 != null)
			{
				if(sprite2.pivotOffset == new Vector2(0.0f, 1.0f))
				{
					obj.transform.localPosition += new Vector3((float)(sprite2.width/2), (float)(-sprite2.height/2), 0.0f);
				}
			}
		}
	}

	private GameObject waitClickButton;
	/// <summary>
	/// Index into the current dialogue's Text; reset to 0 by PushDialog.
	/// </summary>
	private int dialogTextCount = 0;

	/// <summary>
	/// After BattleActive(true), _currentBattleActive is true. The follow-up call therefore only
	/// fires when _saveBattleActive is false, pausing the battle again.
	/// </summary>
	private void OnClickButtonEvent()
	{
		Destroy(waitClickButton.gameObject);
		_sprite_BlindPanel.gameObject.SetActive(false);
		BattleActive(true);
		//배틀상태를 돌려놓지 않으므로, 시나리오에서 상태 변경하는 액션이 도중에 발생했을 때를 대비하여
		//배틀상태를 혼자 돌려놔본다.
		if(_saveBattleActive != _currentBattleActive)
		{
			BattleActive(_saveBattleActive);
		}
		NextPlay();
	}

	private GameObject _touchObjEffect;

	private void TouchObject()
	{
	}

	/// <summary>
	/// Turns auto mode on for both quest and town battles, resumes the battle, and hides the blind
	/// panel, resetting its alpha to 1 before advancing.
	/// </summary>
	public void OnClickTouchObject()
	{
		if(_touchObjEffect != null)
		{
			Destroy(_touchObjEffect);
		}

		QuestManager.Instance.IsAuto = true;
		TownBattleManager.Instance.IsAuto = true;

		BattleActive(true);
		_sprite_BlindPanel.gameObject.SetActive(false);
		_sprite_BlindPanel.alpha = 1.0f;
		NextPlay();
	}

	/// <summary>
	/// Re-enables every recorded widget whose name is not in the current row's DisableUI. When
	/// DisableUI is null, all of them come back. Names are matched exactly against GameObject.name.
	/// </summary>
	private void ShowUI()
	{
		if(_curData!=null)
		{
			for(int i=0; i<_hideObjList.Count; ++i)
			{
				// Array.Find returns null when no entry matches, which is what marks the widget as
				// allowed to show.
				string findStr = _curData.DisableUI == null ? null : System.Array.Find(_curData.DisableUI, (rsh)=>{ return rsh.Equals(_hideObjList[i].name); } );
				if(findStr == null)
				{
					_hideObjList[i].SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Each DisableUI entry is looked up by child name under TownBattleUI when ScenarioIdx is 0 and
	/// under AdvQuestUI otherwise. Names that are not found are skipped. Found widgets are
	/// deactivated and recorded for ShowUI and ScenarioTutorialEnd.
	/// </summary>
	private void HideUI()
	{
		if(_curData!=null)
		{
			if(_curData.DisableUI == null)return;
			for(int i=0;i<_curData.DisableUI.Length;i++)
			{
				GameObject obj = null;
				if(ScenarioIdx == 0)
				{
					obj = SystemUtil.FindChild(TownBattleUI.Instance.gameObject.transform, _curData.DisableUI[i]);
				}
				else
				{
					obj = SystemUtil.FindChild(AdvQuestUI.Instance.gameObject.transform, _curData.DisableUI[i]);
				}
				if(obj)
				{
					obj.gameObject.SetActive(false);
					_hideObjList.Add(obj);
				}
			}
		}
	}

	private IEnumerator PlayBattleCamera()
	{
		yield break;
	}

	/// <summary>
	/// Handler for the speed toggle: 2x when on, 1x when off. PlayScene and ScenarioTutorialEnd
	/// both set it back to 1.
	/// </summary>
	public void OnChangeTimeScale()
	{
		if(_toggle_TimeScale.value)
		{
			Time.timeScale = 2.0f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
	}

	/// <summary>
	/// Calls ShowUI before revealing the skip button; PlayStart calls it right after Play.
	/// </summary>
	public void ShowSkipButton()
	{
		ShowUI();
		_button_Skip.gameObject.SetActive(true);
	}

	/// <summary>
	/// Ends the sequence through ScenarioTutorialEnd, which also starts the battle for
	/// kAdventureStart. It then clears what a half-finished row may have left behind. The far clip
	/// plane is restored only if PlayScene left it at 0.
	/// </summary>
	public void OnSkilButtonClick()
	{
		//시나리오 종료시키자..
		ScenarioTutorialEnd();
		_sprite_BlindPanel.gameObject.SetActive(false);
		StopAllCoroutines();
		if(Camera.main != null && Camera.main.farClipPlane == 0.0f) Camera.main.farClipPlane = 30.0f;
		RequestMessageUI.Instance.Hide();
	}

}
