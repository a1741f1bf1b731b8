/// <summary>
/// Three strategies valued 0 to 2, with None at -1.
/// </summary>
public enum GravityMoveStrategy
{
    None = -1,
    Character = 0,
    DropItem = 1,
    DamagePS = 2,
}
