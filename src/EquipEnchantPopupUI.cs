/*
 * Shows the result of an equipment enchant from a server packet: the enchanted main card, one row
 * per material with its outcome and cost, the enchant step change, and before/after option values.
 * Show localizes the static labels on its first call and activates the object, ShowResult also
 * refreshes the main card by uid, and SetupEnchantResult fills the material and option rows from
 * the packet and from EquipEnchantUI.Instance.ListMaterialUids. Option rows are filled by
 * position: main option first, then prefix, then sub options. OnClickClose closes every popup,
 * then either goes back through TopInfoBack when the main card is at the maximum enchant level or
 * sets up the next enchant for the same uid.
 */
using UnityEngine;

public class EquipEnchantPopupUI : MonoBehaviour {

	//---------------------------------------------------------------------------
	// Defines & Struct.
	//---------------------------------------------------------------------------
	[System.Serializable]
	public class MaterialInfo {
		public GameObject			_objMaterial;			// ManageCard 묶음 오브젝트.
		public ManageItemCard		_itemCard;				// 강화 아이템 카드.
		public UISprite				_sprite_return;			// 재료 되돌려 받기.
		public UISprite				_sprite_blind;			// 재료 블라인드.
		public UILabel				_label_enchantResult;	// 강화 결과.
		public UILabel				_label_enchantPrice;	// 강화 비용.
	}
	
	/// <summary>
	/// One display row per option; SetupEnchantResult picks rows by index, so _optionInfos needs at
	/// least one row for the main option, one for the prefix and one for each sub option shown.
	/// </summary>
	[System.Serializable]
	public class OptionInfo {
		public GameObject		_obj_option;			// 옵션 묶음 오브젝트.
		public UILabel			_label_optionName;		// 옵션 명.
		public UILabel			_label_optionBefore;	// 옵션 수치 강화 전.
		public UILabel			_label_optionAfter;		// 옵션 수치 강화 후.
		public UILabel			_label_optionPlus;		// 옵션 수치 강화 증가.
		public UILabel			_label_optionBonus;		// 보너스 옵션 알림.
	}

	//---------------------------------------------------------------------------
	// Serialize Variables.
	//---------------------------------------------------------------------------
	public MaterialInfo[]				_materialInfos = null;						// 강화 재료 정보.
	public OptionInfo[]					_optionInfos = null;						// 강화 옵션 정보.
	public ManageItemCard				_mainCard = null;							// 강화 대상 카드.

	public UILabel						_static_label_title;						// 강화 결과.
	public UILabel						_static_label_totalPrice;					// 강화 총 금액.
	public UILabel						_static_label_enchant_step;					// 강화 단계.
	public UILabel						_static_label_btnOk;						// 확인 버튼.
	
	public UILabel						_label_totalPrice;							// 강화 비용.
	public UILabel						_label_enchant_step;						// 강화 단계(N -> N+1).
	
	/// <summary>
	/// Cleared by the first Show, so Localization runs once per component instance; later Hide/Show
	/// cycles keep the already localized text.
	/// </summary>
	bool								_isFirstShow = true;						// 최초 show인지 여부

	//---------------------------------------------------------------------------
	// Unity methods.
	//---------------------------------------------------------------------------
	void Start () {
	
	}

	//---------------------------------------------------------------------------
	// Public methods.
	//---------------------------------------------------------------------------
	/// <summary>
	/// 다국어 처리.
	/// </summary>
	void Localization() {
		// The four static labels are used without null checks, so each must be assigned for
		// Localization to complete.
		_static_label_title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_enchantResult");
		_static_label_totalPrice.text = InGameMessageTable.GetPropertyFromLanguage("Txt_enchantResult_totalPrice");
		_static_label_enchant_step.text = InGameMessageTable.GetPropertyFromLanguage("Txt_enchantResult_enchant_step");
		_static_label_btnOk.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
	}

