/*
 * Represents one owned item: server ids, equip owner, enchant level and stack count, with its
 * table row resolved from item_table_id and its enchant-grade sprite name looked up on demand and
 * cached until enchant changes.
 */
using UnityEngine;

public class ItemInfo
{
	private int _id = 0;
	private int _uid = 0;
	private int _equipCharacter = 0;
	private int _enchant = 0;
	private SecureInt _enchantPoint = new SecureInt();
	private SecureInt _stackCount = new SecureInt();
	private ItemTableData _itemTableData = null;
	private string _enchantGradeSpriteStr = null;
	
	public long create_time = 0;
	public long expire_time = 0;
	
	public ItemTableData tableData
	{
		get { return _itemTableData; }
	}
	public int enchant
	{
		set
		{
			_enchant = value;
			// Clearing the cache makes the next GetEnchantGradeSpriteName look up the sprite for
			// the new level.
			_enchantGradeSpriteStr = null;
		}
		get
		{
			return _enchant;
		}
	}
	public int equipCharacter
	{
		set
		{
			// Negative values are stored as 0, which the inventory treats as not equipped.
			if( -1 < value )
				_equipCharacter = value;
			else
				_equipCharacter = 0;
		}
		get
		{
			return _equipCharacter;
		}
	}

	public int uid
	{
		set
		{
			_uid = value;
		}
		get
		{
			return _uid;
		}
	}
	public int item_table_id
	{
		set
		{
			// The table row is looked up only when the id changes; if the lookup returns null, the
			// previous row stays.
			if( _id != value ){
				_id = value;
				ItemTableData itemTable = Table<ItemTableData>.GetProperty( _id );
				if( itemTable != null ){
					_itemTableData = itemTable;
					int optionNo = _itemTableData.OptionNO;
				}
			}
		}
		get
		{
			return _id;
		}
	}
	public int enchantPoint
	{
		set
		{
			_enchantPoint = (SecureInt)value;
		}
		get
		{
			return (int)_enchantPoint;
		}
	}
	public int stack_count
	{
		set
		{
			_stackCount.Set( value );
		}
		get
		{
			return _stackCount.Get();
		}
	}
	
	public static string DefaultEnchantGradeSpriteName()
	{
		// Uses the inventory's cached default when an inventory exists, otherwise the literal
		// name.
		if( ItemInven.Instance != null )
		{
			return ItemInven.Instance.DefaultEnchantGradeSpriteName();
		}

		return "Item_card_grade00";
	}
	public string GetEnchantGradeSpriteName()
	{
		if( string.IsNullOrEmpty( _enchantGradeSpriteStr ) )
		{
			// The key is built from the enchant level, e.g. enchant 3 gives "ItemEnchantLine3"; a
			// missing row leaves the cache empty, so this returns null and the next call tries
			// again.
			GlobalTableData itemData = Table<GlobalTableData>.GetProperty( "ItemEnchantLine" + _enchant );
			if( itemData != null && !string.IsNullOrEmpty( itemData.StringNote ) )
			{
				_enchantGradeSpriteStr = itemData.StringNote;
			}
		}
		
		return _enchantGradeSpriteStr;
	}
}
