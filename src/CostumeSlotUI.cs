/*
 * Drives one row of the costume list. SetSlot fills the icon, name, price, option lines and
 * explain text from a costume table row, then shows either a buy area (costume not owned) or an
 * equip area (owned), based on the owned-costume record. The button handlers turn clicks into
 * server requests: buying goes through a confirm box, while equip or unequip is sent directly
 * according to the stored record. Replies reach HeroCostumeUI, which redraws every slot by calling
 * SetSlot again, so a slot keeps nothing beyond its last SetSlot arguments. Time-limited costumes
 * read their remaining time from HeroCostumeUI.Instance.
 */
using UnityEngine;

public class CostumeSlotUI : MonoBehaviour
{
	public UISprite _sprite_HeroIcon;
	public UILabel _label_CostumeName;
	public UILabel _label_Price;
	public GameObject _obj_BuyButton;
	public UISprite _sprite_PriceIcon;
	public GameObject _obj_Equip;
	public UILabel _label_Equip;
	/// <summary>
	/// Holds one label per option line. SetSlot reads AttributeType, AttributeData and
	/// AtrributeStat at the same index, so each of those arrays needs at least as many entries as
	/// this array has labels.
	/// </summary>
	public UILabel[] _label_Options;
	public GameObject _obj_Explain;
	public UILabel _label_Explain;

	public UILabel _static_label_limit;
	public UILabel _label_limit_value;

	public GameObject _obj_Btn_Impossible;
	public UILabel _static_label_Impossible;

	/// <summary>
	/// Keeps the table row and owned record from the last SetSlot call. The record is null when the
	/// player does not own the costume, and the buy and equip handlers read both fields.
	/// </summary>
	private CostumeTableData _costumeData;
	private CostumeInfo _costumeInfo;
	private bool _isBaseHero = false;
	private int _baseHeroTableID;

	private UIDragCamera _dragCamera;

	public CostumeTableData CostumeData { get { return _costumeData; } }
	public CostumeInfo CostumeInfo { get { return _costumeInfo; } }
	public bool IsBaseHero { get { return _isBaseHero; } }

	/// <summary>
	/// Fills the two fixed captions once from the localized message table. Either label may be left
	/// unassigned, so each is checked for null before use.
	/// </summary>
	void Awake()
	{
		if (_static_label_limit != null)
		{
			_static_label_limit.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_RequireTime");
		}

		if (_static_label_Impossible != null)
		{
			_static_label_Impossible.text = InGameMessageTable.GetPropertyFromLanguage("static_label_custume_impossible");
		}
	}

    /// <summary>
    /// Hands the list's draggable camera to the UIDragCamera on this same object, so that dragging
    /// on a slot scrolls the list. The slot prefab must carry that component, because the
    /// GetComponent result is used without a null check.
    /// </summary>
    public void SetDraggableCamera(UIDraggableCamera camera)
    {
        _dragCamera = GetComponent<UIDragCamera>();        

        _dragCamera.draggableCamera = camera;
    }

