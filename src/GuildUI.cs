/*
 * Drives the guild screen. Send_C2S_ methods request guild info, member, guild-list and invite
 * data from the server, and the matching Recv_S2C_ handlers fill NGUI labels and pooled slot
 * objects when the replies arrive. Received packets are cached in fields and exposed read-only,
 * and methods such as SetGuildInfo and the member-list fills read those caches rather than a
 * packet. send_guild_id, _isConfirm and member_nickname are set when a request goes out and read
 * when its reply comes back, so each reply is judged against the latest request of its kind. Menu
 * buttons are refused while the player has no guild or is viewing another guild; otherwise they
 * hand off to the shop, ranking, support and make screens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuildUI : MonoBehaviour 
{
    /// <summary>
    /// Bit positions within S2C_Guild_Info.new_sign. SetGuildInfo tests bit i for every value below
    /// kMax to toggle the matching new-sign sprite, so kMax (7) must stay last and equal the number
    /// of sprites checked.
    /// </summary>
    public enum NewSignEnum
    {
        kManage = 0,
        kRank,
        kSupport,
        kShop,
        kMake,
        kDungeon,
        kWar,
        kMax
    }

    /// <summary>
    /// Singleton slot, claimed by the first GuildUI to run Awake. Other screens and the season
    /// countdown reach this screen through it.
    /// </summary>
    public static GuildUI Instance;

    /// <summary>
    /// Last Guild_Info reply. SetGuildInfo reads it without a null check, so that method needs a
    /// reply to have arrived first.
    /// </summary>
    S2C_Guild_Info _guild_info;

    public UILabel static_label_request_no;
    S2C_Guild_My_List _my_request_list;

    /// <summary>
    /// Last member list received, whether for the user's own guild or another. The own-guild and
    /// other-guild fill methods both read this one field.
    /// </summary>
    S2C_Guild_Member_List _recv_memeber_list;

    S2C_Guild_List _guild_list;
    S2C_Guild_Invite_List _guild_invite_list;

    // 초대받은 연맹 리스트 안내
    public UILabel static_label_invite_list;

    // 메인버튼
    public UILabel static_label_btn_guild_rank;
    public UILabel static_label_btn_guild_Shop;
    public UILabel static_label_btn_guild_create;
    public UILabel static_label_btn_guild_dungeon;
    public UILabel static_label_btn_guild_war;
    public UILabel static_label_btn_guild_help;
    // 연맹창설 UI
    public UILabel static_label_btn_guild_make;
    public UILabel static_label_guild_join;
    public UILabel static_label_guild_explain;
    public UILabel static_label_guild_tooltip_member;
    public UILabel static_label_guild_tooltip_rank;
    public UILabel static_lable_guild_tooltip_score;

    // 연맹UI
    public UILabel label_guild_name;
    public UILabel label_guild_score;
    public UILabel label_guild_rank;
    public UILabel label_guild_member_count;
    public UILabel label_guild_season_time;

    // 내 가입신청 UI
    public GameObject obj_my_request_rank_sp;
    public GameObject obj_my_request_rank_label;
    public UILabel static_label_my_request_rank;
    public UILabel label_my_request_guild_rank;
    
    public UILabel label_my_request_guild_name;
    public UILabel label_my_request_guild_member;
    public UISprite sp_my_request_1st;
    public UISprite sp_my_request_2nd;
    public UISprite sp_my_request_3rd;
    public UISprite sp_info_bg;
    public UISprite sp_info_back_bg;

    // 초대받은 연맹 리스트
    public GameObject obj_guild_invite_list_root;
    public GameObject obj_guild_invite_list_slot;
    // 연맹 리스트
    public GameObject obj_guild_list_root;
    public GameObject obj_guild_list_slot;
    // 연맹 인원 리스트
    public GameObject obj_guild_member_list_root;
    public GameObject obj_guild_member_list_slot;
    // 랭킹 리스트
    public GameObject obj_guild_rank_list_root;
    public GameObject obj_guild_rank_list_slot;
    // 다른 길드 정보
    public GameObject obj_guild_other_member_list_root;

    /// <summary>
    /// Slot pools. Each list keeps its slot components so later data reuses them by index, and
    /// surplus slots are hidden rather than destroyed. CreateListObj builds a pool in one pass. The
    /// invite, member and other-member pools also grow in their Set...Data methods when more rows
    /// arrive than there are slots.
    /// </summary>
    public List<GuildInviteUISlot> _inviteList = new List<GuildInviteUISlot>();
    public List<GuildListUISlot> _listList = new List<GuildListUISlot>();
    public List<GuildMemberUISlot> _memberList = new List<GuildMemberUISlot>();
    public List<GuildMemberUISlot> _otherMemberList = new List<GuildMemberUISlot>();

    /// <summary>
    /// Each slot is handed the camera of its own list when created, so drag scrolling moves the
    /// list that slot belongs to.
    /// </summary>
    public UIDraggableCamera inviteListDraggableCamera;
    public UIDraggableCamera guildListDraggableCamera;
    public UIDraggableCamera memberListDraggableCamera;
    public UIDraggableCamera otherMemerListDraggableCamera;

    /// <summary>
    /// obj_guild_area is shown to players in a guild and obj_normal_area to players without one.
    /// Show and UpdateUI keep exactly one of them active, and the shop and rank handlers hide both
    /// before opening their screen.
    /// </summary>
    public GameObject obj_guild_area;
    public GameObject obj_normal_area;
    public GameObject obj_request_area;

    /// <summary>
    /// Panels inside the screen. Show resets to the info panel and hides the other two;
    /// OnClickJoinGuild swaps the info panel for the list panel.
    /// </summary>
    public GameObject obj_guild_infoUI;
    public GameObject obj_guild_listUI;
    public GameObject obj_guild_rankUI;

    // 버튼
    public GameObject btn_guild_manage;
    public GameObject btn_guild_member_tooltip;
    public GameObject btn_guild_rank_tooltip;
    public GameObject btn_guild_score_tooltip;
    public GameObject btn_guild_member_out;

    /// <summary>
    /// Repositioned after their member lists change, so the rows are laid out again for the new
    /// count.
    /// </summary>
    public UITable guild_member_list_table;
    public UITable other_guild_member_list_table;

    // 연맹 시즌 종료 시간
    public UISlider guild_season_time;

    // Member
    public GuildMemberUISlot mySlot;

    int listStartIdx = 0;
    /// <summary>
    /// Guild id of the latest member-list request. Recv_S2C_Guild_Member_List compares it with the
    /// user's guild id to choose between the own-guild display and the other-guild display.
    /// </summary>
    string send_guild_id = null;
	string other_guild_id;
	/// <summary>
	/// Set by SetOtherListToGuildInfo from a list slot's guild_id. An empty id never overwrites it.
	/// </summary>
	public string OtherGuildID{
		set{other_guild_id = value;}
		get{return other_guild_id;}
	}
	string other_info_guild_id;
	/// <summary>
	/// When non-empty and different from the user's guild_id, the shop, rank, help and make buttons
	/// refuse to open and show the GuildMenuWarring message instead.
	/// </summary>
	public string OtherInfoGuildID{
		set{other_info_guild_id = value;}
		get{return other_info_guild_id;}
	}

    /// <summary>
    /// New-sign markers, one per NewSignEnum value. SetGuildInfo toggles each from one bit of
    /// new_sign and skips any field left unassigned.
    /// </summary>
    public UISprite _sprNewSignMange;
    public UISprite _sprNewSignRank;
    public UISprite _sprNewSignSupport;
    public UISprite _sprNewSignShop;
    public UISprite _sprNewSignMake;
    public UISprite _sprNewSignDungeon;
	public UISprite _sprNewSignWar;

    /// <summary>
    /// Battle badge and its state text. SetGuildInfo shows them only for the active battle states,
    /// and SetOtherListToGuildInfo hides them.
    /// </summary>
    public UISprite _spGuildBattleUI;
    public UILabel _label_guild_battle_state;
    
    private bool _isWaitList = false;
    /// <summary>
    /// This one value sets the slot count built by CreateListObj and the end index of the requests
    /// sent from OnClickJoinGuild and OnClickListChange.
    /// </summary>
    private int _listMaxCount = 200;//@@행사 버젼, BaseMaxSlotCount
    private int listEndIdx = 200;
    private int listChangeValue = 10;

    S2C_Guild_Dispatch _guild_dispatch;
    S2C_Guild_Battle_Town_Info  _guild_battle_info;

    // 연맹 시즌 종료 시간 표시용
    float playPointSeconds = 0.0f;
    float guildSeasonTime = 0.0f;
    float pointSecondsGage = 0.0f;

    /// <summary>
    /// Handle of the running countdown coroutine. UpdateInfo uses it to stop the old countdown
    /// before starting a new one; without it, two coroutines would write the slider at once.
    /// </summary>
    IEnumerator _seasonEndTimeRoutine;

    public int joinGuildIndex = -1;
    /// <summary>
    /// Accept (1) or reject (0) value of the latest Send_C2S_Guild_Invite_Confirm. The reply
    /// handler reads it to pick its message and follow-up.
    /// </summary>
    public int _isConfirm = 0;
    /// <summary>
    /// Nickname of the member targeted by the latest appoint or deportation request. It is inserted
    /// into the success message when the reply arrives.
    /// </summary>
    string member_nickname = null;

    //=================================================================
	//	프로퍼티
	//=================================================================
    public S2C_Guild_Info GuildInfo
    {
        get { return _guild_info; }
    }

    public S2C_Guild_My_List MyRequestList
    {
        get { return _my_request_list; }
    }

    public S2C_Guild_Member_List RecvMemeberList
    {
        get { return _recv_memeber_list; }
    }

    public S2C_Guild_List GuildList
    {
        get { return _guild_list; }
    }

    public S2C_Guild_Invite_List GuildInviteList
    {
        get { return _guild_invite_list; }
    }

    public S2C_Guild_Dispatch GuildDispatch
    {
        get { return _guild_dispatch; }
    }

    public S2C_Guild_Battle_Town_Info GuildBattleTownInfo
    {
        get { return _guild_battle_info; }
    }
    
    void Awake()
    {
        // Only the first instance claims the singleton, and it is deactivated at once. The screen
        // therefore starts hidden, and Start, with its label setup, waits until Show first
        // activates it.
        if (Instance == null)
        {
            Instance = this;
            gameObject.SetActive(false);
        }

        // Invite-confirm and dispatch replies are routed through PacketManager to their handlers.
        // These two registrations run for every instance, including one that did not become
        // Instance.
        PacketManager.Instance.AddPacket(PacketType.Guild_Invite_Confirm, new EventHandler(Recv_S2C_Guild_Invite_Confirm));
        PacketManager.Instance.AddPacket(PacketType.Guild_Dispatch, new EventHandler(Recv_S2C_Guild_Dispatch));
    }


    // Use this for initialization
    void Start()
    {
	
        // Localized labels are written once, on the first activation, not again on each Show.
        SetStaticLabel();
        
	}

	/// <summary>
	/// 제한적 ObjectCount before 200	
	/// </summary>
	public void CreateListObj(GameObject listRoot, GameObject listSlotObj, GuildListState state)
    {
        //일정개수만큼 리스트를 미리 생성하고
        if (listRoot != null && listRoot.transform.childCount <= 0)
        {
            // Slots are built only when the root has no children yet. The first call fills the
            // pool; later calls go straight to the reposition and hide steps. Each of the
            // _listMaxCount (200) clones is sorted by state into its pool and given that list's
            // draggable camera. A clone without the expected component stays under the root but is
            // not pooled.
            for (int i = 0; i < _listMaxCount; i++)
            {
                GameObject obj = NGUITools.AddChild(listRoot, listSlotObj);
                if (obj)
                {
                    switch (state)
                    {
                        case GuildListState.kGuildList:
                            {
                                GuildListUISlot slot = obj.GetComponent<GuildListUISlot>();
                                if (slot)
                                {
                                    slot.SetDraggableCamera(guildListDraggableCamera);
                                    _listList.Add(slot);
                                }
                                break;
                            }
                        case GuildListState.kInviteList:
                            {
                                GuildInviteUISlot slot = obj.GetComponent<GuildInviteUISlot>();
                                if (slot)
                                {
                                    slot.SetDraggableCamera(inviteListDraggableCamera);
                                    _inviteList.Add(slot);
                                }
                                break;
                            }
                        case GuildListState.kMemberList:
                            {
                                GuildMemberUISlot slot = obj.GetComponent<GuildMemberUISlot>();
                                if (slot)
                                {
                                    slot.SetDraggableCamera(memberListDraggableCamera);
                                    _memberList.Add(slot);
                                }
                                break;
                            }
                    }
                }
            }
        }

        //리스트가 만들어지고 Table의 리포지션을 해준다.
        listRoot.GetComponent<UITable>().Reposition();

        //리스트에 모든값을 비활성화 한다.
        for (int i = 0; i < _listList.Count; i++)
        {
            // Every guild-list slot starts hidden. Recv_S2C_Guild_List then activates only as many
            // as rows arrive; for example, 35 rows show slots 0 to 34.
            _listList[i].gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Each label is optional. A field left unassigned in the prefab is skipped, and every assigned
    /// one gets its text from InGameMessageTable in the current language.
    /// </summary>
    public void SetStaticLabel()
    {
        //가입요청 내역 없을 때
        if (static_label_request_no != null)
            static_label_request_no.text = InGameMessageTable.GetPropertyFromLanguage("_label_ProtectedShildTimeZero");
        
        // 초대받은 연맹 리스트
        if (static_label_invite_list != null)
            static_label_invite_list.text = InGameMessageTable.GetPropertyFromLanguage("static_label_invite_list");

        // 메인버튼
        if (static_label_btn_guild_help != null)
            static_label_btn_guild_help.text = InGameMessageTable.GetPropertyFromLanguage("static_label_btn_heroHelp");

        if (static_label_btn_guild_Shop != null)
            static_label_btn_guild_Shop.text = InGameMessageTable.GetPropertyFromLanguage("static_label_btn_guildShop");

        if (static_label_btn_guild_create != null)
            static_label_btn_guild_create.text = InGameMessageTable.GetPropertyFromLanguage("static_label_btn_guild_create");

        if (static_label_btn_guild_dungeon != null)
            static_label_btn_guild_dungeon.text = InGameMessageTable.GetPropertyFromLanguage("static_label_btn_dungeon");

        if (static_label_btn_guild_war != null)
            static_label_btn_guild_war.text = InGameMessageTable.GetPropertyFromLanguage("static_label_btn_war");

        if (static_label_btn_guild_rank != null)
            static_label_btn_guild_rank.text = InGameMessageTable.GetPropertyFromLanguage("static_guild_rank");

        // 연맹창설 UI
        if (static_label_guild_explain != null)
            static_label_guild_explain.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_explain");

        if (static_label_guild_join != null)
            static_label_guild_join.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_join");

        if (static_label_btn_guild_make != null)
            static_label_btn_guild_make.text = InGameMessageTable.GetPropertyFromLanguage("static_label_btn_make");

        if (static_label_guild_tooltip_member != null)
            static_label_guild_tooltip_member.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_member");

        if (static_label_guild_tooltip_rank != null)
            static_label_guild_tooltip_rank.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_rank");

        if (static_lable_guild_tooltip_score != null)
            static_lable_guild_tooltip_score.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_score");
    }
    
    //=================================================================
	//	화면 표시
	//=================================================================

    public void Show()
    {
        // The root is activated first, and the info panel, not the list or ranking panel, is what
        // appears on every open.
        gameObject.SetActive(true);

        if (obj_guild_infoUI != null)
            obj_guild_infoUI.gameObject.SetActive(true);
        if (obj_guild_listUI != null)
            obj_guild_listUI.gameObject.SetActive(false);
        if (obj_guild_rankUI != null)
            obj_guild_rankUI.gameObject.SetActive(false);

        // With a guild, info and members are requested and the joined-guild area is shown. Without
        // one, pending invites are requested and the no-guild area is shown. The replies fill the
        // panels later, and the labels are not cleared here.
        if (!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
        {
            Send_C2S_Guild_Info();
            Send_C2S_Guild_Member_List(UserInfo.Instance.UserInfoData.guild_id);

            // 대관령 현재 열려 있는 상태면 닫기
            if (GuildAppointUI.Instance != null && GuildAppointUI.Instance.gameObject.activeSelf)
                GuildAppointUI.Instance.gameObject.SetActive(false);

            // 연맹 생성후  UI
            if (obj_guild_area != null)
                obj_guild_area.gameObject.SetActive(true);
            // 연맹 생성전 UI
            if (obj_normal_area != null)
                obj_normal_area.gameObject.SetActive(false);
        }
        else
        {
            //초대 리스트 보여주기
            Send_C2S_Guild_Invite_List();

            // 연맹 생성후  UI
            if (obj_guild_area != null)
                obj_guild_area.gameObject.SetActive(false);
            // 연맹 생성전 UI
            if (obj_normal_area != null)
                obj_normal_area.gameObject.SetActive(true);
        }
    }

    public void UpdateInfo(int cur_season_end_seconds)
    {
        // Stopping the old countdown keeps a single coroutine writing the slider and label. This
        // matters because SetGuildInfo and both other-guild views call this method.
        if (_seasonEndTimeRoutine != null)
            StopCoroutine(_seasonEndTimeRoutine);
        _seasonEndTimeRoutine = UpdateGuildSeasonEndTime(cur_season_end_seconds);
        StartCoroutine(_seasonEndTimeRoutine);

    }

    /// <summary>
    /// Counts down once per second, showing the remainder as a fraction of 604800 seconds (seven
    /// days) and as text. For example, 302400 seconds left sets the slider to 0.5. Starting at 1,
    /// it shows 1, decrements to 0, sends a fresh guild-info request through Instance and stops
    /// without waiting; that reply's SetGuildInfo then restarts the countdown. Starting at 0 or
    /// below, the do-while body runs once, changes nothing, waits a second and ends.
    /// </summary>
    IEnumerator UpdateGuildSeasonEndTime(int cur_season_end_seconds)
    {
        // 갱신
        do
        {
            if(cur_season_end_seconds > 0)
            {
                guild_season_time.value = (float)cur_season_end_seconds / 604800.0f;
                label_guild_season_time.text = string.Format("{0} {1}", GameUtil.GetTimeString(cur_season_end_seconds), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpEndMsg"));
                cur_season_end_seconds--;

                // The refresh is sent for the user's own guild id through Send_C2S_Guild_Info,
                // whichever guild's seconds this countdown was started with.
                if (cur_season_end_seconds == 0)
                {
                    Instance.Send_C2S_Guild_Info();
                    break;
                }
            }

            yield return new WaitForSeconds(1.0f);
        } while (cur_season_end_seconds > 0);

        yield break;
    }

    /// <summary>
    /// Deactivates only the root. The panels inside keep their state until the next Show resets
    /// them.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Refresh entry for outside callers. It returns at once while the make, shop or ranking screen
    /// is open, so those screens stay as they are.
    /// </summary>
    public void UpdateUI()
    {
        //연맹 제조 화면이 열려 있으면 화면을 업데이트할 필요가 없다.
		// 단, 우선순위 : 연맹 제조,신전기원-장비제조기 화면, 연맹 상점, 연맹 랭킹, -> 연맹 상세 화면
        if(GuildMakeUI.Instance != null && GuildMakeUI.Instance.gameObject.activeSelf)
        {
            return;
        }

        if (GuildShopUI.Instance != null && GuildShopUI.Instance.gameObject.activeSelf)
        {
            return;
        }
        
        if (GuildRankingUI.Instance != null && GuildRankingUI.Instance.gameObject.activeSelf)
        {
            return;
        }

        // Same split as in Show, except that the no-guild branch sends no invite-list request and
        // the info, list and rank panels are left untouched.
        if (!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
        {
            Send_C2S_Guild_Info();
            Send_C2S_Guild_Member_List(UserInfo.Instance.UserInfoData.guild_id);

            // 대관령 현재 열려 있는 상태면 닫기
            if (GuildAppointUI.Instance != null && GuildAppointUI.Instance.gameObject.activeSelf)
                GuildAppointUI.Instance.gameObject.SetActive(false);

            // 연맹 생성후  UI
            if (obj_guild_area != null)
                obj_guild_area.gameObject.SetActive(true);
            // 연맹 생성전 UI
            if (obj_normal_area != null)
                obj_normal_area.gameObject.SetActive(false);
        }
        else
        {
            // 연맹 생성후  UI
            if (obj_guild_area != null)
                obj_guild_area.gameObject.SetActive(false);
            // 연맹 생성전 UI
            if (obj_normal_area != null)
                obj_normal_area.gameObject.SetActive(true);
        }
    }
    //=================================================================
    //  버튼 클릭
    //=================================================================
    public void OnClickGuildShop()
    {
        // Same two guards as the rank, help and make buttons. Having no guild, or viewing another
        // guild's info, both produce the GuildMenuWarring message.
        if (string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
        {
            //연맹에 가입하지 않았습니다. 연맹에 가입 후 시도해주세요.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildMenuWarring"));
            return;
        }

		//@@ 다른 길드정보를 확인하고 있을 때 메뉴 사용 제한
        if (!String.IsNullOrEmpty(OtherInfoGuildID) &&
            !String.Equals(OtherInfoGuildID, UserInfo.Instance.UserInfoData.guild_id))
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildMenuWarring"));
            return;
        }

        // Both areas are hidden before the top bar switches to the shop state, so only the shop
        // screen remains visible.
        if (obj_guild_area.gameObject.activeSelf)
            obj_guild_area.gameObject.SetActive(false);
        if (obj_normal_area.gameObject.activeSelf)
            obj_normal_area.gameObject.SetActive(false);
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildUIShop);
        if (GuildShopUI.Instance != null)
        {
            // The shop info request goes out before the shop is shown.
            GuildShopUI.Instance.Send_C2S_Guild_Shop_Info();
            GuildShopUI.Instance.Show();
        }
    }

    public void OnClikMakeGuild()
    {
        //GuildCreateUI Active
        if (GuildCreateUI.Instance != null)
        {
            // Opens the creation dialog; no guild or level check is made here.
            GuildCreateUI.Instance.Show();
        }
    }

    public void OnClickJoinGuild()
    {
		//@@ 레벨 체크
        if (UserInfo.Instance.UserInfoData.accountInfo.level >=
            Table<GlobalTableData>.GetProperty("GuildJoinLevel").Note)
        {
            // Reached only when the account level is at least the Note value of the GuildJoinLevel
            // global table row. For example, with Note 10, level 10 passes and level 9 gets the
            // GuildJoinFail message. The list panel replaces the info panel, the slot pool is
            // ensured, and ranks 1 to _listMaxCount are requested.
            if (obj_guild_listUI != null)
            {
                TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildUIList);
                TownInfo.Instance.Send_C2S_Town_Battle_Info();

                obj_guild_infoUI.gameObject.SetActive(false);
                obj_guild_listUI.gameObject.SetActive(true);

                CreateListObj(obj_guild_list_root, obj_guild_list_slot, GuildListState.kGuildList);
                Send_C2S_Guild_List(1, _listMaxCount);
            }
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildJoinFail"));
        }
    }

    // 대관령 open 
    public void OnClickGuildManage()
    {
        if (GuildManageUI.Instance != null)
        {
            GuildManageUI.Instance.Show();
        }
    }

    public void OnClickGuildRank()
    {
        if (string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
        {
            //연맹에 가입하지 않았습니다. 연맹에 가입 후 시도해주세요.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildMenuWarring"));
            return;
        }

        //다른 길드정보를 확인하고 있을 때 메뉴 사용 제한
        if (!String.IsNullOrEmpty(OtherInfoGuildID) &&
            !String.Equals(OtherInfoGuildID, UserInfo.Instance.UserInfoData.guild_id))
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildMenuWarring"));
            return;
        }

        // No Show call is made here. After hiding both areas and switching the top bar to the rank
        // state, only the ranking request is sent.
        if (obj_guild_area.gameObject.activeSelf)
            obj_guild_area.gameObject.SetActive(false);
        if (obj_normal_area.gameObject.activeSelf)
            obj_normal_area.gameObject.SetActive(false);
        TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuildUIRank);
        if (GuildRankingUI.Instance != null)
        {
            GuildRankingUI.Instance.Send_C2S_Guild_Rank();
        }
    }

    public void OnClickHeroHelp()
    {
        if (string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
        {
            //연맹에 가입하지 않았습니다. 연맹에 가입 후 시도해주세요.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildMenuWarring"));
            return;
        }

        //다른 길드정보를 확인하고 있을 때 메뉴 사용 제한
        if (!String.IsNullOrEmpty(OtherInfoGuildID) &&
            !String.Equals(OtherInfoGuildID, UserInfo.Instance.UserInfoData.guild_id))
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildMenuWarring"));
            return;
        }

        // The support screen is told it was opened from this screen through ShowFromEnum.kGuildUI.
        if (GuildSupportUI.Instance != null)
            GuildSupportUI.Instance.Show(GuildSupportUI.ShowFromEnum.kGuildUI);
    }
    //=================================================================
    //  나의 연맹 정보
    //=================================================================
    public void Send_C2S_Guild_Info()
    {
        // Always asks about the user's own guild id, never OtherGuildID or OtherInfoGuildID.
        CPacket packet = new CPacket();
        C2S_Guild_Info data = new C2S_Guild_Info();
        data.guild_id = UserInfo.Instance.UserInfoData.guild_id;
        packet.AddBsonPacket(data, PacketType.Guild_Info);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Guild_Info(CPacket packet)
    {
        if (packet != null)
        {
            // The parsed reply replaces the cache before its result is checked, so GuildInfo also
            // exposes failed replies. Only result 0 updates the screen.
            _guild_info = packet.GetBsonPacket<S2C_Guild_Info>();
            if (_guild_info != null)
            {
                if (_guild_info.result == 0)
                    SetGuildInfo();
                else
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_info_result.kfail"));
            }
        }
    }

    /// <summary>
    /// Writes the cached _guild_info into the header labels, restarts the season countdown, and
    /// sets the grade-dependent buttons, the battle badge and the new-sign markers.
    /// </summary>
    public void SetGuildInfo()
    {
        if (label_guild_name != null)
        {
            label_guild_name.text = _guild_info.guild_name;
        }

        if (label_guild_score != null)
        {
            label_guild_score.text = _guild_info.guild_score.ToString();
        }

        if (label_guild_rank != null)
        {
            label_guild_rank.text = _guild_info.guild_rank.ToString();
        }

        if (label_guild_member_count != null)
        {
            // The localized format gets the current member count first and the maximum second; a
            // guild with 18 of 30 members passes 18 and 30.
            label_guild_member_count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_guild_member_count"), _guild_info.guild_member_cnt, _guild_info.guild_member_max);
        }

        UpdateInfo(_guild_info.cur_season_end_seconds);

		//@@ 연맹 권한
        if (_guild_info.my_grade == 2)
        {
            if (btn_guild_manage != null)
                btn_guild_manage.gameObject.SetActive(true);
            if (btn_guild_member_out != null)
                btn_guild_member_out.gameObject.SetActive(false);
        }
        else
        {
            if (btn_guild_manage != null)
                btn_guild_manage.gameObject.SetActive(false);
            if (btn_guild_member_out != null)
                btn_guild_member_out.gameObject.SetActive(true);
        }

        // Only kBattle, kRequestIng and kStartWait show the battle badge with a localized state
        // text. Every other state, unknown values included, hides both.
        switch ((GuildBattleState)_guild_info.battle_state)
        {
            case GuildBattleState.kWait://대기
                {
                    _spGuildBattleUI.gameObject.SetActive(false);
                    _label_guild_battle_state.gameObject.SetActive(false);
                    break;
                }
            case GuildBattleState.kBattle://진행중
                {
                    _spGuildBattleUI.gameObject.SetActive(true);
                    _label_guild_battle_state.gameObject.SetActive(true);
                    _label_guild_battle_state.text = InGameMessageTable.GetPropertyFromLanguage("GuildBattleState.kBattle");
                    break;
                }
            case GuildBattleState.kRequestIng://신청됨
                {
                    _spGuildBattleUI.gameObject.SetActive(true);
                    _label_guild_battle_state.gameObject.SetActive(true);
                    _label_guild_battle_state.text = InGameMessageTable.GetPropertyFromLanguage("GuildBattleState.kRequestIng");
                    break;
                }
            case GuildBattleState.kStartWait://전투 시작대기
                {
                    _spGuildBattleUI.gameObject.SetActive(true);
                    _label_guild_battle_state.gameObject.SetActive(true);
                    _label_guild_battle_state.text = InGameMessageTable.GetPropertyFromLanguage("GuildBattleState.kStartWait");
                    break;
                }
            case GuildBattleState.kViewMode://끝남, 결과보기
                {
                    _spGuildBattleUI.gameObject.SetActive(false);
                    _label_guild_battle_state.gameObject.SetActive(false);
                    break;
                }
            case GuildBattleState.kEnd://종료
                {
                    _spGuildBattleUI.gameObject.SetActive(false);
                    _label_guild_battle_state.gameObject.SetActive(false);
                    break;
                }
            default:
                {
                    _spGuildBattleUI.gameObject.SetActive(false);
                    _label_guild_battle_state.gameObject.SetActive(false);
                    break;
                }
        }
        // Bit i of new_sign drives the sprite for NewSignEnum value i. For example, new_sign 5
        // (binary 101) shows the manage and support markers and hides the other five. Bits at
        // position 7 and above are never read.
        for (int i = 0; i < (int)NewSignEnum.kMax; i++)
        {
            bool isNewSign = ((_guild_info.new_sign >> i) & 1) == 1;

            if (i == (int)NewSignEnum.kManage && _sprNewSignMange != null)
            {
                if (isNewSign)
                {
                    _sprNewSignMange.gameObject.SetActive(true);
                }
                else
                {
                    _sprNewSignMange.gameObject.SetActive(false);
                }
            }
            else if (i == (int)NewSignEnum.kRank && _sprNewSignRank != null)
            {
                if (isNewSign)
                {
                    _sprNewSignRank.gameObject.SetActive(true);
                }
                else
                {
                    _sprNewSignRank.gameObject.SetActive(false);
                }
            }
            else if (i == (int)NewSignEnum.kSupport && _sprNewSignSupport != null)
            {
                if (isNewSign)
                {
                    _sprNewSignSupport.gameObject.SetActive(true);
                }
                else
                {
                    _sprNewSignSupport.gameObject.SetActive(false);
                }
            }
            else if (i == (int)NewSignEnum.kShop && _sprNewSignShop != null)
            {
                if (isNewSign)
                {
                    _sprNewSignShop.gameObject.SetActive(true);
                }
                else
                {
                    _sprNewSignShop.gameObject.SetActive(false);
                }
            }
            else if (i == (int)NewSignEnum.kMake && _sprNewSignMake != null)
            {
                if (isNewSign)
                {
                    _sprNewSignMake.gameObject.SetActive(true);
                }
                else
                {
                    _sprNewSignMake.gameObject.SetActive(false);
                }
            }
            else if (i == (int)NewSignEnum.kDungeon && _sprNewSignDungeon != null)
            {
                if (isNewSign)
                {
                    _sprNewSignDungeon.gameObject.SetActive(true);
                }
                else
                {
                    _sprNewSignDungeon.gameObject.SetActive(false);
                }
            }
            else if (i == (int)NewSignEnum.kWar && _sprNewSignWar != null)
            {
                if (isNewSign)
                {
                    _sprNewSignWar.gameObject.SetActive(true);
                }
                else
                {
                    _sprNewSignWar.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Reuses the own-guild header to show a guild picked from the guild list. The battle badge is
    /// hidden, OtherGuildID is recorded when non-empty, the manage button is turned off, and the
    /// countdown restarts with that guild's seconds. Null data leaves everything unchanged.
    /// </summary>
    public void SetOtherListToGuildInfo(GuildListSlotData data)
    {
        if (data == null)
            return;

        //연맹점령전 UI
        if (_spGuildBattleUI != null)
            _spGuildBattleUI.gameObject.SetActive(false);
        if (_label_guild_battle_state != null)
            _label_guild_battle_state.gameObject.SetActive(false);

        if (!String.IsNullOrEmpty(data.guild_id))
        {
            OtherGuildID = data.guild_id;
        }
        if (label_guild_name != null)
        {
            label_guild_name.text = data.name;
        }

        if (label_guild_score != null)
        {
            label_guild_score.text = data.score.ToString();
        }

        if (label_guild_rank != null)
        {
            label_guild_rank.text = data.rank.ToString();
        }

        if (label_guild_member_count != null)
        {
            label_guild_member_count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_guild_member_count"), data.memberCount, data.maxMemberCount);
        }

        //대관령의 권한 버튼은 off
        btn_guild_manage.gameObject.SetActive(false);

        UpdateInfo(data.cur_season_end_seconds);
    }

    /// <summary>
    /// Fills the same header from an invite entry, but leaves the battle badge and OtherGuildID as
    /// they are.
    /// </summary>
    public void SetOtherInviteToGuildInfo(GuildInviteSlot data)
    {
        if (label_guild_name != null)
        {
            label_guild_name.text = data.name;
        }

        if (label_guild_score != null)
        {
            label_guild_score.text = data.score.ToString();
        }

        if (label_guild_rank != null)
        {
            label_guild_rank.text = data.rank.ToString();
        }

        if (label_guild_member_count != null)
        {
            label_guild_member_count.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_guild_member_count"), data.memberCount, data.maxMemberCount);
        }
        
        //대관령의 권한 버튼은 off
        btn_guild_manage.gameObject.SetActive(false);

        UpdateInfo(data.cur_season_end_seconds);
    }

    /// <summary>
    /// 연맹 멤버 리스트
    /// </summary>
    public void SetGuildMemberData()
    {
        
        // A null list hides every pooled member slot. Otherwise, slots past the received count are
        // hidden, existing slots are reused by index, and new ones are cloned under the member
        // root when the pool is short. For example, a pool of 5 with 3 members hides slots 3 and
        // 4; with 7 members it reuses 5 and adds 2. The pool never shrinks.
        if(_recv_memeber_list == null)
        {
            for (int i = 0; i < _memberList.Count; i++)
            {
                _memberList[i].gameObject.SetActive(false);
            }
            return;
        }

        if (_memberList.Count > _recv_memeber_list.member_list.Length)
        {
            for (int i = _recv_memeber_list.member_list.Length; i < _memberList.Count; i++)
            {
                _memberList[i].gameObject.SetActive(false);
            }
        }

        for(int i = 0; i < _recv_memeber_list.member_list.Length; i++)
        {
            if (i < _memberList.Count)
            {
                _memberList[i].gameObject.SetActive(true);
                _memberList[i].SetData(_recv_memeber_list.member_list[i]);
            }
            else
            {
                GameObject obj = NGUITools.AddChild(obj_guild_member_list_root, obj_guild_member_list_slot);
                if (obj)
                {
                    GuildMemberUISlot slot = obj.GetComponent<GuildMemberUISlot>();
                    if(slot)
                    {
                        slot.SetData(_recv_memeber_list.member_list[i]);
                        slot.SetDraggableCamera(memberListDraggableCamera);
                        _memberList.Add(slot);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 다른 연맹 멤버 리스트
    /// </summary>
    public void SetOtherGuildMemberData()
    {

        // Same reuse scheme as SetGuildMemberData, but with its own pool under the other-member
        // root and the other-member camera, so the two lists never share slot objects.
        if (_recv_memeber_list == null)
        {
            for (int i = 0; i < _otherMemberList.Count; i++)
            {
                _otherMemberList[i].gameObject.SetActive(false);
            }
            return;
        }

        if (_otherMemberList.Count > _recv_memeber_list.member_list.Length)
        {
            for (int i = _recv_memeber_list.member_list.Length; i < _otherMemberList.Count; i++)
            {
                _otherMemberList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < _recv_memeber_list.member_list.Length; i++)
        {
            if (i < _otherMemberList.Count)
            {
                _otherMemberList[i].gameObject.SetActive(true);
                _otherMemberList[i].SetData(_recv_memeber_list.member_list[i]);
            }
            else
            {
                GameObject obj = NGUITools.AddChild(obj_guild_other_member_list_root, obj_guild_member_list_slot);
                if (obj)
                {
                    GuildMemberUISlot slot = obj.GetComponent<GuildMemberUISlot>();
                    if (slot)
                    {
                        slot.SetData(_recv_memeber_list.member_list[i]);
                        slot.SetDraggableCamera(otherMemerListDraggableCamera);
                        _otherMemberList.Add(slot);
                    }
                }
            }
        }
    }

    public void SetGuildInviteData()
    {
        // Same pooling scheme for received invites: a null list hides every invite slot, extra
        // slots are hidden, and missing ones are cloned under the invite root.
        if (_guild_invite_list == null)
        {
            for (int i = 0; i < _inviteList.Count; i++)
            {
                _inviteList[i].gameObject.SetActive(false);
            }
            return;
        }

        if(_inviteList.Count > _guild_invite_list.invite_list.Length)
        {
            for (int i = _guild_invite_list.invite_list.Length; i < _inviteList.Count; i++)
            {
                _inviteList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < _guild_invite_list.invite_list.Length; i++)
        {
            if (i < _inviteList.Count)
            {
                _inviteList[i].gameObject.SetActive(true);
                _inviteList[i].SetData(_guild_invite_list.invite_list[i]);
            }
            else
            {
                GameObject obj = NGUITools.AddChild(obj_guild_invite_list_root, obj_guild_invite_list_slot);
                if (obj)
                {
                    GuildInviteUISlot slot = obj.GetComponent<GuildInviteUISlot>();
                    if (slot)
                    {
                        slot.SetData(_guild_invite_list.invite_list[i]);
                        slot.SetDraggableCamera(inviteListDraggableCamera);
                        _inviteList.Add(slot);
                    }
                }
            }
        }
	}
	
    /// <summary>
    /// 연맹 랭킹 보러가기
    /// </summary>
    public void Send_C2S_Guild_Rank_List()
    {
        // Sends the Guild_List packet type with start_index and end_index left at their defaults,
        // unlike Send_C2S_Guild_List, which sets both.
        CPacket packet = new CPacket();
        C2S_Guild_List data = new C2S_Guild_List();
        packet.AddBsonPacket(data, PacketType.Guild_List);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Guild_Rank_List(CPacket packet)
    {
        if (packet != null)
        {
            // 실제 처리는 GuildRankingUI에서 처리
        }
    }
    
    /// <summary>
    /// Shows one guild entry in the my-request area: its name, its member count, and its rank.
    /// Ranks 1 to 3 appear as a medal sprite and higher ranks as a localized label plus the number.
    /// For example, rank 2 shows only the second-place sprite, and rank 12 hides the sprite group
    /// and prints 12. A rank of 0 or below takes the medal branch but matches no case, so the three
    /// sprites keep their earlier state.
    /// </summary>
    public void SetMyRequestData(GuildInviteSlot data)
    {
        if (label_my_request_guild_name != null)
            label_my_request_guild_name.text = data.name;
        if(label_my_request_guild_member != null)
            label_my_request_guild_member.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("label_guild_member_count"), data.memberCount, data.maxMemberCount);

		//@@ 순위표시 연맹랭킹
		if (data.rank <= 3){
			if (obj_my_request_rank_sp != null)
				obj_my_request_rank_sp.gameObject.SetActive(true);
			if (obj_my_request_rank_label != null)
				obj_my_request_rank_label.gameObject.SetActive(false);

			if (data.rank == 1)	{
				if (sp_my_request_1st != null)
					sp_my_request_1st.gameObject.SetActive(true);
				if (sp_my_request_2nd != null)
					sp_my_request_2nd.gameObject.SetActive(false);
				if (sp_my_request_3rd != null)
					sp_my_request_3rd.gameObject.SetActive(false);
			}
            else if (data.rank == 2) {
                if (sp_my_request_1st != null)
                    sp_my_request_1st.gameObject.SetActive(false);
                if (sp_my_request_2nd != null)
                    sp_my_request_2nd.gameObject.SetActive(true);
                if (sp_my_request_3rd != null)
                    sp_my_request_3rd.gameObject.SetActive(false);
            }
			else if (data.rank == 3) {
				if (sp_my_request_1st != null)
					sp_my_request_1st.gameObject.SetActive(false);
				if (sp_my_request_2nd != null)
					sp_my_request_2nd.gameObject.SetActive(false);
				if (sp_my_request_3rd != null)
					sp_my_request_3rd.gameObject.SetActive(true);
			}
		}
		else{
			if (obj_my_request_rank_sp != null)
				obj_my_request_rank_sp.gameObject.SetActive(false);
			if (obj_my_request_rank_label != null)
				obj_my_request_rank_label.gameObject.SetActive(true);

			if (static_label_my_request_rank != null)
				static_label_my_request_rank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt");

			if (label_my_request_guild_rank != null)
				label_my_request_guild_rank.text = data.rank.ToString();	
		}
    }
    
    //=================================================================
    //  나의 가입 신청 정보
    //=================================================================
    public void Send_C2S_Guild_Invite_List()
    {
        // Sent from Show when the user has no guild, and again after an invite is rejected.
        CPacket packet = new CPacket();
        C2S_Guild_Invite_List data = new C2S_Guild_Invite_List();
        packet.AddBsonPacket(data, PacketType.Guild_Invite_List);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Guild_Invite_List(CPacket packet)
    {
        if (packet != null)
        {
            // The cache is replaced and the invite slots are refilled. The table reposition below
            // runs even when the packet is null.
            _guild_invite_list = packet.GetBsonPacket<S2C_Guild_Invite_List>();

            //초대받은 리스트 설정
            SetGuildInviteData();
            
        }
        obj_guild_invite_list_root.GetComponent<UITable>().Reposition();
    }
    //=================================================================
    //  연맹 리스트 보내기
    //=================================================================
    /// <summary>
    /// 연맹 리스트 버튼
    /// </summary>
    public void OnClickListChange()
    {
        // Always goes back to the first page, ranks 1 to _listMaxCount.
        Send_C2S_Guild_List(1, _listMaxCount);
    }

    public void Send_C2S_Guild_List(int startIdx, int endIdx)
    {
        // Marks GuildListUI as waiting until Recv_S2C_Guild_List clears the flag.
        if (GuildListUI.Instance != null)
        {
            GuildListUI.Instance._isWaitList = true;
        }

        CPacket packet = new CPacket();
        C2S_Guild_List data = new C2S_Guild_List();
        // The indices go out as given, for example 1 and 200 from OnClickJoinGuild.
        data.start_index = startIdx;
        data.end_index = endIdx;
        packet.AddBsonPacket(data, PacketType.Guild_List);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Guild_List(CPacket packet)
    {
        if (packet != null)
        {
            _guild_list = packet.GetBsonPacket<S2C_Guild_List>();
            if (_guild_list != null)
            {
                ////리스트를 비활성화 한다.
                for (int i = 0; i < _listList.Count; i++)
                {
                    _listList[i].gameObject.SetActive(false);
                }

                ////받아온 데이터 만큼 셋팅 후 활성화
                for (int i = 0; i < _guild_list.guildListData.Length; i++)
                {
                    _listList[i].gameObject.SetActive(true);
                    _listList[i].SetData(_guild_list.guildListData[i]);
                }

                // The first row's rank becomes GuildListUI's current start rank. An empty reply
                // keeps the previous value.
                if (_guild_list.guildListData.Length > 0)
                {
					GuildListUI.Instance._currentStartRankIndex  = _guild_list.guildListData[0].rank;
                }
            }

            //리스트가 만들어지고 Table의 리포지션을 해준다.
            obj_guild_list_root.GetComponent<UITable>().Reposition();
        }

        // The wait flag is cleared and the list camera is reset whether or not the packet or its
        // data was usable.
        if (GuildListUI.Instance!=null) {
            GuildListUI.Instance._isWaitList = false;
            GuildListUI.Instance.ResetTopCamera();	//@@ 랭킹 업데이트 시 목록이 잘림 보정
        }
    }
    //=================================================================
    //  연맹에 가입 신청
    //=================================================================
    public void Send_C2S_Guild_Join(string guild_id)
    {
        // Joins are requested by guild id; the result codes are read in Recv_S2C_Guild_Join.
        CPacket packet = new CPacket();
        C2S_Guild_Join data = new C2S_Guild_Join();
        data.guild_id = guild_id;
        packet.AddBsonPacket(data, PacketType.Guild_Join);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Guild_Join(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Join data = packet.GetBsonPacket<S2C_Guild_Join>();
            if (data != null)
            {
                // Each listed result shows its localized message, and an unlisted value shows
                // nothing. Whenever data parsed, the top bar's back action runs afterwards.
                switch ((guild_join_result)data.result)
                {
                    case guild_join_result.kSuccess:
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_join_result.kSuccess"));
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
                }
                TopInfoUI.Instance.OnBackButtonClick();
            }
        }
    }
    //=================================================================
    //  연맹원 리스트
    //=================================================================
    public void Send_C2S_Guild_Member_List(string guild_id)
    {
        // Recorded before sending so the reply can be matched to the own guild or another guild.
        // Only the latest id is kept, so with two requests in flight both replies are judged
        // against the second id.
        send_guild_id = guild_id;
        CPacket packet = new CPacket();
        C2S_Guild_Member_List data = new C2S_Guild_Member_List();
        data.guild_id = guild_id;
        packet.AddBsonPacket(data, PacketType.Guild_Member_List);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Guild_Member_List(CPacket packet)
    {
        if (packet != null)
        {
            _recv_memeber_list = packet.GetBsonPacket<S2C_Guild_Member_List>();

            if (_recv_memeber_list != null)
            {
                // Own guild: the own pool is filled and its root shown over the other-member root.
                // mySlot is filled from the first member whose nickname equals the user's; if none
                // matches, mySlot keeps its earlier content.
                if (UserInfo.Instance.UserInfoData.guild_id == send_guild_id)
                {
                    //멤버 UI 설정
                    SetGuildMemberData();

                    obj_guild_member_list_root.gameObject.SetActive(true);
                    obj_guild_other_member_list_root.gameObject.SetActive(false);
                    if (guild_member_list_table != null)
                        guild_member_list_table.Reposition();

                    for (int i = 0; i < _recv_memeber_list.member_list.Length; i++)
                    {
                        if (_recv_memeber_list.member_list[i].nickname == UserInfo.Instance.UserInfoData.nickname && mySlot != null)
                        {
                            mySlot.gameObject.SetActive(true);
                            mySlot.SetData(_recv_memeber_list.member_list[i]);
                            break;
                        }
                    }

                }
                else
                {
                    // Other guild: the separate pool is filled, the roots are swapped and mySlot
                    // is hidden.
                    SetOtherGuildMemberData();
                    otherMemerListDraggableCamera.transform.localPosition = new Vector3(-10000, 0, 0); // 항상 처음 보여준다.
                    obj_guild_member_list_root.gameObject.SetActive(false);
                    obj_guild_other_member_list_root.gameObject.SetActive(true);

                    if (other_guild_member_list_table != null)
                        other_guild_member_list_table.Reposition();

                    if (mySlot != null)
                        mySlot.gameObject.SetActive(false);
                }
            }
        }
    }
    //=================================================================
    //  연맹 탈퇴
    //=================================================================
    public void OnClickMemberOut()
    {
        // Asks for confirmation, passing this gameObject and the name of Send_C2S_Guild_Member_Out
        // as a string. The literal must change together with that method's name.
        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AskGuildMemberOut"), gameObject, "Send_C2S_Guild_Member_Out", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
    }

    public void Send_C2S_Guild_Member_Out()
    {
        // The leave request reuses the C2S_Guild_Member_List payload, carrying only the user's
        // guild id, under the Guild_Member_Out packet type.
        CPacket packet = new CPacket();
        C2S_Guild_Member_List data = new C2S_Guild_Member_List();
        data.guild_id = UserInfo.Instance.UserInfoData.guild_id;
        packet.AddBsonPacket(data, PacketType.Guild_Member_Out);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Guild_Member_Out(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Member_Out data = packet.GetBsonPacket<S2C_Guild_Member_Out>();
            if (data != null)
            {
                // Result 0 hides the whole screen. Results 99, 1 and 3 only show messages, and any
                // other value shows nothing.
                if (data.result == 0)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_member_out_result.kSuccess"));

                    //연맹 화면 초기화
                    Hide();
                }
                else if (data.result == 99)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_member_out_result.kFail"));
                }
                else if (data.result == 1)//맹주는 연맹탈퇴가 불가합니다.
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_member_out_result.kGuildMasterNotOut"));
                }
                else if (data.result == 3)//전투 도시 파견 중 연맹 탈퇴불가.
                {
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Battle_Out_Fail"));
                }
            }
        }
    }
    //=================================================================
    //  연맹 초대 확인
    //=================================================================
    public void Send_C2S_Guild_Invite_Confirm(string guild_id, int isConfirm)
    {
        CPacket packet = new CPacket();
        C2S_Guild_Invite_Confirm data = new C2S_Guild_Invite_Confirm();
        data.guild_id = guild_id;
        data.isConfirm = isConfirm;
        // Stored before sending so the reply handler knows whether it is reporting an accept or a
        // reject.
        _isConfirm = isConfirm;
        packet.AddBsonPacket(data, PacketType.Guild_Invite_Confirm);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Guild_Invite_Confirm(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Invite_Confirm data = packet.GetBsonPacket<S2C_Guild_Invite_Confirm>();

            // On result 0, an accept requests fresh user info and a reject requests the invite
            // list again. Result 2 is acted on only after an accept, and other results show
            // nothing.
            if (data.result == 0)
            {
                if (_isConfirm == 1)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guild_Invite_Confirm.ok"));
                    UserInfo.Instance.SendUserInfo();
                }
                else if (_isConfirm == 0) //연맹 초대거절
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guild_Invite_Confirm.no"));
                    Send_C2S_Guild_Invite_List();
                }
            }
            else if (data.result == 2)
            {
                if (_isConfirm == 1)
                {
                    MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kGuildIn"));//연맹창설에 실패했습니다. 연맹에 이미 소속되어 있는지 체크해주세요
                    TopInfoUI.Instance.OnBackButtonClick();
                }
            }
        }
    }
    //=================================================================
    //  연맹원 계급 설정
    //=================================================================
    public void Send_C2S_Guild_Member_Appoint(string user_id, int grade, string nickname)
    {
        //닉네임 저장
        member_nickname = nickname;
        CPacket packet = new CPacket();
        C2S_Guild_Member_Appoint data = new C2S_Guild_Member_Appoint();
        data.guild_id = UserInfo.Instance.UserInfoData.guild_id;
        data.user_uid = user_id;
        data.grade = grade;
        packet.AddBsonPacket(data, PacketType.Guild_Member_Appoint);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Guild_Member_Appoint(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Member_Appoint data = packet.GetBsonPacket<S2C_Guild_Member_Appoint>();
            // On success, the message combines the stored nickname with GuildAppointUI's
            // _gradeName. User info and the member list are then requested again, and SetGuildInfo
            // redraws from the cached guild info, not a new reply.
            if (data.result == 0)
            {
                //OK 메시지 출력(guild_appoint_result.kSuccess)
                MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("guild_appoint_result.kSuccess"), member_nickname, GuildAppointUI.Instance._gradeName));
                UserInfo.Instance.SendUserInfo();
                Send_C2S_Guild_Member_List(UserInfo.Instance.UserInfoData.guild_id);
                SetGuildInfo();
            }
            else if (data.result == 1)
            {
                // Result 1 reuses the deportation failure text, with the result code as its format
                // argument.
                MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("guild_deportation_result.kFail"), data.result));
            }
            else if (data.result == 2)
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_appoint_result.kNoMember"));
            }

            // The appoint dialog is hidden after any result, unlisted ones included.
            if (GuildAppointUI.Instance != null)
                GuildAppointUI.Instance.Hide();
        }
    }
    //=================================================================
    //  연맹원 추방
    //=================================================================
    public void Send_C2S_Guild_Member_Deportation(string user_id, string nickname)
    {
        member_nickname = nickname;
        CPacket packet = new CPacket();
        C2S_Guild_Member_Deportation data = new C2S_Guild_Member_Deportation();
        data.guild_id = UserInfo.Instance.UserInfoData.guild_id;
        data.user_uid = user_id;
        packet.AddBsonPacket(data, PacketType.Guild_Member_Deportation);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Guild_Member_Deportation(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Member_Deportation data = packet.GetBsonPacket<S2C_Guild_Member_Deportation>();
            // Success requests both the guild info and the member list again; results 1 and 3 only
            // show messages, and other results show nothing.
            if (data.result == 0)
            {
                //OK 메시지 출력(guild_deportation_result.kSuccess)
                MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("guild_deportation_result.kSuccess"), member_nickname));
                Send_C2S_Guild_Info();
                Send_C2S_Guild_Member_List(UserInfo.Instance.UserInfoData.guild_id);
            }
            else if (data.result == 1)
            {
                MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("guild_deportation_result.kFail"), data.result));
            }
            else if (data.result == 3)//"전투 도시에 파견 중인 연맹원은 추방할 수 없습니다."
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Battle_Deportation_Fail"));
            }
        }
    }

    /// <summary>
    /// 연맹 도시 파견
    /// </summary>
    /// <param name="dispatchType"></param>
    /// <param name="dispatchHeros"></param>
    public void Send_C2S_Guild_Dispatch(int dispatchType, int[] dispatchHeros)
    {
        // Sends only when GuildMainUI holds a guild id and a login result exists; otherwise
        // GuildMakeUI gets ClientError(1). The target is the logged-in user, and town_objects_seq
        // goes out as a two-element array of zeros.
        if (GuildMainUI.Instance != null && GuildMainUI.Instance.Guild_Info != null && !string.IsNullOrEmpty(GuildMainUI.Instance.Guild_Info.guild_id)
            && ClientSocket.Instance != null && ClientSocket.Instance._loginResult != null)
        {
            CPacket packet = new CPacket();
            C2S_Guild_Dispatch data = new C2S_Guild_Dispatch();
            data.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
            data.target_userid = ClientSocket.Instance._loginResult.userID;
            data.dispatch_type = dispatchType;
            data.dispatch_hero_uid_list = dispatchHeros;
            data.town_objects_seq = new int[2];
            packet.AddBsonPacket(data, PacketType.Guild_Dispatch);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
        else
        {
            if(GuildMakeUI.Instance != null)
                GuildMakeUI.Instance.ClientError(1);
        }
    }

    /// <summary>
    /// 연맹 도시 파견 결과
    /// </summary>
    /// <param name="packet"></param>
    public void Recv_S2C_Guild_Dispatch(CPacket packet)
    {
        if (packet != null)
        {
            // The cache is replaced even when parsing yields null, in which case GuildDispatch
            // returns null.
            _guild_dispatch = packet.GetBsonPacket<S2C_Guild_Dispatch>();
            if (_guild_dispatch != null)
            {
                // Result 0 with dispatch_type 2 passes the returned hero power to GuildMakeUI;
                // type 1 and other types do nothing. Results 1 to 3 show a message and close
                // GuildMakeUI. Result 4 shows a message but keeps it open. Any other code is
                // formatted into the server-error text and closes it.
                switch (_guild_dispatch.result)
                {
                    case 0: //연맹 도시 파견 성공
                        if (_guild_dispatch.dispatch_type == 1)
                        {
                        }
                        //연맹 도시 파견 성공 (연무관 사용)
                        else if (_guild_dispatch.dispatch_type == 2)
                        {
                            if(GuildMakeUI.Instance != null)
                                GuildMakeUI.Instance.OnDispatchHero(_guild_dispatch.dispatch_hero_power);
                        }
                        break;
                    case 1:
                        string msgDispatch1 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuild");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(msgDispatch1))
                        {
                            MessageBoxUI.Instance.PushMessageBox(msgDispatch1);
                        }

                        if (GuildMakeUI.Instance != null)
                            GuildMakeUI.Instance.ErrorToClose();
                        break;
                    case 2:
                        string msgDispatch2 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(msgDispatch2))
                        {
                            MessageBoxUI.Instance.PushMessageBox(msgDispatch2);
                        }

                        if (GuildMakeUI.Instance != null)
                            GuildMakeUI.Instance.ErrorToClose();
                        break;
                    case 3:
                        string msgDispatch3 = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildPermit");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(msgDispatch3))
                        {
                            MessageBoxUI.Instance.PushMessageBox(msgDispatch3);
                        }

                        if (GuildMakeUI.Instance != null)
                            GuildMakeUI.Instance.ErrorToClose();
                        break;
                    case 4:
                        string msgDispatch4 = InGameMessageTable.GetPropertyFromLanguage("GuildDispatch_ClientError_NoHeroUID");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(msgDispatch4))
                        {
                            MessageBoxUI.Instance.PushMessageBox(msgDispatch4);
                        }
                        break;
                    default:
						string msgDispatchDefault = InGameMessageTable.GetPropertyFromLanguage("GuildMake_ServerError");
                        if (MessageBoxUI.Instance != null && !string.IsNullOrEmpty(msgDispatchDefault))
                        {
							MessageBoxUI.Instance.PushMessageBox(string.Format(msgDispatchDefault , _guild_dispatch.result));
                        }

						if (GuildMakeUI.Instance != null)
							GuildMakeUI.Instance.ErrorToClose();
					
					break;
                }
            }
            else if (GuildMakeUI.Instance != null)
            {
                // ClientError(3) marks a body that did not parse, and ClientError(2) below marks a
                // null packet. Both differ from the 1 used when the request could not be sent.
                GuildMakeUI.Instance.ClientError(3);
            }
        }
        else if (GuildMakeUI.Instance != null)
        {
            GuildMakeUI.Instance.ClientError(2);
        }
    }

    /// <summary>
    /// Toggles the clicked member's highlight and appoint box and closes those of every other slot,
    /// hidden ones included. For example, clicking A opens A, clicking A again closes it, and
    /// clicking B then opens B and closes A.
    /// </summary>
    public void OnClickMemberList(string user_id)
    {
        
        if (_memberList != null)
        {
            for (int i = 0; i < _memberList.Count; i++)
            {
                if (user_id == _memberList[i]._data.user_uid)
                {
                    if (!_memberList[i].sp_click.gameObject.activeSelf)
                    {
                        _memberList[i].sp_click.gameObject.SetActive(true);
                    }
                    else
                    {
                        _memberList[i].sp_click.gameObject.SetActive(false);
                    }
                    if (!_memberList[i].obj_appoint_box.gameObject.activeSelf)
                    {
                        _memberList[i].obj_appoint_box.gameObject.SetActive(true);
                    }
                    else
                    {
                        _memberList[i].obj_appoint_box.gameObject.SetActive(false);
                    }
                }
                else
                {
                    _memberList[i].sp_click.gameObject.SetActive(false);
                    _memberList[i].obj_appoint_box.gameObject.SetActive(false);
                }
            }
        }
        
    }

    // 연맹원 버튼
    public void OnClickGuildMemberToolTip()
    {
        // Tooltips show only while pressed: each click handler activates its tooltip and the
        // matching release handler hides it again.
        if (btn_guild_member_tooltip != null)
        {
            btn_guild_member_tooltip.gameObject.SetActive(true);
        }
    }

    public void OnReleaseGuildMemberToolTip()
    {
        if (btn_guild_member_tooltip != null)
        {
            btn_guild_member_tooltip.gameObject.SetActive(false);
        }
    }

    // 연맹 점수 버튼
    public void OnClickGuildScoreToolTip()
    {
        if (btn_guild_score_tooltip != null)
        {
            btn_guild_score_tooltip.gameObject.SetActive(true);
        }
    }

    public void OnReleaseGuildScoreToolTip()
    {
        if (btn_guild_score_tooltip != null)
        {
            btn_guild_score_tooltip.gameObject.SetActive(false);
        }
    }

    // 연맹 순위 버튼
    public void OnClickGuildRankToolTip()
    {
        if (btn_guild_rank_tooltip != null)
        {
            btn_guild_rank_tooltip.gameObject.SetActive(true);
        }
    }

    public void OnReleaseGuildRankToolTip()
    {
        if (btn_guild_rank_tooltip != null)
        {
            btn_guild_rank_tooltip.gameObject.SetActive(false);
        }
    }

    public void OnClickGuildMake()
    {
        // Same two guards as the shop button; when both pass, GuildMakeUI opens through its
        // ShowFromGuildUI entry.
        if (string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
        {
            //연맹에 가입하지 않았습니다. 연맹에 가입 후 시도해주세요.
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildMenuWarring"));
            return;
        }

        //다른 길드정보를 확인하고 있을 때 메뉴 사용 제한
        if (!String.IsNullOrEmpty(OtherInfoGuildID) &&
            !String.Equals(OtherInfoGuildID, UserInfo.Instance.UserInfoData.guild_id))
        {
            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildMenuWarring"));
            return;
        }

        if (GuildMakeUI.Instance != null)
        {
            GuildMakeUI.Instance.ShowFromGuildUI();
        }
    }
}
