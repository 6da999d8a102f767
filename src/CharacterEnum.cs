/// <summary>
/// Character limit constants: 2 base attacks, 4 skills and 7 costumes.
/// </summary>
public enum CharacterEnum
{
    kMaxBaseAttackCount = 2,
    kMaxSkillCount = 4,
    kMaxCostume = 7,
}
