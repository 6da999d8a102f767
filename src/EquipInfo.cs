using System.Collections.Generic;

/// <summary>
/// One owned equipment piece as the server sends it (S2C_Equip_Inven and the equip replies), with
/// its table rows looked up on first use.
/// </summary>
public class EquipInfo
{
	public int uid;
	public int equip_item_tid;
	public int count;
	public int enchant;
	public int enchant_point;
	public bool is_lock;
	public int equip_hero_uid;
	public EquipEnum.Rarity equip_rarity;
	public int prefix_table_id;

	public OptionTypeEnum main_option;
	public int main_option_value;
	public OptionTypeEnum sub_option_1;
	public int sub_option_1_value;
	public OptionTypeEnum sub_option_2;
	public int sub_option_2_value;
	public OptionTypeEnum sub_option_3;
	public int sub_option_3_value;
	public OptionTypeEnum sub_option_4;
	public int sub_option_4_value;

	EquipItemTableData _tableData = null;
	public EquipItemTableData tableData
	{
		get
		{
			if (_tableData == null)
			{
				_tableData = Table<EquipItemTableData>.GetProperty(equip_item_tid);
			}
			return _tableData;
		}
	}

	EquipItemPrefixTableData _prefixTableData = null;
	/// <summary>
	/// Null while prefix_table_id is 0 or has no table row.
	/// </summary>
	public EquipItemPrefixTableData prefixTableData
	{
		get
		{
			if (_prefixTableData == null && prefix_table_id > 0)
			{
				_prefixTableData = Table<EquipItemPrefixTableData>.GetProperty(prefix_table_id);
			}
			return _prefixTableData;
		}
	}

	/// <summary>
	/// The four sub options summed per option type; a new map on each call, empty when the item
	/// has no sub option.
	/// </summary>
	public Dictionary<OptionTypeEnum, int> GetSubOptionMap()
	{
		Dictionary<OptionTypeEnum, int> map = new Dictionary<OptionTypeEnum, int>();

		AddSubOption(map, sub_option_1, sub_option_1_value);
		AddSubOption(map, sub_option_2, sub_option_2_value);
		AddSubOption(map, sub_option_3, sub_option_3_value);
		AddSubOption(map, sub_option_4, sub_option_4_value);

		return map;
	}

	void AddSubOption(Dictionary<OptionTypeEnum, int> map, OptionTypeEnum option, int value)
	{
		if (option != OptionTypeEnum.kNONE_OPTION)
		{
			if (map.ContainsKey(option))
			{
				map[option] += value;
			}
			else
			{
				map.Add(option, value);
			}
		}
	}
}
