/*
 * Drives one inventory card that has two layouts, an equipment face and an attribute-item face,
 * and shows one of them. UpdateCard fills the card from an owned item found by uid in EquipInven,
 * while UpdateCardFromTid fills it from table data alone. Both pick the face by equipment slot,
 * set the grade background and star sprites, and clear the selection. RefreshCard reruns
 * UpdateCard with the stored uid. Clicks go to the item info popup for kUnknown cards and
 * otherwise to one callback that every card shares through a static field.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManageItemCard : MonoBehaviour 
{
	/// <summary>
	/// kUnknown makes OnClickCard open the item info popup; every other value sends the click to
	/// the shared callback along with this type.
	/// </summary>
	public enum ItemCardType
	{
		kUnknown = 0,
		kEnchantList,
		kEnchantMaterial,
		kOptionList,
		kOptionBase,
	}

	public delegate void AfterClickCard(int uid , ItemCardType cardType);

	/// <summary>
	/// Backed by a static field, so one delegate serves all cards; unlike SetClickCard, assigning
	/// here also accepts null.
	/// </summary>
	public static AfterClickCard AfterClickCardDel
	{
		get { return _afterClickCard;}
		set { _afterClickCard = value;}
	}

	[Header("EquipItem")]
	public GameObject _objEquipItem;
	public UISprite _imgIcon;
	public UILabel _lblEnchant;
	public UILabel _lblEnchantQuality;
	public UISprite _imgEnchantFrame;
	public UISprite _sprItemSet;	
	public UISprite _sprLock;
	public UIDragCamera _dragCamera;
	public UISprite _sprBgGrade;
	public UISprite[] _sprStarGrade;
	public UITable _starTable;
	public UISprite _sprSelected;

	[Header("AttributeItem")]
	public GameObject _objAttributeItem;
	public UISprite _imgIconAttribute;
	public UISprite _imgIconAttributeBack;
	public UISprite[] _spr_attribute_starGrade;
	public UITable   _attribute_starTable;
	public UILabel _lblItemCount;

	public ItemCardType _itemCardType;

	/// <summary>
	/// On first use, looks up the first BoxCollider on this object or its children and caches it in
	/// _collider; if the serialized field is already set, the search is skipped.
	/// </summary>
	public BoxCollider GetCollider
	{
		get
		{
			if (_collider == null) {
				_collider = gameObject.GetComponentInChildren<BoxCollider> ();
			}
			return _collider;
		}
	}

	public int Uid
	{
		get { return _uid; }
	}
	public int Tid
	{
		get { return _tid; }
	}
	public int Enchant {
		get{return _enchant;}
	}
	public string Name
	{
		get{return _name;}
	}
	public int SetId
	{
		get{return _setId;}
	}
	public EquipEnum.Place EquipPlace
	{
		get{return _equipPlace;}
	}
	public BoxCollider _collider;

	protected static AfterClickCard _afterClickCard = null;
	protected int   _uid;
	protected int   _tid;	
	protected int   _enchant;
	protected string      _name;
	protected int   _setId;
	protected EquipEnum.Place _equipPlace;

	bool         _isSetItem;

	/// <summary>
	/// Zeroes only the ids; the name, set id and visuals stay as they were, and a zero uid makes
	/// RefreshCard do nothing.
	/// </summary>
	public void ClearUID() {
		_uid = 0;
		_tid = 0;
	}

	public void Show()
	{		
		if (gameObject.activeSelf == false) {
			gameObject.SetActive (true);
		} 
	}

	public void Hide()
	{
		if (gameObject.activeSelf == true) {
			gameObject.SetActive (false);
		} 
	}

	public void RefreshCard()
	{
		// A uid of 0, as after ClearUID, counts as no item.
		if( _uid > 0 )
		{
			UpdateCard(_uid);
		}
	}

	/// <summary>
	/// Reads the owned item by uid and stores its ids, enchant, set id and slot before drawing, so
	/// the getters and later clicks reflect that item. Nothing happens when EquipInven has no
	/// instance.
	/// </summary>
	public void UpdateCard(int uid)
	{
		if( EquipInven.Instance )
		{
			EquipInfo equip = EquipInven.Instance.GetEquipInfo(uid);

			if( equip != null )
			{
				_uid 		= equip.uid;
				_tid 		= equip.equip_item_tid;
				_enchant	= equip.enchant;
				_setId 		= equip.tableData.Set_ID;
				_equipPlace = (EquipEnum.Place)equip.tableData.SlotNumber;

				//장비가 아닌 속성 아이템처리.
				if (_equipPlace != EquipEnum.Place.kAttribute)
				{
					if (_lblItemCount) _lblItemCount.gameObject.SetActive(false);
					//EquipItem 인지 AttributeItem 인지 결정..
					if( _objEquipItem != null && _objAttributeItem != null )
					{
						if( _objEquipItem.activeSelf == false )
							_objEquipItem.SetActive(true);

						if( _objAttributeItem.activeSelf == true )
							_objAttributeItem.SetActive(false);
					}

					if( _lblEnchant != null )
					{
						//강화수치가 있는 경우에는 표시, 0 일때는 텍스트 일다 끔
						if( equip.enchant > 0 )
							_lblEnchant.text = string.Format("+{0}", equip.enchant);
                        else
                            _lblEnchant.text = string.Empty;
					}

					if( equip.tableData != null )
					{
						_name = equip.tableData.name;

						if( _imgIcon != null )
						{
							_imgIcon.spriteName 	= equip.tableData.Icon_Name;
						}			

						// Example: Star 3 gives the sprite name grade_item_03.
						if( _sprBgGrade )
							_sprBgGrade.spriteName = string.Format("grade_item_0{0}", equip.tableData.Star.ToString() );

						if (_sprStarGrade != null && _sprStarGrade.Length > 0)
						{
							// Star sprite i shows when Star is greater than i, so Star 3 lights
							// sprites 0 to 2 and hides any beyond them.
							for (int i = 0; i < _sprStarGrade.Length; i++)
							{
								_sprStarGrade [i].gameObject.SetActive (equip.tableData.Star > i ? true : false);
							}
						}

						// The table is laid out again after star visibility changes.
						if (_starTable != null)
						{
							_starTable.Reposition ();
						}
					}

					if( _sprLock != null )
					{
						_sprLock.gameObject.SetActive(equip.is_lock);
					}

					//적용 장비 상점일때만 세트효과 아이템체크 
					if( this.gameObject.name=="ManageHeroEquipCard(Clone)" )
						CheckEquipSetItem(equip.tableData);
					else
						_sprItemSet.gameObject.SetActive(false);
					
					// The set flag is cleared on every UpdateCard; only the IsSetItem setter turns
					// it on.
					_isSetItem = false;

                    if (_lblEnchantQuality != null)
                    {
                        _lblEnchantQuality.text = EquipEnum.GetRarityStringGrade(equip.equip_rarity);
                        _lblEnchantQuality.gameObject.SetActive(true);
                    }

                } else {
					//EquipItem 인지 AttributeItem 인지 결정..
					if( _objEquipItem != null && _objAttributeItem != null )
					{
						if( _objEquipItem.activeSelf == true )
							_objEquipItem.SetActive(false);
						
						if( _objAttributeItem.activeSelf == false )
							_objAttributeItem.SetActive(true);

						// A tid of 0 is an empty attribute slot; it gets the default icon and back
						// with no count and no stars.
						if (equip.equip_item_tid > 0)
						{
							if(equip.tableData != null)
							{
		                        _name 						= string.Format(EquipEnum.GetAttributeGradeTxtCode(equip.tableData.Star) , equip.tableData.Name);
								_imgIconAttribute.spriteName 	= equip.tableData.Icon_Name;
								_imgIconAttributeBack.spriteName  = EquipItemTableData.AttrIconBackName(equip.tableData.Star);

								if (_lblItemCount)
								{
									// The count shows only for stacks: a count of 3 shows x3, and
									// a count of 1 hides the label.
									if (equip.count > 1)
									{
										_lblItemCount.gameObject.SetActive(true);
										_lblItemCount.text = string.Format("x{0}", equip.count);
									}
									else
									{
										_lblItemCount.gameObject.SetActive(false);
									}
								}
								
								if( _sprBgGrade )
									_sprBgGrade.spriteName 	= string.Format("grade_item_0{0}", equip.tableData.Star.ToString() );
								
								if (_spr_attribute_starGrade != null && _spr_attribute_starGrade.Length > 0)
								{
									for (int i = 0; i < _spr_attribute_starGrade.Length; i++)
									{
										_spr_attribute_starGrade [i].gameObject.SetActive (equip.tableData.Star > i ? true : false);
									}
								}

								if (_starTable != null)
								{
									_starTable.Reposition ();
								}
							}
							else
							{
								// Without table data, the attribute face falls back to the default
								// icon, the grade-0 back and the grade_item_01 background.
								_imgIconAttribute.spriteName 	  = EquipItemTableData.AttrIconDefault;
								_imgIconAttributeBack.spriteName  = EquipItemTableData.AttrIconBackName(0);

								if (_lblItemCount)
								{
									_lblItemCount.gameObject.SetActive (false);
								}

								if( _sprBgGrade )
									_sprBgGrade.spriteName 	= string.Format("grade_item_01");

								if (_spr_attribute_starGrade != null && _spr_attribute_starGrade.Length > 0)
								{
									for (int i = 0; i < _spr_attribute_starGrade.Length; i++)
									{
										_spr_attribute_starGrade [i].gameObject.SetActive (false);
									}
								}
							}
						}
						else
						{
							_imgIconAttribute.spriteName = EquipItemTableData.AttrIconDefault;
							_imgIconAttributeBack.spriteName  = EquipItemTableData.AttrIconBackName(0);

							if (_lblItemCount)
							{
								_lblItemCount.gameObject.SetActive (false);
							}

							if (_spr_attribute_starGrade != null && _spr_attribute_starGrade.Length > 0)
							{
								for (int i = 0; i < _spr_attribute_starGrade.Length; i++)
								{
									_spr_attribute_starGrade [i].gameObject.SetActive (false);
								}
							}
						}
					}

					_isSetItem = false;
				}

				// Every successful update clears the selection highlight, so a selected card loses
				// it on refresh.
				SelectCard (false);
		
			} else {				
				// A uid not found in the inventory hides the card instead of leaving the old data
				// shown.
				Hide();
			}
		}
	}

	/// <summary>
	/// Draws a card from table data alone, with no enchant text, lock or count. It stores only
	/// _name and leaves _uid, _tid and the other fields from the last UpdateCard, so a click
	/// reports that older uid. A tid of 0 or less changes nothing; an unknown tid hides the card.
	/// </summary>
	public void UpdateCardFromTid( int tid )
	{
		if( tid > 0 )
		{
			EquipItemTableData tableData = Table<EquipItemTableData>.GetProperty(tid);

			if( tableData != null )
			{
				if (_lblItemCount) _lblItemCount.gameObject.SetActive(false);
				
				// Here slot number 7 selects the attribute face, whereas UpdateCard compares
				// against EquipEnum.Place.kAttribute.
				if( tableData.SlotNumber != 7 )
				{
					//EquipItem 인지 AttributeItem 인지 결정..
					if( _objEquipItem != null && _objAttributeItem != null )
					{
						if( _objEquipItem.activeSelf == false )
							_objEquipItem.SetActive(true);

						if( _objAttributeItem.activeSelf == true )
							_objAttributeItem.SetActive(false);
					}

					_name 						= tableData.Name;

					if( _lblEnchant != null )					
						_lblEnchant.text			= string.Empty;
					
					if( _imgIcon != null )
					{
						_imgIcon.spriteName 	= tableData.Icon_Name;
					}

					if (_sprLock != null)
					{
						_sprLock.gameObject.SetActive(false);
					}
					
					if( _sprBgGrade )
						_sprBgGrade.spriteName = string.Format("grade_item_0{0}", tableData.Star.ToString());

					if (_sprStarGrade != null && _sprStarGrade.Length > 0)
					{
						for (int i = 0; i < _sprStarGrade.Length; i++)
						{
							_sprStarGrade [i].gameObject.SetActive(tableData.Star > i ? true : false);
						}
					}
					
					//적용 장비 상점일때만 세트효과 아이템체크 
					if (this.gameObject.name == "ManageHeroEquipCard(Clone)")
						CheckEquipSetItem(tableData);
					else
						_sprItemSet.gameObject.SetActive(false);
				}
				else
				{
					//EquipItem 인지 AttributeItem 인지 결정..
					if( _objEquipItem != null && _objAttributeItem != null )
					{
						if( _objEquipItem.activeSelf == true )
							_objEquipItem.SetActive(false);
						
						if( _objAttributeItem.activeSelf == false )
							_objAttributeItem.SetActive(true);

						// An ID of 0 gets the default icon, the grade-0 back and the grade_item_01
						// background; the stars are left as they were.
						if (tableData.ID > 0)
						{
							if (tableData != null)
							{
								_imgIconAttribute.spriteName = tableData.Icon_Name;
								_imgIconAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(tableData.Star);
							}
							else
							{
								_imgIconAttribute.spriteName = EquipItemTableData.AttrIconDefault;
								_imgIconAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
							}

							if (_sprBgGrade)
								_sprBgGrade.spriteName = string.Format("grade_item_0{0}", tableData.Star.ToString());

							if (_spr_attribute_starGrade != null && _spr_attribute_starGrade.Length > 0)
							{
								for (int i = 0; i < _spr_attribute_starGrade.Length; i++)
								{
									_spr_attribute_starGrade[i].gameObject.SetActive(tableData.Star > i ? true : false);
								}
							}
						}
						else
						{
							_imgIconAttribute.spriteName = EquipItemTableData.AttrIconDefault;
							_imgIconAttributeBack.spriteName = EquipItemTableData.AttrIconBackName(0);
							if (_sprBgGrade)
								_sprBgGrade.spriteName = string.Format("grade_item_01");
						}
					}
					
					_isSetItem = false;
				}
				
				// The collider is switched off after this, so a card drawn from a tid takes no
				// clicks until something enables it again.
				SelectCard(false);

                // 스크롤할 때 필요 이상으로 충돌체크는 동작을 막는다.
				GetCollider.enabled = false;
			} else {				
				Hide();
			}		
		}
	}

	/// <summary>
	/// SetActive is called only when the highlight state actually changes; a missing sprite makes
	/// this do nothing.
	/// </summary>
	public void SelectCard(bool isSelect)	
	{
		if (_sprSelected != null && _sprSelected.gameObject.activeSelf != isSelect)
		{
			_sprSelected.gameObject.SetActive(isSelect);
		}
	}

	public void SetItemRarity(EquipEnum.Rarity rarity)
	{
		if (_lblEnchantQuality != null)
		{
			_lblEnchantQuality.text = EquipEnum.GetRarityStringGrade(rarity);
			_lblEnchantQuality.gameObject.SetActive(true);
		}
	}

	/*
	 * 해당장비에 세트효과가 있는지 알려줌
	 * @param aEquipItem 검사할 장비아이템
	 * @return void
	 */
	public void CheckEquipSetItem(EquipItemTableData aEquipItem)
	{
		// Reads per-set item counts for the hero currently selected in HeroManageUI. An item
		// without a set id, or a missing marker sprite, leaves the marker as it was.
		if( _sprItemSet != null && aEquipItem != null && aEquipItem.Set_ID > 0 )
		{
			Dictionary<int,int> setIdsDic = new Dictionary<int, int>();
			setIdsDic = EquipInven.Instance.GetHeroSetItemIds( HeroManageUI.Instance.HeroCriteria.GetSelectHeroInfo().uid );			

			// The marker shows when the selected hero has two or more items of this set. A set
			// id missing from the dictionary counts as none.
			int setCount;
			// Example: counts {12: 2} with Set_ID 12 show the marker, while {12: 1} or no key 12
			// hide it.
			if(setIdsDic!=null && setIdsDic.TryGetValue(aEquipItem.Set_ID, out setCount) && setCount>=2)
				_sprItemSet.gameObject.SetActive( true );
			else
				_sprItemSet.gameObject.SetActive( false );
			
		}
	}

	/// <summary>
	/// Points this card's drag forwarder at the given scroll camera; a null camera or a missing
	/// component leaves it as it was.
	/// </summary>
	public void SetScrollCamera(UIDraggableCamera camera)
	{
		if (camera != null && _dragCamera != null)
		{
			_dragCamera.draggableCamera = camera;
		}
	}

	/// <summary>
	/// Writes the static callback, so the latest call sets it for every card; null is ignored, so
	/// this cannot clear it.
	/// </summary>
	public void SetClickCard(AfterClickCard afterClick)
	{
		if (afterClick != null)
		{
			_afterClickCard = afterClick;
		}
	}

	/// <summary>
	/// Virtual so that subclasses can send the click elsewhere; the callback path does nothing when
	/// no callback is set.
	/// </summary>
	public virtual void OnClickCard()
	{			
		if( _itemCardType == ItemCardType.kUnknown )
		{
			if(ManagementPopupUI.Instance)
			{
				ManagementPopupUI.Instance.ShowItemInfo(_uid);
			}
		}
		else
		{
			if (_afterClickCard != null)
			{
				_afterClickCard(_uid, _itemCardType);
			}
		}
	}

	public bool IsSetItem{
		get{ return _isSetItem;}
		set{ _isSetItem = value; }
	}
}
