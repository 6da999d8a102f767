/*
 * Bridges Unity to the Android activity and the iOS store for push registration, in-app billing
 * and restarting the game. Awake fetches the current activity through UnityPlayer, and Start
 * initializes billing once; the Android billing methods do nothing until that has happened. A
 * purchase runs in two steps that must come in order: BuyStart stores the store's JSON receipt,
 * and BuyEnd parses its orderId and passes it, the JSON and the signature to InAppManager.
 * ReStartGame tears down the connection, the bundles and every scene object, then reloads the
 * first scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PlatformHelper : MonoBehaviour
{
    private static string androidJavaClassName = "com.unity3d.player.UnityPlayer";

    public System.Text.UTF8Encoding _encoding = new System.Text.UTF8Encoding();

    private static PlatformHelper instance;
    /// <summary>
    /// Lazily looks up the GameObject named PlatformHelper. If none exists, GetComponent is called
    /// on null and a NullReferenceException is thrown.
    /// </summary>
    public static PlatformHelper Instance
    {
        get
        {
            if (!instance)
            {
                instance = GameObject.Find("PlatformHelper").GetComponent<PlatformHelper>();
            }
            return instance;
        }
    }

    private static string MAT_ADVERTISER_ID = "YOUR_MAT_ADVERTISER_ID";
    private static string MAT_CONVERSION_KEY = "YOUR_MAT_CONVERSION_KEY";

    bool isMatInit = false;
    bool isTAInit = false;
    public bool isStarted = false;    

    public string ClientVersion = "1.0.2";


    AndroidJavaClass _androidJavaClass;
    AndroidJavaObject _androidInstance;

    bool _bInitBilling = false;
    
    private string _originalJson = string.Empty;

    /// <summary>
    /// Every native call below uses the activity reference fetched here, and DontDestroyOnLoad
    /// keeps this object across scene loads.
    /// </summary>
    void Awake()
    {
        _androidJavaClass = new AndroidJavaClass(androidJavaClassName);
        if (_androidJavaClass != null)
        {
            _androidInstance = _androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }
    
    IEnumerator Start()
    {
        InitBilling();

        isStarted = true;
        
        AsatPlugin.Track();

        yield break;
    }

    public void InitCashSlide()
    {
        AndroidJavaClass _androidJavaClass = new AndroidJavaClass("com.evlerel.SKCOH.UnityPlayerNativeActivity");
        if (_androidJavaClass != null)
        {
            _androidJavaClass.CallStatic("InitCashSlide", _androidInstance);
        }
    }

    public static int GetBuildVersion()
    {
        int BUILD_VERSION = 300;
        return BUILD_VERSION;
    }

    public static bool IsInternetOk()
    {
        bool bInternetConnect = true;

        return bInternetConnect;
    }

    public static void Logout()
    {
        Application.Quit();
    }

    /// <summary>
    /// The client socket is shut and the bundles are unloaded first. Then every GameObject other
    /// than this one is destroyed, this one is destroyed last, and scene 0 is loaded.
    /// </summary>
    public void ReStartGame()
    {
        ClientSocket.Instance.Shutdown();
        if(ResourceManager.Instance._bUseBundle)
        {
            ResourceManager.Instance.BunndleUnload();
        }

        foreach (GameObject go in GameObject.FindObjectsOfType(typeof(GameObject)))
        {
            if(gameObject != go)
                GameObject.Destroy(go);
        }
        
        GameObject.Destroy(gameObject);

        Application.LoadLevel(0);
    }

    public void SendHSPUserLevel(string sendType)
    {
        // Acts only when ClientSocket and the user data exist and ClientSocket's _isTellanor is
        // false; it builds a level entry and logs the account level.
        if(ClientSocket.Instance != null && UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && !ClientSocket.Instance._isTellanor)
        {
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic.Add("level", UserInfo.Instance.UserInfoData.accountInfo.level.ToString());
            
            Debug.LogError(string.Format("HSPBip Report Level : {0}", UserInfo.Instance.UserInfoData.accountInfo.level.ToString()));
        }
        
    }

    public void RegistPush()
    {
        Debug.Log("Regist Push Start");
        if (_androidInstance != null)
        {
            Debug.Log("Regist Push Call");
            _androidInstance.Call("RegistPush");
            Debug.Log("Regist PushCalled");
        }
    }

    public void RegistPushKey(string key)
    {
        Debug.Log("Push Key" + key);
        // An empty key is ignored; a null key throws on Length.
        if (key.Length > 0)
        {
            LoginMain.Instance._pushKey = key;
        }
    }

    /// <summary>
    /// The flag makes the native InitBilling run once. BuyItem, BuyStart and BuyEnd check it and do
    /// nothing before it is set.
    /// </summary>
    public void InitBilling()
    {
        if (_bInitBilling == false)
        {
            _androidInstance.Call("InitBilling");
            _bInitBilling = true;
        }
    }

    public void BuyItem(string itemCode)
    {
        if (_bInitBilling && _androidInstance != null)
        {
            _androidInstance.Call("onBuyItem", itemCode);
        }
    }

    public void BuyStart(string originalJson)
    {
        Debug.LogError("Buy Start");
        if (_bInitBilling && _androidInstance != null)
        {
            _originalJson = originalJson;
        }
    }

    public void BuyEnd(string encodingSignature)
    {
        if (_bInitBilling && _androidInstance != null)
        {
            // Runs only after BuyStart has stored a non-empty JSON string; the orderId field of
            // that JSON becomes the order ID sent to InAppManager.
            if (_originalJson.Length > 0)
            {
                Newtonsoft.Json.Linq.JToken storeResponse = Newtonsoft.Json.Linq.JToken.Parse(_originalJson);
                InAppManager.Instance.SendInAppPurchase(storeResponse.Value<string>("orderId"), _originalJson, encodingSignature);
            }
        }
    }

    public void BuyIOSItem(string itemID)
	{
		// iOS purchases skip the Android billing flag and go straight to iOSManager; the
		// connecting UI is then shown.
		iOSManager.GetInstance().BuyItem(itemID);
		ConnectUI.Instance.Show();
	}

    public void SetSign(string cert)
    {
        Debug.LogError("inapp sign :: " + cert);
    }
}
