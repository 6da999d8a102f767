using UnityEngine;
using System;

// ============================= caht ==========================================

public class C2S_Guild_Battle_Town_Deploy_List
{
    public string guild_id;    
}

public class S2C_Guild_Battle_Town_Deploy_List
{
    /// <summary>
    /// Holds one entry per deployed member.
    /// </summary>
    public Guild_Deploy_List_Slot[] guild_map_list_slot; /// void 타입	배치 정보
}

public class Guild_Deploy_List_Slot
{
    public int index; /// int	배치 인덱스
    public string user_uid; /// string	유저 uid
    public string guild_id; /// string	길드 id
    public string nickname; /// string	이름
    public int star_count;  /// int	별 갯수
    public int hero_night_level; /// int	대표 영웅 레벨
}

/// <summary>
/// kGuildBattle,		// 목표 길드 정보
/// </summary>
/// |------|--------|--------------------|-----------------|--------------------|
/// | nick | level	| power	| rank		| basetype
/// |------|-------|--------|-----------------|---------------------======|
/// | void | void | void	| enemy_guild_id	| defence_lose_count	|
public class C2S_Guild_Battle_Town_Target_Info
{

}

public class S2C_Guild_Battle_Town_Target_Info
{

}

/// <summary>
/// kGuildBattle,		// 전투시작 요청
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | result | target_user_id	| void	| void	| guild_battle_uid
public class C2S_Guild_Battle_Town_Start
{
    public string user_id;
    public string guild_id;
}

public class S2C_Guild_Battle_Town_Start
{
    public int result;
    public int guild_battle_start_result;
    public string uid;
    public string nickname;
    public int town_table_id;
    public int defence_win_count;
    public int defence_lose_count;
    public int defence_total_count;
    public int star_count;
    public Guild_Battle_Support_Hero[] support_hero;
    /// <summary>
    /// Backing array for town_objects. Assigning it here does not recompute castleLevel.
    /// </summary>
    public TownObjectInfo[] _town_objects;
    /// <summary>
    /// Derived from town_objects and not set anywhere else in this class. With a castle of Grade 3
    /// in the list it becomes 3.
    /// </summary>
    public int castleLevel;

    /// <summary>
    /// Assigning this property also sets castleLevel to the Grade of the first object whose
    /// TownObjectType is kCastle. The value must not be null, because Length is read without a
    /// check. If no castle is present, castleLevel keeps its previous value, which is 0 on a new
    /// instance. Writing the public _town_objects field directly skips this step and leaves
    /// castleLevel unchanged.
    /// </summary>
    public TownObjectInfo[] town_objects
    {
        get
        {
            return _town_objects;
        }
        set
        {
            _town_objects = value;
            for (int i = 0; i < _town_objects.Length; i++)
            {                
                // Only the first castle found counts; the break ignores any later castle entries.
                if (_town_objects[i].tableData.TownObjectType == TownObjectTypeEnum.kCastle)
                {
                    castleLevel = _town_objects[i].tableData.Grade;
                    break;
                }
            }
        }
    }
}

public class Guild_Battle_Support_Hero
{
    public int hero_tid;
    public int enchant;
    public int level;
    public int trans;
}

/// <summary>
/// S2C_Guild_Battle_Town_Play_End	길드 타운 결과 완료
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | return_list    |	void	| void	| destroy_object_info	| void
public class C2S_Guild_Battle_Town_End
{
    public DestroyTownObjectInfo[] destroy_object_info;
    public string guild_id;
    /// <summary>
    /// Needed to leave the battle room when no room exists, on both success and failure.
    /// </summary>
    public string target_user_id; // 전투방 없을때 전투 성공, 실패 해서 방나갈때 필요.
    public string target_guild_id; // 전투방 없을때 전투 성공, 실패 해서 방나갈때 필요.
}

public class S2C_Guild_Battle_Town_End
{
    public int result;
    public int battle_result;
    // 길드 타운 전투 방
    public DestroyTownObjectInfo[] destroy_object_info;
    /// <summary>
    /// Maps an item table id to its count, for example {1001: 3} means three of item 1001.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> event_bonus_materiels; // 이벤트에서 얻은 재료, key: 아이템 테이블 id , value:개수
    public int eventGartherItemCount; // 이벤트 기간동안 획득한 아이템
    public int soulstone_count; // 소울스톤으로 얻은 재료의 개수
}

// 타운 쿨타임 때문에 결과 받기 전에 방 종료.
public class C2S_Guild_Battle_Town_PlayStart
{
    public int[] portion_uids;
    public bool is_auto_skill;  // 자동스킬
}

public class S2C_Guild_Battle_Town_PlayStart
{
    public int result;
    /// <summary>
    /// Holds per-item event gather counts keyed by item table id, in the same way as
    /// event_bonus_materiels.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> eventGartherItemCountList;
}

public class C2S_Guild_Battle_Town_Matching
{

}

public class S2C_Guild_Battle_Town_Matching
{
    public int result;
    public string enemy_guild_id; // 적 길드 id
}

public class C2S_Guild_Battle_Town_SomeoneHero
{
    public string uid;
    public string my_guild_id;
}

public class S2C_Guild_Battle_Town_SomeoneHero
{
    public int result;
    public Guild_Battle_Town_SomeoneHero_Info[] someone_hero_list;
    public Guild_Battle_Town_HeroInfo[] ally_hero_list;
}

/// <summary>
/// S2C_Guild_Battle_Town_SomeoneTeam		PvP 전투 유저정보
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | nick	| level	| power	| rank		| basetype
/// |--------|---------|--------|--------|------------------------|
/// | tableID| atk	| def	| hp		| void
public class Guild_Battle_Town_SomeoneHero_Info
{
    public int town_object_type;
    public Guild_Battle_Town_HeroInfo[] heroes;
}

public class Guild_Battle_Town_HeroInfo
{
    public int hero_table_id; // 영웅 id
    public int hero_costume_table_id; // 의상 table_id
    public int hero_level; // 영웅 레벨
    public int hero_trans_level; // 영웅 환생단계
    public int hero_enchant; // 영웅 강화수치

    public int hero_weapon_table_id; // 장비 무기 
    public int hero_weapon_enchant; // 장비 무기강화
    public int hero_armor_table_id; // 장비 방어구
    public int hero_armor_enchant; // 장비 방어구강화
    public int hero_accessory_table_id; // 장비 악세서리
    public int hero_accessory_enchant; // 장비 악세서리 강화

    public int hero_attribute_item_table_id; // 특성 아이템 table_ld
    /// <summary>
    /// The key is a shortcut slot and the value is a skill table id, so {0: 501} puts skill 501 in
    /// slot 0.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> skill_list; // 스킬 (단축슬롯) key: 단축슬롯 , value: 스킬 테이블 id
    public GuildBuff[] guildBuff; //길드버프 리스트
}

/// <summary>
/// S2C_Guild_Battle_Town_Reward	길드 싸움 보상
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | return_list    |	void	| void	| void	| void
public class C2S_Guild_Battle_Town_Reward
{
    // 유저 id 없음 , 보상하고나서 guild_battle_result, guild_battle_result_check false
    public string guild_id;
}

public class S2C_Guild_Battle_Town_Reward
{
    public int result;

    public int result_state;
    // 승패 정보
    public int win_count;       // 성공 횟수 
    public int lose_count;      // 실패 횟수
    public int win_percent;     // 성공 비율 
    public string guild_name;   // 적 길드 이름
    public string guild_id;     // 적 길드 id
    public int guild_coin;      // 획득한 길드 코인
    public int guild_point;     // 획득한 길드 포인트
    public int battle_result;
    // 무승부	좌표 그리고 해당숫자 ++ 한다.	draw_percent	Int	추가됨(최종 무승부 보상된 비율 값)
    // 무승부	좌표 그리고 해당숫자 ++ 한다.	draw_count	Int	추가됨(최종 무승부 보상된 카운트 값)
    public int draw_percent;
    public int draw_count;
}

