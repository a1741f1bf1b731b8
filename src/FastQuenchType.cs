/// <summary>
/// Four lowercase members valued 0 through 3, with none first.
/// </summary>
public enum FastQuenchType
{
    none = 0,
    attack = 1,
    defanse = 2,
    health = 3
}
