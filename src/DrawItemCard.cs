/*
 * Fills one item card from a shop product. SetItemData looks up the product's prefix row and
 * equipment row in the data tables, then writes the option text, colored name, icon, letter grade
 * and grade background, and shows and centers one star sprite per star. Each UI reference is
 * checked before use, so any part of the card whose widget is unassigned is skipped. SetGradeStar
 * and SetGradeStarPos can also be called on their own with any star count.
 */
using UnityEngine;

public class DrawItemCard : MonoBehaviour {
	public UILabel label_item_name;
	public UILabel label_item_main_option;
	public UILabel label_item_grade;
	public UISprite sp_item_icon;
	public UISprite sprite_bg_grade;
	public UISprite[] sprites_star;
	public UITable table_star;

	public void Show () {
		gameObject.SetActive(true);
	}

	public void Hide () {
		gameObject.SetActive(false);
	}

	public void SetItemData (ShopProduct data) {
		// A prefix_id of zero or less hides the option label. A positive id whose row is not found
		// leaves the label as it was.
		if (data.prefix_id > 0) {
			EquipItemPrefixTableData prefixData = Table<EquipItemPrefixTableData>.GetProperty(data.prefix_id);
			if (prefixData != null && label_item_main_option != null) {
				label_item_main_option.gameObject.SetActive(true);
				label_item_main_option.text = prefixData.Prefix_Text;
			}
		} else {
			if (label_item_main_option != null) {
				label_item_main_option.gameObject.SetActive(false);
			}
		}
		EquipItemTableData itemData = Table<EquipItemTableData>.GetProperty(data.table_id);
		if (itemData != null) {
			if (label_item_name != null) {
				// The name is wrapped in the star-based color code and closed with "[-]", NGUI's
				// end-of-color tag, so the color stops at the name.
				label_item_name.text = string.Format("{0}{1}[-]", HeroGradeColor.GetHeroGradeColor(itemData.Star), itemData.name);
			}
			if (sp_item_icon != null) {
				sp_item_icon.spriteName = itemData.Icon_Name;
			}
			string grade = string.Empty;
			if (label_item_grade != null) {
				// Rarity maps to C, B, A, S or SS. Any other value writes an empty grade.
				switch(itemData.Rare) {
				case EquipEnum.Rarity.kNormal:
					grade = "C";
					break;
				case EquipEnum.Rarity.kMagic:
					grade = "B";
					break;
				case EquipEnum.Rarity.kRare:
					grade = "A";
					break;
				case EquipEnum.Rarity.kHero:
					grade = "S";
					break;
				case EquipEnum.Rarity.kLegendary:
					grade = "SS";
					break;
				}
				label_item_grade.text = grade;
			}
		}
		if (itemData != null && sprites_star != null) {
			// itemData is read here only when the table lookup above found the item.
			SetGradeStar(itemData.Star);
			SetGradeStarPos(itemData.Star);
		}
		if (itemData != null && sprite_bg_grade) {
			// The star count is appended after a literal zero, so 3 stars selects "grade_item_03".
			sprite_bg_grade.spriteName = string.Format("grade_item_0{0}", itemData.Star.ToString());
		}
	}

	public void SetGradeStar (int grade) {
		if (sprites_star != null) {
			for(int i = 0; i < sprites_star.Length; i++) {
				// Star i is shown only when grade > i. Grade 3 shows indices 0 to 2 and hides the
				// rest, and grade 0 or less hides them all.
				sprites_star[i].gameObject.SetActive(grade > i);
			}
		}
	}
	public void SetGradeStarPos (int grade, float width = 30) {
		if (sprites_star != null && sprites_star.Length >= grade) {
			float start = 0;
			// Integer division centers the visible stars on zero. With width 30, grade 3 gives
			// start -30, so the stars sit at -30, 0 and 30. Grade 4 gives -60 + 15 = -45, so they
			// sit at -45, -15, 15 and 45. Hidden stars keep stepping to the right.
			if (grade % 2 == 1) {
				start = -((grade) / 2 * width);
			} else {
				start = -((grade) / 2 * width) + width/2;
			}
			for (int i = 0; i < sprites_star.Length; i++) {
				sprites_star[i].transform.localPosition = Vector3.right * start;
				start += width;
			}
		}
	}
	
}
