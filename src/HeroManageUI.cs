using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Hero management screen: the hero list, and for the selected hero its info and equipment or the
/// equipment inventory, with the menus that lead to growth, enchant and team formation.
/// </summary>
public class HeroManageUI : ManagementBase
{
	private const int MAX_HERO_SLOT_X = 4;

	/// <summary>
	/// Errors shown by ClientError. The small values are the equipment sell results, 98 is the
	/// server's pass code (shown nothing) and the others are server or client failures.
	/// </summary>
	public enum ClientErrorEnum
	{
		kUnknown = 0,
		kEquipSellAllNoUID = 1,
		kEquipSellAllLock = 2,
		kEquipSellAllNoType = 3,
		kEquipSellAllNoRare = 4,

		kServerPass = 98,
		kServerError = 99,
		kEquipBuyInvenPopupInitFail = 101,
	}

	public static HeroManageUI Instance;

	#region Inspector
	public UIToggle _tglHeroInfo;
	public UIToggle _tglInventory;
	public GameObject _objHeroMenu;
	public GameObject _objHeroInfo;
	public EquipListUI _equipListUI;

	// Hero list
	public Camera _camHeroInvenList;
	public UIDraggableCamera _scrollHeroCamera;
	public GameObject _slotHeroRoot;
	public GameObject _prefabHeroCard;
	public GameObject _objHeroSlotFirstPos;
	public GameObject _objHeroSlotSecondPos;
	public GameObject _objHeroSlotThirdPos;
	public UILabel _lblFormation;
	public UILabel _lblHeroCount;

	// Selected hero
	public UILabel _lblHeroName;
	public UILabel _lblHeroLevel;
	public UILabel _lblHeroAttack;
	public UILabel _lblHeroDefense;
	public UILabel _lblHeroHP;
	public UISprite _sprLeaderSelect;
	/// <summary>
	/// Equipment cards by equip place, place 1 at index 0.
	/// </summary>
	public ManageHeroEquipCard[] _equipCards;
	public UIDraggableCamera _scrollItemCamera;
	public UILabel _lblEquipCount;
	public Animation _aniAttributeEnchant;

	// Menus
	public GameObject _obj_growthButtonList;
	public GameObject _obj_enchantButtonList;
	public GameObject _obj_teamFormationBtnList;
	public HeroSkillEnchantUI _heroSkillEnchantUI;

	// Skill tooltip
	public GameObject _skillTooltipObj;
	public UILabel _label_SkillTip;
	public UILabel _lblTooltipSkillName;
	public UILabel _lblTooltipSkillTier;
	public UILabel _txtTooltipSkiilReuseTime;
	public UILabel _lblTolltipSkillReuseTime;
	public UISprite[] _skillTooltipLevel;
	#endregion

	private HeroManageCriteria _heroCriteria;
	private List<ManageHeroCard> _slotHeroList = new List<ManageHeroCard>();

	public HeroManageCriteria HeroCriteria
	{
		get { return _heroCriteria; }
	}

	private HeroManageUI()
	{
		_manageType = ManagementUI.ManageType.kHeroManageUI;
		_layerType = ManagementUI.LayerType.kNGUI;
		_topInfoData = TopInfoUI.TopInfoUIState.kHeroManageUI;
	}

	public override void AwakeUI()
	{
		if (Instance != null)
		{
			Destroy(this);
			return;
		}
		Instance = this;

		_heroCriteria = new HeroManageCriteria();
		_heroCriteria.SortType = HeroSortTypeEnum.kAll;
		_heroCriteria.OrderType = HeroOrderTypeEnum.kGrade;
		_heroCriteria.IsDescend = true;
		_heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroMenu;
	}

	/// <summary>
	/// Opens on the hero menu with the list, equipment and info of the selected hero.
	/// </summary>
	public override void Show()
	{
		if (gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}

		OnClickOpenHeroMenu();
		ResetHeroScroll();
		UpdateHeroList();
		UpdateHeroEquip();
		RefreshHeroDisplay();
		CheckMaxEquipInven();
	}

