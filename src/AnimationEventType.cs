/// <summary>
/// Animation event kinds for normal and skill hits.
/// </summary>
public enum AnimationEventType
{
    Attacked,           // 평타공격
    SkillAttacked,      // 스킬공격
}
