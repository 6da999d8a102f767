/// <summary>
/// Server results of the guild production list and reward requests. Each request counts from its
/// own 0 (success), so the list and reward members share values.
/// </summary>
public enum GM98100Error
{
    ERR_List_Success_OK = 0,
    ERR_List_No_Guild,
    ERR_List_No_Member,
    ERR_List_No_Guild_Permit,

    ERR_Reward_Success_OK = 0,
    ERR_Reward_No_Guild,
    ERR_Reward_No_Guild_Member,
    ERR_Reward_No_Guild_Permit,
    ERR_Reward_Standby_State,               // 생산 대기 상태
    ERR_Reward_Progress_State,              // 생산 진행 상태
    ERR_Reward_No_Transfer_User,            // 이전받을 유저 없음
    ERR_Reward_Transfer_User_Is_Not_Member, // 이전받을 유저가 길드원이 아님
    ERR_Reward_No_Special_Item,             // 특별 아이템 없음
    ERR_Reward_Already_Get_Reward,          // 이미 보상 받음
}
