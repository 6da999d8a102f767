public enum S2C_Guild_Manage_Invite_Cancel_Result
{
    kSucess = 0,
    kNoGuild,
    kNoGuildMember,
    kNoGuildPermission,
    kInviteNoUser,      // 초대한 유저 없음
    kInviteMember,      // 이미 길드원
    kInviteReject,      // 초대 거절
}
