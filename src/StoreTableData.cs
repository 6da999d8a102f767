using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Kr : 상점 테이블 클래스
/// </summary>
[XmlRoot("StoreTable")]
public class StoreTable : Table<StoreTableData>
{
    /// <summary>
    /// Element names are &lt;Stores&gt;&lt;Store/&gt;.
    /// </summary>
    [XmlArray("Stores")]
    [XmlArrayItem("Store")]
    public StoreTableData[] StoreList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class StoreTableData : BaseProperty
{
    /// <summary>
    /// The getter picks the name by Application.systemLanguage, and any language not listed falls
    /// back to the Korean subName. The setter is only used by XML load, which always writes
    /// subName.
    /// </summary>
    [XmlAttribute("SubName")]
    public string SubName
    {
        get
        {
            // SystemLanguage.Chinese, ChineseSimplified and ChineseTraditional all return the
            // Chinese name.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    {
                        return subName;
                    }
                case SystemLanguage.English:
                    {
                        return subEnglishName;
                    }
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    {
                        return subChineseName;
                    }
                case SystemLanguage.Japanese:
                    {
                        return subJapaneseName;
                    }
                default:
                    {
                        return subName;
                    }
            }
        }
        set
        {
            subName = value;
            // The hash is taken from the Korean text at load. string.GetHashCode is not stable
            // across runtimes, so use it only within one session and never persist it. Assigning
            // null here throws a NullReferenceException.
            subNameHashCode = subName.GetHashCode();
        }
    }
    /// <summary>
    /// 상품명 해시코드
    /// </summary>
    public int subNameHashCode;
    /// <summary>
    /// subName is ignored by XML and filled only through SubName. The three other name fields have
    /// no XmlIgnore and are public, so XmlSerializer also treats them as elements named after the
    /// fields.
    /// </summary>
    [XmlIgnore]
    public string subName = string.Empty;
    public string subEnglishName = string.Empty;
    public string subJapaneseName = string.Empty;
    public string subChineseName = string.Empty;
    /// <summary>
    /// Setting an empty SubEnglishName makes SubName return empty on English systems, because it
    /// does not fall back to Korean.
    /// </summary>
    [XmlAttribute("SubEnglishName")]
    public string SubEnglishName
    {
        get
        {
            return subEnglishName;
        }
        set
        {
            subEnglishName = value;
        }
    }
    [XmlAttribute("SubJapaneseName")]
    public string SubJapaneseName
    {
        get
        {
            return subJapaneseName;
        }
        set
        {
            subJapaneseName = value;
        }
    }
    [XmlAttribute("SubChineseName")]
    public string SubChineseName
    {
        get
        {
            return subChineseName;
        }
        set
        {
            subChineseName = value;
        }
    }
    //Kr : 판매 구입 확인
    [XmlAttribute("SellCheck")]
    public int SellCheck;          

    //Kr : 유료 & 무료 상점 종류
    [XmlAttribute("Tap")]
    public int Tap;                 
    //Kr : 상점 높이값
    [XmlAttribute("Position")]
    public int Position;            
    //Kr : 상품 종류 타입
    [XmlAttribute("SellType")]
    public int SellType;           
    //Kr : 보상을 획득하지 해당 상품 가격 변동
    [XmlAttribute("StateType")]
    public int StateType;          
    //Kr : 일일 데이터 상점 상품 등장 시작 기간
    [XmlAttribute("StartPeriod")]
    public int StartPeriod;         
    //Kr : 상품 오픈 타입
    [XmlAttribute("OpenType")]
    public int OpenType;            
    //Kr : 해당 상품 오픈 타입 비고란
    [XmlAttribute("OpenTypeNote")]
    public int OpenTypeNote;        
    //Kr : 일일 데이타 상점에 상품이 유지될 기간
    [XmlAttribute("LimitPeriod")]
    public int LimitPeriod;        
    //Kr : 구입 제한 타입
    [XmlAttribute("BuyType")]
    public int BuyType;             
    //Kr : 구입 제한 횟수
    [XmlAttribute("BuyCount")]
    public int BuyCount;            
    //Kr : 추가 구입 제한 횟수
    [XmlAttribute("BonusCount")]
    public int BonusCount;          
    /// <summary>
    /// Kr : 재료 지급 구별
    /// </summary>
    [XmlAttribute("GiveType")]
    public int GiveType;
    /// <summary>
    /// Kr : 뽑기 타입
    /// </summary>
    [XmlAttribute("PluckType")]
    public int PluckType;
    //Kr : 상품 가격
    [XmlAttribute("PriceItemID")]
    public int priceItemID;
    //Kr : 상품 가격 수량
    [XmlAttribute("PriceItemCount")]
    public int priceItemCount;      
    /// <summary>
    /// Kr : 원화 가격
    /// </summary>
    [XmlAttribute("CashWon")]
    public int CashWon;
    //Kr : 달러 가격
    [XmlAttribute("CashDollar")]
    public float CashDollar;        
    //Kr : 하루 재료 수급 횟수
    [XmlAttribute("SaleCount")]
    public int SaleCount;           
    //Kr : 연속 뽑기
    [XmlAttribute("ContinuePluckCount")]
    public int ContinuePluckCount;  
    //Kr : 결제창 팝업 구별
    [XmlAttribute("UseDetailTip")]
    public int UseDetailTip;        
    //Kr : 기대 효과 (이펙트 타입)
    [XmlAttribute("EffectType")]
    public int EffectType;          
    //Kr : 이벤트 타입
    [XmlAttribute("EventType")]
    public int EventType;
    //Kr : 판매 상품
    [XmlIgnore]
    public int[] SellItemID = new int[6];         
    /// <summary>
    /// Numbered SellItemID attributes fill the six-slot array, and a slot whose column is missing
    /// stays 0.
    /// </summary>
    [XmlAttribute("SellItemID_1")]
    //Kr : 해당 상품 디자인
    public int SellItemID_1   
    {
        get { return SellItemID[0]; }
        set { SellItemID[0] = value; }
    }
    [XmlAttribute("SellItemID_2")]
    //Kr : 해당 상품 디자인
    public int SellItemID_2    
    {
        get { return SellItemID[1]; }
        set { SellItemID[1] = value; }
    }
    [XmlAttribute("SellItemID_3")]
    //Kr : 해당 상품 디자인
    public int SellItemID_3   
    {
        get { return SellItemID[2]; }
        set { SellItemID[2] = value; }
    }
    [XmlAttribute("SellItemID_4")]
    //Kr : 해당 상품 디자인
    public int SellItemID_4    
    {
        get { return SellItemID[3]; }
        set { SellItemID[3] = value; }
    }
    [XmlAttribute("SellItemID_5")]
    //Kr : 해당 상품 디자인
    public int SellItemID_5   
    {
        get { return SellItemID[4]; }
        set { SellItemID[4] = value; }
    }
    [XmlAttribute("SellItemID_6")]
    //Kr : 해당 상품 디자인
    public int SellItemID_6   
    {
        get { return SellItemID[5]; }
        set { SellItemID[5] = value; }
    }
    /// <summary>
    /// Six count slots line up by index with SellItemID, so SellItemCount[i] is the quantity for
    /// SellItemID[i].
    /// </summary>
    [XmlIgnore]
    public int[] SellItemCount = new int[6];   
    [XmlAttribute("SellItemCount_1")]
    //Kr : 상품 판매 수량
    public int SellItemCount_1
    {
        get { return SellItemCount[0]; }
        set { SellItemCount[0] = value; }
    }
    [XmlAttribute("SellItemCount_2")]
    //Kr : 상품 판매 수량
    public int SellItemCount_2 
    {
        get { return SellItemCount[1]; }
        set { SellItemCount[1] = value; }
    }
    [XmlAttribute("SellItemCount_3")]
    //Kr : 상품 판매 수량
    public int SellItemCount_3
    {
        get { return SellItemCount[2]; }
        set { SellItemCount[2] = value; }
    }
    [XmlAttribute("SellItemCount_4")]
    //Kr : 상품 판매 수량
    public int SellItemCount_4 
    {
        get { return SellItemCount[3]; }
        set { SellItemCount[3] = value; }
    }
    [XmlAttribute("SellItemCount_5")]
    //Kr : 상품 판매 수량
    public int SellItemCount_5
    {
        get { return SellItemCount[4]; }
        set { SellItemCount[4] = value; }
    }
    [XmlAttribute("SellItemCount_6")]
    //Kr : 상품 판매 수량
    public int SellItemCount_6 
    {
        get { return SellItemCount[5]; }
        set { SellItemCount[5] = value; }
    }
    //Kr : 재화 이미지 호출 (이미지 ID)
    [XmlAttribute("PriceItemIcon")]
    public string PriceItemIcon = string.Empty;         
    //Kr : 재화 이미지 호출 (이미지 ID)
    [XmlAttribute("IOSPriceItemIcon")]
    public string IOSPriceItemIcon = string.Empty;      
    //Kr : 상품 이미지 (스프라이트)
    [XmlAttribute("SellItemIcon")]
    public string SellItemIcon = string.Empty;          
    //Kr : 상품 이미지 (데코)
    [XmlAttribute("SellItemIcon_2")]
    public string SellItemIcon_2 = string.Empty;        
    //Kr : 상품 이미지 (데코2)
    [XmlAttribute("SellItemIcon_3")]
    public string SellItemIcon_3 = string.Empty;        
    //Kr : 증강 뱃지 이미지
    [XmlAttribute("AddIcon")]
    public string AddIcon = string.Empty;               
    //Kr : 결재창 팝업 상세 표시 문자열 ID
    [XmlAttribute("DetailTip")]
    public string DetailTip = string.Empty;             
    /// <summary>
    /// Nx : 설명 ID
    /// </summary>
    [XmlAttribute("ToolTip")]
    public string ToolTip = string.Empty;
    //Kr : 작동 비고 언어 텍스트
    [XmlAttribute("ToolTip_1")]
    public string ToolTip_1 = string.Empty;
    //Kr : 화폐 재료 상품 상점으로 이동할 때 필요한 IAP ID, GPLAY
    [XmlAttribute("GoogleID")]
    public string GoogleID;
    /// <summary>
    /// Kr : 화폐 재료 상품 상점으로 이동할 때 필요한 IAP ID, GPLAY 최초 등장
    /// </summary>
    [XmlAttribute("GoogleFirstID")]
    public string GoogleFirstID;
    //Kr : 화폐 재료 상품 상점으로 이동할 때 필요한 IAP ID, APPSTORE
    [XmlAttribute("IosID")]
    public string IosID;
    /// <summary>
    /// Kr : 화폐 재료 상품 상점으로 이동할 때 필요한 IAP ID, APPSTORE 최초 등장
    /// </summary>
    [XmlAttribute("IosFirstID")]
    public string IosFirstID;
    //Kr : 붙박이 상점 여부
    [XmlAttribute("DeleteCheck")]
    public int DeleteCheck;        
    //Kr : 상품 판매 순서 구분값
    [XmlAttribute("AppearOrder")]
    public int AppearOrder;        
    //Kr : 상품 그룹
    [XmlAttribute("ItemGroup")]
    public int ItemGroup;          
    /// <summary>
    /// Kr : 표시 첫 뽑기 상품 묶음 ( Tap : 3 아이템 획득 전용 )
    /// </summary>
    [XmlAttribute("FirstTimeGroup")]
    public int FirstTimeGroup;         
    //Kr : 일일대신상품 타입, 1 데이타 키 2 레벨(숫자도출필요)
    [XmlAttribute("FirstTimeType")]
    public int FirstTimeType;          
    //Kr : 일일대신상품 등장 시작 기간
    [XmlAttribute("FirstTimeStartPeriod")]
    public int FirstTimeStartPeriod;   
    //Kr : 일일대신상품 유지될 기간
    [XmlAttribute("FirstTimeLimitPeriod")]
    public int FirstTimeLimitPeriod;   
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemID_1")]
    public int FirstTimeItemID_1;          
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemID_2")]
    public int FirstTimeItemID_2;          
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemID_3")]
    public int FirstTimeItemID_3;          
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemID_4")]
    public int FirstTimeItemID_4;          
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemID_5")]
    public int FirstTimeItemID_5;          
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemID_6")]
    public int FirstTimeItemID_6;          
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemID_7")]
    public int FirstTimeItemID_7;          
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemIDCount_1")]
    public int FirstTimeItemIDCount_1;     
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemIDCount_2")]
    public int FirstTimeItemIDCount_2;     
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemIDCount_3")]
    public int FirstTimeItemIDCount_3;     
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemIDCount_4")]
    public int FirstTimeItemIDCount_4;     
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemIDCount_5")]
    public int FirstTimeItemIDCount_5;     
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemIDCount_6")]
    public int FirstTimeItemIDCount_6;     
    //Kr : 제공 지급 아이템 고유 id 설정값
    [XmlAttribute("FirstTimeItemIDCount_7")]
    public int FirstTimeItemIDCount_7;     
    //Kr : 제공 지급 기능 설정값
    [XmlAttribute("FolderType")]
    public int FolderType;                 
    //Kr : 제공 지급 기능 설정값, 카테고리를 선택할 경우 표시될 하위 항목, 2 하위 항목1, 3 하위 항목2
    [XmlAttribute("FolderType_2")]
    public int FolderType_2;               
    //Kr : 제공 지급 기능 설정값, 카테고리를 선택할 경우 표시될 하위 항목, 2 하위 항목1, 3 하위 항목2
    [XmlAttribute("FolderType_3")]
    public int FolderType_3;               
    //Kr : 데일리 상품의 보상 획득 주기
    [XmlAttribute("CoolTime")]
    public int CoolTime;                   
    //Kr : 상품 배너 런칭 스위치
    [XmlAttribute("DirectionType")]
    public int DirectionType;              
}
