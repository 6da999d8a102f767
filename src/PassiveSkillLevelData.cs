/*
 * Holds one passive skill level row read from XML attributes, and derives level-scaled values and
 * display text from it. SettingLevel must run first: it fills the factor arrays and
 * CoolTime_Calcul from base values plus per-level growth, and clears the cached description
 * strings. The description properties then rebuild those strings on demand by filling placeholders
 * in a SkillDescriptionTableData template. The option code lookups and the two description strings
 * are cached in private fields. CheckActiveOptionValue and OptionHappenCheck read the per-slot
 * sub-option data at run time.
 */
using System.Xml.Serialization;
using UnityEngine;
using System;

public class PassiveSkillLevelData : BaseProperty
{
    [XmlAttribute("SkillGroup")] public int SkillGroup;
    [XmlAttribute("NextSkillID")] public int NextSkillID;
    [XmlAttribute("SkillType")] public int SkillType; // 스킬 타입 0 : 패시브, 1 : 액티브 
    [XmlAttribute("SkillNote")] public string SkillNote;
    [XmlAttribute("ConstellationType")] public int ConstellationType; // 0 : star , 1: link
    [XmlAttribute("TeirGrade")] public int TierGrade; // 티어단계
    [XmlAttribute("MaxLevel")] public int MaxLevel;
    [XmlAttribute("BasicOptionUseCheck")] public int BasicOptionUseCheck; // 0:사용 1:사용안함
    [XmlAttribute("Option1_Code")] public string Option1_Code;
    [XmlAttribute("Option1_Factor1")] public int Option1_Factor1;
    [XmlAttribute("Option1_Factor1_AlterLv")] public int Option1_Factor1_AlterLv;
    [XmlAttribute("Option1_Factor1_Alter")] public int Option1_Factor1_Alter;
    [XmlAttribute("Option2_Code")] public string Option2_Code;
    [XmlAttribute("Option2_Factor1")] public int Option2_Factor1;
    [XmlAttribute("Option2_Factor1_AlterLv")] public int Option2_Factor1_AlterLv;
    [XmlAttribute("Option2_Factor1_Alter")] public int Option2_Factor1_Alter;
    [XmlIgnore]
    public int[] Option_Factor1_List = new int[2];
    [XmlAttribute("ConditionOptionUseCheck")] public int ConditionOptionUseCheck; // 0:사용 1:사용안함
    [XmlAttribute("ActionConditionType")] public ActionConditionType ActionConditionType;
    [XmlAttribute("HpConditionCheck")] public int HpConditionCheck; // 0:사용 1:사용안함    
    [XmlAttribute("ConditionHP_Min")] public int ConditionHP_Min;
    [XmlAttribute("ConditionHP_Max")] public int ConditionHP_Max;
    [XmlAttribute("RateConditionCheck")] public int RateConditionCheck; // 0:사용 1:사용안함
    [XmlAttribute("UseConditionRate")] public int UseConditionRate;
    /// <summary>
    /// Each of these four flags is true only when its raw int equals CommonCheck.USE, and any other
    /// value counts as off.
    /// </summary>
    [XmlIgnore]
    public bool BasicOptionCheck
    {
        get
        {
            return BasicOptionUseCheck == (int)CommonCheck.USE ? true : false;
        }
    }
    [XmlIgnore]
    public bool ConditionOptionCheck
    {
        get
        {
            return ConditionOptionUseCheck == (int)CommonCheck.USE ? true : false;
        }
    }
    [XmlIgnore]
    public bool HpCondition
    {
        get
        {
            return HpConditionCheck == (int)CommonCheck.USE ? true : false;
        }
    }
    [XmlIgnore]
    public bool RateCondition
    {
        get
        {
            return RateConditionCheck == (int)CommonCheck.USE ? true : false;
        }
    }

    [XmlAttribute("ApplyTarget")] public PassiveApplyTarget ApplyTarget;
    [XmlAttribute("ApplyTargetCount")] public int ApplyTargetCount;
    [XmlAttribute("ApplyTargetArea")] public int ApplyTargetArea;

