/// <summary>
/// 场景名称
/// </summary>
public enum SceneName
{
    /// <summary>
    /// Members are implicit, so MainMenu is 0 and None is 3, the last.
    /// </summary>
    MainMenu,
    Level,
    Test,
    None
}
