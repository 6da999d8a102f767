/// <summary>
/// Reply with an int result and a new array of daily list entries.
/// </summary>
public class S2C_Town_Daily_Battle_List_Reflesh {
    public int result;
    public Town_Daily_Battle_List_Info[] daily_list;
}
