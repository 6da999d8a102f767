/*
 * Maps Castle XML elements to rows listing six guardian type slots and an upgrade ID; the table
 * class adds no lookup methods.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[XmlRoot("CastleTable")]
public class CastleTable : Table<CastleTableData>
{
    [XmlArray("Castles")]
    [XmlArrayItem("Castle")]
    public CastleTableData[] CastleList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class CastleTableData : BaseProperty
{
    /// <summary>
    /// The six slots are separate fields rather than an array, so code must read each one by name,
    /// and a missing attribute leaves that slot at 0.
    /// </summary>
    [XmlAttribute("GuardianType_1")]
    public Int32 GuardianType_1 = 0;    // 가디언 1

    [XmlAttribute("GuardianType_2")]
    public Int32 GuardianType_2 = 0;    // 가디언 2

    [XmlAttribute("GuardianType_3")]
    public Int32 GuardianType_3 = 0;    // 가디언 3

    [XmlAttribute("GuardianType_4")]
    public Int32 GuardianType_4 = 0;    // 가디언 4

    [XmlAttribute("GuardianType_5")]
    public Int32 GuardianType_5 = 0;    // 가디언 5

    [XmlAttribute("GuardianType_6")]
    public Int32 GuardianType_6 = 0;    // 가디언 6

    [XmlAttribute("UpID")]
    public Int32 UpID = 0;              // 시설 업그레이드 ID
}
