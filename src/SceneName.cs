/// <summary>
/// 场景名称
/// </summary>
public enum SceneName
{
    /// <summary>
    /// Members are implicit, so MainMenu is 0, None is 3 and StoryReview 4.
    /// </summary>
    MainMenu,
    Level,
    Test,
    None,
    StoryReview
}
