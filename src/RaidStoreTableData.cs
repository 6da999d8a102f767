/*
 * One raid store entry read from XML attributes, each field mapped to the attribute of the same
 * name.
 */
using System.Xml.Serialization;

public class RaidStoreTableData : BaseProperty
{
	/// <summary>
	/// Matched by RaidStoreTable.GetTabPosIndexList to group entries by tab.
	/// </summary>
	[XmlAttribute("Tab_Pos")]
	public int Tab_Pos;

	[XmlAttribute("Item_ID")]
	public int Item_ID;

	[XmlAttribute("Item_Count")]
	public int Item_Count;

	[XmlAttribute("FolderType")]
	public int FolderType;

	[XmlAttribute("Pluck_ID")]
	public int Pluck_ID;

	[XmlAttribute("Pluck_Count")]
	public int Pluck_Count;

	[XmlAttribute("PluckAdd_ID")]
	public int PluckAdd_ID;

	[XmlAttribute("PluckAdd_Count")]
	public int PluckAdd_Count;

	/// <summary>
	/// Like the Item and Pluck pairs above, Sell_Item_ID and Sell_Item_Count pair an item ID with a
	/// count.
	/// </summary>
	[XmlAttribute("Sell_Item_ID")]
	public int Sell_Item_ID;

	[XmlAttribute("Sell_Item_Count")]
	public int Sell_Item_Count;

	[XmlAttribute("Item_Icon")]
	public string Item_Icon;

	[XmlAttribute("Star_Text")]
	public string Star_Text;

	[XmlAttribute("Add_Text")]
	public string Add_Text;

	[XmlAttribute("Item_OnOff")]
	public int Item_OnOff;

	[XmlAttribute("ToolTip")]
	public string ToolTip;
}
