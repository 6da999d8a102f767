using UnityEngine;
using System.Collections.Generic;

public class C2S_Guild_Info
{
    public string guild_id;
}

/// <summary>
/// Guild summary. If result is non-zero, the other fields may be left at their defaults.
/// </summary>
public class S2C_Guild_Info
{
    public int result;						// 0: Success,  1: 향우회없음(미가입), 2: 잘못된 정보
    public string guild_name;
    public int guild_score;						// 실시간 가산포인트
    public int guild_coin;					    // 출석할 때 마다 증가, 차비, 밥값, 뇌물 등으로 사용
    public int guild_rank;                      // 향우회 랭킹
    public int guild_member_cnt;                // 현재는 모두 가입 가능 인원
    public int guild_member_max;                // 최대가입인원
    public int guild_invite_cnt;                // 초대된 인원
    public int guild_invite_max;                // 최대초대인원
    public int my_grade;                        // 0 : 회원,  1: 간사, 2: 향우회장
    public int my_contribution;                 // 가입 후 출석 횟수
    public int cur_season_end_seconds;          // 시즌 종료 남은 시간(초)
    public int battle_state;                    // -1 : 대전 룸 생성 실패, -2 : 타운 / 채팅 서버 에러, 0 : 대기 상태, 1 : 길드 대전 중
    public int new_sign;                        // 신청 확인
    /// <summary>
    /// Starts null. The setter turns it into an empty string before comparing.
    /// </summary>
    private string _guild_id = null;            // 길드ID
    public string guild_id
    {
        get { return _guild_id; }
        set 
        { 
            // Makes Equals safe on the first set, before any id has been stored.
            if (_guild_id == null)
                _guild_id = string.Empty;
            // Only a changed id is copied to UserInfo, so setting the same id again has no side
            // effect.
            if(!_guild_id.Equals(value))
            {
                _guild_id = value;
                // The id is mirrored to the global user data only if that data exists. Otherwise
                // only this object changes.
                if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null)
                    UserInfo.Instance.UserInfoData.guild_id = value;
            }
        }
    }
    public int guildMark;
    public int guildExp;					    // 현재 경험치
	public string introduce_msg;                //소개 메시지
	public string greeding_msg;                 // 인사 메시지
	public string notice;
    public int joinType;
	/// <summary>
	/// Typed view of joinType. It casts both ways with no range check.
	/// </summary>
	public GuildManage.JoinType _JoinType
	{
		get { return (GuildManage.JoinType)joinType; }
		set { joinType = (int)value; }
	}
	public int guildPoint;					    // 가산 포인트
	/// <summary>
	/// Defaults to level 1 when the key is absent.
	/// </summary>
	public int guildLevel = 1;					    // 레벨
	public bool isAttend;						// 출석 여부
    public int yesterday_attend;                // 출석 체크 여부 해당 날은 1, 출석 못한 날은 0
    public int today_attend;                    // 출석 체크 여부 해당 날은 1, 출석 못한 날은 0
}


//*** 향우회 생성
public class C2S_Guild_Create
{
	public string 	guild_name;
	public int	 	mark_id;
}

public class S2C_Guild_Create
{
	public int		result;						// 0: Success, 11: 향우회이름 없음, 12: 향우회이름 잘못됨, 13: 향우회이름 중복.
}


//*** 향우회 목록 - 현재 가입할 수 있는 향우회 목록 불러오기
public class C2S_Guild_List
{
    /// <summary>
    /// Range of list entries to fetch. Whether end_index is included is up to the server.
    /// </summary>
    public int start_index;
    public int end_index;
}

public class S2C_Guild_List
{
    public GuildListSlotData[] guildListData;									// 향우회 정보
}
//*** 향우회 목록 - 현재 가입할 수 있는 향우회 목록 불러오기
public class C2S_Guild_Rank_List
{
    public int start_index;
    public int end_index;
}

