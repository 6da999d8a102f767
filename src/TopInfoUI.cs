/*
 * Drives the shared top bar over the game's menus. The bar shows currency and ticket counts, a
 * title, and mail, option, chat and back controls, and it routes back and Escape presses.
 * ChangeState is the hub: it chooses the visible elements and the title for a TopInfoUIState,
 * stores the state in _state and refreshes the ticket display. OnBackButtonClick reads _state,
 * hides the current screen and usually calls ChangeState with the parent screen. Update sends
 * Escape either to an open popup or to that handler. UpdatePP and the UpdatePPLabel coroutine
 * share _state and tempChargeTime to show a capped count or a recharge countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TopInfoUI : MonoBehaviour
{
    /// <summary>
    /// Screens and sub-screens the bar can be set up for. kUnknown is -1 and the rest count up from
    /// 0 in declaration order. The public _state field holds one of these, and Unity serializes
    /// enums by their integer value. Inserting or reordering members therefore shifts what saved
    /// scenes or prefabs resolve to. Names such as kCaatleMissionTeamUI and
    /// kGoblinCasltleEnemyInfoUI are used exactly as written by every comparison below.
    /// </summary>
    public enum TopInfoUIState
    {
        kUnknown = -1,
        kLobby,
        kQuestLobby,
        kBattleLobby,
        kPvpTeam,
        kPvpTeamReadyUI,
        kMailUI,
        kPictureBookUI,
        kTownObjectInfo,
        kTownBattleLobby,
        kShopUI,
        kShopUIPurchase,
        kHeroUITeam,
        kHeroUIAdv,
        kHeroUIAdvTeam,
        kHeroUIAdvShare,
        kHeroUIPvpTeam,
        kHeroUIPvpTeamTeam,
        kHeroUIPvpTeamShare,
        kHeroUIPvpArena,
        kHeroUIPvpArenaTeam,
        kHeroUIPvpArenaShare,
        kHeroUITownBattle,
        kHeroUITownBattleTeam,
        kHeroUITownBattleEnemyInfo,
        kHeroUIUp,
        kHeroUIUp1,
        kHeroUIMix,
        kHeroUIMix1,
        kHeroUIEvolution,
        kHeroUIEvolution1,
        kHeroUITransLevel,
        kHeroUITransLevel1,
        kHeroUIEquip,
        kHeroUIEquipMix,
        kHeroUIEquipUp,
        kHeroUIPlaceHeroObject,
        kHeroUIPlaceHeroCastle,
        kPvpMode,
        kPvpArena,
        kHeroUIRandomToShop,
        kHeroUIUptoShop,
        kHeroUIMixtoShop,
        kHeroUIAdvToShop,
        kHeroUIPvpTeamToShop,
        kHeroUIPvpArenaToShop,
        kHeroUITownBattleToShop,
        kHeroUIEvolutionToShop,
        kAchievementUI,
        kFriendUI,
        kSomeoneUI,
        kGuardianUpgrade,
        kGuardianInfo,
        kMakeItemDlg,
        kTownInfoUI,
        kSkillUpgrade,
        kGuildUI,
        kCostumeListUI,
        kHeroCostumeUI,
        kGuildUIList,
        kGuildMakeStateUI,
        kGuildMakeDispatchUI,
        kGuildMakeDispatchListUI,
        kGuildMakeTransferListUI,
        kGuildUIShop,
        kGuildUIRank,
        kGuildSupportUI,
        kHeroManageUI,
        kEquipEnchantUI,
        kFormationManageUI,
        kHeroEnchantUI,
        kHeroMixUI,
        kEquipOptionUI,
        kHeroEvolutionUI,
        kHeroTrascendenceUI,
        kMainLobbyUI,
        kCastleBattleReadyUI,
        kCastleEnemyInfoUI,
        kCastleMissionUI,
        kCastleMissionEnemyInfoUI,
        kCaatleMissionTeamUI,
        kCastleLobby,
        kItemCreateUI,
        kConstellationUI,
        kGuildMainUI,
        kChallengeTowerSelectUI,
        kChallengeTowerUI,
        kBossRaidInfoUI,
        kBossRaidReadyUI,
        kBossRaidStoreUI,
        kGoblinCastleListUI,
        kGoblinCasltleEnemyInfoUI,
        kEventMissionUI,
        kBingoEventUI,
    }

    /// <summary>
    /// Singleton reference read by other UI classes and by this class itself. The first instance to
    /// run Awake claims it, and a later instance leaves it pointing at the first one.
    /// </summary>
    public static TopInfoUI Instance;
    /// <summary>
    /// Child object that Start switches on the first time this component starts. The bar as a whole
    /// is shown and hidden by activating this component's own game object.
    /// </summary>
    public GameObject _uiObj;
    public UILabel _gemLabel;
    public UILabel _goldLabel;
    public UILabel _friendshipPointLabel;
    public UILabel _ppLabel;
    /// <summary>
    /// Only element 0 is used: UpdatePP swaps its sprite name to match the ticket type being
    /// counted.
    /// </summary>
    public UISprite[] _ppIcon;
    /// <summary>
    /// Visibility groups for the counters. ChangeState first switches the four currency groups on,
    /// then lets each state branch switch some off again, so a state that says nothing about a
    /// group shows it.
    /// </summary>
    public GameObject _ppGameObject;
    public GameObject _goldGameObject;
    public GameObject _gemGameObject;

    public GameObject _friendshipGameObject;
    /// <summary>
    /// Mail, options and chat buttons. Unlike the currency groups they are not reset at the top of
    /// ChangeState, so a state whose branch doesn't set them keeps the previous state's choice.
    /// </summary>
    public GameObject _mailGameObject;
    public GameObject _optionGameObject;
    public GameObject _chatGameObject;

    public UILabel _label_TopInfoTitle;
    public UIButton _button_BackButton;
    /// <summary>
    /// Purchase shortcuts beside the gold and gem counters. ChangeState re-enables each one
    /// whenever its counter is visible, and only kHeroUITownBattleEnemyInfo hides them afterwards.
    /// </summary>
    public UIButton _btnGoldPlus;
    public UIButton _btnGemPlus;
    /// <summary>
    /// Extra counter panel shared by secret keys and raid coins. ChangeState hides it on every
    /// state change; only the boss-raid states, ShowSecretKeyCount and ShowRaidCoinCount switch it
    /// on.
    /// </summary>
    public GameObject obj_secret;
    public UILabel label_secretKey_count;
    public UISprite sprite_secretKey_icon;
    /// <summary>
    /// Current screen. It selects what Escape and the back button do and which ticket UpdatePP
    /// counts, and ChangeState ignores requests equal to it.
    /// </summary>
    public TopInfoUI.TopInfoUIState _state;
    /// <summary>
    /// Mail badges in the bar. LobbyMailNew and LobbyMailNotice toggle them, and opening the mail
    /// box clears both.
    /// </summary>
    public UISprite _spriteLobbyNewSign;
    public UISprite _spriteLobbyNoticeSign;
    /// <summary>
    /// Recharge seconds read on the latest pass of UpdatePPLabel; the countdown loop continues
    /// while this is above zero.
    /// </summary>
    private int tempChargeTime = 0;

    /// <summary>
    /// Registers the singleton and hides the bar at once, so the bar starts invisible until
    /// ChangeState or Show activates it. Because Hide deactivates this game object, Update does not
    /// run and Escape is not handled until then, and Start is deferred to the first activation.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        Hide();
    }

    /// <summary>
    /// Runs once, on the first frame the bar is active: it turns on the inner UI object and fills
    /// every counter. Later activations go through Show, which refreshes the counters again.
    /// </summary>
    void Start()
    {
        _uiObj.SetActive(true);

        UpdateTopInfo();
    }

    /// <summary>
    /// Handles Escape only while the bar is active, and each press does at most one thing. It is
    /// ignored while the level-up, connect or web-view overlays are visible. During the tutorial it
    /// triggers the exit prompt. Otherwise it closes the first open popup in a fixed priority list,
    /// and only when none is open falls through to lobby handling or the back button.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // While any of these three overlays is visible, Escape does nothing at all, not even
            // the exit prompt.
            if (AccountLevelUpUI.Instance != null && AccountLevelUpUI.Instance.gameObject.activeInHierarchy == true)
                return;

            if (ConnectUI.Instance && ConnectUI.Instance.gameObject.activeSelf)
                return;

            if (WebViewCloseButton.Instance != null && WebViewCloseButton.Instance.gameObject.activeSelf)
                return;

            // With the tutorial visible, the whole popup chain is skipped and Escape goes to the
            // exit-game prompt in the final else.
            if (!(TutorialUI.Instance != null && TutorialUI.Instance.gameObject.activeSelf))
            {
                // The big event popup has a cancellation sub-view; Escape closes that sub-view
                // through its own exit handler rather than the main exit.
                if (BigSizeEventPopupUI.Instance != null && BigSizeEventPopupUI.Instance._uiObj.activeInHierarchy)
                {
                    if (BigSizeEventPopupUI.Instance._CancellationObj.activeSelf)
                        BigSizeEventPopupUI.Instance.OnClickCancellationExit();
                    else
                        BigSizeEventPopupUI.Instance.OnClickExit();
                }
                else if(EventLinkUI.Instance != null && EventLinkUI.Instance.gameObject.activeSelf)
                {
                    EventLinkUI.Instance.OnClickClose();
                }
                else if (ChattingUI.Instance != null && ChattingUI.Instance.IsShow)
                {
                    ChattingUI.Instance.Hide();
                }
                else if (ExitMessageBoxUI.Instance.gameObject.activeInHierarchy == true)
                {
                    // Reached only when the entries above are closed. ExitMessageBoxUI,
                    // MessageBoxUI, TownObjectUpgradeUI and HeroManageUI are used in these tests
                    // without null checks, so they must exist in any scene where Escape gets this
                    // far.
                    ExitMessageBoxUI.Instance.Hide();
                }
                else if (MessageBoxUI.Instance.gameObject.activeInHierarchy == true)
                {
                    MessageBoxUI.Instance.Hide();
                }
                else if (TownObjectUpgradeUI.Instance.gameObject.activeInHierarchy == true)
                {
                    TownObjectUpgradeUI.Instance.Hide();
                }
                else if (CommonInfoUI.Instance != null && CommonInfoUI.Instance.gameObject.activeInHierarchy == true)
                {
                    CommonInfoUI.Instance.Hide();
                }
                else if (ManagementPopupUI.Instance != null && ManagementPopupUI.Instance.gameObject.activeSelf == true)
                {
                    // The management popup is closed by asking the active management screen to
                    // step back. When ManagementUI is missing or reports kUnknown, Escape does
                    // nothing here, because this branch has already been taken and ends the chain.
                    if (ManagementUI.Instance && ManagementUI.Instance.CurrentManageType != ManagementUI.ManageType.kUnknown)
                        ManagementUI.Instance.CurrentManageUI.TopInfoBack();
                }
                else if (HeroManageUI.Instance._obj_enchantButtonList.activeSelf || HeroManageUI.Instance._obj_growthButtonList.activeSelf || HeroManageUI.Instance._obj_teamFormationBtnList.activeSelf)
                {
                    // Any one of the three hero button lists being open closes all three, so no
                    // list survives the press.
                    HeroManageUI.Instance.OnClickCloseHeroGrowthBtnList();
                    HeroManageUI.Instance.OnClickCloseHeroEnchantBtnList();
                    HeroManageUI.Instance.OnClickCloseTeamFormation();
                }
                else if (GuildManageUI.Instance != null && GuildManageUI.Instance.gameObject.activeSelf)
                {
                    GuildManageUI.Instance.Hide();
                }
                else if (GuildCreateUI.Instance != null && GuildCreateUI.Instance.gameObject.activeSelf)
                {
                    GuildCreateUI.Instance.Hide();
                }
                else if (GuildAppointUI.Instance != null && GuildAppointUI.Instance.gameObject.activeSelf)
                {
                    GuildAppointUI.Instance.Hide();
                }
                else if (GuildMakeRewardUI.Instance != null && GuildMakeRewardUI.Instance.gameObject.activeSelf)
                {
                    GuildMakeRewardUI.Instance.Hide();
                }
                else if (GuildSupportBuildingUI.Instance != null && GuildSupportBuildingUI.Instance.gameObject.activeSelf)
                {
                    GuildSupportBuildingUI.Instance.Hide();
                }
                else if (GuildSupportHeroInfoUI.Instance != null && GuildSupportHeroInfoUI.Instance.gameObject.activeSelf)
                {
                    GuildSupportHeroInfoUI.Instance.Hide();
                }
                else if (GuildSupportHeroConfirmUI.Instance != null && GuildSupportHeroConfirmUI.Instance.gameObject.activeSelf)
                {
                    GuildSupportHeroConfirmUI.Instance.Hide();
                }
                else if (BingoEventUI.Instance != null && BingoEventUI.Instance.gameObject.activeSelf && BingoEventUI.Instance._BingoGetInfoObj.activeSelf)
                {
                    BingoEventUI.Instance.OnCloseBingoGetInfo();
                }
                else if (_state == TopInfoUIState.kMainLobbyUI)
                {
                    // The main lobby has no parent screen, so Escape works through it in order. It
                    // closes the options sub-panels first (credits, then the first message-box
                    // type, then the clause panel, then the options window). Next come the daily
                    // reward, then the shop. Only with nothing open does it ask whether to exit
                    // the game.
                    if (GameOptionsUI.Instance != null && GameOptionsUI.Instance.gameObject.activeSelf)
                    {
                        if(GameOptionsUI.Instance.obj_credit != null && GameOptionsUI.Instance.obj_credit.activeSelf){
                            GameOptionsUI.Instance.CreditHide();
                            return;
                        }else if(GameOptionsUI.Instance._msgBoxObjType[0] != null && GameOptionsUI.Instance._msgBoxObjType[0].activeSelf){
                            GameOptionsUI.Instance.MsgBoxClose();
                            return;
                        }
                        else if(GameOptionsUI.Instance.ClausePanelObj.activeSelf){
                            GameOptionsUI.Instance.OnClickHideClause();
                            return;
                        }else{
                            GameOptionsUI.Instance.Hide();
                            return;
                        }
                    }
                    else if (DailyRewardUI.Instance != null && DailyRewardUI.Instance.gameObject.activeSelf)
                    {
                        // The first-of-day reward view has its own hide routine; every other daily
                        // reward state uses the normal Hide.
                        if (DailyRewardUI.Instance.CurrentState != DailyRewardUI.State.kShowTodayFirst)
                        {
                            DailyRewardUI.Instance.Hide();
                        }
                        else
                        {
                            DailyRewardUI.Instance.HideTodayFirst();
                        }
                    }
                    else if (ShopUI.Instance != null && ShopUI.Instance.gameObject.activeSelf)
                    {
                        ShopUI.Instance.HideBeforeCheck();
                    }
                    else
                        ExitMessageBoxUI.Instance.PushMessageBox(
                            InGameSystemMessage.GetPropertyFromLanguage("ExitGame"),
                            Main.Instance.gameObject,
                            "OnExitGame",
                            InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
                }
                else
                {
                    // Outside the main lobby, Escape behaves exactly like the back button, so
                    // navigation rules live in OnBackButtonClick.
                    OnBackButtonClick();
                }

            }
            else
            {
                // The exit prompt names Main's game object and the string OnExitGame as its
                // confirm target, so the compiler does not check that method name. The OK caption
                // comes from the message table.
                ExitMessageBoxUI.Instance.PushMessageBox(
                    InGameSystemMessage.GetPropertyFromLanguage("ExitGame"),
                    Main.Instance.gameObject,
                    "OnExitGame",
                    InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
            }
        }
    }

    /// <summary>
    /// Refreshes the gem, gold, friendship and ticket displays from current player data. Because it
    /// ends in UpdatePP, it also stops or restarts the ticket countdown.
    /// </summary>
    public void UpdateTopInfo()
    {
        UpdateGemLabel();
        UpdateGoldLabel();
        UpdateFriendshipPointLabel();
        UpdatePP();
    }

    public void UpdateGemLabel()
    {
        // Counts above 100000 are shortened to thousands with a K suffix. For an integer count
        // such as 123456, integer division gives 123 and the label reads 123K. A count of exactly
        // 100000 is not above the limit and shows in full as 100,000.
        if (UserInfo.Instance.UserInfoData.gem > 100000)
        {
            _gemLabel.text = string.Format("{0}K", UserInfo.Instance.UserInfoData.gem / 1000);
        }
        else
        {
            _gemLabel.text = UserInfo.Instance.UserInfoData.gem.ToString("#,##0");
        }
    }

    public void UpdateGoldLabel()
    {
        // The custom format groups thousands and always prints at least one digit: 1234567 becomes
        // 1,234,567 and 0 stays 0. The group separator follows the current culture.
        _goldLabel.text = UserInfo.Instance.UserInfoData.gold.ToString("#,##0");
    }

    public void UpdateGuildCoin()
    {
    }

    public void UpdateFriendshipPointLabel()
    {
        // N0 groups thousands with no decimal places; the outer Format inserts that string
        // unchanged.
        _friendshipPointLabel.text = string.Format("{0}", UserInfo.Instance.UserInfoData.friendship_point.ToString("N0"));
    }

    /// <summary>
    /// Picks one of four ticket kinds from the scene name and _state, sets the icon, then either
    /// shows a capped count or starts the countdown coroutine. The castle test runs first, so in
    /// the castle_lobby scene the town battle ticket is shown whatever _state says. At the cap the
    /// label reads count/max Max; for example, 5 keys with a cap of 5 give 5/5 Max.
    /// </summary>
    public void UpdatePP()
    {
        int store_play_point;

        // kShopUI counts as castle only while CastleLobbyUI is active. CastleLobbyUI.Instance is
        // read here without a null check whenever _state is kShopUI and the earlier tests did not
        // match.
        if (Application.loadedLevelName == "castle_lobby" ||
            _state == TopInfoUIState.kCastleBattleReadyUI || _state == TopInfoUIState.kCastleMissionUI || _state == TopInfoUIState.kCastleEnemyInfoUI
            || _state == TopInfoUIState.kCastleMissionEnemyInfoUI || _state == TopInfoUIState.kGoblinCasltleEnemyInfoUI
            || (((_state == TopInfoUIState.kShopUI) && (CastleLobbyUI.Instance.gameObject.activeSelf))))
        {
            _ppIcon[0].spriteName = "ticket_plunder";
            store_play_point = TownInfo.Instance.TownBattleInfoData.town_battle_play_point;

			// Both the capped path and the countdown path stop any running countdown first.
			// StopCoroutine by name only stops coroutines that were started by name, which is why
			// StartCoroutine also passes the string. The stop-then-start pair keeps at most one
			// countdown running.
			if(store_play_point >= UserInfo.Instance.GetAutoChargeMaxTownBattleTicket()){
				StopCoroutine("UpdatePPLabel");
               	_ppLabel.text = string.Format("{0}/{1} Max",  store_play_point, UserInfo.Instance.GetAutoChargeMaxTownBattleTicket());
       		}else{
				StopCoroutine("UpdatePPLabel");		
                StartCoroutine("UpdatePPLabel");
			}
        }
        else
        {
            // PvP team tickets cover the team lobby, its ready screen, and the shop opened over
            // the team screen. The cap comes from the global table entry TeamMatchTicketMax.
            if (_state == TopInfoUIState.kPvpTeam || _state == TopInfoUIState.kPvpTeamReadyUI || (_state == TopInfoUIState.kShopUI && PvpTeamUI.Instance.gameObject.activeInHierarchy))
			{
                _ppIcon[0].spriteName = "Icon_ticket_team";
                store_play_point = PvpTeamManager.Instance._pvpTeamInfo.pvp_play_point;

				if(store_play_point >= Table<GlobalTableData>.GetProperty("TeamMatchTicketMax").Note)
                {
                    StopCoroutine("UpdatePPLabel");
                    _ppLabel.text = string.Format("{0}/{1} Max",  store_play_point, Table<GlobalTableData>.GetProperty("TeamMatchTicketMax").Note);
                }
                else
                {
                    StopCoroutine("UpdatePPLabel");
                    StartCoroutine("UpdatePPLabel");
                }

            }
            else if (_state == TopInfoUIState.kPvpArena || (_state == TopInfoUIState.kShopUI && PvpArenaUI.Instance.gameObject.activeInHierarchy))
            {
                // Arena tickets follow the same pattern, with the PvpArenaTicketMax table entry as
                // the cap.
                _ppIcon[0].spriteName = "Icon_ticket_arena";
                store_play_point = PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point;
                
                if (store_play_point >= Table<GlobalTableData>.GetProperty("PvpArenaTicketMax").Note)
                {
                    StopCoroutine("UpdatePPLabel");
                    _ppLabel.text = string.Format("{0}/{1} Max", store_play_point, Table<GlobalTableData>.GetProperty("PvpArenaTicketMax").Note);
                }
                else
                {
                    StopCoroutine("UpdatePPLabel");
                    StartCoroutine("UpdatePPLabel");
                }
            }
            else
            {
                // Every remaining state, including the lobby and hero screens, shows adventure
                // keys capped by GetAutoChargeMaxKey.
                _ppIcon[0].spriteName = "icon_lobby_key_01";
                store_play_point = UserInfo.Instance.UserInfoData.adv_play_point;

                if (store_play_point >= UserInfo.Instance.GetAutoChargeMaxKey())
                {
                    StopCoroutine("UpdatePPLabel");
                    _ppLabel.text = string.Format("{0}/{1} Max", store_play_point, UserInfo.Instance.GetAutoChargeMaxKey());
                }
                else
                {
                    StopCoroutine("UpdatePPLabel");
                    StartCoroutine("UpdatePPLabel");
                }
            }
        }
    }

    /// <summary>
    /// Countdown loop for a ticket below its cap. Each pass re-runs UpdatePP's branch tests, so a
    /// state change mid-countdown switches which ticket is shown. It writes count/max followed by
    /// the recharge time as minutes:seconds, stores the seconds in tempChargeTime and waits one
    /// second. The loop never changes the seconds itself; it only re-reads the data objects, so the
    /// display moves only as those fields change.
    /// </summary>
    private IEnumerator UpdatePPLabel()
    {
        do
        {
            if (Application.loadedLevelName == "castle_lobby" ||
            _state == TopInfoUIState.kCastleBattleReadyUI || _state == TopInfoUIState.kCastleMissionUI || _state == TopInfoUIState.kCastleEnemyInfoUI
            || _state == TopInfoUIState.kCastleMissionEnemyInfoUI || _state == TopInfoUIState.kGoblinCasltleEnemyInfoUI
            || (((_state == TopInfoUIState.kShopUI) && (CastleLobbyUI.Instance.gameObject.activeSelf))))
            {
				if(TownInfo.Instance.TownBattleInfoData.town_battle_play_point == 0){
					yield return new WaitForSeconds(0.1f); ///콜백 늦어짐 처리
				}
				
                // Seconds are split with integer division and remainder, and only the seconds part
                // is padded: 125 gives 2:05, 605 gives 10:05, and 3600 gives 60:00.
                _ppLabel.text = string.Format("{0}/{1} {2}:{3}",
										TownInfo.Instance.TownBattleInfoData.town_battle_play_point, 
                                        UserInfo.Instance.GetAutoChargeMaxTownBattleTicket(),
										TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds / 60,
										(TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds % 60).ToString("00"));
				// The value stored here decides the loop test after the one-second wait, so the
				// loop ends on the pass that read a zero or negative time.
				tempChargeTime = TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds;

            }
            else if (_state == TopInfoUIState.kPvpTeam || _state == TopInfoUIState.kPvpTeamReadyUI || (_state == TopInfoUIState.kShopUI && PvpTeamUI.Instance.gameObject.activeInHierarchy))
            {
                _ppLabel.text = string.Format("{0}/{1} {2}:{3}",
                                        PvpTeamManager.Instance._pvpTeamInfo.pvp_play_point,
                                        Table<GlobalTableData>.GetProperty("TeamMatchTicketMax").Note,
                                        PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds / 60,
                                        (PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds % 60).ToString("00"));
                tempChargeTime = PvpTeamManager.Instance._pvpTeamInfo.next_charge_pvp_play_point_seconds;
            }
            else if (_state == TopInfoUIState.kPvpArena || (_state == TopInfoUIState.kShopUI && PvpArenaUI.Instance.gameObject.activeInHierarchy))
            {
                _ppLabel.text = string.Format("{0}/{1} {2}:{3}",
                                        PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point,
                                        Table<GlobalTableData>.GetProperty("PvpArenaTicketMax").Note,
                                        PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point_charge_time_seconds / 60,
                                        (PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point_charge_time_seconds % 60).ToString("00"));
                tempChargeTime = PvpArenaManager.Instance._pvpArenaInfo.pvp_arena_play_point_charge_time_seconds;
            }
            else
            {
                _ppLabel.text = string.Format("{0}/{1} {2}:{3}", UserInfo.Instance.UserInfoData.adv_play_point, 
                                        UserInfo.Instance.GetAutoChargeMaxKey(),
                                        UserInfo.Instance.UserInfoData.adv_play_point_next_charge_seconds / 60, 
                                        (UserInfo.Instance.UserInfoData.adv_play_point_next_charge_seconds % 60).ToString("00"));
                tempChargeTime = UserInfo.Instance.UserInfoData.adv_play_point_next_charge_seconds;
            }

            // One label update per second; the pause also lets the data change between reads.
            yield return new WaitForSeconds(1.0f);

        } while (tempChargeTime > 0);

        // When the recharge time runs out, UpdatePP checks the cap again and either shows the Max
        // label or starts a new countdown.
        UpdatePP();
        yield break;
    }

    /// <summary>
    /// Activates the bar and refreshes every counter. An activation that bypasses Show misses this
    /// refresh, except the very first one, which Start covers.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        UpdateTopInfo();
    }

    /// <summary>
    /// Returns early when the bar is already inactive, so repeated calls don't hide the simple chat
    /// again. Deactivating the game object also stops this component's coroutines, including the
    /// ticket countdown and the mail wait; Show restarts the countdown through UpdateTopInfo.
    /// </summary>
    public void Hide()
    {
        if (!gameObject.activeSelf)
            return;

        gameObject.SetActive(false);

        if (ChattingUI.Instance != null)
        {
            ChattingUI.Instance.HideSimpleChat();
        }
    }

    /// <summary>
    /// Reconfigures the bar for a new screen in four steps. It resets the shared counters, then
    /// applies the layout branch for the state. It then restores the purchase buttons and sets the
    /// title in a second chain, and finally records the state and refreshes the ticket display.
    /// Asking for the current state returns at once with nothing refreshed. States with no layout
    /// branch never call Show, so a hidden bar stays hidden. These include kGuildUIList,
    /// kGuildUIShop, kBossRaidReadyUI, kBossRaidStoreUI and the Up1, Mix1, Evolution1 and
    /// TransLevel1 states.
    /// </summary>
    public void ChangeState(TopInfoUIState state)
    {
        if (_state == state)
            return;
        
        // Baseline for every state: all four counters on and the secret panel off, so the branches
        // below only state what differs.
        _goldGameObject.SetActive(true);
        _gemGameObject.SetActive(true);
        _friendshipGameObject.SetActive(true);
        _ppGameObject.SetActive(true);
        obj_secret.SetActive(false);

        // Most screens share this layout: counters as reset above, no mail or option buttons, and
        // chat, title and back button on.
        if (state == TopInfoUIState.kPvpTeam
            || state == TopInfoUIState.kMailUI
            || state == TopInfoUIState.kPictureBookUI
            || state == TopInfoUIState.kShopUI
            || state == TopInfoUIState.kPvpMode
            || state == TopInfoUIState.kPvpArena
            || state == TopInfoUIState.kHeroUIUptoShop
            || state == TopInfoUIState.kHeroUIMixtoShop
            || state == TopInfoUIState.kHeroUIPvpTeamToShop
            || state == TopInfoUIState.kHeroUIPvpArenaToShop
            || state == TopInfoUIState.kHeroUITownBattleToShop
            || state == TopInfoUIState.kHeroUIAdvToShop
            || state == TopInfoUIState.kFriendUI
            || state == TopInfoUIState.kHeroUIEvolutionToShop
            || state == TopInfoUIState.kHeroUIRandomToShop
            || state == TopInfoUIState.kHeroUITeam
            || state == TopInfoUIState.kHeroUIUp
            || state == TopInfoUIState.kHeroUIMix
            || state == TopInfoUIState.kHeroUIEvolution
            || state == TopInfoUIState.kHeroUIEquip
            || state == TopInfoUIState.kHeroUIEquipMix
            || state == TopInfoUIState.kHeroUIEquipUp
            || state == TopInfoUIState.kHeroUITownBattle
            || state == TopInfoUIState.kAchievementUI
            || state == TopInfoUIState.kTownObjectInfo
            || state == TopInfoUIState.kTownBattleLobby
            || state == TopInfoUIState.kHeroUITownBattleEnemyInfo
            || state == TopInfoUIState.kShopUIPurchase
            || state == TopInfoUIState.kGuardianUpgrade
            || state == TopInfoUIState.kTownInfoUI
            || state == TopInfoUIState.kSkillUpgrade
            || state == TopInfoUIState.kHeroUIAdvTeam
            || state == TopInfoUIState.kHeroUIAdvShare
            || state == TopInfoUIState.kHeroUIPvpTeam
            || state == TopInfoUIState.kHeroUIPvpTeamTeam
            || state == TopInfoUIState.kHeroUIPvpTeamShare
            || state == TopInfoUIState.kHeroUIPvpArena
            || state == TopInfoUIState.kHeroUIPvpArenaTeam
            || state == TopInfoUIState.kHeroUIPvpArenaShare
            || state == TopInfoUIState.kHeroUITownBattleTeam
            || state == TopInfoUIState.kHeroUITransLevel
            || state == TopInfoUIState.kGuildUI
            || state == TopInfoUIState.kGuildMakeStateUI
            || state == TopInfoUIState.kGuildMakeDispatchListUI
            || state == TopInfoUIState.kGuildMakeTransferListUI
            || state == TopInfoUIState.kGuildMakeDispatchUI
            || state == TopInfoUIState.kGuildUIRank
            || state == TopInfoUIState.kGuildSupportUI
            || state == TopInfoUIState.kHeroManageUI
            || state == TopInfoUIState.kEquipEnchantUI
            || state == TopInfoUIState.kFormationManageUI
            || state == TopInfoUIState.kHeroEnchantUI
            || state == TopInfoUIState.kHeroMixUI
            || state == TopInfoUIState.kEquipOptionUI
            || state == TopInfoUIState.kHeroEvolutionUI
            || state == TopInfoUIState.kGuildMainUI
            || state == TopInfoUIState.kChallengeTowerSelectUI
            || state == TopInfoUIState.kChallengeTowerUI
            || state == TopInfoUIState.kHeroTrascendenceUI
            || state == TopInfoUIState.kBossRaidInfoUI
            || state == TopInfoUIState.kPvpTeamReadyUI)
        {
            Show();
            _mailGameObject.SetActive(false);
            _optionGameObject.SetActive(false);
            _chatGameObject.SetActive(true);
            _label_TopInfoTitle.gameObject.SetActive(true);
            _button_BackButton.gameObject.SetActive(true);
        }
        else if (state == TopInfoUIState.kLobby)
        {
            Show();
            // The classic lobby also moves the ticket, gold and gem groups to local position zero
            // before showing mail, options and chat without a title or back button.
            _ppGameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            _ppGameObject.SetActive(true);
            _goldGameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            _goldGameObject.SetActive(true);
            _gemGameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            _gemGameObject.SetActive(true);
            _friendshipGameObject.SetActive(true);
            _mailGameObject.SetActive(true);
            _optionGameObject.SetActive(true);
            _chatGameObject.SetActive(true);
            _label_TopInfoTitle.gameObject.SetActive(false);
            _button_BackButton.gameObject.SetActive(false);
        }
        else if (state == TopInfoUIState.kQuestLobby
            || state == TopInfoUIState.kHeroUIAdv
            || state == TopInfoUIState.kHeroUIPlaceHeroObject
            || state == TopInfoUIState.kHeroUIPlaceHeroCastle)
        {
            // Sets the quest-mode title for this group. For kHeroUIAdv and the two placement
            // states, the title chain below replaces it; kQuestLobby keeps it.
            Show();
            _ppGameObject.SetActive(true);
            _goldGameObject.SetActive(true);
            _gemGameObject.SetActive(true);
            _friendshipGameObject.SetActive(true);
            _mailGameObject.SetActive(false);
            _optionGameObject.SetActive(false);
            _chatGameObject.SetActive(true);
            _label_TopInfoTitle.gameObject.SetActive(true);
            _button_BackButton.gameObject.SetActive(true);
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_QuestMode");
        }
        else if (state == TopInfoUIState.kMainLobbyUI)
        {
            Show();

            // _state is set before MainLobbyUI.Show, so any code reached from Show that reads
            // TopInfoUI._state already sees kMainLobbyUI. The final assignment below writes the
            // same value.
            _state = state;
            MainLobbyUI.Instance.Show();

            // The adventure quest screen is closed whenever the main lobby comes back, if that
            // screen exists.
            if (AdvQuestUI.Instance != null)
            {
                AdvQuestUI.Instance.Hide();
            }

            _ppGameObject.SetActive(true);
            _goldGameObject.SetActive(true);
            _gemGameObject.SetActive(true);
            _friendshipGameObject.SetActive(true);
            _mailGameObject.SetActive(true);
            _optionGameObject.SetActive(true);
            _chatGameObject.SetActive(true);
            _label_TopInfoTitle.gameObject.SetActive(false);
            _button_BackButton.gameObject.SetActive(false);
        }
        else if (state == TopInfoUIState.kCostumeListUI)
        {
            Show();

            _state = state;

            // The costume list hides only the ticket counter and keeps mail and options available.
            _ppGameObject.SetActive(false);
            _goldGameObject.SetActive(true);
            _gemGameObject.SetActive(true);
            _friendshipGameObject.SetActive(true);
            _mailGameObject.SetActive(true);
            _optionGameObject.SetActive(true);
            _chatGameObject.SetActive(true);
            _label_TopInfoTitle.gameObject.SetActive(true);
            _button_BackButton.gameObject.SetActive(true);
        }
        else if (state == TopInfoUIState.kHeroCostumeUI)
        {
            Show();

            _state = state;

            // The hero costume view hides every counter and button except the title and back
            // button.
            _ppGameObject.SetActive(false);
            _goldGameObject.SetActive(false);
            _gemGameObject.SetActive(false);
            _friendshipGameObject.SetActive(false);
            _mailGameObject.SetActive(false);
            _optionGameObject.SetActive(false);
            _chatGameObject.SetActive(false);
            _label_TopInfoTitle.gameObject.SetActive(true);
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("Costume");
            _button_BackButton.gameObject.SetActive(true);
        }
        else if (state == TopInfoUIState.kSomeoneUI)
        {
            // kSomeoneUI hides everything, including the title and back button. Its case in
            // OnBackButtonClick is still reachable through Escape.
            Show();
            _ppGameObject.SetActive(false);
            _goldGameObject.SetActive(false);
            _gemGameObject.SetActive(false);
            _friendshipGameObject.SetActive(false);
            _mailGameObject.SetActive(false);
            _optionGameObject.SetActive(false);
            _chatGameObject.SetActive(false);
            _label_TopInfoTitle.gameObject.SetActive(false);
            _button_BackButton.gameObject.SetActive(false);
        }
        else if (state == TopInfoUIState.kMakeItemDlg)
        {
            // kMakeItemDlg neither shows the bar nor changes the other elements; it only hides the
            // back button. The kMakeItemDlg case in OnBackButtonClick switches it back on.
            _button_BackButton.gameObject.SetActive(false);
        }
        else if (state == TopInfoUIState.kCastleLobby
            || state == TopInfoUIState.kGuardianInfo
            || state == TopInfoUIState.kItemCreateUI
            || state == TopInfoUIState.kConstellationUI
            || state == TopInfoUIState.kGoblinCastleListUI)
        {
            Show();

            // Entering the castle lobby hides the main lobby and shows CastleLobbyUI, or only runs
            // its tutorial check when it is already visible. The other states in this group keep
            // mail and options hidden.
            if (state == TopInfoUIState.kCastleLobby)
            {
                _mailGameObject.SetActive(true);
                _optionGameObject.SetActive(true);
                MainLobbyUI.Instance.Hide();

                if (CastleLobbyUI.Instance.gameObject.activeSelf == false)
                {
                    CastleLobbyUI.Instance.Show();
                }
                else
                {
                    CastleLobbyUI.Instance.TutorialCheck();
                }
            }
            else
            {
                _mailGameObject.SetActive(false);
                _optionGameObject.SetActive(false);
            }

            _chatGameObject.SetActive(true);
            _label_TopInfoTitle.gameObject.SetActive(true);
            _button_BackButton.gameObject.SetActive(true);
        }
        else if (state == TopInfoUIState.kCastleBattleReadyUI || state == TopInfoUIState.kCastleMissionUI 
            || state == TopInfoUIState.kCastleMissionEnemyInfoUI
            || state == TopInfoUIState.kCaatleMissionTeamUI || state == TopInfoUIState.kGoblinCasltleEnemyInfoUI)
        {
            Show();
            _state = state;
            _mailGameObject.SetActive(false);
            _optionGameObject.SetActive(false);
            _chatGameObject.SetActive(true);
            _label_TopInfoTitle.gameObject.SetActive(true);
            _button_BackButton.gameObject.SetActive(true);
        }
        else if (state == TopInfoUIState.kCastleEnemyInfoUI)
        {
            // Castle enemy info differs from the castle battle screens only in keeping the option
            // button visible.
            Show();
            _mailGameObject.SetActive(false);
            _optionGameObject.SetActive(true);
            _chatGameObject.SetActive(true);
            _label_TopInfoTitle.gameObject.SetActive(true);
            _button_BackButton.gameObject.SetActive(true);
        }
        else if (state == TopInfoUIState.kEventMissionUI)
        {
            // The event mission screen hides all counters and the mail, option and chat buttons,
            // leaving only its title and the back button.
            Show();
            _mailGameObject.SetActive(false);
            _optionGameObject.SetActive(false);
            _chatGameObject.SetActive(false);
            _ppGameObject.SetActive(false);
            _goldGameObject.SetActive(false);
            _gemGameObject.SetActive(false);
            _friendshipGameObject.SetActive(false);
            _label_TopInfoTitle.gameObject.SetActive(true);
            _button_BackButton.gameObject.SetActive(true);
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("EventMission_TopInfo_Title"); 
        }
        else if (state == TopInfoUIState.kBingoEventUI)
        {
            // The bingo screen keeps the counters and chat, hides mail and options, and sets its
            // own title.
            Show();
            _mailGameObject.SetActive(false);
            _optionGameObject.SetActive(false);
            _chatGameObject.SetActive(true);
            _ppGameObject.SetActive(true);
            _goldGameObject.SetActive(true);
            _gemGameObject.SetActive(true);
            _friendshipGameObject.SetActive(true);
            _label_TopInfoTitle.gameObject.SetActive(true);
            _button_BackButton.gameObject.SetActive(true);
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("BingoEvent");
        }

        // Purchase buttons come back whenever their counter is visible. This runs before the title
        // chain, so the kHeroUITownBattleEnemyInfo branch below can still hide them for that
        // state; any later state change shows them again.
        if (_gemGameObject != null && _gemGameObject.activeSelf)
        {
            if (_btnGemPlus != null && !_btnGemPlus.gameObject.activeSelf)
                _btnGemPlus.gameObject.SetActive(true);
        }

        if (_goldGameObject != null && _goldGameObject.activeSelf)
        {
            if (_btnGoldPlus != null && !_btnGoldPlus.gameObject.activeSelf)
                _btnGoldPlus.gameObject.SetActive(true);
        }
        
        // Second chain, for titles and per-state extras. It is separate from the layout chain, so
        // a state can match one branch in each.
        if(state == TopInfoUIState.kTownBattleLobby)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage(
                                        "StaticLabel_TownBattle");
        }
        else if (state == TopInfoUIState.kShopUI || state == TopInfoUIState.kHeroUIRandomToShop
          || state == TopInfoUIState.kHeroUIUptoShop || state == TopInfoUIState.kHeroUIMixtoShop
          || state == TopInfoUIState.kHeroUIPvpTeamToShop || state == TopInfoUIState.kHeroUIPvpArenaToShop 
          || state == TopInfoUIState.kHeroUITownBattleToShop || state == TopInfoUIState.kHeroUIAdvToShop
          || state == TopInfoUIState.kHeroUIEvolutionToShop)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage(
                "Text_Button_Lobby_Shop");

            // Opening the shop over the challenge tower select screen turns off that screen's
            // draggable camera. ChallengeTowerSelectUI.Instance is read here without a null check.
            if (ChallengeTowerSelectUI.Instance.gameObject.activeSelf)
                ChallengeTowerSelectUI.Instance._draggableCamera.gameObject.SetActive(false);


            // In gacha mode, the gacha title replaces the plain shop title set just above.
            if (ShopUI.Instance._isGachaState)
                _label_TopInfoTitle.text =
                    InGameMessageTable.GetPropertyFromLanguage("MainLobbyUI_ShopGacha_Button");

        }
        else if (state == TopInfoUIState.kPictureBookUI)
        {
            _label_TopInfoTitle.text =
                InGameMessageTable.GetPropertyFromLanguage("PictureBook");
        }
        else if (state == TopInfoUIState.kMailUI)
        {
            _label_TopInfoTitle.text =
                InGameMessageTable.GetPropertyFromLanguage("MailBox");
        }
        else if (state == TopInfoUIState.kHeroUIAdv)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage(
                                        "HeroUIAdvTopInfo");
        }
        else if (state == TopInfoUIState.kHeroUIPvpTeam)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage(
                                        "HeroUIPvpTeamTopInfo");
        }
        else if (state == TopInfoUIState.kHeroUIPvpArena)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage(
                                        "HeroUIPvpArenaTopInfo");
        }
        else if (state == TopInfoUIState.kHeroUITownBattle)
        {
            // Town battle titles depend on the hero UI content type. Daily and revenge runs get
            // their own titles; any other type, or a missing HeroUIManager, gets the generic one.
            if (HeroUIManager.Instance != null)
            {
                if (HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kTownBattleDaily)
                {
                    _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoTitle_TownBattleReady");
                }
                else if(HeroUIManager.Instance._contentType == HeroUIConst.ContentType.kTownBattleRevenge)
                {
                    _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoTitle_TownBattleReady.Revenge");
                }
                else
                {
                    _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroUITownBattleTopInfo");
                }
            }
            else
            {
                _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroUITownBattleTopInfo");
            }
        }
        else if (state == TopInfoUIState.kHeroUITeam ||
            state == TopInfoUIState.kHeroUIAdvTeam ||
            state == TopInfoUIState.kHeroUIAdvShare ||
            state == TopInfoUIState.kHeroUIPvpTeamTeam ||
            state == TopInfoUIState.kHeroUIPvpTeamShare ||
            state == TopInfoUIState.kHeroUIPvpArenaTeam ||
            state == TopInfoUIState.kHeroUIPvpArenaShare ||
            state == TopInfoUIState.kHeroUITownBattleTeam ||
            state == TopInfoUIState.kHeroUIPlaceHeroObject ||
            state == TopInfoUIState.kHeroUIPlaceHeroCastle)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage(
                "HeroUITeamTopInfo");
        }
        else if (state == TopInfoUIState.kHeroUIUp)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage(
                                        "HeroUIUpTopinfo");
        }
        else if (state == TopInfoUIState.kHeroUIMix)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage(
                "HeroUIMixTopinfo");
        }
        else if (state == TopInfoUIState.kCostumeListUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage(
                "Costume");
        }
        else if (state == TopInfoUIState.kHeroUITransLevel)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage(
                "Topinfo_HeroTransLevel");
        }
        else if (state == TopInfoUIState.kHeroUIEquip)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIEquipTopinfo");
        }
        else if (state == TopInfoUIState.kHeroUIEquipMix)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage(
                                        "HeroUIEquipMixTopinfo");
        }
        else if (state == TopInfoUIState.kHeroUIEquipUp)
        {
            // The equipment enhancement title is built from two table strings joined by a space.
            _label_TopInfoTitle.text =
                InGameMessageTable.GetPropertyFromLanguage("Equip")
                + " " + InGameMessageTable.GetPropertyFromLanguage("Enchant");
        }
        else if (state == TopInfoUIState.kPvpMode)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TopInfo_PvpMode");
        }
        else if (state == TopInfoUIState.kPvpTeam)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TopInfo_PvpTeam");
        }
        else if (state == TopInfoUIState.kPvpTeamReadyUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIPvpTeamTopInfo");
        }
        else if (state == TopInfoUIState.kPvpArena)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TopInfo_PvpArena");
        }
        else if (state == TopInfoUIState.kAchievementUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("AchievementUI_Topinfo");
        }
        else if (state == TopInfoUIState.kFriendUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("FriendUI_Title");
        }
        else if (state == TopInfoUIState.kHeroUIEvolution)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIEvolution_Topinfo");
        }
        else if (state == TopInfoUIState.kSomeoneUI)
        {
            // The title is set only when SomeoneUI exists, though the layout branch above has
            // already hidden the title label for this state.
            if (SomeoneUI.Instance != null)
                _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("Top_info_Title_SomeoneUI");
        }
        else if (state == TopInfoUIState.kGuardianInfo)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfo.GuardianInfoTitle");
        }
        else if (state == TopInfoUIState.kGuardianUpgrade)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfo.GuardianUpgradeTitle");
        }
        else if (state == TopInfoUIState.kHeroUITownBattleEnemyInfo)
        {
            // Both purchase buttons are hidden only when both references are set. They come back
            // on the next state change through the check above.
            if (_btnGemPlus != null && _btnGoldPlus != null)
            {
                _btnGemPlus.gameObject.SetActive(false);
                _btnGoldPlus.gameObject.SetActive(false);
            }
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("_lblTopInfoTownBattleEnemyInfo");
        }
        else if (state == TopInfoUIState.kShopUIPurchase)
        {
            // The purchase title comes from the shop itself; without a ShopUI the previous title
            // stays.
            if (ShopUI.Instance != null)
            {
                _label_TopInfoTitle.text = ShopUI.Instance.GetActiveTopInfo();
            }
        }
        else if (state == TopInfoUIState.kTownInfoUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("_label_TownInfoUI_Title");
        }
        else if (state == TopInfoUIState.kSkillUpgrade)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("_lagel_Skill_Upgrade_Title");
        }
        else if (state == TopInfoUIState.kGuildUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("Guild");
        }
        else if (state == TopInfoUIState.kGuildSupportUI)
        {
            // A missing or empty lookup keeps the previous title instead of blanking it.
            string key = InGameMessageTable.GetPropertyFromLanguage("TopInfo_GuildSupport");
            if (_label_TopInfoTitle != null && string.IsNullOrEmpty(key) == false)
            {
                _label_TopInfoTitle.text = key;
            }

            // The guild support, guild production and guild shop screens switch off chat, mail and
            // options after the layout chain has turned some of them on. Each switch has its own
            // null check.
            if (_chatGameObject != null)
            {
                _chatGameObject.gameObject.SetActive(false);
            }

            if (_mailGameObject != null)
            {
                _mailGameObject.gameObject.SetActive(false);
            }
            if (_optionGameObject != null)
            {
                _optionGameObject.gameObject.SetActive(false);
            }
        }
        else if (state == TopInfoUIState.kGuildMakeStateUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfo_GuildMake_State");
            if (_chatGameObject != null)
            {
                _chatGameObject.gameObject.SetActive(false);
            }
            if (_mailGameObject != null)
            {
                _mailGameObject.gameObject.SetActive(false);
            }
            if (_optionGameObject != null)
            {
                _optionGameObject.gameObject.SetActive(false);
            }
        }
        else if (state == TopInfoUIState.kGuildMakeDispatchUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfo_GuildMake_Dispatch");
            if (_chatGameObject != null)
            {
                _chatGameObject.gameObject.SetActive(false);
            }
            if (_mailGameObject != null)
            {
                _mailGameObject.gameObject.SetActive(false);
            }
            if (_optionGameObject != null)
            {
                _optionGameObject.gameObject.SetActive(false);
            }
        }
        else if (state == TopInfoUIState.kGuildMakeDispatchListUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfo_GuildMake_DispatchList");
            if (_chatGameObject != null)
            {
                _chatGameObject.gameObject.SetActive(false);
            }
            if (_mailGameObject != null)
            {
                _mailGameObject.gameObject.SetActive(false);
            }
            if (_optionGameObject != null)
            {
                _optionGameObject.gameObject.SetActive(false);
            }
        }
        else if (state == TopInfoUIState.kGuildMakeTransferListUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfo_GuildMake_TransferList");
            if (_chatGameObject != null)
            {
                _chatGameObject.gameObject.SetActive(false);
            }
            if (_mailGameObject != null)
            {
                _mailGameObject.gameObject.SetActive(false);
            }
            if (_optionGameObject != null)
            {
                _optionGameObject.gameObject.SetActive(false);
            }
        }
        else if (state == TopInfoUIState.kGuildUIList)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("topinfo_title_guild_list");
        }
        else if (state == TopInfoUIState.kGuildUIShop)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("GuildUIShopTitle");
            if (_chatGameObject != null)
            {
                _chatGameObject.gameObject.SetActive(false);
            }
            if (_mailGameObject != null)
            {
                _mailGameObject.gameObject.SetActive(false);
            }
            if (_optionGameObject != null)
            {
                _optionGameObject.gameObject.SetActive(false);
            }
        }
        else if (state == TopInfoUIState.kGuildUIRank)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("static_label_tab_rank");
        }
        else if (state == TopInfoUIState.kHeroManageUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kHeroManageUI");
        }
        else if (state == TopInfoUIState.kEquipEnchantUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kEquipEnchantUI");
        }
        else if (state == TopInfoUIState.kEquipOptionUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kEquipOptionUI");
        }
        else if (state == TopInfoUIState.kFormationManageUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kFormationManageUI");
        }
        else if (state == TopInfoUIState.kHeroEnchantUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kHeroEnchantUI");
        }
        else if (state == TopInfoUIState.kHeroTrascendenceUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kHeroTranscedenceUI");
        }
        else if (state == TopInfoUIState.kHeroMixUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kHeroMixUI");
        }
        else if (state == TopInfoUIState.kHeroEvolutionUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kHeroEvolutionUI");
        }
        else if (state == TopInfoUIState.kCastleLobby)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("castle_Lobby_title");
        }
        else if (state == TopInfoUIState.kItemCreateUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("make_item_title");
        }
        else if (state == TopInfoUIState.kCastleBattleReadyUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("Label_TopInfo_kCastleBattleReadyUI");
        }
        else if (state == TopInfoUIState.kGoblinCastleListUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("GoblinCastle");
        }
        else if (state == TopInfoUIState.kCastleEnemyInfoUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("Label_TopInfo_kCastleEnemyInfoUI");
        }
        else if (state == TopInfoUIState.kConstellationUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("Constell_TopInfo_Title");
            // The constellation background is switched on here, and switched off by the check
            // after this chain once the state moves away from kConstellationUI.
            ConstellationUI.Instance.SetActive_BG(true);
        }
        else if (state == TopInfoUIState.kCastleMissionUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("TopInfo_CastleMission");
        }
        else if (state == TopInfoUIState.kCastleMissionEnemyInfoUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleEnemyUI_title");
        }
        else if (state == TopInfoUIState.kCaatleMissionTeamUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleBattleUI_make_team");
        } 
        else if (state == TopInfoUIState.kGoblinCasltleEnemyInfoUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("Static_label_CastleEnemyUI_title");
        }
        else if (state == TopInfoUIState.kGuildMainUI)
        {
            // The guild main title is set only for a player without a guild id; a player in a
            // guild keeps whatever title was showing.
            if (string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) == true)
            {
                _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_join");
            }
        }
        else if (state == TopInfoUIState.kChallengeTowerSelectUI || state == TopInfoUIState.kChallengeTowerUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerTitle");
        }
        else if (state == TopInfoUIState.kBossRaidInfoUI || state == TopInfoUIState.kBossRaidReadyUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_WorldBoss");
            // Boss raid screens close the adventure quest screen and show the secret panel in
            // place of the friendship counter. The panel's icon and number come from
            // ShowSecretKeyCount or ShowRaidCoinCount.
            if (AdvQuestUI.Instance != null)
            {
                AdvQuestUI.Instance.Hide();
            }
            obj_secret.SetActive(true);
            _goldGameObject.SetActive(true);
            _gemGameObject.SetActive(true);
            _friendshipGameObject.SetActive(false);
            _ppGameObject.SetActive(true);
        }
        else if (state == TopInfoUIState.kBossRaidStoreUI)
        {
            _label_TopInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("BossRaidInfoUI_RaidStore");
            obj_secret.SetActive(true);
            _goldGameObject.SetActive(true);
            _gemGameObject.SetActive(true);
            _friendshipGameObject.SetActive(false);
            _ppGameObject.SetActive(true);
        }

        // _state still holds the previous screen here, so this turns off the constellation
        // background when leaving that screen; assigning _state before this check would skip it.
        // ChangeState(kConstellationUI) while already there returns early and never reaches this
        // point.
        if(_state == TopInfoUIState.kConstellationUI && ConstellationUI.Instance != null)
            ConstellationUI.Instance.SetActive_BG(false);

        _state = state;

        // UpdatePP runs after the assignment, so the ticket kind matches the new state.
        UpdatePP();
    }

    /// <summary>
    /// Steps back one level from the current screen. It first closes an open web view and keeps
    /// going, and does nothing while help is open. A PvP team reward or attendance popup is closed
    /// and the method stops. Otherwise it switches on _state. Most cases hide the current screen
    /// and call ChangeState with the parent. Cases for nested popups close only the popup and leave
    /// _state unchanged.
    /// </summary>
    public void OnBackButtonClick()
    {
        if (WebViewCloseButton.Instance != null)
        {
            WebViewCloseButton.Instance.OnClickWebViewClose();
        }

        if (HelpUI.Instance != null && HelpUI.Instance.gameObject.activeSelf)
            return;

        if ((PvpTeamRewardPopup.Instance != null) && (PvpTeamRewardPopup.Instance.gameObject.activeSelf))
        {
            PvpTeamRewardPopup.Instance.Hide();
            return;
        }

        if (AttendEventPopupUI.Instance != null && AttendEventPopupUI.Instance.gameObject.activeSelf)
        {
            AttendEventPopupUI.Instance.OnClickClose();
            return;
        }

        switch (_state)
        {
            case TopInfoUIState.kCastleLobby:
                // The castle lobby closes options sub-panels in the same priority order as Escape
                // in the main lobby. With options closed, it leaves the castle by loading the
                // main_lobby_01 scene.
                if (GameOptionsUI.Instance != null && GameOptionsUI.Instance.gameObject.activeSelf)
                {
                    if(GameOptionsUI.Instance.obj_credit != null && GameOptionsUI.Instance.obj_credit.activeSelf){
                            GameOptionsUI.Instance.CreditHide();
                    }else if(GameOptionsUI.Instance._msgBoxObjType[0] != null && GameOptionsUI.Instance._msgBoxObjType[0].activeSelf){
                            GameOptionsUI.Instance.MsgBoxClose();
                    }
                    else if(GameOptionsUI.Instance.ClausePanelObj.activeSelf){
                        GameOptionsUI.Instance.OnClickHideClause();
                    }else{
                            GameOptionsUI.Instance.Hide();
                    }
                }
                else
                {
                    CastleLobbyUI.Instance.Hide();
                    LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
                }
                break;
        case TopInfoUIState.kFriendUI:
            FriendUI.Instance.Hide();
            ChangeState(TopInfoUIState.kMainLobbyUI);
            break;
        case TopInfoUIState.kPvpMode:
            PvpModeUI.Instance.Hide();
            ChangeState(TopInfoUIState.kMainLobbyUI);
            break;
        case TopInfoUIState.kPvpArena:
            PvpArenaUI.Instance.Hide();
                
            // Leaving the arena also closes its matching info if that is open, then returns to the
            // PvP mode picker.
            if (PvpArenaMatchingInfoUI.Instance != null &&
                PvpArenaMatchingInfoUI.Instance.gameObject.activeSelf)
            {
                PvpArenaMatchingInfoUI.Instance.gameObject.SetActive(false);
            }

            PvpModeUI.Instance.Show();
            MainLobbyUI.Instance.Hide();
            ChangeState(TopInfoUIState.kPvpMode);
            break;
        case TopInfoUIState.kPvpTeam:
            PvpTeamUI.Instance.Hide();
            PvpModeUI.Instance.Show();
            MainLobbyUI.Instance.Hide();
            ChangeState(TopInfoUIState.kPvpMode);
            break;
        case TopInfoUIState.kPvpTeamReadyUI:
            {
                // The team ready screen steps back inside PvpTeamUI to its lobby view; the bar's
                // own state is not changed here.
                PvpTeamUI.Instance.ChangeState(PvpTeamUI.PvpTeamUIState.kPvpTeamLobby, TeamFormationShowType.Normal);
            }
            break;
        case TopInfoUIState.kShopUI:
            {
                ShopUI.Instance.HideBeforeCheck();
            }
            break;
        case TopInfoUIState.kMailUI:
            MailUI.Instance.Hide();
            // After the mail box closes, where back goes depends on the scene. In castle_lobby,
            // the first visible of castle battle, constellation and goblin castle list wins, with
            // the castle lobby as the fallback. Elsewhere, a profile that opened mail gets control
            // back, and otherwise the main lobby returns. An open costume screen is shown again in
            // every case.
            if (Application.loadedLevelName == "castle_lobby")
            {
                if ((CastleBattleUI.Instance != null) && (CastleBattleUI.Instance.gameObject.activeSelf))
                {
                    ChangeState(TopInfoUIState.kCastleBattleReadyUI);
                    CastleBattleInfoUI.Instance.Show();
                }
                else if (ConstellationUI.Instance != null && ConstellationUI.Instance.gameObject.activeSelf)
                {
                    ChangeState(TopInfoUIState.kConstellationUI);
                }
                else if (GoblinCastleListUI.Instance != null && GoblinCastleListUI.Instance.gameObject.activeSelf)
                {
                    ChangeState(TopInfoUIState.kGoblinCastleListUI);
                }
                else
                {
                    ChangeState(TopInfoUIState.kCastleLobby);
                }
            }
            else if (SomeoneUI.Instance != null && SomeoneUI.Instance._isGotoMail)
            {
                SomeoneUI.Instance.returnSomeOneUI();
            }
            else
            {
                ChangeState(TopInfoUIState.kMainLobbyUI);
            }
            if (CostumeUI.Instance != null &&
                CostumeUI.Instance.gameObject.activeSelf)
            {
                CostumeUI.Instance.Show();
            }
            break;
        // kLobby has no parent screen, so back does nothing.
        case TopInfoUIState.kLobby:
            break;
        case TopInfoUIState.kQuestLobby:
            {
                // The quest lobby closes the shard panel first, then the stage data panel
                // (re-running the accumulate effect check), and only then leaves for the main
                // lobby.
                if (ShardUI.Instance != null && ShardUI.Instance._shardPanel.gameObject.activeSelf)
                    ShardUI.Instance.OnClickExit();
                else
                {
                    if (StageDataPanel.Instance != null && StageDataPanel.Instance.gameObject.activeSelf)
                    {
                        StageDataPanel.Instance.gameObject.SetActive(false);
                        QuestLobbyUI.Instance.CheckAccumulateGetEffect();
                    }
                    else
                    {
                        QuestLobbyUI.Instance.Hide();
                        ChangeState(TopInfoUIState.kMainLobbyUI);
                    }
                }
            }
            break;
        case TopInfoUIState.kPictureBookUI:
            PictureBookUI.Instance.Hide();
            Instance.ChangeState(TopInfoUIState.kMainLobbyUI);
            break;
        case TopInfoUIState.kTownObjectInfo:
            {
                // Town object info closes whichever of the object or gate panel is open. It then
                // returns to the town info screen when TownInfoUI is in depth, or otherwise to the
                // castle lobby objects. _state is not changed here.
                if (TownObjectInfoUI.Instance.gameObject.activeSelf)
                {
                    TownObjectInfoUI.Instance.Hide();
                }
                else if (TownGateInfoUI.Instance.gameObject.activeSelf)
                {
                    TownGateInfoUI.Instance.Hide();
                }

                if (TownInfoUI.Instance._isInDepth)
                {
                    TownInfoUI.Instance.Show();
                }
                else if (CastleLobbyUI.Instance != null && CastleLobbyUI.Instance._castleLobbyUI.activeSelf)
                {
                    CastleLobbyUI.Instance.TownLobbyUIObjectShow();
                }
            }
            break;
        case TopInfoUIState.kTownBattleLobby:
            if (TownBattleLobbyUI.Instance)
            {
                TownBattleLobbyUI.Instance.Hide();
            }
            break;
        case TopInfoUIState.kHeroUIAdv:
            {
                // While the cleanup result popup is open, back closes its topmost layer first: the
                // max-level reward, then the account level-up popup, then the result popup itself.
                if (AdvCleanUpResultPopup.Instance != null && AdvCleanUpResultPopup.Instance.gameObject.activeSelf)
                {
                    if(QuestHeroMaxLvRewardUI.instance != null && QuestHeroMaxLvRewardUI.instance.gameObject.activeSelf)
                    {
                        QuestHeroMaxLvRewardUI.instance.OnOkButton();
                    }
                    else if (AccountLevelUpPopup.Instance != null && AccountLevelUpPopup.Instance.gameObject.activeSelf)
                    {
                        AccountLevelUpPopup.Instance.OnClickCancel();
                    }
                    else
                    {
                        AdvCleanUpResultPopup.Instance.OnCloseButtonClick();
                    }
                }
                else
                {
                    QuestLobbyUI.Instance.Show();
                    // The stage panel reopens on the stage's area, passed as the stage table's
                    // area type minus one, so area type 3 gives 2; the second argument is 0.
                    StageDataPanel.Instance.Show((Table<AdvStageTableData>.GetProperty(AdvReadyUI.Instance._stage_idx).AreaType) - 1, 0);
                    StageDataPanel.Instance.ResetDragCameraPosition();
                    AdvReadyUI.Instance.Hide();
                    ChangeState(TopInfoUIState.kQuestLobby);
                }
            }
            break;
        case TopInfoUIState.kHeroUIAdvTeam:
            {
                // Team screens leave by loading the scene named in the town table's UIImage field,
                // with a loading state for the content that opened them. If MainLobbyUI,
                // HeroListUI_OLD or HeroUIManager is missing, back does nothing.
                if (MainLobbyUI.Instance != null && HeroListUI_OLD.Instance != null
                    && HeroUIManager.Instance != null)
                {
                    if (HeroBG.Instance != null)
                    {
                        HeroBG.Instance.Hide();
                    }

                    HeroListUI_OLD.Instance.Hide();

                    LoadingUI.Instance.LoadSecene(
                        TownInfo.Instance.TownInfoData.tableData.UIImage,
                        LoadingUI.LoadingUIState.kAdvReady);
                }
            }
            break;
        case TopInfoUIState.kHeroUIAdvShare:
            // Share lists return to their team screen by showing that content's hero UI state and
            // switching the bar back.
            HeroUIShareList.Instance.Hide();
            HeroUIStateAdv.Instance.Show();
            ChangeState(TopInfoUIState.kHeroUIAdvTeam);
            break;
        case TopInfoUIState.kHeroUIPvpTeam:
            // The PvP team hero screen hides the hero manager and its sub-states before returning
            // to the team lobby; the arena case below mirrors it.
            HeroUIManager.Instance.Hide();
            HeroUIStatePvpTeam.Instance.Hide();
            HeroUIStateTeam.Instance.Hide();
            PvpTeamUI.Instance.Show();
            ChangeState(TopInfoUIState.kPvpTeam);
            break;
        case TopInfoUIState.kHeroUIPvpTeamTeam:
            {
                // Same scene reload as the adventure team case, without the MainLobbyUI
                // requirement.
                if (HeroListUI_OLD.Instance != null
                    && HeroUIManager.Instance != null)
                {
                    if (HeroBG.Instance != null)
                    {
                        HeroBG.Instance.Hide();
                    }

                    HeroListUI_OLD.Instance.Hide();

                    LoadingUI.Instance.LoadSecene(
                        TownInfo.Instance.TownInfoData.tableData.UIImage,
                        LoadingUI.LoadingUIState.kPvpTeamReady);
                }
            }
            break;
        case TopInfoUIState.kHeroUIPvpTeamShare:
            HeroUIShareList.Instance.Hide();
            HeroUIStatePvpTeam.Instance.Show();
            ChangeState(TopInfoUIState.kHeroUIPvpTeamTeam);
            break;
        case TopInfoUIState.kHeroUIPvpArena:
            HeroUIManager.Instance.Hide();
            HeroUIStatePvpArena.Instance.Hide();
            HeroUIStateTeam.Instance.Hide();
            PvpArenaUI.Instance.Show();
            ChangeState(TopInfoUIState.kPvpArena);
            break;
        case TopInfoUIState.kHeroUIPvpArenaTeam:
            {
                if (HeroListUI_OLD.Instance != null
                    && HeroUIManager.Instance != null)
                {
                    if (HeroBG.Instance != null)
                    {
                        HeroBG.Instance.Hide();
                    }

                    HeroListUI_OLD.Instance.Hide();

                    LoadingUI.Instance.LoadSecene(
                        TownInfo.Instance.TownInfoData.tableData.UIImage,
                        LoadingUI.LoadingUIState.kPvpArenaReady);
                }
            }
            break;
        case TopInfoUIState.kHeroUIPvpArenaShare:
            HeroUIShareList.Instance.Hide();
            HeroUIStatePvpArena.Instance.Show();
            ChangeState(TopInfoUIState.kHeroUIPvpArenaTeam);
            break;
        case TopInfoUIState.kHeroUITownBattle:
            HeroUIManager.Instance.Hide();
            HeroUIStateTownBattle.Instance.Hide();
            HeroUIStateTeam.Instance.Hide();
            ChangeState(TopInfoUIState.kTownBattleLobby);
            TownBattleLobbyUI.Instance.Show();
            break;
        case TopInfoUIState.kHeroUITownBattleTeam:
            {
                if (HeroListUI_OLD.Instance != null
                    && HeroUIManager.Instance != null)
                {
                    if (HeroBG.Instance != null)
                    {
                        HeroBG.Instance.Hide();
                    }

                    HeroListUI_OLD.Instance.Hide();

                    LoadingUI.Instance.LoadSecene(
                        TownInfo.Instance.TownInfoData.tableData.UIImage,
                        LoadingUI.LoadingUIState.kTownBattleReady);

                }
            }
            break;
        case TopInfoUIState.kHeroUITownBattleEnemyInfo:
            if (TownBattleEnemmyInfoUI.Instance != null)
            {
                TownBattleEnemmyInfoUI.Instance.OnTownBattleCancelClick();
            }
            break;
        case TopInfoUIState.kHeroUITeam:
            {
                if (HeroTeamUI.Instance != null)
                {
                    // A nonzero arrow state clears the team members and stays on the screen; back
                    // only leaves when the arrow state is 0.
                    if (HeroTeamUI.Instance._arrowState != 0)
                    {
                        HeroTeamUI.Instance.MemberClear();
                    }
                    else
                    {
                        if (HeroInven.Instance != null)
                        {
                            // If the selected party has nothing in its first slot, the selection
                            // falls back to party 0 before leaving. For example, selectPartyNumber
                            // 2 with party[2][0] equal to 0 resets it to 0. selectPartyNumber must
                            // be a valid row, and that row must have an element 0.
                            int rowIdx = HeroInven.Instance.HeroInvenData.selectPartyNumber;
                            int hashNum = HeroInven.Instance.HeroInvenData.party[rowIdx][0];
                            if (hashNum <= 0)
                            {
                                HeroInven.Instance.HeroInvenData.selectPartyNumber = 0;
                            }
                        }

                        HeroUIStateTeam.Instance.Hide();
                        HeroTeamUI.Instance.Hide();
                        HeroListUI_OLD.Instance.Hide();
                        HeroUIManager.Instance.Hide();
                        TownInfo.Instance.LoadTownLobby();
                    }
                }
            }
            break;
        case TopInfoUIState.kHeroUIUp:
        case TopInfoUIState.kHeroUIMix:
        case TopInfoUIState.kHeroUIEvolution:
        case TopInfoUIState.kHeroUITransLevel:
        {
            // These hero screens hand back to the info state and hide the bar without calling
            // ChangeState. _state keeps its value, so a later ChangeState with that same state
            // returns at its equality check.
            HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateInfo);
            Hide();
        }
            break;
        case TopInfoUIState.kHeroUIUp1:
            // The 1-suffixed states are sub-steps: back cancels the selection and returns the bar
            // to the parent state.
            HeroUIUP.Instance.OnClickHeroCancle();
            ChangeState(TopInfoUIState.kHeroUIUp);
            break;
        case TopInfoUIState.kHeroUIMix1:
            HeroUIMix.Instance.OnClickHeroCancle();
            ChangeState(TopInfoUIState.kHeroUIMix);
            break;
        case TopInfoUIState.kHeroUIEvolution1:
            HeroUIStateEvolution.Instance.OnClickCancle();
            ChangeState(TopInfoUIState.kHeroUIEvolution);
            break;
        case TopInfoUIState.kHeroUIEquip:
            {
                // Equipment screens close the item info popup first. kHeroUIEquip then closes the
                // enhancement sub-state before closing the equipment info itself.
                if (CommonUI.Instance != null && CommonUI.Instance._s4ItemInfoPopup != null &&
                    CommonUI.Instance._s4ItemInfoPopup.gameObject.activeSelf)
                {
                    CommonUI.Instance._s4ItemInfoPopup.Hide();
                }
                else if (HeroUIEquip.Instance != null && HeroUIEquip.Instance.heroUIEquipSubStates[(int)HeroUIConst.EquipStateType.kStateUp] != null
                     && HeroUIEquip.Instance.heroUIEquipSubStates[(int)HeroUIConst.EquipStateType.kStateUp].gameObject.activeSelf)
                {
                    HeroUIEquip.Instance.heroUIEquipSubStates[(int)HeroUIConst.EquipStateType.kStateUp].Hide();
                }
                else
                {
                    HeroUIEquipInfo.Instance.OnClickClose();
                }
            }
            break;
        case TopInfoUIState.kHeroUIEquipMix:
            {
                if (CommonUI.Instance != null && CommonUI.Instance._s4ItemInfoPopup != null &&
                    CommonUI.Instance._s4ItemInfoPopup.gameObject.activeSelf)
                {
                    CommonUI.Instance._s4ItemInfoPopup.Hide();
                }
                else
                {
                    HeroUIEquip.Instance.SwitchState(HeroUIConst.EquipStateType.kStateInfo);
                }
            }
            break;
        case TopInfoUIState.kHeroUIEquipUp:
            {
                if (CommonUI.Instance != null && CommonUI.Instance._s4ItemInfoPopup != null &&
                    CommonUI.Instance._s4ItemInfoPopup.gameObject.activeSelf)
                {
                    CommonUI.Instance._s4ItemInfoPopup.Hide();
                }
                else
                {
                    HeroUIEquip.Instance.SwitchState(HeroUIConst.EquipStateType.kStateInfo);
                }
            }
            break;
        case TopInfoUIState.kHeroUIRandomToShop:
            // Returning from a shop opened over hero screens deactivates the shop, reactivates
            // HeroUIManager and restores the bar state it came from. This random-level variant
            // instead hides the bar and resets the random stage to 0.
            Hide();
            ShopUI.Instance.gameObject.SetActive(false);
            HeroUIManager.Instance.gameObject.SetActive(true);
            HeroUIStateRandomLv.Instance.SwitchStage(0);

            break;
        case TopInfoUIState.kHeroUIUptoShop:
            ShopUI.Instance.gameObject.SetActive(false);
            HeroUIManager.Instance.gameObject.SetActive(true);
            ChangeState(TopInfoUIState.kHeroUIUp);
            break;
        case TopInfoUIState.kHeroUIMixtoShop:
            {
                ShopUI.Instance.gameObject.SetActive(false);
                HeroUIManager.Instance.gameObject.SetActive(true);
                ChangeState(TopInfoUIState.kHeroUIMix);
            }
            break;
        case TopInfoUIState.kHeroUIAdvToShop:
            ShopUI.Instance.gameObject.SetActive(false);
            HeroUIManager.Instance.gameObject.SetActive(true);
            ChangeState(TopInfoUIState.kHeroUIAdv);
            break;
        case TopInfoUIState.kHeroUIPvpTeamToShop:
            ShopUI.Instance.gameObject.SetActive(false);
            HeroUIManager.Instance.gameObject.SetActive(true);
            ChangeState(TopInfoUIState.kHeroUIPvpTeam);
            break;
        case TopInfoUIState.kHeroUIPvpArenaToShop:
            ShopUI.Instance.gameObject.SetActive(false);
            HeroUIManager.Instance.gameObject.SetActive(true);
            ChangeState(TopInfoUIState.kHeroUIPvpArena);
            break;
        case TopInfoUIState.kHeroUITownBattleToShop:
            ShopUI.Instance.gameObject.SetActive(false);
            HeroUIManager.Instance.gameObject.SetActive(true);
            ChangeState(TopInfoUIState.kHeroUITownBattle);
            break;
        case TopInfoUIState.kHeroUIEvolutionToShop:
            ShopUI.Instance.gameObject.SetActive(false);
            HeroUIManager.Instance.gameObject.SetActive(true);
            ChangeState(TopInfoUIState.kHeroUIEvolution);
            break;
        case TopInfoUIState.kAchievementUI:
            AchievementUI.Instance.Hide();
            ChangeState(TopInfoUIState.kMainLobbyUI);
            break;
        case TopInfoUIState.kSomeoneUI:
            if (SomeoneHeroInfo.Instance != null && SomeoneHeroInfo.Instance.gameObject.activeSelf)
                SomeoneHeroInfo.Instance.Hide();
            else
            {
                // Back on a profile closes the hero detail first. Otherwise the bar's own local
                // position is reset to zero before SomeoneUI.StatusRecoveryScene runs.
                transform.localPosition = Vector3.zero;
                if (SomeoneUI.Instance != null)
                    SomeoneUI.Instance.StatusRecoveryScene();
            }
            break;
        case TopInfoUIState.kGuardianUpgrade:
            {
                // The guardian upgrade screen hides itself and reopens guardian info with its
                // stored Info; _state is not changed here.
                if (GuardianUpgradeUI.Instance)
                    GuardianUpgradeUI.Instance.Hide();

                if (GuardianInfoUI.Instance)
                    GuardianInfoUI.Instance.Show(GuardianInfoUI.Instance.Info);
            }
            break;
        case TopInfoUIState.kGuardianInfo:
            {
                // An open upgrade popup is closed first; otherwise back leaves guardian info for
                // the castle lobby.
                if (GuardianUpgradePopup.Instance != null && GuardianUpgradePopup.Instance.IsShow)
                    GuardianUpgradePopup.Instance.Hide();
                else
                {
                    if (GuardianUI.Instance)
                        GuardianUI.Instance.Hide();

                    ChangeState(TopInfoUIState.kCastleLobby);
                }
            }
            break;
        case TopInfoUIState.kHeroUIPlaceHeroObject:
            if (HeroListUI_OLD.Instance != null && HeroUIManager.Instance != null)
            {
                HeroListUI_OLD.Instance.Hide();
                HeroTeamUI.Instance.Hide();
                HeroUIManager.Instance.Hide();

                if (HeroBG.Instance != null)
                {
                    HeroBG.Instance.Hide();
                }


                LoadingUI.Instance.LoadSecene(TownInfo.Instance.TownInfoData.tableData.UIImage, LoadingUI.LoadingUIState.kPlaceHeroTownObject);
            }
            break;
        case TopInfoUIState.kHeroUIPlaceHeroCastle:
            if (HeroListUI_OLD.Instance != null && HeroUIManager.Instance != null)
            {
                HeroListUI_OLD.Instance.Hide();
                HeroTeamUI.Instance.Hide();
                HeroUIManager.Instance.Hide();

                if (HeroBG.Instance != null)
                {
                    HeroBG.Instance.Hide();
                }


                LoadingUI.Instance.LoadSecene(TownInfo.Instance.TownInfoData.tableData.UIImage, LoadingUI.LoadingUIState.kPlaceHeroTownCastle);
            }
            break;
            
        case TopInfoUIState.kShopUIPurchase:
            {
                // Backing out of a purchase only removes the displayed character model; the bar
                // state stays kShopUIPurchase.
                if(ShopUI.Instance != null && CommonUI.Instance != null)
                {
                    ShopUI.Instance.UnDisplayCharacterModel();
                }
            }
            break;
        case TopInfoUIState.kMakeItemDlg:
            {
                // Restores the back button that ChangeState hid for this state.
                _button_BackButton.gameObject.SetActive(true);
            }
            break;
        case TopInfoUIState.kCostumeListUI:
            {
                // ChangeState runs before CostumeUI.Hide, so the main lobby layout is applied
                // while the costume screen is still up.
                ChangeState(TopInfoUIState.kMainLobbyUI);
                CostumeUI.Instance.Hide();
            }
            break;
        case TopInfoUIState.kHeroCostumeUI:
            {
                ChangeState(TopInfoUIState.kCostumeListUI);
                CostumeUI.Instance.ShowCostumeListUI();
            }
            break;
        case TopInfoUIState.kTownInfoUI:
            {
                TownInfoUI.Instance.Hide();
            }
            break;
        case TopInfoUIState.kSkillUpgrade:
            {
                HeroSkillUpgradeUI.Instance.Hide();
            }
            break;
        case TopInfoUIState.kGuildUI:
            {
                GuildUI.Instance.Hide();
                ChangeState(TopInfoUIState.kMainLobbyUI);
            }
            break;
        case TopInfoUIState.kGuildUIList:
            {
                // Leaving the guild list hides the list panel, shows the guild screen again and
                // clears OtherInfoGuildID when it is set.
                GuildUI.Instance.obj_guild_listUI.gameObject.SetActive(false);
                GuildUI.Instance.Show();
                ChangeState(TopInfoUIState.kGuildUI);

                if (string.IsNullOrEmpty(GuildUI.Instance.OtherInfoGuildID) == false)
                    GuildUI.Instance.OtherInfoGuildID = string.Empty;
            }
            break;
        case TopInfoUIState.kGuildSupportUI:
            {
                // Guild support closes any of its three sub-popups, then itself, and returns to
                // the guild screen. Both GuildSupportUI and GuildUI must exist, or back does
                // nothing.
                if (GuildSupportUI.Instance != null && GuildUI.Instance != null)
                {
                    if (GuildSupportBuildingUI.Instance != null && GuildSupportBuildingUI.Instance.gameObject.activeSelf)
                    {
                        GuildSupportBuildingUI.Instance.Hide();
                    }

                    if (GuildSupportHeroInfoUI.Instance != null && GuildSupportHeroInfoUI.Instance.gameObject.activeSelf)
                    {
                        GuildSupportHeroInfoUI.Instance.Hide();
                    }

                    if (GuildSupportHeroConfirmUI.Instance != null && GuildSupportHeroConfirmUI.Instance.gameObject.activeSelf)
                    {
                        GuildSupportHeroConfirmUI.Instance.Hide();
                    }

                    GuildSupportUI.Instance.Hide();
                    GuildUI.Instance.Show();
                    ChangeState(TopInfoUIState.kGuildUI);
                }
            }
            break;
        case TopInfoUIState.kGuildMakeStateUI:
            {
                if (GuildMakeUI.Instance != null && GuildUI.Instance != null)
                {
                    GuildMakeUI.Instance.Hide();
                    GuildUI.Instance.Show();
                    ChangeState(TopInfoUIState.kGuildUI);
                }
            }
            break;
        case TopInfoUIState.kGuildMakeDispatchUI:
            {
                if (GuildMakeUI.Instance != null && GuildUI.Instance != null)
                {
                    // The production sub-screens all step back to the production state view.
                    GuildMakeUI.Instance.SwitchUI(GuildMakeUI.GuildMakeType.kState);
                    ChangeState(TopInfoUIState.kGuildMakeStateUI);
                }
            }
            break;
        case TopInfoUIState.kGuildMakeDispatchListUI:
            {
                if (GuildMakeUI.Instance != null && GuildUI.Instance != null)
                {
                    GuildMakeUI.Instance.SwitchUI(GuildMakeUI.GuildMakeType.kState);
                    ChangeState(TopInfoUIState.kGuildMakeStateUI);
                }
            }
            break;
        case TopInfoUIState.kGuildMakeTransferListUI:
            {
                if (GuildMakeUI.Instance != null && GuildUI.Instance != null)
                {
                    GuildMakeUI.Instance.SwitchUI(GuildMakeUI.GuildMakeType.kState);
                    ChangeState(TopInfoUIState.kGuildMakeStateUI);
                }
            }
            break;
        case TopInfoUIState.kGuildUIShop:
            {
                GuildShopUI.Instance.Hide();
                GuildUI.Instance.Show();
                ChangeState(TopInfoUIState.kGuildUI);
            }
            break;
        case TopInfoUIState.kGuildUIRank:
            {
                // The rank state toggles. With the ranking panel visible, back returns to the
                // guild screen. Otherwise it opens the ranking, requests rank data and hides guild
                // info. Either way OtherInfoGuildID is cleared, with GuildUI.Instance read without
                // a null check.
                if (GuildRankingUI.Instance.gameObject.activeSelf)
                {
                    GuildRankingUI.Instance.Hide();
                    GuildUI.Instance.Show();
                    ChangeState(TopInfoUIState.kGuildUI);
                }
                else
                {
                    GuildRankingUI.Instance.Show();
                    GuildRankingUI.Instance.Send_C2S_Guild_Rank();
                    if (GuildUI.Instance != null)
                        GuildUI.Instance.obj_guild_infoUI.gameObject.SetActive(false);
                }

                if (string.IsNullOrEmpty(GuildUI.Instance.OtherInfoGuildID) == false)
                    GuildUI.Instance.OtherInfoGuildID = string.Empty;
            }
            break;
        case TopInfoUIState.kFormationManageUI:
            {
                if (ManagementUI.Instance && ManagementUI.Instance.CurrentManageType != ManagementUI.ManageType.kUnknown)
                {
                    // In PvP mode, formation management steps back and returns to whichever castle
                    // screen is active, shows the castle lobby UI again, then hides the bar; the
                    // new state stays recorded. Outside PvP mode it steps back and, when
                    // TownPositionInfo exists, calls TownSceneLoadComplete on CastleLobbyUI.
                    if (PvpModeUI.Instance.IsPvpModeUI)
                    {
                        ManagementUI.Instance.CurrentManageUI.TopInfoBack();

                        if (CastleBattleUI.Instance.gameObject.activeSelf == true)
                        {
                            ChangeState(TopInfoUIState.kCastleBattleReadyUI);
                            CastleBattleTeamUI.Instance.SetUpTeamData();
                        }
                        else if (CastleMissionUI.Instance.gameObject.activeSelf == true)
                        {
                            ChangeState(TopInfoUIState.kCastleMissionEnemyInfoUI);
                            CastleBattleTeamUI.Instance.SetUpTeamData();
                        }

                        CastleLobbyUI.Instance.gameObject.SetActive(true);
                        Hide();
                    }
                    else
                    {
                        ManagementUI.Instance.CurrentManageUI.TopInfoBack();

                        if (TownPositionInfo.Instance != null)
                        {
                            CastleLobbyUI.Instance.TownSceneLoadComplete();
                        }
                    }
                }
            }
            break;
        case TopInfoUIState.kHeroManageUI:
        case TopInfoUIState.kEquipEnchantUI:
        case TopInfoUIState.kHeroEnchantUI:
        case TopInfoUIState.kHeroMixUI:
        case TopInfoUIState.kEquipOptionUI:
        case TopInfoUIState.kHeroEvolutionUI:
        case TopInfoUIState.kHeroTrascendenceUI:
            {
                // Management screens hand back to the active management UI. Nothing happens when
                // ManagementUI is missing or reports kUnknown, and _state is not changed here.
                if (ManagementUI.Instance && ManagementUI.Instance.CurrentManageType != ManagementUI.ManageType.kUnknown)
                    ManagementUI.Instance.CurrentManageUI.TopInfoBack();
            }
            break;
        case TopInfoUIState.kItemCreateUI:
            {
                // Item creation closes its result first. Otherwise the return target depends on
                // the loaded scene; in a scene that is neither main_lobby_01 nor castle_lobby,
                // only the item screen is hidden.
                if(ItemCreateResult.Instance != null && ItemCreateResult.Instance.gameObject.activeInHierarchy)
                {
                    ItemCreateResult.Instance.Hide();
                }
                else
                {
                    ItemCreateUI.Instance.Hide();
                    if (Application.loadedLevelName == "main_lobby_01")
                    {
                        ChangeState(TopInfoUIState.kMainLobbyUI);
                        CastleLobbyUI.Instance.gameObject.SetActive(false);
                    }
                    else if (Application.loadedLevelName == "castle_lobby")
                    {
                        ChangeState(TopInfoUIState.kCastleLobby);
                        CastleLobbyUI.Instance.TownSceneLoadComplete();
                    }
                }
            }
            break;
        case TopInfoUIState.kCastleBattleReadyUI:
            {
                // The castle battle ready screen returns to the PvP mode picker, without
                // ChangeState, when PvpModeUI reports PvP mode; otherwise it goes back to the
                // castle lobby.
                if (PvpModeUI.Instance.IsPvpModeUI)
                {
                    CastleLobbyUI.Instance.Hide();
                    CastleBattleUI.Instance.Hide();
                    PvpModeUI.Instance.Show();
                }
                else
                {
                    ChangeState(TopInfoUIState.kCastleLobby);
                    CastleBattleUI.Instance.Hide();
                    CastleLobbyUI.Instance.TownSceneLoadComplete();
                }
            }
            break;
        case TopInfoUIState.kGoblinCastleListUI:
            {
                ChangeState(TopInfoUIState.kCastleLobby);
                GoblinCastleListUI.Instance.Hide();
                CastleLobbyUI.Instance.TownSceneLoadComplete();
            }
            break;
        case TopInfoUIState.kCastleEnemyInfoUI:
            // Castle enemy info returns to the ready screen and shows the battle info panel again.
            ChangeState(TopInfoUIState.kCastleBattleReadyUI);
            CastleBattleEnemyInfoUI.Instance.Hide();
            CastleBattleInfoUI.Instance.Show();
            break;
        case TopInfoUIState.kConstellationUI:
            {
                // Constellation closes its popup first. Its scene handling matches item creation,
                // and the ChangeState call also turns the constellation background off.
                if (ConstellationPopup.Instance != null && ConstellationPopup.Instance.gameObject.activeSelf)
                    ConstellationPopup.Instance.OnCloseClick();
                else
                {
                    ConstellationUI.Instance.Hide();
                    if (Application.loadedLevelName == "main_lobby_01")
                    {
                        ChangeState(TopInfoUIState.kMainLobbyUI);
                        CastleLobbyUI.Instance.gameObject.SetActive(false);
                    }
                    else if (Application.loadedLevelName == "castle_lobby")
                    {
                        ChangeState(TopInfoUIState.kCastleLobby);
                        CastleLobbyUI.Instance.TownSceneLoadComplete();
                    }
                }
            }
            break;
        case TopInfoUIState.kCastleMissionUI:
            {
                if (PvpModeUI.Instance.IsPvpModeUI)
                {
                    CastleLobbyUI.Instance.Hide();
                    CastleMissionUI.Instance.Hide();
                    PvpModeUI.Instance.Show();
                }
                else
                {
                    ChangeState(TopInfoUIState.kCastleLobby);
                    CastleMissionUI.Instance.Hide();
                    CastleLobbyUI.Instance.TownSceneLoadComplete();
                }
            }
            break;
        case TopInfoUIState.kCastleMissionEnemyInfoUI:
            ChangeState(TopInfoUIState.kCastleMissionUI);
            CastleMissionEnemyInfoUI.Instance.Hide();   
            break;
        case TopInfoUIState.kCaatleMissionTeamUI:
            // The mission team screen returns one step to mission enemy info, which itself returns
            // to the mission screen.
            ChangeState(TopInfoUIState.kCastleMissionEnemyInfoUI);
            CastleBattleTeamUI.Instance.Hide();
            CastleMissionEnemyInfoUI.Instance.Show();
            break;
        case TopInfoUIState.kGoblinCasltleEnemyInfoUI:
            ChangeState(TopInfoUIState.kGoblinCastleListUI);
            GoblinCastleEnemyInfoUI.Instance.Hide();
            GoblinCastleListUI.Instance.Show();
            break;
        case TopInfoUIState.kGuildMainUI:
            {
                // The guild main screen closes the first open popup in this order and stops. With
                // none open, a guest view of a guild lobby returns to the guest lobby. Only after
                // that does back leave for the main lobby.
                if (GuildManagePopup.Instance != null && GuildManagePopup.Instance.gameObject.activeInHierarchy)
                {
                    GuildManagePopup.Instance.OnClickClose();
                    return;
                }
                if (GuildNoticePopup.Instance != null && GuildNoticePopup.Instance.gameObject.activeInHierarchy)
                {
                    GuildNoticePopup.Instance.OnClickClose();
                    return;
                }
                if (GuildShopPopup.Instance != null && GuildShopPopup.Instance.gameObject.activeInHierarchy)
                {
                    GuildShopPopup.Instance.OnClickCancel();
                    return;
                }
                if (Guild_MakeUI.Instance != null && Guild_MakeUI.Instance.gameObject.activeInHierarchy)
                {
                    Guild_MakeUI.Instance.Hide();
                    return;
                }
                if (GuildRankPopup.Instance != null && GuildRankPopup.Instance.gameObject.activeInHierarchy)
                {
                    GuildRankPopup.Instance.OnCloseClick();
                    return;
                }
                if (GuildAttendPopup.Instance != null && GuildAttendPopup.Instance.gameObject.activeInHierarchy)
                {
                    GuildAttendPopup.Instance.OnClickClose();
                    return;
                }
                if (GuildSkillUpPopup.Instance != null && GuildSkillUpPopup.Instance.gameObject.activeInHierarchy)
                {
                    GuildSkillUpPopup.Instance.OnClickClose();
                    return;
                }
                if (GuildMainUI.Instance._tabType == GuildMainUI.TabType.LOBBY && 
                    GuildMainUI.Instance._guildLobby.guestMode)
                {
                    GuildMainUI.Instance.ReturnToGuestLobby();
                    return;
                }

                ChangeState(TopInfoUIState.kMainLobbyUI);
                GuildMainUI.Instance.Hide();
            }
            break;
        case TopInfoUIState.kChallengeTowerSelectUI:
            {
                ChallengeTowerSelectUI.Instance.Hide();
                // Challenge tower and boss raid screens return to whichever screen opened them, as
                // recorded in _initType.
                if (ChallengeTowerSelectUI.Instance._initType == ChallengeTowerSelectUI.ChallengeInItType.QuestLobby)
                {
                    QuestLobbyUI.Instance.Show();
                    ChangeState(TopInfoUIState.kQuestLobby);
                }
                else
                {
                    PvpModeUI.Instance.Show();
                    ChangeState(TopInfoUIState.kPvpMode);
                }
            }
            break;
        case TopInfoUIState.kChallengeTowerUI:
            {
                // The tower screen reopens the select screen with the same origin; _state is not
                // changed here.
                ChallengeTowerSelectUI.Instance.Show(ChallengeTowerSelectUI.Instance._initType);
            }
            break;
        case TopInfoUIState.kBossRaidInfoUI:
            {
                BossRaidInfoUI.Instance.Hide();
                if (BossRaidInfoUI.Instance._initType == BossRaidInfoUI.BossInitType.QuestLobby)
                {
                    QuestLobbyUI.Instance.Show();
                    ChangeState(TopInfoUIState.kQuestLobby);
                }
                else if(BossRaidInfoUI.Instance._initType == BossRaidInfoUI.BossInitType.PvpMode)
                {
                    PvpModeUI.Instance.Show();
                    ChangeState(TopInfoUIState.kPvpMode);
                }
                else
                {
                    MainLobbyUI.Instance.Show();
                    ChangeState(TopInfoUIState.kMainLobbyUI);
                }
                // The boss raid time check is stopped on every exit path from raid info.
                BossRaidManager.Instance.StopTimeCheck();
            }
            break;
        case TopInfoUIState.kBossRaidReadyUI:
            // Boss raid ready and store screens both go back to raid info.
            BossRaidReadyUI.Instance.Hide();
            ChangeState(TopInfoUIState.kBossRaidInfoUI);
            BossRaidInfoUI.Instance.Show();
            break;
        case TopInfoUIState.kBossRaidStoreUI:
            BossRaidStore.Instance.Hide();
            ChangeState(TopInfoUIState.kBossRaidInfoUI);
            BossRaidInfoUI.Instance.Show();
            break;
        case TopInfoUIState.kEventMissionUI:
            // Event screens hide themselves, restore the main lobby state and show MainLobbyUI,
            // which the kMainLobbyUI branch of ChangeState has also just shown.
            EventMissionUI.Instance.Hide();
            ChangeState(TopInfoUIState.kMainLobbyUI);
            MainLobbyUI.Instance.Show();
            break;
        case TopInfoUIState.kBingoEventUI:
            BingoEventUI.Instance.Hide();
            ChangeState(TopInfoUIState.kMainLobbyUI);
            MainLobbyUI.Instance.Show();
            break;
        }
    }

    /// <summary>
    /// Opens chat from the bar. With a management screen active and the bar not in kShopUI, that
    /// screen's BeforeShop hook also runs. Without a ChattingUI, an in-preparation message is shown
    /// instead.
    /// </summary>
    public void OnChatButtonClick()
    {
        if (ChattingUI.Instance != null)
        {
            ChattingUI.Instance.Show(ChattingUI.ShowType.kTopInfo);
            if (_state != TopInfoUIState.kShopUI &&
			   ManagementUI.Instance != null &&
			   ManagementUI.Instance.CurrentManageType != ManagementUI.ManageType.kUnknown &&
			   ManagementUI.Instance.CurrentManageUI != null)
			{
				ManagementUI.Instance.CurrentManageUI.BeforeShop();
			}
        }
        else
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("StaticLabel_InPreparation"));
    }

    /// <summary>
    /// Calls Send_C2S_Contents_Switch, then waits for UserInfo.IsUpdate before opening mail.
    /// Restarting the waiter by name keeps repeated taps down to a single waiting coroutine.
    /// </summary>
    public void OnMailButtonClick()
    {
        UserInfo.Instance.Send_C2S_Contents_Switch();
        
        StopCoroutine("WaitRecvContentsSwitch");
        StartCoroutine("WaitRecvContentsSwitch");
    }

    /// <summary>
    /// Polls UserInfo.IsUpdate every 0.1 seconds until it is true; there is no time limit, but
    /// hiding the bar stops the poll. If ContentsCheckMessage rejects kMail, nothing opens.
    /// Otherwise mail opens, both badges clear, an open profile is told mail was opened from it,
    /// and the costume and castle battle info screens are switched off.
    /// </summary>
    private IEnumerator WaitRecvContentsSwitch()
    {
        while (true)
        {
            if (UserInfo.Instance.IsUpdate == false)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
                break;
        }

        if (UserInfo.Instance.ContentsCheckMessage(ContentsType.kMail) == false)
            yield break;

        if (MailUI.Instance != null)
        {
            MailUI.Instance.Show();
            LobbyMailNew(false);
            LobbyMailNotice(false);
        }

        if (SomeoneUI.Instance != null && SomeoneUI.Instance.gameObject.activeSelf)
            SomeoneUI.Instance.gotoMailUI();
        
        if (CostumeUI.Instance != null && CostumeUI.Instance.gameObject.activeSelf)
            CostumeUI.Instance.gameObject.SetActive(false);

        if (CastleBattleInfoUI.Instance != null && CastleBattleInfoUI.Instance.gameObject.activeSelf)
            CastleBattleInfoUI.Instance.gameObject.SetActive(false);
    }

    public void OnOptionButtonClick()
    {
        if (GameOptionsUI.Instance != null)
        {
            GameOptionsUI.Instance.Show();
        }
    }

    public void OnKeyButtonClick()
    {
        if (ShopUI.Instance != null)
        {
            // Ticket purchase uses UpdatePP's ticket choice, except that the castle test has no
            // shop clause. In kShopUI the choice goes to the PvP tests and then the adventure
            // default, reading PvpTeamUI.Instance and PvpArenaUI.Instance without null checks.
            if (Application.loadedLevelName == "castle_lobby" ||
                _state == TopInfoUIState.kCastleBattleReadyUI || _state == TopInfoUIState.kCastleMissionUI || _state == TopInfoUIState.kCastleEnemyInfoUI
                || _state == TopInfoUIState.kCastleMissionEnemyInfoUI || _state == TopInfoUIState.kGoblinCasltleEnemyInfoUI)
            {
                ShopUI.Instance.OnClickTopCastleKeyButton();
            }
            else if (_state == TopInfoUIState.kPvpTeam || _state == TopInfoUIState.kPvpTeamReadyUI || (_state == TopInfoUIState.kShopUI && PvpTeamUI.Instance.gameObject.activeInHierarchy))
            {
                ShopUI.Instance.OnClickTopPvpTeamKeyButton();
            }
            else if(_state == TopInfoUIState.kPvpArena || (_state == TopInfoUIState.kShopUI && PvpArenaUI.Instance.gameObject.activeInHierarchy))
            {
                ShopUI.Instance.OnClickTopPvpArenaKeyButton();
            }
            else
                ShopUI.Instance.OnClickTopKeyButton();

            // Each purchase shortcut runs the active management screen's BeforeShop hook after
            // opening the shop, when such a screen exists.
            if (ManagementUI.Instance != null &&
                ManagementUI.Instance.CurrentManageType != ManagementUI.ManageType.kUnknown &&
                ManagementUI.Instance.CurrentManageUI != null)
            {
                ManagementUI.Instance.CurrentManageUI.BeforeShop();
            }
        }
    }

    public void OnGoldButtonClick()
    {
        if (ShopUI.Instance != null)
        {
            ShopUI.Instance.OnClickTopGoldButton();
            if (ManagementUI.Instance != null &&
                ManagementUI.Instance.CurrentManageType != ManagementUI.ManageType.kUnknown &&
                ManagementUI.Instance.CurrentManageUI != null)
            {
                ManagementUI.Instance.CurrentManageUI.BeforeShop();
            }
        }
    }

    public void OnJewelButtonClick()
    {
        if (ShopUI.Instance != null)
        {
            ShopUI.Instance.OnClickTopJewelButton();
            if (ManagementUI.Instance != null &&
                ManagementUI.Instance.CurrentManageType != ManagementUI.ManageType.kUnknown &&
                ManagementUI.Instance.CurrentManageUI != null)
            {
                ManagementUI.Instance.CurrentManageUI.BeforeShop();
            }
        }
    }

    /// <summary>
    /// Changes the new-mail badge only when it differs from the requested value.
    /// </summary>
    public void LobbyMailNew(bool state)
    {
        if (state)
        {
            if (_spriteLobbyNewSign.gameObject.activeSelf == false)
            {
                _spriteLobbyNewSign.gameObject.SetActive(true);
            }
        }
        else
        {
            if (_spriteLobbyNewSign.gameObject.activeSelf == true)
            {
                _spriteLobbyNewSign.gameObject.SetActive(false);
            }
        }
    }

    public void LobbyMailNotice(bool state)
    {
        // The notice badge appears only when requested while the new badge is hidden; every other
        // call hides it. For example, with the new badge showing, LobbyMailNotice(true) hides the
        // notice, so the new badge wins.
        if (state == true && _spriteLobbyNewSign.gameObject.activeSelf == false)
        {
            if (_spriteLobbyNoticeSign.gameObject.activeSelf == false)
            {
                _spriteLobbyNoticeSign.gameObject.SetActive(true);
            }
        }
        else
        {
            if (_spriteLobbyNoticeSign.gameObject.activeSelf == true)
            {
                _spriteLobbyNoticeSign.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Overrides the title text directly; the next ChangeState may replace it.
    /// </summary>
    public void SetTitleLabel(string title)
    {
        _label_TopInfoTitle.text = title;
    }

    public void ShowSecretKeyCount(int keyCount)
    {
        // Both counters share obj_secret and its label, so whichever call runs last decides the
        // icon and number. Each call also hides the friendship counter.
        _friendshipGameObject.SetActive(false);
        obj_secret.SetActive(true);
        sprite_secretKey_icon.spriteName = "icon_Secret_key";
        label_secretKey_count.text = keyCount.ToString();
    }

    public void ShowRaidCoinCount(int coinCount)
    {
        _friendshipGameObject.SetActive(false);
        obj_secret.SetActive(true);
        sprite_secretKey_icon.spriteName = "icon_dragon_coin";
        // The #,### format prints nothing for zero, so 0 is written explicitly; 12345 becomes
        // 12,345.
        label_secretKey_count.text = coinCount.ToString("#,###");
        if (coinCount == 0)
            label_secretKey_count.text = "0";
    }
}
