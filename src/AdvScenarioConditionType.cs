/// <summary>
/// Scenario trigger points, either when an adventure starts or when it is cleared.
/// </summary>
public enum AdvScenarioConditionType
{
    kAdventureStart,
    kAdventureClear,
}
