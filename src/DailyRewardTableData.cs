using System.Xml.Serialization;

/// <summary>
/// Kr : 일일 보상 테이블 클래스
/// </summary>
[XmlRoot("DailyRewardTable")]
public class DailyRewardTable : Table<DailyRewardTableData>
{
    /// <summary>
    /// Element names are &lt;DailyRewards&gt;&lt;DailyReward/&gt;.
    /// </summary>
    [XmlArray("DailyRewards")]
    [XmlArrayItem("DailyReward")]
    public DailyRewardTableData[] DailyRewardList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// Grade is kept as a string, not an int, and has no default, so it is null when the attribute is
/// missing.
/// </summary>
public class DailyRewardTableData : BaseProperty
{
    //Kr : 보상 단계
    [XmlAttribute("Grade")]
    public string Grade;            
    /// <summary>
    /// Kr : 월정기권 구별값
    /// </summary>
    [XmlAttribute("Monthly")]
    public int Monthly;            
    //Kr : 로그인 횟수
    [XmlAttribute("LoginCount")]
    public int LoginCount;          
    //Kr : 누적보상 구분값
    [XmlAttribute("AccrueLoginStep")]
    public int AccrueLoginStep;     
    //Kr : 누적보상 필요 로그인 횟수
    [XmlAttribute("AccrueNeedCount")]
    public int AccrueNeedCount;     
    //Kr : 아이템 ID
    [XmlAttribute("ItemID")]
    public int ItemID;              
    //Kr : 아이템 수량
    [XmlAttribute("ItemCount")]
    public int ItemCount;           
    /// <summary>
    /// Kr : 지급 영웅 코드
    /// </summary>
    [XmlAttribute("HeroID")]
    public int HeroID;
    /// <summary>
    /// Kr : 지급 펫 코드
    /// </summary>
    [XmlAttribute("PetID")]
    public int PetID;
    /// <summary>
    /// Kr : 사용처 표시 (1 에메랄드, 2 영웅알)
    /// </summary>
    [XmlAttribute("UseData")]
    public int UseData;
    //Kr : 영웅 아이콘 이미지
    [XmlAttribute("Main_IconID")]
    public string Main_IconID = string.Empty;
    //Kr : 배경 이미지
    [XmlAttribute("BG_ImgID")]
    public string BG_ImgID = string.Empty;
}