	/// <summary>
	/// Redraws the slot from scratch on every call, since HeroCostumeUI reuses slot objects for
	/// different costumes. With isBaseHero false and both records null, the slot hides itself and
	/// returns; every later step reads costumeData and expects a table row.
	/// </summary>
	public void SetSlot(CostumeTableData costumeData, CostumeInfo costumeInfo, int baseHeroTableID, bool isBaseHero)
	{
		_costumeData = costumeData;
		_costumeInfo = costumeInfo;
		_baseHeroTableID = baseHeroTableID;
        _isBaseHero = isBaseHero;

        // Clears the equip area first, so a reused slot that last showed an owned costume does not
        // keep it visible. Only the owned branch further down turns it back on.
        SetUnEquip();

        if (!isBaseHero && costumeData == null && costumeInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // The base-hero case shows the hero's own icon and name from the hero atlas, but the price
        // icon still comes from costumeData's sell item.
        if (isBaseHero)
		{
			_sprite_HeroIcon.atlas = LinkObjects.Instance.HeroAtlas;
			HeroTableData baseHero = Table<HeroTableData>.GetProperty(baseHeroTableID);
			_sprite_HeroIcon.spriteName = baseHero.IconID;

			_sprite_PriceIcon.spriteName = ((ItemTableData)Table<ItemTableData>.GetProperty(costumeData.SellItemID)).IconID;			
			_label_CostumeName.text = baseHero.Name;			
		}
		else
		{
			_sprite_HeroIcon.atlas = LinkObjects.Instance.CostumeAtlas;
			_label_CostumeName.text = _costumeData.Name;
			
			// Formats the price with thousands separators; for example, a SellItemCount of 12500
			// is shown as "12,500".
			_label_Price.text = _costumeData.SellItemCount.ToString("#,##0");
			_sprite_PriceIcon.spriteName = ((ItemTableData)Table<ItemTableData>.GetProperty(costumeData.SellItemID)).IconID;
			
			_sprite_HeroIcon.spriteName = costumeData.IconID;
		}

		// Hides each option line whose type is kNONE_OPTION or whose attribute data is missing.
		// Otherwise the option's name string is used as a format pattern, with the stat at the
		// same index filled into its {0} placeholder.
		for (int i = 0; i < _label_Options.Length; i++)
		{
			if (_costumeData.AttributeType[i] == (int)OptionTypeEnum.kNONE_OPTION)
			{
				_label_Options[i].gameObject.SetActive(false);
				continue;
			}

			if (_label_Options[i] != null)
			{
				if (_costumeData.AttributeData[i] == null)
				{
					_label_Options[i].gameObject.SetActive(false);
					continue;
				}

				_label_Options[i].gameObject.SetActive(true);
				_label_Options[i].text = string.Format(_costumeData.AttributeData[i].OptionName, _costumeData.AtrributeStat[i]);
			}
		}

		// A Sign_Output of 0 shows the explain box with the row's Sign_Text and a value of 1 hides
		// it. Any other value leaves the box as an earlier call set it.
		if (costumeData.Sign_Output == 0)
		{
			if (_obj_Explain != null)
			{
				_obj_Explain.gameObject.SetActive(true);
			}
			if (_label_Explain != null)
			{
				_label_Explain.text = costumeData.Sign_Text;
			}
		}
		else if (costumeData.Sign_Output == 1)
		{
			if (_obj_Explain != null)
			{
				_obj_Explain.gameObject.SetActive(false);
			}
		}

		// For a costume that is not owned, the sell type decides between the buy button and the
		// disabled button. For an owned costume, the equip area replaces both.
		if (_costumeData != null && costumeInfo == null)
		{
			// Serves as the default for a Sell_Type outside the listed cases. Each case below then
			// sets its own buttons or hides the whole slot.
			_obj_BuyButton.SetActive(true);

			switch ((CostumeSellType)costumeData.Sell_Type)
			{
				case CostumeSellType.kAlways:
				{
					_static_label_limit.gameObject.SetActive(false);
					_label_limit_value.gameObject.SetActive(false);

					_obj_BuyButton.SetActive(true);
					_obj_Btn_Impossible.SetActive(false);
					break;
				}
				// Guild-limited and quest-limited costumes cannot be bought from this slot: both
				// show the disabled button and hide the time labels.
				case CostumeSellType.kLimitGuild:
				{
					_static_label_limit.gameObject.SetActive(false);
					_label_limit_value.gameObject.SetActive(false);

					_obj_BuyButton.SetActive(false);
					_obj_Btn_Impossible.SetActive(true);
					break;
				}
				case CostumeSellType.kLimitQuest:
				{
					_static_label_limit.gameObject.SetActive(false);
					_label_limit_value.gameObject.SetActive(false);

					_obj_BuyButton.SetActive(false);
					_obj_Btn_Impossible.SetActive(true);
					break;
				}
				// The remaining time comes from the server's limit reply through
				// GetCostumeLimitTableID, but whether buying is allowed depends only on the
				// table's Sell_Time. When no reply is stored, the time string is built from the
				// -100000 that method returns.
				case CostumeSellType.kLimitTime:
				{
					_static_label_limit.gameObject.SetActive(true);
					_label_limit_value.gameObject.SetActive(true);
					_label_limit_value.text = GameUtil.GetTimeString(HeroCostumeUI.Instance.GetCostumeLimitTableID(_costumeData.ID));
					if (costumeData.Sell_Time <= 0)
					{
						_obj_BuyButton.SetActive(false);
						_obj_Btn_Impossible.SetActive(true);
					}
					else
					{
						_obj_BuyButton.SetActive(true);
						_obj_Btn_Impossible.SetActive(false);
					}
					break;
				}
				// Hides a costume that is not for sale and not owned. An owned costume of this
				// type still reaches the equip branch instead.
				case CostumeSellType.kNoSell:
				{					
					gameObject.SetActive(false);
					break;
				}
			}

		}
		else
		{
			_obj_Equip.SetActive(true);

			_obj_BuyButton.SetActive(false);
			_obj_Btn_Impossible.SetActive(false);

			// When the costume is equipped, the explain box is forced visible and its text is
			// replaced with the "equipping" message, overwriting any Sign_Text, and the button
			// offers unequip. Otherwise the button offers equip and the explain box keeps what the
			// Sign_Output step set.
			if (costumeInfo.is_equip)
			{
				if (_obj_Explain.activeSelf == false)
				{
					_obj_Explain.SetActive(true);
				}

				_label_Equip.text = InGameMessageTable.GetPropertyFromLanguage("static_label_custume_unequip");
				_label_Explain.text = InGameMessageTable.GetPropertyFromLanguage("static_label_custume_equip_ing");
			}
			else
			{
				_label_Equip.text = InGameMessageTable.GetPropertyFromLanguage("static_label_custume_equip");
			}
		}
	}

	/// <summary>
	/// Shows the label as "Name : value", where Name is the enum member's name as string.Format
	/// prints it; for example, kADD_DAMAGE with 15 gives "kADD_DAMAGE : 15". kNONE_OPTION hides the
	/// label, and a value outside the listed members prints "default" in place of the name.
	/// </summary>
	public void SetOptionLabel(OptionTypeEnum optionType, int optionValue, UILabel label_option)
	{
		switch (optionType)
		{
		case OptionTypeEnum.kNONE_OPTION:
			label_option.gameObject.SetActive(false);
			break;
		case OptionTypeEnum.kACCURACY_PLUS:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kACCURACY_PLUS, optionValue);
			break;
		case OptionTypeEnum.kADD_DAMAGE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kADD_DAMAGE, optionValue);
			break;
		case OptionTypeEnum.kASSURE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kASSURE, optionValue);
			break;
		case OptionTypeEnum.kATTACK_PLUS:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kATTACK_PLUS, optionValue);
			break;
		case OptionTypeEnum.kATTACK_RATE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kATTACK_RATE, optionValue);
			break;
		case OptionTypeEnum.kATTACK_SPEED_RATE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kATTACK_SPEED_RATE, optionValue);
			break;
		case OptionTypeEnum.kCRITICAL_DAMAGE_PLUS:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kCRITICAL_DAMAGE_PLUS, optionValue);
			break;
		case OptionTypeEnum.kCRITICAL_PLUS:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kCRITICAL_PLUS, optionValue);
			break;
		case OptionTypeEnum.kDAMAGE_PLUS:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kDAMAGE_PLUS, optionValue);
			break;
		case OptionTypeEnum.kDAMAGE_RATE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kDAMAGE_RATE, optionValue);
			break;
		case OptionTypeEnum.kDEFENCE_PLUS:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kDEFENCE_PLUS, optionValue);
			break;
		case OptionTypeEnum.kDEFENCE_RATE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kDEFENCE_RATE, optionValue);
			break;
		case OptionTypeEnum.kEVASION_PLUS:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kEVASION_PLUS, optionValue);
			break;
		case OptionTypeEnum.kEXP_RATE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kEXP_RATE, optionValue);
			break;
		case OptionTypeEnum.kGET_DAMAGE_PLUS:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kGET_DAMAGE_PLUS, optionValue);
			break;
		case OptionTypeEnum.kGET_DAMAGE_RATE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kGET_DAMAGE_RATE, optionValue);
			break;
		case OptionTypeEnum.kMAX_HP_PLUS:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kMAX_HP_PLUS, optionValue);
			break;
		case OptionTypeEnum.kMAX_HP_RATE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kMAX_HP_RATE, optionValue);
			break;
		case OptionTypeEnum.kMEZ_IMMUNE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kMEZ_IMMUNE, optionValue);
			break;
		case OptionTypeEnum.kMONEY_RATE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kMONEY_RATE, optionValue);
			break;
		case OptionTypeEnum.kRUN_SPEED_RATE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kRUN_SPEED_RATE, optionValue);
			break;
		case OptionTypeEnum.kSHIELD:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kSHIELD, optionValue);
			break;
		case OptionTypeEnum.kWAIT_COOLTIME_RATE:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", OptionTypeEnum.kWAIT_COOLTIME_RATE, optionValue);
			break;
		default:
			label_option.gameObject.SetActive(true);
			label_option.text = string.Format("{0} : {1}", "default", optionValue);
			break;
		}
	}

	/// <summary>
	/// Only toggles the equip area; SetSlot calls SetUnEquip itself before deciding whether to show
	/// it again.
	/// </summary>
	public void SetEquip()
	{
		_obj_Equip.SetActive(true);
	}

	public void SetUnEquip()
	{
		_obj_Equip.SetActive(false);
	}

	/// <summary>
	/// Does nothing when there is no table row or no matching sell item, because both are needed
	/// for the confirm text.
	/// </summary>
	public void OnBuyButtonClick()
	{
		if (_costumeData == null)
			return;

		ItemTableData costumeItemData = Table<ItemTableData>.GetProperty(_costumeData.SellItemID);
		if (costumeItemData == null)
			return;

        // When a hero inventory exists but lacks the costume's base hero, a separate confirm text
        // is used and the costume view is refreshed straight away. With no HeroInven instance, the
        // normal confirm below is used.
        if (HeroInven.Instance != null && HeroInven.Instance.ContainsHero(_costumeData.BaseHeroID) == false)
        {
            string notice = InGameMessageTable.GetPropertyFromLanguage("CostumeSlot_OnBuyButtonClick_ConfirmNotice");
            string title = InGameMessageTable.GetPropertyFromLanguage("CostumeSlot_OnBuyButtonClick_Buy");

            // Both localized strings must be non-empty, or no box appears. The notice receives the
            // sell item's name as its first argument and the formatted price as its second.
            if (false == string.IsNullOrEmpty(notice) && false == string.IsNullOrEmpty(title))
            {
                notice = string.Format(notice, costumeItemData.Name, _costumeData.SellItemCount.ToString("#,##0"));
                // Passes this gameObject and the name of Send_C2S_Costume_Buy as a string, so this
                // argument has to stay in step with that private method's name.
                MessageBoxUI.Instance.PushMessageBox(notice, gameObject, "Send_C2S_Costume_Buy", title);
            }

            HeroCostumeUI.Instance.UpdateUI();
            return;
        }

		string message = InGameMessageTable.GetPropertyFromLanguage("CostumeSlot_OnBuyButtonClick_Confirm");
		string yesTitle = InGameMessageTable.GetPropertyFromLanguage("CostumeSlot_OnBuyButtonClick_Buy");
		
		if (string.IsNullOrEmpty(message) == false && string.IsNullOrEmpty(yesTitle) == false)
		{
			message = string.Format(message, costumeItemData.Name, _costumeData.SellItemCount.ToString("#,##0"));

			MessageBoxUI.Instance.PushMessageBox(message, gameObject, "Send_C2S_Costume_Buy", yesTitle);
		}
	}

	/// <summary>
	/// Previews this costume on the hero model at the base hero's UI scale. CreateHeroModel loads
	/// the equipped costume's prefab instead whenever the base hero has one equipped.
	/// </summary>
	public void OnClickCostumeSlot()
	{
		HeroTableData heroData = Table<HeroTableData>.GetProperty(CostumeData.BaseHeroID);

		HeroCostumeUI.Instance.CreateHeroModel(
			CostumeData.CostumePrefab,
			heroData.UIScale);
	}

	/// <summary>
	/// Needs an owned record; the request it sends depends on whether that costume is currently
	/// equipped.
	/// </summary>
	public void OnClickCostumeEquip()
	{
		if (CostumeInfo.is_equip == true)
		{
			Send_C2S_Costume_UnEquip();
		}
		else
		{
			Send_C2S_Costume_Equip();
		}
	}

	/// <summary>
	/// Each request packs one BSON payload into a CPacket and sends it with SendPacketWaitRequest.
	/// Replies are handled by the receivers HeroCostumeUI registers in its Awake. Buying identifies
	/// the costume by its table ID, while equip and unequip use the owned record's uid.
	/// </summary>
	void Send_C2S_Costume_Buy()
	{
		CPacket packet = new CPacket();

		C2S_Costume_Buy data = new C2S_Costume_Buy();
		data.costume_table_id = _costumeData.ID;

		packet.AddBsonPacket(data, PacketType.Costume_Buy);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Send_C2S_Costume_Equip()
	{
		CPacket packet = new CPacket();

		C2S_Costume_Equip data = new C2S_Costume_Equip();
		data.costume_uid = CostumeInfo.uid;

		packet.AddBsonPacket(data, PacketType.Costume_Equip);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Send_C2S_Costume_UnEquip()
	{
		CPacket packet = new CPacket();

		C2S_Costume_UnEquip data = new C2S_Costume_UnEquip();
		data.costume_uid = CostumeInfo.uid;

		packet.AddBsonPacket(data, PacketType.Costume_UnEquip);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}
}
