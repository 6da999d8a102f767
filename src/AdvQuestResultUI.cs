/*
 * Drives the result screen shown when an adventure stage ends. Show fills either the success panel
 * (rewards, stars, clear time, hero slots) or the fail panel, resets each hero to its saved level
 * and exp, and then re-adds the run's exp. It then starts two coroutines: AccountLevelEffect
 * animates the account exp gauge, and ShowGetItem reveals rewards one by one and waits, in a fixed
 * order, for the scenario, bingo, first-clear reward, max-level hero and account level-up popups
 * to close. Show passes state to ShowGetItem through _maxLevelHero and the beforeLevel field, both
 * set before that coroutine starts. ShowGetItem ends by re-enabling the success buttons or, during
 * auto repeat, showing a count popup and replaying the stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdvQuestResultUI : MonoBehaviour
{
	/// <summary>
	/// 다음 오픈 될 떄 오픈될 것을 선택시 해당 스크립트에
	/// 알고리즘으로 처리해주는 인덱스값을 처리해주면 된다.
	/// NEXT OPEN 해당되는값이 아니면 NONE을 션택해주면 된다.
	/// </summary>
	public enum NextOpenType
	{
		NONE,
		AREAOPEN        = 1,
        DIFFICULTYOPEN  = 2,
        CHALLENGETOWER	= 6,
		BOSSRAID        = 7,
	} 
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
	/// is destroyed.
	/// </summary>
	public static AdvQuestResultUI Instance;
	public GameObject _uiObj;
	
	public UILabel _label_Success_Gold;
	public UILabel _label_Success_GetExp;
	public UITable _table_Success_Item;
	public UILabel _label_Success_CurrentArea;
	public GameObject _getItemShard;
	
	public GameObject _successPanel;
	public GameObject _failPanel;
	
	
	//success_ButtonLabel
	public UILabel _buttonLabel_Success_NextArea;
	//fail_ButtonLabel
	public UILabel _buttonLabel_Fail_NextArea;
	

	//staticLabel
	public UILabel _staticButtonLabel_Ok;
	public UILabel _staticButtonLabel_Replay;
	public UILabel _staticButtonLabel_Select_Stage;
	public UILabel _staticButtonLabel_Fail_Ok;
	public UILabel _staticButtonLabel_Fail_Replay;
	public UILabel _staticButtonLabel_Fail_Select_Stage;
	public UILabel _txt_getGold;

	public AdvQuestResultGetItem[] _getItem;
	public AdvQuestResultHeroSlot[] _successHeroSlot;
	/// <summary>
	/// Makes Localization run only on the first Show call; later calls reuse the label texts
	/// already set.
	/// </summary>
	bool _isFirstShow = true;

	/// <summary>
	/// Grey tint for the sprites of disabled buttons; _Dim_Ori_Color is the full white that
	/// restores them.
	/// </summary>
	private Color _Dim_Color = new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f, 1.0f);
	private Color _Dim_Ori_Color = new Color(1f,1f,1f,1f);
    /// <summary>
    /// Gold tint for the gold label when an event bonus is included in the shown amount.
    /// </summary>
    private Color _Bonus_Color = 	new Color(244f / 255.0f, 197f / 255.0f, 15f / 255.0f, 1.0f);
	private Color _Ori_Color = Color.white;

	public UIButton _nextAreaButton;

	private TweenRotation _resultUiRotation;

	public UISlider _Account_Exp_Gage;
	public UILabel _label_Account_Level;
	public UILabel _label_Account_Exp;
	public UISprite _sp_Account_Icon;
	public UILabel _static_Success_ClearTime;
	public UILabel _label_Success_ClearTime;
	public UILabel _label_Success_AccountExp;
	public UILabel _label_Nick;
	public UISprite[] _getStar;
	public UISprite[] _getStarBG;
	public GameObject _levelUpEffectObj;
	public Animation _levelUPAnimation;
	/// <summary>
	/// Holds the last argument passed to SuccessButtonDisable.
	/// </summary>
	bool _isButtonDim = false;

	public GameObject _autoRepeat_Popup;
	public UILabel _staticlabel_Popup_Title;
	public UILabel _staticlabel_popup1;
	public UILabel _staticlabel_popup2;
	public UILabel _staticlabel_popupOk;

	public UILabel _label_autoRepeatCount;
	
	public UILabel _staticLabel_reward_Title;

	/// <summary>
	/// Rebuilt with three empty slots on every Show and filled from index 0, so ShowGetItem only
	/// needs to test index 0 to know whether any hero reached max level in this run.
	/// </summary>
	public HeroCharacter[] _maxLevelHero;

	void Awake()
	{
		Instance = this;
		// The inner UI object is switched on here while the root is switched off, so it is already
		// active whenever Show or ShowChallengFail activates the root.
		_uiObj.SetActive (true);
		this.gameObject.SetActive (false);
	}
	
	void OnDestroy ()
	{
		Instance = null;
	}
	
	void Start ()
	{

	}

	void Localization()
	{
		
		// The fail-panel buttons below use the same message keys as these success-panel buttons.
		_staticButtonLabel_Ok.text = InGameMessageTable.GetPropertyFromLanguage ("_staticLabel_Lobby");
		_staticButtonLabel_Replay.text = InGameMessageTable.GetPropertyFromLanguage ("_staticButtonLabel_Replay");
		_staticButtonLabel_Select_Stage.text = InGameMessageTable.GetPropertyFromLanguage ("_staticLabel_StageSelect");

		_staticlabel_Popup_Title.text = InGameMessageTable.GetPropertyFromLanguage ("adv_auto_repeat_popup_title");
		_staticlabel_popup1.text = InGameMessageTable.GetPropertyFromLanguage ("adv_auto_repeat_pupup1");
		_staticlabel_popup2.text = InGameMessageTable.GetPropertyFromLanguage ("adv_auto_repeat_pupup2");
		_staticlabel_popupOk.text = InGameMessageTable.GetPropertyFromLanguage ("adv_auto_repeat_pupupOk");

		_static_Success_ClearTime.text = InGameMessageTable.GetPropertyFromLanguage ("static_AdvResult_ClearTime");
		_staticLabel_reward_Title.text = InGameMessageTable.GetPropertyFromLanguage ("static_label_accumulate_reward");


		_staticButtonLabel_Fail_Ok.text = InGameMessageTable.GetPropertyFromLanguage ("_staticLabel_Lobby");
		_staticButtonLabel_Fail_Replay.text = InGameMessageTable.GetPropertyFromLanguage ("_staticButtonLabel_Replay");
		_staticButtonLabel_Fail_Select_Stage.text = InGameMessageTable.GetPropertyFromLanguage ("_staticLabel_StageSelect");

		_txt_getGold.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GetGold");
	}


	public void Show()
	{
		if (_isFirstShow)
		{
			Localization ();
			_isFirstShow = false;
		}
		_autoRepeat_Popup.SetActive (false);
		_challengeFailButtonObj.SetActive (false);
		_maxLevelHero = new HeroCharacter[3];
		// The coroutines started here wait with WaitForSeconds, which runs on scaled time, so a
		// time scale left at zero would stall them.
		Time.timeScale = 1f;
		// Only a placeholder; on success it is replaced by _successHeroSlot before it is used.
		AdvQuestResultHeroSlot[] tempSuccessSlot = new AdvQuestResultHeroSlot[3];
        AdvQuestUI.Instance.HeroSlotEffectHide();
        // Stops clicks from reaching the quest UI under this screen; Hide turns the collider back
        // on.
        AdvQuestUI.Instance.gameObject.GetComponent<BoxCollider>().enabled = false;   //UI 컬라이더 막기        
		this.gameObject.SetActive(true);
        _levelUpEffectObj.SetActive(false);

		if(QuestManager.Instance.IsAutoRepeat)
		{
            // During auto repeat the success buttons stay dimmed; ShowGetItem enables them again
            // only if auto repeat has been turned off by the end of its sequence.
            SuccessButtonDisable(true);
		}



        if(BigSizeEventPopupUI.Instance != null)
        {
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kAdvResult);
        }

		if (_getItemShard.gameObject != null) {
			_getItemShard.gameObject.SetActive(false);
		}
        _successPanel.SetActive(QuestManager.Instance._bQuestClear);
		_failPanel.SetActive(!QuestManager.Instance._bQuestClear);
		if (QuestManager.Instance._bQuestClear) {
            _label_Success_CurrentArea.text = QuestManager.Instance.GetQuestName();
			_buttonLabel_Success_NextArea.text = InGameMessageTable.GetPropertyFromLanguage ("_staticButtonLabel_NextArea");
			// The "#,##0" format adds thousands separators, so 12345 becomes "12,345".
			_label_Success_Gold.text = AdvQuestUI.Instance._advClear.getGold.ToString("#,##0");
			_label_Success_GetExp.text = AdvQuestUI.Instance._advClear.getExp.ToString("#,##0");
            _label_Success_AccountExp.text = AdvQuestUI.Instance._advClear != null ? string.Format("{0}",AdvQuestUI.Instance._advClear.getAccountExp.ToString("#,##0")) : "0";
			tempSuccessSlot = _successHeroSlot;
			_label_Success_GetExp.color = _Ori_Color;

            // getGold already includes the event bonus, so the base is shown as the difference;
            // getGold 1500 with bonus 500 gives "1000 + Bonus 500".
            if(UserInfo.Instance.IsActiveEvent(EventID.kAdventureGold) && AdvQuestUI.Instance._advClear.event_bonus_gold > 0)
            {
                _label_Success_Gold.color = _Bonus_Color;
                _label_Success_Gold.text = string.Format("{0} + Bonus {1}",AdvQuestUI.Instance._advClear.getGold - AdvQuestUI.Instance._advClear.event_bonus_gold,AdvQuestUI.Instance._advClear.event_bonus_gold);
            }

			for(int i=0; i<_getStarBG.Length; i++)
			{
				// Backgrounds show the stage's total clear points, while every earned star starts
				// hidden and ClearStarEffect reveals them.
				_getStarBG[i].gameObject.SetActive( i < QuestManager.Instance.AdvStageData.GetClearPoint ); 
				_getStar[i].gameObject.SetActive(false);
			}

            _label_Success_ClearTime.text = GameUtil.GetTimeString((int)AdvQuestUI.Instance._inGamePlayTime);
			// Started by name with the earned star count as its one argument.
			StartCoroutine ("ClearStarEffect", QuestManager.Instance._clear_Star);
            if (AdvQuestUI.Instance._advClear != null && AdvQuestUI.Instance._advClear.first_clear)
            {
                // A first clear keeps the buttons dimmed until ShowGetItem has shown the clear
                // reward popup.
                SuccessButtonDisable(true);
            }
			int maxLevelheroIdx = 0;	
			for(int i=0; i<tempSuccessSlot.Length; i++)
			{
				if(i < PlayerManager.Instance.GetHeroCount())
				{
					HeroCharacter hero = PlayerManager.Instance.GetHeorWithIdx(i);
					// A hero counts as newly maxed when its level now meets MaxHeroLevel but its
					// saved pre-battle level was below it. Heroes already at max before the run
					// are not collected.
					if (hero._heroInfo.level >= Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note && hero._saveLevel.Get() < Table<GlobalTableData>.GetProperty("MaxHeroLevel").Note)
					{
						_maxLevelHero [maxLevelheroIdx++] = hero;
					}
					tempSuccessSlot[i].Show(hero);
				}else{
					// Slots past the party's hero count are hidden.
					tempSuccessSlot[i].Hide();
				}
			}
		}else{
			//실패UI
			
			//돌아갈 스테이지가 있을때
			_buttonLabel_Fail_NextArea.text = InGameMessageTable.GetPropertyFromLanguage ("_staticButtonLabel_PrevArea");
			// A stage ID of zero or less means there is no earlier stage, so the previous-area
			// button is greyed out and its collider turned off. Otherwise both are restored,
			// because the same button persists between shows.
			if(AdvStageTable.GetBeforeStageID( QuestManager.Instance._currentQuestIdx ) <= 0)
			{
				UISprite tempSprite = _buttonLabel_Fail_NextArea.transform.parent.GetComponent<UISprite>();
				if(tempSprite != null)
				{
					tempSprite.color = _Dim_Color;
					tempSprite.GetComponent<BoxCollider>().enabled = false;
				}
				tempSprite = null;
			}else{
				UISprite tempSprite = _buttonLabel_Fail_NextArea.transform.parent.GetComponent<UISprite>();
				if(tempSprite != null)
				{
					tempSprite.color = _Dim_Ori_Color;
					tempSprite.GetComponent<BoxCollider>().enabled = true;
				}
				tempSprite = null;
			}
			

			// A failed run always ends auto repeat.
			QuestManager.Instance.IsAutoRepeat = false;
		}

        _label_Nick.text = UserInfo.Instance.UserInfoData.nickname;
        _sp_Account_Icon.spriteName = UserInfo.Instance.getAccountLevelIconName();

        if (PlayerManager.Instance.GetPlayCharacter() != null)
            PlayerManager.Instance.GetPlayCharacter().PlayAnimation("idle");

        //exp update
        for (int i = 0; i < PlayerManager.Instance.Heros.Count; i++)
        {
            if(PlayerManager.Instance.Heros[i]!=null)
            {
                // Each hero is set back to its saved pre-battle level and exp, and AddExp below
                // applies this run's exp on top of that base.
                PlayerManager.Instance.Heros[i]._heroInfo.level = (int)PlayerManager.Instance.Heros[i]._saveLevel;
                PlayerManager.Instance.Heros[i]._heroInfo.exp = (int)PlayerManager.Instance.Heros[i]._saveExp;
            }
        }      

        PlayerManager.Instance.AddExp(AdvQuestUI.Instance._advClear.getExp);
        if(AdvQuestUI.Instance._advClear.vip_bonus_exp > 0)
        {
            // VIP bonus exp is added as a second AddExp call, and only when it is positive.
            PlayerManager.Instance.AddExp(AdvQuestUI.Instance._advClear.vip_bonus_exp);
        }

        //계정 Exp업데이트와 효과는 코루틴으로 구현
        int accExp = QuestStagePanel.Instance._beforeAccountExp;
        // Stored in the field, not a local, because ShowGetItem later compares it with the current
        // account level to decide on the level-up popup.
        beforeLevel = QuestStagePanel.Instance._beforeAccountLevel;
		// Below the max account level the gauge animates from the pre-stage snapshot to the
		// current values. At max level it is fixed full and labelled "MAX".
		if (beforeLevel < Table<GlobalTableData>.GetProperty("MaxAccountLevel").Note)
		{
			StartCoroutine (AccountLevelEffect (beforeLevel, accExp, UserInfo.Instance.UserInfoData.accountInfo.level, UserInfo.Instance.UserInfoData.accountInfo.exp));
		}
		else
		{
			_Account_Exp_Gage.value = 1;
			_label_Account_Exp.text = "MAX";
			_label_Success_AccountExp.text = "0";
			_label_Account_Level.text = UserInfo.Instance.UserInfoData.accountInfo.level.ToString ();
		}
        //스토리가 있는 스테이지는 아래 코드로 출력


    
        if (QuestManager.Instance._bQuestClear)
        {
            // The clear scenario plays only when the quest index is a multiple of 10; 20 plays it
            // and 21 does not. ShowGetItem waits for it to close.
            if ((QuestManager.Instance._currentQuestIdx % 10) == 0)
            {
                AdvScenarioUI.Instance.PlayStart(AdvScenarioConditionType.kAdventureClear);
            }
        }
	
		//showItem 코루틴 Start
		StopCoroutine ("ShowGetItem");
		// Stopping by name before restarting keeps a repeated Show from running two reward
		// sequences at once. This works because the coroutine is also started by name.
		StartCoroutine ("ShowGetItem");
	}

	void ChallengeLocalization()
	{
		_label_challenge_Fail_OK.text = InGameMessageTable.GetPropertyFromLanguage ("_staticLabel_Lobby");
		_label_challenge_Fail_TowerUI.text = InGameMessageTable.GetPropertyFromLanguage ("label_ChallengeSelectFloor");
		
	}

    bool isChallengeFirst = true;
	/// <summary>
	/// Challenge-failure path: both result panels stay hidden and only the challenge fail buttons
	/// show. Their labels are localized once through isChallengeFirst.
	/// </summary>
	public void ShowChallengFail()
	{
		if (isChallengeFirst) {
			isChallengeFirst = false;
			ChallengeLocalization ();
		}

       
        Time.timeScale = 1;
        AdvQuestUI.Instance.HeroSlotEffectHide();

        this.gameObject.SetActive(true);
        _levelUpEffectObj.SetActive(false);
        _successPanel.SetActive(false);
        _failPanel.SetActive(false);
		_challengeFailButtonObj.SetActive (true);

		BattleManager.Instance.EndBattle();
		
	}
	
	public void Hide ()
	{

		// Undoes the collider block set in Show.
		AdvQuestUI.Instance.gameObject.GetComponent<BoxCollider>().enabled = true;
		this.gameObject.SetActive (false);
	}

	
	/// <summary>
	/// Activates the slots about to be used, lets the table lay them out, then hides them all.
	/// After one frame it reveals each item in turn, waiting for its AdvReward_A animation to
	/// finish before starting the next.
	/// </summary>
	IEnumerator ShowGetItem()
	{
        // With no reward array the count is 0, so every slot is hidden and only the event item can
        // appear.
        int getItemCount = AdvQuestUI.Instance._advClear.reward_item != null ? AdvQuestUI.Instance._advClear.reward_item.Length : 0;		
		for(int i=0;i<_getItem.Length;i++){
			if(i < getItemCount ){
				_getItem[i].gameObject.SetActive(true);
			}
			else
			{	_getItem[i].gameObject.SetActive(false);
			}
		}

		// 이벤트 열렸다면 아이템 하나 붙여준다.
        if (AdvQuestUI.Instance._advClear.eventGartherItemCount > 0)
		{
			// The gather-event item takes the slot right after the last regular reward.
			_getItem[getItemCount].gameObject.SetActive(true);
		}
		// Reposition runs while the final set of slots is active, so their positions are fixed
		// before they are hidden for the reveal.
		_table_Success_Item.Reposition ();

        for (int i=0;i<_getItem.Length;i++){
            _getItem[i].gameObject.SetActive(false);
        }
		
		_getItemShard.gameObject.SetActive (false);
		
		yield return new WaitForEndOfFrame ();
	
		for(int i=0;i<_getItem.Length;i++){
			if(i < getItemCount ){
                _getItem[i].Show(AdvQuestUI.Instance._advClear.reward_item[i].getItemType, AdvQuestUI.Instance._advClear.reward_item[i].getItemId, AdvQuestUI.Instance._advClear.reward_item[i].getItemCount);
				_getItem[i].animation.Play ("AdvReward_A");
				
				// Polled every 0.1 seconds, so rewards appear strictly one after another.
				while(_getItem[i].animation.isPlaying)
				{
					yield return new WaitForSeconds(.1f);
				}
			}
		}
        
		//이벤트 창 보여주기
    	if (AdvQuestUI.Instance._advClear.eventGartherItemCount > 0) {
			GatherEventInfo gatherInfo = UserInfo.Instance.GetGatherEventInfo (EventGatherType.kAdventure);
			// The event item is shown last and is not waited on.
			_getItem [getItemCount].Show ("item", gatherInfo.gather_item_table_id, AdvQuestUI.Instance._advClear.eventGartherItemCount);
			_getItem [getItemCount].animation.Play ("AdvReward_A");
		}

		yield return null;
		
		// Highlights stay off while the popups below are open; the end of this coroutine turns
		// them back on one at a time.
		for(int i=0;i<_getItem.Length;i++){
			if(_getItem[i].gameObject.activeSelf)
			{
				_getItem[i]._highlight_anim.gameObject.SetActive(false);
			}
		}
		
		if(_getItemShard.activeInHierarchy)
		{
			_getItemShard.GetComponent<AdvQuestResultGetItem>()._highlight_anim.gameObject.SetActive(false);
		}



		// Waits for the clear scenario that Show may have started.
		while(AdvScenarioUI.Instance != null && AdvScenarioUI.Instance.gameObject.activeInHierarchy)
		{
			yield return new WaitForSeconds(.1f);
		}
        
		while(BingoGetPopupUI.Instance._uiObj.activeSelf)
		{
			yield return new WaitForSeconds(.1f);
		}

        // First-clear rewards are shown only when advClearResult is 0; the sequence pauses until
        // that popup closes.
        if (AdvQuestUI.Instance._advClear !=  null && AdvQuestUI.Instance._advClear.advClearResult == 0 && AdvQuestUI.Instance._advClear.first_clear)
		{
            QuestClearRewardUI.Instance.Show();
            AdvQuestUI.Instance._questClearRewardUIAnimation.Play("QuestClearReward_A");

            while (QuestClearRewardUI.Instance != null && QuestClearRewardUI.Instance.gameObject.activeInHierarchy)
            {
                yield return new WaitForSeconds(.1f);
            }

			// 튜토리얼 검사 - 재화 획득 보여주기
			if (TutorialUI.Instance && TutorialUI.Instance.IsTutorial() && TutorialUI.Instance.IsPlaying == false)
			{
				TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kQuestResultPanel, gameObject);
			}

            if (AdvQuestUI.Instance._advClear.clearAdvIndex.Equals(101001))
            {

                com.adjust.sdk.AdjustEvent adEvent = new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN");
                com.adjust.sdk.Adjust.trackEvent(adEvent);

                AsatPlugin.Event("tutorialcomplete", 1);
            }
			yield return null;
		}

        // 영웅 만람 레벨 체크

		if (_maxLevelHero.Length > 0 && _maxLevelHero [0] != null) {
			QuestHeroMaxLvRewardUI.instance.Show (_maxLevelHero);
			QuestManager.Instance.IsAutoRepeat = false;
			while (QuestHeroMaxLvRewardUI.instance.gameObject.activeSelf) {
				yield return new WaitForSeconds (.1f);
			}
		}
       	
	    
        // 계정 레벨 체크

        if (beforeLevel < UserInfo.Instance.UserInfoData.accountInfo.level)
        {

            if (QuestManager.Instance.IsAutoRepeat)
            {
                // During auto repeat, reaching any of these unlock levels cancels auto repeat, so
                // the level-up popup is shown. Other level-ups during auto repeat skip the popup.
                if((Table<GlobalTableData>.GetProperty("CastleLimitLevel").Note == UserInfo.Instance.UserInfoData.accountInfo.level) ||
                    (Table<GlobalTableData>.GetProperty("PlunderAccountLevel").Note == UserInfo.Instance.UserInfoData.accountInfo.level) ||
                    (Table<GlobalTableData>.GetProperty("TeamMatchAccountLevel").Note == UserInfo.Instance.UserInfoData.accountInfo.level) ||
                    (Table<GlobalTableData>.GetProperty("PvpArenaAccountLevel").Note == UserInfo.Instance.UserInfoData.accountInfo.level) ||
                    (Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note == UserInfo.Instance.UserInfoData.accountInfo.level) ||
                    (Table<GlobalTableData>.GetProperty("BossDungenOpenLevel").Note == UserInfo.Instance.UserInfoData.accountInfo.level))
                {
                    QuestManager.Instance.IsAutoRepeat = false;
                }


            }

            if (!QuestManager.Instance.IsAutoRepeat)
            {
                // The level-up popup waits for the area-open animation to finish, so the two do
                // not overlap.
                while (AdvQuestUI.Instance._areaOpenUIAnimation.isPlaying)
                {
                    yield return new WaitForSeconds(0.1f);
                }

				AccountLevelUpPopup.Instance.Show(beforeLevel, UserInfo.Instance.UserInfoData.accountInfo.level);
				while(AccountLevelUpPopup.Instance.gameObject.activeSelf)
				{
					yield return new WaitForSeconds(.1f);
				}
            }
        }
        
        //반복플레이 체크

        if (!QuestManager.Instance.IsAutoRepeat)
        {

            SuccessButtonDisable(false);
        }else{
			yield return new WaitForSeconds (1);
			// Shows the label text, the current repeat count and the maximum, for example "...
			// 3/10".
			_label_autoRepeatCount.text = string.Format("{0} {1}/{2}",InGameMessageTable.GetPropertyFromLanguage ("adv_auto_repeat_count"),QuestManager.Instance._adv_auto_count,Table<GlobalTableData> .GetProperty("AdvRepeatPlayMaxCount").Note);
			_autoRepeat_Popup.SetActive (true);
			yield return new WaitForSeconds (3);

			// Checked again after the 3 second wait, so calling IsAutoCancel while the popup is up
			// prevents the replay.
			if(QuestManager.Instance.IsAutoRepeat)
			{
				ConnectUI.Instance._donHideUI = true;
				AdvQuestUI.Instance.OnReplayGameClick();
			}
            
        }

		for(int i=0;i<_getItem.Length;i++){
			if(_getItem[i].gameObject.activeSelf)
			{
				// Highlights come back one visible slot at a time, 0.4 seconds apart.
				_getItem[i]._highlight_anim.gameObject.SetActive(true);
				yield return new WaitForSeconds(.4f);
			}
		}
		
		if(_getItemShard.activeInHierarchy)
		{
			_getItemShard.GetComponentInChildren<AdvQuestResultGetItem>()._highlight_anim.gameObject.SetActive(true);
		}

	}
	
	/// <summary>
	/// Takes the first nonzero hero ID in the selected party and loads its model under _heroDummy.
	/// An equipped costume prefab replaces the default DataCode path, and any model from an earlier
	/// call is destroyed first.
	/// </summary>
	private void CreateMainHero()
	{
		int partyIdx = HeroInven.Instance.HeroInvenData.selectPartyNumber;
		int[] heroPartyArr = HeroInven.Instance.HeroInvenData.party[partyIdx];
		
		// Stays 0 if every party slot is empty.
		int heroId = 0;
		for(int i = 0; i < heroPartyArr.Length; i++)
		{
			if(heroPartyArr[i] != 0)
			{
				heroId = heroPartyArr[i];
				break;
			}
		}
		
		HeroInfo heorInfo = HeroInven.Instance.GetHeroInfo(heroId); 
		HeroTableData heroTableData = Table<HeroTableData>.GetProperty (heorInfo.hero_table_id);
		
		if(heroTableData != null)
		{
			string heroPath = ResourceManager.CharacterPath();
			heroPath += heroTableData.DataCode;
			CostumeTableData costume = UserInfo.Instance.GetEquipCostume (heroTableData.ID);
			if (costume != null)
			{
				heroPath = ResourceManager.CharacterPath() + costume.CostumePrefab;
			}
			
			
			if(_heroObj != null)
			{
				Destroy(_heroObj);
			}
			_heroObj = ResourceManager.Instance.RetrieveObject<GameObject>(heroPath);
			// RetrieveObject returns the prefab, and AddChild creates the instance under
			// _heroDummy that replaces the reference.
			_heroObj = NGUITools.AddChild(_heroDummy, _heroObj);
			_heroObj.transform.localScale = new Vector3(180f,180f,180f);
			_heroObj.transform.eulerAngles = new Vector3(0,180,0);
			
			UICharacter uiCharacter = _heroObj.AddComponent<UICharacter>();
			uiCharacter.SetParticleScale(180f);
			
			NavMeshAgent agent = uiCharacter.GetComponent<NavMeshAgent>();
			
			if (agent != null)
			{
				// The model sits in UI space, so its navigation agent is switched off to keep it
				// where it was placed.
				agent.enabled = false;
			}
			
			uiCharacter.PlayAnimation("stand1");
		}
	}
	/// <summary>
	/// Turns auto repeat off before opening stage select, which also stops the pending replay in
	/// ShowGetItem.
	/// </summary>
	public void IsAutoCancel()
	{
		QuestManager.Instance.IsAutoRepeat = false;
		AdvQuestUI.Instance.OnSelectStageClick ();
	}

	public void OnClickShotCutTownCastle()
	{
		// IsAuto is restored from _tempAuto only when _tempAuto is true; a false value leaves
		// IsAuto as it is.
		if(AdvQuestUI.Instance._tempAuto)
		{
			QuestManager.Instance.IsAuto = AdvQuestUI.Instance._tempAuto;
		}
		UserInfo.Instance.SendUserInfo();
		AdvQuestUI.Instance.ShowAllHide();
		QuestLobbyUI.Instance.Hide();
		TownInfo.Instance.LoadTownWithTownCastle();
	}
	public void OnClickShotCutShop(){
		if(AdvQuestUI.Instance._tempAuto)
		{
			QuestManager.Instance.IsAuto = AdvQuestUI.Instance._tempAuto;
		}
		UserInfo.Instance.SendUserInfo();
		AdvQuestUI.Instance.ShowAllHide();
		QuestLobbyUI.Instance.Hide();
		TownInfo.Instance.LoadTownLobby();
		// The shop opens only after the lobby load call, so the lobby is set up first.
		MainLobbyUI.Instance.OnClickShopButton();
	}
    public void OnClickShotCutHero()
    {
		if(AdvQuestUI.Instance._tempAuto)
		{
			QuestManager.Instance.IsAuto = AdvQuestUI.Instance._tempAuto;
		}
		UserInfo.Instance.SendUserInfo();
		AdvQuestUI.Instance.ShowAllHide();
		QuestLobbyUI.Instance.Hide();
		// Heroes are cleared before the town is loaded with the hero manager.
		PlayerManager.Instance.ClearHero();
		TownInfo.Instance.LoadTownWithHeroManager();        
    }
    
	/// <summary>
	/// Read by ShowGetItem. The AccountLevelEffect parameter of the same name hides this field, so
	/// assignments inside that coroutine do not change it.
	/// </summary>
	int beforeLevel;
	/// <summary>
	/// After a level-up, the first loop fills the gauge against prevLevelExp, starting from
	/// beforeExp or from 0 when more than one level was gained. Once the gauge reaches 1 it
	/// switches to nowLevel and nextLevelExp and plays the level-up effect. The second loop then
	/// fills from 0 toward nowExp. Without a level-up the first loop is skipped, because
	/// beforeLevel equals nowLevel. Example: level 5 with 300 exp to level 6 with 120 exp fills the
	/// level-5 bar, shows 6, then fills to 120.
	/// </summary>
	IEnumerator AccountLevelEffect(int beforeLevel,int beforeExp,int nowLevel,int nowExp)
	{
		int levelDepth = nowLevel - beforeLevel;
		int startExp = levelDepth > 1 ? 0 : beforeExp;
		float realViewExp = (float)startExp;
		float maxExp = 0;
		float deltaTime = 0;

		if(levelDepth > 0) 
		{
			maxExp = UserInfo.Instance.UserInfoData.accountInfo.prevLevelExp;
			beforeLevel = UserInfo.Instance.UserInfoData.accountInfo.level - 1;
		}else{ 
			maxExp = (float)UserInfo.Instance.UserInfoData.accountInfo.nextLevelExp; 
		}

		_label_Account_Level.text = beforeLevel.ToString ();
		
		while (beforeLevel < nowLevel) {
			_Account_Exp_Gage.value = realViewExp / maxExp;
			_label_Account_Exp.text = string.Format ("{0} / {1}", Mathf.FloorToInt(realViewExp).ToString (), maxExp.ToString ());

			realViewExp = Mathf.Lerp (startExp, maxExp, deltaTime);
			// The lerp factor grows at twice real time, so a fill from start to end takes about
			// half a second.
			deltaTime += Time.deltaTime * 2;

			
			if (_Account_Exp_Gage.value >= 1) {
				beforeLevel = nowLevel;
				startExp = 0;
				maxExp = (float)UserInfo.Instance.UserInfoData.accountInfo.nextLevelExp;
				_Account_Exp_Gage.value = 0;
				_label_Account_Level.text = beforeLevel.ToString ();

				_levelUpEffectObj.SetActive(true);
				_levelUPAnimation.Play("AdvResult_levelup_A");
				SoundManager.Instance.PlaySound("UIFX_Gauge_UP");
				break;
			}			yield return null;
		}
		
		realViewExp = (float)startExp;
		
		while(realViewExp < (float)nowExp){

			_Account_Exp_Gage.value = realViewExp / maxExp;
			_label_Account_Exp.text = string.Format ("{0} / {1}", Mathf.FloorToInt(realViewExp).ToString (), maxExp.ToString ());
			realViewExp = Mathf.Lerp (startExp, (float)nowExp, deltaTime);
			deltaTime += Time.deltaTime * 2;

			if(realViewExp >= (float)nowExp)
			{
				break;
			}
			yield return null;
		}
		
		// Sets the exact final values, since the lerp can stop short of nowExp.
		_Account_Exp_Gage.value = (float)nowExp / maxExp;
		_label_Account_Level.text = nowLevel.ToString ();
		_label_Account_Exp.text = string.Format ("{0} / {1}", nowExp.ToString (), maxExp.ToString ());
		

	}

	/// <summary>
	/// Tints the parent sprites of the four success buttons and toggles their colliders together; a
	/// button with no parent sprite is skipped.
	/// </summary>
	private void SuccessButtonDisable(bool isDis)
	{
		_isButtonDim = isDis;
		UISprite[] AllLabel = new UISprite[4];
		AllLabel [0] = _buttonLabel_Success_NextArea.transform.parent.GetComponent<UISprite> ();
		AllLabel [1] = _staticButtonLabel_Ok.transform.parent.GetComponent<UISprite> ();
		AllLabel [2] = _staticButtonLabel_Replay.transform.parent.GetComponent<UISprite> ();
		AllLabel [3] = _staticButtonLabel_Select_Stage.transform.parent.GetComponent<UISprite> ();

		if (isDis) {
			_buttonLabel_Success_NextArea.alpha = _staticButtonLabel_Ok.alpha = _staticButtonLabel_Replay.alpha = _staticButtonLabel_Select_Stage.alpha = 100f;
			for (int i = 0; i < AllLabel.Length; i++) 
			{
				if (AllLabel [i] != null) {
					AllLabel [i].color = _Dim_Color;
					AllLabel [i].GetComponent<BoxCollider> ().enabled = false;
				}
			}
		} else {
			_buttonLabel_Success_NextArea.alpha = _staticButtonLabel_Ok.alpha = _staticButtonLabel_Replay.alpha = _staticButtonLabel_Select_Stage.alpha = 255f;
			for (int i = 0; i < AllLabel.Length; i++) 
			{
				if (AllLabel [i] != null) {
					AllLabel [i].color = _Dim_Ori_Color;
					AllLabel [i].GetComponent<BoxCollider> ().enabled = true;
				}
			}
		}

		AllLabel = null;

	}

	/// <summary>
	/// Reveals one star every 0.5 seconds; an argument of 2 shows the first at 0.5 seconds and the
	/// second at 1.0 second.
	/// </summary>
	private IEnumerator ClearStarEffect(int idx)
	{
		for(int i=0; i<idx;i++)
		{
			yield return new WaitForSeconds(.5f);
			_getStar[i].gameObject.SetActive(true);
		}
	}

	public GameObject _heroDummy;
	/// <summary>
	/// The model created by CreateMainHero, destroyed and replaced on its next call.
	/// </summary>
	public GameObject _heroObj;

	public UILabel _label_challenge_Fail_OK;
	public UILabel _label_challenge_Fail_TowerUI;
	/// <summary>
	/// Turned on only by ShowChallengFail and turned off at the start of every Show.
	/// </summary>
	public GameObject _challengeFailButtonObj;

}
