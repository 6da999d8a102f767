/*
 * Lists plunder mission rewards read from XML. Each row belongs to a RewardGroup and a
 * WeeklyDayType, needs NeedMissionPoint points, and names a reward item with its count, a hero ID
 * and an equip item ID. Any of these stays 0 when its attribute is absent.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[XmlRoot("PlunderMissionRewardTable")]
public class PlunderMissionRewardTable : Table<PlunderMissionRewardTableData>
{
	[XmlArray("PlunderMissionRewards"), XmlArrayItem("PlunderMissionReward")]
	public PlunderMissionRewardTableData[] PlunderMissionRewardList { get { return DataList; } set { DataList = value; } }
}

public class PlunderMissionRewardTableData : BaseProperty
{
	[XmlAttribute("RewardGroup")]
	public int RewardGroup = System.Int32.Parse("0");

	[XmlAttribute("WeeklyDayType")]
	public int WeeklyDayType = System.Int32.Parse("0");

	[XmlAttribute("NeedMissionPoint")]
	public int NeedMissionPoint = System.Int32.Parse("0");

	[XmlAttribute("RewardItemID")]
	public int RewardItemID = System.Int32.Parse("0");

	[XmlAttribute("RewardItemCount")]
	public int RewardItemCount = System.Int32.Parse("0");

	[XmlAttribute("RewardHeroID")]
	public int RewardHeroID = System.Int32.Parse("0");

	[XmlAttribute("RewardEquipItemID")]
	public int RewardEquipItemID = System.Int32.Parse("0");
}
