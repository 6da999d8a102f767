using UnityEngine;

/// <summary>
/// Hero card of the old hero list, the evolution slots and the shop's draw results: draws a hero or
/// a table row, marks team members and the selection, and can lie face down until opened.
/// </summary>
public class HeroCard : MonoBehaviour
{
	private HeroInfo _heroInfo;

	public UISprite _backgroundImg;
	public UISprite _charImage;
	public UILabel _nameLabel;
	public UILabel _levelLabel;
	public UILabel _enchantLabel;
	public UISprite _spriteBackAttribute;
	public UISprite _spriteAttribute;
	public UISprite[] _gradeStars;
	public GameObject _backPartyImg;
	public GameObject _backSelectImg;

	/// <summary>
	/// One marker per evolution material type, type 1 at index 0.
	/// </summary>
	public GameObject[] _evolutionTypes;

	/// <summary>
	/// Card backs of a face-down draw; the high one is used above grade 4.
	/// </summary>
	public GameObject _cardBackImg_High;
	public GameObject _cardBackImg_Nomal;

	private bool _isPressCardBack = false;

	public HeroInfo Info
	{
		get { return _heroInfo; }
	}

	/// <summary>
	/// A null info leaves the card as it was.
	/// </summary>
	public void UpdateCard(HeroInfo info)
	{
		if (info != null && info.tableData != null)
		{
			_heroInfo = info;
			DrawTableData(info.tableData, info.attribute_id);

			if (_levelLabel != null)
			{
				_levelLabel.text = string.Format("LV {0}", info.level);
			}
			if (_enchantLabel != null)
			{
				_enchantLabel.text = 0 < info.enchant ? string.Format("+{0}", info.enchant) : string.Empty;
			}
			SetEvolutionType(0);
		}
	}

	public void RefreshCard()
	{
		UpdateCard(_heroInfo);
	}

	/// <summary>
	/// Shows a drawn hero from the shop: its table row and the attribute item it came with.
	/// </summary>
	public void SetShopUiData(HeroTableData tableData, int attribute)
	{
		if (tableData != null)
		{
			_heroInfo = null;
			DrawTableData(tableData, attribute);

			if (_levelLabel != null)
			{
				_levelLabel.text = string.Format("LV {0}", 1);
			}
			if (_enchantLabel != null)
			{
				_enchantLabel.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// An empty evolution slot: shows the hero the slot asks for and the marker of its material type.
	/// </summary>
	public void SetEvolution(int type, int tableID)
	{
		HeroTableData tableData = Table<HeroTableData>.GetProperty(tableID);
		if (tableData != null)
		{
			_heroInfo = null;
			DrawTableData(tableData, 0);

			if (_levelLabel != null)
			{
				_levelLabel.text = string.Empty;
			}
			if (_enchantLabel != null)
			{
				_enchantLabel.text = string.Empty;
			}
			SetEvolutionType(type);
		}
	}

	void DrawTableData(HeroTableData tableData, int attribute)
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		if (_charImage != null)
		{
			_charImage.spriteName = tableData.IconID;
		}
		if (_nameLabel != null)
		{
			_nameLabel.text = tableData.Name;
		}
		if (_spriteBackAttribute != null && _spriteAttribute != null)
		{
			ItemTableData itemTable = 0 < attribute ? Table<ItemTableData>.GetProperty(attribute) : null;
			_spriteAttribute.gameObject.SetActive(itemTable != null);
			_spriteBackAttribute.spriteName = itemTable != null ? itemTable.IconBackID : EquipItemTableData.AttrIconBackName(0);
			if (itemTable != null)
			{
				_spriteAttribute.spriteName = itemTable.IconID;
			}
		}
		if (_gradeStars != null)
		{
			for (int i = 0; i < _gradeStars.Length; i++)
			{
				_gradeStars[i].gameObject.SetActive(i < tableData.Grade);
			}
		}
	}

	void SetEvolutionType(int type)
	{
		if (_evolutionTypes != null)
		{
			for (int i = 0; i < _evolutionTypes.Length; i++)
			{
				_evolutionTypes[i].SetActive(i == type - 1);
			}
		}
	}

	/// <summary>
	/// Lines up the first grade stars around the card's centre, gap apart.
	/// </summary>
	public void SetGradeStarPos(int grade, float gap)
	{
		if (_gradeStars != null)
		{
			for (int i = 0; i < _gradeStars.Length && i < grade; i++)
			{
				Vector3 pos = _gradeStars[i].transform.localPosition;
				_gradeStars[i].transform.localPosition = new Vector3((i - (grade - 1) * 0.5f) * gap, pos.y, pos.z);
			}
		}
	}

	/// <summary>
	/// Lays the card face down; heroes above grade 4 get the high card back.
	/// </summary>
	public void SetHiddenCard(int grade)
	{
		_isPressCardBack = false;
		if (_cardBackImg_High != null)
		{
			_cardBackImg_High.SetActive(4 < grade);
		}
		if (_cardBackImg_Nomal != null)
		{
			_cardBackImg_Nomal.SetActive(grade <= 4);
		}
	}

	public void OnPressCardBack()
	{
		_isPressCardBack = true;
	}

	/// <summary>
	/// A release after a press on the card back turns the card face up.
	/// </summary>
	public void OnReleaseCardBack()
	{
		if (_isPressCardBack)
		{
			_isPressCardBack = false;
			if (_cardBackImg_High != null)
			{
				_cardBackImg_High.SetActive(false);
			}
			if (_cardBackImg_Nomal != null)
			{
				_cardBackImg_Nomal.SetActive(false);
			}
		}
	}

	public void SetTeamMember()
	{
		if (_backPartyImg != null)
		{
			_backPartyImg.SetActive(_heroInfo != null && _heroInfo.IsPartyMember());
		}
	}

	public void SelectedCard()
	{
		if (_backSelectImg != null)
		{
			_backSelectImg.SetActive(true);
		}
	}

	public void UnSelectedCard()
	{
		if (_backSelectImg != null)
		{
			_backSelectImg.SetActive(false);
		}
	}

	/// <summary>
	/// While the evolution screen is open the card goes to it; otherwise its hero becomes the active
	/// hero and its info is shown.
	/// </summary>
	public void OnClickCard()
	{
		if (HeroUIStateEvolution.Instance != null && HeroUIStateEvolution.Instance._ui != null && HeroUIStateEvolution.Instance._ui.activeSelf)
		{
			HeroUIStateEvolution.Instance.OnClickCard(this);
		}
		else if (_heroInfo != null && HeroInven.Instance != null && HeroUIManager.Instance != null)
		{
			HeroInven.Instance.ActiveHero = _heroInfo;
			HeroUIManager.Instance.SwitchState(HeroUIConst.StateType.kStateInfo);
		}
	}
}
