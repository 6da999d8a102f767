/*
 * A store row with every shared column plus the GoogleID attribute.
 */
using System.Xml.Serialization;

public class StoreAOSTableData : StoreBaseTableData
{
	[XmlAttribute("GoogleID")]
	public string GoogleID;
}
