/*
 * Drives the boss raid preparation screen. Show fills in the boss name, the remaining free
 * entries, hero cards for the two saved world boss parties, the score reward rows and the AP skill
 * slots. The start button checks the parties and the entry count before sending a start request.
 * The isRecv flag allows only one start request at a time; Recv_BossRaidStart, registered in
 * Start, handles the result by loading the raid scene or showing a message. Team editing goes out
 * through WaitInvenRecv, which refreshes three inventories first, and comes back through
 * AfterTeamFormationUI, which calls Show again to rebuild the cards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BossRaidReadyUI : MonoBehaviour
{
    /// <summary>
    /// Single live instance, set by the first Awake; other screens reach this one through it.
    /// </summary>
    public static BossRaidReadyUI Instance = null;

    public GameObject _uiObj;

    public GameObject[] TeamSlot;
    public GameObject[] SubTeamSlot;

    public UILabel[] _static_labels;
    public UILabel _label_JoinCount;
    public UILabel _label_BossName;

    public GameObject _heroCardPrefabs;
    /// <summary>
    /// Cards created by the last Show, kept so the next Show can destroy them before building new
    /// ones.
    /// </summary>
    List<ManageHeroCard> heroList = null;

    public GameObject _score_reward_slot;
    public UIDraggableCamera _draggableCamera;
    public UITable _scoreTable;

    public SkillInfoSlot[] _apSkill_slots;
    public GameObject _apSkill_tooltip;
    public UILabel _label_apSkill_info;
    public UILabel _label_apSkill_name;
    public UILabel _label_need_ap;
    
    /// <summary>
    /// True while a start request waits for its reply; it blocks a second send and is cleared by
    /// Show and by Recv_BossRaidStart.
    /// </summary>
    bool isRecv = false;
    bool isFirst = true;

    private void Awake()
    {
        // The first copy becomes the instance and starts hidden until Show; any later copy
        // destroys itself, so only one screen exists.
        if (Instance == null)
        {
            Instance = this;
            gameObject.SetActive(false);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Start runs the first time the object becomes active, which after Awake hides it means
        // the first Show. The start handler is therefore registered once, before the start button
        // can send anything.
        _uiObj.SetActive(true);

        Camera uiCam = System.Array.Find<Camera>(Camera.allCameras, (Camera cam) => { return cam.name == "UI Camera1"; });
        if (uiCam != null)
            _draggableCamera.gameObject.GetComponent<UIViewport>().sourceCamera = uiCam;

        // Replies of type WorldBossraid_Start are routed to Recv_BossRaidStart.
        PacketManager.Instance.AddPacket(PacketType.WorldBossraid_Start, new EventHandler(Recv_BossRaidStart));
    }

    void Localization()
    {
        // Labels are filled by fixed index, so _static_labels needs at least ten entries in this
        // order.
        _static_labels[0].text = InGameMessageTable.GetPropertyFromLanguage("BossRaid_TeamInfo");
        _static_labels[1].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidReadyUI_APSkillTitle");
        _static_labels[2].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidReadyUI_APSkillInfo");
        _static_labels[3].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidReadyUI_ScoreReward");
        _static_labels[4].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidReadyUI_ScoreRewardInfo");
        _static_labels[5].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidReadyUI_ChallangeCount");
        _static_labels[6].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidReadyUI_ChallangeCountInfo");
        _static_labels[7].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidReadyUI_TeamSetButton");
        _static_labels[8].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidReadyUI_Start");
        _static_labels[9].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidReadyUI_APSkillToolTip");
    }

    public void Show()
    {
        // Without a current dungeon entry the screen cannot be built, so the boss info is
        // requested again and nothing is shown.
        if (BossRaidManager.Instance._nowDungeonTableData == null)
        {
            BossRaidInfoUI.Instance.Send_WoardBossRaidInfo(BossRaidInfoUI.BossInitType.kNone);
            return;
        }

        if (isFirst)
        {
            isFirst = false;
            Localization();
        }

        isRecv = false;

        gameObject.SetActive(true);

        _label_BossName.text = BossRaidManager.Instance._nowDungeonTableData.Name;

        // Stopping before starting keeps a single bossTimeCheck coroutine running when Show is
        // called again.
        StopCoroutine("bossTimeCheck");
        StartCoroutine("bossTimeCheck");
      
        // Shows the remaining free entries over the free limit, and holds the remaining count at 0
        // once joins pass the limit. For example, with a limit of 3, joinCnt 1 reads 2 / 3 and
        // joinCnt 5 reads 0 / 3.
        if (BossRaidInfoUI.Instance._worldBossInfo.joinCnt <= Table<GlobalTableData>.GetProperty("BossDungenFreeJoinCount").Note)
            _label_JoinCount.text = string.Format("{0} / {1}", 
                                                Table<GlobalTableData>.GetProperty("BossDungenFreeJoinCount").Note - BossRaidInfoUI.Instance._worldBossInfo.joinCnt, 
                                                Table<GlobalTableData>.GetProperty("BossDungenFreeJoinCount").Note);
        else
            _label_JoinCount.text = string.Format("{0} / {1}", 0, Table<GlobalTableData>.GetProperty("BossDungenFreeJoinCount").Note);

        // Old cards are destroyed so that repeated Show calls, such as after team formation, do
        // not stack duplicate cards.
        if (heroList != null)
        {
            for (int i = 0; i < heroList.Count; i++)
            {
                GameObject.Destroy(heroList[i].gameObject);
            }
        }

        heroList = new List<ManageHeroCard>();

        // Party 0 fills TeamSlot and party 1 fills SubTeamSlot. Each party array is read by slot
        // index, so it needs at least as many entries as there are slots. An ID of 0 or less
        // leaves that slot empty.
        if (HeroInven.Instance.HeroInvenData.worldboss_party[0] != null)
        {
            int[] partyID = HeroInven.Instance.HeroInvenData.worldboss_party[0];
            for (int i = 0; i < TeamSlot.Length; i++)
            {
                if (partyID[i] > 0)
                {
                    GameObject buildHeroCard = NGUITools.AddChild(TeamSlot[i], _heroCardPrefabs);
                    ManageHeroCard card = buildHeroCard.GetComponent<ManageHeroCard>();
                    card.UpdateCard(partyID[i]);
                    // With the collider off, the displayed cards take no clicks on this screen.
                    BoxCollider bc = buildHeroCard.GetComponent<BoxCollider>();
                    if (bc != null)
                        bc.enabled = false;
                    heroList.Add(card);
                }
            }
        }

        if (HeroInven.Instance.HeroInvenData.worldboss_party[1] != null)
        {
            int[] partyID = HeroInven.Instance.HeroInvenData.worldboss_party[1];
            for (int i = 0; i < SubTeamSlot.Length; i++)
            {
                if (partyID[i] > 0)
                {
                    GameObject buildHeroCard = NGUITools.AddChild(SubTeamSlot[i], _heroCardPrefabs);
                    ManageHeroCard card = buildHeroCard.GetComponent<ManageHeroCard>();
                    card.UpdateCard(partyID[i]);
                    BoxCollider bc = buildHeroCard.GetComponent<BoxCollider>();
                    if (bc != null)
                        bc.enabled = false;
                    heroList.Add(card);
                }
            }
        }
        if (_scoreTable != null)
        {
            // Destroy takes effect at the end of the frame, so childCount and the child indices
            // stay fixed while this loop removes the old rows.
            if (_scoreTable.transform.childCount > 0)
            {
                for (int i = 0; i < _scoreTable.transform.childCount; i++)
                {
                    GameObject deleteObj = _scoreTable.transform.GetChild(i).gameObject;
                    if (deleteObj != null)
                        GameObject.Destroy(deleteObj);
                }
            }

            // One row per score reward entry for the current dungeon ID; repositionNow makes the
            // table lay out the new rows.
            List<DungeonDamageScoreRewardTableData> detailReward = DungeonDamageScoreRewardTable.GetPvPRankGroupList(BossRaidManager.Instance._nowDungeonTableData.ID);
            if (detailReward != null)
            {
                for (int i = 0; i < detailReward.Count; i++)
                {
                    BossRaidScoreRewardSlot slot = NGUITools.AddChild(_scoreTable.gameObject, _score_reward_slot).GetComponent<BossRaidScoreRewardSlot>();
                    slot.Set(detailReward[i]);
                }

                _scoreTable.repositionNow = true;
            }
        }

        // Inclusive ID range 910001 to 910005. Each skill found is set to level 1 and shown in the
        // slot with the same index, and skills past the last slot are not shown.
        var apSkills = Table<ActiveSkillLevelData>.TableList.FindAll(val => val.ID >= 910001 && val.ID <= 910005);
        if (apSkills != null)
        {
            for (int i = 0; i < apSkills.Count; i++)
            {
                if (_apSkill_slots.Length > i)
                {
                    apSkills[i].SettingLevel(1);
                    _apSkill_slots[i].SetSkillInfo(apSkills[i]);
                }
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickRaidStart()
    {
        // Set when any party, main or sub, holds at least one hero ID above 0; null parties are
        // skipped.
        bool isCheck = false;

        if (HeroInven.Instance.HeroInvenData.worldboss_party != null)
        {
            for (int team = 0; team < HeroInven.Instance.HeroInvenData.worldboss_party.Length; team++)
            {
                if (HeroInven.Instance.HeroInvenData.worldboss_party[team] == null)
                    continue;

                for (int hero = 0; hero < HeroInven.Instance.HeroInvenData.worldboss_party[team].Length; hero++)
                {
                    if (HeroInven.Instance.HeroInvenData.worldboss_party[team][hero] > 0)
                    {
                        isCheck = true;
                        break;
                    }
                }

                if (isCheck)
                    break;
            }
        }

        if (isCheck)
        {
            // At or above the free join limit, the player is asked to confirm, and the box's
            // callback RaidCashCheck sends a paid start. Below the limit, a free start is sent.
            if (BossRaidInfoUI.Instance._worldBossInfo.joinCnt >= Table<GlobalTableData>.GetProperty("BossDungenFreeJoinCount").Note)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BossRaid_NotEnoughKey"), gameObject, "RaidCashCheck", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
            }
            else
            {
                BossRaidBattleStart(false);
            }
        }
        else
        {
            // No hero in any party, so the box offers to open team management through
            // OnClickTeamManagement.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BossRaidStartHeroCheck"), gameObject, "OnClickTeamManagement", InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));
        }
    }

    void RaidCashCheck()
    {
        BossRaidBattleStart(true);
    }

    /// <summary>
    /// Callback named by the not-enough-cash box in Recv_BossRaidStart; it does nothing when the
    /// shop screen has no instance.
    /// </summary>
    void BuyGem()
    {
        if (ShopUI.Instance != null)
            ShopUI.Instance.OnClickTopJewelButton();
    }

    public void Recv_BossRaidStart(CPacket packet)
    {
        // The reply has arrived, so another start request may be sent.
        isRecv = false;
        BossRaidManager.Instance._bossStartPacket = packet.GetBsonPacket<S2C_BossRaid_Start>();

        // Result codes other than these four cases get no handling here.
        switch ((BossRaidStartResult)BossRaidManager.Instance._bossStartPacket.result)
        {
            // Success closes the lobby, the info screen, this screen and the top bar, stops the
            // manager's time check, then loads the scene named in the current dungeon entry.
            case BossRaidStartResult.success:                
                QuestLobbyUI.Instance.Hide();
                BossRaidInfoUI.Instance.Hide();
                Instance.Hide();
                BossRaidManager.Instance.StopTimeCheck();

                TopInfoUI.Instance.Hide();

                LoadingUI.Instance.LoadSecene(BossRaidManager.Instance._nowDungeonTableData.SceneName, LoadingUI.LoadingUIState.kBossRaid);
                break;
            case BossRaidStartResult.kNotEnoughCash:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BossRaid_NotEnoughCash"), gameObject, "BuyGem", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
                break;
            // Timeout and too-low account level both step back through the top bar before showing
            // their message; the level message is formatted with the BossDungenOpenLevel value.
            case BossRaidStartResult.kTimeOut:
                TopInfoUI.Instance.OnBackButtonClick();
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BossRaid_TimeOut"));
                break;
            case BossRaidStartResult.kAccountLevel:
                TopInfoUI.Instance.OnBackButtonClick();
                MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("BossRaidStart_AccountLevel_Check"), Table<GlobalTableData>.GetProperty("BossDungenOpenLevel").Note));
                break;
        }
    }

    void BossRaidBattleStart(bool isCash)
    {
        // Drops repeated taps while a request is pending; isRecv stays true until a reply arrives
        // or Show runs again.
        if (isRecv) return;

        isRecv = true;
        CPacket packet = new CPacket();

        C2S_BossRaid_Start pakcetBody = new C2S_BossRaid_Start();
        pakcetBody.bossID = BossRaidManager.Instance._nowDungeonTableData.ID;
        // cashjoin is 1 for a paid entry coming from RaidCashCheck and 0 for a free one.
        pakcetBody.cashjoin = isCash ? 1 : 0;

        packet.AddBsonPacket(pakcetBody, PacketType.WorldBossraid_Start);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void OnClickTeamManagement()
    {
        // Restarting keeps only one inventory refresh running if the button is pressed twice.
        StopCoroutine("WaitInvenRecv");
        StartCoroutine("WaitInvenRecv");
    }

    IEnumerator WaitInvenRecv()
    {
        // Nothing happens unless all three inventory instances exist. The requests go out one
        // after another, and each waits for its IsUpdate flag, checked every 0.1 seconds, before
        // the next is sent. This way the team screen opens with fresh hero, equipment and item
        // data.
        if (HeroInven.Instance && EquipInven.Instance && ItemInven.Instance)
        {
            HeroInven.Instance.Send_C2S_Hero_Inven();
            while (!HeroInven.Instance.IsUpdate) { yield return new WaitForSeconds(0.1f); }
            EquipInven.Instance.Send_C2S_Equip_Inven();
            while (!EquipInven.Instance.IsUpdate) { yield return new WaitForSeconds(0.1f); }
            ItemInven.Instance.Send_C2S_Item_Inven();
            while (!ItemInven.Instance.IsUpdate) { yield return new WaitForSeconds(0.1f); }

            if (ManagementUI.Instance)
            {
                // Only the panel under _uiObj is hidden while team formation is open;
                // AfterTeamFormationUI turns it back on.
                _uiObj.SetActive(false);
                CastleTeamManageUI.Instance.Show(BattleTypeEnum.kBossRaid, TeamFormationShowType.Normal);
            }
        }
    }

    public void AfterTeamFormationUI()
    {
        // Return path from team formation: restores the panel and the top bar state, and Show
        // rebuilds the cards from the possibly edited parties.
        _uiObj.SetActive(true);

        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kBossRaidReadyUI);

        Show();
    }

    public void ShowToolTip(ActiveSkillLevelData skilldata)
    {
        // The tooltip opens even for null data, and in that case the labels keep their previous
        // text.
        _apSkill_tooltip.SetActive(true);

        if (skilldata != null)
        {
            _label_apSkill_name.text = skilldata.skillInfoData.Name;
            _label_apSkill_info.text = skilldata.optionDesc;
            _label_need_ap.text = string.Empty;
        }
    }

    public void HideSkillTooltip()
    {
        _apSkill_tooltip.SetActive(false);
    }

    public void OnClickHelp()
    {
        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BossRaid_Help"));
    }
}
