/// <summary>
/// Result codes: 0 is success; the others mean no guild, no membership or no permission.
/// </summary>
public enum GuildMakeGetResult
{
    kSuccess = 0,
    kErrorNoGuild,
    kErrorNoGuildMember,
    kErrorGuildPermit,
}
