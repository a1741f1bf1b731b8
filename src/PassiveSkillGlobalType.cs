/// <summary>
/// 状态型 为该侠客上状态加成
/// 触发型 可以添加BUFF效果
/// </summary>
public enum PassiveSkillGlobalType
{
    /// <summary>
    /// 状态型
    /// </summary>
    State,//状态型
    /// <summary>
    /// 触发型
    /// </summary>
    Trigger,//触发型

    /// <summary>
    /// Mix is implicitly 2, after State at 0 and Trigger at 1.
    /// </summary>
    Mix,//修整
}
