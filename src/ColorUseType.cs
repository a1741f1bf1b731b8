/// <summary>
/// Three text colors valued 0, 1 and 2.
/// </summary>
public enum ColorUseType
{
    RED_TEXT = 0,
    GREEN_TEXT = 1,
    BROWN_TEXT = 2
}
