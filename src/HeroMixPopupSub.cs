/*
 * Fills one hero panel of the mix popup with an emblem, grade stars, name, skill slots and a 3D
 * model under _heroRoot, and can show a skill tooltip. Setup works from a hero's static table row,
 * looked up by template id, and records both uid and tid. SetupEvolution works from an owned hero
 * in HeroInven, records only the uid, and can flag one newly gained skill. The display methods
 * rebuild the model through CreateEvolHeroModel, which keeps the current model when it was built
 * from the same DataCode. ShowToolTip finds its UI camera by name on first use and caches it.
 */
using UnityEngine;

public class HeroMixPopupSub : MonoBehaviour
{
    public UISprite _imgEmblem;
    public UITable _grade_table;
    public UISprite[] sprite_grade_star;
    public UISprite[] sprite_grade_star_BG;
    public UILabel _lblName;
    public UILabel[] _txtNewSkills;
    public GameObject _heroRoot;
    /// <summary>
    /// The model instance currently shown under _heroRoot. Each model builder destroys it before
    /// creating a replacement, so a panel holds one model at a time.
    /// </summary>
    private GameObject _objHeroModel;

    public SkillInfoSlot _leaderSkillSlot;
    public SkillInfoSlot[] _skillInfoSlots;

    public UILabel _lblSkillTooltip;

    /// <summary>
    /// Holds the table row only while Setup runs; Setup clears it before returning.
    /// </summary>
    private HeroTableData _heroData;

    /// <summary>
    /// Camera named "UI Camera2", found on the first ShowToolTip call and reused afterwards.
    /// </summary>
    [Header("SkillToolTip")]
    private Camera _mainCamera;

    /// <summary>
    /// Ids are kept in SecureInt wrappers. They are assigned from plain ints and read back as int
    /// through UID and TID.
    /// </summary>
    private SecureInt _uid = new SecureInt();
    private SecureInt _tid = new SecureInt();

    public int UID { get { return _uid; } }
    public int TID { get { return _tid; } }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Shows the hero described by table row tid and records uid and tid. Nothing changes when
    /// either id is zero or negative. The row is passed by reference to UpdateHeroTable and then
    /// dropped from the field.
    /// </summary>
    public bool Setup(int uid, int tid)
    {
        bool retValue = false;

        if (uid > 0 && tid > 0)
        {
            _uid = uid;
            _tid = tid;

            _heroData = Table<HeroTableData>.GetProperty(tid);

            if (_heroData != null)
            {
                UpdateHeroTable(ref _heroData);
            }

            _heroData = null;
        }

        return retValue;
    }

    /// <summary>
    /// Shows the owned hero uid. When newSkillID is positive, it also shows the new-skill label at
    /// the index of the first entry in the hero's table SkillID list that equals newSkillID. The
    /// label is turned on after UpdateHeroInfo, because that call hides every new-skill label
    /// first. An index past the label array, or a null label, is skipped. Example: SkillID {101,
    /// 102, 205} with newSkillID 205 turns on _txtNewSkills[2].
    /// </summary>
    public void SetupEvolution(int uid, int newSkillID)
    {
        if (uid > 0)
        {
            _uid = uid;

            HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(uid);

            if (heroInfo != null)
            {
                UpdateHeroInfo(heroInfo);

                if (newSkillID > 0)
                {
                    for (int i = 0; i < heroInfo.tableData.SkillCount; i++)
                    {
                        if (heroInfo.tableData.SkillID[i] == newSkillID)
                        {
                            if (_txtNewSkills != null && _txtNewSkills.Length > i && _txtNewSkills[i] != null)
                            {
                                _txtNewSkills[i].gameObject.SetActive(true);
                            }
                            break;
                        }
                    }
                }

                heroInfo = null;
            }
        }
    }

