/*
 * Defines the XML-mapped row classes and table wrappers for hero enchant experience, inventory
 * expansion costs, hero evolution requirements, random level-up ranges, equipment items, prefixes,
 * sets, enchanting, enchant points, main option growth and adventure stages. Each table class
 * exposes the inherited DataList as a named XML array so XmlSerializer can fill it, and each row
 * class maps its fields to XML attributes. Some rows keep numbered attributes in a fixed-size
 * array so callers can index them by position. The static helpers search the loaded rows by field
 * values and return a row, an ID, a summed count or a stat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[XmlRootAttribute("HeroEnchantEXPInfoTable")]
public class HeroEnchantEXPInfoTable : Table<HeroEnchantEXPInfoTableData>
{
	#region Property
    /// <summary>
    /// The serializer reads and writes rows only through this property, which forwards to the
    /// inherited DataList; every table class below repeats this pattern with its own element names.
    /// </summary>
    [XmlArray("HeroEnchantEXPInfos"), XmlArrayItem("HeroEnchantEXPInfo")]
    public HeroEnchantEXPInfoTableData[] HeroEnchantEXPInfoList
	{
		get { return DataList; }
		set { DataList = value; }
	}
	#endregion
}
/// <summary>
/// One row per hero grade and material type; the six step attributes fill one shared array.
/// </summary>
public class HeroEnchantEXPInfoTableData : BaseProperty
{
	#region Properties
	[XmlAttribute("HeroGrade")]
	public int HeroGrade;
	
	[XmlAttribute("MaterialType")]
	public int MaterialType;

	// 강화 단계에 따른 필요 경험치
	[XmlIgnore]
	private int[] _enchantSteps_EXP = new int[6];
	/// <summary>
	/// Returns the backing array itself rather than a copy, so writes through it change what
	/// EnchantStep0_EXP to EnchantStep5_EXP return; valid indexes are 0 to 5.
	/// </summary>
	public int[] EnchantSetps_EXP
	{
		get { return _enchantSteps_EXP; }
	}
	
	/// <summary>
	/// Each numbered property reads or writes one slot of the array, so loading the six attributes
	/// from XML fills indexes 0 through 5 in order.
	/// </summary>
	[XmlAttribute("EnchantStep0_EXP")]
	public int EnchantStep0_EXP
	{
		get { return _enchantSteps_EXP[0]; }
		set { _enchantSteps_EXP[0] = value; }
	}
	
	[XmlAttribute("EnchantStep1_EXP")]
	public int EnchantStep1_EXP
	{
		get { return _enchantSteps_EXP[1]; }
		set { _enchantSteps_EXP[1] = value; }
	}

	[XmlAttribute("EnchantStep2_EXP")]
	public int EnchantStep2_EXP
	{
		get { return _enchantSteps_EXP[2]; }
		set { _enchantSteps_EXP[2] = value; }
	}

	[XmlAttribute("EnchantStep3_EXP")]
	public int EnchantStep3_EXP
	{
		get { return _enchantSteps_EXP[3]; }
		set { _enchantSteps_EXP[3] = value; }
	}

	[XmlAttribute("EnchantStep4_EXP")]
	public int EnchantStep4_EXP
	{
		get { return _enchantSteps_EXP[4]; }
		set { _enchantSteps_EXP[4] = value; }
	}

	[XmlAttribute("EnchantStep5_EXP")]
	public int EnchantStep5_EXP
	{
		get { return _enchantSteps_EXP[5]; }
		set { _enchantSteps_EXP[5] = value; }
	}
	#endregion
}
[XmlRootAttribute("HeroItemInvenTable")]
public class HeroItemInvenTable : Table<HeroItemInvenTableData>
{
	#region Properties
    [XmlArray("HeroItemInvens"), XmlArrayItem("HeroItemInven")]
    public HeroItemInvenTableData[] HeroItemInvenList
	{
		get { return DataList; }
		set { DataList = value; }
	}
	#endregion
}
/// <summary>
/// Inventory expansion row: Add_Inven is paid for with CostItemCount of the item CostItemID.
/// </summary>
public class HeroItemInvenTableData : BaseProperty
{
	#region Properties
	[XmlAttribute("Add_Inven")]
	public int Add_Inven;

	[XmlAttribute("CostItemID")]
	public int CostItemID;

	[XmlAttribute("CostItemCount")]
	public int CostItemCount;

	#endregion
}
[XmlRootAttribute("HeroEvolutionConditionTable")]
public class HeroEvolutionConditionTable : Table<HeroEvolutionConditionTableData>
{
	#region Property
    [XmlArray("HeroEvolutionConditions"), XmlArrayItem("HeroEvolutionCondition")]
    public HeroEvolutionConditionTableData[] HeroEvolutionConditionList
	{
		get { return DataList; }
		set { DataList = value; }
	}
	#endregion

	/// <summary>
	/// Returns the row whose HeroGrade and ClassType both equal the arguments; when several rows
	/// match, the one Find picks is the one used.
	/// </summary>
	public static HeroEvolutionConditionTableData GetEvolutionTableData(int grade, int type)
	{
		HeroEvolutionConditionTableData data = TableList.Find((val) =>
			{
				return val.HeroGrade == grade && val.ClassType == type;
			});

		return data;
	}
}
public class HeroEvolutionConditionTableData : BaseProperty
{
	#region Properties
	[XmlAttribute("ClassType")]
	public int ClassType;

	[XmlAttribute("HeroGrade")]
	public int HeroGrade;

	[XmlAttribute("ConditionLevel")]
	public int ConditionLevel;

	[XmlAttribute("ConditionEnchantStep")]
	public int ConditionEnchantStep;

	[XmlAttribute("MaterialHeroGrade")]
	public int MaterialHeroGrade;

	[XmlAttribute("MaterialHeroCount")]
	public int MaterialHeroCount;

	[XmlAttribute("MaterialItemUse")]
	public int MaterialItemUse;

	// 진화 필요 재료 아이템 id 1 ~ 5
	[XmlIgnore]
	public int[] MaterialItem_IDs = new int[5];
	/// <summary>
	/// MaterialItem1_ID maps to index 0, so attribute number N always lands at index N-1.
	/// </summary>
	[XmlAttribute("MaterialItem1_ID")]
	public int MaterialItem1_ID
	{
		get { return MaterialItem_IDs[0]; }
		set { MaterialItem_IDs[0] = value; }
	}
	[XmlAttribute("MaterialItem2_ID")]
	public int MaterialItem2_ID
	{
		get { return MaterialItem_IDs[1]; }
		set { MaterialItem_IDs[1] = value; }
	}
	[XmlAttribute("MaterialItem3_ID")]
	public int MaterialItem3_ID
	{
		get { return MaterialItem_IDs[2]; }
		set { MaterialItem_IDs[2] = value; }
	}
	[XmlAttribute("MaterialItem4_ID")]
	public int MaterialItem4_ID
	{
		get { return MaterialItem_IDs[3]; }
		set { MaterialItem_IDs[3] = value; }
	}
	[XmlAttribute("MaterialItem5_ID")]
	public int MaterialItem5_ID
	{
		get { return MaterialItem_IDs[4]; }
		set { MaterialItem_IDs[4] = value; }
	}

	// 진화 필요 재료 아이템 수량 1 ~ 5
	[XmlIgnore]
	public int[] MaterialItem_Counts = new int[5];
	[XmlAttribute("MaterialItem1_Count")]
	public int MaterialItem1_Count
	{
		get { return MaterialItem_Counts[0]; }
		set { MaterialItem_Counts[0] = value; }
	}
	[XmlAttribute("MaterialItem2_Count")]
	public int MaterialItem2_Count
	{
		get { return MaterialItem_Counts[1]; }
		set { MaterialItem_Counts[1] = value; }
	}
	[XmlAttribute("MaterialItem3_Count")]
	public int MaterialItem3_Count
	{
		get { return MaterialItem_Counts[2]; }
		set { MaterialItem_Counts[2] = value; }
	}
	[XmlAttribute("MaterialItem4_Count")]
	public int MaterialItem4_Count
	{
		get { return MaterialItem_Counts[3]; }
		set { MaterialItem_Counts[3] = value; }
	}
	[XmlAttribute("MaterialItem5_Count")]
	public int MaterialItem5_Count
	{
		get { return MaterialItem_Counts[4]; }
		set { MaterialItem_Counts[4] = value; }
	}

	[XmlAttribute("CostItemID")]
	public int CostItemID;

	[XmlAttribute("CostItemCount")]
	public int CostItemCount;
	#endregion
}
[XmlRootAttribute("RandomLevelUpInfoTable")]
public class RandomLevelUpInfoTable : Table<RandomLevelUpInfoTableData>
{
	#region Properties
	[XmlArray("RandomLevelUpInfos"), XmlArrayItem("RandomLevelUpInfo")]
	public RandomLevelUpInfoTableData[] RandomLevelUpInfoList
	{
		get { return DataList; }
		set { DataList = value; }
	}
	#endregion

	/// <summary>
	/// Looks up the row by exact HeroLevel, searching m_table rather than DataList; Min and Max on
	/// the row give the range for that level.
	/// </summary>
	public static RandomLevelUpInfoTableData GetPropertyFromLevel(int level)
	{
		RandomLevelUpInfoTableData data = m_table.Find((RandomLevelUpInfoTableData val) => 
		{
			return val.HeroLevel == level; 
		});

		return data;
	}
}
public class RandomLevelUpInfoTableData : BaseProperty
{
	#region Properties
	[XmlAttribute("HeroLevel")]
	public int HeroLevel;

	[XmlAttribute("Min")]
	public int Min;

	[XmlAttribute("Max")]
	public int Max;
	#endregion
}
[XmlRootAttribute("EquipItemTable")]
public class EquipItemTable : Table<EquipItemTableData>
{
	#region Property
	[XmlArray("EquipItems"), XmlArrayItem("EquipItem")]
	public EquipItemTableData[] EquipItemList
	{
		get { return DataList; }
		set	{ DataList = value; }
	}
	#endregion

	/// <summary>
	/// Collects the IDs of every non-null row whose Set_ID equals setId, in table order. A setId of
	/// 0 or less returns null without scanning, and a set with no matching rows also returns null
	/// instead of an empty array. Example: setId 3 matched by rows with IDs 101 and 105 gives {101,
	/// 105}.
	/// </summary>
	public static int[] GetSetItems(int setId)
	{
		if (setId > 0)
		{
			List<int> result = new List<int>();
			for (int i = 0; i < m_table.Count; ++i)
			{
				// Null entries in m_table are skipped so that reading Set_ID cannot throw.
				if (m_table[i] != null) 
				{
					if (m_table[i].Set_ID == setId) {
						result.Add(m_table[i].ID);
					}
				}
			}

			if (result.Count > 0) {
				return result.ToArray();
			} else {
				result = null;
			}
		}
		return null;
	}
}
public class EquipItemTableData : BaseProperty
{
	#region Properties
	[XmlAttribute("ItemType")]
	public ItemTypeEnum ItemType;

	[XmlAttribute("SlotNumber")]
	public int SlotNumber;

	[XmlAttribute("Star")]
	public int Star;

	[XmlAttribute("Rare")]
	public EquipEnum.Rarity Rare;

	[XmlAttribute("Set_ID")]
	public int Set_ID;

	[XmlAttribute("Sell_Gold")]
	public int Sell_Gold;

	[XmlAttribute("Disarm_Gold")]
	public int Disarm_Gold;

	[XmlAttribute("AttributeID")]
	public int AttributeID;

	[XmlAttribute("Icon_Name")]
	public string Icon_Name = string.Empty;

	[XmlAttribute("MaxStackCount")]
	public int MaxStackCount;
	#endregion

	#region Propertise2
	/// <summary>
	/// Static name used when no attribute icon applies; XmlIgnore keeps it out of the serialized
	/// row.
	/// </summary>
	[XmlIgnore]
	public static string AttrIconDefault
	{
		get { return "attribute_space"; }
	}

	/// <summary>
	/// Grades 1 to 6 map to attribute_grade01 to attribute_grade06; any other value, including 0,
	/// negatives and 7 or more, falls through to attribute_grade00.
	/// </summary>
	public static string AttrIconBackName(int grade)
	{
		if (grade == 1)
			return "attribute_grade01";
		else if (grade == 2)
			return "attribute_grade02";
		else if (grade == 3)
			return "attribute_grade03";
		else if (grade == 4)
			return "attribute_grade04";
		else if (grade == 5)
			return "attribute_grade05";
		else if (grade == 6)
			return "attribute_grade06";
		
		return "attribute_grade00";
	}


	/// <summary>
	/// Color.white marks "not yet computed"; none of the switch branches below assigns white, so
	/// the switch runs once per row.
	/// </summary>
	[XmlIgnore]
	private Color _rareColor = Color.white;
	public Color RareColor
	{
		// The color is picked on first read from Rare and then cached, so a later change to Rare
		// does not change what this returns. Rarities without a case get the default color.
		get 
		{
			if (_rareColor == Color.white)
			{
				switch (Rare)
				{
				case EquipEnum.Rarity.kNormal:		_rareColor = new Color(0.49803922f, 0.49803922f, 0.49803922f, 1f);
					break;

				case EquipEnum.Rarity.kMagic:		_rareColor = new Color(0f, 0.6862745f, 0.3137255f, 1f);
					break;

				case EquipEnum.Rarity.kRare:		_rareColor = new Color(0f, 0.6862745f, 0.9372549f, 1f);
					break;

				case EquipEnum.Rarity.kHero:		_rareColor = new Color(1f, 0.74509805f, 0f, 1f);
					break;

				case EquipEnum.Rarity.kLegendary:	_rareColor = new Color(0.4392157f, 0.1882353f, 0.62352943f, 1f);
					break;

				default:							_rareColor = new Color(0f, 0f, 0f, 1f);
					break;
				}
			}
			return _rareColor;
		}
	}
	
	[XmlIgnore]
	public string RareToString
	{
		get 
		{
			// Letter grades from C for kNormal up to SS for kLegendary; a rarity with no case
			// returns an empty string.
			switch (Rare)
			{
			case EquipEnum.Rarity.kNormal:		return "C";
			case EquipEnum.Rarity.kMagic:		return "B";
			case EquipEnum.Rarity.kRare:		return "A";
			case EquipEnum.Rarity.kHero:		return "S";
			case EquipEnum.Rarity.kLegendary:	return "SS";
			}
			return string.Empty;
		}
	}
	#endregion
}
[XmlRootAttribute("EquipItemPrefixTable")]
public class EquipItemPrefixTable : Table<EquipItemPrefixTableData>
{
	#region Properties
	[XmlArray("EquipItemPrefixs"), XmlArrayItem("EquipItemPrefix")]
	public EquipItemPrefixTableData[] EquipItemPrefixList
	{
		get { return DataList; }
		set	{ DataList = value; }
	}
	#endregion
}
public class EquipItemPrefixTableData : BaseProperty
{
	#region Properties
	[XmlAttribute("Star")]
	public int Star;

	[XmlAttribute("Attribute_Type")]
	public OptionTypeEnum Attribute_Type;
	
	[XmlAttribute("Attribute_Stat")]
	public int Attribute_Stat;

	[XmlAttribute("Prefix_Option")]
	public int Prefix_Option;

	[XmlAttribute("Prefix_Text")]
	public string Prefix_Text = string.Empty;
	#endregion
}
[XmlRootAttribute("EquipItemSetTable")]
public class EquipItemSetTable : Table<EquipItemSetTableData>
{
	#region Properties
	[XmlArray("EquipItemSets"), XmlArrayItem("EquipItemSet")]
	public EquipItemSetTableData[] EquipItemSetList
	{
		get { return DataList; }
		set	{ DataList = value; }
	}
	#endregion
}
public class EquipItemSetTableData : BaseProperty
{
	#region Properties
	[XmlAttribute("Set_Opt1_WearNo")]
	public int Set_Opt1_WearNo;
	[XmlAttribute("Set_Opt1_Type")]
	public OptionTypeEnum Set_Opt1_Type;
	[XmlAttribute("Set_Opt1_State")]
	public int Set_Opt1_State;

	[XmlAttribute("Set_Opt2_WearNo")]
	public int Set_Opt2_WearNo;
	[XmlAttribute("Set_Opt2_Type")]
	public OptionTypeEnum Set_Opt2_Type;
	[XmlAttribute("Set_Opt2_State")]
	public int Set_Opt2_State;

	[XmlAttribute("Set_Opt3_WearNo")]
	public int Set_Opt3_WearNo;
	[XmlAttribute("Set_Opt3_Type")]
	public OptionTypeEnum Set_Opt3_Type;
	[XmlAttribute("Set_Opt3_State")]
	public int Set_Opt3_State;

	[XmlAttribute("Set_Opt4_WearNo")]
	public int Set_Opt4_WearNo;
	[XmlAttribute("Set_Opt4_Type")]
	public OptionTypeEnum Set_Opt4_Type;
	[XmlAttribute("Set_Opt4_State")]
	public int Set_Opt4_State;

	[XmlAttribute("Set_Item1_Star")]
	public int Set_Item1_Star;
	[XmlAttribute("Set_Item1_Icon")]
	public string Set_Item1_Icon;
	[XmlAttribute("Set_Item1_Name")]
	public string Set_Item1_Name;

	[XmlAttribute("Set_Item2_Star")]
	public int Set_Item2_Star;
	[XmlAttribute("Set_Item2_Icon")]
	public string Set_Item2_Icon;
	[XmlAttribute("Set_Item2_Name")]
	public string Set_Item2_Name;

	[XmlAttribute("Set_Item3_Star")]
	public int Set_Item3_Star;
	[XmlAttribute("Set_Item3_Icon")]
	public string Set_Item3_Icon;
	[XmlAttribute("Set_Item3_Name")]
	public string Set_Item3_Name;

	[XmlAttribute("Set_Item4_Star")]
	public int Set_Item4_Star;
	[XmlAttribute("Set_Item4_Icon")]
	public string Set_Item4_Icon;
	[XmlAttribute("Set_Item4_Name")]
	public string Set_Item4_Name;

	[XmlAttribute("Set_Item5_Star")]
	public int Set_Item5_Star;
	[XmlAttribute("Set_Item5_Icon")]
	public string Set_Item5_Icon;
	[XmlAttribute("Set_Item5_Name")]
	public string Set_Item5_Name;

	[XmlAttribute("Set_Item6_Star")]
	public int Set_Item6_Star;
	[XmlAttribute("Set_Item6_Icon")]
	public string Set_Item6_Icon;
	[XmlAttribute("Set_Item6_Name")]
	public string Set_Item6_Name;

	[XmlAttribute("Text")]
	public string Text = string.Empty;
	#endregion
}
[XmlRootAttribute("EquipItemEnchantTable")]
public class EquipItemEnchantTable : Table<EquipItemEnchantTableData>
{
	#region Property
	[XmlArray("EquipItemEnchants"), XmlArrayItem("EquipItemEnchant")]
	public EquipItemEnchantTableData[] EquipItemEnchantList
	{
		get { return DataList; }
		set { DataList = value; }
	}
	#endregion

	/// <summary>
	/// Finds the rule for moving from mainEnchant to the next step: Main_Star equal to mainGrade,
	/// Enchant_Step equal to mainEnchant + 1 and Material_Star equal to materialGrade. Example: a
	/// 4-star item at step 2 fed a 3-star material looks for the row (4, 3, 3). Array.Find returns
	/// null when no row matches.
	/// </summary>
	public static EquipItemEnchantTableData GetAfterEnchantValue(int mainGrade, int mainEnchant, int materialGrade)
	{
		return Array.Find(DataList, (EquipItemEnchantTableData data) => 
		{
			return data.Main_Star == mainGrade && data.Enchant_Step == mainEnchant + 1 && data.Material_Star == materialGrade;
		});
	}
}
public class EquipItemEnchantTableData : BaseProperty
{
	#region Properties
	[XmlAttribute("Main_Star")]
	public int Main_Star;

	[XmlAttribute("Material_Star")]
	public int Material_Star;

	[XmlAttribute("Enchant_Step")]
	public int Enchant_Step;

	[XmlAttribute("Enchant_Rate")]
	public int Enchant_Rate;

	[XmlAttribute("Fail_Point")]
	public int Fail_Point;

	[XmlAttribute("Gold")]
	public int Gold;
	#endregion
}
[XmlRootAttribute("EquipItemEnchantPointTable")]
public class EquipItemEnchantPointTable : Table<EquipItemEnchantPointTableData>
{
	#region Property
	[XmlArray("EquipItemEnchantPoints"), XmlArrayItem("EquipItemEnchantPoint")]
	public EquipItemEnchantPointTableData[] EquipItemEnchantPointList
	{
		get { return DataList; }
		set { DataList = value; }
	}
	#endregion

	/// <summary>
	/// Returns 0 without a lookup for point 0 or less. Otherwise it takes the first row whose
	/// inclusive range MinPoint..MaxPoint contains point, and returns 0 when no range does.
	/// </summary>
	public static int GetPointRate(int point)
	{
		int rate = 0;
		if (point > 0)
		{
			EquipItemEnchantPointTableData data = Array.Find(DataList, (val) =>
			{
				return val.MinPoint <= point && val.MaxPoint >= point;
			});

			if (data != null)
			{
				// Integer division truncates, so Add_Rate 250 gives 2 and any Add_Rate below 100
				// gives 0.
				return (data.Add_Rate / 100);
			}
		}

		return rate;
	}
}
public class EquipItemEnchantPointTableData : BaseProperty
{
	#region Properties
	[XmlAttribute("MinPoint")]
	public int MinPoint;

	[XmlAttribute("MaxPoint")]
	public int MaxPoint;

	[XmlAttribute("Add_Rate")]
	public int Add_Rate;
	#endregion
}
[XmlRootAttribute("EquipItemMainOptionTable")]
public class EquipItemMainOptionTable : Table<EquipItemMainOptionTableData>
{
	#region Property
	[XmlArray("EquipItemMainOptions"), XmlArrayItem("EquipItemMainOption")]
	public EquipItemMainOptionTableData[] EquipItemMainOptionList
	{
		get { return DataList; }
		set	{ DataList = value; }
	}
	#endregion

	/// <summary>
	/// Looks up the main option value for the next enchant level: enchant 19 reads the row with
	/// EnchantLevel 20, while enchant 20 or higher returns 0 without a lookup. The row must also
	/// match grade, rarity and slot. The result is 0 when no row matches.
	/// </summary>
	public static int GetAfterEnchantValue(int grade, int enchant, EquipEnum.Rarity rare, EquipEnum.Place slot, OptionTypeEnum mainOption)
	{
		int statValue = 0;
		if (enchant < 20)
		{
			EquipItemMainOptionTableData data = Array.Find(DataList, (EquipItemMainOptionTableData val) => 
			{
				return val.Star == grade && val.Rare == rare && val.Equip_Type == slot && val.EnchantLevel == (enchant + 1);
			});

			if (data != null)
			{
				// Each option type reads one column; an option type not in this chain leaves
				// statValue at 0.
				if (mainOption == OptionTypeEnum.kMAX_HP_PLUS) {
					statValue = data.HP;
				}
				else if (mainOption == OptionTypeEnum.kMAX_HP_RATE) {
					statValue = data.HP_Rate;
				}
				else if (mainOption == OptionTypeEnum.kATTACK_PLUS) {
					statValue = data.Attack;
				}
				else if (mainOption == OptionTypeEnum.kATTACK_RATE) {
					statValue = data.Attack_Rate;
				}
				else if (mainOption == OptionTypeEnum.kDEFENCE_PLUS) {
					statValue = data.Defens;
				}
				else if (mainOption == OptionTypeEnum.kDEFENCE_RATE) {
					statValue = data.Defens_Rate;
				}
				else if (mainOption == OptionTypeEnum.kCRITICAL_DAMAGE_PLUS) {
					statValue = data.Critical_Damage;
				}
				else if (mainOption == OptionTypeEnum.kCRITICAL_PLUS) {
					// kCRITICAL_PLUS reads Critical_Rate, not Critical_Damage, which belongs to
					// kCRITICAL_DAMAGE_PLUS.
					statValue = data.Critical_Rate;
				}
				else if (mainOption == OptionTypeEnum.kEVASION_PLUS) {
					statValue = data.Evasion_Rate;
				}
				else if (mainOption == OptionTypeEnum.kACCURACY_PLUS) {
					statValue = data.Accuracy_Rate;
				}
				else if (mainOption == OptionTypeEnum.kATTACK_SPEED_RATE) {
					statValue = data.Attack_Speed;
				}
				else if (mainOption == OptionTypeEnum.kRUN_SPEED_RATE) {
					statValue = data.Move_Speed;
				}
			}
		}
		return statValue;
	}
}
/// <summary>
/// One row per star, rarity, slot and enchant level; only the column picked by GetAfterEnchantValue
/// is used for a given option.
/// </summary>
public class EquipItemMainOptionTableData : BaseProperty
{
	#region Properties
	[XmlAttribute("Star")]
	public int Star;

	[XmlAttribute("Rare")]
	public EquipEnum.Rarity Rare;

	[XmlAttribute("Equip_Type")]
	public EquipEnum.Place Equip_Type;

	[XmlAttribute("EnchantLevel")]
	public int EnchantLevel;

	[XmlAttribute("HP")]
	public int HP;

	[XmlAttribute("HP_Rate")]
	public int HP_Rate;

	[XmlAttribute("Attack")]
	public int Attack;

	[XmlAttribute("Attack_Rate")]
	public int Attack_Rate;

	[XmlAttribute("Defens")]
	public int Defens;

	[XmlAttribute("Defens_Rate")]
	public int Defens_Rate;

	[XmlAttribute("Critical_Damage")]
	public int Critical_Damage;

	[XmlAttribute("Critical_Rate")]
	public int Critical_Rate;

	[XmlAttribute("Evasion_Rate")]
	public int Evasion_Rate;

	[XmlAttribute("Accuracy_Rate")]
	public int Accuracy_Rate;

	[XmlAttribute("Attack_Speed")]
	public int Attack_Speed;

	[XmlAttribute("Move_Speed")]
	public int Move_Speed;
	#endregion
}
[XmlRootAttribute("EquipItemInvenTable")]
public class EquipItemInvenTable : Table<EquipItemInvenTableData> 
{
	#region Properties
	[XmlArray("EquipItemInvens"), XmlArrayItem("EquipItemInven")]
	public EquipItemInvenTableData[] EquipItemInvenList
	{
		get { return DataList; }
		set { DataList = value; }
	}
	#endregion
}
/// <summary>
/// Same three-column layout as HeroItemInvenTableData, but for the equipment inventory.
/// </summary>
public class EquipItemInvenTableData : BaseProperty
{
	[XmlAttribute("Add_Inven")]
	public int Add_Inven;
	[XmlAttribute("CostItemID")]
	public int CostItemID;
	[XmlAttribute("CostItemCount")]
	public int CostItemCount;
}
[XmlRootAttribute("AdvStageTable")]
public class AdvStageTable : Table<AdvStageTableData>
{
	#region Properties
	[XmlArrayAttribute("AdvStages"), XmlArrayItemAttribute("AdvStage")]
	public AdvStageTableData[] AdvStageList
	{
		get { return DataList; }
		set { DataList = value; }
	}
	#endregion

	/// <summary>
	/// Sums GetClearPoint over every stage in the area whose DifficultyGrade is at or below level,
	/// so the total builds up across difficulties. Example: level 2 adds the stages of grade 2 and
	/// of every lower grade in that area.
	/// </summary>
	public static int GetStarTotalCountByLevel(int areaIdx, int level)
	{
		// 별갯수
		int totalStar = 0;
		for (int i = 0; i < DataList.Length; ++i) 
		{ 
			if (DataList[i].AreaType == areaIdx && DataList[i].DifficultyGrade <= level) 
			{
				totalStar += DataList[i].GetClearPoint;
			}		
		}
		return totalStar;
	}

	/// <summary>
	/// Counts the stars the player has earned, read from the adventure info held by the
	/// QuestLobbyUI instance. The result is 0 when adv_area_info is null. The per-level entry is
	/// indexed by areaIdx and then level without further checks.
	/// </summary>
	public static int GetStarMyCountByLevel(int areaIdx, int level)
	{
		// 별갯수
		int totalStar = 0;
		if (QuestLobbyUI.Instance.AdvInfoData.adv_area_info != null)
		{
			// Each key is treated as a stage ID and each value as the star count earned on that
			// stage.
			foreach (KeyValuePair<int, int> item in QuestLobbyUI.Instance.AdvInfoData.adv_area_info[areaIdx].levelGetStarCount[level])
			{
				// Only stages whose DifficultyGrade equals level exactly are counted, unlike the
				// total above, which includes lower grades.
				if (AdvStageTable.GetProperty(item.Key).DifficultyGrade == level)
					totalStar += item.Value;
			}
		}
		
		return totalStar;
	}

	/// <summary>
	/// Finds the stage whose NextStage points at stageIdx and returns that stage's ID, stopping at
	/// the first match in array order. A result of 0 means no stage leads to stageIdx.
	/// </summary>
	public static int GetBeforeStageID(int stageIdx)
	{
		int result = 0;
		for (int i = 0; i < DataList.Length; ++i)
		{
			if (DataList[i].NextStage == stageIdx)
			{
				result = DataList[i].ID;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Uses array order, so the first stage is whichever row comes first in the data. A null or
	/// empty list returns 0, the same value GetBeforeStageID uses for "none".
	/// </summary>
	public static int GetStageFirstID()
	{
		if (DataList != null && DataList.Length > 0)
		{
			return DataList[0].ID;
		}

		return 0;
	}
}
