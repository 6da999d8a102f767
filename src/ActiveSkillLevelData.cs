/*
 * Holds one active-skill level row read from XML and turns its base values into level-scaled
 * runtime values. The XML attributes supply base numbers, per-step increments and step sizes.
 * SettingLevel then writes DamageRate_Calcul, CoolTime_Calcul and the three Option_Factor arrays,
 * which the option queries and the description builder read, so it must run before them. Option
 * code definitions, the skill info row and the built description are looked up lazily and cached
 * on the instance, and SettingLevel clears only the cached description.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ActiveSkillLevelData : BaseProperty
{
	#region 컨버터에서 사용
	[XmlIgnore]
	public int SkillLevel = 1;

	[XmlAttribute("SkillGroup")]
	public int SkillGroup;

	[XmlAttribute("NextSkillID")]
	public int NextSkillID;

	[XmlAttribute("SkillType")]
	public int SkillType;

	// SkillType values: the skills that take a hero's skill slots
	public static class Type
	{
		public const int NORMAL = 1;
	}

    [XmlAttribute("SkillNote")]
    public string SkillNote;

    [XmlAttribute("ConstellationType")]
    public int ConstellationType;
	
	[XmlAttribute("TierGrade")]
	public int TierGrade;

	[XmlAttribute("MaxLevel")]
	public int MaxLevel;

	[XmlAttribute("UseDamage")]
	public int UseDamage;
	
	[XmlAttribute("DamageRate")]
	public int DamageRate;
	/// <summary>
	/// Level-adjusted DamageRate, written only by SettingLevel.
	/// </summary>
	public int DamageRate_Calcul;

	[XmlAttribute("Damage_AlterLv")]
	public int Damage_AlterLv;//레벨당 수치 증가 간격

	[XmlAttribute("DamageRate_Alter")]
	public int DamageRate_Alter;//Damage_AlterLv 수치에 따라 증감하는 수치

	/// <summary>
	/// Raw comma-separated text behind Damage_HappenList.
	/// </summary>
	private string _damage_HappenNo;
	[XmlAttribute("Damage_HappenNO")]
	public string Damage_HappenNO
	{
		get{return _damage_HappenNo;}
		// Each assignment builds Damage_HappenList anew, so "1,3" gives [1, 3]. A non-numeric or
		// empty entry makes int.Parse throw, so text such as "1,,3" or a trailing comma fails
		// while the row is deserialized.
		set
		{
			_damage_HappenNo = value;
			string[] strArray = _damage_HappenNo.Split(',');
			if (null != strArray && 0 < strArray.Length)
			{
				Damage_HappenList = new List<int>();

				for (int i = 0; i < strArray.Length; i++)
				{
					Damage_HappenList.Add(int.Parse(strArray[i])); 
				}
			}
		}
	}

	/// <summary>
	/// Hit numbers parsed by the Damage_HappenNO setter; it stays null when that attribute is
	/// absent, which DamageHappenCheck treats as no damaging hit.
	/// </summary>
	public List<int> Damage_HappenList;

	// 효과 발생시 확률
	[XmlAttribute("Option_Rate")]
	public int Option_Rate;

	[XmlAttribute("Option1_Code")]
	public string Option1_Code;

	// 효과 수치
	[XmlAttribute("Option1_Factor1")]
	public int Option1_Factor1;
	[XmlAttribute("Option1_Factor1_AlterLv")]
	public int Option1_Factor1_AlterLv;
	[XmlAttribute("Option1_Factor1_Alter")]
	public int Option1_Factor1_Alter;

	[XmlAttribute("Option1_Factor2")]
	public int Option1_Factor2;
	[XmlAttribute("Option1_Factor2_AlterLv")]
	public int Option1_Factor2_AlterLv;
	[XmlAttribute("Option1_Factor2_Alter")]
	public int Option1_Factor2_Alter;

    [XmlAttribute("Option1_Factor3")]
    public int Option1_Factor3;
    [XmlAttribute("Option1_Factor3_AlterLv")]
    public int Option1_Factor3_AlterLv;
    [XmlAttribute("Option1_Factor3_Alter")]
    public int Option1_Factor3_Alter;

	[XmlAttribute("Option1_HappenNo")]
	public int Option1_HappenNo;

	[XmlAttribute("Option2_Code")]
	public string Option2_Code;

	// 효과 수치
	[XmlAttribute("Option2_Factor1")]
	public int Option2_Factor1;
	[XmlAttribute("Option2_Factor1_AlterLv")]
	public int Option2_Factor1_AlterLv;
	[XmlAttribute("Option2_Factor1_Alter")]
	public int Option2_Factor1_Alter;

	[XmlAttribute("Option2_Factor2")]
	public int Option2_Factor2;
	[XmlAttribute("Option2_Factor2_AlterLv")]
	public int Option2_Factor2_AlterLv;
	[XmlAttribute("Option2_Factor2_Alter")]
	public int Option2_Factor2_Alter;

    [XmlAttribute("Option2_HappenNo")]
    public int Option2_HappenNo;

    [XmlAttribute("Option2_Factor3")]
    public int Option2_Factor3;
    [XmlAttribute("Option2_Factor3_AlterLv")]
    public int Option2_Factor3_AlterLv;
    [XmlAttribute("Option2_Factor3_Alter")]
    public int Option2_Factor3_Alter;

	[XmlAttribute("Option3_Code")]
	public string Option3_Code;

	// 효과 수치
	[XmlAttribute("Option3_Factor1")]
	public int Option3_Factor1;
	[XmlAttribute("Option3_Factor1_AlterLv")]
	public int Option3_Factor1_AlterLv;
	[XmlAttribute("Option3_Factor1_Alter")]
	public int Option3_Factor1_Alter;

	[XmlAttribute("Option3_Factor2")]
	public int Option3_Factor2;
	[XmlAttribute("Option3_Factor2_AlterLv")]
	public int Option3_Factor2_AlterLv;
	[XmlAttribute("Option3_Factor2_Alter")]
	public int Option3_Factor2_Alter;

    [XmlAttribute("Option3_Factor3")]
    public int Option3_Factor3;
    [XmlAttribute("Option3_Factor3_AlterLv")]
    public int Option3_Factor3_AlterLv;
    [XmlAttribute("Option3_Factor3_Alter")]
    public int Option3_Factor3_Alter;

	[XmlAttribute("Option3_HappenNo")]
	public int Option3_HappenNo;

	[XmlAttribute("CoolTime")]
	public int CoolTime;
	public int CoolTime_Calcul;

	[XmlAttribute("CoolTime_AlterLv")]
	public int CoolTime_AlterLv;

	[XmlAttribute("CoolTime_Alter")]
	public int CoolTime_Alter;

    [XmlAttribute("SkillDescriptionID")]
    public int SkillDescriptionID;
	#endregion 컨버터에서 사용

	#region 런타임에서만 사용
	[XmlIgnore]
	public string Name
	{
		get { return skillInfoData.Name; }
	}

	[XmlIgnore]
	public bool UseDamageCheck
	{
		get { return (0).Equals(UseDamage) ? true : false; }
	}

	public string CoolTimeStr
	{
		// Divides by 100 for display, so SettingLevel must have run first; a CoolTime_Calcul of
		// 1250 becomes "12.5".
		get { return (CoolTime_Calcul / 100f).ToString("##.##"); }
	}
  
  /// <summary>
  /// Built by OptionCodeData on first access and never rebuilt, so later changes to the Option
  /// codes are not reflected.
  /// </summary>
  private OptionCodeDefineData[] _optionCodeData = null;

  /// <summary>
  /// Cache behind skillInfoData, keyed by SkillGroup.
  /// </summary>
  ActiveSkillInfoData _skillInfoData = null;

  /// <summary>
  /// 강화시 적용되는 수치
  /// 0 = Option1_Factor1,  1 = Option2_Factor1. 2 = Option3_Factor1;
  /// </summary>
  public int[] Option_Factor1_List = new int[3];
	/// <summary>
	/// 강화시 적용되는 수치
	/// 0 = Option1_Factor2,  1 = Option2_Factor2,  2 = Option3_Factor2;
	/// </summary>
	public int[] Option_Factor2_List = new int[3];

    /// <summary>
    /// 강화시 적용되는 수치
    /// 0 = Option1_Factor3,  1 = Option2_Factor3,  2 = Option3_Factor3;
    /// </summary>
    public int[] Option_Factor3_List = new int[3];


	/// <summary>
	/// 해당레벨에 맞게 강화 수치를 적용 합니다.
	/// </summary>
	/// <param name="level">적용할 레벨</param>
	public void SettingLevel(int level)
	{
		//기본 레벨(SkillLevel 0) 혹은 강화할 수 없는 레벨(0이하)설정인 경우는 강화 수치를 제거한 스킬레벨 데이터를 리턴합니다.
		SkillLevel = level;
		// Each scaled value is base + Alter × (level / AlterLv) with integer division, so it rises
		// only once every AlterLv levels, and an AlterLv of 0 leaves the base unchanged and avoids
		// dividing by zero. Example: DamageRate 10000, Damage_AlterLv 5 and DamageRate_Alter 200
		// at level 12 give 12 / 5 = 2 steps, so 10000 + 400 = 10400.
		if (0 < level)
		{
			DamageRate_Calcul = DamageRate + ((0 == Damage_AlterLv) ? 0 : DamageRate_Alter * (level / Damage_AlterLv));

			Option_Factor1_List[0] = Option1_Factor1 + ((0 == Option1_Factor1_AlterLv) ? 0 : Option1_Factor1_Alter * (level / Option1_Factor1_AlterLv));
			Option_Factor2_List[0] = Option1_Factor2 + ((0 == Option1_Factor2_AlterLv) ? 0 : Option1_Factor2_Alter * (level / Option1_Factor2_AlterLv));
            Option_Factor3_List[0] = Option1_Factor3 + ((0 == Option1_Factor3_AlterLv) ? 0 : Option1_Factor3_Alter * (level / Option1_Factor3_AlterLv));

			Option_Factor1_List[1] = Option2_Factor1 + ((0 == Option2_Factor1_AlterLv) ? 0 : Option2_Factor1_Alter * (level / Option2_Factor1_AlterLv));
			Option_Factor2_List[1] = Option2_Factor2 + ((0 == Option2_Factor2_AlterLv) ? 0 : Option2_Factor2_Alter * (level / Option2_Factor2_AlterLv));
            Option_Factor3_List[1] = Option2_Factor3 + ((0 == Option2_Factor3_AlterLv) ? 0 : Option2_Factor3_Alter * (level / Option2_Factor3_AlterLv));

			Option_Factor1_List[2] = Option3_Factor1 + ((0 == Option3_Factor1_AlterLv) ? 0 : Option3_Factor1_Alter * (level / Option3_Factor1_AlterLv));
			Option_Factor2_List[2] = Option3_Factor2 + ((0 == Option3_Factor2_AlterLv) ? 0 : Option3_Factor2_Alter * (level / Option3_Factor2_AlterLv));
            Option_Factor3_List[2] = Option3_Factor3 + ((0 == Option3_Factor3_AlterLv) ? 0 : Option3_Factor3_Alter * (level / Option3_Factor3_AlterLv));

			// The same additive formula applies, so a negative CoolTime_Alter shortens the
			// cooldown as levels rise.
			CoolTime_Calcul = CoolTime + ((0 == CoolTime_AlterLv) ? 0 : CoolTime_Alter * (level / CoolTime_AlterLv));
		}
		else
		{
			// Level 0 or below copies the raw base values with no increments.
			DamageRate_Calcul = DamageRate;

			Option_Factor1_List[0] = Option1_Factor1;
			Option_Factor2_List[0] = Option1_Factor2;
            Option_Factor3_List[0] = Option1_Factor3;

            Option_Factor1_List[1] = Option2_Factor1;
			Option_Factor2_List[1] = Option2_Factor2;
            Option_Factor3_List[1] = Option2_Factor3;

			Option_Factor1_List[2] = Option3_Factor1;
			Option_Factor2_List[2] = Option3_Factor2;
            Option_Factor3_List[2] = Option3_Factor3;

			CoolTime_Calcul = CoolTime;
		}

        // Clears the cached description so optionDesc rebuilds it with the new numbers on its next
        // access.
        _optionDesc = null;
	}

  /// <summary>
  /// 옵션 코드데이터 리턴
  /// </summary>
  public OptionCodeDefineData[] OptionCodeData
  {
    get 
    {
      // Built on first access only; slots whose code is null or empty stay null, so every caller
      // checks each element.
      if (null == _optionCodeData)   
      {
        _optionCodeData = new OptionCodeDefineData[3];
        if (false == string.IsNullOrEmpty(Option1_Code))
        {
          _optionCodeData[0] = OptionCodeDefineTable.GetOptionCode( Option1_Code );
        }

        if  (false == string.IsNullOrEmpty(Option2_Code))
        {
          _optionCodeData[1] = OptionCodeDefineTable.GetOptionCode( Option2_Code );
        }

        if  (false == string.IsNullOrEmpty(Option3_Code))
        {
          _optionCodeData[2] = OptionCodeDefineTable.GetOptionCode( Option3_Code );
        }
      }

      return _optionCodeData;
    }
  }

  public ActiveSkillInfoData skillInfoData
  {
    get 
    {
      if (null == _skillInfoData)
      {
        // Looked up by SkillGroup on first access; a null result is not cached, so the lookup
        // repeats until a row is found.
        _skillInfoData = Table<ActiveSkillInfoData>.GetProperty(SkillGroup);
      }
      return _skillInfoData;       }
  }

	public bool DamageHappenCheck(int num)
	{
		// An absent or empty list means no hit deals damage.
		if (null == Damage_HappenList || Damage_HappenList.Count < 1)
			return false;

		// A leading 0 means every hit deals damage. Otherwise only hit numbers that appear as
		// positive entries match, so the list [1, 3] matches num 1 and 3 but not 2.
		if (0 == Damage_HappenList[0])
			return true;
		else
			return Damage_HappenList.Exists((int val) => { return (0 < val && val.Equals(num)); }); 
	}

	public bool OptionHappenCheck(int optionNum, int hitNum)
	{
		switch (optionNum)
		{
			// A HappenNo of 0 lets the option fire on any hit; otherwise it fires only on that
			// exact hit number.
			case 0: return (0 == Option1_HappenNo || Option1_HappenNo == hitNum) ? true : false;
			case 1: return (0 == Option2_HappenNo || Option2_HappenNo == hitNum) ? true : false;
			case 2: return (0 == Option3_HappenNo || Option3_HappenNo == hitNum) ? true : false;
			// Only option slots 0 to 2 exist, and any other index never fires.
			default: return false;
		}
	}

	public bool CheckOptionType(OptionTypeEnum optionType)
	{
		if (null == OptionCodeData)
			return false;

		// Returns true as soon as any defined slot has the requested type.
		for ( int i=0; i<OptionCodeData.Length; i++ )
		{
			if (null != OptionCodeData[i] && OptionCodeData[i].OptionType == optionType)
				return true;
		}

		return false;
	}

  public int CheckActiveOptionValue(OptionTypeEnum optionType)
  {
    if (null != OptionCodeData)
    {
      for (int i = 0; i < OptionCodeData.Length; i++)
      {
				// Returns Factor1 of the first slot of the given type whose Factor2 is 0, skipping
				// any slot with a nonzero Factor2. The factor arrays come from SettingLevel. With
				// no such slot the result is 0, which callers cannot tell apart from a real
				// Factor1 of 0.
				if (null != OptionCodeData[i] && OptionCodeData[i].OptionType == optionType && 0 == Option_Factor2_List[i])
        {
          return Option_Factor1_List[i];
        }
      }
    }
    return 0;
  }

	public bool CheckOptionKind(SkillOptionKind optionKind)
	{
		if ( null != OptionCodeData )
		{
			for ( int i=0; i<OptionCodeData.Length; i++ )
			{
				// Returns true when any defined slot has the given kind.
				if ( null != OptionCodeData[i] && OptionCodeData[i].OptionKind == optionKind )
					return true;
			}
		}
		return false;
	}

	public int GetOptionPointWithType(OptionTypeEnum optionType, int HitCount)
	{
		int returnValue = 0;

		if (null != OptionCodeData)
		{
			for (int i = 0; i < OptionCodeData.Length; i++)
			{     
				// Sums Factor1 over every slot that has the type, fires on HitCount and has kind
				// kNone. For example, if slots 0 and 2 qualify with 30 and 20 and slot 1 is a
				// status effect, the result is 50.
				if ( null != OptionCodeData[i] &&
					OptionCodeData[i].OptionType == optionType && 
					OptionHappenCheck(i, HitCount) && 
                    OptionCodeData[i].OptionKind == SkillOptionKind.kNone)//스킬 상태이상은 제외
				{
					returnValue += Option_Factor1_List[i];
				}
			}
		}

		return returnValue;
	}

  string _optionDesc;
  /// <summary>
  /// 정상적으로 적용된 버추얼 옵션의 설명값 리턴, 수치가 0개인 옵션은 따로 처리해야합니다.
  /// </summary>
  public string optionDesc
  {
    get
    {
      // A SkillDescriptionID of 0 or less means no description, and nothing is cached.
      if ( 0 >= SkillDescriptionID )
      {
        return string.Empty;
      }

      // Cached text is reused until SettingLevel clears it; an empty result counts as not built,
      // so it is rebuilt on every access.
      if ( string.IsNullOrEmpty(_optionDesc) )
      {
        //스킬 설명문 데이터
        SkillDescriptionTableData skillDescriptionData = Table<SkillDescriptionTableData>.GetProperty(SkillDescriptionID);
        if ( null != skillDescriptionData )
        {
          //스킬 설명문
          _optionDesc = skillDescriptionData.SkillDescription;

          // Rates are shown as absolute values divided by 100 with at most two decimals, so -1550
          // becomes "15.5".
          _optionDesc = _optionDesc.Replace("{DamageRate}",(Mathf.Abs(DamageRate_Calcul) / 100f).ToString("0.##"));
          _optionDesc = _optionDesc.Replace("{Option_Rate}",(Mathf.Abs(Option_Rate) / 100f).ToString("0.##"));
          _optionDesc = _optionDesc.Replace("{ApplyTargetCount}", skillInfoData.ApplyTargetCount.ToString()); 

          // Plain placeholders take the absolute level-scaled factor, while the _divide forms show
          // it divided by 100, so a factor of 250 renders as "250" and "2.5".
          _optionDesc = _optionDesc.Replace("{Option1_Factor1}", Mathf.Abs(Option_Factor1_List[0]).ToString());
          _optionDesc = _optionDesc.Replace("{Option1_Factor2}", Mathf.Abs(Option_Factor2_List[0]).ToString());
          _optionDesc = _optionDesc.Replace("{Option1_Factor3}", Mathf.Abs(Option_Factor3_List[0]).ToString());
          _optionDesc = _optionDesc.Replace("{Option1_Factor1_divide}", (Mathf.Abs(Option_Factor1_List[0] / 100f)).ToString("0.##"));
          _optionDesc = _optionDesc.Replace("{Option1_Factor2_divide}", (Mathf.Abs(Option_Factor2_List[0] / 100f)).ToString("0.##"));
          _optionDesc = _optionDesc.Replace("{Option1_Factor3_divide}", (Mathf.Abs(Option_Factor3_List[0] / 100f)).ToString("0.##"));

          _optionDesc = _optionDesc.Replace("{Option2_Factor1}", Mathf.Abs(Option_Factor1_List[1]).ToString());
          _optionDesc = _optionDesc.Replace("{Option2_Factor2}", Mathf.Abs(Option_Factor2_List[1]).ToString());
          _optionDesc = _optionDesc.Replace("{Option2_Factor3}", Mathf.Abs(Option_Factor3_List[1]).ToString());
          _optionDesc = _optionDesc.Replace("{Option2_Factor1_divide}", (Mathf.Abs(Option_Factor1_List[1] / 100f)).ToString("0.##"));
          _optionDesc = _optionDesc.Replace("{Option2_Factor2_divide}", (Mathf.Abs(Option_Factor2_List[1] / 100f)).ToString("0.##"));
          _optionDesc = _optionDesc.Replace("{Option2_Factor3_divide}", (Mathf.Abs(Option_Factor3_List[1] / 100f)).ToString("0.##"));
        }
        else
        {
          // Without a description row the text is empty, so any summon text appended below starts
          // with a line break.
          _optionDesc = string.Empty;
        }
        
        
        
        // 소환술만 처리
        for (int i = 0; i < OptionCodeData.Length; i++)
        { 
          // Only the first kSUMMON slot is used. Its Factor1 is read as a summon table id, that
          // summon's first skill is fetched at this skill's SkillLevel, and the summoned skill's
          // description is appended on a new line.
          if( null != OptionCodeData[i] && OptionCodeData[i].OptionType == OptionTypeEnum.kSUMMON)
          {
            // 소솓수 소환 아이디
            SummonTableData sumonData = Table<SummonTableData>.GetProperty(Option_Factor1_List[i]);
            if (null != sumonData)
            { 
              // 소환수의 스킬도 레벨에 맞게 셋팅
              ActiveSkillLevelData skillLevelData = ActiveSkillLevelTable.GetPropertySkillData( sumonData.Skill_1, SkillLevel);
              
              // 소환수 스킬 설명
              _optionDesc = string.Format("{0}\n{1}", _optionDesc, skillLevelData.optionDesc );
            }
            // Stops after the first summon slot even when its summon row is missing.
            break;
          }

        }


      }
      return _optionDesc;
    }
  } 
 #endregion 런타임에서만 사용
}
