/// <summary>
/// Attendance states with the explicit values 0, 1 and 2.
/// </summary>
public enum Attend_State_Type
{
    GetAttend = 0,
    AttendOK = 1,
    NotAttend = 2,
}
