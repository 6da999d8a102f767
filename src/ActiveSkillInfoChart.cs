using System.Xml.Serialization;
using System.Xml;

using UnityEngine;

//------------------------------------
// ActiveSkillInfo(표 -> 클래스)
//------------------------------------
[XmlRoot("ActiveSkillInfoTable")]
public class ActiveSkillInfoTable : Table<ActiveSkillInfoData>
{
    /// <summary>
    /// The XmlArray and XmlArrayItem names must match the element names in the table XML exactly;
    /// renaming either makes deserialization yield no records.
    /// </summary>
    [XmlArray("ActiveSkillInfoTables"), XmlArrayItem("ActiveSkillInfo")]
    public ActiveSkillInfoData[] SkillInfoList
    {
        get
        {
            // The property only exposes the base class DataList, so the serializer fills the same
            // array that the base class uses for lookups.
            return DataList;
        }
        set
        {
            DataList = value;
        }
    }
}

//------------------------------------
// ActiveSkillInfo(표 -> 클래스)
//------------------------------------
public class ActiveSkillInfoData : BaseProperty
{
    //--기본 정보
    [XmlAttribute("SkillNote")]
    public string SkillNote = null;         // 스킬명
    [XmlAttribute("HeroName")]
    public string HeroName = null;          // 해당 영웅 이름
    [XmlAttribute("SkillIcon")]
    public string SkillIcon = null;         // 아이콘
    [XmlAttribute("AnimationNumber")]
    public int AnimationNumber = 0;         // 해당 애니메이션 번호
    [XmlIgnore]
    private int _skillType = 0;
    /// <summary>
    /// The setter also caches the enum, so SkillInfoTypeEnum stays in step only when the value is
    /// written through this property.
    /// </summary>
    [XmlAttribute("SkillType")]
    public int SkillType     // 해당 스킬이 발동될 스킬유형
    {
        get { return _skillType; }
        set
        {
            _skillType = value;
            // An int with no matching SkillInfoType member still casts without error and yields an
            // unnamed enum value.
            SkillInfoTypeEnum = (SkillInfoType)_skillType;
        }
    }
    /// <summary>
    /// This field is public and has no XmlIgnore, so the serializer also treats it as an element;
    /// it is kept in step only by the SkillType setter.
    /// </summary>
    public SkillInfoType SkillInfoTypeEnum; // SkillType에 해당하는 enum
    [XmlIgnore]
    private int _useTarget = 0;
    [XmlAttribute("UseTarget")]
    public int UseTarget     // 스킬 사용 방법
    {
        get { return _useTarget; }
        set
        {
            _useTarget = value;
            // The setter keeps UseTargetEnum in step with the raw int, in the same way as
            // SkillType.
            UseTargetEnum = (SkillUseTarget)_useTarget;
        }
    }
    public SkillUseTarget UseTargetEnum;    // UseTarget에 해당하는 enum
    [XmlIgnore]
    private float fRange = 0f;
    [XmlAttribute("UseDistance")]
    public float UseDistance                // 스킬 사용 조건 거리
    {
        get { return fRange; }
        // Table values are stored in hundredths, and the setter divides by 100, e.g. 350 in the
        // XML gives 3.5 here. The getter returns the scaled value, so writing UseDistance =
        // UseDistance shrinks it by 100 each time.
        set { fRange = value / 100f; }
    }
    [XmlAttribute("AutoMove")]
    public int AutoMove = 0;                // 스킬 발동 조건시 이동여부
    [XmlIgnore]
    public bool AutoMoveCheck { get { return AutoMove.Equals(0) ? true : false; } }
    [XmlAttribute("UseDash")]
    public int UseDash = 0;                 // 대쉬 여부
    [XmlIgnore]
    public bool UseDashCheck { get { return UseDash.Equals(0) ? true : false; } }
    [XmlAttribute("AttackSpeed")]
    public int AttackSpeed = 0;             // 공격속도
    [XmlAttribute("MovingStartType")]
    public SkillMovingType MovingStartType; // 이동 스킬의 시작 위치
    [XmlAttribute("MovingEndType")]
    public SkillMovingType MovingEndType;   // 이동 스킬의 도착 위치
    [XmlIgnore]
    private float fMovingMaxDis = 0f;
    [XmlAttribute("MovingMaxDistance")]
    public float MovingMaxDistance              // 최대 이동거리
    {
        get { return fMovingMaxDis; }
        // The value is divided by 100 on set, e.g. 1200 gives 12.0.
        set { fMovingMaxDis = value / 100f; }
    }
    [XmlIgnore]
    private float fMovingSpeed = 0f;
    [XmlAttribute("MovingSpeed")]
    public float MovingSpeed                // 이동속도
    {
        get { return fMovingSpeed; }
        // This is scaled by 1/100 like the other distance and speed fields.
        set { fMovingSpeed = value / 100f; }
    }
    [XmlAttribute("ShapeType")]
    public SkillShapeType ShapeType;    // Shape 타입
    [XmlIgnore]
    private float fRadius = 0f;
    [XmlAttribute("Radius")]
    public float Radius                     // Circle & Fan 반지름
    {
        get { return fRadius; }
        // The value is divided by 100 on set, and the scaled value is used for both Circle and Fan
        // shapes.
        set { fRadius = value / 100f; }
    }
    [XmlAttribute("Degree")]
    public int Degree = 0;                  // Fan 사이즈
    [XmlIgnore]
    private float fWidth = 0f;
    [XmlAttribute("Width")]
    public float Width                      // Rectangle 가로
    {
        get { return fWidth; }
        // The value is divided by 100 on set, so it must not be written back from its own getter.
        set { fWidth = value / 100f; }
    }
    [XmlIgnore]
    private float fLength = 0f;
    [XmlAttribute("Length")]
    public float Length                     // Rrectangle 세로
    {
        get { return fLength; }
        // The value is divided by 100 on set, e.g. 500 gives 5.0.
        set { fLength = value / 100f; }
    }
    [XmlIgnore]
    private float fMissileDistance = 0f;
    [XmlAttribute("ProjectileDistance")]
    public float ProjectileDistance         // 투사체 사거리
    {
        get { return fMissileDistance; }
        // The value is divided by 100 on set.
        set { fMissileDistance = value / 100f; }
    }
    [XmlIgnore]
    private float fMissileSpeed = 0f;
    [XmlAttribute("ProjectileSpeed")]
    public float ProjectileSpeed            // 투사체 속도
    {
        get { return fMissileSpeed; }
        // The value is divided by 100 on set.
        set { fMissileSpeed = value / 100f; }
    }
    [XmlAttribute("ApplyTarget")]
    public SkillApplyTarget ApplyTarget;  // 스킬 효과 적용 대상
    [XmlAttribute("ApplyTargetCount")]
    public int ApplyTargetCount = 0;        // 스킬 효과 적용 인원
    [XmlAttribute("BeginSkillType")]
    public HeroBeginSkillTypeEnum BeginSkillType;   // 해당 스킬 전용,전체 모션 유형
    [XmlAttribute("BeginSkillNote")]
    public int BeginSkillNote = 0;          // 스킬 전용 모션시 적용될 Skill_NoteAni 번호
    [XmlAttribute("BeginSkillNo")]
    public int BeginSkillNo = 0;            // 스킬 발동 모션에 쓰일 레벨 스킬 번호
    [XmlAttribute("MobBeginSkillType")]
    public MobBeginSkillTypeEnum MobBeginSkillType;   // 몹 AI 발동시 몬스터 모션

    [XmlAttribute("MobBeginSkillNote")]
    public int MobBeginSkillNote = 0;       // 몹 AI 발동시 monster_skill_Note가 있다면 사용
    [XmlAttribute("MobBeginSkillNo")]
    public int MobBeginSkillNo = 0;         // 몹 AI 발동시 monster_skill_Note가 없을 경우 해당 번호
    [XmlAttribute("UseHitAni")]
    public int UseHitAni = 0;               // 히트 모션 사용 여부
    [XmlIgnore]
    public bool UseHitAniCheck { get { return UseHitAni.Equals(0) ? true : false; } }

    [XmlAttribute("MissileEffectCode")]
    public string MissileEffectCode = null;  // 투사체 이펙트 코드
    [XmlAttribute("HitEffectID")]
    public EffectID HitEffectID;// 타격시 + 폭발형 이펙트 코드
}
