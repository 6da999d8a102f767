/*
 * Maps Level elements under GuardianLevels to guardian level rows and finds the first row whose
 * Level equals the given value, or null when none does.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("GuardianLevelTable")]
public class GuardianLevelTable : Table<GuardianLevelTableData>
{
    [XmlArray("GuardianLevels")]
    [XmlArrayItem("Level")]
    public GuardianLevelTableData[] GuardianList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    public static GuardianLevelTableData GetLevelData( int level )
    {
        return m_table.Find( val => val.Level == level );
    }
}
