using System.Xml.Serialization;

//펫 기본 정보 데이타 클래스
public class PetTableData : BaseProperty
{
    /// <summary>
    /// DataCode keeps an empty string, not null, when the XML row has no DataCode attribute, so
    /// string calls on it do not throw.
    /// </summary>
    [XmlAttribute("DataCode")]
    public string DataCode = string.Empty;	// 데이터 코드 UID

    [XmlAttribute("PetType")]
    public int PetType;				// 펫 공격 타입
    [XmlAttribute("Grade")]
    public int Grade;				// 펫 등급

    [XmlAttribute("SightDistance")]
    public int SightDistance;		// 시야 거리

    [XmlIgnore]
    private float fRunSpeed;
    /// <summary>
    /// The setter divides by 100, so the table holds hundredths: RunSpeed="350" reads back as 3.5.
    /// Assigning an already scaled value in code divides it again.
    /// </summary>
    [XmlAttribute("RunSpeed")]
    public float RunSpeed				// 달리기 속도
    {
        get { return fRunSpeed; }
        set { fRunSpeed = value / 100f; }
    }

    [XmlIgnore]
    private float fDashSpace;
    /// <summary>
    /// Same scaling as RunSpeed: DashSpace="150" is stored and read as 1.5.
    /// </summary>
    [XmlAttribute("DashSpace")]
    public float DashSpace				// 대쉬 간격
    {
        get { return fDashSpace; }
        set { fDashSpace = value / 100f; }
    }

    [XmlIgnore]
    private float fDashSpeed;
    /// <summary>
    /// Same scaling as RunSpeed: DashSpeed="800" is stored and read as 8.0.
    /// </summary>
    [XmlAttribute("DashSpeed")]
    public float DashSpeed				// 대쉬 속도
    {
        get { return fDashSpeed; }
        set { fDashSpeed = value / 100f; }
    }

    [XmlAttribute("Attack")]
    public int Attack;				// 펫 레벨 1 기준 공격력
    [XmlAttribute("Defence")]
    public int Defence;				// 펫 레벨 1 기준 방어력
    [XmlAttribute("HP")]
    public int HP;					// 펫 레벨 1 기준 체력