public class C2S_Guild_Battle_Info_Change_Notice // 길드전 신청, 참여취소
{

}

public class S2C_Guild_Battle_Info_Change_Notice // 길드전 참여취소.
{

}

public class C2S_Guild_Master_Appoint
{
    public string user_id;
}

public class S2C_Guild_Master_Appoint
{
    public int result;
}

public class C2S_Guild_Manage_Notify_Message // 길드 소개, 가입인사, 공지사항
{
    public string guild_id;
    public string introduce; // 길드 소개
    public string greeting; // 가입인사
    public string notice; // 공지사항
}

public class S2C_Guild_Manage_Notify_Message
{
    public int result;
}

// ================================== ================================== ==================================
// ================================== ================================== ==================================
// ================================== 길드 상점 ================================== ==================================
// ================================== ================================== ==================================
// ================================== ================================== ==================================
public class C2S_Guild_Shop_List
{
    public string guild_id;
}

public class S2C_Guild_Shop_List
{
    public int result;
    public int refresh_time; //새로고침 까지의 시간
    public Guild_Shop_List_Slot[] slot_list;
}

public class Guild_Shop_List_Slot
{
    public int seq;
    public int table_id;
    public int type;
    public int coin;
    public int count; //남은 갯수
    /// <summary>
    /// The flag reads the opposite way from a usual boolean. 0 means already purchased, and 1 means
    /// it can still be bought.
    /// </summary>
    public int isPurchase; //0완료 1구매가능

    /// <summary>
    /// Holds option data for the slot. When the item has no options, the server sends a void
    /// placeholder, as the note below the class says.
    /// </summary>
    public Guild_Shop_Result_Entry opt;
}
//void 타입	none	opt : 아이템 옵션 정보가 없으면 void를 세팅으로 넣어준다.

public class Guild_Shop_Result_Entry
{
    public int attribute_id;
    public int main_opt;
    public int main_value;
    public int prefix_opt;
    public int rare;
    public int first_rare;
    public int sub_opt1;
    public int sub_value1;
    public int sub_opt2;
    public int sub_value2;
    public int sub_opt3;
    public int sub_value3;
    public int sub_opt4;
    public int sub_value4;
}

public class C2S_Guild_Shop_Refresh
{
    public string guild_id;
}

public class S2C_Guild_Shop_Refresh
{
    public int result;
}

public class C2S_Guild_Shop_Purchase
{
    public string guild_id;
    public int seq; //슬롯 번호
    /// <summary>
    /// The server accepts only 1 here, so one purchase is always a single unit.
    /// </summary>
    public int purhcase_state; // 구입 수량, 1만 허용
    /// <summary>
    /// Selects the currency: 0 for guild coins, 1 for normal coins, 2 for gems.
    /// </summary>
    public int money_state; //0길드코인 1일반코인 2젬
}

public class S2C_Guild_Shop_Purchase
{
    public int result;
    public int purhcase_state;//1
    public ItemProduct[] buy_Items;
}
// ================================== ================================== ==================================
// ================================== ================================== ==================================
// ================================== 길드 보상 ================================== ==================================
// ================================== ================================== ==================================
// ================================== ================================== ==================================

public class C2S_Guild_Rank_Reward
{
    public string guild_id;                  // 길드 id
}

public class S2C_Guild_Rank_Reward
{
    public int result;                       // 결과	
}


///////////////////////  길드출석

/// <summary>
/// C2S_Guild_Attend	길드 출석체크
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | guild_id    |	void	| void	| void	| void
public class C2S_Guild_Attend
{
    public string guild_id;                  // 길드 id
}

/// <summary>
/// S2C_Guild_Attend	답변
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | result    |	void	| void	| guild_attend_list	| void
public class S2C_Guild_Attend
{
    public int result;                       // 결과	
}

// 길드 스킬 정보
public class C2S_Guild_Skill
{
    public string guild_id;                  // 길드 id
}

/// <summary>
/// S2C_Guild_Skill	필요재료
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | void    |	void	| void	| void	| guildBuff[]
public class S2C_Guild_Skill
{
    public GuildBuff[] guildBuff;             // 길드버프 리스트
}
///////////////////////  길드스킬

public class C2S_Guild_Skill_Up
{
    public string guild_id;                  // 길드 id
    public int skill_id;
}

public class S2C_Guild_Skill_Up
{
    public int result;
}


//===============================================================
// 팀 설정
public class C2S_Hero_Team
{
    public int team;
    public int[][] party;
}
public class S2C_Hero_Team
{
    public int team;
    private int[][] _party;
    /// <summary>
    /// The setter ignores a null or empty array. It also ignores any value while HeroInven.Instance
    /// or its InfoLists is null. In those cases the getter keeps returning the earlier array, or
    /// null.
    /// </summary>
    public int[][] party
    {
        get
        {
            return _party;
        }
        set
        {
            if (value != null)
            {
                if (value.Length > 0)
                {
                    if (HeroInven.Instance != null)
                    {
                        if (HeroInven.Instance.InfoLists != null)
                        {
                            // The backing field and HeroInvenData.party are assigned together so
                            // both hold the same array reference. Changing an inner row through
                            // either one is visible through the other.
                            _party = value;
                            HeroInven.Instance.HeroInvenData.party = value;
                        }
                    }
                }
            }
        }
    }
}

//===============================================================
public class C2S_Hero_Town_Object_Team
{
    public int[][] party;
}
public class S2C_Hero_Town_Object_Team
{
    public int result;
    private int[][] _party;
    public int[][] party
    {
        get
        {
            return _party;  
        }
        set
        {
            _party = value;
        }
    }
}

//===============================================================
public class C2S_WorldBossRaid_Team
{
    public int[][] teamMember;
}
public class S2C_WorldBossRaid_Team
{
    public int result;
}

//===============================================================
public class C2S_Pvp_Team_Member_Change
{
    public int[] teamMember;
}
public class S2C_Pvp_Team_Member_Change
{
    public int result;
}

//=============================================================== 
public class C2S_Challenge_Team
{
    public int[] teamMember;
}
public class S2C_Challenge_Team
{
    /// <summary>
    /// 0 means success. The nonzero codes listed below mean the team could not be changed.
    /// </summary>
    public int result;   // kSuccess                = 0,
    // kAlreadyMatched        = 26000,	// 매칭돼서 진행중인 대전이 있음
    // kCantChangeTeamDramaticCancel = 27000,	// 드라마틱 강제 취소에 대한 결과로 팀 변경불가
    // kCantChangeTeamUserCancel	= 27010,	// 사용자 취소에 대한 결과로 팀 변경불가
}

////////////////////////// 영웅 강화

/// <summary>
/// C2S_Hero_Enchant	재료 아이템 사용하여 분해 야완료	
/// </summary>
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | level	    | exp	        | premium	| gold	  | basetype                   |
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | void      | void	        | void	    | void	  | material_uids
public class C2S_Hero_Enchant
{
    public int base_uid; // 강화 대상
    public int[] material_uids; // 재료 대상
}

/// <summary>
/// S2C_Hero_Enchant	재료 아이템 사용하여 강화완료	
/// </summary>
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | level	    | exp	        | premium	| gold	  | basetype                   |
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | void      | void	        | void	    | void	  | remove_material_uids
public class S2C_Hero_Enchant
{
    public int result;

    public int base_uid; // 제작완료 영웅 uid
    public int[] remove_material_uids; // 삭제재료 uid

