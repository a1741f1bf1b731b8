/// <summary>
/// 设置目标参数："目标类型"（AIGetTargetType）。
/// </summary>
public class AIBehaviorSetTargetParam : StateParamBase
{
    public AIGetTargetType TargetType = AIGetTargetType.GetEnemyWithClosest;

    public override void Parse(string str)
    {
        // The integer is cast straight to AIGetTargetType, and ToString writes that same number
        // back. A missing or unparsable field gives GetEnemyWithClosest.
        TargetType = (AIGetTargetType)AIBehaviorUtil.GetInt(AIBehaviorUtil.SplitParam(str), 0, (int)AIGetTargetType.GetEnemyWithClosest);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join((int)TargetType);
    }
}