    [XmlAttribute("EnchantRate")]
    public int EnchantRate;			// 주는 공격 속성 데미지 추가 증가률
    /// <summary>
    /// Backing store for BaseAttackID_1 and BaseAttackID_2. XmlIgnore keeps the array out of the
    /// XML, and its length of 2 must match the count of numbered properties or the setters throw
    /// IndexOutOfRangeException.
    /// </summary>
    [XmlIgnore]
    public int[] BaseAttackID = new int[2];	// 일반 공격 설정 스킬 ID
    /// <summary>
    /// Numbered attributes write into BaseAttackID so code can index the IDs while the XML keeps
    /// flat columns.
    /// </summary>
    [XmlAttribute("BaseAttackID_1")]
    public int BaseAttackID_1                   // 일반 공격 설정 스킬 ID
    {
        get { return BaseAttackID[0]; }
        set { BaseAttackID[0] = value; }
    }
    [XmlAttribute("BaseAttackID_2")]
    public int BaseAttackID_2                   // 일반 공격 설정 스킬 ID
    {
        get { return BaseAttackID[1]; }
        set { BaseAttackID[1] = value; }
    }
    [XmlAttribute("BaseAttackRate")]
    public int BaseAttackRate;		// 일반 공격 추가 타격치 증가율
    [XmlAttribute("SkillCount")]
    public int SkillCount;			// 현재 사용할 수 있는 스킬 슬롯 개수
    /// <summary>
    /// Backing store for SkillID_1 to SkillID_4. Its length of 4 is the upper bound on skill slots,
    /// whatever SkillCount says.
    /// </summary>
    [XmlIgnore]
    public int[] SkillID = new int[4];			// 스킬슬롯별 현재 장착 가능한 스킬 ID
    [XmlAttribute("SkillID_1")]
    public int SkillID_1			            // 스킬슬롯별 현재 장착 가능한 스킬 ID
    {
        get { return SkillID[0]; }
        set { SkillID[0] = value; }
    }
    [XmlAttribute("SkillID_2")]
    public int SkillID_2			            // 스킬슬롯별 현재 장착 가능한 스킬 ID
    {
        get { return SkillID[1]; }
        set { SkillID[1] = value; }
    }
    [XmlAttribute("SkillID_3")]
    public int SkillID_3			            // 스킬슬롯별 현재 장착 가능한 스킬 ID
    {
        get { return SkillID[2]; }
        set { SkillID[2] = value; }
    }
    [XmlAttribute("SkillID_4")]
    public int SkillID_4			            // 스킬슬롯별 현재 장착 가능한 스킬 ID
    {
        get { return SkillID[3]; }
        set { SkillID[3] = value; }
    }
    /// <summary>
    /// There are five skill names against four SkillID slots, so a name's index does not map one to
    /// one to a SkillID index.
    /// </summary>
    [XmlAttribute("SkillName_1")]
    public string SkillName_1			    // 스킬 1 명 (대쉬 공격)
       = string.Empty;
    [XmlAttribute("SkillName_2")]
    public string SkillName_2			    // 스킬 2 명 (장판도트)
        = string.Empty;
    [XmlAttribute("SkillName_3")]
    public string SkillName_3				// 스킬 3 명 (장판스턴)
        = string.Empty;
    [XmlAttribute("SkillName_4")]
    public string SkillName_4				// 스킬 4 명 (타격도트)
        = string.Empty;
    [XmlAttribute("SkillName_5")]
    public string SkillName_5               // 스킬 5 명 (타격스턴)
        = string.Empty;
    [XmlAttribute("SkillGCooltime")]
    public int SkillGCooltime;		// 스킬 공통 쿨타임

    [XmlAttribute("IconID")]
    public string IconID                    // 펫 아이콘 ID
        = string.Empty;
    [XmlAttribute("Tooltip")]
    public string Tooltip                   // 펫 툴팁
        = string.Empty;

    
    [XmlAttribute("RandomDamageRate")]
    public int RandomDamageRate;	// 데미지 간 랜덤 구간 증가율
    [XmlAttribute("CriticalRate")]
    public int CriticalRate;		// 크리티컬 발동 확률
    [XmlAttribute("CriticalDamage")]
    public int CriticalDamage;		// 크리티컬 발동시 추가 공격력(% 비율로 증가)

    [XmlAttribute("DamageSound")]
    public string DamageSound		        // 피격시 타격음
        = string.Empty;

    [XmlAttribute("StiffTime")]
    public int StiffTime;			// 스킬 1타당 경직시간
    [XmlAttribute("ResponTime")]
    public int ResponTime;			// 부활 대기 시간
    [XmlAttribute("MaxUpgrade")]
    public int MaxUpgrade;			// 펫 최대 강화 수치
    [XmlAttribute("SellItem")]
    public int SellItem;			// 판매 아이템 ID
    [XmlAttribute("SellItemCount")]
    public int SellItemCount;		// 판매 아이템 수량

    [XmlAttribute("FxScale")]
    public int FxScale;				// 펫 FX 스케일

    [XmlAttribute("IsCollision")]
    public int IsCollision;			// 몬스터 / 펫쪽에서 충돌 무시?
    [XmlAttribute("ColliderSize")]
    public int ColliderSize;		// 펫의 Collider 사이즈

    /// <summary>
    /// Attribute text must match a GetWayEnum member name, or XmlSerializer fails to read the whole
    /// table.
    /// </summary>
    [XmlAttribute("GetWay")]
    public CommonInfoUI.GetWayEnum GetWay;              // 펫 획득 방식
    [XmlAttribute("Title")]
    public string Title = string.Empty;		        // 제목
    [XmlAttribute("AttributeID")]
    public int AttributeID;			// 속성 아이디
}
