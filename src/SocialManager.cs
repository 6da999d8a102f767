/*
 * Signs the player in through Google Play Games, Facebook or as a guest. It stores the chosen
 * method in PlayerPrefs and sends the resulting account id either to the server login on the Login
 * scene or to the options screen's connect call elsewhere. A single persistent instance is reached
 * through the static Instance field. Leaderboard and achievement requests share one pattern: when
 * no user is signed in, they start the SocialLogin coroutine and poll the shared _isLogin flag
 * every 0.1 seconds before calling the Social API.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using Facebook;

public class SocialManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; other scripts and this class's own callbacks reach
    /// the manager through it.
    /// </summary>
    public static SocialManager Instance;

    /// <summary>
    /// Guards SetSocialActive so PlayGamesPlatform.Activate runs only once, until SocialLogout
    /// clears it.
    /// </summary>
    private bool _isActive = false;
    /// <summary>
    /// Set only by a successful Google authentication callback, and cleared at the start of each
    /// SocialLogin and in SocialLogout; the coroutines below poll it.
    /// </summary>
    private bool _isLogin = false;
    
    private bool lvMax = false;
    private bool tameBattleRank = false;
    private bool arenaRank = false;

    /// <summary>
    /// Persisted in PlayerPrefs under "SocialLoginType", so the choice survives restarts; reads
    /// return enum value 0 when nothing has been stored.
    /// </summary>
    public LoginSocialType _loginSocialType
    {
        get
        {
            int tl = PlayerPrefs.GetInt("SocialLoginType", 0);
            return (LoginSocialType)tl;
        }
        set
        {
            // Negative enum values are ignored and leave the stored type unchanged.
            if ((int)value >= 0)
            {
                PlayerPrefs.SetInt("SocialLoginType", (int)value);
            }
        }
    }

    void Awake()
    {
        Instance = this;
        // Keeps the manager alive across scene loads, which the Login-scene checks in the login
        // callbacks rely on.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
    }

    /// <summary>
    /// Passed to FB.Init as the hide callback; a timeScale of 0 freezes time-scaled updates while
    /// the game is hidden, and 1 resumes them.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Activate makes Play Games the Social platform, so it must run before
    /// Social.localUser.Authenticate in SocialLogin.
    /// </summary>
    void SetSocialActive()
    {
        if (_isActive == false)
        {
            GooglePlayGames.PlayGamesPlatform.Activate();
            _isActive = true;
        }
    }

    /// <summary>
    ///  Leaderboard
    /// </summary>
    public void ShowLearderboard()
    {
        StopCoroutine(ProceessLeaderboard());
        StartCoroutine(ProceessLeaderboard());
    }

    void SetLeaderboardArena()
    {
        // Reports the current season rank to the leaderboard whose id is the StringNote of the
        // global table entry "LeaderBoard_Arena_Rank".
        Social.ReportScore(PvpArenaManager.Instance._pvpArenaInfo.cur_season_rank, Table<GlobalTableData>.GetProperty("LeaderBoard_Arena_Rank").StringNote, (bool success) =>
        {
            // Both outcomes set arenaRank, so ProceessLeaderboard stops waiting whether or not the
            // report succeeded.
            if (success)
            {
                arenaRank = true;
            }
            else
            {
                arenaRank = true;
            }
        });
    }

    public IEnumerator ProceessLeaderboard()
    {
        // Sign-in starts when the flag is false, or when the platform user is missing or
        // unauthenticated.
        if (_isLogin == false || (null == Social.localUser) || !Social.localUser.authenticated)
        {
            StartCoroutine(SocialLogin());

            while (_isLogin == false)
                yield return new WaitForSeconds(0.1f);
        }

        ConnectUI.Instance.Show();

        // The flags are reset before reporting, so the loop below waits for this run's callback
        // and not for an earlier one.
        lvMax = false;
        tameBattleRank = false;
        arenaRank = false;

        SetLeaderboardArena();

        while (arenaRank == false)
            yield return new WaitForSeconds(0.1f);

        // The leaderboard UI opens only after the score report's callback has returned.
        ConnectUI.Instance.Hide();

        // Show Leaderboard.
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    ///  Achievement
    /// </summary>
    public void ShowAchievement()
    {
        StopCoroutine(ProceessAchievement());
        StartCoroutine(ProceessAchievement());
    }

    public IEnumerator ProceessAchievement()
    {
        if (_isLogin == false || (null == Social.localUser) || !Social.localUser.authenticated)
        {
            StartCoroutine(SocialLogin());

            while (_isLogin == false)
                yield return new WaitForSeconds(0.1f);
        }

        ConnectUI.Instance.Show();

        ConnectUI.Instance.Hide();

        // Show Achievement.
        Social.ShowAchievementsUI();
    }

    public void AchievementFinish(string id, double progress)
    {
        StartCoroutine(ProcessAchievementFinish(id, progress));
    }

    IEnumerator ProcessAchievementFinish(string id, double progress)
    {
        if (_isLogin == false || (null == Social.localUser) || !Social.localUser.authenticated)
        {
            StartCoroutine(SocialLogin());

            while (_isLogin == false)
                yield return new WaitForSeconds(0.1f);
        }

        // Logs the id at error level so that it shows up in error-filtered logs.
        Debug.LogError(string.Format("Google Achievement Finish ID: {0}", id));

        // Reports full completion (100) for the id; the achievements UI opens only after a
        // successful report.
        Social.ReportProgress(id, 100f, (bool success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                }
            });
    }

    void OnLoadAchievements(IAchievement[] achievements)
    {
        Debug.LogError("OnLoadAchievements");
    }

    // social logout.
    public void SocialLogout()
    {
        Debug.LogError(string.Format("social logout"));

        // Flags are cleared and Play Games signs out only when a user is authenticated; otherwise
        // the call only logs.
        if (Social.localUser.authenticated)
        {
            _isLogin = false;
            _isActive = false;
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        }
    }

    public void StartGoogleLogin()
    {
        StartCoroutine(SocialLogin());
    }

    public IEnumerator SocialLogin()
    {
        // Cleared first, so any coroutine already polling keeps waiting for this attempt's result.
        _isLogin = false;
        // Captured by the authentication callback; the wait loop below yields until the callback
        // sets it.
        bool onRecv = false;

        ConnectUI.Instance.Show();

        SetSocialActive();

        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                _isLogin = true;

                Debug.Log( "Google Login Success" );
                ConnectUI.Instance.Hide();

                // Without a socket, a successful login only updates the flag and hides ConnectUI.
                if (ClientSocket.Instance != null)
                {
                    Debug.Log("Google Login Success Send to Server");
                    Instance._loginSocialType = LoginSocialType.Google;
                    
                    // On the Login scene, the Google id logs in to the server; elsewhere, it is
                    // linked through the options screen, but only while that screen is active.
                    if (Application.loadedLevelName.Equals("Login"))
                        ClientSocket.Instance.SendLogin(Social.localUser.id);
                    else if (GameOptionsUI.Instance.gameObject.activeSelf)
                        GameOptionsUI.Instance.Send_SocialConnect(Social.localUser.id);
                }
            }
            else
            {
                Debug.Log("Google Login Failed1");
                ConnectUI.Instance.Hide();

                // On failure, the retry panel is shown when present; otherwise a localized failure
                // message box is shown.
                if (SocialLoginPanel.Instance != null)
                {
                    SocialLoginPanel.Instance.Show();
                }
                else
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SocialAccountLoginFail"));
                }
            }
            // Set after both branches, so the wait loop ends on success and on failure.
            onRecv = true;
        });

        // wait
        while (onRecv == false)
            yield return new WaitForSeconds(0.1f);

        if (_isLogin == false && SocialLoginPanel.Instance != null)
        {
            Debug.Log("Google Login Failed2");

            if (SocialLoginPanel.Instance != null)
            {
                SocialLoginPanel.Instance.Show();
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SocialAccountLoginFail"));
            }
        }
    }

    /// <summary>
    /// Initializes the Facebook SDK only once; both paths continue in FBInitComplete.
    /// </summary>
    public void StartFBLogin()
    {
        ConnectUI.Instance.Show();

        if (!FB.IsInitialized)
            FB.Init(FBInitComplete, OnHideUnity);
        else
            FBInitComplete();
    }

    public void FBInitComplete()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();

            // A user who is not yet logged in is asked for the "email" permission, with the result
            // in FBLoginCallBack; an already logged-in user's FB.UserId is sent directly.
            if (!FB.IsLoggedIn)
                FB.Login("email", FBLoginCallBack);
            else
            {
                Instance._loginSocialType = LoginSocialType.FaceBook;

                if (Application.loadedLevelName.Equals("Login"))
                    ClientSocket.Instance.SendLogin(FB.UserId);
                else if (GameOptionsUI.Instance.gameObject.activeSelf)
                    GameOptionsUI.Instance.Send_SocialConnect(FB.UserId);
            }
        }

        Debug.Log("fb init success");
    }

    /// <summary>
    /// ConnectUI, shown by StartFBLogin, is hidden here on both outcomes.
    /// </summary>
    public void FBLoginCallBack(FBResult result)
    {
        if (FB.IsLoggedIn)
        {
            Debug.LogError("facebook longin Ok");

            if (ClientSocket.Instance != null)
            {
                Instance._loginSocialType = LoginSocialType.FaceBook;

                if (Application.loadedLevelName.Equals("Login"))
                    ClientSocket.Instance.SendLogin(FB.UserId);
                else if (GameOptionsUI.Instance.gameObject.activeSelf)
                    GameOptionsUI.Instance.Send_SocialConnect(FB.UserId);
            }
        }
        else
        {
            if (SocialLoginPanel.Instance)
            {
                SocialLoginPanel.Instance.Show();
            }
            else
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SocialAccountLoginFail"));
            }

            Debug.Log("FB Login Failed");
        }

        ConnectUI.Instance.Hide();
    }

    // facebook logout.
    public void FBLogout()
    {
        ConnectUI.Instance.Show();
        FB.Logout();
        Debug.LogError("FB Logout");
    }

    /// <summary>
    /// Uses the device's unique identifier as the account id, so the same device maps to the same
    /// guest account.
    /// </summary>
    public void GuestLogin()
    {
        Instance._loginSocialType = LoginSocialType.Guest;
        ClientSocket.Instance.SendLogin(SystemInfo.deviceUniqueIdentifier);
    }
}
