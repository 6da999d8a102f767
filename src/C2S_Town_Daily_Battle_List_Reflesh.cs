/// <summary>
/// Message class with no fields, so it carries no data.
/// </summary>
public class C2S_Town_Daily_Battle_List_Reflesh {
}
