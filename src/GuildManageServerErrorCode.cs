/// <summary>
/// Server error codes: 0 means no error; the others mean no guild, no membership or no permission.
/// </summary>
public enum GuildManageServerErrorCode
{
    None = 0,
    NoGuild,
    NoGuildMember,
    NoGuildPermit,
}