	/// <summary>
	/// Show UI.
	/// </summary>
	public void Show() {

		// 다국어 처리.
		if (_isFirstShow) {
			Localization();
			_isFirstShow = false;
		}
		
		// 활성화.
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		
	}
	
	/// <summary>
	/// Show UI show result enchant.
	/// </summary>
	/// <param name="uid">Uid.</param>
	public void ShowResult(int uid) {
		// Show runs first, so the popup is active and localized when the main card is refreshed
		// with the enchanted item's uid.
		Show();

		_mainCard.UpdateCard(uid);
	}

	/// <summary>
	/// 강화 결과 셋팅.
	/// </summary>
	/// <param name="packetData">Packet data.</param>
	public void SetupEnchantResult(S2C_Equip_Enchant packetData) {
		// With a null packet nothing is reset, so the labels keep whatever the previous result
		// left in them.
		if (packetData == null)
			return;
		
		// 옵션 초기화.
		if (_optionInfos != null) {
			// Every option row and its plus and bonus labels are hidden first; the option steps
			// below reactivate only the rows they fill, so nothing from an earlier result stays
			// visible.
			for (int i = 0; i < _optionInfos.Length; ++i) {
				_optionInfos[i]._obj_option.SetActive(false);
				_optionInfos[i]._label_optionPlus.gameObject.SetActive(false);
				_optionInfos[i]._label_optionBonus.gameObject.SetActive(false);
			}
		}

		// 강화 재료 카드 셋팅과 강화 결과 갱신.
		if (EquipEnchantUI.Instance.ListMaterialUids != null && packetData.enchant_info_list != null) {
			// Starts at the pre-enchant level and rises by one per successful entry; with old
			// level 3 and results 0, 1, 0 it ends at 5 and the step label reads "3 → 5".
			int currentEnchantStep = packetData.oldEquip.enchant;
			int totalPrice = 0;

			// Slots past the number of material uids are hidden; slots with a material but no
			// matching enchant_info entry get the blind and return sprites and no price or result.
			for (int i = 0; i < _materialInfos.Length; ++i) {
				if (i < EquipEnchantUI.Instance.ListMaterialUids.Count) {
					_materialInfos[i]._objMaterial.SetActive(true);
					_materialInfos[i]._itemCard.UpdateCard(EquipEnchantUI.Instance.ListMaterialUids[i]);

					// Materials and enchant_info_list entries are paired by the same index.
					if (i < packetData.enchant_info_list.Length) {
						_materialInfos[i]._sprite_blind.gameObject.SetActive(false);
						_materialInfos[i]._sprite_return.gameObject.SetActive(false);
						_materialInfos[i]._label_enchantPrice.gameObject.SetActive(true);
						_materialInfos[i]._label_enchantResult.gameObject.SetActive(true);

						_materialInfos[i]._label_enchantPrice.text = packetData.enchant_info_list[i].cost.ToString();
						// The cost is added before the result is checked, so a result-7 entry
						// still counts toward the total even though its price label is hidden.
						totalPrice += packetData.enchant_info_list[i].cost;

						if (packetData.enchant_info_list[i].result == 0) {
							_materialInfos[i]._label_enchantResult.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Txt_EquipEnchant_Success"), currentEnchantStep, currentEnchantStep + 1);
							currentEnchantStep += 1;
							// Only reaching exactly step 20 shows the main-option bonus notice,
							// and it is always written to row 0.
							if (currentEnchantStep == 20) {
								_optionInfos[0]._label_optionBonus.gameObject.SetActive(true);
								_optionInfos[0]._label_optionBonus.text = string.Format("[CF0038]{0}[-]", InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_lblNewOptionAlram_MainOption"));
							}
						}
						else if (packetData.enchant_info_list[i].result == 1) {
							// A failed entry reports its enchant_point in the localized fail text.
							_materialInfos[i]._label_enchantResult.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Txt_EquipEnchant_Fail"), packetData.enchant_info_list[i].enchant_point);
						}
						else if (packetData.enchant_info_list[i].result == 7) {
							// Result 7 is shown like a material with no entry: blind and return
							// sprites on, price and result hidden.
							_materialInfos[i]._sprite_blind.gameObject.SetActive(true);
							_materialInfos[i]._sprite_return.gameObject.SetActive(true);
							_materialInfos[i]._label_enchantPrice.gameObject.SetActive(false);
							_materialInfos[i]._label_enchantResult.gameObject.SetActive(false);
						}
					}
					else {
						_materialInfos[i]._sprite_blind.gameObject.SetActive(true);
						_materialInfos[i]._sprite_return.gameObject.SetActive(true);
						_materialInfos[i]._label_enchantPrice.gameObject.SetActive(false);
						_materialInfos[i]._label_enchantResult.gameObject.SetActive(false);
					}
				}
				else {
					_materialInfos[i]._objMaterial.SetActive(false);
				}
			}

			_label_enchant_step.text = string.Format("{0} → {1}", packetData.oldEquip.enchant, currentEnchantStep);
			_label_totalPrice.text = totalPrice.ToString();
		}

		// 옵션 셋팅.
		if (packetData.oldEquip != null && packetData.equip != null && _optionInfos != null) {
			// nowOption is the next free option row; it advances after the main option and after
			// the prefix, and the sub options start from it.
			int nowOption = 0;
			int durPlusOption = 0;
			OptionTableData optionData = null;


			//------------------------------------------------------------------
			// 메인 옵션.
			//------------------------------------------------------------------
			if (packetData.oldEquip.main_option != OptionTypeEnum.kNONE_OPTION) {
				optionData = OptionTable.GetPropertyFromOptionType(packetData.oldEquip.main_option);
				if (optionData != null) {
					_optionInfos[nowOption]._obj_option.gameObject.SetActive(true);
					_optionInfos[nowOption]._label_optionName.text = optionData.Name;
					// Options with Divide_1 of 100 are shown as percentages with up to two
					// decimals, otherwise as thousands-separated integers; for example 1250
					// becomes "12.5%" and 1250 with another divisor becomes "1,250".
					_optionInfos[nowOption]._label_optionBefore.text = (optionData.Divide_1 == 100) ? (packetData.oldEquip.main_option_value / 100.0f).ToString("0.##") + "%" : packetData.oldEquip.main_option_value.ToString("N0");
				}
			}
			if (packetData.equip.main_option != OptionTypeEnum.kNONE_OPTION) {
				optionData = OptionTable.GetPropertyFromOptionType(packetData.equip.main_option);
				if (optionData != null) {
					_optionInfos[nowOption]._obj_option.gameObject.SetActive(true);
					_optionInfos[nowOption]._label_optionName.text = optionData.Name;
					if (packetData.oldEquip.main_option == OptionTypeEnum.kNONE_OPTION)
						_optionInfos[nowOption]._label_optionBefore.text = string.Empty;
					_optionInfos[nowOption]._label_optionAfter.text = (optionData.Divide_1 == 100) ? (packetData.equip.main_option_value / 100.0f).ToString("0.##") + "%" : packetData.equip.main_option_value.ToString("N0");
					// A plus value appears only when the option type is unchanged and the value
					// rose; 1250 to 1500 at Divide_1 100 gives "(+2.5%)".
					if (packetData.oldEquip.main_option == packetData.equip.main_option) {
						durPlusOption = packetData.equip.main_option_value - packetData.oldEquip.main_option_value;
						if (durPlusOption > 0) {
							_optionInfos[nowOption]._label_optionPlus.gameObject.SetActive(true);
							_optionInfos[nowOption]._label_optionPlus.text = string.Format("(+{0})", (optionData.Divide_1 == 100) ? (durPlusOption / 100.0f).ToString("0.##") + "%" : durPlusOption.ToString("N0"));
						}
					}
				}
				// The row advances only when the new item has a main option, even if its table
				// lookup failed, so an old-only main option shares row 0 with whatever is written
				// next.
				nowOption += 1;
			}


			//------------------------------------------------------------------
			// 접두어 옵션.
			//------------------------------------------------------------------
			if (packetData.oldEquip.prefix_table_id > 0 && packetData.oldEquip.prefixTableData != null && packetData.oldEquip.prefixTableData.Attribute_Type != OptionTypeEnum.kNONE_OPTION) {
				// The prefix row is filled only when the old item has a prefix; the after value
				// and plus come from the new item's prefix data, and the plus only when the prefix
				// table id is unchanged.
				optionData = OptionTable.GetPropertyFromOptionType(packetData.oldEquip.prefixTableData.Attribute_Type);
				if (optionData != null) {
					_optionInfos[nowOption]._obj_option.gameObject.SetActive(true);
					_optionInfos[nowOption]._label_optionName.text = optionData.Name;
					_optionInfos[nowOption]._label_optionBefore.text = (optionData.Divide_1 == 100) ? (packetData.oldEquip.prefixTableData.Attribute_Stat / 100.0f).ToString("0.##") + "%" : packetData.oldEquip.prefixTableData.Attribute_Stat.ToString("N0");
				}
				optionData = OptionTable.GetPropertyFromOptionType(packetData.equip.prefixTableData.Attribute_Type);
				if (optionData != null) {
					_optionInfos[nowOption]._label_optionAfter.text = (optionData.Divide_1 == 100) ? (packetData.equip.prefixTableData.Attribute_Stat / 100.0f).ToString("0.##") + "%" : packetData.equip.prefixTableData.Attribute_Stat.ToString("N0");
					if (packetData.oldEquip.prefix_table_id == packetData.equip.prefix_table_id) {
						durPlusOption = packetData.equip.prefixTableData.Attribute_Stat - packetData.oldEquip.prefixTableData.Attribute_Stat;
						if (durPlusOption > 0) {
							_optionInfos[nowOption]._label_optionPlus.gameObject.SetActive(true);
							_optionInfos[nowOption]._label_optionPlus.text = string.Format("(+{0})", (optionData.Divide_1 == 100) ? (durPlusOption / 100.0f).ToString("0.##") + "%" : durPlusOption.ToString("N0"));
						}
					}
				}
				// Advances after any old prefix, whether or not the option table lookups
				// succeeded.
				nowOption += 1;
			}


			//------------------------------------------------------------------
			// 서브 옵션.
			//------------------------------------------------------------------
			var oldOption = packetData.oldEquip.GetSubOptionMap();
			if (oldOption != null) {
				// Before values are first written by position in map order; the after pass then
				// rewrites each row's before value by key.
				int wrightNowOption = nowOption;
				foreach (var pair in oldOption) {
					optionData = OptionTable.GetPropertyFromOptionType(pair.Key);
					// Sub options scale differently: Divide_1 of 1 shows an integer, any other
					// divisor shows value divided by Divide_1 as a percentage, so 350 with
					// Divide_1 100 becomes "3.5%".
					if (optionData != null) {
						// 강화 전 옵션 값 셋팅.
						_optionInfos[wrightNowOption]._label_optionBefore.text = (optionData.Divide_1 == 1) ? pair.Value.ToString("N0") : (pair.Value / (float)optionData.Divide_1).ToString("0.##") + "%";

						// 다음 옵션으로 넘어감.
						wrightNowOption++;
					}
				}
			}

			// 강화 후 옵션.
			var option = packetData.equip.GetSubOptionMap();
			if (option != null) {
				// The after pass restarts at the same first sub-option row, so both passes write
				// to the same rows.
				int wrightNowOption = nowOption;
				foreach (var pair in option) {
					optionData = OptionTable.GetPropertyFromOptionType(pair.Key);
					if (optionData != null) {
						// 옵션 활성화.
						_optionInfos[wrightNowOption]._obj_option.gameObject.SetActive(true);
						// 옵션 이름.
						_optionInfos[wrightNowOption]._label_optionName.text = optionData.Name;
						
						// 강화 후 옵션 값 셋팅.
						_optionInfos[wrightNowOption]._label_optionAfter.text = (optionData.Divide_1 == 1) ? pair.Value.ToString("N0") : (pair.Value / (float)optionData.Divide_1).ToString("0.##") + "%";
						
						// 강화 전에 있던 옵션인지 확인.
						if (oldOption != null && oldOption.ContainsKey(pair.Key)) {
							// Options whose table lookup fails take no row, so row positions
							// depend on how many lookups succeed in each map.
							_optionInfos[wrightNowOption]._label_optionBefore.text = (optionData.Divide_1 == 1) ? oldOption[pair.Key].ToString("N0") : (oldOption[pair.Key] / (float)optionData.Divide_1).ToString("0.##") + "%";
							// 증가치 확인.
							durPlusOption = pair.Value - oldOption[pair.Key];
							// A sub option that rose gets its plus value and the yellow
							// enchant-option notice; an unchanged or lower value shows neither.
							if (durPlusOption > 0) {
								// 증가치 표시.
								_optionInfos[wrightNowOption]._label_optionPlus.gameObject.SetActive(true);
								_optionInfos[wrightNowOption]._label_optionPlus.text = string.Format("(+{0})", (optionData.Divide_1 == 1) ? durPlusOption.ToString("N0") : (durPlusOption / (float)optionData.Divide_1).ToString("0.##") + "%");
								// 보너스 이펙트 표시.
								_optionInfos[wrightNowOption]._label_optionBonus.gameObject.SetActive(true);
								_optionInfos[wrightNowOption]._label_optionBonus.text = string.Format("[F0FF00]{0}[-]", InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_lblNewOptionAlram_EnchantOption"));
							}
						}
						// 강화 신규 옵션.
						else {
							// 보너스 이펙트 표시.
							_optionInfos[wrightNowOption]._label_optionBonus.gameObject.SetActive(true);
							// A key missing from the old map is new from this enchant: it gets the
							// green bonus-option notice and an empty before value.
							_optionInfos[wrightNowOption]._label_optionBonus.text = string.Format("[69DB84]{0}[-]", InGameMessageTable.GetPropertyFromLanguage("EquipEnchantUI_lblNewOptionAlram_BonusOption"));

							_optionInfos[wrightNowOption]._label_optionBefore.text = string.Empty;
						}

						// 다음 옵션으로 넘어감.
						wrightNowOption++;
					}
				}
			}
		}

	}

	/// <summary>
	/// 닫기 버튼 이벤트 처리.
	/// </summary>
	public void OnClickClose() {
		// All popups are closed before the enchant screen decides what comes next.
		ManagementPopupUI.Instance.HideAll();

		// 마지막 강화인 상황이면 Top info back.
		if (_mainCard.Enchant == Table<GlobalTableData>.GetProperty("ItemEnchantMaxLevel").Note) {
			// When the main card's enchant level equals the global ItemEnchantMaxLevel Note, no
			// further enchant is possible, so the screen goes back through TopInfoBack.
			EquipEnchantUI.Instance.TopInfoBack();
		}
		// 다음 강화 셋팅.
		else {
			// Otherwise the enchant screen is set up again for the same item, ready for its next
			// step.
			EquipEnchantUI.Instance.Setup(_mainCard.Uid);
		}
	}


	/// <summary>
	/// Hide UI.
	/// </summary>
	public void Hide () {

		// 비활성화.
		if (gameObject.activeSelf) {
			// Hiding only deactivates the object; labels and card contents stay as they are until
			// the next SetupEnchantResult or ShowResult.
			gameObject.SetActive(false);
		}

	}

}
