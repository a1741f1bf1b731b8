/// <summary>
/// Explore items by effect (CaveRushExploreSaveInfo.ExploreItemType).
/// </summary>
public enum CaveRushExploreType
{
    /// <summary> A trap: its HP change is a loss. </summary>
    TriggerBad = (int)ExploreItemType.Trap,
}
