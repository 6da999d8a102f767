/// <summary>
/// Reward table types, numbered as the server's table types (2 hero, 3 item).
/// </summary>
public enum REWARD_TYPE
{
    HERO = 2,
    ITEM = 3,
}