    /// <summary>
    /// Maps a skill id to its enchant level after the hero enchant.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> skill_enchant_list; // 스킬 강화
    /// <summary>
    /// Starts as a new SecureInt so the getters return a converted value even if the setter never
    /// runs.
    /// </summary>
    private SecureInt _enchant = new SecureInt();
    private SecureInt _enchant_exp = new SecureInt();
    
    /// <summary>
    /// The value is held in a SecureInt instead of a plain int field, and it converts implicitly in
    /// both directions. Callers still read and write an ordinary int.
    /// </summary>
    public int enchant
    {
        get 
        { 
            return _enchant;
        }
        set 
        { 
            _enchant = value;
        }
    }

    public int enchant_exp
    {
        get 
        { 
            return _enchant_exp;
        }
        set 
        { 
            _enchant_exp = value; 
        }
    }
}


/////////////////////////// 영웅 제작

/// <summary>
/// C2S_Hero_Make	재료 영웅을 사용하여 제작 시작노드	
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | void     | void	| void	| void	| material_uids

//패킷명	C2S_Hero_Mix	재료 영웅을 사용하여 제작 시작	
//|---------|--------|---------|------------------------|-----------------|
//| level	| exp	| premium	| gold	               | basetype        |
//|---------|--------|---------|-----------------------|-----------------|
//| void     | void	| void	| void	               | uidBase         |
//| void     | void	| void	| void	               | uidMaterial     |
public class C2S_Hero_Mix
{
    public int uidBase; // 제작 대상
    public int uidMaterial; // 재료 대상
    public bool isTutorial;
}

//패킷명	S2C_Hero_Mix	재료 영웅으로 제작 시작 준비완료	
//|---------|--------|---------|-------------------------|-----------------|
//| level	| exp	| hero_uid	| material_uid  	            | basetype        |
//|---------|--------|---------|------------|-------------|-----------------|
//| void     | void	| void	| hero가 완성된 영웅정보       int        | void            |
public class S2C_Hero_Mix
{
    public int result; //kSuccess = 0, // 성공
    public HeroInfo hero;
}

/// <summary>
/// C2S_Hero_Mix_Ok	제작 결정	
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | void     | void	| void	| void	| hero_uid
public class C2S_Hero_Mix_Ok
{
    /// <summary>
    /// Carries the uid of the hero chosen to keep.
    /// </summary>
    public int uid; //kSuccess = 0, 성공
}

/// <summary>
/// C2S_Hero_Mix_Continue	계속 이어서 제작	
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | void     | void	| void	| void	| uid_first
public class C2S_Hero_Mix_Continue
{
    public int uid_first;	// 제작에 사용할 영웅 1 
}

/// <summary>
/// S2C_Hero_Mix_Continue	재료 영웅으로 제작 시작 준비완료	
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | void     | void	| void	| hero	| void
public class S2C_Hero_Mix_Continue
{
    public int result;	// kSuccess = 0, 성공
    public HeroInfo hero;	// 제작된 영웅 정보
    public HeroInfo firstHero;  // 1번재료 영웅정보
}

/// <summary>
/// C2S_Hero_Mix_Continue_Data	계속 이어서 제작	
/// </summary>
/// | -------|---------|------------|-------------|--------------------------|
/// | level	| exp	| premium	| gold		| basetype
/// |--------|---------|------------|-------------|--------------------------|
/// | void     | void	| void	| void    		| void

public class C2S_Hero_Mix_Continue_Data //kSuccess = 0, 성공
{

}

/// <summary>
/// S2C_Hero_Mix_Continue_Data	조과과정 데이터 전송용 재료 영웅으로 제작 시작 준비완료	
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | void     | void	| void	| hero_first	| hero_second
public class S2C_Hero_Mix_Continue_Data
{
    public int result;	//  kSuccess = 0, 성공
    /// <summary>
    /// Three ints in a fixed order: hero id, awakening step, grade. For example [101, 2, 5].
    /// </summary>
    public int[] hero_first;	// 왼쪽 슬롯 영웅 정보[영웅id, 각성단계, 등급]
    public int[] hero_second;	// 오른쪽 슬롯 영웅 정보[영웅id, 각성단계, 등급]
}

/// <summary>
/// C2S_Hero_Mix_Confirm	결정하기	
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | void     | void	| void	| void	| uid_confirm
public class C2S_Hero_Mix_Confirm
{
    public int uid_confirm; // 결정한 영웅 uid
    /// <summary>
    /// This hero is deleted once the server confirms.
    /// </summary>
    public int uid_remove; // 삭제할 영웅 uid
}

/// <summary>
/// S2C_Hero_Mix_Confirm	결정하기	
/// </summary>
/// | -------|---------|--------|---------|------------------------|
/// | level	| exp	| premium	| gold	| basetype
/// |--------|---------|--------|--------|------------------------|
/// | void     | void	| void	| void	| uid_final
public class S2C_Hero_Mix_Confirm
{
    public int result;
    public int uid_final; // 결정한 영웅 uid
    /// <summary>
    /// Maps a skill id to its enchant level on the kept hero.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> skill_enchant_list; // 스킬 강화
}

//////////////////////// 진화
//패킷명	C2S_RandomLevel	영어 랜덤 레벨링	
//|---------|--------|---------|--------------|----------------|
//| level	| exp	| premium	| gold	            | basetype       |
//|---------|--------|---------|------------------------|----------|
//| void     | void	| void	| void	               | uid            | // 영웅의 아이디
//| void     | void	| void	| void	               | element1       | // 레벨링 대상 원소 1 요청값 (4개 이하까지 유동적)
//| void     | void	| void	| void	               | element2       | // 레벨링 대상 원소 2 요청값 (4개 이하까지 유동적)
//| void     | void	| void	| void	               | element3       | // 레벨링 대상 원소 3 요청값 (4개 이하까지 유동적)
public class C2S_Hero_RandomLv
{
    public int uid;
    public int gemPrice;
}

//패킷명	S2C_RandomLevel	랜덤레벨링	
//|---------|--------|---------|--------------|--------------|
//| level	| exp	| premium	| gold	           | basetype     |
//|---------|--------|---------|------------------|-----------|
//| void     | void	| void	| void	           | result       |
//| void     | void	| void	| void	           | grade        | // 적용된 영웅의 등급
//| void     | void	| void	| void	           | level        | // 적용된 영웅의 레벨
//| void     | void	| void	| void	           | exp          | // 적용된 영웅의 경험치

//kSuccess                = 0, // 성공
//kSwapTempData           = 60100	// 데이터 교환에 대한 응답
//kNeoStatError           = 60101	// 옵션 값이 정상
//kConfirmSwapMainData    = 60102 // 적용 확정 정보에 대한 답변
//kCancelSwapMainData     = 60103 	// 적용 취소 정보에 대한 답변	
public class S2C_Hero_RandomLv
{
    public enum E_RESULT
    {
        OK = 0,
        NEED_GEM,
        NO_HEROUID,
        MAX_HERO_LV,
    }

    private SecureInt _uid = new SecureInt();
    private SecureInt _level = new SecureInt();
    private SecureInt _exp = new SecureInt();

    public int result;
    /// <summary>
    /// Each int property here wraps a SecureInt field and casts explicitly on read. result stays a
    /// plain int.
    /// </summary>
    public int uid
    {
        get
        {
            return (int)_uid;
        }
        set
        {
            _uid = value;
        }
    }
    public int level
    {
        get
        {
            return (int)_level;
        }
        set
        {
            _level = value;
        }
    }
    public int exp
    {
        get
        {
            return (int)_exp;
        }
        set
        {
            _exp = value;
        }
    }

