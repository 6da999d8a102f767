/// <summary>
/// Reply with play points and their charge time, score, grade table id, attack and defense win and
/// loss counts, and rank figures.
/// </summary>
public class S2C_Town_Battle_Info {
    public int town_battle_play_point;
    public int town_battle_play_point_charge_time_seconds;
    public int score;
    private int _grade_table_id;
    public int grade_table_id {
        get { return _grade_table_id; }
        // Non-positive grade ids are replaced before storing, so 0 and -5 both read back as 1001.
        set {
            if( value <= 0 ) {
                 value = 1001;
            }
            _grade_table_id = value;
        }
    }
    public int attack_win_count;
    public int attack_lose_count;
    public int defense_win_count;
    public int defense_lose_count;
    public int cur_rank_all;
    public int cur_rank_group;
    public int cur_total_user_count;
}
