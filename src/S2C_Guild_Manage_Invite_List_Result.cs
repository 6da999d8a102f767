/// <summary>
/// Result codes of the guild invite list request; 0 means success.
/// </summary>
public enum S2C_Guild_Manage_Invite_List_Result
{
    kSuccess = 0,
    kNoGuild,
    kNoGuildMember,
    kNoGuildPermission,
}
