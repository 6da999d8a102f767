/*
 * Loads game assets either from Unity's Resources folders or from asset bundles downloaded from a
 * CDN, and caches each lookup under its lower-cased key. StartBunddleLoad either marks loading as
 * done when bundles are off, or starts DownloadBundleTable. That coroutine reads the bundle table,
 * compares its version with the saved one, and either asks the user or agrees at once. Update then
 * downloads table rows one at a time through DownloadBundleData while _www is null, until the last
 * row saves the version and sets _bBundleLoaded. RetrieveObject checks the cache, then loaded
 * bundles, then Resources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 리소스를 관리한다.
/// </summary>
public class ResourceManager : MonoBehaviour 
{
	private static ResourceManager instance = null;
	/// <summary>
	/// When read before Awake has run, this finds a scene object named ResourceManager. The setter
	/// ignores any assignment while an instance is already held, including null.
	/// </summary>
	public static ResourceManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
				DontDestroyOnLoad(instance);
			}
			return instance;
		}
		set
		{
			if (instance)
			{
				return;
			}
			instance = value;
		}
	}
	
	public const string TownObjectPath = "Resources/Arts/Town/Objects/";
	public const string ArenaObjectPath = "REsources/Arts/Effect/fx_Share/";

	public UIPanel m_mainWindow;
    
    private List<GameObject> m_uiList = new List<GameObject>();
	
	/// <summary>
	/// Lookup results are stored here even when they are null, so a later call for the same key
	/// returns null without searching again.
	/// </summary>
	public Dictionary<string, Object> m_resourceMap = new Dictionary<string, Object>();
	
	public bool _bUseBundle = false;
	
	AssetBundle _bundleTable = null;
	bool _bLoadedBundleTable = false;
	
	public int _version = 0;
    public bool _bNeedPatch = false;
	public bool _bXMLDownloaded = false;
    public bool _bBundleLoaded = false;
    /// <summary>
    /// Rows 1 to _downloadEndCount of the bundle table are fetched in order, and row _downloadCount
    /// + 1 is the next one.
    /// </summary>
    public int _downloadCount = 0;
	public int _downloadEndCount = 0;
    /// <summary>
    /// This is -1 while no bundle download is active; Update copies the live WWW progress into it.
    /// </summary>
    public float _downloadProgress = -1.0f;

	List<DCBundle> _bundleList = new List<DCBundle>();
	public WWW _www = null;

	
	public bool _bAgree = false;
	
	string _cdnBundleTableURLReal = string.Empty;
	
	IEnumerator DownloadBundleTable()
	{
		while(Caching.ready == false)
		{
			yield return null;
		}
		// The version check may push a message box, so the coroutine waits until that UI exists.
		while(null == MessageBoxUI.Instance)
		{
			yield return new WaitForEndOfFrame();
		}
		
		WWW www = null;	
		
		_cdnBundleTableURLReal = string.Format("{0}{1}", ClientSocket.Instance._cdnInfo.address,"AndroidBundleTable.unity3d");
		www = new WWW(_cdnBundleTableURLReal);
		
		// Wait until the download is done
		yield return www;
		
		_bundleTable = string.IsNullOrEmpty(www.error) ? www.assetBundle : null;
		// On failure the login flow is still notified, but _bLoadedBundleTable stays false, so
		// Update never starts bundle downloads.
		if(_bundleTable == null)
		{
			www.Dispose();
			LoginMain.Instance.OnBundleTableDownload();
			yield break;
		}
		_bundleTable.LoadAll();
		
		//번들 테이블 초기화
		TextAsset textAsset = null;
		textAsset = _bundleTable.Load("AndroidBundleTable", typeof(TextAsset)) as TextAsset;
		if(textAsset)
		{
			DataTable.InitializeTable(textAsset.ToString(),"BundleTable");
			// Row 0 is a header, not a bundle: its path can request a cache wipe, and its version
			// is compared with the one saved after the last full download.
			if(Table<BundleProperty>.DataList[0]._resourcePath == "ClearCaching")
			{
				Caching.CleanCache();
			}
			
			_version = PlayerPrefs.GetInt("BundleVersion",-1);
			
			if(_version != Table<BundleProperty>.DataList[0]._version)
			{
				ConnectUI.Instance.Hide();
				// The message box gets this object and the name of DownloadStart, which sets
				// _bAgree; Update does not start downloading until then.
				MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("DataDownloadText"),this.gameObject,"DownloadStart");
				_bNeedPatch = true;
			}
			else
			{
				_bAgree = true;
			}
            // For example, a table of 4 rows gives 3, so rows 1, 2 and 3 are downloaded.
            _downloadEndCount = Table<BundleProperty>.Count - 1;
			_bLoadedBundleTable = true;

		}
		
		www.Dispose();

		LoginMain.Instance.OnBundleTableDownload();
	}
	
	void OnDestroy()
	{
		ClearRes();
		Instance = null;
	}
	
	void DownloadStart()
	{
		_bAgree = true;
    }
	

	public void ClearRes() 
	{ 
		m_resourceMap.Clear(); 
	}
	/// <summary>
	/// 번들 데이터를 다운로드해온다.
	/// </summary>
	IEnumerator DownloadBundleData(BundleProperty prop)
	{
		yield return new WaitForEndOfFrame();
		
		_www = WWW.LoadFromCacheOrDownload(string.Format("{0}{1}.unity3d", ClientSocket.Instance._cdnInfo.address,prop.BundleFileName), prop.Version);
		
		while(!_www.isDone)
		{
			yield return new WaitForSeconds (0.1f);
		}
		
		// A failure leaves _downloadCount unchanged and clears _www, so Update retries the same
		// row on a later frame.
		if(!string.IsNullOrEmpty(_www.error) || _www.assetBundle == null)
		{
			_downloadProgress = -1.0f;
			_www.Dispose();
			_www = null;
			yield break;
		}
		
		DCBundle bundle = new DCBundle(_www , prop.ResourcePath);
		_bundleList.Add(bundle);
		
		// The bundle named XML is flagged as soon as it arrives, before the whole set finishes.
		if(prop.BundleFileName.CompareTo("XML") == 0)
		{
			_bXMLDownloaded = true;
		}
		
        // With _downloadEndCount 3, rows 1 and 2 raise the count to 2, and row 3 finishes the set.
        // During the one-second wait _www is still set, so Update starts nothing new. The saved
        // version skips the prompt on the next launch.
        if( (_downloadCount+1) == _downloadEndCount)
        {
            yield return new WaitForSeconds(1);
            _bBundleLoaded = true;
            PlayerPrefs.SetInt("BundleVersion", Table<BundleProperty>.DataList[0].Version);
            PlayerPrefs.Save();
        }
        else
        {
            _downloadCount++;
			
        }
		_downloadProgress = -1.0f;
		_www.Dispose();
		_www = null;
	}

	void DownloadBundle()
	{
		// The loop starts at 1 because row 0 is the table header.
		for(int cnt=1;cnt<Table<BundleProperty>.Count;++cnt)
		{
			if(null == _www)
			{
				StartCoroutine(DownloadBundleData(Table<BundleProperty>.DataList[cnt]));
			}
		}
	}

	public void ReLoadBundleData()
	{
		foreach(DCBundle obj in _bundleList)
        { 
            obj._bundle.LoadAll();
		}
	}
	
	public void ReloadBackgroundBundleData()
	{
		foreach(DCBundle obj in _bundleList)
		{
			if(obj._path.Contains("Scene"))
			{
				obj._bundle.LoadAll();
			}
		}
	}
	

	void Awake()
	{
		if (instance)
		{
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
		_bAgree = false;
		DontDestroyOnLoad(this);
	}
	
	
	void Start () 
	{
	
	}


	/// <summary>
	/// 번들 스타트
	/// 번들로드가 완료되면 스테틱에 셋팅해줘야 다른곳에서 읽을 수 있음
	/// </summary>
	public void StartBunddleLoad()
	{
		// Without bundles nothing is downloaded, and Update stays idle.
		if(true == _bUseBundle)
		{
		    StartCoroutine(DownloadBundleTable());
		}
		else
		{
				_bBundleLoaded = true;
				LoginMain.Instance.OnBundleTableDownload();
		}  
	}

void OnApplicationQuit()
{
	BunndleUnload();
}

	public void BunndleUnload()
	{
		// Unload(true) also destroys objects already loaded from these bundles.
		if(_bBundleLoaded == true)
		{
			if(_bundleTable)
				_bundleTable.Unload(true);
			
			for(int cnt=0;cnt<_bundleList.Count;++cnt)
			{
				if(_bundleList[cnt]._bundle)
					_bundleList[cnt]._bundle.Unload(true);
			}
		}
	}
	
	void Update () 
	{
		if(true == _bUseBundle && false == _bBundleLoaded)
		{
			// A new download starts only while none is running, after the table has loaded and the
			// user has agreed.
			if(_bLoadedBundleTable && _bAgree && null == _www && _downloadCount < _downloadEndCount)
			{
				StartCoroutine(DownloadBundleData(Table<BundleProperty>.DataList[_downloadCount+1]));
			}
		
			if(null != _www)
			{
				_downloadProgress = _www.progress;
			}
		}
		
	}
	
	public void ResetUI()
	{
		m_uiList.Clear();
	}

	
	bool IsContainsKey(string key)
	{
		return m_resourceMap.ContainsKey(key);
	}
	
	//가능하면 RetrieveObject함수를 이용하여 리소스를 가져오세요.
	Object LoadObjectFromResources(string key)
	{
		// Keys arrive lower-cased from RetrieveObject, so "resources/sounds/click" becomes
		// "sounds/click".
		string removeString = key.Replace("resources/",string.Empty);
 	
        return Resources.Load(removeString);
	}
	
	
	public T RetrieveObject<T>(string key) where T : Object
	{
		key = key.ToLower();
		
		// A cached null is returned here as well.
		if (IsContainsKey(key) == true)
        {
			return m_resourceMap[key] as T;
        }
		
		string loadFilePath = key;
		T resTemp = null;
		
		
		// Other keys are looked up in bundles here. Without bundles they are loaded straight from
		// Resources and returned without being cached.
		if(!key.Contains("effect") && !key.Contains("sounds"))
		{
			if(_bUseBundle)
			{
				if(_bundleList.Count > 0)
				{
					for(int cnt=0;cnt<_bundleList.Count ;cnt++)
					{
						if(loadFilePath.Contains(_bundleList[cnt]._path))
						{
							// A bundle is chosen when the key contains its _path. The asset name
							// is the text after the last slash, so
							// "resources/arts/town/objects/house" loads "house".
							string finalPath = loadFilePath.Substring( loadFilePath.LastIndexOf("/")+1);

							resTemp = _bundleList[cnt]._bundle.Load(finalPath,typeof(T)) as T;
							break;
						}
					}
				}
				
			}
			//번들 사용 안 하면 외부 리소스 사용
			else
			{
				string removeString = key.Replace("resources/",string.Empty);
				T asset = Resources.Load(removeString) as T;
				return asset;
			}
		}
		
		
		
		
		// Effect and sound keys reach a bundle search only here.
		if(_bUseBundle)
		{
			if(_bundleList.Count > 0)
			{
				for(int cnt=0;cnt<_bundleList.Count ;cnt++)
				{
					if(loadFilePath.Contains(_bundleList[cnt]._path))
					{
						string finalPath = loadFilePath.Substring( loadFilePath.LastIndexOf("/")+1);
						
						resTemp = _bundleList[cnt]._bundle.Load(finalPath,typeof(T)) as T;
						break;
					}
				}
			}
		}
		
		// Keys containing "resources" fall back to Resources when no bundle supplied the asset.
		if ( key.Contains("resources") && resTemp == null)
		{
			resTemp = LoadObjectFromResources(key) as T;
		}

		// Add cannot hit an existing key, because a cache hit has already returned above.
		m_resourceMap.Add(key,resTemp);
        return resTemp;
	}
	
	/// <summary>
	/// 원하는 오브젝트 자원을 해제합니다.
	/// </summary>
	public void ReleaseObject<T>(string key) where T : Object
	{
		key = key.ToLower();
		// Only the cache entry is dropped, so the next RetrieveObject loads the asset again.
		m_resourceMap.Remove(key);
	}
	
	public static string CharacterPath()
	{
		return "Resources/Arts/Character/Prefab/";
	}

	public void LoadBundleScene(string sceneName)
	{
			for (int cnt = 0;cnt < Table<BundleProperty>.DataList.Length ; cnt++  )
			{
				// Names match case-insensitively, and the last matching row's request is kept.
				// While _www is set, Update starts no download until ClearWWW is called.
				if(Table<BundleProperty>.DataList[cnt].BundleFileName.ToLower().Equals(sceneName.ToLower()))
				{
					_www = WWW.LoadFromCacheOrDownload( string.Format("{0}{1}.unity3d", ClientSocket.Instance._cdnInfo.address,Table<BundleProperty>.DataList[cnt].BundleFileName), 
						Table<BundleProperty>.DataList[cnt].Version);
				}
			}
	}

	public void ClearWWW()
	{
		if(_www != null)
		{
			_www.Dispose();
			_www = null;
		}
	}
}
