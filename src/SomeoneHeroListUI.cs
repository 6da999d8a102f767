/*
 * Shows another user's hero roster as a horizontally scrolling strip of cards, with the selected
 * team's heroes moved to the front and drawn as 3D models with title slots. UpdateSlotList reads
 * heroes and parties from SomeoneUI.Instance._prSomeoneHero, sorts them by the chosen sort tab and
 * pulls the team members forward. It then fills the pooled cards so card i shows hero i. Update
 * recycles cards as the draggable camera moves, destroying a card at one end and creating one at
 * the other, while _curStartSlot and _curLastSlot track which heroes are on screen. Tab handlers
 * ignore the first event each flag guards, then rebuild the list on later clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SomeoneHeroListUI : MonoBehaviour {
    /// <summary>
    /// Number of card objects CreateBasicSlot makes; Update always removes one card for each one it
    /// adds, so the strip keeps this count.
    /// </summary>
    private const int MaxSlot = 11;
    private const int TEAM1 = 0;
    private const int TEAM2 = 1;
    private const int TEAM3 = 2;
    private const int SORT_RANK = 0;
    private const int SORT_LEVEL = 1;
    private const int MAX_HERO_SLOT = 3;

    /// <summary>
    /// Sorted copy of the heroes with the current team's members at the front; the cards show
    /// indices _curStartSlot through _curLastSlot of it.
    /// </summary>
    private List<SomeoneInfo> _someoneHeroList;
    /// <summary>
    /// Indexed as [team][slot] and holding hero uids; a value of 0 or less marks an empty slot.
    /// </summary>
    private int[][] _party = null;
    public UIDraggableCamera _someoneHeroListCamera;
    private List<SomeoneCard> _slotList = new List<SomeoneCard>();
    private int _curStartSlot = 0;
    private int _curLastSlot = 0;
    public GameObject _slotRoot = null;
    public GameObject _slotPrefab = null;
    /// <summary>
    /// Card background width plus 5; used as the spacing between cards and as the camera thresholds
    /// in Update.
    /// </summary>
    private float _prefabWidth = 0;

    public UIToggle[] _tabTeams;        // 팀번호
    private int _tabStateTeam = 0;
    public bool _tabTeamFirst = true;
    public UIToggle[] _tabSorts;        // 정렬방식
    private int _tabStateSort = 0;
    private bool _tabSortFirst = true;

    public GameObject _heroSlotTitlePrefab = null;
    public GameObject[] _heroSlotTitlePositions = null;
    private HeroBG_Slot[] _heroSlotTitles = null;

    public UILabel _lblHeroNum = null;

    public GameObject[] _teamArrows = null;
    /// <summary>
    /// Count of cards currently spanned, from _curStartSlot to _curLastSlot inclusive; drives the
    /// scroll arrows.
    /// </summary>
    private int _displayCardNum = 0;

    /// <summary>
    /// One parent per team slot; SetHeroObj replaces the model under the entry for that slot.
    /// </summary>
    public Transform[] _heroObjTrans = null;

    public void Show()
    {
        gameObject.SetActive(true);
        
        if (_tabSortFirst)
            _tabSorts[0].value = true;        
        
        if (_tabTeamFirst)
        {
            _tabTeams[0].value = true;
            UpdateSlotList(0);
        }        
        else
        {
            // If the first team tab is already the current one the list is rebuilt directly;
            // otherwise the first toggle is switched on a frame later, instead of calling
            // UpdateSlotList here.
            if (_tabStateTeam == 0)
            {
                UpdateSlotList(0);
            }
            else
            {
                // Stopping by name first keeps two delayed switches from stacking when Show runs
                // twice in a row.
                StopCoroutine("ChangeTeamTab");
                StartCoroutine("ChangeTeamTab", 0);
            }
        }
    }

    private IEnumerator ChangeTeamTab(int teamNum)
    {
        // The toggle is only changed at the end of the frame, after the object activated by Show
        // has been through its frame.
        yield return new WaitForEndOfFrame();
        
        _tabTeams[teamNum].value = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void CreateBasicSlot()
    {
        // Builds MaxSlot hidden cards under _slotRoot, named by index, and keeps them in order in
        // _slotList.
        for (int i = 0; i < MaxSlot; ++i)
        {
            GameObject basicSlot = NGUITools.AddChild(_slotRoot, _slotPrefab);
            basicSlot.name = string.Format("{0}SomeoneCard", i);
            SomeoneCard uiCard = basicSlot.GetComponent<SomeoneCard>();
            _slotList.Add(uiCard);
            uiCard.gameObject.SetActive(false);
        }

        // Example: a 200-wide background gives a 205 step, so card 3 sits at x = 615.
        _prefabWidth = _slotList[0]._backgroundImg.localSize.x + 5;
    }

	public void UpdateSlotList(int teamNum)
    {
        _tabStateTeam = teamNum;
		if(null != SomeoneUI.Instance && null != SomeoneUI.Instance._prSomeoneHero)
		{
			S2C_Someone_Hero someoneVariable = SomeoneUI.Instance._prSomeoneHero;
			// Nothing changes unless there is at least one hero and the first team's first slot
			// holds a positive uid.
			if(0 < someoneVariable.heros.Length && 0 < someoneVariable.party[0][0])
			{
		        // 정보 세팅
		        _curStartSlot = 0;
		        _curLastSlot = 0;
		        // A new list is built so sorting and removing never alter the server's heros
		        // array.
		        _someoneHeroList = new List<SomeoneInfo>(someoneVariable.heros);
		        _party = someoneVariable.party;
		        
		        if (_slotList.Count == 0)
		            CreateBasicSlot();
		        
		        if (0 < _someoneHeroList.Count)
		        {
		            // 정렬
		            if (1 < _someoneHeroList.Count)
		            {
		                if (_tabStateSort == SORT_RANK)
		                    _someoneHeroList.Sort((x, y) => HeroSortRank(x, y));
		                else if (_tabStateSort == SORT_LEVEL)
		                    _someoneHeroList.Sort((x, y) => HeroSortLevel(x, y));
		            }

		            // 파티 해당 슬롯들을 리스트 앞으로 땡겨와
		            int teamMemHeroUid = 0;
		            int teamMemIdx = 0;
		            SomeoneInfo teamMemHero = null;
		            SomeoneInfo[] teamMems = new SomeoneInfo[MAX_HERO_SLOT];
                    int teamMemCnt = 0;
                    // Even with only one hero, the team reordering and the slot titles and
                    // models are updated.
                    if (0 < _someoneHeroList.Count)
                    {
                        // Each positive uid of the chosen team is found in the list, removed from
                        // it and kept by slot index; a negative team index reads team 0 instead.
                        for (int j = 0; j < MAX_HERO_SLOT; ++j)
                        {
                            if (_tabStateTeam < 0)
                                teamMemHeroUid = _party[0][j];
                            else
                                teamMemHeroUid = _party[_tabStateTeam][j];

                            if (0 < teamMemHeroUid)
                            {
                                teamMemIdx = _someoneHeroList.FindIndex(aHero => aHero.uid == teamMemHeroUid);
                                if (0 <= teamMemIdx)
                                {
                                    teamMemHero = _someoneHeroList[teamMemIdx];
                                    if (null != teamMemHero)
                                    {
                                        _someoneHeroList.RemoveAt(teamMemIdx);
                                        teamMems[j] = teamMemHero;
                                        teamMemHero = null;
                                    }
                                }
                            }
                        }
                        HeroTableData heroTable = null;
                        // Members are inserted from slot 2 down to 0, each at index teamMemCnt,
                        // which stays 0, so they end up in slot order at the front. Example: team
                        // [A, empty, C] makes the list start A, C. Title and model are set for
                        // each filled slot and cleared for each empty one; a member with no
                        // HeroTableData row leaves its slot unchanged.
                        for (int k = (MAX_HERO_SLOT - 1); 0 <= k; --k)
                        {
                            if (null != teamMems[k])
                            {
                                _someoneHeroList.Insert(teamMemCnt, teamMems[k]);
                                heroTable = Table<HeroTableData>.GetProperty(teamMems[k].hero_table_id);
                                if (null != heroTable)
                                {
                                    string strHeroCode = heroTable.DataCode;
                                    // A matching costume row replaces the hero's DataCode with the
                                    // costume prefab for the 3D model.
                                    CostumeTableData costumeTable = Table<CostumeTableData>.GetProperty(teamMems[k].costume_table_id);
                                    if (null != costumeTable)
                                        strHeroCode = costumeTable.CostumePrefab;

                                    UpdateHeroSlotTitle(heroTable.ID, teamMems[k].level, k);
                                    SetHeroObj(strHeroCode, k);
                                }
                            }
                            else
                            {
                                UpdateHeroSlotTitle(0, 0, k);
                                SetHeroObj(null, k);
                            }
                        }
                    }

		            // Cards are only filled while the panel is active; when inactive, _curLastSlot
		            // stays 0.
		            if (gameObject.activeSelf)
		            {
			            for (int i = 0; i < _slotList.Count; i++)
			            {
				            if (i < _someoneHeroList.Count)
				            {
					            // _curLastSlot starts at 0 and rises for every i above 0, so it
					            // equals i and card i shows hero i. Example: 5 heroes fill cards
					            // 0–4 and leave _curLastSlot at 4; 20 heroes fill all 11 cards and
					            // leave it at 10.
					            if(0 < _curLastSlot || 0 < i)
						            _curLastSlot++;
					            _slotList[i].gameObject.SetActive(true);
					            _slotList[i].transform.localPosition = new Vector3(i * _prefabWidth, 0, 0);
					            _slotList[i].UpdateCard(_someoneHeroList[_curLastSlot]);
                                _slotList[i].SetTeamMember(IsTeamMember(_someoneHeroList[_curLastSlot].uid));
					            if(!_slotList[i].gameObject.activeSelf)
						            _slotList[i].gameObject.SetActive(true);
				            }
				            else
					            _slotList[i].gameObject.SetActive(false);
			            }
			        }
                    
                    // Shows the total hero count from the message, formatted with group
                    // separators.
                    if(null != _lblHeroNum)
                        _lblHeroNum.text = someoneVariable.heros.Length.ToString("N0");
		        }
		        // Horizontal drag scale is 1 only when more than 8 heroes are listed; otherwise it
		        // is 0.
		        if(null != _someoneHeroList && 8 < _someoneHeroList.Count)
			        _someoneHeroListCamera.scale.x = 1.0f;
		        else
			        _someoneHeroListCamera.scale.x = 0.0f;
		    }
		}
	}

    public void Update()
    {
        // Forward recycling only runs while heroes remain past the last card shown.
        if (null != _someoneHeroList && _curLastSlot < (_someoneHeroList.Count - 1))
        {
		    // Once the camera is two card widths or more to the right, it moves back one width.
		    // The first card is destroyed and a new card for the next hero is appended, and all
		    // cards are laid out again at i * width, so the view does not jump. Example: with
		    // width 205, x = 410 becomes 205 and the cards now show heroes 1 to 11.
		    if(_someoneHeroListCamera.transform.localPosition.x >= _prefabWidth * 2)
		    {
			    _someoneHeroListCamera.transform.localPosition = new Vector3(_someoneHeroListCamera.transform.localPosition.x - _prefabWidth, 0, 0);
			    GameObject.Destroy(_slotList[0].gameObject);
			    _slotList.RemoveAt(0);
			    _curStartSlot++;
			    _curLastSlot++;
                GameObject basicSlot = NGUITools.AddChild(_slotRoot, _slotPrefab);
                SomeoneCard uiCard = basicSlot.GetComponent<SomeoneCard>();
                uiCard.UpdateCard(_someoneHeroList[_curLastSlot]);
                uiCard.SetTeamMember(IsTeamMember(_someoneHeroList[_curLastSlot].uid));
                _slotList.Add(uiCard);

			    for (int i = 0; i < _slotList.Count; i++)
				    _slotList[i].transform.localPosition = new Vector3(i * _prefabWidth, 0, 0);
		    }
        }
		
		// The mirror case: when the camera is within one width of the start and the cards do not
		// begin at hero 0, the last card is dropped and a card for the previous hero is put in
		// front.
		if(_curStartSlot > 0)
		{
			if(_someoneHeroListCamera.transform.localPosition.x <= _prefabWidth)
			{
				_someoneHeroListCamera.transform.localPosition = new Vector3(_someoneHeroListCamera.transform.localPosition.x + _prefabWidth, 0, 0);
				GameObject.Destroy(_slotList[_slotList.Count - 1].gameObject);
				_slotList.RemoveAt(_slotList.Count - 1);
				_curStartSlot--;
				_curLastSlot--;
                GameObject basicSlot = NGUITools.AddChild(_slotRoot, _slotPrefab);
                SomeoneCard uiCard = basicSlot.GetComponent<SomeoneCard>();
                uiCard.UpdateCard(_someoneHeroList[_curStartSlot]);
                uiCard.SetTeamMember(IsTeamMember(_someoneHeroList[_curStartSlot].uid));
                _slotList.Insert(0, uiCard);
                
				for (int i = 0; i < _slotList.Count; i++)
					_slotList[i].transform.localPosition = new Vector3(i * _prefabWidth, 0, 0);
			}
		}

        // With a full strip of 11 cards this is 11 whatever the scroll position.
        _displayCardNum = (_curLastSlot - _curStartSlot) + 1;
        if (8 < _displayCardNum)
        {
            // The left arrow is hidden while the camera is less than one background width from the
            // start.
            if (_someoneHeroListCamera.transform.localPosition.x < (_prefabWidth - 5))
            {
                if (_teamArrows[0].gameObject.activeSelf)
                    _teamArrows[0].gameObject.SetActive(false);
            }
            else
            {
                if (!_teamArrows[0].gameObject.activeSelf)
                    _teamArrows[0].gameObject.SetActive(true);
            }

            // The right arrow shows while heroes remain beyond the last card, or while 8 plus the
            // camera offset in background widths is still below the last card's index. Example: 11
            // cards, background 200: x = 200 gives 9 < 10 and shows it; x = 400 gives 10 and hides
            // it.
            if ((_curLastSlot != (_someoneHeroList.Count - 1))
                || (8 + (_someoneHeroListCamera.transform.localPosition.x / (_prefabWidth - 5))) < (_displayCardNum - 1))
            {
                if (!_teamArrows[1].gameObject.activeSelf)
                    _teamArrows[1].gameObject.SetActive(true);
            }
            else
            {
                if (_teamArrows[1].gameObject.activeSelf)
                    _teamArrows[1].gameObject.SetActive(false);
            }
        }
        else
        {
            // With 8 or fewer cards no scrolling arrows are shown.
            if (_teamArrows[0].gameObject.activeSelf)
                _teamArrows[0].gameObject.SetActive(false);
            if (_teamArrows[1].gameObject.activeSelf)
                _teamArrows[1].gameObject.SetActive(false);
        }

    }

    public void OnClickTeam1()
    {
        // Only the event where this toggle turns on matters. While _tabTeamFirst is set, the team
        // is only recorded and the flag cleared, because Show rebuilds the list itself in that
        // case.
        if (_tabTeams[TEAM1].value)
        {
            if (!_tabTeamFirst)
            {
                UpdateSlotList(TEAM1);
            }
            else
            {
                _tabStateTeam = TEAM1;
                _tabTeamFirst = false;
            }
        }
    }

    public void OnClickTeam2()
    {
        // Same rule as OnClickTeam1, for the second team.
        if (_tabTeams[TEAM2].value)
        {
            if (!_tabTeamFirst)
            {
                UpdateSlotList(TEAM2);
            }
            else
            {
                _tabStateTeam = TEAM2;
                _tabTeamFirst = false;
            }
        }
    }

    public void OnClickTeam3()
    {
        // Same rule as OnClickTeam1, for the third team.
        if (_tabTeams[TEAM3].value)
        {
            if (!_tabTeamFirst)
            {
                UpdateSlotList(TEAM3);
            }
            else
            {
                _tabStateTeam = TEAM3;
                _tabTeamFirst = false;
            }
        }
    }

    public void OnClickSortRank()
    {
        // The first event only clears _tabSortFirst. Later ones store the sort mode and rebuild
        // the current team's list.
        if (_tabSorts[SORT_RANK].value)
        {
            if (!_tabSortFirst)
            {
                _tabStateSort = SORT_RANK;
                UpdateSlotList(_tabStateTeam);
            }
            else
                _tabSortFirst = false;
        }
    }

    public void OnClickSortLevel()
    {
        // Same rule as OnClickSortRank, but selects level ordering.
        if (_tabSorts[SORT_LEVEL].value)
        {
            if (!_tabSortFirst)
            {
                _tabStateSort = SORT_LEVEL;
                UpdateSlotList(_tabStateTeam);
            }
            else
                _tabSortFirst = false;
        }
    }

    /// <summary>
    /// Orders descending by grade, then enchant, then level, then hero_table_id; -1 puts src first.
    /// Example: grade 5 against grade 4 returns -1. Only full ties, including equal ids, return 0.
    /// A null hero, a non-positive id or a missing table row falls through to 1.
    /// </summary>
    private int HeroSortRank(SomeoneInfo src, SomeoneInfo dest)
    {
        if (null != src && 0 < src.hero_table_id
            && null != dest && 0 < dest.hero_table_id)
        {
            HeroTableData srcHeroTable = Table<HeroTableData>.GetProperty(src.hero_table_id);
            HeroTableData destHeroTable = Table<HeroTableData>.GetProperty(dest.hero_table_id);
            if (null != srcHeroTable && null != destHeroTable)
            {
                if (srcHeroTable.Grade > destHeroTable.Grade)
                    return -1;
                else if (srcHeroTable.Grade == destHeroTable.Grade)
                {
                    if (src.enchant > dest.enchant)
                        return -1;
                    else if (src.enchant == dest.enchant)
                    {
                        if (src.level > dest.level)
                            return -1;
                        else if (src.level == dest.level)
                        {
                            if (src.hero_table_id > dest.hero_table_id)
                                return -1;
                            else if (src.hero_table_id == dest.hero_table_id)
                                return 0;
                        }
                    }
                }
            }
        }

        return 1;
    }

    /// <summary>
    /// Same scheme as HeroSortRank, but it compares level first, then enchant, then grade, then
    /// hero_table_id.
    /// </summary>
    private int HeroSortLevel(SomeoneInfo src, SomeoneInfo dest)
    {
        if (null != src && 0 < src.hero_table_id
            && null != dest && 0 < dest.hero_table_id)
        {
            HeroTableData srcHeroTable = Table<HeroTableData>.GetProperty(src.hero_table_id);
            HeroTableData destHeroTable = Table<HeroTableData>.GetProperty(dest.hero_table_id);
            if (null != srcHeroTable && null != destHeroTable)
            {
                if (src.level > dest.level)
                    return -1;
                else if (src.level == dest.level)
                {
                    if (src.enchant > dest.enchant)
                        return -1;
                    else if (src.enchant == dest.enchant)
                    {
                        if (srcHeroTable.Grade > destHeroTable.Grade)
                            return -1;
                        else if (srcHeroTable.Grade == destHeroTable.Grade)
                        {
                            if (src.hero_table_id > dest.hero_table_id)
                                return -1;
                            else if (src.hero_table_id == dest.hero_table_id)
                                return 0;
                        }
                    }
                }
            }
        }

        return 1;
    }

    public bool IsTeamMember(int uid)
    {
        bool ret = false;
        // uids of 0 or less never match. The current team is read directly, without the team-0
        // fallback used in UpdateSlotList.
        if (0 < uid)
        {
            int teamHeroUid = 0;
            for (int i = 0; i < MAX_HERO_SLOT; ++i)
            {
                teamHeroUid = _party[_tabStateTeam][i];
                if (0 < teamHeroUid
                    && uid == teamHeroUid)
                {
                    ret = true;
                    break;
                }
            }
        }

        return ret;
    }

    void UpdateHeroSlotTitle(int id, int level, int member)
    {
        // The three title objects are made on first use at their positions; if the prefab or
        // positions are missing, the method returns and tries again on the next call. A missing
        // position leaves its entry null, and that slot is skipped.
        if (null == _heroSlotTitles)
        {
            if (null != _heroSlotTitlePrefab && null != _heroSlotTitlePositions)
            {
                GameObject heroSlot = null;
                _heroSlotTitles = new HeroBG_Slot[MAX_HERO_SLOT];
                for (int i = 0; i < MAX_HERO_SLOT; ++i)
                {
                    if (null != _heroSlotTitlePositions[i])
                    {
                        heroSlot = NGUITools.AddChild(_heroSlotTitlePositions[i], _heroSlotTitlePrefab);
                        if (null != heroSlot)
                        {
                            _heroSlotTitles[i] = heroSlot.GetComponent<HeroBG_Slot>();
                        }
                    }
                }
            }
            else
                return;
        }

        // A positive id and level show and fill the title; anything else hides it and empties it.
        if (0 < id && 0 < level)
        {
            if (null != _heroSlotTitles[member]
                && 0 <= member && member < MAX_HERO_SLOT)
            {
                _heroSlotTitles[member].gameObject.SetActive(true);
                _heroSlotTitles[member].SetHeroSlot(id, level);
            }
        }
        else
        {
            if (null != _heroSlotTitles[member]
                && 0 <= member && member < MAX_HERO_SLOT)
            {
                _heroSlotTitles[member].gameObject.SetActive(false);
                _heroSlotTitles[member].EmptyHeroSlot();
            }
        }
    }


    void SetHeroObj(string code, int idx)
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // walks the children.
        for (int i = 0; i < _heroObjTrans[idx].childCount; ++i)
        {
            if (null != _heroObjTrans[idx].GetChild(i))
                Destroy(_heroObjTrans[idx].GetChild(i).gameObject);
        }

        // A null or empty code leaves the slot with no model.
        if (string.IsNullOrEmpty(code))
            return;

        // The prefab is loaded from the character path plus the code, and the instance is parented
        // to the slot with its local transform reset and the "(Clone)" suffix removed.
        string path = ResourceManager.CharacterPath() + code;

        GameObject main = ResourceManager.Instance.RetrieveObject<GameObject>(path);
        if (main != null)
        {			
            main = Instantiate(main) as GameObject;
            main.transform.parent = _heroObjTrans[idx];
			main.transform.localPosition = Vector3.zero;
			main.transform.localScale = Vector3.one;
			main.transform.localRotation = Quaternion.Euler(Vector3.zero);
            main.name = main.name.Replace("(Clone)", string.Empty);

            // The object is made inactive before UICharacter is added. Awake of a component on an
            // inactive object waits for activation, so the shadow and navmesh flags are set before
            // UICharacter starts.
            main.SetActive(true);
            main.SetActive(false);

            UICharacter character = main.AddComponent<UICharacter>();
            character._showShadow = false;
            character._enableNavmesh = false;
            main.SetActive(true);
            character.SetParticleScale(1.0f);
        }
    }

    public void OnClickRequestFriend()
    {
        // Sends the viewed user's id and name from SomeoneUI to the friend-request box; does
        // nothing when no message box exists.
        if (null != MessageBoxUI.Instance)
            MessageBoxUI.Instance.PushMessageBoxForRequestFriend(true, SomeoneUI.Instance.UserId, SomeoneUI.Instance.UserName);
    }
}
