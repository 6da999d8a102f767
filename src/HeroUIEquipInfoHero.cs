/*
 * Fills a hero detail panel with the hero currently chosen in HeroUIEquipInfo: name, grade, class,
 * enchant, stats, level with an experience gauge, and up to four skill icons. Show runs
 * ShowInfoHero, which looks the hero up in HeroInven and then calls ExpGuage, ShowSkills and
 * ShowTransLevelInfo in that order; the last one reads the percent text that ExpGuage has just
 * written. ShowSkills stores each slot's skill data in _skillDatas, which the OnClickSkill
 * handlers use to open a CommonUI tooltip. Hide closes that tooltip again when CommonUI's second
 * stage is active.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 414, 219

public class HeroUIEquipInfoHero : HeroUIEquipBase
{
    void Start()
    {
        // 로컬라이징.
        Localization();
    }

    public void Localization()
    {
        // Keys pair with _staticLabels by index, so label 0 gets "Type", label 3 the skill caption
        // and label 6 "HP"; the inspector order of the labels must follow this list.
        string[] sKeys = { "Type", "Level", "Enchant", "Text_HeroUI_Info_Skill", "Attack", "Defense", "HP" };
        string sText = string.Empty;
        string sNotTranslated = string.Empty;

        for (int i = 0; i < _staticLabels.Length; i++)
        {
            if (_staticLabels[i] != null && sKeys[i] != null)
            {
                sText = InGameMessageTable.GetPropertyFromLanguage(sKeys[i]);

                // A key with no translated text leaves the label's existing text in place, and the
                // key is added to sNotTranslated, one per line.
                if (!string.IsNullOrEmpty(sText))
                {
                    _staticLabels[i].text = sText;
                }
                else
                {
                    sNotTranslated += string.Format("{0}\n", sKeys[i]);
                }
            }
            else
            {
   
            }



        }
    }

    #region Variables

    /// <summary>
    /// Labels localized in Localization, in the same order as its key list.
    /// </summary>
    public UILabel[] _staticLabels;
    public UILabel _lblHeroName;           // 이름.
    public UILabel _lblHeroTitle;          // 타이틀.
    public UILabel _lblHeroGrade;          // 등급.

    public UISprite _expImage;              // 경험치.
    public UILabel _lblHeroLevel;           // 레벨.
    public UILabel _lblHeroLevelPercent;    // 레벨 퍼센트.
    /// <summary>
    /// Shown in place of _lblHeroLevel only by ShowTransLevelInfo.
    /// </summary>
    public UILabel _heroTransLevel;         // 전이 레벨.
    public UILabel _lblHeroEnchant;         // 인챈트.
    public UILabel _lblHeroType;            // 클래스.
    public UILabel _lblHeroAttack;          // 공격력.
    public UILabel _lblHeroDefense;         // 방어력.
    public UILabel _lblHeroHP;              // 체력.

    public Camera _mainCamera;
    public UISprite[] _skillSlots;

    public BoxCollider[] _skillColliders;
    /// <summary>
    /// Holds one entry per skill slot, filled by ShowSkills and read by the OnClickSkill handlers;
    /// a null entry means clicking that slot does nothing.
    /// </summary>
    public ActiveSkillLevelData[] _skillDatas;
    /// <summary>
    /// Anchors whose world positions the tooltip is placed at, indexed like _skillSlots.
    /// </summary>
    public GameObject[] _skillPositions;


    #endregion

    public override void Show()
    {
        base.Show();
        ShowInfoHero();
    }

    public override void Hide()
    {
        base.Hide();

        // 툴 팁.
        if(CommonUI.Instance != null && 1 < CommonUI.Instance._stages.Length && CommonUI.Instance._stages[1].activeSelf)
        {
            CommonUI.Instance.OnClickToolTip();
        }
    }


    public void Close()
    {
        Hide();
    }


    public void ShowInfoHero()
    {
        // A SelectHeroCard of 0 or less counts as no selection, and the panel is hidden at the end
        // of the method.
        if (HeroUIEquipInfo.Instance != null && 0 < HeroUIEquipInfo.Instance.SelectHeroCard)
        {
            HeroInfo RepHeroInfo = HeroInven.Instance.GetHeroInfo(HeroUIEquipInfo.Instance.SelectHeroCard);
            if (RepHeroInfo != null)
            {
                SwitchStage(1);

                _lblHeroTitle.text = RepHeroInfo.tableData.Title;
                _lblHeroName.text = RepHeroInfo.tableData.Name;
                _lblHeroGrade.text = RepHeroInfo.tableData.Grade.ToString();

                // When no status can be worked out for the hero, the three stat labels are blanked
                // so values from an earlier hero do not stay on screen.
                HeroUIConst.HeroStatus sHeroStatus = HeroUIDataManager.Instance.HeroStatus(RepHeroInfo);
                if(sHeroStatus != null)
                {
                    // "N0" prints the number with group separators and no decimals, so 12345.6
                    // becomes "12,346" in an English culture.
                    _lblHeroAttack.text = sHeroStatus.attack.ToString("N0");
                    _lblHeroDefense.text = sHeroStatus.defense.ToString("N0");
                    _lblHeroHP.text = sHeroStatus.hp.ToString("N0");
                }
                else
                {
                    _lblHeroAttack.text = string.Empty;
                    _lblHeroDefense.text = string.Empty;
                    _lblHeroHP.text = string.Empty;
                }
               

                _lblHeroType.text = RepHeroInfo.tableData.HeroTypeToString;
                _lblHeroEnchant.text = string.Format("+{0}", RepHeroInfo.enchant);
                _lblHeroLevel.text = RepHeroInfo.level.ToString();

                ExpGuage(RepHeroInfo);
                ShowSkills(RepHeroInfo);

                // This must follow ExpGuage, because it copies _lblHeroLevelPercent.text into the
                // combined level line.
                ShowTransLevelInfo(RepHeroInfo);

                return;
            }
        }

        Hide();
    }



    void ExpGuage(HeroInfo hero)
    {
        int nLevelUpTableExp = 0;
        int nGrade = hero.tableData.Grade;

        // At or above the hero's MaxLevel the gauge is shown full with "(Max)", and no level table
        // lookup happens.
        if (hero.MaxLevel <= hero.level)
        {
            _expImage.fillAmount = 1.0f;
            _lblHeroLevelPercent.text = "(Max)";
            return;
        }
        else
        {
            // The experience needed is read from the row for the next level, so a level 10 hero
            // uses the row whose Level is 11.
            LevelTableData levelData = System.Array.Find(Table<LevelTableData>.DataList, (LevelTableData _data) => { return (_data.Level == hero.level + 1); });
            if (levelData != null)
            {
                // Grade selects a column of LevelUpExp starting at 1, so it must lie between 1 and
                // 6 and within the array. For example, with grade 3, LevelUpExp[2] = 200 and exp
                // 50, the fill is 0.25 and the text is "(25%)"; the cast truncates, so 0.259 shows
                // as 25%.
                if (0 < nGrade && nGrade <= 6 && nGrade <= levelData.LevelUpExp.Length)
                {
                    nLevelUpTableExp = levelData.LevelUpExp[nGrade - 1];
                    float expPercent = (float)hero.exp / (float)nLevelUpTableExp;
                    _expImage.fillAmount = (float)expPercent;
                    _lblHeroLevelPercent.text = string.Format("({0}%)", (int)(expPercent * 100.0f));
                    return;
                }
                else
                {
                }
            }
            else
            {
            }
        }

        // Reached when the next level row is missing or the grade is out of range; the gauge is
        // emptied and the text set to "(-)".
        _expImage.fillAmount = 0.0f;
        _lblHeroLevelPercent.text = "(-)";
    }

    private void ShowSkills(HeroInfo info)
    {
        HeroTableData heroData = info.tableData;
        ActiveSkillLevelData skillData;
        if (heroData != null && _skillSlots != null && Table<ActiveSkillLevelData>.DataList != null)
        {
            int nSkillCount = heroData.SkillCount;
            int nSlotSize = _skillSlots.Length;

            int[] nSkillID = new int[heroData.SkillID.Length];
            for (int i = 0; i < heroData.SkillID.Length; i++)
            {
                nSkillID[i] = heroData.SkillID[i];
            }

            if (_skillDatas == null)
            {
                _skillDatas = new ActiveSkillLevelData[_skillSlots.Length];
            }
            // Cleared on every call so that a slot with no skill for this hero does not keep the
            // previous hero's tooltip data.
            System.Array.Clear(_skillDatas, 0, _skillDatas.Length);

            // skill enchant check. HeroInven.Instance.Add 에서 누락.
            if(info.skill_enchant_list == null)
            {
                // A missing enchant list is built with one entry per skill, each with enchant 0;
                // Dictionary.Add throws if the first SkillCount IDs contain a duplicate.
                info.skill_enchant_list = new Dictionary<int, int>();
                for (int i = 0; i < info.tableData.SkillCount; i++)
                {
                    info.skill_enchant_list.Add(info.tableData.SkillID[i], 0);
                }
            }

            // Slots below SkillCount show the hero's active skill at the same index when one
            // exists. Slots at or above it are hidden together with their colliders, so
            // _skillColliders must be at least as long as _skillSlots.
            for (int i = 0; i < nSlotSize; i++)
            {
                if (i < nSkillCount)
                {
                    int enchant = 0;
                    if (info.activeSkillList.Count > i)
                    {
                        skillData = info.activeSkillList[i];
                    }
                    else
                    {
                        skillData = null;
                    }
                    
                    if (skillData != null)
                    {
                        nSkillID[i] = skillData.ID;

                        _skillSlots[i].gameObject.SetActive(true);
                        _skillColliders[i].gameObject.SetActive(true);
                        _skillSlots[i].spriteName = skillData.skillInfoData.SkillIcon;
                        _skillDatas[i] = skillData;
                    }
                    else
                    {

                    }
                }
                else
                {
                    _skillSlots[i].gameObject.SetActive(false);
                    _skillColliders[i].gameObject.SetActive(false);
                }
            }
        }
    }

    // OnClickSkill.

    public void OnClickSkill1()
    {
        // Each handler uses a fixed slot index from 0 to 3, so the slot, data and position arrays
        // need at least four entries for all four handlers to work.
        int nIndex = 0;

        if (_skillDatas[nIndex] != null && CommonUI.Instance != null)
        {
            // The tooltip gets the skill's name and option text, the camera's name, and the
            // anchor's screen position from WorldToScreenPoint.
            CommonUI.Instance.ToolTip(_skillDatas[nIndex].Name,
                                      _skillDatas[nIndex].optionDesc,
                                      _mainCamera.name,
                                      _mainCamera.WorldToScreenPoint(_skillPositions[nIndex].transform.position));
        }
    }

    public void OnClickSkill2()
    {
        int nIndex = 1;

        if (_skillDatas[nIndex] != null && CommonUI.Instance != null)
        {
            CommonUI.Instance.ToolTip(_skillDatas[nIndex].Name,
                                      _skillDatas[nIndex].optionDesc,
                                      _mainCamera.name,
                                      _mainCamera.WorldToScreenPoint(_skillPositions[nIndex].transform.position));
        }
    }

    public void OnClickSkill3()
    {
        int nIndex = 2;

        if (_skillDatas[nIndex] != null && CommonUI.Instance != null)
        {
            CommonUI.Instance.ToolTip(_skillDatas[nIndex].Name,
                                      _skillDatas[nIndex].optionDesc,
                                      _mainCamera.name,
                                      _mainCamera.WorldToScreenPoint(_skillPositions[nIndex].transform.position));
        }
    }

    public void OnClickSkill4()
    {
        int nIndex = 3;

        if (_skillDatas[nIndex] != null && CommonUI.Instance != null)
        {
            CommonUI.Instance.ToolTip(_skillDatas[nIndex].Name,
                                      _skillDatas[nIndex].optionDesc,
                                      _mainCamera.name,
                                      _mainCamera.WorldToScreenPoint(_skillPositions[nIndex].transform.position));
        }
    }

    

    /// <remarks>
    /// 현재레벨만 보여주는 _lblHeroLevel 만 보여주는 기존과는 다르게 현재레벨과 최대 레벨을 함께 보여주도록 하자.
    /// </remarks>
    public void ShowTransLevelInfo(HeroInfo aHero)
    {
        if (_heroTransLevel != null && _lblHeroLevel != null && _lblHeroLevelPercent != null)
        {
            // The combined line is used only for a hero with a trans level above 0 that is still
            // below its cap. For example, level 40 with "(25%)" and cap 60 gives "40 (25%) Max60".
            // Every other hero gets the plain level label.
            if (0 < aHero.trans_level && aHero.level < aHero.MaxLevel)
            {
                string sHeroLevel = string.Empty;

                sHeroLevel = string.Format("{0} {1} Max{2}", aHero.level, _lblHeroLevelPercent.text, aHero.MaxLevel);

                if (!string.IsNullOrEmpty(sHeroLevel))
                {
                    _heroTransLevel.text = sHeroLevel; 
                }

                // The activeSelf checks mean SetActive is called only when the state actually
                // changes, and just one of the two level labels is left visible.
                if (_lblHeroLevel.gameObject.activeSelf)
                {
                    _lblHeroLevel.gameObject.SetActive(false);
                }

                if (!_heroTransLevel.gameObject.activeSelf)
                {
                    _heroTransLevel.gameObject.SetActive(true);
                }
            }
            else
            {
                if (!_lblHeroLevel.gameObject.activeSelf)
                {
                    _lblHeroLevel.gameObject.SetActive(true);
                }

                if (_heroTransLevel.gameObject.activeSelf)
                {
                    _heroTransLevel.gameObject.SetActive(false);
                }
            }
            
        }
    }
}
