/*
 * Drives the castle plunder mission panel. It reads the player's mission info from CastleLobbyUI,
 * builds a list of target table rows, and shows the selected target, the reward ladder, a
 * countdown and the attack entry points. Show, Start and the target arrows refresh through
 * PrcTargetID or direct index changes, then call UpdateUI, which runs SetTargetData and then
 * SetRewardData. The index selectEnemyIdx is shared by targetList and MissionTryData. The join
 * handlers pass the current target and its displayed labels on to CastleMissionEnemyInfoUI, and
 * read try limits, star thresholds and ticket cost from GlobalTableData rows at each use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CastleMissionUI : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static CastleMissionUI Instance;

    public UILabel static_label_mission_grade;
    public UILabel static_label_select_grade;
    public UILabel static_label_get_total_point;
    public UILabel static_label_Explain;
    public UILabel static_label_target_select;
    public UILabel static_label_mission_join;
    public UILabel static_label_destroy_point;
    public UILabel static_label_get_point;
    public UILabel static_label_remain_time;
    public UILabel static_label_point_info;

    public UILabel label_mission_grade;
    public UILabel label_mission_time;
    public UILabel label_get_total_point;
    public UILabel label_target_name;
    public UILabel label_target_grade;
    public UILabel label_get_point;
    public UILabel label_possible_count;

    /// <summary>
    /// PrcGetStarCount shows these star sprites from index 0 upward and can activate up to five of
    /// them, so the array needs at least five entries once the top threshold is reached.
    /// </summary>
    public UISprite[] sp_destroy_stars;
    public UISprite sp_success;
    public UISprite sp_fail;
    public UISprite sprite_grade_icon;

    public UIAtlas atlas_item;
    public UIAtlas atlas_hero;

    public ManageHeroCard[] target_heros;

    public UISlider slider_get_total_point;
    public Transform target_building_position;
    /// <summary>
    /// Holds the 0 to 5 result of PrcGetStarCount for the selected target; PrcWinorLose and
    /// SetTargetData branch on it.
    /// </summary>
    private int _starCount = 0;
    private int _myPoint = 0;
    /// <summary>
    /// _myPoint and _maxPoint feed the "mine/max" text of label_get_point; _maxPoint keeps its old
    /// value when no point row matches the target.
    /// </summary>
    private int _maxPoint = 0;
    /// <summary>
    /// Need points of the next unclaimed reward and of the one after it, written only by
    /// SetRewardData when _nextRewardIndex is not -1.
    /// </summary>
    private int _curRewardPoint;
    private int _nextRewardPoint;

    public int CurRewardPoint{
        get {return this._curRewardPoint;}
    }

    public int NextRewardPoint{
        get {return this._nextRewardPoint;}
    }

    /// <summary>
    /// These four arrays and reward_items are indexed by the same reward slot number, so each must
    /// be at least as long as reward_items.
    /// </summary>
    public UILabel[] label_gage_point;
    public UILabel[] label_takeItem;
    public UISprite[] sprite_clear;
    public UISprite[] sprite_next_reward_item;

    /// <summary>
    /// Serializable so each slot's sprites and label can be assigned in the Inspector.
    /// </summary>
    [System.Serializable]
    public class RewardItem {
        public UISprite ItemBg;
        public UISprite ItemSelect;
        public UISprite ItemIcon;
        public UILabel label_item_name;
    }
    public RewardItem[] reward_items;
    public PlunderMissionRewardTableData _missionRewardData;
    private PlunderMissionTargetTableData _missionTargetData;

    public PlunderMissionTargetTableData MissionTargetData{
        get{ return _missionTargetData; }
        set{ _missionTargetData = value; }
    }

    /// <summary>
    /// Set alongside _missionTargetData whenever the selection changes; it falls back to
    /// default(MissionData) when there are no tries.
    /// </summary>
    private MissionData _s2c_missionData;

    public MissionData S2C_MissionData {
        get{ return _s2c_missionData; }
        set{ _s2c_missionData = value; }
    }

    /// <summary>
    /// Rewards for the current grade and weekday in table order, rebuilt on every SetRewardData
    /// call.
    /// </summary>
    private List<PlunderMissionRewardTableData> ListRewardData = new List<PlunderMissionRewardTableData>();
    /// <summary>
    /// Target rows in MissionTryData order, skipping tries whose id has no table row.
    /// </summary>
    private List<PlunderMissionTargetTableData> targetList = new List<PlunderMissionTargetTableData>();

	/// <summary>
	/// Registers the singleton and starts hidden, so Start waits until the panel is first
	/// activated, for example by Show.
	/// </summary>
	void Awake () {
        Instance = this;
        this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs on the first frame after the first activation, so on the first Show the target list and
	/// UI are rebuilt once more after Show's own refresh.
	/// </summary>
	void Start () {

        PrcTargetID();
        UpdateUI();
	}


    /// <summary>
    /// Makes Show apply Localization only on its first call.
    /// </summary>
    bool _isFirstShow=true;
    /// <summary>
    /// Each fixed label is null-checked, but every label_takeItem entry is expected to be assigned.
    /// </summary>
    public void Localization(){

        if(static_label_mission_grade != null)
            static_label_mission_grade.text = InGameMessageTable.GetPropertyFromLanguage("static_label_mission_grade");

        if(static_label_select_grade != null)
            static_label_select_grade.text = InGameMessageTable.GetPropertyFromLanguage("static_label_select_grade");

        if(static_label_get_total_point != null)
            static_label_get_total_point.text = InGameMessageTable.GetPropertyFromLanguage("static_label_get_total_point");

        if(static_label_Explain != null)
            static_label_Explain.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Explain");

        if(static_label_target_select != null)
            static_label_target_select.text = InGameMessageTable.GetPropertyFromLanguage("static_label_target_select");

        if(static_label_mission_join != null)
            static_label_mission_join.text = InGameMessageTable.GetPropertyFromLanguage("static_label_mission_join");

        if(static_label_destroy_point != null)
            static_label_destroy_point.text = InGameMessageTable.GetPropertyFromLanguage("static_label_destroy_point");

        if(static_label_get_point != null)
            static_label_get_point.text = InGameMessageTable.GetPropertyFromLanguage("static_label_get_point");

        if(static_label_remain_time != null)
            static_label_remain_time.text = InGameMessageTable.GetPropertyFromLanguage("CaslteMissionUI_remainTime");

        if(static_label_point_info != null)
            static_label_point_info.text = InGameMessageTable.GetPropertyFromLanguage("CatleMissionUI_pointInfo");

        for(int i=0;i<label_takeItem.Length;i++){
            label_takeItem[i].text = InGameMessageTable.GetPropertyFromLanguage("CastleMissionUI_RewardItemTake");
        }
    }

    /// <summary>
    /// The object is activated before SetTime because StartCoroutine does not run on an inactive
    /// GameObject. After that the countdown restarts and the target list and UI are rebuilt.
    /// </summary>
    public void Show()
    {
        if(_isFirstShow){
            Localization();
            _isFirstShow=false;
        }
        this.gameObject.SetActive(true);
        SetTime();
        PrcTargetID();
        UpdateUI();

        // Clears the plunder mission mode flag on TownBattleManager each time this panel opens.
        if(TownBattleManager.Instance.isPlunderMissionMode){
            TownBattleManager.Instance.isPlunderMissionMode = false;
        }

        // Reports this panel as the call place for the event popup, only when the popup singleton
        // exists.
        if(BigSizeEventPopupUI.Instance != null)
        {
            BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kPlunderMission);
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Target first, then rewards; both read the selection set by PrcTargetID or the arrow
    /// handlers.
    /// </summary>
    public void UpdateUI()
    {
        SetTargetData(_missionTargetData);
        SetRewardData();
    }

    /// <summary>
    /// Try count of the selected target. SetTargetData captures it only when the target is not
    /// cleared, and the join handlers pass it to CastleMissionEnemyInfoUI.
    /// </summary>
    private int _tryCount;
    public void PrcTargetID()
    {
        // Rebuilt from scratch so repeated calls do not duplicate targets.
        targetList.Clear();

        if(CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData != null)
        {
            for(int i=0; i < CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData.Length; i++)
            {
                // Rows whose MisstionId has no target table entry are dropped, which moves later
                // targets to lower indexes than their MissionTryData entries.
                var table_data = Table<PlunderMissionTargetTableData>.GetProperty(CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[i].MisstionId);
                if(table_data != null)
                {
                    targetList.Add(table_data);
                }
            }
        }

        // The selection resets to the first target on every refresh. Both targetList and
        // MissionTryData are read at index 0 when they hold entries; otherwise nothing is selected.
        selectEnemyIdx = 0;
        _missionTargetData = targetList.Count > 0 ? targetList[selectEnemyIdx] : null;
        S2C_MissionData = (CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData != null && CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData.Length > 0)
            ? CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[selectEnemyIdx]
            : default(MissionData);
    }

    /// <summary>
    /// Replaces the 3D building preview under target_building_position with the prefab named by the
    /// target's town object DataCode; nothing changes if either the table row or the prefab is
    /// missing.
    /// </summary>
    public void LoadTargetObj(PlunderMissionTargetTableData data)
    {
        string path = "Resources/Arts/Town/Objects/";
        string path2 = string.Empty;

        var tableData = Table<TownObjectTableData>.GetProperty(data.ObjID6);
        if(tableData != null)
        {
            path2 = path + tableData.DataCode;

            GameObject targetObj = ResourceManager.Instance.RetrieveObject<GameObject>(path2);
            if(targetObj != null)
            {
                // Only the first existing child is destroyed. Destroy takes effect at the end of
                // the frame, so the old model and the new one sit side by side until then.
                if(target_building_position.transform.childCount > 0)
                {
                    Transform preObj = target_building_position.transform.GetChild(0);
                    Destroy(preObj.gameObject);
                }
                GameObject obj = NGUITools.AddChild(target_building_position.gameObject,targetObj);
                // The layer is set on the root and then recursively on its children, so the whole
                // model shares the NGUI layer.
                obj.gameObject.layer = LayerMask.NameToLayer("NGUI");
                NGUITools.SetChildLayer(obj.gameObject.transform, LayerMask.NameToLayer("NGUI"));
                // The world position keeps the anchor's x and y but fixes z at -1, and every
                // target model gets the same scale and rotation.
                obj.transform.position = new Vector3(target_building_position.position.x, target_building_position.position.y, -1.0f);
                obj.transform.localScale = new Vector3(40,40,40);
                obj.transform.Rotate(new Vector3(17.06f,-152.7f,8.6f));
            }
        }
    }

    /// <summary>
    /// Does nothing when mission info is missing; otherwise it restarts the countdown from
    /// injuryTime.
    /// </summary>
    public void SetTime()
    {
        if(CastleLobbyUI.Instance.MyCastleMissionInfo == null)
            return;
        // StopAllCoroutines cancels a pending waitMessageBoxUI as well as any earlier countdown.
        StopAllCoroutines();
        // Started by name so it can also be stopped by name; this overload passes a single
        // argument.
        StartCoroutine("ExpireTime", CastleLobbyUI.Instance.MyCastleMissionInfo.injuryTime);
    }

    /// <summary>
    /// Counts down whole seconds on the label. For time 3 it shows 3, 2 and 1 about a second apart
    /// and then ends, so 0 is never written, and a start of 0 or less leaves the label unchanged.
    /// </summary>
    IEnumerator ExpireTime(int time)
    {
        while (time>0)
        {
            if(label_mission_time != null)
                label_mission_time.text = GameUtil.GetTimeString(time);
            yield return new WaitForSeconds(1.0f);
            time--;
        }
    }

    /// <summary>
    /// Fills the grade header, total points, reward slots, next-reward highlight and progress
    /// slider from MyCastleMissionInfo.
    /// </summary>
    public void SetRewardData()
    {
        if(CastleLobbyUI.Instance.MyCastleMissionInfo == null)
            return;
        ListRewardData.Clear();

        if(label_mission_grade != null)
        {
            // Needs a grade row for myGrade, because Name is read from the lookup result without a
            // null check.
            label_mission_grade.text = Table<PlunderMissionGradeTableData>.GetProperty(CastleLobbyUI.Instance.MyCastleMissionInfo.myGrade).Name;
        }

        PvPGradeTableData table_d = Table<PvPGradeTableData>.GetProperty(CastleLobbyUI.Instance.MyCastleMissionInfo.myGrade);
        // Falls back to a fixed sprite name when no PvP grade row matches myGrade.
        if(table_d != null)
        {
            sprite_grade_icon.spriteName = table_d.PlunderIcon;
        }
        else
        {
            sprite_grade_icon.spriteName = "trophy_01";
        }

        if(label_get_total_point != null)
        {
            label_get_total_point.text = CastleLobbyUI.Instance.MyCastleMissionInfo.myMissionPoint.ToString();
        }

        // Keeps rows whose RewardGroup equals myGrade and whose WeeklyDayType equals weeklyDay, so
        // slot order follows table order.
        for (int i=0;i<Table<PlunderMissionRewardTableData>.DataList.Length;i++){
            if(CastleLobbyUI.Instance.MyCastleMissionInfo.myGrade == Table<PlunderMissionRewardTableData>.DataList[i].RewardGroup &&
               CastleLobbyUI.Instance.MyCastleMissionInfo.weeklyDay == Table<PlunderMissionRewardTableData>.DataList[i].WeeklyDayType)                
            {
                ListRewardData.Add(Table<PlunderMissionRewardTableData>.DataList[i]);
            }

        }

        // Needs at least reward_items.Length matching rows. Slots are filled in ascending order,
        // so the last reached slot decides _nextRewardIndex.
        for(int i=0;i<reward_items.Length;i++){
            SetRewardItemData(ListRewardData[i],i);
        }

        // _nextRewardIndex is not reset here, so if no slot is reached it keeps its earlier value
        // (0 on the first call). Example: needs of 100, 300 and 600 with 350 points reach slots 0
        // and 1, so slot 2 is highlighted and _curRewardPoint becomes 600.
        if(_nextRewardIndex != -1)
        {
            // SetRewardItemData hid this slot's marker during the loop, so it has to be shown
            // again after the loop.
            reward_items[_nextRewardIndex].label_item_name.color = new Color(1, 179f/255.0f,0);
            sprite_next_reward_item[_nextRewardIndex].gameObject.SetActive(true);

            _curRewardPoint = ListRewardData[_nextRewardIndex].NeedMissionPoint;

            // When the next reward is the last row, _nextRewardPoint keeps its previous value.
            if((_nextRewardIndex + 1) < ListRewardData.Count)
            {
                _nextRewardPoint = ListRewardData[_nextRewardIndex+1].NeedMissionPoint;
            }
        }

        float total_mission_point_rate = 0;
            // Progress is points divided by the last row's need. For example, 150 points against a
            // final need of 600 gives 0.25.
            total_mission_point_rate = (float)CastleLobbyUI.Instance.MyCastleMissionInfo.myMissionPoint / (float)ListRewardData[ListRewardData.Count - 1].NeedMissionPoint;

        if(slider_get_total_point != null)
        {
            slider_get_total_point.value = total_mission_point_rate;
        }
    }

    /// <summary>
    /// Draws one reward slot: its need label, its reached state, and an icon and name from the
    /// first nonzero reward id.
    /// </summary>
    public void SetRewardItemData(PlunderMissionRewardTableData data, int idx)
    {
        if(data == null)
            return;

        EquipItemTableData equip_Data;
        HeroTableData hero_Data;
        ItemTableData item_Data;

        int gagePoint = 0;
        // The reached check sits inside this null test, so a slot without a gauge label never
        // updates _nextRewardIndex.
        if( label_gage_point[idx] != null)
        {
            gagePoint = data.NeedMissionPoint;
            label_gage_point[idx].text = gagePoint.ToString();

            // A slot counts as reached when its need is at or below the player's points, so a need
            // of 100 with exactly 100 points is reached.
            if(gagePoint <= CastleLobbyUI.Instance.MyCastleMissionInfo.myMissionPoint)
            {
                label_takeItem[idx].gameObject.SetActive(true);
                sprite_clear[idx].gameObject.SetActive(true);
                reward_items[idx].label_item_name.color = new Color((0), (69f/255.0f), (1));

                // Points to the slot after the latest reached one, or -1 when the final slot is
                // reached.
                if((idx + 1) < reward_items.Length)
                {
                    _nextRewardIndex = (idx+1);
                }
                else
                {
                    _nextRewardIndex = -1;
                }
            }
            else
            {
                label_takeItem[idx].gameObject.SetActive(false);
                sprite_clear[idx].gameObject.SetActive(false);
            }
        }

        // Hidden for every slot here; SetRewardData shows the next reward's marker again
        // afterwards.
        sprite_next_reward_item[idx].gameObject.SetActive(false);
        if(reward_items[idx].ItemIcon != null)
        {
            // Only one reward type is shown per slot: an item id takes precedence over a hero id,
            // which takes precedence over an equip id.
            if(data.RewardItemID > 0)
            {
                item_Data = Table<ItemTableData>.GetProperty(data.RewardItemID);
                if(item_Data != null)
                {
                    reward_items[idx].ItemIcon.atlas = atlas_item;
                    reward_items[idx].ItemIcon.spriteName = item_Data.IconID;

                    if(reward_items[idx].label_item_name!=null)
                    {
                        // Passes the item name and the count to the format as arguments 0 and 1;
                        // hero and equip names are shown as they are.
                        reward_items[idx].label_item_name.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("DailyReward_Reward_Label"), item_Data.Name, data.RewardItemCount.ToString() );
                    }
                }
            }
            else if(data.RewardHeroID > 0)
            {
                hero_Data = Table<HeroTableData>.GetProperty(data.RewardHeroID);
                if(hero_Data != null)
                {
                    reward_items[idx].ItemIcon.atlas = atlas_hero;
                    reward_items[idx].ItemIcon.spriteName = hero_Data.IconID;

                    if(reward_items[idx].label_item_name!=null)
                    {
                        reward_items[idx].label_item_name.text = hero_Data.Name;
                    }
                }
            }
            else if(data.RewardEquipItemID > 0)
            {
                equip_Data = Table<EquipItemTableData>.GetProperty(data.RewardEquipItemID);
                if(equip_Data != null)
                {
                    reward_items[idx].ItemIcon.atlas = atlas_item;
                    reward_items[idx].ItemIcon.spriteName = equip_Data.Icon_Name;

                    if(reward_items[idx].label_item_name!=null)
                    {
                        reward_items[idx].label_item_name.text = equip_Data.Name;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the selected target's name, difficulty, points, heroes, building, stars and try
    /// status, and sets the battle manager's point data.
    /// </summary>
    public void SetTargetData(PlunderMissionTargetTableData data)
    {
        if(data == null)
            return;

        if(CastleLobbyUI.Instance.MyCastleMissionInfo == null)
            return;

        // Reads the MissionTargetData property rather than data; the two are the same when called
        // through UpdateUI.
        TownBattleManager.Instance.MissionPointData = PlunderMissionPointTable.getTargetPointTableData(MissionTargetData.GroupID, MissionTargetData.DifficultyLevel);

        if(label_target_name != null)
        {
            label_target_name.text = data.Name;
        }

        if(label_target_grade != null)
        {
            // Difficulty 0 to 4 each map to their own type text inside a shared format; any other
            // value leaves the label unchanged.
            switch(data.DifficultyLevel){
            case 0:
                label_target_grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGrade"), InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGradeType0"));
                break;
            case 1:
                label_target_grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGrade"), InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGradeType1"));
                break;
            case 2:
                label_target_grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGrade"), InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGradeType2"));
                break;
            case 3:
                label_target_grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGrade"), InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGradeType3"));
                break;
            case 4:
                label_target_grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGrade"), InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGradeType4"));
                break;
            default:
                break;
            }
        }

        if(label_get_point != null)
        {
            // Scans every point row; when several rows share the group and difficulty, the last
            // one sets _maxPoint.
            for (int i=0; i<Table<PlunderMissionPointTableData>.DataList.Length; i++)
            {
                if(data.GroupID == Table<PlunderMissionPointTableData>.DataList[i].PlunderGrade && data.DifficultyLevel == Table<PlunderMissionPointTableData>.DataList[i].DifficultyLevel)
                    _maxPoint = Table<PlunderMissionPointTableData>.DataList[i].MaxMissionPoint;
            }
            _myPoint = CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[selectEnemyIdx].getPoint;
            if(CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData != null){
                label_get_point.text = string.Format("{0}/{1}", _myPoint, _maxPoint);
            }
        }

        // The three card slots take the target's three hero ids with its shared attribute, so
        // target_heros needs at least three entries.
        if(target_heros[0] != null)
        {
            target_heros[0].UpdateCardMonsterFromTid(data.HeroID6_1, data.AttributeID);
        }

        if(target_heros[1] != null)
        {
            target_heros[1].UpdateCardMonsterFromTid(data.HeroID6_2, data.AttributeID);
        }

        if(target_heros[2] != null)
        {
            target_heros[2].UpdateCardMonsterFromTid(data.HeroID6_3, data.AttributeID);
        }

        LoadTargetObj(data);

		// Stars come from the selected try's getStarCount, and the star sprites are updated as a
		// side effect.
		_starCount = PrcGetStarCount(CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[selectEnemyIdx].getStarCount);


        // Must follow the star count so PrcWinorLose sees the current _starCount.
        PrcWinorLose();

        // Five stars means cleared: the count label and the join button switch to their completed
        // texts, and _tryCount is left unchanged.
        if(_starCount >= 5)
        {
            label_possible_count.text = InGameMessageTable.GetPropertyFromLanguage("CastleMissionUI_TargetClear");
            static_label_mission_join.text = InGameMessageTable.GetPropertyFromLanguage("static_label_mission_complete").ToString();
        }
        else
        {
             _tryCount = CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[selectEnemyIdx].tryCount;
            
            // With a free count of 3 and an extra count of 2, _maxCount is 5. tryCount 1 shows the
            // free count 3, tryCount 3 shows 5 - 3 = 2 extra tries, and tryCount 5 shows that no
            // tries are left.
            _freeCount = Table<GlobalTableData>.GetProperty("PlunderMissionChallengeCount").Note;
            _maxCount = Table<GlobalTableData>.GetProperty("PlunderMissionExtraChallengeCount").Note+Table<GlobalTableData>.GetProperty("PlunderMissionChallengeCount").Note;

            if(_tryCount < _freeCount)
            {
                // The free-range text receives the total free count, not the number of free tries
                // left.
                label_possible_count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CaslteMissionUI_possibleCount"), _freeCount);
                static_label_mission_join.text = InGameMessageTable.GetPropertyFromLanguage("static_label_mission_join").ToString();
            }
            else if(_tryCount < _maxCount)
            {
                label_possible_count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CaslteMissionUI_MoreCount"), _maxCount - _tryCount);
                static_label_mission_join.text = InGameMessageTable.GetPropertyFromLanguage("static_label_mission_try").ToString();
            }
            else{
                label_possible_count.text = InGameMessageTable.GetPropertyFromLanguage("CastleMissionUI_NoTryCount");
                static_label_mission_join.text = InGameMessageTable.GetPropertyFromLanguage("static_label_mission_out");
            }


        }
    }

    /// <summary>
    /// Chooses the result stamp: success for five stars. No stamp for zero stars, while tries
    /// remain, or for three or four stars. Fail only when every try is used and the target has one
    /// or two stars.
    /// </summary>
    public void PrcWinorLose()
    {
        if(_starCount >= 5)
        {
            if(sp_success != null)
            {
                sp_success.gameObject.SetActive(true);
            }
            if(sp_fail != null)
            {
                sp_fail.gameObject.SetActive(false);
            }
        }
        else if(_starCount == 0)
        {
            if(sp_success != null)
            {
                sp_success.gameObject.SetActive(false);
            }

            if(sp_fail != null)
            {
                sp_fail.gameObject.SetActive(false);
            }            
        }        
        else if(CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[selectEnemyIdx].tryCount < 
                (Table<GlobalTableData>.GetProperty("PlunderMissionChallengeCount").Note + 
                 Table<GlobalTableData>.GetProperty("PlunderMissionExtraChallengeCount").Note))
        {
            if(sp_success != null)
            {
                sp_success.gameObject.SetActive(false);
            }
            if(sp_fail != null)
            {
                sp_fail.gameObject.SetActive(false);
            }
        }
        else if (_starCount < 3)
        {
            if(sp_success != null)
            {
                sp_success.gameObject.SetActive(false);
            }
            if(sp_fail != null)
            {
                sp_fail.gameObject.SetActive(true);
            }
        }       
        else if (_starCount >= 3 && _starCount < 5)
        {
            if(sp_success != null)
            {
                sp_success.gameObject.SetActive(false);
            }
            if(sp_fail != null)
            {
                sp_fail.gameObject.SetActive(false);
            }
        }        



    }
    /// <summary>
    /// Maps a destroyed-object count to 0 to 5 stars by testing thresholds from the highest down,
    /// so the first one met wins. With thresholds of 2, 4, 6, 8 and 10 for one to five stars, a
    /// count of 7 gives 3 stars and a count of 1 gives 0.
    /// </summary>
    public int PrcGetStarCount(int getCount)
    {
        int starcount = 0;
        if(getCount >= Table<GlobalTableData>.GetProperty("PlunderGet5StarDestoryObjectCount").Note)
        {
            starcount = 5;
        }
        else if(getCount >= Table<GlobalTableData>.GetProperty("PlunderGet4StarDestoryObjectCount").Note)
        {
            starcount = 4;
        }
        else if(getCount >= Table<GlobalTableData>.GetProperty("PlunderGet3StarDestoryObjectCount").Note)
        {
            starcount = 3;
        }
        else if(getCount >= Table<GlobalTableData>.GetProperty("PlunderGet2StarDestoryObjectCount").Note)
        {
            starcount = 2;
        }
        else if(getCount >= Table<GlobalTableData>.GetProperty("PlunderGet1StarDestoryObjectCount").Note)
        {
            starcount = 1;
        }

        // Every star is hidden first, so a lower count than before leaves no leftover stars lit.
        for(int i=0; i < sp_destroy_stars.Length; i++)
        {
            sp_destroy_stars[i].gameObject.SetActive(false);
        }

        for(int i=0; i < starcount; i++)
        {
            sp_destroy_stars[i].gameObject.SetActive(true);
        }

        return starcount;
    }

    /// <summary>
    /// Only activates the panel; unlike Show, it does not localize, restart the timer or refresh
    /// data.
    /// </summary>
    public void OnClickMission()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the top bar and the building preview while the grade picker is open.
    /// </summary>
    public void OnClickSelectMissionGrade()
    {
        TopInfoUI.Instance.Hide();
        if(MissionGradeSelectUI.Instance!=null)
        {
            MissionGradeSelectUI.Instance.Show();
        }
        if(target_building_position!= null)
        {
            target_building_position.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the same 5-star threshold as PrcGetStarCount, applied to the raw getStarCount of the
    /// selected try.
    /// </summary>
    public bool CheckMissionClear(){
        if(CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[selectEnemyIdx].getStarCount >= Table<GlobalTableData>.GetProperty("PlunderGet5StarDestoryObjectCount").Note)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Set in SetTargetData: the free try limit, and the free plus extra limit.
    /// </summary>
    int _freeCount;
    int _maxCount;
    /// <summary>
    /// Returns true only while tryCount is below the free limit. In the extra range it offers paid
    /// entry through a message box whose confirm calls JuwelCountMissionJoin on this object; past
    /// the total it shows a no-tries message. With 3 free and 2 extra, counts 3 and 4 prompt and 5
    /// refuses.
    /// </summary>
    public bool CheckTryCount()
    {
        if(CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[selectEnemyIdx].tryCount >= Table<GlobalTableData>.GetProperty("PlunderMissionChallengeCount").Note &&
            CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[selectEnemyIdx].tryCount <
            (Table<GlobalTableData>.GetProperty("PlunderMissionExtraChallengeCount").Note+Table<GlobalTableData>.GetProperty("PlunderMissionChallengeCount").Note))
        {
            string msg = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleMissionUI_MoreChallenge"), Table<GlobalTableData>.GetProperty("PlunderMissionBuyTicketCost").Note.ToString() );
            MessageBoxUI.Instance.PushMessageBox(msg,
                                                 this.gameObject,
                                                 "JuwelCountMissionJoin",
                                                 InGameMessageTable.GetPropertyFromLanguage("CastleMssionUI_Challenge"));
            return false;
        }
        else if(CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[selectEnemyIdx].tryCount >= 
            (Table<GlobalTableData>.GetProperty("PlunderMissionChallengeCount").Note+
                Table<GlobalTableData>.GetProperty("PlunderMissionExtraChallengeCount").Note))
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("CastleMissionUI_NoTryCountMessage"));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Callback for paid entry. With too few gems it queues the gem message; otherwise it opens the
    /// enemy info screen with the same steps OnClickMissionJoin takes after its checks.
    /// </summary>
    public void JuwelCountMissionJoin()
    {
        if(UserInfo.Instance.UserInfoData.gem < Table<GlobalTableData>.GetProperty("PlunderMissionBuyTicketCost").Note)
        {
            // Stopping by name first keeps at most one gem message pending.
            StopCoroutine("waitMessageBoxUI");
            StartCoroutine("waitMessageBoxUI");
            return;
        }

        if(target_building_position!= null)
        {
            target_building_position.gameObject.SetActive(false);
        }

        if(sp_success!= null && sp_fail!=null)
        {
            sp_success.gameObject.SetActive(false);
            sp_fail.gameObject.SetActive(false);
        }


        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionEnemyInfoUI);

        if(CastleMissionEnemyInfoUI.Instance != null)
        {
            CastleMissionEnemyInfoUI.Instance.Show();
            CastleMissionEnemyInfoUI.Instance.SetEneymyData(_missionTargetData);
            CastleMissionEnemyInfoUI.Instance.SetMissionGradeLabel(label_target_name.text, label_target_grade.text, label_get_point.text, _tryCount);
        }
    }

    /// <summary>
    /// Waits for the end of two frames, then pushes the gem message, whose confirm calls BuyGem.
    /// </summary>
    private IEnumerator waitMessageBoxUI()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuardianUpgradeImmediate.kNotEnoughGem"),
                                                this.gameObject, 
                                                "BuyGem",
                                                InGameMessageTable.GetPropertyFromLanguage("Text_Button_Lobby_Shop"));
    }
    
    /// <summary>
    /// Opens the jewel tab of the shop, only when a ShopUI instance exists.
    /// </summary>
    public void BuyGem()
    {
        if(ShopUI.Instance != null)
        {
            ShopUI.Instance.OnClickTopJewelButton();
        }    
    }

    /// <summary>
    /// Checks run in order: an empty try list stops at once, a cleared target shows a message, and
    /// then CheckTryCount may stop the join or send it to paid entry.
    /// </summary>
    public void OnClickMissionJoin()
    {
        if(CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData == null || CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData.Length == 0)
            return;
        if(CheckMissionClear())
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Mission_Start_Result_3"));
            return;
        }

        if(!CheckTryCount())
            return;

        // Hides the building preview and the result stamps before the enemy info screen takes
        // over.
        if(target_building_position!= null)
        {
            target_building_position.gameObject.SetActive(false);
        }

        if(sp_success!= null && sp_fail!=null)
        {
            sp_success.gameObject.SetActive(false);
            sp_fail.gameObject.SetActive(false);
        }
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionEnemyInfoUI);

        if(CastleMissionEnemyInfoUI.Instance != null)
        {
            CastleMissionEnemyInfoUI.Instance.Show();
            CastleMissionEnemyInfoUI.Instance.SetEneymyData(_missionTargetData);
            // The labels are passed as displayed text, so SetTargetData must have filled them
            // first.
            CastleMissionEnemyInfoUI.Instance.SetMissionGradeLabel(label_target_name.text, label_target_grade.text, label_get_point.text, _tryCount);
        }
    }

    /// <summary>
    /// Index into both targetList and MissionTryData; the arrow handlers assume the two lists line
    /// up.
    /// </summary>
    private int selectEnemyIdx = 0;
    /// <summary>
    /// Wraps forward: with three targets, index 2 goes to 0.
    /// </summary>
    public void OnClickNextTarget()
    {
        if(targetList.Count > 0 )
        {
            if(selectEnemyIdx < (targetList.Count - 1))
            {
                selectEnemyIdx++;
            }
            else
            {
                selectEnemyIdx = 0;
            }

            _missionTargetData = targetList[selectEnemyIdx];
            S2C_MissionData = CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[selectEnemyIdx];

            UpdateUI();
        }
    }
    /// <summary>
    /// Wraps backward: with three targets, index 0 goes to 2.
    /// </summary>
    public void OnClickPrevTarget()
    {
        if(targetList.Count > 0)
        {
            if(selectEnemyIdx > 0)
            {
                selectEnemyIdx--;
            }
            else
            {
                selectEnemyIdx = targetList.Count - 1;
            }

            _missionTargetData = targetList[selectEnemyIdx];
            S2C_MissionData = CastleLobbyUI.Instance.MyCastleMissionInfo.MissionTryData[selectEnemyIdx];

            UpdateUI();
        }
    }

    /// <summary>
    /// Slot to highlight as the next reward, or -1 when the last slot is reached; it starts at 0.
    /// </summary>
    private int _nextRewardIndex;
}
