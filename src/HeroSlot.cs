/// <summary>
/// Hero class types, the values of HeroTableData.HeroType.
/// </summary>
public class HeroSlot
{
	public enum HeroType
	{
		AttackType = 0,
		DefenseType,
		SupportType,
		AlmightyType,
		MaterialType,
	}
}
