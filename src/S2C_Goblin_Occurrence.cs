/// <summary>
/// Reply with an int result, whose only listed code is 0 for success, and GoblinInfo entries.
/// </summary>
public class S2C_Goblin_Occurrence {
    public enum S2C_GOBLIN_OCCURRENCE_RESULT {
        S2C_GOBLIN_OCCURRENCE_RESULT_SUCCESS = 0 
    };
    public int result;
    public GoblinInfo[] goblin_info;
}
