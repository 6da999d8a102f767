/*
 * Fills one bingo line reward slot. init looks up the reward entry for the line, sets icon, amount
 * and name by item type, and toggles the claim marker. A click asks BingoEventUI to claim that
 * line.
 */
using UnityEngine;

public class BingoLineReward : MonoBehaviour {

	public UISprite itemIcon;
	public UILabel _label_amount;
	public UILabel _label_ItemName;

	public GameObject _getObj;

	[HideInInspector]
	public BingoRewardInfo _info;

	public void init(BingoRewardInfo _info) {
		// The match is stored in the field, but the rest of init reads the parameter _info, which
		// shadows the field.
		this._info	= System.Array.Find(BingoEventUI.Instance._s2c_BingoEvent.bingoReward, delegate (BingoRewardInfo var) {
			return var.lineIdx.Equals(_info.lineIdx);
		});

		if( _info != null ) {
			string _name	= null;
			
			// Types 1 and 3 use the item table and item atlas, 2 the hero table and atlas, and 4
			// the equip table. Any other type leaves the icon as it was and the name null.
			switch(_info.itemType) {
				case 1:
					ItemTableData _itemdata	= Table<ItemTableData>.GetProperty( _info.itemId );
					itemIcon.atlas			= LinkObjects.Instance.ItemAtlas;
					itemIcon.spriteName		= _itemdata.IconID;
					_name					= _itemdata.Name;
					break;
				case 3:
					ItemTableData _itemdataPet	= Table<ItemTableData>.GetProperty( _info.itemId );
					itemIcon.atlas				= LinkObjects.Instance.ItemAtlas;
					itemIcon.spriteName			= _itemdataPet.IconID;
					_name						= _itemdataPet.Name;
					break;
				case 2:
					HeroTableData _herodata	= Table<HeroTableData>.GetProperty( _info.itemId );
					itemIcon.atlas			= LinkObjects.Instance.HeroAtlas;
					itemIcon.spriteName		= _herodata.IconID;
					_name					= _herodata.Name;
					break;
				case 4:
					EquipItemTableData _equipitemdata	= Table<EquipItemTableData>.GetProperty( _info.itemId );
					itemIcon.atlas						= LinkObjects.Instance.ItemAtlas;
					itemIcon.spriteName					= _equipitemdata.Icon_Name;
					_name								= _equipitemdata.Name;
					break;
			}

			// An amount of 1 or less shows an empty label; 5 shows "5".
			if ( _info.amount > 1 ){
				_label_amount.text	= _info.amount.ToString();
			}
			else {
				_label_amount.text	= string.Empty;
			}

			if( _label_ItemName != null ) {
				_label_ItemName.text	= _name;
			}

			// The marker is visible while isGet is 0.
			_getObj.SetActive(_info.isGet == 0);
		}
	}

	public void OnClickGetReward() {
		// Clicking does nothing while isGet is 0; any other value sends the claim for this line.
		if( _info.isGet == 0 )
			return;

		BingoEventUI.Instance.Send_GetBingoReward( _info.lineIdx );
	}
}