    public class BeforeHeroData
    {
        public int grade;	
        public int level;	
        public int exp;		
        public int Attack;	
        public int Defense;	
        public int HP;
    }
    public BeforeHeroData BeforeData;
}

/// <summary>
/// C2S_Hero_Evolution	재료아이템 사용하여 진화 야완료	
/// </summary>
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | level	    | exp	        | premium	| gold	  | basetype                   |
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | void      | void	        | void	    | void	  | void
public class C2S_Hero_Evolution
{
    public int[] evolution_uids; // 진화 대업 테스트 문서 상으로는 [9001,30000,4000,0]로 되어 있습니다. 
    public ItemTypeEnum priceType; // 가격 타입 입니다. 
    public int price;
}

/// <summary>
/// S2C_Hero_Evolution	재료아이템 사용하여 진화 완료	
/// </summary>
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | level	    | exp	        | premium	| gold	  | basetype                   |
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | void      | void	        | void	    | void	  | none
public class S2C_Hero_Evolution
{
    public int result;
    public int uid;
    public int table_id; // 진화된 영웅 테이블 id
    public int tid_before; // 진화한 영웅의 원래 테이블 id
}

///////////////////////////////////////////////////
/// 영웅 배치 설정 변경
//패킷명	C2S_Hero_Place	영웅 배치 설정 변경	
//|---------|--------|---------|--------------|---------|
//| level	| exp	| premium	| gold	           | hero_uids       |
//|---------|------|-------|------------|---------------|
//| void     | void	| void	| void	           | int[][] hero_uids      |
public class C2S_Hero_Place
{
    public int[][]     hero_uids;
}
public class S2C_Hero_Place
{
    public int result;
}

///////////////////////////////////////////////////
/// 영웅 배치 변경
//패킷명	C2S_Hero_Place_Change	영웅 배치 변경	
//|---------|--------|---------|--------------|---------|
//| level	| exp	| premium	| gold	        |  basetype       |
//|---------|------|-------|------------|---------------|
//| void     | void	| void	| void	         | new_town_object_uid      | 변경후 도시 타입
//| void     | void	| void	| void	         | old_town_object_uid      | 변경전 도시 타입
//| void     | void	| void	| void	         | hero_uids      |
public class C2S_Hero_Place_Change
{
    public int town_object_uid_a;
    public int town_object_uid_b;
    public int[] hero_uids_a;
    public int[] hero_uids_b;
}

public class S2C_Hero_Place_Change
{
    public int result;
}

///////////////////////////////////////////////////
/// 영웅 환생 요청
//패킷명	C2S_Hero_TransLevel	환생 요청요		
//|---------|--------|---------|--------------|---------|
//| level	| exp	| premium	|    basetype       |
//|---------|------|-------|------------|---------------|
//| void     | void	| void	    | uid_base_hero      | // 환생시키는 대상
//| void     | void	| void	    | uid_material_hero      | // 재료가될 영웅
public class C2S_Hero_TransLevel
{
    public int uid_base_hero; // 진화 대업
    public int uid_material_hero; // 재료가될 영웅
}


//패킷명	S2C_Hero_TransLevel
//|---------|--------|---------|--------------|---------|
//| level	| exp	| premium	|    basetype       |
//|---------|------|-------|------------|---------------|
//| result     | struct	| void	    | none      | none
//| void     | void	| void	    | uid_base_hero      | // 환생된 대업
//| void     | void	| void	    | uid_material_hero      | // 환생된 대업의 레벨
//| void     | void	| void	    | trans_level      | // 환생된 대업의 환생 레벨
public class S2C_Hero_TransLevel
{
    public int result;
    public int uid_base_hero; // 진화 대업
    public int trans_level;
}

/// <summary>
/// C2S_Hero_Lock	hero lock	
/// </summary>
/// <첨부 이미지 참고 >
public class C2S_Hero_Lock
{
    public int hero_uid; // hero_uid
    /// <summary>
    /// 1 means locked. The response carries the state that was applied.
    /// </summary>
    public int is_lock; // 1 is lock 
}

/// <summary>
/// S2C_Hero_Lock	hero lock	setting 변경
/// </summary>
/// <첨부 이미지 확인바람>
public class S2C_Hero_Lock
{
    public int result;
    public int hero_uid;
    public int is_lock; // 1 is lock 
}

/// <summary>
/// C2S_Hero_Sell_Series	hero 판매 요청주는 곳	
/// </summary>
/// <첨부 이미지 확인바람>
public class C2S_Hero_Sell_Series
{
    public int[] hero_uids; // hero_uid
    public int sell_price; // 받을 비용
}

/// <summary>
/// S2C_Hero_Sell_Series	hero 판매 받는 곳	
/// </summary>
/// <첨부 이미지 확인바람>
public class S2C_Hero_Sell_Series
{
    public int result;
}

//=================================================================
/// <summary>
/// C2S_Hero_Skill_Change	체인지	
/// </summary>
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | level	    | exp	        | premium	| gold	  | basetype                   |
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | void      | void	        | void	    | void	  | uid
/// | void      | void	        | void	    | void	  | hero_skill_list
public class C2S_Hero_Skill_Change
{
    public int uid;
    public int[] skill_ids;
}

/// <summary>
/// S2C_Hero_Skill_Change	체인지	
/// </summary>
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | level	    | exp	        | premium	| gold	  | basetype                   |
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | void      | void	        | void	    | void	  | void
public class S2C_Hero_Skill_Change
{
    public int result;
}

#region S2C_Hero_Skill_Order_List
public class C2S_Hero_Skill_Order_List
{

}

public class S2C_Hero_Skill_Order_List
{
    public SkillOrderList[] hero_skill_order_list;

    /// <summary>
    /// Returns the first entry whose hero_tableID matches. It returns null when there is no match
    /// or when the list is null.
    /// </summary>
    public SkillOrderList GetSkillOrderList(int heroTableID)
    {
        SkillOrderList findData = null;
        if (hero_skill_order_list != null)
            findData = Array.Find(hero_skill_order_list, delegate(SkillOrderList rsh) {return (rsh.hero_tableID == heroTableID); });

        return findData;
    }

    /// <summary>
    /// Returns false for a null or empty list, and also when no entry matches heroTableID.
    /// </summary>
    public bool ExistSkillOrderList(int heroTableID)
    {
        bool bRetVal = false;
        if (hero_skill_order_list != null && hero_skill_order_list.Length > 0)
            return Array.Exists(hero_skill_order_list, delegate(SkillOrderList data) { return (data.hero_tableID == heroTableID); });

        return bRetVal;
    }
}

public class SkillOrderList
{
    public int hero_tableID;
    public SkillOrderInfo[] skill_order_info_list;

    /// <summary>
    /// Yields 0 when skill_order_info_list is null, so callers can loop without a null check.
    /// </summary>
    public int Count
    {
        get
        {
            if (skill_order_info_list != null)
                return skill_order_info_list.Length;

            return 0;
        }
    }

    /// <summary>
    /// Looks up by skill_id and returns the first match, or null when there is no match or no list.
    /// </summary>
    public SkillOrderInfo GetSkillInfo(int skillTableID)
    {
        SkillOrderInfo findData = null;
        if (skill_order_info_list != null)
            findData = Array.Find(skill_order_info_list, delegate(SkillOrderInfo rsh) { return (rsh.skill_id == skillTableID); });

        return findData;
    }
    /// <summary>
    /// Looks up by skill_idx rather than skill_id, returning the first match or null.
    /// </summary>
    public SkillOrderInfo GetSkillInfoFromIdx(int skillIdx)
    {
        SkillOrderInfo findData = null;
        if (skill_order_info_list != null)
            findData = Array.Find(skill_order_info_list, delegate(SkillOrderInfo rsh) { return (rsh.skill_idx == skillIdx); });

        return findData;
    }
}

