/*
 * Game root that persists across scenes: the first instance survives scene loads and later copies
 * destroy themselves. Start applies the saved quality level and frame rate. LateUpdate clears the
 * left-button flag on mouse releases. It also hosts the exit call, a repeating error logger and
 * tutorial message-box helpers that forward to TutorialUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Main : MonoBehaviour
{
    public static Main Instance;
	
    public UIRoot _uiRoot;
    public UICamera _uiCamera;

    Character MeshUICharacterObj;
	public Character _targetCharacter;
    // 플레이하고 있는 캐릭터의 인덱스
    private int _playCharacterIndex = 0;

    public bool onLeftButtonDown = false;
    bool onRightButtonDown = false;
    bool onFirstDownCheck = false;
    // 카메라 줌인 줌아웃 변수
    static float positionMargin = 2.5f;

    private float _curTime = 0.0f;

    private float _updateAnimationTime = 0;

    public string responePosition;

    public string loadMapName = null;
	public float _mouseUpStartTime = 0.0f;

    public GameObject uiRootNGUI;
    public GameObject uiRootMsg;

    public GameObject LoginLoadingObj;
    public GameObject LoginObj;

	public UIAtlas LoginAtlas;
    public UIAtlas PrologueAtlas;

	public Font meiyoFont;

    public Font notoSanFont;

    public int currentPos = 1;

    #region 로비UI와 인게임 진입

    private bool _bDownloadOK = false;

    #endregion

    void Awake()
	{
        onLeftButtonDown = false;
        if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
			// Time scale is reset only by the instance that survives.
			Time.timeScale = 1.0f;
		}
		else
		{
			Destroy(gameObject);
		}
	}

    void OnDestroy()
    {
        // Destroyed duplicates also run OnDestroy, so only the registered instance clears the
        // static reference.
        if (Instance == this)
            Instance = null;
    }

    void Start()
    {
        _updateAnimationTime = Time.timeSinceLevelLoad;

        SystemUtil.DeleteSavedPlayerData();

        int quality = PlayerPrefs.GetInt("Quality", 1);
        QualitySettings.SetQualityLevel(quality);
        int framerate = PlayerPrefs.GetInt("TargetFPS", 25);
        // 25 is a floor: a saved 20 becomes 25 and is written back.
        if (framerate < 25)
        {
            framerate = 25;
            PlayerPrefs.SetInt("TargetFPS", 25);
        }

        // vSyncCount is set to 0 because Unity ignores targetFrameRate while vsync is on.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = framerate;
    }

    void Update()
    {
        onFirstDownCheck = false;
        _curTime += Time.deltaTime;
    }

    //쉐이커의 조건을 LateUpdate(첫번째로 쉐이커가 돈다고 가정)에 두기위해 
   // 마우스 버튼 검사 루틴을 이쪽으로 옮김.
    void LateUpdate()
    {
        // A release of any of the three mouse buttons clears onLeftButtonDown.
        if (Input.GetMouseButtonUp(0))
        {
            onLeftButtonDown = false;
        }
        if (Input.GetMouseButtonUp(1))
        {
            onLeftButtonDown = false;
        }
        if (Input.GetMouseButtonUp(2))
        {
            onLeftButtonDown = false;
        }
    }

    public void ShowLobby()
    {
        AdvQuestUI.Instance.ShowAllHide();
    }

    public void GameServerConfirmOK()
    {
    }
	#region 종료시 처리
    public void OnExitGame()
    {
        Application.Quit();
    }
	#endregion
	#region 이사회로 캐릭터 이동시키는데 미사용 중
    public Character GetPlayer()
    {
        return PlayerManager.Instance.GetPlayCharacter();
    }
	#endregion

	#region 에러 디버깅용 루틴..
    public void AddLogError(string str)
    {
        // Started by name, so only StopCoroutine("ErrorLog") can end it.
        StartCoroutine("ErrorLog", str);
    }

    /// <summary>
    /// Logs the same message every 0.5 s until the coroutine is stopped.
    /// </summary>
    IEnumerator ErrorLog(string err)
    {
        while (true)
        {
            Debug.LogError(err);
            yield return new WaitForSeconds(0.5f);
        }
    }
	#endregion
    
    /// ///// 튜토리얼 관련
    
    public void Tutorial_Start()
    {
        TutorialUI.Instance.Tutorial_Start();
        _isTutorialSecondBoxShow = false;
    }
    public void Tutorial_Skip()
    {
        TutorialUI.Instance.Tutorial_Skip();
        _isTutorialSecondBoxShow = false;
    }

    void OnTutorialSkipSecondQuestion()
    {
        StopCoroutine(ShowTutorialSecondMessageBox());
        StartCoroutine(ShowTutorialSecondMessageBox());
    }

    IEnumerator ShowTutorialSecondMessageBox()
    {
        // Waits for one fixed update before setting the flag and asking the second tutorial
        // question.
        yield return new WaitForFixedUpdate();
        _isTutorialSecondBoxShow = true;
        TutorialUI.Instance.OnTutorialSkipSecondQuestion();
    }
    /// <summary>
    /// True once the second skip question has been asked; Tutorial_Start and Tutorial_Skip clear
    /// it.
    /// </summary>
    public bool _isTutorialSecondBoxShow;
}
