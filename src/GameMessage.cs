using System.Xml.Serialization;

/// <summary>
/// One UI message row: the key is the Name attribute, the text the Korean attribute, which holds
/// the text of the language whose folder the file is in.
/// </summary>
public class GameMessage : BaseProperty
{
	[XmlAttributeAttribute("Korean")]
	public string koreanText = string.Empty;
}
