using UnityEngine;
using System.Xml.Serialization;
using System;

/// <summary>
/// Shard rows come from Shards/Shard elements and alias DataList.
/// </summary>
[XmlRoot("ShardTable")]
public class ShardTable : Table<ShardTableData>
{
	[XmlArray("Shards")]
	[XmlArrayItem("Shard")]
	public ShardTableData[] ShardList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class ShardTableData : BaseProperty
{
	[XmlAttribute("AreaType")]
	public Int32 AreaType = 0;          // 오브젝트 타입 ( 0 : 필드, 1 : 골드던전, 2 : 돌던전, 3 : 마력던전, 4 : 보석던전, 5 : 부화장 )

	/// <summary>
	/// String fields here have no initializer, so a missing attribute leaves them null rather than
	/// empty.
	/// </summary>
	[XmlAttribute("Tab_Name")]
	public string Tab_Name;

	[XmlAttribute("MonsterGetCount")]
	public Int32 MonsterGetCount = 0;       // 몬스터 잡을시 획득 스케쥴 수치

	[XmlAttribute("BossGetCount")]
	public Int32 BossGetCount = 0;          // 보스 조각 획득시 획득 스케쥴 수치

	/// <summary>
	/// Codes are kept as plain integers, so values outside the listed range load without complaint.
	/// </summary>
	[XmlAttribute("ShardType")]
	public Int32 ShardType = 0;             // 조각 타입 ( 0 : 몬스터, 1 : 던전, 2 : 보상, 3 : 보석, 4 : 보스 )

	[XmlAttribute("MonsterShardCount")]
	public Int32 MonsterShardCount = 0;     // 필드 조각 필요 개수

	[XmlAttribute("BossShardCount")]
	public Int32 BossShardCount = 0;        // 보스 조각 필요 개수

	/// <summary>
	/// This is a row ID in another table; zero is the default when absent.
	/// </summary>
	[XmlAttribute("GetMonsterListID")]
	public Int32 GetMonsterListID = 0;      // 몬스터 뽑기에서 사용되는 필드주사위 테이블 ID (FieldMonsterID 테이블)

	[XmlAttribute("BossID")]
	public Int32 BossID = 0;                //< 보스 ID

	[XmlAttribute("GetJewelCount")]
	public Int32 GetJewelCount = 0;         // 조각 구매 비용

	[XmlAttribute("ToolTip")]
	public string ToolTip;

	[XmlAttribute("MonsterIcon")]
	public string MonsterIcon;

	[XmlAttribute("ShardIcon")]
	public string ShardIcon;

	[XmlAttribute("MonsterBuyCoolTime")]
	public Int32 MonsterBuyCoolTime = 0;    // 몬스터 조각 구입시 쿨타임

	[XmlAttribute("BossBuyCoolTime")]
	public Int32 BossBuyCoolTime = 0;       // 보스 조각 구입 시 쿨타임
}
