/*
 * A guild management panel that shows the guild's level, experience, mark, rank and points, and
 * lists pending join applicants in a sortable, pooled slot list. `Show` fills everything from a
 * `S2C_Guild_Manage_Confirm_List` and `GuildMainUI.Instance.Guild_Info`, then sorts the list by
 * `OnTabCharaterInfo`. The tab handlers, `TabSet`, the sort comparers and `CreateMemberSlot` share
 * `_tabType`, `isDesending`, `_memberList` and `_memberObj`. Accepting or rejecting an applicant
 * and cycling the join type are request/response pairs. The send side stores `_selectData`,
 * `_selectDataConfirm` or `_saveJoinType`, and the handlers registered in `Awake` read those
 * fields when the reply arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class GuildManage : MonoBehaviour {

	public enum JoinType
	{
		ApprovalJoin = 0,	// 승인 가입
		FreeJoin = 1,		// 자유 가입
		Restriction = 2,	// 가입 제한
	}

	public JoinType _joinType = JoinType.ApprovalJoin;

	public GuildMainUI.SubTabType_2 _tabType = GuildMainUI.SubTabType_2.CharacterInfo;

	public UILabel Txt_ManageTitle;

	public UILabel _label_InviteCount;
	public UISprite _guild_Mark;
	public UILabel _label_GuildLevel;
	public UILabel _label_GuildName;

	public UIProgressBar _Exp_Progress;
	public UILabel _label_Exp_Per;

	public UILabel Txt_Guild_Point;
	public UILabel _label_Guild_Point;
	public UILabel Txt_Rank;
	public UILabel _label_Rank;

	public UILabel Txt_JoinTypeButton;
	public UILabel Txt_DissolutionButton;

	public GameObject joinTypeButton;
	public GameObject dissolutionButton_Obj;

	/// <summary>
	/// One sort direction per tab: index 0 drives `CharInfoSort` and index 1 drives `LastConnSort`.
	/// `Show` resets both to true.
	/// </summary>
	public bool[] isDesending = new bool[2];

	public GameObject[] _tabOn;
	public UILabel[] _Txt_Tabs;
	public UISprite[] _tabs_Arrow;

	public UIDraggableCamera _draggableCamera;
	public GameObject _listView;
	public GameObject _slotObj;
	public List<GuildManageSlotData> _memberList;

	/// <summary>
	/// Pool of slot objects under `_listView`, reused across refreshes rather than recreated. It
	/// can be longer than `_memberList`, and the extra entries are hidden.
	/// </summary>
	public List<GameObject> _memberObj;

	private bool _isFirstShow = true;
	/// <summary>
	/// Vertical spacing between slots in local units. Slot i is placed at y = -i * 95.
	/// </summary>
	private float _slotGrab = 95f;

	/// <summary>
	/// The applicant a confirm or reject request was sent for. It is kept so the reply handler can
	/// put that applicant's nickname into its messages, and it is cleared after every reply.
	/// </summary>
	private GuildManageSlotData _selectData;
	private bool _selectDataConfirm = false;
	/// <summary>
	/// The join type requested by the last condition-set send. It is written into `Guild_Info` only
	/// when the server answers Success.
	/// </summary>
	private JoinType _saveJoinType;

	/// <summary>
	/// Registers both reply handlers as soon as the object exists, so replies are routed here even
	/// before `Show` has run.
	/// </summary>
	void Awake() {
		PacketManager.Instance.AddPacket (PacketType.Guild_Manage_Confirm_User, new EventHandler (Recv_S2C_Guild_Manage_Confirm_User));
		PacketManager.Instance.AddPacket (PacketType.Guild_Manage_Condition_Set, new EventHandler (Recv_S2C_Guild_Manage_Condition_Set));
	}
	/// <summary>
	/// Lets the draggable list viewport render through the guild UI camera.
	/// </summary>
	void Start () {
		_draggableCamera.GetComponent<UIViewport> ().sourceCamera = GuildMainUI.Instance.UI_Camera;
	}

	void Localization(){
		_Txt_Tabs [0].text = InGameMessageTable.GetPropertyFromLanguage ("StaticLabel_Tab_CharaterInfo");
		_Txt_Tabs [1].text = InGameMessageTable.GetPropertyFromLanguage ("StaticLabel_Tab_LastConnect");

		Txt_Guild_Point.text = InGameMessageTable.GetPropertyFromLanguage ("StaticLabel_GuildPoint");
		Txt_Rank.text = InGameMessageTable.GetPropertyFromLanguage ("StaticLabel_GuildRank");
	}

	public void Show(S2C_Guild_Manage_Confirm_List info){

		// Tab captions and static labels are localized once, on the first `Show` only.
		if(_isFirstShow) { Localization (); _isFirstShow = false; }

		this.gameObject.SetActive (true);

		Txt_ManageTitle.text = InGameMessageTable.GetPropertyFromLanguage ("static_label_guildInfo");

		// A null `confirm_list` counts as zero applicants and leaves the list empty.
		int inviteCount = 0;
		if (info.confirm_list != null) {
			inviteCount = info.confirm_list.Length;
        }
		_label_InviteCount.text = string.Format (InGameMessageTable.GetPropertyFromLanguage ("Txt_Guild_Manage_Invite_Count"),  inviteCount.ToString(), GuildMainUI.Instance.Guild_Info.guild_invite_max);
		_label_GuildLevel.text = string.Format("LV.{0}", GuildMainUI.Instance.Guild_Info.guildLevel);
		_label_GuildName.text = GuildMainUI.Instance.Guild_Info.guild_name;

		GuildLevelTableData data = GuildLevelTable.GetLevelProperty (GuildMainUI.Instance.Guild_Info.guildLevel);
		if (data != null) {
			// Fill fraction of the current level. For example, `guildExp` 250 against a table
			// `Exp` of 1000 gives 0.25 and the label "250 / 1000". Without a table row for the
			// level, the bar and label keep their previous values.
			float value = (float)GuildMainUI.Instance.Guild_Info.guildExp / (float)data.Exp;
			_Exp_Progress.value = value;
			_label_Exp_Per.text = string.Format ("{0} / {1}", GuildMainUI.Instance.Guild_Info.guildExp, data.Exp);
		}
		GuildMarkTableData markData = Table<GuildMarkTableData>.GetProperty (GuildMainUI.Instance.Guild_Info.guildMark);
		if (markData != null) {
			_guild_Mark.spriteName = markData.Mark_Icon;
		}
		_label_Rank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"),GuildMainUI.Instance.Guild_Info.guild_rank.ToString());
		_label_Guild_Point.text = GuildMainUI.Instance.Guild_Info.guildPoint.ToString();
		// A fresh list is built on every `Show`, while the slot pool is kept and only created if
		// it was cleared by `DestroyDataInfo`. `Show` or `SettingMember` must run before any tab
		// handler, because those handlers sort `_memberList`.
		_memberList = new List<GuildManageSlotData> ();
		if (_memberObj == null)
			_memberObj = new List<GameObject> ();
		for (int i = 0; info.confirm_list != null && i < info.confirm_list.Length; i++) {
			_memberList.Add (info.confirm_list [i]);
		}
		// Setting `_tabType` to `MAX` makes the following `OnTabCharaterInfo` take its switch-tab
		// branch instead of flipping the direction. The list therefore always opens on the
		// character tab, sorted descending.
		_tabType = GuildMainUI.SubTabType_2.MAX;
		for (int i = 0; i < isDesending.Length; i++) {
			isDesending [i] = true;
		}

		// With `my_grade` 2, the button reads as dismissing the guild. Every other grade gets the
		// leave-guild text. `OnClickDismiss` and `Send_Dismiss` branch on the same value.
		if (GuildMainUI.Instance.Guild_Info.my_grade == 2) {
			Txt_DissolutionButton.text = InGameMessageTable.GetPropertyFromLanguage ("Txt_GuildManageDismiss_Dismiss");
		} else {
			Txt_DissolutionButton.text = InGameMessageTable.GetPropertyFromLanguage ("Txt_Guild_Member_Out");
		}

		_joinType = GuildMainUI.Instance.Guild_Info._JoinType;
		SetjoinTypeButton (_joinType);

		OnTabCharaterInfo ();
	}
	void OnDisable() {
		isJoinTypeLoad = false;
	}
	public void Hide(){
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Updates the button caption for the given type, then records it in `_joinType`. The early
	/// return only skips assigning a value that is already set; the caption is updated in every
	/// case.
	/// </summary>
	public void SetjoinTypeButton( JoinType _type)
	{
		switch ((JoinType)_type) {
		case JoinType.ApprovalJoin:
			Txt_JoinTypeButton.text = InGameMessageTable.GetPropertyFromLanguage ("label_Guild_ApprovalJoin");
			break;
		case JoinType.FreeJoin:
			Txt_JoinTypeButton.text = InGameMessageTable.GetPropertyFromLanguage ("label_Guild_FreeJoin");
			break;
		case JoinType.Restriction:
			Txt_JoinTypeButton.text = InGameMessageTable.GetPropertyFromLanguage ("label_Guild_Restriction");
			break;
		}

		if (_joinType == _type)
			return;
		
		_joinType = _type;
	}

	/// <summary>
	/// Clicking the inactive tab switches to it and keeps that tab's current direction. Clicking
	/// the active tab again reverses its direction. Either way, the list is re-sorted and redrawn.
	/// </summary>
	public void OnTabCharaterInfo(){
		if (_tabType != GuildMainUI.SubTabType_2.CharacterInfo) {
			_tabType = GuildMainUI.SubTabType_2.CharacterInfo;
		} else {
			isDesending[0] = !isDesending[0];
		}
		TabSet ();
	}
	public void OnTabLastConnect(){
		if (_tabType != GuildMainUI.SubTabType_2.LastConnect) {
			_tabType = GuildMainUI.SubTabType_2.LastConnect;
		} else {
			isDesending[1] = !isDesending[1];
		}
		TabSet ();
	}
	/// <summary>
	/// Applies the tab state to the UI and data: it highlights the tab, flips the arrows, sorts
	/// `_memberList` with the active tab's comparer, then rebuilds the slots in that order.
	/// </summary>
	public void TabSet(){
		for (int i = 0; i < 2; i++) {
			// Tab i is highlighted when the integer value of `_tabType` equals i. Each tab's arrow
			// is unflipped while its direction is descending and flipped vertically otherwise.
			_tabOn[i].SetActive ((int)_tabType == i);
			_tabs_Arrow [i].flip = (isDesending [i] ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Vertically);
		}
		// Any tab value other than `CharacterInfo`, including `MAX`, sorts by last connection
		// time.
		if ((int)_tabType == (int)GuildMainUI.SubTabType_2.CharacterInfo) {
			_memberList.Sort (CharInfoSort);
		} else {
			_memberList.Sort (LastConnSort);
		}


		CreateMemberSlot ();
	}

	/// <summary>
	/// Replaces the list with an invite list and redraws it through `OnTabCharaterInfo`. The
	/// direction flag for tab 0 is not reset first, so that call either switches tabs or flips the
	/// current direction, depending on which tab was active.
	/// </summary>
	public void SettingMember(S2C_Guild_Manage_Invite_List _list)
	{
		_memberList = new List<GuildManageSlotData> ();
		if (_memberObj == null)
			_memberObj = new List<GameObject> ();
		
		for (int i = 0; i < _list.invite_list.Length; i++) {
			_memberList.Add (_list.invite_list [i]);
		}

		OnTabCharaterInfo ();
	}

	/// <summary>
	/// Orders by `account_lv`. When `isDesending[0]` is true, higher levels come first: levels 30
	/// and 10 give 10 &lt; 30 → 1, so the 30 sorts ahead. Equal levels return 0, and `List.Sort`
	/// keeps no guaranteed order among ties.
	/// </summary>
	int CharInfoSort(GuildManageSlotData a, GuildManageSlotData b)
	{
		if (a.account_lv < b.account_lv){
			return isDesending[0] ? 1 : -1;
		}else if (a.account_lv > b.account_lv){
			return isDesending[0] ? -1 : 1;
		}
		return 0;
	}

	/// <summary>
	/// Orders by `last_connect_time`. When `isDesending[1]` is true, the smaller value sorts first:
	/// times 100 and 200 give -1, so 100 comes before 200. When the flag is false, the order
	/// reverses.
	/// </summary>
	int LastConnSort(GuildManageSlotData a, GuildManageSlotData b)
	{
		if (a.last_connect_time < b.last_connect_time){
			return isDesending[1] ? -1 : 1;
		}else if (a.last_connect_time > b.last_connect_time){
			return isDesending[1] ? 1 : -1;
		}
		return 0;
	}

	/// <summary>
	/// Draws `_memberList` in its current order onto the pool. For example, with 3 entries and 5
	/// pooled objects, slots 0–2 are refilled, activated and placed at y 0, -95 and -190, while
	/// slots 3 and 4 are deactivated.
	/// </summary>
	public void CreateMemberSlot(){
		for (int i = 0; i < _memberList.Count; i++) {
			// An existing pooled slot is refilled and reactivated, since an earlier refresh may
			// have hidden it.
			if (_memberObj.Count > i) {
				_memberObj [i].GetComponent<GuildMemberSlot> ().SetManage (_memberList [i]);
				_memberObj [i].SetActive (true);
			} else {
				// New slots are created under `_listView` and wired to the shared draggable
				// camera, so dragging on them scrolls the list. Reused slots keep the camera they
				// were given at creation.
				GameObject _ListgameObject = NGUITools.AddChild (_listView, _slotObj);
				_ListgameObject.GetComponent<GuildMemberSlot> ().SetManage (_memberList [i]);
				_ListgameObject.GetComponent<GuildMemberSlot> ()._dragCamera.draggableCamera = _draggableCamera;
				_memberObj.Add(_ListgameObject);
			}
			_memberObj [i].transform.localPosition = Vector3.down * (i * _slotGrab);
		}
		// Hides pooled objects beyond the current count instead of destroying them, so the next
		// longer list can reuse them.
		for (int i = _memberList.Count; i < _memberObj.Count; i++) {
			_memberObj [i].SetActive (false);
		}
	}

	/// <summary>
	/// Destroys every child of `_listView`, including pooled slots.
	/// </summary>
	private void DestroyList()
	{
		// Children are first copied into an array sized from `childCount`, and only then destroyed
		// in a separate loop.
		GameObject[] findslot_children = new GameObject[_listView.transform.childCount];
		int tempCount = 0;
		foreach (Transform tempSlot in _listView.transform)
		{
			findslot_children[tempCount] = tempSlot.gameObject;
			tempCount++;
		}

		int tmpChildCount = findslot_children.Length;
		for (int i = 0; i < tmpChildCount; i++) {
			Destroy (findslot_children[i]);
		}

	}

	/// <summary>
	/// Destroys the slot objects and drops both lists. The next `Show` or `SettingMember` recreates
	/// them.
	/// </summary>
	public void DestroyDataInfo()
	{
		DestroyList ();

		_memberObj = null;
		_memberList = null;
	}


	/// <summary>
	/// Guards against repeated join-type requests. It is set on click and cleared two seconds later
	/// by `DelayJoinType`, or at once when the panel is disabled.
	/// </summary>
	public bool isJoinTypeLoad = false;
	public void OnClickJoinType(){
		if (isJoinTypeLoad)
			return;

		isJoinTypeLoad = true;
		// The coroutine is stopped and started by its string name, which must match the method
		// name `DelayJoinType` exactly.
		StopCoroutine ("DelayJoinType");
		StartCoroutine ("DelayJoinType");
		Send_C2S_Guild_Manage_Condition_Set ();
	}
	IEnumerator DelayJoinType() 
	{
		yield return new WaitForSeconds (2.0f);
		isJoinTypeLoad = false;
	}
	/// <summary>
	/// When `my_grade` is 2 and the guild has more than one member, only a notice is shown and
	/// nothing is sent. Otherwise, a confirmation box is shown with this object and the name
	/// "Send_Dismiss", which must stay in step with that method's name.
	/// </summary>
	public void OnClickDismiss(){
		if (GuildMainUI.Instance.Guild_Info.my_grade == 2) {
			if (GuildMainUI.Instance.Guild_Info.guild_member_cnt > 1) {
				MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("Txt_Guild_Popup_NotDismiss"));
			} else {
				MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("Txt_Guild_Popup_Dismiss_Question"), gameObject, "Send_Dismiss");
			}
		} else {
			MessageBoxUI.Instance.PushMessageBox (InGameMessageTable.GetPropertyFromLanguage ("Txt_Guild_Member_Out_Question"), gameObject, "Send_Dismiss");
		}
	}

	/// <summary>
	/// Called after confirmation. It uses the same grade test as the button caption to send either
	/// a dismiss request or a leave request.
	/// </summary>
	public void Send_Dismiss()
	{
		if (GuildMainUI.Instance.Guild_Info.my_grade == 2) {
			GuildMainUI.Instance.Send_C2S_Guild_Manage_Dismiss ();
		} else {
			GuildMainUI.Instance.Send_C2S_Guild_Member_Out ();
		}
	}

	/// <summary>
	/// Sends an accept (`confirm` true) or reject (`confirm` false) for an applicant. The request
	/// is sent only when a non-empty uid matches an entry in `_memberList`; otherwise a client
	/// error code is reported and nothing is sent.
	/// </summary>
	public void Send_C2S_Guild_Manage_Confirm_User(string user_uid, bool confirm)
	{
		if (!string.IsNullOrEmpty (user_uid)) {
			// The first entry with an equal `user_uid` is kept in `_selectData` for the reply
			// handler.
			_selectData = _memberList.Find (data => data.user_uid.Equals (user_uid));
			if (_selectData != null) {
				_selectDataConfirm = confirm;
				CPacket tempPacket = new CPacket ();
				C2S_Guild_Manage_Confirm_User tempProtocol = new C2S_Guild_Manage_Confirm_User ();
				tempProtocol.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
				tempProtocol.user_uid = user_uid;
				tempProtocol.confirm = confirm;
				tempPacket.AddBsonPacket<C2S_Guild_Manage_Confirm_User> (tempProtocol, PacketType.Guild_Manage_Confirm_User);
				ClientSocket.Instance.SendPacketWaitRequest (tempPacket);
			} else {
				if (GuildManageUI.Instance != null) {
					GuildManageUI.Instance.GuildManageClientError (5); //가입 신청자 정보 없음/가입 신청이 사라짐
				}
			}
		} else {
			if (GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError (4);//User uid 정보 없음
			}
		}
	}
	/// <summary>
	/// Turns the server's confirm result into a message. On every path, including a null packet or
	/// body, it then clears `_selectData` and re-requests the applicant list so the panel reflects
	/// the server.
	/// </summary>
	public void Recv_S2C_Guild_Manage_Confirm_User(CPacket packet)
	{
		if (packet != null) {
			S2C_Guild_Manage_Confirm_User confirm_result = packet.GetBsonPacket<S2C_Guild_Manage_Confirm_User> ();
			if (confirm_result != null) {
				switch (confirm_result.result) {
				case GuildResultCodeTable.Result.Success: 
					{
						string messageString = string.Empty;
						// `_selectDataConfirm` is true only for an accept. An accepted applicant
						// also triggers a guild info refresh; a reject only shows a message.
						if (_selectDataConfirm && _selectData != null) {
							messageString = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ConfirmUser_Confirm");
							if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (messageString)) {
								MessageBoxUI.Instance.PushMessageBox (string.Format (messageString, _selectData.nickname));
							}
							GuildMainUI.Instance.Send_C2S_Guild_Info ();
						} else {
							messageString = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ConfirmUser_Reject");
							if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (messageString)) {
								MessageBoxUI.Instance.PushMessageBox (string.Format (messageString, _selectData.nickname));
							}
						}
					}
					break;
				case GuildResultCodeTable.Result.ErrorNoGuild:
					{
						string noguildString = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ClienctErrror_NoGuild");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (noguildString)) {
							MessageBoxUI.Instance.PushMessageBox (noguildString);
						}
						if (GuildManageUI.Instance != null) {
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;
				case GuildResultCodeTable.Result.ErrorNoGuildMember :
					{
						string noGuildMemberString = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ClienctErrror_NoGuildMember");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (noGuildMemberString)) {
							MessageBoxUI.Instance.PushMessageBox (noGuildMemberString);
						}
						if (GuildManageUI.Instance != null) {
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;
				case GuildResultCodeTable.Result.ErrorNoPermission:
					{
						string noPermission = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ClienctErrror_NoGuildPermit");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (noPermission)) {
							MessageBoxUI.Instance.PushMessageBox (noPermission);
						}
						if (GuildManageUI.Instance != null) {
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;
				case GuildResultCodeTable.Result.Error_ApplyNotExsit://가입신청서 없음
					if (_selectData != null) {
						string tempString = string.Empty;
						tempString = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ConfirmUser_NoUser");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (tempString)) {
							MessageBoxUI.Instance.PushMessageBox (string.Format (tempString, _selectData.nickname));
						}
					}
					break;
				case GuildResultCodeTable.Result.Error_AlreadyGuild://이미 길드원.
					if (_selectData != null) {
						string tempString = string.Empty;
						tempString = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ConfirmUser_AlreadyMember");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (tempString)) {
							MessageBoxUI.Instance.PushMessageBox (string.Format (tempString, _selectData.nickname));
						}
					}
					break;
				case GuildResultCodeTable.Result.Error_RejectGuild://가입신청 취소당함
					if (_selectData != null) {
						string tempString = string.Empty;
						tempString = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ConfirmUser_CancelSubscript");
							if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (tempString)) {
							MessageBoxUI.Instance.PushMessageBox (string.Format (tempString, _selectData.nickname));
						}
					}
					break;
				case GuildResultCodeTable.Result.Error_MaxMember://정원 초과
					{
						string tempString = string.Empty;
					tempString = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ConfirmUser_MaxMember");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (tempString)) {
							MessageBoxUI.Instance.PushMessageBox (string.Format (tempString, _selectData.nickname));
						}
					}
					break;
				default: //Error
					{
						string serverError = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ServerError");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (serverError)) {
							MessageBoxUI.Instance.PushMessageBox (string.Format (serverError, confirm_result.result));
						}
						if (GuildManageUI.Instance != null) {
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;
				}
			} else {
				if (GuildManageUI.Instance != null) {
					GuildManageUI.Instance.GuildManageClientError (26);
				}
			}
		} else {
			if (GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError (25);
			}
		}
		// Clearing after the reply means a later stray reply finds no selected applicant and skips
		// the nickname-based messages that check for null.
		_selectData = null;
		GuildMainUI.Instance.Send_C2S_Guild_Manage_Confirm_List ();
	}
	/// <summary>
	/// Requests the next join type in a fixed cycle. It works only when the guild UI, its guild
	/// info and the socket all exist; otherwise it reports a client error code.
	/// </summary>
	public void Send_C2S_Guild_Manage_Condition_Set()
	{
		if (GuildMainUI.Instance != null && GuildMainUI.Instance.Guild_Info != null && ClientSocket.Instance != null)
		{
			CPacket tempPacket = new CPacket();
			C2S_Guild_Manage_Condition_Set tempProtocol = new C2S_Guild_Manage_Condition_Set();
			tempProtocol.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;

			//ApprovalJoin = 0, FreeJoin = 1, Restriction = 2
			switch (GuildMainUI.Instance.Guild_Info._JoinType) {
			case JoinType.ApprovalJoin:
				_saveJoinType = JoinType.FreeJoin;
				break;
			case JoinType.FreeJoin:
				_saveJoinType = JoinType.Restriction;
				break;
			case JoinType.Restriction:
				_saveJoinType = JoinType.ApprovalJoin;
				break;
			}

			// The cycle runs Approval → Free → Restriction → Approval and starts from the stored
			// `Guild_Info._JoinType`, not from the button's `_joinType`. For example, a guild on
			// `FreeJoin` sends 2 (`Restriction`).
			tempProtocol.join_type = (int)_saveJoinType;
			tempPacket.AddBsonPacket<C2S_Guild_Manage_Condition_Set>(tempProtocol, PacketType.Guild_Manage_Condition_Set);
			ClientSocket.Instance.SendPacketWaitRequest(tempPacket);
		} else {
			if (GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError(20);
			}
		}
	}
	/// <summary>
	/// Handles the server's answer to the join-type change. The new type takes effect locally only
	/// on Success; every error leaves `Guild_Info` unchanged.
	/// </summary>
	public void Recv_S2C_Guild_Manage_Condition_Set(CPacket packet)
	{
		if (packet != null) {
			S2C_Guild_Manage_Condition_Set condition_result = packet.GetBsonPacket<S2C_Guild_Manage_Condition_Set> ();
			if (condition_result != null) {
				switch (condition_result.result) {
				case GuildResultCodeTable.Result.Success: 
					if (condition_result.result == GuildResultCodeTable.Result.Success) 
					{
						string messageString = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ConditionSet_Save");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (messageString)) {
							MessageBoxUI.Instance.PushMessageBox (messageString);
						}
						// Commits the value sent earlier and refreshes the applicant list. `Show`
						// reads `Guild_Info._JoinType` to set the button, so this stored value is
						// what it displays next.
						GuildMainUI.Instance.Guild_Info._JoinType = _saveJoinType;
						GuildMainUI.Instance.Send_C2S_Guild_Manage_Confirm_List ();
					}
					break;
				case GuildResultCodeTable.Result.ErrorNoGuild:
					{
						string noguildString = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ClienctErrror_NoGuild");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (noguildString)) {
							MessageBoxUI.Instance.PushMessageBox (noguildString);
						}
						if (GuildManageUI.Instance != null) {
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;
				case GuildResultCodeTable.Result.ErrorNoGuildMember :
					{
						string noGuildMemberString = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ClienctErrror_NoGuildMember");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (noGuildMemberString)) {
							MessageBoxUI.Instance.PushMessageBox (noGuildMemberString);
						}
						if (GuildManageUI.Instance != null) {
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;
				case GuildResultCodeTable.Result.ErrorNoPermission:
					{
						string noPermission = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ClienctErrror_NoGuildPermit");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (noPermission)) {
							MessageBoxUI.Instance.PushMessageBox (noPermission);
						}
						if (GuildManageUI.Instance != null) {
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;
				default: //Error
					{
						string serverError = InGameMessageTable.GetPropertyFromLanguage ("GuildManage_ServerError");
						if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty (serverError)) {
							MessageBoxUI.Instance.PushMessageBox (string.Format(serverError, condition_result.result));
						}
						if (GuildManageUI.Instance != null) {
							GuildManageUI.Instance.ErrorToClosePopup();
						}
					}
					break;
				}
			} else {
				if (GuildManageUI.Instance != null) {
					GuildManageUI.Instance.GuildManageClientError (22);
				}
			}
		} else {
			if (GuildManageUI.Instance != null) {
				GuildManageUI.Instance.GuildManageClientError (21);
			}
		}
	}
}
