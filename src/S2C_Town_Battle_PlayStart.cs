using System.Collections.Generic;

/// <summary>
/// Reply with an int result (0 for success, 1 for already revenged) and an int-to-int
/// eventGartherItemCountList.
/// </summary>
public class S2C_Town_Battle_PlayStart {
    public int result;
    public Dictionary<int, int> eventGartherItemCountList;
    public enum RESULT {
        SUCCESS = 0,
        ALREADY_REVENGED
    };
}
