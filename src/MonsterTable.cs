/*
 * Describes monster stats loaded from XML. Most attributes map straight to fields, but a few pass
 * through properties. SightDistance is scaled down by 100 as it is read. The numbered
 * BaseAttackID_N and SkillID_N attributes are gathered into arrays, so callers can loop over
 * attack and skill IDs by index.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("MonsterTable")]
public class MonsterTable : Table<MonsterTableData>
{
	[XmlArray("Monsters"), XmlArrayItem("Monster")]
	public MonsterTableData[] MonsterDataList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class MonsterTableData : BaseProperty
{
    [XmlAttribute("DataCode")]
    public string DataCode = string.Empty;

    [XmlAttribute("Level")]
    public int Level;

    [XmlAttribute("MonsterType")]
    public int MonsterType;

	public float fSightDistance;
    [XmlAttribute("SightDistance")]
    public float SightDistance
	{
		get { return fSightDistance; }
		// The XML value is divided by 100 before it is stored, so SightDistance="350" becomes 3.5.
		// The getter returns that scaled value, not the original number.
		set { fSightDistance = value / 100f; }
	}

    [XmlAttribute("DieType")]
    public int DieType;

    [XmlAttribute("RoutingTime")]
    public int RoutingTime;

    [XmlAttribute("RunSpeed")]
    public int RunSpeed;

    [XmlAttribute("DashSpace")]
    public int DashSpace;

    [XmlAttribute("DashSpeed")]
    public int DashSpeed;

    [XmlAttribute("Attack")]
    public int Attack;

    [XmlAttribute("Defense")]
    public int Defense;

    [XmlAttribute("HP")]
    public int HP;

    [XmlAttribute("BaseAttackRate")]
    public int BaseAttackRate;

    /// <summary>
    /// The initializer allocates this array before the serializer runs, so each BaseAttackID_N
    /// setter can write slot N-1. An absent attribute leaves its slot at 0.
    /// </summary>
    public int[] BaseAttackID = new int[2];
    [XmlAttribute("BaseAttackID_1")]
    public int BaseAttackID_1 
    {
		get { return BaseAttackID[0]; }
		set { BaseAttackID[0] = value; }
	}

    [XmlAttribute("BaseAttackID_2")]
    public int BaseAttackID_2
    {
        get { return BaseAttackID[1]; }
        set { BaseAttackID[1] = value; }
    }

    [XmlAttribute("SkillCount")]
    public int SkillCount;

    [XmlAttribute("PassiveSkillID")]
    public int PassiveSkillID;

    [XmlAttribute("RandomDamageRate")]
    public int RandomDamageRate;

    [XmlAttribute("CriticalRate")]
    public int CriticalRate;

    [XmlAttribute("CriticalDamage")]
    public int CriticalDamage;

    [XmlAttribute("StiffTime")]
    public int StiffTime;

    [XmlAttribute("FxScale")]
    public int FxScale;

    /// <summary>
    /// Holds five slots filled from SkillID_1 through SkillID_5, so SkillID_4 lands in SkillID[3].
    /// A missing attribute leaves its slot at 0.
    /// </summary>
    public int[] SkillID = new int[5];
    [XmlAttribute("SkillID_1")]
    public int SkillID_1
    {
        get { return SkillID[0]; }
        set { SkillID[0] = value; }
    }

    [XmlAttribute("SkillID_2")]
    public int SkillID_2
    {
        get { return SkillID[1]; }
        set { SkillID[1] = value; }
    }

    [XmlAttribute("SkillID_3")]
    public int SkillID_3
    {
        get { return SkillID[2]; }
        set { SkillID[2] = value; }
    }

    [XmlAttribute("SkillID_4")]
    public int SkillID_4
    {
        get { return SkillID[3]; }
        set { SkillID[3] = value; }
    }

    [XmlAttribute("SkillID_5")]
    public int SkillID_5
    {
        get { return SkillID[4]; }
        set { SkillID[4] = value; }
    }

    [XmlAttribute("IsCollision")]
    public int IsCollision;

    [XmlAttribute("ColliderSize")]
    public int ColliderSize;

    [XmlAttribute("HPGauge")]
    public int HPGauge;

    [XmlAttribute("DropItemRate")]
    public int DropItemRate;

    [XmlAttribute("DropItemID")]
    public int DropItemID;

    [XmlAttribute("IconID")]
    public string IconID = string.Empty;

    [XmlAttribute("SkillGCooltime")]
    public int SkillGCooltime;

    [XmlAttribute("ResponCount")]
    public int ResponCount;

    [XmlAttribute("ResponTime")]
    public int ResponTime;

    [XmlAttribute("Exp")]
    public int Exp;

    [XmlAttribute("DropGold")]
    public int DropGold;

    [XmlAttribute("AttributeID")]
    public int AttributeID;

    /// <summary>
    /// XmlSerializer reads this array attribute as a whitespace-separated list, so a name
    /// containing a space splits into two entries. SoundList is read the same way.
    /// </summary>
    [XmlAttribute("EffectList")]
    public string[] EffectList;

    [XmlAttribute("SoundList")]
    public string[] SoundList;

    [XmlAttribute("AttackDelay")]
    public int AttackDelay;

    [XmlAttribute("DamageSound")]
    public string DamageSound = string.Empty;

    /// <summary>
    /// Skill names sit in separate fields rather than in an array, so unlike SkillID they cannot be
    /// indexed.
    /// </summary>
    [XmlAttribute("SkillName_1")]
    public string SkillName_1 = string.Empty;

    [XmlAttribute("SkillName_2")]
    public string SkillName_2 = string.Empty;

    [XmlAttribute("SkillName_3")]
    public string SkillName_3 = string.Empty;

    [XmlAttribute("SkillName_4")]
    public string SkillName_4 = string.Empty;

    [XmlAttribute("SkillName_5")]
    public string SkillName_5 = string.Empty;
}
