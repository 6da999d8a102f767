/*
 * Describes one item row loaded from XML: raw name, type and grades, icons, sell and skill values,
 * six option slots and three set-option slots. XmlSerializer fills flat numbered attributes such
 * as OptionPoint_3 or UpPointPlus2_4 through properties that write into fixed-size arrays. The
 * field initializers create those arrays before any setter runs. The query methods then read the
 * arrays to total the option points for one option type, optionally adding each matching slot's
 * per-enchant bonus.
 */
using System.Xml.Serialization;

public class ItemTableData : BaseProperty
{
	/// <summary>
	/// Raw, uncolored text from the Name attribute; the read-only Name property below formats it
	/// for display.
	/// </summary>
	[XmlAttribute("Name")]
	public string name = string.Empty;

	/// <summary>
	/// Six option slots; slot k is filled by OptionType_k. Writing this array directly skips the
	/// OptionData lookup those properties perform.
	/// </summary>
	public OptionTypeEnum[] OptionType = new OptionTypeEnum[6];

	/// <summary>
	/// Parallel to OptionType: entry k holds what OptionTable returned for slot k's type when that
	/// slot's setter ran. It is not refreshed afterwards.
	/// </summary>
	public OptionTableData[] OptionData = new OptionTableData[6];

	/// <summary>
	/// Base point for each of the six slots. The array itself is excluded from XML, so it is loaded
	/// only through OptionPoint_1 to OptionPoint_6.
	/// </summary>
	[XmlIgnore]
	public int[] OptionPoint = new int[6];

	/// <summary>
	/// Per-enchant bonus for option slot 1: index e-1 holds the extra points at enchant level e,
	/// covering levels 1 to 5. UpPointPlus2 to UpPointPlus6 use the same layout for slots 2 to 6.
	/// </summary>
	[XmlIgnore]
	public int[] UpPointPlus1 = new int[5];

	[XmlIgnore]
	public int[] UpPointPlus2 = new int[5];

	[XmlIgnore]
	public int[] UpPointPlus3 = new int[5];

	[XmlIgnore]
	public int[] UpPointPlus4 = new int[5];

	[XmlIgnore]
	public int[] UpPointPlus5 = new int[5];

	[XmlIgnore]
	public int[] UpPointPlus6 = new int[5];

	/// <summary>
	/// Compared with kInventory in Name; inventory items never get a grade color.
	/// </summary>
	[XmlAttribute("ItemType")]
	public ItemTypeEnum ItemType;

	/// <summary>
	/// Values 1 to 6 select a color entry for Name, and any other value leaves the name uncolored.
	/// ItemGrade is separate and only feeds the letter from GetItemGradeToString.
	/// </summary>
	[XmlAttribute("Grade")]
	public int Grade;

	[XmlAttribute("ItemGrade")]
	public int ItemGrade;

	[XmlAttribute("UseItem")]
	public int UseItem;

	[XmlAttribute("Stack")]
	public int Stack;

	[XmlAttribute("IconID")]
	public string IconID;

	[XmlAttribute("IconBackID")]
	public string IconBackID;

	[XmlAttribute("SellItem")]
	public int SellItem;

	[XmlAttribute("SellItemNO")]
	public int SellItemNO;

	[XmlAttribute("OptionNO")]
	public int OptionNO;

	[XmlAttribute("SupportType")]
	public int SupportType;

	[XmlAttribute("MissionCheck")]
	public int MissionCheck;

	[XmlAttribute("SupportTime")]
	public int SupportTime;

	[XmlAttribute("SkillID")]
	public int SkillID;

	[XmlAttribute("SkillName")]
	public string SkillName;

	[XmlAttribute("SkillGaugeTime")]
	public int SkillGaugeTime;

	[XmlAttribute("GetGaugeTime")]
	public int GetGaugeTime;

	[XmlAttribute("GetGaugeDie")]
	public int GetGaugeDie;

