/*
 * Dispatches each received packet to the single handler registered for its type, and resends
 * outgoing packets until a reply with the same sequence number arrives. Packets awaiting a reply
 * are kept in a map keyed by sequence number, plus an ordered list of those numbers. The
 * WaitPacketSend coroutine always sends the list's head, then polls until PushPacket, through
 * RemoveRecvWaitPacket, removes it. A timeout shuts the socket and asks the user to resend or
 * restart, and ReTrySendOK counts those attempts. Packets that arrive while the loading screen is
 * up are held and replayed later by PushLoadingPacket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PacketManager : MonoBehaviour {
    private static PacketManager _instance;
    private Coroutine _waitPacketSendCoroutine;

    private bool _isWait = false;
    private int _retrySendCount = 0;
    /// <summary>
    /// Holds at most one handler per type, because AddPacket refuses a second registration for the
    /// same type.
    /// </summary>
    public Dictionary<PacketType, EventHandler> _packetEvent = new Dictionary<PacketType, EventHandler>();
    /// <summary>
    /// Keyed by sequence number; the sending order comes from _recvWaitPacketSeq, which must list
    /// the same numbers.
    /// </summary>
    public Dictionary<int, CPacket> _recvWaitPacket = new Dictionary<int, CPacket>();
    public List<int> _recvWaitPacketSeq = new List<int>();

    private List<CPacket> _loadingWaitPacket = new List<CPacket>();

	void Awake()
	{
		// The first instance keeps the static reference and later ones leave it alone, though
		// OnDestroy on any instance clears it.
		if (_instance == null) 
		{
			_instance = this;
		}
	}

    public static PacketManager Instance
	{
		set { _instance = value; }
		get { return _instance; }
	}

    public void AddRecvWaitPacket(CPacket packet)
    {
        // Only one User_Info request is ever queued; later ones are dropped here.
        if (IsWaitPacket(packet))
            return;

        // A new Login replaces every queued Login and goes to the front, so it is sent next. If
        // the coroutine was polling an old Login, removing it ends that wait, and the new Login
        // becomes the head.
        if (packet.getType() == PacketType.Login)
        {
            for (int i = 0; i < _recvWaitPacketSeq.Count; )
            {
                CPacket waitPacket = null;
                if (_recvWaitPacket.TryGetValue(_recvWaitPacketSeq[i], out waitPacket))
                {
                    if (waitPacket.getType() == PacketType.Login)
                    {
                        _recvWaitPacket.Remove(_recvWaitPacketSeq[i]);
                        _recvWaitPacketSeq.Remove(_recvWaitPacketSeq[i]);
                    }
                    else
                        ++i;
                }
                else
                    ++i;
                
            }

            _recvWaitPacketSeq.Insert(0, packet._sequenceNumber);
        }
        else
        {
            _recvWaitPacketSeq.Add(packet._sequenceNumber);
        }
        // Dictionary.Add throws if a packet with the same sequence number is already queued.
        _recvWaitPacket.Add(packet._sequenceNumber, packet);

        Debug.Log("recv wait packet add : " + packet.GetType() + " PacketType : " + packet.getType());

        // _isWait stays true while a sender loop runs and also after a timeout, so this starts at
        // most one WaitPacketSend. After a timeout, WaitPacketRestart or StopWaitPacket is needed
        // before another loop can start here.
        if( _recvWaitPacket.Count > 0 && _isWait == false )
        {
            if( _recvWaitPacket.Count > 0 && _recvWaitPacketSeq.Count > 0 && ConnectUI.Instance != null )
                ConnectUI.Instance.Show();

            _waitPacketSendCoroutine = StartCoroutine("WaitPacketSend");
        }
    }

    bool IsWaitPacket(CPacket packet)
    {
        if( packet.getType() == PacketType.User_Info )
        {
            for (int i = 0; i < _recvWaitPacketSeq.Count; ++i)
            {
                if (_recvWaitPacket.ContainsKey(_recvWaitPacketSeq[i]))
                {
                    if (_recvWaitPacket[_recvWaitPacketSeq[i]].getType() == PacketType.User_Info)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    void RemoveRecvWaitPacket(CPacket packet)
    {
        if (_recvWaitPacket.ContainsKey(packet._sequenceNumber))
        {
            // Any confirmed reply resets the retry counter.
            _retrySendCount = 0;
            _recvWaitPacketSeq.Remove(packet._sequenceNumber);
            _recvWaitPacket.Remove(packet._sequenceNumber);
            Debug.Log("recv wait packet remove : " + packet.GetType() + " PacketType : " + packet.getType());
        }

        // Runs for every packet with a nonzero sequence number, so the wait state is also cleared
        // when a reply arrives that was never queued and the queue is already empty.
        if (_recvWaitPacket.Count == 0)
        {
            _isWait = false;
            ConnectUI.Instance.Hide();

            // Stops the sender loop, along with any other coroutine running on this component.
            StopAllCoroutines();
        }
    }

    public void WaitPacketRestart()
    {
        if(_waitPacketSendCoroutine != null)
        {
            // Stopping first ensures only one sender loop runs; the retry count is kept.
            StopAllCoroutines();
            _waitPacketSendCoroutine = null;
        }

        _waitPacketSendCoroutine = StartCoroutine("WaitPacketSend");
    }

    public void StopWaitPacket()
    {
        _isWait = false;
        if (_waitPacketSendCoroutine != null)
        {
            StopAllCoroutines();
            _waitPacketSendCoroutine = null;
        }
    }

    IEnumerator WaitPacketSend()
    {
        while (_recvWaitPacket.Count > 0 && _recvWaitPacketSeq.Count > 0 )
        {
            _isWait = true;

            // Always takes the head of the ordered list, so packets are resent strictly in queue
            // order.
            CPacket packet = _recvWaitPacket[_recvWaitPacketSeq[0]];
            ClientSocket.Instance.SendPacket(packet);

            int waitTime = 0;
            while (_recvWaitPacket.ContainsKey(packet._sequenceNumber))
            {
                waitTime++;
                // 200 polls at 0.1 s each give roughly 20 seconds of scaled game time per send.
                if (waitTime >= 200)
                {
                    // The counter is only increased by ReTrySendOK and reset by a reply. Counts 0
                    // to 3 offer a resend, so the fifth timeout in a row, with no reply between,
                    // offers a restart instead.
                    if( _retrySendCount > 3 )
                    {
                        // 재시도 횟수 초과 재시작
                        ClientSocket.Instance.Shutdown();
                        ConnectUI.Instance.Hide();

						ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("NetworkErrorRestart"), PlatformHelper.Instance.gameObject, "RestartGame");
                    }
                    else
                    {
                        // 재시도 
                        ClientSocket.Instance.Shutdown();
                        ConnectUI.Instance.Hide();

                        //  무선 통신이 안되는 경우 과금 대기 유무를 판단할 수 없으므로 패킷을 재전송하지 않고
                        //  통신이 불가능하다는 메세지를 보여줌
                        if (Application.internetReachability == NetworkReachability.NotReachable)
							ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("NetworkNotReachable"), gameObject, "ReTrySendOK");
                        else
							ExitMessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("PacketReSend"), gameObject, "ReTrySendOK");
                    }

                    // Ends the loop without clearing _isWait, leaving the queue intact.
                    yield break;
                }

                yield return new WaitForSeconds(0.1f);
            }
        }

        ConnectUI.Instance.Hide();

        yield break;
    }

    void ReTrySendOK()
    {
        // Reconnects and counts the attempt toward the restart threshold checked in
        // WaitPacketSend.
        ClientSocket.Instance.ReConnect();
        ++_retrySendCount;
    }

	void OnDestroy()
	{
		_instance = null;
        _packetEvent.Clear();
        _recvWaitPacket.Clear();
	}

    public static void Start()
    {
    }

    public void ClearHandler()
    {
        _packetEvent.Clear();
    }

	public void AddPacket(PacketType packetType, EventHandler eventHandler)
	{
		if (!_packetEvent.ContainsKey (packetType))
        {
            // Stores a new delegate that wraps the given one's Invoke.
            EventHandler _handler = new EventHandler(eventHandler.Invoke);
            _packetEvent.Add(packetType, _handler);
        }
		else
			Debug.LogError("add packet error : " + packetType);
    }

    public void RemovePacket(PacketType packetType)
    {
        if (_packetEvent.ContainsKey(packetType))
        {
            _packetEvent.Remove(packetType);
        }
    }

    public void PushPacket(CPacket packet)
    {
        // Only packets with a nonzero sequence number are matched against the wait queue. The
        // match happens before the loading check, so a reply whose handling is deferred still ends
        // the wait.
        if (packet._sequenceNumber != 0)
            RemoveRecvWaitPacket(packet);

		EventHandler _handler;
        // Packets whose type has no handler are dropped, even during loading.
        if (_packetEvent.TryGetValue(packet.getType(), out _handler))
		{
			if( LoadingUI.Instance && LoadingUI.Instance.IsLoading )
			{
				_loadingWaitPacket.Add(packet);
			}
			else
			{
				_handler.Invoke (packet);
			}
		}
    }

	public void PushLoadingPacket()
	{
		// Replays packets in arrival order and looks up each handler at replay time, so packets
		// whose handler was removed during loading are discarded. Each entry is removed only after
		// its handler returns.
		while(_loadingWaitPacket.Count > 0)
		{
			CPacket packet = _loadingWaitPacket[0];

			EventHandler _handler;
			if (_packetEvent.TryGetValue(packet.getType(), out _handler))
			{
				Debug.Log("push packet : " + packet.getType() + " " + _handler);
				_handler.Invoke(packet);
			}

			_loadingWaitPacket.RemoveAt (0);
		}
	}
}
