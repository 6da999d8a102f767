/*
 * Maps an XML costume table onto rows, each tied to a base hero with sale, icon and sign settings
 * and up to three option attributes. Each attribute slot is filled from a TypeN/StatN pair of XML
 * attributes through properties that write into three parallel fixed-size arrays at index N-1.
 * Setting a type also looks up its option data in OptionTable at that moment, so AttributeData
 * reflects whatever OptionTable holds when the row is read. GetOptionPointWithType reads the
 * arrays back to total the stats of one option type.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("CostumeTable")]
public class CostumeTable : Table<CostumeTableData> 
{
    [XmlArrayAttribute("Costumes")]
    [XmlArrayItemAttribute("Costume")]
    public CostumeTableData[] CostumeList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class CostumeTableData : BaseProperty
{
    [XmlAttribute("BaseHeroID")]     public int BaseHeroID;
    [XmlAttribute("CostumePrefab")]  public string CostumePrefab;
    [XmlAttribute("SellItemID")]     public int SellItemID;
    [XmlAttribute("SellItemCount")]  public int SellItemCount;
    [XmlAttribute("IconID")]         public string IconID;
	[XmlAttribute("Sell_Type")]	     public int Sell_Type;
	[XmlAttribute("Sell_Time")]	     public int Sell_Time;
	[XmlAttribute("Sign_Text")]      public string Sign_Text;
	[XmlAttribute("Sign_Output")]    public int Sign_Output;

	/// <summary>
	/// Slot i of AttributeType, AttributeData and AtrributeStat always describes the same
	/// attribute; the length of 3 matches the three Attribute properties below.
	/// </summary>
	public OptionTypeEnum[] AttributeType = new OptionTypeEnum[3];
	public OptionTableData[] AttributeData = new OptionTableData[3];	   // enum을 인덱스로 찾아서 사용한다.
	public int[] AtrributeStat = new int[3];

	/// <summary>
	/// kNONE_OPTION clears the slot's option data to null; any other type stores the row
	/// OptionTable returns for it.
	/// </summary>
	[XmlAttribute("Attribute1_Type")]
	public OptionTypeEnum Attribute1_Type
	{
		set
		{
			AttributeType[0] = value;
			if (value == OptionTypeEnum.kNONE_OPTION)
			{
				this.AttributeData[0] = null;
			}
			else
			{
				this.AttributeData[0] = OptionTable.GetPropertyFromOptionType(value);
			}
		}

		get
		{
			return AttributeType[0];
		}
	}

	[XmlAttribute("Attribute1_Stat")]
	public int Attribute1_Stat
	{
		set
		{
			AtrributeStat[0] = value;	
		}

		get
		{
			return AtrributeStat[0];
		}
	}

	[XmlAttribute("Attribute2_Type")]	
	public OptionTypeEnum Attribute2_Type
	{
		set
		{
			AttributeType[1] = value;
			if (value == OptionTypeEnum.kNONE_OPTION)
			{
				this.AttributeData[1] = null;
			}
			else
			{
				this.AttributeData[1] = OptionTable.GetPropertyFromOptionType(value);
			}
		}

		get
		{
			return AttributeType[1];
		}
	}

	[XmlAttribute("Attribute2_Stat")]
	public int Attribute2_Stat
	{
		set
		{
			AtrributeStat[1] = value;
		}

		get
		{
			return AtrributeStat[1];
		}
	}

	[XmlAttribute("Attribute3_Type")]	
	public OptionTypeEnum Attribute3_Type
	{
		set
		{
			AttributeType[2] = value;
			if (value == OptionTypeEnum.kNONE_OPTION)
			{
				this.AttributeData[2] = null;
			}
			else
			{
				this.AttributeData[2] = OptionTable.GetPropertyFromOptionType(value);
			}
		}

		get
		{
			return AttributeType[2];
		}
	}

	[XmlAttribute("Attribute3_Stat")]
	public int Attribute3_Stat
	{
		set
		{
			AtrributeStat[2] = value;
		}

		get
		{
			return AtrributeStat[2];
		}
	}

	/// <summary>
	/// Sums the stat of every slot whose type equals optionType, so a type used twice counts twice:
	/// types [A, B, A] with stats [10, 5, 3] give 13 for A, and a type in no slot gives 0.
	/// </summary>
	public int GetOptionPointWithType(OptionTypeEnum optionType)
	{
		int value = 0;
		for (int i=0; i<AttributeType.Length; ++i)
		{
			if (AttributeType[i] == optionType)
			{
				value += AtrributeStat[i];
			}
		}
		return value;
	}
}
