/// <summary>
/// Stage numbers for SwitchStage of the equipment screens; the list is stage 0.
/// </summary>
public class Stage
{
	public const int kList = 0;
}
