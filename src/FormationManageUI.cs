/*
 * Runs a hero formation screen with three modes: adventure party, plunder attack and plunder
 * defence. Each mode has a scrollable, filtered hero list. Toggle handlers set _formationNum and
 * the selected team or defence place, refresh that mode's slot cards from HeroInven data, and then
 * call UpdateHeroList. UpdateHeroList filters and orders hero ids and writes them into a fixed
 * pool of twenty recycled cards. Every frame, Update shifts card rows as the scroll camera moves
 * and watches for drag-and-drop clones so it can show or hide drop targets. State is shared
 * through the static Instance, ManageHeroCard.TempSelectUID and
 * FormationManageEvent.FormationClickEventCard, and AwakeUI must run before Show because DisplayUI
 * reads _heroCriteria.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FormationManageUI : ManagementBase
{
    #region Variables
    /// <summary>
    /// Indices into _tglFormationBtns and _objFormations; the handlers act only when those arrays
    /// hold exactly TGL_FORMATION_MAX entries, so both must keep four elements even though only
    /// three modes are handled.
    /// </summary>
    public const int TGL_FORMATION_ADV = 0;
    public const int TGL_FORMATION_PLUNDER_ATTACK = 2;
    public const int TGL_FORMATION_PLUNDER_DEFENCE = 3;
    public const int TGL_FORMATION_MAX = 4;

    /// <summary>
    /// Adventure team tab indices; TGL_ADV_MAX is also the number of slot cards per adventure team,
    /// which UpdateAdvToggle and the drop-target code both iterate over.
    /// </summary>
    private const int TGL_ADV_TEAM1 = 0;
    private const int TGL_ADV_TEAM2 = 1;
    private const int TGL_ADV_TEAM3 = 2;
    private const int TGL_ADV_MAX = 3;

    /// <summary>
    /// Indices into _tglSortBtns; OnClickHeroToggle maps them in this order to the attack, defence,
    /// support, all, all-round and material sort types, and checks that the array has TGL_MAX
    /// entries.
    /// </summary>
    private const int TGL_ATTACK = 0;
    private const int TGL_DEFENSE = 1;
    private const int TGL_SUPPORT = 2;
    private const int TGL_ALL = 3;
    private const int TGL_ALLROUND = 4;
    private const int TGL_MATERIAL = 5;
    private const int TGL_MAX = 6;

    /// <summary>
    /// The card pool is a grid of MAX_HERO_SLOT_X columns by MAX_HERO_SLOT_Y rows, 4 x 5 = 20
    /// cards, reused for any list length; when the list holds more than HERO_SLOT_FIX_SIZE ids, the
    /// scroll camera's vertical scale is set to 1 so it can be dragged, otherwise to 0.
    /// </summary>
    private const int MAX_HERO_SLOT_X = 4;
    private const int MAX_HERO_SLOT_Y = 5;
    private const int HERO_SLOT_FIX_SIZE = 8;

    /// <summary>
    /// Set by the first AwakeUI; a later instance removes its own component instead of replacing
    /// this reference.
    /// </summary>
    public static FormationManageUI Instance;
    /// <summary>
    /// Created once in SetCriteria; holds the sort filter, order type and direction, and its
    /// GetList supplies the hero ids for each rebuild.
    /// </summary>
    private HeroManageCriteria _heroCriteria;
    /// <summary>
    /// Localization runs on the first Show only, then this flag is cleared.
    /// </summary>
    private bool _isFirstShow = true;
    /// <summary>
    /// Set by Update when it claims a drag clone and cleared when the clone is gone, so the cleanup
    /// in Update's else-branch runs exactly once per drag.
    /// </summary>
    private bool _isDragCard = false;

    // 부대 설정 관련
    [Header("Formation")]
    [SerializeField]
    public UIToggle[] _tglFormationBtns;
    [SerializeField]
    public GameObject[] _objFormations;
    [SerializeField]
    public UILabel _lblFormationExplain;
    /// <summary>
    /// Current mode, one of the TGL_FORMATION_* values; it decides how UpdateHeroList filters, what
    /// IsSelectedCard reports and which drop markers ShowDragDropCam lights.
    /// </summary>
    private int _formationNum = 0;
    [SerializeField]
    public UILabel _txtFormationTitle;
    [SerializeField]
    public UILabel _txtBtnFormationAdvOn;
    [SerializeField]
    public UILabel _txtBtnFormationAdvOff;
    [SerializeField]
    public UILabel _txtBtnFormationPlunderAttackerOn;
    [SerializeField]
    public UILabel _txtBtnFormationPlunderAttackerOff;
    [SerializeField]
    public UILabel _txtBtnFormationPludnerDefenderOn;
    [SerializeField]
    public UILabel _txtBtnFormationPludnerDefenderOff;
    [SerializeField]
    public UILabel _static_label_attacker_main;
    [SerializeField]
    public UILabel _static_label_attacker_support;
    [SerializeField]
    public UILabel _static_label_auto_set;

    // Plunder 관련
    [Header("Formation_Plunder")]
    [SerializeField]
    public FormationManageEvent[] _evePlunderAttackMainTeams;
    [SerializeField]
    public FormationManageEvent[] _evePlunderAttackSupportTeams;
    [SerializeField]
    public FormationManageEvent[] _eveDefenceCastleTeam;
    [SerializeField]
    public FormationManageEvent[] _eveDefenceSmithTeam;
    [SerializeField]
    public FormationManageEvent[] _eveDefenceLeatherTeam;
    [SerializeField]
    public FormationManageEvent[] _eveDefenceMineTeam;
    [SerializeField]
    public FormationManageEvent[] _eveDefenceAttributeTeam;
    [SerializeField]
    public FormationManageEvent[] _eveDefenceElixirTeam;
    [SerializeField]
    public UIToggle[] _tglPlunderTeams;
    [SerializeField]
    public GameObject[] _objPlunderTeams;
    /// <summary>
    /// Drop markers by mode: index 0 for adventure, 1 and 2 for plunder attack, 3 for defence, and
    /// 4 + i for each selected defence toggle i, so the array needs at least 4 +
    /// _tglDefenceTypes.Length entries.
    /// </summary>
    [SerializeField]
    public GameObject[] _objPointTypes;
    [SerializeField]
    public UIToggle[] _tglDefenceTypes;
    [SerializeField]
    public GameObject[] _objDefenceTypes;

    [SerializeField]
    public UILabel _label_castle_name;
    [SerializeField]
    public UILabel _label_smith_name;
    [SerializeField]
    public UILabel _label_mine_name;
    [SerializeField]
    public UILabel _label_attribute_name;
    [SerializeField]
    public UILabel _label_elixir_name;
    [SerializeField]
    public UILabel _label_leather_name;
    [SerializeField]
    public UILabel _static_label_plunder_support_hero;

    /// <summary>
    /// 0 for the main plunder row and 1 for the support row, used as an index into HeroInven's
    /// plunder_party and set by OnClickPlunderToggle.
    /// </summary>
    private int _selectPlunderTeam = 0;

    /// <summary>
    /// Holds a HeroInven.PlacementEnum value as an int; SetDefencePlaceNum overwrites it from the
    /// selected toggle's name, and the start value is cast the same way.
    /// </summary>
    private int _selectDefencePlaceNum = 5;
    public int SelectDefencePlaceNum
    {
        get { return _selectDefencePlaceNum; }
        set { _selectDefencePlaceNum = value; }
    }

    /// <summary>
    /// Scratch buffer that UpDateDefenceToggle reuses for the castle lookup and then for the
    /// selected place.
    /// </summary>
    private int[] tempHeroIDs;

    //원정 관련
    [Header("FormationAdv")]
    [SerializeField]
    public UIToggle[] _tglAdvTeams;
    [SerializeField]
    public GameObject[] _objAdvTeams;
    [SerializeField]
    public FormationManageEvent[] _eveAdvTeams;
    [SerializeField]
    public FormationManageEvent _eveAdvFormation;
    [SerializeField]
    public GameObject _objAdvDragDrop;

    /// <summary>
    /// Adventure team index from 0 to 2 into HeroInvenData.party; DisplayUI loads it from
    /// selectPartyNumber and GetAdvTeam exposes it shifted by one.
    /// </summary>
    private int _advTeamNum = 0;
    [SerializeField]
    public UILabel _txtAdvBtnTeam1;
    [SerializeField]
    public UILabel _txtAdvBtnTeam2;
    [SerializeField]
    public UILabel _txtAdvBtnTeam3;
    [SerializeField]
    public UILabel _txtAdvTeamEffect;
    [SerializeField]
    public UILabel _txtAdvBtnManageTeam;

    // 영웅 패널 관련
    [Header("HeroList")]
    [SerializeField]
    public UIToggle[] _tglSortBtns;
    [SerializeField]
    public GameObject _slotHeroRoot;
    [SerializeField]
    public GameObject _prefabHeroCard;
    [SerializeField]
    public GameObject _objHeroSlotFirstPos;
    [SerializeField]
    public GameObject _objHeroSlotSecondPos;
    [SerializeField]
    public GameObject _objHeroSlotThirdPos;

    /// <summary>
    /// Row and column spacing in local units, measured from the anchor objects in
    /// CreateBasicHeroCard; both stay 0 until the pool is first built.
    /// </summary>
    private int _heroCardGapX = 0;
    private int _heroCardGapY = 0;
    [SerializeField]
    public UIDraggableCamera _scrollHeroCamera;
    
    /// <summary>
    /// Pooled cards in display order; the card at index i sits at column i % 4 and row i / 4, so
    /// moving cards within this list moves them on screen after the next layout pass.
    /// </summary>
    private List<ManageHeroCard> _slotHeroList = new List<ManageHeroCard>();
    /// <summary>
    /// Hero ids for the current mode and filter, after UpdateHeroList has removed or reordered
    /// entries; the pool shows a window of it.
    /// </summary>
    private List<int> _heroList;

    /// <summary>
    /// Gates Update_HeroList so the pool is not recycled while a rebuild is under way or before the
    /// first one finishes.
    /// </summary>
    private bool _isUpdateHeroList = false;

    /// <summary>
    /// Window of _heroList held by the pool: start is the index of the id on the first card and
    /// last is the index of the last filled card. For example, with 30 ids and start 8, cards show
    /// ids 8 to 27, so last is 27.
    /// </summary>
    private int _curStartHeroSlot;
    private int _curLastHeroSlot;
    [SerializeField]
    public UILabel _lblOrderGroup;
    [SerializeField]
    public UILabel _lblOrderDescend;

    [SerializeField]
    public UILabel _txtHeroListTitle;
    [SerializeField]
    public UILabel _txtHeroListBtnAll;
    [SerializeField]
    public UILabel _txtHeroListBtnAttack;
    [SerializeField]
    public UILabel _txtHeroListBtnDefense;
    [SerializeField]
    public UILabel _txtHeroListBtnSupport;
    [SerializeField]
    public UILabel _txtHeroListBtnAllAround;
    [SerializeField]
    public UILabel _txtHeroListBtnMaterial;

    [SerializeField]
    public UILabel _txtHeroListBtnAll_Hide;
    [SerializeField]
    public UILabel _txtHeroListBtnAttack_Hide;
    [SerializeField]
    public UILabel _txtHeroListBtnDefense_Hide;
    [SerializeField]
    public UILabel _txtHeroListBtnSupport_Hide;
    [SerializeField]
    public UILabel _txtHeroListBtnAllAround_Hide;
    [SerializeField]
    public UILabel _txtHeroListBtnMaterial_Hide;

    #endregion Variables

    #region Method
    /// <summary>
    /// Identifies this screen to ManagementBase by its manage type, its NGUI layer and the top-info
    /// state to show with it.
    /// </summary>
    private FormationManageUI()
    {
        _manageType = ManagementUI.ManageType.kFormationManageUI;
        _layerType = ManagementUI.LayerType.kNGUI;
        _topInfoData = TopInfoUI.TopInfoUIState.kFormationManageUI;
    }

    public int FormationNum
    {
        get { return _formationNum; }
    }

    /// <summary>
    /// Singleton guard: Destroy(this) removes only this component, and the earlier Instance stays
    /// in use.
    /// </summary>
    public override void AwakeUI()
    {
        if (Instance != null)
        {
            Destroy(this);
            return;
        }

        Instance = this;
        // Must run before any Show, because DisplayUI reads _heroCriteria.SortType without a null
        // check.
        SetCriteria();
    }

    /// <summary>
    /// Builds the criteria once, with the all-heroes filter, grade order and descending direction.
    /// The OnClickOrderGroup call then advances OrderType one step from kGrade, wrapping at kTid,
    /// and sets the order label. It also runs the first UpdateHeroList, which builds the card pool.
    /// </summary>
    private void SetCriteria()
    {
        if (_heroCriteria == null)
        {
            _heroCriteria = new HeroManageCriteria();
            _heroCriteria.SortType = HeroSortTypeEnum.kAll;
            _heroCriteria.OrderType = HeroOrderTypeEnum.kGrade;
            _heroCriteria.IsDescend = true;
            OnClickOrderGroup();
        }
    }

    /// <summary>
    /// Fills every label from the message table, skipping labels not assigned in the prefab; the
    /// building-name labels read Name from TownObjectTableData rows fetched by fixed ids.
    /// </summary>
    private void Localization()
    {
        Localization_FormationAdv();
        Localization_HeroList();

        if (_txtFormationTitle != null)
        {
            _txtFormationTitle.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtFormationTitle");
        }
        if (_txtBtnFormationAdvOn != null)
        {
            // The on and off labels of a toggle share one key, so the text does not change with
            // the toggle state.
            _txtBtnFormationAdvOn.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtBtnFormationAdv");
        }
        if (_txtBtnFormationAdvOff != null)
        {
            _txtBtnFormationAdvOff.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtBtnFormationAdv");
        }

        if (_txtBtnFormationPlunderAttackerOn != null)
        {
            _txtBtnFormationPlunderAttackerOn.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtBtnFormationPlunderAttacker");
        }
        if (_txtBtnFormationPlunderAttackerOff != null)
        {
            _txtBtnFormationPlunderAttackerOff.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtBtnFormationPlunderAttacker");
        }
        if (_txtBtnFormationPludnerDefenderOn != null)
        {
            _txtBtnFormationPludnerDefenderOn.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtBtnFormationPludnerDefender");
        }
        if (_txtBtnFormationPludnerDefenderOff != null)
        {
            _txtBtnFormationPludnerDefenderOff.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtBtnFormationPludnerDefender");
        }
        if (_static_label_attacker_main != null)
        {
            _static_label_attacker_main.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_Team_Attack_Main");
        }
        if (_static_label_attacker_support != null)
        {
            _static_label_attacker_support.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_Team_Attack_Support");
        }
        if (_static_label_plunder_support_hero != null)
        {
            _static_label_plunder_support_hero.text = InGameMessageTable.GetPropertyFromLanguage("_static_label_plunder_support_hero");
        }
        if (_static_label_auto_set != null)
        {
            _static_label_auto_set.text = InGameMessageTable.GetPropertyFromLanguage("FormationRecommendTeam");
        }

        if (_lblFormationExplain != null)
        {
            _lblFormationExplain.text = InGameMessageTable.GetPropertyFromLanguage("static_label_adv_explain");
        }
        if (_label_castle_name != null)
        {
            _label_castle_name.text = Table<TownObjectTableData>.GetProperty(10001).Name;
        }
        if (_label_smith_name != null)
        {
            _label_smith_name.text = Table<TownObjectTableData>.GetProperty(5001).Name;
        }
        if (_label_mine_name != null)
        {
            _label_mine_name.text = Table<TownObjectTableData>.GetProperty(2001).Name;
        }
        if (_label_elixir_name != null)
        {
            _label_elixir_name.text = Table<TownObjectTableData>.GetProperty(4001).Name;
        }
        if (_label_attribute_name != null)
        {
            _label_attribute_name.text = Table<TownObjectTableData>.GetProperty(1001).Name;
        }
        if (_label_leather_name != null)
        {
            _label_leather_name.text = Table<TownObjectTableData>.GetProperty(3001).Name;
        }
    }

    private void Update()
    {
        // Scroll recycling runs before the drag check, so a card taken from the pool in this frame
        // already shows its new id.
        Update_HeroList();

        // 드래그 앤 드랍 관련
        if (UIDragDropItem.CloneObject != null)
        {
            ManageHeroCard heroCard = UIDragDropItem.CloneObject.GetComponent<ManageHeroCard>();
            if (heroCard != null)
            {
                // Cards with a hero carry "@uid" in their name. Spaces and "(Clone)" are stripped
                // before splitting, so "Hero@57 (Clone)" becomes "Hero@57", then ["Hero","57"],
                // and TempSelectUID is 57.
                if (!string.IsNullOrEmpty(heroCard.name) && heroCard.name.Contains("@"))
                {
                    _isDragCard = true;
                    string[] remove_clone = UIDragDropItem.CloneObject.gameObject.name.Replace(" ", string.Empty).Replace("(Clone)", string.Empty).Split('@');
                    ManageHeroCard.TempSelectUID = int.Parse(remove_clone[1]);
                    heroCard.SelectCardTemp(false);

                    // Marks the matching card in the list as selected, if it is still inside the
                    // pool's window.
                    ManageHeroCard refCard = Instance.GetListHeroCard(ManageHeroCard.TempSelectUID);
                    if (refCard != null && refCard._sprSelect != null)
                    {
                        refCard._sprSelect.gameObject.SetActive(true);
                    }
                    ShowFormationClickTeams();
                    Instance._eveAdvFormation.gameObject.SetActive(true);

                    // List cards live under the scrolled list camera, so the camera's y offset is
                    // taken out of the clone's position to keep it under the pointer on the drop
                    // layer.
                    if (heroCard._heroCardType == ManageHeroCard.HeroCardType.kFormationList)
                    {
                        UIDragDropItem.CloneObject.transform.localPosition = new Vector3(
                            UIDragDropItem.CloneObject.transform.localPosition.x, 
                            UIDragDropItem.CloneObject.transform.localPosition.y - _scrollHeroCamera.transform.localPosition.y, 
                            UIDragDropItem.CloneObject.transform.localPosition.z);
                    }
                    
                    // Removing the component keeps this block from running again for the same
                    // clone on later frames; _isDragCard stays true until the clone disappears.
                    Destroy(heroCard);
                }
            }
        }
        else
        {
            // The clone is gone because it was dropped or cancelled: hide the drop layer, clear
            // the dragged uid and hide every drop slot.
            if (true == _isDragCard)
            {
                _isDragCard = false;
                if (Instance)
                {
                    Instance.ShowDragDropCam(false);
                }
                ManageHeroCard.TempSelectUID = 0;
                HideFormationClickTeams();
            }
        }

    }

    public override void Show()
    {
        // Localization runs here rather than in AwakeUI, so the labels are filled the first time
        // the screen is shown.
        if (_isFirstShow == true)
        {
            Localization();
            _isFirstShow = false;
        }
        // Activating the object calls OnEnable synchronously, which already rebuilds the list
        // before DisplayUI starts.
        base.gameObject.SetActive(true);

        StopCoroutine(DisplayUI());
        StartCoroutine(DisplayUI());
    }

    public override void Hide()
    {
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restores the screen state on show: it takes the adventure team index from the inventory,
    /// then makes sure the sort toggle matching the saved filter is on. When it turns a toggle on,
    /// it waits one fixed update first and leaves the list rebuild to that toggle's change. Every
    /// other path rebuilds the list directly.
    /// </summary>
    private IEnumerator DisplayUI()
    {
        // Stops scroll recycling while the coroutine may be waiting a frame before the rebuild.
        _isUpdateHeroList = false;

        if (_tglFormationBtns != null && _objFormations != null && _tglFormationBtns.Length == 4 && _objFormations.Length == 4)
        {
            if(HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null)
            {
                _advTeamNum = HeroInven.Instance.HeroInvenData.selectPartyNumber;
            }
        }

        if (_tglSortBtns != null && _tglSortBtns.Length == 6 && _heroCriteria.SortType != HeroSortTypeEnum.kAll)
        {
            if (_heroCriteria.SortType == HeroSortTypeEnum.kAttack && _tglSortBtns[TGL_ATTACK] != null && _tglSortBtns[TGL_ATTACK].value == false)
            {
                yield return new WaitForFixedUpdate();
                _tglSortBtns[TGL_ATTACK].value = true;
            }
            else if (_heroCriteria.SortType == HeroSortTypeEnum.kDefense && _tglSortBtns[TGL_DEFENSE] != null && _tglSortBtns[TGL_DEFENSE].value == false)
            {
                yield return new WaitForFixedUpdate();
                _tglSortBtns[TGL_DEFENSE].value = true;
            }
            else if (_heroCriteria.SortType == HeroSortTypeEnum.kSupport && _tglSortBtns[TGL_SUPPORT] != null && _tglSortBtns[TGL_SUPPORT].value == false)
            {
                yield return new WaitForFixedUpdate();
                _tglSortBtns[TGL_SUPPORT].value = true;
            }
            else if (_heroCriteria.SortType == HeroSortTypeEnum.kAll && _tglSortBtns[TGL_ALL] != null && _tglSortBtns[TGL_ALL].value == false)
            {
                yield return new WaitForFixedUpdate();
                _tglSortBtns[TGL_ALL].value = true;
            }
            else
            {
                UpdateHeroList();
            }
        }
        else
        {
            UpdateHeroList();
        }
    }
    #endregion

    #region Formation Manage
    /// <summary>
    /// One handler for all formation tabs, matched by object identity. A deselect event only hides
    /// that tab's panel, and a select event shows the panel, sets _formationNum, loads the mode's
    /// slot cards and rebuilds the list.
    /// </summary>
    public void OnClickFormationToggle(UIToggle toggle)
    {
        if (toggle != null && _tglFormationBtns != null && _tglFormationBtns.Length == 4)
        {
            if (_tglFormationBtns[TGL_FORMATION_ADV] != null && _tglFormationBtns[TGL_FORMATION_ADV] == toggle)
            {
                if (_tglFormationBtns[TGL_FORMATION_ADV].value == true)
                {
                    ShowFormationInfo(TGL_FORMATION_ADV);
                    // _formationNum is set before the refresh calls below, because UpdateHeroList
                    // and IsSelectedCard filter by it.
                    _formationNum = TGL_FORMATION_ADV;

                    if (_lblFormationExplain != null)
                    {
                        _lblFormationExplain.text = InGameMessageTable.GetPropertyFromLanguage("static_label_adv_explain");
                    }
                    // Turning the stored team toggle on lets OnClickAdvToggle do the refresh; if
                    // it is already on, setting it would fire no change, so the refresh is done
                    // here.
                    if (_tglAdvTeams != null && _tglAdvTeams.Length == 3)
                    {
                        if (_tglAdvTeams[_advTeamNum].value == false)
                        {
                            _tglAdvTeams[_advTeamNum].value = true;
                        }
                        else
                        {
                            UpdateAdvToggle(_advTeamNum);
                            UpdateHeroList();
                        }
                    }
                }
                else
                {
                    HideFormationInfo(TGL_FORMATION_ADV);
                }
            }
            else if (_tglFormationBtns[TGL_FORMATION_PLUNDER_ATTACK] != null && _tglFormationBtns[TGL_FORMATION_PLUNDER_ATTACK] == toggle)
            {
                if (_tglFormationBtns[TGL_FORMATION_PLUNDER_ATTACK].value == true)
                {
                    if (_lblFormationExplain != null)
                    {
                        _lblFormationExplain.text = InGameMessageTable.GetPropertyFromLanguage("static_label_plunder_attack_explain");
                    }
                    ShowFormationInfo(TGL_FORMATION_PLUNDER_ATTACK);
                    _formationNum = TGL_FORMATION_PLUNDER_ATTACK;
                    UpdatePlunderToggle(_selectPlunderTeam);
                    UpdateHeroList();
                }
                else
                {
                    HideFormationInfo(TGL_FORMATION_PLUNDER_ATTACK);
                }
            }
            else if (_tglFormationBtns[TGL_FORMATION_PLUNDER_DEFENCE] != null && _tglFormationBtns[TGL_FORMATION_PLUNDER_DEFENCE] == toggle)
            {
                if (_tglFormationBtns[TGL_FORMATION_PLUNDER_DEFENCE].value == true)
                {
                    if (_lblFormationExplain != null)
                    {
                        _lblFormationExplain.text = InGameMessageTable.GetPropertyFromLanguage("static_label_plunder_defence_explain");
                    }
                    ShowFormationInfo(TGL_FORMATION_PLUNDER_DEFENCE);
                    _formationNum = TGL_FORMATION_PLUNDER_DEFENCE;
                    // Loads the castle row and the stored place's row, then passes the first
                    // defence toggle to OnClickDefenceToggle, which acts only if that toggle is
                    // on; the list is rebuilt again afterwards.
                    UpDateDefenceToggle(SelectDefencePlaceNum);
                    OnClickDefenceToggle(_tglDefenceTypes[0]);
                    UpdateHeroList();
                }
                else
                {
                    HideFormationInfo(TGL_FORMATION_PLUNDER_DEFENCE);
                }
            }
        }
    }

    /// <summary>
    /// Indices outside 0 to TGL_FORMATION_MAX - 1, or an array of the wrong length, are ignored
    /// silently; HideFormationInfo applies the same checks.
    /// </summary>
    private void ShowFormationInfo(int formation)
    {
        if (formation >= 0 && formation < TGL_FORMATION_MAX && _objFormations.Length == TGL_FORMATION_MAX && _objFormations[formation] != null)
        {
            _objFormations[formation].SetActive(true);
        }
    }

    private void HideFormationInfo(int formation)
    {
        if (formation >= 0 && formation < TGL_FORMATION_MAX && _objFormations.Length == TGL_FORMATION_MAX && _objFormations[formation] != null)
        {
            _objFormations[formation].SetActive(false);
        }
    }
    #endregion
    #region Plunder Management
    /// <summary>
    /// Tab 0 is the main plunder row and tab 1 the support row. Selecting a tab shows its panel,
    /// records the row, refreshes both rows of slot cards and rebuilds the list; deselecting only
    /// hides the panel.
    /// </summary>
    public void OnClickPlunderToggle(UIToggle toggle)
    {
        if (_tglPlunderTeams[0] != null && _tglPlunderTeams[0] == toggle)
        {
            if (_tglPlunderTeams[0].value == true)
            {
                _objPlunderTeams[0].gameObject.SetActive(true);
                _selectPlunderTeam = 0;
                UpdatePlunderToggle(_selectPlunderTeam);
                UpdateHeroList();
            }
            else
            {
                _objPlunderTeams[0].gameObject.SetActive(false);
            }
        }
        else if (_tglPlunderTeams[1] != null && _tglPlunderTeams[1] == toggle)
        {
            if (_tglPlunderTeams[1].value == true)
            {
                _objPlunderTeams[1].gameObject.SetActive(true);
                _selectPlunderTeam = 1;
                UpdatePlunderToggle(_selectPlunderTeam);
                UpdateHeroList();
            }
            else
            {
                _objPlunderTeams[1].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Refreshes both rows on every call: plunder_party[0] into the main slot cards and
    /// plunder_party[1] into the support cards. Each slot array must be at least as long as its
    /// party row, or the index throws.
    /// </summary>
    private void UpdatePlunderToggle(int teamNum)
    {
        if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null)
        {
            for (int index = 0; index < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; index++)
            {
                if(_evePlunderAttackMainTeams[index] != null)
                {
                    _evePlunderAttackMainTeams[index].UpdateCard(HeroInven.Instance.HeroInvenData.plunder_party[0][index]);
                }
            }

            for (int index = 0; index < HeroInven.Instance.HeroInvenData.plunder_party[1].Length; index++)
            {
                if(_evePlunderAttackSupportTeams[index] != null)
                {
                    _evePlunderAttackSupportTeams[index].UpdateCard(HeroInven.Instance.HeroInvenData.plunder_party[1][index]);
                }
            }
        }
    }

    /// <summary>
    /// Public entry point that reloads the plunder slot cards for the current row after the parties
    /// change.
    /// </summary>
    public void RefreshPlunderToggle()
    {
        UpdatePlunderToggle(_selectPlunderTeam);
    }
    #endregion
    #region Defence Management
    /// <summary>
    /// Finds the toggle that sent the event. If it is on, it turns full white, shows its panel,
    /// takes its place from the toggle object's name, reloads that place's slots and rebuilds the
    /// list. If it is off, it is dimmed to grey 100/255 and its panel hidden.
    /// </summary>
    public void OnClickDefenceToggle(UIToggle toggle)
    {
        for (int i = 0; i < _tglDefenceTypes.Length; i++)
        {
            if (_tglDefenceTypes[i] != null && _tglDefenceTypes[i] == toggle)
            {
                if (_tglDefenceTypes[i].value == true)
                {
                    _tglDefenceTypes[i].GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
                    _tglDefenceTypes[i].GetComponentInChildren<UILabel>().color = new Color32(255, 255, 255, 255);
                    _objDefenceTypes[i].gameObject.SetActive(true);
                    SetDefencePlaceNum(_tglDefenceTypes[i].gameObject);
                    UpDateDefenceToggle(_selectDefencePlaceNum);
                    UpdateHeroList();
                }
                else
                {
                    _tglDefenceTypes[i].GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
                    _tglDefenceTypes[i].GetComponentInChildren<UILabel>().color = new Color32(100, 100, 100, 255);
                    _objDefenceTypes[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Maps the toggle GameObject's name to a placement; any other name leaves the previous place
    /// selected.
    /// </summary>
    public void SetDefencePlaceNum(GameObject obj)
    {
        switch (obj.name)
        {
            case "Castle":
                _selectDefencePlaceNum = (int)HeroInven.PlacementEnum.kCastle;
                break;
            case "Mine":
                _selectDefencePlaceNum = (int)HeroInven.PlacementEnum.kMine;
                break;
            case "Attribute":
                _selectDefencePlaceNum = (int)HeroInven.PlacementEnum.kAttribute;
                break;
            case "Elixir":
                _selectDefencePlaceNum = (int)HeroInven.PlacementEnum.kElixir;
                break;
            case "Leather":
                _selectDefencePlaceNum = (int)HeroInven.PlacementEnum.kLeather;
                break;
            case "Smith":
                _selectDefencePlaceNum = (int)HeroInven.PlacementEnum.kSmith;
                break;
        }
    }

    /// <summary>
    /// Loads the castle slot cards first in every call, then the row for placeNum, so the castle
    /// row is written twice when castle is selected. Slot arrays are indexed by position in the
    /// returned id array and must be at least as long as it; a placeNum matching no case leaves
    /// every other row unchanged.
    /// </summary>
    public void UpDateDefenceToggle(int placeNum)
    {
        if(HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null)
        {
            tempHeroIDs = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kCastle);

            if (tempHeroIDs != null && tempHeroIDs.Length > 0)
            {
                for (int index = 0; index < tempHeroIDs.Length; index++)
                {
                    if(_eveDefenceCastleTeam[index] != null)
                    {
                        _eveDefenceCastleTeam[index].UpdateCard(tempHeroIDs[index]);
                    }
                }
            }

            tempHeroIDs = HeroInven.Instance.GetPlaceHerosFromType((HeroInven.PlacementEnum)placeNum);
            for (int index = 0; index < tempHeroIDs.Length; index++)
            {
                switch ((HeroInven.PlacementEnum)placeNum)
                {
                    case HeroInven.PlacementEnum.kCastle:
                        if(_eveDefenceCastleTeam[index] != null)
                        {
                            _eveDefenceCastleTeam[index].UpdateCard(tempHeroIDs[index]);
                        }
                        break;
                    case HeroInven.PlacementEnum.kMine:
                        if(_eveDefenceMineTeam[index] != null)
                        {
                            _eveDefenceMineTeam[index].UpdateCard(tempHeroIDs[index]);
                        }
                        break;
                    case HeroInven.PlacementEnum.kAttribute:
                        if(_eveDefenceAttributeTeam[index] != null)
                        {
                            _eveDefenceAttributeTeam[index].UpdateCard(tempHeroIDs[index]);
                        }
                        break;
                    case HeroInven.PlacementEnum.kElixir:
                        if(_eveDefenceElixirTeam[index] != null)
                        {
                            _eveDefenceElixirTeam[index].UpdateCard(tempHeroIDs[index]);
                        }
                        break;
                    case HeroInven.PlacementEnum.kLeather:
                        if(_eveDefenceLeatherTeam[index] != null)
                        {
                            _eveDefenceLeatherTeam[index].UpdateCard(tempHeroIDs[index]);
                        }
                        break;
                    case HeroInven.PlacementEnum.kSmith:
                        if(_eveDefenceSmithTeam[index] != null)
                        {
                            _eveDefenceSmithTeam[index].UpdateCard(tempHeroIDs[index]);
                        }
                        break;
                }
            }
        }
    }

    public void RefreshDefenceToggle()
    {
        // Reloads the defence slots for the place currently selected.
        UpDateDefenceToggle(_selectDefencePlaceNum);
    }
    #endregion
    #region Formation Click Interface
    /// <summary>
    /// Shows or hides the drop layer. All markers are turned off first, then only the ones for the
    /// current mode take isShow, so markers from a previous mode never stay lit.
    /// </summary>
    public void ShowDragDropCam(bool isShow)
    {
        if (_objAdvDragDrop != null)
        {
            _objAdvDragDrop.gameObject.SetActive(isShow);

            for (int i = 0; i < _objPointTypes.Length; i++)
            {
                _objPointTypes[i].gameObject.SetActive(false);
            }

            if (_formationNum == TGL_FORMATION_ADV)
            {
                _objPointTypes[0].gameObject.SetActive(isShow);
            }
            else if (_formationNum == TGL_FORMATION_PLUNDER_ATTACK)
            {
                _objPointTypes[1].gameObject.SetActive(isShow);
                _objPointTypes[2].gameObject.SetActive(isShow);
            }
            else if (_formationNum == TGL_FORMATION_PLUNDER_DEFENCE)
            {
                _objPointTypes[3].gameObject.SetActive(isShow);

                // Markers for defence places sit at 4 + i, matching the index of each selected
                // defence toggle.
                for (int i = 0; i < _tglDefenceTypes.Length; i++)
                {
                    if (_tglDefenceTypes[i].value)
                    {
                        _objPointTypes[i + 4].gameObject.SetActive(isShow);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the team marker passed to SelectCardTeam, and -1 when the hero is not in the current
    /// team or uid is 0 or less. In adventure mode it returns the team index, so uid 57 in party[1]
    /// with team 1 selected returns 1. It returns 100 for a member of the selected plunder row, and
    /// for a hero placed at the selected defence place.
    /// </summary>
    private int IsSelectedCard(int uid)
    {
        int idx = -1;
        if (HeroInven.Instance == null || HeroInven.Instance.HeroInvenData == null)
        {
            return idx;
        }
        if (uid > 0)
        {
            if (_formationNum == TGL_FORMATION_ADV)
            {
                if (HeroInven.Instance.HeroInvenData.party.Length > _advTeamNum)
                {
                    for (int index = 0; index < HeroInven.Instance.HeroInvenData.party[_advTeamNum].Length; index++)
                    {
                        if (HeroInven.Instance.HeroInvenData.party[_advTeamNum][index] == uid)
                        {
                            idx = _advTeamNum;
                            break;
                        }
                    }
                }
            }
            else if (_formationNum == TGL_FORMATION_PLUNDER_ATTACK)
            {
                if (HeroInven.Instance.HeroInvenData.plunder_party.Length > _selectPlunderTeam)
                {
                    for (int index = 0; index < HeroInven.Instance.HeroInvenData.plunder_party[_selectPlunderTeam].Length; index++)
                    {
                        if (HeroInven.Instance.HeroInvenData.plunder_party[_selectPlunderTeam][index] == uid)
                        {
                            idx = 100; // 더 이상 Plunder Attack Team은 중첩해서 분배 불가능 
                            break;
                        }
                    }
                }
            }
            else if (_formationNum == TGL_FORMATION_PLUNDER_DEFENCE)
            {
                HeroInfo hero_info = HeroInven.Instance.GetHeroInfo(uid);
                if (hero_info != null && hero_info.town_object_seq > 0 && hero_info.town_object_seq == _selectDefencePlaceNum)
                {
                    idx = 100; // 더 이상 Defence Team은 중첩해서 분배 불가능 
                }
            }
        }

        return idx;
    }

    /// <summary>
    /// Linear search of the twenty pooled cards; it returns null for uid 0 or less and for a hero
    /// whose id is outside the pool's current window.
    /// </summary>
    public ManageHeroCard GetListHeroCard(int uid)
    {
        ManageHeroCard card = null;

        if (uid > 0)
        {
            if (_slotHeroList.Count > 0)
            {
                card = _slotHeroList.Find(data => (data.Uid == uid));
            }
        }

        return card;
    }
    #endregion
    #region Button events
    /// <summary>
    /// Leaves the screen. It cancels any drag by destroying the clone at once and clearing the drag
    /// state here, closes the management UI and, in the castle lobby scene, restores the lobby or
    /// the castle battle team panel.
    /// </summary>
    public override void TopInfoBack()
    {
        if (UIDragDropItem.CloneObject != null)
        {
            DestroyImmediate(UIDragDropItem.CloneObject.gameObject);
        }
        ManageHeroCard.TempSelectUID = 0;
        if (Instance)
        {
            Instance.ShowDragDropCam(false);
        }
        // Cleared here because the clone was destroyed directly, so Update's own cleanup will not
        // run for it.
        _isDragCard = false;
        ManagementUI.Instance.CloseManageUI();

        if (Application.loadedLevelName == "castle_lobby")
        {
            CastleLobbyUI.Instance.Show();

            // The top-info state is chosen from whichever castle panel is still active, and the
            // battle team panel is reopened for both mission and battle.
            if (CastleMissionUI.Instance.gameObject.activeSelf)
            {
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionEnemyInfoUI);
                TopInfoUI.Instance.Hide();
                CastleBattleTeamUI.Instance.Show();
            }
            else if (CastleBattleUI.Instance.gameObject.activeSelf)
            {
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleBattleReadyUI);
                TopInfoUI.Instance.Hide();
                CastleBattleTeamUI.Instance.Show();
            }
            else
            {
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
            }
        }        
    }
#endregion
    #region Adv Management
    /// <summary>
    /// Runs on every activation; it rebuilds the list and reloads the slot cards of the current
    /// mode.
    /// </summary>
    private void OnEnable()
    {
        UpdateAdvObject();
    }

    private void Localization_FormationAdv()
    {
        if (_txtAdvBtnTeam1 != null)
        {
            _txtAdvBtnTeam1.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtAdvBtnTeam1");
        }
        if (_txtAdvBtnTeam2 != null)
        {
            _txtAdvBtnTeam2.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtAdvBtnTeam2");
        }
        if (_txtAdvBtnTeam3 != null)
        {
            _txtAdvBtnTeam3.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtAdvBtnTeam3");
        }
        if (_txtAdvTeamEffect != null)
        {
            _txtAdvTeamEffect.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtAdvTeamEffect");
        }
        if (_txtAdvBtnManageTeam != null)
        {
            _txtAdvBtnManageTeam.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtAdvBtnManageTeam");
        }
    }

    /// <summary>
    /// Writes the three members of party[teamNum] into the three adventure slot cards. The guard
    /// checks only that the slot array is longer than teamNum, while the loop reads TGL_ADV_MAX
    /// entries from both arrays.
    /// </summary>
    private void UpdateAdvToggle(int teamNum)
    {
        if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null && _eveAdvTeams.Length > teamNum)
        {
            for (int index = 0; index < TGL_ADV_MAX; index++)
            {
                if(_eveAdvTeams[index] != null)
                {
                    _eveAdvTeams[index].UpdateCard(HeroInven.Instance.HeroInvenData.party[teamNum][index]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the list first, then reloads the slot row that matches _formationNum; an unknown
    /// mode refreshes only the list.
    /// </summary>
    private void UpdateAdvObject()
    {
        UpdateHeroList();

        if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null)
        {
            switch (_formationNum)
            {
                case TGL_FORMATION_ADV:
                    UpdateAdvToggle(_advTeamNum);
                    break;
                case TGL_FORMATION_PLUNDER_ATTACK:
                    RefreshPlunderToggle();
                    break;
                case TGL_FORMATION_PLUNDER_DEFENCE:
                    RefreshDefenceToggle();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Public entry point that reloads the adventure slots for the current team.
    /// </summary>
    public void RefreshAdvToggle()
    {
        UpdateAdvToggle(_advTeamNum);
    }

    /// <summary>
    /// Called when a drag starts. It resets every slot and turns the drop layer back on, then
    /// chooses which slots accept the drop.
    /// </summary>
    public void ShowFormationClickTeams()
    {
        if (_eveAdvTeams != null && _eveAdvTeams.Length == TGL_ADV_MAX)
        {
            HideFormationClickTeams();

            if (Instance)
            {
                Instance.ShowDragDropCam(true);
            }

            // When the first slot is filled and the dragged hero is in it, only the other filled
            // slots open. For any other hero, every slot not already active that holds a different
            // hero opens.
            if (_eveAdvTeams[0].GetUID > 0)
            {
                if (ManageHeroCard.TempSelectUID > 0 && ManageHeroCard.TempSelectUID == _eveAdvTeams[0].GetUID)
                {
                    if (_eveAdvTeams[1].GetUID > 0)
                    {
                        _eveAdvTeams[1].gameObject.SetActive(true);
                    }

                    if (_eveAdvTeams[2].GetUID > 0)
                    {
                        _eveAdvTeams[2].gameObject.SetActive(true);
                    }
                }
                else
                {
                    bool tempOpen = false;
                    HeroInfo temp_hero_info = HeroInven.Instance.GetHeroInfo(ManageHeroCard.TempSelectUID);

                    if (tempOpen == false)
                    {
                        for (int i = 0; i < _eveAdvTeams.Length; i++)
                        {
                            if (_eveAdvTeams[i] != null && _eveAdvTeams[i].gameObject.activeSelf == false)
                            {
                                if (_eveAdvTeams[i] != null && _eveAdvTeams[i].GetUID != ManageHeroCard.TempSelectUID)
                                {
                                    _eveAdvTeams[i].gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (_eveAdvTeams[0].gameObject.activeSelf == false)
                {
                    _eveAdvTeams[0].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Hides the drop layer, the formation drop area and all three adventure slots; UpdateHeroList
    /// and the end of every drag call it.
    /// </summary>
    public void HideFormationClickTeams()
    {
        if (Instance)
        {
            Instance.ShowDragDropCam(false);
        }

        if (_eveAdvFormation != null)
        {
            _eveAdvFormation.gameObject.SetActive(false);
        }

        if (_eveAdvTeams != null && _eveAdvTeams.Length == TGL_ADV_MAX)
        {
            for (int i = 0; i < _eveAdvTeams.Length; i++)
            {
                if (_eveAdvTeams[i] != null && _eveAdvTeams[i].gameObject.activeSelf == true)
                {
                    _eveAdvTeams[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Only select events act. If the inventory's selected party differs from the chosen tab, a
    /// team change is requested and the refresh waits for OnAfterChangeTeam; otherwise the slots
    /// and list refresh at once.
    /// </summary>
    public void OnClickAdvToggle(UIToggle toggle)
    {
        if (toggle != null && _tglAdvTeams.Length == TGL_ADV_MAX)
        {
            if (_tglAdvTeams[0] != null && _tglAdvTeams[0] == toggle)
            {
                if (_tglAdvTeams[0].value)
                {
                    // Set before the request, so the callback refreshes the newly chosen team.
                    _advTeamNum = 0;

                    if (HeroInven.Instance.HeroInvenData.selectPartyNumber != 0)
                    {
                        HeroInven.Instance.ChangeTeam(OnAfterChangeTeam, HeroEnum.Position.kTeam1);
                    }
                    else
                    {
                        UpdateAdvToggle(_advTeamNum);
                        UpdateHeroList();
                    }
                }
            }
            else if (_tglAdvTeams[1] != null && _tglAdvTeams[1] == toggle)
            {
                if (_tglAdvTeams[1].value)
                {
                    _advTeamNum = 1;

                    if (HeroInven.Instance.HeroInvenData.selectPartyNumber != 1)
                    {
                        HeroInven.Instance.ChangeTeam(OnAfterChangeTeam, HeroEnum.Position.kTeam2);
                    }
                    else
                    {
                        UpdateAdvToggle(_advTeamNum);
                        UpdateHeroList();
                    }
                }
            }
            else if (_tglAdvTeams[2] != null && _tglAdvTeams[2] == toggle && _tglAdvTeams[2].value == true)
            {
                _advTeamNum = 2;

                if (HeroInven.Instance.HeroInvenData.selectPartyNumber != 2)
                {
                    HeroInven.Instance.ChangeTeam(OnAfterChangeTeam, HeroEnum.Position.kTeam3);
                }
                else
                {
                    UpdateAdvToggle(_advTeamNum);
                    UpdateHeroList();
                }
            }
        }        
    }

    /// <summary>
    /// Works as a toggle for the hero management UI: it closes a management UI when the hero one is
    /// already listed, and adds the hero one otherwise.
    /// </summary>
    public void OnClickHeroManage()
    {
        if (ManagementUI.Instance != null)
        {
            if (ManagementUI.Instance.IsContainsManageUI(ManagementUI.ManageType.kHeroManageUI) == true)
            {
                ManagementUI.Instance.CloseManageUI();
            }
            else
            {
                ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroManageUI);
            }
        }
    }

    /// <summary>
    /// Converts the 0-based team index by adding one, so index 2 gives (HeroEnum.Position)3;
    /// OnClickAdvToggle uses kTeam1 to kTeam3 for indices 0 to 2.
    /// </summary>
    public HeroEnum.Position GetAdvTeam
    {
        get { return (HeroEnum.Position)(_advTeamNum + 1); }
    }

    /// <summary>
    /// Reads the uids shown on the three adventure slot cards rather than the inventory, and
    /// returns null when the slot array does not have exactly three entries.
    /// </summary>
    public int[] GetAdvTeamMembers
    {
        get 
        {
            if (_eveAdvTeams != null && _eveAdvTeams.Length == TGL_ADV_MAX)
            {
                int[] tempTeamMembers = new int[3] { _eveAdvTeams[0].GetUID, _eveAdvTeams[1].GetUID, _eveAdvTeams[2].GetUID };
                return tempTeamMembers;
            }
            
            return null;
        }
    }

    #endregion
    #region Herolist
    /// <summary>
    /// True once UpdateHeroList has finished and the pool matches _heroList.
    /// </summary>
    public bool IsUpdataeHeroList
    {
        get { return _isUpdateHeroList; }
    }

    private void Localization_HeroList()
    {
        if (_txtHeroListTitle != null)
        {
            _txtHeroListTitle.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListTitle");
        }
        if (_txtHeroListBtnAll != null)
        {
            _txtHeroListBtnAll.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAll");
        }
        if (_txtHeroListBtnAttack != null)
        {
            _txtHeroListBtnAttack.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAttack");
        }
        if (_txtHeroListBtnDefense != null)
        {
            _txtHeroListBtnDefense.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnDefense");
        }
        if (_txtHeroListBtnSupport != null)
        {
            _txtHeroListBtnSupport.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnSupport");
        }
        if (_txtHeroListBtnAllAround != null)
        {
            _txtHeroListBtnAllAround.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAllAround");
        }
        if (_txtHeroListBtnMaterial != null)
        {
            _txtHeroListBtnMaterial.text = InGameMessageTable.GetPropertyFromLanguage("HeroType_Material");
        }
        if (_txtHeroListBtnAll_Hide != null)
        {
            _txtHeroListBtnAll_Hide.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAll");
        }
        if (_txtHeroListBtnAttack_Hide != null)
        {
            _txtHeroListBtnAttack_Hide.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAttack");
        }
        if (_txtHeroListBtnDefense_Hide != null)
        {
            _txtHeroListBtnDefense_Hide.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnDefense");
        }
        if (_txtHeroListBtnSupport_Hide != null)
        {
            _txtHeroListBtnSupport_Hide.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnSupport");
        }
        if (_txtHeroListBtnAllAround_Hide != null)
        {
            _txtHeroListBtnAllAround_Hide.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAllAround");
        }
        if (_txtHeroListBtnMaterial_Hide != null)
        {
            _txtHeroListBtnMaterial_Hide.text = InGameMessageTable.GetPropertyFromLanguage("HeroType_Material");
        }
    }

    /// <summary>
    /// Moves the twenty-card pool through _heroList one row at a time as the scroll camera moves.
    /// Forward: when rows remain beyond the window and the camera has scrolled two row heights, the
    /// camera jumps back one row and the first four cards move to the end with the next ids.
    /// Backward: when the window does not begin at 0 and the camera is within one row of the top,
    /// the reverse happens.
    /// </summary>
    private void Update_HeroList()
    {
        if (_isUpdateHeroList == true)
        {
            // Row counts are 1-based, so with last 19 and 30 ids the window ends at row ceil(20/4)
            // = 5 of ceil(30/4) = 8 rows.
            int curLastSlotFirstRow = (int)(Math.Ceiling((double)(_curLastHeroSlot + 1) / (double)MAX_HERO_SLOT_X));
            int maxSlotFirstRow = (int)(Math.Ceiling((double)(_heroList.Count) / (double)MAX_HERO_SLOT_X));

            if (curLastSlotFirstRow < maxSlotFirstRow)
            {
                if(_scrollHeroCamera.transform.localPosition.y <= -_heroCardGapY * 2)
                {
                    // Moving the camera back by one row while moving the cards forward by one row
                    // keeps the visible content in place.
                    _scrollHeroCamera.transform.localPosition =     new Vector3(0, _scrollHeroCamera.transform.localPosition.y + _heroCardGapY, 0);

                    for (int i = 0; i < MAX_HERO_SLOT_X; i++)
                    {
                        ManageHeroCard tempCard = _slotHeroList[0];

                        _slotHeroList.RemoveAt(0);
                        _curStartHeroSlot++;

                        // Past the end of the list, the card still moves to the back but is hidden
                        // and last stays unchanged. With 30 ids, the third forward step gives
                        // start 12 and last 29, and the final two cards are hidden.
                        if (_curLastHeroSlot + 1 < _heroList.Count)
                        {
                            _curLastHeroSlot++;
                            tempCard.UpdateCard(_heroList[_curLastHeroSlot]);
                            tempCard.SelectCardTeam(IsSelectedCard(tempCard.Uid));
                            _slotHeroList.Add(tempCard);
                            tempCard.Show();
                        }
                        else
                        {
                            _slotHeroList.Add(tempCard);
                            tempCard.Hide();
                        }
                    }

                    // Lays out every card again from its new index, column i % 4 and row i / 4
                    // from the first anchor.
                    for (int i = 0; i < _slotHeroList.Count; i++)
                    {
                        if (_slotHeroList[i] != null)
                        {
                            _slotHeroList[i].transform.localPosition =  new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + ((i % MAX_HERO_SLOT_X) * _heroCardGapX), 
                                                                        _objHeroSlotFirstPos.transform.localPosition.y - ((i / MAX_HERO_SLOT_X) * (_heroCardGapY)), 
                                                                        _objHeroSlotFirstPos.transform.localPosition.z);
                        }
                    }
                    if (_heroList.Count > HERO_SLOT_FIX_SIZE)
                    {
                        _scrollHeroCamera.scale.y = 1.0f;
                    }
                    else
                    {
                        _scrollHeroCamera.scale.y = 0.0f;
                    }
                }
            }

            // For start 12, curRow is 3; any start above 0 allows a backward step.
            int curRow = (int)(Math.Ceiling((double)_curStartHeroSlot / (double)MAX_HERO_SLOT_X));

            if (curRow > 0)
            {
                if(_scrollHeroCamera.transform.localPosition.y >= -_heroCardGapY)
                {
                    _scrollHeroCamera.transform.localPosition = new Vector3(0, _scrollHeroCamera.transform.localPosition.y - _heroCardGapY, 0);

                    // Count of ids in a final row that is only partly filled; 30 ids leave 2.
                    int underRowRemainHeroNum = _heroList.Count % MAX_HERO_SLOT_X;

                    for (int i = 0; i < MAX_HERO_SLOT_X; i++)
                    {
                        // When the window holds the partly filled last row, last drops only for
                        // the filled cards. With 30 ids, start 12 and last 29, the step ends with
                        // start 8 and last 27, so the pool shows ids 8 to 27.
                        if (curLastSlotFirstRow == maxSlotFirstRow && underRowRemainHeroNum > 0)    // 1열인 경우 처리
                        {
                            if (i < underRowRemainHeroNum)
                            {
                                ManageHeroCard tempCard = _slotHeroList[_slotHeroList.Count - 1];

                                _slotHeroList.RemoveAt(_slotHeroList.Count - 1);
                                _curStartHeroSlot--;
                                _curLastHeroSlot--;
                                tempCard.UpdateCard(_heroList[_curStartHeroSlot]);
                                tempCard.SelectCardTeam(IsSelectedCard(tempCard.Uid));
                                _slotHeroList.Insert(0, tempCard);
                                tempCard.Show();
                            }
                            else
                            {
                                ManageHeroCard tempCard = _slotHeroList[_slotHeroList.Count - 1];

                                _slotHeroList.RemoveAt(_slotHeroList.Count - 1);
                                _curStartHeroSlot--;
                                tempCard.UpdateCard(_heroList[_curStartHeroSlot]);
                                tempCard.SelectCardTeam(IsSelectedCard(tempCard.Uid));
                                _slotHeroList.Insert(0, tempCard);
                                tempCard.Show();
                            }
                        }
                        else
                        {
                            // Normal backward step: the last card moves to the front with the id
                            // before start, and both bounds drop by one.
                            ManageHeroCard tempCard = _slotHeroList[_slotHeroList.Count - 1];

                            _slotHeroList.RemoveAt(_slotHeroList.Count - 1);
                            _curStartHeroSlot--;
                            _curLastHeroSlot--;
                            tempCard.UpdateCard(_heroList[_curStartHeroSlot]);
                            tempCard.SelectCardTeam(IsSelectedCard(tempCard.Uid));
                            _slotHeroList.Insert(0, tempCard);
                            tempCard.Show();
                        }
                    }

                    for (int i = 0; i < _slotHeroList.Count; i++)
                    {
                        if (_slotHeroList[i] != null)
                        {
                            _slotHeroList[i].transform.localPosition =  new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + ((i % MAX_HERO_SLOT_X) * _heroCardGapX), 
                                                                        _objHeroSlotFirstPos.transform.localPosition.y - ((i / MAX_HERO_SLOT_X) * (_heroCardGapY)), 
                                                                        _objHeroSlotFirstPos.transform.localPosition.z);
                        }
                    }
                    
                    if (_heroList.Count > HERO_SLOT_FIX_SIZE)
                    {
                        _scrollHeroCamera.scale.y = 1.0f;
                    }
                    else
                    {
                        _scrollHeroCamera.scale.y = 0.0f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the pool once. Column spacing is measured between the first and second anchors and
    /// row spacing between the first and third. Twenty hidden cards named by index are placed in a
    /// grid, and the scroll camera's viewport is linked to the camera named "UI Camera1".
    /// </summary>
    private void CreateBasicHeroCard()
    {
        if(_objHeroSlotFirstPos != null && _objHeroSlotSecondPos != null && _objHeroSlotThirdPos != null && _scrollHeroCamera != null)
        {
            _heroCardGapX = (int)Math.Abs(_objHeroSlotFirstPos.transform.localPosition.x - _objHeroSlotSecondPos.transform.localPosition.x);
            _heroCardGapY = (int)Math.Abs(_objHeroSlotFirstPos.transform.localPosition.y - _objHeroSlotThirdPos.transform.localPosition.y);
        }

        int idx = 0;
        for (int y = 0; y < MAX_HERO_SLOT_Y; y++)
        {
            for (int i = 0; i < MAX_HERO_SLOT_X; i++)
            {
                GameObject tempCard = NGUITools.AddChild(_slotHeroRoot, _prefabHeroCard);
                tempCard.name = string.Format("{0}ManageHeroCard", idx++);

                ManageHeroCard card = tempCard.GetComponent<ManageHeroCard>();
                // Each card is given the list camera and marked as a list card, and Update uses
                // that type to correct the drag clone's position.
                card.SetScrollCamera(_scrollHeroCamera);
                card._heroCardType = ManageHeroCard.HeroCardType.kFormationList;
                card.transform.localPosition =  new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (_heroCardGapX * i), 
                                                _objHeroSlotFirstPos.transform.localPosition.y - (_heroCardGapY * y), 
                                                _objHeroSlotFirstPos.transform.localPosition.z);
                _slotHeroList.Add(card);
                card.Hide();
            }
        }

        if(_scrollHeroCamera != null)
        {
            UIViewport viewPort = (UIViewport)_scrollHeroCamera.GetComponent(typeof(UIViewport));

            if(viewPort != null)
            {
                // Uses the first camera with that name; if none exists, the viewport's source
                // camera is left as it was.
                for (int i = 0; i < Camera.allCamerasCount; i++)
                {
                    if (Camera.allCameras[i].name == "UI Camera1")
                    {
                        viewPort.sourceCamera = Camera.allCameras[i];
                        break;
                    }
                }
            }
        }
    }
    #endregion
    #region HeroList
   /// <summary>
   /// Maps sort tabs 0 to 5 to sort types. Each select resets the scroll to the top before
   /// rebuilding, since the old window start may lie past the end of the new list; deselect events
   /// are ignored.
   /// </summary>
   public void OnClickHeroToggle(UIToggle toggle)
    {
        if (toggle != null && _tglSortBtns != null && _tglSortBtns.Length == TGL_MAX)
        {
            if (_tglSortBtns[0] != null && _tglSortBtns[0] == toggle)
            {
                if (toggle.value == true)
                {
                    _heroCriteria.SortType = HeroSortTypeEnum.kAttack;
                    ResetHeroScroll();
                    UpdateHeroList();
                }
            }
            else if (_tglSortBtns[1] != null && _tglSortBtns[1] == toggle)
            {
                if (toggle.value == true)
                {
                    _heroCriteria.SortType = HeroSortTypeEnum.kDefense;
                    ResetHeroScroll();
                    UpdateHeroList();
                }
            }
            else if (_tglSortBtns[2] != null && _tglSortBtns[2] == toggle)
            {
                if (toggle.value == true)
                {
                    _heroCriteria.SortType = HeroSortTypeEnum.kSupport;
                    ResetHeroScroll();
                    UpdateHeroList();
                }
            }
            else if (_tglSortBtns[3] != null && _tglSortBtns[3] == toggle)
            {
                if (toggle.value == true)
                {
                    _heroCriteria.SortType = HeroSortTypeEnum.kAll;
                    ResetHeroScroll();
                    UpdateHeroList();
                }
            }
			else if (_tglSortBtns[4] != null && _tglSortBtns[4] == toggle)
            {
                if (toggle.value == true)
                {
                    _heroCriteria.SortType = HeroSortTypeEnum.kAllround;
                    ResetHeroScroll();
                    UpdateHeroList();
                }
            }
			else if (_tglSortBtns[5] != null && _tglSortBtns[5] == toggle)
            {
                if (toggle.value == true)
                {
                    _heroCriteria.SortType = HeroSortTypeEnum.kMaterial;
                    ResetHeroScroll();
                    UpdateHeroList();
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the list and fills the pool. It first clears the drag and click state and hides the
    /// drop targets, builds the pool if it is empty, and fetches the ids for the criteria. It then
    /// filters or reorders them for the current mode and writes the window starting at
    /// _curStartHeroSlot into the cards.
    /// </summary>
    private void UpdateHeroList()
    {
        _isUpdateHeroList = false;

        ManageHeroCard.TempSelectUID = 0;
        FormationManageEvent.FormationClickEventCard = null;
        HideFormationClickTeams();

        if (_slotHeroList.Count == 0)
        {
            CreateBasicHeroCard();
            ShowDragDropCam(false);
        }

        _heroList = _heroCriteria.GetList();

        // Filling starts at _curStartHeroSlot, so a rebuild without ResetHeroScroll keeps the
        // current scroll window.
        _curLastHeroSlot = _curStartHeroSlot - 1;

        // Defence mode leaves out every hero already placed at any town object, with index-- so
        // the element that moves into the removed slot is checked too.
        if (_formationNum == TGL_FORMATION_PLUNDER_DEFENCE)
        {
            HeroInfo hero_info;
            
            for (int index = 0; index < _heroList.Count; index++)
            {
                hero_info = HeroInven.Instance.GetHeroInfo(_heroList[index]);

                if (hero_info != null && hero_info.town_object_seq > 0)
                {
                    _heroList.RemoveAt(index);
                    index--;
                }
            }
        }
        else if (_formationNum == TGL_FORMATION_PLUNDER_ATTACK)
        {
            for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[1].Length; i++)
            {
                for (int j = 0; j < _heroList.Count; j++)
                {
                    if (_heroList[j] == HeroInven.Instance.HeroInvenData.plunder_party[1][i])
                    {
                        _heroList.RemoveAt(j);
                        j--;
                    }
                }
            }

            for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; i++)
            {
                for (int j = 0; j < _heroList.Count; j++)
                {
                    if (_heroList[j] == HeroInven.Instance.HeroInvenData.plunder_party[0][i])
                    {
                        _heroList.RemoveAt(j);
                        j--;
                    }
                }
            }
        }

        // Removes the current adventure team's members from the list, from slot 2 down to 0. After
        // a removal, idx++ cancels the idx-- that follows, so the same slot is searched again and
        // any further copies of that id are removed too.
        if (_formationNum == TGL_FORMATION_ADV)
        {
            int idx = 2;
            while (idx >= 0)
            {
                if (HeroInven.Instance.HeroInvenData.party[_advTeamNum][idx] > 0)
                {
                    int findIdx = _heroList.FindIndex((data) =>
                    {
                        return data == HeroInven.Instance.HeroInvenData.party[_advTeamNum][idx];
                    });
                    if (findIdx > -1)
                    {
                        _heroList.RemoveAt(findIdx);

                        idx++;
                    }
                }
                idx--;
            }
        }
        else if (_formationNum == TGL_FORMATION_PLUNDER_ATTACK)
        {
            if (HeroInven.Instance && (HeroInven.Instance.HeroInvenData != null) &&
                (HeroInven.Instance.HeroInvenData.plunder_party != null) &&
                (HeroInven.Instance.HeroInvenData.plunder_party.Length == 2))
            {
                // Walks the selected row from its last member to its first and moves each found
                // hero to the front. For members [a,b,c], c, b and a are inserted at the front in
                // turn, leaving a,b,c first; a hero already at index 0 stays where it is.
                if (_selectPlunderTeam == 0)
                {
                    int[][] party = HeroInven.Instance.HeroInvenData.plunder_party;
                    int idx = party[0].Length - 1;
                    
                    while (idx >= 0)
                    {
                        if (party[0][idx] > 0)
                        {
                            int findIdx = _heroList.FindIndex((data) =>
                                                              {
                                return data == party[0][idx];
                            });
                            if (findIdx > 0)
                            {
                                int temp = _heroList[findIdx];
                                _heroList.RemoveAt(findIdx);
                                _heroList.Insert(0, temp);
                            }
                        }
                        idx--;
                    }
                }
                else if (_selectPlunderTeam == 1)
                {
                    int[][] party = HeroInven.Instance.HeroInvenData.plunder_party;
                    int idx = party[1].Length - 1;
                    
                    while (idx >= 0)
                    {
                        if (party[1][idx] > 0)
                        {
                            int findIdx = _heroList.FindIndex((data) =>
                                                              {
                                return data == party[1][idx];
                            });
                            if (findIdx > 0)
                            {
                                int temp = _heroList[findIdx];
                                _heroList.RemoveAt(findIdx);
                                _heroList.Insert(0, temp);
                            }
                        }
                        idx--;
                    }
                }
            }
        }

        if (_heroList != null)
        {
            // Each filled card gets its id and its team marker; cards past the end of the list are
            // hidden. With start 0 and 6 ids, cards 0 to 5 show and cards 6 to 19 hide, leaving
            // last at 5.
            for (int i = 0; i < _slotHeroList.Count; i++)
            {
                if (i < _heroList.Count && _curLastHeroSlot + 1 < _heroList.Count)
                {
                    _curLastHeroSlot++;
                    _slotHeroList[i].UpdateCard(_heroList[_curLastHeroSlot]);
                    _slotHeroList[i].SelectCardTeam(IsSelectedCard(_slotHeroList[i].Uid));
                    _slotHeroList[i].Show();
                }
                else
                {
                    _slotHeroList[i].Hide();
                }
            }
        }

        if (_heroList.Count > HERO_SLOT_FIX_SIZE)
        {
            _scrollHeroCamera.scale.y = 1.0f;
        }
        else
        {
            _scrollHeroCamera.scale.y = 0.0f;
        }        

        // Scroll recycling resumes only after the pool and its bounds match the new list.
        _isUpdateHeroList = true;
    }

    public void RefreshHeroList()
    {
        UpdateHeroList();
    }

    /// <summary>
    /// Callback for the server team change; a null result leaves the slots and list unchanged.
    /// </summary>
    private void OnAfterChangeTeam(object result)
    {
        if (result != null)
        {
            S2C_Hero_Team GetTeamNumber = (S2C_Hero_Team)result;
            UpdateAdvToggle(_advTeamNum);
            UpdateHeroList();
        }
    }

    /// <summary>
    /// Stops any running SpringPosition on the camera, then returns the window and the camera to
    /// the top. Only the start index is reset; the next UpdateHeroList sets last from it, and every
    /// caller runs one straight after.
    /// </summary>
    private void ResetHeroScroll()
    {
        if(_scrollHeroCamera != null)
        {
            SpringPosition scrollPos = (SpringPosition)(_scrollHeroCamera.GetComponent(typeof(SpringPosition)));

            if(scrollPos != null)
            {
                scrollPos.enabled = false;
            }

            _curStartHeroSlot = 0;
            _scrollHeroCamera.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Cycles the order type and rebuilds the list. kGrade + 1 is the next member; reaching kTid
    /// wraps back to kGrade. Only kGrade and kLevel are applied and labelled, so any other next
    /// value leaves the order unchanged, and kUnknown does nothing at all.
    /// </summary>
    public void OnClickOrderGroup()
    {
        if (_heroCriteria.OrderType != HeroOrderTypeEnum.kUnknown)
        {
            HeroOrderTypeEnum temp = _heroCriteria.OrderType + 1;
            
            if (temp == HeroOrderTypeEnum.kTid)
            {
                temp = HeroOrderTypeEnum.kGrade;
            }

            if (temp == HeroOrderTypeEnum.kGrade)
            {
                _heroCriteria.OrderType = temp;
                if (_lblOrderGroup != null)
                {
                    _lblOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderGrade");
                }
            }
            else if (temp == HeroOrderTypeEnum.kLevel)
            {
                _heroCriteria.OrderType = temp;
                if (_lblOrderGroup != null)
                {
                    _lblOrderGroup.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderLevel");
                }
            }

            UpdateHeroList();
        }
    }

    /// <summary>
    /// Flips the sort direction, shows ▼ for ascending and ▲ for descending, then rebuilds the
    /// list.
    /// </summary>
    public void OnClickOrderDescend()
    {
        if (_heroCriteria.IsDescend)
        {
            _heroCriteria.IsDescend = false;
            if (_lblOrderDescend != null)
            {
                _lblOrderDescend.text = "▼";
            }
        }
        else
        {
            _heroCriteria.IsDescend = true;
            if (_lblOrderDescend != null)
            {
                _lblOrderDescend.text = "▲";
            }
        }

        UpdateHeroList();
    }
    #endregion
    
    /// <summary>
    /// Hands the current mode number to the inventory's auto team setup; this method does not
    /// refresh the slots or the list itself.
    /// </summary>
    public void OnClickAutoTeamSet()
    {
        HeroInven.Instance.SetAutoTeamMember(this.FormationNum);
    }
}
