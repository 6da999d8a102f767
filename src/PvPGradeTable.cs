/*
 * Maps PvPGrade XML rows, each holding icons and point ranges for three battle modes, and finds
 * the grade whose scuffle range holds a score.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("PvPGradeTable")]
public class PvPGradeTable : Table<PvPGradeTableData>
{
    [XmlArray("PvPGrades")]
    [XmlArrayItem("PvPGrade")]
    public PvPGradeTableData[] PvPGradeList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// The minimum is inclusive and the maximum exclusive. With ranges 0 to 100 and 100 to 200, a
    /// score of 100 picks the second row, and a score outside every range yields null.
    /// </summary>
    public static PvPGradeTableData ScuffleBattleGetData(int score)
    {
        // 범위로 값을 아이템을 찾아준다.
        return m_table.Find(val => val.ScuffleMinPoint <= score && val.ScuffleMaxPoint > score);
    }
}

public class PvPGradeTableData : BaseProperty
{
    [XmlAttribute("TeamBattleIcon")]
    public string TeamBattleIcon;   // 팀전 티어 아이콘

    [XmlAttribute("ScuffleIcon")]
    public string ScuffleIcon;      // 난투전 티어 아이콘

    [XmlAttribute("PlunderIcon")]
    public string PlunderIcon;      // 약탈 티어 아이콘

    [XmlAttribute("TeamBattleMinPoint")]
    public int TeamBattleMinPoint;

    [XmlAttribute("TeamBattleMaxPoint")]
    public int TeamBattleMaxPoint;

    [XmlAttribute("ScuffleMinPoint")]
    public int ScuffleMinPoint;

    [XmlAttribute("ScuffleMaxPoint")]
    public int ScuffleMaxPoint;

    [XmlAttribute("PlunderMinPoint")]
    public int PlunderMinPoint;

    [XmlAttribute("PlunderMaxPoint")]
    public int PlunderMaxPoint;
}