public class SkillOrderInfo
{
    public int skill_id;
    public int skill_idx;
}
#endregion S2C_Hero_Skill_Order_List

//=================================================================
/// <summary>
/// C2S_Hero_Team_Auto_Set
/// </summary>
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | level	    | exp	        | premium	| gold	  | basetype                   |
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | void      | void	        | void	    | void	  | team_type
public class C2S_Hero_Team_Auto_Set
{
    public int team_type;
}

/// <summary>
/// S2C_Hero_Team_Auto_Set
/// </summary>
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | level	    | exp	        | premium	| gold	  | basetype                   |
/// | --------- | ------------- | -------- | ---------- | -------------------------- |
/// | void      | void	        | void	    | void	  | void
public class S2C_Hero_Team_Auto_Set
{
    public int result;
}

//=================================================================
/// <summary>
/// C2S_Item_Equip_Hero	item 장착	
/// </summary>
/// | ------------- | ------------------- | ------------ | ---------------- | -------------------------- |
/// | level	        | exp	              | premium	     | gold	            | basetype                   |
/// | ------------- | ------------------- | ------------ | ---------------- | -------------------------- |
/// | void          | void	            | void	     | void	            | uid                        |
/// | void          | void	            | void	     | void	            | item_uid                   |
public class C2S_Item_Equip_Hero
{
    public int uid;
    private SecureInt _item_uid = new SecureInt();
    /// <summary>
    /// item_uid goes through a SecureInt like the other equip and unequip messages. uid and sell
    /// are plain fields.
    /// </summary>
    public int item_uid
    {
        get
        {
            return _item_uid;
        }
        set
        {
            _item_uid = value;
        }
    }

    /// <summary>
    /// When true, the item the hero wore before is sold automatically on equip.
    /// </summary>
    public bool sell; //1:장착하던 아이템은 자동 판매
}

/// <summary>
/// S2C_Item_Equip_Hero	item 장착	
/// </summary>
/// | ------------- | ------------------- | ------------ | ---------------- | -------------------------- |
/// | level	        | exp	              | premium	     | gold	            | basetype                   |
/// | ------------- | ------------------- | ------------ | ---------------- | -------------------------- |
/// | void          | void	            | void	     | void	            | uid                        |
/// | void          | void	            | void	     | void	            | item_uid                   |
public class S2C_Item_Equip_Hero
{
    public int uid;
    private SecureInt _item_uid = new SecureInt();
    public int item_uid
    {
        get
        {
            return _item_uid;
        }
        set
        {
            _item_uid = value;
        }
    }
    public int result;
}

/// <summary>
/// C2S_Item_UnEquip_Hero	item 장착	
/// </summary>
/// | ------------- | ------------------- | ------------ | ---------------- | -------------------------- |
/// | level	        | exp	              | premium	     | gold	            | basetype                   |
/// | ------------- | ------------------- | ------------ | ---------------- | -------------------------- |
/// | void          | void	            | void	     | void	            | uid                        |
/// | void          | void	            | void	     | void	            | item_uid                   |
public class C2S_Item_UnEquip_Hero
{
    public int uid;
    private SecureInt _item_uid = new SecureInt();
    public int item_uid
    {
        get
        {
            return _item_uid;
        }
        set
        {
            _item_uid = value;
        }
    }
}

/// <summary>
/// S2C_Item_UnEquip_Hero	item 장착	
/// </summary>
/// | ------------- | ------------------- | ------------ | ---------------- | -------------------------- |
/// | level	        | exp	              | premium	     | gold	            | basetype                   |
/// | ------------- | ------------------- | ------------ | ---------------- | -------------------------- |
/// | void          | void	            | void	     | void	            | uid                        |
/// | void          | void	            | void	     | void	            | item_uid                   |
public class S2C_Item_UnEquip_Hero
{
    public int uid;
    private SecureInt _item_uid = new SecureInt();
    public int item_uid
    {
        get
        {
            return _item_uid;
        }
        set
        {
            _item_uid = value;
        }
    }
    public int result;
}

//고급장비 강화

public class C2S_Item_Enchant
{
    public int uidBase { get; set; }        // 강화 대상
    public int uidMaterial { get; set; }    // 재료 준비중
}

public class S2C_Item_Enchant
{
    public bool success;    // 강화 성공
    public int enchant;     // 강화 수치
    /// <summary>
    /// Gives the accumulated enchant points. enchant gives the resulting enchant level.
    /// </summary>
    public int enchantPoint; // 강화 완료 수치
}

//패킷명	C2S_Mix	고급제작 시작	
//|---------|--------|---------|------------------------|-----------------|
//| level	| exp	| premium	| gold	               | basetype
//|---------|--------|---------|-----------------------|-----------------|
//| void     | void	| void	| void	               | mix_uids         |
public class C2S_Item_Mix
{
    /// <summary>
    /// Preallocated with four zeros, so a message with no slots filled still sends four entries.
    /// </summary>
    public int[] mix_uids = new int[4];
}
//패킷명	S2C_Mix	고급제작 성공
//|---------|--------|---------|-------------------------|-----------------|
//| level	| exp	| uid	| basetype	            | basetype        |
//|---------|--------|---------|------------|-------------|-----------------|
//| void     | void	| void	| int       | int            | none            |
public class S2C_Item_Mix
{
    public int uid;
    public int item_table_id;
}

//========================================================================

//패킷명	C2S_Sell	고급제작 시작	
//|---------|--------|---------|------------------------|-----------------|
//| level	| exp	| premium	| gold	               | basetype
//|---------|--------|---------|-----------------------|-----------------|
//| void     | void	| void	| void	               | equip_uid            | uid
//| void     | void	| void	| void	               | count             | 개수
public class C2S_Item_Sell
{
    public int sell_uid;
    public int count; 
}
//패킷명	S2C_Mix	고급제작 성공
//|---------|--------|---------|-------------------------|-----------------|
//| level	| exp	| uid	| basetype	            | basetype        |
//|---------|--------|---------|------------|-------------|-----------------|
//| void     | void	| void	| void       | void            | sell_amount            | 돈 획득량
public class S2C_Item_Sell
{
    private int _sellAmount;
    public int sell_amount
    {
        get
        {
            return _sellAmount;
        }
        set
        {
            _sellAmount = value;
        }
    }
}

//아이템 잠금 C2S_Item_Lock
public class C2S_Item_Lock
{
    public int equip_uid; // 아이템 uid
    public int is_lock; // 잠금 락금해제
}
//아이템 잠금 S2C_Item_Lock
public class S2C_Item_Lock
{

    public int result; // 결과
    public int equip_uid; // 아이템 uid
    public int is_lock; // 잠금 락금해제
}

// 회심의일격확공생
public class C2S_Item_Make
{
    public int item_id;
}

public class S2C_Item_Make
{
    public int result;
    public int item_id;
}

public class C2S_Lobby_NewSign
{
    public long update_time;
}

public class S2C_Lobby_NewSign
{
    private long _updateTime;
    /// <summary>
    /// Each assignment also records the local UtcNow in update_dateTime. That timestamp marks when
    /// the value was set on this client, not a time sent by the server.
    /// </summary>
    public long update_time
    {
        get
        {
            return _updateTime;
        }
        set
        {
            _updateTime = value;

            _updateDateTime = System.DateTime.UtcNow;
        }
    }

    public int newSign;

    private System.DateTime _updateDateTime;
    /// <summary>
    /// Read-only, and set only by the update_time setter. Until update_time is assigned it stays at
    /// default(DateTime).
    /// </summary>
    public System.DateTime update_dateTime
    {
        get
        {
            return _updateDateTime;
        }
    }
}