public class S2C_Guild_Rank_List
{
    public int reset_time;
    public GuildListSlotData[] guildListData;									// 향우회 정보
}
/// <summary>
/// One guild row, shared by the list, rank and search replies.
/// </summary>
public class GuildListSlotData
{
    public string guild_id;                                                       // 길드ID
    public string name;                                                         // 길드 명
    public int maxMemberCount;                                                  // 최대 가입 인원
    public int memberCount;                                                     // 가입된 인원
    public int rank;                                                            // 길드 랭킹
	public int score;                                                           // 길드 점수
	public int isJoinus;										                // 타 길드원 가입 가능여부(0 : 카입 가능 / 1 : 가입 신청) (향우회 검색시에만 사용)

    //Guild Search에서 추가 사항
    public int limitLevel;											// 가입레벨
    public int limitArea;											// 가입지역
    public int limitPlunder;                                        // 약탈링

	public int cur_season_end_seconds;			// 시즌 종료 남은 시간(초)
	public int join_Type;

	public int guild_mark;
	public string guild_master;
	/// <summary>
	/// Same unchecked enum cast as in S2C_Guild_Info.
	/// </summary>
	public GuildManage.JoinType _JoinType
	{
		get { return (GuildManage.JoinType)join_Type; }
		set { join_Type = (int)value; }
	}

	public int guildExp;
	public string introduce_msg;
	public string greeding_msg;
    public int guildPoint;
    public GuildBuff[] guildBuff;
	/// <summary>
	/// Defaults to level 1 when the key is absent.
	/// </summary>
	public int guildLevel = 1;
}

//*** 향우회 입단 신청
public class C2S_Guild_Join
{
    public string guild_id;
}

public class S2C_Guild_Join
{
	public int		result;						// 0: Success, 11: 미가입에서만 가능,12:향우회 인원 초과,13:향우회 없음, 99: 기타 에러
    public string before_guild_name;            // 대기중인 길드 명
}

/// <summary>
/// One member row in the manage confirm and invite lists.
/// </summary>
public class GuildManageSlotData
{
	public string user_uid;
	public string nickname;
	public int hero_table_id;
	public int last_connect_time;
	public int trans_level;
	public int account_lv;
	public int hero_level;
    public int hero_enchant;
    public int hero_attribute_id;
}

//*** 가입 승인 이력
public class C2S_Guild_Manage_Confirm_List
{
    public string guild_id;
}

public class S2C_Guild_Manage_Confirm_List
{
	public int		result;						// 0: Success,  1: 향우회없음(미가입), 2: 잘못된 정보
	public GuildManageSlotData[] confirm_list;
}

//*** 승인/거절
public class C2S_Guild_Manage_Confirm_User
{
    public string guild_id;
	public string user_uid;
	public bool confirm;
}

public class S2C_Guild_Manage_Confirm_User
{
	public int		result;						// 0: Success,  1: 향우회없음(미가입), 2: 향우회 최대인원 초과 3.권한없음
    public int guild_member_cnt;                // 길드 멤버 수
}

//*** 초대 대기 이력

public class C2S_Guild_Manage_Invite_List
{
    public string guild_id;
}

public class S2C_Guild_Manage_Invite_List
{
	public int		result;						// 0: Success,  1: 향우회없음(미가입), 2: 잘못된 정보
	public GuildManageSlotData[] invite_list;
    public int guild_member_cnt;                // 길드 멤버 수
    public int guild_invite_cnt;                // 초대중인 인원
}

//*** 초대

public class C2S_Guild_Manage_Invite_User
{
    public string guild_id;
	public string nickname;
}

public class S2C_Guild_Manage_Invite_User
{
	public int		result;						// 0: Success,  1: 향우회없음(미가입), 2: 조건에 맞지 않음, 3: 타 향우회에 가입중
}

//*** 초대 취소

public class C2S_Guild_Manage_Invite_Cancel
{
    public string guild_id;
	public string user_uid;
}
	
public class S2C_Guild_Manage_Invite_Cancel
{
	public int		result;						// 0: Success,  1: 향우회없음(미가입), 2: 초대자취소
}

//*** 가입 조건 읽기

