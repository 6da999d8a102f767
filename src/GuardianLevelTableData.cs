/*
 * Parses one guardian level row whose cost and stat columns come as comma-separated strings. The
 * Grade1 to Grade6 setters build GradeCost, a map from guardian type (list position plus one) to
 * six costs, one per grade. Grade1 creates the entries and Grade2 to Grade6 fill later columns, so
 * Grade1 must be set first. The attack, defence and HP setters strip brackets and append the
 * parsed numbers to their lists, while the getters hand back the stored strings.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public class GuardianLevelTableData : BaseProperty
{    // Item
    [XmlAttribute("Level")]				 public int Level;
	[XmlAttribute("CostItemID")]		 public int CostItemID;
									
	[XmlIgnore]						     private   string _grade1;			
	/// <summary>
	/// Kept out of XML; filled only by the Grade setters. GradeCost[type][g-1] holds the grade g
	/// cost.
	/// </summary>
	[XmlIgnore]							 public Dictionary<GuardianTypeEnum, int[]> GradeCost = new Dictionary<GuardianTypeEnum, int[]>();
	private string _grade2, _grade3, _grade4, _grade5, _grade6;

	[XmlAttribute("IsLevelUp")]			 public int IsLevelUp;

	[XmlIgnore]							 private   string guardianAttackStr = string.Empty;
	private string guardianDefenceStr = string.Empty, guardianHPStr = string.Empty;
	public List<int> GuardianAttackList = new List<int>();
	public List<int> GuardianDefenceList = new List<int>();
	public List<int> GuardianHPList = new List<int>();
	

	[XmlAttribute("Grade1")]
	public string Grade1
	{
		set
		{
			_grade1 = value;
			string[] array = value.Split(',');

			// 강화별 강화 기원석 갯수
			int i = 0;
			for (; i < array.Length; ++i)
			{
				// Add throws if a key already exists, so Grade1 can be set only once per row.
				// Example: Grade1 "3,5" gives type 1 → [3,0,0,0,0,0] and type 2 → [5,0,0,0,0,0];
				// any entry that is not a number makes int.Parse throw.
				GradeCost.Add((GuardianTypeEnum)(i+1), new int[6]);
				GradeCost[(GuardianTypeEnum)(i+1)][0] = int.Parse(array[i]);
				
			}
		}
		get { return _grade1; }
	}

	[XmlAttribute("Grade2")]
	public string Grade2
	{
		set
		{
			_grade2 = value;
			string[] array = value.Split(',');

			// 강화별 강화 기원석 갯수
			int i = 0;
			for (; i < array.Length; ++i)
			{
				// Indexes an entry Grade1 created: a list longer than Grade1's throws
				// KeyNotFoundException. With "4,6" after the example above, type 1 becomes
				// [3,4,0,...].
				GradeCost[(GuardianTypeEnum)(i+1)][1] = int.Parse(array[i]);
			}
		}
		get { return _grade2; }	
	}

	[XmlAttribute("Grade3")]
	public string Grade3
	{
		set
		{
			_grade3 = value;
			string[] array = value.Split(',');

			// 강화별 강화 기원석 갯수
			int i = 0;
			for (; i < array.Length; ++i)
			{
				GradeCost[(GuardianTypeEnum)(i+1)][2] = int.Parse(array[i]);
			}
		}
		get { return _grade3; }
	}

	[XmlAttribute("Grade4")]
	public string Grade4
	{
		set
		{
			_grade4 = value;
			string[] array = value.Split(',');

			// 강화별 강화 기원석 갯수
			int i = 0;
			for (; i < array.Length; ++i)
			{
				GradeCost[(GuardianTypeEnum)(i+1)][3] = int.Parse(array[i]);
			}
		}
		get { return _grade4; }
	}

	[XmlAttribute("Grade5")]
	public string Grade5
	{
		set
		{
			_grade5 = value;
			string[] array = value.Split(',');

			// 강화별 강화 기원석 갯수
			int i = 0;
			for (; i < array.Length; ++i)
			{
				GradeCost[(GuardianTypeEnum)(i+1)][4] = int.Parse(array[i]);
			}
		}
		get { return _grade5; }
	}

	[XmlAttribute("Grade6")]
	public string Grade6
	{
		set
		{
			_grade6 = value;
			string[] array = value.Split(',');

			// 강화별 강화 기원석 갯수
			int i = 0;
			for (; i < array.Length; ++i)
			{
				GradeCost[(GuardianTypeEnum)(i+1)][5] = int.Parse(array[i]);
			}
		}
		get { return _grade6; }
	}

	[XmlAttribute("GuardianAttack")]
	public string GuardianAttack
	{
		set
		{
			guardianAttackStr = value;
			// Brackets are removed before splitting, so "[10,20]" yields 10 and 20 and the getter
			// then returns "10,20". Each call appends to the list, so setting the value twice
			// doubles its contents.
			guardianAttackStr = guardianAttackStr.Replace("[", string.Empty);
			guardianAttackStr = guardianAttackStr.Replace("]", string.Empty);
			string array = guardianAttackStr;
			string[] str = array.Split(',');
			for (int j = 0; j < str.Length; ++j)
			{
				GuardianAttackList.Add(int.Parse(str[j]));
			}
		}
		get { return guardianAttackStr; }
	}

	[XmlAttribute("GuardianDefence")]
	public string GuardianDefence
	{
		set
		{
			guardianDefenceStr = value;
			guardianDefenceStr = guardianDefenceStr.Replace("[", string.Empty);
			guardianDefenceStr = guardianDefenceStr.Replace("]", string.Empty);
			string array = guardianDefenceStr;
			string[] str = array.Split(',');
			for (int j = 0; j < str.Length; ++j)
			{
				GuardianDefenceList.Add(int.Parse(str[j]));
			}
		}
		get { return guardianDefenceStr; }
	}

	[XmlAttribute("GuardianHP")]
	public string GuardianHP
	{
		set
		{
			guardianHPStr = value;
			guardianHPStr = guardianHPStr.Replace("[", string.Empty);
			guardianHPStr = guardianHPStr.Replace("]", string.Empty);
			string array = guardianHPStr;
			string[] str = array.Split(',');
			for (int j = 0; j < str.Length; ++j)
			{
				GuardianHPList.Add(int.Parse(str[j]));
			}
		}
		get { return guardianHPStr; }
	}
}
