/// <summary>
/// Two recovery modes: Smelt 0 and ReNew 1.
/// </summary>
public enum RecoveryType
{
    Smelt,
    ReNew,
}
