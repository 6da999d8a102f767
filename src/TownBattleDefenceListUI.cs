/*
 * Panel with defence history, attack history and town battle ranking views, all fed from TownInfo.
 * OnTabChanged sends the request for the selected tab and swaps viewports and cameras. UpdateUI
 * and RankingUpdateUI rebuild the history slots or rank slots from the data TownInfo holds, and
 * each switches on its own draggable camera. The history list keeps at most six slot objects:
 * _curStartSlot and _curLastSlot bound the built range of _s2c_history.history_list, and Update
 * recycles a slot from one end to the other when the camera is dragged past a threshold. The
 * revenge filter swaps _s2c_history for a filtered copy, so the same scrolling works on it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TownBattleDefenceListUI : MonoBehaviour {
	
    /// <summary>
    /// At most MAXSLOT + 1 (six) history slot objects are built. slotHeight is the vertical spacing
    /// used both to lay slots out and to shift the camera when a slot is recycled.
    /// </summary>
    const int MAXSLOT       = 5;
    const int slotHeight    = 165;
	
    int startY              = -275;
    /// <summary>
    /// One past the index of the last built history entry; with _curStartSlot it marks the window
    /// of history_list that has slot objects.
    /// </summary>
    int _curLastSlot        = MAXSLOT;
    /// <summary>
    /// kMaxRankSlot caps the rank slots built in RankingUpdateUI and is also the initial rank page
    /// size requested.
    /// </summary>
    const int kMaxRankSlot  = 50;
    const int kSlotHeight   = 110;
	
    public static TownBattleDefenceListUI Instance = null;

    public UIDraggableCamera _draggableCamera;
    public UIDraggableCamera _rankListDraggableCamera;
    public GameObject _listObj;

    public GameObject _rankListRoot;
    
    public UITable _rankListTable;
    public UITable _listTable;
    public GameObject _defenceUI_Group;
    public UILabel _static_label_revenge_view;
    public UILabel _static_label_ex;
    
    /// <summary>
    /// These corner transforms are put on the history camera's UIViewport per tab, so the attack
    /// and defence lists can occupy different screen areas.
    /// </summary>
    public Transform _attackView_LeftTop;
    public Transform _attackView_RightBottom;
    public Transform _defenceView_LeftTop;
    public Transform _defenceView_RightBottom;
	
    List<TownBattleDefenceSlotUI> _list         = new List<TownBattleDefenceSlotUI>();
    /// <summary>
    /// Holds the revenge candidates filtered from the current history by
    /// RefreshHistoryRevengeTarget.
    /// </summary>
    List<TownBattleHistoryInfo> _revengeList    = new List<TownBattleHistoryInfo>();
    List<RankSlotUI> _rankSlotList              = new List<RankSlotUI>();
    
    /// <summary>
    /// Index of the history entry shown in the first built slot.
    /// </summary>
    int _curStartSlot   = 0;
    /// <summary>
    /// Entry count of the active history array, full or revenge-filtered. Update stops appending
    /// slots once _curLastSlot reaches it.
    /// </summary>
    int _listSize       = 0;
	
    public GameObject _slotRes;

    /// <summary>
    /// The array the slot window indexes into. UpdateUI takes it from TownInfo, and the revenge
    /// filter replaces it with a filtered copy.
    /// </summary>
    S2C_Town_Battle_History _s2c_history = null;
    public UIToggle[] _historyTab;
    public UIToggle _tgl_Revenge_Check;
    public UILabel _staticLabel_EmptyHistory;

    /// <summary>
    /// The rank page start and size sent with the rank request. They are updated from the first
    /// rank and the length of each non-empty reply, so reopening the tab asks for the same page.
    /// </summary>
    int _currentStartRankIndex  = 1;
    int _currentRankSize        = kMaxRankSlot;

    /// <summary>
    /// Set from the selected toggle. kRank makes Update skip the history scrolling.
    /// </summary>
    public HistoryTab curTable = HistoryTab.kNone;
	
    /// <summary>
    /// These properties return the live lists rather than copies, so callers see and can change
    /// this panel's state.
    /// </summary>
    public List<TownBattleDefenceSlotUI> List
    {
        get
        {
            return _list;
        }
    }

    public List<TownBattleHistoryInfo> RevengeList
    {
        get
        {
            return _revengeList;
        }
    }

    public List<RankSlotUI> RankSlotList
    {
        get
        {
            return _rankSlotList;
        }
    }

    /// <summary>
    /// The values line up with toggle index + 1 in OnTabChanged: _historyTab[0] is kDefence, [1] is
    /// kAttack and [2] is kRank.
    /// </summary>
    public enum HistoryTab
    {
        kNone = 0,
        kDefence,
        kAttack,
        kRank
    }

    public UILabel _txtHistoryDefense1;
    public UILabel _txtHistoryAttack1;
	
    /// <summary>
    /// Set by Show and cleared by the next UpdateUI.
    /// </summary>
    bool _isShowStep = false;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Localization();
        // The empty-history label starts hidden; UpdateUI shows it when a reply has no entries.
        if (_staticLabel_EmptyHistory != null)
            _staticLabel_EmptyHistory.gameObject.SetActive(false);
    }
	
    void Localization()
    {
        string itemMP = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_ReserveMaterial");
        
        // Either static label is skipped if it is not assigned.
        if (_static_label_revenge_view != null)
            _static_label_revenge_view.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_plunder_revenge_view");
        if (_static_label_ex != null)
            _static_label_ex.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_plunder_ex");
    }
	
    // Update is called once per frame
    void Update()
    {
        // The rank view uses its own camera and slot list, so history recycling is paused there.
        if (curTable == HistoryTab.kRank ) return;
        
        // Downward recycling runs when entries exist beyond the built window and the camera has
        // been dragged to y -300 or lower. The top slot is destroyed and the next entry is
        // appended.
        if (_curLastSlot < _listSize)
        {            
            if (_draggableCamera.transform.localPosition.y <= -300f)
            {
                // Moving the camera up by one slot height offsets the layout shift below, so the
                // visible rows stay put. Example: from y -300 the camera goes to -135, which is
                // still under the -130 threshold, so the upward check in the same frame does not
                // undo it.
                _draggableCamera.transform.localPosition = new Vector3(10000, _draggableCamera.transform.localPosition.y + slotHeight, 0);
                Destroy(_list[0].gameObject);
                _list.RemoveAt(0);
                // The start and end of the window both advance by one, which keeps the window the
                // same size.
                _curStartSlot ++;
                GameObject obj = NGUITools.AddChild(_listObj, _slotRes);
                TownBattleDefenceSlotUI prefab = obj.GetComponent<TownBattleDefenceSlotUI>();
                prefab.SetSlot(_s2c_history.history_list[_curLastSlot], _s2c_history.is_attack);
                _list.Add(prefab);
                _curLastSlot++;
                                
                // Slots are re-laid out top-down at 0, -165, -330 and so on, because their indices
                // shifted.
                for (int i = 0; i < _list.Count; i++)
                    _list[i].transform.localPosition = new Vector3(0, (i * -slotHeight), 0);
            }
        }
        
        // Upward recycling mirrors this when the window does not start at entry 0 and the camera
        // is at y -130 or higher. The last slot is dropped and the entry just before the window is
        // inserted at the top.
        if (_curStartSlot > 0)
        {
            if (_draggableCamera.transform.localPosition.y >= -130f)
            {
                // Example: from -130 the camera goes to -295, which is above the -300 trigger, so
                // the two branches do not fire back and forth.
                _draggableCamera.transform.localPosition = new Vector3(10000, _draggableCamera.transform.localPosition.y - slotHeight, 0);
                Destroy(_list[_list.Count - 1].gameObject);
                _list.RemoveAt(_list.Count - 1);          
                _curLastSlot--;
                // Decrementing first makes _curStartSlot the index of the entry being inserted.
                _curStartSlot--;
                GameObject obj = NGUITools.AddChild(_listObj, _slotRes);
                TownBattleDefenceSlotUI prefab = obj.GetComponent<TownBattleDefenceSlotUI>();
                prefab.SetSlot(_s2c_history.history_list[_curStartSlot], _s2c_history.is_attack);
                _list.Insert(0, prefab);               
                        
                for (int i = 0; i < _list.Count; i++)
                    _list[i].transform.localPosition = new Vector3(0, (i * -slotHeight), 0);
            }
        }
    }

    /// <summary>
    /// Clears the current history slots and selects the toggle at index 2, which OnTabChanged maps
    /// to kRank, so the panel opens on the ranking view. _isShowStep marks that the next UpdateUI
    /// follows a Show.
    /// </summary>
    public void Show()
    {
        _isShowStep = true;
        gameObject.SetActive(true);
        // 바로 갱신
        for (int i = 0; i < _list.Count; i++)
            Destroy(_list[i].gameObject);
        _list.Clear();
        _historyTab[2].value = true;
        OnTabChanged();
    }

    public void UpdateUI()
    {
        // Hides the overlay, swaps from the rank camera to the history camera, destroys the old
        // slots and builds the first window from TownInfo.TownBattleHistory.
        ConnectUI.Instance.Hide();
        if( _rankListDraggableCamera != null
           && _rankListDraggableCamera.gameObject.activeSelf == true)
            _rankListDraggableCamera.gameObject.SetActive(false);
        if (_draggableCamera != null
        && _draggableCamera.gameObject.activeSelf == false)
            _draggableCamera.gameObject.SetActive(true);

        if (_isShowStep)
        {
            _isShowStep = false;
            if(TownInfo.Instance.TownBattleHistory.is_attack == false)
            {
            }
        }

        //  기존에 데이타가 있을 경우 다 지우고 새로 생성
        for (int i = 0; i < _list.Count; i++)
            Destroy(_list[i].gameObject);
        _list.Clear();

        //if newed table clear
        if (_listTable.transform.childCount > 0)
        {
            // Unity defers Destroy to the end of the frame, so the children and their indices stay
            // in place while this loop runs.
            for (int i = 0; i < _listTable.transform.childCount; ++i)
            {
                Destroy(_listTable.transform.GetComponentsInChildren<TownBattleDefenceSlotUI>()[i].gameObject);
            }
        }

        _s2c_history = TownInfo.Instance.TownBattleHistory;
        
        if (_s2c_history != null)
        {
            //방어전 일때 시간을 기준으로 정렬(오름차순)
            if (!_s2c_history.is_attack && _s2c_history.history_list != null && _s2c_history.history_list.Length > 1)
            {
                // Only defence history is re-sorted, oldest attacked_time_seconds first, and the
                // sort changes TownInfo's array in place. Attack history keeps the order it
                // arrived in.
                System.Array.Sort<TownBattleHistoryInfo>(_s2c_history.history_list, (x, y) =>
                {
                    return x.attacked_time_seconds.CompareTo(y.attacked_time_seconds);
                }
                );
            }
            
            _curStartSlot = 0;
            _curLastSlot = 0;
            
            // Builds MAXSLOT + 1 slots, or fewer for a short history. For example, 3 entries build
            // 3 slots and leave _curLastSlot at 3, equal to _listSize, so Update never recycles.
            // 20 entries build 6 slots and Update adds the rest as the list is dragged.
            int tmpCnt = MAXSLOT + 1;
            _listSize = _s2c_history.history_list.Length;
            
            if (tmpCnt > _listSize)
                tmpCnt = _listSize;
            
            for (int i = 0; i < tmpCnt; i++)
            {
                GameObject obj = NGUITools.AddChild(_listObj, _slotRes);
                TownBattleDefenceSlotUI prefab = obj.GetComponent<TownBattleDefenceSlotUI>();
                prefab.SetSlot(_s2c_history.history_list[i], _s2c_history.is_attack);
                _list.Add(prefab);
                _curLastSlot++;
            }
            
            // y -230 sits between the -300 and -130 recycle thresholds, so a fresh list does not
            // recycle at once. Every camera move keeps x at 10000.
            _draggableCamera.transform.localPosition = new Vector3(10000, -230f, 0);
            
            if (_s2c_history.history_list.Length == 0)
            {
                // The empty message text depends on whether the reply was attack or defence
                // history.
                _staticLabel_EmptyHistory.gameObject.SetActive(true);

                if (_s2c_history.is_attack)
                {
                    _staticLabel_EmptyHistory.text = InGameMessageTable.GetPropertyFromLanguage("TownBattleEmptyHistory.Attack");
                }
                else
                {
                    _staticLabel_EmptyHistory.text = InGameMessageTable.GetPropertyFromLanguage("TownBattleEmptyHistory.Defence");
                }
            }
            else
            {
                _staticLabel_EmptyHistory.gameObject.SetActive(false);
            }
            
            if (_listTable != null)
            { 
                // repositionNow asks the NGUI table to re-lay out its children on its next update.
                _listTable.repositionNow = true;
            }
        }
    }

    public void RankingUpdateUI()
    {
        // Swaps to the rank camera, destroys the old rank slots and creates one slot per reply
        // entry, up to kMaxRankSlot.
        ConnectUI.Instance.Hide();
        if (_draggableCamera != null
            && _draggableCamera.gameObject.activeSelf == true)
            _draggableCamera.gameObject.SetActive(false);
        if( _rankListDraggableCamera != null
           && _rankListDraggableCamera.gameObject.activeSelf == false)
            _rankListDraggableCamera.gameObject.SetActive(true);

        //  기존에 데이타가 있을 경우 다 지우고 새로 생성
        for (int i = 0; i < _rankSlotList.Count; i++)
            Destroy(_rankSlotList[i].gameObject);
        _rankSlotList.Clear();

        //  생성하기
        {
            GameObject rankSlot = null;
            for (int i = 0; i < kMaxRankSlot; i++)
            {
                // Stops at the reply length, so a null or short rank list creates fewer than 50
                // slots.
                if (TownInfo.Instance.RankListData.town_battle_rank_list == null
					|| i >= TownInfo.Instance.RankListData.town_battle_rank_list.Length)
                    break;

                rankSlot = NGUITools.AddChild(_rankListRoot, LinkObjects.Instance.RankSlotUI);
                if (rankSlot)
                {
                    RankSlotUI rankSlotUI = rankSlot.GetComponent<RankSlotUI>();
                    if (rankSlotUI)
                    {
                        // Slots get the rank camera, so dragging on them scrolls the rank list. A
                        // created object without RankSlotUI is not tracked.
                        rankSlotUI.SetDraggableCamera(_rankListDraggableCamera);
                        _rankSlotList.Add(rankSlotUI);
                    }
                }
            }
        }

        //  갱신
        int prevStartRankIndex = 0;
        if (TownInfo.Instance.RankListData.town_battle_rank_list != null
			&& TownInfo.Instance.RankListData.town_battle_rank_list.Length > 0)
        {
            prevStartRankIndex = _currentStartRankIndex;
            // The first entry's rank and the reply length become the page that OnTabChanged
            // requests next time.
            _currentStartRankIndex = TownInfo.Instance.RankListData.town_battle_rank_list[0].rank;
            _currentRankSize = TownInfo.Instance.RankListData.town_battle_rank_list.Length;
            for (int i = 0; i < _rankSlotList.Count; ++i)
            {
                // Slots beyond the reply length are hidden rather than destroyed.
                if (i >= _currentRankSize)
                {
                    _rankSlotList[i].gameObject.SetActive(false);
                    continue;
                }
                else
                {
                    _rankSlotList[i].SetPvpTeamRankSlot(TownInfo.Instance.RankListData.town_battle_rank_list[i]);
                    _rankSlotList[i].gameObject.SetActive(true);
                }
            }
        }

        if (_rankListTable != null)
            _rankListTable.repositionNow = true;

        // The empty-history label belongs to the history views, so it is hidden here.
        if (_staticLabel_EmptyHistory != null)
            _staticLabel_EmptyHistory.gameObject.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnTabChanged()
    {
        // Acts on the first toggle that is on, mapping index i to HistoryTab i + 1, then stops
        // scanning. Each branch sends that tab's request and hides the other view's camera. The
        // camera for the selected view is switched on by UpdateUI or RankingUpdateUI, not here.
        for (int i = 0; i < _historyTab.Length; ++i)
        {
            if (_historyTab[i].value)
            {
                curTable = (HistoryTab)(i + 1);


                switch (curTable)
                {
                    case HistoryTab.kAttack:
                        {
                            // true requests attack history. The viewport moves to the attack area
                            // and the defence-only group is hidden.
                            TownInfo.Instance.Send_C2S_Town_Battle_History(true);
                            if (_rankListDraggableCamera != null
                                && _rankListDraggableCamera.gameObject.activeSelf == true)
                                _rankListDraggableCamera.gameObject.SetActive(false);

                            if (_draggableCamera != null)
                            {
                                _draggableCamera.GetComponent<UIViewport>().topLeft = _attackView_LeftTop;
                                _draggableCamera.GetComponent<UIViewport>().bottomRight = _attackView_RightBottom;
                            }

                            if (_defenceUI_Group != null)
                                _defenceUI_Group.gameObject.SetActive(false);

                        }
                        break;
                    case HistoryTab.kDefence:
                        {
                            // Requests defence history and turns the revenge toggle off, so the
                            // new list starts unfiltered.
                            TownInfo.Instance.Send_C2S_Town_Battle_History(false);
                            if (_tgl_Revenge_Check != null)
                                _tgl_Revenge_Check.value = false;
                            if (_rankListDraggableCamera != null
                                && _rankListDraggableCamera.gameObject.activeSelf == true)
                                _rankListDraggableCamera.gameObject.SetActive(false);

                            if (_draggableCamera != null)
                            {
                                _draggableCamera.GetComponent<UIViewport>().topLeft = _defenceView_LeftTop;
                                _draggableCamera.GetComponent<UIViewport>().bottomRight = _defenceView_RightBottom;
                            }

                            if (_defenceUI_Group != null)
                                _defenceUI_Group.gameObject.SetActive(true);
                            
                        }
                        break;
                    case HistoryTab.kRank:
                        {
                            // Requests the rank page last recorded by RankingUpdateUI; at first
                            // this is ranks from 1 with a size of 50.
                            TownInfo.Instance.Send_C2S_Castle_Battle_Rank(_currentStartRankIndex, _currentRankSize);
                            if (_draggableCamera != null
                                && _draggableCamera.gameObject.activeSelf == true)
                                _draggableCamera.gameObject.SetActive(false);

                            if (_defenceUI_Group != null)
                                _defenceUI_Group.gameObject.SetActive(false);
                        }                        
                        break;
                }

                break;
            }
        }
    }

    public void OnClickRefreshHistory()
    {
        if (TownInfo.Instance != null)
        {
            // With the revenge toggle on, a refresh re-filters the history already held and does
            // not ask the server. Otherwise it requests defence history again.
            if (_tgl_Revenge_Check.value == true)
            {
                RefreshHistoryRevengeTarget();
            }
            else
            {
                TownInfo.Instance.Send_C2S_Town_Battle_History(false);

            }

        }
    }

    public void OnClickViewRevengeTarget()
    {
        if (_tgl_Revenge_Check != null)
        {
			
            // Resets the history camera to the start position, then either applies the revenge
            // filter or reloads the unfiltered defence history.
            _draggableCamera.transform.localPosition = new Vector3(10000, -230f, 0);

            if (_tgl_Revenge_Check.value == true)
            {
                RefreshHistoryRevengeTarget();
            }
            else
            {
                TownInfo.Instance.Send_C2S_Town_Battle_History(false);
            }

         }
    }

    /// <summary>
    /// The filter goes through the whole history, not only the slots built. It keeps entries where
    /// is_connect and isRevenged are both 0.
    /// </summary>
    public void RefreshHistoryRevengeTarget()
    {
   
        // _s2c_history may already be a filtered copy, but running the filter again on it gives
        // the same entries.
        RevengeList.Clear();
        
        for (int i = 0; i < _s2c_history.history_list.Length; ++i)
        {
            if(_s2c_history.history_list[i].is_connect == 0  && _s2c_history.history_list[i].isRevenged == 0 )
				RevengeList.Add(_s2c_history.history_list[i]);
        }

        // The old slots and the window counters are reset before the filtered list is built.
        for (int i = 0; i < _list.Count; i++)
            Destroy(_list[i].gameObject);
        _list.Clear();
        _curStartSlot = 0;
        _curLastSlot = 0;
        _listSize = 0;

        if (RevengeList != null)
        {
            // If nothing passes the filter, no slots are built and _listSize stays 0. _s2c_history
            // keeps the unfiltered data, and the empty-history label is not changed.
            if (RevengeList.Count > 0)
            {
                _curStartSlot = 0;
                _curLastSlot = 0;

                int tmpCnt = MAXSLOT + 1;
                // _listSize is the filtered count, and the filtered entries stand in for the history
                // that Update reads when it scrolls past these slots.
                _listSize = RevengeList.Count;
                // The copy's is_attack stays at its default false, so slots that Update builds
                // while scrolling use defence mode like the ones below.
                _s2c_history = new S2C_Town_Battle_History { history_list = RevengeList.ToArray() };

                if (tmpCnt > _listSize)
                    tmpCnt = _listSize;

                for (int i = 0; i < tmpCnt; i++)
                {
                    GameObject obj = NGUITools.AddChild(_listObj, _slotRes);
                    TownBattleDefenceSlotUI prefab = obj.GetComponent<TownBattleDefenceSlotUI>();
                    // Slots are set up in defence mode (false) whatever tab was active.
                    prefab.SetSlot(RevengeList[i], false);
                    _list.Add(prefab);
                    _curLastSlot++;
                }
            
                 _draggableCamera.transform.localPosition = new Vector3(10000, -230f, 0);
        
                if (_listTable != null)
                {
                    _listTable.repositionNow = true;
                }

            }
        }
     }
}
