/*
 * Loads the passive skill level rows from XML and hands out per-level copies of them. The XML
 * array is read into the base table's DataList through PassiveSkillList. GetPropertySkillData
 * finds a row by id, copies its fields into a new object and levels that copy, so the stored row
 * is not leveled in place.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("PassiveSkillLevelTable")]
public class PassiveSkillLevelTable : Table<PassiveSkillLevelData>
{
	#region 컨버터에서 사용
	[XmlArray("PassiveSkillLevels")]
	[XmlArrayItem("PassiveSkillLevel")]
	public PassiveSkillLevelData[] PassiveSkillList
	{
		// Backs the XML array directly with the base table's DataList, so both reading and writing
		// it go to that list.
		get { return DataList; }
		set { DataList = value; }
	}
	#endregion
	
#region 런타임에서만 사용
	static public PassiveSkillLevelData GetPropertySkillData(int id, int level)
	{
		// Negative levels are clamped to 0, so -3 becomes 0.
		if (0 > level)
			level = 0;

		// A linear search that returns the first row with a matching id; an unknown id yields null
		// rather than an exception.
		PassiveSkillLevelData orgData = m_table.Find((PassiveSkillLevelData val) => { return val.id.Equals(id); });
		if (null == orgData)
			return null;

		// Builds a new object so that leveling does not touch the table row other callers share.
		// Only the fields assigned below carry over, so any field added to PassiveSkillLevelData
		// needs its own line here or the copy keeps its default.
		PassiveSkillLevelData retData = new PassiveSkillLevelData();
		retData.id = orgData.id;
		retData.name = orgData.name;
		retData.SkillGroup = orgData.SkillGroup;
		retData.NextSkillID = orgData.NextSkillID;
		retData.SkillType = orgData.SkillType;
        retData.SkillNote = orgData.SkillNote;
        retData.ConstellationType = orgData.ConstellationType;
		retData.TierGrade = orgData.TierGrade;
		retData.MaxLevel = orgData.MaxLevel;

		retData.BasicOptionUseCheck = orgData.BasicOptionUseCheck;
		retData.Option1_Code = orgData.Option1_Code;
		retData.Option1_Factor1 = orgData.Option1_Factor1;
		retData.Option1_Factor1_AlterLv = orgData.Option1_Factor1_AlterLv;
		retData.Option1_Factor1_Alter = orgData.Option1_Factor1_Alter;

		retData.Option2_Code = orgData.Option2_Code;
		retData.Option2_Factor1 = orgData.Option2_Factor1;
		retData.Option2_Factor1_AlterLv = orgData.Option2_Factor1_AlterLv;
		retData.Option2_Factor1_Alter = orgData.Option2_Factor1_Alter;

		retData.SkillDescriptionID = orgData.SkillDescriptionID;

		retData.ConditionOptionUseCheck = orgData.ConditionOptionUseCheck;
		retData.ActionConditionType = orgData.ActionConditionType;

		retData.HpConditionCheck = orgData.HpConditionCheck;
		retData.ConditionHP_Min = orgData.ConditionHP_Min;
		retData.ConditionHP_Max = orgData.ConditionHP_Max;

		retData.RateConditionCheck = orgData.RateConditionCheck;
		retData.UseConditionRate = orgData.UseConditionRate;

		retData.ApplyTarget = orgData.ApplyTarget;
		retData.ApplyTargetCount = orgData.ApplyTargetCount;
		retData.ApplyTargetArea = orgData.ApplyTargetArea;

		retData.SubOption1_Code = orgData.SubOption1_Code;
		retData.SubOption1_Factor1 = orgData.SubOption1_Factor1;
		retData.SubOption1_Factor1_AlterLv = orgData.SubOption1_Factor1_AlterLv;
		retData.SubOption1_Factor1_Alter = orgData.SubOption1_Factor1_Alter;
		retData.SubOption1_Factor2 = orgData.SubOption1_Factor2;
		retData.SubOption1_Factor2_AlterLv = orgData.SubOption1_Factor2_AlterLv;
		retData.SubOption1_Factor2_Alter = orgData.SubOption1_Factor2_Alter;
		retData.SubOption1_Factor3 = orgData.SubOption1_Factor3;
		retData.SubOption1_Factor3_AlterLv = orgData.SubOption1_Factor3_AlterLv;
		retData.SubOption1_Factor3_Alter = orgData.SubOption1_Factor3_Alter;
		retData.SubOption1_HappenNo = orgData.SubOption1_HappenNo;

		retData.SubOption2_Code = orgData.SubOption2_Code;
		retData.SubOption2_Factor1 = orgData.SubOption2_Factor1;
		retData.SubOption2_Factor1_AlterLv = orgData.SubOption2_Factor1_AlterLv;
		retData.SubOption2_Factor1_Alter = orgData.SubOption2_Factor1_Alter;
		retData.SubOption2_Factor2 = orgData.SubOption2_Factor2;
		retData.SubOption2_Factor2_AlterLv = orgData.SubOption2_Factor2_AlterLv;
		retData.SubOption2_Factor2_Alter = orgData.SubOption2_Factor2_Alter;
		retData.SubOption2_Factor3 = orgData.SubOption2_Factor3;
		retData.SubOption2_Factor3_AlterLv = orgData.SubOption2_Factor3_AlterLv;
		retData.SubOption2_Factor3_Alter = orgData.SubOption2_Factor3_Alter;
		retData.SubOption2_HappenNo = orgData.SubOption2_HappenNo;

		retData.CoolTime = orgData.CoolTime;
		retData.CoolTime_AlterLv = orgData.CoolTime_AlterLv;
		retData.CoolTime_Alter = orgData.CoolTime_Alter;
        retData.HitEffectID = orgData.HitEffectID;

		// Runs on the finished copy with the clamped level, so whatever it changes stays on this
		// instance and not on the table row.
		retData.SettingLevel(level);
		return retData;
	}
#endregion 런타임에서만 사용
}
