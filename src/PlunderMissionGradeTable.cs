/*
 * Keeps plunder mission grade rows, each with an icon, a condition grade, a target group and a
 * reward ID. gradeIdToIdx turns a row's ID into its position in DataList.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[XmlRoot("PlunderMissionGradeTable")]
public class PlunderMissionGradeTable : Table<PlunderMissionGradeTableData>
{
	[XmlArray("PlunderMissionGrades"), XmlArrayItem("PlunderMissionGrade")]
	public PlunderMissionGradeTableData[] PlunderMissionGradeList { get { return DataList; } set { DataList = value; } }
	
	/// <summary>
	/// Scans DataList in order and returns the first index whose ID equals id, or -1 when none
	/// does. For example, with IDs [101, 102, 103], id 102 gives 1.
	/// </summary>
	public static int gradeIdToIdx(int id) {
		for (int i = 0; i < DataList.Length; i++) {
			if (DataList[i].ID == id) return i;
		}
		return -1;
	}
}

public class PlunderMissionGradeTableData : BaseProperty
{
	[XmlAttribute("PlunderGradeIcon")]
	public string PlunderGradeIcon;

	[XmlAttribute("ConditionPlunderGrade")]
	public int ConditionPlunderGrade = System.Int32.Parse("0");

	[XmlAttribute("PlunderMissionTargtGroup")]
	public int PlunderMissionTargtGroup = System.Int32.Parse("0");

	[XmlAttribute("PlunderMissionRewardID")]
	public int PlunderMissionRewardID = System.Int32.Parse("0");
}
