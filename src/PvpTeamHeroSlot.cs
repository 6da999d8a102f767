/*
 * Displays one PvP hero. SetHeroSlot copies the hero's icon, level, enchant, grade stars,
 * attribute, skills, equipment and trans level marker into child widgets and keeps the hero
 * reference. Update then reads that hero each frame for HP and shield ratios until the hero
 * reports dead. At that point it shows the block overlay and stops updating. Skill and equipment
 * children get all their data from here.
 */
using UnityEngine;

public class PvpTeamHeroSlot : MonoBehaviour {
	
	public UIButton _heroSlotButton;
	public UISprite _heroIcon;
	public UISprite _heroAttributeIcon;
	public UISprite _heroAttributeBack;
	public UILabel _label_Level;
	public UILabel _label_Enchant;
	public UISlider _hpSlider;
	public UISlider _shieldSlider;
	public UISprite _sprite_block;
	public UITable _gradeTable;
	public UISprite[] _sprite_grade;
	
	public PvpTeamHeroSkillSlot[] _heroSkillSlot;
	public PvpTeamHeroSkillSlot _heroAccSkillSlot;
	public PvpTeamHeroEquipSlot _heroEquipWeaponSlot;
	public PvpTeamHeroEquipSlot _heroEquipArmorSlot;
	public PvpTeamHeroEquipSlot _heroEquipAccessorySlot;

	// 초월 관련
	public UISprite _spriteTransLevelGuard;
	
	private HeroCharacter _hero;
	/// <summary>
	/// Latches true at death so Update stops; only SetHeroSlot clears it and hides the block
	/// sprite.
	/// </summary>
	private bool _isHeroDead;
	
