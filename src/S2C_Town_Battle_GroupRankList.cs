/// <summary>
/// Reply holding one Rank_Info array.
/// </summary>
public class S2C_Town_Battle_GroupRankList {
    public Rank_Info[] town_battle_group_rank_list;
}
