/// <summary>
/// 镜头移动参数："X;Y;镜头大小(-99 不变);时长"。
/// </summary>
public class AIBehaviorParamCameraMove : StateParamBase
{
    /// <summary>
    /// PosX and PosY are the camera position; z is taken from the camera follower when the move
    /// starts.
    /// </summary>
    public float PosX = 0;
    public float PosY = 0;
    public float Size = -99;
    /// <summary>
    /// Also sets AIBehaviorCameraMove's fallback end: Duration + 0.5 seconds, if no callback
    /// arrives.
    /// </summary>
    public float Duration = 1;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        PosX = AIBehaviorUtil.GetFloat(arr, 0, 0);
        PosY = AIBehaviorUtil.GetFloat(arr, 1, 0);
        Size = AIBehaviorUtil.GetFloat(arr, 2, -99);
        Duration = AIBehaviorUtil.GetFloat(arr, 3, 1);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(PosX, PosY, Size, Duration);
    }
}