//-------------------------------------------------//

//우편메시지 유무 체크
public class C2S_Mail_New
{
}

public class S2C_Mail_New
{
    /// <summary>
    /// Four counters are preallocated as zeros, one per mail category in the order listed below.
    /// </summary>
    public int[] mail_state = new int[4]; // {0,	0,	0,	0}
    //mail/letter = 0
    //mail/item = 1
    //mail/gift = 0
    //mail/friend = 0
}


//우편 리스트 가져오기
public class C2S_Mail_List
{
    public string mail_type; // 메일 타입 

}

//kMail_System  	= "mail/system" = 시스템 메시지
//kMail_Normal	    = "mail/normal" = 편지
//kMail_Friend	    = "mail/friend" = 친구 발신자 아이템
//kMail_Gift	    = "mail/gift"	= 어드민(보상) 발신자 아이템
//kMail_Battle	    = "mail/battle"	= 배틀전 발신자 아이템
//kMail_Item	    = "mail/item"	= Item 보상

public class S2C_Mail_List
{
    public MailInfo[] mail_infos; //우편 리스트 
}

//우편 아이템 수령
public class C2S_Mail_Fetch
{
    public int uid; // 우편 uid
}
//결과
//kSuccess = 0
//kNotPermitTable = 15003	mail은 우편무 값이 아님
//kNotFoundTable	= 15004	mail 테이블을 값으로 넘기지 않음
public class S2C_Mail_Fetch
{
    public int result;
    public int recv_uid; // 우편 uid
    public int table_type; // 수령 테이블 타입
    public int table_id; // 수령 테이블 id
    public int prefix_id; // 수령 테이블 prefix
    public int attribute; // 수령 테이블 attribute
}

//전체 수령
public class C2S_Mail_FetchAll
{
    public string mail_type; // 수령 우편 타입
}

//결과
public class S2C_Mail_FetchAll
{
    public int[] recv_uids; // 수령된 우면 uid 리스트.
}


public class MailInfo
{
    public int uid; // 우편 uid 
    public string sender_name; // 발신자
    public int table_type; // 테이블 타입
    public int table_id; // 테이블 id
    public int count; // 테이블 카운트
    public int msg_type; // 메시지 타입
    public int action_type; // 엑션 타입
    public int action_id; // 액션 id
    public int recv_time; // 수령 시간
}


//패킷명	C2S_HeroInven	나의 영웅 리스트 가져옴	
public class C2S_HeroInven
{
    public string guild_id;
}

//패킷명	C2S_Item_Inven	나의 아이템 리스트 가져옴	
//|---------|--------|---------|------------------------|----|
//| level	| exp	| premium	| gold	                 |    |
//|---------|--------|---------|------------------------|----|
//| void     | void	| void	| void	                 |    |		
public class C2S_Item_Inven
{

}

public class C2S_Login
{
    public int country;
    public string os;
    /// <summary>
    /// Holds the external account id for the chosen login type.
    /// </summary>
    public string uid { get; set; }    // facebook id, kakao id, naver id
    public string game_access_token; // 로그인 세션 이후 겜서버와 교환한 세션
    public int type; // 로그인 타입
    public string pusy_key;
}



public class C2S_CDNInfo
{
    public string version;
    public string os;
}

public class S2C_CDNInfo
{
    public string version;
    public string address;
    public bool ui_coupon;
    public bool ui_present;
}

public class C2S_LoginNotice
{

}

public class S2C_LoginNotice
{
    public bool isActive;
    /// <summary>
    /// An array of dictionaries. Each dictionary maps a type number to an image URL for that notice
    /// entry.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, string>[] img_url; 	//이미지 주소들(이미지 별 타입도 사용자 정의)
    /// <summary>
    /// Matches img_url by position and maps a type number to the link opened for it.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, string>[] link_url; 	//타입에 맞는 url 리스트
}

public class C2S_PushKey
{
    public string key;
}

/// <summary>
/// C2S_SocialConnet
/// </summary>
/// | -------------- | -------- | -------------- | ----------- | --------- | ------------------------ |
/// | level	         | exp	    | all_facebook	 | gold	      | basetype  | none                     |
/// | -------------- | -------- | -------------- | ----------- | --------- | ------------------------ |
/// | void           | void     | void   	     | void	      | type      | 연동할 소셜미디어 종류         |
/// | void           | void	    | void   	     | void	      | uid       | 유저 uid                    |
public class C2S_SocialConnet
{
    public int type;
    public string uid { get; set; }
}

/// <summary>
/// S2C_SocialConnet
/// </summary>
/// | -------------- | -------- | -------------- | ----------- | --------- | ------------------------ |
/// | level	         | exp	    | all_facebook	 | gold	      | basetype  | none                     |
/// | -------------- | -------- | -------------- | ----------- | --------- | ------------------------ |
/// | void           | void     | void   	     | void	      | result    | 연동 결과                    |
public class S2C_SocialConnet
{
    public int result;
}


public class C2S_Survey
{

}



//#4. 펫	C2S_PetInven	나의 펫 인벤토리 가져옴	
//|---------|--------|---------|------------------------|--|---------|--------|-----------------|
//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
//| void     | void	| void	| void	               |  | void     | void	| void	         	 |
public class C2S_PetInven
{

}



//#9. 유저	C2S_UserInfo	유저 정보를 가져옴	
//|---------|--------|---------|------------------------|--------|--------------|
//| level	| exp	| premium	| gold	               | uid	        | basetype     |
//|---------|--------|---------|-----------------------|--------|--------------|
//| void     | void	| void	| void	               | void	| void	         |	
public class C2S_UserInfo
{

}


//#12. 장비	C2S_Equip_Inven	장비 인벤토리 가져옴	
//|---------|--------|---------|------------------------|--|---------|--------|-----------------|
//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
public class C2S_Equip_Inven
{


}

//패킷명	S2C_Equip_Inven		
//|---------|--------|-------|-----------------|-------|
//| level	| exp	| gold	           | basetype        | equip	|
//|---------|------|----------|-----------------|-------|
//| void     | void	| void	           | void	         | equip_inven_count |
//| void     | void	| void	           | void	         | equip		|	
public class S2C_Equip_Inven
{
    public int equip_inven_count;
    public EquipInfo[] equip;
}

public class CEquipInvenData
{
    public int equip_inven_count;
    public EquipInfo[] equip;
}


//장비 착용	C2S_Equip_Hero_Equip	장비착용	
//|---------|--------|---------|------------------------|--|---------|--------|--------------|-----------------|--|
//| level	| exp	의| premium	| gold	               |  | level	    | exp	| basetype     | elements2       |  |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|-----------------|--|
//| gold     | void	| void	| void	               |  | void     | void	| uid	         | void            |  |
//| gold     | void	| void	| void	               |  | void     | void	| item_uid       | void            |  |
public class C2S_Equip_Hero_Equip
{	
    public int uid; // 영웅 uid
    private SecureInt _item_uid = new SecureInt();
    public int item_uid // 아이템 uid
    {
        get
        {
            return _item_uid;
        }
        set
        {
            _item_uid = value;
        }
    }
    /// <summary>
    /// When true, the item being replaced is sold automatically.
    /// </summary>
    public bool sell; //1:장착하던 아이템은 자동 판매
}

//장비 착용 응답	S2C_Equip_Hero_Equip	장비착용응답	
//|---------|--------|---------|------------------------|--|---------|--------|-----------------|
//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//result // 0 성공
//uid // 착용된 영웅의 uid
//item_uid // 착용된 장비의 uid
public class S2C_Equip_Hero_Equip
{
    public int uid; // 영웅 uid
    private SecureInt _item_uid = new SecureInt();
    public int item_uid // 아이템 uid
    {
        get
        {
            return _item_uid;
        }
        set
        {
            _item_uid = value;
        }
    }
    public int result;
    public int attributeTid;
}


