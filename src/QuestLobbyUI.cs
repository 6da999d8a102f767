/*
 * Runs the quest lobby screen. Show sends an adventure-info request, and a coroutine polls until
 * the reply handler stores the data. It then lays out each area's lock state, star count and event
 * marker for the selected difficulty, and refreshes the accumulated-star reward block. The
 * selected difficulty is kept per user in PlayerPrefs under the user ID followed by
 * "CurLevelState"; the coroutine reads it, while the difficulty toggles and FromAdventure write
 * it. Claiming a star reward sends a request whose reply fills and shows a popup, advances the
 * local claimed index and rebuilds the reward list. Start registers both packet handlers, and
 * Awake keeps one instance reachable through the static Instance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class QuestLobbyUI : MonoBehaviour 
{
    /// <summary>
    /// Widgets for one area, filled by SetAreaInfoData. Entry i of _area_info is paired with table
    /// row i + 1 and with server entry adv_area_info[i].
    /// </summary>
    [System.Serializable]
    public class AreaInfo
    {
        public UILabel label_star_count;
        public UILabel label_area_name;
        public UISprite sprite_area_lock;
        public UISprite sprite_name_bg;
        public GameObject obj_btn;
        public UILabel label_area_lock;
        public GameObject obj_event;
    }

    /// <summary>
    /// Compared against the result field of the star reward reply. By C# enum rules, NotEnoughStar
    /// and NotFoundInfo take the values 2 and 3.
    /// </summary>
    public enum StarResultType
    {
        Success = 0,
        AlreadyReward = 1,
        NotEnoughStar,
        NotFoundInfo,
    }

    /// <summary>
    /// Built by casting the reward table's RewardType; it picks the icon atlas and the table used
    /// for lookup. Any value other than 2, 3 or 4 falls to the default branch, which sets only the
    /// item atlas.
    /// </summary>
    public enum StarRewardType
    {
        HERO = 2,
        EQUIP_ITEM = 4,
        ITEM = 3,
    }

    /// <summary>
    /// Selected difficulty. Its int value indexes _toggle_difficulty and is the value saved in
    /// PlayerPrefs.
    /// </summary>
    private AdvStageLevel _curLevelState;
    public AdvStageLevel CurLevelState { get { return _curLevelState; } }

    /// <summary>
    /// Area index whose flag sprite is shown, or -1 for none; SetPlayAreaFlag uses it as an index
    /// into sprite_flag.
    /// </summary>
    int _lastPlayIndex = -1;
    public int LastPlayIndex { get { return _lastPlayIndex; } }

    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static QuestLobbyUI Instance;

    public GameObject _uiObj;
    public QuestStagePanel _questStagePanel;
    public GameObject _shardPanel;

    public UILabel static_label_accumulate_reward;
    public UILabel label_accumulate_reward;//누적 포인트
    public UILabel static_label_shard_btn;//조각 상점 버튼

    public UISprite _accumulate_item_icon;

    public UISprite[] sprite_flag;
    /// <summary>
    /// Copy of adv_clear_index taken whenever SetLastPlayIndex records an area.
    /// </summary>
    public int SaveClearIndex;

    public AreaInfo[] _area_info;

    private S2C_Adv_Info _advInfoData = null;
    public S2C_Adv_Info AdvInfoData { get { return _advInfoData; } }

    /// <summary>
    /// Cleared by Send_C2S_Adv_Info and set by Recv_S2C_Adv_Info. WaitAreaInfoData polls it to know
    /// the reply has arrived.
    /// </summary>
    bool _isUpdate = false;
    /// <summary>
    /// Makes Show run Localization only the first time.
    /// </summary>
    bool _isFirstShow = true;


    // 누적 보상 추가

    public GameObject _accumulate_Obj;
    public GameObject _accumulateList_Obj;

    public UITable _accumulate_Table;
    public UILabel _accumulate_Tabel_Title;
    public UILabel _accumulate_star_count;

    public GameObject _accumulate_effect;

    /// <summary>
    /// Sum of getMyStarCount over every area, recomputed in SetTotalClearReward.
    /// </summary>
    int getTotalMyStarCount = 0;
    public int GetQuestMyStarCount { get { return getTotalMyStarCount; } }
    /// <summary>
    /// Star threshold of the next unclaimed reward. When no next reward row exists it is left
    /// unchanged, so it keeps the previous threshold.
    /// </summary>
    int getMaxStarCount = 0;
    public int GetQuestMaxStarCount { get { return getMaxStarCount; } }

    // 보상 정보 팝업
    public GameObject _starReward_Popup;
    public UISprite _starReward_popup_icon;
    public UILabel _staticlabel_popup_title;
    public UILabel _staticlabel_OK;
    public UILabel _label_popup_mail;
    /// <summary>
    /// Reward row with ID claimed index + 1, or null once no such row exists. It supplies both the
    /// list icon and the claim popup.
    /// </summary>
    AdvClearPointRewardTableData adv_rewarData;

    public UIDraggableCamera _scrollRewardCamera;

    /// <summary>
    /// Indexed by the int value of AdvStageLevel, so toggle i stands for difficulty value i.
    /// </summary>
    public UIToggle[] _toggle_difficulty;
    /// <summary>
    /// A value above zero makes WaitAreaInfoData reopen StageDataPanel on its last area; Start
    /// resets it to 0.
    /// </summary>
    public int _returnTeamManageIdx = 0;

    public GameObject _challengeLock;
    public GameObject _challegneOpen;
    public UILabel _label_ChallegneLock;
    public UILabel _label_ChallengeOpen;
    public UILabel _label_openLevel;

    //보스공략
    public GameObject _BossRaidLock;
    public GameObject _BossRaidOpen;
    public UILabel _label_BossRaidLock;
    public UILabel _label_BossRaidOpen;
    public UILabel _label_BossOpenLevel;
    public GameObject _worldBossEffect;
    

    void Awake()
    {
        if(Instance == null)
            Instance = this;
        else
            Destroy(gameObject);
    }

	/// <summary>
	/// Resets per-session state and registers the handlers for the two requests this class sends.
	/// </summary>
	void Start () 
    {
        _returnTeamManageIdx = 0;
        _uiObj.SetActive(true);
        _isFirstShow = true;
        _lastPlayIndex = -1;

        PacketManager.Instance.AddPacket(PacketType.Adv_Star_Reward, Recv_S2C_Adv_Star_Reward);
        PacketManager.Instance.AddPacket(PacketType.Adv_Info, Recv_S2C_Adv_Info);
	}

    /// <summary>
    /// Fills the static texts. Each open-level label joins three parts with spaces: the
    /// "AccountLevel" text, the Note value from the global table, and the "Release" text.
    /// </summary>
    void Localization()
    {
        if(static_label_accumulate_reward != null)
            static_label_accumulate_reward.text = InGameMessageTable.GetPropertyFromLanguage("static_label_accumulate_reward");
        static_label_shard_btn.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUI");
        _staticlabel_popup_title.text = InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxTitle");
        _staticlabel_OK.text = InGameMessageTable.GetPropertyFromLanguage("HeroTransLevel_txtOK");
        _accumulate_Tabel_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Accumulate_Table_title");

        _label_ChallengeOpen.text = InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerTitle");
        _label_ChallegneLock.text = InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerTitle");
        _label_openLevel.text = string.Format("{0} {1} {2}",
            InGameMessageTable.GetPropertyFromLanguage("AccountLevel"),
            Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note,
            InGameMessageTable.GetPropertyFromLanguage("Release"));

        _label_BossRaidOpen.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidTitle");
        _label_BossRaidLock.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidTitle");
        _label_BossOpenLevel.text = string.Format("{0} {1} {2}",
            InGameMessageTable.GetPropertyFromLanguage("AccountLevel"),
            Table<GlobalTableData>.GetProperty("BossDungenOpenLevel").Note,
            InGameMessageTable.GetPropertyFromLanguage("Release"));
    }

    /// <summary>
    /// Redraws the last-played flag whenever the lobby becomes active, and hides the stage panel.
    /// </summary>
    void OnEnable()
    {
        SetPlayAreaFlag();
        if(StageDataPanel.Instance != null)
            StageDataPanel.Instance.Hide();
    }

    /// <summary>
    /// Runs localization once, then refreshes the data, the unlock widgets and the event popup on
    /// every call.
    /// </summary>
    public void Show()
    {
        if (_isFirstShow == true)
        {
            Localization();
            _isFirstShow = false;
        }

        NGUITools.SetActive(gameObject, true);

        // The stage panel stays hidden until WaitAreaInfoData has data and turns it back on.
        QuestStagePanel.Instance._uiObj.SetActive(false);

        // Stopping by name ends a wait that an earlier Show started by name, so repeated calls
        // never run two polls at once.
        StopCoroutine("WaitAreaInfoData");
        StartCoroutine("WaitAreaInfoData");

        // Closes the reward list and the claim popup, so the lobby always opens with both closed.
        if (_shardPanel.activeSelf == true)
            _shardPanel.SetActive(false);

        _accumulateList_Obj.SetActive(false);


        CloseStarRewardPopup();

        // A level equal to the Note unlocks the feature; for example, a Note of 20 opens it at
        // level 20 and keeps it locked at 19.
        if(UserInfo.Instance.UserInfoData.accountInfo.level >= Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note)
        {
            _challegneOpen.SetActive(true);
            _challengeLock.SetActive(false);
        }
        else
        {
            _challegneOpen.SetActive(false);
            _challengeLock.SetActive(true);
        }

        if (UserInfo.Instance.UserInfoData.accountInfo.level >= Table<GlobalTableData>.GetProperty("BossDungenOpenLevel").Note)
        {
            _BossRaidOpen.SetActive(true);
            _BossRaidLock.SetActive(false);
        }
        else
        {
            _BossRaidOpen.SetActive(false);
            _BossRaidLock.SetActive(true);
        }
    
        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kAdvMap);
    }

    /// <summary>
    /// Sends the info request and checks every 0.1 seconds until the reply handler sets _isUpdate.
    /// If no payload has ever arrived, _advInfoData stays null: nothing is drawn and the stage
    /// panel stays hidden.
    /// </summary>
    IEnumerator WaitAreaInfoData()
    {
        Send_C2S_Adv_Info();

        while (_isUpdate == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (_advInfoData != null)
        {
            // Key format shared with OnClickDifficultyToggle and FromAdventure. With no saved
            // value the difficulty starts at kNormal.
            string levelKey = string.Format("{0}{1}", ClientSocket.Instance._loginResult.userID, "CurLevelState");
            if (PlayerPrefs.HasKey(levelKey))
            {
                _curLevelState = (AdvStageLevel)PlayerPrefs.GetInt(levelKey);
            }
            else
            {
                _curLevelState = AdvStageLevel.kNormal;
            }

            // The loop runs over the table's row count and indexes both _area_info and
            // adv_area_info with the same i, so both arrays need at least that many entries.
            for (int i = 0; i < Table<AdvAreaInfoTableData>.DataList.Length; ++i)
            {
                SetAreaInfoData(i, _curLevelState);
            }


            // Leaves exactly the toggle that matches the restored difficulty switched on.
            for (int i = 0; i < _toggle_difficulty.Length; ++i)
            {
                if((int)_curLevelState == i)
                {
                    _toggle_difficulty[i].value = true;
                }
                else
                {
                    _toggle_difficulty[i].value = false;
                }
            }
            
            // The reward block is refreshed before the effect check, because
            // CheckAccumulateGetEffect reads the totals it computes.
            SetTotalClearReward();
            CheckAccumulateGetEffect();

            // When coming back from team management, reopens the stage panel on the area it last
            // showed.
            if( StageDataPanel.Instance != null &&      StageDataPanel.Instance.gameObject != null   && Instance._returnTeamManageIdx > 0)
            {
                StageDataPanel.Instance.Show(StageDataPanel.Instance.AreaIndex, 0);
            }

            QuestStagePanel.Instance._uiObj.SetActive(true);
        }
    }

    /// <summary>
    /// If the clicked toggle was turned off, the current difficulty's toggle is turned back on and
    /// the method returns without saving. Otherwise the difficulty becomes the clicked index, every
    /// other toggle is cleared, all areas are redrawn and the choice is saved.
    /// </summary>
    public void OnClickDifficultyToggle(UIToggle toggle)
    {
        for (int i = 0; i < _toggle_difficulty.Length; ++i)
        {
            if(_toggle_difficulty[i] == toggle)
            {
                if (_toggle_difficulty[i].value == false)
                {
                    _toggle_difficulty[(int)_curLevelState].value = true;
                    return;
                }
                else
                {
                    _curLevelState = (AdvStageLevel)i;
                }
            }
            else
            {
                _toggle_difficulty[i].value = false;
            }
        }

        // Redraws every area because the lock rule and background sprite depend on the difficulty.
        for(int i =0; i < Table<AdvAreaInfoTableData>.DataList.Length; ++i)
        {   
            SetAreaInfoData(i, _curLevelState);
        }

        string levelKey = string.Format("{0}{1}", ClientSocket.Instance._loginResult.userID, "CurLevelState");
        PlayerPrefs.SetInt(levelKey, (int)_curLevelState);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// With -1, the next SetPlayAreaFlag hides every flag.
    /// </summary>
    public void ClearPlayIdx()
    {
        _lastPlayIndex = -1;
    }

    /// <summary>
    /// Activating the object first triggers OnEnable, which refreshes the flag before the next
    /// stage opens.
    /// </summary>
    public void NextAdvPlayShow()
    {
        gameObject.SetActive(true);
        NextAdvPlay();
    }

    /// <summary>
    /// Also closes the shard panel so it is not visible the next time the lobby shows.
    /// </summary>
    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);

        if (_shardPanel.gameObject.activeSelf == true)
        {
            _shardPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Records which area was played, for the flag, and snapshots the current clear index.
    /// </summary>
    public void SetLastPlayIndex(int advIdx)
    {
        _lastPlayIndex = advIdx;
        SaveClearIndex = UserInfo.Instance.UserInfoData.adv_clear_index;
    }

    /// <summary>
    /// Uses playIdx when it is at most one past the cleared index, exists in the table and is not
    /// -1. For example, playIdx 10023 gives the page (10023 - 10001) / 10 = 2. Otherwise the page
    /// comes from the clear index: 10035 gives (10035 - 10000) / 10 = 3. Both use integer division.
    /// </summary>
    void SetQuestStage(int playIdx)
    {
        if (UserInfo.Instance.UserInfoData.adv_clear_index + 1 >= playIdx && Table<AdvStageTableData>.GetProperty(playIdx) != null && playIdx != -1)
        {
            _questStagePanel.SetStage((playIdx - 10001) / 10);
        }
        else
        {
            _questStagePanel.SetStage((UserInfo.Instance.UserInfoData.adv_clear_index - 10000) / 10);
        }

        _questStagePanel.MoveBGImmediate();
    }

    /// <summary>
    /// Reopens the stage panel on the current quest's difficulty, area and stage.
    /// </summary>
    public void AdvReplay()
    {
        AdvStageTableData adv_Data = Table<AdvStageTableData>.GetProperty(QuestManager.Instance._currentQuestIdx);
        if(adv_Data != null)
        {
            FromAdventure(adv_Data.DifficultyGrade, adv_Data.AreaType, adv_Data.StageNum);
        }
    }

    /// <summary>
    /// Follows the current stage's NextStage. If either table lookup returns null, nothing opens.
    /// </summary>
    public void NextAdvPlay()
    {
        AdvStageTableData adv_Data = Table<AdvStageTableData>.GetProperty(QuestManager.Instance._currentQuestIdx);
        if (adv_Data != null)
        {
            adv_Data = Table<AdvStageTableData>.GetProperty(adv_Data.NextStage);
        }

        if (adv_Data != null)
        {
            FromAdventure(adv_Data.DifficultyGrade, adv_Data.AreaType, adv_Data.StageNum);
        }
    }

    /// <summary>
    /// Opens only when GetBeforeStageID returns a positive ID that exists in the table.
    /// </summary>
    public void PrevAdvPlay()
    {
        int nPrevStageID = AdvStageTable.GetBeforeStageID(QuestManager.Instance._currentQuestIdx);
        if(nPrevStageID > 0)
        {
            AdvStageTableData adv_Data = Table<AdvStageTableData>.GetProperty(nPrevStageID);
            if (adv_Data != null)
            {
                FromAdventure(adv_Data.DifficultyGrade, adv_Data.AreaType, adv_Data.StageNum);
            }
        }
    }

    /// <summary>
    /// Hides every flag, then shows the one at LastPlayIndex if one is set.
    /// </summary>
    public void SetPlayAreaFlag()
    {
        for (int i = 0; i < sprite_flag.Length; ++i)
        {
            if (sprite_flag[i] != null)
            {
                sprite_flag[i].gameObject.SetActive(false);
            }
        }

        if(LastPlayIndex != -1 && sprite_flag[LastPlayIndex] != null)
            sprite_flag[LastPlayIndex].gameObject.SetActive(true);
    }
    #region AreaInfo
    /// <summary>
    /// Draws one area. The name labels read "index + 1.Name", so area 0 shows "1." plus the name of
    /// table row 1. Under kNormal, the server's isOpen flag decides the lock; under any other
    /// difficulty, the area's areaLevel decides it.
    /// </summary>
    void SetAreaInfoData(int areaIdx, AdvStageLevel levelState)
    {
        int starMaxCount = 0;
        if (_area_info[areaIdx] != null)
        {
            _area_info[areaIdx].label_area_name.text = string.Format("{0}.{1}", (areaIdx + 1),
                Table<AdvAreaInfoTableData>.GetProperty(areaIdx + 1).Name);
            _area_info[areaIdx].label_area_lock.text = string.Format("{0}.{1}", (areaIdx + 1),
                Table<AdvAreaInfoTableData>.GetProperty(areaIdx + 1).Name);
            // Server area data shares the widget index areaIdx.
            AdvAreaInfo area = _advInfoData.adv_area_info[areaIdx];

            _area_info[areaIdx].obj_btn.SetActive(true);

            if (levelState == AdvStageLevel.kNormal)
            {
                if (area.isOpen == true)
                {
                    _area_info[areaIdx].sprite_area_lock.gameObject.SetActive(true);
                    _area_info[areaIdx].obj_btn.SetActive(true);
                    _area_info[areaIdx].label_area_lock.gameObject.gameObject.SetActive(false);
                    // The name background is set only for open areas here, so a locked area keeps
                    // whichever background it last had.
                    _area_info[areaIdx].sprite_name_bg.spriteName = "popup_bt";
                }
                else
                {
                    _area_info[areaIdx].sprite_area_lock.gameObject.SetActive(false);
                    _area_info[areaIdx].obj_btn.SetActive(false);
                    _area_info[areaIdx].label_area_lock.gameObject.SetActive(true);
                }
            }
            else
            {
                // Opens when the area's areaLevel is at least the selected difficulty's value. For
                // example, areaLevel 2 opens at values 1 and 2 but stays locked at 3.
                if (area.areaLevel >= (int)levelState)
                {
                    _area_info[areaIdx].sprite_area_lock.gameObject.SetActive(true);
                    _area_info[areaIdx].obj_btn.SetActive(true);
                    _area_info[areaIdx].label_area_lock.gameObject.SetActive(false);

                    if (levelState == AdvStageLevel.kHard)
                    {
                        // kHard uses one background and every other non-normal difficulty uses
                        // another.
                        _area_info[areaIdx].sprite_name_bg.spriteName = "popup_bt_br";
                    }
                    else
                    {
                        _area_info[areaIdx].sprite_name_bg.spriteName = "popup_bt_etc";
                    }
                }
                else
                {
                    _area_info[areaIdx].sprite_area_lock.gameObject.SetActive(false);
                    _area_info[areaIdx].obj_btn.SetActive(false);
                    _area_info[areaIdx].label_area_lock.gameObject.SetActive(true);
                }
            }

            // The maximum is taken for the area's own areaLevel, not for the selected difficulty,
            // so the label does not change when the difficulty toggles change.
            starMaxCount = AdvStageTable.GetStarTotalCountByLevel(areaIdx + 1, area.areaLevel);
            _area_info[areaIdx].label_star_count.text = string.Format("{0}/{1}", area.getMyStarCount, starMaxCount);

            // The marker is reset first. It turns on at the first stage with a positive gold-up
            // rate that lies in this area and has a difficulty no higher than areaLevel.
            _area_info[areaIdx].obj_event.SetActive(false);
            if (UserInfo.Instance.IsActiveEvent(EventID.kAdventureGold))
            {
                if(UserInfo.Instance._eventList.adv_gold_up_rate != null)
                {
                    foreach (int adv_idx in UserInfo.Instance._eventList.adv_gold_up_rate.Keys)
                    {
                        if(UserInfo.Instance._eventList.adv_gold_up_rate[adv_idx] > 0)
                        {
                            AdvStageTableData tableData = Table<AdvStageTableData>.GetProperty(adv_idx);
                            if(tableData != null && tableData.AreaType == (areaIdx + 1) && tableData.DifficultyGrade <= area.areaLevel)
                            {
                                _area_info[areaIdx].obj_event.SetActive(true);
                                break;
                            }
                        }
                    }
                }                
            }
        }
    }
    #endregion
    #region Accumulate
    /// <summary>
    /// Sets the next reward's icon, then rebuilds the reward list from the full table. Rows whose
    /// ID is at or below the claimed index are passed true; the rest are passed false.
    /// </summary>
    void SetStarReward()
    {
        if (adv_rewarData != null)
        {
            string itemIcon = string.Empty;
            switch ((StarRewardType)adv_rewarData.RewardType)
            {
                case StarRewardType.HERO:
                    _accumulate_item_icon.atlas = LinkObjects.Instance.HeroAtlas;
                    HeroTableData hero = Table<HeroTableData>.GetProperty(adv_rewarData.RewardID);
                    if (hero != null)
                    {
                        itemIcon = hero.IconID;
                    }
                    break;
                case StarRewardType.EQUIP_ITEM:
                    _accumulate_item_icon.atlas = LinkObjects.Instance.ItemAtlas;
                    EquipItemTableData equip = Table<EquipItemTableData>.GetProperty(adv_rewarData.RewardID);
                    if (equip != null)
                    {
                        itemIcon = equip.Icon_Name;
                    }
                    break;
                case StarRewardType.ITEM:
                    _accumulate_item_icon.atlas = LinkObjects.Instance.ItemAtlas;
                    ItemTableData item = Table<ItemTableData>.GetProperty(adv_rewarData.RewardID);
                    if (item != null)
                    {
                        itemIcon = item.IconID;
                    }
                    break;
                default:
                    _accumulate_item_icon.atlas = LinkObjects.Instance.ItemAtlas;
                    break;
            }
            _accumulate_item_icon.spriteName = itemIcon;
        }

        AdvClearPointRewardTableData[] list = Table<AdvClearPointRewardTableData>.DataList;

        if (list != null)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink while
            // this loop runs.
            if (_accumulate_Table.transform.childCount > 0)
            {
                for (int i = 0; i < _accumulate_Table.transform.childCount; ++i)
                {
                    if (_accumulate_Table.transform.GetChild(i).gameObject != null)
                    {
                        Destroy(_accumulate_Table.transform.GetChild(i).gameObject);
                    }
                }
            }

            GameObject accuemLobbyObj = LinkObjects.Instance.AdvStarReward;
            int curIndex = UserInfo.Instance.UserInfoData.adv_star_reward;

            List<AdvClearPointRewardTableData> recvableList = new List<AdvClearPointRewardTableData>();
            List<AdvClearPointRewardTableData> nonrecvableList = new List<AdvClearPointRewardTableData>();

            // Because a claim requests ID claimed index + 1, rows at or below adv_star_reward are
            // already claimed. For example, with index 3 and IDs 1 to 6, rows 1 to 3 go to
            // recvableList and rows 4 to 6 to nonrecvableList.
            for (int i = 0; i < list.Length; ++i)
            {

                if (list[i].ID <= curIndex)
                {
                    recvableList.Add(list[i]);
                }
                else
                {
                    nonrecvableList.Add(list[i]);
                }
            }

            // Unclaimed rows are added first and claimed rows after them. Each row is given the
            // scroll camera so that dragging it scrolls the list.
            for (int i = 0; i < nonrecvableList.Count; ++i)
            {
                GameObject accumItem = NGUITools.AddChild(_accumulate_Table.gameObject, accuemLobbyObj);
                if (accumItem != null)
                {
                    accumItem.GetComponent<AccumulateRewarItem>().SetRewarItem(nonrecvableList[i], false);
                    accumItem.GetComponent<UIDragCamera>().draggableCamera = _scrollRewardCamera; 
                }
            }

            for (int i = 0; i < recvableList.Count; ++i)
            {
                GameObject accumItem = NGUITools.AddChild(_accumulate_Table.gameObject, accuemLobbyObj);
                if (accumItem != null)
                {
                    accumItem.GetComponent<AccumulateRewarItem>().SetRewarItem(recvableList[i], true);
                    accumItem.GetComponent<UIDragCamera>().draggableCamera = _scrollRewardCamera;
                }
            }
            // Asks the table to lay out the new rows again.
            _accumulate_Table.repositionNow = true;
        }

        // Points the viewport at the first camera named "UI Camera1", if one exists.
        if (_scrollRewardCamera != null)
        {
            UIViewport viewPort = _scrollRewardCamera.GetComponent<UIViewport>();

            if (viewPort != null)
            {
                for (int i = 0; i < Camera.allCamerasCount; ++i)
                {
                    if (Camera.allCameras[i].name == "UI Camera1")
                    { //카메라 강제 지정
                        viewPort.sourceCamera = Camera.allCameras[i];
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sums the stars over all areas and loads the reward row with ID claimed index + 1. If that
    /// row exists, both labels show "total / threshold" and the list is rebuilt; otherwise the
    /// whole block is hidden. For example, areas with 12, 9 and 0 stars and a claimed index of 2
    /// give a total of 21 measured against row 3.
    /// </summary>
    public void SetTotalClearReward()
    {
        getTotalMyStarCount = 0;

        for (int i = 0; i < _advInfoData.adv_area_info.Length; ++i)
        {
            getTotalMyStarCount += _advInfoData.adv_area_info[i].getMyStarCount;
        }

        int rewardIdx = UserInfo.Instance.UserInfoData.adv_star_reward + 1;
        adv_rewarData = Table<AdvClearPointRewardTableData>.GetProperty(rewardIdx);

        if (adv_rewarData != null)
        {
            _accumulate_Obj.SetActive(true);

            getMaxStarCount = adv_rewarData.ConditionAccrueClearPoint;
            if (label_accumulate_reward != null)
            {
                label_accumulate_reward.text = string.Format("{0} / {1}",
                    getTotalMyStarCount, getMaxStarCount);
            }

            if (_accumulate_star_count != null)
            {
                _accumulate_star_count.text = string.Format("{0} / {1}",
                    getTotalMyStarCount, getMaxStarCount);
            }

            SetStarReward();
        }
        else
        {
            _accumulate_Obj.SetActive(false);
        }
    }
    #endregion   

    #region 지역 선택 버튼
    /// <summary>
    /// Six button handlers, each opening the stage panel for its fixed area index from 0 to 5.
    /// </summary>
    public void OnClickArea0()
    {
        AreaSelectOpen(0);
    }
    public void OnClickArea1()
    {
        AreaSelectOpen(1);
    }
    public void OnClickArea2()
    {
        AreaSelectOpen(2);
    }
    public void OnClickArea3()
    {
        AreaSelectOpen(3);
    }
    public void OnClickArea4()
    {
        AreaSelectOpen(4);
    }
    public void OnClickArea5()
    {
        AreaSelectOpen(5);
    }

    /// <summary>
    /// Opens the chosen area at stage 0, then resets the panel's drag camera.
    /// </summary>
    void AreaSelectOpen(int num)
    {
        if (StageDataPanel.Instance != null)
        {
            StageDataPanel.Instance.Show(num, 0);
        }

        if (StageDataPanel.Instance != null)
        {
            StageDataPanel.Instance.ResetDragCameraPosition();
        }
    }

    /// <summary>
    /// Saves the difficulty before opening the panel. areaType is 1-based, so areaType 3 opens area
    /// index 2. The area widgets are not redrawn here.
    /// </summary>
    public void FromAdventure(int _difficulty, int _areaType, int _stageNum)
    {
        _curLevelState = (AdvStageLevel)_difficulty;
        string levelKey = string.Format("{0}{1}", ClientSocket.Instance._loginResult.userID, "CurLevelState");
        PlayerPrefs.SetInt(levelKey, _difficulty);
        PlayerPrefs.Save();

        if (StageDataPanel.Instance != null)
        {
            StageDataPanel.Instance.Show(_areaType - 1, _stageNum);
        }

        if (StageDataPanel.Instance != null)
        {
            StageDataPanel.Instance.ResetDragCameraPosition();
        }
    }
    #endregion

    #region Star(누적 보상)
    /// <summary>
    /// Sends the claim only when the star total has reached the threshold; the server's reply still
    /// decides the outcome.
    /// </summary>
    public void GetStarRewardClick()
    {
        if (getTotalMyStarCount >= getMaxStarCount)
        {
            Send_C2S_Adv_Star_Reward(UserInfo.Instance.UserInfoData.adv_star_reward + 1);
        }
    }

    /// <summary>
    /// _isUpdate is cleared after the send, and only Recv_S2C_Adv_Info sets it again.
    /// </summary>
    public void Send_C2S_Adv_Info()
    {
        CPacket packet = new CPacket();
        C2S_Adv_Info data = new C2S_Adv_Info();

        packet.AddBsonPacket(data, PacketType.Adv_Info);
        ClientSocket.Instance.SendPacketWaitRequest(packet);

        _isUpdate = false;
    }

    /// <summary>
    /// 모험 정보 갱신
    /// </summary>
    /// <param name="packet"></param>
    public void Recv_S2C_Adv_Info(CPacket packet)
    {
        // A null payload keeps the previous data but still sets _isUpdate, so the waiting
        // coroutine is released either way.
        S2C_Adv_Info advInfo = packet.GetBsonPacket<S2C_Adv_Info>();

        if (advInfo != null)
        {
            _advInfoData = advInfo;
        }

        _isUpdate = true;
    }

    /// <summary>
    /// 보상 요청
    /// </summary>
    /// <param name="idx">ID값</param>
    public void Send_C2S_Adv_Star_Reward(int idx)
    {
        // Requests the reward row whose ID is idx; GetStarRewardClick passes claimed index + 1.
        CPacket packet = new CPacket();
        C2S_Adv_Star_Reward data = new C2S_Adv_Star_Reward();

        data.reward_id = idx;

        packet.AddBsonPacket(data, PacketType.Adv_Star_Reward);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// 보상 지급 결과, 성공시 누적 보상 인덱스 갱신
    /// </summary>
    /// <param name="packet"></param>
    public void Recv_S2C_Adv_Star_Reward(CPacket packet)
    {
        // On success, the popup is filled from adv_rewarData, which is still the row just claimed.
        // The count is formatted with N0, so 1500 shows with group separators, such as "1,500".
        // Any code outside the enum is formatted into the failure message. The effect is
        // re-checked after every result.
        S2C_Adv_Star_Reward rewardResult = packet.GetBsonPacket<S2C_Adv_Star_Reward>();

        if (rewardResult.result.Equals((int)StarResultType.Success))  // 성공
        {
            if (adv_rewarData != null)
            {
                string itemIcon = string.Empty;
                string itemName = string.Empty;
                switch ((StarRewardType)adv_rewarData.RewardType)
                {
                    case StarRewardType.HERO:
                        _starReward_popup_icon.atlas = LinkObjects.Instance.HeroAtlas;
                        HeroTableData hero = Table<HeroTableData>.GetProperty(adv_rewarData.RewardID);
                        if (hero != null)
                        {
                            itemIcon = hero.IconID;
                            itemName = hero.Name;
                        }
                        break;
                    case StarRewardType.EQUIP_ITEM:
                        _starReward_popup_icon.atlas = LinkObjects.Instance.ItemAtlas;
                        EquipItemTableData equip = Table<EquipItemTableData>.GetProperty(adv_rewarData.RewardID);
                        if (equip != null)
                        {
                            itemIcon = equip.Icon_Name;
                            itemName = equip.Name;
                        }
                        break;
                    case StarRewardType.ITEM:
                        _starReward_popup_icon.atlas = LinkObjects.Instance.ItemAtlas;
                        ItemTableData item = Table<ItemTableData>.GetProperty(adv_rewarData.RewardID);
                        if (item != null)
                        {
                            itemIcon = item.IconID;
                            itemName = item.Name;
                        }
                        break;
                    default:
                        _starReward_popup_icon.atlas = LinkObjects.Instance.ItemAtlas;
                        break;
                }
                _starReward_popup_icon.spriteName = itemIcon;
                _label_popup_mail.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxGetItem"), itemName, adv_rewarData.RewardCount.ToString("N0"));
            }
            
            ShowStarRewardPopup();

            // The popup is built before this increment because SetTotalClearReward then replaces
            // adv_rewarData with the following row.
            UserInfo.Instance.UserInfoData.adv_star_reward++;
            SetTotalClearReward();
        }
        else if (rewardResult.result.Equals((int)StarResultType.AlreadyReward))
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_star_reward_already"));
        }
        else if (rewardResult.result.Equals((int)StarResultType.NotEnoughStar))
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("adv_star_reward_not_enough"));
        }
        else if (rewardResult.result.Equals((int)StarResultType.NotFoundInfo))
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_deportation_result.kFail"));
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(
                string.Format(InGameMessageTable.GetPropertyFromLanguage("guild_deportation_result.kFail"), rewardResult.result.ToString()));
        }

        CheckAccumulateGetEffect();
    }

    /// <summary>
    /// Each call flips the reward list between shown and hidden.
    /// </summary>
    public void ShowStarRewardListButton()
    {
        _accumulateList_Obj.SetActive(!_accumulateList_Obj.activeSelf);
    }

    public void ShowStarRewardPopup()
    {
        _starReward_Popup.SetActive(true);
    }

    public void CloseStarRewardPopup()
    {
        _starReward_Popup.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Keeps the effect hidden while the stage panel is open. Otherwise the effect shows once the
    /// star total has reached the current threshold.
    /// </summary>
    public void CheckAccumulateGetEffect()
    {
        if (StageDataPanel.Instance != null && StageDataPanel.Instance.gameObject.activeSelf == true)
        {
            _accumulate_effect.gameObject.SetActive(false);
            return;
        }

        if (Instance != null && _accumulate_effect != null)
        {
            if (Instance.GetQuestMyStarCount >= Instance.GetQuestMaxStarCount)
            {
                _accumulate_effect.gameObject.SetActive(true);
            }
            else
            {
                _accumulate_effect.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Uses the same level rule as Show. When locked, the message is formatted with the required
    /// level.
    /// </summary>
    public void OnClickedChallenge()
    {
        if(UserInfo.Instance.UserInfoData.accountInfo.level >= Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note)
        {
            ChallengeTowerSelectUI.Instance.Show(ChallengeTowerSelectUI.ChallengeInItType.QuestLobby);
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(string.Format(
                InGameMessageTable.GetPropertyFromLanguage("ChallengeLock_Message"),Table<GlobalTableData>.GetProperty("ChallengeOpenLevel").Note));
        }
    }

    /// <summary>
    /// Passes QuestLobby as the origin and leaves the rest to BossRaidInfoUI.
    /// </summary>
    public void OnClickBossRaid()
    {
        BossRaidInfoUI.Instance.Send_WoardBossRaidInfo(BossRaidInfoUI.BossInitType.QuestLobby);
    }
}
