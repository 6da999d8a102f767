/*
 * Opens and closes the hero screen and routes it to one of several sub-screens, each a
 * HeroUIStateBase registered in Awake under a HeroUIConst.StateType key. Show picks a path from a
 * content type. Battle-preparation types turn every folder on and switch straight to their state.
 * Team-editing types turn folders off and run SendPacket, which refreshes hero and item
 * inventories from the server before switching to the team state. SwitchState hides the previous
 * state before showing the next, except that the equip state opens over it, and GetHeros serves
 * the refreshed inventory only once IsUpdate is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class HeroUIManager : MonoBehaviour
{
    /// <summary>
    /// Single live instance; Awake destroys the GameObject of any later copy so the first one
    /// stays.
    /// </summary>
    public static HeroUIManager Instance;

    /// <summary>
    /// State currently shown; SwitchState hides it before replacing it, and GetState finds its key
    /// by searching _stateDic.
    /// </summary>
    private HeroUIStateBase _activeState;
    private HeroInfo        _activeHero;

    /// <summary>
    /// Filled in InitStates; SwitchState and GetState(type) index it directly, so a key not
    /// registered there throws KeyNotFoundException.
    /// </summary>
    private Dictionary<HeroUIConst.StateType,HeroUIStateBase> _stateDic = new Dictionary<HeroUIConst.StateType,HeroUIStateBase>();

    /// <summary>
    /// Snapshot taken from HeroInven when SendPacket finishes; _isUpdate guards reads so GetHeros
    /// returns null while a refresh is pending.
    /// </summary>
    private CHeroInvenData  _heroInvenData;
    private bool            _isUpdate;
    
    // init used objects
    public GameObject[]     _initFolders;
    /// <summary>
    /// Searched by GameObject name in InitStates, and every entry is deactivated by
    /// ClearInitFolder.
    /// </summary>
    public GameObject[]     _initStates;

    /// <summary>
    /// Set by Show; the kHero branch calls the parameterless Show, which sets it back to kHero.
    /// </summary>
    public HeroUIConst.ContentType _contentType;

    public GameObject      _lightObj;

    public GameObject      _eventImageObj;

	/// <summary>
	/// Built lazily by GetExtendInvenData and kept until ClearExtendInvenData resets it.
	/// </summary>
	private StoreBaseTableData _extendInvenStoreData = null;

	/// <summary>
	/// Read from the global table in Awake.
	/// </summary>
	private int _maxTransLevel = 0;
	public int MaxTransLevel{ get{ return _maxTransLevel;}}
    
    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        InitStates();
        SetMaxTransLevel();
    }

    private void Start()
    {
    }

    private void OnEnable()
    {

    }

    /// <summary>
    /// Each name N maps enum member "k"+N to the component named "HeroUI"+N on _initFolders[0]; for
    /// example "StateMix" registers the HeroUIStateMix component under kStateMix. Enum.Parse throws
    /// if the enum lacks the member, and Dictionary.Add throws on a repeated key.
    /// </summary>
    private void InitStates()
    {
        string[] statesName = new string[]
        {
            "StateBegin",
            "StateInfo",
            "StateEquip",
            "StateMix",
            "StateUP",
            "StateRandomLv",
            "StateTeam",
            "StateAdv",
            "StatePvpTeam",
            "StatePvpArena",
            "StateTownBattle",
            "ShareList",
            "StateEvolution",
			"StateTransLevel",
			"StateGuildBattle",
        };
        
        foreach(string stateName in statesName)
        {
            HeroUIConst.StateType eStateType = (HeroUIConst.StateType)System.Enum.Parse(typeof(HeroUIConst.StateType),"k" + stateName);
            // The string overload of GetComponent returns null when no such component exists, so a
            // missing component is stored as a null entry and fails only when that state is
            // switched to.
            HeroUIStateBase stateBase = (HeroUIStateBase)_initFolders[0].GetComponent("HeroUI" + stateName);
            _stateDic.Add(eStateType,stateBase);
        }

        // for Team List Management
        GameObject obj = System.Array.Find(_initStates, data => data.name == "List(OFF)");
        if(obj != null) _stateDic.Add(HeroUIConst.StateType.kList,obj.GetComponent<HeroListUI_OLD>());

        obj = System.Array.Find(_initStates, data => data.name == "Team");
        if(obj != null) _stateDic.Add(HeroUIConst.StateType.kTeam,obj.GetComponent<HeroTeamUI>());
    }

    private void SetMaxTransLevel()
    {
		// The Note field holds the level cap; a zero or negative value falls back to 40.
		GlobalTableData rec = Table<GlobalTableData>.GetProperty("TranscendenceMaxHeroLevel");
		_maxTransLevel = rec.Note;
		if (_maxTransLevel <= 0)
		{
			_maxTransLevel = 40;
		}

	}

    /// <summary>
    /// Does nothing unless both hero and item inventories already exist; otherwise it opens the
    /// plain hero screen with no active hero and starts a fresh server refresh.
    /// </summary>
    public void Show()
    {
        if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null && ItemInven.Instance != null && ItemInven.Instance.ItemInvenData != null)
        {
            if( _eventImageObj && UserInfo.Instance)
            {
                // The event badge shows only while at least one event is active.
                _eventImageObj.SetActive( UserInfo.Instance.IsActiveEventCount()>0);
            }

            _contentType = HeroUIConst.ContentType.kHero;
            _activeHero = null;
            _lightObj.SetActive(true);


            gameObject.SetActive(true);
            // Folders and state objects stay hidden until SendPacket finishes and turns the
            // folders on.
            ClearInitFolder(false);

            // Stopping by the same string name cancels a refresh still polling, so the restart
            // leaves one SendPacket running.
            StopCoroutine ("SendPacket");
            StartCoroutine ("SendPacket");
        }
    }


    /// <summary>
    /// Same inventory precondition as Show(), and kUnknown is ignored. Direct types (kAdv,
    /// kPvpTeam, kPvpArena and the town battle types) show folders and switch state at once; team
    /// and placement types hide folders and refresh through SendPacket, which ends on the team
    /// state.
    /// </summary>
    public void Show(HeroUIConst.ContentType contentType)
    {
        if (HeroInven.Instance != null && HeroInven.Instance.HeroInvenData != null && ItemInven.Instance != null && ItemInven.Instance.ItemInvenData != null && contentType != HeroUIConst.ContentType.kUnknown)
        {
            _contentType = contentType;
            _lightObj.SetActive(true);

            switch(contentType)
            {
                case HeroUIConst.ContentType.kHero:
                    Show();
                    break;
                
                case HeroUIConst.ContentType.kAdv:
                    _activeHero = null;
                    gameObject.SetActive(true);
                    ClearInitFolder(true);
                    SwitchState(HeroUIConst.StateType.kStateAdv);
                    break;
                
                case HeroUIConst.ContentType.kAdvTeam:
                    _contentType = HeroUIConst.ContentType.kAdvTeam;
                    _activeHero = null;
                    _lightObj.SetActive(true);

                    gameObject.SetActive(true);
                    ClearInitFolder(false);
                    StopCoroutine ("SendPacket");
                    StartCoroutine ("SendPacket");
                    break;
                
                case HeroUIConst.ContentType.kPvpTeam:
                    _activeHero = null;
                    gameObject.SetActive(true);
                    ClearInitFolder(true);
                    SwitchState(HeroUIConst.StateType.kStatePvpTeam);
                    break;
                
                case HeroUIConst.ContentType.kPvpTeamTeam:
                    _contentType = HeroUIConst.ContentType.kPvpTeamTeam;
                    _activeHero = null;
                    _lightObj.SetActive(true);

                    gameObject.SetActive(true);
                    ClearInitFolder(false);
                    StopCoroutine ("SendPacket");
                    StartCoroutine ("SendPacket");
                    break;
                
                case HeroUIConst.ContentType.kPvpArena:
                    _activeHero = null;
                    gameObject.SetActive(true);
                    ClearInitFolder(true);
                    SwitchState(HeroUIConst.StateType.kStatePvpArena);
                    break;
                
                case HeroUIConst.ContentType.kPvpArenaTeam:
                    _contentType = HeroUIConst.ContentType.kPvpArenaTeam;
                    _activeHero = null;
                    _lightObj.SetActive(true);

                    gameObject.SetActive(true);
                    ClearInitFolder(false);
                    StopCoroutine ("SendPacket");
                    StartCoroutine ("SendPacket");
                    break;
                
                case HeroUIConst.ContentType.kTownBattle:
                    _activeHero = null;
                    // Town battle screens run with the light object off, reversing the
                    // SetActive(true) above.
                    _lightObj.SetActive(false);
                    gameObject.SetActive(true);
                    ClearInitFolder(true);
                    SwitchState(HeroUIConst.StateType.kStateTownBattle);
                    break;
                // Daily and revenge variants open the same state as kTownBattle.
                case HeroUIConst.ContentType.kTownBattleDaily:
                case HeroUIConst.ContentType.kTownBattleRevenge:
                    _activeHero = null;
                    _lightObj.SetActive(false);
                    gameObject.SetActive(true);
                    ClearInitFolder(true);
                    SwitchState(HeroUIConst.StateType.kStateTownBattle);
                    break;
                
                case HeroUIConst.ContentType.kTownBattleTeam:
                _contentType = HeroUIConst.ContentType.kTownBattleTeam;
                    _activeHero = null;
                    _lightObj.SetActive(true);

                    gameObject.SetActive(true);
                    ClearInitFolder(false);
                    StopCoroutine ("SendPacket");
                    StartCoroutine ("SendPacket");
                    break;

                // Opens the equip state on the first hero of the selected party:
                // party[selectPartyNumber][0] is that hero's id, looked up in InfoLists. If the
                // lookup fails, folders are on but no state is switched to.
                case HeroUIConst.ContentType.kTownEquip:
                    HeroInfo data = null;

                    gameObject.SetActive(true);
                    ClearInitFolder(true);

                    if(HeroInven.Instance !=null)
                    {
                        CHeroInvenData heroInvenData = HeroInven.Instance.HeroInvenData;
                        HeroInven.Instance.InfoLists.TryGetValue(heroInvenData.party[heroInvenData.selectPartyNumber][0],out data);
                        if(data!=null)
                        {
                            _activeHero = data;
                            HeroInven.Instance.ActiveHero = data;
                            SwitchState(HeroUIConst.StateType.kStateEquip);
                            
                            if(HeroUIEquipList.Instance !=null)
                            {
                                HeroUIEquipList.Instance._equipListState = -1;
                            }
                        }
                    }
                    break;
                case HeroUIConst.ContentType.kPlaceHeroObject:
                case HeroUIConst.ContentType.kPlaceHeroCastle:
                    _contentType = contentType;
                    _activeHero = null;

                    _lightObj.SetActive(true);
                    gameObject.SetActive(true);
                    ClearInitFolder(false);
                    StopCoroutine ("SendPacket");
                    StartCoroutine ("SendPacket");
                    break;

                // Makes the selected party's first hero active, as kTownEquip does, but switches
                // to no state; closing an open achievement window is its only other effect.
                case HeroUIConst.ContentType.kHeroMixSelect:
                    HeroInfo heroMixMainData = null;
                    
                    gameObject.SetActive(true);
                    ClearInitFolder(true);
                    if(HeroInven.Instance !=null)
                    {
                        CHeroInvenData heroInvenData = HeroInven.Instance.HeroInvenData;
                        HeroInven.Instance.InfoLists.TryGetValue(heroInvenData.party[heroInvenData.selectPartyNumber][0],out heroMixMainData);
                        if(heroMixMainData != null)
                        {
                            _activeHero = heroMixMainData;
                            HeroInven.Instance.ActiveHero = heroMixMainData;
                        }
                    }
                    if (AchievementUI.Instance != null && AchievementUI.Instance.gameObject.activeSelf == true)
                    {
                        AchievementUI.Instance.Hide();
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Hides the hero background first, then this object; each step is skipped when already
    /// inactive.
    /// </summary>
    public void Hide()
    {
        if(HeroBG.Instance != null && HeroBG.Instance.gameObject.activeSelf == true)
        {
            HeroBG.Instance.Hide();
        }
        if(gameObject.activeSelf==true) 
        {
            gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Sets every folder's active flag to on; state objects in _initStates are deactivated in
    /// either case.
    /// </summary>
    private void ClearInitFolder (bool on)
    {
        // On
        if(on)
        {
            for(int i =0; i< _initFolders.Length; i++)
            {
                _initFolders[i].SetActive(true);
            }
        }
        // Off
        else
        {
            for(int i =0; i< _initFolders.Length; i++)
            {
                _initFolders[i].SetActive(false);
            }
        }

        for(int i =0; i< _initStates.Length; i++)
        {
            _initStates[i].SetActive(false);
        }
    }

    /// <summary>
    /// The target must be registered in _stateDic. Folder 0 holds the state components, so it is
    /// activated first. The previous state is hidden unless it is the same object or the target is
    /// kStateEquip, which opens on top of the previous one.
    /// </summary>
    public void SwitchState(HeroUIConst.StateType newState)
    {
        // turn _initFolders[0] on if it is off
        if(_initFolders[0] != null && _initFolders[0].activeSelf == false)
        {
            NGUITools.SetActiveSelf(_initFolders[0],true);
        }
        if(_activeState !=null && newState != HeroUIConst.StateType.kStateEquip && _activeState != _stateDic[newState])
        {
            _activeState.Hide();
        }

        _activeState = _stateDic[newState];
        _activeState.Show();
    }

    /// <summary>
    /// Runs from Show after folders are hidden. When logged in it requests both inventories and
    /// polls every 0.1 seconds until both report updated, then caches the hero data and raises
    /// IsUpdate. When not logged in it closes this screen and the main lobby, loads the town lobby
    /// and shows a connection message.
    /// </summary>
    IEnumerator SendPacket()
    {
        if(ClientSocket.Instance._IsLogin == true)
        {
            // Cleared before sending so GetHeros returns null during the wait.
            _isUpdate = false;
            HeroInven.Instance.Send_C2S_Hero_Inven();
            ItemInven.Instance.Send_C2S_Item_Inven();
            
            // The wait ends only when both inventories report updated, so the team view opens
            // with current hero and item data.
            while(!HeroInven.Instance.IsUpdate || !ItemInven.Instance.IsUpdate)
            {
                yield return new WaitForSeconds(0.1f);
            }
            _heroInvenData = HeroInven.Instance.HeroInvenData;
            _isUpdate = true;
        }
        else
        {
            Hide();
            MainLobbyUI.Instance.Hide();
            TownInfo.Instance.LoadTownLobby();

            string message = InGameSystemMessage.GetPropertyFromLanguage("CantConnect");
            MessageBoxUI.Instance.PushMessageBox(message);

            yield return false;
        }

        // Folders are shown only after the data step.
        ClearInitFolder(true);

        // The team state opens unless the town's hero background object exists and is inactive in
        // the hierarchy; with no TownPositionInfo at all it still opens.
        if(TownPositionInfo.Instance != null && TownPositionInfo.Instance.HeroBGObj != null && TownPositionInfo.Instance.HeroBGObj.activeInHierarchy == false)
        {}
        else
        {
            HeroBG.Instance.Show();
            SwitchState(HeroUIConst.StateType.kTeam);
        }

        yield return true;
    }

    /// <summary>
    /// Reverse lookup: scans _stateDic for the entry whose value is the active state object and
    /// returns its key, or Unknown when there is no active state.
    /// </summary>
    public HeroUIConst.StateType GetState()
    {
        if(_activeState !=null && _stateDic !=null)
        {
            HeroUIConst.StateType type = _stateDic.FirstOrDefault(x=>x.Value == _activeState).Key;
            if(type != HeroUIConst.StateType.Unknown)
            {
                return type;
            }
        }

        return HeroUIConst.StateType.Unknown;
    }

    /// <summary>
    /// Direct lookup; throws KeyNotFoundException for a type not registered in InitStates and
    /// returns null only for Unknown.
    /// </summary>
    public HeroUIStateBase GetState(HeroUIConst.StateType type)
    {
        if(type != HeroUIConst.StateType.Unknown)
        {
            return _stateDic[type];
        }

        return null;
    }
    
    /// <summary>
    /// Yields the hero array from the last completed SendPacket refresh, or null before one has
    /// completed and while one is in progress.
    /// </summary>
    public void GetHeros(out HeroInfo[] heroDatas)
    {
        if(_heroInvenData != null && IsUpdate == true )
        {
            heroDatas = _heroInvenData.hero;
        }
        else
        {
            heroDatas = null;
        }

    }

    public bool IsUpdate
    {
        get
        {
            return _isUpdate;
        }
    }

    /// <summary>
    /// Store ID is the table's base ID plus the current extension grade, so base 500 with grade 2
    /// looks up record 502. A failed lookup leaves the cache null and is retried next call; a
    /// success is kept, so after the grade changes the old record is returned until
    /// ClearExtendInvenData runs.
    /// </summary>
    public StoreBaseTableData GetExtendInvenData()
    {
        if(_extendInvenStoreData == null)
        {
            GlobalTableData rec = Table<GlobalTableData>.GetProperty("ExtendInventoryItemID");

            if (rec != null)
            {
                int nStoreID = rec.Note;
                // A zero or negative base ID means no store record is looked up.
                if (0 < nStoreID)
                {
                    nStoreID = nStoreID + ItemInven.Instance.ExtendInventoryGrade;
                    StoreBaseTableData storeRec = Table<StoreAOSTableData>.GetProperty(nStoreID);
                    if (storeRec != null)
                    {
                        _extendInvenStoreData = storeRec;
                    }
                }
            }
        }

        return _extendInvenStoreData;
    }

    public void ClearExtendInvenData()
    {
        _extendInvenStoreData = null;
    }
}
