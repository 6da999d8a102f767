/*
 * Maps Guardian XML elements to guardian stat rows. Numbered attributes such as BaseAttackID_1 and
 * BaseAttackID_2 are routed through properties into arrays, so callers can index attacks and
 * skills by slot. RunSpeed is scaled as it is stored. The table class itself adds no lookup
 * methods.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[XmlRoot("GuardianTable")]
public class GuardianTable : Table<GuardianTableData>
{
    [XmlArray("Guardians")]
    [XmlArrayItem("Guardian")]
    public GuardianTableData[] GuardianList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class GuardianTableData : BaseProperty
{
    /// <summary>
    /// DataCode and the other initialized string fields default to empty, but ClassName and Title
    /// stay null when their attributes are missing.
    /// </summary>
    [XmlAttribute("DataCode")]      //< 데이터 코드
    public string DataCode = string.Empty;

    [XmlAttribute("ClassName")]
    public string ClassName;        //< 클래스명

    [XmlAttribute("Title")]
    public string Title;            //< 이름

    [XmlAttribute("GuardianType")]
    public Int32 GuardianType = 0;  //< 가디언 종류

    [XmlAttribute("Rare")]
    public Int32 Rare = 0;          //< 품질(색)

    [XmlAttribute("Grade")]
    public Int32 Grade = 0;         //< 품질 급수

    [XmlAttribute("LevelCheck")]
    public Int32 LevelCheck = 0;    //< 레벨 체크

    [XmlAttribute("AttributeID")]
    public Int32 AttributeID = 0;   //< 가디언 속성

    [XmlAttribute("SightDistance")]
    public Int32 SightDistance = 0; //< 시야 거리

    /// <summary>
    /// The field initializer creates the array before the serializer runs the setters below, so
    /// each BaseAttackID_n attribute lands in slot n-1. Without that initializer the setters would
    /// throw.
    /// </summary>
    [XmlIgnore]
    public int[] BaseAttackID = new int[2] { 0, 0 };
    [XmlAttribute("BaseAttackID_1")]
    public Int32 BaseAttackID_1
    {
        get { return BaseAttackID[0]; }
        set { BaseAttackID[0] = value; }
    }
    [XmlAttribute("BaseAttackID_2")]
    public Int32 BaseAttackID_2
    {
        get { return BaseAttackID[1]; }
        set { BaseAttackID[1] = value; }
    }

    /// <summary>
    /// Four slots exist but only SkillID_1 and SkillID_2 are mapped to attributes, so indices 2 and
    /// 3 stay 0 after loading.
    /// </summary>
    [XmlIgnore]
    public int[] SkillID = new int[4] { 0, 0, 0, 0 };
    [XmlAttribute("SkillID_1")]
    public Int32 SkillID_1
    {
        get { return SkillID[0]; }
        set { SkillID[0] = value; }
    }
    [XmlAttribute("SkillID_2")]
    public Int32 SkillID_2
    {
        get { return SkillID[1]; }
        set { SkillID[1] = value; }
    }

    [XmlAttribute("SkillName_1")]
    public string SkillName_1 = string.Empty;

    [XmlAttribute("SkillName_2")]
    public string SkillName_2 = string.Empty;

    [XmlAttribute("IconID")]
    public string IconID = string.Empty;

    [XmlAttribute("Tooltip")]
    public string Tooltip = string.Empty;

    /// <summary>
    /// Marked XmlIgnore so that only the RunSpeed property is read from XML.
    /// </summary>
    [XmlIgnore]
    private float fRunSpeed;
    [XmlAttribute("RunSpeed")]
    public float RunSpeed
    {
        get
        {
            return fRunSpeed;
        }
        // Every assignment is divided by 100, including ones made from code, so an XML value of
        // 350 reads back as 3.5.
        set
        {
            fRunSpeed = value / 100.0f; // 설정 값이 m/s 이기 때문에 km/h 로 보정값 적용
        }
    }

    [XmlAttribute("Attack")]
    public Int32 Attack = 0;

    /// <summary>
    /// The attribute is spelled Defense while the field is Defence, and XML rows must use the
    /// Defense spelling.
    /// </summary>
    [XmlAttribute("Defense")]
    public Int32 Defence = 0;

    [XmlAttribute("HP")]
    public Int32 HP = 0;

    [XmlAttribute("BaseAttackRate")]
    public Int32 BaseAttackRate = 0;

    [XmlAttribute("SkillCount")]
    public Int32 SkillCount = 0;

    [XmlAttribute("SkillGCooltime")]
    public Int32 SkillGCooltime = 0;

    [XmlAttribute("RandomDamageRate")]
    public Int32 RandomDamageRate = 0;

    [XmlAttribute("CriticalRate")]
    public Int32 CriticalRate = 0;

    [XmlAttribute("CriticalDamage")]
    public Int32 CriticalDamage = 0;

    [XmlAttribute("SummonTime")]
    public Int32 SummonTime = 0;                //< 소환 시간

    [XmlAttribute("DamageSound")]
    public string DamageSound = string.Empty;   //< 적중 사운드
    
    [XmlAttribute("UpGradeLevel")]
    public Int32 UpGradeLevel = 0;

    [XmlAttribute("UpGradeID")]
    public Int32 UpGradeID = 0;

    [XmlAttribute("UpGoldCount")]
    public Int32 UpGoldCount = 0;

    [XmlAttribute("FxScale")]
    public Int32 FxScale = 0;

    [XmlAttribute("IsCollision")]
    public Int32 IsCollision = 0;

    [XmlAttribute("ColliderSize")]
    public Int32 ColliderSize = 0;

    [XmlAttribute("UIScale")]
    public Int32 UIScale = 0;

    [XmlAttribute("AttackFactor_1")]
    public Int32 AttackFactor_1 = 0;

    [XmlAttribute("AttackFactor_2")]
    public Int32 AttackFactor_2 = 0;

    [XmlAttribute("DefenceFactor_1")]
    public Int32 DefenceFactor_1 = 0;

    [XmlAttribute("DefenceFactor_2")]
    public Int32 DefenceFactor_2 = 0;

    [XmlAttribute("HPFactor_1")]
    public Int32 HPFactor_1 = 0;

    [XmlAttribute("HPFactor_2")]
    public Int32 HPFactor_2 = 0;
}
