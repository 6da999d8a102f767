/*
 * Maps an XML guild store table onto rows that describe a sellable item: its group, tab and
 * position, its upgrade settings, the item and count sold, its price item and count, its
 * experience rates and cap, and its icons and tooltip.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("GuildStoreTable")]
public class GuildStoreTable : Table<GuildStoreTableData> 
{
    [XmlArrayAttribute("GuildStores")]
    [XmlArrayItemAttribute("GuildStore")]
    public GuildStoreTableData[] GuildStoreList
    {
        // Reads and writes the DataList storage inherited from Table, so the rows read from XML
        // become the table's data.
        get { return DataList; }
        set { DataList = value; }
    }
}

public class GuildStoreTableData : BaseProperty
{
    [XmlAttribute("ItemGroup")]      public int ItemGroup;
    [XmlAttribute("AppearOrder")]    public int AppearOrder;
    [XmlAttribute("UpGradeType")]    public int UpGradeType;
    /// <summary>
    /// XmlSerializer reads this attribute as the name of an OptionTypeEnum member.
    /// </summary>
    [XmlAttribute("OptionType")]     public OptionTypeEnum OptionType;
    [XmlAttribute("UpGradeItemID")]  public int UpGradeItemID;
    [XmlAttribute("UpGradeItemCount")]     public int UpGradeItemCount;
    [XmlAttribute("Tap")]            public int Tap;
    [XmlAttribute("Position")]       public int Position;
    [XmlAttribute("SellItemID")]     public int SellItemID;
    [XmlAttribute("SellItemCount")]  public int SellItemCount;
    [XmlAttribute("GiveType")]       public int GiveType;
    [XmlAttribute("PriceItemType")]  public int PriceItemType;
    [XmlAttribute("PriceItemID")]    public int PriceItemID;
    [XmlAttribute("PriceItemCount")] public int PriceItemCount;
    /// <summary>
    /// Five experience rates numbered 1 to 5, read next to MaxExp.
    /// </summary>
    [XmlAttribute("GetExpRate_1")]   public int GetExpRate_1;
    [XmlAttribute("GetExpRate_2")]   public int GetExpRate_2;
    [XmlAttribute("GetExpRate_3")]   public int GetExpRate_3;
    [XmlAttribute("GetExpRate_4")]   public int GetExpRate_4;
    [XmlAttribute("GetExpRate_5")]   public int GetExpRate_5;
    [XmlAttribute("MaxExp")]         public int MaxExp;
	[XmlAttribute("JewerCount")]     public int JewerCount;
	[XmlAttribute("SellItemIcon")]   public string SellItemIcon;
	[XmlAttribute("PriceItemIcon")]  public string PriceItemIcon;
	[XmlAttribute("AddIcon")]        public string AddIcon;
	[XmlAttribute("ToolTip")]        public string ToolTip;
}
