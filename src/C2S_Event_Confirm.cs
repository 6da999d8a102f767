
/// <summary>
/// Single-field message carrying the popup_id of an event popup to confirm.
/// </summary>
public class C2S_Event_Confirm
{
	public int popup_id;
}
