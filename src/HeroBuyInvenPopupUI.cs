/*
 * Shows the cost and result of enlarging the hero inventory. UpdateDescription reads the user's
 * purchase count and current capacity, looks up the next purchase row in the hero inventory table,
 * and fills the before, after and price labels. OnClickExtend checks gems against that price and
 * sends the request with OnAfterExtend as the callback. OnAfterExtend maps the server result to a
 * success or limit message, the gem shortage prompt, or an error report. Show must run first,
 * because it sets the row id and price that OnClickExtend uses.
 */
using UnityEngine;

public class HeroBuyInvenPopupUI : MonoBehaviour
{
    public UILabel _txtTitle;       //예약영웅칸확장
    public UILabel _txtBefore;      //확장전
    public UILabel _txtAfter;       //확장후
    public UILabel _txtExtendPrice; //확장비용
    public UILabel _txtAskExtend;   //확장하시겠습니까?
    public UILabel _txtBtnCancel;   //취소
    public UILabel _txtBtnExtend;   //확장
    public UILabel _lblBefore;
    public UILabel _lblAfter;
    public UILabel _lblPrice;
    public UISprite _imgPriceIcon;

    /// <summary>
    /// Row id of the next purchase and its cost, both set by UpdateDescription and read by
    /// OnClickExtend.
    /// </summary>
    private int _addInvenId = 0;
    private int _extendPrice = 0;

    private bool _isFirstShow = true;

    void Start()
    {
    }

    void Localization()
    {
        if (_txtTitle != null)
        {
            _txtTitle.text = InGameMessageTable.GetPropertyFromLanguage( "HeroBuyInvenPopupUI_txtTitle" );
        }
        if (_txtBefore != null)
        {
            _txtBefore.text = InGameMessageTable.GetPropertyFromLanguage( "HeroBuyInvenPopupUI_txtBefore" );
        }
        if (_txtAfter != null)
        {
            _txtAfter.text = InGameMessageTable.GetPropertyFromLanguage( "HeroBuyInvenPopupUI_txtAfter" );
        }
        if (_txtExtendPrice != null)
        {
            _txtExtendPrice.text = InGameMessageTable.GetPropertyFromLanguage( "HeroBuyInvenPopupUI_txtExtendPrice" );
        }
        if (_txtAskExtend != null)
        {
            _txtAskExtend.text = InGameMessageTable.GetPropertyFromLanguage( "HeroBuyInvenPopupUI_txtAskExtend" );
        }
        if (_txtBtnCancel != null)
        {
            _txtBtnCancel.text = InGameMessageTable.GetPropertyFromLanguage( "HeroBuyInvenPopupUI_txtBtnCancel" );
        }
        if (_txtBtnExtend != null)
        {
            _txtBtnExtend.text = InGameMessageTable.GetPropertyFromLanguage( "HeroBuyInvenPopupUI_txtBtnExtend" );
        }
    }

