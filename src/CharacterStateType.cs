/// <summary>
/// Character states from eIdle at 0 to eRun at 21; eNone is 15, not 0.
/// </summary>
public enum CharacterStateType
{
    eIdle,
    eAttack,
    eSkill,
    eDamaged,
    eDead,
    eHide,
    eShow,
    eNextPosition,
    eMove,
    eStun,
    eWait,
    eKnockBack,
    eMoveBack,
    eTown,
    eEvastion,
    eNone,
    eHit,
    ePassive,
    eHyperProtection,
    eChase,
    eStop,
    eRun,
}
