// The two skills of a summon, as indexes of its skill use counts.
public enum ESummonSkill
{
	kESummonSkill1,
	kESummonSkill2,
}