    /// <summary>
    /// Localizes once, activates the object, then recomputes the figures on every call so they
    /// reflect the latest account data.
    /// </summary>
    public void Show()
    {  
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;   
        }

        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        UpdateDescription();
    }

    public void Hide()
    {
        if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The row id is the count of past purchases plus one. For example, after 2 purchases it is 3,
    /// and with 50 slots and Add_Inven 10 the after label shows 60. If the row is missing, the
    /// after label is emptied and the price shows 0. Missing account data reports error 101 and
    /// closes the popup.
    /// </summary>
    public void UpdateDescription()
    {
        if (UserInfo.Instance && UserInfo.Instance.UserInfoData != null && UserInfo.Instance.UserInfoData.accountInfo != null)
        {
            _extendPrice = 0;

            _addInvenId = UserInfo.Instance.UserInfoData.accountInfo.HeroInvenBuyCount + 1;
            int curBefore = UserInfo.Instance.UserInfoData.accountInfo.heroInvenCount;

            if (_lblBefore != null)
            {
                _lblBefore.text = curBefore.ToString();
            }

            if (_lblAfter != null && _lblPrice != null)
            {
                HeroItemInvenTableData tableData = Table<HeroItemInvenTableData>.GetProperty(_addInvenId);
                if (tableData != null)
                {
                    _extendPrice = tableData.CostItemCount;
                    _lblAfter.text = (curBefore + tableData.Add_Inven).ToString();
                    _lblPrice.text = _extendPrice.ToString( "N0" );

                    if (_imgPriceIcon != null)
                    {
                        // The price icon comes from the item row named by CostItemID.
                        ItemTableData itemTableData = Table<ItemTableData>.GetProperty( tableData.CostItemID );
                        if (itemTableData != null)
                        {
                            _imgPriceIcon.spriteName = itemTableData.IconID;
                        }
                    }
                }
                else
                {
                    _lblAfter.text = string.Empty;
                    _lblPrice.text = _extendPrice.ToString();
                }                
            }
        }
        else
        {
            ClientError(101);
            OnClickCancel();
        }
    }

    /// <summary>
    /// Closes every managed popup when a manager exists, otherwise hides only this one.
    /// </summary>
    public void OnClickCancel()
    {
        if (ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.HideAll();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Compares the user's gem count with _extendPrice from the last UpdateDescription; when the
    /// gems fall short, it shows the gem prompt instead of sending the request.
    /// </summary>
    public void OnClickExtend()
    {
        if (UserInfo.Instance.UserInfoData.gem < _extendPrice)
        {
            NeedGem();
        }
        else if (HeroInven.Instance)
        {
            HeroInven.Instance.HeroInvenExtend(OnAfterExtend, _addInvenId);
        }
    }

    /// <summary>
    /// Handles the extend reply. Result 0 shows the success message and closes, 1 shows the gem
    /// prompt, 2 shows the limit message and closes, and any other code goes to ClientError with
    /// the popup left open.
    /// </summary>
    private void OnAfterExtend(object packet)
    {
        if (packet != null)
        {
            S2C_Hero_Inven_Extend recvData = (S2C_Hero_Inven_Extend)packet;
            if (recvData != null)
            {
                switch (recvData.result)
                {
                    case 0:
                        {
                            if (MessageBoxUI.Instance)
                            {
                                string msg = InGameMessageTable.GetPropertyFromLanguage( "HeroBuyInvenPopupUI_msgExtendInvenSuccess" );
                                MessageBoxUI.Instance.PushMessageBox(msg);
                            }
                            OnClickCancel();
                            break;
                        }
                    case 1: { NeedGem(); break; }
                    case 2:
                        {
                            if (MessageBoxUI.Instance)
                            {
                                string msg = InGameMessageTable.GetPropertyFromLanguage( "HeroBuyInvenPopupUI_msgExtendInvenMax" );
                                MessageBoxUI.Instance.PushMessageBox(msg);
                            }
                            OnClickCancel();
                            break;
                        }
                    default:
                        {
                            ClientError(recvData.result);
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// The message box is given this gameObject and the method name OnClickGemShop as its button
    /// action.
    /// </summary>
    public void NeedGem()
    {
        if (MessageBoxUI.Instance)
        {
            string msg = InGameMessageTable.GetPropertyFromLanguage( "HeroBuyInvenPopupUI_msgNeedMoney" );
            string ok = InGameMessageTable.GetPropertyFromLanguage( "HeroBuyInvenPopupUI_msgBtnNeedMoney" ); ;
            MessageBoxUI.Instance.PushMessageBox(msg, this.gameObject, "OnClickGemShop", ok);
        }
    }

    /// <summary>
    /// Hides the popups for the shop, then opens the jewel view through the top bar; both
    /// singletons must exist.
    /// </summary>
    public void OnClickGemShop()
    {
        if (TopInfoUI.Instance && ManagementPopupUI.Instance)
        {
            ManagementPopupUI.Instance.ShopToHide();
            TopInfoUI.Instance.OnJewelButtonClick();
        }
    }

    /// <summary>
    /// Reports only while the hero management screen is current: 98 maps to kServerPass, 101 to
    /// kEquipBuyInvenPopupInitFail, and any other code to kServerError.
    /// </summary>
    void ClientError(int errorType)
    {
        if (ManagementUI.Instance && HeroManageUI.Instance &&
            ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroManageUI)
        {
            switch (errorType)
            {
                case 98:
                    HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kServerPass);
                    break;
                case 101:
                    HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kEquipBuyInvenPopupInitFail);
                    break;
                default:
                    HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kServerError);
                    break;
            }
        }
    }
}
