/*
 * Shows a loading screen while the login scene hands off to a new scene, then moves on to the
 * lobby. LoadSecene starts the LoadStart coroutine, which frees resources and the login UI before
 * starting an async load. Update tracks that load on the progress bar and label. When the load
 * finishes, Update starts WaitStart once, which hides the screen and loads "LobbyBridge". Only one
 * instance lives at a time, and its UIRoot survives scene loads.
 */
using UnityEngine;
using System.Collections;

public class LoginLoadingUI : MonoBehaviour
{
    private static LoginLoadingUI _instance;
    public static LoginLoadingUI Instance { get { return _instance; } }
    public UISprite _progressBar;
    public UILabel _loadingLabel;
    private AsyncOperation _asyncOperation = null;
    public string _loadSceneName;
    public static string UI_SCENE = "UIScene";
    private bool _bLoading;

    public UIRoot _root;

    public UIRoot _loginNGUILayer;
    public UIRoot _loginMssageBoxLayer;
    public Font _loginFont;


    private void OnDestroy()
    {
        // Only the live instance clears the static, so a duplicate destroyed in Awake leaves the
        // original in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }
    // Use this for initialization
    void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        // The UIRoot is kept rather than this object, so the whole loading UI stays on screen
        // while the scene changes.
        DontDestroyOnLoad(_root.gameObject);
        _loadingLabel.text = string.Format(InGameSystemMessage.GetPropertyFromLanguage("_loginLoadinLabel"), "0");
        gameObject.SetActive(false);
    }

    public void LoadSecene(string sceneName)
    {
        gameObject.SetActive(true);
        _startTime = Time.realtimeSinceStartup;
        _loadSceneName = sceneName;
        // Update does nothing until LoadStart has created _asyncOperation, because it needs both
        // this flag and a non-null operation.
        _bLoading = true;
        StartCoroutine("LoadStart");
    }

    void Start()
    {

    }

    float _startTime;
    bool _isLoadedLobby;

    void Update()
    {
        if (_bLoading && _asyncOperation != null)
        {
            if (!_asyncOperation.isDone)
            {
                _progressBar.fillAmount = _asyncOperation.progress;
                // The label shows progress as a whole percent, for example progress 0.45 gives
                // "45".
                _loadingLabel.text = string.Format(InGameSystemMessage.GetPropertyFromLanguage("_loginLoadinLabel"), ((int)(_asyncOperation.progress * 100)).ToString());
            }
            else
            {
                _progressBar.fillAmount = 1;
                _loadingLabel.text = string.Format(InGameSystemMessage.GetPropertyFromLanguage("_loginLoadinLabel"), 100);

                StartCoroutine("WaitStart");
                // Clearing the flag keeps later frames from starting WaitStart again.
                _bLoading = false;
            }
        }
    }

    private void LoginSceneClear()
    {
        if (_loginNGUILayer != null)
        {
            DestroyImmediate(_loginNGUILayer.gameObject);
        }
        if (_loginMssageBoxLayer != null)
        {
            DestroyImmediate(_loginMssageBoxLayer);
        }
        _loginNGUILayer = null;
        _loginMssageBoxLayer = null;
        UILabel.ClearFont();
        _loginFont = null;
        System.GC.Collect();
    }

    private IEnumerator LoadStart()
    {
        _progressBar.fillAmount = 0;
        ResourceManager.Instance.ClearRes();
        // Waiting for the end of the frame lets the current frame finish drawing before the login
        // UI objects are destroyed.
        yield return new WaitForEndOfFrame();
        LoginSceneClear();
        _asyncOperation = Application.LoadLevelAsync(_loadSceneName);
        _bLoading = true;
    }

    private IEnumerator WaitStart()
    {
        _loadingLabel.text = string.Format(InGameSystemMessage.GetPropertyFromLanguage("_loginLoadinLabel"), 100);
        _progressBar.fillAmount = 1;
        yield return new WaitForEndOfFrame();
        _asyncOperation = null;
        // The surviving UIRoot is hidden before the lobby bridge scene loads.
        NGUITools.SetActive(_root.gameObject, false);
        Application.LoadLevel("LobbyBridge");
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

}
