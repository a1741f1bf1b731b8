/*
 * Plays a sine shake and a slow-motion zoom on the battle camera, alone or at the same time. Both
 * are timed with unscaled time, so slowing the game does not slow the effect. Both start from the
 * local position captured when the first of them begins. Each LateUpdate puts the camera back
 * there and adds the summed offsets of whatever is active. The zoom changes Time.timeScale and
 * puts back the value saved at its start. End stops both and restores position, size and time
 * scale.
 */
using UnityEngine;

/// <summary>
/// 镜头震动与慢镜头拉近（挂在战斗相机上）。按未缩放时间逐帧计算：
/// 震动在起始位置上叠加正弦偏移（可衰减），拉近时改变时间缩放、把镜头推向中心并缩小镜头，停留后还原。
/// </summary>
public class CameraShakeZoom : CameraEffectBase
{
    private bool _shaking;
    private float _amplitudeX;
    private float _amplitudeY;
    private float _duration;
    private int _times;
    private bool _damp;
    private float _shakeTiming;

    private bool _zooming;
    private float _oldTimeScale = 1f;
    private Vector3 _zoomCenter;
    private float _zoomSize;
    private float _zoomDuration;
    private float _zoomStay;
    private float _zoomTiming;
    private Vector3 _zoomStartPos;

    public bool Shaking
    {
        get { return _shaking; }
    }

    public bool IsPlaying
    {
        get { return _shaking || _zooming; }
    }

    private void BeginEffect()
    {
        // The rest position is captured only when nothing is playing. Otherwise a second effect
        // started mid-play would take an already shaken or zoomed position as its base.
        if (!_shaking && !_zooming && TargetCamera != null)
        {
            _baseLocalPos = TargetCamera.transform.localPosition;
        }
    }

    public void ShakeScreen(float amplitudeX, float amplitudeY, float duration, int times, bool damp)
    {
        // The call is ignored when duration or times is not positive, since duration is a divisor
        // in LateUpdate. Any running shake then carries on.
        if (duration <= 0 || times <= 0)
        {
            return;
        }
        BeginEffect();
        _amplitudeX = amplitudeX;
        _amplitudeY = amplitudeY;
        _duration = duration;
        _times = times;
        _damp = damp;
        // The timer restarts, so a new shake replaces a running one instead of adding to it.
        _shakeTiming = 0;
        _shaking = true;
    }

    /// <summary>
    /// 慢镜头拉近：时间缩放到 timeScale，duration 内把镜头移向 center、大小变为 zoom，停留 stay 后同样时间还原。
    /// </summary>
    public void SlowAndZoomIn(float timeScale, Vector3 center, float zoom, float duration, float stay = 0, bool ignoreCamRange = false)
    {
        if (TargetCamera == null)
        {
            return;
        }
        BeginEffect();
        // The time scale is saved only when no zoom is running. A chained zoom then still restores
        // the pre-zoom value, not the slowed one.
        if (!_zooming)
        {
            _oldTimeScale = Time.timeScale;
        }
        Time.timeScale = timeScale;
        if (!ignoreCamRange && CameraManager.Instance != null && CameraManager.Instance.CameraFollower != null)
        {
            Vector2 rangeX = CameraManager.Instance.CameraFollower._rangeX;
            // The target x is clamped into the follower's range only when that range is non-empty
            // (y greater than x).
            if (rangeX.y > rangeX.x)
            {
                center.x = Mathf.Clamp(center.x, rangeX.x, rangeX.y);
            }
        }
        _zoomCenter = center;
        _zoomSize = zoom;
        // This floor keeps the progress division from dividing by zero. A duration of 0 gives a
        // practically instant move.
        _zoomDuration = Mathf.Max(0.0001f, duration);
        _zoomStay = stay;
        _zoomTiming = 0;
        // The offset toward the center is measured from this position, and only its x and y are
        // applied.
        _zoomStartPos = TargetCamera.transform.position;
        _zooming = true;
    }

    void LateUpdate()
    {
        if (!_shaking && !_zooming)
        {
            return;
        }
        Camera cam = TargetCamera;
        if (cam == null)
        {
            return;
        }
        float deltaTime = Time.unscaledDeltaTime;
        Vector3 offset = Vector3.zero;

        if (_zooming)
        {
            _zoomTiming += deltaTime;
            float progress;
            // There are three phases: in, stay, out. With duration 0.5 and stay 1: at 0.25 s
            // progress is 0.5, from 0.5 s to 1.5 s it is 1, at 1.75 s it is 0.5 again, and the
            // zoom ends at 2 s.
            if (_zoomTiming <= _zoomDuration)
            {
                progress = _zoomTiming / _zoomDuration;
            }
            else if (_zoomTiming <= _zoomDuration + _zoomStay)
            {
                progress = 1;
            }
            else
            {
                progress = 1 - (_zoomTiming - _zoomDuration - _zoomStay) / _zoomDuration;
            }
            progress = Mathf.Clamp01(progress);
            Vector3 toCenter = _zoomCenter - _zoomStartPos;
            offset += new Vector3(toCenter.x, toCenter.y, 0) * progress;
            // A zoom size of 0 or less moves the camera without changing its size.
            if (_zoomSize > 0)
            {
                cam.orthographicSize = Mathf.Lerp(_defaultSize, _zoomSize, progress);
            }
            if (_zoomTiming >= _zoomDuration * 2 + _zoomStay)
            {
                EndZoom(cam);
            }
        }

        if (_shaking)
        {
            _shakeTiming += deltaTime;
            // The shake has times cycles of duration each. For example, 0.1 × 3 = 0.3 s is three
            // full sine waves.
            float total = _duration * _times;
            if (_shakeTiming >= total)
            {
                _shaking = false;
            }
            else
            {
                float wave = Mathf.Sin(_shakeTiming / _duration * Mathf.PI * 2);
                // With damping, the amplitude falls linearly from full at the start to 0 at the
                // end of the total time.
                float factor = _damp ? 1 - _shakeTiming / total : 1;
                offset += new Vector3(_amplitudeX * wave, _amplitudeY * wave, 0) * factor;
            }
        }

        // The camera goes back to the base every frame, so offsets never pile up. When both
        // effects end this frame, the camera is left at the base.
        cam.transform.localPosition = _baseLocalPos;
        if (_shaking || _zooming)
        {
            cam.transform.position += offset;
        }
    }

    private void EndZoom(Camera cam)
    {
        if (!_zooming)
        {
            return;
        }
        _zooming = false;
        Time.timeScale = _oldTimeScale;
        cam.orthographicSize = _defaultSize;
    }

    public void End()
    {
        Camera cam = TargetCamera;
        if (cam == null)
        {
            _shaking = false;
            _zooming = false;
            return;
        }
        // Whether anything was playing is read before the flags are cleared. The position is reset
        // only if an effect had moved it.
        bool playing = IsPlaying;
        _shaking = false;
        EndZoom(cam);
        if (playing)
        {
            cam.transform.localPosition = _baseLocalPos;
        }
    }
}
