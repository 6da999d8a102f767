/*
 * Loads StoreAOSTableData rows into the static storage of Table<StoreAOSTableData>, using Stores
 * and Store elements under the StoreAOSTable root.
 */
using System.Xml.Serialization;

[XmlRoot("StoreAOSTable")]
public class StoreAOSTable : Table<StoreAOSTableData>
{
    [XmlArray("Stores")]
    [XmlArrayItem("Store")]
    public StoreAOSTableData[] StoreAOSTableList
    {
        get
        {
            return Table<StoreAOSTableData>.DataList;
        }
        set
        {
            Table<StoreAOSTableData>.DataList = value;
        }
    }
}
