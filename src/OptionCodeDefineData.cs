/*
 * Holds one option code definition row, mapping XML attributes onto string fields and onto
 * enum-typed fields such as OptionType, OptionKind and effect ids.
 */
using System.Xml.Serialization;

public class OptionCodeDefineData : BaseProperty
{
	[XmlAttribute("OptionCode")]
	public string OptionCode;
	
	[XmlAttribute("OptionType")]
	public OptionTypeEnum OptionType;
	
	[XmlAttribute("OptionKind")]
	public SkillOptionKind OptionKind;
	
	[XmlAttribute("OptionIcon")]
	public string OptionIcon;

	[XmlAttribute("ApplyEffectCode")]
	public string ApplyEffectCode;
	
	[XmlAttribute("BuffeffectCode")]
	public EffectID BuffeffectCode;
	
	[XmlAttribute("StateEffectID")]
	public EffectID StateEffectID;
}
