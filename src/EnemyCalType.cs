/// <summary>
/// Two calculation kinds valued 1 and 2 after None at 0.
/// </summary>
public enum EnemyCalType
{
    None = 0,
    BoxColliderr = 1,
    AllEnemy = 2
}
