/*
 * Loads the ChallengeLevelTable XML into ChallengeLevelData rows held in the base table's
 * DataList, and offers static lookups that filter the shared m_table by GroupID. One lookup also
 * drops rows whose SecretActivityItem_ID is not 0. Each row exposes its three reward item/count
 * attribute pairs as slots of two fixed three-element arrays. It also parses its comma-separated
 * Mob_ID text into ints each time MobList is read.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

[XmlRoot("ChallengeLevelTable")]
public class ChallengeLevelTable : Table<ChallengeLevelData>
{
    /// <summary>
    /// Only forwards to the base DataList, so deserializing the ChallengeLevels array fills the
    /// table's data directly.
    /// </summary>
    [XmlArray("ChallengeLevels"), XmlArrayItem("ChallengeLevel")]
    public ChallengeLevelData[] EventLinkList
    {
        get
        {
            return DataList;
        }
        set
        {
            DataList = value;
        }
    }

    /// <summary>
    /// Returns a new list of the group's rows whose SecretActivityItem_ID is 0, empty if none
    /// match; e.g. rows (group 2, secret 0) and (group 2, secret 501) yield only the first.
    /// </summary>
    public static List<ChallengeLevelData> GetModeGroupListWithoutSecretTower(int _groupID)
    {
        List<ChallengeLevelData> tlist = new List<ChallengeLevelData>();
        tlist = m_table.FindAll(delegate (ChallengeLevelData val) { return val.GroupID == _groupID && val.SecretActivityItem_ID.Equals(0); });

        return tlist;
    }

    /// <summary>
    /// Same GroupID filter without the secret-item test, so rows with a SecretActivityItem_ID are
    /// included.
    /// </summary>
    public static List<ChallengeLevelData> GetModeGroupList(int _groupID)
    {
        List<ChallengeLevelData> tlist = new List<ChallengeLevelData>();
        tlist = m_table.FindAll(delegate (ChallengeLevelData val) { return val.GroupID == _groupID; });

        return tlist;
    }
}

//------------------------------------
// ChallengeLevel(표 -> 클래스)
//------------------------------------
public class ChallengeLevelData : BaseProperty
{
    [XmlAttribute("GroupID")]
    public int GroupID = 0;

    [XmlAttribute("ChallengeLevel")]
    public int ChallengeLevel = 0;

    [XmlAttribute("SceneName")]
    public string SceneName = null;

    [XmlAttribute("ActivityItem_ID")]
    public int ActivityItem_ID = 0;
    [XmlAttribute("ActivityItem_Count")]
    public int ActivityItem_Count = 0;
    [XmlAttribute("SecretActivityItem_ID")]
    public int SecretActivityItem_ID = 0;
    [XmlAttribute("SecretActivityItem_Count")]
    public int SecretActivityItem_Count = 0;

    /// <summary>
    /// Reward attributes N = 1..3 read and write index N-1 of Reward_Items and Reward_Counts; the
    /// field initializers create both arrays in the constructor, before the serializer assigns any
    /// attribute.
    /// </summary>
    [XmlAttribute("Reward1_Item")]
    public int Reward1_Item
    {
        get { return Reward_Items[0]; }
        set { Reward_Items[0] = value; }
    }
    [XmlAttribute("Reward1_Count")]
    public int Reward1_Count
    {
        get { return Reward_Counts[0]; }
        set { Reward_Counts[0] = value; }
    }
    [XmlAttribute("Reward2_Item")]
    public int Reward2_Item
    {
        get { return Reward_Items[1]; }
        set { Reward_Items[1] = value; }
    }
    [XmlAttribute("Reward2_Count")]
    public int Reward2_Count
    {
        get { return Reward_Counts[1]; }
        set { Reward_Counts[1] = value; }
    }
    [XmlAttribute("Reward3_Item")]
    public int Reward3_Item
    {
        get { return Reward_Items[2]; }
        set { Reward_Items[2] = value; }
    }
    [XmlAttribute("Reward3_Count")]
    public int Reward3_Count
    {
        get { return Reward_Counts[2]; }
        set { Reward_Counts[2] = value; }
    }
    /// <summary>
    /// Fixed at three slots, one per RewardN attribute pair, and kept out of the XML so only the
    /// numbered attributes carry the values.
    /// </summary>
    [XmlIgnore]
    public int[] Reward_Items = new int[3];     // 해당 스테이지 보상
    [XmlIgnore]
    public int[] Reward_Counts = new int[3];     // 해당 스테이지 보상

    [XmlAttribute("ClearLimitTime")]
    public int ClearLimitTime = 0;

    [XmlAttribute("QuestMonsterTableCode")]
    public int QuestMonsterTableCode = 0;
    [XmlAttribute("BossMob_ID")]
    public int BossMob_ID = 0;

    [XmlAttribute("Mob_ID")]
    public string Mob_ID = null;

    [XmlIgnore]
    private int[] _mob_list = null;
    /// <summary>
    /// Rebuilt on every read: splits Mob_ID at commas into a new array that replaces the previous
    /// one, so Mob_ID must be set before this is read.
    /// </summary>
    public int[] MobList
    {
        get
        {
            string[] tempV = Mob_ID.Split(",".ToCharArray());
            if (tempV != null && tempV.Length > 0)
            {
                _mob_list = new int[tempV.Length];
                for (int i = 0; i < tempV.Length; i++)
                {
                    // TryParse leaves 0 in a slot it cannot parse, e.g. "101,abc,103" gives [101,
                    // 0, 103].
                    int.TryParse(tempV[i], out _mob_list[i]);
                }
            }

            return _mob_list;
        }
    }

    [XmlAttribute("Enemy_AttributeID")]
    public int Enemy_AttributeID = 0;
    [XmlAttribute("Next_ChallengeLevelID")]
    public int Next_ChallengeLevelID = 0;
    [XmlAttribute("BGM")]
    public string BGM = null;
    [XmlAttribute("BossAppearDialogue")]
    public string BossAppearDialogue = null;
}
