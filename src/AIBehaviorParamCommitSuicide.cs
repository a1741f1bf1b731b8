/// <summary>
/// 自杀参数："是否强制"。
/// </summary>
public class AIBehaviorParamCommitSuicide : StateParamBase
{
    /// <summary>
    /// Passed to CharacterBase.CommitSuicide. It is the only field, so the parameter string is one
    /// boolean.
    /// </summary>
    public bool Force = false;

    public override void Parse(string str)
    {
        Force = AIBehaviorUtil.GetBool(AIBehaviorUtil.SplitParam(str), 0, false);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Force);
    }
}
