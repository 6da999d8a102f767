/*
 * Runs a team formation screen for a town battle party or a boss raid party. Show sets the battle
 * type, builds or reuses the hero filter and sort settings, resets the scroll and fills both the
 * hero list and the team slots from the HeroInven party arrays. The list is a fixed pool of 4×5
 * cards that Update recycles one row at a time as the scroll camera moves, so any number of heroes
 * can be shown. Update also follows NGUI drag clones of hero cards and sends Escape to HideCheck.
 * Leader mode keeps a pending leader uid in tempLeaderHero until OnClickLeaderDecision sends it or
 * CloseLeaderSetMode clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CastleTeamManageUI : MonoBehaviour {
	public GameObject _uiObj;
    /// <summary>
    /// Set by the first Awake only, so a second instance never replaces the first.
    /// </summary>
    public static CastleTeamManageUI Instance;

    /// <summary>
    /// Cards per row in the pooled grid; every row step in ScrollHeroList moves exactly this many
    /// cards.
    /// </summary>
    const int MAX_HERO_SLOT_X = 4;
    /// <summary>
    /// Number of pooled rows, so CreateBasicHeroCard makes 4 × 5 = 20 cards.
    /// </summary>
    const int MAX_HERO_SLOT_Y = 5;
    /// <summary>
    /// Two rows, 8 heroes. With more heroes than this the scroll camera's vertical drag scale is
    /// set to 1, otherwise to 0.
    /// </summary>
    const int HERO_SLOT_FIX_SIZE = (MAX_HERO_SLOT_X * 2);

    private TeamFormationShowType _showType;
    private HeroManageCriteria _heroCriteria;
	/// <summary>
	/// Index into _heroList of the hero shown on the first pooled card; ScrollHeroList moves it by
	/// one row and ResetHeroScroll sets it back to 0.
	/// </summary>
	private int _curStartHeroSlot;
	/// <summary>
	/// Index of the last hero placed on a shown card, or _curStartHeroSlot - 1 when no card is
	/// filled.
	/// </summary>
	private int _curLastHeroSlot;
    /// <summary>
    /// Horizontal and vertical spacing between cards, measured once from the anchor objects in
    /// CreateBasicHeroCard; the vertical gap is also the camera distance that triggers a row
    /// recycle.
    /// </summary>
    private int _heroCardGapX;
    private int _heroCardGapY;
	/// <summary>
	/// Turned on by RefreshHeroList so Update starts calling ScrollHeroList.
	/// </summary>
	private bool _isRefreshHeroList;
    /// <summary>
    /// True while a list card clone is being dragged, so Update can clear the drag state once the
    /// clone is gone.
    /// </summary>
    private bool _isDragCard;
	
    /// <summary>
    /// Its local position is the scroll offset that ScrollHeroList reads and shifts. It is switched
    /// off while leader mode or the leader warning box is open.
    /// </summary>
    public UIDraggableCamera _scrollHeroCamera;
	public GameObject _slotHeroRoot;
	public GameObject _prefabHeroCard;
	public GameObject _objHeroSlotFirstPos;
    public GameObject _objHeroSlotSecondPos;
    public GameObject _objHeroSlotThirdPos;
    public UIToggle[] _tglHeroTypeTabs;

	public GameObject _objDragnDrop;
    public GameObject _objDragWiget;
    public FormationManageEvent event_dragnDrop;
    /// <summary>
    /// Slot arrays are indexed in step with the party uid arrays, so they need at least as many
    /// entries as the party arrays have.
    /// </summary>
    public FormationManageEvent[] event_slot_mainTeam;
    public FormationManageEvent[] event_slot_subTeam;

    public UILabel[] txt_heroTypeTabs;
    public UILabel txt_title;
    public UILabel txt_hero_list;
    public UILabel label_sort_btn;
    public UILabel label_ascend_btn;

    TopInfoUI.TopInfoUIState _preState;
    /// <summary>
    /// Chooses which party arrays (plunder_party or worldboss_party) are read and which screen Hide
    /// returns to.
    /// </summary>
    BattleTypeEnum _cur_team_state = BattleTypeEnum.kBattleTypeNone;
    /// <summary>
    /// Saved battle type, kept so OnAfterHeroManagement can reopen this screen after hero
    /// management closes.
    /// </summary>
    BattleTypeEnum tempState;

    [Header("Leader")]
    ////////////////////////////
    /// 리더 지정 변수
    ///////////////////////////
    bool isLeaderSetMode = false;
    public UILabel txt_leader_title;
    public UILabel label_leader_info;
    public GameObject obj_btns;
    public UILabel txt_heroManage_btn;
    public UILabel txt_autoTeamSet_btn;
    public UILabel txt_leader_btn;

    public GameObject obj_leader;
    public UILabel txt_decision_btn;
    public UILabel txt_decision_info;
    /// <summary>
    /// Pending leader uid while choosing; 0 means no choice. CloseLeaderSetMode applies it and then
    /// resets it to 0.
    /// </summary>
    int tempLeaderHero;
    ////////////////////////////

    private List<ManageHeroCard> _slotHeroList = new List<ManageHeroCard>();
	/// <summary>
	/// Hero uids in the order the current criteria filter and sort them.
	/// </summary>
	private List<int> _heroList = new List<int>();
    private bool _isFirstShow = true;

    public BattleTypeEnum CurTeamState
    {
        get { return _cur_team_state; }
    }

	/// <summary>
	/// Deactivates itself at once, so the screen stays hidden until Show turns it on.
	/// </summary>
	void Awake() {
        if (Instance == null) Instance = this;
        gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs only after the first activation, before the next Update. The first Show has already run
	/// CreateBasicHeroCard by then, so a camera found here replaces the viewport source camera
	/// chosen there.
	/// </summary>
	void Start () {
        _uiObj.SetActive(true);

        Camera[] cams = Camera.allCameras;
        if (cams != null)
        {
            int maxCam = cams.Length;
            for (int i = 0; i < maxCam; ++i)
            {
                if (cams[i].name.Equals("UI Camera2"))
                {
                    UIViewport viewPort = _scrollHeroCamera.GetComponent<UIViewport>();
                    if (viewPort != null)
                    {
                        viewPort.sourceCamera = cams[i];
                    }
                    break;
                }
            }
        }
	}

    /// <summary>
    /// Fills the fixed labels from the message table; Show calls it only on the first showing.
    /// </summary>
    void Localization()
    {
        txt_title.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kFormationManageUI");
        txt_hero_list.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListTitle");
        txt_heroManage_btn.text = InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtAdvBtnManageTeam");
        txt_autoTeamSet_btn.text = InGameMessageTable.GetPropertyFromLanguage("FormationRecommendTeam");
        txt_leader_btn.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderSet");

        txt_leader_title.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderBuff");
        txt_decision_info.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_LeaderSelect");
        txt_decision_btn.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Decision");
        label_leader_info.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_NonLeaderSet");
    }

    #region PUBLIC FUNCTION
	/// <summary>
	/// Steps run in order: the criteria must exist before RefreshHeroList and OnClickOrderGroup
	/// read it, and ResetHeroScroll must zero the start index before RefreshHeroList fills cards
	/// from it. The last OnClickOrderGroup call moves the order type one step and refreshes the
	/// list again.
	/// </summary>
	public void Show(BattleTypeEnum state, TeamFormationShowType showType) {
        // Hide shows the top info bar again.
        TopInfoUI.Instance.Hide();

        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

		_cur_team_state = state;
        _showType = showType;

        gameObject.SetActive(true);
		_isRefreshHeroList = false;

        SetDefaltCriteria();
        ResetHeroScroll();
        RefreshHeroList();
        LoadTeamSlot(state);
        OnClickOrderGroup();

        // The state is kept only when it isn't kHeroManageUI, so that Hide can restore the bar for
        // a town battle.
        if (TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kHeroManageUI)
        {
            _preState = TopInfoUI.Instance._state;
        }

        _objDragnDrop.SetActive(false);

        // When the party has no leader, tempLeaderHero keeps the 0 left by the last
        // CloseLeaderSetMode or the field default.
        if (HeroInven.Instance.GetTeamLeaderHero(state) != null)
        {
            tempLeaderHero = HeroInven.Instance.GetTeamLeaderHero(state).uid;
        }
        CloseLeaderSetMode();
	}

    /// <summary>
    /// Turns the scroll camera back on in case HideCheck or leader mode turned it off. It then
    /// returns to the caller: hero management when the show type is HeroManage, otherwise the town
    /// battle lobby with its earlier top info state, or the boss raid ready screen. Any other
    /// battle type only gets the top info bar back.
    /// </summary>
    public void Hide()
    {
        _scrollHeroCamera.gameObject.SetActive(true);
        gameObject.SetActive(false);
        TopInfoUI.Instance.Show();

        if (_showType != TeamFormationShowType.HeroManage)
        {
            switch (_cur_team_state)
            {
                case BattleTypeEnum.kTownBattle:
                    CastleLobbyUI.Instance.gameObject.SetActive(true);
                    TopInfoUI.Instance.ChangeState(_preState);

                    CastleBattleTeamUI.Instance.Show();
                    break;
                case BattleTypeEnum.kBossRaid:
                    BossRaidReadyUI.Instance.AfterTeamFormationUI();
                    break;
            }
        }
        else
        {
            HeroManageUI.Instance.gameObject.SetActive(true);
        }
    }

    //! Hide ===> hide 호출은 function call 에서 미리 체크함.
    public void HideCheck()
    {
        // A party without a leader counts as uid 0.
        int teamLeader = HeroInven.Instance.GetTeamLeaderHero(_cur_team_state) == null ? 0 : HeroInven.Instance.GetTeamLeaderHero(_cur_team_state).uid;
        if (teamLeader <= 0)
        {
            _objDragnDrop.SetActive(false);
            ManageHeroCard.TempSelectUID = 0;
            // The box's two buttons call OnClickLeaderSetting or Hide on this object by method
            // name. Hide turns the scroll camera on again; leader mode keeps it off until
            // CloseLeaderSetMode.
            MessageBoxUI.Instance.PushMessageBox(
                InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_LeaderSelect_Message"), gameObject, "OnClickLeaderSetting"
                , InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_LeaderSet"), gameObject, "Hide", null);
            _scrollHeroCamera.gameObject.SetActive(false);
        }
        else
        {
            Hide();
        }
    }
    #endregion

    #region SET_PRIVATE
    /// <summary>
    /// Builds the criteria only on the first call, so later Shows keep the player's filter and
    /// sort. The defaults are all types, by grade, descending. The nested OnClickOrderGroup
    /// refreshes the list once before Show does its own reset and refresh.
    /// </summary>
    private void SetDefaltCriteria()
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
    #endregion

    #region UPDATE
	/// <summary>
	/// Each frame it recycles list cards once a refresh has happened, tracks drag clones, and sends
	/// Escape to HideCheck unless the level-up or connect screen is open.
	/// </summary>
	void Update () {
		
        // refresh heroes
		if(_isRefreshHeroList)
		{
			ScrollHeroList();
		}

        // >> 드래그 & 드랍
        if (UIDragDropItem.CloneObject != null)
        {
            var dragHeroCard = UIDragDropItem.CloneObject.GetComponent<ManageHeroCard>();
			// Only clones whose name holds "@" are handled; the text after "@" is read as the hero
			// uid.
			if(dragHeroCard != null && !string.IsNullOrEmpty(dragHeroCard.name) && dragHeroCard.name.Contains("@"))
			{
				_isDragCard = true;

                var cloneName = UIDragDropItem.CloneObject.gameObject.name;
                // Example: a clone named "Card@123 (Clone)" becomes "Card@123", which splits to
                // ["Card", "123"], so TempSelectUID is 123. Text after "@" that isn't a number
                // makes Convert.ToInt32 throw.
                cloneName = cloneName.Replace(" ", string.Empty);
                cloneName = cloneName.Replace("(Clone)", string.Empty);

                var tempSelectUID = cloneName.Split('@');
                ManageHeroCard.TempSelectUID = System.Convert.ToInt32(tempSelectUID[1]);

                dragHeroCard.SelectCardTemp(false);

                // Lights the pooled card with the same uid; nothing lights up when that hero is
                // scrolled outside the pool.
                ManageHeroCard updateCard = GetListHeroCard(ManageHeroCard.TempSelectUID);
                if (updateCard != null && updateCard._sprSelect != null) {
                    updateCard._sprSelect.gameObject.SetActive(true);
                }

                _objDragnDrop.SetActive(true);

                // List cards sit under the scrolled camera, so the camera's y offset is taken off
                // the clone's y.
                if (dragHeroCard._heroCardType == ManageHeroCard.HeroCardType.kFormationList)
                {
                    UIDragDropItem.CloneObject.transform.localPosition = new Vector3(UIDragDropItem.CloneObject.transform.localPosition.x, 
                        UIDragDropItem.CloneObject.transform.localPosition.y - _scrollHeroCamera.transform.localPosition.y,
                        UIDragDropItem.CloneObject.transform.localPosition.z);
                }

                // Removes only the ManageHeroCard component, not the clone. Later frames then get
                // no card from GetComponent, so this block runs once per drag.
                Destroy(dragHeroCard);
            }
        }
        else if (_isDragCard)
        {
            _isDragCard = false;
            _objDragnDrop.SetActive(false);
            ManageHeroCard.TempSelectUID = 0;
        }
        // << 드래그 & 드랍

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (AccountLevelUpUI.Instance != null && AccountLevelUpUI.Instance.gameObject.activeInHierarchy)
            {
                return;
            }
            if (ConnectUI.Instance && ConnectUI.Instance.gameObject.activeSelf)
            {
                return;
            }

            HideCheck();
        }
	}
    #endregion

    #region HERO_LIST
    /// <summary>
    /// Recycles rows. lastRow counts rows up to the last filled card and maxRow counts all rows.
    /// Example with 30 heroes: maxRow = ceil(30/4) = 8, and at start 0, last 19 it gives lastRow =
    /// ceil(20/4) = 5, so moving down is allowed. With 20 heroes or fewer everything fits, lastRow
    /// equals maxRow, firstRow stays 0, and nothing moves.
    /// </summary>
    private void ScrollHeroList()
    {
        int lastRow = (int)System.Math.Ceiling((_curLastHeroSlot + 1) / (float)MAX_HERO_SLOT_X);
        int maxRow = (int)System.Math.Ceiling(_heroList.Count / (float)MAX_HERO_SLOT_X);

        if (lastRow < maxRow)
        {
            // Once the camera is a full row gap below zero it is pulled back by one gap and the
            // front row of cards moves to the end. Example with 30 heroes: start 0→4 and last
            // 19→23. On the third step heroes 28 and 29 are placed and the last two cards are
            // hidden, leaving start 12 and last 29.
            if (_scrollHeroCamera.transform.localPosition.y <= (-_heroCardGapY))
            {
                _scrollHeroCamera.transform.localPosition = new Vector3(0, _scrollHeroCamera.transform.localPosition.y + _heroCardGapY, 0);

                for (int i = 0; i < MAX_HERO_SLOT_X; ++i)
                {
                    ManageHeroCard manageHeroCard = _slotHeroList[0];
                    _slotHeroList.RemoveAt(0);
                    _curStartHeroSlot += 1;

                    if (_curLastHeroSlot + 1 < _heroList.Count)
                    {
                        _curLastHeroSlot += 1;
                        manageHeroCard.UpdateCard(_heroList[_curLastHeroSlot]);
                        manageHeroCard.SelectCardTeam(IsSelectedCard(manageHeroCard.Uid));
                        _slotHeroList.Add(manageHeroCard);
                        manageHeroCard.Show();
                    }
                    else
                    {
                        _slotHeroList.Add(manageHeroCard);
                        manageHeroCard.Hide();
                    }
                }

                // Cards are placed by their new list index (column i % 4, row i / 4), so the
                // recycled row shows up in its new place.
                for (int i = 0; i < _slotHeroList.Count; ++i)
                {
                    if (_slotHeroList[i] != null)
                    {
                        _slotHeroList[i].transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (i % MAX_HERO_SLOT_X) * _heroCardGapX,
                                                                                _objHeroSlotFirstPos.transform.localPosition.y - (i / MAX_HERO_SLOT_X) * _heroCardGapY,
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

        // Moving up is possible once rows sit before the pool. It triggers when the camera is a
        // full row gap above zero.
        int firstRow = (int)System.Math.Ceiling(_curStartHeroSlot / (float)MAX_HERO_SLOT_X);
        if (firstRow > 0)
        {
            if (_scrollHeroCamera.transform.localPosition.y >= (_heroCardGapY))
            {
                _scrollHeroCamera.transform.localPosition = new Vector3(0, _scrollHeroCamera.transform.localPosition.y - _heroCardGapY, 0);

                int remainsNumberOfHeroList = _heroList.Count % MAX_HERO_SLOT_X;

                for (int i = 0; i < MAX_HERO_SLOT_X; ++i)
                {
                    // In the last row the end of the pool holds hidden cards, so _curLastHeroSlot
                    // is lowered only once per hero in that partial row. Example: 30 heroes, start
                    // 12, last 29, remainder 2. Four cards are taken from the end but last drops
                    // only twice, which leaves start 8, last 27 and heroes 8 to 27 on all 20
                    // cards.
                    if (lastRow == maxRow && remainsNumberOfHeroList > 0)
                    {
                        // 비어 있는 슬롯에 히어로 슬롯을 끼어 넣어서 첫렬의 4줄이 비어 있는 상태에서 보여지는 문제를 해결
                        if (i < remainsNumberOfHeroList)
                        {
                            ManageHeroCard manageHeroCard = _slotHeroList[_slotHeroList.Count - 1];
                            _slotHeroList.RemoveAt(_slotHeroList.Count - 1);
                            _curStartHeroSlot -= 1;
                            _curLastHeroSlot -= 1;

                            manageHeroCard.UpdateCard(_heroList[_curStartHeroSlot]);
                            manageHeroCard.SelectCardTeam(IsSelectedCard(manageHeroCard.Uid));
                            _slotHeroList.Insert(0, manageHeroCard);
                            manageHeroCard.Show();
                        }
                        else
                        {
                            ManageHeroCard manageHeroCard = _slotHeroList[_slotHeroList.Count - 1];
                            _slotHeroList.RemoveAt(_slotHeroList.Count - 1);
                            _curStartHeroSlot -= 1;

                            manageHeroCard.UpdateCard(_heroList[_curStartHeroSlot]);
                            manageHeroCard.SelectCardTeam(IsSelectedCard(manageHeroCard.Uid));
                            _slotHeroList.Insert(0, manageHeroCard);
                            manageHeroCard.Show();
                        }
                    }
                    else
                    {
                        ManageHeroCard manageHeroCard = _slotHeroList[_slotHeroList.Count - 1];
                        _slotHeroList.RemoveAt(_slotHeroList.Count - 1);
                        _curStartHeroSlot -= 1;
                        _curLastHeroSlot -= 1;

                        manageHeroCard.UpdateCard(_heroList[_curStartHeroSlot]);
                        manageHeroCard.SelectCardTeam(IsSelectedCard(manageHeroCard.Uid));
                        _slotHeroList.Insert(0, manageHeroCard);
                        manageHeroCard.Show();
                    }
                }

                for (int i = 0; i < _slotHeroList.Count; ++i)
                {
                    if (_slotHeroList[i] != null)
                    {
                        _slotHeroList[i].transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (i % MAX_HERO_SLOT_X) * _heroCardGapX,
                                                                                _objHeroSlotFirstPos.transform.localPosition.y - (i / MAX_HERO_SLOT_X) * _heroCardGapY,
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

    /// <summary>
    /// Clears the selection, builds the pool if needed, reloads the uid list and fills cards from
    /// _curStartHeroSlot on. Example: 6 heroes at start 0 fill cards 0 to 5, set last to 5 and hide
    /// cards 6 to 19. If the criteria returns null, the cards keep their previous content.
    /// </summary>
    public void RefreshHeroList()
    {
        ManageHeroCard.TempSelectUID = 0;

        if (_slotHeroList.Count == 0)
        {
            CreateBasicHeroCard();
        }

        _heroList = _heroCriteria.GetList();

        // Starting one before the start index makes the first fill move last onto start.
        _curLastHeroSlot = _curStartHeroSlot - 1;
        if (_heroList != null)
        {
            for (int i = 0; i < _slotHeroList.Count; ++i)
            {
                if (i < _heroList.Count && _curLastHeroSlot + 1 < _heroList.Count)
                {
                    _curLastHeroSlot += 1;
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

        _isRefreshHeroList = true;
    }

    /// <summary>
    /// Measures the card gaps from the anchor objects, using the first and second anchors for X and
    /// the first and third for Y. It then creates the 20 pooled cards row by row, all hidden until
    /// RefreshHeroList fills them. The kFormationList type is what Update checks to correct a
    /// dragged clone by the camera offset.
    /// </summary>
    private void CreateBasicHeroCard()
    {
        _heroCardGapX = (int)System.Math.Abs(_objHeroSlotFirstPos.transform.localPosition.x - _objHeroSlotSecondPos.transform.localPosition.x);
        _heroCardGapY = (int)System.Math.Abs(_objHeroSlotFirstPos.transform.localPosition.y - _objHeroSlotThirdPos.transform.localPosition.y);

        int cardNumbering = 0;
        for (int row = 0; row < MAX_HERO_SLOT_Y; ++row)
        {
            for (int col = 0; col < MAX_HERO_SLOT_X; ++col)
            {
                GameObject heroCard = NGUITools.AddChild(_slotHeroRoot, _prefabHeroCard);
                heroCard.name = string.Format("{0}ManageHeroCard", cardNumbering++);
                ManageHeroCard heroCardData = heroCard.GetComponent<ManageHeroCard>();
                heroCardData.SetScrollCamera(_scrollHeroCamera);
                heroCardData._heroCardType = ManageHeroCard.HeroCardType.kFormationList;
                heroCardData.transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + (_heroCardGapX * col),
                                                                    _objHeroSlotFirstPos.transform.localPosition.y - (_heroCardGapY * row),
                                                                    _objHeroSlotFirstPos.transform.localPosition.z);
                _slotHeroList.Add(heroCardData);
                heroCardData.Hide();
            }
        }
        // Points the viewport at the camera named "UI Camera1" when one exists.
        UIViewport viewPort = _scrollHeroCamera.GetComponent<UIViewport>();
        if (viewPort != null)
        {
            for(int i=0; i<Camera.allCamerasCount; ++i)
            {
                if (Camera.allCameras[i].name == "UI Camera1")
                {
                    viewPort.sourceCamera = Camera.allCameras[i];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Gives each slot its drop type as a base enum value plus its index, so main slot 2 gets
    /// kPlunderMainTeamMember1 + 2. It also gives each slot the party uid at that index. Town
    /// battle reads plunder_party[0] for the main team and [1] for support; boss raid reads
    /// worldboss_party and skips a null array. Other battle types change nothing.
    /// </summary>
    public void LoadTeamSlot(BattleTypeEnum state) 
    {
        switch (state)
        {
            case BattleTypeEnum.kTownBattle:
                if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null)
                {
                    for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; ++i)
                    {
                        if (event_slot_mainTeam[i] != null)
                        {
                            event_slot_mainTeam[i]._dragDropType = ManageHeroCard.HeroCardType.kPlunderMainTeamMember1 + i;
                            event_slot_mainTeam[i].UpdateCard(HeroInven.Instance.HeroInvenData.plunder_party[0][i]);
                        }
                    }

                    for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[1].Length; ++i)
                    {
                        if (event_slot_subTeam[i] != null)
                        {
                            event_slot_subTeam[i]._dragDropType = ManageHeroCard.HeroCardType.kPlunderSupportTeam1 + i;
                            event_slot_subTeam[i].UpdateCard(HeroInven.Instance.HeroInvenData.plunder_party[1][i]);
                        }
                    }
                }
                break;
            case BattleTypeEnum.kBossRaid:
                if(HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null)
                {
                    for(int i = 0; HeroInven.Instance.HeroInvenData.worldboss_party[0] != null && i< HeroInven.Instance.HeroInvenData.worldboss_party[0].Length; ++i)
                    {
                        if(event_slot_mainTeam[i] != null)
                        {
                            event_slot_mainTeam[i]._dragDropType = ManageHeroCard.HeroCardType.kBossRaidMember1 + i;
                            event_slot_mainTeam[i].UpdateCard(HeroInven.Instance.HeroInvenData.worldboss_party[0][i]);
                        }
                    }

                    for (int i = 0; HeroInven.Instance.HeroInvenData.worldboss_party[1] != null && i < HeroInven.Instance.HeroInvenData.worldboss_party[1].Length; ++i)
                    {
                        if (event_slot_subTeam[i] != null)
                        {
                            event_slot_subTeam[i]._dragDropType = ManageHeroCard.HeroCardType.kBossRaidSupportTeam1 + i;
                            event_slot_subTeam[i].UpdateCard(HeroInven.Instance.HeroInvenData.worldboss_party[1][i]);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Returns 1 when the uid is in either party of the current battle type and -1 otherwise. A uid
    /// of 0 or below, or a battle type other than the two handled, always gives -1.
    /// </summary>
    private int IsSelectedCard(int uid)
    {
        int isSelectedCard = -1;

        switch (_cur_team_state)
        {
            case BattleTypeEnum.kTownBattle:
                if (uid > 0)
                {
                    for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; ++i)
                    {
                        if (HeroInven.Instance.HeroInvenData.plunder_party[0][i] == uid)
                        {
                            isSelectedCard = 1;
                            break;
                        }
                    }

                    for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[1].Length; ++i)
                    {
                        if (HeroInven.Instance.HeroInvenData.plunder_party[1][i] == uid)
                        {
                            isSelectedCard = 1;
                            break;
                        }
                    }
                }
                break;
            case BattleTypeEnum.kBossRaid:
                if (uid > 0)
                {
                    for (int i = 0; HeroInven.Instance.HeroInvenData.worldboss_party[0] != null && i < HeroInven.Instance.HeroInvenData.worldboss_party[0].Length; ++i)
                    {
                        if (HeroInven.Instance.HeroInvenData.worldboss_party[0][i] == uid)
                        {
                            isSelectedCard = 1;
                            break;
                        }
                    }

                    for (int i = 0; HeroInven.Instance.HeroInvenData.worldboss_party[1] != null && i < HeroInven.Instance.HeroInvenData.worldboss_party[1].Length; ++i)
                    {
                        if (HeroInven.Instance.HeroInvenData.worldboss_party[1][i] == uid)
                        {
                            isSelectedCard = 1;
                            break;
                        }
                    }
                }
                break;
        }

        return isSelectedCard;
    }

    /// <summary>
    /// Searches only the 20 pooled cards, so heroes outside the current scroll window and uids of 0
    /// or below return null.
    /// </summary>
    public ManageHeroCard GetListHeroCard(int uid)
    {
        ManageHeroCard ret = null;

        if (uid > 0 && _slotHeroList.Count > 0)
        {
            ret = _slotHeroList.Find((ManageHeroCard data) => { return data.Uid == uid; });
        }

        return ret;
    }
    #endregion

    #region TEAM_SLOT
    /// <summary>
    /// Hides every slot, then shows only those whose party entry holds a uid above 0. It turns on
    /// the drop overlay and turns off the drag widget; ResetEventSlot undoes all three.
    /// </summary>
    public void ShowFormationCastleBattleMembers()
    {
        for (int i = 0; i < event_slot_mainTeam.Length; ++i)
        {
            if (event_slot_mainTeam[i] != null && event_slot_mainTeam[i].gameObject.activeSelf)
            {
                event_slot_mainTeam[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < event_slot_subTeam.Length; ++i)
        {
            if (event_slot_subTeam[i] != null && event_slot_subTeam[i].gameObject.activeSelf)
            {
                event_slot_subTeam[i].gameObject.SetActive(false);
            }
        }

        switch (_cur_team_state)
        {
            case BattleTypeEnum.kTownBattle:
                for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; ++i)
                {
                    if (HeroInven.Instance.HeroInvenData.plunder_party[0][i] > 0)
                    {
                        event_slot_mainTeam[i].gameObject.SetActive(true);
                    }
                }

                for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[1].Length; ++i)
                {
                    if (HeroInven.Instance.HeroInvenData.plunder_party[1][i] > 0)
                    {
                        event_slot_subTeam[i].gameObject.SetActive(true);
                    }
                }
                break;
            case BattleTypeEnum.kBossRaid:
                for (int i = 0; HeroInven.Instance.HeroInvenData.worldboss_party[0] != null && i < HeroInven.Instance.HeroInvenData.worldboss_party[0].Length; ++i)
                {
                    if (HeroInven.Instance.HeroInvenData.worldboss_party[0][i] > 0)
                    {
                        event_slot_mainTeam[i].gameObject.SetActive(true);
                    }
                }

                for (int i = 0; HeroInven.Instance.HeroInvenData.worldboss_party[1] != null && i < HeroInven.Instance.HeroInvenData.worldboss_party[1].Length; ++i)
                {
                    if (HeroInven.Instance.HeroInvenData.worldboss_party[1][i] > 0)
                    {
                        event_slot_subTeam[i].gameObject.SetActive(true);
                    }
                }
                break;
        }

        _objDragnDrop.SetActive(true);
        _objDragWiget.SetActive(false);
    }

    public void ResetEventSlot()
    {
        for (int i = 0; i < event_slot_mainTeam.Length; ++i)
        {
            event_slot_mainTeam[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < event_slot_subTeam.Length; ++i)
        {
            event_slot_subTeam[i].gameObject.SetActive(true);
        }

        _objDragnDrop.SetActive(false);
        _objDragWiget.SetActive(true);
    }
    #endregion HERO_SLOT

    #region HERO_SCROLL
    /// <summary>
    /// Turns off SpringPosition so a running spring can't move the camera after it is zeroed.
    /// _curLastHeroSlot isn't reset here, so every caller follows this with RefreshHeroList.
    /// </summary>
    private void ResetHeroScroll()
    {
        if (_scrollHeroCamera != null)
        {
            SpringPosition springPostion = _scrollHeroCamera.GetComponent<SpringPosition>();
            if (springPostion != null)
            {
                springPostion.enabled = false;
            }

            _curStartHeroSlot = 0;
            _scrollHeroCamera.transform.localPosition = Vector3.zero;
        }
    }
    #endregion HERO_SCROLL

    #region CALLBACK
    /// <summary>
    /// Does nothing while the screen is hidden. Otherwise it re-marks the list cards and slots from
    /// the changed parties and picks up the stored leader. It also closes leader mode, which
    /// OnClickLeaderDecision leaves open after sending its request.
    /// </summary>
    public void OnAfterChangeCastleMember()
    {
        if (gameObject.activeSelf)
        {
            RefreshHeroList();
            LoadTeamSlot(_cur_team_state);

            if (HeroInven.Instance.GetTeamLeaderHero(_cur_team_state) != null)
            {
                tempLeaderHero = HeroInven.Instance.GetTeamLeaderHero(_cur_team_state).uid;
            }
            CloseLeaderSetMode();
        }
    }
    #endregion

    #region BTN_CLICK
    /// <summary>
    /// Moves the order type to the next enum value and wraps kTid back to kGrade. Only kGrade and
    /// kLevel are stored and labelled; any other next value leaves OrderType as it was, but the
    /// list is still refreshed. An order type of 0 does nothing.
    /// </summary>
    public void OnClickOrderGroup()
    {
        if (_heroCriteria.OrderType != 0)
        {
            var order = _heroCriteria.OrderType + 1;
            if (order == HeroOrderTypeEnum.kTid)
            {
                order = HeroOrderTypeEnum.kGrade;
            }

            if (order == HeroOrderTypeEnum.kGrade)
            {
                _heroCriteria.OrderType = order;
                if (label_sort_btn != null)
                {
                    label_sort_btn.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderGrade");
                }
            }
            else if (order == HeroOrderTypeEnum.kLevel)
            {
                _heroCriteria.OrderType = order;
                if (label_sort_btn != null)
                {
                    label_sort_btn.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderLevel");
                }
            }

            RefreshHeroList();
        }
    }

    /// <summary>
    /// Finds the clicked toggle by its place in _tglHeroTypeTabs. A toggle turned off leaves
    /// SortType unchanged, but the scroll is still reset and the list refreshed.
    /// </summary>
    public void OnClickHeroToggle(UIToggle toggle)
    {
        if (_tglHeroTypeTabs[(int)HeroTypeToggle.All] == toggle)
        {
            if (toggle.value)
            {
                _heroCriteria.SortType = HeroSortTypeEnum.kAll;
            }
        }
        else if (_tglHeroTypeTabs[(int)HeroTypeToggle.Attack] == toggle)
        {
            if (toggle.value)
            {
                _heroCriteria.SortType = HeroSortTypeEnum.kAttack;
            }
        }
        else if (_tglHeroTypeTabs[(int)HeroTypeToggle.Defence] == toggle)
        {
            if (toggle.value)
            {
                _heroCriteria.SortType = HeroSortTypeEnum.kDefense;
            }
        }
        else if (_tglHeroTypeTabs[(int)HeroTypeToggle.Support] == toggle)
        {
            if (toggle.value)
            {
                _heroCriteria.SortType = HeroSortTypeEnum.kSupport;
            }
        }
        else if (_tglHeroTypeTabs[(int)HeroTypeToggle.Allround] == toggle)
        {
            if (toggle.value)
            {
                _heroCriteria.SortType = HeroSortTypeEnum.kAllround;
            }
        }
        else if (_tglHeroTypeTabs[(int)HeroTypeToggle.Material] == toggle)
        {
            if (toggle.value)
            {
                _heroCriteria.SortType = HeroSortTypeEnum.kMaterial;
            }
        }

        ResetHeroScroll();
        RefreshHeroList();
    }

    /// <summary>
    /// Flips the direction; the label shows "▼" for ascending and "▲" for descending.
    /// </summary>
    public void OnClickOrderDescend()
    {
        if (_heroCriteria.IsDescend)
        {
            _heroCriteria.IsDescend = false;
            if (label_ascend_btn != null)
            {
                label_ascend_btn.text = "▼";
            }
        }
        else
        {
            _heroCriteria.IsDescend = true;
            if (label_ascend_btn != null)
            {
                label_ascend_btn.text = "▲";
            }
        }

        RefreshHeroList();
    }

    /// <summary>
    /// Asks HeroInven to fill the current party, with a different method and argument for town
    /// battle and for boss raid. Other battle types do nothing, and this screen isn't redrawn here.
    /// </summary>
    public void OnClickAutoTeamSet()
    {
        switch (_cur_team_state)
        {
            case BattleTypeEnum.kTownBattle:
                HeroInven.Instance.SetAutoTeamMember(2);
                break;
            case BattleTypeEnum.kBossRaid:
                HeroInven.Instance.SetAutoTeam3Member(6);
                break;
        }
    }

    /// <summary>
    /// When opened from hero management this works as a back button through HideCheck. Otherwise it
    /// saves the battle type and registers the return callback before opening the hero info tab,
    /// and then hides itself.
    /// </summary>
    public void OnClickHeroManagement()
    {
        if (_showType != TeamFormationShowType.HeroManage)
        {
            tempState = _cur_team_state;
            ManagementUI.AfterExitManagementDel = OnAfterHeroManagement;
        }
        else
        {
            HideCheck();
            return;
        }

        ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroManageUI);
        HeroManageUI.Instance._tglHeroInfo.value = true;
        HeroManageUI.Instance.OnClickToggle(HeroManageUI.Instance._tglHeroInfo);
        gameObject.SetActive(false);
    }

    public void OnAfterHeroManagement()
    {
        // Reopens as Normal whatever show type was used before.
        Show(tempState, TeamFormationShowType.Normal);
    }

    #region 리더 지정
    // 리더 지정 모드
    public bool IsLeaderSetMode
    {
        get { return isLeaderSetMode; }
    }

    /// <summary>
    /// Swaps the button group for the leader panel and previews the current leader. With no battle
    /// type set, nothing is previewed and tempLeaderHero keeps its value.
    /// </summary>
    public void OnClickLeaderSetting()
    {
        _scrollHeroCamera.gameObject.SetActive(false);
        isLeaderSetMode = true;

        obj_btns.SetActive(false);
        obj_leader.SetActive(true);

        int uid = 0;
        if (_cur_team_state != BattleTypeEnum.kBattleTypeNone)
        {
            uid = HeroInven.Instance.GetTeamLeaderHero(_cur_team_state) == null ? 0 : HeroInven.Instance.GetTeamLeaderHero(_cur_team_state).uid;
            HeroCardLeaderClick(uid);
        }
    }

    /// <summary>
    /// Stores the pending leader, shows its leader skill text or the no-leader message, and marks
    /// only the matching main team card. Support slots and slots without a card are never marked.
    /// </summary>
    public void HeroCardLeaderClick(int heroUid)
    {
        tempLeaderHero = heroUid;

        PassiveSkillLevelData leaderSkill = HeroInven.Instance.GetHeroLeaderSkill(heroUid);
        if (leaderSkill != null)
        {
            label_leader_info.text = leaderSkill.optionDesc;
        }
        else
        {
            label_leader_info.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_NonLeaderSet");
        }

        for (int i = 0; i < event_slot_mainTeam.Length; ++i)
        {
            if (event_slot_mainTeam[i].HeroCard == null) continue;

            if (event_slot_mainTeam[i].HeroCard.Uid == heroUid)
            {
                event_slot_mainTeam[i].HeroCard.LeaderSpriteActive(true);
            }
            else
            {
                event_slot_mainTeam[i].HeroCard.LeaderSpriteActive(false);
            }
        }
    }

    /// <summary>
    /// Sends a request only for a nonzero pick that differs from the current leader, and leader
    /// mode then stays open. Otherwise the current leader is restored into tempLeaderHero and
    /// leader mode closes.
    /// </summary>
    public void OnClickLeaderDecision()
    {
        int uid = HeroInven.Instance.GetTeamLeaderHero(_cur_team_state) == null ? 0 : HeroInven.Instance.GetTeamLeaderHero(_cur_team_state).uid;

        // 편성변경이 요청한 리더가 아닌, 현재 리더가 유지가 되면 현재 리더를 변경하지 않음.
        if (tempLeaderHero != uid && tempLeaderHero != 0)
        {
            HeroInven.Instance.Send_C2S_Hero_Leader(tempLeaderHero, _cur_team_state);
        }
        else
        {
            tempLeaderHero = uid;
            CloseLeaderSetMode();
        }
    }

    /// <summary>
    /// Marks the main team card matching tempLeaderHero and sets the skill label, so callers must
    /// set tempLeaderHero before calling. It then resets tempLeaderHero to 0, leaves leader mode
    /// and turns the scroll camera on again.
    /// </summary>
    public void CloseLeaderSetMode()
    {
        _scrollHeroCamera.gameObject.SetActive(true);

        for(int i=0; i<event_slot_mainTeam.Length; ++i)
        {
            if (event_slot_mainTeam[i].HeroCard == null)
                continue;

            if (event_slot_mainTeam[i].HeroCard.Uid == tempLeaderHero)
            {
                event_slot_mainTeam[i].HeroCard.OnlyLeaderSpriteActive(true);
            }
            else
            {
                event_slot_mainTeam[i].HeroCard.OnlyLeaderSpriteActive(false);
            }
        }

        PassiveSkillLevelData leaderSkill = HeroInven.Instance.GetHeroLeaderSkill(tempLeaderHero);
        if (leaderSkill != null)
        {
            label_leader_info.text = leaderSkill.optionDesc;
        }
        else
        {
            label_leader_info.text = InGameMessageTable.GetPropertyFromLanguage("TeamManageUI_NonLeaderSet");
        }

        isLeaderSetMode = false;
        tempLeaderHero = 0;
        obj_btns.SetActive(true);
        obj_leader.SetActive(false);
    }
    #endregion 리더 지정
#endregion

    /// <summary>
    /// Values are indices into _tglHeroTypeTabs, so the inspector array must be in this order;
    /// OnClickHeroToggle reads up to index 5.
    /// </summary>
    public enum HeroTypeToggle
    {
        All = 0,
        Attack = 1,
        Defence = 2,
        Support = 3,
        Allround = 4,
        Material = 5,
    }
}                                                                                                                                                               
