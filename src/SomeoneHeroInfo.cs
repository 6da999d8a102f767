/*
 * Displays another player's heroes. Show takes the hero list held by SomeoneUI and builds a
 * scrolling grid of hero cards, filtered by hero type and sorted by grade or level. HeroInfoSet,
 * given one hero, fills the detail panels with stats, skills, equipment and a 3D model placed
 * under _heroPosition. The filter, order and direction live in fields; the toggle and button
 * handlers change them and then call setList to rebuild the grid. Show must run before setList,
 * because setList reads the data Show stores. Hide destroys the model and hands control back to
 * SomeoneUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SomeoneHeroInfo : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the last instance that woke, so other scripts reach this panel through it.
	/// </summary>
	public static SomeoneHeroInfo Instance;
	/// <summary>
	/// Cards per grid row: setList places card i in column i % 4 and row i / 4.
	/// </summary>
	private const int MAX_HERO_SLOT_X = 4;
	private const int MAX_HERO_SLOT_Y = 5;
	private const int MAX_VIEW_SLOT = 11;
	/// <summary>
	/// Column indexes into the paired stat label arrays: index 0 holds the caption set by
	/// LocalizationHeroInfo, and index 1 holds the value set by StatusSet.
	/// </summary>
	private const int FULLINFO_NAME = 0;
	private const int FULLINFO_VALUE = 1;
	private float slot_X_Grab = 134;

	/// <summary>
	/// The model instance currently shown under _heroPosition. This class owns it and destroys it
	/// when a new model replaces it and in Hide.
	/// </summary>
	private GameObject _nowHeroObj;

	/// <summary>
	/// Current list state, read by setList. Show resets it and the filter, order and direction
	/// handlers change it.
	/// </summary>
	HeroSortTypeEnum sortType;
	HeroOrderTypeEnum orderType;
	bool isDesending;

	/// <summary>
	/// Snapshot of SomeoneUI's hero data taken in Show; setList builds the grid from its heros
	/// array.
	/// </summary>
	S2C_Someone_Hero someone_data;

	// Action Event
	public UIToggle[] _tglSortType;
	public UILabel[] _label_sortType;
	public UILabel _label_btn_Order;
	public UILabel _label_btn_Descend;
	public GameObject _slotPrefabs;
	public GameObject _SlotListObj;
	public Transform _heroPosition;

	// Slot Position
	public UIDraggableCamera _draggCamera;
	/// <summary>
	/// Three anchors in the slot grid: the first gives the top-left card position, and its
	/// distances to the second and third give the column and row spacing.
	/// </summary>
	public GameObject _objHeroSlotFirstPos;
	public GameObject _objHeroSlotSecondPos;
	public GameObject _objHeroSlotThirdPos;
	/// <summary>
	/// Spacing in pixels between cards, recomputed at the start of every setList from the anchor
	/// positions.
	/// </summary>
	int _heroCardGapX;
	int _heroCardGapY;

	public SomeOneHeroCard select_Hero_Card;

	public UISprite _equipHelm_Sprite; //투구
	public UISprite _equipArmor_Sprite;//갑옷
	public UISprite _equipShoes_Sprite; //신발
	public UISprite _equipWeapon_Sprite; //무기
	public UISprite _equipNecklace_Sprite; //목걸이
	public UISprite _equipRing_Sprite;//반지

	public UILabel _equipHelm_Rare;
	public UILabel _equipArmor_Rare;
	public UILabel _equipShoes_Rare;
	public UILabel _equipWeapon_Rare;
	public UILabel _equipNecklace_Rare;
	public UILabel _equipRing_Rare;

	public UISprite[] _equipHelm_Stars;
	public UISprite[] _equipArmor_Stars;
	public UISprite[] _equipShoes_Stars;
	public UISprite[] _equipWeapon_Stars;
	public UISprite[] _equipNecklace_Stars;
	public UISprite[] _equipRing_Stars;
	public UISprite _sp_Helm_grade_bg;
	public UISprite _sp_Armor_grade_bg;
	public UISprite _sp_Shoes_grade_bg;
	public UISprite _sp_Weapon_grade_bg;
    public UISprite _sp_Necklace_grade_bg;
	public UISprite _sp_Ring_grade_bg;

	public UISprite[] _spr_heroGrade;
	public UISprite[] _spr_heroGradeBG;
	public UISprite[] _spr_heroTransGrade;
	public UILabel _label_heroName;
	public UILabel _label_heroTitle;
	public UILabel _txt_charaterList;
	public UILabel _txtMenuButton;
	public UILabel _txt_heroInfo;
	public UILabel _label_heroConstellation;
	public UILabel _label_heroCount;
	public UILabel _label_attributeName;
	public UILabel _label_heroLv;
	public UILabel _label_heroEnchant;
	public UISprite _classTypeIcon;
	public UILabel _label_classType;
	public UISprite _heroExp_Sprite;
	public UILabel _label_Exp_per;
	public UISprite _sprite_constellation;

	public UISprite _attribute_BG;
	public UISprite _attribute_Icon;

	public GameObject _obj_heroList;
	public GameObject _obj_heroInfo;

	// HeroInfo
	[Header("HeroInfo")]
	public UILabel _txt_equip;

	public UILabel _label_name;
	public UILabel _label_titleName;
	public UILabel _label_level;
	public UILabel _label_enchant;
	public UILabel _label_attribute_name;
	public UILabel _label_constellation_name;
	public UILabel _label_exp_per;
	public UILabel _label_className;
	public UISprite _sprite_classIcon;
	public UISprite _sprite_attribute;
	public UISprite _sprite_attribute_grade;
	public UISprite _sprite_exp_value;
	public UISprite _sprite_constellation_image;
	public UISprite _sprite_constellation_icon;
	public UISprite[] _sprite_stars;
	public UISprite[] _sprte_stars_bg;
	public UISprite[] _sprite_transGrade;
	public UILabel[] _lblHeroFullAttack;
	public UILabel[] _lblHeroFullDefense;
	public UILabel[] _lblHeroFullHPs;
	public UILabel[] _lblHeroFullAttackSpeeds;
	public UILabel[] _lblHeroFullMoveSpeeds;
	public UILabel[] _lblHeroFullCriticalDamages;
	public UILabel[] _lblHeroFullCriticalRates;
	public UILabel[] _lblHeroFullAccuracys;
	public UILabel[] _lblHeroFullEvasions;
	public GameObject _objActiveSkill;//활성화 스킬
	public GameObject _objPassiveSkill; //패시브 버프
	public UILabel _TxtSkillTitle;
	public UILabel _TxtNormalSkillTitle;
	public UILabel _lblNormalSkillTier;
	public UISprite[] _SprNormalSkillLevel;
	public UILabel _TxtNormalSkill_1;
	public UILabel _TxtNormalSkill_2;
	public UILabel _lblNormalSkill_1;
	public UILabel _lblNormalSkill_2;
	public UILabel _TxtActiveSkillTitle;

	public SkillInfoSlot[] _skillSlots;

	public GameObject _skillTooltipObj;
	public UILabel _label_SkillTip;
	public UILabel _txtTooltipSkiilReuseTime;
	public UILabel _lblTooltipSkillName;
	public UILabel _lblTooltipSkillTier;
	public UILabel _lblTolltipSkillReuseTime;
	public UISprite[] _skillTooltipLevel;

	public UILabel _TxtPassiveSkillTitle;
	public UILabel _lblPassiveSkillTier;
	public UISprite[] _SprPassiveSkillLevel;
	public UILabel _TxtPassiveSkill;
	public UILabel _lblPassiveSkill;

	public UILabel _TxtSubPassiveSkill;
	public UILabel _lblSubPassiveSkill;

	public UILabel _TxtLeaderSkillTitle;
	public UILabel _lblLeaderSkill;

	public UILabel _TxtSelectSkill;

	public UISprite _SprActiveArrow;
	public UISprite _SprPassiveArrow;
	public UILabel _TxtActiveArrow;
	public UILabel _TxtPassiveArrow;

	/// <summary>
	/// Active skills shown in the slots, each paired with its ID, rebuilt by SkillInfoSet in the
	/// same order as _skillSlots.
	/// </summary>
	List<KeyValuePair<ActiveSkillLevelData, int>> _heroSkillInfoList = new List<KeyValuePair<ActiveSkillLevelData, int>>();
	/// <summary>
	/// Which skill tab is open; SkillInfoSet reapplies it after filling a new hero so the tab
	/// choice survives a hero change.
	/// </summary>
	public bool _isActiveMode = true;

	private void Awake()
	{
		Instance = this;

		// The viewport renders through SomeoneUI's camera; if the drag camera has no UIViewport,
		// this step is skipped.
		var cam = _draggCamera.GetComponent<UIViewport>();
		if (cam != null)
		{
			cam.sourceCamera = SomeoneUI.Instance._someoneCamera;
		}
		// Texts are filled once here; the panel then starts hidden until Show is called.
		Localization();
		gameObject.SetActive(false);
	}

	public void Show()
	{
		// Without hero data there is nothing to list, so the panel stays hidden and no state
		// changes.
		someone_data = SomeoneUI.Instance._prSomeoneHero;

		if (someone_data == null) return;

		TopInfoUI.Instance._label_TopInfoTitle.gameObject.SetActive(true);
		TopInfoUI.Instance._button_BackButton.gameObject.SetActive(true);

		// Turns on rendering and NGUI input for the drag camera so the card grid can be seen and
		// scrolled, and disables the SomeoneUI screen behind it.
		_draggCamera.GetComponent<Camera>().enabled = true;
		_draggCamera.GetComponent<UICamera>().enabled = true;
		SomeoneUI.Instance.ui_Enabled(false);
		gameObject.SetActive(true);
		// Every Show starts from the same state: team index 0, grade order, no reversal, and the
		// "all" toggle checked.
		SomeoneUI.Instance._select_team_num = 0;
		sortType = HeroSortTypeEnum.kUnknown;
		orderType = HeroOrderTypeEnum.kGrade;
		isDesending = false;
		// Checking toggle 5 first lets OnClickAll pass its value check, which sets the kAll filter
		// and builds the list.
		_tglSortType[5].value = true;
		OnClickAll();
		OnClickHeroList();
		Set_OrderBy_Label();
		Set_Desending();
	}

	private void Localization()
	{
		// Runs before the lines below, so _txtMenuButton ends up with the "HeroManageUI_FullInfo"
		// text that replaces the one LocalizationHeroInfo set.
		LocalizationHeroInfo();

		_txt_charaterList.text = InGameMessageTable.GetPropertyFromLanguage("HeromanageUI_HeroInvenTitle");
		_txtMenuButton.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_FullInfo");
		_txt_heroInfo.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_FullInfo");
		// Six sort labels are filled here, indexes 0 to 5; they are a separate array from the
		// _tglSortType toggles used by the handlers.
		_label_sortType[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeAttack");
		_label_sortType[1].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeDefense");
		_label_sortType[2].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeSupport");
		_label_sortType[3].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeAllAround");
		_label_sortType[4].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_msgTypeAll");
		_label_sortType[5].text = InGameMessageTable.GetPropertyFromLanguage("HeroType_Material");
	}

	/// <summary>
	/// Swaps to the detail panel; the top info bar and the hero model are hidden while it is open.
	/// </summary>
	public void OnClickHeroInfo()
	{
		_obj_heroInfo.SetActive(true);
		_obj_heroList.SetActive(false);
		TopInfoUI.Instance.Hide();
		_heroPosition.gameObject.SetActive(false);
	}

	/// <summary>
	/// Swaps back to the card list, showing the top info bar and the hero model again.
	/// </summary>
	public void OnClickHeroList()
	{
		_obj_heroList.SetActive(true);
		_obj_heroInfo.SetActive(false);
		TopInfoUI.Instance.Show();
		_heroPosition.gameObject.SetActive(true);
	}

	/// <summary>
	/// Any order other than kGrade gets the level caption, matching the two values OnClickOrderby
	/// toggles between.
	/// </summary>
	private void Set_OrderBy_Label()
	{
		if (orderType == HeroOrderTypeEnum.kGrade)
		{
			_label_btn_Order.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderGrade");
		}
		else
		{
			_label_btn_Order.text = InGameMessageTable.GetPropertyFromLanguage("EquipSellAllPopupUI_msgOrderLevel");
		}
	}

	/// <summary>
	/// ▼ when isDesending is set, ▲ otherwise.
	/// </summary>
	private void Set_Desending()
	{
		if (isDesending)
		{
			_label_btn_Descend.text = string.Format("▼");
		}
		else
		{
			_label_btn_Descend.text = string.Format("▲");
		}
	}

	public void Hide()
	{
		// The model is a separate instance under _heroPosition, so it is destroyed here rather
		// than just hidden with the panel.
		if (_nowHeroObj != null)
			Destroy(_nowHeroObj);

		SomeoneUI.Instance.ui_Enabled(true);
		TopInfoUI.Instance._label_TopInfoTitle.gameObject.SetActive(false);
		TopInfoUI.Instance._button_BackButton.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the card grid from someone_data using the current filter, order and direction;
	/// someone_data must already be set by Show.
	/// </summary>
	public void setList()
	{
		// Object.Destroy is deferred to the end of the frame, so the child count does not shrink
		// while this loop runs and every old card is visited.
		ListDestroy();

		_heroCardGapX = (int)Math.Abs(_objHeroSlotFirstPos.transform.localPosition.x - _objHeroSlotSecondPos.transform.localPosition.x);
		_heroCardGapY = (int)Math.Abs(_objHeroSlotFirstPos.transform.localPosition.y - _objHeroSlotThirdPos.transform.localPosition.y);

		// Stops any spring animation and resets the camera to the origin, so a rebuilt list always
		// starts scrolled to its first row.
		SpringPosition spring = _draggCamera.GetComponent<SpringPosition>();
		if (spring != null)
		{
			spring.enabled = false;
		}
		_draggCamera.transform.localPosition = Vector3.zero;
		List<GameObject> objs = new List<GameObject>();
		//  정렬
		List<SomeoneInfo> heroSortList = new List<SomeoneInfo>();
		// Copies into a new list so filtering and sorting never reorder someone_data.heros itself.
		for (int i = 0; i < someone_data.heros.Length; i++)
		{
			heroSortList.Add(someone_data.heros[i]);
		}

		// kAll, kFormation and kUnknown match no branch here, so those filters keep every hero.
		if (sortType == HeroSortTypeEnum.kAttack)
		{
			heroSortList = heroSortList.FindAll(val => val.tableData.HeroType == (int)HeroSlot.HeroType.AttackType);
		}
		else if (sortType == HeroSortTypeEnum.kDefense)
		{
			heroSortList = heroSortList.FindAll(val => val.tableData.HeroType == (int)HeroSlot.HeroType.DefenseType);
		}
		else if (sortType == HeroSortTypeEnum.kSupport)
		{
			heroSortList = heroSortList.FindAll(val => val.tableData.HeroType == (int)HeroSlot.HeroType.SupportType);
		}
		else if (sortType == HeroSortTypeEnum.kAllround)
		{
			heroSortList = heroSortList.FindAll(val => val.tableData.HeroType == (int)HeroSlot.HeroType.AlmightyType);
		}

		else if (sortType == HeroSortTypeEnum.kMaterial)
		{
			heroSortList = heroSortList.FindAll(val => val.tableData.HeroType == (int)HeroSlot.HeroType.MaterialType);
		}

		if (heroSortList != null)
		{
			// The comparers put higher values first; isDesending reverses that. Example: grades 3,
			// 5, 1 sort to 5, 3, 1, and with isDesending they become 1, 3, 5. List.Sort is not
			// stable, so heroes with equal keys may come out in any order.
			if (orderType == HeroOrderTypeEnum.kGrade)
			{
				heroSortList.Sort(SortHeroGrade);
				if (isDesending) heroSortList.Reverse();
			}
			else if (orderType == HeroOrderTypeEnum.kLevel)
			{
				heroSortList.Sort(SortHeroLevel);
				if (isDesending) heroSortList.Reverse();
			}
		}

		for (int i = 0; i < heroSortList.Count; i++)
		{
			// Card positions follow the row-major grid. Example: with gapX 134 and gapY 160, card
			// i = 5 sits in column 1 and row 1, at first.x + 134 and first.y - 160.
			GameObject obj = NGUITools.AddChild(_SlotListObj, _slotPrefabs);
			obj.transform.localPosition = new Vector3(_objHeroSlotFirstPos.transform.localPosition.x + ((i % MAX_HERO_SLOT_X) * _heroCardGapX),
														_objHeroSlotFirstPos.transform.localPosition.y - ((i / MAX_HERO_SLOT_X) * _heroCardGapY),
														_objHeroSlotFirstPos.transform.localPosition.z);
			// Dragging on a card scrolls the same camera that was reset above.
			obj.GetComponent<UIDragCamera>().draggableCamera = _draggCamera;
			obj.GetComponent<SomeOneHeroCard>().Set(heroSortList[i]);
			// Only the first card in the new order has its click handler invoked, once per
			// rebuild; an empty filter result invokes none.
			if (i == 0)
			{
				obj.GetComponent<SomeOneHeroCard>().OnClcik();
			}
			objs.Add(obj);
		}

		// Shows the size of the whole hero array, not the filtered count.
		_label_heroCount.text = someone_data.heros.Length.ToString();
	}

	/// <summary>
	/// Comparer returning -1 when a has the higher table grade, so an ascending Sort places higher
	/// grades first and equal grades compare as 0.
	/// </summary>
	private int SortHeroGrade(SomeoneInfo a, SomeoneInfo b)
	{
		if (a.tableData.Grade > b.tableData.Grade)
		{
			return -1;
		}
		else if (a.tableData.Grade < b.tableData.Grade)
		{
			return 1;
		}
		return 0;
	}


	/// <summary>
	/// Same scheme as SortHeroGrade but on the hero's level: higher levels first.
	/// </summary>
	private int SortHeroLevel(SomeoneInfo a, SomeoneInfo b)
	{
		if (a.level > b.level)
		{
			return -1;
		}
		else if (a.level < b.level)
		{
			return 1;
		}
		return 0;
	}

	private void ListDestroy()
	{
		for (int i = 0; i < _SlotListObj.transform.childCount; i++)
		{
			Destroy(_SlotListObj.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Fills every detail widget for one hero. Status, skills and equipment come first, then grade
	/// stars, names, transcendence marks, class, constellation, attribute, experience bar and
	/// finally the 3D model.
	/// </summary>
	public void HeroInfoSet(SomeoneInfo _heroInfo)
	{
		StatusSet(_heroInfo);
		SkillInfoSet(_heroInfo);
		EquipSet(_heroInfo);

		// Background stars show up to MaxGrade and filled stars up to Grade. Example: Grade 3 and
		// MaxGrade 5 show backgrounds 0 to 4 and filled stars 0 to 2. _spr_heroGrade must be at
		// least as long as _spr_heroGradeBG.
		for (int i = 0; i < _spr_heroGradeBG.Length; ++i)
		{
			_spr_heroGradeBG[i].gameObject.SetActive(_heroInfo.tableData.MaxGrade > i);
			_spr_heroGrade[i].gameObject.SetActive(_heroInfo.tableData.Grade > i);
		}

		// Same rule for the detail panel's stars; _sprte_stars_bg is indexed up to the length of
		// _sprite_stars.
		for (int i = 0; i < _sprite_stars.Length; ++i)
		{
			_sprte_stars_bg[i].gameObject.SetActive(_heroInfo.tableData.MaxGrade > i);
			_sprite_stars[i].gameObject.SetActive(_heroInfo.tableData.Grade > i);
		}

		_label_heroName.text = _heroInfo.tableData.Name;
		_label_heroTitle.text = _heroInfo.tableData.Title;
		_label_name.text = _heroInfo.tableData.Name;
		_label_titleName.text = _heroInfo.tableData.Title;

		// Both the list header and the detail panel get the same level and enchant text, for
		// example "Lv.12/30" and "+3".
		_label_heroLv.text = string.Format("Lv.{0}/{1}", _heroInfo.level, _heroInfo.MaxLevel);
		_label_heroEnchant.text = string.Format("+{0}", _heroInfo.enchant);
		_label_level.text = string.Format("Lv.{0}/{1}", _heroInfo.level, _heroInfo.MaxLevel);
		_label_enchant.text = string.Format("+{0}", _heroInfo.enchant);
		// One mark per two transcendence levels, using integer division. Example: trans_level 5
		// shows marks 0 and 1, and trans_level 1 shows none.
		for (int i = 0; i < _spr_heroTransGrade.Length; ++i)
		{
			_spr_heroTransGrade[i].gameObject.SetActive((_heroInfo.trans_level > 0) && (((_heroInfo.trans_level) / 2) > i));
		}
		for (int i = 0; i < _sprite_transGrade.Length; ++i)
		{
			_sprite_transGrade[i].gameObject.SetActive((_heroInfo.trans_level > 0) && (((_heroInfo.trans_level) / 2) > i));
		}

		_classTypeIcon.spriteName = _heroInfo.tableData.HeroTypeToIconID;
		_label_classType.text = _heroInfo.tableData.HeroTypeToString;
		_sprite_constellation.spriteName = _heroInfo.tableData.ConstellationSymbolImg;
		_label_heroConstellation.text = _heroInfo.tableData.ConstellationName;

		_sprite_classIcon.spriteName = _heroInfo.tableData.HeroTypeToIconID;
		_label_className.text = _heroInfo.tableData.HeroTypeToString;

		_sprite_constellation_image.spriteName = _heroInfo.tableData.ConstellationImg;
		_sprite_constellation_icon.spriteName = _heroInfo.tableData.ConstellationSymbolImg;
		_label_constellation_name.text = _heroInfo.tableData.ConstellationName;

		// The attribute is an equipment table row. When AttributeID is zero or less, nothing here
		// is touched, so the attribute widgets keep whatever the previous hero set.
		if (_heroInfo.tableData.AttributeID > 0)
		{
			EquipItemTableData temp_equip_data = Table<EquipItemTableData>.GetProperty(_heroInfo.tableData.AttributeID);
			if (temp_equip_data != null)
			{
				_attribute_BG.gameObject.SetActive(true);
				// The background sprite comes from the attribute item's star count and the icon
				// from its Icon_Name, applied to both the list and the detail widgets.
				_attribute_BG.spriteName = EquipItemTableData.AttrIconBackName(temp_equip_data.Star);
				_attribute_Icon.spriteName = temp_equip_data.Icon_Name;
				_label_attributeName.text = temp_equip_data.Name;

				_sprite_attribute_grade.spriteName = EquipItemTableData.AttrIconBackName(temp_equip_data.Star);
				_sprite_attribute.spriteName = temp_equip_data.Icon_Name;
				_label_attribute_name.text = temp_equip_data.Name;
			}
			else
			{
				_attribute_BG.gameObject.SetActive(false);
			}
		}

		// Experience toward the next level, which comes from the table row for level + 1, with the
		// requirement column chosen by Grade - 1, so Grade must be at least 1. Example: exp 250
		// against 1000 gives a fill of 0.25 and the text "(25%)". CeilToInt rounds 25.1 up to 26.
		LevelTableData _next_level_table = LevelTable.GetPropertyFromLevel(_heroInfo.level + 1);
		float percent = ((float)_heroInfo.exp / (float)_next_level_table.LevelUpExp[_heroInfo.tableData.Grade - 1]);
		_heroExp_Sprite.fillAmount = percent;
		_label_Exp_per.text = string.Format("({0}%)", Mathf.CeilToInt(percent * 100f).ToString());

		_sprite_exp_value.fillAmount = percent;
		_label_exp_per.text = string.Format("({0}%)", Mathf.CeilToInt(percent * 100f).ToString());
		// The model prefab name is the hero's DataCode, and UIScale sets its size.
		CharacerObjectSet(_heroInfo.tableData.DataCode, _heroInfo.tableData.UIScale);
	}
	/// <summary>
	/// Turns on the first grade sprites and turns off the rest. Example: grade 2 with five sprites
	/// shows sprites 0 and 1; grade 0 hides all.
	/// </summary>
	private void SetGrade(UISprite[] stars, int grade)
	{
		for (int i = 0; i < stars.Length; ++i)
		{
			if (i < grade)
			{
				stars[i].gameObject.SetActive(true);
			}
			else
			{
				stars[i].gameObject.SetActive(false);
			}
		}
	}

	public void CharacerObjectSet(string code, float uiScale)//캐릭터 View 영역에 비추는 캐릭터 모델링 추가 로직
	{
		// An empty code returns before the destroy below, so the current model stays on screen.
		if (string.IsNullOrEmpty(code))
		{
			return;
		}

		if (_nowHeroObj != null)
		{
			Destroy(_nowHeroObj);
		}

		// Loads the prefab from the character resource folder. If it is not found, the old model
		// has already been destroyed and no new one is set.
		string check_path = ResourceManager.CharacterPath() + code;
		GameObject _character_select = ResourceManager.Instance.RetrieveObject<GameObject>(check_path);
		if (_character_select != null)
		{
			_character_select = Instantiate(_character_select) as GameObject;
			_character_select.transform.parent = _heroPosition;
			_character_select.transform.localPosition = Vector3.zero;
			// UIScale is a percentage: 150 gives a local scale of 1.5 on every axis.
			_character_select.transform.localScale = Vector3.one * (uiScale * 0.01f);
			_character_select.transform.localRotation = Quaternion.Euler(Vector3.zero);
			// Removes Unity's "(Clone)" suffix so the instance keeps the prefab's name.
			_character_select.name = _character_select.name.Replace("(Clone)", string.Empty);
			_character_select.SetActive(true);
			// UICharacter is added while the object is inactive, so its Awake and OnEnable wait
			// until the SetActive(true) below, after the shadow and navmesh flags are set.
			_character_select.SetActive(false);
			UICharacter ui_char = _character_select.AddComponent<UICharacter>();
			ui_char._showShadow = false;
			ui_char._enableNavmesh = false;
			_character_select.SetActive(true);


			// 중복되는 내역이 없도록 레이어 구분

			ui_char.SetLayerName("NGUI");

			// Particle scale is 225 times the model scale. Example: UIScale 100 gives 225.
			ui_char.SetParticleScale(45.0f * 5.0f * (uiScale * 0.01f));
			// Only a model that was actually created is remembered for later destruction.
			_nowHeroObj = _character_select;
		}
	}

	/// <summary>
	/// Formation filter tied to toggle 0. Like the other filter handlers, it acts only when its
	/// toggle is on, so a callback for a toggle turning off leaves the filter alone.
	/// </summary>
	public void OnValueFormation()
	{
		if (_tglSortType[0].value)
		{
			sortType = HeroSortTypeEnum.kFormation;
			setList();
		}
	}

	/// <summary>
	/// Only in formation view, each click moves the team index 0 → 1 → 2 and then back to 0, then
	/// rebuilds the list.
	/// </summary>
	public void OnClickFormation()
	{
		if (sortType == HeroSortTypeEnum.kFormation)
		{
			if (SomeoneUI.Instance._select_team_num < 2)
			{
				SomeoneUI.Instance._select_team_num++;
			}
			else
			{
				SomeoneUI.Instance._select_team_num = 0;
			}
			setList();
		}
	}

	/// <summary>
	/// Each type handler below is bound to one toggle index: 1 attack, 2 defense, 3 support, 4
	/// all-round, 5 all, 6 material.
	/// </summary>
	public void OnClickAttack()
	{
		if (_tglSortType[1].value)
		{
			sortType = HeroSortTypeEnum.kAttack;
			setList();
		}
	}

	public void OnClickDefence()
	{
		if (_tglSortType[2].value)
		{
			sortType = HeroSortTypeEnum.kDefense;
			setList();
		}
	}

	public void OnClickSupport()
	{
		if (_tglSortType[3].value)
		{
			sortType = HeroSortTypeEnum.kSupport;
			setList();
		}
	}

	public void OnClickAllRound()
	{
		if (_tglSortType[4].value)
		{
			sortType = HeroSortTypeEnum.kAllround;
			setList();
		}
	}

	public void OnClickAll()
	{
		if (_tglSortType[5].value)
		{
			sortType = HeroSortTypeEnum.kAll;
			setList();
		}
	}

	public void OnClickMaterial()
	{
		if (_tglSortType[6].value)
		{
			sortType = HeroSortTypeEnum.kMaterial;
			setList();
		}
	}

	/// <summary>
	/// Flips between grade and level order, updates the button label, then rebuilds the list.
	/// </summary>
	public void OnClickOrderby()
	{
		if (orderType == HeroOrderTypeEnum.kGrade)
		{
			orderType = HeroOrderTypeEnum.kLevel;
		}
		else
		{
			orderType = HeroOrderTypeEnum.kGrade;
		}
		Set_OrderBy_Label();
		setList();
	}

	/// <summary>
	/// Flips the reversal flag, updates the arrow, then rebuilds the list.
	/// </summary>
	public void OnClickDesending()
	{
		isDesending = !isDesending;
		Set_Desending();
		setList();
	}

	private void LocalizationHeroInfo()
	{
		// Captions go in index 0 of each stat label array; StatusSet writes the values into index
		// 1.
		_lblHeroFullAttack[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullAttack");
		_lblHeroFullDefense[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullDefense");
		_lblHeroFullHPs[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullHPs");
		_lblHeroFullAttackSpeeds[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullAttackSpeeds");
		_lblHeroFullMoveSpeeds[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullMoveSpeeds");
		_lblHeroFullCriticalDamages[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullCriticalDamages");
		_lblHeroFullCriticalRates[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullCriticalRates");
		_lblHeroFullAccuracys[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullAccuracys");
		_lblHeroFullEvasions[0].text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroFullEvasions");

		_TxtSkillTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_SkillInfo");
		_TxtNormalSkillTitle.text = InGameMessageTable.GetPropertyFromLanguage("Txt_NormalAttack");
		// Builds the two normal attack captions from the localized "Attack" text followed by "1."
		// and "2.".
		_TxtNormalSkill_1.text = string.Format("{0}1.", InGameMessageTable.GetPropertyFromLanguage("Attack"));
		_TxtNormalSkill_2.text = string.Format("{0}2.", InGameMessageTable.GetPropertyFromLanguage("Attack"));
		_TxtActiveSkillTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_activeSkill");
		_TxtPassiveSkillTitle.text = InGameMessageTable.GetPropertyFromLanguage("Txt_PassiveSkillTitle");
		_TxtSelectSkill.text = InGameMessageTable.GetPropertyFromLanguage("HeroMix_SelectHero");
		_TxtActiveArrow.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_activeSkill");
		_TxtPassiveArrow.text = InGameMessageTable.GetPropertyFromLanguage("Txt_PassiveSkill");

		_TxtPassiveSkill.text = InGameMessageTable.GetPropertyFromLanguage("Txt_PassiveNormalSkill");
		_TxtSubPassiveSkill.text = InGameMessageTable.GetPropertyFromLanguage("Txt_PassiveSubSkill");
		_txtMenuButton.text = InGameMessageTable.GetPropertyFromLanguage("Management");
		_TxtLeaderSkillTitle.text = InGameMessageTable.GetPropertyFromLanguage("SomeoneUI_LeaderSkillText");
		_txt_equip.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIEquipTopinfo");
	}

	/// <summary>
	/// Fills and opens the tooltip for one skill. The name comes from skillInfoData, and the tier
	/// text shows SkillLevel, for example "Tier.2".
	/// </summary>
	public void ShowSkillTooltip(ActiveSkillLevelData skilldata)
	{
		_skillTooltipObj.SetActive(true);
		_label_SkillTip.text = skilldata.optionDesc;
		_lblTooltipSkillName.text = skilldata.skillInfoData.Name;
		_lblTooltipSkillTier.text = string.Format("Tier.{0}", skilldata.SkillLevel);

		// Type 3 skills get blank reuse-time texts; every other type shows the localized caption
		// and CoolTimeStr. The caption label is null-checked only in the non-type-3 branch.
		if (skilldata.SkillType != 3)
		{
			if (_txtTooltipSkiilReuseTime != null)
			{
				_txtTooltipSkiilReuseTime.text = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillReuseTime");
			}
			_lblTolltipSkillReuseTime.text = skilldata.CoolTimeStr;
		}
		else
		{
			_lblTolltipSkillReuseTime.text = string.Empty;
			_txtTooltipSkiilReuseTime.text = string.Empty;
		}

		// The second SetActive overrides the first, so the level pips shown are those with an
		// index below SkillLevel.
		for (int i = 0; i < _skillTooltipLevel.Length; i++)
		{
			_skillTooltipLevel[i].gameObject.SetActive(i < skilldata.MaxLevel);
			_skillTooltipLevel[i].gameObject.SetActive(i < skilldata.SkillLevel);
		}
	}

	public void HideSkillTooltip()
	{
		_skillTooltipObj.SetActive(false);
	}

	/// <summary>
	/// Highlights the active tab in white, greys the passive one and shows only the active skill
	/// panel. The choice is kept in _isActiveMode for the next hero.
	/// </summary>
	public void OnClickActivekButton()
	{
		_isActiveMode = true;
		_TxtActiveArrow.color = Color.white;
		_SprActiveArrow.color = Color.white;
		_TxtPassiveArrow.color = Color.gray;
		_SprPassiveArrow.color = Color.gray;

		_objActiveSkill.SetActive(true);
		_objPassiveSkill.SetActive(false);
	}

	/// <summary>
	/// The mirror of OnClickActivekButton: the passive tab is highlighted and only its panel is
	/// shown.
	/// </summary>
	public void OnClickPassiveButton()
	{
		_isActiveMode = false;
		_TxtActiveArrow.color = Color.gray;
		_SprActiveArrow.color = Color.gray;
		_TxtPassiveArrow.color = Color.white;
		_SprPassiveArrow.color = Color.white;
		_objActiveSkill.SetActive(false);
		_objPassiveSkill.SetActive(true);
	}

	/// <summary>
	/// Fills the six equipment slots the same way. An equipped item shows its icon from the item
	/// atlas, a rarity text, a star-based grade background and stars. An empty slot shows a
	/// placeholder from the game UI atlas and clears the rest.
	/// </summary>
	private void EquipSet(SomeoneInfo _heroInfo)
	{
		// A slot counts as equipped only when both the item and its table row are present.
		if (_heroInfo.weaponData != null && _heroInfo.weaponData.tableData != null)
		{
			_equipWeapon_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipWeapon_Sprite.spriteName = _heroInfo.weaponData.tableData.Icon_Name;
			_equipWeapon_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.weaponData.tableData.Rare);
			// The grade background is optional per slot. Its sprite name is "grade_item_0" plus
			// the star count, for example Star 3 gives "grade_item_03".
			if (_sp_Weapon_grade_bg != null)
			{
				_sp_Weapon_grade_bg.gameObject.SetActive(true);
				_sp_Weapon_grade_bg.spriteName = "grade_item_0" + _heroInfo.weaponData.tableData.Star.ToString();
			}
			SetGrade(_equipWeapon_Stars, _heroInfo.weaponData.tableData.Star);
		}
		else
		{
			// Empty slot: the placeholder icon replaces the item icon, and SetGrade with 0 hides
			// every star.
			_equipWeapon_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipWeapon_Sprite.spriteName = "slot_weapon";
			_equipWeapon_Rare.text = string.Empty;
			SetGrade(_equipWeapon_Stars, 0);
			if (_sp_Weapon_grade_bg != null)
			{
				_sp_Weapon_grade_bg.gameObject.SetActive(false);
			}
		}

		// Armor slot, handled the same way as the weapon slot.
		if (_heroInfo.armorData != null && _heroInfo.armorData.tableData != null)
		{
			_equipArmor_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipArmor_Sprite.spriteName = _heroInfo.armorData.tableData.Icon_Name;
			_equipArmor_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.armorData.tableData.Rare);
			if (_sp_Armor_grade_bg != null)
			{
				_sp_Armor_grade_bg.gameObject.SetActive(true);
				_sp_Armor_grade_bg.spriteName = "grade_item_0" + _heroInfo.armorData.tableData.Star.ToString();
			}
			SetGrade(_equipArmor_Stars, _heroInfo.armorData.tableData.Star);

		}
		else
		{
			_equipArmor_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipArmor_Sprite.spriteName = "slot_armor";
			_equipArmor_Rare.text = string.Empty;
			SetGrade(_equipArmor_Stars, 0);
			if (_sp_Armor_grade_bg != null)
			{
				_sp_Armor_grade_bg.gameObject.SetActive(false);
			}
		}

		// Helm slot, read from helmatData.
		if (_heroInfo.helmatData != null && _heroInfo.helmatData.tableData != null)
		{
			_equipHelm_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipHelm_Sprite.spriteName = _heroInfo.helmatData.tableData.Icon_Name;
			_equipHelm_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.helmatData.tableData.Rare);
			if (_sp_Helm_grade_bg != null)
			{
				_sp_Helm_grade_bg.gameObject.SetActive(true);
				_sp_Helm_grade_bg.spriteName = "grade_item_0" + _heroInfo.helmatData.tableData.Star.ToString();
			}
			SetGrade(_equipHelm_Stars, _heroInfo.helmatData.tableData.Star);

		}
		else
		{
			_equipHelm_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipHelm_Sprite.spriteName = "slot_helm";
			_equipHelm_Rare.text = string.Empty;
			SetGrade(_equipHelm_Stars, 0);
			if (_sp_Helm_grade_bg != null)
			{
				_sp_Helm_grade_bg.gameObject.SetActive(false);
			}
		}

		// Shoes slot, read from shoseData.
		if (_heroInfo.shoseData != null && _heroInfo.shoseData.tableData != null)
		{
			_equipShoes_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipShoes_Sprite.spriteName = _heroInfo.shoseData.tableData.Icon_Name;
			_equipShoes_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.shoseData.tableData.Rare);
			if (_sp_Shoes_grade_bg != null)
			{
				_sp_Shoes_grade_bg.gameObject.SetActive(true);
				_sp_Shoes_grade_bg.spriteName = "grade_item_0" + _heroInfo.shoseData.tableData.Star.ToString();
			}
			SetGrade(_equipShoes_Stars, _heroInfo.shoseData.tableData.Star);
		}
		else
		{
			_equipShoes_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipShoes_Sprite.spriteName = "slot_shoe";
			_equipShoes_Rare.text = string.Empty;
			SetGrade(_equipShoes_Stars, 0);
			if (_sp_Shoes_grade_bg != null)
			{
				_sp_Shoes_grade_bg.gameObject.SetActive(false);
			}
		}

		// Necklace slot.
		if (_heroInfo.necklaceData != null && _heroInfo.necklaceData.tableData != null)
		{
			_equipNecklace_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipNecklace_Sprite.spriteName = _heroInfo.necklaceData.tableData.Icon_Name;
			_equipNecklace_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.necklaceData.tableData.Rare);
			if (_sp_Necklace_grade_bg != null)
			{
				_sp_Necklace_grade_bg.gameObject.SetActive(true);
				_sp_Necklace_grade_bg.spriteName = "grade_item_0" + _heroInfo.necklaceData.tableData.Star.ToString();
			}
			SetGrade(_equipNecklace_Stars, _heroInfo.necklaceData.tableData.Star);
		}
		else
		{
			_equipNecklace_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipNecklace_Sprite.spriteName = "slot_necklace";
			_equipNecklace_Rare.text = string.Empty;
			SetGrade(_equipNecklace_Stars, 0);
			if (_sp_Necklace_grade_bg != null)
			{
				_sp_Necklace_grade_bg.gameObject.SetActive(false);
			}
		}

		// Ring slot, the last of the six.
		if (_heroInfo.ringData != null && _heroInfo.ringData.tableData != null)
		{
			_equipRing_Sprite.atlas = LinkObjects.Instance.ItemAtlas;
			_equipRing_Sprite.spriteName = _heroInfo.ringData.tableData.Icon_Name;
			_equipRing_Rare.text = EquipEnum.GetRarityStringGrade(_heroInfo.ringData.tableData.Rare);
			if (_sp_Ring_grade_bg != null)
			{
				_sp_Ring_grade_bg.gameObject.SetActive(true);
				_sp_Ring_grade_bg.spriteName = "grade_item_0" + _heroInfo.ringData.tableData.Star.ToString();
			}
			SetGrade(_equipRing_Stars, _heroInfo.ringData.tableData.Star);
		}
		else
		{
			_equipRing_Sprite.atlas = LinkObjects.Instance.GameUIAtlas;
			_equipRing_Sprite.spriteName = "slot_ring";
			_equipRing_Rare.text = string.Empty;
			SetGrade(_equipRing_Stars, 0);
			if (_sp_Ring_grade_bg != null)
			{
				_sp_Ring_grade_bg.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Writes the value column of the stat table. Attack, defense and HP come from
	/// HeroUIDataManager. Accuracy, evasion and attack speed show only the equipment bonus.
	/// Critical rate, critical damage and move speed add the bonus to the hero's base table value.
	/// </summary>
	private void StatusSet(SomeoneInfo selectHero)
	{
		HeroStatus heroStatus = HeroUIDataManager.Instance.SomeoneHeroStatus(selectHero, selectHero.tableData);

		// If no status is returned, the attack, defense and HP labels keep the previous hero's
		// numbers.
		if (heroStatus != null)
		{
			_lblHeroFullAttack[1].text = (heroStatus.attack).ToString("N0");
			_lblHeroFullDefense[1].text = (heroStatus.defense).ToString("N0");
			_lblHeroFullHPs[1].text = heroStatus.hp.ToString("N0");
		}

		// Called before every GetEquipOptionValue query below.
		selectHero.UpdateEquipItemInfos();

		int[] _singleStat = null;
		// 명중 
		_singleStat = selectHero.GetEquipOptionValue(OptionTypeEnum.kACCURACY_PLUS);

		if (_singleStat != null)
		{
			_lblHeroFullAccuracys[1].text = _singleStat[0] == 1 ? "+" + _singleStat[1].ToString("N0") : "+" + ((float)_singleStat[1] / (float)_singleStat[0]).ToString("0.##") + "%";
		}
		else
		{
			_lblHeroFullAccuracys[1].text = "-";
		}

		// 회피
		_singleStat = selectHero.GetEquipOptionValue(OptionTypeEnum.kEVASION_PLUS);
		if (_singleStat != null)
		{
			_lblHeroFullEvasions[1].text = _singleStat[0] == 1 ? "+" + _singleStat[1].ToString("N0") : "+" + ((float)_singleStat[1] / (float)_singleStat[0]).ToString("0.##") + "%";
		}
		else
		{
			_lblHeroFullEvasions[1].text = "-";
		}

		// 크리티컬 확률
		_singleStat = selectHero.GetEquipOptionValue(OptionTypeEnum.kCRITICAL_PLUS);

		// With no equipment bonus, a pair is built with the table's divisor and a value of 0, so
		// the base critical rate is still shown rather than "-".
		if (_singleStat == null)
		{
			OptionTableData TempOptionData = OptionTable.GetPropertyFromOptionType(OptionTypeEnum.kCRITICAL_PLUS);
			if (TempOptionData != null)
			{
				_singleStat = new int[2];
				_singleStat[0] = TempOptionData.Divide_1;
			}
		}


		if (_singleStat != null)
		{
			// Example: base CriticalRate 500, equipment 50 and divisor 100 give (500 + 50) / 100,
			// shown as "5.5%". With a divisor of 1 the sum prints as a plain number with no "+".
			_lblHeroFullCriticalRates[1].text = (_singleStat[0] == 1) ?
				(selectHero.tableData.CriticalRate + _singleStat[1]).ToString("N0") :
				(((float)(selectHero.tableData.CriticalRate + _singleStat[1]) / (float)_singleStat[0]).ToString("0.##") + "%");
		}
		else
		{
			_lblHeroFullCriticalRates[1].text = "-";
		}

		// 크리티컬 데미지
		_singleStat = selectHero.GetEquipOptionValue(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS);
		// Same fallback as critical rate, using the critical damage divisor.
		if (_singleStat == null)
		{
			OptionTableData TempOptionData = OptionTable.GetPropertyFromOptionType(OptionTypeEnum.kCRITICAL_DAMAGE_PLUS);
			if (TempOptionData != null)
			{
				_singleStat = new int[2];
				_singleStat[0] = TempOptionData.Divide_1;
			}
		}

		if (_singleStat != null)
		{
			// Critical damage follows the critical rate format, adding the base CriticalDamage to
			// the bonus before dividing.
			_lblHeroFullCriticalDamages[1].text = (_singleStat[0] == 1) ?
				(selectHero.tableData.CriticalDamage + _singleStat[1]).ToString("N0") :
				(((float)(selectHero.tableData.CriticalDamage + _singleStat[1]) / (float)_singleStat[0]).ToString("0.##") + "%"); 
		}
		else
		{
			_lblHeroFullCriticalDamages[1].text = "-";
		}

		// 공격 속도
		_singleStat = selectHero.GetEquipOptionValue(OptionTypeEnum.kATTACK_SPEED_RATE);

		// Attack speed shows only the equipment bonus, in the same "+" format as accuracy.
		if (_singleStat != null)
		{
			_lblHeroFullAttackSpeeds[1].text = _singleStat[0] == 1 ? "+" + _singleStat[1].ToString("N0") : "+" + ((float)_singleStat[1] / (float)_singleStat[0]).ToString("0.##") + "%";
		}
		else
		{
			_lblHeroFullAttackSpeeds[1].text = "-";
		}

		// 이동속도
		_singleStat = selectHero.GetEquipOptionValue(OptionTypeEnum.kRUN_SPEED_RATE);

		// Move speed uses the same fallback. Its result below has no "%" suffix.
		if (_singleStat == null)
		{
			OptionTableData TempOptionData = OptionTable.GetPropertyFromOptionType(OptionTypeEnum.kRUN_SPEED_RATE);
			if (TempOptionData != null)
			{
				_singleStat = new int[2];
				_singleStat[0] = TempOptionData.Divide_1;
			}
		}

		if (_singleStat != null)
		{
			_lblHeroFullMoveSpeeds[1].text = (_singleStat[0] == 1) ?
				(selectHero.tableData.RunSpeed + _singleStat[1]).ToString("N0") :
				((selectHero.tableData.RunSpeed + _singleStat[1]) / _singleStat[0]).ToString("0.##");
		}
		else
		{
			_lblHeroFullMoveSpeeds[1].text = "-";
		}

        _singleStat = null;
	}

    /// <summary>
    /// Fills the normal attack, passive, sub-passive and leader skill texts and the active skill
    /// slots for one hero, then reapplies the open tab. A null hero or table row leaves everything
    /// unchanged.
    /// </summary>
    public void SkillInfoSet(SomeoneInfo selectHero)
	{
		if (selectHero == null || selectHero.tableData == null)
		{
			return;
		}

		if (selectHero.skill_enchant_list != null)
		{
			// Each pair is looked up as (Key, Value). Entries whose SkillGroup matches
			// BaseAttackID_1 fill the first normal attack, with tier, description and level pips;
			// BaseAttackID_2 fills only the second description. If nothing matches, these labels
			// keep the previous hero's text.
			foreach (KeyValuePair<int, int> kv in selectHero.skill_enchant_list)
			{
				ActiveSkillLevelData a = ActiveSkillLevelTable.GetPropertySkillData(kv.Key, kv.Value);
				if (a != null && a.SkillGroup == selectHero.tableData.BaseAttackID_1)
				{
					_lblNormalSkillTier.text = string.Format("Tier.{0}", a.TierGrade);
					_lblNormalSkill_1.text = a.optionDesc;
					for (int i = 0; i < _SprNormalSkillLevel.Length; ++i)
					{
						_SprNormalSkillLevel[i].gameObject.SetActive(i < a.SkillLevel);
					}
				}
				else if (a != null && a.SkillGroup == selectHero.tableData.BaseAttackID_2)
				{
					_lblNormalSkill_2.text = a.optionDesc;
				}
			}
		}

		if (selectHero.passiveSkillData != null)
		{

			// Looks up the passive by its ID and level. If the lookup fails, the passive labels
			// are left as they were.
			PassiveSkillLevelData psData = PassiveSkillLevelTable.GetPropertySkillData(selectHero.passiveSkillData.ID, selectHero.passiveSkillData.SkillLevel);
			if (psData != null)
			{
				_lblPassiveSkillTier.text = string.Format("Tier.{0}", psData.TierGrade);

				for (int i = 0; i < _SprPassiveSkillLevel.Length; ++i)
				{
					_SprPassiveSkillLevel[i].gameObject.SetActive(i < psData.SkillLevel);
				}

				// An empty or missing option code shows the localized default text instead of a
				// description.
				if (psData.Option1_Code != null && psData.Option1_Code.Length > 0)
				{
					_lblPassiveSkill.text = psData.optionDesc;
				}
				else
				{
					_lblPassiveSkill.text = InGameMessageTable.GetPropertyFromLanguage("LabelEquipAttributeDefault");
				}

				if (psData.SubOption1_Code != null && psData.SubOption1_Code.Length > 0)
				{
					// Sub-passive text is its description, then a line that inserts CoolTimeStr
					// into a localized template.
					_lblSubPassiveSkill.text =
						string.Format("{0}\n{1}", psData.SubOptionDesc,
						string.Format(InGameMessageTable.GetPropertyFromLanguage("Txt_PassiveSubSkillCoolTime"), psData.CoolTimeStr)
						);
				}
				else
				{
					_lblSubPassiveSkill.text = InGameMessageTable.GetPropertyFromLanguage("LabelEquipAttributeDefault");
				}
			}
		}
		else
		{
			// No passive: blank tier, all pips hidden, and the default text in both passive
			// labels.
			_lblPassiveSkillTier.text = string.Empty;
			for (int i = 0; i < _SprPassiveSkillLevel.Length; ++i)
			{
				_SprPassiveSkillLevel[i].gameObject.SetActive(false);
			}
			_lblPassiveSkill.text = InGameMessageTable.GetPropertyFromLanguage("LabelEquipAttributeDefault");
			_lblSubPassiveSkill.text = InGameMessageTable.GetPropertyFromLanguage("LabelEquipAttributeDefault");
		}


		if (selectHero.tableData.LeaderSkillID > 0)
		{
			// Leader skills are read from the passive table at level 0. A missing row or an ID of
			// zero or less leaves the label blank.
			PassiveSkillLevelData psData = PassiveSkillLevelTable.GetPropertySkillData(selectHero.tableData.LeaderSkillID, 0);
			if (psData != null)
			{
				_lblLeaderSkill.text = psData.optionDesc;
			}
			else
			{
				_lblLeaderSkill.text = string.Empty;
			}
		}
		else
		{
			_lblLeaderSkill.text = string.Empty;
		}


		// Only type 1 skills fill slots, in list order, until the slots run out. Example: three
		// slots and two type 1 skills fill slots 0 and 1, and slot 2 is set empty.
		if (_skillSlots != null && _skillSlots.Length > 0)
		{
			int idx = 0;
			_heroSkillInfoList.Clear();

			if (selectHero.skill_enchant_list != null)
			foreach (KeyValuePair<int, int> kv in selectHero.skill_enchant_list)
			{
				ActiveSkillLevelData a = ActiveSkillLevelTable.GetPropertySkillData(kv.Key, kv.Value);
				if (a != null)
				{
					if (a.SkillType == 1 && idx < _skillSlots.Length)
					{
						_skillSlots[idx].SetSkillInfo(a);
						_heroSkillInfoList.Add(new KeyValuePair<ActiveSkillLevelData, int>(a, a.ID));
						++idx;
					}
				}
			}

			// Clears the leftover slots so no skill from the previous hero remains.
			if (idx < _skillSlots.Length)
			{
				for (; idx < _skillSlots.Length; idx++)
				{
					_skillSlots[idx].SetEmpty();
				}
			}
		}

		// Reapplies the remembered tab so its panel and arrow colours match _isActiveMode after
		// the refresh.
		if (_isActiveMode)
		{
			OnClickActivekButton();
		}
		else
		{
			OnClickPassiveButton();
		}
	}
}
