/// <summary>
/// Appearance trigger kinds; kNormal is 0 and the others count upward from it.
/// </summary>
public enum AppearTypeEnum
{
    kNormal = 0,
    kStepJoinAfterTime,
    kOtherMonsterStepAllDead,
    kSightDistance,
    kHide,
    kHideMonsterCall,
    kOtherGroupStepAllDead,
    kOtherMonsterGroupCall,
}
