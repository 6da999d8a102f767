/*
 * Shows server notices in a banner that hides itself once the notice's interval has passed or the
 * close button is pressed.
 */
using UnityEngine;
using System;


public class InGameNoticeUI : MonoBehaviour
{
	public GameObject _noticeObj = null;
	public UILabel _noticeLabel = null;

	private float _hideTime = 0.0f;
	private int _noticeSequence = -1;


	private void Awake()
	{
		_noticeObj.SetActive(false);
	}


	private void Start()
	{
		PacketManager.Instance.AddPacket(PacketType.InGameNotice, new EventHandler(Recv_S2C_InGameNotice));
	}


	private void Recv_S2C_InGameNotice(CPacket packet)
	{
		S2C_InGameNotice ack = packet.GetBsonPacket<S2C_InGameNotice>();
		// A notice with the same sequence as the last one shown is ignored, so a repeated packet
		// neither restarts the timer nor reshows a closed banner.
		if (ack.sequence != _noticeSequence)
		{
			_noticeSequence = ack.sequence;
			_noticeLabel.text = ack.msg;
			// Real time is used, so Time.timeScale does not affect the deadline; for example, an
			// interval of 10 received at 100 s hides the banner at 110 s.
			_hideTime = Time.realtimeSinceStartup + ack.interval;
			_noticeObj.SetActive(true);
		}
	}


	private void LateUpdate()
	{
		if (_noticeObj.gameObject.activeSelf && Time.realtimeSinceStartup >= _hideTime)
			_noticeObj.SetActive(false);
	}


	public void CloseButtonClick()
	{
		_noticeObj.gameObject.SetActive(false);
	}
}
