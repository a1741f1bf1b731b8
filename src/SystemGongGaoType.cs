/// <summary>
/// System announcements (InformationShare ids), passed as plain ints.
/// </summary>
public static class SystemGongGaoType
{
    /// <summary> A player unlocked an SSR card. </summary>
    public const int UNLOCK_SSRCARD = 0;
}
