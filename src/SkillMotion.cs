/*
 * Declares a table and its row type in one file. SkillMotionTable has no root attribute, so
 * XmlSerializer names its root element SkillMotionTable. SkillMotions of SkillMotion elements fill
 * DataList.
 */
using System.Xml.Serialization;

public class SkillMotionTable : Table<SkillMotionTableData>
{
	[XmlArrayAttribute("SkillMotions"), XmlArrayItemAttribute("SkillMotion")]
	public SkillMotionTableData[] SkillMotionList
	{
		get { return DataList;  }
		set { DataList = value; }
	}
}

/// <summary>
/// One skill-motion row of effect codes and numbers read from XML attributes; its string codes
/// default to empty.
/// </summary>
public class SkillMotionTableData : BaseProperty
{
	[XmlAttributeAttribute("AnimationCode")]
	public string AnimationCode = string.Empty;

	[XmlAttributeAttribute("FlyEffectCode")]
	public string FlyEffectCode = string.Empty;

	[XmlAttributeAttribute("FlyEffectSpeed")]
	public int FlyEffectSpeed;

	[XmlAttributeAttribute("RangeEffectCode")]
	public string RangeEffectCode = string.Empty;

	[XmlAttributeAttribute("HitEffectCode")]
	public string HitEffectCode = string.Empty;

	[XmlAttributeAttribute("EffectCode")]
	public int EffectCode;

	[XmlAttributeAttribute("AttackNO")]
	public int AttackNO;

	/// <summary>
	/// HitTime_1 to HitTime_5 and DamageRate_1 to DamageRate_5 are ten separate attributes with no
	/// backing array. Another slot needs a new field here and a new attribute in the XML.
	/// </summary>
	[XmlAttributeAttribute("HitTime_1")]
	public int HitTime_1;

	[XmlAttributeAttribute("HitTime_2")]
	public int HitTime_2;

	[XmlAttributeAttribute("HitTime_3")]
	public int HitTime_3;

	[XmlAttributeAttribute("HitTime_4")]
	public int HitTime_4;

	[XmlAttributeAttribute("HitTime_5")]
	public int HitTime_5;

	[XmlAttributeAttribute("DamageRate_1")]
	public int DamageRate_1;

	[XmlAttributeAttribute("DamageRate_2")]
	public int DamageRate_2;

	[XmlAttributeAttribute("DamageRate_3")]
	public int DamageRate_3;

	[XmlAttributeAttribute("DamageRate_4")]
	public int DamageRate_4;

	[XmlAttributeAttribute("DamageRate_5")]
	public int DamageRate_5;
}
