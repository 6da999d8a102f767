/*
 * Draws one adventure stage slot on the map and opens that stage when tapped. SetData stores the
 * table row and fills name, lock text, boss icon, first-clear reward, key cost and drop type. It
 * also sets the stars earned (read from QuestLobbyUI's area info), the new marker and the gold
 * event badge. It ends by calling SetStageOpen, which locks or unlocks the slot from the user's
 * adv_clear_index and sets _isOpen. OnCliCkQuestButton acts only when _isOpen is true: it
 * re-requests the inventory and starts a coroutine that waits for the reply, then switches to the
 * ready screen for the stored stage.
 */
using UnityEngine;
using System.Collections;

public class AdvStageSllot : MonoBehaviour
{
    public UILabel lable_stage_name;
    public UILabel label_stage_lock;
    public UILabel label_key_count;
    public UILabel label_clear_state;
    public UISprite sprite_boss_icon;
    public UISprite[] sprite_star_icon;
    public UISprite sprite_new_icon;
    public UISprite sprite_clear_icon;
    public UISprite sprite_lock;
    public UnityEngine.GameObject obj_drop_type;
    public UISprite sprite_drop_type;
    public UILabel label_drop_type;
    public UnityEngine.GameObject obj_event;
    public UnityEngine.GameObject obj_event_tooltip;
    public UILabel label_event_tooltip_label;

    /// <summary>
    /// Set by SetData and read by WaitUntilRecvData, so a slot must be filled before it is clicked.
    /// </summary>
    AdvStageTableData _stage_data;
    UIDragCamera      _drag_camera;
    /// <summary>
    /// Written only inside SetStageOpen, and only when sprite_lock exists; without a lock sprite it
    /// stays false and clicks do nothing.
    /// </summary>
    bool              _isOpen = false;

    /// <summary>
    /// When the user's clear index equals this value, SetStageOpen opens only stage 101001 and
    /// locks every other slot.
    /// </summary>
    const int _firstUserAreaIndex = 101000;
    const int _listStageId = 306010;   // 튜토리얼 이후 어떤 스테이지 comlete해도 전 맵 클리어로 인식하는 스테이지 id

    //보상 아이템
    public UISprite sprite_reward_icon;
    public UILabel  label_reward_count;
    public UnityEngine.GameObject obj_first_reward;

    public AdvStageTableData Stage_Data
    {
        get { return _stage_data; }
    }

    void Awake()
    {
        _drag_camera = GetComponent<UIDragCamera>();

        if (obj_drop_type != null)
            sprite_drop_type = obj_drop_type.GetComponent<UISprite>();
    }

    /// <summary>
    /// Uses the UIDragCamera cached in Awake, so the component must sit on the same object and
    /// Awake must have run.
    /// </summary>
    public void SetDragCamera(UIDraggableCamera camera)
    {
        _drag_camera.draggableCamera = camera;
    }

    public void SetData(AdvStageTableData data, int areaIdx)
    {
        _stage_data = data;

        if (lable_stage_name != null)
            lable_stage_name.text = data.StageName;
        if (label_stage_lock != null)
            label_stage_lock.text = data.OpenStageText;
        if (sprite_boss_icon != null)
        {
            MonsterTableData boss_info = Table<MonsterTableData>.GetProperty(data.MonsterInfo_Boss);
            sprite_boss_icon.spriteName = boss_info.IconID;
        }
        if (sprite_clear_icon != null)
            sprite_clear_icon.gameObject.SetActive(false);


        // The reward is filled whenever obj_first_reward exists. That object is toggled at
        // the end of SetStageOpen, which decides whether it is shown.
        if (obj_first_reward != null)
        {
            AdvRewardTableData reward_data = Table<AdvRewardTableData>.GetProperty(data.ID);
            if (reward_data != null)
            {
                sprite_reward_icon.spriteName = Table<ItemTableData>.GetProperty(reward_data.FirstRewardItemID).IconID;
                label_reward_count.text       = reward_data.FirstRewardItemCount.ToString();
            }
        }

        // Shows the key cost as a negative number, e.g. an ActivityPoint of 5 gives "-5".
        label_key_count.text = string.Format("-{0}", data.ActivityPoint.ToString());


        if (obj_drop_type != null)
        {
            // DropMark 0 hides the drop badge. Values 1 to 5 each pick a localized label, and any
            // other value shows the badge while keeping the label's previous text.
            if (data.DropMark != 0)
            {
                obj_drop_type.gameObject.SetActive(true);

                if (label_drop_type != null)
                {
                    switch (data.DropMark)
                    {
                        case 1:
                            label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Gold");
                            break;
                        case 2:
                            label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Exp");
                            break;
                        case 3:
                            label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Hero");
                            break;
                        case 4:
                            label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Equip");
                            break;
                        case 5:
                            label_drop_type.text = InGameMessageTable.GetPropertyFromLanguage("AdvStageUI_Drop_Type_Monster");
                            break;
                    }
                }
            }
            else
                obj_drop_type.gameObject.SetActive(false);
        }

        // The new marker and all stars are hidden first, so a repeated SetData call starts from a
        // blank slot before the earned ones are switched back on.
        if (sprite_new_icon != null)
            sprite_new_icon.gameObject.SetActive(false);
        for (int i = 0; i < sprite_star_icon.Length; ++i)
        {
            if (sprite_star_icon[i] != null)
                sprite_star_icon[i].gameObject.SetActive(false);
        }

        int starCount = 0;
        // areaIdx is 1-based, so area 1 reads adv_area_info[0]. Stars are keyed by difficulty and
        // then stage ID, and a missing entry counts as zero.
        if (QuestLobbyUI.Instance.AdvInfoData.adv_area_info[areaIdx - 1].levelGetStarCount[data.DifficultyGrade].ContainsKey(data.ID))
            starCount = (int)QuestLobbyUI.Instance.AdvInfoData.adv_area_info[areaIdx - 1].levelGetStarCount[data.DifficultyGrade][data.ID];
        
        if (starCount > 0)
        { 
            // Lights the first starCount icons, e.g. 2 stars turn on indices 0 and 1.
            for (int i = 0; i < starCount; ++i)
            {
                if (sprite_star_icon[i] != null)
                    sprite_star_icon[i].gameObject.SetActive(true);
            }
        }

        // Three or more stars read "Complete", and anything fewer, including zero, reads "Clear".
        // The checks below can still overwrite this with "Clear Reward".
        if (starCount >= 3)
            label_clear_state.text = "Complete";
        else
            label_clear_state.text = "Clear";

        // Before the first stage is cleared, only the first stage gets the new marker. After that,
        // the marked stage is the NextStage of the last cleared stage.
        if (UserInfo.Instance.UserInfoData.adv_clear_index < AdvStageTable.GetStageFirstID())
        {
            if (AdvStageTable.GetStageFirstID() == data.ID)
            {
                if (sprite_new_icon != null)
                    sprite_new_icon.gameObject.SetActive(true);

                label_clear_state.text = "Clear Reward";
            }
        }
        else
        {
            if(Table<AdvStageTableData>.GetProperty(UserInfo.Instance.UserInfoData.adv_clear_index).NextStage == data.ID)
            {
                if (sprite_new_icon != null)
                    sprite_new_icon.gameObject.SetActive(true);
                label_clear_state.text = "Clear Reward";
            }
        }

        // The gold badge starts hidden. It appears only when the gold event is active, the stage
        // has a rate entry and that rate is positive, e.g. 50 shows "GOLD x 50%".
        obj_event.SetActive(false);

        if(UserInfo.Instance.IsActiveEvent(EventID.kAdventureGold) == true 
            && UserInfo.Instance._eventList.adv_gold_up_rate != null 
            && UserInfo.Instance._eventList.adv_gold_up_rate.ContainsKey(data.ID))
        {
            var rate = UserInfo.Instance._eventList.adv_gold_up_rate[data.ID];

            if (rate > 0)
            {
                obj_event.SetActive(true);
                label_event_tooltip_label.text = string.Format("GOLD x {0}%", rate);
            }
        }

        SetStageOpen(data.ID);
    }

