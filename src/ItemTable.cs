/*
 * Exposes the table's inherited DataList as the "Items"/"Item" XML array, so item rows serialize
 * under an ItemTable root.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("ItemTable")]
public class ItemTable : Table<ItemTableData>
{
    [XmlArray("Items"), XmlArrayItem("Item")]
    public ItemTableData[] ItemList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}