    /// <summary>
    /// Draws an owned hero. Slots are filled in the iteration order of skill_enchant_list: each key
    /// and value pair is looked up in ActiveSkillLevelTable, and only NORMAL skills are kept, so
    /// other skill types leave no gap. The remaining slots are emptied. The slot array must hold at
    /// least as many entries as there are NORMAL skills, since idx is not bounds-checked.
    /// </summary>
    private void UpdateHeroInfo(HeroInfo heroInfo)
    {
        if (heroInfo != null)
        {
            if (_imgEmblem != null)
            {
                _imgEmblem.spriteName = heroInfo.tableData.HeroTypeToIconID;
            }

            if (sprite_grade_star_BG != null)
            {
                // sprite_grade_star is indexed with the same i, so it needs at least as many
                // entries as the background array. Example: MaxGrade 5 and Grade 3 with six
                // entries show backgrounds 0 to 4 and filled stars 0 to 2.
                for (int i = 0; i < sprite_grade_star_BG.Length; i++)
                {
                    sprite_grade_star_BG[i].gameObject.SetActive(heroInfo.tableData.MaxGrade > i);
                    sprite_grade_star[i].gameObject.SetActive(heroInfo.tableData.Grade > i);
                }
            }

            if (_grade_table != null)
            {
                // Reposition runs after the star visibility changes so the table is laid out
                // again.
                _grade_table.Reposition();
            }

            if (_lblName != null)
            {
                _lblName.text = heroInfo.tableData.Name;
            }

            if (_skillInfoSlots != null)
            {
                int idx = 0;

                foreach (var skillInfo in heroInfo.skill_enchant_list)
                {
                    ActiveSkillLevelData activeSkillData = ActiveSkillLevelTable.GetPropertySkillData(skillInfo.Key, skillInfo.Value);

                    if (activeSkillData != null)
                    {
                        if (activeSkillData.SkillType == ActiveSkillLevelData.Type.NORMAL)
                        {
                            _skillInfoSlots[idx++].SetSkillInfo(activeSkillData);
                        }
                    }
                }

                for (int i = idx; i < _skillInfoSlots.Length; i++)
                {
                    _skillInfoSlots[i].SetEmpty();
                }
            }

            // For owned heroes the leader slot is hidden entirely; UpdateHeroTable only empties
            // it.
            _leaderSkillSlot.gameObject.SetActive(false);

            if (_txtNewSkills != null)
            {
                for (int i = 0; i < _txtNewSkills.Length; i++)
                {
                    if (_txtNewSkills[i] != null)
                    {
                        _txtNewSkills[i].gameObject.SetActive(false);
                    }
                }
            }

            if (_lblSkillTooltip != null)
            {
                _lblSkillTooltip.gameObject.SetActive(false);
            }

            // Model size follows the row's UIScale, as percent of the base scale.
            CreateEvolHeroModel(heroInfo.tableData.DataCode, heroInfo.tableData.UIScale);
        }
    }

