/// <summary>
/// Indexes of HeroUIInfo's place buttons.
/// </summary>
public enum PlaceButtonEnum
{
	kEnum_Place = 0,
	kEnum_CancelPlace,
}
