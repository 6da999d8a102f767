/*
 * Renders one inventory item as a list card, in one of two layouts: a stack layout for items whose
 * table Stack is positive, showing a count or an expiry countdown, and an equipment layout with
 * grade stars, enchant and attack/defence values. UpdateCard is the entry point. It keeps the last
 * ItemInfo and enchant so the layout is rebuilt only when the item changes, then recomputes option
 * values and their difference from a reference item chosen by the equip screen's current state.
 * That state also sets the material marker, which OnClickItem reads to decide between opening a
 * popup and unselecting a material. Time-limited stacks run the ExpireTime coroutine, which
 * UpdateCard stops and restarts by name on each call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HeroItemCard : MonoBehaviour {
	/// <summary>
	/// Guard frame sprites: stack cards use the first, equipment cards the second.
	/// </summary>
	private const string ITEM_GUARD1 = "window_icon_guard";
	private const string ITEM_GUARD2 = "window_icon_guard_big";

	/// <summary>
	/// Last item drawn; UpdateCard compares the incoming item with it to decide whether to rebuild,
	/// and clicks, SubtractStack and the countdown read it.
	/// </summary>
	private ItemInfo _itemInfo;
	// Enchant level drawn on the card; the inventory raises an item's enchant in place.
	private int _itemEnchant;

	public UIDragCamera _dragCamera;

	public UISprite _imagePortrait;
	public UISprite _imagePortraitGuard;
	public UISprite _imagePortraitElement;
	public UILabel _labelItemGrade;
	public UILabel _labelEnchant;
	public UITable _gradeTable;
	public UISprite[] _spriteStars;
	public UILabel _labelName;
	public UILabel _labelOption1;
	public UILabel _labelOption1Value;
	public UILabel _labelOption1ValueGap;
	public UISprite[] _spriteOption1ValueGaps;
	public UILabel _labelOption2;
	public UILabel _labelOption2Value;
	public UILabel _labelOption2ValueGap;
	public UISprite[] _spriteOption2ValueGaps;
	public UILabel _labelStackCount;
	public UILabel _labelStackExplain;
	public UISprite _backgroundImg;
	public UISprite _spriteMaterial;
	public UISprite _spriteNewSign;
	/// <summary>
	/// Countdown baseline: the UTC time the baseline was taken, the expire_time value seen then,
	/// and the uid it belongs to. A restarted ExpireTime uses them to resume rather than start
	/// over.
	/// </summary>
	private DateTime _updateTime;
	private long _expireTime;
	private int _expireTimeUid;
	public UISprite _spriteEnchantGrade;

	/// <summary>
	/// Returns 0 while no item has been drawn.
	/// </summary>
	public int Uid {
		get {
			if (_itemInfo != null) {
				return _itemInfo.uid;
			}
			return 0;
		}
	}

	/// <summary>
	/// Binds the drag camera so the card scrolls with the equipment list, and sets the option
	/// captions once.
	/// </summary>
	private void Start() {
		UpdateDragCamera();

		// Localization for UI text
		Localization();
	}

	public void Show() {
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Binds only when the list and its scroll camera both exist; otherwise the drag camera keeps
	/// its inspector value.
	/// </summary>
	private void UpdateDragCamera() {
		if (HeroUIEquipList.Instance != null && HeroUIEquipList.Instance._scrollCamera != null) {
			_dragCamera.draggableCamera = HeroUIEquipList.Instance._scrollCamera;
		}
	}

	private void Localization() {
		_labelOption1.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemAttack");
		_labelOption2.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemDefense");
	}

	public void UpdateCard(ItemInfo info) {
		// A null item or any unassigned required widget (see ValidateObjectLink) hides the card
		// instead of drawing it.
		if (info != null && ValidateObjectLink()) {
			ItemTableData table = info.tableData;
			
			// item Stack count process
			StopCoroutine("ExpireTime");

			// The countdown was stopped just above, so at most one ExpireTime runs per card. A
			// positive Stack selects the stack layout; zero or less selects the equipment layout.
			if (0 < table.Stack) {
				// Rebuilds when nothing was drawn yet, the uid or table id differs, or the
				// previous item's type is kInventory; otherwise only the count or countdown is
				// refreshed.
				if (_itemInfo == null || _itemInfo.uid != info.uid || _itemInfo.item_table_id != info.item_table_id || _itemInfo.tableData.ItemType == ItemTypeEnum.kInventory) {
					_itemInfo = info;

					// Hides the equipment-only widgets, which a reused card may still show.
					_labelItemGrade.transform.parent.gameObject.SetActive(false);
					_labelEnchant.gameObject.SetActive(false);
					_gradeTable.gameObject.SetActive(false);

					_labelOption1.gameObject.SetActive(false);
					_labelOption2.gameObject.SetActive(false);
					_spriteMaterial.gameObject.SetActive(false);

					_imagePortraitGuard.spriteName = ITEM_GUARD1;
					// A positive expire_time makes the count label show a countdown instead of a
					// quantity.
					if (0 < _itemInfo.expire_time) {
						_imagePortrait.spriteName = table.IconID;
						_imagePortraitElement.gameObject.SetActive(false);
						// With the element image hidden, the portrait takes the element frame's
						// size.
						_imagePortrait.width = _imagePortraitElement.width;
						_imagePortrait.height = _imagePortraitElement.height;
						
						_labelName.text = table.Name;
						_labelStackExplain.text = table.ToolTip;
						
						StartCoroutine("ExpireTime");
					} else {
						_imagePortrait.spriteName = table.IconID;
						_imagePortraitElement.gameObject.SetActive(false);
						_imagePortrait.width = _imagePortraitElement.width;
						_imagePortrait.height = _imagePortraitElement.height;
						
						_labelName.text = table.Name;
						_labelStackExplain.text = table.ToolTip;
						
						string stackCountText = string.Empty;
						stackCountText = InGameMessageTable.GetPropertyFromLanguage("_valueHeroItemCard_StackCount");
						if (!string.IsNullOrEmpty(stackCountText)) {
							// "N0" adds group separators, e.g. 12345 becomes "12,345" where commas
							// are the separator. The localized template receives that string as
							// {0}; a missing or empty template falls back to the bare number.
							_labelStackCount.text = string.Format(stackCountText, info.stack_count.ToString("N0"));
						} else {
							_labelStackCount.text = _itemInfo.stack_count.ToString("N0");
						}
					}
				}else { // _itemInfo.uid == info.uid && _itemInfo.item_table_id == info.item_table_id
					// Same item: info is stored again so later reads see the new count or expiry.
					// A timed item restarts the countdown, which resumes from its baseline when
					// expire_time is unchanged.
					if(0 < info.expire_time) {
						_itemInfo = info;
						StartCoroutine("ExpireTime");
					}else {
						_itemInfo = info;
						string stackCountText = string.Empty;
						stackCountText = InGameMessageTable.GetPropertyFromLanguage("_valueHeroItemCard_StackCount");
						if (!string.IsNullOrEmpty(stackCountText)) {
							_labelStackCount.text = string.Format(stackCountText, info.stack_count.ToString("N0"));
						} else {
							_labelStackCount.text = _itemInfo.stack_count.ToString("N0");
						}
					}
				}

				// Stack items always get the default enchant-grade sprite.
				if (_spriteEnchantGrade != null) {
					_spriteEnchantGrade.spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
				}

				// 새이력 처리
				CheckNewSign();
			}else {
				// Equipment cards skip the layout rebuild when the same item is shown again at the
				// same enchant, but the option values and gaps below are always recomputed, since
				// enchant and screen state may have changed.
				if (_itemInfo == null || _itemInfo.uid != info.uid || _itemInfo.item_table_id != info.item_table_id || _itemEnchant != info.enchant) {
					_itemInfo = info;
					_itemEnchant = info.enchant;

					// Turns back on the widgets the stack layout hides, and clears the stack
					// labels so a reused card shows no count.
					_labelItemGrade.transform.parent.gameObject.SetActive(true);
					_labelEnchant.gameObject.SetActive(true);
					_gradeTable.gameObject.SetActive(true);

					_labelOption1.gameObject.SetActive(true);
					_labelOption2.gameObject.SetActive(true);
				
					_imagePortraitGuard.spriteName = ITEM_GUARD2;
					_labelStackCount.text = string.Empty;
					_labelStackExplain.text = string.Empty;

					_imagePortrait.spriteName = table.IconID;
					// Attribute items show an element background and a fixed 75x75 portrait; other
					// items hide it and match its size.
					if (table.ItemType == ItemTypeEnum.kAttribute) {
						_imagePortraitElement.gameObject.SetActive(true);
						_imagePortraitElement.spriteName = table.IconBackID;
						_imagePortrait.width = 75;
						_imagePortrait.height = 75;
					}
					else {
						_imagePortraitElement.gameObject.SetActive(false);
						_imagePortrait.width = _imagePortraitElement.width;
						_imagePortrait.height = _imagePortraitElement.height;
					}

					int grade = table.Grade;
					int spriteStarsLength = _spriteStars.Length;
					// Stars update only when the grade fits the array. Grade 3 with 5 stars shows
					// the first three; a grade above the star count leaves them as they were.
					if (grade <= spriteStarsLength) {
						for (int i=0; i<spriteStarsLength; i++) {
							if (_spriteStars[i] != null && i<grade) {
								_spriteStars[i].gameObject.SetActive(true);
							}else {
								_spriteStars[i].gameObject.SetActive(false);
							}
						}
					}

					_labelItemGrade.text = table.GetItemGradeToString();

					// Non-attribute items with a positive enchant show "+N", e.g. enchant 2 gives
					// "+2"; all others show nothing.
					if (info.tableData.ItemType != ItemTypeEnum.kAttribute) {
						if (0 < info.enchant) {
							_labelEnchant.text = string.Format("+{0}", info.enchant);
						} else {
							_labelEnchant.text = string.Empty;
						}
					} else if (info.tableData.ItemType == ItemTypeEnum.kAttribute) {
						_labelEnchant.text = string.Empty;
					}
				
					_labelName.text = table.Name;

					// Only weapons, armor and accessories can use an item-specific enchant-grade
					// sprite; a null name falls back to the default.
					if (info.tableData.ItemType == ItemTypeEnum.kWeapon || info.tableData.ItemType == ItemTypeEnum.kArmor || info.tableData.ItemType == ItemTypeEnum.kAccessory) {
						if (_spriteEnchantGrade != null) {
							string enchantSprite = info.GetEnchantGradeSpriteName();
							if (enchantSprite != null) {
								_spriteEnchantGrade.spriteName = enchantSprite;
							}else {
								_spriteEnchantGrade.spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
							}
						}
					}
					else if (_spriteEnchantGrade != null) {
						_spriteEnchantGrade.spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
					}
				}

				// 옵션을 적용한 뒤 옵션에 관한 데이터를 갱신하는 방식으로 변경함.
				int optionNo = table.OptionNO;
				// Values stay 0 when the table's first OptionNO option types include no attack or
				// defence entry.
				int option1Value = 0;
				int option2Value = 0;
				if (_labelOption1Value != null && _labelOption2Value != null) {
				
					for (int i=0; i<optionNo; i++) {
						if (table.OptionType[i] == OptionTypeEnum.kATTACK_PLUS) {
							option1Value = GetDividedOptionPoint(info, OptionTypeEnum.kATTACK_PLUS);
						}else if (table.OptionType[i] == OptionTypeEnum.kDEFENCE_PLUS) {
							option2Value = GetDividedOptionPoint(info, OptionTypeEnum.kDEFENCE_PLUS);
						}
					}
				
					_labelOption1Value.text = option1Value.ToString("N0");
					_labelOption2Value.text = option2Value.ToString("N0");
				}

				// 업그레이드, 장착, 재료 새이력에 따라서 스텟 표시를 다르게 함.
				int option1ValueGap = 0;
				int option2ValueGap = 0;
				
				// Gaps need the hero selected on the equip info screen. Without the singletons or
				// that hero, both gaps stay 0 and their labels are hidden.
				if (HeroUIEquipInfo.Instance != null && HeroInven.Instance != null) {
					HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(HeroUIEquipInfo.Instance.SelectHeroCard);
					if (heroInfo != null && HeroUIEquip.Instance != null) {
						// 장착 슬롯 정보
						ItemInfo equipSlot = null;
						// 현재창의 state
						HeroUIConst.EquipStateType state = HeroUIEquip.Instance.ActiveStateType;
					
						// The material marker is cleared first and set again only when the current
						// screen selects this card as a material.
						IsMaterial(false);
						// Table Data의 Item Type 별로 장착 중인 장비와의 능력치 차이를 구함.
						if (table.ItemType == ItemTypeEnum.kWeapon) {
							// The gap starts at the full value, so with no reference item the
							// whole value shows as a gain.
							option1ValueGap = option1Value;
							option2ValueGap = option2Value;

							// Reference item by state: the info screen compares with the hero's
							// equipped weapon, the upgrade screen with the base item, and the mix
							// screen with none.
							if (state == HeroUIConst.EquipStateType.kStateInfo && 0 < heroInfo.weapon_id) {
								equipSlot = ItemInven.Instance.GetItemInfo(heroInfo.weapon_id);
							}else if (state == HeroUIConst.EquipStateType.kStateUp && HeroUIEquipUp.Instance != null) {
								equipSlot = ItemInven.Instance.GetItemInfo(HeroUIEquipUp.Instance.GetBaseItemUid());
								
								// On the upgrade screen the card is the material when its uid
								// equals the selected material uid.
								if (HeroUIEquipUp.Instance.GetMaterialItemUid() == _itemInfo.uid) {
									IsMaterial(true);
								}
							}else if (state == HeroUIConst.EquipStateType.kStateMix && HeroUIEquipMix.Instance != null) {
								equipSlot = null;
								
								int[] selectItemUids = HeroUIEquipMix.Instance.GetSelectItemUids();
								if (selectItemUids != null) {
									for (int i=0; i<selectItemUids.Length; i++) {
										if (selectItemUids[i] == _itemInfo.uid) {
											// 합성 창에서는 재료 이미지 처리.
											IsMaterial(true);
											break;
										}
									}
								}
							}
							
							// E.g. attack 120 against a reference attack of 100 gives a gap of
							// +20; if the reference has no attack option, the gap stays 120.
							if (equipSlot != null) {
								for (int i=0; i<equipSlot.tableData.OptionNO; i++) {
									if (equipSlot.tableData.OptionType[i] == OptionTypeEnum.kATTACK_PLUS) {
										// The reference item's points are divided by Divide_1 in
										// the same way as option1Value.
										option1ValueGap = option1Value - GetDividedOptionPoint(equipSlot, OptionTypeEnum.kATTACK_PLUS);
									}else if (equipSlot.tableData.OptionType[i] == OptionTypeEnum.kDEFENCE_PLUS) {
										option2ValueGap = option2Value - GetDividedOptionPoint(equipSlot, OptionTypeEnum.kDEFENCE_PLUS);
									}
								}
							}
						}else if (table.ItemType == ItemTypeEnum.kArmor) {
							// Same as the weapon case, using the hero's armor_id on the info
							// screen.
							option1ValueGap = option1Value;
							option2ValueGap = option2Value;

							if (state == HeroUIConst.EquipStateType.kStateInfo && 0 < heroInfo.armor_id) {
								IsMaterial(false);
								equipSlot = ItemInven.Instance.GetItemInfo(heroInfo.armor_id);
							}else if (state == HeroUIConst.EquipStateType.kStateUp && HeroUIEquipUp.Instance != null) {
								equipSlot = ItemInven.Instance.GetItemInfo(HeroUIEquipUp.Instance.GetBaseItemUid());
								
								if (HeroUIEquipUp.Instance.GetMaterialItemUid() == _itemInfo.uid) {
									IsMaterial(true);
								}
							}else if (state == HeroUIConst.EquipStateType.kStateMix && HeroUIEquipMix.Instance != null) {
								equipSlot = null;
								
								int[] selectItemUids = HeroUIEquipMix.Instance.GetSelectItemUids();
								if (selectItemUids != null) {
									for (int i=0; i<selectItemUids.Length; i++) {
										if (selectItemUids[i] == _itemInfo.uid) {
											IsMaterial(true);
											break;
										}
									}
								}
							}
							
							if (equipSlot != null) {
								for (int i=0; i<equipSlot.tableData.OptionNO; i++) {
									if (equipSlot.tableData.OptionType[i] == OptionTypeEnum.kATTACK_PLUS) {
										option1ValueGap = option1Value - GetDividedOptionPoint(equipSlot, OptionTypeEnum.kATTACK_PLUS);
									}else if (equipSlot.tableData.OptionType[i] == OptionTypeEnum.kDEFENCE_PLUS) {
										option2ValueGap = option2Value - GetDividedOptionPoint(equipSlot, OptionTypeEnum.kDEFENCE_PLUS);
									}
								}
							}
						}else if (table.ItemType == ItemTypeEnum.kAccessory) {
							// Same as the weapon case, using the hero's accessory_id on the info
							// screen.
							option1ValueGap = option1Value;
							option2ValueGap = option2Value;

							if (state == HeroUIConst.EquipStateType.kStateInfo && 0 < heroInfo.accessory_id) {
								IsMaterial(false);
								equipSlot = ItemInven.Instance.GetItemInfo(heroInfo.accessory_id);
							}else if (state == HeroUIConst.EquipStateType.kStateUp && HeroUIEquipUp.Instance != null) {
								equipSlot = ItemInven.Instance.GetItemInfo(HeroUIEquipUp.Instance.GetBaseItemUid());
								
								if (HeroUIEquipUp.Instance.GetMaterialItemUid() == _itemInfo.uid) {
									IsMaterial(true);
								}
							}else if (state == HeroUIConst.EquipStateType.kStateMix && HeroUIEquipMix.Instance != null) {
								equipSlot = null;
								
								int[] selectItemUids = HeroUIEquipMix.Instance.GetSelectItemUids();
								if (selectItemUids != null) {
									for (int i=0; i<selectItemUids.Length; i++) {
										if (selectItemUids[i] == _itemInfo.uid) {
											IsMaterial(true);
											break;
										}
									}
								}
							}
							
							if (equipSlot != null) {
								for (int i=0; i<equipSlot.tableData.OptionNO; i++) {
									if (equipSlot.tableData.OptionType[i] == OptionTypeEnum.kATTACK_PLUS) {
										option1ValueGap = option1Value - GetDividedOptionPoint(equipSlot, OptionTypeEnum.kATTACK_PLUS);
									}else if (equipSlot.tableData.OptionType[i] == OptionTypeEnum.kDEFENCE_PLUS) {
										option2ValueGap = option2Value - GetDividedOptionPoint(equipSlot, OptionTypeEnum.kDEFENCE_PLUS);
									}
								}
							}
						}
					}
				}
				
				// In NGUI colour markup, a positive gap shows the first arrow sprite and the value
				// in 37ACFD. A negative gap shows the second sprite and the magnitude in EF5152,
				// e.g. -15 prints "15". A zero gap hides the label.
				if (option1ValueGap != 0) {
					_labelOption1ValueGap.gameObject.SetActive(true);
					if (0 < option1ValueGap) {
						_spriteOption1ValueGaps[0].gameObject.SetActive(true);
						_spriteOption1ValueGaps[1].gameObject.SetActive(false);
						_labelOption1ValueGap.text = string.Format("[37ACFD]{0}[-]", option1ValueGap);
					}else {
						_spriteOption1ValueGaps[0].gameObject.SetActive(false);
						_spriteOption1ValueGaps[1].gameObject.SetActive(true);
						_labelOption1ValueGap.text = string.Format("[EF5152]{0}[-]", option1ValueGap * -1);
					}
				}else {
					_labelOption1ValueGap.gameObject.SetActive(false);
				}
				
				if (option2ValueGap != 0) {
					_labelOption2ValueGap.gameObject.SetActive(true);
					if (0 < option2ValueGap) {
						_spriteOption2ValueGaps[0].gameObject.SetActive(true);
						_spriteOption2ValueGaps[1].gameObject.SetActive(false);
						_labelOption2ValueGap.text = string.Format("[37ACFD]{0}[-]", option2ValueGap);
					}else {
						_spriteOption2ValueGaps[0].gameObject.SetActive(false);
						_spriteOption2ValueGaps[1].gameObject.SetActive(true);
						_labelOption2ValueGap.text = string.Format("[EF5152]{0}[-]", option2ValueGap * -1);
					}
				}else {
					_labelOption2ValueGap.gameObject.SetActive(false);
				}

				// 새이력 처리
				CheckNewSign();
				
				// Asks the grade table to lay out again on its next update, since stars and labels
				// may have changed.
				WaitReposition();
			}
		}else {
			Hide();
		}
	}

	/// <summary>
	/// Takes the option's points at the item's enchant and integer-divides them by the option
	/// table's Divide_1, e.g. 250 points with Divide_1 100 gives 2. A non-positive point or divisor
	/// gives 0.
	/// </summary>
	private static int GetDividedOptionPoint(ItemInfo item, OptionTypeEnum type) {
		int point = item.tableData.GetOptionPointWithType(type, item.enchant);
		OptionTableData optionTable = OptionTable.GetPropertyFromOptionType(type);
		if (0 < point && 0 < optionTable.Divide_1) {
			return point / optionTable.Divide_1;
		}
		return 0;
	}

	private void WaitReposition() {
		if (_gradeTable != null) {
			_gradeTable.repositionNow = true;
		}
	}

	/// <summary>
	/// On the info screen it calls OnPopup with 1. On the upgrade or mix screen, a card marked as
	/// material unselects itself; otherwise it calls OnPopup with 3.
	/// </summary>
	public void OnClickItem() {
		// 단순 정보 목적일 때는 팝업을 연다. 강화/재련/합성 시에는 재료를 선택할 수 있다.
		if (HeroUIEquipList.Instance != null && HeroUIEquip.Instance != null) {
			if (HeroUIEquip.Instance.ActiveStateType == HeroUIConst.EquipStateType.kStateInfo) {
				HeroUIEquipList.Instance.OnPopup(_itemInfo.uid, 1);
			}else if (HeroUIEquip.Instance.ActiveStateType == HeroUIConst.EquipStateType.kStateUp && HeroUIEquipUp.Instance != null) {
				if (_spriteMaterial.gameObject.activeSelf) {
					HeroUIEquipUp.Instance.OnUnSelectMaterial();
				}else {
					HeroUIEquipList.Instance.OnPopup(_itemInfo.uid, 3);
				}
			}else if (HeroUIEquip.Instance.ActiveStateType == HeroUIConst.EquipStateType.kStateMix && HeroUIEquipMix.Instance != null) {
				if (_spriteMaterial.gameObject.activeSelf) {
					HeroUIEquipMix.Instance.OnUnSelectMaterial(_itemInfo.uid);
				}else {
					HeroUIEquipList.Instance.OnPopup(_itemInfo.uid, 3);
				}
			}
		}
	}

	/// <summary>
	/// Checks only the widgets listed here; if any is unassigned, UpdateCard hides the card.
	/// </summary>
	public bool ValidateObjectLink() {
		if (
			_imagePortrait != null 
			&& _labelEnchant != null 
			&& _gradeTable != null 
			&& _spriteStars != null 
			&& _labelName != null 
			&& _labelOption1 != null 
			&& _labelOption1Value != null 
			&& _labelOption1ValueGap != null 
			&& _spriteOption1ValueGaps != null 
			&& _labelOption2 != null 
			&& _labelOption2Value != null 
			&& _labelOption2ValueGap != null 
			&& _spriteOption2ValueGaps != null 
			) {

			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false without changes for non-stack items. Selling fewer than the count subtracts
	/// and redraws, e.g. 5 minus 3 leaves 2. Selling the whole count or more removes the item from
	/// the inventory, hides the card and returns true.
	/// </summary>
	public bool SubtractStack(int sellCount) {
		bool removed = false;

		if (0 < _itemInfo.tableData.Stack) {
			if (sellCount < _itemInfo.stack_count) {
				_itemInfo.stack_count -= sellCount;
				string stackCountText = string.Empty;
				stackCountText = InGameMessageTable.GetPropertyFromLanguage("_valueHeroItemCard_StackCount");
				if (!string.IsNullOrEmpty(stackCountText)) {
					_labelStackCount.text = string.Format(stackCountText, _itemInfo.stack_count.ToString("N0"));
				} else {
					_labelStackCount.text = _itemInfo.stack_count.ToString("N0");
				}
			}else {
				ItemInven.Instance.RemoveItem(_itemInfo.uid);
				Hide();
				removed = true;
			}
		}

		return removed;
	}

	/// <summary>
	/// Changes the marker's active state only when it differs from the requested one.
	/// </summary>
	public void IsMaterial(bool state) {
		// 소재 표시를 구분.
		if (_spriteMaterial != null) {
			GameObject go = _spriteMaterial.gameObject;
			if (state) {
				if (!go.activeSelf) {
					go.SetActive(true);
				}
			}else {
				if (go.activeSelf) {
					go.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// The new sign shows only when the list has new signs on and reports this item as new; it is
	/// hidden in every other case, including no item.
	/// </summary>
	private void CheckNewSign() {
		if (_spriteNewSign != null) {
			if (_itemInfo != null && HeroUIEquipList.Instance != null) {
				if (HeroUIEquipList.Instance.IsNewSign && HeroUIEquipList.Instance.CheckNewSign(_itemInfo)) {
					if (!_spriteNewSign.gameObject.activeSelf) {
						_spriteNewSign.gameObject.SetActive(true);
					}
				}else if (_spriteNewSign.gameObject.activeSelf) {
					_spriteNewSign.gameObject.SetActive(false);
				}
			}else if (_spriteNewSign.gameObject.activeSelf) {
				_spriteNewSign.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// On the first run for an item, or when its uid or expire_time changed, expire_time is taken
	/// as the seconds left and a new baseline is recorded. Otherwise whole seconds elapsed since
	/// the baseline are subtracted, e.g. 600 restarted 42.7 s later gives 558. The label then ticks
	/// once a second; at zero it shows the "expire" text and asks the list to remove the item.
	/// </summary>
	private IEnumerator ExpireTime() {
		if (_itemInfo != null && 0L < _itemInfo.expire_time) {
			long expireSeconds = 0;

			if (_expireTime == 0 || _expireTimeUid != _itemInfo.uid || _itemInfo.expire_time != _expireTime) {
				_expireTime = (long)_itemInfo.expire_time;
				_updateTime = DateTime.UtcNow;
				expireSeconds = (int)_expireTime;
				_expireTimeUid = _itemInfo.uid;
			}else {
				TimeSpan diff = DateTime.UtcNow - _updateTime;
				expireSeconds = _expireTime - (long)Math.Floor(diff.TotalSeconds);
			}

			while (0 < expireSeconds) {
				_labelStackCount.text = string.Format(GameUtil.GetTimeString((int)expireSeconds));
				yield return new WaitForSeconds(1f);
				expireSeconds--;
			}
		}

		_labelStackCount.text = InGameMessageTable.GetPropertyFromLanguage("expire");
		if (HeroUIEquipList.Instance != null) {
			HeroUIEquipList.Instance.RemoveItem(_itemInfo.uid);
		}
		yield break;
	}
}
