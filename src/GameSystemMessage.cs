/*
 * One named message row whose text and Korean attributes default to empty strings when absent.
 */
using System.Xml.Serialization;

[XmlRootAttribute("GameSystemMessage")]
public class GameSystemMessage : BaseProperty
{
	[XmlAttributeAttribute("text")]
	public string text = string.Empty;

	[XmlAttributeAttribute("Korean")]
	public string koreanText = string.Empty;
}
