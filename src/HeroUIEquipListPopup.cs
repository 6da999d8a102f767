/*
 * Shows the details of one item in a popup: icon, grade stars, enchant level, name and options, or
 * a simpler stacked layout for stackable items. Each entry point (Show, Show with a button type,
 * ShowSomeoneHeroItem) sets _item and then calls UpdatePopup, which fills every widget from the
 * item's table data. The entry points differ in whether the background blocker and button strip
 * are on, and in which button group is visible. The click handlers pass _item.uid to other
 * singleton screens for selling, enchanting, equipping or material selection, and then call Hide.
 * Hide resets the common UI state and restores the position recorded in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroUIEquipListPopup : MonoBehaviour {

	/// <summary>
	/// Item currently shown. Each Show variant sets it, and every click handler reads its uid and
	/// table data, so a handler should only fire after a Show has found an item.
	/// </summary>
	private ItemInfo		_item;

	// 값갱신
	public UISprite			_imageItem;
	public UISprite			_imageElementBack;

	public UITable			_tableGrade;
	/// <summary>
	/// Star i is shown when i is below the table grade, so grade 3 with five stars shows stars 0 to
	/// 2 and hides the rest.
	/// </summary>
	public UISprite[]		_gradeStars;

	public UILabel			_labelItemGrade;
	public UILabel			_labelEnchant;

	public UILabel			_labelName;							// 아이템 이름

	public UITable			_tableSkill;						// 스킬 Table
	public UILabel			_labelSkillName;					// 스킬이름
	public UILabel			_labelSkillExplain;					// 스킬설명

	public GameObject		_objOptionExtend;					// 추가옵션
	public GameObject		_objOptionExtendEmpty;				// 추가옵션없홈,속성석
	public UILabel			_objOptionAttribute;				// 속성석
	
	/// <summary>
	/// Indexed by BASE_OPTION_ATTACK and BASE_OPTION_DEFENSE. Localization reads both slots
	/// directly, so the array needs at least two entries.
	/// </summary>
	public UILabel[]		_labelBasicOptions;					// 기본옵션명(공격력, 방어력)
	/// <summary>
	/// Slot 0 takes the attack value and slot 1 the defense value. UpdatePopup writes both without
	/// a null check whenever the item is not an attribute item.
	/// </summary>
	public UILabel[]		_labelBasicOptionValues;			// 기본옵션값(공격력, 방어력)
	/// <summary>
	/// Non-accessory options are written here in order, packed from index 0 by a shared counter.
	/// </summary>
	public UILabel[]		_labelExtendOptions;				// 특수옵션(힐, 파워UP등)
	/// <summary>
	/// Accessory options go here instead, using the same packed counter.
	/// </summary>
	public UILabel[]		_labelExplainOptions;				// 설명(악세서리)

	public UIButton			_buttonUnEquip;						// 탈착버튼
	public UIButton			_buttonClose;						// 닫기버튼
	public UIButton			_buttonEnchant;						// Enchant버튼	

	public UISprite			_buttonsType;						// 버튼Type
	public UIButton			_backPreventButton;					// 팝업 이외 터치막기

	// 소모성 아이템 셋팅
	public GameObject[]		_objStackable;						// 셋팅Default 0, 셋팅Stack 1
	public UISprite			_imageItemStack;					// 아이템 Icon
	public UILabel			_labelNameStack;					// 아이템 이름
	public UILabel			_labelExpainStack;					// 아이템 설명
	public UIButton[]		_btnStacks;

	public CommonUI			_commonUI;

	public GameObject[]		_buttonType;

	/// <summary>
	/// Captured in Awake. ShowSomeoneHeroItem moves the popup and Hide moves it back here.
	/// </summary>
	private Vector3			_origPosition;

	public UISprite			_spriteEventEnchantUp;
	public GameObject		_btnSetItem;	// 셋트아이템 방향 전환 버튼
	public GameObject		_positionSetItem;	// 셋트아이템 정보 표시 위치

	public UISprite			_spriteEnchantGrade;

	///////////////////////////////////////////////////
	// 다국어
	public UILabel			_txtBtnSell;					// 판매
	public UILabel			_txtBtnEnchant;					// 강화
	public UILabel			_txtBtnEquip;					// 착용
	public UILabel			_txtBtnUnEquip;					// 해제
	public UILabel			_txtExtend;						// 특수옵션
	public UILabel			_txtExtendEmpty;				// 특수옵션(사용안함)
	public UILabel			_txtExtendEmpty2;				// 특수옵션2(사용안함)
	public UILabel			_txtExtend2;					// 특수옵션2
	public UILabel			_txtExtend3;					// 특수옵션3
	public UILabel			_txtBtnSell2;					// 판매
	public UILabel			_txtBtnSellAll2;				// 판매(스크롤 전체)
	public UILabel			_txtUniqueNotForSale2;			// 판매불가
	public UILabel			_txtBtnUseMaterial3;			// 재료사용
	public UILabel			_txtBtnCancle3;					// 취소
	public UILabel			_txtOptionExplainSkill;			// 스킬 설명
	///////////////////////////////////////////////////

	private bool			_isFirstShow = true;

	//--------------------------------------------------------------
	// Basic Option.
	//--------------------------------------------------------------
	private const	int	BASE_OPTION_ATTACK 		= 0;
	private const	int	BASE_OPTION_DEFENSE 	= 1;

	//--------------------------------------------------------------

	// 버튼별 <장착/착용중/재료/개/확성/강화>
	public 	const	int BUTTON_EQUIP		= 1;
	public	const	int	BUTTON_UNEQUIP		= 2;
	public	const	int BUTTON_MATERIAL		= 3;


	//--------------------------------------------------------------
	private void Awake() {
		// Recorded before any Show call can move the popup, so Hide always has the starting
		// position.
		_origPosition = this.gameObject.transform.localPosition;
	}

	// Use this for initialization
	private void Start () {
	}

	//--------------------------------------------------------------
	private void Localization() {
		// 기본옵션
		string msg = string.Empty;
		// Each label is overwritten only when the lookup returns a non-empty string, so a missing
		// key leaves the text set in the editor.
		msg = InGameMessageTable.GetPropertyFromLanguage( "HeroUIAdvItemAttack" );
		if(_labelBasicOptions[BASE_OPTION_ATTACK] != null && !string.IsNullOrEmpty(msg) ) {
			_labelBasicOptions[BASE_OPTION_ATTACK].text = msg;
		}
		msg = InGameMessageTable.GetPropertyFromLanguage( "HeroUIAdvItemDefense" );
		if(_labelBasicOptions[BASE_OPTION_DEFENSE] != null && !string.IsNullOrEmpty(msg) ) {
			_labelBasicOptions[BASE_OPTION_DEFENSE].text = msg;
		}

		// 판매
		msg = InGameMessageTable.GetPropertyFromLanguage( "Sell" );
		// Both sell labels share one string. If either label is null, neither one is set.
		if (_txtBtnSell != null && _txtBtnSell2 != null && !string.IsNullOrEmpty(msg) ) {
			_txtBtnSell.text = _txtBtnSell2.text = msg;
		}
		// 강화
		msg = InGameMessageTable.GetPropertyFromLanguage( "Enchant" );
		if (_txtBtnEnchant != null && !string.IsNullOrEmpty(msg) ) {
			_txtBtnEnchant.text = msg;
		}
		// 착용
		msg = InGameMessageTable.GetPropertyFromLanguage( "Wear" );
		if (_txtBtnEquip != null && !string.IsNullOrEmpty(msg) ) {
			_txtBtnEquip.text = msg;
		}
		// 해제
		msg = InGameMessageTable.GetPropertyFromLanguage( "Release" );
		if (_txtBtnUnEquip != null && !string.IsNullOrEmpty(msg) ) {
			_txtBtnUnEquip.text = msg;
		}
		// 특수옵션
		msg = InGameMessageTable.GetPropertyFromLanguage( "_txtHeroEquipPopupExtendEmpty" );
		if (_txtExtendEmpty != null && _txtExtendEmpty2 != null && !string.IsNullOrEmpty(msg) ) {
			_txtExtendEmpty.text = _txtExtendEmpty2.text = msg;
		}
		msg = InGameMessageTable.GetPropertyFromLanguage( "_txtHeroEquipPopupExtendOption" );
		// All three extend-option captions get the same text, and only when all three labels
		// exist.
		if (_txtExtend != null &&_txtExtend2 != null &&_txtExtend3 != null && !string.IsNullOrEmpty(msg)) {
			_txtExtend.text = _txtExtend2.text = _txtExtend3.text = msg;
		}
		// 판매(스크롤 전체)
		msg = InGameMessageTable.GetPropertyFromLanguage( "_txtHeroEquipPopupBtnSellAll" );
		if (_txtBtnSellAll2 != null && !string.IsNullOrEmpty(msg) ) {
			_txtBtnSellAll2.text = msg;
		}
		// 판매불가
		msg = InGameMessageTable.GetPropertyFromLanguage("HeroEquipList_Unique_NotForSale");
		if ( _txtUniqueNotForSale2 != null && !string.IsNullOrEmpty(msg) ) {
			_txtUniqueNotForSale2.text = msg;
		}
		// 재료사용
		msg = InGameMessageTable.GetPropertyFromLanguage( "_txtHeroEquipPopupUseMaterial" );
		if (_txtBtnUseMaterial3 != null && !string.IsNullOrEmpty(msg) ) {
			_txtBtnUseMaterial3.text = msg;
		}
		// 취소
		msg = InGameMessageTable.GetPropertyFromLanguage( "Cancel" );
		if (_txtBtnCancle3 != null && !string.IsNullOrEmpty(msg) ) {
			_txtBtnCancle3.text = msg;
		}
		//스킬 설명
		msg = InGameMessageTable.GetPropertyFromLanguage( "HeroUIEquipPopup._txtOptionExplainSkill" );
		if (_txtOptionExplainSkill != null && !string.IsNullOrEmpty(msg) ) {
			_txtOptionExplainSkill.text = msg;
		}
	}

	//--------------------------------------------------------------
	public void Show(int itemUID) { // just show
		// The labels are localized lazily on the first plain Show, not in Awake or Start.
		if (_isFirstShow == true) {
			Localization();
			_isFirstShow = false;
		}

		if(_commonUI != null)
			_commonUI.SwitchState(CommonUI.LocalState.kToolTipItem);

		// A UID of zero or less, or an item the inventory cannot find, leaves the popup in
		// whatever state it was in before.
		if ( 0 < itemUID && ItemInven.Instance != null ) {
			_item = ItemInven.Instance.GetItemInfo(itemUID);	// 아이템 이미지 표시시

			if ( _item != null ) {
				this.gameObject.SetActive( true );
				// In the plain view the background blocker takes touches and the button strip is
				// hidden. The two-argument Show does the reverse.
				_backPreventButton.enabled = true;
				_buttonsType.gameObject.SetActive(false);

				UpdatePopup();
			}
		}
	}

	//--------------------------------------------------------------
	public void Show(int itemUID, int buttonType) { // 장착창, 해제창, 재료슬롯

		if(_commonUI != null)
			_commonUI.SwitchState(CommonUI.LocalState.kToolTipItem);
		
		if ( 0 < itemUID && ItemInven.Instance != null ) {
			_item = ItemInven.Instance.GetItemInfo(itemUID);	// 장착정보 갱신

			if ( _item != null ) {
				this.gameObject.SetActive( true );
				_backPreventButton.enabled = false;
				_buttonsType.gameObject.SetActive(true);

				UpdatePopup();
			}

			// Runs before the null return, so the event badge is refreshed even when no item was
			// found.
			CheckEventEnchantUp();

			if ( _item == null ) {
				return;
			}

			// The buttons are only set when GetItemInfo found the item. Any buttonType other than
			// the three constants leaves the buttons as they were.
			switch(buttonType) {
			case BUTTON_EQUIP:	// 장착
				_buttonType[0].gameObject.SetActive(true);
				_buttonType[1].gameObject.SetActive(false);
				_buttonUnEquip.gameObject.SetActive(false);
				// Enchanting is disabled for attribute items and from enchant 5 upward. For
				// example, enchant 4 enables the button and 5 disables it, the same limit
				// OnClickPopupEnchant enforces.
				if (_item.tableData.ItemType == ItemTypeEnum.kAttribute 
					|| _item.enchant >= 5) 
					_buttonEnchant.isEnabled = false;
				else 
					_buttonEnchant.isEnabled = true;
				break;
			case BUTTON_UNEQUIP:	// 해제
				_buttonType[0].gameObject.SetActive(true);
				_buttonType[1].gameObject.SetActive(false);
				_buttonUnEquip.gameObject.SetActive(true);
				if (_item.tableData.ItemType == ItemTypeEnum.kAttribute 
					|| _item.enchant >= 5) 
					_buttonEnchant.isEnabled = false;
				else 
					_buttonEnchant.isEnabled = true;
				break;
			case BUTTON_MATERIAL:	// 재료
				_buttonType[0].gameObject.SetActive(false);
				_buttonType[1].gameObject.SetActive(true);
				break;
			}
		}
	}

	public void ShowSomeoneHeroItem(int itemId)
	{
		if(_commonUI != null)
			_commonUI.SwitchState(CommonUI.LocalState.kToolTipItem);
		
		if ( 0 < itemId ) 
		{
			// item_table_id is the only field set here before UpdatePopup reads the item, so the
			// popup does not use inventory data.
			ItemInfo	itemInfo = new ItemInfo();
			itemInfo.item_table_id = itemId;
			_item = itemInfo;
			
			if ( _item != null ) 
			{
				this.gameObject.SetActive( true );
				_backPreventButton.enabled = true;
				_buttonsType.gameObject.SetActive(false);
				
				UpdatePopup();
			}
		}

		if (SomeoneUI.Instance != null)
		{
			// Places the popup at SomeoneUI's local position. Hide later restores _origPosition.
			gameObject.transform.localPosition = SomeoneUI.Instance.gameObject.transform.localPosition;
		}
	}

	//--------------------------------------------------------------
	public void Hide() { // just hide

		// 터치우선순위 복원.
		if ( _commonUI != null ) {
			_commonUI.SwitchState(CommonUI.LocalState.kCloseAll);
		}

		// tutorial
		if (TutorialUI.Instance != null)
		{
		}

		// Also closes the set-item panel that OnPressSetItem may have opened.
		if(CommonInfoUI.Instance != null && CommonInfoUI.Instance.gameObject.activeSelf)
			CommonInfoUI.Instance.Hide();

		this.gameObject.transform.localPosition = _origPosition;

	}

	//--------------------------------------------------------------
	// 아이템 정보로 팝업컨텐츠 수정.
	private void UpdatePopup() {

		if (_item != null) {
			// A positive table Stack selects the stack layout (_objStackable[1]); otherwise the
			// default layout (_objStackable[0]) is filled.
			ItemTableData table = _item.tableData;

			// 소모성은 따로 세팅
			if (table.Stack > 0) {
				_objStackable[0].gameObject.SetActive( false );
				_objStackable[1].gameObject.SetActive(true);
				// Stack 창 갱신.
				if ( _imageItemStack != null ) {
					_imageItemStack.spriteName = table.IconID;
				}
				if ( _labelNameStack != null ) {
					_labelNameStack.text = table.Name;
				}
				if ( _labelExpainStack != null ) {
					_labelExpainStack.text = table.ToolTip;
				}

				// Items with a positive expire_time, and inventory or plunder-speed items, hide
				// every stack button and show the not-for-sale label. All other stackables do the
				// reverse. Only objects whose active state differs are toggled.
				if ( 0 < _item.expire_time || _item.tableData.ItemType == ItemTypeEnum.kInventory || _item.tableData.ItemType == ItemTypeEnum.kPlunderSpeed)	// 기간제 아이템, 인벤확장권
				{
					if ( _btnStacks != null &&  0 < _btnStacks.Length) 
					{
						for ( int i = 0; i < _btnStacks.Length; ++i) 
						{
							if ( _btnStacks[i] != null && _btnStacks[i].gameObject.activeSelf ) {
								_btnStacks[i].gameObject.SetActive(false);
							}
						}
					}
					if ( _txtUniqueNotForSale2 != null && !_txtUniqueNotForSale2.gameObject.activeSelf ) {
						_txtUniqueNotForSale2.gameObject.SetActive(true);
					}
				}
				else
				{
					if ( _btnStacks != null &&  0 < _btnStacks.Length) 
					{
						for ( int i = 0; i < _btnStacks.Length; ++i) 
						{
							if ( _btnStacks[i] != null && !_btnStacks[i].gameObject.activeSelf ) 
							{
								_btnStacks[i].gameObject.SetActive(true);
							}
						}
					}
					if ( _txtUniqueNotForSale2 != null && _txtUniqueNotForSale2.gameObject.activeSelf ) {
						_txtUniqueNotForSale2.gameObject.SetActive(false);
					}
				}
			}
			// 일반배치
			else {
				_objStackable[0].gameObject.SetActive( true );
				_objStackable[1].gameObject.SetActive(false);
				// Default창 갱신.
				if ( _imageItem != null && _imageElementBack != null ) {
					_imageItem.spriteName = table.IconID;

					// 발동재료(속성석)은 알아서 백판구하자.
					if (table.ItemType == ItemTypeEnum.kAttribute) {
						_imageElementBack.gameObject.SetActive(true);
						_imageElementBack.spriteName = table.IconBackID;
						// 룬스톤 스프라이트 특수하게 적용
						_imageItem.width = 80;
						_imageItem.height = 80;
					}
					else {
						_imageElementBack.gameObject.SetActive(false);
						_imageItem.width = _imageElementBack.width;
						_imageItem.height = _imageElementBack.height;
					}
				}

				// 이미지보다 이후에.
				if ( _tableGrade != null ) {
					// The stars are updated only when _tableGrade is assigned, and each star is
					// checked against the grade as described for _gradeStars.
					for ( int i = 0; i < _gradeStars.Length; ++i ) {
						if ( _gradeStars[i] != null ) {
							if ( i < table.Grade ) {
								_gradeStars[i].gameObject.SetActive(true);
							}
							else {
								_gradeStars[i].gameObject.SetActive(false);
							}
						}
					}
				}
				if ( _labelItemGrade != null ) {
					_labelItemGrade.text = table.GetItemGradeToString();
				}
				if ( _labelEnchant != null ) {
					// Enchant 3 shows "+3"; enchant 0 or less clears the label.
					if ( 0 < _item.enchant ) {
						_labelEnchant.text = string.Format("+{0}", _item.enchant);
					}
					else {
						_labelEnchant.text = string.Empty;
					}
				}

				// Only weapons, armor and accessories use the item's own enchant-grade sprite, and
				// a null name falls back to the default sprite. Every other type always gets the
				// default.
				if (_item.tableData.ItemType == ItemTypeEnum.kWeapon || _item.tableData.ItemType == ItemTypeEnum.kArmor || _item.tableData.ItemType == ItemTypeEnum.kAccessory )
				{
					if ( _spriteEnchantGrade != null ) 
					{
						string spriteName = _item.GetEnchantGradeSpriteName();
						if (spriteName != null) {
							_spriteEnchantGrade.spriteName = spriteName;
						}
						else {
							_spriteEnchantGrade.spriteName = ItemInfo.DefaultEnchantGradeSpriteName();	// 그레이
						}
					}
				}
				else
				{
					if ( _spriteEnchantGrade != null ) 
					{
						_spriteEnchantGrade.spriteName = ItemInfo.DefaultEnchantGradeSpriteName();	// 그레이
					}
				}

				// 아이템 이름
				if ( _labelName != null ) {
					_labelName.text = table.Name;
				}


				// 스킬 설명 없애기
				if ( _labelSkillName != null && _labelSkillExplain != null ) {
					_labelSkillName.gameObject.SetActive(false);
					_labelSkillExplain.gameObject.SetActive(false);
				}

				// 옵션 채우기.
				if (table.ItemType == ItemTypeEnum.kAttribute) {							// 속성석.
					// off : 공격, 방어, 특수, 규격
					for (int i=0; i<_labelBasicOptions.Length; ++i)
						_labelBasicOptions[i].gameObject.SetActive(false);

					// off : 무적용
					_objOptionExtendEmpty.SetActive(false);

					// off : 확장옵션
					_objOptionExtend.SetActive(false);
					
					// on : 속성석
					_objOptionAttribute.gameObject.SetActive(true);
					_objOptionAttribute.text = _item.tableData.ToolTip;
				}
				else {
					int 			attributeIndex	= 0;
					int 			attackPoint 	= 0;
					int 			defensePoint	= 0;
					int 			setIndex		= 0;
					OptionTypeEnum	optionType		= OptionTypeEnum.kNONE_OPTION;

					// on : 확장옵션
					_objOptionExtend.SetActive(true);

					// off : 속성석
					_objOptionAttribute.gameObject.SetActive(false);

					// on : 공격, 방어, 특수, 규격
					for (int i=0; i<_labelBasicOptions.Length; ++i)
						_labelBasicOptions[i].gameObject.SetActive(true);


					// Walks the first OptionNO option slots. Attack and defense come from
					// GetOptionPointWithType with the enchant level, and every other non-empty
					// slot is built from OptionPoint plus an enchant bonus.
					for ( int i = 0; i < table.OptionNO; ++i ) {
						optionType = table.OptionType[i];
						if ( optionType == OptionTypeEnum.kNONE_OPTION ) {
							continue;
						}

						// AttackPoint,
						if (optionType == OptionTypeEnum.kATTACK_PLUS && _labelBasicOptionValues[0] != null ) {
							attackPoint = table.GetOptionPointWithType(OptionTypeEnum.kATTACK_PLUS, _item.enchant);
						}
						// DefensePoint, 
						else if (optionType == OptionTypeEnum.kDEFENCE_PLUS && _labelBasicOptionValues[1] != null) {
							defensePoint = table.GetOptionPointWithType(OptionTypeEnum.kDEFENCE_PLUS, _item.enchant);
						}
						// Other Option(none zero)
						else {
							int value = table.OptionPoint[i];
							int enchant = _item.enchant;
							// 인첸트 증폭
							if ( 0 < enchant ) {
								// Bonus arrays are zero-based from enchant 1. With enchant 3 in
								// slot 1, value gains UpPointPlus2[2]. Slots past 5, or an enchant
								// beyond the array length, add nothing.
								--enchant;
								if ( i == 0 ) {
									if ( table.UpPointPlus1 != null && enchant < table.UpPointPlus1.Length ) {
										value += table.UpPointPlus1[enchant];
									}
								}
								else if ( i == 1 ) {
									if ( table.UpPointPlus2 != null && enchant < table.UpPointPlus2.Length ) {
										value += table.UpPointPlus2[enchant];
									}
								}
								else if ( i == 2 ) {
									if ( table.UpPointPlus3 != null && enchant < table.UpPointPlus3.Length ) {
										value += table.UpPointPlus3[enchant];
									}
								}
								else if ( i == 3 ) {
									if ( table.UpPointPlus4 != null && enchant < table.UpPointPlus4.Length ) {
										value += table.UpPointPlus4[enchant];
									}
								}
								else if ( i == 4 ) {
									if ( table.UpPointPlus5 != null && enchant < table.UpPointPlus5.Length ) {
										value += table.UpPointPlus5[enchant];
									}
								}
								else if ( i == 5 ) {
									if ( table.UpPointPlus6 != null && enchant < table.UpPointPlus6.Length ) {
										value += table.UpPointPlus6[enchant];
									}
								}
							}
							
							// Only positive results are shown. The value is divided by Divide_1
							// with integer division, so 150 with a divisor of 100 shows 1. It is
							// then formatted into OptionName.
							if ( 0 < value ) {
								// 악세서리는 효과창으로. 가만다 악세서리
								if (table.ItemType != ItemTypeEnum.kAccessory) {
									if ( i < table.OptionData.Length && table.OptionData[i] != null 
										 && setIndex < _labelExtendOptions.Length && _labelExtendOptions[setIndex] != null ) {
										
										value = value / table.OptionData[i].Divide_1;
										_labelExtendOptions[setIndex].gameObject.SetActive(true);
										_labelExtendOptions[setIndex++].text = string.Format(table.OptionData[i].OptionName, value);
									}
								}
								else {
									if ( i < table.OptionData.Length && table.OptionData[i] != null 
									 	 && setIndex < _labelExplainOptions.Length && _labelExplainOptions[setIndex] != null ) {
										
										value = value / table.OptionData[i].Divide_1;
										_labelExplainOptions[setIndex].gameObject.SetActive(true);
										_labelExplainOptions[setIndex++].text = string.Format(table.OptionData[i].OptionName, value);
									}
								}
							}
						}
					}

					// Basic Option Value.
					_labelBasicOptionValues[0].text = attackPoint.ToString();		// 공격
					_labelBasicOptionValues[1].text = defensePoint.ToString();		// 방어

					if (table.ItemType != ItemTypeEnum.kAccessory) {
						// 무기,방어구는 Active
						if (0 < setIndex) {
							_objOptionExtend.SetActive(true);
							_objOptionExtendEmpty.SetActive(false);
							
							// 나머지 비활성화
							for (; setIndex < _labelExtendOptions.Length; ++setIndex) {
								if (_labelExtendOptions[setIndex] != null)
									_labelExtendOptions[setIndex].gameObject.SetActive(false);
							}
						}
						else {
							_objOptionExtend.SetActive(false);
							_objOptionExtendEmpty.SetActive(true);
						}
					}
					else {
						// 악세사리는 logic 다름.
						if (0 < setIndex) {
							if (_txtExtendEmpty2 != null)
								_txtExtendEmpty2.gameObject.SetActive(false);
						}
						else {
							if (_txtExtendEmpty2 != null)
								_txtExtendEmpty2.gameObject.SetActive(true);
						}
						//   무적용도 보이자
						for (; setIndex < _labelExplainOptions.Length; ++setIndex) {
							if (_labelExplainOptions[setIndex] != null)
								_labelExplainOptions[setIndex].gameObject.SetActive(false);
						}
						_objOptionExtend.SetActive(false);
						_objOptionExtendEmpty.SetActive(false);
					}
				}

				// 옵션정보 정렬.
				_tableSkill.repositionNow = true;
				_tableGrade.repositionNow = true;
			}

			// The set-item button depends only on a positive SetID and applies to both layouts.
			if (_btnSetItem != null)
			{
				if (0 < _item.tableData.SetID)
					_btnSetItem.SetActive(true);
				else
					_btnSetItem.SetActive(false);
			}
		}
	}
	
	//--------------------------------------------------------------
	public void OnClickBackground() {
		Hide();
	}	

	//--------------------------------------------------------------
	public void OnClickPopupSell() {
		if ( HeroUIEquipInfo.Instance != null ) {
			// Passes a count of 0. OnClickPopupSellOne passes 1 and OnClickPopupSellAll passes the
			// item's stack_count; OnEquipSell decides what each count means.
			HeroUIEquipInfo.Instance.OnEquipSell(_item.uid, 0);				// 전체판매
			Hide();
		}

	}

	//--------------------------------------------------------------
	public void OnClickPopupSellOne() {
		if ( HeroUIEquipInfo.Instance != null ) {
			HeroUIEquipInfo.Instance.OnEquipSell(_item.uid, 1);				// 1개판매
			Hide();
		}
	}
	//--------------------------------------------------------------
	public void OnClickPopupSellAll() {
		if ( HeroUIEquipInfo.Instance != null ) {
			HeroUIEquipInfo.Instance.OnEquipSell(_item.uid, _item.stack_count);		// 리스트 전체판매
			Hide();
		}
	}
	//--------------------------------------------------------------
	public void OnClickPopupEnchant() {

		if ( HeroUIEquipInfo.Instance != null ) {

			// Enchant 5 or higher and attribute or buff items only push a message and leave the
			// popup open. Only the allowed case forwards the uid and hides.
			if ( 5 <= _item.enchant ) {
				string valueString = InGameMessageTable.GetPropertyFromLanguage( "HeroUIEquip_EquipSlot_MaxEnchant" );
				MessageBoxUI.Instance.PushMessageBox(valueString);
			}
			else if ( _item.tableData.ItemType == ItemTypeEnum.kAttribute || _item.tableData.ItemType == ItemTypeEnum.kBuff ) {
				// "속성석는 강화를 지원하지 않습니다."
				string valueString = InGameMessageTable.GetPropertyFromLanguage( "_valueItemEnchant_NotSupport" );
				MessageBoxUI.Instance.PushMessageBox(valueString);
			}
			else {
				HeroUIEquipInfo.Instance.OnClickEnchant(_item.uid);
				Hide();
			}
		}
	}

	//--------------------------------------------------------------
	public void OnClickPopupEquip() {
		if ( HeroUIEquipInfo.Instance != null ) {
			HeroUIEquipInfo.Instance.OnEquip(_item.uid);
			Hide();
		}
	}

	//--------------------------------------------------------------
	public void OnClickPopupUnEquip() {

		// Unequipping needs gold at least equal to the table DivestCount, and a missing UserInfo
		// counts as too little gold. When TopInfoUI exists, the message box gets a button that
		// calls OnGoldButtonClick on it. DivestCount is formatted with N0, so 12000 shows with
		// group separators.
		if(UserInfo.Instance == null || UserInfo.Instance.UserInfoData.gold < _item.tableData.DivestCount) 
		{
			string valueString = string.Empty;
			string buttonString = string.Empty;

			if ( TopInfoUI.Instance != null ) 
			{
				valueString = InGameMessageTable.GetPropertyFromLanguage( "HeroUIEquipRequireItem_BuyGold" );			// 골드 부족
				buttonString = InGameMessageTable.GetPropertyFromLanguage( "Label_MsgBox_HeroUI_UP_Buy" );		// 금화 충전

				if ( !string.IsNullOrEmpty(valueString) && !string.IsNullOrEmpty(buttonString) ) 
					MessageBoxUI.Instance.PushMessageBox(string.Format(valueString, _item.tableData.DivestCount.ToString("N0")), TopInfoUI.Instance.gameObject, "OnGoldButtonClick", buttonString);

			}
			else {
				valueString = InGameMessageTable.GetPropertyFromLanguage( "HeroUIEquipRequireItem" );				// 골드 부족
				if ( !string.IsNullOrEmpty(valueString) )
					MessageBoxUI.Instance.PushMessageBox(string.Format(valueString, _item.tableData.DivestCount.ToString("N0")));
			}
		}	
		else if ( HeroUIEquipList.Instance != null && ! HeroUIEquipList.Instance.IsEnoughSpace ) 
		{
			string valueString = InGameMessageTable.GetPropertyFromLanguage( "HeroUIEquipInfo_UnEquip_NotEnoughInven");	// 보유한도 초과
			if ( !string.IsNullOrEmpty(valueString) ) 
				MessageBoxUI.Instance.PushMessageBox(valueString);
		}
		else if ( HeroUIEquipInfo.Instance != null ) 
		{	
			HeroUIEquipInfo.Instance.OnUnEquip(_item.uid);
		}

		// Hide runs after every branch, including the two that only show a message.
		Hide();
	}

	//--------------------------------------------------------------
	public void OnClickPopupMaterial() {

		if ( HeroUIEquip.Instance != null ) {
			// 강화, 조합중일때 선택
			if ( HeroUIEquip.Instance.ActiveStateType == HeroUIConst.EquipStateType.kStateUp && HeroUIEquipUp.Instance != null ) {
				HeroUIEquipUp.Instance.OnSelectMaterial(_item.uid);
			}
			else if ( HeroUIEquip.Instance.ActiveStateType == HeroUIConst.EquipStateType.kStateMix && HeroUIEquipMix.Instance != null ) {
				HeroUIEquipMix.Instance.OnSelectMaterial(_item.uid);
			}
			Hide();
		}
	}

	//--------------------------------------------------------------
	private void CheckEventEnchantUp() {
		// The badge appears only while UserInfo reports the enchant-up event as active, and is
		// hidden when UserInfo is missing.
		if ( _spriteEventEnchantUp != null ) {
			if ( UserInfo.Instance != null && UserInfo.Instance.IsActiveEvent(EventID.kItemEnchantUp) ) {
				_spriteEventEnchantUp.gameObject.SetActive(true);
			}
			else {
				_spriteEventEnchantUp.gameObject.SetActive(false);
			}
		}
	}

	public void OnPressSetItem()
	{
		// Pressing shows set information at _positionSetItem's world position, and
		// OnReleaseSetItem hides it again, so the panel is visible only while held.
		if (CommonInfoUI.Instance != null && _item != null)
		{
			if (0 < _item.tableData.SetID)
			{
				CommonInfoUI.Instance.Show(CommonInfoUI.StageTypeEnum.kSetItemInfo, _item.tableData.SetID, _positionSetItem.transform.position);
			}
		}
	}

	public void OnReleaseSetItem()
	{
		if (CommonInfoUI.Instance != null)
		{
			CommonInfoUI.Instance.Hide();
		}
	}
}
