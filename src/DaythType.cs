/// <summary>
/// Days valued 1 through 7 after None at 0.
/// </summary>
public enum DaythType
{
    None = 0,
    First = 1,
    Second = 2,
    Third = 3,
    Fourth = 4,
    Fifth = 5,
    Sixth = 6,
    Seventh = 7,
    Seven = 7,      // 第七天（同Seventh）
}
