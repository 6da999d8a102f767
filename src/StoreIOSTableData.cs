/*
 * A store row with every shared column plus the IOS_ID attribute.
 */
using System.Xml.Serialization;

public class StoreIOSTableData : StoreBaseTableData
{
	[XmlAttribute("IOS_ID")]
	public string IOS_ID;
}
