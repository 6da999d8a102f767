/*
 * Keeps one TCP connection to the PvP arena server alive across scenes and turns its byte stream
 * into packets. ConnectArenaServer starts a non-blocking connect, and its completion in OnConnect
 * only sets flags. Update reads those flags each frame to hide or show the connecting UI, send the
 * battle-ready request, or report a lost link. While connected, Update polls RecvPacket, which
 * appends the available bytes to recvBuffer, passes each complete length-prefixed packet to
 * PacketManager and keeps any partial tail for the next frame. Shutdown and CloseSocket both close
 * the socket, but only Shutdown leaves the flags in the state Update reports as a disconnect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Net;
using System.Net.Sockets;
using System.IO;
using System;

//-----NETWORK---------------------------------------------------------------
public class ArenaSocket : MonoBehaviour
{
    /// <summary>
    /// Size of each byte buffer and the upper bound on a packet length; a length header above it is
    /// treated as a broken stream.
    /// </summary>
    private const int MAX_PACKET_BUFFER_SIZE = 65535;

    private System.Net.Sockets.Socket sock;

    byte[] recvBuffer = new byte[MAX_PACKET_BUFFER_SIZE];
    byte[] curBuffer = new byte[MAX_PACKET_BUFFER_SIZE];
    byte[] tempBuffer = new byte[MAX_PACKET_BUFFER_SIZE];

    float timer = 0;
    int counter = 0;
    public int count = 0;

    /// <summary>
    /// Number of valid bytes at the front of recvBuffer; new data is received at this offset, and
    /// consumed packets are shifted out from before it.
    /// </summary>
    private int _recvPos = 0;

    public static ArenaSocket Instance = null;

    /// <summary>
    /// _bConnect is set once a connect succeeds. _bConnecting is set while a connect is pending and
    /// is set again by OnDisconnect, which Update reads as a lost link. _waitConnect marks a
    /// ConnectArenaServer result that Update has not yet handled.
    /// </summary>
    bool _bConnect = false;
    bool _bConnecting = false;
    float _connectTryStartTime = 0;
    float _lastPingSendTime = 0;
    private float _pingInterval = 5f;

    IPEndPoint _currenEndPoint;
    SocketAsyncEventArgs _socketAsyncEventArgs;

    List<CPacket> _waitPacketList = new List<CPacket>();
    string _serverIP = "";
    int _serverPort = 0;
    int _packetSequenceNumber = 0;

    public int PacketSequenceNumber
    {
        // Post-increment: each read returns the current number and then advances it, so reads
        // starting from 0 give 0, 1, 2.
        get { return _packetSequenceNumber++; }
        set { _packetSequenceNumber = value; }
    }

    CPacket _pingPacket = new CPacket();

    bool _waitConnect = false;

    /// <summary>
    /// Keeps the first instance as the singleton; a later copy destroys its own GameObject before
    /// touching any state. The ping packet is serialized once here and reused by SendPing.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        Instance = this;

        DontDestroyOnLoad(gameObject);

        C2S_Ping req = new C2S_Ping();
        _pingPacket.AddBsonPacket(req, PacketType.Ping);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
    IEnumerator Start()
    {
        if (Instance == null)
            Instance = this;

        yield break;
    }

    /// <summary>
    /// Remembers the address for ReConnect and sets _waitConnect, so the first Update after a
    /// successful connect hides the connecting UI and sends the ready request.
    /// </summary>
    public void ConnectArenaServer(string ip, int port)
    {
        _serverIP = ip;
        _serverPort = port;
        _waitConnect = true;
        Connect(ip, port);

        ConnectUI.Instance.Show();
    }

    void Connect(string ip, int port)
    {
        _connectTryStartTime = Time.realtimeSinceStartup;
        _bConnect = false;

        _bConnecting = true;

        // Any earlier socket is closed and replaced, because a closed socket cannot be connected
        // again.
        if (sock != null)
        {
            sock.Close();
            sock = null;
            sock = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }
        else
        {
            sock = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }
        
        if (sock != null)
        {
            // A new SocketAsyncEventArgs is made for each attempt, with OnConnect as its Completed
            // handler.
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

            // The endpoint object is reused across attempts. IPAddress.Parse throws on a string
            // that is not a literal IP address, so host names are not accepted.
            if (_currenEndPoint == null)
            {
                _currenEndPoint = new IPEndPoint(IPAddress.Parse(ip), port);
            }
            else
            {
                _currenEndPoint.Address = IPAddress.Parse(ip);
                _currenEndPoint.Port = port;
            }

            _socketAsyncEventArgs.RemoteEndPoint = _currenEndPoint;
            if (!sock.ConnectAsync(_socketAsyncEventArgs)) OnConnect(sock, _socketAsyncEventArgs);	// completed at once: no Completed event
        }
        else
        {
			
        }
    }

    /// <summary>
    /// On failure it clears _waitConnect and calls Shutdown, which leaves _bConnecting true.
    /// Example: the server refuses, so SocketError is not Success, _waitConnect becomes false, the
    /// socket is closed, _bConnect is false and _bConnecting is true; the next Update then pushes
    /// the disconnect message box.
    /// </summary>
    void OnConnect(object sender, SocketAsyncEventArgs e)
    {
        switch (e.LastOperation)
        {
            case SocketAsyncOperation.Connect:
                if (e.SocketError != SocketError.Success)
                {
                    _waitConnect = false;
                }
                else
                {
                    _bConnect = true;      
                    _bConnecting = false;
                }
                if (e.SocketError != SocketError.Success)
                    Shutdown();
                break;
            case SocketAsyncOperation.Disconnect:
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TextPvpArenaDisConnect"), this.gameObject, "GoPvpArenaReady");
                Shutdown();
                break;
            default:
                Shutdown();
                break;

        }
        
    }

    /// <summary>
    /// Net effect: _bConnect is false and _bConnecting is true, the combination Update treats as a
    /// dropped connection.
    /// </summary>
    public void OnDisconnect()
    {
        _bConnect = false;
        _bConnecting = false;
        _bConnecting = true; 
    }

    void Update()
    {
        // First frame after a successful connect: the pending wait is cleared. If the arena
        // manager exists and the match has not started, the connecting UI is shown again while the
        // ready request goes out.
        if (_waitConnect == true && _bConnect)
        {
            ConnectUI.Instance.Hide();
            _waitConnect = false;
            if(PvpArenaManager.Instance && PvpArenaManager.Instance._isPvpArenaStart == false)
            {
                ConnectUI.Instance.Show();
                PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Ready();
            }
        }

        if (_bConnect)
        {
            RecvPacket();
        }
        else if (_waitConnect == false && _bConnecting)
        {
            // Setting _waitConnect to true makes this branch run only once per drop, until a new
            // ConnectArenaServer resets the flags.
            _waitConnect = true;
            ConnectUI.Instance.Hide();
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TextPvpArenaDisConnect"), this.gameObject, "GoPvpArenaReady");
        }
    }

    /// <summary>
    /// Its name is the string passed with this gameObject to PushMessageBox. It closes the response
    /// panel if it is open and returns the battle UI to the lobby.
    /// </summary>
    void GoPvpArenaReady()
    {
        if(PvpArenaResponUI.Instance.gameObject.activeSelf)
            PvpArenaResponUI.Instance.gameObject.SetActive(false);
        
        if (PvpArenaBattleUI.Instance != null)
        {
            PvpArenaBattleUI.Instance.GoLobby();
        }
    }

    void ReConnect()
    {
        ConnectArenaServer(_serverIP, _serverPort);
    }

    /// <summary>
    /// Starts an asynchronous send of pack.Size bytes from the packet buffer and returns at once;
    /// SendComplete finishes it. Does nothing when there is no socket, and an exception from
    /// BeginSend closes the connection through Shutdown.
    /// </summary>
    public void SendPacket(CPacket pack)
    {
        if (sock != null)
        {
            try
            {
                Debug.Log("SendPacket:" + pack.getType());
				if(pack.getType() != PacketType.Pvp_Arena_Battle_ChangeTarget && pack.getType() != PacketType.Pvp_Arena_Battle_Move)
					Debug.Log("Send Start" + pack.Size);
                IAsyncResult _res = sock.BeginSend(pack.GetBuffer(), 0, pack.Size, SocketFlags.None
                , new AsyncCallback(SendComplete), null);
            }
            catch (System.Exception e)
            {
                Shutdown();
                UnityEngine.Debug.Log("Exception : " + e.Message);
            }
        }
    }

    /// <summary>
    /// Stamps the packet with the next sequence number from ClientSocket and hands it to
    /// PacketManager's wait list; it does not write to this socket.
    /// </summary>
    public void SendPacketWaitRequest(CPacket pack)
    {
        pack.SetSequenceNumber(ClientSocket.Instance.PacketSequenceNumber);
        PacketManager.Instance.AddRecvWaitPacket(pack);
    }
    //-------------------------------------------------------
    void OnApplicationQuit()
    {
        Shutdown();
    }

    //-------------------------------------------------------
    void SendComplete(IAsyncResult ar)
    {
        try
        {
            // Shutdown may already have closed and cleared the socket before this callback runs,
            // and EndSend is then skipped.
            if (sock == null)
            {
                return;
            }
            int sent = sock.EndSend(ar);
        }
        catch (System.Exception e)	// Shutdown anyway
        {
            UnityEngine.Debug.Log("Send Exception: " + e.Message);
            Shutdown();
        }
    }

    /// <summary>
    /// Calls OnDisconnect after closing, which lets Update show the disconnect message. It is the
    /// common exit for send, connect and framing errors.
    /// </summary>
    public void Shutdown()
    {
        if (sock != null)
        {
            sock.Close();
            sock = null;
        }
        OnDisconnect();
    }

    public void CloseSocket()
    {
        if (sock != null)
        {
            sock.Close();
            sock = null;
        }
        _waitConnect = false;
        _bConnecting = false;
        _bConnect = false;
    }

    void RecvPacket()
    {
        if (!_bConnect)
            return;

        // Returning when Available is 0 keeps the blocking Receive below from stalling the frame.
        if (sock == null || !sock.Connected || sock.Available == 0)
        {
            return;
        }

        // Receives only into the free space after the bytes already buffered.
        int nToRecv = MAX_PACKET_BUFFER_SIZE - _recvPos;
        int recvLen = 0;

        recvLen = sock.Receive(recvBuffer, _recvPos, nToRecv, SocketFlags.None);

        if(recvLen > 0)
        {
            _recvPos += recvLen;
        }
        else
        {
            // A zero-length read only logs; the buffered bytes and the flags are left unchanged.
            Debug.LogError("disconnect");
        }

        if (recvLen > 0)
        {
            int processedPos = 0;
            // The first length is read as a 32-bit integer from offset 0. That length spans the
            // whole packet, header included, because processedPos advances by it.
            int packetSize = System.BitConverter.ToInt32(recvBuffer, 0);

            if (packetSize < 0 || packetSize > MAX_PACKET_BUFFER_SIZE)
            {
                Debug.LogError("invalid packet size : " + packetSize);
                _recvPos = 0;
                System.Array.Clear(recvBuffer, 0, MAX_PACKET_BUFFER_SIZE);
                Shutdown();
                return;
            }

            // Example: 30 bytes are buffered and the first length is 20, so bytes 0–19 go to
            // PacketManager and processedPos becomes 20. The next length is then read as a 16-bit
            // value at offset 20. If it is 16, 30 < 36 stops the loop with 10 bytes left over. A
            // length of 0 also ends the loop.
            while (_recvPos >= processedPos + packetSize && packetSize > 0 && recvLen > 0)
            {
                               count++;
                CPacket newPacket = new CPacket();

                newPacket.SetBuffer(recvBuffer, processedPos, packetSize);
                PacketManager.Instance.PushPacket(newPacket);
                

                processedPos += packetSize;

                // With fewer than two bytes left, the next length cannot be read, so 0 ends the
                // loop and the bytes wait for more data.
                if (processedPos + sizeof(short) <= _recvPos)
                {
                    packetSize = System.BitConverter.ToInt16(recvBuffer, processedPos);
                }
                else
                {
                    packetSize = 0;
                }
            }

            _recvPos = _recvPos - processedPos;

            // Reached only when the buffer is full and nothing was consumed from it; the buffered
            // data is dropped and the connection is closed.
            if (_recvPos >= MAX_PACKET_BUFFER_SIZE)
            {
                Debug.LogError("receive buffer overflow");
                _recvPos = 0;
                System.Array.Clear(recvBuffer, 0, MAX_PACKET_BUFFER_SIZE);
                Shutdown();
                return;
            }
            
            // Moves the unconsumed tail to offset 0, so the next header is read from the start and
            // new bytes are appended after it. The example above leaves bytes 20–29 at 0–9 with
            // _recvPos at 10.
            if (_recvPos > 0)
            {
                System.Array.Clear(tempBuffer, 0, MAX_PACKET_BUFFER_SIZE);
                System.Array.Copy(recvBuffer, processedPos, tempBuffer, 0, _recvPos);
                System.Array.Copy(tempBuffer, 0, recvBuffer, 0, _recvPos);
                System.Array.Clear(recvBuffer, _recvPos, MAX_PACKET_BUFFER_SIZE - _recvPos);
            }
            else
            {
                System.Array.Clear(recvBuffer, 0, MAX_PACKET_BUFFER_SIZE);
                packetSize = 0;
            }
        }
    }

    /// <summary>
    /// Coroutine that sends the prebuilt ping every 10 seconds and ends once _bConnect is false.
    /// </summary>
    IEnumerator SendPing()
    {
        while (_bConnect)
        {
            SendPacket(_pingPacket);

            yield return new WaitForSeconds(10f);
        }
    }

}
