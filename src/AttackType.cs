/// <summary>
/// Attack kinds: normal is 0 and range is 1.
/// </summary>
public enum AttackType
{
    eAttack_Normal,
    eAttack_Range,
}
