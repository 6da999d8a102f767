using UnityEngine;
using System.Collections.Generic;
using System;

//모험모드 클리어 요청
public class C2S_AdvClear
{
    //특정 스테이지 결과 승 패의 Boolean 값
    public bool is_clear;

    //특정 스테이지에서 본인이 얻은 경험치
    public int getExp;

    //특정 스테이지에서 본인이 얻은 골드
    public int getGold;

    //스테이지에서 몇개의 몬스터를 죽였는지의 값
    public int killMonster;

    //스테이지에서 족장몬스터를 죽였는지의 Boolean 값(레어몬스터)
    public int killBoss;

    //스테이지에서 얻은 조각의 갯터
    public int shardDropCount;

    //튜토리얼 스텝
    public int tutorial_step;
    /// <summary>
    /// Kills per monster id.
    /// </summary>
    public Dictionary<int, int> killMonsterDic;
    public string guild_id;
    public int clear_star;
    public int clean_up;
    public int[] portion_uids;
    /// <summary>
    /// Echoes the auth_key the server returned in S2C_AdvStart.
    /// </summary>
    public string auth_key;
}

//모험모드 포기하기 요청
public class C2S_AdvCancel
{
}

//모험모드 매칭 종료 요청
public class C2S_AdvEnd
{
}

//모험모드 시간정지 스킬의 아이템 획득
public class C2S_AdvSecondGetItem
{
}

public class C2S_AdvStart
{
    public int advIdx;

    //포션 사용 정보 
    public int[] portion_uids;

    //전투중 스킬 자동/수동 사용
    public bool is_auto_skill;

    //참여중 친구의 uid
    public string use_frined_uid;
    public int clean_up;
}

public class C2S_Adv_Star_Reward
{
    public int reward_id;
}

//모험모드 정보 가져오기 요청
public class C2S_Adv_Info
{

}

//모험모드 정보 가져오기 응답
public class S2C_Adv_Info
{
    public AdvAreaInfo[] adv_area_info;//지역별 정보들
    public int cur_areaLevel;//현재 지역 레벨
}

//지역별 모험모드 정보
public class AdvAreaInfo
{
    /// <summary>
    /// Property over a private field, unlike the plain fields beside it.
    /// </summary>
    public int id
    {
        get { return _id; }
        set { _id = value; }
    }
    private int _id = 0;
    public int areaLevel;
    public bool isOpen;//지역 잠금 여부
    public int getMyStarCount;//해당 지형에서 본인의 총 획득한 스타 갯수
    /// <summary>
    /// One dictionary per area level; each value is a star count from 0 to 3.
    /// </summary>
    public Dictionary<int, int>[] levelGetStarCount;//해당 지역에 각 디테일 스테이지별 얻은 스테이지 수 -> int는 별의 갯수, 최대 3개
}

public class AdvFriendInfo
{
    public string uid;
    public string nickname;
    public int hero_table_id;
    public int hero_level;
    public int hero_trans_level;
    public int hero_enchant;
    public EquipInfo weaponData;
    public EquipInfo helmatData;
    public EquipInfo armorData;
    public EquipInfo shoseData;
    public EquipInfo necklaceData;
    public EquipInfo ringData;
    public Dictionary<int, int> skill_list;
    public bool is_recommand;
    public int last_use_seconds;
    public GuildBuff[] guildBuff;
    public int costume_table_id;
    public int hero_attribute_id;
    public int constellation_id;
}

public class C2S_AdvFriendList
{
}

public class S2C_AdvFriendList
{
    public AdvFriendInfo[] friends;
}

public class C2S_Adv_Repeat_Info
{
    public int stage_id;
}

public class S2C_Adv_Repeat_Info
{
    public bool is_first_clear;
    public int repeat_clear_count;  // 반복 클리어 시, 카운트는 보상 받기 성공하면 하나씩 증가 
    public int repeat_reward_item_index;
}

public class C2S_Adv_Repeat_Reward
{
    public int stage_id;
}

public class S2C_Adv_Repeat_Reward
{
    /// <summary>
    /// Result codes: 0 success, 2 DB error, 3 no such user, 100 not enough clears.
    /// </summary>
    public int result;  // 0:성공 / 2:DB 에러 / 3:해당유저없음 / 100:클리어 횟수 부족
}

public class S2C_AdvClear
{
    public int advClearResult;
    public int getExp;
    public int getGold;
    public int clearAdvIndex;
    public RewardItem[] reward_item;
    public int vip_bonus_gold;
    public int vip_bonus_exp;
    public int event_bonus_gold;
    public bool first_clear;
    public int eventGartherItemCount;
    public int getAccountExp;
}

public class RewardItem
{
    public int getItemId;
    public int getItemCount;
    public string getItemType;
}

public class C2S_Adv_UseFriend //친구의 몬스터 사용 여부
{
    public string uid;
}

public class S2C_AdvCleanUp
{
    /// <summary>
    /// Clear results keyed by stage for a cleanup run.
    /// </summary>
    public Dictionary<int, S2C_AdvClear> adv_cleanup;
    public Dictionary<int, int> use_portion;
}

public class S2C_AdvSecondGetItem
{
    public int result;
}

public class S2C_AdvStart
{
    //gdConstantsCS.AdvStartResult.ADVSTART_RESULT_SUCCESS
    public int advStartResult;
    /// <summary>
    /// auth_key must be echoed back in C2S_AdvClear.
    /// </summary>
    public int advIdx;
    public string auth_key;
}

public class S2C_Adv_Star_Reward
{
    public int result;
}
