/*
 * Fills a read-only info panel for another player's hero, looked up by uid through
 * SomeoneUI.Instance. Setup is the entry point: it loads the hero record and its HeroTableData
 * row, fills the name, level, enchant, stat, type, grade and attribute widgets, then calls the
 * equipment, skill, experience, trans-level and model helpers in that order, and repositions the
 * title table at the end of the frame. _aHero and _heroData are set by Setup and read afterwards
 * by those helpers and by the click handlers, so the handlers rely on Setup having run with a
 * valid uid. Show and Hide switch this panel and TopInfoUI against each other, and Hide also
 * destroys the spawned hero model.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SomeoneHeroInfoUI : MonoBehaviour
{
	/// <summary>
	/// Paired by index with the key array in Localization, so the inspector order of these labels
	/// decides which localized text each one gets.
	/// </summary>
	public UILabel[] _staticLabels;
	public HeroUIStateInfo _state;
	public UILabel _heroName;
	public UILabel _heroTitle;
	public UITable _heroTitleRoot;//to Reposition Title label.
	public UILabel _heroType;
	public UILabel _heroLevel;
	public UILabel _heroTransLevel;
	public UILabel _heroLevelPercent;
	public UILabel _heroUP;
	public UILabel _heroAttack;
	public UILabel _heroDefence;
	public UILabel _heroHP;
	public UILabel _lblGrade;
	public UISprite[] _skillSlots;
	/// <summary>
	/// Filled by ShowSkills with one entry per skill slot and read by OnClickSkill; a null entry
	/// means that slot shows no tooltip.
	/// </summary>
	public ActiveSkillLevelData[] _skillDatas;
	public GameObject[] _skillPositions;
	/// <summary>
	/// Found on the first skill click by searching all cameras for one named "SomeoneCamera", then
	/// kept for later clicks.
	/// </summary>
	private Camera _mainCamera;
	public UIButton[] _equipItems;
	public UILabel[] _labelEquipStep; //0 = acces, 1 = weapon, 2 = armor
	public UILabel[] _labelItemGrades; //0 = acces, 1 = weapon, 2 = armor
	public UITable[] _tableEquipGrades; //0 = acces, 1 = weapon, 2 = armor
	public UISprite[] _spriteEquipAccessoryGrade; //little starts
	public UISprite[] _spriteEquipAromorGrade; //little starts
	public UISprite[] _spriteEquipWeaponGrade; //little starts
	public UIButton[] _buttonEquips;
	public UISprite _expImage;
	public UISprite _teamMemberImage;
	public UISprite _imageAttribute;
	public UIButton _btnBackAttribute;
	/// <summary>
	/// Set by Setup; the equip click handlers read its fields directly, so they rely on Setup
	/// having set it.
	/// </summary>
	private SomeoneInfo _aHero;

	private HeroTableData _heroData;

	/// <summary>
	/// Only one model exists at a time: GetHeroModel destroys the previous one before spawning, and
	/// Hide destroys it too.
	/// </summary>
	private GameObject _heroModelObj;//show hero model.
	public GameObject _heroModelPosition;

	/// <summary>
	/// Starts empty, so the first Setup sets it to "attribute_grade01"; on later calls it is
	/// non-empty, and it is replaced by the StringNote of the "AttributeDefaultBackImg" global row
	/// when that row exists.
	/// </summary>
	private string _strDefaultBackAttribute = string.Empty;
	
	void Start()
	{
		Localization();
	}

	void Localization()
	{
		// Entry i is the localization key for _staticLabels[i]; a null label in the array is
		// skipped.
		string[] labelTexts = { "Attack", "Defense", "HP", "Type"
								, "Level", "Text_HeroUI_Info_Skill"
								, "Enchant","_txtHeroInfoPartyMember" };
		
		for(int i = 0; i < _staticLabels.Length; ++i)
		{
			if(_staticLabels[i] != null && labelTexts[i] != null)
			{
				_staticLabels[i].text = InGameMessageTable.GetPropertyFromLanguage(labelTexts[i]);
			}
		}
	}
	
	public void Show()
	{
		gameObject.SetActive(true);

		// The top info bar stays hidden while this panel is open, and Hide turns it back on.
		TopInfoUI.Instance.gameObject.SetActive(false);
	}
	
	public void Hide()
	{
		// The model is destroyed before the panel is deactivated, so it does not remain under the
		// hidden panel.
		if(_heroModelObj != null)
		{
			DestroyModel(_heroModelObj);
		}
		
		gameObject.SetActive(false);
		TopInfoUI.Instance.gameObject.SetActive(true);
	}

	public void Setup(int uid)
	{
		// A uid of zero or below, or no SomeoneUI instance, changes nothing, so the panel keeps
		// the previous hero's values.
		if(0 < uid && SomeoneUI.Instance != null)
		{
			_aHero = SomeoneUI.Instance.GetProperty(uid);

			if(_aHero != null)
			{	
				
				// If the record or its table row is missing, Setup stops here and none of the
				// later helpers run.
				_heroData = Table<HeroTableData>.GetProperty(_aHero.hero_table_id);
				
				if(_heroData != null)
				{
					_heroName.text = _heroData.Name;
					_heroLevel.text = _aHero.level.ToString();
					_heroUP.text = "+" + _aHero.enchant.ToString();
					
					_heroTitle.text = _heroData.Title;

					// If no status is returned, the stat labels keep their old text. "N0" adds
					// group separators and no decimals, for example 12345 becomes "12,345" in an
					// English culture.
					HeroStatus status = HeroUIDataManager.Instance.SomeoneHeroStatus(_aHero, _heroData);
					
					if(status != null)
					{
						_heroAttack.text = status.attack.ToString("N0");
						_heroDefence.text = status.defense.ToString("N0");
						_heroHP.text = status.hp.ToString("N0");
					}
					
					string heroTypeText = string.Empty;
					
					// HeroType values outside the three listed cases leave the type label empty.
					switch (_heroData.HeroType)
					{
					case (int)HeroSlot.HeroType.AttackType:
						heroTypeText = InGameMessageTable.GetPropertyFromLanguage("AttackType");
						break; 
					case (int)HeroSlot.HeroType.DefenseType:
						heroTypeText = InGameMessageTable.GetPropertyFromLanguage("DefenseType");
						break;
					case (int)HeroSlot.HeroType.SupportType:
						heroTypeText = InGameMessageTable.GetPropertyFromLanguage("SupportType");
						break; 
					default:
						break;
					}
					
					_heroType.text = heroTypeText;
					
					if(_lblGrade != null)
					{
						// A grade of zero or below is shown as "0".
						if(0 < _heroData.Grade)
						{
							_lblGrade.text = _heroData.Grade.ToString();
						}
						else
						{
							_lblGrade.text = "0";
						}
					}

					// The button is tested through Unity's implicit bool conversion, which is
					// false for a destroyed or unassigned object.
					if(_imageAttribute != null && _btnBackAttribute)
					{
						if(!string.IsNullOrEmpty( _strDefaultBackAttribute ) && Table<GlobalTableData>.TableList != null)
						{
							GlobalTableData defaultBackAttributeGlobal = Table<GlobalTableData>.TableList.Find( data => data.Name == "AttributeDefaultBackImg" );
							if( defaultBackAttributeGlobal != null )
							{
								_strDefaultBackAttribute = defaultBackAttributeGlobal.StringNote;
							}
						}
						else
						{
							_strDefaultBackAttribute = "attribute_grade01";
						}

						// The attribute icon is shown only when attribute_id is positive and its
						// ItemTableData row exists. In every other case the icon is hidden and the
						// backdrop uses the default sprite name.
						if(0 < _aHero.attribute_id)
						{
							ItemTableData attribute = Table<ItemTableData>.GetProperty(_aHero.attribute_id);
							
							if(attribute != null)
							{
								_imageAttribute.gameObject.SetActive(true);
								_btnBackAttribute.normalSprite = attribute.IconBackID;
								_imageAttribute.spriteName = attribute.IconID;
							}
							else
							{
								_imageAttribute.gameObject.SetActive(false);
								_btnBackAttribute.normalSprite = _strDefaultBackAttribute;
							}
						}
						else
						{
							_imageAttribute.gameObject.SetActive(false);
							_btnBackAttribute.normalSprite = _strDefaultBackAttribute;
						}
					}
					
					// Order matters: ExpGuage writes _heroLevelPercent, and ShowTransLevelInfo
					// copies that text into its combined string, so ExpGuage must run first.
					ShowEquipItems(_aHero);
					
					ShowSkills(_heroData);
					
					ExpGuage();

					//ShowTransLevel
					ShowTransLevelInfo();

					//ShowModel
					GetHeroModel(_aHero);

					// Stopping by name first keeps repeated Setup calls from stacking several
					// pending repositions.
					StopCoroutine("WaitReposition");
					
					StartCoroutine("WaitReposition");
				}
			}
		}
	}

	/// <summary>
	/// Waits until the end of the frame so the title label already has its new text size when the
	/// table lays out its children.
	/// </summary>
	IEnumerator WaitReposition()
	{
		yield return new WaitForEndOfFrame();
		
		_heroTitleRoot.Reposition();
	}
	
	/// <summary>
	/// When the hero, the equip buttons and ItemInven are all present, this only hides every
	/// equipment step label and grade table through UnSetGradeStar. The parameter hides the field
	/// of the same name.
	/// </summary>
	void ShowEquipItems(SomeoneInfo _aHero)
	{
		if(_aHero != null && _equipItems != null && ItemInven.Instance != null)
		{
			UnSetGradeStar();
		}
	}
	
	/// <summary>
	/// Chooses the star sprites, table and step label for the item type (index 0 accessory, 1
	/// weapon, 2 armor), shows the first grade stars and centers the row. A grade of zero or below,
	/// or any other item type, does nothing.
	/// </summary>
	void SetGradeStar(ItemTypeEnum itemType, int grade)
	{
		if(0 < grade)
		{
			if(itemType == ItemTypeEnum.kAccessory || itemType == ItemTypeEnum.kArmor
			   || itemType == ItemTypeEnum.kWeapon)
			{
				if(_tableEquipGrades != null && _labelEquipStep != null && _buttonEquips != null)
				{
					UITable root = null;
					UISprite[] myStars = null;
					UILabel text = null;
					
					if(itemType == ItemTypeEnum.kAccessory && _tableEquipGrades[0] != null
					   && _spriteEquipAccessoryGrade != null
					   && _labelEquipStep[0] != null)
					{
						root = _tableEquipGrades[0];
						myStars = _spriteEquipAccessoryGrade;
						text = _labelEquipStep[0];
					}
					else if(itemType == ItemTypeEnum.kWeapon && _tableEquipGrades[1] != null
					        && _spriteEquipAccessoryGrade != null
					        && _labelEquipStep[1] != null)
					{
						root = _tableEquipGrades[1];
						myStars = _spriteEquipWeaponGrade;
						text = _labelEquipStep[1];
					}
					else if(itemType == ItemTypeEnum.kArmor && _tableEquipGrades[2] != null
					        && _spriteEquipAccessoryGrade != null
					        && _labelEquipStep[2] != null)
					{
						root = _tableEquipGrades[2];
						myStars = _spriteEquipAromorGrade;
						text = _labelEquipStep[2];
					}
					else
					{
						return;
					}
					
					root.gameObject.SetActive(true);
					text.gameObject.SetActive(true);
					
					// If the grade is larger than the number of star sprites, the layout step is
					// skipped, but the root and label stay active.
					if(myStars[0] != null && grade <= myStars.Length)
					{
						//Grade Gauge Setup.
						float itemWidth = (float)(myStars[0].width - 2);// Adjust Grade Gage width.
						
						UISprite standardPos = myStars[0];
						
						float posiX = itemWidth * grade * 0.5f * -1f;
						float posiY = root.gameObject.transform.localPosition.y;

						root.transform.localPosition = new Vector3(posiX, posiY, 0f);
						
						for(int i = 0; i < myStars.Length; ++i)
						{
							if(i < grade)
							{
								myStars[i].gameObject.SetActive(true);
							}
							else
							{
								myStars[i].gameObject.SetActive(false);
							}
						}
						
						text.text = string.Empty;
						
						root.Reposition();
					}
				}
			}
		}
	}

	void UnSetGradeStar()
	{
		// The step labels and grade tables are cleared pairwise by index. If the two arrays differ
		// in length, nothing is hidden.
		if(_labelEquipStep != null && _tableEquipGrades != null && _labelEquipStep.Length == _tableEquipGrades.Length)
		{
			for(int i = 0; i < _labelEquipStep.Length; ++i)
			{
				_labelEquipStep[i].gameObject.SetActive(false);
				_tableEquipGrades[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Clears the cached skill data, then for each slot i below SkillCount loads the level-0 data
	/// for SkillID[i] and sets the slot icon; slots from SkillCount upward are hidden. Example:
	/// SkillCount 2 with 4 slots fills slots 0 and 1 and hides slots 2 and 3.
	/// </summary>
	void ShowSkills(HeroTableData heroData)
	{
		// check hero skills
		if(heroData != null
		   && _skillSlots != null && Table<ActiveSkillLevelData>.DataList != null)
		{
			int skillCount = heroData.SkillCount;
			int slotCount = _skillSlots.Length;
			int[] skillId = heroData.SkillID;
			
			if(_skillDatas == null)
			{
				_skillDatas = new ActiveSkillLevelData[_skillSlots.Length];
			}
			
			Array.Clear(_skillDatas, 0, _skillDatas.Length);
			
			for(int i = 0; i < slotCount; ++i)
			{
				if(i < skillCount)
				{
					ActiveSkillLevelData activeSkillLevelData = ActiveSkillLevelTable.GetPropertySkillData(skillId[i], 0);
					
					// If the lookup fails, the slot keeps its earlier visibility and sprite, and
					// its _skillDatas entry stays null, so a click on it shows nothing.
					if(activeSkillLevelData != null)
					{
						_skillSlots[i].gameObject.SetActive(true);
						
						_skillSlots[i].spriteName = activeSkillLevelData.skillInfoData.SkillIcon;
						
						//SetActive Skill ID AND Passive Skill ID.
						_skillDatas[i] = activeSkillLevelData;
					}
				}
				else
				{
					_skillSlots[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Maps the icon names Skill1 to Skill4 onto indices 0 to 3 and shows a tooltip with that
	/// skill's name and description at the screen point of the matching _skillPositions object.
	/// Unknown names do nothing. If no camera is found, nothing is shown and the search runs again
	/// on the next click.
	/// </summary>
	public void OnClickSkill(GameObject obj)
	{
		if(obj != null && !string.IsNullOrEmpty(obj.name) && _aHero != null)
		{
			int i = 0; // skill index
			
			if(_mainCamera == null)
			{
				_mainCamera = Array.Find<Camera>(Camera.allCameras, cam => cam.name == "SomeoneCamera");
			}
			
			if(_mainCamera != null)
			{
				switch(obj.name)
				{
				case "HeroUI_Info_Skill1_Icon":
					i = 0;
					
					if(i < _skillDatas.Length && _skillDatas[i] != null && i < _skillPositions.Length
					   && _skillPositions[i] != null && CommonUI.Instance != null)
					{
						CommonUI.Instance.ToolTip(_skillDatas[i].skillInfoData.Name,
						                          _skillDatas[i].optionDesc,
						                          _mainCamera.name,
						                          _mainCamera.WorldToScreenPoint(_skillPositions[i].transform.position));
					}
					break;
				case "HeroUI_Info_Skill2_Icon":
					i = 1;
					
					if(i < _skillDatas.Length && _skillDatas[i] != null && i < _skillPositions.Length
					   && _skillPositions[i] != null && CommonUI.Instance != null)
					{
						CommonUI.Instance.ToolTip(_skillDatas[i].skillInfoData.Name,
						                          _skillDatas[i].optionDesc,
						                          _mainCamera.name,
						                          _mainCamera.WorldToScreenPoint(_skillPositions[i].transform.position));
					}
					break;
				case "HeroUI_Info_Skill3_Icon":
					i = 2;
					
					if(i < _skillDatas.Length && _skillDatas[i] != null && i < _skillPositions.Length
					   && _skillPositions[i] != null && CommonUI.Instance != null)
					{
						CommonUI.Instance.ToolTip(_skillDatas[i].skillInfoData.Name,
						                          _skillDatas[i].optionDesc,
						                          _mainCamera.name,
						                          _mainCamera.WorldToScreenPoint(_skillPositions[i].transform.position));
					}
					break;
				case "HeroUI_Info_Skill4_Icon":
					i = 3;
					
					if(i < _skillDatas.Length && _skillDatas[i] != null && i < _skillPositions.Length
					   && _skillPositions[i] != null && CommonUI.Instance != null)
					{
						CommonUI.Instance.ToolTip(_skillDatas[i].skillInfoData.Name,
						                          _skillDatas[i].optionDesc,
						                          _mainCamera.name,
						                          _mainCamera.WorldToScreenPoint(_skillPositions[i].transform.position));
					}
					break;
				default:
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the experience bar with exp / LevelUpExp[grade-1], taken from the row for the next
	/// level. At max level it shows a full bar and "(Max)". A missing row, or a grade outside 1 to
	/// 6 or past the array length, gives an empty bar and "(-)".
	/// </summary>
	void ExpGuage()
	{
		int expValue = 0;
		int grade = _heroData.Grade;
		
		if(_aHero.MaxLevel <= _aHero.level)
		{
			_expImage.fillAmount = 1f;
			_heroLevelPercent.text = "(Max)";
			
			return;
		}
		
		LevelTableData nextLevelData = Table<LevelTableData>.DataList.FirstOrDefault(levelData => levelData.Level == _aHero.level + 1);
		
		if(nextLevelData != null && 0 < grade && grade <= 6 && grade <= nextLevelData.LevelUpExp.Length)
		{
			expValue = nextLevelData.LevelUpExp[grade-1];
			
			float rate = (float)_aHero.exp / (float)expValue;
			
			_expImage.fillAmount = rate;
			// Example: exp 450 against a requirement of 1000 gives a rate of 0.45, shown as
			// "(45%)". The cast truncates, so 0.999 shows as 99%.
			_heroLevelPercent.text = string.Format("({0}%)", (int)(rate * 100f));
		}
		else
		{
			_expImage.fillAmount = 0f;
			_heroLevelPercent.text = "(-)";
		}
	}
	
	void TurnOn(UISprite button, UILabel text)
	{
		// Acts only when both the sprite and the label are non-null, so the two are always
		// switched together.
		if(button != null && text != null)
		{
			button.enabled = true;
			text.enabled = true;
		}
	}
	
	void TurnOff(UISprite button, UILabel text)
	{
		if(button != null && text != null)
		{
			button.enabled = false;
			text.enabled = false;
		}
	}
	
	public void OnClickInfo(GameObject obj)
	{
		if(obj != null)
		{
			string name = obj.name;
			
			if(string.IsNullOrEmpty(name) == false)
			{
				HeroUIManager heroUI = HeroUIManager.Instance;
				
				// Only the exit button name is handled; any other name is ignored.
				switch(name)
				{
				case "Button_HeroUI_Info_Exit":
					Hide();
					break;
				default:
					break;
				}
			}
		}
	}
	
	public void OnClickEquipAccessory()
	{
	}
	
	public void OnClickEquipWeapon()
	{
		// The weapon, armor and attribute handlers open an item tooltip only when the matching
		// table id is positive.
		if(CommonUI.Instance != null && 0 < _aHero.weapon_table_id)
		{
			CommonUI.Instance.ToolTipSomeoneHeroItem(_aHero.weapon_table_id);
		}
	}
	
	public void OnClickEquipArmor()
	{
		if(CommonUI.Instance != null && 0 < _aHero.armor_table_id)
		{
			CommonUI.Instance.ToolTipSomeoneHeroItem(_aHero.armor_table_id);
		}
	}
	
	public void OnClickEquipAttribute()
	{
		if(CommonUI.Instance != null && 0 < _aHero.attribute_id)
		{
			CommonUI.Instance.ToolTipSomeoneHeroItem(_aHero.attribute_id);
		}
	}

	/// <summary>
	/// Builds the prefab path from the character folder plus the hero's DataCode, or plus the
	/// costume prefab when a costume row exists. It then adds the prefab as a child of the model
	/// anchor, moves it and its children to the NGUI layer, scales its particles, starts its
	/// rotation and removes any capsule collider.
	/// </summary>
	void GetHeroModel(SomeoneInfo someoneInfo)
	{
		if(someoneInfo != null)
		{
			if(_heroModelObj != null)
			{
				DestroyModel(_heroModelObj);
			}
			
			HeroTableData data = Table<HeroTableData>.GetProperty(someoneInfo.hero_table_id);
			
			string resourcePath = ResourceManager.CharacterPath() + data.DataCode;
			
			CostumeTableData costume = Table<CostumeTableData>.GetProperty(someoneInfo.costume_table_id);
			
			//set change Costume Prefab
			if (costume != null)
			{
				resourcePath = ResourceManager.CharacterPath() + costume.CostumePrefab;
			}
			
			GameObject model = ResourceManager.Instance.RetrieveObject<GameObject>(resourcePath);
			
			if (model != null)
			{
				_heroModelObj = NGUITools.AddChild(_heroModelPosition, model);
				
				UICharacter _char = _heroModelObj.AddComponent<UICharacter>();
				_char.gameObject.layer = LayerMask.NameToLayer("NGUI");
				
				NGUITools.SetChildLayer(_char.transform, LayerMask.NameToLayer("NGUI"));
				_char.SetParticleScale(200f);
				
				_char.StartTweenRotation();
				
				//handle problem of particle enabled and no collider.
				CapsuleCollider collider = _char.GetComponent<CapsuleCollider>();
				
				if(collider != null)
				{
					Destroy(collider);
				}

			}
		}
	}
	
	public void DestroyModel(GameObject obj)
	{
		if (obj != null)
		{
			// DestroyImmediate removes the object at once instead of at the end of the frame, so a
			// model spawned right after it never exists alongside the old one.
			NGUITools.DestroyImmediate(obj);
		}
	}

	/// <summary>
	/// When trans_level is positive and the hero is below max level, the plain level label is
	/// swapped for one combined string; for example level 35, percent text "(45%)" and max 60 give
	/// "35 (45%) Max60". Otherwise the plain level label is shown again.
	/// </summary>
	public void ShowTransLevelInfo()
	{
		if(_heroTransLevel != null && _heroLevel != null && _heroLevelPercent != null)
		{
			//if hero can be upgraded then
			if(0 < _aHero.trans_level && _aHero.level < _aHero.MaxLevel)
			{
				string transLevelInfo = string.Empty;

				/*
				_heroTransLevel.text string part
				$level ($percent%) Max$max_level
				*/

				transLevelInfo = string.Format("{0} {1} Max{2}",
				                                           _aHero.level,
				                                           _heroLevelPercent.text,
				                                           _aHero.MaxLevel);

				if(!string.IsNullOrEmpty(transLevelInfo))
				{
					_heroTransLevel.text = transLevelInfo;
				}

				if(_heroLevel.gameObject.activeSelf)
				{
					_heroLevel.gameObject.SetActive(false);
				}

				if(!_heroTransLevel.gameObject.activeSelf)
				{
					_heroTransLevel.gameObject.SetActive(true);
				}
			}
			else
			{
				//show normal Hero Level & Percentage
				if(!_heroLevel.gameObject.activeSelf)
				{
					_heroLevel.gameObject.SetActive(true);
				}

				if(_heroTransLevel.gameObject.activeSelf)
				{
					_heroTransLevel.gameObject.SetActive(false);
				}
			}
		}
	}
}
