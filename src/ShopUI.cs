/*
 * Runs the shop screen as one shared instance. Send_Shop_Info asks the server for shop data, and
 * Recv_Shop_Info stores the reply in _prShopUI and calls Show, which picks a tab through
 * SwitchState; SwitchState fills a reusable pool of slot objects from store table rows whose
 * Tab_Pos equals the tab index, then adds event, cooldown and buy-count data from that reply. A
 * product click goes through OnClickProduct, which checks the player's balance and opens a
 * confirmation box whose button calls a method of this class by name, and that leads to a purchase
 * request. SetDataShopPurchase handles purchase replies and hands the reward display to CommonUI
 * with UnDisplayCharacterModel as the close callback, which restores the list and asks for fresh
 * shop data. _activeProductData links a click to its reply, and _isUpdate stays false while a
 * request is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopUI : MonoBehaviour
{    
    /// <summary>
    /// Set by the first Awake to run. Other classes and this one reach the shop through it, for
    /// example Send_Shop_Info writes Instance._isGachaState.
    /// </summary>
    static public ShopUI Instance;

    /// <summary>
    /// Tab states of ShopUI
    /// </summary>    
    public enum LocalState
    {
        /// <summary>
        /// The values form two ranges. kMain and kGacha are screen stages handled by SwitchStage,
        /// where index = value - kMain, so kMain gives stage 0 and kGacha gives stage 1.
        /// kDraw..kCastleMaterial are tabs, where index = value - kDraw, giving 0..8. That tab
        /// index is used for _toggles, _staticLabels, _tab_Event_Sprites and the Tab_Pos column of
        /// the store table.
        /// </summary>
        kUnknown = 0,
        kMain,
        kGacha,
        kClose,

        kDraw = 10, //Localize_Key: Text_Tab1_ShopUI_Draw
        kGem = 11, //Localize_Key: Text_Tab3_ShopUI_Gem
        kGold = 12, //Localize_Key: Text_Tab2_ShopUI_Gold
        kKey = 13, //Localize_Key: Text_Tab4_ShopUI_Key
        kCastleKey = 14, //Localize_Key: Text_Tab5_ShopUI_CastleKey
        kPvpTeamKey = 15, //Localize_Key: Text_Tab6_ShopUI_PvpTeamKey
        kPvpArenaKey = 16, //Localize_Key: Text_Tab7_ShopUI_PvpArenaKey
        kCastleDefence = 17, //Localize_Key: Text_Tab8_ShopUI_CastleDefence
        kCastleMaterial = 18, //Localize_Key: Text_Tab9_ShopUI_CastleMaterial
    }
                
    /// <summary>
    /// SetDataShopPurchase casts the server's integer result to this enum, so each value must match
    /// the server's code. Results of 999 and above are handled before the cast.
    /// </summary>
    public enum PurchaseResult : int
    {
        kSuccess = 0,
        kNotEnoughMoney = 1,
        kEventOverDue = 2,
        kPurchaseFail = 3,
        kBuyCountOver = 4,
        kHeroInvenOver = 5,
        kUnique = 6,
        kCoolTime = 7,
        kHacking = 8,
        kMonthLimitTime = 9,
        kItemInvenOver = 10,
        kLevelLimit = 11,
        kNotSeasonGacha = 12,
    }

    public enum PurchaseEventType : int
    {
        kNormal = 0,
        kFirst = 1,
        kLoad = 2,
        kMonth = 3,
    }

    /// <summary>
    /// State of ShopUI
    /// </summary>
    LocalState _state = LocalState.kUnknown;

    /// <summary>
    /// Written by SwitchState, both for the Draw tab and for the other tabs. Before any tab has
    /// been opened it reads kUnknown.
    /// </summary>
    public LocalState State
    {
        get
        {
            return _state;
        }
    }

    /// <summary>
    /// Pending-request flag. Every Send_* method here clears it, and the matching Recv_* method
    /// sets it once the reply arrives. WaitOnClickTab polls it.
    /// </summary>
    public bool IsUpdate
    {
        get
        {
            return _isUpdate;
        }
    }


    /// <summary>
    /// Main title text of ShopUI
    /// </summary>
    public UILabel _Txt_ShopTitle = null;

    /// <summary>
    /// Localized text for tab names
    /// </summary>
    public UILabel[] _staticLabels = null;
    /// <summary>
    /// Filled in step with _staticLabels at the same index inside Localization. So for every
    /// non-null entry of _staticLabels, a label at the same index must exist here.
    /// </summary>
    public UILabel[] _staticTabLabels = null;

    /// <summary>
    /// Two stage with DirectX effect
    /// - stages[0]: select one of ShopGachaPanelUI listed in the inspector of Unity
    /// </summary>
    public GameObject[] _stages = null;

    /// <summary>
    /// Tab toggle buttons
    /// - toggles[0]: tab_Draw of ShopUI
    /// - toggles[1]: tab_Gem of ShopUI
    /// - toggles[2]: tab_Gold of ShopUI
    /// - toggles[3]: tab_Key of ShopUI
    /// - toggles[4]: tab_CastleKey of ShopUI
    /// - toggles[5]: tab_PvpTeamKey of ShopUI
    /// - toggles[6]: tab_PvpArenaKey of ShopUI
    /// - toggles[7]: tab_CastleDefence of ShopUI
    /// - toggles[8]: tab_CastleMaterial of ShopUI
    /// </summary>    
    public UIToggle[] _toggles = null;

    /// <summary>
    /// Panel which shows purchase of gacha
    /// </summary>    
    public ShopGachaPanelUI _shopGachaPanelUI = null;

    /// <summary>
    /// Flag which indicates if shop server information is progressed
    /// </summary>
    bool _isUpdate = false;

    /// <summary>
    /// Table object to show the product list of each tab
    /// </summary>
    public UITable _slotRoot = null;

    /// <summary>
    /// Prefab object to be instantiated on the _slotRoot object
    /// </summary>
    public UnityEngine.GameObject _slotPrefab = null;

    /// <summary>
    /// Movement control of _slotRoot object
    /// </summary>
    public SpringPosition _springPosition = null;

    /// <summary>
    /// Camera object captures the panels in the _slotRoot as the one image
    /// </summary>
    public UIDraggableCamera _draggableCamera = null;

    /// <summary>
    /// List of the panel objects in the _slotRoot to show every products
    /// </summary>
    public List<GameObject> _slotObjList = new List<GameObject>();

    /// <summary>
    /// List of the products to be listed in _slotRoot for _android
    /// </summary>
    public List<StoreAOSTableData> _slotAosDataList = new List<StoreAOSTableData>();


    /// <summary>
    /// List of the products to be listed in _slotRoot for _ios
    /// </summary>
    public List<StoreIOSTableData> _slotIosDataList = new List<StoreIOSTableData>();

    /// <summary>
    /// Product data which user selected
    /// </summary>
    public StoreBaseTableData _activeProductData = new StoreBaseTableData();

    /// <summary>
    /// Packet data instance to receive information about all shops
    /// </summary>
    public S2C_ShopUI _prShopUI = null;

    /// <summary>
    /// Packet data instance to receive purchase information of the product
    /// </summary>
    public S2C_ShopUI_Purchase _prShopUIPurchase = null;

    /// <summary>
    /// Last reply to a gift send. Recv_ShopUI_Present sets it and reads result from it.
    /// </summary>
    private S2C_ShopUI_Present _prShopUIPresent;
    /// <summary>
    /// Last reply to a nickname search. Recv_ShopUI_FriendFind sets it; its friend_data feeds
    /// OnClickSendPresent.
    /// </summary>
    private S2C_FriendFind _prShopUISearchFriend;

    /// <summary>
    /// List of product data which respect to the items which purchased in previous time and cannot buy again immediately
    /// </summary>
    public Dictionary<int, int> _buyCoolTimeItem = new Dictionary<int, int>();

    /// <summary>
    /// Keyed by product ID. When a purchase fails with kCoolTime, the value is passed to
    /// GameUtil.GetTimeString for the message. A product without an entry gets a plain "err" box
    /// instead.
    /// </summary>
    public Dictionary<int, int> _productRealCoolTime = new Dictionary<int, int>();

    public UISprite _background;
    public UISprite _sprite_shopHeroImage;
    /// <summary>
    /// No code in this class reads or writes it.
    /// </summary>
    float _backgroundAlpha = 0f;

    public UILabel _lblGoldCount;
    public UILabel _lblGemCount;
    public UILabel _lblPointCount;
    public UILabel _lblVipCount;
    public UISprite[] _tab_Event_Sprites;
    /// <summary>
    /// While true, each Show runs Localization and links the drag camera's viewport to the lobby
    /// camera. WaitOnClickTab sets it false.
    /// </summary>
    bool _isFirstShow = true;

    /// <summary>
    /// SwitchState resets it to false before building a tab. SetupSlotObject passes it to every
    /// slot's Setup.
    /// </summary>
    bool _isEventStore = false;
    public UIButton _btnTopInfo;

    /// <summary>
    /// The tab Show reopens when it is not in gacha mode; it starts at kGem. SwitchState updates it
    /// for kGem..kCastleMaterial but not for kDraw. Send_Shop_Info also sets it when given a state
    /// other than kUnknown.
    /// </summary>
    LocalState _last_state = LocalState.kGem;
    /// <summary>
    /// CheckMonthPackage rebuilds these four fields from the item inventory each time Show runs.
    /// PrcMonthPackageBuy reads the two item references.
    /// </summary>
    public bool _isBuyMonthPackage = false;
    public ItemInfo _tempMonthPackageItem = null;
    public bool _isBuyMonthPackage2 = false;
    public ItemInfo _tempMonthPackageItem2 = null;

    /// <summary>
    /// Another screen can put an object here before opening the shop. Show hides it; Hide turns it
    /// back on and clears the reference, so a second Hide leaves it alone.
    /// </summary>
    public GameObject _saveActiveObject = null;

    public bool _isGachaState = false;  // Need to call this process after request the data completely and before call CommonUI

    /// <summary>
    /// itemType, priceItemIcon and priceItemCount are scratch values. OnClickProduct fills them and
    /// passes them on to ConfirmPopup.
    /// </summary>
    ItemTypeEnum itemType;
    string priceItemIcon = string.Empty;
    string priceItemCount = string.Empty;
    bool _showEventPopup = false;
    /// <summary>
    /// Friend picked for a gift. OnClickSendPresent sets it, and Send_ShopUI_Present only sends
    /// when it is non-null.
    /// </summary>
    FriendInfo sendFriendInfo = null;

    /// <summary>
    /// If an instance already exists, the newcomer destroys its own GameObject and returns before
    /// registering. So the packet handlers below belong to the first instance only and are
    /// registered once.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        Instance = this;

        // Maps each server packet type to its receive method. Without these lines, replies to the
        // Send_* requests would never reach this class.
        PacketManager.Instance.AddPacket(PacketType.Shop_Info, Recv_Shop_Info);
        PacketManager.Instance.AddPacket(PacketType.Shop_Purchase, Recv_ShopUI_Purchase);
        PacketManager.Instance.AddPacket(PacketType.Shop_Present, Recv_ShopUI_Present);
        PacketManager.Instance.AddPacket(PacketType.Event_Purchase, Recv_ShopUI_EventPurchase);
    }


    private void OnEnable()
    {
        IsOpenEventShop();
    }

    /// <summary>
    /// When the app resumes (pauseStatus false), shop data is requested again with the current
    /// gacha flag. kUnknown keeps _last_state, so the reply reopens the same tab through
    /// Recv_Shop_Info and Show.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            Send_Shop_Info(_isGachaState, LocalState.kUnknown);
        }
    }

    /// <summary>
    /// Sets label i to the text of key i. Labels that are null, indexes past the key list, and
    /// lookups that return an empty string are skipped, so those labels keep their prefab text. It
    /// then hides every event badge; CheckEventData switches them back on afterwards.
    /// </summary>
    void Localization()
    {
        // The keys follow tab index order (state - kDraw): Draw 0, Gem 1, Gold 2. That is why the
        // Tab3 key comes before the Tab2 key.
        string[] localStrings = { "Text_Tab1_ShopUI_Draw", "Text_Tab3_ShopUI_Gem", "Text_Tab2_ShopUI_Gold"
                                , "Text_Tab4_ShopUI_Key", "Text_Tab5_ShopUI_CastleKey"
            , "Text_Tab6_ShopUI_PvpTeamKey", "Text_Tab7_ShopUI_PvpArenaKey", "Text_Tab8_ShopUI_CastleDefence", "Text_Tab9_ShopUI_CastleMaterial" };

        string localString = string.Empty;

        for (int i = 0; i < _staticLabels.Length; i++)
            if (_staticLabels[i] != null && i < localStrings.Length && !string.IsNullOrEmpty(localStrings[i]))
            {
                localString =  InGameMessageTable.GetPropertyFromLanguage(localStrings[i]);

                if (!string.IsNullOrEmpty(localString))
                {
                    _staticLabels[i].text = localString;
                    _staticTabLabels[i].text = localString;
                }
            }

        for(int i = 0; i < _tab_Event_Sprites.Length; ++i)
        {
            _tab_Event_Sprites[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Order of steps: one-time setup, screens that block or must yield to the shop, clearing the
    /// old purchase reply, event badges and package flags, then the tab and the stage.
    /// Recv_Shop_Info calls it once data has arrived, so CheckEventData and SwitchState can read
    /// _prShopUI.
    /// </summary>
    public void Show(bool isGacha = false)
    {        
        if (_isFirstShow)
        {
            Localization();
            _draggableCamera.GetComponent<UIViewport>().sourceCamera = MainLobbyUI.Instance._uiCameara1;
        }

        _isGachaState = isGacha;

        // _isGachaState has already been stored when this return happens, so a later Show or
        // Recv_Shop_Info still sees the requested mode even though nothing is opened now.
        if (LootedHistoryUI.Instance != null && LootedHistoryUI.Instance.gameObject.activeSelf)
            return;

        if (SomeoneUI.Instance != null && SomeoneUI.Instance.gameObject.activeSelf)
            SomeoneUI.Instance.gotoMailUI();

        if (GuardianUI.Instance != null && GuardianUI.Instance._characterPosition.activeInHierarchy)
            GuardianUI.Instance.GuardianCharacterSetAcive(false);

        // The shop's own object is activated before any tab is built, so the slot objects added
        // under _slotRoot appear in an active hierarchy.
        this.gameObject.SetActive(true);

        PrepareVariable();

        CheckEventData();
        CheckMonthPackage();

        // Gacha mode always opens the Draw tab. Otherwise the last chosen tab opens, for example
        // kGold after OnClickTopGoldButton.
        if (_isGachaState)
            SwitchState(LocalState.kDraw);
        else
            SwitchState(_last_state);

        if (TownObjectInfoUI.Instance != null && TownObjectInfoUI.Instance.gameObject.activeSelf)
        {
            TownObjectInfoUI.Instance.DummyObjSetActive(false);
        }            

        if (_saveActiveObject != null)
            _saveActiveObject.SetActive(false);        

        // isGacha true turns on stage 1 and shows the gacha panel. false turns on stage 0. In both
        // cases the other stages are turned off.
        SwitchStage(isGacha ? LocalState.kGacha : LocalState.kMain);
    }

    /// <summary>
    /// Undoes Show. It turns the two stages off by fixed index, so _stages needs at least two
    /// entries. It closes the present panel and brings back the guardian character and the saved
    /// object.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);

        _stages[0].SetActive(false);
        _stages[1].SetActive(false);

        if (ShopUIPresentPanel.Instance != null && ShopUIPresentPanel.Instance.gameObject.activeSelf)
            ShopUIPresentPanel.Instance.gameObject.SetActive(false);

        if (GuardianUI.Instance != null && GuardianUI.Instance._characterPosition.activeSelf == false)
            GuardianUI.Instance.GuardianCharacterSetAcive(true);        

        if (_saveActiveObject != null)
        {
            _saveActiveObject.SetActive(true);
            _saveActiveObject = null;
        }
    }

    /// <summary>
    /// Picks the screen to return to. The else-if chain is checked top to bottom and the first
    /// active screen wins, so the order decides priority: the achievement screen comes before the
    /// main lobby, and the main lobby before the castle screens. When none match, the top bar
    /// returns to the main lobby state. Hide runs at the end in every case.
    /// </summary>
    public void HideBeforeCheck()
    {
        if ((AchievementUI.Instance != null) && (AchievementUI.Instance.gameObject.activeSelf))
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kAchievementUI);
        
        else if ((MainLobbyUI.Instance != null) && (MainLobbyUI.Instance.gameObject.activeSelf))
        {
            // Lobby case. Once the tutorial is cleared or missing, a pending daily reward is shown
            // first. Otherwise, if no SomeoneUI is enabled and the top bar is in the lobby state,
            // new-sign data is requested.
            if (TutorialUI.Instance == null || TutorialUI.Instance.IsClearTutorial() == true )
            {
                if (DailyRewardUI.Instance != null)
                    DailyRewardUI.Instance.Show();
                else if (SomeoneUI.Instance == null || SomeoneUI.Instance.IsEnable == false)
                {
                    if (TopInfoUI.Instance && TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kMainLobbyUI)
                    {
                        MainLobbyUI.Instance.Send_C2S_Lobby_NewSign();
                    }
                }
            }
        }
        else if (GuildMakeUI.Instance != null && GuildMakeUI.Instance.GuildMakeState == GuildMakeUI.GuildMakeType.kDispatch)
        {
            GuildMakeUI.Instance.RefreshDispatchHeroList();
        }
        else if (GuildSupportUI.Instance != null && GuildSupportUI.Instance.gameObject.activeSelf)
        {
            GuildSupportUI.Instance.Show(GuildSupportUI.ShowFromEnum.kGuildSupportUI);
        }
        else if (QuestLobbyUI.Instance != null && QuestLobbyUI.Instance.gameObject.activeInHierarchy)
        {
            QuestLobbyUI.Instance.Show();
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kQuestLobby);
        }
        else if (MailUI.Instance != null && MailUI.Instance.gameObject.activeInHierarchy)
        {
            MailUI.Instance.Show();
        }
        else if(TownObjectInfoUI.Instance.gameObject.activeSelf)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownObjectInfo);
            TownObjectInfoUI.Instance.UpdateTopInfo();
            TownObjectInfoUI.Instance.DummyObjSetActive(true);
            TownObjectInfoUI.Instance.UpdateUI();
        }
        else if(TownGateInfoUI.Instance.gameObject.activeSelf)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownObjectInfo);
            TownGateInfoUI.Instance.UpdateUI();
        }
        else if (FriendUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kFriendUI);
        }
        else if (CostumeUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCostumeListUI);
        }
        else if (FormationManageUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kFormationManageUI);
        }
        else if (PvpModeUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpMode);
        }
        else if (PvpTeamUI.Instance.gameObject.activeInHierarchy)
        {
            PvpTeamManager.Instance.Send_C2S_PvpInfo();

            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpTeam);
        }
        else if (PvpArenaUI.Instance.gameObject.activeInHierarchy)
        {
            PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Info();

            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kPvpArena);
        }
        else if (CastleLobbyUI.Instance.gameObject.activeSelf)
        {
            if (TownInfoUI.Instance.gameObject.activeSelf)
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownInfoUI);
            else if (GuardianUI.Instance.gameObject.activeSelf)
            {
                if ( GuardianUpgradeUI.Instance.gameObject.activeSelf)
                {
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuardianUpgrade);
                }
                else
                {
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuardianInfo);
                }
            }
            else if (ItemCreateUI.Instance.gameObject.activeSelf)
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kItemCreateUI);
            else if (ConstellationUI.Instance.gameObject.activeSelf)
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kConstellationUI);
            else if (GoblinCastleListUI.Instance.gameObject.activeSelf)
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGoblinCastleListUI);
            else if (GoblinCastleEnemyInfoUI.Instance.gameObject.activeSelf)
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGoblinCasltleEnemyInfoUI);
            else if (CastleBattleUI.Instance.gameObject.activeSelf)
            {
                if (CastleBattleEnemyInfoUI.Instance.gameObject.activeSelf)
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleEnemyInfoUI);
                else
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleBattleReadyUI);
            }
            else if (CastleMissionUI.Instance.gameObject.activeSelf)
            {
                if (CastleMissionEnemyInfoUI.Instance.gameObject.activeSelf)
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionEnemyInfoUI);
                else
                    TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionUI);
            }
            else
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
        }
        else if(SomeoneUI.Instance!=null && SomeoneUI.Instance._isGotoMail == true)
        {
            SomeoneUI.Instance.returnSomeOneUI();
        }
        else if (ManagementUI.Instance != null && (ManagementUI.ManageType.kUnknown != ManagementUI.Instance.CurrentManageType))
        {
            TopInfoUI.Instance.ChangeState(ManagementUI.Instance.CurrentManageUI.TopInfoData);

            if(ManagementPopupUI.Instance)
            {
                ManagementPopupUI.Instance.ShopToShow();
            }

            if (ManagementUI.Instance.CurrentManageUI != null)
                ManagementUI.Instance.CurrentManageUI.AfterShop();
        }
        else if (AdvReadyUI.Instance != null && AdvReadyUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdv);
            AdvReadyUI.Instance.Show(AdvReadyUI.Instance._stage_idx);
        }
        else if(HeroManageUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroManageUI);
        }
        else if (GuildMainUI.Instance != null && GuildMainUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildMainUI);
        }
        else if (ChallengeTowerSelectUI.Instance != null && ChallengeTowerSelectUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kChallengeTowerSelectUI);
            ChallengeTowerSelectUI.Instance._draggableCamera.gameObject.SetActive(true);
        }
        else if (ChallengeTowerUI.Instance != null && ChallengeTowerUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kChallengeTowerUI);
        }
        else if (BossRaidInfoUI.Instance != null && BossRaidInfoUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kBossRaidInfoUI);
        }
        else if (BossRaidReadyUI.Instance != null && BossRaidReadyUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kBossRaidReadyUI);
        }
        else if (BossRaidStore.Instance != null && BossRaidStore.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kBossRaidStoreUI);
        }
        else if (GoblinCastleEnemyInfoUI.Instance != null && GoblinCastleEnemyInfoUI.Instance.gameObject.activeInHierarchy)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGoblinCasltleEnemyInfoUI);
        }
        else if (PictureBookUI.Instance != null && PictureBookUI.Instance.gameObject.activeSelf)
        {
            PictureBookUI.Instance.Show();
            PictureBookUI.Instance._tabs[0].value = true;
            PictureBookUI.Instance.OnClickTab1();
        }
        else
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);

        Hide();
    }

    /// <summary>
    /// Drops the previous purchase reply. This keeps SetDataShopPurchase and the cooldown step in
    /// UnDisplayCharacterModel from acting on a reply from an earlier visit.
    /// </summary>
    void PrepareVariable()
    {
        if (_prShopUIPurchase != null)
            _prShopUIPurchase = null;

    }

    /// <summary>
    /// When the event is opened, the tab icon which has the event displayed to the users
    /// </summary>
    public void CheckEventData()
    {
        // For each event whose id is above 0, every store row with a matching ID switches on the
        // badge at that row's Tab_Pos. Example: an event for a row with Tab_Pos 2 lights badge 2,
        // the Gold tab. This method only turns badges on; Localization is what turns them off.
        if (_prShopUI != null && _prShopUI.normal_event != null && _prShopUI.normal_event.Length > 0)
        {

            for (int i = 0; i < _prShopUI.normal_event.Length; i++)
                if (_prShopUI.normal_event[i] != null && _prShopUI.normal_event[i].id > 0)
                {
                    for (int j = 0; j < Table<StoreAOSTableData>.DataList.Length; j++)
                        if (Table<StoreAOSTableData>.DataList[j].ID == _prShopUI.normal_event[i].id)
                            _tab_Event_Sprites[Table<StoreAOSTableData>.DataList[j].Tab_Pos].gameObject.SetActive(true);
                }
        }

        // Any of the four gacha-boost events lights badge 0. kDraw - kDraw is 0, the Draw tab.
        if(UserInfo.Instance.IsActiveEvent(EventID.kItemGachaUp) || UserInfo.Instance.IsActiveEvent(EventID.kHeroGachaUp) ||
           UserInfo.Instance.IsActiveEvent(EventID.kMeterielGachaUp) || UserInfo.Instance.IsActiveEvent(EventID.kTargetHeroGachaUp))
        {
            _tab_Event_Sprites[(int)LocalState.kDraw - (int)LocalState.kDraw].gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// kMain and kGacha turn on exactly one stage, index state - kMain, and turn every other stage
    /// off. kClose turns all stages off. Any other state changes nothing.
    /// </summary>
    public void SwitchStage(LocalState state)
    {
        switch (state)
        {
            case LocalState.kMain:
            case LocalState.kGacha:
                for (int i = 0; i < _stages.Length; ++i)
                    _stages[i].SetActive(i == (int)state - (int)LocalState.kMain);

                if (state == LocalState.kGacha)
                    _shopGachaPanelUI.Show();

                break;

            case LocalState.kClose:
                for (int i = 0; i < _stages.Length; ++i)
                    _stages[i].SetActive(false);

                break;

            default:
                break;
        }
    }
    
    /// <summary>
    /// Builds the page for a tab. Draw sets its title, filter and state, then only hides the pooled
    /// slots; it leaves _last_state and the toggle untouched. The other tabs also set the banner
    /// sprite, title, toggle and _last_state, then rebuild the slot list.
    /// </summary>
    public void SwitchState(LocalState state)
    {
        // Logic for draw tab
        if (state == LocalState.kDraw)
        {
            _Txt_ShopTitle.text = _staticLabels[(int)state - (int)LocalState.kDraw].text;

            if (BigSizeEventPopupUI.Instance != null)
                BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kShopDraw);

            _slotAosDataList.Clear();
            _isEventStore = false;

            // FindAll returns a new list, which replaces the one cleared above. Rows are chosen by
            // Tab_Pos equal to the tab index, here 0.
            _slotAosDataList = Table<StoreAOSTableData>.TableList.FindAll(data => data.Tab_Pos.Equals((int)state - (int)LocalState.kDraw));

            _state = state;
            ClearSlotObject();
        }



        // Logic for tab_Gem, tab_Gold, tab_Key, tab_CastleKey,
        // tab_PvpTeamKey, tab_PvpArenaKey, tab_CastleDefence, tab_CastleMaterial
        if (state >= LocalState.kGem && state <= LocalState.kCastleMaterial)
        {            
            // The banner sprite comes from the global table key "StoreTab_Pos" + index + "_Image".
            // For example, kGold gives index 2 and the key StoreTab_Pos2_Image.
            _sprite_shopHeroImage.spriteName = Table<GlobalTableData>.GetProperty("StoreTab_Pos" + ((int)state - (int)LocalState.kDraw) + "_Image").StringNote;
            _Txt_ShopTitle.text = _staticLabels[(int)state - (int)LocalState.kDraw].text;
            _last_state = state;
            _slotAosDataList.Clear();
            _isEventStore = false;
            // Setting the toggle from code keeps the tab strip matched with the page when the tab
            // was chosen by Show or by a top-bar button instead of a tap.
            _toggles[(int)state - (int)LocalState.kDraw].value = true;

            _slotAosDataList = Table<StoreAOSTableData>.TableList.FindAll(data => data.Tab_Pos.Equals((int)state - (int)LocalState.kDraw));

            _state = state;

            // Besides the gold-tab tap counted in OnClickTab3, entering the Gold tab always
            // requests its event popup.
            if (state == LocalState.kGold && BigSizeEventPopupUI.Instance != null)
                BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kShopGold);

            // All pooled slots are hidden first. The pool is then grown to the row count and the
            // first rows are filled and shown. With zero rows the tab stays empty.
            ClearSlotObject();
            int countData = _slotAosDataList.Count;
           

            if (countData > 0)
            {
                CreateSlotObject(countData);
                SetupSlotObject();
            }
        }
    }

    /// <summary>
    /// Slots are only deactivated, never destroyed. They stay in _slotObjList to be reused by the
    /// next tab.
    /// </summary>
    private void ClearSlotObject()
    {
        if (_slotObjList.Count > 0)
        {
            for (int i = 0; i < _slotObjList.Count; ++i)
            {
                _slotObjList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The pool only grows. Example: 4 pooled slots and 7 rows adds 3 new children under _slotRoot.
    /// With 3 rows nothing is added, and the unused slots stay hidden from ClearSlotObject.
    /// </summary>
    private void CreateSlotObject(int slotDataCnt)
    {
        if (slotDataCnt > 0 && _slotObjList != null)
        {
            int preSlotCnt = _slotObjList.Count;
            
            if (preSlotCnt < slotDataCnt)
            {
                for (int i = 0; i < (slotDataCnt - preSlotCnt); i++)
                {
                    _slotObjList.Add(NGUITools.AddChild(_slotRoot.gameObject, _slotPrefab));
                }
            }

        }
    }

    /// <summary>
    /// The steps run in a fixed order. Rows are bound to the first activeCount slots; event data is
    /// applied; those slots are shown; then cooldown and buy-count data follow. The last two only
    /// touch active slots, so they must run after activation. Hidden pooled slots may still hold
    /// rows from an earlier tab, and the activeSelf checks keep those rows from matching.
    /// </summary>
    private void SetupSlotObject()
    {
        if (_slotObjList != null)
        {
            int activeCount = _slotAosDataList.Count;
            int _slotCount = _slotObjList.Count;

            // The count check guarantees there is one slot per row. CreateSlotObject has already
            // grown the pool to at least activeCount.
            if (activeCount > 0 && _slotCount > 0 && activeCount <= _slotCount)
            {
                for (int i = 0; i < _slotCount; ++i)
                {
                    if (i < activeCount)
                        _slotObjList[i].GetComponent<ShopUIAosSlot>().Setup(_slotAosDataList[i], _draggableCamera, _isEventStore);
                }
            }

            // normal_event is never null here because Recv_Shop_Info replaces a null array with an
            // empty one. This loop matches by ID across all pooled slots, hidden ones included.
            if (_prShopUI.normal_event.Length > 0)
            {
                for (int i = 0; i < _prShopUI.normal_event.Length; ++i)
                {
                    for (int j = 0; j < _slotCount; ++j)
                    {
                        if (_slotObjList[j].GetComponent<ShopUIAosSlot>()._slotData.ID == _prShopUI.normal_event[i].id)
                        {
                            _slotObjList[j].GetComponent<ShopUIAosSlot>().SetupEventData(_prShopUI.normal_event[i]);
                        }
                    }
                }
            }

            if (activeCount > 0 && _slotCount > 0 && activeCount <= _slotCount)
            {
                for (int i = 0; i < _slotCount; ++i)
                {
                    if (i < activeCount)
                        _slotObjList[i].gameObject.SetActive(true);
                }
            }

            // A slot gets its cooldown together with its current buy count from override_datas.
            // GetOverrideBuyCount gives 0 when the product has no override entry.
            if (_prShopUI.cooltime_datas != null && _prShopUI.cooltime_datas.Length > 0)
            {
                for (int i = 0; i < _prShopUI.cooltime_datas.Length; ++i)
                {
                    for (int j = 0; j < _slotObjList.Count; ++j)
                    {
                        if (_slotObjList[j].GetComponent<ShopUIAosSlot>()._slotData.ID == _prShopUI.cooltime_datas[i].id
                            && _slotObjList[j].GetComponent<ShopUIAosSlot>().gameObject.activeSelf == true)
                        {
                            _slotObjList[j].GetComponent<ShopUIAosSlot>().SetupCooltimeData(_prShopUI.cooltime_datas[i].cool_time, GetOverrideBuyCount(_prShopUI.cooltime_datas[i].id));
                        }
                    }
                }
            }

            if (_prShopUI.override_datas != null && _prShopUI.override_datas.Length > 0)
            {
                for (int i = 0; i < _prShopUI.override_datas.Length; ++i)
                {
                    for (int j = 0; j < _slotObjList.Count; ++j)
                    {
                        if (_slotObjList[j].GetComponent<ShopUIAosSlot>()._slotData.ID == _prShopUI.override_datas[i].id
                            && _slotObjList[j].GetComponent<ShopUIAosSlot>().gameObject.activeSelf == true)
                        {
                            _slotObjList[j].GetComponent<ShopUIAosSlot>().SetupOverrideData(_prShopUI.override_datas[i].buy_count);
                        }
                    }
                }
            }

            // When fewer than 7 rows are shown, vertical drag of the list camera is switched off
            // by a zero y scale. For example, 6 rows gives scale 0 and 7 rows gives scale 1.
            if (activeCount < 7)
            {
                _draggableCamera.scale.y = 0f;
            }
            else
            {
                _draggableCamera.scale.y = 1f;
            }

            SlotReposition();
        }
    }

    /// <summary>
    /// Linear search returning the buy_count of the first override entry whose id matches. It
    /// returns 0 when there is no entry or override_datas is null.
    /// </summary>
    private int GetOverrideBuyCount(int id)
    {
        if (_prShopUI.override_datas != null)
        {
            for (int k = 0; k < _prShopUI.override_datas.Length; ++k)
            {
                if (_prShopUI.override_datas[k].id == id)
                    return _prShopUI.override_datas[k].buy_count;
            }
        }

        return 0;
    }

    /// <summary>
    /// repositionNow makes the UITable lay out its children again on its next update. Turning off
    /// the spring stops any scroll animation in progress, and the camera is reset to the start of
    /// the list.
    /// </summary>
    public void SlotReposition()
    {
        _slotRoot.repositionNow = true;
        _springPosition.enabled = false;
        _draggableCamera.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Index of the first toggle that is on, or 0 when none is on.
    /// </summary>
    int OnToggleTabIdx()
    {
        for (int i = 0; i < _toggles.Length; ++i)
        {
            if (_toggles[i].value == true)
                return i;
        }

        return 0;
    }

    /// <summary>
    /// Toggle callbacks can fire when a tab turns off as well as on. The value check makes sure
    /// only the tab that was just selected rebuilds the page.
    /// </summary>
    public void OnClickTab1()
    {
        if (_toggles[0].value == true)
            SwitchState(LocalState.kDraw);
    }

    public void OnClickTab2()
    {
        if (_toggles[1].value == true)
        {
            SwitchState(LocalState.kGem);
        }
    }
    public void OnClickTab3()
    {
        if (_toggles[2].value == true)
        {
            // A tap on the gold tab also sends an event click count before the tab is built.
            if (BigSizeEventPopupUI.Instance != null)
                BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kShopGoldTabClick);
            SwitchState(LocalState.kGold);            
        }
    }

    public void OnClickTab4()
    {
        if (_toggles[3].value == true)
        {
            SwitchState(LocalState.kKey);
        }
    }

    public void OnClickTab5()
    {
        if (_toggles[4].value == true)
            SwitchState(LocalState.kCastleKey);
    }

    public void OnClickTab6()
    {
        if (_toggles[5].value == true)
            SwitchState(LocalState.kPvpTeamKey);
    }

    public void OnClickTab7()
    {
        if (_toggles[6].value == true)
            SwitchState(LocalState.kPvpArenaKey);
    }

    public void OnClickTab8()
    {
        if (_toggles[7].value == true)
            SwitchState(LocalState.kCastleDefence);
    }

    public void OnClickTab9()
    {
        if (_toggles[8].value == true)
            SwitchState(LocalState.kCastleMaterial);
    }

    /// <summary>
    /// A productID of -1 means buy the current _activeProductData again, which uses the reduced
    /// repeat price in the gem case. Any other negative value is ignored. A positive ID is looked
    /// up in the current tab's rows.
    /// </summary>
    public void OnClickProduct(int productID, bool _isFree = false)
    {
        if (productID < 0 && productID != -1)
            return;

        // 현재 곳 객체로서 데이터를 가지게 되면 이후 클릭하는 데이터 정보가 덮어씌여짐
        // 매번 새로 갱신 필요
        if (productID != -1)
            _activeProductData = _slotAosDataList.Find(data => data.ID == productID);

        // Find returns null when the ID is not in this tab's rows, and then nothing happens.
        if (_activeProductData == null)
            return;

        // Free products skip the balance check and confirmation. _isFree sends the request at
        // once; otherwise a slot bound to this product with isFree set also triggers an immediate
        // send.
        if (!_isFree)
        {
            for (int i = 0; i < _slotObjList.Count; ++i)
        {
            if (_slotObjList[i].GetComponent<ShopUIAosSlot>()._slotData.ID == _activeProductData.ID 
                && _slotObjList[i].GetComponent<ShopUIAosSlot>() != null 
                && _slotObjList[i].GetComponent<ShopUIAosSlot>().isFree)
                {
                    Send_ShopUI_Purchase();
                    return;
                }
            }
        }
        else
        {
            Send_ShopUI_Purchase();
            return;
        }        

        // A non-zero Sell_Item_ID means the price is paid in that item, so its table row gives the
        // currency type and icon. The displayed amount is the sale_count of the first event with
        // this product's ID, or the table count when no event matches. A zero Sell_Item_ID means a
        // cash product priced from Won.
        if (_activeProductData.Sell_Item_ID != 0)
        {
            itemType = Table<ItemTableData>.GetProperty(_activeProductData.Sell_Item_ID).ItemType;
            priceItemIcon = Table<ItemTableData>.GetProperty(_activeProductData.Sell_Item_ID).IconID;

            if (_prShopUI.normal_event != null && _prShopUI.normal_event.Length > 0)
            {
                for (int i = 0; i < _prShopUI.normal_event.Length; ++i)
                {
                    if (_prShopUI.normal_event[i].id == _activeProductData.ID)
                    {
                        priceItemCount = _prShopUI.normal_event[i].sale_count.ToString();
                        break;
                    }       

                    priceItemCount = _activeProductData.Sell_Item_Count.ToString("N0");
                }
            }

            else
                priceItemCount = _activeProductData.Sell_Item_Count.ToString("N0");
        }

        else
        {
            itemType = ItemTypeEnum.kCash;
            if (_activeProductData.Sell_Item_ID != 0)
                priceItemIcon = Table<ItemTableData>.GetProperty(_activeProductData.Sell_Item_ID).IconID;
            priceItemCount = _activeProductData.Won.ToString("N0");
        }

        if (itemType != ItemTypeEnum.kNone && UserInfo.Instance != null)
        {
            // Check present item having the product
            int possessItemCount = 0;
            int needItemCount = 0;
            int disconnectItemCount = 0;
            string msgString = string.Empty;
            string buyString = InGameMessageTable.GetPropertyFromLanguage("Buy");

            // Checks what the player has against the price of the selected currency. On shortage a
            // message box appears, in some cases with a button that opens the matching shop tab.
            // Otherwise the purchase is confirmed or, for repeat buys, sent directly. Currencies
            // without a case do nothing.
            switch (itemType)
            {
                case ItemTypeEnum.kJewel:
                    possessItemCount = UserInfo.Instance.UserInfoData.gem;
                    needItemCount = _activeProductData.Sell_Item_Count;
                    // The repeat price starts at Discount_Gem. An event for this product replaces
                    // the full price with sale_count and, when positive, the repeat price with
                    // continue_sale_count.
                    disconnectItemCount = _activeProductData.Discount_Gem;

                    if (_prShopUI.normal_event != null)
                    {
                        for (int i = 0; i < _prShopUI.normal_event.Length; ++i)
                        {
                            if (_prShopUI.normal_event[i].id == _activeProductData.ID)
                            {
                                needItemCount = _prShopUI.normal_event[i].sale_count;
                                if (_prShopUI.normal_event[i].continue_sale_count > 0)
                                    disconnectItemCount = _prShopUI.normal_event[i].continue_sale_count;
                                break;
                            }
                        }
                    }

                    // Example: 250 gems, Sell_Item_Count 300, Discount_Gem 200. A new buy (ID
                    // above 0) fails because 250 < 300. A repeat buy (-1) passes because 250 >=
                    // 200 and goes straight to a buy_again request.
                    if ((productID > 0 && possessItemCount < needItemCount) || (productID == -1 && possessItemCount < disconnectItemCount))
                    {
                        if (MessageBoxUI.Instance != null)
                        {
                            msgString = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUI_MessageBox_NeedPriceItem2")
                                , InGameMessageTable.GetPropertyFromLanguage("Gem"));
                            // The last two arguments name a method of this object and its button
                            // text. "BuyGem" calls BuyGem, which opens the gem tab.
                            MessageBoxUI.Instance.PushMessageBox(msgString, this.gameObject, "BuyGem", buyString);
                        }

                        break;
                    }

                    if (productID == -1)
                    {
                        Send_ShopUI_Purchase(true);
                    }

                    else
                    {
                        ConfirmPopup(_activeProductData, priceItemIcon, priceItemCount, buyString, itemType);
                    }                        

                    break;
                case ItemTypeEnum.kGold:
                    possessItemCount = UserInfo.Instance.UserInfoData.gold;
                    if (possessItemCount < _activeProductData.Sell_Item_Count)
                    {
                        if (MessageBoxUI.Instance != null)
                        {
                            msgString = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUI_MessageBox_NeedPriceItem")
                                , InGameMessageTable.GetPropertyFromLanguage("ItemType_Gold"));
                            // Gold shortage offers the "BuyGold" callback, which opens the gold
                            // tab.
                            MessageBoxUI.Instance.PushMessageBox(msgString, this.gameObject, "BuyGold", buyString);
                        }

                        break;
                    }

                    ConfirmPopup(_activeProductData, priceItemIcon, priceItemCount, buyString, itemType);


                    break;
                // Friendship points are checked against the table count. A shortage shows a plain
                // message with no purchase link.
                case ItemTypeEnum.kHeart:
                    possessItemCount = UserInfo.Instance.UserInfoData.friendship_point;
                    if (possessItemCount < _activeProductData.Sell_Item_Count)
                    {
                        if (MessageBoxUI.Instance != null)
                        {
                            msgString = InGameMessageTable.GetPropertyFromLanguage("ShopUI_Lack_Heart");

                            MessageBoxUI.Instance.PushMessageBox(msgString);
                        }

                        break;
                    }

                    if (productID == -1)
                    {
                        Send_ShopUI_Purchase(true);
                    }

                    else
                    {
                        ConfirmPopup(_activeProductData, priceItemIcon, priceItemCount, buyString, itemType);
                    }

                    break;
                case ItemTypeEnum.kCash:
                    // Cash products with Gift_Type 1 open the present panel to choose a friend
                    // instead of asking to confirm.
                    if (_activeProductData.Gift_Type == 1)
                    {
                        ShopUIPresentPanel.Instance.Show();
                    }

                    else
                        ConfirmPopup(_activeProductData, priceItemIcon, priceItemCount, buyString, itemType);
                    break;
                case ItemTypeEnum.kDrawBox:
                    break;
                case ItemTypeEnum.kVipPoint:
                    possessItemCount = UserInfo.Instance.UserInfoData.vip_point;
                    if (possessItemCount < _activeProductData.Sell_Item_Count)
                    {
                        if (MessageBoxUI.Instance != null)
                        {
                            msgString = InGameMessageTable.GetPropertyFromLanguage("ShopUI_NotEnoughVipPoint");
                            MessageBoxUI.Instance.PushMessageBox(msgString);
                        }
                        return;
                    }

                    ConfirmPopup(_activeProductData, priceItemIcon, priceItemCount, buyString, itemType);
                    break;
                default:
                    break;
            }
        }                   
    }

    /// <summary>
    /// The callback name depends on the currency. Cash products confirm into BuyInAppItem, which
    /// starts a platform purchase. Every other currency confirms into Send_ShopUI_Purchase.
    /// Renaming either target method breaks the confirmation button.
    /// </summary>
    public void ConfirmPopup(StoreBaseTableData itemData, string priceItemIcon, string priceItemCount, string buyStr, ItemTypeEnum itemType)
    {

        if (itemType == ItemTypeEnum.kCash)
        {
            MessageBoxUI.Instance.PushMessageBox(priceItemIcon, priceItemCount, this.gameObject, "BuyInAppItem", buyStr, itemType);
        }
   
        else
        {
            MessageBoxUI.Instance.PushMessageBox(priceItemIcon, priceItemCount, this.gameObject, "Send_ShopUI_Purchase", buyStr, itemType);
        }
    }

    /// <summary>
    /// Clears _isUpdate until the reply and stores the gacha flag that Recv_Shop_Info will pass to
    /// Show. A non-kUnknown state becomes _last_state, so the reply opens that tab. Example:
    /// OnClickTopGoldButton sends kGold, and the reply calls Show(false), which calls
    /// SwitchState(kGold).
    /// </summary>
    public void Send_Shop_Info(bool isGachaState = false, LocalState state = LocalState.kUnknown)
    {
        _isUpdate = false;
        Instance._isGachaState = isGachaState;

        if(state != LocalState.kUnknown)
        {
            _last_state = state;
        }

        CPacket msg = new CPacket();
        C2S_ShopUI data = new C2S_ShopUI();
        
        msg.AddBsonPacket(data, PacketType.Shop_Info);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }
    
    /// <summary>
    /// Stores the shop reply, then sets _isUpdate before calling Show, so a waiting WaitOnClickTab
    /// sees the new data. Outside gacha mode it also closes an open CommonUI result and shows the
    /// slot table again, which the reward displays hide.
    /// </summary>
    public void Recv_Shop_Info(CPacket packet)
    {        
        if (packet != null)
        {
            _prShopUI = packet.GetBsonPacket<S2C_ShopUI>();


            if (_prShopUI != null)
            {
                // Null event and cooldown arrays become empty arrays, so SetupSlotObject can read
                // their Length without a null check.
                if (_prShopUI.normal_event == null)
                {
                    _prShopUI.normal_event = new Normal_Event[0];
                }

                if (_prShopUI.cooltime_datas == null)
                {
                    _prShopUI.cooltime_datas = new ShopCoolTimeData[0];
                }
            }
            
            _isUpdate = true;                

            if (_isGachaState == false)
            {
                if (CommonUI.Instance != null && CommonUI.Instance.gameObject.activeSelf)
                    CommonUI.Instance.OnClickCloseButton();

                if(_slotRoot != null && !_slotRoot.gameObject.activeSelf)
                {
                    _slotRoot.gameObject.SetActive(true);
                }
            }

            Show(Instance._isGachaState);
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kShopUI);            
        }              
    }
    
    /// <summary>
    /// The platform purchase uses the GoogleID of the store row with the active product's ID.
    /// </summary>
    public void BuyInAppItem()
    {
        StoreAOSTableData product = Table<StoreAOSTableData>.GetProperty(_activeProductData.ID);
        PlatformHelper.Instance.BuyItem(product.GoogleID);                
    }

    /// <summary>
    /// Builds the same request as Send_ShopUI_Purchase, except isVerify is true and the id comes
    /// from the product's id member.
    /// </summary>
    public void Send_InApp_Purchase()
    {
        CPacket msg = new CPacket();
        C2S_ShopUI_Purchase data = new C2S_ShopUI_Purchase();
        data.buy_again = false;
        data.id = _activeProductData.id;
        data.isVerify = true;

        msg.AddBsonPacket(data, PacketType.Shop_Purchase);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }
    
    public void Send_ShopUI_Purchase()
    {
        Send_ShopUI_Purchase(false);
    }

    /// <summary>
    /// One request per click. buy_again marks a repeat purchase at the repeat price; isVerify false
    /// marks a normal shop purchase. Recv_ShopUI_Purchase handles the reply.
    /// </summary>
    public void Send_ShopUI_Purchase(bool buyAgain)
    {
        _isUpdate = false;
        
        CPacket msg = new CPacket();        
        C2S_ShopUI_Purchase data = new C2S_ShopUI_Purchase();
        data.buy_again = buyAgain;
        data.id = _activeProductData.ID;
        data.isVerify = false;

        msg.AddBsonPacket(data, PacketType.Shop_Purchase);
        ClientSocket.Instance.SendPacketWaitRequest(msg);          
    }

    /// <summary>
    /// Lets other code buy a given row: it becomes the active product before the request is sent. A
    /// null row does nothing and the previous active product stays.
    /// </summary>
    public void Send_ShopUI_Purchase(StoreBaseTableData storeData)
    {
        if(storeData != null)
        {
            _activeProductData = storeData;
            Send_ShopUI_Purchase(false);
        }
    }

    void Recv_ShopUI_Purchase(CPacket packet)
    {        
        if (packet != null)
        {
            _prShopUIPurchase = packet.GetBsonPacket<S2C_ShopUI_Purchase>();
            _isUpdate = true;
            SetDataShopPurchase();            
        }
    }

    /// <summary>
    /// An event purchase reply is stored in the same field as a normal purchase reply and processed
    /// by the same handler.
    /// </summary>
    void Recv_ShopUI_EventPurchase(CPacket packet)
    {
        if(packet != null)
        {
            S2C_ShopUI_EventPurchase event_packet = packet.GetBsonPacket<S2C_ShopUI_EventPurchase>();
            _prShopUIPurchase = event_packet;
            _isUpdate = true;
            SetDataShopPurchase();
        }
    }

    /// <summary>
    /// Turns a purchase reply into feedback. A success plays the reward display for what was bought
    /// and then refreshes user info. Each known failure code shows its own localized message.
    /// </summary>
    public void SetDataShopPurchase()
    {
        if (_prShopUIPurchase != null)
        {
            // Codes of 999 and above are not PurchaseResult values. They are shown in one
            // formatted error message carrying the raw code, and processing stops.
            if (_prShopUIPurchase.result >= 999)
            {
                MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), _prShopUIPurchase.result));
                return;
            }

            PurchaseResult result = (PurchaseResult)_prShopUIPurchase.result;
            int itemCount = _prShopUIPurchase.count;
            ShopProduct[] buyItems = _prShopUIPurchase.buy_items;
            
            if (result == PurchaseResult.kSuccess)
            {
                // The reward display only runs when count is positive and equals the number of
                // bought items. Example: count 5 with 5 buy_items goes on; count 5 with 4 items
                // skips to the user info refresh.
                if (itemCount > 0 && itemCount == buyItems.Length)
                {
                    // Products with ID 10000 or above and a reply marked isVerify start the
                    // platform purchase and return early, skipping the user info refresh.
                    if (_activeProductData.ID >= 10000 && _prShopUIPurchase.isVerify)
                    {
                        BuyInAppItem();
                        return;
                    }    
        
                    // A single reward is shown according to table_type. The inline comments mark 2
                    // as hero, 3 as item and 1 as event. 4 is read from the equipment table.
                    if (itemCount == 1)
                    {             
                        int tableId = 0;
                        int buyCount = _activeProductData.Sell_Item_Count;
        
                        switch (buyItems[0].table_type)
                        {
                            case (int)2:// Hero
                            {
                                        tableId = buyItems[0].table_id;
                                        if (tableId > 0)
                                        {
                                            HeroTableData data = Table<HeroTableData>.GetProperty(tableId);

                                            if (data != null && UserInfo.Instance != null)
                                            {
                                                // The stage is turned off and on again when it is
                                                // already active, so its activation runs again for
                                                // the new result.
                                                if (CommonUI.Instance._stages[0].gameObject.activeSelf)
                                                {
                                                    CommonUI.Instance._stages[0].gameObject.SetActive(false);
                                                    CommonUI.Instance._stages[0].gameObject.SetActive(true);
                                                }
                                                else
                                                {
                                                    CommonUI.Instance._stages[0].gameObject.SetActive(true);
                                                }

                                                DisplayCharacterModel(data.DataCode, data.Title, data.Name, data.Grade, data.ConstellationImg, buyItems[0].attribute);
                                            }


                                            // The hero inventory is requested again after a hero
                                            // reward so it includes the new hero.
                                            if (HeroInven.Instance != null)
                                                HeroInven.Instance.Send_C2S_Hero_Inven();
                                        }

                            }
                            break;
                             
                            case (int)3:// items
                            {
                                tableId = buyItems[0].table_id;
                                if (tableId > 0)
                                {
                                    ItemTableData data = Table<ItemTableData>.GetProperty(tableId);
                                    ItemTypeEnum itemType = data.ItemType;
                                    int throughCount = buyItems[0].count;

                                    if (data != null)
                                    {
                                        switch(itemType)
                                        {
                                            case ItemTypeEnum.kPlunderSpeed:
                                                MessageBoxUI.Instance.PushMessageBoxForPlunderSpeed(data);
                                                break;

                                            case ItemTypeEnum.kAdventureSpeed:
                                                MessageBoxUI.Instance.PushMessageBoxForPlunderSpeed(data);
                                                break;
                                            // Shield items also refresh shop data and town info,
                                            // in addition to the popup used for speed items.
                                            case ItemTypeEnum.kShield:
                                                MessageBoxUI.Instance.PushMessageBoxForPlunderSpeed(data);
                                                Send_Shop_Info(_isGachaState);
                                                TownInfo.Instance.Send_C2S_TownInfo();
                                                break;

                                            // Material rewards use stage 2 and show the bought
                                            // count through the _txtShopMaterialItemCountUI
                                            // format. The count label is switched on if it was
                                            // off.
                                            case ItemTypeEnum.kMateriel:
                                                _slotRoot.gameObject.SetActive(false);
                                                _shopGachaPanelUI._draggableCamera.gameObject.SetActive(false);

                                                if (CommonUI.Instance._stages[2].gameObject.activeSelf)
                                                {
                                                    CommonUI.Instance._stages[2].gameObject.SetActive(false);
                                                    CommonUI.Instance._stages[2].gameObject.SetActive(true);
                                                }
                                                else
                                                {
                                                    CommonUI.Instance._stages[2].gameObject.SetActive(true);
                                                }

                                                CommonUI.Instance.DisplayItem(buyItems[0].table_id, buyItems[0].prefix_id, this, "UnDisplayCharacterModel");


                                                if (CommonUI.Instance._materialItemCount != null)
                                                {
                                                    if (CommonUI.Instance._materialItemCount.gameObject.activeSelf == false)
                                                        CommonUI.Instance._materialItemCount.gameObject.SetActive(true);

                                                    CommonUI.Instance._materialItemCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_txtShopMaterialItemCountUI"), buyItems[0].count);
                                                }
                                                    

                                                break;
                                            case ItemTypeEnum.kDrawBox:
                                                MessageBoxUI.Instance.PushMessageBox("DrawBox");
                                            break;
                                            default:
                                                break;
                                        }
                                    }

                                    
                                }
                            }
                            break;
                                    
                            // For an event product the item type comes from the active product's
                            // Item_ID, not from the reply. A verified reply starts the platform
                            // purchase; otherwise a box named after the product is shown. Siege
                            // items also request town battle info first.
                            case (int)1:
                            // Event value
                            {
                                ItemTypeEnum itemType = Table<ItemTableData>.GetProperty(_activeProductData.Item_ID).ItemType;

                                // Verify purchase has bought the item by InAppBilling
                                if (_prShopUIPurchase.isVerify)
                                {
                                    InAppManager.Instance.Purchase(_activeProductData.ID);
                                }

                                else
                                {
                                    if (itemType == ItemTypeEnum.kSiege)
                                        TownInfo.Instance.Send_C2S_Town_Battle_Info();

                                    _slotRoot.gameObject.SetActive(false);
                                    string name = _activeProductData.Name;

                                    CommonUI.Instance.DisplayBox(this, name, "UnDisplayCharacterModel");
                                }

                                // On the PvP team key tab, PvP info is requested again after an
                                // event reward.
                                if (_state == LocalState.kPvpTeamKey)
                                    PvpTeamManager.Instance.Send_C2S_PvpInfo();
                            }   
                            break;
                            
                            case (int)4:
                            {
                                tableId = buyItems[0].table_id;
                                if(tableId > 0)
                                {
                                    _slotRoot.gameObject.SetActive(false);            
                                    _shopGachaPanelUI._draggableCamera.gameObject.SetActive(false);
        
                                    EquipItemTableData data = Table<EquipItemTableData>.GetProperty(tableId);
                                    ItemTypeEnum itemType = data.ItemType;
                                                    
                                    if (data != null)
                                    {
                                        if(CommonUI.Instance._stages[2].gameObject.activeSelf)
                                        {
                                            CommonUI.Instance._stages[2].gameObject.SetActive(false);
                                            CommonUI.Instance._stages[2].gameObject.SetActive(true);
                                        }
                                        else
                                        {
                                            CommonUI.Instance._stages[2].gameObject.SetActive(true);
                                        }
                                            
                                        CommonUI.Instance.DisplayItem(tableId, buyItems[0].prefix_id, this, "UnDisplayCharacterModel");

                                        // The material count label may still be on from an earlier
                                        // material reward, so it is hidden for equipment.
                                        if (CommonUI.Instance._materialItemCount != null && CommonUI.Instance._materialItemCount.gameObject.activeSelf)
                                            CommonUI.Instance._materialItemCount.gameObject.SetActive(false);
                                    }

                                    if (EquipInven.Instance != null)
                                        EquipInven.Instance.Send_C2S_Equip_Inven();
                                }
        
                            }
                            break;
                             
                            default:
                                break;	
                        }
                    } // itemCount == 1

                    else if (itemCount > 1)
                    {
                        // Any neighboring pair with different table_type counts as a mixed
                        // package. Example: types [2, 2, 4] differ at the 2/4 pair, so
                        // DisplayPackageGold10 runs and both inventories are refreshed. Otherwise
                        // the first item's type picks the display.
                        int isDiffDisplay = 0;
                
                        for (int i = 0; i < buyItems.Length - 1; ++i)
                        {
                            // Display two different reward item
                            if (buyItems[i].table_type != buyItems[i + 1].table_type)
                            {
                                DisplayPackageGold10(buyItems);

                                if (HeroInven.Instance != null)
                                    HeroInven.Instance.Send_C2S_Hero_Inven();

                                if (EquipInven.Instance != null)
                                    EquipInven.Instance.Send_C2S_Equip_Inven();

                                isDiffDisplay = 1;                
                                break;
                            }
                        }
                
                        if (isDiffDisplay != 1)
                        {
                            switch (buyItems[0].table_type)
                            {
                                // Special battle package of hero
                                case (int)2:// hero
                                // Hero and item packages have displays only for 5 or 10 items.
                                // Other counts show nothing, but the inventory is still refreshed.
                                if (itemCount == 5)
                                {
                                    DisplayPackageHero(buyItems);
                                }
                                
                                else if (itemCount == 10)
                                {
                                    DisplayPackageHero10(buyItems);
                                }
                                
                                if (HeroInven.Instance != null)
                                    HeroInven.Instance.Send_C2S_Hero_Inven();                        
                                break;
                                
                                // Special battle package of item
                                case (int)4:// Item
                                if (itemCount == 5)
                                {
                                    DisplayPackageItem(buyItems);
                                }
                                
                                else if (itemCount == 10)
                                {
                                    DisplayPackageItem10(buyItems);
                                }                                
                                
                                if (EquipInven.Instance != null)
                                    EquipInven.Instance.Send_C2S_Equip_Inven();
                                
                                break;                                
                                
                                case (int)1:
                                if (_prShopUIPurchase.isVerify)
                                {
                                    InAppManager.Instance.Purchase(_activeProductData.ID);
                                }
                                break;
                                
                                default:
                                    break;	
                            }
                        }
                    }                
                }

                // Runs after every success that reaches here, including cases with no display, so
                // currency totals match the server.
                if (UserInfo.Instance != null)
                    UserInfo.Instance.SendUserInfo();
            }                        
            
            // Not enough gold
            else if (result == PurchaseResult.kNotEnoughMoney)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_ShopUI_PurchaseFail_kNotEnoughMoney"));
            }
            
            else if (result == PurchaseResult.kEventOverDue)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_ShopUI_PurchaseFail_kEventOverDue"));
            }
            
            else if (result == PurchaseResult.kPurchaseFail)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_ShopUI_PurchaseFail_kPurchaseFail"));            
            }            
            
            else if (result == PurchaseResult.kBuyCountOver)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BuyCountOver"));
            }

            else if (result == PurchaseResult.kHeroInvenOver)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroInven300Over"));
            }

            else if (result == PurchaseResult.kItemInvenOver)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("LabelShopItemInvenOver"));
            }

            else if (result == PurchaseResult.kUnique)
            {

            }

            else if (result == PurchaseResult.kCoolTime)
            {
                // The cooldown message reads the remaining time from _productRealCoolTime under
                // the active product's ID.
                if (_productRealCoolTime.ContainsKey(GetActiveProduct().ID))
                {
                    MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("LimitCoolTime"), GameUtil.GetTimeString(_productRealCoolTime[GetActiveProduct().ID])));
                }
                else
                {
                    MessageBoxUI.Instance.PushMessageBox("err");
                }         
            }

            else if (result == PurchaseResult.kHacking)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUIInAppResultkHacking"));
            } 

            else if(result == PurchaseResult.kMonthLimitTime)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUI_Purchase_Result_Month_Limit"));
            }
            
            else if(result == PurchaseResult.kLevelLimit)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_ShopPurchase_Result_11"));
            }

            else if (result == PurchaseResult.kNotSeasonGacha)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PurchaseResult.kNotSeasonGacha"));
            }
        }        
    }

    /// <summary>
    /// Each package display hides the slot table and the gacha panel's drag camera while CommonUI
    /// shows the rewards. It passes UnDisplayCharacterModel as the close callback, which turns both
    /// back on.
    /// </summary>
    public void DisplayPackageHero(ShopProduct[] buyItems)
    {
        _slotRoot.gameObject.SetActive(false);     
        _shopGachaPanelUI._draggableCamera.gameObject.SetActive(false);

        CommonUI.Instance.DisplayPackageHero(this, buyItems, "UnDisplayCharacterModel");
    }

    public void DisplayPackageHero10(ShopProduct[] buyItems)
    {
        _slotRoot.gameObject.SetActive(false);   
        _shopGachaPanelUI._draggableCamera.gameObject.SetActive(false);

        CommonUI.Instance.DisplayPackageHero10(this, buyItems, "UnDisplayCharacterModel");
    }

    public void DisplayPackageItem(ShopProduct[] buyItems)
    {
        _slotRoot.gameObject.SetActive(false);    
        _shopGachaPanelUI._draggableCamera.gameObject.SetActive(false);

        CommonUI.Instance.DisplayPackageItem(this, buyItems, "UnDisplayCharacterModel");
    }

    public void DisplayPackageItem10(ShopProduct[] buyItems)
    {
        _slotRoot.gameObject.SetActive(false);
        _shopGachaPanelUI._draggableCamera.gameObject.SetActive(false);

        CommonUI.Instance.DisplayPackageItem10(this, buyItems, "UnDisplayCharacterModel");
    }

    /// <summary>
    /// Used for every mixed-type package, whatever its size.
    /// </summary>
    public void DisplayPackageGold10(ShopProduct[] buyItems)
    {
        _slotRoot.gameObject.SetActive(false);
        _shopGachaPanelUI._draggableCamera.gameObject.SetActive(false);

        CommonUI.Instance.DisplayPackageGold10(this, buyItems, "UnDisplayCharacterModel");
    }

    /// <summary>
    /// Hides the shop list and shows the hero model with the light turned off. When CommonUI is
    /// missing, nothing changes and the list stays visible.
    /// </summary>
    public void DisplayCharacterModel(string dataCode, string title, string name, int grade, string constellation_icon_name,int attribute = 0)
    {
        if(CommonUI.Instance != null)
        {
            _slotRoot.gameObject.SetActive(false);
            _shopGachaPanelUI._draggableCamera.gameObject.SetActive(false);
            CommonUI.Instance.DisplayCharacterModel(dataCode, title, name, grade, this, "UnDisplayCharacterModel", constellation_icon_name, attribute);
            CommonUI.Instance.TurnOffLight();
        }

    }
    
    /// <summary>
    /// Close callback of every reward display. It hides CommonUI, shows the list and camera again,
    /// and requests new shop data. When the last reply had a positive cool_time, it stores that
    /// cool_time for the product; removing and adding again overwrites any older value.
    /// </summary>
    public void UnDisplayCharacterModel()
    {
        CommonUI.Instance.Hide();
        _slotRoot.gameObject.SetActive(true);
        _shopGachaPanelUI._draggableCamera.gameObject.SetActive(true);

        Send_Shop_Info(_isGachaState);

        if (_prShopUIPurchase != null && _prShopUIPurchase.cool_time > 0)
        {
            if (_buyCoolTimeItem.ContainsKey(GetActiveProduct().ID))
            {
                _buyCoolTimeItem.Remove(GetActiveProduct().ID);
                _buyCoolTimeItem.Add(GetActiveProduct().ID, _prShopUIPurchase.cool_time);
            }
            else
            {
                _buyCoolTimeItem.Add(GetActiveProduct().ID, _prShopUIPurchase.cool_time);
            }
        }


    }

    public StoreBaseTableData GetActiveProduct()
    {
        return _activeProductData;
    }

    /// <summary>
    /// Returns the active product's name, or the localized "Shop" text when there is no active
    /// product or its name is empty.
    /// </summary>
    public string GetActiveTopInfo()
    {
        string activeTopInfo = InGameMessageTable.GetPropertyFromLanguage("Shop");
        
        if(_activeProductData != null)
        {
            if(!string.IsNullOrEmpty(_activeProductData.Name))
            {
                activeTopInfo = _activeProductData.Name;
            }
        }

        return activeTopInfo;
    }

    /// <summary>
    /// Top-bar shortcut: counts the click, makes sure the shop object is active, requests shop data
    /// aimed at the Gold tab and hides the lobby. The shop page itself is built when Recv_Shop_Info
    /// gets the reply.
    /// </summary>
    public void OnClickTopGoldButton()
    {
        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kShopClick);

        if (!this.gameObject.activeSelf)
            this.gameObject.SetActive(true);

        Send_Shop_Info(false, LocalState.kGold);

        MainLobbyUI.Instance.Hide();
    }

    public void OnClickTopJewelButton()
    {
        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kShopClick);

        if (!this.gameObject.activeSelf)
            this.gameObject.SetActive(true);

        // Same shortcut flow with kGem as the tab to open. OnClickTopVipButton and BuyGem also
        // lead here.
        Send_Shop_Info(false, LocalState.kGem);

        MainLobbyUI.Instance.Hide();
    }
        
    public void OnClickTopKeyButton()
    {        
        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kShopClick);

        if (!this.gameObject.activeSelf)
            this.gameObject.SetActive(true);

        // Each remaining shortcut follows the gold pattern and differs only in the tab passed to
        // Send_Shop_Info.
        Send_Shop_Info(false, LocalState.kKey);

        MainLobbyUI.Instance.Hide();
    }

    public void OnClickTopCastleKeyButton()
    {
        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kShopClick);

        if (!this.gameObject.activeSelf)
            this.gameObject.SetActive(true);

        Send_Shop_Info(false, LocalState.kCastleKey);

        MainLobbyUI.Instance.Hide();
    }

    public void OnClickTopPvpTeamKeyButton()
    {
        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kShopClick);

        if (!this.gameObject.activeSelf)
            this.gameObject.SetActive(true);

        Send_Shop_Info(false, LocalState.kPvpTeamKey);

        MainLobbyUI.Instance.Hide();
    }

    public void OnClickTopPvpArenaKeyButton()
    {
        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kShopClick);

        if (!this.gameObject.activeSelf)
            this.gameObject.SetActive(true);

        Send_Shop_Info(false, LocalState.kPvpArenaKey);

        MainLobbyUI.Instance.Hide();
    }

    public void OnClickCastleDefenceButton()
    {
        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kShopClick);

        if (!this.gameObject.activeSelf)
            this.gameObject.SetActive(true);

        Send_Shop_Info(false, LocalState.kCastleDefence);

        MainLobbyUI.Instance.Hide();
    }

    public void OnClickCastleMaterialButton()
    {
        if (BigSizeEventPopupUI.Instance != null)
            BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kShopClick);

        if (!this.gameObject.activeSelf)
            this.gameObject.SetActive(true);

        Send_Shop_Info(false, LocalState.kCastleMaterial);

        MainLobbyUI.Instance.Hide();
    }

    /// <summary>
    /// The VIP button has no tab of its own and opens the gem tab.
    /// </summary>
    public void OnClickTopVipButton()
    {
        OnClickTopJewelButton();
    }

    #region PopupMessageBox_Functor
    /// <summary>
    /// Message boxes call these by name, for example the "BuyGem" and "BuyGold" callbacks from
    /// OnClickProduct. Renaming them breaks those buttons.
    /// </summary>
    public void BuyGold()
    {
        OnClickTopGoldButton();
    }

    public void BuyGem()
    {
        OnClickTopJewelButton();
    }
    
    public void BuyKey()
    {
        OnClickTopKeyButton();
    }

    public void BuyEventShop()
    {
    }
    #endregion

    /// <summary>
    /// Waits in 0.1 second steps until a pending request completes, then closes any CommonUI
    /// result, shows the slot table again, ends first-show setup and selects the toggle for the
    /// tab. Example: kKey selects toggle 13 - 10 = 3. Draw and non-tab states change no toggle.
    /// </summary>
    IEnumerator WaitOnClickTab(LocalState tabState)
    {
        while (_isUpdate == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Close all of results or items opening by clicking button
        if (CommonUI.Instance != null && CommonUI.Instance.gameObject.activeSelf)
            CommonUI.Instance.OnClickCloseButton();

        if (_slotRoot != null && _slotRoot.gameObject.activeSelf == false)
            _slotRoot.gameObject.SetActive(true);
        
        _isFirstShow = false;
        
        switch(tabState)
        {
            case LocalState.kGold:
                _toggles[(int)tabState - (int)LocalState.kDraw].value = true;
                break;
            case LocalState.kGem:
                _toggles[(int)tabState - (int)LocalState.kDraw].value = true;
                break;
            case LocalState.kKey:
                _toggles[(int)tabState - (int)LocalState.kDraw].value = true;
                break;
            case LocalState.kCastleKey:
                _toggles[(int)tabState - (int)LocalState.kDraw].value = true;
                break;
            case LocalState.kPvpTeamKey:
                _toggles[(int)tabState - (int)LocalState.kDraw].value = true;
                break;
            case LocalState.kPvpArenaKey:
                _toggles[(int)tabState - (int)LocalState.kDraw].value = true;
                break;
            case LocalState.kCastleDefence:
                _toggles[(int)tabState - (int)LocalState.kDraw].value = true;
                break;
            case LocalState.kCastleMaterial:
                _toggles[(int)tabState - (int)LocalState.kDraw].value = true;
                break;
        }

        yield break;
    }

    /// <summary>
    /// The present panel is closed even when friendInfo is null. Otherwise the friend is stored for
    /// Send_ShopUI_Present and the receiver uid is given to InAppManager before asking to confirm;
    /// confirming calls ShopUI_Present_InApp by name.
    /// </summary>
    public void OnClickSendPresent(FriendInfo friendInfo)
    {
        ShopUIPresentPanel.Instance.Hide();
        StoreBaseTableData product = Instance.GetActiveProduct();

        if (friendInfo == null)
            return;

        sendFriendInfo = friendInfo;
        InAppManager.Instance.toUserId = friendInfo.user_uid;

        if (product != null)
        {
            MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISendPresent"), friendInfo.nickname, product.name)
                , this.gameObject, "ShopUI_Present_InApp", InGameMessageTable.GetPropertyFromLanguage("CommonUI_OK_Button2"));
        }
    }

    public void OnClickSearchFriend()
    {
        Send_ShopUI_FriendFind();
    }

    /// <summary>
    /// Returns a fixed count for each of six listed product IDs and 0 for any other, for example
    /// 3010 gives 300. Send_ShopUI_Present puts this count in the gift request.
    /// </summary>
    public int getJewelCount(int productId)
    {
        switch (productId)
        {
            case 3007:
                return 27;
            case 3008:
                return 45;
            case 3009:
                return 90;
            case 3010:
                return 300;
            case 3011:
                return 520;
            case 3012:
                return 1100;
            default:
                return 0;
        }
    }

    public void ShopUI_Present_InApp()
    {
        InAppManager.Instance.Purchase(_activeProductData.ID);
    }

    /// <summary>
    /// _isUpdate is cleared before the friend check, so when no friend was chosen it stays false
    /// with no request sent.
    /// </summary>
    public void Send_ShopUI_Present()
    {
        _isUpdate = false;

        if (sendFriendInfo != null)
        {
            CPacket msg = new CPacket();
            C2S_ShopUI_Present data = new C2S_ShopUI_Present();
            data.to_user_uid = sendFriendInfo.user_uid;
            data.jewel_count = getJewelCount(_activeProductData.ID);

            msg.AddBsonPacket(data, PacketType.Shop_Present);
            ClientSocket.Instance.SendPacketWaitRequest(msg);
        }
    }

    /// <summary>
    /// Shows a message for success, unknown friend or unknown error. Other result values show
    /// nothing.
    /// </summary>
    public void Recv_ShopUI_Present(CPacket packet)
    {
        if (packet != null)
        {
            _prShopUIPresent = packet.GetBsonPacket<S2C_ShopUI_Present>();
            _isUpdate = true;

            switch ((ShopUI_Present_Result)_prShopUIPresent.result)
            {
                case ShopUI_Present_Result.kSuccess:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUI_Present_Result_kSuccess"));
                    break;
                case ShopUI_Present_Result.kNotFoundFriend:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUI_Present_Result_kNotFoundFriend"));
                    break;
                case ShopUI_Present_Result.kUnkownErr:
                    MessageBoxUI.Instance.PushMessageBox("Unknown Server Err");
                    break;
            }
        }
    }

    /// <summary>
    /// The search text is read from the label inside the panel's input field. An empty label or the
    /// placeholder search text counts as no input: the panel closes and a failure box appears.
    /// </summary>
    public void Send_ShopUI_FriendFind()
    {
        UILabel inputLabel = ShopUIPresentPanel.Instance._inputField.GetComponentInChildren<UILabel>();

        if (string.IsNullOrEmpty(inputLabel.text) || inputLabel.text == InGameMessageTable.GetPropertyFromLanguage("ShopUiSearchText"))
        {
            ShopUIPresentPanel.Instance.Hide();
            MessageBoxUI.Instance.PushMessageBox("ShopUISearchFail");
            return;
        }

        _isUpdate = false;

        CPacket msg = new CPacket();
        C2S_FriendFind data = new C2S_FriendFind();
        data.nickname = inputLabel.text;

        msg.AddBsonPacket(data, PacketType.Friend_Find);
        ClientSocket.Instance.SendPacketWaitRequest(msg);
    }

    /// <summary>
    /// Both a new match and an existing friend go on to the gift confirmation with the returned
    /// friend data.
    /// </summary>
    public void Recv_ShopUI_FriendFind(CPacket packet)
    {
        if (packet != null)
        {
            ShopUIPresentPanel.Instance.Hide();
            _prShopUISearchFriend = packet.GetBsonPacket<S2C_FriendFind>();
            _isUpdate = true;

            switch ((FriendFindResult)_prShopUISearchFriend.result)
            {
                case FriendFindResult.kSuccess:
                case FriendFindResult.kAlreadyFriend:
                    OnClickSendPresent(_prShopUISearchFriend.friend_data);
                    break;
                case FriendFindResult.kNotFound:
                    MessageBoxUI.Instance.PushMessageBox("ShopUISearchFail");
                    break;
                case FriendFindResult.kUnKnownErr:
                    MessageBoxUI.Instance.PushMessageBox("Unknown Server Err");
                    break;
            }
        }
    }

    public void UpdateTopInfo()
    {
        UpdateGemLabel();
        UpdateGoldLabel();
        UpdatePointLabel();
    }

    /// <summary>
    /// Gems above 100000 are shown in thousands with integer division. For example, 123456 shows
    /// "123K", while exactly 100000 still shows the full N0 form.
    /// </summary>
    public void UpdateGemLabel()
    {
        if (UserInfo.Instance.UserInfoData.gem > 100000)
            _lblGemCount.text = string.Format("{0}K", UserInfo.Instance.UserInfoData.gem / 1000);
        else
            _lblGemCount.text = UserInfo.Instance.UserInfoData.gem.ToString("N0");
    }

    public void UpdateGoldLabel()
    {
        _lblGoldCount.text = UserInfo.Instance.UserInfoData.gold.ToString("N0");
    }

    public void UpdatePointLabel()
    {
        _lblPointCount.text = string.Format("{0}", UserInfo.Instance.UserInfoData.friendship_point.ToString("N0"));
    }

    void IsOpenEventShop()
    {
    }

    /// <summary>
    /// Resets the four fields, then scans the whole item inventory for two fixed item table IDs. If
    /// either ID appears more than once, the last one found is kept.
    /// </summary>
    public void CheckMonthPackage()
    {
        _isBuyMonthPackage = false;
        _tempMonthPackageItem = null;
        _isBuyMonthPackage2 = false;
        _tempMonthPackageItem2 = null;

        for (int i = 0; i < ItemInven.Instance.ItemInvenData.item.Length; ++i)
        {
            if (ItemInven.Instance.ItemInvenData.item[i].item_table_id == 8801)
            {
                _isBuyMonthPackage = true;
                _tempMonthPackageItem = ItemInven.Instance.ItemInvenData.item[i];
            }
            else if (ItemInven.Instance.ItemInvenData.item[i].item_table_id == 8802)
            {
                _isBuyMonthPackage2 = true;
                _tempMonthPackageItem2 = ItemInven.Instance.ItemInvenData.item[i];
            }
        }
    }

    /// <summary>
    /// For products 3101 and 3102, buying is allowed when the matching item is not owned or its
    /// expire_time, read as seconds, is at most 3 whole days. For example, 302400 s is 3.5 days,
    /// Days gives 3, so true; 345600 s is 4 days, so false. Any other product returns true.
    /// </summary>
    public bool PrcMonthPackageBuy()
    {
        if (_activeProductData.ID == 3101)
        {
            if (_tempMonthPackageItem != null)
                return TimeSpan.FromSeconds((int)_tempMonthPackageItem.expire_time).Days <= 3;

            return true;
        }

        if (_activeProductData.ID == 3102)
        {
            if (_tempMonthPackageItem2 != null)
                return TimeSpan.FromSeconds((int)_tempMonthPackageItem2.expire_time).Days <= 3;

            return true;
        }

        return true;
    }

    /// <summary>
    /// Shows the top-info button and the top bar, changing each only when it is hidden.
    /// ShopTopInfoOff below reverses this.
    /// </summary>
    public void ShopTopInfoOn()
    {
        if (_btnTopInfo != null && !_btnTopInfo.gameObject.activeSelf)
            _btnTopInfo.gameObject.SetActive(true);

        if (TopInfoUI.Instance != null && !TopInfoUI.Instance.gameObject.activeSelf)
            TopInfoUI.Instance.Show();
    }

    public void ShopTopInfoOff()
    {
        if (_btnTopInfo != null && _btnTopInfo.gameObject.activeSelf)
            _btnTopInfo.gameObject.SetActive(false);

        if (TopInfoUI.Instance != null && TopInfoUI.Instance.gameObject.activeSelf)
            TopInfoUI.Instance.gameObject.SetActive(false);
    }
}

public class Fixed_Event
{
    public int id;
    public int day;
    public int sale_percent; 
    public int item_id;
    public int item_count;
}

/// <summary>
/// Gift request body. Send_ShopUI_Present fills it with the receiver's uid and the count from
/// getJewelCount.
/// </summary>
class C2S_ShopUI_Present
{
    public int jewel_count;
    public string to_user_uid;
}
