/*
 * Maps PlunderList XML elements to plunder rows with resource counts, two win-count reward
 * entries, a gold value and an honor value; the table class adds no lookup methods.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[XmlRoot("PlunderListTable")]
public class PlunderListTable : Table<PlunderListTableData>
{
    [XmlArray("PlunderLists")]
    [XmlArrayItem("PlunderList")]
    public PlunderListTableData[] PlunderList
    {
        get { return DataList; }
        set { DataList = value; }

    }
}

public class PlunderListTableData : BaseProperty
{
    [XmlAttribute("TreeCount")]
    public Int32 TreeCount = 0;

    [XmlAttribute("MineralCount")]
    public Int32 MineralCount = 0;       // 무작위 자원 개수

    [XmlAttribute("MagicCount")]
    public Int32 MagicCount = 0;         // 탈취할 마력

    [XmlAttribute("PieceCount")]
    public Int32 PieceCount = 0;         // 탈취할 조각

    [XmlAttribute("GoldCount")]
    public Int32 GoldCount = 0;          // 탈취할 골드

    /// <summary>
    /// The two reward entries are kept as numbered field triples rather than arrays. They are
    /// grouped only by their number suffix, so a third entry would need new fields.
    /// </summary>
    [XmlAttribute("WinCount_1")]
    public Int32 WinCount_1 = 0;

    [XmlAttribute("RewardID_1")]
    public Int32 RewardID_1 = 0;

    [XmlAttribute("RewardCount_1")]
    public Int32 RewardCount_1 = 0;

    [XmlAttribute("WinCount_2")]
    public Int32 WinCount_2 = 0;

    [XmlAttribute("RewardID_2")]
    public Int32 RewardID_2 = 0;

    [XmlAttribute("RewardCount_2")]
    public Int32 RewardCount_2 = 0;

    [XmlAttribute("ChangeGold")]
    public Int32 ChangeGold = 0;

    [XmlAttribute("PlunderHonor5")]
    public Int32 PlunderHonor5 = 0;      // 약탈 승수에 따른 명성 보상
}