public class C2S_Guild_Manage_Condition_Get
{
    public string guild_id;
}

public class S2C_Guild_Manage_Condition_Get
{
	public int		result;						// 0: Success,  1: 향우회없음(미가입), 2: 잘못된 정보, 3: 치명적인 에러
	public int public_join;                     // 공개 여부
	public int restrict_account_level;          // 레벨 제한
	public int restrict_adv_mode;               // 모험지역
	public int restrict_plunder_grade;          // 약탈링
    public int guild_member_cnt;                // 길드 멤버 수
}

//*** 가입 조건 설정

public class C2S_Guild_Manage_Condition_Set
{
	public int join_type;
    public string guild_id;
    public int public_join;
	public int restrict_account_level;
	public int restrict_adv_mode;
	public int restrict_plunder_grade;
}

public class S2C_Guild_Manage_Condition_Set
{
	public int		result;						// 0: Success,  1: 향우회없음(미가입), 2: 잘못된 정보, 3:권한 없음
}

//*** 알림 읽기

public class C2S_Guild_Manage_Notify_Get
{
    public string guild_id;
}

public class S2C_Guild_Manage_Notify_Get
{
	public int		result;							// 0: Success,  1: 향우회없음(미가입)
	public string	notify_chat;
	public long		push_remain_time;
    public int guild_member_cnt;                    // 길드 멤버 수
}

//*** 알림 설정

public class C2S_Guild_Manage_Notify_Chat
{
    public string guild_id;
	public string notify_chat;
}

public class S2C_Guild_Manage_Notify_Chat
{
	public int		result;							// 0: Success,  1: 향우회없음(미가입), 2: 잘못된 정보, 3:권한 없음
}

//*** 푸시 보내기 요청

public class C2S_Guild_Manage_Notify_Push
{
    public string guild_id;
	public string notify_push;
}

public class S2C_Guild_Manage_Notify_Push
{
	public int		result;						// 0: Success,  1: 향우회없음(미가입), 2: 잘못된 정보, 3:권한 없음
	public long		push_remain_time;
}

//*** 향우회 해체 하기
public class C2S_Guild_Manage_Dismiss
{
    public string guild_id;
}

public class S2C_Guild_Manage_Dismiss
{
	public int		result;						// 0: Success,  1: 향우회없음(미가입), 2: 향우회 인원이 1명 이상임.
}

//*** 향우회 검색
public class C2S_Guild_Search
{
    public string guild_name;
}

public class S2C_Guild_Search
{
	public int		result;					// 0: Success, 1: 가입된 유저, 2: 향우회 없음 3: 잘못된 정보
    public GuildListSlotData guildListData;			// 향우회 정보
}

//*** 미가입 상태에 내가 초대된 향우회 or 가입신청한 목록 (2개의 리스트는 배타적이다. 
//*** 가입신청 한 목록이 있으면 초대된 목록은 내려오지 않음)
public class C2S_Guild_My_List
{

}

// 리스트 스틀롯 **** invite_list OR request_list  둘중 하나 무조건 존재
public class S2C_Guild_My_List
{
    public int		result;						// 0: Success, 1: 가입된 유저, 2: 잘못된 정보, 3: 내가 초대된 향우회 없음, 4: 가입신청 리스트 없음
    public GuildInviteSlot[] request_list;		// 가입신청 목록
}

public class C2S_Guild_Invite_List
{
}
public class S2C_Guild_Invite_List
{
    public int		result;						// 0: Success, 1: 가입된 유저, 2: 잘못된 정보, 3: 내가 초대된 향우회 없음, 4: 가입신청 리스트 없음
	public GuildInviteSlot[] invite_list;       // 초대된 목록
}

// 향우회 기본 정보
public class GuildInviteSlot
{
	public string guild_id;										// 길드ID
	public int rank;								// 향우회 랭킹
	public string name;						// 향우회 명
	public int maxMemberCount;					// 최대 인원
	public int memberCount;						// 길드원 수
	public int score;						// 향우회 포인트
	public int cur_season_end_seconds;		    // 시즌 종료 남은 시간(초)
	public int guild_mark;						// 라벨
	public string guild_master;
	public int guildExp;				// 경험치
	public string introduce_msg;				// 소개글
	public string greeding_msg;				// 인사 메시지
	public int guildLevel = 1;					// 레벨
}