    [XmlAttribute("SubOption1_Code")] public string SubOption1_Code;
    [XmlAttribute("SubOption1_Factor1")] public int SubOption1_Factor1;
    [XmlAttribute("SubOption1_Factor1_AlterLv")] public int SubOption1_Factor1_AlterLv;
    [XmlAttribute("SubOption1_Factor1_Alter")] public int SubOption1_Factor1_Alter;
    [XmlAttribute("SubOption1_Factor2")] public int SubOption1_Factor2;
    [XmlAttribute("SubOption1_Factor2_AlterLv")] public int SubOption1_Factor2_AlterLv;
    [XmlAttribute("SubOption1_Factor2_Alter")] public int SubOption1_Factor2_Alter;
    [XmlAttribute("SubOption1_Factor3")] public int SubOption1_Factor3;
    [XmlAttribute("SubOption1_Factor3_AlterLv")] public int SubOption1_Factor3_AlterLv;
    [XmlAttribute("SubOption1_Factor3_Alter")] public int SubOption1_Factor3_Alter;
    /// <summary>
    /// Level-adjusted sub-option factors, with one array per factor number and one slot per
    /// sub-option; SubOptionDesc and CheckActiveOptionValue read them by the same slot index.
    /// </summary>
    public int[] SubOption_Factor1_List = new int[2];
    public int[] SubOption_Factor2_List = new int[2];
    public int[] SubOption_Factor3_List = new int[2];
    [XmlAttribute("SubOption1_HappenNo")] public int SubOption1_HappenNo;

    [XmlAttribute("SubOption2_Code")] public string SubOption2_Code;
    [XmlAttribute("SubOption2_Factor1")] public int SubOption2_Factor1;
    [XmlAttribute("SubOption2_Factor1_AlterLv")] public int SubOption2_Factor1_AlterLv;
    [XmlAttribute("SubOption2_Factor1_Alter")] public int SubOption2_Factor1_Alter;
    [XmlAttribute("SubOption2_Factor2")] public int SubOption2_Factor2;
    [XmlAttribute("SubOption2_Factor2_AlterLv")] public int SubOption2_Factor2_AlterLv;
    [XmlAttribute("SubOption2_Factor2_Alter")] public int SubOption2_Factor2_Alter;
    [XmlAttribute("SubOption2_Factor3")] public int SubOption2_Factor3;
    [XmlAttribute("SubOption2_Factor3_AlterLv")] public int SubOption2_Factor3_AlterLv;
    [XmlAttribute("SubOption2_Factor3_Alter")] public int SubOption2_Factor3_Alter;
    [XmlAttribute("SubOption2_HappenNo")] public int SubOption2_HappenNo;
    [XmlAttribute("CoolTime")] public int CoolTime;
    [XmlAttribute("CoolTime_AlterLv")] public int CoolTime_AlterLv;
    [XmlAttribute("CoolTime_Alter")] public int CoolTime_Alter;
    /// <summary>
    /// Cool time after level growth, in the same hundredths unit as CoolTime; SettingLevel sets it.
    /// </summary>
    public int CoolTime_Calcul;

    public string CoolTimeStr
    {
        get
        {
            // Shows the value in whole units, so a CoolTime_Calcul of 1250 becomes 12.5 and prints
            // as "12.5".
            return (CoolTime_Calcul / 100f).ToString("##.##");
        }
    }

    [XmlAttribute("HitEffectID")] public EffectID HitEffectID;
    [XmlAttribute("SkillDescriptionID")] public int SkillDescriptionID;

    /// <summary>
    /// Last level passed to SettingLevel, kept as given.
    /// </summary>
    public int SkillLevel;
    
