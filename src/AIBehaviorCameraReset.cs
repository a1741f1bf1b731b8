/// <summary>
/// 镜头重置：镜头回到移动前的位置和大小（0.5 秒），然后结束。
/// </summary>
public class AIBehaviorCameraReset : AIBehaviorTimed
{
    private const float RESET_TIME = 0.5f;

    protected override void Act()
    {
        if (CameraManager.Instance != null)
        {
            CameraManager.Instance.StopCameraDirectorMove();
        }
    }

    /// <summary>
    /// RESET_TIME is reported to the base class as Duration. Act does nothing when no CameraManager
    /// exists.
    /// </summary>
    protected override float Duration
    {
        get { return RESET_TIME; }
    }
}
