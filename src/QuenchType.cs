/// <summary>
/// Two quenching modes: Normal 0 and Elaborate 1.
/// </summary>
public enum QuenchType
{
    Normal,
    Elaborate,
}
