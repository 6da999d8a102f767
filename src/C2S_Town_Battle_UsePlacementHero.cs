/// <summary>
/// Carries one hero uid as an int.
/// </summary>
public class C2S_Town_Battle_UsePlacementHero {
    public int hero_uid;
}
