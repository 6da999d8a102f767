/// <summary>
/// Country codes: kNone is 0, then kKorea at 1 through kRussia at 14.
/// </summary>
public enum CountryTypeEnum
{
    kNone = 0,
    kKorea,
    kChina,
    kJapan,
    kUSA,
    kFrance,
    kBritain,
    kGermany,
    kSpain,
    kItalia,
    kNetherlands,
    kNorway,
    kPortugal,
    kTurkey,
    kRussia,
}
