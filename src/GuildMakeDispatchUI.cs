/*
 * Lists the player's heroes that pass a filter, sorts them, and shows them in a four-column grid
 * alongside two dedicated dispatch cards. The grid keeps at most SLOT_MAX card objects alive, and
 * Update recycles them row by row as the scroll camera moves. _curStartSlot and _curLastSlot track
 * which data entries those cards currently hold. Tapping a card builds a proposed uid pair in
 * _dispatchHeroesTemp and sends it through GuildUI without touching _dispatchHeroes. RefreshSlot
 * later applies the difference between the old pair and the proposed pair to the cards, then
 * commits the proposed pair and hands it to GuildMakeUI. Show runs Setup, which loads the pair and
 * the list before any card is bound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildMakeDispatchUI : GuildMakeBase
{
    /// <summary>
    /// SLOT_MAX is the number of card objects kept alive at once, which is four rows of
    /// SLOT_VIEW_WIDTH columns. SLOT_VIEW_HEIGHT is the number of rows the camera must travel down
    /// before Update recycles the top row.
    /// </summary>
    private const int SLOT_MAX = 16;
    private const int SLOT_VIEW_HEIGHT = 2;
    private const int SLOT_VIEW_WIDTH = 4;

    /// <summary>
    /// OnClickSortRank toggles between states 0 and 1, and OnClickSortlevel toggles between states
    /// 2 and 3. SortSlotDataList treats any other value as grade order.
    /// </summary>
    private const int SORT_GRADE = 0;
    private const int SORT_GRADE_REVERT = 1;
    private const int SORT_LEVEL = 2;
    private const int SORT_LEVEL_REVERT = 3;

    /// <summary>
    /// Cell pitch used for card layout and for the scroll thresholds in Update. CreateBasicSlot
    /// sets it from the first card's background sprite plus 2.6, or to 247.6 by 182.6 when no
    /// sprite is found.
    /// </summary>
    private float _prefabHeight = 0.0f;
    private float _prefabWidth = 0.0f;

    private int _sortState = SORT_GRADE;

    /// <summary>
    /// _curStartSlot is the data index bound to _slotList[0], and _curLastSlot is one past the last
    /// bound data index. With 30 heroes, UpdateSlotList leaves them at 0 and 16.
    /// </summary>
    private int _curStartSlot = 0;
    private int _curLastSlot = 0;

    // 로컬 데이터
    private List<HeroUISlotHero> _slotList = new List<HeroUISlotHero>();
    /// <summary>
    /// Filtered and sorted heroes. Every card binding and every search in RefreshSlot indexes into
    /// this list, not into the inventory.
    /// </summary>
    private List<HeroInfo> _slotDataList = new List<HeroInfo>();
    /// <summary>
    /// _dispatchHeroes holds the committed uid pair, where 0 marks an empty dispatch slot.
    /// _dispatchHeroesTemp holds the proposed pair that is sent out and then diffed against
    /// _dispatchHeroes in RefreshSlot.
    /// </summary>
    private int[] _dispatchHeroes = null;
    private int[] _dispatchHeroesTemp = null;

    public GameObject _slotRoot;
    public GameObject _slotPrefab;
    public UIDraggableCamera _scrollCam;
    public UIViewport _viewport;

    /// <summary>
    /// Entries 0 and 1 of this array display _dispatchHeroes[0] and _dispatchHeroes[1]. Their
    /// slotUID tells the tap handlers which hero each card shows.
    /// </summary>
    public HeroUISlotHero[] _slotDispatchHeros;

    public UILabel _lblHeroCount;
    public UILabel _lblDispatchHeroPower;

    public UILabel _txtLeftTitle;
    public UILabel _txtRightTitle;
    public UILabel _TxtDispatchHeroPower;
    public UILabel _btnSortGrade;
    public UILabel _btnSortLevel;

    #region MonoBehaviour
    /// <summary>
    /// Camera lookup and label text are done once here. Everything that depends on data is left to
    /// Setup, which runs on each Show.
    /// </summary>
    void Start()
    {
        SetupCamera();
        Localization();
    }

    #endregion ~MonoBehaviour
    #region ~GuildMakeBase

    public override void Show()
    {
        base.Show();

        Setup();
    }

    public override void Hide()
    {
        base.Hide();
    }
    #endregion ~GuildMakeBase

    #region Main UI

    /// <summary>
    /// Makes the viewport render through the camera named "UI Camera1". Camera.allCameras is
    /// searched only when the current source camera is missing or has another name. The first match
    /// wins, and the camera is left unchanged if none matches.
    /// </summary>
    private void SetupCamera()
    {
        if (null != _viewport)
        {
            string camera_name = "UI Camera1";
            if (null == _viewport.sourceCamera || !_viewport.sourceCamera.name.Equals(camera_name))
            {
                Camera[] cameras = Camera.allCameras;
                if (null != cameras && 0 < cameras.Length)
                {
                    for (int cameraIndex = 0; cameraIndex < cameras.Length; cameraIndex++)
                    {
                        if (null != cameras[cameraIndex] && cameras[cameraIndex].name.Equals(camera_name))
                        {
                            _viewport.sourceCamera = cameras[cameraIndex];
                            break;
                        }
                    }
                }
            }
        }
    }

    private void Localization()
    {
        // Each label is overwritten only when the label exists and the lookup returns non-empty
        // text, so the prefab's own text stays otherwise.
        string localizedMsg = string.Empty;
        localizedMsg = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeDispatch_LeftTitle");
        if (null != _txtLeftTitle && !string.IsNullOrEmpty(localizedMsg))
        {
            _txtLeftTitle.text = localizedMsg;
        }

        localizedMsg = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeDispatch_RightTitle");
        if (null != _txtRightTitle && !string.IsNullOrEmpty(localizedMsg))
        {
            _txtRightTitle.text = localizedMsg;
        }

        localizedMsg = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeDispatch_DispatchHeroPower");
        if (null != _TxtDispatchHeroPower && !string.IsNullOrEmpty(localizedMsg))
        {
            _TxtDispatchHeroPower.text = localizedMsg;
        }

        localizedMsg = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeDispatch_BtnSortGrade");
        if (null != _btnSortGrade && !string.IsNullOrEmpty(localizedMsg))
        {
            _btnSortGrade.text = localizedMsg;
        }

        localizedMsg = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeDispatch_BtnSortLevel");
        if (null != _btnSortLevel && !string.IsNullOrEmpty(localizedMsg))
        {
            _btnSortLevel.text = localizedMsg;
        }
    }

    public void Setup()
    {
        // Order matters in Setup. UpdateSlotDataList fetches _dispatchHeroes and builds the list,
        // and UpdateSlotDispatch and UpdateSlotList then read both.
        if (null != TopInfoUI.Instance)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMakeDispatchUI);
        }

        // CreateBasicSlot only adds cards from the current count up to SLOT_MAX, so this tops the
        // pool up to 16 and adds nothing when it is already full.
        if (_slotList.Count <= SLOT_MAX)
            CreateBasicSlot();

        UpdateSlotDataList();
        UpdateSlotDispatch();

        UpdateSlotList();
        UpdateHeroCount();
        // The displayed power comes from GuildMakeUI and is not computed from the listed heroes.
        UpdateDispatchHeroPower(GuildMakeUI.Instance.GetDispatchHeroPower());
    }

    // 기본 Slot ( Max Count만큼 ) 구성
    private void CreateBasicSlot()
    {
        // Cards are named 00HeroSlotHero to 15HeroSlotHero and created inactive. UpdateSlotList
        // decides which ones to show.
        for (int idx = _slotList.Count; idx < SLOT_MAX; ++idx)
        {
            GameObject slotObj = NGUITools.AddChild(_slotRoot, _slotPrefab);
            slotObj.name = string.Format("{0}HeroSlotHero", idx.ToString("00"));

            HeroUISlotHero slotHero = slotObj.GetComponent<HeroUISlotHero>();
            _slotList.Add(slotHero);

            slotHero.gameObject.SetActive(false);
        }

        // The first card is measured for the pitch; the loop above guarantees at least one entry
        // exists.
        if (null != _slotList[0] && null != _slotList[0]._background)
        {
            UISprite background = _slotList[0]._background.GetComponent<UISprite>();
            if (null != background)
            {
                // For example, a 180 by 245 background gives a pitch of 182.6 wide and 247.6 high.
                _prefabHeight = background.localSize.y + 2.6f;
                _prefabWidth = background.localSize.x + 2.6f;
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
    }

    private void UpdateSlotDataList()
    {
        // The list is rebuilt only when the inventory exists. Otherwise the previous list and pair
        // are kept.
        if (null != HeroInven.Instance && null != HeroInven.Instance.InfoLists)
        {
            _slotDataList.Clear();

            _dispatchHeroes = GuildMakeUI.Instance.GetDispatchHeroes();

            foreach (var info in HeroInven.Instance.InfoLists)
            {
                if (null == info.Value)
                    continue;

                // Entries with a non-positive uid or table id, or without table data, are never
                // listed. The sort comparers rely on tableData being present.
                if (0 >= info.Value.uid || 0 >= info.Value.hero_table_id || null == info.Value.tableData)
                    continue;

                // Skips party members and heroes with a positive town_object_seq. A hero with a
                // positive guild_dispatch_seq is skipped only when the pair has at least two
                // entries and its uid matches neither, so the currently dispatched pair stays
                // listed. For example, a hero with seq 3 and a uid equal to _dispatchHeroes[1] is
                // kept, which lets UpdateSlotDispatch find it.
                if (info.Value.IsPartyMember() 
                    || 0 < info.Value.town_object_seq 
                    || (0 < info.Value.guild_dispatch_seq 
                            && 0 < _dispatchHeroes.Length && info.Value.uid != _dispatchHeroes[0]
                            && 1 < _dispatchHeroes.Length && info.Value.uid != _dispatchHeroes[1]
                        )
                   )
                    continue;

                _slotDataList.Add(info.Value);
            }

            // Sorting happens here, so every rebuild follows the current _sortState.
            SortSlotDataList();
        }
    }

    /// <summary>
    /// Binds each dispatch card to the listed hero whose uid is in the matching pair entry. An
    /// entry of 0, or a uid not in _slotDataList, leaves the card in kGuildMakeNone. A card is left
    /// untouched when its index is beyond either array.
    /// </summary>
    private void UpdateSlotDispatch()
    {
        if (null != GuildMakeUI.Instance && null != _slotDispatchHeros && null != _dispatchHeroes)
        {
            int idx = 0;
            if (idx < _slotDispatchHeros.Length && idx < _dispatchHeroes.Length
                && null != _slotDispatchHeros[idx])
            {
                if (0 < _dispatchHeroes[idx])
                {
                    // The delegate captures the variable idx itself. Find runs it immediately, so
                    // each search uses the value idx has at that moment.
                    HeroInfo dispatchHero = _slotDataList.Find(delegate (HeroInfo slotData)
                        {
                            return slotData.uid == _dispatchHeroes[idx];
                        }
                    );

                    if (null != dispatchHero)
                    {
                        _slotDispatchHeros[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeDispatch, dispatchHero, _scrollCam);
                    }
                    else
                    {
                        _slotDispatchHeros[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeNone, null, _scrollCam);
                    }
                }
                else
                {
                    _slotDispatchHeros[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeNone, null, _scrollCam);
                }
            }

            // The second dispatch card repeats the same steps with idx 1.
            idx = 1;
            HeroInfo dispatchHero2 = null;
            if (idx < _slotDispatchHeros.Length && idx < _dispatchHeroes.Length
                && null != _slotDispatchHeros[idx])
            {
                if (0 < _dispatchHeroes[idx])
                {
                    dispatchHero2 = _slotDataList.Find(delegate (HeroInfo slotData)
                        {
                            return slotData.uid == _dispatchHeroes[idx];
                        }
                    );

                    if (null != dispatchHero2)
                    {
                        _slotDispatchHeros[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeDispatch, dispatchHero2, _scrollCam);
                    }
                    else
                    {
                        _slotDispatchHeros[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeNone, null, _scrollCam);
                    }
                }
                else
                {
                    _slotDispatchHeros[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeNone, null, _scrollCam);
                }
            }
        }
    }

    private void UpdateSlotList()
    {
        // An empty list leaves the scroll window and camera where they were. In that case the
        // binding loop below hides every card.
        if (0 < _slotDataList.Count)
        {
            _curStartSlot = _curLastSlot = 0;

            if (null != _scrollCam)
            {
                SpringPosition _spring = _scrollCam.GetComponent<SpringPosition>();
                if (null != _spring)
                {
                    // The SpringPosition is removed so a running scroll animation cannot move the
                    // camera away from the reset position.
                    GameObject.DestroyImmediate(_spring);
                }
            }

            _scrollCam.transform.localPosition = Vector3.zero;
        }

        // Card idx is placed at column idx%4 and row idx/4, with rows growing downward. For
        // example, idx 6 goes to (2 * width, -height). Cards are bound to consecutive data
        // entries, and _curLastSlot advances once per bound card.
        for (int idx = 0; idx < _slotList.Count; ++idx)
        {
            if (null != _slotList[idx])
            {
                _slotList[idx].transform.localPosition = new Vector3(
                                                            (int)(idx % SLOT_VIEW_WIDTH) * _prefabWidth,
                                                            (int)(idx / SLOT_VIEW_WIDTH) * -(_prefabHeight),
                                                            0);

                if (_curLastSlot < _slotDataList.Count)
                {
                    // A null entry hides this card without advancing _curLastSlot. The same entry
                    // is then checked for every later card, so all remaining cards stay hidden.
                    if (null != _slotDataList[_curLastSlot])
                    {
                        // && binds tighter than ||, so this reads as (length > 0 and uid matches
                        // entry 0) or (length > 1 and uid matches entry 1).
                        if (0 < _dispatchHeroes.Length && _slotDataList[_curLastSlot].uid == _dispatchHeroes[0] ||
                                1 < _dispatchHeroes.Length && _slotDataList[_curLastSlot].uid == _dispatchHeroes[1])
                        {
                            _slotList[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeSelect, _slotDataList[_curLastSlot++], _scrollCam);
                        }
                        else
                        {
                            _slotList[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeNormal, _slotDataList[_curLastSlot++], _scrollCam);
                        }

                        _slotList[idx].gameObject.SetActive(true);
                    }
                    else
                    {
                        _slotList[idx].gameObject.SetActive(false);
                    }
                }
                else
                {
                    _slotList[idx].gameObject.SetActive(false);
                }
            }
        }

        // With fewer than 8 heroes (two rows), the vertical drag scale is zeroed so the grid
        // cannot be scrolled.
        if (8 > _slotDataList.Count)
            _scrollCam.scale.y = 0.0f;
        else
            _scrollCam.scale.y = 1.0f;
    }

    private void UpdateHeroCount()
    {
        if (null != _lblHeroCount)
        {
            // The localized text is used as a format string. {0} receives the number of listed
            // heroes and {1} receives hero_inven_count, so 12 listed out of 40 fills a "{0}/{1}"
            // pattern as 12/40.
            string localizedMsg = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeDispatch_HeroCount");
            if (!string.IsNullOrEmpty(localizedMsg)
                && null != HeroInven.Instance && null != HeroInven.Instance.HeroInvenData)
            {
                if (false == _lblHeroCount.gameObject.activeSelf)
                {
                    _lblHeroCount.gameObject.SetActive(true);
                }

                localizedMsg = string.Format(localizedMsg, _slotDataList.Count, HeroInven.Instance.HeroInvenData.hero_inven_count);
                _lblHeroCount.text = localizedMsg;
            }
            else
            {
                // The label is hidden when either the text or the inventory data is missing,
                // instead of showing stale text.
                if (_lblHeroCount.gameObject.activeSelf)
                {
                    _lblHeroCount.gameObject.SetActive(false);
                }
            }
        }
    }

    private void UpdateDispatchHeroPower(int power)
    {
        if(null != _lblDispatchHeroPower)
        {
            // "N0" formats with group separators and no decimals in the current culture, e.g.
            // 1234567 becomes 1,234,567 under en-US.
            _lblDispatchHeroPower.text = power.ToString("N0");
        }
    }

    private void SortSlotDataList()
    {
        // Lists of zero or one entry are left as they are.
        if (null != _slotDataList && 1 < _slotDataList.Count)
        {
            if (_sortState == SORT_GRADE)
            {
                _slotDataList.Sort(
                        (HeroInfo x, HeroInfo y) =>
                        {
                            return HeroSortGrade(x, y);
                        }
                    );
            }
            else if (_sortState == SORT_GRADE_REVERT)
            {
                // The reverse states call the same comparer with its arguments swapped, which
                // reverses every result.
                _slotDataList.Sort(
                        (HeroInfo x, HeroInfo y) =>
                        {
                            return HeroSortGrade(y, x);
                        }
                    );
            }
            else if (_sortState == SORT_LEVEL)
            {
                _slotDataList.Sort(
                        (HeroInfo x, HeroInfo y) =>
                        {
                            return HeroSortLevel(x, y);
                        }
                    );
            }
            else if (_sortState == SORT_LEVEL_REVERT)
            {
                _slotDataList.Sort(
                        (HeroInfo x, HeroInfo y) =>
                        {
                            return HeroSortLevel(y, x);
                        }
                    );
            }
            else
            {
                _slotDataList.Sort(
                        (HeroInfo x, HeroInfo y) =>
                        {
                            return HeroSortGrade(x, y);
                        }
                    );
            }
        }
    }

    private int HeroSortGrade(HeroInfo src, HeroInfo dest)
    {
        // Orders by Grade, then enchant, then level, then hero_table_id, each descending. -1 puts
        // src first. The method returns 0 only when all four keys are equal. It returns 1 when src
        // is lower on the first differing key, and also when either hero or its tableData is null.
        // For example, equal grades with enchant 2 against 3 falls through to 1.
        if (null != src && null != src.tableData && null != dest && null != dest.tableData)
        {
            if (src.tableData.Grade > dest.tableData.Grade)
            {
                return -1;
            }
            else if (src.tableData.Grade == dest.tableData.Grade)
            {
                if (src.enchant > dest.enchant)
                {
                    return -1;
                }
                else if (src.enchant == dest.enchant)
                {
                    if (src.level > dest.level)
                    {
                        return -1;
                    }
                    else if (src.level == dest.level)
                    {
                        if (src.hero_table_id > dest.hero_table_id)
                        {
                            return -1;
                        }
                        else if (src.hero_table_id == dest.hero_table_id)
                        {
                            return 0;
                        }
                    }
                }
            }
        }


        return 1;
    }

    private int HeroSortLevel(HeroInfo src, HeroInfo dest)
    {
        // Same scheme as HeroSortGrade, but with level first, then enchant, Grade and
        // hero_table_id.
        if (null != src && null != src.tableData && null != dest && null != dest.tableData)
        {
            if (src.level > dest.level)
            {
                return -1;
            }
            else if (src.level == dest.level)
            {
                if (src.enchant > dest.enchant)
                {
                    return -1;
                }
                else if (src.enchant == dest.enchant)
                {
                    if (src.tableData.Grade > dest.tableData.Grade)
                    {
                        return -1;
                    }
                    else if (src.tableData.Grade == dest.tableData.Grade)
                    {
                        if (src.hero_table_id > dest.hero_table_id)
                        {
                            return -1;
                        }
                        else if (src.hero_table_id == dest.hero_table_id)
                        {
                            return 0;
                        }
                    }
                }
            }
        }

        return 1;
    }

    // ULUI_GuildDispatch_Card 의 Slot select 버튼 셀렉
    public void OnDispatchHero(int uid)
    {
        // Handles a tap on a dispatch card. It zeroes the matching entry in a copy of the pair,
        // checking card 0 before card 1, and sends the copy. If the uid is on neither card, the
        // copy is sent unchanged. _dispatchHeroes itself changes only in RefreshSlot.
        if (0 < uid && null != _slotDispatchHeros && 1 < _slotDispatchHeros.Length
            && null != _slotDispatchHeros[0] && null != _slotDispatchHeros[1])
        {
            // The proposed array is allocated once and reused by both tap handlers and by
            // RefreshSlot.
            if (null == _dispatchHeroesTemp)
                _dispatchHeroesTemp = new int[2];

            // Array.Copy needs at least two entries in both arrays, and it throws if
            // _dispatchHeroes is null.
            Array.Copy(_dispatchHeroes, _dispatchHeroesTemp, 2);

            if (uid == _slotDispatchHeros[0].slotUID)
            {
                _dispatchHeroesTemp[0] = 0;
            }
            else if (uid == _slotDispatchHeros[1].slotUID)
            {
                _dispatchHeroesTemp[1] = 0;
            }

            if (null != GuildUI.Instance)
            {
                // 서버로 보내서 검증 후 갱신 ( 전투력 갱신 등 )
                GuildUI.Instance.Send_C2S_Guild_Dispatch(2, _dispatchHeroesTemp);
            }
        }
    }

    // ULUI_GuildDispatch_Card 의 card 버튼 셀렉
    public void OnNormalHero(int uid)
    {
        // Handles a tap on a grid card. The uid goes into entry 0 when card 0 holds no hero, and
        // otherwise into entry 1, replacing whatever was there. For example, {15,0} with uid 22
        // becomes {15,22}, and {15,30} with uid 22 also becomes {15,22}.
        if (0 < uid && null != _slotDispatchHeros && 1 < _slotDispatchHeros.Length
            && null != _slotDispatchHeros[0] && null != _slotDispatchHeros[1])
        {
            if (null == _dispatchHeroesTemp)
                _dispatchHeroesTemp = new int[2];

            Array.Copy(_dispatchHeroes, _dispatchHeroesTemp, 2);

            if (_slotDispatchHeros[0].slotUID <= 0)
            {
                _dispatchHeroesTemp[0] = uid;
            }
            else
            {
                _dispatchHeroesTemp[1] = uid;
            }

            if (null != GuildUI.Instance)
            {
                // 서버로 보내서 검증 후 갱신 ( 전투력 갱신 등 )
                GuildUI.Instance.Send_C2S_Guild_Dispatch(2, _dispatchHeroesTemp);
            }
        }
    }

    // dispatch heroes 가 Set 된 이후에 UI 갱신
    public void RefreshSlot(int dispatch_power)
    {
        // Applies the proposed pair to the cards. It reads _dispatchHeroesTemp.Length, so one of
        // the tap handlers must have run before it. For each index there are three cases. Replace
        // rebinds the dispatch card, returns the old hero's grid card to normal and marks the new
        // one as selected. Remove clears the dispatch card and returns the old grid card to
        // normal. Add binds the dispatch card and marks the grid card as selected. Unchanged
        // entries are skipped.
        if (null != _slotDispatchHeros && 1 < _slotDispatchHeros.Length
            && null != _slotDispatchHeros[0] && null != _slotDispatchHeros[1]
            && 1 < _dispatchHeroes.Length && 1 < _dispatchHeroesTemp.Length)
        {
            int idx = 0;
            int foundIdx = -1;

            // Grid cards are found by slotUID among the live cards only. A hero outside the
            // current window gets its state when Update binds it, from the committed pair.
            if (_dispatchHeroes[idx] != _dispatchHeroesTemp[idx])
            {
                if (0 < _dispatchHeroes[idx])
                {
                    if (0 < _dispatchHeroesTemp[idx])
                    {
                        // Old Card
                        foundIdx = _slotDataList.FindIndex(delegate (HeroInfo data)
                                                            {
                                                                if (null != data && data.uid == _dispatchHeroesTemp[idx])
                                                                    return true;

                                                                return false;
                                                            });

                        if (0 <= foundIdx)
                        {
                            _slotDispatchHeros[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeDispatch, _slotDataList[foundIdx], _scrollCam);
                        }

                        foundIdx = _slotList.FindIndex(delegate (HeroUISlotHero slot)
                                                        {
                                                            if (null != slot && slot.slotUID == _dispatchHeroes[idx])
                                                                return true;

                                                            return false;
                                                        });

                        if (0 <= foundIdx)
                        {
                            _slotList[foundIdx].ChangeState(HeroUIConst.StateTypeCard.kGuildMakeNormal);
                        }

                        // Slot Card
                        foundIdx = _slotList.FindIndex(delegate (HeroUISlotHero slot)
                                                        {
                                                            if (null != slot && slot.slotUID == _dispatchHeroesTemp[idx])
                                                                return true;

                                                            return false;
                                                        });

                        if (0 <= foundIdx)
                        {
                            _slotList[foundIdx].ChangeState(HeroUIConst.StateTypeCard.kGuildMakeSelect);
                        }
                    }
                    else
                    {
                        // In the remove case, only the card state changes; Setup is not called
                        // again.
                        _slotDispatchHeros[idx].ChangeState(HeroUIConst.StateTypeCard.kGuildMakeNone);

                        foundIdx = _slotList.FindIndex(delegate (HeroUISlotHero slot)
                                                        {
                                                            if (null != slot && slot.slotUID == _dispatchHeroes[idx])
                                                                return true;

                                                            return false;
                                                        });

                        if (0 <= foundIdx)
                        {
                            _slotList[foundIdx].ChangeState(HeroUIConst.StateTypeCard.kGuildMakeNormal);
                        }
                    }
                }
                else if (0 < _dispatchHeroesTemp[idx])
                {
                    // Slot Card
                    foundIdx = _slotDataList.FindIndex(delegate (HeroInfo data)
                                                        {
                                                            if (null != data && data.uid == _dispatchHeroesTemp[idx])
                                                                return true;

                                                            return false;
                                                        });

                    if (0 <= foundIdx)
                    {
                        _slotDispatchHeros[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeDispatch, _slotDataList[foundIdx], _scrollCam);
                    }

                    foundIdx = _slotList.FindIndex(delegate (HeroUISlotHero slot)
                                                    {
                                                        if (null != slot && slot.slotUID == _dispatchHeroesTemp[idx])
                                                            return true;

                                                        return false;
                                                    });

                    if (0 <= foundIdx)
                    {
                        _slotList[foundIdx].ChangeState(HeroUIConst.StateTypeCard.kGuildMakeSelect);
                    }
                }
            }

            // Index 1 goes through the same three cases.
            idx = 1;
            if (_dispatchHeroes[idx] != _dispatchHeroesTemp[idx])
            {
                if (0 < _dispatchHeroes[idx])
                {
                    if (0 < _dispatchHeroesTemp[idx])
                    {
                        // Old Card
                        foundIdx = _slotDataList.FindIndex(delegate (HeroInfo data)
                                                            {
                                                                if (null != data && data.uid == _dispatchHeroesTemp[idx])
                                                                    return true;

                                                                return false;
                                                            });

                        if (0 <= foundIdx)
                        {
                            _slotDispatchHeros[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeDispatch, _slotDataList[foundIdx], _scrollCam);
                        }

                        foundIdx = _slotList.FindIndex(delegate (HeroUISlotHero slot)
                                                        {
                                                            if (null != slot && slot.slotUID == _dispatchHeroes[idx])
                                                                return true;

                                                            return false;
                                                        });

                        if (0 <= foundIdx)
                        {
                            _slotList[foundIdx].ChangeState(HeroUIConst.StateTypeCard.kGuildMakeNormal);
                        }

                        // Slot Card
                        foundIdx = _slotList.FindIndex(delegate (HeroUISlotHero slot)
                                                        {
                                                            if (null != slot && slot.slotUID == _dispatchHeroesTemp[idx])
                                                                return true;

                                                            return false;
                                                        });

                        if (0 <= foundIdx)
                        {
                            _slotList[foundIdx].ChangeState(HeroUIConst.StateTypeCard.kGuildMakeSelect);
                        }
                    }
                    else
                    {
                        _slotDispatchHeros[idx].ChangeState(HeroUIConst.StateTypeCard.kGuildMakeNone);

                        foundIdx = _slotList.FindIndex(delegate (HeroUISlotHero slot)
                                                        {
                                                            if (null != slot && slot.slotUID == _dispatchHeroes[idx])
                                                                return true;

                                                            return false;
                                                        });

                        if (0 <= foundIdx)
                        {
                            _slotList[foundIdx].ChangeState(HeroUIConst.StateTypeCard.kGuildMakeNormal);
                        }
                    }
                }
                else if (0 < _dispatchHeroesTemp[idx])
                {
                    // Slot Card
                    foundIdx = _slotDataList.FindIndex(delegate (HeroInfo data)
                                                        {
                                                            if (null != data && data.uid == _dispatchHeroesTemp[idx])
                                                                return true;

                                                            return false;
                                                        });

                    if (0 <= foundIdx)
                    {
                        _slotDispatchHeros[idx].Setup(HeroUIConst.StateTypeCard.kGuildMakeDispatch, _slotDataList[foundIdx], _scrollCam);
                    }

                    foundIdx = _slotList.FindIndex(delegate (HeroUISlotHero slot)
                                                    {
                                                        if (null != slot && slot.slotUID == _dispatchHeroesTemp[idx])
                                                            return true;

                                                        return false;
                                                    });

                    if (0 <= foundIdx)
                    {
                        _slotList[foundIdx].ChangeState(HeroUIConst.StateTypeCard.kGuildMakeSelect);
                    }
                }
            }

            UpdateDispatchHeroPower(dispatch_power);
            // The pair is committed only after both comparisons, because they need the old values.
            // The committed array is then handed to GuildMakeUI.
            Array.Copy(_dispatchHeroesTemp, _dispatchHeroes, 2);
            GuildMakeUI.Instance.SetDispatchHeroes(_dispatchHeroes);
        }
    }

    public void Update()
    {
        // Row counts round up, so 30 heroes make 8 rows and a window ending at 16 covers 4 rows.
        // When fewer rows are bound than exist, the window can slide down.
        int curMaxRow = (int)Math.Ceiling((double)_curLastSlot / SLOT_VIEW_WIDTH);
        int slotMaxRow = (int)Math.Ceiling((double)_slotDataList.Count / SLOT_VIEW_WIDTH);

        if (curMaxRow < slotMaxRow)
        {
            // Fires once the camera has moved down two rows, for example y of -500 against -495.2
            // when height is 247.6. The camera then moves up one row to -252.4, and the top row is
            // recycled. Relaying all cards from row 0 keeps the view in the same place.
            if (_scrollCam.transform.localPosition.y <= -_prefabHeight * SLOT_VIEW_HEIGHT)
            {
                _scrollCam.transform.localPosition = new Vector3(0.0f, _scrollCam.transform.localPosition.y + _prefabHeight, 0.0f);

                // Hero Swap
                for (int colIdx = 0; colIdx < SLOT_VIEW_WIDTH; ++colIdx)
                {
                    // Destroy takes effect later, but the card leaves _slotList now, so the
                    // relayout below never includes it.
                    UnityEngine.Object.Destroy(_slotList[0].gameObject);
                    _slotList.RemoveAt(0);
                    ++_curStartSlot;

                    // In a last, partial row fewer than four cards are created, so the pool can
                    // shrink below 16 while _curStartSlot still advances by four.
                    if (_curLastSlot < _slotDataList.Count)
                    {
                        GameObject slotObj = NGUITools.AddChild(_slotRoot, _slotPrefab);
                        HeroUISlotHero slotHero = slotObj.GetComponent<HeroUISlotHero>();
                        slotHero.gameObject.SetActive(true);

                        if (0 < _dispatchHeroes.Length && _slotDataList[_curLastSlot].uid == _dispatchHeroes[0] ||
                                    1 < _dispatchHeroes.Length && _slotDataList[_curLastSlot].uid == _dispatchHeroes[1])
                        {
                            slotHero.Setup(HeroUIConst.StateTypeCard.kGuildMakeSelect, _slotDataList[_curLastSlot], _scrollCam);
                        }
                        else
                        {
                            slotHero.Setup(HeroUIConst.StateTypeCard.kGuildMakeNormal, _slotDataList[_curLastSlot], _scrollCam);
                        }

                        _slotList.Add(slotHero);

                        ++_curLastSlot;
                    }
                }

                for(int slotIdx = 0; slotIdx < _slotList.Count; ++slotIdx)
                {
                    if (null != _slotList[slotIdx])
                    {
                        _slotList[slotIdx].transform.localPosition = new Vector3(
                                                                        (slotIdx % SLOT_VIEW_WIDTH) * _prefabWidth,
                                                                        (slotIdx / SLOT_VIEW_WIDTH) * -(_prefabHeight),
                                                                        0);
                    }
                }
            }
        }

        // The window can slide up only while entries exist above _curStartSlot.
        int curStartRow = (int)Math.Ceiling((double)_curStartSlot / SLOT_VIEW_WIDTH);

        if (0 < curStartRow)
        {
            // Fires once the camera is back within the top row. The camera moves down one row
            // while up to four earlier entries are prepended.
            if (_scrollCam.transform.localPosition.y >= -_prefabHeight)
            {
                _scrollCam.transform.localPosition = new Vector3(0.0f, _scrollCam.transform.localPosition.y - _prefabHeight, 0.0f);

                // Hero Swap
                for (int colIdx = 0; colIdx < SLOT_VIEW_WIDTH; ++colIdx)
                {
                    if (0 < _curStartSlot)
                    {
                        // Decrementing before each Insert(0) leaves the new row in data order.
                        // From a start of 8, entries 7, 6, 5 and 4 are inserted one at a time,
                        // ending as 4, 5, 6, 7.
                        --_curStartSlot;
                        GameObject slotObj = NGUITools.AddChild(_slotRoot, _slotPrefab);
                        HeroUISlotHero slotHero = slotObj.GetComponent<HeroUISlotHero>();
                        slotHero.gameObject.SetActive(true);

                        if (0 < _dispatchHeroes.Length && _slotDataList[_curStartSlot].uid == _dispatchHeroes[0] ||
                                    1 < _dispatchHeroes.Length && _slotDataList[_curStartSlot].uid == _dispatchHeroes[1])
                        {
                            slotHero.Setup(HeroUIConst.StateTypeCard.kGuildMakeSelect, _slotDataList[_curStartSlot], _scrollCam);
                        }
                        else
                        {
                            slotHero.Setup(HeroUIConst.StateTypeCard.kGuildMakeNormal, _slotDataList[_curStartSlot], _scrollCam);
                        }

                        _slotList.Insert(0, slotHero);

                        // Each card beyond SLOT_MAX is dropped from the end, and _curLastSlot
                        // steps back so it still marks one past the last bound entry.
                        if (_slotList.Count > SLOT_MAX)
                        {
                            UnityEngine.Object.Destroy(_slotList[_slotList.Count - 1].gameObject);
                            _slotList.RemoveAt(_slotList.Count - 1);
                            --_curLastSlot;
                        }
                    }
                }

                for (int slotIdx = 0; slotIdx < _slotList.Count; ++slotIdx)
                {
                    if (null != _slotList[slotIdx])
                    {
                        _slotList[slotIdx].transform.localPosition = new Vector3(
                                                                        (slotIdx % SLOT_VIEW_WIDTH) * _prefabWidth,
                                                                        (slotIdx / SLOT_VIEW_WIDTH) * -(_prefabHeight),
                                                                        0);
                    }
                }
            }
        }
    }

    public void OnClickSortRank()
    {
        // The first press from any other state gives descending grade; a repeat press toggles to
        // the reverse order.
        if (_sortState == SORT_GRADE)
        {
            _sortState = SORT_GRADE_REVERT;
        }
        else
        {
            _sortState = SORT_GRADE;
        }

        SortSlotDataList();
        // UpdateSlotList rebinds the existing cards from the top of the newly sorted list and
        // resets the camera.
        UpdateSlotList();
    }

    public void OnClickSortlevel()
    {
        // Same toggle for level order. The first press from any other state gives descending
        // level.
        if (_sortState == SORT_LEVEL)
        {
            _sortState = SORT_LEVEL_REVERT;
        }
        else
        {
            _sortState = SORT_LEVEL;
        }

        SortSlotDataList();
        UpdateSlotList();
    }

    #endregion ~Main UI
}
