/*
 * Defines plunder mission targets read from XML: group, grade name, difficulty, attribute, three
 * gate IDs, six guardians with levels, and six objects with their hero IDs. The object and hero
 * attributes are flat in the XML but reach arrays through wrapper properties, so ObjIDs[n] and the
 * matching ObjNHeroIDs describe object n+1. XmlSerializer constructs the instance first, which
 * runs the array initializers, and then calls each setter.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[XmlRoot("PlunderMissionTargetTable")]
public class PlunderMissionTargetTable : Table<PlunderMissionTargetTableData>
{
	[XmlArray("PlunderMissionTargets"), XmlArrayItem("PlunderMissionTarget")]
	public PlunderMissionTargetTableData[] PlunderMissionTargetList { get { return DataList; } set { DataList = value; } }
}

public class PlunderMissionTargetTableData : BaseProperty
{
	[XmlAttribute("GroupID")]
	public int GroupID = System.Int32.Parse("0");

	[XmlAttribute("GradeName")]
	public string GradeName;

	[XmlAttribute("DifficultyLevel")]
	public int DifficultyLevel = System.Int32.Parse("0");

	[XmlAttribute("AttributeID")]
	public int AttributeID = System.Int32.Parse("0");

	/// <summary>
	/// The three gates are separate fields, not an array, and any gate missing from the XML stays
	/// 0.
	/// </summary>
	[XmlAttribute("GateID_1")]
	public int GateID_1 = System.Int32.Parse("0");

	[XmlAttribute("GateID_2")]
	public int GateID_2 = System.Int32.Parse("0");

	[XmlAttribute("GateID_3")]
	public int GateID_3 = System.Int32.Parse("0");

	/// <summary>
	/// Guardian n is the pair GuardianID_n and GuardianLevel_n. Each attribute is read on its own,
	/// and an absent one stays 0.
	/// </summary>
	[XmlAttribute("GuardianID_1")]
	public int GuardianID_1 = System.Int32.Parse("0");

	[XmlAttribute("GuardianLevel_1")]
	public int GuardianLevel_1 = System.Int32.Parse("0");

	[XmlAttribute("GuardianID_2")]
	public int GuardianID_2 = System.Int32.Parse("0");

	[XmlAttribute("GuardianLevel_2")]
	public int GuardianLevel_2 = System.Int32.Parse("0");

	[XmlAttribute("GuardianID_3")]
	public int GuardianID_3 = System.Int32.Parse("0");

	[XmlAttribute("GuardianLevel_3")]
	public int GuardianLevel_3 = System.Int32.Parse("0");

	[XmlAttribute("GuardianID_4")]
	public int GuardianID_4 = System.Int32.Parse("0");

	[XmlAttribute("GuardianLevel_4")]
	public int GuardianLevel_4 = System.Int32.Parse("0");

	[XmlAttribute("GuardianID_5")]
	public int GuardianID_5 = System.Int32.Parse("0");

	[XmlAttribute("GuardianLevel_5")]
	public int GuardianLevel_5 = System.Int32.Parse("0");

	[XmlAttribute("GuardianID_6")]
	public int GuardianID_6 = System.Int32.Parse("0");

	[XmlAttribute("GuardianLevel_6")]
	public int GuardianLevel_6 = System.Int32.Parse("0");

	/// <summary>
	/// Objects 1 to 5 have two hero slots each. HeroIDn_m writes index m-1, so these lengths must
	/// cover index 1.
	/// </summary>
	[XmlIgnore]
	public int[] Obj1HeroIDs = new int[2];
	
	[XmlIgnore]
	public int[] Obj2HeroIDs = new int[2];
	
	[XmlIgnore]
	public int[] Obj3HeroIDs = new int[2];
	
	[XmlIgnore]
	public int[] Obj4HeroIDs = new int[2];
	
	[XmlIgnore]
	public int[] Obj5HeroIDs = new int[2];
	
	/// <summary>
	/// Object 6 has three slots because HeroID6_3 writes index 2. With a length of 2, that setter
	/// would throw during loading.
	/// </summary>
	[XmlIgnore]
	public int[] Obj6HeroIDs = new int[3];
	
	/// <summary>
	/// Slot n-1 holds ObjIDn; for example, ObjID3 is stored in ObjIDs[2].
	/// </summary>
	[XmlIgnore]
	public int[] ObjIDs = new int[6];
	
	/// <summary>
	/// Each wrapper writes a fixed array index rather than a field. Attribute order in the XML
	/// therefore does not matter, and ObjIDs holds the XML values after loading.
	/// </summary>
	[XmlAttribute("ObjID1")]
	public int ObjID1 { get { return ObjIDs[0]; } set { ObjIDs[0] = value; } }
	
	[XmlAttribute("HeroID1_1")]
	public int HeroID1_1 { get { return Obj1HeroIDs[0]; } set { Obj1HeroIDs[0] = value; } }
	[XmlAttribute("HeroID1_2")]
	public int HeroID1_2 { get { return Obj1HeroIDs[1]; } set { Obj1HeroIDs[1] = value; } }
	
	[XmlAttribute("ObjID2")]
	public int ObjID2 { get { return ObjIDs[1]; } set { ObjIDs[1] = value; } }
	
	[XmlAttribute("HeroID2_1")]
	public int HeroID2_1 { get { return Obj2HeroIDs[0]; } set { Obj2HeroIDs[0] = value; } }
	[XmlAttribute("HeroID2_2")]
	public int HeroID2_2 { get { return Obj2HeroIDs[1]; } set { Obj2HeroIDs[1] = value; } }
	
	[XmlAttribute("ObjID3")]
	public int ObjID3 { get { return ObjIDs[2]; } set { ObjIDs[2] = value; } }
	
	[XmlAttribute("HeroID3_1")]
	public int HeroID3_1 { get { return Obj3HeroIDs[0]; } set { Obj3HeroIDs[0] = value; } }
	[XmlAttribute("HeroID3_2")]
	public int HeroID3_2 { get { return Obj3HeroIDs[1]; } set { Obj3HeroIDs[1] = value; } }
	
	[XmlAttribute("ObjID4")]
	public int ObjID4 { get { return ObjIDs[3]; } set { ObjIDs[3] = value; } }
	
	[XmlAttribute("HeroID4_1")]
	public int HeroID4_1 { get { return Obj4HeroIDs[0]; } set { Obj4HeroIDs[0] = value; } }
	[XmlAttribute("HeroID4_2")]
	public int HeroID4_2 { get { return Obj4HeroIDs[1]; } set { Obj4HeroIDs[1] = value; } }
	
	[XmlAttribute("ObjID5")]
	public int ObjID5 { get { return ObjIDs[4]; } set { ObjIDs[4] = value; } }
	
	[XmlAttribute("HeroID5_1")]
	public int HeroID5_1 { get { return Obj5HeroIDs[0]; } set { Obj5HeroIDs[0] = value; } }
	[XmlAttribute("HeroID5_2")]
	public int HeroID5_2 { get { return Obj5HeroIDs[1]; } set { Obj5HeroIDs[1] = value; } }
	
	[XmlAttribute("ObjID6")]
	public int ObjID6 { get { return ObjIDs[5]; } set { ObjIDs[5] = value; } }
	
	/// <summary>
	/// HeroID6_1 to HeroID6_3 fill Obj6HeroIDs[0] through [2], while the other objects stop at _2.
	/// </summary>
	[XmlAttribute("HeroID6_1")]
	public int HeroID6_1 { get { return Obj6HeroIDs[0]; } set { Obj6HeroIDs[0] = value; } }
	[XmlAttribute("HeroID6_2")]
	public int HeroID6_2 { get { return Obj6HeroIDs[1]; } set { Obj6HeroIDs[1] = value; } }
	[XmlAttribute("HeroID6_3")]
	public int HeroID6_3 { get { return Obj6HeroIDs[2]; } set { Obj6HeroIDs[2] = value; } }
}
