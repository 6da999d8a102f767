/*
 * Runs a hero collection book screen: it asks the server which heroes the player owns, groups the
 * collection table into tabs by GroupType and sub-sections by SubGroupType, and builds a grid of
 * slots for each tab. Show sends the request and starts a coroutine that polls _isUpdate until
 * Recv_S2C_Book_Hero_Info fills _prPictureBook and the per-tab owned lists, then opens the first
 * tab. SwitchState builds and fills a tab's slots once, lifts the veil on owned heroes, and stores
 * a confirm time in PlayerPrefs that drives the per-tab "new" badges. Clicking a slot opens a
 * detail view (OnClickInfo) with stats for a chosen level and step, a 3D model, skills, evolution
 * chain and an assessment panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene singleton: a second instance destroys its own GameObject in Awake, so Instance always
/// points at the first one created.
/// </summary>
public class PictureBookUI : MonoBehaviour {

    private const int horizontalMax = 8;

    public static PictureBookUI Instance;

    public GameObject _uiObj;

    public enum HeroSkillTabType {
        Active = 0,
        Passive,
        Leader,
        Max,
    }
    /// <summary>
    /// Selects which of the skill sub-panels is shown; SkillTabSet reads it to pick the highlighted
    /// label in _skillTabLebel and the active object in _SkillTypeObj, both indexed by this enum's
    /// value.
    /// </summary>
    public HeroSkillTabType _skillTabType = HeroSkillTabType.Active;
    public UILabel[] _skillTabLebel;
    public GameObject[] _SkillTypeObj;

    public GameObject _InfoObject;
    public UILabel[] _staticLabels;
    public UILabel[] _staticTabLabels;
    public GameObject[] _stages;

    public bool _isUpdate = false;
    /// <summary>
    /// Last reply from the server; SetPrPictureBookData and CheckNewSignPictureBook read its
    /// hero_data array.
    /// </summary>
    public S2C_Book_Hero_Info _prPictureBook;

    /// <summary>
    /// Stays true until the end of the first Show, so Localization and the grouping table are built
    /// only once, and OnClickTab1 ignores toggle callbacks until then.
    /// </summary>
    private bool _isFirstShow = true;
	public UIToggle[] _tabs;
    public enum PictureBookTabState
    {
        kUnkown = -1,
        kTab_1 = 0,
        kTab_2,
        kTab_3,
        kTab_4,
        kTab_5,
        kTab_6,
        kTab_7,
        kMax
    }
    /// <summary>
    /// Currently open tab; kUnkown until the first SwitchState, and used as an index into the
    /// per-tab arrays once set.
    /// </summary>
    public PictureBookTabState _state = PictureBookTabState.kUnkown;
    public UITable[] _slotTable;
	public GameObject _slotPrefab;
    public UIDraggableCamera _draggableCamera;
	public SpringPosition _springPosition;
    public UILabel _groupBonusAttack;
    public UILabel _groupBonusDefence;
    public UILabel _groupBonusHp;

    /// <summary>
    /// Slot components per tab, in the exact order CreateSlotObject built them; SetupSlotObject and
    /// ShowGetHistory rely on that order.
    /// </summary>
    private List<PictureBookUISlotCharacter>[] _slotObjectChars; 
    /// <summary>
    /// Owned hero IDs split by tab (GroupType), rebuilt from scratch on every server reply.
    /// </summary>
    public List<int>[] _getHeroData;
    /// <summary>
    /// Per-tab flag set once SetupSlotObject has bound table rows to that tab's slots, so later
    /// visits skip the rebinding.
    /// </summary>
    private bool[] _prcAreaCharacter;

    // Section 2
    public UISprite[] _infoButtons;
    public GameObject _characterPosition;
    public UILabel _characterName;
	public UILabel _characterTitle;
	public UILabel _characterLevel;
	public UILabel _characterAttack;
	public UILabel _characterDefence;
	public UILabel _characterHP;
    public UILabel _characterStep;
	public UILabel _characterType;
    public UILabel _lblGrade;
    public UILabel _infoGet;
    public UISprite _classTypeImage;

    // Evolution Bonus
    public UILabel _evolutionBonusType;
    public UILabel _evolutionBonusNum;
    public UILabel _evolutionBonusUiText;
    public UISprite _evolutionBonusTypeImage;

    //진화정보
    public GameObject[] _evolutionStep;
    public GameObject[] _evolutionCharStep2;
    public GameObject[] _evolutionCharStep3;
    public GameObject[] _evolutionCharStep4;
    public GameObject[] _evolutionCharStep5;

    public GameObject _getHeroGroupSp;

    public HeroTableData _heroData;
    private PetTableData _petData;
    /// <summary>
    /// Level and step shown in the detail view; TurnOnInfo resets them to 30 and 5, and the
    /// plus/minus buttons keep them within 1..30 and 0..5.
    /// </summary>
    private int _characterLevelNum = 30;
    private int _characterStepNum = 5;
    /// <summary>
    /// Hero ID to createTime from the server, kept across replies and overwritten per ID, never
    /// cleared; CheckNewSignHeroSlot compares against it.
    /// </summary>
    private Dictionary<int, long> _dicHerocreateTime = new Dictionary<int, long>();

    public int _collectionHeroCount;


    public GameObject _characterModelObject;
    public HeroCollectionBookTableData _infoCharacterData;

    // Section 5
    public GameObject _assessmentPanel;
    public GameObject[] _heroInfoObjects;
    public UISprite[] _assessmentGradeStars;
    public GameObject _gradePointInputPanel;
    public UILabel _label_button_assessment;
    public UILabel _label_assessmentPanel_grade;
    public UILabel _txt_assessment_compleate;
    public GameObject _subTitleObj;

    /// <summary>
    /// Index is the tab; each dictionary maps SubGroupType to the collection rows of that
    /// sub-section sorted by ID, built in Localization.
    /// </summary>
    public Dictionary<int, List<HeroCollectionBookTableData>>[] _hero_groupby_dic;
    public UILabel _label_skillTestButton;

    public Animation _openAnimation;
    public UISprite[] sprite_tapNew;

    public GameObject[] _objs_star;
    public GameObject[] _obj_gray_star;

    public UILabel _label_evolution_title;
    public HeroTableData _heroTableData;


    // section6 (Skill)
    public UISprite _constellation;
    public SkillInfoSlot[] _activeSkillSlot;

    public GameObject _skillToolTipObj;
    public UILabel _lbl_SkillName;
    public UILabel _lbl_reuseTime;
    public UILabel _lbl_Desc;
    public UILabel _lbl_Tier;
    public UILabel _txt_reuseTime;
    public UISprite[] _spr_Level;
    public List<ActiveSkillLevelData> _skillInfos = new List<ActiveSkillLevelData>();

    public UILabel _txt_passiveNormal;
    public UILabel _txt_passiveSub;
    public UILabel _lbl_passiveNormal;
    public UILabel _lbl_passiveSub;

    public UILabel _txt_leaderSkill;
    public UILabel _lbl_leaderSkill;

    private float _slotsHeight;
    public UIScrollBar _slotScrollBar;
    private float _cameraPositionY = 0;

	void Awake(){
		if(Instance){
			Destroy(this.gameObject); 
		} else {
			Instance = this;
		}
	}

    /// <summary>
    /// The packet handler is registered before the first Show can send a request, so the reply
    /// always has somewhere to go.
    /// </summary>
    void Start()
    {
        _uiObj.SetActive(true);
        PacketManager.Instance.AddPacket(PacketType.Book_Hero_Info, Recv_S2C_Book_Hero_Info);

        // One flag per tab, so SetupSlotObject runs at most once per tab for the life of this
        // component.
        _prcAreaCharacter = new bool[(int)PictureBookTabState.kMax];
        SetTabListData();
    }
		
    /// <summary>
    /// Escape only acts while the detail view is open: it closes the assessment panel first if that
    /// is showing, otherwise it closes the detail view.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (_InfoObject.activeSelf)
            {
                if (_assessmentPanel.activeSelf)
                {
                    AssessmentUI.Instance.Hide();
                }
                else
                {
                    OnClickInfoClose();
                }                
            }
        }
    }

    void OnEnable()
    {
    }

    private void Localization()
    {
        // Keys are matched to _staticLabels by index, so the order of this array must follow the
        // order of the labels set in the inspector.
        string[] staticTextkey = new string[] { "Text_PictureBookUI1_Explain", "Text_PictureBookUI2_Level", "Text_PictureBookUI2_Attack", "Text_PictureBookUI2_Defense" ,"Text_PictureBookUI2_HP", "Text_PictureBookUI2_Step", "Text_PictureBookUI2_Skill", "Text_PictureBookUI2_InfoGet", "HeroUIAdvItemAttack", "HeroUIAdvItemDefense", "Text_PictureBookUI2_HP" , "Type"};
        string staticText;

        for (int i = 0; i < _staticLabels.Length; i++)
        {
            if (_staticLabels[i] != null && staticTextkey[i] != null)
            {
                // An empty or missing translation leaves the label's current text in place.
                staticText = InGameMessageTable.GetPropertyFromLanguage(staticTextkey[i]);
                if (!string.IsNullOrEmpty(staticText))
                {
                    _staticLabels[i].text = staticText;
                }
            }
            else
            {
            }
        }

        //hero_groupby
        _hero_groupby_dic = new Dictionary<int, List<HeroCollectionBookTableData>>[(int)PictureBookTabState.kMax];
        var group_dic =new Dictionary<int,List<HeroCollectionBookTableData>>();
        var listTable = Table<HeroCollectionBookTableData>.TableList;
        listTable.Sort(list_group_sort);
        List<HeroCollectionBookTableData> tmpList = new List<HeroCollectionBookTableData>();

        for (int i = 0; i < listTable.Count; i++)
        {

            // A run ends when GroupType rises from the previous row; because the list is sorted,
            // each GroupType forms a single run, so Add never sees a duplicate key. Example: types
            // [0,0,1,3] add key 0 with two rows at i=2, key 1 at i=3, and key 3 at the last row.
            if (i > 0 && listTable[i - 1].GroupType < listTable[i].GroupType)
            {
                group_dic.Add(listTable[i - 1].GroupType, tmpList);
                tmpList = new List<HeroCollectionBookTableData>();                
            }
            tmpList.Add(listTable[i]);

            // The final run has no following row to close it, so it is added here; an empty table
            // adds nothing and every tab ends up with an empty dictionary.
            if (i == listTable.Count - 1)
            {
                group_dic.Add(listTable[i].GroupType, tmpList);
            }
        }


        for (int i = 0; i < (int)PictureBookTabState.kMax; i++)
        {
            // Tab index i is treated as a GroupType; a tab with no matching GroupType gets an
            // empty dictionary, so later lookups by tab never hit null.
            if (_hero_groupby_dic[i] == null)
            {
                var tmpSub_Dic = new Dictionary<int, List<HeroCollectionBookTableData>>();
                if (group_dic.ContainsKey(i))
                {
                    var sub_tmpList = new List<HeroCollectionBookTableData>();
                    // Sorted by SubGroupType and then ID, so the same run-splitting as above
                    // yields one list per SubGroupType with rows in ID order.
                    group_dic[i].Sort(list_subGroup_sort);
                    for (int j = 0; j < group_dic[i].Count; j++)
                    {
                        if (j > 0 && group_dic[i][j - 1].SubGroupType < group_dic[i][j].SubGroupType)
                        {
                            tmpSub_Dic.Add(group_dic[i][j - 1].SubGroupType, sub_tmpList);
                            sub_tmpList = new List<HeroCollectionBookTableData>();
                        }

                        sub_tmpList.Add(group_dic[i][j]);

                        if (j == group_dic[i].Count - 1)
                        {
                            tmpSub_Dic.Add(group_dic[i][j].SubGroupType, sub_tmpList);
                        }
                    }
                }
                
                _hero_groupby_dic[i] = tmpSub_Dic;
            }



        }


        //_hero_groupby_dic
        for (int i = 0; i < _staticTabLabels.Length; i++)
        {
            // Tabs within the grouping array take the Name of the first row of whichever
            // sub-section the dictionary yields first; an empty dictionary leaves the label
            // untouched. Labels beyond the array hide their parent tab button.
            if(i < _hero_groupby_dic.Length)
            {
                foreach (KeyValuePair<int, List<HeroCollectionBookTableData>> entry in _hero_groupby_dic[i])
                {
                    _staticTabLabels[i].text = entry.Value[0].Name;
                    break;
                }
            }
            else
            {
                _staticTabLabels[i].transform.parent.gameObject.SetActive(false);
            }
        }

        if (_evolutionBonusUiText != null)
        {
            _evolutionBonusUiText.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemIncrese");
        }        
        if(_label_button_assessment!=null)_label_button_assessment.text = InGameMessageTable.GetPropertyFromLanguage("TextHeroAssessment");
        
        _label_skillTestButton.text = InGameMessageTable.GetPropertyFromLanguage("label_SkillTest_button");
        _label_evolution_title.text = InGameMessageTable.GetPropertyFromLanguage("PictureBookUI_EvolutionInfoTitle");
        _txt_passiveNormal.text = InGameMessageTable.GetPropertyFromLanguage("Txt_PassiveNormalSkill");
        _txt_passiveSub.text = InGameMessageTable.GetPropertyFromLanguage("Txt_PassiveSubSkill");
        _txt_leaderSkill.text = InGameMessageTable.GetPropertyFromLanguage("SomeoneUI_LeaderSkillText");
        _txt_reuseTime.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillReuseTime");
        _txt_assessment_compleate.text = InGameMessageTable.GetPropertyFromLanguage("Txt_assessment_compleate");
    }


    /// <summary>
    /// Orders by GroupType only; rows with equal GroupType compare as equal, so their relative
    /// order is not fixed here.
    /// </summary>
    private int list_group_sort(HeroCollectionBookTableData a, HeroCollectionBookTableData b)
    {
        if(a.GroupType < b.GroupType)
        {
            return -1;
        }
        else if (a.GroupType > b.GroupType)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Orders by SubGroupType, then by ID, so slots within a sub-section appear in ID order.
    /// </summary>
    private int list_subGroup_sort(HeroCollectionBookTableData a, HeroCollectionBookTableData b)
    {
        if (a.SubGroupType < b.SubGroupType)
        {
            return -1;
        }
        else if (a.SubGroupType > b.SubGroupType)
        {
            return 1;
        }
        else
        {
            if (a.ID < b.ID)
            {
                return -1;
            }
            else if (a.ID > b.ID)
            {
                return 1;
            }
            else
                return 0;
        }
    }

    /// <summary>
    /// Gives each tab an empty slot list so CreateSlotObject can append to it without a null check.
    /// </summary>
    private void SetTabListData()
    {
        _slotObjectChars = new List<PictureBookUISlotCharacter>[(int)PictureBookTabState.kMax];
        for (int i = 0; i < (int)PictureBookTabState.kMax; i++)
        {
            _slotObjectChars[i] = new List<PictureBookUISlotCharacter>();    
        }
    }

    /// <summary>
    /// The top bar switches to this screen's state before the object is shown and the data request
    /// goes out.
    /// </summary>
    public void Show()
    {
        ClearStages();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPictureBookUI);
        gameObject.SetActive(true);
        Send_C2S_Book_Hero_Info();
        if (_isFirstShow)
        {
            // Needs the collection table loaded; it also builds _hero_groupby_dic, which the
            // coroutine's SwitchState needs.
            Localization();
        }

        // Stopping by name first keeps repeated Show calls from running two pollers at once.
        StopCoroutine("WaitPictureBookData");
        StartCoroutine("WaitPictureBookData");

        SetGroupBonus();
        if (HeroTeamUI.Instance != null)
        {
            if (HeroTeamUI.Instance._arrowState != 0)
            {
                HeroTeamUI.Instance.MemberClear();
            }
        }
        // Cleared only after the coroutine has started; the coroutine yields at least once because
        // the request just reset _isUpdate, so this runs before its tab selection.
        _isFirstShow = false;
    }

    /// <summary>
    /// Sends its own request, which resets _isUpdate, so the wait below ends only on a reply that
    /// arrives after this send. It polls every 0.1 seconds with no time limit.
    /// </summary>
    private IEnumerator WaitPictureBookData()
    {
        Send_C2S_Book_Hero_Info();
        while (!_isUpdate)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // The tab is switched before the toggles change, so when the first toggle's callback runs
        // OnClickTab1, _state is already tab 1 and no second switch happens.
        SwitchState(PictureBookTabState.kTab_1);
        for (int i = 0; i < _tabs.Length; i++)
        {
            _tabs[i].value = false;
        }
        _tabs[0].value = true;
    }

    /// <summary>
    /// Re-shows the screen without a new request or rebuilding, keeping the current tab and slots.
    /// </summary>
    public void ReturnShow()
    {
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPictureBookUI);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the account-wide bonus totals from UserInfo; if no user data is loaded the labels keep
    /// their previous text.
    /// </summary>
    private void SetGroupBonus()
    {
        if (UserInfo.Instance.UserInfoData != null)
        {
            _groupBonusAttack.text = UserInfo.Instance.UserInfoData.attackPoint.ToString();
            _groupBonusDefence.text = UserInfo.Instance.UserInfoData.defencePoint.ToString();
            _groupBonusHp.text = UserInfo.Instance.UserInfoData.hp.ToString();
        }
        else
        {
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void ClearStages()
    {
        for (int i = 0; i < _stages.Length; i++)
        {
            _stages[i].SetActive(false);
        }
    }

    /// <summary>
    /// Clearing _isUpdate here is what the WaitPictureBookData loop waits on.
    /// </summary>
    public void Send_C2S_Book_Hero_Info()
    {
        _isUpdate = false;
        CPacket packet = new CPacket();
        C2S_Book_Hero_Info subPacket = new C2S_Book_Hero_Info();
        packet.AddBsonPacket(subPacket, PacketType.Book_Hero_Info);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    /// <summary>
    /// A null packet leaves _isUpdate false, so a waiting WaitPictureBookData keeps polling.
    /// </summary>
    void Recv_S2C_Book_Hero_Info(CPacket packet)
    {
        if (packet != null)
        {
            _isUpdate = true;
            _prPictureBook = packet.GetBsonPacket<S2C_Book_Hero_Info>();
            SetPrPictureBookData();
        }
        else
        {
        }

        // The list view and badges are refreshed only when both the top bar and town info
        // singletons exist.
        if (TopInfoUI.Instance != null && TownInfo.Instance != null)
        {
			if(HeroTeamUI.Instance != null && HeroListUI_OLD.Instance != null){
				HeroTeamUI.Instance.Hide();
				HeroListUI_OLD.Instance.Hide();
			}
            _stages[0].gameObject.SetActive(true);
           SlotReposition();
           CheckNewSignPictureBook();
        }
        else
        {
        }
    }
    /// <summary>
    /// Recomputes every tab's "new" badge from scratch and returns true if any owned hero is newer
    /// than its tab's confirm time.
    /// </summary>
    public bool CheckNewSignPictureBook()
    {
        for (int i = 0; i < sprite_tapNew.Length; i++)
        {
            sprite_tapNew[i].gameObject.SetActive(false);
        }
        int areaIndex = -1;
        bool bIsNewSign = false;
        if (_prPictureBook != null && _prPictureBook.hero_data != null)
        {            
            for (int i = 0; i < _prPictureBook.hero_data.Length; i++)
            {
                PictureBookHeroData data = _prPictureBook.hero_data[i];
                // The hero's GroupType doubles as the tab index and as the prefix of the
                // PlayerPrefs key.
                areaIndex =HeroCollectionBookTable.GetGroupType(data.id);
                
                long beforeTime;
                if(PlayerPrefs.HasKey(areaIndex.ToString() + "PictrueBookUI_HeroConfirmTime"))
                { 
                    // The stored value is the server time written by SetTapConfirmTimeforNewSign;
                    // a tab never opened counts as time 0, so any owned hero marks it new.
                    beforeTime = long.Parse(PlayerPrefs.GetString(areaIndex.ToString() + "PictrueBookUI_HeroConfirmTime"));
                }
                else
                {
                    beforeTime = 0;
                }

                // Example: stored time 1000 and createTime 1200 turn the badge on; createTime 900
                // leaves it off.
                if (data.createTime > beforeTime)
                {
                    sprite_tapNew[areaIndex].gameObject.SetActive(true);
                    bIsNewSign = true;
                }
            }
        }
        return bIsNewSign;
    }
    /// <summary>
    /// Stamps the tab with the current server time so CheckNewSignPictureBook and
    /// CheckNewSignHeroSlot treat heroes created up to now as seen; the badge is hidden at once.
    /// </summary>
    private void SetTapConfirmTimeforNewSign(int areaIndex)
    {
        long currentTime = GameUtil.GetServerTimeToSeconds();
        PlayerPrefs.SetString(areaIndex.ToString() + "PictrueBookUI_HeroConfirmTime", currentTime.ToString());            
        PlayerPrefs.Save();
        sprite_tapNew[areaIndex].gameObject.SetActive(false);
    }



    /// <summary>
    /// Per-slot version of the badge check: true only for a hero received from the server whose
    /// createTime is later than its tab's stored confirm time.
    /// </summary>
    public bool CheckNewSignHeroSlot(int BookheroID)
    {
        if (_dicHerocreateTime.ContainsKey(BookheroID))
        {
            long BeforeTime;
            int bookID = HeroCollectionBookTable.GetGroupType(BookheroID);

            if (PlayerPrefs.HasKey(bookID.ToString() + "PictrueBookUI_HeroConfirmTime"))
            {
                BeforeTime = long.Parse(PlayerPrefs.GetString(bookID.ToString() + "PictrueBookUI_HeroConfirmTime"));
            }
            else
            {
                BeforeTime = 0;
            }
            if (_dicHerocreateTime[BookheroID] > BeforeTime)
                return true;
        }
        return false;
    }


    /// <summary>
    /// Sizes the owned lists by tab count, so a GroupType from GetGroupType must lie in 0..6 to
    /// index them.
    /// </summary>
    void SetPrPictureBookData()
    {
        _getHeroData = new List<int>[(int)PictureBookTabState.kMax];

        for (int i = 0; i < _getHeroData.Length; i++)
        {
            _getHeroData[i] = new List<int>();
        }
        if (_prPictureBook.hero_data != null)
        {
            for (int i = 0; i < _prPictureBook.hero_data.Length; i++)
            {
                PictureBookHeroData data = _prPictureBook.hero_data[i];
                int heroArea = HeroCollectionBookTable.GetGroupType(data.id);
                _getHeroData[heroArea].Add(data.id);
                if (_dicHerocreateTime.ContainsKey(data.id) == true)
                {
                    _dicHerocreateTime[data.id] = data.createTime;
                }
                else
                {
                    _dicHerocreateTime.Add(data.id, data.createTime);
                }
                
            }
        }
    }



    public float SlotsHeight()
    {
        return _slotsHeight;
    }

    /// <summary>
    /// Shows only the selected tab's table, builds and binds its slots, then marks owned heroes and
    /// clears the tab's badge.
    /// </summary>
    void SwitchState(PictureBookTabState state)
    {
        if (state != PictureBookTabState.kUnkown)
        {
            for (int i = 0; i < _slotTable.Length; i++ )
                _slotTable[i].gameObject.SetActive(false);

            _slotTable[(int)state].gameObject.SetActive(true);
            // The build and bind steps are skipped only when the tab stays on tab 2; every other
            // call goes through, relying on the guards inside those methods to avoid repeat work.
            if (_state != PictureBookTabState.kTab_2 || state != PictureBookTabState.kTab_2)
            {
                CreateSlotObject(state);
                SetupSlotObject(state);
            }

            // Must be set before ShowGetHistory, which reads _state to pick the owned list and
            // slot list.
            _state = state;
            ShowGetHistory();
            SetTapConfirmTimeforNewSign((int)state);
            
            // With fewer than 17 slots the vertical drag scale is zeroed so the grid cannot be
            // scrolled; 17 or more allows vertical dragging.
            if (_slotObjectChars[(int)state].Count < 17) //Spare Slot Count ( 3 Lines = 17)
            {
                _draggableCamera.scale.y = 0;
            }
            else
            {
                _draggableCamera.scale.y = 1;
            }
            SlotReposition();
        }
    }

    /// <summary>
    /// Lays out a tab's grid: for each sub-section a subtitle, then a container of slots in rows of
    /// eight, each slot appended to _slotObjectChars in build order.
    /// </summary>
    void CreateSlotObject(PictureBookTabState state)
    {
        if (state != PictureBookTabState.kUnkown)
        {                       
            int totalCharacure=0;
            if(_hero_groupby_dic[(int)state]==null)
            {
                return;
            }

            List<int> tmp_list = new List<int>();
            foreach (KeyValuePair<int, List<HeroCollectionBookTableData>> entry in _hero_groupby_dic[(int)state])
            {
                tmp_list.Add(entry.Key);
                if (entry.Value != null)
                {
                    for (int i = 0; i < entry.Value.Count; i++)
                    {
                        // totalCharacure sums MaxCount over every row of the tab; that many slots
                        // are needed, one per evolution form.
                        totalCharacure += entry.Value[i].MaxCount;
                    }
                }
            }
             
            int[] tmp_arr = tmp_list.ToArray();            

            // Counts existing slots, inactive ones included, so the grid is built only when it has
            // fewer slots than needed; a second call on a built tab adds nothing.
            int childSlotCount = _slotTable[(int)state].transform.GetComponentsInChildren<PictureBookUISlotCharacter>(true).Length;

            if (childSlotCount < totalCharacure)
            {
                Vector3 pos = Vector3.zero;
                for (int j = 0; j < tmp_arr.Length; j++)
                {
                    GameObject extraobj = NGUITools.AddChild(_slotTable[(int)state].gameObject, _subTitleObj);
                    // The subtitle text comes from the first non-null row of the sub-section.
                    extraobj.GetComponentsInChildren<UILabel>(true)[0].text = _hero_groupby_dic[(int)state][tmp_arr[j]].Find(val => val != null).SubName;
                    extraobj.SetActive(true);                    
                    extraobj.transform.localPosition = pos;
                    // Moves the cursor below the subtitle by half its sprite height plus a 2-unit
                    // gap.
                    pos.y -= extraobj.GetComponentsInChildren<UISprite>(true)[0].localSize.y/2 + 2;


                    GameObject par = NGUITools.AddChild(_slotTable[(int)state].gameObject, true);
                    par.transform.localScale = Vector3.one;
                    par.transform.localPosition = pos;
                    par.layer = _slotTable[(int)state].gameObject.layer;

                    int linitcount = 0;
                    for (int i = 0; i < _hero_groupby_dic[(int)state][tmp_arr[j]].Count; i++)
                    {
                        linitcount += _hero_groupby_dic[(int)state][tmp_arr[j]][i].MaxCount;
                    }

                    Vector2 boxColliderSize = _slotPrefab.GetComponent<BoxCollider>().size;
                    // Columns start at -(3.5 × width), which centres eight columns on the
                    // container. Example: width 100 gives x = -350, -250, … , 350.
                    float _top = boxColliderSize.x * 4 - (boxColliderSize.x / 2);
                    Vector3 startPos = new Vector3(-_top, -boxColliderSize.y / 2, 0);

                    // Space for the first row of slots: one and a half slot heights plus 2,
                    // dropped from the cursor before any slot is placed.
                    pos.y -= (boxColliderSize.y / 2  + boxColliderSize.y + 2);

                    for (int i = 0; i < linitcount; i++)
                    {
                        GameObject newObj = NGUITools.AddChild(par, _slotPrefab);                        
                        newObj.transform.localPosition = startPos;                        
                        // After every eighth slot the next one wraps to the first column one row
                        // down and the cursor drops another row. Example: 10 slots fill one row of
                        // eight and two on the next; a count that is an exact multiple of eight
                        // drops the cursor once more after its last slot.
                        if ((i + 1) % 8 == 0)
                        {
                            startPos.x = -_top;
                            startPos.y -= (boxColliderSize.y + 2);
                            pos.y -= boxColliderSize.y + 2;
                        }
                        else
                        {
                            startPos.x += boxColliderSize.x;
                        }
                        
                        _slotObjectChars[(int)state].Add(newObj.GetComponent<PictureBookUISlotCharacter>());
                    }
                }   
            }
        }
    }

    /// <summary>
    /// Binds each slot once per tab to a collection row and one of its character IDs, walking the
    /// same dictionary and order CreateSlotObject used so slot viewIndex matches the slot built for
    /// that row.
    /// </summary>
    void SetupSlotObject(PictureBookTabState state)
    {
        if (state != PictureBookTabState.kUnkown)
        {
            if (!_prcAreaCharacter[(int)state])
            {
                int viewIndex = 0;
                List<int> tmp_list = new List<int>();
                foreach (KeyValuePair<int, List<HeroCollectionBookTableData>> entry in _hero_groupby_dic[(int)state])
                {
                    tmp_list.Add(entry.Key);
                }
                for (int SubGroupTypeIndex = 0; SubGroupTypeIndex < tmp_list.Count; SubGroupTypeIndex++)
                {
                    for (int i = 0; i < _hero_groupby_dic[(int)state][tmp_list[SubGroupTypeIndex]].Count; i++)
                    {
                        // Each row supplies MaxCount slots, one per entry of _CharacterID, so
                        // _CharacterID needs at least MaxCount items.
                        for (int j = 0; j < _hero_groupby_dic[(int)state][tmp_list[SubGroupTypeIndex]][i].MaxCount; j++)
                        {
                            _slotObjectChars[(int)state][viewIndex].Setup(_hero_groupby_dic[(int)state][tmp_list[SubGroupTypeIndex]][i], _hero_groupby_dic[(int)state][tmp_list[SubGroupTypeIndex]][i]._CharacterID[j], _draggableCamera);
                            viewIndex++;
                        }
                    }
                }
                _prcAreaCharacter[(int)state] = true;

                
            }
        }
    }

    /// <summary>
    /// For each owned hero in the current tab it finds the matching slot (the last one whose hero
    /// ID matches), removes its veil and lets the slot check its badge and master level.
    /// </summary>
    private void ShowGetHistory()
    {
        PictureBookUISlotCharacter charData = null;
        if (_getHeroData[(int)_state].Count != 0)
        {
            for (int i = 0; i < _getHeroData[(int)_state].Count; i++)
            {
                for (int j = 0; j < _slotObjectChars[(int)_state].Count; j++)
                {
                    if (_slotObjectChars[(int)_state][j]._heroData.ID == _getHeroData[(int)_state][i])
                    {
                        charData = _slotObjectChars[(int)_state][j];
                    }                    
                }
                if (charData != null)
                {
                    charData._veil.enabled = false;
                    charData.CheckNewSign();
                    charData.CheckMasterLevel();
                }

        
            }
        }
        else
        {
        }        
    }

    /// <summary>
    /// Stops any spring motion and snaps the scroll camera back to the top, so a newly shown tab
    /// starts unscrolled.
    /// </summary>
    public void SlotReposition()
    {
        _springPosition.enabled = false;
        _draggableCamera.transform.localPosition = Vector3.zero;
    }

	public void OnClickTab1(){
		// Skipped while _isFirstShow is still true and when tab 1 is already open, so the toggle
		// set by WaitPictureBookData does not rebuild the tab a second time.
		if(_tabs[0].value == true && !_isFirstShow){
			if ((int)_state != 0)
			{
				SwitchState(PictureBookTabState.kTab_1);
			}
		}
		_isFirstShow = false;
	}

	public void OnClickTab2(){
		// Only the toggle turning on switches tabs; the callback for the toggle turning off is
		// ignored.
		if(_tabs[1].value == true ){
            if (_draggableCamera.scale.y == 1)
            {
                SwitchState(PictureBookTabState.kTab_2);
            }
            else
            {
                SwitchState(PictureBookTabState.kTab_2);
            }
		}
	}

	public void OnClickTab3(){
		if(_tabs[2].value == true ){
            if (_draggableCamera.scale.y == 1)
            {
                SwitchState(PictureBookTabState.kTab_3);
            }
            else
            {
                SwitchState(PictureBookTabState.kTab_3);
            }
		}
	}

	public void OnClickTab4(){
		if(_tabs[3].value == true){
            if (_draggableCamera.scale.y == 1)
            {
                SwitchState(PictureBookTabState.kTab_4);
            }
            else
            {
                SwitchState(PictureBookTabState.kTab_4);
            }
		}
	}

	public void OnClickTab5(){
		if(_tabs[4].value == true ){
            if (_draggableCamera.scale.y == 1)
            {
                SwitchState(PictureBookTabState.kTab_5);
            }
            else
            {
                SwitchState(PictureBookTabState.kTab_5);
            }
		}
	}

	public void OnClickTab6(){
		if(_tabs[5].value == true ){
            if (_draggableCamera.scale.y == 1)
            {
                SwitchState(PictureBookTabState.kTab_6);
            }
            else
            {
                SwitchState(PictureBookTabState.kTab_6);
            }
		}
	}

	public void OnClickTab7(){
		if(_tabs[6].value == true ){
            if (_draggableCamera.scale.y == 1)
            {
                SwitchState(PictureBookTabState.kTab_7);
            }
            else
            {
                SwitchState(PictureBookTabState.kTab_7);
            }
		}
	}

    /// <summary>
    /// Opens the detail view for one hero form. TurnOnInfo clears _heroData, so it is assigned only
    /// after that call.
    /// </summary>
    public void OnClickInfo(HeroTableData data , HeroCollectionBookTableData heroCollectionData)
    {
        TurnOnInfo();
        _heroData = data;

        _characterName.text = data.Title + "  " + data.Name;

        // The grey stars show the grade of the base form (same HeroKind, EvolutionID 0) and the
        // lit stars this form's grade. Example: base grade 3 and this grade 5 show grey stars 0–2
        // and lit stars 0–4.
        int grade = Table<HeroTableData>.TableList.Find((val) => { return val.HeroKind == _heroData.HeroKind && val.EvolutionID == 0; }).Grade;
        for (int i = 0; i < _obj_gray_star.Length; i++)
        {

            if (i < grade)
            {
                _obj_gray_star[i].SetActive(true);
            }
            else
                _obj_gray_star[i].SetActive(false);
        }
        for (int i = 0; i < _objs_star.Length; i++)
        {

            if (i < _heroData.Grade)
            {                
                _objs_star[i].SetActive(true);
            }
            else
                _objs_star[i].SetActive(false);
        }

        // Uses the 30 and 5 just reset by TurnOnInfo, so the view always opens at maximum level
        // and step.
        OnClickInfoChange(_characterLevelNum, _characterStepNum);
        // Assigned before DisplayModel, which reads UIScale and Offset_Y from it.
        _infoCharacterData = heroCollectionData;
        SetGrade(data.Grade);
        DisplayModel();
        ShowSkills(data.SkillID,data.SkillCount);
        ShowGetWay(data.GetWay);
        _collectionHeroCount = 0;
        SetEvolutionData(heroCollectionData);
    }

    public void OnClickInfoClose()
    {
        TurnOffInfo();
    }

    /// <summary>
    /// Hides the list's scroll camera and top bar, swaps the list stage for the detail stage, and
    /// resets the shown level and step.
    /// </summary>
    void TurnOnInfo()
    {
        _draggableCamera.gameObject.SetActive(false);
        TopInfoUI.Instance.Hide();
        _stages[0].SetActive(false);
        _stages[1].SetActive(true);
        _assessmentPanel.SetActive(false);
        _heroData = null;
        _petData = null;
        _characterLevelNum = 30;
        _characterStepNum = 5;        
    }

    /// <summary>
    /// The model's shadow is looked up before the model is destroyed, because it is found as a
    /// sibling under the model's parent.
    /// </summary>
    void TurnOffInfo()
    {
        _draggableCamera.gameObject.SetActive(true);
        TopInfoUI.Instance.Show();
        if (_characterModelObject != null)
        {
            Transform shadowObject = _characterModelObject.transform.parent.FindChild("shadow");
            NGUITools.DestroyImmediate(_characterModelObject);
            if (shadowObject != null)
            {
                Destroy(shadowObject.gameObject);
            }
        }
        _stages[0].SetActive(true);
        _stages[1].SetActive(false);
    }

    /// <summary>
    /// Picks the evolution layout by the row's MaxCount: 2 to 5 forms use _evolutionStep[0] to [3]
    /// and the matching _evolutionCharStep array; any other count hides all four layouts.
    /// </summary>
    void SetEvolutionData(HeroCollectionBookTableData heroCollectionData)
    {
        if (heroCollectionData != null)
        {
            if (heroCollectionData.MaxCount == 2 && _evolutionStep[0] != null)
            {
                _evolutionStep[0].gameObject.SetActive(true);
                _evolutionStep[1].gameObject.SetActive(false);
                _evolutionStep[2].gameObject.SetActive(false);
                _evolutionStep[3].gameObject.SetActive(false);

                for (int i = 0; i < _evolutionCharStep2.Length; i++)
                {
                    // Slot i shows the i-th form of the chain, so _CharacterID must hold at least
                    // as many IDs as the layout has slots.
                    _heroTableData = Table<HeroTableData>.GetProperty(heroCollectionData._CharacterID[i]);
                    _evolutionCharStep2[i].GetComponent<PictureBookUISlotCharacter>().SetupEvolutionHeroData(_heroTableData.ID, heroCollectionData);
                    _evolutionCharStep2[i].GetComponent<PictureBookUISlotCharacter>().SetEvolutionGradeStar(_heroTableData.Grade);
                    // Passes the opened hero's ID and the current tab so the slot can mark which
                    // form is the one being viewed.
                    _evolutionCharStep2[i].GetComponent<PictureBookUISlotCharacter>().SetChoiceImage(_heroData.ID, _heroTableData.ID, (int)_state, heroCollectionData);

                    UISprite[] sprite_tab = _evolutionCharStep2[i].GetComponentsInChildren<UISprite>();

                    foreach (UISprite tmp in sprite_tab)
                    {
                        if (tmp.name.Contains("SlotCharacter_Char_Image"))
                        {
                            tmp.spriteName = _heroTableData.IconID;
                        }
                    }
                }
            }
            else if (heroCollectionData.MaxCount == 3 && _evolutionStep[1] != null)
            {
                _evolutionStep[0].gameObject.SetActive(false);
                _evolutionStep[1].gameObject.SetActive(true);
                _evolutionStep[2].gameObject.SetActive(false);
                _evolutionStep[3].gameObject.SetActive(false);

                for (int i = 0; i < _evolutionCharStep3.Length; i++)
                {
                    _heroTableData = Table<HeroTableData>.GetProperty(heroCollectionData._CharacterID[i]);
                    _evolutionCharStep3[i].GetComponent<PictureBookUISlotCharacter>().SetupEvolutionHeroData(_heroTableData.ID, heroCollectionData);
                    _evolutionCharStep3[i].GetComponent<PictureBookUISlotCharacter>().SetEvolutionGradeStar(_heroTableData.Grade);
                    _evolutionCharStep3[i].GetComponent<PictureBookUISlotCharacter>().SetChoiceImage(_heroData.ID, _heroTableData.ID, (int)_state, heroCollectionData);

                    UISprite[] sprite_tab = _evolutionCharStep3[i].GetComponentsInChildren<UISprite>();

                    foreach (UISprite tmp in sprite_tab)
                    {
                        if (tmp.name.Contains("SlotCharacter_Char_Image"))
                        {
                            tmp.spriteName = _heroTableData.IconID;
                        }
                    }
                }
            }
            else if (heroCollectionData.MaxCount == 4 && _evolutionStep[2] != null)
            {
                _evolutionStep[0].gameObject.SetActive(false);
                _evolutionStep[1].gameObject.SetActive(false);
                _evolutionStep[2].gameObject.SetActive(true);
                _evolutionStep[3].gameObject.SetActive(false);

                for (int i = 0; i < _evolutionCharStep4.Length; i++)
                {
                    _heroTableData = Table<HeroTableData>.GetProperty(heroCollectionData._CharacterID[i]);
                    _evolutionCharStep4[i].GetComponent<PictureBookUISlotCharacter>().SetupEvolutionHeroData(_heroTableData.ID, heroCollectionData);
                    _evolutionCharStep4[i].GetComponent<PictureBookUISlotCharacter>().SetEvolutionGradeStar(_heroTableData.Grade);
                    _evolutionCharStep4[i].GetComponent<PictureBookUISlotCharacter>().SetChoiceImage(_heroData.ID, _heroTableData.ID, (int)_state, heroCollectionData);

                    UISprite[] sprite_tab = _evolutionCharStep4[i].GetComponentsInChildren<UISprite>();

                    foreach (UISprite tmp in sprite_tab)
                    {
                        if (tmp.name.Contains("SlotCharacter_Char_Image"))
                        {
                            tmp.spriteName = _heroTableData.IconID;
                        }
                    }
                }
            }
            else if (heroCollectionData.MaxCount == 5 && _evolutionStep[3] != null)
            {
                _evolutionStep[0].gameObject.SetActive(false);
                _evolutionStep[1].gameObject.SetActive(false);
                _evolutionStep[2].gameObject.SetActive(false);
                _evolutionStep[3].gameObject.SetActive(true);

                for (int i = 0; i < _evolutionCharStep5.Length; i++)
                {
                    _heroTableData = Table<HeroTableData>.GetProperty(heroCollectionData._CharacterID[i]);
                    _evolutionCharStep5[i].GetComponent<PictureBookUISlotCharacter>().SetupEvolutionHeroData(_heroTableData.ID, heroCollectionData);
                    _evolutionCharStep5[i].GetComponent<PictureBookUISlotCharacter>().SetEvolutionGradeStar(_heroTableData.Grade);
                    _evolutionCharStep5[i].GetComponent<PictureBookUISlotCharacter>().SetChoiceImage(_heroData.ID, _heroTableData.ID, (int)_state, heroCollectionData);

                    UISprite[] sprite_tab = _evolutionCharStep5[i].GetComponentsInChildren<UISprite>();

                    foreach (UISprite tmp in sprite_tab)
                    {
                        if (tmp.name.Contains("SlotCharacter_Char_Image"))
                        {
                            tmp.spriteName = _heroTableData.IconID;
                        }
                    }
                }
            }
            else

            {
                _evolutionStep[0].gameObject.SetActive(false);
                _evolutionStep[1].gameObject.SetActive(false);
                _evolutionStep[2].gameObject.SetActive(false);
                _evolutionStep[3].gameObject.SetActive(false);
            }
        }
        else
        {
        }        
    }

    /// <summary>
    /// Refreshes stats, step, type, the plus/minus buttons and the passive and leader texts;
    /// out-of-range input or no open hero leaves the view unchanged.
    /// </summary>
    void OnClickInfoChange(int level, int step)
    {
        if (0 < level && level <= 30 && 0 <= step && step <= 5 && HeroUIDataManager.Instance != null && _heroData != null)
        {
            HeroUIConst.HeroStatus status = HeroUIDataManager.Instance.HeroStatusGet(_heroData, level, step);

            _characterLevel.text = level.ToString();
            _characterAttack.text = status.attack.ToString("N0");
            _characterDefence.text = status.defense.ToString("N0");
            _characterHP.text = status.hp.ToString("N0");
            if (!_staticLabels[7].gameObject.activeSelf)
                _staticLabels[7].gameObject.SetActive(true);
            _characterStep.text = string.Format("+{0}", step);
            _classTypeImage.spriteName = _heroData.HeroTypeToIconID;
            _characterType.text = LabelCharacterType(_heroData.HeroType);

            if (_infoButtons != null)
            {
                if (_infoButtons[0] != null && _infoButtons[1] != null && _infoButtons[2] != null && _infoButtons[3] != null)
                {
                    for (int i = 0; i < _infoButtons.Length; i++)
                    {
                        if (!_infoButtons[i].gameObject.activeSelf)
                        {
                            _infoButtons[i].gameObject.SetActive(true);
                        }
                    }
                    // All four buttons are shown first, then the one that would leave the range is
                    // hidden: the first at level 1, the second at level 30, the third at step 0,
                    // the fourth at step 5.
                    if (level == 1)
                        _infoButtons[0].gameObject.SetActive(false);
                    else if (level == 30)
                        _infoButtons[1].gameObject.SetActive(false);

                    if (step == 0)
                        _infoButtons[2].gameObject.SetActive(false);
                    else if (step == 5)
                        _infoButtons[3].gameObject.SetActive(false);
                }
            }

            _constellation.spriteName = _heroData.ConstellationSymbolImg;

            // Passive and leader descriptions are taken at skill level 0; a missing entry clears
            // the labels instead of keeping the previous hero's text.
            PassiveSkillLevelData pskill = PassiveSkillLevelTable.GetPropertySkillData(_heroData.PassiveSkillID, 0);
            if (pskill != null)
            {
                _lbl_passiveNormal.text = pskill.optionDesc;
                _lbl_passiveSub.text = pskill.SubOptionDesc;
            }
            else
            {
                _lbl_passiveNormal.text = string.Empty;
                _lbl_passiveSub.text = string.Empty;
            }

            pskill = PassiveSkillLevelTable.GetPropertySkillData(_heroData.LeaderSkillID, 0);
            if (pskill != null)
            {
                _lbl_leaderSkill.text = pskill.optionDesc;
            }
            else
            {
                _lbl_leaderSkill.text = string.Empty;
            }
            SkillTabSet();
        }
        else
        {
        }
    }

    /// <summary>
    /// Maps hero type 0 to 3 to a localized name; any other value falls back to the attack type
    /// text.
    /// </summary>
    public string LabelCharacterType(int type)
    {
        string myType = string.Empty;
        if (type == 0)
        {
            myType = InGameMessageTable.GetPropertyFromLanguage("AttackType");
        }
        else if (type == 1)
        {
            myType = InGameMessageTable.GetPropertyFromLanguage("DefenseType");
        }
        else if (type == 2)
        {
            myType = InGameMessageTable.GetPropertyFromLanguage("SupportType");
        }
		else if (type == 3)
		{
			myType = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAllAround");
		}
		else
		{
			myType = InGameMessageTable.GetPropertyFromLanguage("AttackType");
		}
        return myType;
    }

    /// <summary>
    /// Loads the hero's model by DataCode; if loading fails the previous model stays in place.
    /// </summary>
    void DisplayModel()
    {
            string characterCode = ResourceManager.CharacterPath() + _heroData.DataCode;
			GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>(characterCode);
			if(obj != null){
				if(_characterModelObject != null)
					NGUITools.DestroyImmediate(_characterModelObject);
			
	            _characterModelObject = NGUITools.AddChild(_characterPosition, obj);
            // UIScale is read as a percentage: 100 gives a scale of 1, 50 gives 0.5.
            _characterModelObject.transform.localScale = Vector3.one * (0.01f * _infoCharacterData.UIScale);
				_characterModelObject.transform.localPosition = new Vector3(0, (float)_infoCharacterData.Offset_Y, 0);
				UICharacter uiCharacter = _characterModelObject.AddComponent<UICharacter>();			
				uiCharacter._showShadow = false;
	            uiCharacter.SetLayerName("NGUI");
	            uiCharacter.SetParticleScale(255);
	        }
    }

    void SetGrade(int grade)
    {
        if (_lblGrade != null)
        {
            if (0 < grade)
                _lblGrade.text = grade.ToString();
            else
                _lblGrade.text = "0";
        }
    }

    public void OnClickAddLevel()
    {
        // The field is incremented before the call, so the stored value and the shown value stay
        // equal; at 30 nothing happens.
        if (_characterLevelNum < 30)
            OnClickInfoChange(++_characterLevelNum, _characterStepNum);
    }

    public void OnClickSubtractLevel()
    {
        if (1 < _characterLevelNum)
            OnClickInfoChange(--_characterLevelNum, _characterStepNum);
    }

    public void OnClickAddStep()
    {
        if (_characterStepNum < 5)
            OnClickInfoChange(_characterLevelNum, ++_characterStepNum);
    }

    public void OnClickSubtractStep()
    {
        if(0 < _characterStepNum)
            OnClickInfoChange(_characterLevelNum, --_characterStepNum);
    }

    public void OnClickActiveSkill()
    {
        SoundManager.Instance.PlaySound("UIFX_Button_01");
        _skillTabType = HeroSkillTabType.Active;
        SkillTabSet();
    }

    public void OnClickPassiveSkill()
    {
        SoundManager.Instance.PlaySound("UIFX_Button_01");
        _skillTabType = HeroSkillTabType.Passive;
        SkillTabSet();
    }

    public void OnClickLeaderSkill()
    {
        SoundManager.Instance.PlaySound("UIFX_Button_01");
        _skillTabType = HeroSkillTabType.Leader;
        SkillTabSet();
    }

    private Color EnableTabColor = new Color(0x55/255.0f, 0xff/255.0f, 0x50/255.0f);
    private Color DisableTabColor = new Color(1, 1, 1);
    /// <summary>
    /// Highlights the selected skill tab label, shows only its panel, and closes any open skill
    /// tooltip.
    /// </summary>
    void SkillTabSet()
    {
        for (int index = 0; index < (int)HeroSkillTabType.Max; index++)
        {
            _skillTabLebel[index].color = (index == (int)_skillTabType) ? EnableTabColor : DisableTabColor;
            _SkillTypeObj[index].SetActive(index == (int)_skillTabType);
        }

        if (_skillToolTipObj.activeSelf)
            _skillToolTipObj.SetActive(false);
    }

    /// <summary>
    /// Fills active skill slots with level-0 data. Slot i is filled only if i is inside the array,
    /// the ID is positive and i is below skillcount. Example: skills [11,0,12], skillcount 3 and
    /// four slots fill slots 0 and 2 and empty 1 and 3. An empty array leaves all slots as they
    /// were.
    /// </summary>
    void ShowSkills(int[] skills , int skillcount)
    {
        if (0 < skills.Length && 0 < _activeSkillSlot.Length)
        {
            // _skillInfos holds only the filled skills, so its indices do not line up with slot
            // indices when an ID is skipped.
            _skillInfos.Clear();

            for (int i = 0; i < _activeSkillSlot.Length; i++)
            {
                if (i < skills.Length && 0 < skills[i] && i < skillcount)
                {
                    _skillInfos.Add(ActiveSkillLevelTable.GetPropertySkillData(skills[i], 0));//first
                    _activeSkillSlot[i].SetSkillInfo(_skillInfos[_skillInfos.Count - 1]);// One Show on UI
                }
                else
                {
                    _activeSkillSlot[i].SetEmpty();
                }
            }
        }
    } 

    void ShowGetWay(CommonInfoUI.GetWayEnum getWay)
    {
        if (getWay != CommonInfoUI.GetWayEnum.kUnknown && _infoGet != null)
        {
            // The enum member's name is used as the message key; an unknown value or a missing
            // translation leaves the previous text.
            string getText = InGameMessageTable.GetPropertyFromLanguage(getWay.ToString()); // lets get string from the message table because that's the way to do things.
            if (!string.IsNullOrEmpty(getText))
            {
                _infoGet.text = getText;
            }
        }
    }

    public void ShowToolTip(ActiveSkillLevelData _skillData)
    {
        if (_skillData != null)
        {
            _skillToolTipObj.SetActive(true);
            _lbl_SkillName.text = _skillData.skillInfoData.Name;
            _lbl_reuseTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime"), _skillData.CoolTimeStr);
            _lbl_Desc.text = _skillData.optionDesc;
            _lbl_Tier.text = string.Format("Tier.{0}", _skillData.TierGrade);
            for (int i = 0; i < _spr_Level.Length; i++)
            {
                // Shows one level pip per skill level. Example: SkillLevel 3 turns on the first
                // three sprites and hides the rest.
                _spr_Level[i].gameObject.SetActive(i < _skillData.SkillLevel);
            }
        }
    }

    public void HideSkillTooltip()
    {
        _skillToolTipObj.SetActive(false);
    }

    #region section5

    /// <summary>
    /// Swaps the hero info objects for the assessment panel, fills it, then requests assessment
    /// data for the hero being viewed.
    /// </summary>
    public void OnClickAssessmentButton()
    {
        for (int i = 0; i < _heroInfoObjects.Length; i++)
        {
            _heroInfoObjects[i].gameObject.SetActive(false);
        }

		if (_assessmentPanel != null)
		{
			_assessmentPanel.gameObject.SetActive(true);
		}               
        // Must run before the request so AssessmentUI already knows whether the player owns this
        // hero.
        PrcGetHeroYesNo();
        SetAssessmentPanelHeroData(); // get assessment hero information.
        AssessmentUI.Instance.Send_C2S_Book_Hero_Assess_Data(_heroData.ID); // send heroData.id!!
    }

    /// <summary>
    /// process of whether a person owns the hero or not.
    /// </summary>
    public void PrcGetHeroYesNo()
    {
        // Ownership is checked only against the current tab's owned list, so _state must be the
        // tab the hero came from.
        AssessmentUI.Instance._isHaveHero = false;
        if (_getHeroData[(int)_state].Count > 0)
        {
            for (int i = 0; i < _getHeroData[(int)_state].Count; i++)
            {
                if (_heroData.ID == _getHeroData[(int)_state][i])
                {
                    AssessmentUI.Instance._isHaveHero = true;
                    break;
                }
                else
                {
                    AssessmentUI.Instance._isHaveHero = false;
                }
            }
        }
    }

    /// <summary>
    /// set assessment panel's hero data.
    /// </summary>
    public void SetAssessmentPanelHeroData()
    {
        // Expects a child named "HeroUI" under the assessment panel; child objects are matched by
        // name fragments to pick image and name widgets.
        GameObject assessPanelObj = _assessmentPanel.transform.Find("HeroUI").gameObject;
        Transform[] trans = assessPanelObj.GetComponentsInChildren<Transform>();

        foreach (Transform t in trans)
        {
            if (t.name.Contains("HeroImage"))
            {
                t.GetComponent<UISprite>().spriteName = _heroData.IconID;
            }

			else if (t.name.Contains("HeroName"))
			{
				t.GetComponent<UILabel>().text = _heroData.name;
			}

			// Runs once per child transform; each call writes the same grade to both labels.
			SetAssessmentGrade(_heroData.Grade); // hero's Grade.
        }
    }

    // @ assessment hero's grade!!
    public void SetAssessmentGrade(int grade)
    {
        // Writes the grade to both the detail view's label and the assessment panel's label; zero
        // or negative grades show "0".
        if (_lblGrade != null)
        {
            if (0 < grade)
                _lblGrade.text = grade.ToString();
            else
                _lblGrade.text = "0";
        }
        if (_label_assessmentPanel_grade != null)
        {
            if (0 < grade)
                _label_assessmentPanel_grade.text = grade.ToString();
            else
                _label_assessmentPanel_grade.text = "0";
        }
    }
    #endregion
    /// <summary>
    /// Leaves this screen and its related UIs, then loads the "PVP_3" scene in the skill-test
    /// loading state.
    /// </summary>
    public void OnClickSkillTest()
    {
        Hide();
        TopInfoUI.Instance.Hide();

        if (PvpTeamUI.Instance != null)
        {
            PvpTeamUI.Instance.Hide();
        }

        AdvQuestUI.Instance.Show();
        AdvQuestUI.Instance.ShowAllHide();

        LoadingUI.Instance.LoadSecene("PVP_3", LoadingUI.LoadingUIState.kSkillTest);
    }
    
}
