/// <summary>
/// Two mask states, Hide at 0 and Loading at 1.
/// </summary>
public enum HudLoadingMaskState
{
    Hide = 0,
    Loading = 1
}