	[XmlAttribute("MaxGauge")]
	public int MaxGauge;

	[XmlAttribute("BuffEffectCode")]
	public string BuffEffectCode;

	[XmlAttribute("MixPoint")]
	public int MixPoint;

	[XmlAttribute("DivestID")]
	public int DivestID;

	[XmlAttribute("DivestCount")]
	public int DivestCount;

	[XmlAttribute("ToolTip")]
	public string ToolTip;

	[XmlAttribute("AttributeID")]
	public int AttributeID;

	[XmlAttribute("SetID")]
	public int SetID;

	[XmlAttribute("SetCount")]
	public int SetCount;

	/// <summary>
	/// Read-only, so XmlSerializer skips it and only the name field is loaded. Example: Grade 3 on
	/// a non-inventory item reads the StringNote of the global entry ItemGradeColor_3, then returns
	/// that note, the raw name and [-].
	/// </summary>
	public string Name
	{
		get
		{
			if (this.Grade <= 0 || 6 < this.Grade || ItemTypeEnum.kInventory == this.ItemType)
			{
				return this.name;
			}
			string stringNote = Table<GlobalTableData>.GetProperty(string.Format("ItemGradeColor_{0}", this.Grade)).StringNote;
			return string.Format("{0}{1}[-]", stringNote, this.name);
		}
	}

	/// <summary>
	/// Maps ItemGrade 1 to 5 onto S, A, B, C and D. Any other value, including 0 or a negative
	/// number, yields a dash.
	/// </summary>
	public string GetItemGradeToString()
	{
		if (this.ItemGrade == 1)
		{
			return "S";
		}
		if (this.ItemGrade == 2)
		{
			return "A";
		}
		if (this.ItemGrade == 3)
		{
			return "B";
		}
		if (this.ItemGrade == 4)
		{
			return "C";
		}
		if (this.ItemGrade == 5)
		{
			return "D";
		}
		return "-";
	}

	/// <summary>
	/// Setting a slot type also stores the matching OptionTable entry in OptionData, which keeps
	/// the two arrays aligned. OptionType_2 to OptionType_6 do the same for their own slots.
	/// </summary>
	[XmlAttribute("OptionType_1")]
	public OptionTypeEnum OptionType_1
	{
		get
		{
			return this.OptionType[0];
		}
		set
		{
			this.OptionType[0] = value;
			// Also runs during XML loading, so OptionData reflects OptionTable as it stood when
			// this item was read.
			this.OptionData[0] = OptionTable.GetPropertyFromOptionType(value);
		}
	}

	[XmlAttribute("OptionType_2")]
	public OptionTypeEnum OptionType_2
	{
		get
		{
			return this.OptionType[1];
		}
		set
		{
			this.OptionType[1] = value;
			this.OptionData[1] = OptionTable.GetPropertyFromOptionType(value);
		}
	}

	[XmlAttribute("OptionType_3")]
	public OptionTypeEnum OptionType_3
	{
		get
		{
			return this.OptionType[2];
		}
		set
		{
			this.OptionType[2] = value;
			this.OptionData[2] = OptionTable.GetPropertyFromOptionType(value);
		}
	}

	[XmlAttribute("OptionType_4")]
	public OptionTypeEnum OptionType_4
	{
		get
		{
			return this.OptionType[3];
		}
		set
		{
			this.OptionType[3] = value;
			this.OptionData[3] = OptionTable.GetPropertyFromOptionType(value);
		}
	}

	[XmlAttribute("OptionType_5")]
	public OptionTypeEnum OptionType_5
	{
		get
		{
			return this.OptionType[4];
		}
		set
		{
			this.OptionType[4] = value;
			this.OptionData[4] = OptionTable.GetPropertyFromOptionType(value);
		}
	}

