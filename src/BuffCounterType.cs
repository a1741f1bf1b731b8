/// <summary>
/// Five counter kinds valued 0 through 4, with None first.
/// </summary>
public enum BuffCounterType
{
    None = 0,
    Add = 1,
    TimeBomb = 2,
    Attack = 3,
    BeAttack = 4
}