// 가입 신청 취소 or 초대 승낙/거절
public class C2S_Guild_Invite_Confirm
{
    public int isConfirm; // 0: 거절 , 1: 승낙
    public string guild_id;
}
public class S2C_Guild_Invite_Confirm
{
    public int result; // 향우회없음(미가입), 2: 잘못된 정보, 3: 가입요청 없음, 4: 초대없음, 5: 향우회 인원초과, 6: 향우회 없음
}

public class C2S_Guild_My_Confirm
{
    public string guild_id;
}
public class S2C_Guild_My_Confirm
{
    public int result; // 향우회없음(미가입), 2: 잘못된 정보, 3: 가입요청 없음, 4: 초대없음, 5: 향우회 인원초과, 6: 향우회 없음
}

//*** 향우회 멤버 목록 요청
public class C2S_Guild_Member_List
{
    public string guild_id;
}

public class S2C_Guild_Member_List
{
    public GuildMemberInfo[] member_list;										// 향우회 정보
}

/// <summary>
/// Member row, including equipment for the detail view.
/// </summary>
public class GuildMemberInfo
{
	public string user_uid;
	public string nickname;
	public int hero_table_id;
	public int position_grade;
	public int account_level;
	public int contribution_rank;
	public int contribution_point;
	public int guild_coin;
	public int last_connect_time;
	public int battle_join_state;
	public int enchant;
    /// <summary>
    /// hero_lv defaults to 1 when missing.
    /// </summary>
    public int hero_lv = 1;
    
    // 돋보기 보기 위한 장비정보 추가
    public EquipInfo weaponData;
    public EquipInfo helmatData;
    public EquipInfo armorData;
    public EquipInfo shoseData;
    public EquipInfo necklaceData;
    public EquipInfo ringData;
    
    public int constellation_id;
    public int hero_attribute_id;
    
    public bool isAttend;
    
}
public class C2S_Guild_Member_out
{
    public string guild_id;
}

public class S2C_Guild_Member_Out
{
    public int result;
}

public class C2S_Guild_Member_Appoint
{
    public string guild_id;
	public string user_uid;
	public int 		grade;							// 변경할 등급
}

public class S2C_Guild_Member_Appoint
{
    public int result;							// 0: Success,  1: 향우회없음(미가입), 2: 향우회간사초과, 3: 향우회자가양도 4.유저 자가 파견해고
}

public class C2S_Guild_Member_Deportation
{
    public string guild_id;
	public string 	user_uid;							// 추방 유저
}

public class S2C_Guild_Member_Deportation
{
    public int result;							// 0: Success,  1: 향우회없음(미가입), 2: 자기추방, 3: 권한없음
}

public class S2C_Guild_Notice_Reward
{
	public int reward_type;
	public int count;
}

//*** 길드 파견 (파견 or 해체)
public class C2S_Guild_Dispatch
{
    public string guild_id;
	public string target_userid;
	public int[] dispatch_hero_uid_list;
	public int[] town_objects_seq;
	public int dispatch_type;
}
public class S2C_Guild_Dispatch
{
    public int result;
	public int 		dispatch_type;	
	public int dispatch_hero_power;
}

//*** 길드 생산 정보 조회 파견중PT, 생산 대기시간 등
public class C2S_Guild_Make_Get
{
    public string guild_id;
}

public class S2C_Guild_Make_Get
{
	/// <summary>
	/// A special item and the name of the member who holds first refusal on it.
	/// </summary>
	public class SpecialItemData
	{
		public string first_refusal_name;
		public int table_type;
		public int item_id;
		public int count;
	}

