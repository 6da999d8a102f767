/// <summary>
/// Carries select_hero_idx and a hero table id.
/// </summary>
public class C2S_Select_Hero {
    public int select_hero_idx;
    public int table_id;
}
