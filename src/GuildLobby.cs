/*
 * Shows a guild lobby panel in one of two modes: a guest view built from a guild list entry, or a
 * member view built from the player's own guild info. Each Show overload fills the localized
 * labels, clears old member rows and skill icons, and builds new skill icons. It then asks
 * GuildMainUI to request that guild's member list. SettingMember takes a member list and goes
 * through the tab logic, where TabSet sorts it and CreateMemberSlot lays out pooled rows. The join
 * button's action depends on guestMode and isJoinus, which the Show overloads set.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildLobby : MonoBehaviour {
	public GuildListSlotData listData;
	public UILabel Txt_Title;
	public UILabel label_MemCount;	
	public UISprite _guildMark;
	
	public UILabel _label_GuildLevel;
	public UILabel _label_GuildName;
	public UIProgressBar _guildExp_Progress;
    public UILabel _label_exp_per;
	public UILabel Txt_Guild_Point;
	public UILabel _label_Guild_Point;
	public UILabel Txt_GuildRank;
	public UILabel _label_GuildRank;
		
	public UILabel _label_GuildNotice;
	public GameObject _joinButtonObj;
	public UILabel _labelJoinButton;
	
	public GameObject[] _tabOn;
	public UILabel[] _Txt_Tabs;
	
	public UISprite[] _tabs_Arrow;
	
	public GameObject _slotObj;
	public UIDraggableCamera _draggableCamera;
	public GameObject _listView;
	
	public List<GuildMemberInfo> _memberList;
	public List<GameObject> _memberObj;
	
	/// <summary>
	/// Static label text is set only on the first Show and is kept after that.
	/// </summary>
	private bool _isFirstShow = true;

	/// <summary>
	/// MAX means neither sort tab is selected, so the next tab click selects a tab rather than
	/// reversing its order.
	/// </summary>
	public GuildMainUI.SubTabType_2 _tabType = GuildMainUI.SubTabType_2.MAX;
	/// <summary>
	/// Index 0 holds the order flag for the level tab and index 1 the flag for the last-connect
	/// tab. When a flag is true, the smaller value sorts first.
	/// </summary>
	public bool[] isDesending = new bool[2];
	/// <summary>
	/// Vertical spacing between member rows, so row 3 sits at y = -285.
	/// </summary>
	private float _slotGrab = 95f;
    
	/// <summary>
	/// Copied from the list entry: 0 hides the button, 1 is a pending application, and any other
	/// value is treated as joinable. OnClickJoinButton acts only on 1 and 2.
	/// </summary>
	int isJoinus;
	/// <summary>
	/// True for the guest view from a guild list entry, and false for the player's own guild.
	/// </summary>
	public bool guestMode;
	
	public UILabel txt_GuildSkill_Title;
	public UIDraggableCamera _skillDraggableCamera;
	public GameObject _skillListView;
	public GameObject _skillIconObj;
	
	public GameObject _skillTooltipObj;
	public UILabel _label_skillTooltip;
	
	public GameObject attendObj;
	public UILabel txt_yesterday_attend;
	public UILabel txt_today_attend;
	
	public UILabel _label_yesterday_attend;
	public UILabel _label_today_attend;
	
	public UISprite img_attend_btn;
	public UILabel txt_attend_btn;
	
	/// <summary>
	/// Both scroll viewports render through the main guild UI camera.
	/// </summary>
	void Start(){
		_draggableCamera.GetComponent<UIViewport>().sourceCamera = GuildMainUI.Instance.UI_Camera;
		_skillDraggableCamera.GetComponent<UIViewport>().sourceCamera = GuildMainUI.Instance.UI_Camera;
	}
	
	void Localization(){
		_Txt_Tabs[0].text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Tab_CharaterInfo");
		_Txt_Tabs[1].text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Tab_LastConnect");
		Txt_GuildRank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildRank");
		Txt_Guild_Point.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildPoint");
		
		txt_GuildSkill_Title.text = InGameMessageTable.GetPropertyFromLanguage("Guild_Skill_View_Title");
		
		txt_attend_btn.text = InGameMessageTable.GetPropertyFromLanguage("Guild_Attend");
		txt_yesterday_attend.text = InGameMessageTable.GetPropertyFromLanguage("Guild_Attend_YesterDay");
		txt_today_attend.text = InGameMessageTable.GetPropertyFromLanguage("Guild_Attend_Today");
	}
	
	public void Show(GuildListSlotData data){
		if(_isFirstShow){
			Localization();
			_isFirstShow = false;
        }
		
		_skillTooltipObj.SetActive(false);
		GuildMainUI.Instance.HideTabsIntoLobby();
		// Clears the member rows and skill icons and nulls both lists, so the row pool is rebuilt
		// from empty when the next member list arrives.
		DestroyDataInfo();
		
		gameObject.SetActive(true);
		guestMode = true;
		
		listData = data;
		
		Txt_Title.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_SelectGuildInfo");
		// Shown as "count/max", for example "12/30".
		label_MemCount.text = string.Format("{0}/{1}", data.memberCount, data.maxMemberCount);
		
		_label_GuildName.text = data.name;
		_label_GuildLevel.text = string.Format("LV.{0}", data.guildLevel);

		GuildMarkTableData _gData = Table<GuildMarkTableData>.GetProperty(data.guild_mark);
		if(_gData != null) {
			_guildMark.spriteName = _gData.Mark_Icon;
		}


		GuildLevelTableData _lvData = GuildLevelTable.GetLevelProperty(data.guildLevel);
		if(_lvData != null) {
			// For example, 450 exp at a level needing 1000 gives a bar of 0.45. If the level row
			// is missing, the bar and label keep their previous values.
			float per = ((float)data.guildExp / (float)_lvData.Exp);
			_guildExp_Progress.value = per;
			_label_exp_per.text = string.Format("{0} / {1}", data.guildExp, _lvData.Exp);
		}
		
		_label_GuildRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), data.rank.ToString());
        _label_Guild_Point.text = data.guildPoint.ToString();

		isJoinus = data.isJoinus;
		
		// 길드 가입상태가 아닐 경우
		if(string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id)) {
			if(data.isJoinus.Equals(0)) {					// 가입 불가능
				_joinButtonObj.SetActive(false);
			} else  if(data.isJoinus.Equals(1)) {			// 이미 가입신청 중. 승인 대기 상태
				_joinButtonObj.SetActive(true);
				_labelJoinButton.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_InvaiteCancel");
			} else {										// 가입 가능
				_joinButtonObj.SetActive(true);
				_labelJoinButton.text = InGameMessageTable.GetPropertyFromLanguage("btn_join_on");
			    // A known join type replaces the generic join text. Any other type keeps
			    // "btn_join_on".
			    if(data._JoinType == GuildManage.JoinType.FreeJoin) {
					_labelJoinButton.text = InGameMessageTable.GetPropertyFromLanguage("Guild_Slot_freeJoin");
				} else if(data._JoinType == GuildManage.JoinType.ApprovalJoin) {
					_labelJoinButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Guild_Join_Request");
				} else if(data._JoinType == GuildManage.JoinType.Restriction) {
					_labelJoinButton.text = InGameMessageTable.GetPropertyFromLanguage("label_Guild_Restriction");
				}
			}
		} else {
			_joinButtonObj.SetActive(false);
		}
		
		// Resets the tab to MAX and the last-connect flag to true, so the OnTabLastConnect call in
		// SettingMember selects that tab without reversing it.
		_tabType = GuildMainUI.SubTabType_2.MAX;
		isDesending[0] = false;
		isDesending[1] = true;

		
		_label_GuildNotice.text = data.greeding_msg;
		
		attendObj.SetActive(false);
		
		// Icons are built only for a non-empty buff array, and entries with null Data are skipped.
		// Each icon is given this gameObject.
		if(data.guildBuff != null && data.guildBuff.Length > 0){
			S2C_Guild_Skill _guildSkill = new S2C_Guild_Skill();
			_guildSkill.guildBuff = data.guildBuff;
			
			int _len = _guildSkill.guildBuff.Length;
			for(int i = 0; i < _len; i++){
				if(_guildSkill.guildBuff[i].Data != null){
					GameObject _obj = (GameObject)NGUITools.AddChild(_skillListView, _skillIconObj);
					_obj.GetComponent<GuildSkillIcon>().Show(_guildSkill.guildBuff[i].Data, gameObject);
				}
			}
			_skillListView.GetComponent<UITable>().repositionNow = true;
		}
		
		GuildMainUI.Instance.Send_C2S_GuildMember_List(data.guild_id);
	}
	
	/// <summary>
	/// Member view of the player's own guild. It always shows the attendance block and uses the
	/// skills stored in UserInfo instead of the passed data.
	/// </summary>
	public void Show(S2C_Guild_Info data){
		if(_isFirstShow){
			Localization();
			_isFirstShow = false;
        }
		
		_skillTooltipObj.SetActive(false);
		DestroyDataInfo();
		
		gameObject.SetActive(true);
		guestMode = false;
		
		Txt_Title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guildInfo");
		label_MemCount.text = string.Format("{0}/{1}", data.guild_member_cnt, data.guild_member_max);
		
		_label_GuildLevel.text = string.Format("LV.{0}", data.guildLevel);
		_label_GuildName.text = data.guild_name;
		
		GuildMarkTableData _gData = Table<GuildMarkTableData>.GetProperty(data.guildMark);
		if(_gData != null) {
			_guildMark.spriteName = _gData.Mark_Icon;
		}
		
		GuildLevelTableData _lvData = GuildLevelTable.GetLevelProperty(data.guildLevel);
		if(_lvData != null) {
			float per = ((float)data.guildExp / (float)_lvData.Exp);
			_guildExp_Progress.value = per;
			_label_exp_per.text = string.Format("{0} / {1}", data.guildExp, _lvData.Exp);
			// Unlike the guest view, the guild point label changes only when the level row exists.
			_label_Guild_Point.text = data.guildPoint.ToString();
		}
		
		_label_GuildRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), data.guild_rank.ToString());
		_label_GuildNotice.text = data.notice;
		
		_joinButtonObj.SetActive(true);
		
		// Grade 2 gets the notice-change action. Every other grade gets the leave-guild action,
		// matching OnClickJoinButton.
		if(data.my_grade == 2) {
			_labelJoinButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Notice_Change");
		} else {
			_labelJoinButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Member_Out");
		}
		
		_tabType = GuildMainUI.SubTabType_2.MAX;
		isDesending[0] = false;
		isDesending[1] = true;
		
		attendObj.SetActive(true);
		
		// The format string receives the attendance count and the member maximum.
		_label_yesterday_attend.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Member_Count"), data.yesterday_attend, data.guild_member_max);
		_label_today_attend.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Member_Count"), data.today_attend, data.guild_member_max);
		// Once the player has attended, the button is greyed out. OnClickAttend blocks a repeat
		// attend through Guild_Info.
		if(data.isAttend){
			img_attend_btn.spriteName = "popup_bt_off";
			txt_attend_btn.color = Color.gray;
		} else {
			img_attend_btn.spriteName = "popup_bt_etc";
			txt_attend_btn.color = Color.white;
		}

		if(UserInfo.Instance.Guild_Skill.guildBuff != null && UserInfo.Instance.Guild_Skill.guildBuff != null){
			int _len = UserInfo.Instance.Guild_Skill.guildBuff.Length;
			for(int i = 0; i < _len; i++){
				if(UserInfo.Instance.Guild_Skill.guildBuff[i].Data != null){
					GameObject _obj = (GameObject)NGUITools.AddChild(_skillListView, _skillIconObj);
					_obj.GetComponent<GuildSkillIcon>().Show(UserInfo.Instance.Guild_Skill.guildBuff[i].Data, gameObject);
					
					// The count includes entries with null Data. Icons are tied to the skill
					// scroll camera only when there are more than five buffs.
					if(_len > 5){
						_obj.GetComponent<UIDragCamera>().draggableCamera = _skillDraggableCamera;
					}
				}
			}
		}
		// Repositions the skill table even when no icons were added.
		_skillListView.GetComponent<UITable>().repositionNow = true;
		
		GuildMainUI.Instance.Send_C2S_GuildMember_List(data.guild_id);
	}
	
#region Tab Set	
	/// <summary>
	/// Clicking the active tab reverses its order. Clicking the other tab switches to it and keeps
	/// that tab's stored order.
	/// </summary>
	public void OnTabCharaterInfo(){
		if(_tabType != GuildMainUI.SubTabType_2.CharacterInfo){
			_tabType = GuildMainUI.SubTabType_2.CharacterInfo;
		}else{
			isDesending[0] = !isDesending[0];
		}
		TabSet();
	}
	
	public void OnTabLastConnect(){
		if(_tabType != GuildMainUI.SubTabType_2.LastConnect){
			_tabType = GuildMainUI.SubTabType_2.LastConnect;
		}else{
			isDesending[1] = !isDesending[1];
		}
		TabSet();
	}
	
	/// <summary>
	/// The loop compares each index with the enum value, so tab 0 and tab 1 line up with the enum
	/// values of the same number. With MAX, both tab highlights turn off.
	/// </summary>
	public void TabSet(){
		for(int i = 0; i < 2; ++i){
			_tabOn[i].SetActive( i == (int)_tabType );
			_tabs_Arrow[i].flip = isDesending[i] ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Vertically;
		}
		
		// Any type other than CharacterInfo, including MAX, sorts by last connect time.
		if(_tabType == GuildMainUI.SubTabType_2.CharacterInfo){
			_memberList.Sort(new System.Comparison<GuildMemberInfo>( CharInfoSort ));
		}else{
			_memberList.Sort(new System.Comparison<GuildMemberInfo>( LastConnSort ));
		}
		CreateMemberSlot();
	}
#endregion
	
	/// <summary>
	/// Builds a new member list each time. The row pool is kept unless DestroyDataInfo has nulled
	/// it.
	/// </summary>
	public void SettingMember(S2C_Guild_Member_List _list){
		_memberList = new List<GuildMemberInfo>();
		if(_memberObj == null){
			_memberObj = new List<GameObject>();
		}
		
		for(int i = 0; i < _list.member_list.Length; i++){
			_memberList.Add(_list.member_list[i]);
		}
		
		// Right after a Show this selects LastConnect. If LastConnect is already selected, it
		// reverses the current order instead.
		OnTabLastConnect();
	}
	
	/// <summary>
	/// With isDesending[0] true, level 10 against level 20 returns -1, so level 10 comes first.
	/// Equal levels return 0, and List.Sort is unstable, so their relative order can change.
	/// </summary>
	int CharInfoSort(GuildMemberInfo a, GuildMemberInfo b){
		if(a.account_level < b.account_level){
			return isDesending[0] ? -1 : 1;
		}else if(a.account_level > b.account_level){
			return isDesending[0] ? 1 : -1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Same scheme as CharInfoSort, using last_connect_time and flag index 1.
	/// </summary>
	int LastConnSort(GuildMemberInfo a, GuildMemberInfo b){
		if(a.last_connect_time < b.last_connect_time){
			return isDesending[1] ? -1 : 1;
		}else if(a.last_connect_time > b.last_connect_time){
			return isDesending[1] ? 1 : -1;
		}
		
		return 0;
	}
	
	public void CreateMemberSlot(){
	    for(int i = 0; i < _memberList.Count; ++i){
			// Pooled slots are reused by index, and a new child is added only for rows beyond
			// the pool. After DestroyDataInfo the pool starts empty, so the first
			// build adds one slot per member.
			if(i < _memberObj.Count){
				_memberObj[i].GetComponent<GuildMemberSlot>().Set(_memberList[i],false);
				   _memberObj[i].SetActive(true);
			}else{
				GameObject go = (GameObject)NGUITools.AddChild( _listView, _slotObj );
			    go.GetComponent<GuildMemberSlot>().Set(_memberList[i],false);
				
				go.GetComponent<GuildMemberSlot>()._dragCamera.draggableCamera = _draggableCamera;
				_memberObj.Add(go);
			}
			
			// Every visible row is positioned again on each rebuild, so a re-sort also moves rows
			// that were reused.
			_memberObj[i].transform.localPosition = Vector3.down * (i * _slotGrab);
        }
		
		// Rows beyond the current member count stay pooled but are hidden.
		for(int i = _memberList.Count; i < _memberObj.Count; ++i){
			_memberObj[i].SetActive(false);
		}
		
		// Returns the member scroll view to the top after each rebuild.
		_draggableCamera.transform.localPosition = Vector3.zero;
	}
	
	private void DestroyList(){
	    // The child count is read once and removal is by index. Object.Destroy takes effect at the
	    // end of the frame, so GetChild(i) still finds every child during the loop.
	    int children = _listView.transform.childCount;
        for ( int i = 0; i < children; ++i )
            GameObject.Destroy(_listView.transform.GetChild(i).gameObject);
		
		children = _skillListView.transform.childCount;
		for ( int i = 0; i < children; ++i )
            GameObject.Destroy(_skillListView.transform.GetChild(i).gameObject);
	}
	
	/// <summary>
	/// The member list request needs this to run before a member list is set, because
	/// CreateMemberSlot adds rows to a null pool only after SettingMember recreates it.
	/// </summary>
	public void DestroyDataInfo(){
		DestroyList();
		_memberObj = null;
		_memberList = null;
	}

	//길드 가입 및 취소
	public void OnClickJoinButton(){
		// In guest mode, 1 sends the application confirm request and 2 sends a join request unless
		// the join type is Restriction. Other values do nothing.
		if(guestMode){
		    if(isJoinus == 1){
                GuildMainUI.Instance.Send_C2S_Guild_My_Confirm(listData.guild_id);
		    }else if(isJoinus == 2){
				// 2015.09.23. 레벨 조건 추가
				if(listData._JoinType != GuildManage.JoinType.Restriction) {
			       	GuildMainUI.Instance.Send_C2S_Guild_Join(listData.guild_id);
				} else {
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_join_result.kLevelLack"));
				}
		    }
		}else{
			// Reads the grade from GuildMainUI.Guild_Info, not from the data given to Show.
			if(GuildMainUI.Instance.Guild_Info.my_grade == 2){
		       	GuildNoticePopup.Instance.Show();
			} else {
				// The confirm box receives this gameObject and the string "Guild_Member_Out",
				// which matches the method below.
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Member_Out_Question"), gameObject, "Guild_Member_Out", null);
			}
		}
	}
	
	/// <summary>
	/// Keep this name in step with the string passed in OnClickJoinButton.
	/// </summary>
	public void Guild_Member_Out(){
		GuildMainUI.Instance.Send_C2S_Guild_Member_Out();
	}
	
	// 길드 출석 부르기
	public void OnClickAttend(){
		// Already attending only shows a message, and no request is sent.
		if(GuildMainUI.Instance.Guild_Info.isAttend){
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guild_Attend_Alreay"));
			return;
		}
		
		GuildMainUI.Instance.Send_C2S_Guild_Attend();		
	}
	
	// 길드 출석 도움말.
	public void OnClickAttendHelp(){
		GuildAttendPopup.Instance.Show();
	}
	
	/// <summary>
	/// Shows the tooltip with the given text until OnReleaseSkillIcon hides it. Each Show call also
	/// hides it.
	/// </summary>
	public void OnPressSkillIcon(string _txt){
		_label_skillTooltip.text = _txt;
		_skillTooltipObj.SetActive(true);
	}
	
	public void OnReleaseSkillIcon(){
		_skillTooltipObj.SetActive(false);
	}
}
