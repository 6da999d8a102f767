using System.Xml.Serialization;
using System.Xml;
using UnityEngine;

//------------------------------------
// DungeonMode(표 -> 클래스)
//------------------------------------
[XmlRoot("DungeonModeTable")]
public class DungeonModeTable : Table<DungeonModeTableData>
{
    [XmlArray("DungeonModes"), XmlArrayItem("DungeonMode")]
    public DungeonModeTableData[] DungeonModeData
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

//------------------------------------
// DungeonMode(표 -> 클래스)
//------------------------------------
public class DungeonModeTableData : BaseProperty
{
    [XmlAttribute("Tab_Type")]
    public int Tab_Type = 0;

    [XmlAttribute("SceneName")]
    public string SceneName = null;

    [XmlAttribute("Play_Time")]
    public int Play_Time = 0;

    [XmlAttribute("QuestMonsterTableCode")]
    public int QuestMonsterTableCode = 0;

    [XmlAttribute("BossMob_ID")]
    public int BossMob_ID = 0;

    [XmlAttribute("Mob_ID")]
    public string Mob_ID = null;
    
    [XmlAttribute("Enemy_AttributeID")]
    public int Enemy_AttributeID = 0;

    [XmlAttribute("Recommend_AttributeID")]
    public int Recommend_AttributeID = 0;
    [XmlAttribute("Image_Name")]
    public string Image_Name = null;
    [XmlAttribute("BGM")]
    public string BGM = null;
    [XmlAttribute("BossAppearDialogue")]
    public string BossAppearDialogue = null;

    [XmlAttribute("Next_ID")]
    public int Next_ID = 0;

    [XmlAttribute("Group_ID")]
    public int Group_ID = 0;

    /// <summary>
    /// Item = 스테이지 첫클리어시 아이템 지급
    /// 던전 시즌타입
    /// 스토리 :  0,
    /// 데일리 : 10,
    /// 주간 : 20,
    /// 시즌 : 30
    /// 무한 : 100
    /// </summary>
    [XmlAttribute("Season_Type")]
    public int Season_Type = 0;
    /// <summary>
    /// 무한던전은 결과창이 보여질때 까지 시간을 체크한다
    /// 다른던전은 스테이지 시작시 시간 체크 시작,끝날때 결과창이 안나올수도 있음
    /// </summary>
    [XmlAttribute("Season_Time")]
    public int Season_Time = 0;

    /// <summary>
    /// 1 : 일일 초기화
    /// 2 : 주간 초기화
    /// 3 : 월간 초기화
    ///     0 : 초기화 안함
    /// </summary>
    [XmlAttribute("Acivity_ResetType")]
    public int Acivity_ResetType = 0;
    /// <summary>
    /// 1 : 일일 초기화
    /// 2 : 주간 초기화
    /// 3 : 월간 초기화
    /// </summary>
    [XmlAttribute("Reward_ResetType")]
    public int Reward_ResetType = 0;
    /// <summary>
    /// 해당 던전 시즌 시작 일자
    /// 주간 시즘1
    /// 주간 시즌2
    /// 주간 시즌3
    /// 월간 시즌1
    /// 월간 시즌2
    /// 월간 시즌3
    /// </summary>
    [XmlAttribute("SeasonStart_Day")]
    public int SeasonStart_Day = 0;
    /// <summary>
    /// 해당 던전 시즌 종료 일자
    /// </summary>
    [XmlAttribute("SeasonEnd_Day")]
    public int SeasonEnd_Day = 0;

    [XmlAttribute("BossAppearStart_Time")]
    public int BossAppearStart_Time = 0;
    [XmlAttribute("BossAppearEnd_Time")]
    public int BossAppearEnd_Time = 0;
    [XmlAttribute("BossStayStart_Time")]
    public int BossStayStart_Time = 0;
    [XmlAttribute("BossStayEnd_Time")]
    public int BossStayEnd_Time = 0;

    [XmlAttribute("BossScript")]
    public string BossScript = null;

    private int[] _mobList = null;
    /// <summary>
    /// The list is parsed once and then cached, unlike the ChallengeLevelData version. Changes to
    /// Mob_ID made afterwards are not reflected.
    /// </summary>
    public int[] mobList
    {
        get
        {
            if (_mobList == null)
            {
                // int.Parse throws on an empty or non-numeric entry, so "1,,2" or an empty Mob_ID
                // fails here instead of yielding 0.
                string[] split_mobList = Mob_ID.Split(",".ToCharArray());
                if (split_mobList != null && split_mobList.Length > 0)
                {
                    _mobList = new int[split_mobList.Length];
                    for (int i = 0; i < split_mobList.Length; i++)
                        _mobList[i] = int.Parse(split_mobList[i]);
                }
            }

            return _mobList;
        }
    }

}
