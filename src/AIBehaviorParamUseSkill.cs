/// <summary>
/// 使用技能参数："技能序号;次数;最长时间;是否面向目标"。
/// 技能序号 -1 为普通攻击（次数为连击段数），0 起为第几个可用的技能。
/// </summary>
public class AIBehaviorParamUseSkill : StateParamBase
{
    public int SkillIndex = -1;
    /// <summary>
    /// For normal attacks, the running count of accepted uses also picks the combo stage: use n
    /// takes normal skill n modulo the number of normal skills.
    /// </summary>
    public int Times = 1;
    /// <summary>
    /// Seconds after which AIBehaviorUseSkill ends even if uses remain.
    /// </summary>
    public float MaxTime = 5;
    public bool FaceTarget = true;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        SkillIndex = AIBehaviorUtil.GetInt(arr, 0, -1);
        Times = AIBehaviorUtil.GetInt(arr, 1, 1);
        MaxTime = AIBehaviorUtil.GetFloat(arr, 2, 5);
        FaceTarget = AIBehaviorUtil.GetBool(arr, 3, true);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(SkillIndex, Times, MaxTime, FaceTarget);
    }
}