    /// <summary>
    /// Draws a hero from its table row. Skill slots use the player's saved skill order for
    /// heroData.id when the inventory and its hero data are loaded and that order is not empty;
    /// otherwise slot i shows heroData.SkillID[i]. Either way the skill is looked up with 0 as the
    /// second argument, and any missing id or failed lookup leaves the slot empty.
    /// </summary>
    private void UpdateHeroTable(ref HeroTableData heroData)
    {
        if (heroData != null)
        {
            if (_imgEmblem != null)
            {
                _imgEmblem.spriteName = heroData.HeroTypeToIconID;
            }

            if (sprite_grade_star_BG != null)
            {
                for (int i = 0; i < sprite_grade_star_BG.Length; i++)
                {
                    sprite_grade_star_BG[i].gameObject.SetActive(heroData.MaxGrade > i);
                    sprite_grade_star[i].gameObject.SetActive(heroData.Grade > i);
                }
            }

            if (_grade_table != null)
            {
                _grade_table.Reposition();
            }

            if (_lblName != null)
            {
                _lblName.text = heroData.Name;
            }

            if (_skillInfoSlots != null)
            {
                if (HeroInven.Instance && HeroInven.Instance.HeroInvenData != null && HeroInven.Instance.HeroInvenData.hero != null)
                {
                    SkillOrderList heroSkillOrder = HeroInven.Instance.HeroSkillList.GetSkillOrderList(heroData.id);

                    if (heroSkillOrder != null && heroSkillOrder.Count > 0)
                    {
                        // Slots beyond the order's Count, ids of zero and failed lookups fall
                        // through to SetEmpty; continue skips SetEmpty for filled slots.
                        for (int i = 0; i < _skillInfoSlots.Length; i++)
                        {
                            if (_skillInfoSlots[i] != null)
                            {
                                if (heroSkillOrder.Count > i)
                                {
                                    SkillOrderInfo skillInfo = heroSkillOrder.GetSkillInfoFromIdx(i);

                                    if (skillInfo != null && skillInfo.skill_id > 0)
                                    {
                                        ActiveSkillLevelData activeSkillData = ActiveSkillLevelTable.GetPropertySkillData(skillInfo.skill_id, 0);

                                        if (activeSkillData != null)
                                        {
                                            _skillInfoSlots[i].SetSkillInfo(activeSkillData);
                                            continue;
                                        }
                                    }
                                }

                                _skillInfoSlots[i].SetEmpty();
                            }
                        }
                    }
                    else
                    {
                        // Fallback when the saved order is missing or empty. SkillID is indexed
                        // per slot, so it must have at least as many entries as _skillInfoSlots.
                        for (int i = 0; i < _skillInfoSlots.Length; i++)
                        {
                            if (_skillInfoSlots[i] != null)
                            {
                                if (heroData.SkillID[i] > 0)
                                {
                                    ActiveSkillLevelData activeSkillData = ActiveSkillLevelTable.GetPropertySkillData(heroData.SkillID[i], 0);

                                    if (activeSkillData != null)
                                    {
                                        _skillInfoSlots[i].SetSkillInfo(activeSkillData);
                                        continue;
                                    }
                                }

                                _skillInfoSlots[i].SetEmpty();
                            }
                        }
                    }
                }
                else
                {
                    // Same table-based fill, used when the inventory data is not loaded.
                    for (int i = 0; i < _skillInfoSlots.Length; i++)
                    {
                        if (_skillInfoSlots[i] != null)
                        {
                            if (heroData.SkillID[i] > 0)
                            {
                                ActiveSkillLevelData activeSkillData = ActiveSkillLevelTable.GetPropertySkillData(heroData.SkillID[i], 0);

                                if (activeSkillData != null)
                                {
                                    _skillInfoSlots[i].SetSkillInfo(activeSkillData);
                                    continue;
                                }
                            }

                            _skillInfoSlots[i].SetEmpty();
                        }
                    }
                }

                // Here the leader slot is cleared, not hidden.
                _leaderSkillSlot.SetEmpty();

                if (_txtNewSkills != null)
                {
                    for (int i = 0; i < _txtNewSkills.Length; i++)
                    {
                        if (_txtNewSkills[i] != null)
                        {
                            _txtNewSkills[i].gameObject.SetActive(false);
                        }
                    }
                }

                if (_lblSkillTooltip != null)
                {
                    _lblSkillTooltip.gameObject.SetActive(false);
                }

                CreateEvolHeroModel(heroData.DataCode, heroData.UIScale);
            }
        }
    }

    /// <summary>
    /// Builds the model at a fixed scale of 200 on the "Character" layer, with no UIScale factor;
    /// the other steps match CreateEvolHeroModel.
    /// </summary>
    private void CreateHeroModel(string DataCode)
    {
        int heroScale = 200;

        string path = ResourceManager.CharacterPath() + DataCode;

        GameObject objOriginal = ResourceManager.Instance.RetrieveObject<GameObject>(path);

        if (objOriginal != null)
        {
            if (_objHeroModel != null)
            {
                // Instantiated copies may carry a "(Clone)" suffix. Stripping it lets a model
                // built from the same DataCode stay in place instead of being destroyed and
                // rebuilt.
                if (_objHeroModel.name.Replace("(Clone)", string.Empty) == DataCode)
                {
                    return;
                }

                Destroy(_objHeroModel);
            }

            _objHeroModel = NGUITools.AddChild(_heroRoot, objOriginal);
            _objHeroModel.transform.localPosition = new Vector3(0f, 0f, 0f);
            _objHeroModel.transform.localScale = new Vector3(heroScale, heroScale, heroScale);
            _objHeroModel.transform.Rotate(new Vector3(0f, 180f, 0f));

            _objHeroModel.SetActive(false);

            UICharacter ch = _objHeroModel.AddComponent<UICharacter>();
            ch._showShadow = false;
            ch._enableNavmesh = false;
            ch.collider.enabled = false;

            _objHeroModel.SetActive(true);

            ch.SetLayerName("Character");
            ch.SetParticleScale(heroScale);
        }
    }

