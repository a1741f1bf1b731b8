namespace PG
{
    /// <summary>
    /// Aliased as Debug by TownPopAwardPanel and TownPopAwardItem; they call nothing on it.
    /// </summary>
    public static class DebugEx
    {
    }
}
