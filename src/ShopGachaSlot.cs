/*
 * Fills one gacha card from a GachaInfoTableData row and tracks its free-summon state. Init looks
 * up one or two store products and sets their buttons and costs, using an event sale price from
 * ShopUI's shop data when one matches. Special (type 0) rows then show a season date range; other
 * rows get one of three states: a running countdown, a free offer or a paid button. The countdown
 * coroutine writes the remaining seconds into ShopUI._productRealCoolTime and asks ShopUI to send
 * shop info when it reaches zero. The buttons pass their product and a free flag to
 * ShopUI.OnClickProduct.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;

public class ShopGachaSlot : MonoBehaviour
{
	public UISprite					titleBG;
	public UILabel					_lblTitle;
	public DownloadSprite			_mainImg;

	public UISprite[]				_spr_button;
	public UILabel[]				_lbl_summonBtn;
	public UISprite[]				_spr_cost;
	public UILabel[]				_lbl_cost;
	public GameObject[]				_obj_Event;

	public UILabel[]				_lbl_summonFree;

	public UILabel					_lbl_Date;

	public GameObject				_obj_FreeSummon;

	public UILabel					_txt_FreeSummon;
	public UIProgressBar			_bar_FreeSummon;
	public UILabel					_lbl_FreeSummon;

	GachaInfoTableData				_data;

	/// <summary>
	/// Products behind button 0 and button 1; slot 1 is set only when the row has more than one
	/// button.
	/// </summary>
	public StoreBaseTableData[] 	storeData = new StoreBaseTableData[2];

	/// <summary>
	/// Product that can be summoned free, chosen by Free_ResetTimeView: 1 picks button 0, 2 picks
	/// button 1, and any other value leaves it null.
	/// </summary>
	public StoreBaseTableData		freeData;
	/// <summary>
	/// Read by ShopGachaPanelUI to decide whether to show its free alarm.
	/// </summary>
	bool 							_isFree = false;
	public bool IsFree {
		get {
			return _isFree;
		}
	}
	/// <summary>
	/// Set by the first SetupCooltimeData and not cleared elsewhere on this card, so every later
	/// SetupOverrideData shows the paid state.
	/// </summary>
	bool							_isCoolTime = false;			

	public void Init(GachaInfoTableData _data)
	{
		this._data = _data;
		SetImage();

		_txt_FreeSummon.text = InGameMessageTable.GetPropertyFromLanguage("Txt_ShopGacha_FreeSummon");

		storeData[0] = Table<StoreAOSTableData>.GetProperty(_data.StoreID1);
		_lblTitle.text = _data.GachaTitle;
		_lbl_summonBtn[0].gameObject.SetActive(true);
		_spr_cost[0].gameObject.SetActive(true);
		_lbl_cost[0].gameObject.SetActive(true);

		_lbl_summonFree[0].gameObject.SetActive(false);
		_lbl_summonFree[0].text = InGameMessageTable.GetPropertyFromLanguage("ShopUI_FreeSummons_use");

		_lbl_summonBtn[0].text = _data.ButtonText1;
		// The cost icon is the icon of the item in Sell_Item_ID, and the price text is
		// Sell_Item_Count.
		ItemTableData itemtable = Table<ItemTableData>.GetProperty(storeData[0].Sell_Item_ID);
		_spr_cost[0].spriteName = itemtable.IconID;
		
		_lbl_cost[0].text = storeData[0].Sell_Item_Count.ToString();
		// Centred spot for a lone button; it moves to x = -125 when a second button is shown.
		_spr_button[0].transform.localPosition = Vector3.up * -145f;
		if(ShopUI.Instance._prShopUI != null && ShopUI.Instance._prShopUI.normal_event != null && ShopUI.Instance._prShopUI.normal_event.Length > 0)
		{
			// A normal_event entry with the same product id shows the event marker and puts its
			// sale_count in place of the cost.
			if(Array.Exists<Normal_Event>(ShopUI.Instance._prShopUI.normal_event, val => val.id.Equals(storeData[0].id)))
			{
				_obj_Event[0].SetActive(true);
				_lbl_cost[0].text = Array.Find<Normal_Event>(ShopUI.Instance._prShopUI.normal_event, val => val.id.Equals(storeData[0].id)).sale_count.ToString();
			}
			else
			{
				_obj_Event[0].SetActive(false);
			}
		}
		else
		{
			_obj_Event[0].SetActive(false);
		}

		if(_data.ButtonSlotCount > 1)
		{
			storeData[1] = Table<StoreAOSTableData>.GetProperty(_data.StoreID2);
			_lbl_summonBtn[1].gameObject.SetActive(true);
			_spr_cost[1].gameObject.SetActive(true);
			_lbl_cost[1].gameObject.SetActive(true);

			_lbl_summonFree[1].gameObject.SetActive(false);
			_lbl_summonFree[1].text = InGameMessageTable.GetPropertyFromLanguage("ShopUI_FreeSummons_use");

			_lbl_summonBtn[1].text = _data.ButtonText2;
			itemtable = Table<ItemTableData>.GetProperty(storeData[1].Sell_Item_ID);
			_spr_cost[1].spriteName = itemtable.IconID;

			_lbl_cost[1].text = storeData[1].Sell_Item_Count.ToString();
			if(ShopUI.Instance._prShopUI != null && ShopUI.Instance._prShopUI.normal_event != null && ShopUI.Instance._prShopUI.normal_event.Length > 0)
			{
				if(Array.Exists<Normal_Event>(ShopUI.Instance._prShopUI.normal_event, val => val.id.Equals(storeData[1].id)))
				{
					_obj_Event[1].SetActive(true);
					_lbl_cost[1].text = Array.Find<Normal_Event>(ShopUI.Instance._prShopUI.normal_event, val => val.id.Equals(storeData[1].id)).sale_count.ToString();
				}
				else
				{
					_obj_Event[1].SetActive(false);
				}
			}
			else
			{
				_obj_Event[1].SetActive(false);
			}
			
			_spr_button[0].transform.localPosition = new Vector3(-125f, -145f, 0f);
			_spr_button[1].gameObject.SetActive(true);
		}
		else
		{
			_spr_button[1].gameObject.SetActive(false);
		}
		
		if(_data.GachaType == 0)
		{
			_obj_FreeSummon.gameObject.SetActive(false);
			titleBG.spriteName = "title_rribon_rd";
			// Season dates are numbers read as yyyyMMdd digits, and times are second counts. Only
			// the Hours part of a time is shown: 37800 seconds show 10, and whole days in values
			// over 86400 are dropped.
			DateTime eventStart = DateTime.ParseExact(_data.SeasonStartDate.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
			TimeSpan startTimeSpan = TimeSpan.FromSeconds(_data.SeasonStartTime);
			DateTime eventEnd = DateTime.ParseExact(_data.SeasonEndDate.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
			TimeSpan endTimeSpan = TimeSpan.FromSeconds(_data.SeasonEndTime);

			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append(InGameMessageTable.GetPropertyFromLanguage("ShopGacha_EventTime"));
			builder.Append(string.Format(InGameMessageTable.GetPropertyFromLanguage("LabelDate"),eventStart.Year, eventStart.Month, eventStart.Day));
			builder.Append(string.Format(" {0}{1} ~ ", startTimeSpan.Hours, InGameMessageTable.GetPropertyFromLanguage("Txt_Hour")));
			builder.Append(string.Format(InGameMessageTable.GetPropertyFromLanguage("LabelDate"),eventEnd.Year, eventEnd.Month, eventEnd.Day));
			builder.Append(string.Format(" {0}{1}", endTimeSpan.Hours, InGameMessageTable.GetPropertyFromLanguage("Txt_Hour")));

			_lbl_Date.gameObject.SetActive(true);
			_lbl_Date.text = builder.ToString();
		}
		else
		{
			_lbl_Date.gameObject.SetActive(false);
			freeData = null;
			// Every non-special type gets the same ribbon sprite.
			if(_data.GachaType == 1)
			{
				titleBG.spriteName = "title_rribon_vl";
			}
			else
			{
				titleBG.spriteName = "title_rribon_vl";
			}
			freeData = null;
			
			if(_data.Free_ResetTimeView == 1)
			{
				freeData = Table<StoreAOSTableData>.GetProperty(_data.StoreID1);
			}
			else if(_data.Free_ResetTimeView == 2)
			{
				freeData = Table<StoreAOSTableData>.GetProperty(_data.StoreID2);
			}

			if(freeData != null)
			{
				// Cooldown and purchase-count records are matched to the free product by id in
				// ShopUI's shop data; either record may be missing.
				ShopCoolTimeData cooltime = System.Array.Find<ShopCoolTimeData>(ShopUI.Instance._prShopUI.cooltime_datas, val => val.id.Equals(freeData.ID));
				ShopOverrideData over = System.Array.Find<ShopOverrideData>(ShopUI.Instance._prShopUI.override_datas, val => val.id.Equals(freeData.ID));
				// A positive cooldown wins and starts the countdown. Otherwise the card is free
				// when buy_count is below Free_Count. A missing purchase record, or no free uses
				// left, gives the paid button.
				if(cooltime != null && cooltime.cool_time > 0)
				{
					SetupCooltimeData(cooltime.cool_time, over != null ? over.buy_count : 0);
				}
				else if(over != null && over.buy_count < freeData.Free_Count)
				{
					SetupOverrideData(over.buy_count);
				}
				else
				{
					_isFree = false;
					// Free_ResetTimeView minus one is the index of the button that the free state
					// changes.
					_lbl_summonBtn[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
					_spr_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
					_lbl_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(true);

					_lbl_summonFree[_data.Free_ResetTimeView -1].gameObject.SetActive(false);
					_obj_FreeSummon.gameObject.SetActive(false);
				}

			}
			else
			{
				_isFree = false;
				_obj_FreeSummon.gameObject.SetActive(false);
			}
		}
	}
	public void SetImage()
	{
		if (_mainImg != null)
		{
			// Banner URL is the CDN address, then png/, the language folder, and the banner name
			// with .png.
			string image_url = string.Format("{0}png/{1}/{2}.png", ClientSocket.Instance._cdnInfo.address, LanguageManager.GetCdnFolder(), _data.Banner);
			_mainImg.SetTexture(image_url, new Vector2(512,330));
		}
	}
	public void SetupCooltimeData(int cool_time, int buyCount)
	{
		if(!_isCoolTime)
		{
			_isCoolTime = true;
		}
		// The free product's button keeps its cost while the countdown box is shown.
		_lbl_summonBtn[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
		_spr_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
		_lbl_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
		_lbl_summonFree[_data.Free_ResetTimeView -1].gameObject.SetActive(false);
		_obj_FreeSummon.gameObject.SetActive(true);
		// Coroutines cannot start on an inactive GameObject, so an inactive card shows the box
		// without a running count.
		if( gameObject.activeSelf )
		{
			// The countdown already running on this card is stopped before a new one starts.
			if(_expireRoutine != null)
				StopCoroutine(_expireRoutine);
			_expireRoutine = StartCoroutine(ExpireTime(cool_time, buyCount));
		}
		
	}	
	/// <summary>
	/// Forgets the last cooldown, so the next ExpireTime starts from the full value instead of
	/// resuming.
	/// </summary>
	public void Reset()
	{
		_expireTime = -1;
	}

	private IEnumerator ExpireTime(int coolTime, int buyCount)
	{
		// A cooldown of zero or less returns at once and changes no UI.
		if(coolTime > 0)
		{
			//초기 값 설정
			if(coolTime != _expireTime)
			{
				_expireTime = coolTime;
				_updateTime = DateTime.UtcNow;
				expireSeconds = _expireTime;
			}
			else
			{
				// Resumes from the time passed since this cooldown value was first seen: 600
				// seconds first seen 90 seconds ago leave 510.
				TimeSpan diff = DateTime.UtcNow-_updateTime;
		        expireSeconds = _expireTime - (int)Math.Floor(diff.TotalSeconds);
			}
			//초기 값으로 UI 설정
			while( 0 < expireSeconds )
			{
				TimeSpan ts = TimeSpan.FromSeconds(expireSeconds);
				// The bar is remaining seconds over Free_ResetTime. Type 1 shows mm:ss and the
				// uses left: Free_Count 3 with buyCount 1 shows (2/3). Type 0 shows hh:mm:ss with
				// days folded into hours, so 90061 seconds read 25:01:01.
				if(freeData.Reset_Type == 1)
				{
					_bar_FreeSummon.value = (float)expireSeconds/(float)freeData.Free_ResetTime;
					_lbl_FreeSummon.text = string.Format("{0}:{1} ({2}/{3})",ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2"), freeData.Free_Count - buyCount , freeData.Free_Count);
				}
				else if(freeData.Reset_Type == 0)
				{
					_bar_FreeSummon.value = (float)expireSeconds/(float)freeData.Free_ResetTime;
					_lbl_FreeSummon.text = string.Format("{0}:{1}:{2}",(ts.Hours + ts.Days * 24).ToString("D2"), ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2"));
				}

				// Replaces this product's entry, so ShopUI holds the latest remaining seconds each
				// tick.
				if(ShopUI.Instance._productRealCoolTime.ContainsKey(freeData.ID))
				{
					ShopUI.Instance._productRealCoolTime.Remove(freeData.ID);
				}
				ShopUI.Instance._productRealCoolTime.Add(freeData.ID, expireSeconds);
				yield return new WaitForSeconds(1);
				// Counted down once per wait, so the display follows the waits rather than
				// _updateTime.
				expireSeconds--;
			}

			//UI 세팅
			_obj_FreeSummon.gameObject.SetActive(false);
			_lbl_summonFree[_data.Free_ResetTimeView -1].gameObject.SetActive(false);
			_lbl_summonBtn[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
			_spr_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
			_lbl_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
			// After the cooldown the paid button comes back and ShopUI is asked to send shop info
			// again.
			ShopUI.Instance.Send_Shop_Info(true, ShopUI.LocalState.kUnknown);
		}
	}

	/// <summary>
	/// Cooldown value of the last countdown; -1 means none, which forces a fresh start.
	/// </summary>
	int _expireTime = -1;
	int _expireTimeUid = -1;
	Coroutine _expireRoutine;
	int expireSeconds = -1;
	/// <summary>
	/// UTC time when the current cooldown value was first seen; resumed counts are measured from
	/// it.
	/// </summary>
	DateTime _updateTime;

	public void SetupOverrideData(int buyCount)
	{
		// Once a cooldown has run on this card, the paid state is shown whatever buyCount is.
		if(_isCoolTime)
		{
			_isFree = false;
			_lbl_summonBtn[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
			_spr_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
			_lbl_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
			_lbl_Date.gameObject.SetActive(false);
			_obj_FreeSummon.gameObject.SetActive(false);
			_lbl_summonFree[_data.Free_ResetTimeView -1].gameObject.SetActive(false);
		}
		else if (buyCount < freeData.Free_Count )
		{
			// Free uses left: the cost is hidden and the free label takes the button's place.
			_isFree = true;
			_lbl_summonBtn[_data.Free_ResetTimeView -1].gameObject.SetActive(false);
			_spr_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(false);
			_lbl_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(false);
			_lbl_Date.gameObject.SetActive(false);
			_obj_FreeSummon.gameObject.SetActive(true);

			_lbl_summonFree[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
			_lbl_FreeSummon.text = InGameMessageTable.GetPropertyFromLanguage("_label_ShopUI_Price_Before_Box");
		}
		else
		{
			// All free uses spent: the date label is reused for the used-up message.
			_isFree = false;
			_lbl_summonBtn[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
			_spr_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
			_lbl_cost[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
			_lbl_Date.gameObject.SetActive(true);
			_obj_FreeSummon.gameObject.SetActive(false);

			_lbl_summonFree[_data.Free_ResetTimeView -1].gameObject.SetActive(true);
			_lbl_Date.text =  InGameMessageTable.GetPropertyFromLanguage("ShopUI_FreeSummons_used");
		}
	}
	
	/// <summary>
	/// Buys button 0's product. It is flagged free only when the card is free and its free product
	/// is this one; with no product set, nothing happens.
	/// </summary>
	public void OnClickButton10()
	{
		if(storeData[0] != null)
		{
			if(_isFree == true && freeData != null && freeData.ID == (storeData[0].ID))
			{
				ShopUI.Instance.OnClickProduct(storeData[0].ID, true);
			}
			else
			{
				ShopUI.Instance.OnClickProduct(storeData[0].ID, false);
			}
			
		}
	}

	/// <summary>
	/// Same as OnClickButton10 for button 1, which has a product only on two-button rows.
	/// </summary>
	public void OnClickButton1()
	{
		if(storeData[1] != null)
		{
			if(_isFree == true && freeData != null && freeData.ID == (storeData[1].ID))
			{
				ShopUI.Instance.OnClickProduct(storeData[1].ID, true);
			}
			else
			{
				ShopUI.Instance.OnClickProduct(storeData[1].ID, false);
			}
			
		}
	}
}
