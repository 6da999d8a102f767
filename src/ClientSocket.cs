/*
 * Keeps one TCP connection for the game client and drives the startup and login flow over it.
 * Start waits for the network and other singletons, then VersionCheck downloads a JSON config that
 * supplies the server address. ConnectLoginServer opens the socket asynchronously, and OnConnect
 * only sets flags. Update turns those flags into UI changes, a CDN-info request or a login,
 * depending on LoginMain's state. Update also polls the socket through RecvPacket, which cuts
 * length-prefixed frames out of recvBuffer for PacketManager, and turns _isNetworkException into a
 * retry or internet-check dialog. Requests get a sequence number and go to PacketManager's wait
 * list, while the shared ping packet goes straight to the socket every _pingInterval seconds while
 * logged in.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

/// <summary>
/// Persistent singleton. The first instance survives scene loads, later copies destroy themselves
/// in Awake, and other classes reach it through Instance.
/// </summary>
public class ClientSocket : MonoBehaviour
{
    /// <summary>
    /// Capacity of both byte buffers and the largest frame length ReadPacketSize accepts. A frame's
    /// length counts its own 4-byte prefix, because RecvPacket advances offset by exactly that
    /// length.
    /// </summary>
    private const int MAX_PACKET_BUFFER_SIZE = 786420;
    /// <summary>
    /// CheckConnect reads this as a number of one-second polls. (int)10f is 10, so the retry dialog
    /// appears on the eleventh poll, about ten seconds after the wait starts.
    /// </summary>
    private const float ConnectWaitTime = 10f;
    public static ClientSocket Instance;

    private Socket sock;
    /// <summary>
    /// Incremented once for each frame RecvPacket pushes to PacketManager. WaitConnectPlunder uses
    /// a local variable of the same name instead.
    /// </summary>
    public int count = 0;
    /// <summary>
    /// Number of valid received bytes at the front of recvBuffer. RecvPacket appends at this
    /// position and moves any unfinished frame back to index 0.
    /// </summary>
    private int _recvPos = 0;
    /// <summary>
    /// Set by OnConnect on success and by OnWaitConnectTrue, and cleared by OnDisconnect. Update
    /// only polls the socket while it is true.
    /// </summary>
    private bool _bConnect = false;
    private bool _bConnecting = false;

    private float _lastPingSendTime = 0f;
    /// <summary>
    /// Seconds between pings sent by SendPing.
    /// </summary>
    private float _pingInterval = 9f;

    /// <summary>
    /// Reused between attempts: Connect overwrites its address and port instead of building a new
    /// endpoint.
    /// </summary>
    private IPEndPoint _currenEndPoint = null;
    private SocketAsyncEventArgs _socketAsyncEventArgs = null;

    /// <summary>
    /// Raw stream bytes in arrival order; only the first _recvPos bytes are meaningful.
    /// </summary>
    private byte[] recvBuffer = new byte[MAX_PACKET_BUFFER_SIZE];
    /// <summary>
    /// Scratch space, used only to move the unfinished tail of recvBuffer back to the start.
    /// </summary>
    private byte[] tempBuffer = new byte[MAX_PACKET_BUFFER_SIZE];

    public string[] _loginServerIP;
    public int[] _loginServerPort;

	private string _connectServerIp;
	public int _connectServerPort;

	public S2C_Login _loginResult;
    private int _packetSequenceNumber = 0;
    /// <summary>
    /// Reading has a side effect: each get pre-increments, so after setting 0 the next reads return
    /// 1, then 2. Read it only when a number is to be consumed.
    /// </summary>
    public int PacketSequenceNumber
    {
        get { return ++_packetSequenceNumber; }
        set { _packetSequenceNumber = value; }
    }

    public bool _IsLogin = false;
    public bool IsConnect
    {
        get { return _bConnect; }
    }

    private float _connectStartTime;

    /// <summary>
    /// Key from the last SendLogin. When it is empty, the reconnect and login paths fall back to
    /// the value SaveLoginID stored in PlayerPrefs.
    /// </summary>
    private string loginKakaoKey = string.Empty;

    private List<CPacket> _waitPacketList = new List<CPacket>();

    private float saveTimeScale = 1f;

    private string _url;

    public enum ServerType
    {
        kQAServer,
        kDevServer,
        kH2ReviewServer,
        kHSPRealServer,
        kAlphaServer,
		kTellaNorServer,
        kTestServer,
        kQATestServer,
        kQA2Server,
        kStove,
        kHopeOnlineReal,    // Hope online
    }

	/// <summary>
	/// Any value other than kStove makes Update send a CDN-info request once connected in the
	/// kCDNInfoWait state. With kStove that step sends nothing.
	/// </summary>
	public ServerType connectServer = ServerType.kStove;

    /// <summary>
    /// A second instance destroys its own GameObject before touching Instance, so the original
    /// keeps its socket and state. The ping packet is serialized once here and reused by every pass
    /// of SendPing.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        is_version_check = false;
        DontDestroyOnLoad(gameObject);

		C2S_Ping ping = new C2S_Ping ();
		_pingPacket.AddBsonPacket(ping, PacketType.Ping);
    }

    /// <summary>
    /// Mirrors OnApplicationPause, so SendPing skips sending while the app is in the background but
    /// keeps its timer running.
    /// </summary>
    bool _bPause = false;
	public bool _isTellanor = false;
	public bool _isTestQa = false;

	public bool logout = false;

	public S2C_CDNInfo _cdnInfo;

    /// <summary>
    /// Runs the startup gate in this order: wait for the network, wait for PlatformHelper to exist
    /// and finish starting, and hide the waiting UI. It then registers the login, CDN-info and kick
    /// handlers, waits for LoginMain and ConnectUI, and launches VersionCheck. The handlers are
    /// registered before VersionCheck starts.
    /// </summary>
    private IEnumerator Start()
    {
        if (Instance == null)
            Instance = this;

        // 인터넷 연결 됬는지 여부. 안됬으면 대기
        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (ConnectUI.Instance != null)
                ConnectUI.Instance.Show();

            MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("NetworkNotReachable"));
            yield return new WaitForSeconds(3f);
        }

        while (PlatformHelper.Instance == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        while (PlatformHelper.Instance.isStarted == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (MessageBoxUI.Instance && MessageBoxUI.Instance.gameObject.activeInHierarchy)
            MessageBoxUI.Instance.Hide();

        if (ConnectUI.Instance != null)
            ConnectUI.Instance.Hide();

        // Checked again because reachability can drop while waiting for PlatformHelper.
        while (Application.internetReachability == NetworkReachability.NotReachable)
            yield return new WaitForSeconds(0.5f);

        PacketManager.Instance.AddPacket(PacketType.Login, Recv_S2C_Login);
		PacketManager.Instance.AddPacket(PacketType.CDNInfo, Recv_S2C_CDNInfo);
		PacketManager.Instance.AddPacket (PacketType.Kick, Recv_S2C_Kick);

        while (LoginMain.Instance == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        while (LoginMain.Instance._bStarted == false || ConnectUI.Instance == null)
            yield return new WaitForSeconds(0.5f);

        is_version_check = false;
        LoginMain.Instance._state = LoginMain.LoginState.kVersionCheck;
        // Coroutines in this class are started by name, so the matching StopCoroutine by name can
        // cancel a previous run before a new one starts.
        StopCoroutine("VersionCheck");
        StartCoroutine("VersionCheck");
    }

    public string Market_URL { get { return _url; } }

    /// <summary>
    /// Called by name from the low-version message box. _url is only set after VersionCheck reads
    /// the config, so nothing opens before that.
    /// </summary>
    void OpenVersionUpdateURL()
    {
        if (_url != null)
            Application.OpenURL(_url);
    }

	public void LoadedCdnConfig ()
	{
		PacketManager.Start ();
	}

    /// <summary>
    /// Tears down any old socket and pending waits first, so an attempt never overlaps a previous
    /// socket. The target is _connectServerIp and _connectServerPort, which VersionCheck fills from
    /// the config. _waitConnect tells Update to act once _bConnect turns true, and CheckConnect is
    /// restarted to time out this attempt.
    /// </summary>
    public void ConnectLoginServer()
    {
        Shutdown();
        if (PacketManager.Instance != null)
            PacketManager.Instance.StopWaitPacket();
        Connect(_connectServerIp, _connectServerPort);
        ConnectUI.Instance.Show();
        _waitConnect = true;
        StopCoroutine("CheckConnect");
        StartCoroutine("CheckConnect");
    }

    public void ConnectGameServer()
    {
        UnityEngine.Debug.Log("coonect try gamse server");
    }

    private bool _bOnConnect = false;
    private bool _waitConnect = false;
    private bool isReconnect = false;

    /// <summary>
    /// On resume, a pending reconnect is restarted at once. SendPing and WaitConnectPlunder are
    /// restarted from scratch, and each checks _IsLogin or _loginResult itself, so whether they do
    /// anything depends on the login state at resume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        _bPause = pauseStatus;
        if (pauseStatus == false)
        {
            // 앱이 다시 들어왔을때.
            if (isReconnect == true)
            {
                StopCoroutine("CheckConnect");
                ReConnect();
            }

            StopCoroutine("SendPing");
            StartCoroutine("SendPing");

            StopCoroutine("WaitConnectPlunder");
            StartCoroutine("WaitConnectPlunder");
        }
    }

    /// <summary>
    /// Resolves the host synchronously on the calling thread, then starts a non-blocking connect
    /// whose completion goes to OnConnect. A DNS exception sets _isNetworkException, so Update
    /// shows the retry dialog. An empty result shows the exit dialog instead.
    /// </summary>
    void Connect(string ip, int port)
    {
        _IsLogin = false;
        _bConnect = false;
        _bConnecting = true;

        IPAddress[] iplit = null;
        try
        {
            iplit = Dns.GetHostAddresses(ip);
        }
        catch (SocketException e)
        {
            UnityEngine.Debug.LogError("Dns Exception : " + e.Message);
            _isNetworkException = true;
            return;
        }

        if (iplit == null || iplit.Length <= 0)
        {
            MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("CantConnect"), Main.Instance.gameObject, "OnExitGame");
            return;
        }

        IPAddress ipAddress = null;

        // With several addresses, the first IPv4 one wins, with the first entry as fallback. For
        // example, [IPv6 a, IPv4 b] picks b and [IPv6 a, IPv6 c] picks a.
        if (iplit.Length > 1)
        {
            for (int i = 0; i < iplit.Length; i++)
            {
                if (iplit[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    ipAddress = iplit[i];
                    break;
                }
            }

            if (ipAddress == null)
            {
                ipAddress = iplit[0];
            }
        }
        else
        {
            ipAddress = iplit[0];
        }
        // A fresh socket is created for each attempt, using the chosen address's family so an
        // IPv6-only result can still connect.
        if (sock != null)
        {
            sock.Close();
            sock = null;
            sock = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        }
        else
        {
            sock = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        }

        if (sock != null)
        {
            // The args object is recreated rather than reused, so it carries exactly one Completed
            // subscription to OnConnect.
            if (_socketAsyncEventArgs != null)
            {
                _socketAsyncEventArgs.Dispose();
                _socketAsyncEventArgs = null;
            }

            if (_socketAsyncEventArgs == null)
            {
                _socketAsyncEventArgs = new SocketAsyncEventArgs();
                _socketAsyncEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(OnConnect);
            }

            if (_currenEndPoint == null)
            {
                _currenEndPoint = new IPEndPoint(ipAddress, port);
            }
            else
            {
                _currenEndPoint.Address = ipAddress;
                _currenEndPoint.Port = port;
            }
            _socketAsyncEventArgs.RemoteEndPoint = _currenEndPoint;

            if (!sock.ConnectAsync(_socketAsyncEventArgs)) OnConnect(sock, _socketAsyncEventArgs);	// completed at once: no Completed event
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("CantConnect"),
                Main.Instance.gameObject, "OnExitGame");
        }
    }

    /// <summary>
    /// May run on a thread-pool thread when the connect completes asynchronously, so it only sets
    /// flags and calls Shutdown. Update reads _bOnConnect and _bConnect to do the UI work on the
    /// main thread. Any outcome other than a successful Connect closes the socket and raises
    /// _isNetworkException.
    /// </summary>
    private void OnConnect(object sender, SocketAsyncEventArgs e)
    {
        _bOnConnect = true;

        switch (e.LastOperation)
        {
            case SocketAsyncOperation.Connect:
                SocketError err = e.SocketError;
                // Zero is SocketError.Success.
                if (err == 0)
                {
                    UnityEngine.Debug.LogError("OnConnect Success");
                    _bConnect = true;
                    _bConnecting = false;
                }
                else
                {
                    UnityEngine.Debug.LogError("OnConnect Error : " + e.SocketError);
                    Shutdown();
                    _isNetworkException = true;
                }
                break;
            case SocketAsyncOperation.Disconnect:
                Shutdown();
                _isNetworkException = true;
                break;
            default:
                Shutdown();
                _isNetworkException = true;
                break;
        }
    }

    void InternetCheck()
    {
        StopCoroutine("CheckInternet");
        StartCoroutine("CheckInternet");
    }

    /// <summary>
    /// Reached from the no-network dialog through its InternetCheck callback. Keeps warning every 3
    /// seconds until reachability returns, then reconnects.
    /// </summary>
    private IEnumerator CheckInternet()
    {
        // 인터넷 연결 됬는지 여부. 안됬으면 대기
        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (ConnectUI.Instance != null)
                ConnectUI.Instance.Show();

            MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("NetworkNotReachable"));
            yield return new WaitForSeconds(3f);
        }
        ReConnect();
    }

    /// <summary>
    /// Shutdown calls this only when a socket was open. Clearing _IsLogin and _bConnect stops
    /// Update from polling, and SendPing's loop ends on its next pass.
    /// </summary>
    public void OnDisconnect()
    {
        UnityEngine.Debug.Log("OnDisconnect");

        _IsLogin = false;
        _bConnect = false;
        _bConnecting = false;
        _bConnecting = true;
    }

    /// <summary>
    /// Runs in a fixed order each frame: a pending logout (which returns early), then hiding the
    /// connecting UI after OnConnect fired, then the one-time action after a connect. After that it
    /// polls received data, and finally shows the dialog for a network error raised by any socket
    /// path.
    /// </summary>
    private void Update()
	{
		// Logout only sets the flag, so this cleanup runs on the main thread in the next frame. It
		// deletes both preference keys for every row of the pop store table; for example, ID 7
		// removes Event_Package_7 and Event_Package_Time_7. It then blanks the saved login key,
		// resets the social login type and restarts the game.
		if (logout) {
			logout = false;

			var popTable = Table<PopStoreAOSTableData>.DataList;
			if (popTable != null) {
				for (int i = 0; i < popTable.Length; i++) {
					// 타임체크를 제거한다.
					string key = string.Format ("{0}{1}", "Event_Package_", popTable [i].ID);
					if (PlayerPrefs.HasKey (key)) {
						PlayerPrefs.DeleteKey (key);
					}
					// 실제 판매된 시간 체크를 제거한다.
					key = string.Format ("{0}{1}", "Event_Package_Time_", popTable [i].ID);
					if (PlayerPrefs.HasKey (key)) {
						PlayerPrefs.DeleteKey (key);
					}
				}
			}

			SocialManager.Instance._loginSocialType = LoginSocialType.None;
			PlayerPrefs.SetString("KakaoKey", string.Empty);
			PlayerPrefs.Save();

			PlatformHelper.Instance.ReStartGame();
			return;
		}

        if (_bOnConnect == true)
        {
            if (ConnectUI.Instance)
                ConnectUI.Instance.Hide();

            _bOnConnect = false;
        }

        // _waitConnect is cleared as soon as the connection is seen, so the dispatch below runs
        // once per ConnectLoginServer or OnWaitConnectTrue.
        if (_waitConnect == true)
        {
            if (_bConnect)
            {
                if (ConnectUI.Instance)
                    ConnectUI.Instance.Hide();

                _waitConnect = false;
                if (LoginMain.Instance && LoginMain.Instance._state == LoginMain.LoginState.kCDNInfoWait)
                {
                    if(connectServer != ServerType.kStove)
                    {
                        CPacket pack = new CPacket();
                        C2S_CDNInfo cdnInfo = new C2S_CDNInfo();
                        if(_isTestQa)
                        {
                            cdnInfo.version = "1.0.0.0";
                        }else{
                            cdnInfo.version = PlatformHelper.Instance.ClientVersion;
                        }
                        cdnInfo.version = cdnInfo.version.Replace(".", string.Empty);
                        cdnInfo.os = "AOS";
                        Debug.LogError("CdnInfo Send : " + cdnInfo.os + " " + cdnInfo.version);
                        pack.AddBsonPacket(cdnInfo, PacketType.CDNInfo);
                        Instance.SendPacketWaitRequest(pack);
                    }
                    // Returning here skips polling the socket this frame; reading starts on the
                    // next Update.
                    return;
                }
                else if (LoginMain.Instance && LoginMain.Instance._state == LoginMain.LoginState.kWaitLoginServerConnect)
                {
                    long tellanorID = 0;
                    if (tellanorID > 0)
                    {
                        var uuid = tellanorID.ToString();
                        Debug.LogError("SEND LOGIN");
                        SendLogin(uuid);
                    }
                    else
                    {
                        string uuid = string.Empty;
                        if(string.IsNullOrEmpty(loginKakaoKey))
                        {
                            uuid = PlayerPrefs.GetString("KakaoKey");
                        }else{
                            uuid = loginKakaoKey;
                        }
                        if (uuid.Length > 0)
                        {
                            if (SocialManager.Instance._loginSocialType == LoginSocialType.Google)
                            {
                                SocialManager.Instance.StartGoogleLogin();
                            }else if (SocialManager.Instance._loginSocialType == LoginSocialType.GameCenter)
                            {
                                SocialManager.Instance.StartGoogleLogin();
                            }else if (SocialManager.Instance._loginSocialType == LoginSocialType.FaceBook){
                                SocialManager.Instance.StartFBLogin();
                            }else if(SocialManager.Instance._loginSocialType == LoginSocialType.Guest)
                            {
                                SendLogin(uuid);
                            }else{
                                if (LoginMain.Instance)
                                    LoginMain.Instance.Login();
                            }
                        }
                        else if (LoginMain.Instance)
                            LoginMain.Instance.Login();
                    }
                }
            }
        }

        // Received data is polled from the main thread once per frame rather than in a socket
        // callback, so frames reach PacketManager from the main thread.
        if (_bConnect == true)
        {
            RecvPacket();
        }

        // Set by connect, send and receive failures. It is cleared before the dialog is shown, so
        // one failure shows one dialog. The dialog's callback is InternetCheck when the device is
        // offline and ReConnect otherwise.
        if (_isNetworkException == true)
        {
            _isNetworkException = false;

            // 인터넷 연결 됬는지 여부.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("NetworkNotReachable"), gameObject, "InternetCheck");
            }
            else
            {
                ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("PacketReSend"), gameObject, "ReConnect");
            }
        }
    }

    /// <summary>
    /// isReconnect tells CheckConnect to resend the login once the new connection is up. It also
    /// makes a resume from pause reconnect again.
    /// </summary>
    public void ReConnect()
    {
        isReconnect = true;
        ConnectLoginServer();
    }

	/// <summary>
	/// Waits while an exit dialog is showing, then polls once a second until connected or until
	/// _waitConnect is cleared. After ConnectWaitTime polls it hides the connecting UI, shows a
	/// retry dialog wired to ReConnect and stops. If the wait ends during a reconnect, it resends
	/// the login with loginKakaoKey, or with the saved key when that is empty; nothing is sent when
	/// both are empty.
	/// </summary>
	private IEnumerator CheckConnect()
    {
        while (ExitMessageBoxUI.Instance != null && ExitMessageBoxUI.Instance.gameObject.activeSelf)
            yield return new WaitForSeconds(0.1f);

        int connectWaitCount = 0;
        while (_waitConnect == true && _bConnect == false)
        {
            connectWaitCount++;

            if (connectWaitCount > (int)ClientSocket.ConnectWaitTime)
            {
                if (ConnectUI.Instance != null)
                    ConnectUI.Instance.Hide();

                // 인터넷 연결 됬는지 여부.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("NetworkNotReachable"), gameObject, "ReConnect");
                }
                else
                {
                    ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("PacketReSend"), gameObject, "ReConnect");
                }
                yield break;
            }
            yield return new WaitForSeconds(1f);
        }

        if (isReconnect == true)
        {
            if (ConnectUI.Instance != null)
                ConnectUI.Instance.Hide();

            isReconnect = false;
            string uuid = string.Empty;
            if(string.IsNullOrEmpty(loginKakaoKey))
            {
                uuid = PlayerPrefs.GetString("KakaoKey");
            }else{
                uuid = loginKakaoKey;
            }
            if (uuid.Length > 0)
            {
                SendLogin(uuid);
            }
        }

        if (ConnectUI.Instance)
            ConnectUI.Instance.Hide();
    }

    /// <summary>
    /// Clears Instance only when it points at this object, so a duplicate destroyed in Awake leaves
    /// the surviving singleton in place.
    /// </summary>
    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    void ReStartGame()
    {
        PlatformHelper.Instance.ReStartGame();
    }
    #region Send
    /**
         * 로그인 시도
         */
    public void SendLogin(string kakaoKey)
    {
        if (kakaoKey.Length > 0)
        {
            loginKakaoKey = kakaoKey;

            CPacket pack = new CPacket();
            C2S_Login login = new C2S_Login();
            login.uid = kakaoKey;
            login.country = (int)CountryManager.GetCountry();
            login.os = "AOS";
            if (LoginMain.Instance != null)
            {
                login.pusy_key = LoginMain.Instance._pushKey;
            }
            login.type = (int)SocialManager.Instance._loginSocialType;
            login.game_access_token = string.Empty;
            pack.AddBsonPacket(login, PacketType.Login);
            Instance.SendPacketWaitRequest(pack);

            ConnectUI.Instance.Show();
        }
    }

    /// <summary>
    /// Marks the session logged in and asks UserInfo, if present, to send its data.
    /// </summary>
    public void SendLoginInfo()
    {
        _IsLogin = true;
        if (UserInfo.Instance != null)
            UserInfo.Instance.SendUserInfo();
    }
    /// <summary>
    /// Only sets the flag; Update performs the cleanup and restart on its next frame.
    /// </summary>
    public void Logout()
    {
        logout = true;
    }

    /// <summary>
    /// Persists the last key passed to SendLogin. Recv_S2C_Login calls this on success and on empty
    /// nickname, so a later start can log in with the stored key.
    /// </summary>
    public void SaveLoginID()
    {
        PlayerPrefs.SetString("KakaoKey", loginKakaoKey);
        PlayerPrefs.Save();
    }
	#endregion
	#region Recv
	//kick
	private void Recv_S2C_Kick(CPacket packet)
	{
		S2C_Kick kick = packet.GetBsonPacket<S2C_Kick>();
		if (kick != null) {
			switch (kick.result) {
			// 강제로 끊김
			case 0:
			    ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("UserKick"), Main.Instance.gameObject, "OnExitGame");
				// 다른 기기에서 로그인
				break;
			case 1:
			    ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("UserKick1"), Main.Instance.gameObject, "OnExitGame");
				break;
			case 2:
			    ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("ServerCheck"), Main.Instance.gameObject, "OnExitGame");
				break;
			}
		}
	}

    /// <summary>
    /// Stores the reply in _loginResult, which IsClearTutorialStep and WaitConnectPlunder read
    /// later. Success and empty nickname both mark the session logged in, save the key and start
    /// the ping loop. Success also sends user info and joins chat, while empty nickname opens
    /// nickname entry. Block, unregistered and already-failed results show dialogs whose callbacks
    /// exit or log out.
    /// </summary>
    public void Recv_S2C_Login(CPacket packet)
    {
        ConnectUI.Instance.Hide();

        _loginResult = packet.GetBsonPacket<S2C_Login>();
        if (ExitMessageBoxUI.Instance != null)
            ExitMessageBoxUI.Instance.Hide();
        Debug.LogError("[Recv_S2C_Login] result : " + (LoginResult)_loginResult.result + "reward : " + _loginResult.reward);

        switch ((LoginResult)_loginResult.result)
        {
            case LoginResult.kLoginSuccess:
                {
                    if (SocialLoginPanel.Instance != null && SocialLoginPanel.Instance.gameObject.activeSelf)
                    {
                        SocialLoginPanel.Instance.Hide();
                    }
                    if (LoginUI.Instance != null && LoginUI.Instance.gameObject.activeSelf)
                    {
                        LoginUI.Instance.Hide();
                    }

                    _IsLogin = true;
                    // 받았으면 그 정보대로 로그인시도 또는 신규일 경우 닉네임 입력
                    SaveLoginID();

                    SendLoginInfo();

                    if (ChattingUI.Instance != null)
                        ChattingUI.Instance.FirstChannelJoin();

                    StopCoroutine("SendPing");
                    StartCoroutine("SendPing");
                    break;
                }
            case LoginResult.kEmptyNickname:
                {
                    _IsLogin = true;
                    if (SocialLoginPanel.Instance != null && SocialLoginPanel.Instance.gameObject.activeSelf)
                    {
                        SocialLoginPanel.Instance.Hide();
                    }
                    StopCoroutine("SendPing");
                    StartCoroutine("SendPing");
                    SaveLoginID();

                    if (LoginUI.Instance)
                        LoginUI.Instance.Hide();
                    if (MakeNicknameUI.Instance)
                        MakeNicknameUI.Instance.Show();
				}
				break;

				//unlock time 이 있을때.
				// 플런더 매칭에서 나갔을 때.
			case LoginResult.kWaitConnectPlunder:
				{
					StopCoroutine ("WaitConnectPlunder");
					StartCoroutine ("WaitConnectPlunder");
				}
				break;
            case LoginResult.kLimitedBlock:
				// The message embeds block_unlock_time as formatted by GameUtil.GetTimeString.
				MessageBoxUI.Instance.PushMessageBox (string.Format(InGameSystemMessage.GetPropertyFromLanguage("LoginResult.kLimitedBlock"), GameUtil.GetTimeString(_loginResult.block_unlock_time)), Main.Instance.gameObject, "OnExitGame");
                break;
            case LoginResult.kUnLimitedBlock:
				MessageBoxUI.Instance.PushMessageBox (InGameSystemMessage.GetPropertyFromLanguage("LoginResult.kUnLimitedBlock"), Main.Instance.gameObject, "OnExitGame");
                break;
            case LoginResult.kUnregist:
                MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("AlredyFail"), this.gameObject, "Logout");
                break;
            case LoginResult.kAlreadyFail:
                MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("AlredyFail"), this.gameObject, "Logout");
                break;
            default:
				// Unknown results show the raw numeric code.
				MessageBoxUI.Instance.PushMessageBox (string.Format ("Error. Code : {0}", _loginResult.result));
                break;
        }
    }
    #endregion

    bool is_version_check = false;
    /// <summary>
    /// Shows the last JavaScript message or load error from a web view and plays its animation.
    /// </summary>
    public UnityEngine.GUIText status;
    private WebViewObject webViewObject;
	public bool isCompress = false;


    //버전체크.
    private IEnumerator VersionCheck()
    {
        is_version_check = false;

        string url = string.Format("https://cdn.game.example/download/config/{0}/config.json", PlatformHelper.Instance.ClientVersion.ToString().Replace(".", string.Empty));
        WWW www = new WWW(url);
		WebArray jsonArray = new WebArray ();

        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {            
            jsonArray = JsonConvert.DeserializeObject<WebArray>(www.text);

            _url = "market://details?id=" + jsonArray.aos_update_url;
        }
        else
        {
            // json 정보 받아오기 실패했을 때.
            UnityEngine.Debug.Log(www.error);
            yield break;
        }

        LoginResult checkType = LoginResult.kLoginSuccess;
        
        if (jsonArray.maintenance)
		{
			// server check
			checkType = LoginResult.kServerCheck;
        }
		else
		{
			int clientVer = -1;
			int serverVer = 0;
			// If the version does not parse, TryParse sets clientVer to 0, so any positive server
			// version counts as newer. For example, client 1.0.5 gives 105; against aos_version
			// 106 the result is kVersionCheckLow.
			int.TryParse(PlatformHelper.Instance.ClientVersion.Replace(".", string.Empty), out clientVer);
		
			serverVer = jsonArray.aos_version;

			if (clientVer < serverVer) 
			{
                //version check
				checkType = LoginResult.kVersionCheckLow;
				
			}
			else if (clientVer > serverVer) 
			{
				// connect server check
				checkType = LoginResult.kVersionCheckHigh;
			}
		}

        switch (checkType)
        {
            case LoginResult.kServerCheck:
                if (WebViewCloseButton.Instance.gameObject.activeSelf == false)
                    WebViewCloseButton.Instance.gameObject.SetActive(true);

                webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
                webViewObject.Init(
                    (msg) =>
                    {
                        Debug.Log(string.Format("CallFromJS[{0}]", msg));
					        status.text = msg;
						status.GetComponent<Animation>().Play();
                    }, false, "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
                    (err) =>
                    {
                        Debug.Log(string.Format("CallOnError[{0}]", err));
                        status.text = err;
                        status.GetComponent<Animation>().Play();
                    },
                    (msg) =>
                    {
                        Debug.Log(string.Format("CallOnLoaded[{0}]", msg));

                    }, true);
                    webViewObject.SetMargins(0, 100, 0, 0);
                webViewObject.SetVisibility(true);

                // An address starting with http is loaded directly; otherwise the name refers to
                // bundled files. For notice.html the loop first copies notice.jpg and then
                // notice.html from streaming assets into persistent data, then loads only the
                // copied page. Spaces become %20 in both loaded URLs.
                if (jsonArray.maintenance_url.StartsWith("http"))
                {
                    webViewObject.LoadURL(jsonArray.maintenance_url.Replace(" ", "%20"));
                }
                else
                {
                    string[] exts = new string[] { ".jpg", ".html" };
                    foreach (var ext in exts)
                    {
                        string url_webview = jsonArray.maintenance_url.Replace(".html", ext);
                        string src = System.IO.Path.Combine(Application.streamingAssetsPath, url_webview);
                        string dst = System.IO.Path.Combine(Application.persistentDataPath, url_webview);
                        byte[] result = null;
                        if (src.Contains("://"))
                        {  // for Android
                            WWW www_webview = new WWW(src);
                            yield return www_webview;
                            result = www_webview.bytes;
                        }
                        else
                        {
                            result = System.IO.File.ReadAllBytes(src);
                        }
                        System.IO.File.WriteAllBytes(dst, result);
                        if (ext == ".html")
                        {
                            webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
                            break;
                        }
                    }
                }

                break;
            case LoginResult.kVersionCheckLow:
                MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("ConnenctVersionLow"), this.gameObject, "OpenVersionUpdateURL");
                break;
            case LoginResult.kVersionCheckHigh:
                _connectServerIp = jsonArray.server_ip;
                _connectServerPort = jsonArray.server_port;

                LoginMain.Instance.CdnDownStart();
                break;
            case LoginResult.kLoginSuccess:
                _connectServerIp = jsonArray.server_ip;
                _connectServerPort = jsonArray.server_port;
                LoginMain.Instance.CdnDownStart();
                break;
        }

        www.Dispose();
        yield break;
    }
    
    /// <summary>
    /// Json.NET fills these by property name. Only maintenance, maintenance_url, aos_version,
    /// aos_update_url, server_ip and server_port are read in this class.
    /// </summary>
    public class WebArray
    {
        public bool maintenance { get; set; }

        public string maintenance_url { get; set; }

        public int aos_version { get; set; }

        public int ios_version { get; set; }

        public string ios_update_url { get; set; }

        public string aos_update_url { get; set; }

        public string cdn_info { get; set; }

        public string server_ip { get; set; }

        public int server_port { get; set; }
    }

    /// <summary>
    /// Counts _loginResult.unlock_time_seconds down by one each second and shows the remaining
    /// time. After 11 ticks, or when the count reaches zero while still not logged in, it closes
    /// the socket and reconnects to the login server. For example, with 30 seconds left it
    /// reconnects after about 10 seconds, with 19 still showing.
    /// </summary>
    private IEnumerator WaitConnectPlunder()
    {
        int count = 0;
        StopCoroutine(SendPing());
        StartCoroutine(SendPing());


        while (_loginResult != null && _loginResult.unlock_time_seconds > 0)
        {
			count++;

			_loginResult.unlock_time_seconds--;
            MessageBoxUI.Instance.PushMessageBoxOffButton(string.Format(InGameMessageTable.GetPropertyFromLanguage("unlock_time_seconds"), GameUtil.GetTimeString(_loginResult.unlock_time_seconds)));

			if (count > 10) {
                MessageBoxUI.Instance.Hide();
                Shutdown();
                _waitConnect = true;
                ConnectLoginServer();
				yield break;
			}
            yield return new WaitForSeconds(1f);
        }

        if (_loginResult != null && _IsLogin == false)
        {
			MessageBoxUI.Instance.Hide();
			Shutdown();
            _waitConnect = true;
			ConnectLoginServer();
		}
    }

    /// <summary>
    /// Starts an asynchronous send of the packet's first Size bytes straight to the socket, without
    /// the sequence numbering of SendPacketWaitRequest. Does nothing when no socket exists. A
    /// synchronous failure closes the connection and raises the network-error flag; asynchronous
    /// failures go to SendComplete.
    /// </summary>
    public void SendPacket(CPacket pack)
    {
        if (sock != null)
        {
            try
            {
                UnityEngine.Debug.LogError("SendPacket:" + pack.getType() + " size : " + pack.Size);
                IAsyncResult ar = sock.BeginSend(pack.GetBuffer(), 0, pack.Size, SocketFlags.None,
                      new AsyncCallback(SendComplete), null);
            }
            catch (Exception e)
            {
                Shutdown();
                UnityEngine.Debug.LogError("Exception : " + e.Message);

                _isNetworkException = true;
            }
        }
    }

    /// <summary>
    /// Takes the next sequence number (the getter increments it) and hands the packet to
    /// PacketManager's wait list. When the packet reaches the socket is decided by PacketManager.
    /// </summary>
    public void SendPacketWaitRequest(CPacket pack)
    {
        UnityEngine.Debug.LogError("SendPacketWaitRequest:" + pack.getType());
        pack.SetSequenceNumber(ClientSocket.Instance.PacketSequenceNumber);
        PacketManager.Instance.AddRecvWaitPacket(pack);
    }

    void OnApplicationQuit()
    {
        Shutdown();
    }

    /// <summary>
    /// Always stops PacketManager's waiting packets. Closing the socket and calling OnDisconnect
    /// happen only when a socket exists, so a second call repeats only the first step.
    /// </summary>
    public void Shutdown()
    {
        PacketManager.Instance.StopWaitPacket();
		UnityEngine.Debug.LogError("ShutDown");
        if (sock != null)
        {
            sock.Close();
            sock = null;

            OnDisconnect();
        }
    }

    /// <summary>
    /// Runs as the BeginSend callback. It returns quietly if Shutdown already dropped the socket.
    /// Any EndSend error tears down the connection and leaves the dialog to Update through the
    /// flag.
    /// </summary>
    private void SendComplete(IAsyncResult ar)
    {
        try
        {
            if (sock == null)
                return;

            int bytesSent = sock.EndSend(ar);
            UnityEngine.Debug.LogError("SendCompleat ");
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("Send Exception: " + e.Message);
            Shutdown();

            _isNetworkException = true;
        }
    }

    private bool _isNetworkException = false;
    /// <summary>
    /// Receive is only called when Available is above zero, so it returns without waiting. Data is
    /// appended after _recvPos, then complete frames are cut from the start of the buffer and the
    /// leftover bytes are moved to the front.
    /// </summary>
    private void RecvPacket()
    {
        if (!_bConnect)
            return;

        if (sock != null && sock.Connected && sock.Available > 0)
        {
            // Free space left in recvBuffer. No accepted frame is longer than the buffer, so a
            // whole frame fits once earlier frames have been consumed.
            int buffet_size = ClientSocket.MAX_PACKET_BUFFER_SIZE - _recvPos;
            int rsize = 0;

            rsize = sock.Receive(recvBuffer, _recvPos, buffet_size, SocketFlags.None);

            if (rsize > 0)
            {
                _recvPos += rsize;
                UnityEngine.Debug.Log("Recv Szie = " + rsize);
            }
            else
            {
                UnityEngine.Debug.LogError("disconnect");
            }

            //수신 성공한 경우
            if (rsize > 0)
            {
                // Each frame starts with a native-order int holding its total length. For example,
                // with _recvPos 14 and lengths 6 then 10, bytes 0 to 5 are dispatched and offset
                // becomes 6. The next frame needs 16 bytes but only 14 are buffered, so the loop
                // stops with 8 bytes left over.
                int offset = 0;
                int size = ReadPacketSize(offset);

                while ((size > 0) && (_recvPos >= (offset + size)) && (rsize > 0))
                {
                    CPacket pack = new CPacket();
                    pack.SetBuffer(recvBuffer, offset, size);

                    PacketManager.Instance.PushPacket(pack);

                    offset = offset + size;
                    count++;
                    size = ReadPacketSize(offset);
                }

                // A negative size means a length prefix outside the accepted range. Buffered data
                // is discarded and the connection closed, since frame boundaries can no longer be
                // found.
                if (size < 0)
                {
                    UnityEngine.Debug.LogError("invalid packet size");
                    _recvPos = 0;
                    Array.Clear(recvBuffer, 0, ClientSocket.MAX_PACKET_BUFFER_SIZE);
                    Shutdown();
                    _isNetworkException = true;
                    return;
                }

                // Continuing the example, 14 minus 6 leaves 8 bytes. They are copied through
                // tempBuffer to index 0, the rest of recvBuffer is zeroed, and the next call
                // appends after them.
                _recvPos -= offset;                 //남아 있는 버퍼의 크기
                if (_recvPos > 0)
                {
                    Array.Clear(tempBuffer, 0, ClientSocket.MAX_PACKET_BUFFER_SIZE);
                    Array.Copy(recvBuffer, offset, tempBuffer, 0, _recvPos);
                    Array.Copy(tempBuffer, 0, recvBuffer, 0, _recvPos);
                    Array.Clear(recvBuffer, _recvPos, ClientSocket.MAX_PACKET_BUFFER_SIZE - _recvPos);
                }
                else
                {
                    Array.Clear(recvBuffer, 0, ClientSocket.MAX_PACKET_BUFFER_SIZE);
                    size = 0;
                }
            }
        }
    }

    // 0: header not complete yet, -1: size out of range
    private int ReadPacketSize(int offset)
    {
        // Fewer than four buffered bytes past offset means the length itself is incomplete. For
        // example, 2 bytes left returns 0 and the caller waits for more data.
        if (_recvPos - offset < sizeof(int))
            return 0;
        int size = BitConverter.ToInt32(recvBuffer, offset);
        // Lengths above the buffer could never be completed, so they are rejected like
        // non-positive ones.
        if (size <= 0 || size > ClientSocket.MAX_PACKET_BUFFER_SIZE)
            return -1;
        return size;
    }

    CPacket _pingPacket = new CPacket();
    /// <summary>
    /// Loops only while _IsLogin stays true, sending the shared ping packet every _pingInterval
    /// seconds. When OnDisconnect clears _IsLogin, the loop ends at its next wake-up.
    /// </summary>
    private IEnumerator SendPing()
    {
        while (_IsLogin)
        {
            if (_bPause == false)
            {
                SendPacket(_pingPacket);

            }
            yield return new WaitForSeconds(_pingInterval);
            
        }
    }

    public bool IsClearTutorialStep(int scenarioStep)
    {
        if (_loginResult != null)
        {
            // Each bit of tutorial marks one step. For example, tutorial 5 (binary 101) gives true
            // for steps 0 and 2 and false for step 1. Before any login reply the answer is false.
            return ((_loginResult.tutorial >> scenarioStep) & 1) == 1 ? true : false;
        }
        return false;
    }

    public void Send_TutorialUI(int scenarioStep)
    {
        // Queued through SendPacketWaitRequest, so the step gets a sequence number like other
        // requests.
        CPacket pack = new CPacket();
        C2S_Tutorial tutorial = new C2S_Tutorial();
        tutorial.scenarioStep = scenarioStep;
        pack.AddBsonPacket(tutorial, PacketType.Tutorial);
        ClientSocket.Instance.SendPacketWaitRequest(pack);
    }

    #region Main Screen
    private void Recv_S2C_CDNInfo(CPacket packet)
    {
        // Keeps the reply in _cdnInfo, then closes this connection and clears _bConnecting before
        // telling LoginMain. Any further traffic needs a new connection.
        _cdnInfo = packet.GetBsonPacket<S2C_CDNInfo>();
        Shutdown();

        _bConnecting = false;
        
        if (LoginMain.Instance)
            LoginMain.Instance.OnCDNInfo();
    }
    #endregion

    public void OnWaitConnectTrue()
    {
        // Sets both flags, so the next Update runs the post-connect dispatch for LoginMain's
        // current state without opening a socket. RecvPacket does nothing while sock is null.
        _waitConnect = true;
        _bConnect = true;
    }

    public void OpenIngameWebView(string open_url)
    {
        // Destroys any open web view first so that only one exists, then restarts inGameWebview by
        // name with the address.
        if (webViewObject != null)
        {
            Destroy(webViewObject.gameObject);
        }
        StopCoroutine("inGameWebview");
        StartCoroutine("inGameWebview", open_url);

    }

    /// <summary>
    /// Uses the same loading rules as the maintenance view in VersionCheck. Addresses starting with
    /// http load directly; other names are copied from streaming assets, the .jpg companion first
    /// and then the .html, and the copied page is loaded.
    /// </summary>
    private IEnumerator inGameWebview(string open_url)
    {
        if (WebViewCloseButton.Instance.gameObject.activeSelf == false)
            WebViewCloseButton.Instance.gameObject.SetActive(true);

        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        webViewObject.Init(
            (msg) =>
            {
                Debug.Log(string.Format("CallFromJS[{0}]", msg));
                status.text = msg;
                status.GetComponent<Animation>().Play();
            }, false, "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
            (err) =>
            {
                Debug.Log(string.Format("CallOnError[{0}]", err));
                status.text = err;
                status.GetComponent<Animation>().Play();
            },
            (msg) =>
            {
                Debug.Log(string.Format("CallOnLoaded[{0}]", msg));

            }, true);
        webViewObject.SetMargins(0, 100, 0, 0);
        webViewObject.SetVisibility(true);


        if (open_url.StartsWith("http"))
        {
            webViewObject.LoadURL(open_url.Replace(" ", "%20"));
        }
        else
        {
            string[] exts = new string[] { ".jpg", ".html" };
            foreach (var ext in exts)
            {
                string url_webview = open_url.Replace(".html", ext);
                string src = System.IO.Path.Combine(Application.streamingAssetsPath, url_webview);
                string dst = System.IO.Path.Combine(Application.persistentDataPath, url_webview);
                byte[] result = null;
                if (src.Contains("://"))
                {  // for Android
                    WWW www_webview = new WWW(src);
                    yield return www_webview;
                    result = www_webview.bytes;
                }
                else
                {
                    result = System.IO.File.ReadAllBytes(src);
                }
                System.IO.File.WriteAllBytes(dst, result);
                if (ext == ".html")
                {
                    webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
                    break;
                }
            }
        }
    }

    public void OnPreViewWebView()
    {
        // Moves back only when the view has history. Does nothing without a view.
        if (webViewObject != null)
        {
            if (webViewObject.CanGoBack())
            {
                webViewObject.GoBack();
            }
        }
    }

    public void OnNextWebView()
    {
        // Moves forward only when the view has a forward entry. Does nothing without a view.
        if (webViewObject != null)
        {
            if (webViewObject.CanGoForward())
            {
                webViewObject.GoForward();
            }
        }
    }

    public void OnCloseWebView()
    {
        // Destroys the web view's GameObject. After destruction completes, webViewObject compares
        // equal to null under Unity's object rules, so the navigation methods do nothing.
        if (webViewObject != null)
        {
            Destroy(webViewObject.gameObject);
        }
    }
}
