/// <summary>
/// Reply with a start result, target nickname and town table id, town objects, defence record,
/// guardians, grade, main hero table id and auth key.
/// </summary>
public class S2C_Town_Battle_Revenge_Start {
    public int town_battle_revenge_start_result;
    public string nickname;
    public int town_table_id;
    public TownObjectInfo[] town_objects;
    public int defence_win_count;
    public int defence_lose_count;
    public GuardianInfo[] guardian_list;
    public int townbattle_grade;
    public int main_hero_tid;
    public string auth_key;
}
