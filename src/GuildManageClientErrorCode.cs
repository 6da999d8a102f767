/// <summary>
/// Client error codes of the guild join condition screen. They share GuildManageUI's numbering,
/// where each number names one failure point: a request that could not be sent, then a missing
/// packet, then a packet that could not be read. The set request has the same codes as in
/// GuildManage.
/// </summary>
public enum GuildManageClientErrorCode
{
    UI_State_Error = 17,
    PacketParsing_null_Error,
    Transmission_null_Error,
    UI_State_Error_Set,
    PacketParsing_null_Error_Set,
    Transmission_null_Error_Set,
}
