/*
 * Drives one product slot in the shop list. It fills the slot's name, icon, price, tag, sale
 * banner and tooltip from either a StoreIOSTableData row (Setup) or a RaidStoreTableData row
 * (SetupRaidStore). Both setup paths first call InitEventToolUI to hide every event overlay, and
 * SetupEventData, SetupCooltimeData and SetupOverrideData can then switch parts back on. All three
 * read _slotData, so Setup must have run before them. A cooldown runs as a coroutine that ticks
 * once a second and copies the remaining seconds into ShopUI.Instance._productRealCoolTime. When
 * it reaches zero, it asks ShopUI to send shop info again. CheckPeriod separately shows or hides
 * the slot around a date.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class ShopUIIosSlot : MonoBehaviour {
 
	public UILabel _labelName;
    public UILabel _limitPeriodLabel;
    public UILabel _label_ShopUI_Bonus_After;
    public UILabel _label_ShopUI_Bonus_Before;
    public UILabel _label_ShopUI_Price_After;
    public UILabel _label_ShopUI_Price_Before;
    public UILabel _label_ShopUI_Limit_day;
    public UILabel _label_ShopUI_Sub_Name;
    public UILabel _label_ShopUI_ToolTip_Explain;
    public UILabel _label_ShopUI_Bener_Text;
    public UILabel _label_ShopUI_Free_Buy;
    public UILabel _label_ShopUI_event_info;
    public UISprite _iconPriceType;
    public UISprite _productImage;
    public UISprite _iconAddImage;
    public UISprite _iconPresent;
    public UISprite _sp_ShopUI_Bonus_Delete;
    public UISprite _sp_ShopUI_Price_Delete;
    public UISprite _sp_ShopUI_Event;
    public UISprite _sp_ShopUI_Sale;
    public UISprite _sp_ShopUI_ToolTip;
    public UIAtlas _shop_atlas1;
    public UIAtlas _shop_atlas2;
    public UIDragCamera _dragCamera;          
	/// <summary>
	/// Row applied by Setup; OnClickToolTip falls back to it whenever the raid row is not used.
	/// </summary>
	public StoreIOSTableData _slotData;
    /// <summary>
    /// Row applied by SetupRaidStore; it stays null for slots filled only through Setup, which
    /// makes OnClickToolTip use _slotData.
    /// </summary>
    public RaidStoreTableData _raid_slotData;
	
	/// <summary>
	/// True while a cooldown is in progress. SetupCooltimeData sets it, and it clears when the
	/// countdown ends or a non-positive cooldown arrives. SetupEventData skips free timed rows only
	/// while it is false, and SetupOverrideData shows the paid price whenever it is true.
	/// </summary>
	private bool _isCoolTime = false;
	public bool isCoolTime { get { return _isCoolTime; } }
    /// <summary>
    /// Set by SetupOverrideData when the buy count is still under Free_Count; each Setup and
    /// SetupRaidStore call resets it to false.
    /// </summary>
    private bool _isFree = false;
	public bool isFree { get { return _isFree; } set { _isFree = value; } }

    /// <summary>
    /// Interprets the state argument of CheckPeriod. Both START values hide the slot before the
    /// date, and both LIMIT values hide it after the date. Any other value, NONE included, matches
    /// no case, so the slot is left untouched.
    /// </summary>
    private enum PERIODSTATE
    {
        NONE = -1,
        STARTPERIOD = 0,
        LIMITPERIOD = 1,
        FIRSTTIMESTARTPERIOD = 2,
        FIRSTTIMELIMITPERIOD = 3,
    }

    /// <summary>
    /// _updateTime and _expireTime hold the UTC start moment and the cooldown value of the last
    /// fresh countdown. A later ExpireTime call with the same cooldown subtracts the elapsed time
    /// instead of restarting from the full value.
    /// </summary>
    private DateTime _updateTime;
    private int _expireTime = 0;
    private int _expireTimeUid = 0;
	/// <summary>
	/// Remaining seconds of the running countdown, decremented after each one-second wait.
	/// </summary>
	private int expireSeconds = 0;
    /// <summary>
    /// Handle of the running countdown, kept so SetupCooltimeData can stop it before starting
    /// another.
    /// </summary>
    private Coroutine _expireCoroutine = null;

    #region UNITY_FUNC
    /// <summary>
    /// Hides the period label and the pre-bonus label once, when Unity runs Start for this slot;
    /// SetupEventData later checks the pre-bonus label's activeSelf before moving it.
    /// </summary>
    void Start()
    {
        if (_limitPeriodLabel != null)
            _limitPeriodLabel.gameObject.SetActive(false);

        if (_label_ShopUI_Bonus_Before != null)
            _label_ShopUI_Bonus_Before.gameObject.SetActive(false);
    }
    #endregion

    #region Func_Mecro

    /// <summary>
    /// Values of Bener_Output in both table rows: 1 turns the sale banner on.
    /// </summary>
    public enum ItemBenerOnOffEnum
    {
        kOff = 0,
        kOn
    }

    public enum ItemGiftTypeEnum
    {
        kNormal = 0,
        kGift = 1
    }

    /// <summary>
    /// The order here is the reverse of ItemBenerOnOffEnum: 0 means on and 1 means off, as compared
    /// against Item_OnOff.
    /// </summary>
    public enum ItemOnOffEnum
    {
        kOn = 0,
        kOff
    }

    #endregion
    /// <summary>
    /// Applies an iOS store row to the slot, and does nothing when data or camera is null. The drag
    /// camera is wired so the slot scrolls with its list. InitEventToolUI then clears event
    /// overlays that an earlier SetupEventData or cooldown may have turned on.
    /// </summary>
    public void Setup(StoreIOSTableData data, UIDraggableCamera camera, bool isEventShop)
    {
        if (data != null && camera != null)
        {
            _slotData = data;

            _dragCamera.draggableCamera = camera;

            InitEventToolUI();

            // A new row starts as paid until SetupOverrideData decides otherwise.
            _isFree = false;

            // Item_OnOff 1 (kOff) hides the whole slot and skips all further filling, so the
            // labels keep whatever they showed before.
            if (_slotData.Item_OnOff == (int)ItemOnOffEnum.kOff)
            {
                this.gameObject.SetActive(false);
                return;
            }

			if (_labelName != null)
			{
                // An empty or null name clears the label instead of keeping the previous row's
                // text.
                if (!String.IsNullOrEmpty(_slotData.Name))
                {
                    if (ClientSocket.Instance._loginResult != null && ClientSocket.Instance._loginResult.isIosScreening == true)
                    {
                        _labelName.text = _slotData.Name;
                    }
                    else
                    {
                        _labelName.text = _slotData.Name;
                    }
                }
                else
                    _labelName.text = string.Empty;
            }

            // 별
            if (_label_ShopUI_Sub_Name != null && _slotData.Star_Text != "0")
            {
                // A Star_Text of "0" means no star text, and the label is hidden instead.
                _label_ShopUI_Sub_Name.gameObject.SetActive(true);
                _label_ShopUI_Sub_Name.text = _slotData.Star_Text;
            }
            else if (_label_ShopUI_Sub_Name != null)
            {
                _label_ShopUI_Sub_Name.gameObject.SetActive(false);
            }

            //제품이미지
            if (_productImage != null)
			{
                // FolderType 2 selects the second atlas; 1 and every other value fall back to the
                // first atlas.
                if (_slotData.FolderType == 1)
                {
                    _productImage.atlas = _shop_atlas1;
                }
                else if (_slotData.FolderType == 2)
                {
                    _productImage.atlas = _shop_atlas2;
                }
                else
                {
                    _productImage.atlas = _shop_atlas1;
                }

                if (ClientSocket.Instance._loginResult != null && ClientSocket.Instance._loginResult.isIosScreening == true)
                {
                    _productImage.gameObject.SetActive(true);
                    _productImage.spriteName = _slotData.Item_Icon;
                }
                else
                {
                    _productImage.gameObject.SetActive(true);
                    _productImage.spriteName = _slotData.Item_Icon;
                }
			}


            //가격 타입 이미지
            if (_iconPriceType != null)
			{
                _iconPriceType.gameObject.SetActive(true);

                // IOS_ID "0" marks a row priced in an in-game item. A Sell_Item_ID of 0 hides the
                // price icon; otherwise the item's own icon is used, and an ID with no table row
                // keeps the previous sprite name. Any other IOS_ID, null included, gets a region
                // sprite picked from the UI language, defaulting to "JP".
                if (_slotData.IOS_ID == "0")
                {
                    if (_slotData.Sell_Item_ID == 0)
                    {
                        _iconPriceType.gameObject.SetActive(false);
                    }
                    else
                    {
                        ItemTableData item = Table<ItemTableData>.GetProperty(_slotData.Sell_Item_ID);
                        if (item != null)
                            _iconPriceType.spriteName = item.IconID;
                    }
                }
                else
                {
                    if (LanguageManager.GetLanguage() == LanguageEnum.kKorean)
                    {
                        _iconPriceType.spriteName = "KR";
                    }
                    else if (LanguageManager.GetLanguage() == LanguageEnum.kJapanese)
                    {
                        _iconPriceType.spriteName = "JP";
                    }
                    else if (LanguageManager.GetLanguage() == LanguageEnum.kEnglish)
                    {
                        _iconPriceType.spriteName = "US";
                    }
                    else if (LanguageManager.GetLanguage() == LanguageEnum.kChinese)
                    {
                        _iconPriceType.spriteName = "CN";
                    }
                    else
                    {
                        _iconPriceType.spriteName = "JP";
                    }
                }
			}

            //상품가격
            if (_label_ShopUI_Price_Before != null)
            {
                _label_ShopUI_Price_Before.gameObject.SetActive(true);

                // Rows with IOS_ID "0" or null show Sell_Item_Count as a plain number. The rest
                // show Won with "N0", so 12000 becomes "12,000" under a comma-grouping culture,
                // with no decimals.
                if (_slotData.IOS_ID == "0" || _slotData.IOS_ID == null)
                {
                    _label_ShopUI_Price_Before.text = _slotData.Sell_Item_Count.ToString();
                }
                else
                {
                    _label_ShopUI_Price_Before.text = _slotData.Won.ToString("N0");
                }
            }

			//상품태그 이미지 
			if (_iconAddImage != null && _slotData.Add_Text != "0")
            {
                // The tag sprite is switched on only when the login result reports isIosScreening;
                // otherwise this branch leaves the icon's active state as it was.
                if (ClientSocket.Instance._loginResult != null && ClientSocket.Instance._loginResult.isIosScreening == true)
                {
                    _iconAddImage.gameObject.SetActive(true);
                    _iconAddImage.spriteName = _slotData.Add_Text;
                }
			}
			else if (_iconAddImage != null)
			{
				_iconAddImage.gameObject.SetActive(false);
			}

            //특가
            if (_sp_ShopUI_Sale != null && _slotData.Bener_Output == (int)ItemBenerOnOffEnum.kOn)
            {
                // Bener_Output 1 (kOn) shows the sale sprite with the row's Bener_Event text; any
                // other value hides it.
                _sp_ShopUI_Sale.gameObject.SetActive(true);
                if (_label_ShopUI_Bener_Text != null)
                    _label_ShopUI_Bener_Text.text = _slotData.Bener_Event;
            }
            else if (_sp_ShopUI_Sale != null)
            {
                _sp_ShopUI_Sale.gameObject.SetActive(false);
            }

            //툴팁
            if (_slotData.ToolTip.Equals("0"))
            {
                // A ToolTip of "0" means no tooltip, so the sprite is hidden; any other text is
                // what OnClickToolTip shows later.
                _sp_ShopUI_ToolTip.gameObject.SetActive(false);
            }
            else
            {
                _sp_ShopUI_ToolTip.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides every overlay that SetupEventData and SetupCooltimeData can turn on: the
    /// strike-throughs, after-price, after-bonus, sale and event sprites, and the cooldown label.
    /// This gives both setup paths a neutral start. Each field is null-checked, so prefabs lacking
    /// some of them are skipped rather than failing.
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
    /// Overlays event data on a slot already filled by Setup, with each part independent. A
    /// positive sale_percent shows the sale sprite and text such as "20% Sale" for 20. A positive
    /// sale_count shows Sell_Item_Count struck through beside the sale price. A positive
    /// bonus_count fills the bonus label, where "N0" turns 1500 into "1,500".
    /// </summary>
    public void SetupEventData(Normal_Event data)
    {
        // A row with a free reset timer gets no event overlay while no cooldown is running; once a
        // cooldown runs, the overlay is applied as for any other row.
        if (_slotData.Free_ResetTime > 0 && !_isCoolTime)
        {
            //무료...
            return;
        }
        //이벤트/단일
        if (_sp_ShopUI_Event != null)
        {
            _sp_ShopUI_Event.gameObject.SetActive(true);
        }
        //세일
        if (data.sale_percent > 0)
        {
            if (_sp_ShopUI_Sale != null)
            {
                _sp_ShopUI_Sale.gameObject.SetActive(true);
            }
            if(_label_ShopUI_event_info != null)
            {
                _label_ShopUI_event_info.text = String.Format("{0}% Sale",data.sale_percent);
            }
        }
        //세일 후가격
        if (data.sale_count > 0)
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

                // Overwrites the before-price with Sell_Item_Count, replacing the Won figure that
                // Setup shows for rows whose IOS_ID is not "0".
                _label_ShopUI_Price_Before.text = _slotData.Sell_Item_Count.ToString();
                _label_ShopUI_Price_After.text = data.sale_count.ToString();
            }
        }
        //보너스
        if (data.bonus_count > 0 && _slotData.Bonus_Count >= 0)
        {
            // A negative Bonus_Count skips this whole block. The old bonus is struck through only
            // when Bonus_Count is above zero, so a row with 0 shows the event bonus without a
            // strike.
            if(_sp_ShopUI_Bonus_Delete != null && _slotData.Bonus_Count > 0)
            {
                _sp_ShopUI_Bonus_Delete.gameObject.SetActive(true);
            }
            if (_label_ShopUI_Bonus_Before.gameObject.activeSelf)
            {
                _label_ShopUI_Bonus_Before.transform.localPosition = new Vector3(0, -93, 0);
            }
            if (_label_ShopUI_Bonus_After != null)
            {
                _label_ShopUI_Bonus_After.gameObject.SetActive(true);

                _label_ShopUI_Bonus_After.text = String.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Bonus_Label"), data.bonus_count.ToString("N0"));
            }
        }
    }
    
    /// <summary>
    /// A positive cool_time switches the slot to countdown mode: the price and price icon hide, the
    /// cooldown label shows, and ExpireTime starts with that value. Zero or a negative value
    /// restores the price display and clears the cooldown flag.
    /// </summary>
    public void SetupCooltimeData(int cool_time, int buyCount)
	{
        //쿨타임 상태.
		if (cool_time > 0)
		{ 
            if(!_isCoolTime)
			    _isCoolTime = true;

            //가격 / 가격타입 off
            if (_label_ShopUI_Price_Before != null)
            {
                _label_ShopUI_Price_Before.gameObject.SetActive(false);
            }
            if (_iconPriceType != null)
            {
                _iconPriceType.gameObject.SetActive(false);
            }

            //쿨타임 텍스트
            if (_label_ShopUI_Limit_day != null)
            {
                _label_ShopUI_Limit_day.gameObject.SetActive(true);
                // StartCoroutine cannot run on an inactive object, so the countdown starts only
                // while this slot is active, although the label is shown either way.
                if (this.gameObject.activeSelf)
                {
                    // Any countdown already running is stopped before the new one starts.
                    if (_expireCoroutine != null)
                        StopCoroutine(_expireCoroutine);
                    _expireCoroutine = StartCoroutine(ExpireTime(cool_time, buyCount));
                }
            }
        }
		else //쿨타임이 아닌 상태. 초기화.
		{
            //쿨타임 텍스트
            _label_ShopUI_Limit_day.gameObject.SetActive(false);

			//가격 / 가격타입 on
			_label_ShopUI_Price_Before.gameObject.SetActive(true);
			_iconPriceType.gameObject.SetActive(true);

            if (_isCoolTime)
                _isCoolTime = false;
        }
	}

    /// <summary>
    /// Chooses between free and paid display from the buy count. During a cooldown the paid price
    /// always shows. Otherwise a buyCount below Free_Count makes the slot free. With Free_Count 1,
    /// buyCount 0 shows the free-buy text and the ShopUI_FreeSummons_use message. A buyCount of 1
    /// brings the price back and puts ShopUI_FreeSummons_used in the bonus label.
    /// </summary>
    public void SetupOverrideData(int buyCount)
    {
        if (_isCoolTime)
        {
            _isFree = false;

			//가격 / 가격타입 on
			_iconPriceType.gameObject.SetActive(true);
            _label_ShopUI_Price_Before.gameObject.SetActive(true);
            _label_ShopUI_Free_Buy.gameObject.SetActive(false);
            _label_ShopUI_Bonus_After.gameObject.SetActive(false);

        }
        else
        {
            //무료구매 설정 횟수가 지난 제품이면 무료.
            if (buyCount < _slotData.Free_Count)
            {
                _isFree = true;

                //가격 / 가격타입 off
                _iconPriceType.gameObject.SetActive(false);
                _label_ShopUI_Price_Before.gameObject.SetActive(false);
                
                //무료구매 텍스트
                _label_ShopUI_Free_Buy.gameObject.SetActive(true);
                _label_ShopUI_Bonus_After.gameObject.SetActive(true);

                _label_ShopUI_Free_Buy.text = InGameMessageTable.GetPropertyFromLanguage("_label_ShopUI_Price_Before_Box");
                _label_ShopUI_Bonus_After.text = InGameMessageTable.GetPropertyFromLanguage("ShopUI_FreeSummons_use");
            }
            else
            {
                _isFree = false;

                //가격 / 가격타입 on
                _iconPriceType.gameObject.SetActive(true);
                _label_ShopUI_Price_Before.gameObject.SetActive(true);
                _label_ShopUI_Free_Buy.gameObject.SetActive(false);

                _label_ShopUI_Bonus_After.gameObject.SetActive(true);
                _label_ShopUI_Bonus_After.text = InGameMessageTable.GetPropertyFromLanguage("ShopUI_FreeSummons_used");
            }
        }
    }

    public void OnClickProduct()
    {
    }


    /// <summary>
    /// Applies a raid store row using the same flow as Setup, with these differences. The price is
    /// always the item count with that item's icon. The tag sprite shows whenever Add_Text is not
    /// "0", and the sale sprite and after-bonus label stay hidden. A null or empty name keeps the
    /// label's previous text.
    /// </summary>
    public void SetupRaidStore(RaidStoreTableData _data, UIDraggableCamera _camera)
    {
        if (_data != null && _camera != null)
        {
            _raid_slotData = _data;

            _dragCamera.draggableCamera = _camera;

            InitEventToolUI();

            _isFree = false;

            if (_raid_slotData.Item_OnOff == (int)ItemOnOffEnum.kOff)
            {
                this.gameObject.SetActive(false);
                return;
            }

            if (_labelName != null)
            {
                if (!String.IsNullOrEmpty(_raid_slotData.Name))
                    _labelName.text = _raid_slotData.Name;
            }

            // 별
            if (_label_ShopUI_Sub_Name != null && _raid_slotData.Star_Text != "0")
            {
                _label_ShopUI_Sub_Name.gameObject.SetActive(true);
                _label_ShopUI_Sub_Name.text = _raid_slotData.Star_Text;
            }
            else if (_label_ShopUI_Sub_Name != null)
            {
                _label_ShopUI_Sub_Name.gameObject.SetActive(false);
            }

            //제품이미지
            if (_productImage != null)
            {
                if (_raid_slotData.FolderType == 1)
                {
                    _productImage.atlas = _shop_atlas1;
                }
                else if (_raid_slotData.FolderType == 2)
                {
                    _productImage.atlas = _shop_atlas2;
                }
                else
                {
                    _productImage.atlas = _shop_atlas1;
                }

                _productImage.gameObject.SetActive(true);
                _productImage.spriteName = _raid_slotData.Item_Icon;
            }


            //가격 타입 이미지
            if (_iconPriceType != null)
            {
                _iconPriceType.gameObject.SetActive(true);

                if (_raid_slotData.Sell_Item_ID == 0)
                {
                    _iconPriceType.gameObject.SetActive(false);
                }
                else
                {
                    ItemTableData item = Table<ItemTableData>.GetProperty(_raid_slotData.Sell_Item_ID);
                    if (item != null)
                        _iconPriceType.spriteName = item.IconID;
                }
            }

            //상품가격
            if (_label_ShopUI_Price_Before != null)
            {
                _label_ShopUI_Price_Before.gameObject.SetActive(true);
                _label_ShopUI_Price_Before.text = _raid_slotData.Sell_Item_Count.ToString();
            }

            if (_label_ShopUI_Bonus_After != null)
            {
                _label_ShopUI_Bonus_After.gameObject.SetActive(false);
            }

            //상품태그 이미지 
            if (_iconAddImage != null && _raid_slotData.Add_Text != "0")
            {
                _iconAddImage.gameObject.SetActive(true);
                _iconAddImage.spriteName = _raid_slotData.Add_Text;
            }
            else if (_iconAddImage != null)
            {
                _iconAddImage.gameObject.SetActive(false);
            }

            //특가
            if (_sp_ShopUI_Sale != null)
            {
                _sp_ShopUI_Sale.gameObject.SetActive(false);
            }

            //툴팁
            if (_raid_slotData.ToolTip.Equals("0"))
            {
                _sp_ShopUI_ToolTip.gameObject.SetActive(false);
            }
            else
            {
                _sp_ShopUI_ToolTip.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the raid row's tooltip only while the boss raid store is open and this slot has a raid
    /// row; otherwise the iOS row's tooltip is shown.
    /// </summary>
    public void OnClickToolTip()
    {
        if(BossRaidStore.Instance != null && BossRaidStore.Instance.gameObject.activeSelf && _raid_slotData != null)
        {
            MessageBoxUI.Instance.PushMessageBox(_raid_slotData.ToolTip);
        }
        else
            MessageBoxUI.Instance.PushMessageBox(_slotData.ToolTip);
    }

    /// <summary>
    /// Sets the stored cooldown to -1. ExpireTime only counts positive cooldowns, so the next call
    /// never matches this value and starts fresh instead of resuming. Unity also calls a method
    /// with this name in the editor when the component is reset.
    /// </summary>
    public void Reset()
    {
        _expireTime = -1;
    }

    /// <summary>
    /// Counts a cooldown down, one tick per second. A cool time different from the last one starts
    /// fresh from now, while the same value resumes from the stored start. For example, with 600
    /// recorded and 100.4 s elapsed, expireSeconds becomes 600 - 100 = 500. After the loop, the
    /// price display returns, the flag clears and ShopUI is asked to send shop info again.
    /// </summary>
    private IEnumerator ExpireTime(int coolTime, int buyCount)
	{
		// if cooltime set!
		if (coolTime > 0)
		{
			if (coolTime != _expireTime)
			{
				_expireTime = coolTime;
				_updateTime = DateTime.UtcNow;

				expireSeconds = _expireTime;
			}
			else
			{
				TimeSpan diff = DateTime.UtcNow - _updateTime;
				expireSeconds = _expireTime - (int)Math.Floor(diff.TotalSeconds);
			}

            var progressbar = _label_ShopUI_Limit_day.gameObject.GetComponent<UIProgressBar>();

			while (0 < expireSeconds)
			{
                // Slot 1201 measures progress against a fixed 1800 seconds, so 900 left gives 0.5,
                // and its text shows the time, 3 minus buyCount and Free_Count. Slot 1202 measures
                // against Free_ResetTime. Other IDs update neither bar nor text but still count
                // down.
                if (_slotData.ID == 1201)
                {
                    progressbar.value = expireSeconds / 1800f;
                    _label_ShopUI_Limit_day.text = String.Format(InGameMessageTable.GetPropertyFromLanguage("_label_ShopUI_Limit_day"), GameUtil.GetTimeString(expireSeconds), (3 - buyCount), _slotData.Free_Count);
                }
                else if(_slotData.ID == 1202)
                {
                    progressbar.value = (float)expireSeconds / (float)_slotData.Free_ResetTime;
                    _label_ShopUI_Limit_day.text = String.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUI_FreeSummons_jewel"), GameUtil.GetTimeString(expireSeconds));
                }

                // Remove followed by Add overwrites the entry, keeping exactly one
                // remaining-seconds value per product ID in ShopUI's shared map; a plain Add on an
                // existing key would throw.
                if (ShopUI.Instance._productRealCoolTime.ContainsKey(_slotData.ID))
                {
                    ShopUI.Instance._productRealCoolTime.Remove(_slotData.ID);
                }
                ShopUI.Instance._productRealCoolTime.Add(_slotData.ID, expireSeconds);

                yield return new WaitForSeconds(1);

				expireSeconds--;
			}
			
			//Text Off!
			_label_ShopUI_Limit_day.gameObject.SetActive(false);

			//가격 / 가격타입 on
			_label_ShopUI_Price_Before.gameObject.SetActive(true);
			_iconPriceType.gameObject.SetActive(true);

			if(_isCoolTime)
				_isCoolTime = false;
            ShopUI.Instance.Send_Shop_Info(false, ShopUI.LocalState.kUnknown);
        }
	}

	/// <summary>
	/// Shows or hides the slot from a date packed as yyMMdd digits, and returns true only when it
	/// hid the slot. A period of 1, or of 99999999 and above, is not checked at all. The date is
	/// compared with local time from DateTime.Now.
	/// </summary>
	public bool CheckPeriod(int period, int state)
	{
		if (period != 1)
		{
            // 지속값.
			if (period >= 99999999)
            {
            }
			else//기간값.
			{ 
                DateTime todayDate = DateTime.Now;
                DateTime periodDate;

                string monthperiod = period.ToString();
                // Digits one to six become 20yy-MM-dd 23:59:59, so the whole last day still
                // counts. Substring needs at least six digits, so a shorter period throws
                // ArgumentOutOfRangeException, and digits after the sixth are ignored.
                string timeperiod = string.Format("20{0}-{1}-{2} 23:59:59", monthperiod.Substring(0, 2), monthperiod.Substring(2, 2), monthperiod.Substring(4, 2));
                periodDate = DateTime.ParseExact(timeperiod, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

				switch((PERIODSTATE)state)
				{
					case PERIODSTATE.STARTPERIOD:
					case PERIODSTATE.FIRSTTIMESTARTPERIOD:
						// A start state on or after the date activates the slot; before it, the
						// slot hides and the caller gets true.
						if(todayDate >= periodDate)
						{
							this.gameObject.SetActive(true);
						}
						else
						{
							this.gameObject.SetActive(false);
							return true;
						}
						break;
					case PERIODSTATE.LIMITPERIOD:
					case PERIODSTATE.FIRSTTIMELIMITPERIOD:
						// A limit state keeps the slot until the end of the date and writes its
						// month and day into the period label; after that, the slot hides and true
						// is returned.
						if(todayDate <= periodDate)
						{
							_limitPeriodLabel.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_limitPeriodLabel2"), periodDate.Month, periodDate.Day);
						}
						else
						{
							this.gameObject.SetActive(false);
							return true;
						}
						break;
				}
			}
		}

		return false;
	}
    #region FUNCTION
    #endregion

    #region EVENT_FUNC
    #endregion
}
