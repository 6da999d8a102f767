/*
 * Runs the result screen shown at the end of a town battle or plunder mission. Show sets the
 * victory or defeat banner and title, then the ShowAni coroutine waits for the banner and cloud
 * animations before calling TownBattleManager's end-of-battle send method, picked by
 * isPlunderMissionMode. The end data held on TownBattleManager (_castleMissionEnd or
 * _townBattleEnd) is drawn by ShowMissionModeResult or ShowTownBattleResult, and each starts a
 * coroutine that fills a gauge for mission points or account experience. BeforePoint should hold
 * the pre-battle mission points before ShowMissionModeResult runs, because it is where the mission
 * gauge starts. The three OnClick handlers sync user info, hide the battle screens and load
 * another town view.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Singleton result screen with two layouts: the normal town battle panel and the plunder mission
/// panel. Each Show call turns both off and the banner on, and the two result methods then pick
/// which panel is visible.
/// </summary>
public class TownBattleResultUI : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to run Awake. Any later instance leaves it unchanged and is
    /// not hidden by Awake.
    /// </summary>
    public static TownBattleResultUI Instance;

    /// <summary>
    /// _uiObj is turned on and both title objects are turned off in Start.
    /// </summary>
    public GameObject _uiObj;
    public GameObject _successTitleObj;
    public GameObject _FailTitleObj;

    [Header("CastleBattle_Success")]
    public GameObject _townBattleResultPanel;
    public GameObject _townBattleResultAniPanel;
    public UISprite _townBattleResultAniSprite;
    public Animation _townBattleResultAni;
    public UILabel _staticLabel_TownBattle_Material_Forge;
    public UILabel _staticLabel_TownBattle_Material_Magic;
    public UILabel _staticLabel_TownBattle_Material_Mine;
    public UILabel _staticLabel_TownBattle_Material_Skin;
    public UILabel _staticLabel_TownBattle_Material_Tree;
    public UILabel _staticLabel_TownBattle_Material_Gold;
    public UILabel _staticLabel_success_title;
    public UILabel _staticLabel_material_headname;
    public UILabel _staticLabel_accountExp;
    public UILabel _staticLabel_TownBattleTotalScore;
    public UILabel _staticLabel_TownBattleGetMaterialInfo;

    public UILabel static_label_take_headname;
    public UILabel static_label_keep_headname;
    public UILabel static_label_total_score;
    public UILabel static_label_destroy_achivement;
    public UILabel label_get_score;
    public UILabel label_account_exp;
    public UILabel label_total_score;

    public UILabel label_player_level;
    public UILabel label_player_name;
    public UILabel label_level_percentage;
    public UISlider slider_level_gage;
    public GameObject obj_levelup;

    /// <summary>
    /// Indexed by TownObjectType minus one, so slot 0 holds type 1. The same index is used for
    /// savedMaterialPoints, labels_player_material_info and sprites_material_icon.
    /// </summary>
    public UILabel[] _label_TownBattle_Success_GetMaterial;
    public UILabel[] labels_player_material_info;
    public UISprite[] sprites_material_icon;
    /// <summary>
    /// Label i shows the event bonus stored under key i + 1 in event_bonus_materiels.
    /// </summary>
    public UILabel[] labels_event_reward;
    public UISprite sprite_event;
    public UILabel _static_label_result_Ok;
    public UILabel _static_label_oneMoreBtn;

    [Header("CastleBattle_Fail")]
    public UILabel _label_Fail_ResultTitle;
    public UILabel _static_label_TownBattle_Fail_TotalScore;
    public UILabel _static_label_TownBattle_Fail_GetScore;
    public UILabel _label_TownBattle_Fail_TotalScore;
    public UILabel _label_TownBattle_Fail_GetScore;
    public UILabel _staticLabel_Fail_TownBattle_Material_Tree;
    public UILabel _staticLabel_Fail_TownBattle_Material_Mine;
    public UILabel _staticLabel_Fail_TownBattle_Material_Skin;
    public UILabel _staticLabel_Fail_TownBattle_Material_Magic;
    public UILabel _staticLabel_Fail_TownBattle_Material_Forge;
    public UILabel _staticLabel_Fail_TownBattle_Material_Gold;
    public UILabel[] _label_TownBattle_Fail_GetMaterial;
    public AdvQuestTipUI _result_Tip_UI;

    public GameObject _Result_Success_Obj;
    public GameObject _Result_Fail_Obj;

    public GameObject[] _fail_AddMateriels;
    public UILabel[] _fail_AddMaterielsCount;
    /// <summary>
    /// The first starCount entries are shown and the rest are hidden. Each star's local y is reset
    /// to 0 first.
    /// </summary>
    public UISprite[] _stars;

    [Header("Plunder Mission")]
    public UILabel static_label_mission_title;
    public UILabel static_label_mission_destroy_point;
    public UILabel static_label_mission_get_mission_point;
    public UILabel static_label_mission_total_point;
    public UILabel static_label_mission_next_reward;
    public UILabel static_label_mission_ok;

    public UILabel label_mission_get_mission_point;
    public UILabel label_mission_get_total_point;
    public UILabel label_mission_next_reward;
    public UILabel label_mission_gage_point;
    public UILabel label_enemy_rank;
    public UILabel label_enemy_grade;

    /// <summary>
    /// Used in the same way as _stars, but by the mission result panel.
    /// </summary>
    public UISprite[] sp_mission_stars;
    public UISprite sp_mission_reward_icon;
    public UISprite sp_enemy_grade;
    /// <summary>
    /// atlas_item serves item (type 3) and equipment (type 4) reward icons; atlas_hero serves hero
    /// (type 2) reward icons.
    /// </summary>
    public UIAtlas atlas_item;
    public UIAtlas atlas_hero;

    public UISlider slider_mission_point_gage;

    public GameObject mission_result_panel;
    /// <summary>
    /// Holds at most one spawned target building. ShowMissionModeResult destroys the current first
    /// child before adding a new one.
    /// </summary>
    public Transform enemy_build_position;
    public UILabel static_label_mission_result_Ok;

    /// <summary>
    /// Start value of the mission point gauge. It is read only when ShowMissionModeResult starts
    /// CastleMissionGageEffect, so set it before then.
    /// </summary>
    private int _beforePoint = 0;
    public int BeforePoint
    {
        get { return _beforePoint; }
        set { _beforePoint = value; }
    }

    /// <summary>
    /// Makes Localization run once, on the first Show, instead of on every Show.
    /// </summary>
    private bool _isFirstShow = true;

    /// <summary>
    /// Registers the first instance and hides it at once, so the screen stays closed until Show is
    /// called.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            Hide();
        }
    }

    /// <summary>
    /// Awake deactivates the object, so this runs only when the object is next activated, for
    /// example by Show.
    /// </summary>
    private void Start()
    {
        _uiObj.SetActive(true);
        _FailTitleObj.SetActive(false);
        _successTitleObj.SetActive(false);
    }

    /// <summary>
    /// Fills the fixed captions from InGameMessageTable. The fail-layout material captions reuse
    /// the success-layout keys, so both layouts show the same names. Gold uses the shared
    /// "_staticLabel_Gold" key on both.
    /// </summary>
    private void Localization()
    {
        _staticLabel_material_headname.text = InGameMessageTable.GetPropertyFromLanguage("TownBattleResultUI_TakeMarterialKinds");
        _staticLabel_accountExp.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattleGetScore");
        _staticLabel_TownBattleTotalScore.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattleTotalScore");
        _staticLabel_TownBattleGetMaterialInfo.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattleGetMaterialInfo");

        //Town Battle
        _staticLabel_TownBattle_Material_Forge.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattle_Material_Forge");
        _staticLabel_TownBattle_Material_Magic.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattle_Material_Magic");
        _staticLabel_TownBattle_Material_Mine.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattle_Material_Mine");
        _staticLabel_TownBattle_Material_Skin.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattle_Material_Skin");
        _staticLabel_TownBattle_Material_Tree.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattle_Material_Tree");
        _staticLabel_TownBattle_Material_Gold.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Gold");
        _staticLabel_Fail_TownBattle_Material_Forge.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattle_Material_Forge");
        _staticLabel_Fail_TownBattle_Material_Magic.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattle_Material_Magic");
        _staticLabel_Fail_TownBattle_Material_Mine.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattle_Material_Mine");
        _staticLabel_Fail_TownBattle_Material_Skin.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattle_Material_Skin");
        _staticLabel_Fail_TownBattle_Material_Tree.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TownBattle_Material_Tree");
        _staticLabel_Fail_TownBattle_Material_Gold.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Gold");

        static_label_destroy_achivement.text = InGameMessageTable.GetPropertyFromLanguage("TownBattleResultUI_DestroyAchvement");
        static_label_take_headname.text = InGameMessageTable.GetPropertyFromLanguage("TownBattleResultUI_TakeMarterialAmount");
        static_label_keep_headname.text = InGameMessageTable.GetPropertyFromLanguage("TownBattleResultUI_PlayerMarterial");
        static_label_total_score.text = InGameMessageTable.GetPropertyFromLanguage("TownBattleResultUI_TotalScore");
        _static_label_result_Ok.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Lobby");

        static_label_mission_result_Ok.text = InGameMessageTable.GetPropertyFromLanguage("AdvQuestFail_Static_Ok_Button_Label");

        _static_label_oneMoreBtn.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Replay");
    }

    /// <summary>
    /// Order matters here. Both result panels are turned off so only the banner panel shows, and
    /// the GameObject is activated before StartCoroutine, because a coroutine cannot be started on
    /// an inactive object.
    /// </summary>
    public void Show()
    {
        if (_isFirstShow == true)
        {
            Localization();
            _isFirstShow = false;
        }

        TownBattleUI.Instance.HeroSlotEffectHide(); // 인게임 영웅 슬롯 Hide
        _townBattleResultPanel.SetActive(false);
        mission_result_panel.SetActive(false);

        _townBattleResultAniPanel.SetActive(true);
        gameObject.SetActive(true);

        // The sprite is swapped below in the same frame, so the "appear" clip shows the chosen
        // victory or defeat image from its first rendered frame.
        _townBattleResultAni.Play("appear");
        // Four title cases: win or lose, each with a guild war text or a plunder text.
        if (TownBattleManager.Instance.IsWin() == true)
        {
            _townBattleResultAniSprite.spriteName = "result_victory";
            if (TownBattleManager.Instance.isGuildBattle == true)
            {
                _staticLabel_success_title.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Guild_War_Win");
            }
            else
            {
                _staticLabel_success_title.text = InGameMessageTable.GetPropertyFromLanguage("PlunderResultSuccess");
            }
        }
        else
        {
            _townBattleResultAniSprite.spriteName = "result_lose";
            if (TownBattleManager.Instance.isGuildBattle == true)
            {
                _staticLabel_success_title.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Guild_War_Lose");
            }
            else
            {
                _staticLabel_success_title.text = InGameMessageTable.GetPropertyFromLanguage("PlunderResultFail");
            }
        }

        // Started by name, so StopCoroutine("ShowAni") can stop it.
        StartCoroutine("ShowAni");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Polls every 0.1 s until the banner's "appear" clip ends, holds it for 1 s, and then hides
    /// it. It then starts the end animation and the cloud "appear" and waits for the clouds. Only
    /// after that does it set the score labels and call the end-of-battle send method, so the
    /// result data comes after the transition.
    /// </summary>
    IEnumerator ShowAni()
    {
        while (_townBattleResultAni.IsPlaying("appear"))
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1.0f);

        _townBattleResultAniPanel.SetActive(false);
        TownBattleManager.Instance.PlayEndAnimation();

        TownBattleUI.Instance.PlayCloudAni("appear");

        while (TownBattleUI.Instance.IsPlayCloudAni("appear"))
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Mission mode hides the account exp and score labels on both the success and fail
        // layouts, because its points appear on mission_result_panel.
        if (TownBattleManager.Instance.isPlunderMissionMode == true)
        {
            _staticLabel_accountExp.gameObject.SetActive(false);
            label_account_exp.gameObject.SetActive(false);
            _label_TownBattle_Fail_GetScore.gameObject.SetActive(false);

            _staticLabel_TownBattleTotalScore.gameObject.SetActive(false);
            label_get_score.gameObject.SetActive(false);

            _label_TownBattle_Fail_TotalScore.gameObject.SetActive(false);
            _static_label_TownBattle_Fail_GetScore.gameObject.SetActive(false);
            _static_label_TownBattle_Fail_TotalScore.gameObject.SetActive(false);

            //성 공략전 보상 요청 프로토콜
            TownBattleManager.Instance.Send_C2S_Castle_Mission_End();
        }
        else
        {
            // The instance is reused across battles, so normal mode turns these labels back on in
            // case a mission run hid them earlier.
            _staticLabel_accountExp.gameObject.SetActive(true);
            label_account_exp.gameObject.SetActive(true);
            _label_TownBattle_Fail_GetScore.gameObject.SetActive(true);

            _staticLabel_TownBattleTotalScore.gameObject.SetActive(true);
            label_get_score.gameObject.SetActive(true);

            _label_TownBattle_Fail_TotalScore.gameObject.SetActive(true);
            _static_label_TownBattle_Fail_GetScore.gameObject.SetActive(true);
            _static_label_TownBattle_Fail_TotalScore.gameObject.SetActive(true);

            TownBattleManager.Instance.Send_C2S_Town_Battle_End();
        }
    }


    /// <summary>
    /// Draws the mission panel from TownBattleManager._castleMissionEnd and
    /// CastleMissionUI.Instance.MissionTargetData. It then starts the gauge animation from
    /// BeforePoint to getTotalPoint.
    /// </summary>
    public void ShowMissionModeResult()
    {
        if (TopInfoUI.Instance != null)
            TopInfoUI.Instance.Hide();

        _townBattleResultPanel.SetActive(false);
        mission_result_panel.SetActive(true);

        // Each caption is null-checked, so a layout that lacks one of these labels still works.
        if (static_label_mission_title != null)
        {
            static_label_mission_title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_mission_title");
        }

        if (static_label_mission_destroy_point != null)
        {
            static_label_mission_destroy_point.text = InGameMessageTable.GetPropertyFromLanguage("static_label_destroy_point");
        }

        if (static_label_mission_get_mission_point != null)
        {
            static_label_mission_get_mission_point.text = InGameMessageTable.GetPropertyFromLanguage("static_label_mission_get_mission_point");
        }

        if (static_label_mission_total_point != null)
        {
            static_label_mission_total_point.text = InGameMessageTable.GetPropertyFromLanguage("static_label_mission_total_point");
        }

        if (static_label_mission_next_reward != null)
        {
            static_label_mission_next_reward.text = InGameMessageTable.GetPropertyFromLanguage("static_label_mission_next_reward");
        }


        // The denominator is the sum of MissionPointData.objPoints. For example, objPoints {30,
        // 20, 50} with getMissionPoint 40 shows "40/100 Point". If MissionPointData is null the
        // sum stays 0.
        if (label_mission_get_mission_point != null)
        {
            int destroyObjectPoint = 0;
            if (TownBattleManager.Instance.MissionPointData != null)
            {
                for (int i = 0; i < TownBattleManager.Instance.MissionPointData.objPoints.Length; ++i)
                {
                    destroyObjectPoint += TownBattleManager.Instance.MissionPointData.objPoints[i];
                }
            }
            label_mission_get_mission_point.text = string.Format("{0}/{1} Point", TownBattleManager.Instance._castleMissionEnd.getMissionPoint, destroyObjectPoint);
        }

        if (label_enemy_rank != null)
        {
            if (CastleMissionUI.Instance != null)
            {
                label_enemy_rank.text = CastleMissionUI.Instance.MissionTargetData.name;
            }
        }

        // DifficultyLevel 0 to 4 picks a grade name that is inserted into the
        // CastleMissionTargetGrade format. Any other value leaves the label text unchanged.
        if (label_enemy_grade != null)
        {
            switch (CastleMissionUI.Instance.MissionTargetData.DifficultyLevel)
            {
                case 0:
                    label_enemy_grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGrade"),
                                                           InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGradeType0"));
                    break;
                case 1:
                    label_enemy_grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGrade"),
                                                           InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGradeType1"));
                    break;
                case 2:
                    label_enemy_grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGrade"),
                                                           InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGradeType2"));
                    break;
                case 3:
                    label_enemy_grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGrade"),
                                                           InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGradeType3"));
                    break;
                case 4:
                    label_enemy_grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGrade"),
                                                           InGameMessageTable.GetPropertyFromLanguage("CastleMissionTargetGradeType4"));
                    break;
            }
        }

        // GroupID 1001 to 1010 maps to sprites trophy_01 to trophy_10. Other IDs keep the sprite
        // that was set before.
        if (sp_enemy_grade != null && CastleMissionUI.Instance != null)
        {
            switch (CastleMissionUI.Instance.MissionTargetData.GroupID)
            {
                case 1001:
                    sp_enemy_grade.spriteName = "trophy_01";
                    break;
                case 1002:
                    sp_enemy_grade.spriteName = "trophy_02";
                    break;
                case 1003:
                    sp_enemy_grade.spriteName = "trophy_03";
                    break;
                case 1004:
                    sp_enemy_grade.spriteName = "trophy_04";
                    break;
                case 1005:
                    sp_enemy_grade.spriteName = "trophy_05";
                    break;
                case 1006:
                    sp_enemy_grade.spriteName = "trophy_06";
                    break;
                case 1007:
                    sp_enemy_grade.spriteName = "trophy_07";
                    break;
                case 1008:
                    sp_enemy_grade.spriteName = "trophy_08";
                    break;
                case 1009:
                    sp_enemy_grade.spriteName = "trophy_09";
                    break;
                case 1010:
                    sp_enemy_grade.spriteName = "trophy_10";
                    break;
            }
        }


        // Loads the target's building prefab from the town object table entry named by ObjID6,
        // using the path prefix plus its DataCode. Nothing is spawned if the table entry or the
        // prefab is missing.
        if (enemy_build_position != null)
        {
            string targetBuildResourcePath = "Resources/Arts/Town/Objects/";
            string targetBuildPath = string.Empty;
            TownObjectTableData buildTableData = Table<TownObjectTableData>.GetProperty(CastleMissionUI.Instance.MissionTargetData.ObjID6);
            if (buildTableData != null)
            {
                targetBuildPath = targetBuildResourcePath + buildTableData.DataCode;
                GameObject targetBuild = ResourceManager.Instance.RetrieveObject<GameObject>(targetBuildPath);

                if (targetBuild != null)
                {
                    // Destroy takes effect at the end of the frame, so the old child still exists
                    // while the new one is added beside it.
                    if (enemy_build_position.transform.childCount > 0)
                    {
                        Transform oldObj = enemy_build_position.transform.GetChild(0);
                        Destroy(oldObj.gameObject);
                    }

                    // The spawned model and all its children are moved to the NGUI layer so the UI
                    // camera draws it. It is then placed at the anchor's x and y with z fixed at
                    // -1, and given a fixed scale and rotation.
                    GameObject t = NGUITools.AddChild(enemy_build_position.gameObject, targetBuild);
                    t.gameObject.layer = LayerMask.NameToLayer("NGUI");
                    NGUITools.SetChildLayer(t.gameObject.transform, LayerMask.NameToLayer("NGUI"));
                    t.transform.position = new Vector3(enemy_build_position.position.x, enemy_build_position.position.y, -1f);
                    t.transform.localScale = new Vector3(40f, 40f, 40f);
                    t.transform.Rotate(new Vector3(17.06f, -152.7f, 8.6f));
                }
            }
        }

        // rewardItemType picks the table and atlas: 3 is an item, 4 is equipment, 2 is a hero and
        // 0 is no reward. Any other type leaves the icon and label as they were.
        if (TownBattleManager.Instance._castleMissionEnd != null)
        {
            if (TownBattleManager.Instance._castleMissionEnd.rewardItemType == 3)
            {
                ItemTableData itemTableData = Table<ItemTableData>.GetProperty(TownBattleManager.Instance._castleMissionEnd.rewardItemTid);
                if (itemTableData != null)
                {
                    if (sp_mission_reward_icon != null)
                    {
                        sp_mission_reward_icon.gameObject.SetActive(true);
                        sp_mission_reward_icon.atlas = atlas_item;
                        sp_mission_reward_icon.spriteName = itemTableData.IconID;
                    }

                    if (label_mission_next_reward != null)
                    {
                        // A positive count is formatted with the name through
                        // DailyReward_Reward_Label. A count of 0 or less shows the name alone.
                        if (TownBattleManager.Instance._castleMissionEnd.rewardItemCount > 0)
                        {
                            label_mission_next_reward.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("DailyReward_Reward_Label"), itemTableData.Name, TownBattleManager.Instance._castleMissionEnd.rewardItemCount);
                        }
                        else
                        {
                            label_mission_next_reward.text = itemTableData.Name;
                        }
                    }
                }
            }
            else if (TownBattleManager.Instance._castleMissionEnd.rewardItemType == 4)
            {
                EquipItemTableData equipTableData = Table<EquipItemTableData>.GetProperty(TownBattleManager.Instance._castleMissionEnd.rewardItemTid);
                if (equipTableData != null)
                {
                    if (sp_mission_reward_icon != null)
                    {
                        sp_mission_reward_icon.gameObject.SetActive(true);
                        sp_mission_reward_icon.atlas = atlas_item;
                        sp_mission_reward_icon.spriteName = equipTableData.Icon_Name;
                    }

                    if (label_mission_next_reward != null)
                    {
                        if (TownBattleManager.Instance._castleMissionEnd.rewardItemCount > 0)
                        {
                            // Same count rule as for items, but applied to the equipment name.
                            label_mission_next_reward.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("DailyReward_Reward_Label"), equipTableData.Name, TownBattleManager.Instance._castleMissionEnd.rewardItemCount);
                        }
                        else
                        {
                            label_mission_next_reward.text = equipTableData.Name;
                        }
                    }
                }
            }
            else if (TownBattleManager.Instance._castleMissionEnd.rewardItemType == 2)
            {
                HeroTableData heroTableData = Table<HeroTableData>.GetProperty(TownBattleManager.Instance._castleMissionEnd.rewardItemTid);
                if (heroTableData != null)
                {
                    if (sp_mission_reward_icon != null)
                    {
                        sp_mission_reward_icon.gameObject.SetActive(true);
                        sp_mission_reward_icon.atlas = atlas_hero;
                        sp_mission_reward_icon.spriteName = heroTableData.IconID;
                    }

                    if (label_mission_next_reward != null)
                    {
                        if (TownBattleManager.Instance._castleMissionEnd.rewardItemCount > 0)
                        {
                            // Same count rule, applied to the hero name. The icon comes from
                            // atlas_hero.
                            label_mission_next_reward.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("DailyReward_Reward_Label"), heroTableData.Name, TownBattleManager.Instance._castleMissionEnd.rewardItemCount);
                        }
                        else
                        {
                            label_mission_next_reward.text = heroTableData.Name;
                        }
                    }
                }
            }
            else if (TownBattleManager.Instance._castleMissionEnd.rewardItemType == 0)
            {
                // With no reward, the icon is hidden and a "no reward" text is shown instead.
                if (sp_mission_reward_icon != null)
                {
                    sp_mission_reward_icon.gameObject.SetActive(false);
                }
                if (label_mission_next_reward != null)
                {
                    label_mission_next_reward.text = InGameMessageTable.GetPropertyFromLanguage("static_label_mission_no_reward_item");
                }
            }
        }

        // Counts only objects whose destroy_rate is exactly 100. This count is what sets the star
        // rating below.
        int enableDifficulty = 0;

        if (TownBattleManager.Instance._castleMissionEnd != null)
        {
            if (TownBattleManager.Instance._castleMissionEnd.destroy_object_info.Length > 0)
            {
                for (int i = 0; i < TownBattleManager.Instance._castleMissionEnd.destroy_object_info.Length; ++i)
                {
                    if (TownBattleManager.Instance._castleMissionEnd.destroy_object_info[i].destroy_rate == 100)
                    {
                        enableDifficulty++;
                    }
                }
            }
        }

        // Thresholds are checked from 5 stars down, and the first one met wins. For example, with
        // table values 8, 6, 4, 2, 1 and five objects destroyed, the first check to pass is the
        // 3-star one (5 >= 4), so three stars show. Below the 1-star value, none show.
        int starCount = 0;
        if (enableDifficulty >= Table<GlobalTableData>.GetProperty("PlunderGet5StarDestoryObjectCount").Note)
        {
            starCount = 5;
        }
        else if (enableDifficulty >= Table<GlobalTableData>.GetProperty("PlunderGet4StarDestoryObjectCount").Note)
        {
            starCount = 4;
        }
        else if (enableDifficulty >= Table<GlobalTableData>.GetProperty("PlunderGet3StarDestoryObjectCount").Note)
        {
            starCount = 3;
        }
        else if (enableDifficulty >= Table<GlobalTableData>.GetProperty("PlunderGet2StarDestoryObjectCount").Note)
        {
            starCount = 2;
        }
        else if (enableDifficulty >= Table<GlobalTableData>.GetProperty("PlunderGet1StarDestoryObjectCount").Note)
        {
            starCount = 1;
        }

        // Each star's local y is reset to 0 before the first starCount stars are shown.
        for (int i = 0; i < sp_mission_stars.Length; ++i)
        {
            if (sp_mission_stars[i] != null)
            {
                sp_mission_stars[i].transform.localPosition = new Vector3(sp_mission_stars[i].transform.localPosition.x, 0f, sp_mission_stars[i].transform.localPosition.z);
            }
            if (i < starCount)
            {
                sp_mission_stars[i].gameObject.SetActive(true);
            }
            else
            {
                sp_mission_stars[i].gameObject.SetActive(false);
            }
        }

        // _castleMissionEnd is read here without a null check.
        StartCoroutine(CastleMissionGageEffect(_beforePoint, TownBattleManager.Instance._castleMissionEnd.getTotalPoint));
    }

    /// <summary>
    /// Fills the gauge in up to two phases. maxPoint starts as nextRewardPoint. If nowPoint goes
    /// past it, the CastleMissionUI reward points are used: CurRewardPoint for the first phase and
    /// NextRewardPoint for the second. The first phase is capped at maxPoint.
    /// </summary>
    IEnumerator CastleMissionGageEffect(int beforePoint, int nowPoint)
    {
        int maxPoint = TownBattleManager.Instance._castleMissionEnd.nextRewardPoint;
        int nextMaxPoint = 0;
        if (maxPoint < nowPoint)
        {
            maxPoint = CastleMissionUI.Instance.CurRewardPoint;
            nextMaxPoint = CastleMissionUI.Instance.NextRewardPoint;
        }

        float realViewPoint = beforePoint;
        float getPoint = nowPoint;
        if(nowPoint > maxPoint)
        {
            getPoint = maxPoint;
        }

        // deltaTime is the Lerp factor and grows by 1.5 per second, so each phase takes about 0.67
        // s. For example, from 20 to 50 against a max of 100, the slider goes from 0.2 to 0.5.
        float deltaTime = 0f;
        // The value is drawn before it is advanced, so the first frame shows beforePoint. If
        // beforePoint is already above getPoint, the loop is skipped.
        while (realViewPoint <= getPoint)
        {
            slider_mission_point_gage.value = realViewPoint / maxPoint;
            
            if(label_mission_gage_point != null)
            {
                label_mission_gage_point.text = string.Format("{0}/{1}", Mathf.FloorToInt(realViewPoint).ToString(), maxPoint.ToString());
            }

            realViewPoint = Mathf.Lerp(beforePoint, getPoint, deltaTime);
            deltaTime += Time.deltaTime * 1.5f;

            if(label_mission_get_total_point != null)
            {
                label_mission_get_total_point.text = string.Format("{0} Point", Mathf.FloorToInt(realViewPoint).ToString());

            }

            // When the fill is done and the total has reached maxPoint, the reward popup opens
            // after 0.5 s. It gets the icon name and reward text set earlier, and the target
            // building is hidden.
            if (realViewPoint >= getPoint)
            {
                if (nowPoint >= maxPoint)
                {
                    yield return new WaitForSeconds(0.5f);
                    CastleMissionRewardUI.Instance.Show(sp_mission_reward_icon.spriteName, label_mission_next_reward.text);
                    enemy_build_position.gameObject.SetActive(false);
                }
                break;
            }

            // The gauge sound plays once per frame while the fill is running.
            SoundManager.Instance.PlaySound("UIFX_Gauge_UP");
            yield return null;
        }

        // Writes the exact values, since FloorToInt of the interpolated float can stop short of
        // the target.
        if (label_mission_gage_point != null)
        {
            label_mission_gage_point.text = string.Format("{0}/{1}", getPoint.ToString(), maxPoint.ToString());
        }

        if (label_mission_get_total_point != null)
        {
            label_mission_get_total_point.text = string.Format("{0} Point", nowPoint.ToString());
        }

        
        // Second phase, run only when points passed maxPoint and there is a next tier. After 3.5 s
        // the gauge refills from maxPoint to nowPoint against nextMaxPoint. For example, with
        // maxPoint 100, nextMaxPoint 200 and nowPoint 130, the slider goes from 0.5 to 0.65.
        if (nowPoint > maxPoint && nextMaxPoint != 0)
        {
            yield return new WaitForSeconds(3.5f);

            realViewPoint = maxPoint;
            deltaTime = 0f;
            while (realViewPoint < nowPoint)
            {
                slider_mission_point_gage.value = realViewPoint / nextMaxPoint;

                if (label_mission_gage_point != null)
                {
                    label_mission_gage_point.text = string.Format("{0}/{1}", Mathf.FloorToInt(realViewPoint).ToString(), nextMaxPoint.ToString());
                }

                realViewPoint = Mathf.Lerp(maxPoint, nowPoint, deltaTime);
                deltaTime += Time.deltaTime * 1.5f;

                if (label_mission_get_total_point != null)
                {
                    label_mission_get_total_point.text = string.Format("{0} Point", Mathf.FloorToInt(realViewPoint).ToString());
                }

                if (realViewPoint >= nowPoint)
                {
                    break;
                }

                SoundManager.Instance.PlaySound("UIFX_Gauge_UP");
                yield return null;
            }
            if (label_mission_gage_point != null)
            {
                label_mission_gage_point.text = string.Format("{0}/{1}", nowPoint.ToString(), nextMaxPoint.ToString());
            }

            if (label_mission_get_total_point != null)
            {
                label_mission_get_total_point.text = string.Format("{0} Point", nowPoint.ToString());
            }
        }
    }

    /// <summary>
    /// Fills the account exp gauge in up to two phases: first to the end of the level that was just
    /// finished, then from 0 to the current exp. If more than one level was gained, the start exp
    /// is 0 and only the last level-up is animated, because beforeLevel becomes the current level
    /// minus one.
    /// </summary>
    IEnumerator PlayerLevelUp(int beforeLevel, int beforeExp, int nowLevel, int nowExp)
    {
        int levelDepth = nowLevel - beforeLevel;
        int startExp = levelDepth > 1 ? 0 : beforeExp;
        float realViewExp = startExp;
        float maxExp = 0f;
        float deltaTime = 0f;

        // After a level-up, the first phase fills against prevLevelExp. Without one, it fills
        // against nextLevelExp and the loop below is skipped, because beforeLevel equals nowLevel.
        if (levelDepth > 0)
        {
            maxExp = UserInfo.Instance.UserInfoData.accountInfo.prevLevelExp;
            beforeLevel = UserInfo.Instance.UserInfoData.accountInfo.level - 1;
        }
        else
        {
            maxExp = UserInfo.Instance.UserInfoData.accountInfo.nextLevelExp;
        }
        label_player_level.text = beforeLevel.ToString();
        // Example: level 5 with 300 exp before, level 6 with 100 exp now, prevLevelExp 500 and
        // nextLevelExp 800. The first phase fills from 300/500 to full, shows obj_levelup, waits 2
        // s and switches the label to 6. The second phase then fills from 0 to 100/800.
        while (beforeLevel < nowLevel)
        {
            slider_level_gage.value = realViewExp / maxExp;
            label_level_percentage.text = string.Format("{0} / {1}", Mathf.FloorToInt(realViewExp).ToString(), maxExp.ToString());

            realViewExp = Mathf.Lerp(startExp, maxExp, deltaTime);
            deltaTime += Time.deltaTime * 2f;

            // The check runs after the value is written and before the next frame, so the level-up
            // branch runs once the slider reaches 1.
            if (slider_level_gage.value >= 1.0f)
            {
                beforeLevel = nowLevel;

                obj_levelup.SetActive(true);

                yield return new WaitForSeconds(2f);
                startExp = 0;
                maxExp = UserInfo.Instance.UserInfoData.accountInfo.nextLevelExp;

                slider_level_gage.value = 0f;
                label_player_level.text = beforeLevel.ToString();

                break;
            }

            yield return null;
        }

        realViewExp = startExp;
        // Fills from startExp to nowExp against the current maxExp, which is nextLevelExp once a
        // level-up happened in the first phase.
        while (realViewExp < nowExp)
        {
            slider_level_gage.value = realViewExp / maxExp;
            label_level_percentage.text = string.Format("{0} / {1}", Mathf.FloorToInt(realViewExp).ToString(), maxExp.ToString());

            realViewExp = Mathf.Lerp(startExp, nowExp, deltaTime);
            deltaTime += Time.deltaTime * 2f;

            if (realViewExp >= nowExp)
            {
                break;
            }

            yield return null;
        }

        // Sets the final values exactly, since the interpolated value can stop short of nowExp.
        slider_level_gage.value = (float)nowExp / maxExp;
        label_player_level.text = nowLevel.ToString();
        label_level_percentage.text = string.Format("{0} / {1}", nowExp.ToString(), maxExp.ToString());

        // Exp gained, using BeforePlayerExp from before the battle. Without a level-up it is exp
        // minus BeforePlayerExp. With one it is prevLevelExp minus BeforePlayerExp plus exp; with
        // the numbers above, 500 - 300 + 100 = 300.
        AccountInfo playerAccountInfo = UserInfo.Instance.UserInfoData.accountInfo;
        int targetPlayerGetExp = 0;
        if (obj_levelup.activeSelf == false)
        {
            targetPlayerGetExp = playerAccountInfo.exp - CastleBattleEnemyInfoUI.Instance.BeforePlayerExp;
        }
        else
        {
            targetPlayerGetExp = playerAccountInfo.prevLevelExp - CastleBattleEnemyInfoUI.Instance.BeforePlayerExp + playerAccountInfo.exp;
        }

        label_player_name.text = UserInfo.Instance.UserInfoData.nickname;
        label_player_level.text = UserInfo.Instance.UserInfoData.accountInfo.level.ToString();

        // On a loss the gain label shows 0 whatever the exp difference is.
        if (TownBattleManager.Instance.IsWin() == true)
        {
            label_account_exp.text = string.Format("{0}{1}", targetPlayerGetExp, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Score"));
        }
        else
        {
            label_account_exp.text = string.Format("{0}{1}", 0, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Score"));
        }
    }

    /// <summary>
    /// Draws the normal town battle result from TownBattleManager._townBattleEnd. This layout
    /// always shows the success object and hides the fail object, and obj_levelup is reset so
    /// PlayerLevelUp can use it as the level-up flag.
    /// </summary>
    public void ShowTownBattleResult()
    {
        _townBattleResultPanel.SetActive(true);
        if (mission_result_panel != null && mission_result_panel.activeSelf == true)
            mission_result_panel.gameObject.SetActive(false);

        _Result_Success_Obj.SetActive(true);
        _Result_Fail_Obj.SetActive(false);

        obj_levelup.SetActive(false);

        //player Level Up
        AccountInfo playerAccountInfo = UserInfo.Instance.UserInfoData.accountInfo;
        // At or above MaxAccountLevel before the battle, the gauge is shown full with "MAX" and 0
        // gained. Otherwise the exp animation runs.
        if (CastleBattleEnemyInfoUI.Instance.BeforePlayerLevel < Table<GlobalTableData>.GetProperty("MaxAccountLevel").Note)
        {
            StartCoroutine(PlayerLevelUp(CastleBattleEnemyInfoUI.Instance.BeforePlayerLevel,
                                                      CastleBattleEnemyInfoUI.Instance.BeforePlayerExp,
                                                      playerAccountInfo.level,
                                                      playerAccountInfo.exp));
        }
        else
        {
            slider_level_gage.value = 1.0f;
            label_player_level.text = playerAccountInfo.level.ToString();
            label_level_percentage.text = "MAX";
            label_player_name.text = UserInfo.Instance.UserInfoData.nickname;
            label_account_exp.text = string.Format("{0}{1}", 0, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Score"));
        }

        // 레벨업 연출
        if (CastleBattleEnemyInfoUI.Instance.BeforePlayerLevel < playerAccountInfo.level)
        {
            AccountLevelUpPopup.Instance.Show(CastleBattleEnemyInfoUI.Instance.BeforePlayerLevel, playerAccountInfo.level);
        }

        label_get_score.text = string.Format("{0}{1}", TownBattleManager.Instance._townBattleEnd.get_score, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Score"));
        // The total is the town's stored score plus this battle's get_score, so it depends on
        // TownInfo's score not yet including this battle.
        label_total_score.text = string.Format("{0}{1}", (TownInfo.Instance.TownBattleInfoData.score + TownBattleManager.Instance._townBattleEnd.get_score), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Score"));

        // Six slots indexed by TownObjectType minus one. Only destroyed objects with uid below 7
        // are looked up, and each one's get_point is both shown and saved for the holdings total
        // below.
        int[] savedMaterialPoints = new int[6];
        if (TownBattleManager.Instance._townBattleEnd.destroy_object_info != null)
        {
            for (int i = 0; i < TownBattleManager.Instance._townBattleEnd.destroy_object_info.Length; ++i)
            {
                if (TownBattleManager.Instance._townBattleEnd.destroy_object_info[i].uid < 7)
                {
                    TownObjectInfo destroyTownObjectInfo =
                    TownBattleManager.Instance.GetTownObjectInTownBattleStart(TownBattleManager.Instance._townBattleEnd.destroy_object_info[i].uid);

                    if (destroyTownObjectInfo != null)
                    {
                        _label_TownBattle_Success_GetMaterial[((int)destroyTownObjectInfo.tableData.TownObjectType) - 1].text =
                                                               string.Format("{0} {1}",
                                                               TownBattleManager.Instance._townBattleEnd.destroy_object_info[i].get_point,
                                                               InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Get_Material"));
                        savedMaterialPoints[((int)destroyTownObjectInfo.tableData.TownObjectType) - 1] = TownBattleManager.Instance._townBattleEnd.destroy_object_info[i].get_point;
                    }
                }
            }
        }

        // Event bonus labels are shown only when bonus data exists and either bonus event is
        // active. Key i + 1 maps to label i, and only positive amounts show. sprite_event is
        // turned on here whenever at least one amount is positive.
        if((TownBattleManager.Instance._townBattleEnd.event_bonus_materiels != null) &&
           (UserInfo.Instance.IsActiveEvent(EventID.kTownBattleBonusMeteriel) || UserInfo.Instance.IsActiveEvent(EventID.kTownBattleBonusGold)))
        {
            for(int i = 0; i < labels_event_reward.Length; ++i)
            {
                if(TownBattleManager.Instance._townBattleEnd.event_bonus_materiels.ContainsKey(i+1))
                {
                    if(TownBattleManager.Instance._townBattleEnd.event_bonus_materiels[(i+1)] > 0)
                    {
                        sprite_event.gameObject.SetActive(true);
                        labels_event_reward[i].gameObject.SetActive(true);
                        // "#,##0" groups thousands, so 12345 shows as "+12,345".
                        labels_event_reward[i].text = string.Format("+{0}", TownBattleManager.Instance._townBattleEnd.event_bonus_materiels[i+1].ToString("#,##0"));
                    }
                    else
                    {
                        labels_event_reward[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    labels_event_reward[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < labels_event_reward.Length; ++i)
            {
                labels_event_reward[i].gameObject.SetActive(false);
            }
            sprite_event.gameObject.SetActive(false);
        }

        // For each of the six object types, the label shows points taken in battle plus save_point
        // plus any positive event bonus, capped at MaxKeep. For example, 400 + 900 + 100 with
        // MaxKeep 1200 shows "1,200/1,200". The icon comes from the item that the object's
        // MakeItem names.
        if (TownInfo.Instance != null)
        {
            for (int i = 1; i <= 6; ++i)
            {
                TownObjectInfo savedMaterialObject = TownInfo.Instance.GetTownObjectFromType((TownObjectTypeEnum)i);
                if (savedMaterialObject != null)
                {
                    int factorIdx = ((int)savedMaterialObject.tableData.TownObjectType) - 1;
                    if ((sprites_material_icon != null) && (labels_player_material_info != null))
                    {
                        ItemTableData exchangeReward = Table<ItemTableData>.GetProperty(savedMaterialObject.tableData.MakeItem);
                        sprites_material_icon[factorIdx].spriteName = exchangeReward.IconID;

                        int playerResourceCount = savedMaterialPoints[factorIdx] + savedMaterialObject.save_point;

                        if(TownBattleManager.Instance._townBattleEnd.event_bonus_materiels != null &&
                           TownBattleManager.Instance._townBattleEnd.event_bonus_materiels.ContainsKey(i))
                        {
                            if(TownBattleManager.Instance._townBattleEnd.event_bonus_materiels[i] > 0)
                            {
                                playerResourceCount += TownBattleManager.Instance._townBattleEnd.event_bonus_materiels[i];
                            }
                        }

                        if(playerResourceCount > savedMaterialObject.tableData.MaxKeep)
                        {
                            playerResourceCount = savedMaterialObject.tableData.MaxKeep;
                        }

                        labels_player_material_info[factorIdx].text = string.Format("{0}/{1}", playerResourceCount.ToString("N0"), savedMaterialObject.tableData.MaxKeep.ToString("N0"));
                    }
                }
            }
        }
        // Same fully-destroyed count and star thresholds as the mission result, here applied to
        // _townBattleEnd and _stars.
        int enableDifficulty = 0;
        if (TownBattleManager.Instance._townBattleEnd.destroy_object_info != null)
        {
            for (int i = 0; i < TownBattleManager.Instance._townBattleEnd.destroy_object_info.Length; ++i)
            {
                if (TownBattleManager.Instance._townBattleEnd.destroy_object_info[i].destroy_rate == 100)
                {
                    enableDifficulty++;
                }
            }
        }

        int starCount = 0;
        if (enableDifficulty >= Table<GlobalTableData>.GetProperty("PlunderGet5StarDestoryObjectCount").Note)
        {
            starCount = 5;
        }
        else if (enableDifficulty >= Table<GlobalTableData>.GetProperty("PlunderGet4StarDestoryObjectCount").Note)
        {
            starCount = 4;
        }
        else if (enableDifficulty >= Table<GlobalTableData>.GetProperty("PlunderGet3StarDestoryObjectCount").Note)
        {
            starCount = 3;
        }
        else if (enableDifficulty >= Table<GlobalTableData>.GetProperty("PlunderGet2StarDestoryObjectCount").Note)
        {
            starCount = 2;
        }
        else if (enableDifficulty >= Table<GlobalTableData>.GetProperty("PlunderGet1StarDestoryObjectCount").Note)
        {
            starCount = 1;
        }

        for (int i = 0; i < _stars.Length; ++i)
        {
            if(_stars[i] != null)
            {
                _stars[i].transform.localPosition = new Vector3(_stars[i].transform.localPosition.x, 0f, _stars[i].transform.localPosition.z);
            }
            if(i < starCount)
            {
                _stars[i].gameObject.SetActive(true);
            }
            else
            {
                _stars[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each shortcut first sends user info, then hides both battle screens and clears the heroes
    /// before loading the next view. This one loads the town castle.
    /// </summary>
    public void OnClickShotCutTownCastle()
    {
        UserInfo.Instance.SendUserInfo();

        TownBattleUI.Instance.Hide();
        TownBattleResultUI.Instance.Hide();
        
        PlayerManager.Instance.ClearHero();

        TownInfo.Instance.LoadTownWithTownCastle();
    }

    /// <summary>
    /// Loads the town lobby, clears the heroes, and then opens the shop through the lobby's shop
    /// button.
    /// </summary>
    public void OnClickShotCutShop()
    {
        UserInfo.Instance.SendUserInfo();

        TownBattleUI.Instance.Hide();
        TownBattleResultUI.Instance.Hide();

        TownInfo.Instance.LoadTownLobby();
        PlayerManager.Instance.ClearHero();

        MainLobbyUI.Instance.OnClickShopButton();
    }

    /// <summary>
    /// Clears the heroes before loading the town with the hero manager.
    /// </summary>
    public void OnClickShotCutHero()
    {
        UserInfo.Instance.SendUserInfo();

        TownBattleUI.Instance.Hide();
        TownBattleResultUI.Instance.Hide();

        PlayerManager.Instance.ClearHero();
        TownInfo.Instance.LoadTownWithHeroManager();
    }
}
