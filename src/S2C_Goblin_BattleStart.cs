/// <summary>
/// Reply with a result, town objects, hero groups, guardians and an auth key.
/// </summary>
public class S2C_Goblin_BattleStart {
    public int result; 
    public TownObjectInfo[] object_info;
    public Town_Battle_SomeoneHero_Info[] hero_list;
    public GuardianInfo[] guardian_list;
    public string auth_key;
}
