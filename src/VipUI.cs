/*
 * Drives the VIP panel, which shows the player's current VIP grade, lets them browse other grades
 * and buy one. Show fills the current-grade labels through SetVipInfo, which then picks a grade to
 * preview with SetNextVipInfo; the Next and Prev buttons move that preview one grade at a time.
 * Buying first asks for confirmation, then Send_Vip_Buy sends the chosen table id. Recv_Vip_Buy,
 * registered in Awake, refreshes inventory and user info and redraws once pending packets drain.
 * _curGrade, _curVipData, _buyVipData and _nextGrade carry the state between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VipUI : MonoBehaviour
{
    public static VipUI Instance;

    public GameObject _uiObj;
    public UILabel _staticLabel_Title;
    public UILabel _staticLabel_Enabled;
    public UILabel _label_VipName;
    public UILabel _label_VipTime;
    public UILabel _label_DetailInfo;
    public UILabel _staticLabel_VipPoint;
    public UILabel _label_VipPoint;
    public UILabel _label_NextVipName;
    public UILabel _label_VipPrice;
    public UILabel _staticLabel_Buy;
    public UILabel _label_NextVipDetailInfo;

    public UIButton _button_Buy;
    public UIButton _button_Next;
    public UIButton _button_Prev;

    public GameObject _detail_Info;
    public GameObject _next_Info;

    public UIViewport _next_Info_Viewport;

    /// <summary>
    /// The player's grade as of the last SetVipInfo; Update, pricing and Buy visibility all compare
    /// against it.
    /// </summary>
    int _curGrade;

    /// <summary>
    /// Replaced only when the table has a row for the current grade, so it can keep an earlier
    /// grade's data; pricing reads its OpenPoint.
    /// </summary>
    VipTableData _curVipData;
    /// <summary>
    /// Data for the previewed grade, set by SetNextVipInfo; Send_Vip_Buy sends its ID.
    /// </summary>
    VipTableData _buyVipData;

    /// <summary>
    /// The previewed grade, updated even when the table has no row for it.
    /// </summary>
    int _nextGrade;

    /// <summary>
    /// Set when leaving for the shop and cleared on each Show; this class never reads it.
    /// </summary>
    public bool _isGotoShop = false;

    /// <summary>
    /// Registers the buy reply handler and starts the panel inactive, so Show has to activate it
    /// before it updates.
    /// </summary>
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);       

        PacketManager.Instance.AddPacket(PacketType.Vip_Buy, new EventHandler(Recv_Vip_Buy));
    }

    /// <summary>
    /// Runs the first time the panel becomes active and turns the inner UI object on.
    /// </summary>
    void Start()
    {
        _uiObj.SetActive(true);
    }

    void Update()
    {
        // Escape closes the panel and skips the collider updates for that frame.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Hide();
            return;
        }
        // The current detail box takes collider hits only from grade 5 up and the preview box only
        // from grade 6 up; for example, at grade 4 both colliders are off.
        if (_curGrade < 5)
        {
            _detail_Info.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            _detail_Info.GetComponent<BoxCollider>().enabled = true;
        }
        if (_nextGrade < 6)
        {
            _next_Info.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            _next_Info.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Moves the preview one grade up; the Next button is hidden when the table has no row above.
    /// </summary>
    public void OnNextButtonClick()
    {
        SetNextVipInfo(_nextGrade + 1);
    }

    public void OnPrevButtonClick()
    {
        SetNextVipInfo(_nextGrade - 1);
    }

    /// <summary>
    /// Works out the same price that SetNextVipInfo shows, so the confirmation matches the label.
    /// </summary>
    public void OnBuyButtonClick()
    {
        int price = 0;

        if (_curGrade == 0)
        {
            price = _buyVipData.OpenPoint;
        }
        else
        {
            // Credits the unused days of the current grade: its OpenPoint divided by 30 and
            // floored, times the days left. For example, with current OpenPoint 3000, 10 days left
            // and a target of 5000: 3000/30 = 100, 100*10 = 1000, so the price is 4000.
            price = _buyVipData.OpenPoint - (int)Mathf.Floor(Mathf.Floor(_curVipData.OpenPoint / 30f) * UserInfo.Instance.GetVipExpireTimeDay());

            // If the credit covers the whole cost, the full price is used instead; a target of 900
            // with a credit of 1000 costs 900.
            if (price <= 0)
            {
                price = _buyVipData.OpenPoint;
            }

            // A target at or below the current grade is priced 0.
            if (_buyVipData.Grade <= _curVipData.Grade)
            {
                price = 0;
            }
        }        

        // The confirm action is named by the string "Send_Vip_Buy", with this component as its
        // target.
        MessageBoxUI.Instance.PushMessageBoxForVipBuyPopup(_buyVipData.Name, string.Format(InGameMessageTable.GetPropertyFromLanguage("Buy_Vip"), price.ToString("#,##0")), this, "Send_Vip_Buy", InGameMessageTable.GetPropertyFromLanguage("Buy"));
    }
    
    /// <summary>
    /// Closes the confirmation and sends only the previewed grade's table id; the Vip_Buy reply
    /// comes back to Recv_Vip_Buy.
    /// </summary>
    void Send_Vip_Buy()
    {
        MessageBoxUI.Instance.Hide();

        CPacket vipBuyRequest = new CPacket();
        var VipBuyData = new C2S_Vip_Buy();

        //Vip등급테이블 id값 전달
        VipBuyData.vip_table_id = _buyVipData.ID;

        vipBuyRequest.AddBsonPacket(VipBuyData, PacketType.Vip_Buy);

        ClientSocket.Instance.SendPacketWaitRequest(vipBuyRequest);
    }

    void Recv_Vip_Buy(CPacket packet)
    {
        var VipBuyData = packet.GetBsonPacket<S2C_Vip_Buy>();

        // A result code outside BuyVipResult matches no case and shows no message.
        switch((BuyVipResult)VipBuyData.result)
        {
            case BuyVipResult.kSuccess:
                // The inventory refresh is requested only if an inventory object exists.
                if (ItemInven.Instance != null)
                {
                    ItemInven.Instance.Send_C2S_Item_Inven();
                }
                UserInfo.Instance.SendUserInfo();

                // The panel redraws only after the refresh requests are answered, so SetVipInfo
                // reads the updated grade and points.
                StartCoroutine(UpdateWait());
                
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BuyVipResult.kSuccess"));
                break;

            case BuyVipResult.kNotEnoughVipPoing:
                // The OK button calls BuyGem on this object, which leaves for the gem shop.
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("BuyVipResult.kNotEnoughVipPoing"), 
                    gameObject, 
                    "BuyGem", 
                    InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
                break;
        }
    }

    //VipPoint 부족 시 젬 상점으로 이동
    public void BuyGem()
    {
        // Hiding first restores the shop camera and the top bar before the jewel tab opens; the
        // tab opens only if a shop exists.
        Hide();

        if (ShopUI.Instance != null)
        {
            _isGotoShop = true;
            ShopUI.Instance.OnClickTopJewelButton();
        }
    }

    /// <summary>
    /// Polls every half second while any packet is waiting for a reply; if none is pending, it
    /// redraws at once.
    /// </summary>
    IEnumerator UpdateWait()
    {
        //기다리는 패킷이 끝날때까지 기다려준다음 VIP 정보 업데이트.
        while (PacketManager.Instance._recvWaitPacketSeq.Count > 0)
        {
            yield return new WaitForSeconds(0.5f);
        }

        SetVipInfo();
    }    
    
    public void OnClose()
    {
        Hide();
    }

    /// <summary>
    /// ShopUI.Instance must exist here, since it is used without a check, unlike in BuyGem.
    /// </summary>
    public void Show()
    {
        _isGotoShop = false;

        //전역 UI(상점)열려 있는 상태일 경우, 닫히도록 한다.
        if (ShopUI.Instance.gameObject.activeSelf)
        {
            // Turned off while this panel is shown and turned back on by Hide, so the two must
            // stay paired.
            ShopUI.Instance._draggableCamera.gameObject.SetActive(false);
        }

        TopInfoUI.Instance.Hide();

        gameObject.SetActive(true);

        SetVipInfo();
    }

    void SetVipInfo()
    {
        // Grade and points are reread from UserInfo on every Show and after every purchase.
        int grade = UserInfo.Instance.GetVipGrade();
        _curGrade = grade;

        VipTableData dataVIP = VipTable.GetPropertyFromGrade(grade);      

        // With no table row for the grade, the labels and _curVipData keep their earlier values.
        if (dataVIP != null)
        {
            _curVipData = dataVIP;

            _label_VipName.text = dataVIP.Name;
            _label_VipTime.text = UserInfo.Instance.GetVipExpireTime();
            _label_DetailInfo.text = dataVIP.ToolTip;
        }      

        _label_VipPoint.text = (UserInfo.Instance.UserInfoData.vip_point).ToString("#,##0");

        // Previews the next grade if it exists, otherwise the current one; at the top grade this
        // leaves Buy hidden.
        if (VipTable.GetPropertyFromGrade((grade + 1)) != null)
        {
            SetNextVipInfo((grade + 1));
        }
        else
        {
            SetNextVipInfo(grade);
        }        
    }

    /// <summary>
    /// Sets the preview grade and, when the table has a row for it, the name, price and tooltip;
    /// the price uses the same credit rule as OnBuyButtonClick.
    /// </summary>
    void SetNextVipInfo(int grade)
    {
        _nextGrade = grade;
        VipTableData dataVIP = VipTable.GetPropertyFromGrade(grade);

        if (dataVIP != null)
        {
            _buyVipData = dataVIP;
            _label_NextVipName.text = dataVIP.Name;

            // At grade 0 the full OpenPoint is charged, with no credit.
            if (_curGrade == 0)
            {
                _label_VipPrice.text = dataVIP.OpenPoint.ToString("#,##0");
            }
            else
            {
                int price = dataVIP.OpenPoint - (int)Mathf.Floor(Mathf.Floor(_curVipData.OpenPoint / 30f) * UserInfo.Instance.GetVipExpireTimeDay());

                if (price <= 0)
                {
                    price = dataVIP.OpenPoint;
                }

                if (dataVIP.Grade <= _curVipData.Grade)
                {
                    price = 0;
                }

                _label_VipPrice.text = price.ToString("#,##0");
            }
            
            _label_NextVipDetailInfo.text = dataVIP.ToolTip;
        }

        // Next shows only when the table has a row one grade above the preview.
        if (VipTable.GetPropertyFromGrade((grade + 1)) == null)
        {
            _button_Next.gameObject.SetActive(false);
        }
        else
        {
            _button_Next.gameObject.SetActive(true);
        }

        if (VipTable.GetPropertyFromGrade((grade - 2)) == null)
        {
            _button_Prev.gameObject.SetActive(false);
        }
        else
        {
            _button_Prev.gameObject.SetActive(true);
        }

        // Buy shows only for grades above the current one: with current grade 2, preview 3 shows
        // it and preview 2 hides it.
        if (_curGrade < grade)
        {
            _button_Buy.gameObject.SetActive(true);
        }
        else
        {
            _button_Buy.gameObject.SetActive(false);
        }

        if (_next_Info_Viewport != null)
        {
            // The viewport goes back to a fixed local position on every preview change.
            _next_Info_Viewport.GetComponent<Transform>().localPosition = new Vector3(10474.56f, 55.0f, 0.0f);
        }
    }

    /// <summary>
    /// Undoes Show: turns the shop camera back on if the shop is open, shows the top bar and
    /// deactivates the panel.
    /// </summary>
    public void Hide()
    {
        if (ShopUI.Instance.gameObject.activeSelf)
        {
            ShopUI.Instance._draggableCamera.gameObject.SetActive(true);
        }

        TopInfoUI.Instance.Show();        

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike BuyGem, this sets _isGotoShop even when no shop exists, then opens the shop's VIP tab
    /// if there is one.
    /// </summary>
    public void OnClickVipShop()
    {
        Hide();

        _isGotoShop = true;

        if (ShopUI.Instance != null)
        {
            ShopUI.Instance.OnClickTopVipButton();
        }
    }
}