	[XmlAttribute("OptionType_6")]
	public OptionTypeEnum OptionType_6
	{
		get
		{
			return this.OptionType[5];
		}
		set
		{
			this.OptionType[5] = value;
			this.OptionData[5] = OptionTable.GetPropertyFromOptionType(value);
		}
	}

	/// <summary>
	/// Attribute OptionPoint_n maps to OptionPoint[n-1]. These accessors do no lookup or
	/// validation.
	/// </summary>
	[XmlAttribute("OptionPoint_1")]
	public int OptionPoint_1
	{
		get
		{
			return this.OptionPoint[0];
		}
		set
		{
			this.OptionPoint[0] = value;
		}
	}

	[XmlAttribute("OptionPoint_2")]
	public int OptionPoint_2
	{
		get
		{
			return this.OptionPoint[1];
		}
		set
		{
			this.OptionPoint[1] = value;
		}
	}

	[XmlAttribute("OptionPoint_3")]
	public int OptionPoint_3
	{
		get
		{
			return this.OptionPoint[2];
		}
		set
		{
			this.OptionPoint[2] = value;
		}
	}

	[XmlAttribute("OptionPoint_4")]
	public int OptionPoint_4
	{
		get
		{
			return this.OptionPoint[3];
		}
		set
		{
			this.OptionPoint[3] = value;
		}
	}

	[XmlAttribute("OptionPoint_5")]
	public int OptionPoint_5
	{
		get
		{
			return this.OptionPoint[4];
		}
		set
		{
			this.OptionPoint[4] = value;
		}
	}

	[XmlAttribute("OptionPoint_6")]
	public int OptionPoint_6
	{
		get
		{
			return this.OptionPoint[5];
		}
		set
		{
			this.OptionPoint[5] = value;
		}
	}

	/// <summary>
	/// Attribute UpPointPlusK_E writes enchant level E of slot K to UpPointPlusK[E-1]. For example,
	/// UpPointPlus3_2 lands in UpPointPlus3[1].
	/// </summary>
	[XmlAttribute("UpPointPlus1_1")]
	public int UpPointPlus1_1
	{
		get
		{
			return this.UpPointPlus1[0];
		}
		set
		{
			this.UpPointPlus1[0] = value;
		}
	}

	[XmlAttribute("UpPointPlus1_2")]
	public int UpPointPlus1_2
	{
		get
		{
			return this.UpPointPlus1[1];
		}
		set
		{
			this.UpPointPlus1[1] = value;
		}
	}

	[XmlAttribute("UpPointPlus1_3")]
	public int UpPointPlus1_3
	{
		get
		{
			return this.UpPointPlus1[2];
		}
		set
		{
			this.UpPointPlus1[2] = value;
		}
	}

	[XmlAttribute("UpPointPlus1_4")]
	public int UpPointPlus1_4
	{
		get
		{
			return this.UpPointPlus1[3];
		}
		set
		{
			this.UpPointPlus1[3] = value;
		}
	}

	[XmlAttribute("UpPointPlus1_5")]
	public int UpPointPlus1_5
	{
		get
		{
			return this.UpPointPlus1[4];
		}
		set
		{
			this.UpPointPlus1[4] = value;
		}
	}

	/// <summary>
	/// Slot 2's bonuses, read by the enchant overload of GetOptionPointWithType when OptionType_2
	/// matches.
	/// </summary>
	[XmlAttribute("UpPointPlus2_1")]
	public int UpPointPlus2_1
	{
		get
		{
			return this.UpPointPlus2[0];
		}
		set
		{
			this.UpPointPlus2[0] = value;
		}
	}

	[XmlAttribute("UpPointPlus2_2")]
	public int UpPointPlus2_2
	{
		get
		{
			return this.UpPointPlus2[1];
		}
		set
		{
			this.UpPointPlus2[1] = value;
		}
	}

	[XmlAttribute("UpPointPlus2_3")]
	public int UpPointPlus2_3
	{
		get
		{
			return this.UpPointPlus2[2];
		}
		set
		{
			this.UpPointPlus2[2] = value;
		}
	}

