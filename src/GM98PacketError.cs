/// <summary>
/// Client-side error codes of the guild production screens, shown through GuildMakeUI.ClientError.
/// </summary>
public enum GM98PacketError
{
    Client_ERR_Send_Error_with_No_Guild_ID = 1,     // 목록 요청: 길드 정보 없음
    Client_ERR_Recv_Json_Parsing,                   // 목록 응답: 패킷 해석 실패
    Client_ERR_Recv_Packet_Null,                    // 목록 응답: 패킷 없음
    Client_ERR_Send_Error_with_No_User_UID,         // 보상 요청: 길드 정보 없음
    Client_ERR_Send_Error_with_No_Target_UID,       // 보상 요청: 대상 없음
    Client_ERR_Reward_Recv_Error_with_No_User_UID,  // 보상 응답: 대상 없음
    Client_ERR_Reward_Recv_Json_Parsing,            // 보상 응답: 패킷 해석 실패
    Client_ERR_Reward_Recv_Packet_Null,             // 보상 응답: 패킷 없음
}
