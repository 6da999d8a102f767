using UnityEngine;
using System.Runtime.InteropServices;
using System;
using System.Text;

/// <summary>
/// I os manager.
/// </summary>
public class iOSManager : MonoBehaviour 
{
	[DllImport ("__Internal")] private static extern void iOSInAppInit();
	
	[DllImport ("__Internal")] private static extern void iOSBuyItem(string strProductId);

	[DllImport ("__Internal")] private static extern void iOSRestoreCompletedTransactions ();

	private string strLog = "Unity3D iOS In App Purchase Sample";
	public string strPostMsg = string.Empty;
	
	private static iOSManager _instance;
	/// <summary>
	/// Created lazily on a new GameObject named "iOSManager" the first time it is requested.
	/// </summary>
	public static iOSManager GetInstance() 
	{
		if(_instance == null) 
		{
			_instance = new GameObject("iOSManager").AddComponent<iOSManager>();
		}
		return _instance;
	}
	
	/// <summary>
	/// Inits the app.
	/// </summary>
	public void InAppInit() 
	{
		// The __Internal entry points exist only in a native iOS build.
		iOSInAppInit(); 
	}
	
	/// <summary>
	/// Buys the item.
	/// </summary>
	/// <param name='strProductId'>
	/// String product identifier.
	/// </param>
	public void BuyItem(string strProductId) 
	{
        // Input stays locked until ResultBuyItem hides the panel.
        ClickLockPanel.Instance.Show();
        iOSBuyItem(strProductId);
    }
	
	/// <summary>
	/// Results the buy item.
	/// </summary>
	/// <param name='strResult'>
	/// String result.
	/// </param>
	public void ResultBuyItem(string strResult) 
	{
        SetLog("ResultBuyItem "+strResult);
		string 	strCheck = strResult;
		// "faileIAP" and "cancelIAP" are exact sentinel strings; any other text is treated as a
		// receipt.
		if (strCheck.Equals ("faileIAP")) 
		{
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("InappPurchase_Failed"));
        } 
		else if (strCheck.Equals ("cancelIAP")) 
		{
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("InappPurchase_Cancel"));
        } 
		else 
		{
			Encoding 	encoding 		= Encoding.UTF8;
			byte[] 	bufferMessage 	= encoding.GetBytes(strCheck);
			// The receipt is sent as Base64 of its UTF-8 bytes, with a null order id and a null
			// signature.
			InAppManager.Instance.SendInAppPurchase( null, Convert.ToBase64String (bufferMessage), null);
		}

		// The lock is hidden on all three paths.
		ClickLockPanel.Instance.Hide();
	}
	
	/// <summary>
	/// Restores the completed transactions.
	/// </summary>
	public void RestoreCompletedTransactions() 
	{
		iOSRestoreCompletedTransactions();
	}
	
	/// <summary>
	/// Results the restore item.
	/// </summary>
	/// <param name='strRestoreItemId'>
	/// String restore item identifier.
	/// </param>
	public void ResultRestoreItem(string strRestoreItemId) 
	{
        SetLog("ResultRestoreItem " + strRestoreItemId);
    }
	
	/// <summary>
	/// Sets the log.
	/// </summary>
	/// <param name='_strLog'>
	/// String log.
	/// </param>
	public void SetLog(string _strLog) 
	{
        strLog = _strLog;
    }
	
	/// <summary>
	/// Gets the log.
	/// </summary>
	/// <returns>
	/// The log.
	/// </returns>
	public string GetLog() 
	{
		return strLog;
	}
}