	public override void Hide()
	{
		HideSkillTooltip();

		if (gameObject.activeSelf == true)
		{
			gameObject.SetActive(false);
		}
	}

	#region Hero List
	/// <summary>
	/// Lays out one card per hero that passes the criteria, four to a row, marks the selected hero
	/// and hides the cards left over.
	/// </summary>
	public void UpdateHeroList()
	{
		if (_heroCriteria == null || _slotHeroRoot == null || _prefabHeroCard == null)
		{
			return;
		}

		List<int> heroList = _heroCriteria.GetList();
		int selectUID = GetSelectHeroUID();

		float gapX = Math.Abs(_objHeroSlotFirstPos.transform.localPosition.x - _objHeroSlotSecondPos.transform.localPosition.x);
		float gapY = Math.Abs(_objHeroSlotFirstPos.transform.localPosition.y - _objHeroSlotThirdPos.transform.localPosition.y);

		while (_slotHeroList.Count < heroList.Count)
		{
			GameObject heroCard = NGUITools.AddChild(_slotHeroRoot, _prefabHeroCard);
			heroCard.name = string.Format("{0}ManageHeroCard", _slotHeroList.Count);
			ManageHeroCard manageHeroCard = heroCard.GetComponent<ManageHeroCard>();
			manageHeroCard.SetScrollCamera(_scrollHeroCamera);
			manageHeroCard._heroCardType = ManageHeroCard.HeroCardType.kHeroInvenList;
			_slotHeroList.Add(manageHeroCard);
		}

		for (int i = 0; i < _slotHeroList.Count; i++)
		{
			if (i < heroList.Count)
			{
				_slotHeroList[i].transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + gapX * (i % MAX_HERO_SLOT_X),
				                                                       _objHeroSlotFirstPos.transform.localPosition.y - gapY * (i / MAX_HERO_SLOT_X),
				                                                       _objHeroSlotFirstPos.transform.localPosition.z);
				_slotHeroList[i].UpdateCard(heroList[i]);
				_slotHeroList[i].SelectCard(heroList[i] == selectUID);
				_slotHeroList[i].Show();
			}
			else
			{
				_slotHeroList[i].Hide();
			}
		}

		if (_lblFormation != null)
		{
			_lblFormation.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblFormation");
		}