    // 레벨에 따른 효과적용
    public void SettingLevel(int level)
    {
        SkillLevel = level;

        // Each value is base + Alter * (level / AlterLv) with integer division, so growth comes in
        // steps; base 100, Alter 10, AlterLv 3 at level 7 gives 7/3 = 2 steps, so the result is
        // 120, and an AlterLv of 0 means no growth.
        if (level > 0)
        {
            Option_Factor1_List[(int)OptionNum.FIRST] = Option1_Factor1 + ((Option1_Factor1_AlterLv == 0) ? 0 : Option1_Factor1_Alter*(level/Option1_Factor1_AlterLv));
            Option_Factor1_List[(int)OptionNum.SECOND] = Option2_Factor1 + ((Option2_Factor1_AlterLv == 0) ? 0 : Option2_Factor1_Alter*(level/Option2_Factor1_AlterLv));

            SubOption_Factor1_List[(int)OptionNum.FIRST] = SubOption1_Factor1 + ((SubOption1_Factor1_AlterLv == 0) ? 0 : SubOption1_Factor1_Alter*(level/SubOption1_Factor1_AlterLv));
            SubOption_Factor1_List[(int)OptionNum.SECOND] = SubOption2_Factor1 + ((SubOption2_Factor1_AlterLv == 0) ? 0 : SubOption2_Factor1_Alter * (level / SubOption2_Factor1_AlterLv));

            SubOption_Factor2_List[(int)OptionNum.FIRST] = SubOption1_Factor2 + ((SubOption1_Factor2_AlterLv == 0) ? 0 : SubOption1_Factor2_Alter*(level/SubOption1_Factor2_AlterLv));
            SubOption_Factor2_List[(int)OptionNum.SECOND] = SubOption2_Factor2 + ((SubOption2_Factor2_AlterLv == 0) ? 0 : SubOption2_Factor2_Alter * (level / SubOption2_Factor2_AlterLv));

            SubOption_Factor3_List[(int)OptionNum.FIRST] = SubOption1_Factor3 + ((SubOption1_Factor3_AlterLv == 0) ? 0 : SubOption1_Factor3_Alter*(level/SubOption1_Factor3_AlterLv));
            SubOption_Factor3_List[(int)OptionNum.SECOND] = SubOption2_Factor3 + ((SubOption2_Factor3_AlterLv == 0) ? 0 : SubOption2_Factor3_Alter * (level / SubOption2_Factor3_AlterLv));

            // Cool time follows the same stepped rule; with a negative Alter, it shrinks as the
            // level rises.
            CoolTime_Calcul = CoolTime + ((CoolTime_AlterLv == 0) ? 0 : CoolTime_Alter*(level/CoolTime_AlterLv));
        }
        else
        {
            // A level of zero or below uses the raw base values with no growth.
            Option_Factor1_List[(int)OptionNum.FIRST] = Option1_Factor1;
            Option_Factor1_List[(int)OptionNum.SECOND] = Option2_Factor1;

            SubOption_Factor1_List[(int)OptionNum.FIRST] = SubOption1_Factor1;
            SubOption_Factor1_List[(int)OptionNum.SECOND] = SubOption2_Factor1;

            SubOption_Factor2_List[(int)OptionNum.FIRST] = SubOption1_Factor2;
            SubOption_Factor2_List[(int)OptionNum.SECOND] = SubOption2_Factor2;

            SubOption_Factor3_List[(int)OptionNum.FIRST] = SubOption1_Factor3;
            SubOption_Factor3_List[(int)OptionNum.SECOND] = SubOption2_Factor3;

            CoolTime_Calcul = CoolTime;
        }

        // The description getters rebuild only when their cache is empty, so clearing both here
        // makes the next read show the new level's numbers.
        _optionDesc = string.Empty;
        _subOptionDesc = string.Empty;

    }

