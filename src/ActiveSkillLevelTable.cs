/*
 * Maps the ActiveSkillLevelTable XML document onto the shared Table storage and builds
 * level-adjusted copies of skill rows. The ActiveSkillLevelList property is what the XML
 * serializer reads and writes, and it passes the array straight through to the inherited DataList.
 * GetPropertySkillData looks a row up by id in m_table and copies its fields into a new
 * ActiveSkillLevelData. It then lets that copy apply the requested level, so SettingLevel runs on
 * the copy rather than on the row held in the table.
 */
using System.Xml.Serialization;


[XmlRoot( "ActiveSkillLevelTable" )]
public class ActiveSkillLevelTable : Table< ActiveSkillLevelData >
{
	/// <summary>
	/// XmlArray names the wrapping element and XmlArrayItem names each child, so the document holds
	/// an ActiveSkillLevels element containing ActiveSkillLevel entries.
	/// </summary>
	[XmlArray("ActiveSkillLevels")]
	[XmlArrayItem("ActiveSkillLevel")]
	public ActiveSkillLevelData[] ActiveSkillLevelList
	{
		get
		{
			return DataList;
		}
		set
		{
			DataList = value;
		}
	}

	/// <summary>
	/// Returns null when no row has the given id; otherwise returns a new object leveled by
	/// SettingLevel, so each call yields a separate instance.
	/// </summary>
	public static ActiveSkillLevelData GetPropertySkillData( int id, int level )
	{
		// Negative levels are clamped to zero, e.g. level -3 reaches SettingLevel as 0; nothing
		// here clamps against MaxLevel.
		if( level < 0 )
		{
			level = 0;
		}
		
		ActiveSkillLevelData _property = m_table.Find( val => val.id.Equals( id ) );
		if( _property == null ) return null;
		
		// Fields are copied one by one onto a fresh object, so a field added to
		// ActiveSkillLevelData is only carried over once it is added to this list.
		ActiveSkillLevelData active = new ActiveSkillLevelData();
		active.id = _property.id;
		active.ConstellationType = _property.ConstellationType;
		active.CoolTime = _property.CoolTime;
		active.CoolTime_Alter = _property.CoolTime_Alter;
		active.CoolTime_AlterLv = _property.CoolTime_AlterLv;
		active.Damage_AlterLv = _property.Damage_AlterLv;
		active.Damage_HappenNO = _property.Damage_HappenNO;
		active.DamageRate = _property.DamageRate;
		active.DamageRate_Alter = _property.DamageRate_Alter;
		active.SkillDescriptionID = _property.SkillDescriptionID;
		active.SkillGroup = _property.SkillGroup;
		active.MaxLevel = _property.MaxLevel;
		active.name = _property.name;
		active.NextSkillID = _property.NextSkillID;
		active.Option_Rate = _property.Option_Rate;
		active.Option1_Code = _property.Option1_Code;
		active.Option1_Factor1 = _property.Option1_Factor1;
		active.Option1_Factor1_Alter = _property.Option1_Factor1_Alter;
		active.Option1_Factor1_AlterLv = _property.Option1_Factor1_AlterLv;
		active.Option1_Factor2 = _property.Option1_Factor2;
		active.Option1_Factor2_Alter = _property.Option1_Factor2_Alter;
		active.Option1_Factor1_AlterLv = _property.Option1_Factor1_AlterLv;
		active.Option1_Factor2 = _property.Option1_Factor2;
		active.Option1_Factor2_Alter = _property.Option1_Factor2_Alter;
		active.Option1_Factor2_AlterLv = _property.Option1_Factor2_AlterLv;
		active.Option1_Factor3 = _property.Option1_Factor3;
		active.Option1_Factor3_Alter = _property.Option1_Factor3_Alter;
		active.Option1_Factor3_AlterLv = _property.Option1_Factor3_AlterLv;
		active.Option1_HappenNo = _property.Option1_HappenNo;
		active.Option2_Code = _property.Option2_Code;
		active.Option2_Factor1 = _property.Option2_Factor1;
		active.Option2_Factor1_Alter = _property.Option2_Factor1_Alter;
		active.Option2_Factor1_AlterLv = _property.Option2_Factor1_AlterLv;
		active.Option2_Factor2 = _property.Option2_Factor2;
		active.Option2_Factor2_Alter = _property.Option2_Factor2_Alter;
		active.Option2_Factor2_AlterLv = _property.Option2_Factor2_AlterLv;
		active.Option2_Factor3 = _property.Option2_Factor3;
		active.Option2_Factor3_Alter = _property.Option2_Factor3_Alter;
		active.Option2_Factor3_AlterLv = _property.Option2_Factor3_AlterLv;
		active.Option2_HappenNo = _property.Option2_HappenNo;
		active.Option3_Code = _property.Option3_Code;
		active.Option3_Factor1 = _property.Option3_Factor1;
		active.Option3_Factor1_Alter = _property.Option3_Factor1_Alter;
		active.Option3_Factor1_AlterLv = _property.Option3_Factor1_AlterLv;
		active.Option3_Factor2 = _property.Option3_Factor2;
		active.Option3_Factor2_Alter = _property.Option3_Factor2_Alter;
		active.Option3_Factor2_AlterLv = _property.Option3_Factor2_AlterLv;
		active.Option3_Factor3 = _property.Option3_Factor3;
		active.Option3_Factor3_Alter = _property.Option3_Factor3_Alter;
		active.Option3_Factor3_AlterLv = _property.Option3_Factor3_AlterLv;
		active.Option3_HappenNo = _property.Option3_HappenNo;
		active.SkillNote = _property.SkillNote;
		active.SkillType = _property.SkillType;
		active.TierGrade = _property.TierGrade;
		active.UseDamage = _property.UseDamage;

		// SettingLevel runs after all copies are done, so it sees the complete row data taken from
		// the table.
		active.SettingLevel( level );
		return active;
	}
}