	public int result;
	public int 	state;
	private int[] _dispatch_hero_uids;
	/// <summary>
	/// The stored array always has exactly two entries, whatever the server sends.
	/// </summary>
	public int[] dispatch_hero_uids
	{
		get { return _dispatch_hero_uids; }
		set
		{
			// Null or empty input gives [0, 0].
			if (value == null || value.Length == 0)
			{
				_dispatch_hero_uids = new int[2];
			}
			else
			{
				_dispatch_hero_uids = new int[2];
				// Copies at most two entries and pads with 0. For example, [5, 9, 12] becomes [5,
				// 9] and [7] becomes [7, 0].
				for (int i = 0; i < 2 && i < value.Length; ++i)
				{
					_dispatch_hero_uids[i] = value[i];
				}
			}
		}
	}
	public int contribute_score;
	public int dispatch_hero_power;
	public int guild_dispatch_hero_cnt;
	public int guild_productive_score;
    public int guild_productive_score_each;
	public long require_time;
	public SpecialItemData[] special_items;
	public int get_product_cnt;

	public int get_special_item_id;
	public int get_special_item_cnt;
}

//*** 길드 생산 생산시작
public class C2S_Guild_Make_Start
{
    public string guild_id;
	public int 		state;							// 0:대기중, 1:생산시작
}

public class S2C_Guild_Make_Start
{
    public int result;							// 0: Success,  1: 향우회없음(미가입), 3:권한없음, 4:상태잘못됨, 5: 재료부족, 6:PT부족, 7:용병부족
}

//*** 길드 생산 획득 Reward
public class C2S_Guild_Make_Reward
{
    public string guild_id;
	public string transfer_user_uid;						// (우선권이 다른 사람에게 이전될 경우 해당 유저의 user_uid)
}

public class S2C_Guild_Make_Reward
{
    public int result;							// 0: Success,  1: 향우회없음(미가입), 3:권한없음, 4:상태잘못됨, 5: 재료부족, 6:PT부족, 7:용병부족
}

//*** 길드 파견 리스트 읽기 - 파견유저ID, 생산물, 파견케릭명, 파견케릭레벨, 파견케릭트랜지션, 파견 확인시간, 파견중이면 파견중 표시
public class C2S_Guild_Make_List
{
    public string guild_id;
}

public class S2C_Guild_Make_List
{
    public int result;							// 0: Success,  1: 향우회없음(미가입), 3:권한없음, 4:상태잘못됨, 5: 재료부족, 6:PT부족, 7:용병부족
    public GuildMakeListSlotData[] guild_make_list;
}

/// <summary>
/// One row of the production dispatch list.
/// </summary>
public class GuildMakeListSlotData
{
	public class HeroData
	{
		public int hero_table_id;
		public int trans_level;

	}
	public HeroData main_hero_data;
	public HeroData[] dispatch_hero_datas;
	public string user_uid;
	public string nickname;
	public int last_connect_time;
	public int contribute_score;		// 리스트에서 상위로 올라가는 스코어
	public int member_grade;			// 일반:0 간부:1 향우회장:2

	/// <summary>
	/// Maps the grade to an icon name: 2 gives the _04 icon, 1 gives _03, and any other value,
	/// including unknown ones, gives _01.
	/// </summary>
	public string GetMemberGradeIcon()
	{
		if (member_grade == 2)
		{
			return "Guild_CrewGrade_04";
		}
		if (member_grade == 1)
		{
			return "Guild_CrewGrade_03";
		}
		return "Guild_CrewGrade_01";
	}
}

//*** 길드 생산 파견 읽기 - 내가 파견한 유저 ID 중 2명 리턴
public class C2S_Guild_Make_Dispatch_Get
{
    public string guild_id;
}

/// <summary>
/// Two fixed fields, one for each of the two heroes returned.
/// </summary>
public class S2C_Guild_Make_Dispatch_Get
{
    public int result;							// 0: Success,  1: 향우회없음(미가입)
    public int dispatch_hero_uid_01;
    public int dispatch_hero_uid_02;
}

