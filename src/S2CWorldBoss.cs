using UnityEngine;

//월드보스 정보 가져오기 요청
public class C2S_WorldBossRaid_Info
{
}

public class S2C_WorldBossRaid_Info
{
    public int result; //WORLD_BOSS_RESULT

    //오늘 자신이 참가한 횟수
    public int joinCnt;

    /// <summary>
    /// Cash-paid join count, separate from joinCnt.
    /// </summary>
    public int cashJoin;
    //현재 월드 보스 번호.
    public int bossID;

    //랭킹
    public int rank;

    //주간랭킹 상위퍼센트
    public int rank_per;

    //최고 기록
    public int my_bestDamage;

    //이번주 횟수.
    public int weekly_joincount;

    public int daily_bestDamage;

    //현재 시즌 유무
    public bool isSeasonStart;

    //시즌 마감 타임
    public int season_endTime;
    //다음 시즌 시작 타임
    public int season_maxEndTime;

    /// <summary>
    /// Season times are plain ints sent by the server.
    /// </summary>
    public int season_startTime;

    public int season_maxStartTime;

    //보상 받을수 있는 타임
    public int reward_time;

    //보상 종료 타임
    public int reward_maxTime;

    public int join_reward_id;
}

public class C2S_BossRaid_Start
{
    public int bossID;
    public int cashjoin;
}

public class S2C_BossRaid_Start
{
    public int result;
    /// <summary>
    /// This key must be sent back in C2S_BossRaid_End.
    /// </summary>
    public string auth_key;
}

public class C2S_BossRaid_End
{
    public int Idx;
    /// <summary>
    /// The key from S2C_BossRaid_Start.
    /// </summary>
    public string auth_key;
    public int damage;
}

public class S2C_BossRaid_End
{
    public int result;
    public int bestDamage;//이번클리어의 데미지
    public int score_reward; //스코어 보상으로 얻은 보석량.
    public RewardItem reward_item; // 종료 보상으로 주는 아이템

}

public class C2S_BossRaid_Rank_All
{
    /// <summary>
    /// Requested rank range runs from start_rank to end_rank.
    /// </summary>
    public int start_rank;
    public int end_rank;
}

public class S2C_BossRaid_Rank_All
{
    public int result;
    public Rank_Info[] bossRaid_rank_all_list;
}

// * * 월드보스 상점

public class C2S_Raid_Shop_Info
{
    //	필요한 데이터 없음
}

public class S2C_Raid_Shop_Info
{
    public int redCoin; // 보유 점수(빨간코인)
}

public class C2S_Raid_Shop_Purchase
{
    public int id;
}

public class S2C_Raid_Shop_Purchase
{
    public int result;
    public int redCoin;//보유 점수(빨간코인)
    /// <summary>
    /// Purchased entries as item table ids.
    /// </summary>
    public ShopProduct[] buy_items; //구매한 아이템테이블 아이디 710008 이런 형식
}

//월드보스 끝 보상 요청
public class C2S_WolrdBossRaid_Reward
{
}

//체력 체크 요청
public class C2S_WorldBossRaid_TimeCheck
{
}

public class S2C_WorldBossReid_TimeCheck
{
    public int result;
    // 스킬 쿨타임 남은 시간.
    public int time;
}
