/*
 * Fills one shop product tile from a StoreTableData row and keeps two timers on it. Setup stores
 * the row, hides the event widgets, hides the tile for rows that are not sold or fall outside
 * their dates, and otherwise fills the name, bonus, image, price and icons. SetupEventData and
 * SetupCooltimeData read the row that Setup stored, so they must run after it; they add sale,
 * bonus and cooldown state on top. The ExpireTime coroutine counts a cooldown down once a second
 * and publishes the seconds left to ShopUI. The EventShopLimitedCount coroutine lowers an event
 * stock counter that OnEnable restarts and OnClickProduct checks.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class ShopUISlot : MonoBehaviour
{
	/// <summary>
	/// Values passed as CheckPeriod's state. The start values hide the tile until the given day has
	/// passed. The limit values hide it after that day. Each FIRSTTIME value takes the same branch
	/// as its plain counterpart.
	/// </summary>
	private enum PERIODSTATE
	{
		NONE = -1,
		STARTPERIOD = 0,
		LIMITPERIOD = 1,
		FIRSTTIMESTARTPERIOD = 2,
		FIRSTTIMELIMITPERIOD = 3
	}

	public UILabel _labelName;

	public UILabel _limitPeriodLabel;

	public UILabel _labelOpenTypeNote;

	public UILabel _label_ShopUI_Bonus_After;

	public UILabel _label_ShopUI_Bonus_Before;

	public UILabel _label_ShopUI_Price_After;

	public UILabel _label_ShopUI_Price_Before;

	public UILabel _label_ShopUI_Sale_Persent;

	public UILabel _label_ShopUI_Limit_day;

	public UILabel _label_ShopUI_Sub_Name;

	public UILabel _label_ShopUI_Month_Date;

	public UILabel _label_ShopUI_ToolTip_Explain;

	public UISprite _iconPriceType;

	public UISprite _productImage;

	public UISprite _tipButton;

	public UISprite _iconAddImage;

	public UISprite _iconPresent;

	public UISprite _sp_ShopUI_Bonus_Delete;

	public UISprite _sp_ShopUI_Price_Delete;

	public UISprite _sp_ShopUI_Event;

	public UISprite _sp_ShopUI_Sale;

	public UISprite _sp_ShopUI_SubName_Bg;

	public UISprite _sp_ShopUI_Month_Explain_Bg;

	public UISprite _sp_ShopUI_Month_Date_Bg;

	public UISprite _sp_ShopUI_Month_Tooltip;

	public GameObject _obj_product_images_ios_test;

	public StoreTableData _slotData;

	public UIDragCamera _dragCamera;

	public UIAtlas _atlas;

	public UIAtlas _atlas2;

	public UIAtlas _priceTypeAtlas1;

	public UIAtlas _priceTypeAtlas2;

	private bool _isEventStore;

	/// <summary>
	/// True only while EventShopLimitedCount is between its start and its end, so OnEnable knows
	/// whether to restart it.
	/// </summary>
	private bool _isEventShopLimitedCount;

	public UILabel _txtEventStore;

	public UILabel _lblEventStoreCnt;

	private EventStoreTableData _eventStoreData;

	/// <summary>
	/// Held as a float because each tick subtracts a fraction of a purchase. OnClickProduct treats
	/// a negative value as sold out.
	/// </summary>
	private float _eventStoreLimitCnt;

	private DateTime _updateTime;

	/// <summary>
	/// Length of the last cooldown that ExpireTime started. Reset sets it to -1, so the next
	/// cooldown starts from full.
	/// </summary>
	private long _expireTime;

	private int _expireTimeUid;

	private long expireSeconds;

	/// <summary>
	/// Disabling a GameObject stops its coroutines before the flag-clearing line at their end runs.
	/// The flag therefore stays true, and the counter is restarted here by name. When the coroutine
	/// starts, it reassigns the count from the event table.
	/// </summary>
	private void OnEnable()
	{
		if (_isEventStore && _isEventShopLimitedCount)
		{
			if (0f < _eventStoreLimitCnt)
			{
				_eventStoreLimitCnt -= 1f;
			}
			StopCoroutine("EventShopLimitedCount");
			StartCoroutine("EventShopLimitedCount");
		}
	}

	/// <summary>
	/// Returns without changing anything when data or camera is null. A row with SellCheck 0 or 2
	/// is hidden. A present row (SellType 1) is hidden when the CDN info says ui_present is off.
	/// When CheckPeriod hides the tile, the method returns with the rest left unfilled.
	/// </summary>
	public void Setup(StoreTableData data, UIDraggableCamera camera, bool isEventShop)
	{
		if (data == null || camera == null)
		{
			return;
		}
		_slotData = data;
		_dragCamera.draggableCamera = camera;
		_isEventStore = isEventShop;
		InitEventToolUI();
		if (_slotData.SellCheck == 0 || _slotData.SellCheck == 2)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			if (ClientSocket.Instance._cdnInfo != null && _slotData.SellType == 1 && !ClientSocket.Instance._cdnInfo.ui_present)
			{
				base.gameObject.SetActive(false);
				return;
			}
			// Cleared first because CheckPeriod writes the end-date text into this label for a
			// limit period.
			_limitPeriodLabel.text = string.Empty;
			// A period of 0 means no date. CheckPeriod returns true only when it has hidden the
			// tile.
			if (0 < _slotData.StartPeriod && CheckPeriod(_slotData.StartPeriod, 0))
			{
				return;
			}
			if (0 < _slotData.LimitPeriod && CheckPeriod(_slotData.LimitPeriod, 1))
			{
				return;
			}
			if (_labelName != null)
			{
				if (!string.IsNullOrEmpty(_slotData.Name))
				{
					_labelName.text = _slotData.Name;
				}
				else
				{
					_labelName.text = string.Empty;
				}
			}
			if (_label_ShopUI_Sub_Name != null && _sp_ShopUI_SubName_Bg != null)
			{
				// The string "0" marks a row with no sub name, which hides both the label and its
				// background.
				if (_slotData.subName != "0")
				{
					_sp_ShopUI_SubName_Bg.gameObject.SetActive(true);
					_label_ShopUI_Sub_Name.gameObject.SetActive(true);
					_label_ShopUI_Sub_Name.text = _slotData.subName;
				}
				else
				{
					_sp_ShopUI_SubName_Bg.gameObject.SetActive(false);
					_label_ShopUI_Sub_Name.gameObject.SetActive(false);
				}
			}
			if (0 < _slotData.BonusCount)
			{
				_label_ShopUI_Bonus_Before.gameObject.SetActive(true);
				// Baseline position of the bonus label. SetupEventData moves it up to -93 when a
				// second bonus label is shown under it.
				_label_ShopUI_Bonus_Before.gameObject.transform.localPosition = new Vector3(0f, -105f, 0f);
				if (_slotData.Tap == 2)
				{
					_label_ShopUI_Bonus_Before.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Bonus_Label_Gold"), _slotData.BonusCount.ToString("N0"));
				}
				else
				{
					_label_ShopUI_Bonus_Before.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Bonus_Label"), _slotData.BonusCount.ToString("N0"));
				}
			}
			else
			{
				_label_ShopUI_Bonus_Before.gameObject.SetActive(false);
			}
			if (_productImage != null)
			{
				// FolderType 2 selects the second atlas. Every other value, including 0, uses the
				// first.
				if (_slotData.FolderType == 1)
				{
					_productImage.atlas = _atlas;
				}
				else if (_slotData.FolderType == 2)
				{
					_productImage.atlas = _atlas2;
				}
				else
				{
					_productImage.atlas = _atlas;
				}
				_obj_product_images_ios_test.gameObject.SetActive(false);
				_productImage.gameObject.SetActive(true);
				_productImage.spriteName = _slotData.SellItemIcon;
			}
			if (_iconPriceType != null && !string.IsNullOrEmpty(_slotData.PriceItemIcon))
			{
				_iconPriceType.gameObject.SetActive(true);
				// The heart icon is the only price icon taken from the second price atlas.
				if (_slotData.PriceItemIcon == "icon_lobby_heart")
				{
					_iconPriceType.atlas = _priceTypeAtlas2;
					_iconPriceType.spriteName = _slotData.PriceItemIcon;
				}
				else
				{
					_iconPriceType.atlas = _priceTypeAtlas1;
					_iconPriceType.spriteName = _slotData.PriceItemIcon;
				}
			}
			_labelOpenTypeNote.gameObject.SetActive(false);
			if (_label_ShopUI_Price_Before != null)
			{
				_label_ShopUI_Price_Before.gameObject.SetActive(true);
				// A row with a price item and a non-negative count shows the item price; any other
				// row shows CashWon. A count of 0 is resolved through ShopUI's override_datas for
				// this product ID. For example, buy_count 3 against BuyCount 3 shows the full
				// message, and buy_count 1 shows the box text. If no entry matches, the label
				// keeps its earlier text.
				if (0 < _slotData.priceItemID && 0 <= _slotData.priceItemCount)
				{
					if (_slotData.priceItemCount == 0)
					{
						for (int i = 0; i < ShopUI.Instance._prShopUI.override_datas.Length; i++)
						{
							if (ShopUI.Instance._prShopUI.override_datas[i].id == _slotData.ID)
							{
								if (ShopUI.Instance._prShopUI.override_datas[i].buy_count >= _slotData.BuyCount)
								{
									_label_ShopUI_Price_Before.text = InGameMessageTable.GetPropertyFromLanguage("ShopUI_BuyCount_Full");
									break;
								}
								_label_ShopUI_Price_Before.text = InGameMessageTable.GetPropertyFromLanguage("_label_ShopUI_Price_Before_Box");
							}
						}
					}
					else
					{
						_label_ShopUI_Price_Before.text = _slotData.priceItemCount.ToString("N0");
					}
				}
				else
				{
					_label_ShopUI_Price_Before.text = _slotData.CashWon.ToString("N0");
				}
			}
			if (_label_ShopUI_ToolTip_Explain != null)
			{
				_label_ShopUI_ToolTip_Explain.text = _slotData.ToolTip;
			}
			if (_tipButton != null)
			{
				if (0 < _slotData.UseDetailTip)
				{
					_tipButton.gameObject.SetActive(true);
				}
				else
				{
					_tipButton.gameObject.SetActive(false);
				}
			}
			// A null _iconAddImage is skipped.
			if (_iconAddImage != null && _slotData.AddIcon != "0")
			{
				// An AddIcon of "0" means no extra icon. The sprite is disabled rather than its
				// GameObject deactivated.
				_iconAddImage.enabled = true;
				_iconAddImage.spriteName = _slotData.AddIcon;
			}
			else if (_iconAddImage != null)
			{
				_iconAddImage.enabled = false;
			}
		}
	}

	/// <summary>
	/// Starts the count at BuyLimitCount minus the purchases assumed since UpdateTime, at
	/// BuyLimitRate per hour. For example, a rate of 360 is 0.1 per second, so a count of 1000 with
	/// 600 seconds elapsed starts at 940. It then waits a random 1 to 6 seconds, since Next's upper
	/// bound is exclusive, and subtracts that many seconds' worth each time. PadLeft(9) keeps both
	/// numbers at a fixed width.
	/// </summary>
	private IEnumerator EventShopLimitedCount()
	{
		if (_isEventStore)
		{
			_isEventShopLimitedCount = true;
			long timeNow = GameUtil.GetServerTimeToSeconds();
			float buyPerSec = (float)_eventStoreData.BuyLimitRate / 3600f;
			_eventStoreLimitCnt = _eventStoreData.BuyLimitCount;
			int maxCountNum = _eventStoreData.BuyLimitMax;
			string maxCountStr = maxCountNum.ToString("N0").PadLeft(9);
			_eventStoreLimitCnt -= (float)(timeNow - _eventStoreData.UpdateTime) * buyPerSec;
			_lblEventStoreCnt.text = string.Format("({0} / {1})", ((int)_eventStoreLimitCnt).ToString("N0").PadLeft(9), maxCountStr);
			_lblEventStoreCnt.gameObject.SetActive(true);
			System.Random rnd = new System.Random();
			int rndNum = 0;
			// Compares the truncated value, so a remaining 0.9 already ends the loop and shows the
			// expire text.
			while (0 < (int)_eventStoreLimitCnt)
			{
				rndNum = rnd.Next(1, 7);
				yield return new WaitForSeconds(rndNum);
				_eventStoreLimitCnt -= (float)rndNum * buyPerSec;
				_lblEventStoreCnt.text = string.Format("({0} / {1})", ((int)_eventStoreLimitCnt).ToString("N0").PadLeft(9), maxCountStr);
			}
			_lblEventStoreCnt.text = InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Expire");
		}
		_isEventShopLimitedCount = false;
	}

	/// <summary>
	/// Hides every widget that SetupEventData or SetupCooltimeData can show, so a reused tile
	/// starts without the last product's sale or cooldown. Null widgets are skipped.
	/// </summary>
	public void InitEventToolUI()
	{
		if (_label_ShopUI_Price_After != null)
		{
			_label_ShopUI_Price_After.gameObject.SetActive(false);
		}
		if (_sp_ShopUI_Price_Delete != null)
		{
			_sp_ShopUI_Price_Delete.gameObject.SetActive(false);
		}
		if (_label_ShopUI_Bonus_After != null)
		{
			_label_ShopUI_Bonus_After.gameObject.SetActive(false);
		}
		if (_sp_ShopUI_Bonus_Delete != null)
		{
			_sp_ShopUI_Bonus_Delete.gameObject.SetActive(false);
		}
		if (_label_ShopUI_Sale_Persent != null)
		{
			_label_ShopUI_Sale_Persent.gameObject.SetActive(false);
		}
		if (_sp_ShopUI_Sale != null)
		{
			_sp_ShopUI_Sale.gameObject.SetActive(false);
		}
		if (_sp_ShopUI_Event != null)
		{
			_sp_ShopUI_Event.gameObject.SetActive(false);
		}
		if (_label_ShopUI_Limit_day != null)
		{
			_label_ShopUI_Limit_day.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reads period as yyMMdd digits with the century prefixed as 20, taking the end of that day at
	/// 23:59:59 in local time. A value of 1, or 99999999 and above, is not checked and returns
	/// false. A number with fewer than six digits makes Substring throw. Returns true only in the
	/// branches that hide the tile. A state outside the enum changes nothing.
	/// </summary>
	public bool CheckPeriod(int period, int state)
	{
		if (period == 1)
		{
			return false;
		}
		if (period < 99999999)
		{
			DateTime now = DateTime.Now;
			string periodStr = period.ToString();
			string dateStr = string.Format("20{0}-{1}-{2} 23:59:59", periodStr.Substring(0, 2), periodStr.Substring(2, 2), periodStr.Substring(4, 2));
			DateTime endTime2 = DateTime.ParseExact(dateStr, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			switch ((PERIODSTATE)state)
			{
			case PERIODSTATE.STARTPERIOD:
			case PERIODSTATE.FIRSTTIMESTARTPERIOD:
				// The start day itself still counts as before the start, so the tile appears only
				// once that day has ended.
				if (now >= endTime2)
				{
					base.gameObject.SetActive(true);
				}
				else
				{
					base.gameObject.SetActive(false);
					return true;
				}
				break;
			case PERIODSTATE.LIMITPERIOD:
			case PERIODSTATE.FIRSTTIMELIMITPERIOD:
				if (now <= endTime2)
				{
					_limitPeriodLabel.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_limitPeriodLabel2"), endTime2.Month, endTime2.Day);
				}
				else
				{
					base.gameObject.SetActive(false);
					return true;
				}
				break;
			}
		}
		return false;
	}

	/// <summary>
	/// Turns on the event badge. A positive sale_percent shows the sale badge with the percent. A
	/// positive sale_count shows the strike line and both prices.
	/// </summary>
	public void SetupEventData(Normal_Event data)
	{
		if (_sp_ShopUI_Event != null)
		{
			_sp_ShopUI_Event.gameObject.SetActive(true);
		}
		if (0 < data.sale_percent)
		{
			if (_sp_ShopUI_Sale != null)
			{
				_sp_ShopUI_Sale.gameObject.SetActive(true);
			}
			if (_label_ShopUI_Sale_Persent != null)
			{
				_label_ShopUI_Sale_Persent.gameObject.SetActive(true);
				_label_ShopUI_Sale_Persent.text = data.sale_percent + "%";
			}
		}
		if (0 < data.sale_count)
		{
			if (_sp_ShopUI_Sale != null)
			{
				_sp_ShopUI_Sale.gameObject.SetActive(true);
			}
			if (_sp_ShopUI_Price_Delete != null)
			{
				_sp_ShopUI_Price_Delete.gameObject.SetActive(true);
			}
			if (_label_ShopUI_Price_After != null)
			{
				_label_ShopUI_Price_After.gameObject.SetActive(true);
				// Price_Before holds the table price from priceItemCount and Price_After holds
				// sale_count, the price the purchase charges.
				_label_ShopUI_Price_Before.text = _slotData.priceItemCount.ToString();
				_label_ShopUI_Price_After.text = data.sale_count.ToString();
			}
		}
		// The old bonus is struck out only when the table bonus is positive. When the old bonus
		// label is visible, it moves up to make room for the event bonus label below it.
		if (0 < data.bonus_count && 0 <= _slotData.BonusCount)
		{
			if (_sp_ShopUI_Bonus_Delete != null && 0 < _slotData.BonusCount)
			{
				_sp_ShopUI_Bonus_Delete.gameObject.SetActive(true);
			}
			if (_label_ShopUI_Bonus_Before.gameObject.activeSelf)
			{
				_label_ShopUI_Bonus_Before.transform.localPosition = new Vector3(0f, -93f, 0f);
			}
			if (_label_ShopUI_Bonus_After != null)
			{
				_label_ShopUI_Bonus_After.gameObject.SetActive(true);
				_label_ShopUI_Bonus_After.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Bonus_Label"), data.bonus_count.ToString("N0"));
			}
		}
	}

	/// <summary>
	/// Outside an event store, or with a count of zero or more, the product opens in ShopUI. Only a
	/// negative event count, such as -0.3 after the countdown overshoots, shows the sold-out
	/// message.
	/// </summary>
	public void OnClickProduct()
	{
		if (!(ShopUI.Instance != null))
		{
			return;
		}
		if (!_isEventStore || _eventStoreLimitCnt == 0f || 0f < _eventStoreLimitCnt)
		{
			ShopUI.Instance.OnClickProduct(_slotData.ID, false);
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_SoldOut"));
		}
	}

	/// <summary>
	/// A cool_time of zero or less leaves the tile as it is. Otherwise the price and its icon are
	/// hidden while the countdown label runs. Stopping by name first keeps two countdowns from
	/// running on one tile.
	/// </summary>
	public void SetupCooltimeData(int cool_time)
	{
		if (0 < cool_time)
		{
			if (_label_ShopUI_Price_Before != null)
			{
				_label_ShopUI_Price_Before.gameObject.SetActive(false);
			}
			if (_iconPriceType != null)
			{
				_iconPriceType.gameObject.SetActive(false);
			}
			if (_label_ShopUI_Limit_day != null)
			{
				_label_ShopUI_Limit_day.gameObject.SetActive(true);
				StopCoroutine("ExpireTime");
				StartCoroutine("ExpireTime", cool_time);
			}
		}
	}

	/// <summary>
	/// -1 never equals a positive cooldown, so ExpireTime treats the next call as new. Unity also
	/// calls a method with this name in the editor when the component is reset.
	/// </summary>
	public void Reset()
	{
		_expireTime = -1L;
	}

	/// <summary>
	/// A coolTime equal to the stored one is a resume: the remaining time is the stored length
	/// minus the whole seconds elapsed in UTC. For example, 120 resumed 45.7 seconds later gives
	/// 75. Any other value starts a full countdown. Each tick waits one second and subtracts one,
	/// so frame delays are not corrected within a run. The price widgets come back at zero.
	/// </summary>
	private IEnumerator ExpireTime(int coolTime)
	{
		if (0 < coolTime)
		{
			if (coolTime != _expireTime)
			{
				_expireTime = coolTime;
				_updateTime = DateTime.UtcNow;
				expireSeconds = (int)_expireTime;
			}
			else
			{
				TimeSpan diff = DateTime.UtcNow - _updateTime;
				expireSeconds = _expireTime - (long)Math.Floor(diff.TotalSeconds);
			}
			while (0 < expireSeconds)
			{
				if (_slotData.EventType == 3)
				{
					// EventType 3 shows a day-based month package label and skips the ShopUI
					// bookkeeping.
					_label_ShopUI_Month_Date.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUI_MonthPackage_Label"), GameUtil.GetTimeStringByDay((int)expireSeconds));
				}
				else
				{
					_label_ShopUI_Limit_day.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_ShopUI_Limit_day"), GameUtil.GetTimeString((int)expireSeconds));
					// Remove before Add overwrites this product's entry, because Dictionary.Add
					// throws on a key that is already present.
					if (ShopUI.Instance._productRealCoolTime.ContainsKey(_slotData.ID))
					{
						ShopUI.Instance._productRealCoolTime.Remove(_slotData.ID);
					}
					ShopUI.Instance._productRealCoolTime.Add(_slotData.ID, (int)expireSeconds);
				}
				yield return new WaitForSeconds(1f);
				expireSeconds--;
			}
			if (_slotData.EventType == 3)
			{
				_label_ShopUI_Month_Date.gameObject.SetActive(false);
				_sp_ShopUI_Month_Date_Bg.gameObject.SetActive(false);
			}
			else
			{
				_label_ShopUI_Limit_day.gameObject.SetActive(false);
				_label_ShopUI_Price_Before.gameObject.SetActive(true);
			}
			_iconPriceType.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the row's tooltip text in a message box when the tip is pressed.
	/// </summary>
	public void OnPressToolTip()
	{
		MessageBoxUI.Instance.PushMessageBox(_slotData.ToolTip);
	}

	public void OnReleaseToolTip()
	{
	}
}
