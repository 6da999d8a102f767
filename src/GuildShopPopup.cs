/*
 * Shows the detail and purchase popup for one guild shop slot. Show hides all detail panels and
 * stores the slot. Then, by the slot's type (hero, item or equipment), it looks up the matching
 * table row and fills the icon, the title and one panel: hero stats and skills, draw-item grade
 * range, material count, attribute-enhancement info, or equipment main, sub and set options
 * formatted by EquipItemStat. OnClickBuy checks guild coin and asks for confirmation, and the
 * confirm button calls SendBuy to send the purchase through GuildShop. ShowToolTip places a skill
 * tooltip over the leader slot or over an active skill slot.
 */
using System;
using System.Text;
using UnityEngine;

public class GuildShopPopup : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; GuildShop reads it to close the popup after a successful purchase.
	/// </summary>
	public static GuildShopPopup Instance = null;

	public GameObject _uiObj;

	public GameObject _AttributeObj; // 매커니즘
	public GameObject _EquipItemObj; // 장비
	public GameObject _HeroObj; // 영웅
	public GameObject _PluckObj; // 상자
	public GameObject _EtcObj; // 재료

	public UISprite mainIcon; // 메인 아이콘(이미지)
	public UILabel _label_TitleName; // 제목
	public UILabel Txt_Buy; // 본문 '구매하시겠습니까?'
	public UISprite buyCostIcon; // 구매 아이콘
	public UILabel _label_BuyCost; // 구매 비용
	public UILabel _label_BuyButton; // 녹색 버튼 '구매'
	public UILabel _label_CancelButton; // 적색 버튼 '취소'

	[Header("Attribute")]
	public UILabel Txt_Attribute_Grade; // 본문_2 '등급'
	public UILabel Txt_Attribute_Type; // 본문_3 '속성'
	public UILabel label_Attribute_Grade; // 등급_내용
	public UILabel label_Attribute_Type; // 속성
	public UILabel Txt_Attribute_InfoTitle; // 본문_4 '아이템설명'
	public UILabel label_Attribute_Info; // 아이템 정보 내용

	[Header("EquipItem")]
	public UILabel Txt_EquipItem_Stat_Title; // 장비명
	public UILabel _label_EquipItem_Stat; // 장비 스텟 내용
	public UILabel _label_EquipItem_Grade; // 장비 등급 내용
	public UILabel _label_Equipitem_Rare; // 장비 레어 내용
	public UILabel Txt_AddOption_Title; // 추가옵션
	public UILabel Txt_SetOption_Title; // 세트옵션
	public UILabel _label_AddOption_Stat_title; // 추가옵션 스텟 이름
	public UILabel _label_AddOption_Stat; // 추가옵션 스텟 내용
	public UILabel _label_SetOption_Stat_title; // 세트옵션 스텟 이름
	public UILabel _label_SetOption_Stat; // 세트옵션 스텟 내용

	[Header("Hero")]
	public UILabel Txt_Hero_Grade;	// 본문_2 '등급'
	public UILabel Txt_Hero_Attribute;	// 본문_3 '속성'
	public UILabel Txt_Hero_Type;	// 본문_4 '타입'
	public UILabel Txt_Hero_Level;	// 본문_5 '레벨'
	public UILabel _label_Hero_Grade; // 등급 내용
	public UILabel _label_Hero_Attribute; // 속성 내용
	public UILabel _label_Hero_Type; // 타입 내용
	public UILabel _label_Hero_Level; // 레벨 내용

	public UISprite _attributBG; // 속성 배경 이미지
	public UISprite _attributeImg; // 속성 아이콘

	public UILabel Txt_Hero_Atk;	// 본문_6 '공격력'
	public UILabel Txt_Hero_Def;	// 본문_7 '방어력'
	public UILabel Txt_Hero_Hp;	// 본문_8 'HP'
	public UILabel _label_Hero_Atk; // 공격력 내용
	public UILabel _label_Hero_Def; // 방어력 내용
	public UILabel _label_Hero_Hp; // HP 내용

	public SkillInfoSlot[] skillInfoSlot; // Active 스킬
	public SkillInfoSlot leader_skill_slot; // 리더 스킬

	[Header("Pluck")]
	public UILabel Txt_Pluck_Grade; // 본문_2 '등급'
	public UILabel _label_Pluck_Min; // 등급 낮은 쪽
	public UILabel _label_Pluck_Max; // 등급 높은 쪽
	public GameObject Max_Icon_Obj; // Max 오브젝트
	public UILabel Txt_Pluck_Info_Title;	// 본문_3'아이템설명'
	public UILabel label_Pluck_Info;	// 아이템 정보

	[Header("Etc")]
	public UILabel Txt_Etc_Count_Title; // 본문_2 '지급 갯수'
	public UILabel _label_Etc_Count; // 아이템 갯수
	public UILabel Txt_Etc_Info_Title;	// 본문_3 '아이템설명'
	public UILabel _label_Etc_Info_Label; // 아이템 설명

	public Guild_Shop_List_Slot _SlotInfo;

	/// <summary>
	/// Found lazily in ShowToolTip by searching all cameras for the name UI Camera2; while none is
	/// found it stays null, and the search repeats on each call.
	/// </summary>
	UnityEngine.Camera _mainCamera = null;

	private bool _isFirstShow = true;
	/// <summary>
	/// Holds the title color as authored, captured in Awake; item titles restore it, while hero,
	/// attribute and equipment titles switch to white.
	/// </summary>
	private Color _defaultTitleColor = new Color();
	
	void Awake()
	{
		Instance = this;
		// Captured before any Show can overwrite the label color.
		_defaultTitleColor = _label_TitleName.color;
		_uiObj.SetActive(true);
		this.gameObject.SetActive (false);
	}
	// Use this for initialization
	void Start () 
	{
	}

	/// <summary>
	/// Runs on the first Show only; the grade, attribute and item-description titles shared by
	/// several panels use the same keys.
	/// </summary>
	void Localization()
	{
		Txt_Buy.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_Buy_Question");	// 본문 '구매하시겠습니까?'
		_label_BuyButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_Buy_Confirm");	// 녹색 버튼 '구매'
		_label_CancelButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_Buy_Cancel");	// 적색 버튼 '취소'

		Txt_Attribute_Grade.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_Grade_Title");	// (속성강화)본문_2 '등급'
		Txt_Attribute_Type.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_Attribute_Title");	// (속성강화)본문_3 '속성'
		Txt_Attribute_InfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_ItemInfo");	// (속성강화)본문_4 '아이템설명'

		Txt_AddOption_Title.text = InGameMessageTable.GetPropertyFromLanguage("_txtHeroEquipPopupExtendOption");	// (장비)추가옵션
		Txt_SetOption_Title.text = InGameMessageTable.GetPropertyFromLanguage("CommonInfo_TxtSetItem");	// (장비)세트옵션

		Txt_Hero_Grade.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_Grade_Title");	// (영웅)본문_2 '등급'
		Txt_Hero_Attribute.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_Attribute_Title");	// (영웅)본문_3 '속성'
		Txt_Hero_Type.text = InGameMessageTable.GetPropertyFromLanguage("Type");	// (영웅)본문_4 '타입'
		Txt_Hero_Level.text = InGameMessageTable.GetPropertyFromLanguage("Level");	// (영웅)본문_5 '레벨'

		Txt_Hero_Atk.text = InGameMessageTable.GetPropertyFromLanguage("Attack");	// (영웅)본문_6 '공격력'
		Txt_Hero_Def.text = InGameMessageTable.GetPropertyFromLanguage("Defense");	// (영웅)본문_7 '방어력'
		Txt_Hero_Hp.text = InGameMessageTable.GetPropertyFromLanguage("HP");	// (영웅)본문_8 'HP'

		Txt_Pluck_Grade.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_Grade_Title");	// (쪼개기)본문_2 '등급'
		Txt_Pluck_Info_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_ItemInfo");	// (쪼개기)본문_3 '아이템설명'

		Txt_Etc_Count_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_Give_Count");	// (재료)본문_2 '지급 갯수'
		Txt_Etc_Info_Title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildShopPopup_ItemInfo");	// (재료)본문_3 '아이템설명'
	}

	/// <summary>
	/// Every Show starts with all panels off and then turns on at most one, so a panel from the
	/// previous slot never stays visible.
	/// </summary>
	void HideAllList()
	{
		_AttributeObj.SetActive(false);
		_EquipItemObj.SetActive(false);
		_HeroObj.SetActive(false);
		_PluckObj.SetActive(false);
		_EtcObj.SetActive(false);
	}
	/// <summary>
	/// The panels are reset on every call, but a lookup that finds no row leaves the title and icon
	/// from the earlier slot.
	/// </summary>
	public void Show(Guild_Shop_List_Slot _info)
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		HideAllList();

		// Kept for OnClickBuy and SendBuy, which read its coin and seq.
		_SlotInfo = _info;

		this.gameObject.SetActive(true);

		// The cost shown is the slot's coin price, the same value OnClickBuy compares with the
		// player's guild coin.
		_label_BuyCost.text = _info.coin.ToString();

		// A type other than hero, item or equipment leaves every panel hidden.
		switch((MailUI.TableType)_info.type)
		{
		// 영웅
		case MailUI.TableType.kHero:
		{
			_HeroObj.SetActive(true);
			HeroTableData tableData = Table<HeroTableData>.GetProperty(_info.table_id);

			if (tableData != null)
			{
				// Stats are computed for level 1, matching the level label set below.
				HeroUIConst.HeroStatus status = HeroUIDataManager.Instance.HeroStatusGet(tableData, 1, 0); // 영웅 스탯 정보 구하기

				mainIcon.atlas = LinkObjects.Instance.HeroAtlas;
				mainIcon.spriteName = tableData.IconID;
				_label_TitleName.text = tableData.Name;
				_label_TitleName.color = Color.white;

				_label_Hero_Grade.text = tableData.Grade.ToString();

				// The attribute comes from the slot's options, not from the hero table; if it is
				// not found, the attribute labels keep their earlier text.
				AttributeTableData AttributeData = Table<AttributeTableData>.GetProperty(_info.opt.attribute_id);
				if (AttributeData != null)
				{
					_label_Hero_Attribute.text = AttributeData.TypeNote;
					_attributBG.spriteName = string.Format("attribute_grade0", AttributeData.AttackAttributeGrade);
					_attributeImg.spriteName = AttributeData.IconID;
				}

				_label_Hero_Type.text = tableData.HeroTypeToString;
				_label_Hero_Level.text = "1";

				_label_Hero_Atk.text = status.attack.ToString();
				_label_Hero_Def.text = status.defense.ToString();
				_label_Hero_Hp.text = status.hp.ToString();

				// Each skill slot i reads SkillID[i], so SkillID must have at least as many
				// entries as skillInfoSlot. An id of 0 or less, or one with no level-0 data,
				// empties the slot: SkillID {101, 0} fills slot 0 and empties slot 1.
				for (int i = 0; i < skillInfoSlot.Length; i++)
				{
					if (tableData.SkillID[i] > 0)
					{
						ActiveSkillLevelData skillData = ActiveSkillLevelTable.GetPropertySkillData(tableData.SkillID[i], 0);

						if (skillData != null)
						{
							skillInfoSlot[i].SetSkillInfo(skillData);

						}
						else
						{
							skillInfoSlot[i].SetEmpty();
						}
					}
					else 
					{
						skillInfoSlot[i].SetEmpty();
					}
				}

			}
			
			// The leader slot is emptied for every hero, even when the hero row is missing.
			leader_skill_slot.SetEmpty();
			break;
		}
		// 아이템
		case MailUI.TableType.kItem:
		{
			ItemTableData tableData = Table<ItemTableData>.GetProperty(_info.table_id);
			if (tableData != null)
			{
				mainIcon.atlas = LinkObjects.Instance.ItemAtlas;
				mainIcon.spriteName = tableData.IconID;
				_label_TitleName.text = tableData.Name;
				_label_TitleName.color = _defaultTitleColor;

				// Hero and equipment draw items show the grade range panel; any other item shows
				// the count and tooltip panel.
				if (tableData.ItemType == ItemTypeEnum.kDrawEquip || tableData.ItemType == ItemTypeEnum.kDrawHero)
				{
					_PluckObj.SetActive(true);

					// Grade is read as decimal digits, the first for the low end and the second
					// for the high end, so it needs at least two digits. 35 shows 3 and a Max
					// marker with 5, while 44 shows only 4.
					char[] charary = tableData.Grade.ToString().ToCharArray();
					_label_Pluck_Min.text = charary[0].ToString();

					if (!charary[0].Equals(charary[1]))
					{
						Max_Icon_Obj.SetActive(true);
						_label_Pluck_Max.text = charary[1].ToString();
					}
					else
					{
						Max_Icon_Obj.SetActive(false);
					}

					label_Pluck_Info.text = tableData.ToolTip;
					
				}
				else
				{
					_EtcObj.SetActive(true);
					
					_label_Etc_Count.text = _info.count.ToString();
					_label_Etc_Info_Label.text = tableData.ToolTip;
				}
			}
			break;
		}
			
		// 장비
		case MailUI.TableType.kEquip:
		{
			EquipItemTableData tableData = Table<EquipItemTableData>.GetProperty(_info.table_id);
			if (tableData != null)
			{
				mainIcon.atlas = LinkObjects.Instance.ItemAtlas;
				mainIcon.spriteName = tableData.Icon_Name;

				// The attribute-enhancement slot gets the attribute panel; every other slot number
				// is treated as wearable equipment.
				EquipEnum.Place place = (EquipEnum.Place)tableData.SlotNumber;

				switch (place) 
				{
					//속성 강화 아이템 Type.---------------------------------------------
				case EquipEnum.Place.kAttribute:
					{
						_AttributeObj.SetActive(true);
						
						AttributeTableData attributeData = Table<AttributeTableData>.GetProperty(tableData.AttributeID);
						
						if (attributeData != null)
						{
							// The format text is picked by star count: Star 3 reads the key
							// EquipInfo_GetAttributeGradeTxtCode3, and the item name fills its
							// first placeholder. The grade label below uses the same key with
							// GradeNote.
							_label_TitleName.text = string.Format(InGameMessageTable.GetPropertyFromLanguage(string.Format("EquipInfo_GetAttributeGradeTxtCode{0}", 
							                                                                                              tableData.Star.ToString())),
							                                 		tableData.Name);
							_label_TitleName.color = Color.white;

							label_Attribute_Grade.text = string.Format(InGameMessageTable.GetPropertyFromLanguage(string.Format("EquipInfo_GetAttributeGradeTxtCode{0}",
							                                                                                                   	tableData.Star.ToString())),
							                                  		attributeData.GradeNote);
							label_Attribute_Type.text  = attributeData.TypeNote;
							label_Attribute_Info.text  = attributeData.TooTip;
						}
					}
					break;

					//무기 Type.---------------------------------------------
				default:
					{
						_EquipItemObj.SetActive(true);

						string _name = string.Empty;
						
						// Without a prefix row the name keeps a leading space: prefix Sharp with
						// name Sword gives "Sharp Sword", and no prefix gives " Sword".
						EquipItemPrefixTableData prefixTableData = Table<EquipItemPrefixTableData>.GetProperty(_info.opt.prefix_opt);
						if (prefixTableData != null)
						{
							_name = prefixTableData.Name;
						}
						_name = string.Format("{0} {1}", _name, tableData.Name);

						// The string for Star goes before the name and NGUI's [-] goes after it,
						// ending the colored run.
						_label_TitleName.text = string.Format("{1}{0}[-]", _name, HeroGradeColor.GetHeroGradeColor(tableData.Star));
						_label_TitleName.color = Color.white;

						_label_EquipItem_Grade.text = tableData.Star.ToString();
						_label_Equipitem_Rare.text = tableData.RareToString;
						_label_Equipitem_Rare.effectColor = tableData.RareColor;

						
						// A main option id of 0 or less clears both main stat labels.
						if (_info.opt.main_opt > 0)
						{
							string[] stats = EquipItemStat((OptionTypeEnum)_info.opt.main_opt, _info.opt.main_value);
							Txt_EquipItem_Stat_Title.text = stats[0];
							_label_EquipItem_Stat.text = stats[1];
						}
						else
						{
							Txt_EquipItem_Stat_Title.text = string.Empty;
							_label_EquipItem_Stat.text = string.Empty;
						}



						// Names and values go into parallel builders, one line per positive sub
						// option, so line n of each matches; TrimEnd drops the last newline. Two
						// options worth 150 and 250, the second with Divide_1 above 1, give the
						// values "150\n2.5%".
						StringBuilder _statName      = new StringBuilder();
						StringBuilder _statValue     = new StringBuilder();
						
						if (_info.opt.sub_opt1 > 0)
						{
							string[] stats = EquipItemStat((OptionTypeEnum)_info.opt.sub_opt1, _info.opt.sub_value1);
							_statName.AppendFormat("{0}\n", stats[0]);
							_statValue.AppendFormat("{0}\n", stats[1]);
						}
						
						if (_info.opt.sub_opt2 > 0)
						{
							string[] stats = EquipItemStat((OptionTypeEnum)_info.opt.sub_opt2, _info.opt.sub_value2);
							_statName.AppendFormat("{0}\n", stats[0]);
							_statValue.AppendFormat("{0}\n", stats[1]);
						}
						
						if (_info.opt.sub_opt3 > 0)
						{
							string[] stats = EquipItemStat((OptionTypeEnum)_info.opt.sub_opt3, _info.opt.sub_value3);
							_statName.AppendFormat("{0}\n", stats[0]);
							_statValue.AppendFormat("{0}\n", stats[1]);
						}
						
						if (_info.opt.sub_opt4 > 0)
						{
							string[] stats = EquipItemStat((OptionTypeEnum)_info.opt.sub_opt4, _info.opt.sub_value4);
							_statName.AppendFormat("{0}\n", stats[0]);
							_statValue.AppendFormat("{0}\n", stats[1]);
						}
						
						if (_statName.Length > 0)
						{
							_label_AddOption_Stat_title.text = _statName.ToString().TrimEnd();
							_label_AddOption_Stat.text = _statValue.ToString().TrimEnd();
						}
						else
						{
							_label_AddOption_Stat_title.text = string.Empty;
							_label_AddOption_Stat.text = string.Empty;
						}
						
						// Set options are rebuilt in fresh builders, and kNONE_OPTION entries are
						// skipped; if all four are skipped, TrimEnd leaves both labels empty.
						EquipItemSetTableData setTableData = Table<EquipItemSetTableData>.GetProperty(tableData.Set_ID);

						if (setTableData != null)
						{
							_statName   = new StringBuilder();
							_statValue  = new StringBuilder();
							
							if (setTableData.Set_Opt1_Type != OptionTypeEnum.kNONE_OPTION)
							{
								string[] stats = EquipItemStat(setTableData.Set_Opt1_Type, setTableData.Set_Opt1_State);
								_statName.AppendFormat("{0}\n", stats[0]);
								_statValue.AppendFormat("{0}\n", stats[1]);
							}
							
							if (setTableData.Set_Opt2_Type != OptionTypeEnum.kNONE_OPTION)
							{
								string[] stats = EquipItemStat(setTableData.Set_Opt2_Type, setTableData.Set_Opt2_State);
								_statName.AppendFormat("{0}\n", stats[0]);
								_statValue.AppendFormat("{0}\n", stats[1]);
							}
							
							if (setTableData.Set_Opt3_Type != OptionTypeEnum.kNONE_OPTION)
							{
								string[] stats = EquipItemStat(setTableData.Set_Opt3_Type, setTableData.Set_Opt3_State);
								_statName.AppendFormat("{0}\n", stats[0]);
								_statValue.AppendFormat("{0}\n", stats[1]);
							}
							
							if (setTableData.Set_Opt4_Type != OptionTypeEnum.kNONE_OPTION)
							{
								string[] stats = EquipItemStat(setTableData.Set_Opt4_Type, setTableData.Set_Opt4_State);
								_statName.AppendFormat("{0}\n", stats[0]);
								_statValue.AppendFormat("{0}\n", stats[1]);
							}

							_label_SetOption_Stat_title.text = _statName.ToString().TrimEnd();
							_label_SetOption_Stat.text = _statValue.ToString().TrimEnd();
						}
						else
						{
							_label_SetOption_Stat_title.text = string.Empty;
							_label_SetOption_Stat.text = string.Empty;
						}											
					}
					break;
				}
				
			}
			
			break;
		}
			
		}
	}
	/// <summary>
	/// Returns the option name and its display value. When the option's Divide_1 is above 1, the
	/// value is in hundredths and shown as a percent, so 250 gives 2.5%; otherwise it is printed as
	/// is, so 250 gives 250. The option row is used without a null check, so the type must have a
	/// row in the option table.
	/// </summary>
	string[] EquipItemStat(OptionTypeEnum type, int value)
	{
		string[] stat = new string[2];
		
		OptionTableData optionTableData =  OptionTable.GetPropertyFromOptionType(type);			
		stat[0] = optionTableData.Name;
		
		if(optionTableData.Divide_1 > 1)
		{
			stat[1] = string.Format("{0}%", (value * 0.01f).ToString());
		}
		else
		{
			stat[1] = value.ToString();
		}
		
		return stat;
	}
	/// <summary>
	/// Checks guild coin against the cached user data before asking. The confirmation box calls
	/// SendBuy on this object by name when confirmed. The prompt reuses the title text, so any
	/// color markup in it is carried into the message.
	/// </summary>
	public void OnClickBuy()
	{
		if (UserInfo.Instance.UserInfoData.guild_coin < _SlotInfo.coin)
		{
			MessageBoxUI.Instance.PushMessageBox("길드 코인이 부족합니다.");
			return;
		}

		MessageBoxUI.Instance.PushMessageBox(string.Format("{0}을\n구매하시겠습니까?", _label_TitleName.text), this.gameObject, "SendBuy", "구매", this.gameObject, string.Empty, "취소");
	}
	/// <summary>
	/// Sends the seq of the slot last shown; GuildShop handles the reply and closes this popup on
	/// success.
	/// </summary>
	public void SendBuy()
	{
		GuildMainUI.Instance._guildShop.Send_C2S_Guild_Shop_Purchese(_SlotInfo.seq);
	}

	public void OnClickCancel()
	{
		Hide ();
	}
	public void Hide()
	{
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// A skillNum of 0 anchors the tooltip on the leader slot with no cooldown line; n of 1 or more
	/// anchors it on skillInfoSlot[n-1] and adds the cooldown. Nothing shows without a positive id,
	/// the camera, level-0 skill data and CommonUI.
	/// </summary>
	public void ShowToolTip(int skillInfoId, int skillNum)
	{
		string _txtHeroSkillReuseTime   = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime");
		string _txtHeroSkillReuse       = InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillReuseTime");
		
		if(_mainCamera == null)
		{
			_mainCamera = System.Array.Find(UnityEngine.Camera.allCameras, (UnityEngine.Camera cam) => cam.name == "UI Camera2");
		}
		
		if(skillInfoId > 0 && _mainCamera != null)
		{
			ActiveSkillLevelData skillData = ActiveSkillLevelTable.GetPropertySkillData(skillInfoId, 0);
			
			if ( skillData != null && CommonUI.Instance != null)
			{
				if (skillNum.Equals(0))
				{	
					CommonUI.Instance.ToolTip(skillData.Name,
					                          skillData.optionDesc, 
					                          _mainCamera.name, 
					                          _mainCamera.WorldToScreenPoint(this.leader_skill_slot.transform.position));
				}
				else
				{
					// CoolTime_Calcul is scaled by 0.01 before formatting, so 1500 becomes 15.
					string _coolTimeInfo = _txtHeroSkillReuse + "  " + string.Format(_txtHeroSkillReuseTime, (skillData.CoolTime_Calcul * 0.01));
					
					CommonUI.Instance.ToolTip(skillData.Name,
					                          skillData.optionDesc + "\n\n" + _coolTimeInfo, 
					                          _mainCamera.name, 
					                          _mainCamera.WorldToScreenPoint(this.skillInfoSlot[skillNum - 1].transform.position));
				}
			}
		}
	}
}