    /// <summary>
    /// The first-user index opens only the stage right after it. The clear index 306010 opens every
    /// stage. Otherwise a stage opens when its ID is at most the NextStage of the last cleared
    /// stage, e.g. NextStage 102005 opens 102003 and locks 102006.
    /// </summary>
    public void SetStageOpen(int stageId)
    {
        if (sprite_lock != null)
        {
            if (UserInfo.Instance.UserInfoData.adv_clear_index == _firstUserAreaIndex)
            {
                if (stageId == _firstUserAreaIndex + 1)
                {
                    _isOpen = true;
                    sprite_lock.gameObject.SetActive(false);
                }
                else
                {
                    _isOpen = false;
                    sprite_lock.gameObject.SetActive(true);
                }
            }
            else
            {
                if (UserInfo.Instance.UserInfoData.adv_clear_index == _listStageId)
                {
                    _isOpen = true;
                    sprite_lock.gameObject.SetActive(false);
                }
                else if (Table<AdvStageTableData>.GetProperty(UserInfo.Instance.UserInfoData.adv_clear_index).NextStage >= stageId)
                {
                    _isOpen = true;
                    sprite_lock.gameObject.SetActive(false);
                }
                else
                {
                    _isOpen = false;
                    sprite_lock.gameObject.SetActive(true);
                }
            }

            // The first-clear reward is visible exactly when the slot is unlocked.
            obj_first_reward.SetActive(!sprite_lock.gameObject.activeSelf);
        }
    }

    public void OnCliCkQuestButton()
    {
        if (_isOpen == true && ItemInven.Instance != null)
        {
            //최초 접속이 여기가 될수있기 때문에 다시 보냄.
            ItemInven.Instance.Send_C2S_Item_Inven();
            // Stopping by name before starting keeps repeated taps from running several polling
            // coroutines; this name-based stop works only because the coroutine was started by its
            // string name.
            this.StopCoroutine("WaitUntilRecvData");
            this.StartCoroutine("WaitUntilRecvData");
        }
    }

    IEnumerator WaitUntilRecvData()
    {
        // Checks every 0.1 seconds with no timeout, so the screen change waits for as long as
        // IsUpdate stays false.
        while(!ItemInven.Instance.IsUpdate)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Once the inventory is in, the quest map is hidden and the ready screen opens for this
        // slot's stage. The top bar then switches to the adventure hero state, and the main and
        // quest lobbies close.
        AdvQuestUI.Instance.HideQuestUI();
        AdvQuestUI.Instance.ShowAdvReadyUI(_stage_data.ID);

        if (TopInfoUI.Instance != null)
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUIAdv);
        if (MainLobbyUI.Instance != null)
            MainLobbyUI.Instance.Hide();
        QuestLobbyUI.Instance.Hide();
    }

    /// <summary>
    /// Shows the event tooltip if one is assigned; HideEventTooltip below hides it the same way.
    /// </summary>
    public void ShowEventToolTip()
    {
        if (obj_event_tooltip != null)
            obj_event_tooltip.SetActive(true);
    }

    public void HideEventTooltip()
    {
        if (obj_event_tooltip != null)
            obj_event_tooltip.SetActive(false);
    }
}
