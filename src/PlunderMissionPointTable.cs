/*
 * Stores mission point rows keyed by plunder grade and difficulty, each with a maximum point value
 * and six per-object point values. Wrapper properties write the six XML attributes into the
 * objPoints array. Code can then index points by object while the XML keeps one attribute per
 * object.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[XmlRoot("PlunderMissionPointTable")]
public class PlunderMissionPointTable : Table<PlunderMissionPointTableData>
{
	[XmlArray("PlunderMissionPoints"), XmlArrayItem("PlunderMissionPoint")]
	public PlunderMissionPointTableData[] PlunderMissionPointList { get { return DataList; } set { DataList = value; } }
	
	/// <summary>
	/// Returns the first row in DataList whose PlunderGrade equals groupId and whose
	/// DifficultyLevel equals difficultyLevel, or null. For example, (2, 3) picks the first row
	/// with PlunderGrade 2 and DifficultyLevel 3.
	/// </summary>
	public static PlunderMissionPointTableData getTargetPointTableData(int groupId, int difficultyLevel) {
		foreach (var item in DataList) {
			if (item.PlunderGrade == groupId && item.DifficultyLevel == difficultyLevel)
				return item;
		}
		return null;
	}
	
}

public class PlunderMissionPointTableData : BaseProperty
{
	[XmlAttribute("PlunderGrade")]
	public int PlunderGrade = System.Int32.Parse("0");

	[XmlAttribute("DifficultyLevel")]
	public int DifficultyLevel = System.Int32.Parse("0");

	[XmlAttribute("MaxMissionPoint")]
	public int MaxMissionPoint = System.Int32.Parse("0");

	/// <summary>
	/// The initializer creates this array before XmlSerializer calls the setters below. Its length
	/// must stay at least 6, or the ObjeID6_P0int setter indexes out of range while loading.
	/// </summary>
	[XmlIgnore]
	public int[] objPoints = new int[6];

	[XmlAttribute("ObjeID1_P0int")]
	public int ObjeID1_P0int { get { return objPoints[0]; } set { objPoints[0] = value; } }

	[XmlAttribute("ObjeID2_P0int")]
	public int ObjeID2_P0int { get { return objPoints[1]; } set { objPoints[1] = value; } }
	
	[XmlAttribute("ObjeID3_P0int")]
	public int ObjeID3_P0int { get { return objPoints[2]; } set { objPoints[2] = value; } }
	
	[XmlAttribute("ObjeID4_P0int")]
	public int ObjeID4_P0int { get { return objPoints[3]; } set { objPoints[3] = value; } }
	
	[XmlAttribute("ObjeID5_P0int")]
	public int ObjeID5_P0int { get { return objPoints[4]; } set { objPoints[4] = value; } }
	
	[XmlAttribute("ObjeID6_P0int")]
	public int ObjeID6_P0int { get { return objPoints[5]; } set { objPoints[5] = value; } }
}
