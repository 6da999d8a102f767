/// <summary>
/// Reply holding one Rank_Info array.
/// </summary>
public class S2C_Town_Battle_RankList {
    public Rank_Info[] town_battle_rank_list;
}
