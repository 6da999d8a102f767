/*
 * Holds guild attendance reward rows read from XML. Each row has an attendance type, a Min–Max
 * range, up to three item and count pairs, an icon and a tooltip. The list property wraps the
 * static DataList, which GetRewardType filters by type.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[XmlRoot("GuildAttendRewardTable")]
public class GuildAttendRewardTable : Table<GuildAttendRewardData>
{	
	[XmlArray("GuildAttendRewards"), XmlArrayItem("GuildAttendReward")]
	public GuildAttendRewardData[] GuildAttendRewardList { get { return DataList; } set { DataList = value; } }
	
	/// <summary>
	/// Array.FindAll returns a new array of every non-null row whose Attend_Type equals type, in
	/// table order. When nothing matches it returns an empty array, not null.
	/// </summary>
	public static GuildAttendRewardData[] GetRewardType(int type)
	{		
		return  System.Array.FindAll( DataList, val => val != null && val.Attend_Type.Equals( type ) );
	}
}

public class GuildAttendRewardData : BaseProperty
{
	[XmlAttribute("Attend_Type")]
	public int Attend_Type = System.Int32.Parse("0");

	[XmlAttribute("Attend_Min")]
	public int Attend_Min = System.Int32.Parse("0");

	[XmlAttribute("Attend_Max")]
	public int Attend_Max = System.Int32.Parse("0");

	/// <summary>
	/// An item slot whose attributes are missing from the XML keeps its initializer value 0.
	/// </summary>
	[XmlAttribute("Item_ID1")]
	public int Item_ID1 = System.Int32.Parse("0");

	[XmlAttribute("Item_Count1")]
	public int Item_Count1 = System.Int32.Parse("0");

	[XmlAttribute("Item_ID2")]
	public int Item_ID2 = System.Int32.Parse("0");

	[XmlAttribute("Item_Count2")]
	public int Item_Count2 = System.Int32.Parse("0");

	[XmlAttribute("Item_ID3")]
	public int Item_ID3 = System.Int32.Parse("0");

	[XmlAttribute("Item_Count3")]
	public int Item_Count3 = System.Int32.Parse("0");

	[XmlAttribute("Reward_Icon")]
	public string Reward_Icon;

	[XmlAttribute("ToolTip")]
	public string ToolTip;
}