	[XmlAttribute("UpPointPlus2_4")]
	public int UpPointPlus2_4
	{
		get
		{
			return this.UpPointPlus2[3];
		}
		set
		{
			this.UpPointPlus2[3] = value;
		}
	}

	[XmlAttribute("UpPointPlus2_5")]
	public int UpPointPlus2_5
	{
		get
		{
			return this.UpPointPlus2[4];
		}
		set
		{
			this.UpPointPlus2[4] = value;
		}
	}

	/// <summary>
	/// Slot 3's bonuses, used only when OptionType_3 matches the requested type.
	/// </summary>
	[XmlAttribute("UpPointPlus3_1")]
	public int UpPointPlus3_1
	{
		get
		{
			return this.UpPointPlus3[0];
		}
		set
		{
			this.UpPointPlus3[0] = value;
		}
	}

	[XmlAttribute("UpPointPlus3_2")]
	public int UpPointPlus3_2
	{
		get
		{
			return this.UpPointPlus3[1];
		}
		set
		{
			this.UpPointPlus3[1] = value;
		}
	}

	[XmlAttribute("UpPointPlus3_3")]
	public int UpPointPlus3_3
	{
		get
		{
			return this.UpPointPlus3[2];
		}
		set
		{
			this.UpPointPlus3[2] = value;
		}
	}

	[XmlAttribute("UpPointPlus3_4")]
	public int UpPointPlus3_4
	{
		get
		{
			return this.UpPointPlus3[3];
		}
		set
		{
			this.UpPointPlus3[3] = value;
		}
	}

	[XmlAttribute("UpPointPlus3_5")]
	public int UpPointPlus3_5
	{
		get
		{
			return this.UpPointPlus3[4];
		}
		set
		{
			this.UpPointPlus3[4] = value;
		}
	}

	/// <summary>
	/// Slot 4's bonuses, used only when OptionType_4 matches the requested type.
	/// </summary>
	[XmlAttribute("UpPointPlus4_1")]
	public int UpPointPlus4_1
	{
		get
		{
			return this.UpPointPlus4[0];
		}
		set
		{
			this.UpPointPlus4[0] = value;
		}
	}

	[XmlAttribute("UpPointPlus4_2")]
	public int UpPointPlus4_2
	{
		get
		{
			return this.UpPointPlus4[1];
		}
		set
		{
			this.UpPointPlus4[1] = value;
		}
	}

	[XmlAttribute("UpPointPlus4_3")]
	public int UpPointPlus4_3
	{
		get
		{
			return this.UpPointPlus4[2];
		}
		set
		{
			this.UpPointPlus4[2] = value;
		}
	}

	[XmlAttribute("UpPointPlus4_4")]
	public int UpPointPlus4_4
	{
		get
		{
			return this.UpPointPlus4[3];
		}
		set
		{
			this.UpPointPlus4[3] = value;
		}
	}

	[XmlAttribute("UpPointPlus4_5")]
	public int UpPointPlus4_5
	{
		get
		{
			return this.UpPointPlus4[4];
		}
		set
		{
			this.UpPointPlus4[4] = value;
		}
	}

	/// <summary>
	/// Slot 5's bonuses, used only when OptionType_5 matches the requested type.
	/// </summary>
	[XmlAttribute("UpPointPlus5_1")]
	public int UpPointPlus5_1
	{
		get
		{
			return this.UpPointPlus5[0];
		}
		set
		{
			this.UpPointPlus5[0] = value;
		}
	}

	[XmlAttribute("UpPointPlus5_2")]
	public int UpPointPlus5_2
	{
		get
		{
			return this.UpPointPlus5[1];
		}
		set
		{
			this.UpPointPlus5[1] = value;
		}
	}

