/*
 * Shows the details of one inventory item, chosen by uid, in an NGUI popup and runs the actions
 * offered on it. UpdateInfo reads the EquipInfo from EquipInven and creates or reuses one
 * ManageItemCard. For slot number 7 it fills the attribute-stone panel with its mix count; for any
 * other slot it fills the equipment panel with options, prefix, set bonuses, lock state and an
 * event banner. Button handlers send requests through EquipInven (sell, equip, unequip, lock, mix)
 * and react in packet callbacks. The attribute upgrade runs SetEquipAttiributeInfo, then
 * OnClickReplaceAttribute, AfterAttributeEnchant, PlayAttributeAni and ShowAttributeReplaceFinish,
 * sharing _listMaterialEquipInfo between the first two steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One MonoBehaviour drives several subpanels under the same root: equipment info, attribute-stone
/// info, set popup, replace result, mix and relation info, and the hero-equipped attribute panel.
/// Show, Hide and HideContent switch between them. Most handlers act on the item chosen by the last
/// UpdateInfo call, through _uid and _itemCard.
/// </summary>
public class EquipInfoPopupUI : MonoBehaviour
{
	/// <summary>
	/// Set only by UpdateInfo when it receives a uid above 0, and reset to 0 by OnClickClose.
	/// onClickEnchant, OnClickChangeOption, OnClickEquip, OnClickUnEquip and OnClickLock send this
	/// value as the target item, so after a close they send 0.
	/// </summary>
	private int _uid;

	[Header("EquipItem")]
	public GameObject _objItemInfo;       // 장비 정보

	public GameObject _objEquipItem;      // 장비 아이템 정보
	public GameObject _rootItemCard;      // 장비 카드 루트
	public GameObject _prefabItemCard;    // 장비 카드 프리팹
	/// <summary>
	/// Turned on by PlayAttributeAni for the length of the upgrade animation and turned off again
	/// at the end of ShowAttributeReplaceFinish. Localization also turns it off on the first Show.
	/// </summary>
	public GameObject _objPreventClick;   // 연출중 터치 방지

	public UILabel _lblItemName;          // 장비 이름

	public UILabel _lblMainOption;        // 주옵션 이름
	public UILabel _lblMainOptionValue;   // 주옵션 값

	public UILabel _lblPrefixOption;      // 접두사 옵션 이름
	public UILabel _lblPrefixOptionValue; // 접두사 옵션 값

	public UILabel _txtExtend;            // 부옵션 글씨
	public UILabel _lblOption1;           // 부옵션 1
	public UILabel _lblOption2;           // 부옵션 2
	public UILabel _lblOption3;           // 부옵션 3
	public UILabel _lblOption4;           // 부옵션 4

	public UILabel _txtSet;               // 세트 글씨
	public UILabel _lblSet1;              // 옵션 1
	public UILabel _lblSet2;              // 옵션 2
	public UILabel _lblSet3;              // 옵션 3
	public UILabel _lblSet4;              // 옵션 4
	public UILabel _lblSet1Value;         // 값 1
	public UILabel _lblSet2Value;         // 값 2
	public UILabel _lblSet3Value;         // 값 3
	public UILabel _lblSet4Value;         // 값 4

	/// <summary>
	/// Its active state is the displayed lock and also the input to OnClickLock, which requests the
	/// opposite of whatever is currently shown.
	/// </summary>
	public UISprite _sprLockOff;          // 잠금 표시

	public UILabel _txtEnchant;           // 강화 버튼 글씨
	public UILabel _txtChangeOption;      // 옵션변경 버튼 글씨
	public UILabel _txtSell;              // 판매 버튼 글씨
	public UILabel _txtEquip;             // 장착 버튼 글씨
	public UILabel _txtUnequip;           // 해제 버튼 글씨
	
	/// <summary>
	/// Indexed 0 to 3 in step with _lblSet1 to _lblSet4. It needs an entry for each set option
	/// present in the item's set table row, because UpdateInfo indexes it directly with no length
	/// check. The same applies to _spSetOptionLock.
	/// </summary>
	public UILabel[] _lblStaticSet;		  //스태틱 세트 옵션 수치
	public UISprite[] _spSetOptionLock;

	/// <summary>
	/// Activated in the equipment branch of UpdateInfo while the kItemEnchantUp event is active,
	/// and deactivated otherwise.
	/// </summary>
	public GameObject _obj_event = null;

	/// <summary>
	/// Created once from _prefabItemCard under _rootItemCard on the first successful UpdateInfo,
	/// then updated in place for later items. OnClickSell, OnClickEquip, OnClickMixAttribute and
	/// the set-item overload of UpdateInfo read its Uid, Tid or EquipPlace, so they depend on
	/// UpdateInfo having run first.
	/// </summary>
	private ManageItemCard _itemCard;     // 선택한 카드의 인벤토리 uid
	/// <summary>
	/// Looked up lazily from the parent of _txtChangeOption the first time an equipment item is
	/// shown, then cached.
	/// </summary>
	private UIButton _btnOptionChange;    // 옵션변경 버튼

	[Header("SetItem")]
	public EquipInfoPopupSet _setPopupUI = null;  // 세트아이템 설명하는 하위팝업 UI
	/// <summary>
	/// Format string loaded on the first set-item UpdateInfo call and reused afterwards. Each
	/// active set label's text is passed to it as argument {0}.
	/// </summary>
	private string _strSetItemCode = null;        // 세트아이템에 표시되는 옵션 수치 출력 문구 코드

	[Header("AttributeItem")]
	public GameObject _objAttributeItem;       // 속성석 정보

	public GameObject _objmixBtnBlock;
	public UILabel _txtAttributeGrade;            // 속성석 등급
	public UILabel _lblAttributeGradeValue;
	public UILabel _txtAttributeType;             // 속성석 종류
	public UILabel _lblAttributeTypeValue;
	public UILabel _lblAttributeExplain;          // 속성석 설명
	public UILabel _lblAttributeCount;
	public UILabel _txtAttributeInfo;

	public UILabel _txtBtnAttriubteMixpopup;

	[Header("AttributeItemReplace")]
	public GameObject _objAttributeReplace;           // 속성석 변경
	public GameObject _objAttributeReplaceItemPosA;
	public GameObject _objAttributeReplaceItemPosB;
	public UILabel _txtAttributeReplaceTitle;
	public UILabel _txtAttributeReplaceItemTitleA;
	public UILabel _txtAttributeReplaceItemTitleB;
	public UILabel _lblAttributeReplaceItemNameA;
	public UILabel _lblAttributeReplaceItemNameB;
	public UILabel _lblAttributeReplaceItemExplain;
	public UILabel _txtBtnAttributeReplace2;

	/// <summary>
	/// 카드 정보 표시
	/// 인벤토리 속 물건 목록을 통해 카드 표시
	/// EquipInven.cs
	/// ItemCard.cs
	/// </summary>
	private ManageItemCard _attributeItemCardA;
	/// <summary>
	/// Together with _attributeItemCardA, created lazily by ShowAttributeMixPopup. A shows the mix
	/// source item and B shows the result item; both are then refreshed by tid on later opens.
	/// </summary>
	private ManageItemCard _attributeItemCardB;

	[Header("AttributeItemReplaceFinish")]
	public GameObject _objAttributeReplaceFinish;           // 속성석 변경 최종 결과
	public UISprite _imgAttributeReplaceFinish;
	public UISprite _imgAttributeReplaceFinishBack;
	public UILabel _lblAttributeReplaceFinish;
	public UILabel _lblAttributeFinishTitle;
	/// <summary>
	/// Filled by tid in both finish coroutines: from the upgraded item in the replace flow, and
	/// from the mix row's Result_ItemID in the mix flow.
	/// </summary>
	public ManageItemCard result_item_card;

	public UISprite[] _spr_star_grade;

	[Header("AttributeItemMix")]
	public GameObject _objAttributeMix;           // 속성석 합성
	public GameObject _objAttributeMixItemPosA;
	public GameObject _objAttributeMixItemPosB;
	public UILabel _txtAttributeMixTitle;
	public UILabel _lblAttributeMixItemNameA;
	public UILabel _lblAttributeMixItemNameB;
	public UILabel _lblAttributeMixItemCountA;
	public UILabel _lblAttributeMixItemCountB;
	public UILabel _lblAttributeMixItemExplain;
	public UILabel _txtBtnAttriubteMix;

	public UILabel _lblAttributeMixPay;
	public UISprite _imgAttributeMixPay;

	[Header("AttributeRelationInfo")]
	public GameObject _objAttributeRelationInfo;
	public UILabel _txtAttributeRelationInfoTitle;
	public UILabel _txtFireRelationInfo;
	public UILabel _txtTreeRelationInfo;
	public UILabel _txtWaterRelationInfo;
	public UILabel _txtLightRelationInfo;
	public UILabel _txtGradeRelationInfo;
	//속성 아이템 정보창 수정사항


	[Header("EquipAttribute")]
	public GameObject _objEquipAttribute;           // 용병 장착 속성석 정보
	public GameObject _objBtnUpgradeBlock;					// 업그레이드 재료 없음 표시

	public UILabel _txtEquipAttributeTitle;                 // 특수장비 종류
	public UILabel _txtEquipAttributeType;
	public UILabel _btnEquipAttributeUpgrade;
	public UILabel _btnEquipAttributeRelation;
	public UILabel _txtEquipAttributeRelation;
	public UILabel _txtEquipAttributeUpgrade;
	public UILabel static_label_grade;

	public UILabel _static_label_upgrade_maximum_title;
	public UILabel _static_label_upgrade_maximum_info;
	public UILabel _static_label_upgrade_maximum_btn;

	public UILabel _lblEquipAttributeType;					// 특수장비 종류명
	public UILabel _lblEquipAttributeRelationInfo;			// 특수장비 설명
	public UILabel _lblEquipAttributeMaterial;				// 필요 조각 명
	public UILabel _lblEquipAttributeCount;					// 조각 수량
	public UILabel _lblEquipAttributeNeedCount;				// 조각 필요 수량
	public UILabel label_equip_attribute_star;

	public UISprite _sprEquipAttributeGrade;				// 특수장비 등급
	public UISprite _sprEquipAttributeType;					// 특수장비 종류

	public UISprite _sprNextAttributeGrade;
	public UISprite _sprNextAttributeType;

	public GameObject _obj_upgrade;
	public GameObject _obj_upgrade_maximum;
	/// <summary>
	/// Table row for the tid last passed to SetEquipAttiributeInfo.
	/// </summary>
	private EquipItemTableData attrItemData = null;




	/// <summary>
	/// Makes Localization run only on the first Show. Start sets it back to true, so if Show runs
	/// before Start, the following Show localizes a second time.
	/// </summary>
	private bool _isFirstShow = true;

	public int uid
	{
		get
		{
			return _uid;
		}
	}

	/// <summary>
	/// Upgrade material stacks collected by SetEquipAttiributeInfo and read by OnEquipAttribute to
	/// pick the item uid it sends. The list is cleared and refilled only when a next-grade table
	/// row exists. Otherwise it keeps whatever an earlier call left in it.
	/// </summary>
	private List<EquipInfo> _listMaterialEquipInfo = new List<EquipInfo>();

	private void Start()
	{
		_isFirstShow = true;
	}

	/// <summary>
	/// Fills the fixed button and heading texts from InGameMessageTable by key, skipping any label
	/// that is not assigned in the inspector. It then localizes the attribute labels and makes sure
	/// the click blocker starts hidden.
	/// </summary>
	private void Localization()
	{
		if (_txtExtend != null)
		{
			_txtExtend.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtExtend");
		}

		if (_txtSet != null)
		{
			_txtSet.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtSet");
		}

		if (_txtEnchant != null)
		{
			_txtEnchant.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtEnchant");
		}

		if (_txtChangeOption != null)
		{
			_txtChangeOption.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtChangeOption");
		}

		if (_txtSell != null)
		{
			_txtSell.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtSell");
		}

		if (_txtEquip != null)
		{
			_txtEquip.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtEquip");
		}

		if (_txtUnequip != null)
		{
			_txtUnequip.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtUnequip");
		}

		LocalizationAttribute();

		if (_objPreventClick != null)
		{
			_objPreventClick.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the popup in its equipment-info state. The root and _objItemInfo are activated and
	/// every other subpanel is deactivated. _objEquipItem is not touched here; UpdateInfo decides
	/// between it and the attribute panel.
	/// </summary>
	public void Show()
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		if (!this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(true);
		}

		if (_objItemInfo != null && !_objItemInfo.activeSelf)
		{
			_objItemInfo.SetActive(true);
		}

		if (_objAttributeItem != null && _objAttributeItem.activeSelf)
		{
			_objAttributeItem.SetActive(false);
		}

		if (_setPopupUI != null && _setPopupUI.gameObject.activeSelf)
		{
			_setPopupUI.gameObject.SetActive(false);
		}

		if (_objAttributeReplace != null && _objAttributeReplace.activeSelf)
		{
			_objAttributeReplace.SetActive(false);
		}

		if (_objAttributeReplaceFinish != null && _objAttributeReplaceFinish.activeSelf)
		{
			_objAttributeReplaceFinish.SetActive(false);
		}

		if (_objAttributeMix != null && _objAttributeMix.activeSelf)
		{
			_objAttributeMix.SetActive(false);
		}

		if (_objAttributeRelationInfo != null && _objAttributeRelationInfo.activeSelf)
		{
			_objAttributeRelationInfo.SetActive(false);
		}

		if (_objEquipAttribute != null && _objEquipAttribute.activeSelf)
		{
			_objEquipAttribute.SetActive(false);
		}
	}

	/// <summary>
	/// Deactivates every content panel first and then the root, so the next Show starts from a
	/// known state.
	/// </summary>
	public void Hide()
	{
		HideContent();

		if (this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Unlike Show, this also hides _objItemInfo and leaves the root active. PlayAttributeAni,
	/// ShowAttributeMixFinish and ShowAttributeMixPopup use it to clear the popup before showing a
	/// single panel of their own.
	/// </summary>
	private void HideContent()
	{
		if (_objItemInfo != null && _objItemInfo.activeSelf)
		{
			_objItemInfo.SetActive(false);
		}

		if (_objAttributeItem != null && _objAttributeItem.activeSelf)
		{
			_objAttributeItem.SetActive(false);
		}

		if (_setPopupUI != null && _setPopupUI.gameObject.activeSelf)
		{
			_setPopupUI.gameObject.SetActive(false);
		}

		if (_objAttributeReplace != null && _objAttributeReplace.activeSelf)
		{
			_objAttributeReplace.SetActive(false);
		}

		if (_objAttributeReplaceFinish != null && _objAttributeReplaceFinish.activeSelf)
		{
			_objAttributeReplaceFinish.SetActive(false);
		}

		if (_objAttributeMix != null && _objAttributeMix.activeSelf)
		{
			_objAttributeMix.SetActive(false);
		}

		if (_objAttributeRelationInfo != null && _objAttributeRelationInfo.activeSelf)
		{
			_objAttributeRelationInfo.SetActive(false);
		}

		if (_objEquipAttribute != null && _objEquipAttribute.activeSelf)
		{
			_objEquipAttribute.SetActive(false);
		}
	}

	/// <summary>
	/// 세트아이템 설명팝업 가져올시 전용 UpdateInfo, isSetItem에 따라 Table 에서 문구 색을 표시하기 위해 사용
	/// </summary>
	/// <param name="uid"></param>
	/// <param name="isSetItem"></param>
	public void UpdateInfo(int uid, bool isSetItem)
	{
		// The item is filled the normal way first, and the following lines read _itemCard, so the
		// uid must be one that UpdateInfo can show. Because the call above rewrites the set label
		// texts, each call wraps them once rather than stacking wrappers.
		UpdateInfo(uid);
		_itemCard.IsSetItem = isSetItem;

		if (string.IsNullOrEmpty(_strSetItemCode))
		{
			_strSetItemCode = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_strSetItemCode");
		}

		if (isSetItem)
		{
			// Only active labels are wrapped. An inactive label still holds text from an earlier
			// item and would never be displayed anyway.
			if (_lblSet1.gameObject.activeSelf)
			{
				_lblSet1.text = string.Format(_strSetItemCode, _lblSet1.text);
				_lblSet1Value.text = string.Format(_strSetItemCode, _lblSet1Value.text);
			}

			if (_lblSet2.gameObject.activeSelf)
			{
				_lblSet2.text = string.Format(_strSetItemCode, _lblSet2.text);
				_lblSet2Value.text = string.Format(_strSetItemCode, _lblSet2Value.text);
			}

			if (_lblSet3.gameObject.activeSelf)
			{
				_lblSet3.text = string.Format(_strSetItemCode, _lblSet3.text);
				_lblSet3Value.text = string.Format(_strSetItemCode, _lblSet3Value.text);
			}

			if (_lblSet4.gameObject.activeSelf)
			{
				_lblSet4.text = string.Format(_strSetItemCode, _lblSet4.text);
				_lblSet4Value.text = string.Format(_strSetItemCode, _lblSet4Value.text);
			}
		}
	}

	/// <summary>
	/// Does nothing when EquipInven is missing or uid is 0 or negative; the previous _uid and
	/// contents then remain. A uid with no inventory entry closes the popup through OnClickClose.
	/// </summary>
	public void UpdateInfo(int uid)
	{
		if (EquipInven.Instance && uid > 0)
		{
			_uid = uid;

			EquipInfo _infoEquip = EquipInven.Instance.GetEquipInfo(uid);
			OptionTableData _opt = null;

			if (_infoEquip != null)
			{
				// If card creation fails the popup hides and returns before any label is filled.
				// If the root or prefab is unassigned, _itemCard stays null and filling continues
				// without a card.
				if (_itemCard == null)
				{
					if (_rootItemCard != null && _prefabItemCard != null)
					{
						GameObject _objCard = NGUITools.AddChild(_rootItemCard, _prefabItemCard);
						if (_objCard != null)
						{
							_itemCard = _objCard.GetComponent<ManageItemCard>();
							if (_itemCard != null)
							{
								_itemCard.UpdateCard(uid);
								// The collider is turned off so the card inside the popup is
								// display-only and does not react to taps.
								_itemCard.GetCollider.enabled = false;
							}
							else
							{
								Hide();
								return;
							}
						}
						else
						{
							Hide();
							return;
						}
					}
				}
				else
				{
					_itemCard.UpdateCard(uid);
				}


				// Slot number 7 marks an attribute stone and uses the attribute panel in the else
				// branch. Any other slot uses the equipment panel.
				if (_infoEquip.tableData.SlotNumber != 7)
				{
					if (_objEquipItem != null && !_objEquipItem.activeSelf)
					{
						_objEquipItem.SetActive(true);
					}
					if (_objAttributeItem != null && _objAttributeItem.activeSelf)
					{
						_objAttributeItem.SetActive(false);
					}

					// 주옵션 설정
					if (_lblMainOption != null && _lblMainOptionValue != null)
					{
						// When Divide_1 is 1 the raw value is shown with thousands grouping.
						// Otherwise the value is divided by Divide_1 and shown with up to two
						// decimals plus a percent sign. For example, value 1250 with Divide_1 of
						// 100 becomes "12.5%", and with Divide_1 of 1 it becomes "1,250" under an
						// English culture. The same rule is used for the prefix, sub and set
						// options below.
						_opt = OptionTable.GetPropertyFromOptionType(_infoEquip.main_option);
						if (_opt != null)
						{
							_lblMainOption.text = _opt.Name;
							_lblMainOptionValue.text = (_opt.Divide_1 == 1
								? _infoEquip.main_option_value.ToString("N0")
								: ((float)_infoEquip.main_option_value / (float)_opt.Divide_1).ToString("0.##") + "%");
						}
						else
						{
							_lblMainOption.text = string.Empty;
							_lblMainOptionValue.text = string.Empty;
						}
					}

					// 아이템 이름 표시 방식 수정
					// 장비아이템은 100% 접두사를 가지며, 표시방식이 무조건 [접두사][아이템명]
					// 셋 아이템 문구 처리를 위한 강제 비활성

					if (_lblPrefixOption != null && _lblOption1 != null && _lblOption2 != null && _lblOption3 != null && _lblOption4 != null)
					{
						// The prefix row and all four sub-option rows are hidden before refilling,
						// so rows from a previously shown item do not linger. Each row is
						// reactivated below only if the new item has it.
						_lblPrefixOption.transform.parent.gameObject.SetActive(false);
						_lblOption1.gameObject.SetActive(false);
						_lblOption2.gameObject.SetActive(false);
						_lblOption3.gameObject.SetActive(false);
						_lblOption4.gameObject.SetActive(false);
					}

					// With a prefix, the name reads as prefix text, a space, then the item name,
					// passed through the rarity format code. If the prefix's option row is
					// missing, neither the prefix row nor the name label is updated in this
					// branch.
					if (_infoEquip.prefixTableData != null)
					{
						if (_lblPrefixOption != null && _lblPrefixOptionValue != null && _lblItemName != null)
						{
							_opt = OptionTable.GetPropertyFromOptionType(_infoEquip.prefixTableData.Attribute_Type);

							if (_opt != null)
							{
								_lblPrefixOption.text = _opt.Name;
								_lblPrefixOptionValue.text = (_opt.Divide_1 == 1
									? _infoEquip.prefixTableData.Attribute_Stat.ToString("N0")
									: ((float)_infoEquip.prefixTableData.Attribute_Stat / (float)_opt.Divide_1).ToString("0.##") + "%");

								_lblPrefixOption.transform.parent.gameObject.SetActive(true);

								_lblItemName.text = string.Format(EquipEnum.GetRarityStringTxtCode(_infoEquip.equip_rarity), _infoEquip.prefixTableData.Prefix_Text + " " + _infoEquip.tableData.Name);
							}
						}
					}  //접두사가 있는경우 접두사테이블에서 정보 가져와서 보여줌
					else
					{
						if(_lblItemName != null)
						{
							_lblItemName.text = string.Format(EquipEnum.GetRarityStringTxtCode(_infoEquip.equip_rarity), _infoEquip.tableData.Name);
						}
					} //접두사가 없는경우 


					// A sub option is shown only when its type is nonzero and has an OptionTable
					// row. It is formatted as "Name : value" using the Divide_1 rule above.
					if (_lblOption1 != null)
					{
						_opt = OptionTable.GetPropertyFromOptionType(_infoEquip.sub_option_1);

						if (_infoEquip.sub_option_1 != 0 && _opt != null)
						{
							_lblOption1.gameObject.SetActive(true);
							_lblOption1.text = string.Format("{0} : {1}", _opt.Name,
								_opt.Divide_1 == 1
									? _infoEquip.sub_option_1_value.ToString("N0")
									: ((float)_infoEquip.sub_option_1_value / (float)_opt.Divide_1).ToString("0.##") + "%");
						}
					}
					if (_lblOption2 != null)
					{
						_opt = OptionTable.GetPropertyFromOptionType(_infoEquip.sub_option_2);

						if (_infoEquip.sub_option_2 != 0 && _opt != null)
						{
							_lblOption2.gameObject.SetActive(true);
							_lblOption2.text = string.Format("{0} : {1}", _opt.Name,
								_opt.Divide_1 == 1
									? _infoEquip.sub_option_2_value.ToString("N0")
									: ((float)_infoEquip.sub_option_2_value / (float)_opt.Divide_1).ToString("0.##") + "%");
						}
					}
					if (_lblOption3 != null)
					{
						_opt = OptionTable.GetPropertyFromOptionType(_infoEquip.sub_option_3);

						if (_infoEquip.sub_option_3 != 0 && _opt != null)
						{
							_lblOption3.gameObject.SetActive(true);
							_lblOption3.text = string.Format("{0} : {1}", _opt.Name,
								_opt.Divide_1 == 1
									? _infoEquip.sub_option_3_value.ToString("N0")
									: ((float)_infoEquip.sub_option_3_value / (float)_opt.Divide_1).ToString("0.##") + "%");
						}
					}
					if (_lblOption4 != null)
					{
						_opt = OptionTable.GetPropertyFromOptionType(_infoEquip.sub_option_4);

						if (_infoEquip.sub_option_4 != 0 && _opt != null)
						{
							_lblOption4.gameObject.SetActive(true);
							_lblOption4.text = string.Format("{0} : {1}", _opt.Name,
								_opt.Divide_1 == 1
									? _infoEquip.sub_option_4_value.ToString("N0")
									: ((float)_infoEquip.sub_option_4_value / (float)_opt.Divide_1).ToString("0.##") + "%");
						}
					}

					if (_txtChangeOption != null)
					{
						if (_btnOptionChange == null)
						{
							_btnOptionChange = _txtChangeOption.transform.parent.GetComponent<UIButton>();
						}

						if (_btnOptionChange != null)
						{
							// Option change is allowed only when the first sub option is not
							// kNONE_OPTION.
							_btnOptionChange.isEnabled = !(_infoEquip.sub_option_1 == OptionTypeEnum.kNONE_OPTION);
						}
					}

					// 세트 옵션 초기화

					if (_lblSet1 != null && _lblSet2 != null && _lblSet3 != null && _lblSet4 != null)
					{
						_lblSet1.gameObject.SetActive(false);
						_lblSet2.gameObject.SetActive(false);
						_lblSet3.gameObject.SetActive(false);
						_lblSet4.gameObject.SetActive(false);
					}

					// 세트 옵션 설정

					if (_infoEquip.tableData.Set_ID > 0)
					{
						// Loads the set table row and the per-set worn counts for the hero
						// currently selected in HeroManageUI. Each set option whose type is
						// nonzero is shown with its required count in _lblStaticSet. It is drawn
						// white with its lock sprite hidden when the hero's count for this set ID
						// reaches Set_OptN_WearNo, and grey (150,150,150) with the lock shown
						// otherwise. For example, with WearNo 2, wearing three pieces unlocks it
						// and wearing one leaves it grey.
						EquipItemSetTableData _equipItemSetTableData = Table<EquipItemSetTableData>.GetProperty(_infoEquip.tableData.Set_ID);
						Dictionary<int, int> _Id = new Dictionary<int, int>();
						_Id = EquipInven.Instance.GetHeroSetItemIds(HeroManageUI.Instance.HeroCriteria.GetSelectHeroInfo().uid);

						if (_equipItemSetTableData != null)
						{
							if (_equipItemSetTableData.Set_Opt1_Type != 0 && _lblSet1 != null && _lblSet1Value != null)
							{
								_opt = OptionTable.GetPropertyFromOptionType(_equipItemSetTableData.Set_Opt1_Type);
								if (_opt != null)
								{
									_lblSet1.gameObject.SetActive(true);
									_lblSet1.text = _opt.Name;
									_lblStaticSet[0].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_item_set"),_equipItemSetTableData.Set_Opt1_WearNo);
									_lblSet1Value.text = (_opt.Divide_1 == 1
									   ? _equipItemSetTableData.Set_Opt1_State.ToString("N0")
									   : ((float)_equipItemSetTableData.Set_Opt1_State / (float)_opt.Divide_1).ToString("0.##") + "%");
									if (_Id != null && _Id.ContainsKey(_equipItemSetTableData.ID) && _Id[_equipItemSetTableData.ID] >= _equipItemSetTableData.Set_Opt1_WearNo)
									{
										_spSetOptionLock[0].enabled = false;
										_lblStaticSet[0].color = new Color32(255, 255, 255, 255);
										_lblSet1.color = new Color32(255, 255, 255, 255);
										_lblSet1Value.color = new Color32(255, 255, 255, 255);
									}
									else
									{
										_spSetOptionLock[0].enabled = true;
										_lblStaticSet[0].color = new Color32(150, 150, 150, 255);
										_lblSet1.color = new Color32(150, 150, 150, 255);
										_lblSet1Value.color = new Color32(150, 150, 150, 255);
									}
								}
								// _opt is cleared so the next option block cannot reuse this
								// block's lookup result.
								_opt = null;
							}
							if (_equipItemSetTableData.Set_Opt2_Type != 0 && _lblSet2 != null && _lblSet2Value != null)
							{
								_opt = OptionTable.GetPropertyFromOptionType(_equipItemSetTableData.Set_Opt2_Type);
								if (_opt != null)
								{
									_lblSet2.gameObject.SetActive(true);
									_lblSet2.text = _opt.Name;
									_lblStaticSet[1].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_item_set"), _equipItemSetTableData.Set_Opt2_WearNo);
									_lblSet2Value.text = (_opt.Divide_1 == 1
									   ? _equipItemSetTableData.Set_Opt2_State.ToString("N0")
									   : ((float)_equipItemSetTableData.Set_Opt2_State / (float)_opt.Divide_1).ToString("0.##") + "%");
									if (_Id != null && _Id.ContainsKey(_equipItemSetTableData.ID) && _Id[_equipItemSetTableData.ID] >= _equipItemSetTableData.Set_Opt2_WearNo)
									{
										_spSetOptionLock[1].enabled = false;
										_lblStaticSet[1].color = new Color32(255, 255, 255, 255);
										_lblSet2.color = new Color32(255, 255, 255, 255);
										_lblSet2Value.color = new Color32(255, 255, 255, 255);
									}
									else
									{
										_spSetOptionLock[1].enabled = true;
										_lblStaticSet[1].color = new Color32(150, 150, 150, 255);
										_lblSet2.color = new Color32(150, 150, 150, 255);
										_lblSet2Value.color = new Color32(150, 150, 150, 255);
									}
								}
								_opt = null;
							}
							if (_equipItemSetTableData.Set_Opt3_Type != 0 && _lblSet3 != null && _lblSet3Value != null)
							{
								_opt = OptionTable.GetPropertyFromOptionType(_equipItemSetTableData.Set_Opt3_Type);
								if (_opt != null)
								{
									_lblSet3.gameObject.SetActive(true);
									_lblSet3.text = _opt.Name;
									_lblStaticSet[2].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_item_set"), _equipItemSetTableData.Set_Opt3_WearNo);
									_lblSet3Value.text = (_opt.Divide_1 == 1
									   ? _equipItemSetTableData.Set_Opt3_State.ToString("N0")
									   : ((float)_equipItemSetTableData.Set_Opt3_State / (float)_opt.Divide_1).ToString("0.##") + "%");
									if (_Id != null && _Id.ContainsKey(_equipItemSetTableData.ID) && _Id[_equipItemSetTableData.ID] >= _equipItemSetTableData.Set_Opt3_WearNo)
									{
										_spSetOptionLock[2].enabled = false;
										_lblStaticSet[2].color = new Color32(255, 255, 255, 255);
										_lblSet3.color = new Color32(255, 255, 255, 255);
										_lblSet3Value.color = new Color32(255, 255, 255, 255);
									}
									else
									{
										_spSetOptionLock[2].enabled = true;
										_lblStaticSet[2].color = new Color32(150, 150, 150, 255);
										_lblSet3.color = new Color32(150, 150, 150, 255);
										_lblSet3Value.color = new Color32(150, 150, 150, 255);
									}

								}
								_opt = null;
							}
							if (_equipItemSetTableData.Set_Opt4_Type != 0 && _lblSet4 != null && _lblSet4Value != null)
							{
								_opt = OptionTable.GetPropertyFromOptionType(_equipItemSetTableData.Set_Opt4_Type);
								if (_opt != null)
								{
									_lblSet4.gameObject.SetActive(true);
									_lblSet4.text = _opt.Name;
									_lblStaticSet[3].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_item_set"), _equipItemSetTableData.Set_Opt4_WearNo);
									_lblSet4Value.text = (_opt.Divide_1 == 1
									   ? _equipItemSetTableData.Set_Opt4_State.ToString("N0")
									   : ((float)_equipItemSetTableData.Set_Opt4_State / (float)_opt.Divide_1).ToString("0.##") + "%");
									if (_Id != null && _Id.ContainsKey(_equipItemSetTableData.ID) && _Id[_equipItemSetTableData.ID] >= _equipItemSetTableData.Set_Opt4_WearNo)
									{
										_spSetOptionLock[3].enabled = false;
										_lblStaticSet[3].color = new Color32(255, 255, 255, 255);
										_lblSet4.color = new Color32(255, 255, 255, 255);
										_lblSet4Value.color = new Color32(255, 255, 255, 255);
									}
									else
									{
										_spSetOptionLock[3].enabled = true;
										_lblStaticSet[3].color = new Color32(150, 150, 150, 255);
										_lblSet4.color = new Color32(150, 150, 150, 255);
										_lblSet4Value.color = new Color32(150, 150, 150, 255);
									}
								}

								_opt = null;
							}
						}
					}

					// 잠금 표시

					if (_sprLockOff != null)
					{
						_sprLockOff.gameObject.SetActive(_infoEquip.is_lock);
					}

					//배너
					if(UserInfo.Instance.IsActiveEvent(EventID.kItemEnchantUp))
					{
						// The enchant event banner is activated only while kItemEnchantUp is
						// active.
						if(_obj_event != null)
						{
							_obj_event.SetActive(true);
						}
					}
					else
					{
						_obj_event.SetActive(false);
					}
				}
				else
				{
					// Attribute-stone branch: the equipment panel is swapped for the attribute
					// panel before it is filled.
					if (_objEquipItem != null && _objEquipItem.activeSelf)
					{
						_objEquipItem.SetActive(false);
					}

					if (_objAttributeItem != null && !_objAttributeItem.activeSelf)
					{
						_objAttributeItem.SetActive(true);
					}

					// 속성석 정보 표시
					AttributeTableData _infoAttribute = Table<AttributeTableData>.GetProperty(_infoEquip.tableData.AttributeID);
					// With no AttributeTableData row for the item's AttributeID, the popup closes
					// through OnClickClose.
					if (_infoAttribute != null)
					{
						if (_lblItemName != null)
						{
							// The title and the grade text both use the format code chosen by the
							// item's star grade.
							_lblItemName.text = string.Format(EquipEnum.GetAttributeGradeTxtCode(_infoEquip.tableData.Star),  _infoEquip.tableData.Name);
						}

						if (_lblAttributeGradeValue != null)
						{
							_lblAttributeGradeValue.text = string.Format(EquipEnum.GetAttributeGradeTxtCode(_infoEquip.tableData.Star), _infoAttribute.GradeNote);
						}

						if (_lblAttributeTypeValue != null)
						{
							_lblAttributeTypeValue.text = _infoAttribute.TypeNote;
						}

						if (_lblAttributeExplain != null)
						{
							_lblAttributeExplain.text = _infoAttribute.TooTip;
						}

						if (_sprLockOff != null)
						{
							_sprLockOff.gameObject.SetActive(_infoEquip.is_lock);
						}

						EquipInfo _info = null;
						// Compares the owned count with the mix row found by the card's tid. The
						// mix button blocker is shown while count is below ItemCount, so 7 owned
						// against 10 needed blocks the button. With no mix row the button stays
						// blocked, and the label uses 10 as the required count.
						AttributeMixData _attMix = AttributeMixTable.GetPropertyItemID(_itemCard.Tid);
						if (EquipInven.Instance.InfoLists != null && EquipInven.Instance.InfoLists.ContainsKey(_itemCard.Uid))
							_info = EquipInven.Instance.GetEquipInfo(_itemCard.Uid);
						if (_info != null)
						{
							if (_attMix != null)
							{
								if (_info.count < _attMix.ItemCount)
								{
									_objmixBtnBlock.SetActive(true);
								}
								else { _objmixBtnBlock.SetActive(false); }

								_lblAttributeCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("AttributeItem_lblCount"), _info.count, _attMix.ItemCount);
							}
							else
							{
								_objmixBtnBlock.SetActive(true);
								_lblAttributeCount.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("AttributeItem_lblCount"), _info.count, 10);
							}
						}

					}
					else
					{
						OnClickClose();
					}
				}
			}
			else
			{
				OnClickClose();
			}
		}
	}

	/// <summary>
	/// Clears _uid and hides this popup. ManagementPopupUI is hidden as well, unless the sibling
	/// popup (_equipPopupUI or _itemPopupUI, whichever this is not) is still visible; closing one
	/// of the pair therefore leaves the manager open for the other.
	/// </summary>
	public void OnClickClose()
	{
		_uid = 0;

		Hide();

		if (ManagementPopupUI.Instance && ManagementPopupUI.Instance._equipPopupUI != null && ManagementPopupUI.Instance._itemPopupUI != null)
		{
			if(this == ManagementPopupUI.Instance._equipPopupUI && ManagementPopupUI.Instance._itemPopupUI.gameObject.activeSelf == true)
			{
				return;
			}
			else if(this == ManagementPopupUI.Instance._itemPopupUI && ManagementPopupUI.Instance._equipPopupUI.gameObject.activeSelf == true)
			{
				return;
			}
			ManagementPopupUI.Instance.Hide();
		}
	}

	/// <summary>
	/// Pushes a fixed message box text instead of a localized key.
	/// </summary>
	public void OnClickHelp()
	{
		MessageBoxUI.Instance.PushMessageBox("준비중");
	}

	/// <summary>
	/// Opens the set description popup only for an item with Set_ID above 0, hiding the main info
	/// panel in its place.
	/// </summary>
	public void OnClickSet()
	{
		if (_setPopupUI != null)
		{
			EquipInfo _infoEquip = EquipInven.Instance.GetEquipInfo(_uid);
			if (_infoEquip != null && _infoEquip.tableData != null && _infoEquip.tableData.Set_ID > 0)
			{
				if (_objItemInfo != null && _objItemInfo.activeSelf)
				{
					_objItemInfo.SetActive(false);
				}

				_setPopupUI.Setup(_infoEquip.tableData.Set_ID);
			}
		}
	}

	/// <summary>
	/// The current enchant is compared for equality with the Note of the global
	/// "ItemEnchantMaxLevel" row. An equal value gets the max-enchant message; any other value
	/// closes the popups and opens the enchant screen for _uid.
	/// </summary>
	public void onClickEnchant()
	{
		EquipInfo _info = EquipInven.Instance.GetEquipInfo(_uid);

		if (_info.enchant == Table<GlobalTableData>.GetProperty("ItemEnchantMaxLevel").Note)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroUIEquip_EquipSlot_MaxEnchant"));
		}
		else
		{
			if (ManagementUI.Instance)
			{
				ManagementPopupUI.Instance.HideAll();
				// The cast on the next line expects CurrentManageUI to be the EquipEnchantUI just
				// added here.
				ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kEquipEnchantUI);
				((EquipEnchantUI)ManagementUI.Instance.CurrentManageUI).Setup(_uid);
			}
		}

	}

	public void OnClickChangeOption()
	{
		if (ManagementUI.Instance)
		{
			ManagementPopupUI.Instance.HideAll();
			// The cast on the next line expects CurrentManageUI to be the EquipOptionUI just added
			// here.
			ManagementUI.Instance.AddManageUI(ManagementUI.ManageType.kEquipOptionUI);
			((EquipOptionUI)ManagementUI.Instance.CurrentManageUI).Setup(_uid);
		}
	}

	/// <summary>
	/// Asks for confirmation with the whole stack's price, Sell_Gold times count; for example 300
	/// gold times 4 shows 1200. The message box calls OnClickSellConfirm on this game object by
	/// method name.
	/// </summary>
	public void OnClickSell()
	{
		if (EquipInven.Instance && _itemCard.Uid > 0)
		{
			EquipInfo _info = EquipInven.Instance.GetEquipInfo(_itemCard.Uid);
			if (_info != null && _info.tableData != null)
			{
				MessageBoxUI.Instance.MessageBoxForEquipInfoPopupSellOne(this.gameObject, "OnClickSellConfirm", _info.tableData.Sell_Gold * _info.count);
			}
		}
	}

	/// <summary>
	/// Re-reads the item at confirmation time. A locked item is not sold: the confirmation box is
	/// hidden and the lock warning is queued instead.
	/// </summary>
	public void OnClickSellConfirm()
	{
		if (EquipInven.Instance && _itemCard.Uid > 0)
		{
			EquipInfo _info = EquipInven.Instance.GetEquipInfo(_itemCard.Uid);
			if (_info != null)
			{
				if (_info.is_lock)
				{
					MessageBoxUI.Instance.Hide();
					// Stopping by name first leaves only one pending warning if confirm is pressed
					// again.
					StopCoroutine("WaitShowSellConfirm");
					StartCoroutine("WaitShowSellConfirm");
					return;
				}
				EquipInven.Instance.SellItem(new EquipInven.AfterRecvPacket(OnAfterSell), _itemCard.Uid);
			}
		}
	}

	/// <summary>
	/// Pushes the lock warning one frame after MessageBoxUI.Hide was called in OnClickSellConfirm.
	/// </summary>
	private IEnumerator WaitShowSellConfirm()
	{
		yield return new WaitForEndOfFrame();

		MessageBoxUI.Instance.PushMessageBox(
			InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_msgSellOneCheckisLock"));
		yield break;
	}

	/// <summary>
	/// Success callback for SellItem: closes the popup, since the sold item no longer exists, then
	/// reports the sale.
	/// </summary>
	public void OnAfterSell(object prEquipSell)
	{
		OnClickClose();
		MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_msgSellOneDone"));
	}

	/// <summary>
	/// For an attribute stone placed into an occupied attribute slot, a different ItemType is
	/// refused with a message. The same ItemType asks for confirmation, and the box calls
	/// OnEquipSelectedAttribute by name. Otherwise, an occupied slot is first emptied through
	/// UnEquipItem and ChangeEquip equips on the reply; an empty slot is equipped directly.
	/// </summary>
	public void OnClickEquip()
	{
		if (EquipInven.Instance != null)
		{
			// 현재 용병이 장비중인 부위와 속성석 교체시는 해당 용병의 해당 부위 부착 검사를 누어 부위 일치 검사 진행/변경 알림, 때에 따라 MessageBox 호출
			if (_itemCard.EquipPlace == EquipEnum.Place.kAttribute && EquipInven.Instance != null)
			{
				int _curEquipTid = HeroManageUI.Instance.GetHeroEquipPlaceItem(_itemCard.EquipPlace);

				// 용병이 해당 슬롯에 장비중인 속성석 있음
				if (_curEquipTid > 0)
				{
					EquipItemTableData itemTableData = Table<EquipItemTableData>.GetProperty(_curEquipTid);
					EquipItemTableData newItemTableData = Table<EquipItemTableData>.GetProperty(_itemCard.Tid);

					// 부위 일치하지 않음
					if (itemTableData != null && newItemTableData != null)
					{
						if (itemTableData.ItemType != newItemTableData.ItemType)
						{
							MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_msgOnClickEquipAttributeItemType"));
							return;
						}else
						{
							MessageBoxUI.Instance.MessageBoxForEquipInfoPopupEquipAttribute(this.gameObject, "OnEquipSelectedAttribute", _itemCard.Name);
							return;
						}
					}
				}
			}

			// 유효성 검사 통과 시 장비 적용 서버 통신 시도, 적용여부 판단 위해 현재 장착중인 아이템 리스트 요청, 받아서 체크
			if(HeroManageUI.Instance.GetHeroEquipPlaceItem(_itemCard.EquipPlace) > 0)
			{
				// UnEquipItem takes an array of uids; here it holds only the item currently in
				// this place.
				int[] unequips = new int[1];
				unequips[0] = HeroManageUI.Instance.GetHeroEquipPlaceItem(_itemCard.EquipPlace);

				EquipInven.Instance.UnEquipItem(new EquipInven.AfterRecvPacket(ChangeEquip), HeroManageUI.Instance.GetSelectHeroUID(), unequips);
			}
			else
			{
				EquipInven.Instance.EquipItem(null, HeroManageUI.Instance.GetSelectHeroUID(), _uid);
			}
		}
	}

	/// <summary>
	/// Confirmation target for replacing an attribute stone. It equips directly, without the
	/// unequip step used for other places.
	/// </summary>
	private void OnEquipSelectedAttribute()
	{
		EquipInven.Instance.EquipItem(null, HeroManageUI.Instance.GetSelectHeroUID(), _uid);
	}

	/// <summary>
	/// Second half of the replace flow in OnClickEquip, run once the server has answered the
	/// unequip request.
	/// </summary>
	public void ChangeEquip(object result)
	{
		EquipInven.Instance.EquipItem(null, HeroManageUI.Instance.GetSelectHeroUID(), _uid);
	}

	public void OnAfterEquip(object result)
	{
		S2C_Equip_Hero_Equip _back = (S2C_Equip_Hero_Equip)result;
		if (_back != null)
		{
		}
	}

	/// <summary>
	/// Unequips only the shown item from the selected hero, then closes the management popup when
	/// the server replies.
	/// </summary>
	public void OnClickUnEquip()
	{
		if (EquipInven.Instance != null)
		{
			int[] _uids = new int[1];
			_uids[0] = _uid;
			EquipInven.Instance.UnEquipItem(new EquipInven.AfterRecvPacket(OnAfterUnEquip), HeroManageUI.Instance.GetSelectHeroUID(), _uids);
		}
	}

	public void OnAfterUnEquip(object result)
	{
		ManagementPopupUI.Instance.Close();
	}

	public void OnClickLock()
	{
		if (EquipInven.Instance != null && _sprLockOff != null)
		{
			// The requested lock state is the inverse of what the lock sprite currently shows.
			EquipInven.Instance.LockItem(new EquipInven.AfterRecvPacket(OnAfterLock), _uid, !(_sprLockOff.gameObject.activeSelf));
		}
	}

	/// <summary>
	/// Success callback for LockItem. The lock sprite is set from is_lock in the inventory data
	/// rather than from the packet. The card and hero displays are then refreshed so every view
	/// shows the new state.
	/// </summary>
	public void OnAfterLock(object resultObj)
	{
		if ((resultObj != null) && (_sprLockOff != null))
		{
			S2C_Equip_Lock _result = (S2C_Equip_Lock)resultObj;

			EquipInfo _info = EquipInven.Instance.GetEquipInfo(uid);
			if (_info != null)
			{
				_sprLockOff.gameObject.SetActive(_info.is_lock);
			}

			if (_itemCard != null)
			{
				_itemCard.UpdateCard(uid);
			}

			HeroManageUI.Instance.UpdateHeroEquip();
			HeroManageUI.Instance.RefreshHeroDisplay();
		}
	}

	/// <summary>
	/// Sets the fixed texts of the attribute-related panels. The three replace titles share one
	/// key, and both mix buttons share "Mix".
	/// </summary>
	private void LocalizationAttribute()
	{
		if (_txtAttributeGrade != null)
		{
			_txtAttributeGrade.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtAttributeGrade");
		}

		if (_txtAttributeType != null)
		{
			_txtAttributeType.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtAttributeType");
		}

		if (_txtAttributeReplaceTitle != null)
		{
			_txtAttributeReplaceTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtAttributeReplaceTitle");
		}

		if (_txtAttributeReplaceItemTitleA != null)
		{
			_txtAttributeReplaceItemTitleA.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtAttributeReplaceTitle");
		}

		if (_txtAttributeReplaceItemTitleB != null)
		{
			_txtAttributeReplaceItemTitleB.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtAttributeReplaceTitle");
		}
		
		// These checks use UnityEngine.Object's bool conversion, which is false for an unassigned
		// reference and also for a destroyed object.
		if (_txtBtnAttributeReplace2)
		{
			_txtBtnAttributeReplace2.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtBtnAttributeReplace");
		}

		if (_txtAttributeMixTitle)
		{
			_txtAttributeMixTitle.text = InGameMessageTable.GetPropertyFromLanguage("AttributeItem_txtAttributeMixTitle");
		}

		if (_txtBtnAttriubteMix)
		{
			_txtBtnAttriubteMix.text = InGameMessageTable.GetPropertyFromLanguage("Mix");
		}

		if (_txtBtnAttriubteMixpopup)
		{
			_txtBtnAttriubteMixpopup.text = InGameMessageTable.GetPropertyFromLanguage("Mix");
		}

		if (_txtAttributeInfo)
		{
			_txtAttributeInfo.text = InGameMessageTable.GetPropertyFromLanguage("AttributeItem_txtInfo");
		}

		if (_txtAttributeRelationInfoTitle)
		{
			_txtAttributeRelationInfoTitle.text = InGameMessageTable.GetPropertyFromLanguage("AttributeRelation_txtTitle");
		}

		if (_txtFireRelationInfo)
		{
			_txtFireRelationInfo.text = InGameMessageTable.GetPropertyFromLanguage("AttributeRelation_txtFireInfo");
		}

		if (_txtTreeRelationInfo)
		{
			_txtTreeRelationInfo.text = InGameMessageTable.GetPropertyFromLanguage("AttributeRelation_txtTreeInfo");
		}

		if (_txtWaterRelationInfo)
		{
			_txtWaterRelationInfo.text = InGameMessageTable.GetPropertyFromLanguage("AttributeRelation_txtWaterInfo");
		}

		if (_txtLightRelationInfo)
		{
			_txtLightRelationInfo.text = InGameMessageTable.GetPropertyFromLanguage("AttributeRelation_txtLightInfo");
		}

		if (_txtGradeRelationInfo)
		{
			_txtGradeRelationInfo.text = InGameMessageTable.GetPropertyFromLanguage("AttributeRelation_txtRelationInfo");
		}

		// 용병 장착속성 추가

		if (_txtEquipAttributeTitle != null)
		{
			_txtEquipAttributeTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroAttributeInfo_title");
		}

		if (static_label_grade != null)
		{
			static_label_grade.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtAttributeGrade");
		}

		if (_txtEquipAttributeType != null)
		{
			_txtEquipAttributeType.text = InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtAttributeType");
		}

		if (_btnEquipAttributeRelation != null)
		{
			_btnEquipAttributeRelation.text = InGameMessageTable.GetPropertyFromLanguage("AttributeItem_txtInfo");
		}

		if (_txtEquipAttributeRelation != null)
		{
			_txtEquipAttributeRelation.text = InGameMessageTable.GetPropertyFromLanguage("HeroAttributeInfo_attributeRelation");
		}

		if (_txtEquipAttributeUpgrade != null)
		{
			_txtEquipAttributeUpgrade.text = InGameMessageTable.GetPropertyFromLanguage("HeroAttributeInfo_upgradeInfo");
		}

		if (_btnEquipAttributeUpgrade != null)
		{
			_btnEquipAttributeUpgrade.text = InGameMessageTable.GetPropertyFromLanguage("HeroAttributeInfo_upgradeBtn");
		}

		if (_static_label_upgrade_maximum_title != null)
		{
			_static_label_upgrade_maximum_title.text = InGameMessageTable.GetPropertyFromLanguage("HeroAttributeInfo_upgradeBtn");
		}

		if (_static_label_upgrade_maximum_info != null)
		{
			_static_label_upgrade_maximum_info.text = InGameMessageTable.GetPropertyFromLanguage("Attribute_Upgrade_Maximum_Info");
		}

		if (_static_label_upgrade_maximum_btn != null)
		{
			_static_label_upgrade_maximum_btn.text = InGameMessageTable.GetPropertyFromLanguage("Attribute_Upgrade_Maximum_Btn");
		}

		if (_lblEquipAttributeNeedCount)
		{
			// The needed-count label is fixed at "x 1" and is not changed anywhere else in this
			// class.
			_lblEquipAttributeNeedCount.text = "x " + 1;
		}
	}

	#region attribute relation info popup

	/// <summary>
	/// Assumes _objAttributeRelationInfo is assigned, since it is used without a null check; the
	/// same holds for the close handler below.
	/// </summary>
	public void OnClickedAttributeRelationInfoOpen()
	{
		if (!_objAttributeRelationInfo.activeSelf)
		{
			_objAttributeRelationInfo.SetActive(true);
		}
	}

	public void OnClickedAttributeRelationInfoClose()
	{
		if (_objAttributeRelationInfo.activeSelf)
		{
			_objAttributeRelationInfo.SetActive(false);
		}
	}

	#endregion

	/// <summary>
	/// Fills the hero-equipped attribute panel for a table tid and works out whether an upgrade is
	/// possible. An unknown tid returns before any panel changes. Star 6 is treated as the top
	/// grade.
	/// </summary>
	public void SetEquipAttiributeInfo(int tid)
	{
		attrItemData = Table<EquipItemTableData>.GetProperty(tid);
		EquipItemTableData _nextItemData = null;

		if (attrItemData == null)
		{
			return;
		}

		// attrItemData is dereferenced here, so an unknown tid returns above before this line.
		AttributeTableData _attributeData = Table<AttributeTableData>.GetProperty(attrItemData.AttributeID);
		// The relation tooltip comes from the first attribute row with the same attack type and
		// grade 0, not from the item's own row.
		AttributeTableData _attributeData2 = Table<AttributeTableData>.TableList.Find(val => val.AttackAttributeType == _attributeData.AttackAttributeType && val.AttackAttributeGrade == 0);

		if (_objEquipAttribute != null && !_objEquipAttribute.activeSelf)
		{
			_objEquipAttribute.SetActive(true);
		}
		if (_objItemInfo != null && _objItemInfo.activeSelf)
		{
			_objItemInfo.SetActive(false);
		}
		if (attrItemData != null)
		{
			if (label_equip_attribute_star != null)
			{
				// Below star 6 the star label uses the normal format and the upgrade panel; star 6
				// uses the max format and the upgrade-maximum panel. A grade-0 attribute then
				// overrides the star text with a fixed default label.
				if (attrItemData.Star != 6)
				{
					label_equip_attribute_star.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("LabelEquipAttribute"), attrItemData.Star.ToString());
				}
				else
				{
					label_equip_attribute_star.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("LabelEquipAttributeMax"), attrItemData.Star.ToString());
				}

				if (_attributeData.AttackAttributeGrade == 0)
				{
					label_equip_attribute_star.text = InGameMessageTable.GetPropertyFromLanguage("LabelEquipAttributeDefault");
				}
			}
			if (_lblEquipAttributeType != null)
			{
				_lblEquipAttributeType.text = _attributeData.TypeNote;
			}
			if (_lblEquipAttributeRelationInfo != null)
			{
				_lblEquipAttributeRelationInfo.text = _attributeData2.TooTip;
			}

			if (_sprEquipAttributeGrade != null) //* 이미지 등록 2016.12.05
			{
				_sprEquipAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(attrItemData.Star);
			}

			if (_sprEquipAttributeType != null)
			{
				_sprEquipAttributeType.spriteName = attrItemData.Icon_Name;
			}

			if (_sprNextAttributeType != null)
			{
				_sprNextAttributeType.spriteName = attrItemData.Icon_Name;
			}

			// 속성 강화 만랩인지 판단
			if(attrItemData.Star != 6)
			{
				_obj_upgrade.SetActive(true);
				_obj_upgrade_maximum.SetActive(false);

				if (_sprNextAttributeGrade != null)
				{
					_sprNextAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(attrItemData.Star + 1);
				}

				// The next grade is looked up at tid + 1, so tid 501 reads row 502. If that row is
				// missing, no materials are counted and the upgrade stays blocked.
				_nextItemData = Table<EquipItemTableData>.GetProperty(tid + 1);
			}else
			{
				_obj_upgrade.SetActive(false);
				_obj_upgrade_maximum.SetActive(true);
			}

			int _itemCount = 0;
			int _havedEquipHeroUID = 0;
			// A material is any inventory item in slot 7 whose star is exactly one above the
			// current item and whose ItemType matches. For example, for a star 3 stone, star 4
			// stacks of counts 2 and 5 give _itemCount 7.
			if (_nextItemData != null)
			{
				_listMaterialEquipInfo.Clear();
				int _heroUID = HeroManageUI.Instance.GetSelectHeroUID();
				foreach (EquipInfo _eInfo in EquipInven.Instance.InfoLists.Values)
				{
					if (_eInfo.tableData.SlotNumber == 7)
					{
						// * 수정 이전 순수 등급주기를 체크하던 방식에서
						// 속성 등급에 해당되어 있는 상황에서의 칸수가 +1 인 등급의 매칭인지 체크한다.
						if (attrItemData.Star + 1 == _eInfo.tableData.Star)
						{
							// * 수정 추가된 부분
							// 선택된 재료가 속한 속성과 업그레이드 개념의 강화/진화 타입이 일치하는지 체크한다.
							if (attrItemData.ItemType == _eInfo.tableData.ItemType)
							{
								_listMaterialEquipInfo.Add(_eInfo);
								if(_eInfo.equip_hero_uid > 0)
								{
									_havedEquipHeroUID = _eInfo.equip_hero_uid;
								}
							}
						}
					}
				}

				for (int i = 0; i < _listMaterialEquipInfo.Count; i++)
				{
					_itemCount += _listMaterialEquipInfo[i].count;
				}

				if (_lblEquipAttributeMaterial != null)
				{
					_lblEquipAttributeMaterial.text = InGameMessageTable.GetPropertyFromLanguage("HeroAttributeInfo_needCount") + _nextItemData.Name;
				}
				// Unblocked here when a next-grade row exists, but blocked again below if no
				// material was found. At star 6, or with no next-grade row, the block stays on.
				_objBtnUpgradeBlock.SetActive(false);
			}
			else if (attrItemData.Star == 6)
			{
				_objBtnUpgradeBlock.SetActive(true);
			}
			else
			{
				_objBtnUpgradeBlock.SetActive(true);
			}

			if( _itemCount < 1)
			{
				_objBtnUpgradeBlock.SetActive(true);
			}

			if (_lblEquipAttributeCount != null)
			{
				_lblEquipAttributeCount.text = InGameMessageTable.GetPropertyFromLanguage("HeroAttributeInfo_haveCount") + _itemCount.ToString();
			}
		}
	}

	public void OnClickReplaceAttribute()
	{
		OnEquipAttribute();
	}


	/// <summary>
	/// Picks the first material stack whose count is below 10, or index 0 if none qualifies. For
	/// example, counts [12, 3] pick index 1 and [12, 15] pick index 0. That stack's uid is equipped
	/// to the selected hero, and AfterAttributeEnchant handles the reply.
	/// </summary>
	private void OnEquipAttribute()
	{
		int _materialUID = 0;
		
		for (int i = 0; i < _listMaterialEquipInfo.Count; i++)
		{
			if (_listMaterialEquipInfo[i].count < 10)
			{
				_materialUID = i;
				break;
			}
		}

		if (_listMaterialEquipInfo.Count > 0 && _listMaterialEquipInfo[_materialUID] != null)
		{
			int _itemUID = _listMaterialEquipInfo[_materialUID].uid;
			EquipInven.Instance.EquipItem(new EquipInven.AfterRecvPacket(AfterAttributeEnchant), HeroManageUI.Instance.GetSelectHeroUID(), _itemUID);
		}
	}

	/// <summary>
	/// A nonzero result ends the flow silently. On success the upgrade animation starts with the
	/// item uid returned by the server.
	/// </summary>
	public void AfterAttributeEnchant(object result)
	{
		S2C_Equip_Hero_Equip _back = (S2C_Equip_Hero_Equip)result;

		if (_back.result != 0)
		{
			return;
		}

		StopCoroutine("PlayAttributeAni");
		StartCoroutine("PlayAttributeAni", _back.item_uid);
	}

	/// <summary>
	/// Clears the popup, hides the hero list cameras and the top bar, blocks clicks and plays the
	/// enchant animation. It then resolves the tid from item_uid. After 1.7 seconds it hands over
	/// to ShowAttributeReplaceFinish. An item_uid of 0 passes tid 0, which the finish coroutine
	/// replaces with the hero's attribute_id.
	/// </summary>
	private IEnumerator PlayAttributeAni(int item_uid)
	{
		HideContent();
		HeroManageUI.Instance._scrollItemCamera.gameObject.SetActive(false);
		HeroManageUI.Instance._camHeroInvenList.gameObject.SetActive(false);

		_objPreventClick.SetActive(true);

		TopInfoUI.Instance.Hide();
		HeroManageUI.Instance._aniAttributeEnchant.Play();

		

		int tid = 0;
		if(item_uid > 0)
		{
			tid = EquipInven.Instance.GetEquipInfo(item_uid).tableData.id;
		}

		yield return new WaitForSeconds(1.7f);
		StopCoroutine("ShowAttributeReplaceFinish");
		StartCoroutine("ShowAttributeReplaceFinish", tid);
		yield break;
	}

	/// <summary>
	/// Shows the result for 2 seconds, requests the hero inventory and polls every 0.1 seconds
	/// until IsUpdate is true. Only then does it restore the cameras, click blocking and top bar,
	/// refresh the hero views, close this popup and reopen the hero's attribute view.
	/// </summary>
	private IEnumerator ShowAttributeReplaceFinish(int attributeTid)
	{

		if (attributeTid < 1)           // * 변경하지 않고 다시 장착하고 확인 버튼 누름에 따라 정보 초기화
		{
			attributeTid = HeroInven.Instance.GetHeroInfo(HeroManageUI.Instance.GetSelectHeroUID()).attribute_id;
		}

		if (_objAttributeReplaceFinish != null)
		{
			_objAttributeReplaceFinish.SetActive(true);
		}

		if (_imgAttributeReplaceFinish != null && _imgAttributeReplaceFinishBack != null)
		{
			EquipItemTableData attributeItemData = Table<EquipItemTableData>.GetProperty(attributeTid);
			if (attributeItemData != null)
			{
				// When the row exists only the result card and texts are set; the two sprites are
				// assigned only in the else branch, where default icons are used.
				result_item_card.UpdateCardFromTid(attributeTid);

				if (_lblAttributeFinishTitle != null)
				{
					_lblAttributeFinishTitle.text = InGameMessageTable.GetPropertyFromLanguage("AttributeUpgradeFinish_title");
				}

				string name = string.Format(EquipEnum.GetAttributeGradeTxtCode(attributeItemData.Star), attributeItemData.Name);
				if (_lblAttributeReplaceFinish != null)
				{
					_lblAttributeReplaceFinish.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("AttributeUpgradeFinish_info"), name);
				}
			}
			else
			{
				_imgAttributeReplaceFinish.spriteName = EquipItemTableData.AttrIconDefault;
				_imgAttributeReplaceFinishBack.spriteName = EquipItemTableData.AttrIconBackName(0);
			}
		}

		yield return new WaitForSeconds(2.0f);

		HeroInven.Instance.Send_C2S_Hero_Inven();

		while (!HeroInven.Instance.IsUpdate)
		{
			yield return new WaitForSeconds(0.1f);
		}
		HeroManageUI.Instance._scrollItemCamera.gameObject.SetActive(true);
		HeroManageUI.Instance._camHeroInvenList.gameObject.SetActive(true);

		_objPreventClick.SetActive(false);
		TopInfoUI.Instance.Show();

		HeroManageUI.Instance.UpdateHeroList();
		HeroManageUI.Instance.UpdateHeroEquip();
		HeroManageUI.Instance.RefreshHeroDisplay();

		OnClickClose();
		HeroManageUI.Instance.OnClickAttribute();
	}

	/// <summary>
	/// Here attributeTid is a key into AttributeMixData, not an item tid. The card and name come
	/// from the mix row's result item. After 2 seconds the popup just closes, without the hero
	/// refresh done by the replace flow.
	/// </summary>
	private IEnumerator ShowAttributeMixFinish(int attributeTid)
	{
		HideContent();

		if (_objAttributeReplaceFinish != null)
		{
			_objAttributeReplaceFinish.SetActive(true);
		}

		if (_imgAttributeReplaceFinish != null && _imgAttributeReplaceFinishBack != null)
		{
			AttributeMixData _attributeMixTable = Table<AttributeMixData>.GetProperty(attributeTid);

			if (_attributeMixTable != null)
			{
				result_item_card.UpdateCardFromTid(_attributeMixTable.Result_ItemID);

				if (_lblAttributeFinishTitle != null)
				{
					_lblAttributeFinishTitle.text = InGameMessageTable.GetPropertyFromLanguage("AttributeMixFinish_title");
				}

				string name = string.Format(EquipEnum.GetAttributeGradeTxtCode(_attributeMixTable.Result_ItemData.Star), _attributeMixTable.Result_ItemData.Name);
				if (_lblAttributeReplaceFinish != null)
				{
					_lblAttributeReplaceFinish.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("AttributeMixFinish_info"), name);
				}
			}
			else
			{
				_imgAttributeReplaceFinish.spriteName = EquipItemTableData.AttrIconDefault;
				_imgAttributeReplaceFinishBack.spriteName = EquipItemTableData.AttrIconBackName(0);
			}
		}

		yield return new WaitForSeconds(2.0f);

		OnClickClose();
	}
	/// <summary>
	/// Opens the mix panel only for a card in the attribute place that has a mix row for its tid.
	/// </summary>
	public void OnClickAttributeMix()
	{
		if (EquipInven.Instance != null && _itemCard.EquipPlace == EquipEnum.Place.kAttribute)
		{
			AttributeMixData attribute = AttributeMixTable.GetPropertyItemID(_itemCard.Tid);

			if (attribute != null)
			{
				ShowAttributeMixPopup(attribute, _itemCard.Uid);
			}
		}
	}

	/// <summary>
	/// Replaces the popup content with the mix panel and hides the manager's equip popup. The
	/// source card (A) and result card (B) are created on first use and otherwise refreshed by tid.
	/// If a card cannot be created the popup hides and returns.
	/// </summary>
	public void ShowAttributeMixPopup(AttributeMixData attributeData, int itemUID)
	{
		HideContent();

		EquipItemTableData itemA = attributeData.ItemData;
		EquipItemTableData itemB = attributeData.Result_ItemData;

		if (_objAttributeMix != null)
		{
			_objAttributeMix.SetActive(true);
		}

		if (ManagementPopupUI.Instance && ManagementPopupUI.Instance._equipPopupUI != null)
		{
			ManagementPopupUI.Instance._equipPopupUI.Hide();
		}
		
		if (_attributeItemCardA == null)
		{
			if (_objAttributeReplaceItemPosA != null && _prefabItemCard != null)
			{
				GameObject _temp = NGUITools.AddChild(_objAttributeMixItemPosA, _prefabItemCard);
				if (_temp != null)
				{
					_attributeItemCardA = _temp.GetComponent<ManageItemCard>();
					// Both cards sit 45 units below their anchor positions.
					_temp.transform.localPosition = Vector3.down * 45f;
					if (_attributeItemCardA != null)
					{
						_attributeItemCardA.UpdateCardFromTid(itemA.ID);
						_attributeItemCardA.GetCollider.enabled = false;
					}
				}
			}

			if (_attributeItemCardA == null)
			{
				Hide();
				return;
			}
		}
		else
		{
			_attributeItemCardA.UpdateCardFromTid(itemA.ID);
		}

		if (_attributeItemCardB == null)
		{
			if (_objAttributeReplaceItemPosB != null && _prefabItemCard != null)
			{
				GameObject _temp = NGUITools.AddChild(_objAttributeMixItemPosB, _prefabItemCard);
				if (_temp != null)
				{
					_attributeItemCardB = _temp.GetComponent<ManageItemCard>();
					_temp.transform.localPosition = Vector3.down * 45f;
					if (_attributeItemCardB != null)
					{
						_attributeItemCardB.UpdateCardFromTid(itemB.ID);
						_attributeItemCardB.GetCollider.enabled = false;
					}
				}
			}

			if (_attributeItemCardB == null)
			{
				Hide();
				return;
			}
		}
		else
		{
			_attributeItemCardB.UpdateCardFromTid(itemB.ID);
		}

		if (_lblAttributeMixItemNameA != null)
		{
			_lblAttributeMixItemNameA.text = string.Format(EquipEnum.GetAttributeGradeTxtCode(itemA.Star), itemA.name);
		}

		if (_lblAttributeMixItemNameB != null)
		{
			_lblAttributeMixItemNameB.text = string.Format(EquipEnum.GetAttributeGradeTxtCode(itemB.Star), itemB.name);
		}

		if (_lblAttributeMixItemCountA != null)
		{
			int _haveItemCount = 0;
			if(EquipInven.Instance.InfoLists != null && EquipInven.Instance.InfoLists.ContainsKey(itemUID))
			{
				_haveItemCount = EquipInven.Instance.InfoLists[itemUID].count;
			}
			// The owned count is colored with NGUI color tags, green when enough and red
			// otherwise. For example, 7 owned of 10 needed gives "([ff0000]7[-]/10)".
			_lblAttributeMixItemCountA.text = string.Format("({0}/{1})", string.Format("{0}{1}[-]", (_haveItemCount >= attributeData.ItemCount)? "[00ff00]" : "[ff0000]", _haveItemCount) , attributeData.ItemCount);
		}

		if (_lblAttributeMixItemCountB != null)
		{
			_lblAttributeMixItemCountB.text = string.Format("x{0}", attributeData.Result_ItemCount);
		}
				
		if (_lblAttributeMixItemExplain != null)
		{
			_lblAttributeMixItemExplain.text = InGameMessageTable.GetPropertyFromLanguage("AttributeMix_info");
		}

		// The cost icon changes only when the pay item has an ItemTableData row. The cost amount
		// is always written, with thousands grouping.
		ItemTableData _item = Table<ItemTableData>.GetProperty(attributeData.Pay_ItemID);

		if (_item != null)
		{
			_imgAttributeMixPay.spriteName = _item.IconID;
		}

		_lblAttributeMixPay.text = attributeData.Pay_ItemCount.ToString("N0");
	}

	/// <summary>
	/// Checks run in order: card, mix row, inventory entry, lock, amount, then gold. The gold check
	/// is skipped when IsAutoSkillFree is true, and on shortage a box offers BuyGold by name. Each
	/// failed check returns with the mix panel still open. The panel closes only after the request
	/// is sent or when the mix row is missing.
	/// </summary>
	public void OnClickMixAttribute()
	{
		if (_itemCard == null || _itemCard.Uid <= 0)
		{
			// itemCard is null or itemUID is null
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AttributeMix_Info_Error"));
			return;
		}

		AttributeMixData _attributeMixData = AttributeMixTable.GetPropertyItemID(_itemCard.Tid);

		if (_attributeMixData != null)
		{
			EquipInfo _info = null;
			if (EquipInven.Instance.InfoLists != null && EquipInven.Instance.InfoLists.ContainsKey(_itemCard.Uid))
				_info = EquipInven.Instance.GetEquipInfo(_itemCard.Uid);
			if (_info == null)
			{
				// equip is null;
				return;
			}
			else
			{
				if (_info.is_lock)
				{
					// lock item
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AttributeMix_LockItem"));
					return;
				}

				if (_info.count < _attributeMixData.ItemCount)
				{
					// not enough amount
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AttributeMix_NotEnough_Amount"));
					return;
				}

				if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold < _attributeMixData.Pay_ItemCount && !UserInfo.Instance.IsAutoSkillFree())
				{
					// not enough cost
					MessageBoxUI.Instance.PushMessageBox(
						InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvPriceAutoSkill"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_txtHeroTeamShop"));
					return;
				}

				
				// The result arrives later through AttributeMixResult, which starts
				// ShowAttributeMixFinish.
				EquipInven.Instance.Send_C2S_Attribute_Mix(_info.uid);
			}
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox("Critical Error!!");
		}

		if (_objAttributeMix != null)
		{
			_objAttributeMix.SetActive(false);
		}
	}

	/// <summary>
	/// Closes the mix panel before opening the shop's gold purchase, so the panel is not left
	/// behind the shop.
	/// </summary>
	public void BuyGold()
	{
		if (_objAttributeMix != null)
		{
			_objAttributeMix.SetActive(false);
		}

		if (ShopUI.Instance != null)
		{
			ShopUI.Instance.OnClickTopGoldButton();
		}
	}

	/// <summary>
	/// 서버로 부터 합성결과 수신시 사용함수, 합성결과표시
	/// </summary>
	/// <param name="TID">Attribute Mix Item TID</param>
	public void AttributeMixResult(int TID)
	{
		// Stopping by name cancels an earlier finish display still in progress. Unity's string
		// form of StopCoroutine only stops coroutines started with the string form, which is how
		// ShowAttributeMixFinish is started here.
		StopCoroutine("ShowAttributeMixFinish");
		StartCoroutine("ShowAttributeMixFinish", TID);
	}
}
