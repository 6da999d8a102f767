/// <summary>
/// The server is expected to assign the raid and return it in S2C_Goblin_Occurrence.
/// </summary>
public class C2S_Goblin_BattleStart
{
    /// <summary>
    /// Together with seq, identifies the raid entry received in GoblinInfo.
    /// </summary>
    public int plunder_schedule_id;   //침공 Table ID
    public int seq;
    public bool is_auto_skill;
}
