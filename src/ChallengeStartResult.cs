/// <summary>
/// Challenge start results run from 0 to 7, plus kUnknown at 98 and kDB_Error at 99.
/// </summary>
public enum ChallengeStartResult
{
    kSuccess = 0,
    kNotEnoughPP = 1,
    kInvalidAdvIdx = 2,
    kNotEnoughLevel = 3,
    kNotEnoughGold = 4,
    kNotEnoughPotion = 5,
    kNotOpenSecretFloor = 6,
    kTeamNotExist = 7,

    kUnknown = 98,
    kDB_Error = 99,
}
