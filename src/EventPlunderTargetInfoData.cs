/*
 * Maps an EventPlunderTargetInfoTable XML document onto target rows held in the inherited
 * DataList. Besides plain attributes for rewards, gates, guardians and activity items, each row
 * folds the six flat ObjID attributes into the ObjIDs array. The HeroID attributes go into one
 * small array per object, so code can index them instead of naming each attribute. The serializer
 * reads and writes these through property getters and setters, which work because the arrays
 * already exist from field initializers when the object is constructed. GetOjbHeroNum hands out
 * the hero array for a one-based object index.
 */
using System.Xml.Serialization;
using System.Xml;

[XmlRoot("EventPlunderTargetInfoTable")]
public class EventPlunderTargetInfoTable : Table<EventPlunderTargetInfoTableData>
{
	[XmlArray("EventPlunderTargetInfos")]
	[XmlArrayItem("EventPlunderTargetInfo")]
	public EventPlunderTargetInfoTableData[] EventPlunderTargetInfoTableDataList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class EventPlunderTargetInfoTableData : BaseProperty
{
	[XmlAttribute("TargetType")]
	public int TargetType;
	
	[XmlAttribute("Grade")]
	public int Grade;
	
	[XmlAttribute("SceneName")]
	public string SceneName;
	
	[XmlAttribute("RewardGroupID1")]
	public int RewardGroupID1;
	
	[XmlAttribute("RewardGroupID2")]
	public int RewardGroupID2;
	
	[XmlAttribute("RewardGroupID3")]
	public int RewardGroupID3;
	
	[XmlAttribute("RewardGroupID4")]
	public int RewardGroupID4;
	
	[XmlAttribute("RewardGroupID5")]
	public int RewardGroupID5;
	
	[XmlAttribute("RewardGroupID6")]
	public int RewardGroupID6;
	
	[XmlAttribute("GateID_1")]
	public int GateID_1;
	
	[XmlAttribute("GateID_2")]
	public int GateID_2;
	
	[XmlAttribute("GateID_3")]
	public int GateID_3;
	
	[XmlAttribute("GuardianID_1")]
	public int GuardianID_1;
	
	[XmlAttribute("GuardianLevel_1")]
	public int GuardianLevel_1;

	[XmlAttribute("GuardianID_2")]
	public int GuardianID_2;

	[XmlAttribute("GuardianLevel_2")]
	public int GuardianLevel_2;

	[XmlAttribute("GuardianID_3")]
	public int GuardianID_3;

	[XmlAttribute("GuardianLevel_3")]
	public int GuardianLevel_3;

	[XmlAttribute("GuardianID_4")]
	public int GuardianID_4;

	[XmlAttribute("GuardianLevel_4")]
	public int GuardianLevel_4;

	[XmlAttribute("GuardianID_5")]
	public int GuardianID_5;

	[XmlAttribute("GuardianLevel_5")]
	public int GuardianLevel_5;

	[XmlAttribute("GuardianID_6")]
	public int GuardianID_6;

	[XmlAttribute("GuardianLevel_6")]
	public int GuardianLevel_6;

	[XmlAttribute("DurationTime")]
	public int DurationTime;
	
	[XmlAttribute("ActivityItem")]
	public int ActivityItem;
	
	[XmlAttribute("ActivityItemCount")]
	public int ActivityItemCount;

	/// <summary>
	/// ObjID1 to ObjID6 map onto ObjIDs[0] to ObjIDs[5], so the XML attribute ObjID3 lands in
	/// ObjIDs[2].
	/// </summary>
	[XmlAttribute("ObjID1")]
	public int ObjID1
	{
		get { return ObjIDs[0]; }
		set { ObjIDs[0] = value; }
	}

	/// <summary>
	/// Not serialized itself; HeroID1_1 and HeroID1_2 fill indexes 0 and 1. Objects 1 to 5 each
	/// have two hero slots.
	/// </summary>
	[XmlIgnore]
	public int[] Obj1HeroIDs = new int[2];
	
	[XmlAttribute("HeroID1_1")]
	public int HeroID1_1
	{
		get { return Obj1HeroIDs[0]; }
		set { Obj1HeroIDs[0] = value; }
	}

	[XmlAttribute("HeroID1_2")]
	public int HeroID1_2
	{
		get { return Obj1HeroIDs[1]; }
		set { Obj1HeroIDs[1] = value; }
	}
	
	[XmlAttribute("ObjID2")]
	public int ObjID2
	{
		get { return ObjIDs[1]; }
		set { ObjIDs[1] = value; }
	}

	[XmlIgnore]
	public int[] Obj2HeroIDs = new int[2];
	
	[XmlAttribute("HeroID2_1")]
	public int HeroID2_1
	{
		get { return Obj2HeroIDs[0]; }
		set { Obj2HeroIDs[0] = value; }
	}
	
	[XmlAttribute("HeroID2_2")]
	public int HeroID2_2
	{
		get { return Obj2HeroIDs[1]; }
		set { Obj2HeroIDs[1] = value; }
	}
	
	[XmlAttribute("ObjID3")]
	public int ObjID3
	{
		get { return ObjIDs[2]; }
		set { ObjIDs[2] = value; }
	}

	[XmlIgnore]
	public int[] Obj3HeroIDs = new int[2];
	
	[XmlAttribute("HeroID3_1")]
	public int HeroID3_1
	{
		get { return Obj3HeroIDs[0]; }
		set { Obj3HeroIDs[0] = value; }
	}
	
	[XmlAttribute("HeroID3_2")]
	public int HeroID3_2
	{
		get { return Obj3HeroIDs[1]; }
		set { Obj3HeroIDs[1] = value; }
	}
	
	[XmlAttribute("ObjID4")]
	public int ObjID4
	{
		get { return ObjIDs[3]; }
		set { ObjIDs[3] = value; }
	}

	[XmlIgnore]
	public int[] Obj4HeroIDs = new int[2];
	
	[XmlAttribute("HeroID4_1")]
	public int HeroID4_1
	{
		get { return Obj4HeroIDs[0]; }
		set { Obj4HeroIDs[0] = value; }
	}
	
	[XmlAttribute("HeroID4_2")]
	public int HeroID4_2
	{
		get { return Obj4HeroIDs[1]; }
		set { Obj4HeroIDs[1] = value; }
	}
	
	[XmlAttribute("ObjID5")]
	public int ObjID5
	{
		get { return ObjIDs[4]; }
		set { ObjIDs[4] = value; }
	}

	[XmlIgnore]
	public int[] Obj5HeroIDs = new int[2];
	
	[XmlAttribute("HeroID5_1")]
	public int HeroID5_1
	{
		get { return Obj5HeroIDs[0]; }
		set { Obj5HeroIDs[0] = value; }
	}
	
	[XmlAttribute("HeroID5_2")]
	public int HeroID5_2
	{
		get { return Obj5HeroIDs[1]; }
		set { Obj5HeroIDs[1] = value; }
	}
	
	[XmlAttribute("ObjID6")]
	public int ObjID6
	{
		get { return ObjIDs[5]; }
		set { ObjIDs[5] = value; }
	}

	/// <summary>
	/// Object 6 alone has three hero slots, filled by HeroID6_1 to HeroID6_3, so callers should use
	/// the returned array's Length rather than assume two.
	/// </summary>
	[XmlIgnore]
	public int[] Obj6HeroIDs = new int[3];
	
	[XmlAttribute("HeroID6_1")]
	public int HeroID6_1
	{
		get { return Obj6HeroIDs[0]; }
		set { Obj6HeroIDs[0] = value; }
	}
	
	[XmlAttribute("HeroID6_2")]
	public int HeroID6_2
	{
		get { return Obj6HeroIDs[1]; }
		set { Obj6HeroIDs[1] = value; }
	}
	
	[XmlAttribute("HeroID6_3")]
	public int HeroID6_3
	{
		get { return Obj6HeroIDs[2]; }
		set { Obj6HeroIDs[2] = value; }
	}

	/// <summary>
	/// Declared after the properties that index it, yet ready before any setter runs, since field
	/// initializers execute at construction; it is not written to XML itself.
	/// </summary>
	[XmlIgnore]
	public int[] ObjIDs = new int[6];

	/// <summary>
	/// Returns the live array, not a copy, so changing its elements alters the row. The index is
	/// one-based: idx 1 gives Obj1HeroIDs and idx 6 gives the three-slot Obj6HeroIDs.
	/// </summary>
	public int[] GetOjbHeroNum(int idx)
	{
		switch (idx)
		{
		case 1:
			return Obj1HeroIDs;
		case 2:
			return Obj2HeroIDs;
		case 3:
			return Obj3HeroIDs;
		case 4:
			return Obj4HeroIDs;
		case 5:
			return Obj5HeroIDs;
		case 6:
			return Obj6HeroIDs;
		}

		// Any idx outside 1 to 6, such as 0 or 7, falls through to object 1's heroes rather than
		// failing.
		return Obj1HeroIDs;
	}


}
