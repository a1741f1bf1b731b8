/// <summary>
/// Explicit states run 0 to 2, then Null is implicitly 3 and Initing 4.
/// </summary>
public enum CharacterState
{
    Reaady = 0,
    Fighting = 1,
    Dying = 2,
    Null,
    Initing,
}
