namespace PG
{
    /// <summary>
    /// The Debug of the town's award pop-up (TownPopAwardPanel, TownPopAwardItem).
    /// </summary>
    public static class DebugEx
    {
    }
}
