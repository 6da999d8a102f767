/*
 * Gather event messages: a list request returns each event's progress counts, end time, int-keyed
 * reward table and refresh counters. Follow-up requests by event_id claim a reward, refresh, or
 * fetch rankings. A separate empty request fetches rank rewards grouped by an int key.
 */
using System.Collections.Generic;

public class GatherRewardItemInfo
{
    public int rewatd_type;
    public int table_id;
    public int count;
    public int price;
}
public class GatherEventInfo
{
    public int event_id;
    public int event_type;
    public int gather_item_table_id;
    public bool is_active;
    public int current_gather_item_count;
    public int total_gather_item_count;
    public string event_name;
    public int end_time_seconds;
    public Dictionary<int, GatherRewardItemInfo> reward_list;
    public int get_reward_idx;
    /// <summary>
    /// The refresh reply returns only the new reflesh_count, so the maximum is available only from
    /// the list reply.
    /// </summary>
    public int max_reflesh_count;
    public int reflesh_count;
}

public class C2S_Event_Gather_List
{

}

public class S2C_Event_Gather_List
{
    public GatherEventInfo[] event_list;
}

public class C2S_Event_Gather_GetReward
{
    public int event_id;
}

public class S2C_Event_Gather_GetReward
{
    public int result;
    public int get_reward_idx;
}

public class C2S_Event_Gather_Reflesh
{
    public int event_id;
}

public class S2C_Event_Gather_Reflesh
{
    public int result;
    public int reflesh_count;
}

public class EventGatherRankUserInfo
{
    public int rank;
    public string nickname;
    public int total_get_count;
}

public class C2S_Event_Gather_RankList
{
    public int event_id;
}

public class S2C_Event_Gather_RankList
{
    public EventGatherRankUserInfo[] top_list;
    /// <summary>
    /// Separate array of rank entries beside the scalar rank and rank_rate fields.
    /// </summary>
    public EventGatherRankUserInfo[] my_rank_list;
    public int rank;
    public int rank_rate;
}

public class C2S_Event_Gather_RankRewardList
{

}

public class EventGatherRankRewardItem
{
    public int rewatd_type;
    public int table_id;
    public int count;
}

public class EventGatherRankRewardInfo
{
    public int reward_slot_idx;
    public EventGatherRankRewardItem[] reward_items;
}

public class S2C_Event_Gather_RankRewardList
{
    /// <summary>
    /// Each key maps to an array of reward slots, and each slot holds its own item array.
    /// </summary>
    public Dictionary<int, EventGatherRankRewardInfo[]> reward_list;
}
