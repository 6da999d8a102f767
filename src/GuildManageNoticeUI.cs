/*
 * Runs the guild management panel that edits the multi-line guild notice and the push message,
 * sends each to the server, and counts down until the next push is allowed. Start registers the
 * three packet handlers and disables both send buttons; Show then requests the current state. The
 * Get response stores the notice text and calls Setup, which rebuilds the scrolling list and
 * starts the countdown through PushUpdateRemainTime. Input handlers filter and apply typed text
 * and enable buttons through the IsModifyNotice and IsModifyPush setters. Send responses clear
 * those flags, and _isRemainTime, shared with the countdown coroutine, keeps the push button from
 * being enabled while a wait is pending.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;

public class GuildManageNoticeUI : GuildManageBase
{
	public	UILabel						_lblNotify;
	public	UIInput						_inputNotify;
	
	public	UILabel						_lblPush;
	public	UIInput						_inputPush;
	
	public	UIButton					_btnNotify;
	public	UIButton					_btnPush;

	private	bool						_isModifyNotice = false;
	private	bool						_isModifyPush	= false;
	/// <summary>
	/// Mirrors the notice flag onto _btnNotify, so true (unsent edits exist) enables the send
	/// button and false disables it; the button is only written when its state differs.
	/// </summary>
	private	bool IsModifyNotice
	{
		get { return _isModifyNotice; }
		set
		{
			if (_btnNotify != null && (_btnNotify.isEnabled != value))
			{
				_btnNotify.isEnabled = value;
			}

			_isModifyNotice		= value;
		}
	}
	/// <summary>
	/// The push button is only enabled if _isRemainTime is false, while disabling is applied
	/// whenever the button state differs. Assigning this property to itself leaves the flag
	/// unchanged and re-runs the button check, which PushUpdateRemainTime and the countdown use
	/// after changing _isRemainTime.
	/// </summary>
	private	bool IsModifyPush
	{
		get { return _isModifyPush; }
		set
		{
			if (_btnPush != null && (_btnPush.isEnabled != value))
			{
				// 잔여시간을 기다리는 중이 아닌경우만 Enable 체크를 허용한다.
				if(value == true)
				{
					if(_isRemainTime == false)
						_btnPush.isEnabled = value;
				}
				else
					_btnPush.isEnabled = value;

			}

			_isModifyPush		= value;
		}
	}

	public	UILabel						_lblPushSendRemainTime;
	/// <summary>
	/// Lazily cached localized format for the countdown label, filled in PushUpdateRemainTime; its
	/// placeholder receives GameUtil.GetTimeString of the remaining seconds.
	/// </summary>
	private	string						_strPushRemainTime;

	public	UITextList					_txtListNotice;
	public	UIDraggableCamera			_camGuildNotice;
	public	SpringPosition				_springGuildNotice;

	public	UIViewport					_viewport;

	//---------	Packet
	private	S2C_Guild_Manage_Notify_Get		_prNotifyGet;
	private	S2C_Guild_Manage_Notify_Chat	_prNotifyChat;
	private	S2C_Guild_Manage_Notify_Push	_prNotifyPush;
	//--------------

	private	string						_strNotifyChat = string.Empty;
	private	string						_strNotifyPush = string.Empty;	

	//================	Localization
	public	UILabel						_txtNoticeTitle;
	public	UILabel						_txtBtnNoticeSend;
	public	UILabel						_txtBtnNoticeClear;
	public	UILabel						_txtNoticeInput;

	public	UILabel						_txtPushTitle;
	public	UILabel						_txtBtnPushSend;
	public	UILabel						_txtPushInput;
	//================
	private	long						_svrPushRemainTime;//서버에게 받은 시간
	private	DateTime					_startPushRemainTime;//시작시간
	/// <summary>
	/// Starts true, so the push button cannot be enabled until a remaining time of zero or less is
	/// processed or a countdown runs out.
	/// </summary>
	private	bool						_isRemainTime = true;//시간이 지나갔는지 여부

	//=========	method

	void Start()
	{
		// Responses for the three packet types are routed to the matching Recv methods below.
		PacketManager.Instance.AddPacket(PacketType.Guild_Manage_Notify_Get, Recv_C2S_Guild_Manage_Notify_Get);
		PacketManager.Instance.AddPacket(PacketType.Guild_Manage_Notify_Chat, Recv_C2S_Guild_Manage_Notify_Chat);
		PacketManager.Instance.AddPacket(PacketType.Guild_Manage_Notify_Push, Recv_C2S_Guild_Manage_Notify_Push);
		
		Localization();
		
		SetupCamera();
		
		// Both buttons start disabled; each setter only touches its button when that button is
		// assigned.
		IsModifyNotice		= false;
		IsModifyPush		= false;
	}
	
	/// <summary>
	/// Uses the first active camera named "UI Camera2" as the viewport's source camera; if none
	/// matches, sourceCamera is left unchanged.
	/// </summary>
	void SetupCamera()
	{
		if (_viewport != null)
		{
			Camera[] cams = Camera.allCameras;
			if (cams != null && 0 < cams.Length)
			{
				for (int i = 0; i < cams.Length; ++i)
				{
					if (cams[i] != null && cams[i].name.Equals("UI Camera2"))
					{
						_viewport.sourceCamera = cams[i];
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each label is overwritten only when its lookup returns non-empty text, so text set on the
	/// label beforehand stays as a fallback.
	/// </summary>
	private void Localization()
	{
		string	str = string.Empty;

		str = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageNotice_Title");
		if (_txtNoticeTitle != null && !string.IsNullOrEmpty(str))
		{
			_txtNoticeTitle.text = str;
		}
		
		str = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageNotice_Send");
		if (_txtBtnNoticeSend != null && !string.IsNullOrEmpty(str))
		{
			_txtBtnNoticeSend.text = str;
		}
		
		str = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageNotice_Input");
		if (_txtNoticeInput != null && !string.IsNullOrEmpty(str))
		{
			_txtNoticeInput.text = str;
		}
		//-----
		str = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManagePush_Title");
		if (_txtPushTitle != null && !string.IsNullOrEmpty(str))
		{
			_txtPushTitle.text = str;
		}
		
		str = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManagePush_Send");
		if (_txtBtnPushSend != null && !string.IsNullOrEmpty(str))
		{
			_txtBtnPushSend.text = str;
		}
		
		str = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManagePush_Input");
		if (_txtPushInput != null && !string.IsNullOrEmpty(str))
		{
			_txtPushInput.text = str;
		}
		//-----
		str = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageNotice_Clear");
		if (_txtBtnNoticeClear != null && !string.IsNullOrEmpty(str))
		{
			_txtBtnNoticeClear.text = str;
		}
	}

	/// <summary>
	/// Stops any running countdown before requesting fresh state; the Get response restarts it
	/// through Setup with the server's time.
	/// </summary>
	public override void Show()
	{
		base.Show();

		StopCoroutine("StartPushUpdateRemainTime");

		Send_C2S_Guild_Manage_Notify_Get();
	}

	/// <summary>
	/// Sends the guild id. If guild info or the socket is missing, client error 28 is reported and
	/// nothing is sent.
	/// </summary>
	public void Send_C2S_Guild_Manage_Notify_Get()
	{
		if (GuildUI.Instance != null && GuildUI.Instance.GuildInfo != null && ClientSocket.Instance != null)
		{
			CPacket 							send 		= new CPacket();
			C2S_Guild_Manage_Notify_Get			sendPacket	= new C2S_Guild_Manage_Notify_Get();
			
			sendPacket.guild_id		= GuildUI.Instance.GuildInfo.guild_id;
			
			send.AddBsonPacket(sendPacket, PacketType.Guild_Manage_Notify_Get);
			ClientSocket.Instance.SendPacketWaitRequest(send);
		}
		else if (GuildManageUI.Instance != null)
		{
			GuildManageUI.Instance.GuildManageClientError(28);
		}
	}

	/// <summary>
	/// Result 0 applies the data. Results 1 to 3 and any unknown result show a message and close
	/// the popup, with the unknown result number formatted into the server error text. A null
	/// packet reports error 35 and an undecodable one reports error 36.
	/// </summary>
	public void Recv_C2S_Guild_Manage_Notify_Get(CPacket packet)
	{
		if (packet != null)
		{
			_prNotifyGet			= packet.GetBsonPacket<S2C_Guild_Manage_Notify_Get>();

			if (_prNotifyGet != null)
			{
				switch(_prNotifyGet.result)
				{
				case 0:
				{
					// The member count is only passed on when it is positive.
					if (0 < _prNotifyGet.guild_member_cnt && GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.DisplayMember(_prNotifyGet.guild_member_cnt);
					}

					// Only the notice text is read from the response; _strNotifyPush keeps
					// whatever was last typed or sent on this client.
					_strNotifyChat					= _prNotifyGet.notify_chat;

					// Both flags are cleared before Setup, which may set IsModifyPush back to true
					// if push text exists.
					IsModifyNotice		= false;
					IsModifyPush		= false;

					Setup();
				}
					break;
				case 1:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				case 2:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				case 3:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				default:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(string.Format(str, _prNotifyGet.result));
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				}
			}
			else if (GuildManageUI.Instance != null)
			{
				GuildManageUI.Instance.GuildManageClientError(36);
			}
		}
		else if (GuildManageUI.Instance != null)
		{
			GuildManageUI.Instance.GuildManageClientError(35);
		}
	}

	/// <summary>
	/// Sends the whole _lblNotify text as the notice. Text that is empty or only whitespace is
	/// replaced by the localized default message, which is also written back into the label; if
	/// that lookup is empty, "-" is sent. A missing label reports error 29.
	/// </summary>
	public void Send_C2S_Guild_Manage_Notify_Chat()
	{
		if (_lblNotify != null)
		{
			CPacket								send 					= new CPacket();
			C2S_Guild_Manage_Notify_Chat		sendPacket				= new C2S_Guild_Manage_Notify_Chat();
			
			sendPacket.guild_id			= GuildUI.Instance.GuildInfo.guild_id;

			// Example: "   " trims to "", so the default message is sent.
			if (!string.IsNullOrEmpty(_lblNotify.text) && !string.IsNullOrEmpty(_lblNotify.text.Trim()))
			{
				sendPacket.notify_chat	= _lblNotify.text;
			}
			else
			{
				string	str = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildManageNotice_DefaultMsg");
				if (!string.IsNullOrEmpty(str))
				{
					sendPacket.notify_chat = _lblNotify.text = str;
				}
				else
				{
					sendPacket.notify_chat = "-";
				}
			}
			
			send.AddBsonPacket(sendPacket, PacketType.Guild_Manage_Notify_Chat);
			
			ClientSocket.Instance.SendPacketWaitRequest(send);
		}
		else if (GuildManageUI.Instance != null)
		{
			GuildManageUI.Instance.GuildManageClientError(29);
		}
	}

	/// <summary>
	/// Result 0 clears the notice flag, disabling the send button, and shows a confirmation.
	/// Results 4 and 5 only show a message and keep the popup open so the text can be edited.
	/// Results 1 to 3 and unknown results close the popup. Errors 33 and 34 cover a null or
	/// undecodable packet.
	/// </summary>
	public void Recv_C2S_Guild_Manage_Notify_Chat(CPacket packet)
	{
		if (packet != null)
		{
			_prNotifyChat			= packet.GetBsonPacket<S2C_Guild_Manage_Notify_Chat>();

			if (_prNotifyChat != null)
			{
				switch(_prNotifyChat.result)
				{
				case 0:
				{
					IsModifyNotice		= false;

					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_NotifyChat_Add");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
				}
					break;
				case 1:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				case 2:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				case 3:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				case 4:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_NotifyChat_LimitLength");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
				}
					break;
				case 5:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_NotifyChat_NotValid");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
				}
					break;
				default:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(string.Format(str, _prNotifyChat.result));
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				}
			}
			else if (GuildManageUI.Instance != null)
			{
				GuildManageUI.Instance.GuildManageClientError(34);
			}
		}
		else if (GuildManageUI.Instance != null)
		{
			GuildManageUI.Instance.GuildManageClientError(33);
		}
	}

	/// <summary>
	/// Copies the label text into _strNotifyPush before sending, so a later Setup refills the label
	/// with it. This path has no blank-text check.
	/// </summary>
	public void Send_C2S_Guild_Manage_Notify_Push()
	{
		if (_lblPush != null)
		{
			_strNotifyPush			= _lblPush.text;
			
			CPacket								send 					= new CPacket();
			C2S_Guild_Manage_Notify_Push		sendPacket				= new C2S_Guild_Manage_Notify_Push();
			
			sendPacket.guild_id		= GuildUI.Instance.GuildInfo.guild_id;
			sendPacket.notify_push	= _strNotifyPush;
			
			send.AddBsonPacket(sendPacket, PacketType.Guild_Manage_Notify_Push);
			
			ClientSocket.Instance.SendPacketWaitRequest(send);
		}
		else if (GuildManageUI.Instance != null)
		{
			GuildManageUI.Instance.GuildManageClientError(30);
		}
	}

	/// <summary>
	/// Same result scheme as the notice response, plus result 6, which means a wait is still
	/// pending: the remaining time is shown in a message, but the countdown is not restarted here.
	/// </summary>
	public void Recv_C2S_Guild_Manage_Notify_Push(CPacket packet)
	{
		if (packet != null)
		{
			_prNotifyPush			= packet.GetBsonPacket<S2C_Guild_Manage_Notify_Push>();

			if (_prNotifyPush != null)
			{
				switch(_prNotifyPush.result)
				{
				case 0:
				{
					// Writes the field directly, bypassing the setter. The button is then updated
					// by the self-assignment inside PushUpdateRemainTime, which only runs when the
					// remaining-time label is assigned.
					_isModifyPush		= false;

					PushUpdateRemainTime(_prNotifyPush.push_remain_time);
					 
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_NotifyPush_Add");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
				}
					break;
				case 1:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				case 2:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				case 3:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				case 4:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_NotifyPush_LimitLength");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
				}
					break;
				case 5:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_NotifyPush_NotValid");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(str);
					}
				}
					break;
				case 6:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("Lbl_GuildManagePush_RemainTime");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						// The 64-bit remaining time is cast to int for formatting.
						MessageBoxUI.Instance.PushMessageBox(string.Format(str, GameUtil.GetTimeString((int)_prNotifyPush.push_remain_time)));
					}
				}
					break;
				default:
				{
					string	str	= InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(str))
					{
						MessageBoxUI.Instance.PushMessageBox(string.Format(str, _prNotifyPush.result));
					}
					if (GuildManageUI.Instance != null)
					{
						GuildManageUI.Instance.ErrorToClosePopup();
					}
				}
					break;
				}
			}
			else if (GuildManageUI.Instance != null)
			{
				GuildManageUI.Instance.GuildManageClientError(32);
			}
		}
		else if (GuildManageUI.Instance != null)
		{
			GuildManageUI.Instance.GuildManageClientError(31);
		}
	}

	/// <summary>
	/// Runs only after a Get response has been stored. It clears the list and resets the label to
	/// one row, then adds each notice line split on '\n', so "a\nb\nc" becomes three AddNoticeChat
	/// calls. It then snaps the scroll camera back to the origin, refills the push label and
	/// restarts the countdown with the server's time.
	/// </summary>
	public void Setup()
	{
		if (_prNotifyGet != null)
		{
			if (_txtListNotice != null)
			{
				_txtListNotice.Clear();
				
				if (_txtListNotice != null && _txtListNotice.textLabel != null)
				{
					// One row is fontSize plus spacingY. AddNoticeChat derives the row count from
					// this height, so resetting it to one row makes the first added line count as
					// row 1.
					_txtListNotice.textLabel.height = _txtListNotice.textLabel.fontSize + _txtListNotice.textLabel.spacingY;
				}
				
				if (!string.IsNullOrEmpty(_strNotifyChat))
				{
					string[]	ss	= _strNotifyChat.Split('\n');
					for (int i = 0; i < ss.Length; ++i)
					{
						AddNoticeChat(ss[i]);
					}
				}

				if (_camGuildNotice != null && _springGuildNotice != null)
				{
					_springGuildNotice.enabled	= false;
					_camGuildNotice.transform.localPosition	= Vector3.zero;
				}
			}
			
			if (_lblPush != null)
			{
				if (!string.IsNullOrEmpty(_strNotifyPush))
				{
					// Existing push text enables the push button, subject to the countdown, so the
					// same message can be sent again.
					IsModifyPush	= true;
				}
				_lblPush.text		= _strNotifyPush;
			}
			
			if (_prNotifyGet != null)
			{
				PushUpdateRemainTime(_prNotifyGet.push_remain_time);
			}
		}
	}
	
	/// <summary>
	/// Non-blank input is slang-filtered and appended as a new notice line, marking the notice as
	/// modified. The input field is cleared and deselected in every case, including blank input.
	/// </summary>
	public void OnInputNotifyChat()
	{
		if (_inputNotify != null)
		{
			if (!string.IsNullOrEmpty(_inputNotify.value) && !string.IsNullOrEmpty(_inputNotify.value.Trim()))
			{
				string s = FilterSlang(_inputNotify.value);
				
				AddNoticeChat(s);
				
				IsModifyNotice		= true;
			}
			
			_inputNotify.value		= string.Empty;
			_inputNotify.isSelected	= false;
		}
	}
	
	/// <summary>
	/// Unlike the notice, push input replaces the whole push text rather than appending to it.
	/// </summary>
	public void OnInputNotifyPush()
	{
		if (_inputPush != null)
		{
			if (!string.IsNullOrEmpty(_inputPush.value) && !string.IsNullOrEmpty(_inputPush.value.Trim()))
			{
				_strNotifyPush		= FilterSlang(_inputPush.value);
				
				if (_lblPush != null)
				{
					_lblPush.text	= _strNotifyPush;
				}
				
				IsModifyPush		= true;
			}
			
			_inputPush.value		= string.Empty;
			_inputPush.isSelected	= false;
		}
	}
	
	public void OnClickNotifyChat()
	{
		Send_C2S_Guild_Manage_Notify_Chat();
	}
	
	/// <summary>
	/// Clears only the local list; the server is unchanged until a send. Clearing the flag also
	/// disables the notice send button.
	/// </summary>
	public void OnClickNotifyClear()
	{
		if (_txtListNotice != null)
		{
			_txtListNotice.Clear();
			
			if (_txtListNotice != null && _txtListNotice.textLabel != null)
			{
				_txtListNotice.textLabel.height = _txtListNotice.textLabel.fontSize + _txtListNotice.textLabel.spacingY;
			}

			if (_camGuildNotice != null && _springGuildNotice != null)
			{
				_springGuildNotice.enabled	= false;
				_camGuildNotice.transform.localPosition	= Vector3.zero;
			}

			IsModifyNotice		= false;
		}
	}
	
	public void OnClickNotifyPush()
	{
		Send_C2S_Guild_Manage_Notify_Push();
	}

	/// <summary>
	/// Stops any running countdown first, so at most one runs at a time. Zero or less ends the
	/// wait, hides the label and lets the button follow the flag. A positive time blocks the button
	/// and starts the countdown. If the format string cannot be loaded, the label is hidden and no
	/// countdown starts, so _isRemainTime stays true until a later call with zero. The method does
	/// nothing when the label is unassigned.
	/// </summary>
	private void PushUpdateRemainTime(long time)
	{
		if(_lblPushSendRemainTime != null)
		{
			StopCoroutine("StartPushUpdateRemainTime");

			if (time <= 0)//잔여시간이 0보다 작으면 
			{
				_svrPushRemainTime = 0;
				_isRemainTime = false;

				// Self-assignment re-runs the setter so the button reflects the new _isRemainTime.
				IsModifyPush = IsModifyPush;//버튼 활성화 체크
				_lblPushSendRemainTime.gameObject.SetActive(false);
			}
			else//0보다 크면
			{
				_svrPushRemainTime = time;
				_isRemainTime = true;

				IsModifyPush = IsModifyPush;//버튼 활성화 체크

				if (string.IsNullOrEmpty(_strPushRemainTime))
				{
					_strPushRemainTime = InGameMessageTable.GetPropertyFromLanguage("Lbl_GuildManagePush_RemainTime");
					if (string.IsNullOrEmpty(_strPushRemainTime))
					{
						_lblPushSendRemainTime.gameObject.SetActive(false);
						return;
					}
				}
				_lblPushSendRemainTime.gameObject.SetActive(true);

				// Started by name so the StopCoroutine calls that use the same string can stop it.
				StartCoroutine("StartPushUpdateRemainTime");
			}
		}
	}

	//label 표시
	IEnumerator StartPushUpdateRemainTime()
	{
		// Derives the remaining time from UTC time elapsed since the start rather than by counting
		// ticks, so uneven waits do not add up. Example: 125 seconds from the server and 3.4
		// seconds elapsed gives floor 3, so 122 is shown. The loop exits after showing a value of
		// zero or less and waiting one more second. It then clears _isRemainTime, refreshes the
		// button and hides the label.
		if (_lblPushSendRemainTime != null && !string.IsNullOrEmpty(_strPushRemainTime))
		{
			if (0 < _svrPushRemainTime)
			{
				_startPushRemainTime	= DateTime.UtcNow;

				long remainTime = 0;
				do
				{
					TimeSpan	diff		= DateTime.UtcNow - _startPushRemainTime;
					remainTime				= _svrPushRemainTime - (long)Math.Floor(diff.TotalSeconds);
					_lblPushSendRemainTime.text			= string.Format(_strPushRemainTime, GameUtil.GetTimeString((int)remainTime));

					yield return new WaitForSeconds(1.0f);

				}
				while (0 < remainTime);
			}
			_isRemainTime = false;
			IsModifyPush = IsModifyPush;//버튼 활성화 체크
			_lblPushSendRemainTime.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Grows the label by one row per added line. A label with height 2 rows and existing text
	/// becomes 3 rows, capped at paragraphHistory rows.
	/// </summary>
	public void AddNoticeChat(string msg)
	{
		int		max		= 3;
		if (_txtListNotice != null && _txtListNotice.textLabel != null)
		{
			// Example: fontSize 20 and spacingY 4 give one = 24.
			int		one	= _txtListNotice.textLabel.fontSize + _txtListNotice.textLabel.spacingY;
			int		con	= _txtListNotice.textLabel.height;


			int		row	= con / one;

			if (!string.IsNullOrEmpty(_txtListNotice.textLabel.text))
			{
				++row;
			}
			
			if (_txtListNotice.paragraphHistory < row)
			{
				row			= _txtListNotice.paragraphHistory;
			}
			
			_txtListNotice.textLabel.height = row * one;
			_txtListNotice.Add(msg);
			
			// Up to 3 rows fit without scrolling. With 5 rows and one = 24, vertical dragging is
			// turned on and the camera is moved down by (5 - 3) * 24 = 48 so the newest lines are
			// visible. Otherwise the vertical drag scale is set to 0.
			if (max < row)
			{
				if (_camGuildNotice.scale.y == 0.0f)
				{
					_camGuildNotice.scale.y	= 1.0f;
				}

				if (_camGuildNotice != null && _springGuildNotice != null)
				{
					_springGuildNotice.enabled	= false;
					_camGuildNotice.transform.localPosition	= new Vector3(0.0f, -((row - max) * one), 0.0f);
				}
			}
			else
			{
				if (0.0f < _camGuildNotice.scale.y)
				{
					_camGuildNotice.scale.y	= 0.0f;
				}
			}
		}
	}
	
	/// <summary>
	/// Each filter entry is lowercased and used as a case-insensitive regular expression, and every
	/// match is replaced with "***". Regex metacharacters in an entry therefore act as pattern
	/// syntax. Example: entry "bad" turns "Bad idea" into "*** idea". With no table loaded, the
	/// input is returned unchanged.
	/// </summary>
	public string FilterSlang(string inputText)
	{
		if(Table<ChatFilterTableData>.DataList != null)
		{
			string		filterstr		= string.Empty;
			for (int i = 0; i < Table<ChatFilterTableData>.DataList.Length; ++i)
			{
				filterstr			= Table<ChatFilterTableData>.DataList[i].FilterStr.ToLower();
				
				if (Regex.IsMatch(inputText, filterstr, RegexOptions.IgnoreCase) == true)
				{
					inputText		= Regex.Replace(inputText, filterstr, @"***", RegexOptions.IgnoreCase);
				}
			}
		}
		
		return inputText;
	}
}
