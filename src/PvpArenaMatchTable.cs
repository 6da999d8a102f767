/*
 * Maps an XML table of PvP arena match grades onto rows that each hold a single grade number.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("PvpArenaMatchTable")]
public class PvpArenaMatchTable : Table<PvpArenaMatchTableData> 
{
    [XmlArrayAttribute("PvpArenaMatchGrades")]
    [XmlArrayItemAttribute("PvpArenaMatchGrade")]
    public PvpArenaMatchTableData[] PvpArenaMatchList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class PvpArenaMatchTableData : BaseProperty
{
    [XmlAttribute("Grade")] public int Grade;
}
