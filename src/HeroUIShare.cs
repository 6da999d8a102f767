/*
 * Builds a scrollable grid of the player's heroes for the upgrade, mix and transcend-level states.
 * CardInit copies valid inventory heroes into _slotDataList and makes sure SLOT_MAX card objects
 * exist. Setup then removes the active hero, party members, and heroes that are placed outside the
 * castle, dispatched or locked. It sorts by rank or level, applies each state's own filter and
 * binds the first cards. Update recycles whole rows of cards as the scroll camera moves, and
 * _curStartSlot and _curLastSlot bound the window of _slotDataList that _cardObjs shows. The sort
 * buttons change the order and rerun Setup.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class HeroUIShare : MonoBehaviour
{    
    /// <summary>
    /// Number of card objects kept alive: four rows of SLOT_VIEW_WIDTH columns. Update holds the
    /// list at this size when it adds rows above.
    /// </summary>
    private const int SLOT_MAX = 16;
    /// <summary>
    /// Rows the camera may scroll down before Update recycles the top row.
    /// </summary>
    private const int SLOT_VIEW_HEIGHT = 2;
    private const int SLOT_VIEW_WIDTH = 4;

    /// <summary>
    /// Holds the first instance created; Awake destroys any later one.
    /// </summary>
    public static HeroUIShare Instance;

    public UILabel[] _staticLabels;

    public HeroUIShareList _state;

    // 스크롤에 관련된 멤버변수
    public GameObject _root;
    public GameObject _slot;

    public UIDraggableCamera _scrollCamera;

    public HeroUISlotHero _baseCardObj;
    public HeroUISlotHero[] _teamCardObj;
    public UISprite[] _teamSprites;
    public UISprite[] _teamCheckSprites;

    public SpringPosition _springPosition;

    public UILabel _heroInvenCount;

    /// <summary>
    /// Cell size in local units, measured from the first card's background plus 2.6 of spacing.
    /// CardInit falls back to 247.6 by 182.6 when no background is found.
    /// </summary>
    private float _prefabHeight;
    private float _prefabWidth;

    /// <summary>
    /// _curStartSlot is the _slotDataList index bound to _cardObjs[0], and _curLastSlot is one past
    /// the last bound index. Update compares them with the list size to decide whether rows can be
    /// added below or above.
    /// </summary>
    private int _curStartSlot;
    private int _curLastSlot;

    /// <summary>
    /// Cards in display order; card i sits at column i % SLOT_VIEW_WIDTH and row i /
    /// SLOT_VIEW_WIDTH.
    /// </summary>
    private List<HeroUISlotHero> _cardObjs = new List<HeroUISlotHero>();
    /// <summary>
    /// Filtered and sorted heroes for the current state, rebuilt from the inventory on every Setup.
    /// </summary>
    private List<HeroInfo> _slotDataList = new List<HeroInfo>();

    private SortType _sortType = SortType.kRank;

    /// <summary>
    /// Each sort type keeps its own direction, so switching types and back restores the earlier
    /// direction.
    /// </summary>
    private bool _sortLevelForward = true;
    private bool _sortRankForward = true;

    public enum SortType
    {
        kUnknown = 0,
        kRank = 1,
        kLevel = 2
    };

    #region UNITY_FUNCTIONS.

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Localization();
    }

    private void Localization()
    {
        // 언어 번역용.
        string[] tableIds = { //굵은 글씨 명칭... 
            "HeroInven",
            "OrderByGrade",
            "OrderByLevel"
        };

        // Keys map by index to _staticLabels; labels or keys that are null are skipped.
        for (int i = 0; i < _staticLabels.Length; i++)
        {
            if (_staticLabels[i] != null && tableIds[i] != null)
            {
                _staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage(tableIds[i]);
            }
        }
    }
    #endregion

    /// <summary>
    /// Runs only when both the manager and the share list exist. CardInit refills _slotDataList and
    /// tops up the cards first, then the current UI state decides which heroes remain. Every click
    /// on a sort button calls this again, which resets the window to the top.
    /// </summary>
    public void Setup()
    {
        if (HeroUIManager.Instance != null && HeroUIShareList.Instance != null)
        {
            CardInit();
            HeroUISlotHero.ResetCardObjNum();
            
            switch (HeroUIManager.Instance.GetState())
            {
                case HeroUIConst.StateType.kStateUP:
                    if(_cardObjs != null)
                    {
                        _curStartSlot = 0;
                        _curLastSlot = 0;
                        int index = 0;
                        // party is read as a 3 by 3 grid of hero uids, and entries of 0 or less
                        // are treated as empty here.
                        int[][] hp = HeroInven.Instance.HeroInvenData.party;
                        int uid = HeroInven.Instance.ActiveHero.uid;

                        // Removes the active hero from the list, so the hero being worked on never
                        // appears as a choice.
                        if(0 < uid)
                        {
                            index = _slotDataList.FindIndex(data => data.uid == uid);
                            if(index >= 0)
                            {
                                _slotDataList.RemoveAt(index);
                            }
                        }

                        if(hp != null)
                        {
                            for(int i = 0; i < 3; i++)
                            {
                                for(int j = 0; j < 3; j++)
                                {                                
                                    uid = hp[i][j];
                                    if(uid > 0)
                                    {
                                        index = _slotDataList.FindIndex(data => data.uid == uid);
                                        if(index >= 0)
                                        {
                                            _slotDataList.RemoveAt(index);
                                        }
                                    }
                                }
                            }
                        }

                        if(0 < _slotDataList.Count)
                        {
                            // Uids are collected first and removed in a second pass, so removal
                            // does not shift indices during the scan. A hero is excluded if it is
                            // placed in a building other than the castle, is on a guild dispatch,
                            // or is locked; heroes placed in the castle stay.
                            List<int> placeHeros = new List<int>();
                            for(int i = 0; i < _slotDataList.Count; i++)
                            {
                                if(_slotDataList[i] != null)
                                {
                                    if(0 < _slotDataList[i].town_object_seq && 
                                       HeroInven.Instance.GetTypeFromBuildingUid(_slotDataList[i].town_object_seq) != HeroInven.PlacementEnum.kCastle)
                                    {
                                        placeHeros.Add(_slotDataList[i].uid);
                                    }
                                    else if(0 < _slotDataList[i].guild_dispatch_seq)
                                    {
                                        placeHeros.Add(_slotDataList[i].uid);
                                    }
                                    else if(_slotDataList[i].isLock)
                                    {
                                        placeHeros.Add(_slotDataList[i].uid);
                                    }
                                }
                            }

                            if(0 < placeHeros.Count)
                            {
                                for(int i = 0; i < placeHeros.Count; i++)
                                {
                                    index = _slotDataList.FindIndex(data => data.uid == placeHeros[i]);
                                    if(index >= 0)
                                    {
                                        _slotDataList.RemoveAt(index);
                                    }
                                }
                            }
                        }

                        // Reversing the order swaps the comparator arguments instead of negating
                        // the result.
                        if(_slotDataList != null && 1 < _slotDataList.Count)
                        {
                            if(_sortType == SortType.kLevel)
                            {
                                if(_sortLevelForward)
                                {
                                    _slotDataList.Sort((x, y) => HeroSortLevel(x, y));
                                }
                                else
                                {
                                    _slotDataList.Sort((x, y) => HeroSortLevel(y, x));
                                }
                            }
                            else
                            {
                                if(_sortRankForward)
                                {
                                    _slotDataList.Sort((x, y) => HeroSortRank(x, y));
                                }
                                else
                                {
                                    _slotDataList.Sort((x, y) => HeroSortRank(y, x));
                                }
                            }
                        }
                    }
                    break;

                // Same exclusion and sorting as kStateUP, except that any nonzero party uid is
                // removed; it needs the mix state and the mix UI to exist.
                case HeroUIConst.StateType.kStateMix:
                    if(HeroUIStateMix.Instance != null && HeroUIMix.Instance != null && _cardObjs != null)
                    {
                        _curStartSlot = 0;
                        _curLastSlot = 0;
                        int index = 0;
                        int[][] hp = HeroInven.Instance.HeroInvenData.party;
                        int uid = HeroInven.Instance.ActiveHero.uid;

                        if(0 < uid)
                        {
                            index = _slotDataList.FindIndex(data => data.uid == uid);
                            if(index >= 0)
                            {
                                _slotDataList.RemoveAt(index);
                            }
                        }

                        if(hp != null)
                        {
                            for(int i = 0; i < 3; i++)
                            {
                                for(int j = 0; j < 3; j++)
                                {
                                    uid = hp[i][j];
                                    if(uid != 0)
                                    {
                                        index = _slotDataList.FindIndex(data => data.uid == uid);
                                        if(index >= 0)
                                        {
                                            _slotDataList.RemoveAt(index);
                                        }
                                    }
                                }
                            }
                        }

                        if(0 < _slotDataList.Count)
                        {
                            List<int> placeHeros = new List<int>();
                            for(int i = 0; i < _slotDataList.Count; i++)
                            {
                                if(_slotDataList[i] != null)
                                {
                                    if(0 < _slotDataList[i].town_object_seq && 
                                       HeroInven.Instance.GetTypeFromBuildingUid(_slotDataList[i].town_object_seq) != HeroInven.PlacementEnum.kCastle)
                                    {
                                        placeHeros.Add(_slotDataList[i].uid);
                                    }
                                    else if(0 < _slotDataList[i].guild_dispatch_seq)
                                    {
                                        placeHeros.Add(_slotDataList[i].uid);
                                    }
                                    else if(_slotDataList[i].isLock)
                                    {
                                        placeHeros.Add(_slotDataList[i].uid);
                                    }
                                }
                            }

                            if(0 < placeHeros.Count)
                            {
                                for(int i = 0; i < placeHeros.Count; i++)
                                {
                                    index = _slotDataList.FindIndex(data => data.uid == placeHeros[i]);
                                    if(index >= 0)
                                    {
                                        _slotDataList.RemoveAt(index);
                                    }
                                }
                            }
                        }

                        if(_slotDataList != null && 1 < _slotDataList.Count)
                        {
                            if(_sortType == SortType.kLevel)
                            {
                                if(_sortLevelForward)
                                {
                                    _slotDataList.Sort((x, y) => HeroSortLevel(x, y));
                                }
                                else
                                {
                                    _slotDataList.Sort((x, y) => HeroSortLevel(y, x));
                                }
                            }
                            else
                            {
                                if(_sortRankForward)
                                {
                                    _slotDataList.Sort((x, y) => HeroSortRank(x, y));
                                }
                                else
                                {
                                    _slotDataList.Sort((x, y) => HeroSortRank(y, x));
                                }
                            }
                        }
                        // Mix keeps only heroes at level 30 with enchant 5 and the same grade as
                        // the active hero. It runs after sorting, and RemoveAll keeps the sorted
                        // order.
                        int activeHeroGrade = HeroInven.Instance.ActiveHero.tableData.Grade;
                        _slotDataList.RemoveAll(data => data.level != 30 || data.enchant != 5 || data.tableData.Grade != activeHeroGrade);
                    }
                    break;

                // Same exclusion and sorting as kStateUP, followed by a grade filter.
                case HeroUIConst.StateType.kStateTransLevel:
                    if(_cardObjs != null)
                    {
                        _curStartSlot = 0;
                        _curLastSlot = 0;
                        int index = 0;
                        int[][] hp = HeroInven.Instance.HeroInvenData.party;
                        int uid = HeroInven.Instance.ActiveHero.uid;

                        if(0 < uid)
                        {
                            index = _slotDataList.FindIndex(data => data.uid == uid);
                            if(index >= 0)
                            {
                                _slotDataList.RemoveAt(index);
                            }
                        }

                        if(hp != null)
                        {
                            for(int i = 0; i < 3; i++)
                            {
                                for(int j = 0; j < 3; j++)
                                {
                                    uid = hp[i][j];
                                    if(uid > 0)
                                    {
                                        index = _slotDataList.FindIndex(data => data.uid == uid);
                                        if(index >= 0)
                                        {
                                            _slotDataList.RemoveAt(index);
                                        }
                                    }
                                }
                            }
                        }

                        if(0 < _slotDataList.Count)
                        {
                            List<int> placeHeros = new List<int>();
                            for(int i = 0; i < _slotDataList.Count; i++)
                            {
                                if(_slotDataList[i] != null)
                                {
                                    if(0 < _slotDataList[i].town_object_seq && 
                                       HeroInven.Instance.GetTypeFromBuildingUid(_slotDataList[i].town_object_seq) != HeroInven.PlacementEnum.kCastle)
                                    {
                                        placeHeros.Add(_slotDataList[i].uid);
                                    }
                                    else if(0 < _slotDataList[i].guild_dispatch_seq)
                                    {
                                        placeHeros.Add(_slotDataList[i].uid);
                                    }
                                    else if(_slotDataList[i].isLock)
                                    {
                                        placeHeros.Add(_slotDataList[i].uid);
                                    }
                                }
                            }

                            if(0 < placeHeros.Count)
                            {
                                for(int i = 0; i < placeHeros.Count; i++)
                                {
                                    index = _slotDataList.FindIndex(data => data.uid == placeHeros[i]);
                                    if(index >= 0)
                                    {
                                        _slotDataList.RemoveAt(index);
                                    }
                                }
                            }
                        }

                        if(_slotDataList != null && 1 < _slotDataList.Count)
                        {
                            if(_sortType == SortType.kLevel)
                            {
                                if(_sortLevelForward)
                                {
                                    _slotDataList.Sort((x, y) => HeroSortLevel(x, y));
                                }
                                else
                                {
                                    _slotDataList.Sort((x, y) => HeroSortLevel(y, x));
                                }
                            }
                            else
                            {
                                if(_sortRankForward)
                                {
                                    _slotDataList.Sort((x, y) => HeroSortRank(x, y));
                                }
                                else
                                {
                                    _slotDataList.Sort((x, y) => HeroSortRank(y, x));
                                }
                            }
                        }
                        // Only grade 6 heroes stay in the transcend-level list.
                        _slotDataList.RemoveAll(data => data.tableData.Grade != 6);
                    }
                    break;

                case HeroUIConst.StateType.Unknown:
                default:
                    break;
            }


            // When there is anything to show, the spring is stopped and the camera reset to the
            // top, so the grid starts at row 0 to match the window reset above.
            if (0 < _slotDataList.Count)
            {
                if (_springPosition != null)
                {
                    _springPosition.enabled = false;
                }
                if (_scrollCamera != null)
                {
                    _scrollCamera.transform.localPosition = Vector3.zero;
                }
            }


            // Binds data in order from index 0: each card takes _slotDataList[_curLastSlot] and
            // advances it while data remains, and the remaining cards are hidden. With 10 heroes
            // and 16 cards, cards 0 to 9 are shown, 10 to 15 are hidden, and _curLastSlot ends at
            // 10.
            for(int i = 0; i < _cardObjs.Count; i++)
            {
                if(_cardObjs[i] != null)
                {
                    // With the fallback size, card 5 sits at column 1, row 1, which is (182.6,
                    // -247.6).
                    _cardObjs[i].transform.localPosition = new Vector3((i % SLOT_VIEW_WIDTH) * _prefabWidth, ((i / SLOT_VIEW_WIDTH) * -_prefabHeight), 0);

                    if(_curLastSlot < _slotDataList.Count)
                    {
                        if(_slotDataList[_curLastSlot] != null)
                        {
                            _cardObjs[i].Setup(_state, _slotDataList[_curLastSlot++], _scrollCamera);
                            _cardObjs[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            _cardObjs[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        _cardObjs[i].gameObject.SetActive(false);
                    }

                }
            }

            // More than one row of heroes enables vertical dragging; a y scale of 0 stops the
            // camera from moving vertically.
            if (_slotDataList.Count > 4)
            {
                _scrollCamera.scale.y = 1.0f;
            }
            else
            {
                _scrollCamera.scale.y = 0f;
            }            
        }
    }

    /// <summary>
    /// Rebuilds _slotDataList from the inventory and makes sure the card pool and cell size are
    /// ready before Setup binds anything.
    /// </summary>
    private void CardInit()
    {
        if (HeroInven.Instance.InfoLists != null)
        {
            _slotDataList.Clear();
            foreach (KeyValuePair<int, HeroInfo> item in HeroInven.Instance.InfoLists)
            {
                if (item.Value != null)
                {
                    // Skips entries whose key is not positive or differs from the hero's uid, and
                    // heroes without a positive table id or table data.
                    if (item.Key <= 0 || item.Key != item.Value.uid || item.Value.hero_table_id <= 0 || item.Value.tableData == null)
                    {
                        continue;
                    }
                    _slotDataList.Add(item.Value);
                }
            }
        }

        if(_slotDataList != null && _cardObjs != null && _root != null && _slot != null &&  _scrollCamera !=null)
        {
            int length = _slotDataList.Count;

            // Only tops the pool up to SLOT_MAX, so existing cards are reused and only the first
            // call creates all 16. New cards stay hidden until Setup binds them.
            for(int i = _cardObjs.Count; i < SLOT_MAX; ++i)
            {
                GameObject slot = NGUITools.AddChild(_root, _slot);
                HeroUISlotHero card = slot.GetComponent<HeroUISlotHero>();
                _cardObjs.Add(card);
                card.gameObject.SetActive(false);
            }
                        
            if(_cardObjs != null && 0 < _cardObjs.Count && _cardObjs[0] != null && _cardObjs[0]._background != null)
            {
                UISprite back = _cardObjs[0]._background.GetComponent<UISprite>();
                if(back != null)
                {
                    // The 2.6 added to the background size is the gap between neighbouring cards.
                    _prefabHeight = back.localSize.y + 2.6f;
                    _prefabWidth = back.localSize.x + 2.6f;
                }
                else
                {
                    _prefabHeight = 247.6f;
                    _prefabWidth = 182.6f;
                }
            }            
            else
            {
                _prefabHeight = 247.6f;
                _prefabWidth = 182.6f;                
            }
            
            if (HeroInven.Instance != null && HeroInven.Instance.InfoLists != null && UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && UserInfo.Instance.UserInfoData.accountInfo != null)
            {
                // Shows the owned hero count against the account's hero inventory capacity.
                _heroInvenCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroUIEquip_ItemInvenCnt_Label"), HeroInven.Instance.InfoLists.Count, UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount);
            }            
        }
    }

    /// <summary>
    /// Clicking the active sort type flips its direction. Clicking the other type switches to it
    /// and keeps that type's last direction.
    /// </summary>
    public void OnClickSortRank()
    {
        if(_sortType == SortType.kRank)
        {
            _sortRankForward = !(_sortRankForward);
        }
        else
        {
            _sortType = SortType.kRank;
        }
        Setup();
    }

    public void OnClickSortLevel()
    {
        if(_sortType == SortType.kLevel)
        {
            _sortLevelForward = !(_sortLevelForward);
        }
        else
        {
            _sortType = SortType.kLevel;
        }        
        Setup();
    }

    /// <summary>
    /// Sorts higher grade first, then higher enchant, then higher level, then higher table id; it
    /// returns 0 only when all four tie. Any pair with a null hero or null table data compares as
    /// 1. For grade 5 with enchant 3 against grade 5 with enchant 2, it returns -1, so the first
    /// hero comes first.
    /// </summary>
    private int HeroSortRank(HeroInfo src, HeroInfo dest)
    {
        if(src != null && src.tableData != null && dest != null && dest.tableData != null)
        {
            if(src.tableData.Grade > dest.tableData.Grade)
            {
                return -1;
            }
            else if(src.tableData.Grade == dest.tableData.Grade)
            {
                if(src.enchant > dest.enchant)
                {
                    return -1;
                }
                else if(src.enchant == dest.enchant)
                {
                    if(src.level > dest.level)
                    {
                        return -1;
                    }
                    else if(src.level == dest.level)
                    {
                        if(src.hero_table_id > dest.hero_table_id)
                        {
                            return -1;
                        }
                        else if(src.hero_table_id == dest.hero_table_id)
                        {
                            return 0;
                        }
                    }
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Same tie-break chain as HeroSortRank with level and grade swapped: level, then enchant, then
    /// grade, then table id, all descending.
    /// </summary>
    private int HeroSortLevel(HeroInfo src, HeroInfo dest)
    {
        if(src != null && src.tableData != null && dest != null && dest.tableData != null)
        {
            if(src.level > dest.level)
            {
                return -1;
            }
            else if(src.level == dest.level)
            {
                if(src.enchant > dest.enchant)
                {
                    return -1;
                }
                else if(src.enchant == dest.enchant)
                {
                    if(src.tableData.Grade > dest.tableData.Grade)
                    {
                        return -1;
                    }
                    else if(src.tableData.Grade == dest.tableData.Grade)
                    {
                        if(src.hero_table_id > dest.hero_table_id)
                        {
                            return -1;
                        }
                        else if(src.hero_table_id == dest.hero_table_id)
                        {
                            return 0;
                        }
                    }
                }
            }
        }
        return 1;
    }

    public void Update()
    {
        // Rows are counted by rounding up. With _curLastSlot at 16 and 18 heroes, lastRow is 4 and
        // listCount is 5, so one row can still be added below.
        int lastRow = (int)Math.Ceiling((double)_curLastSlot / SLOT_VIEW_WIDTH);
        int listCount = (int)Math.Ceiling((double)_slotDataList.Count / SLOT_VIEW_WIDTH);

        //하단 추가
        if(lastRow < listCount)
        {
            // Once the camera has scrolled down SLOT_VIEW_HEIGHT rows, it moves back up one row
            // while the top row is recycled, so the content on screen does not jump.
            if(_scrollCamera.transform.localPosition.y <= -_prefabHeight * SLOT_VIEW_HEIGHT)
            {
                _scrollCamera.transform.localPosition = new Vector3(0, _scrollCamera.transform.localPosition.y + _prefabHeight, 0);

                for(int i = 0; i < SLOT_VIEW_WIDTH; i++)
                {
                    // Four cards are always taken from the front, but new ones are made only while
                    // data remains. Near the end of the list, the pool shrinks and the last row
                    // can be partial.
                    Destroy(_cardObjs[0].gameObject);
                    _cardObjs.RemoveAt(0);
                    _curStartSlot++;

                    if(_curLastSlot < _slotDataList.Count)
                    {
                        GameObject slot = NGUITools.AddChild(_root, _slot);
                        HeroUISlotHero card = slot.GetComponent<HeroUISlotHero>();
                        card.gameObject.SetActive(true);
                        card.Setup(_state, _slotDataList[_curLastSlot], _scrollCamera);

                        _cardObjs.Add(card);

                        _curLastSlot++;
                    }
                }

                // Repositions every card from its new list index, so the remaining cards move up
                // one row to match the camera shift.
                for(int i = 0; i < _cardObjs.Count; i++)
                {
                    if(_cardObjs[i] != null)
                    {
						_cardObjs[i].transform.localPosition = new Vector3((i % SLOT_VIEW_WIDTH) * _prefabWidth, ((i / SLOT_VIEW_WIDTH) * -_prefabHeight), 0);
				    }
			    }
            }
        }

        // Number of data rows that lie above the window and can be scrolled back into view.
        int beforRow = (int)Math.Ceiling((double)_curStartSlot / SLOT_VIEW_WIDTH);

        //상단 추가
        if(beforRow > 0)
        {
            // When the camera comes within one row of the top while rows remain above, it moves
            // down one row. Up to four earlier heroes are then inserted at the front, the last one
            // first.
            if(_scrollCamera.transform.localPosition.y >= -_prefabHeight)
            {
                _scrollCamera.transform.localPosition = new Vector3(0, _scrollCamera.transform.localPosition.y - _prefabHeight, 0);

                for(int i = 0; i < SLOT_VIEW_WIDTH; i++)
                {
                    if(0 < _curStartSlot)
                    {
                        _curStartSlot--;

                        GameObject slot = NGUITools.AddChild(_root, _slot);
                        HeroUISlotHero card = slot.GetComponent<HeroUISlotHero>();
                        card.gameObject.SetActive(true);
                        card.Setup(_state, _slotDataList[_curStartSlot], _scrollCamera);

                        _cardObjs.Insert(0, card);

                        // Keeps the pool at SLOT_MAX by dropping the last card and stepping
                        // _curLastSlot back. With start 4, last 20 and 16 cards, four inserts end
                        // at start 0 and last 16.
                        if(_cardObjs.Count > SLOT_MAX)
                        {
                            Destroy(_cardObjs[_cardObjs.Count - 1].gameObject);
                            _cardObjs.RemoveAt(_cardObjs.Count - 1);
                            _curLastSlot--;
                        }
                    }
                }
                // Relays out the cards after the prepend, so the existing cards move down one row
                // as the camera does.
                for(int i = 0; i < _cardObjs.Count; i++)
                {
                    if(_cardObjs[i] != null)
                    {
                        _cardObjs[i].transform.localPosition = new Vector3((i % SLOT_VIEW_WIDTH) * _prefabWidth, ((i / SLOT_VIEW_WIDTH) * -_prefabHeight), 0);
                    }
                }
            }
        }
    }
}
