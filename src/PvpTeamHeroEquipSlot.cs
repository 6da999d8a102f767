/*
 * Shows one equipment icon and its enchant frame. A null icon name hides the icon. An enchant
 * above zero looks up "ItemEnchantLine" plus the value (3 gives ItemEnchantLine3) and uses that
 * row's note as the sprite. Zero, negative or missing rows use the default sprite.
 */
using UnityEngine;

public class PvpTeamHeroEquipSlot : MonoBehaviour {

	public UISprite _equipIconSprite;
	public UISprite _spriteEnchantGrade;
	
	public void SetEquipSlot(string equipIconName)
	{
		if(equipIconName != null)
		{
			_equipIconSprite.gameObject.SetActive(true);
			_equipIconSprite.spriteName = equipIconName;
		}
		else
		{
			_equipIconSprite.gameObject.SetActive(false);
		}
	}
	
	public void SetEnchantSpriteByEnchant(int enchant)
	{
		if(0 < enchant)
		{
			GlobalTableData data = Table<GlobalTableData>.GetProperty("ItemEnchantLine" + enchant);
			if(null != data && false == string.IsNullOrEmpty(data.StringNote))
			{
				_spriteEnchantGrade.spriteName = data.StringNote;
			}
			else
			{
				_spriteEnchantGrade.spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
			}
		}
		else
		{
			_spriteEnchantGrade.spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
		}
	}
}