//장비 착용 제거	C2S_Equip_Hero_UnEquip	장비착용제거	
//|---------|--------|---------|------------------------|--|---------|--------|--------------|-----------------|--|
//| level	| exp	| premium	| gold	               |  | level	    | exp	| basetype     | elements2       |  |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|-----------------|--|
//| gold     | void	| void	| void	               |  | void     | void	| uid	         | void            |  |			
//| gold     | void	| void	| void	               |  | void     | void	| item_uid       | void            |  |
public class C2S_Equip_Hero_UnEquip
{
    public int uid; // 착용 영웅 uid
    private int[] _item_uid;
    public int[] item_uid
    {
        get
        {
            return _item_uid;
        }
        set
        {
            _item_uid = value;
        }
    }
}


//장비 착용 응답	S2C_Equip_Hero_UnEquip	장비착용 제거 성공	
//|---------|--------|---------|------------------------|--|---------|--------|-----------------|
//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//result // 0 성공
//uid // 착용된 영웅의 uid
//item_uid // 착용된 장비의 uid
public class S2C_Equip_Hero_UnEquip
{
    public int result;
}

//장비 강화	C2S_Equip_Enchant	장비강화	
//|---------|--------|---------|------------------------|--|---------|--------|--------------|-----------------|--------------|--------------
//| level	| exp	| premium	| gold	               |  | level	    | exp	| basetype     | elements2       | elements3    | elements4    |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|-----------------|--------------|--------------
//| gold     | void	| void	| void	               |  | void     | void	| base_uid	     | void            |              |              |
//| gold     | void	| void	| void	               |  | void     | void	| material_uid   | void            |              |              |
//| gold     | void	| void	| void	               |  | void     | void	| price          | void            |              |              |
public class C2S_Equip_Enchant
{
    public int base_uid;	    // 베이스 장비 uid // int to float
    public int[] material_uid;   // 재료 장비 uid // int to float
    public int price;		     // 소모되는 비용 // int to float
}
/// <summary>
/// 장비 강화 결과
/// </summary>
public class S2C_Equip_Enchant
{
    public int result;
    public EquipInfo equip;                     // 결과 장비
    public EquipInfo oldEquip;                  // 이전 장비
    public EquipEnchantInfo[] enchant_info_list;       // 결과 강화치
}

public class EquipEnchantInfo
{
    /// <summary>
    /// Identifies which stat was enchanted, using the codes 19061 to 19065 listed below.
    /// </summary>
    public int result;          // 강화된 능력의 로그
    // { "PHYSICAL"	= 19061	}, // 파워 강화 성공
    // { "ELEMENTAL"	= 19062	}, // 원소력 강화 성공
    // { "DEFENCE"		= 19063	}, // 방어력 강화 성공
    // { "HP"			= 19064	}, // 체력 강화 성공
    // { "RESIST"		= 19065	}, // 원소저항 강화 성공		
    public int enchant_point;	// 강화된 능력의 값 //float -> int
    public int cost;			// 사용된 비용
}

//장비 옵션 변경	C2S_Equip_Option_Change	옵션 변경	
//|---------|--------|---------|------------------------|--|---------|--------|--------------|-----------------|--------------|--------------
//| level	| exp	| premium	| gold	               |  | level	    | exp	| basetype     | elements2       | elements3    | elements4    |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|-----------------|--------------|--------------
//| gold     | void	| void	| void	               |  | void     | void	| equip_uid	     | void            |              |              |
public class C2S_Equip_Option_Change
{
    public int equip_uid;	    // 베이스 장비 uid // int to float
}
/// <summary>
/// 장비 강화 결과
/// </summary>
public class S2C_Equip_Option_Change
{
    public int result;
    public EquipInfo equip;                     // 결과 장비
    public EquipInfo oldEquip;                  // 이전 장비
}

//장비 잠금 	C2S_Equip_Lock	장비 잠금	
//|---------|--------|---------|------------------------|--|---------|--------|--------------|-----------------|--------------|--------------
//| level	| exp	| premium	| gold	               |  | level	    | exp	| basetype     | elements2       | elements3    | elements4    |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|-----------------|--------------|--------------
//| gold     | void	| void	| void	               |  | void     | void	| equip_uid	     | void            |              |              |
//| gold     | void	| void	| void	               |  | void     | void	| is_lock		 | void            |              |              |
public class C2S_Equip_Lock
{
    public int equip_uid; // 영웅 uid
    /// <summary>
    /// 1 locks the item and 0 unlocks it. S2C_Equip_Lock echoes the resulting state in its is_lock.
    /// </summary>
    public int is_lock; // 1:잠금 0:잠금풀기
}



//패킷명	S2C_Equip_Lock	장비 잠금결과	
//|---------|--------|---------|------------------------|--|---------|--------|-----------------|
//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
public class S2C_Equip_Lock
{
    public int result;
    public int equip_uid; // 잠금된 장비 uid
    public int is_lock; // 현재 잠금 상태 1:잠금됨 0:잠금안됨
}

//패킷명	C2S_Equip_Sell	장비 판매	
//|---------|--------|---------|------------------------|--|---------|--------|--------------|-----------------|--------------|--------------
//| level	| exp	| premium	| gold	               |  | level	    | exp	| basetype     | elements2       | elements3    | elements4    |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|-----------------|--------------|--------------
//| gold     | void	| void	| void	               |  | void     | void	| sell_rare	     | void            |              |              |
//| gold     | void	| void	| void	               |  | void     | void	| sell_type		 | void            |              |              |
//| gold     | void	| void	| void	               |  | void     | void	| equip_uid      | void            |              |              |
public class C2S_Equip_Sell
{
    /// <summary>
    /// Each entry is a rarity tier to sell. The comment lines below show which rarities each level
    /// covers.
    /// </summary>
    public int[] sell_rare;  // level =1	normal,
    // level = 2  normal good 
    // level = 3, normal good rare 
    // level = 4 normal good rare epic 
    public int[] sell_type;    //miscellaneous ,
    // miscellaneous weapon armor accessary
    // miscellaneous weapon  armor  accessary special 
    public int[] equip_uid; // 판매되는 장비 uid
}



//패킷명	S2C_Equip_Sell	장비판매결과	
//|---------|--------|---------|------------------------|--|---------|--------|-----------------|
//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
public class S2C_Equip_Sell
{
    public int result;
    public int sell_amount; // 판매하여 획득한 금액
}

//패킷명	C2S_Equip_Sell_One	장비 한개 판매	
//|---------|--------|---------|------------------------|--|---------|--------|--------------|-----------------|--------------|--------------
//| level	| exp	| premium	| gold	               |  | level	    | exp	| basetype     | elements2       | elements3    | elements4    |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|-----------------|--------------|--------------
//| gold     | void	| void	| void	               |  | void     | void	| equip_uid      | void            |              |              |
public class C2S_Equip_Sell_One
{
    public int equip_uid; // 판매되는 장비 uid
}



//패킷명	S2C_Equip_Sell_One	장비 한개 판매 결과
//|---------|--------|---------|------------------------|--|---------|--------|-----------------|
//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
public class S2C_Equip_Sell_One
{
    public int result;
    public int sell_amount; // 판매하여 획득한 금액
}

