/// <summary>
/// Reply with a result, hero groups, ally hero infos, guild buffs, a constellation id and a leader
/// table id.
/// </summary>
public class S2C_Town_Battle_SomeoneHero {
    public int result;
    public Town_Battle_SomeoneHero_Info[] someone_hero_list;
    public Town_Battle_HeroInfo[] ally_hero_list;
    public GuildBuff[] guildBuff;
	public int constellation_id;
	public int leader_table_id;
}
