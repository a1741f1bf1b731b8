/*
 * Shakes the battle camera either by moving it or by pulsing its orthographic size, one sine wave
 * per cycle, on unscaled time. Unless the shake is fixed, each cycle picks a new random factor per
 * axis in -1..1; a fixed shake keeps (1,1). When the total time is up, End puts back whichever of
 * position or size the shake changed.
 */
using UnityEngine;

/// <summary>
/// 镜头震动方式2（挂在战斗相机上）：位置震动或镜头大小震动，固定方向或每次随机方向，按未缩放时间逐帧计算。
/// </summary>
public class CameraShakeZoom2 : CameraEffectBase
{
    private bool _shaking;
    private float _amplitudeX;
    private float _amplitudeY;
    private float _duration;
    private int _times;
    private bool _isFixed;
    private ShakeType _shakeType;
    private float _timing;
    /// <summary>
    /// This starts at -1 so the first frame always counts as a new cycle and picks a direction.
    /// </summary>
    private int _cycle = -1;
    private Vector2 _randomDir = Vector2.one;

    public bool Shakeing
    {
        get { return _shaking; }
    }

    public void ShakeScreen(float amplitudeX, float amplitudeY, float duration, int times, bool isFixed = true, ShakeType shakeType = ShakeType.ShakePosition)
    {
        if (duration <= 0 || times <= 0 || TargetCamera == null)
        {
            return;
        }
        // The base position is taken only when no shake is running, so restarting mid-shake does
        // not adopt a displaced position.
        if (!_shaking)
        {
            _baseLocalPos = TargetCamera.transform.localPosition;
        }
        _amplitudeX = amplitudeX;
        _amplitudeY = amplitudeY;
        _duration = duration;
        _times = times;
        _isFixed = isFixed;
        _shakeType = shakeType;
        _timing = 0;
        _cycle = -1;
        _shaking = true;
    }

    void LateUpdate()
    {
        if (!_shaking)
        {
            return;
        }
        Camera cam = TargetCamera;
        _timing += Time.unscaledDeltaTime;
        // Once duration × times has passed, the shake stops and the camera is restored.
        if (_timing >= _duration * _times)
        {
            End();
            return;
        }
        // The cycle index is the number of whole durations elapsed. With duration 0.08, timing 0.1
        // is cycle 1, and a new direction is drawn each time the index changes.
        int cycle = (int)(_timing / _duration);
        if (cycle != _cycle)
        {
            _cycle = cycle;
            _randomDir = _isFixed ? Vector2.one : new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        }
        float wave = Mathf.Sin(_timing / _duration * Mathf.PI * 2);
        if (_shakeType == ShakeType.ShakeScale)
        {
            // A scale shake uses only amplitudeX and the x factor; amplitudeY has no effect here.
            cam.orthographicSize = _defaultSize + _amplitudeX * wave * _randomDir.x;
        }
        else
        {
            // The camera is reset before the offset is added, so offsets do not build up from
            // frame to frame.
            cam.transform.localPosition = _baseLocalPos;
            cam.transform.position += new Vector3(_amplitudeX * wave * _randomDir.x, _amplitudeY * wave * _randomDir.y, 0);
        }
    }

    public void End()
    {
        if (!_shaking)
        {
            return;
        }
        _shaking = false;
        Camera cam = TargetCamera;
        if (cam == null)
        {
            return;
        }
        if (_shakeType == ShakeType.ShakeScale)
        {
            cam.orthographicSize = _defaultSize;
        }
        else
        {
            cam.transform.localPosition = _baseLocalPos;
        }
    }
}
