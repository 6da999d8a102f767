/// <summary>
/// Battle condition kinds, from kNone at 0 through three gates.
/// </summary>
public enum BattleConditionTypeEnum
{
    kNone = 0,
    kProduction,
    kMain,
    kGate1,
    kGate2,
    kGate3,
}
