/*
 * Event list messages: an empty request, and a reply holding the active events (id, titles, end
 * time in seconds), one hero enchant rate and several int-to-int rate dictionaries.
 */
using System.Collections.Generic;

public class C2S_Event_List
{
}
public class ActiveEventInfo
{
    public int id;
    public string title;
    public string sub_title;
    public int end_time_seconds;
}
public class S2C_Event_List
{
    public ActiveEventInfo[] event_list;
    public Dictionary<int, int> item_enchant_up_rate;
    public int hero_enchant_up_rate;
    public Dictionary<int, int> make_item_up_rate;
    public Dictionary<int, int> adv_gold_up_rate;
    public Dictionary<int, int> resource_up_rate;
	public Dictionary<int, int> makeItemsRate;
}
