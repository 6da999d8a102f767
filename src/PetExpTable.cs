/*
 * Maps PetExp XML elements to rows with a step, an item ID and count, and seven experience values
 * gathered into the GetExp array.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[XmlRoot("PetExpTable")]
public class PetExpTable : Table<PetExpTableData>
{
    [XmlArray("PetExps")]
    [XmlArrayItem("PetExp")]
    public PetExpTableData[] PetExpList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class PetExpTableData : BaseProperty
{
    [XmlAttribute("MainStep")]
    public Int32 MainStep = 0;

    [XmlAttribute("UseItemID")]
    public Int32 UseItemID = 0;

    [XmlAttribute("UseItemCount")]
    public Int32 UseItemCount = 0;

    /// <summary>
    /// The seven slots are created up front so the setters below can fill them during loading.
    /// GetExp_1 through GetExp_7 map to indices 0 through 6, so code can read GetExp[n - 1] instead
    /// of naming each property, and a missing attribute leaves its slot at 0.
    /// </summary>
    [XmlIgnore]
    public int[] GetExp = new int[7];
    [XmlAttribute("GetExp_1")]
    public Int32 GetExp_1
    {
        get { return GetExp[0]; }
        set { GetExp[0] = value; }
    }

    [XmlAttribute("GetExp_2")]
    public Int32 GetExp_2
    {
        get { return GetExp[1]; }
        set { GetExp[1] = value; }
    }

    [XmlAttribute("GetExp_3")]
    public Int32 GetExp_3
    {
        get { return GetExp[2]; }
        set { GetExp[2] = value; }
    }

    [XmlAttribute("GetExp_4")]
    public Int32 GetExp_4
    {
        get { return GetExp[3]; }
        set { GetExp[3] = value; }
    }

    [XmlAttribute("GetExp_5")]
    public Int32 GetExp_5
    {
        get { return GetExp[4]; }
        set { GetExp[4] = value; }
    }

    [XmlAttribute("GetExp_6")]
    public Int32 GetExp_6
    {
        get { return GetExp[5]; }
        set { GetExp[5] = value; }
    }

    [XmlAttribute("GetExp_7")]
    public Int32 GetExp_7
    {
        get { return GetExp[6]; }
        set { GetExp[6] = value; }
    }
}
