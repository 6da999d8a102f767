/*
 * Drives one product slot in a shop list. Setup fills its labels and sprites from a
 * StoreAOSTableData row, and SetupRaidStore does the same from a RaidStoreTableData row. Both
 * first clear the event widgets through InitEventToolUI and hide the slot when the row is switched
 * off. Later calls layer state on top: SetupEventData adds sale and bonus overlays,
 * SetupCooltimeData hides the price and starts the ExpireTime countdown, and SetupOverrideData
 * switches between the free and paid display using _isCoolTime and the buy count. Click handlers
 * send the slot's row ID to ShopUI or BossRaidStore, depending on which row is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShopUIAosSlot : MonoBehaviour
{
	/// <summary>
	/// Compared with Item_OnOff. By declaration order kOn is 0 and kOff is 1.
	/// </summary>
	public enum ItemOnOffEnum
	{
		kOn,
		kOff,
	};

	/// <summary>
	/// Compared with Gift_Type. kGift, which is 1, marks a row that shows _iconPresent.
	/// </summary>
	public enum ItemGiftTypeEnum
	{
		kNormal,
		kGift,
	};

	/// <summary>
	/// The order is the reverse of ItemOnOffEnum: here kOff is 0 and kOn is 1, and the values are
	/// matched against Bener_Output.
	/// </summary>
	public enum ItemBenerOnOffEnum
	{
		kOff,
		kOn,
	};

	public UILabel _labelName;              // 상품 이름

    [Header("For America Logo")]
    public UILabel _limitPeriodLabel;       // 랜덤셔플팩 전용
    public UILabel _label_ShopUI_Bonus_After;          // 중복 상품 구매 가능 변환 텍스트
    public UILabel _label_ShopUI_Bonus_Before;         // 중복 상품 구매 가능 텍스트
    public UILabel _label_ShopUI_Price_After;          // 할인 아이템 구매 가능시 변경 구매비용
    public UILabel _label_ShopUI_Price_Before;         // 할인 이전 아이템 구매비용
    public UILabel _label_ShopUI_Limit_day;            // 한정 판매 기간
    public UILabel _label_ShopUI_Sub_Name;             // 보조 라벨
    public UILabel _label_ShopUI_ToolTip_Explain;      // 아이템 설명
    public UILabel _label_ShopUI_Bener_Text;           // 배너 텍스트
    public UILabel _label_ShopUI_Free_Buy;             // 무료 구매
    public UILabel _label_ShopUI_event_info;           // 이벤트 상품 정보

	public UISprite _iconPriceType;             // 아이템 가격 종류 이미지
	public UISprite _productImage;              // 아이템 이미지
	public UISprite _iconAddImage;              // 아이템 추가설명 이미지

    /// <summary>
    /// Shown for gift rows. It is only touched when ClientSocket has CDN info.
    /// </summary>
    public UISprite _iconPresent;

    public UISprite _sp_ShopUI_Bonus_Delete;    // 중복 상품 구매 가능 Delete
    public UISprite _sp_ShopUI_Price_Delete;    // 할인 아이템 구매 가능 Delete
    public UISprite _sp_ShopUI_Event;           // 이벤트 상품 ( 특정 조건을 만족하면 특가로 구매 가능 )
    public UISprite _sp_ShopUI_Sale;            // 세일 상품 (할인, 보너스 둘중 하나 이상 포함시 활성화)
    public UISprite _sp_ShopUI_ToolTip;         // 툴팁 이미지 활성/비활성
	
	/// <summary>
	/// Setup and SetupRaidStore choose between these by the row's FolderType: 2 selects
	/// _shop_atlas2 and any other value selects _shop_atlas1.
	/// </summary>
	public UIAtlas _shop_atlas1;
    public UIAtlas _shop_atlas2;

    public UIDragCamera _dragCamera;
    
    /// <summary>
    /// Set by Setup and read by SetupEventData, SetupOverrideData, ExpireTime and OnClickToolTip,
    /// so Setup must run before those calls.
    /// </summary>
    public StoreAOSTableData _slotData;
    /// <summary>
    /// Set by SetupRaidStore. OnClickProduct and OnClickToolTip use it to route clicks to
    /// BossRaidStore.
    /// </summary>
    public RaidStoreTableData _raid_slotData;

    /// <summary>
    /// True while a cooldown from SetupCooltimeData is running. It is cleared when cool_time is
    /// zero or less, or when the countdown ends.
    /// </summary>
    private bool _isCoolTime = false;
    public bool isCoolTime {get{return _isCoolTime;}}

    /// <summary>
    /// Set true by SetupOverrideData for a free purchase and reset to false by both setup methods.
    /// </summary>
    private bool _isFree = false;
    public bool isFree { get { return _isFree; } set { _isFree = value; } }

    /// <summary>
    /// UTC moment when _expireTime was last accepted. ExpireTime measures elapsed time from it when
    /// the same cool time arrives again.
    /// </summary>
    private System.DateTime _updateTime;

    /// <summary>
    /// The last cool time in seconds that ExpireTime accepted. Reset sets it to -1, which no
    /// positive cool time can match.
    /// </summary>
    private int _expireTime;
    private int _expireTimeUid;
    private int expireSeconds = 0;
    /// <summary>
    /// Kept so SetupCooltimeData can stop the running countdown before it starts another.
    /// </summary>
    private Coroutine _expireCoroutine;

    /// <summary>
    /// Both labels start hidden. In this class the bonus-before label is only repositioned, and the
    /// period label only gets text.
    /// </summary>
    void Start()
    {
        if (_limitPeriodLabel != null)
        {
            _limitPeriodLabel.gameObject.SetActive(false);
        }
        if (_label_ShopUI_Bonus_Before != null)
        {
            _label_ShopUI_Bonus_Before.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the slot from a normal store row. If data or camera is null, nothing changes.
    /// _dragCamera must be assigned. The method deactivates the slot and returns early when
    /// Item_OnOff is kOff, or when the row is a gift and the CDN info has ui_present false.
    /// </summary>
    public void Setup(StoreAOSTableData data, UIDraggableCamera camera, bool isEventShop)
    {
        if (data != null && camera != null)
        {
            _slotData = data;
            _dragCamera.draggableCamera = camera;

            // The reset runs first so that a reused slot does not keep sale, bonus or cooldown
            // widgets from its previous row.
            InitEventToolUI();
            _isFree = false;

            if (_slotData.Item_OnOff == (int)ItemOnOffEnum.kOff) {
                this.gameObject.SetActive(false);
                return;
            }

            // The gift check only runs when both CDN info and _iconPresent exist; without them,
            // gift rows stay visible.
            if (ClientSocket.Instance._cdnInfo != null && _iconPresent != null) {
                if (_slotData.Gift_Type == (int)ItemGiftTypeEnum.kGift) {
                    _iconPresent.gameObject.SetActive(true);
                    if (!ClientSocket.Instance._cdnInfo.ui_present) {
                        this.gameObject.SetActive(false);
                        return;
                    }
                } else {
                    _iconPresent.gameObject.SetActive(false);
                }
            }        
            
			if(_labelName != null && !string.IsNullOrEmpty(_slotData.Name))
			{
                _labelName.text = _slotData.Name;
			}

            // A value of "0" in the table means no sub label. The else branch dereferences
            // the label only when it is assigned.
            if (_label_ShopUI_Sub_Name != null && _slotData.Star_Text != "0")
            {
                _label_ShopUI_Sub_Name.gameObject.SetActive(true);
                _label_ShopUI_Sub_Name.text = _slotData.Star_Text;
            }
            else if (_label_ShopUI_Sub_Name != null)
            {
                _label_ShopUI_Sub_Name.gameObject.SetActive(false);
            }
            

			if(_productImage != null)
			{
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

                _productImage.gameObject.SetActive(true);				
                _productImage.spriteName = _slotData.Item_Icon;
			}

            if (_iconPriceType != null)
            {
                _iconPriceType.gameObject.SetActive(true);

                // A GoogleID of null or "0" prices the row in an in-game item: the icon comes from
                // the item table entry for Sell_Item_ID, and the amount is Sell_Item_Count. Any
                // other GoogleID uses a sprite picked by the current language, and the amount is
                // Won.
                if(_slotData.GoogleID == "0" || _slotData.GoogleID == null)
                {
                    // Sell_Item_ID 0 hides the icon. An ID missing from the item table leaves the
                    // previous sprite name in place.
                    if (_slotData.Sell_Item_ID == 0)/////purechase cost
                    {
                        _iconPriceType.gameObject.SetActive(false);
                    }
                    else
                    {
                        var _itemData = Table<ItemTableData>.GetProperty(_slotData.Sell_Item_ID);

                        if (null != _itemData)
                        {
                            _iconPriceType.spriteName = _itemData.IconID;
                        }
                    }
                }
                else
                {
                    // Languages other than the four tested fall back to the same sprite as
                    // Japanese.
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

            if (_label_ShopUI_Price_Before != null)
            {
                _label_ShopUI_Price_Before.gameObject.SetActive(true);

                if (_slotData.GoogleID == "0" || _slotData.GoogleID == null)  
                {
                    _label_ShopUI_Price_Before.text = _slotData.Sell_Item_Count.ToString();
                }
                else
                {
                    // N0 adds group separators and drops decimals in the current culture, so 12000
                    // can show as 12,000.
                    _label_ShopUI_Price_Before.text = _slotData.Won.ToString("N0");
                }
            }

            if (_label_ShopUI_Bonus_After != null)
            {
                // An Item_Tip of "0" means the row has no bonus text.
                if (_slotData.Item_Tip == "0")
                {
                    _label_ShopUI_Bonus_After.gameObject.SetActive(false);
                }
                else
                {
                    _label_ShopUI_Bonus_After.gameObject.SetActive(true);
                    _label_ShopUI_Bonus_After.text = _slotData.Item_Tip;

                    // Rows 1201 and 1202 replace the table tip with a localized message;
                    // ExpireTime also treats these two IDs specially.
                    if (_slotData.ID == 1201 || _slotData.ID == 1202)
                    {
                        _label_ShopUI_Bonus_After.text = InGameMessageTable.GetPropertyFromLanguage("ShopUI_FreeSummons_use");
                    }
                }
            }

            if (_iconAddImage != null && _slotData.Add_Text != "0")
            {
                _iconAddImage.gameObject.SetActive(true);
                _iconAddImage.spriteName = _slotData.Add_Text;
            }
            else if (_iconAddImage != null)
            {
                _iconAddImage.gameObject.SetActive(false);
            }

            // kOn here is 1, so only a Bener_Output of 1 shows the sale banner and its text.
            if (_sp_ShopUI_Sale != null && _slotData.Bener_Output == (int)ItemBenerOnOffEnum.kOn)
            {
                _sp_ShopUI_Sale.gameObject.SetActive(true);

                if (_label_ShopUI_Bener_Text != null)
                {
                    _label_ShopUI_Bener_Text.text = _slotData.Bener_Event;
                }
            }
            else if (_sp_ShopUI_Sale != null)
            {
                _sp_ShopUI_Sale.gameObject.SetActive(false);
            }

            // Requires a non-null ToolTip and an assigned _sp_ShopUI_ToolTip. The value "0" hides
            // the tooltip button.
            if (_slotData.ToolTip.Equals("0"))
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
    /// Raid-store counterpart of Setup. It uses the same null guard, reset and Item_OnOff check,
    /// but has no gift check, always prices in Sell_Item_ID and Sell_Item_Count, and always hides
    /// the bonus and sale widgets. It fills _raid_slotData and leaves _slotData unchanged.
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

            if (_labelName != null && !string.IsNullOrEmpty(_raid_slotData.Name))
            {
                _labelName.text = _raid_slotData.Name;
            }

            if (_label_ShopUI_Sub_Name != null && _raid_slotData.Star_Text != "0")
            {
                _label_ShopUI_Sub_Name.gameObject.SetActive(true);
                _label_ShopUI_Sub_Name.text = _raid_slotData.Star_Text;
            }
            else if (_label_ShopUI_Sub_Name != null)
            {
                _label_ShopUI_Sub_Name.gameObject.SetActive(false);
            }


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

            if (_iconPriceType != null)
            {
                _iconPriceType.gameObject.SetActive(true);       

                if (_raid_slotData.Sell_Item_ID == 0)/////purechase cost
                {
                    _iconPriceType.gameObject.SetActive(false);
                }
                else
                {
                    var _itemData = Table<ItemTableData>.GetProperty(_raid_slotData.Sell_Item_ID);

                    if (null != _itemData)
                    {
                        _iconPriceType.spriteName = _itemData.IconID;
                    }
                }
            }

            if (_label_ShopUI_Price_Before != null)
            {
                _label_ShopUI_Price_Before.gameObject.SetActive(true);
                _label_ShopUI_Price_Before.text = _raid_slotData.Sell_Item_Count.ToString();
            }

            if (_label_ShopUI_Bonus_After != null)
            {
                _label_ShopUI_Bonus_After.gameObject.SetActive(false);
            }

            if (_iconAddImage != null && _raid_slotData.Add_Text != "0")
            {
                _iconAddImage.gameObject.SetActive(true);
                _iconAddImage.spriteName = _raid_slotData.Add_Text;
            }
            else if (_iconAddImage != null)
            {
                _iconAddImage.gameObject.SetActive(false);
            }

            if (_sp_ShopUI_Sale != null)
            {
                _sp_ShopUI_Sale.gameObject.SetActive(false);
            }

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
    /// Hides every widget that SetupEventData, SetupCooltimeData or SetupOverrideData may switch
    /// on, skipping any that are unassigned. The setup methods then re-enable what the row needs.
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

        if (_label_ShopUI_Free_Buy != null)
        {
            _label_ShopUI_Free_Buy.gameObject.SetActive(false);
        }        
    }

    /// <summary>
    /// Overlays an event's sale and bonus on a slot already filled by Setup. For rows with
    /// Free_ResetTime above 0 it does nothing unless a cooldown is running, so SetupCooltimeData
    /// must run first for those rows. The three checks are independent, so a sale percent, a sale
    /// price and a bonus can all show at once.
    /// </summary>
    public void SetupEventData(Normal_Event data)
    {
		if (_slotData.Free_ResetTime > 0 && !_isCoolTime) {
			return;
		}

		if (_sp_ShopUI_Event != null) {
			_sp_ShopUI_Event.gameObject.SetActive(true);
		}

		if (data.sale_percent > 0) {
			if (_sp_ShopUI_Sale != null) {
				_sp_ShopUI_Sale.gameObject.SetActive(true);
			}
			if (_label_ShopUI_event_info != null) {
				// For example, a sale_percent of 20 gives "20% Sale".
				_label_ShopUI_event_info.text = string.Format("{0}% Sale", data.sale_percent);
			}
		}

		if (data.sale_count > 0) {
			if (_sp_ShopUI_Sale != null) {
				_sp_ShopUI_Sale.gameObject.SetActive(true);
			}
			if (_sp_ShopUI_Price_Delete != null) {
				_sp_ShopUI_Price_Delete.gameObject.SetActive (true);
			}
			if (_label_ShopUI_Price_After != null) {
				_label_ShopUI_Price_After.gameObject.SetActive (true);

				// The Before label, which is struck through, shows the table price and the After
				// label shows sale_count, the price the purchase charges.
				_label_ShopUI_Price_Before.text = _slotData.Sell_Item_Count.ToString ();
				_label_ShopUI_Price_After.text = data.sale_count.ToString ();
			}
		}


		// The bonus needs a positive event bonus and a non-negative table Bonus_Count. The
		// strike-through only appears when the table bonus is itself positive.
		if (data.bonus_count > 0 && _slotData.Bonus_Count >= 0)
		{
            if (_sp_ShopUI_Bonus_Delete != null && _slotData.Bonus_Count > 0)
            {
                _sp_ShopUI_Bonus_Delete.gameObject.SetActive(true);
            }
            // The before-bonus label is moved down only when it is already visible. This label has
            // no null check, so it must be assigned.
            if (_label_ShopUI_Bonus_Before.gameObject.activeSelf)
            {
                ////////SlotBottom
                _label_ShopUI_Bonus_Before.transform.localPosition = new Vector3(0f, -93f, 0f);
            }

            if (_label_ShopUI_Bonus_After != null)
            {
                _label_ShopUI_Bonus_After.gameObject.SetActive(true);
                // The localized format string receives the event bonus formatted with N0; for
                // example, 1500 is passed as 1,500.
                _label_ShopUI_Bonus_After.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUISlot_Bonus_Label"), data.bonus_count.ToString("N0"));
            }
		}
    }

    /// <summary>
    /// cool_time is the number of seconds left on the cooldown. A positive value marks the
    /// cooldown, hides the price and its icon, shows the limit-day bar, and restarts the countdown.
    /// A value of zero or less restores the price view. The countdown starts only when
    /// _label_ShopUI_Limit_day is assigned and the GameObject is active, because Unity cannot start
    /// a coroutine on an inactive object.
    /// </summary>
    public void SetupCooltimeData(int cool_time, int buyCount)
    {
        if (cool_time > 0)
        {
            if (!_isCoolTime)
            {
                _isCoolTime = true;
            }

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
                
                if (gameObject.activeSelf) 
                {
                    // The running countdown is stopped before a new one starts, so only one
                    // countdown runs at a time.
                    if (_expireCoroutine != null)
                    {
                        StopCoroutine(_expireCoroutine);
                    }
                    _expireCoroutine = StartCoroutine(ExpireTime(cool_time, buyCount));
                }
            }
        }
        else
        {
            // Restores the same view that ExpireTime leaves when it finishes. These three widgets
            // are used without null checks.
            _label_ShopUI_Limit_day.gameObject.SetActive(false);
            _label_ShopUI_Price_Before.gameObject.SetActive(true);
            _iconPriceType.gameObject.SetActive(true);

            if (_isCoolTime)
            {
                _isCoolTime = false;
            }
        }
    }
    
    /// <summary>
    /// Chooses one of three displays. During a cooldown it shows the paid price. When buyCount is
    /// below Free_Count it shows the free-buy label and the "use" message and sets _isFree.
    /// Otherwise it shows the price with the "used" message. With Free_Count 3, a buyCount of 1
    /// gives the free view and a buyCount of 3 gives the used view. _slotData and every widget
    /// touched here must be assigned.
    /// </summary>
    public void SetupOverrideData(int buyCount)
    {
        if(_isCoolTime)
        {
            _isFree = false;
            _iconPriceType.gameObject.SetActive(true);
            _label_ShopUI_Price_Before.gameObject.SetActive(true);
            _label_ShopUI_Free_Buy.gameObject.SetActive(false);
            _label_ShopUI_Bonus_After.gameObject.SetActive(false);
        }
        else if (buyCount < _slotData.Free_Count)
        {
            _isFree = true;
            _iconPriceType.gameObject.SetActive(false);
            _label_ShopUI_Price_Before.gameObject.SetActive(false);
            _label_ShopUI_Free_Buy.gameObject.SetActive(true);
            _label_ShopUI_Bonus_After.gameObject.SetActive(true);
            _label_ShopUI_Free_Buy.text = InGameMessageTable.GetPropertyFromLanguage("_label_ShopUI_Price_Before_Box");
            _label_ShopUI_Bonus_After.text = InGameMessageTable.GetPropertyFromLanguage("ShopUI_FreeSummons_use");
        }
        else
        {
            _isFree = false;
            _iconPriceType.gameObject.SetActive(true);
            _label_ShopUI_Price_Before.gameObject.SetActive(true);
            _label_ShopUI_Free_Buy.gameObject.SetActive(false);
            _label_ShopUI_Bonus_After.gameObject.SetActive(true);
            _label_ShopUI_Bonus_After.text = InGameMessageTable.GetPropertyFromLanguage("ShopUI_FreeSummons_used");
        }
    }

    /// <summary>
    /// ShopUI takes precedence: if its instance exists and a normal row is set, the row ID goes
    /// there with false. Only otherwise is an active BossRaidStore asked to buy the raid row.
    /// </summary>
    public void OnClickProduct(){

        if (ShopUI.Instance != null && _slotData != null)
        {
            ShopUI.Instance.OnClickProduct(_slotData.ID, false);
        }
        else if (BossRaidStore.Instance != null && BossRaidStore.Instance.gameObject.activeSelf && _raid_slotData != null)
        {
            BossRaidStore.Instance.BuyRaidItem(_raid_slotData.ID);
        }

    }

    /// <summary>
    /// The precedence is the reverse of OnClickProduct: an active BossRaidStore with a raid row
    /// wins. Otherwise the normal row's tooltip is shown, which requires _slotData.
    /// </summary>
    public void OnClickToolTip()
    {
        if (BossRaidStore.Instance != null && BossRaidStore.Instance.gameObject.activeSelf && _raid_slotData != null)
        {
            MessageBoxUI.Instance.PushMessageBox(_raid_slotData.ToolTip);
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(_slotData.ToolTip);
        }
    }

    /// <summary>
    /// Makes the next ExpireTime call start from its full value instead of subtracting elapsed
    /// time. Unity also calls a method with this name in the editor when the component is reset.
    /// </summary>
    public void Reset()
    {
        _expireTime = -1;
    }

    /// <summary>
    /// Counts a cooldown down one second at a time. When coolTime equals the last value seen, the
    /// time elapsed since it was recorded is subtracted. For example, 600 with 10.7 seconds passed
    /// floors to 10 and starts at 590; a different value starts from its full count. Each tick
    /// updates the bar and label for rows 1201 and 1202 and publishes the remaining seconds to
    /// ShopUI. At zero it restores the price view, clears _isCoolTime and calls Send_Shop_Info. The
    /// limit-day label needs a UIProgressBar for those rows.
    /// </summary>
    IEnumerator ExpireTime(int coolTime, int buyCount)
    {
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
			
			UIProgressBar progressbar = _label_ShopUI_Limit_day.gameObject.GetComponent<UIProgressBar>();

			while (0 < expireSeconds)
			{    
				if (_slotData.ID == 1201)
				{
					// Row 1201 divides by a fixed 1800 seconds, and row 1202 divides by its
					// Free_ResetTime; for example, 900 left out of 1800 gives 0.5.
					progressbar.value = expireSeconds / 1800f;
					_label_ShopUI_Limit_day.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_ShopUI_Limit_day"), GameUtil.GetTimeString(expireSeconds), 3 - buyCount, _slotData.Free_Count);
				}
				else if (_slotData.ID == 1202)
				{
					progressbar.value = (float)expireSeconds / (float)_slotData.Free_ResetTime;
					_label_ShopUI_Limit_day.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("ShopUI_FreeSummons_jewel"), GameUtil.GetTimeString(expireSeconds));
				}

				// Removing before adding keeps one entry per product ID. Calling Add alone would
				// throw on a duplicate key.
				if (ShopUI.Instance._productRealCoolTime.ContainsKey(_slotData.ID)) {
					ShopUI.Instance._productRealCoolTime.Remove(_slotData.ID);
				}
				ShopUI.Instance._productRealCoolTime.Add(_slotData.ID, expireSeconds);

				yield return new WaitForSeconds(1f);

				// The decrement comes after the wait, so each value stays on screen for a full
				// second. WaitForSeconds uses scaled time, so the count slows down if
				// Time.timeScale drops.
				expireSeconds--;
			}

			_label_ShopUI_Limit_day.gameObject.SetActive(false);
			_label_ShopUI_Price_Before.gameObject.SetActive(true);
			_iconPriceType.gameObject.SetActive(true);

			if (_isCoolTime)
			{
				_isCoolTime = false;
			}

			ShopUI.Instance.Send_Shop_Info(false, ShopUI.LocalState.kUnknown);    
        }
    }

	/// <summary>
	/// CheckPeriod casts its state argument to these values: STARTPERIOD 0, LIMITPERIOD 1,
	/// FIRSTTIMESTARTPERIOD 2, FIRSTTIMELIMITPERIOD 3. NONE and unlisted values do nothing.
	/// </summary>
	enum PERIODSTATE
	{
		NONE = -1,

		STARTPERIOD,	//우선 배열 순서 중요합니다. 수정 시 주의
		LIMITPERIOD,

		FIRSTTIMESTARTPERIOD,
		FIRSTTIMELIMITPERIOD,
	};

	/// <summary>
	/// Reads the first six digits of period as YYMMDD at 23:59:59 and compares that moment with the
	/// local clock. It returns true only when it has just hidden the slot. Start states hide the
	/// slot before that moment and show it after. Limit states write the month and day into
	/// _limitPeriodLabel up to that moment and hide the slot after it. A period of 1, or of
	/// 99999999 or more, skips the check and returns false. Fewer than six digits make Substring
	/// throw, and an invalid date makes ParseExact throw.
	/// </summary>
	public bool CheckPeriod(int period, int state)
	{
		if (period == 1)
		{
			return false;
		}
		else if (period < 99999999)
		{
			DateTime today = System.DateTime.Now;

			DateTime makeDate;
			String period_string = period.ToString();
			period_string = String.Format("20{0}-{1}-{2} 23:59:59", period_string.Substring(0, 2), period_string.Substring(2, 2), period_string.Substring(4, 2));

			makeDate = System.DateTime.ParseExact(period_string, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

			switch ((PERIODSTATE)state)
			{
			case PERIODSTATE.STARTPERIOD:
			case PERIODSTATE.FIRSTTIMESTARTPERIOD:
				if (today >= makeDate)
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
				if (today <= makeDate)
				{
					_limitPeriodLabel.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_limitPeriodLabel2"), makeDate.Month, makeDate.Day);
				}
				else
				{
					this.gameObject.SetActive(false);
					return true;
				}
				break;
			default:
				break;
			}
		}

		return false;
	}
}
