/*
 * Drives the pre-battle screen for one adventure stage: Show fills it from the stage table and the
 * player's inventories, the player picks potions, auto-skill, a friend and a team, and
 * OnClickStartAdv hands the choices to the quest flow. Show must run first, because Setup, the
 * friend-list request and the one-time Localization all start from it, and later handlers read the
 * fields they fill. The friend list arrives asynchronously through Recv_S2C_AdvFriendList and is
 * drawn as a scrolling window of at most five slots, which Update rebuilds as the drag camera
 * moves. Potion state lives in the _portions array; GetSelectPortion and GetSelectPortionTableID
 * turn it into per-slot arrays for the battle start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdvReadyUI : MonoBehaviour
{
    public GameObject _uiObj;
    /// <summary>
    /// Potion slot indexes; they fix the order of _portions and of the arrays GetSelectPortion and
    /// GetSelectPortionTableID return.
    /// </summary>
    const int PORTION_ATTACK = 0;
    const int PORTION_DEFENSE = 1;
    const int PORTION_EXTRA_GOLD = 2;
    const int PORTION_EXTRA_EXP = 3;
    const int PORTION_MAX = 4;
    /// <summary>
    /// Item table id matched against item_table_id for the attack slot; the other three slots use
    /// literal ids in SetPotionData.
    /// </summary>
    const int PORTION_TABLE_ID = 8011;
    const int MAXSLOT = 10;
    public static AdvReadyUI Instance;
    private bool _isFirstShow = true;
    public UILabel static_label_reward;
    public UILabel static_label_auto_play;
    public UILabel static_label_adv_start;
    public UILabel static_label_autoSkill_btn;
    public UILabel static_label_autoSkill_enable_btn;
    public UILabel static_label_team_manage_btn;
    public UILabel static_label_teamInfo;

    public UILabel label_stage_level;
    public UILabel label_stage_name;
    public UILabel label_auto_skill_price;
    public UILabel label_key_count;
    public UISprite sprite_attribute;
    public UISprite[] sprite_stars;

    public GameObject _heroCardPrefabs;
    List<ManageHeroCard> heroList;
    public UILabel label_leader_info;
    
    /// <summary>
    /// Multiplier set only by GetSelectPortion: 1.0 by default, or the selected EXP potion's rate.
    /// </summary>
    private SecureFloat _expPotionRate = new SecureFloat();

    public GameObject[] TeamSlot;
    public GameObject[] leaderArrow;
    public UILabel static_label_leader_title;

    public GameObject obj_reward_item_list_root;
    public GameObject obj_reward_item_list_slot;
    public UIDraggableCamera reward_item_list_draggable_camera;
    public SpringPosition reward_item_list_springposition;

    private AdvStageTableData _advStageData;

    public GameObject obj_event;
    public GameObject obj_event_tooltip;
    public UILabel label_event_tooltip_label;

    S2C_Adv_Repeat_Info _clear_reward_info = null;

    const int MAX_SLOT_SHOW = 3;
    /// <summary>
    /// Vertical spacing of friend slots; it is also the camera drag distance that makes Update
    /// shift the window by one friend.
    /// </summary>
    const int slotHeight = 125;

    [Header("FriendList")]
    public UIDraggableCamera _friendDraggableCamera;
    /// <summary>
    /// Number of friends in the last received list.
    /// </summary>
    int _friendListSize = 0;
    /// <summary>
    /// _friendCurStartSlot and _friendCurLastSlot bound the friends with live slots, start
    /// inclusive and last exclusive, so _friendList holds friends[start..last-1].
    /// </summary>
    int _friendCurStartSlot = 0;
    int _friendCurLastSlot = 5;
    /// <summary>
    /// Y of the first friend slot; slot i sits at 150 - i*125, e.g. 150, 25, -100.
    /// </summary>
    int _friendStartY = 150;
    List<AdvFriendSlotUI> _friendList = new List<AdvFriendSlotUI>();
    public GameObject _friendListObj;
    public GameObject _advFriendSlotUIRes;

    S2C_AdvFriendList _s2c_advfriendList = null;
    
    public UILabel _staticLabel_FriendList;
    public UILabel _staticLabel_NoFoundFriend;

    /// <summary>
    /// UID of the chosen friend, or empty for none; SetWithFriend keeps it and _friendHeroInfo in
    /// step.
    /// </summary>
    private string _withFriendUID = string.Empty;
    /// <summary>
    /// Stage index that OnAdvStartButtonClick passes to StartAdventure; Show sets it.
    /// </summary>
    public int _advQuestIdx = 0;
    public AdvFriendInfo _friendHeroInfo = null;

    public AdvStageTableData AdvStageData
    {
        get { return _advStageData; }
    }
    public S2C_Adv_Repeat_Info AdvClearRewardInfo
    { 
        get { return _clear_reward_info; }
    }

    public UIToggle _checkAutoSkill;
    public UISprite label_auto_price;
    /// <summary>
    /// Gold cost of auto-skill, loaded in Localization, so it is zero until the first Show.
    /// </summary>
    int _priceAutoSkill = 0;
    bool _isAutoSkill;
    public bool IsAutoSkill { get { return _isAutoSkill; } }

    private Portion[] _portions;
    public GameObject _portionPrefab;
    public GameObject[] _portionPositions;
    
    private int _stage_StarCount;
    private int _stage_Max_StarCount;
    public int _stage_idx = 0;

    public GameObject[] _potionToolTipPositions;
    
    private Camera _mainCamera;

    /// <summary>
    /// One potion slot. Because this is a struct, the code always writes through _portions[i] so
    /// the change lands in the array and not in a copy. Setting IsSelect also updates the card
    /// highlight and the optional select sprite.
    /// </summary>
    public struct Portion
    {
        private bool _isSelect;
        private ItemInfo _info;
        private HeroPortionCard _card;
        private UISprite _selectImg;
        //--------------------------
        public bool IsSelect { get { return _isSelect; }
            set
            {
                _isSelect = value;
                if (_card != null)
                {
                    _card.SelectCard(value);
                }
                if (_selectImg != null)
                {
                    _selectImg.gameObject.SetActive(value);
                }
            }
        }
        //--------------------------
        public ItemInfo Info { get { return _info; } set { _info = value; } }
        //--------------------------
        public HeroPortionCard Card { get { return _card; } set { _card = value; } }
        //--------------------------
        public UISprite SelectImg { get { return _selectImg; } set { _selectImg = value; } }
    }

    public SecureFloat ExpPotionRate
    {
        get { return _expPotionRate; } 
    }
    public int Stage_StarCount
    {
        get { return _stage_StarCount; }
    }
    /// <summary>
    /// Registers the friend-list handler in Awake so it exists before the first Show sends the
    /// request, then hides the object until Show activates it.
    /// </summary>
    void Awake()
    {
        // instance setting
        Instance = this;

        this.gameObject.SetActive(false);
        PacketManager.Instance.AddPacket(PacketType.Adv_FriendList, new EventHandler(Recv_S2C_AdvFriendList));
    }

    // Use this for initialization
    void Start()
    {
        _uiObj.SetActive(true);

        Camera[] _cameras = Camera.allCameras;
        for (int i = 0; i < _cameras.Length; i++)
        {
            if (_cameras[i].name.Equals("UI Camera1"))
            {
                _mainCamera = _cameras[i];
                break;
            }
        }
        _friendDraggableCamera.GetComponent<UIViewport>().sourceCamera = _mainCamera;
    }

    /// <summary>
    /// Virtual scrolling of the friend list. With five slots live and the camera dragged down to y
    /// &lt;= -125, it moves the camera up 125, destroys the top slot, appends the next friend and
    /// re-lays the slots. Scrolling up mirrors this. Example: 8 friends with window 0..5; one step
    /// down gives window 1..6. The camera shift matches the slot shift, so what is on screen does
    /// not jump.
    /// </summary>
    void Update()
    {
        if (_friendCurLastSlot < _friendListSize)
        {
            // Checks the threshold once per frame, so a fast drag past several slots takes several
            // frames to catch up.
            if (_friendDraggableCamera.transform.localPosition.y <= -1 * slotHeight)
            {
                _friendDraggableCamera.transform.localPosition = new Vector3(2000, _friendDraggableCamera.transform.localPosition.y + slotHeight, 0);
                Destroy(_friendList[0].gameObject);
                _friendList.RemoveAt(0);
                _friendCurStartSlot++;

                GameObject slotObj = NGUITools.AddChild(_friendListObj, _advFriendSlotUIRes);
                AdvFriendSlotUI slot = slotObj.GetComponent<AdvFriendSlotUI>();
                slot.SetInfo(_s2c_advfriendList.friends[_friendCurLastSlot], _friendDraggableCamera);
                _friendList.Add(slot);
                _friendCurLastSlot++;

                for (int i = 0; i < _friendList.Count; i++)
                {
                    _friendList[i].transform.localPosition = new Vector3(0, _friendStartY + i * -1 * slotHeight, 0);
                }
            }
        }
        // Reverse case: it only runs when friends above the window have been scrolled out, and it
        // rebuilds the slot for friends[start-1] at the top.
        if (_friendCurStartSlot > 0)
        {
            if (_friendDraggableCamera.transform.localPosition.y >= slotHeight)
            {
                _friendDraggableCamera.transform.localPosition = new Vector3(2000, _friendDraggableCamera.transform.localPosition.y - slotHeight, 0);
                Destroy(_friendList[_friendList.Count - 1].gameObject);
                _friendList.RemoveAt(_friendList.Count - 1);
                _friendCurLastSlot--;
                _friendCurStartSlot--;

                GameObject slotObj = NGUITools.AddChild(_friendListObj, _advFriendSlotUIRes);
                AdvFriendSlotUI slot = slotObj.GetComponent<AdvFriendSlotUI>();
                slot.SetInfo(_s2c_advfriendList.friends[_friendCurStartSlot], _friendDraggableCamera);
                _friendList.Insert(0, slot);

                for (int i = 0; i < _friendList.Count; i++)
                {
                    _friendList[i].transform.localPosition = new Vector3(0, _friendStartY + i * -1 * slotHeight, 0);
                }
            }
        }
    }

    /// <summary>
    /// Destroys reward slots on hide, so rewards from an earlier stage don't linger.
    /// </summary>
    void OnDisable()
    {
        if (obj_reward_item_list_root.transform.childCount > 0)
        {
            tempItemInfoSlot = obj_reward_item_list_root.GetComponentsInChildren<AdvReadyRewardItemSlot>(true);

            for (int i = 0; i < tempItemInfoSlot.Length; i++)
            {
                Destroy(tempItemInfoSlot[i].gameObject);
            }
        }
    }


    //----------------------------------
    public void Show(int stageIdx)
    {
        // Labels are localized on the first Show only.
        if (_isFirstShow)
        {
			Localization();
            _isFirstShow = false;
        }
        
        this.gameObject.SetActive(true);
        _stage_idx = stageIdx;

        // start 버튼 세팅
        QuestStagePanel.Instance._startType = QuestStagePanel.StartType.Normal;

        // refresh party
        if (HeroInven.Instance.HeroInvenData.selectPartyNumber != 0)
        {
            // Switches back to team 1 first; Setup then runs in the callback.
            HeroInven.Instance.ChangeTeam(OnAfterChangeTeam, HeroEnum.Position.kTeam1);
        }
        else
        {
            // data setup
            Setup(stageIdx);
        }

        _withFriendUID = string.Empty;
        _friendHeroInfo = null;
        _advQuestIdx = stageIdx;

        // Old slots are destroyed here, and the reply builds new ones.
        for (int i = 0; i < _friendList.Count; i++)
        {
            Destroy(_friendList[i].gameObject);
        }
        _friendList.Clear();

        ConnectUI.Instance.Show();
        CPacket packet = new CPacket();
        C2S_AdvFriendList p = new C2S_AdvFriendList();
        packet.AddBsonPacket(p, PacketType.Adv_FriendList);
        ClientSocket.Instance.SendPacket(packet);
        
        // event popup
        if (BigSizeEventPopupUI.Instance != null)
        {
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kAdvReady);
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets static label text from the message table. It also loads _priceAutoSkill, which
    /// OnClickAutoSkill compares against gold. Several labels are not null-checked, so those
    /// references must be assigned.
    /// </summary>
    public void Localization()
    {
        // 보상
        if (static_label_reward != null)
		{
			static_label_reward.text = InGameMessageTable.GetPropertyFromLanguage("AdvReadyUI_Reward");
		}
		
		// 자동재생
        if (static_label_auto_play != null)
		{
			static_label_auto_play.text = InGameMessageTable.GetPropertyFromLanguage("static_label_outo_play");
		}
		
		// Start
        if (static_label_adv_start != null)
		{
			static_label_adv_start.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_AdvStart");
		}

        // 원터치스킬
		GlobalTableData _skillAutoData = Table<GlobalTableData>.GetProperty("UseSkillAutoCostGold");
        _priceAutoSkill = _skillAutoData.Note;
        static_label_autoSkill_enable_btn.text = static_label_autoSkill_btn.text = InGameMessageTable.GetPropertyFromLanguage("label_advQuest_auto_Btn");
        
        // 팀편성 버튼
        static_label_team_manage_btn.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kFormationManageUI");

        // 파트너 리스트
        _staticLabel_FriendList.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_FriendList");

        _staticLabel_NoFoundFriend.text = InGameMessageTable.GetPropertyFromLanguage("AdvFriednListUI_NotFoundFriend");

        // 리더 버프
        static_label_leader_title.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderBuff");

        // 편성멤버
        static_label_teamInfo.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Management_JoinTeamInfo");
    }

    /// <summary>
    /// Fills the screen from the stage table row for idx. If the row is missing, it returns before
    /// changing anything. If the boss monster row is missing, it returns after the labels, stars,
    /// team and event but before attribute, rewards, potions, auto-repeat and auto-skill, so those
    /// keep their earlier values.
    /// </summary>
    public void Setup(int idx)
    {
        // 스테이지 데이타
        _advStageData = Table<AdvStageTableData>.GetProperty(idx);
        if (null == _advStageData)
        {
            return;
        }

        // Passes one less than the stage's area ID to the quest lobby.
        QuestLobbyUI.Instance.SetLastPlayIndex(Table<AdvAreaInfoTableData>.GetProperty(
            _advStageData.AreaType).ID - 1);
        
        // 난이도, 스테이지 이름
        switch((AdvStageLevel)_advStageData.DifficultyGrade)
        {
            case AdvStageLevel.kNormal:
                if (label_stage_level != null)
                    label_stage_level.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_normal");
                break;
                
            case AdvStageLevel.kHard:
                if (label_stage_level != null)
                    label_stage_level.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_hard");
                break;

            case AdvStageLevel.kHell:
                if (label_stage_level != null)
                    label_stage_level.text = InGameMessageTable.GetPropertyFromLanguage("adv_stage_level_hell");
                break;
        }

        // 스테이지 이름
        if (label_stage_name != null)
        {
            label_stage_name.text = _advStageData.StageName;
        }

        // Shows the stage cost as a negative; ActivityPoint 6 shows "-6".
        label_key_count.text = string.Format("-{0}",  _advStageData.ActivityPoint.ToString());
        if (label_auto_skill_price != null)
        {
            label_auto_skill_price.text = Table<GlobalTableData>.GetProperty("UseSkillAutoCostGold").Note.ToString();
        }

        // Star progress is indexed by zero-based area (AreaType - 1), then difficulty, then stage
        // ID. The star loop below assumes the count is at most sprite_stars.Length.
        _stage_StarCount = QuestLobbyUI.Instance.AdvInfoData.adv_area_info[_advStageData.AreaType - 1].levelGetStarCount[_advStageData.DifficultyGrade][_advStageData.ID];
        _stage_Max_StarCount = Table<GlobalTableData>.GetProperty("AdvRepeatPlayOnClearPoint").Note;

        // All stars are hidden first, then the first _stage_StarCount are shown; e.g. 2 stars
        // shows sprites 0 and 1.
        for (int i = 0; i < sprite_stars.Length; ++i )
        {
            sprite_stars[i].gameObject.SetActive(false);
        }

        for (int j = 0; j < _stage_StarCount; ++j)
        {
            sprite_stars[j].gameObject.SetActive(true);
        }

		SetHeroCard();

		//추가 사항
		obj_event.SetActive(false);
		// The gold event badge shows only when the event is active, the stage has an entry and
		// that rate is positive; rate 50 shows "GOLD x 50%".
		if (UserInfo.Instance.IsActiveEvent(EventID.kAdventureGold) && UserInfo.Instance._eventList.adv_gold_up_rate != null && UserInfo.Instance._eventList.adv_gold_up_rate.ContainsKey(_advStageData.ID))
		{
			int _rate = UserInfo.Instance._eventList.adv_gold_up_rate[_advStageData.ID];
			if (_rate > 0)
			{
				obj_event.SetActive(true);
				label_event_tooltip_label.text = string.Format("GOLD x {0}%", _rate);
			}
		}

        MonsterTableData _monsterTable = Table<MonsterTableData>.GetProperty(_advStageData.MonsterInfo_Boss);
        if (_monsterTable == null)
        {
            return;
        }

        if (sprite_attribute != null)
        {
            sprite_attribute.spriteName = Table<AttributeTableData>.GetProperty(_advStageData.StageAttribute).IconID;
        }

        // The hero rewards (type 0) must come first, because that call clears the previous slots.
        SetRewardItemData(_advStageData._RewardInfo_Hero, 0);
        SetRewardItemData(_advStageData._RewardInfo_EquipItem, 1);
        SetRewardItemData(_advStageData._RewardInfo_Item, 2);

        // 포션 던 데이타
        SetPotionData();

        // When auto-repeat is on, the next run starts by itself once inventories are fresh.
        if (QuestManager.Instance.IsAutoRepeat)
        {
            StartCoroutine("WaitAutoRepeat");
        }

        // 원터치 스킬 데이타
        if (UserInfo.Instance.UserInfoData.adv_clear_index < _advStageData.ID)
        {
            _checkAutoSkill.value = false;
            _isAutoSkill = false;
        }
    }

    /// <summary>
    /// Rebuilds team cards. Old cards are destroyed and heroList recreated. Each TeamSlot with a
    /// uid greater than 0 in SelectPartyMembers gets a card, which assumes that array has at least
    /// TeamSlot.Length entries. Colliders are turned off so the cards don't take clicks here. The
    /// leader arrow shows on the slot whose uid equals the adventure team leader's.
    /// </summary>
    void SetHeroCard()
    {
        if (heroList != null)
        {
            for (int i = 0; i < heroList.Count; ++i)
            {
                Destroy(heroList[i].gameObject);
            }
        }

        heroList = new List<ManageHeroCard>();
        //----------
        int[] _heroInfoList = HeroInven.Instance.HeroInvenData.SelectPartyMembers;
        
        // Zero means no leader, and no slot uid is zero, so then no arrow shows and the leader
        // text is cleared.
        int _leaderUID = 0;
        if(HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kAdvQuest) != null)
            _leaderUID = HeroInven.Instance.GetTeamLeaderHero(BattleTypeEnum.kAdvQuest).uid;

        if (_heroInfoList != null)
        {
            for (int i = 0; i < TeamSlot.Length; ++i)
            {
                if (_heroInfoList[i] > 0)
                {
                    GameObject _go = NGUITools.AddChild(TeamSlot[i], _heroCardPrefabs);
                    ManageHeroCard _card = _go.GetComponent<ManageHeroCard>();
                    _card.UpdateCard(_heroInfoList[i]);

                    BoxCollider _col = _go.GetComponent<BoxCollider>();
                    if (_col != null)
                        _col.enabled = false;

                    heroList.Add(_card);

                    leaderArrow[i].SetActive(_heroInfoList[i] == _leaderUID);
                }
                else
                {
                    leaderArrow[i].SetActive(false);
                }
            }

            if (_leaderUID != 0)
            {
                PassiveSkillLevelData _leaderSkillData = HeroInven.Instance.GetHeroLeaderSkill(_leaderUID);
                if (_leaderSkillData != null)
                {
                    label_leader_info.text = _leaderSkillData.optionDesc;
                }
                else
                {
                    label_leader_info.text = string.Empty;
                }
            }
            else
            {
                label_leader_info.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Polls every 0.1s until the item inventory reports updated, waits 0.2s more, then starts only
    /// if auto-repeat is still on, since it may have been cancelled while waiting.
    /// </summary>
    IEnumerator WaitAutoRepeat()
    {
        while (!ItemInven.Instance.IsUpdate)
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.2f);

        if (QuestManager.Instance.IsAutoRepeat)
        {
            OnClickStartAdv();
        }
    }

    AdvReadyRewardItemSlot[] tempItemInfoSlot;
    GameObject obj;
    /// <summary>
    /// Reward slots for one reward kind. The hero kind, which Setup adds first, destroys the
    /// existing slots, so each Setup replaces the list; the other kinds add to it.
    /// </summary>
    public void SetRewardItemData(int[] reward_items, int table_type)
    {
        // remove pre-data
        if (table_type == 0 && obj_reward_item_list_root.transform.childCount > 0)
        {
            tempItemInfoSlot = obj_reward_item_list_root.GetComponentsInChildren<AdvReadyRewardItemSlot>(true);
            
            for (int i = 0; i < tempItemInfoSlot.Length; i++)
            {
                Destroy(tempItemInfoSlot[i].gameObject);
            }
        }

        // Zero entries are empty reward ids and get no slot.
        if (reward_items.Length > 0)
        {
            for (int i = 0; i < reward_items.Length; i++)
            {
                if (reward_items[i] == 0) continue;

                obj = NGUITools.AddChild(obj_reward_item_list_root, obj_reward_item_list_slot);
                if (obj != null)
                {
                    obj.GetComponent<AdvReadyRewardItemSlot>().SetData(reward_items[i], table_type);
                }
            }
        }

        // Re-lays the reward table and snaps its scroll camera back to its start position, with
        // the spring off so it doesn't animate.
        obj_reward_item_list_root.GetComponent<UITable>().repositionNow = true;
        reward_item_list_springposition.enabled = false;
        reward_item_list_draggable_camera.transform.localPosition = new Vector3(-10030, 0, 0);
    }

    /// <summary>
    /// Creates the four potion cards once, on the first call, then on every call syncs each slot
    /// with the item inventory by table id. An item that isn't found gets a placeholder ItemInfo
    /// holding only its table id. Info is therefore set for every slot after this, and the slot
    /// shows 0 and is deselected. Stock that drops to zero also deselects.
    /// </summary>
    public void SetPotionData()
    {
        int tableId = 0;
        ItemInfo info = null;

        if (_portions == null)
        {
            GameObject go = null;
            _portions = new Portion[PORTION_MAX];

            // The card gets its table id and slot index; SelectPortionText receives them back as
            // tableId and position.
            for (int i = 0; i < PORTION_MAX; i++)
            {
                go = NGUITools.AddChild(_portionPositions[i], _portionPrefab);

                if (go != null)
                {
                    switch (i)
                    {
                        case PORTION_ATTACK:
                            tableId = PORTION_TABLE_ID;
                            break;

                        case PORTION_DEFENSE:
                            tableId = 8021;
                            break;
                        case PORTION_EXTRA_GOLD:
                            tableId = 8051;
                            break;
                        case PORTION_EXTRA_EXP:
                            tableId = 8061;
                            break;
                    }

                    _portions[i].Card = go.GetComponent<HeroPortionCard>();
                    _portions[i].Card.UpdateCard(tableId, i);
                    _portions[i].IsSelect = false;

                    go.name = string.Format("HeroPotionCard{0}", i + 1);
                }
            }
        }

        for (int i = 0; i < PORTION_MAX; i++)
        {
            switch (i)
            {
                case PORTION_ATTACK:
                    tableId = PORTION_TABLE_ID;
                    break;

                case PORTION_DEFENSE:
                    tableId = 8021;
                    break;
                case PORTION_EXTRA_GOLD:
                    tableId = 8051;
                    break;
                case PORTION_EXTRA_EXP:
                    tableId = 8061;
                    break;
            }
            // Array.Find returns the first inventory entry with this table id, or null when there
            // is none.
            info = System.Array.Find<ItemInfo>(ItemInven.Instance.ItemInvenData.item,
                delegate(ItemInfo aInfo) { return aInfo.item_table_id == tableId; });

            if (info != null)
            {
                _portions[i].Info = info;
                _portions[i].Card.SetCount(info.stack_count);

                if (info.stack_count <= 0)
                {
                    _portions[i].IsSelect = false;
                }
            }
            else
            {
                // 인벤토리에 재료가 0일때,
                ItemInfo _sentInfo = new ItemInfo();
                _sentInfo.item_table_id = tableId;
                _portions[i].Info = _sentInfo;
                _portions[i].Card.SetCount (0);
                _portions[i].IsSelect = false;
            }
        }
    }
    
    //----------------------------------------------
    //
    public void SelectPortionText(int tableId, int position)
    {
        if (0 < tableId && position < _portions.Length)
        {
            string _title = string.Empty;
            string _message = string.Empty;
            _portions[position].IsSelect = !_portions[position].IsSelect;

            switch (position)
            {
                case PORTION_ATTACK:
                case PORTION_DEFENSE:
                case PORTION_EXTRA_GOLD:
                case PORTION_EXTRA_EXP:
                    _title = _portions[position].Info.tableData.Name;
                    _message = _portions[position].Info.tableData.ToolTip;

                    break;

                default:
                    _title = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemEmpty");
                    _message = string.Empty;
                    break;
            }
        }
    }


    //-------------------------------------------------------
    // 원터치스킬 On/Off	
    public void OnClickAutoSkill()
    {
        if (_checkAutoSkill != null)
        {
            if (_checkAutoSkill.value == true)
            {
                if(UserInfo.Instance.UserInfoData.adv_clear_index < _advStageData.ID)
                {
                    MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("adv_Repeat_Play_Lock"), _stage_Max_StarCount));
                     _checkAutoSkill.value = false;
                }
                else if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold < _priceAutoSkill && !UserInfo.Instance.IsAutoSkillFree())
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvPriceAutoSkill"), this.gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
                    _checkAutoSkill.value = false;
                }
                else
                {
                    _isAutoSkill = true;
                }
            }
            else
            {
                _isAutoSkill = false;
            }
        }
    }

    public void BuyGold()
    {
        if (ShopUI.Instance != null)
        {
            ShopUI.Instance.OnClickTopGoldButton();
        }
    }

    //-------------------------------------------------------
    // 모험스타트
    public void OnClickStartAdv()
    {
        if (QuestStagePanel.Instance != null && AccountUI.Instance != null)
        {
            int repeat_count = 1;

            if (QuestStagePanel.Instance._startType == QuestStagePanel.StartType.CleanUp_1)
            {
                repeat_count = 1;
            }
            if (QuestStagePanel.Instance._startType == QuestStagePanel.StartType.CleanUp_5)
            {
                repeat_count = 5;
            }
            else
            {
                repeat_count = 1;
            }

            if (HeroUIValidation.Instance.CheckPayment(HeroUIValidation.Type.kStartAdv, repeat_count))
            {
                if (QuestManager.Instance.IsAutoRepeat && QuestManager.Instance._adv_auto_count >= Table<GlobalTableData>.GetProperty("AdvRepeatPlayMaxCount").Note)
                {
                    MessageBoxUI.Instance.PushMessageBox(string.Format("{0} [FFFF00]{1}/{2}[-]", InGameMessageTable.GetPropertyFromLanguage("adv_auto_repeat_Limit"), QuestManager.Instance._adv_auto_count, Table<GlobalTableData>.GetProperty("AdvRepeatPlayMaxCount").Note));
                    QuestManager.Instance.IsAutoRepeat = false;
                    return;
                }
                else
                {
                    // Normal with auto-repeat starts at once, skipping the team check. Without
                    // auto-repeat it goes through OnAdvStartButtonClick, which checks the team and
                    // hides this screen.
                    if (QuestStagePanel.Instance._startType == QuestStagePanel.StartType.Normal)
                    {
                        if (QuestManager.Instance.IsAutoRepeat)
                        {
                            ConnectUI.Instance._donHideUI = false;
                            if(StageDataPanel.Instance != null && StageDataPanel.Instance.gameObject.activeSelf)
                                StageDataPanel.Instance.gameObject.SetActive(false);
                            
                            QuestStagePanel.Instance.StartAdventure(_advStageData.ID);
                        }
                        else
                        {
                            OnAdvStartButtonClick ();
                        }
                    }
                    else if (QuestStagePanel.Instance._startType == QuestStagePanel.StartType.CleanUp_1)
                    {
                        QuestStagePanel.Instance.StartCleanUpStage(_advStageData.ID, 1);
                    }
                    else if (QuestStagePanel.Instance._startType == QuestStagePanel.StartType.CleanUp_5)
                    {
                        QuestStagePanel.Instance.StartCleanUpStage(_advStageData.ID, 5);
                    }
                }
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("kNotEnoughPP"), this.gameObject, "BuyKey", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
                QuestManager.Instance.IsAutoRepeat = false;
                return;
            }
            
            // After a start, or after a passed check with an unmatched start type, the account
            // level is recorded unless a level-up is in progress.
            if (AccountUI.Instance != null && !AccountUI.Instance._isAccountLevelUp)
            {
                AccountUI.Instance.SetAdvBeforeLevel();
            }
        }
    }
    
    // The clean-up buttons: clear the stage 1 or 5 times without a fight
    public void OnClickCleanUp_1()
    {
        QuestStagePanel.Instance._startType = QuestStagePanel.StartType.CleanUp_1;
        OnClickStartAdv();
    }

    public void OnClickCleanUp_5()
    {
        QuestStagePanel.Instance._startType = QuestStagePanel.StartType.CleanUp_5;
        OnClickStartAdv();
    }

    // 포션 셋팅 끝난 걸 리턴해 줍니다.
    public int[] GetSelectPortion()
    {
        int[] retValue = new int[PORTION_MAX];

        // 기본 값.
        _expPotionRate.Set (1.0f);
		if (_portions != null && _portions.Length == PORTION_MAX)
		{
			for (int i = 0; i < PORTION_MAX; i++)
			{
                if (_portions[i].Info != null)
                {
                    retValue[i] = _portions[i].IsSelect ? _portions[i].Info.uid : 0;

                    if (0 < retValue[i])
                    {
                        if (_portions[i].Info.tableData.OptionType_1 == OptionTypeEnum.kEXP_RATE)
                        {
                            _expPotionRate.Set((float)(1.0d * _portions[i].Info.tableData.OptionPoint_1 / 10000));
                            if (_expPotionRate.Get() <= 0.0f || 3.0f < _expPotionRate.Get())
                            {
                                _expPotionRate.Set(1.0f);
                            }
                        }
                    }
                }
                else
                {
                    retValue[i] = 0;
                }
			}
		}
        
        return retValue;
    }
    //------------
    public int[] GetSelectPortionTableID()
    {
        int[] retValue = new int[PORTION_MAX];

        if (_portions != null && _portions.Length == PORTION_MAX)
        {
            for (int i = 0; i < PORTION_MAX; i++)
            {
                if (_portions[i].Info != null)
                {
                    retValue[i] = _portions[i].IsSelect ? _portions[i].Info.item_table_id : 0;
                }
                else
                {
                    retValue[i] = 0;
                }
            }
        }

        return retValue;
    }

    //-------------------------------------------------------
    // 팀편성 버튼
    public void OnClickTeamManagement()
    {
        StopCoroutine("WaitInvenRecv");
        StartCoroutine("WaitInvenRecv");
    }

    /// <summary>
    /// Refreshes hero, equipment and item inventories in turn. Each request waits for its IsUpdate
    /// flag, polled every 0.1s, before the next is sent. Then it opens team management and hides
    /// this screen's content. If any inventory instance is missing, nothing happens.
    /// </summary>
    IEnumerator WaitInvenRecv()
    {
        if (HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
        {
            HeroInven.Instance.Send_C2S_Hero_Inven();

            while (!HeroInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }
            EquipInven.Instance.Send_C2S_Equip_Inven();
            while (!EquipInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }
            ItemInven.Instance.Send_C2S_Item_Inven();
            while (!ItemInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }

            TeamManageUI.Instance.Show(BattleTypeEnum.kAdvQuest, TeamFormationShowType.Normal);
            _uiObj.SetActive(false);
        }
    }

    void AfterDel(object obj)
    {

    }

    /// <summary>
    /// Return path from team management: shows the content again and rebuilds the team cards for
    /// the new formation.
    /// </summary>
    public void AfterTeamFormationUI()
    {
        _uiObj.SetActive(true);
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdv);

        SetHeroCard();
    }

    // 최근 선택한 팀
    int _selectTeamNum = 0;
    public int SelectAdvTeamNum
    {
        get { return _selectTeamNum; }
    }

    /// <summary>
    /// Callback for the team switch in Show; it fills the screen for the stage Show stored.
    /// </summary>
    void OnAfterChangeTeam(object result)
    {
        Setup(_stage_idx);
    }

    /// <summary>
    /// Refuses auto-repeat on uncleared stages. Otherwise it asks for confirmation, and the message
    /// box names OnAutoRepeatStart on this object as its confirm handler.
    /// </summary>
    public void OnAutoRepeatButton()
    {
        ConnectUI.Instance._donHideUI = false;

        if (UserInfo.Instance.UserInfoData.adv_clear_index < _advStageData.ID)
        {
            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("adv_Repeat_Play_Lock"), _stage_Max_StarCount));
        }
        else
        {
            string text = string.Format("{0}\n{1}", InGameMessageTable.GetPropertyFromLanguage("adv_ready_auto_repeat_popup1"), InGameMessageTable.GetPropertyFromLanguage("adv_ready_auto_repeat_popup2"));

            MessageBoxUI.Instance.PushMessageBox(text, this.gameObject, "OnAutoRepeatStart",
                InGameMessageTable.GetPropertyFromLanguage("adv_ready_auto_repeat_start"));
        }
    }

    public void OnAutoRepeatStart()
    {
        QuestManager.Instance.IsAutoRepeat = true;

        // Starts the stage at the end of the current frame, not inside the confirm callback.
        StartCoroutine("EndFrameStartAdv");
    }

    IEnumerator EndFrameStartAdv()
    {
        yield return new WaitForEndOfFrame();
        OnClickStartAdv();
    }

	public void BuyKey()
	{
		if (TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.OnKeyButtonClick();
		}
	}

	public void ShowEventToolTip()
	{
		if (obj_event_tooltip != null)
		{
			obj_event_tooltip.SetActive(true);
		}
	}

	public void HideEventTooltip()
	{
		if (obj_event_tooltip != null)
		{
			obj_event_tooltip.SetActive(false);
		}
	}

    public string WithFriendUID
    {
        get { return _withFriendUID; }
    }

    /// <summary>
    /// Handles the friend-list reply. It resets scrolling and clears the chosen friend. Recommended
    /// friends are moved to the front: each one found is swapped into index 0, so with several, the
    /// last one found ends up first. Slots are built for at most the first five. With three or
    /// fewer friends, vertical drag is turned off (scale.y 0) and spacing is 120, not 125. The
    /// not-found label shows only when no slot was built.
    /// </summary>
    private void Recv_S2C_AdvFriendList(CPacket packet)
    {
        ConnectUI.Instance.Hide();
        _s2c_advfriendList = packet.GetBsonPacket<S2C_AdvFriendList>();

        _friendDraggableCamera.transform.localPosition = new Vector3(2000, 0, 0);

        _friendListSize = _s2c_advfriendList.friends.Length;
        _friendCurStartSlot = 0;
        _friendCurLastSlot = 0;
        int _showCount = 5;
        if (_showCount > _friendListSize)   _showCount = _friendListSize;

        // Clearing happens before the new slots are built, so it only reaches slots still in
        // _friendList.
        SetWithFriend(string.Empty);

        for (int i = 0; i < _s2c_advfriendList.friends.Length; i++)
        {
            if (_s2c_advfriendList.friends[i].is_recommand)
            {
                AdvFriendInfo temp = _s2c_advfriendList.friends[0];
                _s2c_advfriendList.friends[0] = _s2c_advfriendList.friends[i];
                _s2c_advfriendList.friends[i] = temp;
            }
        }

        for (int i = 0; i < _showCount; i++)
        {
            GameObject slotObj = NGUITools.AddChild(_friendListObj, _advFriendSlotUIRes);
            AdvFriendSlotUI slot = slotObj.GetComponent<AdvFriendSlotUI>();
            slot.SetInfo(_s2c_advfriendList.friends[i], _friendDraggableCamera);
            _friendList.Add(slot);
            _friendCurLastSlot++;
        }

        int size = slotHeight;
        if (_friendListSize <= 3)
        {
            _friendDraggableCamera.scale.y = 0.0f;
            size = 120;
        }
        else
        {
            _friendDraggableCamera.scale.y = 1.0f;
            size = slotHeight;
        }

        for (int i = 0; i < _friendList.Count; i++)
        {
            _friendList[i].transform.localPosition = new Vector3(0, _friendStartY + i * -1 * size, 0);
        }

        if (_staticLabel_NoFoundFriend != null)
        {
            if (_friendList != null && _friendList.Count > 0)
            {
                if (_staticLabel_NoFoundFriend.gameObject.activeSelf)
                {
                    _staticLabel_NoFoundFriend.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!_staticLabel_NoFoundFriend.gameObject.activeSelf)
                {
                    _staticLabel_NoFoundFriend.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Picks a friend by uid, or none for an empty string. It turns off the toggle of the previous
    /// choice and looks up the new one's info. Both searches only cover slots in the live window,
    /// so a friend scrolled out leaves _friendHeroInfo null.
    /// </summary>
    public void SetWithFriend(string uid)
    {
        for (int i = 0; i < _friendList.Count; i++)
        {
            if (_friendList[i]._info.uid.Equals(_withFriendUID))
            {
                _friendList[i].SetToggle(false);                
                break;
            }
        }        
        _withFriendUID = uid;
        _friendHeroInfo = null;

        if (!string.IsNullOrEmpty(_withFriendUID))
        {
            for (int i = 0; i < _friendList.Count; i++)
            {
                if (_friendList[i]._info.uid.Equals(_withFriendUID))
                {
                    _friendHeroInfo = _friendList[i]._info;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Starts the normal adventure only when the team check passes, and then hides this screen. The
    /// stage data panel closes either way.
    /// </summary>
    public void OnAdvStartButtonClick()
    {
        if (StageDataPanel.Instance != null && StageDataPanel.Instance.gameObject.activeSelf)
            StageDataPanel.Instance.gameObject.SetActive(false);

        if(HeroUIValidation.Instance.CheckTeamMemeber())
        {
            QuestStagePanel.Instance.StartAdventure(_advQuestIdx);
            this.Hide();
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdv_CheckMember"));
        }
    }
}
