/*
 * Shows one hero entry in a list, with portrait, level, enchant, name, attribute, transcend guard
 * and grade. UpdateCard ignores null info. For a hero id with no table row, it stores the info but
 * leaves the old display in place.
 */
using UnityEngine;

public class SomeoneCard : MonoBehaviour
{
	private SomeoneInfo _someoneInfo;

	public UIDragCamera _dragCamera;

	public UILabel _nameLabel;

	public UISprite _charImage;

	public UILabel _levelLabel;

	public UISprite _levelSprite;

	public UILabel _enchantLabel;

	public UISprite _enchantSprite;

	public UISprite _spriteMaster;

	public UISprite _spriteBackAttribute;

	public UISprite _spriteAttribute;

	public UILabel _lblGrade;

	public UISprite _backgroundImg;

	public UISprite _backPartyImg;

	public UISprite _spriteBackEvolution;

	public UISprite _spriteBackEvolution2;

	public UISprite _spriteTransLevelGaurd;

	/// <summary>
	/// Background used when the hero has no attribute. UpdateCard sets it, and it stays empty until
	/// UpdateCard first runs.
	/// </summary>
	private string _strAttributeDefaultBackImg = string.Empty;

	public SomeoneInfo Info
	{
		get
		{
			return _someoneInfo;
		}
	}

	private void Start()
	{
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void UpdateCard(SomeoneInfo info)
	{
		if (info != null)
		{
			// Stored before the table lookup, so Info returns the new hero even when its table row
			// is missing.
			_someoneInfo = info;
			HeroTableData heroTable = Table<HeroTableData>.GetProperty(info.hero_table_id);
			if (heroTable != null)
			{
				if (!base.gameObject.activeSelf)
				{
					Show();
				}
				if (_charImage != null)
				{
					_charImage.spriteName = heroTable.IconID;
				}
				if (_levelLabel != null)
				{
					_levelLabel.text = string.Format("LV {0}", info.level);
				}
				if (_enchantLabel != null && _enchantSprite != null)
				{
					if (0 < info.enchant)
					{
						_enchantSprite.gameObject.SetActive(true);
						_enchantLabel.text = string.Format("+{0}", info.enchant);
					}
					else
					{
						_enchantSprite.gameObject.SetActive(false);
						_enchantLabel.text = string.Empty;
					}
				}
				if (_nameLabel != null)
				{
					_nameLabel.text = heroTable.Name;
				}
				// The master marker is hidden on every update.
				_spriteMaster.gameObject.SetActive(false);
				if (_spriteBackAttribute != null && _spriteAttribute != null)
				{
					// The global table is read only when the field is already non-empty. The first
					// call sets the literal default, and later calls replace it with the
					// StringNote of the row named AttributeDefaultBackImg when that row exists.
					if (!string.IsNullOrEmpty(_strAttributeDefaultBackImg) && Table<GlobalTableData>.TableList != null)
					{
						GlobalTableData gTable = Table<GlobalTableData>.TableList.Find((GlobalTableData data) => data.Name == "AttributeDefaultBackImg");
						if (gTable != null)
						{
							_strAttributeDefaultBackImg = gTable.StringNote;
						}
					}
					else
					{
						_strAttributeDefaultBackImg = "attribute_grade01";
					}
					// An attribute item row supplies both the icon and its background. An id of 0,
					// or one with no row, hides the icon and shows the default background.
					if (0 < info.attribute_id)
					{
						ItemTableData itemTable = Table<ItemTableData>.GetProperty(info.attribute_id);
						if (itemTable != null)
						{
							_spriteAttribute.gameObject.SetActive(true);
							_spriteBackAttribute.spriteName = itemTable.IconBackID;
							_spriteAttribute.spriteName = itemTable.IconID;
						}
						else
						{
							_spriteAttribute.gameObject.SetActive(false);
							_spriteBackAttribute.spriteName = _strAttributeDefaultBackImg;
						}
					}
					else
					{
						_spriteAttribute.gameObject.SetActive(false);
						_spriteBackAttribute.spriteName = _strAttributeDefaultBackImg;
					}
				}
				if (_spriteTransLevelGaurd != null)
				{
					// The guard sprite shows only for a trans_level above zero.
					if (0 < info.trans_level)
					{
						_spriteTransLevelGaurd.gameObject.SetActive(true);
					}
					else
					{
						_spriteTransLevelGaurd.gameObject.SetActive(false);
					}
				}
				SetGradeStar(heroTable.Grade);
			}
		}
	}

	/// <summary>
	/// Writes the grade as a number, and any grade of zero or below shows as "0". A null label is
	/// skipped.
	/// </summary>
	private void SetGradeStar(int grade)
	{
		if (_lblGrade != null)
		{
			if (0 < grade)
			{
				_lblGrade.text = grade.ToString();
			}
			else
			{
				_lblGrade.text = "0";
			}
		}
	}

	public void OnClickCard()
	{
	}

	/// <summary>
	/// Shows the party background only for a team member. Does nothing when the sprite is not
	/// assigned.
	/// </summary>
	public void SetTeamMember(bool isMember)
	{
		if (_backPartyImg != null)
		{
			if (isMember)
			{
				_backPartyImg.gameObject.SetActive(true);
			}
			else
			{
				_backPartyImg.gameObject.SetActive(false);
			}
		}
	}
}
