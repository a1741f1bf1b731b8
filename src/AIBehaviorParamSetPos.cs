/// <summary>
/// 设置位置参数："X;Y;是否相对当前位置"。
/// </summary>
public class AIBehaviorParamSetPos : StateParamBase
{
    public float PosX = 0;
    public float PosY = 0;
    /// <summary>
    /// When true, AIBehaviorSetPos adds PosX/PosY to the character's current plane position instead
    /// of using them as an absolute point.
    /// </summary>
    public bool Relative = false;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        // Each field falls back on its own, so "3" alone yields X 3, Y 0, absolute.
        PosX = AIBehaviorUtil.GetFloat(arr, 0, 0);
        PosY = AIBehaviorUtil.GetFloat(arr, 1, 0);
        Relative = AIBehaviorUtil.GetBool(arr, 2, false);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(PosX, PosY, Relative);
    }
}
