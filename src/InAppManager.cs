/*
 * Handles the server side of in-app purchases and the client state around them. The first instance
 * becomes Instance and survives scene loads, and Start routes Inapp_Purchase replies to
 * RecvInAppPurchase. SendInAppPurchase sends the order id, receipt and signature, then waits for
 * that reply. RecvInAppPurchase turns the result code into a message; on success it first sends a
 * pending gift and then clears the local data. It refreshes shop and user info and reports revenue
 * taken from the shop's active product. isBuying is cleared after each reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// In app manager.
/// </summary>
public class InAppManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only, and that object is kept across scene loads.
    /// </summary>
    public static InAppManager Instance;
    /// <summary>
    /// Purchase sets this, and RecvInAppPurchase clears it after any reply, including a null
    /// packet.
    /// </summary>
    public	bool								isBuying = false;
    /// <summary>
    /// Recipient of a gift purchase. When it is non-empty, a successful reply sends the present
    /// before InitLocalData clears it.
    /// </summary>
    public string toUserId = string.Empty;

    #region -Inapp purchase toUserID
    private S2C_Inapp_Purchase _prInAppPurcase;

    #endregion

    private long myTransactionId;
    private string myReceipt;


    /// <summary>
    /// Store id cached by the last GetStoreId call, and cleared again by InitLocalData.
    /// </summary>
    private string                              strProductId        = string.Empty;
    private List<long> 		   					itemInfoList        = null;

    #region -Init functions
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Only the first instance persists; any later one is left to be unloaded with its
            // scene.
            DontDestroyOnLoad(gameObject);
        }
    }



    // Use this for initialization
    void Start ()
    {
        PacketManager.Instance.AddPacket (PacketType.Inapp_Purchase, RecvInAppPurchase) ;
    }
    #endregion
    public void InitLocalData()
    {
        toUserId = string.Empty;
        strProductId        = string.Empty;
    }
    //Actual purchase function
    public void Purchase(int productId)
    {
        isBuying = true;
    }



    public string GetStoreId(int productId)
    {
        // The GoogleID column of the StoreTableData row for productId serves as the store id.
        strProductId = Table<StoreTableData>.GetProperty(productId).GoogleID;
        return strProductId;
    }

#region -Inapp purchase toUserID

    /// <summary>
    /// forced close popup and Send FBEventLog, 
    /// Send Inapp Info, 
    /// Show AlertMessage  when successed purchase
    /// </summary>
    /// <param name="packet"></param>
    public void RecvInAppPurchase(CPacket packet)
    {
        if (packet != null)
        {
            _prInAppPurcase = packet.GetBsonPacket<S2C_Inapp_Purchase>();
            // Result codes with no case below fall to default, which shows only the raw code.
            switch((InAppResult)_prInAppPurcase.result)
            {
                case InAppResult.kSuccess:
                    // A gift bought for a friend goes to its recipient before the recipient is cleared.
                    if (!string.IsNullOrEmpty(toUserId))
                        ShopUI.Instance.Send_ShopUI_Present();
                    // This has to come after the present is sent, because it empties toUserId.
                    InitLocalData();
                    if(PlatformHelper.Instance != null){
                        PlatformHelper.Instance.SendHSPUserLevel("payment");

                    }
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUI_Purchase_Done"));

                    if (BigSizeEventPopupUI.Instance != null && BigSizeEventPopupUI.Instance._uiObj.activeSelf == true)
                    {
                        BigSizeEventPopupUI.Instance.HideExit();
                    }
					
                    // Shop info is refetched only while the shop is active in the hierarchy.
                    if(ShopUI.Instance.gameObject.activeInHierarchy == true){
                    ShopUI.Instance.Send_Shop_Info(false, ShopUI.LocalState.kUnknown);
					}
					
					
					if (UserInfo.Instance != null)
                    {
                        UserInfo.Instance.SendUserInfo();
                    }

                        // Revenue is reported in JPY from ShopUI's _activeProductData, which must
                        // still describe the bought product when the reply arrives.
                        AsatPlugin.EventWithPrice("purchase", "JPY", ShopUI.Instance._activeProductData.Won, 1);	
			
						var adjustEvent = new com.adjust.sdk.AdjustEvent ("ADJUST_PURCHASE_EVENT_TOKEN");								// Create event token.
						adjustEvent.setRevenue (ShopUI.Instance._activeProductData.Won, "JPY");											// Add revenue info.
						com.adjust.sdk.Adjust.trackEvent (adjustEvent);	
                break;
                case InAppResult.kMonthLimitTime:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUI_Purchase_Result_Month_Limit"));
                break;
                case InAppResult.kFail:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("InAppPurchaseFail"));
                break;
                case InAppResult.kHacking:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShopUIInAppResultkHacking"));
                break;

                case InAppResult.kHspError:
                    // The numeric result is appended after the localized text so the exact code is
                    // visible.
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Inapp_Purchase_HSP_Error") + "\nErrCode : " + _prInAppPurcase.result);
                break;
                case InAppResult.kUnkownErr:
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("InAppPurchaseUnkownErr") + "\nErrCode : " + _prInAppPurcase.result);
                break;
                default :
                {
                    MessageBoxUI.Instance.PushMessageBox("ErrCode : " + _prInAppPurcase.result);
                }
                break;
            }
        }
        else
        {
        }
        // Clearing isBuying on every path lets a new purchase start after any outcome.
        isBuying = false;   //resetting local value 
    }
#endregion

#region -제품별 데이터 세팅 함수

    private void SendFBEventLog()
    {
        string productName          = string.Empty;
        string productId            = string.Empty;

        string currency             = string.Empty;


        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters["ProductID"]     = strProductId;
        parameters["ProductName"]   = productName;
    }

    private void SendPartyTrackEventLog()
    {
        string productName = ShopUI.Instance._activeProductData.Name;
        string currency;

        double price = System.Convert.ToDouble(ShopUI.Instance._activeProductData.Won);
        currency = "KRW";
    }
#endregion

    /// <summary>
    /// Drops the first character, removes only the first comma and parses the rest: "$1,234.5"
    /// gives "1,234.5", then "1234.5", then 1234.5. "$1,234,567" keeps its second comma, and a null
    /// or empty string returns 0.
    /// </summary>
    public float ConvertStrToFloat(string strPrice)
    {
        if (!string.IsNullOrEmpty(strPrice))
        {
            // The first character is taken to be a currency sign and removed unchecked.
            strPrice = strPrice.Remove(0, 1);
            int strIndexOf = strPrice.IndexOf(",");
            // A comma at index 0, right after the removed sign, is not removed because the test is
            // > 0.
            if (strIndexOf > 0)
            {
                strPrice = strPrice.Remove(strIndexOf, 1);
            }
            return float.Parse(strPrice);
        }
        return 0;
    }

    public void SetActiveProductData()
    {

       
    }

    public void InAppItemInfos()
    {
    }

    public void SendInAppPurchase(string orderId, string _json, string encodingSignature)
    {
        CPacket packet = new CPacket();
        C2S_Inapp_Purchase c2s = new C2S_Inapp_Purchase();

        c2s.order_id = orderId;
        c2s.rsJson = _json;
        c2s.rsSignature = encodingSignature;
        // The os field is set to "AOS" for every caller of this method.
        c2s.os = "AOS";
        packet.AddBsonPacket(c2s, PacketType.Inapp_Purchase);
        // The server answers with an Inapp_Purchase packet, handled by RecvInAppPurchase.
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }
}
