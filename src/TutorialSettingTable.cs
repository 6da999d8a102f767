/*
 * Holds tutorial starting settings read from XML: six resource counts, a QuestMonstTableCode,
 * three main team hero IDs and four TB hero slots. Wrapper properties route the hero attributes
 * into MainTeamHero and TBHeroSlot, whose sizes come from the two constants.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[XmlRoot("TutorialSettingTable")]
public class TutorialSettingTable : Table<TutorialSettingTableData>
{
	[XmlArray("TutorialSettings"), XmlArrayItem("TutorialSetting")]
	public TutorialSettingTableData[] TutorialSettingList { get { return DataList; } set { DataList = value; } }
}

public class TutorialSettingTableData : BaseProperty
{
	/// <summary>
	/// These constants size MainTeamHero and TBHeroSlot. The wrappers write up to index 2 and index
	/// 3, so lowering either constant makes loading throw.
	/// </summary>
	const int kMaxMainTeamHero = 3;
	const int kMaxTBHeroSlot = 4;

	[XmlAttribute("Tu_AttributeStone_Count")]
	public int Tu_AttributeStone_Count = System.Int32.Parse("0");

	[XmlAttribute("Tu_MetalFragment_Count")]
	public int Tu_MetalFragment_Count = System.Int32.Parse("0");

	[XmlAttribute("Tu_Ore_Count")]
	public int Tu_Ore_Count = System.Int32.Parse("0");

	[XmlAttribute("Tu_Leather_Count")]
	public int Tu_Leather_Count = System.Int32.Parse("0");

	[XmlAttribute("Tu_MysticalWater_Count")]
	public int Tu_MysticalWater_Count = System.Int32.Parse("0");

	[XmlAttribute("Tu_Gold_Count")]
	public int Tu_Gold_Count = System.Int32.Parse("0");

	/// <summary>
	/// These arrays carry no XmlIgnore, so XmlSerializer also maps them as child elements. The
	/// attribute properties below still write into them by index; for example, TB_HeroSlot_4 sets
	/// TBHeroSlot[3].
	/// </summary>
	public int[] MainTeamHero = new int[kMaxMainTeamHero];
	public int[] TBHeroSlot = new int[kMaxTBHeroSlot];
	
	[XmlAttribute("QuestMonstTableCode")]
	public int QuestMonstTableCode = System.Int32.Parse("0");

	[XmlAttribute("MainTeamHero_1")]
	public int MainTeamHero_1 { get { return MainTeamHero[0]; } set { MainTeamHero[0] = value; } }
	
	[XmlAttribute("MainTeamHero_2")]
	public int MainTeamHero_2 { get { return MainTeamHero[1]; } set { MainTeamHero[1] = value; } }

	[XmlAttribute("MainTeamHero_3")]
	public int MainTeamHero_3 { get { return MainTeamHero[2]; } set { MainTeamHero[2] = value; } }

	[XmlAttribute("TB_HeroSlot_1")]
	public int TB_HeroSlot_1 { get { return TBHeroSlot[0]; } set { TBHeroSlot[0] = value; } }

	[XmlAttribute("TB_HeroSlot_2")]
	public int TB_HeroSlot_2 { get { return TBHeroSlot[1]; } set { TBHeroSlot[1] = value; } }

	[XmlAttribute("TB_HeroSlot_3")]
	public int TB_HeroSlot_3 { get { return TBHeroSlot[2]; } set { TBHeroSlot[2] = value; } }

	[XmlAttribute("TB_HeroSlot_4")]
	public int TB_HeroSlot_4 { get { return TBHeroSlot[3]; } set { TBHeroSlot[3] = value; } }
}