    /// <summary>
    /// Instantiates the character prefab at ResourceManager.CharacterPath() + DataCode under
    /// _heroRoot, turned 180 degrees on Y, on the "Popup" layer. The scale is 200 times uiScale
    /// percent: uiScale 100 gives 200 and uiScale 150 gives 300, and SetParticleScale gets the same
    /// value. When the prefab cannot be loaded nothing happens, so the previous model remains.
    /// </summary>
    private void CreateEvolHeroModel(string DataCode, float uiScale = 100f)
    {
        int heroScale = 200;

        string path = ResourceManager.CharacterPath() + DataCode;

        GameObject objOriginal = ResourceManager.Instance.RetrieveObject<GameObject>(path);

        if (objOriginal != null)
        {
            if (_objHeroModel != null)
            {
                if (_objHeroModel.name.Replace("(Clone)", string.Empty) == DataCode)
                {
                    return;
                }

                Destroy(_objHeroModel);
            }

            _objHeroModel = NGUITools.AddChild(_heroRoot, objOriginal);
            _objHeroModel.transform.localPosition = new Vector3(0f, 0f, 0f);
            _objHeroModel.transform.localScale = new Vector3(heroScale, heroScale, heroScale) * (uiScale * 0.01f);
            _objHeroModel.transform.Rotate(new Vector3(0f, 180f, 0f));

            // The object stays inactive while UICharacter is added and configured. That way the
            // component's Awake and OnEnable run only on reactivation, after the shadow, navmesh
            // and collider settings are in place.
            _objHeroModel.SetActive(false);

            UICharacter ch = _objHeroModel.AddComponent<UICharacter>();
            ch._showShadow = false;
            ch._enableNavmesh = false;

            if (ch.collider != null)
            {
                ch.collider.enabled = false;
            }

            _objHeroModel.SetActive(true);

            ch.SetLayerName("Popup");
            ch.SetParticleScale(heroScale * (uiScale * 0.01f));
        }
    }

    /// <summary>
    /// Shows the tooltip for skillInfo anchored at slot skillNum, which is 1-based: skillNum 1 uses
    /// _skillInfoSlots[0]. The body is the option description, a blank line, the reuse-time label,
    /// then the cool time formatted into the other message. CoolTime_Calcul is scaled by 0.01, so
    /// 1500 is shown as 15. A null skillInfo shows nothing.
    /// </summary>
    public void ShowToolTip(ActiveSkillLevelData skillInfo, int skillNum)
    {
        string _skillDetailText = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime");
        string _skillReuseTimeText = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillReuseTime");

        if (_mainCamera == null)
        {
            _mainCamera = System.Array.Find(Camera.allCameras, delegate (Camera cam) { return cam.name == "UI Camera2"; });
        }

        if (skillInfo != null)
        {
            CommonUI.Instance.ToolTip(
                                        skillInfo.skillInfoData.Name
                                        , skillInfo.optionDesc + "\n\n" + _skillReuseTimeText + "  " + string.Format(_skillDetailText, (skillInfo.CoolTime_Calcul * 0.01))
                                        , _mainCamera.name
                                        , _mainCamera.WorldToScreenPoint(_skillInfoSlots[skillNum - 1].transform.position));
        }
            
    }
}