    /// <summary>
    /// Resolved definitions for Option1_Code and Option2_Code, built on first read.
    /// </summary>
    OptionCodeDefineData[] _optionCodeData;
    public OptionCodeDefineData[] OptionCodeData
    {
        get
        {
            // The lookup runs once; later changes to the code fields are not picked up, because
            // the array is no longer null.
            if (_optionCodeData == null)
            {
                _optionCodeData = new OptionCodeDefineData[2];
                // An empty code leaves its slot null, so callers must check each element.
                if (!string.IsNullOrEmpty(Option1_Code))
                {
                    _optionCodeData[(int)OptionNum.FIRST] = OptionCodeDefineTable.GetOptionCode(Option1_Code);
                }
                if (!string.IsNullOrEmpty(Option2_Code))
                {
                    _optionCodeData[(int)OptionNum.SECOND] = OptionCodeDefineTable.GetOptionCode(Option2_Code);
                }
            }
            return _optionCodeData;
        }
    }
    OptionCodeDefineData[] _subOptionCodeData;
    public OptionCodeDefineData[] SubOptionCodeData
    {
        get
        {
            if (_subOptionCodeData == null)
            {
                _subOptionCodeData = new OptionCodeDefineData[2];
                if (!string.IsNullOrEmpty(SubOption1_Code))
                {
                    _subOptionCodeData[(int)OptionNum.FIRST] = OptionCodeDefineTable.GetOptionCode(SubOption1_Code);
                }
                if (!string.IsNullOrEmpty(SubOption2_Code))
                {
                    _subOptionCodeData[(int)OptionNum.SECOND] = OptionCodeDefineTable.GetOptionCode(SubOption2_Code);
                }
            }
            return _subOptionCodeData;
        }
    }
    public bool OptionHappenCheck(int optionNum, int hitNum)
    {
        // optionNum picks the sub-option slot using the OptionNum values.
        switch (optionNum)
        {
            case (int)OptionNum.FIRST:
                {
                    // A HappenNo of 0 makes the sub-option fire on every hit; otherwise it fires
                    // only when hitNum matches exactly.
                    return (SubOption1_HappenNo == 0 || SubOption1_HappenNo == hitNum) ? true : false;
                }

            case (int)OptionNum.SECOND:
                {
                    return (SubOption2_HappenNo == 0 || SubOption2_HappenNo == hitNum) ? true : false;
                }
        }
        // Any optionNum other than FIRST or SECOND never fires.
        return false;
    }

    string _optionDesc;
    public string optionDesc
    {
        get
        {
            // Without a description id, an empty string is returned and nothing is cached.
            if (SkillDescriptionID <= 0)
            {
                return string.Empty;
            }

            // The empty check doubles as the cache test, so assigning an empty string through the
            // setter forces a rebuild.
            if (string.IsNullOrEmpty(_optionDesc))
            {
                SkillDescriptionTableData skillDescriptionData = Table<SkillDescriptionTableData>.GetProperty(SkillDescriptionID);
                // A missing description row yields an empty string, which stays uncached, so the
                // lookup runs again on the next read.
                if (skillDescriptionData != null)
                {
                    _optionDesc = skillDescriptionData.SkillDescription;
                    // Placeholders show absolute values; the _divide forms also divide by 100 with
                    // up to two decimals, so a factor of -1550 shows as "1550" and "15.5".
                    _optionDesc = _optionDesc.Replace("{Option1_Factor1}", Mathf.Abs(Option_Factor1_List[(int)OptionNum.FIRST]).ToString());
                    _optionDesc = _optionDesc.Replace("{Option1_Factor1_divide}", Mathf.Abs(Option_Factor1_List[(int)OptionNum.FIRST] / 100f).ToString("0.##"));
                    _optionDesc = _optionDesc.Replace("{Option2_Factor1}", Mathf.Abs(Option_Factor1_List[(int)OptionNum.SECOND]).ToString());
                    _optionDesc = _optionDesc.Replace("{Option2_Factor1_divide}", Mathf.Abs(Option_Factor1_List[(int)OptionNum.SECOND] / 100f).ToString("0.##"));
                }
                else
                {
                    _optionDesc = string.Empty;
                }

            }
            return _optionDesc;
        }
        // Assigning a non-empty string replaces the built text until SettingLevel clears it.
        set { _optionDesc = value; }
    }