	public void SetHeroSlot(HeroCharacter heroCharacter)
	{
		this._hero = heroCharacter;
		
		_heroIcon.spriteName = heroCharacter.Data.IconID;
		
		this._label_Level.text = string.Format("Lv {0}", (int)heroCharacter._level);
		
		
		// The enchant label's parent is hidden for zero, so +0 is never shown.
		if(0 < (int)heroCharacter._enchant)
		{
			_label_Enchant.transform.parent.gameObject.SetActive(true);
			this._label_Enchant.text = string.Format("+{0}", (int)heroCharacter._enchant);
		}
		else
		{
			_label_Enchant.transform.parent.gameObject.SetActive(false);
		}
		
		if(_sprite_block.gameObject.activeSelf)
		{
			_sprite_block.gameObject.SetActive(false);
		}						
		this._isHeroDead = false;

		if( _sprite_grade != null )
		{
			for (int i=0; i<_sprite_grade.Length; ++i) 
			{
				// Stars up to the grade are shown: grade 3 with five sprites shows indices 0 to 2,
				// and the table is then flagged to reposition the visible ones.
				_sprite_grade[i].gameObject.SetActive( heroCharacter.Data.Grade > i );
			}
		}
		if(_gradeTable)
		{
			_gradeTable.repositionNow = true;
		}
		
		if(_heroAttributeIcon != null && _heroAttributeBack != null)
		{
			// The id is tried first as an attribute row, then as an equipment row whose
			// AttributeID names the attribute. If neither exists, or the id is not positive, the
			// default icon and the grade 0 background are used.
			if((int)heroCharacter._attributeID > 0)
			{
				AttributeTableData attributeTableData = Table<AttributeTableData>.GetProperty((int)heroCharacter._attributeID);
				if(null == attributeTableData)
				{
					EquipItemTableData equipData = Table<EquipItemTableData>.GetProperty((int)heroCharacter._attributeID);
					if(null != equipData)
					{
						AttributeTableData attributeData = Table<AttributeTableData>.GetProperty(equipData.AttributeID);
						_heroAttributeIcon.spriteName = attributeData.IconID;
						_heroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(attributeData.AttackAttributeGrade);
					}
					else
					{
						_heroAttributeIcon.spriteName = EquipItemTableData.AttrIconDefault;
						_heroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
					}
				}
				else
				{
					_heroAttributeIcon.spriteName = attributeTableData.IconID;
					_heroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(attributeTableData.AttackAttributeGrade);
				}
			}
			else
			{
				_heroAttributeIcon.spriteName = EquipItemTableData.AttrIconDefault;
				_heroAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
			}
		}
		
		// Skill slots beyond the cooldown list are hidden; the skill property list is indexed in
		// step with the cooldown list.
		for(int i = 0; i < _heroSkillSlot.Length; i++)
		{
			if(i < _hero._skillCoolTime.Count)
			{
				_heroSkillSlot[i].SetSkillSlot(_hero._skillCoolTime[i], _hero._skillProperty[i].skillInfoData.SkillIcon);
				_heroSkillSlot[i].gameObject.SetActive(true);
			}
			else
			{
				_heroSkillSlot[i].gameObject.SetActive(false);
			}
		}
		
		// All three are cleared first so a slot type the hero lacks stays empty; if two items
		// share a type, the later one wins.
		if(_hero._itemList.Count > 0)
		{
			_heroEquipWeaponSlot.SetEquipSlot(null);
			_heroEquipArmorSlot.SetEquipSlot(null);
			_heroEquipAccessorySlot.SetEquipSlot(null);
			
			for(int i = 0; i < _hero._itemList.Count; i++)
			{
				switch(_hero._itemList[i].tableData.ItemType)
				{
				case ItemTypeEnum.kWeapon:
					_heroEquipWeaponSlot.SetEquipSlot(_hero._itemList[i].tableData.IconID);
					break;
				case ItemTypeEnum.kArmor:
					_heroEquipArmorSlot.SetEquipSlot(_hero._itemList[i].tableData.IconID);
					break;
				case ItemTypeEnum.kAccessory:
					_heroEquipAccessorySlot.SetEquipSlot(_hero._itemList[i].tableData.IconID);
					break;
				}
			}
		}
		else
		{
			_heroEquipWeaponSlot.SetEquipSlot(null);
			_heroEquipArmorSlot.SetEquipSlot(null);
			_heroEquipAccessorySlot.SetEquipSlot(null);
		}
		
		//강화등급
		if(null != _hero && null != _hero._itemEnchantList)
		{
			// Enchant list positions 0, 1 and 2 feed weapon, armor and accessory in that order,
			// independent of the item types above; a missing position gets the default sprite.
			int i = 0;
			if(i < _hero._itemEnchantList.Count)
			{
				_heroEquipWeaponSlot.SetEnchantSpriteByEnchant(_hero._itemEnchantList[i]);
			}
			else
			{
				_heroEquipWeaponSlot.SetEnchantSpriteByEnchant(0);
			}
			
			i = 1;
			if(i < _hero._itemEnchantList.Count)
			{
				_heroEquipArmorSlot.SetEnchantSpriteByEnchant(_hero._itemEnchantList[i]);
			}
			else
			{
				_heroEquipArmorSlot.SetEnchantSpriteByEnchant(0);
			}
			
			i = 2;
			if(i < _hero._itemEnchantList.Count)
			{
				_heroEquipAccessorySlot.SetEnchantSpriteByEnchant(_hero._itemEnchantList[i]);
			}
			else
			{
				_heroEquipAccessorySlot.SetEnchantSpriteByEnchant(0);
			}
		}
		
		
		if(null != _hero && null != _spriteTransLevelGuard)
		{
			if(0 < (int)_hero._transLevel)
			{
				_spriteTransLevelGuard.gameObject.SetActive(true);
			}
			else
			{
				_spriteTransLevelGuard.gameObject.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!this._isHeroDead)
		{
			if(null != _hero)
			{
				// Example: 450 of 1500 HP gives 0.3.
				_hpSlider.value = (float)_hero._hp / (float)_hero._maxHp;
				
				if(null != _shieldSlider)
				{
					_shieldSlider.value = (float)_hero._shield / (float)_hero._maxShield;
				}
				
				// After this frame the sliders keep their last values.
				if(_hero.IsDead)
				{
					this._isHeroDead = true;
					
					if(false == _sprite_block.gameObject.activeSelf)
					{
						_sprite_block.gameObject.SetActive(true);
					}						
				}
			}
		}
	}
}
