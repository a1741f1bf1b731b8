/// <summary>
/// Four target kinds valued 1 through 4 after None at 0.
/// </summary>
public enum EffectTargetType
{
    None = 0,
    Friend = 1,
    Own = 2,
    Enemy = 3,
    All = 4
}
