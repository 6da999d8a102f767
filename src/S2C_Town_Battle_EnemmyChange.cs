/// <summary>
/// Reply with a result and a target's uid, nickname, town table id, objects, defence record, leader
/// hero, leader level, rank, grade and guardians.
/// </summary>
public class S2C_Town_Battle_EnemmyChange {
    public int result;
    public string uid;
    public string nickname;
    public int town_table_id;
    public TownObjectInfo[] town_objects;
    public int defence_win_count;
    public int defence_lose_count;
    public int leader_hero_tid;
    public int leader_account_level;
    public int townbattle_rank;
    public int townbattle_grade;
    public GuardianInfo[] guardian_list;
}
