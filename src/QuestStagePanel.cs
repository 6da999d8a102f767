/*
 * Drives the adventure stage-select map, which shows ten stage buttons per page and slides a
 * background strip 1280 units per page. Progress comes from UserInfo's adv_clear_index minus
 * 10000, a zero-based running stage number that decides which buttons are locked, current or
 * cleared. After each page change, SetButtonPosition places the buttons and an animated party
 * hero, then SetStage sets labels, locks and sprites. Start and clean-up requests go out as
 * Adv_Start packets. The handler registered in Start answers them: it either hands off to
 * QuestManager or sends an Adv_Clear packet that carries the auth_key from that response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestStagePanel : MonoBehaviour
{
	/// <summary>
	/// Paging buttons work only while _state is NORMAL.
	/// </summary>
	public enum QuestStageState
	{
		NORMAL = 0,
		SHARDPANEL = 1,
		MAX = 2,
	}

	/// <summary>
	/// The numeric values of the clean-up members equal the run counts that the response handler
	/// passes to Send_ClearCleanUp.
	/// </summary>
	public enum StartType
	{
		Normal = 0,
		CleanUp_1 = 1,
		CleanUp_5 = 5,
	}

    /// <summary>
    /// Read by S2C_AdvStart_Recv to choose the follow-up to a successful start, and reset to Normal
    /// on any failed start.
    /// </summary>
    public QuestStagePanel.StartType _startType;
    public static QuestStagePanel Instance;

    public GameObject _uiObj;

    public QuestStageButton[] _stageButton;
    public GameObject[] _cloudObjects;

    public GameObject _bg;
    public UIButton _prevButton;
    public UIButton _nextButton;

    public QuestStagePanel.QuestStageState _state;
    /// <summary>
    /// The last Adv_Start response; Send_ClearCleanUp reads its auth_key, so a clear request must
    /// follow a successful start response.
    /// </summary>
    public S2C_AdvStart advStart;

    private int _stageIdx;
    private int _advQuestLastStage;

    /// <summary>
    /// Layout tables indexed [page, button], for pages 0.._advQuestLastStage and buttons 0..9.
    /// </summary>
    private int[,] _buttonX;
    private int[,] _buttonY;
    /// <summary>
    /// Icon type per button: 0 and 1 give the normal or current-stage sprite; 2 gives the page's
    /// boss sprite.
    /// </summary>
    private int[,] _buttonIconType;

    public UILabel _label_StageName;

    public GameObject _clearRewardDlg;
    public UILabel _clearDlgTitleLabel;
    public UILabel _clearDlgItemCountLabel;
    public UISprite _clearDlgItemSprite;

    public int _beforeAccountLevel = 0;
    public int _beforeAccountExp = 0;

    public UILabel _Txt_ShopBtn;
    public UILabel _Txt_EquipInvenBtn;

    private Vector3 _mouseDownStartPos = new Vector3(0f, 0f, 0f);

    private GameObject _characterObj;
    Animation _animation;

    bool _isMouseDown = false;
    /// <summary>
    /// A second instance destroys its own GameObject, so Instance keeps pointing at the first
    /// panel.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(base.gameObject);
            return;
        }
        Instance = this;
    }

    private void OnDestroy()
    {
        // The check skips unregistering when the packet manager no longer exists, for example
        // during teardown.
        if (PacketManager.Instance != null)
        {
            PacketManager.Instance.RemovePacket(PacketType.Adv_Start);
        }
    }

    private void Start()
    {
        _uiObj.SetActive(true);
        PacketManager.Instance.AddPacket(PacketType.Adv_Start, new EventHandler(S2C_AdvStart_Recv));

        // Pages map one-to-one onto QuestListTableData rows, so the last valid page index is the
        // row count minus one.
        _advQuestLastStage = Table<QuestListTableData>.Count - 1;
    }

    /// <summary>
    /// Places the ten buttons and their number labels from the layout tables, hides number labels
    /// for locked stages and for the tenth button, and puts the hero on at most one button of the
    /// page.
    /// </summary>
    public void SetButtonPosition(int stageNumber)
    {
        bool isCharacterPlaced = false;

        for (int i = 0; i < 10; ++i)
        {
            _stageButton[i].transform.localPosition = new Vector3(_buttonX[stageNumber, i], _buttonY[stageNumber, i]);
            _stageButton[i]._stageNumberLabel.transform.localPosition = new Vector3(_buttonX[stageNumber, i], _buttonY[stageNumber, i]);

            // Example: adv_clear_index 10023 gives progress 23; on page 2 the test reads i + 20 >
            // 23, so buttons 4..9 lose their labels.
            if (i + GetStageIdx() * 10 > UserInfo.Instance.UserInfoData.adv_clear_index - 10000)
            {
                _stageButton[i]._stageNumberLabel.gameObject.SetActive(false);
            }

            if (i == 9)
            {
                _stageButton[i]._stageNumberLabel.gameObject.SetActive(false);
            }

            if (isCharacterPlaced == true)
            {
                continue;
            }


            // LastPlayIndex uses a 10001 base, so 10015 maps to running stage 14, which is page 1,
            // button 4.
            if (i + stageNumber * 10 == QuestLobbyUI.Instance.LastPlayIndex - 10001)
            {
                this.StopCoroutine(ShowAniCharacter(i));
                this.StartCoroutine(ShowAniCharacter(i));
                isCharacterPlaced = true;
                continue;
            }
            // With no last play recorded, the hero goes on the next stage to play. If that stage
            // is not on this page, it goes on the stage just before it instead. Example: 10020
            // gives stage 20, which is page 2, but on page 1 the fallback 10019 gives 19, so the
            // hero stands on button 9.
            if (QuestLobbyUI.Instance.LastPlayIndex == -1)
            {
                int next_adv_id = UserInfo.Instance.UserInfoData.adv_clear_index;
                int stage = (next_adv_id - 10000) / 10;
                if (stageNumber == stage)
                {
                    if (i + stageNumber * 10 == next_adv_id - 10000)
                    {
                        this.StopCoroutine(ShowAniCharacter(i));
                        this.StartCoroutine(ShowAniCharacter(i));
                        isCharacterPlaced = true;
                        continue;
                    }
                }
                else
                {
                    stage = (next_adv_id - 10001) / 10;
                    if (stageNumber == stage)
                    {
                        if (i + stageNumber * 10 == next_adv_id - 10001)
                        {
                            this.StopCoroutine(ShowAniCharacter(i));
                            this.StartCoroutine(ShowAniCharacter(i));
                            isCharacterPlaced = true;
                            continue;
                        }
                    }
                }
            }
        }
        // A page with no matching button loses any hero left from an earlier page.
        if (isCharacterPlaced == false)
        {
            if (_characterObj != null)
                Destroy(_characterObj);
        }
    }

    /// <summary>
    /// Builds the hero model on button i, using the first non-zero hero UID of the selected party
    /// and its equipped costume prefab if one exists.
    /// </summary>
    IEnumerator ShowAniCharacter(int i)
    {
        // SetStage, called right after SetButtonPosition, destroys _characterObj. Because creation
        // waits for this yield, the new hero is made after that Destroy and survives it.
        yield return new WaitForFixedUpdate();

        if (_characterObj != null)
        {
            Destroy(_characterObj);
        }


        int selectPartyIdx = HeroInven.Instance.HeroInvenData.selectPartyNumber;

        int[] characterID = HeroInven.Instance.HeroInvenData.party[selectPartyIdx];
        int heroUID = 0;

        for( int pos = 0; pos < characterID.Length; ++pos )
        {
            if( characterID[pos] != 0 )
            {
                heroUID = characterID[pos];
                break;
            }
        }

        HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(heroUID);
        string prefabPath = ResourceManager.CharacterPath() + heroInfo.tableData.DataCode;

        CostumeTableData costumeData = UserInfo.Instance.GetEquipCostume(heroInfo.hero_table_id);
        if (costumeData != null)
        {
            prefabPath = ResourceManager.CharacterPath() + costumeData.CostumePrefab;
        }

        _characterObj = ResourceManager.Instance.RetrieveObject<GameObject>(prefabPath);
        // AddChild instantiates the retrieved prefab under this panel, so the panel's transform
        // and the UI layer apply to the copy.
        _characterObj = NGUITools.AddChild(
            this.gameObject, _characterObj);

        _animation = _characterObj.GetComponent<Animation>();

        string aniDataPath = string.Empty;

        // The animation folder and clip name come from the DataCode text before its first
        // underscore; for example "hero_02" gives the clip "hero_run".
        string[] dataPath = heroInfo.tableData.DataCode.Split(new char[] { '_' });

        if (dataPath != null)
        {
            aniDataPath = dataPath[0];
        }

        string aniName = string.Format("{0}_run", aniDataPath);
        string aniPath = string.Format("Resources/Arts/Character/Animation/{0}/{1}_run", aniDataPath, aniDataPath);
        AnimationClip clip = ResourceManager.Instance.RetrieveObject<AnimationClip>(aniPath);
        _animation.AddClip(clip, aniName);

        // Putting the model and all its children on the NGUI layer makes the UI camera draw it
        // among the widgets.
        _characterObj.layer = LayerMask.NameToLayer("NGUI");
        NGUITools.SetChildLayer(_characterObj.transform, LayerMask.NameToLayer("NGUI"));
        _characterObj.transform.localScale = new Vector3(80, 80, 80);
        _characterObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 90f, -40f)); ;
        // The world position copies the button's position, then the local z offset of -100 moves
        // the model in front of the button along z.
        _characterObj.transform.position = _stageButton[i].gameObject.transform.position;
        _characterObj.transform.localPosition += new Vector3(0, 0f, -100);
        _animation[aniName].speed = 0.8f;
        _animation.clip = _animation[aniName].clip;
        _characterObj.SetActive(false);
        _characterObj.SetActive(true);
        _animation.Play(aniName);

        GameUtil.SetUICharacterParticleScale(_characterObj, 80f);
    }

	/// <summary>
	/// Clamps the page to the last one, then refreshes the page title, paging buttons, lock and
	/// clear states, number labels and sprites for all ten buttons. Indexes below zero are not
	/// clamped.
	/// </summary>
	public void SetStage(int stageNumber)
	{
		if (stageNumber > _advQuestLastStage)
		{
			stageNumber = _advQuestLastStage;
        }

        _stageIdx = stageNumber;

        QuestListTableData questListData = Table<QuestListTableData>.GetProperty(_stageIdx);

        if (questListData != null && _label_StageName != null)
        {
            _label_StageName.text = questListData.Name;
        }

        // On the first page the prev button is hidden. On the last page only prev is switched on,
        // and next keeps whatever state it had.
        if (_stageIdx == 0 )
        {
            _prevButton.gameObject.SetActive( false );
            _nextButton.gameObject.SetActive(true);
        }
        else if ( _stageIdx == _advQuestLastStage )
        {
            _prevButton.gameObject.SetActive(true);
        }
        else
        {
            _prevButton.gameObject.SetActive(true);
            _nextButton.gameObject.SetActive(true);
        }

        if (_characterObj != null)
        {
            Destroy(_characterObj);
        }

        for (int i = 0; i < 10; ++i )
		{
            _stageButton[i]._parentPanel = this;
            _stageButton[i]._idx = i;
            // Labels are one-based, so page 2, button 3 reads "3-4".
            _stageButton[i]._stageNumberLabel.text = string.Format("{0}-{1}", stageNumber + 1, i + 1);

            UIButton button = _stageButton[i].GetComponent<UIButton>();
            // A stage past the progress value is locked and shows its close sprite. Otherwise it
            // is enabled, and its number label, which SetButtonPosition may have hidden, is shown
            // again.
            if (i + stageNumber * 10 > UserInfo.Instance.UserInfoData.adv_clear_index - 10000)
            {
                if ( button != null )
                {
                    button.isEnabled = false;
                    _stageButton[i]._closeSprite.gameObject.SetActive(true);
                }
            }
            else
            {
                _stageButton[i]._closeSprite.gameObject.SetActive(false);
                button.isEnabled = true;

                if (!_stageButton[i]._stageNumberLabel.gameObject.activeSelf)
                {
                    _stageButton[i]._stageNumberLabel.gameObject.SetActive(true);
                }
            }

            // The clear-reward button appears only from the current stage onward, that is, on the
            // current and locked stages.
            if (i + stageNumber * 10 >= UserInfo.Instance.UserInfoData.adv_clear_index - 10000 )
            {
                _stageButton[i]._clearSprite.gameObject.SetActive(false);
				_stageButton[i]._clearRewardButton.SetActive(true);
            }
            else
            {
                _stageButton[i]._clearSprite.gameObject.SetActive(false);
                _stageButton[i]._clearRewardButton.SetActive(false);
            }

            if (i + stageNumber * 10 == UserInfo.Instance.UserInfoData.adv_clear_index - 10000)
            {
                _stageButton[i]._curStepSprite.gameObject.SetActive(false);
            }
            else
            {
                _stageButton[i]._curStepSprite.gameObject.SetActive(false);
            }

            // The stage whose running number equals the progress value gets the "named_stage"
            // sprite. Boss buttons use the page index, so page 3 gives "boss_03".
            switch (_buttonIconType[stageNumber, i])
            {
                case 0:
                case 1:
                    if (i + stageNumber * 10 == UserInfo.Instance.UserInfoData.adv_clear_index - 10000)
                    {
                        _stageButton[i]._button.normalSprite = "named_stage";
                    }
                    else
                    {
                        _stageButton[i]._button.normalSprite = "normal_stage";
                    }
                    break;
                case 2:
                    _stageButton[i]._button.normalSprite = string.Format("boss_0{0}", stageNumber);
                    break;
            }
        }
	}

	/// <summary>
	/// Sets the background directly to the page position. The tween then runs from that spot to the
	/// same spot, so nothing moves, and the page is rebuilt in the same order as at the end of
	/// MoveBG.
	/// </summary>
	public void MoveBGImmediate()
	{
        for (int i = 0; i < _stageButton.Length; ++i)
        {
            _stageButton[i].Hide();
        }

        _bg.gameObject.transform.localPosition = new Vector3(_stageIdx * -1280, 0f, 0f);
        TweenPosition tp = UITweener.Begin<TweenPosition>(_bg.gameObject, 0.5f);
        tp.from = _bg.gameObject.transform.localPosition;
        tp.to = new Vector3(_stageIdx * -1280, 0f, 0f);

        for (int i = 0; i < _stageButton.Length; ++i)
        {
            _stageButton[i].Show();
        }

        SetButtonPosition(_stageIdx);
        SetCloudVisible(true);
        SetStage(_stageIdx);
    }

	private void SetCloudVisible(bool visible)
	{
        for (int i = 0; i < _cloudObjects.Length; ++i )
		{
            _cloudObjects[i].SetActive(visible);
		}
	}

	/// <summary>
	/// Hides the buttons, hero and clouds, then slides the background to the current page over 0.5
	/// seconds. When the slide ends it restores the buttons and rebuilds the page.
	/// </summary>
	private IEnumerator MoveBG()
	{
        for (int i = 0; i < _stageButton.Length; ++i)
        {
            _stageButton[i].Hide();
        }

        if( _characterObj != null )
            Destroy( _characterObj );

        SetCloudVisible(false);

        TweenPosition tp = UITweener.Begin<TweenPosition>(_bg.gameObject, 0.5f);
        tp.from = _bg.gameObject.transform.localPosition;
        tp.to = new Vector3(_stageIdx * -1280, 0f, 0f);

        // Polls every 0.01 seconds until the tween disables itself at the end of its run.
        while (tp.enabled)
        {
            yield return new WaitForSeconds(0.01f);
        }

        for (int i = 0; i < _stageButton.Length; ++i)
        {
            _stageButton[i].Show();
        }

        // SetButtonPosition must run before SetStage: it hides number labels, and SetStage then
        // shows them again for unlocked stages.
        SetButtonPosition(_stageIdx);
        SetCloudVisible(true);
        SetStage(_stageIdx);

		yield break;
	}

	/// <summary>
	/// Sends a normal (clean_up 0) start request for the given adventure index, with the selected
	/// potions, the auto-skill flag and the friend UID from the ready screen.
	/// </summary>
	public void StartAdventure(int buttonIdx)
	{
        _startType = StartType.Normal;

		int advIdx = buttonIdx;

        {
            if (AdvShardPanelUI.Instance && AdvShardPanelUI.Instance.gameObject.activeSelf)
                AdvShardPanelUI.Instance.gameObject.SetActive(false);

            int[] portion_uids = null;
            if( AdvReadyUI.Instance != null )
            {
				// Empty potion slots hold 0 and are filtered out, so only chosen potion UIDs are
				// sent.
				portion_uids = System.Array.FindAll<int>(AdvReadyUI.Instance.GetSelectPortion(), ( int portion ) => { return portion != 0; } );
            }
			// The connect indicator stays up until S2C_AdvStart_Recv hides it.
			ConnectUI.Instance.Show();

            CPacket advStart = new CPacket();
            C2S_AdvStart tempData = new C2S_AdvStart();
            tempData.clean_up = 0;
            tempData.advIdx = advIdx;
            tempData.portion_uids = portion_uids;
            tempData.is_auto_skill = AdvReadyUI.Instance.IsAutoSkill;
            tempData.use_frined_uid = AdvReadyUI.Instance.WithFriendUID;

            advStart.AddBsonPacket(tempData, PacketType.Adv_Start);

            ClientSocket.Instance.SendPacketWaitRequest(advStart);
            
            TopInfoUI.Instance.Hide();
        }
	}

	public int GetStageIdx()
	{
		return _stageIdx;
	}

	/// <summary>
	/// Handles the Adv_Start response: it stores the response and the account level and exp, then
	/// acts on the result code.
	/// </summary>
	private void S2C_AdvStart_Recv(CPacket packet)
	{
        ConnectUI.Instance.Hide();

        advStart = packet.GetBsonPacket<S2C_AdvStart>();

        _beforeAccountLevel = UserInfo.Instance.UserInfoData.accountInfo.level;
        _beforeAccountExp = UserInfo.Instance.UserInfoData.accountInfo.exp;
        
        // Any failure turns off auto-repeat and returns the start type to Normal, so a later start
        // is not treated as a clean-up.
        if ((AdvStartResult)advStart.advStartResult != AdvStartResult.kAdvStartSuccess)
        {
            QuestManager.Instance.IsAutoRepeat = false;
            Instance._startType = StartType.Normal;
        }

        switch ((AdvStartResult)advStart.advStartResult)
        {
		case AdvStartResult.kAdvStartSuccess:
                {
                    switch (_startType)
                    {
                        // A normal start hands the adventure index from the response to
                        // QuestManager and hides the lobby.
                        case StartType.Normal:
                            if (QuestManager.Instance != null)
                            {
                                QuestManager.Instance.StartAdventure( advStart.advIdx );
                                QuestLobbyUI.Instance.Hide();
                            }
                            if (AdvQuestUI.Instance != null)
                            {
                                if (AdvReadyUI.Instance.gameObject.activeSelf)
                                {
                                    AdvReadyUI.Instance.gameObject.SetActive(false);
                                }
                            }                            
                            break;
                        // A successful clean-up start immediately sends the matching clear request
                        // with the run count.
                        case StartType.CleanUp_1:
                            Send_ClearCleanUp(1);
                            break;
                        case StartType.CleanUp_5:
                            Send_ClearCleanUp(5);
                            break;
                    }
                    break;
                }
            case AdvStartResult.kInvalidAdvIdx:
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("kInvalidAdvIdx" ) );
                TopInfoUI.Instance.Show();
                break;
            case AdvStartResult.kNotEnoughPP:   //CBT, 체력없을때 체력구매 이동 가능
                // The message box gets the ready screen object, the "BuyKey" name and a buy label,
                // and the ready screen is shown again behind it.
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("kNotEnoughPP" ), AdvReadyUI.Instance.gameObject, "BuyKey", InGameMessageTable.GetPropertyFromLanguage( "Label_MsgBox_HeroUI_UP_Buy" ) );
                TopInfoUI.Instance.Show();
                AdvReadyUI.Instance.gameObject.SetActive( true );
                break;
            case AdvStartResult.kNotEnoughGold:
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "GuardianUpgradeResult.kNotEnoughGold" ) );
                TopInfoUI.Instance.Show();
                break;
            case AdvStartResult.kAutoLimit:
                MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("adv_auto_repeat_Limit" ) );
                if (ConnectUI.Instance.gameObject != null && ConnectUI.Instance.gameObject.activeSelf)
					ConnectUI.Instance.Hide();
                QuestManager.Instance.IsAutoRepeat = false;
                TopInfoUI.Instance.Show();
                break;
            case AdvStartResult.kCleanUpEnoughTicket:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_cleanup_enough_ticket"));
                break;
            case AdvStartResult.kNotEnoughStar:
                if ( _startType == StartType.CleanUp_1 || _startType == StartType.CleanUp_5 )
                {
                    // The lock message is filled with the Note text of the clear-point global
                    // table entry for sweep or repeat play.
                    MessageBoxUI.Instance.PushMessageBox( string.Format( InGameMessageTable.GetPropertyFromLanguage( "adv_Sweep_Play_Lock" ), Table<GlobalTableData>.GetProperty( "AdvSweepPlayOnClearPoint" ).Note ) );
                }
                else
                {
                    MessageBoxUI.Instance.PushMessageBox( string.Format( InGameMessageTable.GetPropertyFromLanguage( "adv_Repeat_Play_Lock" ), Table<GlobalTableData>.GetProperty( "AdvRepeatPlayOnClearPoint" ).Note ) );
                }
                break;
            default:
                // Unknown result codes show their raw numeric value.
                MessageBoxUI.Instance.PushMessageBox("ServerError! \n errorCode " + advStart.advStartResult);
                TopInfoUI.Instance.Show();
                break;
        }
	}

    public void BuyKey()
    {
        if ( null != TopInfoUI.Instance )
        {
            TopInfoUI.Instance.OnKeyButtonClick();
        }
    }

	/// <summary>
	/// Moves one page back; the coroutine is started by name so StopCoroutine can end a slide
	/// already running before the new one starts.
	/// </summary>
	public void OnPrevButtonClick()
	{
		if ( _stageIdx > 0 && _state == QuestStageState.NORMAL)
		{
			--_stageIdx;
			this.StopCoroutine("MoveBG");
			this.StartCoroutine("MoveBG");

            // ShardUI's state is set by casting the page index, so its enum values are expected to
            // match page indices.
            ShardUI.Instance._shardState = (ShardUI.ShardState)_stageIdx;
		}
	}

	/// <summary>
	/// Moves one page forward. At the last page, or when _state is not NORMAL, a limit message is
	/// shown instead.
	/// </summary>
	public void OnNextButtonClick()
	{
		if ( _stageIdx < _advQuestLastStage && _state == QuestStageState.NORMAL )
		{
            if (_stageIdx < _advQuestLastStage)
            {
                ++_stageIdx;
                this.StopCoroutine("MoveBG");
                this.StartCoroutine("MoveBG");

                ShardUI.Instance._shardState = (ShardUI.ShardState)_stageIdx;
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CBT_Adv_Limited_Msg"));
            }
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CBT_Adv_Limited_Msg"));
        }
	}

	private void OnBGMouseDown()
	{
	}

	private void OnBGMouseUp()
	{
	}

	public void HideClearReward()
	{
		_clearRewardDlg.SetActive(false);
	}


	/// <summary>
	/// Sends a start request with clean_up set to count and no potions, auto-skill or friend. The
	/// success path sends the clear only if _startType is already CleanUp_1 or CleanUp_5, and this
	/// method does not set it.
	/// </summary>
	public void StartCleanUpStage( int buttonIdx, int count )
	{
		int advIdx = buttonIdx;

        {
            if (AdvShardPanelUI.Instance && AdvShardPanelUI.Instance.gameObject.activeSelf)
                AdvShardPanelUI.Instance.gameObject.SetActive(false);

			ConnectUI.Instance.Show();

            CPacket advStart = new CPacket();
            C2S_AdvStart tempData = new C2S_AdvStart();
            tempData.clean_up = count;
            tempData.advIdx = advIdx;
            tempData.is_auto_skill = false;
            tempData.use_frined_uid = string.Empty;

            advStart.AddBsonPacket(tempData, PacketType.Adv_Start);

            ClientSocket.Instance.SendPacketWaitRequest(advStart);

            TopInfoUI.Instance.Hide();
        }
	}

    /// <summary>
    /// Reports the clean-up runs as cleared. The stats and stars are zero, and the auth_key comes
    /// from the last start response.
    /// </summary>
    public void Send_ClearCleanUp( int cleanup_count )
    {
        CPacket advClear = new CPacket();
        C2S_AdvClear tempData = new C2S_AdvClear();

        tempData.is_clear = true;
        tempData.getExp = 0;
        tempData.getGold = 0;
        tempData.killBoss = 0;
        tempData.killMonster = 0;
        tempData.killMonsterDic = new Dictionary<int, int>();
        tempData.clear_star = 0;
        tempData.auth_key = advStart.auth_key;

        int[] portion_uids = null;
        // The packet always carries two potion slots; those left unfilled stay 0.
        int[] use_portion_item_uids = new int[2];
        if (AdvReadyUI.Instance != null)
        {
			portion_uids = System.Array.FindAll<int>(AdvReadyUI.Instance.GetSelectPortion(), (int portion) => { return portion != 0; });
            if( portion_uids != null )
            {
                AdvCleanUpResultPopup.Instance.usePortion = new Dictionary<int, int>();
                // j counts the kept potions: only EXP_RATE or MONEY_RATE potions are kept, in
                // selection order, and are also recorded by table id and stack count for the
                // result popup.
                for( int i = 0, j = 0; i < portion_uids.Length; ++i )
                {
					ItemInfo itemInfo = ItemInven.Instance.GetItemInfo( portion_uids[i] );

					if( itemInfo.tableData.OptionType_1 == OptionTypeEnum.kEXP_RATE || 
						itemInfo.tableData.OptionType_1 == OptionTypeEnum.kMONEY_RATE )
					{
                        AdvCleanUpResultPopup.Instance.usePortion.Add(itemInfo.item_table_id, itemInfo.stack_count);
                        use_portion_item_uids[j] = portion_uids[i];
                        ++j;
					}
                }
            }
        }

        tempData.clean_up = cleanup_count;
        tempData.portion_uids = use_portion_item_uids;

		// The guild id is attached only when the user data has a non-empty one.
		if( UserInfo.Instance != null && 
			UserInfo.Instance.UserInfoData != null && 
			!string.IsNullOrEmpty( UserInfo.Instance.UserInfoData.guild_id ) )
		{
			tempData.guild_id = UserInfo.Instance.UserInfoData.guild_id;
		}

        advClear.AddBsonPacket(tempData, PacketType.Adv_Clear);
        ClientSocket.Instance.SendPacketWaitRequest(advClear);
    }
	/// <summary>
	/// Opens the reward dialog over button idx, with z at -1000, and fills in the first-clear item
	/// icon and count if a reward row exists.
	/// </summary>
	public void ShowClearReward( int idx )
	{
		_clearRewardDlg.SetActive(true);
		_clearRewardDlg.transform.localPosition = new Vector3( _stageButton[idx].transform.localPosition.x, _stageButton[idx].transform.localPosition.y, -1000f );

		// The reward id is 10000 plus the one-based running stage number; for example, page 2,
		// button 3 gives 10024.
		int advId = _stageIdx * 10 + 10000 + idx + 1;
		AdventureRewardTableData data = Table<AdventureRewardTableData>.GetProperty(advId);

		if ( data != null )
		{
			_clearDlgItemCountLabel.text = string.Format("x {0}", data.ClearItemCount);

			ItemTableData item = Table<ItemTableData>.GetProperty( data.ClearItem );
			_clearDlgItemSprite.spriteName = item.IconID;
		}
	}
}
