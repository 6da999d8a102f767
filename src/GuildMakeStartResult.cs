public enum GuildMakeStartResult
{
    kSuccess = 0,
    kErrorNoGuild,
    kErrorNoGuildMember,
    kErrorGuildPermit,
    kErrorCoin,     // 길드 코인 부족
    kErrorRuby,     // 보석 부족
}
