/// <summary>
/// 设定朝向参数："朝向类型"：0 面向目标，1 朝左，2 朝右，3 出生朝向。
/// </summary>
public class AIBehaviorSetFaceParam : StateParamBase
{
    public int FaceType = 0;

    public override void Parse(string str)
    {
        FaceType = AIBehaviorUtil.GetInt(AIBehaviorUtil.SplitParam(str), 0, 0);
    }

    public override string ToString()
    {
        // ToString gives back only FaceType, using the same AIBehaviorUtil helpers that Parse
        // reads it with.
        return AIBehaviorUtil.Join(FaceType);
    }
}
