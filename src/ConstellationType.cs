/// <summary>
/// The twelve zodiac constellations are numbered 1 to 12, between kNone at 0 and kMax at 13.
/// </summary>
public enum ConstellationType
{
    kNone = 0,
    kAquarius = 1,
    kPisces = 2,
    kAries = 3,
    kTaurus = 4,
    kGemini = 5,
    kCancer = 6,
    kLeo = 7,
    kVirgo = 8,
    kLibra = 9,
    kScorpio = 10,
    kSagittarius = 11,
    kCapricorn = 12,
    kMax = 13,
}
