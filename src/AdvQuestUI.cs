/*
 * Drives the in-battle HUD for adventure quests, challenge-tower runs and skill-test battles, and
 * moves the player from battle back to town or on to the next stage. Show lays out the
 * mode-specific widgets, and ShowQuestUIPanel resets the panel for a new run: gold, potion buff
 * slots, guild buffs, the friend-hero card and the speed-up button. Each frame, Update runs a
 * clear timer for adventure quests, which counts up and takes away stars, or a countdown for the
 * tower, which ends in a time-out fail. Clear packets from the server come in through
 * S2C_AdvClear_Recv and S2C_CtopClear_Recv, which show the result panels and end the battle. The
 * back button, auto and speed-up toggles, party-hero swaps and the exit buttons all read and
 * change state held on QuestManager. Several paths save Time.timeScale in _saveTimeScale before
 * pausing, and StopAdvCancel and its siblings put it back.
 */
using System.Collections;
using UnityEngine;

public class AdvQuestUI : MonoBehaviour
{
    public UIPanel _questUIPanel;
    
    public static AdvQuestUI Instance;
    
    public GameObject _uiObj;
    
    public UIPanel _autoEffect;
    
    public Animation _autoButtonAni;
	
	private bool _bQuestClear = false;
	
	public bool _tempAuto = false;  //결과창 다음맵 플레이 selectstage 에서 미리 셋팅해줌.

    /// <summary>
    /// Apart from AutoBuff, the values are potion table IDs that BuffSlotSet matches against the
    /// selected potions. AutoBuff's 0 is also used as the index of the auto-skill slot in
    /// _buffSlot_Obj.
    /// </summary>
    public enum BuffType
    {
        AutoBuff        =   0,
        AttackBuff      =   8011,
        DefecneBuff     =   8021,
        SpeedBuff       =   8031,
        AtkSpeedBuff    =   8041,
        GoldBuff        =   8051,
        ExpBuff         =   8061,
    }
    
    /////////////////////////////////////////
    [Header("SkillButton")]
    public GameObject   _skillObj;
    public SkillButton[]    _skillButton;
    
    public GameObject   _joystickSkillObj;
    public SkillButton[]    _joySkillButton;
    
    public UITable      _partyHeroSlotTable;
    public PartyHeroSlot[] _partyHeroSlot;
    /// <summary>
    /// Three parallel per-item arrays, sized for three entries.
    /// </summary>
    public int[]        _itemID = new int[3];
    public int[]        _itemCount = new int[3];
    public string[]     _itemType = new string[3];
    
    public UILabel      _getGoldLabel;
    public Animation    _getGoldAnimation;
    
    public Animation _questUIAnimation;

    // 물약 패널
    public GameObject _positionBuffToolTip;
    public GameObject _prefabBuffToolTip;
    public BattleBuffToolTip _battleBuffToolTipUI;
    
    public UILabel      _questName;
    
    
    ////friend
    public UISprite _friendHeroIcon;
    public UILabel      _friendHeroActiveTimer;
    public UILabel      _friendHeroLevel;
    
    public UILabel  _txt_callFreind;
    public UIButton _callFriendHeroButton;
    public GameObject _friendUsedSprite;
    
    public UISprite _friendHeroAttribute;
    public UISprite _friendHeroAttributeBack;
    public UILabel _friendHeroEnchant;
    public UITable _friendHeroStarTable;
    public UISprite[] _friendHeroStar;

    public Animation _questClearRewardUIAnimation;
    public Animation _areaOpenUIAnimation;
    
    /// <summary>
    /// Real time, from Time.realtimeSinceStartup, at which StopAdvCancel last closed the stop
    /// popup. OnBackButtonClick opens no new stop popup within 3 seconds of it.
    /// </summary>
    public float        _stopCancelTime     =   0.0f;
    /// <summary>
    /// Set by Show and cleared by HideQuestUI, and exposed read-only through IsShowUI.
    /// </summary>
    private bool        _isShowUI           =   false;

    public bool IsShowUI    {   get {return _isShowUI;}}
    
    public UIButton _speedUpButton;
    public Animation _speedUpButtonAnimation;
    
    public GameObject _guildBuffToolTip;
    public GameObject _prefabGuildBuffUI;
    
    ////////////////////////////////////////챌린지타워
    public SecureInt _inGamePlayTime = (SecureInt)0;
    
    public UILabel _label_Clear_Time;
    public UISprite[] _sprite_Clear_Star;
    public UISprite[] _sprite_Clear_StarBG;
    public UITable _clear_Star_table;
    public UITable _clear_StarBG_table;
    /// <summary>
    /// Stars the current stage can award, copied from the stage data in StartPlayTimeCheck. Update
    /// never takes away a star whose index is at or beyond this value.
    /// </summary>
    public int _maxStar = 0;
    /// <summary>
    /// When true, Update advances the clock. It is set by the two Start methods and cleared by
    /// StopPlayTimeCheck, by the tower time-out, or through _playTimeCheck.
    /// </summary>
    bool _isPlayTime = false;

    public bool _playTimeCheck
    {
        set
        {
            _isPlayTime = value;
        }
        get
        {
            return _isPlayTime;
        }
    }
    /// <summary>
    /// Fractional seconds behind _inGamePlayTime. Update changes _inGamePlayTime and the label only
    /// when the integer part of this value crosses a whole second.
    /// </summary>
    private float _playTime_f = 0.0f;
    
    public UITable _buffSlot_Table;
    public GameObject[] _buffSlot_Obj;
    
    public UILabel _label_NickName;
    
    public GameObject _autoRepeatObj;
    public UILabel _label_autoRepeatButton;
    public UILabel _txt_autoRepeat;
    ////////////////////////////////////////챌린지타워 끝
    
    ////////////////////////////////////////모드별차이UI
    public GameObject _GetGoldObj;
    public GameObject _ClearStarObj;
    public GameObject _attckButton;
    public GameObject _autoButton;
    public UILabel _label_AutoButton;
    public GameObject _challengeTimeSlot;
    public UILabel _label_ChallengeTime;
    public GameObject _joystickObj;
    
    public UISprite _spr_joyChange;
    public UILabel _label_joyChange;
    
    
    ////////////////////////////////////////
    
    
    ////////////////////////////////////////////챌린지타워임시
    public S2C_AdvClear _advClear;
    /// <summary>
    /// Set just before WaitRecvUserInfo starts. The result panel opens only after something outside
    /// this class sets it back to false.
    /// </summary>
    public bool     isWait_Recv_UserInfo;
    ////////////////////////////////////////////

    private float _saveTimeScale = 1f;
    
    /// <summary>
    /// Only the first instance becomes Instance. Packet handlers are registered here, and then the
    /// whole HUD is deactivated until Show turns it on.
    /// </summary>
    void Awake()
    {
        if (null == Instance)
        {
            Instance = this;
        }
        
        AddPacket();
        
        ShowAllHide();
    }
    
    /// <summary>
    /// Unity calls Start on the first frame the component is active, which comes after Show has
    /// reactivated the object deactivated in Awake.
    /// </summary>
    void Start()
    {
        _uiObj.SetActive(true);
    }

    /// <summary>
    /// Registers the clear-packet handlers for both adventure and tower modes, and fills in the
    /// localized labels for the auto, friend-call and auto-repeat buttons.
    /// </summary>
    public void AddPacket()
    {
        PacketManager.Instance.AddPacket( PacketType.Adv_Clear, S2C_AdvClear_Recv );
        PacketManager.Instance.AddPacket( PacketType.Challenge_Clear, S2C_CtopClear_Recv );
        
        _label_AutoButton.text = InGameMessageTable.GetPropertyFromLanguage("label_advQuest_auto_Btn");
        
        _txt_callFreind.text = InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Friend");   
        
        _txt_autoRepeat.text = InGameMessageTable.GetPropertyFromLanguage("static_label_outo_play");
    }

