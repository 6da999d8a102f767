/*
 * Maps an XML table of hero enchant costs onto rows keyed by hero grade and enchant step.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("HeroEnchantLevelInfoTable")]
public class HeroEnchantLevelInfoTable : Table<HeroEnchantLevelInfoTableData> 
{   
	[XmlArrayAttribute("HeroEnchantLevelInfos")]
	[XmlArrayItemAttribute("HeroEnchantLevelInfo")]
	public HeroEnchantLevelInfoTableData[] HeroEnchantLevelInfoList
	{
		get { return DataList; }
		set { DataList = value; }
	}

	// 강화 1회 시도하는데 필요한 비용 아이템 갯수 
	public static int EnchantPrice(int grade, int step)
	{
		// Takes the first row whose grade and step both match, so the caller must pass a pair that
		// exists in the table.
		HeroEnchantLevelInfoTableData array = Table<HeroEnchantLevelInfoTableData>.TableList.Find(val => val.HeroGrade == grade && val.EnchantStep == step);
		return array.CostItemCount;
	}
}

public class HeroEnchantLevelInfoTableData : BaseProperty
{
	[XmlAttribute("HeroGrade")]       public int HeroGrade;
	[XmlAttribute("EnchantStep")]     public int EnchantStep;
	[XmlAttribute("CostItemID")]      public int CostItemID;
	[XmlAttribute("CostItemCount")]   public int CostItemCount;				  // 강화에 필요한 비용 아이템 갯수
	[XmlAttribute("EnchantNeedEXP")]  public int EnchantNeedEXP;              // 다음 강화 단계에 필요한 경험치
}
