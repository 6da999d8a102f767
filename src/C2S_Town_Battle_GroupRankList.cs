/// <summary>
/// Carries a start rank and an end rank as ints.
/// </summary>
public class C2S_Town_Battle_GroupRankList {
    public int start_rank;
    public int end_rank;
} 