    /// <summary>
    /// Clears the static reference so later null checks on Instance see that the HUD is gone.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
    }
    
    /// <summary>
    /// Does nothing without a battle or while either tutorial runs, so the clocks and stars freeze
    /// during tutorials.
    /// </summary>
    void Update()
    {
        if (null == BattleManager.Instance)
            return;

		// 튜토리얼 플레이중에는 return;
		if ((ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay) || 
			( TutorialUI.Instance && TutorialUI.Instance.IsPlaying ) )
		{
			return;
		}
		
        // Adventure mode: the clock counts up, and each time it passes a stage threshold the
        // highest remaining star is removed.
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
        {
            if( _isPlayTime && !QuestManager.Instance.IsPause) //클리어
            {
                _playTime_f += Time.deltaTime;
                
                // Fires once per whole second. For example, with _playTime_f going from 4.98 to
                // 5.01, (int)5 > 4, so the label changes to "00:05".
                if((int)_playTime_f > (int)_inGamePlayTime)
                {
                    _inGamePlayTime = (int)_playTime_f;
                
                   _label_Clear_Time.text = timeChange( (int)_inGamePlayTime );

                   // Because this is an else-if chain, at most one star is lost per second tick,
                   // always the highest one still lit. Example: with three stars and
                   // ClearTime_GetPoint3 = 60, the tick that reaches 61 s hides star index 2 and
                   // leaves two. From then on, the GetPoint2 limit is what counts.
                   if(QuestManager.Instance._clear_Star >= 3 && _maxStar >= 3)
                   {
                       if( QuestManager.Instance.AdvStageData.ClearTime_GetPoint3 < (int)_inGamePlayTime)
                       {
                            --QuestManager.Instance._clear_Star;
                           _sprite_Clear_Star[2].gameObject.SetActive(false);
                       }

                   }else if(QuestManager.Instance._clear_Star >= 2 && _maxStar >= 2)
                   {
                       if( QuestManager.Instance.AdvStageData.ClearTime_GetPoint2 < (int)_inGamePlayTime)
                       {
                            --QuestManager.Instance._clear_Star;
                           _sprite_Clear_Star[1].gameObject.SetActive(false);
                       }

                   }else if(QuestManager.Instance._clear_Star >= 1 && _maxStar >= 1)
                   {
                       if( QuestManager.Instance.AdvStageData.ClearTime_GetPoint1 < (int)_inGamePlayTime)
                       {
                            --QuestManager.Instance._clear_Star;
                           _sprite_Clear_Star[0].gameObject.SetActive(false);
                       }

                   }
                   
                }

            }
        }else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)//카운트
        {
            if( _isPlayTime && !QuestManager.Instance.IsPause) //카운트
            {
                _playTime_f -= Time.deltaTime;
                
                // Fires once per whole second going down. For example, from 90.0, the frame where
                // _playTime_f drops to 89.98 makes (int)89 < 90, and the label shows "01:29".
                if((int)_playTime_f < (int)_inGamePlayTime)
                {
                    _inGamePlayTime = (int)_playTime_f;
                
                   _label_ChallengeTime.text = timeChange( (int)_inGamePlayTime );
                   
                   // Reaching zero stops the clock before the fail is reported, so
                   // ChallengeTimeOutFail is not called again on later frames.
                   if( (int)_inGamePlayTime <= 0)
                   {
                       _isPlayTime = false;
                       QuestManager.Instance.ChallengeTimeOutFail();
                   }
                   
                }

            }
        }
    }
    
    /// <summary>
    /// Opens the HUD and arranges it for the current battle type. It also resets the mouse-held
    /// flag that OnQuestMouseDown sets.
    /// </summary>
    public void Show()
    {
        Main.Instance.onLeftButtonDown = false;

        if (gameObject != null && !gameObject.activeSelf)
            gameObject.SetActive(true);
        
        if(QuestManager.Instance.IsAutoRepeat)
        {
            _autoRepeatObj.SetActive(true);
        }else
        {
            _autoRepeatObj.SetActive(false);
        }
        
        // Renders as "(runs done/limit)". For example, with 3 runs done and a global limit of 10,
        // it shows "(3/10)".
        _label_autoRepeatButton.text = string.Format("({0}/{1})", QuestManager.Instance._adv_auto_count, Table<GlobalTableData>.GetProperty("AdvRepeatPlayMaxCount").Note);
        
        _isShowUI = true;
        
        // Skill test shows only the attack button. The tower shows the countdown slot and places
        // the buff slots at y=150. Every other mode shows gold and stars instead of the countdown
        // and places the buff slots at y=254.
        if (null != BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest) {
            _challengeTimeSlot.SetActive(false);
            _autoRepeatObj.SetActive(false);
            _buffSlot_Table.gameObject.SetActive(false);
            
            _GetGoldObj.SetActive(false);
            _ClearStarObj.SetActive(false);
            _autoButton.SetActive(false);
            _attckButton.SetActive(true);
        }
        else if (null != BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower) {
            _challengeTimeSlot.SetActive(true);
            _buffSlot_Table.gameObject.SetActive(true);
            _buffSlot_Table.transform.localPosition = new Vector3(602,150,0);
            
            _GetGoldObj.SetActive(false);
            _ClearStarObj.SetActive(false);
            _autoButton.SetActive(true);
            _attckButton.SetActive(true);
        }else
        {
            _challengeTimeSlot.SetActive(false);
            _buffSlot_Table.gameObject.SetActive(true);
            _buffSlot_Table.transform.localPosition = new Vector3(602,254,0);
            
            _GetGoldObj.SetActive(true);
            _ClearStarObj.SetActive(true);
            _autoButton.SetActive(true);
            _attckButton.SetActive(true);
        }
        
        // 모험모드 첫클리어 안했을경우 연속플레이 막기
        if (null != BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
        {
            // A stage index above adv_clear_index has never been cleared. For such stages,
            // speed-up is switched off, and auto is flipped off if it was on.
            if(AdvReadyUI.Instance.AdvStageData != null && UserInfo.Instance.UserInfoData.adv_clear_index < AdvReadyUI.Instance.AdvStageData.ID)
            {
                if (null != QuestManager.Instance)
                {
                    if (QuestManager.Instance.IsTimeScaleUp == true)
                        QuestManager.Instance.OnToggleTimeScaleUp();
                    
                    UpdateSpeedUpEffect();
                    
                    if (QuestManager.Instance.IsAuto)
                        ToggleAuto();
                }
            }else{
                
                //auto false로
                QuestManager.Instance.IsAuto = false;
                ToggleAuto();
            }
        }
        // Brings the auto button animation in line with the flags, whichever branch above was
        // taken.
        UpdateAutoPlayEffect();
        
        // All three battle types handled by this HUD show the joystick area. The game option then
        // decides whether the joystick and its skill buttons appear, and sets the ON/OFF sprite
        // and label to match.
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
            BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            _joystickObj.SetActive(true);
                            
            if (GameOptionsUI.Instance.joystickOption)
            {
                JoyStickManager.Instance.Show();
                _joystickSkillObj.SetActive(true);
                _spr_joyChange.spriteName = "mark_grade01";
                _label_joyChange.text = "ON";
            }
            else
            {
                JoyStickManager.Instance.Hide();
                _joystickSkillObj.SetActive(false);
                _spr_joyChange.spriteName = "mark_grade02";
                _label_joyChange.text = "OFF";
            }
        }
    }
    
    public void Hide()
    {
        if (gameObject != null && gameObject.activeSelf)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides this HUD together with the result and fail panels, and removes the spawned heroes.
    /// Awake and every exit path call it before leaving the battle.
    /// </summary>
    public void ShowAllHide()
    {
        gameObject.SetActive(false);
        if(AdvQuestResultUI.Instance)
            AdvQuestResultUI.Instance.Hide();
        if (PlayerManager.Instance)
        	PlayerManager.Instance.ClearHero();
        
        // Fail Panel 
        if (AdvQuestFail.Instance)
            AdvQuestFail.Instance.Hide();
        if (ChallengeResult.Instance)
            ChallengeResult.Instance.Hide();
    }

    /// <summary>
    /// Called when WaitRecvUserInfo finishes waiting, after a successful clear.
    /// </summary>
    public void ShowQuestResultPanel()
    {
        AdvQuestResultUI.Instance.Show();
        
    }

    /// <summary>
    /// Show runs before AdvReadyUI.Show, so the HUD is active beneath the ready panel.
    /// </summary>
    public void ShowAdvReadyUI(int stageIdx)
    {
		Show();
		
        if(AdvReadyUI.Instance != null)
		AdvReadyUI.Instance.Show(stageIdx);
    }

    /// <summary>
    /// Prepares the HUD for a new run. It stops any friend-hero countdown left over from an earlier
    /// run before the friend card is rebuilt further down.
    /// </summary>
    public void ShowQuestUIPanel()
    {
		Show();
        StopCoroutine("FriendHeroDestroy");
        // Records the inventory count as it stands now, before the run begins.
        UserInfo.Instance.UserInfoData.accountInfo.UpdateInvenCountBefore();
        
        PlaceInfoShow();
        QuestClearRewardUI.Instance.Hide();
		_questUIPanel.gameObject.SetActive(true);
		_questName.text = QuestManager.Instance.GetQuestName();
        
        // Clear Panel 리셋
        if (AdvQuestClear.Instance)
			AdvQuestClear.Instance.ItemClear();
        
        if (AdvQuestResultUI.Instance)
            AdvQuestResultUI.Instance.Hide();
        if (AdvQuestFail.Instance)
            AdvQuestFail.Instance.Hide();
        if (AdvQuestClearPanel.Instance)
            AdvQuestClearPanel.Instance.Hide();

        // Clears the private clear flag. The exit buttons check the flag on QuestManager, not this
        // one.
        _bQuestClear = false;

        SetGetGold(0);

        // 인게임 내의 물약 버프 슬롯 셋팅
        BuffSlotSet();

        // Rebuilds the guild buff tooltip from its prefab. Unity's Destroy takes effect at the end
        // of the frame, so childCount stays the same while the loop walks the indices and every
        // old child is removed.
        if (_guildBuffToolTip != null && _prefabGuildBuffUI != null)
        {
            // 기존 UI 삭제
            if (_guildBuffToolTip.transform.childCount > 0)
            {
                int childs = _guildBuffToolTip.transform.childCount;
                for (int i = 0; i < childs; i++)
                    Destroy(_guildBuffToolTip.transform.GetChild(i).gameObject);
            }

            GameObject go = NGUITools.AddChild(_guildBuffToolTip, _prefabGuildBuffUI);
            if (go != null)
            {
                //UI위치 및 셋팅
                go.GetComponent<GuildBuffToolTip>().SetPotionBuff(GuildBuffToolTip.BattleType.kAdv);
            }
        }

        // The friend card is shown only when a friend was picked on the ready screen, outside auto
        // repeat and outside skill tests. Otherwise the call button is hidden.
        if (AdvReadyUI.Instance._friendHeroInfo != null && QuestManager.Instance.IsAutoRepeat == false && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kSkillTest)
        {
            HeroTableData friendHeroData = Table<HeroTableData>.GetProperty(AdvReadyUI.Instance._friendHeroInfo.hero_table_id);

            _friendHeroIcon.spriteName = friendHeroData.IconID;
            
            _friendHeroLevel.text = AdvReadyUI.Instance._friendHeroInfo.hero_level.ToString();
            _callFriendHeroButton.gameObject.SetActive(true);
            
            if(AdvReadyUI.Instance._friendHeroInfo.hero_enchant <= 0)
            {
                _friendHeroEnchant.gameObject.SetActive(false);
            }else
            {
                _friendHeroEnchant.gameObject.SetActive(true);
                _friendHeroEnchant.text = string.Format("+{0}", AdvReadyUI.Instance._friendHeroInfo.hero_enchant);
            }
            
            //무기
            if(AdvReadyUI.Instance._friendHeroInfo.hero_attribute_id > 0)
            {
                var attrTable = Table<AttributeTableData>.GetProperty(AdvReadyUI.Instance._friendHeroInfo.hero_attribute_id);
                if(attrTable == null)
                {
                    var weaponData = Table<EquipItemTableData>.GetProperty(AdvReadyUI.Instance._friendHeroInfo.hero_attribute_id);
                    if(weaponData != null)
                    {
                        attrTable = Table<AttributeTableData>.GetProperty(weaponData.AttributeID);
                    }    
                }
                
                if(attrTable != null)
                {
                    _friendHeroAttribute.spriteName = attrTable.IconID;
                    _friendHeroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(attrTable.AttackAttributeGrade);    
                }else
                {
                    _friendHeroAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                    _friendHeroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);    
                }
                
            }else
            {
                _friendHeroAttribute.spriteName = EquipItemTableData.AttrIconDefault;
                _friendHeroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);    
            }
            
            //별
            for(int i=0;i<_friendHeroStar.Length;i++)
            {
                _friendHeroStar[i].gameObject.SetActive((friendHeroData.Grade > i));
            }
            
            _friendHeroStarTable.repositionNow = true;
        }
        else
        {
            _callFriendHeroButton.gameObject.SetActive(false);
        }
        // A new run starts with the friend timer and the used marker hidden. CallFriendHero turns
        // them on.
        _friendHeroActiveTimer.gameObject.SetActive(false);
        _friendUsedSprite.SetActive(false);
        
        // AutoPlay Effect
        UpdateAutoPlayEffect();

        // The speed-up button is hidden during the scenario tutorial. Otherwise, if speed-up can
        // be used, the saved speed is applied and the button is shown in every mode except skill
        // test.
        if( ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
        {
            _speedUpButton.gameObject.SetActive(false);
        }else if(QuestManager.Instance.IsCanUseSpeedUp())
        {
            QuestManager.Instance.SetAdvTimeScale();
            
            if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
            {
                _speedUpButton.gameObject.SetActive(false);
            }
            else
            {
                _speedUpButton.gameObject.SetActive(true);
            }
            
            UpdateSpeedUpEffect();
        }
        else
        {
            _speedUpButton.gameObject.SetActive(false);
        }
        
        if(_label_NickName)
        {
            _label_NickName.text = UserInfo.Instance.UserInfoData.nickname;
        }
    }
	
	/// <summary>
	/// Syncs the auto button animation with the auto flag. The tower has its own flag,
	/// IsChallengeAuto, and every other mode uses IsAuto.
	/// </summary>
	public void UpdateAutoPlayEffect()
	{

        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            if (QuestManager.Instance.IsChallengeAuto)
            {

                _autoButtonAni.Play("on");
            }
            else
            {

                _autoButtonAni.Play("off");
            }
        }
        else
        {
            if (QuestManager.Instance.IsAuto)
            {

                _autoButtonAni.Play("on");
            }
            else
            {

                _autoButtonAni.Play("off");
            }

       }
	}
	
	/// <summary>
	/// In skill tests the button always shows "off". Otherwise it follows
	/// QuestManager.IsTimeScaleUp.
	/// </summary>
	public void UpdateSpeedUpEffect()
	{
        if( null != BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
        {
            _speedUpButtonAnimation.Play("off");
            return;
        }
        
        if (QuestManager.Instance.IsTimeScaleUp)
            _speedUpButtonAnimation.Play("on");
        else
            _speedUpButtonAnimation.Play("off");
	}
	
	public void PlayStartAni()
	{
		StartCoroutine( PlayStartUIAni() );
	}
	
	/// <summary>
	/// Checks every 0.1 s until the "start" clip ends. Only then are the auto and speed-up
	/// animations set, so the start clip does not override them.
	/// </summary>
	IEnumerator PlayStartUIAni()
	{
	    _questUIAnimation.Play("start");
        while( _questUIAnimation.IsPlaying("start") )
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        UpdateAutoPlayEffect();
        UpdateSpeedUpEffect();
	}

	/// <summary>
	/// Hides the quest panel, the simple chat and an active joystick, and marks the HUD as not
	/// shown.
	/// </summary>
	public void HideQuestUI()
	{
	    _questUIPanel.gameObject.SetActive(false);
        _isShowUI = false;

        // 채팅창 감추기
        if (ChattingUI.Instance != null)
            ChattingUI.Instance.HideSimpleChat();
        if(null != JoyStickManager.Instance && JoyStickManager.Instance.gameObject.activeSelf)
            JoyStickManager.Instance.Hide();
	}
	
	public void OnAllJoinBattle()
	{
        PlayerManager.Instance.AllJoinBattle();
	}
	
	/// <summary>
	/// In adventure mode, auto cannot be switched on for a stage that has not been cleared, and a
	/// lock message is shown instead. In the tower, IsChallengeAuto is toggled directly.
	/// </summary>
	public void OnToggleAuto()
	{
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
        {
            if(UserInfo.Instance.UserInfoData.adv_clear_index < AdvReadyUI.Instance.AdvStageData.ID)
            {
                MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("adv_Repeat_Play_Lock"),0));
                
                return;
            }
            
            ToggleAuto();
        }else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            QuestManager.Instance.IsChallengeAuto = !QuestManager.Instance.IsChallengeAuto;
	        _autoEffect.gameObject.SetActiveRecursively( QuestManager.Instance.IsChallengeAuto );
	        PlayerManager.Instance.ResetPlayAuto();

	        if (QuestManager.Instance.IsChallengeAuto)
	            _autoButtonAni.Play("on");
	        else
            {
                _autoButtonAni.Play("off");
                
	            // Turning auto off while the hero is running would leave it heading for its auto
	            // target. Its target is dropped, and it is stopped and put into idle.
	            if(null != PlayerManager.Instance && null != PlayerManager.Instance.GetPlayCharacter() && PlayerManager.Instance.GetPlayCharacter().IsPlayAnimation("run"))
	            {
	                PlayerManager.Instance.GetPlayCharacter()._target = null;
	                PlayerManager.Instance.GetPlayCharacter().MoveStop();
	                PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eIdle);
	            }
            }
        }
	}
	
	/// <summary>
	/// Flips IsAuto and updates the effect panel and button animation. ResetPlayAuto is called
	/// after the flag changes, so the player's auto behaviour starts over under the new setting.
	/// </summary>
	private void ToggleAuto()
	{
		QuestManager.Instance.IsAuto = !QuestManager.Instance.IsAuto;
		
		_autoEffect.gameObject.SetActiveRecursively( QuestManager.Instance.IsAuto );
		
		PlayerManager.Instance.ResetPlayAuto();
		
		if (QuestManager.Instance.IsAuto)
            _autoButtonAni.Play("on");
        else {
            _autoButtonAni.Play("off");
            
            // Same as the tower branch: a hero still running when auto goes off has its target
            // cleared and is set to idle.
            if(null != PlayerManager.Instance && null != PlayerManager.Instance.GetPlayCharacter() && PlayerManager.Instance.GetPlayCharacter().IsPlayAnimation("run"))
            {
                PlayerManager.Instance.GetPlayCharacter()._target = null;
                PlayerManager.Instance.GetPlayCharacter().MoveStop();
                PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eIdle);
            }
        }
	}
	
    /// <summary>
    /// The four skill handlers pass fixed skill numbers 1 to 4 to PlayerManager.UseSkill.
    /// </summary>
    public void OnSkill1()
    {
        PlayerManager.Instance.UseSkill(1);
    }

    public void OnSkill2()
    {
        PlayerManager.Instance.UseSkill(2);
    }

    public void OnSkill3()
    {
        PlayerManager.Instance.UseSkill(3);
    }

    public void OnSkill4()
    {
        PlayerManager.Instance.UseSkill(4);
    }

    public void OnAccessorySkillClick()
    {
    }

	/// <summary>
	/// While a clear is being processed and the result panel has not appeared yet, this button does
	/// nothing. That keeps the player from leaving before the result shows.
	/// </summary>
	public void GoBack()
	{
        if (QuestManager.Instance._bQuestClear && !AdvQuestResultUI.Instance.gameObject.activeSelf)
            return;

		ShowAllHide();

		// _tempAuto holds the auto flag saved when the clear reply arrived. Auto is restored only
		// when that saved value was true.
		if(_tempAuto)
		{ 
			QuestManager.Instance.IsAuto = _tempAuto;
		}
		
        gameObject.SetActive(false);
        
        UserInfo.Instance.SendUserInfo();
        TownInfo.Instance.LoadTownWithAdvLobby();
	}

    /// <summary>
    /// Same guard as GoBack, but it checks the tower result panel. It also resets returnFloor to 0
    /// before the town loads.
    /// </summary>
    public void ChallengeToLobby()
    {
        if (QuestManager.Instance._bQuestClear && !ChallengeResult.Instance.gameObject.activeSelf)
            return;

        ChallengeTowerUI.Instance.returnFloor = 0;

        ShowAllHide();

        gameObject.SetActive(false);
        
        UserInfo.Instance.SendUserInfo();
        TownInfo.Instance.LoadTownWithAdvLobby();
        TopInfoUI.Instance.Show();
    }

    /// <summary>
    /// Has no clear guard. It goes to the tower screen instead of the adventure lobby.
    /// </summary>
    public void ChallengeToTowerUI()
    {
        ShowAllHide();

        gameObject.SetActive(false);
        
        UserInfo.Instance.SendUserInfo();
        TownInfo.Instance.LoadTowerWithCTopTowerUI();
        TopInfoUI.Instance.Show();
    }

	/// <summary>
	/// Has no yield before yield break, so the whole body runs on the first step when
	/// StartCoroutine is called. It works like GoBack without the clear guard, and hides the result
	/// panel first.
	/// </summary>
	IEnumerator ShowFirstRewardGoBack()
	{
	    AdvQuestResultUI.Instance.Hide();
		ShowAllHide();

		if(_tempAuto)
		{ 
			QuestManager.Instance.IsAuto = _tempAuto;
		}
		
        gameObject.SetActive(false);
        
        UserInfo.Instance.SendUserInfo();
        TownInfo.Instance.LoadTownWithAdvLobby();
        
        yield break;
	}
	
    /// <summary>
    /// Sets the held-button flag only when a play character exists. Show clears the flag again.
    /// </summary>
    void OnQuestMouseDown()
    {
        if (Main.Instance != null && PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
            Main.Instance.onLeftButtonDown = true;
    }

    /// <summary>
    /// Turns on the first heroCount slots and turns off the rest. For example, with heroCount 2 and
    /// three slots, slots 0 and 1 are shown and slot 2 is hidden.
    /// </summary>
    public void SetQuestHeroSlotActive(int heroCount)
    {
        for (int i = 0; i < _partyHeroSlot.Length; i++)
        {
            if (i < heroCount)
            {
                _partyHeroSlot[i].gameObject.SetActive(true);
            }
            else
            {
                _partyHeroSlot[i].gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Slot that OnClickAutoChange takes its hero from. It is fixed at 1, the first slot after the
    /// active-hero slot 0.
    /// </summary>
    private int quickChangeSlotNum = 1;
    /// <summary>
    /// Swaps in the hero from slot 1, unless that slot is dead or still cooling down.
    /// </summary>
    public void OnClickAutoChange()
    {
        if (!_partyHeroSlot[quickChangeSlotNum].IsWaitCoolTime() && !_partyHeroSlot [quickChangeSlotNum].IsDead)
            ChangeHeroSlot (_partyHeroSlot [quickChangeSlotNum].HeroIdx, quickChangeSlotNum);
    }
    
    /// <summary>
    /// Slot 0 always shows the hero being played. The outgoing hero goes to the last slot when that
    /// slot is alive and shown, and the last slot's hero moves into the slot the player tapped.
    /// Example with three slots: 0=A (playing), 1=B, 2=C. Calling ChangeHeroSlot(B's index, 1)
    /// gives 0=B, 1=C, 2=A.
    /// </summary>
    public void ChangeHeroSlot(int selectIdx, int slotIdx=0)
    {
        // A dead or hidden source slot cancels the change before any slot is altered.
        if (_partyHeroSlot[slotIdx].IsDead || !_partyHeroSlot[slotIdx].gameObject.activeSelf)
            return;

        _partyHeroSlot[0].SetHero(PlayerManager.Instance.Heros[selectIdx], selectIdx);
        
        if (slotIdx != 0)
        {
            // When the last slot is dead or hidden, the outgoing hero goes straight into the
            // tapped slot instead.
            if (!_partyHeroSlot[_partyHeroSlot.Length - 1].IsDead && _partyHeroSlot[_partyHeroSlot.Length - 1].gameObject.activeSelf)
            {
                if (slotIdx != _partyHeroSlot.Length - 1)
                {
                    _partyHeroSlot[slotIdx].SetHero(_partyHeroSlot[_partyHeroSlot.Length - 1].Hero, _partyHeroSlot[_partyHeroSlot.Length - 1].HeroIdx);
                }
                _partyHeroSlot[_partyHeroSlot.Length - 1].SetHero(PlayerManager.Instance.Heros[PlayerManager.Instance.CurPlayCharacterIdx], PlayerManager.Instance.CurPlayCharacterIdx);
            }
            else {
                _partyHeroSlot[slotIdx].SetHero(PlayerManager.Instance.Heros[PlayerManager.Instance.CurPlayCharacterIdx], PlayerManager.Instance.CurPlayCharacterIdx);
            }
        }
        
        // CurPlayCharacterIdx still names the outgoing hero here, because ChangeCharacter runs
        // only after this loop. Every other visible slot starts its cool time with that index, and
        // slot 0 gets the scale-up.
        for (int i = 0; i < _partyHeroSlot.Length; i++)
        {
            if (!_partyHeroSlot[i].gameObject.activeSelf)
                continue;

            if (i == 0)
            {
                _partyHeroSlot[i].ScaleUp();
            }
            else
            {
                _partyHeroSlot[i].SetCoolTime(PlayerManager.Instance.CurPlayCharacterIdx);
            }
        }
        
        PlayerManager.Instance.ChangeCharacter(selectIdx);
    }

    /// <summary>
    /// The hero index is also used as the slot index. This is only right while heroes sit in their
    /// starting slots.
    /// </summary>
    public void SetPartyHeroSlot(HeroCharacter hero, int heroIdx)
    {
        _partyHeroSlot[heroIdx].SetHero(hero, heroIdx);
    }
    
        /// <summary>
        /// Checks every 0.1 s until isWait_Recv_UserInfo is cleared, then opens the result panel.
        /// </summary>
        IEnumerator WaitRecvUserInfo()
        {
            while( isWait_Recv_UserInfo )
            {
                yield return new WaitForSeconds(0.1f);
            }
            
            ShowQuestResultPanel();
        }
    /// <summary>
    /// Handles the adventure clear reply. In normal play it is ignored unless the quest has reached
    /// kEnd. The invalid-session, hack and auth-key results return early without ending the battle.
    /// Success, fail and unknown codes all go on to the shared end steps below.
    /// </summary>
    public void S2C_AdvClear_Recv(CPacket packet)
    {
        ConnectUI.Instance.Hide();

        if(QuestStagePanel.Instance._startType == QuestStagePanel.StartType.Normal)
        {

            if (QuestManager.Instance.GetQuestState() != QuestState.kEnd)
                return;
        
        
            var recvData = packet.GetBsonPacket<S2C_AdvClear>();
            _advClear = recvData;
            
            switch ((AdvClearResult)recvData.advClearResult)
            {
                case AdvClearResult.kAdvClearSuccess:
                    // On a successful clear, the result panel waits for WaitRecvUserInfo. When
                    // _bQuestClear is not set, the panel opens at once.
                    if (QuestManager.Instance._bQuestClear)
                    {
                        isWait_Recv_UserInfo = true;
                        StartCoroutine( "WaitRecvUserInfo" );
                    }
                    else
                    {
                        AdvQuestResultUI.Instance.Show();
                    }
                    break;
                case AdvClearResult.kAdvClearFail:
                    AdvQuestResultUI.Instance.Show();
                    break;
                case AdvClearResult.kAdvClearInvalidSession:
                    return;
                    
                case AdvClearResult.kAdvClearHack:
                    MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("AdvClearResult.kAdvClearHack") );
                    return;
                case AdvClearResult.kNotAuthKey:
                    MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("NotAuthKey") );
                    return;
                case AdvClearResult.kDifferentAuthKey:
                    MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("DifferentAuthKey") );
                    return;
                    
                default:
                    MessageBoxUI.Instance.PushMessageBox(string.Format("ServerError! \n errorCode {0}", recvData.advClearResult));
                    break;
                    
            }
            
            // Refreshes user and adventure data from the server. The auto flag is saved into
            // _tempAuto and switched off before the battle ends, so auto does not go on playing
            // over the result screen. The exit buttons restore it later.
            UserInfo.Instance.SendUserInfo();
            QuestLobbyUI.Instance.Send_C2S_Adv_Info();
            _tempAuto = QuestManager.Instance.IsAuto;
            QuestManager.Instance.IsAuto = false;
            BattleManager.Instance.EndBattle();
        }
        else
        {
            // A clean-up: the reply carries one clear result per run
            AdvCleanUpResultPopup.Instance.Show(packet.GetBsonPacket<S2C_AdvCleanUp>());
            UserInfo.Instance.SendUserInfo();
        }
    }
    
    /// <summary>
    /// Parses the tower reply and hands it to one waiting coroutine. StopCoroutine by name first
    /// stops any earlier waiter, so two replies never both show a result.
    /// </summary>
    public void S2C_CtopClear_Recv(CPacket packet)
    {
        ConnectUI.Instance.Hide();
        
        var c_clear = packet.GetBsonPacket<S2C_ChallengeClear>();
        
        StopCoroutine("waitingCtopClear");
        StartCoroutine("waitingCtopClear", c_clear);
    }
    
    /// <summary>
    /// Ignored unless the quest has reached kEnd. After that it checks every 0.1 s while
    /// QuestManager.isChallengeClear is set. Results: 0 shows the result; 1 shows the fail panel
    /// and records the current floor in returnFloor; 2 exits silently; 3, 101 and 102 show
    /// messages; any other code shows the raw error. Only 0 and 1 reach the end steps below.
    /// </summary>
    IEnumerator waitingCtopClear(S2C_ChallengeClear c_clear)
    {
        if (QuestManager.Instance.GetQuestState() != QuestState.kEnd)
            yield break;

        while(QuestManager.Instance.isChallengeClear)
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        if(c_clear.Result == 0)
        {
            ChallengeResult.Instance.Show(c_clear);
        }else if(c_clear.Result == 1)
        {
            AdvQuestResultUI.Instance.ShowChallengFail();
            ChallengeTowerUI.Instance.returnFloor = ChallengeTowerUI.Instance._challengeFloor;
        }else if(c_clear.Result == 2)
        {
            yield break;
        }else if(c_clear.Result == 3)
        {
            MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("AdvClearResult.kAdvClearHack") );
            yield break;
        }else if(c_clear.Result == 101)
        {
            MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("NotAuthKey") );
            yield break;
        }else if(c_clear.Result == 102)
        {
            MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("DifferentAuthKey") );
            yield break;
        }else
        {
            MessageBoxUI.Instance.PushMessageBox(string.Format("ServerError! \n errorCode {0}", c_clear.Result));
            yield break;
        }
        
        UserInfo.Instance.SendUserInfo();
        // Saves the tower auto flag into the shared _tempAuto before the battle ends.
        _tempAuto = QuestManager.Instance.IsChallengeAuto;
        BattleManager.Instance.EndBattle();
        
        yield break;
    }
    
    /// <summary>
    /// Finds the slot whose HeroIdx matches and returns its cool-time state. It returns false for
    /// an index outside the slot count or when no slot holds that hero.
    /// </summary>
    public bool IsPartyHeroWaitCoolTime(int heroIdx)
    {
        if (heroIdx >= 0 && heroIdx < _partyHeroSlot.Length)
        {
            for (int i = 0; i < _partyHeroSlot.Length; i++)
            {
                if (_partyHeroSlot[i].HeroIdx == heroIdx)
                {
                    return _partyHeroSlot[i].IsWaitCoolTime();
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Bounds-checked lookup by slot position. It returns false for a bad index or an empty entry.
    /// </summary>
    public bool IsPartySlotWaitCoolTime(int slotIdx)
    {
        if(slotIdx >= 0 && _partyHeroSlot.Length > slotIdx && _partyHeroSlot[slotIdx] != null)
            return _partyHeroSlot[slotIdx].IsWaitCoolTime();
  
        return false;
    }
    
    /// <summary>
    /// Shows the amount with group separators, for example 12345 as "12,345", and replays the gold
    /// pop animation. ShowQuestUIPanel calls it with 0 to reset the counter.
    /// </summary>
    public void SetGetGold(int gold)
    {
        _getGoldLabel.text = gold.ToString("#,##0");
        
        _getGoldAnimation.Play("ani_GetGoldSprite_get");
    }
    
    public void HeroSlotEffectHide()
    {
        for (int i = 0; i < _partyHeroSlot.Length; i++)
        {
            _partyHeroSlot[i].HideEffect();
        }
    }

	/// <summary>
	/// Guarded like GoBack. It starts the lobby scene load in select-stage state and then tears
	/// down the HUD.
	/// </summary>
	public void OnSelectStageClick()
	{
        if (QuestManager.Instance._bQuestClear && !AdvQuestResultUI.Instance.gameObject.activeSelf)
            return;
  
        LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kSelectStage);  
               
		ShowAllHide();
        UserInfo.Instance.SendUserInfo();
        
        
		if(_tempAuto)
		{ 
			QuestManager.Instance.IsAuto = _tempAuto;
		}
		
        gameObject.SetActive(false);
	}

    // 다시하기
    public void OnReplayGameClick()
    {
        // Guarded like GoBack. It reloads the town in replay mode, so the same stage runs again.
        if (QuestManager.Instance._bQuestClear && !AdvQuestResultUI.Instance.gameObject.activeSelf)
            return;

        TownInfo.Instance.LoadTownWithAdvReplay();
        ShowAllHide();
        
        UserInfo.Instance.SendUserInfo();

        if(_tempAuto)
        { 
            QuestManager.Instance.IsAuto = _tempAuto;
        }

        gameObject.SetActive(false);
    }
    
	/// <summary>
	/// Like OnReplayGameClick without the clear guard. It completes on its first step because it
	/// never yields.
	/// </summary>
	IEnumerator ShowFirstRewardReplay()
	{
	    AdvQuestResultUI.Instance.Hide();
	    
        TownInfo.Instance.LoadTownWithAdvReplay();
        ShowAllHide();
        UserInfo.Instance.SendUserInfo();
        
        if(_tempAuto)
        { 
            QuestManager.Instance.IsAuto = _tempAuto;
        }

        gameObject.SetActive(false);

        yield break;
	}
	
	
	/// <summary>
	/// Moves on only when the stage table has an entry one past LastPlayIndex. Otherwise it shows
	/// the no-next-quest message and leaves the HUD as it is.
	/// </summary>
	IEnumerator ShowFirstRewardNextReplay()
	{
	    AdvQuestResultUI.Instance.Hide();
      
	    if( Table<AdvStageTableData>.GetProperty(QuestLobbyUI.Instance.LastPlayIndex+1) != null )
	    {
            TownInfo.Instance.LoadTownWithAdvNextPlay();
            ShowAllHide();
            UserInfo.Instance.SendUserInfo();

            if(_tempAuto)
            { 
                QuestManager.Instance.IsAuto = _tempAuto;
            }

            gameObject.SetActive(false);
	    }else
	    {
	        MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("AdvNextAreaPlayNotFountQuest") );
	    }

        yield break;
	}


    // 다음모험하기
    public void OnNextAdventurePlayClick()
    {
        // After a clear, it goes to the next stage only when the stage data names one; otherwise
        // it shows a message. With no clear, it loads the previous-play route instead.
        if (QuestManager.Instance._bQuestClear)
        {
            if(QuestManager.Instance.AdvStageData.NextStage > 0)
            {
                if (QuestManager.Instance._bQuestClear && !AdvQuestResultUI.Instance.gameObject.activeSelf)
                    return;

                TownInfo.Instance.LoadTownWithAdvNextPlay();
                ShowAllHide();
                
                UserInfo.Instance.SendUserInfo();

                if(_tempAuto)
                { 
                    QuestManager.Instance.IsAuto = _tempAuto;
                }

                gameObject.SetActive(false);
            }else
            {
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("AdvNextAreaPlayNotFountQuest") );
            }
        }else
        {
            TownInfo.Instance.LoadTownWithAdvPrevPlay();
            ShowAllHide();
            
            UserInfo.Instance.SendUserInfo();

            if(_tempAuto)
            { 
                QuestManager.Instance.IsAuto = _tempAuto;
            }

            gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// Cancel target of the stop popup opened from the scenario branch of OnBackButtonClick. It
    /// shows the scenario UI again.
    /// </summary>
    private void ScenarioExitCancle()
    {
        AdvScenarioUI.Instance.gameObject.SetActive(true);
	}
    
    /// <summary>
    /// The back button is handled in priority order. It first closes an active scenario (with a
    /// stop prompt), then chat, then an open exit popup. Next come the tutorial exit prompts. Last,
    /// rate-limited by _stopCancelTime, comes the mode-specific stop prompt.
    /// </summary>
    public void OnBackButtonClick()
    {
        if (AdvScenarioUI.Instance.gameObject.activeSelf)
        {
            AdvScenarioUI.Instance.gameObject.SetActive(false);
            
            _saveTimeScale = Time.timeScale;
            QuestManager.Instance.SetPause(true);
            CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);
            
            ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopQuestion"),
            gameObject, "StopAdvQuest", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopOK"),
            gameObject, "ScenarioExitCancle", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
        }
        else if (ChattingUI.Instance != null && ChattingUI.Instance.IsShow)
        {
            ChattingUI.Instance.Hide();
        }
        else if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
        {
            // A time scale of 0 means the popup came from a tutorial branch below. Those branches
            // freeze time, so the tutorial cancel path restores _saveTimeScale.
            if (Time.timeScale == 0f)
            {
                StopAdvCancelTutorial();
            }
            else
            {
                StopAdvCancel();
            }
        }
        
        else if ( ScenarioTutorialManager.Instance != null && ScenarioTutorialManager.Instance._isScenarioTutorialPlay )
        {
            // During tutorials, time is frozen directly instead of through SetPause, and the
            // prompt asks about leaving the game, not the quest.
            _saveTimeScale = Time.timeScale;
            Time.timeScale = 0.0f;

            ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("ExitGame"),
            Main.Instance.gameObject, "OnExitGame", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"),
		    QuestManager.Instance.gameObject, "StopAdvCancelTutorial", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
        }
        else if ( TutorialUI.Instance != null && TutorialUI.Instance.IsPlaying )
        {
            _saveTimeScale = Time.timeScale;
            Time.timeScale = 0.0f;

            ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("ExitGame"),
            Main.Instance.gameObject, "OnExitGame", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"),
		    QuestManager.Instance.gameObject, "StopAdvCancelTutorial", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
        }
        else if(Time.realtimeSinceStartup - _stopCancelTime > 3.0f)
        {
            if (QuestManager.Instance._bQuestClear && !AdvQuestResultUI.Instance.gameObject.activeSelf)
                return;

            if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
            {
                StopAdvCancel();
            }
            else if (null != BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
            {
                _saveTimeScale = Time.timeScale;
                QuestManager.Instance.SetPause(true);
                CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);
                ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("label_SkillTest_backButton"),
                gameObject, "StopSkillTest", InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxOK"),
                gameObject, "StopAdvCancel", InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxCancle"));
            }
            else if (null != BattleManager.Instance && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                // The tower prompt neither pauses the quest nor puts characters into wait, so the
                // battle keeps running behind it.
                _saveTimeScale = Time.timeScale;
                ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ChallengeStopQuestion"),
                gameObject, "StopAdvQuest", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopOK"),
                gameObject, "StopAdvCancel", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
            }
            else
            {
                _saveTimeScale = Time.timeScale;
                QuestManager.Instance.SetPause(true);
                CharacterManager.Instance.SetAllCharacterState(CharacterStateType.eWait);
                ExitMessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopQuestion"),
                gameObject, "StopAdvQuest", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopOK"),
                gameObject, "StopAdvCancel", InGameMessageTable.GetPropertyFromLanguage("AdvQuestStopCancel"));
            }
   
        }
        else
        {
            if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy)
            {
                StopAdvCancel();
            }
        }
    }
    
    /// <summary>
    /// Closes the tutorial exit popup and restores the saved time scale, then resyncs the button
    /// animations.
    /// </summary>
    public void StopAdvCancelTutorial()
	{
		ExitMessageBoxUI.Instance.Hide();
		Time.timeScale = _saveTimeScale;
		Instance.UpdateAutoPlayEffect();
		Instance.UpdateSpeedUpEffect();
	}
    
    /// <summary>
    /// Restores the time scale before the fail panel opens, stops every character and resyncs the
    /// buttons.
    /// </summary>
    public void StopAdvQuest()
	{
        Time.timeScale = _saveTimeScale;
		AdvQuestFail.Instance.Show();
		CharacterManager.Instance.SetAllStop();
		Instance.UpdateAutoPlayEffect();
		Instance.UpdateSpeedUpEffect();
	}

    /// <summary>
    /// Forces the time scale to 1 instead of the saved value. It ends the battle and marks the
    /// quest kEnd, restores IsAuto from _tmpIsAuto, and loads the lobby in picture-UI state.
    /// </summary>
    public void StopSkillTest()
    {
        Time.timeScale = 1.0f;

        if (MessageBoxUI.Instance.gameObject.activeSelf)
            MessageBoxUI.Instance.OnCloseButtonClick();
        
        if (Instance != null)
            Instance.StopPlayTimeCheck();
        
        ShowAllHide();
        CharacterManager.Instance.SetAllStop();
        BattleManager.Instance.EndBattle();
        
        QuestManager.Instance.SetQuestState(QuestState.kEnd);
        
        QuestManager.Instance.IsAuto = QuestManager.Instance._tmpIsAuto;

        HideQuestUI();
        gameObject.SetActive(false);

        LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kLobbyToPictureUI);
    }
    
	/// <summary>
	/// Restores the time scale and records the time of cancelling for the back-button throttle.
	/// Outside the tower, it also unpauses and returns characters to their state before the pause.
	/// The tower did not pause them, so they are left alone.
	/// </summary>
	public void StopAdvCancel()
	{
        ExitMessageBoxUI.Instance.Hide();
		Time.timeScale = _saveTimeScale;
		
		_stopCancelTime = Time.realtimeSinceStartup;
		
	    if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kChallengeTower)
	    {
            QuestManager.Instance.SetPause(false);

            CharacterManager.Instance.SetAllCharacterPrevState();
            CharacterManager.Instance.SetAllCharacterWaitFree();

            // A friend hero still in wait is moved to idle.
            if (PlayerManager.Instance.FriendHero != null && PlayerManager.Instance.FriendHero._currentState != null && PlayerManager.Instance.FriendHero._currentState.StateType == CharacterStateType.eWait)
            {
                PlayerManager.Instance.FriendHero.ChangeState(CharacterStateType.eIdle);
            }
	    }
        Instance.UpdateAutoPlayEffect();
        Instance.UpdateSpeedUpEffect();
	}
	
    public void PlaceInfoShow()
    {        
        if(ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
        {
            return;
        }
        
    }
    
    /// <summary>
    /// Only when the friend was actually called and the quest is playing: it tells the server which
    /// friend was used, shows the used marker and starts the countdown.
    /// </summary>
    public void CallFriendHero()
    {
        if( PlayerManager.Instance.CallFriendHero()  && QuestManager.Instance.GetQuestState() == QuestState.kPlaying)
        {
            //서버에 수정 요청한다..
            CPacket packet = new CPacket ();
    
            C2S_Adv_UseFriend advList = new C2S_Adv_UseFriend ();
            advList.uid = AdvReadyUI.Instance._friendHeroInfo.uid;

            packet.AddBsonPacket (advList, PacketType.Adv_UseFriend);
            ClientSocket.Instance.SendPacket (packet);
            
            //UI 표시
            _friendUsedSprite.SetActive(true);
            _friendHeroActiveTimer.gameObject.SetActive(true);
            
            // Both values are integers, so the bonus is whole seconds from a value stored in
            // hundredths. For example, 30 + 250/100 = 32.
            _friendHeroDestroyTimer = Table<GlobalTableData>.GetProperty("FriendCallTime").Note + UserInfo.Instance.GetVipTableData().AddFriendCallTime / 100;
            _friendHeroActiveTimer.text = _friendHeroDestroyTimer.ToString();
            StartCoroutine("FriendHeroDestroy");
        }
    }
    
    private int _friendHeroDestroyTimer = 0;
    /// <summary>
    /// Counts down once per second of scaled game time, skipping seconds while the battle is paused
    /// or a boss appearance plays. At zero it removes the friend hero and hides the timer. A timer
    /// that is already 0 does nothing.
    /// </summary>
    IEnumerator FriendHeroDestroy()
    {
        if(_friendHeroDestroyTimer > 0)
        {
            while(_friendHeroDestroyTimer > 0)
            {

                yield return new WaitForSeconds( 1.0f );
                if(BattleManager.Instance && !BattleManager.Instance.IsPause() && !QuestManager.Instance._isBossAppearPlaing)
                {
                    _friendHeroDestroyTimer--;
                }

                _friendHeroActiveTimer.text = _friendHeroDestroyTimer.ToString();
            }
            
            //소멸시킨다
            PlayerManager.Instance.RemoveFriendHero();
            _friendHeroActiveTimer.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Opens chat when a ChattingUI exists, or shows the in-preparation message when it does not.
    /// </summary>
    public void OnClickChatting()
    {
        if (ChattingUI.Instance != null)
            ChattingUI.Instance.Show();
        else
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("StaticLabel_InPreparation"));
    }
    
    
    /// <summary>
    /// Speed-up is locked on stages not yet cleared, with the same check and message as auto.
    /// </summary>
    public void OnClickSpeedUp()
    {
        if(AdvReadyUI.Instance.AdvStageData != null && UserInfo.Instance.UserInfoData.adv_clear_index < AdvReadyUI.Instance.AdvStageData.ID)
        {
            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("adv_Repeat_Play_Lock"),0));
            
            return;
        }
        
        
        if (null != QuestManager.Instance)
        {
            QuestManager.Instance.OnToggleTimeScaleUp();
        }
        UpdateSpeedUpEffect();
    }
    
    
    /////////////////////////////////////////////챌린지타워    
    public void StartPlayTimeCheck()
    {
        _ClearStarObj.SetActive(true);
        _isPlayTime = true;
        _inGamePlayTime = 0;
        _playTime_f = 0;
        
        _maxStar = QuestManager.Instance.AdvStageData.GetClearPoint;
        QuestManager.Instance._clear_Star = _maxStar;
        
        // Star and background sprites are both indexed by the background array's length. Index i
        // is lit when the stage offers more than i stars.
        for(int i = 0; i < _sprite_Clear_StarBG.Length; i++)
        {
            _sprite_Clear_StarBG[i].gameObject.SetActive(_maxStar > i);
            _sprite_Clear_Star[i].gameObject.SetActive(_maxStar > i);
        }
        
        _clear_Star_table.repositionNow = true;
        _clear_StarBG_table.repositionNow = true;
    
        _label_Clear_Time.text = "00:00";
    }
    
    /// <summary>
    /// Starts the tower countdown at the stage's first time limit and tells the server the timed
    /// run has begun.
    /// </summary>
    public void StartPlayChallengeTime()
    {
        _isPlayTime = true;
        _inGamePlayTime = QuestManager.Instance.AdvStageData.ClearTime_GetPoint1;
        _playTime_f = _inGamePlayTime;
        
        _label_ChallengeTime.text = "00:00";
        
        Send_ChallengeTimeStart();
    }
    
    /// <summary>
    /// Sends the challenge index from the tower's start data.
    /// </summary>
    public void Send_ChallengeTimeStart()
    {
        CPacket packet = new CPacket();
        
        C2S_ChallegeTimeStart c_timeStart = new C2S_ChallegeTimeStart();

        c_timeStart.challengeIdx = ChallengeTowerUI.Instance.c_start.challengeIdx;

        packet.AddBsonPacket(c_timeStart, PacketType.Challenge_TimeStart);
        ClientSocket.Instance.SendPacket(packet);
    }
    
    public void StopPlayTimeCheck()
    {
        _isPlayTime = false;
    }
    
    /// <summary>
    /// Formats seconds as minutes:seconds with two digits each. For example, 125 gives "02:05".
    /// </summary>
    private string timeChange(int t)
    {
        int subT = t % 60;
        int div = t / 60;
        
        
        
        return string.Format("{0}:{1}", div.ToString("00"), subT.ToString("00"));
    }
    
    /// <summary>
    /// Shows the auto-skill slot and one slot per selected potion. In modes other than adventure
    /// and tower, the default array of five zeros matches no case, so only the auto slot state is
    /// set.
    /// </summary>
    private void BuffSlotSet()
    {
        // 전투실행시 버프슬롯표시
        bool bAutoSkill = false;
        int[] setPortionTableIDs = new int[5];

        // 모험모드라면
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
        {
            bAutoSkill = AdvReadyUI.Instance.IsAutoSkill;
            setPortionTableIDs = AdvReadyUI.Instance.GetSelectPortionTableID();
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            bAutoSkill = ChallengeTowerUI.Instance.IsAutoSkill;
            setPortionTableIDs = ChallengeTowerUI.Instance.SelectPotionsTID;
        }

        // Every potion slot is hidden first, so potions from an earlier run do not stay visible.
        _buffSlot_Obj[(int)BuffType.AutoBuff].SetActive(bAutoSkill);
        for (int i = (int)BuffType.AutoBuff + 1; i < _buffSlot_Obj.Length; i++)
        {
            _buffSlot_Obj[i].SetActive(false);
        }

        // Maps potion IDs to fixed slots: attack 1, defence 2, attack speed 3, exp 4, gold 5.
        // SpeedBuff and any unlisted ID show nothing.
        for (int i = 0; i < setPortionTableIDs.Length; i++)
        {
            switch ((BuffType)setPortionTableIDs[i])
            {
                case BuffType.AttackBuff: _buffSlot_Obj[1].SetActive(true); break;
                case BuffType.DefecneBuff: _buffSlot_Obj[2].SetActive(true); break;
                case BuffType.AtkSpeedBuff: _buffSlot_Obj[3].SetActive(true); break;
                case BuffType.ExpBuff: _buffSlot_Obj[4].SetActive(true); break;
                case BuffType.GoldBuff: _buffSlot_Obj[5].SetActive(true); break;
            }
        }
        _buffSlot_Table.repositionNow = true;
    }
    
    ////자동반복
    public void OnAutoRepeatClick()
    {
        QuestManager.Instance.SetPause(true);
        _saveTimeScale = Time.timeScale;
        
        MessageBoxUI.Instance.PushMessageBox(string.Format("{0}\n{1} {2}/{3}", InGameMessageTable.GetPropertyFromLanguage("adv_auto_repeat_StopPopup"),
            InGameMessageTable.GetPropertyFromLanguage("static_label_outo_play"), QuestManager.Instance._adv_auto_count, Table<GlobalTableData>.GetProperty("AdvRepeatPlayMaxCount").Note),
             gameObject, "AutoRepeatContiue", InGameMessageTable.GetPropertyFromLanguage("TownBattleStopCancel"),
             gameObject, "AutoRepeatCancle", InGameMessageTable.GetPropertyFromLanguage("adv_ready_auto_repeat_Stop"));
    }
    
    /// <summary>
    /// Unpauses, then goes through StopAdvCancel to restore the time scale and the character
    /// states.
    /// </summary>
    public void AutoRepeatContiue()
    {
        QuestManager.Instance.SetPause(false);
        
        StopAdvCancel();
    }
    
    /// <summary>
    /// Turns off auto repeat and its indicator before resuming the same way.
    /// </summary>
    public void AutoRepeatCancle()
    {
        QuestManager.Instance.IsAutoRepeat = false;
        _autoRepeatObj.SetActive(false);
        StopAdvCancel();
    }
    
    /// <summary>
    /// Shows either the joystick skill set or the normal set, following the option. Buttons are
    /// named SkillButton{6 - n}. By position, i=0 gives "SkillButton5". When the hero's skill order
    /// has an entry for a button's skill, n is that entry's skill_idx instead, so skill_idx 2 gives
    /// "SkillButton4".
    /// </summary>
    public void RepositionSkillButton()
    {
        if (GameOptionsUI.Instance.joystickOption)
        {
            _joystickSkillObj.gameObject.SetActive(true);
            _skillObj.gameObject.SetActive(false);
            
            for(int i=0;i < _joySkillButton.Length;i++)
            {
                _joySkillButton[i].gameObject.name = string.Format("SkillButton{0}",6 - (i + 1));
            }

            if(HeroInven.Instance != null && HeroInven.Instance.HeroSkillList != null)
            {
                var playCharacter = PlayerManager.Instance.GetPlayCharacter() as HeroCharacter;
                if (playCharacter != null)
                {
                    var orderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(playCharacter.Data.ID);
                    if(orderList != null)
                    {
                        for(int i=0;i < _joySkillButton.Length;i++)
                        {
                            if(_joySkillButton[i]._skillData != null)
                            {
                                SkillOrderInfo info = orderList.GetSkillInfo(_joySkillButton[i]._skillData.ID);
                                if(info != null)
                                {
                                    _joySkillButton[i].gameObject.name = string.Format("SkillButton{0}",6 - (info.skill_idx));
                                }
                            }
                            
                        }
                    }
                }
                
            }
            
        }
        else
        {
            _joystickSkillObj.gameObject.SetActive(false);
            _skillObj.gameObject.SetActive(true);
            
            for(int i=0;i < _skillButton.Length;i++)
            {
                _skillButton[i].gameObject.name = string.Format("SkillButton{0}",6 - (i + 1));
            }

            if(HeroInven.Instance != null && HeroInven.Instance.HeroSkillList != null)
            {
                var playCharacter = PlayerManager.Instance.GetPlayCharacter() as HeroCharacter;
                if (playCharacter != null)
                {
                    var orderList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(playCharacter.Data.ID);
                    if(orderList != null)
                    {
                        for (int i = 0; i < _skillButton.Length; i++)
                        {
                            if(_skillButton[i]._skillData != null)
                            {
                                SkillOrderInfo info = orderList.GetSkillInfo(_skillButton[i]._skillData.ID);
                                if(info != null)
                                {
                                    _skillButton[i].gameObject.name = string.Format("SkillButton{0}",6 - (info.skill_idx));
                                }
                            }
                            
                        }
                    }
                }
                
            }
            
        }
    }
    
    /// <summary>
    /// Sends a basic attack through PlayerManager.
    /// </summary>
    public void OnClickAttckButton()
    {
        PlayerManager.Instance.UseAttack();
    }
    
    /// <summary>
    /// Passes the evasion press to the joystick manager.
    /// </summary>
    public void OnClickEvastionButton()
    {
        JoyStickManager.Instance.UseEvastion();
    }
    
    
    /// <summary>
    /// Flips the joystick option and updates the joystick, sprite and label to match. Then
    /// PlayerManager.SetSkillButton runs so the skill buttons follow the new layout.
    /// </summary>
    public void OnChangeJoystick()
    {
        GameOptionsUI.Instance.joystickOption = !GameOptionsUI.Instance.joystickOption;
        
        if(GameOptionsUI.Instance.joystickOption)
        {

            JoyStickManager.Instance.Show();
            _spr_joyChange.spriteName = "mark_grade01";
            _label_joyChange.text = "ON";
        }else 
        {
            JoyStickManager.Instance.Hide();
            _spr_joyChange.spriteName = "mark_grade02";
            _label_joyChange.text = "OFF";
        }
            
        PlayerManager.Instance.SetSkillButton();
    }
}
