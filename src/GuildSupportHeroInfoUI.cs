/*
 * Shows the detail popup for one guild support hero. Setup takes a Dispatch_Hero record and a
 * remaining-time value, looks up the hero and each equipped item in the static tables, and fills
 * in icons, stars, enchant labels, an attribute badge and a set-bonus mark. When the record is
 * unusable, Setup reports it to GuildSupportUI.Instance through ClientError instead of drawing it.
 * The remaining time counts down in a coroutine started by name, which StartUpdateRemainTime
 * restarts on each Setup. The discard button opens a MessageBoxUI confirmation whose callback,
 * OnClickDiscardConfirm, sends the stored record through GuildSupportUI and closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region UI
// 용병 상세
// UI/Guild/GuildSupportUI.prefab
public class GuildSupportHeroInfoUI : MonoBehaviour
{
	/// <summary>
	/// Singleton set in Awake; other code reaches the popup through it, and any second instance
	/// destroys itself.
	/// </summary>
	public static GuildSupportHeroInfoUI Instance;

	public GameObject		_uiObj;
	public UISprite			_imgHeroIcon;		// Hero Icon Sprite
	public UISprite			_sprHeroTrans;		// Hero Trans Sprite
	public UILabel			_lblHeroEnchant;	// Hero Enchant Text
	public UILabel			_lblHeroName;		// Hero Name Text
	public UITable			_tblHeroGrade;		// Grade line
	public UISprite[]		_sprHeroStars;		// Grade star
	public UISprite			_imgAttribute;		// Attribute Icon
	public UISprite			_imgAttributeBack;	// Attribute Grade
	public UILabel			_lblHeroLevel;		// Hero Lv Text
	public UISprite			_imgWeapon;			// Weapon Icon
	public UISprite			_sprWeaponEnchant;	// Weapon Enchant Icon
	public UILabel			_lblWeaponGrade;	// Weapon Grade Text
	public UILabel			_lblWeaponEnchant;	// Weapon Enchant Text
	public UISprite			_imgArmor;			// Armor Icon
	public UISprite			_sprArmorEnchant;	// Armor Enchant Icon
	public UILabel			_lblArmorGrade;		// Armor Grade Text
	public UILabel			_lblArmorEnchant;	// Armor Enchant Text
	public UISprite			_imgAccessory;		// Accessry Icon
	public UISprite			_sprAccessoryEnchant;// Accessry Enchant Icon
	public UILabel			_lblAccessoryGrade;	// Accessry Grade Text
	public UILabel			_lblAccessoryEnchant;// Accessry Enchant Text
	public UILabel			_lblRemainTime;		// remain time Text

	public UILabel			_txtTitle;
	public UILabel			_txtEquipItem;
	public UILabel			_txtRemainTime;
	public UILabel			_txtBtnConfirm;
	public UILabel			_txtBtnConfirm2;
	public UILabel			_txtBtnDiscard;
	/// <summary>
	/// Exactly two entries are expected; Setup shows one and hides the other, and skips the swap if
	/// the length differs or either entry is null.
	/// </summary>
	public GameObject[]		_objSelectBtns;		// [0] : id=1 / [1] : id=2
	public UISprite			_sprSetItem;		// 세트 아이템 아이콘

	/// <summary>
	/// Record from the last successful Setup, cleared at the start of each Setup; the discard
	/// confirmation sends it, so it must still be set while the popup is open.
	/// </summary>
	private S2C_Guild_Support_Info.Dispatch_Hero	_info;

	/// <summary>
	/// Seconds left as handed to StartUpdateRemainTime; the coroutine subtracts whole elapsed
	/// seconds from it.
	/// </summary>
	private long	_svrRemainTime;
	/// <summary>
	/// UTC moment the countdown coroutine began, the base for measuring elapsed time.
	/// </summary>
	private DateTime _startRemainTime ;

	private void Awake()
	{
		// Keeps the first instance; a later duplicate destroys its own GameObject before touching
		// Instance.
		if (Instance)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		// Deactivating the object here defers Start, and with it Localization, until the first
		// Show.
		Hide();
	}

	private void Start()
	{
		// Runs once, on the first enable, so the inner panel is switched on only after the popup
		// is first shown.
		_uiObj.SetActive(true);
	
		Localization();
	}

	// 다국어 설정
	private void Localization()
	{
		// Each lookup below overwrites a label only when the key yields text, so the prefab's own
		// text stays when a key is missing.
		string	strTxt = string.Empty;

		strTxt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportHeroInfo_Title");
		if (_txtTitle != null && !string.IsNullOrEmpty(strTxt))
			_txtTitle.text = strTxt;
		strTxt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportHeroInfo_EquipItem");
		if (_txtEquipItem != null && !string.IsNullOrEmpty(strTxt))
			_txtEquipItem.text = strTxt;
		strTxt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportHeroInfo_RemainTime");
		if (_txtRemainTime != null && !string.IsNullOrEmpty(strTxt))
			_txtRemainTime.text = strTxt;
		strTxt = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildSupportHeroInfo_BtnConfirm");
		// Both confirm labels share one key and are set only when both exist.
		if (_txtBtnConfirm != null && _txtBtnConfirm2 != null && !string.IsNullOrEmpty(strTxt))
			_txtBtnConfirm.text = _txtBtnConfirm2.text = strTxt;
		strTxt = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildSupport_BtnDiscard");
		if (_txtBtnDiscard != null && !string.IsNullOrEmpty(strTxt))
			_txtBtnDiscard.text = strTxt;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Setup(S2C_Guild_Support_Info.Dispatch_Hero info, long time)
	{
		// Clearing _info first means a failed Setup leaves nothing for the discard confirmation to
		// send, and stopping the coroutine ends the previous hero's timer.
		_info = null;
		// Stopping by name only affects coroutines started with that same name, which matches the
		// string-based StartCoroutine used for the countdown.
		StopCoroutine("UpdateRemainTime");

		if (info != null)
		{
			_info = info;
			Show();

			// Hero Icon
			if (info.hero_tid > 0)
			{
				HeroTableData heroData = Table<HeroTableData>.GetProperty(info.hero_tid);
				if (heroData != null)
				{
					if (_imgHeroIcon != null)
						_imgHeroIcon.spriteName = heroData.IconID;
					if (_sprHeroTrans != null)
						_sprHeroTrans.gameObject.SetActive(info.trans > 0);

					if (_lblHeroEnchant != null && info.enchant > 0)
						_lblHeroEnchant.text = string.Format("+{0}", info.enchant);
					else
						_lblHeroEnchant.text = string.Empty;

					if (_lblHeroName != null)
						_lblHeroName.text = string.Format("{0} [c]{1}[/c]", heroData.Title, heroData.Name);

					if (_tblHeroGrade != null && _sprHeroStars != null)
					{
						for (int i = 0; i < _sprHeroStars.Length; ++i)
						{
							if (_sprHeroStars[i] != null)
							{
								// A star is enabled when its index is below the hero's table
								// Grade; for example, Grade 3 with five stars shows stars 0–2 and
								// hides 3–4.
								if (i < heroData.Grade)
									_sprHeroStars[i].gameObject.SetActive(true);
								else
									_sprHeroStars[i].gameObject.SetActive(false);
							}
						}
						
						// Asks the UITable to lay out its children again, since star visibility
						// changed.
						_tblHeroGrade.repositionNow = true;
					}
					
					if (_lblHeroLevel != null)
						_lblHeroLevel.text = string.Format("Lv {0}", info.level);

					// Both attribute sprites are hidden first. The first item in enumeration order
					// whose table row has an AttributeID above zero supplies the icon and its
					// background; with no such item, both stay hidden.
					if (_imgAttribute != null && _imgAttributeBack != null)
					{
						_imgAttribute.gameObject.SetActive(false);
						_imgAttributeBack.gameObject.SetActive(false);

						if (info.items != null && info.items.Count > 0)
						{
							foreach(var item in info.items)
							{
								ItemTableData itemData = Table<ItemTableData>.GetProperty(item.Key);
								if (itemData != null && itemData.AttributeID > 0)
								{
									_imgAttribute.gameObject.SetActive(true);
									_imgAttributeBack.gameObject.SetActive(true);
									_imgAttribute.spriteName = itemData.IconID;
									_imgAttributeBack.spriteName = itemData.IconBackID;
									break;
								}
							}
						}
					}
				}
				else
				{
					// A missing hero table row stops Setup here, after Show, so the header is
					// partly drawn and items, timer and buttons keep their previous state.
					if (GuildSupportUI.Instance != null)
						GuildSupportUI.Instance.ClientError(24);

					return;
				}
			}
			else
			{
				// A hero_tid of zero or less is reported with its own code and also stops Setup.
				if (GuildSupportUI.Instance != null)
					GuildSupportUI.Instance.ClientError(23);

				return;
			}

			// Item Icon
			bool isSetItem = false;
			// items maps item table IDs (Key) to enchant levels (Value).
			if (info.items != null && info.items.Count > 0)
			{
				// 세트아이템 id, 세트아이템 갯수, 세트아이템 착용 수
				int[,] setItemInfo = new int[3,3];

				// Each row of setItemInfo holds a set ID, the pieces that set needs and the pieces
				// worn, so at most three different sets are tracked. Item display and set counting
				// run only when all three equipment sprites exist, and each is hidden first so a
				// slot without an item stays empty.
				if (_imgWeapon != null && _imgArmor != null && _imgAccessory != null)
				{
					_imgWeapon.gameObject.SetActive(false);
					_imgArmor.gameObject.SetActive(false);
					_imgAccessory.gameObject.SetActive(false);

					foreach(var item in info.items)
					{
						ItemTableData itemData = Table<ItemTableData>.GetProperty(item.Key);
						if (itemData != null)
						{
							// If two items share a type, the later one in enumeration order takes
							// the slot.
							if (itemData.ItemType == ItemTypeEnum.kWeapon)
							{
								_imgWeapon.gameObject.SetActive(true);
								_imgWeapon.spriteName = itemData.IconID;

								if (_sprWeaponEnchant != null && _lblWeaponEnchant != null)
								{
									// A Value of 0 still shows the enchant-grade sprite but no
									// "+0" text; a negative Value or no ItemInven hides both.
									if (item.Value >= 0 && ItemInven.Instance != null)
									{
										_sprWeaponEnchant.gameObject.SetActive(true);
										_sprWeaponEnchant.spriteName = ItemInven.Instance.EnchantGradeSpriteName(item.Value);
										if (item.Value > 0)
										{
											_lblWeaponEnchant.gameObject.SetActive(true);
											_lblWeaponEnchant.text = string.Format("+{0}", item.Value);
										}
										else
										{
											_lblWeaponEnchant.gameObject.SetActive(false);
										}
									}
									else
									{
										_sprWeaponEnchant.gameObject.SetActive(false);
										_lblWeaponEnchant.gameObject.SetActive(false);
									}
								}

								if (_lblWeaponGrade != null)
								{
									_lblWeaponGrade.text = itemData.Grade.ToString();
								}
							}
							if (itemData.ItemType == ItemTypeEnum.kArmor)
							{
								_imgArmor.gameObject.SetActive(true);
								_imgArmor.spriteName = itemData.IconID;

								if (_sprArmorEnchant != null && _lblArmorEnchant != null)
								{
									if (item.Value >= 0 && ItemInven.Instance != null)
									{
										_sprArmorEnchant.gameObject.SetActive(true);
										_sprArmorEnchant.spriteName = ItemInven.Instance.EnchantGradeSpriteName(item.Value);
										if (item.Value > 0)
										{
											_lblArmorEnchant.gameObject.SetActive(true);
											_lblArmorEnchant.text = string.Format("+{0}", item.Value);
										}
										else
										{
											_lblArmorEnchant.gameObject.SetActive(false);
										}
									}
									else
									{
										_sprArmorEnchant.gameObject.SetActive(false);
										_lblArmorEnchant.gameObject.SetActive(false);
									}
								}

								if (_lblArmorGrade != null)
								{
									_lblArmorGrade.text = itemData.Grade.ToString();
								}
							}
							if (itemData.ItemType == ItemTypeEnum.kAccessory)
							{
								_imgAccessory.gameObject.SetActive(true);
								_imgAccessory.spriteName = itemData.IconID;

								if (_sprAccessoryEnchant != null && _lblAccessoryEnchant != null)
								{
									if (item.Value >= 0 && ItemInven.Instance != null)
									{
										_sprAccessoryEnchant.gameObject.SetActive(true);
										_sprAccessoryEnchant.spriteName = ItemInven.Instance.EnchantGradeSpriteName(item.Value);
										if (item.Value > 0)
										{
											_lblAccessoryEnchant.gameObject.SetActive(true);
											_lblAccessoryEnchant.text = string.Format("+{0}", item.Value);
										}
										else
										{
											_lblAccessoryEnchant.gameObject.SetActive(false);
										}
									}
									else
									{
										_sprAccessoryEnchant.gameObject.SetActive(false);
										_lblAccessoryEnchant.gameObject.SetActive(false);
									}
								}

								if (_lblAccessoryGrade != null)
								{
									_lblAccessoryGrade.text = itemData.Grade.ToString();
								}
							}
							
							// 세트아이템 착용 수 업데이트
							for (int i = 0; i < setItemInfo.GetLength(0); ++i)
							{
								// Every item with a table row is counted, whatever its type. Rows
								// are scanned in order: a row with the same SetID gains one worn
								// piece, and the first row whose ID is not above zero is claimed
								// for this set. For example, two items with SetID 5 and SetCount 2
								// make row 0 {5, 2, 1} and then {5, 2, 2}.
								if (setItemInfo[i, 0] > 0)
								{
									if (setItemInfo[i, 0] == itemData.SetID)
									{
										setItemInfo[i, 2] += 1;
										break;
									}
								}
								else
								{
									setItemInfo[i, 0] = itemData.SetID;
									setItemInfo[i, 1] = itemData.SetCount;
									setItemInfo[i, 2] = 1;
									break;
								}
							}
						}
					}
				}
					
				// 세트아이템 발동 체크
				for (int i = 0; i < setItemInfo.GetLength(0); ++i)
				{
					// A set is active once its worn pieces reach its needed count, so the {5, 2,
					// 2} row sets isSetItem; one active set is enough, and rows with ID 0 are
					// ignored.
					if (setItemInfo[i, 0] > 0 && setItemInfo[i, 1] <= setItemInfo[i, 2])
					{
						isSetItem = true;
					}					
				}
			}
			else
			{
				// With no items, each equipment sprite that exists is hidden, and isSetItem stays
				// false.
				if (_imgWeapon != null)
					_imgWeapon.gameObject.SetActive(false);
				if (_imgArmor != null)
					_imgArmor.gameObject.SetActive(false);
				if (_imgAccessory != null)
					_imgAccessory.gameObject.SetActive(false);
			}

			if (_sprSetItem != null)
				_sprSetItem.gameObject.SetActive(isSetItem);
					
			if (_lblRemainTime != null)
			{
				// The countdown starts only when the label exists, since it has nowhere else to
				// draw.
				StartUpdateRemainTime(time);
			}

			// 용병 파견(파견 성공, 영웅 정산) 직후에는 해당 용병파견 확인처리 버튼 노출
			if (_objSelectBtns != null && _objSelectBtns.Length == 2 && _objSelectBtns[0] != null && _objSelectBtns[1] != null)
			{
				// The second button shows only when the record has a dispatch member uid and
				// isSupportMine is set; every other case shows the first button.
				if (!string.IsNullOrEmpty(info.dispatch_member_uid) && info.isSupportMine)
				{
					_objSelectBtns[0].SetActive(false);
					_objSelectBtns[1].SetActive(true);
				}
				else
				{
					_objSelectBtns[0].SetActive(true);
					_objSelectBtns[1].SetActive(false);
				}
			}
		}
		else
		{
			// With null info the popup is not shown, an error is reported, and _info stays null.
			if (GuildSupportUI.Instance != null)
				GuildSupportUI.Instance.ClientError(22);
		}
	}

	private void StartUpdateRemainTime(long time)
	{
		if (_lblRemainTime != null)
		{
			StopCoroutine("UpdateRemainTime");

			// A zero or negative time shows the expired text at once, or "-" when the key has no
			// text, and starts no coroutine.
			if (time <= 0)
			{
				_svrRemainTime = 0;
				string expiredStr = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildSupport_Expired");
				if (_lblRemainTime != null)
				{
                    if (!string.IsNullOrEmpty(expiredStr))
						_lblRemainTime.text = expiredStr;
                    else
						_lblRemainTime.text = "-";
				}
			}
			else
			{
				_svrRemainTime = time;

				StartCoroutine("UpdateRemainTime");
			}
		}
	}

	private IEnumerator UpdateRemainTime()
	{
		if (_lblRemainTime != null)
		{
			if (0 < _svrRemainTime)
			{
				// Elapsed time is measured against the UTC clock rather than by adding up the
				// waits, so late frames do not make the display drift.
				_startRemainTime = DateTime.UtcNow;
				long	remainTime = 0;
				do
				{
					TimeSpan diff = DateTime.UtcNow - _startRemainTime;

					// Example: 90 seconds with 2.7 s elapsed floors to 2 and shows 88.
					remainTime = _svrRemainTime - (long)System.Math.Floor (diff.TotalSeconds);
	
					_lblRemainTime.text = GameUtil.GetTimeString((int)remainTime);
					// The loop test runs after the wait, so a final 0 or negative value stays on
					// the label for one second before the expired text replaces it.
					yield return new WaitForSeconds(1f);
				}while (0 < remainTime);
			}

			// Also reached directly when _svrRemainTime is not positive.
			string expiredStr = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildSupport_Expired");
			if (_lblRemainTime != null)
			{
                if (!string.IsNullOrEmpty(expiredStr))
					_lblRemainTime.text = expiredStr;
                else
					_lblRemainTime.text = "-";
			}
		}

		yield break;
	}

	public void OnClickClose()
	{
		Hide();
	}

	// 용병 파견취소
	public void OnClickDiscard()
	{
		if (MessageBoxUI.Instance != null)
		{
			string msg = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildSupport_DiscardConfirm");
			string yesBtnStr = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildSupport_BtnDiscardConfirm");
			// The confirmation is pushed only if both message keys resolve; otherwise the click
			// does nothing.
			if (!string.IsNullOrEmpty(msg)
			    && !string.IsNullOrEmpty(yesBtnStr))
			{
				// MessageBoxUI receives this GameObject and a method name, so its confirm button
				// reaches OnClickDiscardConfirm by that string, and renaming the method breaks the
				// link.
				MessageBoxUI.Instance.PushMessageBox(msg, gameObject, "OnClickDiscardConfirm", yesBtnStr);
			}
		}
	}

	// 용병 파견취소 확인
	public void OnClickDiscardConfirm()
	{
		// Sends the record kept by the last Setup; the popup closes whether or not anything was
		// sent.
		if (GuildSupportUI.Instance != null && _info != null)
		{
			GuildSupportUI.Instance.Send_C2S_Guild_Support_Dispatch(_info);
		}

		Hide();
	}
}
#endregion
