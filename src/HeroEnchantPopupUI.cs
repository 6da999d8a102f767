/*
 * Shows the result popup after a hero enchant: it fills a hero card, animates the enchant gauge
 * and stats, and lists the hero's skills with their level change. UpdateInfo is the entry point;
 * it stores the hero's info, restarts the gauge coroutine, rebuilds _skillInfos through
 * SetSkillList and fills the skill slots. The tooltip handlers later read _skillInfos and
 * _imgSkill by slot index, so they depend on UpdateInfo having run first. Show localizes the
 * labels once, and the button handlers either close the enchant screen or reopen it for the same
 * hero.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class HeroEnchantPopupUI : MonoBehaviour 
{
	public UILabel _txtTitle;

	public GameObject _heroCardRoot;
	public GameObject _heroCardPrefab;

	public UISprite _imgEnchantPointGuage;
	public UILabel _txtEnchantStep;
	public UILabel _lblEnchantStep;
	public UILabel _lblEnchantStep2;
	public UILabel _lblEnchantPercent;
	public UILabel _txtAttack;
	public UILabel _lblAttack;
	public UILabel _txtDefense;
	public UILabel _lblDefense;
	public UILabel _txtHP;
	public UILabel _lblHP;

	public UISprite[] _imgSkill;
	public UILabel[] _lblSkill;
	public UILabel[] _lblSkillLv;
	public UILabel _txtSkillUP;

	public UILabel _txtBtnContinue;
	public UILabel _txtBtnClose;
	public UILabel _txtBtnClose2;

	public GameObject _objBtnContinue;
	public GameObject _objBtnClose;

	public GameObject _obj_event;
	public UILabel _label_event_info;

	/// <summary>
	/// Created once on the first valid UpdateInfo and reused afterwards; OnClickContinue reads its
	/// Uid.
	/// </summary>
	ManageHeroCard _heroCard = null;
	HeroInfo _heroInfo = null;

	/// <summary>
	/// Kept so that a new UpdateInfo can stop a running gauge animation before starting another;
	/// otherwise two coroutines would write the same labels.
	/// </summary>
	Coroutine _enchantLevelEffectCoroutine = null;
	/// <summary>
	/// Looked up by name on the first tooltip and cached for later calls.
	/// </summary>
	Camera _mainCamera = null;

	/// <summary>
	/// Makes Show run Localization only on its first call.
	/// </summary>
	bool _isFirstShow = true;

	/// <summary>
	/// One entry per skill slot, built by SetSkillList and overwritten per slot by UpdateInfo;
	/// ShowToolTip reads it by zero-based slot index.
	/// </summary>
	[Header("SkillToolTip")]
	List<ActiveSkillLevelData> _skillInfos = new List<ActiveSkillLevelData>();
	
	void Start()
	{
	}

	private void Localization()
	{
		if (_txtTitle != null)
		{
			_txtTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtTitle");
		}
		if (_txtEnchantStep != null)
		{
			_txtEnchantStep.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtEnchantStep");
		}
		if (_txtAttack != null)
		{
			_txtAttack.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtAttack");
		}
		if (_txtDefense != null)
		{
			_txtDefense.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtDefense");
		}
		if (_txtHP != null)
		{
			_txtHP.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtHP");
		}
		if (_txtSkillUP != null)
		{
			_txtSkillUP.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtSkillUP");
		}
		if (_txtBtnContinue != null)
		{
			_txtBtnContinue.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtBtnContinue");
		}
		// Both close labels get the same text, and neither is set unless both are assigned.
		if (_txtBtnClose != null && _txtBtnClose2 != null)
		{
			_txtBtnClose.text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_txtBtnClose");
			_txtBtnClose2.text = _txtBtnClose.text;
		}
	}

	public void Show()
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		if (this.gameObject.activeSelf == false)
		{
			this.gameObject.SetActive(true);
		}
	}

	public void Hide()
	{
		if (this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
		}
	}

	public void OnClickClose()
	{
		if (ManagementPopupUI.Instance)
		{
			ManagementPopupUI.Instance.HideAll();
		}

		if (ManagementUI.Instance)
		{
			if (ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroEnchantUI)
			{
				ManagementUI.Instance.CloseManageUI();
			}
		}
	}

	/// <summary>
	/// Relies on UpdateInfo having created _heroCard, because it reopens the enchant screen for
	/// that card's uid.
	/// </summary>
	public void OnClickContinue()
	{
		if (ManagementPopupUI.Instance)
		{
			ManagementPopupUI.Instance.HideAll();
		}

		if (ManagementUI.Instance)
		{
			if (ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroEnchantUI)
			{
				HeroEnchantUI.Instance.Setup(_heroCard.Uid,true);
			}
		}
	}

	//UIUpdate
	public void UpdateInfo(int uid,ref Dictionary<int,int> oldSkillList, int beforeEnchantStep, int beforeEnchantPoint)
	{
		// A uid of zero or less, or a null old skill map, leaves the popup unchanged.
		if ((uid > 0)&&(oldSkillList!=null))
		{
			if (_heroCard == null && _heroCardRoot != null &&_heroCardPrefab!=null)
			{
				GameObject newObj = NGUITools.AddChild(_heroCardRoot, _heroCardPrefab);
				_heroCard = newObj.GetComponent<ManageHeroCard>();
				if(_heroCard != null)
				{
					// The card is shown only for display, so its collider is turned off.
					_heroCard.GetCollider.enabled = false;
				}
			}

			if (_heroCard != null)
			{
				_heroCard.UpdateCard(uid);
			}

			_heroInfo = HeroInven.Instance.GetHeroInfo(uid);
			if (_heroInfo != null)
			{

				// At enchant step 5 or higher, only the close button is shown; below that, only
				// the continue button is shown.
				if (_heroInfo.enchant >= 5)
				{
					if (_objBtnClose != null && _objBtnContinue != null)
					{
						_objBtnClose.SetActive(true);
						_objBtnContinue.SetActive(false);
					}
				}
				else
				{
					if (_objBtnClose != null && _objBtnContinue != null)
					{
						_objBtnClose.SetActive(false);
						_objBtnContinue.SetActive(true);
					}
				}

				if(UserInfo.Instance.IsActiveEvent(EventID.kHeroEnchantUp))
				{
					_obj_event.SetActive(true);
					_label_event_info.text 
						= string.Format(InGameMessageTable.GetPropertyFromLanguage("Txt_HeroEnchantUP"), 
						                	UserInfo.Instance._eventList.hero_enchant_up_rate);
				}
				else
				{
					_obj_event.SetActive(false);
				}
				
				if (_enchantLevelEffectCoroutine != null)
				{
					StopCoroutine(_enchantLevelEffectCoroutine);
				}

				// The coroutine gets the step and experience from before the enchant and the
				// values now, so it can animate the gauge from the old state to the new one.
				_enchantLevelEffectCoroutine = StartCoroutine(EnchantLevelEffect(_heroInfo.hero_table_id,_heroInfo.level,beforeEnchantStep,beforeEnchantPoint,_heroInfo.enchant,_heroInfo.enchant_exp));

				SetSkillList();


				// All three slot arrays must have the same length, because each slot index is used
				// in all three.
				if (_imgSkill != null && _lblSkill != null && _lblSkillLv != null
					&& _imgSkill.Length == _lblSkill.Length
					&& _lblSkill.Length == _lblSkillLv.Length)
				{
					// With current skills, each slot shows the new level next to the old one; with
					// none, the else branch falls back to the old skill map.
					if ((_heroInfo.skill_enchant_list != null) && (_heroInfo.skill_enchant_list.Count > 0))
					{
						bool isSkillUp = false;
						int i = 0;
						if ((HeroInven.Instance != null) && (HeroInven.Instance.HeroSkillList != null)
							&& HeroInven.Instance.HeroSkillList.hero_skill_order_list != null
							&& HeroInven.Instance.HeroSkillList.ExistSkillOrderList(_heroInfo.hero_table_id))
						{
							// With a skill order list, slot i shows the skill at order index i +
							// 1, so the slots follow the defined order rather than the
							// dictionary's order.
							SkillOrderList skillOrderInfoList = HeroInven.Instance.HeroSkillList.GetSkillOrderList(_heroInfo.hero_table_id);
							if ((skillOrderInfoList != null) && (skillOrderInfoList.skill_order_info_list.Length > 0))
							{
								for (i = 0; i < skillOrderInfoList.skill_order_info_list.Length; i++)
								{
									SkillOrderInfo aSkillOrderInfo = skillOrderInfoList.GetSkillInfoFromIdx(i + 1);
									if (aSkillOrderInfo != null)
									{
										if ((i < _imgSkill.Length)
											&&(_imgSkill[i] != null)
											&& (_lblSkill[i] != null)
											&& (_lblSkillLv[i] != null))
										{
											ActiveSkillLevelData skillData = ActiveSkillLevelTable.GetPropertySkillData(aSkillOrderInfo.skill_id, _heroInfo.skill_enchant_list[aSkillOrderInfo.skill_id]);
											// Only existing entries are replaced, so the tooltip
											// data for slot i matches the skill shown there.
											if (i < _skillInfos.Count)
											{
												_skillInfos[i] = skillData;
											}

											if (skillData != null)
											{
												ActiveSkillLevelData oldSkillData = null;
												// Each slot is compared against the old level of
												// the same skill id.
												int oldLevel;
												// A skill missing from the old map leaves
												// oldSkillData null, which hides the slot in this
												// branch.
												if (oldSkillList.TryGetValue(aSkillOrderInfo.skill_id, out oldLevel))
												{
													oldSkillData = ActiveSkillLevelTable.GetPropertySkillData(aSkillOrderInfo.skill_id, oldLevel);
												}
												if ((skillData != null) && (oldSkillData != null))
												{
													_imgSkill[i].spriteName = skillData.skillInfoData.SkillIcon;
													_lblSkill[i].text = skillData.skillInfoData.Name;
													// A raised level shows as "old → new"; for example,
													// old level 2 and new level 3 gives "2 → 3" and also
													// turns on the skill-up label.
													if (skillData.SkillLevel > oldSkillData.SkillLevel)
													{
														_lblSkillLv[i].text = string.Format("{0} → {1}", oldSkillData.SkillLevel, skillData.SkillLevel);
														if (!isSkillUp)
														{
															isSkillUp = true;
														}
													}
													else
													{
														// An unchanged level shows the level with the
														// can-level-up message, or "(MAX)" when it equals
														// MaxLevel. Level 1 always gets the message.
														if (skillData.SkillLevel == 1)
														{
															_lblSkillLv[i].text = string.Format("{0}({1})", skillData.SkillLevel, InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_msgCanSkillLevelUp"));
														}
														else
														{
															if (skillData.SkillLevel == skillData.MaxLevel)
															{
																_lblSkillLv[i].text = string.Format("{0} (MAX)", skillData.SkillLevel);
															}
															else
															{
																_lblSkillLv[i].text = string.Format("{0}({1})", skillData.SkillLevel,InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_msgCanSkillLevelUp"));
															}
														}
													}
													_imgSkill[i].gameObject.SetActive(true);
												}
												else
												{
													_imgSkill[i].gameObject.SetActive(false);
												}
											}
											else
											{
												_imgSkill[i].gameObject.SetActive(false);
											}
										}
									}
								}
							}
						}
						else
						{
							// Without an order list, slots follow the enumeration order of
							// skill_enchant_list. Unlike the ordered branch, a skill missing from
							// the old map still shows its current level here.
							foreach (KeyValuePair<int, int> skill in _heroInfo.skill_enchant_list)
							{
									if (i < _imgSkill.Length)
									{
										if ((_imgSkill[i] != null)
											&& (_lblSkill[i] != null)
											&& (_lblSkillLv[i] != null))
										{
											if (skill.Key > 0)
											{
											ActiveSkillLevelData skillData = ActiveSkillLevelTable.GetPropertySkillData(skill.Key, skill.Value);
											if (skillData != null)
											{
												_imgSkill[i].spriteName = skillData.skillInfoData.SkillIcon;
												_lblSkill[i].text = skillData.skillInfoData.Name;
												ActiveSkillLevelData oldSkillData = null;
												int oldLevel;
												if (oldSkillList.TryGetValue(skill.Key, out oldLevel))
												{
													oldSkillData = ActiveSkillLevelTable.GetPropertySkillData(skill.Key, oldLevel);
												}
													if ((oldSkillData != null) && (skillData.SkillLevel > oldSkillData.SkillLevel))
												{
														_lblSkillLv[i].text = string.Format("{0} → {1}", oldSkillData.SkillLevel, skillData.SkillLevel);
													if (!isSkillUp)
													{
														isSkillUp = true;
													}
												}
												else
												{
													if (skillData.SkillLevel == 1)
													{
														_lblSkillLv[i].text = string.Format("{0} ({1})", skillData.SkillLevel, InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_msgCanSkillLevelUp"));
													}
													else
													{
														if (skillData.SkillLevel == skillData.MaxLevel)
														{
														_lblSkillLv[i].text = string.Format("{0} (MAX)", skillData.SkillLevel);
														}
														else
														{
															_lblSkillLv[i].text = string.Format("{0} ({1})", skillData.SkillLevel, InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_msgCanSkillLevelUp"));
													}
												}
												}
												_imgSkill[i].gameObject.SetActive(true);
											}
											else
											{
												_imgSkill[i].gameObject.SetActive(false);
											}
											}
											else
											{
												_imgSkill[i].gameObject.SetActive(false);
											}
											}
									}
									// The index advances even for skipped entries, so each
									// dictionary entry keeps its own slot.
									i++;
							}
						}
						// Slots beyond the last filled index are hidden, so icons from an earlier
						// hero with more skills do not remain.
						if (i < _imgSkill.Length)
						{
							for (i = i; i < _imgSkill.Length; i++)
							{
								_imgSkill[i].gameObject.SetActive(false);
							}
						}
						if (_txtSkillUP != null)
						{
							_txtSkillUP.gameObject.SetActive(isSkillUp);
						}
					}
					else
					{
						// With no current skills, the old skill map is shown instead, and the
						// skill-up label stays hidden.
						if ((oldSkillList != null) && (oldSkillList.Count > 0))
						{
							int i = 0;
							foreach (KeyValuePair<int, int> skill in oldSkillList)
							{
								if (i < _imgSkill.Length)
								{
									if ((_imgSkill[i] != null)
										&& (_lblSkill[i] != null)
										&& (_lblSkillLv[i] != null))
									{
										if (skill.Key > 0)
										{
											ActiveSkillLevelData skillData = ActiveSkillLevelTable.GetPropertySkillData(skill.Key, skill.Value);
										if (skillData != null)
										{
											_imgSkill[i].spriteName = skillData.skillInfoData.SkillIcon;
											_lblSkill[i].text = skillData.skillInfoData.Name;

												if (skillData.SkillLevel == 1)
												{
													_lblSkillLv[i].text = InGameMessageTable.GetPropertyFromLanguage("HeroEnchantPopupUI_msgCanSkillLevelUp");
												}
												else
												{
												if (skillData.SkillLevel == skillData.MaxLevel)
												{
														_lblSkillLv[i].text = string.Format("{0} (MAX)", skillData.SkillLevel);
												}
												else
												{
													// Below max, a level label is written only when the
													// stored level value is 2; otherwise the label keeps
													// its previous text.
													if (skill.Value == 2)
													{
														_lblSkillLv[i].text = string.Format("{0}", skillData.SkillLevel);
													}
												}
												}
											_imgSkill[i].gameObject.SetActive(true);
										}
										else
										{
											_imgSkill[i].gameObject.SetActive(false);
										}
									}
									else
									{
											_imgSkill[i].gameObject.SetActive(false);
									}
								}
								}
								i++;		
							}
							if (i < _imgSkill.Length)
							{
								for (i = i; i < _imgSkill.Length; i++)
								{
									_imgSkill[i].gameObject.SetActive(false);
								}
							}
							if (_txtSkillUP != null)
							{
								_txtSkillUP.gameObject.SetActive(false);
							}
						}
						else
						{
							// With no skills at all, every slot is hidden.
							for(int idx = 0; idx < _imgSkill.Length; idx++)
							{
								if(_imgSkill[idx] != null)
								{
									_imgSkill[idx].gameObject.SetActive(false);
								}
							}
							if (_txtSkillUP != null)
							{
								_txtSkillUP.gameObject.SetActive(false);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The four handlers pass a one-based slot number, which ShowToolTip turns into a zero-based
	/// index.
	/// </summary>
	public void OnClickSkillToolTip1()
	{
		ShowToolTip(1);
	}

	public void OnClickSkillToolTip2()
	{
		ShowToolTip(2);
	}

	public void OnClickSkillToolTip3()
	{
		ShowToolTip(3);
	}

	public void OnClickSkillToolTip4()
	{
		ShowToolTip(4);
	}

	private void ShowToolTip(int skill)
	{
		string coolTimeNotice =
			InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_lblHeroSkillReuseTime");
		string coolTimeNotice1 =
			InGameMessageTable.GetPropertyFromLanguage("HeroManageUI_txtHeroSkillReuseTime");

		if (_mainCamera == null)
		{
			// The tooltip camera is found by its object name among all cameras; if none matches,
			// no tooltip is shown.
			_mainCamera = System.Array.Find<Camera>(Camera.allCameras, delegate(Camera cam)
			{
				return cam.name == "UI Camera2";
			});
		}
		
		if (_heroInfo != null
			&& _mainCamera != null)
		{
			// Converts the one-based slot number to an index into _skillInfos and _imgSkill.
			skill = skill - 1;
			
			if (skill < _skillInfos.Count
				&& _skillInfos[skill] != null
				&& skill < _imgSkill.Length
				&& _imgSkill[skill] != null
				&& CommonUI.Instance != null)
			{
				// The cooldown is scaled by 0.01 before formatting, so a stored 1500 shows as 15.
				// The tooltip is placed at the screen position of that slot's icon.
				CommonUI.Instance.ToolTip(
					_skillInfos[skill].skillInfoData.Name,
					_skillInfos[skill].optionDesc + "\n\n" + coolTimeNotice1 + "  " + string.Format(coolTimeNotice,_skillInfos[skill].CoolTime_Calcul*0.01),
					_mainCamera.name,
					_mainCamera.WorldToScreenPoint(_imgSkill[skill].transform.position)
				);
			}
		}
	}

	private void SetSkillList()
	{
		// An empty skill list leaves the previous entries in place, so tooltips keep the data from
		// the last hero that had skills.
		if (0 < _heroInfo.skill_enchant_list.Count)
		{
			_skillInfos.Clear();

			foreach (KeyValuePair<int, int> skill in _heroInfo.skill_enchant_list)
			{
				_skillInfos.Add(
					ActiveSkillLevelTable.GetPropertySkillData(skill.Key, skill.Value));
			}
		}
	}

	/// <summary>
	/// Animates the gauge step by step from the old step and experience up to the new ones. A
	/// temporary HeroInfo carries the shown step, so its Attack, Defense and HP show the stats for
	/// each step as it is reached.
	/// </summary>
	IEnumerator EnchantLevelEffect(int heroTID,int heroLevel,int beforeEnchantStep,int beforeEnchantExp,int nowEnchantStep ,int nowEnchantExp)
	{
		if (_lblEnchantPercent != null && _imgEnchantPointGuage != null)
		{
			float deltaTime = 0f;
			float realViewPercent = 0f;
			float realViewExp = 0f;
			int startViewExp = beforeEnchantExp;
			int endViewExp = 0;
			HeroInfo aHero = new HeroInfo();
			aHero.hero_table_id = heroTID;
			aHero.level = heroLevel;
			aHero.enchant = beforeEnchantStep;

			// Each pass handles one enchant step: it shows that step's stats, fills the gauge,
			// then moves to the next step.
			while (beforeEnchantStep <= nowEnchantStep)
			{
				_lblEnchantStep2.text = string.Format("+{0}",beforeEnchantStep);
				_lblEnchantPercent.text = string.Format("{0}%",(int)(realViewPercent*100f));
				_imgEnchantPointGuage.fillAmount = realViewPercent;

				_lblEnchantStep.text = string.Format("+{0}",aHero.enchant);
				_lblAttack.text = aHero.Attack.ToString("N0");
				_lblDefense.text = aHero.Defense.ToString("N0");
				_lblHP.text = aHero.HP.ToString("N0");

				// Looks up the experience needed for this step, matched by the hero's grade and
				// the step number.
				HeroEnchantLevelInfoTableData beforeEnchantData 
					= Table<HeroEnchantLevelInfoTableData>.TableList.Find((HeroEnchantLevelInfoTableData data)=>
					                                                      {
					if(data.HeroGrade ==aHero.tableData.Grade && data.EnchantStep == beforeEnchantStep)
						return true;
					return false;
				});

				if(beforeEnchantData!=null)
				{
					// Intermediate steps fill to their full required experience, and the final
					// step stops at the hero's current experience.
					if (beforeEnchantStep == nowEnchantStep)
					{
						endViewExp = nowEnchantExp;
					}
					else
					{
						endViewExp = beforeEnchantData.EnchantNeedEXP;
					}

					while (realViewExp < endViewExp)
					{
						// Mathf.Lerp clamps its factor to 1, and the factor grows by twice the
						// frame time, so each fill takes about half a second. For example, going
						// from 30 to 100 with 100 needed moves the gauge from 0.3 to 1.0.
						realViewExp = Mathf.Lerp(startViewExp, endViewExp, deltaTime);
						realViewPercent = realViewExp / beforeEnchantData.EnchantNeedEXP;
						_lblEnchantPercent.text = string.Format("{0}%", (int)(realViewPercent * 100f));
						_imgEnchantPointGuage.fillAmount = realViewPercent;
						deltaTime += Time.deltaTime * 2f;
						yield return new WaitForEndOfFrame();
					}

					aHero.enchant = ++beforeEnchantStep;

					// Reaching step 5 with a full gauge shows "(MAX)" and the final stats, then
					// ends the animation.
					if ((beforeEnchantStep == 5) && (endViewExp >= beforeEnchantData.EnchantNeedEXP))
					{
						_lblEnchantStep2.text = string.Format("+{0}", aHero.enchant);
						_lblEnchantPercent.text = "(MAX)";
						_imgEnchantPointGuage.fillAmount = 1f;
						_lblEnchantStep.text = string.Format("+{0}", aHero.enchant);
						_lblAttack.text = aHero.Attack.ToString("N0");
						_lblDefense.text = aHero.Defense.ToString("N0");
						_lblHP.text = aHero.HP.ToString("N0");
						break;
					}

					// Later steps start their fill from zero experience.
					deltaTime = 0;
					realViewExp = 0;
					realViewPercent = 0;
					startViewExp = 0;
					endViewExp = 0;
				}
			}
		}
		yield break;
	}
}
