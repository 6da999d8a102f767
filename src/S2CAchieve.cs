/*
 * Message shapes for achievements. A list request carrying update_time is answered with
 * AchieveInfo entries and a new update_time. A reward request by id gets a result code, and a
 * completion notice carries finish_uid.
 */
using UnityEngine;

//업적 목록 요청
public class C2S_Achieve_List
{
    public long update_time;
}

public class S2C_Achieve_List
{
    public AchieveInfo[] infos;
    public long update_time;
}

//업적 정보
public class AchieveInfo
{
    public int id;
    public int count;
    public bool reward;
    public long update_time;
    public AchievementTableData _data;
}

public class C2S_Achieve_Reward
{
    public int id;
}

public class S2C_Achieve_Reward
{
    public int result;
}

//업적달성완료 확인 응답
public class S2C_Achieve_Notice
{
    public int finish_uid;
}
