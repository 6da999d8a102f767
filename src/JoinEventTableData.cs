/*
 * One combination row read from XML attributes; JoinEventTable finds rows by GroupID and JoinNO.
 */
using System.Xml.Serialization;

public class JoinEventTableData : BaseProperty
{
	[XmlAttributeAttribute("GroupID")]
	public int GroupID;

	[XmlAttributeAttribute("BaseItem")]
	public int BaseItem;	// 기본 아이템 Code

	[XmlAttributeAttribute("BaseItemNO")]
	public int BaseItemNO;	// 기본 아이템 NO

	[XmlAttributeAttribute("JoinNO")]
	public int JoinNO;		// 조합 번호

	/// <summary>
	/// Plain integers that stay 0 when their attribute is absent.
	/// </summary>
	[XmlAttributeAttribute("JoinItem")]
	public int JoinItem;

	[XmlAttributeAttribute("JoinItemNO")]
	public int JoinItemNO;
}
