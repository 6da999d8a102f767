/*
 * Event popup messages: a popup request with OS, open type and popup id; a count request by open
 * type; and an account reward request with popup id and level. Each reply carries a result code,
 * and the popup reply adds popup ids, purchase state, expiry and a growth dictionary.
 */
using System.Collections.Generic;

public class C2S_Event_Popup
{
	public string os;
	public int popup_open_type; // 1:로비,2:메인메뉴,3:모험종료후,4:타운종료후,5:이벤트웹,6:이벤트리스트,7:탈것구매
    public int popup_id;
}

public class S2C_Event_Popup
{
	public int     result;
	public int[]   popup_ids;
    public int popup_id;
    
    public int isBuy;
    public long expireTime;
    
    Dictionary<int, int> _isGrow = new Dictionary<int,int>();
    public Dictionary<int, int> isGrowthGet
    {
        get
        {
            return _isGrow;
        }
        // Null or empty input is swapped for a fresh empty dictionary, and the field starts
        // non-null, so the getter never returns null; assigning null leaves Count at 0.
        set
        {
            if (null == value || value.Count == 0)
            {
                _isGrow = new Dictionary<int, int>();
            }
            else
            {
                _isGrow = value;
            }
        }
    }
}


public class C2S_Event_Count
{
	public int openType; // 1:로비,2:메인메뉴클릭,3:모험종료후,4:타운종료후,5:이벤트웹,6:이벤트리스트,7:탈것변경
}

public class S2C_Event_Count
{
	public int result;
}

public class C2S_Event_Reward_Aaccount
{
	public int popup_id;
    public int level;
}
public class S2C_Event_Reward_Aaccount
{
	public int result;
}
