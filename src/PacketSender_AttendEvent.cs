
/// <summary>
/// Attendance event messages: a popup request returns a result, last day, title and one slot per
/// day, and a claim request names a single day. Each slot keeps its raw itemType and attend ints
/// and exposes them cast to MailUI.TableType and Attend_State_Type.
/// </summary>
public class C2S_Attend_Event_Popup
{
	
}

public class S2C_Attend_Event_Popup
{
	public int result;
	public long lastDay;
	public Attend_Event_Slot[] attend_item;
    public string title;
}

public class Attend_Event_Slot
{
	public int day;
	public int itemID;
	public int itemType;
	public int attend;
	public int itemCount;

    public MailUI.TableType itemTypeEnum
    { get { return (MailUI.TableType)itemType; } }

    public Attend_State_Type attendType
    { get { return (Attend_State_Type)attend; } }
    
}


public class C2S_Attend_Event_Item_Get 
{
	public int day;
}

public class S2C_Attend_Event_Item_Get
{
	public int result;
}
