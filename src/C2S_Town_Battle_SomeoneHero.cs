/// <summary>
/// Carries a uid plus own and target guild ids, all as strings.
/// </summary>
public class C2S_Town_Battle_SomeoneHero {
    public string uid;
    public string my_guild_id;
    public string target_guild_id;
}
