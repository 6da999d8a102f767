/*
 * Drives one selectable random-box card in the quest-clear reward screen. ShowRandomBox and
 * SecondShow display the closed box with its contents hidden and fade it in. A click reports
 * _boxIndex to AdvQuestClear.SelectBox and plays a sound. ShowRandomBoxItem then reveals a hero,
 * pet or table item: it sets the icon atlas and sprite, shows a centered star row for the grade or
 * a gold count, runs a rotation tween and disables the button. SetVisibleSelectEffect marks the
 * selected card by enlarging and raising it.
 */
using System;
using UnityEngine;

public class QuestRandomBox : MonoBehaviour
{
	public UISprite _iconSprite;

	public UIAtlas _petAtlas;

	public UILabel _itemCountLabel;

	public UILabel _itemNameLabel;

	/// <summary>
	/// Sent to AdvQuestClear.SelectBox when this box is clicked, so the selection is reported by
	/// this index.
	/// </summary>
	public int _boxIndex;

	/// <summary>
	/// Star spacing comes from the width of _stars[0], so the array needs at least one element for
	/// the hero, pet and non-gold item branches.
	/// </summary>
	public UISprite[] _stars;

	public UISprite _itemBG;

	public GameObject _selectEffect;

	public void ShowRandomBoxItem(int itemID, int itemCount, string itemType)
	{
		this._itemNameLabel.gameObject.SetActive(true);
		this._itemBG.gameObject.SetActive(true);
		this._iconSprite.gameObject.SetActive(true);
		this._itemCountLabel.gameObject.SetActive(false);
		// Only the exact strings "hero" and "pet" are matched. Any other type looks up itemID in
		// the item table.
		if (itemType.Equals("hero"))
		{
			HeroTableData property = Table<HeroTableData>.GetProperty(itemID);
			this._iconSprite.atlas = LinkObjects.Instance.HeroAtlas;
			this._iconSprite.spriteName = property.IconID;
			this._itemNameLabel.text = property.Name;
			// Half the span of the shown stars, used to center the row on zero. With grade 3 and a
			// star width of 20, num is 20, so the stars sit at -20, 0 and 20.
			float num = (float)(property.Grade - 1) * this._stars[0].width / 2f;
			for (int i = 0; i < this._stars.Length; i++)
			{
				if (i < property.Grade)
				{
					this._stars[i].gameObject.SetActive(true);
					this._stars[i].gameObject.transform.localPosition = new Vector3(-num + (float)i * this._stars[0].width, this._stars[i].gameObject.transform.localPosition.y, this._stars[i].gameObject.transform.localPosition.z);
				}
				else
				{
					this._stars[i].gameObject.SetActive(false);
				}
			}
		}
		else if (itemType.Equals("pet"))
		{
			PetTableData property2 = Table<PetTableData>.GetProperty(itemID);
			this._iconSprite.atlas = this._petAtlas;
			this._iconSprite.spriteName = property2.IconID;
			this._itemNameLabel.text = property2.Name;
			float num2 = (float)(property2.Grade - 1) * this._stars[0].width / 2f;
			for (int j = 0; j < this._stars.Length; j++)
			{
				if (j < property2.Grade)
				{
					this._stars[j].gameObject.SetActive(true);
					this._stars[j].gameObject.transform.localPosition = new Vector3(-num2 + (float)j * this._stars[0].width, this._stars[j].gameObject.transform.localPosition.y, this._stars[j].gameObject.transform.localPosition.z);
				}
				else
				{
					this._stars[j].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			ItemTableData property3 = Table<ItemTableData>.GetProperty(itemID);
			this._iconSprite.atlas = LinkObjects.Instance.ItemAtlas;
			// Gold hides all stars, uses the "coin" sprite and shows the count with thousands
			// separators, for example 12500 becomes "12,500". Only this branch turns the count
			// label on.
			if (property3.ItemType == ItemTypeEnum.kGold)
			{
				for (int k = 0; k < this._stars.Length; k++)
				{
					this._stars[k].gameObject.SetActive(false);
				}
				this._iconSprite.spriteName = "coin";
				this._itemCountLabel.gameObject.SetActive(true);
				this._itemCountLabel.text = itemCount.ToString("#,##0");
				this._itemNameLabel.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("AdvQuestClear_RandomBox_Gold"), new object[0]);
			}
			else
			{
				this._itemCountLabel.gameObject.SetActive(false);
				this._iconSprite.spriteName = property3.IconID;
				this._itemNameLabel.text = property3.Name;
				float num3 = (float)(property3.Grade - 1) * this._stars[0].width / 2f;
				for (int l = 0; l < this._stars.Length; l++)
				{
					if (l < property3.Grade)
					{
						this._stars[l].gameObject.SetActive(true);
						this._stars[l].gameObject.transform.localPosition = new Vector3(-num3 + (float)l * this._stars[0].width, this._stars[l].gameObject.transform.localPosition.y, this._stars[l].gameObject.transform.localPosition.z);
					}
					else
					{
						this._stars[l].gameObject.SetActive(false);
					}
				}
			}
		}
		// The card starts from this rotation, and the tween below turns it to the target rotation
		// over 0.5 seconds.
		base.gameObject.transform.localRotation = new Quaternion(0f, 90f, 0f, 0f);
		TweenRotation.Begin(base.gameObject, 0.5f, new Quaternion(0f, 0f, 0f, 0f));
		base.gameObject.SetActive(true);
		UIButton component = base.gameObject.GetComponent<UIButton>();
		// Disabled after the reveal so a revealed card takes no more clicks. ButtonEnable can turn
		// it back on.
		component.isEnabled = false;
	}

	public void SetVisibleSelectEffect(bool flag)
	{
		this._selectEffect.gameObject.SetActive(flag);
		if (flag)
		{
			// When selected, the card is scaled 1.2 in x and y and raised to y 50. Deselecting
			// restores scale 1 and y 0. x is kept in both cases, and z is set to 0.
			base.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
			base.gameObject.transform.localPosition = new Vector3(base.gameObject.transform.localPosition.x, 50f, 0f);
		}
		else
		{
			base.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			base.gameObject.transform.localPosition = new Vector3(base.gameObject.transform.localPosition.x, 0f, 0f);
		}
	}

	public void ShowRandomBox()
	{
		// Hides the contents so only the closed box shows. It then fades in from alpha 0 to 1 over
		// 0.3 seconds.
		this._itemBG.gameObject.SetActive(false);
		this._iconSprite.gameObject.SetActive(false);
		this._itemNameLabel.gameObject.SetActive(false);
		this._itemCountLabel.gameObject.SetActive(false);
		for (int i = 0; i < this._stars.Length; i++)
		{
			this._stars[i].gameObject.SetActive(false);
		}
		base.gameObject.SetActive(true);
		TweenAlpha tweenAlpha = UITweener.Begin<TweenAlpha>(base.gameObject, 0.3f);
		tweenAlpha.from = 0f;
		tweenAlpha.to = 1f;
	}

	public void ButtonEnable(bool flag)
	{
		UIButton component = base.gameObject.GetComponent<UIButton>();
		component.isEnabled = flag;
	}

	public void SecondShow()
	{
		this._itemBG.gameObject.SetActive(false);
		this._iconSprite.gameObject.SetActive(false);
		this._itemNameLabel.gameObject.SetActive(false);
		this._itemCountLabel.gameObject.SetActive(false);
		for (int i = 0; i < this._stars.Length; i++)
		{
			this._stars[i].gameObject.SetActive(false);
		}
		base.gameObject.SetActive(true);
		TweenAlpha tweenAlpha = UITweener.Begin<TweenAlpha>(base.gameObject, 0.3f);
		tweenAlpha.from = 0f;
		tweenAlpha.to = 1f;
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void OnRandomBoxClick()
	{
		// The selection is reported before the sound plays.
		AdvQuestClear.Instance.SelectBox(this._boxIndex);
		SoundManager.Instance.PlaySound("UIFX_Shuffle_Result", 1f);
	}
}
