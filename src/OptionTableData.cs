/*
 * One option row read from XML attributes and keyed by OptionType for OptionTable's lookup; its
 * strings default to empty.
 */
using System.Xml.Serialization;

public class OptionTableData : BaseProperty
{
	/// <summary>
	/// XmlSerializer reads this attribute as an OptionTypeEnum member name and rejects text that
	/// names no member.
	/// </summary>
	[XmlAttributeAttribute("OptionType")]
	public OptionTypeEnum OptionType;

	[XmlAttributeAttribute("OptionName")]
	public string OptionName = string.Empty;

	[XmlAttributeAttribute("ConditionControl")]
	public int ConditionControl;

	[XmlAttributeAttribute("Divide_1")]
	public int Divide_1;

	[XmlAttributeAttribute("Divide_2")]
	public int Divide_2;

	[XmlAttributeAttribute("MarkUnit_1")]
	public int MarkUnit_1;

	[XmlAttributeAttribute("MarkUnit_2")]
	public int MarkUnit_2;

	[XmlAttributeAttribute("Note_1")]
	public string Note_1 = string.Empty;

	[XmlAttributeAttribute("Note_2")]
	public string Note_2 = string.Empty;

	[XmlAttributeAttribute("NoteNo")]
	public int NoteNo;
}
