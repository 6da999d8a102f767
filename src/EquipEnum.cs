/// <summary>
/// Equipment enums and the text codes for item grade and rarity.
/// </summary>
public class EquipEnum
{
	public enum Rarity
	{
		kNone = 0,

		kNormal,	//1
		kMagic,		//2
		kRare,		//3
		kHero,		//4
		kLegendary,	//5

		kMax,		//6
	}

	/// <summary>
	/// Equip place, the table's SlotNumber; 7 is the attribute item.
	/// </summary>
	public enum Place
	{
		kAttribute = 7,
	}

	/// <summary>
	/// Format string for an attribute item's name by its star grade, e.g. star 3 reads
	/// EquipInfo_GetAttributeGradeTxtCode3.
	/// </summary>
	public static string GetAttributeGradeTxtCode(int star)
	{
		return InGameMessageTable.GetPropertyFromLanguage(string.Format("EquipInfo_GetAttributeGradeTxtCode{0}", star));
	}

	/// <summary>
	/// Format string for an equipment name by the item's rarity, read the same way as the
	/// attribute grade code.
	/// </summary>
	public static string GetRarityStringTxtCode(Rarity rarity)
	{
		return InGameMessageTable.GetPropertyFromLanguage(string.Format("EquipInfo_GetRarityStringTxtCode{0}", (int)rarity));
	}

	/// <summary>
	/// Grade letter of a rarity, as EquipItemTableData.RareToString; kNone and kMax give an empty
	/// string.
	/// </summary>
	public static string GetRarityStringGrade(Rarity rarity)
	{
		switch (rarity)
		{
		case Rarity.kNormal:	return "C";
		case Rarity.kMagic:		return "B";
		case Rarity.kRare:		return "A";
		case Rarity.kHero:		return "S";
		case Rarity.kLegendary:	return "SS";
		}
		return string.Empty;
	}
}
