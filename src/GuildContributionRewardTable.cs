/*
 * Maps an XML table of guild contribution rewards onto rows: each row covers a contribution range,
 * with an icon, percentage, reward text and icon, and up to five item rewards.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("GuildContributionRewardTable")]
public class GuildContributionRewardTable : Table<GuildContributionRewardTableData> 
{
    [XmlArrayAttribute("GuildContributionRewards")]
    [XmlArrayItemAttribute("GuildContributionReward")]
    public GuildContributionRewardTableData[] GuildContributionRewardList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class GuildContributionRewardTableData : BaseProperty
{
	[XmlAttribute("Contribution_Icon")]	 public string Contribution_Icon;
	/// <summary>
	/// Contribution_Min and Contribution_Max bound the range this row covers.
	/// </summary>
	[XmlAttribute("Contribution_Min")]	 public int Contribution_Min;
	[XmlAttribute("Contribution_Max")]	 public int Contribution_Max;
	[XmlAttribute("Contribution_Percent")]	public int Contribution_Percent;
	[XmlAttribute("Reword_Text")]        public string Reword_Text;
	[XmlAttribute("Reword_Icon")]        public string Reword_Icon;
	/// <summary>
	/// Item ids and amounts pair up by suffix, slots 1 to 5.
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
