/*
 * Columns shared by StoreAOSTableData and StoreIOSTableData, each filled from the XML attribute of
 * the same name. Both store tables therefore read identical rows apart from their own product ID
 * field.
 */
using System.Xml.Serialization;

public class StoreBaseTableData : BaseProperty
{
	/// <summary>
	/// Tab_Pos and the ID and count pairs mirror RaidStoreTableData, but that class shares no base
	/// with this one beyond BaseProperty.
	/// </summary>
	[XmlAttribute("Tab_Pos")]
	public int Tab_Pos;

	[XmlAttribute("Item_ID")]
	public int Item_ID;

	[XmlAttribute("Item_Count")]
	public int Item_Count;

	[XmlAttribute("FolderType")]
	public int FolderType;

	[XmlAttribute("Bonus_Count")]
	public int Bonus_Count;

	[XmlAttribute("Pluck_ID")]
	public int Pluck_ID;

	[XmlAttribute("Pluck_Count")]
	public int Pluck_Count;

	[XmlAttribute("PluckAdd_ID")]
	public int PluckAdd_ID;

	[XmlAttribute("PluckAdd_Count")]
	public int PluckAdd_Count;

	[XmlAttribute("Reset_Type")]
	public int Reset_Type;

	[XmlAttribute("Free_Count")]
	public int Free_Count;

	[XmlAttribute("Free_ResetTime")]
	public int Free_ResetTime;

	[XmlAttribute("Sell_Item_ID")]
	public int Sell_Item_ID;

	[XmlAttribute("Sell_Item_Count")]
	public int Sell_Item_Count;

	/// <summary>
	/// Prices come in two columns: Won as a whole number and Dollar as a float, so fractional
	/// Dollar amounts survive loading.
	/// </summary>
	[XmlAttribute("Won")]
	public int Won;

	[XmlAttribute("Dollar")]
	public float Dollar;

	[XmlAttribute("Discount_Gem")]
	public int Discount_Gem;

	[XmlAttribute("Gift_Type")]
	public int Gift_Type;

	[XmlAttribute("Item_Icon")]
	public string Item_Icon;

	[XmlAttribute("BuyResultItemIcon")]
	public string BuyResultItemIcon;

	[XmlAttribute("Item_Tip")]
	public string Item_Tip;

	[XmlAttribute("Star_Text")]
	public string Star_Text;

	[XmlAttribute("Add_Text")]
	public string Add_Text;

	[XmlAttribute("Bener_Event")]
	public string Bener_Event;

	[XmlAttribute("Bener_Output")]
	public int Bener_Output;

	[XmlAttribute("Item_OnOff")]
	public int Item_OnOff;

	[XmlAttribute("Pop_ID")]
	public int Pop_ID;

	[XmlAttribute("ToolTip")]
	public string ToolTip;

	/// <summary>
	/// Stove_ID and Stove_ID_Live are kept as separate strings; nothing in this class chooses
	/// between them.
	/// </summary>
	[XmlAttribute("Stove_ID")]
	public string Stove_ID;

	[XmlAttribute("Stove_ID_Live")]
	public string Stove_ID_Live;
}
