/// <summary>
/// 添加BUFF参数："Buff类型;是否加给目标;Buff参数"（Buff参数本身以 ';' 分隔，放在最后）。
/// </summary>
public class AIBehaviorParamAddBuff : StateParamBase
{
    public BuffType BuffType = BuffType.None;
    public bool ToTarget = false;
    public string BuffParam = string.Empty;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        BuffType = (BuffType)AIBehaviorUtil.GetInt(arr, 0, (int)BuffType.None);
        ToTarget = AIBehaviorUtil.GetBool(arr, 1, false);
        // GetRest keeps every field from index 2 on, so the buff's own ';'-separated parameters
        // survive and must stay last. ToString writes BuffType as its int.
        BuffParam = AIBehaviorUtil.GetRest(arr, 2);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join((int)BuffType, ToTarget, BuffParam);
    }
}