//패킷명	C2S_Equip_Inven_Extend	장비 인벤 확장	
//|---------|--------|---------|------------------------|--|---------|--------|--------------|-----------------|--------------|--------------
//| level	| exp	| premium	| gold	               |  | level	    | exp	| basetype     | elements2       | elements3    | elements4    |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|-----------------|--------------|--------------
//| gold     | void	| void	| void	               |  | void     | void	| inven_id      | void            |              |              |
public class C2S_Equip_Inven_Extend
{
    public int inven_id; // 확장할 장비 인덱스
}



//패킷명	S2C_Equip_Inven_Extend	장비 인벤 확장 완료
//|---------|--------|---------|------------------------|--|---------|--------|-----------------|
//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
public class S2C_Equip_Inven_Extend
{
    public int result;
}


//패킷명	C2S_Equip_Hero_AutoEquip	자동 장착 변경	
//|---------|--------|---------|------------------------|--|---------|--------|--------------|-----------------|--------------|--------------
//| level	| exp	| premium	| gold	               |  | level	    | exp	| basetype     | elements2       | elements3    | elements4    |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|-----------------|--------------|--------------
//| gold     | void	| void	| void	               |  | void     | void	| uid	     | void            |              |              |
//| gold     | void	| void	| void	               |  | void     | void	| item_uids		 | void            |              |              |
public class C2S_Equip_Hero_AutoEquip
{
    public int uid; // 착용 영웅 uid
    public int[] item_uids;
}



//패킷명	S2C_Equip_Hero_AutoEquip	자동 장착 변경	
//|---------|--------|---------|------------------------|--|---------|--------|-----------------|
//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
public class S2C_Equip_Hero_AutoEquip
{
    public int result;
}


// 장비 특성 조합
public class C2S_Equip_Attribute_Mix
{
    public int item_uid;
}

public class S2C_Equip_Attribute_Mix
{
    public int result;
}



//---------------admin 대리서버 접속시--------------------//


public class C2S_GetEnv
{
    public string name;
}

public class S2C_GetEnv
{
    public int result;
    public string name;
    public string value;
}



public class C2S_Admin_Maker_Hero
{
    public int hero_table_id;  	    // 제작할 영웅 테이블 id
    public int enchant;     	    // 제작할 영웅 강화수치
    public int level;           	// 제작할 영웅 레벨
}


public class S2C_Admin_Maker_Hero
{

    public HeroInfo info;
}



// item maker
public class C2S_Admin_Maker_Item
{
    public int item_table_id;  	    // 제작할 영웅 테이블 id
    public int enchant;     	    // 제작할 영웅 강화수치
    public int stack_count;     	    // 제작할 영웅 강화수치

}


public class S2C_Admin_Maker_Item
{
    public ItemInfo info;
}

public class S2C_HeroInven
{
    private int _team = 0;
    /// <summary>
    /// Only 0, 1 or 2 are stored. Any other value is dropped silently and the previous team is
    /// kept, for example 3 or -1.
    /// </summary>
    public int team
    {
        get
        {
            return _team;
        }
        set
        {
            // A range check on team, 0 to 2 inclusive.
            if (0 <= value && value <= 2)
            {
                _team = value;
            }
        }
    }
    // InfoLists.selectPartyNumber을 대체하여 팀 번호 선언
    public int selectPartyNumber
    {
        get
        {
            return _team;
        }
        set
        {
            _team = value;
        }
    }

    public int hero_inven_count;
    public HeroInfo[] hero;
    public int[][] party;
    public int[][] plunder_party;  // 약탈 팀정보
    public int[] teamBattle_party; // 팀배틀 팀정보
    /// <summary>
    /// A flat array that pairs each id with its level, as its own comment says.
    /// </summary>
    public int[] hero_master_ids;    // id, level 배열
    public int[] challenge_party;
    public int[][] worldboss_party; // 세계보스 팀정보
    public int[] leader_uid; // 리더 uid
    public int mix_status_cnt; // 영웅 제작: 제작중인 영웅 수
}

public class CHeroInvenData
{
    public int selectPartyNumber;

    public int hero_inven_count;
    public HeroInfo[] hero;
    public int[][] party;
    public int[][] plunder_party; // 약탈 팀정보
    public int[] teamBattle_party; // 팀배틀 팀정보
    public int[] challenge_party;
    public int[] hero_master_ids; // id, level 배열
    public int[][] worldboss_party; // 세계보스 팀정보
    public int[] leader_uid; // 리더 uid
    public int mix_status_cnt; // 영웅 제작: 제작중인 영웅 수



    /// <summary>
    /// Requires party to be non-null with at least one row. Otherwise the indexer throws.
    /// </summary>
    public int[] SelectPartyMembers
    {
        get
        {
            return party[0];
        }
    }

    /// <summary>
    /// Row 1 of party is the arena party, so party needs at least two rows here.
    /// </summary>
    public int[] pvparena_party
    {
        get
        {
            return party[1];
        }
    }
}

//영웅 스킬 강화	C2S_Hero_Skill_Enchant	강화완료
//|---------|--------|---------|--------------------|--|---------|--------|--------------|-----------------|--------------|--------------
//| level	| exp	| premium	| gold	               |  | level	    | exp	| basetype     | elements2       | elements3    | elements4    |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|-----------------|--------------|--------------
//| gold     | void	| void	| void	               |  | void     | void	| uid      | void            |              |              |
//| gold     | void	| void	| void	               |  | void     | void	| skill_table_id		 | void            |              |              |
public class C2S_Hero_Skill_Upgrade // 일단은 무조건 +1 강화
{
    public int hero_uid; // 영웅 id
    public int skill_table_id; // 강화할 스킬의 id
    /// <summary>
    /// 1 means normal stone and 2 means permanent stone. The class note says each request raises
    /// the skill by exactly one.
    /// </summary>
    public int type; // 1:일반석 // 2 영구석
}

//영웅 스킬 강화	S2C_Hero_Skill_Upgrade	스킬 강화
//|---------|--------|---------|------------------------|--|---------|--------|-----------------|
//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//result // 0 성공 17100
//uid // 착용된 영웅의 uid
//skill_enchant_list // 스킬 강화수치
public class S2C_Hero_Skill_Upgrade
{
    public int result;
    public int hero_uid; // 영웅 id
    /// <summary>
    /// Maps a skill id to its enchant level after the upgrade.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> hero_skill_list; // 스킬 강화
}

//영웅 인벤토리 확장	C2S_Hero_Inven_Extend	영웅 인벤토리 확장
//|---------|--------|---------|--------------------|--|---------|--------|--------------|-----------------|--------------|--------------
//| level	| exp	| premium	| gold	               |  | level	    | exp	| basetype     | elements2       | elements3    | elements4    |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|-----------------|--------------|--------------
//| gold     | void	| void	| void	               |  | void     | void	| inven_id      | void            |              |              |
public class C2S_Hero_Inven_Extend
{
    public int inven_id;
}

//영웅 인벤토리 확장	S2C_Hero_Skill_Upgrade	스킬 강화
//|---------|--------|---------|------------------------|--|---------|--------|-----------------|
//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
//| void     | void	| void	| void	               |  | void     | void	| void	         |	
public class S2C_Hero_Inven_Extend
{
    public int result;
}

// 파티 리더 설정

public class C2S_Hero_Leader
{
    public int party_type;
    public int leader_uid;
}

//영웅 인벤토리 확장	S2C_Hero_Skill_Upgrade	스킬 강화

//| level	| exp	| premium	| gold	               |  | level	| exp	| basetype        |
//|---------|--------|---------|-----------------------|--|---------|--------|-----------------|
public class S2C_Hero_Leader
{
    public int result;
}

public class S2C_Item_Inven
{
    public int item_inven_count;
    public ItemInfo[] item;
}

public class CItemInvenData
{
    public int item_inven_count;
    public ItemInfo[] item;
}
