/// <summary>
/// Reply with an int result and a hero uid.
/// </summary>
public class S2C_Town_Battle_UsePlacementHero {
    public int result;
    public int hero_uid;
}