//////////////////////////////////////////////////////////////////////////
// 상점 진열품
public class C2S_Guild_Shop_Info
{
    public string guild_id;
}
/// <summary>
/// appear_order maps an int key to an int order for the shop.
/// </summary>
public class S2C_Guild_Shop_Info
{
    public Dictionary<int,int> appear_order;
	public int atk_exp;
	public int def_exp;
	public int con_exp;
}

// 상점 진열품 + Ex
public class ItemProduct
{
	public int table_type;
	public int table_id;
	public int count;
}
//////////////////////////////////////////////////////////////////////////
public class C2S_Guild_Support_Info
{
    public string guild_id;
}
public class S2C_Guild_Support_Info
{ 
	/// <summary>
	/// One dispatched hero. items maps an int key to a count.
	/// </summary>
	public class Dispatch_Hero
	{
		public int hero_uid;
		public int hero_tid;
		public int enchant;
		public int level;
		public int trans;
		public int item_cnt;
		public Dictionary<int,int> items;
		public long dispatch_time;
		public string dispatch_member_uid;
		public string dispatch_member_name;
		public bool isMyHero;
		public bool isSupportMine;
	}

	public class Support_Member 
	{
		public string member_uid;
		public string member_name;
		public int member_hero_tid;
		public int member_hero_trans;
		public int dispatch_building;
		public int dispatch_cnt;
		public Dispatch_Hero[] heroes;
	}

    public int result;
	/// <summary>
	/// Keyed by member uid string.
	/// </summary>
	public Dictionary<string, Support_Member> member_list;
	public long msg_request_time;
}
//////////////////////////////////////////////////////////////////////////
public class C2S_Guild_Support_Request
{
    public string guild_id;
}
public class S2C_Guild_Support_Request
{ 
    public int result;
	public long msg_request_time;
}

//////////////////////////////////////////////////////////////////////////
public class C2S_Guild_Support_Building
{
    public string guild_id;
	public int dispatch_building;
}
public class S2C_Guild_Support_Building
{ 
    public int result;
}
//////////////////////////////////////////////////////////////////////////
public class C2S_Guild_Support_Dispatch
{
    public string guild_id;
	/// <summary>
	/// Each entry pairs a target user with one hero uid. is_remove switches the request to removal.
	/// </summary>
	public DispatchData[] dispatch_building;
	public bool is_remove;

	public class DispatchData
	{
		public string target_userid;
		public int dispatch_hero_uid;
	}
}
public class S2C_Guild_Support_Dispatch
{ 
	public int result;
}

//////////////////////////////////////////////////////////////////////////
public class S2C_Guild_Support_Sync
{ 
}
//////////////////////////////////////////////////////////////////////////
public class C2S_Guild_Battle_Town_Info
{
	public string guild_id;
}
/// <summary>
/// Star and battle counts for both sides of a guild battle.
/// </summary>
public class S2C_Guild_Battle_Town_Info
{ 
	public int battle_state;
	public string enemy_guild_id;
	public int my_guild_star_count;
	public int enemy_guild_star_count;
	public int my_guild_battle_count;
	public int enemy_guild_battle_count;
	public int my_battle_count;
	public int my_star_count;
	public string my_guild_name;
	public string enemy_guild_name;
	public int fight_limit_time;
}
//////////////////////////////////////////////////////////////////////////
public class C2S_Guild_Battle_Town_Request
{
	public string guild_id;
}
public class S2C_Guild_Battle_Town_Request
{ 
	public int result;
}
//////////////////////////////////////////////////////////////////////////
public class C2S_Guild_Battle_Town_Member_List
{
	public string guild_id;
}
public class S2C_Guild_Battle_Town_Member_List
{ 
	public Guild_Member_List_Slot[] guild_member_list_slot;
}

//////////////////////////////////////////////////////////////////////////
public class Guild_Member_List_Slot
{
	public string user_uid;
	public string nickname;
	public int rep_chr_table_id;
	public int last_connect_time;
	public int trans_level;
	public int guild_myGrade;
	public int my_attack_count; // 공격 횟수
	public int my_star_count; // 별 개수
}
