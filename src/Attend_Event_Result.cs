/// <summary>
/// Result of the attendance event popup request.
/// </summary>
public enum Attend_Event_Result
{
    kSuccess = 0,
    kNotEven,   // 진행중인 이벤트 없음
}
