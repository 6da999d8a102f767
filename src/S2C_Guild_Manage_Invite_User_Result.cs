public enum S2C_Guild_Manage_Invite_User_Result
{
    kSucess = 0,
    kNoGuild,
    kNoGuildMember,
    kNoGuildPermission,
    kInviteNoUser,          // 유저 없음
    kInviteMember,          // 이미 길드원
    kInviteOtherGuild,      // 타 길드에 가입중
    kMaxUser,               // 초대 인원 초과
    kLeaveMember,           // 탈퇴 후 대기 시간
    kOverMaxMember,         // 길드 인원 초과
    kRestrictAdvStage,      // 모험 조건 미달
    kRestrictAccountLv,     // 계정 레벨 조건 미달
    kAlreadInvite,          // 이미 초대함
    kRestrictPlunderGrade,  // 약탈 등급 조건 미달
}
