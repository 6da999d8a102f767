using System.Collections.Generic;

/// <summary>
/// Reply with an int result, whose only code is 0 for success, and an int-to-int count map.
/// </summary>
public class S2C_Town_Daily_Battle_PlayStart {
    public int result;
    public Dictionary<int, int> eventGartherItemCountList;
    public enum RESULT {
        SUCCESS = 0
    };
}
