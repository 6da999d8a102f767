/*
 * Shows an item from the inventory by uid in a small slot: icon, grade stars, grade, enchant and
 * enchant-grade sprite, or a blank placeholder. UpdateCard falls back to ClearCard when the uid is
 * not positive, the inventory is absent, or the item or its table data is null. Clicking the card
 * unselects it as a material on the upgrade or mix screen. The getters return 0 while the slot is
 * empty.
 */
using UnityEngine;

public class HeroItemCardSmall : MonoBehaviour {
	private ItemInfo _item;

	public UISprite _imageItem;
	public UISprite _imageItemBlank;
	public UITable _tableGrade;
	public UISprite[] _spriteGradeStars;
	public UILabel _labelItemGrade;
	public UILabel _labelEnchant;
	public UIButton _buttonSelf;
	public GameObject _fxItemEquip;
	private GameObject _fxItemEquipObj;
	public UISprite _spriteEnchantGrade;

	public int Uid {
		get {
			return _item != null ? _item.uid : 0;
		}
	}

	private void Start() {
	
	}

	/// <summary>
	/// When isEffect is true and an effect prefab is set, the previous effect instance is destroyed
	/// before a new one is added, so at most one stays attached.
	/// </summary>
	public void UpdateCard(int uid, bool isEffect) {
		if (0 < uid && ItemInven.Instance != null) {
			ItemInfo info = ItemInven.Instance.InfoLilsts[uid];
			if (info != null && info.tableData != null) {
				_item = info;
				_imageItem.gameObject.SetActive(true);
				_imageItemBlank.gameObject.SetActive(false);
				_buttonSelf.normalSprite = info.tableData.IconID;
			
				for (int i=0; i<_spriteGradeStars.Length; i++) {
					if (_spriteGradeStars[i] != null) {
						if (i < info.tableData.Grade) {
							_spriteGradeStars[i].gameObject.SetActive(true);
						}else {
							_spriteGradeStars[i].gameObject.SetActive(false);
						}
					}
				}

				// Re-enables the button if an earlier IsEnable(false) turned it off.
				if (_buttonSelf != null && !_buttonSelf.enabled) {
					IsEnable(true);
				}

				_labelItemGrade.text = info.tableData.GetItemGradeToString();
				// Unlike the large card, zero enchant still prints "+0".
				_labelEnchant.text = string.Format("+{0}", info.enchant); 	
				if (_item.tableData.ItemType == ItemTypeEnum.kWeapon || _item.tableData.ItemType == ItemTypeEnum.kArmor || _item.tableData.ItemType == ItemTypeEnum.kAccessory) {
					if (_spriteEnchantGrade != null) {
						string enchantSprite = _item.GetEnchantGradeSpriteName();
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
				
				// Lays out the grade row immediately rather than on the next update.
				_tableGrade.Reposition();
				
				if (_fxItemEquip != null && isEffect) {
					if (_fxItemEquipObj != null) {
						DestroyImmediate(_fxItemEquipObj);
					}
					_fxItemEquipObj = NGUITools.AddChild(gameObject, _fxItemEquip);
				}
			
				return;
			}
		}
		
		ClearCard();
	}

	public void ClearCard() {
		_item = null;
		_imageItem.gameObject.SetActive(false);
		_imageItemBlank.gameObject.SetActive(true);
		
		if (_spriteEnchantGrade != null) {
			_spriteEnchantGrade.spriteName = ItemInfo.DefaultEnchantGradeSpriteName();
		}
	}

	public void IsEnable(bool state) {
		if (_buttonSelf != null) {
			_buttonSelf.enabled = state;
		}
	}

	public void OnClickCard() {
		if (_item != null) {
			// The upgrade screen is checked first, so if both screens are active only the upgrade
			// screen's material is unselected.
			if (HeroUIEquipUp.Instance != null && HeroUIEquipUp.Instance.gameObject.activeSelf) {
				HeroUIEquipUp.Instance.OnUnSelectMaterial();
			}else if (HeroUIEquipMix.Instance != null && HeroUIEquipMix.Instance.gameObject.activeSelf) {
				HeroUIEquipMix.Instance.OnUnSelectMaterial(_item.uid);
			}
		}
	}

	public int GetGrade() {
		if (_item != null) {
			return _item.tableData.Grade;
		}
		return 0;
	}

	public int GetEnchant() {
		if (_item != null) {
			return _item.enchant;
		}
		return 0;
	}

	public int GetEnchantPoint() {
		if (_item != null) {
			return _item.enchantPoint;
		}
		return 0;
	}
}
