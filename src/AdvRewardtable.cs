/*
 * Maps the AdvRewardtable XML document onto AdvRewardTableData rows, each an attribute-only record
 * of reward values, stored through the inherited DataList.
 */
using System.Xml.Serialization;

[XmlRoot( "AdvRewardtable" )]
public class AdvRewardtable : Table< AdvRewardTableData >
{
	/// <summary>
	/// The serializer expects an AdvRewards element wrapping one AdvReward element per row.
	/// </summary>
	[XmlArray("AdvRewards")]
	[XmlArrayItem("AdvReward")]
	public AdvRewardTableData[] AdvRewardList
	{
		get
		{
			return DataList;
		}
		set
		{
			DataList = value;
		}
	}
}

public class AdvRewardTableData : BaseProperty
{
	[XmlAttribute( "AccountLevelUpPoint" )]
	public int AccountLevelUpPoint;
	
	[XmlAttribute( "FirstRewardItemID" )]
	public int FirstRewardItemID;
	
	[XmlAttribute( "FirstRewardItemCount" )]
	public int FirstRewardItemCount;
	
	[XmlAttribute( "ClearRewardPluckID" ) ]
	public int ClearRewardPluckID;
	
	[XmlAttribute( "MaxGold" )]
	public int MaxGold;
	
	[XmlAttribute( "MaxEXP" )]
	public int MaxEXP;
}
