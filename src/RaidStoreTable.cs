/*
 * Holds raid store rows in the static storage of Table<RaidStoreTableData>. The array property
 * lets XmlSerializer load and save them, and GetTabPosIndexList picks out the rows for one tab.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("RaidStoreTable")]
public class RaidStoreTable : Table<RaidStoreTableData>
{
    [XmlArray("RaidStores")]
    [XmlArrayItem("RaidStore")]
    public RaidStoreTableData[]  RaidStoreList
    {
        get
        {
            return Table<RaidStoreTableData>.DataList;
        }
        set
        {
            Table<RaidStoreTableData>.DataList = value;
        }
    }

    /// <summary>
    /// Returns a new list of the rows whose Tab_Pos equals _tabPos, in table order. No match gives
    /// an empty list.
    /// </summary>
    public static List<RaidStoreTableData>	GetTabPosIndexList (int _tabPos)
	{
         return Table<RaidStoreTableData>.m_table.FindAll((RaidStoreTableData val) => val.Tab_Pos == _tabPos);
	}
}
