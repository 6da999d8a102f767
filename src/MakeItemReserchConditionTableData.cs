/*
 * Holds research-condition rows read from XML. Each row has plain attribute fields plus four
 * numbered material ID and count pairs. Property accessors route those pairs into two fixed
 * four-slot arrays, so callers can loop over the slots while the XML stays flat.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("MakeItemReserchConditionTable")]
public class MakeItemReserchConditionTable : Table<MakeItemReserchConditionTableData>
{
	[XmlArray("MakeItemReSearchConditions")]
	[XmlArrayItem("MakeItemReSearchCondition")]
	public MakeItemReserchConditionTableData[] MakeItam_TableData
	{
		get{ return DataList; }
		set{ DataList = value; }
	}
}

public class MakeItemReserchConditionTableData : BaseProperty 
{
	//調合機械、町施設目のID（町施設インベントリのID）
	[XmlAttribute("ConditionTownObjectID")]
	public int ConditionTownObjectID;
	
	//このIDと同じMakeIDを持つタブ調合品グループが研究可能になる
	[XmlAttribute("ResearchConditionSetGroupID")]
	public int ResearchConditionSetGroupID;

	//　研究終了までの時間（分）
	[XmlAttribute("ResearchTime")]
	public int ResearchTime;


	///<summary>研究を進めるのに必要なジュエルの種類</summary>
	[XmlAttribute("UpJewelID")]
	public int UpJewelID;

	///<summary> 必要な数 </summary>
	[XmlAttribute("UpJewelCount")]
	public int UpJewelCount;

	//////////////素材
	[XmlIgnore]
	public int[] _Material_IDs = new int[ 4 ];
	
	/// <summary>
	/// Both arrays are created with four slots before the XML reader sets any property, so the
	/// setters below can write into them at once. A material attribute missing from a row leaves
	/// its slot at 0.
	/// </summary>
	[XmlIgnore]
	public int[] _Material_Counts = new int[ 4 ];
	/// <summary>
	/// Suffix N maps to index N-1. For example, Material_ID1 and Material_Count1 both use index 0,
	/// so the ID and count of one pair share an index.
	/// </summary>
	[XmlAttribute("Material_ID1")]
	public int Material_ID1
	{ 
		get{ return _Material_IDs[ 0 ]; } 
		set{ _Material_IDs[ 0 ] = value;}
	}
	
	[XmlAttribute("Material_Count1")]
	public int Material_Count1
	{ 
		get{ return _Material_Counts[ 0 ]; } 
		set{ _Material_Counts[ 0 ] = value;}
	}
	
	[XmlAttribute("Material_ID2")]
	public int Material_ID2
	{ 
		get{ return _Material_IDs[ 1 ]; } 
		set{ _Material_IDs[ 1 ] = value;}
	}
	
	[XmlAttribute("Material_Count2")]
	public int Material_Count2
	{ 
		get{ return _Material_Counts[ 1 ]; } 
		set{ _Material_Counts[ 1 ] = value;}
	}
	
	[XmlAttribute("Material_ID3")]
	public int Material_ID3
	{ 
		get{ return _Material_IDs[ 2 ]; } 
		set{ _Material_IDs[ 2 ] = value;}
	}
	
	[XmlAttribute("Material_Count3")]
	public int Material_Count3
	{ 
		get{ return _Material_Counts[ 2 ]; } 
		set{ _Material_Counts[ 2 ] = value;}
	}
	
	[XmlAttribute("Material_ID4")]
	public int Material_ID4
	{ 
		get{ return _Material_IDs[ 3 ]; } 
		set{ _Material_IDs[ 3 ] = value;}
	}
	
	/// <summary>
	/// Material_Count4 fills index 3, the last of the four slots.
	/// </summary>
	[XmlAttribute("Material_Count4")]
	public int Material_Count4
	{ 
		get{ return _Material_Counts[ 3 ]; } 
		set{ _Material_Counts[ 3 ] = value;}
	}
}