	[XmlAttribute("UpPointPlus5_3")]
	public int UpPointPlus5_3
	{
		get
		{
			return this.UpPointPlus5[2];
		}
		set
		{
			this.UpPointPlus5[2] = value;
		}
	}

	[XmlAttribute("UpPointPlus5_4")]
	public int UpPointPlus5_4
	{
		get
		{
			return this.UpPointPlus5[3];
		}
		set
		{
			this.UpPointPlus5[3] = value;
		}
	}

	[XmlAttribute("UpPointPlus5_5")]
	public int UpPointPlus5_5
	{
		get
		{
			return this.UpPointPlus5[4];
		}
		set
		{
			this.UpPointPlus5[4] = value;
		}
	}

	/// <summary>
	/// Slot 6's bonuses, used only when OptionType_6 matches the requested type.
	/// </summary>
	[XmlAttribute("UpPointPlus6_1")]
	public int UpPointPlus6_1
	{
		get
		{
			return this.UpPointPlus6[0];
		}
		set
		{
			this.UpPointPlus6[0] = value;
		}
	}

	[XmlAttribute("UpPointPlus6_2")]
	public int UpPointPlus6_2
	{
		get
		{
			return this.UpPointPlus6[1];
		}
		set
		{
			this.UpPointPlus6[1] = value;
		}
	}

	[XmlAttribute("UpPointPlus6_3")]
	public int UpPointPlus6_3
	{
		get
		{
			return this.UpPointPlus6[2];
		}
		set
		{
			this.UpPointPlus6[2] = value;
		}
	}

	[XmlAttribute("UpPointPlus6_4")]
	public int UpPointPlus6_4
	{
		get
		{
			return this.UpPointPlus6[3];
		}
		set
		{
			this.UpPointPlus6[3] = value;
		}
	}

	[XmlAttribute("UpPointPlus6_5")]
	public int UpPointPlus6_5
	{
		get
		{
			return this.UpPointPlus6[4];
		}
		set
		{
			this.UpPointPlus6[4] = value;
		}
	}

	/// <summary>
	/// Sums the base points of every slot whose type matches, with no enchant bonus. Repeats add
	/// up: slots 1 and 4 of the same type with 10 and 5 points give 15. Unlike the enchant
	/// overload, it does not skip the default type, so asking for that type also totals slots whose
	/// type was never set.
	/// </summary>
	public int GetOptionPointWithType(OptionTypeEnum optionType)
	{
		int num = 0;
		if (this.OptionType_1 == optionType)
		{
			num += this.OptionPoint_1;
		}
		if (this.OptionType_2 == optionType)
		{
			num += this.OptionPoint_2;
		}
		if (this.OptionType_3 == optionType)
		{
			num += this.OptionPoint_3;
		}
		if (this.OptionType_4 == optionType)
		{
			num += this.OptionPoint_4;
		}
		if (this.OptionType_5 == optionType)
		{
			num += this.OptionPoint_5;
		}
		if (this.OptionType_6 == optionType)
		{
			num += this.OptionPoint_6;
		}
		return num;
	}

	/// <summary>
	/// Three set-option slots. Unlike OptionType_n, their setters do no OptionTable lookup, so
	/// there is no parallel data array.
	/// </summary>
	public OptionTypeEnum[] SetOptionType = new OptionTypeEnum[3];

	[XmlAttribute("SetOptionType_1")]
	public OptionTypeEnum SetOptionType_1
	{
		get
		{
			return this.SetOptionType[0];
		}
		set
		{
			this.SetOptionType[0] = value;
		}
	}

	[XmlAttribute("SetOptionType_2")]
	public OptionTypeEnum SetOptionType_2
	{
		get
		{
			return this.SetOptionType[1];
		}
		set
		{
			this.SetOptionType[1] = value;
		}
	}

	[XmlAttribute("SetOptionType_3")]
	public OptionTypeEnum SetOptionType_3
	{
		get
		{
			return this.SetOptionType[2];
		}
		set
		{
			this.SetOptionType[2] = value;
		}
	}

