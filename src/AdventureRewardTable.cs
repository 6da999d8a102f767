/*
 * Maps an XML document of adventure rewards onto a table: the root element holds an
 * AdventureRewards array, and each AdventureReward item gives the item id and item count granted
 * on clearing.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("AdventureRewardtable")]
public class AdventureRewardtable : Table<AdventureRewardTableData> 
{
    [XmlArrayAttribute("AdventureRewards")]
    [XmlArrayItemAttribute("AdventureReward")]
    public AdventureRewardTableData[] AdventureRewardList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class AdventureRewardTableData : BaseProperty
{
    [XmlAttribute("ClearItem")]      public int ClearItem;
    [XmlAttribute("ClearItemCount")] public int ClearItemCount;
}
