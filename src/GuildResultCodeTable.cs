/// <summary>
/// Result codes of the guild join confirm reply, as int constants so they can be compared with
/// the raw result.
/// </summary>
public class GuildResultCodeTable
{
    public class Result
    {
        public const int Success            = 0;
        public const int ErrorNoGuild       = 1;
        public const int ErrorNoGuildMember = 2;
        public const int ErrorNoPermission  = 3;
        public const int Error_ApplyNotExsit = 4;   // 가입신청서 없음
        public const int Error_AlreadyGuild = 5;    // 이미 길드원
        public const int Error_RejectGuild  = 6;    // 가입신청 취소당함
        public const int Error_MaxMember    = 7;    // 정원 초과
    }
}
