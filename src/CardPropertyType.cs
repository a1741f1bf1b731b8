/// <summary>
/// Three properties valued 1 through 3 after None at 0.
/// </summary>
public enum CardPropertyType
{
    None = 0,
    AttackProperty = 1,
    DefenceProperty = 2,
    HealthProperty = 3,
}
