/// <summary>
/// 镜头重置：镜头回到移动前的位置和大小（0.5 秒），然后结束。
/// </summary>
public class AIBehaviorCameraReset : StateBase
{
    private const float RESET_TIME = 0.5f;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        if (CameraManager.Instance != null)
        {
            CameraManager.Instance.StopCameraDirectorMove();
        }
        if (isEventTrigger)
        {
            End(false, true);
        }
        return true;
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        if (_timing >= RESET_TIME)
        {
            End();
        }
    }
}
