/*
 * Maps HeroEvolution XML elements to rows holding the step, level and upgrade values, plus the
 * currency and hero counts tied to each row; the table class adds no lookup methods.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[XmlRoot("HeroEvolutionTable")]
public class HeroEvolutionTable : Table<HeroEvolutionTableData>
{
    [XmlArray("HeroEvolutions")]
    [XmlArrayItem("HeroEvolution")]
    public HeroEvolutionTableData[] HeroEvolutionList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class HeroEvolutionTableData : BaseProperty
{
    [XmlAttribute("HeroStep")]
    public Int32 HeroStep = 0;  // 영웅단계

    [XmlAttribute("HeroLevel")]
    public Int32 HeroLevel = 0; //  영웅레벨

    [XmlAttribute("HeroUpgrade")]
    public Int32 HeroUpgrade = 0;   // 영웅강화

    /// <summary>
    /// Every attribute missing from a row leaves its field at 0, so a missing value reads the same
    /// as an explicit 0 in the data.
    /// </summary>
    [XmlAttribute("EvolutionMoneyID")]
    public Int32 EvolutionMoneyID = 0;

    [XmlAttribute("EvolutionMoneyCount")]
    public Int32 EvolutionMoneyCount = 0;   // 화폐 필요개수

    [XmlAttribute("SameHeroCount")]
    public Int32 SameHeroCount = 0; // 같은 영웅 필요개수

    [XmlAttribute("SameHeroID")]
    public Int32 SameHeroID = 0;

    [XmlAttribute("EvolutionHeroID")]
    public Int32 EvolutionHeroID = 0;   // 진화 영웅 필요

    [XmlAttribute("MeterielHeroCount")]
    public Int32 MeterielHeroCount = 0; // 재료 영웅 필요개수

    [XmlAttribute("GetHeroID")]
    public Int32 GetHeroID = 0;
}
