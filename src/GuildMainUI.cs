/*
 * Runs the guild screen: it switches between seven tab panels, sends guild requests to the server
 * and routes each reply to the panel or message box that shows it. Awake registers every reply
 * handler with PacketManager and hides the screen, so nothing appears until Show is called. The
 * selected tab is kept in _tabType, and every tab handler follows the same order: hide all panels,
 * highlight the tab and set its title in TabSetting, then send the request whose reply fills the
 * panel. The latest guild data is cached in _guild_info, and many handlers read it. Several
 * requests share the _isLoad flag, so only one of them can be waiting for a reply at a time.
 * Values needed to word a reply message, such as a nickname, grade name or notice text, are stored
 * when the request is sent and read back when the reply arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class GuildMainUI : MonoBehaviour {

	/// <summary>
	/// Set in Awake. Handlers reach shared state through Instance.Guild_Info and
	/// Instance._guildLobby, so those calls read whichever object ran Awake last.
	/// </summary>
	public static GuildMainUI Instance = null;

	/// <summary>
	/// Replaced by every Guild_Info reply that deserializes, even one with a failing result. It is
	/// set to null when a dismiss succeeds. TabEnable, Show, the lobby and skill tabs, and the
	/// manage, notice and shop requests all read it.
	/// </summary>
	private S2C_Guild_Info _guild_info = null;
	public S2C_Guild_Info Guild_Info { get { return _guild_info; } }

	public GameObject _uiObj; // NGUI
	/// <summary>
	/// Found by name in Awake. Camera.allCameras lists only enabled cameras, so this stays null if
	/// the named camera is disabled at that moment.
	/// </summary>
	private Camera _uiCamera;
	public Camera UI_Camera { get { return _uiCamera; } }

	/// <summary>
	/// _tab, _tabOn and _tab_Text are indexed by (int)TabType, so each needs at least seven entries
	/// in enum order. HideTabsIntoLobby also indexes _tabOn up to _tab.Length, so _tabOn must be at
	/// least as long as _tab.
	/// </summary>
	public GameObject[] _tab;
	public UISprite[] _tabOn;
	public UILabel[] _tab_Text;

	/// <summary>
	/// Shown only while the user has no guild_id, in Show, Recv_S2C_Guild_Info and after a
	/// successful dismiss.
	/// </summary>
	public GameObject guildMakeObj;
	public UILabel Txt_GuildMake;

	/// <summary>
	/// The enum order is used for array indexes. TabSetting casts its loop index straight to
	/// TabType, so reordering these values moves both the highlights and the labels. MAX (7) means
	/// that no tab is selected.
	/// </summary>
	public enum TabType { LIST = 0, RANK, INVITE, LOBBY, MANAGE, SHOP, SKILL, MAX }
	public enum SubTabType { GUILD_NAME = 0, GUILD_MEM_COUNT, MAX }
	public enum SubTabType_2 { CharacterInfo = 0, LastConnect, MAX }

	/// <summary>
	/// _tabType is the tab currently shown. _returnType holds the tab that was open before
	/// HideTabsIntoLobby and goes back to MAX once ReturnToGuestLobby has used it.
	/// </summary>
	public TabType _tabType = TabType.MAX;
	public TabType _returnType = TabType.MAX;

	/// <summary>
	/// Lets Localization run on the first Show only.
	/// </summary>
	private bool _isFirstShow = true;

	public S2C_Guild_List _s2c_guild_list = null;

	public GuildList _guildList;
	public GuildLobby _guildLobby;
	public GuildInviteList _guildInviteList;
	public GuildRankList _guildRankList;
	public GuildManage _guildManage;
	public GuildShop _guildShop;
	public GuildSkill _guildSkill;

	/// <summary>
	/// One flag covers the list, member list, join, invite list, rank and manage-confirm requests.
	/// Each of these sends returns without sending while the flag is set. Each matching Recv clears
	/// it as its first step, even when the packet is null. For example, pressing Rank while a list
	/// reply is still pending switches the tab but sends no rank request.
	/// </summary>
	private bool _isLoad = false;

	/// <summary>
	/// Stored by the deportation and appoint sends and used to format the reply message. The
	/// deportation reply clears it, but the appoint reply clears only _gradeName.
	/// </summary>
	private string member_nickname = null;
	private string _gradeName = null;

	/// <summary>
	/// Holds introduce, greeting and notice, in that order. Guild_Manage_Notify_Message replaces it
	/// with the caller's array reference, and the reply copies the three values into Guild_Info on
	/// success.
	/// </summary>
	private string[] _notice_Msg = new string[3];

	/// <summary>
	/// Finds the UI camera and gives it to UIStretch. It then switches on _uiObj while deactivating
	/// this object and its panels, so the content is already active when Show reactivates the root.
	/// Last, it registers one reply handler for each guild PacketType.
	/// </summary>
	public void Awake()
	{
		Instance = this;

		Camera[] allcams = UnityEngine.Camera.allCameras;
		for(int i=0; i<allcams.Length; ++i)
		{
			if(allcams[i].name.Equals("UI Camera1"))
			{
				_uiCamera = allcams[i];
				break;
			}
		}
		// Needs a UIStretch component on this same object. _uiCamera may be null here if the
		// search loop found no match.
		this.GetComponent<UIStretch>().uiCamera = _uiCamera;
		
		_tabType = TabType.MAX;
		_returnType = TabType.MAX;
		
		_uiObj.SetActive(true);
		
		// Deactivating the root keeps the screen closed until Show is called. Awake itself has
		// already run, so the packet handlers below stay registered.
		this.gameObject.SetActive(false);
		
		_guildList.gameObject.SetActive(false);
		_guildLobby.gameObject.SetActive(false);
		_guildInviteList.gameObject.SetActive(false);
		_guildRankList.gameObject.SetActive(false);
		_guildManage.gameObject.SetActive(false);
		_guildSkill.gameObject.SetActive(false);


		// Each PacketType is tied to the Recv method that PacketManager calls when that reply
		// arrives. The Send methods below only send requests; the results are handled in these
		// callbacks.
		PacketManager.Instance.AddPacket(PacketType.Guild_Info, Recv_S2C_Guild_Info);
		PacketManager.Instance.AddPacket(PacketType.Guild_List, Recv_S2C_Guild_List);
		PacketManager.Instance.AddPacket(PacketType.Guild_Member_List, Recv_S2C_Guild_Member_List);
		PacketManager.Instance.AddPacket(PacketType.Guild_My_List, Recv_S2C_Guild_My_List);
		PacketManager.Instance.AddPacket(PacketType.Guild_Join, Recv_S2C_Guild_Join);
		PacketManager.Instance.AddPacket(PacketType.Guild_Rank_List, Recv_S2C_Guild_Rank);

		PacketManager.Instance.AddPacket(PacketType.Guild_Manage_Confirm_List, Recv_C2S_Guild_Manage_Confirm_List);
		PacketManager.Instance.AddPacket(PacketType.Guild_My_Confirm, Recv_S2C_Guild_My_Confirm);
		PacketManager.Instance.AddPacket(PacketType.Guild_Manage_Notify_Message, Recv_S2C_Guild_Manage_Notify_Message);
		PacketManager.Instance.AddPacket(PacketType.Guild_Member_Out, Recv_S2C_Guild_Member_Out);
		PacketManager.Instance.AddPacket(PacketType.Guild_Member_Deportation, Recv_S2C_Guild_Member_Deportation);
		PacketManager.Instance.AddPacket(PacketType.Guild_Manage_Dismiss, Recv_S2C_Guild_Manage_Dismiss);
		PacketManager.Instance.AddPacket(PacketType.Guild_Member_Appoint, Recv_S2C_Guild_Member_Appoint);

		PacketManager.Instance.AddPacket(PacketType.Guild_Shop_List, Recv_S2C_Guild_Shop_List);
		PacketManager.Instance.AddPacket(PacketType.Guild_Shop_Refresh, Recv_S2C_Guild_Shop_Refresh);
		PacketManager.Instance.AddPacket(PacketType.Guild_Attend, Recv_S2C_Guild_Attend);

	}

	void Start()
	{
	}

	/// <summary>
	/// Tab labels are written by index 0 to 6, matching the TabType order LIST, RANK, INVITE,
	/// LOBBY, MANAGE, SHOP, SKILL.
	/// </summary>
	private void Localization()
	{
		_tab_Text[0].text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_join");
		_tab_Text[1].text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Rank");
		_tab_Text[2].text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Invite_List");
		_tab_Text[3].text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildLobby");
		_tab_Text[4].text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManage_Title");
		_tab_Text[5].text = InGameMessageTable.GetPropertyFromLanguage("GuildUIShopTitle");
		_tab_Text[6].text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Skill_Title");

		Txt_GuildMake.text = InGameMessageTable.GetPropertyFromLanguage("static_label_btn_guild_create");
	}

	/// <summary>
	/// _tabType is reset to MAX before the branch so that the OnTabList guard does not skip when
	/// LIST was the last tab. Without a guild_id, the screen shows the create button, the guest
	/// tabs and the list tab, which sends a list request. With a guild_id, it opens the lobby from
	/// the cached _guild_info, which is still null before the first Guild_Info reply.
	/// </summary>
	public void Show()
	{
		if(_isFirstShow)
		{
			this.Localization();
			_isFirstShow = false;
		}

		this.gameObject.SetActive(true);

		_tabType = TabType.MAX;
		if(string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
		{
			this.guildMakeObj.SetActive(true);
			TabEnable(false);
			OnTabList();
		}
		else
		{
			this.guildMakeObj.SetActive(false);
			TabEnable(true);
			if(_tabType == TabType.LOBBY)
			{
				return;
			}
			_tabType = TabType.LOBBY;
			TabListAllHide();
			TabSetting();
			_guildLobby.Show(_guild_info);
		}
	}

	/// <summary>
	/// With isGuild true, the visible tabs are RANK, LOBBY, MANAGE, SHOP and SKILL; with false,
	/// they are LIST, RANK and INVITE. Once _guild_info exists, MANAGE also needs my_grade &gt;= 1,
	/// and the SHOP tab is moved to x = 237 for grades below 1 and to x = 474 otherwise. For
	/// example, my_grade 0 in a guild hides MANAGE and places SHOP at 237.
	/// </summary>
	private void TabEnable(bool isGuild)
	{
		_tab[(int)TabType.LIST].SetActive(!isGuild);
		_tab[(int)TabType.RANK].SetActive(true);
		_tab[(int)TabType.INVITE].SetActive(!isGuild);
		_tab[(int)TabType.LOBBY].SetActive(isGuild);
		_tab[(int)TabType.MANAGE].SetActive(isGuild);
		_tab[(int)TabType.SHOP].SetActive(isGuild);
		_tab[(int)TabType.SKILL].SetActive(isGuild);
		if(_guild_info != null)
		{
			_tab[(int)TabType.MANAGE].SetActive(isGuild && _guild_info.my_grade >= 1);
			if(_guild_info.my_grade < 1)
			{
				_tab[(int)TabType.SHOP].transform.localPosition = Vector3.right * 237f;
			}
			else
			{
				_tab[(int)TabType.SHOP].transform.localPosition = Vector3.right * 474f;
			}
		}
	}

	/// <summary>
	/// 로비로갈때 길드 탭 숨기기
	/// </summary>
	public void HideTabsIntoLobby()
	{
		// Leaves only the LOBBY tab and its highlight visible. All seven panels are then hidden,
		// and the lobby panel itself is not activated here.
		for(int i=0; i<_tab.Length; ++i)
		{
			_tab[i].SetActive(i==(int)TabType.LOBBY);
			_tabOn[i].gameObject.SetActive(i==(int)TabType.LOBBY);
		}

		// _returnType has to be saved before _tabType is overwritten, or ReturnToGuestLobby would
		// restore LOBBY instead of the previous tab.
		_returnType = _tabType;
		_tabType = TabType.LOBBY;
		TabListAllHide();
	}

	/// <summary>
	/// Rebuilds the tab set for the current membership, restores the saved tab, re-requests rank
	/// data only for RANK, and reactivates that tab's panel through TabSetting. If no
	/// HideTabsIntoLobby came first, _returnType is MAX, so TabSetting highlights nothing and
	/// activates no panel.
	/// </summary>
	public void ReturnToGuestLobby()
	{
		TabEnable(!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id));
		_tabType = _returnType;
		if(_tabType == TabType.RANK)
		{
			Send_C2S_Guild_Rank();
		}
		TabSetting();
		_guildLobby.gameObject.SetActive(false);

		_returnType = TabType.MAX;
	}

	/// <summary>
	/// Each OnTab method ignores a click on the tab that is already current. Otherwise it plays the
	/// click sound, records the new tab, hides every panel and calls TabSetting before sending its
	/// request, so the panel is already active when the reply fills it.
	/// </summary>
	public void OnTabList()
	{
		if(_tabType == TabType.LIST)
			return;

		SoundManager.Instance.PlaySound("UIFX_Button_01");

		_tabType = TabType.LIST;
		TabListAllHide();
		TabSetting();

		// Requests list entries from index 1 to 100. The request is dropped if another guarded
		// request is pending.
		Send_C2S_Guild_List(1, 100);
	}

	public void OnTabRank()
	{
		if(_tabType == TabType.RANK)
			return;

		SoundManager.Instance.PlaySound("UIFX_Button_01");

		_tabType = TabType.RANK;
		TabListAllHide();
		TabSetting();

		Send_C2S_Guild_Rank();
	}

	public void OnTabInvite()
	{
		if(_tabType == TabType.INVITE)
			return;

		SoundManager.Instance.PlaySound("UIFX_Button_01");

		_tabType = TabType.INVITE;
		TabListAllHide();
		TabSetting();
		Send_C2S_Guild_My_List();
	}

	/// <summary>
	/// Sends no request: the lobby is drawn from the cached _guild_info.
	/// </summary>
	public void OnTabLobby()
	{
		if(_tabType == TabType.LOBBY)
			return;

		SoundManager.Instance.PlaySound("UIFX_Button_01");

		_tabType = TabType.LOBBY;
		TabListAllHide();
		TabSetting();

		_guildLobby.Show(_guild_info);
	}

	/// <summary>
	/// Send_C2S_Guild_Manage_Confirm_List returns without sending when _guild_info is null. In that
	/// case the manage panel stays active but is not filled.
	/// </summary>
	public void OnTabManage()
	{
		if(_tabType == TabType.MANAGE)
			return;

		SoundManager.Instance.PlaySound("UIFX_Button_01");

		_tabType = TabType.MANAGE;
		TabListAllHide();
		TabSetting();

		Send_C2S_Guild_Manage_Confirm_List();
	}

	/// <summary>
	/// The shop-list send reads Instance.Guild_Info.guild_id, so guild info must already be loaded
	/// before this tab is used.
	/// </summary>
	public void OnTabShop()
	{
		if(_tabType == TabType.SHOP)
			return;

		SoundManager.Instance.PlaySound("UIFX_Button_01");

		_tabType = TabType.SHOP;
		TabListAllHide();
		TabSetting();

		Send_C2S_Guild_Shop_List();
	}

	/// <summary>
	/// Like the lobby, this shows cached data and sends nothing.
	/// </summary>
	public void OnTabSkill()
	{
		if(_tabType == TabType.SKILL)
			return;

		SoundManager.Instance.PlaySound("UIFX_Button_01");

		_tabType = TabType.SKILL;
		TabListAllHide();
		TabSetting();

		_guildSkill.Show(_guild_info);
	}

	/// <summary>
	/// Deactivates all seven panels and closes the skill-up popup if it is open, so the popup does
	/// not stay over a different tab.
	/// </summary>
	private void TabListAllHide()
	{
		_guildList.gameObject.SetActive(false);
		_guildLobby.gameObject.SetActive(false);
		_guildRankList.gameObject.SetActive(false);
		_guildInviteList.gameObject.SetActive(false);
		_guildManage.gameObject.SetActive(false);
		_guildShop.gameObject.SetActive(false);
		_guildSkill.gameObject.SetActive(false);

		if(GuildSkillUpPopup.Instance != null && GuildSkillUpPopup.Instance.gameObject.activeSelf)
		{
			GuildSkillUpPopup.Instance.OnClickClose();
		}
	}

	/// <summary>
	/// Exactly one highlight is turned on, the one whose index equals (int)_tabType; with MAX, none
	/// is. The switch then sets the top title and activates the panel. RANK and LOBBY pick their
	/// title by guild membership, and the SHOP case sets only the title.
	/// </summary>
	public void TabSetting()
	{
		for(int i=0;i<_tabOn.Length; ++i)
		{
			if(_tabType == (TabType)i)
			{
				_tabOn[i].gameObject.SetActive(true);
			}
			else
			{
				_tabOn[i].gameObject.SetActive(false);
			}
		}

		switch(_tabType)
		{
		case TabType.LIST:
			TopInfoUI.Instance.SetTitleLabel(InGameMessageTable.GetPropertyFromLanguage("static_label_guild_join"));

			_guildList.gameObject.SetActive(true);
			break;
		case TabType.RANK:
			if(string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
			{
				TopInfoUI.Instance.SetTitleLabel(InGameMessageTable.GetPropertyFromLanguage("static_label_guild_join"));
			}
			else
			{
				TopInfoUI.Instance.SetTitleLabel(InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildRank"));
			}

			_guildRankList.gameObject.SetActive(true);
			break;
		case TabType.INVITE:
			TopInfoUI.Instance.SetTitleLabel(InGameMessageTable.GetPropertyFromLanguage("static_label_guild_join"));

			_guildInviteList.gameObject.SetActive(true);
			break;
		case TabType.MANAGE:
			TopInfoUI.Instance.SetTitleLabel(InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManage_Title"));

			_guildManage.gameObject.SetActive(true);
			break;
		case TabType.LOBBY:
			if(string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
			{
				TopInfoUI.Instance.SetTitleLabel(InGameMessageTable.GetPropertyFromLanguage("static_label_guild_join"));
			}
			else
			{
				TopInfoUI.Instance.SetTitleLabel(InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildLobby"));
			}

			_guildLobby.gameObject.SetActive(true);
			break;
		case TabType.SHOP:
			TopInfoUI.Instance.SetTitleLabel(InGameMessageTable.GetPropertyFromLanguage("GuildUIShopTitle"));
			break;
		case TabType.SKILL:
			TopInfoUI.Instance.SetTitleLabel(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Skill_Title"));

			_guildSkill.gameObject.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Opens the guild creation screen.
	/// </summary>
	public void OnClickGuildMake()
	{
		Guild_MakeUI.Instance.Show();
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
	//---------------------------------------------------------------------------------------

	public void Send_C2S_Guild_Info()
	{
		// This send does not use the _isLoad guard. It asks for the guild named in the user's own
		// data.
		CPacket msg = new CPacket();
		C2S_Guild_Info packet = new C2S_Guild_Info();
		packet.guild_id = UserInfo.Instance.UserInfoData.guild_id;

		msg.AddBsonPacket(packet, PacketType.Guild_Info);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// The reply is stored in _guild_info before its result is checked. On success, the tab set is
	/// refreshed if the screen is visible, and then only the active panel is refreshed: the shop or
	/// rank data is requested again, or the skill panel is redrawn. Otherwise Show runs unless the
	/// manage panel is open. While the screen is closed, no panel is active in the hierarchy, so a
	/// successful reply reaches Show and opens the screen. Guild skill data is requested after
	/// every success.
	/// </summary>
	public void Recv_S2C_Guild_Info( CPacket packet )
	{
		S2C_Guild_Info recvPacket = null;

		if(packet != null)
		{
			recvPacket = packet.GetBsonPacket<S2C_Guild_Info>();
			_guild_info = recvPacket;
			if(recvPacket != null)
			{
				switch((guild_info_result)recvPacket.result)
				{
				case guild_info_result.kSuccess:
					if(this.gameObject.activeSelf)
					{
						if(string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
						{
							this.guildMakeObj.SetActive(true);
							TabEnable(false);
						}
						else
						{
							this.guildMakeObj.SetActive(false);
							TabEnable(true);
						}
					}

					if(_guildShop.gameObject.activeInHierarchy)
					{
						Send_C2S_Guild_Shop_List();
					}
					else if(_guildRankList.gameObject.activeInHierarchy)
					{
						Send_C2S_Guild_Rank();
					}
					else if(_guildSkill.gameObject.activeInHierarchy)
					{
						_guildSkill.Show(_guild_info);
					}
					else
					{
						if(!_guildManage.gameObject.activeInHierarchy)
							Show();
					}

					UserInfo.Instance.Send_C2S_Guild_Skill();
					break;
				default:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_info_result.kfail"));
					break;
				}
			}
		}
	}
	//---------------------------------------------------------------------------------------

	public void Send_C2S_Guild_List(int startIdx, int endIdx)
	{
		// The flag is set before sending and cleared in Recv_S2C_Guild_List.
		if(_isLoad) return;
		_isLoad = true;

		CPacket msg = new CPacket();
		C2S_Guild_List packet = new C2S_Guild_List();
		packet.start_index = startIdx;
		packet.end_index = endIdx;

		msg.AddBsonPacket(packet, PacketType.Guild_List);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	public void Recv_S2C_Guild_List( CPacket packet )
	{
		// The flag is cleared before the null checks, so even an empty reply unlocks the other
		// guarded requests.
		_isLoad = false;
		if(packet != null) 
		{
			_s2c_guild_list = packet.GetBsonPacket<S2C_Guild_List>();
			if(_s2c_guild_list != null)
			{
				_guildList.Show(_s2c_guild_list);
			}
		}
	}
	//---------------------------------------------------------------------------------------

	public void Send_C2S_GuildMember_List(string guild_id)
	{
		// Guarded by _isLoad. The reply is handed to the lobby's member list.
		if(_isLoad) return;
		_isLoad = true;

		CPacket msg = new CPacket();
		C2S_Guild_Member_List packet = new C2S_Guild_Member_List();
		packet.guild_id = guild_id;

		msg.AddBsonPacket(packet, PacketType.Guild_Member_List);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	public void Recv_S2C_Guild_Member_List( CPacket packet )
	{
		_isLoad = false;
		S2C_Guild_Member_List recvPacket = null;
		if(packet != null)
		{
			recvPacket = packet.GetBsonPacket<S2C_Guild_Member_List>();
			if(recvPacket != null)
			{
				_guildLobby.SettingMember(recvPacket);
			}
		}
	}
	//---------------------------------------------------------------------------------------

	public void Send_C2S_Guild_Join(string guild_id)
	{
		// Guarded by _isLoad. The result, the message shown and any follow-up are all handled in
		// Recv_S2C_Guild_Join.
		if(_isLoad) return;
		_isLoad = true;

		CPacket msg = new CPacket();
		C2S_Guild_Join packet = new C2S_Guild_Join();
		packet.guild_id = guild_id;

		msg.AddBsonPacket(packet, PacketType.Guild_Join);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// Each known result shows its own text, and a result with no case shows nothing. kSuccess and
	/// kJoinPass also go back when the lobby tab is open, and kJoinPass requests fresh guild info
	/// as well. After that, a selected list slot is switched to button state 1 only when the raw
	/// result is 0, and the selection is always cleared.
	/// </summary>
	public void Recv_S2C_Guild_Join( CPacket packet )
	{
		_isLoad = false;
		S2C_Guild_Join recvPacket = null;
		if(packet != null)
		{
			recvPacket = packet.GetBsonPacket<S2C_Guild_Join>();
			if(recvPacket != null)
			{
				switch((guild_join_result)recvPacket.result)
				{
				case guild_join_result.kSuccess:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_join_result.kSuccess"));

					if(_tabType == TabType.LOBBY) 
						TopInfoUI.Instance.OnBackButtonClick();
					break;
				case guild_join_result.kFail:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_join_result.kFail"));
					break;
				case guild_join_result.kAreaLack:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_join_result.kAreaLack"));
					break;
				case guild_join_result.kLevelLack:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_join_result.kLevelLack"));
					break;
				case guild_join_result.kMemberOver:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_join_result.kMemberOver"));
					break;
				case guild_join_result.kPlunderLack:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_join_result.kPlunderLack"));
					break;
				case guild_join_result.kTimeLimit:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_join_result.kTimeLimit"));
					break;
				case guild_join_result.kJoinPass:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guild_Invite_Confirm.ok"));
					
					if(_tabType == TabType.LOBBY) 
						TopInfoUI.Instance.OnBackButtonClick();
					
					Send_C2S_Guild_Info();
					break;
				case guild_join_result.kJoinOver:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_join_result.kJoinOver"));
					break;
				}

				if(_guildList._selectSlot != null)
				{
					if(recvPacket.result == 0)
					{
						_guildList._selectSlot.ChangeButtonStat(1);
					}
					_guildList._selectSlot = null;
				}
			}
		}
	}
	//---------------------------------------------------------------------------------------

	public void Send_C2S_Guild_My_List()
	{
		// Sends an empty C2S_Guild_Invite_List body under the Guild_My_List type. The request is
		// guarded by _isLoad.
		if(_isLoad) return;
		_isLoad = true;

		CPacket msg = new CPacket();
		C2S_Guild_Invite_List packet = new C2S_Guild_Invite_List();

		msg.AddBsonPacket(packet, PacketType.Guild_My_List);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// The deserialized packet, null or not, goes straight to the invite panel.
	/// </summary>
	public void Recv_S2C_Guild_My_List( CPacket packet )
	{
		_isLoad = false;
		S2C_Guild_My_List recvPacket = null;
		if(packet != null)
		{
			recvPacket = packet.GetBsonPacket<S2C_Guild_My_List>();

			_guildInviteList.Show(recvPacket);
		}
	}
	//---------------------------------------------------------------------------------------

	public void Send_C2S_Guild_Rank()
	{
		// The rank panel's left part is hidden before sending, and this also happens on the
		// ReturnToGuestLobby path. The range is fixed at 1 to 100. The hide runs only when the
		// guard lets the request through.
		if(_isLoad) return;
		_isLoad = true;

		_guildRankList._leftObj.SetActive(false);

		CPacket msg = new CPacket();
		C2S_Guild_Rank_List packet = new C2S_Guild_Rank_List();
		packet.start_index = 1;
		packet.end_index = 100;

		msg.AddBsonPacket(packet, PacketType.Guild_Rank_List);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// As with the invite list, the deserialized packet goes to Show with no check here.
	/// </summary>
	public void Recv_S2C_Guild_Rank( CPacket packet )
	{
		_isLoad = false;
		S2C_Guild_Rank_List recvPacket = null;
		if(packet != null)
		{
			recvPacket = packet.GetBsonPacket<S2C_Guild_Rank_List>();

			_guildRankList.Show(recvPacket);
		}
	}

	//- 길드 관리 
	public void Send_C2S_Guild_Manage_Confirm_List()
	{
		// Needs both a free _isLoad and loaded guild info. If either check fails, nothing is sent
		// and the flag is left unchanged.
		if(_isLoad || _guild_info == null) return;
		_isLoad = true;
		
		CPacket msg = new CPacket();
		C2S_Guild_Manage_Confirm_List packet = new C2S_Guild_Manage_Confirm_List();
		packet.guild_id = Instance._guild_info.guild_id;

		msg.AddBsonPacket(packet, PacketType.Guild_Manage_Confirm_List);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// On success, the confirm list fills the manage panel. Each known error shows its text only if
	/// MessageBoxUI exists and the text is non-empty, then closes the manage popup. Unknown codes
	/// are formatted into the server-error text. A packet that is null or fails to deserialize is
	/// reported to GuildManageUI as a client error.
	/// </summary>
	public void Recv_C2S_Guild_Manage_Confirm_List( CPacket packet )
	{
		_isLoad = false;
		if(packet != null)
		{
			S2C_Guild_Manage_Confirm_List recvPacket = packet.GetBsonPacket<S2C_Guild_Manage_Confirm_List>();
			if(recvPacket != null)
			{
				switch(recvPacket.result)
				{
				case (int)guild_manage_info_result.kSuccess :
					_guildManage.Show(recvPacket);
					break;
				
				case (int)guild_manage_info_result.kNoGuild :
					string noGuildStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(noGuildStr))
					{
						MessageBoxUI.Instance.PushMessageBox(noGuildStr);
					}
					if( GuildManageUI.Instance != null )
						GuildManageUI.Instance.ErrorToClosePopup();
					break;
				
				case (int)guild_manage_info_result.kNoGuildMember :
					string noGuildMemberStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(noGuildMemberStr))
					{
						MessageBoxUI.Instance.PushMessageBox(noGuildMemberStr);
					}
					if( GuildManageUI.Instance != null )
						GuildManageUI.Instance.ErrorToClosePopup();
					break;
				
				case (int)guild_manage_info_result.kNoGuildPermit :
					string noGuildPermitStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(noGuildPermitStr))
					{
						MessageBoxUI.Instance.PushMessageBox(noGuildPermitStr);
					}
					if( GuildManageUI.Instance != null )
						GuildManageUI.Instance.ErrorToClosePopup();
					break;
					
				default :
					string serverErrorStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(serverErrorStr))
					{
						MessageBoxUI.Instance.PushMessageBox(string.Format(serverErrorStr, recvPacket.result));
					}
					if( GuildManageUI.Instance != null )
						GuildManageUI.Instance.ErrorToClosePopup();
					break;
				}
			}
			else
			{
				if( GuildManageUI.Instance != null )
					GuildManageUI.Instance.GuildManageClientError(GuildManageUI.eGuildError.BSON_TRANS_ERROR);				
			}
		}
		else
		{
			if( GuildManageUI.Instance != null )
				GuildManageUI.Instance.GuildManageClientError(GuildManageUI.eGuildError.CPACKCT_NOT_EXIST);			
		}
	}
	//---------------------------------------------------------------------------------------
	public void Send_C2S_Guild_My_Confirm(string guild_id)
	{
		// This send is not guarded by _isLoad, so it can be sent while another request is pending.
		CPacket msg = new CPacket();
		C2S_Guild_My_Confirm packet = new C2S_Guild_My_Confirm();
		packet.guild_id = guild_id;

		msg.AddBsonPacket(packet, PacketType.Guild_My_Confirm);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// Results 0 and 1 first refresh whatever is on screen: the guest lobby is closed, or the list
	/// or invite list is requested again, though those requests are dropped if _isLoad is set. Each
	/// then shows its message, and result 1 also requests fresh user info. Any other result does
	/// nothing.
	/// </summary>
	public void Recv_S2C_Guild_My_Confirm( CPacket packet )
	{
		if(packet != null)
		{
			S2C_Guild_My_Confirm recvPacket = packet.GetBsonPacket<S2C_Guild_My_Confirm>();
			if(recvPacket.result == 0) // 거절
			{
				if(_tabType == TabType.LOBBY && Instance._guildLobby.guestMode)
				{
					TopInfoUI.Instance.OnBackButtonClick();
				}
				else if(_tabType == TabType.LIST)
				{
					Send_C2S_Guild_List(1, 100);
				}
				else if(_tabType == TabType.INVITE)
				{
					Send_C2S_Guild_My_List();
				}
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guild_Invite_Confirm.no"));
			}
			else if(recvPacket.result == 1) // 수락
			{				
				if(_tabType == TabType.LOBBY && Instance._guildLobby.guestMode)
				{
					TopInfoUI.Instance.OnBackButtonClick();
				}
				else if(_tabType == TabType.LIST)
				{
					Send_C2S_Guild_List(1, 100);
				}
				else if(_tabType == TabType.INVITE)
				{
					Send_C2S_Guild_My_List();
				}
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kGuildIn"));
				UserInfo.Instance.SendUserInfo();
			}
		}
	}
	//---------------------------------------------------------------------------------------

	public void Guild_Manage_Notify_Message(string[] _str)
	{
		// _str must hold at least three strings: introduce, greeting and notice. The array is kept
		// by reference until the reply arrives, so a caller that changes it afterwards changes
		// what Success applies.
		CPacket msg = new CPacket();
		C2S_Guild_Manage_Notify_Message packet = new C2S_Guild_Manage_Notify_Message();

		_notice_Msg = _str;

		packet.guild_id = Instance.Guild_Info.guild_id;
		packet.introduce = _str[0];
		packet.greeting = _str[1];
		packet.notice = _str[2];

		msg.AddBsonPacket(packet, PacketType.Guild_Manage_Notify_Message);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// The cached guild info and the lobby notice label change only after the server reports
	/// Success. Any earlier local edit is therefore never shown for a rejected change.
	/// </summary>
	public void Recv_S2C_Guild_Manage_Notify_Message(CPacket packet)
	{
		if(packet != null)
		{
			S2C_Guild_Manage_Notify_Message recvPacket = packet.GetBsonPacket<S2C_Guild_Manage_Notify_Message>();

			switch((Guild_Notify_Msg_Result)recvPacket.result)
			{
				case Guild_Notify_Msg_Result.Success:
					Instance.Guild_Info.introduce_msg = _notice_Msg[0];
					Instance.Guild_Info.greeding_msg = _notice_Msg[1];
					Instance.Guild_Info.notice = _notice_Msg[2];
					Instance._guildLobby._label_GuildNotice.text = _notice_Msg[2];
					break;
				case Guild_Notify_Msg_Result.NotGrade:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit"));
				break;
				default:
					MessageBoxUI.Instance.PushMessageBox("Server Error !!\n\nCode = 99");
				break;
			}
		}
	}


	//- 길드 탈퇴 하기
	public void Send_C2S_Guild_Member_Out()
	{
		// Sends the leave request for the user's own guild, using the member-list packet body.
		CPacket msg = new CPacket();
		C2S_Guild_Member_List packet = new C2S_Guild_Member_List();
		packet.guild_id = UserInfo.Instance.UserInfoData.guild_id;

		msg.AddBsonPacket(packet, PacketType.Guild_Member_Out);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// Result 0 shows success and requests fresh user info. Results 99, 1 and 3 each show their own
	/// text, and any other code shows nothing.
	/// </summary>
	public void Recv_S2C_Guild_Member_Out( CPacket packet )
	{
		if(packet != null)
		{
			S2C_Guild_Member_Out recvPacket = packet.GetBsonPacket<S2C_Guild_Member_Out>();
			if(recvPacket != null)
			{
				if(recvPacket.result == 0) // 성공 메시지
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_member_out_result.kSuccess"));
					UserInfo.Instance.SendUserInfo();
				}
				else if(recvPacket.result == 99) // 실패
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_member_out_result.kFail"));
				}
				else if(recvPacket.result == 1) // 길드장은 탈퇴불가
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_member_out_result.kGuildMasterNotOut"));
				}
				else if(recvPacket.result == 3) // 길드 전쟁
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Battle_Out_Fail"));
				}
			}
		}
	}
	//---------------------------------------------------------------------------------------

	// 길드원 추방
	public void Send_C2S_Guild_Member_Deportation(string user_id, string nickname)
	{
		// The nickname is kept so that the success message can name the removed member.
		member_nickname = nickname;

		CPacket msg = new CPacket();
		C2S_Guild_Member_Deportation packet = new C2S_Guild_Member_Deportation();
		packet.guild_id = UserInfo.Instance.UserInfoData.guild_id;
		packet.user_uid = user_id;

		msg.AddBsonPacket(packet, PacketType.Guild_Member_Deportation);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// Result 0 names the member and requests guild info again so the lists drop that member.
	/// Result 1 formats the code into the failure text, and 3 and 4 have their own texts. Anything
	/// else shows the raw code.
	/// </summary>
	public void Recv_S2C_Guild_Member_Deportation( CPacket packet )
	{
		if(packet != null)
		{
			S2C_Guild_Member_Deportation recvPacket = packet.GetBsonPacket<S2C_Guild_Member_Deportation>();
			if(recvPacket.result == 0)
			{
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("guild_deportation_result.kSuccess"), member_nickname));
				Send_C2S_Guild_Info();
			}
			else if(recvPacket.result == 1) // fail
			{
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("guild_deportation_result.kFail"), recvPacket.result));
			}
			else if(recvPacket.result == 3) // 길드 전쟁
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Battle_Deportation_Fail"));
			}
			else if(recvPacket.result == 4)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_deportation_result.Over"));
			}
			else
			{
				MessageBoxUI.Instance.PushMessageBox(string.Format("Error Code : {0}", recvPacket.result));
			}
		}
		// Cleared even when the packet was null, so a later message never uses an old name.
		member_nickname = null;
	}
	//---------------------------------------------------------------------------------------

	// 길드 해체
	public void Send_C2S_Guild_Manage_Dismiss()
	{
		// Needs Instance, its Guild_Info and the socket to be set. If any of them is missing,
		// GuildManageUI gets a client error and nothing is sent.
		if( Instance != null && Instance.Guild_Info != null && ClientSocket.Instance != null )
		{
			CPacket msg = new CPacket();
			C2S_Guild_Manage_Dismiss packet = new C2S_Guild_Manage_Dismiss();
			packet.guild_id = Instance.Guild_Info.guild_id;

			msg.AddBsonPacket(packet, PacketType.Guild_Manage_Dismiss);
			ClientSocket.Instance.SendPacketWaitRequest(msg);
		}
		else
		{
			if( GuildManageUI.Instance != null )
				GuildManageUI.Instance.GuildManageClientError(GuildManageUI.eGuildError.CLIENT_INSTANCE_NOT_EXIST);
		}
	}

	/// <summary>
	/// On success, the cache is cleared and user info is requested. If the screen is open, it
	/// switches to the no-guild layout and the list tab, but OnTabList does nothing when LIST is
	/// already current. Each error code shows its own text, guarded the same way as in the
	/// manage-confirm reply.
	/// </summary>
	public void Recv_S2C_Guild_Manage_Dismiss( CPacket packet )
	{
		if(packet != null)
		{
			S2C_Guild_Manage_Dismiss recvPacket = packet.GetBsonPacket<S2C_Guild_Manage_Dismiss>();
			if(recvPacket != null)
			{
				switch(recvPacket.result)
				{
				case (int)guild_dismiss_result.kSuccess :
					string dissmiss = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Dismiss_Dismiss");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(dissmiss))
					{
						MessageBoxUI.Instance.PushMessageBox(dissmiss);
					}
					_guild_info = null;
					UserInfo.Instance.SendUserInfo();
					if(this.gameObject.activeSelf)
					{
						this.guildMakeObj.SetActive(true);
						TabEnable(false);
						OnTabList();
					}
					break;
				
				case (int)guild_dismiss_result.kNoGuild :
					string noGuildStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(noGuildStr))
					{
						MessageBoxUI.Instance.PushMessageBox(noGuildStr);
					}
					break;
				
				case (int)guild_dismiss_result.kNoGuildMember :
					string noGuildMemberStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(noGuildMemberStr))
					{
						MessageBoxUI.Instance.PushMessageBox(noGuildMemberStr);
					}
					break;
				
				case (int)guild_dismiss_result.kNoGuildPermit :
					string noGuildPermitStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(noGuildPermitStr))
					{
						MessageBoxUI.Instance.PushMessageBox(noGuildPermitStr);
					}
					break;
					
				case (int)guild_dismiss_result.kExistMember :
					string ExistMemberStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Dismiss_ExistMember");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(ExistMemberStr))
					{
						MessageBoxUI.Instance.PushMessageBox(ExistMemberStr);
					}
					break;
					
				case (int)guild_dismiss_result.kExistInviteUser :
					string ExistInviteUserStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Dismiss_ExistInviteUser");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(ExistInviteUserStr))
					{
						MessageBoxUI.Instance.PushMessageBox(ExistInviteUserStr);
					}
					break;
					
				case (int)guild_dismiss_result.kExistRequestMember :
					string ExistRequestMemberStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_Dismiss_ExistRequestMember");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(ExistRequestMemberStr))
					{
						MessageBoxUI.Instance.PushMessageBox(ExistRequestMemberStr);
					}
					break;
					
				default :
					string serverErrorStr = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ServerError");
					if(MessageBoxUI.Instance != null && !string.IsNullOrEmpty(serverErrorStr))
					{
						MessageBoxUI.Instance.PushMessageBox(string.Format(serverErrorStr, recvPacket.result));
					}
					break;
				}
			}
		}
	}
	//---------------------------------------------------------------------------------------
	// 길드원 직급 임명
	public void Send_C2S_Guild_Member_Appoint(string user_id, int grade, string nickname)
	{
		// The nickname and the localized grade name are stored here for the reply message. A grade
		// outside the three listed values leaves _gradeName unchanged, which is null after any
		// earlier appoint reply.
		member_nickname = nickname;

		CPacket msg = new CPacket();
		C2S_Guild_Member_Appoint packet = new C2S_Guild_Member_Appoint();
		packet.guild_id = UserInfo.Instance.UserInfoData.guild_id;
		packet.user_uid = user_id;
		packet.grade = grade;

		switch((guild_myGrade)grade)
		{
		case guild_myGrade.kMaster:
			_gradeName = InGameMessageTable.GetPropertyFromLanguage("static_label_master");
			break;
		case guild_myGrade.kSubMaster:
			_gradeName = InGameMessageTable.GetPropertyFromLanguage("static_label_subMaster");
			break;
		case guild_myGrade.kNormal:
			_gradeName = InGameMessageTable.GetPropertyFromLanguage("static_label_normal");
			break;
		}

		msg.AddBsonPacket(packet, PacketType.Guild_Member_Appoint);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// Result 0 formats the stored nickname and grade name into the message, requests fresh user
	/// info and hides the manage popup if it is open. Results 1 and 2 show failure texts, and any
	/// other code shows nothing.
	/// </summary>
	public void Recv_S2C_Guild_Member_Appoint( CPacket packet )
	{
		if(packet != null)
		{
			S2C_Guild_Member_Appoint recvPacket = packet.GetBsonPacket<S2C_Guild_Member_Appoint>();
			if(recvPacket.result == 0)
			{
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("guild_appoint_result.kSuccess"), member_nickname, _gradeName));
				UserInfo.Instance.SendUserInfo();
				if( GuildManagePopup.Instance != null && GuildManagePopup.Instance.gameObject.activeSelf )
				{
					GuildManagePopup.Instance.Hide();
				}
			}
			else if(recvPacket.result == 1) // fail
			{
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("guild_deportation_result.kFail"), recvPacket.result));
			}
			else if(recvPacket.result == 2) // NoMember
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_appoint_result.kNoMember"));
			}
		}
		_gradeName = null;
	}

	//---------------------------------
	// 길드 상점
	//---------------------------------
	public void Send_C2S_Guild_Shop_List()
	{
		// Not guarded by _isLoad. Guild_Info must be loaded first, because its guild_id is read
		// without a check.
		CPacket msg = new CPacket();
		C2S_Guild_Shop_List packet = new C2S_Guild_Shop_List();
		packet.guild_id = Instance.Guild_Info.guild_id;

		msg.AddBsonPacket(packet, PacketType.Guild_Shop_List);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}
	
	/// <summary>
	/// Only result 0 fills the shop panel. Every other code shows the same generic error.
	/// </summary>
	private void Recv_S2C_Guild_Shop_List( CPacket packet )
	{
		if(packet != null)
		{
			S2C_Guild_Shop_List recvPacket = packet.GetBsonPacket<S2C_Guild_Shop_List>();
			int result = recvPacket.result;
			switch(result)
			{
			case 0: // Success
				_guildShop.Show(recvPacket);
				break;
			default: // fail
				MessageBoxUI.Instance.PushMessageBox("Server Error!!\nCode : 99");
				break;
			}
		}
	}

	/// <summary>
	/// Same precondition as the shop list: guild info has to be cached.
	/// </summary>
	public void Send_C2S_Guild_Shop_Refresh()
	{
		CPacket msg = new CPacket();
		C2S_Guild_Shop_Refresh packet = new C2S_Guild_Shop_Refresh();
		packet.guild_id = Instance.Guild_Info.guild_id;

		msg.AddBsonPacket(packet, PacketType.Guild_Shop_Refresh);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}
	
	/// <summary>
	/// Codes of 999 and above are formatted into their own error text. Below that, 0 confirms the
	/// refresh, requests the item list again and refreshes user info. Code 1 shows a message box
	/// that is passed this object, the method name BuyGem and an OK label; BuyGem opens the jewel
	/// shop.
	/// </summary>
	private void Recv_S2C_Guild_Shop_Refresh( CPacket packet )
	{
		if(packet != null)
		{
			S2C_Guild_Shop_Refresh recvPacket = packet.GetBsonPacket<S2C_Guild_Shop_Refresh>();
			if(recvPacket.result >= 999)
			{
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), recvPacket.result));
			}
			else
			{
				switch(recvPacket.result)
				{
				case 0: // Success
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Shop_Refresh_Confirm"));
					Send_C2S_Guild_Shop_List();
					UserInfo.Instance.SendUserInfo();
					break;

				case 1:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_GuildMakeState_BuyGem"), gameObject, "BuyGem", InGameMessageTable.GetPropertyFromLanguage("_valueMessgeBoxOK"));
					break;
				
				default: // fail
					MessageBoxUI.Instance.PushMessageBox("Server Error!!\nCode : 99");
					break;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing when no ShopUI instance exists.
	/// </summary>
	public void BuyGem()
	{
		if(ShopUI.Instance != null)
		{
			ShopUI.Instance.OnClickTopJewelButton();
		}
	}

	public void Send_C2S_Guild_Attend()
	{
		CPacket msg = new CPacket();
		C2S_Guild_Attend packet = new C2S_Guild_Attend();
		packet.guild_id = UserInfo.Instance.UserInfoData.guild_id;

		msg.AddBsonPacket(packet, PacketType.Guild_Attend);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	/// <summary>
	/// On result 0, the reward rows of type 0 are looked up, and the first row's item name and
	/// count fill the message. Guild info is then requested in every case, so the attendance state
	/// can update even when no reward row or item exists. Codes 1 and 2 have their own texts, and
	/// others show the raw code.
	/// </summary>
	private void Recv_S2C_Guild_Attend(CPacket packet)
	{
		if(packet != null)
		{
			S2C_Guild_Attend recvPacket = packet.GetBsonPacket<S2C_Guild_Attend>();
			switch(recvPacket.result)
			{
			case 0: // success

				GuildAttendRewardData[] rewardDatas = GuildAttendRewardTable.GetRewardType(0);
				if(recvPacket != null && rewardDatas.Length > 0)
				{
					ItemTableData item = (ItemTableData)Table<ItemTableData>.GetProperty(rewardDatas[0].Item_ID1);
					if(item != null)
					{
						MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Attend_Ok"), item.Name, rewardDatas[0].Item_Count1));
					}
				}
				
				Instance.Send_C2S_Guild_Info();
			break;
			
			case 1: // Aleary
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Attend_Alreay"));
				break;

			case 2: // Not Exist Guild
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember"));
				break;
			default:
				MessageBoxUI.Instance.PushMessageBox("Server Error\nCode : "+recvPacket.result);
				break;
			}
		}
	}

}
