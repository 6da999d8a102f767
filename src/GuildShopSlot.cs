/*
 * Fills one guild shop row from a Guild_Shop_List_Slot entry. Its type field picks the table
 * (hero, item or equipment) that supplies the icon atlas, sprite, name and star grade. Shared code
 * then shows the grade stars, coin price, stack count and a lock overlay. The stored entry is
 * reused by OnClickBuy, which opens the purchase popup unless the entry is marked as purchased.
 */
using UnityEngine;

public class GuildShopSlot : MonoBehaviour
{
	public Guild_Shop_List_Slot _info;

	public UISprite icon;
	public UILabel _label_name;
	public UISprite[] _sprite_grade;
	public UISprite coinSprite;
	public UILabel _label_coin;
	public UILabel _label_rare;
	public GameObject lockObj;
	public UILabel _label_Count;

	private string item_name;

	public void Set(Guild_Shop_List_Slot _info)
	{
		this._info = _info;

		string icon_name = string.Empty;
		item_name = string.Empty;
		string rare_name = string.Empty;
		int grade = 0;
		// The numeric type is cast to MailUI.TableType. Any other value leaves the icon and name
		// empty and the grade at 0, so no stars show.
		switch ((MailUI.TableType) _info.type)
		{
			case MailUI.TableType.kHero:
			{
				HeroTableData _data = Table<HeroTableData>.GetProperty(_info.table_id);
				icon.atlas = LinkObjects.Instance.HeroAtlas;
				icon_name = _data.IconID;
				item_name = _data.Name;
				grade = _data.Grade;
				_label_rare.gameObject.SetActive(false);
				_label_name.color = Color.white;
			}
				break;
			case MailUI.TableType.kItem:
			{
				ItemTableData _data = Table<ItemTableData>.GetProperty(_info.table_id);
				icon.atlas = LinkObjects.Instance.ItemAtlas;
				if (_data != null)
				{
					icon_name = _data.IconID;
					item_name = _data.Name;
				}
				_label_rare.gameObject.SetActive(false);
			}
				break;
			case MailUI.TableType.kEquip:
			{
				EquipItemTableData _data = Table<EquipItemTableData>.GetProperty(_info.table_id);
				icon.atlas = LinkObjects.Instance.ItemAtlas;
				icon_name = _data.Icon_Name;

				// The name is wrapped in the grade colour prefix and the "[-]" tag that ends the
				// colour, so only the name is tinted.
				item_name = string.Format("{0}{1}[-]", HeroGradeColor.GetHeroGradeColor(_data.Star),_data.Name);

				grade = _data.Star;
				_label_rare.gameObject.SetActive(!string.IsNullOrEmpty(rare_name));

				// kNone and kMax hide the rarity label. Every other rarity shows its text, with
				// the rarity colour as the label's effect colour.
				if(_data.Rare == EquipEnum.Rarity.kNone || _data.Rare == EquipEnum.Rarity.kMax) {
					_label_rare.gameObject.SetActive(false);
				}
				else
				{
					_label_rare.gameObject.SetActive(true);
					_label_rare.text = _data.RareToString;
					_label_rare.effectColor = _data.RareColor;
				}
				
				_label_name.color = Color.white;
			}
				break;
			default:
				break;
		}
		icon.spriteName = icon_name;
		_label_name.text = item_name;

		// Stars are enabled by index: with grade 3 and five sprites, indices 0 to 2 show and 3 to
		// 4 hide.
		for (int i = 0; i < _sprite_grade.Length; i++)
		{
			if (i < grade)
			{
				_sprite_grade[i].gameObject.SetActive(true);
			}
			else
			{
				_sprite_grade[i].gameObject.SetActive(false);
			}
		}
		_label_coin.text = _info.coin.ToString();
		// A count of 1 or less shows nothing, while a count of 5 shows "x5".
		_label_Count.text = _info.count > 1 ? string.Format("x{0}", _info.count) : string.Empty;

		// isPurchase == 1 marks the entry as bought. OnClickBuy uses the same test to refuse a
		// second purchase.
		lockObj.SetActive(_info.isPurchase == 1);
	}
		
	public void OnClickBuy()
	{
		if (_info.isPurchase == 1)
			return;
		
		SoundManager.Instance.PlaySound("UIFX_Button_01");

		GuildShopPopup.Instance.Show(_info);
	}
}
