/// <summary>
/// Reply with an int result, an array of normal rewards and a single special reward, each reward
/// being an item id and count.
/// </summary>
public class S2C_Goblin_BattleEnd {
    public int result;
    public GoblinCastleReward[] normal_reward;
    public GoblinCastleReward special_reward;
}

public class GoblinCastleReward {
    public int item_id;
    public int item_count;
}
