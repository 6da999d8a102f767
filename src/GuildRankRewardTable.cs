/*
 * Maps an XML table of guild rank rewards onto rows: each row covers a rank range, with an icon,
 * percentage, reward text and icon, and up to five item rewards.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("GuildRankRewardTable")]
public class GuildRankRewardTable : Table<GuildRankRewardTableData> 
{
    [XmlArrayAttribute("GuildRankRewards")]
    [XmlArrayItemAttribute("GuildRankReward")]
    public GuildRankRewardTableData[] GuildRankRewardList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class GuildRankRewardTableData : BaseProperty
{
	[XmlAttribute("Rank_Icon")]	    public string Rank_Icon;     
	/// <summary>
	/// Rank_Min and Rank_Max bound the ranks this row covers.
	/// </summary>
	[XmlAttribute("Rank_Min")]	    public int Rank_Min;
	[XmlAttribute("Rank_Max")]	    public int Rank_Max;
	[XmlAttribute("Rank_Percent")]	public int Rank_Percent;
	[XmlAttribute("Reword_Text")]	public string Reword_Text;
	[XmlAttribute("Reword_Icon")]	public string Reword_Icon;
	/// <summary>
	/// Ids and amounts pair up by suffix, slots 1 to 5.
	/// </summary>
	[XmlAttribute("Item_ID1")]      public int Item_ID1;
	[XmlAttribute("Item_Amount1")]	public int Item_Amount1;
	[XmlAttribute("Item_ID2")]      public int Item_ID2;
	[XmlAttribute("Item_Amount2")]	public int Item_Amount2;
	[XmlAttribute("Item_ID3")]      public int Item_ID3;
	[XmlAttribute("Item_Amount3")]	public int Item_Amount3;
	[XmlAttribute("Item_ID4")]      public int Item_ID4;
	[XmlAttribute("Item_Amount4")]	public int Item_Amount4;
	[XmlAttribute("Item_ID5")]      public int Item_ID5;
	[XmlAttribute("Item_Amount5")]	public int Item_Amount5;      
}
