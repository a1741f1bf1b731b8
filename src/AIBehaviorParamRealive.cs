/// <summary>
/// 复活参数："复活后是否无敌"。
/// </summary>
public class AIBehaviorParamRealive : StateParamBase
{
    /// <summary>
    /// Default true. Parse keeps it when the first field is missing or empty.
    /// </summary>
    public bool Invincible = true;

    public override void Parse(string str)
    {
        // Only field 0 is read: "0" or "False" gives false, and any other non-empty text gives
        // true.
        Invincible = AIBehaviorUtil.GetBool(AIBehaviorUtil.SplitParam(str), 0, true);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Invincible);
    }
}
