/*
 * One shared modal dialog serves many screens, and the first instance to wake is kept as a
 * singleton. Each Push or MessageBoxFor method first calls ClearMessageBox, which puts back the
 * basic layout: button positions saved in Awake, the main label width, every optional sub-panel
 * hidden, the basic parts shown, and OK wired to close. The method then fills labels, points the
 * OK and Cancel UIButtonMessage components at a caller's GameObject and method name, and activates
 * the panel. The _isShopUI and _isAccountLevelUpUI flags are one-shot: set before a clear, they
 * keep the shop or level-up sub-panel alive through that single clear. OnCloseButtonClick hides
 * the panel and may raise the public animation lock flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageBoxUI : MonoBehaviour
{
    // singleton
    static public MessageBoxUI Instance;

    /// <summary>
    /// Main text label. Its width is captured in Awake into _mainLabelWidth and put back by
    /// ClearMessageBox, so a push that narrows it affects only that one showing.
    /// </summary>
    public UILabel          _message;

    // button
    public UIButton         _okButton;
    public UIButton         _cancelButton;
    /// <summary>
    /// NGUI UIButtonMessage: on click it sends functionName to target. Every push rewrites target
    /// and functionName, so a click always reaches whoever pushed last. ClearMessageBox resets OK
    /// to this panel's OnCloseButtonClick.
    /// </summary>
    public UIButtonMessage  _okButtonMessage;
    public UILabel          _okButtonLabel;
    public UIButtonMessage  _cancelButtonMessage;
    public UILabel          _cancelButtonLabel;
    public UIRoot           _uiRoot;

    public GameObject       _shopMessageBox;
    public GameObject       _objBasicLabel;
    public UISprite         _shopPriceIconImage;
    public UILabel          _shopPriceLabel;
    public UILabel          _shopAskBuyText;
    public UILabel          _shopProductName;
    public GameObject       _objCashLabel;
    public UISprite         _shopCashPriceIconImage;
    public UILabel          _shopCashPriceLabel;
    public UILabel          _shopCashAskBuyText;
    public UILabel          _shopCashProductName;
    public UILabel          _shopCashCancellation;
    public UILabel          _shopCashReadMore;
    public GameObject       _objReadMoreBox;
    public UILabel          _labelBtnOk;
    public UILabel          _labelCancellationMessage;

    /// <summary>
    /// One-shot flag read by ClearMessageBox. When it is true at clear time, _shopMessageBox is
    /// left as it is; the clear then resets the flag to false. That is why the shop overloads set
    /// it and activate the shop box before their inner PushMessageBox call, which clears.
    /// </summary>
    private bool            _isShopUI;

    public GameObject       _accountLevelUpBox;
    /// <summary>
    /// Same one-shot rule as _isShopUI, applied to _accountLevelUpBox. OnCloseButtonClick also
    /// checks whether that box is active before locking animations.
    /// </summary>
    private bool            _isAccountLevelUpUI;

    public UILabel          _textLevelUpTitle;

    /// <summary>
    /// Basic parts shown and hidden as a group. ClearMessageBox activates every non-null entry, and
    /// each custom-box push deactivates them again after its clear. The constants below name slots
    /// by index.
    /// </summary>
    public GameObject[]     _basicMessageObjs;
    private static int      BASIC_MESSAGE_LABEL           = 0;
    private static int      BASIC_MESSAGE_BUTTON_OK       = 1;
    private static int      BASIC_MESSAGE_BUTTON_CANCLE   = 2;
    private static int      BASIC_MESSAGE_BACKGROUND      = 3;
    /// <summary>
    /// Only this slot is read directly, by PushMessageBoxForExtendInven, which checks that the
    /// index is below the array length before using it.
    /// </summary>
    private static int      BASIC_MESSAGE_BACKGROUND_MESH = 4;

    // message box
    private Vector3         _saveOKButtonPos       = Vector3.zero;
    private Vector3         _saveCancelButtonPos   = Vector3.zero;

    public GameObject       _itemReplaceBox;
    public UILabel          _txtItemReplaceTitle;
    public UILabel[]        _txtItemReplaceConfirms;
    public UILabel          _lblItemReplaceUnEquip;
    public UILabel          _lblItemReplaceSell;
    public UIButton         _btnItemReplaceUnEquip;

    public GameObject       _chatRequestFriendBox;
    public UILabel          _lblChatRequestFriendMsg;
    public UIButton         _btnChatRequestOK;
    public UIButton         _btnChatRequestCancle;
    public UIButton         _btnChatRequestFriend;
    public UILabel          _txtChatRequestOK;
    public UILabel          _txtChatRequestCancle;
    public UILabel          _txtChatRequestFriend;

    /// <summary>
    /// Holds the msg argument of an ask-type friend request, which is used as the target user id.
    /// OnClickSendRequestFriend sends it. It is not cleared after sending, so it keeps its value
    /// until the next ask-type request overwrites it.
    /// </summary>
    private string          _strChatRequestUserId;

    public GameObject       _shopMaterialBox;
    public GameObject       _shopMaterialBubu;
    public GameObject       _shopMaterialCube;

    public GameObject       _shopEffectBox;

    public GameObject       _gameOptionBox;
    public UILabel          _lblGameOptionTitle;
    public UILabel          _lblGameOptionExplain;
    public UILabel          _lblGameOptionOK;
    public UILabel          _txtGameOptionClose;
    public UIButton         _btnGameOptionOK;
    public UIButton         _btnGameOptionClose;
    /// <summary>
    /// Home position of the game-option Close button. Vector3.zero means it has not been captured
    /// yet; the first PushMessageBoxForGameOption captures it, so it can later be restored after
    /// centering.
    /// </summary>
    private Vector3         _pstGameOptionClose;

    public GameObject       _plunderSpeedBox;
    public UISprite         _image_plunderSpeedIcon;
    public UILabel          _label_plunderSpeedExplan;
    public UILabel          _label_plunderSpeedName;

    /// <summary>
    /// Original width of _message, taken in Awake. It stays 0 if _message was null then.
    /// </summary>
    private int             _mainLabelWidth = 0;

    public GameObject       _vipUIBuyPopup;
    public UILabel          _label_VipUIBuyPopupTitle;
    public UILabel          _label_VipUIBuyPopupText;
    public UILabel          _label_VipUIBuyPopupOK;
    public UILabel          _label_VipUIBuyPopupClose;
    public UIButton         _button_VipUIBuyPopupOK;
    public UIButton         _button_VipUIBuyPopupClose;

    public GameObject       _extendInventoryBox;
    public UILabel          _lblExtendInventoryTitle;
    public UILabel          _lblExtendInventoryExplain;
    public UILabel          _lblExtendInventoryNotice;

    //ShopUI_Package_Box
    public GameObject        _shopUI_Package_Box;
    public ShopUIEventShopMsgBox _eventShopMsgBox;
    
    //Button (Package_Ok)
    public UIButtonMessage   _btn_Month_Package_Ok;

    // 다운로드, PVP 등의 UI 닫힘까지 기다린 후 애니 플레이
    public bool _isLockAniPlayTown = false; 
    public bool _isLockAniPlayPvp = false;

    // guild_make
    public GameObject       _obj_guild_shop;
    public UILabel          _label_guild_shop_ask;
    public UILabel          _label_guild_shop_explain;
    public UISprite         _sp_guild_shop_price_icon;
    public GameObject       _guildMakeBox;
    public GameObject       _objGuildMakeState1;
    public GameObject       _objGuildMakeState2;
    public UITable          _tblGuildMakeState1;
    public UISprite         _sprGuildMakeState1Coin;
    public UILabel          _lblGuildMakeState1Coin;
    public UISprite         _sprGuildMakeState1Gem;
    public UILabel          _lblGuildMakeState1Gem;
    public UILabel          _lblGuildMakeState1StartCoin;
    public UITable          _tblGuildMakeState2;
    public UILabel          _lblGuildMakeState2NeedCoin;
    public UILabel          _lblGuildMakeState2StartGem;
    public UILabel          _lblGuildMakeState2BuyGem;

    // EquipInfoPopup
    [Header("EquipInfoPopupUI_SellOne")]
    public GameObject       _equipInfoPopupSellOneBox;
    public UILabel          _txtEquipInfoPopupSellOneAsk;
    public UILabel          _lblEquipInfoPopupSellOnePrice;
    [Header("EquipInfoPopupUI_EquipAttribute")]
    public GameObject       _equipInfoPopupEquipAttributeBox;
    public UILabel          _lblEquipInfoPopupEquipAttributeAsk;
    public UILabel          _lblEquipInfoPopupEquipAttributeExplain;

    // Mail All Take
    [Header("MailUI")]
    public GameObject       obj_MailUIAllTake;                  // 실제 알림창 프리팹이 들어갈 놈
    public UITable          table_MailUI_getItemList;           // 받은 아이템 리스트가 들어갈 놈
    public GameObject       pref_getItemSlot;                   // 받은 아이템 하나
    public UIDraggableCamera draggblecamera_MailUI;             // 알림창에 들어갈 드래그 카메라
    public SpringPosition   springposition_MailUI;              // 알림창에 들어갈 스프링포지션
    public UILabel          label_MailUI_OKbtn;                 // 우측 하단 Ok 버튼 텍스트
    public UIButtonMessage  btnMessage_MailUI_OKbtn;            // 우측 하단 Ok 버튼 메시지
    public UILabel          static_label_MailUI_info;           // 우측 하단 문구

    // Cash 추가, 업그레이드 메시지박스
    [Header("CashUpgradeMessage")]
    public    GameObject     obj_cashUpgrade;
    public    UILabel        label_cashupgrade_message_1;
    public    UILabel        label_cashupgrade_message_2;
    public    UILabel        label_cashCount;

    /// <summary>
    /// Guards the one-time fill of the mail info label. It only becomes true if the data table was
    /// already loaded when Awake ran; otherwise the label keeps its prefab text.
    /// </summary>
    private bool isFirst = false;

    /// <summary>
    /// Runs before any push. It must capture button positions and label width while they still hold
    /// their layout values, because every later push moves or resizes them.
    /// </summary>
    private void Awake()
    {
        // A second copy removes itself and returns before touching the shared fields, so Instance
        // stays the first panel.
        if (Instance)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }
        Instance = this;
        // Starting inactive matters because the guarded push methods refuse to show anything while
        // gameObject.active is true.
        this.gameObject.SetActive(false);

        _saveOKButtonPos = _okButton.transform.localPosition;
        _saveCancelButtonPos = _cancelButton.transform.localPosition;

        if (_message != null)
        {
            _mainLabelWidth = _message.width;
        }

        if (false == isFirst && DataTable.IsLoaded && null != static_label_MailUI_info)
        {
            isFirst = true;
            static_label_MailUI_info.text = InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_AllRecvMail_InfoText");
        }
    }

    // 타운에서 ui보여야할상황에 히어로ui가 켜져있는상황이였음.
    // connectui _donhideui가 잘못되어있어서 그런것이니 이상한곳에 _hide를 두어 이런 이상한 사태가 발생되지않도록 조치
    private void OnEnable()
    {
        if (ConnectUI.Instance != null)
        {
            if (ConnectUI.Instance._donHideUI)
            {
                ConnectUI.Instance._donHideUI = false;
            }
        }
    }

    // connect 전용으로 사용하고 있다.
    // 버튼이 두개 일 때는 PushMessageBox(string str, GameObject target, string fuctionName, string okButtonLabel, GameObject cancelTarget, string cancelFunctionName, string cancelButtonLabel) 를 이용
    public void PushMessageBox( string str )
    {
        // 현재 창이 떠 있으면 다시 메세지 박스를 보여주지 않는다.
        if (this.gameObject.active == true)
        {
            return;
        }

        ClearMessageBox();

        // Centers OK at x = 0 and keeps its y and z, since Cancel is hidden below.
        _okButton.transform.localPosition = new Vector3(0.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);
        
        _message.text = str;

        // A label taller than 30 units (multi-line text) is left-aligned; a single short line
        // stays centered. ClearMessageBox has already set Left, so the else branch is what centers
        // short messages.
        if( _message.height > 30 )
        {
            _message.alignment = NGUIText.Alignment.Left;
        }
        else
        {
            _message.alignment = NGUIText.Alignment.Center;
        }

        _okButtonLabel.text             = InGameSystemMessage.GetPropertyFromLanguage("Ok");
        _okButtonMessage.target         = this.gameObject;
        _okButtonMessage.functionName   = "OnCloseButtonClick";

        _cancelButtonLabel.text         = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
        _cancelButtonMessage.target     = this.gameObject;
        _cancelButtonMessage.functionName = "OnCloseButtonClick";
        
        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(_okButton.gameObject, true);
        // Cancel is wired to close but hidden, so OK is the only way out.
        NGUITools.SetActive(_cancelButton.gameObject, false);
    }

    /// <summary>
    /// Unlike the other basic overloads, this one has no active check: it always replaces the
    /// current content. Both buttons end up hidden, so the panel stays until code calls Hide,
    /// OnCloseButtonClick, or a push that clears and reconfigures it.
    /// </summary>
    public void PushMessageBoxOffButton( string str )
    {
        ClearMessageBox();

        _okButton.transform.localPosition = new Vector3(0.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);
        
        _message.text = str;

        if( _message.height > 30 )
        {
            _message.alignment = NGUIText.Alignment.Left;
        }
        else
        {
            _message.alignment = NGUIText.Alignment.Center;
        }

        _okButtonLabel.text             = InGameSystemMessage.GetPropertyFromLanguage("Ok");
        _okButtonMessage.target         = this.gameObject;
        _okButtonMessage.functionName   = "OnCloseButtonClick";

        _cancelButtonLabel.text         = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
        _cancelButtonMessage.target     = this.gameObject;
        _cancelButtonMessage.functionName = "OnCloseButtonClick";
        
        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(_okButton.gameObject, false);
        NGUITools.SetActive(_cancelButton.gameObject, false);
    }

    /// <summary>
    /// Single OK button that sends fuctionName to the caller's target. Cancel is reset to close but
    /// stays hidden. Like the one-argument form, it is ignored while the panel is active.
    /// </summary>
    public void PushMessageBox( string str, GameObject target, string fuctionName )
    {
        // 현재 창이 떠 있으면 다시 메세지 박스를 보여주지 않는다.
        if (this.gameObject.active == true)
        {
            return;
        }

        ClearMessageBox();
        
        _okButton.transform.localPosition = new Vector3(0.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);
        
        _message.text = str;

        if( _message.height > 30 )
        {
            _message.alignment = NGUIText.Alignment.Left;
        }
        else
        {
            _message.alignment = NGUIText.Alignment.Center;
        }

        _okButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
        _okButtonMessage.target = target;
        _okButtonMessage.functionName = fuctionName;

        _cancelButtonLabel.text             = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
        _cancelButtonMessage.target         = this.gameObject;
        _cancelButtonMessage.functionName   = "OnCloseButtonClick";

        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(_okButton.gameObject, true);
        NGUITools.SetActive(_cancelButton.gameObject, false);
    }

    /// <summary>
    /// Two-button confirm: OK sends to the caller, Cancel closes. The shop, effect and equip-info
    /// helpers reuse it with an empty message after preparing their own sub-panels. Because of the
    /// active check, a call made while the panel is open returns here with no layout change.
    /// </summary>
    public void PushMessageBox( string str, GameObject target, string fuctionName, string okButtonLabel )
    {
        // 현재 창이 떠 있으면 다시 메세지 박스를 보여주지 않는다.
        if (this.gameObject.active == true)
        {
            return;
        }

        ClearMessageBox();
        
        // Places OK at +144 and Cancel at -144. Cancel borrows OK's y and z so both sit on the
        // same row.
        _okButton.transform.localPosition = new Vector3(144.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);
        _cancelButton.transform.localPosition = new Vector3(-144.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);
        
        _message.text = str;

        if( _message.height > 30 )
        {
            _message.alignment = NGUIText.Alignment.Left;
        }
        else
        {
            _message.alignment = NGUIText.Alignment.Center;
        }

        // A null label falls back to the localized Ok text. An empty string is not null, so it
        // produces a blank button.
        if( okButtonLabel == null )
            _okButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
        else
            _okButtonLabel.text = okButtonLabel;
        
        _cancelButtonLabel.text             = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
        _cancelButtonMessage.target         = this.gameObject;
        _cancelButtonMessage.functionName   = "OnCloseButtonClick";

        _okButtonMessage.target = target;
        _okButtonMessage.functionName = fuctionName;

        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(_okButton.gameObject, true);
        NGUITools.SetActive(_cancelButton.gameObject, true);
    }

    // 이친구를 사용하면 connectUI를 초기화 시켜줘야 이상이 안생길것같은데요..? 
    public void PushMessageBox( string str, GameObject target, string fuctionName, string okButtonLabel, GameObject cancelTarget, string cancelFunctionName, string cancelButtonLabel )
    {
        ClearMessageBox();
        ConnectUI.Instance.Hide();

        // OK goes to +114 and Cancel to -144 on OK's row.
        _okButton.transform.localPosition = new Vector3(114.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);
        _cancelButton.transform.localPosition = new Vector3(-144.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);
        
        _message.text = str;

        if (_message.height > 30)
        {
            _message.alignment = NGUIText.Alignment.Left;
        }
        else
        {
            _message.alignment = NGUIText.Alignment.Center;
        }

        if (okButtonLabel == null)
            _okButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
        else
            _okButtonLabel.text = okButtonLabel;
        
        // A null Cancel label falls back to the localized Cancel text, the same rule as for OK.
        if (cancelButtonLabel == null)
            _cancelButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
        else
            _cancelButtonLabel.text = cancelButtonLabel;

        _okButtonMessage.target                 = target;
        _okButtonMessage.functionName           = fuctionName;

        // Cancel sends cancelFunctionName to cancelTarget. Passing null here leaves Cancel with no
        // receiver, instead of the close handler the other overloads use.
        _cancelButtonMessage.target             = cancelTarget;
        _cancelButtonMessage.functionName       = cancelFunctionName;

        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(_okButton.gameObject, true);
        NGUITools.SetActive(_cancelButton.gameObject, true);
    }

    /// <summary>
    /// Purchase confirmation. It activates the shop sub-box and sets _isShopUI first, so the
    /// ClearMessageBox inside the final PushMessageBox call keeps the box visible. Cash items use a
    /// separate label group, and everything else uses the basic one.
    /// </summary>
    public void PushMessageBox( string priceIconStr, string price, GameObject target, string functionName, string okButtonLabel, ItemTypeEnum itemType )
    {
        _shopMessageBox.SetActive(true);
        // The read-more panel starts hidden on each purchase prompt; OnClickCancellationReadMore
        // opens it.
        _objReadMoreBox.SetActive(false);
                
        _isShopUI = true;
        if(itemType != ItemTypeEnum.kCash)
        {
            _objBasicLabel.SetActive(true);
            _objCashLabel.SetActive(false);

            _shopPriceIconImage.spriteName  = priceIconStr;
            _shopPriceLabel.text            = price;
            _shopAskBuyText.text            = InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_Shop_AskBuy_Text");

            // The product name comes from the boss raid store while that store's object is active,
            // otherwise from the shop's active product. The localized suffix is appended in both
            // cases.
            if (BossRaidStore.Instance.gameObject.activeSelf)
            {
                _shopProductName.text           =  BossRaidStore.Instance.BuyItemData.Name + InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_ShopProductName");
            }
            else
            {
                _shopProductName.text           =  ShopUI.Instance.GetActiveProduct().Name + InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_ShopProductName");
            }

            _cancelButtonLabel.text         = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
            _cancelButtonMessage.target     = this.gameObject;
            _cancelButtonMessage.functionName = "OnCloseButtonClick";
            
            // Empty message text: the shop labels carry the content. OK sends functionName to
            // target, and a null okButtonLabel falls back to Ok.
            PushMessageBox(string.Empty, target, functionName, okButtonLabel);
        }
        else // Cash
        {
            _objBasicLabel.SetActive(false);
            _objCashLabel.SetActive(true);
            
            // 현재 한국어에서만 나이스캐쉬 아이템이 판매되고 있기 때문에 아이콘을 따로 지정.
            switch(LanguageManager.GetLanguage())
            {
                case LanguageEnum.kKorean :
                {
                    _shopCashPriceIconImage.spriteName = "KR";
                    break;
                }

                case LanguageEnum.kJapanese :
                {
                    _shopCashPriceIconImage.spriteName = "JP";
                    break;
                }

                default :
                {
                    _shopCashPriceIconImage.spriteName = "US";
                    break;
                }
            }
            _shopCashPriceLabel.text        = price;
            _shopCashAskBuyText.text        = InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_Shop_AskBuy_Text");
            _shopCashProductName.text       = ShopUI.Instance.GetActiveProduct().Name + InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_ShopProductName");
            
            // The cancellation and read-more labels are blanked on every cash prompt; their text
            // only appears in the read-more box.
            _shopCashCancellation.text      = string.Empty;
            _shopCashReadMore.text          = string.Empty;

            _cancelButtonLabel.text         = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
            _cancelButtonMessage.target     = this.gameObject;
            _cancelButtonMessage.functionName = "OnCloseButtonClick";

            PushMessageBox(string.Empty, target, functionName, okButtonLabel);
        }
    }

    // Cash message view update.
    public void OnClickCancellationReadMore()
    {
        _objReadMoreBox.SetActive(true);

        _labelBtnOk.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
        _labelCancellationMessage.text = InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_ShopCash_CancellationMore");
    }

    /// <summary>
    /// Closes only the read-more panel; the purchase prompt under it stays open.
    /// </summary>
    public void OnClickReadMoreBoxOKBtn()
    {
        _objReadMoreBox.SetActive(false);
    }

    /// <summary>
    /// Purchase prompt for effect items that shows a product sprite. It sets _isShopUI before the
    /// inner PushMessageBox so that call's clear leaves the shop box visible.
    /// </summary>
    public void PushMessageBoxForEffect( string priceIconStr, string price, GameObject target, string functionName, string okButtonLabel, string productImage)
    {
        _isShopUI = true;

        _shopPriceIconImage.spriteName  = priceIconStr;
        _shopPriceLabel.text            = price;
        _shopAskBuyText.text            = InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_Shop_AskBuy_Text");

        _cancelButtonLabel.text         = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
        _cancelButtonMessage.target     = this.gameObject;
        _cancelButtonMessage.functionName = "OnCloseButtonClick";

        if(_shopMessageBox != null)
        {
            // Searches every UISprite under the shop box, and each one named "Sprite_Item" gets
            // the product image. If none match, the previous image stays.
            UISprite[] sprites = _shopMessageBox.GetComponentsInChildren<UISprite>();

            for(int i=0; i < sprites.Length; i++)
            {
                if(sprites[i].name == "Sprite_Item")
                {
                    sprites[i].spriteName = productImage;
                }
            }
        }

        // The shop box has to be active before the inner call, since that call only preserves it
        // and never activates it.
        _shopMessageBox.SetActive(true);        
        PushMessageBox(string.Empty, target, functionName, okButtonLabel);
    }

    /// <summary>
    /// Level-up dialog with OK and a go-to-lobby Cancel. The box and its flag are set before
    /// ClearMessageBox so the clear keeps the box visible. The main label is disabled after the
    /// clear, because the clear re-enables it.
    /// </summary>
    public void PushMessageBoxForAccount()
    {
        _accountLevelUpBox.SetActive(true);
        _isAccountLevelUpUI = true;

        if(_textLevelUpTitle != null)
        {
            _textLevelUpTitle.text = InGameMessageTable.GetPropertyFromLanguage("AccountLevel");
        }

        ClearMessageBox();

        _message.enabled = false;

        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(_okButton.gameObject, true);
        NGUITools.SetActive(_cancelButton.gameObject, true);

        // ClearMessageBox has just restored the saved positions, so this re-save stores the same
        // values before the buttons are moved to ±132 on row -155.
        _saveOKButtonPos = _okButton.transform.localPosition;
        _saveCancelButtonPos = _cancelButton.transform.localPosition;

        _okButton.transform.localPosition = new Vector3(132.0f, -155.0f, Instance._okButton.gameObject.transform.localPosition.z);
        _okButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");

        _cancelButton.transform.localPosition = new Vector3(-132.0f, -155.0f, Instance._cancelButton.gameObject.transform.localPosition.z);
        _cancelButtonLabel.text = InGameMessageTable.GetPropertyFromLanguage("Label_MessageBoxUI_GoTo_Lobby");

        if (_cancelButtonMessage != null)
        {
            _cancelButtonMessage.target = this.gameObject;
            // Cancel runs WaitMoveToTownLobby on this panel. UIButtonMessage reaches it by name,
            // even though it is private.
            _cancelButtonMessage.functionName = "WaitMoveToTownLobby";
        }

        // Sets the before and after levels both to the current level and clears the level-up flag,
        // so AccountUI sees no pending level change after this dialog.
        if (AccountUI.Instance != null)
        {
            AccountUI.Instance._advBeforeLevel = UserInfo.Instance.UserInfoData.accountInfo.level;
            AccountUI.Instance._advAfterLevel = UserInfo.Instance.UserInfoData.accountInfo.level;
            AccountUI.Instance._isAccountLevelUp = false;
        }
    }

    /// <summary>
    /// Moving to the lobby goes through TopInfoUI's back-button handler when a TopInfoUI exists;
    /// otherwise it does nothing.
    /// </summary>
    private void GoToLobby()
    {
        if (TopInfoUI.Instance != null)
        {
            TopInfoUI.Instance.OnBackButtonClick();
        }
    }

    /// <summary>
    /// Swap prompt offering unequip or sell, built from its own sub-box with its own buttons. The
    /// basic parts are hidden after ClearMessageBox, because the clear turns them back on.
    /// </summary>
    public void PushMessageBoxForItemReplace( int priceUnequip, int priceSell )
    {
        ClearMessageBox();

        this.gameObject.SetActive(true);

        _itemReplaceBox.SetActive(true);

        // ClearMessageBox() 으로 해결이 가능한지 확인안된 부분.
        if (_basicMessageObjs != null)
        {
            for(int i = 0; i < _basicMessageObjs.Length; i++)
            {
                if (_basicMessageObjs[i] != null && _basicMessageObjs[i].activeSelf == true)
                    _basicMessageObjs[i].gameObject.SetActive(false);
            }
        }
        
        _txtItemReplaceTitle.text = InGameMessageTable.GetPropertyFromLanguage("_valueItemReplaceTitle");

        // _txtItemReplaceConfirms must hold at least two labels; both get the same confirm text.
        _txtItemReplaceConfirms[0].text = InGameMessageTable.GetPropertyFromLanguage("_valueItemReplaceConfirms");
        _txtItemReplaceConfirms[1].text = InGameMessageTable.GetPropertyFromLanguage("_valueItemReplaceConfirms");

        // Prices are formatted with "N0", so group separators follow the current culture: 12345
        // becomes "12,345" under en-US.
        _lblItemReplaceSell.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueItemReplaceSell"), priceSell.ToString("N0"));
        _lblItemReplaceUnEquip.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueItemReplaceUnEquip"), priceUnequip.ToString("N0"));

        // 가진 돈보다 탈착할 비용이 많으면 버튼 비활성화
        if (UserInfo.Instance != null && priceUnequip <= UserInfo.Instance.UserInfoData.gold)
        {
            _btnItemReplaceUnEquip.isEnabled = true;
        }
        else
        {
            _btnItemReplaceUnEquip.isEnabled = false;
        }
    }

    /// <summary>
    /// Friend-request dialog with two modes. In ask mode, msg holds the requested user id and
    /// userName is shown. Otherwise msg is shown as plain text with a single OK. A null or empty
    /// msg does nothing at all: the panel is not even shown.
    /// </summary>
    public void PushMessageBoxForRequestFriend( bool isAskRequest, string msg, string userName )
    {
        if (string.IsNullOrEmpty(msg) == false)
        {
            ClearMessageBox();

            this.gameObject.SetActive(true);

            _chatRequestFriendBox.SetActive(true);

            // ClearMessageBox() 으로 해결이 가능한지 확인안된 부분.
            if (_basicMessageObjs != null)
            {
                for(int i = 0; i < _basicMessageObjs.Length; i++)
                {
                    if (_basicMessageObjs[i] != null && _basicMessageObjs[i].activeSelf == true)
                        _basicMessageObjs[i].gameObject.SetActive(false);
                }
            }

            if (isAskRequest == true)
            {
                if (string.IsNullOrEmpty(userName) == false)
                {
                    _btnChatRequestOK.gameObject.SetActive(false);
                    _btnChatRequestCancle.gameObject.SetActive(true);
                    _btnChatRequestFriend.gameObject.SetActive(true);

                    _txtChatRequestCancle.text = InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxCancle");
                    _txtChatRequestFriend.text = InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxRequestFriend");

                    // The id is kept for OnClickSendRequestFriend; the displayed text uses only
                    // userName.
                    _strChatRequestUserId = msg;
                    _lblChatRequestFriendMsg.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxRequestFriendLbl"), userName);
                }
                else
                {
                    // Ask mode without a user name cannot be shown, so the panel that was just
                    // activated is closed again at once.
                    _chatRequestFriendBox.SetActive(false);

                    OnCloseButtonClick();
                }
            }
            else
            {
                _btnChatRequestOK.gameObject.SetActive(true);
                _btnChatRequestCancle.gameObject.SetActive(false);
                _btnChatRequestFriend.gameObject.SetActive(false);

                _txtChatRequestOK.text = InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxOK");
                _lblChatRequestFriendMsg.text = msg;
            }
        }
    }

    /// <summary>
    /// Info dialog for a plunder-speed item with a single centered OK that closes. Here _isShopUI
    /// is set after the clear, so it affects the next ClearMessageBox: that clear leaves
    /// _shopMessageBox, already hidden here, untouched and resets the flag.
    /// </summary>
    public void PushMessageBoxForPlunderSpeed(ItemTableData itemData)
    {
        ClearMessageBox();

        this.gameObject.SetActive(true);

        _shopMessageBox.SetActive(false);

        _isShopUI = true;

        NGUITools.SetActive(_okButton.gameObject, true);
        NGUITools.SetActive(_cancelButton.gameObject, false);

        _okButton.transform.localPosition = new Vector3(0.0f, _okButton.gameObject.transform.localPosition.y, Instance._okButton.gameObject.transform.localPosition.z);
        _okButtonLabel.text = _okButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Ok"); ;
       
        _plunderSpeedBox.gameObject.SetActive(true);

        // The icon comes from the shop's active product, while the name comes from itemData, so
        // ShopUI.Instance must have an active product when this is called.
        if(_image_plunderSpeedIcon != null)
            _image_plunderSpeedIcon.spriteName  = ShopUI.Instance.GetActiveProduct().Item_Icon;      

        if(_label_plunderSpeedName != null)
            _label_plunderSpeedName.text        = string.Format(InGameMessageTable.GetPropertyFromLanguage("TextPlunderSpeedExplean01"), itemData.Name); 

        if(_label_plunderSpeedExplan != null)
            _label_plunderSpeedExplan.text      = InGameMessageTable.GetPropertyFromLanguage("TextPlunderSpeedExplean02");
    }

    /// <summary>
    /// Shows one custom material sub-box in place of the basic layout. The three ShopMaterial
    /// variants differ only in which sub-object they activate; ClearMessageBox hides all three.
    /// </summary>
    public void PushMessageBoxForShopMaterial()
    {
        ClearMessageBox();        
                
        this.gameObject.SetActive(true);

        _shopMessageBox.SetActive(false);

        _isShopUI = true;

        if(_basicMessageObjs != null)
        {
            for(int i = 0; i < _basicMessageObjs.Length; i++)
            {
                if(_basicMessageObjs[i] != null && _basicMessageObjs[i].activeSelf == true)
                    _basicMessageObjs[i].gameObject.SetActive(false);
            }
        }
        
        _shopMaterialBox.gameObject.SetActive(true);
    }

    public void PushMessageBoxForShopMaterialBubu()
    {
        ClearMessageBox();        
                
        this.gameObject.SetActive(true);

        _shopMessageBox.SetActive(false);

        _isShopUI = true;

        if(_basicMessageObjs != null)
        {
            for(int i = 0; i < _basicMessageObjs.Length; i++)
            {
                if(_basicMessageObjs[i] != null && _basicMessageObjs[i].activeSelf == true)
                    _basicMessageObjs[i].gameObject.SetActive(false);
            }
        }
        
        _shopMaterialBubu.gameObject.SetActive(true);
    }       

    public void PushMessageBoxForShopMaterialCube()
    {
        ClearMessageBox();        
                
        this.gameObject.SetActive(true);

        _shopMessageBox.SetActive(false);

        _isShopUI = true;

        if(_basicMessageObjs != null)
        {
            for(int i = 0; i < _basicMessageObjs.Length; i++)
            {
                if(_basicMessageObjs[i] != null && _basicMessageObjs[i].activeSelf == true)
                    _basicMessageObjs[i].gameObject.SetActive(false);
            }
        }
        
        _shopMaterialCube.gameObject.SetActive(true);
    }

    // ShopUIMonthEvent
    public void PushMessageBoxForShopUIMonthEvent( GameObject target, string functionName )
    {
        ClearMessageBox();

        this.gameObject.SetActive(true);
        
        _shopMessageBox.SetActive(false);

        _isShopUI = true;

        // ClearMessageBox() 으로 해결이 가능한지 확인안된 부분.
        if (_basicMessageObjs != null)
        {
            for (int i = 0; i < _basicMessageObjs.Length; i++)
            {
                if (_basicMessageObjs[i] != null && _basicMessageObjs[i].activeSelf == true)
                    _basicMessageObjs[i].gameObject.SetActive(false);
            }
        }

        _shopUI_Package_Box.gameObject.SetActive(true);

        if (_btn_Month_Package_Ok != null)
        {
            _btn_Month_Package_Ok.target = target;
            _btn_Month_Package_Ok.functionName = functionName;
        }
    }



    // TownSomeone Request Friend.
    public void OnClickSendRequestFriend()
    {
        if (string.IsNullOrEmpty(_strChatRequestUserId) == false)
        {
            // The request goes out as a BSON packet of type Friend_Request_Other with the stored
            // user id, sent through the client socket's wait-for-response path.
            CPacket send = new CPacket();
            C2S_FriendRequest friendRequest = new C2S_FriendRequest();

            friendRequest.friend_request_user_uid = _strChatRequestUserId;
            send.AddBsonPacket(friendRequest, PacketType.Friend_Request_Other);
            ClientSocket.Instance.SendPacketWaitRequest(send);

            if (SomeoneUI.Instance != null)
                SomeoneUI.Instance.DisableRequestFriend();
        }

        _chatRequestFriendBox.SetActive(false);

        OnCloseButtonClick();
    }

    /// <summary>
    /// Option dialog with a title, text and Close, plus an optional OK. Both title and msg must be
    /// non-empty, or nothing happens and the panel is not shown.
    /// </summary>
    public void PushMessageBoxForGameOption(string title, string msg, MonoBehaviour target, string method, string strOK)
    {
        if (string.IsNullOrEmpty(title) == false && string.IsNullOrEmpty(msg) == false)
        {
            ClearMessageBox();
            this.gameObject.SetActive(true);
            _gameOptionBox.SetActive(true);

            // ClearMessageBox() 으로 해결이 가능한지 확인안된 부분.
            if (_basicMessageObjs != null)
            {
                for (int i = 0; i < _basicMessageObjs.Length; i++)
                {
                    if (_basicMessageObjs[i] != null && _basicMessageObjs[i].activeSelf == true)
                        _basicMessageObjs[i].gameObject.SetActive(false);
                }
            }

            _lblGameOptionTitle.text = title;
            _lblGameOptionExplain.text = msg;

            _txtGameOptionClose.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgBtnClose");

            // Captures the Close button's home position only once. Later calls reuse it after
            // centering has moved the button.
            if(_pstGameOptionClose == Vector3.zero)
                _pstGameOptionClose = _btnGameOptionClose.transform.localPosition;

            // OK appears only when target, method and strOK are all given. Clearing onClick before
            // adding means the delegate replaces the handler from an earlier showing instead of
            // stacking with it.
            if(target != null && string.IsNullOrEmpty(method) == false && string.IsNullOrEmpty(strOK) == false)
            {
                _btnGameOptionOK.gameObject.SetActive(true);
                _btnGameOptionClose.transform.localPosition = _pstGameOptionClose;

                EventDelegate del = new EventDelegate();
                del.Set(target, method);
                _btnGameOptionOK.onClick.Clear();
                _btnGameOptionOK.onClick.Add(del);

                _lblGameOptionOK.text = strOK;
            }
            else
            {
                _btnGameOptionOK.gameObject.SetActive(false);
                // Without OK, Close is centered at x = 0 and keeps its captured y and z.
                _btnGameOptionClose.transform.localPosition = new Vector3(0.0f, _pstGameOptionClose.y, _pstGameOptionClose.z);
            }
        }
    }

    /// <summary>
    /// VIP purchase popup. Unlike the option dialog, it always shows, even with an empty title or
    /// text. The OK button follows the same all-three-required rule and replace-not-stack handler
    /// setup.
    /// </summary>
    public void PushMessageBoxForVipBuyPopup(string title, string msg, MonoBehaviour target, string method, string strOK)
    {
        ClearMessageBox();
        this.gameObject.SetActive(true);
        _vipUIBuyPopup.SetActive(true);

        // ClearMessageBox() 으로 해결이 가능한지 확인안된 부분.
        if (_basicMessageObjs != null)
        {
            for (int i = 0; i < _basicMessageObjs.Length; i++)
            {
                if (_basicMessageObjs[i] != null && _basicMessageObjs[i].activeSelf == true)
                    _basicMessageObjs[i].gameObject.SetActive(false);
            }
        }

        _txtGameOptionClose.text = InGameSystemMessage.GetPropertyFromLanguage("Cancel");

        _label_VipUIBuyPopupTitle.text = title;
        _label_VipUIBuyPopupText.text = msg;

        if (target != null && string.IsNullOrEmpty(method) == false && string.IsNullOrEmpty(strOK) == false)
        {
            _button_VipUIBuyPopupOK.gameObject.SetActive(true);

            EventDelegate del = new EventDelegate();
            del.Set(target, method);
            _button_VipUIBuyPopupOK.onClick.Clear();
            _button_VipUIBuyPopupOK.onClick.Add(del);

            _label_VipUIBuyPopupOK.text = strOK;
        }
        else
        {
            _button_VipUIBuyPopupOK.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Notice text left-aligned at 90 % of the saved label width: 600 becomes 540. The next
    /// ClearMessageBox puts the width back. The alignment and width are applied even when the inner
    /// call returned because a message was already open.
    /// </summary>
    public void PushMessageBoxForHeroInfoCheck(string msg)
    {
        PushMessageBox(msg);
        if (_message != null)
        {
            _message.alignment = NGUIText.Alignment.Left;
            _message.width = (int)(_mainLabelWidth * 0.9);
        }
    }

    /// <summary>
    /// Buy prompt for more inventory. It does nothing unless priceCount is positive and one of the
    /// two hero list screens is active. The old hero list is checked first, and OK sends
    /// OnExtendInventory to whichever screen matched.
    /// </summary>
    public void PushMessageBoxForExtendInven(int priceCount)
    {
        if (0 < priceCount)
        {
            if (HeroListUI_OLD.Instance != null && HeroListUI_OLD.Instance.gameObject.activeSelf == true)
            {
                string getString = string.Empty;

                ClearMessageBox();

                _okButton.transform.localPosition = new Vector3(144.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);
                _cancelButton.transform.localPosition = new Vector3(-144.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);

                _cancelButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
                _cancelButtonMessage.target = this.gameObject;
                _cancelButtonMessage.functionName = "OnCloseButtonClick";

                _okButtonLabel.text = InGameMessageTable.GetPropertyFromLanguage("Buy");
                _okButtonMessage.target = HeroListUI_OLD.Instance.gameObject;
                _okButtonMessage.functionName = "OnExtendInventory";

                this.gameObject.SetActive(true);

                _extendInventoryBox.SetActive(true);

                // The main label object is hidden and only the background mesh slot of the basic
                // parts is turned off; the other basic parts stay visible around the inventory
                // box.
                _message.gameObject.SetActive(false);

                // ClearMessageBox() 으로 해결이 가능한지 확인안된 부분.
                if (BASIC_MESSAGE_BACKGROUND_MESH < _basicMessageObjs.Length && _basicMessageObjs[BASIC_MESSAGE_BACKGROUND_MESH] != null)
                    _basicMessageObjs[BASIC_MESSAGE_BACKGROUND_MESH].SetActive(false);                

                // Each text is set only if its localized string is non-empty and its label exists;
                // otherwise the label keeps its previous text. The explanation formats priceCount
                // into its first placeholder.
                getString = InGameMessageTable.GetPropertyFromLanguage("HeroListUI_ExtendInvenTitle");
                if (string.IsNullOrEmpty(getString) == false && _lblExtendInventoryTitle != null)
                {
                    _lblExtendInventoryTitle.text = getString;
                }

                getString = InGameMessageTable.GetPropertyFromLanguage("HeroListUI_ExtendInvenExplain");
                if (string.IsNullOrEmpty(getString) == false && _lblExtendInventoryExplain != null)
                {
                    _lblExtendInventoryExplain.text = string.Format(getString, priceCount); 
                }

                getString = InGameMessageTable.GetPropertyFromLanguage("HeroListUI_ExtendInvenNotice");
                if (string.IsNullOrEmpty(getString) == false && _lblExtendInventoryNotice != null)
                {
                    _lblExtendInventoryNotice.text = getString;
                }
            }
            else if (HeroUIEquipList.Instance != null && HeroUIEquipList.Instance.gameObject.activeSelf == true)
            {
                string getString = string.Empty;

                ClearMessageBox();

                _okButton.transform.localPosition = new Vector3(144.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);
                _cancelButton.transform.localPosition = new Vector3(-144.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);

                _cancelButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
                _cancelButtonMessage.target = this.gameObject;
                _cancelButtonMessage.functionName = "OnCloseButtonClick";

                _okButtonLabel.text = InGameMessageTable.GetPropertyFromLanguage("Buy");
                _okButtonMessage.target = HeroUIEquipList.Instance.gameObject;
                _okButtonMessage.functionName = "OnExtendInventory";

                this.gameObject.SetActive(true);

                _extendInventoryBox.SetActive(true);

                _message.gameObject.SetActive(false);

                // ClearMessageBox() 으로 해결이 가능한지 확인안된 부분.
                if (BASIC_MESSAGE_BACKGROUND_MESH < _basicMessageObjs.Length && _basicMessageObjs[BASIC_MESSAGE_BACKGROUND_MESH] != null)
                    _basicMessageObjs[BASIC_MESSAGE_BACKGROUND_MESH].SetActive(false);                

                getString = InGameMessageTable.GetPropertyFromLanguage("HeroListUI_ExtendInvenTitle");
                if (string.IsNullOrEmpty(getString) == false && _lblExtendInventoryTitle != null)
                {
                    _lblExtendInventoryTitle.text = getString;
                }

                getString = InGameMessageTable.GetPropertyFromLanguage("HeroListUI_ExtendInvenExplain");

                if (string.IsNullOrEmpty(getString) == false && _lblExtendInventoryExplain != null)
                {
                    _lblExtendInventoryExplain.text = string.Format(getString, priceCount);
                }

                getString = InGameMessageTable.GetPropertyFromLanguage("HeroListUI_ExtendInvenNotice");

                if (string.IsNullOrEmpty(getString) == false && _lblExtendInventoryNotice != null)
                {
                    _lblExtendInventoryNotice.text = getString;
                }
            }
        }
    }

    /// <summary>
    /// Event shop dialog. It hides the basic parts, activates the panel, then lets the event shop
    /// box configure itself for id. Setup runs after activation because ClearMessageBox has just
    /// hidden that box.
    /// </summary>
    public void PushMessageBoxForEventShop(int id)
    {
        ClearMessageBox();

        // ClearMessageBox() 으로 해결이 가능한지 확인안된 부분.
        if (_basicMessageObjs != null)
        {
            for (int i = 0; i < _basicMessageObjs.Length; i++)
            {
                if (_basicMessageObjs[i] != null && _basicMessageObjs[i].activeSelf == true)
                    _basicMessageObjs[i].gameObject.SetActive(false);
            }
        }
                
        this.gameObject.SetActive(true);
        
        _eventShopMsgBox.Setup(id);
        
    }

    /// <summary>
    /// Hero mix confirmation with a single OK sending to the caller. It is ignored while the panel
    /// is active. strOk is used as given with no fallback, and the alignment stays Left as set by
    /// ClearMessageBox.
    /// </summary>
    public void PushMessageBoxForHeroMixSelect(string str, GameObject target, string fuctionName, string strOk)
    {
        if (this.gameObject.active == true)
            return;

        ClearMessageBox();

        _okButton.transform.localPosition = new Vector3(0.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);

        _message.text = str;

        _okButtonLabel.text = strOk;
        _okButtonMessage.target = target;
        _okButtonMessage.functionName = fuctionName;

        _cancelButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
        _cancelButtonMessage.target = this.gameObject;
        _cancelButtonMessage.functionName = "OnCloseButtonClick";

        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(_okButton.gameObject, true);
        NGUITools.SetActive(_cancelButton.gameObject, false);
    }

    // guild_make
    public void MessageBoxForGuildShop(string askString, string explainString, string spriteName, GameObject targetObj, string fuctionName)
    {
        ClearMessageBox();

        _message.enabled = false;
        
        if (_obj_guild_shop != null)
        {
            _obj_guild_shop.SetActive(true);
        }

        if (_label_guild_shop_ask != null)
        {
            _label_guild_shop_ask.text = askString;
        }

        if (_label_guild_shop_explain != null)
        {
            // An empty explanation hides its label, so the layout has no blank line.
            if (string.IsNullOrEmpty(explainString))
            {
                _label_guild_shop_explain.gameObject.SetActive(false);
            }
            else
            {
                _label_guild_shop_explain.gameObject.SetActive(true);
                _label_guild_shop_explain.text = explainString;
            }
        }

        if (_sp_guild_shop_price_icon != null)
        {
            _sp_guild_shop_price_icon.spriteName = spriteName;
        }

        // Only OK is moved, to +144; Cancel keeps the saved position restored by ClearMessageBox.
        _okButton.transform.localPosition = new Vector3(144.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);

        _okButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
        _okButtonMessage.target = targetObj;
        _okButtonMessage.functionName = fuctionName;

        _cancelButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
        _cancelButtonMessage.target = this.gameObject;
        _cancelButtonMessage.functionName = "OnCloseButtonClick";

        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(_okButton.gameObject, true);
        NGUITools.SetActive(_cancelButton.gameObject, true);
    }

    /// <summary>
    /// Guild creation step one. If data or any of the three containers is null, nothing happens at
    /// all. Coin and gem rows hide when their strings are empty, and the table is asked to
    /// reposition so the remaining rows close up.
    /// </summary>
    public void MessageBoxForGuildState(GuildMakeStateUI.MessageBoxState1 data)
    {
        if (data != null && _guildMakeBox != null && _objGuildMakeState1 != null && _objGuildMakeState2 != null)
        {
            ClearMessageBox();

            _message.gameObject.SetActive(false);

            _guildMakeBox.gameObject.SetActive(true);
            _objGuildMakeState1.gameObject.SetActive(true);
            _objGuildMakeState2.gameObject.SetActive(false);
            
            if (_sprGuildMakeState1Coin != null && _lblGuildMakeState1Coin != null)
            {
                if (string.IsNullOrEmpty(data.strCoin))
                {
                    _sprGuildMakeState1Coin.gameObject.SetActive(false);
                }
                else
                {
                    _sprGuildMakeState1Coin.gameObject.SetActive(true);
                    _lblGuildMakeState1Coin.text = data.strCoin;
                }
            }

            if (_sprGuildMakeState1Gem != null && _lblGuildMakeState1Gem != null)
            {
                if (string.IsNullOrEmpty(data.strGem))
                {
                    _sprGuildMakeState1Gem.gameObject.SetActive(false);
                }
                else
                {
                    _sprGuildMakeState1Gem.gameObject.SetActive(true);
                    _lblGuildMakeState1Gem.text = data.strGem;
                }
            }

            if (_tblGuildMakeState1 != null)
            {
                // repositionNow makes the UITable lay out its children again, so rows hidden just
                // above leave no gaps.
                _tblGuildMakeState1.repositionNow = true;
            }

            if (_lblGuildMakeState1StartCoin != null && string.IsNullOrEmpty(data.strAsk) == false)
            {
                _lblGuildMakeState1StartCoin.text = data.strAsk;
            }

            // OK 버튼.
            if (_okButtonLabel != null && string.IsNullOrEmpty(data.strOK) == false)
            {
                _okButtonLabel.text = data.strOK;
            }

            // Target and method are overridden one at a time over the ClearMessageBox defaults.
            // With a target but no method, OnCloseButtonClick is sent to data.target; with a
            // method but no target, the method is sent to this panel.
            if (_okButtonMessage != null)
            {
                if (data.target != null)
                {
                    _okButtonMessage.target = data.target;
                }
                if (string.IsNullOrEmpty(data.method) == false)
                {
                    _okButtonMessage.functionName = data.method;
                }
            }

            // Cancel 버튼.
            if (_cancelButtonMessage != null)
            {
                _cancelButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
                _cancelButtonMessage.target = this.gameObject;
                _cancelButtonMessage.functionName = "OnCloseButtonClick";
            }

            NGUITools.SetActive(this.gameObject, true);
            NGUITools.SetActive(_okButton.gameObject, true);
            NGUITools.SetActive(_cancelButton.gameObject, true);
        }
    }

    /// <summary>
    /// Guild creation step two, the mirror of step one: the same null guard and OK and Cancel
    /// rules, with the step-two group shown. The buy-gem label hides when its text is empty.
    /// </summary>
    public void MessageBoxForGuildState(GuildMakeStateUI.MessageBoxState2 data)
    {
        if (data != null && _guildMakeBox != null && _objGuildMakeState1 != null && _objGuildMakeState2 != null)
        {
            ClearMessageBox();

            _message.gameObject.SetActive(false);

            _guildMakeBox.gameObject.SetActive(true);
            _objGuildMakeState1.gameObject.SetActive(false);
            _objGuildMakeState2.gameObject.SetActive(true);

            if (_lblGuildMakeState2NeedCoin != null && string.IsNullOrEmpty(data.strNeedCoin) == false)
            {
                _lblGuildMakeState2NeedCoin.text = data.strNeedCoin;
            }

            if (_lblGuildMakeState2StartGem != null && string.IsNullOrEmpty(data.strAsk) == false)
            {
                _lblGuildMakeState2StartGem.text = data.strAsk;
            }

            if (_tblGuildMakeState2 != null)
            {
                _tblGuildMakeState2.repositionNow = true;
            }
            
            if (_lblGuildMakeState2BuyGem != null)
            {
                if (string.IsNullOrEmpty(data.strBuyGem))
                {
                    _lblGuildMakeState2BuyGem.gameObject.SetActive(false);
                }
                else
                {
                    _lblGuildMakeState2BuyGem.gameObject.SetActive(true);
                    _lblGuildMakeState2BuyGem.text = data.strBuyGem;
                }
            }

            // OK 버튼.
            if (_okButtonLabel != null && string.IsNullOrEmpty(data.strOK) == false)
            {
                _okButtonLabel.text = data.strOK;
            }

            if (_okButtonMessage != null)
            {
                if (data.target != null)
                {
                    _okButtonMessage.target = data.target;
                }
                if (string.IsNullOrEmpty(data.method) == false)
                {
                    _okButtonMessage.functionName = data.method;
                }
            }

            // Cancel 버튼.
            if (_cancelButtonMessage != null)
            {
                _cancelButtonLabel.text = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
                _cancelButtonMessage.target = this.gameObject;
                _cancelButtonMessage.functionName = "OnCloseButtonClick";
            }

            NGUITools.SetActive(this.gameObject, true);
            NGUITools.SetActive(_okButton.gameObject, true);
            NGUITools.SetActive(_cancelButton.gameObject, true);
        }
    }

    // EquipInfoPopupUI_SellOne
    public void MessageBoxForEquipInfoPopupSellOne(GameObject target, string functionName, int price)
    {
        if (_equipInfoPopupSellOneBox != null && _txtEquipInfoPopupSellOneAsk != null && _lblEquipInfoPopupSellOnePrice != null)
        {
            ClearMessageBox();

            PushMessageBox(string.Empty, target, functionName, InGameSystemMessage.GetPropertyFromLanguage("Ok"));
            _txtEquipInfoPopupSellOneAsk.text = InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_txtEquipInfoPopupSellOneAsk");
            _lblEquipInfoPopupSellOnePrice.text = price.ToString();
            _equipInfoPopupSellOneBox.SetActive(true);
            _message.gameObject.SetActive(false);
        }
    }

    // EquipInfoPopupUI_EquipAttribute
    public void MessageBoxForEquipInfoPopupEquipAttribute(GameObject target, string functionName, string attributeName)
    {
        if (_equipInfoPopupEquipAttributeBox != null && _lblEquipInfoPopupEquipAttributeAsk != null && _lblEquipInfoPopupEquipAttributeExplain != null)
        {
            ClearMessageBox();

            PushMessageBox(string.Empty, target, functionName, InGameMessageTable.GetPropertyFromLanguage("EquipInfoPopupUI_txtBtnAttributeReplace"));
            _lblEquipInfoPopupEquipAttributeAsk.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_lblEquipInfoPopupEquipAttributeAsk"), attributeName);
            _lblEquipInfoPopupEquipAttributeExplain.text = 
                InGameMessageTable.GetPropertyFromLanguage("MessageBoxUI_lblEquipInfoPopupEquipAttributeExplain");

            _equipInfoPopupEquipAttributeBox.SetActive(true);
            _message.gameObject.SetActive(false);
        }
    }

    // MailUI
    public void MessageBoxMailUIAllTake(Dictionary<string, int> getItems)
    {
        // 메일돌릴 때 기존에 열려있던 메시지 박스가 켜지는걸 때잠시 꺼줌, 프리팹 잘못만든듯->ability->ui의 messageboxui
        {
            ClearMessageBox();

            // ClearMessageBox() 으로 해결이 가능한지 확인안된 부분.
            if (_basicMessageObjs != null)
            {
                for (int i = 0; i < _basicMessageObjs.Length; i++)
                {
                    if (_basicMessageObjs[i] != null && _basicMessageObjs[i].activeSelf == true)
                        _basicMessageObjs[i].gameObject.SetActive(false);
                }
            }
        }


        // 우선 table 비우기
        List<Transform> transList = new List<Transform>();

        // Children are collected first and then removed, because detaching a child changes
        // childCount and indices during the loop.
        for (int i = 0; i < table_MailUI_getItemList.transform.childCount; ++i)
        {
            Transform tran = table_MailUI_getItemList.transform.GetChild(i);
            transList.Add(tran);
        }

        for (int i = 0; i < transList.Count; ++i)
        {
            // Detaching before Destroy takes the slot out of the table at once. Destroy only
            // completes at the end of the frame, and the reposition below would otherwise still
            // see the old slots.
            transList[i].parent = null;
            Destroy(transList[i].gameObject);
        }
        

        // 알림창 보이기
        this.gameObject.SetActive(true);
        if (obj_MailUIAllTake != null)
            obj_MailUIAllTake.SetActive(true);

        // key 값 복사
        List<string> tempKeyList = new List<string>();
        foreach (var key in getItems)
        {
            tempKeyList.Add(key.Key);
        }

        // 참조
        GameObject table_MailUI = table_MailUI_getItemList.gameObject;
        // The viewport renders through the first Camera found on this panel or its parents.
        draggblecamera_MailUI.gameObject.GetComponent<UIViewport>().sourceCamera = this.GetComponentInParent<Camera>();

        // 받은 아이템 슬롯 하나 창을 ok버튼 위에 생성
        for (int i = 0; i < tempKeyList.Count; ++i)
        {
            if (tempKeyList[i] != null)
            {
                // Each key becomes a slot whose text formats the item name and its count from
                // getItems. Each slot is linked to the shared drag camera so dragging any slot
                // scrolls the list.
                GameObject slot = NGUITools.AddChild(table_MailUI, pref_getItemSlot);
                MessageBoxMailUISlot slotScript = slot.GetComponent<MessageBoxMailUISlot>();
                slotScript.label_ItemName.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("DailyReward_Reward_Label"), tempKeyList[i], getItems[tempKeyList[i]] );
                slotScript.dragcamera_ItemSlot.draggableCamera = draggblecamera_MailUI;
            }
        }
        // Asks the table to lay out the new slots again.
        table_MailUI_getItemList.repositionNow = true;

        // 기존에 있던 (스크롤뷰) 스프링포지션, 드래그카메라 초기화해서 처음부터 보여줌.
        springposition_MailUI.enabled = false;
        draggblecamera_MailUI.transform.localPosition = new Vector3(20000, -25, 0);

        // 기존에 있던 messagebox의 Ok 버튼 초기화(다른 창으로 이동하지 않게)
        label_MailUI_OKbtn.text = InGameSystemMessage.GetPropertyFromLanguage("Ok");
        // The mail box's own OK only closes the panel.
        btnMessage_MailUI_OKbtn.target = this.gameObject;
        btnMessage_MailUI_OKbtn.functionName = "OnCloseButtonClick";

        

    }

    // Cash Upgrade MessageBox
    public void CashUpgradeMessageBox(string message, int cashCount, GameObject target, string fuctionName)
    {
        if(this.gameObject.active == true)
        {
            return;
        }

        ClearMessageBox();

        // Cash UpgradeMessage 적용
        obj_cashUpgrade.SetActive(true);

        _okButton.transform.localPosition = new Vector3(144.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);
        _cancelButton.transform.localPosition = new Vector3(-144.0f, _okButton.gameObject.transform.localPosition.y, _okButton.gameObject.transform.localPosition.z);
        
        _message.text = string.Empty;
        label_cashupgrade_message_1.text = message;
        label_cashupgrade_message_2.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("UpgradeCash_Message"), cashCount);
        label_cashCount.text = cashCount.ToString();

        _okButtonLabel.text             = InGameSystemMessage.GetPropertyFromLanguage("Ok");
        _okButtonMessage.target         = target;
        _okButtonMessage.functionName   = fuctionName;

        _cancelButtonLabel.text         = InGameSystemMessage.GetPropertyFromLanguage("Cancel");
        _cancelButtonMessage.target     = this.gameObject;
        _cancelButtonMessage.functionName = "OnCloseButtonClick";

        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(_okButton.gameObject, true);
        NGUITools.SetActive(_cancelButton.gameObject, true);
    }

    // message box
    void ClearMessageBox()
    {
        if (_message != null)
            _message.alignment = NGUIText.Alignment.Left;
        _okButton.transform.localPosition = _saveOKButtonPos;
        _cancelButton.transform.localPosition = _saveCancelButtonPos;

        // Any open ConnectUI is hidden so it cannot show together with a message.
        if(ConnectUI.Instance)
        {
            ConnectUI.Instance.Hide();
        }

        // The one-shot flags are checked and then always reset, so a shop or level-up box survives
        // exactly one clear.
        if(_shopMessageBox != null && _isShopUI == false)
        {
            _shopMessageBox.SetActive(false);
        }
        _isShopUI = false;

        if(_accountLevelUpBox != null && _isAccountLevelUpUI == false)
        {
            _accountLevelUpBox.SetActive(false);
        }
        _isAccountLevelUpUI = false;

        // Undoes the disabled state left by the account and guild shop pushes.
        if (_message.enabled == false)
        {
            _message.enabled = true;
        }

        if (_itemReplaceBox != null && _itemReplaceBox.activeSelf == true)
        {
            _itemReplaceBox.SetActive(false);
        }

        if (_chatRequestFriendBox != null && _chatRequestFriendBox.activeSelf == true)
        {
            _chatRequestFriendBox.SetActive(false);
        }

        if (_gameOptionBox != null && _gameOptionBox.activeSelf == true)
        {
            _gameOptionBox.SetActive(false);
        }

        // Every basic part is made active again. Pushes that use their own sub-box switch them off
        // after this.
        if (_basicMessageObjs != null)
        {
            for (int i = 0; i < _basicMessageObjs.Length; i++)
            {
                if (_basicMessageObjs[i] != null && _basicMessageObjs[i].activeSelf == false)
                    _basicMessageObjs[i].gameObject.SetActive(true);
            }
        }

        if (_obj_guild_shop != null && _obj_guild_shop.activeSelf == true)
        {
            _obj_guild_shop.SetActive(false);
        }

        if (_shopMaterialBox != null && _shopMaterialBox.activeSelf == true)
        {
            _shopMaterialBox.SetActive(false);
        }

        if (_shopMaterialBubu != null && _shopMaterialBubu.activeSelf == true)
        {
            _shopMaterialBubu.SetActive(false);
        }

        if (_shopMaterialCube != null && _shopMaterialCube.activeSelf == true)
        {
            _shopMaterialCube.SetActive(false);
        }

        if (_plunderSpeedBox != null && _plunderSpeedBox.activeSelf == true)
        {
            _plunderSpeedBox.SetActive(false);
        }

        if (_shopUI_Package_Box != null && _shopUI_Package_Box.activeSelf == true)
        {
            _shopUI_Package_Box.SetActive(false);
        }

        if (_message.width != _mainLabelWidth)
        {
            _message.width = _mainLabelWidth;
        }

        // The VIP popup is hidden whenever it exists, without the activeSelf check used for the
        // others.
        if (_vipUIBuyPopup != null)
        {
            _vipUIBuyPopup.SetActive(false);
        }

        if (_extendInventoryBox != null && _extendInventoryBox.activeSelf == true)
        {
            _extendInventoryBox.SetActive(false);
        }

        if (_eventShopMsgBox != null && _eventShopMsgBox.gameObject.activeSelf == true)
        {
            _eventShopMsgBox.gameObject.SetActive(false);
        }

        // CommonMessageBox
        if (_guildMakeBox != null && _guildMakeBox.activeSelf == true)
        {
            _guildMakeBox.SetActive(false);
        }

        // EquipInfoPopupUI_SellOne
        if (_equipInfoPopupSellOneBox != null && _equipInfoPopupSellOneBox.activeSelf == true)
        {
            _equipInfoPopupSellOneBox.SetActive(false);
        }

        // EquipInfoPopupUI_EquipAttribute
        if (_equipInfoPopupEquipAttributeBox != null && _equipInfoPopupEquipAttributeBox.activeSelf == true)
        {
            _equipInfoPopupEquipAttributeBox.SetActive(false);
        }

        // MailUI
        if (obj_MailUIAllTake != null && obj_MailUIAllTake.activeSelf == true)
        {
            obj_MailUIAllTake.SetActive(false);
        }

        // CASH Upgrade MessageBox
        if (obj_cashUpgrade != null && obj_cashUpgrade.activeSelf == true)
        {
            obj_cashUpgrade.SetActive(false);
        }

        // Removing EventDelegates from OK keeps a handler from an earlier push from firing when
        // the standard OK is next used; OK then defaults to closing.
        _okButton.onClick.Clear();
        _okButtonMessage.target = this.gameObject;
        _okButtonMessage.functionName = "OnCloseButtonClick";
    }

    /// <summary>
    /// Default close handler. If the account level equals any of the three configured feature
    /// levels while the level-up box is active, it locks both animation flags before hiding. For
    /// example, if the team match level is 10, closing the level-up box at level 10 sets both
    /// flags.
    /// </summary>
    public void OnCloseButtonClick()
    {
        // With no account info the level check is skipped and the panel simply closes.
        if (UserInfo.Instance.UserInfoData.accountInfo != null)
        {
            if (UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("TeamMatchAccountLevel").Note ||
                UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("PlunderAccountLevel").Note ||
                UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("PvpArenaAccountLevel").Note)
            {
                if(_accountLevelUpBox.gameObject.activeSelf == true)
                {
                    _isLockAniPlayTown = true;
                    _isLockAniPlayPvp = true;
                }
            }
        }

        // Deactivating the panel is what lets the guarded push methods show again.
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Unequip choice of the item replace box: it calls the equip info screen with false, then
    /// closes.
    /// </summary>
    public void OnClickItemReplaceUnEquip()
    {
        if (HeroUIEquipInfo.Instance != null)
            HeroUIEquipInfo.Instance.OnEquipReplace(false);
        
        OnCloseButtonClick();
    }

    /// <summary>
    /// Sell choice: it calls the same equip info handler with true, then closes.
    /// </summary>
    public void OnClickItemReplaceSell()
    {
        if (HeroUIEquipInfo.Instance != null)
            HeroUIEquipInfo.Instance.OnEquipReplace(true);
    
        OnCloseButtonClick();
    }

    /// <summary>
    /// Plays the "open_shop" clip on the effect box's legacy Animation component.
    /// </summary>
    public void PlayAniOpenBox()
    {
        _shopEffectBox.animation.Play("open_shop");
    }

    /// <summary>
    /// Hides the panel without the level check or lock flags that OnCloseButtonClick applies.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Cancel handler of the level-up dialog. It locks the animation flags on the same three level
    /// matches, without checking the level-up box, then closes the panel. It loads the main lobby
    /// scene only when a TopInfoUI exists and is not already in main lobby state.
    /// </summary>
    private void WaitMoveToTownLobby()
    {
        if (UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("TeamMatchAccountLevel").Note ||
            UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("PlunderAccountLevel").Note ||
            UserInfo.Instance.UserInfoData.accountInfo.level == Table<GlobalTableData>.GetProperty("PvpArenaAccountLevel").Note)
        {
            _isLockAniPlayTown = true;
            _isLockAniPlayPvp = true;
        }

        if (this.gameObject.activeSelf == true)
        {
            this.gameObject.SetActive(false);
        }

        // Open screens are hidden before the scene load so they do not stay open behind the lobby.
        // If TopInfoUI is missing or already in main lobby state, only the panel closes.
        if (TopInfoUI.Instance != null && TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kMainLobbyUI)
        {
            // 현재 UI가 열려있을 때 빠져나가면 열린 UI 닫히지 않고 로비로 이동하여 닫도록 추가
            if (QuestLobbyUI.Instance != null && QuestLobbyUI.Instance.gameObject.activeSelf == true)
                QuestLobbyUI.Instance.Hide();
            if (TownBattleLobbyUI.Instance != null && TownBattleLobbyUI.Instance.gameObject.activeSelf == true)
                TownBattleLobbyUI.Instance.Hide();
            if (HeroUIManager.Instance != null && HeroUIManager.Instance.gameObject.activeSelf == true)
                HeroUIManager.Instance.Hide();
            if (MainLobbyUI.Instance != null && MainLobbyUI.Instance.gameObject.activeSelf == true)
                MainLobbyUI.Instance.Hide();
                        
            LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
        }
    }
}
