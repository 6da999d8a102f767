/*
 * Fills one hero slot with an icon, a fixed "Lv.30" level label and a row of grade stars. The hero
 * comes either from a HeroCharacter or from a uid looked up in HeroInven. Both paths turn the slot
 * on.
 */
using UnityEngine;

public class QuestMaxLevelItem : MonoBehaviour
{
	public UISprite _iconSprite;

	public UILabel _levelLabel;

	public UISprite[] sprite_star;

	public void set(HeroCharacter hero)
	{
		base.gameObject.SetActive(true);
		this._iconSprite.spriteName = hero.Data.IconID;
		this._levelLabel.text = string.Format("Lv.30", new object[0]);
		if (this.sprite_star != null)
		{
			for (int i = 0; i < this.sprite_star.Length; i++)
			{
				// Star i is shown when Grade > i, so grade 3 shows stars 0 to 2 and hides the
				// rest.
				this.sprite_star[i].gameObject.SetActive(hero.Data.Grade > i);
			}
		}
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void set(int uid)
	{
		if (HeroInven.Instance)
		{
			HeroInfo heroInfo;
			HeroInven.Instance.GetHeroInfo(uid, out heroInfo);
			// An unknown uid leaves the slot as it was, without turning it on.
			if (heroInfo != null)
			{
				base.gameObject.SetActive(true);
				this._iconSprite.spriteName = heroInfo.tableData.IconID;
				this._levelLabel.text = string.Format("Lv.30", new object[0]);
				if (this.sprite_star != null)
				{
					for (int i = 0; i < this.sprite_star.Length; i++)
					{
						this.sprite_star[i].gameObject.SetActive(heroInfo.tableData.Grade > i);
					}
				}
			}
		}
	}
}
