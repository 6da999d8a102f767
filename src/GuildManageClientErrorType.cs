/// <summary>
/// Client error codes of the guild invite screen, numbered after the highest code the other
/// guild manage screens use (37), so each number still names one failure point.
/// </summary>
public enum GuildManageClientErrorType
{
    kNoGuild = 38,                  // 리스트 요청: 길드 정보 없음
    kJsonInvalidError,              // 리스트 응답: 패킷 해석 실패
    kRecvPacketError,               // 리스트 응답: 패킷 없음
    kSelectDataNull,                // 초대 취소: 목록에 없는 유저
    kNotExist,                      // 초대 취소: user_uid 없음
    kInviteWrongStr,                // 초대 요청: 잘못된 이름
    kInviteUserJsonInvalidError,    // 초대 응답: 패킷 해석 실패
    kInviteUserRecvPacketError,     // 초대 응답: 패킷 없음
    kNotFindInData,                 // 슬롯 제거: 목록에 없는 유저
    kRemoveSlotSelectDataNull,      // 슬롯 제거: 선택 정보 없음
}
