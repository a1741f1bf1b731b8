/// <summary>
/// None at 0 and three properties at 1, 2 and 3.
/// </summary>
public enum CardPropertyChinesseType
{
    None = 0,
    攻击 = 1,
    防御 = 2,
    血量 = 3
}