	/// <summary>
	/// Points for the three set slots, loaded only through SetOptionPoint_1 to SetOptionPoint_3.
	/// </summary>
	[XmlIgnore]
	public int[] SetOptionPoint = new int[3];

	[XmlAttribute("SetOptionPoint_1")]
	public int SetOptionPoint_1
	{
		get
		{
			return this.SetOptionPoint[0];
		}
		set
		{
			this.SetOptionPoint[0] = value;
		}
	}

	[XmlAttribute("SetOptionPoint_2")]
	public int SetOptionPoint_2
	{
		get
		{
			return this.SetOptionPoint[1];
		}
		set
		{
			this.SetOptionPoint[1] = value;
		}
	}

	[XmlAttribute("SetOptionPoint_3")]
	public int SetOptionPoint_3
	{
		get
		{
			return this.SetOptionPoint[2];
		}
		set
		{
			this.SetOptionPoint[2] = value;
		}
	}

	/// <summary>
	/// Uses the same matching rule as the base overload, but over the three set slots. A type held
	/// by several slots sums their points, and no match gives 0.
	/// </summary>
	public int GetSetOptionPointWithType(OptionTypeEnum optionType)
	{
		int num = 0;
		if (this.SetOptionType_1 == optionType)
		{
			num += this.SetOptionPoint_1;
		}
		if (this.SetOptionType_2 == optionType)
		{
			num += this.SetOptionPoint_2;
		}
		if (this.SetOptionType_3 == optionType)
		{
			num += this.SetOptionPoint_3;
		}
		return num;
	}

	/// <summary>
	/// Adds each matching slot's base point and, when enchant is 1 to 5, that slot's bonus at index
	/// enchant-1. Example: slot 2 matching with OptionPoint_2 20 at enchant 3 gives 20 plus
	/// UpPointPlus2_3. Enchant 0, a negative value or anything above 5 adds base points only.
	/// </summary>
	public int GetOptionPointWithType(OptionTypeEnum optionType, int enchant)
	{
		int num = 0;
		// For the default enum value the method returns 0 at once, so slots whose type was never
		// set never contribute.
		if (optionType != default(OptionTypeEnum))
		{
			if (this.OptionType_1 == optionType)
			{
				num += this.OptionPoint_1;
				// The bounds check uses each array's actual length, so an enchant above 5 adds
				// nothing instead of throwing.
				if (0 < enchant && enchant - 1 < this.UpPointPlus1.Length)
				{
					num += this.UpPointPlus1[enchant - 1];
				}
			}
			if (this.OptionType_2 == optionType)
			{
				num += this.OptionPoint_2;
				if (0 < enchant && enchant - 1 < this.UpPointPlus2.Length)
				{
					num += this.UpPointPlus2[enchant - 1];
				}
			}
			if (this.OptionType_3 == optionType)
			{
				num += this.OptionPoint_3;
				if (0 < enchant && enchant - 1 < this.UpPointPlus3.Length)
				{
					num += this.UpPointPlus3[enchant - 1];
				}
			}
			if (this.OptionType_4 == optionType)
			{
				num += this.OptionPoint_4;
				if (0 < enchant && enchant - 1 < this.UpPointPlus4.Length)
				{
					num += this.UpPointPlus4[enchant - 1];
				}
			}
			if (this.OptionType_5 == optionType)
			{
				num += this.OptionPoint_5;
				if (0 < enchant && enchant - 1 < this.UpPointPlus5.Length)
				{
					num += this.UpPointPlus5[enchant - 1];
				}
			}
			if (this.OptionType_6 == optionType)
			{
				num += this.OptionPoint_6;
				if (0 < enchant && enchant - 1 < this.UpPointPlus6.Length)
				{
					num += this.UpPointPlus6[enchant - 1];
				}
			}
		}
		return num;
	}
}
