/// <summary>
/// Game content areas: kNone is 0, then kHero at 1 through kAosCoupon at 13.
/// </summary>
public enum ContentsType
{
    kNone = 0,
    kHero,
    kPictureBook,
    kGuild,
    kShop,
    kCastle,
    kPvp,
    kAdv,
    kChat,
    kMail,
    kAchievement,
    kEventMission,
    kIosCoupon,
    kAosCoupon,
}
