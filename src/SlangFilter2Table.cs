/*
 * Declares profanity filter rows, each holding one FilterStr, along with the SlangFilter2 and
 * TutorialScenario table containers. Each container's list property reads and writes its static
 * DataList, so deserializing the XML array replaces the shared rows for that table.
 */
using UnityEngine;
using System.Xml.Serialization;

//---------------------------------------------
// 비속어 필터 테이블
//---------------------------------------------
public class SlangFilter1TableData : BaseProperty
{
	[XmlAttribute("FilterStr")]
	public string FilterStr = string.Empty;
}

[XmlRoot("SlangFilter2Table")]
public class SlangFilter2Table : Table<SlangFilter2TableData>
{
	[XmlArray("SlangFilter2s"), XmlArrayItem("SlangFilter2")]
	public SlangFilter2TableData[] SlangFilter2List { get { return DataList; } set { DataList = value; } }
}

public class SlangFilter2TableData : BaseProperty
{
	[XmlAttribute("FilterStr")]
	public string FilterStr = string.Empty;
}


//---------------------------------------------
// 튜토리얼 스크립트 테이블
//---------------------------------------------
[XmlRoot("TutorialScenarioTable")]
public class TutorialScenarioTable : Table<TutorialScenarioTableData>
{
	[XmlArray("TutorialScenarios"), XmlArrayItem("TutorialScenario")]
	public TutorialScenarioTableData[] TutorialScenarioList { get { return DataList; } set { DataList = value; } }
}
