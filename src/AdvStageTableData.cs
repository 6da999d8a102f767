/*
 * Holds one adventure stage row read from XML attributes. Most attributes bind directly to public
 * fields. The four comma-separated list attributes go through string properties instead: each
 * setter keeps the raw text in a private field and parses it into an int array marked XmlIgnore.
 * Code reading the lists uses the arrays, while the string getters hand back the original text for
 * serialization.
 */
using System.Xml.Serialization;

public class AdvStageTableData : BaseProperty
{
	[XmlAttribute("AreaType")]
	public int AreaType;
	[XmlAttribute( "DifficultyGrade" )]
	public int DifficultyGrade;
	[XmlAttribute( "StageNum" )]
	public int StageNum;
	[XmlAttribute( "StageStep" )]
	public int StageStep;
	[XmlAttribute( "QuestMonsterTableCode" )]
	public int QuestMonsterTableCode;
	[XmlAttribute( "StageAttribute" )]
	public int StageAttribute;
	[XmlAttribute( "MonsterInfo_Boss" )]
	public int MonsterInfo_Boss;
	[XmlAttribute( "StartCam" )]
	public int StartCam;
	/// <summary>
	/// Filled only by the MonsterInfo setter, so it stays null if the attribute is absent from the
	/// row.
	/// </summary>
	[XmlIgnore]
	public int[] _MonsterInfo;
	/// <summary>
	/// Raw MonsterInfo text; it is private, so the serializer reaches it only through the
	/// MonsterInfo property.
	/// </summary>
	string _temp;
	[XmlIgnore]
	public int[] _RewardInfo_Hero;
	string _temp2;
	[XmlIgnore]
	public int[] _RewardInfo_EquipItem;
	string _temp3;
	[XmlIgnore]
	public int[] _RewardInfo_Item;
	string _temp4;
	[XmlAttribute( "GetClearPoint" )]
	public int GetClearPoint;
	[XmlAttribute( "ClearTime_GetPoint1" )]
	public int ClearTime_GetPoint1;
	[XmlAttribute( "ClearTime_GetPoint2" )]
	public int ClearTime_GetPoint2;
	[XmlAttribute( "ClearTime_GetPoint3" )]
	public int ClearTime_GetPoint3;
	[XmlAttribute( "StageName" )]
	public string StageName = string.Empty;
	[XmlAttribute( "SceneName" )]
	public string SceneName = string.Empty;
	[XmlAttribute( "Step1BGM" )]
	public string Step1BGM = string.Empty;
	[XmlAttribute( "Step2BGM" )]
	public string Step2BGM = string.Empty;
	[XmlAttribute( "Step3BGM" )]
	public string Step3BGM = string.Empty;
	[XmlAttribute( "BossBGM" )]
	public string BossBGM = string.Empty;
	[XmlAttribute( "BossAppearDialogue" )]
	public string BossAppearDialogue = string.Empty;
	[XmlAttribute( "AdventureReward" )]
	public int AdventureReward;
	[XmlAttribute( "NextOpenType" )]
	public int NextOpenType;
	[XmlAttribute( "NextStage" ) ]
	public int NextStage;
	
	[XmlAttribute( "RepeatClearRewardID" )]
	public int RepeatClearRewardID;
	[XmlAttribute( "OpenStageText" )]
	public string OpenStageText;
	[XmlAttribute( "OpenLevelText" )]
	public string OpenLevelText;
	
	[XmlAttribute( "DropMark" )]
	public int DropMark;
	[XmlAttribute( "ActivityPoint" )]
	public int ActivityPoint;

	[XmlAttribute("MonsterInfo")]
	public string MonsterInfo
	{
		get
		{
			return _temp;
		}
		set
		{
			_temp = value;
			// Each comma-separated piece becomes one element, e.g. "101,102,205" gives {101, 102,
			// 205}; an empty string yields one empty piece, which int.Parse rejects with a
			// FormatException.
			string[] s = value.Split(',');
			int i = s.Length;
			// The array is replaced on each set, not appended to.
			_MonsterInfo = new int[i];
			for( int j = 0 ; j < i ; ++j )
			{
				_MonsterInfo[j] = int.Parse( s[j] );
			}
		}
	}

	[XmlAttribute( "RewardInfo_Hero" )]
	public string RewardInfo_Hero
	{
		get
		{
			return _temp2;
		}
		set
		{
			// Same parsing as MonsterInfo, into _RewardInfo_Hero.
			_temp2 = value;
			string[] s = value.Split(',');
			int i = s.Length;
			_RewardInfo_Hero = new int[i];
			for( int j = 0 ; j < i ; ++j )
			{
				_RewardInfo_Hero[j] = int.Parse( s[j] );
			}
		}
	}	

	[XmlAttribute( "RewardInfo_EquipItem" )]
	public string RewardInfo_EquipItem
	{
		get
		{
			return _temp3;
		}
		set
		{
			_temp3 = value;
			string[] s = value.Split(',');
			int i = s.Length;
			_RewardInfo_EquipItem = new int[i];
			for( int j = 0 ; j < i ; ++j )
			{
				_RewardInfo_EquipItem[j] = int.Parse( s[j] );
			}
		}
	}		

	[XmlAttribute( "RewardInfo_Item" )]
	public string RewardInfo_Item
	{
		get
		{
			return _temp4;
		}
		set
		{
			// Same split-and-parse as the other list setters; a non-numeric piece throws and stops
			// this row from loading.
			_temp4 = value;
			string[] s = value.Split(',');
			int i = s.Length;
			_RewardInfo_Item = new int[i];
			for( int j = 0 ; j < i ; ++j )
			{
				_RewardInfo_Item[j] = int.Parse( s[j] );
			}
		}
	}		

}
