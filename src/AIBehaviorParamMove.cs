/// <summary>
/// 移动参数："X;Y;是否相对当前位置;速度倍率;最长时间"。
/// </summary>
public class AIBehaviorParamMove : StateParamBase
{
    public float PosX = 0;
    public float PosY = 0;
    /// <summary>
    /// When true, PosX and PosY are added to the character's position at Trigger instead of being
    /// absolute.
    /// </summary>
    public bool Relative = false;
    /// <summary>
    /// Passed to MoveCtrl.MovingTo as the speed multiplier; 1 by default.
    /// </summary>
    public float SpeedRate = 1;
    /// <summary>
    /// Seconds before AIBehaviorMoveTo ends the move unfinished.
    /// </summary>
    public float Time = 10;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        PosX = AIBehaviorUtil.GetFloat(arr, 0, 0);
        PosY = AIBehaviorUtil.GetFloat(arr, 1, 0);
        Relative = AIBehaviorUtil.GetBool(arr, 2, false);
        SpeedRate = AIBehaviorUtil.GetFloat(arr, 3, 1);
        Time = AIBehaviorUtil.GetFloat(arr, 4, 10);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(PosX, PosY, Relative, SpeedRate, Time);
    }
}
