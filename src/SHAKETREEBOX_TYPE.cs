/// <summary>
/// Two shake-tree box kinds: LEVEL 0 and COUNT 1.
/// </summary>
public enum SHAKETREEBOX_TYPE
{
	LEVEL,
	COUNT
}
