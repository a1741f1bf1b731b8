/*
 * Moves the camera by handing the parameter's position, size and duration to CameraManager's
 * director move, keeping the follower's current z. The tween's callback sets _moveOver, and the
 * next Update ends the state.
 */
using UnityEngine;

/// <summary>
/// 镜头移动：镜头平移（可同时缩放）到指定位置，移动完结束。
/// </summary>
public class AIBehaviorCameraMove : StateBase
{
    private bool _moveOver;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        _moveOver = false;
        AIBehaviorParamCameraMove param = _stateParam as AIBehaviorParamCameraMove;
        if (CameraManager.Instance != null)
        {
            float z = CameraManager.Instance.CameraFollower.transform.localPosition.z;
            CameraManager.Instance.CameraDirectorMove(new Vector3(param.PosX, param.PosY, z), param.Size, param.Duration, OnMoveOver);
        }
        else
        {
            // With no CameraManager there is nothing to wait for, so the first Update ends the
            // state.
            _moveOver = true;
        }
        if (isEventTrigger)
        {
            // Triggered by an event, the state ends at once and the camera move carries on
            // unobserved.
            End(false, true);
        }
        return true;
    }

    private void OnMoveOver()
    {
        _moveOver = true;
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        // 补间没回调（被打断）时按时长收尾
        if (_moveOver || _timing >= (_stateParam as AIBehaviorParamCameraMove).Duration + 0.5f)
        {
            End();
        }
    }
}
