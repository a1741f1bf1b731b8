/// <summary>
/// Two members, HeadIcon at 0 and HeadFrame at 1.
/// </summary>
public enum HeadHudType
{
    HeadIcon = 0,
    HeadFrame = 1
}
