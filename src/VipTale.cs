/*
 * Maps an XML VIP table onto one row per VIP grade, with the unlock point and the bonuses the
 * grade grants to inventory, tickets, plunder, adventure rates and timers. GetPropertyFromGrade
 * finds a row by its Grade value.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("VipTable")]
public class VipTable : Table<VipTableData> 
{

    [XmlArrayAttribute("Vips")]
    [XmlArrayItemAttribute("Vip")]
    public VipTableData[] VipList
    {
        get { return DataList; }
        set { DataList = value; }
    }

	public static VipTableData GetPropertyFromGrade(int grade)
	{
		// Takes the first row whose Grade equals grade. If none matches, it logs the missing grade
		// and returns null, so callers must check the result.
		VipTableData table = Table<VipTableData>.m_table.Find(rhs => rhs.Grade == grade);
		if( table == null )
		{
			Debug.Log( string.Format( "There isn't property of Grade" + grade + " in VipTable") );
			return null;
		}
		else
		{
			return table;
		}
	}
}

public class VipTableData : BaseProperty
{
    /// <summary>
    /// Lookup key for GetPropertyFromGrade; when two rows share a grade, only the first is found.
    /// </summary>
    [XmlAttribute("Grade")]                 public int Grade;
    [XmlAttribute("ItemID")]                public int ItemID;
    [XmlAttribute("OpenPoint")]             public int OpenPoint;
    [XmlAttribute("AddInventoryCount")]     public int AddInventoryCount;
    [XmlAttribute("AddKeyCount")]           public int AddKeyCount;
    [XmlAttribute("AddPlunderTicketCount")] public int AddPlunderTicketCount;
    [XmlAttribute("AddTeamMatchTicketCount")]public int AddTeamMatchTicketCount;
    [XmlAttribute("AddArenaTicketCount")]   public int AddArenaTicketCount;
    [XmlAttribute("PlunderListChangeCount")]public int PlunderListChangeCount;
    [XmlAttribute("AddAdventureGoldRate")]  public int AddAdventureGoldRate;
    [XmlAttribute("AddAdventureExpRate")]   public int AddAdventureExpRate;
    [XmlAttribute("PlunderSpeed")]          public int PlunderSpeed;
    [XmlAttribute("AddPlunderSummonCount")] public int AddPlunderSummonCount;
    [XmlAttribute("AddPlunderHonorRate")]   public int AddPlunderHonorRate;
    [XmlAttribute("AutoSkill")]             public int AutoSkill;
    [XmlAttribute("AddFriendCallTime")]     public int AddFriendCallTime;
    [XmlAttribute("HeroChangeTime")]        public int HeroChangeTime;
    [XmlAttribute("AddPlunderCallTime")]    public int AddPlunderCallTime;
    [XmlAttribute("ArenaRevivalTime")]      public int ArenaRevivalTime;
    [XmlAttribute("ToolTip")]               public string ToolTip;
}
