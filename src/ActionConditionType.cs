/// <summary>
/// Trigger kinds for actions; _Cri variants are the critical-hit forms.
/// </summary>
public enum ActionConditionType
{
    kNone = 0,
    kAttack,                    // 공격
    kAttack_Cri,                // 공격 치명타
    kSkillAttack,               // 스킬
    kSkill_Cri,                 // 스킬 치명타
    kDamage,                    // 공격 받음
    kDamage_Cri,                // 공격 받음 치명타
    kEnemy_Die,                 // 적 죽음
}
