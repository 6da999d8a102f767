/*
 * Loads ChallengeModeTable XML into ChallengeModeData rows through ChallengeModeList, which
 * forwards to the base DataList. Each row keeps its list-valued columns as raw comma-separated
 * strings: reward icons, open weeks, and normal, hard and hell stage group IDs. Matching read-only
 * properties split these strings on demand into arrays and store them in private fields. Each read
 * overwrites its field, so every access reparses the current string and returns a fresh array.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("ChallengeModeTable")]
public class ChallengeModeTable : Table<ChallengeModeData>
{
    [XmlArray("ChallengeModes"), XmlArrayItem("ChallengeMode")]
    public ChallengeModeData[] ChallengeModeList { get { return DataList; } set { DataList = value; } }
}

//------------------------------------
// ChallengeMode(표 -> 클래스)
//------------------------------------
public class ChallengeModeData : BaseProperty
{
    [XmlAttribute("SceneName")]
    public string SceneName = null;
    [XmlAttribute("Description")]
    public string Description = null;

    [XmlAttribute("RewardIcon")]
    public string RewardIcon = null;
    /// <summary>
    /// Refilled by RewardIconList on every get; the stored value is never read before being
    /// replaced.
    /// </summary>
    [XmlIgnore]
    private string[] _rewardIcon_list = null;
    [XmlAttribute("RewardDescription")]
    public string RewardDescription = null;
    [XmlAttribute("OpenWeek")]
    public string OpenWeek = null;
    [XmlIgnore]
    private int[] _openweek_list = null;

    [XmlAttribute("OpenTime")]
    public int OpenTime = 0;
    [XmlAttribute("KeepTime")]
    public int KeepTime = 0;

    [XmlAttribute("NormalStageGroupID")]
    public string NormalStageGroupID = null;
    [XmlIgnore]
    private int[] _NormalStageGroupIDList = null;
    [XmlAttribute("HardStageGroupID")]
    public string HardStageGroupID = null;
    [XmlIgnore]
    private int[] _HardStageGroupIDList = null;
    [XmlAttribute("HellStageGroupID")]
    public string HellStageGroupID = null;
    [XmlIgnore]
    private int[] _HellStageGroupIDList = null;

    /// <summary>
    /// Copies each comma-separated piece as is, without trimming, so "a, b" yields "a" and " b";
    /// RewardIcon must be non-null before reading.
    /// </summary>
    public string[] RewardIconList
    {
        get
        {
            string[] tempV = RewardIcon.Split(",".ToCharArray());
            if (tempV != null && tempV.Length > 0)
            {
                _rewardIcon_list = new string[tempV.Length];
                for (int i = 0; i < tempV.Length; i++)
                {
                    _rewardIcon_list[i] = tempV[i];
                }
            }

            return _rewardIcon_list;
        }
    }

    /// <summary>
    /// A piece that is not a number becomes 0, e.g. "1,3,x" gives [1, 3, 0].
    /// </summary>
    public int[] OpenWeekList
    {
        get
        {
            string[] tempV = OpenWeek.Split(",".ToCharArray());
            if (tempV != null && tempV.Length > 0)
            {
                _openweek_list = new int[tempV.Length];
                for (int i = 0; i < tempV.Length; i++)
                {
                    int.TryParse(tempV[i], out _openweek_list[i]);
                }
            }

            return _openweek_list;
        }
    }

    /// <summary>
    /// Each read returns a newly allocated array, so an array a caller already holds is not changed
    /// by later reads; an empty string splits to one empty piece and yields [0].
    /// </summary>
    public int[] NormalStageGroupIDList
    {
        get
        {
            string[] tempV = NormalStageGroupID.Split(",".ToCharArray());
            if (tempV != null && tempV.Length > 0)
            {
                _NormalStageGroupIDList = new int[tempV.Length];
                for (int i = 0; i < tempV.Length; i++)
                {
                    int.TryParse(tempV[i], out _NormalStageGroupIDList[i]);
                }
            }

            return _NormalStageGroupIDList;
        }
    }

    /// <summary>
    /// Same split-and-parse as NormalStageGroupIDList, applied to HardStageGroupID.
    /// </summary>
    public int[] HardStageGroupIDList
    {
        get
        {
            string[] tempV = HardStageGroupID.Split(",".ToCharArray());
            if (tempV != null && tempV.Length > 0)
            {
                _HardStageGroupIDList = new int[tempV.Length];
                for (int i = 0; i < tempV.Length; i++)
                {
                    int.TryParse(tempV[i], out _HardStageGroupIDList[i]);
                }
            }

            return _HardStageGroupIDList;
        }
    }

    /// <summary>
    /// Same split-and-parse again, applied to HellStageGroupID.
    /// </summary>
    public int[] HellStageGroupIDList
    {
        get
        {
            string[] tempV = HellStageGroupID.Split(",".ToCharArray());
            if (tempV != null && tempV.Length > 0)
            {
                _HellStageGroupIDList = new int[tempV.Length];
                for (int i = 0; i < tempV.Length; i++)
                {
                    int.TryParse(tempV[i], out _HellStageGroupIDList[i]);
                }
            }

            return _HellStageGroupIDList;
        }
    }

}