    string _subOptionDesc;
    public string SubOptionDesc
    {
        get
        {
            if (SkillDescriptionID <= 0)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(_subOptionDesc))
            {
                SkillDescriptionTableData skillDescriptionData = Table<SkillDescriptionTableData>.GetProperty(SkillDescriptionID);
                if (skillDescriptionData != null)
                {
                    _subOptionDesc = skillDescriptionData.SubSkillDescription;
                    // The HP and rate bounds are divided by 100 without taking absolute values, so
                    // 2500 shows as "25".
                    _subOptionDesc = _subOptionDesc.Replace("{ConditionHP_Min}", (ConditionHP_Min / 100f).ToString("0.##"));
                    _subOptionDesc = _subOptionDesc.Replace("{ConditionHP_Max}", (ConditionHP_Max / 100f).ToString("0.##"));
                    _subOptionDesc = _subOptionDesc.Replace("{UseConditionRate}", (UseConditionRate / 100f).ToString("0.##"));
                    _subOptionDesc = _subOptionDesc.Replace("{ApplyTargetCount}", ApplyTargetCount.ToString());
                    // Sub-option placeholders use the level-adjusted arrays, so their numbers
                    // reflect the last SettingLevel call.
                    _subOptionDesc = _subOptionDesc.Replace("{SubOption1_Factor1}", Mathf.Abs(SubOption_Factor1_List[(int)OptionNum.FIRST]).ToString());
                    _subOptionDesc = _subOptionDesc.Replace("{SubOption1_Factor2}", Mathf.Abs(SubOption_Factor2_List[(int)OptionNum.FIRST]).ToString());
                    _subOptionDesc = _subOptionDesc.Replace("{SubOption1_Factor3}", Mathf.Abs(SubOption_Factor3_List[(int)OptionNum.FIRST]).ToString());
                    _subOptionDesc = _subOptionDesc.Replace("{SubOption1_Factor1_divide}", Mathf.Abs(SubOption_Factor1_List[(int)OptionNum.FIRST] / 100f).ToString("0.##"));
                    _subOptionDesc = _subOptionDesc.Replace("{SubOption1_Factor2_divide}", Mathf.Abs(SubOption_Factor2_List[(int)OptionNum.FIRST] / 100f).ToString("0.##"));
                    _subOptionDesc = _subOptionDesc.Replace("{SubOption1_Factor3_divide}", Mathf.Abs(SubOption_Factor3_List[(int)OptionNum.FIRST] / 100f).ToString("0.##"));

                    _subOptionDesc = _subOptionDesc.Replace("{SubOption2_Factor1}", Mathf.Abs(SubOption_Factor1_List[(int)OptionNum.SECOND]).ToString());
                    _subOptionDesc = _subOptionDesc.Replace("{SubOption2_Factor2}", Mathf.Abs(SubOption_Factor2_List[(int)OptionNum.SECOND]).ToString());
                    _subOptionDesc = _subOptionDesc.Replace("{SubOption2_Factor3}", Mathf.Abs(SubOption_Factor3_List[(int)OptionNum.SECOND]).ToString());
                    _subOptionDesc = _subOptionDesc.Replace("{SubOption2_Factor1_divide}", Mathf.Abs(SubOption_Factor1_List[(int)OptionNum.SECOND] / 100f).ToString("0.##"));
                    _subOptionDesc = _subOptionDesc.Replace("{SubOption2_Factor2_divide}", Mathf.Abs(SubOption_Factor2_List[(int)OptionNum.SECOND] / 100f).ToString("0.##"));
                    _subOptionDesc = _subOptionDesc.Replace("{SubOption2_Factor3_divide}", Mathf.Abs(SubOption_Factor3_List[(int)OptionNum.SECOND] / 100f).ToString("0.##"));

                }
                else
                {
                    _subOptionDesc = string.Empty;
                }
            }
            return _subOptionDesc;
        }
        set { _subOptionDesc = value; }
    }

    /// <summary>
    /// Returns the level-adjusted first factor of the first sub-option slot whose option type
    /// matches and whose second factor is zero, or 0 when none matches.
    /// </summary>
    public int CheckActiveOptionValue(OptionTypeEnum optionType)
    {
        if(SubOptionCodeData != null)
        {
            for (int idx = 0; idx < SubOptionCodeData.Length; idx++)
            {
                // Slots with no code are skipped, and a slot with a nonzero second factor does not
                // count even if its type matches.
                if(SubOptionCodeData[idx] != null && SubOptionCodeData[idx].OptionType == optionType && SubOption_Factor2_List[idx].Equals(0))
                {
                    return SubOption_Factor1_List[idx];
                }
            }
        }

        // A result of 0 cannot tell "no matching option" apart from a matching option whose factor
        // is 0.
        return 0;
    }
}