		CheckMaxHeroInven();
	}

	public void ResetHeroScroll()
	{
		if (_scrollHeroCamera != null)
		{
			SpringPosition spring = _scrollHeroCamera.GetComponent<SpringPosition>();
			if (spring != null)
			{
				spring.enabled = false;
			}
			_scrollHeroCamera.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Makes the hero the selected one and shows its equipment and info.
	/// </summary>
	public void SelectHero(int uid)
	{
		if (_heroCriteria != null && 0 < uid)
		{
			_heroCriteria.SelectCardUID = uid;

			for (int i = 0; i < _slotHeroList.Count; i++)
			{
				_slotHeroList[i].SelectCard(_slotHeroList[i].Uid == uid);
			}

			UpdateHeroEquip();
			RefreshHeroDisplay();
		}
	}

	/// <summary>
	/// Uid of the selected hero, the leader while none is selected; 0 without a hero.
	/// </summary>
	public int GetSelectHeroUID()
	{
		HeroInfo hero = _heroCriteria != null ? _heroCriteria.GetSelectHeroInfo() : null;
		return hero != null ? hero.uid : 0;
	}
	#endregion

	#region Selected Hero
	public void RefreshHeroDisplay()
	{
		HeroInfo hero = _heroCriteria != null ? _heroCriteria.GetSelectHeroInfo() : null;
		if (hero == null || hero.tableData == null)
		{
			return;
		}

		if (_lblHeroName != null)
		{
			_lblHeroName.text = hero.tableData.Name;
		}
		if (_lblHeroLevel != null)
		{
			_lblHeroLevel.text = string.Format("LV {0}", hero.level);
		}

		HeroUIConst.HeroStatus status = HeroUIDataManager.Instance.HeroStatus(hero);
		if (status != null)
		{
			if (_lblHeroAttack != null)
			{
				_lblHeroAttack.text = status.attack.ToString("N0");
			}
			if (_lblHeroDefense != null)
			{
				_lblHeroDefense.text = status.defense.ToString("N0");
			}
			if (_lblHeroHP != null)
			{
				_lblHeroHP.text = status.hp.ToString("N0");
			}
		}
	}

	/// <summary>
	/// Shows on each equipment card the item the selected hero wears in that place; a card with
	/// nothing worn is hidden.
	/// </summary>
	public void UpdateHeroEquip()
	{
		if (_equipCards == null || EquipInven.Instance == null)
		{
			return;
		}

		Dictionary<EquipEnum.Place, int> heroEquips = EquipInven.Instance.GetHeroEquips(GetSelectHeroUID());

		for (int i = 0; i < _equipCards.Length; i++)
		{
			if (_equipCards[i] != null)
			{
				int uid = 0;
				if (heroEquips != null)
				{
					heroEquips.TryGetValue((EquipEnum.Place)(i + 1), out uid);
				}
				_equipCards[i].UpdateCard(uid);
				if (0 < uid)
				{
					_equipCards[i].Show();
				}
			}
		}
	}

	/// <summary>
	/// Uid of the item the selected hero wears in the place, 0 when none.
	/// </summary>
	public int GetHeroEquipPlaceItem(EquipEnum.Place place)
	{
		int uid = 0;
		if (EquipInven.Instance != null)
		{
			Dictionary<EquipEnum.Place, int> heroEquips = EquipInven.Instance.GetHeroEquips(GetSelectHeroUID());
			if (heroEquips != null)
			{
				heroEquips.TryGetValue(place, out uid);
			}
		}
		return uid;
	}

	/// <summary>
	/// True when the item is part of a set the selected hero wears.
	/// </summary>
	public bool GetHeroEquipIsSetItem(int uid)
	{
		if (0 < uid && EquipInven.Instance != null)
		{
			Dictionary<int, int[]> heroSetItems = EquipInven.Instance.GetHeroSetItems(GetSelectHeroUID());
			if (heroSetItems != null)
			{
				foreach (var setItem in heroSetItems)
				{
					if (Array.IndexOf(setItem.Value, uid) >= 0)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Asks the server to equip the selected hero with the best items, sending what the hero wears
	/// now, one uid per place (0 where the place is empty).
	/// </summary>
	public void OnClickAutoEquip()
	{
		int[] heroEquips = new int[(int)EquipEnum.Place.kAttribute];
		for (int i = 0; i < heroEquips.Length; i++)
		{
			heroEquips[i] = GetHeroEquipPlaceItem((EquipEnum.Place)(i + 1));
		}
		EquipInven.Instance.AutoEquip(null, GetSelectHeroUID(), ref heroEquips);
	}

	/// <summary>
	/// Opens the info of the attribute item the selected hero wears.
	/// </summary>
	public void OnClickAttribute()
	{
		int uid = GetHeroEquipPlaceItem(EquipEnum.Place.kAttribute);
		if (0 < uid && ManagementPopupUI.Instance)
		{
			ManagementPopupUI.Instance.ShowEquipInfo(uid);
		}
	}

	public void RefreshItemList()
	{
		if (_equipListUI != null && _equipListUI.gameObject.activeSelf)
		{
			_equipListUI.RefreshItemList();
		}
		CheckMaxEquipInven();
	}

	/// <summary>
	/// Shows the hero count against the hero inventory size, in red once it is full.
	/// </summary>
	public void CheckMaxHeroInven()
	{
		if (_lblHeroCount != null && HeroInven.Instance != null && UserInfo.Instance != null)
		{
			int heroCount = HeroInven.Instance.HeroCount();
			int maxCount = UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount;
			_lblHeroCount.text = string.Format("{0}/{1}", heroCount, maxCount);
			_lblHeroCount.color = maxCount <= heroCount ? Color.red : Color.white;
		}
	}

	/// <summary>
	/// Shows the equipment count against the equipment inventory size, in red once it is full.
	/// </summary>
	public void CheckMaxEquipInven()
	{
		if (_lblEquipCount != null && UserInfo.Instance != null)
		{
			int equipCount = UserInfo.Instance.UserInfoData.accountInfo.nowEquipInvenCount;
			int maxCount = UserInfo.Instance.UserInfoData.accountInfo.EquipInvenCount;
			_lblEquipCount.text = string.Format("{0}/{1}", equipCount, maxCount);
			_lblEquipCount.color = maxCount <= equipCount ? Color.red : Color.white;
		}
	}

	/// <summary>
	/// Sale of the equipment chosen by kind, rarity and grade.
	/// </summary>
	public void OnClickEquipSellAll()
	{
		ManagementPopupUI.Instance.ShowEquipSellAll();
	}

	public void OnClickEquipBuyInven()
	{
		ManagementPopupUI.Instance.ShowEquipBuyInven();
	}
	#endregion

	#region Menus
	/// <summary>
	/// The hero info tab shows the full info of the selected hero; the inventory tab shows the
	/// equipment list.
	/// </summary>
	public void OnClickToggle(UIToggle toggle)
	{
		if (toggle == null || toggle.value == false)
		{
			return;
		}

		if (toggle == _tglHeroInfo)
		{
			_heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroFullInfo;
			SetDisplay(false, true, false);
			RefreshHeroDisplay();
		}
		else if (toggle == _tglInventory)
		{
			_heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroInventory;
			SetDisplay(false, false, true);
			RefreshItemList();
		}
	}

	/// <summary>
	/// Back to the hero menu from a sub view; the button lists are closed.
	/// </summary>
	public void OnClickOpenHeroMenu()
	{
		_heroCriteria.DisplayType = HeroDisplayTypeEnum.kHeroMenu;
		SetDisplay(true, false, false);
		OnClickCloseHeroGrowthBtnList();
		OnClickCloseHeroEnchantBtnList();
		OnClickCloseTeamFormation();
		HideSkillTooltip();
	}

	void SetDisplay(bool isMenu, bool isHeroInfo, bool isInventory)
	{
		if (_objHeroMenu != null)
		{
			_objHeroMenu.SetActive(isMenu);
		}
		if (_objHeroInfo != null)
		{
			_objHeroInfo.SetActive(isHeroInfo);
		}
		if (_equipListUI != null)
		{
			if (isInventory)
			{
				_equipListUI.Show();
			}
			else
			{
				_equipListUI.Hide();
			}
		}
	}

	public void OnClickCloseHeroGrowthBtnList()
	{
		if (_obj_growthButtonList != null && _obj_growthButtonList.activeSelf)
		{
			_obj_growthButtonList.SetActive(false);
		}
	}

	public void OnClickCloseHeroEnchantBtnList()
	{
		if (_obj_enchantButtonList != null && _obj_enchantButtonList.activeSelf)
		{
			_obj_enchantButtonList.SetActive(false);
		}
	}

	public void OnClickCloseTeamFormation()
	{
		if (_obj_teamFormationBtnList != null && _obj_teamFormationBtnList.activeSelf)
		{
			_obj_teamFormationBtnList.SetActive(false);
		}
	}
	#endregion

	#region Hero Growth
	/// <summary>
	/// Each growth button opens its screen on the selected hero.
	/// </summary>
	public void OnClickHeroEnchant()
	{
		int uid = GetSelectHeroUID();
		ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroEnchantUI);
		HeroEnchantUI.Instance.Setup(uid, false);
	}

	public void OnClickHeroEvolution()
	{
		int uid = GetSelectHeroUID();
		ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroEvolutionUI);
		HeroEvolutionUI.Instance.Setup(uid);
	}

	/// <summary>
	/// The mix row is the one for the hero's grade.
	/// </summary>
	public void OnClickHeroMix()
	{
		HeroInfo hero = _heroCriteria.GetSelectHeroInfo();
		if (hero != null)
		{
			HeroMixTableData mixData = Table<HeroMixTableData>.TableList.Find(data => data.HeroStep == hero.tableData.Grade);
			ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroMixUI);
			HeroMixUI.Instance.Setup(hero.uid, mixData);
		}
	}

	public void OnClickHeroTranscendence()
	{
		int uid = GetSelectHeroUID();
		ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kHeroTranscendenceUI);
		HeroTranscendenceUI.Instance.Setup(uid);
	}

	public void OnClickHeroRandomLv()
	{
		HeroInfo hero = _heroCriteria.GetSelectHeroInfo();
		if (hero != null)
		{
			ManagementPopupUI.Instance.ShowHeroRandomLv(hero.uid, hero.level);
		}
	}

	public void OnClickHeroSkillEnchant()
	{
		HeroInfo hero = _heroCriteria.GetSelectHeroInfo();
		if (hero != null && _heroSkillEnchantUI != null)
		{
			_heroSkillEnchantUI.Show(hero);
		}
	}

	/// <summary>
	/// Sale of several heroes, starting with the selected one.
	/// </summary>
	public void OnClickHeroSell()
	{
		ManagementPopupUI.Instance.ShowHeroSell(GetSelectHeroUID(), HeroSellPopupUI.SellMode.AllSell);
	}

	public void OnClickHeroBuyInven()
	{
		ManagementPopupUI.Instance.ShowHeroBuyInven();
	}
	#endregion

	#region Skill Tooltip
	public void ShowSkillTooltip(ActiveSkillLevelData skilldata)
	{
		_skillTooltipObj.SetActive(true);
		_label_SkillTip.text = skilldata.optionDesc;
		_lblTooltipSkillName.text = skilldata.skillInfoData.Name;
		_lblTooltipSkillTier.text = string.Format("Tier.{0}", skilldata.SkillLevel);

		// Skill type 3 has no reuse time.
		if (skilldata.SkillType != 3)
		{
			_txtTooltipSkiilReuseTime.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillReuseTime");
			_lblTolltipSkillReuseTime.text = skilldata.CoolTimeStr;
		}
		else
		{
			_txtTooltipSkiilReuseTime.text = string.Empty;
			_lblTolltipSkillReuseTime.text = string.Empty;
		}

		for (int i = 0; i < _skillTooltipLevel.Length; i++)
		{
			_skillTooltipLevel[i].gameObject.SetActive(i < skilldata.SkillLevel);
		}
	}

	public void HideSkillTooltip()
	{
		if (_skillTooltipObj != null)
		{
			_skillTooltipObj.SetActive(false);
		}
	}
	#endregion

	/// <summary>
	/// Shows the message of an error; the server's pass code shows nothing.
	/// </summary>
	public void ClientError(ClientErrorEnum errorType)
	{
		string outStr = string.Empty;

		switch (errorType)
		{
		case ClientErrorEnum.kServerPass:
			return;
		case ClientErrorEnum.kServerError:
			outStr = InGameMessageTable.GetPropertyFromLanguage("ServerError");
			break;
		default:
			outStr = InGameMessageTable.GetPropertyFromLanguage(string.Format("HeroManageUI_{0}", errorType));
			break;
		}

		MessageBoxUI.Instance.PushMessageBox(outStr);
	}
}
