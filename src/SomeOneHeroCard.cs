/*
 * Fills a hero card from a SomeoneInfo: icon, grade stars, enchant, level, team marker and
 * attribute. Clicking it makes it the selected card in SomeoneHeroInfo, which then shows that
 * hero's details.
 */
using UnityEngine;

public class SomeOneHeroCard : MonoBehaviour
{
	public SomeoneInfo _info;

	public UISprite icon_sprite;

	public UISprite Attribute_Bg;

	public UISprite Attribute_sprite;

	public UILabel label_enchant;

	public UILabel label_level;

	public UISprite[] spr_star_grade;

	public GameObject selectObj;

	public GameObject team_Obj;

	public void Set(SomeoneInfo info)
	{
		_info = info;
		icon_sprite.spriteName = info.tableData.IconID;
		if (spr_star_grade != null)
		{
			for (int i = 0; i < spr_star_grade.Length; i++)
			{
				// Star i is shown when Grade is greater than i, so grade 3 lights the first three
				// stars.
				spr_star_grade[i].gameObject.SetActive(info.tableData.Grade > i);
			}
		}
		label_enchant.text = ((info.enchant > 0) ? string.Format("+{0}", info.enchant.ToString()) : string.Empty);
		label_level.text = string.Format("LV{0}", info.level.ToString());
		team_Obj.SetActive(false);
		// The team marker shows only if the hero's uid is in the party that SomeoneUI currently
		// has selected.
		for (int i = 0; i < SomeoneUI.Instance._prSomeoneHero.party[SomeoneUI.Instance._select_team_num].Length; i++)
		{
			if (SomeoneUI.Instance._prSomeoneHero.party[SomeoneUI.Instance._select_team_num][i] == info.uid)
			{
				team_Obj.SetActive(true);
				break;
			}
		}
		// An attribute id of 0, or one with no equipment row, falls back to the blank attribute
		// sprite on the star-0 background.
		if (0 < info.attribute_id)
		{
			EquipItemTableData equipAttrInfo = Table<EquipItemTableData>.GetProperty(info.attribute_id);
			if (equipAttrInfo != null)
			{
				Attribute_Bg.spriteName = EquipItemTableData.AttrIconBackName(equipAttrInfo.Star);
				Attribute_sprite.spriteName = equipAttrInfo.Icon_Name;
			}
			else
			{
				Attribute_Bg.spriteName = EquipItemTableData.AttrIconBackName(0);
				Attribute_sprite.spriteName = "attribute_space";
			}
		}
		else
		{
			Attribute_Bg.spriteName = EquipItemTableData.AttrIconBackName(0);
			Attribute_sprite.spriteName = "attribute_space";
		}
	}

	public void OnClcik()
	{
		// The previous selection is cleared before this card becomes the selection, so at most one
		// card shows the select mark.
		if (SomeoneHeroInfo.Instance.select_Hero_Card != null)
		{
			SomeoneHeroInfo.Instance.select_Hero_Card.SelectCheck(false);
		}
		SomeoneHeroInfo.Instance.select_Hero_Card = this;
		SelectCheck(true);
		SomeoneHeroInfo.Instance.HeroInfoSet(_info);
	}

	public void SelectCheck(bool isSelect)
	{
		selectObj.SetActive(isSelect);
	}
}
