/*
 * Lets a guild be dismantled from the management popup. Show enables the dismiss button only when
 * the guild has at most one member. Clicking it opens a confirmation box whose button calls
 * ConfirmDismiss by name, and that method sends the dismiss request. Recv_S2C_Guild_Manage_Dismiss
 * turns the result code into a localized message and, on success, hides both the management popup
 * and the guild UI.
 */
using UnityEngine;

public class GuildManageDismissUI : GuildManageBase
{
	/// <summary>
	/// Last parsed dismiss response.
	/// </summary>
	private S2C_Guild_Manage_Dismiss _prDismiss = null;

	// 해체 버튼
	public UIButton	    _btnDismiss = null;
	public UILabel	    _txtExplain = null;
	public UILabel	    _txtBtnDismiss = null;


    private void Start()
    {
		Localization ();
    }

	/// <summary>
	/// Each label keeps its existing text when the table gives no text for its key.
	/// </summary>
	private void Localization ()
	{
		string getMessageText = string.Empty;
		
		getMessageText = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageDismiss_Explain");
		if (_txtExplain != null && !string.IsNullOrEmpty(getMessageText))
		{
			_txtExplain.text = getMessageText;
		}

		getMessageText = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageDismiss_Dismiss");
		if (_txtBtnDismiss != null && !string.IsNullOrEmpty(getMessageText))
		{
			_txtBtnDismiss.text = getMessageText;
		}

	}

	public override void Show()
	{
		base.Show ();
		Setup ();
	}

	/// <summary>
	/// Example: a member count of 1 enables the button and 2 disables it; missing guild info
	/// disables it as well.
	/// </summary>
	private void Setup()
	{
		if (_btnDismiss != null) {
		   if (GuildUI.Instance != null && GuildUI.Instance.GuildInfo != null) {
			    if (1 < GuildUI.Instance.GuildInfo.guild_member_cnt) {
				    _btnDismiss.isEnabled = false;
			    } else {
				    _btnDismiss.isEnabled = true;
			    }
		    } else {
			    _btnDismiss.isEnabled = false;
		     }
		}
	}

	// 길드해체 요청
	public void Send_C2S_Guild_Manage_Dismiss()
	{
		// Without guild info or a socket nothing is sent, and client error 37 is reported.
		if (GuildUI.Instance != null && GuildUI.Instance.GuildInfo != null && ClientSocket.Instance != null) {
			CPacket msg = new CPacket ();
			C2S_Guild_Manage_Dismiss data = new C2S_Guild_Manage_Dismiss();
			data.guild_id = GuildUI.Instance.GuildInfo.guild_id;
			msg.AddBsonPacket (data, PacketType.Guild_Manage_Dismiss);
			ClientSocket.Instance.SendPacketWaitRequest (msg);
		} else if (GuildManageUI.Instance != null) {
			GuildManageUI.Instance.GuildManageClientError(37);
		}
	}

	// 길드해체 응답
	public void Recv_S2C_Guild_Manage_Dismiss(CPacket packet)
	{
		// A null packet or an unparsable body is dropped without any message.
		if(packet != null)
		{
			_prDismiss = packet.GetBsonPacket<S2C_Guild_Manage_Dismiss>();
			if(_prDismiss != null)
			{
				switch(_prDismiss.result) {
				// Success closes both the management popup and the guild UI.
				case 0:
					string getMessageSuccess = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Dismiss_Dismiss");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageSuccess)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageSuccess);
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.gameObject.SetActive(false);
					}
					if (GuildUI.Instance != null) {
						GuildUI.Instance.Hide();
					}
					break;
				case 1:
					string getMessageNoGuild = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageNoGuild)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageNoGuild);
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				case 2:
					string getMessageNoGuildMember = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageNoGuildMember)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageNoGuildMember);
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}	
					break;
				case 3:
					string getMessageNoGuildPermit = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageNoGuildPermit)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageNoGuildPermit);
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				// Results 4 to 6 only show a message and leave the popup open; 1 to 3 and unknown
				// codes also close it.
				case 4:
					string getMessageExitMember = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Dismiss_ExistMember");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageExitMember)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageExitMember);
					}
					break;
				case 5:
					string getMessageInviteUser = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Dismiss_ExistInviteUser");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageInviteUser)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageInviteUser);
					}
					break;
				case 6:
					string getMessageRequestMember = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Dismiss_ExistRequestMember");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageRequestMember)) {
						MessageBoxUI.Instance.PushMessageBox(getMessageRequestMember);
					}
					break;
				default:
					string getMessageServerError = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
					if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(getMessageServerError)) {
						MessageBoxUI.Instance.PushMessageBox(string.Format(getMessageServerError, _prDismiss.result));
					}
					if (GuildManageUI.Instance != null) {
						GuildManageUI.Instance.ErrorToClosePopup();
					}
					break;
				}
			}
		}
	}

	// UI 컨트롤러에 연결된 함수
	public void OnClickDismiss()
	{
		if (MessageBoxUI.Instance != null) {
			string getMessageConfirm = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Dismiss_Confirm");
			string getMessageConfirmBtn = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Dismiss_ConfirmBtn");
			
			if(!string.IsNullOrEmpty(getMessageConfirm) && !string.IsNullOrEmpty(getMessageConfirmBtn))
			{
				// "ConfirmDismiss" is the method name the message box invokes on this GameObject
				// when its button is pressed. If either text is missing, no box appears.
				MessageBoxUI.Instance.PushMessageBox(getMessageConfirm, this.gameObject, "ConfirmDismiss", getMessageConfirmBtn);
			}
		}
	}

	public void ConfirmDismiss()
	{
		Send_C2S_Guild_Manage_Dismiss ();

		// User info is requested right after sending, without waiting for the dismiss response.
		if (UserInfo.Instance != null) {
			UserInfo.Instance.SendUserInfo();
		}

	}
}
