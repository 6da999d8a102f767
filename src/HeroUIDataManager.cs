using System;
using System.Collections.Generic;

/// <summary>
/// Works out the attack, defense and HP that the hero screens show, with the same formulas as
/// HeroInfo.AttackFormula, DefenseFormula and HPFormula.
/// </summary>
public class HeroUIDataManager
{
	public static HeroUIDataManager Instance = new HeroUIDataManager();

	/// <summary>
	/// Stats of an owned hero with its equipment and bonuses; null when the hero or its table row is
	/// missing.
	/// </summary>
	public HeroUIConst.HeroStatus HeroStatus(HeroInfo hero)
	{
		return HeroStatusFromEnchant(hero, hero == null ? 0 : hero.enchant);
	}

	/// <summary>
	/// Stats of an owned hero one enchant step below its current one, as they were before the last
	/// enchant.
	/// </summary>
	public HeroUIConst.HeroStatus HeroStatusBeforeEnchant(HeroInfo hero)
	{
		return HeroStatusFromEnchant(hero, hero == null ? 0 : Math.Max(0, hero.enchant - 1));
	}

	HeroUIConst.HeroStatus HeroStatusFromEnchant(HeroInfo hero, int enchant)
	{
		if (hero == null || hero.tableData == null)
		{
			return null;
		}

		// The equipment option map is rebuilt first, so the stats include what the hero wears now.
		if (EquipInven.Instance != null)
		{
			hero.UpdateEquipItemInfos();
		}

		HeroUIConst.HeroStatus status = new HeroUIConst.HeroStatus();
		status.attack = hero.AttackFormula(hero.level, enchant, false);
		status.defense = hero.DefenseFormula(hero.level, enchant, false);
		status.hp = hero.HPFormula(hero.level, enchant, false);
		return status;
	}

	/// <summary>
	/// Table stats of a hero at the given level and enchant step, without equipment or bonuses;
	/// null when the table row is missing.
	/// </summary>
	public HeroUIConst.HeroStatus HeroStatusGet(HeroTableData tableData, int level, int step)
	{
		if (tableData == null)
		{
			return null;
		}

		HeroInfo hero = new HeroInfo();
		hero.hero_table_id = tableData.ID;
		if (hero.tableData == null)
		{
			return null;
		}

		HeroUIConst.HeroStatus status = new HeroUIConst.HeroStatus();
		status.attack = hero.AttackFormula(level, step, true);
		status.defense = hero.DefenseFormula(level, step, true);
		status.hp = hero.HPFormula(level, step, true);
		return status;
	}

	/// <summary>
	/// Stats of another player's hero with the options of its six equipment pieces; the pieces count
	/// only when all six are present.
	/// </summary>
	public HeroUIConst.HeroStatus SomeoneHeroStatus(SomeoneInfo hero, HeroTableData tableData)
	{
		if (hero == null || tableData == null)
		{
			return null;
		}

		LevelTableData levelData = LevelTable.GetPropertyFromLevel(hero.level);
		if (levelData == null)
		{
			return null;
		}

		Dictionary<OptionTypeEnum, int> optionMap = null;
		EquipInfo[] equips = { hero.weaponData, hero.helmatData, hero.armorData, hero.shoseData, hero.necklaceData, hero.ringData };
		if (Array.TrueForAll(equips, equip => equip != null))
		{
			optionMap = hero.GetHeroEquipOptionMap();
		}

		HeroUIConst.HeroStatus status = new HeroUIConst.HeroStatus();
		status.attack = StatFormula(levelData.HeroAttackList[tableData.Grade - 1], tableData.AttackFactor_1, tableData.AttackFactor_2, hero.enchant, tableData.EnchantRate,
			GetOption(optionMap, OptionTypeEnum.kATTACK_RATE), GetOption(optionMap, OptionTypeEnum.kATTACK_PLUS));
		status.defense = StatFormula(levelData.HeroDefenceList[tableData.Grade - 1], tableData.DefenceFactor_1, tableData.DefenceFactor_2, hero.enchant, tableData.EnchantRate,
			GetOption(optionMap, OptionTypeEnum.kDEFENCE_RATE), GetOption(optionMap, OptionTypeEnum.kDEFENCE_PLUS));
		status.hp = StatFormula(levelData.HeroHPList[tableData.Grade - 1], tableData.HPFactor_1, tableData.HPFactor_2, hero.enchant, tableData.EnchantRate,
			GetOption(optionMap, OptionTypeEnum.kMAX_HP_RATE), GetOption(optionMap, OptionTypeEnum.kMAX_HP_PLUS));
		return status;
	}

	int GetOption(Dictionary<OptionTypeEnum, int> optionMap, OptionTypeEnum optionType)
	{
		if (optionMap != null && optionMap.ContainsKey(optionType))
		{
			return optionMap[optionType];
		}
		return 0;
	}

	/// <summary>
	/// Factors, enchant rate and rate are out of 10000: round(base × f1 × f2), then × (1 + enchant ×
	/// enchantRate) × (1 + rate) + fix, rounded again.
	/// </summary>
	int StatFormula(int baseValue, int factor1, int factor2, int enchant, int enchantRate, int rateValue, int fixValue)
	{
		return (int)Math.Round(Math.Round(baseValue * (factor1 / 10000.0f) * (factor2 / 10000.0f)) * (1.0f + (enchant * enchantRate / 10000.0f)) * (1.0f + (rateValue / 10000.0f)) + fixValue);
	}
}
