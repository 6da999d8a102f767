/// <summary>
/// Server results of the guild support requests.
/// </summary>
public enum ServerReceivedResultEnum
{
    Success = 0,
    NotExistGuild,
    NotExistGuildMember,
    NotHavePermission,
}
