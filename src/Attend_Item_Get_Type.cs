/// <summary>
/// Outcomes of claiming an attendance item, with Success as value 0.
/// </summary>
public enum Attend_Item_Get_Type
{
    Success,
    kAlreadyGet,
    kNotEnoughDay,
    kNotEvent,
}
