/// <summary>
/// Three character kinds valued 1 to 3 after None at 0.
/// </summary>
public enum CharacterType
{
    None = 0,
    Role = 1,
    Partner = 2,
    Enemy = 3
}
