/*
 * Runs the in-battle HUD for the PvP arena. Skill and base-attack buttons forward to
 * PlayerManager, and the party hero slots swap which hero the player controls. The rank list is
 * rebuilt from PvpArenaManager's user table, sorted by score, with the local user split out into
 * its own slot. A single static Instance is registered by the first Awake, which hides the object
 * until Show localizes the labels, resets the rank slots and syncs the joystick toggle. Update
 * polls PvpArenaManager's ready state each frame to switch the wait labels and slide the countdown
 * panel. Leaving goes from OnClickBackButton's confirmation box to OnExitPvpArena, which notifies
 * the server and returns to town through GoBack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvpArenaBattleUI : MonoBehaviour {
	public const int kPvpArenaMaxUser = 7;

	/// <summary>
	/// Set only by the first instance to run Awake; later instances leave it alone. SetRetarget and
	/// ClearTarget read the rank list through this field rather than through their own instance.
	/// </summary>
	public static PvpArenaBattleUI Instance;
	
	public GameObject _uiObj;

    [Header("SkillButton")]
    public GameObject _skillButtonObj;
	public SkillButton[] _skillButton; // 스킬버튼
	// Joystick 조작성일 때 사용하는 스킬 버튼
	public GameObject _joystickSkillObj;
	public SkillButton[] _joystickSkillButton; // 스킬버튼
	
	public UILabel _label_nowRankView;
	
	public GameObject _nowRankObj;
	public UILabel _label_nowRank;
	
	public PartyHeroSlot[] _partyHeroSlot;
	
	public UILabel _label_CountDownTime;

    public PvpArenaPlayerSlot _arenaBattleRankListPlayer;
    public PvpArenaPlayerSlot[] _arenaBattleRankList;

    public UILabel _label_Join_Other_User_Id;
	
	public UILabel _label_Last_Time;

    public UILabel _label_Battle_Wait;

    public UILabel _label_Wait_Explain;
    public GameObject _obj_Wait_Explain;

    /// <summary>
    /// Moved between two positions by MoveCountDownPanel and ResetCountDownPanel, together with
    /// _label_CountDownTime.
    /// </summary>
    public GameObject _objCountDown; // 전체 window

	// Potion Buff
	public GameObject _positionBuffToolTip;
	public GameObject _prefabBuffToolTip;
	public BattleBuffToolTip _battleBuffToolTipUI;
    /// <summary>
    /// The buff effect created by SetCreateBuff; RemoveBuffObject destroys it before each new one
    /// is made, so at most one is created at a time.
    /// </summary>
    private GameObject _buffObject;

    /// <summary>
    /// Read by SetPartyHeroSlotPosition to choose a slot layout; ResponUpdateHeroSlot sets it back
    /// to 0.
    /// </summary>
    private int _selectHeroIdx;
    /// <summary>
    /// Makes Show call Localization only on its first call.
    /// </summary>
    private bool _isFirstShow = true;
    
    /// <summary>
    /// The party slot used by OnClickAutoChange; with the value 1 it is the second slot, next to
    /// the main hero in slot 0.
    /// </summary>
    private int quickChangeSlotNum = 1;

    public UIPanel _panel_KillAssist;
    public UISprite _sprite_Attacker;
    public UISprite _sprite_Target;

    public UILabel _label_KillAssist;
    public Animation _ani_CountDown;

    /// <summary>
    /// Becomes true at the end of Show and false in Hide, so it follows this UI's visibility.
    /// </summary>
    private bool _isShowUI = false;
    public bool IsShowUI
    {
        get { return _isShowUI; }
    }

    /// <summary>
    /// Scratch lists shared by UpdateKillCount and UpdateBattleRankList, which clear and refill
    /// them on every call. otherUserRankList[i] holds the position of otherUserList[i] in the
    /// score-sorted arenaList.
    /// </summary>
    public List<PAUserHeroInfo> arenaList = new List<PAUserHeroInfo>();
    public List<PAUserHeroInfo> otherUserList = new List<PAUserHeroInfo>();
    public List<int> otherUserRankList = new List<int>();
    public UISprite _sprite_Attacker_TransGuard;
    public UISprite _sprite_Target_TransGuard;

    public UISprite _spr_joyChange;
    public UILabel _label_joyChange;

    /// <summary>
    /// Only the first instance registers itself. Hide deactivates the object, so the HUD stays
    /// hidden until Show is called; Hide also hides the joystick and the simple chat when those
    /// managers exist.
    /// </summary>
    void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			Hide();
		}
	}
	
	/// <summary>
	/// Runs the first time the object is active, which follows a Show because Awake hid it. It
	/// turns on the inner UI root and hides the join notice.
	/// </summary>
	void Start()
	{
		_uiObj.SetActive(true);
		
		if(_label_Join_Other_User_Id.gameObject.activeSelf)
			_label_Join_Other_User_Id.gameObject.SetActive(false);
		
	}
	
	/// <summary>
	/// Fills the static labels from InGameMessageTable. The wait-explain text is a format string
	/// whose placeholder gets the Note of the ArenaStartUserCount row in GlobalTableData.
	/// </summary>
	void Localization()
	{
        if (_label_Battle_Wait != null)
        {
            _label_Battle_Wait.text = InGameMessageTable.GetPropertyFromLanguage("PvpArenaUI_label_Battle_Wait");
        }
        
		if (_label_nowRankView != null)
		{
			_label_nowRankView.text = InGameMessageTable.GetPropertyFromLanguage("txt_ArenaNowRankView");
		}
        
        if (_label_nowRank != null)
        {
            _label_nowRank.text = InGameMessageTable.GetPropertyFromLanguage("txt_ArenaNowRank");
        }

        if (_label_Wait_Explain != null)
        {
            _label_Wait_Explain.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("PvpArena_label_Wait_Explain"), Table<GlobalTableData>.GetProperty("ArenaStartUserCount").Note);
        }
	}

    /// <summary>
    /// Polled every frame. It handles Escape as a back button and switches the pre-battle labels
    /// from PvpArenaManager's ready state.
    /// </summary>
    void Update()
	{
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape counts only when no tutorial is visible, no scenario tutorial is playing and
            // the result screen is not active in the hierarchy.
            if ((TutorialUI.Instance == null || !TutorialUI.Instance.gameObject.activeSelf) && ScenarioTutorialManager.Instance._isScenarioTutorialPlay == false)
            {
                if( PvpArenaResultUI.Instance == null || (PvpArenaResultUI.Instance != null && PvpArenaResultUI.Instance.gameObject.activeInHierarchy == false) )
                {
                    OnClickBackButton();
                }
            }
        }

        // The wait label is shown while is_start is false and hidden once the battle starts. The
        // activeSelf checks avoid calling SetActive when the state already matches.
        if (_label_Battle_Wait != null)
        {
            if(PvpArenaManager.Instance._pvpArenaReady.is_start == true)
            {
                if (_label_Battle_Wait.gameObject.activeSelf)
                    _label_Battle_Wait.gameObject.SetActive(false);
            }
            else
            {
                if (!_label_Battle_Wait.gameObject.activeSelf)
                    _label_Battle_Wait.gameObject.SetActive(true);
            }
        }

        if(_label_Wait_Explain != null && _obj_Wait_Explain != null)
        {
            // This block null-checks _pvpArenaReady before reading is_start, so the explain object
            // is hidden when there is no ready data.
            if (PvpArenaManager.Instance._pvpArenaReady != null && !PvpArenaManager.Instance._pvpArenaReady.is_start)
            {
                if (!_obj_Wait_Explain.gameObject.activeSelf)
                    _obj_Wait_Explain.gameObject.SetActive(true);
            }
            else
            {
                if (_obj_Wait_Explain.gameObject.activeSelf)
                    _obj_Wait_Explain.gameObject.SetActive(false);
            }
        }

        // Called on every frame while the battle has started, so the countdown tweens are issued
        // again each frame toward the same fixed targets.
        if(PvpArenaManager.Instance._pvpArenaReady != null && PvpArenaManager.Instance._pvpArenaReady.is_start)
        {
            MoveCountDownPanel();
        }
	}
	
	/// <summary>
	/// Brings the HUD up for a battle. It localizes once, hides the join notice and every rank slot
	/// until a rank update shows them, creates the buff tooltip if needed, resets the kill panel
	/// and current-rank popup, selects party slot 0, and applies the saved joystick option.
	/// </summary>
	public void Show()
	{
		// 처음에만 문자 적용 나머지는 처음 로딩 하면서 상용언어로 했음
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		gameObject.SetActive(true);
		
		if(_label_Join_Other_User_Id != null && _label_Join_Other_User_Id.gameObject.activeSelf)
			_label_Join_Other_User_Id.gameObject.SetActive(false);
		
		// Rank slots start hidden; UpdateBattleRankList or UpdateKillCount shows only the slots
		// that have a user.
		_arenaBattleRankListPlayer.Hide();
		for(int i=0; i< _arenaBattleRankList.Length; i++)
		{
			_arenaBattleRankList[i].Hide();
		}

		// The tooltip is instantiated from its prefab under _positionBuffToolTip only while no
		// BattleBuffToolTip is assigned. It is created once and reused on later calls.
		if(_battleBuffToolTipUI == null && _positionBuffToolTip != null && _prefabBuffToolTip != null)
		{
			GameObject tempGameOBJ = NGUITools.AddChild(_positionBuffToolTip, _prefabBuffToolTip);
			if(tempGameOBJ != null)
				_battleBuffToolTipUI = tempGameOBJ.GetComponent<BattleBuffToolTip>();	
		}
		
		if(_battleBuffToolTipUI != null)
			_battleBuffToolTipUI.SetPotionBuff(BattleBuffToolTip.BattleType.kArena);
		
		if(_panel_KillAssist.gameObject.activeSelf)
			_panel_KillAssist.gameObject.SetActive(false);

        _partyHeroSlot[0].OnHeroSlotClick();

        if (_nowRankObj.activeSelf)
            _nowRankObj.SetActive(false);

        // Mirrors OnChangeJoystick but without flipping the option, so the toggle's sprite and
        // ON/OFF label match the current setting.
        if (GameOptionsUI.Instance.joystickOption == true)
        {
            JoyStickManager.Instance.Show();
            _spr_joyChange.spriteName = "mark_grade01";
            _label_joyChange.text = "ON";
        }
        else
        {
            JoyStickManager.Instance.Hide();
            _spr_joyChange.spriteName = "mark_grade02";
            _label_joyChange.text = "OFF";
        }
        _isShowUI = true;
    }

	/// <summary>
	/// Besides deactivating the object, this hides the simple chat and the joystick. Each manager
	/// is null-checked, so Hide is safe to call from Awake before they exist.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);
        _isShowUI = false;
        if (ChattingUI.Instance != null)
        {
            ChattingUI.Instance.HideSimpleChat();
        }

        if (JoyStickManager.Instance != null)
        {
            JoyStickManager.Instance.Hide();
        }
	}

	public void OnAllJoinBattle()
	{
		PlayerManager.Instance.AllJoinBattle();
	}

	/// <summary>
	/// Walks the rank slots in order. The first slot flagged IsTarget whose user still has a PvP
	/// character in CharacterManager becomes the player's target. If no slot matches, the current
	/// target is left unchanged.
	/// </summary>
	public void SetRetarget()
	{
		for(int i=0;i<Instance._arenaBattleRankList.Length;i++)
		{
			if(Instance._arenaBattleRankList[i].IsTarget && CharacterManager.Instance.GetPvpCharacter( Instance._arenaBattleRankList[i]._userUID) != null)
			{
				PlayerManager.Instance.GetPlayCharacter()._target = CharacterManager.Instance.GetPvpCharacter( Instance._arenaBattleRankList[i]._userUID);
				return;
			}
		}
	}

    /// <summary>
    /// Clears the selection background on every rank slot, then rebuilds the list so the slots
    /// reflect current data.
    /// </summary>
    public void ClearTarget()
    {
        for (int i = 0; i < Instance._arenaBattleRankList.Length; i++)
        {
            if( Instance._arenaBattleRankList[i] != null )
                Instance._arenaBattleRankList[i].SetSelectBG(false);
        }

        Instance.UpdateBattleRankList();
    }

    /// <summary>
    /// Skill buttons first drop a target that is the player's own character and refresh the rank
    /// list. SetRetarget may then aim at the rank slot flagged as target, and the skill fires only
    /// if the player character is alive.
    /// </summary>
    public void OnSkill1()
    {
        if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null
            && PlayerManager.Instance.GetPlayCharacter()._target == PlayerManager.Instance.GetPlayCharacter())
        {
            PlayerManager.Instance.GetPlayCharacter()._target = null;
            UpdateBattleRankList();
        }

        SetRetarget();
        // Uses UnityEngine.Object's bool conversion, which is false for null and for destroyed
        // objects.
        if (PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() && !PlayerManager.Instance.GetPlayCharacter().IsDead)
        {
            PlayerManager.Instance.UseSkill(1);
        }
    }

    /// <summary>
    /// Same sequence as OnSkill1, firing skill slot 2.
    /// </summary>
    public void OnSkill2()
    {
        if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null
            && PlayerManager.Instance.GetPlayCharacter()._target == PlayerManager.Instance.GetPlayCharacter())
        {
            PlayerManager.Instance.GetPlayCharacter()._target = null;
            UpdateBattleRankList();
        }

        SetRetarget();
        if (PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() && !PlayerManager.Instance.GetPlayCharacter().IsDead)
        {
            PlayerManager.Instance.UseSkill(2);
        }
    }

    /// <summary>
    /// Same sequence as OnSkill1, firing skill slot 3.
    /// </summary>
    public void OnSkill3()
    {
        if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null
            && PlayerManager.Instance.GetPlayCharacter()._target == PlayerManager.Instance.GetPlayCharacter())
        {
            PlayerManager.Instance.GetPlayCharacter()._target = null;
            UpdateBattleRankList();
        }

        SetRetarget();
        if (PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() && !PlayerManager.Instance.GetPlayCharacter().IsDead)
        {
            PlayerManager.Instance.UseSkill(3);
        }
    }

    /// <summary>
    /// Same sequence as OnSkill1, firing skill slot 4.
    /// </summary>
    public void OnSkill4()
    {
        if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null
            && PlayerManager.Instance.GetPlayCharacter()._target == PlayerManager.Instance.GetPlayCharacter())
        {
            PlayerManager.Instance.GetPlayCharacter()._target = null;
            UpdateBattleRankList();
        }

        SetRetarget();
        if (PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() && !PlayerManager.Instance.GetPlayCharacter().IsDead)
        {
            PlayerManager.Instance.UseSkill(4);
        }
    }

	public void OnAccessorySkillClick()
	{
	}

	/// <summary>
	/// Drops a self-target like the skill buttons do, but does not call SetRetarget, so the base
	/// attack keeps whatever target the player already has.
	/// </summary>
	public void OnBaseAttackClick()
	{
        if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null
            && PlayerManager.Instance.GetPlayCharacter()._target == PlayerManager.Instance.GetPlayCharacter() )
        {
            PlayerManager.Instance.GetPlayCharacter()._target = null;
            UpdateBattleRankList();
        }

        if (PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() && !PlayerManager.Instance.GetPlayCharacter().IsDead)
		{
			PlayerManager.Instance.UsePvpBaseAttack();
		}
	}

	/// <summary>
	/// Tears the arena down in a set order. It closes the respawn-wait screen, stops the
	/// player-death coroutine, requests the arena info, clears the heroes, loads the town, closes
	/// the arena socket and finally hides this HUD.
	/// </summary>
	public void GoBack()
	{
		// 대기 화면 Close
		PvpArenaResponUI.Instance.gameObject.SetActive(false);
        PvpArenaManager.Instance.StopPlayerDeadCoroutine();

        // 기존 내 결투하기 리스트에 할당
        PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Info();

		// 캐릭터 정리
		PlayerManager.Instance.ClearHero();

        TownInfo.Instance.LoadTownWithPvpArenaPlay();

        ArenaSocket.Instance.CloseSocket();
        Hide();
    }

	/// <summary>
	/// Like GoBack but loads the town lobby and sends no arena info request or coroutine stop.
	/// </summary>
	public void GoLobby()
	{
		// 캐릭터 정리
		PlayerManager.Instance.ClearHero();
        ArenaSocket.Instance.CloseSocket();

        TownInfo.Instance.LoadTownLobby();
        Hide();
	}
	
    /// <summary>
    /// The back action closes the topmost layer first: open chat, then an active message box. Only
    /// when neither is open does it ask for confirmation; OK calls OnExitPvpArena on this object by
    /// name and Cancel calls StopCancel.
    /// </summary>
    public void OnClickBackButton()
    {
        if (ChattingUI.Instance != null && ChattingUI.Instance.IsShow)
        {
            ChattingUI.Instance.Hide();
            return;
        }

		if (MessageBoxUI.Instance.gameObject.activeInHierarchy )
        {
            MessageBoxUI.Instance.Hide();
			return;
        }

        string strExit = InGameMessageTable.GetPropertyFromLanguage("Scuffle_Text_Exit");

        MessageBoxUI.Instance.PushMessageBox(strExit, gameObject, "OnExitPvpArena", InGameMessageTable.GetPropertyFromLanguage("TownBattleStopOK"), gameObject, "StopCancel", InGameMessageTable.GetPropertyFromLanguage("TownBattleStopCancel"));
    }
	
	/// <summary>
	/// The battle-out message is sent before GoBack closes the arena socket. The result and
	/// battle-start screens are then hidden and PlayerManager's battle flag is cleared.
	/// </summary>
	public void OnExitPvpArena()
	{
        PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Out();

        GoBack();

        if (PvpArenaResultUI.Instance != null && PvpArenaResultUI.Instance.gameObject.activeSelf)
        {
            PvpArenaResultUI.Instance.gameObject.SetActive(false);
        }

        if (BattleStartUI.Instance != null && BattleStartUI.Instance.gameObject.activeSelf)
        {
            BattleStartUI.Instance.gameObject.SetActive(false);
        }

        if (PlayerManager.Instance != null && PlayerManager.Instance._bBattleStart)
        {
            PlayerManager.Instance._bBattleStart = false;
        }
	}

	/// <summary>
	/// Sets Main's left-button flag only while the play character exists and is alive.
	/// </summary>
	void OnPvpArenaBattleMouseDown()
	{
		if(Main.Instance != null && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() && !PlayerManager.Instance.GetPlayCharacter().IsDead)
		{
			Main.Instance.onLeftButtonDown = true;
		}
	}
	
	/// <summary>
	/// Activates the first heroCount slots and deactivates the rest. For example, heroCount 2 with
	/// three slots leaves slots 0 and 1 on and slot 2 off; 0 turns them all off.
	/// </summary>
	public void SetHeroSlotActive(int heroCount)
	{
		for(int i=0; i<_partyHeroSlot.Length; i++)
		{
			if( i < heroCount )
				_partyHeroSlot[i].gameObject.SetActive(true);
			else
				_partyHeroSlot[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Places the first three slots on a fixed row at y -125. Only the x of slot 1 or 2 changes
	/// with _selectHeroIdx: for example, index 1 moves slot 2 to 310 and index 2 moves slot 1 to
	/// 180. Any other index leaves the positions unchanged.
	/// </summary>
	public void SetPartyHeroSlotPosition()
	{
		if( _selectHeroIdx == 0 )
		{				
			if(_partyHeroSlot[0] != null)
				_partyHeroSlot[0].transform.localPosition = new Vector3( 70f, -125f, 0f );
			if(_partyHeroSlot[1] != null)
				_partyHeroSlot[1].transform.localPosition = new Vector3( 190f, -125f, 0f );
			if(_partyHeroSlot[2] != null)
				_partyHeroSlot[2].transform.localPosition = new Vector3( 300f, -125f, 0f );
		}
		
		else if( _selectHeroIdx == 1 )
		{
			if(_partyHeroSlot[0] != null)
				_partyHeroSlot[0].transform.localPosition = new Vector3( 70f, -125f, 0f );
			if(_partyHeroSlot[1] != null)
				_partyHeroSlot[1].transform.localPosition = new Vector3( 190f, -125f, 0f );
			if(_partyHeroSlot[2] != null)
				_partyHeroSlot[2].transform.localPosition = new Vector3( 310f, -125f, 0f );
		}
		
		else if( _selectHeroIdx == 2)
		{
			if(_partyHeroSlot[0] != null)
				_partyHeroSlot[0].transform.localPosition = new Vector3( 70f, -125f, 0f );
			if(_partyHeroSlot[1] != null)
				_partyHeroSlot[1].transform.localPosition = new Vector3( 180f, -125f, 0f );
			if(_partyHeroSlot[2] != null)
				_partyHeroSlot[2].transform.localPosition = new Vector3( 300f, -125f, 0f );
		}
	}
		
	public void HeroSlotEffectHide()
	{
		for(int i = 0; i < _partyHeroSlot.Length; i++)
			_partyHeroSlot[i].HideEffect();
	}

    public void OnClickEvastionButton()
    {
        JoyStickManager.Instance.UseEvastion();
    }

    /// <summary>
    /// Quick change to the hero shown in slot quickChangeSlotNum; nothing happens while that slot
    /// is on cooldown or its hero is dead.
    /// </summary>
    public void OnClickAutoChange()
    {
        if (_partyHeroSlot[quickChangeSlotNum].IsWaitCoolTime() || _partyHeroSlot[quickChangeSlotNum].IsDead)
        {
            return;
        }
        else
        {
            ChangeHeroSlot(_partyHeroSlot[quickChangeSlotNum].HeroIdx, quickChangeSlotNum);
        }
    }

    /// <summary>
    /// Swaps the controlled hero to Heros[selectIdx] picked from party slot slotIdx. It is ignored
    /// while the player is dead, or when that slot's hero is dead or the slot is inactive.
    /// </summary>
    public void ChangeHeroSlot(int selectIdx, int slotIdx)
    {
        if (PvpArenaManager.Instance._isDead)
            return;

        if(_partyHeroSlot[slotIdx].IsDead || !_partyHeroSlot[slotIdx].gameObject.activeSelf)
            return;
		
		// 메인 영웅 바꾸기
		_partyHeroSlot[0].SetHero( PlayerManager.Instance.Heros[selectIdx], selectIdx );
		
		// index가 0번이 아니면 실제 영웅 플레이 인덱스와 파티 배치를 바꿔줌
		if( slotIdx != 0 )
		{
			if(!_partyHeroSlot[_partyHeroSlot.Length - 1].IsDead && _partyHeroSlot[_partyHeroSlot.Length - 1].gameObject.activeSelf )
			{
				if( slotIdx != _partyHeroSlot.Length - 1 )
				{
					_partyHeroSlot[slotIdx].SetHero( _partyHeroSlot[_partyHeroSlot.Length - 1].Hero, 
						_partyHeroSlot[_partyHeroSlot.Length - 1].HeroIdx );
				}
				_partyHeroSlot[_partyHeroSlot.Length - 1].SetHero( PlayerManager.Instance.Heros[PlayerManager.Instance.CurPlayCharacterIdx],
					PlayerManager.Instance.CurPlayCharacterIdx );
			}
			else
			{
				_partyHeroSlot[slotIdx].SetHero( PlayerManager.Instance.Heros[PlayerManager.Instance.CurPlayCharacterIdx],
					PlayerManager.Instance.CurPlayCharacterIdx );
			}
		}
		
		// 쿨타임 정리
		for(int i=0;i<_partyHeroSlot.Length;i++)
		{
			if( _partyHeroSlot[i].gameObject.activeSelf)
			{
				if(i==0)
					_partyHeroSlot[i].ScaleUp();
				else
					_partyHeroSlot[i].SetCoolTime(PlayerManager.Instance.CurPlayCharacterIdx);
			}
		}
        
        PlayerManager.Instance.ChangeCharacter(selectIdx);
    }
	
	/// <summary>
	/// Resets the selected index to 0. Among active slots, slot 0 gets normal scale and the name
	/// 0PartyHeroSlot; the others are scaled down and named by 1 + i, giving 2PartyHeroSlot and
	/// 3PartyHeroSlot for slots 1 and 2.
	/// </summary>
	public void ResponUpdateHeroSlot()
	{
		_selectHeroIdx = 0;
		
		for(int i=0; i < _partyHeroSlot.Length; i++)
		{
			if(_partyHeroSlot[i].gameObject.activeSelf)
			{
				if(_selectHeroIdx == i)
				{
					_partyHeroSlot[i].ScaleNomal();
					_partyHeroSlot[i].name = string.Format("0PartyHeroSlot");
				}
				else
				{
					_partyHeroSlot[i].ScaleDown();
					_partyHeroSlot[i].name = string.Format("{0}PartyHeroSlot", 1 + i);
				}
			}
		}
	}
	
	public void SetPartyHeroSlot(HeroCharacter hero, int heroIdx)
	{
		_partyHeroSlot[heroIdx].SetHero( hero, heroIdx );
	}
	
	/// <summary>
	/// count is in seconds. For example, 125 formats as minutes 2 and seconds "05", because the
	/// remainder is padded to two digits with D2.
	/// </summary>
	public void UpdatePlayTime(int count)
	{
		_label_CountDownTime.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("_label_TownBattleUI_CountDownTime"), count / 60, (count % 60).ToString("D2") );
	}

    /// <summary>
    /// Comparison for List.Sort giving descending killCount: a with 5 and b with 3 returns -1, so a
    /// comes first.
    /// </summary>
    public static int SortByKillCount(PAUserHeroInfo a, PAUserHeroInfo b)
    {
        if (a.killCount < b.killCount)
            return 1;
        if (a.killCount == b.killCount)
            return 0;
        if (a.killCount > b.killCount)
            return -1;

        return 0;
    }

    /// <summary>
    /// Comparison for descending battleScore, with ties returning 0. List.Sort is not stable, so
    /// users with equal scores may change order between rebuilds.
    /// </summary>
    public static int SortByScore(PAUserHeroInfo a, PAUserHeroInfo b)
    {
        if (a.battleScore < b.battleScore)
            return 1;
        if (a.battleScore == b.battleScore)
            return 0;
        if (a.battleScore > b.battleScore)
            return -1;

        return 0;
    }

    /// <summary>
    /// Rebuilds the rank display from PvpArenaManager's user table. It differs from
    /// UpdateBattleRankList only in passing true as the last SetInfo argument for the other users'
    /// slots.
    /// </summary>
    public void UpdateKillCount()
    {
        arenaList.Clear();
        otherUserList.Clear();
        otherUserRankList.Clear();
        
        foreach (KeyValuePair<int, PAUserHeroInfo> scene in PvpArenaManager.Instance._pvpArenaUserInfo)
        {
            arenaList.Add(scene.Value);
        }

        // Example: scores 50, 30 (local user) and 10 sort to 50, 30, 10. The local slot gets index
        // 1, and the others list becomes [50 with index 0, 10 with index 2]. Indices are
        // zero-based.
        arenaList.Sort(SortByScore);

        for (int i = 0; i < arenaList.Count; i++)
        {
            if (arenaList[i].user_uid == PvpArenaManager.Instance._pvpArenaReady.user_uid)
            {
                _arenaBattleRankListPlayer.Show();
                _arenaBattleRankListPlayer.SetInfo(arenaList[i], i, true, arenaList[i].user_uid, false);
            }
            else
            {
                otherUserList.Add(arenaList[i]);
                otherUserRankList.Add(i);
            }
        }

        // Slots beyond the number of other users are hidden. Users beyond the slot count are not
        // shown. If the local user is missing from the table, the player slot keeps its previous
        // state.
        for (int i = 0; i < _arenaBattleRankList.Length; i++)
        {
            if (i <  otherUserList.Count)
            {
                _arenaBattleRankList[i].Show();
                _arenaBattleRankList[i].SetInfo(otherUserList[i], otherUserRankList[i], false, otherUserList[i].user_uid, true);
            }
            else
            {
                _arenaBattleRankList[i].Hide();
            }
        }
    }


    //각 유저들의 참여 순서 체크
    public void UpdateBattleRankList()
    {
        arenaList.Clear();
        otherUserList.Clear();
        otherUserRankList.Clear();

        foreach (KeyValuePair<int, PAUserHeroInfo> scene in PvpArenaManager.Instance._pvpArenaUserInfo)
        {
            arenaList.Add(scene.Value);
        }

        arenaList.Sort(SortByScore);

        for (int i = 0; i < arenaList.Count; i++)
        {
            if (arenaList[i].user_uid == PvpArenaManager.Instance._pvpArenaReady.user_uid)
            {
                _arenaBattleRankListPlayer.Show();
                _arenaBattleRankListPlayer.SetInfo(arenaList[i], i, true, arenaList[i].user_uid, false);
            }
            else
            {
                otherUserList.Add(arenaList[i]);
                otherUserRankList.Add(i);
            }
        }

        for (int i = 0; i < _arenaBattleRankList.Length; i++)
        {
            if (i <  otherUserList.Count)
            {
                _arenaBattleRankList[i].Show();
                _arenaBattleRankList[i].SetInfo(otherUserList[i], otherUserRankList[i], false, otherUserList[i].user_uid, false);
            }
            else
            {
                _arenaBattleRankList[i].Hide();
            }
        }
    }

    /// <summary>
    /// Replaces any previous buff effect with a new one. The resource path is a fixed folder plus
    /// the StringNote of the PvpArena_BuffEffect table row, and the instance is parented under
    /// PvpArenaPositionInfo's BuffPosition.
    /// </summary>
    public void SetCreateBuff(int buffId)
    {
        RemoveBuffObject();

        string ResourcePath = "REsources/Arts/Effect/fx_Share/" + Table<GlobalTableData>.GetProperty("PvpArena_BuffEffect").StringNote;
        GameObject tempObj = ResourceManager.Instance.RetrieveObject<GameObject>(ResourcePath);
        _buffObject = NGUITools.AddChild(PvpArenaPositionInfo.Instance.BuffPosition.gameObject, tempObj);

        if (_buffObject != null)
        {
            BuffObject tempBuffObject = _buffObject.GetComponent<BuffObject>();
            // A BuffObject component is added when the loaded prefab lacks one, so SetBuffID
            // always has a component to act on.
            if (tempBuffObject == null)
            {
                tempBuffObject = _buffObject.AddComponent<BuffObject>();
            }
            tempBuffObject.SetBuffID(buffId);
            tempBuffObject.gameObject.SetActive(true);
        }
    }

    public void RemoveBuffObject()
    {
        if (_buffObject != null)
        {
            Destroy(_buffObject);
        }
    }

    /// <summary>
    /// Opens chat when the chat UI exists, otherwise shows an in-preparation message box.
    /// </summary>
    public void OnClickChatting()
    {
        if( ChattingUI.Instance != null)
        { 
            ChattingUI.Instance.Show();
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("StaticLabel_InPreparation") );
        }
    }

    //사냥터에서 플레이어가 입장했을 때 띄워줌
    public void ShowJoinOtherUserId()
    {
        // Requires the label plus both the join data and the other user's hero info, because the
        // coroutine reads the nickname from otherUserHeroInfo. The coroutine is started by name.
        if (_label_Join_Other_User_Id != null && PvpArenaManager.Instance._pvpArenaJoin != null && PvpArenaManager.Instance.otherUserHeroInfo != null)
        {
            StartCoroutine("WaitJoinOtherUserView");
        }
    }
    
    /// <summary>
    /// Shows the join notice with the other user's nickname, then hides it after 3 seconds.
    /// </summary>
    IEnumerator WaitJoinOtherUserView()
    {
        if (_label_Join_Other_User_Id != null)
        {
            _label_Join_Other_User_Id.gameObject.SetActive(true);
            _label_Join_Other_User_Id.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Scuffle_Other_User_Join"), PvpArenaManager.Instance.otherUserHeroInfo.user_info.nick_name);
        }

        yield return new WaitForSeconds(3.0f);
        if (_label_Join_Other_User_Id != null)
        {
            _label_Join_Other_User_Id.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uses level-0 skill data for the buff id and takes the icon of its first option. The matching
    /// slot is either the local player slot or the rank slot with the same user id. That slot also
    /// caches the Buff component found under the user's PvP character.
    /// </summary>
    public void SetListBuffIcon(S2C_PvpArenaGetBuff arenaGetBuff)
    {
        ActiveSkillLevelData skillinfo = ActiveSkillLevelTable.GetPropertySkillData(arenaGetBuff.buffId, 0);

        if (skillinfo != null)
        {
            if (_arenaBattleRankListPlayer._userUID == arenaGetBuff.user_uid)
            {
                _arenaBattleRankListPlayer.SetBuffIconName(skillinfo.OptionCodeData[0].OptionIcon);
                Character tempchChar = CharacterManager.Instance.GetPvpCharacter(_arenaBattleRankListPlayer._userUID);
                if (tempchChar != null)
                {
                    Buff tempBuff = tempchChar.GetComponentInChildren<Buff>();
                    if (tempBuff != null)
                    {
                        _arenaBattleRankListPlayer._buffScript = tempBuff;
                    }
                }
            }
            else
            {
                // Array.Find returns null when no rank slot has this uid, and then nothing
                // changes.
                PvpArenaPlayerSlot tempInfo = System.Array.Find(_arenaBattleRankList, rsh => rsh._userUID == arenaGetBuff.user_uid);
                if (tempInfo != null)
                {
                    tempInfo.SetBuffIconName(skillinfo.OptionCodeData[0].OptionIcon);
                    Character tempchChar = CharacterManager.Instance.GetPvpCharacter(tempInfo._userUID);
                    if (tempchChar != null)
                    {
                        Buff tempBuff = tempchChar.GetComponentInChildren<Buff>();
                        if (tempBuff != null)
                        {
                            tempInfo._buffScript = tempBuff;
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Turns off the buff icon on the local slot or on the rank slot with user_id; an unknown id
    /// changes nothing.
    /// </summary>
    public void PrcBuffIconOff(int user_id)
    {
        if (_arenaBattleRankListPlayer._userUID == user_id)
        {
            _arenaBattleRankListPlayer.BuffIconOff();
        }
        else
        {
            PvpArenaPlayerSlot tempInfo = System.Array.Find(_arenaBattleRankList, rsh => rsh._userUID == user_id);
            if (tempInfo != null)
            {
                tempInfo.BuffIconOff();
            }
        }
    }

    /// <summary>
    /// Zeroes every score label. Setting alpha to 0 hides the local plus-score label without
    /// deactivating it.
    /// </summary>
    public void InitScore()
    {
        _arenaBattleRankListPlayer.SetScoreLabel(0);
        if(_arenaBattleRankListPlayer._label_Plus_Score != null)
            _arenaBattleRankListPlayer._label_Plus_Score.alpha = 0f;
        for (int i = 0; i < _arenaBattleRankList.Length; i++)
        {
            _arenaBattleRankList[i].SetScoreLabel(0);
        }
    }

    // 죽였을때 카운팅 2명이 떠서 두명에 대한 것으로 출력
    public void ShowKillAssist(int attackerUID, int targetUID, bool isAssist)
    {
        if (attackerUID == _arenaBattleRankListPlayer._userUID)
        {
            _panel_KillAssist.gameObject.SetActive(true);
            _sprite_Attacker.spriteName = _arenaBattleRankListPlayer._heroIcon.spriteName;
            if (_arenaBattleRankListPlayer != null && _sprite_Attacker_TransGuard != null)
            {
                _sprite_Attacker_TransGuard.gameObject.SetActive(_arenaBattleRankListPlayer.IsTransLevelGuard);
            }

            _sprite_Target.spriteName = GetOtherUserHeroIcon(targetUID);
            if (_sprite_Target_TransGuard != null)
            {
                if (GetOtherUserTransLevelGuard(targetUID))
                {
                    _sprite_Target_TransGuard.gameObject.SetActive(true);
                }
                else
                {
                    _sprite_Target_TransGuard.gameObject.SetActive(false);
                }
            }
            
            if (isAssist)
            {
                // The number after the plus sign is the Note of the PvpArenaGetScoreAssist or
                // PvpArenaGetScoreKill row, not a computed value.
                _label_KillAssist.text = string.Format("Assist +{0}", Table<GlobalTableData>.GetProperty("PvpArenaGetScoreAssist").Note);
            }
            else
            {
                _label_KillAssist.text = string.Format("Kill +{0}", Table<GlobalTableData>.GetProperty("PvpArenaGetScoreKill").Note);
            }
                
            StopCoroutine(HideKillAssist());
            StartCoroutine(HideKillAssist());
        }
        else if (targetUID == _arenaBattleRankListPlayer._userUID)
        {
            _panel_KillAssist.gameObject.SetActive(true);
            _sprite_Attacker.spriteName = GetOtherUserHeroIcon(attackerUID);
            if (_sprite_Attacker_TransGuard != null)
            {
                if (GetOtherUserTransLevelGuard(attackerUID))
                {
                    _sprite_Attacker_TransGuard.gameObject.SetActive(true);
                }
                else
                {
                    _sprite_Attacker_TransGuard.gameObject.SetActive(false);
                }
            }

            _sprite_Target.spriteName = _arenaBattleRankListPlayer._heroIcon.spriteName;
            if (_arenaBattleRankListPlayer != null && _sprite_Target_TransGuard != null)
            {
                _sprite_Target_TransGuard.gameObject.SetActive(_arenaBattleRankListPlayer.IsTransLevelGuard);
            }
            _label_KillAssist.text = string.Format("Death {0}", Table<GlobalTableData>.GetProperty("PvpArenaGetScoreDeath").Note.ToString());
            StopCoroutine(HideKillAssist());
            StartCoroutine(HideKillAssist());
        }
        else
        {
            _panel_KillAssist.gameObject.SetActive(true);
            _sprite_Attacker.spriteName = _arenaBattleRankListPlayer._heroIcon.spriteName;
            if (_arenaBattleRankListPlayer != null && _sprite_Attacker_TransGuard != null)
            {
                _sprite_Attacker_TransGuard.gameObject.SetActive(_arenaBattleRankListPlayer.IsTransLevelGuard);
            }

            _sprite_Target.spriteName = GetOtherUserHeroIcon(targetUID);
            if (_sprite_Target_TransGuard != null)
            {
                if (GetOtherUserTransLevelGuard(targetUID))
                {
                    _sprite_Target_TransGuard.gameObject.SetActive(true);
                }
                else
                {
                    _sprite_Target_TransGuard.gameObject.SetActive(false);
                }
            }

            if (isAssist)
            {
                _label_KillAssist.text = string.Format("Assist +{0}", Table<GlobalTableData>.GetProperty("PvpArenaGetScoreAssist").Note);
            }
            else
            {
                _label_KillAssist.text = string.Format("Kill +{0}", Table<GlobalTableData>.GetProperty("PvpArenaGetScoreKill").Note);
            }
            StopCoroutine(HideKillAssist());
            StartCoroutine(HideKillAssist());
        }
    }

    /// <summary>
    /// Returns the hero icon sprite of the first rank slot with this uid, whether or not the slot
    /// is shown. It returns an empty string when no slot matches.
    /// </summary>
    private string GetOtherUserHeroIcon(int uid)
    {
        for(int i=0; i<_arenaBattleRankList.Length; i++)
        {
            if(_arenaBattleRankList[i]._userUID == uid)
            {
                return _arenaBattleRankList[i]._heroIcon.spriteName;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Unlike the icon lookup, only slots active in the hierarchy count here. The last matching
    /// slot wins, and the result is false when none matches.
    /// </summary>
    private bool GetOtherUserTransLevelGuard(int uid)
    {
        bool returnGuard = false;
        for (int i = 0; i < _arenaBattleRankList.Length; i++)
        {
            if(_arenaBattleRankList[i].gameObject.activeInHierarchy && _arenaBattleRankList[i]._userUID == uid)
            {
                returnGuard = _arenaBattleRankList[i].IsTransLevelGuard;
            }
        }

        return returnGuard;
    }

    /// <summary>
    /// Hides the kill panel 3 seconds after it is started.
    /// </summary>
    IEnumerator HideKillAssist()
    {
        yield return new WaitForSeconds(3f);
        _panel_KillAssist.gameObject.SetActive(false);
    }

	/// <summary>
	/// Resets cooldowns only on the regular skill buttons; _joystickSkillButton is not touched.
	/// </summary>
	public void ResetSkillButton()
	{
		// 스킬 버튼 쿨타임 초기화
		for( int i = 0; i < _skillButton.Length; i++ )
		{
            if (_skillButton[i] != null)
            {
                _skillButton[i].ResetCoolTime();
            }
		}
	}

    /// <summary>
    /// Only on resume (pauseStatus false) does this ask the server for the battle end time, so the
    /// countdown can be updated after time spent paused.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_EndTime();
        }
    }

    /// <summary>
    /// Tweens the countdown window to y 420 and its label to y 326 over 0.3 seconds;
    /// ResetCountDownPanel returns them to 313 and 298 over 0.1 seconds.
    /// </summary>
    public void MoveCountDownPanel()
    {
        TweenPosition.Begin(_objCountDown, 0.3f, new Vector3(0, 420, 0));
        TweenPosition.Begin(_label_CountDownTime.gameObject, 0.3f, new Vector3(0, 326, 0));
    }

    public void ResetCountDownPanel()
    {
        TweenPosition.Begin(_objCountDown, 0.1f, new Vector3(0, 313, 0));
        TweenPosition.Begin(_label_CountDownTime.gameObject, 0.1f, new Vector3(0, 298, 0));
    }

    /// <summary>
    /// Gives buttons default names counting down from 5 (index 0 becomes SkillButton5, index 1
    /// SkillButton4). Buttons whose skill appears in the current hero's order list are then renamed
    /// by 6 minus skill_idx, so skill_idx 2 becomes SkillButton4.
    /// </summary>
    public void RepositionSkillButton()
    {
        for (int i = 0; i < _skillButton.Length; ++i)
            _skillButton[i].name = string.Format("SkillButton{0}", 6 - (i + 1));
        
        // The renaming step is skipped when the inventory, its skill list, the hero cast or the
        // order list is missing; the default names then remain.
        if (HeroInven.Instance != null && HeroInven.Instance.HeroSkillList != null)
        {
            HeroCharacter hero = PlayerManager.Instance.GetPlayCharacter() as HeroCharacter;
            if (hero != null)
            {
                SkillOrderList orderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(hero.Data.ID);
                if (orderList != null)
                {
                    for (int key = 0; key < _skillButton.Length; ++key)
                    {
                        if (_skillButton[key]._skillData != null)
                        {
                            SkillOrderInfo tempInfo = orderList.GetSkillInfo(_skillButton[key]._skillData.ID);
                            if (tempInfo != null)
                            {
                                _skillButton[key].name = string.Format("SkillButton{0}", 6 - (tempInfo.skill_idx));
                            }
                        }
                    }
                }
            }
        }
    }

    // 순위 보기 버튼을 눌렀을 때
    public void onPressNowRank()
    {
        _nowRankObj.SetActive(true);
    }

    // 순위 보기 버튼을 눌렀다가 해제했을 때
    public void OnReleaseNowRank()
    {
        _nowRankObj.SetActive(false);
    }
    
    /// <summary>
    /// Flips the saved joystick option and updates the joystick and the toggle's sprite and label
    /// to match. It then asks PlayerManager to set up the skill buttons for the new control mode.
    /// </summary>
    public void OnChangeJoystick()
    {
        GameOptionsUI.Instance.joystickOption = !GameOptionsUI.Instance.joystickOption;
        if (GameOptionsUI.Instance.joystickOption == true)
        {
            JoyStickManager.Instance.Show();
            _spr_joyChange.spriteName = "mark_grade01";
            _label_joyChange.text = "ON";
        }
        else
        {
            JoyStickManager.Instance.Hide();
            _spr_joyChange.spriteName = "mark_grade02";
            _label_joyChange.text = "OFF";
        }

        PlayerManager.Instance.SetSkillButton();
    }
}
