/*
 * Event mission messages: the reply lists missions with counts, completion flags and update times
 * under a schedule id; the reward request and reply carry one mission id.
 */
using UnityEngine;
using System.Collections.Generic;

public class C2S_Event_Mission
{
	
}

public class S2C_Event_Mission
{
	public int result;
	public int ScheduleID;
	public int openDay;
	public List<EventMissionList> List;
}

public class EventMissionList
{
	public int ID;
	/// <summary>
	/// The field starts false, so it stays false when the payload omits it.
	/// </summary>
	public bool isComplete = false;
	public int count;
    public long updateTime;
}

public class C2S_Event_Mission_Reward
{
	public int id;
}

public class S2C_Event_Mission_Reward
{
	public int result;
	public int id;
}
