/*
 * Loads attribute-mix rows from XML and looks them up by input item. AttributeMixList reads and
 * writes the static DataList, so XmlSerializer fills one store that GetPropertyItemID then
 * searches. The two XmlIgnore properties stay out of the XML and resolve an ID through
 * EquipItemTable on every read.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[XmlRoot("AttributeMixTable")]
public class AttributeMixTable : Table<AttributeMixData>
{
	[XmlArray("AttributeMixs"), XmlArrayItem("AttributeMix")]
	public AttributeMixData[] AttributeMixList { get { return DataList; } set { DataList = value; } }
	
	/// <summary>
	/// Array.Find returns the first non-null row in DataList order whose ItemID matches, or null
	/// when none does. Rows whose ItemID attribute is absent keep 0 and so match itemID 0.
	/// </summary>
	public static AttributeMixData GetPropertyItemID(int itemID)
	{
		AttributeMixData data = System.Array.Find(DataList, (rsh)=>{ return rsh != null && rsh.ItemID == itemID; });
		return data;
	}	
}

public class AttributeMixData : BaseProperty
{
	[XmlAttribute("ItemID")]
	public int ItemID = System.Int32.Parse("0");

	[XmlAttribute("ItemCount")]
	public int ItemCount = System.Int32.Parse("0");

	[XmlAttribute("Result_ItemID")]
	public int Result_ItemID = System.Int32.Parse("0");

	[XmlAttribute("Result_ItemCount")]
	public int Result_ItemCount = System.Int32.Parse("0");

	[XmlAttribute("Pay_ItemID")]
	public int Pay_ItemID = System.Int32.Parse("0");

	[XmlAttribute("Pay_ItemCount")]
	public int Pay_ItemCount = System.Int32.Parse("0");

	[XmlAttribute("Rate")]
	public int Rate = System.Int32.Parse("0");
	
	[XmlIgnore]
	public EquipItemTableData ItemData { get { return EquipItemTable.GetProperty(ItemID); } }

	[XmlIgnore]
	public EquipItemTableData Result_ItemData { get { return EquipItemTable.GetProperty(Result_ItemID); } }
}
