/// <summary>
/// Three states: None at -1, Hide at 0 and Show at 1.
/// </summary>
public enum AirWallShowState
{
    None = -1,
    Hide = 0,
    Show = 1,
}
